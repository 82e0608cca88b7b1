/*
 * Runs demat payout processing for the business layer and packages the results for the caller.
 * Each public method logs an option-history entry and calls dalDematDetails, which does the main
 * work. The DataTables it returns are mapped into lists of ModDematDetails, which Compressor packs
 * into a clsZipFile. Payoutupload first refuses a file whose header already exists in
 * VW_NSDLPAYOUTHEADER, and it can decrypt an encrypted upload before handing the file name on.
 * SavePayoutupload later reads a compressed, serialized list back from the download folder, writes
 * it out through XmlFileWriter and passes that path to the data layer. Every data-layer call
 * receives dirPath.DirPath from the constructor, never the tcFileDirectory argument.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using Model;
using DAL;
using System.IO;
using System.Globalization;
using System.Security.Cryptography;
namespace BLL
{
    /// <summary>
    /// Each instance is bound to one user: the constructor fixes both fields, and every data-layer
    /// object is created fresh for each call from currUserObj.
    /// </summary>
    public class bllDematDetails : BllDisposable
    {
        /// <summary>
        /// Passed to every DAL object and supplies FirmNumber for the duplicate-upload query in
        /// Payoutupload.
        /// </summary>
        Model.modUser currUserObj;
        /// <summary>
        /// Resolved once from the user by bllCommon.filedirectory; only its DirPath is read, as the
        /// directory argument of every data-layer call.
        /// </summary>
        Model.GetDirPath dirPath = null;

        /// <summary>
        /// The user must be given at construction because dirPath is derived from it here and is
        /// never reassigned afterwards.
        /// </summary>
        public bllDematDetails(Model.modUser currUser)
        {
            currUserObj = currUser;
            dirPath = bllCommon.filedirectory(currUserObj);
        }

        /// <summary>
        /// Resolves a settlement type for the exchange and book type, runs the data-layer direct
        /// payout with it, and returns the resulting rows mapped by GetDematDetailsList_Sales and
        /// compressed. Both the resolved type and the caller's tnSettlementtype are forwarded as
        /// separate arguments.
        /// </summary>
        public clsZipFile DirectPayoutupload(int tnDatasessionid, string tcCashsettlementfilter, string tcPhysicalsettlementfilter, string tcDematsettlementfilter, string tcPayinpayoutsettlementfilter, string tcExCashsettlementfilter,
            string tcDematdetails, string tcFilename, string tcFileDirectory, string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcDepository, DateTime tdLedgerupto, string tcNodeliverysettlementfilter, string tcExchangeOperation,
            DateTime tdNextSettleDate, int tnSettlementtype, string tcMainFilename, DateTime tdTransactiondate, int tnCommonFileformat, int tnAsbadetails)
        {
            // Stays 0 when the settlement master returns nothing or has no row for this exchange
            // and book type, and 0 is then what the data layer receives.
            int nSettlementtype = 0;

            DataTable dtSettlementtype = new DataTable();

            // Logged before any lookup, so the history entry exists even if a later step throws.
            new DAL.dalLDClassLibrary(currUserObj).OptionHistory("Demat Details", "Payoutupload", 2569, "", "", "", 0, true, 1);

            // The settlement master is read for tdNextSettleDate; this variable is reused below to
            // hold the payout result.
            dtSettlementtype = new DAL.dalLDClassLibrary(currUserObj).getSettlementmaster(0, 98, "", "", 0, tdNextSettleDate, true);

            if (dtSettlementtype != null && dtSettlementtype.Rows.Count > 0)
            {
                // Both sides are trimmed before comparing, so an exchange code passed as "AB "
                // still matches a CSETTLEMENTTYPE of "AB". Of several matching rows, only the
                // first is used.
                var Settlementwise = dtSettlementtype.AsEnumerable().Where(row => row.Field<string>("CSETTLEMENTTYPE").Trim() == tcExchangecode.Trim() && row.Field<string>("CSERIESCODE").Trim() == tcBooktypecode.Trim()).FirstOrDefault();

                if (Settlementwise != null)
                {
                    // Field<int> requires the column to hold an Int32; any other stored type makes
                    // the cast throw.
                    nSettlementtype = Settlementwise.Field<int>("NSETTLEMENTTYPE");
                }
            }
            
            // The returned table replaces the settlement-master table held in the same variable;
            // only this second table is mapped below.
            dtSettlementtype = new DAL.dalDematDetails(currUserObj).DirectPayoutupload(tnDatasessionid, tcCashsettlementfilter, tcPhysicalsettlementfilter, tcDematsettlementfilter, tcPayinpayoutsettlementfilter, tcExCashsettlementfilter,
            tcDematdetails, tcFilename, dirPath.DirPath, tcExchangecode, tcBooktypecode, tnSettlement, tcDepository, tdLedgerupto, tcNodeliverysettlementfilter, tcExchangeOperation,
            nSettlementtype, tnSettlementtype, tcMainFilename, tdTransactiondate, tnCommonFileformat,tnAsbadetails);

            return Compressor.Execute(GetDematDetailsList_Sales(dtSettlementtype), true);
        }
        /// <summary>
        /// Refuses a duplicate upload, optionally decrypts the file, logs, runs the data-layer
        /// payout and compresses the returned tables into lists. Which lists are built depends on
        /// tcDematdetails and on the table count.
        /// </summary>
        public clsZipFile Payoutupload(int tnDatasessionid, string tcCashsettlementfilter, string tcPhysicalsettlementfilter, string tcDematsettlementfilter, string tcPayinpayoutsettlementfilter, string tcExCashsettlementfilter, 
            string tcSource, string tcDematdetails, string tcFilename, string tcFileDirectory, string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcDepository, DateTime tdLedgerupto, DateTime tdTransactiondate, 
            DateTime tdTransactionplus2date, DateTime tdBuyindate, string tcPayoutallocation, string tcNodeliverysettlementfilter, int tnNextsalesdeliveryfirst, int tnTilldateholding, DateTime tdHoldingupto, int tnGrossPayin, 
            bool DeleteDP89, int tnSettlementtype, string tcIgnorePayinpayoutsettlementfilter, int tnDp57enabled, int tnMultidp, string tcOddlotBooktypecode, int tnOddlotSettlement, int tnAdjustPledgeqty,DateTime tdPledgedate, 
            string tcMainFilename, int tnCommonFileformat, int tnNSDLEncryFile)
        {
            // The header view uses different column names, so the cash settlement filter is
            // rewritten by plain substring replacement. For example, "CEXCHANGECODE='X' and
            // NSETTLEMENT=5" becomes "CEXCHCODE='X' and NSETTLEMENTNO=5".
            string sfilterlastsave = tcCashsettlementfilter.Replace("CEXCHANGECODE", "CEXCHCODE");
            sfilterlastsave = sfilterlastsave.Replace("CBOOKTYPECODE", "CSERIESCODE");
            sfilterlastsave = sfilterlastsave.Replace("NSETTLEMENT", "NSETTLEMENTNO");
            sfilterlastsave = sfilterlastsave.Replace("DTRANSACTIONDATE", "DUPLOADDATE");
            // The rewritten filter is appended as-is after the firm condition, so it must already
            // be a complete SQL condition on the view's columns.
            string sqrylastsave = "select CFILENAME,CSOURCE,CMAINFILENAME,DUPLOADDATE from VW_NSDLPAYOUTHEADER where NFIRMID=" + currUserObj.FirmNumber + " and " + sfilterlastsave;
            DataTable dtlastsave = new DAL.dalLDClassLibrary(currUserObj).LD_DataTable(sqrylastsave, true);

            // Any matching header row stops the upload before decryption, logging or the
            // data-layer call, and the message carries the first column of the first row,
            // CFILENAME.
            if (dtlastsave != null && dtlastsave.Rows.Count > 0) throw new Exception("This File has been Already Uploaded " + dtlastsave.Rows[0][0].ToString());

            // When tnNSDLEncryFile is 1, the uploaded file in the download folder is decrypted
            // into that same folder. The method reports problems through its returned string
            // instead of throwing once its key stage has passed.
            if (tnNSDLEncryFile == 1) {
                // Passed as the cipherText parameter, which NSDL_File_Encryption_Decryption
                // Base64-decodes and decrypts to obtain the file key.
                var key = "YOUR_NSDL_FILE_KEY";
                // Mode "D" selects decryption. An input ending in ".csv.encrypted" is written out
                // without the ".encrypted" part.
                var sVal = NSDL_File_Encryption_Decryption(key, bllBase.getDownloadPath("") + tcFilename, bllBase.getDownloadPath(""), "D");
                // Keeps tcFilename in step with the decrypted output name, e.g.
                // "pay.csv.encrypted" becomes "pay.csv". A name without that suffix is left
                // unchanged.
                tcFilename = tcFilename.Replace(".csv.encrypted", ".csv");
            }

            DataSet dsNSDL = new DataSet();
            // The success message is logged before the data-layer call below runs.
            new DAL.dalLDClassLibrary(currUserObj).OptionHistory("Demat Details", "Payoutupload For " + tdTransactiondate.ToString("dd/MM/yyyy") + " Successfully Completed  !!!", 2535, "", "", "", 0, true, 1);
            // The returned DataSet is read by position for the first four tables and by the names
            // "Table4" to "Table6" for the rest.
            dsNSDL = new DAL.dalDematDetails(currUserObj).Payoutupload(tnDatasessionid, tcCashsettlementfilter, tcPhysicalsettlementfilter, tcDematsettlementfilter, tcPayinpayoutsettlementfilter, tcExCashsettlementfilter,
            tcSource, tcDematdetails, tcFilename, dirPath.DirPath, tcExchangecode, tcBooktypecode, tnSettlement, tcDepository, tdLedgerupto, tdTransactiondate,
            tdTransactionplus2date, tdBuyindate, tcPayoutallocation, tcNodeliverysettlementfilter, tnNextsalesdeliveryfirst, tnTilldateholding, tdHoldingupto, tnGrossPayin,
            DeleteDP89, tnSettlementtype, tcIgnorePayinpayoutsettlementfilter, tnDp57enabled, tnMultidp, tcOddlotBooktypecode, tnOddlotSettlement, tnAdjustPledgeqty, tdPledgedate, tcMainFilename, tnCommonFileformat);

            // The whole DataSet is written through XmlFileWriter under "NSDL" before any list is
            // built.
            XmlFileWriter.DataSetToXml(dsNSDL, "NSDL");

            List<ListContainer> lstContainer = new List<ListContainer>();

            // With tcDematdetails "Y" and more than two tables, seven lists are compressed in this
            // fixed order: details, EPI, benefit, grade, PI, payout and Dp57.
            if (dsNSDL != null && dsNSDL.Tables.Count > 2 && tcDematdetails == "Y")
            {
                lstContainer = Compressor.AddCollection(new byte[][]
                {
                    Compressor.ExeByte(GetDematDetailsList(dsNSDL.Tables[0]), ""),
                    Compressor.ExeByte(GetDematDetailsList_EPI(dsNSDL.Tables[1]), ""),
                    Compressor.ExeByte(GetDematDetailsList_Benefit(dsNSDL.Tables[2]), ""),
                    Compressor.ExeByte(GetDematDetailsList_Grade(dsNSDL.Tables[3]), ""),
                    Compressor.ExeByte(GetDematDetailsList_PI(dsNSDL.Tables["Table4"]), ""),
                    Compressor.ExeByte(GetDematDetailsList_Payout(dsNSDL.Tables["Table5"]), ""),
                    Compressor.ExeByte(GetDematDetailsList_Dp57(dsNSDL.Tables["Table6"]), "")
                });
            }
            else if (dsNSDL != null && dsNSDL.Tables.Count > 0)
            {
                // In every other case with at least one table, the first table is mapped as
                // holdings and followed by the PI, payout and Dp57 lists.
                lstContainer = Compressor.AddCollection(new byte[][]
                {
                    Compressor.ExeByte(GetDematDetailsList_Holding(dsNSDL.Tables[0]), ""),
                    Compressor.ExeByte(GetDematDetailsList_PI(dsNSDL.Tables["Table4"]), ""),
                    Compressor.ExeByte(GetDematDetailsList_Payout(dsNSDL.Tables["Table5"]), ""),
                    Compressor.ExeByte(GetDematDetailsList_Dp57(dsNSDL.Tables["Table6"]), "")
                });
            }

            // When dsNSDL is null or has no tables, lstContainer is still the empty list created
            // above, and that is what gets compressed.
            return Compressor.Execute(lstContainer, true);
        }
        /// <summary>
        /// Reads the compressed, serialized list that the client left in the download folder and
        /// writes it to a file through XmlFileWriter. It then hands that file's path to the
        /// data-layer save. Both branches always return null.
        /// </summary>
        public clsZipFile SavePayoutupload(string tcSource, string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcDepository, DateTime tdTransactiondate, string tcPayoutxmlfile, int tnHoldalwaysclear, DateTime tdPayoutdate,
            string tcDematdetails, DateTime tdDeliveryoutdate, bool tlDirectupload, int tnBlockrecord)
        {
            // The "NSDL" source is handled as a list of GetValuationRangeDetails, with every
            // column kept and no option-history entry.
            if (tcSource == "NSDL")
            {
                byte[] byteOutput = Compressor.ConvertFileToByteArr(bllBase.getDownloadPath("") + tcPayoutxmlfile);
                // The file holds compressed bytes, so it is uncompressed before deserializing.
                byte[] unzipedByte = Compressor.getUncompressByteArray(byteOutput);

                // The as-cast yields null when the serialized object is not a
                // List<GetValuationRangeDetails>.
                var ret = Serialization.Server.Deserialize(unzipedByte) as List<GetValuationRangeDetails>;
                DataTable rt = XmlFileWriter.ListToDataTable(ret);
                // Written under the same name as the uploaded file. The path given to the data
                // layer below is that name plus ".csv" in the download folder.
                XmlFileWriter.DataTableToXml(rt, tcPayoutxmlfile, true);

                int nUserCode = 0;
                string cxmlpath = bllBase.getDownloadPath("");

                DataTable dt1 = new DataTable();
                // The user code is passed as 0, and all three dates are cut to their date part.
                dt1 = new DAL.dalDematDetails(currUserObj).SavePayoutupload(nUserCode, tcSource, dirPath.DirPath, tcExchangecode, tcBooktypecode, tnSettlement, tcDepository, tdTransactiondate.Date,
                cxmlpath + tcPayoutxmlfile + ".csv", cxmlpath, tnHoldalwaysclear, tdPayoutdate.Date, tcDematdetails, tdDeliveryoutdate.Date, tlDirectupload, tnBlockrecord);
                return null;
            }
            else
            {
                // For other sources the history code and text depend on whether this is a direct
                // upload (2569) or a normal one (2535).
                if(tlDirectupload)
                    new DAL.dalLDClassLibrary(currUserObj).OptionHistory("Demat Details", "Direct Payoutupload For " + tdTransactiondate.ToString("dd/MM/yyyy") + " Successfully Completed  !!!", 2569, "", "", "", 0, true, 1);
                else
                    new DAL.dalLDClassLibrary(currUserObj).OptionHistory("Demat Details", "Payoutupload For " + tdTransactiondate.ToString("dd/MM/yyyy") + " Successfully Completed  !!!", 2535, "", "", "", 0, true, 1);

                byte[] byteOutput = Compressor.ConvertFileToByteArr(bllBase.getDownloadPath("") + tcPayoutxmlfile);
                byte[] unzipedByte = Compressor.getUncompressByteArray(byteOutput);

                // The as-cast yields null for any other serialized type, and the Where below would
                // then throw ArgumentNullException.
                var ret = Serialization.Server.Deserialize(unzipedByte) as List<ModDematDetails>;

                // Only rows with a non-blank client name and ndeleterecords equal to 0 are saved.
                // A row whose name is only spaces is dropped.
                ret = ret.Where(x => !String.IsNullOrWhiteSpace(x.CCLIENTNAME) && x.ndeleterecords == 0).ToList();

                DataTable rt = XmlFileWriter.ListToDataTable(ret);

                // Allow-list of column names, matched below as upper-cased name followed by a
                // comma.
                string cellallow = "INDICATOR,PRODUCTCODE,CRECFROMCLIENTNAME,CRECFROMBRANCHCODE,CRECFROMCLIENTDPCODE,CRECFROMCLIENTDPID,CRECDEPOSITORY,OLDPRODUCTCODE";

                // Walks the columns from last to first, so removing one does not shift the indexes
                // still to be visited.
                for(int i=rt.Columns.Count-1;i>=0;i--) {
                    // A column named "Indicator" is trimmed and upper-cased to "INDICATOR," and
                    // kept; "CSCRIPCODE," is not in the list, so that column is removed.
                    if (!cellallow.Contains(rt.Columns[i].ColumnName.Trim().ToUpper() + ","))
                    {
                        rt.Columns.Remove(rt.Columns[i].ColumnName);
                    }
                }

                // Written only after the columns are trimmed, so the file contains just the
                // allowed columns.
                XmlFileWriter.DataTableToXml(rt, tcPayoutxmlfile, true);

                DataTable dt1 = new DataTable();
                int nUserCode = 0;
                string cxmlpath = bllBase.getDownloadPath("");
                // Same data-layer call and file path convention as the "NSDL" branch.
                dt1 = new DAL.dalDematDetails(currUserObj).SavePayoutupload(nUserCode, tcSource, dirPath.DirPath, tcExchangecode, tcBooktypecode, tnSettlement, tcDepository, tdTransactiondate.Date,
                cxmlpath + tcPayoutxmlfile + ".csv", cxmlpath, tnHoldalwaysclear, tdPayoutdate.Date, tcDematdetails, tdDeliveryoutdate.Date, tlDirectupload, tnBlockrecord);

                return null;
            }
        }

        /// <summary>
        /// Builds one ModDematDetails from two lookups. The client list supplies name, branch and
        /// group, and the group code is then passed into the master-details query.
        /// </summary>
        public ModDematDetails getClientmasterdetails(string tcExchangecode, string tcClientcode, int tnProductcode, string tcDepository, DateTime tdLedgerupto)
        {
            DataTable dtClient = new DataTable();
            ModDematDetails objDemat = new ModDematDetails();

            // Single quotes in the client code are doubled and null becomes an empty string. For
            // example, AB'1 is sent as CCLIENTCODE='AB''1'.
            dtClient = new DAL.dalDematDetails(currUserObj).getClientlisttable("CCLIENTCODE='" + (tcClientcode ?? "").Replace("'", "''") + "'");

            // An empty or null result stops here, before the second lookup runs.
            if (dtClient == null || dtClient.Rows.Count == 0) throw new Exception("Client Not Found");

            // Convert.ToString turns DBNull into an empty string, so a missing name or branch
            // yields "" rather than an exception.
            objDemat.CCLIENTNAME = Convert.ToString(dtClient.Rows[0]["CCLIENTNAME"]);
            objDemat.CBRANCHCODE = Convert.ToString(dtClient.Rows[0]["CBRANCHCODE"]);
            string lcClientgroup = Convert.ToString(dtClient.Rows[0]["CGROUPCODE"]);

            dtClient = new DAL.dalDematDetails(currUserObj).getClientmasterdetails(tcExchangecode, tcClientcode, tnProductcode, tcDepository, tdLedgerupto, lcClientgroup);

            // Only the first row of the master-details result is read, so that query is expected
            // to return at least one row.
            DataRow x = dtClient.Rows[0];
            objDemat.CDEMATGRADE = bllBase.String(x["CDEMATGRADE"], true);
            objDemat.FINBALANCE = bllBase.Double(x["FINBALANCE"]);
            objDemat.CPAYOUTSTATUS = bllBase.String(x["CPAYOUTSTATUS"], true);
            objDemat.CPOAACCOUNT = bllBase.String(x["CPOAACCOUNT"], true);
            objDemat.CBENDPCODE = bllBase.String(x["CBENDPCODE"], true);
            objDemat.CBENDPID = bllBase.String(x["CBENDPID"], true);
            objDemat.CGIVDEPOSITORY = bllBase.String(x["CGIVDEPOSITORY"], true);
            objDemat.CCLIENTDPCODE = bllBase.String(x["CCLIENTDPCODE"], true);
            objDemat.CCLIENTDPID = bllBase.String(x["CCLIENTDPID"], true);
            objDemat.CCLIENTGIVDEPOSITORY = bllBase.String(x["CCLIENTGIVDEPOSITORY"], true);
            objDemat.NPRODUCTCODE = bllBase.Int32(x["NPRODUCTCODE"]);

            return objDemat;
        }

        /// <summary>
        /// Logs the request, then passes the caller's filter unchanged to the data layer as a
        /// condition, and compresses the client list mapped by bllCommon.GetClientMaster.
        /// </summary>
        public clsZipFile getClientlisttable(string tcMainfilter)
        {
            new DAL.dalLDClassLibrary(currUserObj).OptionHistory("Demat Details", "Client List", 2535, "", "", "", 0, true, 1);

            DataTable dtClient = new DAL.dalDematDetails(currUserObj).getClientlisttable(tcMainfilter);

            return Compressor.Execute(bllCommon.GetClientMaster(dtClient), true);
        }

        /// <summary>
        /// Maps the first payout table into detail rows. Columns guarded by Columns.Contains fall
        /// back to 0 or "" when absent. Every other indexed column must exist or the row indexer
        /// throws.
        /// </summary>
        private List<ModDematDetails> GetDematDetailsList(DataTable dt)
        {
            try
            {
                int i = 0;
                // RowId comes from a counter captured by the lambda, so rows are numbered 0, 1, 2
                // in table order. Some properties read differently named columns: NSTKPICKUP from
                // NSTOCKPICKUP, nRecfromProductcode from OLDPRODUCTCODE, NINDICATOR from
                // INDICATOR, nDeleteRecord from RECSTATUS. The receiving DP code and id use
                // StringWithoutTrim.
                return dt.Rows.Cast<DataRow>().ToList().Select(x => new Model.ModDematDetails()
                {
                    RowId = i++,
                    CCLIENTCODE = bllBase.String(x["CCLIENTCODE"], true),
                    CCLIENTNAME = bllBase.String(x["CCLIENTNAME"], true),
                    CBRANCHCODE = bllBase.String(x["CBRANCHCODE"], true),
                    CRECFROM = bllBase.String(x["CRECFROM"], true),
                    CSCRIPCODE = bllBase.String(x["CSCRIPCODE"], true),
                    CSCRIPNAME = bllBase.String(x["CSCRIPNAME"], true),
                    CEXCHCODE = bllBase.String(x["CEXCHCODE"], true),
                    CEXCHANGECODE = bllBase.String(x["CEXCHANGECODE"], true),
                    CEXCHOPERATION = bllBase.String(x["CEXCHOPERATION"], true),
                    CBOOKTYPECODE = bllBase.String(x["CBOOKTYPECODE"], true),
                    CBOOKTYPE = bllBase.String(x["CBOOKTYPE"], true),
                    NSETTLEMENT = bllBase.Double(x["NSETTLEMENT"]),

                    NTRANSACTIONNO = bllBase.Double(x["NTRANSACTIONNO"]),
                    DTRANSACTIONDATE = bllBase.DateTime(x["DTRANSACTIONDATE"]),
                    NSTKPICKUP = bllBase.Double(x["NSTOCKPICKUP"]),
                    FINBALANCE = bllBase.Double(x["FINBALANCE"]),
                    CPAYOUTSTATUS = bllBase.String(x["CPAYOUTSTATUS"], true),
                    CPOAACCOUNT = bllBase.String(x["CPOAACCOUNT"], true),
                    CISINCODE = bllBase.String(x["CISINCODE"], true),
                    CBENDPCODE = bllBase.String(x["CBENDPCODE"], true),
                    CBENDPID = bllBase.String(x["CBENDPID"], true),
                    CGIVDEPOSITORY = bllBase.String(x["CGIVDEPOSITORY"], true),
                    CCLIENTDPCODE = bllBase.String(x["CCLIENTDPCODE"], true),
                    CCLIENTDPID = bllBase.String(x["CCLIENTDPID"], true),
                    CCLIENTGIVDEPOSITORY = bllBase.String(x["CCLIENTGIVDEPOSITORY"], true),
                    NPRODUCTCODE = bllBase.Int32(x["NPRODUCTCODE"]),
                    NEXPRODUCTCODE = dt.Columns.Contains("NEXPRODUCTCODE") ? bllBase.Int32(x["NEXPRODUCTCODE"]) : 0,
                    NMARKETRATE = bllBase.Double(x["NMARKETRATE"]),
                    NBENTRANSFER = bllBase.Double(x["NBENTRANSFER"]),

                    DPAYOUTDATE = bllBase.DateTime(x["DPAYOUTDATE"]),
                    NSIPDELQTY = bllBase.Double(x["NSIPDELQTY"]),
                    CRECFROMCLIENTNAME = bllBase.String(x["CRECFROMCLIENTNAME"], true),
                    CRECFROMBRANCHCODE = bllBase.String(x["CRECFROMBRANCHCODE"], true),
                    CRECFROMCLIENTDPCODE = bllBase.StringWithoutTrim(x["CRECFROMCLIENTDPCODE"], true),
                    CRECFROMCLIENTDPID = bllBase.StringWithoutTrim(x["CRECFROMCLIENTDPID"], true),
                    CRECDEPOSITORY = bllBase.String(x["CRECDEPOSITORY"], true),
                    nRecfromProductcode = bllBase.Int32(x["OLDPRODUCTCODE"]),
                    NINDICATOR = bllBase.Int32(x["INDICATOR"]),
                    nDeleteRecord = dt.Columns.Contains("RECSTATUS") ? bllBase.Int32(x["RECSTATUS"]) : 0,
                    nEarlyPayin = dt.Columns.Contains("NEARLYPAYIN") ? bllBase.Int32(x["NEARLYPAYIN"]) : 0,
                    CBGCOLOR = "",
                    Sortorder = dt.Columns.Contains("NSORTORDER") ? bllBase.String(x["NSORTORDER"], true) : "",
                    nTotalqty = BLLConverter.GetDouble(x, "NTRANSACTIONQTY"),
                    nDemattrannumber = BLLConverter.GetDouble(x, "NDEMATTRANNUMBER"),
                    ndeleterecords = BLLConverter.GetInt32(x, "NDELETERECORDS"),
                    nCuspaRecord = BLLConverter.GetDouble(x, "NCUSPARECORD")
                }).ToList();
            }
            catch (Exception ex)
            {
                // Any mapping exception, such as a missing column, is rethrown to the caller of
                // the public method.
                throw ex;
            }
        }

        /// <summary>
        /// Maps the direct-payout result for DirectPayoutupload. Only NSORTORDER is optional here;
        /// NACTUALQTYREC and the other columns are required.
        /// </summary>
        private List<ModDematDetails> GetDematDetailsList_Sales(DataTable dt)
        {
            try
            {
                int i = 0;
                // RowId numbering starts at 0 for each call because the counter is local.
                return dt.Rows.Cast<DataRow>().ToList().Select(x => new Model.ModDematDetails()
                {
                    RowId = i++,
                    CCLIENTCODE = bllBase.String(x["CCLIENTCODE"], true),
                    CCLIENTNAME = bllBase.String(x["CCLIENTNAME"], true),
                    CBRANCHCODE = bllBase.String(x["CBRANCHCODE"], true),
                    CRECFROM = bllBase.String(x["CRECFROM"], true),
                    CSCRIPCODE = bllBase.String(x["CSCRIPCODE"], true),
                    CSCRIPNAME = bllBase.String(x["CSCRIPNAME"], true),
                    CEXCHCODE = bllBase.String(x["CEXCHCODE"], true),
                    CEXCHOPERATION = bllBase.String(x["CEXCHOPERATION"], true),
                    CBOOKTYPECODE = bllBase.String(x["CBOOKTYPECODE"], true),
                    CBOOKTYPE = bllBase.String(x["CBOOKTYPE"], true),
                    NSETTLEMENT = bllBase.Double(x["NSETTLEMENT"]),
                    DPAYOUTDATE = bllBase.DateTime(x["DPAYOUTDATE"]),

                    NTRANSACTIONNO = bllBase.Double(x["NTRANSACTIONNO"]),
                    DTRANSACTIONDATE = bllBase.DateTime(x["DTRANSACTIONDATE"]),

                    NACTUALQTYREC = bllBase.Double(x["NACTUALQTYREC"]),
                    NSTKPICKUP = bllBase.Double(x["NSTOCKPICKUP"]),
                    FINBALANCE = bllBase.Double(x["FINBALANCE"]),
                    CPAYOUTSTATUS = bllBase.String(x["CPAYOUTSTATUS"], true),
                    CPOAACCOUNT = bllBase.String(x["CPOAACCOUNT"], true),
                    CISINCODE = bllBase.String(x["CISINCODE"], true),
                    CBENDPCODE = bllBase.String(x["CBENDPCODE"], true),
                    CBENDPID = bllBase.String(x["CBENDPID"], true),
                    CGIVDEPOSITORY = bllBase.String(x["CGIVDEPOSITORY"], true),
                    CCLIENTDPCODE = bllBase.String(x["CCLIENTDPCODE"], true),
                    CCLIENTDPID = bllBase.String(x["CCLIENTDPID"], true),
                    CCLIENTGIVDEPOSITORY = bllBase.String(x["CCLIENTGIVDEPOSITORY"], true),
                    NPRODUCTCODE = bllBase.Int32(x["NPRODUCTCODE"]),
                    NMARKETRATE = bllBase.Double(x["NMARKETRATE"]),
                    NBENTRANSFER = bllBase.Double(x["NBENTRANSFER"]),

                    Sortorder = dt.Columns.Contains("NSORTORDER") ? bllBase.String(x["NSORTORDER"], true) : "",
                    nCuspaRecord = BLLConverter.GetDouble(x, "NCUSPARECORD")
                }).ToList();
            }
            catch (Exception ex)
            {
                // Rethrows mapping failures unchanged.
                throw ex;
            }
        }

        /// <summary>
        /// Maps the EPI table without RowId. Several properties take differently named columns:
        /// CEXCHANGECODE from CEXCHCODE, NDELQTY from NTOBEGIVEN and CGIVDEPOSITORY from
        /// CDEMATGRADE.
        /// </summary>
        private List<ModDematDetails> GetDematDetailsList_EPI(DataTable dt)
        {
            try
            {
                return dt.Rows.Cast<DataRow>().ToList().Select(x => new Model.ModDematDetails()
                {
                    CEXCHANGECODE = bllBase.String(x["CEXCHCODE"], true),
                    CBOOKTYPE = bllBase.String(x["CBOOKTYPE"], true),
                    NSETTLEMENT = bllBase.Double(x["NSETTLEMENT"]),
                    CSCRIPCODE = bllBase.String(x["CSCRIPCODE"], true),
                    CSCRIPNAME = bllBase.String(x["CSCRIPNAME"], true),
                    CISINCODE = bllBase.String(x["CISINCODE"], true),
                    NDELQTY = bllBase.Double(x["NTOBEGIVEN"]),
                    CCLIENTDPCODE = bllBase.String(x["CCLIENTDPCODE"], true),
                    CCLIENTDPID = bllBase.String(x["CCLIENTDPID"], true),
                    CGIVDEPOSITORY = bllBase.String(x["CDEMATGRADE"], true),
                    NTRANSACTIONNO = bllBase.Double(x["NTRANSACTIONNO"]),
                    DTRANSACTIONDATE = bllBase.DateTime(x["DTRANSACTIONDATE"]),
                    CRECDEPOSITORY = bllBase.String(x["CRECDEPOSITORY"], true),
                    CBOOKTYPECODE = bllBase.String(x["CBOOKTYPECODE"], true),
                    nCuspaRecord = BLLConverter.GetDouble(x, "NCUSPARECORD")
                }).ToList();
            }
            catch (Exception ex)
            {
                // Rethrows mapping failures unchanged.
                throw ex;
            }
        }

        /// <summary>
        /// Only the ISIN code is read from each PI row.
        /// </summary>
        private List<ModDematDetails> GetDematDetailsList_PI(DataTable dt)
        {
            try
            {
                return dt.Rows.Cast<DataRow>().ToList().Select(x => new Model.ModDematDetails()
                {
                    CISINCODE = bllBase.String(x["CISINCODE"], true)
                }).ToList();
            }
            catch (Exception ex)
            {
                // Rethrows mapping failures unchanged.
                throw ex;
            }
        }

        /// <summary>
        /// Each payout row carries just the transaction number, exchange code and book type code.
        /// </summary>
        private List<ModDematDetails> GetDematDetailsList_Payout(DataTable dt)
        {
            try
            {
                return dt.Rows.Cast<DataRow>().ToList().Select(x => new Model.ModDematDetails()
                {
                    NTRANSACTIONNO = bllBase.Double(x["NTRANSACTIONNO"]),
                    CEXCHCODE = bllBase.String(x["CEXCHCODE"], true),
                    CBOOKTYPECODE = bllBase.String(x["CBOOKTYPECODE"], true)
                }).ToList();
            }
            catch (Exception ex)
            {
                // Rethrows mapping failures unchanged.
                throw ex;
            }
        }

        /// <summary>
        /// Reads the benefit columns NINTERRETENTION and NBENACCT. The holding mapper reads
        /// NINTERRRETENTION and NBENEACCT for the same properties.
        /// </summary>
        private List<ModDematDetails> GetDematDetailsList_Benefit(DataTable dt)
        {
            try
            {
                return dt.Rows.Cast<DataRow>().ToList().Select(x => new Model.ModDematDetails()
                {
                    CEXCHCODE = bllBase.String(x["CEXCHCODE"], true),
                    CBOOKTYPECODE = bllBase.String(x["CBOOKTYPECODE"], true),
                    CBOOKTYPE = bllBase.String(x["CBOOKTYPE"], true),
                    NSETTLEMENT = bllBase.Double(x["NSETTLEMENT"]),
                    CBENDPID = bllBase.String(x["CBENDPID"], true),
                    CBENDPCODE = bllBase.String(x["CBENDPCODE"], true),
                    CISINCODE = bllBase.String(x["CISINCODE"], true),
                    CSCRIPCODE = bllBase.String(x["CSCRIPCODE"], true),
                    CSCRIPNAME = bllBase.String(x["CSCRIPNAME"], true),
                    CCLIENTCODE = bllBase.String(x["CCLIENTCODE"], true),
                    CCLIENTNAME = bllBase.String(x["CCLIENTNAME"], true),
                    NTOBEGIVEN = bllBase.Double(x["NTOBEGIVEN"]),
                    NINTERRETENTION = bllBase.Double(x["NINTERRETENTION"]),
                    NBENACCT = bllBase.Double(x["NBENACCT"]),
                    NFROMEXCHANGE = bllBase.Double(x["NFROMEXCHANGE"])
                }).ToList();
            }
            catch (Exception ex)
            {
                // Rethrows mapping failures unchanged.
                throw ex;
            }
        }

        /// <summary>
        /// Maps the grade table; every listed column is required.
        /// </summary>
        private List<ModDematDetails> GetDematDetailsList_Grade(DataTable dt)
        {
            try
            {
                return dt.Rows.Cast<DataRow>().ToList().Select(x => new Model.ModDematDetails()
                {
                    CEXCHCODE = bllBase.String(x["CEXCHCODE"], true),
                    CBOOKTYPECODE = bllBase.String(x["CBOOKTYPECODE"], true),
                    NSETTLEMENT = bllBase.Double(x["NSETTLEMENT"]),
                    CSCRIPCODE = bllBase.String(x["CSCRIPCODE"], true),
                    CISINCODE = bllBase.String(x["CISINCODE"], true),
                    NTOBEGIVEN = bllBase.Double(x["NTOBEGIVEN"]),
                    CCLIENTDPCODE = bllBase.String(x["CCLIENTDPCODE"], true),
                    CCLIENTDPID = bllBase.String(x["CCLIENTDPID"], true),
                    CDEMATGRADE = bllBase.String(x["CDEMATGRADE"], true),
                    NTRANSACTIONNO = bllBase.Double(x["NTRANSACTIONNO"]),
                    DTRANSACTIONDATE = bllBase.DateTime(x["DTRANSACTIONDATE"]),
                    CBOOKTYPE = bllBase.String(x["CBOOKTYPE"], true),
                    CSCRIPNAME = bllBase.String(x["CSCRIPNAME"], true),
                    CRECDEPOSITORY = bllBase.String(x["CRECDEPOSITORY"], true)
                }).ToList();
            }
            catch (Exception ex)
            {
                // Rethrows mapping failures unchanged.
                throw ex;
            }
        }

        /// <summary>
        /// Maps the single table returned when demat details are not requested. The counter is
        /// declared outside the try, but it still numbers rows from 0 on each call.
        /// </summary>
        private List<ModDematDetails> GetDematDetailsList_Holding(DataTable dt)
        {
            int i = 0;
            try
            {
                // DTRANSACTIONDATE goes through a "dd/MM/yyyy" string and back, which drops the
                // time of day: a value at 14:30 comes back as midnight of the same day.
                // NINTERRRETENTION, NBENEACCT and CBENEACCTEXIST are spelt differently from the
                // benefit table's columns.
                return dt.Rows.Cast<DataRow>().ToList().Select(x => new Model.ModDematDetails()
                {
                    RowId = i++,
                    CCLIENTCODE = bllBase.String(x["CCLIENTCODE"], true),
                    CCLIENTNAME = bllBase.String(x["CCLIENTNAME"], true),
                    CBRANCHCODE = bllBase.String(x["CBRANCHCODE"], true),
                    CRECFROM = bllBase.String(x["CRECFROM"], true),
                    CSCRIPCODE = bllBase.String(x["CSCRIPCODE"], true),
                    CSCRIPNAME = bllBase.String(x["CSCRIPNAME"], true),
                    CEXCHCODE = bllBase.String(x["CEXCHCODE"], true),
                    CEXCHOPERATION = bllBase.String(x["CEXCHOPERATION"], true),
                    CBOOKTYPECODE = bllBase.String(x["CBOOKTYPECODE"], true),
                    CBOOKTYPE = bllBase.String(x["CBOOKTYPE"], true),
                    NSETTLEMENT = bllBase.Double(x["NSETTLEMENT"]),
                    NDEL = bllBase.String(x["NDEL"], true),
                    NDELQTY = bllBase.Double(x["NDELQTY"]),
                    NDELVALUE = bllBase.Double(x["NDELVALUE"]),
                    NHOLD = bllBase.Double(x["NHOLD"]),
                    CDEMATGRADE = bllBase.String(x["CDEMATGRADE"], true),
                    NTOBEGIVEN = bllBase.Double(x["NTOBEGIVEN"]),
                    NINTERRETENTION = bllBase.Double(x["NINTERRRETENTION"]),
                    NBENACCT = bllBase.Double(x["NBENEACCT"]),
                    NFROMEXCHANGE = bllBase.Double(x["NFROMEXCHANGE"]),
                    NRUNNINGFROMEXCHANGE = bllBase.Double(x["NRUNNINGFROMEXCHANGE"]),
                    NEXDELIVERY = bllBase.Double(x["NEXDELIVERY"]),

                    NTRANSACTIONNO = bllBase.Double(x["NTRANSACTIONNO"]),
                    DTRANSACTIONDATE = DateTime.ParseExact(bllBase.DateTime(x["DTRANSACTIONDATE"]).ToString("dd/MM/yyyy"), "dd/MM/yyyy", new CultureInfo("en-US")),
                    NACTUALQTYREC = bllBase.Double(x["NACTUALQTYREC"]),
                    NSTKPICKUP = bllBase.Double(x["NSTOCKPICKUP"]),
                    NPICKUPDED = bllBase.Double(x["NPICKUPDED"]),
                    CBENACCTEXIST = bllBase.String(x["CBENEACCTEXIST"], true),
                    FINBALANCE = bllBase.Double(x["FINBALANCE"]),
                    CPAYOUTSTATUS = bllBase.String(x["CPAYOUTSTATUS"], true),
                    CPOAACCOUNT = bllBase.String(x["CPOAACCOUNT"], true),
                    CISINCODE = bllBase.String(x["CISINCODE"], true),
                    CBENDPCODE = bllBase.String(x["CBENDPCODE"], true),
                    CBENDPID = bllBase.String(x["CBENDPID"], true),
                    CGIVDEPOSITORY = bllBase.String(x["CGIVDEPOSITORY"], true),
                    CCLIENTDPCODE = bllBase.String(x["CCLIENTDPCODE"], true),
                    CCLIENTDPID = bllBase.String(x["CCLIENTDPID"], true),
                    CCLIENTGIVDEPOSITORY = bllBase.String(x["CCLIENTGIVDEPOSITORY"], true),
                    NPRODUCTCODE = bllBase.Int32(x["NPRODUCTCODE"]),
                    NMARKETRATE = bllBase.Double(x["NMARKETRATE"]),
                    NBENTRANSFER = bllBase.Double(x["NBENTRANSFER"]),
                    DPAYOUTDATE = bllBase.DateTime(x["DPAYOUTDATE"]),
                    NSIPDELQTY = bllBase.Double(x["NSIPDELQTY"]),

                    NINDICATOR = bllBase.Int32(x["INDICATOR"]),
                    nDeleteRecord = dt.Columns.Contains("RECSTATUS")? bllBase.Int32(x["RECSTATUS"]) : 0,
                    CBGCOLOR = "",

                    nDemattrannumber = BLLConverter.GetDouble(x, "NDEMATTRANNUMBER"),
                    nTotalqty = BLLConverter.GetDouble(x, "NTRANSACTIONQTY"),
                    ndeleterecords = BLLConverter.GetInt32(x, "NDELETERECORDS"),
                    nCuspaRecord = BLLConverter.GetDouble(x, "NCUSPARECORD")
                }).ToList();
            }
            catch (Exception ex)
            {
                // Rethrows mapping failures unchanged.
                throw ex;
            }
        }

        /// <summary>
        /// Maps the Dp57 table. CBOOKTYPE is read from CBOOKTYPECODE, CCDSLCLIENTID from
        /// CDEMATGRADE and NTRANSACTIONTTYPE from NTRANSACTIONTYPE. NEARLYPAYIN is required here,
        /// though it is optional in GetDematDetailsList.
        /// </summary>
        private List<ModDematDetails> GetDematDetailsList_Dp57(DataTable dt)
        {
            try
            {
                return dt.Rows.Cast<DataRow>().ToList().Select(x => new Model.ModDematDetails()
                {
                    CFIRMNUMBER = bllBase.String(x["CFIRMNUMBER"], true),
                    CEXCHCODE = bllBase.String(x["CEXCHCODE"], true),
                    CBOOKTYPE = bllBase.String(x["CBOOKTYPECODE"], true),
                    NSETTLEMENT = bllBase.Double(x["NSETTLEMENT"]),
                    CSCRIPCODE = bllBase.String(x["CSCRIPCODE"], true),
                    CSCRIPNAME = bllBase.String(x["CSCRIPNAME"], true),
                    CISINCODE = bllBase.String(x["CISINCODE"], true),
                    CCLIENTDPCODE = bllBase.String(x["CCLIENTDPCODE"], true),
                    CCLIENTDPID = bllBase.String(x["CCLIENTDPID"], true),
                    CCDSLCLIENTID = bllBase.String(x["CDEMATGRADE"], true),
                    DTRANSACTIONDATE = bllBase.DateTime(x["DTRANSACTIONDATE"]),
                    CDRCR = bllBase.String(x["CDRCR"], true),
                    NDELQTY = bllBase.Double(x["NTOBEGIVEN"]),
                    NTRANSACTIONNO = bllBase.Double(x["NTRANSACTIONNO"]),
                    NTRANSACTIONTTYPE = bllBase.Int32(x["NTRANSACTIONTYPE"]),
                    nEarlyPayin = bllBase.Double(x["NEARLYPAYIN"])
                }).ToList();
            }
            catch (Exception ex)
            {
                // Rethrows mapping failures unchanged.
                throw ex;
            }
        }

        /// <summary>
        /// Works in two stages. First, cipherText is Base64-decoded and decrypted with AES-256-CBC,
        /// keyed by the SHA-256 of a fixed passphrase, and the result becomes the file key. Then
        /// the paths are checked, the output name is chosen, and the file is encrypted ("E") or
        /// decrypted (anything else). The first stage sits outside the try, so its failures throw
        /// out of the method; later failures return status strings.
        /// </summary>
        public string NSDL_File_Encryption_Decryption(string cipherText, string inputFile, string outputFile, string encryption_decryption_type = "E")
        {
            // Path.GetExtension gives only the last extension with its dot, so "pay.csv.encrypted"
            // is checked as ".encrypted".
            List<string> lstBlockedextension = new List<string>();
            lstBlockedextension.Add(".exe");
            lstBlockedextension.Add(".dll");
            lstBlockedextension.Add(".bat");
            lstBlockedextension.Add(".cmd");
            lstBlockedextension.Add(".com");
            lstBlockedextension.Add(".msi");
            lstBlockedextension.Add(".vbs");
            lstBlockedextension.Add(".js");
            lstBlockedextension.Add(".ps1");
            lstBlockedextension.Add(".scr");
            lstBlockedextension.Add(".jar");
            lstBlockedextension.Add(".sys");
            lstBlockedextension.Add(".lnk");
            lstBlockedextension.Add(".reg");
            lstBlockedextension.Add(".cpl");
            lstBlockedextension.Add(".pif");
            lstBlockedextension.Add(".hta");

            string sResult = string.Empty;
            // SHA-256 always yields 32 bytes, which matches the 256-bit key size set below.
            byte[] keyHash = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes("YOUR_KEY_PASSPHRASE"));
            // 16 bytes, one AES block, as CBC requires for the IV. The same bytes are reused for
            // the file cipher.
            byte[] ivBytes = new byte[] { 78, 83, 68, 76, 69, 78, 67, 82, 89, 80, 84, 50, 48, 50, 52, 0 };

            using (Aes aesKey = Aes.Create())
            {
                // Padding is left at the Aes default of PKCS7 for this stage.
                aesKey.Mode = CipherMode.CBC;
                aesKey.KeySize = 256;
                aesKey.BlockSize = 128;
                aesKey.Key = keyHash;
                aesKey.IV = ivBytes;

                // The ciphertext is written through a decrypting stream into memory.
                MemoryStream msPlain = new MemoryStream();
                ICryptoTransform decryptor = aesKey.CreateDecryptor();
                CryptoStream csPlain = new CryptoStream(msPlain, decryptor, CryptoStreamMode.Write);
                try
                {
                    // Text that is not valid Base64 raises FormatException here, and the finally
                    // only closes the streams, so the exception leaves the method.
                    byte[] cipherBytes = Convert.FromBase64String(cipherText);
                    csPlain.Write(cipherBytes, 0, cipherBytes.Length);
                    // FlushFinalBlock decrypts the last block and strips its padding. Without it,
                    // the final bytes would never reach msPlain.
                    csPlain.FlushFinalBlock();
                    byte[] plainBytes = msPlain.ToArray();
                    // Decoded as ASCII. Its UTF-8 bytes become the file key below, so the text
                    // must be 16, 24 or 32 characters long for AES to accept it.
                    sResult = Encoding.ASCII.GetString(plainBytes, 0, plainBytes.Length);
                }
                finally
                {
                    msPlain.Close();
                    csPlain.Close();
                }
            }

            // From here on, sResult holds a status message only if the catch runs.
            string sFilekey = sResult;

            try
            {
                // A blocked extension is refused before any file-system check.
                if (lstBlockedextension.Contains(Path.GetExtension(inputFile)))
                    return "Invalid file type";

                if (!File.Exists(inputFile))
                    return "Input file does not exist";

                if (!Directory.Exists(Path.GetDirectoryName(outputFile)))
                    return "Output directory does not exist";

                // The output always goes in outputFile's folder, and the choice does not depend on
                // mode. Input "pay.csv" keeps its name, "pay.csv.encrypted" becomes "pay.csv" and
                // "pay.txt" becomes "pay.txt.csv.encrypted". When that folder is also the input's
                // folder, a ".csv" input names itself and is refused by the existence check below.
                if (Path.GetExtension(inputFile) == ".csv")
                {
                    outputFile = Path.GetDirectoryName(outputFile) + "\\" + Path.GetFileName(inputFile);
                }
                else if (inputFile.EndsWith(".csv.encrypted"))
                {
                    outputFile = Path.GetDirectoryName(outputFile) + "\\" + Path.GetFileNameWithoutExtension(inputFile);
                }
                else
                {
                    outputFile = Path.GetDirectoryName(outputFile) + "\\" + Path.GetFileName(inputFile) + ".csv.encrypted";
                }

                // An existing output is never overwritten; this also refuses a retry after an
                // earlier run left a file behind.
                if (File.Exists(outputFile))
                    return "Output file already exists";

                using (Aes aesFile = Aes.Create())
                {
                    aesFile.Mode = CipherMode.CBC;
                    aesFile.KeySize = 256;
                    aesFile.BlockSize = 128;
                    aesFile.Padding = PaddingMode.PKCS7;
                    // Assigning a key replaces the 256-bit size set above with the key's own
                    // length. A length other than 16, 24 or 32 bytes throws, and the catch turns
                    // that into the error string.
                    aesFile.Key = Encoding.UTF8.GetBytes(sFilekey);
                    aesFile.IV = new byte[] { 78, 83, 68, 76, 69, 78, 67, 82, 89, 80, 84, 50, 48, 50, 52, 0 };

                    // The input must already exist; FileMode.Create creates the output at once,
                    // before any data is processed.
                    using (FileStream fsInput = new FileStream(inputFile, FileMode.Open))
                    {
                        using (FileStream fsOutput = new FileStream(outputFile, FileMode.Create))
                        {
                            CryptoStream csFile;
                            // For encryption the cipher wraps the output for writing; for
                            // decryption it wraps the input for reading. Either way, data flows
                            // from fsInput to fsOutput.
                            if (encryption_decryption_type == "E")
                                csFile = new CryptoStream(fsOutput, aesFile.CreateEncryptor(aesFile.Key, aesFile.IV), CryptoStreamMode.Write);
                            else
                                csFile = new CryptoStream(fsInput, aesFile.CreateDecryptor(aesFile.Key, aesFile.IV), CryptoStreamMode.Read);

                            // Disposing the crypto stream before fsOutput closes flushes the final
                            // padded block when encrypting. In read mode, a wrong key or corrupt
                            // data surfaces as a padding error during the copy.
                            using (CryptoStream cs = csFile)
                            {
                                if (encryption_decryption_type == "E")
                                    fsInput.CopyTo(cs);
                                else
                                    cs.CopyTo(fsOutput);
                            }
                        }
                    }
                }

                // Returned only after the whole copy and the disposal of the streams have
                // finished.
                return "File processed successfully";
            }
            catch (Exception)
            {
                // Any failure from the path checks onward, such as an invalid key length or bad
                // padding, becomes this message. An output file already created by FileMode.Create
                // stays on disk.
                sResult = "Error while processing file";
            }

            // Reached only through the catch, so this always returns the error message.
            return sResult;
        }
    }
}
