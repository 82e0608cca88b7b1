/*
 * Runs position and haircut exports by handing request parameters to vendor components, then turns
 * their results into DataSets. Each public method picks a component from a selector string
 * (OptionName or tcVersioncontrol) and passes lc along with the arguments. After the call it reads
 * lc.gcErrormessage and throws if that text counts as an error. Two of the methods then write an
 * option-history entry before returning. Every method ends in a finally block that passes lc to
 * DBConnection.Kill and disposes the components it created, whether the call returned or threw.
 */
using System;
using System.Linq;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;

using Model;
using Ldcommon;


namespace DAL
{
    public partial class dalFTPositionExport : DalDispose
    {
        /// <summary>
        /// Shared by every method of this partial class and overwritten on each check, so it only
        /// ever holds the error text read by the most recent check.
        /// </summary>
        private string _ErrorMsg;

        /// <summary>
        /// Has no catch block, so an exception from the component, the error check or the history
        /// write reaches the caller only after the finally block has cleaned up.
        /// </summary>
        public DataSet FtMTFPosition(string OptionName,  string tcFilepath, string tcFilename,  int tnProductclassification,  DateTime tdTransactiondate,  string tcVersioncontrol,
                                            int tnIgnoreprovider,  int tnIpaddress,  int tnVarmargin,  int tnHasindicator,  string tcExchangecode,  string tcBooktypecode,  string tcExchangeoperation,
                                             int tnDealermaster,  int tnDealerfrontcode,   int tnLowestdealer, int tnUsecommonscripmaster ,int tnPartialSquareOff)
        {
            #region Variable Declaration

            // Stays an empty DataSet when OptionName matches neither branch; the method still
            // writes a history entry and returns it.
            DataSet dt = new DataSet();
            Ldcommon.ldclasslibrary vlibs = new Ldcommon.ldclasslibrary();
            Veldevio.clientdetail oCommon = new Veldevio.clientdetail();

            #endregion

            try
            {

                #region Call

                string auditNarration = string.Empty;
                int auditNo=0;

                // OptionName comparisons are exact and case-sensitive, so "ftmtfposition" falls
                // through to neither branch.
                if (OptionName == "FtMTFPosition")
                {                   
                    // tdTransactiondate is passed in two argument positions. For example,
                    // OptionName "FtMTFPosition" ends up with the clientdetail result and audit
                    // number 2706.
                    dt = oCommon.Ftmtfposition(1,tcFilepath,tcFilename,lc, tnProductclassification, tdTransactiondate, tcVersioncontrol,"", vlibs,tnIgnoreprovider,tdTransactiondate,
                        tnIpaddress,tnVarmargin,tnHasindicator,tcExchangecode,tcBooktypecode,tcExchangeoperation,tnDealermaster,tnDealerfrontcode,tnLowestdealer, tnUsecommonscripmaster,tnPartialSquareOff);
                    auditNarration = "FT MTF Position";
                    auditNo = 2706;
                }
                else if (OptionName == "FtFurtherMTFPosition")
                {
                    brilarix.brilarix rupeeServices = new brilarix.brilarix();

                    // This call takes no partial square-off argument, so tnPartialSquareOff
                    // affects only the FtMTFPosition branch.
                    dt = rupeeServices.Brilarixmtfposition(1, tcFilepath, tcFilename, lc, tnProductclassification, tdTransactiondate, tcVersioncontrol, "", vlibs, tnIgnoreprovider, tdTransactiondate,
                        tnIpaddress, tnVarmargin, tnHasindicator, tcExchangecode, tcBooktypecode, tcExchangeoperation, tnDealermaster, tnDealerfrontcode, tnLowestdealer, tnUsecommonscripmaster);
                    auditNarration = "FT Further MTF Position";
                    auditNo = 3006;
                }
                #endregion

                #region Final result

                // Vendor components report failure through lc.gcErrormessage instead of
                // throwing. The check comes before the history entry, so a failed export is never
                // recorded.
                _ErrorMsg = lc.gcErrormessage;
                if (ErrorHelper.HasError(_ErrorMsg))
                    throw new Exception(_ErrorMsg);
                
                 // Runs only after the error check passes, with the narration and number chosen by
                 // the branch. An unmatched OptionName records an empty narration and 0.
                 dalLDClassLibrary dalObj = new dalLDClassLibrary(currUser);
                 dalObj.OptionHistory("doa", auditNarration, auditNo, "F", "", "", 0,true, 1);

                return dt;
                #endregion

            }
            finally
            {
                #region Distroy
                // Runs on both return and throw. lc goes to DBConnection.Kill first, then each
                // component is disposed and its local cleared.
                DBConnection.Kill(lc);
                oCommon.Dispose();
                oCommon = null;
                vlibs.Dispose();
                vlibs = null;
                #endregion
            }
        }

        /// <summary>
        /// Dispatches on OptionName to one of several MTF or haircut exports. Output file names
        /// come back through the out parameters, and the haircut tables come back as named tables
        /// inside the returned DataSet.
        /// </summary>
        public DataSet SEBIMTFPosition(Int32 tnOptionselected, Int32 tnEntireclients, string tcClientcode, string tcFilepath, string tcFilename,
            int tnProductclassification, string tcOptionwriterexposure, string tcExchangecode, DateTime tdTransactiondate, string tcOperation,
            string tcExportdatafor, Int32 tnDealermaster, Int32 tnDealerfrontendcode, Int32 tnDealerexchangeselection, string tcVersioncontrol,
            int tnLowestDealer, int tnIgnoreprovider,string OptionName,out string tcHaircutfile, out string tcCompanyhaircutfile, out string tcMFcompanyhaircutfile,out string tcIsinhaircutfile,bool IsISINHaircut,out string tcSpecialproductfile

            )


        {
            #region Variable Declaration

            DataSet dt = new DataSet();
            DataTable dtHair = new DataTable();
            DataTable dtcp = new DataTable();
            DataTable dtMFcp = new DataTable();
            DataTable dtIsin = new DataTable();

            // Every out value starts empty, so any file name a branch does not fill comes back as
            // an empty string. For example, HAIRCUTISIN fills only tcHaircutfile.
            tcHaircutfile = string.Empty;
            tcCompanyhaircutfile = string.Empty;
            tcMFcompanyhaircutfile = string.Empty;
            tcIsinhaircutfile = string.Empty;
            tcSpecialproductfile = string.Empty;

            // All six components are created up front whichever branch runs, and the finally block
            // disposes every one of them.
            Prisavex.Dravano voAsian = new Prisavex.Dravano();
            nowprideren.now_prideren_ctclexport voNowprideren = new nowprideren.now_prideren_ctclexport();
            Ldcommon.ldclasslibrary vlibs = new Ldcommon.ldclasslibrary();
            Veldevio.clientdetail oFTCommon = new Veldevio.clientdetail();
            Greek.Greek_ctclexport voGreek = new Greek.Greek_ctclexport();
            riskdetails.riskinfo oriskdetails = new riskdetails.riskinfo();

            #endregion

            try
            {

                #region Call

                string auditNarration = string.Empty;
                int auditNo=0;

                if (OptionName == "SEBIMTFPosition")
                {
                    dt = voAsian.Sebimtfposition(1, tcFilepath, tcFilename, lc, tnProductclassification, tdTransactiondate,
                                                tcExchangecode, tcOperation,"", tcVersioncontrol,"",vlibs);

                    if(ErrorHelper.HasError(lc.gcErrormessage))
                        throw new Exception(lc.gcErrormessage);
                    
                    auditNarration = "SEBI MTF Position";
                    auditNo = 2684;

                }
                else if(OptionName == "NowpriderenMTFPosition")
                {
                    bool usedLocate=true;
                    // usedLocate is always true here and in the haircut branch below.
                    dt = voNowprideren.Nowomnemtfposition(1, tcFilepath, tcFilename,lc, tnProductclassification, tdTransactiondate,
                                             tcExchangecode, tcOperation, "", tcVersioncontrol,"",vlibs,usedLocate,tnIgnoreprovider);
                    // Text starting with "Successfully Exported " is exempt from this branch
                    // check, even where ErrorHelper.HasError would otherwise treat it as an error.
                    if (!lc.gcErrormessage.StartsWith("Successfully Exported ") && ErrorHelper.HasError(lc.gcErrormessage))
                        throw new Exception(lc.gcErrormessage);
                    auditNarration = "Now Prideren MTF Position";
                    auditNo = 2690;
                }
                else if (OptionName == "HAIRCUTISIN")
                {
                    // The table is added even when it has no rows, unlike the row-count-guarded
                    // tables in the NOWPRIDERENHAIRCUTINITIALMARGIN branch.
                    dtHair = voGreek.IsinHaircut(tcFilepath, lc, out tcHaircutfile, tcVersioncontrol, tdTransactiondate);
                
                    if (ErrorHelper.HasError(lc.gcErrormessage))
                        throw new Exception(lc.gcErrormessage);

                    dtHair.TableName = "HairCut";
                    dt.Tables.Add(dtHair);
                    auditNarration = "FTP MTF ISIN HairCut";
                    auditNo = 3066;
                }
                else if (OptionName == "HAIRCUT_CP")
                {
                    // This call fills two out values, tcHaircutfile and tcCompanyhaircutfile, and
                    // its table is added under CompanyHairCut.
                    dtHair = oFTCommon.CompanyMtfHaircut(tcFilepath, lc, tcOperation,  out tcHaircutfile,  tcVersioncontrol, tdTransactiondate, out tcCompanyhaircutfile);

                    if (ErrorHelper.HasError(lc.gcErrormessage))
                        throw new Exception(lc.gcErrormessage);

                    dtHair.TableName = "CompanyHairCut";
                    dt.Tables.Add(dtHair);
                    auditNarration = "FTP MTF CompanyHairCut";
                    auditNo = 3068;
                }

                else if (OptionName == "NOWPRIDERENHAIRCUTINITIALMARGIN")
                {
                    bool usedLocate = true;
                    // When false, three exports run in order (haircut, company haircut, company
                    // MTF haircut), and each follows the same pattern: 200002 gives an empty
                    // table, any other error throws, and otherwise the table is kept. When true,
                    // only the ISIN haircut export runs.
                    if(!IsISINHaircut)
                    {

                        dtHair = voNowprideren.Haircut(tcFilepath, lc, tcOperation, out tcHaircutfile, tcVersioncontrol, usedLocate, tdTransactiondate);
                        _ErrorMsg = lc.gcErrormessage;
                        // Error text containing 200002 does not stop the run. This file is skipped
                        // with an empty table, and the connection on lc is reopened so the next
                        // export can still run.
                        if (_ErrorMsg.Contains("200002"))
                        {
                            dtHair = new DataTable();
                            DBConnection.Initconnection(currUser, lc);
                        }
                        else if (ErrorHelper.HasError(_ErrorMsg))
                            throw new Exception(_ErrorMsg);
                        dtHair.TableName = "HairCut";
                        // Tables with no rows are left out, so the DataSet holds zero to three
                        // tables. For example, haircut 5 rows, company haircut 0 and company MTF 3
                        // gives tables HairCut and CompanyHairCut.
                        if (dtHair != null && dtHair.Rows.Count > 0)
                            dt.Tables.Add(dtHair);
                        // Initconnection runs here whether or not the 200002 path already ran it,
                        // so lc is re-initialised before every later export in this sequence.
                        var d = DBConnection.Initconnection(currUser, lc);


                        dtcp = voNowprideren.CompanyHaircut(tcFilepath, lc, tcOperation, out tcCompanyhaircutfile, tcVersioncontrol, usedLocate, tdTransactiondate);
                        _ErrorMsg = lc.gcErrormessage;
                        if (_ErrorMsg.Contains("200002"))
                        {
                            dtcp = new DataTable();
                            DBConnection.Initconnection(currUser, lc);
                        }
                        else if (ErrorHelper.HasError(_ErrorMsg))
                            throw new Exception(_ErrorMsg);
                        dtcp.TableName = "CompanyHaircut";
                        if (dtcp != null && dtcp.Rows.Count > 0)
                            dt.Tables.Add(dtcp);
                        var e = DBConnection.Initconnection(currUser, lc);
                        // Fills two out values, tcMFcompanyhaircutfile and tcSpecialproductfile,
                        // which stay empty if this call does not set them.
                        dtMFcp = voNowprideren.CompanyMtfHaircut(tcFilepath, lc, tcOperation, out tcMFcompanyhaircutfile, tcVersioncontrol, usedLocate, tdTransactiondate, out tcSpecialproductfile);
                        _ErrorMsg = lc.gcErrormessage;
                        if (_ErrorMsg.Contains("200002"))
                        {
                            dtMFcp = new DataTable();
                            DBConnection.Initconnection(currUser, lc);

                        }
                        else if (ErrorHelper.HasError(_ErrorMsg))
                            throw new Exception(_ErrorMsg);
                        dtMFcp.TableName = "CompanyHairCut";
                        if (dtMFcp != null && dtMFcp.Rows.Count > 0)
                            dt.Tables.Add(dtMFcp);
                    }
                    else
                    {

                        // Only tcIsinhaircutfile is produced on this path; the haircut, company
                        // and special-product file names keep their empty starting values.
                        dtIsin = voNowprideren.IsinHaircut(tcFilepath, lc, out tcIsinhaircutfile, tcVersioncontrol, usedLocate, tdTransactiondate);
                        _ErrorMsg = lc.gcErrormessage;


                        if (_ErrorMsg.Contains("200002"))
                        {
                            dtIsin = new DataTable();
                            DBConnection.Initconnection(currUser, lc);

                        }
                        else if (ErrorHelper.HasError(_ErrorMsg))
                            throw new Exception(_ErrorMsg);
                        dtIsin.TableName = "IsinHaircut";
                        if (dtIsin != null && dtIsin.Rows.Count > 0)
                            dt.Tables.Add(dtIsin);
                    }

                }

                #endregion

                #region Final result

                // This reads the error text left by the last vendor call, which is the only
                // remaining check for the two nowprideren haircut branches.
                _ErrorMsg = lc.gcErrormessage;
                if (ErrorHelper.HasError(_ErrorMsg))
                    throw new Exception(_ErrorMsg);

                // The NOWPRIDERENHAIRCUTINITIALMARGIN branch sets no narration or number, so its
                // history entry gets an empty narration and 0. An unmatched OptionName does the
                // same and returns an empty DataSet.
                dalLDClassLibrary dalObj = new dalLDClassLibrary(currUser);
                // As in FtMTFPosition, this runs only once the final error check has passed, so a
                // thrown export leaves no history entry.
                dalObj.OptionHistory("doa", auditNarration, auditNo, "F", "", "", 0, true, 1);

                return dt;
                #endregion
            }
            catch (Exception e)
            {
                throw e;
            }

            finally
            {
                #region Distroy
                // Runs after the catch block rethrows as well as after a normal return, so every
                // component is disposed on both paths.
                DBConnection.Kill(lc);
                voAsian.Dispose();
                voAsian = null;
                voNowprideren.Dispose();
                voNowprideren = null;
                vlibs.Dispose();
                vlibs = null;
                oFTCommon.Dispose();
                oFTCommon = null;
                voGreek.Dispose();
                voGreek = null;
                oriskdetails.Dispose();
                oriskdetails = null;

                DisposeDataTable(ref dtcp);
                DisposeDataTable(ref dtMFcp);
                DisposeDataTable(ref dtIsin);
                #endregion
            }
        }



        /// <summary>
        /// Sends a derivatives position export to one of two components based on tcVersioncontrol
        /// and returns its DataSet. Unlike the other two methods, it writes no option-history
        /// entry.
        /// </summary>
        public DataSet Ftderivativesposition(Int32 tnOptionselected, Int32 tnEntireclients, string tcClientcode, string tcFilepath, string tcFilename,
                                            int tnProductclassification, string tcOptionwriterexposure, string tcExchangecode, DateTime tdTransactiondate, string tcOperation,
                                            string tcExportdatafor, Int32 tnDealermaster, Int32 tnDealerfrontendcode, Int32 tnDealerexchangeselection, string tcVersioncontrol,
                                            int tnLowestDealer, int tnIgnoreprovider, int tnCommoninternetdealer, int tnGlobalnetaverage, DateTime tdRbirefdate, int tnNsesymbol, int tnBSEStkCode)
        {

            #region Variable Declaration

            DataSet dt = new DataSet();
            Prisavex.Dravano voAsian = new Prisavex.Dravano();
            Veldevio.clientdetail oCommon = new Veldevio.clientdetail();
            Ldcommon.ldclasslibrary vlibs = new Ldcommon.ldclasslibrary();


            #endregion

            try
            {

                #region Call

                // The DORBELOR and ASIAN paths take no dealer, provider, netting, RBI reference
                // date, NSE symbol or BSE code arguments, so those parameters affect only the FT
                // path.
                if (tcVersioncontrol == "DORBELOR" || tcVersioncontrol =="ASIAN")
                {
                    // The comparison is exact, so "Asian" or "dorbelor" does not match and goes to
                    // the clientdetail path instead.
                    dt = voAsian.Asianderivativesposition(tnOptionselected, tnEntireclients, tcClientcode, tcFilepath, tcFilename,
                                                            lc, tnProductclassification, tcOptionwriterexposure, tcExchangecode, tdTransactiondate, tcOperation,
                                                            tcExportdatafor, tcVersioncontrol,"",vlibs);
                }
                else
                {
                    // Every other tcVersioncontrol value ends up here, including null, because
                    // string == returns false when compared with null.
                    dt = oCommon.Ftderivativesposition(tnOptionselected, tnEntireclients, tcClientcode, tcFilepath, tcFilename,
                        lc, tnProductclassification, tcOptionwriterexposure, tcExchangecode, tdTransactiondate, tcOperation,
                        tcExportdatafor, tnDealermaster, tnDealerfrontendcode, tnDealerexchangeselection, tcVersioncontrol, 
                        "",tnLowestDealer, vlibs, tnIgnoreprovider, tnCommoninternetdealer, tnGlobalnetaverage, tdRbirefdate, tnNsesymbol, tnBSEStkCode);
                }



                #endregion

                #region Final result

                // A single check covers both paths because both components report through
                // lc.gcErrormessage.
                _ErrorMsg = lc.gcErrormessage;
                if (ErrorHelper.HasError(_ErrorMsg))
                    throw new Exception(_ErrorMsg);

                return dt;
                #endregion

            }
            finally
            {
                #region Distroy
                // Clears up on return and on throw in the same way as the other two methods,
                // disposing only the three components this method created.
                DBConnection.Kill(lc);
                oCommon.Dispose();
                oCommon = null;
                voAsian.Dispose();
                voAsian = null;
                vlibs.Dispose();
                vlibs = null;
                #endregion
            }
        }
    }
}
