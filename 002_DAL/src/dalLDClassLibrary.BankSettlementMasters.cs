/*
 * Reads master lists (banks, families, subfamilies, team leaders, introducers, relationships,
 * dealers, settlements, bill prefixes) into DataTables, builds a brokerage export, turns the
 * user's subbranch codes into an SQL fragment and logs menu use. Most methods hand the shared
 * m_DALInitconnection to an Ldcommon.ldclasslibrary or Veldevio.clientdetail fetcher, then read
 * the connection's gcErrormessage into the shared lcErrormessage field and throw if
 * ErrorHelper.HasError reports a problem. Every method passes m_DALInitconnection to
 * DBConnection.Kill in its finally block, on success and on failure alike. The settlement readers
 * instead test the message's first two characters for "OK" and can be told to ignore it.
 */
using System;
using System.Data;
using System.Linq;
using Model;
using Oracle.ManagedDataAccess.Client;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.ServiceModel;
using System.Data.OleDb;

using Ldcommon;
using Model;

namespace DAL
{
    public partial class dalLDClassLibrary
    {
        /// <summary>
        /// Runs its own SQL against the firm's bank table; the table name is "bankmast" followed by
        /// the current user's FirmNumber, so each firm reads a separate table.
        /// </summary>
        public DataTable getBankmaster(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, int tnOrder)
        {
            DataTable ldt_Bankmaster = null;

            try
            {
                string lcSql = string.Empty;
                // The second column joins the trimmed bankcode, three spaces and the trimmed
                // shortname, then cuts and pads the result to exactly 40 characters. For example,
                // bankcode "SBI  " and shortname "STATE BANK" give "SBI   STATE BANK" followed by
                // 24 spaces.
                lcSql = lcSql + "select bank, rpad(substr((rtrim(bankcode)||'   '||rtrim(shortname)),1,40),40,' ') bankcode";
                // Rows with deactivate equal to 1 are left out. Under SQL null rules, rows whose
                // deactivate is null are left out as well.
                lcSql = lcSql + " from bankmast" + m_CurrUserObj.FirmNumber + " where deactivate!=1";
                ldt_Bankmaster = m_DALInitconnection.Ld_Datatable(lcSql);
                lcErrormessage = m_DALInitconnection.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage)) throw new Exception(lcErrormessage);

                return ldt_Bankmaster;
            }
            finally
            {

                DBConnection.Kill(m_DALInitconnection);
            }
        }
        /// <summary>
        /// The session id goes first and the angle selection second here, the reverse of the other
        /// list readers, and the arguments are passed on in that order.
        /// </summary>
        public DataTable GetFamilyMaster(int tnDatasessionid, int tnAngleselection, string tcBackend)
        {
            DataTable ldt_Familymaster = null;
            try
            {
                Ldcommon.ldclasslibrary Familymaster = new Ldcommon.ldclasslibrary();

                ldt_Familymaster = Familymaster.getFamilymaster(tnDatasessionid, tnAngleselection, tcBackend, m_DALInitconnection);

                lcErrormessage = m_DALInitconnection.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage)) throw new Exception(lcErrormessage);

                return ldt_Familymaster;
            }
            finally
            {
                DBConnection.Kill(m_DALInitconnection);
            }
        }

        /// <summary>
        /// Passes tnSortorder to the shared library along with the selection and search strings;
        /// the row order comes from that library.
        /// </summary>
        public DataTable GetSubfamily(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, int tnSortorder)
        {
            DataTable ldt_Subfamily = null;
            try
            {
                Ldcommon.ldclasslibrary Subfamily = new Ldcommon.ldclasslibrary();

                ldt_Subfamily = Subfamily.getSubfamily(tnAngleselection, tnDatasessionid, tcDbfalias, tcMainstring, tcSubstring, tnSortorder, m_DALInitconnection);

                lcErrormessage = m_DALInitconnection.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage)) throw new Exception(lcErrormessage);

                return ldt_Subfamily;
            }
            finally
            {

                DBConnection.Kill(m_DALInitconnection);
            }

        }


        /// <summary>
        /// Uses the same fetch, error check and Kill sequence as the other list readers.
        /// </summary>
        public DataTable GetTeamLeaderMaster(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring)
        {
            DataTable ldt_Teamleadermaster = null;

            try
            {
                Ldcommon.ldclasslibrary Teamleadermaster = new Ldcommon.ldclasslibrary();

                ldt_Teamleadermaster = Teamleadermaster.getTeamleadermaster(tnAngleselection, tnDatasessionid, tcDbfalias, tcMainstring, tcSubstring, m_DALInitconnection);

                lcErrormessage = m_DALInitconnection.gcErrormessage;

                if (ErrorHelper.HasError(lcErrormessage))
                {
                    throw new Exception(lcErrormessage);
                }
                return ldt_Teamleadermaster;

            }
            finally
            {
                DBConnection.Kill(m_DALInitconnection);
            }
        }
        public DataTable GetIntroducerMaster(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring)
        {
            DataTable ldt_Introduermaster = null;

            try
            {
                Ldcommon.ldclasslibrary Introduermaster = new Ldcommon.ldclasslibrary();

                ldt_Introduermaster = Introduermaster.getIntroducermaster(tnAngleselection, tnDatasessionid, tcDbfalias, tcMainstring, tcSubstring, m_DALInitconnection);

                lcErrormessage = m_DALInitconnection.gcErrormessage;

                if (ErrorHelper.HasError(lcErrormessage))
                {
                    throw new Exception(lcErrormessage);
                }
                return ldt_Introduermaster;

            }
            finally
            {
                DBConnection.Kill(m_DALInitconnection);
            }
        }
        /// <summary>
        /// The local names say "Introducer", but the call fetches the relationship master.
        /// </summary>
        public DataTable GetRelationshipMaster(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring)
        {
            DataTable ldt_Introduermaster = null;

            try
            {
                Ldcommon.ldclasslibrary Introduermaster = new Ldcommon.ldclasslibrary();

                ldt_Introduermaster = Introduermaster.getRelationshipmaster(tnAngleselection, tnDatasessionid, tcDbfalias, tcMainstring, tcSubstring, m_DALInitconnection);

                lcErrormessage = m_DALInitconnection.gcErrormessage;

                if (ErrorHelper.HasError(lcErrormessage))
                {
                    throw new Exception(lcErrormessage);
                }
                return ldt_Introduermaster;

            }
            finally
            {
                DBConnection.Kill(m_DALInitconnection);
            }
        }
        public DataTable GetDealerMaster(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, int tnSortorder)
        {
            DataTable ldt_Dealermaster = null;
            try
            {
                Ldcommon.ldclasslibrary Dealermaster = new Ldcommon.ldclasslibrary();

                ldt_Dealermaster = Dealermaster.getDealermaster(tnAngleselection, tnDatasessionid, tcDbfalias, tcMainstring, tcSubstring, tnSortorder, m_DALInitconnection);
                lcErrormessage = m_DALInitconnection.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage)) throw new Exception(lcErrormessage);

                return ldt_Dealermaster;
            }
            finally
            {

                DBConnection.Kill(m_DALInitconnection);
            }

        }
        /// <summary>
        /// Logs the menu use through a new instance for the same user, then builds a randomly
        /// numbered .xls name in the download folder. The clientdetail routine fills the table and
        /// sets lcBrokerageOutputFilename.
        /// </summary>
        public DataTable GetFTBrokerageExport(DateTime tdStartdate, DateTime tdEnddate, out string lcBrokerageOutputFilename, int tnProducttype)
        {
            DataTable ldt_BrokerageExport = null;
           
            try
            {
                int lnOption = 2381;
                string lcMenuName = "XS_VELDEVIOGENERATE";
                dalLDClassLibrary instance = new dalLDClassLibrary(m_CurrUserObj);
                // Calls an eight-argument OptionHistory overload, not the three-argument version
                // at the end of this file.
                instance.OptionHistory("XS_VELDEVIOGENERATE", lcMenuName, lnOption, " ", "", "", 0, true);
                Random loRandom = new Random();
                // Random.Next gives a non-negative int, so the name looks like
                // "_FTLedgerExportReport_1834072231.xls".
                string lcfilename = "_FTLedgerExportReport_" + loRandom.Next().ToString() + ".xls";
                string loPath = bllBase.getDownloadPath();

                Veldevio.clientdetail FTBrokerage = new Veldevio.clientdetail();
                ldt_BrokerageExport = FTBrokerage.ftBrokerageexport(tdStartdate, tdEnddate, loPath, out lcBrokerageOutputFilename, lcfilename, tnProducttype, m_DALInitconnection);

                lcErrormessage = m_DALInitconnection.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                {
                    throw new Exception(lcErrormessage);
                }

                return ldt_BrokerageExport;

            }
            finally
            {
                DBConnection.Kill(m_DALInitconnection);
            }
        }


        // Clientsettlement Settlement master reading
        public DataTable getSettlementmaster(int tnDatasessionid, int tnAngleselection, string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdTransactiondate, bool Message = true)
        {
            // If Message is true, any error text that does not start with "OK" is thrown. If
            // Message is false, the table is returned whatever the error text says.
            DataTable ldt_Settlementmaster = null;
            try
            {
                Ldcommon.ldclasslibrary FTBrokerage = new Ldcommon.ldclasslibrary();

                ldt_Settlementmaster = FTBrokerage.getSettlementmaster(tnDatasessionid, tnAngleselection, tcExchangecode, tcBooktypecode, tnSettlement,
                                                                                                           tdTransactiondate, m_DALInitconnection);

                lcErrormessage = m_DALInitconnection.gcErrormessage;
                // A message shorter than two characters makes Substring throw, and the catch below
                // turns that into a plain Exception too.
                if (Message ? lcErrormessage.Substring(0, 2) != "OK" : false) throw new Exception(lcErrormessage);


                return ldt_Settlementmaster;
            }
            catch (Exception ex)
            {
                // Only the message survives the rewrap. The original exception type and stack
                // trace are lost.
                throw new Exception(ex.Message);
            }
            finally
            {

                DBConnection.Kill(m_DALInitconnection);
            }
        }

        public DataTable getSettlementmasterwithoutexception(int tnDatasessionid, int tnAngleselection, string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdTransactiondate, bool Message = true)
        {
            // Starts as an empty table so that callers get a table, not null, when the fetch
            // itself throws.
            DataTable ldt_Settlementmaster = new DataTable();
            try
            {
                Ldcommon.ldclasslibrary FTBrokerage = new Ldcommon.ldclasslibrary();

                ldt_Settlementmaster = FTBrokerage.getSettlementmaster(tnDatasessionid, tnAngleselection, tcExchangecode, tcBooktypecode, tnSettlement,
                                                                                                           tdTransactiondate, m_DALInitconnection);

                lcErrormessage = m_DALInitconnection.gcErrormessage;
                // The double negation reduces to Message && not "OK", so with Message false the
                // error text is ignored.
                if (!(!Message ? true : lcErrormessage.Substring(0, 2) == "OK")) throw new Exception(lcErrormessage);

                return ldt_Settlementmaster;
            }
            catch (Exception)
            {
                // Every exception is swallowed here. If the fetch succeeded and only the "OK"
                // check failed, the fetched table is returned. If the fetch threw, the empty table
                // created above is returned.
                return ldt_Settlementmaster;
            }
            finally
            {

                DBConnection.Kill(m_DALInitconnection);
            }
        }

        /// <summary>
        /// Reads the settlement master of another firm by briefly swapping the firm number on the
        /// shared user object.
        /// </summary>
        public DataTable getOtherFirmSettlementmaster(int tnDatasessionid, int tnAngleselection, string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdTransactiondate, string OtherFirmNumber, bool Message = true)
        {
            DataTable ldt_Settlementmaster = null;
            try
            {
                Ldcommon.ldclasslibrary FTBrokerage = new Ldcommon.ldclasslibrary();
                string lcBamasterFirmnumber = m_CurrUserObj.FirmNumber;
                // The connection is reinitialised with the swapped user object so that the fetch
                // below runs under OtherFirmNumber.
                m_CurrUserObj.FirmNumber = OtherFirmNumber;
                string lsErrormsg = DBConnection.Initconnection(m_CurrUserObj, m_DALInitconnection, string.Empty);

                ldt_Settlementmaster = FTBrokerage.getSettlementmaster(tnDatasessionid, tnAngleselection, tcExchangecode, tcBooktypecode, tnSettlement,
                                                                                                          tdTransactiondate, m_DALInitconnection);
                // The original firm number is put back before the error check, so an error thrown
                // after a completed fetch still leaves the user on their own firm.
                m_CurrUserObj.FirmNumber = lcBamasterFirmnumber;
                lcErrormessage = m_DALInitconnection.gcErrormessage;
                if ((Message ? lcErrormessage.Substring(0, 2) != "OK" : false)) throw new Exception(lcErrormessage);


                return ldt_Settlementmaster;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {

                DBConnection.Kill(m_DALInitconnection);
            }
        }
        /// <summary>
        /// Follows the usual pattern: shared-library fetch, error check, then Kill.
        /// </summary>
        public DataTable getBillprefix(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring)
        {
            DataTable ldt_Billprefix = null;
            try
            {

                Ldcommon.ldclasslibrary obj = new Ldcommon.ldclasslibrary();
                ldt_Billprefix = obj.getBillprefix(tnAngleselection, tnDatasessionid, tcDbfalias, tcMainstring, tcSubstring, m_DALInitconnection);

                lcErrormessage = m_DALInitconnection.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                {
                    throw new Exception(lcErrormessage);
                }

                return ldt_Billprefix;
            }
            finally
            {

                DBConnection.Kill(m_DALInitconnection);
            }
        }

        /// <summary>
        /// Builds a fragment from the connection's subbranch codes. Blank codes are skipped and the
        /// others are trimmed. With codes "A", "B": the loop gives "A','B','", each "','" becomes
        /// "') or subbranchclient in ('", the quoted result ends in "(''", and removing "''" leaves
        /// "'A') or subbranchclient in ('B') or subbranchclient in (". With no usable codes the
        /// result is "".
        /// </summary>
        public string GetAccountCode()
        {
            try
            {
                string lcString = "";

                foreach (string lcCode in m_DALInitconnection.gaSubbranchclient)
                {
                    if (lcCode.Trim() != "") lcString = lcString + lcCode.Trim() + "','";
                }
                lcString = "'" + lcString.Replace ("','","') or subbranchclient in ('")  + "'";
                // This also removes any doubled quote inside a code, not just the empty trailing
                // pair.
                lcString = lcString.Replace("''", "");
                return lcString;
                
            }
            finally
            {

                DBConnection.Kill(m_DALInitconnection);
            }
        }

        /// <summary>
        /// Inserts one OPTIONHISTORY row with the database time and user, the firm number, the
        /// upper-cased user name, the menu name, AspUniqId, the login IP and the resolution.
        /// </summary>
        public void OptionHistory(string MenuName, int AspUniqId, string Resolution = " ")
        {
            try
            {
                string lcSql = "Insert into OPTIONHISTORY values (SYSDATE,USER,";
                object loDB = lcSql;
                // Single quotes in each text value are doubled so they stay inside their SQL
                // literals, and nulls become empty strings. UserName has no null fallback, so it
                // must be set. Casting to object first does not change the string that results.
                lcSql = loDB + "'" + (m_CurrUserObj.FirmNumber ?? "").Replace("'", "''") + "','" + m_CurrUserObj.UserName.ToUpper().Replace("'", "''") + "','','" + (MenuName ?? "").Replace("'", "''") + "'," + AspUniqId + "," + "'" + (m_DALInitconnection.gcLoginipaddress ?? "").Replace("'", "''") + "','" + (Resolution ?? "").Replace("'", "''") + "','')";
                // The insert goes through Ld_Datatable, and its returned table is not used; only
                // the error message is checked.
                DataTable ldt_Optionhistory = m_DALInitconnection.Ld_Datatable(lcSql);

                lcErrormessage = m_DALInitconnection.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage)) throw new Exception(lcErrormessage);

            }
            finally
            {
                DBConnection.Kill(m_DALInitconnection);
            }
        }
    }



}
