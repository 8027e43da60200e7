/*
 * Loads rows from two database tables, filtered by a BiaoDuanGuid and a DanWeiGuid, into
 * dictionaries of entity objects. PingBiao_TB_QdCSData.GetItems reads rows whose CanShuNeedQB is
 * '1', groups them by DanWeiGCNO and then by CanShuName, and silently drops any row whose inner
 * key repeats or is null. PingBiao_TB_QingDanBTItem reads PingBiao_TB_QdFb, either grouped by
 * DanWeiGCNO and then Xh, or as one flat map by Xh for a single DanWeiGCNO. There, a repeated or
 * null Xh flags the rows involved and parks the rejected row in a collection on the instance,
 * which GetRepeatQD returns. Both classes get their Database from the QingBiaoBase passed to the
 * constructor, and each item they build receives that same QingBiaoBase.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Common;
using Alvorio.PingBiao.QingBiao.Entity;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Alvorio.PingBiao.QingBiao.Entity
{
    /// <summary>
    /// Serves both as one parameter row and as the loader that builds such rows: an instance made
    /// only to call GetItems keeps its own properties empty, and each row it reads becomes a new
    /// instance.
    /// </summary>
    [Serializable]
    public class PingBiao_TB_QdCSData
    {
        #region "私有变量"

        /// <summary>
        /// GetItems never sets the fields from here through _RowGuid, so items it returns keep
        /// null, zero or DateTime.MinValue in them unless a caller fills them.
        /// </summary>
        private string _BelongXiaQuCode;
        private string _OperateUserName;
        private DateTime _OperateDate;
        private Int32 _Row_ID;
        private string _YearFlag;
        private string _RowGuid;
        private string _BiaoDuanGuid;
        private string _BookMarkName;
        private string _DanWeiName;
        private string _DanWeiGcName;
        private string _DanWeiGcNo;
        private Int32 _CanShuNumber;
        private string _CanShuData;
        private string _BeiZhu;
        private string _DanWeiGuid;
        private string _CanShuName;

        private string _CanShuNeedQB;

        #endregion
        #region "构造函数

        /// <summary>
        /// Source of the Database used by GetItems; it is handed on unchanged to every item
        /// GetItems creates.
        /// </summary>
        private QingBiaoBase qbBase;

        /// <summary>

        /// 构造函数
        ///
        /// </summary>

        public PingBiao_TB_QdCSData(QingBiaoBase qbBase)
        {
            this.qbBase = qbBase;
        }
        #endregion

        #region "公共属性"

        public string BelongXiaQuCode
        {
            get { return _BelongXiaQuCode; }
            set { _BelongXiaQuCode = value; }
        }
        public string OperateUserName
        {
            get { return _OperateUserName; }
            set { _OperateUserName = value; }
        }
        public DateTime OperateDate
        {
            get { return _OperateDate; }
            set { _OperateDate = value; }
        }
        public Int32 Row_ID
        {
            get { return _Row_ID; }
            set { _Row_ID = value; }
        }
        public string YearFlag
        {
            get { return _YearFlag; }
            set { _YearFlag = value; }
        }
        public string RowGuid
        {
            get { return _RowGuid; }
            set { _RowGuid = value; }
        }
        public string BiaoDuanGuid
        {
            get { return _BiaoDuanGuid; }
            set { _BiaoDuanGuid = value; }
        }
        public string BookMarkName
        {
            get { return _BookMarkName; }
            set { _BookMarkName = value; }
        }
        public string DanWeiName
        {
            get { return _DanWeiName; }
            set { _DanWeiName = value; }
        }
        public string DanWeiGcName
        {
            get { return _DanWeiGcName; }
            set { _DanWeiGcName = value; }
        }
        public string DanWeiGcNo
        {
            get { return _DanWeiGcNo; }
            set { _DanWeiGcNo = value; }
        }
        /// <summary>
        /// Stays 0 when the column is NULL, so a 0 here cannot tell a stored zero from a missing
        /// value.
        /// </summary>
        public Int32 CanShuNumber
        {
            get { return _CanShuNumber; }
            set { _CanShuNumber = value; }
        }
        public string CanShuData
        {
            get { return _CanShuData; }
            set { _CanShuData = value; }
        }
        public string BeiZhu
        {
            get { return _BeiZhu; }
            set { _BeiZhu = value; }
        }

        /// <summary>
        /// Unlike the other class below, GetItems fills this from the row rather than from its
        /// DanWeiGuid argument.
        /// </summary>
        public string DanWeiGuid
        {
            get { return _DanWeiGuid; }
            set { _DanWeiGuid = value; }
        }
        /// <summary>

        /// CanShuNeedQB
        ///
        /// </summary>

        public string CanShuNeedQB
        {
            get { return _CanShuNeedQB; }
            set { _CanShuNeedQB = value; }
        }

        /// <summary>

        /// CanShuName
        ///
        /// </summary>

        public string CanShuName
        {
            get { return _CanShuName; }
            set { _CanShuName = value; }
        }

        #endregion
        #region "公共方法"

        /// <summary>
        /// 获取参数
        /// </summary>
        /// <param name="BiaoDuanGuid">标段GUID</param>

        /// <param name="DanWeiGuid">单位GUID</param>
        /// <returns>返回字典</returns>
        public Dictionary<string, Dictionary<string, PingBiao_TB_QdCSData>> GetItems(string BiaoDuanGuid,string DanWeiGuid)
        {
            // Outer key is the row's DanWeiGCNO and inner key is CanShuName, for example { "A": {
            // "p1": item, "p2": item } }.
            Dictionary<string, Dictionary<string, PingBiao_TB_QdCSData>> tmpDictionary = new Dictionary<string, Dictionary<string, PingBiao_TB_QdCSData>>();
            Database dba = qbBase.Db;
            // DbProviderFactory.ToString() yields the factory's type name, so only the Oracle
            // client factory gets ':' parameter markers; every other provider gets '@'. Both SQL
            // texts select the same columns with the same filters.
            string sSql = dba.DbProviderFactory.ToString() != "System.Data.OracleClient.OracleClientFactory" ? "SELECT BookMarkName,DanWeiName,DanWeiGcName,DanWeiGcNo,CanShuNumber,CanShuData,BeiZhu,DanWeiGuid,CanShuName,CanShuNeedQB FROM PingBiao_TB_QdCSData WHERE  BiaoDuanGuid=@BiaoDuanGuid AND DanWeiGuid=@DanWeiGuid and CanShuNeedQB='1'" : "SELECT BookMarkName,DanWeiName,DanWeiGcName,DanWeiGcNo,CanShuNumber,CanShuData,BeiZhu,DanWeiGuid,CanShuName,CanShuNeedQB FROM PingBiao_TB_QdCSData WHERE  BiaoDuanGuid=:BiaoDuanGuid AND DanWeiGuid=:DanWeiGuid and CanShuNeedQB='1'";
            DbCommand dbCommand = dba.GetSqlStringCommand(sSql);
            // A timeout of 0 lets the command run without a time limit, so a slow query blocks the
            // caller instead of failing.
            dbCommand.CommandTimeout = 0;
            dba.AddInParameter(dbCommand, "BiaoDuanGuid", DbType.String, BiaoDuanGuid);
            dba.AddInParameter(dbCommand, "DanWeiGuid", DbType.String, DanWeiGuid);
            // The using block disposes the reader even when a conversion below throws partway
            // through the loop.
            using (IDataReader dataReader = dba.ExecuteReader(dbCommand))
            {
                while (dataReader.Read())
                {
                    // A NULL DanWeiGCNO becomes an empty string through DBNull.ToString(), so all
                    // such rows share the "" group.
                    string DanWeiGCNO = dataReader["DanWeiGCNO"].ToString();
                    Dictionary<string, PingBiao_TB_QdCSData> SubDictionary = null;
                    if (tmpDictionary.ContainsKey(DanWeiGCNO)) SubDictionary = tmpDictionary[DanWeiGCNO];
                    else
                    {
                        // The group is created before the item is known to be addable, so a group
                        // whose rows all fail the Add below is left as an empty inner dictionary.
                        SubDictionary = new Dictionary<string, PingBiao_TB_QdCSData>();
                        tmpDictionary.Add(DanWeiGCNO, SubDictionary);
                    }
                    PingBiao_TB_QdCSData item = new PingBiao_TB_QdCSData(qbBase);
                    // BiaoDuanGuid comes from the argument, so it always matches the filter even
                    // though the column is not selected.
                    item.BiaoDuanGuid = BiaoDuanGuid;
                    // Each column is copied only when it is not DBNull; otherwise the property
                    // keeps its default (null for strings, 0 for CanShuNumber).
                    if (!Convert.IsDBNull(dataReader["BookMarkName"]))
                    {
                        item.BookMarkName = Convert.ToString(dataReader["BookMarkName"]);
                    }
                    if (!Convert.IsDBNull(dataReader["DanWeiName"]))
                    {
                        item.DanWeiName = Convert.ToString(dataReader["DanWeiName"]);
                    }
                    if (!Convert.IsDBNull(dataReader["DanWeiGcName"]))
                    {
                        item.DanWeiGcName = Convert.ToString(dataReader["DanWeiGcName"]);
                    }
                    if (!Convert.IsDBNull(dataReader["DanWeiGcNo"]))
                    {
                        item.DanWeiGcNo = Convert.ToString(dataReader["DanWeiGcNo"]);
                    }
                    if (!Convert.IsDBNull(dataReader["CanShuNumber"]))
                    {
                        item.CanShuNumber =Convert.ToInt32(dataReader["CanShuNumber"]);
                    }
                    if (!Convert.IsDBNull(dataReader["CanShuData"]))
                    {
                        item.CanShuData = Convert.ToString(dataReader["CanShuData"]);
                    }
                    if (!Convert.IsDBNull(dataReader["BeiZhu"]))
                    {
                        item.BeiZhu = Convert.ToString(dataReader["BeiZhu"]);
                    }
                    if (!Convert.IsDBNull(dataReader["DanWeiGuid"]))
                    {
                        item.DanWeiGuid = Convert.ToString(dataReader["DanWeiGuid"]);
                    }
                    if (!Convert.IsDBNull(dataReader["CanShuName"]))
                    {
                        item.CanShuName = Convert.ToString(dataReader["CanShuName"]);
                    }
                    if (!Convert.IsDBNull(dataReader["CanShuNeedQB"]))
                    {
                        item.CanShuNeedQB = Convert.ToString(dataReader["CanShuNeedQB"]);
                    }
                    // Dictionary.Add throws on a repeated CanShuName, and also on a null one when
                    // the column was NULL. The empty catch discards such rows, so the first row
                    // per key wins: rows p1, p2, p1 under "A" give two entries, and the second p1
                    // is lost without a trace.
                    try
                    {
                        SubDictionary.Add(item.CanShuName, item);
                    }
                    catch
                    {
                    }
                }
            }
            // With no matching rows this is an empty dictionary, never null.
            return tmpDictionary;
        }

        #endregion
    }
    /// <summary>
    /// Serves both as one row of PingBiao_TB_QdFb and as its loader; duplicate tracking lives on
    /// the loader instance through Isduplicate on items and the col collection.
    /// </summary>
    [Serializable]
    public class PingBiao_TB_QingDanBTItem
    {
        #region "私有变量"

        private string _Xh;
        private string _Mc;
        private string _Bz;
        private string _BiaoDuanGuid;
        private string _DanWeiName;
        private string _DanWeiGuid;
        private string _DanWeiGCName;
        private decimal _Je;
        private string _DanWeiGCNO;
        private decimal _ZGJ;
        private decimal _Quantity;
        private string _Unit;
        private Int32 _Row_ID;
        private decimal _ZongheTotalPrice;
        private decimal _ZongheUnitPrice;
        /// <summary>
        /// Set only by GetItems: true on a row whose Xh repeats, on the first stored row with that
        /// Xh, and on a row whose Xh is null.
        /// </summary>
        public bool Isduplicate
        {
            get { return _isduplicate; }
            set { _isduplicate = value; }
        }

        private bool _isduplicate = false;
        /// <summary>
        /// Holds the repeat lines found by this instance's GetItems calls. Nothing here clears it,
        /// so calling GetItems again on the same instance adds to what is already there.
        /// </summary>
        private Collection<PingBiao_TB_QingDanBTItem> col = new Collection<PingBiao_TB_QingDanBTItem>();
 
        #endregion

        #region "构造函数"

        /// <summary>
        /// Supplies the Database for both GetItems overloads and is passed unchanged to each item
        /// they create.
        /// </summary>
        private QingBiaoBase qbBase;

        /// <summary>
        ///
        /// 构造函数
        ///
        /// </summary>

        public PingBiao_TB_QingDanBTItem(QingBiaoBase qbBase)
        {
            this.qbBase = qbBase;
        }
        #endregion

        #region "公共属性"



        public Int32 Row_ID
        {
            get { return _Row_ID; }
            set { _Row_ID = value; }
        }
        public string Xh
        {
            get { return _Xh; }
            set { _Xh = value; }
        }
        public string Mc
        {
            get { return _Mc; }
            set { _Mc = value; }
        }
        public string Bz
        {
            get { return _Bz; }
            set { _Bz = value; }
        }

        public string BiaoDuanGuid
        {
            get { return _BiaoDuanGuid; }
            set { _BiaoDuanGuid = value; }
        }
        /// <summary>

        /// DanWeiName
        ///
        /// </summary>

        public string DanWeiName
        {
            get { return _DanWeiName; }
            set { _DanWeiName = value; }
        }

        /// <summary>

        /// DanWeiGuid
        ///
        /// </summary>

        public string DanWeiGuid
        {
            get { return _DanWeiGuid; }
            set { _DanWeiGuid = value; }
        }

        /// <summary>

        /// DanWeiGCName
        ///
        /// </summary>

        public string DanWeiGCName
        {
            get { return _DanWeiGCName; }
            set { _DanWeiGCName = value; }
        }

        /// <summary>

        /// Je
        ///
        /// </summary>

        public decimal Je
        {
            get { return _Je; }
            set { _Je = value; }
        }

        /// <summary>

        /// DanWeiGCNO
        ///
        /// </summary>

        public string DanWeiGCNO
        {
            get { return _DanWeiGCNO; }
            set { _DanWeiGCNO = value; }
        }

        /// <summary>

        /// ZGJ
        ///
        /// </summary>

        public decimal ZGJ
        {
            get { return _ZGJ; }
            set { _ZGJ = value; }
        }

        /// <summary>

        /// Quantity
        ///
        /// </summary>

        public decimal Quantity
        {
            get { return _Quantity; }
            set { _Quantity = value; }
        }

        /// <summary>

        /// Unit
        ///
        /// </summary>

        public string Unit
        {
            get { return _Unit; }
            set { _Unit = value; }
        }
        /// <summary>
        /// ZongheTotalPrice
        /// </summary>
        public decimal ZongheTotalPrice
        {
            get { return _ZongheTotalPrice; }
            set { _ZongheTotalPrice = value; }
        }
        /// <summary>
        /// ZongheUnitPrice
        /// </summary>
        public decimal ZongheUnitPrice
        {
            get { return _ZongheUnitPrice; }
            set { _ZongheUnitPrice = value; }
        }
        #endregion

        #region "公共方法"
        /// <summary>
        /// Returns the instance's own collection, not a copy, so rows found by later GetItems calls
        /// also appear in a collection obtained earlier.
        /// </summary>
        public Collection<PingBiao_TB_QingDanBTItem> GetRepeatQD()
        {
            return col;
        }
        /// <summary>

        /// 获取一标段的清单信息
        /// </summary>

        /// <param name="BiaoDuanGuid">标段GUID</param>
        /// <param name="DanWeiGuid">单位GUID</param>
        /// <returns>返回字典</returns>

        public Dictionary<string, Dictionary<string, PingBiao_TB_QingDanBTItem>> GetItems(string BiaoDuanGuid, string DanWeiGuid)
        {
            // Outer key is DanWeiGCNO and inner key is Xh, for example { "A": { "1": item, "2":
            // item } }; rows rejected as repeats go to col instead.
            Dictionary<string, Dictionary<string, PingBiao_TB_QingDanBTItem>> tmpDictionary = new Dictionary<string, Dictionary<string, PingBiao_TB_QingDanBTItem>>();
            Database dba = qbBase.Db;
            // SELECT * is used, so every column read below must exist in PingBiao_TB_QdFb or the
            // reader's indexer fails for that name. The ':' versus '@' choice works as in the
            // other class.
            string sSql = dba.DbProviderFactory.ToString() != "System.Data.OracleClient.OracleClientFactory" ? "SELECT * FROM PingBiao_TB_QdFb WHERE  BiaoDuanGuid=@BiaoDuanGuid AND DanWeiGuid=@DanWeiGuid " : "SELECT * FROM PingBiao_TB_QdFb WHERE  BiaoDuanGuid=:BiaoDuanGuid AND DanWeiGuid=:DanWeiGuid ";
            DbCommand dbCommand = dba.GetSqlStringCommand(sSql);
            dbCommand.CommandTimeout = 0;
            dba.AddInParameter(dbCommand, "BiaoDuanGuid", DbType.String, BiaoDuanGuid);
            dba.AddInParameter(dbCommand, "DanWeiGuid", DbType.String, DanWeiGuid);
            using (IDataReader dataReader = dba.ExecuteReader(dbCommand))
            {
                while (dataReader.Read())
                {
                    // A NULL DanWeiGCNO turns into "" here, while item.DanWeiGCNO below stays null
                    // for the same row.
                    string DanWeiGCNO = dataReader["DanWeiGCNO"].ToString();
                    Dictionary<string, PingBiao_TB_QingDanBTItem> SubDictionary = null;
                    if (tmpDictionary.ContainsKey(DanWeiGCNO)) SubDictionary = tmpDictionary[DanWeiGCNO];
                    else
                    {
                        SubDictionary = new Dictionary<string, PingBiao_TB_QingDanBTItem>();
                        // As in the other class, a group whose only rows have a null Xh ends up as
                        // an empty inner dictionary, because those rows go to col.
                        tmpDictionary.Add(DanWeiGCNO, SubDictionary);
                    }
                    PingBiao_TB_QingDanBTItem item = new PingBiao_TB_QingDanBTItem(qbBase);
                    item.BiaoDuanGuid = BiaoDuanGuid;
                    // Both Guids come from the arguments, which the WHERE clause guarantees match
                    // the row.
                    item.DanWeiGuid = DanWeiGuid;
                    if (!Convert.IsDBNull(dataReader["Row_ID"]))
                    {
                        item.Row_ID = Convert.ToInt32(dataReader["Row_ID"]);
                    }
                    if (!Convert.IsDBNull(dataReader["Xh"]))
                    {
                        item.Xh = Convert.ToString(dataReader["Xh"]);
                    }
                    if (!Convert.IsDBNull(dataReader["Mc"]))
                    {
                        item.Mc = Convert.ToString(dataReader["Mc"]);
                    }
                    // Only this overload copies ZongheTotalPrice and ZongheUnitPrice; items from
                    // the three-argument overload keep 0 in both.
                    if (!Convert.IsDBNull(dataReader["ZongheTotalPrice"]))
                    {
                        item.ZongheTotalPrice = Convert.ToDecimal(dataReader["ZongheTotalPrice"]);
                    }
                    if (!Convert.IsDBNull(dataReader["ZongheUnitPrice"]))
                    {
                        item.ZongheUnitPrice = Convert.ToDecimal(dataReader["ZongheUnitPrice"]);
                    }
                    if (!Convert.IsDBNull(dataReader["Bz"]))
                    {
                        item.Bz = Convert.ToString(dataReader["Bz"]);
                    }
                    if (!Convert.IsDBNull(dataReader["DanWeiName"]))
                    {
                        item.DanWeiName = Convert.ToString(dataReader["DanWeiName"]);
                    }
                    if (!Convert.IsDBNull(dataReader["DanWeiGCNO"]))
                    {
                        item.DanWeiGCNO = Convert.ToString(dataReader["DanWeiGCNO"]);
                    }
                    if (!Convert.IsDBNull(dataReader["DanWeiGCName"]))
                    {
                        item.DanWeiGCName = Convert.ToString(dataReader["DanWeiGCName"]);
                    }
                    if (!Convert.IsDBNull(dataReader["Je"]))
                    {
                        item.Je = Convert.ToDecimal(dataReader["Je"]);
                    }
                    if (!Convert.IsDBNull(dataReader["ZGJ"]))
                    {
                        item.ZGJ = Convert.ToDecimal(dataReader["ZGJ"]);
                    }
                    if (!Convert.IsDBNull(dataReader["Quantity"]))
                    {
                        item.Quantity = Convert.ToDecimal(dataReader["Quantity"]);
                    }
                    if (!Convert.IsDBNull(dataReader["Unit"]))
                    {
                        item.Unit = Convert.ToString(dataReader["Unit"]);
                    }
                    // Add throws on a repeated Xh within the group, and on a null Xh. For rows
                    // with Xh 1, 2, 1 in group "A", the dictionary keeps the first "1" and the
                    // "2", the first "1" is flagged Isduplicate, and the second "1" is flagged and
                    // added to col.
                    try
                    {
                        SubDictionary.Add(item.Xh, item);
                    }
                    catch
                    {
                        // The null check skips the lookup for a null Xh, since indexing a
                        // dictionary with null would throw again inside the catch. Such a row is
                        // only flagged and collected.
                        if (item.Xh != null) SubDictionary[item.Xh].Isduplicate = true;
                        item.Isduplicate = true;
                        // Only the rejected row is collected. The first row with the same Xh stays
                        // in the dictionary, flagged but not in col.
                        col.Add(item);
                    }
                }
            }
            // The caller gets the dictionary; repeats are reached only through GetRepeatQD on this
            // same instance.
            return tmpDictionary;
        }

        /// <summary>
        /// 获取一标段的清单信息
        /// </summary>
        /// <param name="BiaoDuanGuid">标段GUID</param>
        /// <param name="DanWeiGCNO">段落编号</param>
        /// <returns>返回字典</returns>
        public Dictionary<string, PingBiao_TB_QingDanBTItem> GetItems(string BiaoDuanGuid, string DanWeiGCNO, string DanWeiGuid)
        {
            // Returns one flat map keyed by Xh, because the extra DanWeiGCNO filter limits the
            // rows to a single group.
            Dictionary<string, PingBiao_TB_QingDanBTItem> tmpDictionary = new Dictionary<string, PingBiao_TB_QingDanBTItem>();
            Database dba = qbBase.Db;
            // Same query as the two-argument overload, plus the DanWeiGCNO condition, with its own
            // Oracle or '@' marker form.
            string sSql = dba.DbProviderFactory.ToString() != "System.Data.OracleClient.OracleClientFactory" ? "SELECT * FROM PingBiao_TB_QdFb WHERE  BiaoDuanGuid=@BiaoDuanGuid AND DanWeiGCNO=@DanWeiGCNO AND DanWeiGuid=@DanWeiGuid " : "SELECT * FROM PingBiao_TB_QdFb WHERE  BiaoDuanGuid=:BiaoDuanGuid AND DanWeiGCNO=:DanWeiGCNO AND DanWeiGuid=:DanWeiGuid ";
            DbCommand dbCommand = dba.GetSqlStringCommand(sSql);
            dbCommand.CommandTimeout = 0;
            dba.AddInParameter(dbCommand, "BiaoDuanGuid", DbType.String, BiaoDuanGuid);
            dba.AddInParameter(dbCommand, "DanWeiGCNO", DbType.String, DanWeiGCNO);
            // The three parameters are added in the same order as their markers appear in the SQL
            // text.
            dba.AddInParameter(dbCommand, "DanWeiGuid", DbType.String, DanWeiGuid);
            using (IDataReader dataReader = dba.ExecuteReader(dbCommand))
            {
                while (dataReader.Read())
                {
                    // No ZongheTotalPrice or ZongheUnitPrice is read in this loop, so those
                    // properties stay 0 on every item built here.
                    PingBiao_TB_QingDanBTItem item = new PingBiao_TB_QingDanBTItem(qbBase);
                    item.BiaoDuanGuid = BiaoDuanGuid;
                    item.DanWeiGuid = DanWeiGuid;
                    if (!Convert.IsDBNull(dataReader["Row_ID"]))
                    {
                        item.Row_ID = Convert.ToInt32(dataReader["Row_ID"]);
                    }
                    if (!Convert.IsDBNull(dataReader["Xh"]))
                    {
                        item.Xh = Convert.ToString(dataReader["Xh"]);
                    }
                    if (!Convert.IsDBNull(dataReader["Mc"]))
                    {
                        item.Mc = Convert.ToString(dataReader["Mc"]);
                    }
                    if (!Convert.IsDBNull(dataReader["Bz"]))
                    {
                        item.Bz = Convert.ToString(dataReader["Bz"]);
                    }
                    if (!Convert.IsDBNull(dataReader["DanWeiName"]))
                    {
                        item.DanWeiName = Convert.ToString(dataReader["DanWeiName"]);
                    }
                    if (!Convert.IsDBNull(dataReader["DanWeiGCNO"]))
                    {
                        item.DanWeiGCNO = Convert.ToString(dataReader["DanWeiGCNO"]);
                    }
                    if (!Convert.IsDBNull(dataReader["DanWeiGCName"]))
                    {
                        item.DanWeiGCName = Convert.ToString(dataReader["DanWeiGCName"]);
                    }
                    if (!Convert.IsDBNull(dataReader["Je"]))
                    {
                        item.Je = Convert.ToDecimal(dataReader["Je"]);
                    }
                    if (!Convert.IsDBNull(dataReader["ZGJ"]))
                    {
                        item.ZGJ = Convert.ToDecimal(dataReader["ZGJ"]);
                    }
                    if (!Convert.IsDBNull(dataReader["Quantity"]))
                    {
                        item.Quantity = Convert.ToDecimal(dataReader["Quantity"]);
                    }
                    if (!Convert.IsDBNull(dataReader["Unit"]))
                    {
                        item.Unit = Convert.ToString(dataReader["Unit"]);
                    }
                    // Repeats and null Xh values are handled as in the two-argument overload. The
                    // rejected rows go into the same col collection, so mixing calls to both
                    // overloads on one instance merges their repeats.
                    try
                    {
                        tmpDictionary.Add(item.Xh, item);
                    }
                    catch
                    {
                        // The null check again keeps the catch from throwing on a null key; the
                        // first stored row with a matching Xh gets the flag.
                        if (item.Xh != null) tmpDictionary[item.Xh].Isduplicate = true;
                        item.Isduplicate = true;
                        col.Add(item);
                    }
                }
            }
            // Empty when no rows match, and never null.
            return tmpDictionary;
        }
        #endregion
    }
}
