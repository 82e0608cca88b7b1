/*
 * Gathers demat transactions, beneficiary holdings, client lists and exchange parameters through
 * DALClientDematConf and dalLDClassLibrary, then hands them back in one of three forms. The forms
 * are compressed typed lists via Compressor, a DOS-style ledger file zipped by ServerZip, or a
 * multi-table DataSet that is also written to XML on disk. Every query creates a fresh DAL object
 * and stores it in the shared field DalClientDematConfObj, which Dispose_DalClientDematConfObj
 * releases at the end of a call. The Fill helpers turn DataTables into model lists, mostly
 * tolerating absent optional columns. The DataSet builders depend on a fixed order: tables added
 * by position, columns renamed, primary key set, then relations added and XML files written.
 */
using DAL;
using Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Collections;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.IO;
using BLL;

namespace BLL
{
    /// <summary>
    /// Per-call state lives in the single DalClientDematConfObj field, so two methods running at
    /// once on one instance would overwrite each other's DAL object.
    /// </summary>
    public class BLLClientDematConf : BllDisposable
    {
        #region Declaration
        /// <summary>
        /// Only the constructor assigns this; it is handed to every DAL and helper constructor in
        /// this class.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }
        /// <summary>
        /// Holds the most recently created DALClientDematConf. Each query reassigns it, so
        /// Dispose_DalClientDematConfObj releases only the instance held at that moment.
        /// </summary>
        private DAL.DALClientDematConf DalClientDematConfObj = null;
        #endregion
        #region Constructor
        /// <summary>
        /// Stores the reference as given; a null user is not rejected here and would be passed on
        /// to every DAL constructor.
        /// </summary>
        public BLLClientDematConf(Model.modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }
        #endregion
        #region Disposable Region
        /// <summary>
        /// The null check makes repeated calls harmless: the second call finds the field already
        /// cleared and does nothing.
        /// </summary>
        private void Dispose_DalClientDematConfObj()
        {
            if (DalClientDematConfObj != null)
            {
                DalClientDematConfObj.Dispose();
                DalClientDematConfObj = null;
            }
        }
        #endregion
        #region Public Method Region
        /// <summary>
        /// Loads transactions and beneficiary holdings for one client filter and returns both lists
        /// compressed together. The transaction query is not guarded, so any DAL error there
        /// propagates. The holdings query may fail on a select-permission error and still yield a
        /// result with an empty holdings list.
        /// </summary>
        public Model.clsZipFile demattransaction(string tcDatacriteria, DateTime tdStartdate, DateTime tdEnddate, int tnIncludebeneficiary, string tcClientfilter, int tnEntireexchange, string tcExchangecode, string tcStartclientnamefilter, string tcEndclientnamefilter)
        {
            DataTable DataTable = null;
            List<ListContainer> lListContainer = new List<ListContainer>();
            DalClientDematConfObj = new DALClientDematConf(CurrUserObj);
            DataTable = DalClientDematConfObj.demattransaction(tcDatacriteria, tdStartdate, tdEnddate, tnIncludebeneficiary, tcClientfilter, tnEntireexchange, tcExchangecode, tcStartclientnamefilter, tcEndclientnamefilter, "", "", 0);
            // FillDemattransactionSC has no null check, so the DAL must return a table here; the
            // list comes back sorted by transfer date and then by client code.
            List<ClientDematDetails> lListClientDematDetails = FillDemattransactionSC(DataTable);
            List<beneficiaryholdingSC> lListbeneficiaryholding = new List<beneficiaryholdingSC>();
            try
            {
                // A new DAL instance is created for the second query; from here on the field
                // refers to it and no longer to the one used for transactions.
                DalClientDematConfObj = new DALClientDematConf(CurrUserObj);
                // tcClientfilter is appended straight after the fixed ' AND EXCHORSEG.COMPC'
                // prefix and followed by a space, so the caller's text must complete that clause.
                DataTable = DalClientDematConfObj.beneficiaryholding(tdStartdate, tdEnddate, " AND EXCHORSEG.COMPC" + tcClientfilter + " ", 0, true);
            }
            catch (Exception ex)
            {
                // Only a message containing this permission text, compared in upper case, is
                // tolerated and leads to an empty holdings list. Any other failure is rethrown as
                // a new Exception that carries only the original message.
                if (ex.Message.ToUpper().Contains("EXEC_QUERYSTRING: THE SELECT PERMISSI"))
                {
                    lListbeneficiaryholding = new List<beneficiaryholdingSC>();
                    DataTable = null;
                }
                else
                    throw new Exception(ex.Message);
            }
            // DataTable is null here only after the tolerated permission error; otherwise it holds
            // the holdings rows.
            if (DataTable != null)
            {
                lListbeneficiaryholding = FillbeneficiaryholdingSC(DataTable);
            }
            else
                lListbeneficiaryholding = new List<beneficiaryholdingSC>();
            DataTable = null;
            lListContainer = new List<ListContainer>();
            // Each list is serialised to its own byte array, transactions first and holdings
            // second, so anything unpacking the result must read them in that order.
            lListContainer = Compressor.AddCollection(new byte[][]{
                                    Compressor.ExeByte<List<ClientDematDetails>>(lListClientDematDetails,""),
                                    Compressor.ExeByte<List<beneficiaryholdingSC>>(lListbeneficiaryholding,"")                                
                                    });

            clsZipFile lClsCollCompress = Compressor.Execute<List<ListContainer>>(lListContainer, true, false, "");
            // Cleanup runs only on the success path; an exception above leaves the DAL field set
            // until a later call replaces or releases it.
            Dispose_DalClientDematConfObj();
            DisposeDataTable(ref DataTable);
            DisposeGenericList<ListContainer>(ref lListContainer);
            DisposeGenericList<ClientDematDetails>(ref lListClientDematDetails);
            DisposeGenericList<beneficiaryholdingSC>(ref lListbeneficiaryholding);
            return lClsCollCompress;
        }
        /// <summary>
        /// Returns a compressed list of registration numbers from the first table of the exchange
        /// setup query, keeping only rows that FillData accepts; the shared DAL field is not
        /// touched.
        /// </summary>
        public clsZipFile getDematClient()
        {
            List<ListContainer> lListContainer = new List<ListContainer>();
            int lnEXCHANGE_SETUP = 2;
            DataSet dataset = new dalLDClassLibrary(CurrUserObj).GetExchangeDetails(0, lnEXCHANGE_SETUP);
            List<getExchangemaster> lListGetExchangemaster = FillData(dataset.Tables[0]);
            lListContainer = Compressor.AddCollection(new byte[][]{
                                    Compressor.ExeByte<List<getExchangemaster>>(lListGetExchangemaster,"")                                
                                    });

            return Compressor.Execute<List<ListContainer>>(lListContainer, true, false, "");
        }

        /// <summary>
        /// The whole file build happens in the DAL; the returned clsZipFile has only ZipName set,
        /// to the string the DAL returns.
        /// </summary>
        public clsZipFile getDematHldgsDatfiles(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcOrdercriteria, string tcMainstring, string tcSubstring, string tcBackend, string ReportLocation, string tcDigitalprovider, DateTime tdStartdate, DateTime tdEnddate, string DigitalFileName = "")
        {
            clsZipFile vClsZipFile = new Model.clsZipFile();
            DalClientDematConfObj = new DALClientDematConf(CurrUserObj);
            vClsZipFile.ZipName = DalClientDematConfObj.getDematHldgsDatfiles(tnAngleselection, tnDatasessionid, tcDbfalias, tcOrdercriteria, tcMainstring, tcSubstring, tcBackend, ReportLocation, tcDigitalprovider, tdStartdate, tdEnddate);
            Dispose_DalClientDematConfObj();
            return vClsZipFile;
        }

        /// <summary>
        /// Loads the client list with the two filter strings passed through unchanged and returns
        /// it compressed as a single list.
        /// </summary>
        public Model.clsZipFile getDematClientList(string tcMainstring, string tcSubstring)
        {
            DataTable DataTable = null;
            List<ListContainer> lListContainer = new List<ListContainer>();

            DalClientDematConfObj = new DALClientDematConf(CurrUserObj);
            DataTable = DalClientDematConfObj.getClientlisttable(1, tcMainstring, tcSubstring);
            // FillAccounts tolerates absent columns, so the DAL may return any subset of the
            // mapped fields.
            List<getClientlisttable> lListClientList = FillAccounts(DataTable);
            lListContainer = Compressor.AddCollection(new byte[][]{
                                    Compressor.ExeByte<List<getClientlisttable>>(lListClientList,"")
                                    });

            Model.clsZipFile oClsZipFile = Compressor.Execute<List<ListContainer>>(lListContainer, true, false, "");
            Dispose_DalClientDematConfObj();
            DisposeDataTable(ref DataTable);
            DisposeGenericList<ListContainer>(ref lListContainer);
            DisposeGenericList<getClientlisttable>(ref lListClientList);
            return oClsZipFile;
        }

        /// <summary>
        /// Picks a client selection from the check flags, loads transactions, holdings and DP
        /// registration numbers, then prints them through DosClientDematConf.Ledger and returns the
        /// zipped output file. p_OutputType is always set to an empty string. If no selection
        /// branch applies, no transactions are loaded and the method returns null.
        /// </summary>
        public Model.clsZipFile getDosdemattransaction(string tcDatacriteria, DateTime tdStartdate, DateTime tdEnddate, int tnIncludebeneficiary, int tnEntireexchange, string tcExchangecode, int tnConfirmationStment, int tnFileType, int tncopies, string tcfilename, string ctxtAlphaSelFrom, string ctxtAlphaSelTo, string ctxtCompNamFrom, string ctxtCompNamTo, string UDSstr, int redAlpha, int redRange, int redUds, int chkEntAcc, int chkAlphaSel, out string p_OutputType)
        {
            string lcFormcaption = "Demat transaction";
            dalLDClassLibrary lobjcommSetupobj = new dalLDClassLibrary(CurrUserObj);
            // Runs before any data is read, so it also happens when no branch matches and the
            // method later returns null.
            lobjcommSetupobj.OptionHistory("DOS Print", lcFormcaption, 337, "", "", "", 0, true, 1);
            DataSet vDataSet = new DataSet();
            string ldergvloopstr = string.Empty;
            DataTable DataTable = new DataTable();
            DataTable DataTable1 = null;
            DataTable dttable = null;

            DataTable dtabeneficiary = null;
            List<beneficiaryholdingSC> lListbeneficiaryholding = null;
            List<GetExcWiseSetupParam> lListGetDEXercSetup = null;
            // chkEntAcc 1 with chkAlphaSel 1: UDSstr is the client filter for transactions and,
            // after the COMPC prefix, for holdings. The registration lookup uses tcExchangecode as
            // given, even when tnEntireexchange is 0.
            if (chkEntAcc == 1 && chkAlphaSel == 1)
            {
                DalClientDematConfObj = new DALClientDematConf(CurrUserObj);
                DataTable1 = DalClientDematConfObj.demattransaction(tcDatacriteria, tdStartdate, tdEnddate, tnIncludebeneficiary, UDSstr, tnEntireexchange, tcExchangecode, "", "", "", "", 0);
                DalClientDematConfObj = new DALClientDematConf(CurrUserObj);
                dtabeneficiary = DalClientDematConfObj.beneficiaryholding(tdStartdate, tdEnddate, " AND EXCHORSEG.COMPC" + UDSstr + " ", 0, true);
                dttable = new dalLDClassLibrary(CurrUserObj).getExchangeparameter(1, 0, "", "", "CSEBIREGISTRATIONNUMBER", "", tcExchangecode, "");
            }
            else if (chkEntAcc == 1)
            {
                // chkAlphaSel 22: UDSstr goes to the holdings query without the COMPC prefix. The
                // exchange code for the registration lookup is blanked when tnEntireexchange is 0.
                if (chkAlphaSel == 22)
                {
                    DalClientDematConfObj = new DALClientDematConf(CurrUserObj);
                    DataTable1 = DalClientDematConfObj.demattransaction(tcDatacriteria, tdStartdate, tdEnddate, tnIncludebeneficiary, UDSstr, tnEntireexchange, tcExchangecode, "", "", "", "", 0);
                    DalClientDematConfObj = new DALClientDematConf(CurrUserObj);
                    dtabeneficiary = DalClientDematConfObj.beneficiaryholding(tdStartdate, tdEnddate, UDSstr, 0, true);
                    dttable = new dalLDClassLibrary(CurrUserObj).getExchangeparameter(1, 0, "", "", "CSEBIREGISTRATIONNUMBER", "", tnEntireexchange == 0 ? "" : tcExchangecode, "");
                }

                else
                {
                    // Any other chkAlphaSel with chkEntAcc 1 selects every client: transactions
                    // and holdings are loaded with empty filters.
                    DalClientDematConfObj = new DALClientDematConf(CurrUserObj);
                    DataTable = DalClientDematConfObj.getClientlisttable(1, string.Empty, "");
                    DalClientDematConfObj = new DALClientDematConf(CurrUserObj);
                    DataTable1 = DalClientDematConfObj.demattransaction(tcDatacriteria, tdStartdate, tdEnddate, tnIncludebeneficiary, string.Empty, tnEntireexchange, tcExchangecode, "", "", "", "", 0);
                    // FillDemattransactionSC reads CDIRECTCLIENTCODE without checking that it
                    // exists. The column is therefore added, empty, when this unfiltered query
                    // does not return it; without it the mapping would throw.
                    if (!DataTable1.Columns.Contains("CDIRECTCLIENTCODE"))
                        DataTable1.Columns.Add("CDIRECTCLIENTCODE", typeof(string));
                    DalClientDematConfObj = new DALClientDematConf(CurrUserObj);
                    dtabeneficiary = DalClientDematConfObj.beneficiaryholding(tdStartdate, tdEnddate, string.Empty, 0, true);
                    dttable = new dalLDClassLibrary(CurrUserObj).getExchangeparameter(1, 0, "", "", "CSEBIREGISTRATIONNUMBER", "", tcExchangecode, "");
                }
            }
            else
            {
                // chkEntAcc other than 1: the three remaining selections exclude each other
                // through chkAlphaSel, redRange and redUds, so at most one runs. When none
                // matches, for example chkEntAcc 3, DataTable1 stays null and the method returns
                // null below.
                if (chkEntAcc == 0 && chkAlphaSel == 0 && !string.IsNullOrEmpty(ctxtAlphaSelFrom) && !string.IsNullOrEmpty(ctxtAlphaSelTo))
                {
                    DalClientDematConfObj = new DALClientDematConf(CurrUserObj);
                    // Alphabetic range: the transaction filter joins the two bounds with '%', so
                    // 'A' and 'M' give 'A%M'. Holdings get a COMPCODE >= from and <= to condition
                    // built from the raw bounds.
                    DataTable1 = DalClientDematConfObj.demattransaction(tcDatacriteria, tdStartdate, tdEnddate, tnIncludebeneficiary, ctxtAlphaSelFrom + "%" + ctxtAlphaSelTo, tnEntireexchange, tcExchangecode, "", "", "", "", 0);
                    DalClientDematConfObj = new DALClientDematConf(CurrUserObj);
                    dtabeneficiary = DalClientDematConfObj.beneficiaryholding(tdStartdate, tdEnddate, " AND EXCHORSEG.COMPCODE>=" + ctxtAlphaSelFrom + " AND EXCHORSEG.COMPCODE<=" + ctxtAlphaSelTo + " ", 0, true);
                    dttable = new dalLDClassLibrary(CurrUserObj).getExchangeparameter(1, 0, "", "", "CSEBIREGISTRATIONNUMBER", "", tcExchangecode, "");
                }
                else if (chkEntAcc == 0 && chkAlphaSel == 1 && redRange == 1 && !string.IsNullOrEmpty(ctxtCompNamFrom) && !string.IsNullOrEmpty(ctxtCompNamTo))
                {
                    DalClientDematConfObj = new DALClientDematConf(CurrUserObj);
                    // Company-name range: the names go to their own DAL parameters. No
                    // registration lookup is made, so dttable stays null and the ledger receives
                    // an empty setup list.
                    DataTable1 = DalClientDematConfObj.demattransaction(tcDatacriteria, tdStartdate, tdEnddate, tnIncludebeneficiary, string.Empty, tnEntireexchange, tcExchangecode, ctxtCompNamFrom, ctxtCompNamTo, "", "", 0);
                    DalClientDematConfObj = new DALClientDematConf(CurrUserObj);
                    dtabeneficiary = DalClientDematConfObj.beneficiaryholding(tdStartdate, tdEnddate, " AND EXCHORSEG.COMPC" + ctxtCompNamFrom + "" + ctxtCompNamTo + " ", 0, true);
                }
                else if (chkEntAcc == 0 && chkAlphaSel == 1 && redRange == 0 && redUds == 1 && !string.IsNullOrEmpty(UDSstr))
                {
                    DalClientDematConfObj = new DALClientDematConf(CurrUserObj);
                    // User-defined set: commas are stripped for the transaction filter, so 'A,B'
                    // becomes 'AB', while holdings use the original list inside IN (...).
                    DataTable1 = DalClientDematConfObj.demattransaction(tcDatacriteria, tdStartdate, tdEnddate, tnIncludebeneficiary, UDSstr.Replace(",", ""), tnEntireexchange, tcExchangecode, "", "", "", "", 0);
                    DalClientDematConfObj = new DALClientDematConf(CurrUserObj);
                    dtabeneficiary = DalClientDematConfObj.beneficiaryholding(tdStartdate, tdEnddate, " AND EXCHORSEG.COMPC IN (" + UDSstr + ") ", 0, true);
                    dttable = new dalLDClassLibrary(CurrUserObj).getExchangeparameter(1, 0, "", "", "CSEBIREGISTRATIONNUMBER", "", tnEntireexchange == 0 ? "" : tcExchangecode, "");
                }
            }
            // A null DataTable1 means no selection branch ran; an empty but non-null table still
            // goes on to the ledger.
            List<ClientDematDetails> lListClientDematDetails = DataTable1 == null ? null : FillDemattransactionSC(DataTable1);
            if (dtabeneficiary != null)
            {
                lListbeneficiaryholding = FillbeneficiaryholdingSC(dtabeneficiary);
            }
            else
                lListbeneficiaryholding = new List<beneficiaryholdingSC>();
            // Fill Setup Param 
            if (dttable != null)
            {
                lListGetDEXercSetup = FillExcWiseSetupParam(dttable);
            }
            else
                lListGetDEXercSetup = new List<GetExcWiseSetupParam>();
            if (lListClientDematDetails != null)
            {
                DosClientDematConf.Ledger lLedger = new DosClientDematConf.Ledger(CurrUserObj);
                // tnFileType picks the page layout: 0 gives A4_Portrait, 1 gives A4_Landscape and
                // 3 gives letter_portrait. Any other value, including 2, sends an empty layout
                // name.
                lLedger.tcReportselect = (tnFileType == 0 ? "A4_Portrait" : tnFileType == 1 ? "A4_Landscape" : tnFileType == 3 ? "letter_portrait" : "");
                lLedger.gcFinancialyear = CurrUserObj.FinancialYear;
                // An empty tcfilename gives 'Dematacctstmt' with no extension; otherwise '.pdf' is
                // appended, so 'jan' becomes 'jan.pdf'. A null name does not equal the empty
                // string and becomes '.pdf'.
                lLedger.tcOutputfile = tcfilename == string.Empty ? "Dematacctstmt" : tcfilename + ".pdf";
                lLedger.tnTotcopies = tncopies;
                lLedger.tdStartdate = tdStartdate;
                lLedger.tdEnddate = tdEnddate;
                lLedger.gcFirmname = CurrUserObj.CompanyName;
                // The ledger is printed first and the file named by tcOutputfile is zipped
                // afterwards, so these two calls must stay in this order. The DAL field is not
                // released on this path.
                lLedger.PrintBody(lListClientDematDetails, lListbeneficiaryholding, lListGetDEXercSetup);
                p_OutputType = string.Empty;
                return ServerZip.fnZipData(lLedger.tcOutputfile);
            }
            else
            {
                // Without transactions the method cleans up and returns null, so callers must
                // handle a null zip.
                p_OutputType = string.Empty;
                Dispose_DalClientDematConfObj();
                DisposeGenericList<beneficiaryholdingSC>(ref lListbeneficiaryholding);
                DisposeGenericList<GetExcWiseSetupParam>(ref lListGetDEXercSetup);
                return null;
            }
        }
        /// <summary>
        /// Builds a DataSet for Windows-side printing and writes it to XML. It holds one
        /// PrintLayout row per client, the PrintBody transactions, the logo, the DP setup
        /// parameters and, when present, BeneDetails, all linked by relations. Only file types 2, 4
        /// and 5 with at least one transaction row produce output; otherwise both the return value
        /// and p_OutputType are null. The three out strings are the XML path, 'T' or 'F' for
        /// holdings, and the DP list.
        /// </summary>
        public DataSet getWindemattransaction(string tcDatacriteria, DateTime tdStartdate, DateTime tdEnddate, int tnIncludebeneficiary, int tnEntireexchange, string tcExchangecode, int tnConfirmationStment, int tnFileType, int tncopies, string tcfilename, string ctxtAlphaSelFrom, string ctxtAlphaSelTo, string ctxtCompNamFrom, string ctxtCompNamTo, string UDSstr, int redAlpha, int redRange, int redUds, int chkEntAcc, int chkAlphaSel, out List<string> p_OutputType)
        {
            string lcFormcaption = "Demat transaction";
            dalLDClassLibrary lobjcommSetupobj = new dalLDClassLibrary(CurrUserObj);
            lobjcommSetupobj.OptionHistory("DOS Print", lcFormcaption, 337, "", "", "", 0, true, 1);
            DataSet vDataSet = new DataSet();
            string ldergvloopstr = string.Empty;
            DataTable DataTable = new DataTable();
            // The tables start empty rather than null, so when no selection branch matches, the
            // row-count check below simply skips output.
            DataTable DataTable1 = new DataTable();
            DataTable dttable = new DataTable();
            try
            {
                // chkEntAcc 1 loads all clients with empty filters, and chkEntAcc 3 applies
                // ctxtAlphaSelFrom to both queries. The chkEntAcc 0 blocks that follow are
                // separate ifs, but their chkAlphaSel, redRange and redUds conditions exclude each
                // other, so at most one selection loads data.
                if (chkEntAcc == 1)
                {
                    DalClientDematConfObj = new DALClientDematConf(CurrUserObj);
                    DataTable = DalClientDematConfObj.demattransaction(tcDatacriteria, tdStartdate, tdEnddate, tnIncludebeneficiary, "", tnEntireexchange, tcExchangecode, "", "", "", "", 0);
                    DalClientDematConfObj = new DALClientDematConf(CurrUserObj);
                    DataTable1 = DalClientDematConfObj.beneficiaryholding(tdStartdate, tdEnddate, "", 0, true);
                    dttable = new dalLDClassLibrary(CurrUserObj).getExchangeparameter(1, 0, "", "", "CSEBIREGISTRATIONNUMBER", "", tnEntireexchange == 0 ? "" : tcExchangecode, "");
                }
                else if (chkEntAcc == 3)
                {
                    DalClientDematConfObj = new DALClientDematConf(CurrUserObj);
                    DataTable = DalClientDematConfObj.demattransaction(tcDatacriteria, tdStartdate, tdEnddate, tnIncludebeneficiary, ctxtAlphaSelFrom, tnEntireexchange, tcExchangecode, "", "", "", "", 0);
                    DalClientDematConfObj = new DALClientDematConf(CurrUserObj);
                    DataTable1 = DalClientDematConfObj.beneficiaryholding(tdStartdate, tdEnddate, " AND EXCHORSEG.COMPC" + ctxtAlphaSelFrom + " ", 0, true);
                    dttable = new dalLDClassLibrary(CurrUserObj).getExchangeparameter(1, 0, "", "", "CSEBIREGISTRATIONNUMBER", "", tnEntireexchange == 0 ? "" : tcExchangecode, "");
                }

                if (chkEntAcc == 0 && chkAlphaSel == 0 && !string.IsNullOrEmpty(ctxtAlphaSelFrom) && !string.IsNullOrEmpty(ctxtAlphaSelTo))
                {
                    DalClientDematConfObj = new DALClientDematConf(CurrUserObj);
                    DataTable = DalClientDematConfObj.demattransaction(tcDatacriteria, tdStartdate, tdEnddate, tnIncludebeneficiary, ctxtAlphaSelFrom + "%" + ctxtAlphaSelTo, tnEntireexchange, tcExchangecode, "", "", "", "", 0);
                    DalClientDematConfObj = new DALClientDematConf(CurrUserObj);
                    DataTable1 = DalClientDematConfObj.beneficiaryholding(tdStartdate, tdEnddate, " AND EXCHORSEG.COMPCODE>=" + ctxtAlphaSelFrom + " AND EXCHORSEG.COMPCODE<=" + ctxtAlphaSelTo + "", 0, true);
                    dttable = new dalLDClassLibrary(CurrUserObj).getExchangeparameter(1, 0, "", "", "CSEBIREGISTRATIONNUMBER", "", tnEntireexchange == 0 ? "" : tcExchangecode, "");
                }
                if (chkEntAcc == 0 && chkAlphaSel == 1 && redRange == 1 && !string.IsNullOrEmpty(ctxtCompNamFrom) && !string.IsNullOrEmpty(ctxtCompNamTo))
                {
                    DalClientDematConfObj = new DALClientDematConf(CurrUserObj);
                    DataTable = DalClientDematConfObj.demattransaction(tcDatacriteria, tdStartdate, tdEnddate, tnIncludebeneficiary, string.Empty, tnEntireexchange, tcExchangecode, ctxtCompNamFrom, ctxtCompNamTo, "", "", 0);
                    DalClientDematConfObj = new DALClientDematConf(CurrUserObj);
                    DataTable1 = DalClientDematConfObj.beneficiaryholding(tdStartdate, tdEnddate, " AND EXCHORSEG.COMPC" + ctxtCompNamFrom + "" + ctxtCompNamTo + "", 0, true);
                    dttable = new dalLDClassLibrary(CurrUserObj).getExchangeparameter(1, 0, "", "", "CSEBIREGISTRATIONNUMBER", "", tnEntireexchange == 0 ? "" : tcExchangecode, "");
                }

                if (chkEntAcc == 0 && chkAlphaSel == 1 && redRange == 0 && redUds == 1 && !string.IsNullOrEmpty(UDSstr))
                {
                    DalClientDematConfObj = new DALClientDematConf(CurrUserObj);
                    DataTable = DalClientDematConfObj.demattransaction(tcDatacriteria, tdStartdate, tdEnddate, tnIncludebeneficiary, UDSstr.Replace(",", ""), tnEntireexchange, tcExchangecode, "", "", "", "", 0);
                    DalClientDematConfObj = new DALClientDematConf(CurrUserObj);
                    DataTable1 = DalClientDematConfObj.beneficiaryholding(tdStartdate, tdEnddate, " AND EXCHORSEG.COMPC IN (" + UDSstr + ") ", 0, true);
                    dttable = new dalLDClassLibrary(CurrUserObj).getExchangeparameter(1, 0, "", "", "CSEBIREGISTRATIONNUMBER", "", tnEntireexchange == 0 ? "" : tcExchangecode, "");
                }

                if (tnFileType == 2 || tnFileType == 4 || tnFileType == 5)
                {
                    if (DataTable != null && DataTable.Rows.Count > 0)
                    {
                        DataView view = new DataView(DataTable);
                        // First a distinct over the listed columns, then one row per CCLIENTCODE.
                        // Two rows for one client that differ only in TXNDATE survive the distinct
                        // step but collapse to the first row of the group. This keeps client codes
                        // unique for the primary key set below. CopyToDataTable needs at least one
                        // row, which the check above ensures.
                        DataTable dt = view.ToTable(true, new string[] { "CPRODUCTCODE", "CCLIENTCODE", "CEXCHCODE", "CBOOKTYPECODE", "TXNDATE", "NAMOUNT", "CINWARDNSDLNUMBER"
                                                , "CFOLIOSERIES", "CLOCATIONNAME", "CAUTHORISEDBY"
                                                , "CMESSAGETEXT", "CSCANINWARDNSDLNUMBER", "CSLIPNUMBERS", "CTICKSERIES", "CINSTISSUER", "CCLIENTNAME", "CTXNTYPENAME", "ITXNTITLE" }).AsEnumerable().GroupBy(r => r.Field<string>("CCLIENTCODE")).Select(g => g.First()).CopyToDataTable();
                        vDataSet.Tables.Add(dt.Copy());

                        vDataSet.Tables[0].TableName = "PrintLayout";
                        // The client code column becomes CCLIENTName and the client name column
                        // becomes CLIENTCODE; the key, the relation and fnEmailStatusSC all use
                        // these new names. The renames to the same name change nothing but still
                        // throw if the column is absent, because the indexer then returns null.
                        vDataSet.Tables["PrintLayout"].Columns["CBOOKTYPECODE"].ColumnName = "COSTCODE";
                        vDataSet.Tables["PrintLayout"].Columns["CCLIENTCODE"].ColumnName = "CCLIENTName";
                        vDataSet.Tables["PrintLayout"].Columns["CCLIENTNAME"].ColumnName = "CLIENTCODE";
                        vDataSet.Tables["PrintLayout"].Columns["CINSTISSUER"].ColumnName = "CINSTISSUER";
                        vDataSet.Tables["PrintLayout"].Columns["CPRODUCTCODE"].ColumnName = "CPRODUCTCODE";
                        vDataSet.Tables["PrintLayout"].Columns["CEXCHCODE"].ColumnName = "CEXCHCODE";
                        vDataSet.Tables["PrintLayout"].Columns["CTXNTYPENAME"].ColumnName = "CTXNTYPENAME";
                        vDataSet.Tables["PrintLayout"].Columns["CAUTHORISEDBY"].ColumnName = "CAUTHORISEDBY";
                        vDataSet.Tables["PrintLayout"].Columns["CMESSAGETEXT"].ColumnName = "CMESSAGETEXT";
                        vDataSet.Tables["PrintLayout"].Columns["CLOCATIONNAME"].ColumnName = "CLOCATIONNAME";
                        vDataSet.Tables["PrintLayout"].Columns["CFOLIOSERIES"].ColumnName = "CFOLIOSERIES";
                        vDataSet.Tables["PrintLayout"].Columns["CINWARDNSDLNUMBER"].ColumnName = "CINWARDNSDLNUMBER";
                        vDataSet.Tables["PrintLayout"].Columns["CSCANINWARDNSDLNUMBER"].ColumnName = "CSCANINWARDNSDLNUMBER";
                        vDataSet.Tables["PrintLayout"].Columns["CFOLIOSERIES"].ColumnName = "CFOLIOSERIES";
                        vDataSet.Tables["PrintLayout"].Columns["CSLIPNUMBERS"].ColumnName = "CSLIPNUMBERS";
                        vDataSet.Tables["PrintLayout"].Columns["CTICKSERIES"].ColumnName = "CTICKSERIES";
                        vDataSet.Tables["PrintLayout"].Columns["TXNDATE"].ColumnName = "DTRANSFERDATE";
                        vDataSet.Tables["PrintLayout"].Columns["NAMOUNT"].ColumnName = "AMOUNT";
                        vDataSet.Tables["PrintLayout"].Columns["CPRODUCTCODE"].ColumnName = "CPRODUCTCODE";
                        vDataSet.Tables["PrintLayout"].Columns["ITXNTITLE"].ColumnName = "ITXNTITLE";
                        // PrintBody is a full copy of the transactions and keeps CCLIENTCODE under
                        // its own name, so the relation can match it against
                        // PrintLayout.CCLIENTName.
                        vDataSet.Tables.Add(DataTable.Copy());

                        vDataSet.Tables[1].TableName = "PrintBody";
                        // Every column listed here must be in the DAL result; a missing one makes
                        // the indexer return null and the rename throw.
                        vDataSet.Tables["PrintBody"].Columns["CDEMAT"].ColumnName = "ISIN";
                        vDataSet.Tables["PrintBody"].Columns["DTRANSFERDATE"].ColumnName = "DEMATDATE";
                        vDataSet.Tables["PrintBody"].Columns["CSCRIPCODE"].ColumnName = "CSCRIPCODE";
                        vDataSet.Tables["PrintBody"].Columns["CSCRIPNAME"].ColumnName = "CSCRIPNAME";
                        vDataSet.Tables["PrintBody"].Columns["CISINCODE"].ColumnName = "CISINCODE";
                        vDataSet.Tables["PrintBody"].Columns["CDIRECTCLIENTCODE"].ColumnName = "CDIRECTCLIENTCODE";
                        vDataSet.Tables["PrintBody"].Columns["CDIRECTNAME"].ColumnName = "CDIRECTNAME";
                        vDataSet.Tables["PrintBody"].Columns["NRECQTY"].ColumnName = "NRECQTY";
                        vDataSet.Tables["PrintBody"].Columns["NGIVQTY"].ColumnName = "NGIVQTY";
                        vDataSet.Tables["PrintBody"].Columns["N18DIGITTRANSID"].ColumnName = "N18DIGITTRANSID";
                        vDataSet.Tables["PrintBody"].Columns["CGIVEDEPOSITORY"].ColumnName = "CGIVINGDEPOSITORY";
                        vDataSet.Tables["PrintBody"].Columns["CRECDEPOSITORY"].ColumnName = "CRECDEPOSITORY";
                        vDataSet.Tables["PrintBody"].Columns["CDPCODE"].ColumnName = "CDPCODE";
                        vDataSet.Tables["PrintBody"].Columns["CDPID"].ColumnName = "CDPID";
                        vDataSet.Tables["PrintBody"].Columns["CTRANSFERFLAG"].ColumnName = "CTRANSFERFLAG";
                        vDataSet.Tables["PrintBody"].Columns["CTRFEGROUP"].ColumnName = "CTRFEGROUP";
                        vDataSet.Tables["PrintBody"].Columns["NTRFVALLAN"].ColumnName = "NTRFVALLAN";
                        vDataSet.Tables["PrintBody"].Columns["CPOOLTOOL"].ColumnName = "CPOOLTOOL";
                        vDataSet.Tables["PrintBody"].Columns["CORIGINSERIES"].ColumnName = "CORIGINSERIES";
                        vDataSet.Tables["PrintBody"].Columns["NNEWTRANSACTION"].ColumnName = "NNEWTRANSACTION";
                        vDataSet.Tables["PrintBody"].Columns["NORIGINATEDFROM"].ColumnName = "NORIGINATEDFROM";
                        vDataSet.Tables["PrintBody"].Columns["CBOOKTYPE"].ColumnName = "CBOOKTYPE";
                        vDataSet.Tables["PrintBody"].Columns["CPURPOSE"].ColumnName = "CPURPOSE";

                        if (!(vDataSet.Tables["PrintBody"].Rows.Count > 0))
                            throw new Exception("Syvivia DP Setup not found");

                        ldergvloopstr = string.Empty;
                        ldergvloopstr = ldergvloopstr + "Select CPARAMVALUECHAR ";
                        // Reads the left logo setting from the firm's own schema, whose name is
                        // 'ld' followed by FirmNumber.
                        ldergvloopstr = ldergvloopstr + "From ld" + CurrUserObj.FirmNumber + ".comm_setup ";
                        ldergvloopstr = ldergvloopstr + "Where CPARAMNAME='Logo Left' ";

                        // The logo query result is added as ImageLogo even when it returns no
                        // rows.
                        DataTable ldtabhtml = new dalLDClassLibrary(CurrUserObj).LD_DataTable(ldergvloopstr, true);
                        vDataSet.Tables.Add(ldtabhtml.Copy());

                        // Tables are reached by position as well as by name, so the order of
                        // adding must stay PrintLayout, PrintBody, ImageLogo, DpSetupParameter,
                        // then the optional BeneDetails at index 4.
                        vDataSet.Tables[2].TableName = "ImageLogo";

                        DataTable dttableuserparam = new dalLDClassLibrary(CurrUserObj).getsetupparameters(0, 1);
                        vDataSet.Tables.Add(dttableuserparam.Copy());

                        vDataSet.Tables[3].TableName = "DpSetupParameter";

                        // BeneDetails and its relation exist only when holdings have rows, so
                        // consumers must accept a DataSet without them.
                        if (DataTable1 != null && DataTable1.Rows.Count > 0)
                        {
                            vDataSet.Tables.Add(DataTable1.Copy());

                            vDataSet.Tables[4].TableName = "BeneDetails";
                        }

                        DataColumn[] keys = new DataColumn[1];
                        // The primary key needs unique CCLIENTName values, which the grouping by
                        // client code provides; setting it over duplicate values would throw.
                        keys[0] = vDataSet.Tables["PrintLayout"].Columns["CCLIENTName"];
                        vDataSet.Tables["PrintLayout"].PrimaryKey = keys;

                        DataRelation relation = null;
                        DataRelation beneDitailsrelation = null;

                        #region Set Schema
                        string Demattranfilename = string.Format("Demattransaction_{0}", Guid.NewGuid());
                        string outstanfilename = string.Format("{0}/xml/{1}", bllBase.getDownloadPath(), Demattranfilename);
                        // Writes only PrintLayout, with its schema, before any relation exists.
                        // The file goes under the download path's xml folder, named
                        // Demattransaction_ plus a new GUID with no extension, and its name is not
                        // returned.
                        vDataSet.Tables[0].WriteXml(outstanfilename, XmlWriteMode.WriteSchema);
                        #endregion

                        // Links PrintLayout.CCLIENTName to PrintBody.CCLIENTCODE and creates
                        // constraints. Both tables come from the same transaction rows, so every
                        // child code has a parent row.
                        relation = new DataRelation("DIGITALTRANSACTION", vDataSet.Tables[0].Columns["CCLIENTName"], vDataSet.Tables[1].Columns["CCLIENTCODE"]);
                        vDataSet.Relations.Add(relation);

                        if (DataTable1 != null && DataTable1.Rows.Count > 0)
                        {
                            // Holdings are linked by CCLIENTOCODE without constraints, so holdings
                            // rows for clients missing from PrintLayout do not raise an error.
                            beneDitailsrelation = new DataRelation("BeneDetails", vDataSet.Tables[0].Columns["CCLIENTName"], vDataSet.Tables[4].Columns["CCLIENTOCODE"], false);
                            vDataSet.Relations.Add(beneDitailsrelation);
                        }

                        List<string> p_outputBlank = new List<string>();
                        #region File Write DSO
                        string lcOutputFile = string.Empty;
                        // The full DataSet, relations included, goes to the download path followed
                        // directly by a GUID and '.xml', with no separator added. This path is the
                        // first out value.
                        lcOutputFile = bllBase.getDownloadPath() + System.Guid.NewGuid().ToString() + ".xml";
                        vDataSet.WriteXml(lcOutputFile, XmlWriteMode.WriteSchema);

                        string lcDpIdNm = string.Empty;
                        if (dttable.Rows.Count > 0)
                        {
                            for (int vnCount = 0; vnCount < dttable.Rows.Count; vnCount++)
                            {
                                // Builds 'exchange|registration~' for each parameter row, so two
                                // rows give 'EX1|R1~EX2|R2~' with a trailing '~'; no rows give an
                                // empty string.
                                lcDpIdNm = lcDpIdNm + dttable.Rows[vnCount]["CEXCHANGECODE"].ToString() + "|" + dttable.Rows[vnCount]["CSEBIREGISTRATIONNUMBER"].ToString() + "~";
                            }
                        }
                        p_outputBlank.Add(lcOutputFile);
                        // 'F' when holdings are missing or empty, otherwise 'T'.
                        p_outputBlank.Add((DataTable1 == null) || (DataTable1.Rows.Count <= 0) ? "F" : "T");
                        p_outputBlank.Add(lcDpIdNm);
                        #endregion
                        // p_OutputType is non-null only on this path.
                        p_OutputType = p_outputBlank;
                        return vDataSet;
                    }
                }
                p_OutputType = null;
                return null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs on every exit, after the return value has been taken, and passes the locals
                // and the DAL field to the base release helpers.
                Dispose_DalClientDematConfObj();
                DisposeDataSet(ref vDataSet);
                DisposeDataTable(ref DataTable);
                DisposeDataTable(ref DataTable1);
                DisposeDataTable(ref dttable);
            }
        }
        /// <summary>
        /// Shares the selection and DataSet layout of getWindemattransaction, with these
        /// differences. PrintLayout keeps every transaction column of the first row per client, and
        /// OTXNSOURCE and CAUTHORISEDBY are rewritten for display. The exchange parameters go to a
        /// second XML file. The return value is a compressed list with one 'Dispatched' email entry
        /// per client. tnEconfirmFlag reaches the DAL only in the plain chkEntAcc 1 branch.
        /// </summary>
        public Model.clsZipFile getExportdemat(string tcDatacriteria, DateTime tdStartdate, DateTime tdEnddate, int tnIncludebeneficiary, int tnEntireexchange, string tcExchangecode, int tnConfirmationStment, int tnFileType, int tncopies, string tcfilename, string ctxtAlphaSelFrom, string ctxtAlphaSelTo, string ctxtCompNamFrom, string ctxtCompNamTo, string UDSstr, int redAlpha, int redRange, int redUds, int chkEntAcc, int chkAlphaSel, out List<string> p_OutputType, int tnEconfirmFlag = 0)
        {
            string lcFormcaption = "Demat transaction";
            dalLDClassLibrary lobjcommSetupobj = new dalLDClassLibrary(CurrUserObj);
            lobjcommSetupobj.OptionHistory("DOS Print", lcFormcaption, 337, "", "", "", 0, true, 1);
            DataSet vDataSet = new DataSet();
            string ldergvloopstr = string.Empty;
            DataTable DataTable = new DataTable();

            DataTable DataTable1 = new DataTable();
            DataTable dttable = new DataTable();
            List<EmailLogGrid> VlistClientEmail = new List<EmailLogGrid>();
            try
            {
                // chkEntAcc 1 with chkAlphaSel 22 is tested first, so it wins over the plain
                // chkEntAcc 1 branch. Its holdings filter puts UDSstr after the COMPC prefix and
                // passes false as the last argument.
                if (chkEntAcc == 1 && chkAlphaSel == 22)
                {
                    DalClientDematConfObj = new DALClientDematConf(CurrUserObj);
                    DataTable = DalClientDematConfObj.demattransaction(tcDatacriteria, tdStartdate, tdEnddate, tnIncludebeneficiary, UDSstr, tnEntireexchange, tcExchangecode, "", "", "", "", 0);
                    DalClientDematConfObj = new DALClientDematConf(CurrUserObj);
                    DataTable1 = DalClientDematConfObj.beneficiaryholding(tdStartdate, tdEnddate, " AND EXCHORSEG.COMPC" + UDSstr + " ", 0, false);
                    dttable = new dalLDClassLibrary(CurrUserObj).getExchangeparameter(1, 0, "", "", "CSEBIREGISTRATIONNUMBER", "", tcExchangecode, "");
                }
                else if (chkEntAcc == 1)
                {
                    DalClientDematConfObj = new DALClientDematConf(CurrUserObj);
                    DataTable = DalClientDematConfObj.demattransaction(tcDatacriteria, tdStartdate, tdEnddate, tnIncludebeneficiary, "", tnEntireexchange, tcExchangecode, "", "", "", "", tnEconfirmFlag);
                    DalClientDematConfObj = new DALClientDematConf(CurrUserObj);
                    DataTable1 = DalClientDematConfObj.beneficiaryholding(tdStartdate, tdEnddate, "", tnEconfirmFlag, false);
                    dttable = new dalLDClassLibrary(CurrUserObj).getExchangeparameter(1, 0, "", "", "CSEBIREGISTRATIONNUMBER", "", tnEntireexchange == 0 ? "" : tcExchangecode, "");
                }
                else if (chkEntAcc == 3)
                {
                    DalClientDematConfObj = new DALClientDematConf(CurrUserObj);
                    DataTable = DalClientDematConfObj.demattransaction(tcDatacriteria, tdStartdate, tdEnddate, tnIncludebeneficiary, ctxtAlphaSelFrom, tnEntireexchange, tcExchangecode, "", "", "", "", 0);
                    DalClientDematConfObj = new DALClientDematConf(CurrUserObj);
                    DataTable1 = DalClientDematConfObj.beneficiaryholding(tdStartdate, tdEnddate, " AND EXCHORSEG.COMPC" + ctxtAlphaSelFrom + " ", 0, true);
                    dttable = new dalLDClassLibrary(CurrUserObj).getExchangeparameter(1, 0, "", "", "CSEBIREGISTRATIONNUMBER", "", tnEntireexchange == 0 ? "" : tcExchangecode, "");
                }

                if (chkEntAcc == 0 && chkAlphaSel == 0 && !string.IsNullOrEmpty(ctxtAlphaSelFrom) && !string.IsNullOrEmpty(ctxtAlphaSelTo))
                {
                    DalClientDematConfObj = new DALClientDematConf(CurrUserObj);
                    DataTable = DalClientDematConfObj.demattransaction(tcDatacriteria, tdStartdate, tdEnddate, tnIncludebeneficiary, ctxtAlphaSelFrom + "%" + ctxtAlphaSelTo, tnEntireexchange, tcExchangecode, "", "", "", "", 0);
                    DalClientDematConfObj = new DALClientDematConf(CurrUserObj);
                    DataTable1 = DalClientDematConfObj.beneficiaryholding(tdStartdate, tdEnddate, " AND EXCHORSEG.COMPCODE>=" + ctxtAlphaSelFrom + " AND EXCHORSEG.COMPCODE<=" + ctxtAlphaSelTo + "", 0, true);
                    dttable = new dalLDClassLibrary(CurrUserObj).getExchangeparameter(1, 0, "", "", "CSEBIREGISTRATIONNUMBER", "", tnEntireexchange == 0 ? "" : tcExchangecode, "");
                }
                if (chkEntAcc == 0 && chkAlphaSel == 1 && redRange == 1 && !string.IsNullOrEmpty(ctxtCompNamFrom) && !string.IsNullOrEmpty(ctxtCompNamTo))
                {
                    DalClientDematConfObj = new DALClientDematConf(CurrUserObj);
                    DataTable = DalClientDematConfObj.demattransaction(tcDatacriteria, tdStartdate, tdEnddate, tnIncludebeneficiary, string.Empty, tnEntireexchange, tcExchangecode, ctxtCompNamFrom, ctxtCompNamTo, "", "", 0);
                    DalClientDematConfObj = new DALClientDematConf(CurrUserObj);
                    DataTable1 = DalClientDematConfObj.beneficiaryholding(tdStartdate, tdEnddate, " AND EXCHORSEG.COMPC" + ctxtCompNamFrom + "" + ctxtCompNamTo + "", 0, true);
                    dttable = new dalLDClassLibrary(CurrUserObj).getExchangeparameter(1, 0, "", "", "CSEBIREGISTRATIONNUMBER", "", tnEntireexchange == 0 ? "" : tcExchangecode, "");
                }
                if (chkEntAcc == 0 && chkAlphaSel == 1 && redRange == 0 && redUds == 1 && !string.IsNullOrEmpty(UDSstr))
                {
                    DalClientDematConfObj = new DALClientDematConf(CurrUserObj);
                    DataTable = DalClientDematConfObj.demattransaction(tcDatacriteria, tdStartdate, tdEnddate, tnIncludebeneficiary, UDSstr.Replace(",", ""), tnEntireexchange, tcExchangecode, "", "", "", "", 0);
                    DalClientDematConfObj = new DALClientDematConf(CurrUserObj);
                    DataTable1 = DalClientDematConfObj.beneficiaryholding(tdStartdate, tdEnddate, " AND EXCHORSEG.COMPC IN (" + UDSstr + ") ", 0, true);
                    dttable = new dalLDClassLibrary(CurrUserObj).getExchangeparameter(1, 0, "", "", "CSEBIREGISTRATIONNUMBER", "", tnEntireexchange == 0 ? "" : tcExchangecode, "");
                }
                if (tnFileType == 2 || tnFileType == 4 || tnFileType == 5)
                {
                    if (DataTable != null && DataTable.Rows.Count > 0)
                    {
                        // Sorts by client code and keeps the first row of each client, so
                        // PrintLayout has one full row per client in ascending code order. For
                        // example, rows for C2, C1, C1 give C1 then C2.
                        DataTable dt = DataTable.AsEnumerable()
                               .OrderBy(r => r.Field<string>("CCLIENTCODE"))
                               .GroupBy(r => r.Field<string>("CCLIENTCODE"))
                               .Select(g => g.FirstOrDefault())
                               .CopyToDataTable();
                        vDataSet.Tables.Add(dt.Copy());

                        vDataSet.Tables[0].TableName = "PrintLayout";
                        // The same swap as in the Windows path: the code column becomes
                        // CCLIENTName and the name column becomes CLIENTCODE. fnEmailStatusSC
                        // reads these names.
                        vDataSet.Tables["PrintLayout"].Columns["CCLIENTCODE"].ColumnName = "CCLIENTName";
                        vDataSet.Tables["PrintLayout"].Columns["CCLIENTNAME"].ColumnName = "CLIENTCODE";
                        vDataSet.Tables["PrintLayout"].Columns["CINSTISSUER"].ColumnName = "CINSTISSUER";
                        vDataSet.Tables["PrintLayout"].Columns["CSCRIPCODE"].ColumnName = "CSCRIPCODE";
                        vDataSet.Tables["PrintLayout"].Columns["CPRODUCTCODE"].ColumnName = "CPRODUCTCODE";
                        vDataSet.Tables["PrintLayout"].Columns["CEXCHCODE"].ColumnName = "CEXCHCODE";
                        vDataSet.Tables["PrintLayout"].Columns["CCLIENTTYPE"].ColumnName = "CCLIENTTYPE";


                        // Replaces the numeric source with a label: 0 GSM, 1 DAEMON, 2 POST, 3
                        // BSE, 4 BSEFO, 5 BSECD, 6 BSCOM, any other value an empty string. The
                        // rows are updated in place and copied into a new table. PrintLayout was
                        // copied before this step, so it keeps the original values.
                        DataTable = DataTable.AsEnumerable().Select(c => { c.SetField<string>("OTXNSOURCE", DataRowExtensions.Field<Int64>(c, "OTXNSOURCE") == 0 ? "GSM" : (DataRowExtensions.Field<Int64>(c, "OTXNSOURCE") == 1 ? "DAEMON" : (DataRowExtensions.Field<Int64>(c, "OTXNSOURCE") == 2 ? "POST" : (DataRowExtensions.Field<Int64>(c, "OTXNSOURCE") == 3 ? "BSE" : (DataRowExtensions.Field<Int64>(c, "OTXNSOURCE") == 4 ? "BSEFO" : (DataRowExtensions.Field<Int64>(c, "OTXNSOURCE") == 5 ? "BSECD" : (DataRowExtensions.Field<Int64>(c, "OTXNSOURCE") == 6 ? "BSCOM" : "")))))));
                            return c; }).CopyToDataTable();

                        // Keeps only the first character of a non-blank CAUTHORISEDBY, so 'ADMIN'
                        // becomes 'A'; blank values become an empty string.
                        DataTable = DataTable.AsEnumerable().Select(c => { c.SetField<string>("CAUTHORISEDBY", (!string.IsNullOrWhiteSpace(bllBase.String(c["CAUTHORISEDBY"], true)) ? bllBase.String(c["CAUTHORISEDBY"], true).Substring(0, 1) : "")); return c; }).CopyToDataTable();
                        vDataSet.Tables.Add(DataTable.Copy());

                        vDataSet.Tables[1].TableName = "PrintBody";
                        vDataSet.Tables["PrintBody"].Columns["CDEMAT"].ColumnName = "ISIN";
                        vDataSet.Tables["PrintBody"].Columns["DTRANSFERDATE"].ColumnName = "DEMATDATE";
                        vDataSet.Tables["PrintBody"].Columns["CSCRIPCODE"].ColumnName = "CSCRIPCODE";
                        vDataSet.Tables["PrintBody"].Columns["CSCRIPNAME"].ColumnName = "CSCRIPNAME";
                        vDataSet.Tables["PrintBody"].Columns["CISINCODE"].ColumnName = "CISINCODE";
                        vDataSet.Tables["PrintBody"].Columns["CDIRECTCLIENTCODE"].ColumnName = "CDIRECTCLIENTCODE";
                        vDataSet.Tables["PrintBody"].Columns["CDIRECTNAME"].ColumnName = "CDIRECTNAME";
                        vDataSet.Tables["PrintBody"].Columns["NRECQTY"].ColumnName = "NRECQTY";
                        vDataSet.Tables["PrintBody"].Columns["NGIVQTY"].ColumnName = "NGIVQTY";
                        vDataSet.Tables["PrintBody"].Columns["N18DIGITTRANSID"].ColumnName = "N18DIGITTRANSID";
                        vDataSet.Tables["PrintBody"].Columns["CGIVEDEPOSITORY"].ColumnName = "CGIVINGDEPOSITORY";
                        vDataSet.Tables["PrintBody"].Columns["CRECDEPOSITORY"].ColumnName = "CRECDEPOSITORY";
                        vDataSet.Tables["PrintBody"].Columns["CDPCODE"].ColumnName = "CDPCODE";
                        vDataSet.Tables["PrintBody"].Columns["CDPID"].ColumnName = "CDPID";
                        vDataSet.Tables["PrintBody"].Columns["CTRANSFERFLAG"].ColumnName = "CTRANSFERFLAG";
                        vDataSet.Tables["PrintBody"].Columns["CTRFEGROUP"].ColumnName = "CTRFEGROUP";
                        vDataSet.Tables["PrintBody"].Columns["NTRFVALLAN"].ColumnName = "NTRFVALLAN";
                        vDataSet.Tables["PrintBody"].Columns["CPOOLTOOL"].ColumnName = "CPOOLTOOL";
                        vDataSet.Tables["PrintBody"].Columns["CORIGINSERIES"].ColumnName = "CORIGINSERIES";
                        vDataSet.Tables["PrintBody"].Columns["NNEWTRANSACTION"].ColumnName = "NNEWTRANSACTION";
                        vDataSet.Tables["PrintBody"].Columns["NORIGINATEDFROM"].ColumnName = "NORIGINATEDFROM";
                        vDataSet.Tables["PrintBody"].Columns["CBOOKTYPE"].ColumnName = "CBOOKTYPE";
                        vDataSet.Tables["PrintBody"].Columns["CPURPOSE"].ColumnName = "CPURPOSE";
                        // This export expects three more columns than the Windows print path:
                        // CEXTERNREFNO, CREASON and CTRANNO.
                        vDataSet.Tables["PrintBody"].Columns["CEXTERNREFNO"].ColumnName = "CEXTERNREFNO";
                        vDataSet.Tables["PrintBody"].Columns["CREASON"].ColumnName = "CREASON";
                        vDataSet.Tables["PrintBody"].Columns["CTRANNO"].ColumnName = "CTRANNO";

                        if (!(vDataSet.Tables["PrintBody"].Rows.Count > 0))
                            throw new Exception("Syvivia DP Setup not found");

                        ldergvloopstr = string.Empty;
                        ldergvloopstr = ldergvloopstr + "Select CPARAMVALUECHAR ";
                        ldergvloopstr = ldergvloopstr + "From ld" + CurrUserObj.FirmNumber + ".comm_setup ";
                        ldergvloopstr = ldergvloopstr + "Where CPARAMNAME='Logo Left' ";

                        DataTable ldtabhtml = new dalLDClassLibrary(CurrUserObj).LD_DataTable(ldergvloopstr, true);
                        vDataSet.Tables.Add(ldtabhtml.Copy());

                        vDataSet.Tables[2].TableName = "ImageLogo";

                        DataTable dttableuserparam = new dalLDClassLibrary(CurrUserObj).getsetupparameters(0, 1);
                        vDataSet.Tables.Add(dttableuserparam.Copy());

                        vDataSet.Tables[3].TableName = "DpSetupParameter";

                        if (DataTable1 != null && DataTable1.Rows.Count > 0)
                        {
                            vDataSet.Tables.Add(DataTable1.Copy());

                            vDataSet.Tables[4].TableName = "BeneDetails";
                        }

                        DataColumn[] keys = new DataColumn[1];
                        keys[0] = vDataSet.Tables["PrintLayout"].Columns["CCLIENTName"];
                        vDataSet.Tables["PrintLayout"].PrimaryKey = keys;

                        DataRelation relation = null;
                        DataRelation beneDitailsrelation = null;

                        #region Set Schema
                        string Demattranfilename = string.Format("Demattransaction_{0}", Guid.NewGuid());
                        string outstanfilename = string.Format("{0}/xml/{1}", bllBase.getDownloadPath(), Demattranfilename);
                        vDataSet.Tables[0].WriteXml(outstanfilename, XmlWriteMode.WriteSchema);
                        #endregion

                        // This relation is created without constraints, so PrintBody rows without
                        // a matching PrintLayout client do not raise an error.
                        relation = new DataRelation("DIGITALTRANSACTION", vDataSet.Tables[0].Columns["CCLIENTName"], vDataSet.Tables[1].Columns["CCLIENTCODE"], false);
                        vDataSet.Relations.Add(relation);

                        if (DataTable1 != null && DataTable1.Rows.Count > 0)
                        {
                            beneDitailsrelation = new DataRelation("BeneDetails", vDataSet.Tables[0].Columns["CCLIENTName"], vDataSet.Tables[4].Columns["CCLIENTOCODE"], false);
                            vDataSet.Relations.Add(beneDitailsrelation);
                        }

                        List<string> p_outputBlank = new List<string>();
                        #region File Write DSO
                        string lcOutputFile = string.Empty;
                        lcOutputFile = bllBase.getDownloadPath() + System.Guid.NewGuid().ToString() + ".xml";
                        vDataSet.WriteXml(lcOutputFile, XmlWriteMode.WriteSchema);

                        string lcOutputFile1 = string.Empty;
                        // The exchange parameter table is renamed BeneDetails and written with its
                        // schema to its own file prefixed 'BeneDetails'; this path is not included
                        // in p_OutputType.
                        lcOutputFile1 = bllBase.getDownloadPath() + "BeneDetails" + System.Guid.NewGuid().ToString() + ".xml";
                        dttable.TableName = "BeneDetails";
                        dttable.WriteXml(lcOutputFile1, XmlWriteMode.WriteSchema);


                        string lcDpIdNm = string.Empty;
                        if (dttable.Rows.Count > 0)
                        {
                            for (int vnCount = 0; vnCount < dttable.Rows.Count; vnCount++)
                            {
                                lcDpIdNm = lcDpIdNm + dttable.Rows[vnCount]["CEXCHANGECODE"].ToString() + "|" + dttable.Rows[vnCount]["CSEBIREGISTRATIONNUMBER"].ToString() + "~";
                            }
                        }
                        p_outputBlank.Add(lcOutputFile);
                        // An empty string, not 'F', marks missing holdings in this method.
                        p_outputBlank.Add((DataTable1 == null) || (DataTable1.Rows.Count <= 0) ? "" : "T");
                        p_outputBlank.Add(lcDpIdNm);
                        #endregion
                        p_OutputType = p_outputBlank;

                        List<ListContainer> lListContainer = new List<ListContainer>();
                        // Built from PrintLayout after the renames, so it depends on CCLIENTName
                        // and CLIENTCODE being present there.
                        VlistClientEmail = fnEmailStatusSC(vDataSet.Tables[0]);
                        lListContainer = Compressor.AddCollection(new byte[][]{
                                    Compressor.ExeByte<List<EmailLogGrid>>(VlistClientEmail,"")                                
                                    });

                        // Returns the compressed email list; the DataSet reaches the caller only
                        // through the XML file named in p_OutputType.
                        return Compressor.Execute<List<ListContainer>>(lListContainer, true, false, "");

                    }
                }
                p_OutputType = null;
                return null;

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                Dispose_DalClientDematConfObj();
                DisposeDataSet(ref vDataSet);
                DisposeDataTable(ref DataTable);
                DisposeDataTable(ref DataTable1);
                DisposeDataTable(ref dttable);
            }
        }
        /// <summary>
        /// Maps each PrintLayout row to an email log entry, reading back the swapped columns:
        /// CCLIENTName fills CCLIENTCODE and CLIENTCODE fills CCLIENTNAME. Status and option name
        /// are fixed, so every client is marked 'Dispatched' for 'Txn Slip'. An empty table gives
        /// an empty list.
        /// </summary>
        public List<EmailLogGrid> fnEmailStatusSC(DataTable dataTable)
        {
            List<EmailLogGrid> tListEmailLogGridSC = new List<EmailLogGrid>();
            try
            {
                tListEmailLogGridSC = dataTable.Rows.Cast<DataRow>().Select(itRow => new EmailLogGrid
                {
                    CCLIENTCODE = BLLConverter.GetString(itRow, "CCLIENTName"),
                    CCLIENTNAME = BLLConverter.GetString(itRow, "CLIENTCODE"),
                    CSENDSTATUS = "Dispatched",
                    OptionName = "Txn Slip"
                }).ToList();
            }
            finally
            {

            }
            return tListEmailLogGridSC;
        }
        /// <summary>
        /// Finance variant: PrintLayout is a client list from its own query rather than being
        /// derived from transactions. A DataSet is built only for file type 2 when transactions or
        /// holdings have rows. Unless an exception is thrown, p_OutputType always gets three
        /// entries, with an empty path when nothing is built. tcSendOutPut 'MAIL' skips the key,
        /// pruning and relations, and lcGuid, when given, names both XML files.
        /// </summary>
        public DataSet getFinDematTransaction(string tcDatacriteria, DateTime tdStartdate, DateTime tdEnddate, int tnIncludebeneficiary, int tnEntireexchange, string tcExchangecode, int tnConfirmationStment,
                                                int tnFileType, int tncopies, string tcfilename, string ctxtAlphaSelFrom, string ctxtAlphaSelTo, string ctxtCompNamFrom,
                                                string ctxtCompNamTo, string UDSstr, int redAlpha, int redRange, int redUds, int chkEntAcc, int chkAlphaSel, int tnOnlyactiveclients, out List<string> p_OutputType, string tcMainstring = "", string tcSendOutPut = "", int tnOnlyclients = 0, string lcGuid = "")
        {
            // All tables start empty, not null, so when no selection matches, the row checks below
            // fail and the fallback output is returned.
            DataSet vDataSet = new DataSet();
            string ldergvloopstr = string.Empty;
            DataTable Clientsqry = new DataTable();
            DataTable DataTable = new DataTable();
            DataTable dtabeneficiary = new DataTable();
            DataTable dttable = new DataTable();
            try
            {
                if (chkEntAcc == 1)
                {
                    // Clients come from the finance client print query filtered by tcMainstring,
                    // which is also passed to the transaction query.
                    Clientsqry = new bllFinanceScreen(CurrUserObj).getClientprintinformation("", 1, tdStartdate, tdEnddate, tnOnlyclients, 2, 0, "", tcMainstring, 0, 0, tnOnlyactiveclients);
                    DalClientDematConfObj = new DALClientDematConf(CurrUserObj);
                    DataTable = DalClientDematConfObj.demattransaction(tcDatacriteria, tdStartdate, tdEnddate, tnIncludebeneficiary, "", tnEntireexchange, tcExchangecode, "", "", tcMainstring, "", 0);
                    // Holdings get tcMainstring with every ' AND ' and ' EXCHORSEG.' removed, so '
                    // AND X=1' becomes 'X=1'.
                    var nwcampstr = tcMainstring.Replace(" AND ", "").Replace(" EXCHORSEG.", "");
                    DalClientDematConfObj = new DALClientDematConf(CurrUserObj);
                    dtabeneficiary = DalClientDematConfObj.beneficiaryholding(tdStartdate, tdEnddate, nwcampstr, 0, false);
                    dttable = new dalLDClassLibrary(CurrUserObj).getExchangeparameter(1, 0, "", "", "CSEBIREGISTRATIONNUMBER", "", tnEntireexchange == 0 ? "" : tcExchangecode, "");
                }
                else if (chkEntAcc == 3)
                {
                    DalClientDematConfObj = new DALClientDematConf(CurrUserObj);
                    // The client filter compares the trimmed concatenation of the nine hierarchy
                    // code columns with ctxtAlphaSelFrom appended directly, so that text must
                    // supply the operator and the value.
                    Clientsqry = DalClientDematConfObj.getClientlisttable(1, " AND ltrim(rtrim(CLTC.Branch_Cd||CLTC.Sub_Broker||CLTC.Trader||CLTC.Family||CLTC.GroupCode||CLTC.SubFamily||CLTC.Dealer||CLTC.CINTRODUCERCODE||CLTC.CRELATIONSHIPCODE))" + ctxtAlphaSelFrom + " ", "");
                    DalClientDematConfObj = new DALClientDematConf(CurrUserObj);
                    DataTable = DalClientDematConfObj.demattransaction(tcDatacriteria, tdStartdate, tdEnddate, tnIncludebeneficiary, ctxtAlphaSelFrom, tnEntireexchange, tcExchangecode, "", "", "", "", 0);
                    DalClientDematConfObj = new DALClientDematConf(CurrUserObj);
                    dtabeneficiary = DalClientDematConfObj.beneficiaryholding(tdStartdate, tdEnddate, " AND EXCHORSEG.COMPC" + ctxtAlphaSelFrom + " ", 0, false);
                    dttable = new dalLDClassLibrary(CurrUserObj).getExchangeparameter(1, 0, "", "", "CSEBIREGISTRATIONNUMBER", "", tnEntireexchange == 0 ? "" : tcExchangecode, "");
                }
                if (chkEntAcc == 0 && chkAlphaSel == 0 && !string.IsNullOrEmpty(ctxtAlphaSelFrom) && !string.IsNullOrEmpty(ctxtAlphaSelTo))
                {
                    // Without '%', the client filter is 'From%To', the finance transaction query
                    // gets 'From,To' and holdings get COMPCODE >= from and <= to. For example, 'A'
                    // and 'M' give 'A%M' and 'A,M'.
                    var lcfrmbrmatcode = (ctxtAlphaSelFrom + "%" + ctxtAlphaSelTo);
                    var lcfrmbrmatcodemain1 = (ctxtAlphaSelFrom + "," + ctxtAlphaSelTo + "");
                    var lcfrmbrmatcode1 = "";
                    var lcfrmbrmatcodeco = (" AND EXCHORSEG.COMPCODE>=" + ctxtAlphaSelFrom + " AND EXCHORSEG.COMPCODE<=" + ctxtAlphaSelTo + " ");

                    // A '%' in the from value turns all three filters into LIKE patterns on that
                    // value alone, with single quotes doubled, so O'N% becomes 'O''N%'. The to
                    // value is then ignored and the comma pair is cleared.
                    if (ctxtAlphaSelFrom.Contains('%'))
                    {
                        lcfrmbrmatcode = string.Format(" AND LTRIM(RTRIM(trim(CLTC.BRANCH_CD))||trim(CLTC.SUB_BROKER)||trim(CLTC.TRADER)||trim(CLTC.FAMILY)||TRIM(CLTC.GroupCode)||trim(CLTC.SubFamily)||trim(CLTC.DEALER)||TRIM(CLTC.CINTRODUCERCODE)||TRIM(CLTC.CRELATIONSHIPCODE)) LIKE '{0}'", ctxtAlphaSelFrom.Replace("'", "''"));
                        lcfrmbrmatcodemain1 = "";
                        // The transaction pattern is matched against one code column, chosen by
                        // whichever _Length expression equals 1, with CINTRODUCERCODE as the
                        // fallback.
                        lcfrmbrmatcode1 = string.Format(" AND (CASE WHEN bitrim_Length= 1 THEN TRIM(CLTC.BRANCH_CD) WHEN sbtrim_Length= 1 THEN TRIM(CLTC.SUB_BROKER) WHEN tdtrim_Length= 1 THEN TRIM(CLTC.TRADER) WHEN fytrim_Length= 1 THEN TRIM(CLTC.FAMILY) WHEN grtrim_Length= 1 THEN trim(CLTC.GroupCode) WHEN sftrim_Length= 1 THEN TRIM(CLTC.Subfamily) WHEN dltrim_Length= 1 THEN TRIM(CLTC.Dealer) WHEN ictrim_Length= 1 THEN TRIM(CLTC.CINTRODUCERCODE) WHEN rctrim_Length= 1 THEN TRIM(CLTC.CRELATIONSHIPCODE) ELSE TRIM(CLTC.CINTRODUCERCODE) END) LIKE '{0}'", ctxtAlphaSelFrom.Replace("'", "''"));
                        lcfrmbrmatcodeco = string.Format(" AND LTRIM(RTRIM(TRIM(CLTC.COMPCODE))) LIKE '{0}'", ctxtAlphaSelFrom.Replace("'", "''"));
                    }
                    DalClientDematConfObj = new DALClientDematConf(CurrUserObj);
                    Clientsqry = DalClientDematConfObj.getClientlisttable(1, lcfrmbrmatcode, "");
                    DalClientDematConfObj = new DALClientDematConf(CurrUserObj);
                    // This selection reads transactions through FinanceDematTran rather than
                    // demattransaction.
                    DataTable = DalClientDematConfObj.FinanceDematTran(tcDatacriteria, tdStartdate, tdEnddate, tnIncludebeneficiary, lcfrmbrmatcodemain1, tnEntireexchange, tcExchangecode, "", "", lcfrmbrmatcode1, "", 0);
                    DalClientDematConfObj = new DALClientDematConf(CurrUserObj);
                    dtabeneficiary = DalClientDematConfObj.beneficiaryholding(tdStartdate, tdEnddate, lcfrmbrmatcodeco, 0, false);
                    dttable = new dalLDClassLibrary(CurrUserObj).getExchangeparameter(1, 0, "", "", "CSEBIREGISTRATIONNUMBER", "", tnEntireexchange == 0 ? "" : tcExchangecode, "");
                }
                if (chkEntAcc == 0 && chkAlphaSel == 1 && redRange == 1 && !string.IsNullOrEmpty(ctxtCompNamFrom) && !string.IsNullOrEmpty(ctxtCompNamTo))
                {

                    DalClientDematConfObj = new DALClientDematConf(CurrUserObj);
                    // Clients are chosen by trimmed LONG_NAME between the two bounds inclusive,
                    // with single quotes doubled in both.
                    Clientsqry = DalClientDematConfObj.getClientlisttable(1, " AND LTRIM(RTRIM((CLTC.LONG_NAME))) >= '" + ctxtCompNamFrom.Replace("'", "''") + "" + "' AND LTRIM(RTRIM((CLTC.LONG_NAME))) <= '" + ctxtCompNamTo.Replace("'", "''") + "' ", "");
                    DalClientDematConfObj = new DALClientDematConf(CurrUserObj);
                    DataTable = DalClientDematConfObj.demattransaction(tcDatacriteria, tdStartdate, tdEnddate, tnIncludebeneficiary, string.Empty, tnEntireexchange, tcExchangecode, ctxtCompNamFrom, ctxtCompNamTo, "", "", 0);
                    DalClientDematConfObj = new DALClientDematConf(CurrUserObj);
                    dtabeneficiary = DalClientDematConfObj.beneficiaryholding(tdStartdate, tdEnddate, " AND EXCHORSEG.COMPC" + ctxtCompNamFrom + "' AND '" + ctxtCompNamTo + "" + "'", 0, false);
                    dttable = new dalLDClassLibrary(CurrUserObj).getExchangeparameter(1, 0, "", "", "CSEBIREGISTRATIONNUMBER", "", tnEntireexchange == 0 ? "" : tcExchangecode, "");
                }
                if (chkEntAcc == 0 && chkAlphaSel == 1 && redRange == 0 && redUds == 1 && !string.IsNullOrEmpty(UDSstr))
                {

                    DalClientDematConfObj = new DALClientDematConf(CurrUserObj);
                    // tcMainstring is used unchanged for the client list and the transactions and
                    // is rewritten only afterwards for holdings, so the order of these lines
                    // matters.
                    Clientsqry = DalClientDematConfObj.getClientlisttable(1, tcMainstring, "");
                    DalClientDematConfObj = new DALClientDematConf(CurrUserObj);
                    DataTable = DalClientDematConfObj.demattransaction(tcDatacriteria, tdStartdate, tdEnddate, tnIncludebeneficiary, "", tnEntireexchange, tcExchangecode, string.Empty, string.Empty, tcMainstring, "", 0);
                    DalClientDematConfObj = new DALClientDematConf(CurrUserObj);
                    // Each ' AND ' gains an EXCHORSEG. qualifier and every CLTC.CINTRODUCERCODE
                    // text is removed, so ' AND X=1' becomes ' AND EXCHORSEG.X=1'.
                    tcMainstring = tcMainstring.Replace(" AND ", " AND EXCHORSEG.").Replace("CLTC.CINTRODUCERCODE", "");
                    dtabeneficiary = DalClientDematConfObj.beneficiaryholding(tdStartdate, tdEnddate, tcMainstring, 0, false);
                    dttable = new dalLDClassLibrary(CurrUserObj).getExchangeparameter(1, 0, "", "", "CSEBIREGISTRATIONNUMBER", "", tnEntireexchange == 0 ? "" : tcExchangecode, "");
                }
                if (tnFileType == 2)
                {
                    // Either transactions or holdings are enough, so PrintBody may be empty while
                    // only BeneDetails carries data.
                    if ((DataTable != null && DataTable.Rows.Count > 0) || (dtabeneficiary != null && dtabeneficiary.Rows.Count > 0))
                    {
                        vDataSet.Tables.Add(Clientsqry.Copy());
                        vDataSet.Tables[0].TableName = "PrintLayout";
                        // The client query differs by selection, so the rename differs too:
                        // CCLIENTName holds the client code for chkEntAcc 1 and the client name
                        // otherwise.
                        if (chkEntAcc == 1)
                        {
                            vDataSet.Tables["PrintLayout"].Columns["CCLIENTCODE"].ColumnName = "CCLIENTName";
                            vDataSet.Tables["PrintLayout"].Columns["CCLIENTNAME"].ColumnName = "CLIENTCODE";
                        }
                        else
                        {
                            vDataSet.Tables["PrintLayout"].Columns["CCLIENTNAME"].ColumnName = "CCLIENTName";
                            vDataSet.Tables["PrintLayout"].Columns["CCLIENTCODE"].ColumnName = "CLIENTCODE";
                            vDataSet.Tables["PrintLayout"].Columns["CCLIENTTYPE"].ColumnName = "CCLIENTTYPE";
                        }
                        vDataSet.Tables.Add(DataTable.Copy());

                        vDataSet.Tables[1].TableName = "PrintBody";
                        vDataSet.Tables["PrintBody"].Columns["CDEMAT"].ColumnName = "ISIN";
                        vDataSet.Tables["PrintBody"].Columns["DTRANSFERDATE"].ColumnName = "DEMATDATE";
                        vDataSet.Tables["PrintBody"].Columns["CSCRIPCODE"].ColumnName = "CSCRIPCODE";
                        vDataSet.Tables["PrintBody"].Columns["CSCRIPNAME"].ColumnName = "CSCRIPNAME";
                        vDataSet.Tables["PrintBody"].Columns["CISINCODE"].ColumnName = "CISINCODE";
                        vDataSet.Tables["PrintBody"].Columns["CDIRECTCLIENTCODE"].ColumnName = "CDIRECTCLIENTCODE";
                        vDataSet.Tables["PrintBody"].Columns["CDIRECTNAME"].ColumnName = "CDIRECTNAME";
                        vDataSet.Tables["PrintBody"].Columns["NRECQTY"].ColumnName = "NRECQTY";
                        vDataSet.Tables["PrintBody"].Columns["NGIVQTY"].ColumnName = "NGIVQTY";
                        // This layout renames NSERIAL and reads CGIVDEPOSITORY where the other two
                        // builders use CGIVEDEPOSITORY; each listed column must exist or the
                        // rename throws.
                        vDataSet.Tables["PrintBody"].Columns["NSERIAL"].ColumnName = "NSERIAL";
                        vDataSet.Tables["PrintBody"].Columns["CGIVDEPOSITORY"].ColumnName = "CGIVINGDEPOSITORY";
                        vDataSet.Tables["PrintBody"].Columns["CRECDEPOSITORY"].ColumnName = "CRECDEPOSITORY";
                        vDataSet.Tables["PrintBody"].Columns["CDPCODE"].ColumnName = "CDPCODE";
                        vDataSet.Tables["PrintBody"].Columns["CDPID"].ColumnName = "CDPID";
                        vDataSet.Tables["PrintBody"].Columns["CTRANSFERFLAG"].ColumnName = "CTRANSFERFLAG";
                        vDataSet.Tables["PrintBody"].Columns["CTRFEGROUP"].ColumnName = "CTRFEGROUP";
                        vDataSet.Tables["PrintBody"].Columns["NTRFVALLAN"].ColumnName = "NTRFVALLAN";
                        vDataSet.Tables["PrintBody"].Columns["CPOOLTOOL"].ColumnName = "CPOOLTOOL";
                        vDataSet.Tables["PrintBody"].Columns["CORIGINSERIES"].ColumnName = "CORIGINSERIES";
                        vDataSet.Tables["PrintBody"].Columns["NNEWTRANSACTION"].ColumnName = "NNEWTRANSACTION";
                        vDataSet.Tables["PrintBody"].Columns["NORIGINATEDFROM"].ColumnName = "NORIGINATEDFROM";
                        vDataSet.Tables["PrintBody"].Columns["CBOOKTYPE"].ColumnName = "CBOOKTYPE";
                        vDataSet.Tables["PrintBody"].Columns["CPURPOSE"].ColumnName = "CPURPOSE";

                        ldergvloopstr = string.Empty;
                        ldergvloopstr = ldergvloopstr + "Select CPARAMVALUECHAR ";
                        ldergvloopstr = ldergvloopstr + "From ld" + CurrUserObj.FirmNumber + ".comm_setup ";
                        ldergvloopstr = ldergvloopstr + "Where CPARAMNAME='Logo Left' ";

                        DataTable ldtabhtml = new dalLDClassLibrary(CurrUserObj).LD_DataTable(ldergvloopstr, true);
                        vDataSet.Tables.Add(ldtabhtml.Copy());

                        vDataSet.Tables[2].TableName = "ImageLogo";

                        DataTable dttableuserparam = new dalLDClassLibrary(CurrUserObj).getsetupparameters(0, 1);
                        vDataSet.Tables.Add(dttableuserparam.Copy());

                        vDataSet.Tables[3].TableName = "DpSetupParameter";

                        if (dtabeneficiary != null && dtabeneficiary.Rows.Count > 0)
                        {
                            vDataSet.Tables.Add(dtabeneficiary.Copy());

                            vDataSet.Tables[4].TableName = "BeneDetails";
                        }

                        // The comparison is trimmed and upper-cased, so ' mail ' also skips the
                        // key, pruning and relations, and the tables stay unlinked.
                        if (tcSendOutPut.ToUpper().Trim() != "MAIL")
                        {
                            DataColumn[] keys = new DataColumn[1];
                            keys[0] = vDataSet.Tables["PrintLayout"].Columns["CCLIENTName"];
                            vDataSet.Tables["PrintLayout"].PrimaryKey = keys;

                            DataRelation relation = null;
                            DataRelation beneDitailsrelation = null;

                            #region Set Schema
                            string Demattranfilename = string.Format("Demattransaction_{0}", (!string.IsNullOrWhiteSpace(lcGuid) ? lcGuid : Guid.NewGuid().ToString()));
                            string outstanfilename = string.Format("{0}/xml/{1}", bllBase.getDownloadPath(), Demattranfilename);
                            // The whole DataSet is written here, before pruning and relations,
                            // under the xml folder as Demattransaction_ plus lcGuid or a new GUID.
                            vDataSet.WriteXml(outstanfilename, XmlWriteMode.WriteSchema);
                            #endregion

                            #region condition to skip the unwanted data from related tables
                            // Removes PrintBody and BeneDetails rows whose client code has no
                            // PrintLayout row with the same CCLIENTName. The relations below are
                            // created with constraints and would throw on such orphan rows.
                            // AcceptChanges then commits the deletions.
                            IEnumerable<DataRow> parentClientdetails = vDataSet.Tables[0].AsEnumerable();

                            DataView dvw = new DataView(vDataSet.Tables[1]);
                            DataTable dt = dvw.ToTable(true, new string[] { "CCLIENTCODE" });
                            IEnumerable<DataRow> childClientdetails = dt.AsEnumerable();
                            int totalcount = childClientdetails.Count();

                            foreach (DataRow row in vDataSet.Tables[1].Rows)
                            {
                                var parentClientCode = parentClientdetails
                                                          .Where(r => r.Field<string>("CCLIENTName") == row.Field<string>("CCLIENTCODE"))
                                                          .FirstOrDefault();
                                if (parentClientCode == null)
                                {
                                    row.Delete();
                                }
                            }
                            vDataSet.Tables[1].AcceptChanges();

                            // More than four tables means BeneDetails was added at index 4.
                            if (vDataSet.Tables.Count > 4)
                            {
                                foreach (DataRow row in vDataSet.Tables[4].Rows)
                                {
                                    var parentClientCode = parentClientdetails
                                                              .Where(r => r.Field<string>("CCLIENTName") == row.Field<string>("CCLIENTOCODE"))
                                                              .FirstOrDefault();
                                    if (parentClientCode == null)
                                    {
                                        row.Delete();
                                    }
                                }
                                vDataSet.Tables[4].AcceptChanges();
                            }

                            #endregion
                            // Both relations here use the constructor that creates constraints,
                            // which is why the pruning above must run first.
                            relation = new DataRelation("DIGITALTRANSACTION", vDataSet.Tables[0].Columns["CCLIENTName"], vDataSet.Tables[1].Columns["CCLIENTCODE"]);
                            vDataSet.Relations.Add(relation);

                            if (dtabeneficiary != null && dtabeneficiary.Rows.Count > 0)
                            {
                                beneDitailsrelation = new DataRelation("BeneDetails", vDataSet.Tables[0].Columns["CCLIENTName"], vDataSet.Tables[4].Columns["CCLIENTOCODE"]);
                                vDataSet.Relations.Add(beneDitailsrelation);
                            }
                        }
                        // Added after the relations and before the final write, so the logged XML
                        // contains an empty OUTPUTTYPE column.
                        vDataSet.Tables[0].Columns.Add(new DataColumn("OUTPUTTYPE", typeof(string)));

                        #region File Write DSO
                        string lcOutputFile = string.Empty;
                        // Written under OutputLogs with lcGuid or a new GUID as its name; this is
                        // the first path returned in p_OutputType.
                        lcOutputFile = string.Concat(bllBase.getDownloadPath(), @"OutputLogs/", (!string.IsNullOrWhiteSpace(lcGuid) ? lcGuid : Guid.NewGuid().ToString()), ".xml");
                        vDataSet.WriteXml(lcOutputFile, XmlWriteMode.WriteSchema);

                        List<string> p_outputBlank = new List<string>();

                        string lcDpIdNm = string.Empty;
                        if (dttable.Rows.Count > 0)
                        {
                            for (int vnCount = 0; vnCount < dttable.Rows.Count; vnCount++)
                            {
                                lcDpIdNm = lcDpIdNm + dttable.Rows[vnCount]["CEXCHANGECODE"].ToString() + "|" + dttable.Rows[vnCount]["CSEBIREGISTRATIONNUMBER"].ToString() + "~";
                            }
                        }
                        p_outputBlank.Add(lcOutputFile);
                        p_outputBlank.Add((dtabeneficiary == null) || (dtabeneficiary.Rows.Count <= 0) ? "" : "T");
                        p_outputBlank.Add(lcDpIdNm);
                        #endregion
                        p_OutputType = p_outputBlank;
                        return vDataSet;
                    }
                }

                // Fallback when nothing is built: the path entry is empty, the holdings flag and
                // DP list are still filled, and null is returned.
                List<string> p_outputBlank1 = new List<string>();
                string lcDpIdNm1 = string.Empty;
                if (dttable.Rows.Count > 0)
                {
                    for (int vnCount = 0; vnCount < dttable.Rows.Count; vnCount++)
                    {
                        lcDpIdNm1 = lcDpIdNm1 + dttable.Rows[vnCount]["CEXCHANGECODE"].ToString() + "|" + dttable.Rows[vnCount]["CSEBIREGISTRATIONNUMBER"].ToString() + "~";
                    }
                }
                p_outputBlank1.Add("");
                p_outputBlank1.Add((dtabeneficiary == null) || (dtabeneficiary.Rows.Count <= 0) ? "" : "T");
                p_outputBlank1.Add(lcDpIdNm1);
                p_OutputType = p_outputBlank1;
                return null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                Dispose_DalClientDematConfObj();
                DisposeDataSet(ref vDataSet);
                DisposeDataTable(ref Clientsqry);
                DisposeDataTable(ref DataTable);
                DisposeDataTable(ref dtabeneficiary);
                DisposeDataTable(ref dttable);
            }
        }
        #endregion
        /// <summary>
        /// Turns exchange parameter rows into exchange and registration pairs. A null table gives
        /// null rather than an empty list, and both columns must exist.
        /// </summary>
        public List<GetExcWiseSetupParam> FillExcWiseSetupParam(DataTable vDataTable)
        {
            List<GetExcWiseSetupParam> tListGetExcWiseSetupParamSC = null;
            try
            {
                if (vDataTable != null)
                {
                    tListGetExcWiseSetupParamSC = vDataTable.Rows.Cast<DataRow>().Select(itRow => new GetExcWiseSetupParam
                    {
                        CExchangeCode = bllBase.String(itRow["CEXCHANGECODE"], true),
                        CSebiRegistrationNumber = bllBase.String(itRow["CSEBIREGISTRATIONNUMBER"], true)
                    }).ToList();
                }
            }
            finally
            {

            }
            return tListGetExcWiseSetupParamSC;
        }
        /// <summary>
        /// Maps a client table of varying shape, with each field falling back to an empty value or
        /// 0 when its column is absent. OOWNCODE prefers CCLIENTNAME over CLIENTNAME, and FIBSACCT
        /// prefers CCLIENTCODE over CNSDLExchCODE. RECORDNUMBER is the row's 1-based position, so
        /// the third row gets 3. A null table returns null.
        /// </summary>
        public List<getClientlisttable> FillAccounts(DataTable vDataTable)
        {
            List<getClientlisttable> tListClientList = null;
            try
            {
                if (vDataTable != null)
                {
                    tListClientList = vDataTable.Rows.Cast<DataRow>().Select(itRow => new getClientlisttable
                    {
                        OOWNCODE = (!vDataTable.Columns.Contains("CCLIENTNAME")) ? ((!vDataTable.Columns.Contains("CLIENTNAME")) ? string.Empty : bllBase.StringWithoutTrim(itRow["CLIENTNAME"], true)) : bllBase.StringWithoutTrim(itRow["CCLIENTNAME"], true),
                        FIBSACCT = ((vDataTable.Columns.Contains("CCLIENTCODE")) ? bllBase.StringWithoutTrim(itRow["CCLIENTCODE"], true) : ((vDataTable.Columns.Contains("CNSDLExchCODE")) ? bllBase.StringWithoutTrim(itRow["CNSDLExchCODE"], true) : string.Empty)),
                        BRCODE = (!vDataTable.Columns.Contains("CBRANCHCODE")) ? "" : bllBase.String(itRow["CBRANCHCODE"], true),
                        CTERMCODE = (!vDataTable.Columns.Contains("CCLIENTTYPE")) ? "" : bllBase.String(itRow["CCLIENTTYPE"], true),
                        FIBSTYPE = (!vDataTable.Columns.Contains("CClientGroupName")) ? "" : bllBase.String(itRow["CClientGroupName"], true),
                        CODE = (!vDataTable.Columns.Contains("CBROKERCODE")) ? "" : bllBase.String(itRow["CBROKERCODE"], true),
                        FAMILY = (!vDataTable.Columns.Contains("CTRADERCODE")) ? "" : bllBase.String(itRow["CTRADERCODE"], true),
                        SUBCODE = (!vDataTable.Columns.Contains("CSUBBROKCODE")) ? "" : bllBase.String(itRow["CSUBBROKCODE"], true),
                        GROUPCODE = (!vDataTable.Columns.Contains("CFAMILYCODE")) ? "" : bllBase.String(itRow["CFAMILYCODE"], true),
                        SUBFAMILY = (!vDataTable.Columns.Contains("CAREACODE")) ? "" : bllBase.String(itRow["CAREACODE"], true),
                        CINTRODUCERCODE = (!vDataTable.Columns.Contains("CINTRODUCERCODE")) ? "" : bllBase.String(itRow["CINTRODUCERCODE"], true),
                        CRELATIONSHIPCODE = (!vDataTable.Columns.Contains("CRELATIONSHIPMGRCODE")) ? "" : bllBase.String(itRow["CRELATIONSHIPMGRCODE"], true),
                        DEALERCODE = (!vDataTable.Columns.Contains("CDEALERCODE")) ? "" : bllBase.String(itRow["CDEALERCODE"], true),
                        TOTALRECORDS = (!vDataTable.Columns.Contains("N_CNT")) ? 0 : bllBase.Int64(itRow["N_CNT"]),
                        TOMailAddress = (!vDataTable.Columns.Contains("TOMailAddress")) ? "" : bllBase.String(itRow["TOMailAddress"], true),
                        CCMailAddress = (!vDataTable.Columns.Contains("CCMailAddress")) ? "" : bllBase.String(itRow["CCMailAddress"], true),
                        BCCMailAddress = (!vDataTable.Columns.Contains("BCCMailAddress")) ? "" : bllBase.String(itRow["BCCMailAddress"], true),
                        RECORDNUMBER = vDataTable.Rows.IndexOf(itRow) + 1
                    }).ToList();
                }
            }
            finally
            {

            }
            return tListClientList;
        }
        /// <summary>
        /// Keeps only rows whose CEXPIRY, read through bllBase.String, is 'T' or '1' and maps each
        /// to its registration number. Both columns must exist, and a null table throws.
        /// </summary>
        private List<getExchangemaster> FillData(DataTable vDataTable)
        {
            List<getExchangemaster> tListGetExchangemaster = null;
            try
            {
                tListGetExchangemaster = vDataTable.Rows.Cast<DataRow>().Where(itRow => (bllBase.String(itRow["CEXPIRY"], true) == "T" || bllBase.String(itRow["CEXPIRY"], true) == "1")).Select(itRow => new getExchangemaster
                {
                    CODE = bllBase.String(itRow["CSEBIREGISTRATIONNUMBER"], true)
                }).ToList();
            }
            finally
            {

            }
            return tListGetExchangemaster;
        }
        /// <summary>
        /// Maps transaction rows to ClientDematDetails. Most columns are read without a presence
        /// check and must exist, including CDIRECTCLIENTCODE and OinitiatedFROM, which fills
        /// NDEMATTYPE. Only the client name and correspondence address columns are optional. The
        /// table must not be null.
        /// </summary>
        public List<ClientDematDetails> FillDemattransactionSC(DataTable vDataTable)
        {
            List<ClientDematDetails> tListClientDematDetailsSC = null;
            try
            {
                // Sorted by transfer date, then by client code and demat type joined as one
                // string, so codes of different length interleave. On the same date, C10 with type
                // 1 gives 'C101' and C1 with type 2 gives 'C12', and 'C101' sorts first.
                tListClientDematDetailsSC = vDataTable.Rows.Cast<DataRow>().Select(itRow => new ClientDematDetails
                {
                    CCLIENTCODE = bllBase.String(itRow["CCLIENTCODE"],true),
                    CDEMAT = bllBase.String(itRow["CISINCODE"],true),
                    CEXCHCODE = bllBase.StringWithoutTrim(itRow["CEXCHCODE"],true),
                    CBOOKTYPECODE = bllBase.StringWithoutTrim(itRow["CBOOKTYPECODE"],true),
                    DTRANSFERDATE = bllBase.DateTime(itRow["DTRANSFERDATE"]),
                    NSETTLEMENTNUMBER = bllBase.Int64(itRow["NSETTLEMENTNUMBER"]),
                    CSCRIPCODE = bllBase.StringWithoutTrim(itRow["CSCRIPCODE"], true),
                    CSCRIPNAME = bllBase.String(itRow["CSCRIPNAME"], true),
                    CISINCODE = bllBase.String(itRow["CISINCODE"], true),
                    CDIRECTCLIENTCODE = bllBase.StringWithoutTrim(itRow["CDIRECTCLIENTCODE"], true),
                    CDIRECTNAME = bllBase.String(itRow["CDIRECTNAME"], true),
                    NRECQTY = bllBase.Double(itRow["NRECQTY"]),
                    NGIVQTY = bllBase.Double(itRow["NGIVQTY"]),
                    NSERIAL = bllBase.Int64(itRow["NSERIAL"]),
                    CGIVDEPOSITORY = bllBase.StringWithoutTrim(itRow["CGIVDEPOSITORY"], true),
                    CRECDEPOSITORY = bllBase.StringWithoutTrim(itRow["CRECDEPOSITORY"],true),
                    CDPCODE = bllBase.String(itRow["CDPCODE"], true),
                    CDPID = bllBase.String(itRow["CDPID"], true),
                    CTRANSFERFLAG = bllBase.String(itRow["CTRANSFERFLAG"], true),
                    CTRFEGROUP = bllBase.String(itRow["CTRFEGROUP"], true),
                    NTRFVALLAN = bllBase.Int64(itRow["NTRFVALLAN"]),
                    CPOOLTOOL = bllBase.String(itRow["CPOOLTOOL"], true),
                    NNEWTRANSACTION = bllBase.Int64(itRow["NNEWTRANSACTION"]),
                    NORIGINATEDFROM = bllBase.Int64(itRow["NORIGINATEDFROM"]),
                    CBOOKTYPE = bllBase.String(itRow["CBOOKTYPE"], true),
                    NDEMATTYPE = bllBase.Int64(itRow["OinitiatedFROM"]),
                    CCLIENTNAME = !vDataTable.Columns.Contains("CCLIENTNAME") ? "" : bllBase.String(itRow["CCLIENTNAME"], true),
                    CCORRADDRESS1 = !vDataTable.Columns.Contains("CCORRADDRESS1") ? "" : bllBase.String(itRow["CCORRADDRESS1"], true),
                    CCORRADDRESS2 = !vDataTable.Columns.Contains("CCORRADDRESS2") ? "" : bllBase.String(itRow["CCORRADDRESS2"], true),
                    CCORRADDRESS3 = !vDataTable.Columns.Contains("CCORRADDRESS3") ? "" : bllBase.String(itRow["CCORRADDRESS3"], true),
                    CCITY1 = !vDataTable.Columns.Contains("CCITY1") ? "" : bllBase.String(itRow["CCITY1"], true),
                    NCORRPINCODE = !vDataTable.Columns.Contains("NCORRPINCODE") ? 0 : bllBase.Int64(itRow["NCORRPINCODE"]),
                    CCORRCOUNTRY = !vDataTable.Columns.Contains("CCORRCOUNTRY") ? "" : bllBase.String(itRow["CCORRCOUNTRY"], true),
                    CCORRSTATE = !vDataTable.Columns.Contains("CCORRSTATE") ? "" : bllBase.String(itRow["CCORRSTATE"], true)
                }).OrderBy(cdSort => cdSort.DTRANSFERDATE).ThenBy(cdSort => cdSort.CCLIENTCODE + cdSort.NDEMATTYPE.ToString()).ToList();
            }
            finally
            {

            }
            return tListClientDematDetailsSC;
        }
        /// <summary>
        /// Maps holdings rows with every column optional: absent text columns give empty strings
        /// and absent numbers give 0, so any column subset from beneficiaryholding is accepted. A
        /// null table throws.
        /// </summary>
        public List<beneficiaryholdingSC> FillbeneficiaryholdingSC(DataTable vDataTable)
        {
            List<beneficiaryholdingSC> tListbeneficiaryholdingSC = null;
            try
            {
                tListbeneficiaryholdingSC = vDataTable.Rows.Cast<DataRow>().Select(itRow => new beneficiaryholdingSC
                {
                    DPCODE = (!vDataTable.Columns.Contains("CEXCHANGECODE")) ? "" : bllBase.StringWithoutTrim(itRow["CEXCHANGECODE"], true) ,
                    DPID = (!vDataTable.Columns.Contains("CSEBIREGISTRATIONNUMBER")) ? "" : bllBase.StringWithoutTrim(itRow["CSEBIREGISTRATIONNUMBER"], true),
                    COMPCODE = (!vDataTable.Columns.Contains("CCOMPCODE")) ? "" : bllBase.StringWithoutTrim(itRow["CCOMPCODE"], true),
                    CLIENTOCODE = (!vDataTable.Columns.Contains("CCLIENTOCODE")) ? "" : bllBase.StringWithoutTrim(itRow["CCLIENTOCODE"], true),
                    SCRIPNAME = (!vDataTable.Columns.Contains("CSCRIPNAME")) ? "" : bllBase.StringWithoutTrim(itRow["CSCRIPNAME"], true),
                    QUANTITY = (!vDataTable.Columns.Contains("NQUANTITY")) ? 0 : bllBase.Double(itRow["NQUANTITY"]),
                    NMARKETRATE = (!vDataTable.Columns.Contains("NMARKETRATE")) ? 0 : bllBase.Double(itRow["NMARKETRATE"]),
                    NMARKETVALUE = (!vDataTable.Columns.Contains("NMARKETVALUE")) ? 0 : bllBase.Double(itRow["NMARKETVALUE"]),
                    NVALFACTOR = (!vDataTable.Columns.Contains("NVALFACTOR")) ? 0 : bllBase.Double(itRow["NVALFACTOR"]),
                    NFACTORVALUE = (!vDataTable.Columns.Contains("NFACTORVALUE")) ? 0 : bllBase.Double(itRow["NFACTORVALUE"]),
                    NSTOCKPICKUP = (!vDataTable.Columns.Contains("NSTOCKPICKUP")) ? 0 : bllBase.Double(itRow["NSTOCKPICKUP"])
                }).ToList();
            }
            finally
            {

            }
            return tListbeneficiaryholdingSC;
        }
    }
}
