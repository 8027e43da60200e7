/*
 * Holds one row of the PingBiao_ZB_CaiLiaoZGMX table in plain properties and loads sets of such
 * rows for one BiaoDuanGuid. Each instance keeps the QingBiaoBase given to its constructor. Both
 * GetItems overloads query that object's Db and build new instances that share the same
 * QingBiaoBase, so any loaded item can call GetItems itself. The one-argument overload groups rows
 * by DanWeiGCNO and then by Clbh. The two-argument overload filters on both values and keys by
 * Clbh alone. Both catch and ignore failed inserts, so rows with a repeated or missing Clbh are
 * left out without any error.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Alvorio.PingBiao.QingBiao;
namespace Alvorio.PingBiao.QingBiao.Entity
{
	/// <summary>
	/// 材料暂估明细表
	/// </summary>
	[Serializable]
	public class PingBiao_ZB_CaiLiaoZGMX
	{
		/// <summary>
		/// The QingBiaoBase is only stored here; GetItems reads qbBase.Db later, so an instance
		/// built with null can hold data, but any GetItems call on it throws at qbBase.Db.
		/// </summary>
		public PingBiao_ZB_CaiLiaoZGMX(QingBiaoBase qbBase)
		{
			this.qbBase = qbBase;
		}
        #region Model

        /// <summary>
        /// Backing fields for the Model properties. The loaders below never set BelongXiaQuCode,
        /// OperateUserName, OperateDate, Row_ID, YearFlag or RowGuid, so these keep their defaults
        /// (null, DateTime.MinValue, 0) on every loaded item.
        /// </summary>
        private string _BelongXiaQuCode;
        private string _OperateUserName;
        private DateTime _OperateDate;
        private int _Row_ID;
        private string _YearFlag;
        private string _RowGuid;
        private string _Xh;
        private string _Mc;
        private string _Ggxh;
        private string _Dw;
        /// <summary>
        /// Sl, Dj and Hj are non-nullable decimals, so a NULL column and a stored zero both read as
        /// 0 after loading; the loaders take Hj as stored and never compute it from the other two.
        /// </summary>
        private decimal _Sl;
        private decimal _Dj;
        private decimal _Hj;
        private string _Bz;
        private string _BiaoDuanGuid;
        private string _DanWeiGCNO;
        private string _DanWeiGCName;
        private string _Clbh;
        private string _RcjId;
        private string _GCType;

        /// <summary>
        /// Source of the database connection for GetItems; passed on unchanged to every item the
        /// loaders create.
        /// </summary>
        private QingBiaoBase qbBase;

           
        /// <summary>
        ///  
        /// </summary>
        public string BelongXiaQuCode
        {
            set{ _BelongXiaQuCode=value;}
            get{return _BelongXiaQuCode;}
        }
           
        /// <summary>
        ///  
        /// </summary>
        public string OperateUserName
        {
            set{ _OperateUserName=value;}
            get{return _OperateUserName;}
        }
           
        /// <summary>
        ///  
        /// </summary>
        public DateTime OperateDate
        {
            set{ _OperateDate=value;}
            get{return _OperateDate;}
        }
           
        /// <summary>
        ///  
        /// </summary>
        public int Row_ID
        {
            set{ _Row_ID=value;}
            get{return _Row_ID;}
        }
           
        /// <summary>
        ///  
        /// </summary>
        public string YearFlag
        {
            set{ _YearFlag=value;}
            get{return _YearFlag;}
        }
           
        /// <summary>
        ///  
        /// </summary>
        public string RowGuid
        {
            set{ _RowGuid=value;}
            get{return _RowGuid;}
        }
           
        /// <summary>
        ///  
        /// </summary>
        public string Xh
        {
            set{ _Xh=value;}
            get{return _Xh;}
        }
           
        /// <summary>
        ///  
        /// </summary>
        public string Mc
        {
            set{ _Mc=value;}
            get{return _Mc;}
        }
           
        /// <summary>
        ///  
        /// </summary>
        public string Ggxh
        {
            set{ _Ggxh=value;}
            get{return _Ggxh;}
        }
           
        /// <summary>
        ///  
        /// </summary>
        public string Dw
        {
            set{ _Dw=value;}
            get{return _Dw;}
        }
           
        /// <summary>
        ///  
        /// </summary>
        public decimal Sl
        {
            set{ _Sl=value;}
            get{return _Sl;}
        }
           
        /// <summary>
        ///  
        /// </summary>
        public decimal Dj
        {
            set{ _Dj=value;}
            get{return _Dj;}
        }
           
        /// <summary>
        ///  
        /// </summary>
        public decimal Hj
        {
            set{ _Hj=value;}
            get{return _Hj;}
        }
           
        /// <summary>
        ///  
        /// </summary>
        public string Bz
        {
            set{ _Bz=value;}
            get{return _Bz;}
        }
           
        /// <summary>
        ///  
        /// </summary>
        public string BiaoDuanGuid
        {
            set{ _BiaoDuanGuid=value;}
            get{return _BiaoDuanGuid;}
        }
           
        /// <summary>
        ///  
        /// </summary>
        public string DanWeiGCNO
        {
            set{ _DanWeiGCNO=value;}
            get{return _DanWeiGCNO;}
        }
           
        /// <summary>
        ///  
        /// </summary>
        public string DanWeiGCName
        {
            set{ _DanWeiGCName=value;}
            get{return _DanWeiGCName;}
        }
           
        /// <summary>
        ///  
        /// </summary>
        public string Clbh
        {
            set{ _Clbh=value;}
            get{return _Clbh;}
        }
           
        /// <summary>
        ///  
        /// </summary>
        public string RcjId
        {
            set{ _RcjId=value;}
            get{return _RcjId;}
        }
           
        /// <summary>
        ///  
        /// </summary>
        public string GCType
        {
            set{ _GCType=value;}
            get{return _GCType;}
        }
        #endregion Model
		
		
		
	

		#region  扩展区
        /// <summary>
        /// Returns a two-level map for one BiaoDuanGuid: the outer key is the row's DanWeiGCNO text
        /// and the inner key is Clbh. Rows are read one at a time, and an inner map is created the
        /// first time a DanWeiGCNO value is seen. An empty result gives an empty outer map, not
        /// null.
        /// </summary>
        public Dictionary<string, Dictionary<string, PingBiao_ZB_CaiLiaoZGMX>> GetItems(string BiaoDuanGuid)
        {
            Dictionary<string, Dictionary<string, PingBiao_ZB_CaiLiaoZGMX>> items = new Dictionary<string, Dictionary<string, PingBiao_ZB_CaiLiaoZGMX>>();
            Microsoft.Practices.EnterpriseLibrary.Data.Database baseDB = qbBase.Db;
            // IsOracle picks the bind-variable syntax: ':BiaoDuanGuid' in one branch and
            // '@BiaoDuanGuid' in the other, with the same column list in both. The parameter below
            // is added under the bare name "BiaoDuanGuid" in either case.
            string sqlStr = qbBase.IsOracle() ? "SELECT Xh,Mc,Ggxh,Dw,Sl,Dj,Hj,Bz,DanWeiGCNO,DanWeiGCName,Clbh,RcjId,GCType FROM PingBiao_ZB_CaiLiaoZGMX WHERE  BiaoDuanGuid=:BiaoDuanGuid" : "SELECT Xh,Mc,Ggxh,Dw,Sl,Dj,Hj,Bz,DanWeiGCNO,DanWeiGCName,Clbh,RcjId,GCType FROM PingBiao_ZB_CaiLiaoZGMX WHERE  BiaoDuanGuid=@BiaoDuanGuid";
            DbCommand cmd = baseDB.GetSqlStringCommand(sqlStr);
            // A CommandTimeout of 0 removes the time limit, so a large BiaoDuanGuid never times
            // out, but a stalled query also never returns.
            cmd.CommandTimeout = 0;
            baseDB.AddInParameter(cmd, "BiaoDuanGuid", DbType.String, BiaoDuanGuid);
            using (IDataReader dr = baseDB.ExecuteReader(cmd))
            {
                while (dr.Read())
                {
                    // DBNull.ToString() yields an empty string, so rows with a NULL DanWeiGCNO are
                    // grouped under "", even though the check further down leaves item.DanWeiGCNO
                    // null for them.
                    string DanWeiGCNO = dr["DanWeiGCNO"].ToString();
                    Dictionary<string, PingBiao_ZB_CaiLiaoZGMX> danWeiItems = null;
                    // Get-or-create of the inner map. The map is registered before the item is
                    // tried, so a DanWeiGCNO whose rows all fail to add still appears with an
                    // empty inner map.
                    if (items.ContainsKey(DanWeiGCNO))
                        danWeiItems = items[DanWeiGCNO];
                    else
                    {
                        danWeiItems = new Dictionary<string, PingBiao_ZB_CaiLiaoZGMX>();
                        items.Add(DanWeiGCNO, danWeiItems);
                    }
                    PingBiao_ZB_CaiLiaoZGMX item = new PingBiao_ZB_CaiLiaoZGMX(qbBase);
                    if (!Convert.IsDBNull(dr["Xh"]))
                    {
                        item.Xh = Convert.ToString(dr["Xh"]);
                    }
                    if (!Convert.IsDBNull(dr["Mc"]))
                    {
                        item.Mc = Convert.ToString(dr["Mc"]);
                    }
                    if (!Convert.IsDBNull(dr["Ggxh"]))
                    {
                        item.Ggxh = Convert.ToString(dr["Ggxh"]);
                    }
                    if (!Convert.IsDBNull(dr["Dw"]))
                    {
                        item.Dw = Convert.ToString(dr["Dw"]);
                    }
                    if (!Convert.IsDBNull(dr["Sl"]))
                    {
                        item.Sl = Convert.ToDecimal(dr["Sl"]);
                    }
                    if (!Convert.IsDBNull(dr["Dj"]))
                    {
                        item.Dj = Convert.ToDecimal(dr["Dj"]);
                    }
                    if (!Convert.IsDBNull(dr["Hj"]))
                    {
                        item.Hj = Convert.ToDecimal(dr["Hj"]);
                    }
                    if (!Convert.IsDBNull(dr["Bz"]))
                    {
                        item.Bz = Convert.ToString(dr["Bz"]);
                    }
                    // BiaoDuanGuid is not in the SELECT list, so it is copied from the argument
                    // rather than read from the row.
                    item.BiaoDuanGuid = BiaoDuanGuid;
                    if (!Convert.IsDBNull(dr["DanWeiGCNO"]))
                    {
                        item.DanWeiGCNO = Convert.ToString(dr["DanWeiGCNO"]);
                    }
                    if (!Convert.IsDBNull(dr["DanWeiGCName"]))
                    {
                        item.DanWeiGCName = Convert.ToString(dr["DanWeiGCName"]);
                    }
                    if (!Convert.IsDBNull(dr["Clbh"]))
                    {
                        item.Clbh = Convert.ToString(dr["Clbh"]);
                    }
                    if (!Convert.IsDBNull(dr["RcjId"]))
                    {
                        item.RcjId = Convert.ToString(dr["RcjId"]);
                    }
                    if (!Convert.IsDBNull(dr["GCType"]))
                    {
                        item.GCType = Convert.ToString(dr["GCType"]);
                    }
                    // Dictionary.Add throws on a repeated Clbh, and on a null one from a NULL
                    // column. The empty catch discards that row, so for a repeated Clbh the first
                    // row read is kept. Example: rows (DanWeiGCNO "01", Clbh "A") and then ("01",
                    // "A") leave one entry, the first.
                    try
                    {
                        danWeiItems.Add(item.Clbh, item);
                    }
                    catch { }

                }
            }
            return items;
        }
        /// <summary>
        /// Returns only the rows of one DanWeiGCNO under one BiaoDuanGuid, keyed by Clbh in a flat
        /// map. Unlike the one-argument overload, it selects every column and reads BiaoDuanGuid
        /// from the row.
        /// </summary>
        public Dictionary<string, PingBiao_ZB_CaiLiaoZGMX> GetItems(string BiaoDuanGuid, string DanWeiGCNO)
        {
            Dictionary<string, PingBiao_ZB_CaiLiaoZGMX> items = new Dictionary<string, PingBiao_ZB_CaiLiaoZGMX>();
            Microsoft.Practices.EnterpriseLibrary.Data.Database baseDB = qbBase.Db;
            // Default '@' form. It is replaced by the ':' form when the provider factory's string
            // form equals the OracleClient factory's type name.
            string sqlStr = "SELECT * FROM PingBiao_ZB_CaiLiaoZGMX WHERE  BiaoDuanGuid=@BiaoDuanGuid AND DanWeiGCNO=@DanWeiGCNO ";
            if (baseDB.DbProviderFactory.ToString() == "System.Data.OracleClient.OracleClientFactory")
            {
                sqlStr = "SELECT * FROM PingBiao_ZB_CaiLiaoZGMX WHERE  BiaoDuanGuid=:BiaoDuanGuid AND DanWeiGCNO=:DanWeiGCNO ";
            }
            DbCommand cmd = baseDB.GetSqlStringCommand(sqlStr);
            cmd.CommandTimeout = 0;
            baseDB.AddInParameter(cmd, "BiaoDuanGuid", DbType.String, BiaoDuanGuid);
            baseDB.AddInParameter(cmd, "DanWeiGCNO", DbType.String, DanWeiGCNO);
            using (IDataReader dr = baseDB.ExecuteReader(cmd))
            {
                while (dr.Read())
                {
                    // With SELECT *, the reader must expose every column name used below; a
                    // missing one makes the indexer throw before any item is returned, and the
                    // using block still closes the reader.
                    PingBiao_ZB_CaiLiaoZGMX item = new PingBiao_ZB_CaiLiaoZGMX(qbBase);
                    if (!Convert.IsDBNull(dr["Xh"]))
                    {
                        item.Xh = Convert.ToString(dr["Xh"]);
                    }
                    if (!Convert.IsDBNull(dr["Mc"]))
                    {
                        item.Mc = Convert.ToString(dr["Mc"]);
                    }
                    if (!Convert.IsDBNull(dr["Ggxh"]))
                    {
                        item.Ggxh = Convert.ToString(dr["Ggxh"]);
                    }
                    if (!Convert.IsDBNull(dr["Dw"]))
                    {
                        item.Dw = Convert.ToString(dr["Dw"]);
                    }
                    if (!Convert.IsDBNull(dr["Sl"]))
                    {
                        item.Sl = Convert.ToDecimal(dr["Sl"]);
                    }
                    if (!Convert.IsDBNull(dr["Dj"]))
                    {
                        item.Dj = Convert.ToDecimal(dr["Dj"]);
                    }
                    if (!Convert.IsDBNull(dr["Hj"]))
                    {
                        item.Hj = Convert.ToDecimal(dr["Hj"]);
                    }
                    if (!Convert.IsDBNull(dr["Bz"]))
                    {
                        item.Bz = Convert.ToString(dr["Bz"]);
                    }
                    if (!Convert.IsDBNull(dr["BiaoDuanGuid"]))
                    {
                        item.BiaoDuanGuid = Convert.ToString(dr["BiaoDuanGuid"]);
                    }
                    if (!Convert.IsDBNull(dr["DanWeiGCNO"]))
                    {
                        item.DanWeiGCNO = Convert.ToString(dr["DanWeiGCNO"]);
                    }
                    if (!Convert.IsDBNull(dr["DanWeiGCName"]))
                    {
                        item.DanWeiGCName = Convert.ToString(dr["DanWeiGCName"]);
                    }
                    if (!Convert.IsDBNull(dr["Clbh"]))
                    {
                        item.Clbh = Convert.ToString(dr["Clbh"]);
                    }
                    if (!Convert.IsDBNull(dr["RcjId"]))
                    {
                        item.RcjId = Convert.ToString(dr["RcjId"]);
                    }
                    if (!Convert.IsDBNull(dr["GCType"]))
                    {
                        item.GCType = Convert.ToString(dr["GCType"]);
                    }
                    // Same rule as the grouped overload: a repeated or NULL Clbh makes Add throw,
                    // and the row is discarded, keeping the first row read.
                    try
                    {
                        items.Add(item.Clbh, item);
                    }
                    catch { }
                }
            }
            // An empty map, not null, when nothing matches.
            return items;
        }
		#endregion

	}
}
