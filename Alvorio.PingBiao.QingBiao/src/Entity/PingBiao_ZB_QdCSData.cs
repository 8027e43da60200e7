/*
 * Holds one row of PingBiao_ZB_QdCSData and loads, for one BiaoDuanGuid, only the rows whose
 * CanShuNeedQB is '1', using the Db of the QingBiaoBase passed to the constructor. GetItems groups
 * the rows by DanWeiGcNo and then keys them by CanShuName, giving each item the same QingBiaoBase.
 * Rows with a repeated or NULL CanShuName inside one group are left out, because the failing
 * Dictionary.Add is caught and ignored.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Alvorio.PingBiao.QingBiao;
namespace Alvorio.PingBiao.QingBiao.Entity
{
	/// <summary>
    /// 清单参数值
	/// </summary>
	[Serializable]
	public class PingBiao_ZB_QdCSData
	{
        /// <summary>
        /// Stores the QingBiaoBase for later; GetItems reads qbBase.Db, so that call needs a
        /// non-null argument here.
        /// </summary>
        public PingBiao_ZB_QdCSData(QingBiaoBase qbBase)
		{
            this.qbBase = qbBase;
		}
        #region Model

        /// <summary>
        /// Backing fields. GetItems never fills BelongXiaQuCode, OperateUserName, OperateDate,
        /// Row_ID, YearFlag or RowGuid, so loaded items keep null, DateTime.MinValue and 0 there.
        /// </summary>
        private string _BelongXiaQuCode;
        private string _OperateUserName;
        private DateTime _OperateDate;
        private int _Row_ID;
        private string _YearFlag;
        private string _RowGuid;
        private string _BiaoDuanGuid;
        private string _BookMarkName;
        private string _DanWeiGcName;
        private string _DanWeiGcNo;
        /// <summary>
        /// CanShuNumber is an int, so a NULL column and a stored 0 both load as 0.
        /// </summary>
        private int _CanShuNumber;
        private string _CanShuData;
        private string _BeiZhu;
        private string _CanShuName;
        private string _CanShuNeedQB;

        /// <summary>
        /// Database access for GetItems; every loaded item gets this same reference.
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
        public string BiaoDuanGuid
        {
            set{ _BiaoDuanGuid=value;}
            get{return _BiaoDuanGuid;}
        }
           
        /// <summary>
        ///  
        /// </summary>
        public string BookMarkName
        {
            set{ _BookMarkName=value;}
            get{return _BookMarkName;}
        }
           
        /// <summary>
        ///  
        /// </summary>
        public string DanWeiGcName
        {
            set{ _DanWeiGcName=value;}
            get{return _DanWeiGcName;}
        }
           
        /// <summary>
        ///  
        /// </summary>
        public string DanWeiGcNo
        {
            set{ _DanWeiGcNo=value;}
            get{return _DanWeiGcNo;}
        }
           
        /// <summary>
        ///  
        /// </summary>
        public int CanShuNumber
        {
            set{ _CanShuNumber=value;}
            get{return _CanShuNumber;}
        }
           
        /// <summary>
        ///  
        /// </summary>
        public string CanShuData
        {
            set{ _CanShuData=value;}
            get{return _CanShuData;}
        }
           
        /// <summary>
        ///  
        /// </summary>
        public string BeiZhu
        {
            set{ _BeiZhu=value;}
            get{return _BeiZhu;}
        }
           
        /// <summary>
        ///  
        /// </summary>
        public string CanShuName
        {
            set{ _CanShuName=value;}
            get{return _CanShuName;}
        }
           
        /// <summary>
        ///  
        /// </summary>
        public string CanShuNeedQB
        {
            set{ _CanShuNeedQB=value;}
            get{return _CanShuNeedQB;}
        }
        #endregion Model
		
		
		
	
		
		#region  扩展区
        /// <summary>
        /// Returns a map from DanWeiGcNo text to a map from CanShuName to item. The SQL restricts
        /// it to rows whose CanShuNeedQB equals '1', so rows with any other value, including NULL,
        /// never reach the loop. The result is empty, not null, when nothing matches.
        /// </summary>
        public Dictionary<string, Dictionary<string, PingBiao_ZB_QdCSData>> GetItems(string BiaoDuanGuid)
        {
            Dictionary<string, Dictionary<string, PingBiao_ZB_QdCSData>> items = new Dictionary<string, Dictionary<string, PingBiao_ZB_QdCSData>>();
            Microsoft.Practices.EnterpriseLibrary.Data.Database baseDB = qbBase.Db;
            // The Oracle test compares the provider factory's string form with the OracleClient
            // factory type name and chooses ':' over '@'; the literal '1' filter is identical in
            // both texts.
            string sqlStr = qbBase.Db.DbProviderFactory.ToString() == "System.Data.OracleClient.OracleClientFactory" ? "SELECT BookMarkName,DanWeiGcName,DanWeiGcNo,CanShuNumber,CanShuData,BeiZhu,CanShuName,CanShuNeedQB FROM PingBiao_ZB_QdCSData WHERE  BiaoDuanGuid=:BiaoDuanGuid and CanShuNeedQB='1'" : "SELECT BookMarkName,DanWeiGcName,DanWeiGcNo,CanShuNumber,CanShuData,BeiZhu,CanShuName,CanShuNeedQB FROM PingBiao_ZB_QdCSData WHERE  BiaoDuanGuid=@BiaoDuanGuid and CanShuNeedQB='1'";
            DbCommand cmd = baseDB.GetSqlStringCommand(sqlStr);
            // 0 means no command time limit.
            cmd.CommandTimeout = 0;
            baseDB.AddInParameter(cmd, "BiaoDuanGuid", DbType.String, BiaoDuanGuid);
            using (IDataReader dr = baseDB.ExecuteReader(cmd))
            {
                while (dr.Read())
                {
                    // "DANWEIGCNO" here and "DanWeiGcNo" below must name the same column in the
                    // reader. DBNull.ToString() gives "", so a NULL DanWeiGcNo groups under ""
                    // while item.DanWeiGcNo stays null.
                    string DanWeiGCNO = dr["DANWEIGCNO"].ToString();
                    Dictionary<string, PingBiao_ZB_QdCSData> danWeiItems = null;
                    if (items.ContainsKey(DanWeiGCNO))
                        danWeiItems = items[DanWeiGCNO];
                    else
                    {
                        danWeiItems = new Dictionary<string, PingBiao_ZB_QdCSData>();
                        items.Add(DanWeiGCNO, danWeiItems);
                    }
                    PingBiao_ZB_QdCSData item = new PingBiao_ZB_QdCSData(qbBase);
                    // BiaoDuanGuid is not selected, so it comes from the argument.
                    item.BiaoDuanGuid = BiaoDuanGuid;
                    if (!Convert.IsDBNull(dr["BookMarkName"]))
                    {
                        item.BookMarkName = Convert.ToString(dr["BookMarkName"]);
                    }
                    if (!Convert.IsDBNull(dr["DanWeiGcName"]))
                    {
                        item.DanWeiGcName = Convert.ToString(dr["DanWeiGcName"]);
                    }
                    if (!Convert.IsDBNull(dr["DanWeiGcNo"]))
                    {
                        item.DanWeiGcNo = Convert.ToString(dr["DanWeiGcNo"]);
                    }
                    if (!Convert.IsDBNull(dr["CanShuNumber"]))
                    {
                        // If the reader returns a decimal, Convert.ToInt32 rounds a fraction to
                        // the nearest integer with ties to even, so a stored 2.5 loads as 2 and
                        // 3.5 as 4.
                        item.CanShuNumber = Convert.ToInt32(dr["CanShuNumber"]);
                    }
                    if (!Convert.IsDBNull(dr["CanShuData"]))
                    {
                        item.CanShuData = Convert.ToString(dr["CanShuData"]);
                    }
                    if (!Convert.IsDBNull(dr["BeiZhu"]))
                    {
                        item.BeiZhu = Convert.ToString(dr["BeiZhu"]);
                    }
                    if (!Convert.IsDBNull(dr["CanShuName"]))
                    {
                        item.CanShuName = Convert.ToString(dr["CanShuName"]);
                    }
                    if (!Convert.IsDBNull(dr["CanShuNeedQB"]))
                    {
                        item.CanShuNeedQB = Convert.ToString(dr["CanShuNeedQB"]);
                    }
                    // A repeated CanShuName within one DanWeiGcNo group, or a NULL one, makes Add
                    // throw and the row is skipped, so the first row read keeps the key. The same
                    // CanShuName in two different groups is kept in both.
                    try
                    {
                        danWeiItems.Add(item.CanShuName, item);
                    }
                    catch { }

                }
            }
            return items;
        }
		#endregion

	}
}
