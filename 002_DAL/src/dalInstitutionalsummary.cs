/*
 * Runs the institutional summary process for one exchange, book type and settlement, then returns
 * a report table. GetOmgeoBreakup passes the named file from the download path to the FTP transfer
 * helper and stops if dcLib reports an error. It then calls USP_INSTITUTIONAL_SUMMARY, fills a
 * DataTable from a query, and calls UPD_INSTITUTIONALSUMMARY_BILLSTATUS with the trade date. Both
 * procedures run on the Oracle connection held by dcLib, which the constructor prepares and which
 * also supplies the firm number and financial year.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;
using Model;
using Oracle.ManagedDataAccess.Client;
using ftpservertransfer;

namespace DAL
{
    public partial class dalInstitutionalsummary : DalDispose
    {
        /// <summary>
        /// Set in the constructor and fetched again at the start of GetOmgeoBreakup for the same
        /// user.
        /// </summary>
        private Database objDatabase;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private modUser _CurrUserObj;
        /// <summary>
        /// Holds the error text that dcLib reports after the file upload; any text that
        /// ErrorHelper.HasError flags aborts the method before any database call.
        /// </summary>
        private string location;
        /// <summary>
        /// Supplies the Oracle connection (gcConn), firm number, financial year and last error
        /// message that every step of GetOmgeoBreakup reads.
        /// </summary>
        ldclasslibrary dcLib = null;
        private string gcErrormessage;
        /// <summary>
        /// Creates dcLib before Initconnection so that the call can set it up for this user;
        /// GetOmgeoBreakup later needs its open connection.
        /// </summary>
        public dalInstitutionalsummary(modUser vCurrUserObj)
        {
            dcLib = new ldclasslibrary();
            this.CurrUserObj = vCurrUserObj;
            string lcInitmessage = DBConnection.Initconnection(this.CurrUserObj, dcLib, "helpdocPath");
            this.objDatabase = DBHelper.GetDatabase(this.CurrUserObj);
        }

        private modUser CurrUserObj
        {
            get => this._CurrUserObj;
            set => this._CurrUserObj = value;
        }

        public DataTable GetOmgeoBreakup(string tcExchcode, string tcBooktype, string tcBooktypecode, int tnSettlement, DateTime tdTrandate, string tcNewfilename, GetDirPath tcOutputlocation, int tnClearingExchange )
        {
            string Errormessage = string.Empty;
            string lcSQLQuery = string.Empty;
           DbCommand lcommand = null;
            DataTable dtreport = new System.Data.DataTable();
            this.objDatabase = DBHelper.GetDatabase(this.CurrUserObj);

             // Sent to the first procedure as pcfpath.
             string lcpath=tcOutputlocation.DirPath;

            // The file is sent before any database work, so a failed transfer throws without
            // running either procedure.
            string Dirpath = bllBase.getDownloadPath();
            WebRequestput.Serverfileupload( "", Dirpath + tcNewfilename, tcNewfilename, dcLib);
            location = dcLib.gcErrormessage;
            if (ErrorHelper.HasError(location))
            {
                throw new Exception(location);
            }
            string lcErrmsg = string.Empty;
            // The command uses dcLib's connection, so a constructed instance is required.
            OracleCommand lcomm = dcLib.gcConn.CreateCommand();
            try
            {    
                // upload  to database temp table .Call stored procedure after processing the file .


                lcomm.CommandText = "USP_INSTITUTIONAL_SUMMARY";
                lcomm.CommandType = System.Data.CommandType.StoredProcedure;

               
			// Each parameter has a fixed type and size, and firm number and year come from dcLib
			// instead of the caller.
			var spfirmnumber = new OracleParameter("pcfirmnumber", OracleDbType.Char, 10); lcomm.Parameters.Add(spfirmnumber).Value = dcLib.gcFirmnumber;
			var spfinyear = new OracleParameter("pcfinyear", OracleDbType.Char, 9); lcomm.Parameters.Add(spfinyear).Value = dcLib.gcFinancialyear;
			var spexchcode = new OracleParameter("pcexchcode", OracleDbType.Char, 100); lcomm.Parameters.Add(spexchcode).Value = tcExchcode;
			var spbooktype = new OracleParameter("pcbooktype", OracleDbType.Char, 100); lcomm.Parameters.Add(spbooktype).Value = tcBooktype;
			var spbooktypecode = new OracleParameter("pcbooktypecode", OracleDbType.Char, 100); lcomm.Parameters.Add(spbooktypecode).Value = tcBooktypecode;
			var spsett = new OracleParameter("pnsett", OracleDbType.NChar, 100); lcomm.Parameters.Add(spsett).Value = tnSettlement;
			var spfname = new OracleParameter("pcfname", OracleDbType.Char, 100); lcomm.Parameters.Add(spfname).Value = tcNewfilename;
			var spfpath = new OracleParameter("pcfpath", OracleDbType.Char, 100); lcomm.Parameters.Add(spfpath).Value = lcpath;
			var spclglevel = new OracleParameter("pnclglevel", OracleDbType.NChar, 100); lcomm.Parameters.Add(spclglevel).Value = tnClearingExchange;
			// The summary procedure must finish before the report query and the bill-status
			// update.
			lcomm.ExecuteNonQuery();
                lcSQLQuery = "SELECT '' AS institutiondetails, ";
                lcSQLQuery = lcSQLQuery + "'' AS DPID, ";
                lcSQLQuery = lcSQLQuery + "'' AS BENECIARY_ID, ";
                lcSQLQuery = lcSQLQuery + "'' AS ISIN, ";
                lcSQLQuery = lcSQLQuery + "'' AS SECURITYDESCRIPTION, ";
                lcSQLQuery = lcSQLQuery + "'' AS QUANTITY, ";
                dcLib.moDataadapter = new OracleDataAdapter(lcSQLQuery, dcLib.gcConn);
                int retrivecount = dcLib.moDataadapter.Fill(dtreport);
                Errormessage = dcLib.gcErrormessage;
                if (ErrorHelper.HasError(Errormessage))
                    throw new Exception(Errormessage);
                // Reuses the same parameter objects after clearing the collection; the update
                // takes no file name or path but adds the trade date as pdcdate.
                lcomm.Parameters.Clear();
                lcomm.CommandText = "UPD_INSTITUTIONALSUMMARY_BILLSTATUS";

                lcomm.Parameters.Add(spfirmnumber).Value = dcLib.gcFirmnumber;
                lcomm.Parameters.Add(spfinyear).Value = dcLib.gcFinancialyear;
                lcomm.Parameters.Add(spexchcode).Value = tcExchcode;
                lcomm.Parameters.Add(spbooktype).Value = tcBooktype;
                lcomm.Parameters.Add(spbooktypecode).Value = tcBooktypecode;
                lcomm.Parameters.Add(spsett).Value = tnSettlement;
                var spcdate = new OracleParameter("pdcdate", OracleDbType.Date, 100); lcomm.Parameters.Add(spcdate).Value = tdTrandate;
                lcomm.Parameters.Add(spclglevel).Value = tnClearingExchange;
                int nretvaldocno = lcomm.ExecuteNonQuery();

                lcomm.Dispose();
                lcomm = null;
            }
            catch (Exception ex)
            {
                // Any failure, including the dcLib error checks above, is rethrown as a plain
                // Exception whose text combines the message and stack trace.
                Errormessage = "[Message - " + ex.Message + "][StackTrace - " + ex.StackTrace;
                throw new Exception(Errormessage);
            }
            finally
            {

                if (lcommand != null)
                    lcommand.Dispose();

                // Runs on both success and failure, so dcLib's connection is always passed to
                // Kill.
                DBConnection.Kill(dcLib);
            }
            // Returns a new empty table when no rows came back, so callers never receive null.
            if (dtreport != null && dtreport.Rows.Count > 0)
                return dtreport;
            else
                return new DataTable();
        }
    }
}
