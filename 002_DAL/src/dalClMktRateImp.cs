using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Model;
using System.Data;
using System.Data.OleDb;
using System.Data.Common;
using Ldcommon;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    /// <summary>
    /// Importing Exchange RMSCSV file.
    /// Importing Havala Rate file
    /// </summary>
    public partial class dalClMktRateImp
    {
        #region declaration
        private Microsoft.Practices.EnterpriseLibrary.Data.Database db;
        private string tcErrmsg;
        /// <summary>
        /// This is shared by every method. Its gcErrormessage carries the last error from the
        /// connection and upload helpers.
        /// </summary>
        private ldclasslibrary lib = null;
        private modUser user = null;
        private string _lcRetStr = string.Empty;
        private DbCommand dbcmdMkt = null;
        #endregion
        /// <summary>
        /// Binds to the user's database and opens the lib connection. Initconnection's return text
        /// is not checked here; GetExchGroupCode reads lib.gcErrormessage before it queries.
        /// </summary>
        public dalClMktRateImp(modUser currUser)
        {
            lib = new ldclasslibrary();
            user = currUser;
            db = DBHelper.GetDatabase(user);
            string rtnstr = DBConnection.Initconnection(user, lib, "");
        }

        /// <summary>
        /// Returns the distinct exchange codes that have a FORWARD row in CSYSTEM for the user's
        /// firm, sorted by code. Errors propagate to the caller, since there is no catch.
        /// </summary>
        public DataSet GetExchGroupCode()
        {
            DataSet ds = new DataSet();
            DbCommand dbcmdGetRMSApproved = null;
            StringBuilder stringBuilder = new StringBuilder();
            try
            {

                stringBuilder.Append(" SELECT DISTINCT CSYSTEM.CEXCHCODE ");
                stringBuilder.Append(" from CSYSTEM where CMODE = 'FORWARD' ");
                // Single quotes in the firm number are doubled so the value stays inside its
                // literal. A null firm number becomes an empty literal.
                stringBuilder.Append(string.Format(" AND CSYSTEM.CFIRMID ='{0}' ", (user.FirmNumber ?? string.Empty).Replace("'", "''")));
                stringBuilder.Append(" ORDER BY CSYSTEM.CEXCHCODE ");
                dbcmdGetRMSApproved = db.GetSqlStringCommand(stringBuilder.ToString());

                // Any connection error left in lib by the constructor stops the call here, before
                // the query runs.
                tcErrmsg = lib.gcErrormessage;
                if (ErrorHelper.HasError(tcErrmsg))
                {
                    throw new Exception(tcErrmsg);
                }
                DBHelper.AddCursor(ref dbcmdGetRMSApproved, "p_result");

                ds = db.ExecuteDataSet(dbcmdGetRMSApproved);

                return ds;
            }
            finally
            {
                // The command is disposed whether the query returns or throws.
                if (dbcmdGetRMSApproved != null)
                    dbcmdGetRMSApproved.Dispose();
            }
        }
        public string DirPath()
        {
            return "R:\\LDAppl\\RMSAPBULKRS";
        }
        private static string UploadFilePath(string tcBaseDir, string tcFileName)
        {
            string lcBase = System.IO.Path.GetFullPath(tcBaseDir);
            string lcFull = System.IO.Path.GetFullPath(System.IO.Path.Combine(lcBase, tcFileName ?? string.Empty));
            // The prefix test only tells the upload folder apart from a sibling folder whose name
            // starts the same way when the base ends in a directory separator. Both callers pass a
            // base ending in "\". The length test rejects a null, empty or "." name, because each
            // of these resolves to the folder itself rather than to a file inside it.
            if (!lcFull.StartsWith(lcBase, StringComparison.OrdinalIgnoreCase) || lcFull.Length == lcBase.Length)
                throw new Exception("Invalid file name " + tcFileName);
            return lcFull;
        }

        /// <summary>
        /// Takes the first cell of the first row as the directory. An empty table throws on
        /// Rows[0], and a DBNull cell gives an empty string.
        /// </summary>
        private GetDirPath GetDirPath(DataTable dtDirpath)
        {
            GetDirPath getOutputlocation;

            getOutputlocation = new GetDirPath { DirPath = dtDirpath.Rows[0][0].ToString() };

            return getOutputlocation;
        }

        /// <summary>
        /// Copies each listed file to the server and runs the import procedure chosen by exchange,
        /// segment, report type and book type. The outcome goes into each row's CRESPONSEMSG, and
        /// the same list instance is returned. lcCalledState picks the flow: ExchRmsImport,
        /// NSE-CAPITAL, or CDSL/NSL/SCCL. Any other value runs nothing and leaves every message
        /// empty.
        /// </summary>
        public List<ModClMktBkpTyp> CopytoServer(List<ModClMktBkpTyp> ImpMktRateCl, string lcCalledState, out DataTable tblExchRmsImport, out DataTable tblRmsLevied, GetDirPath tcOutputlocation)
        {
            try
            {
                string lcRetVal = string.Empty;
                string lcExchFile = string.Empty, lcExchCode = string.Empty, lcSegment = string.Empty, lcRptType = string.Empty, lcSettNo = string.Empty,
                       lcStoredProc = string.Empty, lcOriFileName = string.Empty, lcFileType = string.Empty, lcOutputlocation = string.Empty;
                string loformat = string.Empty;
                DateTime ldtRanDate = DateTime.Today, ldtEndDate = DateTime.Today;
                DbCommand dbcmd = null;
                lcOutputlocation = tcOutputlocation.DirPath;
                string apppath = AppDomain.CurrentDomain.BaseDirectory.ToString() + "uploadfiles\\";
                // Both out tables are always returned new and empty; nothing in this method fills
                // them.
                tblExchRmsImport = new DataTable();
                tblRmsLevied = new DataTable();
                StringBuilder lcSbQry = new StringBuilder();
                // Today's date goes into the SQL text as a dd/MM/yyyy literal. The BETWEEN test
                // against CDTFRMDATE and CDTTODATE therefore depends on how the database converts
                // that string. Single quotes in the user name are doubled so the name stays inside
                // its literal.
                string lcStDate = DateTime.Now.ToString("dd/MM/yyyy"), lcEndDate = DateTime.Now.ToString("dd/MM/yyyy");
                lcSbQry.Append(" Select CMKTRATEFORMAT From CBROKERMASTER ");
                lcSbQry.Append(string.Format(" WHERE CUSERNAME='{0}' ", (user.UserName ?? string.Empty).Replace("'", "''")));
                lcSbQry.Append(" AND '" + lcStDate + "' BETWEEN CDTFRMDATE AND CDTTODATE ");

                DataTable dt = new dalLDClassLibrary(user).LD_DataTable(lcSbQry.ToString(), true);

                tcErrmsg = lib.gcErrormessage;
                if (ErrorHelper.HasError(tcErrmsg))
                {
                    throw new Exception(tcErrmsg);
                }
                // The user needs a CBROKERMASTER row whose validity range covers today. Without
                // one the call throws before any file is touched, and the caller gets the loformat
                // text as the exception message.
                if (dt == null || dt.Rows.Count <= 0)
                {
                    loformat = "DD/mm/yyyy";
                    throw new Exception(loformat);
                }

                foreach (ModClMktBkpTyp ldrow in ImpMktRateCl)
                {
                    // Each row has its own try, so a failing file only records its error in
                    // CRESPONSEMSG and the loop goes on with the next row. Rows already imported
                    // stay imported.
                    try
                    {
                        // The message is cleared per row so one row's text never appears on the
                        // next. Branches that set no message leave the row with an empty
                        // CRESPONSEMSG.
                        lcRetVal = string.Empty;
                        lcExchFile = ldrow.CNEWFILENAME;
                        lcExchCode = ldrow.CEXCHANGE;
                        // Trim() throws NullReferenceException when CSEGMENTPERMITTED, COPERATION
                        // or CBOOKTYPECODE is null. The per-row catch then turns that exception's
                        // text into the row's message. Upper-casing lets the cases below match
                        // input in any letter case. CEXCHANGE is not normalised, so it must
                        // already match the upper-case exchange literals exactly.
                        lcSegment = ldrow.CSEGMENTPERMITTED.Trim().ToUpper();
                        lcRptType = ldrow.COPERATION.Trim().ToUpper();
                        ldtRanDate = ldrow.DTRANDATE;
                        ldtEndDate = ldrow.DENDDATE;
                        // In this method lcOriFileName holds the trimmed, upper-cased
                        // CBOOKTYPECODE, not a file name. It is what the inner switches compare
                        // and what is sent as pc_booktypecode.
                        lcOriFileName = ldrow.CBOOKTYPECODE.Trim().ToUpper();
                        lcFileType = ldrow.CFILETYPE;
                        // The connection is re-initialised for every row; its return text is not
                        // inspected here. On the ExchRmsImport and NSE-CAPITAL paths, errors
                        // surface through lib.gcErrormessage after the upload.
                        string rtnstr = DBConnection.Initconnection(user, lib, "");
                        switch (lcCalledState)
                        {
                            case "ExchRmsImport":
                                // The upload happens before any routing, so the file is copied to
                                // the server even when no procedure case matches it afterwards.
                                // The upload reports failure through lib.gcErrormessage rather
                                // than by throwing, hence the check right after it.
                                ftpservertransfer.WebRequestput.Serverfileupload("", UploadFilePath(apppath, lcExchFile), lcExchFile, lib);
                                rtnstr = lib.gcErrormessage;
                                if (ErrorHelper.HasError(rtnstr))
                                    throw new Exception(rtnstr);
                                // Routing goes report type first, then segment, then book type.
                                // The outer case list must contain a report type for its inner
                                // case to be reachable.
                                switch (lcRptType)
                                {
                                    case "BSERMS":
                                    case "BSERMSJY":
                                    case "BSERESASA":
                                        switch (lcSegment)
                                        {
                                            case "CM":
                                                switch (lcOriFileName)
                                                {
                                                    case "CMEQT":
                                                    case "CMWBEQT":
                                                        lcStoredProc = "sp_Importbserms";
                                                        break;
                                                    case "CMLD":
                                                        lcStoredProc = "sp_Importbsermslevied";
                                                        break;
                                                    case "CMMGN":
                                                        lcStoredProc = "sp_Importbserms";
                                                        break;
                                                }
                                                break;
                                            case "FO":
                                                // Under FO the book type is not consulted; only
                                                // BSERMSJY and BSERESASA select a procedure.
                                                switch (lcRptType)
                                                {
                                                    case "BSERMSJY":
                                                        lcStoredProc = "sp_Importbserms";
                                                        break;
                                                    case "BSERESASA":
                                                        lcStoredProc = "sp_ImportBSERESASA";
                                                        break;
                                                }
                                                break;
                                        }
                                        break;
                                    case "NSERMSCAP":
                                    case "MCXRMSCAP":
                                    case "CDSLRMSCAP":
                                    case "NCDEXRMSCAP":
                                        switch (lcSegment)
                                        {
                                            case "CM":
                                            case "FO":
                                            case "CD":
                                            case "COM":
                                                // Capital reports are routed on the exchange code
                                                // alone, as long as the segment is CM, FO, CD or
                                                // COM. For example, an NSE, MCX, NCDEX or CDSLMF row
                                                // uses sp_ImportCapital, and a BSE row uses
                                                // sp_ImportBSECapital.
                                                switch (lcExchCode)
                                                {
                                                    case "NSE":
                                                    case "MCX":
                                                    case "NCDEX":
                                                    case "CDSLMF":
                                                        lcStoredProc = "sp_ImportCapital";
                                                        break;
                                                    case "BSE":
                                                        lcStoredProc = "sp_ImportBSECapital";
                                                        break;
                                                    case "BSEMF":
                                                        lcStoredProc = "sp_ImportBSEMFCapital";
                                                        break;
                                                    case "MFSS":
                                                        lcStoredProc = "sp_ImportMFCapital";
                                                        break;
                                                    case "CAMS":
                                                        lcStoredProc = "sp_ImportCAMSCapital";
                                                        break;
                                                    case "KARVY":
                                                        lcStoredProc = "sp_ImportKARVYCapital";
                                                        break;
                                                }

                                                break;
                                        }
                                        break;
                                    case "BSERESIT":
                                    case "IDPMSESIT":
                                    case "NSCCLPARM":
                                    case "NSCCLRMS":
                                    case "NSERMS":
                                    case "MCXRMS":
                                    case "CDSLRMS":
                                    case "CDSLMARGIN":
                                    case "CDSLBENEFIT":
                                    case "PPMFA":
                                    case "CDSLRMSREPORT":
                                    case "CDSLOBLIGATION":
                                    case "CDSLSUMMARY":
                                    case "CDSLSHORTAGE":
                                    case "CNCDEXRMS":
                                        switch (lcSegment)
                                        {
                                            case "CM":
                                                switch (lcRptType)
                                                {
                                                    #region NSE
                                                    case "NSERMS":
                                                    case "NCDEXRMS":
                                                        switch (lcOriFileName)
                                                        {
                                                            case "CMEQT":
                                                            case "CMCCEQ":
                                                            case "CMLD":
                                                            case "CMMGN":
                                                            case "CMPWN":
                                                            case "CLABILITY":
                                                            case "CMPENA":
                                                            case "CMPENC":
                                                            case "CMPENI":
                                                            case "CMDFMIN":
                                                            case "CMMTM":
                                                            case "CMSHRT":
                                                            case "CDUSHRT":
                                                            case "CMEEQT":
                                                                lcStoredProc = "sp_Importnserms";
                                                                break;
                                                        }

                                                        break;
                                                    case "NSCCLRMS":
                                                        switch (lcOriFileName)
                                                        {
                                                            case "CMEQT":
                                                            case "CMLD":
                                                            case "CMMGN":
                                                            case "CMPWN":
                                                            case "FOOPT":
                                                            case "FOFUT":
                                                            case "CDCUR":

                                                                lcStoredProc = "sp_ImportNSCCLRMS";
                                                                break;
                                                        }
                                                        break;
                                                    #endregion
                                                    #region BSE & IDPMSE
                                                    case "MCXRMS":
                                                        switch (lcOriFileName)
                                                        {
                                                            case "FO":
                                                            case "CD":
                                                            case "COM":
                                                                lcStoredProc = "sp_Importmcxrms";
                                                                break;
                                                        }
                                                        break;
                                                    case "BSERESIT":
                                                    case "IDPMSESIT":
                                                        switch (lcOriFileName)
                                                        {
                                                            case "CMEQT":
                                                            case "CMWBEQT":
                                                            case "CMLD":
                                                            case "CMPWN":
                                                                lcStoredProc = "sp_ImportBSERESIT";
                                                                break;
                                                        }
                                                        break;
                                                    case "PPMFA":
                                                        switch (lcOriFileName)
                                                        {
                                                            case "CMPWN":
                                                            case "FO":
                                                                lcStoredProc = "sp_ImportreccomppenaltyOptryFu";
                                                                break;
                                                        }
                                                        break;
                                                    #endregion
                                                    #region NSDL&CDSL
                                                    case "CDSLOBLIGATION":
                                                        lcStoredProc = "sp_NsdlCdslObliga";
                                                        break;
                                                    case "CDSLBENEFIT":
                                                        switch (lcOriFileName)
                                                        {
                                                            case "CMCCEQ":
                                                            case "CMWBEQT":
                                                                lcStoredProc = "sp_NsdlCdslBenfit";
                                                                break;
                                                        }
                                                        break;
                                                    case "CDSLMARGIN":
                                                        lcStoredProc = "sp_CdslMarginImport";
                                                        break;
                                                    case "CDSLRMS":
                                                        switch (lcOriFileName)
                                                        {
                                                            case "CMEQT":
                                                            case "CDSHRT":
                                                            case "CMWBEQT":
                                                            case "CDUSHRT":
                                                            case "FOOPT":
                                                            case "FOFUT":
                                                            case "COCUR":
                                                                lcStoredProc = "sp_ImportCDSLRMS";
                                                                break;
                                                        }
                                                        break;
                                                    case "CDSLRMSREPORT":
                                                        switch (lcOriFileName)
                                                        {
                                                            case "CMEQT":
                                                            case "CDSHRT":
                                                            case "CDUSHRT":
                                                            case "FOOPT":
                                                            case "FOFUT":
                                                            case "COCUR":
                                                                lcStoredProc = "sp_importcdslrmsreport";
                                                                break;
                                                        }
                                                        break;
                                                    case "CDSLSUMMARY":
                                                    case "CDSLSHORTAGE":
                                                        switch (lcOriFileName)
                                                        {
                                                            case "CMEQT":
                                                            case "CMMGN":
                                                            case "CMLD":
                                                                lcStoredProc = "sp_nsdlcdslshrtcap";
                                                                break;
                                                        }
                                                        break;
                                                        #endregion
                                                }
                                                break;
                                        }
                                        break;
                                }

                                dbcmd = db.GetStoredProcCommand(lcStoredProc);
                                db.AddInParameter(dbcmd, "pc_firmcd", DbType.String, user.FirmNumber);
                                db.AddInParameter(dbcmd, "PC_FINYEAR", DbType.String, user.FinancialYear);
                                db.AddInParameter(dbcmd, "pc_exchcd", DbType.String, lcExchCode);
                                db.AddInParameter(dbcmd, "pc_booktypecode", DbType.String, lcOriFileName);
                                // pc_trandt keeps one name for every procedure, but its type and
                                // content change with the procedure.
                                // sp_ImportreccomppenaltyOptryFu and sp_exchRMSECASE get the
                                // report type as a string. sp_nsdlcdslshrtcap and sp_Importmcxrms
                                // get the book type as a string. Every other procedure gets the
                                // row's run date as a DateTime. A procedure added to the routing
                                // above needs its entry here as well.
                                if (lcStoredProc == "sp_ImportreccomppenaltyOptryFu" || lcStoredProc == "sp_exchRMSECASE")
                                    db.AddInParameter(dbcmd, "pc_trandt", DbType.String, lcRptType);
                                else if (lcStoredProc == "sp_nsdlcdslshrtcap" || lcStoredProc == "sp_Importmcxrms")
                                    db.AddInParameter(dbcmd, "pc_trandt", DbType.String, lcOriFileName);
                                else
                                    db.AddInParameter(dbcmd, "pc_trandt", DbType.DateTime, ldtRanDate);
                                db.AddInParameter(dbcmd, "pc_exchfilename", DbType.String, lcExchFile);
                                db.AddInParameter(dbcmd, "pc_path", DbType.String, tcOutputlocation.DirPath);
                                // The affected-row count is not used; the import counts as a
                                // success only because the call did not throw. The history entry
                                // below is written only after the procedure returns, so a failed
                                // import leaves no history record.
                                int i = db.ExecuteNonQuery(dbcmd);
                                string lcRetVal1 = "Data imported into " + lcRptType + " successfully";
                                short lnMsg = 5555;
                                dalLDClassLibrary new_objDAL = new dalLDClassLibrary(user);
                                // The history text names the report type, for example "Data
                                // imported into NSERMS successfully". The date goes in as a long
                                // date string in the server's current culture.
                                new_objDAL.OptionHistory("FrmMarketRateImport", lcRetVal1, lnMsg, DateTime.Now.ToLongDateString(), "", "", 0, true);
                                lcRetVal = "Files imported successfully";
                                break;
                            // NSE-CAPITAL only copies the file to the server; no import procedure
                            // runs. lcRetVal stays empty, so a successful row gets an empty
                            // message.
                            case "NSE-CAPITAL":
                                ftpservertransfer.WebRequestput.Serverfileupload("", UploadFilePath(apppath, lcExchFile), lcExchFile, lib);
                                rtnstr = lib.gcErrormessage;
                                if (ErrorHelper.HasError(rtnstr))
                                    throw new Exception(rtnstr);
                                break;
                            case "CDSL":
                            case "NSL":
                            case "SCCL":
                                // CDSL, NSL and SCCL rows are not uploaded in this method. Their
                                // procedures receive only the file name and lcOutputlocation. Both
                                // pc_booktypecode and pc_appfilename receive the report type here.
                                switch (lcRptType)
                                {

                                    case "CDSLMF":
                                        switch (lcFileType)
                                        {
                                            case "DBF":
                                                string hufproinst = "sp_ImportSLBBHufProInst";
                                                string corpotrade = "sp_ImportSLBBCorpoTrade";
                                                string corcouncilbank = "sp_ImportSLBBCorpCounBank";


                                                // A CDSLMF DBF file is imported four times with the
                                                // same arguments, once per pc_occuptype: "", then
                                                // "P", then "C", then "B". If one call throws, the
                                                // remaining ones do not run. No transaction wraps
                                                // them here, so earlier calls are not undone.
                                                dbcmd = db.GetStoredProcCommand("sp_ImportSLBBIndividual");
                                                db.AddInParameter(dbcmd, "pc_firmcd", DbType.String, user.FirmNumber);
                                                db.AddInParameter(dbcmd, "PC_FINYEAR", DbType.String, user.FinancialYear);
                                                db.AddInParameter(dbcmd, "pc_exchcd", DbType.String, lcExchCode);
                                                db.AddInParameter(dbcmd, "pc_booktypecode", DbType.String, lcRptType);
                                                db.AddInParameter(dbcmd, "pc_trandt", DbType.DateTime, ldtRanDate);
                                                db.AddInParameter(dbcmd, "pc_exchfilename", DbType.String, lcExchFile);
                                                db.AddInParameter(dbcmd, "pc_appfilename", DbType.String, lcRptType);
                                                db.AddInParameter(dbcmd, "pc_occuptype", DbType.String, "");
                                                db.AddInParameter(dbcmd, "pc_path", DbType.String, lcOutputlocation);
                                                int i3 = db.ExecuteNonQuery(dbcmd);
                                                lcRetVal = "Files imported successfully";

                                              
                                                dbcmd = db.GetStoredProcCommand(hufproinst);

                                                db.AddInParameter(dbcmd, "pc_firmcd", DbType.String, user.FirmNumber);
                                                db.AddInParameter(dbcmd, "PC_FINYEAR", DbType.String, user.FinancialYear);
                                                db.AddInParameter(dbcmd, "pc_exchcd", DbType.String, lcExchCode);
                                                db.AddInParameter(dbcmd, "pc_booktypecode", DbType.String, lcRptType);
                                                db.AddInParameter(dbcmd, "pc_trandt", DbType.DateTime, ldtRanDate);
                                                db.AddInParameter(dbcmd, "pc_exchfilename", DbType.String, lcExchFile);
                                                db.AddInParameter(dbcmd, "pc_appfilename", DbType.String, lcRptType);
                                                db.AddInParameter(dbcmd, "pc_occuptype", DbType.String, "P");
                                                db.AddInParameter(dbcmd, "pc_path", DbType.String, lcOutputlocation);
                                                int i4 = db.ExecuteNonQuery(dbcmd);
                                                lcRetVal = "Files imported successfully";

                                               
                                                dbcmd = db.GetStoredProcCommand(corcouncilbank);

                                                db.AddInParameter(dbcmd, "pc_firmcd", DbType.String, user.FirmNumber);
                                                db.AddInParameter(dbcmd, "PC_FINYEAR", DbType.String, user.FinancialYear);
                                                db.AddInParameter(dbcmd, "pc_exchcd", DbType.String, lcExchCode);
                                                db.AddInParameter(dbcmd, "pc_booktypecode", DbType.String, lcRptType);
                                                db.AddInParameter(dbcmd, "pc_trandt", DbType.DateTime, ldtRanDate);
                                                db.AddInParameter(dbcmd, "pc_exchfilename", DbType.String, lcExchFile);
                                                db.AddInParameter(dbcmd, "pc_appfilename", DbType.String, lcRptType);
                                                db.AddInParameter(dbcmd, "pc_occuptype", DbType.String, "C");
                                                db.AddInParameter(dbcmd, "pc_path", DbType.String, lcOutputlocation);
                                                int i5 = db.ExecuteNonQuery(dbcmd);
                                                lcRetVal = "Files imported successfully";

                                               
                                                dbcmd = db.GetStoredProcCommand(corpotrade);

                                                db.AddInParameter(dbcmd, "pc_firmcd", DbType.String, user.FirmNumber);
                                                db.AddInParameter(dbcmd, "PC_FINYEAR", DbType.String, user.FinancialYear);
                                                db.AddInParameter(dbcmd, "pc_exchcd", DbType.String, lcExchCode);
                                                db.AddInParameter(dbcmd, "pc_booktypecode", DbType.String, lcRptType);
                                                db.AddInParameter(dbcmd, "pc_trandt", DbType.DateTime, ldtRanDate);
                                                db.AddInParameter(dbcmd, "pc_exchfilename", DbType.String, lcExchFile);
                                                db.AddInParameter(dbcmd, "pc_appfilename", DbType.String, lcRptType);
                                                db.AddInParameter(dbcmd, "pc_occuptype", DbType.String, "B");
                                                db.AddInParameter(dbcmd, "pc_path", DbType.String, lcOutputlocation);
                                                int i6 = db.ExecuteNonQuery(dbcmd);
                                                lcRetVal = "Files imported successfully";

                                                break;
                                        }
                                        break;
                                    case "NSDLOBLIGATION":
                                        dbcmd = db.GetStoredProcCommand("sp_nsdlcdslholddetailnsdloblig");

                                        db.AddInParameter(dbcmd, "pc_firmcd", DbType.String, user.FirmNumber);
                                        db.AddInParameter(dbcmd, "PC_FINYEAR", DbType.String, user.FinancialYear);
                                        db.AddInParameter(dbcmd, "pc_exchcd", DbType.String, lcExchCode);
                                        db.AddInParameter(dbcmd, "pc_booktypecode", DbType.String, lcRptType);
                                        db.AddInParameter(dbcmd, "pc_trandt", DbType.DateTime, ldtRanDate);
                                        db.AddInParameter(dbcmd, "pc_exchfilename", DbType.String, lcExchFile);
                                        db.AddInParameter(dbcmd, "pc_appfilename", DbType.String, lcRptType);
                                        db.AddInParameter(dbcmd, "pc_path", DbType.String, lcOutputlocation);
                                        int i7 = db.ExecuteNonQuery(dbcmd);
                                        lcRetVal = "Files imported successfully";
                                        break;
                                    case "NSDLMARGIN":
                                        dbcmd = db.GetStoredProcCommand("sp_NSDLMarginImport");

                                        db.AddInParameter(dbcmd, "pc_firmcd", DbType.String, user.FirmNumber);
                                        db.AddInParameter(dbcmd, "PC_FINYEAR", DbType.String, user.FinancialYear);
                                        db.AddInParameter(dbcmd, "pc_exchcd", DbType.String, lcExchCode);
                                        db.AddInParameter(dbcmd, "pc_booktypecode", DbType.String, lcRptType);
                                        db.AddInParameter(dbcmd, "pc_trandt", DbType.DateTime, ldtRanDate);
                                        db.AddInParameter(dbcmd, "pc_exchfilename", DbType.String, lcExchFile);
                                        db.AddInParameter(dbcmd, "pc_appfilename", DbType.String, lcRptType);
                                        db.AddInParameter(dbcmd, "pc_path", DbType.String, lcOutputlocation);
                                        int iHoldings = db.ExecuteNonQuery(dbcmd);
                                        lcRetVal = "Files imported successfully";

                                        break;
                                    case "CDSLDEPBAL":
                                        dbcmd = db.GetStoredProcCommand("sp_NSDLCDSLSummaryImport");
                                        db.AddInParameter(dbcmd, "pc_firmcd", DbType.String, user.FirmNumber);
                                        db.AddInParameter(dbcmd, "PC_FINYEAR", DbType.String, user.FinancialYear);
                                        db.AddInParameter(dbcmd, "pc_exchcd", DbType.String, lcExchCode);
                                        db.AddInParameter(dbcmd, "pc_booktypecode", DbType.String, lcRptType);
                                        db.AddInParameter(dbcmd, "pc_trandt", DbType.DateTime, ldtRanDate);
                                        db.AddInParameter(dbcmd, "pc_exchfilename", DbType.String, lcExchFile);
                                        db.AddInParameter(dbcmd, "pc_appfilename", DbType.String, lcRptType);
                                        db.AddInParameter(dbcmd, "pc_path", DbType.String, lcOutputlocation);
                                        int icdslsummary = db.ExecuteNonQuery(dbcmd);
                                        lcRetVal = "Files imported successfully";
                                        break;
                                    case "NSDLSUMMARY":
                                        switch (lcOriFileName)
                                        {
                                            case "CMWBEQT":
                                                dbcmd = db.GetStoredProcCommand("sp_NSDLCDSLSummaryImport");
                                                if (dbcmd != null)
                                                {
                                                    db.AddInParameter(dbcmd, "pc_firmcd", DbType.String, user.FirmNumber);
                                                    db.AddInParameter(dbcmd, "PC_FINYEAR", DbType.String, user.FinancialYear);
                                                    db.AddInParameter(dbcmd, "pc_exchcd", DbType.String, lcExchCode);
                                                    db.AddInParameter(dbcmd, "pc_booktypecode", DbType.String, lcRptType);
                                                    db.AddInParameter(dbcmd, "pc_trandt", DbType.DateTime, ldtRanDate);
                                                    db.AddInParameter(dbcmd, "pc_exchfilename", DbType.String, lcExchFile);
                                                    db.AddInParameter(dbcmd, "pc_appfilename", DbType.String, lcRptType);
                                                    db.AddInParameter(dbcmd, "pc_path", DbType.String, lcOutputlocation);
                                                    int i1 = db.ExecuteNonQuery(dbcmd);
                                                    lcRetVal = "Files imported successfully";
                                                }
                                                break;
                                            // This branch sets no message, so a successful call
                                            // leaves the row's CRESPONSEMSG empty.
                                            case "CMEQT":
                                                dbcmd = db.GetStoredProcCommand("sp_importami");
                                                if (dbcmd != null)
                                                {
                                                    db.AddInParameter(dbcmd, "pc_firmcd", DbType.String, user.FirmNumber);
                                                    db.AddInParameter(dbcmd, "PC_FINYEAR", DbType.String, user.FinancialYear);
                                                    db.AddInParameter(dbcmd, "pc_exchcd", DbType.String, lcExchCode);
                                                    db.AddInParameter(dbcmd, "pc_booktypecode", DbType.String, lcRptType);
                                                    db.AddInParameter(dbcmd, "pc_trandt", DbType.DateTime, ldtRanDate);
                                                    db.AddInParameter(dbcmd, "pc_exchfilename", DbType.String, lcExchFile);
                                                    db.AddInParameter(dbcmd, "pc_appfilename", DbType.String, lcRptType);
                                                    db.AddInParameter(dbcmd, "pc_path", DbType.String, lcOutputlocation);
                                                    int iImportami = db.ExecuteNonQuery(dbcmd);
                                                    break;
                                                }
                                                break;
                                            // Like CMEQT above, this branch sets no message on
                                            // success.
                                            case "CMWBCC":
                                                dbcmd = db.GetStoredProcCommand("sp_importpenaltyshortages");
                                                if (dbcmd != null)
                                                {
                                                    db.AddInParameter(dbcmd, "pc_firmcd", DbType.String, user.FirmNumber);
                                                    db.AddInParameter(dbcmd, "PC_FINYEAR", DbType.String, user.FinancialYear);
                                                    db.AddInParameter(dbcmd, "pc_exchcd", DbType.String, lcExchCode);
                                                    db.AddInParameter(dbcmd, "pc_booktypecode", DbType.String, lcRptType);
                                                    db.AddInParameter(dbcmd, "pc_trandt", DbType.DateTime, ldtRanDate);
                                                    db.AddInParameter(dbcmd, "pc_exchfilename", DbType.String, lcExchFile);
                                                    db.AddInParameter(dbcmd, "pc_appfilename", DbType.String, lcRptType);
                                                    db.AddInParameter(dbcmd, "pc_path", DbType.String, lcOutputlocation);
                                                    int iPenalty = db.ExecuteNonQuery(dbcmd);
                                                    break;
                                                }
                                                break;
                                        }
                                        break;
                                }
                                break;
                         }
                    }
                    catch (Exception ex)
                    {
                        lcRetVal = ex.Message;
                    }
                    finally
                    {
                        if (dbcmd != null)
                        {
                            dbcmd.Dispose();
                        }
                    }
                    // This runs after the try/catch, so every row ends with either a success text,
                    // an exception message, or an empty string.
                    ldrow.CRESPONSEMSG = lcRetVal;
                }

                return ImpMktRateCl;

            }
            catch (Exception ex)
            {
                // Callers receive only the message text; the original exception's type and stack
                // trace are not carried over.
                throw new Exception(ex.Message);

            }
            finally
            {
                // This runs on success and on failure, closing the lib connection that was opened
                // in the constructor and refreshed for each row.
                DBConnection.Kill(lib);
            }
        }

        /// <summary>
        /// Does the same per-row import as CopytoServer, with four differences. Book type and
        /// original file name are kept apart: CORIGINALFileName goes to pc_appfilename. Errors are
        /// prefixed with the row's run date. There is no CBROKERMASTER check. The return is the
        /// same list with CRESPONSEMSG filled.
        /// </summary>
        public List<ModClMktBkpTyp> ImportMarketRate(List<ModClMktBkpTyp> ImpMktRateCl, string lcCalledState, out DataTable dtMkt, GetDirPath tcOutputlocation)
        {
            DbCommand dbcmd = null;
            // The first element is read before the loop, so an empty list throws
            // ArgumentOutOfRangeException instead of returning. A null list throws
            // NullReferenceException.
            ModClMktBkpTyp ld_row = ImpMktRateCl[0];
            DateTime ldtRanDate = ld_row.DTRANDATE;
            // ldtCurDate only feeds the error text. It is reassigned from each row after that
            // row's segment and report type have been read. A failure before that point reports
            // the previous row's date, or the first row's date for the first row.
            DateTime ldtCurDate = ldtRanDate;
            string lcRetVal = string.Empty;
            string lcExchFile = string.Empty, lcExchCode = string.Empty, lcSegment = string.Empty, lcRptType = string.Empty, lcSettNo = string.Empty,
                   lcStoredProc = string.Empty, lcOriFileName = string.Empty, lcFileType = string.Empty, lcOutputlocation = string.Empty;
            string lcErrmsg = string.Empty;
            string lcBkpTyp = string.Empty;

            dtMkt = new DataTable();

            foreach (ModClMktBkpTyp ldrow in ImpMktRateCl)
            {
                try
                {
                    // The message is cleared per row, so branches that set none report an empty
                    // CRESPONSEMSG rather than the previous row's text.
                    lcErrmsg = string.Empty;
                    lcExchFile = ldrow.CNEWFILENAME;
                    lcExchCode = ldrow.CEXCHANGE;
                    lcSegment = ldrow.CSEGMENTPERMITTED.Trim().ToUpper();
                    lcRptType = ldrow.COPERATION.Trim().ToUpper();
                    ldtRanDate = ldrow.DTRANDATE;
                    ldtCurDate = ldtRanDate;
                    // lcBkpTyp is the trimmed, upper-cased CBOOKTYPECODE and drives the inner
                    // switches. It throws when the column is null, and the row's catch records
                    // that error.
                    lcBkpTyp = ldrow.CBOOKTYPECODE.Trim().ToUpper();
                    lcFileType = ldrow.CFILETYPE;
                    // CORIGINALFileName is passed through untouched as pc_appfilename.
                    lcOriFileName = ldrow.CORIGINALFileName;
                    lcOutputlocation = tcOutputlocation.DirPath;
                    // The path ends in "\", which UploadFilePath relies on for its prefix test.
                    string apppath = AppDomain.CurrentDomain.BaseDirectory.ToString() + @"uploadfiles\";
                    string rtnstr = DBConnection.Initconnection(user, lib, "");
                    switch (lcCalledState)
                    {
                        case "ExchRmsImport":
                            // The upload precedes routing, so the file reaches the server even if
                            // no procedure case matches. Upload errors come back through
                            // lib.gcErrormessage, not as an exception.
                            ftpservertransfer.WebRequestput.Serverfileupload("", UploadFilePath(apppath, lcExchFile), lcExchFile, lib);
                            rtnstr = lib.gcErrormessage;
                            if (ErrorHelper.HasError(rtnstr))
                                throw new Exception(rtnstr);
                            switch (lcRptType)
                            {
                                case "BSERMS":
                                case "BSERMSJY":
                                case "BSERESASA":
                                    switch (lcSegment)
                                    {
                                        case "CM":
                                            switch (lcBkpTyp)
                                            {
                                                case "CMEQT":
                                                case "CMWBEQT":

                                                    lcStoredProc = "sp_Importbserms";
                                                    break;
                                                case "CMLD":
                                                    lcStoredProc = "sp_Importbsermslevied";
                                                    break;
                                                case "CMMGN":
                                                    lcStoredProc = "sp_Importbserms";
                                                    break;
                                            }
                                            break;
                                        case "FO":
                                            switch (lcRptType)
                                            {
                                                case "BSERMSJY":
                                                    lcStoredProc = "sp_Importbserms";
                                                    break;
                                                case "BSERESASA":
                                                    lcStoredProc = "sp_ImportBSERESASA";
                                                    break;
                                            }
                                            break;
                                    }
                                    break;
                                case "NSERMSCAP":
                                case "MCXRMSCAP":
                                case "CDSLRMSCAP":
                                case "NCDEXRMSCAP":
                                    switch (lcSegment)
                                    {
                                        case "CM":
                                        case "FO":
                                        case "CD":
                                        case "COM":
                                            switch (lcExchCode)
                                            {
                                                case "NSE":
                                                case "MCX":
                                                case "NCDEX":
                                                case "CDSLMF":
                                                    lcStoredProc = "sp_ImportCapital";
                                                    break;
                                                case "BSE":
                                                    lcStoredProc = "sp_ImportBSECapital";
                                                    break;
                                                case "BSEMF":
                                                    lcStoredProc = "sp_ImportBSEMFCapital";
                                                    break;
                                                case "MFSS":
                                                    lcStoredProc = "sp_ImportMFCapital";
                                                    break;
                                                case "CAMS":
                                                    lcStoredProc = "sp_ImportCAMSCapital";
                                                    break;
                                                case "KARVY":
                                                    lcStoredProc = "sp_ImportKARVYCapital";
                                                    break;
                                            }

                                            break;
                                    }
                                    break;
                                case "BSERESIT":
                                case "IDPMSESIT":
                                case "NSCCLPARM":
                                case "NSCCLRMS":
                                case "NSERMS":
                                case "MCXRMS":
                                case "CDSLRMS":
                                case "CDSLMARGIN":
                                case "CDSLBENEFIT":
                                case "PPMFA":
                                case "CDSLRMSREPORT":
                                case "CDSLOBLIGATION":
                                case "CDSLSUMMARY":
                                case "CDSLSHORTAGE":
                                case "CNCDEXRMS":
                                    switch (lcSegment)
                                    {
                                        case "CM":
                                            switch (lcRptType)
                                            {
                                                #region NSE
                                                case "NSERMS":
                                                case "NCDEXRMS":
                                                    switch (lcBkpTyp)
                                                    {
                                                        case "CMEQT":
                                                        case "CMCCEQ":
                                                        case "CMLD":
                                                        case "CMMGN":
                                                        case "CMPWN":
                                                        case "CLABILITY":
                                                        case "CMPENA":
                                                        case "CMPENC":
                                                        case "CMPENI":
                                                        case "CMDFMIN":
                                                        case "CMMTM":
                                                        case "CMSHRT":
                                                        case "CDUSHRT":

                                                        case "CMEEQT":
                                                            lcStoredProc = "sp_Importnserms";
                                                            break;
                                                    }

                                                    break;
                                                case "NSCCLRMS":
                                                    switch (lcBkpTyp)
                                                    {
                                                        case "CMEQT":
                                                        case "CMLD":
                                                        case "CMMGN":
                                                        case "CMPWN":
                                                        case "FOOPT":
                                                        case "FOFUT":
                                                        case "CDCUR":


                                                            lcStoredProc = "sp_ImportNSCCLRMS";
                                                            break;
                                                    }
                                                    break;
                                                #endregion
                                                #region BSE & IDPMSE
                                                case "MCXRMS":
                                                    switch (lcBkpTyp)
                                                    {
                                                        case "FO":
                                                        case "CD":
                                                        case "COM":
                                                            lcStoredProc = "sp_Importmcxrms";
                                                            break;
                                                    }
                                                    break;
                                                case "BSERESIT":

                                                case "IDPMSESIT":
                                                    switch (lcBkpTyp)
                                                    {

                                                        case "CMEQT":
                                                        case "CMWBEQT":
                                                        case "CMLD":
                                                        case "CMPWN":
                                                            lcStoredProc = "sp_ImportBSERESIT";
                                                            break;
                                                    }
                                                    break;
                                                case "PPMFA":
                                                    switch (lcBkpTyp)
                                                    {
                                                        case "CMPWN":
                                                        case "FO":
                                                            lcStoredProc = "sp_ImportreccomppenaltyOptryFu";
                                                            break;
                                                    }
                                                    break;
                                                #endregion
                                                #region NSDL&CDSL
                                                case "CDSLOBLIGATION":
                                                    lcStoredProc = "sp_NsdlCdslObliga";
                                                    break;
                                                case "CDSLBENEFIT":
                                                    switch (lcBkpTyp)
                                                    {
                                                        case "CMCCEQ":
                                                        case "CMWBEQT":
                                                            lcStoredProc = "sp_NsdlCdslBenfit";
                                                            break;
                                                    }
                                                    break;
                                                case "CDSLMARGIN":

                                                    lcStoredProc = "sp_CdslMarginImport";
                                                    break;

                                                case "CDSLRMS":
                                                    switch (lcBkpTyp)
                                                    {
                                                        case "CMEQT":
                                                        case "CDSHRT":
                                                        case "CMWBEQT":
                                                        case "CDUSHRT":
                                                        case "FOOPT":
                                                        case "FOFUT":
                                                        case "COCUR":
                                                            lcStoredProc = "sp_ImportCDSLRMS";
                                                            break;
                                                    }
                                                    break;
                                                case "CDSLRMSREPORT":
                                                    switch (lcBkpTyp)
                                                    {
                                                        case "CMEQT":
                                                        case "CDSHRT":
                                                        case "CDUSHRT":
                                                        case "FOOPT":
                                                        case "FOFUT":
                                                        case "COCUR":
                                                            lcStoredProc = "sp_importcdslrmsreport";
                                                            break;
                                                    }
                                                    break;
                                                case "CDSLSUMMARY":
                                                case "CDSLSHORTAGE":
                                                    switch (lcBkpTyp)
                                                    {
                                                        case "CMEQT":
                                                        case "CMMGN":
                                                        case "CMLD":
                                                            lcStoredProc = "sp_nsdlcdslshrtcap";
                                                            break;
                                                    }
                                                    break;
                                                    #endregion
                                            }
                                            break;
                                    }
                                    break;
                            }
                            dbcmd = null;
                            dbcmd = db.GetStoredProcCommand(lcStoredProc);
                            db.AddInParameter(dbcmd, "pc_firmcd", DbType.String, user.FirmNumber);
                            db.AddInParameter(dbcmd, "PC_FINYEAR", DbType.String, user.FinancialYear);
                            db.AddInParameter(dbcmd, "pc_exchcd", DbType.String, lcExchCode);
                            db.AddInParameter(dbcmd, "pc_booktypecode", DbType.String, lcBkpTyp);
                            // pc_trandt follows the same rule as in CopytoServer.
                            // sp_ImportreccomppenaltyOptryFu and sp_exchRMSECASE get the report
                            // type, sp_nsdlcdslshrtcap and sp_Importmcxrms get the book type, and
                            // all others get DTRANDATE as a DateTime.
                            if (lcStoredProc == "sp_ImportreccomppenaltyOptryFu" || lcStoredProc == "sp_exchRMSECASE")
                                db.AddInParameter(dbcmd, "pc_trandt", DbType.String, lcRptType);

                            else if (lcStoredProc == "sp_nsdlcdslshrtcap" || lcStoredProc == "sp_Importmcxrms")
                                db.AddInParameter(dbcmd, "pc_trandt", DbType.String, lcBkpTyp);
                            else
                                db.AddInParameter(dbcmd, "pc_trandt", DbType.DateTime, ldtRanDate);
                            db.AddInParameter(dbcmd, "pc_exchfilename", DbType.String, lcExchFile);
                            db.AddInParameter(dbcmd, "pc_appfilename", DbType.String, lcOriFileName);
                            db.AddInParameter(dbcmd, "pc_path", DbType.String, tcOutputlocation.DirPath);
                            // Only a throw marks failure; the history entry is written only after
                            // the procedure returns.
                            int i = db.ExecuteNonQuery(dbcmd);
                            string lcErrmsg1 = "Data imported into " + lcRptType + " successfully";
                            short lnMsg = 5555;
                            dalLDClassLibrary new_objDAL = new dalLDClassLibrary(user);
                            new_objDAL.OptionHistory("FrmMarketRateImport", lcErrmsg1, lnMsg, DateTime.Now.ToLongDateString(), "", "", 0, true);
                            lcErrmsg = "Files imported successfully";
                            break;
                        // NSE-CAPITAL only copies the file. lcRetVal is never assigned in this
                        // method, so a successful row gets an empty message.
                        case "NSE-CAPITAL":

                            ftpservertransfer.WebRequestput.Serverfileupload("", UploadFilePath(apppath, lcExchFile), lcExchFile, lib);
                            rtnstr = lib.gcErrormessage;
                            if (ErrorHelper.HasError(rtnstr))
                                throw new Exception(rtnstr);
                            lcErrmsg = lcRetVal;
                            break;
                        case "CDSL":
                        case "NSL":
                        case "SCCL":
                            // CDSL, NSL and SCCL rows are not uploaded here; the procedures get
                            // the file name and lcOutputlocation.
                            switch (lcRptType)
                            {
                                case "CDSLMF":
                                    switch (lcFileType)
                                    {
                                        case "DBF":
                                            string hufproinst = "sp_ImportSLBBHufProInst";
                                            string corpotrade = "sp_ImportSLBBCorpoTrade";
                                            string corcouncilbank = "sp_ImportSLBBCorpCounBank";


                                            // A DBF file runs four procedures in order, with
                                            // pc_occuptype "", "P", "C" and "B". A throw stops the
                                            // rest, and earlier calls are not undone here.
                                            dbcmd = db.GetStoredProcCommand("sp_ImportSLBBIndividual");
                                            db.AddInParameter(dbcmd, "pc_firmcd", DbType.String, user.FirmNumber);
                                            db.AddInParameter(dbcmd, "PC_FINYEAR", DbType.String, user.FinancialYear);
                                            db.AddInParameter(dbcmd, "pc_exchcd", DbType.String, lcExchCode);
                                            db.AddInParameter(dbcmd, "pc_booktypecode", DbType.String, lcBkpTyp);
                                            db.AddInParameter(dbcmd, "pc_trandt", DbType.DateTime, ldtRanDate);
                                            db.AddInParameter(dbcmd, "pc_exchfilename", DbType.String, lcExchFile);
                                            db.AddInParameter(dbcmd, "pc_appfilename", DbType.String, lcOriFileName);
                                            db.AddInParameter(dbcmd, "pc_occuptype", DbType.String, "");
                                            db.AddInParameter(dbcmd, "pc_path", DbType.String, lcOutputlocation);
                                            int i3 = db.ExecuteNonQuery(dbcmd);
                                            lcErrmsg = "Files imported successfully";
                                            dbcmd = db.GetStoredProcCommand(hufproinst);
                                            db.AddInParameter(dbcmd, "pc_firmcd", DbType.String, user.FirmNumber);
                                            db.AddInParameter(dbcmd, "PC_FINYEAR", DbType.String, user.FinancialYear);
                                            db.AddInParameter(dbcmd, "pc_exchcd", DbType.String, lcExchCode);
                                            db.AddInParameter(dbcmd, "pc_booktypecode", DbType.String, lcBkpTyp);
                                            db.AddInParameter(dbcmd, "pc_trandt", DbType.DateTime, ldtRanDate);
                                            db.AddInParameter(dbcmd, "pc_exchfilename", DbType.String, lcExchFile);
                                            db.AddInParameter(dbcmd, "pc_appfilename", DbType.String, lcOriFileName);
                                            db.AddInParameter(dbcmd, "pc_occuptype", DbType.String, "P");
                                            db.AddInParameter(dbcmd, "pc_path", DbType.String, lcOutputlocation);
                                            int i4 = db.ExecuteNonQuery(dbcmd);
                                            lcErrmsg = "Files imported successfully";
                                            dbcmd = db.GetStoredProcCommand(corcouncilbank);
                                            db.AddInParameter(dbcmd, "pc_firmcd", DbType.String, user.FirmNumber);
                                            db.AddInParameter(dbcmd, "PC_FINYEAR", DbType.String, user.FinancialYear);
                                            db.AddInParameter(dbcmd, "pc_exchcd", DbType.String, lcExchCode);
                                            db.AddInParameter(dbcmd, "pc_booktypecode", DbType.String, lcBkpTyp);
                                            db.AddInParameter(dbcmd, "pc_trandt", DbType.DateTime, ldtRanDate);
                                            db.AddInParameter(dbcmd, "pc_exchfilename", DbType.String, lcExchFile);
                                            db.AddInParameter(dbcmd, "pc_appfilename", DbType.String, lcOriFileName);
                                            db.AddInParameter(dbcmd, "pc_occuptype", DbType.String, "C");
                                            db.AddInParameter(dbcmd, "pc_path", DbType.String, lcOutputlocation);
                                            int i5 = db.ExecuteNonQuery(dbcmd);
                                            lcErrmsg = "Files imported successfully";
                                            dbcmd = db.GetStoredProcCommand(corpotrade);
                                            db.AddInParameter(dbcmd, "pc_firmcd", DbType.String, user.FirmNumber);
                                            db.AddInParameter(dbcmd, "PC_FINYEAR", DbType.String, user.FinancialYear);
                                            db.AddInParameter(dbcmd, "pc_exchcd", DbType.String, lcExchCode);
                                            db.AddInParameter(dbcmd, "pc_booktypecode", DbType.String, lcBkpTyp);
                                            db.AddInParameter(dbcmd, "pc_trandt", DbType.DateTime, ldtRanDate);
                                            db.AddInParameter(dbcmd, "pc_exchfilename", DbType.String, lcExchFile);
                                            db.AddInParameter(dbcmd, "pc_appfilename", DbType.String, lcOriFileName);
                                            db.AddInParameter(dbcmd, "pc_occuptype", DbType.String, "B");
                                            db.AddInParameter(dbcmd, "pc_path", DbType.String, lcOutputlocation);
                                            int i6 = db.ExecuteNonQuery(dbcmd);
                                            lcErrmsg = "Files imported successfully";
                                            break;
                                    }
                                    break;
                                case "NSDLOBLIGATION":
                                    // NSDLOBLIGATION imports only for book type OBLIG. Any other
                                    // book type runs nothing and the row's message stays empty.
                                    switch (lcBkpTyp)
                                    {
                                        case "OBLIG":
                                            dbcmd = db.GetStoredProcCommand("sp_nsdlcdslholddetailnsdloblig");
                                            db.AddInParameter(dbcmd, "pc_firmcd", DbType.String, user.FirmNumber);
                                            db.AddInParameter(dbcmd, "PC_FINYEAR", DbType.String, user.FinancialYear);
                                            db.AddInParameter(dbcmd, "pc_exchcd", DbType.String, lcExchCode);
                                            db.AddInParameter(dbcmd, "pc_booktypecode", DbType.String, lcBkpTyp);
                                            db.AddInParameter(dbcmd, "pc_trandt", DbType.DateTime, ldtRanDate);
                                            db.AddInParameter(dbcmd, "pc_exchfilename", DbType.String, lcExchFile);
                                            db.AddInParameter(dbcmd, "pc_appfilename", DbType.String, lcOriFileName);
                                            db.AddInParameter(dbcmd, "pc_path", DbType.String, lcOutputlocation);
                                            int i7 = db.ExecuteNonQuery(dbcmd);
                                            lcErrmsg = "Files imported successfully";
                                            break;
                                    }
                                    break;
                                case "NSDLMARGIN":
                                    lcStoredProc = "sp_NSDLMarginImport";

                                    // The default case makes NSDLMARGIN import for every book
                                    // type.
                                    switch (lcBkpTyp)
                                    {
                                        default:
                                            dbcmd = db.GetStoredProcCommand("sp_NSDLMarginImport");
                                            db.AddInParameter(dbcmd, "pc_firmcd", DbType.String, user.FirmNumber);
                                            db.AddInParameter(dbcmd, "PC_FINYEAR", DbType.String, user.FinancialYear);
                                            db.AddInParameter(dbcmd, "pc_exchcd", DbType.String, lcExchCode);
                                            db.AddInParameter(dbcmd, "pc_booktypecode", DbType.String, lcBkpTyp);
                                            db.AddInParameter(dbcmd, "pc_trandt", DbType.DateTime, ldtRanDate);
                                            db.AddInParameter(dbcmd, "pc_exchfilename", DbType.String, lcExchFile);
                                            db.AddInParameter(dbcmd, "pc_appfilename", DbType.String, lcOriFileName);
                                            db.AddInParameter(dbcmd, "pc_path", DbType.String, lcOutputlocation);
                                            int iHoldings = db.ExecuteNonQuery(dbcmd);
                                            lcErrmsg = "Files imported successfully";
                                            break;
                                    }
                                    break;
                                case "CDSLDEPBAL":
                                    dbcmd = db.GetStoredProcCommand("sp_NSDLCDSLSummaryImport");
                                    db.AddInParameter(dbcmd, "pc_firmcd", DbType.String, user.FirmNumber);
                                    db.AddInParameter(dbcmd, "PC_FINYEAR", DbType.String, user.FinancialYear);
                                    db.AddInParameter(dbcmd, "pc_exchcd", DbType.String, lcExchCode);
                                    db.AddInParameter(dbcmd, "pc_booktypecode", DbType.String, lcBkpTyp);
                                    db.AddInParameter(dbcmd, "pc_trandt", DbType.DateTime, ldtRanDate);
                                    db.AddInParameter(dbcmd, "pc_exchfilename", DbType.String, lcExchFile);
                                    db.AddInParameter(dbcmd, "pc_appfilename", DbType.String, lcOriFileName);
                                    db.AddInParameter(dbcmd, "pc_path", DbType.String, lcOutputlocation);
                                    int icdslsummary = db.ExecuteNonQuery(dbcmd);
                                    lcErrmsg = "Files imported successfully";
                                    break;
                                case "NSDLSUMMARY":
                                    switch (lcBkpTyp)
                                    {
                                        case "CMWBEQT":
                                            dbcmd = db.GetStoredProcCommand("sp_NSDLCDSLSummaryImport");
                                            if (dbcmd != null)
                                            {
                                                db.AddInParameter(dbcmd, "pc_firmcd", DbType.String, user.FirmNumber);
                                                db.AddInParameter(dbcmd, "PC_FINYEAR", DbType.String, user.FinancialYear);
                                                db.AddInParameter(dbcmd, "pc_exchcd", DbType.String, lcExchCode);
                                                db.AddInParameter(dbcmd, "pc_booktypecode", DbType.String, lcBkpTyp);
                                                db.AddInParameter(dbcmd, "pc_trandt", DbType.DateTime, ldtRanDate);
                                                db.AddInParameter(dbcmd, "pc_exchfilename", DbType.String, lcExchFile);
                                                db.AddInParameter(dbcmd, "pc_appfilename", DbType.String, lcOriFileName);
                                                db.AddInParameter(dbcmd, "pc_path", DbType.String, lcOutputlocation);
                                                int i1 = db.ExecuteNonQuery(dbcmd);
                                                lcErrmsg = "Files imported successfully";
                                            }
                                            break;

                                        // This branch sets no message on success; CMWBCC below
                                        // behaves the same way.
                                        case "CMEQT":
                                            dbcmd = db.GetStoredProcCommand("sp_importami");
                                            if (dbcmd != null)
                                            {
                                                db.AddInParameter(dbcmd, "pc_firmcd", DbType.String, user.FirmNumber);
                                                db.AddInParameter(dbcmd, "PC_FINYEAR", DbType.String, user.FinancialYear);
                                                db.AddInParameter(dbcmd, "pc_exchcd", DbType.String, lcExchCode);
                                                db.AddInParameter(dbcmd, "pc_booktypecode", DbType.String, lcBkpTyp);
                                                db.AddInParameter(dbcmd, "pc_trandt", DbType.DateTime, ldtRanDate);
                                                db.AddInParameter(dbcmd, "pc_exchfilename", DbType.String, lcExchFile);
                                                db.AddInParameter(dbcmd, "pc_appfilename", DbType.String, lcOriFileName);
                                                db.AddInParameter(dbcmd, "pc_path", DbType.String, lcOutputlocation);
                                                int iImportami = db.ExecuteNonQuery(dbcmd);
                                                break;
                                            }
                                            break;
                                        case "CMWBCC":
                                            dbcmd = db.GetStoredProcCommand("sp_importpenaltyshortages");
                                            if (dbcmd != null)
                                            {
                                                db.AddInParameter(dbcmd, "pc_firmcd", DbType.String, user.FirmNumber);
                                                db.AddInParameter(dbcmd, "PC_FINYEAR", DbType.String, user.FinancialYear);
                                                db.AddInParameter(dbcmd, "pc_exchcd", DbType.String, lcExchCode);
                                                db.AddInParameter(dbcmd, "pc_booktypecode", DbType.String, lcRptType);
                                                db.AddInParameter(dbcmd, "pc_trandt", DbType.DateTime, ldtRanDate);
                                                db.AddInParameter(dbcmd, "pc_exchfilename", DbType.String, lcExchFile);
                                                db.AddInParameter(dbcmd, "pc_appfilename", DbType.String, lcOriFileName);
                                                db.AddInParameter(dbcmd, "pc_path", DbType.String, lcOutputlocation);
                                                int iPenalty = db.ExecuteNonQuery(dbcmd);
                                                break;
                                            }
                                            break;
                                    }
                                    break;
                            }
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // The error message takes the form "Import Error on dd/MM/yyyy as <exception
                    // message>", using the run date held in ldtCurDate.
                    lcErrmsg = "Import Error on " + ldtCurDate.ToString("dd/MM/yyyy") + " as " + ex.Message;
                }
                finally
                {
                    if (dbcmd != null)
                    {
                        dbcmd.Dispose();
                    }
                    // The message is written in finally, so the row gets its message on success
                    // and on failure alike.
                    ldrow.CRESPONSEMSG = lcErrmsg;
                }
            }
            return ImpMktRateCl;
        }
    }
}
