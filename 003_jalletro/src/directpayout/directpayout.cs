/*
 * Declares part of the partial directpayout class, with an empty public parameterless constructor.
 */
using System.Data.SqlClient;
using Oracle.ManagedDataAccess.Client;

namespace directpayout
{
    public partial class directpayout
    {
        public directpayout()
        {
        }
    }
}
