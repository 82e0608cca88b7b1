/*
 * Declares part of a partial class with an empty public parameterless constructor.
 */
using System.Data.Odbc;
using Oracle.ManagedDataAccess.Client;
using System.Data.SqlClient;

namespace Initmargin
{
    public partial class Initmargincalc
    {
        public Initmargincalc()
        {
        }
    }
}
