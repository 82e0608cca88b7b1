/*
 * Dispatches on an option name to one of several file jobs, and each job runs in the same order:
 * upload the input file from the local download folder, record the option in history, run a stored
 * procedure on the shared objcommon connection, fetch the generated files and compose a text
 * summary. The first branches build commands through the Dataprovider helpers, while the later
 * ones build OracleCommand objects by hand and bind them to the transaction opened at entry. State
 * passes through objcommon: gcErrormessage carries each helper's status, gcConn is the connection
 * the hand-built commands and the final query use, and DBConnection.Kill tears it down. The
 * read-only options return rows from GetTransferDetails or GetLienDetails, and the generic file
 * branch finishes with a SQL query that fills the returned table.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    public partial class dalNSEBooktypetransfer : DalDispose
    {
        /// <summary>
        /// Runs one depository or exchange file job, picked by OptionName. It uploads the input
        /// file if one is named, runs the matching stored procedure, downloads the generated file
        /// and builds a pipe-separated summary in mResult. loResponse gets the procedure's ref
        /// cursor rows for some options, and the returned table gets them or a follow-up query's
        /// rows for others. The connection is always killed on exit, and every failure surfaces as
        /// a rethrown Exception.
        /// </summary>
        public DataTable GetCitiBankLienDetails(string tcFilename, string OptionName, GetDirPath tcOutputlocation, DateTime dtTrans, string tcpledgeedpid, string tcpledgeedpcode, int lnclearingtype, int tnCommRepledge, out string mResult, out DataTable loResponse, modSelectioncmmon mselection)
        {
            // mResult is cleared first because it is an out parameter. The branches that return
            // early through GetTransferDetails or GetLienDetails never set it again, so callers
            // get an empty summary from them.
            mResult = string.Empty;
            // Declared at method scope so the outer catch can hand it to WriteToErrorLog. It stays
            // empty unless the generic file branch reached its follow-up query.
            string lcSqlStatement = string.Empty;
            string lcAppPath = string.Empty;
            // lcerrormessage is overwritten by every step in turn (connection setup, upload, each
            // download), so at any point it holds only the most recent status.
            string lcerrormessage = string.Empty;
            // pcResult holds the name given to the ref cursor output parameter. Where a branch
            // leaves it empty, the cursor parameter and the dataset fill are skipped.
            string pcResult = string.Empty;
            // Declared outside the try so the catch can roll it back. BeginTransaction below runs
            // before the try opens, so a failure there gets no error-log entry, no rollback and no
            // Kill from finally.
            OracleTransaction mdaTrans = null;
            // The transaction starts before any option is chosen. Only the branches that build an
            // OracleCommand by hand enlist in it. It is committed only at the end of the generic
            // file branch and rolled back in the outer catch.
            mdaTrans = objcommon.gcConn.BeginTransaction();
            // loTable starts as an empty instance, and the generic branch's final Fill appends
            // into this same object rather than replacing it.
            DataTable loTable = new DataTable();
            // Assigned before the try so it is a usable empty table on every normal return,
            // including the paths that never read a cursor.
            loResponse = new DataTable();
            try
            {
                // Option names are compared with ==, which is ordinal and case-sensitive, so a
                // name that differs only in letter case falls through to later branches.
                if (OptionName == "CREATETRANSFERTOCNICCITIBANKLIEN")
                {
                    // The local download folder is both the source of the upload and the
                    // destination of the generated files.
                    lcAppPath = bllBase.getDownloadPath();
                    // Initconnection is called with objuser and objcommon before the upload. Its
                    // returned text goes into lcerrormessage and is overwritten by the upload
                    // status below without being checked on its own.
                    lcerrormessage = DBConnection.Initconnection(objuser, objcommon, "");
                    if (!string.IsNullOrWhiteSpace(tcFilename))
                    {
                        // The input file is uploaded to the server before the procedure runs
                        // because the procedure reads it by name. An empty name skips the upload.
                        ftpservertransfer.WebRequestput.Serverfileupload("", lcAppPath + tcFilename, tcFilename, objcommon);
                        // The upload helper reports through objcommon.gcErrormessage rather than a
                        // return value, so the status has to be read from the shared object right
                        // after the call.
                        lcerrormessage = objcommon.gcErrormessage;
                        // A failing upload throws before the history entry and the procedure call,
                        // so nothing is recorded or run for that attempt.
                        if (ErrorHelper.HasError(lcerrormessage))
                            throw new Exception(lcerrormessage);
                    }
                    DbCommand lcCommand = null;
                    DataSet loDataset = new DataSet();
                    // pcResult is set to the procedure's name, and the cursor parameter below
                    // reuses it, so the check after the parameters always passes in this branch.
                    pcResult = "P_NSZALRIFENTOCNIC";
                    // The option history is written before the procedure runs, so a run that later
                    // fails is still recorded.
                    new DAL.dalLDClassLibrary(objuser).OptionHistory("NSEBOOKTYPETRANSFER", 3135, "");
                    lcCommand = Dataprovider.GetStoredProcCommand("P_NSZALRIFENTOCNIC");
                    Dataprovider.AddInParameter(lcCommand, "pcFirmcode", DbType.String, objuser.FirmNumber);
                    Dataprovider.AddInParameter(lcCommand, "pcFilename", DbType.String, tcFilename);
                    // Only the date part is passed, so the time of day in dtTrans is ignored.
                    Dataprovider.AddInParameter(lcCommand, "ptTransdate", DbType.Date, dtTrans.Date);
                    // tcOutputlocation is dereferenced here, so a null GetDirPath throws
                    // NullReferenceException after the history row is written. The outer catch
                    // then logs, rolls back and rethrows it.
                    Dataprovider.AddInParameter(lcCommand, "pcInputlocation", DbType.String, tcOutputlocation.DirPath);
                    // The three string outputs are sized to 2000 and 500 characters, so the
                    // procedure cannot return longer paths or messages through them.
                    Dataprovider.AddOutParameter(lcCommand, "pcOutputlocation", DbType.AnsiString, 2000);
                    Dataprovider.AddOutParameter(lcCommand, "pcFtptargetpath", DbType.AnsiString, 2000);
                    Dataprovider.AddOutParameter(lcCommand, "pcErrormessage", DbType.AnsiString, 500);
                    if (!string.IsNullOrWhiteSpace(pcResult))
                    {
                        // The ref cursor output parameter takes the procedure's own name and is
                        // added after all in and out parameters. ODP.NET binds by position unless
                        // BindByName is set, so this order has to match the procedure signature.
                        OracleParameter prt = ((OracleCommand)lcCommand).Parameters.Add(pcResult, OracleDbType.RefCursor, ParameterDirection.Output);
                        // ExecuteDataSet runs the procedure and reads the cursor in one call. The
                        // out parameters on the same command are read back afterwards.
                        loDataset = Dataprovider.ExecuteDataSet(lcCommand);
                        // When the procedure yields no table, loResponse and loTable keep the
                        // empty instances created at the top.
                        if (loDataset != null && loDataset.Tables.Count > 0 && loDataset.Tables[0] != null)
                        {
                            // Both variables point to the same DataTable instance, so a change
                            // made through one shows through the other.
                            loResponse = loDataset.Tables[0];
                            loTable = loDataset.Tables[0];
                        }
                    }
                    string pcOutputlocation = Convert.ToString(Dataprovider.GetParameterValue(lcCommand, "pcFtptargetpath"));
                    string pcFtptargetpath = Convert.ToString(Dataprovider.GetParameterValue(lcCommand, "pcOutputlocation"));
                    // A blank name returned by the procedure skips all downloads, and the summary
                    // then reports an empty output file.
                    if (!string.IsNullOrWhiteSpace(pcOutputlocation))
                    {
                        // The file is fetched into the same download folder the input was uploaded
                        // from, under the name the procedure returned.
                        ftpservertransfer.WebRequestput.Serverfiledownload("", pcOutputlocation, "", (bllBase.getDownloadPath() + pcOutputlocation), objcommon);
                        lcerrormessage = objcommon.gcErrormessage;
                        // A download message starting with "22" is treated as success, and only
                        // then is the target path fetched as well. Any other message blanks the
                        // output name, so the summary reports no file. The Substring assumes the
                        // message has at least two characters.
                        if ((!string.IsNullOrWhiteSpace(lcerrormessage) && lcerrormessage.Substring(0, 2) == "22"))
                        {
                            // The second download runs only after the first one reported success,
                            // and it saves under the download folder with the second returned
                            // name.
                            ftpservertransfer.WebRequestput.Serverfiledownload("", pcFtptargetpath, "", (bllBase.getDownloadPath() + pcFtptargetpath), objcommon);
                            lcerrormessage = objcommon.gcErrormessage;
                            // A failure on the second download throws before mResult is built, so
                            // the caller gets no summary and the outer catch rolls back.
                            if (ErrorHelper.HasError(lcerrormessage))
                                throw new Exception(lcerrormessage);
                        }
                        else
                        {
                            pcOutputlocation = "";
                        }
                        // The shared error text is cleared so the next helper call on
                        // objcommon does not read a leftover download message as its own
                        // failure.
                        objcommon.gcErrormessage = "";
                    }
                    // The summary is pipe-separated, and the caller's parsing depends on this
                    // layout.
                    mResult = "NSE OUPUT FILE : " + pcOutputlocation + "|RECORDS GENERATED : " + pcFtptargetpath;
                }
                else if (OptionName == "NSECDSLCF" || OptionName == "NSECDSLFT")
                    {
                    // This branch repeats the first branch's sequence: connection setup, optional
                    // upload, history, procedure with cursor, then two-stage download.
                    string pcTxtdatalocation = bllBase.getDownloadPath();
                    lcerrormessage = DBConnection.Initconnection(objuser, objcommon, "");
                    if (!string.IsNullOrWhiteSpace(tcFilename))
                    {
                        // As before, a failed upload throws before OptionHistory runs, so no
                        // history row exists for a run that could not upload its file.
                        ftpservertransfer.WebRequestput.Serverfileupload("", pcTxtdatalocation + tcFilename, tcFilename, objcommon);
                        lcerrormessage = objcommon.gcErrormessage;
                        if (ErrorHelper.HasError(lcerrormessage))
                            throw new Exception(lcerrormessage);
                    }
                    DbCommand lcCommand = null;
                    DataSet loDataset = new DataSet();
                    // The two options share every parameter and differ only in procedure, cursor
                    // name and history entry.
                    if (OptionName == "NSECDSLFT")
                    {
                        pcResult = "P_NSEFLATTOCNIC_CDSL";
                        // Each of the two options writes its own history code, 3072 or 3067,
                        // before its procedure command is built.
                        new DAL.dalLDClassLibrary(objuser).OptionHistory("CDSLNSEFLATTOCNIC", 3072, "");
                        lcCommand = Dataprovider.GetStoredProcCommand("P_NSEFLATTOCNIC_CDSL");
                    }
                    else
                    {
                        pcResult = "P_NSECDSLFLATCASHFILE";
                        new DAL.dalLDClassLibrary(objuser).OptionHistory("NSECDSLFLATCASHFILE", 3067, "");
                        lcCommand = Dataprovider.GetStoredProcCommand("P_NSECDSLFLATCASHFILE");
                    }
                    // The parameter names here are upper and lower case mixed, and the names and
                    // their order have to match the chosen procedure's signature.
                    Dataprovider.AddInParameter(lcCommand, "PC_NODEALFILENAME", DbType.String, tcFilename);
                    Dataprovider.AddInParameter(lcCommand, "PC_TARGETLOCATION", DbType.String, tcOutputlocation.DirPath);
                    Dataprovider.AddInParameter(lcCommand, "pcFirmno", DbType.String, objuser.FirmNumber);
                    // Unlike the first branch, the full DateTime is passed here, time part
                    // included.
                    Dataprovider.AddInParameter(lcCommand, "PT_TRNXDATE", DbType.Date, dtTrans);
                    Dataprovider.AddOutParameter(lcCommand, "pc_nodealfinetname", DbType.AnsiString, 2000);
                    // The record count comes back as an Int32 output, which feeds the RECORDS
                    // GENERATED field of the summary.
                    Dataprovider.AddOutParameter(lcCommand, "PN_TOTALRECORDS", DbType.Int32, 500);
                    Dataprovider.AddOutParameter(lcCommand, "pc_nodealftptargetpathnfn", DbType.AnsiString, 2000);
                    if (!string.IsNullOrWhiteSpace(pcResult))
                    {
                        // As in the first branch, the cursor parameter is named after the
                        // procedure and added last, after the three outputs.
                        OracleParameter prt = ((OracleCommand)lcCommand).Parameters.Add(pcResult, OracleDbType.RefCursor, ParameterDirection.Output);
                        loDataset = Dataprovider.ExecuteDataSet(lcCommand);
                        if (loDataset != null && loDataset.Tables.Count > 0 && loDataset.Tables[0] != null)
                        {
                            loResponse = loDataset.Tables[0];
                            loTable = loDataset.Tables[0];
                        }
                    }
                    // The outputs are read only after ExecuteDataSet has run the procedure. Before
                    // that call they hold no values.
                    string pcOutputlocation = Convert.ToString(Dataprovider.GetParameterValue(lcCommand, "pc_nodealfinetname"));
                    // Convert.ToInt32 turns a null object into 0, but a DBNull value throws
                    // InvalidCastException, which ends in the outer catch.
                    int mlnTotalrecords = Convert.ToInt32(Dataprovider.GetParameterValue(lcCommand, "PN_TOTALRECORDS"));
                    string pcFtptargetpath = Convert.ToString(Dataprovider.GetParameterValue(lcCommand, "pc_nodealftptargetpathnfn"));
                    if (!string.IsNullOrWhiteSpace(pcOutputlocation))
                    {
                        // The output file name returned by the procedure is used both as the
                        // remote name and as the local file name under the download folder.
                        ftpservertransfer.WebRequestput.Serverfiledownload("", pcOutputlocation, "", (bllBase.getDownloadPath() + pcOutputlocation), objcommon);
                        lcerrormessage = objcommon.gcErrormessage;
                        if ((!string.IsNullOrWhiteSpace(lcerrormessage) && lcerrormessage.Substring(0, 2) == "22"))
                        {
                            ftpservertransfer.WebRequestput.Serverfiledownload("", pcFtptargetpath, "", (bllBase.getDownloadPath() + pcFtptargetpath), objcommon);
                            lcerrormessage = objcommon.gcErrormessage;
                            if (ErrorHelper.HasError(lcerrormessage))
                                throw new Exception(lcerrormessage);
                        }
                        else
                        {
                            pcOutputlocation = "";
                        }
                        // The shared message is reset whether or not the second download ran, so
                        // later callers start from a blank status.
                        objcommon.gcErrormessage = "";
                    }
                    // The record count and target path are appended as further pipe-separated
                    // fields.
                    mResult = "NSE CDSL OUPUT FILE : " + pcOutputlocation + "|RECORDS GENERATED : " + mlnTotalrecords.ToString() + "|" + pcFtptargetpath;
                }
                else if (OptionName == StringTable.Get(1967275) || OptionName == "NSECUSTODIANRECEIPT" || OptionName == StringTable.Get(1967341) || OptionName == StringTable.Get(1967374) || OptionName == StringTable.Get(1967405) || OptionName == "NSECUSTODIANDELIVERY" || OptionName == StringTable.Get(1967465) || OptionName == StringTable.Get(1967498))
                {
                    // Eight option names enter this branch. StringTable.Get(1967275) matches none
                    // of the inner tests, so it ends in the last inner arm together with the
                    // repledge-dependent procedures.
                    string lcAppPat = bllBase.getDownloadPath();
                    lcerrormessage = DBConnection.Initconnection(objuser, objcommon, "");
                    if (!string.IsNullOrWhiteSpace(tcFilename))
                    {
                        // Same guarded upload as the earlier branches: a blank tcFilename skips
                        // it, and an error message stops the branch before any history or
                        // procedure call.
                        ftpservertransfer.WebRequestput.Serverfileupload("", lcAppPat + tcFilename, tcFilename, objcommon);
                        lcerrormessage = objcommon.gcErrormessage;
                        if (ErrorHelper.HasError(lcerrormessage))
                            throw new Exception(lcerrormessage);
                    }
                    // lcCommand is declared once here and assigned inside whichever inner arm
                    // matches, so every arm must build a command before the shared read-back code
                    // below uses it.
                    DbCommand lcCommand = null;
                    // These two options return a cursor through the shared setup. The other
                    // custodian options go through the branches below.
                    if (OptionName == "NSECUSTODIANRECEIPT" || OptionName == "NSECUSTODIANDELIVERY")
                    {
                        DataSet loDataset = new DataSet();
                        if (OptionName == "NSECUSTODIANDELIVERY")
                        {
                            // The delivery arm sets both the cursor name and the procedure name,
                            // so the cursor path below runs for it.
                            pcResult = "P_CDSLNSEDELIVERYFLATFILE";
                            new DAL.dalLDClassLibrary(objuser).OptionHistory("CDSLNSEDELIVERYFLATFILE", 3109, "");
                            lcCommand = Dataprovider.GetStoredProcCommand("P_CDSLNSEDELIVERYFLATFILE");
                            // Delivery binds only firm, financial year and file name. Unlike
                            // receipt, it passes no target path and no DP details.
                            Dataprovider.AddInParameter(lcCommand, "PC_FIRMNO", DbType.String, objuser.FirmNumber);
                            Dataprovider.AddInParameter(lcCommand, "PC_FINYR", DbType.String, objuser.FinancialYear);
                            Dataprovider.AddInParameter(lcCommand, "PC_NODEALFILENAME", DbType.String, tcFilename);
                            Dataprovider.AddOutParameter(lcCommand, "pc_nodealfinetname", DbType.AnsiString, 2000);
                            Dataprovider.AddOutParameter(lcCommand, "PN_TOTALRECORDS", DbType.Int32, 500);
                            Dataprovider.AddOutParameter(lcCommand, "pc_nodealftptargetpathnfn", DbType.AnsiString, 2000);
                        }
                        else
                        {
                            // The receipt arm also sets pcResult, so both arms of this pair read a
                            // cursor.
                            pcResult = "P_NSE_CDSLDELIVERYFLATFILE";
                            new DAL.dalLDClassLibrary(objuser).OptionHistory("NSE_CDSLDELIVERYFLATFILE", 3104, "");
                            lcCommand = Dataprovider.GetStoredProcCommand("P_NSE_CDSLDELIVERYFLATFILE");
                            Dataprovider.AddInParameter(lcCommand, "pcFirmno", DbType.String, objuser.FirmNumber);
                            // The financial year is taken from objuser here, whereas the
                            // hand-built command branches further down take it from
                            // objcommon.gcFinancialyear.
                            Dataprovider.AddInParameter(lcCommand, "pcFinyr", DbType.String, objuser.FinancialYear);
                            Dataprovider.AddInParameter(lcCommand, "pcNodealfilename", DbType.String, tcFilename);
                            // Only receipt passes the caller's directory path to the procedure as
                            // pcTargetpath.
                            Dataprovider.AddInParameter(lcCommand, "pcTargetpath", DbType.String, tcOutputlocation.DirPath);
                            // Only the receipt procedure takes the DP account and code, so the two
                            // parameter lists differ.
                            Dataprovider.AddInParameter(lcCommand, "pcDPAccount", DbType.String, tcpledgeedpid);
                            Dataprovider.AddInParameter(lcCommand, "pcDPCode", DbType.String, tcpledgeedpcode);
                            Dataprovider.AddOutParameter(lcCommand, "pc_nodealfinetname", DbType.AnsiString, 2000);
                            Dataprovider.AddOutParameter(lcCommand, "PN_TOTALRECORDS", DbType.Int32, 500);
                            Dataprovider.AddOutParameter(lcCommand, "pc_nodealftptargetpathnfn", DbType.AnsiString, 2000);
                        }
                        if (!string.IsNullOrWhiteSpace(pcResult))
                        {
                            // Both arms above set pcResult, so the cursor is added and
                            // ExecuteDataSet runs for either option.
                            OracleParameter prt = ((OracleCommand)lcCommand).Parameters.Add(pcResult, OracleDbType.RefCursor, ParameterDirection.Output);
                            loDataset = Dataprovider.ExecuteDataSet(lcCommand);
                            if (loDataset != null && loDataset.Tables.Count > 0 && loDataset.Tables[0] != null)
                            {
                                loResponse = loDataset.Tables[0];
                                loTable = loDataset.Tables[0];
                            }
                        }
                        // Both arms declare the same three output names, so this read-back works
                        // for either procedure.
                        string pcOutputlocation = Convert.ToString(Dataprovider.GetParameterValue(lcCommand, "pc_nodealfinetname"));
                        // The count is converted with Convert.ToInt32, so a DBNull value throws
                        // here, while the generic branch further down uses TryParse and falls back
                        // to 0.
                        int mlnTotalrecords = Convert.ToInt32(Dataprovider.GetParameterValue(lcCommand, "PN_TOTALRECORDS"));
                        string pcFtptargetpath = Convert.ToString(Dataprovider.GetParameterValue(lcCommand, "pc_nodealftptargetpathnfn"));
                        if (!string.IsNullOrWhiteSpace(pcOutputlocation))
                        {
                            // Same two-stage download as above. The first reply decides whether
                            // the target path file is also fetched.
                            ftpservertransfer.WebRequestput.Serverfiledownload("", pcOutputlocation, "", (bllBase.getDownloadPath() + pcOutputlocation), objcommon);
                            lcerrormessage = objcommon.gcErrormessage;
                            if ((!string.IsNullOrWhiteSpace(lcerrormessage) && lcerrormessage.Substring(0, 2) == "22"))
                            {
                                ftpservertransfer.WebRequestput.Serverfiledownload("", pcFtptargetpath, "", (bllBase.getDownloadPath() + pcFtptargetpath), objcommon);
                                lcerrormessage = objcommon.gcErrormessage;
                                if (ErrorHelper.HasError(lcerrormessage))
                                    throw new Exception(lcerrormessage);
                            }
                            else
                            {
                                pcOutputlocation = "";
                            }
                            objcommon.gcErrormessage = "";
                        }
                        // The summary follows the same pipe-separated layout as the other
                        // branches.
                        mResult = "CDSL DPM OUPUT FILE : " + pcOutputlocation + "|RECORDS GENERATED : " + mlnTotalrecords.ToString() + "|" + pcFtptargetpath;
                    }
                    else if (OptionName == StringTable.Get(1967341) || OptionName == StringTable.Get(1967374) || OptionName == StringTable.Get(1967465) || OptionName == StringTable.Get(1967498))
                    {
                        // This arm serves four options, StringTable.Get(1967341), (1967374),
                        // (1967465) and (1967498). The first three read a cursor, and the last
                        // binds a different output set.
                        DataSet loDataset = new DataSet();
                        if (OptionName == StringTable.Get(1967374))
                        {
                            // For this option the cursor name and the procedure name come from
                            // separate string-table entries.
                            pcResult = StringTable.Get(1968072);
                            loDataset = new DataSet();
                            new DAL.dalLDClassLibrary(objuser).OptionHistory(StringTable.Get(1968097), 3106, "");
                            lcCommand = Dataprovider.GetStoredProcCommand(StringTable.Get(1968279));
                            Dataprovider.AddInParameter(lcCommand, "pcFirmno", DbType.String, objuser.FirmNumber);
                            Dataprovider.AddInParameter(lcCommand, "pcFinyr", DbType.String, objuser.FinancialYear);
                            Dataprovider.AddInParameter(lcCommand, StringTable.Get(372638), DbType.String, tcFilename);
                            // This option passes the transaction date with its time of day but no
                            // target directory.
                            Dataprovider.AddInParameter(lcCommand, "PT_TRNXDATE", DbType.Date, dtTrans);
                        }
                        else if (OptionName == StringTable.Get(1967465))
                        {
                            // Option 1967465 binds firm, financial year and file name under names
                            // taken from the string table. It passes no date and no target path.
                            pcResult = StringTable.Get(1968326);
                            loDataset = new DataSet();
                            new DAL.dalLDClassLibrary(objuser).OptionHistory(StringTable.Get(1968347), 3113, "");
                            lcCommand = Dataprovider.GetStoredProcCommand(StringTable.Get(1968507));
                            Dataprovider.AddInParameter(lcCommand, StringTable.Get(10783), DbType.String, objuser.FirmNumber);
                            Dataprovider.AddInParameter(lcCommand, StringTable.Get(10808), DbType.String, objuser.FinancialYear);
                            Dataprovider.AddInParameter(lcCommand, StringTable.Get(13540), DbType.String, tcFilename);
                        }
                        else if (OptionName == StringTable.Get(1967498))
                        {
                            // No pcResult is set for this option, so it keeps its initial empty
                            // value and the cursor is not added.
                            new DAL.dalLDClassLibrary(objuser).OptionHistory(StringTable.Get(1968550), 3142, "");
                            lcCommand = Dataprovider.GetStoredProcCommand(StringTable.Get(1968698));
                            Dataprovider.AddInParameter(lcCommand, StringTable.Get(10783), DbType.String, objuser.FirmNumber);
                            Dataprovider.AddInParameter(lcCommand, StringTable.Get(462348), DbType.String, tcFilename);
                            // This option binds firm, file name and the caller's directory path,
                            // with no financial year.
                            Dataprovider.AddInParameter(lcCommand, StringTable.Get(481566), DbType.String, tcOutputlocation.DirPath);
                        }
                        else
                        {
                            // The else arm handles StringTable.Get(1967341), which has the longest
                            // input list of the four: ten parameters covering DP id, DP code,
                            // clearing type, book type, a value from mselection, date, file and
                            // location.
                            pcResult = StringTable.Get(1968757);
                            loDataset = new DataSet();
                            new DAL.dalLDClassLibrary(objuser).OptionHistory(StringTable.Get(1968792), 3105, "");
                            lcCommand = Dataprovider.GetStoredProcCommand(StringTable.Get(1968938));
                            Dataprovider.AddInParameter(lcCommand, "pcFirmno", DbType.String, objuser.FirmNumber);
                            Dataprovider.AddInParameter(lcCommand, "pcFinyr", DbType.String, objuser.FinancialYear);
                            Dataprovider.AddInParameter(lcCommand, StringTable.Get(450940), DbType.String, tcpledgeedpid);
                            Dataprovider.AddInParameter(lcCommand, StringTable.Get(450961), DbType.String, tcpledgeedpcode);
                            Dataprovider.AddInParameter(lcCommand, StringTable.Get(450990), DbType.Int32, lnclearingtype);
                            // mselection is dereferenced in this arm only, so a null mselection
                            // throws NullReferenceException here. The other options can be called
                            // with null.
                            Dataprovider.AddInParameter(lcCommand, StringTable.Get(1968983), DbType.String, mselection.tcBooktypecode);
                            Dataprovider.AddInParameter(lcCommand, StringTable.Get(1969026), DbType.Int32, mselection.tnVallan);
                            Dataprovider.AddInParameter(lcCommand, "PT_TRNXDATE", DbType.Date, dtTrans);
                            Dataprovider.AddInParameter(lcCommand, StringTable.Get(372638), DbType.String, tcFilename);
                            Dataprovider.AddInParameter(lcCommand, StringTable.Get(372663), DbType.String, tcOutputlocation.DirPath);
                        }
                        // For this option the outputs are a target path, a file name and a status
                        // text, not a record count and cursor, so the command is set up without
                        // the ref cursor.
                        if (OptionName == StringTable.Get(1967498))
                        {
                            // For this option the target path output is declared before the file
                            // name output, the reverse of the other arms. This order matters if
                            // the procedure binds by position.
                            Dataprovider.AddOutParameter(lcCommand, "pc_nodealftptargetpathnfn", DbType.AnsiString, 2000);
                            Dataprovider.AddOutParameter(lcCommand, "pc_nodealfinetname", DbType.AnsiString, 2000);
                            // The third output is a status text whose name comes from the string
                            // table. It takes the place of the record count.
                            Dataprovider.AddOutParameter(lcCommand, StringTable.Get(450174), DbType.AnsiString, 2000);
                        }
                        else
                        {
                            // The remaining three options share this output layout and then add
                            // the cursor.
                            Dataprovider.AddOutParameter(lcCommand, "pc_nodealfinetname", DbType.AnsiString, 2000);
                            Dataprovider.AddOutParameter(lcCommand, "PN_TOTALRECORDS", DbType.Int32, 500);
                            Dataprovider.AddOutParameter(lcCommand, "pc_nodealftptargetpathnfn", DbType.AnsiString, 2000);
                            // Each of the three options reaching this point set pcResult above, so
                            // the cursor fill runs for them.
                            if (!string.IsNullOrWhiteSpace(pcResult))
                            {
                                ((OracleCommand)lcCommand).Parameters.Add(pcResult, OracleDbType.RefCursor, ParameterDirection.Output);
                                // The cursor rows go into both loResponse and loTable, the same as
                                // in the earlier branches.
                                loDataset = Dataprovider.ExecuteDataSet(lcCommand);
                                if (loDataset != null && loDataset.Tables.Count > 0 && loDataset.Tables[0] != null)
                                {
                                    loResponse = loDataset.Tables[0];
                                    loTable = loDataset.Tables[0];
                                }
                            }
                        }
                        string lcStatus = string.Empty;
                        string pcOutputlocation = Convert.ToString(Dataprovider.GetParameterValue(lcCommand, "pc_nodealfinetname"));
                        // This branch never reads a record count, so the summary always reports 0
                        // records.
                        int mlnTotalrecords = 0;
                        // The target path is read for every option in this arm, including the one
                        // that declared it first among its outputs.
                        string pcFtptargetpath = Convert.ToString(Dataprovider.GetParameterValue(lcCommand, "pc_nodealftptargetpathnfn"));
                        // The status output exists only on the command built for this option, so
                        // it is read only there.
                        if (OptionName == StringTable.Get(1967498))
                            lcStatus = Convert.ToString(Dataprovider.GetParameterValue(lcCommand, StringTable.Get(450174)));
                        if (!string.IsNullOrWhiteSpace(pcOutputlocation))
                        {
                            // The download code is identical to the earlier branches. A reply
                            // starting with "22" also pulls the target path file.
                            ftpservertransfer.WebRequestput.Serverfiledownload("", pcOutputlocation, "", (bllBase.getDownloadPath() + pcOutputlocation), objcommon);
                            lcerrormessage = objcommon.gcErrormessage;
                            if ((!string.IsNullOrWhiteSpace(lcerrormessage) && lcerrormessage.Substring(0, 2) == "22"))
                            {
                                ftpservertransfer.WebRequestput.Serverfiledownload("", pcFtptargetpath, "", (bllBase.getDownloadPath() + pcFtptargetpath), objcommon);
                                lcerrormessage = objcommon.gcErrormessage;
                                if (ErrorHelper.HasError(lcerrormessage))
                                    throw new Exception(lcerrormessage);
                            }
                            else
                            {
                                pcOutputlocation = "";
                            }
                            objcommon.gcErrormessage = "";
                        }
                        // The summary joins a string-table prefix, the output file name, a
                        // separator, "0" and the target path. For output name "a.txt" and path "p"
                        // it yields the prefix, "a.txt", the separator, "0", the separator and
                        // "p".
                        mResult = StringTable.Get(1961385) + pcOutputlocation + StringTable.Get(13764) + mlnTotalrecords.ToString() + StringTable.Get(13764) + pcFtptargetpath;
                    }
                    else
                    {
                        // These options run without a cursor and finish with the non-query call
                        // below.
                        if (OptionName == StringTable.Get(1967405))
                        {
                            // Option StringTable.Get(1967405) writes history code 3108 and uses
                            // one fixed procedure, with no repledge choice.
                            new DAL.dalLDClassLibrary(objuser).OptionHistory(StringTable.Get(1969065), 3108, "");
                            lcCommand = Dataprovider.GetStoredProcCommand(StringTable.Get(1969209));
                            Dataprovider.AddInParameter(lcCommand, "pcFirmno", DbType.String, objuser.FirmNumber);
                            Dataprovider.AddInParameter(lcCommand, "pcFinyr", DbType.String, objuser.FinancialYear);
                            // This procedure takes the DP id but not the DP code, so
                            // tcpledgeedpcode is ignored for this option.
                            Dataprovider.AddInParameter(lcCommand, StringTable.Get(450940), DbType.String, tcpledgeedpid);
                            Dataprovider.AddInParameter(lcCommand, StringTable.Get(372638), DbType.String, tcFilename);
                            Dataprovider.AddInParameter(lcCommand, StringTable.Get(372663), DbType.String, tcOutputlocation.DirPath);
                            Dataprovider.AddOutParameter(lcCommand, "pc_nodealfinetname", DbType.AnsiString, 2000);
                            Dataprovider.AddOutParameter(lcCommand, "PN_TOTALRECORDS", DbType.Int32, 500);
                            Dataprovider.AddOutParameter(lcCommand, "pc_nodealftptargetpathnfn", DbType.AnsiString, 2000);
                        }
                        else
                        {
                            // This arm is reached by StringTable.Get(1967275), the one name in the
                            // branch's list that no inner test selects. It writes history code
                            // 3095.
                            new DAL.dalLDClassLibrary(objuser).OptionHistory(StringTable.Get(1969254), 3095, "");
                            // A repledge selects a different procedure, and that procedure takes
                            // neither the DP code nor the clearing type (see below). The two
                            // parameter lists must stay in step with this flag.
                            if (tnCommRepledge == 1)
                                lcCommand = Dataprovider.GetStoredProcCommand(StringTable.Get(1969412));
                            else
                                lcCommand = Dataprovider.GetStoredProcCommand(StringTable.Get(1969465));
                            Dataprovider.AddInParameter(lcCommand, "pcFirmno", DbType.String, objuser.FirmNumber);
                            Dataprovider.AddInParameter(lcCommand, "pcFinyr", DbType.String, objuser.FinancialYear);
                            // Firm, financial year and DP id are bound for both procedures before
                            // the repledge-dependent parameters.
                            Dataprovider.AddInParameter(lcCommand, StringTable.Get(450940), DbType.String, tcpledgeedpid);
                            // Only the non-repledge procedure accepts these two parameters. Adding
                            // them when tnCommRepledge is 1 would shift every later positional
                            // parameter.
                            if (tnCommRepledge == 0)
                            {
                                Dataprovider.AddInParameter(lcCommand, StringTable.Get(450961), DbType.String, tcpledgeedpcode);
                                Dataprovider.AddInParameter(lcCommand, StringTable.Get(450990), DbType.Int32, lnclearingtype);
                            }
                            // The date, file name and location come after the optional pair, so
                            // their position shifts by two between the repledge and non-repledge
                            // commands.
                            Dataprovider.AddInParameter(lcCommand, "PT_TRNXDATE", DbType.Date, dtTrans);
                            Dataprovider.AddInParameter(lcCommand, StringTable.Get(372638), DbType.String, tcFilename);
                            Dataprovider.AddInParameter(lcCommand, StringTable.Get(372663), DbType.String, tcOutputlocation.DirPath);
                            // Both procedures declare the same three outputs, so the read-back
                            // below does not depend on tnCommRepledge.
                            Dataprovider.AddOutParameter(lcCommand, "pc_nodealfinetname", DbType.AnsiString, 2000);
                            Dataprovider.AddOutParameter(lcCommand, "PN_TOTALRECORDS", DbType.Int32, 500);
                            Dataprovider.AddOutParameter(lcCommand, "pc_nodealftptargetpathnfn", DbType.AnsiString, 2000);
                        }
                        // This procedure returns no cursor, so loTable and loResponse stay empty
                        // and only the output file names are read back.
                        int lnRowsAffected = Dataprovider.ExecuteNonQuery(lcCommand);
                        // The output file name is read after ExecuteNonQuery returns. The count
                        // output exists but is not read.
                        string pcOutputlocation = Convert.ToString(Dataprovider.GetParameterValue(lcCommand, "pc_nodealfinetname"));
                        // The record count is fixed at 0 here as well, so the summary shows 0
                        // whatever the procedure wrote.
                        int mlnTotalrecords = 0;
                        string pcFtptargetpath = Convert.ToString(Dataprovider.GetParameterValue(lcCommand, "pc_nodealftptargetpathnfn"));
                        if (!string.IsNullOrWhiteSpace(pcOutputlocation))
                        {
                            // This helper returns the download message directly instead of leaving
                            // it in objcommon.gcErrormessage.
                            lcerrormessage = new DAL.dalLDClassLibrary(objuser).ServerfiledownloadReturn("", pcOutputlocation, "", (bllBase.getDownloadPath() + pcOutputlocation));
                            if ((!string.IsNullOrWhiteSpace(lcerrormessage) && lcerrormessage.Substring(0, 2) == "22"))
                            {
                                // After a "22" reply from the returning helper, the target path is
                                // fetched with the objcommon-based helper, so its status is read
                                // from gcErrormessage again.
                                ftpservertransfer.WebRequestput.Serverfiledownload("", pcFtptargetpath, "", (bllBase.getDownloadPath() + pcFtptargetpath), objcommon);
                                lcerrormessage = objcommon.gcErrormessage;
                                if (ErrorHelper.HasError(lcerrormessage))
                                    throw new Exception(lcerrormessage);
                            }
                            else
                            {
                                // Any other reply, including a blank one, clears the output name
                                // so the summary shows no file.
                                pcOutputlocation = "";
                            }
                            objcommon.gcErrormessage = "";
                        }
                        // This summary has the same string-table layout as the cursor arm above,
                        // with the record field fixed at 0.
                        mResult = StringTable.Get(1961385) + pcOutputlocation + StringTable.Get(13764) + mlnTotalrecords.ToString() + StringTable.Get(13764) + pcFtptargetpath;
                    }
                }
                else if (OptionName == StringTable.Get(1969518))
                {
                    // Option StringTable.Get(1969518) builds its command by hand and picks the
                    // procedure from the clearing type, the DP code, the DP id and the repledge
                    // flag.
                    string lcAppPath1 = string.Empty;
                    string lcProcedure = string.Empty;
                    // The output location is the caller's directory path, and it is passed to the
                    // procedure as the location parameter.
                    string pcOutputlocation = tcOutputlocation.DirPath;
                    lcAppPath1 = bllBase.getDownloadPath();
                    // The command starts with no connection. The lines below attach
                    // objcommon.gcConn and mdaTrans before it runs.
                    OracleCommand lcCommand = new OracleCommand();
                    // Only the firm parameter has a size, 10. The other Char parameters are
                    // created without one, and their values are assigned when they are added
                    // below.
                    OracleParameter pcFirmNo = new OracleParameter("pcFirmNo", OracleDbType.Char, 10);
                    OracleParameter pcFinyear = new OracleParameter("pcFinyear", OracleDbType.Char);
                    OracleParameter pcDpcode = new OracleParameter("pcDpcode", OracleDbType.Char);
                    // pdtTransdate is typed Char, so the date reaches the procedure as the
                    // formatted text built below, not as an Oracle DATE.
                    OracleParameter pdtTransdate = new OracleParameter("pdtTransdate", OracleDbType.Char);
                    OracleParameter pcFilename_citi = new OracleParameter("pcFilename_citi", OracleDbType.Char);
                    OracleParameter pcFilename_cnic = new OracleParameter("pcFilename_cnic", OracleDbType.Char);
                    OracleParameter pcLocation_citi = new OracleParameter("pcLocation_citi", OracleDbType.Char);
                    // This branch uploads without checking for an empty file name, unlike the
                    // branches above.
                    ftpservertransfer.WebRequestput.Serverfileupload("", lcAppPath1 + tcFilename, tcFilename, objcommon);
                    // Unlike the Dataprovider branches, this branch calls no Initconnection before
                    // the upload and relies on gcConn being usable for the transaction.
                    lcerrormessage = objcommon.gcErrormessage;
                    if (ErrorHelper.HasError(lcerrormessage))
                    {
                        throw new Exception(lcerrormessage);
                    }
                    // The command is configured by hand so that it joins the transaction begun at
                    // the top.
                    lcCommand.Parameters.Clear();
                    // The command type is StoredProcedure, so CommandText below must be a bare
                    // procedure name.
                    lcCommand.CommandType = CommandType.StoredProcedure;
                    lcCommand.Connection = objcommon.gcConn;
                    lcCommand.Transaction = mdaTrans;
                    // Clearing type 2 is tested first. Every other value, including 0, 1, 3 and 4,
                    // goes to the else arm, where the DP id decides.
                    if (lnclearingtype == 2)
                    {
                        // For clearing type 2, a procedure is chosen only when the DP code is one
                        // of five listed values and the DP id one of three. Any other combination
                        // leaves lcProcedure empty.
                        if (tcpledgeedpcode == StringTable.Get(1969543) || tcpledgeedpcode == StringTable.Get(1969552) || tcpledgeedpcode == StringTable.Get(1969561) || tcpledgeedpcode == StringTable.Get(1969568) || tcpledgeedpcode == StringTable.Get(1969575))
                        {
                            if (tcpledgeedpid == StringTable.Get(86781) || tcpledgeedpid == StringTable.Get(513019) || tcpledgeedpid == StringTable.Get(513042))
                                lcProcedure = StringTable.Get(1969584);
                        }
                        else if (tcpledgeedpcode == StringTable.Get(1962821) && tcpledgeedpid == StringTable.Get(513047))
                        {
                            // The repledge flag matters only for this DP code and DP id pair. It
                            // is the one place in this choice that sets pcResult and so asks for a
                            // cursor.
                            if (tnCommRepledge == 1)
                            {
                                pcResult = StringTable.Get(1969669);
                                lcProcedure = StringTable.Get(1969702);
                            }
                            else
                                lcProcedure = StringTable.Get(1969779);
                        }
                    }
                    else
                    {
                        // The first DP id pair picks by clearing type. For example, lnclearingtype
                        // 1 selects StringTable.Get(1969939), and 0 or 3 select
                        // StringTable.Get(1969864).
                        if (tcpledgeedpid == StringTable.Get(86781) || tcpledgeedpid == StringTable.Get(513019))
                            lcProcedure = lnclearingtype == 1 ? StringTable.Get(1969939) : StringTable.Get(1969864);
                        else if (tcpledgeedpid == StringTable.Get(1362309) || tcpledgeedpid == StringTable.Get(513032))
                            lcProcedure = StringTable.Get(1970022);
                        else if (tcpledgeedpid == StringTable.Get(513047))
                        {
                            if (tnCommRepledge == 1)
                            {
                                pcResult = StringTable.Get(1969669);
                                lcProcedure = StringTable.Get(1969702);
                            }
                            else
                                lcProcedure = lnclearingtype == 1 ? StringTable.Get(1970172) : StringTable.Get(1970097);
                        }
                        else if (tcpledgeedpid == StringTable.Get(513016))
                            lcProcedure = StringTable.Get(1970255);
                    }
                    // The seven inputs are added in a fixed order (firm, financial year, DP code,
                    // date, two file names, location) whatever procedure was chosen. Every
                    // candidate procedure must accept this list.
                    lcCommand.Parameters.Add(pcFirmNo).Value = objuser.FirmNumber;
                    // The financial year comes from objcommon here, not from objuser as in the
                    // Dataprovider branches.
                    lcCommand.Parameters.Add(pcFinyear).Value = objcommon.gcFinancialyear;
                    lcCommand.Parameters.Add(pcDpcode).Value = tcpledgeedpcode;
                    // The transaction date goes in as text, not as an Oracle date, and its format
                    // depends on the DP id. "dd-MMM-yyyy" uses the current culture's month
                    // abbreviation, so the fifth day of March becomes "05-Mar-" followed by the
                    // four-digit year.
                    if (tcpledgeedpid == StringTable.Get(1362309) || tcpledgeedpid == StringTable.Get(513032))
                        lcCommand.Parameters.Add(pdtTransdate).Value = dtTrans.ToString(StringTable.Get(329223));
                    else
                        lcCommand.Parameters.Add(pdtTransdate).Value = dtTrans.ToString("dd-MMM-yyyy");
                    lcCommand.Parameters.Add(pcFilename_citi).Value = tcFilename;
                    // The same input file name is bound to both file name parameters.
                    lcCommand.Parameters.Add(pcFilename_cnic).Value = tcFilename;
                    // pcOutputlocation holds the caller's directory path, set at the top of this
                    // branch.
                    lcCommand.Parameters.Add(pcLocation_citi).Value = pcOutputlocation;
                    // If none of the tests above matched, lcProcedure is still empty and becomes
                    // the CommandText as is.
                    lcCommand.CommandText = lcProcedure;
                    // The repledge procedure is recognised by comparing the chosen name, so a
                    // change to its string-table entry must also change the entry tested here.
                    if (lcProcedure == StringTable.Get(1969702))
                    {
                        // The output parameters are added only for the repledge procedure, which
                        // is the only one here that reports a file and a record count.
                        OracleParameter pcOutFileName = new OracleParameter("pc_nodealfinetname", OracleDbType.Char, 2000);
                        pcOutFileName.Direction = ParameterDirection.Output;
                        lcCommand.Parameters.Add(pcOutFileName);
                        // The Int32 record-count output is given a size of 2000, like the Char
                        // outputs.
                        OracleParameter pnRecords = new OracleParameter("PN_TOTALRECORDS", OracleDbType.Int32, 2000);
                        pnRecords.Direction = ParameterDirection.Output;
                        lcCommand.Parameters.Add(pnRecords);
                        OracleParameter pcTargetPath = new OracleParameter("pc_nodealftptargetpathnfn", OracleDbType.Char, 2000);
                        pcTargetPath.Direction = ParameterDirection.Output;
                        lcCommand.Parameters.Add(pcTargetPath);
                        // A ref cursor is requested only on the repledge path, where pcResult was
                        // set above. That path returns the cursor table directly, so mResult stays
                        // empty and the commit at the end of the method is not reached.
                        if (!string.IsNullOrWhiteSpace(pcResult))
                        {
                            // The cursor parameter is added after the three outputs, which gives
                            // it the last position in the list.
                            OracleParameter prt = new OracleParameter(pcResult, OracleDbType.RefCursor);
                            prt.Direction = ParameterDirection.Output;
                            lcCommand.Parameters.Add(prt);
                            DataSet loDataset = new DataSet();
                            OracleDataAdapter loDataa = new OracleDataAdapter(lcCommand);
                            // Fill executes the stored procedure through the adapter's select
                            // command, which carries the transaction set above.
                            loDataa.Fill(loDataset);
                            if (loDataset != null && loDataset.Tables.Count > 0 && loDataset.Tables[0] != null)
                            {
                                // Only loTable receives the cursor rows on this path. loResponse
                                // stays the empty table created at the top.
                                loTable = loDataset.Tables[0];
                            }
                            // The return still passes through finally, so the connection is killed
                            // right after the table is handed back.
                            return loTable;
                        }
                    }
                    else
                    {
                        // Every non-repledge procedure in this branch is run with ExecuteNonQuery,
                        // and its outputs, if any, are not read.
                        lcCommand.ExecuteNonQuery();
                        // The procedure is run only for its side effects, and the rows returned to
                        // the caller are reread by GetTransferDetails.
                        return loTable = GetTransferDetails();
                    }
                }
                else if (OptionName == StringTable.Get(1970332))
                {
                    // Option StringTable.Get(1970332) repeats the previous branch's setup with its
                    // own set of procedure names and no repledge or cursor handling.
                    string lcAppPath1 = string.Empty;
                    string lcProcedure = string.Empty;
                    // As before, the caller's directory path becomes the location parameter bound
                    // further down.
                    string pcOutputlocation = tcOutputlocation.DirPath;
                    lcAppPath1 = bllBase.getDownloadPath();
                    OracleCommand lcCommand = new OracleCommand();
                    OracleParameter pcFirmNo = new OracleParameter("pcFirmNo", OracleDbType.Char, 10);
                    OracleParameter pcFinyear = new OracleParameter("pcFinyear", OracleDbType.Char);
                    OracleParameter pcDpcode = new OracleParameter("pcDpcode", OracleDbType.Char);
                    OracleParameter pdtTransdate = new OracleParameter("pdtTransdate", OracleDbType.Char);
                    OracleParameter pcFilename_citi = new OracleParameter("pcFilename_citi", OracleDbType.Char);
                    OracleParameter pcFilename_cnic = new OracleParameter("pcFilename_cnic", OracleDbType.Char);
                    OracleParameter pcLocation_citi = new OracleParameter("pcLocation_citi", OracleDbType.Char);
                    // This branch mirrors the one above, but no procedure choice here returns a
                    // cursor, so it always ends with GetTransferDetails.
                    ftpservertransfer.WebRequestput.Serverfileupload("", lcAppPath1 + tcFilename, tcFilename, objcommon);
                    // The upload status is read from objcommon.gcErrormessage. A blank tcFilename
                    // is not rejected here, so the helper receives an empty remote name.
                    lcerrormessage = objcommon.gcErrormessage;
                    if (ErrorHelper.HasError(lcerrormessage))
                    {
                        throw new Exception(lcerrormessage);
                    }
                    lcCommand.Parameters.Clear();
                    lcCommand.CommandType = CommandType.StoredProcedure;
                    lcCommand.Connection = objcommon.gcConn;
                    lcCommand.Transaction = mdaTrans;
                    // The clearing type 2 tests mirror the previous branch: five DP codes with
                    // three DP ids, or one DP code paired with one DP id.
                    if (lnclearingtype == 2)
                    {
                        if (tcpledgeedpcode == StringTable.Get(1969543) || tcpledgeedpcode == StringTable.Get(1969552) || tcpledgeedpcode == StringTable.Get(1969561) || tcpledgeedpcode == StringTable.Get(1969568) || tcpledgeedpcode == StringTable.Get(1969575))
                        {
                            if (tcpledgeedpid == StringTable.Get(86781) || tcpledgeedpid == StringTable.Get(513019) || tcpledgeedpid == StringTable.Get(513042))
                                lcProcedure = StringTable.Get(1970357);
                        }
                        else if (tcpledgeedpcode == StringTable.Get(1962821) && tcpledgeedpid == StringTable.Get(513047))
                            lcProcedure = StringTable.Get(1970448);
                    }
                    else
                    {
                        // Outside clearing type 2, two DP id groups choose by clearing type 1
                        // against any other value, one group has a fixed procedure, and unmatched
                        // ids leave lcProcedure empty.
                        if (tcpledgeedpid == StringTable.Get(86781) || tcpledgeedpid == StringTable.Get(513019))
                            lcProcedure = lnclearingtype == 1 ? StringTable.Get(1970620) : StringTable.Get(1970539);
                        else if (tcpledgeedpid == StringTable.Get(1362309) || tcpledgeedpid == StringTable.Get(513032))
                            lcProcedure = StringTable.Get(1970709);
                        else if (tcpledgeedpid == StringTable.Get(513047))
                            lcProcedure = lnclearingtype == 1 ? StringTable.Get(1970871) : StringTable.Get(1970790);
                        else if (tcpledgeedpid == StringTable.Get(513016))
                            lcProcedure = StringTable.Get(1970960);
                    }
                    // The parameter order is identical to the previous branch, so the procedures
                    // chosen here share that signature.
                    lcCommand.Parameters.Add(pcFirmNo).Value = objuser.FirmNumber;
                    lcCommand.Parameters.Add(pcFinyear).Value = objcommon.gcFinancialyear;
                    lcCommand.Parameters.Add(pcDpcode).Value = tcpledgeedpcode;
                    // The date format depends on the same DP id pair as in the previous branch:
                    // those two ids use a string-table format, and all others use "dd-MMM-yyyy".
                    if (tcpledgeedpid == StringTable.Get(1362309) || tcpledgeedpid == StringTable.Get(513032))
                        lcCommand.Parameters.Add(pdtTransdate).Value = dtTrans.ToString(StringTable.Get(329223));
                    else
                        lcCommand.Parameters.Add(pdtTransdate).Value = dtTrans.ToString("dd-MMM-yyyy");
                    lcCommand.Parameters.Add(pcFilename_citi).Value = tcFilename;
                    lcCommand.Parameters.Add(pcFilename_cnic).Value = tcFilename;
                    lcCommand.Parameters.Add(pcLocation_citi).Value = pcOutputlocation;
                    lcCommand.CommandText = lcProcedure;
                    // The procedure runs inside mdaTrans. Like the branch above, this path returns
                    // without calling Commit.
                    lcCommand.ExecuteNonQuery();
                    // The returned rows come from GetTransferDetails, read after the procedure has
                    // run.
                    return loTable = GetTransferDetails();
                }
                else if (OptionName == StringTable.Get(1962412))
                {
                    // This option only reads existing transfer rows and runs no procedure.
                    return loTable = GetTransferDetails();
                }
                else if (OptionName == StringTable.Get(1961076))
                {
                    // This option only reads existing lien rows and runs no procedure.
                    return loTable = GetLienDetails();
                }
                else if (!string.IsNullOrWhiteSpace(tcFilename))
                {
                    // This branch takes every option not matched above, but only when tcFilename
                    // is not blank. An unmatched option with a blank file name does no work, and
                    // the method returns the empty loTable with mResult empty.
                    string lcProcedure = string.Empty;
                    string lcAppPath1 = string.Empty;
                    // Only eight of the options handled here write a history entry.
                    // StringTable.Get(1972834) and any unlisted name skip it.
                    if (OptionName == StringTable.Get(1971043))
                    {
                        string lcRemarks = StringTable.Get(1971076);
                        // Each option logs its own history code and remarks before any processing.
                        new DAL.dalLDClassLibrary(objuser).OptionHistory(StringTable.Get(13321), lcRemarks, 1507, StringTable.Get(10733), "", "", 0, true, 1);
                    }
                    else if (OptionName == StringTable.Get(1971197))
                    {
                        string lcRemarks = StringTable.Get(1971230);
                        // This history call uses the nine-argument overload, with remarks, an
                        // option code and fixed trailing arguments "", "", 0, true and 1.
                        new DAL.dalLDClassLibrary(objuser).OptionHistory(StringTable.Get(13321), lcRemarks, 2503, StringTable.Get(211785), "", "", 0, true, 1);
                    }
                    else if (OptionName == StringTable.Get(1971370))
                    {
                        string lcRemarks = StringTable.Get(1971403);
                        new DAL.dalLDClassLibrary(objuser).OptionHistory(StringTable.Get(1415026), lcRemarks, 2902, StringTable.Get(211785), "", "", 0, true, 1);
                    }
                    else if (OptionName == StringTable.Get(1971526))
                    {
                        string lcRemarks = StringTable.Get(1971559);
                        new DAL.dalLDClassLibrary(objuser).OptionHistory(StringTable.Get(1415026), lcRemarks, 2916, StringTable.Get(211785), "", "", 0, true, 1);
                    }
                    else if (OptionName == StringTable.Get(1971682))
                    {
                        string lcRemarks = StringTable.Get(1971715);
                        new DAL.dalLDClassLibrary(objuser).OptionHistory(StringTable.Get(1415026), lcRemarks, 3102, StringTable.Get(211785), "", "", 0, true, 1);
                    }
                    else if (OptionName == StringTable.Get(1971847))
                    {
                        string lcRemarks = StringTable.Get(1971872);
                        // Each option pairs a remarks string with its own numeric history code,
                        // here 3114.
                        new DAL.dalLDClassLibrary(objuser).OptionHistory(StringTable.Get(13321), lcRemarks, 3114, StringTable.Get(211785), "", "", 0, true, 1);
                    }
                    else if (OptionName == StringTable.Get(1972006))
                    {
                        string lcRemarks = StringTable.Get(1972031);
                        // The first history argument differs between options, coming from three
                        // different string-table entries.
                        new DAL.dalLDClassLibrary(objuser).OptionHistory(StringTable.Get(1802020), lcRemarks, 3046, StringTable.Get(211785), "", "", 0, true, 1);
                    }
                    else if (OptionName == StringTable.Get(1972152))
                    {
                        // The remarks carry both the main file name and the second file name
                        // passed in tcpledgeedpid.
                        string lcRemarks = StringTable.Get(1972177) + tcFilename + StringTable.Get(1972351) + tcpledgeedpid + StringTable.Get(1972382);
                        new DAL.dalLDClassLibrary(objuser).OptionHistory(StringTable.Get(13321), lcRemarks, 3054, StringTable.Get(211785), "", "", 0, true, 1);
                    }
                    // lcOutputfile stays empty for every option except StringTable.Get(1972006)
                    // with the matching DP id.
                    string lcOutputfile = string.Empty;
                    // pcOutputlocation starts as the caller's directory path and is bound as the
                    // location parameter by the options that take one.
                    string pcOutputlocation = tcOutputlocation.DirPath;
                    lcAppPath1 = bllBase.getDownloadPath();
                    // All parameter objects are created up front, and each option adds only the
                    // subset its procedure expects, in its own order.
                    OracleCommand lcCommand = new OracleCommand();
                    OracleParameter pcFirmno = new OracleParameter("pcFirmno", OracleDbType.Char, 10);
                    OracleParameter pcFilename = new OracleParameter(StringTable.Get(462348), OracleDbType.Char);
                    OracleParameter pcLocation = new OracleParameter(StringTable.Get(481566), OracleDbType.Char);
                    OracleParameter pcFinyr = new OracleParameter("pcFinyr", OracleDbType.Char);
                    OracleParameter pcInputfile = new OracleParameter(StringTable.Get(1962710), OracleDbType.Char);
                    // ptTransdate is typed Date, unlike the Char date of the earlier hand-built
                    // branches, so dtTrans is bound as a date value, time included.
                    OracleParameter ptTransdate = new OracleParameter("PT_TRNXDATE", OracleDbType.Date);
                    OracleParameter pcDPAccount = new OracleParameter("pcDPAccount", OracleDbType.Char);
                    OracleParameter pcDPCode = new OracleParameter("pcDPCode", OracleDbType.Char);
                    // The clearing type and flag parameters are typed NChar but receive integer
                    // values below.
                    OracleParameter pnClearingtype = new OracleParameter(StringTable.Get(1972387), OracleDbType.NChar);
                    OracleParameter pnFlag = new OracleParameter(StringTable.Get(1972416), OracleDbType.NChar);
                    OracleParameter pcSourcefile = new OracleParameter(StringTable.Get(1960675), OracleDbType.Char);
                    OracleParameter pcTargetfile = new OracleParameter(StringTable.Get(1972435), OracleDbType.Char);
                    // The enclosing condition guarantees tcFilename is not blank, so this upload
                    // always has a file name.
                    ftpservertransfer.WebRequestput.Serverfileupload("", lcAppPath1 + tcFilename, tcFilename, objcommon);
                    lcerrormessage = objcommon.gcErrormessage;
                    if (ErrorHelper.HasError(lcerrormessage))
                    {
                        throw new Exception(lcerrormessage);
                    }
                    lcCommand.Parameters.Clear();
                    lcCommand.CommandType = CommandType.StoredProcedure;
                    lcCommand.Connection = objcommon.gcConn;
                    // Once the command is bound to mdaTrans, the procedure is chosen. Names that
                    // match none of the tests, including StringTable.Get(1971197), (1971682),
                    // (1971847) and unlisted options, get the fallback StringTable.Get(1973391).
                    // The options 1971682 and 1971847 replace it further down.
                    lcCommand.Transaction = mdaTrans;
                    // The procedure is chosen per option. Several choices also depend on the DP id
                    // or the repledge flag.
                    if (OptionName == StringTable.Get(1971043))
                        lcProcedure = StringTable.Get(1972462);
                    else if (OptionName == StringTable.Get(1971370))
                        lcProcedure = StringTable.Get(1972497);
                    else if (OptionName == StringTable.Get(1971526))
                    {
                        // For StringTable.Get(1971526), the repledge flag wins over the DP id.
                        // With flag 0 and a DP id matching neither test, lcProcedure stays empty
                        // while pcResult is still set.
                        pcResult = StringTable.Get(1972548);
                        if (tnCommRepledge == 1)
                            lcProcedure = StringTable.Get(1972573);
                        else if (tcpledgeedpid == StringTable.Get(1763749))
                            lcProcedure = StringTable.Get(1972634);
                        else if (tcpledgeedpid == StringTable.Get(1821986))
                            lcProcedure = StringTable.Get(1972685);
                    }
                    else if (OptionName == StringTable.Get(1972006))
                    {
                        // StringTable.Get(1972006) gets a procedure only for one DP id. Other ids
                        // leave lcProcedure empty.
                        if (tcpledgeedpid == StringTable.Get(1763749))
                        {
                            lcProcedure = StringTable.Get(1972736);
                        }
                    }
                    else if (OptionName == StringTable.Get(1972152))
                    {
                        pcResult = StringTable.Get(1961985);
                        // This option has a fixed procedure and cursor name, whatever the DP id
                        // holds.
                        lcProcedure = StringTable.Get(1972795);
                        if (!string.IsNullOrWhiteSpace(tcpledgeedpid))
                        {
                            // For this option tcpledgeedpid names a second input file, which is
                            // uploaded next to tcFilename.
                            ftpservertransfer.WebRequestput.Serverfileupload("", lcAppPath1 + tcpledgeedpid, tcpledgeedpid, objcommon);
                            // A failed second upload throws before any procedure runs, and the
                            // outer catch rolls back.
                            lcerrormessage = objcommon.gcErrormessage;
                            if (ErrorHelper.HasError(lcerrormessage))
                                throw new Exception(lcerrormessage);
                        }
                    }
                    else if (OptionName == StringTable.Get(1972834))
                    {
                        // The start and end of this option's processing are logged with timestamps
                        // for tracing.
                        bllBase.WriteLog("DBProcessNSEBooktypeTransfer", StringTable.Get(1972884) + DateTime.Now.ToString(), StringTable.Get(337995));
                        pcResult = StringTable.Get(1972909);
                        // The procedure for StringTable.Get(1972834) depends on four DP id groups.
                        // An id outside them leaves lcProcedure empty even though pcResult is set.
                        if (tcpledgeedpid == StringTable.Get(1972938) || tcpledgeedpid == StringTable.Get(1972945))
                            lcProcedure = StringTable.Get(1972994);
                        else if (tcpledgeedpid == StringTable.Get(1973071) || tcpledgeedpid == StringTable.Get(1973100))
                            lcProcedure = StringTable.Get(1973149);
                        else if (tcpledgeedpid == StringTable.Get(1962821))
                            lcProcedure = StringTable.Get(1973226);
                        else if (tcpledgeedpid == StringTable.Get(1973303))
                            lcProcedure = StringTable.Get(1973312);
                    }
                    else
                        lcProcedure = StringTable.Get(1973391);
                    // This option overrides whatever procedure was chosen above and binds its own
                    // parameter set.
                    if (OptionName == StringTable.Get(1971682))
                    {
                        pcResult = StringTable.Get(1964493);
                        // For this option tcpledgeedpid is not a DP id but three '|'-separated
                        // values, for example "A|B|1". Fewer than three parts raises
                        // IndexOutOfRangeException, which the outer catch logs, rolls back and
                        // rethrows.
                        string[] laDetails = tcpledgeedpid.Split(new char[] { '|' });
                        // The procedure for this option is fixed, so whatever the earlier choice
                        // set is discarded here.
                        lcProcedure = StringTable.Get(1973456);
                        // Firm, financial year and file name come first, then the three split
                        // values, then the date.
                        lcCommand.Parameters.Add(pcFirmno).Value = objuser.FirmNumber;
                        lcCommand.Parameters.Add(pcFinyr).Value = objcommon.gcFinancialyear;
                        lcCommand.Parameters.Add(pcFilename).Value = tcFilename;
                        // The split values are bound by index: part 0 and part 1 as Char, part 2
                        // as NChar. For "A|B|1" these are "A", "B" and "1".
                        lcCommand.Parameters.Add(new OracleParameter(StringTable.Get(10839), OracleDbType.Char)).Value = laDetails[0];
                        lcCommand.Parameters.Add(new OracleParameter(StringTable.Get(10881), OracleDbType.Char)).Value = laDetails[1];
                        lcCommand.Parameters.Add(new OracleParameter(StringTable.Get(10910), OracleDbType.NChar)).Value = laDetails[2];
                        lcCommand.Parameters.Add(ptTransdate).Value = dtTrans;
                    }
                    else if (OptionName == StringTable.Get(1971847))
                    {
                        // This option also replaces the fallback procedure. It binds the date
                        // before the file name, an order unique to it.
                        pcResult = StringTable.Get(1973497);
                        lcProcedure = StringTable.Get(1973510);
                        lcCommand.Parameters.Add(pcFirmno).Value = objuser.FirmNumber;
                        lcCommand.Parameters.Add(pcFinyr).Value = objcommon.gcFinancialyear;
                        lcCommand.Parameters.Add(ptTransdate).Value = dtTrans;
                        lcCommand.Parameters.Add(pcFilename).Value = tcFilename;
                    }
                    else if (OptionName == StringTable.Get(1971370) || OptionName == StringTable.Get(1971526))
                    {
                        // Both options bind the same first five inputs. Only
                        // StringTable.Get(1971370) then adds DP account, DP code and clearing
                        // type.
                        lcCommand.Parameters.Add(pcFirmno).Value = objuser.FirmNumber;
                        lcCommand.Parameters.Add(pcFinyr).Value = objcommon.gcFinancialyear;
                        lcCommand.Parameters.Add(pcFilename).Value = tcFilename;
                        // The same tcFilename is bound to both the file name and the input file
                        // parameters.
                        lcCommand.Parameters.Add(pcInputfile).Value = tcFilename;
                        lcCommand.Parameters.Add(ptTransdate).Value = dtTrans;
                        if (OptionName == StringTable.Get(1971370))
                        {
                            // Both values are padded to 10 characters before binding, so "AB"
                            // becomes "AB" plus 8 spaces. Longer values pass through uncut, and a
                            // null value throws before the call.
                            lcCommand.Parameters.Add(pcDPAccount).Value = tcpledgeedpid.PadRight(10, ' ');
                            lcCommand.Parameters.Add(pcDPCode).Value = tcpledgeedpcode.PadRight(10, ' ');
                            // The clearing type is appended last for this option, after the padded
                            // DP account and code.
                            lcCommand.Parameters.Add(pnClearingtype).Value = lnclearingtype;
                        }
                    }
                    else if (OptionName == StringTable.Get(1972006))
                    {
                        if (tcpledgeedpid == StringTable.Get(1763749))
                        {
                            // The target file name comes from the string table, not from the
                            // caller, and is passed to the procedure as an input.
                            lcOutputfile = StringTable.Get(1973539);
                            // For this option the uploaded file is passed as the source file.
                            // Other DP ids bind no parameters at all.
                            lcCommand.Parameters.Add(pcSourcefile).Value = tcFilename;
                            lcCommand.Parameters.Add(pcTargetfile).Value = lcOutputfile;
                        }
                    }
                    else if (OptionName == StringTable.Get(1972152))
                    {
                        // This option binds file name, location and firm in that order, with no
                        // financial year. Its second file name is appended after the cursor
                        // further down.
                        lcCommand.Parameters.Add(pcFilename).Value = tcFilename;
                        lcCommand.Parameters.Add(pcLocation).Value = pcOutputlocation;
                        lcCommand.Parameters.Add(pcFirmno).Value = objuser.FirmNumber;
                    }
                    else
                    {
                        // This default set serves StringTable.Get(1971043), (1971197), (1972834)
                        // and unlisted options. Each gets firm, financial year, file name and
                        // location.
                        lcCommand.Parameters.Add(pcFirmno).Value = objuser.FirmNumber;
                        lcCommand.Parameters.Add(pcFinyr).Value = objcommon.gcFinancialyear;
                        lcCommand.Parameters.Add(pcFilename).Value = tcFilename;
                        lcCommand.Parameters.Add(pcLocation).Value = pcOutputlocation;
                        // The flag is 0 for most DP ids, 3 for two specific ids, and not bound at
                        // all for the rest. Its presence has to match the procedure's signature.
                        if (tcpledgeedpid != StringTable.Get(1962821) && tcpledgeedpid != StringTable.Get(1973303) && tcpledgeedpid != StringTable.Get(1973100) && tcpledgeedpid != StringTable.Get(1972945) && lcProcedure != StringTable.Get(1973391))
                            lcCommand.Parameters.Add(pnFlag).Value = 0;
                        else if (tcpledgeedpid == StringTable.Get(1973100) || tcpledgeedpid == StringTable.Get(1972945))
                            lcCommand.Parameters.Add(pnFlag).Value = 3;
                    }
                    // Options whose choice above found no match set an empty CommandText here.
                    lcCommand.CommandText = lcProcedure;
                    // Only these options get the file-name, record-count and target-path outputs
                    // and the summary that follows them.
                    if (OptionName == StringTable.Get(1972834) || OptionName == StringTable.Get(1971526) || OptionName == StringTable.Get(1971682) || OptionName == StringTable.Get(1972152) || OptionName == StringTable.Get(1971847))
                    {
                        // These three outputs are created fresh for this call and read back by
                        // reference after it, not by name through a helper.
                        OracleParameter pcOutFileName = new OracleParameter("pc_nodealfinetname", OracleDbType.Char, 2000);
                        pcOutFileName.Direction = ParameterDirection.Output;
                        lcCommand.Parameters.Add(pcOutFileName);
                        OracleParameter pnRecords = new OracleParameter("PN_TOTALRECORDS", OracleDbType.Int32, 2000);
                        pnRecords.Direction = ParameterDirection.Output;
                        lcCommand.Parameters.Add(pnRecords);
                        OracleParameter pcTargetPath = new OracleParameter("pc_nodealftptargetpathnfn", OracleDbType.Char, 2000);
                        pcTargetPath.Direction = ParameterDirection.Output;
                        lcCommand.Parameters.Add(pcTargetPath);
                        if (!string.IsNullOrWhiteSpace(pcResult))
                        {
                            // The cursor is named from pcResult, which each of these five options
                            // set above.
                            OracleParameter prt = new OracleParameter(pcResult, OracleDbType.RefCursor);
                            prt.Direction = ParameterDirection.Output;
                            lcCommand.Parameters.Add(prt);
                            // The second file name parameter is added after the cursor, so it
                            // comes last in the parameter list.
                            if (OptionName == StringTable.Get(1972152))
                                lcCommand.Parameters.Add(new OracleParameter(StringTable.Get(1973624), OracleDbType.Char)).Value = tcpledgeedpid;
                            DataSet loDataset = new DataSet();
                            OracleDataAdapter loDataa = new OracleDataAdapter(lcCommand);
                            // Fill runs the procedure. After it returns, the output parameter
                            // objects hold the procedure's values.
                            loDataa.Fill(loDataset);
                            if (loDataset != null && loDataset.Tables.Count > 0 && loDataset.Tables[0] != null)
                            {
                                // For these two options the cursor rows go to loResponse and the
                                // returned table stays empty until the follow-up query below fills
                                // it. For the others the cursor rows land in loTable first.
                                if (OptionName == StringTable.Get(1971526) || OptionName == StringTable.Get(1972152))
                                    loResponse = loDataset.Tables[0];
                                else
                                    loTable = loDataset.Tables[0];
                            }
                        }
                        else
                        {
                            lcCommand.ExecuteNonQuery();
                        }
                        // The end time is logged right after the procedure call, pairing with the
                        // start entry written for option StringTable.Get(1972834).
                        bllBase.WriteLog("DBProcessNSEBooktypeTransfer", StringTable.Get(1973655) + DateTime.Now.ToString(), StringTable.Get(337995));
                        // Char output parameters come back blank-padded to their size, so they are
                        // trimmed before being used as file names.
                        string pcOutputfilename = Convert.ToString(pcOutFileName.Value).Trim();
                        int lnTotalrecords = 0;
                        // TryParse is used so that a null or DBNull record count leaves 0 instead
                        // of throwing.
                        bool lcBoolien = Int32.TryParse(Convert.ToString(pnRecords.Value), out lnTotalrecords);
                        // The target path is trimmed like the file name, because Char outputs come
                        // back padded.
                        string pcFtptargetpath = Convert.ToString(pcTargetPath.Value).Trim();
                        // The log entry records the returned output file name with a timestamp
                        // before any download starts.
                        bllBase.WriteLog("DBProcessNSEBooktypeTransfer", StringTable.Get(1973676) + pcOutputfilename + StringTable.Get(342093) + DateTime.Now.ToString(), StringTable.Get(337995));
                        if (!string.IsNullOrWhiteSpace(pcOutputfilename))
                        {
                            // The download uses the helper that returns its status, and that
                            // status is logged on the next line whatever it is.
                            lcerrormessage = new DAL.dalLDClassLibrary(objuser).ServerfiledownloadReturn("", pcOutputfilename, "", (bllBase.getDownloadPath() + pcOutputfilename));
                            bllBase.WriteLog("DBProcessNSEBooktypeTransfer", StringTable.Get(1973717) + lcerrormessage + StringTable.Get(342093) + DateTime.Now.ToString(), StringTable.Get(337995));
                            if ((!string.IsNullOrWhiteSpace(lcerrormessage) && lcerrormessage.Substring(0, 2) == "22"))
                            {
                                // Only a "22" reply leads to the target path download, whose
                                // failure throws and leaves mResult unset.
                                ftpservertransfer.WebRequestput.Serverfiledownload("", pcFtptargetpath, "", (bllBase.getDownloadPath() + pcFtptargetpath), objcommon);
                                lcerrormessage = objcommon.gcErrormessage;
                                if (ErrorHelper.HasError(lcerrormessage))
                                    throw new Exception(lcerrormessage);
                            }
                            else
                            {
                                pcOutputfilename = "";
                            }
                            objcommon.gcErrormessage = "";
                        }
                        // The summary fields are the output name, the parsed count and the target
                        // path. For "f.txt", 12 and "t" it reads "OUPUT FILE : f.txt", the
                        // separator, "12", the separator and "t".
                        mResult = "OUPUT FILE : " + pcOutputfilename + StringTable.Get(13764) + lnTotalrecords.ToString() + StringTable.Get(13764) + pcFtptargetpath;
                        // The final summary is logged with a timestamp so the whole run can be
                        // traced in the log.
                        bllBase.WriteLog("DBProcessNSEBooktypeTransfer", StringTable.Get(1973754) + mResult + StringTable.Get(291954) + DateTime.Now.ToString(), StringTable.Get(337995));
                    }
                    else if (OptionName == StringTable.Get(1972006) && tcpledgeedpid == StringTable.Get(1763749))
                    {
                        // This path handles StringTable.Get(1972006) with its one DP id, and it
                        // reads the target file value instead of standard outputs.
                        string pcOutputFile_cnic = string.Empty;
                        // The procedure runs without a cursor, and the result rows come only from
                        // the follow-up query.
                        lcCommand.ExecuteNonQuery();
                        // pcTargetfile keeps its default Input direction, so its Value after the
                        // call is the lcOutputfile bound before it, trimmed.
                        pcOutputFile_cnic = Convert.ToString(pcTargetfile.Value).Trim();
                        if (!string.IsNullOrWhiteSpace(pcOutputFile_cnic))
                        {
                            // Unlike the other branches, the follow-up download after a "22" reply
                            // fetches the same file name again, not a target path.
                            lcerrormessage = new DAL.dalLDClassLibrary(objuser).ServerfiledownloadReturn("", pcOutputFile_cnic, "", (bllBase.getDownloadPath() + pcOutputFile_cnic));
                            if ((!string.IsNullOrWhiteSpace(lcerrormessage) && lcerrormessage.Substring(0, 2) == "22"))
                            {
                                ftpservertransfer.WebRequestput.Serverfiledownload("", pcOutputFile_cnic, "", (bllBase.getDownloadPath() + pcOutputFile_cnic), objcommon);
                                lcerrormessage = objcommon.gcErrormessage;
                                if (ErrorHelper.HasError(lcerrormessage))
                                    throw new Exception(lcerrormessage);
                            }
                            else
                            {
                                pcOutputFile_cnic = "";
                            }
                            objcommon.gcErrormessage = "";
                        }
                        // The reject file summary uses a fixed prefix with two spaces before the
                        // colon. The second procedure below may replace it.
                        mResult = "REJECT FILE  : " + pcOutputFile_cnic;
                        // The second procedure runs only when the reject file came back with a
                        // name and the DP code matches. Its summary then replaces the reject-file
                        // summary in mResult.
                        if (tcpledgeedpcode == StringTable.Get(1973773))
                        {
                            if (!string.IsNullOrWhiteSpace(pcOutputFile_cnic))
                            {
                                // The same command object is reused, so the earlier parameters are
                                // cleared and the connection and transaction are set again before
                                // the second call.
                                lcCommand.Parameters.Clear();
                                lcCommand.CommandType = CommandType.StoredProcedure;
                                lcCommand.Connection = objcommon.gcConn;
                                lcCommand.Transaction = mdaTrans;
                                // The second procedure reads a cursor under its own name from the
                                // string table.
                                pcResult = StringTable.Get(1973814);
                                lcProcedure = StringTable.Get(1973845);
                                lcCommand.CommandText = lcProcedure;
                                lcCommand.Parameters.Add(pcFirmno).Value = objuser.FirmNumber;
                                lcCommand.Parameters.Add(pcFinyr).Value = objcommon.gcFinancialyear;
                                // The reject file name from the first call becomes the file name
                                // input of the second procedure, so the two calls are chained.
                                lcCommand.Parameters.Add(pcFilename).Value = pcOutputFile_cnic;
                                // pcOutputlocation still holds the caller's directory path and is
                                // passed as the location again.
                                lcCommand.Parameters.Add(pcLocation).Value = pcOutputlocation;
                                OracleParameter pcOutFileName = new OracleParameter("pc_nodealfinetname", OracleDbType.Char, 2000);
                                pcOutFileName.Direction = ParameterDirection.Output;
                                lcCommand.Parameters.Add(pcOutFileName);
                                OracleParameter pnRecords = new OracleParameter("PN_TOTALRECORDS", OracleDbType.Int32, 2000);
                                pnRecords.Direction = ParameterDirection.Output;
                                lcCommand.Parameters.Add(pnRecords);
                                OracleParameter pcTargetPath = new OracleParameter("pc_nodealftptargetpathnfn", OracleDbType.Char, 2000);
                                pcTargetPath.Direction = ParameterDirection.Output;
                                lcCommand.Parameters.Add(pcTargetPath);
                                if (!string.IsNullOrWhiteSpace(pcResult))
                                {
                                    OracleParameter prt = new OracleParameter(pcResult, OracleDbType.RefCursor);
                                    prt.Direction = ParameterDirection.Output;
                                    lcCommand.Parameters.Add(prt);
                                    DataSet loDataset = new DataSet();
                                    OracleDataAdapter loDataa = new OracleDataAdapter(lcCommand);
                                    // The second Fill runs on the same connection and transaction
                                    // as the first call.
                                    loDataa.Fill(loDataset);
                                    if (loDataset != null && loDataset.Tables.Count > 0 && loDataset.Tables[0] != null)
                                    {
                                        // The cursor rows from the second procedure go to
                                        // loResponse only. loTable is filled later by the query.
                                        loResponse = loDataset.Tables[0];
                                    }
                                }
                                else
                                    lcCommand.ExecuteNonQuery();
                                // The outputs are read from the new parameter objects created for
                                // this second call.
                                string pcOutputfilename = Convert.ToString(pcOutFileName.Value).Trim();
                                int lnTotalrecords = 0;
                                // TryParse leaves the count at 0 when the procedure returns null.
                                bool lcBoolien = Int32.TryParse(Convert.ToString(pnRecords.Value), out lnTotalrecords);
                                string pcFtptargetpath = Convert.ToString(pcTargetPath.Value).Trim();
                                if (!string.IsNullOrWhiteSpace(pcOutputfilename))
                                {
                                    // The second call's output file goes through the same
                                    // two-stage download as the main path.
                                    lcerrormessage = new DAL.dalLDClassLibrary(objuser).ServerfiledownloadReturn("", pcOutputfilename, "", (bllBase.getDownloadPath() + pcOutputfilename));
                                    if ((!string.IsNullOrWhiteSpace(lcerrormessage) && lcerrormessage.Substring(0, 2) == "22"))
                                    {
                                        ftpservertransfer.WebRequestput.Serverfiledownload("", pcFtptargetpath, "", (bllBase.getDownloadPath() + pcFtptargetpath), objcommon);
                                        lcerrormessage = objcommon.gcErrormessage;
                                        if (ErrorHelper.HasError(lcerrormessage))
                                            throw new Exception(lcerrormessage);
                                    }
                                    else
                                    {
                                        pcOutputfilename = "";
                                    }
                                    objcommon.gcErrormessage = "";
                                }
                                // The second summary uses a string-table prefix instead of the
                                // fixed reject-file text.
                                mResult = StringTable.Get(481513) + pcOutputfilename + StringTable.Get(13764) + lnTotalrecords.ToString() + StringTable.Get(13764) + pcFtptargetpath;
                            }
                        }
                    }
                    else
                    {
                        // All other options run the procedure without reading any outputs, and
                        // only the follow-up query below supplies rows.
                        lcCommand.ExecuteNonQuery();
                    }
                    // After the procedure, the result table is filled by a SQL query that depends
                    // on the option.
                    lcSqlStatement = string.Empty;
                    // This inner try covers only the query and the commit. The procedure calls and
                    // downloads above fail straight into the outer catch.
                    try
                    {
                        if (OptionName == StringTable.Get(1971043))
                        {
                            // For StringTable.Get(1971043) the query is put together from seven
                            // fixed string-table pieces, with no firm or date values added.
                            lcSqlStatement = StringTable.Get(1973892);
                            lcSqlStatement += StringTable.Get(1973997);
                            lcSqlStatement += StringTable.Get(1974090);
                            lcSqlStatement += StringTable.Get(1974187);
                            lcSqlStatement += StringTable.Get(1974296);
                            lcSqlStatement += StringTable.Get(1974393);
                            lcSqlStatement += StringTable.Get(1974472);
                        }
                        else if (OptionName == StringTable.Get(1971526))
                        {
                            // For StringTable.Get(1971526) the fixed pieces are followed by a firm
                            // filter and a date filter added at the end.
                            lcSqlStatement = StringTable.Get(1974549);
                            lcSqlStatement += StringTable.Get(1974666);
                            lcSqlStatement += StringTable.Get(1974769);
                            lcSqlStatement += StringTable.Get(1974896);
                            lcSqlStatement += StringTable.Get(1975015);
                            lcSqlStatement += StringTable.Get(1975110);
                            lcSqlStatement += StringTable.Get(1975213);
                            lcSqlStatement += StringTable.Get(1975308);
                            lcSqlStatement += StringTable.Get(1975395);
                            lcSqlStatement += StringTable.Get(1975518);
                            lcSqlStatement += StringTable.Get(1975633);
                            lcSqlStatement += StringTable.Get(1975740);
                            lcSqlStatement += StringTable.Get(1975855);
                            lcSqlStatement += StringTable.Get(1975962);
                            lcSqlStatement += StringTable.Get(1976073);
                            lcSqlStatement += StringTable.Get(1976192);
                            lcSqlStatement += StringTable.Get(1976309);
                            // Single quotes in the firm number are doubled because it is
                            // concatenated into the SQL text.
                            lcSqlStatement = lcSqlStatement + StringTable.Get(1976376) + Convert.ToString(objuser.FirmNumber).Replace("'", "''") + StringTable.Get(15714);
                            // The date is formatted with a string-table pattern and placed in the
                            // SQL text, so that pattern has to match what the query expects.
                            lcSqlStatement = lcSqlStatement + StringTable.Get(1976469) + dtTrans.ToString(StringTable.Get(290632)) + StringTable.Get(808879);
                        }
                        else if (OptionName == StringTable.Get(1971370))
                        {
                            // The table name is put into many pieces of the query, so changing it
                            // here changes every clause that names it.
                            string lcTablename = StringTable.Get(1976574);
                            // Clearing types 3 and 4 query a different table with different join
                            // and date clauses.
                            if (lnclearingtype == 3 || lnclearingtype == 4)
                            {
                                // Clearing types 3 and 4 swap in a second table name for every
                                // clause below.
                                lcTablename = StringTable.Get(1976609);
                                // Both variants open with the same three pieces. They differ in
                                // three join pieces and in the closing date clause.
                                lcSqlStatement = StringTable.Get(1976652) + lcTablename + StringTable.Get(1976685);
                                lcSqlStatement = lcSqlStatement + StringTable.Get(408510) + lcTablename + StringTable.Get(1976740);
                                lcSqlStatement = lcSqlStatement + StringTable.Get(408510) + lcTablename + StringTable.Get(1976799);
                                lcSqlStatement += StringTable.Get(1976850);
                                lcSqlStatement += StringTable.Get(1976933);
                                lcSqlStatement += StringTable.Get(817841);
                                lcSqlStatement += StringTable.Get(1977016);
                                lcSqlStatement = lcSqlStatement + StringTable.Get(408510) + lcTablename + StringTable.Get(1977099);
                                lcSqlStatement = lcSqlStatement + StringTable.Get(408510) + lcTablename + StringTable.Get(1977160);
                                lcSqlStatement = lcSqlStatement + StringTable.Get(408510) + lcTablename + StringTable.Get(1977217);
                                lcSqlStatement = lcSqlStatement + StringTable.Get(1977431) + lcTablename + "";
                                lcSqlStatement += StringTable.Get(1478244);
                                lcSqlStatement = lcSqlStatement + StringTable.Get(1977450) + lcTablename + StringTable.Get(1977479);
                                lcSqlStatement = lcSqlStatement + StringTable.Get(1977542) + lcTablename + StringTable.Get(1977571);
                                lcSqlStatement += StringTable.Get(607531);
                                lcSqlStatement = lcSqlStatement + StringTable.Get(1977450) + lcTablename + StringTable.Get(1977630);
                                lcSqlStatement = lcSqlStatement + StringTable.Get(1977542) + lcTablename + StringTable.Get(1977695);
                                lcSqlStatement = lcSqlStatement + StringTable.Get(1977754) + lcTablename + StringTable.Get(1977773) + Convert.ToString(objuser.FirmNumber).Replace("'", "''") + StringTable.Get(15714);
                                // The date clause for these clearing types uses a different
                                // string-table piece from the other variant.
                                lcSqlStatement = lcSqlStatement + StringTable.Get(1977806) + lcTablename + StringTable.Get(1977825) + dtTrans.ToString(StringTable.Get(290632)) + StringTable.Get(808879);
                            }
                            else
                            {
                                lcSqlStatement = StringTable.Get(1976652) + lcTablename + StringTable.Get(1976685);
                                lcSqlStatement = lcSqlStatement + StringTable.Get(408510) + lcTablename + StringTable.Get(1976740);
                                lcSqlStatement = lcSqlStatement + StringTable.Get(408510) + lcTablename + StringTable.Get(1976799);
                                lcSqlStatement += StringTable.Get(1976850);
                                lcSqlStatement += StringTable.Get(1976933);
                                lcSqlStatement += StringTable.Get(817841);
                                lcSqlStatement += StringTable.Get(1977016);
                                // This variant's join pieces differ from the clearing 3 and 4
                                // variant, while the firm filter is built the same way.
                                lcSqlStatement = lcSqlStatement + StringTable.Get(1977874) + lcTablename + StringTable.Get(1977929);
                                lcSqlStatement = lcSqlStatement + StringTable.Get(408510) + lcTablename + StringTable.Get(1978038);
                                lcSqlStatement = lcSqlStatement + StringTable.Get(408510) + lcTablename + StringTable.Get(1978089);
                                lcSqlStatement = lcSqlStatement + StringTable.Get(1977431) + lcTablename + "";
                                lcSqlStatement += StringTable.Get(1478244);
                                lcSqlStatement = lcSqlStatement + StringTable.Get(1977450) + lcTablename + StringTable.Get(1977479);
                                lcSqlStatement = lcSqlStatement + StringTable.Get(1977542) + lcTablename + StringTable.Get(1977571);
                                lcSqlStatement += StringTable.Get(607531);
                                lcSqlStatement = lcSqlStatement + StringTable.Get(1977450) + lcTablename + StringTable.Get(1977630);
                                lcSqlStatement = lcSqlStatement + StringTable.Get(1977542) + lcTablename + StringTable.Get(1977695);
                                lcSqlStatement = lcSqlStatement + StringTable.Get(1977754) + lcTablename + StringTable.Get(1977773) + Convert.ToString(objuser.FirmNumber).Replace("'", "''") + StringTable.Get(15714);
                                lcSqlStatement = lcSqlStatement + StringTable.Get(1977806) + lcTablename + StringTable.Get(1978223) + dtTrans.ToString(StringTable.Get(290632)) + StringTable.Get(808879);
                            }
                        }
                        else
                        {
                            // Every other option uses one fixed query with no firm or date filter
                            // appended.
                            lcSqlStatement = StringTable.Get(1978266);
                            // The fixed query is three concatenated pieces, used for every option
                            // not listed above, including the cursor options.
                            lcSqlStatement += StringTable.Get(1978371);
                            lcSqlStatement += StringTable.Get(1978484);
                        }
                        // The query needs an open connection, and the earlier steps may have left
                        // it closed, so it is reinitialised here.
                        if (objcommon.gcConn == null || objcommon.gcConn.State != ConnectionState.Open)
                            lcerrormessage = DBConnection.Initconnection(objuser, objcommon, "");
                        // This log writes loTable's ToString, not the SQL text.
                        bllBase.WriteLog("DBProcessNSEBooktypeTransfer", "Query:  " + loTable?.ToString(), StringTable.Get(337995));
                        // The adapter is stored on objcommon.moDataadapter, so it remains
                        // reachable from the shared object after this method returns.
                        objcommon.moDataadapter = new OracleDataAdapter(lcSqlStatement, objcommon.gcConn);
                        // Fill appends to loTable, which may already hold the cursor rows added
                        // above, so the returned table can mix both result sets.
                        int lnRowsAffected = objcommon.moDataadapter.Fill(loTable);
                        // After Fill, gcErrormessage is checked again. On paths that ran a
                        // download it was reset to blank above.
                        lcerrormessage = objcommon.gcErrormessage;
                        // The error text is logged even when blank, so every completed query
                        // leaves an "Error: " line in the log.
                        bllBase.WriteLog("DBProcessNSEBooktypeTransfer", "Error: " + lcerrormessage, StringTable.Get(337995));
                        if (ErrorHelper.HasError(lcerrormessage))
                            throw new Exception(lcerrormessage);
                        // The commit is done only while the transaction's connection is still
                        // open. Otherwise the work stays uncommitted until the connection is
                        // killed in finally.
                        if (mdaTrans != null && mdaTrans.Connection != null && mdaTrans.Connection.State == ConnectionState.Open)
                            mdaTrans?.Commit();
                    }
                    catch (Exception ex)
                    {
                        // The inner catch logs message and stack trace under "Error1" before
                        // mapping the message, so the original trace survives in the log.
                        bllBase.WriteLog("DBProcessNSEBooktypeTransfer", "Error1  : " + ex.Message + "Trace " + ex.StackTrace, StringTable.Get(337995));
                        // Query failures are mapped through ODBCError.ErrorList here, and the
                        // outer catch maps the message again before rethrowing.
                        throw new Exception(ODBCError.ErrorList(ex.Message));
                    }
                }
            }
            catch (Exception ex)
            {                
                // errorposition records the line number found in the stack trace and is included
                // in the stored error message.
                Int32 errorposition = 0;
                // A line number is taken from the stack trace only when it contains a ".cs:line"
                // marker. Otherwise the position stays 0.
                if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, @".cs:line \d+"))
                {
                    // A match at index 0 is ignored. Only a marker found after the start of the
                    // trace sets the position.
                    if (System.Text.RegularExpressions.Regex.Match(ex.StackTrace, @".cs:line \d+").Index > 0)
                    {
                        errorposition = Convert.ToInt32(System.Text.RegularExpressions.Regex.Match(ex.StackTrace, @".cs:line \d+").Value.Substring(9));
                    }
                }
                // The message and method name are stored on objcommon so the error log entry
                // and later callers can read them.
                objcommon.gcErrormessage = "Error in Code:" + ex.Message + System.Environment.NewLine + "Sourchavalue - " + System.Reflection.MethodBase.GetCurrentMethod().Name + " at " + errorposition.ToString();                
                // The SQL text is logged along with the error. It is empty unless the failure
                // happened after the generic branch built its query.
                objcommon.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, ex.StackTrace, "", objcommon.gcErrormessage, objcommon.gcFirmnumber, lcSqlStatement);
                // Rollback runs only when the transaction still has a connection, which covers the
                // work done by the hand-built commands.
                if (mdaTrans != null && mdaTrans.Connection != null)
                {
                    // The rollback runs even when the failure came from a Dataprovider branch,
                    // undoing any work the hand-built commands did inside mdaTrans.
                    mdaTrans?.Rollback();
                }
                // The original exception is replaced by one carrying the mapped message. Details
                // survive only in the error log written above.
                throw new Exception(ODBCError.ErrorList(ex.Message));
            }
            finally
            {
                // This runs on every exit, including the early returns, so callers cannot reuse
                // objcommon without reinitialising it.
                DBConnection.Kill(objcommon);
            }
            // Reached by the branches that do not return early. It returns the table filled by a
            // cursor or by the follow-up query, or an empty table.
            return loTable;
        }
    }
}
