using System;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Linq;
using Alvorio.PingBiao.QingBiao;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Npgsql;

namespace Alvorio.Tests
{
    /// <summary>
    /// Puts a bid section into the test database (started by db/start.sh), runs checks through
    /// QingBiaoFactory as the example does, and reads back what they wrote.
    /// </summary>
    public class QingBiaoDb
    {
        public const string ZB = "ZB001";
        public static readonly string ConnectionString = ConfigurationManager.ConnectionStrings["AlvorioMis_ConnectionString"].ConnectionString;
        public readonly string BiaoDuanGuid = Guid.NewGuid().ToString();
        public readonly Database Db = new Database(ConnectionString, NpgsqlFactory.Instance);

        /// <summary>
        /// A section whose tender (ZB001) and each bidder have unit project "01" under single project "1".
        /// </summary>
        public QingBiaoDb(params string[] bidders)
        {
            foreach (string danWeiGuid in new[] { ZB }.Concat(bidders))
            {
                Insert("PingBiao_DanWeiGC", "DanWeiGuid", danWeiGuid, "DanWeiGCNo", "1", "DanWeiGCName", "单项工程", "GCType", "1");
                Insert("PingBiao_DanWeiGC", "DanWeiGuid", danWeiGuid, "DanWeiGCNo", "01", "DanWeiGCName", "土建", "Parent_No", "1", "GCType", "2");
            }
            foreach (string danWeiGuid in bidders)
                Insert("PingBiao_KaiBiaoTouBiao", "DanWeiGuid", danWeiGuid, "DanWeiName", "单位" + danWeiGuid);
        }

        public QingBiaoFactory Factory(string projectType)
        {
            return new QingBiaoFactory(BiaoDuanGuid, Db, new NpgsqlConnection(ConnectionString), "JS", projectType);
        }

        /// <summary>
        /// Inserts one row of the section: BiaoDuanGuid, then the given column/value pairs.
        /// </summary>
        public void Insert(string table, params object[] columnValues)
        {
            string[] columns = new[] { "BiaoDuanGuid" }.Concat(Enumerable.Range(0, columnValues.Length / 2).Select(i => (string)columnValues[2 * i])).ToArray();
            using (NpgsqlConnection connection = new NpgsqlConnection(ConnectionString))
            using (NpgsqlCommand command = new NpgsqlCommand("INSERT INTO " + table + " (" + string.Join(",", columns) + ") VALUES (@" + string.Join(",@", columns) + ")", connection))
            {
                command.Parameters.AddWithValue("BiaoDuanGuid", BiaoDuanGuid);
                for (int i = 0; i < columnValues.Length; i += 2)
                    command.Parameters.AddWithValue((string)columnValues[i], columnValues[i + 1] ?? DBNull.Value);
                connection.Open();
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The section's rows of a table, in the given order.
        /// </summary>
        public DataRow[] Rows(string table, string orderBy)
        {
            DbCommand command = Db.GetSqlStringCommand("SELECT * FROM " + table + " WHERE BiaoDuanGuid=@BiaoDuanGuid ORDER BY " + orderBy);
            Db.AddInParameter(command, "BiaoDuanGuid", DbType.String, BiaoDuanGuid);
            return Db.ExecuteDataView(command).Table.Select();
        }
    }
}
