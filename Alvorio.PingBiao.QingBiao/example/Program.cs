/*
 * Reads a PostgreSQL database through an Npgsql-backed Database and a connection string from the
 * config file. It validates every check name first, then resets and runs each named check over the
 * whole section in argument order. Only after all of them have run are five result tables read
 * back for that section and printed, one line per row.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Npgsql;

namespace Alvorio.PingBiao.QingBiao.Example
{
    /// <summary>
    /// Runs the named checks of QingBiaoFactory on one bid section and prints what they wrote.
    /// usage: QingBiaoExample.exe BiaoDuanGuid DQInfo ProjectType Check [Check ...]
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            // A single unknown check name rejects the whole run before any database work; exit
            // code 2 marks a usage error.
            if (args.Length < 4 || !args.Skip(3).All(IsCheck))
            {
                Console.Error.WriteLine("usage: mono QingBiaoExample.exe BiaoDuanGuid DQInfo ProjectType DB_PingBiao_Eval_QingDanAccordCheck [...]");
                return 2;
            }
            string biaoDuanGuid = args[0];
            string connectionString = ConfigurationManager.ConnectionStrings["AlvorioMis_ConnectionString"].ConnectionString;
            Database db = new Database(connectionString, NpgsqlFactory.Instance);
            // conn is never opened here; QingBiaoBase only reads the ConnectionString of its Conn
            // to open connections of its own.
            using (DbConnection conn = new NpgsqlConnection(connectionString))
            {
                QingBiaoFactory factory = new QingBiaoFactory(biaoDuanGuid, db, conn, args[1], args[2]);
                for (int i = 3; i < args.Length; i++)
                {
                    // IsCheck has already shown that the property exists and yields a
                    // QingBiaoBase, so neither the lookup nor the cast fails here.
                    QingBiaoBase check = (QingBiaoBase)typeof(QingBiaoFactory).GetProperty(args[i]).GetValue(factory, null);
                    // Results of an earlier run are cleared before the check runs, and an
                    // Eco.DB_PingBiao_Eval_ExternCheck also gets its own Reset.
                    check.QingBiao_Reset();
                    (check as Eco.DB_PingBiao_Eval_ExternCheck)?.Reset();
                    check.CheckItem(biaoDuanGuid);
                }
            }
            foreach (string table in new[] { "PingBiao_Eval_QingDanAccordCheck", "PingBiao_Eval_MathErrors", "PingBiao_Eval_MeasureAccordCheck",
                "PingBiao_Eval_OtherAccordCheck", "PingBiao_Eval_QuFeiCheck" })
            {
                DbCommand command = db.GetSqlStringCommand("SELECT * FROM " + table + " WHERE BiaoDuanGuid=@BiaoDuanGuid");
                db.AddInParameter(command, "BiaoDuanGuid", DbType.String, biaoDuanGuid);
                DataTable rows = db.ExecuteDataView(command).Table;
                if (rows.Rows.Count == 0)
                    continue;
                Console.WriteLine("== " + table + " (" + rows.Rows.Count + ")");
                foreach (DataRow row in rows.Rows)
                {
                    string line = "";
                    foreach (DataColumn col in rows.Columns)
                        if (col.ColumnName != "rowguid" && col.ColumnName != "biaoduanguid" && row[col] != DBNull.Value && row[col].ToString() != "")
                            line += col.ColumnName + "=" + row[col].ToString().Replace("\r\n", " ") + "; ";
                    Console.WriteLine(line);
                }
            }
            return 0;
        }

        /// <summary>
        /// Whether name is one of the checks QingBiaoFactory hands out.
        /// </summary>
        static bool IsCheck(string name)
        {
            PropertyInfo property = typeof(QingBiaoFactory).GetProperty(name);
            return property != null && typeof(QingBiaoBase).IsAssignableFrom(property.PropertyType);
        }
    }
}
