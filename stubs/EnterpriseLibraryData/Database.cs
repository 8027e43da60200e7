// Stand-in for Enterprise Library Data's Database, which NuGet does not serve here: only the
// members the bid-evaluation checks call, each doing its work over ADO.NET's DbProviderFactory.
using System.Data;
using System.Data.Common;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    /// <summary>
    /// In this stub Database is a concrete class built directly from a connection string and a
    /// provider factory; in Enterprise Library it is abstract and used through a subclass such as
    /// GenericDatabase.
    /// </summary>
    public class Database
    {
        private readonly string connectionString;

        public Database(string connectionString, DbProviderFactory dbProviderFactory)
        {
            this.connectionString = connectionString;
            DbProviderFactory = dbProviderFactory;
        }

        public DbProviderFactory DbProviderFactory { get; private set; }

        public DbCommand GetSqlStringCommand(string query)
        {
            DbCommand command = DbProviderFactory.CreateCommand();
            command.CommandType = CommandType.Text;
            command.CommandText = query;
            return command;
        }

        public void AddInParameter(DbCommand command, string name, DbType dbType, object value)
        {
            DbParameter parameter = DbProviderFactory.CreateParameter();
            parameter.ParameterName = name;
            parameter.DbType = dbType;
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = value ?? System.DBNull.Value;
            command.Parameters.Add(parameter);
        }

        /// <summary>
        /// Opens a connection of its own for the command; disposing the reader closes it.
        /// </summary>
        public IDataReader ExecuteReader(DbCommand command)
        {
            DbConnection connection = OpenConnection();
            try
            {
                command.Connection = connection;
                return command.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch
            {
                connection.Dispose();
                throw;
            }
        }

        public DataView ExecuteDataView(DbCommand command)
        {
            using (DbConnection connection = OpenConnection())
            {
                command.Connection = connection;
                DataTable table = new DataTable();
                using (DbDataReader reader = command.ExecuteReader())
                    table.Load(reader);
                return table.DefaultView;
            }
        }

        private DbConnection OpenConnection()
        {
            DbConnection connection = DbProviderFactory.CreateConnection();
            connection.ConnectionString = connectionString;
            connection.Open();
            return connection;
        }
    }
}
