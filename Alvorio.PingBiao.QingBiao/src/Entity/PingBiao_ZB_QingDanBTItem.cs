/*
 * Reads the rows of the PingBiao_ZB_QingDanItem_BiaoTi table for one BiaoDuanGuid into objects of
 * this class, grouped first by DanWeiGCNO and then keyed by Xh. An instance built around a
 * QingBiaoBase acts as the loader: GetItems takes the Database from qbBase.Db and picks ':'
 * placeholders for the Oracle client factory or '@' otherwise. For each row it creates a new
 * instance sharing the same qbBase and copies every non-NULL column. The price and quantity
 * columns treat empty text as zero.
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
	/// Serializable with the qbBase field included, so binary serialization also covers the
	/// referenced QingBiaoBase.
	/// </summary>
	[Serializable]
    public class PingBiao_ZB_QingDanBTItem
	{
        //类级别私有属性
        private string _Xh;
        private string _Mc;
        private string _Bz;
        private string _BiaoDuanGuid;
        private string _DanWeiGCName;
        private string _DanWeiGCNO;
        private string _QingDanNo;
        private decimal _Quantity;
        private string _Unit;
        /// <summary>
        /// Unlike the other entity classes, this one fills Row_ID from the database, converted with
        /// Convert.ToInt32.
        /// </summary>
        private int _Row_ID;
        /// <summary>
        /// _ZongheTotalPrice, _ZongheUnitPrice and _Quantity stay 0 when their column is NULL or
        /// holds empty text, so 0 does not mark a stored zero.
        /// </summary>
        private decimal _ZongheTotalPrice;
        private decimal _ZongheUnitPrice;

        /// <summary>
        /// Source of the Database used by GetItems, and handed unchanged to every object it
        /// creates.
        /// </summary>
        QingBiaoBase qbBase;
        public PingBiao_ZB_QingDanBTItem(QingBiaoBase qbBase)
        {
            // No null check; a null qbBase fails only when GetItems reads qbBase.Db.
            this.qbBase = qbBase;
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
        /// 序号
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks>
        ///</remarks>
        public string Xh
        {
            get { return _Xh; }
            set { _Xh = value; }
        }

        /// <summary>
        /// 名称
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
        /// 备注
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks>
        ///</remarks>
        public string Bz
        {
            get { return _Bz; }
            set { _Bz = value; }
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
        /// 清单类型
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks>
        ///</remarks>
        public string QingDanNo
        {
            get { return _QingDanNo; }
            set { _QingDanNo = value; }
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
        /// 单项工程编号
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks>
        ///</remarks>
        public string DanWeiGCNO
        {
            get { return _DanWeiGCNO; }
            set { _DanWeiGCNO = value; }
        }

        /// <summary>
        /// 综合合价
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks>
        ///</remarks>
        public decimal ZongheTotalPrice
        {
            get { return _ZongheTotalPrice; }
            set { _ZongheTotalPrice = value; }
        }

        /// <summary>
        /// 综合单价
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks>
        ///</remarks>
        public decimal ZongheUnitPrice
        {
            get { return _ZongheUnitPrice; }
            set { _ZongheUnitPrice = value; }
        }

        /// <summary>
        /// 数量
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
        /// 得到标段下所有工程的所有工程量数据, 并把数据放到 Hashtable 的 Dictionary对象中进行返回
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, Dictionary<string, PingBiao_ZB_QingDanBTItem>> GetItems(string BiaoDuanGuid)
        {
            // The outer key is each row's DanWeiGCNO text and the inner key its Xh; a query with
            // no rows gives an empty outer dictionary, not null.
            Dictionary<string, Dictionary<string, PingBiao_ZB_QingDanBTItem>> items = new Dictionary<string, Dictionary<string, PingBiao_ZB_QingDanBTItem>>();
            Database db = qbBase.Db;
            // Only the System.Data.OracleClient factory gets the ':' text; every other factory
            // gets '@'. No Xh filter is applied.
            string sqlstring = db.DbProviderFactory.ToString() == "System.Data.OracleClient.OracleClientFactory" ?
            "SELECT Row_ID,Xh,Mc,Bz,BiaoDuanGuid,DanWeiGCName,DanWeiGCNO,QingDanNo,Quantity,ZongheTotalPrice,ZongheUnitPrice,Unit FROM PingBiao_ZB_QingDanItem_BiaoTi WHERE  BiaoDuanGuid=:BiaoDuanGuid" :
            "SELECT Row_ID,Xh,Mc,Bz,BiaoDuanGuid,DanWeiGCName,DanWeiGCNO,QingDanNo,Quantity,ZongheTotalPrice,ZongheUnitPrice,Unit FROM PingBiao_ZB_QingDanItem_BiaoTi WHERE  BiaoDuanGuid=@BiaoDuanGuid";
            //sql语句
            DbCommand dbcmd = db.GetSqlStringCommand(sqlstring);
            // A timeout of 0 removes the time limit on the query.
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
                    string DANWEIGCNO = dr["DanWeiGCNO"].ToString();
                    Dictionary<string, PingBiao_ZB_QingDanBTItem> danWeiItems = null;
                    // The code finds this unit's group or creates it, so rows for one unit may be
                    // spread through the result set.
                    if (items.ContainsKey(DANWEIGCNO)) danWeiItems = items[DANWEIGCNO];
                    else
                    {
                        danWeiItems = new Dictionary<string, PingBiao_ZB_QingDanBTItem>();
                        // The group is registered before the row is added, so a unit whose rows
                        // are all rejected by Add still appears with an empty inner dictionary.
                        items.Add(DANWEIGCNO, danWeiItems);
                    }
                    PingBiao_ZB_QingDanBTItem biaoTiItem = new PingBiao_ZB_QingDanBTItem(qbBase);
                    // Taken from the argument rather than the row; the row's BiaoDuanGuid column
                    // is selected but not read.
                    biaoTiItem.BiaoDuanGuid = BiaoDuanGuid;
                    if (dr["Row_ID"] != DBNull.Value)
                    {
                        // Convert.ToInt32 is outside the try block, so a Row_ID it cannot convert
                        // ends the whole read with an exception.
                        biaoTiItem.Row_ID = System.Convert.ToInt32(dr["Row_ID"]);
                    }
                    if (dr["Xh"] != DBNull.Value)
                    {
                        biaoTiItem.Xh = System.Convert.ToString(dr["Xh"]);
                    }
                    if (dr["Mc"] != DBNull.Value)
                    {
                        biaoTiItem.Mc = System.Convert.ToString(dr["Mc"]);
                    }
                    if (dr["ZongheTotalPrice"] != DBNull.Value)
                    {
                        // The value is turned into text first, and empty text is replaced with "0"
                        // before Convert.ToDecimal parses it with the current culture. Example: ""
                        // gives 0 and "12.5" gives 12.5 where '.' is the decimal separator. Text
                        // that does not parse throws a FormatException out of GetItems.
                        biaoTiItem.ZongheTotalPrice = System.Convert.ToDecimal(dr["ZongheTotalPrice"].ToString() == "" ? "0" : dr["ZongheTotalPrice"].ToString());
                    }
                    if (dr["ZongheUnitPrice"] != DBNull.Value)
                    {
                        biaoTiItem.ZongheUnitPrice = System.Convert.ToDecimal(dr["ZongheUnitPrice"].ToString() == "" ? "0" : dr["ZongheUnitPrice"].ToString());
                    }
                    if (dr["Bz"] != DBNull.Value)
                    {
                        biaoTiItem.Bz = System.Convert.ToString(dr["Bz"]);
                    }
                    if (dr["DanWeiGCNO"] != DBNull.Value)
                    {
                        biaoTiItem.DanWeiGCNO = System.Convert.ToString(dr["DanWeiGCNO"]);
                    }
                    if (dr["DanWeiGCName"] != DBNull.Value)
                    {
                        biaoTiItem.DanWeiGCName = System.Convert.ToString(dr["DanWeiGCName"]);
                    }
                    if (dr["Quantity"] != DBNull.Value)
                    {
                        // Same empty-text-to-zero rule as the prices: a Quantity stored as ""
                        // loads as 0, and NULL also leaves 0.
                        biaoTiItem.Quantity = System.Convert.ToDecimal(dr["Quantity"].ToString() == "" ? "0" : dr["Quantity"].ToString());
                    }
                    if (dr["Unit"] != DBNull.Value)
                    {
                        biaoTiItem.Unit = System.Convert.ToString(dr["Unit"]);
                    }
                    // A NULL Xh makes Add throw ArgumentNullException, and a repeat within a unit
                    // throws ArgumentException; both are swallowed, so those rows are lost.
                    // Example: rows (A,"1"), (A,"1"), (B,"1") give A and B one entry each, and A
                    // keeps the first row.
                    try
                    {
                        danWeiItems.Add(biaoTiItem.Xh, biaoTiItem);
                    }
                    catch { }
                }
            }
            return items;
        }
	}
}
