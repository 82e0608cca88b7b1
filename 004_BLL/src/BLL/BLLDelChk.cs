/*
 * Loads delivery brokerage check rows from the data layer, turns them into SCDelChk objects and
 * returns them compressed. SaveActiveflag later reads an edited, compressed list back from the
 * download folder and writes it to the database, choosing the kind of update from a marker in the
 * file name. DosDelChkFileCreation prints a saved list to a workbook and zips it. Every data-layer
 * object, and every firm number put into the SQL, comes from the user held since construction, so
 * each call works for that user's firm and financial year.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Model;
using Serialization;
using DAL;
using static BLL.bllBase;
using static Reports.DeliveryCheckReports;


namespace BLL
{
    public class BLLDelChk:BllDisposable
    {
        /// <summary>
        /// User given to the constructor; it builds every DALDelChk, dalLDClassLibrary and
        /// DeliveryCheckPrinter here and supplies FirmNumber to each SQL statement, so it must be
        /// set before any method runs.
        /// </summary>
        modUser CurrUserObj;
        public BLLDelChk(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        /// <summary>
        /// Function to fetch the details for Delivery Broker Check
        /// </summary>
        /// <param name="tcSettlementfilter"></param>
        /// <returns></returns>
        public clsZipFile getDeliverybrokeragecheck(string tcSettlementfilter)
        {
            DALDelChk DALObj = new DALDelChk(CurrUserObj);
            DataTable vDataTable = new DataTable();
            List<SCDelChk> vResult = null;
            try
            {
                // A posting setting of exactly 1 selects settlement table 2; any other value
                // selects table 1, e.g. 1 gives 2 and 0 gives 1.
                int lnsettleTable = new dalLDClassLibrary(CurrUserObj).getCCLPosting() == 1 ? 2 : 1;
                if (lnsettleTable == 2)
                {
                    // Only for table 2 is the filter passed through ClearExchConvert with
                    // "msettlement" before it reaches the data layer.
                    tcSettlementfilter = ClearExchConvert(tcSettlementfilter, "msettlement");
                }
                vDataTable = DALObj.getDeliverybrokeragecheck(tcSettlementfilter, lnsettleTable);
                vResult = FillDelChk(vDataTable);
                // The compressed result is built before the finally block runs, so disposing the
                // list there cannot affect what is returned.
                return Compressor.Execute<List<SCDelChk>>(vResult);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs on success and on failure, releasing the data object, the table and the
                // list in every case.
                DALObj.Dispose();
                DALObj = null;

                DisposeDataTable(ref vDataTable);
                DisposeGenericList<SCDelChk>(ref vResult);
            }
        }
        /// <summary>
        /// Joins the download path and name by plain concatenation, adding no separator, then
        /// resolves both to full paths and refuses names that resolve outside the base; e.g. base
        /// "C:\dl\" with "..\a.bin" resolves to "C:\a.bin" and throws. A null base counts as empty
        /// and is resolved from the current directory. The unresolved joined string is what gets
        /// returned.
        /// </summary>
        private string getPathInDownloadFolder(string fileName)
        {
            string baseDir = getDownloadPath() ?? string.Empty;
            string filePath = baseDir + fileName;
            string baseFull = System.IO.Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir);
            // The trailing separator keeps a sibling folder from matching by prefix, e.g. base
            // "C:\dl" must not accept "C:\dlx\f".
            if (!baseFull.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) && !baseFull.EndsWith(System.IO.Path.AltDirectorySeparatorChar.ToString()))
            {
                baseFull += System.IO.Path.DirectorySeparatorChar;
            }
            string fullPath = System.IO.Path.GetFullPath(filePath);
            if (!fullPath.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("Invalid file name.", "fileName");
            }
            return filePath;
        }
        /// <summary>
        /// Removes every minus sign, not only a leading one, so "-12-3" becomes "123", then doubles
        /// quotes through SqlText.
        /// </summary>
        private string PositiveValue(string amt)
        {
            return SqlText(amt.Replace("-", ""));

        }
        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, e.g. O'Neil
        /// becomes O''Neil; null stays null, and string concatenation then writes nothing for it.
        /// </summary>
        private string SqlText(object value)
        {
            return value == null ? null : value.ToString().Replace("'", "''");
        }
        /// <summary>
        /// A country that is set and not "INDIA" after trimming selects the non-India field; empty,
        /// whitespace or "INDIA" selects the ordinary one. "BSE" asks for the city and any other
        /// value asks for the state. The comparison is case-sensitive, so "India" takes the
        /// non-India branch.
        /// </summary>
        private string stringCheck(ModMarginMoneySC modWithSc, string ScOrNonSc)
        {
            if (!string.IsNullOrWhiteSpace(modWithSc.CCOUNTRY) && modWithSc.CCOUNTRY.Trim() != "INDIA")
            {
                return ScOrNonSc == "BSE" ? modWithSc.CCITYNONINDIA : modWithSc.CSTATENONINDIA;
            }
            else
            {
                return ScOrNonSc == "BSE" ? modWithSc.CCITY : modWithSc.CSTATE;
            }
        }
        /// <summary>
        /// Same choice as stringCheck, made on the correspondence country, city and state.
        /// </summary>
        private string stringCheckCorrAdd(ModMarginMoneySC modWithSc, string ScOrNonSc)
        {
            if (!string.IsNullOrWhiteSpace(modWithSc.CCORRCOUNTRY) && modWithSc.CCORRCOUNTRY.Trim() != "INDIA")
            {
                return ScOrNonSc == "BSE" ? modWithSc.CCORRCITYNONINDIA : modWithSc.CCORRSTATENONINDIA;
            }
            else
            {
                return ScOrNonSc == "BSE" ? modWithSc.CCORRCITY : modWithSc.CCORRSTATE;
            }
        }

        /// <summary>
        /// To Save the toggle event in the database
        /// </summary>
        /// <param name="lcFileName"></param>
        public string SaveActiveflag(string lcFileName)
        {
            // The file is read from the download folder and decompressed once; each branch below
            // deserializes the same bytes as the list type it expects.
            byte[] byte1 = Compressor.ConvertFileToByteArr(getPathInDownloadFolder(lcFileName));
            byte[] vInputBytes = Compressor.getUncompressByteArray(byte1);

            // Markers are tested in this order with case-sensitive Contains, so a name holding two
            // markers takes the first branch, and a name holding none is read as a list of
            // SCDelChk.
            if (lcFileName.Contains("ClientmarginMn"))
            {
                List<ModMarginMoneySC> vresult_MarMon = Serialization.Server.Deserialize(vInputBytes) as List<ModMarginMoneySC>;
                foreach (var item in vresult_MarMon)
                {
                    // Per client: the margin procedure gets the five flags through BooltoString,
                    // then firm and client code; a second statement updates cLifoMarac. Each
                    // statement runs on its own, so an exception stops the loop with earlier items
                    // already written.
                    string lcSqlstmt = "exec LD_CLIENTMASTER_MarginInsert " + BooltoString(item.CMarginsep) + "," + BooltoString(item.CChargecf) + "," + BooltoString(item.CCspanextra)
                                       + "," + BooltoString(item.CCincludemtmmargin) + "," + BooltoString(item.CCpostmargintomarginaccount) + ",'" + CurrUserObj.FirmNumber + "','" + SqlText(item.CCLIENTCODE) + "'";
                    DataTable vresult = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSqlstmt);

                    lcSqlstmt = "update cloud_hk_clientmaster set cLifoMarac='" + SqlText(item.CClifomarac) + "' where Firmno='" + CurrUserObj.FirmNumber + "' and ccode='" + SqlText(item.CCLIENTCODE) + "'";

                    vresult = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSqlstmt);
                }
            }
            else if (lcFileName.Contains("ClientAdd"))
            {
                List<ModMarginMoneySC> vresultAdd = Serialization.Server.Deserialize(vInputBytes) as List<ModMarginMoneySC>;
                foreach (var item in vresultAdd)
                {
                    // City is taken with "BSE" and state with "NSDL" through stringCheck, so a
                    // foreign address writes the non-India fields into cCity and cState; NPINCODE
                    // is inserted as it stands.
                    string lcSqlstmt = "update cloud_hk_clientmaster set cAddress1 ='" + SqlText(item.CADDRESS1) + "',cAddress2 ='" + SqlText(item.CADDRESS2) + "',cAddress3 ='" + SqlText(item.CADDRESS3)
                        + "',cCity ='" + SqlText(stringCheck(item, "BSE")) + "',cCountry ='" + SqlText(item.CCOUNTRY) + "',nPinCode ='" + item.NPINCODE + "',cState ='" + SqlText(stringCheck(item, "NSDL"))
                        + "' where  Firmno = '" + CurrUserObj.FirmNumber + "' and ccode = '" + SqlText(item.CCLIENTCODE) + "'";

                    DataTable ds = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSqlstmt);
                }
            }
            else if (lcFileName.Contains("ClientFull"))
            {
                List<ModMarginMoneySC> vresultAdd = Serialization.Server.Deserialize(vInputBytes) as List<ModMarginMoneySC>;
                foreach (var item in vresultAdd)
                {
                    // Writes the full client record: the main address as in the ClientAdd branch,
                    // the phone fields, Referred with minus signs removed, and the correspondence
                    // address chosen by stringCheckCorrAdd.
                    string lcSqlstmt = "update cloud_hk_clientmaster set cAddress1 ='" + SqlText(item.CADDRESS1) + "',cAddress2 ='" + SqlText(item.CADDRESS2) + "',cAddress3 ='" + SqlText(item.CADDRESS3)
                        + "',cCity ='" + SqlText(stringCheck(item, "BSE")) + "',cCountry ='" + SqlText(item.CCOUNTRY) + "',nPinCode ='" + item.NPINCODE + "',cState ='" + SqlText(stringCheck(item, "NSDL"))
                        + "',Tel1 = '" + SqlText(item.TEL1) + "',Tel2 = '" + SqlText(item.TEL2) + "',Tel3 = '" + SqlText(item.TEL3)
                        + "',Fax = '" + SqlText(item.FAX) + "',Mobile = '" + SqlText(item.MOBILE) + "',Pager = '" + SqlText(item.PAGER)
                        + "',Referred = '" + PositiveValue(item.REFERRED) + "',cStdno = '" + SqlText(item.CSTDNO)
                        + "',cCorrAddress1 = '" + SqlText(item.CCORRADDRESS1) + "',cCorrAddress2 = '" + SqlText(item.CCORRADDRESS2) + "',cCorrAddress3 = '" + SqlText(item.CCORRADDRESS3)
                        + "',cCorrState = '" + SqlText(stringCheckCorrAdd(item, "NSDL")) + "',nCorrPinCode = '" + item.NCORRPINCODE + "',cCorrCountry = '" + SqlText(item.CCORRCOUNTRY)
                        + "',cCorrCity = '" + SqlText(stringCheckCorrAdd(item, "BSE")) + "' where  Firmno = '" + CurrUserObj.FirmNumber + "' and ccode = '" + SqlText(item.CCLIENTCODE) + "'";

                    DataTable ds = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSqlstmt);
                }
            }
            else if (lcFileName.Contains("ClientDormant"))
            {
                List<ModMarginMoneySC> vresultAdd = Serialization.Server.Deserialize(vInputBytes) as List<ModMarginMoneySC>;

                foreach (ModMarginMoneySC item in vresultAdd)
                {
                    string queryText = "";
                    DataTable tbl;

                    // A zero nbroktranno picks the enable procedure; any other value picks the
                    // charges procedure, which takes the charge code and date first and the
                    // transaction number last, unquoted. Dates are always sent as yyyy-MM-dd.
                    if (item.nbroktranno == 0)
                    {
                        queryText = "exec LD_CLIENTMASTER_DormantEnable";
                        queryText = queryText + "'" + CurrUserObj.FirmNumber + "','" + CurrUserObj.FirmNumber + "','" + SqlText(item.CCLIENTCODE) + "','" + SqlText(item.CEXCHCODE) + "','" + SqlText(item.CBOOKTYPECODE) + "','" + SqlText(item.ChargeCode) + "','" + item.dvalidupto.ToString("yyyy-MM-dd") + "'";
                    }
                    else
                    {
                        queryText = "exec LD_CLIENTMASTER_DormantCharges";
                        queryText = queryText + "'" + SqlText(item.ChargeCode) + "','" + item.dvalidupto.ToString("yyyy-MM-dd") + "','" + CurrUserObj.FirmNumber + "','" + CurrUserObj.FirmNumber + "','";
                        queryText = queryText + SqlText(item.CCLIENTCODE) + "','" + SqlText(item.CEXCHCODE) + "','" + SqlText(item.CBOOKTYPECODE) + "'," + item.nbroktranno;
                    }

                    tbl = new dalLDClassLibrary(CurrUserObj).LD_DataTable(queryText);
                }
            }
            else
            {
                List<SCDelChk> vresultAdd = Serialization.Server.Deserialize(vInputBytes) as List<SCDelChk>;
                foreach (SCDelChk item in vresultAdd)
                {
                    string queryText = "";
                    DataTable tbl = null;
                    // Active and MarkDel are tested independently, so an item with both set runs
                    // both batches and one with neither runs nothing.
                    if (item.Active)
                    {
                        // Each batch is one command text running the LD_ procedure with the firm
                        // and then the ODELCHK procedure with the item's own code.
                        queryText = "exec LD_DELCHK_ACTIVEFLAG_CLOUD '" + CurrUserObj.FirmNumber + "'";
                        queryText = queryText + " execute ODELCHK_ACTIVEFLAG_CLOUD '" + SqlText(item.OOWNCODE) + "'";
                        tbl = new dalLDClassLibrary(CurrUserObj).LD_DataTable(queryText);

                    }
                    if (item.MarkDel)
                    {
                        queryText = "exec LD_DELCHK_MARKDEL_CLOUD '" + CurrUserObj.FirmNumber + "'";
                        queryText = queryText + " execute ODELCHK_MARKDEL_CLOUD '" + SqlText(item.OOWNCODE) + "'";
                        tbl = new dalLDClassLibrary(CurrUserObj).LD_DataTable(queryText);
                    }
                }
            }
            // The same literal is returned whenever every statement completed without throwing.
            return "Sucess";
        }

        /// <summary>
        /// Builds one SCDelChk per row, in row order; an empty table gives an empty list. The
        /// columns read directly must exist or the row indexer throws, while the name and hierarchy
        /// columns are optional and become "" when the table lacks them. ActiveFlag goes into
        /// OldActive, keeping the stored flag apart from the editable Active.
        /// </summary>
        public List<SCDelChk> FillDelChk(DataTable vDataTable)
        {
            List<SCDelChk> vResult = null;
            try
            {
                vResult = vDataTable.Rows.Cast<DataRow>().Select(dr => new SCDelChk()
                {
                    OOWNCODE = String(dr["oOWNCODE"], true),
                    CEXCHCODE = String(dr["cExchCode"], true),
                    CBOOKTYPE = String(dr["cBookType"], true),
                    NSETTLEMENT = Int32(dr["nSETTLEMENT"]),
                    NPRODUCTCODE = Int32(dr["NPRODUCTCODE"]),
                    CLIENTNAME = String(dr["cLIENTNAME"], true),
                    COMPCODE = String(dr["COMPCODE"], true),
                    COMPANYNAME = String(dr["COMPANYNAME"], true),
                    CTERMCODE = String(dr["CTERMCODE"], true),
                    BRCODE = String(dr["BRCODE"], true),
                    CFAMILY = String(dr["cFAMILY"], true),
                    CSUBCODE = String(dr["CSUBCODE"], true),
                    CSUBFAMILY = String(dr["CSUBFAMILY"], true),
                    CDEALERCODE = String(dr["CDEALERCODE"], true),
                    CTEAMLEADER = String(dr["cTeamLeader"], true),
                    CINTRODUCERCODE = String(dr["cIntroducerCode"], true),
                    CRELATIONSHIPCODE = String(dr["cRelationshipCode"], true),
                    CBUYSELLINDICATOR = String(dr["cBuySellIndicator"], true),
                    CDELIVERY = String(dr["cDelivery"], true),
                    OldActive = String(dr["ActiveFlag"], true),
                    CFII = String(dr["cFII"], true),
                    CINSTITUTE = String(dr["CINSTITUTE"], true),
                    CWAREHOUSING = String(dr["CWAREHOUSING"], true),
                    CNODELIVERY = String(dr["cNoDelivery"], true),
                    DELQTY = Double(dr["DELIVERYQTY"]),
                    NDELAPPQTY = Double(dr["nDelAppQty"]),
                    NMISMATCHQTY = Double(dr["MISMATCHQTY"]),
                    Cfamilyname = vDataTable.Columns.Contains("cfamilyname") ? String(dr["cfamilyname"], true) : "",
                    Csubfamilyname = vDataTable.Columns.Contains("csubfamilyname") ? String(dr["csubfamilyname"], true) : "",
                    Cdealername = vDataTable.Columns.Contains("cDealerName") ? String(dr["cDealerName"], true) : "",
                    Cteamleadername = vDataTable.Columns.Contains("cTeamLeaderName") ? String(dr["cTeamLeaderName"], true) : "",
                    Cintroducername = vDataTable.Columns.Contains("cIntroducerName") ? String(dr["cIntroducerName"], true) : "",
                    Crelationshipname = vDataTable.Columns.Contains("cRelationshipName") ? String(dr["cRelationshipName"], true) : "",
                    Cnationalheadcode = vDataTable.Columns.Contains("cNationalHeadCode") ? String(dr["cNationalHeadCode"], true) : "",
                    Cnationalheadname = vDataTable.Columns.Contains("cNationalHeadName") ? String(dr["cNationalHeadName"], true) : "",
                    Cregionalheadcode = vDataTable.Columns.Contains("cRegionalHeadCode") ? String(dr["cRegionalHeadCode"], true) : "",
                    Cregionalheadname = vDataTable.Columns.Contains("cRegionalHeadName") ? String(dr["cRegionalHeadName"], true) : "",
                    Cregionalmanagercode = vDataTable.Columns.Contains("cRegionalManagerCode") ? String(dr["cRegionalManagerCode"], true) : "",
                    Cregionalmanagername = vDataTable.Columns.Contains("cRegionalManagerName") ? String(dr["cRegionalManagerName"], true) : "",
                    Careamanagercode = vDataTable.Columns.Contains("cAreaManagerCode") ? String(dr["cAreaManagerCode"], true) : "",
                    Careamanagername = vDataTable.Columns.Contains("cAreaManagerName") ? String(dr["cAreaManagerName"], true) : "",
                    Cbranchmanagercode = vDataTable.Columns.Contains("cBranchManagerCode") ? String(dr["cBranchManagerCode"], true) : "",
                    Cbranchmanagername = vDataTable.Columns.Contains("cBranchManagerName") ? String(dr["cBranchManagerName"], true) : "",
                    Cclusterheadcode = vDataTable.Columns.Contains("cClusterHeadCode") ? String(dr["cClusterHeadCode"], true) : "",
                    Cclusterheadname = vDataTable.Columns.Contains("cClusterHeadName") ? String(dr["cClusterHeadName"], true) : "",
                    Cteammanagercode = vDataTable.Columns.Contains("cTeamManagerCode") ? String(dr["cTeamManagerCode"], true) : "",
                    Cteammanagername = vDataTable.Columns.Contains("cTeamManagerName") ? String(dr["cTeamManagerName"], true) : "",
                    Crocode = vDataTable.Columns.Contains("cROCode") ? String(dr["cROCode"], true) : "",
                    Croname = vDataTable.Columns.Contains("cROName") ? String(dr["cROName"], true) : "",
                    Czocode = vDataTable.Columns.Contains("cZOCode") ? String(dr["cZOCode"], true) : "",
                    Czoname = vDataTable.Columns.Contains("cZOName") ? String(dr["cZOName"], true) : "",
                    CBranchName = vDataTable.Columns.Contains("cBranchName") ? String(dr["cBranchName"], true) : ""
                }).ToList();


            }
            finally
            {
            }
            return vResult;
        }

        /// <summary>
        /// Reads the saved compressed list named by cFileName from the download path, prints it as
        /// an Excel workbook and returns that workbook zipped. A blank OutputFilename uses
        /// getFileName(), and ".xlsx" is always appended, e.g. "DelChk" becomes "DelChk.xlsx".
        /// </summary>
        public clsZipFile DosDelChkFileCreation(string cFileName, string calledFor, int tnCopies, string companyName, string OutputFilename, DateTime tcTransactionDate)
        {
            string fileName = getDownloadPath(cFileName);
            string msgCaption = string.Empty;
            byte[] bytes = System.IO.File.ReadAllBytes(fileName);
            List<SCDelChk> result = Compressor.DecompExecute<List<SCDelChk>>(bytes);
            DeliveryCheckPrinter obj = new DeliveryCheckPrinter(CurrUserObj)
            {
                tcOutputfile = (string.IsNullOrWhiteSpace(OutputFilename) ? getFileName() : OutputFilename) + ".xlsx",
                tnTotcopies = tnCopies,
                gcFinancialyear = CurrUserObj.FinancialYear,
                gcFirmname = companyName,
                tcReportselect = calledFor
            };
            // Printing must finish first, because the zip step reads the file named in
            // tcOutputfile.
            obj.PrintDeliveryCheck(result, tcTransactionDate);
            return ServerZip.fnZipData(obj.tcOutputfile);
        }
    }
}
