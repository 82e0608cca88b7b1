/*
 * Provides data access for editing demat trades. Each instance opens a connection through
 * DBConnection.Initconnection on its own ldclasslibrary object. Its methods then either delegate
 * to Manualdemat.dematdetails or run hand-built SQL through that object's Ld_Datatable. The
 * library object is shared state: calls leave their outcome in its gcErrormessage, and each read
 * method checks that field right after the call and throws when ErrorHelper.HasError flags it. The
 * delegating methods first write an option-history entry through dalLDClassLibrary, and string
 * inputs placed into SQL literals go through SqlText.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Manualdemat;

namespace DAL
{
    public partial class dalAutoDematModification
    {
        private Database database;
        private modUser currUserObj;
        /// <summary>
        /// The connection and helper object shared by every call on this instance. Its
        /// gcErrormessage holds the outcome of the most recent operation, so each call must be
        /// checked before the next one overwrites it.
        /// </summary>
        Ldcommon.ldclasslibrary oLdClassPitch = null;
        DbCommand DbCmd = null;
        /// <summary>
        /// The library object is created and the user is set before Initconnection, so the
        /// connection is opened on that object for this user. The returned message is kept in a
        /// local and not inspected.
        /// </summary>
        public dalAutoDematModification(modUser vCurrUserObj)
        {
            oLdClassPitch = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            string tcMessage = "";
            tcMessage = DBConnection.Initconnection(CurrUserObj, oLdClassPitch, tcMessage);
            database = DBHelper.GetDatabase(CurrUserObj);
        }
        private modUser CurrUserObj
        {
            get { return currUserObj; }
            set { currUserObj = value; }
        }

        /// <summary>
        /// Escapes a value for a single-quoted SQL literal by doubling each apostrophe, so ab'c
        /// becomes ab''c. A null value becomes an empty string, so the literal stays well formed.
        /// </summary>
        private static string SqlText(string tcValue)
        {
            return (tcValue ?? string.Empty).Replace("'", "''");
        }

        /// <summary>
        /// Logs the request, then passes every argument plus the shared library object to
        /// dematdetails, which fills the table. The outcome is read afterwards from gcErrormessage,
        /// not from the returned table.
        /// </summary>
        public DataTable getClientlisttable(int clientcodeAngle, int tnDatasessionid, string tcDbfalias, string tcOrdercriteria, string tcCashstring, string tcFostring, string tcBackend, string tcMainString = "")
        {
            string tcErrMsg = "";
            string historymsg = "";
            historymsg = "AldeRia" + "-" + "ChDematModification" + "-" + "Get Client list Details" ;
            short px = 834;
            dalLDClassLibrary test = new dalLDClassLibrary(CurrUserObj);
            test.OptionHistory("AldeRia", historymsg, px, LDFAautomation.modAppConstants.Csfaerrorlog, "", "", 0, true);
            Manualdemat.dematdetails ManDemat = new Manualdemat.dematdetails();
            DataTable clientlistdt = new DataTable();
            clientlistdt = ManDemat.getClientlisttable(clientcodeAngle, tnDatasessionid, tcDbfalias, tcOrdercriteria, tcCashstring,
                        tcFostring, tcBackend, oLdClassPitch, tcMainString);
            tcErrMsg = oLdClassPitch.gcErrormessage;
            // Any message flagged by ErrorHelper.HasError is thrown as-is as the exception text.
            if (ErrorHelper.HasError(tcErrMsg)) throw new Exception(tcErrMsg);
            return clientlistdt;
        }

        public DataTable getDemattradesforedit(int tnAngleselection, string tcDematsettlementfilter, DateTime tdStartdate, DateTime tdEnddate, string tcClientfilter,
              string tcScripfilter, string tcMethod, string tcTrantype, string tcDepository)
        {
            try
            {
                string tcErrMsg = "";
                string historymsg = "";
                // The history text records the start date, the client filter and the scrip filter,
                // separated by -%-.
                historymsg = "AldeRia" + "-" + "ChDematModification" + "-" + "Get Demat Trades for edit" + "-" + tdStartdate.ToString(LDFAautomation.modAppConstants.CsDateFormat) + "-%-" + tcClientfilter + "-%-" + tcScripfilter;
                short px = 834;
                dalLDClassLibrary test = new dalLDClassLibrary(CurrUserObj);
                test.OptionHistory("AldeRia", historymsg, px, LDFAautomation.modAppConstants.Csfaerrorlog, "", "", 0, true);
                Manualdemat.dematdetails ManDemat = new Manualdemat.dematdetails();
                DataTable clientlistdt = new DataTable();
                clientlistdt = ManDemat.getDemattradesforedit(tnAngleselection, tcDematsettlementfilter, oLdClassPitch, tdStartdate, tdEnddate, tcClientfilter,
                           tcScripfilter, tcMethod, tcTrantype, tcDepository);

                tcErrMsg = oLdClassPitch.gcErrormessage;
                if (ErrorHelper.HasError(tcErrMsg)) throw new Exception(tcErrMsg);
                return clientlistdt;
            }
            catch (Exception e)
            {
                // Rethrows with the first three characters of the message removed, so a message
                // such as ABCNo data reaches the caller as No data. The original exception type
                // and stack trace are not kept.
                throw new Exception(e.Message.Substring(3).ToString());
            }

        }


        /// <summary>
        /// Applies edited trades from an XML file in the download folder. It does not throw on a
        /// helper error; it returns a string the caller must interpret.
        /// </summary>
        public string setClienttradesforbrtrf(string tcTradexmlfile, string tcDematOptionType, string tcDematTransactionType, DateTime tdTransactionDate, string tcClientCode, string tcScripCode)
        {
            try
            {
                string historymsg = "";
                historymsg = "AldeRia" + "-" + "AutoDematModification" + "-" + "Update Demat Trades" + "-" + tdTransactionDate.ToString(LDFAautomation.modAppConstants.CsDateFormat) + "-%-" + tcClientCode + "-%-" + tcScripCode;
                short px = 834;
                dalLDClassLibrary test = new dalLDClassLibrary(CurrUserObj);
                test.OptionHistory("AldeRia", historymsg, px, LDFAautomation.modAppConstants.Csfaerrorlog, "", "", 0, true);
                Manualdemat.dematdetails ManDemat = new Manualdemat.dematdetails();

                string tcErrorMessage = string.Empty;
                string lcValue = bllBase.getDownloadPath();
                // The file name is appended to the download path with no separator added, so any
                // separator must already be on one side. The folder is also passed to the helper
                // on its own.
                bool status = ManDemat.setDemattradesforEdit(lcValue + tcTradexmlfile, tcDematOptionType, tcDematTransactionType, lcValue, oLdClassPitch);

                tcErrorMessage = oLdClassPitch.gcErrormessage;
                // Only the first three characters are compared with the OK constant, so an OK
                // message with trailing detail still counts as success and returns True or False.
                // Any other message is returned as the result text itself.
                if (tcErrorMessage.Substring(0,3).Equals(LDFAautomation.modAppConstants.CsOkMessage))
                    tcErrorMessage = status.ToString();

                return tcErrorMessage;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }

        }

        /// <summary>
        /// Returns demat-account rows for one party id, optionally narrowed to one exchange code,
        /// ordered by transaction, date and serial number. The same batch then selects nominee
        /// demat ids for that party.
        /// </summary>
        public DataTable getDpIDDepository(string tcinternalcode, string tcDpCode, string tcOptionType=" ")
        {            
            string tcErrorMessage = string.Empty;
            DataTable lcDataTable = new DataTable();            
            string lcSql = string.Empty;
            lcSql = "SELECT a.cdpid as CDPID, a.cacccode as CACCCODE, a.cclientcode as CCLIENTCODE, ";
            lcSql += " a.cholderno as CHOLDERNO, a.csubholderno as CSUBHOLDERNO, a.ctransid as CTRANSID, ";
            lcSql += "        a.cquanreld as CQUANRELD, a.cquanpleded as CQUANPLEDED, a.cquanpurcha as CQUANPURCHA, ";
            lcSql += "        a.cquansale as CQUANSALE,  a.cstatus as CSTATUS, a.cauthid as CAUTHID,a.ndetail as NDETAIL, ";
            lcSql += "        a.cquanpurcha as QTY, a.ctransaction as TRANSTYPE, a.hdate as HDATETIME, a.srno as SRNO, ";
            lcSql += "        a.cexchcode as CEXCHCODE,clienttransactiondetail< fields: USERID, SYSTEMIP, LOCATION, CHOLDERNO, MACHINENAME > as clienttransactiondetail,";
            lcSql += "        (select cholderno from cltholder where cclientcode = a.cclientcode) as clthcholderno, ";
            lcSql += "        (select csubholderno from cltholder where cclientcode = a.cclientcode) as cltcsubholderno   ";
            lcSql += " from " + "ClientDpID" + " a ";
            lcSql += " where a.cpartyid = '" + SqlText(tcinternalcode) + "'" ;
            if (!string.IsNullOrWhiteSpace(tcDpCode))
                lcSql += " and cexchcode = '" + SqlText(tcDpCode) + "'";
            lcSql += " and cfirmno = '" + CurrUserObj.FirmNumber + "'";
            lcSql += "order by a.ctransaction, a.hdate, a.srno ";
            lcSql += " select clithcodenomine.Cdmatid as CDMATID ";
            lcSql += " from " + "clithco##nomine" + " clithcodenomine ";
            lcSql += " where clithcodenomine.cpartyid = '" + SqlText(tcinternalcode) + "'";            
            // Only the exact value Exportcontract adds the filter that drops nominee rows with an
            // empty client code or demat id. The default single space is whitespace, so it skips
            // this filter.
            if (!string.IsNullOrWhiteSpace(tcOptionType) && tcOptionType=="Exportcontract")
            {
                lcSql += " ";
                lcSql += "and  clithcodenomine.cclientcode <> '' and clithcodenomine.cdmatid <> '' ";
            }
            // Runs the whole batch through the shared library object; success or failure is read
            // from gcErrormessage afterwards.
            lcDataTable = oLdClassPitch.Ld_Datatable(lcSql);
            tcErrorMessage = oLdClassPitch.gcErrormessage;
            if (ErrorHelper.HasError(tcErrorMessage))
                throw new Exception(tcErrorMessage);
            return lcDataTable;
        }
        /// <summary>
        /// Looks up one client and direct-code pair within the firm. The name column joins client
        /// name and direct name with ' - ', and ifnull substitutes a single space for either part
        /// when it is null.
        /// </summary>
        public DataTable getDirectCodeDetails(string tcClientCode, string tcDirectCode)
        {
            string tcErrorMessage = string.Empty;
            DataTable lcDataTable = new DataTable();
            string lcSql = string.Empty;
            lcSql = "select a.cclientcode, a.cDirectcode ";
            lcSql += "     ,ifnull(a.cclientname,' ') + ' - '+ ifnull(a.cDirectname,' ') as cDirectname ";
            lcSql += " from " + "cltdistrib" + " a ";
            lcSql += " where a.cclientcode = '" + SqlText(tcClientCode) + "'" + " and a.cDirectcode = '" + SqlText(tcDirectCode) + "'" + " and fic_mis_id = '" + CurrUserObj.FirmNumber + "'";
            lcDataTable = oLdClassPitch.Ld_Datatable(lcSql);
            tcErrorMessage = oLdClassPitch.gcErrormessage;
            if (ErrorHelper.HasError(tcErrorMessage))
                throw new Exception(tcErrorMessage);
            return lcDataTable;
        }
        /// <summary>
        /// Returns client code, party id and a display column of the form email1 - (cglname), where
        /// cglname is taken from cltgeneral for the matching holder. A null email or cglname
        /// becomes a single space.
        /// </summary>
        public DataTable getClientDetails(string tcClientCode)
        {
            string tcErrorMessage = string.Empty;
            DataTable lcDataTable = new DataTable();
            string lcSql = string.Empty;
            lcSql = "select isnull(a.cclientcode,' ') as cclientcode ";            
            lcSql += " ,isnull(b.cemail1,' ') + ' - '+ '(' +  ifnull((select cglname from cltgeneral where rtrim(cholderno) = rtrim(b.cholderno)),' ')  + ')' as cemail1 ";
            lcSql += "   ,a.cpartyid ";
            lcSql += " from " + "client" + " a ";
            lcSql += "     ,cltholder" + " b "; 
            lcSql += " where a.cclientcode = '" + SqlText(tcClientCode) + "'"+" and a.cclientcode = b.cclientcode" + " and a.fic_mis_id = '" + CurrUserObj.FirmNumber + "'";
            // Appends the library's operator filter, built for the cltholder alias b. and column
            // cf_oprname.
            lcSql += oLdClassPitch.Loginoperatorfilter("b.", "cf_oprname", 1, true);
            lcDataTable = oLdClassPitch.Ld_Datatable(lcSql);
            tcErrorMessage = oLdClassPitch.gcErrormessage;
            if (ErrorHelper.HasError(tcErrorMessage))
                throw new Exception(tcErrorMessage);
            return lcDataTable;
        }
    }
}
