// Not part of the Oracle managed client: the stand-in for the database server behind this
// stand-in client. A test or the example loads here the tables a procedure or query answers with,
// and the values its output parameters get, and reads back every command that was run.
//
// A command's key is its procedure name or SQL text. Its answer is what was loaded under the same
// key (case ignored), else under the longest loaded key its text holds, else nothing: empty
// results, DBNull outputs, 0 from a non-query. The tables come back as result sets in load order,
// and fill a procedure's ref-cursor output parameters in the same order.
using System;
using System.Collections.Generic;
using System.Data;

namespace Oracle.ManagedDataAccess.Client
{
    public static class OracleStandIn
    {
        private static readonly object _lock = new object();
        private static readonly Dictionary<string, DataTable[]> _tables = new Dictionary<string, DataTable[]>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<string, Dictionary<string, object>> _outputs = new Dictionary<string, Dictionary<string, object>>(StringComparer.OrdinalIgnoreCase);
        private static readonly List<OracleRun> _runs = new List<OracleRun>();

        /// <summary>Loads the tables that a procedure name, or SQL text holding the fragment, answers with.</summary>
        public static void Load(string procedureOrSql, params DataTable[] tables)
        {
            lock (_lock) _tables[procedureOrSql.Trim()] = tables;
        }

        /// <summary>Loads the value that an output parameter of the procedure or SQL gets when it runs.</summary>
        public static void LoadOutput(string procedureOrSql, string parameterName, object value)
        {
            lock (_lock)
            {
                Dictionary<string, object> values;
                if (!_outputs.TryGetValue(procedureOrSql.Trim(), out values))
                    _outputs[procedureOrSql.Trim()] = values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                values[parameterName] = value;
            }
        }

        /// <summary>Every command run so far, in order, with COMMIT and ROLLBACK of transactions.</summary>
        public static IList<OracleRun> Runs
        {
            get { lock (_lock) return _runs.ToArray(); }
        }

        /// <summary>Forgets the loaded tables and outputs and the commands run.</summary>
        public static void Clear()
        {
            lock (_lock)
            {
                _tables.Clear();
                _outputs.Clear();
                _runs.Clear();
            }
        }

        internal static void Record(string commandText, CommandType commandType, OracleParameter[] parameters)
        {
            lock (_lock) _runs.Add(new OracleRun(commandText, commandType, parameters));
        }

        internal static List<DataTable> TablesFor(string commandText)
        {
            List<DataTable> copies = new List<DataTable>();
            lock (_lock)
            {
                DataTable[] tables = Find(_tables, commandText);
                if (tables != null)
                    foreach (DataTable table in tables) copies.Add(table.Copy());
            }
            return copies;
        }

        // Output parameters other than ref cursors get the loaded value; a pure output with none
        // loaded gets DBNull, as from a procedure that leaves it unset.
        internal static void SetOutputs(string commandText, OracleParameterCollection parameters)
        {
            lock (_lock)
            {
                Dictionary<string, object> values = Find(_outputs, commandText);
                foreach (OracleParameter parameter in parameters)
                {
                    if (parameter.Direction == ParameterDirection.Input || parameter.OracleDbType == OracleDbType.RefCursor)
                        continue;
                    object value;
                    if (values != null && values.TryGetValue(parameter.ParameterName, out value))
                        parameter.Value = value;
                    else if (parameter.Direction != ParameterDirection.InputOutput)
                        parameter.Value = DBNull.Value;
                }
            }
        }

        private static T Find<T>(Dictionary<string, T> loaded, string commandText) where T : class
        {
            string text = (commandText ?? "").Trim();
            T found;
            if (loaded.TryGetValue(text, out found))
                return found;
            string best = null;
            foreach (string key in loaded.Keys)
            {
                if (key.Length > 0 && text.IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0 && (best == null || key.Length > best.Length))
                    best = key;
            }
            return best == null ? null : loaded[best];
        }
    }

    /// <summary>One command as the stand-in server received it: text, type and parameter copies.</summary>
    public sealed class OracleRun
    {
        internal OracleRun(string commandText, CommandType commandType, OracleParameter[] parameters)
        {
            CommandText = commandText;
            CommandType = commandType;
            Parameters = parameters;
        }

        public string CommandText { get; private set; }

        public CommandType CommandType { get; private set; }

        public IList<OracleParameter> Parameters { get; private set; }

        /// <summary>The value the named parameter had when the command ran.</summary>
        public object this[string parameterName]
        {
            get
            {
                foreach (OracleParameter parameter in Parameters)
                    if (string.Equals(parameter.ParameterName, parameterName, StringComparison.OrdinalIgnoreCase))
                        return parameter.Value;
                throw new KeyNotFoundException(parameterName);
            }
        }
    }
}
