// Stand-in for Oracle.ManagedDataAccess.Client.OracleDataAdapter of the Oracle managed client: the
// framework's DbDataAdapter over OracleCommand, so Fill reads what the command answers.
using System.Data.Common;

namespace Oracle.ManagedDataAccess.Client
{
    public sealed class OracleDataAdapter : DbDataAdapter
    {
        public OracleDataAdapter() { }

        public OracleDataAdapter(OracleCommand selectCommand) { SelectCommand = selectCommand; }

        public OracleDataAdapter(string selectCommandText, OracleConnection selectConnection)
        {
            SelectCommand = new OracleCommand(selectCommandText, selectConnection);
        }

        public OracleDataAdapter(string selectCommandText, string selectConnectionString)
        {
            SelectCommand = new OracleCommand(selectCommandText, new OracleConnection(selectConnectionString));
        }

        public new OracleCommand SelectCommand
        {
            get { return (OracleCommand)base.SelectCommand; }
            set { base.SelectCommand = value; }
        }
    }
}
