/*
 * Loads rows of the PingBiao_ZB_MeasureItem table into objects of this same class, which is both
 * the row holder and the loader. A caller builds an instance around a QingBiaoBase, then calls a
 * GetItems overload. The overload takes its Database from qbBase.Db and picks SQL with ':'
 * placeholders for the Oracle client factory or '@' for any other. It then copies each non-NULL
 * selected column into a new instance that shares the same qbBase. One overload returns the rows
 * of one DANWEIGCNO keyed by OrderNum; the other groups all rows of a BiaoDuanGuid by DanWeiGcNO,
 * then by OrderNum.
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
	/// Marked Serializable, and qbBase is not marked NonSerialized, so binary serialization of an
	/// instance also walks the QingBiaoBase reference, which must itself be serializable for that
	/// to succeed.
	/// </summary>
	[Serializable]
    public class PingBiao_ZB_MeasureItem
	{
	    //类级别私有属性
	    private string _BelongXiaQuCode;
	    /// <summary>
	    /// Neither GetItems overload reads _OperateUserName, _OperateDate, _Row_ID, _YearFlag,
	    /// _RowGuid or _BelongXiaQuCode above, so loaded objects keep null, DateTime.MinValue or 0
	    /// in them.
	    /// </summary>
	    private string _OperateUserName;
	    private DateTime _OperateDate;
	    private int _Row_ID;
	    private string _YearFlag;
	    private string _RowGuid;
	    private string _BiaoDuanGuid;
	    private string _OrderNum;
	    private string _MeasureItemType;
	    private string _MeasureItemName;
	    private string _Unit;
	    /// <summary>
	    /// Stays 0 when the Quantity column is NULL, so a loaded zero does not tell a stored 0 from
	    /// a missing value.
	    /// </summary>
	    private decimal _Quantity;
	    private string _DanWeiGcNO;
	    private string _DanWeiGCName;
	    private string _MeasureItemID;
	    private string _Xmtz;
	    private string _GCType;

        /// <summary>
        /// Shared context: GetItems reads its Database from qbBase.Db, and every object it builds
        /// gets this same reference.
        /// </summary>
        QingBiaoBase qbBase;
        /// <summary>
        /// No null check here; a null qbBase only shows up as a NullReferenceException when
        /// GetItems reads qbBase.Db.
        /// </summary>
        public PingBiao_ZB_MeasureItem(QingBiaoBase qbBase)
        {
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
	    /// 指标表唯一标识RowGuid标识（手动生成UUID）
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
	    /// 计算顺序
	    /// </summary>
	    /// <value></value>
	    /// <returns></returns>
	    /// <remarks>
	    ///</remarks>
	    public string OrderNum
	    {
	        // OrderNum is the dictionary key in both GetItems overloads. Keys compare by exact
	        // text, so "1" and "01" are different keys, and the returned Dictionary keeps no
	        // ordering by OrderNum.
	        get { return _OrderNum; }
	        set { _OrderNum = value; }
	    }

	    /// <summary>
	    /// 类型
	    /// </summary>
	    /// <value></value>
	    /// <returns></returns>
	    /// <remarks>
	    ///</remarks>
	    public string MeasureItemType
	    {
	        get { return _MeasureItemType; }
	        set { _MeasureItemType = value; }
	    }

	    /// <summary>
	    /// 计算规则
	    /// </summary>
	    /// <value></value>
	    /// <returns></returns>
	    /// <remarks>
	    ///</remarks>
	    public string MeasureItemName
	    {
	        get { return _MeasureItemName; }
	        set { _MeasureItemName = value; }
	    }

	    /// <summary>
	    /// 单位
	    /// </summary>
	    /// <value></value>
	    /// <returns></returns>
	    /// <remarks>
	    ///</remarks>
	    public string Unit
	    {
	        get { return _Unit; }
	        set { _Unit = value; }
	    }

	    /// <summary>
	    /// 设计数量
	    /// </summary>
	    /// <value></value>
	    /// <returns></returns>
	    /// <remarks>
	    ///</remarks>
	    public decimal Quantity
	    {
	        get { return _Quantity; }
	        set { _Quantity = value; }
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
	    /// 清单名称
	    /// </summary>
	    /// <value></value>
	    /// <returns></returns>
	    /// <remarks>
	    ///</remarks>
	    public string MeasureItemID
	    {
	        get { return _MeasureItemID; }
	        set { _MeasureItemID = value; }
	    }

	    /// <summary>
	    /// 项目特征
	    /// </summary>
	    /// <value></value>
	    /// <returns></returns>
	    /// <remarks>
	    ///</remarks>
	    public string Xmtz
	    {
	        get { return _Xmtz; }
	        set { _Xmtz = value; }
	    }

	    /// <summary>
	    /// 工程类型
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

        #region 按工程分类读取相应工程分项清单数据
        /// <summary>
        /// 得到标段下指定工程的所有工程量数据,并把数据放到Dictionary对象中进行返回
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, PingBiao_ZB_MeasureItem> GetItems(string BiaoDuanGuid, string DANWEIGCNO)
        {
            // One object per returned row, keyed by OrderNum; a query with no rows gives an empty
            // dictionary, not null.
            Dictionary<string, PingBiao_ZB_MeasureItem> items = new Dictionary<string, PingBiao_ZB_MeasureItem>();
            Database db = qbBase.Db;


            // The provider is recognised by the factory's type name: only the
            // System.Data.OracleClient factory gets ':' placeholders, and every other factory gets
            // '@'. Both texts drop rows whose MeasureItemType is '0' but keep rows where it is
            // NULL, because a bare <>'0' test is not true for NULL and would reject those rows
            // too.
            string sqlstring = db.DbProviderFactory.ToString() == "System.Data.OracleClient.OracleClientFactory" ?
            "SELECT * FROM PingBiao_ZB_MeasureItem WHERE  BiaoDuanGuid=:BiaoDuanGuid AND DANWEIGCNO=:DANWEIGCNO AND (MeasureItemType<>'0' or MeasureItemType is null)" :
            "SELECT * FROM PingBiao_ZB_MeasureItem WHERE  BiaoDuanGuid=@BiaoDuanGuid AND DANWEIGCNO=@DANWEIGCNO AND (MeasureItemType<>'0' or MeasureItemType is null)";
            //sql语句
            DbCommand dbcmd = db.GetSqlStringCommand(sqlstring);
            // A CommandTimeout of 0 lets the query run with no time limit instead of the
            // provider's default.
            dbcmd.CommandTimeout = 0;
            //添加表达式枚举
            db.AddInParameter(dbcmd, "BiaoDuanGuid", DbType.String, BiaoDuanGuid);
            db.AddInParameter(dbcmd, "DANWEIGCNO", DbType.String, DANWEIGCNO);
            //判断数据库信息
            using (IDataReader dr = db.ExecuteReader(dbcmd))
            {
                // Each row gets a new instance; a NULL column is skipped, which leaves that
                // property at null, or at 0 for Quantity.
                while (dr.Read())
                {
                    //判断是否有数据库不为空，不为空则赋值
                    //实例化类
                    PingBiao_ZB_MeasureItem measureItem = new PingBiao_ZB_MeasureItem(qbBase);
                    // Here BiaoDuanGuid is read from the row, since SELECT * returns it; the
                    // grouped overload copies the argument instead.
                    if (dr["BiaoDuanGuid"] != DBNull.Value)
                    {
                        measureItem.BiaoDuanGuid = System.Convert.ToString(dr["BiaoDuanGuid"]);
                    }
                    if (dr["OrderNum"] != DBNull.Value)
                    {
                        measureItem.OrderNum = System.Convert.ToString(dr["OrderNum"]);
                    }
                    if (dr["MeasureItemType"] != DBNull.Value)
                    {
                        measureItem.MeasureItemType = System.Convert.ToString(dr["MeasureItemType"]);
                    }
                    if (dr["MeasureItemName"] != DBNull.Value)
                    {
                        measureItem.MeasureItemName = System.Convert.ToString(dr["MeasureItemName"]);
                    }
                    if (dr["Unit"] != DBNull.Value)
                    {
                        measureItem.Unit = System.Convert.ToString(dr["Unit"]);
                    }
                    if (dr["Quantity"] != DBNull.Value)
                    {
                        // Convert.ToDecimal sits outside the try block, so a Quantity it cannot
                        // convert throws out of GetItems and ends the whole read.
                        measureItem.Quantity = System.Convert.ToDecimal(dr["Quantity"]);
                    }
                    if (dr["DanWeiGcNO"] != DBNull.Value)
                    {
                        measureItem.DanWeiGcNO = System.Convert.ToString(dr["DanWeiGcNO"]);
                    }
                    if (dr["DanWeiGCName"] != DBNull.Value)
                    {
                        measureItem.DanWeiGCName = System.Convert.ToString(dr["DanWeiGCName"]);
                    }
                    if (dr["MeasureItemID"] != DBNull.Value)
                    {
                        measureItem.MeasureItemID = System.Convert.ToString(dr["MeasureItemID"]);
                    }
                    if (dr["Xmtz"] != DBNull.Value)
                    {
                        measureItem.Xmtz = System.Convert.ToString(dr["Xmtz"]);
                    }
                    if (dr["GCType"] != DBNull.Value)
                    {
                        measureItem.GCType = System.Convert.ToString(dr["GCType"]);
                    }
                    
                    // Add throws ArgumentNullException for a null OrderNum and ArgumentException
                    // for one already present, and the empty catch discards both. The row is then
                    // lost, and the first row with a given OrderNum wins. Example: OrderNum values
                    // "1", "2", "1" give two keys, and "1" holds the first row.
                    try
                    {
                        items.Add(measureItem.OrderNum, measureItem);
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
        public Dictionary<string, Dictionary<string, PingBiao_ZB_MeasureItem>> GetItems(string BiaoDuanGuid)
        {
            // The outer key is each row's DANWEIGCNO text and the inner key its OrderNum; a query
            // with no rows gives an empty outer dictionary.
            Dictionary<string, Dictionary<string, PingBiao_ZB_MeasureItem>> items = new Dictionary<string, Dictionary<string, PingBiao_ZB_MeasureItem>>();
            Database db = qbBase.Db;
            string sqlstring = "";
            // The Oracle client gets ':'; OleDb and every other factory get the same '@' text.
            // Unlike the two-argument overload, there is no MeasureItemType filter, so rows of
            // type '0' are included.
            if (db.DbProviderFactory.ToString() == "System.Data.OracleClient.OracleClientFactory")
            {
                sqlstring = "SELECT OrderNum,MeasureItemType,MeasureItemName,Unit,Quantity,DanWeiGcNO,DanWeiGCName,MeasureItemID,Xmtz,GCType FROM PingBiao_ZB_MeasureItem WHERE  BiaoDuanGuid=:BiaoDuanGuid";
            }
            else if (db.DbProviderFactory.ToString() == "System.Data.OleDb.OleDbFactory")
            {
                sqlstring = "SELECT OrderNum,MeasureItemType,MeasureItemName,Unit,Quantity,DanWeiGcNO,DanWeiGCName,MeasureItemID,Xmtz,GCType FROM PingBiao_ZB_MeasureItem WHERE  BiaoDuanGuid=@BiaoDuanGuid";
            }
            else
            {
                sqlstring = "SELECT OrderNum,MeasureItemType,MeasureItemName,Unit,Quantity,DanWeiGcNO,DanWeiGCName,MeasureItemID,Xmtz,GCType FROM PingBiao_ZB_MeasureItem WHERE  BiaoDuanGuid=@BiaoDuanGuid";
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
                    // The code finds or creates the inner dictionary for this unit, so rows need
                    // not arrive sorted by unit: a later row for an earlier unit finds its
                    // existing group.
                    Dictionary<string, PingBiao_ZB_MeasureItem> danWeiItems = null;
                    if (items.ContainsKey(DANWEIGCNO)) danWeiItems = items[DANWEIGCNO];
                    else
                    {
                        danWeiItems = new Dictionary<string, PingBiao_ZB_MeasureItem>();
                        // The group is registered before the row is added, so a unit whose only
                        // rows are dropped by the catch below still appears, with an empty inner
                        // dictionary.
                        items.Add(DANWEIGCNO, danWeiItems);
                    }

                    PingBiao_ZB_MeasureItem measureItem = new PingBiao_ZB_MeasureItem(qbBase);
                    // Copied from the argument because the SELECT list does not include the
                    // BiaoDuanGuid column.
                    measureItem.BiaoDuanGuid = BiaoDuanGuid;
                    if (dr["OrderNum"] != DBNull.Value)
                    {
                        measureItem.OrderNum = System.Convert.ToString(dr["OrderNum"]);
                    }
                    if (dr["MeasureItemType"] != DBNull.Value)
                    {
                        measureItem.MeasureItemType = System.Convert.ToString(dr["MeasureItemType"]);
                    }
                    if (dr["MeasureItemName"] != DBNull.Value)
                    {
                        measureItem.MeasureItemName = System.Convert.ToString(dr["MeasureItemName"]);
                    }
                    if (dr["Unit"] != DBNull.Value)
                    {
                        measureItem.Unit = System.Convert.ToString(dr["Unit"]);
                    }
                    if (dr["Quantity"] != DBNull.Value)
                    {
                        measureItem.Quantity = System.Convert.ToDecimal(dr["Quantity"]);
                    }
                    // For a NULL unit number this property stays null, even though the row sits
                    // under the group key "".
                    if (dr["DanWeiGcNO"] != DBNull.Value)
                    {
                        measureItem.DanWeiGcNO = System.Convert.ToString(dr["DanWeiGcNO"]);
                    }
                    if (dr["DanWeiGCName"] != DBNull.Value)
                    {
                        measureItem.DanWeiGCName = System.Convert.ToString(dr["DanWeiGCName"]);
                    }
                    if (dr["MeasureItemID"] != DBNull.Value)
                    {
                        measureItem.MeasureItemID = System.Convert.ToString(dr["MeasureItemID"]);
                    }
                    if (dr["Xmtz"] != DBNull.Value)
                    {
                        measureItem.Xmtz = System.Convert.ToString(dr["Xmtz"]);
                    }
                    if (dr["GCType"] != DBNull.Value)
                    {
                        measureItem.GCType = System.Convert.ToString(dr["GCType"]);
                    }
                
                    // Duplicates are checked per unit. The same OrderNum under two units is kept
                    // in both groups, while a repeat within one unit is dropped. Example: rows
                    // (A,"1"), (B,"1"), (A,"1") give items["A"] and items["B"] one entry each, and
                    // A holds the first row.
                    try
                    {
                        danWeiItems.Add(measureItem.OrderNum, measureItem);
                    }
                    catch { }
                }
            }
            return items;
        }

        #endregion
	}
}
