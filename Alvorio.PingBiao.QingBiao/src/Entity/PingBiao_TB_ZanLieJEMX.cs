/*
 * Reads rows of the PingBiao_TB_ZanLieJEMX table through the Enterprise Library Database held by a
 * QingBiaoBase and turns each row into an instance of the same class. One GetItems overload
 * filters by three keys and returns rows keyed by Xh. The other filters by two keys and groups
 * rows by DanWeiGCNO, then by Xh. Rows whose Xh cannot be added to a dictionary go into a
 * per-instance collection instead, which GetRepeatQD exposes after either call.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.ObjectModel;
using System.Collections.Generic; 
using Microsoft.Practices.EnterpriseLibrary.Data; 

namespace Alvorio.PingBiao.QingBiao.Entity {
	/// <summary>
	/// 实体类PingBiao_TB_ZanLieJEMX(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	[Serializable]
	public class PingBiao_TB_ZanLieJEMX 
	{
		/// <summary>
		/// The supplied QingBiaoBase provides the Db used by both GetItems overloads, and every
		/// model they build is given this same qbBase.
		/// </summary>
		public PingBiao_TB_ZanLieJEMX(QingBiaoBase qbBase)
		{
			this.qbBase = qbBase; 
		} 
		#region Model
		/// <summary>
		/// Each field keeps its default (null string, zero decimal) whenever GetItems finds its
		/// column NULL. BelongXiaQuCode, OperateUserName, OperateDate, Row_ID, YearFlag and RowGuid
		/// are not filled by either GetItems overload.
		/// </summary>
		string _BelongXiaQuCode;
		string _OperateUserName;
		DateTime _OperateDate;
		int _Row_ID;
		string _YearFlag;
		string _RowGuid;
		string _Xh;
		string _Mc;
		string _Dw;
		decimal _ZdJe;
		string _Bz;
		string _BiaoDuanGuid;
		string _DanWeiGuid;
		string _DanWeiName;
		string _DanWeiGCNO;
		string _DanWeiGCName;
		decimal _ZdJe_OK;
		string _ISBiaoDi;
		string _GCType;
		string _ISValidCheckTZ; 
		string _Mc_OK;
		string _Dw_OK;
		string _DuoQueX;
		public string BelongXiaQuCode
		{
			set{ _BelongXiaQuCode=value;}
			get{return _BelongXiaQuCode;}
		}
		public string OperateUserName
		{
			set{ _OperateUserName=value;}
			get{return _OperateUserName;}
		}
		public DateTime OperateDate
		{
			set{ _OperateDate=value;}
			get{return _OperateDate;}
		}
		public int Row_ID
		{
			set{ _Row_ID=value;}
			get{return _Row_ID;}
		}
		public string YearFlag
		{
			set{ _YearFlag=value;}
			get{return _YearFlag;}
		}
		public string RowGuid
		{
			set{ _RowGuid=value;}
			get{return _RowGuid;}
		}
		/// <summary>
		/// 序号
		/// </summary>
		public string Xh
		{
			set{ _Xh=value;}
			get{return _Xh;}
		}
		/// <summary>
		/// 名称
		/// </summary>
		public string Mc
		{
			set{ _Mc=value;}
			get{return _Mc;}
		}
		/// <summary>
		/// 单位
		/// </summary>
		public string Dw
		{
			set{ _Dw=value;}
			get{return _Dw;}
		}
		public decimal ZdJe
		{
			set{ _ZdJe=value;}
			get{return _ZdJe;}
		}
		/// <summary>
		/// 备注
		/// </summary>
		public string Bz
		{
			set{ _Bz=value;}
			get{return _Bz;}
		}
		public string BiaoDuanGuid
		{
			set{ _BiaoDuanGuid=value;}
			get{return _BiaoDuanGuid;}
		}
		public string DanWeiGuid
		{
			set{ _DanWeiGuid=value;}
			get{return _DanWeiGuid;}
		}
		/// <summary>
		/// 名称
		/// </summary>
		public string DanWeiName
		{
			set{ _DanWeiName=value;}
			get{return _DanWeiName;}
		}
		/// <summary>
		/// 单位工程明细编号
		/// </summary>
		public string DanWeiGCNO
		{
			set{ _DanWeiGCNO=value;}
			get{return _DanWeiGCNO;}
		}
		/// <summary>
		/// 单位工程名称
		/// </summary>
		public string DanWeiGCName
		{
			set{ _DanWeiGCName=value;}
			get{return _DanWeiGCName;}
		}
		public decimal ZdJe_OK
		{
			set{ _ZdJe_OK=value;}
			get{return _ZdJe_OK;}
		}
		/// <summary>
		/// 标底
		/// </summary>
		public string ISBiaoDi
		{
			set{ _ISBiaoDi=value;}
			get{return _ISBiaoDi;}
		}
		public string GCType
		{
			set{ _GCType=value;}
			get{return _GCType;}
		}
		public string ISValidCheckTZ
		{
			set{ _ISValidCheckTZ=value;}
			get{return _ISValidCheckTZ;}
		}
		public string Mc_OK
		{
			set{ _Mc_OK=value;}
			get{return _Mc_OK;}
		}
		public string Dw_OK
		{
			set{ _Dw_OK=value;}
			get{return _Dw_OK;}
		}
		public string DuoQueX
		{
			set{ _DuoQueX=value;}
			get{return _DuoQueX;}
		}
		#endregion Model
		/// <summary>
		/// 获取指定条件的记录
		/// </summary>
		public Dictionary<string, PingBiao_TB_ZanLieJEMX> GetItems(string BiaoDuanGuid, string DanWeiGCNO, string DanWeiGuid)
		{
			// Returns an empty dictionary when no row matches. Otherwise it holds one entry per
			// distinct non-null Xh among rows that match all three keys exactly.
			Dictionary<string,PingBiao_TB_ZanLieJEMX> items = new Dictionary<string, PingBiao_TB_ZanLieJEMX>();
			Database db = this.qbBase.Db;
			string sql = string.Empty;
			// The provider factory's type name selects the parameter prefix: the
			// System.Data.OracleClient factory takes ":name" and every other provider takes
			// "@name". The parameters added below carry no prefix, so both SQL texts bind to the
			// same calls.
			if(db.DbProviderFactory.ToString() != "System.Data.OracleClient.OracleClientFactory")
			{
				sql = "SELECT * FROM PingBiao_TB_ZanLieJEMX WHERE  BiaoDuanGuid=@BiaoDuanGuid AND DanWeiGCNO=@DanWeiGCNO AND DanWeiGuid=@DanWeiGuid ";
			}
			else
			{
				sql = "SELECT * FROM PingBiao_TB_ZanLieJEMX WHERE  BiaoDuanGuid=:BiaoDuanGuid AND DanWeiGCNO=:DanWeiGCNO AND DanWeiGuid=:DanWeiGuid ";
			}
			DbCommand dbCommand = db.GetSqlStringCommand(sql); 
			// In ADO.NET a CommandTimeout of 0 means the command waits with no time limit.
			dbCommand.CommandTimeout = 0;
			db.AddInParameter(dbCommand,"BiaoDuanGuid", DbType.String, BiaoDuanGuid);
			db.AddInParameter(dbCommand,"DanWeiGCNO", DbType.String, DanWeiGCNO);
			db.AddInParameter(dbCommand,"DanWeiGuid", DbType.String, DanWeiGuid);
			// The reader is disposed when the loop ends or a conversion throws, so the connection
			// opened by ExecuteReader is released in either case.
			using (IDataReader dr = db.ExecuteReader(dbCommand))
			{
				while(dr.Read())
				{
					// Each row gets a new instance with its own empty col, so repeat rows are
					// collected only in this instance's col, not in the models.
					PingBiao_TB_ZanLieJEMX model = new PingBiao_TB_ZanLieJEMX(this.qbBase);
					if(!Convert.IsDBNull(dr["Xh"]))
					{
					 	model.Xh=Convert.ToString(dr["Xh"]);
					} 
					if(!Convert.IsDBNull(dr["Mc"]))
					{
					 	model.Mc=Convert.ToString(dr["Mc"]);
					} 
					if(!Convert.IsDBNull(dr["Dw"]))
					{
					 	model.Dw=Convert.ToString(dr["Dw"]);
					} 
					if(!Convert.IsDBNull(dr["ZdJe"]))
					{
					 	model.ZdJe=Convert.ToDecimal(dr["ZdJe"]);
					} 
					if(!Convert.IsDBNull(dr["Bz"]))
					{
					 	model.Bz=Convert.ToString(dr["Bz"]);
					} 
					if(!Convert.IsDBNull(dr["BiaoDuanGuid"]))
					{
					 	model.BiaoDuanGuid=Convert.ToString(dr["BiaoDuanGuid"]);
					} 
					if(!Convert.IsDBNull(dr["DanWeiGuid"]))
					{
					 	model.DanWeiGuid=Convert.ToString(dr["DanWeiGuid"]);
					} 
					if(!Convert.IsDBNull(dr["DanWeiName"]))
					{
					 	model.DanWeiName=Convert.ToString(dr["DanWeiName"]);
					} 
					if(!Convert.IsDBNull(dr["DanWeiGCNO"]))
					{
					 	model.DanWeiGCNO=Convert.ToString(dr["DanWeiGCNO"]);
					} 
					if(!Convert.IsDBNull(dr["DanWeiGCName"]))
					{
					 	model.DanWeiGCName=Convert.ToString(dr["DanWeiGCName"]);
					} 
					if(!Convert.IsDBNull(dr["ZdJe_OK"]))
					{
					 	model.ZdJe_OK=Convert.ToDecimal(dr["ZdJe_OK"]);
					} 
					if(!Convert.IsDBNull(dr["ISBiaoDi"]))
					{
					 	model.ISBiaoDi=Convert.ToString(dr["ISBiaoDi"]);
					} 
					if(!Convert.IsDBNull(dr["GCType"]))
					{
					 	model.GCType=Convert.ToString(dr["GCType"]);
					} 
					if(!Convert.IsDBNull(dr["ISValidCheckTZ"]))
					{  
						model.ISValidCheckTZ=Convert.ToString(dr["ISValidCheckTZ"]);
					}  
					if(!Convert.IsDBNull(dr["Mc_OK"]))
					{
					 	model.Mc_OK=Convert.ToString(dr["Mc_OK"]);
					} 
					if(!Convert.IsDBNull(dr["Dw_OK"]))
					{
					 	model.Dw_OK=Convert.ToString(dr["Dw_OK"]);
					} 
					if(!Convert.IsDBNull(dr["DuoQueX"]))
					{
					 	model.DuoQueX=Convert.ToString(dr["DuoQueX"]);
					} 

					// Dictionary.Add throws on a duplicate key and on a null key (a NULL Xh).
					// Either way the row goes to col instead. For example, two rows with Xh "3"
					// leave the first in items and the second in col. col is never cleared, so
					// repeats from earlier calls on this instance remain in it.
					try
					{
						items.Add(model.Xh, model);
					}
					catch
					{
						col.Add(model);
					}
				}
				 
			 
			} 
			return items;
		} 
		/// <summary>
		/// 获取指定条件的记录
		/// </summary> 
		public Dictionary<string, Dictionary<string, PingBiao_TB_ZanLieJEMX>> GetItems(string BiaoDuanGuid, string DanWeiGuid)
		{
			// The outer key is the DanWeiGCNO text and the inner key is Xh. Only rows matching
			// both BiaoDuanGuid and DanWeiGuid are read.
			Dictionary<string,Dictionary<string, PingBiao_TB_ZanLieJEMX>> rdic = new Dictionary<string,Dictionary<string, PingBiao_TB_ZanLieJEMX>>();

			Database db = this.qbBase.Db;
			string sql = string.Empty;
			// Uses the same prefix switch as the three-key overload. The columns are listed
			// explicitly here and BiaoDuanGuid is left out of the list.
			if(db.DbProviderFactory.ToString() != "System.Data.OracleClient.OracleClientFactory")
			{
				sql = "SELECT Xh,Mc,Dw,ZdJe,Bz,DanWeiGuid,DanWeiName,DanWeiGCNO,DanWeiGCName,ZdJe_OK,ISBiaoDi,GCType,ISValidCheckTZ,Mc_OK,Dw_OK,DuoQueX FROM PingBiao_TB_ZanLieJEMX WHERE  BiaoDuanGuid=@BiaoDuanGuid AND DanWeiGuid=@DanWeiGuid ";
			}
			else
			{
				sql = "SELECT Xh,Mc,Dw,ZdJe,Bz,DanWeiGuid,DanWeiName,DanWeiGCNO,DanWeiGCName,ZdJe_OK,ISBiaoDi,GCType,ISValidCheckTZ,Mc_OK,Dw_OK,DuoQueX FROM PingBiao_TB_ZanLieJEMX WHERE  BiaoDuanGuid=:BiaoDuanGuid AND DanWeiGuid=:DanWeiGuid ";
			}
			DbCommand dbCommand = db.GetSqlStringCommand(sql); 
			dbCommand.CommandTimeout = 0;
			db.AddInParameter(dbCommand,"BiaoDuanGuid", DbType.String, BiaoDuanGuid);
			db.AddInParameter(dbCommand,"DanWeiGuid", DbType.String, DanWeiGuid);
			using (IDataReader dr = db.ExecuteReader(dbCommand))
			{
				while(dr.Read())
				{
					// The group is found or created before the model is built. Rows with NULL
					// DanWeiGCNO therefore share one group under DBNull's string form, while
					// model.DanWeiGCNO stays null for them.
					string sDWGCNO = dr["DanWeiGCNO"].ToString(); 
					Dictionary<string, PingBiao_TB_ZanLieJEMX> items = null;
					if (rdic.ContainsKey(sDWGCNO))
						items= rdic[sDWGCNO];
					else
					{
						items = new Dictionary<string, PingBiao_TB_ZanLieJEMX>();
						rdic.Add(sDWGCNO, items);
					}

					PingBiao_TB_ZanLieJEMX model = new PingBiao_TB_ZanLieJEMX(this.qbBase);
					if(!Convert.IsDBNull(dr["Xh"]))
					{
					 	model.Xh=Convert.ToString(dr["Xh"]);
					} 
					if(!Convert.IsDBNull(dr["Mc"]))
					{
					 	model.Mc=Convert.ToString(dr["Mc"]);
					} 
					if(!Convert.IsDBNull(dr["Dw"]))
					{
					 	model.Dw=Convert.ToString(dr["Dw"]);
					} 
					if(!Convert.IsDBNull(dr["ZdJe"]))
					{
					 	model.ZdJe=Convert.ToDecimal(dr["ZdJe"]);
					} 
					if(!Convert.IsDBNull(dr["Bz"]))
					{
					 	model.Bz=Convert.ToString(dr["Bz"]);
					} 
					// BiaoDuanGuid is not selected, so the filter argument is copied in. This is
					// valid because the WHERE clause guarantees every returned row matches it.
					model.BiaoDuanGuid = BiaoDuanGuid;
					if(!Convert.IsDBNull(dr["DanWeiGuid"]))
					{
					 	model.DanWeiGuid=Convert.ToString(dr["DanWeiGuid"]);
					} 
					if(!Convert.IsDBNull(dr["DanWeiName"]))
					{
					 	model.DanWeiName=Convert.ToString(dr["DanWeiName"]);
					} 
					if(!Convert.IsDBNull(dr["DanWeiGCNO"]))
					{
					 	model.DanWeiGCNO=Convert.ToString(dr["DanWeiGCNO"]);
					} 
					if(!Convert.IsDBNull(dr["DanWeiGCName"]))
					{
					 	model.DanWeiGCName=Convert.ToString(dr["DanWeiGCName"]);
					} 
					if(!Convert.IsDBNull(dr["ZdJe_OK"]))
					{
					 	model.ZdJe_OK=Convert.ToDecimal(dr["ZdJe_OK"]);
					} 
					if(!Convert.IsDBNull(dr["ISBiaoDi"]))
					{
					 	model.ISBiaoDi=Convert.ToString(dr["ISBiaoDi"]);
					} 
					if(!Convert.IsDBNull(dr["GCType"]))
					{
					 	model.GCType=Convert.ToString(dr["GCType"]);
					} 
					if(!Convert.IsDBNull(dr["ISValidCheckTZ"]))
					{
					 	model.ISValidCheckTZ=Convert.ToString(dr["ISValidCheckTZ"]);
					} 
					if(!Convert.IsDBNull(dr["Mc_OK"]))
					{
					 	model.Mc_OK=Convert.ToString(dr["Mc_OK"]);
					} 
					if(!Convert.IsDBNull(dr["Dw_OK"]))
					{
					 	model.Dw_OK=Convert.ToString(dr["Dw_OK"]);
					} 
					if(!Convert.IsDBNull(dr["DuoQueX"]))
					{
					 	model.DuoQueX=Convert.ToString(dr["DuoQueX"]);
					} 

					// Duplicate or null Xh values are handled per group. The same Xh in two
					// different DanWeiGCNO groups is kept in both, and only a repeat inside one
					// group goes to col.
					try
					{
						items.Add(model.Xh, model);
					}
					catch
					{
						col.Add(model);
					}
				}
				 
			} 
			return rdic;
		} 
		/// <summary>
		/// Returns the live collection rather than a copy. It holds rows rejected by any earlier
		/// GetItems call on this instance and is empty if none was rejected.
		/// </summary>
		public Collection<PingBiao_TB_ZanLieJEMX> GetRepeatQD()
		{
			return col;
		}
		private QingBiaoBase qbBase;
		/// <summary>
		/// Instance field created with the object; both GetItems overloads append to it and nothing
		/// in the class removes from it.
		/// </summary>
		Collection<PingBiao_TB_ZanLieJEMX> col = new Collection<PingBiao_TB_ZanLieJEMX>();
	}
}
