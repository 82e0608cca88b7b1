/*
 * Wraps client, dealer, position and master-file exports for several export classes: melnorio,
 * boltonweb, Veldevio, nowprideren, brilarix, Intellect and Prisavex. Most public methods read
 * option fields from a ClientDealerMappingParamSC or from explicit arguments. They record a usage
 * entry through dalLDClassLibrary.OptionHistory and pick the export class that matches the option.
 * That class receives the shared ldclasslibrary built in the constructor. Afterwards the method
 * reads that instance's gcErrormessage and throws when ErrorHelper.HasError flags it or the table
 * has no rows. It then usually calls DBConnection.Kill on the shared instance in a finally block.
 * opAsianClient instead runs stored procedures itself, downloads the written file and returns a
 * status string rather than throwing.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.Common;
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.SqlClient;
using Model;

namespace DAL
{
    public partial class dalFTDealerMasterExport
    {
        /// <summary>
        /// Shared ldclasslibrary created once per instance. Every export class and
        /// Serverfiledownload receives it and leaves its status text in gcErrormessage, which the
        /// calling method reads right after the call returns.
        /// </summary>
        ldclasslibrary oLdCommon = null;
        /// <summary>
        /// The user passed to the constructor. It feeds the connection set up there, each
        /// dalLDClassLibrary that writes OptionHistory entries, and the FirmNumber and
        /// FinancialYear sent to the stored procedures in opAsianClient.
        /// </summary>
        modUser mCurrUser = null;
        /// <summary>
        /// Assigned only by opAsianClient through DBHelper.GetDatabase, and released there together
        /// with dbCmd in its finally block.
        /// </summary>
        Database db = null;
        /// <summary>
        /// Reassigned for every stored procedure that opAsianClient builds. The INTELLECTCLIENT
        /// case replaces it with a second command, so its finally block hands DBHelper.Kill the
        /// command built last.
        /// </summary>
        DbCommand dbCmd = null;
        Ldcommon.ldclasslibrary alderia = null;
        /// <summary>
        /// Builds the shared ldclasslibrary and initialises its connection for currUser, passing an
        /// empty string as the third argument, so it is ready before any export method runs.
        /// </summary>
        public dalFTDealerMasterExport( modUser currUser)
        {
            oLdCommon = new ldclasslibrary();
            mCurrUser = currUser;
            // Initconnection works on oLdCommon, so it has to run after the instance is created on
            // the line above.
            string cErrorMsg = DBConnection.Initconnection(currUser, oLdCommon, "");
        }

        ///
        /// Send back the DirPath
        /// 
        public string Dirpath()
        {
            // Returns the same download folder that opAsianClient and getBTSTDetails read directly
            // from bllBase.getDownloadPath.
            return bllBase.getDownloadPath();
        }

        /// <summary>
        /// Wraps the first cell of the first row in a GetDirPath. An empty table makes dt.Rows[0]
        /// throw IndexOutOfRangeException, and a DBNull cell becomes an empty string through
        /// ToString.
        /// </summary>
        private GetDirPath FillDirpath(DataTable dt)
        {
            GetDirPath obj;
            obj = new GetDirPath
            {

                /// <summary>
                /// Dirpath
                /// </summary>
                DirPath = dt.Rows[0][0].ToString(),
               
            };
            return obj;

        }


        ///
        /// Procedure for DEALERMVM processing
        /// 
        /// Member variables that are to be passed to the procedure
        /// Source of client detail passed to the procedure
        /// Name of the output file
        /// Member variables that are returned from procedure
        ///
        public DataTable getFTDetails(int tnEntireclients, string tcClientcode, int tnIgnoreInternetclients, int tnTimeselection, DateTime tdStartdate, DateTime tdEnddate, string tcFilepath, string tcFilename, out DataTable tblFTDelMast, DateTime tdTodaydate, int tnExportactiveclients, int tnMapclientacrossdealers, string tcExportdatafor, string tcFirmfilter, int tnCntDealermapping, int tnIgnoreprovider, int tnDealerHomapping, string OptionTyp, int tnOnlyFileexport)
        {
            // Starts as an empty table, and each branch below replaces it with the export's
            // result. That result is tested for null as well as for zero rows further down.
            DataTable dt = new DataTable();
            try
            {
                // optSelected and option are picked by the same OptionTyp tests as the export
                // below. Any value other than MELNORIO or BOLTONWEB gives 1414, the plain
                // CLIENT_CODE_ONBOARDING option and the Veldevio class. OptionTyp must not be
                // null, since Equals is called on it before anything is logged.
                int optSelected = OptionTyp.Equals("MELNORIO") ? 2523 :
                        OptionTyp.Equals("BOLTONWEB") ? 2497 : 1414;


                // This string is the product name written to OptionHistory next to optSelected.
                // For example, OptionTyp "BOLTONWEB" logs "CLIENT_CODE_ONBOARDING-BOLTONWEB" with
                // 2497 and then takes the boltonweb branch below.
                string option = (OptionTyp.Equals("MELNORIO")) ? "CLIENT_CODE_ONBOARDING-MELNORIO" :
                                    ((OptionTyp.Equals("BOLTONWEB")) ? "CLIENT_CODE_ONBOARDING-BOLTONWEB" : "CLIENT_CODE_ONBOARDING");
                //Add Track
                new dalLDClassLibrary(mCurrUser).OptionHistory("LICENSE", option, optSelected, "I", "", "", 0, true);

                // The usage entry above is written before the export runs, so it is recorded even
                // when the export fails or returns no rows. exportformat is fixed at 1 and sent as
                // the first argument to whichever class is chosen.
                int exportformat = 1;
                if (OptionTyp.Equals("MELNORIO"))
                {
                    melnorio.moneyctclexport objFT = new melnorio.moneyctclexport();
                    // The melnorio call takes only the seventeen arguments that all three branches
                    // share. tnIgnoreprovider, tnDealerHomapping and tnOnlyFileexport are not
                    // passed on this path.
                    dt = objFT.dealermapping(exportformat, tnEntireclients, tcClientcode, tnIgnoreInternetclients, tnTimeselection, tdStartdate, tdEnddate, tcFilepath, tcFilename, oLdCommon, out tblFTDelMast, tdTodaydate, tnExportactiveclients, tnMapclientacrossdealers, tcExportdatafor, tcFirmfilter, tnCntDealermapping);
                }
                else if (OptionTyp.Equals("BOLTONWEB"))
                {
                    boltonweb.boltfreectcl objFT = new boltonweb.boltfreectcl();
                    // The boltonweb call adds tnIgnoreprovider as an eighteenth argument, and it
                    // is the only branch that passes that value.
                    dt = objFT.dealermapping(exportformat, tnEntireclients, tcClientcode, tnIgnoreInternetclients, tnTimeselection, tdStartdate, tdEnddate, tcFilepath, tcFilename, oLdCommon, out tblFTDelMast, tdTodaydate, tnExportactiveclients, tnMapclientacrossdealers, tcExportdatafor, tcFirmfilter, tnCntDealermapping, tnIgnoreprovider);
                }
                else
                {
                    Veldevio.clientdetail objFT = new Veldevio.clientdetail();
                    // The Veldevio call adds tnDealerHomapping and tnOnlyFileexport.
                    // tnOnlyFileexport also governs the no-records check below, whichever branch
                    // ran.
                    dt = objFT.dealermapping(exportformat, tnEntireclients, tcClientcode, tnIgnoreInternetclients, tnTimeselection, tdStartdate, tdEnddate, tcFilepath, tcFilename, oLdCommon, out tblFTDelMast, tdTodaydate, tnExportactiveclients, tnMapclientacrossdealers, tcExportdatafor, tcFirmfilter, tnCntDealermapping, tnDealerHomapping, tnOnlyFileexport);
                }

                // The export classes report through the shared instance rather than by throwing,
                // so their status text is read here before the result is trusted.
                string cErrorMsg = oLdCommon.gcErrormessage;
                // A message beginning with "Total records fetched - " is let through even if
                // HasError would flag it. For example, "Total records fetched - 40" continues to
                // the row check, while any other text that HasError flags is thrown.
                if (!cErrorMsg.StartsWith("Total records fetched - ") && ErrorHelper.HasError(cErrorMsg))
                    throw new Exception(cErrorMsg);
                // With tnOnlyFileexport at 0, a null or empty result is an error. Any other value,
                // such as 1, returns the table even when it is null or has no rows.
                if (tnOnlyFileexport == 0 && (dt == null || dt.Rows.Count <= 0))
                    throw new Exception("No records!!!!");
                return dt;
            }
            catch (Exception ex)
            {
                // Every exception, including the two thrown above, is rethrown as a plain
                // Exception. Its message loses its first three characters, and the original
                // exception type is not kept.
                throw new Exception(ex.Message.Substring(3).ToString());
            }
            finally { DBConnection.Kill(oLdCommon); }
        }

        ///
        /// Executing IntellectClientexport
        /// 
        public DataTable IntellectClientexport(ClientDealerMappingParamSC mMappingParamSC, out DataTable tblFilename)
        {

            // Replaced by the result of the single Intellectfilexport call chosen below.
            DataTable dt = new DataTable();
            try
            {
                // option and optSelected stay empty and 0 unless COPTION is one of the three
                // values tested next. An unmatched value is still logged, with these defaults,
                // before the full client export runs.
                string option = string.Empty;
                int optSelected = 0;
                // These are three separate if statements, but the tested values are distinct, so
                // at most one of them sets the log entry.
                if (mMappingParamSC.COPTION.Equals("BRANCHMASTER"))
                {
                    option = "CLIENT_CODE_ONBOARDING-Intellect-BRANCH";
                    optSelected = 2576;
                }

                if (mMappingParamSC.COPTION.Equals("INTELLECTBANKDETAIL"))
                {
                    option = "CLIENT_CODE_ONBOARDING-Intellect-BANKDETAIL";
                    optSelected = 2577;
                }

                if (mMappingParamSC.COPTION.Equals("INTELLECTCLIENTBANK"))
                {
                    option = "CLIENT_CODE_ONBOARDING-Intellect-BANKCREATION";
                    optSelected = 2578;
                }


                // Logging comes before the export, so an entry is written even if the export later
                // fails or returns no rows.
                new dalLDClassLibrary(mCurrUser).OptionHistory("LICENSE", option, optSelected, "I", "", "", 0, true);
                // One instance serves whichever of the three exports is picked. Each export
                // receives the shared oLdCommon and fills tblFilename through its out argument.
                Intellect.Intellectfilexport objFT = new Intellect.Intellectfilexport();
                if (mMappingParamSC.COPTION.Equals("INTELLECTBANKDETAIL"))
                {
                    // INTELLECTBANKDETAIL calls Branchcreation and INTELLECTCLIENTBANK calls
                    // Clientbankcreation. Both take only the path, file name and firm filter
                    // besides the shared instance.
                    dt = objFT.Branchcreation(mMappingParamSC.CFILEPATH, mMappingParamSC.FileName1, oLdCommon, out tblFilename, mMappingParamSC.CFIRMFILTER);
                }
                else if (mMappingParamSC.COPTION.Equals("INTELLECTCLIENTBANK"))
                {
                    dt = objFT.Clientbankcreation(mMappingParamSC.CFILEPATH, mMappingParamSC.FileName1, oLdCommon, out tblFilename, mMappingParamSC.CFIRMFILTER);
                }
                else
                {
                    // BRANCHMASTER and any unmatched option take the full client export. It gets 1
                    // as its first argument and an empty string as its last, with all the client,
                    // dealer, date and version filters between them.
                    dt = objFT.Clientexport(1, mMappingParamSC.NENTIRECLIENT, mMappingParamSC.CSTARTDEALERCODE, mMappingParamSC.tnIgnoreinternetclients, mMappingParamSC.NIGNOREFIRM, mMappingParamSC.NENTIREDATE, mMappingParamSC.tcExportcriteria, mMappingParamSC.DSTARTDATE, mMappingParamSC.DENDDATE, mMappingParamSC.CFILEPATH, mMappingParamSC.FileName1, oLdCommon, out tblFilename, mMappingParamSC.CFIRMFILTER, mMappingParamSC.NACTIVECLIENT, mMappingParamSC.CVERSIONNUMBER, mMappingParamSC.NENTIREDEALER, "");
                }

                string cErrorMsg = oLdCommon.gcErrormessage;
                // Unlike getFTDetails, no status text is excused here, so any message that
                // HasError flags aborts the export.
                if (ErrorHelper.HasError(cErrorMsg))
                    throw new Exception(cErrorMsg);
                // Rows.Count is read without a null test, so the chosen export has to return a
                // table. An empty table is rejected, so callers only ever receive rows.
                if (dt.Rows.Count <= 0)
                    throw new Exception("No records!!!!");
                return dt;
            }
            catch (Exception ex)
            {
                // The same rewrap as in getFTDetails: the first three characters of the message
                // are dropped and only a plain Exception reaches the caller.
                throw new Exception(ex.Message.Substring(3).ToString());
            }
            finally { DBConnection.Kill(oLdCommon); }
        }

        ///
        /// Executing DPIDMapping
        /// 
        ///  Member variables that are sent to the procedure
        /// Source of the name of the csv
        ///
        public DataTable Dpidmapping(ClientDealerMappingParamSC mMappingParamSC, out DataTable tblfilename)
        {
            // This method has no catch block, so exceptions from logging, the export or the checks
            // reach the caller unchanged. The finally block still passes oLdCommon to
            // DBConnection.Kill.
            try
            {
                //Add Track
                new dalLDClassLibrary(mCurrUser).OptionHistory("LICENSE", "CLIENT_CODE_ONBOARDING-MELNORIO-DELIVERYINSTRUCTION", 2526, "I", mMappingParamSC.cExchange, "", 0, true);
                //Add Track
                DataTable dsLicDetails = new DataTable();
                melnorio.moneyctclexport objFT = new melnorio.moneyctclexport();
                // Exports for dTransactionDate through the melnorio class, writing to CFILEPATH
                // under FileName1. tblfilename is filled through the export's out argument.
                dsLicDetails = objFT.Dpidmapping(mMappingParamSC.dTransactionDate, mMappingParamSC.CFILEPATH, mMappingParamSC.FileName1, oLdCommon, out tblfilename, mMappingParamSC.CFIRMFILTER);

                string cErrorMsg = oLdCommon.gcErrormessage;
                // Any status text that HasError flags is thrown as is. Without a catch, the caller
                // sees the full message.
                if (ErrorHelper.HasError(cErrorMsg))
                {
                    throw new Exception(cErrorMsg);
                }
                // Rows.Count is read without a null test, so the export has to return a table.
                // Zero rows count as failure.
                if (dsLicDetails.Rows.Count <= 0)
                    throw new Exception("No records!!!!");
                return dsLicDetails;
            }
            finally { DBConnection.Kill(oLdCommon); }
        }

        ///
        /// Executing Dealerclmapping
        /// 
        /// Member variables that are sent to the procedure
        /// Source of name of the csv
        ///
        public DataTable GetDealerclmapping(ClientDealerMappingParamSC mMappingParamSC, out string cOutDealerFile)
        {
            // Filled by exactly one branch of the if/else-if chain below. The chain ends in an
            // unconditional else, so some export always runs.
            DataTable dsLicDetails = new DataTable();
            // Declared outside the try and read once after the chain, rather than in each branch.
            string cErrorMsg = string.Empty;
            try
            {
                #region ENSURE : all option start with [IF MAPPING PARAMETERS]
                // The chain compares COPTION with ==, so a null COPTION matches no option. It
                // falls through to the final else and takes the Dealerclmapping call.
                if (mMappingParamSC.COPTION == "DPID")
                {
                    //Add Track
                    new dalLDClassLibrary(mCurrUser).OptionHistory("LICENSE", "CLIENT_CODE_ONBOARDING-NowPrideren-DEPOSITORYACCOUNT", 2610, "I", "", "", 0, true);
                    //Add Track

                    #region Calling ELTALIO Sys Class
                    nowprideren.now_prideren_ctclexport objFT = new nowprideren.now_prideren_ctclexport();
                    // Only the DPID option passes CCLIENTFILTER and PRIDERENFILE. The other
                    // Financialposition calls pass CSTARTDEALERCODE.
                    dsLicDetails = objFT.Financialposition(mMappingParamSC.CFILEPATH, oLdCommon, mMappingParamSC.NENTIRECLIENT, mMappingParamSC.CCLIENTFILTER, mMappingParamSC.NACTIVECLIENT, mMappingParamSC.CFIRMFILTER, out cOutDealerFile, mMappingParamSC.CVERSIONNUMBER, mMappingParamSC.PRIDERENFILE, mMappingParamSC.nExportClearBalance, mMappingParamSC.DENDDATE, mMappingParamSC.cExchange, mMappingParamSC.nSebiProductFlag, mMappingParamSC.cProductClassification, true, mMappingParamSC.tnIgnoreprovider);
                    #endregion
                }
                #endregion

                #region BrilaRix
                else if (mMappingParamSC.COPTION == "BRILARIXCLIENTFINPOSITION" || mMappingParamSC.COPTION == "BRILARIXMROLIMIT")
                {
                    // BRILARIXMROLIMIT uses the brilarix class and writes no OptionHistory
                    // entry. BRILARIXCLIENTFINPOSITION is logged as 2527 and exported by the
                    // melnorio class.
                    if (mMappingParamSC.COPTION == "BRILARIXMROLIMIT")
                    {
                        #region Calling ELTALIO Sys Class
                        brilarix.brilarix objFT = new brilarix.brilarix();
                        // The brilarix call takes dTransactionDate, tnLoginfirm, cExchange,
                        // nSebiProductFlag and cSebiProduct after the fixed true flag. This order
                        // differs from the melnorio call in the branch below.
                        dsLicDetails = objFT.Financialposition(mMappingParamSC.CFILEPATH, oLdCommon, mMappingParamSC.NENTIRECLIENT, mMappingParamSC.CSTARTDEALERCODE, mMappingParamSC.NACTIVECLIENT, mMappingParamSC.CFIRMFILTER, out cOutDealerFile, mMappingParamSC.CVERSIONNUMBER, mMappingParamSC.nExportClearBalance, mMappingParamSC.DENDDATE, true, mMappingParamSC.tnIgnoreprovider, mMappingParamSC.dTransactionDate, mMappingParamSC.tnLoginfirm, mMappingParamSC.cExchange, mMappingParamSC.nSebiProductFlag, mMappingParamSC.cSebiProduct);
                        #endregion
                    }
                    else
                    {
                        //Add Track
                        new dalLDClassLibrary(mCurrUser).OptionHistory("LICENSE", "CLIENT_CODE_ONBOARDING-BrilaRix-FP-RMS", 2527, "I", "", "", 0, true);
                        //Add Track

                        #region Calling ELTALIO Sys Class
                        melnorio.moneyctclexport objFT = new melnorio.moneyctclexport();
                        // The melnorio, boltonweb and Intellect Financialposition calls share one
                        // argument list. It ends with tnExcludeSuspendedscrip, tnLoginfirm,
                        // tnHaircut and a fixed 0.
                        dsLicDetails = objFT.Financialposition(mMappingParamSC.CFILEPATH, oLdCommon, mMappingParamSC.NENTIRECLIENT, mMappingParamSC.CSTARTDEALERCODE, mMappingParamSC.NACTIVECLIENT, mMappingParamSC.CFIRMFILTER, out cOutDealerFile, mMappingParamSC.CVERSIONNUMBER, mMappingParamSC.nExportClearBalance, mMappingParamSC.DENDDATE, mMappingParamSC.cExchange, mMappingParamSC.nSebiProductFlag, mMappingParamSC.cSebiProduct, true, mMappingParamSC.tnIgnoreprovider, mMappingParamSC.dTransactionDate, mMappingParamSC.tnExcludeSuspendedscrip, mMappingParamSC.tnLoginfirm, mMappingParamSC.tnHaircut, 0);
                        #endregion
                    }
                }
                #endregion
                #region CLIENTEXCHANGEENABLED
                else if (mMappingParamSC.COPTION == "CLIENTEXCHANGEENABLED")
                {
                    // CLIENTEXCHANGEENABLED uses the brilarix class and writes no OptionHistory
                    // entry.
                    brilarix.brilarix objFT = new brilarix.brilarix();
                    // Clientexchangeenabled takes no date, exchange or provider arguments, only
                    // the client, dealer, firm and version filters.
                    dsLicDetails = objFT.Clientexchangeenabled(mMappingParamSC.CFILEPATH, oLdCommon, mMappingParamSC.NENTIRECLIENT, mMappingParamSC.CSTARTDEALERCODE, mMappingParamSC.NACTIVECLIENT, mMappingParamSC.CFIRMFILTER, mMappingParamSC.CVERSIONNUMBER, out cOutDealerFile);
                }
                #endregion
                #region BOLTONWEB CLIENTFINPOSITION
                else if (mMappingParamSC.COPTION == "BOLTONWEBCLIENTFINPOSITION")
                {
                    //Add Track
                    new dalLDClassLibrary(mCurrUser).OptionHistory("LICENSE", "CLIENT_CODE_ONBOARDING-BoltOnWeb-FP-RMS", 2502, "I", "", "", 0, true);
                    //Add Track

                    #region Calling ELTALIO Sys Class
                    boltonweb.boltfreectcl objFT = new boltonweb.boltfreectcl();
                    // Same argument list as the melnorio Financialposition call in the BrilaRix
                    // branch, passed to the boltonweb class.
                    dsLicDetails = objFT.Financialposition(mMappingParamSC.CFILEPATH, oLdCommon, mMappingParamSC.NENTIRECLIENT, mMappingParamSC.CSTARTDEALERCODE, mMappingParamSC.NACTIVECLIENT, mMappingParamSC.CFIRMFILTER, out cOutDealerFile, mMappingParamSC.CVERSIONNUMBER, mMappingParamSC.nExportClearBalance, mMappingParamSC.DENDDATE, mMappingParamSC.cExchange, mMappingParamSC.nSebiProductFlag, mMappingParamSC.cSebiProduct, true, mMappingParamSC.tnIgnoreprovider, mMappingParamSC.dTransactionDate, mMappingParamSC.tnExcludeSuspendedscrip, mMappingParamSC.tnLoginfirm, mMappingParamSC.tnHaircut, 0);
                    #endregion
                }
                #endregion
                #region INTELLECTCLIENTFP
                else if (mMappingParamSC.COPTION == "INTELLECTCLIENTFP")
                {
                    //Add Track
                    new dalLDClassLibrary(mCurrUser).OptionHistory("LICENSE", "CLIENT_CODE_ONBOARDING-Intellect-FP-RMS", 2580, "I", "", "", 0, true);
                    //Add Track

                    #region Calling ELTALIO Sys Class
                    Intellect.Intellectfilexport objFT = new Intellect.Intellectfilexport();
                    // The Intellect class receives the same argument list once more, with the
                    // fixed true flag and the trailing 0.
                    dsLicDetails = objFT.Financialposition(mMappingParamSC.CFILEPATH, oLdCommon, mMappingParamSC.NENTIRECLIENT, mMappingParamSC.CSTARTDEALERCODE, mMappingParamSC.NACTIVECLIENT, mMappingParamSC.CFIRMFILTER, out cOutDealerFile, mMappingParamSC.CVERSIONNUMBER, mMappingParamSC.nExportClearBalance, mMappingParamSC.DENDDATE, mMappingParamSC.cExchange, mMappingParamSC.nSebiProductFlag, mMappingParamSC.cSebiProduct, true, mMappingParamSC.tnIgnoreprovider, mMappingParamSC.dTransactionDate, mMappingParamSC.tnExcludeSuspendedscrip, mMappingParamSC.tnLoginfirm, mMappingParamSC.tnHaircut, 0);
                    #endregion
                }
                #endregion
                #region NOWCLIENTFINPOSITION
                else if (mMappingParamSC.COPTION == "NOWCLIENTFINPOSITION")
                {
                    //Add Track
                    new dalLDClassLibrary(mCurrUser).OptionHistory("LICENSE", "CLIENT_CODE_ONBOARDING-NowPrideren-FP-RMS", 1751, "I", "", "", 0, true);
                    //Add Track

                    #region Calling ELTALIO Sys Class
                    nowprideren.now_prideren_ctclexport objFT = new nowprideren.now_prideren_ctclexport();
                    // The nowprideren Financialposition call passes true twice. The first comes
                    // right after CVERSIONNUMBER, and the second follows cSebiProduct, with
                    // nExportClearBalance, DENDDATE and the exchange fields between them.
                    dsLicDetails = objFT.Financialposition(mMappingParamSC.CFILEPATH, oLdCommon, mMappingParamSC.NENTIRECLIENT, mMappingParamSC.CSTARTDEALERCODE, mMappingParamSC.NACTIVECLIENT, mMappingParamSC.CFIRMFILTER, out cOutDealerFile, mMappingParamSC.CVERSIONNUMBER, true, mMappingParamSC.nExportClearBalance, mMappingParamSC.DENDDATE, mMappingParamSC.cExchange, mMappingParamSC.nSebiProductFlag, mMappingParamSC.cSebiProduct, true, mMappingParamSC.tnIgnoreprovider);
                    #endregion
                }
                #endregion

                #region NOWINVESTORBILATERALPOSITION
                else if (mMappingParamSC.COPTION == "NOWINVESTORBILATERALPOSITION")
                {
                    //Add Track
                    new dalLDClassLibrary(mCurrUser).OptionHistory("LICENSE", "CLIENT_CODE_ONBOARDING-NowPrideren-BILATERALBALANCE", 1617, "I", "", "", 0, true);
                    //Add Track

                    #region Calling ELTALIO Sys Class
                    nowprideren.now_prideren_ctclexport objFT = new nowprideren.now_prideren_ctclexport();
                    // InvBoholding passes DENDDATE and NCODEFILTER but no start date, exchange or
                    // SEBI fields.
                    dsLicDetails = objFT.InvBoholding(mMappingParamSC.CFILEPATH, oLdCommon, mMappingParamSC.NENTIRECLIENT, mMappingParamSC.CSTARTDEALERCODE, mMappingParamSC.NACTIVECLIENT, mMappingParamSC.CFIRMFILTER, out cOutDealerFile, mMappingParamSC.CVERSIONNUMBER, true, mMappingParamSC.DENDDATE, mMappingParamSC.NCODEFILTER, mMappingParamSC.tnIgnoreprovider);
                    #endregion
                }
                #endregion
                #region COMMODITY_COMBINEDFINANCE
                else if (mMappingParamSC.COPTION == "COMMODITY_COMBINEDFINANCE")
                {
                    //Add Track
                    new dalLDClassLibrary(mCurrUser).OptionHistory("LICENSE", "CLIENT_CODE_ONBOARDING-NowPrideren-CommodityBalance", 1892, "I", "", "", 0, true);
                    //Add Track

                    #region Calling ELTALIO Sys Class
                    nowprideren.now_prideren_ctclexport objFT = new nowprideren.now_prideren_ctclexport();
                    // CommodityFinance takes only the client, dealer, firm and version filters,
                    // the fixed true flag and tnIgnoreprovider. No date is passed.
                    dsLicDetails = objFT.CommodityFinance(mMappingParamSC.CFILEPATH, oLdCommon, mMappingParamSC.NENTIRECLIENT, mMappingParamSC.CSTARTDEALERCODE, mMappingParamSC.NACTIVECLIENT, mMappingParamSC.CFIRMFILTER, out cOutDealerFile, mMappingParamSC.CVERSIONNUMBER, true, mMappingParamSC.tnIgnoreprovider);
                    #endregion
                }
                #endregion


                #region COMMODITY_Customrisklimit and COMMODITY_Brachid
                else if (mMappingParamSC.COPTION == "COMMODITY_Customrisklimit" || mMappingParamSC.COPTION == "COMMODITY_Brachid")
                {
                    #region Calling ELTALIO Sys Class
                    // Both commodity risk options share this export and differ only in the last
                    // argument: COMMODITY_Customrisklimit passes 1 and COMMODITY_Brachid passes 2.
                    // Neither writes an OptionHistory entry.
                    nowprideren.now_prideren_ctclexport objFT = new nowprideren.now_prideren_ctclexport();

                    // The date range is sent as NENTIREDATE with DSTARTDATE and DENDDATE, followed
                    // by NBRANCHID and NUSERDEFINED8.
                    dsLicDetails = objFT.RMSlimitscombinedlimits(mMappingParamSC.CFILEPATH, oLdCommon, out cOutDealerFile, mMappingParamSC.CVERSIONNUMBER, true, mMappingParamSC.NENTIREDATE, mMappingParamSC.DSTARTDATE,
                        mMappingParamSC.DENDDATE, mMappingParamSC.NBRANCHID, mMappingParamSC.NUSERDEFINED8, (mMappingParamSC.COPTION == "COMMODITY_Customrisklimit" ? 1 : 2));
                    #endregion
                }
                else if (mMappingParamSC.COPTION == "COMMODITY_INVESTRISK")
                {
                    #region Calling ELTALIO Sys Class
                    // No OptionHistory entry is written for COMMODITY_INVESTRISK.
                    nowprideren.now_prideren_ctclexport objFT = new nowprideren.now_prideren_ctclexport();

                    // COMMODITY_INVESTRISK is the only value that reaches this branch, so the
                    // final conditional always yields 1 here.
                    dsLicDetails = objFT.Investorbranchchange(mMappingParamSC.CFILEPATH, oLdCommon, mMappingParamSC.CFIRMFILTER, out cOutDealerFile, mMappingParamSC.CVERSIONNUMBER, true, mMappingParamSC.NENTIREDATE, mMappingParamSC.DSTARTDATE,
                        mMappingParamSC.DENDDATE, (mMappingParamSC.COPTION == "COMMODITY_INVESTRISK" ? 1 : 0));
                    #endregion
                }
                #endregion

                #region Neat  
                else
                {
                    //Add Track
                    new dalLDClassLibrary(mCurrUser).OptionHistory("LICENSE", "CLIENT_CODE_ONBOARDING-Finiiq-CLient_Dealer_Branchid_Contactpersonaldetail_Clientdetail", 1861, "I", "", "", 0, true);
                    //Add Track
                    bool tlExcludeclients = (mMappingParamSC.COPTION == "EXCLUDEFINIIQCLIENTS");
                    // The 1861 entry above is written for every value that reaches this else,
                    // including unknown values and null. tlExcludeclients is true only for
                    // EXCLUDEFINIIQCLIENTS.
                    nowprideren.now_prideren_ctclexport objFT = new nowprideren.now_prideren_ctclexport();
                    // ClientDealermapping runs only when EXCLUDEFINIIQCLIENTS comes with
                    // nClientCategory equal to 1. It adds NDEALERUSERID, NMODIFIEDDATA,
                    // tnDealerexchangeselection and tnMapClientstoHo. EXCLUDEFINIIQCLIENTS with
                    // any other category falls to Dealerclmapping, with tlExcludeclients still
                    // true.
                    if (mMappingParamSC.COPTION == "EXCLUDEFINIIQCLIENTS" && mMappingParamSC.nClientCategory.Equals(1))
                        dsLicDetails = objFT.ClientDealermapping(oLdCommon, mMappingParamSC.CFILEPATH, mMappingParamSC.NENTIREFIRM, mMappingParamSC.CFIRMFILTER, mMappingParamSC.NENTIREDATE, mMappingParamSC.DSTARTDATE, mMappingParamSC.DENDDATE, mMappingParamSC.NENTIRECLIENT, mMappingParamSC.CSTARTDEALERCODE, mMappingParamSC.NACTIVECLIENT, mMappingParamSC.NENTIREDEALER, mMappingParamSC.CVERSIONNUMBER, out cOutDealerFile, tlExcludeclients, mMappingParamSC.tnIgnoreprovider, mMappingParamSC.NDEALERUSERID, mMappingParamSC.NMODIFIEDDATA, mMappingParamSC.tnDealerexchangeselection, mMappingParamSC.tnMapClientstoHo);
                    else
                        dsLicDetails = objFT.Dealerclmapping(oLdCommon, mMappingParamSC.CFILEPATH, mMappingParamSC.NENTIREFIRM, mMappingParamSC.CFIRMFILTER, mMappingParamSC.NENTIREDATE, mMappingParamSC.DSTARTDATE, mMappingParamSC.DENDDATE, mMappingParamSC.NENTIRECLIENT, mMappingParamSC.CSTARTDEALERCODE, mMappingParamSC.NACTIVECLIENT, mMappingParamSC.NENTIREDEALER, mMappingParamSC.CVERSIONNUMBER, out cOutDealerFile, tlExcludeclients, mMappingParamSC.tnIgnoreprovider);
                }

                #endregion

                // Every branch reports through the same shared instance, so one status check after
                // the chain covers them all.
                cErrorMsg = oLdCommon.gcErrormessage;
                if (ErrorHelper.HasError(cErrorMsg))
                    throw new Exception(cErrorMsg);
                // An empty result is rejected for every option, and Rows.Count is read without a
                // null test.
                if (dsLicDetails.Rows.Count <= 0)
                    throw new Exception("No records!!!!");

                // Only a table with at least one row is returned. cOutDealerFile has already been
                // set by the chosen export's out argument.
                return dsLicDetails;
            }
            catch (Exception error)
            {
                // Unlike getFTDetails, the message is kept whole, but the exception is rewrapped
                // as a plain Exception.
                throw new Exception(error.Message.ToString());
            }
            finally { DBConnection.Kill(oLdCommon); }
        }


        ///
        /// Executing GetDealersegmentmapping
        /// 
        /// Member variables that are passed to the procedure
        /// Source of the csv name
        ///
        public DataTable GetDealersegmentmapping(ClientDealerMappingParamSC mMappingParamSC, out string cOutDealerFile)
        {
            DataTable dsLicDetails = new DataTable();
            try
            {
                string cErrorMsg = string.Empty;
                // One nowprideren instance is created before the option tests because both options
                // use the same export.
                nowprideren.now_prideren_ctclexport objFT = new nowprideren.now_prideren_ctclexport();

                // Only DEALERSEGMENTMAPPING, logged as 1863, and DEALERINFORMATION, logged as
                // 2454, write entries, and both use the same product string. Any other COPTION
                // runs the export without an entry.
                if (mMappingParamSC.COPTION == "DEALERSEGMENTMAPPING")
                {
                    //Add Track
                    new dalLDClassLibrary(mCurrUser).OptionHistory("LICENSE", "CLIENT_CODE_ONBOARDING-NowPrideren-DEALERSEGMENTMAPPING", 1863, "I", "", "", 0, true);
                    //Add Track

                }
                if (mMappingParamSC.COPTION == "DEALERINFORMATION")
                {
                    //Add Track
                    new dalLDClassLibrary(mCurrUser).OptionHistory("LICENSE", "CLIENT_CODE_ONBOARDING-NowPrideren-DEALERSEGMENTMAPPING", 2454, "I", "", "", 0, true);
                    //Add Track

                }


                // The flag is true when COPTION contains "INFO", so DEALERINFORMATION passes true
                // and DEALERSEGMENTMAPPING passes false. The tests above use ==, so a null COPTION
                // gets past them, and Contains then throws NullReferenceException, which the catch
                // rewraps.
                dsLicDetails = objFT.Dealersegmentmapping(oLdCommon, mMappingParamSC.CFILEPATH, mMappingParamSC.NENTIREDEALERCODE, mMappingParamSC.CFROMDEALERCODE, mMappingParamSC.CTODEALERCODE, mMappingParamSC.CVERSIONNUMBER, (mMappingParamSC.COPTION.Contains("INFO") ? true : false), mMappingParamSC.NENTIREFIRM, mMappingParamSC.CFIRMFILTER, out cOutDealerFile);


                // The export's status text is read from the shared instance, as in the other
                // methods.
                cErrorMsg = oLdCommon.gcErrormessage;
                if (ErrorHelper.HasError(cErrorMsg))
                    throw new Exception(cErrorMsg);
                // Zero rows count as failure, whatever the option.
                if (dsLicDetails.Rows.Count <= 0)
                    throw new Exception("No records!!!!");
                return dsLicDetails;
            }
            catch (Exception eror)
            {
                // The message is kept unchanged and rewrapped as a plain Exception.
                throw new Exception(eror.Message.ToString());
            }
            finally { DBConnection.Kill(oLdCommon); }
        }


        ///
        /// Executing GetProductenabled
        /// 
        /// Member variables that are passed to the procedure
        /// Source of csv name
        ///
        public DataTable GetProductenabled(ClientDealerMappingParamSC mMappingParamSC, out string cOutProductFile)
        {
            DataTable dsLicDetails = new DataTable();
            try
            {
                string cErrorMsg = string.Empty;
                // A single instance serves both options, because they differ only in the logged
                // entry and one boolean argument.
                nowprideren.now_prideren_ctclexport objFT = new nowprideren.now_prideren_ctclexport();
                // FIRSTDAYOFUSAGE logs 1599 and CLIENTSEGMENTFLAG logs 2447. Any other value, or
                // null, is exported without an entry.
                if (mMappingParamSC.COPTION == "FIRSTDAYOFUSAGE")
                {
                    new dalLDClassLibrary(mCurrUser).OptionHistory("LICENSE", "CLIENT_CODE_ONBOARDING-NowPrideren-FIRSTDAYOFUSAGE", 1599, "I", "", "", 0, true);
                }
                if (mMappingParamSC.COPTION == "CLIENTSEGMENTFLAG")
                {
                    new dalLDClassLibrary(mCurrUser).OptionHistory("LICENSE", "CLIENT_CODE_ONBOARDING-NowPrideren-CLIENTSEGMENT", 2447, "I", "", "", 0, true);
                }
                // The boolean after CVERSIONNUMBER is true only for FIRSTDAYOFUSAGE, so
                // CLIENTSEGMENTFLAG and any other value run the same export with false. The
                // NENTIREDATE date range follows it.
                dsLicDetails = objFT.Productenabled(mMappingParamSC.CFILEPATH, oLdCommon, mMappingParamSC.NENTIRECLIENT, mMappingParamSC.CSTARTDEALERCODE, mMappingParamSC.NACTIVECLIENT, mMappingParamSC.CFIRMFILTER, out cOutProductFile, mMappingParamSC.CVERSIONNUMBER, (mMappingParamSC.COPTION == "FIRSTDAYOFUSAGE" ? true : false), mMappingParamSC.NENTIREDATE, mMappingParamSC.DSTARTDATE, mMappingParamSC.DENDDATE, mMappingParamSC.tnIgnoreprovider);

                // Read after the export, whatever option was chosen.
                cErrorMsg = oLdCommon.gcErrormessage;
                if (ErrorHelper.HasError(cErrorMsg))
                    throw new Exception(cErrorMsg);
                // An empty table is rejected, so the out file name is only useful to callers when
                // rows came back.
                if (dsLicDetails.Rows.Count <= 0)
                    throw new Exception("No records!!!!");
                return dsLicDetails;
            }
            catch (Exception error)
            {
                throw new Exception(error.Message.ToString());
            }
            finally { DBConnection.Kill(oLdCommon); }
        }


        ///
        /// Executing GetInvexchageenabled
        /// 
        /// Member variables that are passed to the procedure
        /// Source of the csv name
        ///
        public DataTable GetInvexchangeenabled(ClientDealerMappingParamSC mMappingParamSC, out string cOutExchangeFile)
        {
            DataTable dsLicDetails = new DataTable();
            try
            {
                string cErrorMsg = string.Empty;
                // A single nowprideren instance serves every option of this method.
                nowprideren.now_prideren_ctclexport objFT = new nowprideren.now_prideren_ctclexport();

                // ONLINEOFFLINE logs 1865 and ONLINEOFFLINEBSECASH logs 2455. Other values are
                // exported without an entry.
                if (mMappingParamSC.COPTION == "ONLINEOFFLINE")
                {
                    new dalLDClassLibrary(mCurrUser).OptionHistory("LICENSE", "CLIENT_CODE_ONBOARDING-NowPrideren-EXCHANGEMASTER", 1865, "I", "", "", 0, true);
                }
                if (mMappingParamSC.COPTION == "ONLINEOFFLINEBSECASH")
                {
                    new dalLDClassLibrary(mCurrUser).OptionHistory("LICENSE", "CLIENT_CODE_ONBOARDING-NowPrideren-EXCHANGEMASTER-BSECASH", 2455, "I", "", "", 0, true);
                }
                // The flag is true only when COPTION contains "INFO". Neither ONLINEOFFLINE nor
                // ONLINEOFFLINEBSECASH does, so both pass false. NENTIREDEALER and
                // tnIgnoreprovider follow the date range.
                dsLicDetails = objFT.Invexchangeenabled(mMappingParamSC.CFILEPATH, oLdCommon, mMappingParamSC.NENTIRECLIENT, mMappingParamSC.CSTARTDEALERCODE, mMappingParamSC.NACTIVECLIENT, mMappingParamSC.CFIRMFILTER, out cOutExchangeFile, mMappingParamSC.CVERSIONNUMBER, (mMappingParamSC.COPTION.Contains("INFO") ? true : false), mMappingParamSC.NENTIREDATE, mMappingParamSC.DSTARTDATE, mMappingParamSC.DENDDATE, mMappingParamSC.NENTIREDEALER, mMappingParamSC.tnIgnoreprovider);

                // The export's status text decides whether the call failed.
                cErrorMsg = oLdCommon.gcErrormessage;
                if (ErrorHelper.HasError(cErrorMsg))
                    throw new Exception(cErrorMsg);
                // Zero rows count as failure.
                if (dsLicDetails.Rows.Count <= 0)
                    throw new Exception("No records!!!!");
                return dsLicDetails;
            }
            catch (Exception error)
            {
                throw new Exception(error.Message.ToString());
            }
            finally { DBConnection.Kill(oLdCommon); }
        }

        /// 
        /// Boltonweb Executing Clientexportenabled
        /// 
        public DataTable boltClientexport(ClientDealerMappingParamSC mMappingParamSC, out string cOutEchangeFile, out string tcTrdstatfile)
        {
            //Add Track
            new dalLDClassLibrary(mCurrUser).OptionHistory("LICENSE", "CLIENT_CODE_ONBOARDING-BoltOnWeb-CLIENTCODEMASTER", 2496, "I", mMappingParamSC.cExchange, "", 0, true);
            //Add Track
            DataTable dsLicDetails = new DataTable();
            // This method has no try, catch or finally. The 2496 entry is written first,
            // exceptions reach the caller as thrown, and oLdCommon is not passed to
            // DBConnection.Kill here.
            string cErrorMsg = string.Empty;
            boltonweb.boltfreectcl objFT = new boltonweb.boltfreectcl();
            // Returns two file names through out arguments: cOutEchangeFile in the middle of the
            // list and tcTrdstatfile as the last argument.
            dsLicDetails = objFT.Clientexportenabled(mMappingParamSC.CFILEPATH, oLdCommon, mMappingParamSC.NENTIRECLIENT, mMappingParamSC.CSTARTDEALERCODE, mMappingParamSC.NACTIVECLIENT, mMappingParamSC.CFIRMFILTER, out cOutEchangeFile, mMappingParamSC.CVERSIONNUMBER, mMappingParamSC.NENTIREDATE, mMappingParamSC.DSTARTDATE, mMappingParamSC.DENDDATE, mMappingParamSC.NMODIFIEDDATA, mMappingParamSC.NPRODUCTENABLE, mMappingParamSC.tnIgnoreprovider, out tcTrdstatfile);

            cErrorMsg = oLdCommon.gcErrormessage;
            // A flagged status message is thrown as is, with its full text.
            if (ErrorHelper.HasError(cErrorMsg))
                throw new Exception(cErrorMsg);
            // Zero rows count as failure. Both out file names have been assigned by then.
            if (dsLicDetails.Rows.Count <= 0)
                throw new Exception("No records!!!!");
            return dsLicDetails;
        }

        ///
        /// Executing GetClientexportenabled 
        /// 
        /// Member variables that are passed to the procedure
        /// Source of the csv name
        ///
        public DataTable GetClientexportenabled(ClientDealerMappingParamSC mMappingParamSC, out string cOutEchangeFile, bool vflag)
        {
            DataTable dsLicDetails = new DataTable();
            string cErrorMsg = string.Empty;
            // COPTION is compared with Equals, so a null COPTION throws NullReferenceException
            // before any export runs, and the catch rewraps it.
            try
            {
                //Money Maker
                if (mMappingParamSC.COPTION.Equals("MELNORIOMASTER"))
                {
                    //Add Track
                    new dalLDClassLibrary(mCurrUser).OptionHistory("LICENSE", "CLIENT_CODE_ONBOARDING-MELNORIO-CLIENTCODEMASTER", 2522, "I", mMappingParamSC.cExchange, "", 0, true);
                    //Add Track

                    melnorio.moneyctclexport objFT = new melnorio.moneyctclexport();
                    // MELNORIOMASTER passes NMARKETWATCH and NCODEFILTER. It takes none of the
                    // product, broker, role or branch fields that the nowprideren exports receive.
                    dsLicDetails = objFT.Clientexportenabled(mMappingParamSC.CFILEPATH, oLdCommon, mMappingParamSC.NENTIRECLIENT, mMappingParamSC.CSTARTDEALERCODE, mMappingParamSC.NACTIVECLIENT, mMappingParamSC.CFIRMFILTER, out cOutEchangeFile, mMappingParamSC.CVERSIONNUMBER, mMappingParamSC.NENTIREDATE, mMappingParamSC.DSTARTDATE, mMappingParamSC.DENDDATE, mMappingParamSC.NMODIFIEDDATA, mMappingParamSC.NMARKETWATCH, mMappingParamSC.NCODEFILTER);
                    // Each branch reads the status text right after its own export, and the single
                    // check after the chain tests whichever branch ran.
                    cErrorMsg = oLdCommon.gcErrormessage;
                }
                //Boltonweb
                else if (mMappingParamSC.COPTION.Equals("BOLTONWEB"))
                {
                    brilarix.brilarix objFT = new brilarix.brilarix();
                    // BOLTONWEB is exported by the brilarix class and writes no OptionHistory
                    // entry.
                    dsLicDetails = objFT.Clientexportenabled(mMappingParamSC.CFILEPATH, oLdCommon, mMappingParamSC.NENTIRECLIENT, mMappingParamSC.CSTARTDEALERCODE, mMappingParamSC.NACTIVECLIENT, mMappingParamSC.CFIRMFILTER, out cOutEchangeFile, mMappingParamSC.CVERSIONNUMBER, mMappingParamSC.NENTIREDATE, mMappingParamSC.DSTARTDATE, mMappingParamSC.DENDDATE, mMappingParamSC.NMODIFIEDDATA, mMappingParamSC.NMARKETWATCH, mMappingParamSC.NCODEFILTER);
                    // The brilarix export receives the same argument list as the melnorio call
                    // above.
                    cErrorMsg = oLdCommon.gcErrormessage;
                }
                else if (mMappingParamSC.COPTION.Equals("NOWONLINEOFFLINE"))
                {
                    //Add Track
                    new dalLDClassLibrary(mCurrUser).OptionHistory("LICENSE", "CLIENT_CODE_ONBOARDING-NOWPrideren-ONLINEOFFLINE", 2546, "I", mMappingParamSC.cExchange, "", 0, true);
                    //Add Track

                    nowprideren.now_prideren_ctclexport objFT = new nowprideren.now_prideren_ctclexport();
                    // OnlineOffline gets a fixed true after CVERSIONNUMBER. It takes the same
                    // product, broker, role, branch and market-watch fields as the catch-all
                    // export below, but not its frequency, sequence or reset fields.
                    dsLicDetails = objFT.OnlineOffline(mMappingParamSC.CFILEPATH, oLdCommon, mMappingParamSC.NENTIRECLIENT, mMappingParamSC.CSTARTDEALERCODE, mMappingParamSC.NACTIVECLIENT, mMappingParamSC.CFIRMFILTER, out cOutEchangeFile, mMappingParamSC.CVERSIONNUMBER, true, mMappingParamSC.NENTIREDATE, mMappingParamSC.DSTARTDATE, mMappingParamSC.DENDDATE, mMappingParamSC.NMODIFIEDDATA, mMappingParamSC.NPRODUCTENABLE, mMappingParamSC.NBROKERID, mMappingParamSC.NROLENAME, mMappingParamSC.NROLETYPE, mMappingParamSC.NBRANCHID, mMappingParamSC.NDECIMALPREF, mMappingParamSC.NUSERDEFINED7, mMappingParamSC.isInvestClient, mMappingParamSC.ISBranchID, mMappingParamSC.NMARKETWATCH, mMappingParamSC.NCODEFILTER, mMappingParamSC.tnIgnoreprovider);
                    cErrorMsg = oLdCommon.gcErrormessage;
                }
                else
                {
                    //Add Track
                    if (mMappingParamSC.COPTION.Equals("BRILARIXMASTER"))
                        new dalLDClassLibrary(mCurrUser).OptionHistory("LICENSE", "CLIENT_CODE_ONBOARDING-BrilaRix-CLIENTCODEMASTER", 1591, "I", "", "", 0, true);

                    // The four ifs in this branch log different entries for BRILARIXMASTER,
                    // BSEMASTER, CLIENTEXCHANGEENABLED and ONLINEOFFLINE. Any other value reaching
                    // this else runs the export with no entry.
                    if (mMappingParamSC.COPTION.Equals("BSEMASTER"))
                        new dalLDClassLibrary(mCurrUser).OptionHistory("LICENSE", "CLIENT_CODE_ONBOARDING-BrilaRix-BSEMASTER", 1601, "I", "", "", 0, true);

                    if (mMappingParamSC.COPTION.Equals("CLIENTEXCHANGEENABLED"))
                        new dalLDClassLibrary(mCurrUser).OptionHistory("LICENSE", "CLIENT_CODE_ONBOARDING-BrilaRix-CLIENTEXCHANGEENABLED", 2445, "I", "", "", 0, true);

                    if (mMappingParamSC.COPTION.Equals("ONLINEOFFLINE"))
                        new dalLDClassLibrary(mCurrUser).OptionHistory("LICENSE", "CLIENT_CODE_ONBOARDING-BrilaRix-ONLINEOFFLINE", 2449, "I", "", "", 0, true);

                    nowprideren.now_prideren_ctclexport objFT = new nowprideren.now_prideren_ctclexport();

                    // The flag after CVERSIONNUMBER is true only for BRILARIXMASTER and BSEMASTER,
                    // so CLIENTEXCHANGEENABLED, ONLINEOFFLINE and unknown values pass false. This
                    // call alone passes cFrequency, nSequence, NUSERDEFINED8, tnInludeNRI,
                    // tnAutotranpswreset, tnResetansflag and tcEventforsmsandemail.
                    dsLicDetails = objFT.Clientexportenabled(mMappingParamSC.CFILEPATH, oLdCommon, mMappingParamSC.NENTIRECLIENT, mMappingParamSC.CSTARTDEALERCODE, mMappingParamSC.NACTIVECLIENT, mMappingParamSC.CFIRMFILTER, out cOutEchangeFile, mMappingParamSC.CVERSIONNUMBER,
                                (mMappingParamSC.COPTION == "BRILARIXMASTER" || mMappingParamSC.COPTION == "BSEMASTER") ? true : false, mMappingParamSC.NENTIREDATE, mMappingParamSC.DSTARTDATE, mMappingParamSC.DENDDATE, mMappingParamSC.NMODIFIEDDATA, mMappingParamSC.NPRODUCTENABLE, mMappingParamSC.NBROKERID, mMappingParamSC.NROLENAME, mMappingParamSC.NROLETYPE, mMappingParamSC.NBRANCHID, mMappingParamSC.NDECIMALPREF, mMappingParamSC.NUSERDEFINED7,
                                mMappingParamSC.isInvestClient, mMappingParamSC.ISBranchID, mMappingParamSC.NMARKETWATCH, mMappingParamSC.NCODEFILTER, mMappingParamSC.tnIgnoreprovider, mMappingParamSC.cFrequency, mMappingParamSC.nSequence, mMappingParamSC.NUSERDEFINED8, mMappingParamSC.tnInludeNRI, mMappingParamSC.tnAutotranpswreset, mMappingParamSC.tnResetansflag,mMappingParamSC.tcEventforsmsandemail);
                    cErrorMsg = oLdCommon.gcErrormessage;
                }

                // cErrorMsg is assigned in every branch, so this test sees the status of the
                // export that just ran.
                if (ErrorHelper.HasError(cErrorMsg))
                    throw new Exception(cErrorMsg);
                // Rows.Count is read without a null test, so each branch's export has to return a
                // table.
                if (dsLicDetails.Rows.Count <= 0)
                    throw new Exception("No records!!!!");
                return dsLicDetails;
            }
            catch (Exception error)
            {
                // The message is kept whole, and the exception is rewrapped as a plain Exception.
                throw new Exception(error.Message.ToString());
            }
            finally { DBConnection.Kill(oLdCommon); }
        }

        #region Code Perfomed in STOREDPROCEDURES
        ///
        /// Executing Asan Client export option
        /// 
        public string opAsianClient(ClientDealerMappingParamSC mMappingParamSC, GetDirPath tcOutputlocation)
        {
            // Holds the status text that is returned on every path inside the try.
            string result = string.Empty;
            // Fixed at 1 and sent as @nProcessId to each procedure that takes one. The MASTER,
            // SCRIPMASTER and DPONBOARDING procedures take none.
            int pnProcessidid = 1;
            // Local download folder. Each case appends its file name to it as the fourth argument
            // of Serverfiledownload: a FileName1 of "a.csv" becomes outputpath + "a.csv".
            string outputpath = bllBase.getDownloadPath();
            // Holds the name of the stored procedure that the matched case runs.
            string multiuser = string.Empty;
            // Obtained before the try, so an exception from GetDatabase propagates to the caller
            // instead of coming back as a returned message.
            db = DBHelper.GetDatabase(mCurrUser);
            try
            {

                // A COPTION that matches no case runs no procedure and falls through to the
                // success text below.
                switch (mMappingParamSC.COPTION)
                {
                    case "CLIENT":
                    case "ASANCLIENT":
                        #region Asian Client
                        // CLIENT and ASANCLIENT share one body and differ only in their 1279 and
                        // 2003 entries and the procedure name.
                        if (mMappingParamSC.COPTION == "CLIENT")
                        {
                            new dalLDClassLibrary(mCurrUser).OptionHistory("LICENSE", "CLIENT_CODE_ONBOARDING", 1279, "I", mMappingParamSC.cExchange, "", 0, true);
                            multiuser = "dbo.opasianclientexport";
                        }

                        if (mMappingParamSC.COPTION == "ASANCLIENT")
                        {
                            new dalLDClassLibrary(mCurrUser).OptionHistory("LICENSE", "CLIENT_CODE_ONBOARDING-ASIANARROWSD", 2003, "I", mMappingParamSC.cExchange, "", 0, true);
                            multiuser = "dbo.opasianclientexport_sd";
                        }
                        // The procedure parameter names do not mirror the field names. For
                        // example, @ncount receives nIncludeMarginAc and @cCriteria receives
                        // cMainFilter, so check both sides when changing one.
                        dbCmd = db.GetStoredProcCommand(multiuser);
                        db.AddInParameter(dbCmd, "@cCompanyid", DbType.String, mCurrUser.FirmNumber);
                        db.AddInParameter(dbCmd, "@cFinyear", DbType.String, mCurrUser.FinancialYear);
                        // The procedure gets the GetDirPath location and the file name. The
                        // download below then pulls the same file name into outputpath.
                        db.AddInParameter(dbCmd, "@cLocation", DbType.String, tcOutputlocation.DirPath);
                        db.AddInParameter(dbCmd, "@cFilename", DbType.String, mMappingParamSC.FileName1);
                        db.AddInParameter(dbCmd, "@cMClientCode", DbType.String, mMappingParamSC.CCLIENTCODE);
                        db.AddInParameter(dbCmd, "@nFirm", DbType.Int32, mMappingParamSC.NENTIREFIRM);
                        db.AddInParameter(dbCmd, "@nClearbal", DbType.Int32, mMappingParamSC.nExportClearBalance);
                        db.AddInParameter(dbCmd, "@cVnumber", DbType.String, mMappingParamSC.CVERSIONNUMBER);
                        db.AddInParameter(dbCmd, "@cCriteria", DbType.String, mMappingParamSC.cMainFilter);
                        db.AddInParameter(dbCmd, "@nProcessId", DbType.Int32, pnProcessidid);
                        db.AddInParameter(dbCmd, "@cProduct", DbType.String, mMappingParamSC.cProductClassification);
                        db.AddInParameter(dbCmd, "@ncount", DbType.Int32, mMappingParamSC.nIncludeMarginAc);
                        db.AddInParameter(dbCmd, "@cExportsegment", DbType.String, mMappingParamSC.cSegment);
                        // The procedure has to write the file before the download call below, so
                        // it runs first.
                        db.ExecuteNonQuery(dbCmd);

                        // Serverfiledownload reports through oLdCommon, like the export classes,
                        // so its status text is checked right after.
                        ftpservertransfer.WebRequestput.Serverfiledownload("", mMappingParamSC.FileName1, "", outputpath + mMappingParamSC.FileName1, oLdCommon);
                        result = oLdCommon.gcErrormessage;
                        if (ErrorHelper.HasError(result))
                        {
                            throw new Exception(result);
                        }
                        #endregion
                        break;

                    case "INTELLECTCLIENT":

                        #region INTELLECT CLIENT
                        //Add Track
                        if (mMappingParamSC.COPTION == "INTELLECTCLIENT")
                            new dalLDClassLibrary(mCurrUser).OptionHistory("LICENSE", "CLIENT_CODE_ONBOARDING-INTELLECTCLIENT", 1277, "I", mMappingParamSC.cExchange, "", 0, true);
                        //Add Track
                        multiuser = "dbo.opIntellectclientexport";
                        // The client procedure runs and its FileName1 download is checked before
                        // the bank procedure starts. A flagged client download therefore stops the
                        // bank export.
                        dbCmd = db.GetStoredProcCommand(multiuser);
                        db.AddInParameter(dbCmd, "@cCompanyid", DbType.String, mCurrUser.FirmNumber);
                        db.AddInParameter(dbCmd, "@cFinyear", DbType.String, mCurrUser.FinancialYear);
                        db.AddInParameter(dbCmd, "@cLocation", DbType.String, tcOutputlocation.DirPath);
                        db.AddInParameter(dbCmd, "@cVnumber", DbType.String, mMappingParamSC.CVERSIONNUMBER);
                        db.AddInParameter(dbCmd, "@cFilename", DbType.String, mMappingParamSC.FileName1);
                        // @cClientstatusselection, @cCurrentstatus and @cBankprefix are sent as
                        // Int32 from nClientCategory, nClientProfile and nClientPrefix.
                        db.AddInParameter(dbCmd, "@cClientstatusselection", DbType.Int32, mMappingParamSC.nClientCategory);
                        db.AddInParameter(dbCmd, "@cCurrentstatus", DbType.Int32, mMappingParamSC.nClientProfile);
                        db.AddInParameter(dbCmd, "@cBankprefix", DbType.Int32, mMappingParamSC.nClientPrefix);
                        db.AddInParameter(dbCmd, "@nEntireDate", DbType.Int32, mMappingParamSC.NENTIREDATE);
                        db.AddInParameter(dbCmd, "@cStartdate", DbType.Date, mMappingParamSC.DSTARTDATE);
                        db.AddInParameter(dbCmd, "@cEnddate", DbType.Date, mMappingParamSC.DENDDATE);
                        db.AddInParameter(dbCmd, "@nProcessId", DbType.Int32, pnProcessidid);
                        db.AddInParameter(dbCmd, "@nModified", DbType.Int32, mMappingParamSC.NMODIFIEDDATA);
                        int resultClient = db.ExecuteNonQuery(dbCmd);
                        ftpservertransfer.WebRequestput.Serverfiledownload("", mMappingParamSC.FileName1, "", outputpath + mMappingParamSC.FileName1, oLdCommon);
                        result = oLdCommon.gcErrormessage;
                        if (ErrorHelper.HasError(result))
                        {
                            throw new Exception(result);
                        }

                        // The bank export writes FileName2, and dbCmd now points at this second
                        // command.
                        string multiuserbank = "dbo.opIntellectbankexport";
                        dbCmd = db.GetStoredProcCommand(multiuserbank);
                        db.AddInParameter(dbCmd, "@cCompanyid", DbType.String, mCurrUser.FirmNumber);
                        db.AddInParameter(dbCmd, "@cFinyear", DbType.String, mCurrUser.FinancialYear);
                        db.AddInParameter(dbCmd, "@cLocation", DbType.String, tcOutputlocation.DirPath);
                        db.AddInParameter(dbCmd, "@cVnumber", DbType.String, mMappingParamSC.CVERSIONNUMBER);
                        db.AddInParameter(dbCmd, "@cFilename", DbType.String, mMappingParamSC.FileName2);
                        db.AddInParameter(dbCmd, "@nProcessId", DbType.Int32, pnProcessidid);
                        db.AddInParameter(dbCmd, "@nEntireDate", DbType.Int32, mMappingParamSC.NENTIREDATE);
                        db.AddInParameter(dbCmd, "@cStartdate", DbType.Date, mMappingParamSC.DSTARTDATE);
                        db.AddInParameter(dbCmd, "@cEnddate", DbType.Date, mMappingParamSC.DENDDATE);
                        db.AddInParameter(dbCmd, "@nModified", DbType.Int32, mMappingParamSC.NMODIFIEDDATA);
                        int resultBank = db.ExecuteNonQuery(dbCmd);
                        ftpservertransfer.WebRequestput.Serverfiledownload("", mMappingParamSC.FileName2, "", outputpath + mMappingParamSC.FileName2, oLdCommon);


                        // Only the second download's status is checked here; the first was checked
                        // before the bank procedure ran.
                        result = oLdCommon.gcErrormessage;
                        if (ErrorHelper.HasError(result))
                        {
                            throw new Exception(result);
                        }

                        #endregion
                        break;

                    case "MASTER":
                        #region Master
                        if (mMappingParamSC.COPTION == "MASTER")
                            new dalLDClassLibrary(mCurrUser).OptionHistory("LICENSE", "CLIENT_CODE_ONBOARDING", 1423, "I", mMappingParamSC.cExchange, "", 0, true);

                        // The master procedure takes only the company, financial year, location,
                        // file name and dTransactionDate as @dFromDate.
                        multiuser = "dbo.opmastertablecreation";
                        dbCmd = db.GetStoredProcCommand(multiuser);
                        db.AddInParameter(dbCmd, "@cCompanyid", DbType.String, mCurrUser.FirmNumber);
                        db.AddInParameter(dbCmd, "@cFinyear", DbType.String, mCurrUser.FinancialYear);
                        db.AddInParameter(dbCmd, "@cLocation", DbType.String, tcOutputlocation.DirPath);
                        db.AddInParameter(dbCmd, "@cFilename", DbType.String, mMappingParamSC.FileName1);
                        db.AddInParameter(dbCmd, "@dFromDate", DbType.Date, mMappingParamSC.dTransactionDate);
                        int resultMaster = db.ExecuteNonQuery(dbCmd);
                        ftpservertransfer.WebRequestput.Serverfiledownload("", mMappingParamSC.FileName1, "", outputpath + mMappingParamSC.FileName1, oLdCommon);
                        result = oLdCommon.gcErrormessage;
                        if (ErrorHelper.HasError(result))
                        {
                            throw new Exception(result);
                        }
                        #endregion
                        break;
                    case "BRK":
                        #region Broker
                        if (mMappingParamSC.COPTION == "BRK")
                            new dalLDClassLibrary(mCurrUser).OptionHistory("LICENSE", "CLIENT_CODE_ONBOARDING", 1475, "I", mMappingParamSC.cExchange, "", 0, true);

                        multiuser = "dbo.opbrokertblcreation";
                        dbCmd = db.GetStoredProcCommand(multiuser);
                        db.AddInParameter(dbCmd, "@cCompanyid", DbType.String, mCurrUser.FirmNumber);
                        db.AddInParameter(dbCmd, "@cFinyear", DbType.String, mCurrUser.FinancialYear);
                        db.AddInParameter(dbCmd, "@cLocation", DbType.String, tcOutputlocation.DirPath);
                        db.AddInParameter(dbCmd, "@cVnumber", DbType.String, mMappingParamSC.CVERSIONNUMBER);
                        db.AddInParameter(dbCmd, "@cFilename", DbType.String, mMappingParamSC.FileName1);
                        // @cClientcustodianid receives nClientCustId here, while the EXCHANGE_INT
                        // case passes 0 for the same name.
                        db.AddInParameter(dbCmd, "@cClientcustodianid", DbType.Int32, mMappingParamSC.nClientCustId);
                        db.AddInParameter(dbCmd, "@nEntireDate", DbType.Int32, mMappingParamSC.NENTIREDATE);
                        db.AddInParameter(dbCmd, "@cStartdate", DbType.Date, mMappingParamSC.DSTARTDATE);
                        db.AddInParameter(dbCmd, "@cEnddate", DbType.Date, mMappingParamSC.DENDDATE);
                        db.AddInParameter(dbCmd, "@nProcessId", DbType.Int32, pnProcessidid);
                        db.AddInParameter(dbCmd, "@nModified", DbType.Int32, mMappingParamSC.NMODIFIEDDATA);
                        int resultBroker = db.ExecuteNonQuery(dbCmd);
                        ftpservertransfer.WebRequestput.Serverfiledownload("", mMappingParamSC.FileName1, "", outputpath + mMappingParamSC.FileName1, oLdCommon);
                        result = oLdCommon.gcErrormessage;
                        if (ErrorHelper.HasError(result))
                        {
                            throw new Exception(result);
                        }
                        #endregion
                        break;
                    case "EXCHANGE_INT":
                        #region Exchange
                        if (mMappingParamSC.COPTION == "EXCHANGE_INT")
                            new dalLDClassLibrary(mCurrUser).OptionHistory("LICENSE", "CLIENT_CODE_ONBOARDING-CLIENTEXCHANGEMASTER", 1537, "I", mMappingParamSC.cExchange, "", 0, true);

                        // The version number and custodian id are fixed to an empty string and 0.
                        // NENTIREDEALER goes to @dExchentiredate and NACTIVECLIENT goes to
                        // @cEntiredealereclusion.
                        multiuser = "dbo.opExchangetblcreation";
                        dbCmd = db.GetStoredProcCommand(multiuser);
                        db.AddInParameter(dbCmd, "@cCompanyid", DbType.String, mCurrUser.FirmNumber);
                        db.AddInParameter(dbCmd, "@cFinyear", DbType.String, mCurrUser.FinancialYear);
                        db.AddInParameter(dbCmd, "@cLocation", DbType.String, tcOutputlocation.DirPath);
                        db.AddInParameter(dbCmd, "@cVnumber", DbType.String, string.Empty);
                        db.AddInParameter(dbCmd, "@cFilename", DbType.String, mMappingParamSC.FileName1);
                        db.AddInParameter(dbCmd, "@cClientcustodianid", DbType.Int32, 0);
                        db.AddInParameter(dbCmd, "@nEntireDate", DbType.Int32, mMappingParamSC.NENTIREDATE);
                        db.AddInParameter(dbCmd, "@cStartdate", DbType.Date, mMappingParamSC.DSTARTDATE);
                        db.AddInParameter(dbCmd, "@cEnddate", DbType.Date, mMappingParamSC.DENDDATE);
                        db.AddInParameter(dbCmd, "@nProcessId", DbType.Int32, pnProcessidid);
                        db.AddInParameter(dbCmd, "@dExchentiredate", DbType.Int32, mMappingParamSC.NENTIREDEALER);
                        db.AddInParameter(dbCmd, "@cEntiredealereclusion", DbType.Int32, mMappingParamSC.NACTIVECLIENT);
                        int resultExchange = db.ExecuteNonQuery(dbCmd);
                        ftpservertransfer.WebRequestput.Serverfiledownload("", mMappingParamSC.FileName1, "", outputpath + mMappingParamSC.FileName1, oLdCommon);
                        result = oLdCommon.gcErrormessage;
                        if (ErrorHelper.HasError(result))
                        {
                            throw new Exception(result);
                        }
                        #endregion
                        break;
                    case "BRANCH_INT":
                        #region Intellect Branch
                        // BRANCH_INT logs 1579 without a COPTION test, and its procedure takes no
                        // financial year or date range.
                        new dalLDClassLibrary(mCurrUser).OptionHistory("LICENSE", "CLIENT_CODE_ONBOARDING-INTELLECTBRANCH", 1579, "I", mMappingParamSC.cExchange, "", 0, true);

                        multiuser = "dbo.opINTELLECTbranchtblcreation";
                        dbCmd = db.GetStoredProcCommand(multiuser);
                        db.AddInParameter(dbCmd, "@cCompanyid", DbType.String, mCurrUser.FirmNumber);
                        db.AddInParameter(dbCmd, "@cLocation", DbType.String, tcOutputlocation.DirPath);
                        db.AddInParameter(dbCmd, "@cFilename", DbType.String, mMappingParamSC.FileName1);
                        db.AddInParameter(dbCmd, "@cVnumber", DbType.String, string.Empty);
                        db.AddInParameter(dbCmd, "@nProcessId", DbType.Int32, pnProcessidid);
                        int resultBranch = db.ExecuteNonQuery(dbCmd);
                        ftpservertransfer.WebRequestput.Serverfiledownload("", mMappingParamSC.FileName1, "", outputpath + mMappingParamSC.FileName1, oLdCommon);
                        result = oLdCommon.gcErrormessage;
                        if (ErrorHelper.HasError(result))
                        {
                            throw new Exception(result);
                        }
                        #endregion
                        break;
                    case "BRK_INT":
                        #region Intellect Broker
                        if (mMappingParamSC.COPTION == "BRK_INT")
                            new dalLDClassLibrary(mCurrUser).OptionHistory("LICENSE", "CLIENT_CODE_ONBOARDING-CLIENTEXCHANGEMASTER", 1771, "I", mMappingParamSC.cExchange, "", 0, true);

                        // Like EXCHANGE_INT, this procedure gets an empty version number and the
                        // NENTIREDATE date range, but no custodian id.
                        multiuser = "dbo.opINTELLECTbrokertblcreation";
                        dbCmd = db.GetStoredProcCommand(multiuser);
                        db.AddInParameter(dbCmd, "@cCompanyid", DbType.String, mCurrUser.FirmNumber);
                        db.AddInParameter(dbCmd, "@cFinyear", DbType.String, mCurrUser.FinancialYear);
                        db.AddInParameter(dbCmd, "@cLocation", DbType.String, tcOutputlocation.DirPath);
                        db.AddInParameter(dbCmd, "@cVnumber", DbType.String, string.Empty);
                        db.AddInParameter(dbCmd, "@cFilename", DbType.String, mMappingParamSC.FileName1);
                        db.AddInParameter(dbCmd, "@nProcessId", DbType.Int32, pnProcessidid);
                        db.AddInParameter(dbCmd, "@nEntireDate", DbType.Int32, mMappingParamSC.NENTIREDATE);
                        db.AddInParameter(dbCmd, "@cStartdate", DbType.Date, mMappingParamSC.DSTARTDATE);
                        db.AddInParameter(dbCmd, "@cEnddate", DbType.Date, mMappingParamSC.DENDDATE);
                        int resultBrokerInt = db.ExecuteNonQuery(dbCmd);
                        ftpservertransfer.WebRequestput.Serverfiledownload("", mMappingParamSC.FileName1, "", outputpath + mMappingParamSC.FileName1, oLdCommon);
                        result = oLdCommon.gcErrormessage;
                        if (ErrorHelper.HasError(result))
                        {
                            throw new Exception(result);
                        }
                        #endregion
                        break;
                    case "SCRIPMASTER":
                        #region Scrip Master
                        new dalLDClassLibrary(mCurrUser).OptionHistory("LICENSE", "CLIENT_CODE_ONBOARDING-SCRIPMASTER", 1684, "I", mMappingParamSC.cExchange, "", 0, true);

                        // SCRIPMASTER sends cExchange to the procedure as well as to the log
                        // entry.
                        multiuser = "dbo.opscripmasterexport";
                        dbCmd = db.GetStoredProcCommand(multiuser);
                        db.AddInParameter(dbCmd, "@cCompanyid", DbType.String, mCurrUser.FirmNumber);
                        db.AddInParameter(dbCmd, "@cFinyear", DbType.String, mCurrUser.FinancialYear);
                        db.AddInParameter(dbCmd, "@cLocation", DbType.String, tcOutputlocation.DirPath);
                        db.AddInParameter(dbCmd, "@cFilename", DbType.String, mMappingParamSC.FileName1);
                        db.AddInParameter(dbCmd, "@cVnumber", DbType.String, mMappingParamSC.CVERSIONNUMBER);
                        db.AddInParameter(dbCmd, "@cExchange", DbType.String, mMappingParamSC.cExchange);
                        db.ExecuteNonQuery(dbCmd);
                        ftpservertransfer.WebRequestput.Serverfiledownload("", mMappingParamSC.FileName1, "", outputpath + mMappingParamSC.FileName1, oLdCommon);
                        result = oLdCommon.gcErrormessage;
                        if (ErrorHelper.HasError(result))
                        {
                            throw new Exception(result);
                        }
                        #endregion
                        break;
                    case "DPONBOARDING":
                        #region Intellect DPONBOARDING
                        if (mMappingParamSC.COPTION == "DPONBOARDING")
                            new dalLDClassLibrary(mCurrUser).OptionHistory("LICENSE", "CLIENT_CODE_ONBOARDING-DPONBOARDING", 1697, "I", mMappingParamSC.cExchange, "", 0, true);

                        // DPONBOARDING passes cBranchCode and neither a version number nor a
                        // process id.
                        multiuser = "dbo.opDPONBOARDINGexport";
                        dbCmd = db.GetStoredProcCommand(multiuser);
                        db.AddInParameter(dbCmd, "@cCompanyid", DbType.String, mCurrUser.FirmNumber);
                        db.AddInParameter(dbCmd, "@cFinyear", DbType.String, mCurrUser.FinancialYear);
                        db.AddInParameter(dbCmd, "@cFilename", DbType.String, mMappingParamSC.FileName1);
                        db.AddInParameter(dbCmd, "@cBranchcode", DbType.String, mMappingParamSC.cBranchCode);
                        db.AddInParameter(dbCmd, "@cLocation", DbType.String, tcOutputlocation.DirPath);
                        int appstatus = db.ExecuteNonQuery(dbCmd);
                        ftpservertransfer.WebRequestput.Serverfiledownload("", mMappingParamSC.FileName1, "", outputpath + mMappingParamSC.FileName1, oLdCommon);
                        result = oLdCommon.gcErrormessage;
                        if (ErrorHelper.HasError(result))
                        {
                            throw new Exception(result);
                        }
                        #endregion
                        break;
                }
                // Reached after any case that did not throw, or after no case at all. It replaces
                // the status text read from oLdCommon with the fixed success message.
                result = "Source file has been Downloaded Successfully!!!";
                return result;
            }
            catch (Exception error)
            {
                // Errors come back as text instead of being thrown, so callers have to compare the
                // returned string with the success text to tell the outcomes apart.
                return error.Message;
            }
            finally { DBHelper.Kill(dbCmd, db); }
        }
        #endregion

        ///
        /// Executing GetOmnyDealerinformation
        /// 
        /// Member variables that are passed to the procedure
        /// Source of the csv name
        ///
        public DataTable GetOmnyDealerinformation(ClientDealerMappingParamSC mMappingParamSC, out string cOutDealerFile)
        {
            DataTable dsLicDetails = new DataTable();
            // option, productstring and optSelected hold the OptionHistory arguments, so each
            // branch logs its own product string and number.
            string option = string.Empty;
            string productstring = string.Empty;
            int optSelected = 0;
            try
            {
                string cErrorMsg = string.Empty;
                // Any COPTION containing "INFO" is logged as 1598 and exported by Dealerinfo.
                // Every other value is logged as 2547 and exported by NowPriderendealerinfo.
                if (mMappingParamSC.COPTION.Contains("INFO"))
                {
                    option = "LICENSE";
                    productstring = "CLIENT_CODE_ONBOARDING-NowPrideren-DEALERIMFORMATION";
                    optSelected = 1598;
                    new dalLDClassLibrary(mCurrUser).OptionHistory(option, productstring, optSelected, "I", "", "", 0, true);
                    nowprideren.now_prideren_ctclexport objFT = new nowprideren.now_prideren_ctclexport();
                    // The flag argument here is always true, since this branch runs only when
                    // COPTION contains "INFO". NIGNOREFIRM follows it.
                    dsLicDetails = objFT.Dealerinfo(oLdCommon, mMappingParamSC.CFILEPATH, mMappingParamSC.NENTIREDEALERCODE, mMappingParamSC.CFROMDEALERCODE, mMappingParamSC.CTODEALERCODE, mMappingParamSC.CVERSIONNUMBER, (mMappingParamSC.COPTION.Contains("INFO") ? true : false), mMappingParamSC.NIGNOREFIRM, out cOutDealerFile);
                }
                else
                {
                    option = "LICENSE";
                    productstring = "CLIENT_CODE_ONBOARDING-NowPrideren-DEALERBALANCE";
                    optSelected = 2547;
                    new dalLDClassLibrary(mCurrUser).OptionHistory(option, productstring, optSelected, "I", "", "", 0, true);
                    nowprideren.now_prideren_ctclexport objFT = new nowprideren.now_prideren_ctclexport();
                    // The same flag test is always false here. tnIgnoreprovider goes through
                    // Convert.ToInt16 for this export only.
                    dsLicDetails = objFT.NowPriderendealerinfo(oLdCommon, mMappingParamSC.CFILEPATH, mMappingParamSC.CVERSIONNUMBER, mMappingParamSC.NENTIREFIRM, mMappingParamSC.CFIRMFILTER, out cOutDealerFile, (mMappingParamSC.COPTION.Contains("INFO") ? true : false), Convert.ToInt16(mMappingParamSC.tnIgnoreprovider));
                }

                // Either export reports through the shared instance, so one check covers both
                // branches.
                cErrorMsg = oLdCommon.gcErrormessage;
                if (ErrorHelper.HasError(cErrorMsg))
                    throw new Exception(cErrorMsg);
                // Zero rows count as failure, whichever export ran.
                if (dsLicDetails.Rows.Count <= 0)
                    throw new Exception("No records!!!!");
                return dsLicDetails;
            }
            catch (Exception error)
            {
                // The message is kept whole and rewrapped as a plain Exception.
                throw new Exception(error.Message.ToString());
            }
            finally { DBConnection.Kill(oLdCommon); }
        }
        /// <summary>
        /// Executing getBTSTDetails 
        /// </summary>
        public DataTable getBTSTDetails(ClientDealerMappingParamSC mMappingParamSC, out DataTable loBTSTDtls)
        {
            DataTable dt = new DataTable();
            try
            {
                //Add Track
                new dalLDClassLibrary(mCurrUser).OptionHistory("LICENSE", "CLIENT_CODE_ONBOARDING-ASAN-NOWPRIDEREN-BTSTPOSITION", 1408, "I", mMappingParamSC.cExchange, "", 0, true);
                //Add Track
                Prisavex.Dravano objFT = new Prisavex.Dravano();

                // BTSTPOS and NOWPRIDERENRISK both take the risk-limit export below. Every other
                // COPTION, including an empty one, takes Asianbtstposition. Option 1408 has
                // already been logged either way, so the risk-limit branch records 2730 as a
                // second entry.
                if (mMappingParamSC.COPTION != "BTSTPOS" && mMappingParamSC.COPTION != "NOWPRIDERENRISK")
                {
                    // Asianbtstposition writes to bllBase.getDownloadPath and fills loBTSTDtls. It
                    // takes the settlement and holiday flags and tcExportDataFor, but none of the
                    // date, broker or version fields.
                    dt = objFT.Asianbtstposition(mMappingParamSC.tnAngleSelection, mMappingParamSC.CSTARTDEALERCODE, mMappingParamSC.tcCashsettlementfilter, mMappingParamSC.tnTplus1Basis, mMappingParamSC.tnClearingHoliday, mMappingParamSC.tnIgnoreTodayBuy, oLdCommon, bllBase.getDownloadPath(), out loBTSTDtls, mMappingParamSC.tcExportDataFor);
                }
                else
                {
                    //Add Track
                    new dalLDClassLibrary(mCurrUser).OptionHistory("LICENSE", "CLIENT_CODE_ONBOARDING-ASAN-NOWPRIDEREN-RMSLIMITS", 2730, "I", "", "", 0, true);
                    //Add Track

                    nowprideren.now_prideren_ctclexport obt = new nowprideren.now_prideren_ctclexport();
                    // Builds a filter condition as text. DSTARTDATE is formatted with the given
                    // format string and placed in a comparison on BSE_TRADEDATE.T_cFinyear, and
                    // the result becomes NowomneRisklimit's second argument.
                    string FinYear = "(BSE_TRADEDATE.T_cFinyear = '" + mMappingParamSC.DSTARTDATE.ToString("yyyy-##-##") + "')";
                    // The boolean after NUSERDEFINED8 is true only for NOWPRIDERENRISK, so BTSTPOS
                    // runs the same export with false. The "1" and the true after CVERSIONNUMBER
                    // are fixed.
                    dt = obt.NowomneRisklimit(mMappingParamSC.CFILEPATH, FinYear, oLdCommon, mMappingParamSC.NPRODUCTENABLE,
                          mMappingParamSC.NBROKERID, mMappingParamSC.NBRANCHID, mMappingParamSC.NDECIMALPREF, mMappingParamSC.DSTARTDATE,
                          mMappingParamSC.DENDDATE, mMappingParamSC.CVERSIONNUMBER, "1", true, mMappingParamSC.tnIgnoreprovider, mMappingParamSC.NUSERDEFINED8,
                          (mMappingParamSC.COPTION == "NOWPRIDERENRISK" ? true : false), out loBTSTDtls, mMappingParamSC.tnUnrecoamountinadhoc, mMappingParamSC.tnIgnorezeroTransaction, mMappingParamSC.tnCashcomcombined, mMappingParamSC.tnOnlyActiveclients);

                }
                string cErrorMsg = oLdCommon.gcErrormessage;
                // A message beginning with "SUCCESS : Total no. of records downloaded - " is let
                // through even if HasError would flag it. Any other flagged message is thrown.
                if (!cErrorMsg.StartsWith("SUCCESS : Total no. of records downloaded - ") && ErrorHelper.HasError(cErrorMsg))
                    throw new Exception(cErrorMsg);
                // dt is read without a null check, so both exports have to return a table. Zero
                // rows count as failure.
                if (dt.Rows.Count <= 0)
                    throw new Exception("No records!!!!");
                return dt;
            }
            catch (Exception e)
            {
                // The message is kept whole, and the exception is rewrapped as a plain Exception
                // before the finally block releases oLdCommon.
                throw new Exception(e.Message.ToString());
            }
            finally { DBConnection.Kill(oLdCommon); }
        }

    }
}
