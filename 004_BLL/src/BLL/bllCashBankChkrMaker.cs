/*
 * Gathers data for a cash and bank checker/maker view and returns it packed in a clsZipFile.
 * getCashBankChkrMakerDeatils loads six lookup lists: branches, exchanges, products, zones,
 * regions and financial years. getCashbankcheckermakerRefresh fetches voucher rows for a date
 * range and set of filters, maps them through FillCashBankCheckerMakerSC and packs the list.
 * getDosCashbankcheckermaker fetches the same rows and filters them by voucher type. It then
 * writes an XML file or hands them to a DosCashBankMakerChecker.Ledger printer, zipping the file
 * produced. Every data-access object is built from the user given to the constructor and is
 * disposed straight after its single call.
 */
using DAL;
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;


namespace BLL
{
    /// <summary>
    /// Holds no state besides the current user, so every public method can be called on its own in
    /// any order.
    /// </summary>
    public class bllCashBankChkrMaker : BllDisposable
    {
        /// <summary>
        /// The user passed to every data-access and printer object this class creates; FirmNumber
        /// and CompanyName are read from it.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }

        /// <summary>
        /// Stores the caller's user object for later calls to use.
        /// </summary>
        public bllCashBankChkrMaker(modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Builds the lookup lists for the screen's filter choices, one data-access call per list,
        /// and packs them into one archive.
        /// </summary>
        public clsZipFile getCashBankChkrMakerDeatils()
        {
            // These defaults ask for all rows: company 0, empty client, branch and app codes, and
            // user "ALL"; nType selects the query variant and is 1 only for the branch call.
            int nType = 1;
            int nCompanyCode = 0;
            string cClientCode = string.Empty;
            string cBranchCode = string.Empty;
            string cUserCode = "ALL";
            string cAppName = string.Empty;

            dalLDClassLibrary VNdalobj = new dalLDClassLibrary(CurrUserObj);
            // The branch reader returns raw data that bllCommon.FillGetBranchMasterSC turns into
            // typed rows before the data-access object is disposed.
            List<Model.GetBranchMaster> GetBranchMasterSC = BLL.bllCommon.FillGetBranchMasterSC(VNdalobj.GetBranchMaster(nType, nCompanyCode, cClientCode, cAppName, cBranchCode, cUserCode));
            VNdalobj.Dispose(); VNdalobj = null;

            // From here nType stays 2 for the exchange, product, zonal and region calls.
            nType = 2;
            VNdalobj = new dalLDClassLibrary(CurrUserObj);
            DataSet ds = VNdalobj.GetExchangeDetails(nCompanyCode, nType);
            VNdalobj.Dispose(); VNdalobj = null;
            // The DataSet outlives the disposed data-access object, and only its first table is
            // mapped to exchange rows.
            List<getExchangemaster> GetExchangemasterSC = BLL.bllCommon.FillgetExchangemasterSC(ds.Tables[0]);



            VNdalobj = new dalLDClassLibrary(CurrUserObj);
            List<Model.GetProductMaster> GetProductMasterSC = BLL.bllCommon.FillGetProductMasterSC(VNdalobj.GetProductMaster(nType, nCompanyCode, cClientCode, cAppName, cBranchCode));
            VNdalobj.Dispose(); VNdalobj = null;

            VNdalobj = new dalLDClassLibrary(CurrUserObj);
            List<Model.GetZonalMaster> GetZonalMasterSC = BLL.bllCommon.FillGetZonalMasterSC(VNdalobj.GetZonalMaster(nType, nCompanyCode, cClientCode, cAppName, cBranchCode));
            VNdalobj.Dispose(); VNdalobj = null;

            nType = 2;
            VNdalobj = new dalLDClassLibrary(CurrUserObj);
            List<Model.GetRegionMaster> GetRegionMasterSC = BLL.bllCommon.FillGetRegionMasterSC(VNdalobj.GetRegionmaster(nType, nCompanyCode, cClientCode, cAppName, cBranchCode));
            VNdalobj.Dispose(); VNdalobj = null;



            List<Model.getClientlisttable> SC_getClttbl = new List<getClientlisttable>();

            // Financial years are read for the current user's FirmNumber, not for the company code
            // used above.
            DataTable dtMasterchklst = new dalLDClassLibrary(CurrUserObj).getFinancialyearlist(CurrUserObj.FirmNumber);
            List<GetSetupParameters> SC_getfiancialryear = BLL.bllCommon.FillGetFinancialyear(dtMasterchklst);

            List<ListContainer> OBJCONTAINER = new List<ListContainer>();

            // Each list is passed through Compressor.ExeByte and gathered by AddCollection; the
            // order here, from branch down to financial year, is the order of the containers in
            // the result.
            OBJCONTAINER = Compressor.AddCollection(
                Compressor.ExeByte(GetBranchMasterSC, ""),
                Compressor.ExeByte(GetExchangemasterSC, ""),
                Compressor.ExeByte(GetProductMasterSC, ""),
                Compressor.ExeByte(GetZonalMasterSC, ""),
                Compressor.ExeByte(GetRegionMasterSC, ""),
                Compressor.ExeByte(SC_getfiancialryear, ""));

            return Compressor.Execute(OBJCONTAINER, true, false, "");
        }



        /// <summary>
        /// Runs the voucher query with the caller's date range and exchange, branch, product, zone,
        /// region and financial-year filters, and returns the mapped rows packed in a clsZipFile.
        /// </summary>
        public clsZipFile getCashbankcheckermakerRefresh(DateTime tdStartdate, DateTime tdEnddate, int tnParticularexchange, string tcExchangecode, int tnEntirebranch, string tcBranchcode,
       int tnProductcode, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, string PreFinancialYear)
        {

            DataTable dtchartofaccounts = null;
            // Mode 1, company 0, client "ALL" and empty user, app and voucher type are fixed here,
            // so the caller controls only the filters in the signature.
            int mode = 1;
            int nCompanyCode = 0;
            string cClientcode = "ALL";
            string cUserCode = string.Empty;
            string cappName = string.Empty;
            string tcvouchertype = string.Empty;
            dalCashBankChkrMaker objclass = new dalCashBankChkrMaker(CurrUserObj);
            dtchartofaccounts = objclass.getCashbankcheckermaker(tdStartdate, tdEnddate, mode, nCompanyCode, cClientcode, cUserCode, cappName, tcvouchertype,
               tnParticularexchange, tcExchangecode, tnEntirebranch, tcBranchcode, tnProductcode, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, PreFinancialYear);
            // The returned DataTable is kept and used after the data-access object is disposed.
            objclass.Dispose(); objclass = null;

            List<CashBankCheckerMakerSC> SC_obj = FillCashBankCheckerMakerSC(dtchartofaccounts);
            List<ListContainer> objlstcontainer = new List<ListContainer>();
            // Only one collection is packed, so the result holds a single container.
            objlstcontainer = Compressor.AddCollection(Compressor.ExeByte(SC_obj, ""));
            return Compressor.Execute(objlstcontainer, true, false, "");
        }

        /// <summary>
        /// Turns each row of the voucher table into a CashBankCheckerMakerSC, in row order; an
        /// empty table gives an empty list.
        /// </summary>
        List<CashBankCheckerMakerSC> FillCashBankCheckerMakerSC(DataTable dt)
            {
            List<CashBankCheckerMakerSC> SC_Collection = null;
            try
            {
               // Core columns such as CVOUCHERNO, NDEBIT, NORDER and NCASHBANKTYPE are read
               // without a check, so the table must contain them. Columns wrapped in
               // Columns.Contains may be absent and then default to an empty string.
               SC_Collection = (from DataRow dr in dt.Rows
                                select new CashBankCheckerMakerSC()
                                 {
                                    CVOUCHERNO = bllBase.String(dr["CVOUCHERNO"], true),
                                    DVOUCHERDATE = bllBase.DateTime(dr["DVOUCHERDATE"]),
                                    BANKCODE = bllBase.String(dr["BANKCODE"], true),
                                    BANKNAME = bllBase.String(dr["BANKNAME"], true),
                                    CCLIENTCODE = bllBase.String(dr["CCLIENTCODE"], true),
                                    CCLIENTNAME = bllBase.String(dr["CCLIENTNAME"], true),
                                    EXCHANGE = dt.Columns.Contains("EXCHANGE") ? bllBase.String(dr["EXCHANGE"], true) :"" ,
                                    BRANCHCODE = bllBase.String(dr["BRANCHCODE"], true),
                                    CCRDR = dt.Columns.Contains("CCRDR") ? bllBase.String(dr["CCRDR"], true) : "",
                                    NDEBIT = bllBase.Double(dr["NDEBIT"]),
                                    NCREDIT = bllBase.Double(dr["NCREDIT"]),
                                    NORDER = bllBase.Int64(dr["NORDER"]),
                                    CCHEQUENUMBER = bllBase.String(dr["CCHEQUENUMBER"], true),
                                    CPREVIOUSYEAR = bllBase.String(dr["CPREVIOUSYEAR"], true),
                                    CRECPAY = bllBase.String(dr["CRECPAY"], true),
                                    CBANKCODE = bllBase.String(dr["CBANKCODE"], true),
                                    CACNUMBER = bllBase.String(dr["CACNUMBER"], true),
                                    CMODIFIEDBY = bllBase.String(dr["CMODIFIEDBY"], true),
                                    DMODIFIEDDATE = bllBase.DateTime(dr["DMODIFIEDDATE"]),
                                    DESCRIPT1 = bllBase.String(dr["DESCRIPT1"], true),
                                    DESCRIPT2 = bllBase.String(dr["DESCRIPT2"], true),
                                    DESCRIPT3 = bllBase.String(dr["DESCRIPT3"], true),
                                    DESCRIPT4 = bllBase.String(dr["DESCRIPT4"], true),
                                    NPRODUCTCODE = bllBase.Int64(dr["NPRODUCTCODE"]),
                                    NCASHBANKTYPE = bllBase.Int32(dr["NCASHBANKTYPE"]),
                                    Cregioncode = dt.Columns.Contains("CREGIONCODE") ? bllBase.String(dr["CREGIONCODE"], true) ?? "" : "",
                                    Czonalcode = dt.Columns.Contains("CZONALCODE") ? bllBase.String(dr["CZONALCODE"], true) ?? "" : "",
                                    Cregionname = dt.Columns.Contains("CREGIONNAME") ? bllBase.String(dr["CREGIONNAME"], true) ?? "" : "",
                                    Czonalname = dt.Columns.Contains("CZONALNAME") ? bllBase.String(dr["CZONALNAME"], true) ?? "" : "",
                                    Cbranchname = dt.Columns.Contains("CBRANCHNAME") ? bllBase.String(dr["CBRANCHNAME"], true) ?? "" : "",
                                    Cfamilyname = dt.Columns.Contains("CFAMILYNAME") ? bllBase.String(dr["CFAMILYNAME"], true) ?? "" : "",
                                    Csubfamilyname = dt.Columns.Contains("CSUBFAMILYNAME") ? bllBase.String(dr["CSUBFAMILYNAME"], true) ?? "" : "",
                                    Cteamleadername = dt.Columns.Contains("CTEAMLEADERNAME") ? bllBase.String(dr["CTEAMLEADERNAME"], true) ?? "" : "",
                                    Cintroducername = dt.Columns.Contains("CINTRODUCERNAME") ? bllBase.String(dr["CINTRODUCERNAME"], true) ?? "" : "",
                                    Crelationshipname = dt.Columns.Contains("CRELATIONSHIPNAME") ? bllBase.String(dr["CRELATIONSHIPNAME"], true) ?? "" : "",
                                    Cdealername = dt.Columns.Contains("CDEALERNAME") ? bllBase.String(dr["CDEALERNAME"], true) ?? "" : "",
                                    Cnationalheadcode = dt.Columns.Contains("CNATIONALHEADCODE") ? bllBase.String(dr["CNATIONALHEADCODE"], true) : "",
                                    Cnationalheadname = dt.Columns.Contains("CNATIONALHEADNAME") ? bllBase.String(dr["CNATIONALHEADNAME"], true) : "",
                                    Cregionalheadcode = dt.Columns.Contains("CREGIONALHEADCODE") ? bllBase.String(dr["CREGIONALHEADCODE"], true) : "",
                                    Cregionalheadname = dt.Columns.Contains("CREGIONALHEADNAME") ? bllBase.String(dr["CREGIONALHEADNAME"], true) : "",
                                    Cregionalmanagercode = dt.Columns.Contains("CREGIONALMANAGERCODE") ? bllBase.String(dr["CREGIONALMANAGERCODE"], true) : "",
                                    Cregionalmanagername = dt.Columns.Contains("CREGIONALMANAGERNAME") ? bllBase.String(dr["CREGIONALMANAGERNAME"], true) : "",
                                    Careamanagercode = dt.Columns.Contains("CAREAMANAGERCODE") ? bllBase.String(dr["CAREAMANAGERCODE"], true) : "",
                                    Careamanagername = dt.Columns.Contains("CAREAMANAGERNAME") ? bllBase.String(dr["CAREAMANAGERNAME"], true) : "",
                                    Cbranchmanagercode = dt.Columns.Contains("CBRANCHMANAGERCODE") ? bllBase.String(dr["CBRANCHMANAGERCODE"], true) : "",
                                    Cbranchmanagername = dt.Columns.Contains("CBRANCHMANAGERNAME") ? bllBase.String(dr["CBRANCHMANAGERNAME"], true) : "",
                                    Cclusterheadcode = dt.Columns.Contains("CCLUSTERHEADCODE") ? bllBase.String(dr["CCLUSTERHEADCODE"], true) : "",
                                    Cclusterheadname = dt.Columns.Contains("CCLUSTERHEADNAME") ? bllBase.String(dr["CCLUSTERHEADNAME"], true) : "",
                                    Cteammanagercode = dt.Columns.Contains("CTEAMMANAGERCODE") ? bllBase.String(dr["CTEAMMANAGERCODE"], true) : "",
                                    Cteammanagername = dt.Columns.Contains("CTEAMMANAGERNAME") ? bllBase.String(dr["CTEAMMANAGERNAME"], true) : "",
                                    Cfamilycode = dt.Columns.Contains("CFAMILYCODE") ? bllBase.String(dr["CFAMILYCODE"], true) : "",
                                    Csubcode = dt.Columns.Contains("CSUBCODE") ? bllBase.String(dr["CSUBCODE"], true) : "",
                                    Cterminalcode = dt.Columns.Contains("CTERMINALCODE") ? bllBase.String(dr["CTERMINALCODE"], true) :  "",
                                    Csubfamily = dt.Columns.Contains("CSUBFAMILY") ? bllBase.String(dr["CSUBFAMILY"], true) : "",
                                    Cdealercode = dt.Columns.Contains("CDEALERCODE") ? bllBase.String(dr["CDEALERCODE"], true) : "",
                                    Cteamleader = dt.Columns.Contains("CTEAMLEADER") ? bllBase.String(dr["CTEAMLEADER"], true) : "",
                                    Cintroducercode = dt.Columns.Contains("CINTRODUCERCODE") ? bllBase.String(dr["CINTRODUCERCODE"], true) : "",
                                    Crelationshipcode = dt.Columns.Contains("CRELATIONSHIPCODE") ? bllBase.String(dr["CRELATIONSHIPCODE"], true) : ""

                                }).ToList<CashBankCheckerMakerSC>();
                        }
            finally { }
            // Returns the list built above, with one entry per input row.
            return SC_Collection;
        }

        /// <summary>
        /// Produces a report file from the same voucher query as the refresh method. p_OutputType
        /// returns the generated XML file name when tnFileType is 2, and an empty string in every
        /// other branch.
        /// </summary>
        public clsZipFile getDosCashbankcheckermaker(DateTime tdStartdate, DateTime tdEnddate, int tnParticularexchange, string tcExchangecode, int tnEntirebranch, string tcBranchcode,
                            int tnProductcode, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, int tnFileType, int tncopies, string tcfilename,
                            string tcVouchertyp, string PreFinancialYear, out string p_OutputType)
        {
            try
            {
                DataTable dtchartofaccounts = null;
                int mode = 1;
                int nCompanyCode = 0;
                string cClientcode = "ALL";
                string cUserCode = string.Empty;
                string cappName = string.Empty;
                string tcvouchertype = string.Empty;
                dalCashBankChkrMaker objclass = new dalCashBankChkrMaker(CurrUserObj);
                // The query arguments match getCashbankcheckermakerRefresh, so both methods read
                // the same rows for the same filters.
                dtchartofaccounts = objclass.getCashbankcheckermaker(tdStartdate, tdEnddate, mode, nCompanyCode, cClientcode, cUserCode, cappName, tcvouchertype,
                    tnParticularexchange, tcExchangecode, tnEntirebranch, tcBranchcode, tnProductcode, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, PreFinancialYear);
                objclass.Dispose(); objclass = null;

                // Rows are filtered through a DataView, which leaves the fetched table itself
                // untouched; both output paths export the view's rows.
                DataView myDataView = new DataView(dtchartofaccounts);

                // "LEDGER" drops rows whose NORDER is 2 or 5, and "SCRIPWISE" drops NORDER 4. Any
                // other value, including "LEGERDETAILED", keeps every row.
                if (tcVouchertyp == "LEDGER")
                {
                    myDataView.RowFilter = " NORDER not in (2,5)";
                }
                else if (tcVouchertyp == "SCRIPWISE")
                {
                    myDataView.RowFilter = " NORDER not in (4)";
                }
                else if (tcVouchertyp == "LEGERDETAILED")
                {
                    DataTable dtdd = myDataView.ToTable();
                }

               
                // File type 2 writes the filtered rows as XML instead of printing them.
                if (tnFileType == 2)
                {
                    // The empty check looks at the unfiltered table, so a filter that removes
                    // every row still writes a file.
                    if (dtchartofaccounts != null && dtchartofaccounts.Rows.Count == 0)
                        throw new Exception("No records found to display");

                    string FileName = string.Empty;
                    // A new GUID makes each call's file name unique. The caller gets the name back
                    // through p_OutputType.
                    FileName = Guid.NewGuid().ToString();

                    XmlFileWriter.DataTableToXml(myDataView.ToTable(), FileName, true);
                    p_OutputType = FileName;
                    // The archive is built from the XML file written just above under that name.
                    return ServerZip.fnZipData(FileName);
                }
                else
                {
                    // Other file types print only when the query returned rows. An empty table
                    // returns null with p_OutputType set to empty.
                    if (dtchartofaccounts.Rows.Count > 0)
                    {
                        
                        
                      
                        // Both run date and run time are switched on for every printed report.
                        bool gcSetUpRunDate = true;
                        bool gcSetUpRunTime = true;

                        DosCashBankMakerChecker.Ledger objcashbankchk = new DosCashBankMakerChecker.Ledger(CurrUserObj);

                       

                        // The file type picks the printer's format. For example, 0 gives "DOS", 1
                        // gives "FDOS" and 3 gives "CSV", while any other value, such as 4, gives
                        // an empty string.
                        objcashbankchk.tcReportselect = (tnFileType == 0 ? "DOS" : (tnFileType == 1 ? "FDOS" : (tnFileType == 3 ? "CSV" : "")));
                        objcashbankchk.gcFinancialyear = PreFinancialYear;
                        // With no file name the output is "Cashbankchecker", with no extension.
                        // Otherwise only the last part of the path is kept and ".txt" is added, so
                        // "reports\cb" becomes "cb.txt".
                        objcashbankchk.tcOutputfile = tcfilename == "" ? "Cashbankchecker" : System.IO.Path.GetFileName(tcfilename) + ".txt";

                        // A value of 0 means chosen branches only, and the comma-separated codes
                        // become a SQL IN fragment for the printer. With more than three codes
                        // only the first three are quoted and closed; otherwise the raw string
                        // follows the opening quote. A value of 1 clears the filter, and any other
                        // value leaves the property as it was.
                        if (tnEntirebranch == 0)
                        {
                            string[] vv = tcBranchcode.Split(',');

                            objcashbankchk.tcBrCode = "AND BRANCH.CBRANCHCODE  IN ('" +
                                (vv.Count() > 3 ? vv[0] + "','" +
                                vv[1] + "','" + vv[2] + "'" + " )" : tcBranchcode);
                        }
                        else if (tnEntirebranch == 1)
                        {
                            objcashbankchk.tcBrCode = "";
                        }

                        if (tnParticularexchange == 0)
                        {
                            // Exchange codes are split on semicolons, unlike the branch, zone and
                            // region lists, which are split on commas.
                            string[] vv = tcExchangecode.Split(';');
                            objcashbankchk.tcExchangecode = "and CASHBANKMAIN.Cexchangecode  IN ('" +
                                (vv.Count() > 3 ? vv[0] + "','" +
                                vv[1] + "','" + vv[2] + "'" + " )" : tcExchangecode);
                        }
                        else if (tnParticularexchange == 1)
                        {
                            objcashbankchk.tcExchangecode = "";
                        }

                        if (tnEntireZone == 0)
                        {
                            // The zone filter is built the same way as the branch filter, against
                            // BRANCH.Czonalcode.
                            string[] vv = tcZonefilter.Split(',');
                            objcashbankchk.tcZonecode = "AND BRANCH.Czonalcode  IN ('" +
                                (vv.Count() > 3 ? vv[0] + "','" +
                                vv[1] + "','" + vv[2] + "'" + " )" : tcZonefilter);
                        }
                        else if (tnEntireZone == 1)
                        {
                            objcashbankchk.tcZonecode = "";
                        }

                        if (tnEntireregion == 0)
                        {
                            // The region filter is built the same way as the branch filter,
                            // against BRANCH.Cregioncode.
                            string[] vv = tcRegionfilter.Split(',');
                            objcashbankchk.tcRegioncode = "AND BRANCH.Cregioncode  IN ('" +
                                (vv.Count() > 3 ? vv[0] + "','" +
                                vv[1] + "','" + vv[2] + "'" + " )" : tcRegionfilter);
                        }
                        else if (tnEntireregion == 1)
                        {
                            objcashbankchk.tcRegioncode = "";
                        }

                        // A product code of -1 means all products and gives an empty filter. Any
                        // other code is passed on as its decimal text, so 12 becomes "12".
                        if (tnProductcode == -1)
                        {
                            objcashbankchk.tcProductcode = "";
                        }
                        else if (tnProductcode != -1)
                        {
                            objcashbankchk.tcProductcode = tnProductcode.ToString();
                        }

                        // The voucher-type keyword that chose the row filter is also passed to the
                        // printer as its special message.
                        objcashbankchk.tcSpecialmessage = tcVouchertyp;
                        objcashbankchk.tnTotcopies = tncopies;
                        objcashbankchk.tdStartdate = tdStartdate;
                        objcashbankchk.tdEnddate = tdEnddate;
                        objcashbankchk.gcFirmname = CurrUserObj.CompanyName;
                        objcashbankchk.gcSetUpRunDate = gcSetUpRunDate;
                        objcashbankchk.gcSetUpRunTime = gcSetUpRunTime;

                        // Prints the filtered rows, not the full table, so the printed report
                        // matches the NORDER filter chosen above.
                        objcashbankchk.PrintBody(myDataView.ToTable());
                        p_OutputType = string.Empty;
                        // The archive is built from the file named by tcOutputfile, so this name
                        // must match the file PrintBody writes.
                        return ServerZip.fnZipData(objcashbankchk.tcOutputfile);
                    }
                    else
                    {
                        p_OutputType = string.Empty;
                        return null;
                    }

                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }



    }
}
