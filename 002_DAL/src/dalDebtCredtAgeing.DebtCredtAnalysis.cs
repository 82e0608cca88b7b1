/*
 * Runs the debtor/creditor ageing calculation and saves its result as an XML file for download.
 * getDebtCredtAnalysis records an option-history entry, then passes its filters, bucket-day values
 * and the ldlibAddon connection to Ageingdetails.Debtcredageing. An error message left by that
 * routine, or an empty result, becomes an exception. On success the table is written with its
 * schema under a GUID-based name in the download folder, and that name goes back through
 * lcXmlFileName. The connection is released in finally whatever the outcome.
 */
using System;
using System.Linq;
using System.Data;
using System.Xml.Serialization;
using System.Web.Hosting;

using Oracle.ManagedDataAccess.Client;
using Ldcommon;
using Model;
using Ageing;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.SqlClient;

namespace DAL
{
    /// <summary>
    /// Data access for the debtor and creditor ageing report. The constructor opens the connection
    /// on ldlibAddon, and both methods below use that same connection.
    /// </summary>
    public partial class dalDebtCredtAgeing : DalDispose
    {

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private modUser moCurrUserObj;

        public DataTable getDebtCredtAnalysis(int tnDatasessionid, DateTime tdTransactiondate, string tcDatacriteria, int tnTotaldays1, int tnTotaldays2, int tnTotaldays3, string tcDbfalias, int tnAngleselection, double tnAmount, string tcBackend, int tnIgnorefirmnumber, string tcMainstring, string tcSubstring, int tnTotaldays4, int tnTotaldays5, int tnTotaldays6, int tnTotaldays7, int tnTotaldays8, int tnTotaldays9, int tnTotaldays10, int tnTotaldays11, int tnTotaldays12, DateTime tdMarketDate, DateTime tdPoadate, int tnAgeingasperLD, string tcFirmfilter, string tcActiveClients, ref string p_Error, out string lcXmlFileName, out string tcSebiageingdate, int tnIncludepreviousyear)
        {
            DataTable loCommandresult = new DataTable();
            // Set before any work so callers get an empty name unless the XML file is actually
            // written; tcSebiageingdate is filled by Debtcredageing.
            lcXmlFileName = string.Empty;
            Ldcommon.ldclasslibrary lbLogheaderid = new Ldcommon.ldclasslibrary();
            Ageingdetails lbobjAgeing = new Ageingdetails();

            try
            {
                string lcActivityCode = string.Empty;
                lcActivityCode = "DBT_CRDT_AGEING_RPT";
                dalLDClassLibrary objdal = new dalLDClassLibrary(CurrUserObj);

                // Logged before the ageing runs, so the access is recorded even when the report
                // later fails.
                objdal.OptionHistory("Debt_Credt Ageing", lcActivityCode, 2125, "User Access", "", "", 0, true, 1);

                loCommandresult = lbobjAgeing.Debtcredageing(tnDatasessionid, tdTransactiondate, tcDatacriteria, tnTotaldays1,
                                tnTotaldays2, tnTotaldays3, tcDbfalias, tnAngleselection, tnAmount, tcBackend, tnIgnorefirmnumber,
                                tcMainstring, tcSubstring, tnTotaldays4, tnTotaldays5, tnTotaldays6, tnTotaldays7, tnTotaldays8,
                                tnTotaldays9, tnTotaldays10, tnTotaldays11, tnTotaldays12, tnAgeingasperLD, tcFirmfilter,
                                this.ldlibAddon,
                                out tcSebiageingdate,
                                tnIncludepreviousyear);

                // Debtcredageing reports failures through ldlibAddon.gcErrormessage instead of
                // throwing, so the message is checked here and raised as an exception.
                p_Error = ldlibAddon.gcErrormessage;
                if (ErrorHelper.HasError(p_Error))
                    throw new Exception(p_Error);

                // An empty table counts as a failure, so callers never get a zero-row result and
                // no file is written for it.
                if (loCommandresult.Rows.Count <= 0)
                    throw new Exception("No data found...!");

                // A fresh GUID per call keeps repeated or concurrent runs from overwriting each
                // other's files, e.g. clientsfile_<guid>.xml.
                string lcuniqueGuid = "clientsfile_" + Guid.NewGuid().ToString();

                string lcXmlPath = bllBase.getDownloadPath();
                // The table name becomes the element name of each row in the written XML.
                loCommandresult.TableName = "BoltonClientsfile";

                // WriteSchema embeds column definitions so the file can be read back into a
                // DataTable of the same shape; the path is a plain concatenation, so the download
                // path must end in a separator.
                loCommandresult.WriteXml(lcXmlPath + lcuniqueGuid + ".xml", XmlWriteMode.WriteSchema);

                // Returned without folder or extension; the caller rebuilds the full path from it.
                lcXmlFileName = lcuniqueGuid;

                return loCommandresult;
            }
            catch (Exception e)
            {
                // Only the message is carried into the new exception.
                throw new Exception(e.Message);
            }
            finally
            {
                // Runs on success and failure alike, so ldlibAddon is released after every call.
                DBConnection.Kill(ldlibAddon);
            }
        }

    }
}
