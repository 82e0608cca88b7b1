/*
 * Builds one MIS dashboard result for a transaction date. The selection code picks which query
 * runs, and the returned DataTable is mapped row by row into typed lists by the static Get*
 * mappers. The raw table is also written out as XML, and every list is then packed into one zipped
 * container. Most selections go through dalMISDash.getCallMethod, while the cheque-dishonour
 * selection uses its own DAL and BLL. The mappers keep no state and depend only on the column
 * names of the table they get. The instance holds only the current user, which it hands to every
 * data-access object it creates.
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
    /// Business-layer entry point for the MIS dashboard; an instance carries no state beyond the
    /// user it was built with.
    /// </summary>
    public class bllMISDash
    {
        #region "Class Variable Declarations"
        /// <summary>
        /// User context captured at construction and passed to each dalMISDash, dalChequesDishonour
        /// and bllChequeDishonour created in this class.
        /// </summary>
        private modUser CurrUserObj { get; set; }
        #endregion

        #region Constructor

        /// <summary>
        /// Stores the user as given, with no null check; a null user is passed on unchanged to the
        /// data-access objects.
        /// </summary>
        public bllMISDash(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        #endregion Constructor
        /// <summary>
        /// Runs the query matching lcSelection for tdTransactiondate and returns all 34 result
        /// lists zipped in one fixed order. Only the list tied to the chosen case is filled (two
        /// for MASTER_SELECTION). Every other list stays empty but is still packed, so the caller
        /// gets the same shape for every selection. Selection codes are matched case-sensitively by
        /// the switch, and an unknown code runs no query.
        /// </summary>
        public clsZipFile fnMISDash(DateTime tdTransactiondate, string lcSelection)
        {
            // Starts as an empty table so the XML export after the switch still gets a table when
            // the default branch runs; each case replaces it with the table it queried.
            DataTable Gcarto = new DataTable();
            // One list per output slot, each created empty up front because all of them are passed
            // to the compressor whatever case runs. Several cases share a mapper but each writes
            // its own list: PS03 fills ctran and DPSTAT fills ctran2, though both use GetPS03.
            List<modMISDashTrans> tran = new List<modMISDashTrans>();
            List<modCommClass> ctran = new List<modCommClass>();
            List<modCommClass> ctran1 = new List<modCommClass>();
            List<modCommClass> ctran2 = new List<modCommClass>();
            List<modCommClass> ctran3 = new List<modCommClass>();
            List<modMISDashBillProc> biltran = new List<modMISDashBillProc>();
            List<modCommClass> ctran4 = new List<modCommClass>();
            List<modCommClass> ctran5 = new List<modCommClass>();
            List<modCommClass> ctran6 = new List<modCommClass>();
            List<modCommClass> ctran7 = new List<modCommClass>();
            List<modCommClass> ctran8 = new List<modCommClass>();
            List<modCommClass> ctran9 = new List<modCommClass>();
            List<modCommClass> ctran10 = new List<modCommClass>();
            List<modCommClass> ctran11 = new List<modCommClass>();
            List<modCommClass> ctran12 = new List<modCommClass>();
            List<modCommClass> ctran13 = new List<modCommClass>();
            List<modCommClass> ctran14 = new List<modCommClass>();
            List<modCommClass> ctran15 = new List<modCommClass>();
            List<modCommClass> ctran16 = new List<modCommClass>();
            List<modCommClass> ctran17 = new List<modCommClass>();
            List<modCommClass> ctran18 = new List<modCommClass>();
            List<modCommClass> ctran19 = new List<modCommClass>();
            List<modCommClass> ctran20 = new List<modCommClass>();
            List<modCommClass> ctran21 = new List<modCommClass>();
            List<modCommClass> ctran22 = new List<modCommClass>();
            List<modCommClass> ctran23 = new List<modCommClass>();
            // The only slot of another element type; its rows are mapped by bllChequeDishonour
            // rather than by a mapper in this class.
            List<ChequesDishonourSC> ctran24 = new List<ChequesDishonourSC>();
            List<modCommClass> ctran25 = new List<modCommClass>();
            List<modCommClass> ctran26 = new List<modCommClass>();
            List<modCommClass> ctran27 = new List<modCommClass>();
            List<modCommClass> ctran28 = new List<modCommClass>();
            List<modCommClass> ctran29 = new List<modCommClass>();
            List<modCommClass> ctran30 = new List<modCommClass>();
            List<modCommClass> ctran31 = new List<modCommClass>();
            // One DAL instance serves every case, including both calls made for MASTER_SELECTION.
            dalMISDash _dalMISdash = new dalMISDash(this.CurrUserObj);
            // Logs the requested selection before any query runs, so the log shows it even if the
            // query or mapping later throws.
            bllBase.WriteLog("lcSelection : " + lcSelection, "AldeRia.BLL", "fnMISDash", true, true);
            // Each case passes the selection code itself to getCallMethod, so the same string also
            // picks the query on the DAL side. Adding a case means choosing both a mapper and an
            // output slot here, and the DAL must know the code.
            switch (lcSelection)
            {
                case "TRAN":
                    Gcarto = _dalMISdash.getCallMethod(tdTransactiondate, lcSelection);
                    tran = GetTran(Gcarto);
                    break;

                // PS03 and the ten other cases mapped by GetPS03 all go through the same column
                // list, so each of those queries is read as the PS03 layout.
                case "PS03":
                    Gcarto = _dalMISdash.getCallMethod(tdTransactiondate, lcSelection);
                    ctran = GetPS03(Gcarto);
                    break;

                case "UNPLEDGE":
                    Gcarto = _dalMISdash.getCallMethod(tdTransactiondate, lcSelection);
                    ctran1 = GetUnPledge(Gcarto);
                    break;

                case "DPSTAT":
                    Gcarto = _dalMISdash.getCallMethod(tdTransactiondate, lcSelection);
                    ctran2 = GetPS03(Gcarto);
                    break;

                case "BILLPROC":
                    Gcarto = _dalMISdash.getCallMethod(tdTransactiondate, lcSelection);
                    biltran = GetBillProc(Gcarto);
                    break;

                case "CNCLPL":
                    Gcarto = _dalMISdash.getCallMethod(tdTransactiondate, lcSelection);
                    ctran3 = GetPS03(Gcarto);
                    break;

                case "NPLTRADE":
                    Gcarto = _dalMISdash.getCallMethod(tdTransactiondate, lcSelection);
                    ctran4 = GetPS03(Gcarto);
                    break;

                // Slot numbers do not follow case order: CONTRACTF fills ctran6 while SESS2016CON
                // fills ctran5, and the packing order below puts ctran5 before ctran6.
                case "CONTRACTF":
                    Gcarto = _dalMISdash.getCallMethod(tdTransactiondate, lcSelection);
                    ctran6 = GetContract(Gcarto);
                    break;

                case "SESS2016CON":
                    Gcarto = _dalMISdash.getCallMethod(tdTransactiondate, lcSelection);
                    ctran5 = GetContract(Gcarto);
                    break;

                case "CURRAT":
                    Gcarto = _dalMISdash.getCallMethod(tdTransactiondate, lcSelection);
                    ctran7 = GetPS03(Gcarto);
                    break;

                case "STAMP_TRNS":
                    Gcarto = _dalMISdash.getCallMethod(tdTransactiondate, lcSelection);
                    ctran8 = GetPS03(Gcarto);
                    break;

                case "INSTLMT":
                    Gcarto = _dalMISdash.getCallMethod(tdTransactiondate, lcSelection);
                    ctran9 = GetPS03(Gcarto);
                    break;

                case "STAMPDIFF_SELECTION":
                    Gcarto = _dalMISdash.getCallMethod(tdTransactiondate, lcSelection);
                    ctran10 = GetStampDiff(Gcarto);
                    break;

                // Makes two queries. The summary result goes into ctran11 and the
                // MASTER_DETAIL_SELECTION result into ctran31, both mapped by GetMaster. Because
                // Gcarto is overwritten by the second call, only the detail table reaches the XML
                // export.
                case "MASTER_SELECTION":
                    Gcarto = _dalMISdash.getCallMethod(tdTransactiondate, lcSelection);
                    ctran11 = GetMaster(Gcarto);
                    Gcarto = _dalMISdash.getCallMethod(tdTransactiondate, "MASTER_DETAIL_SELECTION");
                    ctran31 = GetMaster(Gcarto);
                    break;

                case "PS03_SELECTION_A":
                    Gcarto = _dalMISdash.getCallMethod(tdTransactiondate, lcSelection);
                    ctran12 = GetPS03(Gcarto);
                    break;

                case "PS03_SELECTION_B":
                    Gcarto = _dalMISdash.getCallMethod(tdTransactiondate, lcSelection);
                    ctran13 = GetPS03(Gcarto);
                    break;

                case "CLNTSTATUS":
                    Gcarto = _dalMISdash.getCallMethod(tdTransactiondate, lcSelection);
                    ctran14 = GetContract(Gcarto);
                    break;

                case "INST_SELECTION":
                    Gcarto = _dalMISdash.getCallMethod(tdTransactiondate, lcSelection);
                    ctran15 = GetInst(Gcarto);
                    break;

                // Maps through GetSTTDiff, which reads the NTAXVAL, NFILVAL and NDIFVAL columns
                // into D1 to D3.
                case "STTRNDIFF":
                    Gcarto = _dalMISdash.getCallMethod(tdTransactiondate, lcSelection);

                    ctran16 = GetSTTDiff(Gcarto);
                    break;

                // LOGIN and PLEDGE_SESS_VIHI both use GetLogical, filling ctran17 and ctran20
                // respectively.
                case "LOGIN":
                    Gcarto = _dalMISdash.getCallMethod(tdTransactiondate, lcSelection);
                    ctran17 = GetLogical(Gcarto);
                    break;

                case "REPORT":
                    Gcarto = _dalMISdash.getCallMethod(tdTransactiondate, lcSelection);
                    ctran18 = GetReport(Gcarto);
                    break;

                case "OBLI":
                    Gcarto = _dalMISdash.getCallMethod(tdTransactiondate, lcSelection);
                    ctran19 = GetPS03(Gcarto);
                    break;

                case "PLEDGE_SESS_VIHI":
                    Gcarto = _dalMISdash.getCallMethod(tdTransactiondate, lcSelection);
                    ctran20 = GetLogical(Gcarto);
                    break;

                case "PAYREC_DETAILS":
                    Gcarto = _dalMISdash.getCallMethod(tdTransactiondate, lcSelection);
                    ctran21 = GetPS03(Gcarto);
                    break;

                case "EARLY_BID":
                    Gcarto = _dalMISdash.getCallMethod(tdTransactiondate, lcSelection);
                    ctran22 = GetEarly(Gcarto);
                    break;

                case "OBLI_TALLY":
                    Gcarto = _dalMISdash.getCallMethod(tdTransactiondate, lcSelection);
                    ctran23 = GetObliTaly(Gcarto);
                    break;

                // Uses the cheque-dishonour DAL instead of dalMISDash. The transaction date is
                // passed as both range ends, so a single day is requested, followed by an empty
                // string and false.
                case "CHQ_DIS_DET":
                    Gcarto = new dalChequesDishonour(this.CurrUserObj).GetChequeDishonourDet(tdTransactiondate, tdTransactiondate, string.Empty, false);
                    // Maps only when a table came back with rows; otherwise ctran24 stays empty.
                    // Gcarto still holds whatever the DAL returned and is exported as it is below.
                    if (Gcarto != null && Gcarto.Rows.Count > 0)
                        ctran24 = new bllChequeDishonour(this.CurrUserObj).GetListChequesDishon(Gcarto);
                    break;

                case "PAY_RECE_DET_EXC":
                    Gcarto = _dalMISdash.getCallMethod(tdTransactiondate, lcSelection);
                    ctran25 = GetPayRele(Gcarto);
                    break;

                // The three PAY_RECE_DET_MON, CSD and NSDL cases share GetTop100RePy, filling
                // ctran26, ctran27 and ctran28.
                case "PAY_RECE_DET_MON":
                    Gcarto = _dalMISdash.getCallMethod(tdTransactiondate, lcSelection);
                    ctran26 = GetTop100RePy(Gcarto);
                    break;

                case "PAY_RECE_DET_CSD":
                    Gcarto = _dalMISdash.getCallMethod(tdTransactiondate, lcSelection);
                    ctran27 = GetTop100RePy(Gcarto);
                    break;

                case "PAY_RECE_DET_NSDL":
                    Gcarto = _dalMISdash.getCallMethod(tdTransactiondate, lcSelection);
                    ctran28 = GetTop100RePy(Gcarto);
                    break;

                case "GET_CLIENTOP":
                    Gcarto = _dalMISdash.getCallMethod(tdTransactiondate, lcSelection);
                    ctran29 = GetClientOp(Gcarto);
                    break;

                case "GET_CLDOR":
                    Gcarto = _dalMISdash.getCallMethod(tdTransactiondate, lcSelection);
                    ctran30 = GetClDor(Gcarto);
                    break;

                // Unknown selections skip every query, leaving Gcarto as the empty table created
                // at the top, so the result is 34 empty lists.
                default:
                    break;
            }

            // Writes the last queried table out as XML. A fresh GUID in each name keeps repeated
            // runs of one selection apart, for example MISDASH_TRAN_ followed by a new GUID each
            // call.
            XmlFileWriter.DataTableToXml(Gcarto, @"MISDASH_" + lcSelection + "_" + Guid.NewGuid().ToString(), false);


            // This empty list is replaced straight away by the AddCollection result.
            List<ListContainer> gclstZipFileContainer = new List<ListContainer>();
            // The argument order fixes each list's position in the output: tran, ctran, ctran1,
            // ctran2, biltran, then ctran3 through ctran31. Reordering these arguments or
            // inserting one in the middle shifts the position of every list after it; empty lists
            // are converted and included too.
            gclstZipFileContainer = Compressor.AddCollection(Compressor.ExeByte(tran, ""),
           Compressor.ExeByte(ctran, ""),
           Compressor.ExeByte(ctran1, ""),
           Compressor.ExeByte(ctran2, ""),
           Compressor.ExeByte(biltran, ""),
           Compressor.ExeByte(ctran3, ""),
           Compressor.ExeByte(ctran4, ""),
           Compressor.ExeByte(ctran5, ""),
           Compressor.ExeByte(ctran6, ""),
           Compressor.ExeByte(ctran7, ""),
           Compressor.ExeByte(ctran8, ""),
            Compressor.ExeByte(ctran9, ""),
             Compressor.ExeByte(ctran10, ""),
             Compressor.ExeByte(ctran11, ""),
             Compressor.ExeByte(ctran12, ""),
             Compressor.ExeByte(ctran13, ""),
            Compressor.ExeByte(ctran14, ""),
            Compressor.ExeByte(ctran15, ""),
            Compressor.ExeByte(ctran16, ""),
            Compressor.ExeByte(ctran17, ""),
            Compressor.ExeByte(ctran18, ""),
            Compressor.ExeByte(ctran19, ""),
            Compressor.ExeByte(ctran20, ""),
             Compressor.ExeByte(ctran21, ""),
             Compressor.ExeByte(ctran22, ""),
            Compressor.ExeByte(ctran23, ""),
            Compressor.ExeByte(ctran24, ""),
            Compressor.ExeByte(ctran25, ""),
            Compressor.ExeByte(ctran26, ""),
            Compressor.ExeByte(ctran27, ""),
            Compressor.ExeByte(ctran28, ""),
            Compressor.ExeByte(ctran29, ""),
            Compressor.ExeByte(ctran30, ""),
            Compressor.ExeByte(ctran31, ""));

            // Packs the converted lists into the returned clsZipFile, so the caller receives one
            // object whatever selection ran.
            return Compressor.Execute(gclstZipFileContainer, true);

        }

        /// <summary>
        /// Forwards the report-generation counters unchanged to a new dalMISDash and returns its
        /// integer result. No check is made here, for example that the success and failure counts
        /// add up to the total.
        /// </summary>
        public int UpdateReportgenstats(Boolean tlFirsttime, string tcUser, DateTime tdTransactiondt, long tnTotalrecords, long tnSucessrecords, long tnFailurerecords, int tnSequencenumber, string tcReporttype)
        {
            return new dalMISDash(CurrUserObj).UpdateReportgenstats(tlFirsttime, tcUser, tdTransactiondt, tnTotalrecords, tnSucessrecords, tnFailurerecords, tnSequencenumber, tcReporttype);
        }

        /// <summary>
        /// return ListContainer as List by getting values from DataTable 
        /// </summary>
        /// <param name="vDatatable">DataTable</param>/// <returns>list Context</returns>
        public static List<modMISDashTrans> GetTran(DataTable vDatatable)
        {

            // The same pattern is used by every mapper in this class: project the rows with
            // BLLConverter by column name, then materialise the result with ToList.
            List<modMISDashTrans> lstMISDashTrans = null;
            try
            {
                // A null table throws NullReferenceException here; a table with no rows yields an
                // empty list.
                var rows = vDatatable.Rows.Cast<DataRow>();


                // Each TRAN row becomes one modMISDashTrans. Trade counts and turnovers are read
                // as doubles, duplicate records as a 64-bit integer, and the trade and insert
                // times are kept as strings.
                lstMISDashTrans = rows.Select(r => new modMISDashTrans
                {
                    CEXCHCODE = BLLConverter.GetString(r, "CEXCHCODE"),
                    NBUYTRADES = BLLConverter.GetDouble(r, "NBUYTRADES"),
                    NSELLTRADES = BLLConverter.GetDouble(r, "NSELLTRADES"),
                    NTOTALTRADES = BLLConverter.GetDouble(r, "NTOTALTRADES"),
                    NBUYTURNOVER = BLLConverter.GetDouble(r, "NBUYTURNOVER"),
                    NSELLTURNOVER = BLLConverter.GetDouble(r, "NSELLTURNOVER"),
                    NGROSSTURNOVER = BLLConverter.GetDouble(r, "NGROSSTURNOVER"),
                    NPREMBUYTURNOVER = BLLConverter.GetDouble(r, "NPREMBUYTURNOVER"),
                    NPREMSELLTURNOVER = BLLConverter.GetDouble(r, "NPREMSELLTURNOVER"),
                    NPREMGROSSTURNOVER = BLLConverter.GetDouble(r, "NPREMGROSSTURNOVER"),
                    CTRADETIME = BLLConverter.GetString(r, "CTRADETIME"),
                    DINSERTDATETIME = BLLConverter.GetString(r, "DINSERTDATETIME"),
                    NFAILURERECORDS = BLLConverter.GetDouble(r, "NFAILURERECORDS"),
                    nDuplicaterecords = BLLConverter.GetInt64(r, "nDuplicaterecords")
                }).ToList();

                return lstMISDashTrans;
            }
            finally
            {
                // Clears only the local variable. The return value was already evaluated when
                // finally runs, so the caller still gets the full list.
                lstMISDashTrans = null;
            }

        }

        /// <summary>
        /// return ListContainer as List by getting values from DataTable 
        /// </summary>
        /// <param name="vDatatable">DataTable</param>/// <returns>list Context</returns>
        public static List<modMISDashBillProc> GetBillProc(DataTable vDatatable)
        {

            List<modMISDashBillProc> lstMISDashBillProc = null;
            try
            {
                var rows = vDatatable.Rows.Cast<DataRow>();


                // Maps BILLPROC rows; NSETTLEMENT is the only numeric column, and the start and
                // end times stay as strings.
                lstMISDashBillProc = rows.Select(r => new modMISDashBillProc
                {
                    CEXCHCODE = BLLConverter.GetString(r, "CEXCHCODE"),
                    CBOOKTYPECODE = BLLConverter.GetString(r, "CBOOKTYPECODE"),
                    CBOOKTYPE = BLLConverter.GetString(r, "CBOOKTYPE"),
                    NSETTLEMENT = BLLConverter.GetInt64(r, "NSETTLEMENT"),
                    COPERATOR = BLLConverter.GetString(r, "COPERATOR"),
                    CMENUNAME = BLLConverter.GetString(r, "CMENUNAME"),
                    CSTARTTIME = BLLConverter.GetString(r, "CSTARTTIME"),
                    CENDTIME = BLLConverter.GetString(r, "CENDTIME")
                }).ToList();

                return lstMISDashBillProc;
            }
            finally
            {
                lstMISDashBillProc = null;
            }

        }

        /// <summary>
        /// return ListContainer as List by getting values from DataTable 
        /// </summary>
        /// <param name="vDatatable">DataTable</param>/// <returns>list Context</returns>
        public static List<modCommClass> GetSTTDiff(DataTable vDatatable)
        {
            List<modCommClass> lstModCommClass = null;
            try
            {
                var rows = vDatatable.Rows.Cast<DataRow>();

                // modCommClass has generic slots, so each mapper alone decides what S1, D1 and the
                // rest mean. Here S1 and S2 are exchange code and trade date, I64_1 is the serial
                // number, and D1 to D3 are the tax, filed and difference values. A reader of a
                // list must know which mapper built it.
                lstModCommClass = rows.Select(r => new modCommClass
                {
                    S1 = BLLConverter.GetString(r, "CEXCHCODE"),
                    S2 = BLLConverter.GetString(r, "CTRADEDATE"),
                    I64_1 = BLLConverter.GetInt64(r, "NSERIALNO"),
                    D1 = BLLConverter.GetDouble(r, "NTAXVAL"),
                    D2 = BLLConverter.GetDouble(r, "NFILVAL"),
                    D3 = BLLConverter.GetDouble(r, "NDIFVAL")
                }).ToList();

                return lstModCommClass;
            }
            finally
            {
                lstModCommClass = null;
            }
        }

        /// <summary>
        /// return ListContainer as List by getting values from DataTable 
        /// </summary>
        /// <param name="vDatatable">DataTable</param>/// <returns>list Context</returns>
        public static List<modCommClass> GetClientOp(DataTable vDatatable)
        {
            List<modCommClass> lstModCommClass = null;
            try
            {
                var rows = vDatatable.Rows.Cast<DataRow>();

                // Used by GET_CLIENTOP: client type and status remarks as strings, and the count
                // as a 64-bit integer in I64_1.
                lstModCommClass = rows.Select(r => new modCommClass
                {
                    S1 = BLLConverter.GetString(r, "CLTYPE"),
                    S2 = BLLConverter.GetString(r, "CSTATUSREMARKS"),
                    I64_1 = BLLConverter.GetInt64(r, "NCOUNT")
                }).ToList();

                return lstModCommClass;
            }
            finally
            {
                lstModCommClass = null;
            }
        }

        /// <summary>
        /// return ListContainer as List by getting values from DataTable 
        /// </summary>
        /// <param name="vDatatable">DataTable</param>/// <returns>list Context</returns>
        public static List<modCommClass> GetClDor(DataTable vDatatable)
        {
            List<modCommClass> lstModCommClass = null;
            try
            {
                var rows = vDatatable.Rows.Cast<DataRow>();

                // Used by GET_CLDOR: three text columns in S1 to S3, four date columns in DT1 to
                // DT4, and one integer in I1. The last three columns are read under their CLDOR_
                // names.
                lstModCommClass = rows.Select(r => new modCommClass
                {
                    S1 = BLLConverter.GetString(r, "CTRADETYPE"),
                    S2 = BLLConverter.GetString(r, "CRESULT"),
                    S3 = BLLConverter.GetString(r, "CLTYPE"),
                    DT1 = BLLConverter.GetDateTime(r, "DPOSTDATE"),
                    DT2 = BLLConverter.GetDateTime(r, "DCREATEDT"),
                    DT3 = BLLConverter.GetDateTime(r, "CLDOR_DT3"),
                    DT4 = BLLConverter.GetDateTime(r, "CLDOR_DT4"),
                    I1 = BLLConverter.GetInt32(r, "CLDOR_I1")
                }).ToList();

                return lstModCommClass;
            }
            finally
            {
                lstModCommClass = null;
            }
        }

        /// <summary>
        /// return ListContainer as List by getting values from DataTable 
        /// </summary>
        /// <param name="vDatatable">DataTable</param>/// <returns>list Context</returns>
        public static List<modCommClass> GetTop100RePy(DataTable vDatatable)
        {
            List<modCommClass> lstModCommClass = null;
            try
            {
                var rows = vDatatable.Rows.Cast<DataRow>();

                // Three text columns and the amount in D1; the same layout serves all three
                // PAY_RECE_DET_MON, CSD and NSDL selections.
                lstModCommClass = rows.Select(r => new modCommClass
                {
                    S1 = BLLConverter.GetString(r, "CTRADETYPE"),
                    S2 = BLLConverter.GetString(r, "CTOP100CODE"),
                    S3 = BLLConverter.GetString(r, "CLTYPE"),
                    D1 = BLLConverter.GetDouble(r, "NAMT")
                }).ToList();

                return lstModCommClass;
            }
            finally
            {
                lstModCommClass = null;
            }
        }

        /// <summary>
        /// return ListContainer as List by getting values from DataTable 
        /// </summary>
        /// <param name="vDatatable">DataTable</param>/// <returns>list Context</returns>
        public static List<modCommClass> GetEarly(DataTable vDatatable)
        {
            List<modCommClass> lstModCommClass = null;
            try
            {
                var rows = vDatatable.Rows.Cast<DataRow>();

                // Shares the exchange code, trade date and serial number layout in S1, S2 and
                // I64_1 with GetSTTDiff, GetObliTaly, GetInst, GetStampDiff and GetContract. The
                // pledge quantity and open trade figures go into D1 to D3.
                lstModCommClass = rows.Select(r => new modCommClass
                {
                    S1 = BLLConverter.GetString(r, "CEXCHCODE"),
                    S2 = BLLConverter.GetString(r, "CTRADEDATE"),
                    I64_1 = BLLConverter.GetInt64(r, "NSERIALNO"),
                    D1 = BLLConverter.GetDouble(r, "NPLEDGEQTY"),
                    D2 = BLLConverter.GetDouble(r, "NOPENTRADES"),
                    D3 = BLLConverter.GetDouble(r, "NOPENVALUE")
                }).ToList();

                return lstModCommClass;
            }
            finally
            {
                lstModCommClass = null;
            }
        }

        /// <summary>
        /// return ListContainer as List by getting values from DataTable 
        /// </summary>
        /// <param name="vDatatable">DataTable</param>/// <returns>list Context</returns>
        public static List<modCommClass> GetObliTaly(DataTable vDatatable)
        {
            List<modCommClass> lstModCommClass = null;
            try
            {
                var rows = vDatatable.Rows.Cast<DataRow>();

                // Same leading layout as GetEarly, with four value columns in D1 to D4: buy, sell,
                // trade and net.
                lstModCommClass = rows.Select(r => new modCommClass
                {
                    S1 = BLLConverter.GetString(r, "CEXCHCODE"),
                    S2 = BLLConverter.GetString(r, "CTRADEDATE"),
                    I64_1 = BLLConverter.GetInt64(r, "NSERIALNO"),
                    D1 = BLLConverter.GetDouble(r, "NBUYVALUE"),
                    D2 = BLLConverter.GetDouble(r, "NSELLVALUE"),
                    D3 = BLLConverter.GetDouble(r, "NTRADEVALUE"),
                    D4 = BLLConverter.GetDouble(r, "NNETVALUE")
                }).ToList();


                return lstModCommClass;
            }
            finally
            {
                lstModCommClass = null;
            }
        }

        /// <summary>
        /// return ListContainer as List by getting values from DataTable 
        /// </summary>
        /// <param name="vDatatable">DataTable</param>/// <returns>list Context</returns>
        public static List<modCommClass> GetInst(DataTable vDatatable)
        {
            List<modCommClass> lstModCommClass = null;
            try
            {
                var rows = vDatatable.Rows.Cast<DataRow>();

                // Same leading layout as GetEarly, with three integer columns in I1 to I3 read
                // through GetInt32.
                lstModCommClass = rows.Select(r => new modCommClass
                {
                    S1 = BLLConverter.GetString(r, "CEXCHCODE"),
                    S2 = BLLConverter.GetString(r, "CTRADEDATE"),
                    I64_1 = BLLConverter.GetInt64(r, "NSERIALNO"),
                    I1 = BLLConverter.GetInt32(r, "NODRDNO"),
                    I2 = BLLConverter.GetInt32(r, "NSTPPRATE"),
                    I3 = BLLConverter.GetInt32(r, "NFREQ")
                }).ToList();


                return lstModCommClass;
            }
            finally
            {
                lstModCommClass = null;
            }
        }

        /// <summary>
        /// return ListContainer as List by getting values from DataTable 
        /// </summary>
        /// <param name="vDatatable">DataTable</param>/// <returns>list Context</returns>
        public static List<modCommClass> GetStampDiff(DataTable vDatatable)
        {
            List<modCommClass> lstModCommClass = null;
            try
            {
                var rows = vDatatable.Rows.Cast<DataRow>();

                // Same leading layout as GetEarly; D1 to D3 carry the exchange stamp, the
                // calculated stamp and their difference as read from the table.
                lstModCommClass = rows.Select(r => new modCommClass
                {
                    S1 = BLLConverter.GetString(r, "CEXCHCODE"),
                    S2 = BLLConverter.GetString(r, "CTRADEDATE"),
                    I64_1 = BLLConverter.GetInt64(r, "NSERIALNO"),
                    D1 = BLLConverter.GetDouble(r, "NTSTEXCH"),
                    D2 = BLLConverter.GetDouble(r, "NCALCSTAMP"),
                    D3 = BLLConverter.GetDouble(r, "NSTAMPDIFF")
                }).ToList();

                return lstModCommClass;
            }
            finally
            {
                lstModCommClass = null;
            }
        }

        /// <summary>
        /// return ListContainer as List by getting values from DataTable 
        /// </summary>
        /// <param name="vDatatable">DataTable</param>/// <returns>list Context</returns>
        public static List<modCommClass> GetUnPledge(DataTable vDatatable)
        {
            List<modCommClass> lstModCommClass = null;
            try
            {
                var rows = vDatatable.Rows.Cast<DataRow>();

                // Unlike most mappers, S2 here holds CEXCHBRK rather than a trade date. S3 to S6
                // use the same client-type, subtype, CRCPY and beneficiary-account columns as
                // GetPS03.
                lstModCommClass = rows.Select(r => new modCommClass
                {
                    S1 = BLLConverter.GetString(r, "CEXCHCODE"),
                    S2 = BLLConverter.GetString(r, "CEXCHBRK"),
                    I1 = BLLConverter.GetInt32(r, "UNPLEDGE_I1"),
                    I2 = BLLConverter.GetInt32(r, "NTODERNO"),
                    I3 = BLLConverter.GetInt32(r, "NCLIENTOPTOOL"),
                    S3 = BLLConverter.GetString(r, "CCLTYPE"),
                    S4 = BLLConverter.GetString(r, "CSUBTYPE"),
                    S5 = BLLConverter.GetString(r, "CRCPY"),
                    S6 = BLLConverter.GetString(r, "CBENACC")
                }).ToList();

                return lstModCommClass;
            }
            finally
            {
                lstModCommClass = null;
            }
        }

        /// <summary>
        /// return ListContainer as List by getting values from DataTable 
        /// </summary>
        /// <param name="vDatatable">DataTable</param>/// <returns>list Context</returns>
        public static List<modCommClass> GetContract(DataTable vDatatable)
        {
            List<modCommClass> lstModCommClass = null;
            try
            {
                var rows = vDatatable.Rows.Cast<DataRow>();

                // Serves CONTRACTF, SESS2016CON and CLNTSTATUS, so all three queries are read
                // through this column set. Counters go into I1 to I4, the CSV name into S3, and
                // one double into D1.
                lstModCommClass = rows.Select(r => new modCommClass
                {
                    S1 = BLLConverter.GetString(r, "CEXCHCODE"),
                    S2 = BLLConverter.GetString(r, "CTRADEDATE"),
                    I64_1 = BLLConverter.GetInt64(r, "NSERIALNO"),
                    I1 = BLLConverter.GetInt32(r, "NLBUYCTR"),
                    I2 = BLLConverter.GetInt32(r, "NLBUYCONFCTR"),
                    I3 = BLLConverter.GetInt32(r, "NLSELLCTR"),
                    S3 = BLLConverter.GetString(r, "CCSVNAME"),
                    D1 = BLLConverter.GetDouble(r, "CONTRACT_D1"),
                    I4 = BLLConverter.GetInt32(r, "CONTRACT_I4")
                }).ToList();

                return lstModCommClass;
            }
            finally
            {
                lstModCommClass = null;
            }
        }

        /// <summary>
        /// return ListContainer as List by getting values from DataTable 
        /// </summary>
        /// <param name="vDatatable">DataTable</param>/// <returns>list Context</returns>
        public static List<modCommClass> GetPS03(DataTable vDatatable)
        {
            List<modCommClass> lstModCommClass = null;
            try
            {
                var rows = vDatatable.Rows.Cast<DataRow>();

                // The widest mapper, reading 16 columns and used by eleven selections. NSERIALNO
                // is read through GetInt32 and widened into the 64-bit I64_1 slot. Account and
                // broker go into S7 and S8, and NTIMESTAMP into L1.
                lstModCommClass = rows.Select(r => new modCommClass
                {
                    S1 = BLLConverter.GetString(r, "CEXCHCODE"),
                    S2 = BLLConverter.GetString(r, "CTRADEDATE"),
                    I64_1 = BLLConverter.GetInt32(r, "NSERIALNO"),
                    DT1 = BLLConverter.GetDateTime(r, "TRANSDATE"),
                    S7 = BLLConverter.GetString(r, "CACC"),
                    S8 = BLLConverter.GetString(r, "CEXCHBRK"),
                    I1 = BLLConverter.GetInt32(r, "NTODERNO"),
                    I2 = BLLConverter.GetInt32(r, "NTTRANSLIPNO"),
                    I3 = BLLConverter.GetInt32(r, "NTRANNO"),
                    DT2 = BLLConverter.GetDateTime(r, "INSERTDATETIME"),
                    S3 = BLLConverter.GetString(r, "CCLTYPE"),
                    S4 = BLLConverter.GetString(r, "CSUBTYPE"),
                    S5 = BLLConverter.GetString(r, "CRCPY"),
                    S6 = BLLConverter.GetString(r, "CBENACC"),
                    L1 = BLLConverter.GetInt64(r, "NTIMESTAMP"),
                    D1 = BLLConverter.GetDouble(r, "NAMT"),
                }).ToList();

                return lstModCommClass;
            }
            finally
            {
                lstModCommClass = null;
            }
        }

        public static List<modCommClass> GetPayRele(DataTable vDatatable)
        {
            List<modCommClass> lstModCommClass = null;
            try
            {
                var rows = vDatatable.Rows.Cast<DataRow>();

                // Used by PAY_RECE_DET_EXC. S2 is not assigned, so it keeps whatever modCommClass
                // sets it to initially. The count goes into L1 rather than I64_1, and payin,
                // payout and pledge amounts fill D2 to D4.
                lstModCommClass = rows.Select(r => new modCommClass
                {
                    S1 = BLLConverter.GetString(r, "CTRADETYPE"),
                    S3 = BLLConverter.GetString(r, "CLTYPE"),
                    S4 = BLLConverter.GetString(r, "CSTATUSREMARKS"),
                    L1 = BLLConverter.GetInt64(r, "NCOUNT"),
                    I4 = BLLConverter.GetInt32(r, "NCLIENTOPTOOL"),
                    I1 = BLLConverter.GetInt32(r, "NDOWNTIME"),
                    I2 = BLLConverter.GetInt32(r, "NPGTIME"),
                    I3 = BLLConverter.GetInt32(r, "NUPTIME"),
                    S8 = BLLConverter.GetString(r, "CSCHEDULE"),
                    D1 = BLLConverter.GetDouble(r, "NAVERAGETIME"),
                    D2 = BLLConverter.GetDouble(r, "NPAYIN"),
                    D3 = BLLConverter.GetDouble(r, "NPAYOUT"),
                    D4 = BLLConverter.GetDouble(r, "NPLEDGE")
                }).ToList();

                return lstModCommClass;
            }
            finally
            {
                lstModCommClass = null;
            }
        }


        /// <summary>
        /// return ListContainer as List by getting values from DataTable 
        /// </summary>
        /// <param name="vDatatable">DataTable</param>/// <returns>list Context</returns>
        public static List<modCommClass> GetLogical(DataTable vDatatable)
        {
            List<modCommClass> lstModCommClass = null;
            try
            {
                var rows = vDatatable.Rows.Cast<DataRow>();

                // Used by LOGIN and PLEDGE_SESS_VIHI; the login date stays a string in S1. I4, I3
                // and S8 hold the same NCLIENTOPTOOL, NUPTIME and CSCHEDULE columns that
                // GetPayRele uses.
                lstModCommClass = rows.Select(r => new modCommClass
                {
                    S1 = BLLConverter.GetString(r, "CLOGINDATE"),
                    S2 = BLLConverter.GetString(r, "CCLTYPE"),
                    S3 = BLLConverter.GetString(r, "CSTATUSREMARKS"),
                    S4 = BLLConverter.GetString(r, "CTYPE"),
                    L1 = BLLConverter.GetInt64(r, "NCOUNT"),
                    I4 = BLLConverter.GetInt32(r, "NCLIENTOPTOOL"),
                    I1 = BLLConverter.GetInt32(r, "NPGCODE"),
                    I2 = BLLConverter.GetInt32(r, "NSYSID"),
                    I3 = BLLConverter.GetInt32(r, "NUPTIME"),
                    S8 = BLLConverter.GetString(r, "CSCHEDULE")
                }).ToList();

                return lstModCommClass;
            }
            finally
            {
                lstModCommClass = null;
            }
        }

        /// <summary>
        /// return ListContainer as List by getting values from DataTable 
        /// </summary>
        /// <param name="vDatatable">DataTable</param>/// <returns>list Context</returns>
        public static List<modCommClass> GetReport(DataTable vDatatable)
        {
            List<modCommClass> lstModCommClass = null;
            try
            {
                var rows = vDatatable.Rows.Cast<DataRow>();

                // Slot numbers do not follow column order: I1 is total, I4 processed, I2 success
                // and I3 fail, and S1 to S5 are likewise assigned out of sequence.
                lstModCommClass = rows.Select(r => new modCommClass
                {
                    S1 = BLLConverter.GetString(r, "CFILEFORMAT"),
                    I1 = BLLConverter.GetInt32(r, "NTOTAL"),
                    S3 = BLLConverter.GetString(r, "CEXCHBRK"),
                    I4 = BLLConverter.GetInt32(r, "NPROCESSED"),
                    I2 = BLLConverter.GetInt32(r, "NSUCCESS"),
                    I3 = BLLConverter.GetInt32(r, "NFAIL"),
                    S2 = BLLConverter.GetString(r, "REPORT_S2"),
                    S4 = BLLConverter.GetString(r, "CEXCHANGE"),
                    S5 = BLLConverter.GetString(r, "REPORT_S5")

                }).ToList();

                return lstModCommClass;
            }
            finally
            {
                lstModCommClass = null;
            }
        }

        /// <summary>
        /// return ListContainer as List by getting values from DataTable 
        /// </summary>
        /// <param name="vDatatable">DataTable</param>/// <returns>list Context</returns>
        public static List<modCommClass> GetMaster(DataTable vDatatable)
        {
            List<modCommClass> lstModCommClass = null;
            try
            {
                var rows = vDatatable.Rows.Cast<DataRow>();
                // Maps both the MASTER_SELECTION summary and its detail query, so both tables are
                // read with these columns. As in GetPS03, NSERIALNO is read through GetInt32 and
                // widened into I64_1.
                lstModCommClass = rows.Select(r => new modCommClass
                {
                    S1 = BLLConverter.GetString(r, "CEXCHCODE"),
                    S2 = BLLConverter.GetString(r, "CTRADEDATE"),
                    I64_1 = BLLConverter.GetInt32(r, "NSERIALNO"),
                    S7 = BLLConverter.GetString(r, "OPERATOR"),
                    I4 = BLLConverter.GetInt32(r, "MASTER_I4"),
                    I1 = BLLConverter.GetInt32(r, "NTODERNO"),
                    I2 = BLLConverter.GetInt32(r, "NTTRANSLIPNO"),
                    I3 = BLLConverter.GetInt32(r, "NTRANNO"),
                    S3 = BLLConverter.GetString(r, "MASTER_S3"),
                    S4 = BLLConverter.GetString(r, "MASTER_S4")
                }).ToList();
                return lstModCommClass;
            }
            finally
            {
                lstModCommClass = null;
            }
        }
    }
}
