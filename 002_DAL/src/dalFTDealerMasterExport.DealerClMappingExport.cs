/*
 * Dispatches one export request to one of several exporter classes, chosen by the option code in
 * the parameter object. Each call passes the shared oLdCommon handle and only the parameters that
 * exporter method takes. Most branches first call OptionHistory through dalLDClassLibrary, then
 * create the exporter, call one method, copy oLdCommon.gcErrormessage and dispose the exporter.
 * After the branch, error text becomes an exception, a null or empty table is rejected, and
 * otherwise the rows are returned. The out values carry the output file name or the extra table
 * that some exporters produce.
 */
using System;
using System.Data;
using DAL;
using System.Data.OleDb;
using Model;
using System.Data.SqlClient;

namespace DAL
{
    public partial class dalFTDealerMasterExport : DalDispose
    {
        /// <summary>
        /// Runs one vendor export chosen by COPTION and returns its rows; cOutDealerFile and
        /// tblExportFile are filled only by the branches that pass them on, otherwise they stay
        /// empty. Throws when the export reports an error or returns no rows, and the connection
        /// held by oLdCommon is always killed on exit.
        /// </summary>
        public DataTable GetDealerclmapping(ClientDealerMappingParamSC mMappingParamSC, out string cOutDealerFile, out DataTable tblExportFile)
        {

            // Every out parameter is given a value up front because C# requires it on all paths,
            // including the throw paths. The catch block never assigns them, so this is the only
            // place that guarantees it.
            DataTable tblRecord = new DataTable();
            tblExportFile = new DataTable();
            cOutDealerFile = string.Empty;
            // Starts empty so a branch that leaves oLdCommon without an error message still
            // reaches the row-count check rather than throwing.
            string cErrorMessage = string.Empty;
            try
            {
                // The option codes are compared with exact, case-sensitive string equality, and
                // the first match wins. Any code not matched by an earlier test, including an
                // unknown one, falls through to the final else branch.
                if (mMappingParamSC.COPTION == "STR_2107428")
                {
                    dalLDClassLibrary mDalCS = new dalLDClassLibrary(mCurrUser);
                    // The OptionHistory call comes before the exporter is created. If it throws,
                    // no export runs, the catch rethrows its message, and the finally block still
                    // kills the connection.
                    mDalCS.OptionHistory("STR_10549", "STR_2107461", 2610, "STR_13356", "", "", 0, true, 1);
                    #region Nowprideren ELTALIO Export
                    // Unlike the later branches, this call passes CCLIENTFILTER in the slot where
                    // the others pass CSTARTDEALERCODE.
                    nowprideren.now_prideren_ctclexport mBll = new nowprideren.now_prideren_ctclexport();
                    // PRIDERENFILE and cProductClassification are passed only on this path.
                    tblRecord = mBll.Financialposition(mMappingParamSC.CFILEPATH, oLdCommon, mMappingParamSC.NENTIRECLIENT, mMappingParamSC.CCLIENTFILTER, mMappingParamSC.NACTIVECLIENT, mMappingParamSC.CFIRMFILTER, out cOutDealerFile, mMappingParamSC.CVERSIONNUMBER, mMappingParamSC.PRIDERENFILE, mMappingParamSC.nExportClearBalance, mMappingParamSC.DENDDATE, mMappingParamSC.cExchange, mMappingParamSC.nSebiProductFlag, mMappingParamSC.cProductClassification, true, mMappingParamSC.tnIgnoreprovider);
                    // Each branch copies the error text from oLdCommon right after its export
                    // returns, before the exporter is disposed.
                    cErrorMessage = oLdCommon.gcErrormessage;
                    mBll.Dispose();
                    mBll = null;
                    #endregion Nowprideren ELTALIO Export
                }
                else if (mMappingParamSC.COPTION == "STR_2107617" || mMappingParamSC.COPTION == "STR_2107650")//brilarix
                {
                    // Both option codes share the export code below but record different
                    // OptionHistory values. STR_2107650 uses number 2834 and STR_2107617 uses
                    // 2527.
                    if (mMappingParamSC.COPTION == "STR_2107650")
                    {
                        dalLDClassLibrary mDalCS = new dalLDClassLibrary(mCurrUser);
                        mDalCS.OptionHistory("STR_10549", "STR_2107677", 2834, "STR_13356", "", "", 0, true, 1);
                    }

                    else
                    {
                        dalLDClassLibrary mDalCS = new dalLDClassLibrary(mCurrUser);
                        mDalCS.OptionHistory("STR_10549", "STR_2107967", 2527, "STR_13356", "", "", 0, true, 1);
                    }

                    #region Brilarix Export
                    // This value is derived once for the brilarix call and the log line that
                    // mirrors it. For example, nSebiProduct 5 with nSebiProductFlag 1 gives "5",
                    // while the same product with flag 0 gives "". The melnorio call below ignores
                    // this variable and always passes the string form of nSebiProduct.
                    string MaxAboveage = Convert.ToString(mMappingParamSC.nSebiProduct);
                    if (mMappingParamSC.nSebiProductFlag == 0)
                        MaxAboveage = "";
                    // This is held at zero and named so that the log line and the export call show
                    // the same value for the same argument.
                    int MAXtnMktinactive = 0;
                    if (mMappingParamSC.COPTION == "STR_2107650")
                    {
                        // The logged string joins the export arguments with commas in the same
                        // order as the Financialposition call below, leaving out oLdCommon, the
                        // literal true and the out table. It is written before the export runs, so
                        // it appears even if the export then throws.
                        bllBase.WriteLog("2834", (
    mMappingParamSC.CFILEPATH + "," +
    mMappingParamSC.NENTIRECLIENT + "," +
    mMappingParamSC.CSTARTDEALERCODE + "," +
    mMappingParamSC.NACTIVECLIENT + "," +
    mMappingParamSC.CFIRMFILTER + "," +
    mMappingParamSC.CVERSIONNUMBER + "," +
    mMappingParamSC.nExportClearBalance + "," +
    mMappingParamSC.DENDDATE + "," +
    mMappingParamSC.tnIgnoreprovider + "," +
    mMappingParamSC.dTransactionDate + "," +
    mMappingParamSC.tnLoginfirm + "," +
    mMappingParamSC.cExchange + "," +
    mMappingParamSC.nSebiProductFlag + "," +
    MaxAboveage + "," +
    mMappingParamSC.SystemDate + "," +
    mMappingParamSC.tnExcludeSuspendedscrip + "," +
    mMappingParamSC.tnHaircut + "," +
    MAXtnMktinactive + "," +
    mMappingParamSC.tnOnlyledgerbalance + "," +
    mMappingParamSC.tdPoadate + "," +
    mMappingParamSC.tnAboveage + "," +
    mMappingParamSC.tnIncludenonpoastock + "," +
    mMappingParamSC.tnIgnorecusaaccount + "," +
    mMappingParamSC.tnTransfermodeclearance + "," +
    mMappingParamSC.tnSegmentwisefile + "," +
    mMappingParamSC.nClientCustId + "," +
    mMappingParamSC.tnInclMarginAC + "," +
    mMappingParamSC.tnInclOSSales + "," +
    mMappingParamSC.tnAdjustMTFPos + "," +
    mMappingParamSC.tnNRIproductwise + "," +
    mMappingParamSC.tnIgnoreSuffix + "," +
    mMappingParamSC.tnProductseperatefile
).ToString()
, "STR_337995");
                        // This branch is the only one that fills tblExportFile. It never assigns
                        // cOutDealerFile, so that stays empty for option STR_2107650.
                        brilarix.brilarix mBlNEW = new brilarix.brilarix();
                        // Positional arguments must match the exporter's parameter order exactly.
                        // Adding a field means changing both this call and the log string above to
                        // keep the two aligned.
                        tblRecord = mBlNEW.Financialposition(mMappingParamSC.CFILEPATH, oLdCommon, mMappingParamSC.NENTIRECLIENT, mMappingParamSC.CSTARTDEALERCODE, mMappingParamSC.NACTIVECLIENT, mMappingParamSC.CFIRMFILTER, mMappingParamSC.CVERSIONNUMBER, mMappingParamSC.nExportClearBalance, mMappingParamSC.DENDDATE, true, mMappingParamSC.tnIgnoreprovider, mMappingParamSC.dTransactionDate, mMappingParamSC.tnLoginfirm, mMappingParamSC.cExchange, mMappingParamSC.nSebiProductFlag, MaxAboveage, mMappingParamSC.SystemDate, mMappingParamSC.tnExcludeSuspendedscrip, mMappingParamSC.tnHaircut, MAXtnMktinactive, mMappingParamSC.tnOnlyledgerbalance, mMappingParamSC.tdPoadate, mMappingParamSC.tnAboveage, mMappingParamSC.tnIncludenonpoastock, mMappingParamSC.tnIgnorecusaaccount, mMappingParamSC.tnTransfermodeclearance, mMappingParamSC.tnSegmentwisefile, out tblExportFile, mMappingParamSC.nClientCustId, mMappingParamSC.tnInclMarginAC, mMappingParamSC.tnInclOSSales, mMappingParamSC.tnAdjustMTFPos, mMappingParamSC.tnNRIproductwise, mMappingParamSC.tnIgnoreSuffix, mMappingParamSC.tnProductseperatefile);
                        cErrorMessage = oLdCommon.gcErrormessage;
                        mBlNEW.Dispose();
                        mBlNEW = null;

                    }

                    else
                    {
                        // Reached only for STR_2107617. This exporter reports its file through
                        // cOutDealerFile and leaves tblExportFile empty.
                        melnorio.moneyctclexport mBl = new melnorio.moneyctclexport();
                        // The literal 0 here sits in the same position as MAXtnMktinactive in the
                        // brilarix call. tnIncludeearlycredit is passed only on this path.
                        tblRecord = mBl.Financialposition(mMappingParamSC.CFILEPATH, oLdCommon, mMappingParamSC.NENTIRECLIENT, mMappingParamSC.CSTARTDEALERCODE, mMappingParamSC.NACTIVECLIENT, mMappingParamSC.CFIRMFILTER, out cOutDealerFile, mMappingParamSC.CVERSIONNUMBER, mMappingParamSC.nExportClearBalance, mMappingParamSC.DENDDATE, mMappingParamSC.cExchange, mMappingParamSC.nSebiProductFlag, Convert.ToString(mMappingParamSC.nSebiProduct), true, mMappingParamSC.tnIgnoreprovider, mMappingParamSC.dTransactionDate, mMappingParamSC.tnExcludeSuspendedscrip, mMappingParamSC.tnLoginfirm, mMappingParamSC.tnHaircut, 0, mMappingParamSC.tnIncludeearlycredit);
                        cErrorMessage = oLdCommon.gcErrormessage;
                        mBl.Dispose();
                        mBl = null;
                    }
                    #endregion Brilarix Export
                }
                else if (mMappingParamSC.COPTION == "STR_2108125")//spapiexport
                {
                    #region spapiexport
                    // This branch, the margin-report branch and the investor-branch branch call no
                    // OptionHistory; they go straight to the export.
                    brilarix.brilarix mBl = new brilarix.brilarix();
                    // Unlike the Financialposition calls, this one takes a time selection and a
                    // start/end date window, plus the only-modified and product-wise-file flags.
                    tblRecord = mBl.Clientexchangeenabled(mMappingParamSC.CFILEPATH, oLdCommon, mMappingParamSC.NENTIRECLIENT, mMappingParamSC.CSTARTDEALERCODE, mMappingParamSC.NACTIVECLIENT, mMappingParamSC.CFIRMFILTER, mMappingParamSC.CVERSIONNUMBER, out cOutDealerFile, mMappingParamSC.tnIgnoreprovider, mMappingParamSC.tnTimeselection, mMappingParamSC.DSTARTDATE, mMappingParamSC.DENDDATE, mMappingParamSC.tnOnlymodified, mMappingParamSC.tnProductwisefile, mMappingParamSC.tnIgnoreSuffix);
                    cErrorMessage = oLdCommon.gcErrormessage;
                    mBl.Dispose();
                    mBl = null;
                    #endregion spapiexport
                }
                else if (mMappingParamSC.COPTION == "STR_2108158")
                {
                    dalLDClassLibrary mDalCS = new dalLDClassLibrary(mCurrUser);
                    mDalCS.OptionHistory("STR_10549", "STR_2108191", 2502, "STR_13356", "", "", 0, true, 1);
                    #region boltonweb Master Export

                    // Calls OptionHistory with number 2502 first, then passes the widest argument
                    // set of the Financialposition-style calls. tnLedgerpluspledgeplusearly is
                    // passed only on this path.
                    boltonweb.boltfreectcl mBol = new boltonweb.boltfreectcl();
                    tblRecord = mBol.Financialposition(mMappingParamSC.CFILEPATH, oLdCommon, mMappingParamSC.NENTIRECLIENT, mMappingParamSC.CSTARTDEALERCODE, mMappingParamSC.NACTIVECLIENT, mMappingParamSC.CFIRMFILTER, out cOutDealerFile, mMappingParamSC.CVERSIONNUMBER, mMappingParamSC.nExportClearBalance, mMappingParamSC.DENDDATE, mMappingParamSC.cExchange, mMappingParamSC.nSebiProductFlag, Convert.ToString(mMappingParamSC.nSebiProduct), true, mMappingParamSC.tnIgnoreprovider, mMappingParamSC.dTransactionDate, mMappingParamSC.tnExcludeSuspendedscrip, mMappingParamSC.tnLoginfirm, mMappingParamSC.tnHaircut, 0, mMappingParamSC.tnOnlyledgerbalance, mMappingParamSC.tdPoadate, mMappingParamSC.tnAboveage, mMappingParamSC.tnIncludenonpoastock, mMappingParamSC.tnIgnorecusaaccount, mMappingParamSC.tnLedgerpluspledgeplusearly);
                    cErrorMessage = oLdCommon.gcErrormessage;
                    mBol.Dispose();
                    mBol = null;
                    #endregion bolton Master Export
                }
                else if (mMappingParamSC.COPTION == "STR_2108349")
                {
                    dalLDClassLibrary mDalCS = new dalLDClassLibrary(mCurrUser);
                    mDalCS.OptionHistory("STR_10549", "STR_2108382", 2580, "STR_13356", "", "", 0, true, 1);
                    #region intellect Export
                    Intellect.Intellectfilexport mBol1 = new Intellect.Intellectfilexport();
                    // The argument list ends at the literal 0, so none of the ledger, POA or age
                    // flags passed to the previous exporter reach this one.
                    tblRecord = mBol1.Financialposition(mMappingParamSC.CFILEPATH, oLdCommon, mMappingParamSC.NENTIRECLIENT, mMappingParamSC.CSTARTDEALERCODE, mMappingParamSC.NACTIVECLIENT, mMappingParamSC.CFIRMFILTER, out cOutDealerFile, mMappingParamSC.CVERSIONNUMBER, mMappingParamSC.nExportClearBalance, mMappingParamSC.DENDDATE, mMappingParamSC.cExchange, mMappingParamSC.nSebiProductFlag, Convert.ToString(mMappingParamSC.nSebiProduct), true, mMappingParamSC.tnIgnoreprovider, mMappingParamSC.dTransactionDate, mMappingParamSC.tnExcludeSuspendedscrip, mMappingParamSC.tnLoginfirm, mMappingParamSC.tnHaircut, 0);
                    cErrorMessage = oLdCommon.gcErrormessage;
                    mBol1.Dispose();
                    mBol1 = null;
                    #endregion intellect Master Export
                }
                else if (mMappingParamSC.COPTION == "STR_2108536")
                {
                    dalLDClassLibrary mDalCS = new dalLDClassLibrary(mCurrUser);
                    mDalCS.OptionHistory("STR_10549", "STR_2108563", 1751, "STR_13356", "", "", 0, true, 1);
                    #region DTCCEltalio
                    nowprideren.now_prideren_ctclexport mBol2 = new nowprideren.now_prideren_ctclexport();
                    // The literal true appears twice here: once right after CVERSIONNUMBER and
                    // again before tnIgnoreprovider. This gives the call a different argument
                    // shape from the first branch, which uses the same exporter class.
                    tblRecord = mBol2.Financialposition(mMappingParamSC.CFILEPATH, oLdCommon, mMappingParamSC.NENTIRECLIENT, mMappingParamSC.CSTARTDEALERCODE, mMappingParamSC.NACTIVECLIENT, mMappingParamSC.CFIRMFILTER, out cOutDealerFile, mMappingParamSC.CVERSIONNUMBER, true, mMappingParamSC.nExportClearBalance, mMappingParamSC.DENDDATE, mMappingParamSC.cExchange, mMappingParamSC.nSebiProductFlag, Convert.ToString(mMappingParamSC.nSebiProduct), true, mMappingParamSC.tnIgnoreprovider);
                    cErrorMessage = oLdCommon.gcErrormessage;
                    mBol2.Dispose();
                    mBol2 = null;
                    #endregion DTCCEltalio
                }
                else if(mMappingParamSC.COPTION == "STR_2108727")
                {
                    dalLDClassLibrary mDalCS = new dalLDClassLibrary(mCurrUser);
                    // This records the same OptionHistory values as the STR_2108536 branch above,
                    // so entries from the two options cannot be told apart by these arguments.
                    mDalCS.OptionHistory("STR_10549", "STR_2108563", 1751, "STR_13356", "", "", 0, true, 1);

                    #region Symphony
                    symphony.symphony mBol3 = new symphony.symphony();
                    tblRecord = mBol3.Financialposition(mMappingParamSC.CFILEPATH, oLdCommon, mMappingParamSC.NENTIRECLIENT, mMappingParamSC.CSTARTDEALERCODE,
                   mMappingParamSC.NACTIVECLIENT, mMappingParamSC.CFIRMFILTER, out cOutDealerFile, mMappingParamSC.CVERSIONNUMBER, mMappingParamSC.nExportClearBalance,
                   mMappingParamSC.DENDDATE, mMappingParamSC.cExchange, mMappingParamSC.nSebiProductFlag, Convert.ToString(mMappingParamSC.nSebiProduct), true,
                   mMappingParamSC.tnIgnoreprovider);
                    cErrorMessage = oLdCommon.gcErrormessage;
                    mBol3.Dispose();
                    mBol3 = null;
                    #endregion Symphony
                }
                else if(mMappingParamSC.COPTION == "STR_2108760")
                {
                    dalLDClassLibrary mDalCS = new dalLDClassLibrary(mCurrUser);
                    mDalCS.OptionHistory("STR_10549", "STR_2108787", 1617, "STR_13356", "", "", 0, true, 1);

                    #region NowpriderenHolding
                    nowprideren.now_prideren_ctclexport mBol4 = new nowprideren.now_prideren_ctclexport();
                    // This is the only call that passes NCODEFILTER. It takes no SEBI product or
                    // balance settings.
                    tblRecord = mBol4.InvBoholding(mMappingParamSC.CFILEPATH, oLdCommon, mMappingParamSC.NENTIRECLIENT, mMappingParamSC.CSTARTDEALERCODE,
                      mMappingParamSC.NACTIVECLIENT, mMappingParamSC.CFIRMFILTER, out cOutDealerFile, mMappingParamSC.CVERSIONNUMBER, true,
                      mMappingParamSC.DENDDATE, mMappingParamSC.NCODEFILTER, mMappingParamSC.tnIgnoreprovider);
                    cErrorMessage = oLdCommon.gcErrormessage;
                    mBol4.Dispose();
                    mBol4 = null;
                    #endregion NowpriderenHolding
                }
                else if (mMappingParamSC.COPTION == "STR_2108941")
                {
                    dalLDClassLibrary mDalCS = new dalLDClassLibrary(mCurrUser);
                    mDalCS.OptionHistory("STR_10549", "STR_2108968", 1892, "STR_13356", "", "", 0, true, 1);

                    #region NOWOMNESCommodityFinance
                    nowprideren.now_prideren_ctclexport mBol5 = new nowprideren.now_prideren_ctclexport();
                    // Only firm, client, dealer and version settings reach this exporter; no date
                    // is passed.
                    tblRecord = mBol5.CommodityFinance(mMappingParamSC.CFILEPATH, oLdCommon, mMappingParamSC.NENTIRECLIENT, mMappingParamSC.CSTARTDEALERCODE,
                   mMappingParamSC.NACTIVECLIENT, mMappingParamSC.CFIRMFILTER, out cOutDealerFile, mMappingParamSC.CVERSIONNUMBER, true,
                   mMappingParamSC.tnIgnoreprovider);
                    cErrorMessage = oLdCommon.gcErrormessage;
                    mBol5.Dispose();
                    mBol5 = null;
                    #endregion NOWOMNESCommodityFinance
                }
                else if (mMappingParamSC.COPTION == "STR_2109136" || mMappingParamSC.COPTION == "STR_2109163")
                {
                    #region Nowomnçesys Margin Report
                    nowprideren.now_prideren_ctclexport mBol6 = new nowprideren.now_prideren_ctclexport();
                    // This branch handles two option codes. The final argument is 1 for
                    // STR_2109136 and 2 for STR_2109163, since only those two codes reach this
                    // point. No client or dealer filters are passed; the filtering values are
                    // NBRANCHID and NUSERDEFINED8.
                    tblRecord = mBol6.RMSlimitscombinedlimits(mMappingParamSC.CFILEPATH, oLdCommon, out cOutDealerFile, mMappingParamSC.CVERSIONNUMBER, true,
                      mMappingParamSC.NENTIREDATE, mMappingParamSC.DSTARTDATE, mMappingParamSC.DENDDATE, mMappingParamSC.NBRANCHID, mMappingParamSC.NUSERDEFINED8,
                      mMappingParamSC.COPTION == "STR_2109136" ? 1 : 2);
                    cErrorMessage = oLdCommon.gcErrormessage;
                    mBol6.Dispose();
                    mBol6 = null;
                    #endregion Nowomnçesys Margin Report
                }
                else if (mMappingParamSC.COPTION == "STR_2109226")
                {
                    #region NowpriderenInvestorBranch
                    nowprideren.now_prideren_ctclexport mBol7 = new nowprideren.now_prideren_ctclexport();
                    // The branch is entered only when COPTION equals STR_2109226, so the final
                    // conditional always yields 1 here.
                    tblRecord = mBol7.Investorbranchchange(mMappingParamSC.CFILEPATH, oLdCommon, mMappingParamSC.CFIRMFILTER, out cOutDealerFile, mMappingParamSC.CVERSIONNUMBER, true,
                      mMappingParamSC.NENTIREDATE, mMappingParamSC.DSTARTDATE, mMappingParamSC.DENDDATE, mMappingParamSC.COPTION == "STR_2109226" ? 1 : 0);
                    cErrorMessage = oLdCommon.gcErrormessage;
                    mBol7.Dispose();
                    mBol7 = null;
                    #endregion NowpriderenInvestorBranch
                }
                else if(mMappingParamSC.COPTION == "STR_2109296")
                {
                    #region DealerClmappingexport

                    // This branch creates the exporter before calling OptionHistory, unlike the
                    // others. If OptionHistory throws, the brilarix instance is never disposed.
                    brilarix.brilarix mDealerBol = new brilarix.brilarix();
                    dalLDClassLibrary mDalCS = new dalLDClassLibrary(mCurrUser);
                    mDalCS.OptionHistory("STR_10549", "STR_2109323", 3005, "STR_13356", "", "", 0, true, 1);
                    tblRecord = mDealerBol.Dealerclmapping(oLdCommon, mMappingParamSC.CFILEPATH, mMappingParamSC.NENTIREFIRM, mMappingParamSC.CFIRMFILTER, mMappingParamSC.NENTIREDATE, mMappingParamSC.DSTARTDATE,
                        mMappingParamSC.DENDDATE, mMappingParamSC.NENTIRECLIENT, mMappingParamSC.CSTARTDEALERCODE, mMappingParamSC.NACTIVECLIENT, mMappingParamSC.NENTIREDEALER, mMappingParamSC.CVERSIONNUMBER, out cOutDealerFile, mMappingParamSC.tnIgnoreprovider
                        );
                    cErrorMessage = oLdCommon.gcErrormessage;
                    mDealerBol.Dispose();
                    mDealerBol = null;

                    #endregion DealerClmappingexport
                }
                else
                {
                    // Every option code not matched above lands here and is recorded with number
                    // 1861 before one of two nowprideren methods is chosen.
                    dalLDClassLibrary mDalCS = new dalLDClassLibrary(mCurrUser);
                    mDalCS.OptionHistory("STR_10549", "STR_2109465", 1861, "STR_13356", "", "", 0, true, 1);
                    // Only STR_2109621 sets this flag. STR_2109648 and unknown codes pass false
                    // into whichever method runs below.
                    bool bIsDealerPanExport = mMappingParamSC.COPTION == "STR_2109621" ? true : false;
                    #region DTCCEltalio
                    nowprideren.now_prideren_ctclexport mBol2 = new nowprideren.now_prideren_ctclexport();
                    // && binds tighter than ||, so the test reads as (STR_2109621 and
                    // nClientCategory 1) or STR_2109648. STR_2109621 with category 2 goes to
                    // Dealerclmapping with the flag true. STR_2109648 goes to ClientDealermapping
                    // whatever its category, with the flag false.
                    if (mMappingParamSC.COPTION == "STR_2109621" && mMappingParamSC.nClientCategory.Equals(1) || mMappingParamSC.COPTION == "STR_2109648")
                        tblRecord = mBol2.ClientDealermapping(oLdCommon, mMappingParamSC.CFILEPATH, mMappingParamSC.NENTIREFIRM, mMappingParamSC.CFIRMFILTER, mMappingParamSC.NENTIREDATE, mMappingParamSC.DSTARTDATE,
                            mMappingParamSC.DENDDATE, mMappingParamSC.NENTIRECLIENT, mMappingParamSC.CSTARTDEALERCODE, mMappingParamSC.NACTIVECLIENT, mMappingParamSC.NENTIREDEALER, mMappingParamSC.CVERSIONNUMBER, out cOutDealerFile, bIsDealerPanExport, mMappingParamSC.tnIgnoreprovider,
                            mMappingParamSC.NDEALERUSERID, mMappingParamSC.NMODIFIEDDATA, mMappingParamSC.tnDealerexchangeselection, mMappingParamSC.tnMapClientstoHo, mMappingParamSC.tnUserDealerfrontcode
                            );
                    else
                        tblRecord = mBol2.Dealerclmapping(oLdCommon, mMappingParamSC.CFILEPATH, mMappingParamSC.NENTIREFIRM, mMappingParamSC.CFIRMFILTER, mMappingParamSC.NENTIREDATE, mMappingParamSC.DSTARTDATE,
                       mMappingParamSC.DENDDATE, mMappingParamSC.NENTIRECLIENT, mMappingParamSC.CSTARTDEALERCODE, mMappingParamSC.NACTIVECLIENT, mMappingParamSC.NENTIREDEALER, mMappingParamSC.CVERSIONNUMBER, out cOutDealerFile, bIsDealerPanExport, mMappingParamSC.tnIgnoreprovider, mMappingParamSC.tnUserDealerfrontcode
                       );

                    // Both inner calls share this error copy and disposal. The exporter is
                    // disposed whichever method ran, as long as neither threw.
                    cErrorMessage = oLdCommon.gcErrormessage;
                    mBol2.Dispose();
                    mBol2 = null;
                    #endregion DTCCEltalio
                }

                // oLdCommon is read again after the export branch ran, so an error set on it late
                // still overrides whatever the branch copied into cErrorMessage.
                if (oLdCommon != null && !string.IsNullOrWhiteSpace(oLdCommon.gcErrormessage))
                    cErrorMessage = oLdCommon.gcErrormessage;

                // The error check runs before the row check. When both apply, the exporter's
                // message is thrown instead of the no-record message.
                if (ErrorHelper.HasError(cErrorMessage))
                    throw new Exception(cErrorMessage);

                // A null table and a table with zero rows are both treated as failure. A
                // successful call therefore always returns at least one row.
                if (tblRecord == null || !(tblRecord.Rows.Count > 0))
                    throw new Exception("No Record Found....");
                // The finally block still runs after this return, so the connection is killed
                // before the caller receives the table.
                return tblRecord;
            }

            catch (Exception ex)
            {

                // Only the message survives the rethrow. Callers receive a plain Exception without
                // the original type, inner exception or stack trace, including for the two
                // exceptions thrown above.
                throw new Exception(ex.Message.ToString());
            }

            finally
            {
                // Runs on success and on failure, so oLdCommon must not be used after this method
                // returns; each call gets its connection closed here whether or not the export
                // threw.
                DBConnection.Kill(oLdCommon);
            }
        }
    }
}
