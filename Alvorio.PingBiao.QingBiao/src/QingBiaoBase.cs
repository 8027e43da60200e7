/*
 * CheckItem walks each bidder of a section in PingBiao_KaiBiaoTouBiao, then each of that bidder's
 * unit projects (GCType "2" in PingBiao_DanWeiGC). For each unit project it calls the
 * five-argument CheckItem that a check overrides; here that method and QingBiao_Reset do nothing.
 * The class also supplies the queries, string settings, a BeginInsert and
 * ExecDBSaveTable_SqlBulkCopy pair for writing result rows, and timing helpers. Db and Conn must
 * be set, by Init or the setters, before any data access. Every command comes from Db, and the
 * helpers that open their own connection read Conn's ConnectionString.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Alvorio.PingBiao.QingBiao
{
    /// <summary>
    /// 清标检查基类：按标段→投标单位→单位工程逐级调用CheckItem，并提供数据访问。
    /// 没有变体的检查由工厂直接返回本类，检查与重置都不写任何数据。
    /// </summary>
    public class QingBiaoBase
    {
        /// <summary>
        /// 招标方（标底）的单位Guid
        /// </summary>
        public const string ZhaoBiaoDanWeiGuid = "ZB001";

        public string BiaoDuanGuid { get; set; }
        /// <summary>
        /// Creates every command of this class and, through its DbProviderFactory, each connection
        /// that OpenConnection opens.
        /// </summary>
        public Database Db { get; set; }
        /// <summary>
        /// Only its ConnectionString is read here; no command runs on this connection object
        /// itself.
        /// </summary>
        public DbConnection Conn { get; set; }
        public string DQInfo { get; set; }
        public QingBiaoFactory QingBiaoFactory { get; set; }
        public QingBiaoConfig QingBiaoCfg { get; set; }
        public QingBiaoConfigJT QingBiaoCfgJT { get; set; }
        public QingBiaoConfigSL QingBiaoCfgSL { get; set; }
        public QingBiaoConfigTL QingBiaoCfgTL { get; set; }
        public QingBiaoConfigTD QingBiaoCfgTD { get; set; }

        /// <summary>
        /// 招标单位工程列表（SelectDWGC(BiaoDuanGuid, "ZB001")），由使用者按需加载
        /// </summary>
        public DataView DanWeiGCNODv { get; set; }
        /// <summary>
        /// 招标单项工程列表（SelectZhaoBiaoDWGC(BiaoDuanGuid, "1")），由使用者按需加载
        /// </summary>
        public DataView DXGCDv { get; set; }

        #region 计算错误与其他项目的费用筛选条件（取自配置文件）
        /// <summary>
        /// Each of these settings reads appSettings on every access; a missing key gives "" rather
        /// than null.
        /// </summary>
        public string PBOtherItemZLConfig { get { return Setting("PBOtherItemZLConfig"); } }
        public string PBOtherItemZYConfig { get { return Setting("PBOtherItemZYConfig"); } }
        public string JscwXMQDHJErrorConfig { get { return Setting("JscwXMQDHJErrorConfig"); } }
        public string JscwCSXMQDJJHJErrorConfig1 { get { return Setting("JscwCSXMQDJJHJErrorConfig1"); } }
        public string JscwCSXMQDJJHJErrorConfig2 { get { return Setting("JscwCSXMQDJJHJErrorConfig2"); } }
        public string JscwQTXMHJErrorConfig1 { get { return Setting("JscwQTXMHJErrorConfig1"); } }
        public string JscwQTXMHJErrorConfig2 { get { return Setting("JscwQTXMHJErrorConfig2"); } }
        public string JscwJRGRGErrorConfig1 { get { return Setting("JscwJRGRGErrorConfig1"); } }
        public string JscwJRGRGErrorConfig2 { get { return Setting("JscwJRGRGErrorConfig2"); } }
        public string JscwJRGCLErrorConfig1 { get { return Setting("JscwJRGCLErrorConfig1"); } }
        public string JscwJRGCLErrorConfig2 { get { return Setting("JscwJRGCLErrorConfig2"); } }
        public string JscwJRGJXErrorConfig1 { get { return Setting("JscwJRGJXErrorConfig1"); } }
        public string JscwJRGJXErrorConfig2 { get { return Setting("JscwJRGJXErrorConfig2"); } }
        public string JscwJRGXMFYZJErrorConfig1 { get { return Setting("JscwJRGXMFYZJErrorConfig1"); } }
        public string JscwJRGXMFYZJErrorConfig2 { get { return Setting("JscwJRGXMFYZJErrorConfig2"); } }
        public string JscwZCBFUFXMQDJJBErrorConfig { get { return Setting("JscwZCBFUFXMQDJJBErrorConfig"); } }
        public string JscwDwgczjConfig1 { get { return Setting("JscwDwgczjConfig1"); } }
        public string JscwDwgczjConfig2 { get { return Setting("JscwDwgczjConfig2"); } }
        public string JscwGCZZJConfig { get { return Setting("JscwGCZZJConfig"); } }
        public string JscwCSXM1JEConfig { get { return Setting("JscwCSXM1JEConfig"); } }

        private static string Setting(string name)
        {
            return ConfigurationManager.AppSettings[name] ?? "";
        }
        #endregion

        /// <summary>
        /// Sets only the three data members; the configuration properties and the two DataViews
        /// stay as they were.
        /// </summary>
        public virtual void Init(string BiaoDuanGuid, Database db, DbConnection conn)
        {
            this.BiaoDuanGuid = BiaoDuanGuid;
            this.Db = db;
            this.Conn = conn;
        }

        #region 检查与重置
        /// <summary>
        /// 检查标段内每个参与评审的投标单位
        /// </summary>
        public virtual void CheckItem(string BiaoDuanGuid)
        {
            // Bidders come in DanWeiGuid order. An empty section makes no calls, and a DBNull name
            // reaches the check as "".
            foreach (DataRowView row in GetAllCanYuChuBuPSDanWei(BiaoDuanGuid))
                CheckItem(BiaoDuanGuid, row["DanWeiGuid"].ToString(), row["DanWeiName"].ToString());
        }

        /// <summary>
        /// 检查该投标单位的每个单位工程
        /// </summary>
        public virtual void CheckItem(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName)
        {
            // Only unit projects (GCType "2") are visited, in DanWeiGCNo order; a bidder without
            // any is skipped without a call.
            foreach (DataRowView row in SelectDWGC(BiaoDuanGuid, DanWeiGuid))
                CheckItem(BiaoDuanGuid, DanWeiGuid, DanWeiName, row["DanWeiGCNo"].ToString(), row["DanWeiGCName"].ToString());
        }

        /// <summary>
        /// 检查一个单位工程，由各检查重写
        /// </summary>
        protected virtual void CheckItem(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName, string DanWeiGCNo, string DanWeiGCName)
        {
        }

        /// <summary>
        /// 清除本检查以前的结果，由各检查重写
        /// </summary>
        public virtual void QingBiao_Reset()
        {
        }
        #endregion

        #region 标段、投标单位与工程
        /// <summary>
        /// 开标的投标单位（DanWeiGuid, DanWeiName）
        /// </summary>
        public DataView SelectPassRecord(string BiaoDuanGuid)
        {
            // Runs the same query as GetAllCanYuChuBuPSDanWei, which is every bidder recorded at
            // opening, with no status filter.
            return GetAllCanYuChuBuPSDanWei(BiaoDuanGuid);
        }

        /// <summary>
        /// 所有参与初步评审的投标单位（DanWeiGuid, DanWeiName）
        /// </summary>
        public DataView GetAllCanYuChuBuPSDanWei(string BiaoDuanGuid)
        {
            return Select("SELECT DanWeiGuid,DanWeiName FROM PingBiao_KaiBiaoTouBiao WHERE BiaoDuanGuid=@BiaoDuanGuid ORDER BY DanWeiGuid",
                "BiaoDuanGuid", BiaoDuanGuid);
        }

        /// <summary>
        /// 单位的单位工程（DanWeiGCNo, DanWeiGCName, Parent_No）；DanWeiGuid为"ZB001"时取招标方的
        /// </summary>
        public DataView SelectDWGC(string BiaoDuanGuid, string DanWeiGuid)
        {
            return SelectGC(BiaoDuanGuid, DanWeiGuid, "2");
        }

        /// <summary>
        /// 招标方的某级工程：GCType "1"为单项工程，"2"为单位工程
        /// </summary>
        public DataView SelectZhaoBiaoDWGC(string BiaoDuanGuid, string GCType)
        {
            // Passes ZhaoBiaoDanWeiGuid, so SelectZhaoBiaoDWGC(g, "2") returns the same rows as
            // SelectDWGC(g, "ZB001").
            return SelectGC(BiaoDuanGuid, ZhaoBiaoDanWeiGuid, GCType);
        }

        /// <summary>
        /// 单位的单项工程（DanWeiGCNo, DanWeiGCName）
        /// </summary>
        public DataView SelectDXGC(string BiaoDuanGuid, string DanWeiGuid)
        {
            return SelectGC(BiaoDuanGuid, DanWeiGuid, "1");
        }

        private DataView SelectGC(string BiaoDuanGuid, string DanWeiGuid, string GCType)
        {
            // All three values are bound as string parameters, and rows come sorted by DanWeiGCNo.
            return Select("SELECT DanWeiGCNo,DanWeiGCName,Parent_No FROM PingBiao_DanWeiGC WHERE BiaoDuanGuid=@BiaoDuanGuid AND DanWeiGuid=@DanWeiGuid AND GCType=@GCType ORDER BY DanWeiGCNo",
                "BiaoDuanGuid", BiaoDuanGuid, "DanWeiGuid", DanWeiGuid, "GCType", GCType);
        }

        /// <summary>
        /// 标段材料的地区价格：单位工程号 → 材料编号 → 该价格行的各列
        /// </summary>
        public Dictionary<string, Dictionary<string, Hashtable>> Load_ResourceCaiLiaoPrice(string BiaoDuanGuid)
        {
            // Builds gcNo → Clbh → a Hashtable of every column of the price row. For rows
            // (01,C01), (01,C02), (02,C01) the result is {01: {C01, C02}, 02: {C01}}. A Clbh
            // repeated within one unit project keeps whichever row comes last, and the query has
            // no ORDER BY.
            Dictionary<string, Dictionary<string, Hashtable>> prices = new Dictionary<string, Dictionary<string, Hashtable>>();
            DataView dv = Select("SELECT * FROM PingBiao_ZB_CaiLiaoPrice WHERE BiaoDuanGuid=@BiaoDuanGuid", "BiaoDuanGuid", BiaoDuanGuid);
            foreach (DataRowView row in dv)
            {
                string gcNo = row["DanWeiGCNo"].ToString();
                if (!prices.ContainsKey(gcNo))
                    prices.Add(gcNo, new Dictionary<string, Hashtable>());
                // Column keys ignore case, so price["Dj"] and price["dj"] find the same value,
                // whatever case the provider reports the names in.
                Hashtable price = new Hashtable(StringComparer.OrdinalIgnoreCase);
                foreach (DataColumn col in dv.Table.Columns)
                    price[col.ColumnName] = row[col.ColumnName];
                prices[gcNo][row["Clbh"].ToString()] = price;
            }
            return prices;
        }
        #endregion

        #region 数据访问
        public bool IsOracle()
        {
            // Relies on the factory's ToString giving its full type name, as Object.ToString does;
            // with the Npgsql factory this is false.
            return Db.DbProviderFactory.ToString() == "System.Data.OracleClient.OracleClientFactory";
        }

        public DataView ExecuteDataView(string sql)
        {
            // The sql goes to the database as given, with no parameters.
            return Db.ExecuteDataView(Db.GetSqlStringCommand(sql));
        }

        public int ExecuteNonQuery(string sql)
        {
            // Each call opens its own connection and runs without a transaction, so each statement
            // commits on its own. The result is the affected-row count.
            using (DbConnection connection = OpenConnection())
            using (DbCommand command = Db.GetSqlStringCommand(sql))
            {
                command.Connection = connection;
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 首行首列的文本，没有结果或为空值时返回""
        /// </summary>
        public string ExecuteToString(string sql)
        {
            using (DbConnection connection = OpenConnection())
            using (DbCommand command = Db.GetSqlStringCommand(sql))
            {
                command.Connection = connection;
                object value = command.ExecuteScalar();
                return value == null || value == DBNull.Value ? "" : value.ToString();
            }
        }

        /// <summary>
        /// 按fieldList的列取tableName的空表，供逐行添加检查结果
        /// </summary>
        public DataTable BeginInsert(string tableName, string fieldList)
        {
            // WHERE 1=0 returns no rows but still carries the column schema, so the table gets
            // fieldList's columns with their database types. Naming it tableName lets a caller
            // pass table.TableName on to ExecDBSaveTable_SqlBulkCopy.
            DataTable table = ExecuteDataView("SELECT " + fieldList + " FROM " + tableName + " WHERE 1=0").Table;
            table.TableName = tableName;
            return table;
        }

        /// <summary>
        /// 把表中的行按fieldList的列写入tableName，每batchSize行一个事务
        /// </summary>
        public void ExecDBSaveTable_SqlBulkCopy(DataTable dt, string tableName, int batchSize, string fieldList)
        {
            // A null or empty table returns before any connection is opened.
            if (dt == null || dt.Rows.Count == 0)
                return;
            // fieldList is split as written, so names must have no spaces around the commas.
            // "XH,ErrorType" gives INSERT INTO t (XH,ErrorType) VALUES (@XH,@ErrorType), and each
            // name must also be a column of dt.
            string[] fields = fieldList.Split(',');
            string sql = "INSERT INTO " + tableName + " (" + fieldList + ") VALUES (@" + string.Join(",@", fields) + ")";
            using (DbConnection connection = OpenConnection())
            {
                // batchSize must be positive. With 250 rows and batchSize 100 the batches are rows
                // 0–99, 100–199 and 200–249, each in its own transaction.
                for (int start = 0; start < dt.Rows.Count; start += batchSize)
                {
                    // If a row fails, the transaction is disposed without Commit and only this
                    // batch rolls back; batches committed before it stay in the table.
                    using (DbTransaction transaction = connection.BeginTransaction())
                    {
                        for (int i = start; i < Math.Min(start + batchSize, dt.Rows.Count); i++)
                        {
                            using (DbCommand command = Db.GetSqlStringCommand(sql))
                            {
                                command.Connection = connection;
                                command.Transaction = transaction;
                                foreach (string field in fields)
                                {
                                    DbParameter parameter = command.CreateParameter();
                                    parameter.ParameterName = field;
                                    parameter.Value = dt.Rows[i][field];
                                    command.Parameters.Add(parameter);
                                }
                                command.ExecuteNonQuery();
                            }
                        }
                        transaction.Commit();
                    }
                }
            }
        }

        private DataView Select(string sql, params string[] nameValues)
        {
            DbCommand command = Db.GetSqlStringCommand(sql);
            // nameValues alternates parameter name and value, so its length must be even; every
            // value is bound as DbType.String.
            for (int i = 0; i < nameValues.Length; i += 2)
                Db.AddInParameter(command, nameValues[i], DbType.String, nameValues[i + 1]);
            return Db.ExecuteDataView(command);
        }

        private DbConnection OpenConnection()
        {
            // Each call creates a new connection that the caller must dispose; only Conn's
            // connection string is borrowed.
            DbConnection connection = Db.DbProviderFactory.CreateConnection();
            connection.ConnectionString = Conn.ConnectionString;
            connection.Open();
            return connection;
        }
        #endregion

        #region 计时
        public long GetStartTick()
        {
            return Stopwatch.GetTimestamp();
        }

        /// <summary>
        /// 自start起经过的秒数，保留两位小数
        /// </summary>
        public string GetSpanSecond(long start)
        {
            // Ticks become seconds through Stopwatch.Frequency, so a difference of 2.5 × Frequency
            // gives "2.50". The format uses the current culture, so the decimal mark can be a
            // comma.
            return ((Stopwatch.GetTimestamp() - start) / (double)Stopwatch.Frequency).ToString("0.00");
        }
        #endregion
    }
}
