// Stand-in for Microsoft.Practices.EnterpriseLibrary.Data.Database of Enterprise Library Data:
// the members the parts call, doing the ADO.NET work over the DbProviderFactory it is given. Each
// run opens a connection of its own (or uses the given transaction's) as the library does.
using System;
using System.Data;
using System.Data.Common;
using System.Threading.Tasks;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public abstract class Database
    {
        private readonly string _connectionString;
        private readonly DbProviderFactory _dbProviderFactory;

        protected Database(string connectionString, DbProviderFactory dbProviderFactory)
        {
            if (string.IsNullOrEmpty(connectionString)) throw new ArgumentException("The value can not be an empty string.", "connectionString");
            if (dbProviderFactory == null) throw new ArgumentNullException("dbProviderFactory");
            _connectionString = connectionString;
            _dbProviderFactory = dbProviderFactory;
        }

        public string ConnectionString { get { return _connectionString; } }

        public DbProviderFactory DbProviderFactory { get { return _dbProviderFactory; } }

        public virtual DbConnection CreateConnection()
        {
            DbConnection connection = _dbProviderFactory.CreateConnection();
            connection.ConnectionString = _connectionString;
            return connection;
        }

        public virtual DbCommand GetSqlStringCommand(string query)
        {
            if (string.IsNullOrEmpty(query)) throw new ArgumentException("The value can not be an empty string.", "query");
            return CreateCommandByCommandType(CommandType.Text, query);
        }

        public virtual DbCommand GetStoredProcCommand(string storedProcedureName)
        {
            if (string.IsNullOrEmpty(storedProcedureName)) throw new ArgumentException("The value can not be an empty string.", "storedProcedureName");
            return CreateCommandByCommandType(CommandType.StoredProcedure, storedProcedureName);
        }

        public virtual string BuildParameterName(string name) { return name; }

        public void AddInParameter(DbCommand command, string name, DbType dbType)
        {
            AddParameter(command, name, dbType, 0, ParameterDirection.Input, null);
        }

        public void AddInParameter(DbCommand command, string name, DbType dbType, object value)
        {
            AddParameter(command, name, dbType, 0, ParameterDirection.Input, value);
        }

        public void AddOutParameter(DbCommand command, string name, DbType dbType, int size)
        {
            AddParameter(command, name, dbType, size, ParameterDirection.Output, DBNull.Value);
        }

        public virtual object GetParameterValue(DbCommand command, string name)
        {
            if (command == null) throw new ArgumentNullException("command");
            return command.Parameters[BuildParameterName(name)].Value;
        }

        public virtual DataSet ExecuteDataSet(DbCommand command)
        {
            DataSet dataSet = new DataSet();
            dataSet.Locale = System.Globalization.CultureInfo.InvariantCulture;
            using (DbConnection connection = OpenConnection())
            {
                command.Connection = connection;
                Fill(command, dataSet);
            }
            return dataSet;
        }

        public virtual DataSet ExecuteDataSet(DbCommand command, DbTransaction transaction)
        {
            DataSet dataSet = new DataSet();
            dataSet.Locale = System.Globalization.CultureInfo.InvariantCulture;
            PrepareCommand(command, transaction);
            Fill(command, dataSet);
            return dataSet;
        }

        public virtual int ExecuteNonQuery(DbCommand command)
        {
            using (DbConnection connection = OpenConnection())
            {
                command.Connection = connection;
                return command.ExecuteNonQuery();
            }
        }

        public virtual int ExecuteNonQuery(DbCommand command, DbTransaction transaction)
        {
            PrepareCommand(command, transaction);
            return command.ExecuteNonQuery();
        }

        public virtual object ExecuteScalar(DbCommand command)
        {
            using (DbConnection connection = OpenConnection())
            {
                command.Connection = connection;
                return command.ExecuteScalar();
            }
        }

        public virtual object ExecuteScalar(DbCommand command, DbTransaction transaction)
        {
            PrepareCommand(command, transaction);
            return command.ExecuteScalar();
        }

        /// <summary>The reader closes its connection when it is closed or disposed.</summary>
        public virtual IDataReader ExecuteReader(DbCommand command)
        {
            DbConnection connection = OpenConnection();
            try
            {
                command.Connection = connection;
                return new RefCountingDataReader(command.ExecuteReader(), connection);
            }
            catch
            {
                connection.Close();
                throw;
            }
        }

        public virtual IDataReader ExecuteReader(DbCommand command, DbTransaction transaction)
        {
            PrepareCommand(command, transaction);
            return new RefCountingDataReader(command.ExecuteReader(), null);
        }

        /// <summary>Ends an asynchronous non-query, given as the Task that ran it.</summary>
        public virtual int EndExecuteNonQuery(IAsyncResult asyncResult)
        {
            // The result must be a Task<int>, or the cast throws. Enterprise Library instead ends
            // the IAsyncResult that its own BeginExecuteNonQuery returned.
            return ((Task<int>)asyncResult).GetAwaiter().GetResult();
        }

        private DbCommand CreateCommandByCommandType(CommandType commandType, string commandText)
        {
            DbCommand command = _dbProviderFactory.CreateCommand();
            command.CommandType = commandType;
            command.CommandText = commandText;
            return command;
        }

        private void AddParameter(DbCommand command, string name, DbType dbType, int size, ParameterDirection direction, object value)
        {
            if (command == null) throw new ArgumentNullException("command");
            DbParameter parameter = _dbProviderFactory.CreateParameter();
            parameter.ParameterName = BuildParameterName(name);
            parameter.DbType = dbType;
            parameter.Size = size;
            parameter.Value = value ?? DBNull.Value;
            parameter.Direction = direction;
            command.Parameters.Add(parameter);
        }

        /// <summary>
        /// This always opens a fresh connection, whereas Enterprise Library reuses the connection
        /// it has already opened for this database inside an ambient TransactionScope.
        /// </summary>
        private DbConnection OpenConnection()
        {
            DbConnection connection = CreateConnection();
            connection.Open();
            return connection;
        }

        private static void PrepareCommand(DbCommand command, DbTransaction transaction)
        {
            if (command == null) throw new ArgumentNullException("command");
            if (transaction == null) throw new ArgumentNullException("transaction");
            command.Connection = transaction.Connection;
            command.Transaction = transaction;
        }

        private void Fill(DbCommand command, DataSet dataSet)
        {
            using (DbDataAdapter adapter = _dbProviderFactory.CreateDataAdapter())
            {
                adapter.SelectCommand = command;
                adapter.Fill(dataSet);
            }
        }
    }
}
