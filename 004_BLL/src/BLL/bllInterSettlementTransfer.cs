/*
 * Serves the inter-settlement transfer, pledge and unpledge screens by pulling rows through the
 * DAL classes and mapping them into model lists. The mapped lists go back through Compressor as a
 * clsZipFile, and printed reports go back through ServerZip. The read methods each build a new DAL
 * object with the current user, take only the first table of the result, and run it through a
 * static or instance Fill method. The three print methods configure a
 * dosInterSettlementTransfer.Ledger, write a text file via PrintBody, and zip that file by its
 * path. The only state kept is the user object passed to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.IO;
using System.Linq;

namespace BLL
{

    /// <summary>
    /// Every DAL object created here receives currUserobj, so a null user passed to the constructor
    /// reaches each of those calls.
    /// </summary>
    public class bllInterSettlementTransfer : BllDisposable
    {
        public bllInterSettlementTransfer(Model.modUser vCurrUserObj)
        {
            currUserobj = vCurrUserObj;

        }

        /// <summary>
        /// Supplies CompanyName and FinancialYear to the print methods as well as the user passed
        /// to each DAL constructor.
        /// </summary>
        public Model.modUser currUserobj { get; set; }

        /// <summary>
        /// Builds the report file name used by all three print methods; Path.GetFileName drops any
        /// directory part, so "C:\out\isr" becomes "isr.txt".
        /// </summary>
        private static string OutputFileName(string cOutputFileName)
        {
            // Null or whitespace input skips GetFileName; input ending in a separator, such as
            // "out\", yields an empty name and also falls through to the generated name.
            string cName = string.IsNullOrWhiteSpace(cOutputFileName) ? null : Path.GetFileName(cOutputFileName);
            // ".txt" is appended unconditionally, so "isr.txt" becomes "isr.txt.txt".
            return (!string.IsNullOrWhiteSpace(cName) ? cName : bllBase.getFileName()) + ".txt";
        }

        /// <summary>
        /// Returns the four lookup lists the screen needs in one compressed payload.
        /// </summary>
        public Model.clsZipFile GetExchanges()
        {
            // These two values are passed as they stand to GetExchangeBookTypeDetails to select
            // which exchange rows come back.
            int nExchgGroup = 0;
            int nOperation = 2;
            DataSet Ds = new DAL.Masters.dalTerminal(currUserobj).GetExchangeBookTypeDetails(nExchgGroup, nOperation);
            // Only Tables[0] is read, so any further tables in the result set are ignored.
            List<Model.ExchangeMaster> vExchange = FillgetExchangemasterSC(Ds.Tables[0]);
            // This empty list is replaced by the AddCollection result before it is used.
            List<Model.ListContainer> vListData = new List<Model.ListContainer>();

            // Depositor rows are mapped into the transfer model type, reusing only its depositor
            // and address properties.
            Ds = new DAL.dalInterSettlementTransfer(currUserobj).GetDepositor();
            List<Model.GetInterSettlementTransfer> vDepo = FillDepositor(Ds.Tables[0]);

            DataTable dataTableSlip = new DAL.dalInterSettlementTransfer(currUserobj).GetSlipBook();
            List<Model.getSlipBookMaster> vslip = fillSlipBook(dataTableSlip);

            // Fill the Exchange Group (Book Type master)
            DataSet DsBook = new DAL.dalImportHairCut(currUserobj).GetExGroupMast();
            List<Model.Booktype> vBooktype = FillExchMast(DsBook.Tables[0]);

            // The byte arrays are added in a fixed order (exchanges, depositors, slip books, book
            // types), and a reader of this payload must take them back in that same order.
            vListData = Compressor.AddCollection(new Byte[][] { Compressor.ExeByte(vExchange), Compressor.ExeByte(vDepo), Compressor.ExeByte(vslip), Compressor.ExeByte(vBooktype) });
            return Compressor.Execute(vListData);
        }


        /// <summary>
        /// Maps each row to a Booktype, and every column named here must exist in the table or the
        /// DataRow indexer throws.
        /// </summary>
        public static List<Model.Booktype> FillExchMast(DataTable vDataTable)
        {
            List<Model.Booktype> enumBook = null;
            // An empty table gives an empty list, not null, because ToList always returns a list.
            enumBook = (from DataRow dr in vDataTable.Rows
                        select new Model.Booktype()
                        {
                            // Each text column goes through bllBase.String with the flag true, the
                            // same call used by every text mapping in this class.
                            Code = bllBase.String(dr["EXCHGROUPCODE"], true),
                            GroupCode = bllBase.String(dr["EXCHANGEGROUP"], true),
                            BookType = bllBase.String(dr["BOOKTYPE"], true),
                            CdslBook = bllBase.String(dr["CDSLBOOK"], true),
                            DEMPRINT = bllBase.String(dr["DEMPRINT"], true)

                        }).ToList();
            return enumBook;
        }

        /// <summary>
        /// Maps only the CODE and OPERATION columns; other columns in the table are not read.
        /// </summary>
        public static List<Model.ExchangeMaster> FillgetExchangemasterSC(DataTable vDataTable)
        {
            List<Model.ExchangeMaster> enumStk = null;
            // The finally block is empty, so any exception from a missing column or a conversion
            // passes straight to the caller.
            try
            {
                enumStk = (from DataRow dr in vDataTable.Rows
                           select new Model.ExchangeMaster()
                           {
                               CODE = bllBase.String(dr["CODE"], true),
                               OPERATION = bllBase.String(dr["OPERATION"], true)
                           }).ToList();
            }
            finally
            { }
            return enumStk;

        }



        /// <summary>
        /// Fills the depositor and address properties of the transfer model; the other properties
        /// keep their defaults.
        /// </summary>
        public static List<Model.GetInterSettlementTransfer> FillDepositor(DataTable vDataTable)
        {
            List<Model.GetInterSettlementTransfer> enumStk = null;
            try
            {
                enumStk = (from DataRow dr in vDataTable.Rows
                           select new Model.GetInterSettlementTransfer()
                           {

                               // Column names here are mixed case; DataRow lookup by name falls
                               // back to a case-insensitive match when no exact match is found.
                               DepositoryName = bllBase.String(dr["DepositoryName"], true),
                               CDPCODE = bllBase.String(dr["CDPCODE"], true),
                               CDepository = bllBase.String(dr["CDepository"], true),
                               Address1 = bllBase.String(dr["Address1"], true),
                               Address2 = bllBase.String(dr["Address2"], true),
                               Address3 = bllBase.String(dr["Address3"], true),
                               State = bllBase.String(dr["State"], true),
                               City = bllBase.String(dr["City"], true),
                               PinCode = bllBase.String(dr["PinCode"], true)
                           }).ToList();
            }
            finally
            {

            }
            return enumStk;
        }

        /// <summary>
        /// Maps slip-book rows, reading the slip range and usage counters as 64-bit values through
        /// bllBase.Int64.
        /// </summary>
        public static List<Model.getSlipBookMaster> fillSlipBook(DataTable vDataTable)
        {

            List<Model.getSlipBookMaster> enumDepo = null;

            try
            {

                enumDepo = (from DataRow dr in vDataTable.Rows


                            select new Model.getSlipBookMaster()
                            {

                                // The book type and exchange code are kept as strings beside the
                                // slip book name.
                                CBOOKTYPE = bllBase.String(dr["CBOOKTYPE"], true),
                                CEXCHCODE = bllBase.String(dr["CEXCHCODE"], true),
                                CSLIPBOOK = bllBase.String(dr["CSLIPBOOK"], true),
                                NSTARTSLIPNUMBER = bllBase.Int64(dr["NSTARTSLIPNUMBER"]),
                                NENDSLIPNUMBER = bllBase.Int64(dr["NENDSLIPNUMBER"]),
                                NENTRIESALLOWED = bllBase.Int64(dr["NENTRIESALLOWED"]),
                                NUSED = bllBase.Int64(dr["NUSED"]),
                                NTOTALPAGES = bllBase.Int64(dr["NTOTALPAGES"]),
                                RECORDUPDATE = bllBase.String(dr["RECORDUPDATE"], true),
                                ICPREFIX = bllBase.String(dr["ICPREFIX"], true)

                            }).ToList();
            }
            finally
            {
            }
            return enumDepo;

        }

        /// <summary>
        /// Passes all sixteen filter arguments, in this same order, straight to the DAL method, and
        /// none are checked or changed here.
        /// </summary>
        public Model.clsZipFile GetInterSettlementTransfer(long tnLastserialno, string tcSlipbookxmlfile, string tcDpid, string tcDepository, int tnOptionselected, string tcExchangecode, DateTime tdExecutiondate, int tnEntireserialno, long tnStartserial, long tnEndserial, string tcParentbroker, string tcOperation, int tnReinitialize, int tnClubisin, string tcOrderby, double tnMarketvalue)
        {

            // The DAL call uses the slip-book XML file name, serial range and reinitialize flag as
            // given, so any validation must happen before this call.
            DataSet vTMPDs = new DAL.dalInterSettlementTransfer(currUserobj).GetInterSettlementTransfer(tnLastserialno, tcSlipbookxmlfile, tcDpid, tcDepository, tnOptionselected, tcExchangecode, tdExecutiondate, tnEntireserialno, tnStartserial, tnEndserial, tcParentbroker, tcOperation, tnReinitialize, tnClubisin, tcOrderby, tnMarketvalue);
            // Only the first table is mapped; the result is compressed directly as one list rather
            // than grouped with AddCollection.
            List<Model.GetInterSettlementTransfer> vOrder = FillInterSettlement(vTMPDs.Tables[0]);
            return Compressor.Execute(vOrder);
        }
        /// <summary>
        /// Maps transfer rows into the model's transaction properties, and each listed upper-case
        /// column must be present.
        /// </summary>
        public static List<Model.GetInterSettlementTransfer> FillInterSettlement(DataTable vDataTable)
        {

            List<Model.GetInterSettlementTransfer> enumStk = null;
            try
            {
                enumStk = (from DataRow dr in vDataTable.Rows
                           select new Model.GetInterSettlementTransfer()
                           {
                               // Quantities, VALLAN and SERIAL use bllBase.Int32, while TRFVALLAN
                               // is read as a string even though VALLAN is numeric.
                               Transaction = bllBase.String(dr["TRANSACTION"], true),
                               Subtrans = bllBase.String(dr["SUBTRANS"], true),
                               Givqty = bllBase.Int32(dr["GIVQTY"]),
                               Egroup = bllBase.String(dr["EGROUP"], true),
                               CFROMBOOKTYPE = bllBase.String(dr["CFROMBOOKTYPE"], true),
                               CTOBOOKTYPE = bllBase.String(dr["CTOBOOKTYPE"], true),
                               Vallan = bllBase.Int32(dr["VALLAN"]),
                               Givdepository = bllBase.String(dr["GIVDEPOSITORY"], true),
                               Serial = bllBase.Int32(dr["SERIAL"]),
                               Trfegroup = bllBase.String(dr["TRFEGROUP"], true),
                               Trfvallan = bllBase.String(dr["TRFVALLAN"], true),
                               Isincode = bllBase.String(dr["ISINCODE"], true),
                               Compcode = bllBase.String(dr["COMPCODE"], true),
                               Shortscrip = bllBase.String(dr["SHORTSCRIP"], true),
                               Exchcode = bllBase.String(dr["EXCHCODE"], true),
                               Market1 = bllBase.String(dr["MARKET1"], true),
                               Market2 = bllBase.String(dr["MARKET2"], true),
                               ClientID = bllBase.String(dr["CLIENTID"], true),
                               ICPREFIX = bllBase.String(dr["ICPREFIX"], true)
                           }).ToList();
            }
            finally
            { }

            return enumStk;
        }

        /// <summary>
        /// Writes the transfer report to a text file and returns it zipped; FileName, Depositor and
        /// DPID are forwarded to PrintBody unchanged.
        /// </summary>
        public Model.clsZipFile getInterSettlementDosFile(string Depositor, string DPID, string FileName, DateTime ExecutionDate, string cOutputFileName, int tnNoOfCopies, string ExtraBlankLine, string tcAction)
        {
            // A fresh Ledger is created on each call, so no print settings carry over between
            // requests.
            dosInterSettlementTransfer.Ledger m_PrintString = new dosInterSettlementTransfer.Ledger();
            // All Ledger fields must be set before PrintBody, because PrintBody runs with whatever
            // values are present at that point.
            m_PrintString.tcReportselect = tcAction;
            m_PrintString.tnTotcopies = tnNoOfCopies;
            // The entire-exchange flag is fixed at 0 and the Ledger's financial-year field is left
            // empty; the user's FinancialYear is instead passed to PrintBody as an argument.
            m_PrintString.tnEntireexchange = 0;
            m_PrintString.gcFinancialyear = "";
            // The zip step below reads the file back by this same name, so it must be assigned
            // before PrintBody writes it.
            m_PrintString.tcOutputfile = OutputFileName(cOutputFileName);

            // The last argument is the report title, and it is the only difference between the
            // three print methods.
            m_PrintString.PrintBody(FileName, Depositor, DPID, ExecutionDate, currUserobj.CompanyName, currUserobj.FinancialYear, ExtraBlankLine, "Inter Settlement Transfer");
            // The file is zipped from tcOutputfile, the same path PrintBody was given through the
            // Ledger.
            return ServerZip.fnZipData(m_PrintString.tcOutputfile);
        }

        /// <summary>
        /// Unlike UnPledgeInstruction, this call also passes a market date to the DAL query.
        /// </summary>
        public Model.clsZipFile PledgeInstruction(int tnEntireserial, int tnStartserialno, int tnEndserialno, DateTime tdExecutiondate, DateTime tdMarketdate)
        {
            // The entire-serial flag and the start and end serial numbers are forwarded unchanged
            // to select the range of pledge instructions.
            DataTable tmpDt = new DAL.dalInterSettlementTransfer(currUserobj).PledgeInstruction(tnEntireserial, tnStartserialno, tnEndserialno, tdExecutiondate, tdMarketdate);
            return Compressor.Execute(FillPledgeeInstruction(tmpDt));
        }

        /// <summary>
        /// An instance method, unlike the static Fill methods, and its column list is the same as
        /// FillUnPledgeeInstruction's, so a change to one query's columns needs the same change in
        /// both.
        /// </summary>
        public List<Model.GetInterSettlementTransfer> FillPledgeeInstruction(DataTable dt)
        {
            List<Model.GetInterSettlementTransfer> enumDepo = null;
            enumDepo = (from DataRow dr in dt.Rows
                        select new Model.GetInterSettlementTransfer()
                        {
                            // The pin code and pledge serial number use bllBase.Int32 and the
                            // docket number uses Int64, while quantity, rate and value use
                            // bllBase.Double.
                            CBENDPID = bllBase.String(dr["CBENDPID"], true),
                            CDEPOSITORYNAME = bllBase.String(dr["CDEPOSITORYNAME"], true),
                            CADDRESS1 = bllBase.String(dr["CADDRESS1"], true),
                            CADDRESS2 = bllBase.String(dr["CADDRESS2"], true),
                            CADDRESS3 = bllBase.String(dr["CADDRESS3"], true),
                            CCITY = bllBase.String(dr["CCITY"], true),
                            CSTATE = bllBase.String(dr["CSTATE"], true),
                            NPINCODE = bllBase.Int32(dr["NPINCODE"]),
                            CPLEDGEENAME = bllBase.String(dr["CPLEDGEENAME"], true),
                            CAGREEMENTNO = bllBase.String(dr["CAGREEMENTNO"], true),
                            CBENDPCODE = bllBase.String(dr["CBENDPCODE"], true),
                            CSCRIPCODE = bllBase.String(dr["CSCRIPCODE"], true),
                            CCOMPANYNAME = bllBase.String(dr["CCOMPANYNAME"], true),
                            CISINCODE = bllBase.String(dr["CISINCODE"], true),
                            NPLEDGESERIALNO = bllBase.Int32(dr["NPLEDGESERIALNO"]),
                            CPLEDGEPREFIX = bllBase.String(dr["CPLEDGEPREFIX"], true),
                            CPLEDGEEDPID = bllBase.String(dr["CPLEDGEEDPID"], true),
                            CPLEDGEEDPCODE = bllBase.String(dr["CPLEDGEEDPCODE"], true),
                            NQUANTITY = bllBase.Double(dr["NQUANTITY"]),
                            NDOCKETNUMBER = bllBase.Int64(dr["NDOCKETNUMBER"]),
                            NMARKETRATE = bllBase.Double(dr["NMARKETRATE"]),
                            NMARKETVALUE = bllBase.Double(dr["NMARKETVALUE"])
                        }).ToList();

            return enumDepo;
        }

        /// <summary>
        /// Prints pledgee instructions through the same Ledger steps as getInterSettlementDosFile,
        /// titled "Pledgee Instruction".
        /// </summary>
        public Model.clsZipFile getPledgeeInstructionDosFile(string Depositor, string DPID, string FileName, DateTime ExecutionDate, string cOutputFileName, int tnNoOfCopies, string ExtraBlankLine, string tcAction)
        {
            dosInterSettlementTransfer.Ledger m_PrintString = new dosInterSettlementTransfer.Ledger();
            m_PrintString.tcReportselect = tcAction;
            m_PrintString.tnTotcopies = tnNoOfCopies;
            m_PrintString.tnEntireexchange = 0;
            m_PrintString.gcFinancialyear = "";
            // Any directory in cOutputFileName is dropped, so the file name comes from its last
            // segment or the generated default.
            m_PrintString.tcOutputfile = OutputFileName(cOutputFileName);

            m_PrintString.PrintBody(FileName, Depositor, DPID, ExecutionDate, currUserobj.CompanyName, currUserobj.FinancialYear, ExtraBlankLine, "Pledgee Instruction");
            return ServerZip.fnZipData(m_PrintString.tcOutputfile);
        }

        /// <summary>
        /// Takes no market date, so its DAL query receives only the serial range and the execution
        /// date.
        /// </summary>
        public Model.clsZipFile UnPledgeInstruction(int tnEntireserial, int tnStartserialno, int tnEndserialno, DateTime tdExecutiondate)
        {
            DataTable tmpDt = new DAL.dalInterSettlementTransfer(currUserobj).UnPledgeInstruction(tnEntireserial, tnStartserialno, tnEndserialno, tdExecutiondate);
            return Compressor.Execute(FillUnPledgeeInstruction(tmpDt));
        }

        /// <summary>
        /// Maps the same columns as FillPledgeeInstruction into the same model type, so both
        /// instruction lists share one shape for the client.
        /// </summary>
        public List<Model.GetInterSettlementTransfer> FillUnPledgeeInstruction(DataTable dt)
        {

            List<Model.GetInterSettlementTransfer> enumDepo = null;
            enumDepo = (from DataRow dr in dt.Rows
                        select new Model.GetInterSettlementTransfer()
                        {
                            CBENDPID = bllBase.String(dr["CBENDPID"], true),
                            CDEPOSITORYNAME = bllBase.String(dr["CDEPOSITORYNAME"], true),
                            CADDRESS1 = bllBase.String(dr["CADDRESS1"], true),
                            CADDRESS2 = bllBase.String(dr["CADDRESS2"], true),
                            CADDRESS3 = bllBase.String(dr["CADDRESS3"], true),
                            CCITY = bllBase.String(dr["CCITY"], true),
                            CSTATE = bllBase.String(dr["CSTATE"], true),
                            NPINCODE = bllBase.Int32(dr["NPINCODE"]),
                            CPLEDGEENAME = bllBase.String(dr["CPLEDGEENAME"], true),
                            CAGREEMENTNO = bllBase.String(dr["CAGREEMENTNO"], true),
                            CBENDPCODE = bllBase.String(dr["CBENDPCODE"], true),
                            CSCRIPCODE = bllBase.String(dr["CSCRIPCODE"], true),
                            CCOMPANYNAME = bllBase.String(dr["CCOMPANYNAME"], true),
                            CISINCODE = bllBase.String(dr["CISINCODE"], true),
                            NPLEDGESERIALNO = bllBase.Int32(dr["NPLEDGESERIALNO"]),
                            CPLEDGEPREFIX = bllBase.String(dr["CPLEDGEPREFIX"], true),
                            CPLEDGEEDPID = bllBase.String(dr["CPLEDGEEDPID"], true),
                            CPLEDGEEDPCODE = bllBase.String(dr["CPLEDGEEDPCODE"], true),
                            NQUANTITY = bllBase.Double(dr["NQUANTITY"]),
                            NDOCKETNUMBER = bllBase.Int64(dr["NDOCKETNUMBER"]),
                            NMARKETRATE = bllBase.Double(dr["NMARKETRATE"]),
                            NMARKETVALUE = bllBase.Double(dr["NMARKETVALUE"])
                        }).ToList();

            return enumDepo;
        }

        /// <summary>
        /// Prints unpledge instructions with the shared Ledger steps, titled "UnPledgee
        /// Instruction", and returns the zipped text file.
        /// </summary>
        public Model.clsZipFile getUnPledgeeInstructionDosFile(string Depositor, string DPID, string FileName, DateTime ExecutionDate, string cOutputFileName, int tnNoOfCopies, string ExtraBlankLine, string tcAction)
        {
            dosInterSettlementTransfer.Ledger m_PrintString = new dosInterSettlementTransfer.Ledger();
            m_PrintString.tcReportselect = tcAction;
            m_PrintString.tnTotcopies = tnNoOfCopies;
            m_PrintString.tnEntireexchange = 0;
            m_PrintString.gcFinancialyear = "";
            m_PrintString.tcOutputfile = OutputFileName(cOutputFileName);

            // The company name and financial year come from currUserobj here rather than from the
            // caller's arguments.
            m_PrintString.PrintBody(FileName, Depositor, DPID, ExecutionDate, currUserobj.CompanyName, currUserobj.FinancialYear, ExtraBlankLine, "UnPledgee Instruction");
            return ServerZip.fnZipData(m_PrintString.tcOutputfile);
        }

    }
}
