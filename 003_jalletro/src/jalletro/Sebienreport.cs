/*
 * Declares part of partial class Sebienreport with an empty constructor.
 */
using System.Data.OleDb;
using Microsoft.VisualBasic;
using Oracle.ManagedDataAccess.Client;
using System.Data.Sql;

namespace jalletro
{
    public partial class Sebienreport
    {
        /// <summary>
        /// Sets nothing; fields keep their default values.
        /// </summary>
        public Sebienreport()
        {
        }
    }
}
