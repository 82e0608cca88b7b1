/*
 * Gives the partial ODBCError class a parameterless constructor that does nothing.
 */
using System.Data.Odbc;
using LD.Model;

namespace DAL
{
    public partial class ODBCError
    {
        public ODBCError()
        {
        }
    }
}
