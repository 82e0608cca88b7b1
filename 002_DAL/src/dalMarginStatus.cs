/*
 * Declares dalMarginStatus as a partial class deriving from DalDispose, with a connection object
 * that the constructor sets up per user. Each public method passes that object to the
 * marginstatement component, disposes the helper objects it created, copies the connection's
 * gcErrormessage into gcErrormsg and checks it with ErrorHelper.HasError. Every public method ends
 * by passing the connection to DBConnection.Kill in a finally block. Marginexcircall also unpacks
 * extra flags from its substring argument and picks between a standard and a fast margin call.
 * When the message starts with "WF:", it may drop MTC bill rows and then writes the DataSet to an
 * XML file.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;

namespace DAL
{
    public partial class dalMarginStatus : DalDispose
    {
        /// <summary>
        /// Last error text copied from the connection after each component call; the "WF:" prefix
        /// check reads it.
        /// </summary>
        string gcErrormsg;

        Ldcommon.ldclasslibrary gddbconnection = null;
        Model.modUser guser = null;

        /// <summary>
        /// Sets up the connection object for the user with an empty third argument; every public
        /// method later hands it to DBConnection.Kill.
        /// </summary>
        public dalMarginStatus(Model.modUser currUser)
        {
            gddbconnection = new Ldcommon.ldclasslibrary();
            guser = currUser;
            DBConnection.Initconnection(currUser, gddbconnection, "");
        }
        public DataSet Marginexcircall(int tnLatestcircular, DateTime tdEnddate, string tcMainstring, string tcSubstring, string tcClispecfilter, DateTime tdTodaydate, DateTime tdBentopooldate,
                       int tnAngleselection, string tcClientfilter, int tnIncludePoastocks, int tnScripvarmargin, int tnPersonalstocks, DateTime tdT1receiptsdate, int tnClearbalance,
                       int tnEntireexchange, string tcExchangetype, DateTime tdMarketdate, DateTime tdVardate, int tnMasterstock, DataTable tblClientMaster, DataTable tblExchangeParameter,
                       string tcClientNameFilter, int tnExcludeeconfirm, string FileMiddleName, int tnCustomreport, int tnPrintonlybounced, int tnPrintonlyFailures,
                       int tnIgnoreinstitution, int tnMasterAsAddition, int tnBenToPoolActual, int tnIgnorecusaaccount, DateTime tdBentopoolenddate, int tnIncludelasclientstock,
                       out string vXmlFileName, int tnSegment, int tnPersonalvalfactor, int tnUseAgreementNumber, string FileDownLoadPath, int tnExcludecommodityclients
                       , int tnIgnoreSEBIMTF,int tnEarlyPayinatfullvalue,int tnTransfermodeclearance)
        {

            // Created before the try so the finally block can dispose them on every path.
            marginstatement.marginregulatorystatement Margin = new marginstatement.marginregulatorystatement();
            Ldcommon.ldclasslibrary Ldlibrary = new Ldcommon.ldclasslibrary();
            vXmlFileName = string.Empty;
            // Created before the try so an empty DataSet can be returned when a swallowed
            // exception stops the work early.
            DataSet a = new DataSet();
            try
            {
                int datasessionid = 0;
                string client = "Y";
                DataSet ds = new DataSet();
                vXmlFileName = string.Empty;
                string addissueclient = "false";
                string addmismatch = "false";
                int includewithheldcash = 0;
                // The substring may carry flags after "|$!|" separators: "ABC|$!|1|$!|0|$!|1"
                // yields tcSubstring "ABC", addissueclient "true", addmismatch "false" and
                // includewithheldcash 1. With fewer than three parts the text is used unchanged
                // and the flags stay off; a non-numeric flag part makes Convert throw.
                string[] s = tcSubstring.Split(new string[] { "|$!|" }, StringSplitOptions.None);
                if (s != null && s.Length >= 3)
                {
                    tcSubstring = s[0];
                    addissueclient = Convert.ToUInt32(s[1]) == 1 ? "true" : "false";
                    addmismatch = Convert.ToUInt32(s[2]) == 1 ? "true" : "false";
                    // The fourth part is optional, so a three-part string leaves
                    // includewithheldcash at 0.
                    includewithheldcash = s.Length > 3 && Convert.ToInt32(s[3]) == 1 ? 1 : 0;
                }
                // Builds a readable list of the settings, using the substring after flag removal,
                // for the option-history entry.
                string optionString = "Enddate: " + tdEnddate.ToString() + ",Mainstring: " + tcMainstring + ",Substring: " + tcSubstring + ",Clispecfilter: " + tcClispecfilter + ",Todaydate: " + tdTodaydate.ToString() + ",Bentopooldate: " + tdBentopooldate.ToString() + ",Angleselection: " + tnAngleselection.ToString() + "," +
                    "Clientfilter: " + tcClientfilter + ",Includepoastocks: " + tnIncludePoastocks.ToString() + ",Scripvarmargin: " + tnScripvarmargin.ToString() + ",Personalstocks: " + tnPersonalstocks.ToString() + ",T1receiptsdate: " + tdT1receiptsdate.ToString() + ",Clearbalance: " + tnClearbalance.ToString() + ",Entireexchange: " + tnEntireexchange.ToString() + ",Exchangetype: " + tcExchangetype +
                    ",Marketdate: " + tdMarketdate.ToString() + ",Vardate: " + tdVardate.ToString() + ",Masterstock: " + tnMasterstock.ToString() + ",ClientNameFilter: " + tcClientNameFilter + ",Excludeeconfirm: " + tnExcludeeconfirm.ToString() + ",Printonlybounced: " + tnPrintonlybounced.ToString() + ",PrintonlyFailures: " + tnPrintonlyFailures.ToString() +
                    ",Ignoreinstitution: " + tnIgnoreinstitution.ToString() + ",MasterAsAddition: " + tnMasterAsAddition.ToString() + ",BenToPoolActual: " + tnBenToPoolActual.ToString() + ",Latestcircular: " + tnLatestcircular.ToString() +
                    ",Ignorecusaaccount: " + tnIgnorecusaaccount.ToString() + ",Bentopoolenddate: " + tdBentopoolenddate.ToString() + ",Includelasclientstock: " + tnIncludelasclientstock.ToString() + ",Segment: " + tnSegment.ToString() +
                    ",Personalvalfactor:" + tnPersonalvalfactor.ToString() + ",UseAgreementNumber: " + tnUseAgreementNumber.ToString() + ",Excludecommodityclients: " + tnExcludecommodityclients.ToString() + ",ignoreSEBIMTF: " + tnIgnoreSEBIMTF.ToString()+",Earlypayinatfullvalue: " + tnEarlyPayinatfullvalue.ToString() + ",tnTransfermodeclearance: " + tnTransfermodeclearance.ToString() +
                     ",includewithheldrole:" + includewithheldcash;
                string strType = "Option";
                // Logged before the computation, so the entry exists even if the run fails.
                new dalLDClassLibrary(guser).OptionHistory("LD.dal.Marginexcircall", strType + ": " + optionString, 1541, "", "", "", 0, true, 1);
                DataSet dsComm = new DALManualTransEntryMTC(guser).getCommodity();
                // The issue-client flag selects the fast call. Only that call receives the early
                // pay-in, transfer mode clearance and withheld cash values.
                if (addissueclient == "true")
                    a = Margin.Marginexcircall_fast(datasessionid, client, tdEnddate, tcMainstring, tcSubstring, tcClispecfilter, tdTodaydate, tdBentopooldate,
                                                                 tnAngleselection, tcClientfilter, tnIncludePoastocks, tnScripvarmargin, tnPersonalstocks, tdT1receiptsdate, tnClearbalance,
                                                                 tnEntireexchange, tcExchangetype, tdMarketdate, tdVardate, tnMasterstock, gddbconnection, tcClientNameFilter, tnExcludeeconfirm,
                                                                 tnPrintonlybounced, tnPrintonlyFailures,
                                                                 tnIgnoreinstitution, Ldlibrary, tnMasterAsAddition, tnBenToPoolActual, tnLatestcircular, tnIgnorecusaaccount,
                                                                 tdBentopoolenddate, tnIncludelasclientstock, tnSegment, tnPersonalvalfactor, tnUseAgreementNumber,
                                                                 tnExcludecommodityclients, tnIgnoreSEBIMTF,tnEarlyPayinatfullvalue,tnTransfermodeclearance,includewithheldcash);
                else
                    a = Margin.Marginexcircall(datasessionid, client, tdEnddate, tcMainstring, tcSubstring, tcClispecfilter, tdTodaydate, tdBentopooldate,
                                                 tnAngleselection, tcClientfilter, tnIncludePoastocks, tnScripvarmargin, tnPersonalstocks, tdT1receiptsdate, tnClearbalance,
                                                 tnEntireexchange, tcExchangetype, tdMarketdate, tdVardate, tnMasterstock, gddbconnection, tcClientNameFilter, tnExcludeeconfirm,
                                                 tnPrintonlybounced, tnPrintonlyFailures,
                                                 tnIgnoreinstitution, Ldlibrary, tnMasterAsAddition, tnBenToPoolActual, tnLatestcircular, tnIgnorecusaaccount,
                                                 tdBentopoolenddate, tnIncludelasclientstock, tnSegment, tnPersonalvalfactor, tnUseAgreementNumber,
                                                 tnExcludecommodityclients, tnIgnoreSEBIMTF);

                gcErrormsg = gddbconnection.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormsg))
                    throw new Exception(gcErrormsg);
                // Only a message starting with "WF:" leads to filtering and saving; otherwise
                // vXmlFileName stays empty.
                if (gcErrormsg.Substring(0, 3) == "WF:")
                {


                    if (dsComm != null && dsComm.Tables.Count > 0 && dsComm.Tables[0].Rows.Count > 0)
                    {

                        // When UseCommodityinIBT in the first commodity row is "0", bill rows
                        // whose action is "MTC" are removed. Rows with a null action are kept
                        // because null differs from "MTC".
                        if (dsComm.Tables[0].Rows[0]["UseCommodityinIBT"].ToString() == "0")
                        {
                            //remove mtc rows 
                            DataTable dtBill = a.Tables["bill"];

                            var results = dtBill.AsEnumerable().Where(r => r.Field<string>("action") != "MTC");


                            if (results != null)
                            {
                                // CopyToDataTable throws on an empty sequence, so Clone gives an
                                // empty same-schema table when every row was MTC. Clear and Merge
                                // then refill the existing bill table in place.
                                dtBill = results.Any() ? results.CopyToDataTable() : dtBill.Clone();
                                a.Tables["bill"].Clear();
                                a.Tables["bill"].Merge(dtBill);

                            }
                        }
                    }

                    // Only the literal "Unique" is replaced by a GUID; any other value, including
                    // empty, is used as given.
                    if (FileMiddleName == "Unique")
                        FileMiddleName = Guid.NewGuid().ToString();
                    // FileDownLoadPath is used unless it is blank, and a backslash is inserted
                    // after the folder: "D:\out" with "abc" gives "D:\out\MARGINSTATEMENTabc.xml".
                    vXmlFileName = string.Format(@"{0}\MARGINSTATEMENT" + FileMiddleName + ".xml", !string.IsNullOrWhiteSpace(FileDownLoadPath) ? FileDownLoadPath : bllBase.getDownloadPath());
                    //For internal purpose, using inbuilt class WriteXml
                    a.WriteXml(vXmlFileName, XmlWriteMode.WriteSchema);
                }


            }
            catch (Exception ex)
            {
                // Exceptions whose message contains ResourcesMessage.Message2 are swallowed and
                // the DataSet built so far is returned; all others are rethrown.
                if (!ex.Message.Contains(ResourcesMessage.Message2))
                    throw ex;
            }
            finally
            {
                // Runs on every path, so the helpers are disposed and the connection killed even
                // after a swallowed or rethrown exception.
                Ldlibrary.Dispose();
                Margin.Dispose();
                DBConnection.Kill(gddbconnection);
            }

            return a;
        }

        public DataTable Margincsvexport(int tnDatasessionid, string tcBackend, DateTime tdEnddate, DateTime tdTodaydate, DateTime tdBentopooldate, DateTime tdMarketdate, DateTime tdVardate, string tcFilepath, out string tcCsvfile, int tnScripvarmargin, int tnIgnoreSEBIMTF)
        {
            try
            {
                DataTable a = null;
                marginstatement.marginregulatorystatement Margin = new marginstatement.marginregulatorystatement();
                Ldcommon.ldclasslibrary Ldlibrary = new Ldcommon.ldclasslibrary();
                // The component fills tcCsvfile through its out parameter and also receives
                // tnIgnoreSEBIMTF.
                a = Margin.Margincsvexport(tnDatasessionid, tcBackend, tdEnddate, tdTodaydate, tdBentopooldate, tdMarketdate, tdVardate, gddbconnection, tcFilepath, out tcCsvfile, tnScripvarmargin, Ldlibrary, tnIgnoreSEBIMTF);
                gcErrormsg = gddbconnection.gcErrormessage;
                // Helpers are disposed right after the call and before the error check, so an
                // error reported through gcErrormessage does not skip their disposal.
                Margin.Dispose();
                Margin = null;
                Ldlibrary.Dispose();
                Ldlibrary = null;
                if (ErrorHelper.HasError(gcErrormsg))
                {
                    throw new Exception(gcErrormsg);
                }
                return a;
            }
            finally
            {
                DBConnection.Kill(gddbconnection);
            }
        }
        /// <summary>
        /// Writes the table as comma-separated text and overwrites the file: a header from the
        /// columns, then one line per row. A DBNull becomes an empty field and values are unquoted,
        /// so columns A, B with a row (1, DBNull) give "A,B" then "1,".
        /// </summary>
        private static void DataTableToTextFile(DataTable x, String destinationFile)
        {
            StreamWriter destination = new StreamWriter(destinationFile, false);

            int columnCount = x.Columns.Count;

            for (int i = 0; i < columnCount; i++)
            {
                destination.Write(x.Columns[i]);
                if (i < columnCount - 1)
                    destination.Write(",");
            }

            destination.Write(destination.NewLine);

            foreach (DataRow myDataRow in x.Rows)
            {
                for (int i = 0; i < columnCount; i++)
                {
                    if (!Convert.IsDBNull(myDataRow[i]))
                    {
                        destination.Write(myDataRow[i].ToString());
                    }
                    if (i < columnCount - 1)
                        destination.Write(",");
                }
                destination.Write(destination.NewLine);
            }

            destination.Close();
        }
        public DataTable MarginClientList(DateTime tdTransactiondate, DateTime tdTranlessdate, int tnAngleselection, string tcClientfilter, string tcClientNameFilter,
                                               int tnExcludeeconfirm, string OptionType, int tnPrintonlybounced, int tnPrintonlyFailures, int tnIgnoreinstitution, DateTime tdVardate, int tnSegment, int tnExcludecommodityclients,int tnIgnoreSEBIMTF)
        {
            try
            {
                int a = 0;
                DataTable rsTable = null;
                // Logs every argument through bllBase.FileWrite before the call, including the
                // connection object's text form and the session id 0.
                bllBase.FileWrite("MarginClientList", tdTransactiondate.ToString() + "," + tdTranlessdate.ToString() + "," +
                                                      gddbconnection?.ToString() + "," + tnAngleselection.ToString() + "," + a.ToString() + "," + tcClientfilter +
                                                      "," + tcClientNameFilter + "," + tnExcludeeconfirm.ToString() + "," + tnPrintonlybounced.ToString() + "," +
                                                      tnPrintonlyFailures.ToString() + "," + tnIgnoreinstitution.ToString() + "," + tdVardate.ToString() + "," + tnSegment.ToString() +
                                                      "," + tnExcludecommodityclients.ToString() +","+ tnIgnoreSEBIMTF.ToString());
                marginstatement.marginregulatorystatement Margin = new marginstatement.marginregulatorystatement();
                Ldcommon.ldclasslibrary Ldlibrary = new Ldcommon.ldclasslibrary();
                rsTable = Margin.Marginclientlist(tdTransactiondate, tdTranlessdate, gddbconnection, tnAngleselection, a, tcClientfilter, tcClientNameFilter,
                                                tnExcludeeconfirm, tnPrintonlybounced, tnPrintonlyFailures, tnIgnoreinstitution, Ldlibrary, tdVardate, tnSegment, tnExcludecommodityclients,tnIgnoreSEBIMTF);
                gcErrormsg = gddbconnection.gcErrormessage;
                Margin.Dispose();
                Margin = null;
                Ldlibrary.Dispose();
                Ldlibrary = null;
                // Both the error check and the empty-result check apply only when OptionType is
                // empty; any other OptionType returns the table as it came back.
                if (OptionType == "")
                    if (ErrorHelper.HasError(gcErrormsg))
                    {
                        throw new Exception(gcErrormsg);
                    }
                if (OptionType == "")
                    if (!(rsTable.Rows.Count > 0))
                        throw new Exception("No Records avaliable in Margin Client List");
                return rsTable;
            }
            finally
            {
                DBConnection.Kill(gddbconnection);
            }
        }
    }
}
