/*
 * Represents one row of the 专业工程暂估价 table, with a name, work content (Gcnr) and amount (Je), and
 * reads such rows from the database via the Database handle of the QingBiaoBase passed in. Callers
 * build an instance with a QingBiaoBase and call a GetItems overload on it. Given a BiaoDuanGuid
 * and a DanWeiGCNO, it returns one unit's rows keyed by Xh. Given only a BiaoDuanGuid, it returns
 * all units, nested as DanWeiGCNO to Xh to row. Every row object it creates shares the caller's
 * qbBase. The properties for operator, date, year, row id and RowGuid are never filled by the
 * loaders.
 */
using System.Collections.Generic;

namespace Alvorio.PingBiao.QingBiao.Entity
{
    /// <summary>
    /// 造价汇总表 ['专业工程暂估价'] 
    /// </summary> 	
    [System.Serializable]
    public class PingBiao_ZB_ZhuanYeGCZGJ
    {
        //分中心/局项编码
        private string _BelongXiaQuCode;

        /// <summary>
        /// Like _OperateDate, _Row_ID, _YearFlag, _RowGuid and _BelongXiaQuCode, this field is not
        /// read from the database by either GetItems overload, so loaded rows leave it at its
        /// default.
        /// </summary>
        private string _OperateUserName;

        private System.DateTime _OperateDate;
       
        private int _Row_ID;
        /// <summary>
        /// 年份 yyyy
        /// </summary>
        
        private string _YearFlag;
        /// <summary>
        /// 集id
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
        /// 工程内容
        /// </summary>
        
        private string _Gcnr;
        /// <summary>
        /// 金额
        /// </summary>
        
        private decimal _Je;
        /// <summary>
        /// 备注
        /// </summary>
        
        private string _Bz;
        /// <summary>
        /// 表段ID
        /// </summary>
        
        private string _BiaoDuanGuid;
        /// <summary>
        /// 工程名称
        /// </summary>
        
        private string _DanWeiGCName;
        /// <summary>
        /// 工程文码
        /// </summary>
        
        private string _DanWeiGCNO;
        /// <summary>
        /// 工程类别
        /// </summary>
        
        private string _GCType;

        /// <summary>
        /// Provides Db to both GetItems overloads and is handed on to every row object they create;
        /// with a null value, GetItems throws a NullReferenceException on its first access to Db.
        /// </summary>
        private Alvorio.PingBiao.QingBiao.QingBiaoBase qbBase;

        /// <summary>
        /// Stores the shared QingBiaoBase and nothing else; all other fields start at their
        /// defaults.
        /// </summary>
        public PingBiao_ZB_ZhuanYeGCZGJ( Alvorio.PingBiao.QingBiao.QingBiaoBase qbBase)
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
        /// 年份 yyyy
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
        /// 集id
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
        /// 工程内容
        /// </summary>
        public string Gcnr
        {
            get
            {
                return this._Gcnr;
            }
            set
            {
                this._Gcnr = value;

            }

        }

        /// <summary>
        /// 金额
        /// </summary>
        public decimal Je
        {
            // Je is a non-nullable decimal, so a DBNull amount in the database arrives here as 0
            // and cannot be told apart from a stored zero.
            get
            {
                return this._Je;
            }
            set
            {
                this._Je = value;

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
        /// 工程名称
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
        /// 工程文码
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
        /// 工程类别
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
        /// Returns the rows matching both BiaoDuanGuid and DanWeiGCNO as a map keyed by Xh; no
        /// match gives an empty map.
        /// </summary>
        public Dictionary<string,PingBiao_ZB_ZhuanYeGCZGJ> GetItems(string BiaoDuanGuid,string DanWeiGCNO)
        {
            Dictionary<string, PingBiao_ZB_ZhuanYeGCZGJ> result = new Dictionary<string, PingBiao_ZB_ZhuanYeGCZGJ>();


            Microsoft.Practices.EnterpriseLibrary.Data.Database db = qbBase.Db;

            string sqlText = "";

            // The parameter marker in the SQL text follows the provider: ':name' for the Oracle
            // client factory, '@name' for any other factory type name.
            if (db.DbProviderFactory.ToString() == "System.Data.OracleClient.OracleClientFactory")
                sqlText = "SELECT * FROM PingBiao_ZB_ZhuanYeGCZGJ WHERE  BiaoDuanGuid=:BiaoDuanGuid AND DanWeiGCNO=:DanWeiGCNO ";
            else
                sqlText = "SELECT * FROM PingBiao_ZB_ZhuanYeGCZGJ WHERE  BiaoDuanGuid=@BiaoDuanGuid AND DanWeiGCNO=@DanWeiGCNO ";

            System.Data.Common.DbCommand dbCommand = db.GetSqlStringCommand(sqlText);
            // Setting CommandTimeout to 0 lifts the time limit, so a long query is not cut off by
            // the provider's default timeout.
            dbCommand.CommandTimeout = 0;

            // The filter values are passed as String parameters, not spliced into the SQL text.
            db.AddInParameter(dbCommand, "BiaoDuanGuid", System.Data.DbType.String, BiaoDuanGuid);
            db.AddInParameter(dbCommand, "DanWeiGCNO", System.Data.DbType.String, DanWeiGCNO);

            // The reader is closed by the using block on normal exit and when a conversion throws.
            // Because SELECT * is used, the table must expose every column the lookups below name.
            using (System.Data.IDataReader dataReader = db.ExecuteReader(dbCommand))
            {
                while (dataReader.Read())
                {
                    // A new object per row, sharing qbBase. Each column is copied only when it is
                    // not DBNull, so missing values leave null strings and a 0 Je.
                    PingBiao_ZB_ZhuanYeGCZGJ objInfo = new PingBiao_ZB_ZhuanYeGCZGJ(qbBase);

                    if (!System.Convert.IsDBNull(dataReader["Xh"]))
                    {
                        objInfo.Xh = System.Convert.ToString(dataReader["Xh"]);
                    };

                    if (!System.Convert.IsDBNull(dataReader["Mc"]))
                    {
                        objInfo.Mc = System.Convert.ToString(dataReader["Mc"]);
                    };

                    if (!System.Convert.IsDBNull(dataReader["Gcnr"]))
                    {
                        objInfo.Gcnr = System.Convert.ToString(dataReader["Gcnr"]);
                    };

                    if (!System.Convert.IsDBNull(dataReader["Je"]))
                    {
                        // Convert.ToDecimal takes any numeric type the provider hands back; an
                        // unconvertible value throws and aborts the whole load.
                        objInfo.Je = System.Convert.ToDecimal(dataReader["Je"]);
                    };

                    if (!System.Convert.IsDBNull(dataReader["Bz"]))
                    {
                        objInfo.Bz = System.Convert.ToString(dataReader["Bz"]);
                    };

                    if (!System.Convert.IsDBNull(dataReader["BiaoDuanGuid"]))
                    {
                        objInfo.BiaoDuanGuid = System.Convert.ToString(dataReader["BiaoDuanGuid"]);
                    };

                    if (!System.Convert.IsDBNull(dataReader["DanWeiGCName"]))
                    {
                        objInfo.DanWeiGCName = System.Convert.ToString(dataReader["DanWeiGCName"]);
                    };

                    if (!System.Convert.IsDBNull(dataReader["DanWeiGCNO"]))
                    {
                        objInfo.DanWeiGCNO = System.Convert.ToString(dataReader["DanWeiGCNO"]);
                    };

                    if (!System.Convert.IsDBNull(dataReader["GCType"]))
                    {
                        objInfo.GCType = System.Convert.ToString(dataReader["GCType"]);
                    };
                    // Entries are keyed by Xh, so a row repeating an Xh already added makes Add
                    // throw and is silently skipped, keeping the earlier row. A row with a DBNull
                    // Xh has a null key, Add throws, and it is skipped as well. Example: Xh values
                    // "1", "1", "2" produce two entries, with "1" holding the first row read.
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
        /// Runs one query for the whole BiaoDuanGuid and nests the results: outer key DanWeiGCNO,
        /// inner key Xh. Example: rows (U1, 1), (U2, 1), (U1, 3) give {U1: {1, 3}, U2: {1}}, since
        /// equal Xh values in different units do not clash.
        /// </summary>
        public Dictionary<string,Dictionary<string, PingBiao_ZB_ZhuanYeGCZGJ>> GetItems(string BiaoDuanGuid)
        {
           Dictionary<string, Dictionary<string, PingBiao_ZB_ZhuanYeGCZGJ>> result = new Dictionary<string, Dictionary<string, PingBiao_ZB_ZhuanYeGCZGJ>>();

          
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = qbBase.Db;

            string sqlText = "";

            // The OleDb branch and the fallback branch produce the same text; only the Oracle
            // client factory differs, using ':'.
            if (db.DbProviderFactory.ToString() == "System.Data.OracleClient.OracleClientFactory")
                sqlText = "SELECT Xh,Mc,Gcnr,Je,Bz,DanWeiGCName,DanWeiGCNO,GCType FROM PingBiao_ZB_ZhuanYeGCZGJ WHERE  BiaoDuanGuid=:BiaoDuanGuid";
            else if (db.DbProviderFactory.ToString() == "System.Data.OleDb.OleDbFactory")
                sqlText = "SELECT Xh,Mc,Gcnr,Je,Bz,DanWeiGCName,DanWeiGCNO,GCType FROM PingBiao_ZB_ZhuanYeGCZGJ WHERE  BiaoDuanGuid=@BiaoDuanGuid";
            else
                sqlText = "SELECT Xh,Mc,Gcnr,Je,Bz,DanWeiGCName,DanWeiGCNO,GCType FROM PingBiao_ZB_ZhuanYeGCZGJ WHERE  BiaoDuanGuid=@BiaoDuanGuid";

            System.Data.Common.DbCommand dbCommand = db.GetSqlStringCommand(sqlText);
            dbCommand.CommandTimeout = 0;

            db.AddInParameter(dbCommand, "BiaoDuanGuid", System.Data.DbType.String, BiaoDuanGuid);

            using (System.Data.IDataReader dataReader = db.ExecuteReader(dbCommand))
            {
                while (dataReader.Read())
                {
                    // The unit key is the raw value's ToString; for DBNull that is an empty
                    // string, so rows without DanWeiGCNO share the "" group even though their
                    // DanWeiGCNO property stays null.
                    string danweiGCNO = dataReader["DANWEIGCNO"].ToString();

                    Dictionary<string, PingBiao_ZB_ZhuanYeGCZGJ> danWeiItems = null;

                    // The unit's inner map is created and added on the first row of that unit,
                    // before the row itself is added, so a unit can appear with an empty map if
                    // all its adds fail.
                    if (result.ContainsKey(danweiGCNO))
                        danWeiItems = result[danweiGCNO];
                    else
                    {
                        danWeiItems = new Dictionary<string, PingBiao_ZB_ZhuanYeGCZGJ>();
                        result.Add(danweiGCNO, danWeiItems);
                    }


                    PingBiao_ZB_ZhuanYeGCZGJ objInfo = new PingBiao_ZB_ZhuanYeGCZGJ(qbBase);

                    if (!System.Convert.IsDBNull(dataReader["Xh"]))
                    {
                        objInfo.Xh = System.Convert.ToString(dataReader["Xh"]);
                    };

                    if (!System.Convert.IsDBNull(dataReader["Mc"]))
                    {
                        objInfo.Mc = System.Convert.ToString(dataReader["Mc"]);
                    };

                    if (!System.Convert.IsDBNull(dataReader["Gcnr"]))
                    {
                        objInfo.Gcnr = System.Convert.ToString(dataReader["Gcnr"]);
                    };

                    if (!System.Convert.IsDBNull(dataReader["Je"]))
                    {
                        objInfo.Je = System.Convert.ToDecimal(dataReader["Je"]);
                    };

                    if (!System.Convert.IsDBNull(dataReader["Bz"]))
                    {
                        objInfo.Bz = System.Convert.ToString(dataReader["Bz"]);
                    };

                    // The query does not select BiaoDuanGuid, so the argument is used; it equals
                    // the column value for every row the WHERE clause returns.
                    objInfo.BiaoDuanGuid = BiaoDuanGuid;

                    if (!System.Convert.IsDBNull(dataReader["DanWeiGCName"]))
                    {
                        objInfo.DanWeiGCName = System.Convert.ToString(dataReader["DanWeiGCName"]);
                    };

                    if (!System.Convert.IsDBNull(dataReader["DanWeiGCNO"]))
                    {
                        objInfo.DanWeiGCNO = System.Convert.ToString(dataReader["DanWeiGCNO"]);
                    };

                    if (!System.Convert.IsDBNull(dataReader["GCType"]))
                    {
                        objInfo.GCType = System.Convert.ToString(dataReader["GCType"]);
                    };
                    // Same rule as the two-argument overload, applied inside each unit's map: a
                    // repeated or null Xh is dropped only within that DanWeiGCNO.
                    try
                   {
                        danWeiItems.Add(objInfo.Xh, objInfo);

                }
                   catch { }

            }

              
            }


            // An empty outer map is returned when the BiaoDuanGuid has no rows; the result is
            // never null.
            return result;
        }
    }
}
