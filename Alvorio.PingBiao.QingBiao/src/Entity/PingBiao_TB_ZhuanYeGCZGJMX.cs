/*
 * Loads rows of the PingBiao_TB_ZhuanYeGCZGJMX table into instances of the same class, which
 * serves both as the row record and as its loader. A caller builds one instance around a
 * QingBiaoBase, whose Db supplies the database, and then calls one of the GetItems overloads. The
 * three-argument form returns the rows for one BiaoDuanGuid, DanWeiGCNO and DanWeiGuid keyed by
 * Xh. The two-argument form groups the rows for one BiaoDuanGuid and DanWeiGuid by DanWeiGCNO
 * first and then by Xh. A row whose Xh cannot be added, because it repeats a key already in its
 * dictionary or is null, goes into a collection held by the loading instance, and GetRepeatQD
 * hands that collection back, so read it after the loads it should report on.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Collections.ObjectModel;

namespace Alvorio.PingBiao.QingBiao.Entity
{
    /// <summary>
    /// Each property is a plain get/set over its backing field, with no validation. The loaders
    /// assign a property only when its column is not DBNull, so a skipped property keeps its
    /// default: null for strings, 0 for Je and DateTime.MinValue for OperateDate. Neither loader
    /// reads BelongXiaQuCode, OperateUserName, OperateDate, Row_ID, YearFlag or RowGuid, so loaded
    /// entities always carry defaults there.
    /// </summary>
    [Serializable]
    public class PingBiao_TB_ZhuanYeGCZGJMX 
    {

        /// <summary>
        /// 数据库所属区
        /// </summary>
        private string _BelongXiaQuCode;

        /// <summary>
        /// 数据库所属区
        /// </summary>
        public string BelongXiaQuCode
        {
            get { return _BelongXiaQuCode; }
            set { _BelongXiaQuCode = value; }
        }

        /// <summary>
        /// 最后操作人
        /// </summary>
        private string _OperateUserName;

        /// <summary>
        /// 最后操作人
        /// </summary>
        public string OperateUserName
        {
            get { return _OperateUserName; }
            set { _OperateUserName = value; }
        }

        /// <summary>
        /// 最后操作时间
        /// </summary>
        private DateTime _OperateDate;

        /// <summary>
        /// 最后操作时间
        /// </summary>
        public DateTime OperateDate
        {
            get { return _OperateDate; }
            set { _OperateDate = value; }
        }

        /// <summary>
        /// 表ID
        /// </summary>
        private int _Row_ID;

        /// <summary>
        /// 表ID
        /// </summary>
        public int Row_ID
        {
            get { return _Row_ID; }
            set { _Row_ID = value; }
        }

        /// <summary>
        /// 年份标识
        /// </summary>
        private string _YearFlag;

        /// <summary>
        /// 年份标识
        /// </summary>
        public string YearFlag
        {
            get { return _YearFlag; }
            set { _YearFlag = value; }
        }

        /// <summary>
        /// 行业guid
        /// </summary>
        private string _RowGuid;

        /// <summary>
        /// 行业guid
        /// </summary>
        public string RowGuid
        {
            get { return _RowGuid; }
            set { _RowGuid = value; }
        }

        /// <summary>
        /// 名称
        /// </summary>
        private string _Mc;

        /// <summary>
        /// 名称
        /// </summary>
        public string Mc
        {
            get { return _Mc; }
            set { _Mc = value; }
        }

        /// <summary>
        /// 金额
        /// </summary>
        private decimal _Je;

        /// <summary>
        /// 金额
        /// </summary>
        public decimal Je
        {
            get { return _Je; }
            set { _Je = value; }
        }

        /// <summary>
        /// 备注
        /// </summary>
        private string _Bz;

        /// <summary>
        /// 备注
        /// </summary>
        public string Bz
        {
            get { return _Bz; }
            set { _Bz = value; }
        }

        /// <summary>
        /// 标端guid
        /// </summary>
        private string _BiaoDuanGuid;

        /// <summary>
        /// 标端guid
        /// </summary>
        public string BiaoDuanGuid
        {
            get { return _BiaoDuanGuid; }
            set { _BiaoDuanGuid = value; }
        }

        /// <summary>
        /// Filled from the DanWeiGuid column by both loaders. That column is also one of their
        /// query filters, so on loaded entities it equals the DanWeiGuid argument under the
        /// database's comparison rules.
        /// </summary>
        private string _DanWeiGuid;

        public string DanWeiGuid
        {
            get { return _DanWeiGuid; }
            set { _DanWeiGuid = value; }
        }

        /// <summary>
        /// 单位名称
        /// </summary>
        private string _DanWeiName;

        /// <summary>
        /// 单位名称
        /// </summary>
        public string DanWeiName
        {
            get { return _DanWeiName; }
            set { _DanWeiName = value; }
        }

        /// <summary>
        /// 单位在标端的序号
        /// </summary>
        private string _DanWeiGCNO;

        /// <summary>
        /// 单位在标端的序号
        /// </summary>
        public string DanWeiGCNO
        {
            get { return _DanWeiGCNO; }
            set { _DanWeiGCNO = value; }
        }

        /// <summary>
        /// 单位工程名称
        /// </summary>
        private string _DanWeiGCName;

        /// <summary>
        /// 单位工程名称
        /// </summary>
        public string DanWeiGCName
        {
            get { return _DanWeiGCName; }
            set { _DanWeiGCName = value; }
        }

        /// <summary>
        /// 顺序号
        /// </summary>
        private string _Xh;

        /// <summary>
        /// 顺序号
        /// </summary>
        public string Xh
        {
            get { return _Xh; }
            set { _Xh = value; }
        }

        /// <summary>
        /// 工程内容
        /// </summary>
        private string _Gcnr;

        /// <summary>
        /// 工程内容
        /// </summary>
        public string Gcnr
        {
            get { return _Gcnr; }
            set { _Gcnr = value; }
        }

        /// <summary>
        /// 工程类型
        /// </summary>
        private string _GCType;

        /// <summary>
        /// 工程类型
        /// </summary>
        public string GCType
        {
            get { return _GCType; }
            set { _GCType = value; }
        }

        /// <summary>
        /// 名称
        /// </summary>
        private string _Mc_OK;

        /// <summary>
        /// 名称
        /// </summary>
        public string Mc_OK
        {
            get { return _Mc_OK; }
            set { _Mc_OK = value; }
        }

        /// <summary>
        /// 工程内容
        /// </summary>
        private string _Gcnr_OK;

        /// <summary>
        /// 工程内容
        /// </summary>
        public string Gcnr_OK
        {
            get { return _Gcnr_OK; }
            set { _Gcnr_OK = value; }
        }

        /// <summary>
        /// 金额
        /// </summary>
        private string _Je_OK;

        /// <summary>
        /// 金额
        /// </summary>
        public string Je_OK
        {
            get { return _Je_OK; }
            set { _Je_OK = value; }
        }

        /// <summary>
        /// 是否是标底
        /// </summary>
        private string _ISBiaoDi;

        /// <summary>
        /// 是否是标底
        /// </summary>
        public string ISBiaoDi
        {
            get { return _ISBiaoDi; }
            set { _ISBiaoDi = value; }
        }

        /// <summary>
        /// Copied as text from the ISValidCheckTZ column when it is not DBNull; nothing in this
        /// class interprets the value.
        /// </summary>
        private string _ISValidCheckTZ;

        public string ISValidCheckTZ
        {
            get { return _ISValidCheckTZ; }
            set { _ISValidCheckTZ = value; }
        }

        /// <summary>
        /// 多缺项
        /// </summary>
        private string _DuoQueX;

        /// <summary>
        /// 多缺项
        /// </summary>
        public string DuoQueX
        {
            get { return _DuoQueX; }
            set { _DuoQueX = value; }
        }


        /// <summary>
        /// Only its Db property is used here; every entity built by GetItems receives this same
        /// reference. A null passed to the constructor only fails later, when GetItems reads
        /// qbBase.Db.
        /// </summary>
        private QingBiaoBase qbBase;
        /// <summary>
        /// Holds the entities whose Xh could not be added as a dictionary key by either GetItems
        /// overload. It belongs to the instance that ran the load, not to the row entities, whose
        /// own collections stay empty. Nothing in this class clears it, so repeated calls on one
        /// instance keep appending.
        /// </summary>
        private Collection<PingBiao_TB_ZhuanYeGCZGJMX> col = new Collection<PingBiao_TB_ZhuanYeGCZGJMX>();
        public PingBiao_TB_ZhuanYeGCZGJMX(QingBiaoBase qbBase)
        {
            this.qbBase = qbBase;
        }

        /// <summary>
        /// Returns the live field rather than a copy, so rows added by later loads appear in a
        /// reference the caller already holds.
        /// </summary>
        public Collection<PingBiao_TB_ZhuanYeGCZGJMX> GetRepeatQD()
        {
            return col;
        }

        /// <summary>
        /// Returns every row matching all three arguments, keyed by Xh, and an empty dictionary
        /// when nothing matches. Example: matching rows with Xh '1', '2' and '1' give keys '1' and
        /// '2' holding the first two rows read, and the third row is appended to col. The query has
        /// no ORDER BY, so which of two same-Xh rows counts as first depends on the database's row
        /// order.
        /// </summary>
        public Dictionary<string, PingBiao_TB_ZhuanYeGCZGJMX> GetItems(string BiaoDuanGuid, string DanWeiGCNO, string DanWeiGuid)
        {
            Dictionary<string, PingBiao_TB_ZhuanYeGCZGJMX> list = new Dictionary<string, PingBiao_TB_ZhuanYeGCZGJMX>();
            Database db = qbBase.Db;
            // Compares the provider factory's ToString result with the Oracle client factory's
            // type name: Oracle gets colon-marked parameters and any other provider gets the
            // at-sign form. Both texts filter on the same three columns.
            string sql = db.DbProviderFactory.ToString() != "System.Data.OracleClient.OracleClientFactory" ?
              "SELECT * FROM PingBiao_TB_ZhuanYeGCZGJMX WHERE  BiaoDuanGuid=@BiaoDuanGuid AND DanWeiGCNO=@DanWeiGCNO AND DanWeiGuid=@DanWeiGuid " :
                "SELECT * FROM PingBiao_TB_ZhuanYeGCZGJMX WHERE  BiaoDuanGuid=:BiaoDuanGuid AND DanWeiGCNO=:DanWeiGCNO AND DanWeiGuid=:DanWeiGuid ";
            DbCommand dbCommand =  db.GetSqlStringCommand(sql);
            // In ADO.NET a timeout of 0 means wait without limit, so a slow query blocks the
            // caller instead of raising a timeout error.
            dbCommand.CommandTimeout = 0;
            // All three values are bound as strings under the names used in both SQL texts.
            db.AddInParameter(dbCommand, "BiaoDuanGuid",DbType.String,BiaoDuanGuid);
            db.AddInParameter(dbCommand, "DanWeiGCNO",DbType.String,DanWeiGCNO);
            db.AddInParameter(dbCommand, "DanWeiGuid",DbType.String,DanWeiGuid);
            // The using block closes the reader even if a conversion below throws partway through
            // a row.
            using (IDataReader reader = db.ExecuteReader(dbCommand))
            {
                while (reader.Read())
                {
                    PingBiao_TB_ZhuanYeGCZGJMX entity = new PingBiao_TB_ZhuanYeGCZGJMX(qbBase);

                    // Each column is tested for DBNull before conversion. Without the test,
                    // Convert.ToString would turn DBNull into an empty string instead of leaving
                    // null, and Convert.ToDecimal would throw.
                    if (!Convert.IsDBNull(reader["Mc"]))
                    {
                        entity.Mc =Convert.ToString(reader["Mc"]);
                    }

                    // Je is a decimal, so a DBNull amount stays 0 and afterwards reads the same as
                    // a stored 0. A value Convert.ToDecimal cannot handle throws, ends the whole
                    // load and discards the partly built dictionary.
                    if (!Convert.IsDBNull(reader["Je"]))
                    {
                        entity.Je =Convert.ToDecimal(reader["Je"]);
                    }

                    if (!Convert.IsDBNull(reader["Bz"]))
                    {
                        entity.Bz =Convert.ToString(reader["Bz"]);
                    }

                    if (!Convert.IsDBNull(reader["BiaoDuanGuid"]))
                    {
                        entity.BiaoDuanGuid =Convert.ToString(reader["BiaoDuanGuid"]);
                    }

                    if (!Convert.IsDBNull(reader["DanWeiGuid"]))
                    {
                        entity.DanWeiGuid =Convert.ToString(reader["DanWeiGuid"]);
                    }
 
                    if (!Convert.IsDBNull(reader["DanWeiName"]))
                    {
                        entity.DanWeiName =Convert.ToString(reader["DanWeiName"]);
                    }
 
                    if (!Convert.IsDBNull(reader["DanWeiGCNO"]))
                    {
                        entity.DanWeiGCNO =Convert.ToString(reader["DanWeiGCNO"]);
                    }
 
                    if (!Convert.IsDBNull(reader["DanWeiGCName"]))
                    {
                        entity.DanWeiGCName =Convert.ToString(reader["DanWeiGCName"]);
                    }
 
                    if (!Convert.IsDBNull(reader["Xh"]))
                    {
                        entity.Xh =Convert.ToString(reader["Xh"]);
                    }
 
                    if (!Convert.IsDBNull(reader["Gcnr"]))
                    {
                        entity.Gcnr =Convert.ToString(reader["Gcnr"]);
                    }
 
                    if (!Convert.IsDBNull(reader["GCType"]))
                    {
                        entity.GCType =Convert.ToString(reader["GCType"]);
                    }
 
                    if (!Convert.IsDBNull(reader["Mc_OK"]))
                    {
                        entity.Mc_OK =Convert.ToString(reader["Mc_OK"]);
                    }
 
                    if (!Convert.IsDBNull(reader["Gcnr_OK"]))
                    {
                        entity.Gcnr_OK =Convert.ToString(reader["Gcnr_OK"]);
                    }
 
                    // Je_OK is kept as text, unlike Je, so the column's content is copied through
                    // without numeric conversion.
                    if (!Convert.IsDBNull(reader["Je_OK"]))
                    {
                        entity.Je_OK =Convert.ToString(reader["Je_OK"]);
                    }
 
                    if (!Convert.IsDBNull(reader["ISBiaoDi"]))
                    {
                        entity.ISBiaoDi =Convert.ToString(reader["ISBiaoDi"]);
                    }
 
                    if (!Convert.IsDBNull(reader["ISValidCheckTZ"]))
                    {
                        entity.ISValidCheckTZ =Convert.ToString(reader["ISValidCheckTZ"]);
                    }
 
                    if (!Convert.IsDBNull(reader["DuoQueX"]))
                    {
                        entity.DuoQueX =Convert.ToString(reader["DuoQueX"]);
                    }

                    // Dictionary.Add throws on a key already present and on a null key; Xh is null
                    // when its column was DBNull. The bare catch sends both cases to col instead
                    // of aborting the load.
                    try
                    {
                       list.Add(entity.Xh, entity);
                    }
                    catch
                    {
                        col.Add(entity);
                    }
                }
            } 
             
            // The caller receives only the first row read for each Xh; the others can be reached
            // only through GetRepeatQD.
            return list;
        }


        /// <summary>
        /// Reads all rows for one BiaoDuanGuid and DanWeiGuid in one query and splits them into
        /// per-DanWeiGCNO dictionaries keyed by Xh. Example: rows (DanWeiGCNO 'A', Xh '1'), ('A',
        /// '2') and ('B', '1') give key 'A' with two entries and key 'B' with one. A further ('A',
        /// '1') row would go to col, while ('B', '1') does not clash with ('A', '1').
        /// </summary>
        public Dictionary<string, Dictionary<string, PingBiao_TB_ZhuanYeGCZGJMX>> GetItems(string BiaoDuanGuid, string DanWeiGuid)
        {
            Dictionary<string, Dictionary<string, PingBiao_TB_ZhuanYeGCZGJMX>> parentList = new Dictionary<string, Dictionary<string, PingBiao_TB_ZhuanYeGCZGJMX>>();
            Database db = qbBase.Db;
            // The column list is explicit and leaves out BiaoDuanGuid, so the loop takes the
            // entity's BiaoDuanGuid from the argument instead of the row.
            string sql = db.DbProviderFactory.ToString() != "System.Data.OracleClient.OracleClientFactory" ?
              "SELECT Mc,Je,Bz,DanWeiGuid,DanWeiName,DanWeiGCName,DanWeiGCNO,DanWeiGCName,Xh,Gcnr,GCType,Mc_OK,Gcnr_OK,Je_OK,ISBiaoDi,ISValidCheckTZ,DuoQueX FROM PingBiao_TB_ZhuanYeGCZGJMX WHERE  BiaoDuanGuid=@BiaoDuanGuid AND DanWeiGuid=@DanWeiGuid " :
                "SELECT Mc,Je,Bz,DanWeiGuid,DanWeiName,DanWeiGCName,DanWeiGCNO,DanWeiGCName,Xh,Gcnr,GCType,Mc_OK,Gcnr_OK,Je_OK,ISBiaoDi,ISValidCheckTZ,DuoQueX FROM PingBiao_TB_ZhuanYeGCZGJMX WHERE  BiaoDuanGuid=:BiaoDuanGuid AND DanWeiGuid=:DanWeiGuid ";
            DbCommand dbCommand = db.GetSqlStringCommand(sql);
            dbCommand.CommandTimeout = 0;
            db.AddInParameter(dbCommand, "BiaoDuanGuid", DbType.String, BiaoDuanGuid);
            db.AddInParameter(dbCommand, "DanWeiGuid", DbType.String, DanWeiGuid);
            using (IDataReader reader = db.ExecuteReader(dbCommand))
            {
                while (reader.Read())
                {
                    // DBNull.ToString returns an empty string, so rows with no DanWeiGCNO are
                    // grouped under the key '' while their entity's DanWeiGCNO stays null.
                    string DanWeiGCNO = reader["DanWeiGCNO"].ToString();
                    Dictionary<string, PingBiao_TB_ZhuanYeGCZGJMX> list = null;
                    if (parentList.ContainsKey(DanWeiGCNO))
                        list = parentList[DanWeiGCNO];
                    else
                    {
                        list = new Dictionary<string, PingBiao_TB_ZhuanYeGCZGJMX>();
                        // The inner dictionary is registered before the row is added, so a
                        // DanWeiGCNO whose rows all go to col still appears with an empty
                        // dictionary.
                        parentList.Add(DanWeiGCNO,list); 
                    }
                    PingBiao_TB_ZhuanYeGCZGJMX entity = new PingBiao_TB_ZhuanYeGCZGJMX(qbBase);

                    if (!Convert.IsDBNull(reader["Mc"]))
                    {
                        entity.Mc = Convert.ToString(reader["Mc"]);
                    }

                    if (!Convert.IsDBNull(reader["Je"]))
                    {
                        entity.Je = Convert.ToDecimal(reader["Je"]);
                    }

                    if (!Convert.IsDBNull(reader["Bz"]))
                    {
                        entity.Bz = Convert.ToString(reader["Bz"]);
                    }

                    entity.BiaoDuanGuid = BiaoDuanGuid;

                    if (!Convert.IsDBNull(reader["DanWeiGuid"]))
                    {
                        entity.DanWeiGuid = Convert.ToString(reader["DanWeiGuid"]);
                    }

                    if (!Convert.IsDBNull(reader["DanWeiName"]))
                    {
                        entity.DanWeiName = Convert.ToString(reader["DanWeiName"]);
                    }

                    if (!Convert.IsDBNull(reader["DanWeiGCNO"]))
                    {
                        entity.DanWeiGCNO = Convert.ToString(reader["DanWeiGCNO"]);
                    }

                    if (!Convert.IsDBNull(reader["DanWeiGCName"]))
                    {
                        entity.DanWeiGCName = Convert.ToString(reader["DanWeiGCName"]);
                    }

                    if (!Convert.IsDBNull(reader["Xh"]))
                    {
                        entity.Xh = Convert.ToString(reader["Xh"]);
                    }

                    if (!Convert.IsDBNull(reader["Gcnr"]))
                    {
                        entity.Gcnr = Convert.ToString(reader["Gcnr"]);
                    }

                    if (!Convert.IsDBNull(reader["GCType"]))
                    {
                        entity.GCType = Convert.ToString(reader["GCType"]);
                    }

                    if (!Convert.IsDBNull(reader["Mc_OK"]))
                    {
                        entity.Mc_OK = Convert.ToString(reader["Mc_OK"]);
                    }

                    if (!Convert.IsDBNull(reader["Gcnr_OK"]))
                    {
                        entity.Gcnr_OK = Convert.ToString(reader["Gcnr_OK"]);
                    }

                    if (!Convert.IsDBNull(reader["Je_OK"]))
                    {
                        entity.Je_OK = Convert.ToString(reader["Je_OK"]);
                    }

                    if (!Convert.IsDBNull(reader["ISBiaoDi"]))
                    {
                        entity.ISBiaoDi = Convert.ToString(reader["ISBiaoDi"]);
                    }

                    if (!Convert.IsDBNull(reader["ISValidCheckTZ"]))
                    {
                        entity.ISValidCheckTZ = Convert.ToString(reader["ISValidCheckTZ"]);
                    }

                    if (!Convert.IsDBNull(reader["DuoQueX"]))
                    {
                        entity.DuoQueX = Convert.ToString(reader["DuoQueX"]);
                    }

                    // Xh need only be unique within one DanWeiGCNO group. A repeated or null Xh in
                    // the same group sends the row to col, the same collection the three-argument
                    // overload fills.
                    try
                    {
                        list.Add(entity.Xh, entity);
                    }
                    catch
                    {
                        col.Add(entity);
                    }
                }
             }

            // Returns an empty outer dictionary, not null, when no rows match.
            return parentList;
        }
    }
}
