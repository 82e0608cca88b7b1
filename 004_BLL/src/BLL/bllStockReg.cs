/*
 * Serves stock-register reporting data: client, DP and branch lists, the register itself, and a
 * text-report rendering of a saved register, each packed into a zip object with
 * Compressor.Execute. ClientList builds a SQL where-clause into an instance field, and
 * BranchMaster later passes that same field, so their order of calls on one instance matters.
 * StockRegisterData turns the register table into modStockReg rows, numbering them with GetIndex
 * through three instance counters, then packs the result differently depending on the caller.
 * DosStockReg reads back such a compressed list from disk and prints it through
 * DosReports.DosStockReg.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;
using System.IO;
using BLL.DosReports;
using BLL.Report.Helper;
using static DAL.dalLDClassLibrary;
using DAL;

namespace BLL
{
    public class bllStockReg : BllDisposable
    {
        /// <summary>
        /// The user passed to every DAL and helper object created here.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }
        public bllStockReg(Model.modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }

        #region Get Client List

        /// <summary>
        /// Extra SQL filter text, rebuilt by ClientList and then reused unchanged by BranchMaster
        /// on the same instance.
        /// </summary>
        string tcWhereclause=string.Empty;
        /// <summary>
        /// Never assigned here, so the DAL calls always get an empty common clause.
        /// </summary>
        string tcCommonWhereclause=string.Empty;
        /// <summary>
        /// Branch argument passed as "All" to both the client and branch queries.
        /// </summary>
        string tcBranchclause= "All";
        /// <summary>
        /// lcFilter carries a marker word followed by a value, e.g. "CITYCODE MUM" becomes " and
        /// A.CCITY in('MUM')"; quotes in the value are doubled so it stays inside the SQL literal.
        /// GROUPCODE selects clients whose group maps through eclientgrptrn, tclientgroup
        /// (lcflag=0) and client1. An empty or whitespace filter leaves the clause empty.
        /// </summary>
        public Model.clsZipFile ClientList(string lcFilter)
        {
            DataTable ldt = null;

            int pnCurrentpage=1;
            int lnCopies = 0;
            // Reset first so a filter from an earlier call on this instance is not carried over.
            tcWhereclause = "";

            if (!string.IsNullOrWhiteSpace(lcFilter))
            {
                if (lcFilter.Contains("CITYCODE"))
                {
                    tcWhereclause = tcWhereclause + " and A.CCITY in('" + lcFilter.Replace("CITYCODE", "").Trim().Replace("'", "''") + "')";
                }

                if (lcFilter.Contains("GROUPCODE"))
                {
                    tcWhereclause += " and ootec.codegrp in (select codegrp from client1 where long1 in (select groupcode from tclientgroup where lcflag=0 and cgroup in (select cgroup from eclientgrptrn where codegrp = '" + lcFilter.Replace("GROUPCODE", "").Trim().Replace("'", "''") + "')))";
                }
            }

            // Always asks for page 1, sorted by client code ascending.
            ldt = (new dalStockReg(CurrUserObj).getClientlisttable(pnCurrentpage, lnCopies, "CCLIENTCODE", "Ascending", tcWhereclause, tcCommonWhereclause, tcBranchclause));

            // Also writes the raw table to an XML file named ClientList before converting it.
            XmlFileWriter.DataTableToXml(ldt, "ClientList", true);
            List<Model.getClientlisttable> lstdata = ConvertToList(ldt);
            return Compressor.Execute(lstdata, true);
        }

        /// <summary>
        /// Maps each row to a getClientlisttable with NSelect cleared, then sorts by FIBSACCT, so
        /// the client-code sort from the query is replaced.
        /// </summary>
        static List<getClientlisttable> ConvertToList(DataTable dataTable)
        {
            List<getClientlisttable> dataList = null;
            dataList = dataTable.Rows.Cast<DataRow>()
                .Select(row => new getClientlisttable
                {
                    NSelect = false,
                    OOWNCODE = bllBase.String(row["OOWNCODE"], true),
                    FIBSACCT = bllBase.String(row["FIBSACCT"], true),
                    BRCODE = bllBase.String(row["BRCODE"], true),
                    CTERMCODE = bllBase.String(row["CTERMCODE"], true),
                    FAMILY = bllBase.String(row["FAMILY"], true),
                    SUBCODE = bllBase.String(row["SUBCODE"], true)
                })
                .OrderBy(item => item.FIBSACCT)
                .ToList();
            return dataList;
        }


        #endregion


        #region DPIDMaster
        /// <summary>
        /// Packs the beneficiary/DP master from getBenMaster(1), in table order, with every row
        /// unselected.
        /// </summary>
        public Model.clsZipFile DPIDMaster()
        {
            DataTable ldt = null;
            ldt = new DAL.dalLDClassLibrary(this.CurrUserObj).getBenMaster(1);
            List<Model.GetBenMaster> lstdata = ConvertToDPIDList(ldt);
            return Compressor.Execute(lstdata, true);
        }

        static List<GetBenMaster> ConvertToDPIDList(DataTable dataTable)
        {
            List<GetBenMaster> dataList = null;
            dataList = dataTable.Rows.Cast<DataRow>()
                .Select(row => new GetBenMaster
                {
                    NSelect = false,
                    CBENDPCODE = bllBase.String(row["CBENDPCODE"], true),
                    CBENDPID = bllBase.String(row["CBENDPID"], true),
                    CDESCRIPTION = bllBase.String(row["CDESCRIPTION"], true),
                    CMARGINACCOUNT = bllBase.String(row["CMARGINACCOUNT"], true),
                    CSEGMENT = bllBase.String(row["CSEGMENT"], true),
                    NPRODUCTCODE = bllBase.Int32(row["NPRODUCTCODE"]),
                    NNBFCAPPROVEDSCRIPS = bllBase.Int32(row["NNBFCAPPROVEDSCRIPS"])
                })
                .ToList();
            return dataList;
        }


        #endregion

        #region Branch Master
        /// <summary>
        /// Uses tcWhereclause as left by the last ClientList call on this instance, so a city or
        /// group filter set there also narrows the branches.
        /// </summary>
        public Model.clsZipFile BranchMaster()
        {
            DataTable ldt = null;
            ldt = new DAL.dalLDClassLibrary(this.CurrUserObj).GetBranchMaster(1, 1, "", tcWhereclause, tcCommonWhereclause, tcBranchclause);
            List<Model.GetBranchMaster> lstdata = bllCommon.FillGetBranchMasterSC(ldt);
            return Compressor.Execute(lstdata, true);
        }
        #endregion

        #region Stock Register

        /// <summary>
        /// Returns the fixed pool-transaction choices, pairing the label "Yes" with code "A" and
        /// "No" with code "P".
        /// </summary>
        public Model.clsZipFile StockRegister()
        {
            List<ChargeLabelPair> ListtblLD = GetStockFilterList();
            return Compressor.Execute(ListtblLD, true);
        }

        private List<ChargeLabelPair> GetStockFilterList()
        {
            List<ChargeLabelPair> temp = new List<ChargeLabelPair>();
            temp.Add(new ChargeLabelPair { Str1 = "Yes", Str2 = "A" });
            temp.Add(new ChargeLabelPair { Str1 = "No", Str2 = "P" });
            return temp;
        }

        /// <summary>
        /// Fetches the register, converts it with StockRegListdata and packs it by CalledFrom.
        /// "ExportExcel" zips the raw table and the charges table as XML, "SendMail" compresses the
        /// list in chunks, "SendMailDynamic" writes per-chunk zip files and returns a per-client
        /// mail log, and any other value returns the whole list. DataFileName is filled only in the
        /// "SendMailDynamic" case.
        /// </summary>
        public Model.clsZipFile StockRegisterData(int tnEntireClient, int tnEntireBranch, int tnEntireDP, string tcClientCode, string tcBranchFilter,
            string tcDpCode, string tcDPID, string tcPoolTransaction, DateTime tdStartdate, DateTime tdEnddate, int tnCorporateAction,
            string CalledFrom, int tnEntirescrip, string tcScripfilter, out List<string> DataFileName)
        {
            DataFileName = new List<string>();
            DataSet dsRegister = new DataSet();


            DataTable ldt = new DataTable();
            ldt = new DAL.dalStockReg(CurrUserObj).StockRegisterData(tnEntireClient, tnEntireBranch, tnEntireDP, tcClientCode, tcBranchFilter, tcDpCode, tcDPID, tcPoolTransaction,
                                                 tdStartdate, tdEnddate, tnCorporateAction, tnEntirescrip, tcScripfilter);

            // The charges table is used only by the "ExportExcel" case.
            DataTable dtCharges = new bllBeneficaryCharges(CurrUserObj).fnGenerateRegisterAdd();
            List<modStockReg> lstdata = StockRegListdata(ldt);
            if (CalledFrom == "ExportExcel")
            {
                dsRegister.Tables.Add(ldt);
                dsRegister.Tables.Add(dtCharges);
                string filename = "";
                filename = Guid.NewGuid().ToString();
                XmlFileWriter.DataSetToXml(dsRegister, filename);
                return ServerZip.fnZipData(filename);

            }
            else if (CalledFrom == "SendMail")
            {
                // Splits into batches of at most 50,000 rows, e.g. 120,000 rows give 50,000,
                // 50,000 and 20,000, each serialized into its own zip object.
                List<List<modStockReg>> batches = Compressor.SplitIntoChunks(lstdata, 50000);
                
                List<clsZipFile> zipFiles = Compressor.SerializeLargeData<List<Model.modStockReg>>(ref batches);

                return Compressor.Execute(zipFiles, true);

            }
            else if (CalledFrom == "SendMailDynamic")
            {
                List<Model.EmailLogGrid> lstLog = new List<Model.EmailLogGrid>();
                // Orders by name then code and keeps the first row of each client code, so each
                // client gets one log entry.
                foreach (var pDownoladitem1 in lstdata.OrderBy(item => item.ClientName).ThenBy(item => item.Clientocode).GroupBy(item => new { item.Clientocode }).Select(item => item.First()))
                {
                    Model.EmailLogGrid mod = new Model.EmailLogGrid();
                    mod.CCLIENTCODE = pDownoladitem1.Clientocode;
                    mod.CCLIENTNAME = pDownoladitem1.ClientName;
                    mod.CSENDSTATUS = "Wating..";
                    mod.CBRANCHCODE = pDownoladitem1.BranchCode;
                    lstLog.Add(mod);
                }
                List<List<modStockReg>> chunks = new List<List<modStockReg>>();
                // When the whole client range is requested, ReportHelper splits the list into
                // chunks; otherwise one chunk holds every row.
                if (tnEntireClient == 1)
                    chunks = new Report.Helper.ReportHelper().LogicmodStockReg(lstdata);
                else chunks.Add(lstdata);

                foreach (var chunk in chunks)
                {
                    // Only the zip names are kept for the caller; the zip objects themselves are
                    // not returned.
                    DataFileName.Add(Compressor.Execute(chunk, true).ZipName);
                }

                return Compressor.Execute(lstLog, true);
            }
            else
            {
                return Compressor.Execute(lstdata, true);
            }


        }




        /// <summary>
        /// Gives consecutive rows with the same code the same index and starts a new one when the
        /// code changes. With fresh counters, codes A, A, B give 1, 1, 2: the first A sets nildCntr
        /// to 1 and returns nIndex 1, the second A returns nildCntr, and B raises both to 2. Only
        /// adjacent repeats match, so rows must arrive grouped by client code. The counters are
        /// never reset, so a second register built on the same instance continues the numbering.
        /// </summary>
        private int GetIndex(string pNo)
        {

            if (pNo == sOldpno)
                return nildCntr;
            else
            {
                sOldpno = pNo;
                nildCntr = (nildCntr + 1);
                return nIndex++;
            }
        }

        #region DosReport

        /// <summary>
        /// ToList runs the Select in row order, which GetIndex needs. A zero in VALLAN, TOQTY,
        /// FROMQTY, BALANCEQTY, PINCODE or C_PINCODE becomes null.
        /// </summary>
        private List<modStockReg> StockRegListdata(DataTable ldt)
        {
            List<modStockReg> dataList = null;
            double? ldNullQty = null;
            int? lnNullValue = null;
            dataList = ldt.Rows.Cast<DataRow>()
            .Select(row => new modStockReg
            {

                INDEX = GetIndex(bllBase.String(row["CLIENTOCODE"], true)),
                Clientocode = bllBase.String(row["CLIENTOCODE"], true),
                ClientName = bllBase.String(row["CLIENTNAME"], true),
                BranchCode = bllBase.String(row["BRCODE"], true),
                FamilyCode = bllBase.String(row["FAMILY"], true),
                SubCode = bllBase.String(row["SUBCODE"], true),
                TerminalCode = bllBase.String(row["CTERMCODE"], true),
                Compcode = bllBase.String(row["SCRCODE"], true),
                Exchcode = bllBase.String(row["EXCH"], true),
                Egroup = bllBase.String(row["EGROUP"], true),
                BookType = bllBase.String(row["BTYPE"], true),
                Vallan = bllBase.Int32(row["VALLAN"]) == 0
                    ? lnNullValue
                    : bllBase.Int32(row["VALLAN"]),
                Transferdate = bllBase.DateTime(row["TRANSFERDATE"]),
                nOriginatedfrom = bllBase.String(row["ORIGINATEDFROM"], true),
                BenAcc = bllBase.String(row["BENACC"], true),
                Dpcode = bllBase.String(row["BENACC"], true) == "COW" ? "" : bllBase.String(row["IBSDPID"], true),
                Dpid = bllBase.String(row["BENACC"], true) == "COW" ? "" : bllBase.String(row["IBSDPID"], true),
                cScripname = bllBase.String(row["CSCRIPNAME"], true),
                Givqty = bllBase.Double(row["TOQTY"]) == 0 ? ldNullQty : bllBase.Double(row["TOQTY"]),
                Recqty = bllBase.Double(row["FROMQTY"]) == 0 ? ldNullQty : bllBase.Double(row["FROMQTY"]),
                nBalance = bllBase.Double(row["BALANCEQTY"]) == 0
                    ? ldNullQty
                    : bllBase.Double(row["BALANCEQTY"]),
                PREFIX = bllBase.String(row["PREFIX"], true),
                ADDRESS1 = bllBase.String(row["ADDRESS1"], true),
                ADDRESS2 = bllBase.String(row["ADDRESS2"], true),
                ADDRESS3 = bllBase.String(row["ADDRESS3"], true),
                CITY = bllBase.String(row["CITY"], true),
                PINCODE = bllBase.Int32(row["PINCODE"]) == 0 ? lnNullValue : bllBase.Int32(row["PINCODE"]),
                COUNTRY = bllBase.String(row["COUNTRY"], true),
                TEL1 = bllBase.String(row["TEL1"], true),
                TEL2 = bllBase.String(row["TEL2"], true),
                TEL3 = bllBase.String(row["TEL3"], true),
                FAX = bllBase.String(row["FAX"], true),
                MOBILE = bllBase.String(row["MOBILE"], true),
                REFERRED = bllBase.String(row["REFERRED"], true),
                STATE = bllBase.String(row["STATE"], true),
                STDNO = bllBase.String(row["STDNO"], true),
                CONDELSTATUS = bllBase.String(row["CONDELSTATUS"], true),
                PANGIR = bllBase.String(row["PANGIR"], true),
                SEBIREGNO = bllBase.String(row["SEBIREGNO"], true),
                MAPINID = bllBase.String(row["MAPINID"], true),
                CORRADDRESS1 = bllBase.String(row["C_ADDRESS1"], true),
                CORRADDRESS2 = bllBase.String(row["C_ADDRESS2"], true),
                CORRADDRESS3 = bllBase.String(row["C_ADDRESS3"], true),
                CORRCITY = bllBase.String(row["C_CITY"], true),
                CORRPINCODE = bllBase.Int32(row["C_PINCODE"]) == 0
                    ? lnNullValue
                    : bllBase.Int32(row["C_PINCODE"]),
                CORRCOUNTRY = bllBase.String(row["C_COUNTRY"], true),
                CORRSTATE = bllBase.String(row["C_STATE"], true),
                CDESCRIPTION0 = bllBase.String(row["CDESCRIPTION0"], true),
                CDESCRIPTION1 = bllBase.String(row["CDESCRIPTION1"], true),
                IsinCode = bllBase.String(row["IsinCode"], true)

            })
            .ToList();
            return dataList;
        }

        /// <summary>
        /// State for GetIndex: the last index given, the last client code seen, and the next index
        /// for a new code.
        /// </summary>
        int nildCntr = 0;
        string sOldpno;
        int nIndex = 1;
        /// <summary>
        /// cFileName needs at least two ';'-separated parts: the first is resolved by
        /// getDownloadPath to a compressed modStockReg list, the second is the output folder. The
        /// report is written to a new GUID-named ".dat" file there, which is then zipped and
        /// returned.
        /// </summary>
        public Model.clsZipFile DosStockReg(string cFileName, string calledFor, int tnCopies, string companyName, string TransactionDate, string LedgerDate)
        {
            var dt = new DataTable();
            string[] outputpath = cFileName.Split(new string[] { ";" }, StringSplitOptions.None);
            string path = bllBase.getDownloadPath(outputpath[0]);
            string outputfile = outputpath[1] + "\\" + Guid.NewGuid().ToString();
            string imageFilePath = string.Empty;
            byte[] filedata = File.ReadAllBytes(path);
            List<modStockReg> lstStockReg = Compressor.DecompExecute<List<modStockReg>>(filedata);

            var stockReport = new DosReports.DosStockReg(CurrUserObj)
            {
                tcReportselect = calledFor,
                tcOutputfile = (string.IsNullOrWhiteSpace(outputfile) ? bllBase.getFileName() : outputfile) + ".dat",
                tnTotcopies = tnCopies,
                gcFinancialyear = CurrUserObj.FinancialYear,
                gcFirmname = companyName
            };

            // PrintBody must run before zipping, since it produces the file named in tcOutputfile.
            stockReport.PrintBody(lstStockReg, TransactionDate, LedgerDate);
            return ServerZip.fnZipData(stockReport.tcOutputfile);
        }


        #endregion

        #endregion
    }
}
