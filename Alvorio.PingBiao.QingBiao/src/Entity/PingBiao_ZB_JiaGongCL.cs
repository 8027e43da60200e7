/*
 * Loads rows of the PingBiao_ZB_JiaGongCL table into instances of the same class, which is both
 * the row record and its loader. An instance wraps a QingBiaoBase whose Db is queried. The
 * one-argument GetItems reads all rows for a BiaoDuanGuid and groups them by DanWeiGCNO and then
 * by Clbh, while the two-argument form returns the rows of one DanWeiGCNO keyed by Clbh. A row
 * whose Clbh is null or already present in its dictionary is dropped with no record kept, so each
 * result holds at most one row per Clbh. The instance keeps no state between calls, so the
 * overloads can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;

namespace Alvorio.PingBiao.QingBiao.Entity
{
    /// <summary>
    /// Properties are plain get/set wrappers. The loaders set only those whose columns are not
    /// DBNull, so the rest keep their defaults, and BelongXiaQuCode, OperateUserName, OperateDate,
    /// Row_ID, YearFlag and RowGuid are never read by either loader.
    /// </summary>
    [Serializable]
    public class PingBiao_ZB_JiaGongCL 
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
        /// 标段guid
        /// </summary>
        private string _BiaoDuanGuid;

        /// <summary>
        /// 标段guid
        /// </summary>
        public string BiaoDuanGuid
        {
            get { return _BiaoDuanGuid; }
            set { _BiaoDuanGuid = value; }
        }

        /// <summary>
        /// 项目名称
        /// </summary>
        private string _Mc;

        /// <summary>
        /// 项目名称
        /// </summary>
        public string Mc
        {
            get { return _Mc; }
            set { _Mc = value; }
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
        /// 序号
        /// </summary>
        private string _Xh;

        /// <summary>
        /// 序号
        /// </summary>
        public string Xh
        {
            get { return _Xh; }
            set { _Xh = value; }
        }

        /// <summary>
        /// 人材机Id
        /// </summary>
        private string _RcjId;

        /// <summary>
        /// 人材机Id
        /// </summary>
        public string RcjId
        {
            get { return _RcjId; }
            set { _RcjId = value; }
        }

        /// <summary>
        /// 材料编号
        /// </summary>
        private string _Clbh;

        /// <summary>
        /// 材料编号
        /// </summary>
        public string Clbh
        {
            get { return _Clbh; }
            set { _Clbh = value; }
        }

        /// <summary>
        /// 规格型号
        /// </summary>
        private string _Ggxh;

        /// <summary>
        /// 规格型号
        /// </summary>
        public string Ggxh
        {
            get { return _Ggxh; }
            set { _Ggxh = value; }
        }

        /// <summary>
        /// 单位
        /// </summary>
        private string _Dw;

        /// <summary>
        /// 单位
        /// </summary>
        public string Dw
        {
            get { return _Dw; }
            set { _Dw = value; }
        }

        /// <summary>
        /// 单价
        /// </summary>
        private decimal _Dj;

        /// <summary>
        /// 单价
        /// </summary>
        public decimal Dj
        {
            get { return _Dj; }
            set { _Dj = value; }
        }

        /// <summary>
        /// 合价
        /// </summary>
        private decimal _Hj;

        /// <summary>
        /// 合价
        /// </summary>
        public decimal Hj
        {
            get { return _Hj; }
            set { _Hj = value; }
        }

        /// <summary>
        /// 数量
        /// </summary>
        private decimal _Sl;

        /// <summary>
        /// 数量
        /// </summary>
        public decimal Sl
        {
            get { return _Sl; }
            set { _Sl = value; }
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
        /// Filled from the DanWeiGCNO column. The same column is the outer grouping key of the
        /// one-argument loader and the filter of the two-argument one.
        /// </summary>
        private string _DanWeiGCNO;

        public string DanWeiGCNO
        {
            get { return _DanWeiGCNO; }
            set { _DanWeiGCNO = value; }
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
        /// Supplies the Db used by both loaders and is passed on to every entity they create.
        /// </summary>
        private QingBiaoBase qbBase;

        /// <summary>
        /// A null qbBase is accepted here and fails only when a GetItems call reads qbBase.Db.
        /// </summary>
        public PingBiao_ZB_JiaGongCL(QingBiaoBase qbBase)
        {
            this.qbBase = qbBase;
        }

        /// <summary>
        /// Example: rows (DanWeiGCNO '01', Clbh 'C1'), ('01', 'C2') and ('02', 'C1') give key '01'
        /// holding C1 and C2 and key '02' holding C1. A further ('01', 'C1') row would be
        /// discarded. No matching rows give an empty dictionary, not null.
        /// </summary>
        public Dictionary<string,Dictionary<string,PingBiao_ZB_JiaGongCL>> GetItems(string BiaoDuanGuid)
        {
            Dictionary<string, Dictionary<string, PingBiao_ZB_JiaGongCL>> parentList = new Dictionary<string, Dictionary<string, PingBiao_ZB_JiaGongCL>>();

            Database db = qbBase.Db;
            // Only named columns are selected, and BiaoDuanGuid is not among them, so each entity
            // takes BiaoDuanGuid from the argument. The Oracle factory's type name selects
            // colon-marked parameters; any other provider gets the at-sign form.
            string sql = db.DbProviderFactory.ToString() != "System.Data.OracleClient.OracleClientFactory" ?
              "SELECT Mc,DanWeiGCName,Xh,RcjId,Clbh,Ggxh,Dw,Dj,Hj,Sl,Bz,DanWeiGCNO,GCType FROM PingBiao_ZB_JiaGongCL WHERE  BiaoDuanGuid=@BiaoDuanGuid" :
                "SELECT Mc,DanWeiGCName,Xh,RcjId,Clbh,Ggxh,Dw,Dj,Hj,Sl,Bz,DanWeiGCNO,GCType FROM PingBiao_ZB_JiaGongCL WHERE  BiaoDuanGuid=:BiaoDuanGuid";
            DbCommand dbCommand = db.GetSqlStringCommand(sql);
            // In ADO.NET a timeout of 0 means no limit, so a large read waits as long as the
            // database takes.
            dbCommand.CommandTimeout = 0;
            db.AddInParameter(dbCommand, "BiaoDuanGuid",DbType.String,BiaoDuanGuid);
            using (IDataReader reader = db.ExecuteReader(dbCommand))
            {
                while (reader.Read())
                {
                    // DBNull.ToString gives an empty string, so rows with a null DanWeiGCNO share
                    // the outer key '' even though their entity's DanWeiGCNO stays null.
                    string DanWeiGCNO = reader["DanWeiGCNO"].ToString();
                    Dictionary<string, PingBiao_ZB_JiaGongCL> list = null;
                    if (parentList.ContainsKey(DanWeiGCNO))
                        list = parentList[DanWeiGCNO];
                    else
                    {
                       list = new Dictionary<string,PingBiao_ZB_JiaGongCL>();
                       // The group is registered before its row is added, so a group whose rows
                       // are all discarded remains as an empty dictionary.
                       parentList.Add(DanWeiGCNO,list);
                    }

                    PingBiao_ZB_JiaGongCL entity = new PingBiao_ZB_JiaGongCL(qbBase);

                    entity.BiaoDuanGuid = BiaoDuanGuid;

                    if (!Convert.IsDBNull(reader["Mc"]))
                    {
                        entity.Mc = Convert.ToString(reader["Mc"]);
                    }

                    if (!Convert.IsDBNull(reader["DanWeiGCName"]))
                    {
                        entity.DanWeiGCName = Convert.ToString(reader["DanWeiGCName"]);
                    }

                    if (!Convert.IsDBNull(reader["Xh"]))
                    {
                        entity.Xh = Convert.ToString(reader["Xh"]);
                    }

                    if (!Convert.IsDBNull(reader["RcjId"]))
                    {
                        entity.RcjId = Convert.ToString(reader["RcjId"]);
                    }
 
                    if (!Convert.IsDBNull(reader["Clbh"]))
                    {
                        entity.Clbh = Convert.ToString(reader["Clbh"]);
                    }
 
                    if (!Convert.IsDBNull(reader["Ggxh"]))
                    {
                        entity.Ggxh =Convert.ToString(reader["Ggxh"]);
                    }
 
                    if (!Convert.IsDBNull(reader["Dw"]))
                    {
                        entity.Dw =Convert.ToString(reader["Dw"]);
                    }
 
                    // Dj, Hj and Sl are decimals: a DBNull leaves 0, and a value Convert.ToDecimal
                    // cannot handle throws out of the method and discards the partial result.
                    if (!Convert.IsDBNull(reader["Dj"]))
                    {
                        entity.Dj =Convert.ToDecimal(reader["Dj"]);
                    }
 
                    if (!Convert.IsDBNull(reader["Hj"]))
                    {
                        entity.Hj =Convert.ToDecimal(reader["Hj"]);
                    }
 
                    if (!Convert.IsDBNull(reader["Sl"]))
                    {
                        entity.Sl =Convert.ToDecimal(reader["Sl"]);
                    }
 
                    if (!Convert.IsDBNull(reader["Bz"]))
                    {
                        entity.Bz =Convert.ToString(reader["Bz"]);
                    }
 
                    if (!Convert.IsDBNull(reader["DanWeiGCNO"]))
                    {
                        entity.DanWeiGCNO =Convert.ToString(reader["DanWeiGCNO"]);
                    }
 
                    if (!Convert.IsDBNull(reader["GCType"]))
                    {
                        entity.GCType =Convert.ToString(reader["GCType"]);
                    }
 
                    // Dictionary.Add throws for a Clbh already in this group or for a null Clbh,
                    // which is what a DBNull column leaves. The empty catch discards that row, so
                    // the first row read for each Clbh is kept and no count of dropped rows
                    // survives. With no ORDER BY, which row comes first depends on the database.
                    try
                    {
                        list.Add(entity.Clbh, entity);
                    }
                    catch
                    {
                    }
                }
            }

            return parentList;
        }

        /// <summary>
        /// Uses the same mapping as the grouped overload but is limited to one DanWeiGCNO and
        /// returns a flat dictionary keyed by Clbh. It selects every column and reads BiaoDuanGuid
        /// from the row instead of copying the argument.
        /// </summary>
        public Dictionary<string,PingBiao_ZB_JiaGongCL> GetItems(string BiaoDuanGuid,string DanWeiGCNO)
        {
            Dictionary<string, PingBiao_ZB_JiaGongCL> list = new Dictionary<string, PingBiao_ZB_JiaGongCL>();

            Database db = qbBase.Db;
            string sql = db.DbProviderFactory.ToString() != "System.Data.OracleClient.OracleClientFactory" ?
              "SELECT * FROM PingBiao_ZB_JiaGongCL WHERE  BiaoDuanGuid=@BiaoDuanGuid AND DanWeiGCNO=@DanWeiGCNO " :
                "SELECT * FROM PingBiao_ZB_JiaGongCL WHERE  BiaoDuanGuid=:BiaoDuanGuid AND DanWeiGCNO=:DanWeiGCNO ";
            DbCommand dbCommand = db.GetSqlStringCommand(sql);
            dbCommand.CommandTimeout = 0;
            db.AddInParameter(dbCommand, "BiaoDuanGuid",DbType.String,BiaoDuanGuid);
            // Passing '' does not select rows whose DanWeiGCNO is null, because SQL equality never
            // matches null, even though the one-argument overload groups those rows under ''.
            db.AddInParameter(dbCommand,"DanWeiGCNO",DbType.String,DanWeiGCNO);
            using (IDataReader reader = db.ExecuteReader(dbCommand))
            {
                while (reader.Read())
                {
                    PingBiao_ZB_JiaGongCL entity = new PingBiao_ZB_JiaGongCL(qbBase);

                    // Because of the WHERE filter, this value equals the BiaoDuanGuid argument
                    // under the database's comparison rules.
                    if (!Convert.IsDBNull(reader["BiaoDuanGuid"]))
                    {
                        entity.BiaoDuanGuid =Convert.ToString(reader["BiaoDuanGuid"]);
                    }
 
                    if (!Convert.IsDBNull(reader["Mc"]))
                    {
                        entity.Mc =Convert.ToString(reader["Mc"]);
                    }
 
                    if (!Convert.IsDBNull(reader["DanWeiGCName"]))
                    {
                        entity.DanWeiGCName =Convert.ToString(reader["DanWeiGCName"]);
                    }
 
                    if (!Convert.IsDBNull(reader["Xh"]))
                    {
                        entity.Xh =Convert.ToString(reader["Xh"]);
                    }
 
                    if (!Convert.IsDBNull(reader["RcjId"]))
                    {
                        entity.RcjId =Convert.ToString(reader["RcjId"]);
                    }
 
                    if (!Convert.IsDBNull(reader["Clbh"]))
                    {
                        entity.Clbh =Convert.ToString(reader["Clbh"]);
                    }
 
                    if (!Convert.IsDBNull(reader["Ggxh"]))
                    {
                        entity.Ggxh =Convert.ToString(reader["Ggxh"]);
                    }
 
                    if (!Convert.IsDBNull(reader["Dw"]))
                    {
                        entity.Dw =Convert.ToString(reader["Dw"]);
                    }
 
                    if (!Convert.IsDBNull(reader["Dj"]))
                    {
                        entity.Dj =Convert.ToDecimal(reader["Dj"]);
                    }
 
                    if (!Convert.IsDBNull(reader["Hj"]))
                    {
                        entity.Hj =Convert.ToDecimal(reader["Hj"]);
                    }
 
                    if (!Convert.IsDBNull(reader["Sl"]))
                    {
                        entity.Sl =Convert.ToDecimal(reader["Sl"]);
                    }
 
                    if (!Convert.IsDBNull(reader["Bz"]))
                    {
                        entity.Bz =Convert.ToString(reader["Bz"]);
                    }
 
                    if (!Convert.IsDBNull(reader["DanWeiGCNO"]))
                    {
                        entity.DanWeiGCNO =Convert.ToString(reader["DanWeiGCNO"]);
                    }
 
                    if (!Convert.IsDBNull(reader["GCType"]))
                    {
                        entity.GCType =Convert.ToString(reader["GCType"]);
                    }

                    // Same rule as the grouped overload: a repeated or null Clbh is discarded, and
                    // only the first row read for each Clbh is kept.
                    try
                    {
                        list.Add(entity.Clbh, entity);
                    }
                    catch
                    {
                    }
                }
            }
            // Returns an empty dictionary, not null, when nothing matches.
            return list;
        }
    }
}
