/*
 * Holds one row of the 专业工程暂估价 summary table and also loads such rows through the Database handle
 * exposed by the QingBiaoBase given to the constructor. An instance plays two roles: a record with
 * plain get/set properties, and a loader whose two GetItems overloads query by BiaoDuanGuid. The
 * two-argument overload returns one unit's rows keyed by Xh. The one-argument overload returns
 * every unit of a BiaoDuanGuid as an outer map keyed by DanWeiGCNO, holding inner maps keyed by
 * Xh. Each loaded row is a new instance sharing the same qbBase, and only the columns read in
 * GetItems are filled.
 */
using System.Collections.Generic;

namespace Alvorio.PingBiao.QingBiao.Entity
{
    /// <summary>
    /// 造价汇总表 ['暂列金额']
    /// </summary> 	
    [System.Serializable]
    public class PingBiao_ZB_ZanLieJEMX
    {
        //分中心/局项编码
        private string _BelongXiaQuCode;

        /// <summary>
        /// Neither GetItems overload reads this field or _OperateDate, _Row_ID, _YearFlag, _RowGuid
        /// and _BelongXiaQuCode, so on loaded rows they keep their defaults (null strings,
        /// DateTime.MinValue, 0) until a caller sets them.
        /// </summary>
        private string _OperateUserName;

        private System.DateTime _OperateDate;

        private int _Row_ID;
        /// <summary>
        /// 年份
        /// </summary>

        private string _YearFlag;
        /// <summary>
        /// 集 ID//
        /// </summary>

        private string _RowGuid;
        /// <summary>
        /// 序号
        /// </summary>

        private string _Xh;
        /// <summary>
        /// 名称
        /// </summary>

        private string _Mc;
        /// <summary>
        /// 单位
        /// </summary>

        private string _Dw;
        /// <summary>
        /// 造价金额
        /// </summary>

        private decimal _ZdJe;
        /// <summary>
        /// 备注
        /// </summary>

        private string _Bz;
        /// <summary>
        /// 表段ID
        /// </summary>

        private string _BiaoDuanGuid;
        /// <summary>
        /// 单位工程NO
        /// </summary>

        private string _DanWeiGCNO;
        /// <summary>
        /// 单位工程名称
        /// </summary>

        private string _DanWeiGCName;
        /// <summary>
        /// 工程类型
        /// </summary>

        private string _GCType;

        /// <summary>
        /// Source of Db for both GetItems overloads; it is not checked for null here, so an
        /// instance built with null fails with a NullReferenceException at its first GetItems call.
        /// </summary>
        private Alvorio.PingBiao.QingBiao.QingBiaoBase qbBase;

        /// <summary>
        /// Only stores qbBase; every row object created in GetItems receives this same instance, so
        /// the loader and the rows it returns share one database source.
        /// </summary>
        public PingBiao_ZB_ZanLieJEMX(Alvorio.PingBiao.QingBiao.QingBiaoBase qbBase)
        {
            this.qbBase = qbBase;
        }

        /// <summary>
        /// 分中心/局项编码
        /// </summary>
        public string BelongXiaQuCode
        {
            get
            {
                return this._BelongXiaQuCode;
            }
            set
            {
                this._BelongXiaQuCode = value;

            }

        }

        /// <summary>
        /// 操作用户
        /// </summary>
        public string OperateUserName
        {
            get
            {
                return this._OperateUserName;
            }
            set
            {
                this._OperateUserName = value;

            }

        }

        /// <summary>
        /// 操作时间
        /// </summary>
        public System.DateTime OperateDate
        {
            get
            {
                return this._OperateDate;
            }
            set
            {
                this._OperateDate = value;

            }

        }

        /// <summary>
        /// 主键
        /// </summary>
        public int Row_ID
        {
            get
            {
                return this._Row_ID;
            }
            set
            {
                this._Row_ID = value;

            }

        }

        /// <summary>
        /// 年份
        /// </summary>
        public string YearFlag
        {
            get
            {
                return this._YearFlag;
            }
            set
            {
                this._YearFlag = value;

            }

        }

        /// <summary>
        /// 集 ID//
        /// </summary>
        public string RowGuid
        {
            get
            {
                return this._RowGuid;
            }
            set
            {
                this._RowGuid = value;

            }

        }

        /// <summary>
        /// 序号
        /// </summary>
        public string Xh
        {
            get
            {
                return this._Xh;
            }
            set
            {
                this._Xh = value;

            }

        }

        /// <summary>
        /// 名称
        /// </summary>
        public string Mc
        {
            get
            {
                return this._Mc;
            }
            set
            {
                this._Mc = value;

            }

        }

        /// <summary>
        /// 单位
        /// </summary>
        public string Dw
        {
            get
            {
                return this._Dw;
            }
            set
            {
                this._Dw = value;

            }

        }

        /// <summary>
        /// 造价金额
        /// </summary>
        public decimal ZdJe
        {
            // ZdJe is a decimal and cannot hold null: when the column is DBNull the loader leaves
            // it at 0, so a stored zero and a missing amount look the same after loading.
            get
            {
                return this._ZdJe;
            }
            set
            {
                this._ZdJe = value;

            }

        }

        /// <summary>
        /// 备注
        /// </summary>
        public string Bz
        {
            get
            {
                return this._Bz;
            }
            set
            {
                this._Bz = value;

            }

        }

        /// <summary>
        /// 表段ID
        /// </summary>
        public string BiaoDuanGuid
        {
            get
            {
                return this._BiaoDuanGuid;
            }
            set
            {
                this._BiaoDuanGuid = value;

            }

        }

        /// <summary>
        /// 单位工程NO
        /// </summary>
        public string DanWeiGCNO
        {
            get
            {
                return this._DanWeiGCNO;
            }
            set
            {
                this._DanWeiGCNO = value;

            }

        }

        /// <summary>
        /// 单位工程名称
        /// </summary>
        public string DanWeiGCName
        {
            get
            {
                return this._DanWeiGCName;
            }
            set
            {
                this._DanWeiGCName = value;

            }

        }

        /// <summary>
        /// 工程类型
        /// </summary>
        public string GCType
        {
            get
            {
                return this._GCType;
            }
            set
            {
                this._GCType = value;

            }

        }

        /// <summary>
        /// Returns the rows of one DanWeiGCNO within one BiaoDuanGuid, keyed by Xh; when nothing
        /// matches, the result is an empty map, not null.
        /// </summary>
        public Dictionary<string, PingBiao_ZB_ZanLieJEMX> GetItems(string BiaoDuanGuid, string DanWeiGCNO)
        {
            Dictionary<string, PingBiao_ZB_ZanLieJEMX> result = new Dictionary<string, PingBiao_ZB_ZanLieJEMX>();

            Microsoft.Practices.EnterpriseLibrary.Data.Database db = qbBase.Db;

            string sqlText = "";

            // The provider factory's type name picks the parameter marker in the SQL text: the
            // Oracle client factory gets ':name', and every other provider gets '@name'.
            if (db.DbProviderFactory.ToString() == "System.Data.OracleClient.OracleClientFactory")
                sqlText = "SELECT * FROM PingBiao_ZB_ZanLieJEMX WHERE  BiaoDuanGuid=:BiaoDuanGuid AND DanWeiGCNO=:DanWeiGCNO";
            else
                sqlText = "SELECT * FROM PingBiao_ZB_ZanLieJEMX WHERE  BiaoDuanGuid=@BiaoDuanGuid AND DanWeiGCNO=@DanWeiGCNO";

            System.Data.Common.DbCommand dbCommand = db.GetSqlStringCommand(sqlText);
            // A CommandTimeout of 0 means no limit, so a slow query keeps waiting instead of
            // failing after the provider's default timeout.
            dbCommand.CommandTimeout = 0;

            // Both filter values are bound as String parameters rather than concatenated into the
            // SQL text.
            db.AddInParameter(dbCommand, "BiaoDuanGuid", System.Data.DbType.String, BiaoDuanGuid);
            db.AddInParameter(dbCommand, "DanWeiGCNO", System.Data.DbType.String, DanWeiGCNO);

            // The using block closes the reader when the loop ends or a conversion throws. SELECT
            // * must still return every column named below, because each one is looked up by name.
            using (System.Data.IDataReader dataReader = db.ExecuteReader(dbCommand))
            {
                while (dataReader.Read())
                {
                    // Each row gets a fresh object sharing qbBase. A DBNull column is skipped, so
                    // that property keeps its default: null for strings, 0 for ZdJe.
                    PingBiao_ZB_ZanLieJEMX objInfo = new PingBiao_ZB_ZanLieJEMX(qbBase);

                    if (!System.Convert.IsDBNull(dataReader["Xh"]))
                    {
                        objInfo.Xh = System.Convert.ToString(dataReader["Xh"]);
                    };

                    if (!System.Convert.IsDBNull(dataReader["Mc"]))
                    {
                        objInfo.Mc = System.Convert.ToString(dataReader["Mc"]);
                    };

                    if (!System.Convert.IsDBNull(dataReader["Dw"]))
                    {
                        objInfo.Dw = System.Convert.ToString(dataReader["Dw"]);
                    };

                    if (!System.Convert.IsDBNull(dataReader["ZdJe"]))
                    {
                        // Convert.ToDecimal accepts whatever numeric type the provider returns; a
                        // value it cannot convert throws here and ends the whole call.
                        objInfo.ZdJe = System.Convert.ToDecimal(dataReader["ZdJe"]);
                    };

                    if (!System.Convert.IsDBNull(dataReader["Bz"]))
                    {
                        objInfo.Bz = System.Convert.ToString(dataReader["Bz"]);
                    };

                    if (!System.Convert.IsDBNull(dataReader["BiaoDuanGuid"]))
                    {
                        objInfo.BiaoDuanGuid = System.Convert.ToString(dataReader["BiaoDuanGuid"]);
                    };

                    if (!System.Convert.IsDBNull(dataReader["DanWeiGCNO"]))
                    {
                        objInfo.DanWeiGCNO = System.Convert.ToString(dataReader["DanWeiGCNO"]);
                    };

                    if (!System.Convert.IsDBNull(dataReader["DanWeiGCName"]))
                    {
                        objInfo.DanWeiGCName = System.Convert.ToString(dataReader["DanWeiGCName"]);
                    };

                    if (!System.Convert.IsDBNull(dataReader["GCType"]))
                    {
                        objInfo.GCType = System.Convert.ToString(dataReader["GCType"]);
                    };

                    // Xh is the key. When a later row repeats an Xh, Add throws and that row is
                    // dropped, so the row the reader returned first wins. A row whose Xh was
                    // DBNull leaves Xh null, Add throws ArgumentNullException, and that row is
                    // dropped too. Example: rows with Xh "1", "2", "1" give two entries, and "1"
                    // holds the first of them.
                    try
                    {
                        result.Add(objInfo.Xh, objInfo);
                    }
                    catch { }
                }
            }

            return result;

        }

        /// <summary>
        /// Loads all rows of one BiaoDuanGuid in a single query and groups them, with DanWeiGCNO as
        /// the outer key and Xh as the inner key. Example: rows (A, 1), (A, 2), (B, 1) yield {A:
        /// {1, 2}, B: {1}}. The same Xh may repeat across units but not within one.
        /// </summary>
        public Dictionary<string, Dictionary<string, PingBiao_ZB_ZanLieJEMX>> GetItems(string BiaoDuanGuid)
        {
            Dictionary<string, Dictionary<string, PingBiao_ZB_ZanLieJEMX>> result = new Dictionary<string, Dictionary<string, PingBiao_ZB_ZanLieJEMX>>();

            Microsoft.Practices.EnterpriseLibrary.Data.Database db = qbBase.Db;

            string sqlText = "";

            // The OleDb branch and the final branch build identical text; only the Oracle client
            // factory gets the ':' marker.
            if (db.DbProviderFactory.ToString() == "System.Data.OracleClient.OracleClientFactory")
                sqlText = "SELECT Xh,Mc,Dw,ZdJe,Bz,DanWeiGCNO,DanWeiGCName,GCType FROM PingBiao_ZB_ZanLieJEMX WHERE  BiaoDuanGuid=:BiaoDuanGuid";
            else if (db.DbProviderFactory.ToString() == "System.Data.OleDb.OleDbFactory")
                sqlText = "SELECT Xh,Mc,Dw,ZdJe,Bz,DanWeiGCNO,DanWeiGCName,GCType FROM PingBiao_ZB_ZanLieJEMX WHERE  BiaoDuanGuid=@BiaoDuanGuid";
            else
                sqlText = "SELECT Xh,Mc,Dw,ZdJe,Bz,DanWeiGCNO,DanWeiGCName,GCType FROM PingBiao_ZB_ZanLieJEMX WHERE  BiaoDuanGuid=@BiaoDuanGuid";

            System.Data.Common.DbCommand dbCommand = db.GetSqlStringCommand(sqlText);
            dbCommand.CommandTimeout = 0;

            db.AddInParameter(dbCommand, "BiaoDuanGuid", System.Data.DbType.String, BiaoDuanGuid);

            using (System.Data.IDataReader dataReader = db.ExecuteReader(dbCommand))
            {
                while (dataReader.Read())
                {
                    // The group key comes from ToString on the raw value, and DBNull.ToString()
                    // returns an empty string. Rows with a null DanWeiGCNO are therefore grouped
                    // under "", while their DanWeiGCNO property below stays null.
                    string danweiGCNO = dataReader["DANWEIGCNO"].ToString();

                    Dictionary<string, PingBiao_ZB_ZanLieJEMX> danWeiItems = null;

                    // The inner map is created and stored the first time a unit appears, before
                    // its row is added. A unit is therefore present in the result even if none of
                    // its rows survive the Add below.
                    if (result.ContainsKey(danweiGCNO))
                        danWeiItems = result[danweiGCNO];
                    else
                    {
                        danWeiItems = new Dictionary<string, PingBiao_ZB_ZanLieJEMX>();
                        result.Add(danweiGCNO, danWeiItems);
                    }

                    PingBiao_ZB_ZanLieJEMX objInfo = new PingBiao_ZB_ZanLieJEMX(qbBase);

                    if (!System.Convert.IsDBNull(dataReader["Xh"]))
                    {
                        objInfo.Xh = System.Convert.ToString(dataReader["Xh"]);
                    };

                    if (!System.Convert.IsDBNull(dataReader["Mc"]))
                    {
                        objInfo.Mc = System.Convert.ToString(dataReader["Mc"]);
                    };

                    if (!System.Convert.IsDBNull(dataReader["Dw"]))
                    {
                        objInfo.Dw = System.Convert.ToString(dataReader["Dw"]);
                    };

                    if (!System.Convert.IsDBNull(dataReader["ZdJe"]))
                    {
                        objInfo.ZdJe = System.Convert.ToDecimal(dataReader["ZdJe"]);
                    };

                    if (!System.Convert.IsDBNull(dataReader["Bz"]))
                    {
                        objInfo.Bz = System.Convert.ToString(dataReader["Bz"]);
                    };

                    // BiaoDuanGuid is not in the column list, so it is copied from the argument;
                    // every returned row matched that value in the WHERE clause.
                    objInfo.BiaoDuanGuid = BiaoDuanGuid;

                    if (!System.Convert.IsDBNull(dataReader["DanWeiGCNO"]))
                    {
                        objInfo.DanWeiGCNO = System.Convert.ToString(dataReader["DanWeiGCNO"]);
                    };

                    if (!System.Convert.IsDBNull(dataReader["DanWeiGCName"]))
                    {
                        objInfo.DanWeiGCName = System.Convert.ToString(dataReader["DanWeiGCName"]);
                    };

                    if (!System.Convert.IsDBNull(dataReader["GCType"]))
                    {
                        objInfo.GCType = System.Convert.ToString(dataReader["GCType"]);
                    };

                    // The same duplicate and null-key rule as the two-argument overload applies,
                    // but per unit: a repeated Xh is dropped only within the same DanWeiGCNO.
                    try
                    {
                        danWeiItems.Add(objInfo.Xh, objInfo);
                    }
                    catch { }

                }

               
            }

            // For a BiaoDuanGuid with no rows, the outer map is empty rather than null.
            return result;
        }
    }
}
