/*
 * Runs exchange close-out and cash-settle exports, pushes terminal data into the database through
 * a stored procedure picked from the operation and segment, reads DP reasons, and exports
 * depository pledge and unpledge data. The constructor resolves the Database from the current user
 * and opens a session on pobjPostData. pobjPostData is the one library object that every export
 * call receives, and it reports failures through its gcErrormessage text rather than by throwing.
 * Each library-backed method copies that text into lstrIn, throws it when ErrorHelper flags an
 * error, and calls DBConnection.Kill on the session in finally. Apart from the constructor, only
 * getPledgeSetup calls Initconnection, and only after a no-files result.
 */
using System;
using System.Linq;
using System.Data;
using Model;


namespace DAL
{
    public partial class dalImportExchange
    {
        /// <summary>
        /// Built once in the constructor from the current user; getTerminalUpdate is the only
        /// method here that builds commands on it.
        /// </summary>
        Microsoft.Practices.EnterpriseLibrary.Data.Database database = default(Microsoft.Practices.EnterpriseLibrary.Data.Database);
        System.Data.Common.DbCommand cmd = default(System.Data.Common.DbCommand);
        /// <summary>
        /// Scratch copy of pobjPostData.gcErrormessage, overwritten after every library call and
        /// shared by all methods of the instance.
        /// </summary>
        string lstrIn = default(string);
        /// <summary>
        /// Backing field for CurrUserObj, which supplies the firm number and financial year to
        /// getTerminalUpdate and the user to every Initconnection call.
        /// </summary>
        private Model.modUser mobjLoginUser;
        /// <summary>
        /// Session and error carrier passed into every tranpluspos, Ldcommon and exportdemat call;
        /// its gcErrormessage is read right after each call to detect failure.
        /// </summary>
        Ldcommon.ldclasslibrary pobjPostData = null;
        /// <summary>
        /// The user must be stored before GetDatabase and Initconnection run, because both are
        /// given CurrUserObj.
        /// </summary>
        public dalImportExchange(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            pobjPostData = new Ldcommon.ldclasslibrary();
            database = DBHelper.GetDatabase(CurrUserObj);
            DBConnection.Initconnection(CurrUserObj, pobjPostData, "");
        }

        #region Common Variable from LoginUser Obj
        private Model.modUser CurrUserObj
        {
            get { return mobjLoginUser; }
            set { mobjLoginUser = value; }
        }
        #endregion

        /// <summary>
        /// Runs either the cash-settle or the close-out export through tranposplus and returns its
        /// DataSet, throwing the library's error text if one is reported; tcCashexchangecode
        /// reaches only the cash-settle call.
        /// </summary>
        public DataSet focloseout(string tcClientfilter, string tcScripfilter, DateTime tdCloseoutdate, string tcFohavingfilter, string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcFilepath, int tnSeperatefile, string tcCashexchangecode, string OptionName)
        {
            try
            {
                DataSet pobjRecordSet = null;
                tranpluspos.tranposplus lobjImportExc = new tranpluspos.tranposplus();
                // Passed as the first argument to both exports; the same value is used for either
                // option.
                int nDelFlag = 1;
                // Exact, case-sensitive match: any other OptionName, including null, runs
                // focloseout.
                if (OptionName == "Cash FO CloseOut")
                {
                    pobjRecordSet = lobjImportExc.focashsettle(nDelFlag, tcClientfilter, tcScripfilter, tdCloseoutdate, tcFohavingfilter, tcExchangecode, tcBooktypecode, tnSettlement, tcFilepath, pobjPostData, tnSeperatefile, tcCashexchangecode);
                }
                else
                {
                    pobjRecordSet = lobjImportExc.focloseout(nDelFlag, tcClientfilter, tcScripfilter, tdCloseoutdate, tcFohavingfilter, tcExchangecode, tcBooktypecode, tnSettlement, tcFilepath, pobjPostData, tnSeperatefile);
                }

                // Errors come back in gcErrormessage rather than as exceptions, so the text is
                // checked after the call and turned into an exception here.
                lstrIn = pobjPostData.gcErrormessage;
                if (ErrorHelper.HasError(lstrIn))
                    throw new Exception(lstrIn);
                return pobjRecordSet;
            }
            finally
            {
                // Runs on success and on the thrown error alike, so the session is killed
                // whichever way the method leaves.
                DBConnection.Kill(pobjPostData);
            }
        }
        //getTerminalUpdate
        public string getTerminalUpdate(Model.ExchSpanMarginSC _lst, Model.GetDirPath tcOutputlocation)
        {
            // Returns either the fixed success text or an exception message and never throws, so
            // callers have to inspect the string.
            string lstrResult = string.Empty;
            string lcDestPath = string.Empty;
            System.Data.Common.DbCommand cmdExecutespscIFTERMINAL = null;
            lcDestPath = tcOutputlocation.DirPath;

            try
            {
                // Six OPERATION/CSEGMENTPERMITTED pairs each select one stored procedure, compared
                // exactly and case-sensitively; for any other pair the command stays null.
                if (_lst.OPERATION == "Import" && _lst.CSEGMENTPERMITTED == "Master")
                    cmdExecutespscIFTERMINAL = database.GetStoredProcCommand("SPSC_EXECUTESPSCTERMINALTRANS");
                else if (_lst.OPERATION == "Change" && _lst.CSEGMENTPERMITTED == "Master")
                    cmdExecutespscIFTERMINAL = database.GetStoredProcCommand("SPSC_EXECUTESPSCTERMINALMASTER");
                else if (_lst.OPERATION == "Import" && _lst.CSEGMENTPERMITTED == "Holding")
                    cmdExecutespscIFTERMINAL = database.GetStoredProcCommand("SPSC_EXECUTESPSCTERMINALTRASACT");
                else if (_lst.OPERATION == "Ledger" && _lst.CSEGMENTPERMITTED == "Holding")
                    cmdExecutespscIFTERMINAL = database.GetStoredProcCommand("SPSC_EXECUTESPSCTERMINALTRANSLEDGER");
                else if (_lst.OPERATION == "Transact" && _lst.CSEGMENTPERMITTED == "Holding")
                    cmdExecutespscIFTERMINAL = database.GetStoredProcCommand("SPSC_EXECUTESPSCTERMINALTRASTRA");
                else if (_lst.OPERATION == "Processed" && _lst.CSEGMENTPERMITTED == "Holding")
                    cmdExecutespscIFTERMINAL = database.GetStoredProcCommand("SPSC_EXECUTESPSCTERMINALTRANSPROC");

                database.AddInParameter(cmdExecutespscIFTERMINAL, "TCFIRMNO", DbType.String, CurrUserObj.FirmNumber);
                database.AddInParameter(cmdExecutespscIFTERMINAL, "TCFINYR", DbType.String, CurrUserObj.FinancialYear);
                database.AddInParameter(cmdExecutespscIFTERMINAL, "TCLDCEXCHANGE", DbType.String, _lst.EXCHCODE);
                // Of the six pairs, only Ledger, Transact and Processed with Holding send
                // TCGROUPNAME; the two Master pairs and Import/Holding leave it out.
                if (!(_lst.OPERATION == "Import" && _lst.CSEGMENTPERMITTED == "Master") && !(_lst.OPERATION == "Change" && _lst.CSEGMENTPERMITTED == "Master") && !(_lst.OPERATION == "Import" && _lst.CSEGMENTPERMITTED == "Holding"))
                    database.AddInParameter(cmdExecutespscIFTERMINAL, "TCGROUPNAME", DbType.String, _lst.GROUPNAME);
                database.AddInParameter(cmdExecutespscIFTERMINAL, "TCGROUPCODE", DbType.String, _lst.GROUPCODE);
                database.AddInParameter(cmdExecutespscIFTERMINAL, "TNSERIES", DbType.Double, _lst.VALLAN);
                // Both tests must hold, so any Master segment skips the date: Import/Master fails
                // the segment test, while Import, Ledger, Transact and Processed with Holding all
                // send it. The date goes as a dd/MMM/yyyy string whose month abbreviation follows
                // the current culture.
                if (_lst.OPERATION != "Change" && _lst.CSEGMENTPERMITTED != "Master")
                    database.AddInParameter(cmdExecutespscIFTERMINAL, "TDTRANSDT", DbType.String, _lst.TDTRANSACTIONDATE.ToString("dd/MMM/yyyy"));
                database.AddInParameter(cmdExecutespscIFTERMINAL, "TCFILEPATHNAME", DbType.String, _lst.NEWFILENAME);
                database.AddInParameter(cmdExecutespscIFTERMINAL, "TCDESTFILEPATH", DbType.String, lcDestPath);

                // Sent with value 1 for every Holding pair and left out for both Master pairs.
                if (!(_lst.OPERATION == "Import" && _lst.CSEGMENTPERMITTED == "Master") && !(_lst.OPERATION == "Change" && _lst.CSEGMENTPERMITTED == "Master"))
                    database.AddInParameter(cmdExecutespscIFTERMINAL, "PNDMPACCOUNTTYPE", DbType.Int32, 1);

                // Only Processed/Holding receives this extra flag, fixed at 0.
                if (_lst.OPERATION == "Processed" && _lst.CSEGMENTPERMITTED == "Holding")
                    database.AddInParameter(cmdExecutespscIFTERMINAL, "PNTMPBLOCKTYPE", DbType.Int32, 0);

                // Runs the chosen procedure without reading any result; any database error lands
                // in the catch below.
                database.ExecuteNonQuery(cmdExecutespscIFTERMINAL);

                lstrResult = "Sucessfull Updated into POS.";
            }
            catch (Exception myException)
            {
                // The exception is swallowed and its message returned in place of the success
                // text.
                lstrResult = myException.Message;
            }
            finally
            {
                // The null check covers failures that happen before a command was obtained.
                if (cmdExecutespscIFTERMINAL != null)
                    cmdExecutespscIFTERMINAL.Dispose();
            }
            return lstrResult;
        }
        /// <summary>
        /// Reads DP reasons through a fresh Ldcommon object while using pobjPostData as the
        /// session, passing a zero delete flag and the code "R".
        /// </summary>
        public DataTable getdpreason()
        {
            try
            {
                DataTable pobjRecordSet = null;
                Ldcommon.ldclasslibrary pobjGetData = new Ldcommon.ldclasslibrary();
                const int nDeleteFlag = 0;
                pobjRecordSet = pobjGetData.getdpreason(nDeleteFlag, 0, string.Empty, string.Empty, string.Empty, "R",pobjPostData);
                lstrIn = pobjPostData.gcErrormessage;
                if (ErrorHelper.HasError(lstrIn))
                {
                    throw new Exception(lstrIn);
                }

                return pobjRecordSet;
            }
            finally
            {
                // Kills the shared session after the read, even when the error check throws.
                DBConnection.Kill(pobjPostData);
            }
        }
        /// <summary>
        /// Exports pledge and unpledge data for the depository chosen by COOWNCODE and returns the
        /// exported tables in one DataSet; the library fills tbloutexportpledge and
        /// tbloutexportunpledge through out arguments. Method is always returned empty.
        /// </summary>
        public DataSet getPledgeSetup(Model.ExchSpanMarginSC _ExcportDemat, string tcFilepath, string OptionName, out string Method, out DataTable tbloutexportpledge, out DataTable tbloutexportunpledge)
        {
            try
            {
                DataTable pobjRecordSetRead = null;
                DataTable pobjRecordSetNSDL = null;
                DataTable pobjRecordSetNSDLRead = null;
                DataTable pobjRecordSetCDSL = null;
                DataTable pobjRecordSetCDSLRead = null;
                Method = string.Empty;
                exportdemat.expodem lotrexpo = new exportdemat.expodem();
                Ldcommon.ldclasslibrary gobjRefMain = new Ldcommon.ldclasslibrary();
                DataSet ds = new DataSet();
                tbloutexportpledge = new DataTable();
                tbloutexportunpledge = new DataTable();

                // A trimmed COOWNCODE starting with "T" (case-sensitive) takes the
                // SpeedePledgeExport/NSDL path; anything else takes the CDSL path. For example "
                // T01" trims to "T01" and comes here. A null COOWNCODE throws before any export
                // runs.
                if (_ExcportDemat.COOWNCODE.Trim().StartsWith("T"))
                {
                    // With NSPEEDAUTOUPLOAD equal to 1 the Speede pledge export runs. Otherwise
                    // the NSDL pledge export runs only when NDIRECTCDSLNSDL is 1, and with neither
                    // no pledge table is added.
                    if (_ExcportDemat.NSPEEDAUTOUPLOAD == 1)
                    {
                        pobjRecordSetRead = lotrexpo.SpeedePledgeExport(_ExcportDemat.NENTIRESERIES, _ExcportDemat.NSTARTSERIES,
                       _ExcportDemat.NENDSERIES, _ExcportDemat.NSTOCKHOLTRANS,
                       pobjPostData, tcFilepath, _ExcportDemat.DEXCUTIONDT,
                       _ExcportDemat.NDIRECTCDSLNSDL, _ExcportDemat.EXCHCODE, _ExcportDemat.OPERATION, OptionName, gobjRefMain,
                       _ExcportDemat.COOWNCODE.Trim(), out tbloutexportpledge, _ExcportDemat.CSCRIPCODE);

                        lstrIn = pobjPostData.gcErrormessage;
                        // A message containing "No files to be exported." is treated as an empty
                        // result rather than an error. The tables are replaced with empty ones,
                        // the pledge table gets a fixed name, and the session is killed and
                        // reopened so the next export in this method starts on a fresh session.
                        if (lstrIn.Contains("No files to be exported."))
                        {
                            pobjRecordSetRead = new DataTable();
                            tbloutexportpledge = new DataTable();
                            tbloutexportpledge.TableName = "DTAUTOSPEEDEPEXPORT";
                            DBConnection.Kill(pobjPostData);
                            DBConnection.Initconnection(CurrUserObj, pobjPostData, "");
                        }

                        else if (ErrorHelper.HasError(lstrIn))
                        {
                            throw new Exception(lstrIn);
                        }

                        ds.Tables.Add(pobjRecordSetRead);
                    }
                    else
                    {
                        if (_ExcportDemat.NDIRECTCDSLNSDL == 1)
                        {
                            pobjRecordSetNSDL = lotrexpo.NsdlPledgeExport(_ExcportDemat.NENTIRESERIES, _ExcportDemat.NSTARTSERIES,
                           _ExcportDemat.NENDSERIES, _ExcportDemat.NSTOCKHOLTRANS,
                           pobjPostData, tcFilepath, _ExcportDemat.DEXCUTIONDT,
                           _ExcportDemat.NDIRECTCDSLNSDL, _ExcportDemat.EXCHCODE, _ExcportDemat.OPERATION, OptionName, gobjRefMain,
                           _ExcportDemat.COOWNCODE.Trim(), out tbloutexportpledge);

                            lstrIn = pobjPostData.gcErrormessage;
                            if (lstrIn.Contains("No files to be exported."))
                            {
                                pobjRecordSetNSDL = new DataTable();
                                tbloutexportpledge = new DataTable();
                                tbloutexportpledge.TableName = "DTNSDLPLEDGEEXPORT";
                                DBConnection.Kill(pobjPostData);
                                DBConnection.Initconnection(CurrUserObj, pobjPostData, "");
                            }

                            else if (ErrorHelper.HasError(lstrIn))
                            {
                                throw new Exception(lstrIn);
                            }

                            ds.Tables.Add(pobjRecordSetNSDL);
                        }
                    }
                    // The NSDL unpledge export runs on every "T" path, whichever pledge export ran
                    // or was skipped.
                    pobjRecordSetNSDLRead = lotrexpo.NsdlUnPledgeExport(_ExcportDemat.NENTIRESERIES, _ExcportDemat.NSTARTSERIES,
                               _ExcportDemat.NENDSERIES, _ExcportDemat.NSTOCKHOLTRANS,
                               pobjPostData, tcFilepath, _ExcportDemat.DEXCUTIONDT,
                               _ExcportDemat.NDIRECTCDSLNSDL, _ExcportDemat.EXCHCODE, _ExcportDemat.OPERATION, OptionName, gobjRefMain,
                               _ExcportDemat.COOWNCODE.Trim(), out tbloutexportunpledge);

                    lstrIn = pobjPostData.gcErrormessage;
                    if (lstrIn.Contains("No files to be exported."))
                    {
                        pobjRecordSetNSDLRead = new DataTable();
                        tbloutexportunpledge = new DataTable();
                        tbloutexportunpledge.TableName = "DTNSDLUNPLEDGEEXPORT";
                        DBConnection.Kill(pobjPostData);
                        DBConnection.Initconnection(CurrUserObj, pobjPostData, "");
                    }
                    else if (ErrorHelper.HasError(lstrIn))
                    {
                        throw new Exception(lstrIn);
                    }
                    // This branch therefore returns two tables, or one when neither pledge export
                    // was chosen.
                    ds.Tables.Add(pobjRecordSetNSDLRead);
                }

                else
                {
                    // The CDSL path always runs both pledge and unpledge exports, so it always
                    // returns two tables, pledge first.
                    pobjRecordSetCDSL = lotrexpo.CdslPledgeExport(_ExcportDemat.NENTIRESERIES, _ExcportDemat.NSTARTSERIES,
                       _ExcportDemat.NENDSERIES, _ExcportDemat.NSTOCKHOLTRANS,
                       pobjPostData, tcFilepath, _ExcportDemat.DEXCUTIONDT,
                       _ExcportDemat.NDIRECTCDSLNSDL, _ExcportDemat.EXCHCODE, _ExcportDemat.OPERATION, OptionName, gobjRefMain,
                       _ExcportDemat.COOWNCODE.Trim(), out tbloutexportpledge);

                    lstrIn = pobjPostData.gcErrormessage;


                    if (lstrIn.Contains("No files to be exported."))
                    {
                        pobjRecordSetCDSL = new DataTable();

                        tbloutexportpledge = new DataTable();
                        tbloutexportpledge.TableName = "DTCDSLPLEDGEEXPORT";
                        DBConnection.Kill(pobjPostData);
                        DBConnection.Initconnection(CurrUserObj, pobjPostData, "");
                    }
                    else if (ErrorHelper.HasError(lstrIn))
                    {
                        throw new Exception(lstrIn);
                    }

                    ds.Tables.Add(pobjRecordSetCDSL);

                    pobjRecordSetCDSLRead = lotrexpo.CdslUnPledgeExport(_ExcportDemat.NENTIRESERIES, _ExcportDemat.NSTARTSERIES,
                       _ExcportDemat.NENDSERIES, _ExcportDemat.NSTOCKHOLTRANS,
                       pobjPostData, tcFilepath, _ExcportDemat.DEXCUTIONDT,

                       _ExcportDemat.NDIRECTCDSLNSDL, _ExcportDemat.EXCHCODE, _ExcportDemat.OPERATION, OptionName, gobjRefMain,
                       _ExcportDemat.COOWNCODE.Trim(), out tbloutexportunpledge);

                    lstrIn = pobjPostData.gcErrormessage;
                    // Same no-files handling as the pledge step, with its own fixed table name.
                    if (lstrIn.Contains("No files to be exported."))
                    {
                        pobjRecordSetCDSLRead = new DataTable();

                        tbloutexportunpledge = new DataTable();
                        tbloutexportunpledge.TableName = "DTCDSLUNPLEDGEEXPORT";
                        DBConnection.Kill(pobjPostData);
                        DBConnection.Initconnection(CurrUserObj, pobjPostData, "");
                    }

                    else if (ErrorHelper.HasError(lstrIn))
                    {
                        throw new Exception(lstrIn);
                    }

                    ds.Tables.Add(pobjRecordSetCDSLRead);
                }

                // Last check of the session message, made after any reopen done for a no-files
                // result.
                lstrIn = pobjPostData.gcErrormessage;

                if (ErrorHelper.HasError(lstrIn))
                    throw new Exception(lstrIn);

                return ds;
            }
            finally
            {
                // The session is killed here even when a no-files branch has just reopened it.
                DBConnection.Kill(pobjPostData);
            }
        }
    }
}
