// Stand-in of the Oracle client (Oracle.ManagedDataAccess.Client), not the real ODP.NET: only the members
// that RefOra calls, handing the work on to Mono.Data.Sqlite over a SQLite file. The connection string is
// "Data Source=<SQLite file>;User Id=<user>;Password=<pwd>"; the file is attached under the User Id, so the
// user's own schema (SELRAVEX.PMONTAGE) resolves as in Oracle. SQLite has no users: the password is not checked.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace Oracle.ManagedDataAccess.Client
{
    public class OracleConnection : IDisposable
    {
        private readonly SqliteConnection _connection = new SqliteConnection("Data Source=:memory:");
        private readonly string _file;
        private readonly string _user;

        public OracleConnection(string connectionString)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = connectionString;
            _file = (string)builder["Data Source"];
            _user = (string)builder["User Id"];
        }

        /// <summary>
        /// Fails as a failed login does when the database file is missing.
        /// </summary>
        public void Open()
        {
            if (!File.Exists(_file))
            {
                throw new InvalidOperationException("Database not found: " + _file);
            }
            _connection.Open();
            SqliteCommand attach = _connection.CreateCommand();
            attach.CommandText = "ATTACH DATABASE :file AS \"" + _user.Replace("\"", "\"\"") + "\"";
            attach.Parameters.AddWithValue("file", _file);
            attach.ExecuteNonQuery();
        }

        public void Close()
        {
            _connection.Close();
        }

        public void Dispose()
        {
            _connection.Dispose();
        }

        public OracleCommand CreateCommand()
        {
            return new OracleCommand(_connection);
        }
    }

    public class OracleParameter
    {
        public OracleParameter(string parameterName, object obj)
        {
            ParameterName = parameterName;
            Value = obj;
        }

        public string ParameterName { get; private set; }

        public object Value { get; private set; }
    }

    public class OracleCommand
    {
        // Oracle's outer-join marker: "P.X = A.X (+)" keeps the rows of P that have no row in A.
        private static readonly Regex OuterJoin = new Regex(@"(\w+\.\w+\s*=\s*(\w+)\.\w+)\s*\(\+\)");

        private readonly SqliteConnection _connection;

        internal OracleCommand(SqliteConnection connection)
        {
            _connection = connection;
            Parameters = new List<OracleParameter>();
        }

        /// <summary>
        /// Parameters are always bound by their names, which gives the same result as Oracle's binding by
        /// position wherever a command has one parameter or names them in order.
        /// </summary>
        public bool BindByName { get; set; }

        public string CommandText { get; set; }

        public List<OracleParameter> Parameters { get; private set; }

        public int ExecuteNonQuery()
        {
            using (SqliteCommand command = create())
            {
                return command.ExecuteNonQuery();
            }
        }

        public OracleDataReader ExecuteReader()
        {
            return new OracleDataReader(create().ExecuteReader());
        }

        private SqliteCommand create()
        {
            SqliteCommand command = _connection.CreateCommand();
            command.CommandText = toSqlite(CommandText);
            foreach (OracleParameter p in Parameters)
            {
                command.Parameters.AddWithValue(p.ParameterName, p.Value);
            }
            return command;
        }

        /// <summary>
        /// Rewrites each "a.x = b.y (+)" condition as a LEFT JOIN: table b leaves the FROM list and is joined
        /// after it on that condition, whose place in WHERE is taken by 1=1.
        /// </summary>
        private static string toSqlite(string sql)
        {
            for (Match m = OuterJoin.Match(sql); m.Success; m = OuterJoin.Match(sql))
            {
                sql = sql.Remove(m.Index, m.Length).Insert(m.Index, "1=1");
                Match table = new Regex(@"\s*,\s*([\w.]+)\s+" + m.Groups[2].Value + @"\b").Match(sql);
                sql = sql.Remove(table.Index, table.Length);
                int where = topLevelWhere(sql);
                sql = sql.Insert(where, " LEFT JOIN " + table.Groups[1].Value + " " + m.Groups[2].Value + " ON " + m.Groups[1].Value + " ");
            }
            return sql;
        }

        private static int topLevelWhere(string sql)
        {
            int depth = 0;
            for (int i = 0; i < sql.Length; i++)
            {
                if (sql[i] == '(') depth++;
                if (sql[i] == ')') depth--;
                if (depth == 0 && char.IsWhiteSpace(sql[i]) && string.Compare(sql, i + 1, "WHERE ", 0, 6, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return i;
                }
            }
            return sql.Length;
        }
    }

    public class OracleDataReader
    {
        private readonly SqliteDataReader _reader;

        internal OracleDataReader(SqliteDataReader reader)
        {
            _reader = reader;
        }

        public bool Read()
        {
            return _reader.Read();
        }

        public bool IsDBNull(int i)
        {
            return _reader.IsDBNull(i);
        }

        public int GetOrdinal(string name)
        {
            return _reader.GetOrdinal(name);
        }

        public object GetValue(int i)
        {
            return _reader.GetValue(i);
        }

        public void Close()
        {
            _reader.Close();
        }
    }
}
