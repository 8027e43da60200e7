/*
 * Loads rows of the PingBiao_TB_FbrgyclMx table for one BiaoDuanGuid into instances of this same
 * class, which serves both as the row record and as the loader that owns the QingBiaoBase
 * connection. The three GetItems overloads differ in filter and nesting: all rows grouped by
 * DanWeiGuid, then DanWeiGCNO, then Clbh; one DanWeiGuid's rows grouped by DanWeiGCNO, then Clbh;
 * or one DanWeiGuid and DanWeiGCNO keyed by Clbh. Whenever a row cannot be added to its innermost
 * Clbh dictionary, it is appended to the loader's shared col collection, which GetRepeatQD
 * exposes. Because col is shared, it accumulates rejected rows from every GetItems call made on
 * the same loader instance.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Collections.Generic;
using System.Collections.ObjectModel;
namespace Alvorio.PingBiao.QingBiao.Entity
{
	[Serializable]
	public class PingBiao_TB_FbrgyclMx
	{
		#region Private Fields

		/// <summary>
		/// Backing fields for the public properties, one per property. The loaders fill only the
		/// fields from _Bz through _Ggxh_OK, so _BelongXiaQuCode, _OperateUserName, _OperateDate,
		/// _Row_ID, _YearFlag and _RowGuid keep their default values on loaded items.
		/// </summary>
		private string _BelongXiaQuCode;
		private string _OperateUserName;
		private DateTime _OperateDate;
		private int _Row_ID;
		private string _YearFlag;
		private string _RowGuid;
		private string _Bz;
		private string _DanWeiGCName;
		private string _DanWeiName;
		private string _DanWeiGuid;
		private string _Xh;
		private string _RcjId;
		private string _Clbh;
		private string _Mc;
		private string _Ggxh;
		private string _Dw;
		private decimal _Sl;
		private decimal _Dj;
		private decimal _Hj;
		private string _BiaoDuanGuid;
		private string _DanWeiGCNO;
		private string _DuoQueX;
		private string _ISValidCheckTZ;
		private string _Is_Error_TZ;
		private string _Dw_OK;
		private decimal _Dj_OK;
		private string _ISBiaoDi;
		private string _GCType;
		private string _Mc_OK;
		private string _Ggxh_OK;
		
		#endregion
		#region Constructors
		
		/// <summary>
		/// Holds rows rejected by the Clbh dictionaries in any GetItems call on this instance.
		/// Nothing in this class clears it, so its contents build up over successive calls.
		/// </summary>
		private Collection<PingBiao_TB_FbrgyclMx> col=new Collection<PingBiao_TB_FbrgyclMx>();
		/// <summary>
		/// Source of the Database used by every GetItems overload. It is passed on to each item
		/// created from a row.
		/// </summary>
		private QingBiaoBase qbBase=null;
		/// <summary>
		/// GetItems reads qbBase.Db without a null check, so an instance built with null can hold
		/// data but cannot load it.
		/// </summary>
		public PingBiao_TB_FbrgyclMx(QingBiaoBase qbBase)
		{
			this.qbBase=qbBase;
		}

		#endregion
		
		#region Public Properties

		
		/// <summary>
		/// BelongXiaQuCode
		/// </summary>
		public string BelongXiaQuCode
		{
			get{return _BelongXiaQuCode;}
			set{_BelongXiaQuCode = value;}
		}
			
		
		/// <summary>
		/// OperateUserName
		/// </summary>
		public string OperateUserName
		{
			get{return _OperateUserName;}
			set{_OperateUserName = value;}
		}
			
		
		/// <summary>
		/// OperateDate
		/// </summary>
		public DateTime OperateDate
		{
			get{return _OperateDate;}
			set{_OperateDate = value;}
		}
			
		
		/// <summary>
		/// Row_ID
		/// </summary>
		public int Row_ID
		{
			get{return _Row_ID;}
			set{_Row_ID = value;}
		}
			
		
		/// <summary>
		/// YearFlag
		/// </summary>
		public string YearFlag
		{
			get{return _YearFlag;}
			set{_YearFlag = value;}
		}
			
		
		/// <summary>
		/// RowGuid
		/// </summary>
		public string RowGuid
		{
			get{return _RowGuid;}
			set{_RowGuid = value;}
		}
			
		
		/// <summary>
		/// Bz
		/// </summary>
		public string Bz
		{
			get{return _Bz;}
			set{_Bz = value;}
		}
			
		
		/// <summary>
		/// DanWeiGCName
		/// </summary>
		public string DanWeiGCName
		{
			get{return _DanWeiGCName;}
			set{_DanWeiGCName = value;}
		}
			
		
		/// <summary>
		/// DanWeiName
		/// </summary>
		public string DanWeiName
		{
			get{return _DanWeiName;}
			set{_DanWeiName = value;}
		}
			
		
		/// <summary>
		/// DanWeiGuid
		/// </summary>
		public string DanWeiGuid
		{
			get{return _DanWeiGuid;}
			set{_DanWeiGuid = value;}
		}
			
		
		/// <summary>
		/// Xh
		/// </summary>
		public string Xh
		{
			get{return _Xh;}
			set{_Xh = value;}
		}
			
		
		/// <summary>
		/// RcjId
		/// </summary>
		public string RcjId
		{
			get{return _RcjId;}
			set{_RcjId = value;}
		}
			
		
		/// <summary>
		/// Clbh
		/// </summary>
		public string Clbh
		{
			get{return _Clbh;}
			set{_Clbh = value;}
		}
			
		
		/// <summary>
		/// Mc
		/// </summary>
		public string Mc
		{
			get{return _Mc;}
			set{_Mc = value;}
		}
			
		
		/// <summary>
		/// Ggxh
		/// </summary>
		public string Ggxh
		{
			get{return _Ggxh;}
			set{_Ggxh = value;}
		}
			
		
		/// <summary>
		/// Dw
		/// </summary>
		public string Dw
		{
			get{return _Dw;}
			set{_Dw = value;}
		}
			
		
		/// <summary>
		/// Sl
		/// </summary>
		public decimal Sl
		{
			get{return _Sl;}
			set{_Sl = value;}
		}
			
		
		/// <summary>
		/// Dj
		/// </summary>
		public decimal Dj
		{
			get{return _Dj;}
			set{_Dj = value;}
		}
			
		
		/// <summary>
		/// Hj
		/// </summary>
		public decimal Hj
		{
			get{return _Hj;}
			set{_Hj = value;}
		}
			
		
		/// <summary>
		/// BiaoDuanGuid
		/// </summary>
		public string BiaoDuanGuid
		{
			get{return _BiaoDuanGuid;}
			set{_BiaoDuanGuid = value;}
		}
			
		
		/// <summary>
		/// DanWeiGCNO
		/// </summary>
		public string DanWeiGCNO
		{
			get{return _DanWeiGCNO;}
			set{_DanWeiGCNO = value;}
		}
			
		
		/// <summary>
		/// DuoQueX
		/// </summary>
		public string DuoQueX
		{
			get{return _DuoQueX;}
			set{_DuoQueX = value;}
		}
			
		
		/// <summary>
		/// ISValidCheckTZ
		/// </summary>
		public string ISValidCheckTZ
		{
			get{return _ISValidCheckTZ;}
			set{_ISValidCheckTZ = value;}
		}
			
		
		/// <summary>
		/// Is_Error_TZ
		/// </summary>
		public string Is_Error_TZ
		{
			get{return _Is_Error_TZ;}
			set{_Is_Error_TZ = value;}
		}
			
		
		/// <summary>
		/// Dw_OK
		/// </summary>
		public string Dw_OK
		{
			get{return _Dw_OK;}
			set{_Dw_OK = value;}
		}
			
		
		/// <summary>
		/// Dj_OK
		/// </summary>
		public decimal Dj_OK
		{
			get{return _Dj_OK;}
			set{_Dj_OK = value;}
		}
			
		
		/// <summary>
		/// ISBiaoDi
		/// </summary>
		public string ISBiaoDi
		{
			get{return _ISBiaoDi;}
			set{_ISBiaoDi = value;}
		}
			
		
		/// <summary>
		/// GCType
		/// </summary>
		public string GCType
		{
			get{return _GCType;}
			set{_GCType = value;}
		}
			
		
		/// <summary>
		/// Mc_OK
		/// </summary>
		public string Mc_OK
		{
			get{return _Mc_OK;}
			set{_Mc_OK = value;}
		}
			
		
		/// <summary>
		/// Ggxh_OK
		/// </summary>
		public string Ggxh_OK
		{
			get{return _Ggxh_OK;}
			set{_Ggxh_OK = value;}
		}	
		
		#endregion
		
		
		#region  method from database

		
		/// <summary>
		/// Returns the live col collection rather than a copy. It holds the rows that GetItems
		/// could not place in a Clbh dictionary, either because the Clbh was already present or
		/// because it was null. Call it after the GetItems calls whose rejected rows are wanted.
		/// </summary>
		public Collection<PingBiao_TB_FbrgyclMx> GetRepeatQD()
		{
			return col;
		}
		/// <summary>
		/// Reads every row of the BiaoDuanGuid and nests them as DanWeiGuid → DanWeiGCNO → Clbh →
		/// item. Example: rows (G1,01,C1), (G1,01,C2), (G1,02,C1), (G1,01,C1) give dict[G1][01]
		/// holding C1 and C2, and dict[G1][02] holding C1. The fourth row goes to col, and the
		/// first C1 remains in the dictionary.
		/// </summary>
		public Dictionary<string, Dictionary<string, Dictionary<string, PingBiao_TB_FbrgyclMx>>> GetItems(string BiaoDuanGuid)
		{
			Dictionary<string, Dictionary<string, Dictionary<string, PingBiao_TB_FbrgyclMx>>> dict = new Dictionary<string, Dictionary<string, Dictionary<string, PingBiao_TB_FbrgyclMx>>>();
			Database db = qbBase.Db;
			// The provider factory's type name selects the parameter marker. The Oracle client
			// uses ':' and the other providers use '@'. A factory with a different type name gets
			// the '@' form.
			string sql=(db.DbProviderFactory.ToString()!="System.Data.OracleClient.OracleClientFactory")?("SELECT * FROM PingBiao_TB_FbrgyclMx WHERE  BiaoDuanGuid=@BiaoDuanGuid "):("SELECT * FROM PingBiao_TB_FbrgyclMx WHERE  BiaoDuanGuid=:BiaoDuanGuid ");
		
			DbCommand dbCommand = db.GetSqlStringCommand(sql);
			// A CommandTimeout of 0 lets ADO.NET wait indefinitely for the query instead of timing
			// out.
			dbCommand.CommandTimeout=0;
			db.AddInParameter(dbCommand, "BiaoDuanGuid", DbType.String, BiaoDuanGuid);
					
			// The using block closes the reader even when a conversion below throws. In that case
			// the exception leaves the method, and the partly built dictionary is discarded.
			using (IDataReader dr =db.ExecuteReader(dbCommand))
			{
				while (dr.Read())
				{	
					// A DBNull column turns into an empty string through ToString here, so rows
					// missing DanWeiGuid or DanWeiGCNO are grouped under an empty-string key
					// rather than failing.
					string guid=dr["DanWeiGuid"].ToString();
					string gcno=dr["DanWeiGCNO"].ToString();		
					
					// The outer and middle dictionaries are created on first sight of a key and
					// reused afterwards, so rows of one group may arrive in any order.
					Dictionary<string, Dictionary<string, PingBiao_TB_FbrgyclMx>> gcnoDict = null;
					if(dict.ContainsKey(guid))
						gcnoDict=dict[guid];
					else
					{
						gcnoDict = new Dictionary<string, Dictionary<string, PingBiao_TB_FbrgyclMx>>();
						dict.Add(guid, gcnoDict);
					}
					
					Dictionary<string, PingBiao_TB_FbrgyclMx> clbhDict = null;
					if(gcnoDict.ContainsKey(gcno))
						clbhDict=gcnoDict[gcno];
					else
					{
						clbhDict = new Dictionary<string, PingBiao_TB_FbrgyclMx>();
						gcnoDict.Add(gcno, clbhDict);
					}
					
					
					
					#region
					// Each row becomes a new item that shares the loader's qbBase. Its own col
					// starts empty and is not used here.
					PingBiao_TB_FbrgyclMx item=new PingBiao_TB_FbrgyclMx(qbBase);
					
					
					// Every column is copied only when it is not DBNull, so a null string column
					// leaves the property null and a null numeric column leaves it 0. A value that
					// Convert.ToDecimal cannot parse throws and ends the load.
					if(!Convert.IsDBNull(dr["Bz"]))
					{
						item.Bz= Convert.ToString(dr["Bz"]);
					}
					
					
					if(!Convert.IsDBNull(dr["DanWeiGCName"]))
					{
						item.DanWeiGCName= Convert.ToString(dr["DanWeiGCName"]);
					}
					
					
					if(!Convert.IsDBNull(dr["DanWeiName"]))
					{
						item.DanWeiName= Convert.ToString(dr["DanWeiName"]);
					}
					
					
					if(!Convert.IsDBNull(dr["DanWeiGuid"]))
					{
						item.DanWeiGuid= Convert.ToString(dr["DanWeiGuid"]);
					}
					
					
					if(!Convert.IsDBNull(dr["Xh"]))
					{
						item.Xh= Convert.ToString(dr["Xh"]);
					}
					
					
					if(!Convert.IsDBNull(dr["RcjId"]))
					{
						item.RcjId= Convert.ToString(dr["RcjId"]);
					}
					
					
					if(!Convert.IsDBNull(dr["Clbh"]))
					{
						item.Clbh= Convert.ToString(dr["Clbh"]);
					}
					
					
					if(!Convert.IsDBNull(dr["Mc"]))
					{
						item.Mc= Convert.ToString(dr["Mc"]);
					}
					
					
					if(!Convert.IsDBNull(dr["Ggxh"]))
					{
						item.Ggxh= Convert.ToString(dr["Ggxh"]);
					}
					
					
					if(!Convert.IsDBNull(dr["Dw"]))
					{
						item.Dw= Convert.ToString(dr["Dw"]);
					}
					
					
					if(!Convert.IsDBNull(dr["Sl"]))
					{
						item.Sl= Convert.ToDecimal(dr["Sl"]);
					}
					
					
					if(!Convert.IsDBNull(dr["Dj"]))
					{
						item.Dj= Convert.ToDecimal(dr["Dj"]);
					}
					
					
					if(!Convert.IsDBNull(dr["Hj"]))
					{
						item.Hj= Convert.ToDecimal(dr["Hj"]);
					}
					
					
					if(!Convert.IsDBNull(dr["BiaoDuanGuid"]))
					{
						item.BiaoDuanGuid= Convert.ToString(dr["BiaoDuanGuid"]);
					}
					
					
					if(!Convert.IsDBNull(dr["DanWeiGCNO"]))
					{
						item.DanWeiGCNO= Convert.ToString(dr["DanWeiGCNO"]);
					}
					
					
					if(!Convert.IsDBNull(dr["DuoQueX"]))
					{
						item.DuoQueX= Convert.ToString(dr["DuoQueX"]);
					}
					
					
					if(!Convert.IsDBNull(dr["ISValidCheckTZ"]))
					{
						item.ISValidCheckTZ= Convert.ToString(dr["ISValidCheckTZ"]);
					}
					
					
					if(!Convert.IsDBNull(dr["Is_Error_TZ"]))
					{
						item.Is_Error_TZ= Convert.ToString(dr["Is_Error_TZ"]);
					}
					
					
					if(!Convert.IsDBNull(dr["Dw_OK"]))
					{
						item.Dw_OK= Convert.ToString(dr["Dw_OK"]);
					}
					
					
					if(!Convert.IsDBNull(dr["Dj_OK"]))
					{
						item.Dj_OK= Convert.ToDecimal(dr["Dj_OK"]);
					}
					
					
					if(!Convert.IsDBNull(dr["ISBiaoDi"]))
					{
						item.ISBiaoDi= Convert.ToString(dr["ISBiaoDi"]);
					}
					
					
					if(!Convert.IsDBNull(dr["GCType"]))
					{
						item.GCType= Convert.ToString(dr["GCType"]);
					}
					
					
					if(!Convert.IsDBNull(dr["Mc_OK"]))
					{
						item.Mc_OK= Convert.ToString(dr["Mc_OK"]);
					}
					
					
					if(!Convert.IsDBNull(dr["Ggxh_OK"]))
					{
						item.Ggxh_OK= Convert.ToString(dr["Ggxh_OK"]);
					}
					#endregion
					// Dictionary.Add throws on a duplicate Clbh and also on a null Clbh (a DBNull
					// column). The catch-all sends both cases to col. The query has no ORDER BY,
					// so which duplicate stays in the dictionary depends on the order the database
					// returns rows.
					try
					{
						clbhDict.Add(item.Clbh, item);
					}
					catch
					{
						col.Add(item);
					}					
				}
			}
            return dict;
		}
		/// <summary>
		/// Narrows the query to one BiaoDuanGuid, DanWeiGCNO and DanWeiGuid and returns a flat
		/// dictionary keyed by Clbh. Each call builds a new dictionary, but rejected rows still go
		/// into this instance's shared col.
		/// </summary>
		public Dictionary<string, PingBiao_TB_FbrgyclMx> GetItems(string BiaoDuanGuid,string DanWeiGCNO,string DanWeiGuid)
		{
			Dictionary<string, PingBiao_TB_FbrgyclMx> clbhDict = new Dictionary<string, PingBiao_TB_FbrgyclMx>();
			Database db = qbBase.Db;
			// The parameter marker is chosen the same way as in the single-argument overload. The
			// names added below must match the names in both SQL forms.
			string sql=(db.DbProviderFactory.ToString()!="System.Data.OracleClient.OracleClientFactory")?("SELECT * FROM PingBiao_TB_FbrgyclMx WHERE  BiaoDuanGuid=@BiaoDuanGuid AND DanWeiGCNO=@DanWeiGCNO AND DanWeiGuid=@DanWeiGuid "):("SELECT * FROM PingBiao_TB_FbrgyclMx WHERE  BiaoDuanGuid=:BiaoDuanGuid AND DanWeiGCNO=:DanWeiGCNO AND DanWeiGuid=:DanWeiGuid ");
		
			DbCommand dbCommand = db.GetSqlStringCommand(sql);
			// No time limit on the query, as in the other overloads.
			dbCommand.CommandTimeout=0;
			db.AddInParameter(dbCommand, "BiaoDuanGuid", DbType.String, BiaoDuanGuid);
			db.AddInParameter(dbCommand, "DanWeiGCNO", DbType.String, DanWeiGCNO);
			db.AddInParameter(dbCommand, "DanWeiGuid", DbType.String, DanWeiGuid);
					
			// Column mapping and DBNull handling below are the same as in the single-argument
			// overload, including the BiaoDuanGuid and DanWeiGCNO columns.
			using (IDataReader dr =db.ExecuteReader(dbCommand))
			{
				while (dr.Read())
				{		
					PingBiao_TB_FbrgyclMx item=new PingBiao_TB_FbrgyclMx(qbBase);
					
					
					if(!Convert.IsDBNull(dr["Bz"]))
					{
						item.Bz= Convert.ToString(dr["Bz"]);
					}
					
					
					if(!Convert.IsDBNull(dr["DanWeiGCName"]))
					{
						item.DanWeiGCName= Convert.ToString(dr["DanWeiGCName"]);
					}
					
					
					if(!Convert.IsDBNull(dr["DanWeiName"]))
					{
						item.DanWeiName= Convert.ToString(dr["DanWeiName"]);
					}
					
					
					if(!Convert.IsDBNull(dr["DanWeiGuid"]))
					{
						item.DanWeiGuid= Convert.ToString(dr["DanWeiGuid"]);
					}
					
					
					if(!Convert.IsDBNull(dr["Xh"]))
					{
						item.Xh= Convert.ToString(dr["Xh"]);
					}
					
					
					if(!Convert.IsDBNull(dr["RcjId"]))
					{
						item.RcjId= Convert.ToString(dr["RcjId"]);
					}
					
					
					if(!Convert.IsDBNull(dr["Clbh"]))
					{
						item.Clbh= Convert.ToString(dr["Clbh"]);
					}
					
					
					if(!Convert.IsDBNull(dr["Mc"]))
					{
						item.Mc= Convert.ToString(dr["Mc"]);
					}
					
					
					if(!Convert.IsDBNull(dr["Ggxh"]))
					{
						item.Ggxh= Convert.ToString(dr["Ggxh"]);
					}
					
					
					if(!Convert.IsDBNull(dr["Dw"]))
					{
						item.Dw= Convert.ToString(dr["Dw"]);
					}
					
					
					if(!Convert.IsDBNull(dr["Sl"]))
					{
						item.Sl= Convert.ToDecimal(dr["Sl"]);
					}
					
					
					if(!Convert.IsDBNull(dr["Dj"]))
					{
						item.Dj= Convert.ToDecimal(dr["Dj"]);
					}
					
					
					if(!Convert.IsDBNull(dr["Hj"]))
					{
						item.Hj= Convert.ToDecimal(dr["Hj"]);
					}
					
					
					if(!Convert.IsDBNull(dr["BiaoDuanGuid"]))
					{
						item.BiaoDuanGuid= Convert.ToString(dr["BiaoDuanGuid"]);
					}
					
					
					if(!Convert.IsDBNull(dr["DanWeiGCNO"]))
					{
						item.DanWeiGCNO= Convert.ToString(dr["DanWeiGCNO"]);
					}
					
					
					if(!Convert.IsDBNull(dr["DuoQueX"]))
					{
						item.DuoQueX= Convert.ToString(dr["DuoQueX"]);
					}
					
					
					if(!Convert.IsDBNull(dr["ISValidCheckTZ"]))
					{
						item.ISValidCheckTZ= Convert.ToString(dr["ISValidCheckTZ"]);
					}
					
					
					if(!Convert.IsDBNull(dr["Is_Error_TZ"]))
					{
						item.Is_Error_TZ= Convert.ToString(dr["Is_Error_TZ"]);
					}
					
					
					if(!Convert.IsDBNull(dr["Dw_OK"]))
					{
						item.Dw_OK= Convert.ToString(dr["Dw_OK"]);
					}
					
					
					if(!Convert.IsDBNull(dr["Dj_OK"]))
					{
						item.Dj_OK= Convert.ToDecimal(dr["Dj_OK"]);
					}
					
					
					if(!Convert.IsDBNull(dr["ISBiaoDi"]))
					{
						item.ISBiaoDi= Convert.ToString(dr["ISBiaoDi"]);
					}
					
					
					if(!Convert.IsDBNull(dr["GCType"]))
					{
						item.GCType= Convert.ToString(dr["GCType"]);
					}
					
					
					if(!Convert.IsDBNull(dr["Mc_OK"]))
					{
						item.Mc_OK= Convert.ToString(dr["Mc_OK"]);
					}
					
					
					if(!Convert.IsDBNull(dr["Ggxh_OK"]))
					{
						item.Ggxh_OK= Convert.ToString(dr["Ggxh_OK"]);
					}
					
					
					// Duplicate or null Clbh values within this one DanWeiGCNO and DanWeiGuid go
					// to col. Only the first such row read stays in the returned dictionary.
					try
					{
						clbhDict.Add(item.Clbh, item);
					}
					catch
					{
						col.Add(item);
					}					
				}
			}
            return clbhDict;
		}
		/// <summary>
		/// Loads one DanWeiGuid's rows within the BiaoDuanGuid and groups them as DanWeiGCNO → Clbh
		/// → item. Example: rows (01,C1), (02,C1), (01,C1) give dict[01] and dict[02] each holding
		/// C1, and the third row goes to col.
		/// </summary>
		public Dictionary<string, Dictionary<string, PingBiao_TB_FbrgyclMx>> GetItems(string BiaoDuanGuid,string DanWeiGuid)
		{
			Dictionary<string, Dictionary<string, PingBiao_TB_FbrgyclMx>> dict = new Dictionary<string, Dictionary<string, PingBiao_TB_FbrgyclMx>>();
			Database db = qbBase.Db;
			// The explicit column list leaves out BiaoDuanGuid and the six unmapped fields. Any
			// column read from dr below must appear in this list, or the reader's indexer throws.
			string sql=(db.DbProviderFactory.ToString()!="System.Data.OracleClient.OracleClientFactory")?("SELECT Bz,DanWeiGCName,DanWeiName,DanWeiGuid,Xh,RcjId,Clbh,Mc,Ggxh,Dw,Sl,Dj,Hj,DanWeiGCNO,DuoQueX,ISValidCheckTZ,Is_Error_TZ,Dw_OK,Dj_OK,ISBiaoDi,GCType,Mc_OK,Ggxh_OK FROM PingBiao_TB_FbrgyclMx WHERE  BiaoDuanGuid=@BiaoDuanGuid AND DanWeiGuid=@DanWeiGuid "):("SELECT Bz,DanWeiGCName,DanWeiName,DanWeiGuid,Xh,RcjId,Clbh,Mc,Ggxh,Dw,Sl,Dj,Hj,DanWeiGCNO,DuoQueX,ISValidCheckTZ,Is_Error_TZ,Dw_OK,Dj_OK,ISBiaoDi,GCType,Mc_OK,Ggxh_OK FROM PingBiao_TB_FbrgyclMx WHERE  BiaoDuanGuid=:BiaoDuanGuid AND DanWeiGuid=:DanWeiGuid ");
		
			DbCommand dbCommand = db.GetSqlStringCommand(sql);
			dbCommand.CommandTimeout=0;
			db.AddInParameter(dbCommand, "BiaoDuanGuid", DbType.String, BiaoDuanGuid);
			db.AddInParameter(dbCommand, "DanWeiGuid", DbType.String, DanWeiGuid);
					
			using (IDataReader dr =db.ExecuteReader(dbCommand))
			{
				while (dr.Read())
				{	
					// An empty string again stands in for a DBNull DanWeiGCNO, putting those rows
					// into one group.
					string gcno=dr["DanWeiGCNO"].ToString();		
					Dictionary<string, PingBiao_TB_FbrgyclMx> clbhDict = null;
					if(dict.ContainsKey(gcno))
						clbhDict=dict[gcno];
					else
					{
						clbhDict = new Dictionary<string, PingBiao_TB_FbrgyclMx>();
						dict.Add(gcno, clbhDict);
					}
					PingBiao_TB_FbrgyclMx item=new PingBiao_TB_FbrgyclMx(qbBase);
					
					
					if(!Convert.IsDBNull(dr["Bz"]))
					{
						item.Bz= Convert.ToString(dr["Bz"]);
					}
					
					
					if(!Convert.IsDBNull(dr["DanWeiGCName"]))
					{
						item.DanWeiGCName= Convert.ToString(dr["DanWeiGCName"]);
					}
					
					
					if(!Convert.IsDBNull(dr["DanWeiName"]))
					{
						item.DanWeiName= Convert.ToString(dr["DanWeiName"]);
					}
					
					
					if(!Convert.IsDBNull(dr["DanWeiGuid"]))
					{
						item.DanWeiGuid= Convert.ToString(dr["DanWeiGuid"]);
					}
					
					
					if(!Convert.IsDBNull(dr["Xh"]))
					{
						item.Xh= Convert.ToString(dr["Xh"]);
					}
					
					
					if(!Convert.IsDBNull(dr["RcjId"]))
					{
						item.RcjId= Convert.ToString(dr["RcjId"]);
					}
					
					
					if(!Convert.IsDBNull(dr["Clbh"]))
					{
						item.Clbh= Convert.ToString(dr["Clbh"]);
					}
					
					
					if(!Convert.IsDBNull(dr["Mc"]))
					{
						item.Mc= Convert.ToString(dr["Mc"]);
					}
					
					
					if(!Convert.IsDBNull(dr["Ggxh"]))
					{
						item.Ggxh= Convert.ToString(dr["Ggxh"]);
					}
					
					
					if(!Convert.IsDBNull(dr["Dw"]))
					{
						item.Dw= Convert.ToString(dr["Dw"]);
					}
					
					
					if(!Convert.IsDBNull(dr["Sl"]))
					{
						item.Sl= Convert.ToDecimal(dr["Sl"]);
					}
					
					
					if(!Convert.IsDBNull(dr["Dj"]))
					{
						item.Dj= Convert.ToDecimal(dr["Dj"]);
					}
					
					
					if(!Convert.IsDBNull(dr["Hj"]))
					{
						item.Hj= Convert.ToDecimal(dr["Hj"]);
					}
					

					// BiaoDuanGuid is not in the SELECT list, so it is taken from the argument
					// instead of the reader. Every row matched that value through the WHERE clause
					// anyway.
					item.BiaoDuanGuid = BiaoDuanGuid;
				
					
					if(!Convert.IsDBNull(dr["DanWeiGCNO"]))
					{
						item.DanWeiGCNO= Convert.ToString(dr["DanWeiGCNO"]);
					}
					
					
					if(!Convert.IsDBNull(dr["DuoQueX"]))
					{
						item.DuoQueX= Convert.ToString(dr["DuoQueX"]);
					}
					
					
					if(!Convert.IsDBNull(dr["ISValidCheckTZ"]))
					{
						item.ISValidCheckTZ= Convert.ToString(dr["ISValidCheckTZ"]);
					}
					
					
					if(!Convert.IsDBNull(dr["Is_Error_TZ"]))
					{
						item.Is_Error_TZ= Convert.ToString(dr["Is_Error_TZ"]);
					}
					
					
					if(!Convert.IsDBNull(dr["Dw_OK"]))
					{
						item.Dw_OK= Convert.ToString(dr["Dw_OK"]);
					}
					
					
					if(!Convert.IsDBNull(dr["Dj_OK"]))
					{
						item.Dj_OK= Convert.ToDecimal(dr["Dj_OK"]);
					}
					
					
					if(!Convert.IsDBNull(dr["ISBiaoDi"]))
					{
						item.ISBiaoDi= Convert.ToString(dr["ISBiaoDi"]);
					}
					
					
					if(!Convert.IsDBNull(dr["GCType"]))
					{
						item.GCType= Convert.ToString(dr["GCType"]);
					}
					
					
					if(!Convert.IsDBNull(dr["Mc_OK"]))
					{
						item.Mc_OK= Convert.ToString(dr["Mc_OK"]);
					}
					
					
					if(!Convert.IsDBNull(dr["Ggxh_OK"]))
					{
						item.Ggxh_OK= Convert.ToString(dr["Ggxh_OK"]);
					}
					
					
					// Grouping happens before this Add, so a Clbh repeated under different
					// DanWeiGCNO values is kept in each group. Only repeats within one group, or
					// null Clbh values, end up in col.
					try
					{
						clbhDict.Add(item.Clbh, item);
					}
					catch
					{
						col.Add(item);
					}					
				}
			}
            // The returned dictionary contains no key for a DanWeiGCNO unless at least one row had
            // it. An unknown DanWeiGuid gives an empty dictionary, not null.
            return dict;
		}
		#endregion
	}

}
