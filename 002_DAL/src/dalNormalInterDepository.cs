/*
 * Data access for normal, inter-depository, notional and pool demat instructions.
 * GetNormalDepository, getNotionalTransfer and getNotionalTransferExport work through the library
 * object oLdCommon opened in the constructor; the first two write the slip book to a GUID-named
 * XML file first. Each of the three kills oLdCommon in its finally block.
 * GetDetailsforPoolToPrincipal runs one SQL query through the Enterprise Library database.
 * Notionalpooltopoolconversion takes a library object as a parameter: it checks setup and inputs,
 * reads an instruction file, matches its rows against two ISIN lists, claims slip serials, then
 * deletes and re-inserts the settlement's slip rows in one transaction.
 */
using System;
using System.Data;  
using System.Data.OleDb;
using Microsoft.Practices.EnterpriseLibrary.Data; 
using System.IO;
using System.Data.Common;
using System.Reflection;
using System.Text.RegularExpressions;
using Oracle.ManagedDataAccess.Client;
using Model;
using System.Collections.Generic;
using DematInsertion;
using dematInstructions;

namespace DAL
{
    /// <summary>
    /// Holds two ways into the database: _oInfragistics2CommonDB for plain SQL and oLdCommon for
    /// library calls.
    /// </summary>
    public class dalNormalInterDepository : DalDispose     
    {
        /// <summary>
        /// Enterprise Library database. Only GetDetailsforPoolToPrincipal uses it.
        /// </summary>
        private Database _oInfragistics2CommonDB;
        /// <summary>
        /// Library object opened in the constructor. GetNormalDepository, getNotionalTransfer and
        /// getNotionalTransferExport kill it in their finally blocks.
        /// </summary>
        Ldcommon.ldclasslibrary oLdCommon = null;
        public dalNormalInterDepository(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            _oInfragistics2CommonDB = DBHelper.GetDatabase(CurrUserObj);
            oLdCommon = new Ldcommon.ldclasslibrary();
            // CurrUserObj is set first because both the database lookup and Initconnection use it.
            // The returned string is kept only in a local.
            string lcconnection = DBConnection.Initconnection(CurrUserObj, oLdCommon);
        }

        /// <summary>
        /// Backing field for CurrUserObj, hidden from the debugger's variable windows.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Model.modUser _CurrUserObj;
        public Model.modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }

        /// <summary>
        /// Status text copied from oLdCommon before it is checked and thrown.
        /// </summary>
        private string gcErrorMessage;
       
        /// <summary>
        /// OptionType selects the log text, the option id, the slip book code and the option passed
        /// on. Only NOTIONAL and NOTIONALCLOSURE change the slip book code and tnOptionselected.
        /// POOL changes only the log entry, and any other value takes the normal path.
        /// </summary>
        public System.Data.DataSet GetNormalDepository(long tnLastserialno, string tcSlipbookxmlfile , string tcDpid , string tcDepository , int tnOptionselected , string tcExchangecode , System.DateTime tdExecutiondate , int tnEntireserialno , long tnStartserial , long tnEndserial , string tcParentbroker , string tcOperation , int tnReinitialize , int tnClubisin , string tcOrderby , double tnMarketvalue , string OptionType = "") 
        {
            System.Data.DataSet loDataset = null;
            try
            {
                // Default log text and option id. The branch below replaces both for the three
                // special option types.
                string lcOption = "DEMAT NORMAL AND INTER DEPOSITORY [" + tcDpid;
                int tnOption = 1448;

                if (OptionType == "NOTIONAL" || OptionType == "NOTIONALCLOSURE" || OptionType == "POOL")
                {
                    if (OptionType == "NOTIONAL")
                    {
                        lcOption = "NOTIONAL [" + tcDpid;
                        tnOption = 860;
                    }
                    else if (OptionType == "POOL")
                    {
                        tnOption = 862;
                        lcOption = "POOL TO POOL CONVERSION [" + tcDpid; 
                    }
                    else
                    {
                        lcOption = "NOTIONAL CLOSURE [" + tcDpid;
                        tnOption = 792;
                    }
                }
                // Logged before the slip book is fetched, so the entry exists even when a later
                // step throws.
                new dalLDClassLibrary(this.CurrUserObj).OptionHistory("474208", lcOption, tnOption, "Select di_dematslip", "", "", 0, true, 1);
                Ldcommon.ldclasslibrary oaldeRia = new Ldcommon.ldclasslibrary();
                System.Data.DataTable loDataslipLoaded;
                // Slip book code by option type: NOTIONAL uses 8, NOTIONALCLOSURE uses 6, and
                // anything else uses 1.
                if (OptionType == "NOTIONAL")
                    loDataslipLoaded = oaldeRia.getslipbook(8, 0, "", "", "", this.oLdCommon);
                else if (OptionType == "NOTIONALCLOSURE")
                    loDataslipLoaded = oaldeRia.getslipbook(6, 0, "", "", "", this.oLdCommon);
                else
                    loDataslipLoaded = oaldeRia.getslipbook(1, 0, "", "", "", this.oLdCommon); 
                // Named before WriteXml, which refuses a DataTable without a name.
                loDataslipLoaded.TableName = "TblDematslip";
                
                // The download path, a backslash and a new GUID, so runs do not share a file.
                string FileName = string.Format("{0}\\" + Guid.NewGuid().ToString() + ".xml", bllBase.getDownloadPath());
                loDataslipLoaded.WriteXml(FileName, XmlWriteMode.WriteSchema);
                dematInstructions.deminst oDeminst = new dematInstructions.deminst();
                // For the two notional types the caller's tnOptionselected is replaced by the same
                // code used for the slip book (6 or 8). For other types it passes through
                // unchanged.
                if (OptionType == "NOTIONAL" || OptionType == "NOTIONALCLOSURE")
                {
                    if (OptionType == "NOTIONALCLOSURE")
                        tnOptionselected = 6;
                    else
                        tnOptionselected = 8;
                }
                
                // Passed to DematInstruction as the common file format; it is always 0 from this
                // method.
                int iCommonFileFormat = 0;

                // The execution date is cut to its date part before the call.
                loDataset = oDeminst.DematInstruction(this.oLdCommon, tnLastserialno, FileName, tcDpid, tcDepository, tnOptionselected, tcExchangecode, tdExecutiondate.Date, tnEntireserialno, tnStartserial, tnEndserial, tcParentbroker, tcOperation, tnReinitialize, tnClubisin, tcOrderby, tnMarketvalue, iCommonFileFormat);
                this.gcErrorMessage = this.oLdCommon.gcErrormessage;
                // The status is passed through ODBCError.ErrorList before it is thrown. The other
                // methods here throw the raw text.
                if (ErrorHelper.HasError(this.gcErrorMessage))
                    throw new System.Exception(ODBCError.ErrorList(this.gcErrorMessage));
                return loDataset;
            }
            finally
            {
                // Runs whether DematInstruction succeeded or something threw.
                DBConnection.Kill(this.oLdCommon);
            }
        }
        /// <summary>
        /// Returns SQL text, not a directory. The query selects systemcode from the ldmaster row
        /// with the fixed account and book codes shown.
        /// </summary>
        public string DirPath()
        {
            string lPath = "Select systemcode from ldmaster where Metaaccountcode=1 and Majoraccountcode=3 and Subaccountcode=2 and Minoraccountcode=2 and Bookcode=999"; 
            return lPath;
        }   
        /// <summary>
        /// Takes the first cell of the first row as the path. An empty table makes the row index
        /// throw an IndexOutOfRangeException.
        /// </summary>
        private Model.GetDirPath PathGet(System.Data.DataTable lcTable)
        {
            Model.GetDirPath loRecord = new Model.GetDirPath();
            loRecord.DirPath = lcTable.Rows[0][0].ToString();
            return loRecord;
        }

        /// <summary>
        /// Adds each named column that the table does not already have.
        /// </summary>
        private static void AddMissingColumns(System.Data.DataTable toTable, params string[] tcColumns)
        {
            // DataColumnCollection.Contains ignores case, so a name that differs only in case from
            // an existing column is not added again. Added columns hold strings.
            foreach (string lcColumn in tcColumns)
                if (!toTable.Columns.Contains(lcColumn))
                    toTable.Columns.Add(lcColumn);
        }

        /// <summary>
        /// Writes the slip book to XML, then passes the file, the download path and the caller's
        /// options to DematInsertion's Notionalpooltopoolconversion with data session id 0 and an
        /// empty backend. Both out values come from that call, and oLdCommon is killed in the
        /// finally block.
        /// </summary>
        public System.Data.DataTable getNotionalTransfer(string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcRcbdlfile,System.DateTime tdTransactiondate, string tcBooktype, string tcDepository, string tcExchangeOperation, out string tcFiletoimport, int tnDirectpayoutallocation, string tcNsdlbooktype,  string tcCdslbooktype, System.DateTime tdExecutiondate, string tcFiletype, out System.Data.DataTable loNotional, Model.GetDirPath tcOutputlocation, int tnCommonFileformat) 
        {
            try
            {
                System.Data.DataTable dtNotionalpool = null;
                Ldcommon.ldclasslibrary oAldeRia = new Ldcommon.ldclasslibrary();
                Ldcommon.ldclasslibrary oLDmaster = new Ldcommon.ldclasslibrary();
                DematInsertion.DematInsert objDematInsert = new DematInsertion.DematInsert();
                // The slip book is always fetched with code 1 here, whatever the book type.
                System.Data.DataTable loDataslipLoaded = oAldeRia.getslipbook(1, 0, "", "", "", this.oLdCommon);
                loDataslipLoaded.TableName = "TblDematslip";

                string filename = string.Format("{0}\\" + Guid.NewGuid().ToString() + ".xml", bllBase.getDownloadPath());
                loDataslipLoaded.WriteXml(filename, XmlWriteMode.WriteSchema);
               
                int tnDatasessionId = 0;
                // The download path is passed as the common file path, so files from the
                // conversion go to the same folder as the slip book XML.
                string commonfilepath = bllBase.getDownloadPath();
                string tcBackend = "";
                dtNotionalpool = objDematInsert.Notionalpooltopoolconversion(tnDatasessionId, tcExchangecode, tcBooktypecode, tnSettlement, oLdCommon, tcRcbdlfile, tdTransactiondate, commonfilepath, tcBackend, tcBooktype, tcDepository, tcExchangeOperation, out tcFiletoimport, tnDirectpayoutallocation, tcNsdlbooktype, tcCdslbooktype, oAldeRia, oLDmaster, tdExecutiondate, filename, tcFiletype, out loNotional, tnCommonFileformat);
               
                // The raw status text is thrown.
                this.gcErrorMessage = this.oLdCommon.gcErrormessage;
                if (ErrorHelper.HasError(this.gcErrorMessage))
                    throw new System.Exception(this.gcErrorMessage);
                return dtNotionalpool;
            }
            finally
            {
                DBConnection.Kill(this.oLdCommon);
            }
            
        }

        /// <summary>
        /// Calls DematInsertion's ExportDematNotional and returns its string result, with the
        /// exported table in tcFileName.
        /// </summary>
        public string getNotionalTransferExport(string tcFilepath, string tcXmlFile, System.DateTime tdExecutiondate, int tnDirectexport, int tnTransnet, int tnSettlementPocket , string tcDepository , string tcOperation , string tcExchangecode , int tnSettlement , string tcGroupCode , string tcDpCode , out System.Data.DataTable tcFileName , int tnCommonFileformat) 
            {
            DematInsertion.DematInsert objDematInsert = new DematInsertion.DematInsert();
            Ldcommon.ldclasslibrary oAldeRia = new Ldcommon.ldclasslibrary();
            try
            {
                string sRetVal = string.Empty;
                tcFileName = new DataTable();
                 // oLdCommon supplies the connection and status, and oAldeRia is a second library
                 // object created for this call.
                 sRetVal = objDematInsert.ExportDematNotional(this.oLdCommon, oAldeRia, tcFilepath, tcXmlFile, tdExecutiondate, tnDirectexport,
                                                                    tnTransnet, tnSettlementPocket, tcDepository,
                                                                    tcOperation, tcExchangecode, tnSettlement,
                                                                    tcGroupCode,
                                                                    tcDpCode, out tcFileName, tnCommonFileformat);
                this.gcErrorMessage = this.oLdCommon.gcErrormessage;
                if (ErrorHelper.HasError(this.gcErrorMessage))
                {
                    throw new System.Exception(this.gcErrorMessage);   
                }
                return sRetVal;
            }
            finally
            {
                // On every path oLdCommon is killed, and both helper objects are disposed and
                // their references dropped.
                DBConnection.Kill(this.oLdCommon);
                objDematInsert.Dispose();
                objDematInsert = null;
                oAldeRia.Dispose();
                oAldeRia = null;
            }
        }
        /// <summary>
        /// Returns slip quantities for the user's firm and year on the given exchange, summed per
        /// group. Only rows with settlement state 0, no change of entitlement, no takeover value
        /// and club entry 0 to 3 count, and the reversal form numbers are left out. The sums are
        /// joined to ISIN details and a fixed ldmaster account row.
        /// </summary>
        public System.Data.DataSet GetDetailsforPoolToPrincipal(string Exchange)
        {
            System.Data.DataSet loDataset = new System.Data.DataSet();
            System.Data.Common.DbCommand loCommand = null;
            string lcSqlCommand = string.Empty;
            try
            {
                // MA_EXDATE is one pipe-joined text: the entitlement flag (0 when null), the scrip
                // code, the scrip name and the ex-date.
                lcSqlCommand = "SELECT distinct nvl(B.DI_CHANGEOFENTITLEMENT,0) ||'|'||C.MA_SCRIPCODE ||'|'||C.MA_SCRIPNAME ||'|'||C.MA_EXDATE as MA_EXDATE,b.di_isin,nvl(B.DI_NEWISIN,'') as di_newisin,b.di_settlstate,b.di_executiondate,b.di_broker,b.di_dpbeneficiarycode,b.di_pan,ldmast.ma_name,b.di_folioorbenino";
                lcSqlCommand += ",e.di_sharesqty from ldmaster ldmast  ";
                // The firm number and financial year are concatenated into the SQL. Only Exchange
                // has its single quotes doubled.
                lcSqlCommand = lcSqlCommand + "INNER JOIN (SELECT DI_FIRMNUMBER,DI_YEAR,DI_CHANGEOFENTITLEMENT,DI_ACCOUNTTYPE,DI_ISIN,DI_NEWISIN,DI_SETTLSTATE,DI_EXECUTIONDATE,DI_BROKER,DI_DPBENEFICIARYCODE,DI_PAN,DI_FOLIOORBENINO, SUM(DI_SHARESQTY) AS DI_SHARESQTY FROM LDDEMATSLIP WHERE LDDEMATSLIP.DI_FIRMNUMBER = " + CurrUserObj.FirmNumber + " AND DI_SEBIFORMNO <> 'REVERSAL' AND DI_SEBIFORMNO <> 'SNREVERSAL' AND DI_CLUBENTRY IN (0,1,2,3) AND DI_TAKEOVERVALUE = 0 AND DI_EXCHANGE ='" + Exchange?.Replace("'", "''") + "' AND DI_SETTLSTATE = 0 AND DI_CHANGEOFENTITLEMENT = 0 AND DI_YEAR = '" + CurrUserObj.FinancialYear + "'";
                // DI_UNITTYPE is grouped but not selected, so rows that differ only in unit type
                // stay as separate rows.
                lcSqlCommand = lcSqlCommand + " GROUP BY DI_FIRMNUMBER,DI_YEAR,DI_CHANGEOFENTITLEMENT,DI_ISIN,DI_NEWISIN,DI_UNITTYPE,DI_SETTLSTATE,DI_EXECUTIONDATE,DI_BROKER,DI_DPBENEFICIARYCODE,DI_PAN,DI_FOLIOORBENINO,DI_ACCOUNTTYPE) B ON ldmast.ma_metaaccountcode = 11 AND ldmast.ma_majoraccountcode = 0 AND ldmast.ma_subaccountcode = 0 AND ldmast.ma_minoraccountcode = 0 AND ldmast.ma_bookcode = 999 INNER JOIN lddematmaster e ON B.DI_FIRMNUMBER = e.ma_firmnumber AND B.DI_YEAR = e.ma_year AND B.DI_ISIN = e.ma_isin left outer join ldcompanymaster c on B.DI_ISIN = c.ma_isin WHERE ldmast.ma_year = '" + CurrUserObj.FinancialYear + "'";

                loCommand = _oInfragistics2CommonDB.GetSqlStringCommand(lcSqlCommand);
                // Adds an output cursor parameter named FOR_MAIN to the command before it runs.
                DBHelper.AddCursor(ref loCommand , "FOR_MAIN");
                loDataset = _oInfragistics2CommonDB.ExecuteDataSet(loCommand);
            }
            finally
            {
                if (loCommand != null)
                {
                    loCommand.Dispose();
                }
            }
            return loDataset;
        }

        /// <summary>
        /// Uses the library object passed in. It checks the environment, the setup dates, the file
        /// type, the operation and the input file, then loads two ISIN lists. loRawdata2 is built
        /// from the database and the instruction file, and loRawdata from the rows that match both
        /// lists. It claims slip serials, then deletes and re-inserts the settlement's slip rows. A
        /// failure leaves a coded message in gcErrormessage and returns null.
        /// </summary>
        public System.Data.DataTable Notionalpooltopoolconversion(int tnDatasessionid, string tcExchangecode, string tcBooktypecode, int tnSettlement, Ldcommon.ldclasslibrary loLdcommon, string tcRcbdlfile, DateTime tdTransactiondate, string tcFilepath, string tcBackend, string tcBooktype, string tcDepository, string tcExchangeOperation, out string tcFiletoimport, int tnDirectpayoutallocation, string tcNsdlbooktype, string tcCdslbooktype, Ldcommon.ldclasslibrary loAldeRia, Ldcommon.ldclasslibrary loLdmasters, DateTime tdExecutiondate, string tcSlipbookxmlfile, string tcFiletype, out System.Data.DataTable tblNotpltopl, int tnCommonfileformat)
        {
            // Both out values start as null. tcFiletoimport is given no other value in this
            // method.
            tblNotpltopl = null;
            tcFiletoimport = null;
            // A 32-bit process on a 64-bit system is refused, and the connection is closed. This
            // check runs before the try, so the finally block does not run for it.
            if (Environment.Is64BitOperatingSystem && Environment.Is64BitProcess == false)
            {
                loLdcommon.gcErrormessage = "UMTLERR1339 - As you are running the software in Intellect Desktop, kindly switch to Intellect64";
                if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                return null;
            }

            // A closed connection returns null before the try, without closing or disposing
            // anything.
            if (loLdcommon.gcConn.State != ConnectionState.Open)
            {
                loLdcommon.gcErrormessage = "UMTLERR1131- Connection Error ";
                return null;
            }
            StreamReader rcfile = null;
            String commondmltxt = String.Empty;
            String[] lineToRead;
            int count = 1;
            int LineNo = 0;
            try
            {
                System.Data.DataTable toFinalAggregation = new System.Data.DataTable();
               
                // Row 0 of the setup parameters supplies the FromDate and ToDate bounds checked
                // below.
                toFinalAggregation = loLdcommon.getsetupparameters(1, 1);
                // getsetupparameters reports success with a message starting "OK". Anything else
                // counts as failure, and the method returns null with that message left in place.
                // A message shorter than two characters throws in Substring and lands in the
                // catch.
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    if (toFinalAggregation != null)
                        if (toFinalAggregation.Rows != null)
                            toFinalAggregation.Rows.Clear();
                    toFinalAggregation = null;
                    return null;
                }
                // Only the trimmed file type "AGG SRC GRP" is accepted. The message echoes the
                // trimmed value.
                if (tcDepository.Trim() != "AGG SRC GRP")
                {
                    loLdcommon.gcErrormessage = "UMTLERR1332 Check the File Type " + tcDepository.Trim();
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    if (toFinalAggregation != null)
                        if (toFinalAggregation.Rows != null)
                            toFinalAggregation.Rows.Clear();
                    toFinalAggregation = null;
                    return null;
                }
                // The execution date must lie within FromDate and ToDate of setup row 0, both ends
                // included.
                if (tdExecutiondate < Convert.ToDateTime(toFinalAggregation.Rows[0]["FromDate"]) || tdExecutiondate > Convert.ToDateTime(toFinalAggregation.Rows[0]["ToDate"]))
                {
                    loLdcommon.gcErrormessage = "UMTLERR1335 - past date of financial year";
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    if (toFinalAggregation != null)
                        if (toFinalAggregation.Rows != null)
                            toFinalAggregation.Rows.Clear();
                    toFinalAggregation = null;
                    return null;
                }
                // Only ADD and D are accepted, after trimming. ADD reads a fixed-width file and D
                // a comma-separated one.
                if (tcExchangeOperation.Trim() != "ADD" && tcExchangeOperation.Trim() != "D")
                {
                    loLdcommon.gcErrormessage = "UMTLERR1336 - Unavailability of Settlement Type Add/Delete for Aggregation";
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    if (toFinalAggregation != null)
                        if (toFinalAggregation.Rows != null)
                            toFinalAggregation.Rows.Clear();
                    toFinalAggregation = null;
                    return null;
                }
                // A null or empty path and a missing file get separate messages.
                if (string.IsNullOrEmpty(tcRcbdlfile))
                {
                    loLdcommon.gcErrormessage = "UMTLERR1333 - Demat Instruction File Doesn't Exists, Kindly Try Again !";
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    if (toFinalAggregation != null)
                        if (toFinalAggregation.Rows != null)
                            toFinalAggregation.Rows.Clear();
                    toFinalAggregation = null;
                    return null;
                }
                if (!File.Exists(tcRcbdlfile))
                {
                    loLdcommon.gcErrormessage = "UMTLERR1333 - demat instruction " + tcRcbdlfile + " file doesn't exist.";
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    if (toFinalAggregation != null)
                        if (toFinalAggregation.Rows != null)
                            toFinalAggregation.Rows.Clear();
                    toFinalAggregation = null;
                    return null;
                }
                // Settlement master lookup with transaction code 5 and the current time. It
                // signals success with "OK", and an empty result is a separate error.
                Int32 liTransaction = 5;
                System.Data.DataTable tblSetupparameters = new System.Data.DataTable();
                tblSetupparameters = loAldeRia.getSettlementmaster(tnDatasessionid, liTransaction, tcExchangecode, tcBooktypecode, tnSettlement, DateTime.Now, loLdcommon);
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    if (tblSetupparameters != null)
                        if (tblSetupparameters.Rows != null)
                            tblSetupparameters.Rows.Clear();
                    tblSetupparameters = null;
                    if (toFinalAggregation != null)
                        if (toFinalAggregation.Rows != null)
                            toFinalAggregation.Rows.Clear();
                    toFinalAggregation = null;
                    return null;
                }
                if (tblSetupparameters.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "UMTLERR1337 - Settlement master related to settlementnumber not available.";
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    if (tblSetupparameters != null)
                        if (tblSetupparameters.Rows != null)
                            tblSetupparameters.Rows.Clear();
                    tblSetupparameters = null;
                    if (toFinalAggregation != null)
                        if (toFinalAggregation.Rows != null)
                            toFinalAggregation.Rows.Clear();
                    toFinalAggregation = null;
                    return null;
                }
                string commonpath = "";
                // A blank file path falls back to the system temp folder.
                if (tcFilepath.Trim() == "")
                {
                    commonpath = System.IO.Path.GetTempPath();
                }
                else
                {
                    commonpath = tcFilepath.Trim();
                }
                if (!System.IO.Directory.Exists(commonpath))
                {
                    // The folder is created when it is missing. A failed create returns null, and
                    // no message is set by this method.
                    bool rtn = loLdcommon.Createdirectory(commonpath);
                    if (!rtn)
                    {
                        if (tblSetupparameters != null)
                            if (tblSetupparameters.Rows != null)
                                tblSetupparameters.Rows.Clear();
                        tblSetupparameters = null;
                        if (toFinalAggregation != null)
                            if (toFinalAggregation.Rows != null)
                                toFinalAggregation.Rows.Clear();
                        toFinalAggregation = null;
                        return null;
                    }
                }
                System.Data.DataTable tblDematerialisationMaster = new System.Data.DataTable();
                // ISIN list limited to one fixed five-character ISIN prefix. This library call
                // signals success with a status starting "00", not "OK".
                tblDematerialisationMaster = loAldeRia.getcompanylisttable(8, 1, "LEFT(MA_ISIN,5) = 'INE09'", "MA_ISIN", "", "", loLdcommon);
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "00")
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    if (tblSetupparameters != null)
                        if (tblSetupparameters.Rows != null)
                            tblSetupparameters.Rows.Clear();
                    tblSetupparameters = null;
                    if (toFinalAggregation != null)
                        if (toFinalAggregation.Rows != null)
                            toFinalAggregation.Rows.Clear();
                    toFinalAggregation = null;
                    if (tblDematerialisationMaster != null)
                        if (tblDematerialisationMaster.Rows != null)
                            tblDematerialisationMaster.Rows.Clear();
                    tblDematerialisationMaster = null;
                    return null;
                }
                // Keying the table on MA_ISIN lets Rows.Find look it up in the matching loops.
                tblDematerialisationMaster.PrimaryKey = new DataColumn[] { tblDematerialisationMaster.Columns["MA_ISIN"] };
                // Back-office list for all ISINs, also checked for the "00" prefix.
                System.Data.DataTable tblBackOffice = loLdmasters.getIsinmaster(1, 1, "ALL", "", "", tcBackend, 1, loLdcommon);
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "00")
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    if (tblBackOffice != null)
                    {
                        if (tblBackOffice.Rows != null)
                            tblBackOffice.Rows.Clear();
                        tblBackOffice.Dispose();
                    }
                    if (tblSetupparameters != null)
                        if (tblSetupparameters.Rows != null)
                            tblSetupparameters.Rows.Clear();
                    tblSetupparameters = null;
                    if (toFinalAggregation != null)
                        if (toFinalAggregation.Rows != null)
                            toFinalAggregation.Rows.Clear();
                    toFinalAggregation = null;
                    if (tblDematerialisationMaster != null)
                        if (tblDematerialisationMaster.Rows != null)
                            tblDematerialisationMaster.Rows.Clear();
                    tblDematerialisationMaster = null;
                    return null;
                }
                System.Data.DataTable loRawdata = new System.Data.DataTable();
                System.Data.DataTable loRawdata2 = new System.Data.DataTable();
                // ADD path: loRawdata2 starts from slip totals with settlement state 2, and
                // loRawdata from worksheet trades. The fixed-width file then adds rows to
                // loRawdata2.
                if (tcExchangeOperation.Trim() == "ADD")
                {
                    commondmltxt = "";
                    // Summed quantity per ISIN, beneficiary account and depository. The highest
                    // serial among slips with settlement state 0 is repeated on every row.
                    commondmltxt = " SELECT nvl(sum(di_sharesqty),0)";
                    commondmltxt += " ";
                    commondmltxt += " As sum_SHARESQTY,DI_ISIN ,di_beneficiaryaccnumber,";
                    commondmltxt += " (SELECT MAX(DI_SERIALNO) from lddematslip where DI_SETTLSTATE=0) as Max_Serialno,DI_DEPOSITORY from lddematslip";
                    commondmltxt += " where di_trversiondleted=0 and di_instructionstatus=1 and di_settlstate=2 and di_sebiformno <>'REVERSAL'";
                    commondmltxt += " and di_sebiformno <>'SNREVERSAL'";
                    commondmltxt += " group by DI_ISIN ,";
                    commondmltxt += " di_beneficiaryaccnumber,DI_DEPOSITORY ";
                    commondmltxt += " ";
                    commondmltxt += " order by DI_DEPOSITORY,DI_ISIN";
                    loLdcommon.moDataadapter = new OracleDataAdapter(commondmltxt, loLdcommon.gcConn);
                    Int32 TradingrowAffected = loLdcommon.moDataadapter.Fill(loRawdata2);
                    commondmltxt = "";
                    // Worksheet rows for six instruction types, joined to trades, unit issues, the
                    // DP list, the company, library and book text, with columns renamed to match
                    // the slip layout.
                    commondmltxt += " SELECT ws_firmnumber as DI_firmnumber,uy_companyname,";
                    commondmltxt += " ws_instype as di_sebiformno,ws_depository as DI_DEPOSITORY,";
                    commondmltxt += " nvl(tr_execdate,ws_sentdate) as DI_executiondate,LIB_SYSCODE as DI_brokercode,";
                    commondmltxt += " ws_customerac as di_PAN,";
                    commondmltxt += " tl_quantity as DI_SHARESQTY,";
                    commondmltxt += " ws_allotreceiveid as DI_folioorbenino,";
                    commondmltxt += " '' as DI_DPBENEFICIARYCODE,";
                    commondmltxt += " 0 as DI_SETTLSTATE,";
                    commondmltxt += " ws_tcserial as DI_FIRMTRNO,";
                    commondmltxt += " ws_DPID as DI_DPID,";
                    commondmltxt += " DY_CMBP_ID as DI_CMBPIDNO,";
                    commondmltxt += " DY_DpbeneficiaryCode as DI_CLIENTID,";
                    commondmltxt += " DY_BENEFIEIRIARYNAME as DI_CLIENTNAME,";
                    commondmltxt += " ws_distinstno as DI_DEMATINSTRUCTNUMBER,";
                    commondmltxt += " ws_tcserial as DI_EXTERNALSERIALNO,";
                    commondmltxt += " '' as DI_EXTRAREFERENCENUMBER,";
                    commondmltxt += " tl_isin as DI_ISIN,";
                    commondmltxt += " tr_settno as DI_SETTLMENTNUMBER,";
                    commondmltxt += " tr_exchange as DI_EXCHANGE,";
                    commondmltxt += " tr_bookcode as DI_BOOKTYPE,";
                    commondmltxt += " 'JOURNAL' as DI_DEMATREASON,";
                    commondmltxt += " ws_exectime as DI_TIME,";
                    commondmltxt += " E2.XB_BOOKTYPETEXT AS DI_BOOKTYPETEXT,'NOTIONAL SETTLEMENT' AS DI_DEMATREASONDESC,DeliveryClientCode AS DI_DELIVERYACCOUNTNO,DY_CMBP_ID AS DI_DELIVERYCMBPID from ldworksheet";
                    commondmltxt += " left outer join ldtrade on tr_tcserial = ws_tcserial";
                    commondmltxt += " left outer join lbunitissueno on tr_tcserial = tl_tcserial and tl_updatedtoledger=1 and tl_sharestype <> 'F' ";
                    commondmltxt += " left outer join lddplistmaster on dy_dpcode = tl_dpid and dy_dpcode = tr_dpid and dy_dpcode = ws_dpid and dy_bankholderaccountno = tl_accountnumber and dy_bankholderaccountno = tr_accountnumber and dy_bankholderaccountno = ws_accountnumber";
                    commondmltxt += " LEFT OUTER JOIN LDCOMPANYMASTER on TL_ISIN = uy_isin";
                    commondmltxt += " LEFT OUTER JOIN LDLIBMASTER  ON LIB_CODE = WS_LIBRARYCD AND LIB_CLASSCD = 'TREXPCODE'";
                    commondmltxt += " Left outer join bkxrefbook e2 on e2.xb_bookcode = tr_bookcode";
                    commondmltxt += " where ws_instype in ('AT','RO','BC','CS','RM','DM') and tl_morder = 0";
                    commondmltxt += " and  tr_consumedchildoldorderno != 'F' and tr_childoldorderno ='F'";
                    commondmltxt += " ";
                    commondmltxt += " order by DI_DEPOSITORY,DI_ISIN";
                    loLdcommon.moDataadapter = new OracleDataAdapter(commondmltxt, loLdcommon.gcConn);
                    Int32 TradingrowAffected1 = loLdcommon.moDataadapter.Fill(loRawdata);
                    // Adds the columns the file parsing and the matching loop write to, where the
                    // queries did not return them.
                    AddMissingColumns(loRawdata2, "di_DP_id", "di_clientname", "di_dematreason", "di_sebiformno", "di_accounttype", "di_unittype", "di_remarks", "di_extrareferencenumber");
                    AddMissingColumns(loRawdata, "di_max_srno", "di_DP_id", "ma_name", "di_lastmoddate");

                    // This reader stays open until the close after the insert block, or until the
                    // catch.
                    rcfile = File.OpenText(tcRcbdlfile);
                    while (rcfile.Peek() != -1)
                    {
                        LineNo++;
                        string line = rcfile.ReadLine();
                        double lnRetval;
                        // A line is used only when characters 60 to 71 parse as a number and
                        // characters 108 to 123 are blank. A line shorter than 124 characters
                        // makes Substring throw and ends the method through the catch.
                        if (double.TryParse(line.Substring(60, 12), out lnRetval) && string.IsNullOrEmpty(line.Substring(108, 16).Trim()))
                        {
                            DataRow row = loRawdata2.NewRow();
                            // Fixed-width layout: 0 to 6 into di_isin, 7 to 18 into di_DP_id, 19
                            // to 59 into di_clientname, 60 to 71 as a number into di_dematreason,
                            // 72 to 73 into di_accounttype, 74 to 77 into di_unittype, 78 to 107
                            // into di_remarks, and 108 to 123 into di_extrareferencenumber.
                            row["di_isin"] = line.Substring(0, 7);
                            row["di_DP_id"] = line.Substring(7, 12);
                            row["di_clientname"] = line.Substring(19, 41);
                            if (double.TryParse(line.Substring(60, 12), out lnRetval))
                            {
                                row["di_dematreason"] = Convert.ToDouble(line.Substring(60, 12));
                                row["di_sebiformno"] = "NORMAL";
                            }
                            else
                            {
                                row["di_dematreason"] = 0;
                                row["di_sebiformno"] = "NORMALERROR";
                            }
                            row["di_accounttype"] = line.Substring(72, 2);
                            row["di_unittype"] = line.Substring(74, 4);
                            row["di_remarks"] = line.Substring(78, 30);
                            row["di_extrareferencenumber"] = line.Substring(108, 16);
                            loRawdata2.Rows.Add(row);
                        }
                    }
                    // Every loRawdata2 row, from the query or the file, is matched by comparing
                    // its di_DP_id text with ma_isin in the back-office list. Single quotes are
                    // doubled for the Select filter.
                    for (Int32 i = 0; i <= loRawdata2.Rows.Count - 1; i++)
                    {
                        System.Data.DataRow[] tblDemat = tblBackOffice.Select("ma_isin = '" + loRawdata2.Rows[i]["di_DP_id"]?.ToString()?.Replace("'", "''") + "'");
                        if (tblDemat.Length > 0)
                        {
                            // A back-office match must also be found in the ISIN list. Then a
                            // loRawdata row is added with the loop index as di_max_srno and the
                            // company name from the ISIN list; otherwise "NO ISIN" is appended to
                            // the row's form number. Rows with no back-office match are left as
                            // they are.
                            System.Data.DataRow foundproduct = tblDematerialisationMaster.Rows.Find(new object[] { tblDemat[0]["ma_isin"] });
                            if (foundproduct != null)
                            {
                                System.Data.DataRow row = loRawdata.NewRow();
                                row["di_max_srno"] = i;
                                row["di_DP_id"] = loRawdata2.Rows[i]["di_DP_id"];
                                row["di_isin"] = tblDemat[0]["ma_isin"];
                                row["ma_name"] = foundproduct["ma_companyname"];
                                row["di_dematreason"] = loRawdata2.Rows[i]["di_dematreason"];
                                row["di_lastmoddate"] = "NORMAL";
                                loRawdata.Rows.Add(row);
                            }
                            else
                            {
                                loRawdata2.Rows[i]["di_sebiformno"] = loRawdata2.Rows[i]["di_sebiformno"]?.ToString()?.Trim() + "NO ISIN";
                            }
                        }
                    }
                }
                else
                {
                    // D path: the same two queries, except that the slip totals use settlement
                    // state 1.
                    commondmltxt = "";
                    commondmltxt = " SELECT nvl(sum(di_sharesqty),0)";
                    commondmltxt += " ";
                    commondmltxt += " As sum_SHARESQTY,DI_ISIN ,di_beneficiaryaccnumber,";
                    commondmltxt += " (SELECT MAX(DI_SERIALNO) from lddematslip where DI_SETTLSTATE=0) as Max_Serialno,DI_DEPOSITORY from lddematslip";
                    commondmltxt += " where di_trversiondleted=0 and di_instructionstatus=1 and di_settlstate=1 and di_sebiformno <>'REVERSAL'";
                    commondmltxt += " and di_sebiformno <>'SNREVERSAL'";
                    commondmltxt += " group by DI_ISIN ,";
                    commondmltxt += " di_beneficiaryaccnumber,DI_DEPOSITORY ";
                    commondmltxt += " ";
                    commondmltxt += " order by DI_DEPOSITORY,DI_ISIN";
                    loLdcommon.moDataadapter = new OracleDataAdapter(commondmltxt, loLdcommon.gcConn);
                    Int32 TradingrowAffected = loLdcommon.moDataadapter.Fill(loRawdata2);
                    commondmltxt = "";
                    commondmltxt += " SELECT ws_firmnumber as DI_firmnumber,uy_companyname,";
                    commondmltxt += " ws_instype as di_sebiformno,ws_depository as DI_DEPOSITORY,";
                    commondmltxt += " nvl(tr_execdate,ws_sentdate) as DI_executiondate,LIB_SYSCODE as DI_brokercode,";
                    commondmltxt += " ws_customerac as di_PAN,";
                    commondmltxt += " tl_quantity as DI_SHARESQTY,";
                    commondmltxt += " ws_allotreceiveid as DI_folioorbenino,";
                    commondmltxt += " '' as DI_DPBENEFICIARYCODE,";
                    commondmltxt += " 0 as DI_SETTLSTATE,";
                    commondmltxt += " ws_tcserial as DI_FIRMTRNO,";
                    commondmltxt += " ws_DPID as DI_DPID,";
                    commondmltxt += " DY_CMBP_ID as DI_CMBPIDNO,";
                    commondmltxt += " DY_DpbeneficiaryCode as DI_CLIENTID,";
                    commondmltxt += " DY_BENEFIEIRIARYNAME as DI_CLIENTNAME,";
                    commondmltxt += " ws_distinstno as DI_DEMATINSTRUCTNUMBER,";
                    commondmltxt += " ws_tcserial as DI_EXTERNALSERIALNO,";
                    commondmltxt += " '' as DI_EXTRAREFERENCENUMBER,";
                    commondmltxt += " tl_isin as DI_ISIN,";
                    commondmltxt += " tr_settno as DI_SETTLMENTNUMBER,";
                    commondmltxt += " tr_exchange as DI_EXCHANGE,";
                    commondmltxt += " tr_bookcode as DI_BOOKTYPE,";
                    commondmltxt += " 'JOURNAL' as DI_DEMATREASON,";
                    commondmltxt += " ws_exectime as DI_TIME,";
                    commondmltxt += " E2.XB_BOOKTYPETEXT AS DI_BOOKTYPETEXT,'NOTIONAL SETTLEMENT' AS DI_DEMATREASONDESC,DeliveryClientCode AS DI_DELIVERYACCOUNTNO,DY_CMBP_ID AS DI_DELIVERYCMBPID from ldworksheet";
                    commondmltxt += " left outer join ldtrade on tr_tcserial = ws_tcserial";
                    commondmltxt += " left outer join lbunitissueno on tr_tcserial = tl_tcserial and tl_updatedtoledger=1 and tl_sharestype <> 'F' ";
                    commondmltxt += " left outer join lddplistmaster on dy_dpcode = tl_dpid and dy_dpcode = tr_dpid and dy_dpcode = ws_dpid and dy_bankholderaccountno = tl_accountnumber and dy_bankholderaccountno = tr_accountnumber and dy_bankholderaccountno = ws_accountnumber";
                    commondmltxt += " LEFT OUTER JOIN LDCOMPANYMASTER on TL_ISIN = uy_isin";
                    commondmltxt += " LEFT OUTER JOIN LDLIBMASTER  ON LIB_CODE = WS_LIBRARYCD AND LIB_CLASSCD = 'TREXPCODE'";
                    commondmltxt += " Left outer join bkxrefbook e2 on e2.xb_bookcode = tr_bookcode";
                    commondmltxt += " where ws_instype in ('AT','RO','BC','CS','RM','DM') and tl_morder = 0";
                    commondmltxt += " and  tr_consumedchildoldorderno != 'F' and tr_childoldorderno ='F'";
                    commondmltxt += " ";
                    commondmltxt += " order by DI_DEPOSITORY,DI_ISIN";
                    loLdcommon.moDataadapter = new OracleDataAdapter(commondmltxt, loLdcommon.gcConn);
                    Int32 TradingrowAffected1 = loLdcommon.moDataadapter.Fill(loRawdata);
                    // Columns the CSV parsing and the matching loop write to.
                    AddMissingColumns(loRawdata2, "di_sebiformno", "ma_name", "uy_companyname", "di_executiondate", "di_brokercode", "di_DP_id", "di_dematreason", "di_firmtrno", "DI_MAX_srno");
                    AddMissingColumns(loRawdata, "di_max_srno", "di_DP_id", "ma_name", "di_lastmoddate");

                    string sCompanyTable = string.Empty;
                    // The book type code maps to the text that column 1 (format 0) or column 5
                    // (other formats) must equal. An unlisted code maps to empty text, so only
                    // lines with that column empty can match.
                    if (tnCommonfileformat == 0)
                    {
                        switch (tcBooktypecode.Trim())
                        {
                            case "NPP":
                            case "NPC": sCompanyTable = "D"; break;
                            case "NCP": sCompanyTable = "NSDLASORTA449POOLDR"; break;
                            case "NCC": sCompanyTable = "NSDLASORTA449POOLINDR"; break;
                            case "PPN": sCompanyTable = "NSDLASORTA449CPHDR"; break;
                            case "PCN": sCompanyTable = "NSDLASORTA449HDR"; break;
                            case "CPN": sCompanyTable = "NSDP009"; break;
                            case "CCN": sCompanyTable = "NSDLASORTA449CP"; break;
                            case "PPP": sCompanyTable = "NSDLASORTA449POOL"; break;
                            case "CCC": sCompanyTable = "NSDLASORTA449"; break;
                            default: sCompanyTable = "";
                                break;
                        }
                    }
                    else
                    {
                        switch (tcBooktypecode.Trim())
                        {
                            case "NCP": sCompanyTable = "CDSLMDTPO"; break;
                            case "PPN": sCompanyTable = "CDSLCDTPO"; break;
                            case "PCN": sCompanyTable = "CDSLMDTCO"; break;
                            case "CPN": sCompanyTable = "CDSLCDTCO"; break;
                            case "CCN": sCompanyTable = "CDSLCDTCC"; break;
                            case "PPP": sCompanyTable = "NSDLASORTA449POOL"; break;
                            case "CCC": sCompanyTable = "NSDLASORTA449"; break;
                            default: sCompanyTable = ""; break;
                        }
                    }
                    // The first line is read and discarded as a header.
                    rcfile = File.OpenText(tcRcbdlfile);
                    rcfile.ReadLine();
                    while (rcfile.Peek() != -1)
                    {
                        LineNo++;
                        string line = rcfile.ReadLine();
                        // Blank lines and lines without a comma are skipped. A line with too few
                        // fields throws when indexed and ends the method through the catch.
                        if (string.IsNullOrWhiteSpace(line) || !line.Contains(@","))
                            continue;
                        lineToRead = line.Split(',');
                        if (tnCommonfileformat == 0)
                        {
                            // Format 0 keeps a line when column 1 equals the mapped text, column 8
                            // equals tcDepository, column 2 equals the settlement number, and
                            // column 7 (NOTIONAL PART-1) or column 10 (other file types) parses as
                            // a number. A column 2 that is not an integer makes Convert.ToInt32
                            // throw.
                            if (Convert.ToString(lineToRead[1]).Trim() == sCompanyTable)
                                if (Convert.ToString(lineToRead[8]).Trim() == tcDepository)
                                    if (Convert.ToInt32(lineToRead[2]) == tnSettlement)
                                        if (((tcFiletype == "NOTIONAL PART-1") && double.TryParse(lineToRead[7], out Double lnRetval)) || ((tcFiletype != "NOTIONAL PART-1") && double.TryParse(lineToRead[10], out Double lnRetval2)))
                                        {
                                            DataRow row = loRawdata2.NewRow();
                                            row["di_sebiformno"] = "NORMAL";
                                            row["ma_name"] = "";
                                            row["di_DEPOSITORY"] = lineToRead[0];
                                            row["uy_companyname"] = lineToRead[1];
                                            if (double.TryParse(lineToRead[2], out lnRetval))
                                            {
                                                row["di_executiondate"] = lineToRead[2];
                                                if (Convert.ToInt32(lineToRead[2]) != tnSettlement)
                                                    row["di_sebiformno"] = "INTER";
                                            }
                                            else
                                            {
                                                row["di_executiondate"] = 0;
                                                row["di_sebiformno"] = "NORMAL";

                                            }
                                            // Field map for format 0: 0 depository, 1 company
                                            // text, 2 settlement, 3 broker, 4 ISIN, 5 beneficiary
                                            // account, 6 DP id, 7 quantity, 8 demat reason; for
                                            // other file types also 9 firm number and 10 max
                                            // serial.
                                            row["di_brokercode"] = lineToRead[3];
                                            row["di_isin"] = lineToRead[4];
                                            row["di_beneficiaryaccnumber"] = lineToRead[5];
                                            row["di_DP_id"] = lineToRead[6];
                                            if (double.TryParse(lineToRead[7], out lnRetval))
                                            {
                                                row["sum_sharesqty"] = lineToRead[7];
                                            }
                                            else
                                            {
                                                row["sum_sharesqty"] = 0;
                                                row["di_sebiformno"] = "NORMALERROR";
                                            }
                                            row["di_dematreason"] = lineToRead[8];
                                            // NOTIONAL PART-1 lines carry no firm number or
                                            // serial, so both are set to zero.
                                            if (tcFiletype == "NOTIONAL PART-1")
                                            {
                                                row["di_firmtrno"] = "0";
                                                row["MAX_Serialno"] = 0;
                                            }
                                            else
                                            {
                                                row["di_firmtrno"] = lineToRead[9];
                                                if (double.TryParse(lineToRead[10], out lnRetval2))
                                                {
                                                    row["MAX_Serialno"] = lineToRead[10];
                                                }
                                                else
                                                {
                                                    row["MAX_Serialno"] = 0;
                                                    row["di_sebiformno"] = "NORMALERROR";
                                                }
                                            }
                                            // DI_MAX_srno counts up from the settlement number:
                                            // for settlement 125 the first kept line gets 126 and
                                            // the next 127. count is shared by both formats and
                                            // advances only when a line is kept.
                                            row["DI_MAX_srno"] = tnSettlement + count;
                                            loRawdata2.Rows.Add(row);
                                            count++;
                                        }
                        }
                        else
                        {
                            // Other formats keep a line when column 5 equals the mapped text,
                            // columns 14 and 15 hold two fixed codes, column 13 starts with a
                            // fixed prefix whatever tcDepository is, and column 6 equals the
                            // settlement number.
                            if (Convert.ToString(lineToRead[5]).Trim() == sCompanyTable && Convert.ToString(lineToRead[14]) == "IN" && Convert.ToString(lineToRead[15]) == "30" && (Convert.ToString(lineToRead[13]).Trim().StartsWith("IN303469") && tcDepository == "CDSL" || Convert.ToString(lineToRead[13]).Trim().StartsWith("IN303469") && tcDepository != "CDSL") && Convert.ToInt32(lineToRead[6]) == tnSettlement)
                            {
                                DataRow row = loRawdata2.NewRow();
                                row["di_sebiformno"] = "NORMAL";
                                row["ma_name"] = "";
                                // In this format the depository and broker get fixed literals. The
                                // other fields come from columns 5 through 9 and 16.
                                row["di_DEPOSITORY"] = "CDSL";
                                row["uy_companyname"] = lineToRead[5];
                                if (double.TryParse(lineToRead[6], out double lnRetval))
                                {
                                    row["di_executiondate"] = lineToRead[6];
                                    if (Convert.ToInt32(lineToRead[6]) != tnSettlement)
                                        row["di_sebiformno"] = "INTER";
                                }
                                else
                                {
                                    row["di_executiondate"] = 0;
                                    row["di_sebiformno"] = "NORMAL";

                                }
                                row["di_brokercode"] = "NO";
                                row["di_isin"] = lineToRead[8];
                                row["di_beneficiaryaccnumber"] = lineToRead[9];
                                row["di_DP_id"] = lineToRead[7];
                                if (double.TryParse(lineToRead[16], out lnRetval))
                                {
                                    row["sum_sharesqty"] = lineToRead[16];
                                }
                                else
                                {
                                    row["sum_sharesqty"] = 0;
                                    row["di_sebiformno"] = "NORMALERROR";
                                }
                                row["di_dematreason"] = Convert.ToString(lineToRead[13]).Trim().Substring(0, 2) == "IN303469" ? "CDSL" : "NO";
                                row["di_firmtrno"] = "0";
                                row["MAX_Serialno"] = 0;
                                row["DI_MAX_srno"] = tnSettlement + count;
                                loRawdata2.Rows.Add(row);
                                count++;
                            }
                        }
                    }
                    
                    // Closes the CSV reader before the matching loop, so the later closes find it
                    // null.
                    if (rcfile == null) { } else { rcfile.Close(); }
                    rcfile?.Dispose();
                    rcfile = null;
                    // Same matching as the ADD path, but a match also copies the company name into
                    // loRawdata2. The loRawdata quantity comes from sum_sharesqty for NOTIONAL
                    // PART-1 and from MAX_Serialno otherwise.
                    for (Int32 i = 0; i <= loRawdata2.Rows.Count - 1; i++)
                    {
                        System.Data.DataRow[] tblDemat = tblBackOffice.Select("ma_isin = '" + loRawdata2.Rows[i]["di_DP_id"]?.ToString()?.Replace("'", "''") + "'");
                        if (tblDemat.Length > 0)
                        {
                            System.Data.DataRow foundproduct = tblDematerialisationMaster.Rows.Find(new object[] { tblDemat[0]["ma_isin"] });
                            if (foundproduct != null)
                            {
                                loRawdata2.Rows[i]["ma_name"] = foundproduct["ma_companyname"];
                                System.Data.DataRow row = loRawdata.NewRow();
                                row["di_max_srno"] = i;
                                row["di_DP_id"] = loRawdata2.Rows[i]["di_DP_id"];
                                row["di_isin"] = tblDemat[0]["ma_isin"];
                                row["ma_name"] = foundproduct["ma_companyname"];
                                if (tcFiletype == "NOTIONAL PART-1")
                                {
                                    row["di_dematreason"] = loRawdata2.Rows[i]["sum_sharesqty"];
                                }
                                else
                                {
                                    row["di_dematreason"] = loRawdata2.Rows[i]["MAX_Serialno"];
                                }
                                row["di_lastmoddate"] = "NORMAL";
                                loRawdata.Rows.Add(row);
                            }
                            else
                            {
                                loRawdata2.Rows[i]["di_sebiformno"] = loRawdata2.Rows[i]["di_sebiformno"]?.ToString()?.Trim() + "NO ISIN";
                            }
                        }
                    }
                }
                    // Both paths share the rest: claim a slip serial, stamp loRawdata, then
                    // rewrite the settlement's slip rows.
                    DataRow[] tblDetailslist;
                    System.Data.DataTable tblSlipbook = new System.Data.DataTable();
                    // The slip book XML written by the caller is the source of serial ranges.
                    // Changes to its counters stay in memory and in ldsetup.
                    System.Data.XmlReadMode xmlstatu = tblSlipbook.ReadXml(tcSlipbookxmlfile);

                    Oracle.ManagedDataAccess.Client.OracleCommand cmd = loLdcommon.gcConn.CreateCommand();
                    Oracle.ManagedDataAccess.Client.OracleTransaction trn = null;

                    // Serial type used in both slip book filters below.
                    String tcSerialtype = "DI02A1";
                    Int32 lnSerialno = 0;
                    Int32 lnSerialnolimit = 0;
                    string lcTypevalue = string.Empty;
                    bool sflag = false;
                    // Slip rows for this depository, serial type and exchange, with single quotes
                    // doubled in the two caller values.
                    tblDetailslist = tblSlipbook.Select("di_depository = '" + tcDepository?.Replace("'", "''") + "' and di_code='" + tcSerialtype + "' and di_exchange = '" + tcExchangecode?.Replace("'", "''") + "'");
                    for (Int32 Serialnos = 0; Serialnos <= tblDetailslist.Length - 1; Serialnos++)
                    {
                        // The first row where di_currserial plus di_serial is at most di_endserial
                        // is used. Its counter rises by one, di_recommend becomes the number of
                        // rows per serial, and the counter is written to ldsetup in a transaction
                        // committed at once. With di_serial 5000 and counter 7, the counter
                        // becomes 8 and the serial is 5008.
                        if (Convert.ToInt32(tblDetailslist[Serialnos]["di_currserial"]) + Convert.ToInt32(tblDetailslist[Serialnos]["di_serial"]) <= Convert.ToInt32(tblDetailslist[Serialnos]["di_endserial"]))
                        {
                            tblDetailslist[Serialnos]["di_currserial"] = Convert.ToInt32(tblDetailslist[Serialnos]["di_currserial"]) + 1;
                            lnSerialnolimit = Convert.ToInt32(tblDetailslist[Serialnos]["di_recommend"]);
                            cmd.CommandType = CommandType.Text;
                            trn = null;
                            trn = loLdcommon.gcConn.BeginTransaction();
                            cmd.Transaction = trn;

                            cmd.CommandText = "update ldsetup set di_currserial = :inCurrserial";
                            cmd.CommandText += " where di_firmnumber =:lnFirmno ";
                            cmd.CommandText += " and di_exchange =:lsExchange and di_booktype =:lsBooktype and di_settlmentnumber =:inSettlmentnumber and di_depository =:lsDepository";
                            cmd.Parameters.Clear();
                            Oracle.ManagedDataAccess.Client.OracleParameter parameter1 = cmd.Parameters.Add("inCurrserial", tblDetailslist[Serialnos]["di_currserial"]);
                            Oracle.ManagedDataAccess.Client.OracleParameter parameter2 = cmd.Parameters.Add("lnFirmno", loLdcommon.gcFirmnumber);
                            // The exchange value in the update is bound from the slip row's
                            // uy_companyname column.
                            Oracle.ManagedDataAccess.Client.OracleParameter parameter3 = cmd.Parameters.Add("lsExchange", tblDetailslist[Serialnos]["uy_companyname"]);
                            Oracle.ManagedDataAccess.Client.OracleParameter parameter4 = cmd.Parameters.Add("lsBooktype", tblDetailslist[Serialnos]["di_booktype"]);
                            Oracle.ManagedDataAccess.Client.OracleParameter parameter5 = cmd.Parameters.Add("inSettlmentnumber", tblDetailslist[Serialnos]["di_settlmentnumber"]);
                            Oracle.ManagedDataAccess.Client.OracleParameter parameter6 = cmd.Parameters.Add("lsDepository", tblDetailslist[Serialnos]["di_depository"]);
                            // sflag records that a row with room was found. It is set before the
                            // update runs, so an update that throws goes to the catch instead.
                            sflag = true;
                            Int32 rowsAffectedlss = cmd.ExecuteNonQuery();
                            trn.Commit();
                            lnSerialno = Convert.ToInt32(tblDetailslist[Serialnos]["di_serial"]) + Convert.ToInt32(tblDetailslist[Serialnos]["di_currserial"]);
                            lcTypevalue = Convert.ToString(tblDetailslist[Serialnos]["di_lastmoddate"]);
                            break;
                        }
                    }
                    // No slip row with room is an error that names the depository, serial type and
                    // exchange. The connection is closed and the local tables cleared before null
                    // is returned.
                    if (!sflag)
                    {
                        loLdcommon.gcErrormessage = "UMTLERR 1330 - Check serial numbers for depository <" + tcDepository + "> and serial type <" + tcSerialtype + "> and exchange <" + tcExchangecode + ">";
                        if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                        if (toFinalAggregation != null)
                            if (toFinalAggregation.Rows != null)
                                toFinalAggregation.Rows.Clear();
                        toFinalAggregation = null;
                        if (tblSlipbook != null)
                            if (tblSlipbook.Rows != null)
                                tblSlipbook.Rows.Clear();
                        tblSlipbook = null;

                        if (tblDematerialisationMaster != null)
                            if (tblDematerialisationMaster.Rows != null)
                                tblDematerialisationMaster.Rows.Clear();
                        tblDematerialisationMaster = null;

                        if (tblBackOffice != null)
                        {
                            if (tblBackOffice.Rows != null)
                                tblBackOffice.Rows.Clear();
                            tblBackOffice.Dispose();
                        }

                        if (loRawdata2 != null)
                            if (loRawdata2.Rows != null)
                                loRawdata2.Rows.Clear();
                        loRawdata2 = null;
                        if (loRawdata != null)
                        {
                            if (loRawdata.Rows != null)
                                loRawdata.Rows.Clear();
                            loRawdata.Dispose();
                        }
                        if (tblSetupparameters != null)
                            if (tblSetupparameters.Rows != null)
                                tblSetupparameters.Rows.Clear();
                        tblSetupparameters = null;
                        return null;
                    }
                    // Parallel lists, one entry per loRawdata row, feed the array-bound insert
                    // below. They must stay the same length.
                    List<string> Global_Isinlist = new List<string>();
                    List<double> Global_Execqty = new List<double>();
                    List<string> Global_Dematreason = new List<string>();
                    
                    List<Int32> Global_MaxRowNo = new List<int>();
                    List<string> Global_LastModeDate = new List<string>();

                    Int32 lnRecordcount = 0;
                    // Each loRawdata row is stamped with the current serial and type value before
                    // its entries are collected, and then the count is checked. The count is never
                    // reset, so each new limit is compared with the running total. With a limit of
                    // 2 and then 4, rows 1 and 2 get the first serial, rows 3 and 4 the second,
                    // and row 5 on the third.
                    for (Int32 i = 0; i <= loRawdata.Rows.Count - 1; i++)
                    {
                        loRawdata.Rows[i]["di_executiondate"] = lnSerialno;
                        loRawdata.Rows[i]["di_lastmoddate"] = lcTypevalue;
                        Global_Isinlist.Add(Convert.ToString(loRawdata.Rows[i]["di_isin"]));
                        // di_dematreason holds the quantity at this point and must convert to
                        // double. di_DP_id goes into the beneficiary code list.
                        Global_Execqty.Add(Convert.ToDouble(loRawdata.Rows[i]["di_dematreason"]));
                        Global_Dematreason.Add(Convert.ToString(loRawdata.Rows[i]["di_DP_id"]));
                        
                        Global_MaxRowNo.Add(Convert.ToInt32(lnSerialno));
                        Global_LastModeDate.Add(Convert.ToString(lcTypevalue));
                        lnRecordcount++;
                        if (lnRecordcount == lnSerialnolimit)
                        {
                            sflag = false;
                            // Same claim as above, on the in-memory slip rows whose counters were
                            // already advanced.
                            tblDetailslist = tblSlipbook.Select("di_depository = '" + tcDepository?.Replace("'", "''") + "' and di_code='" + tcSerialtype + "' and di_exchange = '" + tcExchangecode?.Replace("'", "''") + "'");
                            for (Int32 Serialnos = 0; Serialnos <= tblDetailslist.Length - 1; Serialnos++)
                            {
                                if (Convert.ToInt32(tblDetailslist[Serialnos]["di_currserial"]) + Convert.ToInt32(tblDetailslist[Serialnos]["di_serial"]) <= Convert.ToInt32(tblDetailslist[Serialnos]["di_endserial"]))
                                {
                                    tblDetailslist[Serialnos]["di_currserial"] = Convert.ToInt32(tblDetailslist[Serialnos]["di_currserial"]) + 1;
                                    lnSerialnolimit = Convert.ToInt32(tblDetailslist[Serialnos]["di_recommend"]);
                                    cmd.CommandType = CommandType.Text;
                                    trn = null;
                                    trn = loLdcommon.gcConn.BeginTransaction();
                                    cmd.Transaction = trn;

                                    cmd.CommandText = "update ldsetup set di_currserial = :inCurrserial";
                                    cmd.CommandText += " where di_firmnumber =:lnFirmno ";
                                    cmd.CommandText += " and di_exchange =:lsExchange and di_booktype =:lsBooktype and di_settlmentnumber =:inSettlmentnumber and di_depository =:lsDepository";
                                    cmd.Parameters.Clear();
                                    Oracle.ManagedDataAccess.Client.OracleParameter parameter1 = cmd.Parameters.Add("inCurrserial", tblDetailslist[Serialnos]["di_currserial"]);
                                    Oracle.ManagedDataAccess.Client.OracleParameter parameter2 = cmd.Parameters.Add("lnFirmno", loLdcommon.gcFirmnumber);
                                    Oracle.ManagedDataAccess.Client.OracleParameter parameter3 = cmd.Parameters.Add("lsExchange", tblDetailslist[Serialnos]["uy_companyname"]);
                                    Oracle.ManagedDataAccess.Client.OracleParameter parameter4 = cmd.Parameters.Add("lsBooktype", tblDetailslist[Serialnos]["di_booktype"]);
                                    Oracle.ManagedDataAccess.Client.OracleParameter parameter5 = cmd.Parameters.Add("inSettlmentnumber", tblDetailslist[Serialnos]["di_settlmentnumber"]);
                                    cmd.Parameters.Add("lsDepository", tblDetailslist[Serialnos]["di_depository"]);
                                    sflag = true;

                                    Int32 rowsAffectedlss = cmd.ExecuteNonQuery();
                                    trn.Commit();
                                    lnSerialno = Convert.ToInt32(tblDetailslist[Serialnos]["di_serial"]) + Convert.ToInt32(tblDetailslist[Serialnos]["di_currserial"]);
                                    lcTypevalue = Convert.ToString(tblDetailslist[Serialnos]["di_lastmoddate"]);
                                    break;

                                }
                            }
                            // Running out of serials partway through returns null. The ldsetup
                            // counters claimed so far stay committed.
                            if (!sflag)
                            {
                                loLdcommon.gcErrormessage = "UMTLERR 1330 - Check serial numbers for depository <" + tcDepository + "> and serial type <" + tcSerialtype + "> and exchange <" + tcExchangecode + ">";
                                if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                                if (toFinalAggregation != null)
                                    if (toFinalAggregation.Rows != null)
                                        toFinalAggregation.Rows.Clear();
                                toFinalAggregation = null;
                                if (tblSlipbook != null)
                                    if (tblSlipbook.Rows != null)
                                        tblSlipbook.Rows.Clear();
                                tblSlipbook = null;

                                if (tblDematerialisationMaster != null)
                                    if (tblDematerialisationMaster.Rows != null)
                                        tblDematerialisationMaster.Rows.Clear();
                                tblDematerialisationMaster = null;

                                if (tblBackOffice != null)
                                {
                                    if (tblBackOffice.Rows != null)
                                        tblBackOffice.Rows.Clear();
                                    tblBackOffice.Dispose();
                                }

                                if (loRawdata2 != null)
                                    if (loRawdata2.Rows != null)
                                        loRawdata2.Rows.Clear();
                                loRawdata2 = null;
                                if (loRawdata != null)
                                {
                                    if (loRawdata.Rows != null)
                                        loRawdata.Rows.Clear();
                                    loRawdata.Dispose();
                                }
                                if (tblSetupparameters != null)
                                    if (tblSetupparameters.Rows != null)
                                        tblSetupparameters.Rows.Clear();
                                tblSetupparameters = null;
                                return null;
                            }
                        }
                    }
                    // One transaction covers the delete and the insert. It is committed after the
                    // insert block, and it is begun even when there is nothing to insert.
                    cmd.CommandType = CommandType.Text;
                    trn = loLdcommon.gcConn.BeginTransaction();
                    cmd.Transaction = trn;
                    if (Global_Isinlist.Count > 0)
                    {
                        // Removes the settlement's slip rows for the firm, exchange and book type
                        // whose status and deleted flag are 0 and whose form number is not one of
                        // the two reversal values. The matched rows are inserted after this.
                        cmd.CommandText = "Delete from lddematslip ";
                        cmd.CommandText += "where DI_DEMATSLIPSTATUS      =0   and DI_TRVERSIONDLETED     =0 ";
                        cmd.CommandText += "and DI_SEBIFORMNO <>'REVERSAL' and DI_SEBIFORMNO      <>'SNREVERSAL' ";
                        cmd.CommandText += "and DI_FIRMNUMBER      =:lnFirmno and DI_EXCHANGE     =:lsExchange and DI_BOOKTYPE =:lsBooktype ";
                        cmd.CommandText += "and DI_SETTLMENTNUMBER     =:inSettlmentnumber ";
                        cmd.Parameters.Clear();
                        Oracle.ManagedDataAccess.Client.OracleParameter paramA = cmd.Parameters.Add("lnFirmno", loLdcommon.gcFirmnumber);
                        Oracle.ManagedDataAccess.Client.OracleParameter paramB = cmd.Parameters.Add("lsExchange", tcExchangecode);
                        Oracle.ManagedDataAccess.Client.OracleParameter paramC = cmd.Parameters.Add("lsBooktype", tcBooktypecode);
                        Oracle.ManagedDataAccess.Client.OracleParameter paramD = cmd.Parameters.Add("inSettlmentnumber", tnSettlement);
                        Int32 rowsAffected = cmd.ExecuteNonQuery();
                        cmd?.Parameters?.Clear();

                        commondmltxt = "";
                        // Firm, exchange, book type, settlement and execution date are the same
                        // fixed text for every inserted row. Exchange and book type have single
                        // quotes doubled, and the date is dd-MMM-yyyy.
                        commondmltxt = "INSERT INTO LDDEMATSLIP (DI_FIRMNUMBER, DI_EXCHANGE, DI_BOOKTYPE, DI_SETTLMENTNUMBER, DI_EXECUTIONDATE, ";
                        commondmltxt += "DI_ISIN, DI_DPBENEFICIARYCODE, DI_SHARESQTY, DI_SERIALNO, DI_BATCHSERIALNO) ";
                        commondmltxt = commondmltxt + "values ('" + loLdcommon.gcFirmnumber + "','" + tcExchangecode?.Replace("'", "''") + "','" + tcBooktypecode?.Replace("'", "''") + "', " + tnSettlement.ToString() + ", '" + tdExecutiondate.ToString("dd-MMM-yyyy") + "', ";
                        commondmltxt += ":sin, :Folioandbeneficiaryno, :inQuantity, :lnMaxRow, :lnPartycode)";

                        cmd.CommandText = commondmltxt;
                        cmd.CommandType = CommandType.Text;
                        // BindByName matches the five array parameters by name.
                        cmd.BindByName = true;
                        // The insert runs once per list entry. The count is converted to Int16, so
                        // more than 32767 rows throw an OverflowException that ends in the catch.
                        cmd.ArrayBindCount = Convert.ToInt16(System.Linq.Enumerable.Count<string>(Global_Isinlist));
                        // The ISIN is bound as a 12-character fixed field and the beneficiary code
                        // as a 12-character one.
                        Oracle.ManagedDataAccess.Client.OracleParameter txtIsin = new Oracle.ManagedDataAccess.Client.OracleParameter(@":sin", Oracle.ManagedDataAccess.Client.OracleDbType.Char, 12, System.Data.ParameterDirection.Input);
                        Oracle.ManagedDataAccess.Client.OracleParameter txtDematreason = new Oracle.ManagedDataAccess.Client.OracleParameter(@":Folioandbeneficiaryno", Oracle.ManagedDataAccess.Client.OracleDbType.Char, 12, System.Data.ParameterDirection.Input);
                        Oracle.ManagedDataAccess.Client.OracleParameter txtExecqty = new Oracle.ManagedDataAccess.Client.OracleParameter(@":inQuantity", Oracle.ManagedDataAccess.Client.OracleDbType.Double);
                        // The parameters follow the INSERT column order: ISIN, di_DP_id as
                        // beneficiary code, quantity, serial into DI_SERIALNO, and the type value
                        // into DI_BATCHSERIALNO.
                        Oracle.ManagedDataAccess.Client.OracleParameter txtMaxrowno = new Oracle.ManagedDataAccess.Client.OracleParameter(@":lnMaxRow", Oracle.ManagedDataAccess.Client.OracleDbType.NChar);
                        Oracle.ManagedDataAccess.Client.OracleParameter txtLastmodedate = new Oracle.ManagedDataAccess.Client.OracleParameter(@":lnPartycode", Oracle.ManagedDataAccess.Client.OracleDbType.Char);

                        txtIsin.Value = Global_Isinlist.ToArray();
                        txtDematreason.Value = Global_Dematreason.ToArray();
                        txtExecqty.Value = Global_Execqty.ToArray();
                        txtMaxrowno.Value = Global_MaxRowNo.ToArray();
                        txtLastmodedate.Value = Global_LastModeDate.ToArray();

                        cmd.Parameters.Clear();
                        Oracle.ManagedDataAccess.Client.OracleParameter param1 = cmd.Parameters.Add(txtIsin);
                        cmd.Parameters.Add(txtDematreason);
                        cmd.Parameters.Add(txtExecqty);
                        Oracle.ManagedDataAccess.Client.OracleParameter param5 = cmd.Parameters.Add(txtMaxrowno);
                        cmd.Parameters.Add(txtLastmodedate);

                        Int32 rowsaffected = cmd.ExecuteNonQuery();
                        cmd?.Parameters?.Clear();
                        txtIsin?.Dispose();
                        txtDematreason?.Dispose();
                        txtExecqty?.Dispose();
                        txtMaxrowno?.Dispose();
                        txtLastmodedate?.Dispose();
                    }
                    Global_Isinlist?.Clear();
                    Global_Execqty?.Clear();
                    Global_Dematreason?.Clear();
                    Global_MaxRowNo?.Clear();
                    Global_LastModeDate?.Clear();
                    Global_Isinlist = null;
                    Global_Execqty = null;
                    Global_Dematreason = null;
                    Global_MaxRowNo = null;
                    Global_LastModeDate = null;

                // Commits the delete and the insert when a transaction was begun.
                if (trn == null) { } else trn.Commit();
                if (rcfile == null) { } else rcfile.Close();                
                // On success gcErrormessage becomes a newline followed by the number of rows in
                // loRawdata2, so 42 rows give a newline and then 42.
                loLdcommon.gcErrormessage = "" + "\n" + loRawdata2.Rows.Count;
                if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                // The copy is taken before loRawdata is cleared and disposed, so the out table
                // keeps the matched rows.
                tblNotpltopl = loRawdata.Copy();
                if (loRawdata != null)
                {
                    if (loRawdata.Rows != null)
                        loRawdata.Rows.Clear();
                    loRawdata.Dispose();
                }

                if (tblBackOffice != null)
                {
                    if (tblBackOffice.Rows != null)
                        tblBackOffice.Rows.Clear();
                    tblBackOffice.Dispose();
                }

                if (loRawdata2 != null)
                    if (loRawdata2.Rows != null)
                        loRawdata2.Rows.Clear();
                loRawdata2 = null;
                if (tblSetupparameters != null)
                    if (tblSetupparameters.Rows != null)
                        tblSetupparameters.Rows.Clear();
                tblSetupparameters = null;
                if (toFinalAggregation != null)
                    if (toFinalAggregation.Rows != null)
                        toFinalAggregation.Rows.Clear();
                toFinalAggregation = null;

                if (tblSlipbook != null)
                    if (tblSlipbook.Rows != null)
                        tblSlipbook.Rows.Clear();
                tblSlipbook = null;

                if (tblDematerialisationMaster != null)
                    if (tblDematerialisationMaster.Rows != null)
                        tblDematerialisationMaster.Rows.Clear();
                tblDematerialisationMaster = null;

                rcfile?.Dispose();
                rcfile = null;
                trn?.Dispose();
                trn = null;
                cmd?.Parameters?.Clear();
                cmd?.Dispose();
                cmd = null;
                return loRawdata2;
            }


            catch (Exception ex)
                {
                // Builds a coded message from the exception text and the method name, logs it with
                // the last SQL text in commondmltxt, closes the reader and the connection, and
                // returns null.
                Int32 nLine = 0;
                if (Regex.IsMatch(ex.StackTrace, "\\(line\\s*(.*?)\\)"))
                {
                    if (Regex.Match(ex.StackTrace, "\\(line\\s*(.*?)\\)").Index > 0)
                    {
                        nLine = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf("Saveindebntdepbkcd", 0) + 6));
                    }
                }
                loLdcommon.gcErrormessage = "UMTLERR1338" + "-" + ex.Message + Environment.NewLine + "METHOD NAME : " + MethodBase.GetCurrentMethod().Name + " :LINE " + nLine;
                loLdcommon.WriteToErrorLog((MethodBase.GetCurrentMethod().Name), ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, commondmltxt);                
                if (rcfile == null) { } else rcfile.Close();  rcfile?.Dispose();
                if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                tcFiletoimport = null;
                return null;
            }  
            finally
            {
                // Runs on every exit from the try, the catch included. The adapter and connection
                // on loLdcommon are disposed and set to null, so later code that uses this library
                // object finds gcConn null.
                loLdcommon.moDataadapter.Dispose();
                loLdcommon.moDataadapter = null;
                loLdcommon.gcConn.Dispose();
                loLdcommon.gcConn = null;
            }

        }
        
    }
 }
