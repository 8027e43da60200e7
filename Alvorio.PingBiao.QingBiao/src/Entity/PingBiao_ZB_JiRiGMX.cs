/*
 * Holds one row of PingBiao_ZB_JiRiGMX in plain properties and loads such rows through the Db of
 * the QingBiaoBase given to the constructor. Both GetItems overloads key items by Xh. The
 * two-argument overload returns a flat map for one BiaoDuanGuid and DanWeiGCNO. The one-argument
 * overload nests such maps under each DanWeiGCNO found for the BiaoDuanGuid. Each loaded item
 * receives the same QingBiaoBase, so it can run further queries. Rows whose Xh repeats or is NULL
 * are left out, because the failed Dictionary.Add is caught and ignored.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Alvorio.PingBiao.QingBiao;
namespace Alvorio.PingBiao.QingBiao.Entity
{
	/// <summary>
	/// 计日工明细
	/// </summary>
	[Serializable]
	public class PingBiao_ZB_JiRiGMX
	{
        /// <summary>
        /// Only stores the QingBiaoBase; nothing is read until GetItems, which dereferences
        /// qbBase.Db and so needs a non-null argument here.
        /// </summary>
        public PingBiao_ZB_JiRiGMX(QingBiaoBase qbBase)
		{
            this.qbBase = qbBase;
		}
        #region Model

        /// <summary>
        /// Backing fields. Neither loader sets BelongXiaQuCode, OperateUserName, OperateDate,
        /// Row_ID, YearFlag or RowGuid, so on loaded items these keep their defaults: null,
        /// DateTime.MinValue and 0.
        /// </summary>
        private string _BelongXiaQuCode;
        private string _OperateUserName;
        private DateTime _OperateDate;
        private int _Row_ID;
        private string _YearFlag;
        private string _RowGuid;
        private string _Xh;
        private string _Mc;
        private string _Dw;
        /// <summary>
        /// ZdSl, Zhdj and Zhhj are plain decimals: a NULL column leaves 0, and Zhhj is read as
        /// stored, not derived from the other two.
        /// </summary>
        private decimal _ZdSl;
        private decimal _Zhdj;
        private decimal _Zhhj;
        private string _BiaoDuanGuid;
        private string _DanWeiGCNO;
        private string _DanWeiGCName;
        private string _GCType;

        /// <summary>
        /// Database access for GetItems, passed unchanged into every item the loaders create.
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
        public string Dw
        {
            set{ _Dw=value;}
            get{return _Dw;}
        }
           
        /// <summary>
        ///  
        /// </summary>
        public decimal ZdSl
        {
            set{ _ZdSl=value;}
            get{return _ZdSl;}
        }
           
        /// <summary>
        ///  
        /// </summary>
        public decimal Zhdj
        {
            set{ _Zhdj=value;}
            get{return _Zhdj;}
        }
           
        /// <summary>
        ///  
        /// </summary>
        public decimal Zhhj
        {
            set{ _Zhhj=value;}
            get{return _Zhhj;}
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
        public string GCType
        {
            set{ _GCType=value;}
            get{return _GCType;}
        }
        #endregion Model
		
		
		
	
		#region  扩展区
        /// <summary>
        /// Reads every column of the rows matching both BiaoDuanGuid and DanWeiGCNO and returns
        /// them keyed by Xh. The result is empty, not null, when no row matches.
        /// </summary>
        public Dictionary<string, PingBiao_ZB_JiRiGMX> GetItems(string BiaoDuanGuid, string DanWeiGCNO)
        {
            Dictionary<string, PingBiao_ZB_JiRiGMX> items = new Dictionary<string, PingBiao_ZB_JiRiGMX>();
            Microsoft.Practices.EnterpriseLibrary.Data.Database baseDB = qbBase.Db;
            string sqlStr = "SELECT * FROM PingBiao_ZB_JiRiGMX WHERE  BiaoDuanGuid=@BiaoDuanGuid AND DanWeiGCNO=@DanWeiGCNO ";
            // Switches to ':' bind variables when the provider factory's string form equals the
            // OracleClient factory type name; every other provider keeps the '@' form.
            if (baseDB.DbProviderFactory.ToString() == "System.Data.OracleClient.OracleClientFactory")
            {
                sqlStr = "SELECT * FROM PingBiao_ZB_JiRiGMX WHERE  BiaoDuanGuid=:BiaoDuanGuid AND DanWeiGCNO=:DanWeiGCNO ";
            }
            DbCommand cmd = baseDB.GetSqlStringCommand(sqlStr);
            // 0 removes the command time limit, so the call waits for as long as the query runs.
            cmd.CommandTimeout = 0;
            baseDB.AddInParameter(cmd, "BiaoDuanGuid", DbType.String, BiaoDuanGuid);
            baseDB.AddInParameter(cmd, "DanWeiGCNO", DbType.String, DanWeiGCNO);
            // The using block closes the reader even when a column lookup or conversion below
            // throws; such an exception leaves the method with no partial result.
            using (IDataReader dr = baseDB.ExecuteReader(cmd))
            {
                while (dr.Read())
                {
                    PingBiao_ZB_JiRiGMX item = new PingBiao_ZB_JiRiGMX(qbBase);
                    if (!Convert.IsDBNull(dr["Xh"]))
                    {
                        item.Xh = Convert.ToString(dr["Xh"]);
                    }
                    if (!Convert.IsDBNull(dr["Mc"]))
                    {
                        item.Mc = Convert.ToString(dr["Mc"]);
                    }
                    if (!Convert.IsDBNull(dr["Dw"]))
                    {
                        item.Dw = Convert.ToString(dr["Dw"]);
                    }
                    if (!Convert.IsDBNull(dr["ZdSl"]))
                    {
                        item.ZdSl = Convert.ToDecimal(dr["ZdSl"]);
                    }
                    if (!Convert.IsDBNull(dr["Zhdj"]))
                    {
                        item.Zhdj = Convert.ToDecimal(dr["Zhdj"]);
                    }
                    if (!Convert.IsDBNull(dr["Zhhj"]))
                    {
                        item.Zhhj = Convert.ToDecimal(dr["Zhhj"]);
                    }
                    // Here BiaoDuanGuid and DanWeiGCNO are read back from the row, whereas the
                    // one-argument overload copies BiaoDuanGuid from its argument.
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
                    if (!Convert.IsDBNull(dr["GCType"]))
                    {
                        item.GCType = Convert.ToString(dr["GCType"]);
                    }
                    // A repeated or NULL Xh makes Add throw, and the empty catch skips that row,
                    // so the first row with a given Xh wins. Example: rows with Xh "1", "2", "1"
                    // give a map of two entries, with "1" taken from the first row.
                    try
                    {
                        items.Add(item.Xh, item);
                    }
                    catch { }
                }
            }
            return items;
        }

        /// <summary>
        /// Loads every row for one BiaoDuanGuid and groups the rows: the outer key is the
        /// DANWEIGCNO text and the inner key is Xh. An inner map is created the first time a
        /// DanWeiGCNO value appears.
        /// </summary>
        public Dictionary<string, Dictionary<string, PingBiao_ZB_JiRiGMX>> GetItems(string BiaoDuanGuid)
        {
            Dictionary<string, Dictionary<string, PingBiao_ZB_JiRiGMX>> items = new Dictionary<string, Dictionary<string, PingBiao_ZB_JiRiGMX>>();
            Microsoft.Practices.EnterpriseLibrary.Data.Database baseDB = qbBase.Db;
            string sqlStr = "";
            // Only Oracle gets a different query, using ':'. The OleDb branch and the fallback
            // branch build the same '@' text, so any other provider behaves as OleDb does.
            if (baseDB.DbProviderFactory.ToString() == "System.Data.OracleClient.OracleClientFactory")
            {
                sqlStr = "SELECT Xh,Mc,Dw,ZdSl,Zhdj,Zhhj,DanWeiGCNO,DanWeiGCName,GCType FROM PingBiao_ZB_JiRiGMX WHERE  BiaoDuanGuid=:BiaoDuanGuid";
            }
            else if (baseDB.DbProviderFactory.ToString() == "System.Data.OleDb.OleDbFactory")
            {
                sqlStr = "SELECT Xh,Mc,Dw,ZdSl,Zhdj,Zhhj,DanWeiGCNO,DanWeiGCName,GCType FROM PingBiao_ZB_JiRiGMX WHERE  BiaoDuanGuid=@BiaoDuanGuid";
            }
            else
            {
                sqlStr = "SELECT Xh,Mc,Dw,ZdSl,Zhdj,Zhhj,DanWeiGCNO,DanWeiGCName,GCType FROM PingBiao_ZB_JiRiGMX WHERE  BiaoDuanGuid=@BiaoDuanGuid";
            }
            DbCommand cmd = baseDB.GetSqlStringCommand(sqlStr);
            cmd.CommandTimeout = 0;
            baseDB.AddInParameter(cmd, "BiaoDuanGuid", DbType.String, BiaoDuanGuid);
            using (IDataReader dr = baseDB.ExecuteReader(cmd))
            {
                while (dr.Read())
                {
                    // The column is looked up as "DANWEIGCNO" here but as "DanWeiGCNO" below, so
                    // the reader has to resolve both spellings to one column. A NULL value becomes
                    // "" through DBNull.ToString(), so such rows share the "" group while
                    // item.DanWeiGCNO stays null.
                    string DanWeiGCNO = dr["DANWEIGCNO"].ToString();
                    Dictionary<string, PingBiao_ZB_JiRiGMX> danWeiItems = null;
                    // The inner map is added to the outer one before the item is tried, so a group
                    // whose every row is rejected still appears, empty.
                    if (items.ContainsKey(DanWeiGCNO))
                        danWeiItems = items[DanWeiGCNO];
                    else
                    {
                        danWeiItems = new Dictionary<string, PingBiao_ZB_JiRiGMX>();
                        items.Add(DanWeiGCNO, danWeiItems);
                    }
                    PingBiao_ZB_JiRiGMX item = new PingBiao_ZB_JiRiGMX(qbBase);
                    if (!Convert.IsDBNull(dr["Xh"]))
                    {
                        item.Xh = Convert.ToString(dr["Xh"]);
                    }
                    if (!Convert.IsDBNull(dr["Mc"]))
                    {
                        item.Mc = Convert.ToString(dr["Mc"]);
                    }
                    if (!Convert.IsDBNull(dr["Dw"]))
                    {
                        item.Dw = Convert.ToString(dr["Dw"]);
                    }
                    if (!Convert.IsDBNull(dr["ZdSl"]))
                    {
                        item.ZdSl = Convert.ToDecimal(dr["ZdSl"]);
                    }
                    if (!Convert.IsDBNull(dr["Zhdj"]))
                    {
                        item.Zhdj = Convert.ToDecimal(dr["Zhdj"]);
                    }
                    if (!Convert.IsDBNull(dr["Zhhj"]))
                    {
                        item.Zhhj = Convert.ToDecimal(dr["Zhhj"]);
                    }
                    // BiaoDuanGuid is not selected, so the argument is copied in.
                    item.BiaoDuanGuid = BiaoDuanGuid;
                    if (!Convert.IsDBNull(dr["DanWeiGCNO"]))
                    {
                        item.DanWeiGCNO = Convert.ToString(dr["DanWeiGCNO"]);
                    }
                    if (!Convert.IsDBNull(dr["DanWeiGCName"]))
                    {
                        item.DanWeiGCName = Convert.ToString(dr["DanWeiGCName"]);
                    }
                    if (!Convert.IsDBNull(dr["GCType"]))
                    {
                        item.GCType = Convert.ToString(dr["GCType"]);
                    }
                    // Same rule as the flat overload, applied per group: Xh only has to be unique
                    // within one DanWeiGCNO, so the same Xh under two DanWeiGCNO values is kept in
                    // both groups.
                    try
                    {
                        danWeiItems.Add(item.Xh, item);
                    }
                    catch { }
                }
            }
            return items;
        }
		#endregion

	}
}
