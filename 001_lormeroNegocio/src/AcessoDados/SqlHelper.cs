/*
 * Runs stored procedures and SQL commands through MySqlConnector, opening a new connection for
 * each call. Every public method goes through Executar. For a stored procedure, Executar gets the
 * parameter list from Parametros, which derives it once per connection string and procedure and
 * then caches it. Atribuir then fills clones of that list with the caller's values, by position or
 * by SqlParameter name, and sends any parameter left out as NULL.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using MySqlConnector;

namespace lormero.AcessoDados
{
    /// <summary>
    /// Executa procedures e comandos no banco (MariaDB, pelo MySqlConnector), com as regras de
    /// chamada do SQL Server: parâmetro sem valor vai como NULL, null vai como DBNull.
    /// </summary>
    public sealed class SqlHelper
    {
        /// <summary>
        /// Shared by all threads and guarded by a lock on itself. Keyed by connection string and
        /// procedure name, so the same procedure on two servers is derived separately.
        /// </summary>
        private static readonly Dictionary<string, MySqlParameter[]> v_parametros = new Dictionary<string, MySqlParameter[]>();

        private SqlHelper() { }

        /// <summary>
        /// Values fill the parameters in declaration order. For a procedure (a, b, c) called with 7
        /// and null, a gets 7, b gets an explicit NULL, and c, not given, also gets NULL.
        /// </summary>
        public static DataSet ExecuteDataset(string connectionString, string spName, params object[] parameterValues)
        {
            return Executar(connectionString, CommandType.StoredProcedure, spName, parameterValues, c => Preencher(c));
        }

        public static int ExecuteNonQuery(string connectionString, string spName, params object[] parameterValues)
        {
            return Executar(connectionString, CommandType.StoredProcedure, spName, parameterValues, c => c.ExecuteNonQuery());
        }

        /// <summary>
        /// The SqlParameter array is passed on as object[]. Only StoredProcedure commands get
        /// parameters attached, so with other command types the text runs as it is.
        /// </summary>
        public static DataSet ExecuteDataset(string connectionString, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            return Executar(connectionString, commandType, commandText, commandParameters, c => Preencher(c));
        }

        public static int ExecuteNonQuery(string connectionString, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            return Executar(connectionString, commandType, commandText, commandParameters, c => c.ExecuteNonQuery());
        }

        public static object ExecuteScalar(string connectionString, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            return Executar(connectionString, commandType, commandText, commandParameters, c => c.ExecuteScalar());
        }

        /// <summary>
        /// The adapter adds one table per result set, so a procedure with two SELECTs yields two
        /// tables.
        /// </summary>
        private static DataSet Preencher(MySqlCommand cmd)
        {
            DataSet ds = new DataSet();
            new MySqlDataAdapter(cmd).Fill(ds);
            return ds;
        }

        /// <summary>
        /// The delegate runs inside the using block, so the DataSet, count or scalar is produced
        /// while the connection is still open.
        /// </summary>
        private static T Executar<T>(string connectionString, CommandType commandType, string commandText, object[] valores, Func<MySqlCommand, T> executar)
        {
            using (MySqlConnection cn = new MySqlConnection(connectionString))
            {
                cn.Open();
                MySqlCommand cmd = new MySqlCommand(commandText, cn);
                cmd.CommandType = commandType;
                if (commandType == CommandType.StoredProcedure)
                    Atribuir(cmd, connectionString, valores ?? new object[0]);
                return executar(cmd);
            }
        }

        /// <summary>
        /// Preenche os parâmetros da procedure: valores por posição, SqlParameter pelo nome.
        /// </summary>
        private static void Atribuir(MySqlCommand cmd, string connectionString, object[] valores)
        {
            foreach (MySqlParameter p in Parametros(cmd, connectionString))
            {
                MySqlParameter novo = (MySqlParameter)((ICloneable)p).Clone();
                novo.Value = DBNull.Value;
                cmd.Parameters.Add(novo);
            }

            for (int i = 0; i < valores.Length; i++)
            {
                SqlParameter sp = valores[i] as SqlParameter;
                // A SqlParameter is matched by name with leading @ removed, so @b fills b. A plain
                // value fills the parameter at its own position, and values beyond the parameter
                // count are dropped.
                if (sp != null)
                    cmd.Parameters[sp.ParameterName.TrimStart('@')].Value = sp.Value ?? DBNull.Value;
                else if (i < cmd.Parameters.Count)
                    cmd.Parameters[i].Value = valores[i] ?? DBNull.Value;
            }
        }

        private static MySqlParameter[] Parametros(MySqlCommand cmd, string connectionString)
        {
            string chave = connectionString + ":" + cmd.CommandText;
            MySqlParameter[] parametros;
            lock (v_parametros)
            {
                if (!v_parametros.TryGetValue(chave, out parametros))
                {
                    // Derivation fills cmd.Parameters from server metadata. The parameters are
                    // copied out and cleared so that Atribuir can add fresh clones to this same
                    // command.
                    MySqlCommandBuilder.DeriveParameters(cmd);
                    parametros = new MySqlParameter[cmd.Parameters.Count];
                    cmd.Parameters.CopyTo(parametros, 0);
                    cmd.Parameters.Clear();
                    v_parametros[chave] = parametros;
                }
            }
            return parametros;
        }
    }
}
