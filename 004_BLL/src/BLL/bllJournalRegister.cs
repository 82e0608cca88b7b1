/*
 * Serves the journal voucher register screen: it loads lookup lists, fetches journal voucher rows
 * for a date and filter range, and returns them as a compressed model list, a zipped XML export or
 * a zipped text report. It also reads back uploaded budget rows and saves them. Each public method
 * builds a DAL object from the stored user and turns the returned DataTable rows into Model lists
 * with a private row mapper. It then packs the result through Compressor or ServerZip into a
 * clsZipFile. SaveBudget expects its .dat file to already sit in the download path.
 */
using DAL;
using Model;
using NSE_API;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using Microsoft.VisualBasic;

namespace BLL
{
    /// <summary>
    /// Business-layer entry point for the journal register; every DAL object it creates gets the
    /// user held by this instance.
    /// </summary>
    public class bllJournalRegister : BllDisposable
    {
        /// <summary>
        /// Set once by the constructor and passed to every DAL constructor; its FirmNumber and
        /// FinancialYear also feed queries and the budget upload lines.
        /// </summary>
        Model.modUser _currUserObj;
        Model.modUser CurrUserObj
        {
            get
            {
                return _currUserObj;
            }
            set
            {
                _currUserObj = value;
            }
        }
        /// <summary>
        /// The user is stored without a null check, so every later call depends on what the caller
        /// passed here.
        /// </summary>
        public bllJournalRegister(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Looks up the voucher series with type "JV", flag 1, code type 0 and empty series code
        /// and message, plus the caller's main string. It maps the rows to getSeriesmaster and
        /// packs them as the only collection in the returned package.
        /// </summary>
        public clsZipFile getJVSeries(string tcMainstring)
        {
            int tnFlag = 1;
            int tnSeriesCodeType = 0;
            string tcSeriescode = "";
            string tcMessage1 = "";
            string tcType = "JV";
            DataTable dt = new DataTable();
            dt = new dalLDClassLibrary(CurrUserObj).getSeriesmaster(tnFlag, tnSeriesCodeType, tcSeriescode, tcMainstring, tcMessage1, tcType);
            List<Model.getSeriesmaster> Source = new List<Model.getSeriesmaster>();
            Source = bllCommon.FillgetSeriesmasterSC(dt);

            List<ListContainer> lcont = new List<ListContainer>();
            lcont = Compressor.AddCollection(Compressor.ExeByte(Source));


            return Compressor.Execute(lcont);
        }

        /// <summary>
        /// Gathers eight lookup lists in one round trip for the register screen. RoleButton gets
        /// the role check for "Journal Voucher Register" only when tcOptionType is "1"; for any
        /// other value it stays null.
        /// </summary>
        public clsZipFile getJournalRegister(string tcOptionType, out string[] RoleButton)
        {
            int tnFlag = 1;
            int tnSeriesCodeType = 0;
            string tcSeriescode = "";
            string tcMessage1 = "";
            string tcType = "";
            string tcMainstring = NSE_API.ApiConstants.STRING_ONE;
            dalLDClassLibrary ldLibrary = new dalLDClassLibrary(CurrUserObj);
            RoleButton = null;
            try
            {

                if (tcOptionType == "1")
                    RoleButton = ldLibrary.RolesCheck("Journal Voucher Register", "", "");

                // Each lookup uses a new library instance held in the same variable, so the
                // finally block disposes whichever instance was created last.
                ldLibrary = new dalLDClassLibrary(CurrUserObj);
                List<Model.GetBranchMaster> getBranchMaster = bllCommon.FillGetBranchMasterSC(ldLibrary.GetBranchMaster(tnFlag, tnSeriesCodeType, tcSeriescode, tcType, tcMessage1, tcMainstring));

                // The flag switches from 1, used for branches, to 2 for the exchange, product,
                // zone and region lookups; the reset before the region lookup keeps the same
                // value.
                tnFlag = 2;
                ldLibrary = new dalLDClassLibrary(CurrUserObj);
                DataSet ds = ldLibrary.GetExchangeDetails(tnSeriesCodeType, tnFlag);

                // Only the first table of the exchange dataset is mapped; any further tables are
                // ignored.
                List<Model.getExchangemaster> source = bllCommon.FillgetExchangemasterSC(ds.Tables[0]);

                ldLibrary = new dalLDClassLibrary(CurrUserObj);
                List<Model.GetProductMaster> GetProductMasters = bllCommon.FillGetProductMasterSC(ldLibrary.GetProductMaster(tnFlag, tnSeriesCodeType, tcSeriescode, tcType, tcMessage1));

                ldLibrary = new dalLDClassLibrary(CurrUserObj);
                List<Model.GetZonalMaster> GetZonalMasters = bllCommon.FillGetZonalMasterSC(ldLibrary.GetZonalMaster(tnFlag, tnSeriesCodeType, tcSeriescode, tcType, tcMessage1));

                ldLibrary = new dalLDClassLibrary(CurrUserObj);
                tnFlag = 2;
                List<Model.GetRegionMaster> GetRegionMasters = bllCommon.FillGetRegionMasterSC(ldLibrary.GetRegionmaster(tnFlag, tnSeriesCodeType, tcSeriescode, tcType, tcMessage1));

                ldLibrary = new dalLDClassLibrary(CurrUserObj);
                List<Model.GetFirmMaster> GetFirmMasters = bllCommon.FillGetFirmMasterSC(ldLibrary.GetFirmMaster(""));

                DataTable dt = new DataTable();
                dt = new DAL.DALStateWiseStamp(CurrUserObj).getStatelookup();
                List<Model.StateSC> list = PopulateList(dt);


                List<Model.getClientlisttable> getClientlisttable = new List<Model.getClientlisttable>();

                ldLibrary = new dalLDClassLibrary(CurrUserObj);
                // Financial years are limited to the current user's firm number.
                DataTable dtFinancialYears = ldLibrary.getFinancialyearlist(CurrUserObj.FirmNumber);
                List<Model.GetSetupParameters> getFinancialYears = bllCommon.FillGetFinancialyear(dtFinancialYears);



                List<ListContainer> lcont = new List<ListContainer>();
                // The argument order fixes the order of the packed collections: branches,
                // exchanges, products, zones, regions, firms, states, then financial years.
                lcont = Compressor.AddCollection(Compressor.ExeByte(getBranchMaster), Compressor.ExeByte(source), Compressor.ExeByte(GetProductMasters), Compressor.ExeByte(GetZonalMasters), Compressor.ExeByte(GetRegionMasters), Compressor.ExeByte(GetFirmMasters), Compressor.ExeByte(list), Compressor.ExeByte(getFinancialYears));
                // After ExeByte has turned each list into bytes for lcont, the source lists are
                // emptied and released before the package is built.
                getBranchMaster.Clear();
                getBranchMaster = null;
                source.Clear();
                source = null;
                GetProductMasters.Clear();
                GetProductMasters = null;
                GetZonalMasters.Clear();
                GetZonalMasters = null;
                GetRegionMasters.Clear();
                GetRegionMasters = null;
                GetFirmMasters.Clear();
                GetFirmMasters = null;
                list.Clear();
                list = null;
                DisposeDataTable(ref dt);
                DisposeDataTable(ref dt);
                getFinancialYears.Clear();
                getFinancialYears = null;
                DisposeDataSet(ref ds);
                return Compressor.Execute(lcont);
                
            }
            catch (Exception)
            {

                // A bare throw keeps the original stack trace; the finally block still disposes
                // the library on both paths.
                throw;
            }
            finally
            {
                ldLibrary.Dispose();
                ldLibrary = null;
            }
        }
        /// <summary>
        /// Maps state lookup rows to StateSC using the cstate, ccountry and cStampState columns. A
        /// null table yields an empty list rather than null.
        /// </summary>
        private List<Model.StateSC> PopulateList(DataTable tblGetNetworkMaster)
        {
            List<Model.StateSC> list = new List<Model.StateSC>();
            try
            {
                if (tblGetNetworkMaster != null)
                {
                    list = (from DataRow dr in tblGetNetworkMaster.Rows
                            select new Model.StateSC
                            {
                                cstate = bllBase.String(dr["cstate"], true),
                                ccountry = bllBase.String(dr["ccountry"], true),
                                cstampstate = bllBase.String(dr["cStampState"], true)
                            }).ToList();
                }
            }
            finally
            {
            }
            return list;
        }
        /// <summary>
        /// Builds the register grid data. If journalvoucher.xml exists in the download path, it is
        /// loaded in place of a query. Otherwise rows come from getJournalvoucher with flag 2,
        /// empty new date, message ApiConstants.STRING_ONE and sorting type 0, plus the caller's
        /// filters.
        /// </summary>
        public clsZipFile getJournalvoucherRefresh(string tcSubstring, int tnIgnorestartdate, int tnIgnorefirmnumber, System.DateTime tdStartdate, System.DateTime tdEnddate, int tnParticularexchange, string tcExchangefilter, int tnParticularbranch, string tcBranchfilter, int tnSpecialjv, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, string tcFirmfilter, string PreFinancialYear)
        {
            DataTable ldt = new DataTable();
            int tnFlag = 2;
            string tcNewDate = string.Empty;
            string tcMessage = ApiConstants.STRING_ONE;
            int tnSortingType = 0;
            // The download path is joined to the file name by plain concatenation, so it must
            // already end with a separator.
            string tcOutputFilePath = bllBase.getDownloadPath() + "journalvoucher.xml";
            dalJournalRegister journalDal = new dalJournalRegister(CurrUserObj);
            try
            {
                if (File.Exists(tcOutputFilePath))
                {
                    ldt.ReadXml(tcOutputFilePath);
                }
                else
                    ldt = journalDal.getJournalvoucher(tnFlag, tcNewDate, tcSubstring, tcMessage, tnIgnorestartdate, tnIgnorefirmnumber, tdStartdate, tdEnddate, tnParticularexchange, tcExchangefilter, tnParticularbranch, tcBranchfilter, tnSpecialjv, tnSortingType, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tcFirmfilter, PreFinancialYear);

                // Each call also writes the table to XML under a fresh GUID name, so repeated
                // calls never reuse a file name.
                XmlFileWriter.DataTableToXml(ldt, Guid.NewGuid().ToString(), true);

                var data = CopyToModelJournalRegSC(ldt);

                // Mapped rows are split into chunks of at most 50,000 items. For example, 120,000
                // rows give chunks of 50,000, 50,000 and 20,000, which are then serialized as one
                // large payload.
                var chunks = Compressor.SplitIntoChunks(data, 50000);
                var clist = Compressor.SerializeLargeData(ref chunks, "", true);

                var zipFile = Compressor.Execute(clist);

                chunks.Clear();
                chunks = null;
                clist.Clear();
                clist = null;


                return zipFile;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs on success and on failure, so the table and the DAL object are always
                // released.
                DisposeDataTable(ref ldt);
                journalDal.Dispose();
                journalDal = null;
            }

        }
        /// <summary>
        /// Fetches budget rows for the exchange, branch and product filters in Param. The branch
        /// and product flags go through Convert.ToInt32 before the call. The mapped list is handed
        /// straight to Execute, without AddCollection.
        /// </summary>
        public clsZipFile getBudgetDetails(Model.ModTurnoverSC Param)
        {
            DataTable dt = null;

            dt = new DAL.dalJournalRegister(CurrUserObj).getBudgetDetails(Param.tnEntireexchange, Param.tcExchangecode, Convert.ToInt32(Param.tnEntirebranch), Param.tcBranchfilter, Convert.ToInt32(Param.tnEntireproduct), Param.tcProductfilter);
            var list = CopyToModelModBudgetSC(dt);


            return Compressor.Execute(list);


        }

        /// <summary>
        /// Unlike PopulateList, there is no null check here, so a null table throws. The account
        /// code is read without trimming, while the other text columns use GetString.
        /// </summary>
        private List<ModBudgetSC> CopyToModelModBudgetSC(DataTable tblGetNetworkMaster)
        {
            List<Model.ModBudgetSC> list = null;
            list = (from DataRow dr in tblGetNetworkMaster.Rows
                    select new Model.ModBudgetSC
                    {
                        CACCOUNTCODE = BLLConverter.GetStringWithoutTrim(dr, "CACCOUNTCODE"),
                        CACCOUNTNAME = BLLConverter.GetString(dr, "CACCOUNTNAME"),
                        CBRANCHCODE = BLLConverter.GetString(dr, "CBRANCHCODE"),
                        CEXCHCODE = BLLConverter.GetString(dr, "CEXCHCODE"),
                        CPRODUCTDESCRIPTION = BLLConverter.GetString(dr, "CPRODUCTDESCRIPTION"),
                        NPRODUCTCODE = BLLConverter.GetInt32(dr, "NPRODUCTCODE"),
                        NBUDGETAMOUNT = BLLConverter.GetDouble(dr, "NBUDGETAMOUNT")
                    }).ToList();
            return list;

        }
        /// <summary>
        /// Budget save pipeline: it reads the uploaded .dat file, decompresses and deserializes it
        /// to ModBudgetSC rows, and writes them as comma lines ending in "EOF" to budget_data.txt.
        /// It then uploads that file and runs ExProcBudget with the directory path, apply flag and
        /// start month.
        /// </summary>
        public string SaveBudget(string tcFilename, int inapplybudget, string icstartmonth)
        {
            
            bllOffsetDrCr obj = new bllOffsetDrCr(CurrUserObj);
            GetDirPath getDirPath = bllCommon.filedirectory(CurrUserObj);


            // Only a bare file name is accepted. For example, "..\b.zip" becomes "..\b.dat", whose
            // GetFileName is "b.dat", so the mismatch raises ArgumentException; whitespace-only
            // names are rejected too.
            string tcDataFilename = tcFilename.Replace(".zip", ".dat");
            if (string.IsNullOrWhiteSpace(tcDataFilename) || tcDataFilename != Path.GetFileName(tcDataFilename))
                throw new ArgumentException("Invalid file name.", "tcFilename");

            byte[] resdata = Compressor.ConvertFileToByteArr(bllBase.getDownloadPath() + tcDataFilename);

            byte[] data = Compressor.getUncompressByteArray(resdata);
            // The as cast yields null when the payload is not a List<ModBudgetSC>.
            List<ModBudgetSC> list = Serialization.Server.Deserialize(data) as List<ModBudgetSC>;


            string filename = "budget_data.txt";
            string tcUploadFilePath = bllBase.getDownloadPath() + filename;
            StreamWriter tsw = new StreamWriter(tcUploadFilePath);
            // One line per row. For example, firm 3, account ABC, exchange X, amount 1500.5,
            // branch B1 and product 7 give 3,'ABC','X',1500.50,'B1',07,'yyyy', where yyyy is the
            // first four characters of FinancialYear. Invariant culture keeps the decimal point a
            // dot.
            foreach (var i in list)
                tsw.WriteLine(CurrUserObj.FirmNumber + "," + "'" + i.CACCOUNTCODE + "'" + "," + "'" + i.CEXCHCODE + "'" + "," + i.NBUDGETAMOUNT.ToString("0.00", CultureInfo.InvariantCulture) + "," + "'" + i.CBRANCHCODE + "'" + "," + i.NPRODUCTCODE.ToString("00", CultureInfo.InvariantCulture) + "," + "'" + CurrUserObj.FinancialYear.Substring(0, 4) + "'");
            // The EOF line closes the row list; Close flushes the writer before the file is
            // uploaded.
            tsw.WriteLine("EOF");
            tsw.Close();
            if (!string.IsNullOrWhiteSpace(tcUploadFilePath))
            {
                new dalOpeningBalances(CurrUserObj).UploadDataServer("", tcUploadFilePath, filename);
            }

            // The procedure receives only the bare file name together with the directory path from
            // filedirectory.
            string sReply = new dalJournalRegister(CurrUserObj).ExProcBudget(filename, getDirPath.DirPath, inapplybudget, icstartmonth);

            string result = "";
            // An empty reply means success and returns "". Otherwise ErrorHelper.HasError decides:
            // on error its message is thrown, and if there is no error the result it filled in is
            // returned.
            if (sReply != "" && DAL.ErrorHelper.HasError(sReply, out result)) throw new Exception(result);
            return result;
        }

        /// <summary>
        /// Passes the voucher number to the DAL and returns the signature bytes unchanged.
        /// </summary>
        public byte[] GetVoucherSignature(string vVoucherNO)
        {
            return new dalJournalRegister(CurrUserObj).GetVoucherSignature(vVoucherNO);
        }
        /// <summary>
        /// Maps register rows to JournalRegSC. Every column is read by name, so a missing column
        /// makes the DataRow indexer throw ArgumentException. CIMAGE is the exception: IsImage is
        /// true only when that column exists and holds ApiConstants.STRING_Y. The invoice date goes
        /// through the nullable reader.
        /// </summary>
        private List<JournalRegSC> CopyToModelJournalRegSC(DataTable tblGetNetworkMaster)
        {
            List<JournalRegSC> list = null;
            try
            {
                list = (from DataRow dr in tblGetNetworkMaster.Rows
                        select new JournalRegSC
                        {
                            JV_DATE = bllBase.DateTime(dr[ApiConstants.COLUMN_NAME_JVDATE]),
                            OOWNCODE = bllBase.String(dr[ApiConstants.COLUMN_NAME_OOWNCODE]),
                            JVNUMBER = bllBase.String(dr[ApiConstants.COLUMN_NAME_JVNUMBER]),
                            JVNUMCHK = bllBase.String(dr[ApiConstants.NJVNUMCHK]),
                            JVNAME = bllBase.String(dr[ApiConstants.JVNAME]),
                            CBRCODE = bllBase.String(dr[ApiConstants.CBRCODE]),
                            CTERMCODE = bllBase.String(dr[ApiConstants.CTERMCODE]),
                            CFAMILY = bllBase.String(dr[ApiConstants.CFAMILY]),
                            CSUBCODE = bllBase.String(dr[ApiConstants.CSUBCODE]),
                            CSUBFAMILY = bllBase.String(dr[ApiConstants.CSUBFAMILY]),
                            CDEALERCODE = bllBase.String(dr[ApiConstants.CDEALERCODE]),
                            CTEAMLEADER = bllBase.String(dr[ApiConstants.CTEAMLEADER]),
                            CINTRODUCERCODE = bllBase.String(dr[ApiConstants.CINTRODUCERCODE]),
                            CRELATIONSHIPCODE = bllBase.String(dr[ApiConstants.CRELATIONSHIPCODE]),
                            JVPOS = bllBase.String(dr[ApiConstants.JVPOS]),
                            JVDEBIT = bllBase.Double(dr[ApiConstants.JVDEBIT]),
                            JVCREDIT = bllBase.Double(dr[ApiConstants.JVCREDIT]),
                            EXCHANGE = bllBase.String(dr[ApiConstants.CEXCHCODE]),
                            JVDESC1 = bllBase.String(dr[ApiConstants.JVDESC1]),
                            JVDESC2 = bllBase.String(dr[ApiConstants.JVDESC2]),
                            JVDESC3 = bllBase.String(dr[ApiConstants.JVDESC3]),
                            JVDESC4 = bllBase.String(dr[ApiConstants.JVDESC4]),
                            DESCRIPT = bllBase.String(dr[ApiConstants.DESCRIPT]),
                            SPECIAL = bllBase.String(dr[ApiConstants.SPECIAL]),
                            BOOKTYPE = bllBase.String(dr[ApiConstants.BOOKTYPE]),
                            VALLAN = bllBase.Int32(dr[ApiConstants.VALLAN]),
                            cInvoicenumber = bllBase.String(dr[ApiConstants.CINVOICENUMBER]),
                            nIncomeflag = bllBase.Int32(dr[ApiConstants.NINCOMEFLAG]),
                            nInvoicenumber = bllBase.Int64(dr[ApiConstants.NINVOICENUMBER]),
                            nRevInvoicenumber = bllBase.Int64(dr[ApiConstants.NREVINVOICENUMBER]),
                            dInvoicedate = BLLConverter.GetNullableDateTime(dr, ApiConstants.DINVOICEDATE),
                            IsImage = ((dr.Table.Columns.Contains(ApiConstants.CIMAGE))) ? (bllBase.String(dr[ApiConstants.CIMAGE]) == NSE_API.ApiConstants.STRING_Y) : false,
                            NJOURNALTYPE = bllBase.Int32(dr[ApiConstants.NJOURNALTYPE])
                        }).ToList();
            }
            finally
            {
            }
            return list;
        }
        /// <summary>
        /// Produces a printable register from a fresh query, with no XML cache. tnFileType 2 gives
        /// a zipped XML export whose GUID name is returned in p_OutputType. Any other type gives a
        /// text report through DosJournalReg.Ledger, with p_OutputType set to "". With no rows, the
        /// method returns null and p_OutputType is empty.
        /// </summary>
        public clsZipFile getDosReportJournalvoucher(string tcSubstring, int tnIgnorestartdate, int tnIgnorefirmnumber, System.DateTime tdStartdate, System.DateTime tdEnddate, int tnParticularexchange, string tcExchangefilter, int tnParticularbranch, string tcBranchfilter, int tnSpecialjv, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, string tcFirmfilter, int tncopgReportoutput, int tnFileType, int tncopies, string tcFirmname, string tcfilename, string PreFinancialYear, out string p_OutputType)
        {
            DataTable ldt = null;
            int tnFlag = 2;
            string tcNewDate = string.Empty;
            string tcMessage = ApiConstants.STRING_ONE;
            int tnSortingType = 0;

            ldt = new dalJournalRegister(CurrUserObj).getJournalvoucher(tnFlag, tcNewDate, tcSubstring, tcMessage, tnIgnorestartdate, tnIgnorefirmnumber, tdStartdate, tdEnddate, tnParticularexchange, tcExchangefilter, tnParticularbranch, tcBranchfilter, tnSpecialjv, tnSortingType, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tcFirmfilter, PreFinancialYear);

            // tncopgReportoutput 1 sorts by voucher number; any other value sorts by date.
            if (tncopgReportoutput == 1)
                ldt.DefaultView.Sort = "JVNUMBER";
            else
                ldt.DefaultView.Sort = "Jv_Date";




            if (tnFileType == 2)
            {
                if (ldt != null && ldt.Rows.Count > 0)
                {
                    string CSVFILENAME = string.Empty;
                    CSVFILENAME = Guid.NewGuid().ToString();

                    // DefaultView.ToTable materializes the rows in the chosen sort order before
                    // export.
                    XmlFileWriter.DataTableToXml(ldt.DefaultView.ToTable(), CSVFILENAME, true);
                    p_OutputType = CSVFILENAME;
                    return ServerZip.fnZipData(CSVFILENAME);
                }
            }
            else
            {
                if (ldt != null && ldt.Rows.Count > 0)
                {
                    DosJournalReg.Ledger dosLedger = new DosJournalReg.Ledger(CurrUserObj);
                    // File types 0, 1 and 3 select the voucher, credit voucher and debit voucher
                    // layouts; any other value leaves the selection empty.
                    dosLedger.tcReportselect = tnFileType == 0 ? "JOURNAL_VOUCHER_REGISTER" : tnFileType == 1 ? "JOURNAL_CREDIT_VOUCHER_REGISTER" : tnFileType == 3 ? "JOURNAL_DEBIT_VOUCHER_REGISTER" : "";
                    dosLedger.gcFinancialyear = PreFinancialYear;
                    // With no file name, the output is "JOURNAL_VOUCHER_REGISTER" without an
                    // extension; otherwise ".txt" is appended to the given name.
                    dosLedger.tcOutputfile = tcfilename == "" ? "JOURNAL_VOUCHER_REGISTER" : tcfilename +   ".txt";
                    dosLedger.tnTotcopies = tncopies;
                    // The ledger's confirmation setting takes the ignore-start-date flag.
                    dosLedger.tnConfirmation = tnIgnorestartdate;

                    dosLedger.tdStartdate = tdStartdate;
                    dosLedger.tdEnddate = tdEnddate;
                    dosLedger.gcFirmname = tcFirmname;
                    // Header text shows at most three filter values. For example, "B1,B2,B3,B4"
                    // becomes "(B1','B2','B3','.... ", while three or fewer values keep the filter
                    // as given after "(". A flag other than 0 or 1 leaves the field unset.
                    if (tnParticularbranch == 1)
                    {
                        string[] vals = tcBranchfilter.Split(',');
                        dosLedger.tcBrCode = "(" + (vals.Count() > 3 ? vals[0] + "','" + vals[1] + "','" + vals[2] + "','.... " : tcBranchfilter);
                    }
                    else if (tnParticularbranch == 0)
                        dosLedger.tcBrCode = "(All";
                    if (tnParticularexchange == 1)
                    {
                        // Exchange filters are split on semicolons, not commas.
                        string[] vals = tcExchangefilter.Split(';');
                        dosLedger.tcExchangecode = "(" + (vals.Count() > 3 ? vals[0] + "','" + vals[1] + "','" + vals[2] + "','.... " : tcExchangefilter);
                    }
                    else if (tnParticularexchange == 0)
                        dosLedger.tcExchangecode = "(All";

                    // Zone and region flags run the other way from branch and exchange: 0 means a
                    // filtered list and 1 means all.
                    if (tnEntireZone == 0)
                    {
                        string[] vals = tcZonefilter.Split(',');
                        dosLedger.tcZonecode = "(" + (vals.Count() > 3 ? vals[0] + "','" + vals[1] + "','" + vals[2] + "','.... " : tcZonefilter);
                    }
                    else if (tnEntireZone == 1)
                    {
                        dosLedger.tcZonecode = "(All";
                    }
                    if (tnEntireregion == 0)
                    {
                        string[] vals = tcRegionfilter.Split(',');
                        dosLedger.tcRegioncode = "(" + (vals.Count() > 3 ? vals[0] + "','" + vals[1] + "','" + vals[2] + "','.... " : tcRegionfilter);
                    }
                    else if (tnEntireregion == 1)
                    {
                        dosLedger.tcRegioncode = "(All";
                    }
                    // The firm header opens with a quote instead of a bracket, and its "All" form
                    // has no bracket.
                    if (tnIgnorefirmnumber == 1)
                    {
                        string[] vals = tcFirmfilter.Split(',');
                        dosLedger.tcClientName = "'" + (vals.Count() > 3 ? vals[0] + "','" + vals[1] + "','" + vals[2] + "','.... " : tcFirmfilter);
                    }
                    else if (tnIgnorefirmnumber == 0)
                        dosLedger.tcClientName = "All";
                    // PrintBody gets the sorted rows and writes the report, and the file named in
                    // tcOutputfile is then zipped.
                    dosLedger.PrintBody(ldt.DefaultView.ToTable());

                    p_OutputType = "";
                    return ServerZip.fnZipData(dosLedger.tcOutputfile);
                }
            }

            // Reached whenever the query returns no rows, for either output type.
            p_OutputType = string.Empty;
            return null;
        }
    }
}
