/*
 * Holds one row of the PingBiao_TB_Csxm1Mx table as settable properties, and loads such rows
 * through the Enterprise Library Database held by the QingBiaoBase passed to the constructor. Both
 * GetItems overloads build a parameterised query for the current provider and copy each non-NULL
 * column into a fresh instance that shares the same QingBiaoBase. They key the results by Xh. Rows
 * whose Xh is null or already present are flagged through Isduplicate and appended to this
 * instance's collection, which GetRepeatQD returns, so that collection has content only after
 * GetItems has run on the same instance.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Collections.ObjectModel;
namespace Alvorio.PingBiao.QingBiao.Entity
{
    /// <summary>
    /// 实体类PingBiao_TB_Csxm1Mx 。(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    [Serializable]
    public class PingBiao_TB_Csxm1Mx
    {
        /// <summary>
        /// The stored QingBiaoBase supplies the Database for both GetItems overloads and is passed
        /// on to every model they create; a null here only shows up later, as a
        /// NullReferenceException when GetItems reads qbBase.Db.
        /// </summary>
        public PingBiao_TB_Csxm1Mx(QingBiaoBase qbBase)
        {
            this.qbBase = qbBase;
        }
        #region Model
        /// <summary>
        /// Backing fields for the column properties; when GetItems finds a column NULL it leaves
        /// the field at its default, so strings stay null and decimal and int fields stay 0.
        /// Neither loader in this class fills BelongXiaQuCode, OperateUserName, OperateDate,
        /// YearFlag or RowGuid.
        /// </summary>
        private string _BelongXiaQuCode;
        private string _OperateUserName;
        private DateTime _OperateDate;
        private int _Row_ID;
        private string _YearFlag;
        private string _RowGuid;
        private string _BiaoDuanGuid;
        private string _DanWeiName;
        private string _DanWeiGuid;
        private string _ISBiaoDi;
        private string _ISMathErrCheckTZ;
        private string _DuoQueX;
        private string _GCType;
        private string _Mc_OK;
        private decimal _Je_OK;
        private string _ISValidCheckTZ;
        private string _Jsjc;
        private decimal _Fl;
        private decimal _Je;
        private string _Xmlb;
        private string _DANWEIGCNO;
        private string _DanWeiGCName;
        private string _Xh;
        private string _Mc;
        private decimal _Js;
        /// <summary>
        /// GetItems sets this to true on both the first row and every later row that share an Xh
        /// key; otherwise it stays false.
        /// </summary>
        bool _isduplicate = false;
        /// <summary>
        /// Rows rejected from a GetItems dictionary collect here, on the instance that ran the
        /// query rather than on the returned models; entries from successive calls accumulate,
        /// since nothing in this class clears it.
        /// </summary>
        Collection<PingBiao_TB_Csxm1Mx> col = new Collection<PingBiao_TB_Csxm1Mx>();
        QingBiaoBase qbBase;

        /// <summary>
        /// BelongXiaQuCode
        /// </summary>
        public string BelongXiaQuCode
        {
            set { _BelongXiaQuCode = value; }
            get { return _BelongXiaQuCode; }
        }
        /// <summary>
        /// 录入人
        /// </summary>
        public string OperateUserName
        {
            set { _OperateUserName = value; }
            get { return _OperateUserName; }
        }
        /// <summary>
        /// 录入日期
        /// </summary>
        public DateTime OperateDate
        {
            set { _OperateDate = value; }
            get { return _OperateDate; }
        }
        /// <summary>
        /// Row_ID
        /// </summary>
        public int Row_ID
        {
            set { _Row_ID = value; }
            get { return _Row_ID; }
        }
        /// <summary>
        /// 年度
        /// </summary>
        public string YearFlag
        {
            set { _YearFlag = value; }
            get { return _YearFlag; }
        }
        /// <summary>
        /// RowGuid
        /// </summary>
        public string RowGuid
        {
            set { _RowGuid = value; }
            get { return _RowGuid; }
        }
        /// <summary>
        /// 标段ID
        /// </summary>
        public string BiaoDuanGuid
        {
            set { _BiaoDuanGuid = value; }
            get { return _BiaoDuanGuid; }
        }
        /// <summary>
        /// 单位名称
        /// </summary>
        public string DanWeiName
        {
            set { _DanWeiName = value; }
            get { return _DanWeiName; }
        }
        /// <summary>
        /// 单位ID
        /// </summary>
        public string DanWeiGuid
        {
            set { _DanWeiGuid = value; }
            get { return _DanWeiGuid; }
        }
        /// <summary>
        /// 在标段是否发现相同数据
        /// </summary>
        public string ISBiaoDi
        {
            set { _ISBiaoDi = value; }
            get { return _ISBiaoDi; }
        }
        /// <summary>
        /// 数学计算错误提醒
        /// </summary>
        public string ISMathErrCheckTZ
        {
            set { _ISMathErrCheckTZ = value; }
            get { return _ISMathErrCheckTZ; }
        }
        /// <summary>
        /// 填报项缺项提醒
        /// </summary>
        public string DuoQueX
        {
            set { _DuoQueX = value; }
            get { return _DuoQueX; }
        }
        /// <summary>
        /// 工程类型
        /// </summary>
        public string GCType
        {
            set { _GCType = value; }
            get { return _GCType; }
        }
        /// <summary>
        /// Mc_OK
        /// </summary>
        public string Mc_OK
        {
            set { _Mc_OK = value; }
            get { return _Mc_OK; }
        }
        /// <summary>
        /// Je_OK
        /// </summary>
        public decimal Je_OK
        {
            set { _Je_OK = value; }
            get { return _Je_OK; }
        }
        /// <summary>
        /// 数据有效性检查提醒
        /// </summary>
        public string ISValidCheckTZ
        {
            set { _ISValidCheckTZ = value; }
            get { return _ISValidCheckTZ; }
        }
        /// <summary>
        /// 计算基础
        /// </summary>
        public string Jsjc
        {
            set { _Jsjc = value; }
            get { return _Jsjc; }
        }
        /// <summary>
        /// 费率
        /// </summary>
        public decimal Fl
        {
            set { _Fl = value; }
            get { return _Fl; }
        }
        /// <summary>
        /// 金额
        /// </summary>
        public decimal Je
        {
            set { _Je = value; }
            get { return _Je; }
        }
        /// <summary>
        /// 项目类别
        /// </summary>
        public string Xmlb
        {
            set { _Xmlb = value; }
            get { return _Xmlb; }
        }
        /// <summary>
        /// DANWEIGCNO
        /// </summary>
        public string DANWEIGCNO
        {
            set { _DANWEIGCNO = value; }
            get { return _DANWEIGCNO; }
        }
        /// <summary>
        /// DanWeiGCName
        /// </summary>
        public string DanWeiGCName
        {
            set { _DanWeiGCName = value; }
            get { return _DanWeiGCName; }
        }
        /// <summary>
        /// 序号
        /// </summary>
        public string Xh
        {
            set { _Xh = value; }
            get { return _Xh; }
        }
        /// <summary>
        /// 名称
        /// </summary>
        public string Mc
        {
            set { _Mc = value; }
            get { return _Mc; }
        }
        /// <summary>
        /// 计算式
        /// </summary>
        public decimal Js
        {
            set { _Js = value; }
            get { return _Js; }
        }
        /// <summary>
        /// 是否存在重复项
        /// </summary>
        public bool Isduplicate
        {
            set { _isduplicate = value; }
            get { return _isduplicate; }
        }
        /// <summary>
        /// 重复数据集合
        /// </summary>
        /// <returns> Collection<PingBiao_TB_Csxm1Mx></returns>
        public Collection<PingBiao_TB_Csxm1Mx> GetRepeatQD()
        {
            // Returns the live collection itself, so later GetItems calls on this instance keep
            // adding to what the caller already holds.
            return col;
        }
        /// <summary>
        /// 获取措施项目明细数据
        /// </summary>
        /// <param name="BiaoDuanGuid">标段ID</param>
        /// <param name="DanWeiGCNO">单位工程编码（三级编码）</param>
        /// <param name="DanWeiGuid">单位ID</param>
        /// <returns> Dictionary<string,PingBiao_TB_Csxm1Mx></returns>
        public Dictionary<string, PingBiao_TB_Csxm1Mx> GetItems(string BiaoDuanGuid, string DanWeiGCNO, string DanWeiGuid)
        {
            // Keyed by Xh; for each Xh only the first row read is kept here.
            Dictionary<string, PingBiao_TB_Csxm1Mx> items =
                new Dictionary<string, PingBiao_TB_Csxm1Mx>();
            Database db = qbBase.Db;
            // The Oracle client binds named parameters with a ':' prefix while the other providers
            // use '@', so the provider factory's type name selects which text to send; the names
            // given to AddInParameter below carry no prefix.
            string strSql = (db.DbProviderFactory.ToString() != "System.Data.OracleClient.OracleClientFactory") ? @"SELECT * FROM PingBiao_TB_Csxm1Mx WHERE  BiaoDuanGuid=@BiaoDuanGuid AND DanWeiGCNO=@DanWeiGCNO AND DanWeiGuid=@DanWeiGuid " : @"SELECT * FROM PingBiao_TB_Csxm1Mx WHERE  BiaoDuanGuid=:BiaoDuanGuid AND DanWeiGCNO=:DanWeiGCNO AND DanWeiGuid=:DanWeiGuid ";
            DbCommand dbCommand = db.GetSqlStringCommand(strSql);
            // A timeout of 0 lets the command run with no time limit instead of failing after the
            // default interval.
            dbCommand.CommandTimeout = 0;
            db.AddInParameter(dbCommand, "BiaoDuanGuid", DbType.String, BiaoDuanGuid);
            db.AddInParameter(dbCommand, "DanWeiGCNO", DbType.String, DanWeiGCNO);
            db.AddInParameter(dbCommand, "DanWeiGuid", DbType.String, DanWeiGuid);
            // The using block closes the reader even if a conversion below throws, for example
            // Convert.ToInt32 on a Row_ID that does not fit an int.
            using (IDataReader dr = db.ExecuteReader(dbCommand))
            {
                while (dr.Read())
                {
                    // Each row gets its own instance sharing qbBase; that instance's own duplicate
                    // collection stays empty.
                    PingBiao_TB_Csxm1Mx model = new PingBiao_TB_Csxm1Mx(qbBase);
                    // Every column is copied only when it is not DBNull, so a NULL leaves the
                    // property at its field default: NULL text reads as null and a NULL number as
                    // 0.
                    if (!Convert.IsDBNull(dr["BiaoDuanGuid"]))
                    {
                        model.BiaoDuanGuid = Convert.ToString(dr["BiaoDuanGuid"]);
                    }
                    if (!Convert.IsDBNull(dr["Row_ID"]))
                    {
                        // Row_ID is read only by this overload; the grouped overload does not
                        // select it.
                        model.Row_ID = Convert.ToInt32(dr["Row_ID"]);
                    }
                    if (!Convert.IsDBNull(dr["ISBiaoDi"]))
                    {
                        model.ISBiaoDi = Convert.ToString(dr["ISBiaoDi"]);
                    }
                    if (!Convert.IsDBNull(dr["ISMathErrCheckTZ"]))
                    {
                        model.ISMathErrCheckTZ = Convert.ToString(dr["ISMathErrCheckTZ"]);
                    }
                    if (!Convert.IsDBNull(dr["DuoQueX"]))
                    {
                        model.DuoQueX = Convert.ToString(dr["DuoQueX"]);
                    }
                    if (!Convert.IsDBNull(dr["GCType"]))
                    {
                        model.GCType = Convert.ToString(dr["GCType"]);
                    }
                    if (!Convert.IsDBNull(dr["Mc_OK"]))
                    {
                        model.Mc_OK = Convert.ToString(dr["Mc_OK"]);
                    }
                    // Convert.ToDecimal throws on DBNull, which is why the numeric columns depend
                    // on this guard.
                    if (!Convert.IsDBNull(dr["Je_OK"]))
                    {
                        model.Je_OK = Convert.ToDecimal(dr["Je_OK"]);
                    }
                    if (!Convert.IsDBNull(dr["ISValidCheckTZ"]))
                    {
                        model.ISValidCheckTZ = Convert.ToString(dr["ISValidCheckTZ"]);
                    }
                    if (!Convert.IsDBNull(dr["Jsjc"]))
                    {
                        model.Jsjc = Convert.ToString(dr["Jsjc"]);
                    }
                    if (!Convert.IsDBNull(dr["Fl"]))
                    {
                        model.Fl = Convert.ToDecimal(dr["Fl"]);
                    }
                    if (!Convert.IsDBNull(dr["Je"]))
                    {
                        model.Je = Convert.ToDecimal(dr["Je"]);
                    }
                    if (!Convert.IsDBNull(dr["Xmlb"]))
                    {
                        model.Xmlb = Convert.ToString(dr["Xmlb"]);
                    }
                    if (!Convert.IsDBNull(dr["DANWEIGCNO"]))
                    {
                        model.DANWEIGCNO = Convert.ToString(dr["DANWEIGCNO"]);
                    }
                    if (!Convert.IsDBNull(dr["DanWeiGCName"]))
                    {
                        model.DanWeiGCName = Convert.ToString(dr["DanWeiGCName"]);
                    }
                    if (!Convert.IsDBNull(dr["Xh"]))
                    {
                        model.Xh = Convert.ToString(dr["Xh"]);
                    }
                    if (!Convert.IsDBNull(dr["Mc"]))
                    {
                        model.Mc = Convert.ToString(dr["Mc"]);
                    }
                    if (!Convert.IsDBNull(dr["Js"]))
                    {
                        model.Js = Convert.ToDecimal(dr["Js"]);
                    }
                    if (!Convert.IsDBNull(dr["DanWeiName"]))
                    {
                        model.DanWeiName = Convert.ToString(dr["DanWeiName"]);
                    }
                    if (!Convert.IsDBNull(dr["DanWeiGuid"]))
                    {
                        model.DanWeiGuid = Convert.ToString(dr["DanWeiGuid"]);
                    }
                    try
                    {
                        // Dictionary.Add throws both for a key already present and for a null key,
                        // and both cases fall into the catch below.
                        items.Add(model.Xh, model);
                    }
                    catch
                    {
                        // The null check is needed because the indexer would throw again on a null
                        // key; for a real clash the row already stored is flagged too. Example:
                        // rows with Xh "1", "2", "1" give a dictionary holding the first "1"
                        // (flagged) and "2", while the second "1" (flagged) goes to col.
                        if (model.Xh != null) items[model.Xh].Isduplicate = true;
                        model.Isduplicate = true;
                        // A row with a null Xh lands only here, never in the returned dictionary.
                        col.Add(model);
                    }
                }
            }
            // An empty result yields an empty dictionary, never null.
            return items;
        }
        /// <summary>
        /// 获取措施项目明细数据，按单位工程编码分组
        /// </summary>
        /// <param name="BiaoDuanGuid">标段ID</param>
        /// <param name="DanWeiGuid">单位ID</param>
        /// <returns> Dictionary<string, Dictionary<string, PingBiao_TB_Csxm1Mx>></returns>
        public Dictionary<string, Dictionary<string, PingBiao_TB_Csxm1Mx>> GetItems(string BiaoDuanGuid, string DanWeiGuid)
        {
            // The outer key is DanWeiGCNO and the inner key is Xh, so the duplicate check runs per
            // unit code: the same Xh under two different codes is not a clash.
            Dictionary<string, Dictionary<string, PingBiao_TB_Csxm1Mx>> projects =
                new Dictionary<string, Dictionary<string, PingBiao_TB_Csxm1Mx>>();
            Database db = qbBase.Db;
            // Unlike the three-key overload, this lists the columns explicitly and leaves out
            // BiaoDuanGuid and Row_ID, so Row_ID stays 0 on these models and BiaoDuanGuid is
            // filled from the argument instead.
            string strSql = (db.DbProviderFactory.ToString() != "System.Data.OracleClient.OracleClientFactory") ? @"SELECT ISBiaoDi,ISMathErrCheckTZ,DuoQueX,GCType,Mc_OK,Je_OK,ISValidCheckTZ,Jsjc,Fl,Je,Xmlb,DANWEIGCNO,DanWeiGCName,Xh,Mc,Js,DanWeiName,DanWeiGuid FROM PingBiao_TB_Csxm1Mx WHERE  BiaoDuanGuid=@BiaoDuanGuid AND DanWeiGuid=@DanWeiGuid " : @"SELECT ISBiaoDi,ISMathErrCheckTZ,DuoQueX,GCType,Mc_OK,Je_OK,ISValidCheckTZ,Jsjc,Fl,Je,Xmlb,DANWEIGCNO,DanWeiGCName,Xh,Mc,Js,DanWeiName,DanWeiGuid FROM PingBiao_TB_Csxm1Mx WHERE  BiaoDuanGuid=:BiaoDuanGuid AND DanWeiGuid=:DanWeiGuid ";
            DbCommand dbCommand = db.GetSqlStringCommand(strSql);
            dbCommand.CommandTimeout = 0;
            db.AddInParameter(dbCommand, "BiaoDuanGuid", DbType.String, BiaoDuanGuid);
            db.AddInParameter(dbCommand, "DanWeiGuid", DbType.String, DanWeiGuid);
            using (IDataReader dr = db.ExecuteReader(dbCommand))
            {
                while (dr.Read())
                {
                    // Read with ToString rather than behind a DBNull check, so a NULL unit code
                    // does not throw; all such rows fall into one shared group.
                    string DanWeiGCNO = dr["DanWeiGCNO"].ToString();
                    Dictionary<string, PingBiao_TB_Csxm1Mx> items;
                    // A group is created the first time a code is seen and reused after that, in
                    // reading order.
                    if (projects.ContainsKey(DanWeiGCNO)) items = projects[DanWeiGCNO];
                    else
                    {
                        items = new Dictionary<string, PingBiao_TB_Csxm1Mx>();
                        projects.Add(DanWeiGCNO, items);
                    }
                    PingBiao_TB_Csxm1Mx model = new PingBiao_TB_Csxm1Mx(qbBase);
                    // Taken from the argument because the query does not return this column; it
                    // equals the filter value for every row returned.
                    model.BiaoDuanGuid = BiaoDuanGuid;
                    if (!Convert.IsDBNull(dr["ISBiaoDi"]))
                    {
                        model.ISBiaoDi = Convert.ToString(dr["ISBiaoDi"]);
                    }
                    if (!Convert.IsDBNull(dr["ISMathErrCheckTZ"]))
                    {
                        model.ISMathErrCheckTZ = Convert.ToString(dr["ISMathErrCheckTZ"]);
                    }
                    if (!Convert.IsDBNull(dr["DuoQueX"]))
                    {
                        model.DuoQueX = Convert.ToString(dr["DuoQueX"]);
                    }
                    if (!Convert.IsDBNull(dr["GCType"]))
                    {
                        model.GCType = Convert.ToString(dr["GCType"]);
                    }
                    if (!Convert.IsDBNull(dr["Mc_OK"]))
                    {
                        model.Mc_OK = Convert.ToString(dr["Mc_OK"]);
                    }
                    if (!Convert.IsDBNull(dr["Je_OK"]))
                    {
                        model.Je_OK = Convert.ToDecimal(dr["Je_OK"]);
                    }
                    if (!Convert.IsDBNull(dr["ISValidCheckTZ"]))
                    {
                        model.ISValidCheckTZ = Convert.ToString(dr["ISValidCheckTZ"]);
                    }
                    if (!Convert.IsDBNull(dr["Jsjc"]))
                    {
                        model.Jsjc = Convert.ToString(dr["Jsjc"]);
                    }
                    if (!Convert.IsDBNull(dr["Fl"]))
                    {
                        model.Fl = Convert.ToDecimal(dr["Fl"]);
                    }
                    if (!Convert.IsDBNull(dr["Je"]))
                    {
                        model.Je = Convert.ToDecimal(dr["Je"]);
                    }
                    if (!Convert.IsDBNull(dr["Xmlb"]))
                    {
                        model.Xmlb = Convert.ToString(dr["Xmlb"]);
                    }
                    // This copy differs from the grouping key only for NULL, where the property
                    // stays null while the key is DBNull's text form.
                    if (!Convert.IsDBNull(dr["DANWEIGCNO"]))
                    {
                        model.DANWEIGCNO = Convert.ToString(dr["DANWEIGCNO"]);
                    }
                    if (!Convert.IsDBNull(dr["DanWeiGCName"]))
                    {
                        model.DanWeiGCName = Convert.ToString(dr["DanWeiGCName"]);
                    }
                    if (!Convert.IsDBNull(dr["Xh"]))
                    {
                        model.Xh = Convert.ToString(dr["Xh"]);
                    }
                    if (!Convert.IsDBNull(dr["Mc"]))
                    {
                        model.Mc = Convert.ToString(dr["Mc"]);
                    }
                    if (!Convert.IsDBNull(dr["Js"]))
                    {
                        model.Js = Convert.ToDecimal(dr["Js"]);
                    }
                    if (!Convert.IsDBNull(dr["DanWeiName"]))
                    {
                        model.DanWeiName = Convert.ToString(dr["DanWeiName"]);
                    }
                    if (!Convert.IsDBNull(dr["DanWeiGuid"]))
                    {
                        model.DanWeiGuid = Convert.ToString(dr["DanWeiGuid"]);
                    }
                    // Same duplicate rule as the three-key overload, applied inside the current
                    // group's dictionary.
                    try { items.Add(model.Xh, model); }
                    catch
                    {
                        // Here the row is queued before the flags are set; the outcome matches the
                        // other overload, including null-Xh rows kept only in col.
                        col.Add(model);
                        if (model.Xh != null) items[model.Xh].Isduplicate = true;
                        model.Isduplicate = true;
                    }
                }
            }
            // Groups exist only for codes that actually occur, so a filter that matches nothing
            // gives an empty outer dictionary.
            return projects;
        }
        #endregion Model
    }
}
