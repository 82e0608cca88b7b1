/*
 * Fetches brokerage, turnover, master and payment-request data through DALCTCLTerminalBrok and
 * returns it to the caller as a clsZipFile. Most public methods follow the same path: build a new
 * DAL object with the stored user, run one query, map the DataTable rows into model objects with
 * the matching Fill method, then pack the list with Compressor.Execute. DosITTurnover runs the
 * turnover query too, but writes either an XML file or a text report and zips that file through
 * ServerZip. SaveChangePymtReqStatus hands a string to the DAL and turns an error result into an
 * exception. The only shared state is the user object set at construction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using DAL;
using Model;
namespace BLL //20/12/2024.
{
    public partial class BLLCTCLTerminalBrok : BllDisposable
    {
        /// <summary>
        /// Holds the user given to the constructor, which is passed to every DAL object and to the
        /// DOS report this class creates; the attribute hides it from debugger variable windows.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private modUser CurrUserObj { get; set; }
        /// <summary>
        /// Set the user here before calling any method, since each method builds its DAL objects
        /// from this value and keeps no other state between calls.
        /// </summary>
        public BLLCTCLTerminalBrok(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        /// <summary>
        /// Runs the terminal brokerage query with the firm, date range, branch and product filters,
        /// passes tnInclstkprice to the DAL unchanged, maps the rows with FillELTALIOTerminalBrok
        /// and compresses the resulting list.
        /// </summary>
        public clsZipFile getEltalioMaster(String tcFirmfilter, DateTime tdStartdate, DateTime tdEnddate, String tcBranchFilter, String tcProductFilter, int tnInclstkprice)
        {
            try
            {
                DALCTCLTerminalBrok objDAL = new DALCTCLTerminalBrok(CurrUserObj);
                // The result goes straight into a method that takes a DataTable, so this query
                // yields one table rather than a DataSet.
                var ds = objDAL.getELTALIOTerminalMaster(tcFirmfilter, tdStartdate, tdEnddate, tcBranchFilter, tcProductFilter, tnInclstkprice);
                List<SCCTCLTerminalBrok> List = FillELTALIOTerminalBrok(ds);
                return Compressor.Execute(List, true, false, "");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Builds one SCCTCLTerminalBrok per row, in row order. Every column except NORDERCOUNT and
        /// NTRADECOUNT is read without a check, and the DataRow indexer throws ArgumentException
        /// for a column name the table lacks. The two count columns are tested with
        /// Columns.Contains and set to 0 when absent, so tables from queries without them still
        /// map. A table with no rows gives an empty list, not null.
        /// </summary>
        public List<SCCTCLTerminalBrok> FillELTALIOTerminalBrok(System.Data.DataTable vDataTable)
        {
            List<SCCTCLTerminalBrok> List = null;
            try
            {
                List = (from rw in vDataTable.Rows.Cast<System.Data.DataRow>()
                        select new SCCTCLTerminalBrok
                        {
                            CCTCLTERMINALID = bllBase.String(rw["CCTCLTERMINALID"], true),
                            CEXCHCODE = bllBase.String(rw["CEXCHCODE"], true),
                            DTRANSACTIONDATE = bllBase.DateTime(rw["DTRANSACTIONDATE"]),
                            NNORMALBROK = bllBase.Double(rw["NNORMALBROK"]),
                            NDELIVERYBROK = bllBase.Double(rw["NDELIVERYBROK"]),
                            NNORMALTURNOVER = bllBase.Double(rw["NNORMALTURNOVER"]),
                            NDELIVERYTURNOVER = bllBase.Double(rw["NDELIVERYTURNOVER"]),
                            NFUTBROK = bllBase.Double(rw["NFUTBROK"]),
                            NFUTTURNOVER = bllBase.Double(rw["NFUTTURNOVER"]),
                            NOPTBROK = bllBase.Double(rw["NOPTBROK"]),
                            NOPTTURNOVER = bllBase.Double(rw["NOPTTURNOVER"]),
                            NCURRFUTBROK = bllBase.Double(rw["NCURRFUTBROK"]),
                            NCURRFUTTURNOVER = bllBase.Double(rw["NCURRFUTTURNOVER"]),
                            NCURROPTBROK = bllBase.Double(rw["NCURROPTBROK"]),
                            NCURROPTTURNOVER = bllBase.Double(rw["NCURROPTTURNOVER"]),
                            NGROSSBROK = bllBase.Double(rw["NGROSSBROK"]),
                            NGROSSTURNOVER = bllBase.Double(rw["NGROSSTURNOVER"]),
                            NSUBBROKERAGE = bllBase.Double(rw["NSUBBROKERAGE"]),
                            NNETBROKERAGE = bllBase.Double(rw["NNETBROKERAGE"]),
                            CONLINETRADES = bllBase.String(rw["CONLINETRADES"], true),
                            NORDERCOUNT = vDataTable.Columns.Contains("NORDERCOUNT") ? bllBase.Double(rw["NORDERCOUNT"]) : 0,
                            NTRADECOUNT = vDataTable.Columns.Contains("NTRADECOUNT") ? bllBase.Double(rw["NTRADECOUNT"]) : 0
                        }).ToList();
            }
            finally
            {
            }
            return List;
        }
        /// <summary>
        /// Loads the product master for one filter and the branch master for the other, and returns
        /// both in a single archive. The product list is packed first and the branch list second,
        /// so any code that unpacks the archive must read the entries in that order.
        /// </summary>
        public clsZipFile getMasterDetails(String lcProductFirmFilter, String lcBranchFirmFilter)
        {
            try
            {
                List<ListContainer> List = new List<ListContainer>();
                DALCTCLTerminalBrok objDAL = new DALCTCLTerminalBrok(CurrUserObj);
                var ds_prdMst = objDAL.getProductMastDtls(lcProductFirmFilter);
                // Only Tables[0] of each DataSet is read and any further tables are ignored. A
                // DataSet that holds no tables makes this index throw before anything is packed.
                List<GetProductMaster> ListProMst = FillProductMast(ds_prdMst.Tables[0]);
                var ds_bnchMst = objDAL.getBranchMastDtls(lcBranchFirmFilter);
                List<GetBranchMaster> ListBnchMst = FillBranchMast(ds_bnchMst.Tables[0]);

                // ExeByte serializes each list on its own. AddCollection then wraps the two byte
                // arrays into the ListContainer list, which Execute compresses as one payload.
                List = Compressor.AddCollection(new byte[][]
                    { Compressor.ExeByte(ListProMst, ""),
                  Compressor.ExeByte(ListBnchMst, "")
                });

                return Compressor.Execute(List, true, false, "");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Maps product rows whose column names differ from the property names. prfi_product is
        /// read as Int32 into NPRODUCTCODE, and prfi_descript into CPRODUCTDESCRIPTION.
        /// </summary>
        public List<GetProductMaster> FillProductMast(System.Data.DataTable vDataTable)
        {
            List<GetProductMaster> List = null;
            try
            {
                List = (from rw in vDataTable.Rows.Cast<System.Data.DataRow>()
                        select new GetProductMaster
                        {
                            NPRODUCTCODE = bllBase.Int32(rw["prfi_product"]),
                            CPRODUCTDESCRIPTION = bllBase.String(rw["prfi_descript"], true),
                        }).ToList();
            }
            finally
            {
            }
            return List;
        }

        /// <summary>
        /// Maps branch rows from msbr_branchcode and msbr_name. Both are read as strings, so the
        /// branch code stays text and is not converted to a number.
        /// </summary>
        public List<GetBranchMaster> FillBranchMast(System.Data.DataTable vDataTable)
        {
            List<GetBranchMaster> List = null;
            try
            {
                List = (from rw in vDataTable.Rows.Cast<System.Data.DataRow>()
                        select new GetBranchMaster
                        {
                            BRANCHCODE = bllBase.String(rw["msbr_branchcode"], true),
                            BRANCHNAME = bllBase.String(rw["msbr_name"], true),
                        }).ToList();
            }
            finally
            {
            }
            return List;
        }

        /// <summary>
        /// Picks both the DAL mode and the mapping from tcOptionType. Only the exact,
        /// case-sensitive value "Details" selects mode 2 and FillITTurnoverDtls. Any other value,
        /// including null or "details", gives mode 1 and FillITTurnoverSumm. Both paths produce
        /// ITTurnoverSummarySC, so the returned list has the same element type either way.
        /// </summary>
        public clsZipFile getITTurnoverReport(DateTime tdStartdate, DateTime tdEnddate, String tcOptionType)
        {
            try
            {
                DALCTCLTerminalBrok objDAL = new DALCTCLTerminalBrok(CurrUserObj);
                int lnOpttype = 1;
                List<ITTurnoverSummarySC> List = null;
                if (tcOptionType == "Details")
                    lnOpttype = 2;

                var ds = objDAL.getITTurnoverReport(tdStartdate, tdEnddate, lnOpttype);
                
                // The mapping is chosen by the same string test as the mode. That keeps the mode 2
                // table paired with FillITTurnoverDtls, which reads scrip and quantity columns
                // that the summary mapping does not touch.
                if (tcOptionType == "Details")
                    List = FillITTurnoverDtls(ds);
                else
                    List = FillITTurnoverSumm(ds);

                return Compressor.Execute(List, true, false, "");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Summary mapping. Every column is read without a Columns.Contains check except the one
        /// feeding MaskedCPANNUMBER. A missing column therefore throws rather than leaving a
        /// default value.
        /// </summary>
        public List<ITTurnoverSummarySC> FillITTurnoverSumm(System.Data.DataTable vDataTable)
        {
            List<ITTurnoverSummarySC> List = null;
            try
            {
                // CADDRESS joins CADDRESS1, CADDRESS2, CADDRESS3 and CCITY with no separator, then
                // adds " - " and the pincode read as a string. For example, "A", "B", "C", "X" and
                // 100 give "ABCX - 100".
                List = (from rw in vDataTable.Rows.Cast<System.Data.DataRow>()
                        select new ITTurnoverSummarySC
                        {                            
                            // MaskedCPANNUMBER passes the PAN string with the arguments 2 and 3 to
                            // MaskPANNumber. A null result becomes "", and so does a table without
                            // a CPANNUMBER column.
                            CCLIENTCODE = bllBase.String(rw["CCLIENTCODE"], true),
                            CCLIENTNAME = bllBase.String(rw["CCLIENTNAME"], true),
                            CFAMILY = bllBase.String(rw["CFAMILY"], true),
                            CSUBCODE = bllBase.String(rw["CSUBCODE"], true),
                            CSUBFAMILY = bllBase.String(rw["CSUBFAMILY"], true),
                            CDEALERCODE = bllBase.String(rw["CDEALERCODE"], true),                            
                            CTEAMLEADER = bllBase.String(rw["CTEAMLEADER"], true),                            
                            CINTRODUCERCODE = bllBase.String(rw["CINTRODUCERCODE"], true),
                            CRELATIONSHIPCODE = bllBase.String(rw["CRELATIONSHIPCODE"], true),
                            DDTOFTRAN = bllBase.DateTime(rw["DDTOFTRAN"]),
                            CEXCHANGE = bllBase.String(rw["CEXCHANGE"], true),
                            CBOOKTYPECODE = bllBase.String(rw["CBOOKTYPECODE"], true),
                            CBOOKTYPE = bllBase.String(rw["CBOOKTYPE"], true),
                            NSETTLEMENT = bllBase.Int32(rw["NSETTLEMENT"]),
                            NCONTRACTNUMBER = bllBase.Double(rw["NCONTRACTNUMBER"]),
                            NTOTALVALUE = bllBase.Double(rw["NTOTALVALUE"]),
                            CADDRESS1 = bllBase.String(rw["CADDRESS1"], true),
                            CADDRESS2 = bllBase.String(rw["CADDRESS2"], true),
                            CADDRESS3 = bllBase.String(rw["CADDRESS3"], true),
                            CCITY = bllBase.String(rw["CCITY"], true),
                            NPINCODE = bllBase.Double(rw["NPINCODE"]),
                            CSTATE = bllBase.String(rw["CSTATE"], true),
                            CCOUNTRY = bllBase.String(rw["CCOUNTRY"], true),
                            CPANNUMBER = bllBase.String(rw["CPANNUMBER"], true),
                            MaskedCPANNUMBER = vDataTable.Columns.Contains("CPANNUMBER") ?
                                bllBase.MaskPANNumber(bllBase.String(rw["CPANNUMBER"], true), 2, 3) ?? "" : "", //20/05/2025
                            CADDRESS = bllBase.String(rw["CADDRESS1"], true) + bllBase.String(rw["CADDRESS2"], true) + bllBase.String(rw["CADDRESS3"], true) + 
                                        bllBase.String(rw["CCITY"], true) + " - " + bllBase.String(rw["NPINCODE"], true),
                            CBRANCHCODE = bllBase.String(rw["CBRANCHCODE"], true),
                            CBRANCHNAME = bllBase.String(rw["CBRANCHNAME"], true),
                            CTERMCODE = bllBase.String(rw["CTERMCODE"], true),
                            CROCODE = bllBase.String(rw["CROCODE"], true),
                            CRONAME = bllBase.String(rw["CRONAME"], true),
                            CZOCODE = bllBase.String(rw["CZOCODE"], true),
                            CZONAME = bllBase.String(rw["CZONAME"], true),
                            CFAMILYNAME = bllBase.String(rw["CFAMILYNAME"], true),
                            CSUBFAMILYNAME = bllBase.String(rw["CSUBFAMILYNAME"], true),
                            CDEALERNAME = bllBase.String(rw["CDEALERNAME"], true),                            
                            CTEAMLEADERNAME = bllBase.String(rw["CTEAMLEADERNAME"], true),                            
                            CINTRODUCERNAME = bllBase.String(rw["CINTRODUCERNAME"], true),
                            CRELATIONSHIPNAME = bllBase.String(rw["CRELATIONSHIPNAME"], true),      
                            CNATIONALHEADCODE = bllBase.String(rw["CNATIONALHEADCODE"], true),
                            CNATIONALHEADNAME = bllBase.String(rw["CNATIONALHEADNAME"], true),
                            CREGIONALHEADCODE = bllBase.String(rw["CREGIONALHEADCODE"], true),
                            CREGIONALHEADNAME = bllBase.String(rw["CREGIONALHEADNAME"], true),
                            CREGIONALMANAGERCODE = bllBase.String(rw["CREGIONALMANAGERCODE"], true),
                            CREGIONALMANAGERNAME = bllBase.String(rw["CREGIONALMANAGERNAME"], true),
                            CAREAMANAGERCODE = bllBase.String(rw["CAREAMANAGERCODE"], true),
                            CAREAMANAGERNAME = bllBase.String(rw["CAREAMANAGERNAME"], true),
                            CBRANCHMANAGERCODE = bllBase.String(rw["CBRANCHMANAGERCODE"], true),
                            CBRANCHMANAGERNAME = bllBase.String(rw["CBRANCHMANAGERNAME"], true),
                            CCLUSTERHEADCODE = bllBase.String(rw["CCLUSTERHEADCODE"], true),
                            CCLUSTERHEADNAME = bllBase.String(rw["CCLUSTERHEADNAME"], true),
                            CTEAMMANAGERCODE = bllBase.String(rw["CTEAMMANAGERCODE"], true),
                            CTEAMMANAGERNAME = bllBase.String(rw["CTEAMMANAGERNAME"], true),
                        }).ToList();
            }
            finally
            {
            }
            return List;
        }
        /// <summary>
        /// Detail mapping. It fills the same fields as the summary mapping and also reads
        /// CSCRIPCODE, CSCRIPNAME, NPURCQTY and NSALESQTY. A mode 1 table lacking those columns
        /// makes the DataRow indexer throw here.
        /// </summary>
        public List<ITTurnoverSummarySC> FillITTurnoverDtls(System.Data.DataTable vDataTable)
        {
            List<ITTurnoverSummarySC> List = null;
            try
            {
                List = (from rw in vDataTable.Rows.Cast<System.Data.DataRow>()
                        select new ITTurnoverSummarySC
                        {
                            // CCLIENTCODE and CSCRIPCODE are read through StringWithoutTrim rather
                            // than String. The summary mapping reads the client code through
                            // String.
                            CCLIENTCODE = bllBase.StringWithoutTrim(rw["CCLIENTCODE"], true),
                            CCLIENTNAME = bllBase.String(rw["CCLIENTNAME"], true),
                            CSCRIPCODE = bllBase.StringWithoutTrim(rw["CSCRIPCODE"], true),
                            CSCRIPNAME = bllBase.String(rw["CSCRIPNAME"], true),
                            CFAMILY = bllBase.String(rw["CFAMILY"], true),
                            CSUBCODE = bllBase.String(rw["CSUBCODE"], true),
                            CSUBFAMILY = bllBase.String(rw["CSUBFAMILY"], true),
                            CDEALERCODE = bllBase.String(rw["CDEALERCODE"], true),
                            CTEAMLEADER = bllBase.String(rw["CTEAMLEADER"], true),
                            CINTRODUCERCODE = bllBase.String(rw["CINTRODUCERCODE"], true),
                            CRELATIONSHIPCODE = bllBase.String(rw["CRELATIONSHIPCODE"], true),
                            DDTOFTRAN = bllBase.DateTime(rw["DDTOFTRAN"]),
                            CEXCHANGE = bllBase.String(rw["CEXCHANGE"], true),
                            CBOOKTYPECODE = bllBase.String(rw["CBOOKTYPECODE"], true),
                            CBOOKTYPE = bllBase.String(rw["CBOOKTYPE"], true),
                            NSETTLEMENT = bllBase.Int32(rw["NSETTLEMENT"]),
                            NPURCQTY =bllBase.Double(rw["NPURCQTY"]),
                            NCONTRACTNUMBER = bllBase.Double(rw["NCONTRACTNUMBER"]),
                            NTOTALVALUE = bllBase.Double(rw["NTOTALVALUE"]),
                            NSALESQTY = bllBase.Double(rw["NSALESQTY"]),
                            CADDRESS1 = bllBase.String(rw["CADDRESS1"], true),
                            CADDRESS2 = bllBase.String(rw["CADDRESS2"], true),
                            CADDRESS3 = bllBase.String(rw["CADDRESS3"], true),
                            CCITY = bllBase.String(rw["CCITY"], true),
                            NPINCODE = bllBase.Double(rw["NPINCODE"]),
                            CSTATE = bllBase.String(rw["CSTATE"], true),
                            CCOUNTRY = bllBase.String(rw["CCOUNTRY"], true),
                            CPANNUMBER = bllBase.String(rw["CPANNUMBER"], true),
                            MaskedCPANNUMBER = vDataTable.Columns.Contains("CPANNUMBER") ?
                                bllBase.MaskPANNumber(bllBase.String(rw["CPANNUMBER"], true), 2, 3) ?? "" : "", //20/05/2025
                            CADDRESS = bllBase.String(rw["CADDRESS1"], true) + bllBase.String(rw["CADDRESS2"], true) + bllBase.String(rw["CADDRESS3"], true) +
                                           bllBase.String(rw["CCITY"], true) + " - " + bllBase.String(rw["NPINCODE"], true),
                            CBRANCHCODE = bllBase.String(rw["CBRANCHCODE"], true),
                            CBRANCHNAME = bllBase.String(rw["CBRANCHNAME"], true),
                            CTERMCODE = bllBase.String(rw["CTERMCODE"], true),
                            CROCODE = bllBase.String(rw["CROCODE"], true),
                            CRONAME = bllBase.String(rw["CRONAME"], true),
                            CZOCODE = bllBase.String(rw["CZOCODE"], true),
                            CZONAME = bllBase.String(rw["CZONAME"], true),
                            CFAMILYNAME = bllBase.String(rw["CFAMILYNAME"], true),
                            CSUBFAMILYNAME = bllBase.String(rw["CSUBFAMILYNAME"], true),
                            CDEALERNAME = bllBase.String(rw["CDEALERNAME"], true),
                            CTEAMLEADERNAME = bllBase.String(rw["CTEAMLEADERNAME"], true),
                            CINTRODUCERNAME = bllBase.String(rw["CINTRODUCERNAME"], true),
                            CRELATIONSHIPNAME = bllBase.String(rw["CRELATIONSHIPNAME"], true),
                            CNATIONALHEADCODE = bllBase.String(rw["CNATIONALHEADCODE"], true),
                            CNATIONALHEADNAME = bllBase.String(rw["CNATIONALHEADNAME"], true),
                            CREGIONALHEADCODE = bllBase.String(rw["CREGIONALHEADCODE"], true),
                            CREGIONALHEADNAME = bllBase.String(rw["CREGIONALHEADNAME"], true),
                            CREGIONALMANAGERCODE = bllBase.String(rw["CREGIONALMANAGERCODE"], true),
                            CREGIONALMANAGERNAME = bllBase.String(rw["CREGIONALMANAGERNAME"], true),
                            CAREAMANAGERCODE = bllBase.String(rw["CAREAMANAGERCODE"], true),
                            CAREAMANAGERNAME = bllBase.String(rw["CAREAMANAGERNAME"], true),
                            CBRANCHMANAGERCODE = bllBase.String(rw["CBRANCHMANAGERCODE"], true),
                            CBRANCHMANAGERNAME = bllBase.String(rw["CBRANCHMANAGERNAME"], true),
                            CCLUSTERHEADCODE = bllBase.String(rw["CCLUSTERHEADCODE"], true),
                            CCLUSTERHEADNAME = bllBase.String(rw["CCLUSTERHEADNAME"], true),
                            CTEAMMANAGERCODE = bllBase.String(rw["CTEAMMANAGERCODE"], true),
                            CTEAMMANAGERNAME = bllBase.String(rw["CTEAMMANAGERNAME"], true),
                        }).ToList();
            }
            finally
            {
            }
            return List;
        }

        /// <summary>
        /// Runs the same turnover query as getITTurnoverReport, then writes either an XML file or a
        /// text report and returns it zipped. p_OutputType returns the generated XML file name on
        /// the XML path and an empty string on every other returning path. When the query returns
        /// no rows, nothing is written and the method returns null.
        /// </summary>
        public clsZipFile DosITTurnover(DateTime tdStartdate, DateTime tdEnddate, int tnFileType, int tnCopies, string tcFilename, String tcOptionType, String tcReportOutput, out string p_OutputType)
        {
            try
            {
                DataTable ds = null;
                DALCTCLTerminalBrok objDAL = new DALCTCLTerminalBrok(CurrUserObj);
                List<ITTurnoverSummarySC> List = null;

                // The mode is chosen as in getITTurnoverReport: only exact "Details" gives 2, and
                // everything else gives 1.
                int lnOpttype = 1;
                if (tcOptionType == "Details")
                    lnOpttype = 2;

                ds = objDAL.getITTurnoverReport(tdStartdate, tdEnddate, lnOpttype);

                // The sort is set only on DefaultView. The Fill methods read Rows in stored order,
                // so the list given to PrintBody keeps the query order, and only the XML written
                // from DefaultView.ToTable() comes out sorted. A tcReportOutput value that matches
                // none of the four fields leaves the view unsorted.
                if (tcReportOutput == txtGridview)
                    ds.DefaultView.Sort = "CCLIENTCODE DESC";
                else if (tcReportOutput == txtBankingExl)
                    ds.DefaultView.Sort = "CCLIENTNAME";
                else if (tcReportOutput == txtAccountExl)
                    ds.DefaultView.Sort = "CCLIENTCODE DESC";
                else if (tcReportOutput == txtITRExl)
                    ds.DefaultView.Sort = "CCLIENTNAME";

                // The list is built before the file-type branch, but the XML path writes from the
                // table view and does not use it.
                if (tcOptionType == "Details")
                    List = FillITTurnoverDtls(ds);
                else
                    List = FillITTurnoverSumm(ds);

                // Either branch writes output only when the table has rows. With zero rows,
                // control falls through to the null return below.
                if (tnFileType == (int)DosFileType.XML)
                {
                    if (ds.Rows.Count > 0)
                    {
                        string outputFile = "";

                        // A new GUID string is used as the file name, so each call writes to its
                        // own file.
                        outputFile = Guid.NewGuid().ToString();
                        XmlFileWriter.DataTableToXml(ds.DefaultView.ToTable(), outputFile, true);

                        // The GUID name goes back to the caller through p_OutputType, and the same
                        // name is zipped on the next line.
                        p_OutputType = outputFile;
                        return ServerZip.fnZipData(outputFile);
                    }
                }
                else
                {
                    if (ds.Rows.Count > 0)
                    {
                        bool run_date = true;
                        bool run_time = true;
                        string lcDateFrom = string.Empty;

                        // The heading text combines both dates through ToDateString. It is stored
                        // on the report as lcDateFrom before printing.
                        lcDateFrom = "Turnover Details From - " + tdStartdate.ToDateString() + " to " + tdEnddate.ToDateString();

                        var rpt = new ITTurnoverLossDOS(CurrUserObj);
                        // Maps the file type to a report selector: LIST gives txtListFile,
                        // PRINTERFILE gives txtPrinterFile and PDF gives txtPDFFile. Any other
                        // value gives an empty string. XML never reaches this branch.
                        rpt.tcReportselect = (tnFileType == (int)DosFileType.LIST ? txtListFile : tnFileType == (int)DosFileType.PRINTERFILE ? txtPrinterFile : tnFileType == (int)DosFileType.PDF ? txtPDFFile : string.Empty);
                        rpt.gcFinancialyear = CurrUserObj.FinancialYear;
                        // With tcFilename empty, the default name depends on the option: "Details"
                        // gives txtITDetailsDOSFilename and any other option gives
                        // txtITSummaryDOSFilename. With tcFilename "abc", the name becomes
                        // "abc.txt". A null tcFilename is not equal to string.Empty, so it becomes
                        // ".txt".
                        rpt.tcOutputfile = tcFilename == string.Empty ? (tcOptionType == "Details" ? txtITDetailsDOSFilename : txtITSummaryDOSFilename) : tcFilename + ".txt";
                        rpt.tnTotcopies = tnCopies;
                        rpt.gcFirmname = CurrUserObj.CompanyName;
                        rpt.gcSetUpRunDate = run_date;
                        rpt.gcSetUpRunTime = run_time;
                        rpt.lcDateFrom = lcDateFrom;

                        // All report properties are set before PrintBody runs. The zip step that
                        // follows packs the path held in rpt.tcOutputfile, which is the value
                        // assigned above.
                        rpt.PrintBody(List, tcOptionType);
                        p_OutputType = string.Empty;
                        return ServerZip.fnZipData(rpt.tcOutputfile);
                    }
                }

                // Reached when the query returned no rows, on either path. The out parameter must
                // be assigned on every path that returns normally, so it is set to empty here.
                p_OutputType = string.Empty;
                return null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Fetches payment-request status rows for the date range, maps them with FillPayRequest
        /// and compresses the list.
        /// </summary>
        public clsZipFile getChangePymtReqStatus(DateTime tdStartdate, DateTime tdEnddate)
        {
            try
            {
                List<ChangePytRqStatusSC> List = null;
                DALCTCLTerminalBrok objDAL = new DALCTCLTerminalBrok(CurrUserObj);
                var ds = objDAL.getChangePymtReqStatus(tdStartdate, tdEnddate);
                List = FillPayRequest(ds);
                return Compressor.Execute(List, true, false, "");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Builds one ChangePytRqStatusSC per row. Only NFINANCIALYEAR is checked with
        /// Columns.Contains and defaults to 0 when absent. Every other column, including both dates
        /// read through bllBase.DateTime, must be present or the indexer throws.
        /// </summary>
        public List<ChangePytRqStatusSC> FillPayRequest(System.Data.DataTable vDataTable)
        {
            List<ChangePytRqStatusSC> List = null;
            try
            {
                List = (from rw in vDataTable.Rows.Cast<System.Data.DataRow>()
                        select new ChangePytRqStatusSC
                        {
                            NTOKENNUMBER = bllBase.Double(rw["NTOKENNUMBER"]),
                            CCLIENTCODE = bllBase.String(rw["CCLIENTCODE"], true),
                            FIBSACCT = bllBase.String(rw["FIBSACCT"], true),
                            DREQUESTDATE = bllBase.DateTime(rw["DREQUESTDATE"]),
                            NAMOUNTREQUESTED = bllBase.Double(rw["NAMOUNTREQUESTED"]),
                            CREQUESTEDBY = bllBase.String(rw["CREQUESTEDBY"], true),
                            CUSERNOTES = bllBase.String(rw["CUSERNOTES"], true),
                            CSTATUS = bllBase.String(rw["CSTATUS"], true),
                            CBANKCODE = bllBase.String(rw["CBANKCODE"], true),
                            BANKNAME = bllBase.String(rw["BANKNAME"], true),
                            CBANKMODEOFTRANSFER = bllBase.String(rw["CBANKMODEOFTRANSFER"], true),
                            CACCEPTEDMODE = bllBase.String(rw["CACCEPTEDMODE"], true),
                            NFINANCIALYEAR = vDataTable.Columns.Contains("NFINANCIALYEAR") ?
                                                bllBase.Double(rw["NFINANCIALYEAR"]) : 0,//12-09-2025
                            CIFSCCODE = bllBase.String(rw["CIFSCCODE"], true),
                            CVOUCHERNUMBER = bllBase.String(rw["CVOUCHERNUMBER"], true), 
                            CBANKACCOUNTNUMBER = bllBase.String(rw["CBANKACCOUNTNUMBER"], true),
                            CREALIZATIONSTATUS = bllBase.String(rw["CREALIZATIONSTATUS"], true),
                            CENTRYDONEAT = bllBase.String(rw["CENTRYDONEAT"], true),
                            NAPPROVEDCREDIT = bllBase.Double(rw["NAPPROVEDCREDIT"]),
                            CAPPROVEDBY = bllBase.String(rw["CAPPROVEDBY"], true),
                            DAPPROVEDDATE = bllBase.DateTime(rw["DAPPROVEDDATE"]),
                            BRCODE = bllBase.String(rw["BRCODE"], true),
                        }).ToList();
            }
            finally
            {
            }
            return List;
        }

        /// <summary>
        /// Passes p_Str to the DAL save. p_Error is passed by ref, so whatever the DAL leaves in it
        /// reaches the caller. ErrorHelper.HasError inspects the DAL's return string and fills
        /// lcReturnStr1.
        /// </summary>
        public string SaveChangePymtReqStatus(String p_Str, ref String p_Error)
        {
            string lcReturnStr = new DALCTCLTerminalBrok(CurrUserObj).SaveChangePymtReqStatus(p_Str, ref p_Error);
            string lcReturnStr1 = string.Empty;
            // On an error, the value HasError wrote becomes the exception message, and the DAL's
            // p_Error output has already reached the caller.
            if (ErrorHelper.HasError(lcReturnStr, out lcReturnStr1))
            {
                throw new Exception(lcReturnStr1);
            }
            // Returns the value HasError wrote to its out parameter, not the raw string the DAL
            // returned.
            return lcReturnStr1;
        }
    }
}
