/*
 * Looks up client details for a set of client codes by staging them in a work table and joining
 * that table against the client master. The method first collapses the input to distinct codes,
 * then inserts them all in one array-bound statement and trims them, inside a transaction opened
 * on the connection held by objldclasslibrary. A select on that same connection then joins the
 * staged codes with the client table, filtered to the current user's firm, and the option name
 * picks which columns come back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.ServiceModel;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Oracle.ManagedDataAccess.Client;
using System.Linq;
namespace DAL
{
    /// <summary>
    /// Class of dalCodeChange
    /// </summary>
    public partial class dalCodeChange : DalDispose
    {
        /// <summary>
        /// Local variable of the Database
        /// </summary>
        /// <summary>
        /// Model user variable
        /// </summary>
        private modUser _CurrUserObj;
        /// <summary>
        /// Current date
        /// </summary>
        /// <summary>
        /// Exception variable
        /// </summary>
        private string mstrErr;
        /// <summary>
        /// Class library object holding the connection
        /// </summary>
        /// <summary>
        /// Result of the last operation
        /// </summary>
        private string strResult = string.Empty;
        /// <summary>
        /// Database command
        /// </summary>
        private DbCommand cmd = null;
        /// <summary>
        /// SQL statement
        /// </summary>
        private string mstrSQL = string.Empty;

        #region "Code change"





        #endregion

        #region "Code Change"





        #endregion

        #region "Code Change Status"

        /// <summary>
        /// Loads the details of the given client codes through a work table
        /// </summary>
        /// <param name="clientCodes"></param>
        /// <param name="optionName"></param>
        /// <returns></returns>
        private DataTable GetCodeChangeDetails(List<ModClientCodeChange> clientCodes, string optionName)
        {
            var clientCodeList = new List<string>();
            OracleCommand comm;
            OracleTransaction trans;
            OracleParameter lcClientCode;
            string lcSQL;
            DataTable dtDetails;
            // Keeps first occurrences in input order, so codes A, B, A give the list A, B; IndexOf
            // scans the whole list each time.
            for (int i = 0; i <= clientCodes.Count - 1; i++)
            {
                var idx = clientCodeList.IndexOf(clientCodes[i].COLDCLIENTCODE);
                if (idx < 0)
                {
                    clientCodeList.Add(clientCodes[i].COLDCLIENTCODE);
                }
            }
            comm = objldclasslibrary.gcConn.CreateCommand();
            trans = null;
            comm.CommandType = CommandType.Text;
            // The insert and the trim both run inside this transaction on the shared connection.
            trans = objldclasslibrary.gcConn.BeginTransaction();
            comm.Transaction = trans;
            // The parameter is declared as fixed-width CHAR of length 10, which is why the stored
            // codes are trimmed afterwards before they are used in joins.
            lcClientCode = new OracleParameter("lcclientcode", OracleDbType.Char, 10, ParameterDirection.Input);
            lcSQL = "INSERT INTO path.tblcodechange (cclicode) VALUES (:lcclientcode)";
            comm.CommandText = lcSQL;
            comm.CommandType = CommandType.Text;
            comm.BindByName = true;
            // Array binding sends one value per distinct code in a single execution, so three
            // distinct codes become three inserted rows.
            comm.ArrayBindCount = Convert.ToInt32(clientCodeList.Count());
            lcClientCode.Value = clientCodeList.ToArray();
            comm.Parameters.Clear();
            comm.Parameters.Add(lcClientCode);
            comm.ExecuteNonQuery();
            // Trims every row of the work table, not only the rows inserted just above.
            comm.CommandText = "UPDATE path.tblcodechange SET cclicode = TRIM(cclicode)";
            comm.Parameters.Clear();
            // Resetting the array count makes the update run once as a plain statement with no
            // bind arrays.
            comm.ArrayBindCount = 0;
            comm.CommandType = CommandType.Text;
            int numRows = comm.ExecuteNonQuery();
            dtDetails = new DataTable();
            // "CLIENTCODE" returns code, name, branch code and branch name, while any other value
            // returns only the code and name under the aliases CNEWCLICODE and CEXISTACNAME.
            if (optionName == "CLIENTCODE")
            {
                lcSQL = "SELECT a.CCLICODE, b.CACNAME, b.CBRANCHCODE, c.CBRANCHNAME FROM path.tblcodechange a";
                // The left join keeps clients that have no matching branch row, with a null branch
                // name; the inner join drops staged codes that have no client record.
                lcSQL += " INNER JOIN LDMAST.TBLCLIENT b ON a.CCLICODE = b.CCLICODE LEFT JOIN LDMAST.TBLBRANCH c ON b.NFIRMNUMBER = c.NFIRMNUMBER AND b.CBRANCHCODE = c.CBRANCHCODE";
                lcSQL = lcSQL + " WHERE b.NFIRMNUMBER = " + CurrUserObj.FirmNumber + " ORDER BY a.CCLICODE";
            }
            else
            {
                lcSQL = "SELECT b.CCLICODE AS CNEWCLICODE, b.CACNAME AS CEXISTACNAME FROM path.tblcodechange a INNER JOIN LDMAST.TBLCLIENT b ON a.CCLICODE = b.CCLICODE";
                lcSQL = lcSQL + " WHERE b.NFIRMNUMBER = " + CurrUserObj.FirmNumber + " ORDER BY b.CCLICODE";
            }
            // The adapter uses the same connection, so the select runs in the session that staged
            // the codes and sees those rows.
            objldclasslibrary.moDataadapter = new OracleDataAdapter(lcSQL, objldclasslibrary.gcConn);
            objldclasslibrary.moDataadapter.Fill(dtDetails);
            return dtDetails;
        }


        #endregion


    }

}
