/*
 * Loads rows of the PingBiao_ZB_MeasureItem_Main table into objects of this same class, which is
 * both the row holder and the loader. An instance built around a QingBiaoBase supplies the
 * Database through qbBase.Db. Each GetItems overload chooses SQL with ':' placeholders for the
 * Oracle client factory or '@' otherwise, then copies each non-NULL selected column into a new
 * instance sharing that qbBase. One overload returns one DANWEIGCNO's rows keyed by Xh; the other
 * groups all rows of a BiaoDuanGuid by DanWeiGcNO, then by Xh. Rows whose Xh cannot be added as a
 * key are dropped without error.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Alvorio.PingBiao.QingBiao;
using Alvorio.PingBiao.QingBiao.Entity;
using Microsoft.Practices.EnterpriseLibrary.Data;


namespace Alvorio.PingBiao.QingBiao.Entity
{
	/// <summary>
	/// Marked Serializable, and the qbBase field is not excluded, so binary serialization of an
	/// instance also serializes the QingBiaoBase it points to.
	/// </summary>
	[Serializable]
    public class PingBiao_ZB_MeasureItem_Main
	{
	    //类级别私有属性
	    private string _BelongXiaQuCode;
	    /// <summary>
	    /// Neither GetItems overload fills _OperateUserName, _OperateDate, _Row_ID, _YearFlag,
	    /// _RowGuid or _BelongXiaQuCode, so loaded objects keep their defaults there.
	    /// </summary>
	    private string _OperateUserName;
	    private DateTime _OperateDate;
	    private int _Row_ID;
	    private string _YearFlag;
	    private string _RowGuid;
	    private string _BiaoDuanGuid;
	    private string _GCType;
	    private string _Xh;
	    private string _Mc;
	    private string _DanWeiGcNO;
	    private string _DanWeiGCName;
	    private string _Jsjc;
	    /// <summary>
	    /// Stays 0 when the Fl column is NULL, so a loaded 0 does not tell a stored zero from a
	    /// missing rate.
	    /// </summary>
	    private decimal _Fl;
	    private string _Xmlb;

        /// <summary>
        /// GetItems reads the Database from qbBase.Db, and every object it builds is given this
        /// same reference.
        /// </summary>
        QingBiaoBase qbBase;

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="qbBase"></param>
        public PingBiao_ZB_MeasureItem_Main(QingBiaoBase qbBase)
        {
            // Not checked for null; a null value fails only later, with a NullReferenceException
            // when GetItems reads qbBase.Db.
            this.qbBase = qbBase;
        }

	    /// <summary>
	    /// 所属行政区划代码
	    /// </summary>
	    /// <value></value>
	    /// <returns></returns>
	    /// <remarks>
	    ///</remarks>
	    public string BelongXiaQuCode
	    {
	        get { return _BelongXiaQuCode; }
	        set { _BelongXiaQuCode = value; }
	    }

	    /// <summary>
	    /// 操作者
	    /// </summary>
	    /// <value></value>
	    /// <returns></returns>
	    /// <remarks>
	    ///</remarks>
	    public string OperateUserName
	    {
	        get { return _OperateUserName; }
	        set { _OperateUserName = value; }
	    }

	    /// <summary>
	    /// 登记时间
	    /// </summary>
	    /// <value></value>
	    /// <returns></returns>
	    /// <remarks>
	    ///</remarks>
	    public DateTime OperateDate
	    {
	        get { return _OperateDate; }
	        set { _OperateDate = value; }
	    }

	    /// <summary>
	    /// 自动编号
	    /// </summary>
	    /// <value></value>
	    /// <returns></returns>
	    /// <remarks>
	    ///</remarks>
	    public int Row_ID
	    {
	        get { return _Row_ID; }
	        set { _Row_ID = value; }
	    }

	    /// <summary>
	    /// 年份
	    /// </summary>
	    /// <value></value>
	    /// <returns></returns>
	    /// <remarks>
	    ///</remarks>
	    public string YearFlag
	    {
	        get { return _YearFlag; }
	        set { _YearFlag = value; }
	    }

	    /// <summary>
	    /// 唯一标识RowGuid标识（手动生成UUID）
	    /// </summary>
	    /// <value></value>
	    /// <returns></returns>
	    /// <remarks>
	    ///</remarks>
	    public string RowGuid
	    {
	        get { return _RowGuid; }
	        set { _RowGuid = value; }
	    }
	    
	    /// <summary>
	    /// 标段唯一标识
	    /// </summary>
	    /// <value></value>
	    /// <returns></returns>
	    /// <remarks>
	    ///</remarks>
	    public string BiaoDuanGuid
	    {
	        get { return _BiaoDuanGuid; }
	        set { _BiaoDuanGuid = value; }
	    }

	    /// <summary>
	    /// 工程类型(根据内置清单编辑情况生成)
	    /// </summary>
	    /// <value></value>
	    /// <returns></returns>
	    /// <remarks>
	    ///</remarks>
	    public string GCType
	    {
	        get { return _GCType; }
	        set { _GCType = value; }
	    }

	    /// <summary>
	    /// 序号(根据内置清单编辑情况读取)
	    /// </summary>
	    /// <value></value>
	    /// <returns></returns>
	    /// <remarks>
	    ///</remarks>
	    public string Xh
	    {
	        // Xh is the dictionary key in both GetItems overloads and is compared as exact text;
	        // the returned Dictionary keeps no order by Xh.
	        get { return _Xh; }
	        set { _Xh = value; }
	    }

	    /// <summary>
	    /// 名称(根据内置清单编辑情况读取)
	    /// </summary>
	    /// <value></value>
	    /// <returns></returns>
	    /// <remarks>
	    ///</remarks>
	    public string Mc
	    {
	        get { return _Mc; }
	        set { _Mc = value; }
	    }
	    
	    /// <summary>
	    /// 单项工程编号
	    /// </summary>
	    /// <value></value>
	    /// <returns></returns>
	    /// <remarks>
	    ///</remarks>
	    public string DanWeiGcNO
	    {
	        get { return _DanWeiGcNO; }
	        set { _DanWeiGcNO = value; }
	    }

	    /// <summary>
	    /// 单项工程名称
	    /// </summary>
	    /// <value></value>
	    /// <returns></returns>
	    /// <remarks>
	    ///</remarks>
	    public string DanWeiGCName
	    {
	        get { return _DanWeiGCName; }
	        set { _DanWeiGCName = value; }
	    }

	    /// <summary>
	    /// 计算基础(占工程直接费的百分比)
	    /// </summary>
	    /// <value></value>
	    /// <returns></returns>
	    /// <remarks>
	    ///</remarks>
	    public string Jsjc
	    {
	        get { return _Jsjc; }
	        set { _Jsjc = value; }
	    }

	    /// <summary>
	    /// 费率
	    /// </summary>
	    /// <value></value>
	    /// <returns></returns>
	    /// <remarks>
	    ///</remarks>
	    public decimal Fl
	    {
	        get { return _Fl; }
	        set { _Fl = value; }
	    }

	    /// <summary>
	    /// 项目类别
	    /// </summary>
	    /// <value></value>
	    /// <returns></returns>
	    /// <remarks>
	    ///</remarks>
	    public string Xmlb
	    {
	        get { return _Xmlb; }
	        set { _Xmlb = value; }
	    }

        #region 按工程分类读取相应工程分项清单数据
        /// <summary>
        /// 得到标段下指定工程的所有工程量数据,并把数据放到Dictionary对象中进行返回
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, PingBiao_ZB_MeasureItem_Main> GetItems(string BiaoDuanGuid, string DANWEIGCNO)
        {
            // One object per row that passes the Xh filter, keyed by Xh; no matching rows gives an
            // empty dictionary, not null.
            Dictionary<string, PingBiao_ZB_MeasureItem_Main> items = new Dictionary<string, PingBiao_ZB_MeasureItem_Main>();
            Database db = qbBase.Db;


            // Both texts keep only rows with a non-empty Xh. Oracle stores '' as NULL, so IS NOT
            // NULL is enough there. Elsewhere, xh<>'' also rejects NULL, since a comparison with
            // NULL is not true. With the filter in place, the Add below only fails on a repeated
            // Xh.
            string sqlstring = db.DbProviderFactory.ToString() == "System.Data.OracleClient.OracleClientFactory" ?
                    "SELECT * FROM PingBiao_ZB_MeasureItem_Main WHERE  BiaoDuanGuid=:BiaoDuanGuid AND DANWEIGCNO=:DANWEIGCNO AND xh is not null" :
                    "SELECT * FROM PingBiao_ZB_MeasureItem_Main WHERE  BiaoDuanGuid=@BiaoDuanGuid AND DANWEIGCNO=@DANWEIGCNO AND xh<>''";
            //sql语句
            DbCommand dbcmd = db.GetSqlStringCommand(sqlstring);
            // A timeout of 0 lets the query run without a time limit.
            dbcmd.CommandTimeout = 0;
            //添加表达式枚举
            db.AddInParameter(dbcmd, "BiaoDuanGuid", DbType.String, BiaoDuanGuid);
            db.AddInParameter(dbcmd, "DANWEIGCNO", DbType.String, DANWEIGCNO);
            //判断数据库信息
            using (IDataReader dr = db.ExecuteReader(dbcmd))
            {
                // Each row gets a new instance; NULL columns are skipped and leave their property
                // at null or 0.
                while (dr.Read())
                {
                    //判断是否有数据库不为空，不为空则赋值
                    //实例化类
                    PingBiao_ZB_MeasureItem_Main measureItem = new PingBiao_ZB_MeasureItem_Main(qbBase);
                    // Read from the row because SELECT * returns it, unlike the grouped overload,
                    // which copies the argument.
                    if (dr["BiaoDuanGuid"] != DBNull.Value)
                    {
                        measureItem.BiaoDuanGuid = System.Convert.ToString(dr["BiaoDuanGuid"]);
                    }
                    if (dr["GCType"] != DBNull.Value)
                    {
                        measureItem.GCType = System.Convert.ToString(dr["GCType"]);
                    }
                    if (dr["Xh"] != DBNull.Value)
                    {
                        measureItem.Xh = System.Convert.ToString(dr["Xh"]);
                    }
                    if (dr["Mc"] != DBNull.Value)
                    {
                        measureItem.Mc = System.Convert.ToString(dr["Mc"]);
                    }
                    if (dr["DanWeiGcNO"] != DBNull.Value)
                    {
                        measureItem.DanWeiGcNO = System.Convert.ToString(dr["DanWeiGcNO"]);
                    }
                    if (dr["DanWeiGCName"] != DBNull.Value)
                    {
                        measureItem.DanWeiGCName = System.Convert.ToString(dr["DanWeiGCName"]);
                    }
                    if (dr["Jsjc"] != DBNull.Value)
                    {
                        measureItem.Jsjc = System.Convert.ToString(dr["Jsjc"]);
                    }
                    if (dr["Fl"] != DBNull.Value)
                    {
                        // Convert.ToDecimal is outside the try block, so an Fl value it cannot
                        // convert aborts the whole read with an exception.
                        measureItem.Fl = System.Convert.ToDecimal(dr["Fl"]);
                    }
                    if (dr["Xmlb"] != DBNull.Value)
                    {
                        measureItem.Xmlb = System.Convert.ToString(dr["Xmlb"]);
                    }

                    // A repeated Xh makes Add throw ArgumentException, which the empty catch
                    // discards, so the first row with that Xh is kept. Example: Xh values "1",
                    // "2", "1" give keys "1" and "2", and "1" holds the first row.
                    try
                    {
                        items.Add(measureItem.Xh, measureItem);
                    }
                    catch { }
                    
                }
            }

            return items;
        }

        #endregion

        #region  得到标段下所有工程的所有工程量数据, 并把数据放到 Hashtable 的 Dictionary对象中进行返回
        /// <summary>
        /// 得到标段下所有工程的所有工程量数据, 并把数据放到 Hashtable 的 Dictionary对象中进行返回
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, Dictionary<string, PingBiao_ZB_MeasureItem_Main>> GetItems(string BiaoDuanGuid)
        {
            // The outer key is each row's DANWEIGCNO text and the inner key its Xh; no rows gives
            // an empty outer dictionary.
            Dictionary<string, Dictionary<string, PingBiao_ZB_MeasureItem_Main>> items = new Dictionary<string, Dictionary<string, PingBiao_ZB_MeasureItem_Main>>();
            Database db = qbBase.Db;
            string sqlstring = "";
                // The Oracle client gets ':'; OleDb and every other factory share the same '@'
                // text. There is no Xh filter here, unlike the two-argument overload.
                if (db.DbProviderFactory.ToString() == "System.Data.OracleClient.OracleClientFactory")
                {
                    sqlstring = "SELECT GCType,Xh,Mc,DanWeiGcNO,DanWeiGCName,Jsjc,Fl,Xmlb FROM PingBiao_ZB_MeasureItem_Main WHERE  BiaoDuanGuid=:BiaoDuanGuid";
                }
                else if (db.DbProviderFactory.ToString() == "System.Data.OleDb.OleDbFactory")
                {
                    sqlstring = "SELECT GCType,Xh,Mc,DanWeiGcNO,DanWeiGCName,Jsjc,Fl,Xmlb FROM PingBiao_ZB_MeasureItem_Main WHERE  BiaoDuanGuid=@BiaoDuanGuid";
                }
                else
                {
                    sqlstring = "SELECT GCType,Xh,Mc,DanWeiGcNO,DanWeiGCName,Jsjc,Fl,Xmlb FROM PingBiao_ZB_MeasureItem_Main WHERE  BiaoDuanGuid=@BiaoDuanGuid";
                }
            
            //sql语句
            DbCommand dbcmd = db.GetSqlStringCommand(sqlstring);
            dbcmd.CommandTimeout = 0;
            //添加表达式枚举
            db.AddInParameter(dbcmd, "BiaoDuanGuid", DbType.String, BiaoDuanGuid);
            //判断数据库信息
            using (IDataReader dr = db.ExecuteReader(dbcmd))
            {
                while (dr.Read())
                {
                    //判断是否有数据库不为空，不为空则赋值
                    //实例化类
                    string DANWEIGCNO = dr["DANWEIGCNO"].ToString();
                    Dictionary<string, PingBiao_ZB_MeasureItem_Main> danWeiItems = null;
                    // The code reuses the existing group for this unit or creates one, so rows do
                    // not need to arrive sorted by unit.
                    if (items.ContainsKey(DANWEIGCNO)) danWeiItems = items[DANWEIGCNO];
                    else
                    {
                        danWeiItems = new Dictionary<string, PingBiao_ZB_MeasureItem_Main>();
                        // The group is added before the row is, so a unit whose rows are all
                        // dropped below still appears with an empty inner dictionary.
                        items.Add(DANWEIGCNO, danWeiItems);
                    }

                    PingBiao_ZB_MeasureItem_Main measureItem = new PingBiao_ZB_MeasureItem_Main(qbBase);
                    // Copied from the argument because BiaoDuanGuid is not in the SELECT list.
                    measureItem.BiaoDuanGuid = BiaoDuanGuid;
                    if (dr["GCType"] != DBNull.Value)
                    {
                        measureItem.GCType = System.Convert.ToString(dr["GCType"]);
                    }
                    if (dr["Xh"] != DBNull.Value)
                    {
                        measureItem.Xh = System.Convert.ToString(dr["Xh"]);
                    }
                    if (dr["Mc"] != DBNull.Value)
                    {
                        measureItem.Mc = System.Convert.ToString(dr["Mc"]);
                    }
                    if (dr["DanWeiGcNO"] != DBNull.Value)
                    {
                        measureItem.DanWeiGcNO = System.Convert.ToString(dr["DanWeiGcNO"]);
                    }
                    if (dr["DanWeiGCName"] != DBNull.Value)
                    {
                        measureItem.DanWeiGCName = System.Convert.ToString(dr["DanWeiGCName"]);
                    }
                    if (dr["Jsjc"] != DBNull.Value)
                    {
                        measureItem.Jsjc = System.Convert.ToString(dr["Jsjc"]);
                    }
                    if (dr["Fl"] != DBNull.Value)
                    {
                        measureItem.Fl = System.Convert.ToDecimal(dr["Fl"]);
                    }
                    if (dr["Xmlb"] != DBNull.Value)
                    {
                        measureItem.Xmlb = System.Convert.ToString(dr["Xmlb"]);
                    }

                    try
                    {
                        // Without the Xh filter, a NULL Xh leaves the key null, and Add throws
                        // ArgumentNullException, which is swallowed, so that row is lost. A repeat
                        // within one unit is also dropped, while the same Xh under two units is
                        // kept in both. Example: rows (A,"1"), (A,NULL), (B,"1") give A and B one
                        // entry each.
                        danWeiItems.Add(measureItem.Xh, measureItem);
                    }
                    catch { }
                }
            }
            return items;
        }

        #endregion
    }
}
