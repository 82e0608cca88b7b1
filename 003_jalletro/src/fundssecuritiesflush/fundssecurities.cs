/*
 * Declares part of a partial class holding one public DataTable field, open to any caller.
 */
using Oracle.ManagedDataAccess.Client;
using System.Data.Odbc;
using System.Data;
using System.Data.Common;

using System.Security.Cryptography;
using System.Net.NetworkInformation;


namespace fundssecuritiesflush
{
    public partial class fundssecurities
    {
        /// <summary>
        /// Starts as null, because nothing here creates or fills the table.
        /// </summary>
        public DataTable tblBenhold;
    }
}
