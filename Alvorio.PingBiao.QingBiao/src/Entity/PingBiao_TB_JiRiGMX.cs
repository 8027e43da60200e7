/*
 * Loads rows of the PingBiao_TB_JiRiGMX table into objects of this same class, which holds one
 * row's values and also acts as the loader. A loader is built around a QingBiaoBase whose Db gives
 * the database, and every object it creates gets that same qbBase. Each GetItems overload picks a
 * parameter prefix by provider, runs a filtered query, copies each non-null column into the
 * matching property, and keys the results by Xh. Rows whose Xh cannot be added to the target
 * dictionary go instead into the loader's col, which GetRepeatQD returns afterwards.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Common;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Alvorio.PingBiao.QingBiao.Entity
{
    /// <summary>
    /// One instance serves two roles: a loader created only to call GetItems and GetRepeatQD, and
    /// the row objects those calls return, which carry the loader's qbBase.
    /// </summary>
    [Serializable]
    public class PingBiao_TB_JiRiGMX
    {
        /// <summary>
        /// qbBase is only stored here; it is first dereferenced inside GetItems, so a null argument
        /// fails there rather than here.
        /// </summary>
        public PingBiao_TB_JiRiGMX(QingBiaoBase qbBase)
        {
            this.qbBase = qbBase;
        }
        #region Model
        /// <summary>
        /// Neither GetItems overload sets these first six fields, so returned objects keep their
        /// defaults here: null strings, DateTime.MinValue and 0.
        /// </summary>
        private string _BelongXiaQuCode;
        private string _OperateUserName;
        private DateTime _OperateDate;
        private int _Row_ID;
        private string _YearFlag;
        private string _RowGuid;
        private string _BiaoDuanGuid;
        private string _Mc;
        private string _Dw;
        /// <summary>
        /// Decimal fields stay 0 when their column is NULL, so a NULL quantity or price reads the
        /// same as a stored zero.
        /// </summary>
        private decimal _ZdSl;
        private decimal _Zhdj;
        private decimal _Zhhj;
        private string _DanWeiGuid;
        private string _DanWeiName;
        private string _Xh;
        private string _DanWeiGCNO;
        private string _DanWeiGCName;
        private string _Lb;
        private string _ISValidCheckTZ;
        private string _DuoQueX;
        private string _ISMathErrCheckTZ;
        /// <summary>
        /// The _OK fields are read exactly like their counterparts Mc, ZdSl, Zhdj and Zhhj, each
        /// with its own DBNull check.
        /// </summary>
        private string _Mc_OK;
        private decimal _ZdSl_OK;
        private decimal _Zhdj_OK;
        private decimal _Zhhj_OK;
        private string _ISBiaoDi;
        private string _GCType;
        /// <summary>
        /// Supplies the Database used by both queries and is handed unchanged to every row object
        /// this instance creates.
        /// </summary>
        private QingBiaoBase qbBase;
        public string BelongXiaQuCode
        {
            set { _BelongXiaQuCode = value; }
            get { return _BelongXiaQuCode; }
        }
        public string OperateUserName
        {
            set { _OperateUserName = value; }
            get { return _OperateUserName; }
        }
        public DateTime OperateDate
        {
            set { _OperateDate = value; }
            get { return _OperateDate; }
        }
        public int Row_ID
        {
            set { _Row_ID = value; }
            get { return _Row_ID; }
        }
        public string YearFlag
        {
            set { _YearFlag = value; }
            get { return _YearFlag; }
        }
        public string RowGuid
        {
            set { _RowGuid = value; }
            get { return _RowGuid; }
        }
        public string BiaoDuanGuid
        {
            set { _BiaoDuanGuid = value; }
            get { return _BiaoDuanGuid; }
        }
        public string Mc
        {
            set { _Mc = value; }
            get { return _Mc; }
        }
        public string Dw
        {
            set { _Dw = value; }
            get { return _Dw; }
        }
        public decimal ZdSl
        {
            set { _ZdSl = value; }
            get { return _ZdSl; }
        }
        public decimal Zhdj
        {
            set { _Zhdj = value; }
            get { return _Zhdj; }
        }
        public decimal Zhhj
        {
            set { _Zhhj = value; }
            get { return _Zhhj; }
        }
        public string DanWeiGuid
        {
            set { _DanWeiGuid = value; }
            get { return _DanWeiGuid; }
        }
        public string DanWeiName
        {
            set { _DanWeiName = value; }
            get { return _DanWeiName; }
        }
        public string Xh
        {
            set { _Xh = value; }
            get { return _Xh; }
        }
        public string DanWeiGCNO
        {
            set { _DanWeiGCNO = value; }
            get { return _DanWeiGCNO; }
        }
        public string DanWeiGCName
        {
            set { _DanWeiGCName = value; }
            get { return _DanWeiGCName; }
        }
        public string Lb
        {
            set { _Lb = value; }
            get { return _Lb; }
        }
        public string ISValidCheckTZ
        {
            set { _ISValidCheckTZ = value; }
            get { return _ISValidCheckTZ; }
        }
        public string DuoQueX
        {
            set { _DuoQueX = value; }
            get { return _DuoQueX; }
        }
        public string ISMathErrCheckTZ
        {
            set { _ISMathErrCheckTZ = value; }
            get { return _ISMathErrCheckTZ; }
        }
        public string Mc_OK
        {
            set { _Mc_OK = value; }
            get { return _Mc_OK; }
        }
        public decimal ZdSl_OK
        {
            set { _ZdSl_OK = value; }
            get { return _ZdSl_OK; }
        }
        public decimal Zhdj_OK
        {
            set { _Zhdj_OK = value; }
            get { return _Zhdj_OK; }
        }
        public decimal Zhhj_OK
        {
            set { _Zhhj_OK = value; }
            get { return _Zhhj_OK; }
        }
        public string ISBiaoDi
        {
            set { _ISBiaoDi = value; }
            get { return _ISBiaoDi; }
        }
        public string GCType
        {
            set { _GCType = value; }
            get { return _GCType; }
        }
        #endregion Model
        /// <summary>
        /// Filled by both GetItems overloads and never cleared in this class, so repeated calls on
        /// one loader keep adding the rows set aside by earlier calls.
        /// </summary>
        Collection<PingBiao_TB_JiRiGMX> col = new Collection<PingBiao_TB_JiRiGMX>();
        /// <summary>
        /// Returns the live collection itself, so it only shows set-aside rows after GetItems has
        /// run on this same instance.
        /// </summary>
        public Collection<PingBiao_TB_JiRiGMX> GetRepeatQD()
        {
            return col;
        }
        /// <summary>
        /// Returns rows matching all three keys, keyed by Xh, where the first row read with a given
        /// Xh wins. For example, rows with Xh "1", "2", "1" give a two-entry dictionary, and the
        /// second "1" row goes into col. When no rows match, the result is empty.
        /// </summary>
        public Dictionary<string, PingBiao_TB_JiRiGMX> GetItems(string BiaoDuanGuid, string DanWeiGCNO, string DanWeiGuid)
        {
            Dictionary<string, PingBiao_TB_JiRiGMX> dic = new Dictionary<string, PingBiao_TB_JiRiGMX>();
            #region SQL
            Database db = qbBase.Db;
            // The provider's factory is told apart by comparing its ToString text to the Oracle
            // client factory's type name. Oracle binds use ":" while other providers use "@", and
            // the parameter names added below carry no prefix at all.
            string strSql = db.DbProviderFactory.ToString() != "System.Data.OracleClient.OracleClientFactory" ? "SELECT * FROM PingBiao_TB_JiRiGMX WHERE  BiaoDuanGuid=@BiaoDuanGuid AND DanWeiGCNO=@DanWeiGCNO AND DanWeiGuid=@DanWeiGuid " : "SELECT * FROM PingBiao_TB_JiRiGMX WHERE  BiaoDuanGuid=:BiaoDuanGuid AND DanWeiGCNO=:DanWeiGCNO AND DanWeiGuid=:DanWeiGuid ";
            DbCommand dbCommand = db.GetSqlStringCommand(strSql);
            // A timeout of 0 makes ADO.NET wait for the query with no time limit.
            dbCommand.CommandTimeout = 0;
            db.AddInParameter(dbCommand, "BiaoDuanGuid", DbType.String, BiaoDuanGuid);
            db.AddInParameter(dbCommand, "DanWeiGCNO", DbType.String, DanWeiGCNO);
            db.AddInParameter(dbCommand, "DanWeiGuid", DbType.String, DanWeiGuid);
            #endregion

            #region 赋值
            // The using block closes the reader even when a conversion below throws. A
            // FormatException from Convert.ToDecimal is outside the try, so it ends the whole call
            // and the partly built dictionary is lost.
            using (IDataReader dr = db.ExecuteReader(dbCommand))
            {
                while (dr.Read())
                {
                    // Each row gets the loader's qbBase, so the returned objects can serve as
                    // loaders on the same database.
                    PingBiao_TB_JiRiGMX org = new PingBiao_TB_JiRiGMX(qbBase);

                    // A NULL column is skipped, leaving the property at its default rather than at
                    // an empty string.
                    if (!Convert.IsDBNull(dr["BiaoDuanGuid"]))
                        org.BiaoDuanGuid = Convert.ToString(dr["BiaoDuanGuid"]);

                    if (!Convert.IsDBNull(dr["Mc"]))
                        org.Mc = Convert.ToString(dr["Mc"]);

                    if (!Convert.IsDBNull(dr["Dw"]))
                        org.Dw = Convert.ToString(dr["Dw"]);

                    if (!Convert.IsDBNull(dr["ZdSl"]))
                        org.ZdSl = Convert.ToDecimal(dr["ZdSl"]);

                    if (!Convert.IsDBNull(dr["Zhdj"]))
                        org.Zhdj = Convert.ToDecimal(dr["Zhdj"]);

                    if (!Convert.IsDBNull(dr["Zhhj"]))
                        org.Zhhj = Convert.ToDecimal(dr["Zhhj"]);

                    if (!Convert.IsDBNull(dr["DanWeiGuid"]))
                        org.DanWeiGuid = Convert.ToString(dr["DanWeiGuid"]);

                    if (!Convert.IsDBNull(dr["DanWeiName"]))
                        org.DanWeiName = Convert.ToString(dr["DanWeiName"]);

                    if (!Convert.IsDBNull(dr["Xh"]))
                        org.Xh = Convert.ToString(dr["Xh"]);

                    if (!Convert.IsDBNull(dr["DanWeiGCNO"]))
                        org.DanWeiGCNO = Convert.ToString(dr["DanWeiGCNO"]);

                    if (!Convert.IsDBNull(dr["DanWeiGCName"]))
                        org.DanWeiGCName = Convert.ToString(dr["DanWeiGCName"]);

                    if (!Convert.IsDBNull(dr["Lb"]))
                        org.Lb = Convert.ToString(dr["Lb"]);

                    if (!Convert.IsDBNull(dr["ISValidCheckTZ"]))
                        org.ISValidCheckTZ = Convert.ToString(dr["ISValidCheckTZ"]);

                    if (!Convert.IsDBNull(dr["DuoQueX"]))
                        org.DuoQueX = Convert.ToString(dr["DuoQueX"]);

                    if (!Convert.IsDBNull(dr["ISMathErrCheckTZ"]))
                        org.ISMathErrCheckTZ = Convert.ToString(dr["ISMathErrCheckTZ"]);

                    if (!Convert.IsDBNull(dr["Mc_OK"]))
                        org.Mc_OK = Convert.ToString(dr["Mc_OK"]);

                    if (!Convert.IsDBNull(dr["ZdSl_OK"]))
                        org.ZdSl_OK = Convert.ToDecimal(dr["ZdSl_OK"]);

                    if (!Convert.IsDBNull(dr["Zhdj_OK"]))
                        org.Zhdj_OK = Convert.ToDecimal(dr["Zhdj_OK"]);

                    if (!Convert.IsDBNull(dr["Zhhj_OK"]))
                        org.Zhhj_OK = Convert.ToDecimal(dr["Zhhj_OK"]);

                    if (!Convert.IsDBNull(dr["ISBiaoDi"]))
                        org.ISBiaoDi = Convert.ToString(dr["ISBiaoDi"]);

                    if (!Convert.IsDBNull(dr["GCType"]))
                        org.GCType = Convert.ToString(dr["GCType"]);

                    // This bare catch handles both a duplicate Xh (ArgumentException) and a null
                    // Xh from a NULL column (ArgumentNullException). In both cases the row goes to
                    // col instead of failing the call.
                    try
                    {
                        dic.Add(org.Xh, org);
                    }
                    catch
                    {
                        col.Add(org);
                    }
                }
            }
            #endregion
            return dic;
        }
        /// <summary>
        /// Groups rows for one BiaoDuanGuid and DanWeiGuid first by DanWeiGCNO and then by Xh. For
        /// example, rows (GCNO "A", Xh "1"), (GCNO "B", Xh "1") and (GCNO "A", Xh "1") give outer
        /// keys "A" and "B", each holding one entry, while the third row goes into col.
        /// </summary>
        public Dictionary<string, Dictionary<string, PingBiao_TB_JiRiGMX>> GetItems(string BiaoDuanGuid, string DanWeiGuid)
        {
            Dictionary<string, Dictionary<string, PingBiao_TB_JiRiGMX>> dic = new Dictionary<string, Dictionary<string, PingBiao_TB_JiRiGMX>>();
            #region SQL
            Database db = qbBase.Db;
            // Lists its columns and omits BiaoDuanGuid, which is why the loop copies it from the
            // argument.
            string strSql = db.DbProviderFactory.ToString() != "System.Data.OracleClient.OracleClientFactory" ? "SELECT Mc,Dw,ZdSl,Zhdj,Zhhj,DanWeiGuid,DanWeiName,Xh,DanWeiGCNO,DanWeiGCName,Lb,ISValidCheckTZ,DuoQueX,ISMathErrCheckTZ,Mc_OK,ZdSl_OK,Zhdj_OK,Zhhj_OK,ISBiaoDi,GCType FROM PingBiao_TB_JiRiGMX WHERE  BiaoDuanGuid=@BiaoDuanGuid AND DanWeiGuid=@DanWeiGuid " : "SELECT Mc,Dw,ZdSl,Zhdj,Zhhj,DanWeiGuid,DanWeiName,Xh,DanWeiGCNO,DanWeiGCName,Lb,ISValidCheckTZ,DuoQueX,ISMathErrCheckTZ,Mc_OK,ZdSl_OK,Zhdj_OK,Zhhj_OK,ISBiaoDi,GCType FROM PingBiao_TB_JiRiGMX WHERE  BiaoDuanGuid=:BiaoDuanGuid AND DanWeiGuid=:DanWeiGuid ";
            DbCommand dbCommand = db.GetSqlStringCommand(strSql);
            // As in the first overload, 0 lets the query run with no time limit.
            dbCommand.CommandTimeout = 0;
            db.AddInParameter(dbCommand, "BiaoDuanGuid", DbType.String, BiaoDuanGuid);
            db.AddInParameter(dbCommand, "DanWeiGuid", DbType.String, DanWeiGuid);
            #endregion

            #region 赋值
            using (IDataReader dr = db.ExecuteReader(dbCommand))
            {
                while (dr.Read())
                {
                    // For a NULL column, DBNull's ToString gives an empty string, so such rows are
                    // grouped under the key "" while their DanWeiGCNO property stays null.
                    string DanWeiGCNO = dr["DanWeiGCNO"].ToString();
                    Dictionary<string, PingBiao_TB_JiRiGMX> dicSub = null;
                    // The inner dictionary is created and registered the first time a DanWeiGCNO
                    // appears, and later rows with that value reuse it.
                    if (dic.ContainsKey(DanWeiGCNO)) dicSub = dic[DanWeiGCNO];
                    else
                    {
                        dicSub = new Dictionary<string, PingBiao_TB_JiRiGMX>();
                        dic.Add(DanWeiGCNO, dicSub);
                    }
                    PingBiao_TB_JiRiGMX org = new PingBiao_TB_JiRiGMX(qbBase);
                    // Taken from the argument, since every selected row matched it in the WHERE
                    // clause.
                    org.BiaoDuanGuid = BiaoDuanGuid;

                    if (!Convert.IsDBNull(dr["Mc"]))
                        org.Mc = Convert.ToString(dr["Mc"]);

                    if (!Convert.IsDBNull(dr["Dw"]))
                        org.Dw = Convert.ToString(dr["Dw"]);

                    // Same NULL handling as the first overload: a missing value leaves 0, and a
                    // value that cannot be converted throws out of the method.
                    if (!Convert.IsDBNull(dr["ZdSl"]))
                        org.ZdSl = Convert.ToDecimal(dr["ZdSl"]);

                    if (!Convert.IsDBNull(dr["Zhdj"]))
                        org.Zhdj = Convert.ToDecimal(dr["Zhdj"]);

                    if (!Convert.IsDBNull(dr["Zhhj"]))
                        org.Zhhj = Convert.ToDecimal(dr["Zhhj"]);

                    if (!Convert.IsDBNull(dr["DanWeiGuid"]))
                        org.DanWeiGuid = Convert.ToString(dr["DanWeiGuid"]);

                    if (!Convert.IsDBNull(dr["DanWeiName"]))
                        org.DanWeiName = Convert.ToString(dr["DanWeiName"]);

                    if (!Convert.IsDBNull(dr["Xh"]))
                        org.Xh = Convert.ToString(dr["Xh"]);

                    if (!Convert.IsDBNull(dr["DanWeiGCNO"]))
                        org.DanWeiGCNO = Convert.ToString(dr["DanWeiGCNO"]);

                    if (!Convert.IsDBNull(dr["DanWeiGCName"]))
                        org.DanWeiGCName = Convert.ToString(dr["DanWeiGCName"]);

                    if (!Convert.IsDBNull(dr["Lb"]))
                        org.Lb = Convert.ToString(dr["Lb"]);

                    if (!Convert.IsDBNull(dr["ISValidCheckTZ"]))
                        org.ISValidCheckTZ = Convert.ToString(dr["ISValidCheckTZ"]);

                    if (!Convert.IsDBNull(dr["DuoQueX"]))
                        org.DuoQueX = Convert.ToString(dr["DuoQueX"]);

                    if (!Convert.IsDBNull(dr["ISMathErrCheckTZ"]))
                        org.ISMathErrCheckTZ = Convert.ToString(dr["ISMathErrCheckTZ"]);

                    if (!Convert.IsDBNull(dr["Mc_OK"]))
                        org.Mc_OK = Convert.ToString(dr["Mc_OK"]);

                    if (!Convert.IsDBNull(dr["ZdSl_OK"]))
                        org.ZdSl_OK = Convert.ToDecimal(dr["ZdSl_OK"]);

                    if (!Convert.IsDBNull(dr["Zhdj_OK"]))
                        org.Zhdj_OK = Convert.ToDecimal(dr["Zhdj_OK"]);

                    if (!Convert.IsDBNull(dr["Zhhj_OK"]))
                        org.Zhhj_OK = Convert.ToDecimal(dr["Zhhj_OK"]);

                    if (!Convert.IsDBNull(dr["ISBiaoDi"]))
                        org.ISBiaoDi = Convert.ToString(dr["ISBiaoDi"]);

                    if (!Convert.IsDBNull(dr["GCType"]))
                        org.GCType = Convert.ToString(dr["GCType"]);

                    // Duplicates are checked only within one DanWeiGCNO group, so the same Xh
                    // under two different groups is kept in both.
                    try
                    {
                        dicSub.Add(org.Xh, org);
                    }
                    catch
                    {
                        // A null Xh or a repeat inside the group sends the row here; its group
                        // entry is still created, so a group can exist in the result with no rows
                        // in it.
                        col.Add(org);
                    }
                }
            }
            #endregion
            // The outer dictionary is empty when no rows match, and a group key is present only
            // when at least one row for it was read.
            return dic;
        }

    }
}
