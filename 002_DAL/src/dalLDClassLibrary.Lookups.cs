/*
 * Serves lookup tables and file transfers through the session's connection object
 * m_DALInitconnection. A lookup either hands its arguments and that connection to an
 * ldclasslibrary routine, or builds a SELECT itself and runs it with Ld_Datatable. It then reads
 * gcErrormessage, throws that text when ErrorHelper.HasError flags it, and ends the session with
 * DBConnection.Kill in finally, so each lookup uses the session once whether it succeeds or fails.
 * Hand-built queries are always narrowed to the user's FirmNumber. Caller values placed inside
 * quotes go through EscapeSqlValue, while filter fragments such as tcMainstring are appended as
 * given.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;

using System.ServiceModel;
using Ldcommon;
using Model;

using System.IO;
using System.Data.SqlTypes;

using System.Security.Policy;


using System.Data.SqlClient;
using Oracle.ManagedDataAccess.Client;

using System.Web.UI;


namespace DAL
{
    #region " Classlibrary routine interface DAL class "

    public partial class dalLDClassLibrary : DalDispose
    {
        #region "Select Calls"


        /// <summary>
        /// Client group lookup. The ldclasslibrary routine runs the query with the session passed
        /// in; this wrapper turns its error text into an exception and closes the session.
        /// </summary>
        public DataTable GetCtclipgroup(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring)
        {
            DataTable dtret = null;
            try
            {
                Ldcommon.ldclasslibrary loClass = new Ldcommon.ldclasslibrary();
                dtret = loClass.getCtclipgroup(tnAngleselection, tnDatasessionid, tcDbfalias, tcMainstring, tcSubstring, m_DALInitconnection);
                // The routine reports failure by leaving text in the connection's gcErrormessage.
                // The message is read straight after the call and becomes the exception's message
                // when HasError flags it.
                lcErrormessage = m_DALInitconnection.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                    throw new Exception(lcErrormessage);
                return dtret;
            }
            finally
            {
                // Kill runs on success and on the thrown error alike, so the session does not
                // outlive this call.
                DBConnection.Kill(m_DALInitconnection);
            }
        }


        // This function download  server file from FTP
        public void Serverfiledownload(string tcSourcefile, string tcFilename, string tcFilepath, string tcWritefilename)
        {
            // A null, empty or whitespace file name makes the call do nothing and raise nothing.
            if (!string.IsNullOrWhiteSpace(tcFilename))
            {
                // The outcome of the transfer is read back from the connection's gcErrormessage
                // just below, not from a return value.
                ftpservertransfer.WebRequestput.Serverfiledownload(tcSourcefile, tcFilename, tcFilepath, tcWritefilename, m_DALInitconnection);
                string lcErrormsg1 = m_DALInitconnection.gcErrormessage;
                //is there an error?
                if (ErrorHelper.HasError(lcErrormsg1))
                    throw new Exception(lcErrormsg1);
            }
        }

        /// <summary>
        /// Same transfer as Serverfiledownload, but with no file-name check and no throw. The
        /// caller gets the connection's message text and decides for itself whether it is an error.
        /// Neither download method ends the session.
        /// </summary>
        public string ServerfiledownloadReturn(string tcSourcefile, string tcFilename, string tcFilepath, string tcWritefilename)
        {
            ftpservertransfer.WebRequestput.Serverfiledownload(tcSourcefile, tcFilename, tcFilepath, tcWritefilename, m_DALInitconnection);
            return m_DALInitconnection.gcErrormessage;
        }

        // This function uploads a file to the server
        public void Serverfileupload(string tcSourcePathfile)
        {
            try
            {
                // A missing source file is reported as an exception before any transfer is tried.
                if (System.IO.File.Exists(tcSourcePathfile))
                {

                    // Only the name part is sent as the server-side name; a source path of
                    // C:\out\a.txt gives a.txt.
                    string tcSourcefilename = Path.GetFileName(tcSourcePathfile);

                    ftpservertransfer.WebRequestput.Serverfileupload("", tcSourcePathfile, tcSourcefilename, m_DALInitconnection);

                    string lcUploaderror = m_DALInitconnection.gcErrormessage;
                    // The log line is written before the error check, so successful and failed
                    // uploads both leave a FILEUPLOAD entry with the message text.
                    bllBase.WriteLog("File-Name", tcSourcefilename + " : Error Message : " + lcUploaderror, "FILEUPLOAD");

                    //is there an error?
                    if (ErrorHelper.HasError(lcUploaderror))
                        throw new Exception(lcUploaderror);
                }
                else
                    throw new Exception("Sourcefile Does not exist");
            }
            catch (Exception ex)
            {
                // Every failure, including the missing-file case, reaches the caller as a new
                // plain Exception that carries only the original message, not its type or stack
                // trace.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Account lookup over the ldclasslibrary routine. Error and session handling are the same
        /// as in the other wrappers.
        /// </summary>
        public DataTable getAcctlookup(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring)
        {
            DataTable dtret = null;

            try
            {


                Ldcommon.ldclasslibrary AldeRia = new Ldcommon.ldclasslibrary();
                Ldcommon.ldclasslibrary lobj = new Ldcommon.ldclasslibrary();


                dtret = lobj.getAcctlookup(tnAngleselection, tnDatasessionid, tcDbfalias, tcMainstring, tcSubstring, m_DALInitconnection);

                lcErrormessage = m_DALInitconnection.gcErrormessage;
                //is there an error?
                if (ErrorHelper.HasError(lcErrormessage))
                    throw new Exception(lcErrormessage);
                return dtret;
            }
            finally
            {
                DBConnection.Kill(m_DALInitconnection);
            }
        }

        /// <summary>
        /// Sector lookup, ordered by the criteria the caller passes.
        /// </summary>
        public DataTable getSectorlookup(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcOrderCriteria, string tcMainstring, string tcSubstring)
        {
            DataTable dtret = null;

            try
            {
                Ldcommon.ldclasslibrary loClass = new Ldcommon.ldclasslibrary();
                // The order criteria is handed on after the main and sub strings, not in its
                // signature position. Keep this order if either signature changes.
                dtret = loClass.getSectorlookup(tnAngleselection, tnDatasessionid, tcDbfalias, tcMainstring, tcSubstring, tcOrderCriteria, m_DALInitconnection);
                lcErrormessage = m_DALInitconnection.gcErrormessage;
                //is there an error?
                if (ErrorHelper.HasError(lcErrormessage))
                    throw new Exception(lcErrormessage);
                return dtret;
            }
            finally
            {
                DBConnection.Kill(m_DALInitconnection);
            }
        }

        /// <summary>
        /// Analyst master lookup. The order criteria and main string are handed to the
        /// ldclasslibrary routine together with the session.
        /// </summary>
        public DataTable getAnalystmaster(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcOrderCriteria, string tcMainstring, string tcSubstring)
        {
            DataTable dtret = null;
            try
            {
                Ldcommon.ldclasslibrary loClass = new Ldcommon.ldclasslibrary();
                dtret = loClass.getAnalystmaster(tnAngleselection, tnDatasessionid, tcDbfalias, tcOrderCriteria, tcMainstring, m_DALInitconnection);
                lcErrormessage = m_DALInitconnection.gcErrormessage;
                //is there an error?
                if (ErrorHelper.HasError(lcErrormessage))
                    throw new Exception(lcErrormessage);
                return dtret;
            }
            finally
            {
                DBConnection.Kill(m_DALInitconnection);
            }
        }

        /// <summary>
        /// Family segment activation lookup. Unlike its siblings, the session id comes before the
        /// angle selection, both in this signature and in the routine call.
        /// </summary>
        public DataTable GetFamilySegmentActivation(int tnDatasessionid, int tnAngleselection, string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring)
        {
            DataTable dtret = null;

            try
            {
                Ldcommon.ldclasslibrary loClass = new Ldcommon.ldclasslibrary();
                dtret = loClass.getfamilysegactivate(tnDatasessionid, tnAngleselection, tcBackend, tcDbfalias, tcMainstring, tcSubstring, m_DALInitconnection);
                lcErrormessage = m_DALInitconnection.gcErrormessage;
                //is there an error?
                if (ErrorHelper.HasError(lcErrormessage))
                    throw new Exception(lcErrormessage);
                return dtret;
            }
            finally
            {
                DBConnection.Kill(m_DALInitconnection);
            }
        }



        /// <summary>
        /// Builds the series list itself. It takes the SERIESMASTER rows that have a SERIESTAG and
        /// joins them to their display settings and company. The rows are narrowed by firm,
        /// financial year, the caller's fragment and the login operator's filter, and ordered by
        /// tag.
        /// </summary>
        public DataTable getSeriesmaster(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, string tcBackend)
        {
            DataTable dtret = null;

            try
            {
                // Loginoperatorfilter returns a condition on Seriesmaster.COMPANYCODE for the
                // logged-in operator. Its text is also searched below for the markers that pick
                // extra conditions.
                string tcCriteria = m_DALInitconnection.Loginoperatorfilter("Seriesmaster.COMPANYCODE", "", 1, true);
                string tcString = string.Empty;

                tcString += " SELECT COLUMNDISPLAY.*,SERIESTAG AS FIXED";
                tcString += " FROM SERIESMASTER SERIESMASTER WITH(NOLOCK) ";
                tcString += " LEFT JOIN COLUMNDISPLAY COLUMNDISPLAY WITH(NOLOCK) ON PRIMARYKEYVALUE = SERIESMASTER.SERIESCODE ";
                tcString += " LEFT JOIN COMPANY COMPANY WITH(NOLOCK) ON COMPANY.ID = SERIESMASTER.COMPANYCODE ";
                tcString += " WHERE SERIESTAG IS NOT NULL ";
                // The marker test on the filter text ignores case. When the text contains SQL, the
                // filter's column is renamed to company.id to match the joined COMPANY row, and
                // non-null keys are required.
                if (tcCriteria.ToUpper().Contains("SQL"))
                {
                    tcCriteria = tcCriteria.Replace("Seriesmaster.COMPANYCODE", "company.id");
                    tcString += " AND COMPANY.ID IS NOT NULL ";
                    tcString += " AND SERIESMASTER.SERIESCODE IS NOT NULL ";
                    tcString += " AND SERIESMASTER.COMPANYCODE IS NOT NULL ";
                }
                else if (tcCriteria.ToUpper().Contains("FOX"))
                {
                    tcString += " AND TRIM(COMPANY.CBSCODE) <> '' ";
                    tcString += " AND SERIESMASTER.SERIESCODE IS NOT NULL ";
                    tcString += " AND SERIESMASTER.COMPANYCODE IS NOT NULL ";
                }
                else if (tcCriteria.ToUpper().Contains("MAINTUSER"))
                {
                    tcString += " AND TRIM(COMPANY.CBSCODE) <> '' ";
                    tcString += " AND SERIESMASTER.SERIESCODE IS NOT NULL ";
                    tcString += " AND SERIESMASTER.COMPANYCODE IS NOT NULL ";
                }

                tcString = tcString + " AND SERIESMASTER.FIRMNUMBER = '" + m_CurrUserObj.FirmNumber + "'";
                // Only the first four characters of FinancialYear are compared with FINYEAR; a
                // value shorter than four characters makes Substring throw. tcMainstring and the
                // operator filter are appended raw after the closing quote, so each must be empty
                // or start with a space and a connective such as AND.
                tcString = tcString + " AND SERIESMASTER.FINYEAR = '" + m_CurrUserObj.FinancialYear.Substring(0, 4) + "'" + tcMainstring + tcCriteria;
                // ORDER BY must stay last, after every appended condition.
                tcString += " ORDER BY SERIESTAG;";

                // Ld_Datatable runs the text on the session. As with the routines, its errors come
                // back in gcErrormessage.
                dtret = m_DALInitconnection.Ld_Datatable(tcString);
                lcErrormessage = m_DALInitconnection.gcErrormessage;
                //is there an error?
                if (ErrorHelper.HasError(lcErrormessage))
                    throw new Exception(lcErrormessage);
                return dtret;
            }
            finally
            {
                DBConnection.Kill(m_DALInitconnection);
            }
        }

        /// <summary>
        /// Client security rows for the calling program and field. They are read through the
        /// connection's ClientSecurity, with a fresh empty table as its first argument.
        /// </summary>
        public DataTable getClientSecurity(int tnDatasessionid, int tnOperationtype, string tcCallingprogram, int tnAngleselection, string tcfieldname, bool tlJustdownload, int tnSeclevel, string tcAdditionalfilter)
        {
            // This initial table is replaced by whatever ClientSecurity returns.
            DataTable dtRetun = new DataTable();
            try
            {
                dtRetun = m_DALInitconnection.ClientSecurity(new DataTable(), tnDatasessionid, tnOperationtype, tcCallingprogram, tnAngleselection, tcfieldname, tlJustdownload, tnSeclevel, tcAdditionalfilter);
                lcErrormessage = m_DALInitconnection.gcErrormessage;
                //is there an error?
                if (ErrorHelper.HasError(lcErrormessage))
                    throw new Exception(lcErrormessage);
                return dtRetun;
            }
            finally
            {
                DBConnection.Kill(m_DALInitconnection);
            }
        }

        /// <summary>
        /// Exchange security code lookup. nBackend is handed on as the routine's backend argument.
        /// </summary>
        public DataTable GetExchangeSecurityCode(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, string nBackend)
        {
            DataTable dtret = null;

            try
            {
                Ldcommon.ldclasslibrary lddal = new Ldcommon.ldclasslibrary();
                dtret = lddal.getExchangesecuritycode(tnAngleselection, tnDatasessionid, tcDbfalias, tcMainstring, tcSubstring, nBackend, m_DALInitconnection);
                lcErrormessage = m_DALInitconnection.gcErrormessage;
                //is there an error?
                if (ErrorHelper.HasError(lcErrormessage))
                    throw new Exception(lcErrormessage);
                return dtret;
            }
            finally
            {
                DBConnection.Kill(m_DALInitconnection);
            }
        }

        public DataTable GetInstrument(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, string nBackend)
        {
            DataTable dtret = null;
            try
            {
                Ldcommon.ldclasslibrary loClass = new Ldcommon.ldclasslibrary();
                // The routine's sixth argument is always the literal text instrumentcode here.
                dtret = loClass.getInstrument(tnAngleselection, tnDatasessionid, tcDbfalias, tcMainstring, tcSubstring, "instrumentcode", m_DALInitconnection);
                lcErrormessage = m_DALInitconnection.gcErrormessage;
                //is there an error?
                if (ErrorHelper.HasError(lcErrormessage))
                    throw new Exception(lcErrormessage);
                return dtret;
            }
            finally
            {
                DBConnection.Kill(m_DALInitconnection);
            }
        }

        /// <summary>
        /// Exchange master details, returned as a whole DataSet rather than a single table.
        /// </summary>
        public DataSet GetExchangeDetails(int tnDatasessionid, int tnAngleselection)
        {
            DataSet dsRetun = null;
            // The routine object is created outside the try so that the finally block can dispose
            // it.
            Ldcommon.ldclasslibrary AldeRia = new Ldcommon.ldclasslibrary();
            try
            {
                dsRetun = AldeRia.getExchangemaster(tnDatasessionid, tnAngleselection, m_DALInitconnection);
                lcErrormessage = m_DALInitconnection.gcErrormessage;
                //is there an error?
                if (ErrorHelper.HasError(lcErrormessage))
                    throw new Exception(lcErrormessage);
                return dsRetun;
            }
            finally
            {
                ((IDisposable)AldeRia).Dispose();
                // After the routine object is disposed, the reference is cleared and the session
                // ended, on both the success and the error path.
                AldeRia = null;
                DBConnection.Kill(m_DALInitconnection);
            }
        }

        /// <summary>
        /// Exchange parameter lookup for one exchange code and one operation.
        /// </summary>
        public DataTable getExchangeparameter(int tnAngleselection, int tnDatasessionid, string tcMainstring, string tcSubstring, string tcBackend, string tcDbfalias, string tcExchangecode, string tcOperation)
        {
            DataTable dtret = null;
            try
            {
                Ldcommon.ldclasslibrary AldeRia = new Ldcommon.ldclasslibrary();
                dtret = AldeRia.getExchangeparameter(tnAngleselection, tnDatasessionid, tcMainstring, tcSubstring, tcBackend, tcDbfalias, tcExchangecode, tcOperation, m_DALInitconnection);
                // Success is judged differently here. Instead of going through
                // ErrorHelper.HasError, the message must begin with the two characters OK; any
                // other text is thrown.
                lcErrormessage = m_DALInitconnection.gcErrormessage;
                //is there an error?
                if (lcErrormessage.Substring(0, 2) != "OK")
                    throw new Exception(lcErrormessage);
                return dtret;
            }
            finally
            {
                DBConnection.Kill(m_DALInitconnection);
            }
        }

        /// <summary>
        /// The chkmkr form of the exchange parameter lookup. It takes the same arguments but is
        /// judged by HasError, like the other wrappers.
        /// </summary>
        public DataTable getExchangeparameterchkmkr(int tnAngleselection, int tnDatasessionid, string tcMainstring, string tcSubstring, string tcBackend, string tcDbfalias, string tcExchangecode, string tcOperation)
        {
            DataTable dtret = null;
            try
            {
                Ldcommon.ldclasslibrary AldeRia = new Ldcommon.ldclasslibrary();
                dtret = AldeRia.getExchangeparameterchkmkr(tnAngleselection, tnDatasessionid, tcMainstring, tcSubstring, tcBackend, tcDbfalias, tcExchangecode, tcOperation, m_DALInitconnection);
                lcErrormessage = m_DALInitconnection.gcErrormessage;
                //is there an error?
                if (ErrorHelper.HasError(lcErrormessage))
                    throw new Exception(lcErrormessage);
                return dtret;
            }
            finally
            {
                DBConnection.Kill(m_DALInitconnection);
            }
        }

        /// <summary>
        /// The firm's narration settings: distinct NARRATIONMASTER rows by tag, with the narration,
        /// signature and prefix columns.
        /// </summary>
        public DataTable GetNarrationDetails(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, string tcBackend)
        {
            DataTable dtret = null;
            try
            {
                string maincriteria = string.Empty;
                maincriteria += " SELECT DISTINCT TAGNAME NAME,FINYEAR,DATABASE,WEBNARRATION,ACCBALANCENARRATION,SIGNEDBYME ";
                maincriteria += " ,TOMM_SIGN1PATH,TOMM_SIGN2PATH,PREFIXSIGNEDTOMM,PREFIXSIGNEDBYME,LDANGELTAG ";
                maincriteria += " FROM NARRATIONMASTER WITH(NOLOCK) ";
                // Only the firm narrows the rows. FINYEAR is a returned column, so rows for
                // several financial years can come back together.
                maincriteria = maincriteria + " WHERE FIRMNUMBER = '" + m_CurrUserObj.FirmNumber + "'";
                dtret = m_DALInitconnection.Ld_Datatable(maincriteria);
                lcErrormessage = m_DALInitconnection.gcErrormessage;
                //is there an error?
                if (ErrorHelper.HasError(lcErrormessage))
                    throw new Exception(lcErrormessage);
                return dtret;
            }
            finally
            {
                DBConnection.Kill(m_DALInitconnection);
            }
        }

        //Pledge Details

        public DataTable GetPledgeeDetails(string tcMainstring, string tcstring)
        {
            // tcMainstring picks the query. BD, BDALL and CD read PLEDGEINSTRUCTION; any other
            // value reads PLEDGE, with tcstring and tcMainstring appended as filter fragments.
            DataTable dtret = null;
            try
            {
                // BD and BDALL keep pledge instructions whose pledgee BO id starts with none of
                // the listed prefixes. The CD branch keeps exactly those prefixes, so the two
                // lists must be changed together. Holder names are joined with ' -' using ||.
                if (tcMainstring == "BD" || tcMainstring == "BDALL")
                {
                    string tcString = string.Empty;
                    tcString += " SELECT DISTINCT BOID ,TRIM(HOLDERNAME) || ' -' || TRIM(HOLDERNAME2)||' -' ||TRIM(HOLDERNAME3)  AS HOLDERNAME, ";
                    tcString += " LOPNAME AS PLEDGEENAME,PLEDGEEBOID AS  BOID1,TRIM(MODE) MODE1 ,TRIM(APPTYPE) APPTYPE FROM PLEDGEINSTRUCTION  WITH(NOLOCK) ";
                    tcString = tcString + " WHERE FIRMNUMBER = '" + m_CurrUserObj.FirmNumber + "' AND PLEDGEEBOID NOT LIKE 'IN304966%%' AND PLEDGEEBOID NOT LIKE 'IN3002064%' AND PLEDGEEBOID NOT LIKE 'IN30001632%' AND PLEDGEEBOID NOT LIKE 'IN300039354%' AND PLEDGEEBOID NOT LIKE 'IN303028%' AND PLEDGEEBOID NOT LIKE 'IN301558%'   ORDER BY HOLDERNAME  ASC ";

                    dtret = m_DALInitconnection.Ld_Datatable(tcString);
                }
                else if (tcMainstring == "CD")
                {
                    string tcString = string.Empty;
                    tcString += " SELECT DISTINCT BOID ,TRIM(HOLDERNAME) || ' -' || TRIM(HOLDERNAME2)||' -' ||TRIM(HOLDERNAME3)  AS HOLDERNAME, ";
                    tcString += " LOPNAME AS PLEDGERNAME , PLEDGEEBOID AS BOID1 ,TRIM(MODE) MODE , TRIM(APPTYPE) APPTYPE FROM PLEDGEINSTRUCTION  WITH(NOLOCK) ";
                    // Each prefix is compared on as many leading characters as it has (8, 9, 10 or
                    // 11), the same test as the LIKE patterns above. This branch names LOPNAME
                    // PLEDGERNAME and the mode MODE, where the BD branch uses PLEDGEENAME and
                    // MODE1, so callers read different column names depending on the branch.
                    tcString = tcString + " WHERE FIRMNUMBER = '" + m_CurrUserObj.FirmNumber + "' AND ( SUBSTRING(PLEDGEEBOID,1,8) ='IN304966' OR SUBSTRING(PLEDGEEBOID,1,9) ='IN3002064' OR SUBSTRING(PLEDGEEBOID,1,10) ='IN30001632' OR SUBSTRING(PLEDGEEBOID,1,11) ='IN300039354'  OR SUBSTRING(PLEDGEEBOID,1,8) ='IN303028' OR SUBSTRING(PLEDGEEBOID,1,8) ='IN301558')   ORDER BY HOLDERNAME  ASC ";

                    dtret = m_DALInitconnection.Ld_Datatable(tcString);
                }
                else
                {
                    string tcString = string.Empty;
                    // Fallback query over PLEDGE. Holder names are joined with '-' and LOPID is
                    // returned as BOID1.
                    tcString = " SELECT DISTINCT TRIM(BOID) BOID   ,TRIM(HOLDERNAME) || '-'||TRIM(HOLDERNAME2)||'-'||TRIM(HOLDERNAME3)    AS HOLDERNAME,LOPNAME , TRIM(LOPID) AS BOID1, TRIM(MODE) MODE, TRIM(APPTYPE) APPTYPE FROM PLEDGE ";
                    tcString = tcString + " WHERE FIRMNUMBER = '" + m_CurrUserObj.FirmNumber + "'";
                    // When not blank, tcstring is appended as a ready SQL fragment, so it must
                    // start with a space and a connective.
                    if (string.IsNullOrWhiteSpace(tcstring) == false)
                        tcString = tcString + tcstring;
                    // tcMainstring is also appended, unless it is blank or equals 6666.
                    if (tcMainstring != "6666")
                    {
                        if (string.IsNullOrWhiteSpace(tcMainstring) == false)
                            tcString = tcString + tcMainstring;
                    }
                    tcString = tcString + " ORDER BY HOLDERNAME  ASC ";
                    dtret = m_DALInitconnection.Ld_Datatable(tcString);
                }
                // A single error check serves all three branches.
                lcErrormessage = m_DALInitconnection.gcErrormessage;
                //is there an error?
                if (ErrorHelper.HasError(lcErrormessage))
                    throw new Exception(lcErrormessage);
                return dtret;
            }
            finally
            {
                DBConnection.Kill(m_DALInitconnection);
            }
        }

        /// <summary>
        /// DP details for the firm. With tcMainstring ED, tcstring carries a DP id and a BO id
        /// separated by a comma, and the rows are narrowed to unassigned entries whose CST matches
        /// both. The query runs on currentDatabase, not through the session's Ld_Datatable.
        /// </summary>
        public DataTable GetDpdetails(string tcMainstring, string tcstring)
        {
            DataSet dsRetun = null;
            StringBuilder sbSqlQuery = new StringBuilder();
            try
            {
                if (tcMainstring == "ED")
                {
                    // The string is split on commas: part 0 is the DP id and part 1 the BO id.
                    // Text without a comma throws IndexOutOfRangeException and null throws
                    // NullReferenceException. Neither is caught by the OracleException handler, so
                    // both reach the caller unchanged.
                    string[] dpString = tcstring.Split(new string[] { "," }, StringSplitOptions.None);

                    string dpId = EscapeSqlValue(dpString[0]);
                    string boId = EscapeSqlValue(dpString[1]);

                    sbSqlQuery.AppendLine("SELECT *");
                    sbSqlQuery.AppendLine("FROM DPDETAILS WITH(NOLOCK)");
                    sbSqlQuery.AppendLine("WHERE TRIM(CURDPACCTITEM) = ''");
                    sbSqlQuery.AppendLine("AND SUBSTRING(CST, 1,");
                    // The leading part of CST compared with the DP id is min(9, trimmed length −
                    // 8) characters long. A 16-character CST gives 8 and a 20-character one gives
                    // 9.
                    sbSqlQuery.AppendLine("CASE WHEN 9 < LENGTH(RTRIM(CST)) - 8");
                    sbSqlQuery.AppendLine("THEN 9");
                    sbSqlQuery.AppendLine("ELSE LENGTH(RTRIM(CST)) - 8");
                    sbSqlQuery.AppendLine("END) =");
                    // {0} is the firm and {2} the DP id. {1} is the BO id, matched against the
                    // right end of CST over the BO id's own length.
                    sbSqlQuery.AppendLine(string.Format("'{2}' AND RIGHT(RTRIM(CST), LENGTH('{1}')) = '{1}' AND FIRMNUMBER = '{0}'", m_CurrUserObj.FirmNumber, boId, dpId));
                }
                else
                {
                    sbSqlQuery.AppendLine("SELECT * FROM DPDETAILS WITH(NOLOCK)");
                    sbSqlQuery.AppendLine(string.Format("WHERE FIRMNUMBER = '{0}' ", m_CurrUserObj.FirmNumber));
                }

                DbCommand dbCommandWrapper = null;
                // The Enterprise Library command runs the text directly. No gcErrormessage check
                // follows, so failures surface as exceptions from ExecuteDataSet.
                dbCommandWrapper = currentDatabase.GetSqlStringCommand(Convert.ToString(sbSqlQuery));
                dsRetun = currentDatabase.ExecuteDataSet(dbCommandWrapper);
                // Dispose is reached only when ExecuteDataSet returns.
                dbCommandWrapper.Dispose();
            }
            catch(OracleException ex)
            {
                // Oracle errors are rethrown as a plain Exception carrying the message alone;
                // other exceptions pass through unchanged.
                throw new Exception(ex.Message);
            }
            finally
            {
                // The session is ended even though this method ran its query on currentDatabase.
                DBConnection.Kill(m_DALInitconnection);
            }
            // The first table of the result is returned after the finally block has run.
            return dsRetun.Tables[0];
        }

        /// <summary>
        /// Cheque numbers of memoranda of type BP for one client and series, in the current
        /// financial year and firm.
        /// </summary>
        public DataTable getLastChequeNo(string ClientCode,string SeriesTag)
        {
            DataTable dtret = null;
            try
            {
                dtret = new DataTable();
                string tcString = string.Empty;


                tcString += " SELECT CHEQUENUMBER FROM BANKHEADER WITH(NOLOCK) ";
                tcString += " WHERE MEMORANDUMTYPE = 'BP' ";
                tcString += " AND CHEQUENUMBER IS NOT NULL ";
                // The client code and series tag are quoted through EscapeSqlValue, and the year
                // is the first four characters of FinancialYear. There is no ORDER BY, so the
                // matching numbers come back in whatever order the database returns them.
                tcString = tcString + " AND FIRMNUMBER = '" + m_CurrUserObj.FirmNumber + "' AND CLIENTCODE='" + EscapeSqlValue(ClientCode) + "' AND SERIESTAG ='" + EscapeSqlValue(SeriesTag) + "' AND FINYEAR = '" + m_CurrUserObj.FinancialYear.Substring(0, 4) + "'";



                dtret = m_DALInitconnection.Ld_Datatable(tcString);
              
                lcErrormessage = m_DALInitconnection.gcErrormessage;
                //is there an error?
                if (ErrorHelper.HasError(lcErrormessage))
                    throw new Exception(lcErrormessage);
                return dtret;
            }
            finally
            {
                DBConnection.Kill(m_DALInitconnection);
            }
        }

        /// <summary>
        /// Client list, optionally read for another financial year. tcPreFinYear switches the
        /// session's year for this call, and the original year is put back afterwards.
        /// </summary>
        public DataTable getClientlisttable(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcOrdercriteria, string tcMainstring, string tcSubstring, string tcBackend,string tcPreFinYear="")
        {
            DataTable dtret = null;
            try
            {

                // The user's year is saved so it can be restored on both the user object and the
                // connection.
                string lcFinyear = m_CurrUserObj.FinancialYear; 
                // The switch happens only for a non-blank year that differs from the current one.
                // Initconnection then re-initialises the session with the changed user object.
                if (!string.IsNullOrWhiteSpace(tcPreFinYear) && tcPreFinYear!= m_CurrUserObj.FinancialYear)
                {
                    m_CurrUserObj.FinancialYear = tcPreFinYear;
                    DBConnection.Initconnection(m_CurrUserObj, m_DALInitconnection, "");
                }
                dtret = new DataTable();
                Ldcommon.ldclasslibrary loClass = new Ldcommon.ldclasslibrary();
                  
                dtret = loClass.getClientlisttable(tnAngleselection, tnDatasessionid, tcDbfalias, tcOrdercriteria, tcMainstring, tcSubstring, tcBackend, m_DALInitconnection);
                // Both copies of the year are put back before the error check, so a returned error
                // still leaves the user object on its own year. An exception thrown by the routine
                // itself skips this restore.
                m_DALInitconnection.gcFinancialyear = lcFinyear;
                m_CurrUserObj.FinancialYear = lcFinyear;

                lcErrormessage = m_DALInitconnection.gcErrormessage;
                //is there an error?
                if (ErrorHelper.HasError(lcErrormessage))
                    throw new Exception(lcErrormessage);
                return dtret;
            }
            finally
            {
                DBConnection.Kill(m_DALInitconnection);
            }
        }

        /// <summary>
        /// Doubles every single quote so that a value can sit inside a '...' literal; O'Brien
        /// becomes O''Brien. A null value stays null, which string concatenation turns into
        /// nothing.
        /// </summary>
        private static string EscapeSqlValue(string tcValue)
        {
            return tcValue == null ? null : tcValue.Replace("'", "''");
        }
        #endregion
    }



    #endregion

}
