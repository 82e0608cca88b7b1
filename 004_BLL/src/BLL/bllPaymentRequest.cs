/*
 * Builds the data behind the payment-request screens and saves their edits. Lookup and request
 * rows are read through dalPaymentRequest and dalLDClassLibrary, mapped row by row into model
 * lists, serialized with ExeByte and packed by Compressor.Execute into a clsZipFile for the
 * caller. Uploads go the other way: a file named by the caller is checked by InDownloadPath to lie
 * inside the download folder, then decompressed or unzipped, deserialized into model lists,
 * rewritten as XML and handed by file name to a DAL save, update or delete call. The only state
 * kept is CurrUserObj, which every DAL object is built with. LD_Payrequest,
 * LD_SCSIPayProcessDetails and setPaymentRequestModi call MaxFinYearCheck first, so a year
 * mismatch throws before any data is read or written.
 */
using DAL;
using Model;
using Serialization;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;
using System.Globalization;

namespace BLL
{
    public partial class bllPaymentRequest : BllDisposable
    {
        /// <summary>
        /// User supplied at construction; every DAL object in this class is built from it, and
        /// MaxFinYearCheck reads its FirmNumber and FinancialYear.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }

        /// <summary>
        /// Nothing is checked here, so a null user only fails later, when a method builds a DAL
        /// object or reads the user's firm number.
        /// </summary>
        public bllPaymentRequest(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Loads five lookup sets in turn: branches, products, firms, firm banks and SCSI pay
        /// modes. Each DataTable is mapped by its bllCommon filler, serialized with ExeByte and
        /// wrapped in a ListContainer, and the five containers are compressed into one clsZipFile.
        /// </summary>
        public clsZipFile PayReqLoad()
        {
            DataTable vDataTable = new DataTable();
            // Each step replaces vDataTable with a new DAL result, so a table is only used by the
            // filler call that directly follows it.
            vDataTable = new dalLDClassLibrary(CurrUserObj).GetBranchMaster(1, 0, string.Empty, string.Empty, string.Empty, Zero.Zero);
            var GetBranchMasterObj = bllCommon.FillGetBranchMasterSC(vDataTable);

            vDataTable = new DataTable();
            vDataTable = new dalLDClassLibrary(CurrUserObj).GetProductMaster(2, 0, string.Empty, string.Empty, string.Empty);
            var GetProductMasterObj = bllCommon.FillGetProductMasterSC(vDataTable);

            vDataTable = new DataTable();
            vDataTable = new dalLDClassLibrary(CurrUserObj).GetFirmMaster(string.Empty);
            var GetFirmMasterObj = bllCommon.FillGetFirmMasterSC(vDataTable);

            vDataTable = new DataTable();
            vDataTable = new dalLDClassLibrary(CurrUserObj).GetFirmBank(string.Empty);
            var GetFirmBankObj = bllCommon.FillGetFirmBank(vDataTable);

            vDataTable = new DataTable();
            // Pay modes come from the query text held in LDOptionMaster.SCSIPayMode, the same
            // query LD_Britevan_PaymentReq runs for its pay-mode list.
            vDataTable = new dalLDClassLibrary(CurrUserObj).LD_DataTable(LDOptionMaster.SCSIPayMode, true);
            var GetPayMOdeObj = bllCommon.FillPayMode(vDataTable);

            // The containers are added in a fixed order (branch, product, firm, firm bank, pay
            // mode), so a reader that splits the package by position depends on this order.
            var ListItem = new List<Model.ListContainer>();
            ListItem.Add(new Model.ListContainer() { ListItem = GetBranchMasterObj.ExeByte() });
            ListItem.Add(new Model.ListContainer() { ListItem = GetProductMasterObj.ExeByte() });
            ListItem.Add(new Model.ListContainer() { ListItem = GetFirmMasterObj.ExeByte() });
            ListItem.Add(new Model.ListContainer() { ListItem = GetFirmBankObj.ExeByte() });
            ListItem.Add(new Model.ListContainer() { ListItem = GetPayMOdeObj.ExeByte() });

            // The package is built with the same Compressor.Execute arguments as every other
            // loader in this class.
            return Compressor.Execute(ListItem, true, false, "");
        }

        /// <summary>
        /// Throws when the user's financial year is not the value stored under the MAXFINANCIALYEAR
        /// key in setup_master for the user's firm. The lcOption text starts each error message, so
        /// callers pass the form name to show which screen failed.
        /// </summary>
        public void MaxFinYearCheck(string lcOption = "Payment Request")
        {
            DataTable vDataTable = new DataTable();
            // FirmNumber is converted to an int and back before it is joined into the SQL, so a
            // non-numeric firm number throws a FormatException here, before the query runs.
            vDataTable = new dalLDClassLibrary(CurrUserObj).LD_DataTable("select cvalue  from setup_master where ccrit='MAXFINANCIALYEAR' and cfirmno = " + Convert.ToInt32(CurrUserObj.FirmNumber, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture) + "", true);

            // A null result from the DAL is treated as a missing setting and blocks the save.
            if (vDataTable == null) throw new Exception(lcOption + ": financial year sequence does not exist, cannot save");
            // Only the first cell of the first row is compared, as a string, with FinancialYear.
            // An empty result table passes the check. For example, a stored value that differs
            // from the user's year throws, and an equal value returns silently.
            if (vDataTable != null && vDataTable.Rows.Count > 0 && Convert.ToString(vDataTable.Rows[0][0]) != CurrUserObj.FinancialYear)
                throw new Exception(lcOption + " - Payment request can be only be uploaded in next financial year if there are clients in the current financial year");

        }

        /// <summary>
        /// Returns the pending SCSI pay-process rows for the current firm. The financial-year check
        /// runs first and throws on a mismatch, so no rows are read in that case.
        /// </summary>
        public clsZipFile LD_SCSIPayProcessDetails()
        {
            MaxFinYearCheck(AldeRiaFundsTransferPaymentRequest.NameOfForm);
            var vDataTable = new dalPaymentRequest(CurrUserObj).GetSCSIPayProcessDetails();
            // The tblPay list is compressed directly, with no ListContainer wrapper, unlike
            // PayReqLoad.
            return Compressor.Execute(ProcessScsiPayDetails(vDataTable), true, false, "");
        }

        /// <summary>
        /// Maps each SCSI row to a tblPay with only the owner, account, hierarchy codes, request
        /// amount, token and location set. The column names come from tblPayColumns.
        /// </summary>
        private List<Model.tblPay> ProcessScsiPayDetails(DataTable vDataTable)
        {
            List<Model.tblPay> vobjtblPayColl = null;
            try
            {
                // Code columns are read through BLLConverter.GetString, while PayReq and Token use
                // the bllBase converters directly.
                vobjtblPayColl = vDataTable.Rows.Cast<DataRow>().Select(
                    row =>
                        new Model.tblPay
                        {
                            Oowncode = BLLConverter.GetString(row, tblPayColumns.Oowncode),
                            Fibsacct = BLLConverter.GetString(row, tblPayColumns.Fibsacct),
                            Brcode = BLLConverter.GetString(row, tblPayColumns.Brcode),
                            Dealercode = BLLConverter.GetString(row, tblPayColumns.Dealercode),
                            Familycode = BLLConverter.GetString(row, tblPayColumns.Familycode),
                            Subcode = BLLConverter.GetString(row, tblPayColumns.Subcode),
                            Teamleadercode = BLLConverter.GetString(row, tblPayColumns.Teamleadercode),
                            Introducercode = BLLConverter.GetString(row, tblPayColumns.Introducercode),
                            PayReq = bllBase.Double(row[tblPayColumns.PayReq]),
                            Token = bllBase.String(row[tblPayColumns.Token], true),
                            cLocationcode = BLLConverter.GetString(row, tblPayColumns.cLocationcode),
                        }).ToList();


            }
            catch (Exception)
            {
            }

            // If the mapping throws, the exception is caught and the method returns the list as it
            // was before the Select, which is null.
            return vobjtblPayColl;
        }

        /// <summary>
        /// Validates the filters and builds the three request dates. It then runs the DAL
        /// payment-request query and returns the mapped rows compressed. A failed validation
        /// returns null and puts the reason in front of any existing p_Error text. p_Date is always
        /// filled before validation, so the caller gets the dates even when the result is null.
        /// </summary>
        public clsZipFile LD_Payrequest(string tcFirmselection, string tcFinancialyear, string tcCodeSelection, string tcPaycategory, string tcProducts, string tcBranch, int tnBranch, string tcNBFC, int tnIntraday, int tnIncludeMargin, int tnIgnoreSubBroker, ref string p_Error, ref string p_Date, int tnClearBal)
        {
            DataTable vDataTable = new DataTable();
            // Runs before any validation, so a financial-year mismatch throws rather than coming
            // back through p_Error.
            MaxFinYearCheck(AldeRiaFundsTransferPaymentRequest.NameOfForm);
            DateTime lddate1 = default(DateTime);
            DateTime lddate2 = default(DateTime);
            DateTime lddate4 = default(DateTime);
            // Day offsets for the second and third dates. Wednesday uses 1 and 4, Thursday uses 3
            // and 4, Friday uses 2 and 3, and any other day keeps the defaults of 1 and 2.
            var v = 1;
            var w = 2;
            var d = DateTime.Today;

            // The day name comes from the current culture's DayNames array, indexed by the
            // DayOfWeek number of the current date.
            string[] lcDayNames = CultureInfo.CurrentCulture.DateTimeFormat.DayNames;
            string lcDayName = lcDayNames[(int)DateTime.Now.DayOfWeek];

            // Example: on a Wednesday the dates become today, today plus 1 and today plus 4.
            if (lcDayName == "Wednesday")
            {
                v = 1;
                w = 4;
            }
            else if (lcDayName == "Thursday")
            {
                v = 3;
                w = 4;
            }
            else if (lcDayName == "Friday")
            {
                v = 2;
                w = 3;
            }

            // Each date is formatted as dd-MM-yyyy and parsed back with en-GB, so the three values
            // are whole days with no time part.
            lddate1 = DateTime.ParseExact(DateTime.Today.ToString("dd-MM-yyyy"), "dd-MM-yyyy", new System.Globalization.CultureInfo("en-GB"));
            lddate2 = DateTime.ParseExact(d.AddDays(v).ToString("dd-MM-yyyy"), "dd-MM-yyyy", new System.Globalization.CultureInfo("en-GB"));
            lddate4 = DateTime.ParseExact(d.AddDays(w).ToString("dd-MM-yyyy"), "dd-MM-yyyy", new System.Globalization.CultureInfo("en-GB"));

            // p_Date is the three dates joined by Strings.Comma in the order today, today plus v,
            // today plus w.
            p_Date = lddate1.ToString("dd-MM-yyyy") + Strings.Comma
                   + lddate2.ToString("dd-MM-yyyy") + Strings.Comma
                   + lddate4.ToString("dd-MM-yyyy")
                ;

            // The checks run in a fixed order and return at the first failure: financial year,
            // code selection, pay category together with NBFC, then products.
            if (tcFinancialyear.Trim() == string.Empty)
            {
                p_Error = "Financial year cannot be blank -" + p_Error;
                return null;
            }

            if (tcCodeSelection.Trim() == string.Empty)
            {
                p_Error = "Code Selection cannot be blank -" + p_Error;
                return null;
            }

            // A pay category equal to LDOptionMaster.AllCaps is cleared here, so it then counts as
            // blank for the NBFC check below.
            if (tcPaycategory.Trim() == LDOptionMaster.AllCaps)
            {
                tcPaycategory = "";
            }

            // A blank pay category is only allowed when an NBFC name is given. If both are blank,
            // the method returns null.
            if (tcPaycategory.ToString().Trim() == String.Empty)
            {
                if (tcNBFC.ToString().Trim() == string.Empty)
                {
                    p_Error = "Pay category & NBFC Name cannot be blank -" + p_Error;
                    return null;
                }
            }

            if (tcProducts.ToString().Trim() == string.Empty)
            {
                p_Error = "Products cannot be blank -" + p_Error;
                return null;
            }

            // A non-blank category is cleaned before it goes to the DAL.
            if (tcPaycategory.Trim() != string.Empty)
            {
                // Every AllCaps token is removed from the comma-joined list, which can leave a
                // trailing separator.
                tcPaycategory = tcPaycategory.Replace(LDOptionMaster.AllCaps, "");

                // Drops one trailing Strings.Comma if present. For example, "A,B," becomes "A,B".
                // A value with two trailing commas keeps one.
                tcPaycategory = (tcPaycategory.Substring(tcPaycategory.Length - 1) == Strings.Comma) ? tcPaycategory.Substring(0, tcPaycategory.Length - 1) : tcPaycategory;
            }
            // The NBFC value is only passed on, trimmed, when it equals LDOptionMaster.YesCap. Any
            // other value is replaced by an empty string in the DAL call.
            if (tcNBFC.ToString().Trim() == LDOptionMaster.YesCap)
            {
                tcNBFC = tcNBFC.ToString().Trim();

                vDataTable = new dalPaymentRequest(CurrUserObj).Paymentrequest(tcFirmselection, tcFinancialyear, tcCodeSelection, lddate1, lddate2, lddate4, tcPaycategory, tcProducts, tnBranch, tcBranch, tcNBFC, tnIntraday, tnIncludeMargin, tnIgnoreSubBroker, tnClearBal);
            }
            else
            {
                vDataTable = new dalPaymentRequest(CurrUserObj).Paymentrequest(tcFirmselection, tcFinancialyear, tcCodeSelection, lddate1, lddate2, lddate4, tcPaycategory, tcProducts, tnBranch, tcBranch, "", tnIntraday, tnIncludeMargin, tnIgnoreSubBroker, tnClearBal);
            }

            // The resulting rows are mapped by ProcessPayReqDetails and compressed without a
            // ListContainer.
            return Compressor.Execute(ProcessPayReqDetails(vDataTable), true, false, "");
        }

        /// <summary>
        /// Maps payment-request rows to tblPay objects marked with RowState Added. Core columns
        /// come from tblPayColumns. Optional hierarchy, bank and status columns are read only when
        /// the table has them and otherwise default to an empty string.
        /// </summary>
        private List<Model.tblPay> ProcessPayReqDetails(DataTable vDataTable)
        {
            List<Model.tblPay> vobjtblPayColl = null;
            // Counter captured by the Select lambda. It increments once per row as ToList
            // enumerates, so each Token gets a running suffix starting at 0.
            int lnCount = 0;

            try
            {
                // Token is built as the row's token, then "/", then CBANKCODE, then Strings.Dash
                // and the counter. For example, token T1 with bank B on the first row gives
                // "T1/B", then the dash, then "0". deletepayreq splits on "/" and keeps the first
                // part to get T1 back. The optional name columns use ?? "" so a null from the
                // converter also becomes empty, while the head and manager code columns pass the
                // converter result through unchanged.
                vobjtblPayColl = vDataTable.Rows.Cast<DataRow>().Select(
                        row =>
                            new Model.tblPay
                            {
                                Oowncode = bllBase.String(row[tblPayColumns.Oowncode], true),
                                Fibsacct = bllBase.String(row[tblPayColumns.Fibsacct], true),
                                Brcode = bllBase.String(row[tblPayColumns.Brcode], true),
                                Dealercode = bllBase.String(row[tblPayColumns.Dealercode], true),
                                Familycode = bllBase.String(row[tblPayColumns.Familycode], true),
                                Subcode = bllBase.String(row[tblPayColumns.Subcode], true),
                                Teamleadercode = bllBase.String(row[tblPayColumns.Teamleadercode], true),
                                Introducercode = bllBase.String(row[tblPayColumns.Introducercode], true),
                                LasClient = bllBase.String(row[tblPayColumns.LasClient], true),
                                ITClient = bllBase.String(row[tblPayColumns.ITClient], true),
                                PayStatus = bllBase.String(row[tblPayColumns.PayStatus], true),
                                Finamt = bllBase.Double(row[tblPayColumns.Finamt]),
                                Finamt1 = bllBase.Double(row[tblPayColumns.Finamt1]),
                                Finamt2 = bllBase.Double(row[tblPayColumns.Finamt2]),
                                PayReq = bllBase.Double(row[tblPayColumns.PayReq]),
                                PayMode = bllBase.String(row[tblPayColumns.PayMode], true),
                                FirmBank = bllBase.String(row[tblPayColumns.FirmBank], true),
                                ClientBank = bllBase.String(row[tblPayColumns.ClientBank], true),
                                ClientAcNo = bllBase.String(row[tblPayColumns.ClientAcNo], true),
                                ClientCode = bllBase.String(row[tblPayColumns.ClientCode], true),
                                Token = bllBase.String(row[tblPayColumns.Token], true) + ("/") + bllBase.String(row["CBANKCODE"], true) + Strings.Dash + Convert.ToString(lnCount++),
                                IntraDay = bllBase.Int32(row[tblPayColumns.IntraDay]),
                                Cregioncode = (vDataTable.Columns.Contains("Cregioncode")) ? bllBase.String(row["Cregioncode"], true) ?? "" : "",
                                Czonalcode = (vDataTable.Columns.Contains("CZONALCODE")) ? bllBase.String(row["CZONALCODE"], true) ?? "" : "",
                                Cregionname = (vDataTable.Columns.Contains("CRegionName")) ? bllBase.String(row["CRegionName"], true) ?? "" : "",
                                Czonalname = (vDataTable.Columns.Contains("CZonalName")) ? bllBase.String(row["CZonalName"], true) ?? "" : "",
                                Cbranchname = (vDataTable.Columns.Contains("CBranchName")) ? bllBase.String(row["CBranchName"], true) ?? "" : "",
                                Cfamilyname = (vDataTable.Columns.Contains("cFamilyName")) ? bllBase.String(row["cFamilyName"], true) ?? "" : "",
                                Csubfamilyname = (vDataTable.Columns.Contains("CSUBFAMILYNAME")) ? bllBase.String(row["CSUBFAMILYNAME"], true) ?? "" : "",
                                Cteamleadername = (vDataTable.Columns.Contains("CTEAMLEADERNAME")) ? bllBase.String(row["CTEAMLEADERNAME"], true) ?? "" : "",
                                Cintroducername = (vDataTable.Columns.Contains("CInterducerName")) ? bllBase.String(row["CInterducerName"], true) ?? "" : "",
                                Crelationshipname = (vDataTable.Columns.Contains("CRelationShipName")) ? bllBase.String(row["CRelationShipName"], true) ?? "" : "",
                                Cdealername = (vDataTable.Columns.Contains("DealerName")) ? bllBase.String(row["DealerName"], true) ?? "" : "",
                                Cnationalheadcode = (vDataTable.Columns.Contains("cnationalheadcode")) ? bllBase.String(row["cnationalheadcode"], true) : "",
                                Cnationalheadname = (vDataTable.Columns.Contains("cnationalheadName")) ? bllBase.String(row["cnationalheadName"], true) : "",
                                Cregionalheadcode = (vDataTable.Columns.Contains("cregionalheadcode")) ? bllBase.String(row["cregionalheadcode"], true) : "",
                                Cregionalheadname = (vDataTable.Columns.Contains("cregionalheadName")) ? bllBase.String(row["cregionalheadName"], true) : "",
                                Cregionalmanagercode = (vDataTable.Columns.Contains("cregionalmanagercode")) ? bllBase.String(row["cregionalmanagercode"], true) : "",
                                Cregionalmanagername = (vDataTable.Columns.Contains("cregionalmanagerName")) ? bllBase.String(row["cregionalmanagerName"], true) : "",
                                Careamanagercode = (vDataTable.Columns.Contains("careamanagercode")) ? bllBase.String(row["careamanagercode"], true) : "",
                                Careamanagername = (vDataTable.Columns.Contains("careamanagerName")) ? bllBase.String(row["careamanagerName"], true) : "",
                                Cbranchmanagercode = (vDataTable.Columns.Contains("cbranchmanagercode")) ? bllBase.String(row["cbranchmanagercode"], true) : "",
                                Cbranchmanagername = (vDataTable.Columns.Contains("cbranchmanagerName")) ? bllBase.String(row["cbranchmanagerName"], true) : "",
                                Cclusterheadcode = (vDataTable.Columns.Contains("cclusterheadcode")) ? bllBase.String(row["cclusterheadcode"], true) : "",
                                Cclusterheadname = (vDataTable.Columns.Contains("cclusterheadName")) ? bllBase.String(row["cclusterheadName"], true) : "",
                                Cteammanagercode = (vDataTable.Columns.Contains("cteammanagercode")) ? bllBase.String(row["cteammanagercode"], true) : "",
                                Cteammanagername = (vDataTable.Columns.Contains("cteammanagerName")) ? bllBase.String(row["cteammanagerName"], true) : "",
                                Cterminalcode = (vDataTable.Columns.Contains("CTERMCODE")) ? bllBase.String(row["CTERMCODE"], true) : "",
                                Crelationshipcode = (vDataTable.Columns.Contains("CRelationShipCode")) ? bllBase.String(row["CRelationShipCode"], true) : "",
                                Csubgroupcode = (vDataTable.Columns.Contains("CSUBGROUPCODE")) ? bllBase.String(row["CSUBGROUPCODE"], true) : "",
                                cIfsccode = (vDataTable.Columns.Contains("cIfsccode")) ? bllBase.String(row["cIfsccode"], true) : "",
                                Cbankmodeoftransfer = (vDataTable.Columns.Contains("Cbankmodeoftransfer")) ? bllBase.String(row["Cbankmodeoftransfer"], true) : "",
                                Crequestprocessed = (vDataTable.Columns.Contains("CREQUESTPROCESSED")) ? bllBase.String(row["CREQUESTPROCESSED"], true) : "",
                                Csubfamily = (vDataTable.Columns.Contains("CSUBFAMILY")) ? bllBase.String(row["CSUBFAMILY"], true) : "",
                                IFSCCode = (vDataTable.Columns.Contains("cIFSCCode")) ? bllBase.String(row["cIFSCCode"], true) : "",
                                CSTATUS = (vDataTable.Columns.Contains("cstatus")) ? bllBase.String(row["cstatus"], true) : "",
                                CAADHARNO = (vDataTable.Columns.Contains("CAADHARNO")) ? bllBase.String(row["CAADHARNO"], true) : "",
                                CSOURCE = (vDataTable.Columns.Contains("Csource")) ? bllBase.String(row["Csource"], true) : "",
                                DREQUESTDATE = (vDataTable.Columns.Contains("DREQUESTDATE")) ? bllBase.String(row["DREQUESTDATE"], true) : "",
                                cLocationcode = BLLConverter.GetString(row, tblPayColumns.cLocationcode),
                                RowState = DataRowState.Added.ToString(),
                            }).ToList();
            }
            catch (Exception) { }

            // As in ProcessScsiPayDetails, a failed mapping is caught and the method returns null.
            return vobjtblPayColl;
        }

        /// <summary>
        /// Loads the client list matching tcMainstring and compresses the mapped
        /// modWELTEZAClientlist rows.
        /// </summary>
        public clsZipFile LD_Britevan_PaymentReqClientlist(string tcMainstring)
        {
            DataTable vDataTable = new DataTable();
            vDataTable = new dalPaymentRequest(CurrUserObj).GetPaymentClientlist(tcMainstring);
            return Compressor.Execute(FillAccounts(vDataTable), true, false, "");
        }

        /// <summary>
        /// Maps client rows. Each field is read only if its column exists and otherwise falls back
        /// to an empty string. RECORDNUMBER is the row's 1-based position in the table. A null
        /// table returns null rather than an empty list.
        /// </summary>
        public List<Model.modWELTEZAClientlist> FillAccounts(DataTable vDataTable)
        {

            List<Model.modWELTEZAClientlist> vobjtblPayColl = null;
            // Client code and name keep their spaces through StringWithoutTrim, while the other
            // codes go through bllBase.String.
            if (vDataTable != null)
                vobjtblPayColl = vDataTable.Rows.Cast<DataRow>().Select(
                    row =>
                        new Model.modWELTEZAClientlist()
                        {
                            CCLIENTCODE = vDataTable.Columns.Contains("CCLIENTCODE") ? bllBase.StringWithoutTrim(row["CCLIENTCODE"], true) : string.Empty,
                            CCLIENTNAME = vDataTable.Columns.Contains("CCLIENTNAME") ? bllBase.StringWithoutTrim(row["CCLIENTNAME"], true) : string.Empty,
                            BRCODE = vDataTable.Columns.Contains("CBRANCHCODE") ? bllBase.String(row["CBRANCHCODE"], true) : "",
                            CTERMCODE = vDataTable.Columns.Contains("CTERMCODE") ? bllBase.String(row["CTERMCODE"], true) : "",
                            FAMILY = vDataTable.Columns.Contains("CFAMILYCODE") ? bllBase.String(row["CFAMILYCODE"], true) : "",
                            SUBCODE = vDataTable.Columns.Contains("CSUBCODE") ? bllBase.String(row["CSUBCODE"], true) : "",
                            SUBFAMILY = vDataTable.Columns.Contains("cSUBFAMILYCODE") ? bllBase.String(row["cSUBFAMILYCODE"], true) : "",
                            CINTRODUCERCODE = vDataTable.Columns.Contains("CINTRODUCERCODE") ? bllBase.String(row["CINTRODUCERCODE"], true) : "",
                            CRELATIONSHIPCODE = vDataTable.Columns.Contains("CRELATIONSHIPCODE") ? bllBase.String(row["CRELATIONSHIPCODE"], true) : "",
                            DEALERCODE = vDataTable.Columns.Contains("cdealercode") ? bllBase.String(row["cdealercode"], true) : "",
                            CTEAMLEADER = vDataTable.Columns.Contains("cteamleader") ? bllBase.String(row["cteamleader"], true) : "",
                            CEMAILID = vDataTable.Columns.Contains("CEMAILID") ? bllBase.String(row["CEMAILID"], true) : "",
                            CEMAILIDCC = vDataTable.Columns.Contains("CEMAILIDCC") ? bllBase.String(row["CEMAILIDCC"], true) : "",
                            CEMAILIDBCC = vDataTable.Columns.Contains("CEMAILIDBCC") ? bllBase.String(row["CEMAILIDBCC"], true) : "",
                            RECORDNUMBER = vDataTable.Rows.IndexOf(row) + 1,
                        }).ToList();

            return vobjtblPayColl;
        }

        /// <summary>
        /// Runs the single-client payment-request query with clear balance set to 0. It returns the
        /// result as an XmlDocument that includes the table schema, and also writes the table to an
        /// XML file on the server.
        /// </summary>
        public XmlDocument LD_Britevan_PayReq_API(string tcClientCode, int tnIntraday, int IncludeMarginAc)
        {
            XmlDocument vXmlDoc = new XmlDocument();
            StringWriter sw = new StringWriter();
            DataTable vObjPriceChgRate = new DataTable();

            // The fourth argument, 0, is the clear-balance flag that LD_Britevan_PaymentReq passes
            // through from its caller.
            vObjPriceChgRate = new dalPaymentRequest(CurrUserObj).Paymentrequest(tcClientCode, tnIntraday, IncludeMarginAc, 0);
            // WriteSchema puts the column definitions into the XML, so a DataSet or DataTable
            // reading the document can rebuild the typed columns.
            vObjPriceChgRate.WriteXml(sw, XmlWriteMode.WriteSchema);
            vXmlDoc.LoadXml(sw.ToString());

            // The server-side copy is named from the client code, Strings.Underscore and
            // bllBase.getFileName().
            XmlFileWriter.DataTableToXml(vObjPriceChgRate, tcClientCode + Strings.Underscore + bllBase.getFileName(), true);

            return vXmlDoc;
        }

        /// <summary>
        /// Saves the caller's XML to the download folder under a timestamped name, then passes that
        /// name to the DAL save. The DAL result is logged and returned as-is, with no error check,
        /// unlike setPaymentRequestModi.
        /// </summary>
        public string LD_Britevan_PayReq_Save(XmlDocument _XmlDocument, int tnProductCode, string tcEntryDoneAt, string OptionCalled)
        {
            // The timestamp uses dashes in the time part, so the file name contains no colons.
            string tdtdate = DateTime.Now.ToString("dd-MM-yyyy HH-mm-ss");
            string xmlFileName;
            xmlFileName = @"PaymentRequest " + tdtdate + Strings.Dot;
            // The document is written before Pay_Save is called, because the DAL receives only the
            // file name.
            _XmlDocument.Save(string.Format("{0}{1}", bllBase.getDownloadPath("", false), xmlFileName));

            string pay_Error = new dalPaymentRequest(CurrUserObj).Pay_Save(xmlFileName, tnProductCode, tcEntryDoneAt, OptionCalled);
            // The log goes next to the XML file, under the same name with every Strings.Dot
            // replaced by Strings.Underscore.
            bllBase.WriteLog(bllBase.getDownloadPath("", false) + xmlFileName.Replace(Strings.Dot, Strings.Underscore), pay_Error, "Payment Request", true, true);

            return pay_Error;
        }

        /// <summary>
        /// Builds the single-client request screen. It packs five lists: request rows with the
        /// client name and image flag filled in, pay modes, firm banks, the two pay-in dates, and
        /// the client's banks. The previous request amount and token are returned through the out
        /// parameter.
        /// </summary>
        public clsZipFile LD_Britevan_PaymentReq(string tcClientCode, int tnIntraday, int IncludeMarginAc, int tnClearbalance, out List<double> tnLastReqAmtToken)
        {
            // Read before the request query. This value is not part of the compressed package.
            tnLastReqAmtToken = new dalPaymentRequest(CurrUserObj).LastReqAmountToken(tcClientCode);
            DataTable vDataTable = new DataTable();
            vDataTable = new dalPaymentRequest(CurrUserObj).Paymentrequest(tcClientCode, tnIntraday, IncludeMarginAc, tnClearbalance);

            var vobjReqAmtList = CommonFill(vDataTable);

            DataTable vDataTablePayMode = new DataTable();
            vDataTablePayMode = new dalLDClassLibrary(CurrUserObj).LD_DataTable(LDOptionMaster.SCSIPayMode, true);
            var lGetPaymodeObj = FillGetpayMode(vDataTablePayMode);

            DataTable vDataTableBankDetail = new DataTable();
            vDataTableBankDetail = new dalPaymentRequest(CurrUserObj).FirmBankDetails();
            var lGetBankObj = FillGetFirmBank(vDataTableBankDetail);

            DateTime dt = DateTime.Today;
            // Both dates come from NextTradedDate starting at today, with 1 for the F&O date and 2
            // for the cash date. They are stored as one tblDates row.
            var FopayInDate = new dalLDClassLibrary(CurrUserObj).NextTradedDate(dt, 1);
            var CashPayInDate = new dalLDClassLibrary(CurrUserObj).NextTradedDate(dt, 2);
            var tblclsDateCollObj = new List<Model.tblDates>();
            tblclsDateCollObj.Add(new Model.tblDates() { FOPAYINDATE = FopayInDate, CASHPAYINDATE = CashPayInDate });


            // vDataTableBankDetail is reused here for the client's banks, after the firm bank list
            // has already been mapped from it.
            vDataTableBankDetail = new DataTable();
            vDataTableBankDetail = new dalPaymentRequest(CurrUserObj).ClientBankDetails(tcClientCode);
            var lGetClientBankObj = FillGetClientBank(vDataTableBankDetail);


            vDataTable = new DataTable();
            vDataTable = new dalPaymentRequest(CurrUserObj).GetClientName(tcClientCode);
            // Reads the first cell of the first row, so an empty name result throws here before
            // anything is packed.
            string lcClientName = vDataTable.Rows[0][0].ToString();

            // Every request row gets the same client name, which overrides any CLIENTNAME value
            // that CommonFill read.
            foreach (var item in vobjReqAmtList)
            {
                item.ClientName = lcClientName;
                // cImage starts as "No" in CommonFill. It becomes "Yes" only when image bytes are
                // present and not empty. A null image keeps "No".
                if (item.bImage != null)
                {
                    item.cImage = item.bImage.Length > 0 ? "Yes" : "No";
                }
            }

            // The order is requests, pay modes, firm banks, dates, client banks, and a reader of
            // this package depends on it.
            var ListItem = new List<Model.ListContainer>();
            ListItem.Add(new Model.ListContainer() { ListItem = vobjReqAmtList.ExeByte() });
            ListItem.Add(new Model.ListContainer() { ListItem = lGetPaymodeObj.ExeByte() });
            ListItem.Add(new Model.ListContainer() { ListItem = lGetBankObj.ExeByte() });
            ListItem.Add(new Model.ListContainer() { ListItem = tblclsDateCollObj.ExeByte() });
            ListItem.Add(new Model.ListContainer() { ListItem = lGetClientBankObj.ExeByte() });

            return Compressor.Execute(ListItem, true, false, "");
        }

        /// <summary>
        /// Maps pay-mode rows to their STR1 text. A null table gives null.
        /// </summary>
        private List<Model.GetPayMode> FillGetpayMode(DataTable vDataTable)
        {
            List<Model.GetPayMode> vobjGen = null;
            if (vDataTable != null)
                vobjGen = vDataTable.Rows.Cast<DataRow>().Select(
                    row =>
                        new Model.GetPayMode()
                        {
                            STR1 = bllBase.String(row["STR1"], true),
                        }).ToList();
            return vobjGen;
        }

        /// <summary>
        /// Maps firm bank code and name, sorted by bank name. A null table gives null.
        /// </summary>
        private List<Model.GetFirmBank> FillGetFirmBank(DataTable vDataTable)
        {
            List<Model.GetFirmBank> vobjGen = null;
            if (vDataTable != null)
                vobjGen = vDataTable.Rows.Cast<DataRow>().Select(
                    row =>
                        new Model.GetFirmBank()
                        {
                            BankCode = bllBase.String(row["CBANKCODE"], true),
                            BankName = bllBase.String(row["CBANKNAME"], true),
                        }).OrderBy(x => x.BankName).ToList();
            return vobjGen;
        }


        /// <summary>
        /// Maps the client's bank rows sorted by bank code. BankcdAcNo is the untrimmed bank code,
        /// then Strings.Dash, then the account number, the same shape CommonFill builds.
        /// </summary>
        private List<Model.GetClientBank> FillGetClientBank(DataTable vDataTable)
        {
            List<Model.GetClientBank> vobjGen = null;
            if (vDataTable != null)
                vobjGen = vDataTable.Rows.Cast<DataRow>().Select(
                    row =>
                        new Model.GetClientBank()
                        {
                            BankCode = bllBase.StringWithoutTrim(row["CBANKCODE"], true),
                            ClientBankName = bllBase.String(row["bankname"], true),
                            AccountNo = bllBase.String(row["cACNO"], true),
                            IFSCCode = bllBase.String(row["CIFSC"], true),
                            BankcdAcNo = bllBase.StringWithoutTrim(row["CBANKCODE"], true) + Strings.Dash + bllBase.String(row["cACNO"], true),
                        }).OrderBy(x => x.BankCode).ToList();
            return vobjGen;
        }

        /// <summary>
        /// Maps request rows where every column is optional. A missing column for max payout,
        /// ledger balance or clear balance gives null, a missing ReqAmt or TokenNo gives 0, and
        /// missing text gives an empty string.
        /// </summary>
        private List<Model.modABMSCIPayReq> CommonFill(DataTable vDataTable)
        {

            List<Model.modABMSCIPayReq> vobjReqAmtList = null;
            // Always null. It is used as the typed default for the nullable double fields when a
            // column is absent.
            double? vRecAmt = null;
            if (vDataTable != null)
                vobjReqAmtList = vDataTable.Rows.Cast<DataRow>().Select(
                    row =>
                        new Model.modABMSCIPayReq()
                        {
                            ClientCode = vDataTable.Columns.Contains("CLIENTCODE") ? (bllBase.StringWithoutTrim(row["CLIENTCODE"], true)) : string.Empty,
                            ClientName = vDataTable.Columns.Contains("CLIENTNAME") ? bllBase.StringWithoutTrim(row["CLIENTNAME"], true) : string.Empty,
                            ProductCode = vDataTable.Columns.Contains("PRODUCTCODE") ? bllBase.Int32(row["PRODUCTCODE"]) : 0,
                            IntraDay = vDataTable.Columns.Contains("INTRADAY") ? bllBase.Int32(row["INTRADAY"]) : 0,
                            ProductDesc = vDataTable.Columns.Contains("CPRODUCTCODE") ? bllBase.String(row["CPRODUCTCODE"], true) : string.Empty,
                            MaxPayout = vDataTable.Columns.Contains("MAXPAYOUT") ? bllBase.Double(row["maxpayout"]) : vRecAmt,
                            LedgerBal = vDataTable.Columns.Contains("CLIENTNETLEDGERBALANCE") ? (bllBase.Double(row["CLIENTNETLEDGERBALANCE"])) : vRecAmt,
                            ClearBalance = vDataTable.Columns.Contains("CLEARBALANCE") ? (bllBase.Double(row["CLEARBALANCE"])) : vRecAmt,
                            ReceivedAmt = vDataTable.Columns.Contains("ReqAmt") ? bllBase.Double(row["ReqAmt"]) : 0,
                            TokenNo = vDataTable.Columns.Contains("TokenNo") ? bllBase.Int32(row["TokenNo"]) : 0,
                            BankCode = vDataTable.Columns.Contains("CBANKCODE") ? bllBase.StringWithoutTrim(row["CBANKCODE"], true) : string.Empty,
                            BankName = vDataTable.Columns.Contains("BankName") ? bllBase.String(row["BankName"], true) : string.Empty,
                            PaymentMode = vDataTable.Columns.Contains("PaymentMode") ? bllBase.String(row["PaymentMode"], true) : string.Empty,
                            FirmBank = vDataTable.Columns.Contains("FirmBank") ? bllBase.String(row["FirmBank"], true) : string.Empty,
                            BankAccNumber = vDataTable.Columns.Contains("cACNO") ? bllBase.String(row["cACNO"], true) : string.Empty,
                            RequestProcessed = vDataTable.Columns.Contains("CREQUESTPROCESSED") ? bllBase.String(row["CREQUESTPROCESSED"], true) : string.Empty,
                            BankcdAcNo = vDataTable.Columns.Contains("CBANKCODE") ? bllBase.StringWithoutTrim(row["CBANKCODE"], true) + Strings.Dash + bllBase.String(row["cACNO"], true) : string.Empty,
                            AccountNo = vDataTable.Columns.Contains("cACNO") ? bllBase.String(row["cACNO"], true) : string.Empty,

                            cLocationcode = BLLConverter.GetString(row, "cLocationcode"),
                            nClearbalance = BLLConverter.GetInt32(row, "nClearbalance"),
                            bImage = vDataTable.Columns.Contains("bImage") ? bllBase.Byte(row["bImage"]) : null,
                            cImage = "No",

                        }).ToList();

            return vobjReqAmtList;
        }

        /// <summary>
        /// Deletes the rows listed in an uploaded zip. The file, with .txt swapped for .xml, is
        /// read from the download folder and its file entries are extracted to a temporary path.
        /// That file is then deserialized either as bank-statement lookups or as tblPay rows,
        /// depending on tcOptname. The DAL result string is returned.
        /// </summary>
        public string deletepayreq(string tcxmlfilename, string lcfirm, bool Processreq, string tcOptname)
        {
            string pay_Error = string.Empty;
            // InDownloadPath throws before the file is read if the resolved name falls outside the
            // download folder.
            byte[] AttachmentArrayList = Compressor.ConvertFileToByteArr(InDownloadPath(bllBase.getDownloadPath("", false) + tcxmlfilename.Replace(".txt", ".xml")));

            // The extraction target. It is read back at the end of the zip loop as the serialized
            // list.
            string filepath_HeaderImage_TC7 = bllBase.getDownloadPath(bllBase.getFileName());

            using (MemoryStream buffer = new MemoryStream(AttachmentArrayList))
            {
                // The byte array is opened as a zip archive in memory.
                ZipFile z = new ZipFile(buffer);
                foreach (ZipEntry theEntry in z)
                {
                    // Only file entries are copied.
                    if (!theEntry.IsFile)
                    {
                        // Ignore directories
                        continue;
                    }
                    byte[] buffer1 = new byte[4096];     // 4K is optimum
                    Stream stream = z.GetInputStream(theEntry);

                    // Path.Combine with a single argument returns that path unchanged, so each
                    // entry is written to the target file.
                    string fullPath = System.IO.Path.Combine(filepath_HeaderImage_TC7);

                    using (FileStream outputFile = File.Create(fullPath))
                    {
                        StreamUtils.Copy(stream, outputFile, buffer1);
                    }
                }
            }

            byte[] vdata = Compressor.ConvertFileToByteArr(filepath_HeaderImage_TC7);
            // The statement-service option expects a list of rmscatlookup. Any other option
            // expects a list of tblPay, and the cast throws if the data is a different type.
            if (tcOptname == AldeRiaFundsTransferPaymentRequest.TitleSCSIStatemendService)
            {
                List<Model.rmscatlookup> vList1 = (List<Model.rmscatlookup>)Serialization.Server.Deserialize(vdata);
                // The bank codes and entry numbers are passed as two arrays that match by index,
                // one pair per lookup row.
                pay_Error = new dalPaymentRequest(CurrUserObj).deleteBankstatment(vList1.Select(x => x.CBANKCODE).ToArray(),
                    vList1.Select(x => x.NENTRYNUMBER).ToArray());
            }
            else
            {
                List<Model.tblPay> vList1 = (List<Model.tblPay>)Serialization.Server.Deserialize(vdata);
                // Owner codes, request dates and token prefixes go as arrays that match by index.
                // The part of Token before "/" removes the bank and counter suffix added in
                // ProcessPayReqDetails.
                pay_Error = new dalPaymentRequest(CurrUserObj).deletepayreq(vList1.Select(x => x.Oowncode).ToArray(),
                   vList1.Select(x => x.DREQUESTDATE).ToArray(),
                   vList1.Select(x => x.Token.Split(new string[] { "/" }, StringSplitOptions.None).GetValue(0).ToString()).ToArray(), lcfirm, Processreq);
            }

            return pay_Error;
        }

        /// <summary>
        /// Applies a modified or deleted request file. It checks the financial year and records
        /// option history. Then it decompresses and deserializes the uploaded modPayReq list,
        /// uploads any attached images, rewrites the list as XML and calls Pay_Save. A Pay_Save
        /// result other than "1" that ErrorHelper reports as an error becomes an exception.
        /// </summary>
        public string setPaymentRequestModi(string clPayTrfMode, int tnProductCode, string tcEntryDoneAt, string OptionCalled)
        {
            MaxFinYearCheck(AldeRiaFundsTransferPaymentRequest.NameOfForm);

            // Delete records the Deleted action and option id 2375. Every other OptionCalled value
            // records Generated and 2376.
            string vEntryAction = OptionCalled == AdditionalPaymentRequest.OptionDelete ? LDOptionMaster.Deleted : LDOptionMaster.Generated;
            var str = "File name - code generated for " + vEntryAction;
            // The option history entry is written before the file is read, so it is recorded even
            // when a later step throws.
            int lnOptionId = OptionCalled == AdditionalPaymentRequest.OptionDelete ? 2375 : 2376;

            new dalLDClassLibrary(CurrUserObj).OptionHistory(AldeRiaFundsTransferPaymentRequest.NameOfForm,
                                                        str, lnOptionId,
                                                      LDOptionMaster.FundsTransferPaymentRequest, string.Empty, string.Empty, 0, true, 1);

            // The uploaded name has .txt replaced by .xml and must resolve inside the download
            // folder.
            byte[] vobjPayReqBackAndUpt = Compressor.ConvertFileToByteArr(InDownloadPath(bllBase.getDownloadPath("", false) + clPayTrfMode.Replace(".txt", ".xml")));
            // The file holds compressed bytes. Only the uncompressed array is deserialized, and
            // the references are cleared as soon as they are no longer needed.
            byte[] vobjPayReqBack = Compressor.getUncompressByteArray(vobjPayReqBackAndUpt, "");
            vobjPayReqBackAndUpt = null;

            string pay_Error = string.Empty;
            List<Model.modPayReq> vList3 = Serialization.Server.Deserialize(vobjPayReqBack) as List<Model.modPayReq>;

            // Each item that names an image file has that file, checked to lie inside the download
            // folder, sent to Serverfileupload before the XML is written.
            if (vList3.Count > 0)
            {
                foreach (var item in vList3)
                {
                    if (!String.IsNullOrWhiteSpace(item.Imagefile))
                    {
                        new dalLDClassLibrary(CurrUserObj).Serverfileupload(InDownloadPath(Path.Combine(bllBase.getDownloadPath("", false), item.Imagefile)));
                    }
                }
            }
            vobjPayReqBack = null;

            // Strips the text from the last '.' onward, so "PayReq.txt" becomes "PayReq". A name
            // with no '.' makes Remove throw, because LastIndexOf returns -1.
            string lcfilepath = clPayTrfMode.Remove(clPayTrfMode.LastIndexOf('.'));
            XmlFileWriter.ListToXml(vList3, lcfilepath);

            // For an upload name ending in .txt, this name equals the base name written above plus
            // .xml.
            pay_Error = new dalPaymentRequest(CurrUserObj).Pay_Save(clPayTrfMode.Replace(".txt", ".xml"), tnProductCode, tcEntryDoneAt, OptionCalled);

            // "1" is turned into "Success" before the check. Any other text is passed to
            // ErrorHelper as it is.
            string vFlag = pay_Error.Equals("1") ? "Success" : pay_Error;

            string vError = string.Empty;
            // The exception carries the message ErrorHelper extracts, and the raw pay_Error is
            // only returned when no error is found.
            if (DAL.ErrorHelper.HasError(vFlag, out vError))
            {
                throw new Exception(vError);
            }

            return pay_Error;
        }

        /// <summary>
        /// Uploads a verified request file. It records option history, decompresses and
        /// deserializes the modPayReq list, writes it to a new timestamped XML file and calls
        /// Pay_Update. Error handling is the same as in setPaymentRequestModi, but there is no
        /// financial-year check.
        /// </summary>
        public string Payupdate(string _XmlDocument)
        {
            #region History

            // History is written first, so it is recorded even if reading or updating fails.
            new dalLDClassLibrary(CurrUserObj).OptionHistory(AldeRiaFundsTransferPaymentRequest.NameOfForm,
                                                        "File verified and uploaded", 2376,
                                                      LDOptionMaster.FundsTransferPaymentRequest, string.Empty, string.Empty, 0, true, 1);
            #endregion

            // The caller's file name has .txt swapped for .xml and is checked by InDownloadPath
            // before the file is read.
            byte[] vobjPayReqBackAndUpt = Compressor.ConvertFileToByteArr(InDownloadPath(bllBase.getDownloadPath("", false) + _XmlDocument.Replace(".txt", ".xml")));
            byte[] vobjPayReqBack = Compressor.getUncompressByteArray(vobjPayReqBackAndUpt, "");
            vobjPayReqBackAndUpt = null;
            string pay_Error = string.Empty;

            List<Model.modPayReq> vList1 = Serialization.Server.Deserialize(vobjPayReqBack) as List<Model.modPayReq>;
            vobjPayReqBack = null;

            #region PayReqXmlFile
            // Unlike setPaymentRequestModi, the XML written here gets a fresh
            // "PaymentRequestUpload" name with the current timestamp instead of reusing the upload
            // name.
            string tdtdate = DateTime.Now.ToString("dd-MM-yyyy HH-mm-ss");
            string xmlFileName;
            xmlFileName = @"PaymentRequestUpload " + tdtdate;
            XmlFileWriter.ListToXml(vList1, xmlFileName);
            #endregion

            // The extension is added here because ListToXml was given the name without one.
            pay_Error = new dalPaymentRequest(CurrUserObj).Pay_Update(xmlFileName + ".xml");

            // Same rule as above: "1" means success, and any other text is checked by ErrorHelper
            // and thrown as an exception if it holds an error.
            string vFlag = pay_Error.Equals("1") ? "Success" : pay_Error;

            string vError = string.Empty;
            if (DAL.ErrorHelper.HasError(vFlag, out vError))
            {
                throw new Exception(vError);
            }

            return pay_Error;
        }

        /// <summary>
        /// Returns tcPath unchanged when its full path starts, ignoring case, with the full path of
        /// the download folder. Otherwise it throws. Because both sides are resolved, ".." segments
        /// are evaluated before the comparison.
        /// </summary>
        private static string InDownloadPath(string tcPath)
        {
            string lcBase = bllBase.getDownloadPath("", false);
            // An empty download path falls back to ".", so the working directory becomes the root.
            string lcRoot = Path.GetFullPath(string.IsNullOrEmpty(lcBase) ? "." : lcBase);
            // This is a plain prefix comparison, so the check holds for any resolved path that
            // begins with the root's text.
            if (!Path.GetFullPath(tcPath).StartsWith(lcRoot, StringComparison.OrdinalIgnoreCase))
                throw new Exception("File name is not valid: " + tcPath);
            return tcPath;
        }
    }
}
