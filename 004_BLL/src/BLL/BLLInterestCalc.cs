/*
 * Serves the interest-calculation screen. Lookup methods read firms, branches, products, clients
 * and screen details through dalLDClassLibrary, map the rows to model lists and pass them to
 * Compressor.Execute. InterestCalc picks a DAL calculation routine based on lcBranchCode. It then
 * returns either the generated files with the grid list, or the detail rows mapped by two parallel
 * tasks into grid and journal-import lists, which are compressed into its out parameters.
 * SaveIntCalc reloads an uploaded compressed client list, looks up each client code and hands the
 * matches to DALInterestCalc.SaveIntrestCalc. InterestCalc and getClientName both set and clear
 * the objDALInterestCalc field, so one instance must run these calls one at a time.
 */
using DAL;
using Microsoft.VisualBasic.FileIO;
using Model;
using Serialization;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace BLL
{
    public partial class BLLInterestCalc : BllDisposable
    {
        /// <summary>
        /// Passed as the branch argument to the branch, product, narration and series lookups and
        /// to GetExchangeDetails. Inside InterestCalc a parameter with the same name hides this
        /// field, so there the caller's value is used instead.
        /// </summary>
        private int lnEntireBranch = 1;
        /// <summary>
        /// Passed as the client argument to the same lookups. getClientList also passes it as its
        /// second argument.
        /// </summary>
        private int lnEntireClient = 0;

        /// <summary>
        /// Holds the calculation DAL object for one call only. InterestCalc and getClientName
        /// create it, and their finally blocks release it through ClearShareContent.
        /// </summary>
        DAL.DALInterestCalc objDALInterestCalc = null;

        /// <summary>
        /// Every DAL and helper object built later in this class receives this user, so the user's
        /// firm number and name shape each query.
        /// </summary>
        public BLLInterestCalc(Model.modUser currUser)
        {
            currUserObj = currUser;
        }

        public Model.modUser currUserObj { get; set; }

        /// <summary>
        /// Disposes the DAL object if one exists and then nulls the field. A second call finds null
        /// and does nothing, so the finally blocks can run it on every exit path.
        /// </summary>
        private void ClearShareContent()
        {
            if (objDALInterestCalc != null)
                objDALInterestCalc.Dispose();
            objDALInterestCalc = null;
        }

        #region  For INT CALC FIRM GET

        /// <summary>
        /// Loads the firm master with an empty filter and maps each row to a selectable firm entry.
        /// The compressed list is what the caller receives.
        /// </summary>
        public clsZipFile getIntCalcFirm()
        {
            DataTable dt = new DataTable();
            // An empty string is passed as the filter argument to GetFirmMaster.
            dt = new dalLDClassLibrary(currUserObj).GetFirmMaster("");
            List<InterestCalcSC> getFirmMaster = FillGetFirmMasterSC(dt);
            return Compressor.Execute(getFirmMaster);
        }

        #endregion

        #region  For INT CALC BRANCH GET

        /// <summary>
        /// Loads the branch master using the class-level branch and client flags, with
        /// "CBRANCHNAME" as the last argument, and returns the mapped list compressed.
        /// </summary>
        public clsZipFile getIntCalcBranch()
        {
            DataTable dt = new DataTable();
            dt = new dalLDClassLibrary(currUserObj).GetBranchMaster(lnEntireBranch, lnEntireClient, "", "", "", "CBRANCHNAME");
            List<GetBranchMaster> getBranchMasterList = bllCommon.FillGetBranchMasterSC(dt);
            return Compressor.Execute(getBranchMasterList);
        }

        #endregion

        #region  For INT CALC PRODUCT GET

        /// <summary>
        /// Same pattern as the branch lookup, applied to the product master, using the shared
        /// mapper in bllCommon.
        /// </summary>
        public clsZipFile getIntCalcProduct()
        {
            DataTable dt = new DataTable();
            dt = new dalLDClassLibrary(currUserObj).GetProductMaster(lnEntireBranch, lnEntireClient, "", "", "");
            List<GetProductMaster> getProTypeList = bllCommon.FillGetProductMasterSC(dt);
            return Compressor.Execute(getProTypeList);
        }

        #endregion

        #region  For INT CALC CLIENT GET

        /// <summary>
        /// Loads the client list table. The literal 6 goes in as the first argument and the class
        /// client flag as the second. The rows are mapped by bllCommon and compressed.
        /// </summary>
        public clsZipFile getClientList()
        {
            DataTable dt = new dalLDClassLibrary(currUserObj).getClientlisttable(6, lnEntireClient, "", "", "", "", "CBRANCHNAME", "");
            List<getClientlisttable> getClientlisttableList = bllCommon.FillgetClientListTableSC(dt);
            return Compressor.Execute(getClientlisttableList);
        }

        #endregion

        #region  For INT CALC DETAILS GET

        /// <summary>
        /// Returns the role buttons through the out parameter and a single container of five blocks
        /// in a fixed order: exchanges, narrations, series, states, then a raw byte value stored
        /// for the current user. The caller must unpack the blocks by position, so reordering the
        /// AddCollection arguments breaks the client.
        /// </summary>
        public clsZipFile getDetails(out string[] RoleButton)
        {
            // Role rights for the "IntCalcs" screen are fetched on their own and do not depend on
            // any data loaded below.
            RoleButton = new dalLDClassLibrary(currUserObj).RolesCheck("IntCalcs", "", "");

            DataSet dsExc = new DataSet();
            DataTable dtExcl = new DataTable();
            dsExc = new dalLDClassLibrary(currUserObj).GetExchangeDetails(lnEntireClient, lnEntireBranch);
            List<getExchangemaster> getExchangemaster = new List<getExchangemaster>();
            // Only the first table of the exchange data set is mapped; any other tables it carries
            // are ignored.
            getExchangemaster = bllCommon.FillgetExchangemasterSC(dsExc.Tables[0]);

            DataTable narrations = new dalLDClassLibrary(currUserObj).GetNarrationDetails(lnEntireBranch, lnEntireClient, "", "", "", "CBRANCHNAME");
            List<InterestCalcSC> getNarratioList = FillGetNarratioListSC(narrations);

            // The fourth argument "notsonboundseries" is passed to the series query as it stands.
            DataTable seriesmaster = new dalLDClassLibrary(currUserObj).getSeriesmaster(lnEntireBranch, lnEntireClient, "", "notsonboundseries", "", "CBRANCHNAME");
            List<getSeriesmaster> getSeriesmasterList = bllCommon.FillgetSeriesmasterSC(seriesmaster);

            List<Model.StateSC> StateSClist = new BLLStateWiseStamp(currUserObj).getStateLookupList();

            byte[] vUncompressed = null;
            // A null user name becomes empty, and each single quote is doubled so the name stays
            // inside the quoted literal of the built command text.
            dtExcl = new dalLDClassLibrary(currUserObj).LD_DataTable(A.Y.d29 + (currUserObj.UserName ?? string.Empty).Replace("'", "''") + A.BN.BI, true);
            // Only the first column of the first row is used. If the table is empty, or the value
            // is not a byte array, the fifth block in the container stays null.
            if (dtExcl != null && dtExcl.Rows.Count > 0)
                vUncompressed = dtExcl.Rows[0][0] as byte[];

            List<ListContainer> _Container = new List<ListContainer>();
            // Each list is serialized to bytes on its own before being added, so the container
            // holds five independent blocks in argument order.
            _Container = Compressor.AddCollection(
                Compressor.ExeByte(getExchangemaster),
                Compressor.ExeByte(getNarratioList),
                Compressor.ExeByte(getSeriesmasterList),
                Compressor.ExeByte(StateSClist),
                vUncompressed
                );
            return Compressor.Execute(_Container);
        }

        #endregion

        /// <summary>
        /// Maps firm rows to InterestCalcSC using the "GCFirmno" and "Firmname" columns. NSELECT
        /// starts false, so no firm is preselected. An empty table gives an empty list, and a
        /// missing column throws out of the lambda.
        /// </summary>
        public static List<InterestCalcSC> FillGetFirmMasterSC(DataTable vDataTable)
        {
            List<InterestCalcSC> objListGetFirmMasterSC = new List<InterestCalcSC>();
            try
            {
                objListGetFirmMasterSC = vDataTable.Rows.Cast<DataRow>().Select(x => new InterestCalcSC
                {
                    CFIRMNUM = bllBase.String(x["GCFirmno"], true),
                    CFIRMNAME = bllBase.String(x["Firmname"], true),
                    NSELECT = false

                }).ToList();
            }
            finally
            {
            }
            return objListGetFirmMasterSC;
        }



        #region  For Fill Methods for Narration DropDown

        /// <summary>
        /// Maps narration rows. The code goes through bllBase.String, but the four narration lines
        /// use StringWithoutTrim so their spacing is kept as stored. An empty table gives an empty
        /// list.
        /// </summary>
        private static List<InterestCalcSC> FillGetNarratioListSC(DataTable vDataTable)
        {
            List<InterestCalcSC> objListInterestCalcSC = null;
            try
            {
                objListInterestCalcSC = vDataTable.Rows.Cast<DataRow>().Select(x => new InterestCalcSC
                {
                    CNARRCODE = bllBase.String(x["INARRATIONCODE"], true),
                    CNARRATION1 = bllBase.StringWithoutTrim(x["INARRATION1"], true),
                    CNARRATION2 = bllBase.StringWithoutTrim(x["INARRATION2"], true),
                    CNARRATION3 = bllBase.StringWithoutTrim(x["INARRATION3"], true),
                    CNARRATION4 = bllBase.StringWithoutTrim(x["INARRATION4"], true)

                }).ToList();
            }
            finally
            {
            }
            return objListInterestCalcSC;
        }

        #endregion

        /// <summary>
        /// Maps the journal interest summary table to IntJvDetails. Before mapping, it writes the
        /// table to an XML file named from A.AY.d46 plus a new GUID, so every call leaves a
        /// separate file.
        /// </summary>
        private static List<IntJvDetails> getIntJvDetails(DataTable vDataTable)
        {
            List<IntJvDetails> objIntJvDetailsSC = null;
            // The GUID suffix keeps calls from overwriting each other's file. The trailing true is
            // passed to the XML writer as it stands.
            XmlFileWriter.DataTableToXml(vDataTable, A.AY.d46 + Guid.NewGuid().ToString(), true);
            try
            {
                // Some properties read differently named columns: CCLIENTNAME comes from
                // "CLIENTNAME" and NMTFCHARGEINTEREST from "NMTFCHARGEINTERESTPER". A column
                // rename in the source must be matched here.
                objIntJvDetailsSC = vDataTable.Rows.Cast<DataRow>().Select(x => new IntJvDetails
                {
                    CCLIENTCODE = BLLConverter.GetString(x, "CCLIENTCODE"),
                    CCLIENTNAME = BLLConverter.GetString(x, "CLIENTNAME"),
                    CBRANCHCODE = BLLConverter.GetString(x, "CBRANCHCODE"),
                    CFAMILY = BLLConverter.GetString(x, "CFAMILY"),
                    CSUBFAMILY = BLLConverter.GetString(x, "CSUBFAMILY"),
                    CDEALERCODE = BLLConverter.GetString(x, "CDEALERCODE"),
                    CTEAMLEADER = BLLConverter.GetString(x, "CTEAMLEADER"),
                    CINTRODUCERCODE = BLLConverter.GetString(x, "CINTRODUCERCODE"),
                    CRELATIONSHIPCODE = BLLConverter.GetString(x, "CRELATIONSHIPCODE"),
                    CTERMCODE = BLLConverter.GetString(x, "CTERMCODE"),
                    CLOCATIONCODE = BLLConverter.GetString(x, "CLOCATIONCODE"),
                    NMARGININTEREST = BLLConverter.GetDouble(x, "NMARGININTEREST"),
                    NTOTALINTEREST = BLLConverter.GetDouble(x, "NTOTALINTEREST"),
                    NNORMALINTEREST = BLLConverter.GetDouble(x, "NNORMALINTEREST"),
                    NMTFINTEREST = BLLConverter.GetDouble(x, "NMTFINTEREST"),
                    NSPANINTEREST = BLLConverter.GetDouble(x, "NSPANINTEREST"),
                    nCreditInterest = BLLConverter.GetDouble(x, "NCREDITINTEREST"),
                    NCHARGEINTEREST = BLLConverter.GetDouble(x, "NCHARGEINTEREST"),
                    NMTFCHARGEINTEREST = BLLConverter.GetDouble(x, "NMTFCHARGEINTERESTPER"),
                    NTOTALSUMINTEREST = BLLConverter.GetDouble(x, "NTOTALSUMINTEREST"),
                    NTOTALMTFINTEREST = BLLConverter.GetDouble(x, "NTOTALMTFINTEREST"),
                    NTOTALMARGININTEREST = BLLConverter.GetDouble(x, "NTOTALMARGININTEREST"),
                    NTOTALNORMALINTEREST = BLLConverter.GetDouble(x, "NTOTALNORMALINTEREST"),
                    NCURRENTMTFINTEREST = BLLConverter.GetDouble(x, "NCURRENTMTFINTEREST"),
                    NCURRENTSPANINTEREST = BLLConverter.GetDouble(x, "NCURRENTSPANINTEREST"),
                    NCURRENTCREDITINTEREST = BLLConverter.GetDouble(x, "NCURRENTCREDITINTEREST"),
                    NCURRENTNORMALINTEREST = BLLConverter.GetDouble(x, "NCURRENTNORMALINTEREST")
                }).ToList();
            }
            finally
            {
            }
            return objIntJvDetailsSC;
        }

        /// <summary>
        /// Builds command text from fixed pieces, with the current user's firm number placed
        /// between A.AY.d54 and A.AY.d55. It runs the query and maps only the client code, name and
        /// branch columns through FillIntCalcGridSC. InterestCalc calls this after a calculation so
        /// the caller gets a fresh grid list.
        /// </summary>
        private List<InterestCalcGridSC> getGridDetails()
        {
            string lcCmdText = A.AY.d47;
            lcCmdText += A.AY.d48;
            lcCmdText += A.AY.d49;
            lcCmdText += A.AY.d50;
            lcCmdText += A.AY.d51;
            lcCmdText += A.AY.d52;
            lcCmdText += A.AY.d53;
            // The firm number is joined into the text directly, so its string form becomes part of
            // the query.
            lcCmdText = lcCmdText + A.AY.d54 + currUserObj.FirmNumber + A.AY.d55;
            DataTable dt = new dalLDClassLibrary(currUserObj).LD_DataTable(lcCmdText, true);
            return FillIntCalcGridSC(dt);
        }

        #region   For Calculate the Interest

        /// <summary>
        /// Runs one interest calculation and returns the main container. It also fills four out
        /// parameters: vFileDetail (a file zip or null), GstIntDet (compressed grid rows), JvImport
        /// (compressed journal import rows) and ClientZip (used only by the ESAFBED import path).
        /// lcBranchCode chooses both the DAL routine and the result shape. The finally block
        /// releases the DAL object on every exit, including the early returns.
        /// </summary>
        public clsZipFile InterestCalc(DateTime dtJournal, DateTime dtStartDate, DateTime dtEndDate, double lnInterestAmt, string lcSeriesCode, string lcAccountCode, int lnEntireBranch,
                        string lcBranchCode, int lnSetOffExch, string lcExchCode, int lnExcludeDerivative, int lnEntireFirm, string lcFirmNum, int lnSetOffCashAcc, int lnEntireProduct, int lnProductCode,
                        int lnCreditInterest, string lcNarr1, string lcNarr2, string lcNarr3, string lcNarr4, int lnIgnoreFamily, int lnFileGen, int lnProductInterest, string lcProductString, string lnInterestFreq, int lnIgnoreInactive, int lnclearbalance, int lnIgnoreMutualfund, string tcBlockOmgeo, out clsZipFile vFileDetail, string tccgstaccount, string tcsgstaccount, string tcigstaccount, string tcugstaccount, int tnapplygst, string tcProductcode, string tcClientFilter, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname, string tcServicestate, string tcIncomeIntoffsetaccount, out clsZipFile GstIntDet, out clsZipFile JvImport, int tnreceiptonrealized, int tnMarkettype, int tnUsePaymentstop, int tnNewformat, int tnInterstonInt, out clsZipFile ClientZip)
        {

            // The description holds both dates formatted with A.Y.d30. Unless one of the three
            // special codes below replaces it, this text and group number 2352 are written to
            // option history.
            string lcTranDesc = string.Concat("Interest for the Period . ", dtStartDate.ToString(A.Y.d30), " to ", dtEndDate.ToString(A.Y.d30), " : ");
            int lngroupadd = 2352;

            // These three out parameters start as empty zip objects. Paths that never assign them
            // still hand back a non-null value.
            ClientZip = new clsZipFile();
            GstIntDet = new clsZipFile();
            JvImport = new clsZipFile();
            // Each special branch code swaps in its own group number and description. For example,
            // "MARGINTRADING" gives group 3025, "BEFAMILYBED" 3024 and "ESAFBED" 3027. Any other
            // code keeps 2352.
            if (lcBranchCode == "MARGINTRADING")
            {
                lngroupadd = 3025;
                lcTranDesc = string.Concat("Generation Notification for the Period . ", dtStartDate.ToString(A.Y.d30), " to ", dtEndDate.ToString(A.Y.d30), " : ");
            }
            else if (lcBranchCode == "BEFAMILYBED")
            {
                lngroupadd = 3024;
                lcTranDesc = string.Concat("BRIVATO BED Intrest for the Period . ", dtStartDate.ToString(A.Y.d30), " to ", dtEndDate.ToString(A.Y.d30), " : ");
            }
            else if (lcBranchCode == "ESAFBED")
            {
                lngroupadd = 3027;
                lcTranDesc = string.Concat("TORVEZO ESOP BED Intrest for the Period . ", dtStartDate.ToString(A.Y.d30), " to ", dtEndDate.ToString(A.Y.d30), " : ");
            }

            //To Update Option Hisotry
            new dalLDClassLibrary(currUserObj).OptionHistory("Comission", lcTranDesc, lngroupadd, "CALCULATED", "", "", 0, true);
            // The DAL calls below fill these through out parameters. dtJVBLL and dtJvInterest are
            // filled only by the three special-code calculations.
            DataTable dtblLocalDependant = new DataTable();
            DataTable dtJvInterest = new DataTable();
            DataTable dtJVBLL = new DataTable();

            // Any value the caller passed is discarded. The variable is then filled only as an out
            // value from the DAL call.
            tcBlockOmgeo = null;

            vFileDetail = null;
            string lcOutPutFile = string.Empty;
            // The download folder. Block file paths are stripped of it and rebuilt from it further
            // down.
            string vouchergenerationpath = bllBase.getDownloadPath("", false);
            string lcOwnFile = string.Empty;
            string lcOwnFileName = string.Empty;
            string lcActionType = string.Empty;
            // lcNarr1 is split on A.AY.d31. The second part becomes the action type and the third
            // the file mode. For example, parts [first, "Import", "validate"] set lcActionType to
            // "Import" and lcOwnFileName to "validate". With fewer than two parts, both stay
            // empty.
            string[] laNarr1Parts = lcNarr1.Split(new string[] { A.AY.d31 }, StringSplitOptions.None);
            if (laNarr1Parts != null && laNarr1Parts.Length >= 2)
            {
                lcActionType = laNarr1Parts[1];
                if (laNarr1Parts.Length >= 3)
                    lcOwnFileName = laNarr1Parts[2];
            }

            try
            {
                List<InterestCalcGridSC> vListInterestCalcGridSC = null;
                List<InterestGalvetroCalcGridSC> vListInterestGalvetroCalcGridSC = null;
                List<ScJvImport> vListScJvImportSC = null;

                // The three special codes use MarginInterest_GSTCalc. It receives 0 and "" in the
                // branch-selection positions and also returns dtJVBLL and dtJvInterest. All other
                // codes use the DAL InterestCalc, which takes tnInterstonInt and does not return
                // those two tables.
                if (lcBranchCode == "MARGINTRADING" || lcBranchCode == "BEFAMILYBED" || lcBranchCode == "ESAFBED")
                {
                    if (lcBranchCode == "ESAFBED")
                    {
                        // The ESAFBED "Import" action either reloads a saved result or
                        // recalculates, then returns directly from inside this block without
                        // reaching the shared result handling below.
                        if (lcActionType == "Import")
                        {
                            objDALInterestCalc = new DALInterestCalc(currUserObj);

                            // If clsBLLInterestCalcViewDT.xml exists in the download folder, table
                            // 0 becomes dtJVBLL and table 1 the detail table, and no calculation
                            // runs. lcOutPutFile then stays empty.
                            if (System.IO.File.Exists(string.Concat(bllBase.getDownloadPath("", false), "clsBLLInterestCalcViewDT.xml")))
                            {
                                DataSet dsisone = new DataSet();
                                dsisone.ReadXml(string.Concat(bllBase.getDownloadPath("", false), "clsBLLInterestCalcViewDT.xml"));
                                // Copy() gives tables detached from the loaded data set, so they
                                // can be renamed or added to another data set later.
                                dtJVBLL = dsisone.Tables[0].Copy();
                                dtblLocalDependant = dsisone.Tables[1].Copy();
                            }

                            else
                                lcOutPutFile = objDALInterestCalc.MarginInterest_GSTCalc(lcBranchCode, dtJournal, dtStartDate, dtEndDate, lnInterestAmt,
                                    lcSeriesCode, lcAccountCode, 0, "", lnSetOffExch, lcExchCode, lnExcludeDerivative, lnEntireFirm, lcFirmNum, lnSetOffCashAcc,
                                    lnEntireProduct, lnProductCode, lnCreditInterest, lcNarr1, lcNarr2, lcNarr3, lcNarr4, lnIgnoreFamily, lnFileGen,
                                    lnProductInterest, lcProductString, lnInterestFreq, lnIgnoreInactive, lnclearbalance, lnIgnoreMutualfund, out tcBlockOmgeo,
                                    tccgstaccount, tcsgstaccount, tcigstaccount, tcugstaccount, tnapplygst, tcProductcode,
                                    tcClientFilter, tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndclientname,
                                    tcServicestate, tcIncomeIntoffsetaccount, out dtblLocalDependant, out lcOwnFile,
                                    tnreceiptonrealized, tnMarkettype, bllCommon.filedirectory(currUserObj), tnUsePaymentstop, lnEntireBranch, tnNewformat, out dtJVBLL, out dtJvInterest);


                            // With detail rows present, lcOwnFileName picks the output. Any value
                            // other than "validate" or "Export" writes both tables to XML and
                            // returns them zipped. With no detail rows, execution reaches the null
                            // return below.
                            if (dtblLocalDependant != null && dtblLocalDependant.Rows.Count != 0 && lcOwnFileName != "validate" && lcOwnFileName != "Export")
                            {
                                string lcgovid = Guid.NewGuid().ToString();
                                // Both files share one GUID. The journal table gets the A.BN.f16
                                // prefix and the detail table gets the bare GUID, so the names
                                // differ. ClientZip carries the first file and the returned
                                // vFileDetail the second.
                                XmlFileWriter.DataTableToXml(dtJVBLL, A.BN.f16 + lcgovid, true);
                                ClientZip = ServerZip.fnZipData(A.BN.f16 + lcgovid);
                                XmlFileWriter.DataTableToXml(dtblLocalDependant, lcgovid, true);
                                vFileDetail = ServerZip.fnZipData(lcgovid);
                                return vFileDetail;
                            }
                            else if (dtblLocalDependant != null && dtblLocalDependant.Rows.Count != 0 && lcOwnFileName == "validate")
                            {
                                // The validate mode sends the journal table to the client as
                                // Galvetro grid rows through ClientZip, and also writes both
                                // tables to one XML data set whose name is returned.
                                List<InterestGalvetroCalcGridSC> vListGalvetroValidateSC = new List<InterestGalvetroCalcGridSC>();
                                vListGalvetroValidateSC = FillIntCalcGalvetroGridSC(dtJVBLL);
                                // The rows are split into chunks of 50000. For example, 120000
                                // rows give three chunks of 50000, 50000 and 20000, serialized
                                // with the A.AY.d38 argument like the ESAFBED grid below.
                                List<List<InterestGalvetroCalcGridSC>> chunksValidate = Compressor.SplitIntoChunks(vListGalvetroValidateSC, 50000);
                                var compressorValidate = Compressor.SerializeLargeData(ref chunksValidate, A.AY.d38);
                                ClientZip = Compressor.Execute(compressorValidate);
                                // The intermediate lists are cleared and dropped as soon as
                                // ClientZip is built, so only the compressed form stays in memory
                                // while the XML data set is written.
                                vListGalvetroValidateSC.Clear();
                                vListGalvetroValidateSC = null;
                                chunksValidate.Clear();
                                chunksValidate = null;
                                compressorValidate.Clear();
                                compressorValidate = null;

                                DataSet dsValidate = new DataSet();
                                // The table names set here become element names in the written
                                // XML, so a reader of that file must expect A.AY.d56 and A.AY.d57.
                                dtJVBLL.TableName = A.AY.d56;
                                dsValidate.Tables.Add(dtJVBLL);
                                dtblLocalDependant.TableName = A.AY.d57;
                                dsValidate.Tables.Add(dtblLocalDependant);
                                string lcValidateFile = Guid.NewGuid().ToString();
                                XmlFileWriter.DataSetToXml(dsValidate, lcValidateFile);
                                // Only the zip name is filled in: the GUID file name followed by
                                // A.AY.d58. The file itself is the one just written by
                                // DataSetToXml.
                                vFileDetail = new clsZipFile { ZipName = string.Concat(lcValidateFile, A.AY.d58) };
                                dsValidate.Dispose();
                                dsValidate = null;
                                return vFileDetail;
                            }
                            else if (dtblLocalDependant != null && dtblLocalDependant.Rows.Count != 0 && lcOwnFileName == "Export")
                            {
                                // Export zips the calculation output file under its own file name,
                                // with the A.AY.d32 text removed.
                                return Compressor.createZip(Path.GetFileName(lcOutPutFile).Replace(A.AY.d32, ""), new string[] { lcOutPutFile });
                            }

                            // Reached when the detail table is null or empty. The import action
                            // then returns null with no grid data.
                            return null;
                        }
                        else
                        {
                            // Any other ESAFBED action recalculates without checking the saved
                            // XML, then continues to the shared result handling.
                            objDALInterestCalc = new DALInterestCalc(currUserObj);
                            lcOutPutFile = objDALInterestCalc.MarginInterest_GSTCalc(lcBranchCode, dtJournal, dtStartDate, dtEndDate, lnInterestAmt, lcSeriesCode,
                                lcAccountCode, 0, "", lnSetOffExch, lcExchCode, lnExcludeDerivative, lnEntireFirm, lcFirmNum, lnSetOffCashAcc, lnEntireProduct,
                                lnProductCode, lnCreditInterest, lcNarr1, lcNarr2, lcNarr3, lcNarr4, lnIgnoreFamily, lnFileGen, lnProductInterest, lcProductString,
                                lnInterestFreq, lnIgnoreInactive, lnclearbalance, lnIgnoreMutualfund, out tcBlockOmgeo,
                                tccgstaccount, tcsgstaccount, tcigstaccount, tcugstaccount, tnapplygst, tcProductcode,
                                tcClientFilter, tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndclientname,
                                tcServicestate, tcIncomeIntoffsetaccount, out dtblLocalDependant, out lcOwnFile,
                                tnreceiptonrealized, tnMarkettype, bllCommon.filedirectory(currUserObj), tnUsePaymentstop, lnEntireBranch, tnNewformat, out dtJVBLL, out dtJvInterest);
                        }
                    }
                    else
                    {
                        objDALInterestCalc = new DALInterestCalc(currUserObj);
                        lcOutPutFile = objDALInterestCalc.MarginInterest_GSTCalc(lcBranchCode, dtJournal, dtStartDate, dtEndDate, lnInterestAmt, lcSeriesCode,
                                lcAccountCode, 0, "", lnSetOffExch, lcExchCode, lnExcludeDerivative, lnEntireFirm, lcFirmNum, lnSetOffCashAcc,
                                lnEntireProduct, lnProductCode, lnCreditInterest, lcNarr1, lcNarr2, lcNarr3, lcNarr4, lnIgnoreFamily, lnFileGen,
                                lnProductInterest, lcProductString, lnInterestFreq, lnIgnoreInactive, lnclearbalance, lnIgnoreMutualfund, out tcBlockOmgeo,
                                tccgstaccount, tcsgstaccount, tcigstaccount, tcugstaccount, tnapplygst, tcProductcode,
                                tcClientFilter, tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndclientname,
                                tcServicestate, tcIncomeIntoffsetaccount, out dtblLocalDependant, out lcOwnFile,
                                tnreceiptonrealized, tnMarkettype, bllCommon.filedirectory(currUserObj), tnUsePaymentstop, lnEntireBranch, tnNewformat, out dtJVBLL, out dtJvInterest);
                    }
                }
                else
                {
                    objDALInterestCalc = new DALInterestCalc(currUserObj);
                    lcOutPutFile = objDALInterestCalc.InterestCalc(dtJournal, dtStartDate, dtEndDate, lnInterestAmt, lcSeriesCode, lcAccountCode, lnEntireBranch,
                        lcBranchCode, lnSetOffExch, lcExchCode, lnExcludeDerivative, lnEntireFirm, lcFirmNum, lnSetOffCashAcc, lnEntireProduct, lnProductCode,
                        lnCreditInterest, lcNarr1, lcNarr2, lcNarr3, lcNarr4, lnIgnoreFamily, lnFileGen, lnProductInterest, lcProductString, lnInterestFreq,
                        lnIgnoreInactive, lnclearbalance, lnIgnoreMutualfund, out tcBlockOmgeo,
                        tccgstaccount, tcsgstaccount, tcigstaccount, tcugstaccount, tnapplygst, tcProductcode,
                        tcClientFilter, tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndclientname,
                        tcServicestate, tcIncomeIntoffsetaccount, out dtblLocalDependant, out lcOwnFile,
                        tnreceiptonrealized, tnMarkettype, bllCommon.filedirectory(currUserObj), tnUsePaymentstop, tnInterstonInt);
                }

                // Collects the byte blocks of the main result, in the order they are added below.
                List<ListContainer> _Containeradd = new List<ListContainer>();

                // The file-style result is chosen when the DAL reported an output path and
                // returned no detail rows. The blocks go in this order: the block file if any,
                // then the own file for special codes, and the grid list always last. For example,
                // a plain branch code with a block file returns two blocks.
                if (!string.IsNullOrWhiteSpace(lcOutPutFile) && (dtblLocalDependant == null || dtblLocalDependant.Rows.Count == 0))
                {
                    string lcBlockName = string.Empty;
                    if (!string.IsNullOrWhiteSpace(tcBlockOmgeo))
                    {
                        // The download folder and the A.AY.d32 text are stripped to get the bare
                        // name that getZipData expects. The full path is rebuilt from the folder
                        // for the byte block.
                        lcBlockName = tcBlockOmgeo.ToString().Replace(vouchergenerationpath, "").Replace(A.AY.d32, "");
                        vFileDetail = bllCommon.getZipData(lcBlockName, vouchergenerationpath, A.AY.d32);
                        _Containeradd.Add(new ListContainer
                        {
                            ListItem = Compressor.ConvertFileToByteArr(string.Concat(vouchergenerationpath, tcBlockOmgeo.Replace(vouchergenerationpath, "")))
                        });
                    }

                    // For the special codes, the own file is zipped too. If a block file was also
                    // present, this zip replaces it in vFileDetail, while both files' bytes remain
                    // in the container.
                    if ((lcBranchCode == "MARGINTRADING" || lcBranchCode == "BEFAMILYBED" || lcBranchCode == "ESAFBED") && !string.IsNullOrWhiteSpace(lcOwnFile))
                    {
                        lcBlockName = Path.GetFileNameWithoutExtension(lcOwnFile);
                        vFileDetail = bllCommon.getZipData(lcBlockName, vouchergenerationpath, A.AY.d32);
                        lcBlockName = Path.GetFileNameWithoutExtension(lcOwnFile);
                        _Containeradd.Add(new ListContainer
                        {
                            ListItem = Compressor.ConvertFileToByteArr(lcOwnFile)
                        });
                    }
                    _Containeradd.Add(new ListContainer
                    {
                        ListItem = Compressor.ExeByte(getGridDetails())
                    });
                    return Compressor.Execute(_Containeradd);
                }
                else
                {
                    // The three lists start empty rather than null. That way the cleanup below can
                    // clear them even when the tasks never run or a branch leaves one unused.
                    vListInterestCalcGridSC = new List<InterestCalcGridSC>();
                    vListInterestGalvetroCalcGridSC = new List<InterestGalvetroCalcGridSC>();
                    vListScJvImportSC = new List<ScJvImport>();

                    // The tasks are created unstarted. The first maps the detail rows (Galvetro
                    // shape for ESAFBED, full grid shape otherwise). The second parses the journal
                    // import file. Each task writes a different captured variable.
                    Task[] arrTask = new Task[]
                               {
                            new Task(() =>
                            {
                                if (lcBranchCode == "ESAFBED")
                                {
                                    vListInterestGalvetroCalcGridSC = FillIntCalcGalvetroGridSC(dtblLocalDependant);
                                }
                                else
                                {

                                    vListInterestCalcGridSC = FillIntCalcGridSCOptimize(dtblLocalDependant);
                                }

                            }),
                            new Task(() =>
                            {

                            // The import file is parsed only when a path was returned and the file
                            // exists. Otherwise the import list stays empty.
                            if (!string.IsNullOrWhiteSpace(lcOwnFile))
                            {
                                    if (File.Exists(lcOwnFile))
                                    {
                                        vListScJvImportSC = getJVGalvetroFiletoList(lcOwnFile);
                                    }

                                }
                            })
                    };

                    // Log entries with the current time bracket the parallel mapping, one before
                    // starting and one after WaitAll returns.
                    bllBase.WriteLog(A.AY.d34, A.AY.d33 + DateTime.Now.ToString(), A.AY.d35, true, true);
                    // The tasks start only when there are detail rows. With none, both lists stay
                    // empty, the checks below add nothing, and an empty container is returned.
                    if (dtblLocalDependant != null)
                    {
                        if (dtblLocalDependant.Rows.Count > 0)
                        {
                            arrTask[0].Start();
                            arrTask[1].Start();
                            try
                            {
                                // If either task throws, WaitAll raises an AggregateException.
                                // Every inner message and stack trace is joined with A.AY.d36 and
                                // thrown as one exception, which still passes through the finally
                                // block.
                                Task.WaitAll(arrTask);
                            }
                            catch (AggregateException ex)
                            {
                                string innerException = string.Empty;
                                foreach (var errMssg in ex.InnerExceptions)
                                {
                                    innerException += errMssg.Message + A.AY.d36 + errMssg.StackTrace;
                                }
                                arrTask = null;
                                throw new Exception(innerException);
                            }

                            bllBase.WriteLog(A.AY.d34, A.AY.d37 + DateTime.Now.ToString(), A.AY.d35, true, true);
                        }
                    }

                    // The "ESAFBED" grid uses the Galvetro row type and adds the voucher summary
                    // from dtJvInterest after the grid details. Other codes add only the grid details.
                    if (lcBranchCode == "ESAFBED")
                    {
                        // A grid with zero rows adds nothing. JvImport is set from the import list
                        // even when that list is empty.
                        if (vListInterestGalvetroCalcGridSC != null && vListInterestGalvetroCalcGridSC.Count > 0)
                        {
                            JvImport = Compressor.Execute(vListScJvImportSC);
                            // The same 50000-row chunking and A.AY.d38 argument as the validate
                            // path, so the client reads both with one format.
                            List<List<InterestGalvetroCalcGridSC>> chunkslistInterestGalvetroCalcGridSC = Compressor.SplitIntoChunks(vListInterestGalvetroCalcGridSC, 50000);
                            var compressorlistInterestGalvetroCalcGridSC = Compressor.SerializeLargeData(ref chunkslistInterestGalvetroCalcGridSC, A.AY.d38);
                            GstIntDet = Compressor.Execute(compressorlistInterestGalvetroCalcGridSC);
                            _Containeradd.Add(new ListContainer
                            {
                                ListItem = Compressor.ExeByte(getGridDetails())
                            });
                            // The ESAFBED container holds two blocks: the grid list first, then
                            // the journal interest summary mapped from dtJvInterest.
                            _Containeradd.Add(new ListContainer
                            {
                                ListItem = Compressor.ExeByte(getIntJvDetails(dtJvInterest))
                            });
                            chunkslistInterestGalvetroCalcGridSC.Clear();
                            chunkslistInterestGalvetroCalcGridSC = null;
                            compressorlistInterestGalvetroCalcGridSC.Clear();
                            compressorlistInterestGalvetroCalcGridSC = null;
                        }
                    }
                    else
                    {
                        // Other codes put only the grid list into the container. The detail rows
                        // travel through GstIntDet.
                        if (vListInterestCalcGridSC != null && vListInterestCalcGridSC.Count > 0)
                        {
                            JvImport = Compressor.Execute(vListScJvImportSC);
                            List<List<InterestCalcGridSC>> chunkslistInterestCalcGridSC = Compressor.SplitIntoChunks(vListInterestCalcGridSC, 50000);
                            // This call omits the extra argument that the Galvetro calls pass.
                            var compressorlistInterestCalcGridSC = Compressor.SerializeLargeData(ref chunkslistInterestCalcGridSC);
                            GstIntDet = Compressor.Execute(compressorlistInterestCalcGridSC);
                            _Containeradd.Add(new ListContainer
                            {
                                ListItem = Compressor.ExeByte(getGridDetails())
                            });
                            chunkslistInterestCalcGridSC.Clear();
                            chunkslistInterestCalcGridSC = null;
                            compressorlistInterestCalcGridSC.Clear();
                            compressorlistInterestCalcGridSC = null;

                        }
                    }
                    // The detail and journal tables are emptied and disposed before returning. Any
                    // code added after this point must not read them.
                    if (dtblLocalDependant != null)
                    {
                        dtblLocalDependant.Rows.Clear();
                        dtblLocalDependant.Columns.Clear();
                        dtblLocalDependant.Dispose();
                    }

                    dtblLocalDependant = null;

                    if (dtJVBLL != null)
                    {
                        dtJVBLL.Rows.Clear();
                        dtJVBLL.Columns.Clear();
                        dtJVBLL.Dispose();
                    }
                    arrTask = null;
                    // All three lists are non-null here: each was created above or replaced by a
                    // ToList result. Clearing them is therefore valid even for the type the
                    // current branch code did not use.
                    vListInterestCalcGridSC.Clear();
                    vListInterestCalcGridSC = null;
                    vListInterestGalvetroCalcGridSC.Clear();
                    vListInterestGalvetroCalcGridSC = null;
                    vListScJvImportSC.Clear();
                    vListScJvImportSC = null;

                    return Compressor.Execute(_Containeradd);
                }


            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs on every exit, including the early ESAFBED returns, so the DAL object never
                // outlives the call.
                ClearShareContent();
            }

        }

        #endregion


        #region  ForFillIntCalcBatchRuns

        /// <summary>
        /// Parses a delimited journal file into ScJvImport rows. Fields go into a 24-column string
        /// table by position, and each row is then mapped by column name. Fields are split on
        /// A.AY.d31, and TextFieldParser also honours fields enclosed in quotes by default. A row
        /// with more than 24 fields throws on the extra index. A shorter row leaves its remaining
        /// columns at DBNull.
        /// </summary>
        public List<ScJvImport> getJVGalvetroFiletoList(string lcOutPutFile)
        {
            List<ScJvImport> lstscjvimport = new List<ScJvImport>();
            DataTable dtr = new DataTable();
            dtr.Columns.Add("columnJvName", typeof(string));
            dtr.Columns.Add("columnvoucherDate", typeof(string));
            dtr.Columns.Add("columnExchangeCode", typeof(string));
            dtr.Columns.Add("columnSettlementNo", typeof(string));
            dtr.Columns.Add("columnVoucherNo", typeof(string));
            dtr.Columns.Add("columnczno", typeof(string));
            dtr.Columns.Add("columnSpecialJVName", typeof(string));
            dtr.Columns.Add("columnscClientCode", typeof(string));
            dtr.Columns.Add("columnscCrAmount", typeof(string));
            dtr.Columns.Add("columnscTYPE", typeof(string));
            dtr.Columns.Add("columnscNarration", typeof(string));
            dtr.Columns.Add("columnscIsin", typeof(string));
            dtr.Columns.Add("columnscMarketType", typeof(string));
            dtr.Columns.Add("columnscScName", typeof(string));
            dtr.Columns.Add("columnscDrAmount", typeof(string));
            dtr.Columns.Add("columnscAMC", typeof(string));
            dtr.Columns.Add("columnscBuyBenfitFlat", typeof(string));
            dtr.Columns.Add("columnscSellBenifitFlat", typeof(string));
            dtr.Columns.Add("columnscBuyAMT", typeof(string));
            dtr.Columns.Add("columnscSellAMT", typeof(string));
            // The last four columns take their names from A.AY.d62 through A.AY.d65 and are not
            // read by the mapping below.
            dtr.Columns.Add(A.AY.d62, typeof(string));
            dtr.Columns.Add(A.AY.d63, typeof(string));
            dtr.Columns.Add(A.AY.d64, typeof(string));
            dtr.Columns.Add(A.AY.d65, typeof(string));

            using (var parser = new TextFieldParser(lcOutPutFile))
            {
                parser.TextFieldType = FieldType.Delimited;
                parser.SetDelimiters(new string[] { A.AY.d31 });
                while (!parser.EndOfData)
                {
                    //Processing row
                    string[] lstJVFile = parser.ReadFields();
                    DataRow row = dtr.NewRow();

                    // Position decides the column. For example, the third field lands in
                    // "columnExchangeCode" and maps to icexchange.
                    for (int i = 0; i < lstJVFile.Length; i++)
                    {
                        row[i] = lstJVFile[i];
                    }
                    dtr.Rows.Add(row);
                }
            }
            // The column names do not match their targets. "columnVoucherNo" fills icBookTypecode,
            // "columnczno" fills icbranchcode, "columnscDrAmount" fills inentryindicator, and the
            // benefit and amount columns fill the product and print-charge fields. Every row
            // starts selected with no error, and each narration is prefixed with A.AY.d39.
            lstscjvimport = dtr.Rows.Cast<DataRow>().Select(x => new ScJvImport
            {
                inSelected = 1,
                isError = false,
                icvoucherno = BLLConverter.GetString(x, "columnJvName"),
                idvoucherdate = BLLConverter.GetDateTime(x, "columnvoucherDate"),
                icexchange = BLLConverter.GetString(x, "columnExchangeCode"),
                insettlement = BLLConverter.GetInt32(x, "columnSettlementNo"),
                icBookTypecode = BLLConverter.GetString(x, "columnVoucherNo"),
                icbranchcode = BLLConverter.GetString(x, "columnczno"),
                icspecialjv = BLLConverter.GetString(x, "columnSpecialJVName"),
                icclientcode = BLLConverter.GetString(x, "columnscClientCode"),
                inamount = Convert.ToDouble(BLLConverter.GetString(x, "columnscCrAmount")),
                icdrcrindicator = BLLConverter.GetString(x, "columnscTYPE"),
                icnarration1 = A.AY.d39 + BLLConverter.GetString(x, "columnscNarration"),
                icnarration2 = A.AY.d39 + BLLConverter.GetString(x, "columnscIsin"),
                icnarration3 = A.AY.d39 + BLLConverter.GetString(x, "columnscMarketType"),
                icnarration4 = A.AY.d39 + BLLConverter.GetString(x, "columnscScName"),
                inentryindicator = BLLConverter.GetInt32(x, "columnscDrAmount"),
                inproductcode = BLLConverter.GetInt32(x, "columnscAMC"),
                insubproductcode = BLLConverter.GetInt32(x, "columnscBuyBenfitFlat"),
                inPrintChrg1 = BLLConverter.GetInt32(x, "columnscSellBenifitFlat"),
                inPrintChrg2 = BLLConverter.GetInt32(x, "columnscBuyAMT"),
                inPrintChrg3 = BLLConverter.GetInt32(x, "columnscSellAMT"),
                icstatus = "",
                SourceUpdated = false

            }).ToList();
            return lstscjvimport;
        }

        /// <summary>
        /// Maps a single delimited line with the same field order as the file parser. The line
        /// needs at least 20 fields, or indexing throws. The date must match A.Y.d30 exactly in the
        /// A.AY.d59 culture. Blank integer fields become 0; for example, a whitespace settlement
        /// field gives insettlement 0. The amount field has no blank check, so an empty amount
        /// throws.
        /// </summary>
        public ScJvImport getJVFiletoList(string Line)
        {
            string[] lstJVFile = Line.Split(new string[] { A.AY.d31 }, StringSplitOptions.None);
            ScJvImport objScJvImport = new ScJvImport
            {
                inSelected = 1,
                isError = false,
                icvoucherno = lstJVFile[0],
                idvoucherdate = DateTime.ParseExact(lstJVFile[1], A.Y.d30, new CultureInfo(A.AY.d59)),
                icexchange = lstJVFile[2],
                insettlement = string.IsNullOrWhiteSpace(lstJVFile[3]) ? 0 : Convert.ToInt32(lstJVFile[3]),
                icBookTypecode = lstJVFile[4],
                icbranchcode = lstJVFile[5],
                icspecialjv = lstJVFile[6],
                icclientcode = lstJVFile[7],
                inamount = Convert.ToDouble(lstJVFile[8]),
                icdrcrindicator = lstJVFile[9],
                icnarration1 = A.AY.d39 + lstJVFile[10],
                icnarration2 = A.AY.d39 + lstJVFile[11],
                icnarration3 = A.AY.d39 + lstJVFile[12],
                icnarration4 = A.AY.d39 + lstJVFile[13],
                inentryindicator = string.IsNullOrWhiteSpace(lstJVFile[14]) ? 0 : Convert.ToInt32(lstJVFile[14]),
                inproductcode = string.IsNullOrWhiteSpace(lstJVFile[15]) ? 0 : Convert.ToInt32(lstJVFile[15]),
                insubproductcode = string.IsNullOrWhiteSpace(lstJVFile[16]) ? 0 : Convert.ToInt32(lstJVFile[16]),
                inPrintChrg1 = string.IsNullOrWhiteSpace(lstJVFile[17]) ? 0 : Convert.ToInt32(lstJVFile[17]),
                inPrintChrg2 = string.IsNullOrWhiteSpace(lstJVFile[18]) ? 0 : Convert.ToInt32(lstJVFile[18]),
                inPrintChrg3 = string.IsNullOrWhiteSpace(lstJVFile[19]) ? 0L : Convert.ToInt64(lstJVFile[19]),
                icstatus = "",
                SourceUpdated = false
            };
            return objScJvImport;
        }

        #endregion

        #region For getClientDetails

        /// <summary>
        /// Returns the "LONG_NAME" of the first matching row, or an empty string when the lookup
        /// finds no rows.
        /// </summary>
        public string getClientName(string lcClientCode)
        {
            DataTable dt = new DataTable();
            string lcClientName = string.Empty;
            try
            {
                objDALInterestCalc = new DALInterestCalc(currUserObj);
                dt = objDALInterestCalc.getClientName(lcClientCode);

                if (dt.Rows.Count > 0)
                {
                    lcClientName = bllBase.String(dt.Rows[0]["LONG_NAME"], true);
                }
                return lcClientName;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ClearShareContent();
                // The DAL object and the lookup table are both released whether the lookup
                // succeeds or throws.
                DisposeDataTable(ref dt);
            }

        }

        #endregion

        /// <summary>
        /// Maps only the client code plus two columns named by A.AY.d60 and A.AY.d61, which is all
        /// getGridDetails needs. An empty table gives an empty list.
        /// </summary>
        private static List<InterestCalcGridSC> FillIntCalcGridSC(DataTable vDataTable)
        {
            List<InterestCalcGridSC> objListInterestCalcGridSC = null;
            try
            {
                objListInterestCalcGridSC = vDataTable.Rows.Cast<DataRow>().Select(x => new InterestCalcGridSC
                {
                    CCLIENTCODE = bllBase.String(x["CCLIENTCODE"], true),
                    CLIENTNAME = bllBase.String(x[A.AY.d60], true),
                    CBRANCHCODE = bllBase.String(x[A.AY.d61], true)
                }).ToList();
            }
            finally
            {
            }
            return objListInterestCalcGridSC;
        }

        /// <summary>
        /// Maps the full detail table to grid rows across several threads. AsOrdered keeps the
        /// output in the same order as the table rows. The list is built fully before the method
        /// returns, so the caller never sees a partial result.
        /// </summary>
        private static List<InterestCalcGridSC> FillIntCalcGridSCOptimize(DataTable vDataTable)
        {
            List<InterestCalcGridSC> objListInterestCalcGridSC = null;
            try
            {
                objListInterestCalcGridSC = vDataTable.Rows.AsParallel().AsOrdered().Cast<DataRow>().Select(x => new InterestCalcGridSC
                {
                    CCLIENTCODE = BLLConverter.GetString(x, "CCLIENTCODE"),
                    DTRANDATE = BLLConverter.GetDateTime(x, "DTRANDATE"),
                    NPRODUCTCODE = BLLConverter.GetDouble(x, "NPRODUCTCODE"),
                    CLIENTNAME = BLLConverter.GetString(x, "CLIENTNAME"),
                    CBRANCHCODE = BLLConverter.GetString(x, "CBRANCHCODE"),
                    CFAMILY = BLLConverter.GetString(x, "CFAMILY"),
                    CSUBFAMILY = BLLConverter.GetString(x, "CSUBFAMILY"),
                    CDEALERCODE = BLLConverter.GetString(x, "CDEALERCODE"),
                    CTEAMLEADER = BLLConverter.GetString(x, "CTEAMLEADER"),
                    CINTRODUCERCODE = BLLConverter.GetString(x, "CINTRODUCERCODE"),
                    CRELATIONSHIPCODE = BLLConverter.GetString(x, "CRELATIONSHIPCODE"),
                    CBRANCHNAME = BLLConverter.GetString(x, "CBRANCHNAME"),
                    CROCODE = BLLConverter.GetString(x, "CROCODE"),
                    CRONAME = BLLConverter.GetString(x, "CRONAME"),
                    CZOCODE = BLLConverter.GetString(x, "CZOCODE"),
                    CZONAME = BLLConverter.GetString(x, "CZONAME"),
                    CFAMILYNAME = BLLConverter.GetString(x, "CFAMILYNAME"),
                    CSUBFAMILYNAME = BLLConverter.GetString(x, "CSUBFAMILYNAME"),
                    CDEALERNAME = BLLConverter.GetString(x, "CDEALERNAME"),
                    CTEAMLEADERNAME = BLLConverter.GetString(x, "CTEAMLEADERNAME"),
                    CINTRODUCERNAME = BLLConverter.GetString(x, "CINTRODUCERNAME"),
                    CRELATIONSHIPNAME = BLLConverter.GetString(x, "CRELATIONSHIPNAME"),
                    CNATIONALHEADCODE = BLLConverter.GetString(x, "CNATIONALHEADCODE"),
                    CNATIONALHEADNAME = BLLConverter.GetString(x, "CNATIONALHEADNAME"),
                    CREGIONALHEADCODE = BLLConverter.GetString(x, "CREGIONALHEADCODE"),
                    CREGIONALHEADNAME = BLLConverter.GetString(x, "CREGIONALHEADNAME"),
                    CREGIONALMANAGERCODE = BLLConverter.GetString(x, "CREGIONALMANAGERCODE"),
                    CREGIONALMANAGERNAME = BLLConverter.GetString(x, "CREGIONALMANAGERNAME"),
                    CAREAMANAGERCODE = BLLConverter.GetString(x, "CAREAMANAGERCODE"),
                    CAREAMANAGERNAME = BLLConverter.GetString(x, "CAREAMANAGERNAME"),
                    CBRANCHMANAGERCODE = BLLConverter.GetString(x, "CBRANCHMANAGERCODE"),
                    CBRANCHMANAGERNAME = BLLConverter.GetString(x, "CBRANCHMANAGERNAME"),
                    CCLUSTERHEADCODE = BLLConverter.GetString(x, "CCLUSTERHEADCODE"),
                    CCLUSTERHEADNAME = BLLConverter.GetString(x, "CCLUSTERHEADNAME"),
                    CTEAMMANAGERCODE = BLLConverter.GetString(x, "CTEAMMANAGERCODE"),
                    CTEAMMANAGERNAME = BLLConverter.GetString(x, "CTEAMMANAGERNAME"),
                    NLEDBALANCE = BLLConverter.GetDouble(x, "NLEDBALANCE"),
                    NINCOME = BLLConverter.GetDouble(x, "NINCOME"),
                    NOBLIGATIONINCOME = BLLConverter.GetDouble(x, "NOBLIGATIONINCOME"),
                    NNOOFDAYS = BLLConverter.GetDouble(x, "NNOOFDAYS"),
                    NCHARGEINTERESTPER = BLLConverter.GetDouble(x, "NCHARGEINTERESTPER"),
                    NOBLIGATIONINT = BLLConverter.GetDouble(x, "NOBLIGATIONINT"),
                    NCGSTPERCENT = BLLConverter.GetDouble(x, "NCGSTPERCENT"),
                    NSGSTPERCENT = BLLConverter.GetDouble(x, "NSGSTPERCENT"),
                    NIGSTPERCENT = BLLConverter.GetDouble(x, "NIGSTPERCENT"),
                    NUGSTPERCENT = BLLConverter.GetDouble(x, "NUGSTPERCENT"),
                    NOBLIINTSUM = BLLConverter.GetDouble(x, "NOBLIINTSUM"),
                    NINCOMEINT = BLLConverter.GetDouble(x, "NINCOMEINT"),
                    DDTOFTRAN = BLLConverter.GetDateTime(x, "DDTOFTRAN"),
                    NEXCHMARGIN = BLLConverter.GetDouble(x, "NEXCHMARGIN"),
                    NCASHCOMP = BLLConverter.GetDouble(x, "NCASHCOMP"),
                    NNONCASHCOMP = BLLConverter.GetDouble(x, "NNONCASHCOMP"),
                    NSOADRCR = BLLConverter.GetDouble(x, "NSOADRCR"),
                    NCASHSHORT = BLLConverter.GetDouble(x, "NCASHSHORT"),
                    NNONCASHSHORT = BLLConverter.GetDouble(x, "NNONCASHSHORT"),
                    NTOTALSHORTFALL = BLLConverter.GetDouble(x, "NTOTALSHORTFALL"),
                    NINTPERCENT = BLLConverter.GetDouble(x, "NINTPERCENT"),
                    CTERMCODE = BLLConverter.GetString(x, "CTERMCODE"),
                    NCASHMARGIN = BLLConverter.GetDouble(x, "NCASHMARGIN"),
                    NFOMARGIN = BLLConverter.GetDouble(x, "NFOMARGIN"),
                    NCDMARGIN = BLLConverter.GetDouble(x, "NCDMARGIN"),
                    NCOMARGIN = BLLConverter.GetDouble(x, "NCOMARGIN"),
                    NTOTALMARGIN = BLLConverter.GetDouble(x, "NTOTALMARGIN"),
                    NCASHPERCENTAGE = BLLConverter.GetDouble(x, "NCASHPERCENTAGE"),
                    CCHARGEINTEREST = BLLConverter.GetDouble(x, "NCHARGEINTEREST"),
                    NSPANINTEREST = BLLConverter.GetDouble(x, "NSPANINTEREST"),
                    NCASHREQUIRED = BLLConverter.GetDouble(x, "NCASHREQUIRED"),
                    NCASHAVAILABLE = BLLConverter.GetDouble(x, "NCASHAVAILABLE"),
                    NSPANSHORTFALL = BLLConverter.GetDouble(x, "NSPANSHORTFALL"),
                    NNORMALINTEREST = BLLConverter.GetDouble(x, "NNORMALINTEREST"),
                    NSPANINTEREST1 = BLLConverter.GetDouble(x, "NSPANINTEREST1"),
                    NNONMTFLEDBALANCE = BLLConverter.GetDouble(x, "NNONMTFLEDBALANCE"),
                    NMTFLEDBALANCE = BLLConverter.GetDouble(x, "NMTFLEDBALANCE"),
                    NMARGIN = BLLConverter.GetDouble(x, "NMARGIN"),
                    CHARGEINTEREST = BLLConverter.GetString(x, "CHARGEINTEREST"),
                    NMTFBAL = BLLConverter.GetDouble(x, "NMTFBAL"),
                    NLEDBAL = BLLConverter.GetDouble(x, "NLEDBAL"),
                    NMARGINBAL = BLLConverter.GetDouble(x, "NMARGINBAL"),
                    NMTFINTEREST = BLLConverter.GetDouble(x, "NMTFINTEREST"),
                    NNORMALINETEREST = BLLConverter.GetDouble(x, "NNORMALINETEREST"),
                    NMARGININTEREST = BLLConverter.GetDouble(x, "NMARGININTEREST"),
                    NTOTALINTEREST = BLLConverter.GetDouble(x, "NTOTALINTEREST")
                }).ToList();
            }
            finally
            {
            }
            return objListInterestCalcGridSC;
        }

        /// <summary>
        /// Writes the incoming table to an XML file named from A.AY.d40 plus a new GUID, then maps
        /// rows in parallel, keeping their order, to the Galvetro grid shape. The method is not
        /// static because one field depends on currUserObj. It serves both the ESAFBED task and the
        /// validate path.
        /// </summary>
        private List<InterestGalvetroCalcGridSC> FillIntCalcGalvetroGridSC(DataTable vDataTable)
        {
            XmlFileWriter.DataTableToXml(vDataTable, A.AY.d40 + Guid.NewGuid().ToString(), true);

            List<InterestGalvetroCalcGridSC> objListInterestCalcGridSC = null;
            try
            {
                objListInterestCalcGridSC = vDataTable.Rows.AsParallel().AsOrdered().Cast<DataRow>().Select(x => new InterestGalvetroCalcGridSC
                {
                    CCLIENTCODE = BLLConverter.GetString(x, "CCLIENTCODE"),
                    NPRODUCTCODE = BLLConverter.GetDouble(x, "NPRODUCTCODE"),
                    CLIENTNAME = BLLConverter.GetString(x, "CLIENTNAME"),
                    CBRANCHCODE = BLLConverter.GetString(x, "CBRANCHCODE"),
                    CFAMILY = BLLConverter.GetString(x, "CFAMILY"),
                    CSUBFAMILY = BLLConverter.GetString(x, "CSUBFAMILY"),
                    CDEALERCODE = BLLConverter.GetString(x, "CDEALERCODE"),
                    CTEAMLEADER = BLLConverter.GetString(x, "CTEAMLEADER"),
                    CINTRODUCERCODE = BLLConverter.GetString(x, "CINTRODUCERCODE"),
                    CRELATIONSHIPCODE = BLLConverter.GetString(x, "CRELATIONSHIPCODE"),
                    CBRANCHNAME = BLLConverter.GetString(x, "CBRANCHNAME"),
                    CPREFIX = BLLConverter.GetString(x, "CPREFIX"),
                    CADDRESS1 = BLLConverter.GetString(x, "CADDRESS1"),
                    CADDRESS2 = BLLConverter.GetString(x, "CADDRESS2"),
                    CADDRESS3 = BLLConverter.GetString(x, "CADDRESS3"),
                    CCITY = BLLConverter.GetString(x, "CCITY"),
                    NPINCODE = BLLConverter.GetDouble(x, "NPINCODE"),
                    CCOUNTRY = BLLConverter.GetString(x, "CCOUNTRY"),
                    CTEL1 = BLLConverter.GetString(x, "CTEL1"),
                    CMOBILE = BLLConverter.GetString(x, "CMOBILE"),
                    CREFERRED = BLLConverter.GetString(x, "CREFERRED"),
                    CSTATE = BLLConverter.GetString(x, "CSTATE"),
                    CSTDNO = BLLConverter.GetString(x, "CSTDNO"),
                    CPANGIR = BLLConverter.GetString(x, "CPANGIR"),
                    CEMAILID = BLLConverter.GetString(x, "CEMAILID"),
                    CEMAILCC = BLLConverter.GetString(x, "CEMAILCC"),
                    CEMAILBC = BLLConverter.GetString(x, "CEMAILBC"),
                    CGSTNO = BLLConverter.GetString(x, "CGSTNO"),
                    NLEDBALANCE = BLLConverter.GetDouble(x, "NLEDBALANCE"),
                    NCHARGEINTERESTPER = currUserObj.lcLicVal == "GSTRegime" ? BLLConverter.GetDouble(x, "NCHARGEINTERESTPER")
                     : !currUserObj.myCondition ? BLLConverter.GetDouble(x, "NMTFCHARGEINTERESTPER") : BLLConverter.GetDouble(x, "NCHARGEINTERESTPER"),
                    NCGSTPERCENT = BLLConverter.GetDouble(x, "NCGSTPERCENT"),
                    NSGSTPERCENT = BLLConverter.GetDouble(x, "NSGSTPERCENT"),
                    NIGSTPERCENT = BLLConverter.GetDouble(x, "NIGSTPERCENT"),
                    NUGSTPERCENT = BLLConverter.GetDouble(x, "NUGSTPERCENT"),
                    DDTOFTRAN = BLLConverter.GetDateTime(x, "DDTOFTRAN"),
                    NCASHCOMP = BLLConverter.GetDouble(x, "NCASHCOMP"),
                    NNONCASHCOMP = BLLConverter.GetDouble(x, "NNONCASHCOMP"),
                    CTERMCODE = BLLConverter.GetString(x, "CTERMCODE"),
                    CCHARGEINTEREST = BLLConverter.GetDouble(x, "NCHARGEINTEREST"),
                    NNONMTFLEDBALANCE = BLLConverter.GetDouble(x, "NNONMTFLEDBALANCE"),
                    NMTFLEDBALANCE = BLLConverter.GetDouble(x, "NMTFLEDBALANCE"),
                    NMARGIN = BLLConverter.GetDouble(x, "NMARGIN"),
                    NMTFBAL = BLLConverter.GetDouble(x, "NMTFBAL"),
                    NLEDBAL = BLLConverter.GetDouble(x, "NLEDBAL"),
                    NMARGINBAL = BLLConverter.GetDouble(x, "NMARGINBAL"),
                    NMTFINTEREST = BLLConverter.GetDouble(x, "NMTFINTEREST"),
                    NNORMALINTEREST = BLLConverter.GetDouble(x, "NNORMALINTEREST"),
                    NSPANINTEREST = BLLConverter.GetDouble(x, "NSPANINTEREST"),
                    NMARGININTEREST = BLLConverter.GetDouble(x, "NMARGININTEREST"),
                    NTOTALINTEREST = BLLConverter.GetDouble(x, "NTOTALINTEREST"),
                    NTOTALFINALINTEREST = BLLConverter.GetDouble(x, "NTOTALFINALINTEREST"),
                    nCreditInterest = BLLConverter.GetDouble(x, "NCREDITINTEREST"),
                    NLEDGERBALANCE = BLLConverter.GetDouble(x, "NLEDGERBALANCE"),
                    NSHORTBALANCE = BLLConverter.GetDouble(x, "NSHORTBALANCE"),
                    NRANK = BLLConverter.GetDouble(x, "NRANK"),
                    cLocationcode = BLLConverter.GetString(x, "CLOCATIONCODE")
                }).ToList();
            }
            finally
            {
            }
            return objListInterestCalcGridSC;
        }

        #region  For Save Interest Calc Information

        /// <summary>
        /// When tnBeneficiaryTransfer is 0, the uploaded file named in tcXmlFile is loaded from the
        /// download folder, decompressed and deserialized into client entries. Each entry's code is
        /// looked up, and only codes found in the database are kept. If none remain, it throws with
        /// A.AY.d45. Any other transfer value skips all of this and saves with an empty list.
        /// </summary>
        public string SaveIntCalc(ModBreakupParamSC _Param)
        {
            string lcmsgerror = string.Empty;

            List<ModSubCharStatus> ModSubCC = new List<ModSubCharStatus>();

            if (_Param.tnBeneficiaryTransfer.Equals(0))
            {
                // GetDownloadFilePath rejects names that resolve outside the download folder, so
                // the file read happens only after that check.
                var vUncompressed = Compressor.ConvertFileToByteArr(GetDownloadFilePath(bllBase.getDownloadPath("", false), _Param.tcXmlFile));
                // The compressed byte array and then the decompressed array are nulled once used,
                // so each large buffer can be reclaimed before the per-client queries run.
                var datauncom = Compressor.getUncompressByteArray(vUncompressed);
                vUncompressed = null;
                DataTable dtCClientcode = null;
                List<Model.ModSubCharStatus> encodeddata = Serialization.Server.Deserialize(datauncom) as List<Model.ModSubCharStatus>;
                datauncom = null;
                foreach (var item in encodeddata)
                {
                    // One query runs per entry. The code is trimmed and its quotes doubled, and
                    // the firm number is appended. For example, three uploaded codes where two
                    // exist give two entries, each holding the first column of the database row
                    // rather than the uploaded text.
                    string lcCmdText = A.AY.d42 + item.CCLIENTCODE.Trim().Replace("'", "''") + A.AY.d43 + currUserObj.FirmNumber + A.AY.d44;
                    dtCClientcode = new dalLDClassLibrary(currUserObj).LD_DataTable(lcCmdText, true);
                    if (dtCClientcode != null && dtCClientcode.Rows.Count > 0)
                    {
                        ModSubCC.Add(new ModSubCharStatus
                        {
                            CCLIENTCODE = Convert.ToString(dtCClientcode.Rows[0][0])
                        }
                        );
                    }
                }
                encodeddata = null;
                dtCClientcode = null;
                if (ModSubCC.Count() <= 0)
                    throw new Exception(A.AY.d45);
            }


            // The same DAL call handles both transfer modes. The collected list, empty in the
            // non-zero mode, and the mode value decide what it saves.
            lcmsgerror = new DALInterestCalc(currUserObj).SaveIntrestCalc(ModSubCC, _Param.tnBeneficiaryTransfer);
            ModSubCC = null;
            _Param = null;

            string lcErrString = string.Empty;
            // The returned message is checked for error content. If ErrorHelper finds one, its
            // extracted text is thrown; otherwise the original message goes back to the caller.
            if (ErrorHelper.HasError(lcmsgerror, out lcErrString))
            {
                throw new Exception(lcErrString);
            }
            return lcmsgerror;


        }

        /// <summary>
        /// Joins the base path and file name as given, then resolves both to full paths. It throws
        /// ArgumentException unless the name is non-blank and the full path lies under the base and
        /// is longer than it. For example, base "C:\dl\" with "a.xml" returns "C:\dl\a.xml", but
        /// "..\a.xml" resolves to "C:\a.xml" and throws. The comparison ignores case.
        /// </summary>
        private static string GetDownloadFilePath(string lcBasePath, string lcFileName)
        {
            string lcPath = (lcBasePath ?? string.Empty) + (lcFileName ?? string.Empty);
            // With no base, the current directory plus a trailing separator serves as the root.
            // For example, "C:\work" becomes "C:\work\", so a sibling folder like "C:\workX"
            // cannot pass the prefix test.
            string lcBaseFull = string.IsNullOrEmpty(lcBasePath)
                ? Path.GetFullPath(".").TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar
                : Path.GetFullPath(lcBasePath);
            string lcFull = Path.GetFullPath(lcPath);
            if (string.IsNullOrWhiteSpace(lcFileName) || lcFull.Length <= lcBaseFull.Length
                || !lcFull.StartsWith(lcBaseFull, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Invalid file name.", "lcFileName");
            // The joined path is returned unresolved, exactly as built from the two inputs. Only
            // its resolved form was checked.
            return lcPath;
        }


        #endregion
    }

}
