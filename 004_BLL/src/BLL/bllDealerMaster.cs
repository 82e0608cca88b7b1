/*
 * Serves dealer master records to the layer above: each public method builds fresh data-layer
 * objects with the stored current user, fetches a DataSet or DataTable, and maps its rows into
 * model lists with the private Fill helpers. Most methods then pack those lists with Compressor
 * into a clsZipFile. GetDealerMasterView, SearchDealerMaster and GetDosDealerMaster first write an
 * OptionHistory entry and only then fetch data. GetDealerMasterDetails returns lookup lists for
 * branches, products and exchanges along with the role buttons. GetDosDealerMaster writes a zipped
 * XML or printed report file, and GetDealerMasterUpdate turns an error reported by the save into
 * an exception.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.IO.Compression;
using DAL;
using Model;
using System.Linq;




namespace BLL
{
    /// <summary>
    /// Derives from BllDisposable and holds one user object for its lifetime, which every
    /// data-layer call in the class receives.
    /// </summary>
    public class bllDealerMaster : BllDisposable
        {

        /// <summary>
        /// Hidden from the debugger's variable display, so the user object is inspected through the
        /// property instead.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Model.modUser _currUserObj;
        /// <summary>
        /// The user object is passed unchanged to every dalDealerMaster and dalLDClassLibrary
        /// created here, so it has to be supplied at construction before any method runs.
        /// </summary>
        public bllDealerMaster(Model.modUser vCurrUserObj) { this.CurrUserObj = vCurrUserObj; }
        private Model.modUser CurrUserObj { get => _currUserObj; set => _currUserObj = value; }



        /// <summary>
        /// Returns dealer rows plus optional product and exchange rows. vCount and SearchRecNo are
        /// the data layer's out values passed straight through. The number of tables in the
        /// returned DataSet decides how many collections go into the zip.
        /// </summary>
        public Model.clsZipFile GetDealerMasterView(int? vRecordnumber, bool AllRecords, out int vCount, bool SearchRecord, string lcOownCode, string lcOptionType, out int SearchRecNo)
            {

      

            string jsonkeyvalues = A.Crypts.Unhash("659357042515c71008cdc74a40882ee080b20ec8a52018762f8d2f070ada");
            // The logged key text gets the option type embedded only when AllRecords is true and
            // lcOptionType equals one of two specific values. Every other combination appends the
            // same fixed suffix.
            if (AllRecords == true && (lcOptionType == A.Crypts.Unhash("SWygOTn11gtcT6rOTB6DKg==") || lcOptionType == A.Crypts.Unhash("gzAouJrtXaTkBAlOtPHYKw==")))
                jsonkeyvalues = jsonkeyvalues + lcOptionType + A.Crypts.Unhash("lo+kWu5eFLHBawlTL7lmZsCnq/5WvxGZqaQ6H6V4dfg=");
            else
                jsonkeyvalues = jsonkeyvalues + A.Crypts.Unhash("lo+kWu5eFLHBawlTL7lmZrDp2p4cWQO6xlIYnz8Llfk=");

            string vModule = A.Crypts.Unhash("X5i/PaAY0CKn7agVK3fOWA==");
            Int32 vFormid = 1362;
            dalLDClassLibrary daltmp = new dalLDClassLibrary(this.CurrUserObj);
            // History is written before the fetch, so the entry is recorded even if the data-layer
            // call below throws.
            daltmp.OptionHistory(vModule,jsonkeyvalues,vFormid,A.Crypts.Unhash("u7YnJngXgAv9E9Bls/gJgA=="), string.Empty, string.Empty, 0, true, 1);


            DataSet ds = new dalDealerMaster(this.CurrUserObj).GetDealerMasterView(vRecordnumber, AllRecords, out vCount, SearchRecord, lcOownCode, out SearchRecNo);
            List<Model.ListContainer> jsonString = new List<Model.ListContainer>();



            List<Model.DealerMasterSC> DealerMaster = null;
            // DealerMaster stays null when the DataSet is null or empty, and that null list is
            // what gets serialized.
            if (ds != null && ds.Tables.Count > 0) { DealerMaster = FillDealerMasterSC(ds.Tables[0]); }

            List<Model.DealerProductSC> DealerProduct = null;
            List<Model.DealerExchangeSC> DealerExchange = null;
            // Example: a DataSet with two tables yields master and product collections, and one
            // with three tables adds exchanges as the third collection.
            if (ds.Tables.Count == 2) { DealerProduct = FillDealerProductSC(ds.Tables[1]);
                jsonString = Compressor.AddCollection(Compressor.ExeByte(DealerMaster), Compressor.ExeByte(DealerProduct));
                return Compressor.Execute(jsonString, true, false); }
            else if (ds.Tables.Count == 3) { DealerProduct = FillDealerProductSC(ds.Tables[1]);
                 DealerExchange = FillDealerExchangeSC(ds.Tables[2]);

                jsonString = Compressor.AddCollection(Compressor.ExeByte(DealerMaster), Compressor.ExeByte(DealerProduct), Compressor.ExeByte(DealerExchange));
                return Compressor.Execute(jsonString, true, false); }
            else {
                // Reached for zero, one, or four or more tables. In every case only the master
                // collection is packed, so tables beyond the first are ignored.
                jsonString = Compressor.AddCollection(Compressor.ExeByte(DealerMaster));
                return Compressor.Execute(jsonString, true, false); }
            }


        /// <summary>
        /// Used both for the view DataSet and for search query results, and those can return
        /// different column sets. Most columns are therefore checked with Columns.Contains, and a
        /// missing one yields an empty string or 0. Own code, FIBSACCT and BRCODE are read without
        /// a check, so a table lacking them throws from the DataRow indexer. An empty table gives
        /// an empty list, not null.
        /// </summary>
        private List<Model.DealerMasterSC> FillDealerMasterSC(DataTable DataTable1)
        {
            List<Model.DealerMasterSC> collection = null;
            try
            {

                collection = (from c in DataTable1.Rows.Cast<DataRow>()
                              select new Model.DealerMasterSC
                              {
                                  // This column is required, unlike the guarded ones below.
                                  OOWNCODE = bllBase.String(c[A.Crypts.Unhash("rJTBMBls4GNqdEcPFBG5ag==")], true),
                                  ADDRESS1 = DataTable1.Columns.Contains("ADDRESS1") ? bllBase.String(c["ADDRESS1"], true) : "",
                                  ADDRESS2 = DataTable1.Columns.Contains("ADDRESS2") ? bllBase.String(c["ADDRESS2"], true) : "",
                                  ADDRESS3 = DataTable1.Columns.Contains("ADDRESS3") ? bllBase.String(c["ADDRESS3"], true) : "",
                                  CITY = DataTable1.Columns.Contains("CITY") ? bllBase.String(c["CITY"], true) : "",
                                  PINCODE = DataTable1.Columns.Contains("PINCODE") ? bllBase.Int32(c["PINCODE"]) : 0,
                                  STATE = DataTable1.Columns.Contains("STATE") ? bllBase.String(c["STATE"], true) : "",
                                  COUNTRY = DataTable1.Columns.Contains("COUNTRY") ? bllBase.String(c["COUNTRY"], true) : "",
                                  FIBSACCT = bllBase.String(c[A.Crypts.Unhash("+cef5N7WJql4s63BgGdEBg==")], true),
                                  BRCODE = bllBase.String(c[A.Crypts.Unhash("ADYdT6yLhmTmXPNBlA0xnA==")], true),
                                  FRONTCODE = DataTable1.Columns.Contains("FRONTCODE") ? bllBase.String(c["FRONTCODE"], true) : "",
                                  FOFRONTCODE = DataTable1.Columns.Contains("FOFRONTCODE") ? bllBase.String(c["FOFRONTCODE"], true) : "",
                                  CURFOFRONTCODE = DataTable1.Columns.Contains("CURFOFRONTCODE") ? bllBase.String(c["CURFOFRONTCODE"], true) : "",
                                  INDEFAULT = DataTable1.Columns.Contains("INDEFAULT") ? bllBase.Int32(c["INDEFAULT"]) : 0,
                                  NRECORDNO = DataTable1.Columns.Contains("NRECORDNO") ? bllBase.Int32(c["NRECORDNO"]) : 0,
                                  CEMAIL = DataTable1.Columns.Contains("CEMAIL") ? bllBase.String(c["CEMAIL"], true) : "",
                                  CCTCLIPADDRESS = DataTable1.Columns.Contains("CCTCLIPADDRESS") ? bllBase.String(c["CCTCLIPADDRESS"], true) : "",
                                  NCATEGORY = DataTable1.Columns.Contains("NCATEGORY") ? bllBase.Int32(c["NCATEGORY"]) : 0,
                                  NMAPPING = DataTable1.Columns.Contains("NMAPPING") ? bllBase.Int32(c["NMAPPING"]) : 0,
                                  NFSHAREPERCENT = DataTable1.Columns.Contains("NFSHAREPERCENT") ? bllBase.Double(c["NFSHAREPERCENT"]) : 0,
                                  NSSHAREPERCENT = DataTable1.Columns.Contains("NSSHAREPERCENT") ? bllBase.Double(c["NSSHAREPERCENT"]) : 0,
                                  CEMAILCC = DataTable1.Columns.Contains("CEMAILCC") ? bllBase.String(c["CEMAILCC"], true) : "",
                                  CEMAILBC = DataTable1.Columns.Contains("CEMAILBC") ? bllBase.String(c["CEMAILBC"], true) : "",
                                  CMOBILE = DataTable1.Columns.Contains("CMOBILE") ? bllBase.String(c["CMOBILE"], true) : "",
                                  NINACTIVE = DataTable1.Columns.Contains("NINACTIVE") ? bllBase.Int32(c["NINACTIVE"]) : 0,
                              }).ToList();


            }
            finally { }
            return collection;

        }

        /// <summary>
        /// Maps the second table of the view DataSet. All three columns, including FLAG, must exist
        /// or the row indexer throws.
        /// </summary>
        private  List<Model.DealerProductSC> FillDealerProductSC(DataTable DataTable1)
        {

            List<Model.DealerProductSC> collection = null;
            try
            {

                collection = (from c in DataTable1.Rows.Cast<DataRow>()
                              select new Model.DealerProductSC
                              {
                                  PRODUCTCODE = bllBase.String(c[A.Crypts.Unhash("eFT65LcvQGG0rYRC6D4ydA==")], true),
                                  PRODUCTDESCRIPTION = bllBase.String(c[A.Crypts.Unhash("1Lw879lQZlnYE6mPq1JXng==")], true),
                                  FLAG = bllBase.String(c[A.Crypts.Unhash("/3Azke24g9LWpiDsvf6GpA==")], true)
                              }).ToList();
            }
            finally {  }
            return collection;

        }

        /// <summary>
        /// Maps the third table of the view DataSet. All six columns are required.
        /// </summary>
        private List<Model.DealerExchangeSC> FillDealerExchangeSC(DataTable DataTable1)
        {

            List<Model.DealerExchangeSC> collection = null;
            try
            {

                collection = (from c in DataTable1.Rows.Cast<DataRow>()
                              select new Model.DealerExchangeSC
                              {
                                  EXCHANGE = bllBase.String(c[A.Crypts.Unhash("IsIw6oOn+/yuvTBL0RMEug==")], true),
                                  CASHCODE = bllBase.String(c[A.Crypts.Unhash("55aNIBLu0uTDEkyRdrrhWQ==")], true),
                                  FOCODE = bllBase.String(c[A.Crypts.Unhash("55aNIBLu0uTDEkyRdrrhZQ==")], true),
                                  EXCHANGEUSERID = bllBase.String(c[A.Crypts.Unhash("swptP5dPLDW/2ZsAKKXzWw==")], true),
                                  ACTIVATION = bllBase.String(c[A.Crypts.Unhash("D5Wu3RQGqMJMMzPc1DBt8w==")], true),
                                  NORMALTERMINAL = bllBase.String(c[A.Crypts.Unhash("55aNIBLu0uTDEkyRdrrhXg==")], true)
                              }).ToList();
            }
            finally { }
            return collection;

        }



        /// <summary>
        /// Builds the lookups a dealer edit screen needs. RoleButton comes from RolesCheck. Branch,
        /// product and exchange lists are then fetched in turn and packed in that fixed order.
        /// </summary>
        public Model.clsZipFile GetDealerMasterDetails(out string[] RoleButton)
        {

            // An out parameter must be assigned on every path. This null is overwritten by the
            // RolesCheck result on the next step.
            RoleButton = null;






            RoleButton = new dalLDClassLibrary(this.CurrUserObj).RolesCheck(A.Crypts.Unhash("wfzVUHD6QZoBOOWureap4Q=="), A.Crypts.Unhash("ko6LW7hC/bYqGoPCBTzgcQ=="), A.Crypts.Unhash("RupxSq5ZbMRY2AuT/t2WTw=="));

            DataTable dt = null;
            var des = new bllCommon();

            // The same value 1 goes to both the branch and the product fetch. It is changed to 2
            // only before the exchange fetch.
            int vFormid = 1;  // get Branch Master

            // Optype and the empty strings below are passed unchanged to both the branch and the
            // product lookup.
            int Optype = 0;

            string OWNCODE = string.Empty;
            string SearchString = string.Empty;
            string options = string.Empty;
            string Search = A.Crypts.Unhash("ngM9jACAbTqxJKdeSlZjMA==");

            dt = new dalLDClassLibrary(this.CurrUserObj).GetBranchMaster(vFormid, Optype, options, SearchString, OWNCODE, Search);
            List<Model.GetBranchMaster> branchMasters = bllCommon.FillGetBranchMasterSC(dt);


           


            dt = new dalLDClassLibrary(this.CurrUserObj).GetProductMaster(vFormid,Optype, options, SearchString, OWNCODE);
            // Uses FillDealerProduct rather than FillDealerProductSC because this table is read
            // only for code and description. FLAG is not required here.
            List<Model.DealerProductSC> DealerProduct = FillDealerProduct(dt);

            vFormid = 2; // get Exchange master details

            DataSet ds = null;

            

            ds = new dalLDClassLibrary(this.CurrUserObj).GetExchangeDetails(Optype, vFormid);
            // Only the first table of the exchange DataSet is read.
            List<Model.DealerExchangeSC> DealerExchange = FillDealerProductExchange(ds.Tables[0]);


            List<Model.ListContainer> jsonString = new List<Model.ListContainer>();
            jsonString = Compressor.AddCollection(Compressor.ExeByte(branchMasters), Compressor.ExeByte(DealerProduct), Compressor.ExeByte(DealerExchange));
            return Compressor.Execute(jsonString, true, false);


        }

        /// <summary>
        /// Same mapping as FillDealerProductSC without FLAG, which is left at its default. A
        /// product table without a FLAG column can therefore be mapped.
        /// </summary>
        private List<Model.DealerProductSC> FillDealerProduct(DataTable DataTable1)
        {

            List<Model.DealerProductSC> collection = null;
            try
            {

                collection = (from c in DataTable1.Rows.Cast<DataRow>()
                              select new Model.DealerProductSC
                              {
                                  PRODUCTCODE = bllBase.String(c[A.Crypts.Unhash("eFT65LcvQGG0rYRC6D4ydA==")], true),
                                  PRODUCTDESCRIPTION = bllBase.String(c[A.Crypts.Unhash("1Lw879lQZlnYE6mPq1JXng==")], true),
                                 
                              }).ToList();
            }
            finally {  }
            return collection;

        }

        /// <summary>
        /// Fills only EXCHANGE. Cash code, FO code and the other exchange fields stay at their
        /// defaults.
        /// </summary>
        private List<Model.DealerExchangeSC> FillDealerProductExchange(DataTable DataTable1)
        {

            List<Model.DealerExchangeSC> collection = null;
            try
            {

                collection = (from c in DataTable1.Rows.Cast<DataRow>()
                              select new Model.DealerExchangeSC
                              {
                                  EXCHANGE = bllBase.String(c[A.Crypts.Unhash("IsIw6oOn+/yuvTBL0RMEug==")], true)
                              }).ToList();
            }
            finally {  }
            return collection;

        }



        /// <summary>
        /// Assembles the query text in a fixed order: fixed opening fragments, the firm number, the
        /// login operator filter, lcSubString, an optional search condition and a closing fragment.
        /// It runs the query through LD_DataTable and maps the result with FillDealerMasterSC,
        /// which tolerates missing optional columns.
        /// </summary>
        public Model.clsZipFile SearchDealerMaster(string lcSearchstring, string lcSubString)
        {


            string vModule = A.Crypts.Unhash("X5i/PaAY0CKn7agVK3fOWA==");
            Int32 vFormid = 1362;
            dalLDClassLibrary daltmp = new dalLDClassLibrary(this.CurrUserObj);
            daltmp.OptionHistory(vModule, A.Crypts.Unhash("ytCwyDDnFIqc2ISTlDJ9NqEnKsDmtOANVwWnxw4UJ4L/hDBHOnPq+3aOJivji07pGm6gtyWpMLqdZUPtgKvqVVmn19h7R6/mVzZ8i785vP<<KEYKEYKEY-TOREPLACE-<number>>>>="), vFormid, A.Crypts.Unhash("u7YnJngXgAv9E9Bls/gJgA=="), string.Empty, string.Empty, 0, true, 1);


            DataTable dt = null;

            int jjjj = int.Parse(CurrUserObj.FinancialYear.Substring(0, 4));

       

            // The returned text is spliced directly into the query after the firm condition, so it
            // must be a fragment that fits at that point.
            string LoginQuery = new dalDealerMaster(this.CurrUserObj).Loginoperatorfilter(tcTableName: A.Crypts.Unhash("HBiauX47QE+4DmTiTvhEGw=="), tcBrCode: A.Crypts.Unhash("Km04OxwCDgVoSVmsGxHsLg=="), tnSoftwareType: 1,true);

            string Query = "";
            Query += A.Crypts.Unhash("oqsxanGLBaIS+4cy5Kb/Dg==");
            Query += A.Crypts.Unhash("wSaeJ2A4kDDSpeAzpA9aEMUckSrdExj57MQhrYIIlJaYtzIFujEyvftFDMOM5M5H");
            Query += A.Crypts.Unhash("bzSw6mmWc266TmJ26HBUcwyhv/uZvbEO0opOGoC1iOaI0EbSye5LbiLhYod3Xcs5");
            // The current user's firm number is placed between two fixed fragments.
            Query += A.Crypts.Unhash("8PKtbhoWRMgkSyut2UpNjQ==") + CurrUserObj.FirmNumber + A.Crypts.Unhash("V15Q5iVFnLS5h/0UmfN9HA==");
            Query += LoginQuery;
            Query += lcSubString + A.Crypts.Unhash("ISzP5QJYRLHi/9A4eiuZXw==");

            if (!String.IsNullOrEmpty(lcSearchstring))
            {
                
                // Single quotes are doubled before insertion, so a term such as O'Neil becomes
                // O''Neil and stays inside its quoted literal.
                Query +=   A.Crypts.Unhash("bpts5+NK5soQSiIw6DXkJw==") + lcSearchstring.Replace("'", "''") + A.Crypts.Unhash("/u7CpB1bD5BHgMFL4dDw0w==");
            }

            // The closing fragment is appended whether or not a search term was given.
            Query += A.Crypts.Unhash("/L4vxEH+jc/aqWeg4ftyMtGfJYsRYGZdrCZjDIsueE0=");

            dt = new dalLDClassLibrary(this.CurrUserObj).LD_DataTable(Query, true);


           

            List<Model.DealerMasterSC> DealerMaster = FillDealerMasterSC(dt);


             List<Model.ListContainer> jsonString = new List<Model.ListContainer>();
            jsonString = Compressor.AddCollection(Compressor.ExeByte(DealerMaster));
            return Compressor.Execute(jsonString, true, false);

        }


        /// <summary>
        /// The tnFileType value chooses the output. A value of 2 writes the query result as XML
        /// under a new GUID name, zips it and returns that name in p_OutputType. Any other value
        /// prints through FirmLedger to tcfilename plus a suffix, zips that file and returns an
        /// empty p_OutputType. When the query returns no rows, no file is made and null is
        /// returned.
        /// </summary>
        public clsZipFile GetDosDealerMaster(string lcMainString, string tcfilename, int tncopies, int tnFileType, string tcFirmname, out string p_OutputType)
        {

            try
            {

                string vModule = A.Crypts.Unhash("X5i/PaAY0CKn7agVK3fOWA==");
                Int32 vFormid = 1362;
                dalLDClassLibrary daltmp = new dalLDClassLibrary(this.CurrUserObj);
                // The logged text ends with one of three suffixes: one for file type 2, one for 1,
                // and one for every other value.
                daltmp.OptionHistory(vModule, A.Crypts.Unhash("ytCwyDDnFIqc2ISTlDJ9NqEnKsDmtOANVwWnxw4UJ4L/hDBHOnPq+3aOJivji07pGm6gtyWpMLqdZUPtgKvqVVmn19h7R6/mVzZ8i785vPzyK4HQ3s5NuN4offtU0K1JJH6DR2k9R684G2YEP+ZL2w7U1kJVTuAzGHRmbjotdPQLPV7Lwvl2sDBw") + ((tnFileType == 2) ? A.Crypts.Unhash("vIG16r6F4lvYmkZ1K14mKA==") : (tnFileType == 1) ? A.Crypts.Unhash("DaQ1K8FbIrSLlaMaMmPR4Q==") : A.Crypts.Unhash("dHVf4SRpyxkzEMqPeYnTdg==")),
                vFormid, A.Crypts.Unhash("u7YnJngXgAv9E9Bls/gJgA=="), string.Empty, string.Empty, 0, true, 1);




                string p_File_FullPath = string.Empty;

                DataTable TblForReport = new DataTable();

                string LoginQuery = new dalDealerMaster(this.CurrUserObj).Loginoperatorfilter(tcTableName: A.Crypts.Unhash("HBiauX47QE+4DmTiTvhEGw=="), tcBrCode: A.Crypts.Unhash("Km04OxwCDgVoSVmsGxHsLg=="), tnSoftwareType: 1, true);

                var jjjj = int.Parse(CurrUserObj.FinancialYear.Substring(0, 4));
                string Queryone = "";
                Queryone = A.Crypts.Unhash("oqsxanGLBaIS+4cy5Kb/Dg==");
                Queryone += A.Crypts.Unhash("wSaeJ2A4kDDSpeAzpA9aEMUckSrdExj57MQhrYIIlJaYtzIFujEyvftFDMOM5M5H");
                Queryone += A.Crypts.Unhash("bzSw6mmWc266TmJ26HBUcwyhv/uZvbEO0opOGoC1iOaI0EbSye5LbiLhYod3Xcs5");
                // The first three fragments match SearchDealerMaster's query. Three further
                // fragments are added before the firm condition.
                Queryone += A.Crypts.Unhash("wSaeJ2A4kDDSpeAzpA9aEMUckSrdExj57MQhrYIIlJaYtzIFujEyvftFDA3vl1NC");
                Queryone += A.Crypts.Unhash("Aj3jWg/XbYyDBmgrio8/WqYjhsOWEqZD72VQWo62caI6ch6cH771GehE6edJgqqJ");
                Queryone += A.Crypts.Unhash("wm0PFnkjXi9vmiqrhX7rX9ofLJi2yvGQrEVU33j7Fsc=");
                Queryone += A.Crypts.Unhash("8PKtbhoWRMgkSyut2UpNjQ==") + CurrUserObj.FirmNumber + A.Crypts.Unhash("V15Q5iVFnLS5h/0UmfN9HA==");

                Queryone += LoginQuery;

                // A non-empty lcMainString is appended as is after the login filter, with no quote
                // handling.
                if (!String.IsNullOrEmpty(lcMainString))
                {
                    Queryone += lcMainString;
                }

                TblForReport = new dalLDClassLibrary(this.CurrUserObj).LD_DataTable(Queryone, true);



                if (tnFileType == 2)
                {
                    // An empty result skips file creation and falls through to the null return at
                    // the end.
                    if (TblForReport.Rows.Count != 0)
                    {
                        string tcOutputfileWOPath = "";
                        // A new GUID names each export, so two calls never write to the same file
                        // name.
                        tcOutputfileWOPath = System.Guid.NewGuid().ToString();
                        XmlFileWriter.DataTableToXml(TblForReport, tcOutputfileWOPath, true);
                        // Only the XML path reports the generated name back. The print path sets
                        // p_OutputType to empty.
                        p_OutputType = tcOutputfileWOPath;
                        
                        return ServerZip.fnZipData(tcOutputfileWOPath);
                    }




                }


                else
                {
                    if (TblForReport.Rows.Count != 0)
                    {
                        bool isSetUpRunDate = true;
                        bool isSetUpRunTime = true;

                        Reports.LedgerReports.FirmLedger rcPrint = new Reports.LedgerReports.FirmLedger(this.CurrUserObj);
                        // Type 0 selects one report selector, and any other non-2 value, such as
                        // 1, selects the other.
                        rcPrint.tcReportselect = (tnFileType == 0) ? A.Crypts.Unhash("wx0LYe6mq7kIzMDsvLe65Q==") : A.Crypts.Unhash("gjsrn40DGwZY6joXqFanqQ==");
                        rcPrint.tcOutputfile = tcfilename + A.Crypts.Unhash("DIUusFyTb5TpCEVRxSU73Q==");
                        rcPrint.gcSetUpRunDate = isSetUpRunDate;
                        rcPrint.gcSetUpRunTime = isSetUpRunTime;
                        rcPrint.tnTotcopies = tncopies;
                        rcPrint.tcFirmCode = tcFirmname;
                        rcPrint.gcFinancialyear = CurrUserObj.FinancialYear;
                // Printing must finish before the zip step, because fnZipData reads the file named
                // by tcOutputfile.
                rcPrint.PrintDetails(TblForReport);
                        p_OutputType = "";
                        return ServerZip.fnZipData(rcPrint.tcOutputfile);




                    }
                }



                // Reached only when the query returned no rows, for either file type.
                p_OutputType = "";
                return null;

            }
            catch (Exception ex)
            {
                throw ex;
            }

        }


        /// <summary>
        /// Saves through dalDealerMaster and inspects the returned message. The exact success text
        /// skips the error check, so errtxt stays empty and an empty string is returned. Any other
        /// message goes to ErrorHelper.HasError, and a reported error becomes an exception carrying
        /// the extracted text.
        /// </summary>
        public string GetDealerMasterUpdate(DealerMasterParam vDealerMasterParam, string UserAction)
        {

           

            string ret = new dalDealerMaster(this.CurrUserObj).GetDealerMasterUpdate(vDealerMasterParam, UserAction);

            string errtxt = string.Empty;

            if (ret != "Data saved successfully." && DAL.ErrorHelper.HasError(ret, out errtxt))
            {
                throw new Exception(errtxt);
            }
            return errtxt;



        }

        /// <summary>
        /// Unlike the other readers, this writes no history entry and returns the raw DataTable
        /// uncompressed. The search string is always empty, and only the caller's substring narrows
        /// the result.
        /// </summary>
        public DataTable getDealerMasterForPrinting(string tcSubString)
        {


            DataTable dt = null;

            string lcSearchstring = string.Empty;
            dt = new dalDealerMaster(this.CurrUserObj).GetDealerMasterTable(lcSearchstring, tcSubString);


            return dt;

        }




    }
}
