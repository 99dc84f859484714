// Stand-in for the Oracle client (Oracle.ManagedDataAccess.Client): there is no Oracle server or
// net48 Oracle client here. The members that the parts call hand their work to Npgsql: the
// descriptor's HOST, PORT and sid name a PostgreSQL server and database, User Id and Password the
// login; an owner prefix such as HG.TABLE is a PostgreSQL schema, and :name parameters bind as in
// Oracle. See README, "Stand-ins".
using System;
using System.Data;
using System.Text.RegularExpressions;
using Npgsql;

namespace Oracle.ManagedDataAccess.Client
{
    public sealed class OracleConnection : IDisposable
    {
        internal NpgsqlConnection m_connection = new NpgsqlConnection();

        public OracleConnection()
        {
        }

        public OracleConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        /// <summary>
        /// An Oracle connection string: Data Source=(DESCRIPTION=...(HOST=h)(PORT=p)...(SID=s)...);
        /// User Id=u;Password=w.
        /// </summary>
        public string ConnectionString
        {
            set { m_connection.ConnectionString = ToPostgreSql(value); }
        }

        internal static string ToPostgreSql(string oracle)
        {
            NpgsqlConnectionStringBuilder pg = new NpgsqlConnectionStringBuilder();
            int port;
            pg.Host = Descriptor(oracle, "HOST");
            // A descriptor without a usable host or port fails when the connection opens, as
            // Oracle's does, not here.
            if (int.TryParse(Descriptor(oracle, "PORT"), out port))
            {
                pg.Port = port;
            }
            pg.Database = Descriptor(oracle, "SID");
            pg.Username = Setting(oracle, "User Id");
            pg.Password = Setting(oracle, "Password");
            return pg.ConnectionString;
        }

        private static string Descriptor(string text, string name)
        {
            Match m = Regex.Match(text, @"\(\s*" + name + @"\s*=\s*([^)\s]*)\s*\)", RegexOptions.IgnoreCase);
            return m.Success ? m.Groups[1].Value : null;
        }

        private static string Setting(string text, string name)
        {
            Match m = Regex.Match(text, @"(^|;)\s*" + name + @"\s*=\s*([^;]*)", RegexOptions.IgnoreCase);
            return m.Success ? m.Groups[2].Value.Trim() : null;
        }

        public void Open()
        {
            m_connection.Open();
        }

        public void Close()
        {
            m_connection.Close();
        }

        public OracleTransaction BeginTransaction()
        {
            return new OracleTransaction(m_connection.BeginTransaction());
        }

        public void Dispose()
        {
            m_connection.Dispose();
        }
    }

    public sealed class OracleTransaction
    {
        internal readonly NpgsqlTransaction m_transaction;

        internal OracleTransaction(NpgsqlTransaction transaction)
        {
            m_transaction = transaction;
        }

        public void Commit()
        {
            m_transaction.Commit();
        }

        public void Rollback()
        {
            m_transaction.Rollback();
        }
    }

    public sealed class OracleParameter
    {
        public OracleParameter(string parameterName, object obj)
        {
            ParameterName = parameterName;
            Value = obj;
        }

        public string ParameterName { get; private set; }
        public object Value { get; private set; }
    }

    public sealed class OracleParameterCollection
    {
        internal readonly NpgsqlParameterCollection m_parameters;

        internal OracleParameterCollection(NpgsqlParameterCollection parameters)
        {
            m_parameters = parameters;
        }

        public OracleParameter Add(OracleParameter parameter)
        {
            m_parameters.AddWithValue(parameter.ParameterName, parameter.Value ?? DBNull.Value);
            return parameter;
        }
    }

    public sealed class OracleCommand
    {
        internal readonly NpgsqlCommand m_command;

        public OracleCommand(string cmdText, OracleConnection conn)
        {
            m_command = new NpgsqlCommand(cmdText, conn == null ? null : conn.m_connection);
            Parameters = new OracleParameterCollection(m_command.Parameters);
        }

        public string CommandText
        {
            get { return m_command.CommandText; }
            set { m_command.CommandText = value; }
        }

        public OracleTransaction Transaction
        {
            set { m_command.Transaction = value == null ? null : value.m_transaction; }
        }

        public OracleParameterCollection Parameters { get; private set; }

        public int ExecuteNonQuery()
        {
            return m_command.ExecuteNonQuery();
        }
    }

    /// <summary>
    /// Fills a table from a select; with a connection string it opens and closes its own
    /// connection.
    /// </summary>
    public sealed class OracleDataAdapter
    {
        private readonly NpgsqlDataAdapter m_adapter;

        public OracleDataAdapter(string selectCommandText, OracleConnection selectConnection)
        {
            SelectCommand = new OracleCommand(selectCommandText, selectConnection);
            m_adapter = new NpgsqlDataAdapter(SelectCommand.m_command);
        }

        public OracleDataAdapter(string selectCommandText, string selectConnectionString)
            : this(selectCommandText, new OracleConnection(selectConnectionString))
        {
        }

        public OracleCommand SelectCommand { get; private set; }

        public int Fill(DataTable dataTable)
        {
            return m_adapter.Fill(dataTable);
        }
    }
}
