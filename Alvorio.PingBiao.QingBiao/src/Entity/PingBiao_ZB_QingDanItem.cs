/*
 * Loads rows of the PingBiao_ZB_QingDanItem table for one BiaoDuanGuid and turns each row into an
 * instance of this class, which also serves as a plain property holder for one row. Both GetItems
 * overloads take their Database from the qbBase passed to the constructor, and every entity they
 * create receives that same qbBase. The first overload streams all rows of the BiaoDuanGuid and
 * groups them by DANWEIGCNO into nested dictionaries keyed by QingDanNO. The second overload reads
 * only one DANWEIGCNO into a DataTable and returns a flat dictionary. Both choose their SQL text
 * by the provider factory's type name, and both drop any row whose QingDanNO cannot be added as a
 * key.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Alvorio.PingBiao.QingBiao.Entity
{
    /// <summary>
    /// 实体类PingBiao_ZB_QingDanItem 
    /// </summary>
    [Serializable]
    public class PingBiao_ZB_QingDanItem
    {
        /// <summary>
        /// Source of the Database used by both GetItems overloads. An instance built with a null
        /// qbBase fails at qbBase.Db as soon as either query method is called.
        /// </summary>
        private QingBiaoBase qbBase;

        /// <summary>
        /// Entities built inside GetItems get the caller's qbBase. This lets any returned item run
        /// further queries against the same database.
        /// </summary>
        public PingBiao_ZB_QingDanItem(QingBiaoBase qbBase)
        {
            this.qbBase = qbBase;
        }
        /// <summary>
        /// 所属下区划代码
        /// </summary>
        public string BelongXiaQuCode
        {
            get { return _BelongXiaQuCode; }
            set { _BelongXiaQuCode = value; }
        }
        private string _BelongXiaQuCode;
        /// <summary>
        /// 建立人姓名
        /// </summary>
        public string OperateUserName
        {
            get { return _OperateUserName; }
            set { _OperateUserName = value; }
        }
        private string _OperateUserName;
        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime OperateDate
        {
            get { return _OperateDate; }
            set { _OperateDate = value; }
        }
        private DateTime _OperateDate;
        /// <summary>
        /// 行号（Key、自增长）
        /// </summary>
        public int Row_ID
        {
            get { return _Row_ID; }
            set { _Row_ID = value; }
        }
        private int _Row_ID;
        /// <summary>
        /// 年份（yyyy）
        /// </summary>
        public string YearFlag
        {
            get { return _YearFlag; }
            set { _YearFlag = value; }
        }
        private string _YearFlag;
        /// <summary>
        /// 行GUID
        /// </summary>
        public string RowGuid
        {
            get { return _RowGuid; }
            set { _RowGuid = value; }
        }
        private string _RowGuid;
        /// <summary>
        /// 标段GUID
        /// </summary>
        public string BiaoDuanGuid
        {
            get { return _BiaoDuanGuid; }
            set { _BiaoDuanGuid = value; }
        }
        private string _BiaoDuanGuid;
        /// <summary>
        /// 清单代码
        /// </summary>
        public string QingDanNO
        {
            get { return _QingDanNO; }
            set { _QingDanNO = value; }
        }
        private string _QingDanNO;
        /// <summary>
        /// 清单名称
        /// </summary>
        public string QingDanName
        {
            get { return _QingDanName; }
            set { _QingDanName = value; }
        }
        private string _QingDanName;
        /// <summary>
        /// 特征描述
        /// </summary>
        public string XiangMuTZ
        {
            get { return _XiangMuTZ; }
            set { _XiangMuTZ = value; }
        }
        private string _XiangMuTZ;
        /// <summary>
        /// 单位
        /// </summary>
        public string Unit
        {
            get { return _Unit; }
            set { _Unit = value; }
        }
        private string _Unit;
        /// <summary>
        /// 工程量
        /// </summary>
        public decimal Quantity
        {
            get { return _Quantity; }
            set { _Quantity = value; }
        }
        private decimal _Quantity;
        /// <summary>
        /// 综合单价
        /// </summary>
        public decimal ZongheUnitPrice
        {
            get { return _ZongheUnitPrice; }
            set { _ZongheUnitPrice = value; }
        }
        private decimal _ZongheUnitPrice;
        /// <summary>
        /// Read as stored in the table. Nothing here computes it from Quantity and ZongheUnitPrice,
        /// so the three values can disagree if the row does.
        /// </summary>
        public decimal ZongheTotalPrice
        {
            get { return _ZongheTotalPrice; }
            set { _ZongheTotalPrice = value; }
        }
        private decimal _ZongheTotalPrice;
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get { return _Remark; }
            set { _Remark = value; }
        }
        private string _Remark;
        /// <summary>
        /// 清单类型
        /// </summary>
        public string QingDanType
        {
            get { return _QingDanType; }
            set { _QingDanType = value; }
        }
        private string _QingDanType;
        /// <summary>
        /// 单位工程GUID
        /// </summary>
        public string DANWEIGCNO
        {
            get { return _DANWEIGCNO; }
            set { _DANWEIGCNO = value; }
        }
        private string _DANWEIGCNO;
        /// <summary>
        /// 单位工程名称
        /// </summary>
        public string DanWeiGCName
        {
            get { return _DanWeiGCName; }
            set { _DanWeiGCName = value; }
        }
        private string _DanWeiGCName;
        /// <summary>
        /// 暂估价
        /// </summary>
        public string Zgj
        {
            get { return _Zgj; }
            set { _Zgj = value; }
        }
        /// <summary>
        /// Kept as text. On the fallback SQL branches a null column comes back through ISNULL as 0,
        /// so the property holds "0". On the OleDb, SQLite and Oracle paths a null leaves it null.
        /// </summary>
        private string _Zgj;

        /// <summary>
        /// 获得某标段的所有清单
        /// </summary>
        /// <param name="BiaoDuanGuid">标段Guid</param>
        /// <returns>Key为单位工程号，value为该单位工程下的清单信息</returns>
        public Dictionary<string, Dictionary<string, PingBiao_ZB_QingDanItem>> GetItems(string BiaoDuanGuid)
        {
            // The outer key is DANWEIGCNO and the inner key is QingDanNO. Rows (A,Q1), (A,Q1),
            // (B,Q2) give {A:{Q1}, B:{Q2}}, and the second A/Q1 row is discarded.
            Dictionary<string, Dictionary<string, PingBiao_ZB_QingDanItem>> DictPackItems = new Dictionary<string, Dictionary<string, PingBiao_ZB_QingDanItem>>();
            Database db = qbBase.Db;
            string strSqlSelect = "";
            // The factory's ToString yields its type's full name, and that name picks the SQL
            // text. Oracle binds with a ':' prefix and the other branches with '@'. OleDb and
            // SQLite return Zgj as is, while any other factory gets the T-SQL ISNULL that turns a
            // null Zgj into 0.
            if (db.DbProviderFactory.ToString() == "System.Data.OracleClient.OracleClientFactory") strSqlSelect = "SELECT QingDanNO,QingDanName,XiangMuTZ,Unit,Quantity,ZongheUnitPrice,ZongheTotalPrice,Remark,QingDanType,DANWEIGCNO,DanWeiGCName,Zgj FROM PingBiao_ZB_QingDanItem WHERE  BiaoDuanGuid=:BiaoDuanGuid";
            else if (db.DbProviderFactory.ToString() == "System.Data.OleDb.OleDbFactory") strSqlSelect = "SELECT QingDanNO,QingDanName,XiangMuTZ,Unit,Quantity,ZongheUnitPrice,ZongheTotalPrice,Remark,QingDanType,DANWEIGCNO,DanWeiGCName,Zgj as Zgj FROM PingBiao_ZB_QingDanItem WHERE  BiaoDuanGuid=@BiaoDuanGuid";
            else if (db.DbProviderFactory.ToString() == "System.Data.SQLite.SQLiteFactory") strSqlSelect = "SELECT QingDanNO,QingDanName,XiangMuTZ,Unit,Quantity,ZongheUnitPrice,ZongheTotalPrice,Remark,QingDanType,DANWEIGCNO,DanWeiGCName,Zgj as Zgj FROM PingBiao_ZB_QingDanItem WHERE  BiaoDuanGuid=@BiaoDuanGuid";
            else strSqlSelect = "SELECT QingDanNO,QingDanName,XiangMuTZ,Unit,Quantity,ZongheUnitPrice,ZongheTotalPrice,Remark,QingDanType,DANWEIGCNO,DanWeiGCName,ISNULL(Zgj,0) as Zgj FROM PingBiao_ZB_QingDanItem WHERE  BiaoDuanGuid=@BiaoDuanGuid";
            DbCommand dbCommand = db.GetSqlStringCommand(strSqlSelect);
            // A timeout of 0 makes the command wait without limit. A large BiaoDuanGuid therefore
            // never fails on time, but a blocked query is never cut off either.
            dbCommand.CommandTimeout = 0;
            // The select does not return BiaoDuanGuid, so each entity later takes this argument
            // value instead.
            db.AddInParameter(dbCommand, "BiaoDuanGuid", DbType.String, BiaoDuanGuid);
            // The reader is read forward once and disposed at the end of the block, so every row
            // must be fully copied into its entity inside the loop.
            using (IDataReader dataReader = db.ExecuteReader(dbCommand))
            {
                while (dataReader.Read())
                {
                    // DBNull's ToString gives the empty string, so rows with a null DANWEIGCNO are
                    // grouped together under that key. The entity's own DANWEIGCNO property stays
                    // null for them.
                    string danWeiGCNO = dataReader["DANWEIGCNO"].ToString();
                    Dictionary<string, PingBiao_ZB_QingDanItem> dictItems = null;
                    // Each unit project's inner dictionary is created the first time the project
                    // appears. It stays empty if every row of that project is dropped at the Add.
                    if (DictPackItems.ContainsKey(danWeiGCNO)) dictItems = DictPackItems[danWeiGCNO];
                    else
                    {
                        dictItems = new Dictionary<string, PingBiao_ZB_QingDanItem>();
                        DictPackItems.Add(danWeiGCNO, dictItems);
                    }
                    PingBiao_ZB_QingDanItem entity = new PingBiao_ZB_QingDanItem(qbBase);
                    // Copied from the argument, since this query does not select the column.
                    entity.BiaoDuanGuid = BiaoDuanGuid;
                    // Each column is copied only when it is not DBNull. A null column leaves the
                    // default: null for strings and 0 for the decimal fields.
                    if (!Convert.IsDBNull(dataReader["QingDanNO"]))
                    {
                        entity.QingDanNO = Convert.ToString(dataReader["QingDanNO"]);
                    }
                    if (!Convert.IsDBNull(dataReader["QingDanName"]))
                    {
                        entity.QingDanName = Convert.ToString(dataReader["QingDanName"]);
                    }
                    if (!Convert.IsDBNull(dataReader["XiangMuTZ"]))
                    {
                        entity.XiangMuTZ = Convert.ToString(dataReader["XiangMuTZ"]);
                    }
                    if (!Convert.IsDBNull(dataReader["Unit"]))
                    {
                        entity.Unit = Convert.ToString(dataReader["Unit"]);
                    }
                    if (!Convert.IsDBNull(dataReader["Quantity"]))
                    {
                        // Convert.ToDecimal accepts whatever numeric type the provider returns for
                        // the column, such as decimal, double or a numeric string.
                        entity.Quantity = Convert.ToDecimal(dataReader["Quantity"]);
                    }
                    if (!Convert.IsDBNull(dataReader["ZongheUnitPrice"]))
                    {
                        entity.ZongheUnitPrice = Convert.ToDecimal(dataReader["ZongheUnitPrice"]);
                    }
                    if (!Convert.IsDBNull(dataReader["ZongheTotalPrice"]))
                    {
                        entity.ZongheTotalPrice = Convert.ToDecimal(dataReader["ZongheTotalPrice"]);
                    }
                    if (!Convert.IsDBNull(dataReader["Remark"]))
                    {
                        entity.Remark = Convert.ToString(dataReader["Remark"]);
                    }
                    if (!Convert.IsDBNull(dataReader["QingDanType"]))
                    {
                        entity.QingDanType = Convert.ToString(dataReader["QingDanType"]);
                    }
                    if (!Convert.IsDBNull(dataReader["DANWEIGCNO"]))
                    {
                        entity.DANWEIGCNO = Convert.ToString(dataReader["DANWEIGCNO"]);
                    }
                    if (!Convert.IsDBNull(dataReader["DanWeiGCName"]))
                    {
                        entity.DanWeiGCName = Convert.ToString(dataReader["DanWeiGCName"]);
                    }
                    if (!Convert.IsDBNull(dataReader["Zgj"]))
                    {
                        entity.Zgj = Convert.ToString(dataReader["Zgj"]);
                    }

                    // Add throws on a QingDanNO already present in this unit project's dictionary,
                    // or on a null QingDanNO. The empty catch drops that row, so the first row
                    // read for a code wins. The query has no ORDER BY, so which row is first
                    // depends on the database.
                    try
                    {
                        dictItems.Add(entity.QingDanNO, entity);
                    }
                    catch
                    {

                    }
                }
            }
            // Empty when no row matches. The outer keys then number exactly the distinct
            // DANWEIGCNO values read.
            return DictPackItems;
        }

        /// <summary>
        /// 获得标段下，一个单位工程的清单
        /// </summary>
        /// <param name="BiaoDuanGuid">标段Guid</param>
        /// <param name="DANWEIGCNO">单位工程号</param>
        public Dictionary<string, PingBiao_ZB_QingDanItem> GetItems(string BiaoDuanGuid, string DANWEIGCNO)
        {
            // Keyed by QingDanNO only, because every row here shares the one requested DANWEIGCNO.
            Dictionary<string, PingBiao_ZB_QingDanItem> DictItems = new Dictionary<string, PingBiao_ZB_QingDanItem>();
            Database db = qbBase.Db;
            string strSqlSelect = "";
            // This overload has no SQLite branch, so a SQLite factory takes the last statement
            // with ISNULL. The Oracle text also adds BiaoDuanGuid to the select list, which the
            // first overload omits.
            if (db.DbProviderFactory.ToString() == "System.Data.OracleClient.OracleClientFactory") strSqlSelect = "SELECT BiaoDuanGuid,QingDanNO,QingDanName,XiangMuTZ,Unit,Quantity,ZongheUnitPrice,ZongheTotalPrice,Remark,QingDanType,DANWEIGCNO,DanWeiGCName FROM PingBiao_ZB_QingDanItem WHERE  BiaoDuanGuid=:BiaoDuanGuid  AND DANWEIGCNO=:DANWEIGCNO";
            else if (db.DbProviderFactory.ToString() == "System.Data.OleDb.OleDbFactory") strSqlSelect = "SELECT BiaoDuanGuid,QingDanNO,QingDanName,XiangMuTZ,Unit,Quantity,ZongheUnitPrice,ZongheTotalPrice,Remark,QingDanType,DANWEIGCNO,DanWeiGCName,Zgj as Zgj FROM PingBiao_ZB_QingDanItem WHERE  BiaoDuanGuid=@BiaoDuanGuid  AND DANWEIGCNO=@DANWEIGCNO";
            else strSqlSelect = "SELECT BiaoDuanGuid,QingDanNO,QingDanName,XiangMuTZ,Unit,Quantity,ZongheUnitPrice,ZongheTotalPrice,Remark,QingDanType,DANWEIGCNO,DanWeiGCName,ISNULL(Zgj,0) as Zgj FROM PingBiao_ZB_QingDanItem WHERE  BiaoDuanGuid=@BiaoDuanGuid  AND DANWEIGCNO=@DANWEIGCNO";
            DbCommand dbCommand = db.GetSqlStringCommand(strSqlSelect);
            dbCommand.CommandTimeout = 0;
            db.AddInParameter(dbCommand, "BiaoDuanGuid", DbType.String, BiaoDuanGuid);
            // Both filters are bound by name. A null DANWEIGCNO argument is bound as a parameter
            // value rather than an IS NULL test, so rows with a null column are not matched.
            db.AddInParameter(dbCommand, "DANWEIGCNO", DbType.String, DANWEIGCNO);
            // Unlike the first overload, the whole result is loaded into memory first. The
            // DataTable's column list can then be checked before Zgj is read.
            DataTable dt = db.ExecuteDataView(dbCommand).Table;
            foreach (DataRow row in dt.Rows)
            {
                PingBiao_ZB_QingDanItem entity = new PingBiao_ZB_QingDanItem(qbBase);
                // BiaoDuanGuid comes from the row here, not from the argument, and stays null only
                // if the stored value is null.
                if (!Convert.IsDBNull(row["BiaoDuanGuid"]))
                {
                    entity.BiaoDuanGuid = Convert.ToString(row["BiaoDuanGuid"]);
                }
                if (!Convert.IsDBNull(row["QingDanNO"]))
                {
                    entity.QingDanNO = Convert.ToString(row["QingDanNO"]);
                }
                if (!Convert.IsDBNull(row["QingDanName"]))
                {
                    entity.QingDanName = Convert.ToString(row["QingDanName"]);
                }
                if (!Convert.IsDBNull(row["XiangMuTZ"]))
                {
                    entity.XiangMuTZ = Convert.ToString(row["XiangMuTZ"]);
                }
                if (!Convert.IsDBNull(row["Unit"]))
                {
                    entity.Unit = Convert.ToString(row["Unit"]);
                }
                if (!Convert.IsDBNull(row["Quantity"]))
                {
                    // As in the first overload, a null numeric column leaves the field at 0. A
                    // missing quantity and a stored zero therefore look the same to callers.
                    entity.Quantity = Convert.ToDecimal(row["Quantity"]);
                }
                if (!Convert.IsDBNull(row["ZongheUnitPrice"]))
                {
                    entity.ZongheUnitPrice = Convert.ToDecimal(row["ZongheUnitPrice"]);
                }
                if (!Convert.IsDBNull(row["ZongheTotalPrice"]))
                {
                    entity.ZongheTotalPrice = Convert.ToDecimal(row["ZongheTotalPrice"]);
                }
                if (!Convert.IsDBNull(row["Remark"]))
                {
                    entity.Remark = Convert.ToString(row["Remark"]);
                }
                if (!Convert.IsDBNull(row["QingDanType"]))
                {
                    entity.QingDanType = Convert.ToString(row["QingDanType"]);
                }
                if (!Convert.IsDBNull(row["DANWEIGCNO"]))
                {
                    entity.DANWEIGCNO = Convert.ToString(row["DANWEIGCNO"]);
                }
                if (!Convert.IsDBNull(row["DanWeiGCName"]))
                {
                    entity.DanWeiGCName = Convert.ToString(row["DanWeiGCName"]);
                }
                // The Oracle select above has no Zgj column.
                if (dt.Columns.Contains("Zgj") && !Convert.IsDBNull(row["Zgj"]))
                {
                    entity.Zgj = Convert.ToString(row["Zgj"]);
                }
                // Duplicate or null QingDanNO values are dropped silently as in the first
                // overload. The first DataTable row holding a code is the one kept.
                try
                {
                    DictItems.Add(entity.QingDanNO, entity);
                }
                catch
                {

                }
            }
            // Empty when the unit project has no rows for this BiaoDuanGuid.
            return DictItems;
        }
    }
}
