/*
 * Builds contract-file output for the current user's firm, working between the data-access classes
 * and the compressed results the callers receive. Small mapper methods turn DataTables into
 * ContractFileGenerationSc or getSettlementMaster lists, and public methods wrap those lists with
 * Compressor. The two GenerateContract methods run the main path. They resolve date ranges and
 * settlements, build filter strings, call MergedContract, then write XML, finance-balance,
 * open-position and digital CSV files and render contract reports. Every DAL and BLL object is
 * created per call from CurrUserObj, so the constructor's user must be set before any method runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using BLL.Report.Helper;
using DAL;
using Model;
using Model.MainReport;
using Serialization;

namespace BLL
{
    /// <summary>
    /// Every method works for the user given to the constructor. That user's firm number and user
    /// name scope the SQL filters, the firm lookup and the option-history log entries.
    /// </summary>
    public class BLLContractFileGen : BllDisposable
    {
        /// <summary>
        /// Set only by the constructor. Each DAL call gets this object, and its FirmNumber and
        /// UserName are read directly in getCommodity, getCom and the firm-specific CSV naming.
        /// </summary>
        private modUser CurrUserObj { get; set; }

        /// <summary>
        /// Both fields are passed unchanged to every MergedContract call. Nothing in this class
        /// assigns them, so MergedContract always receives false and 0.
        /// </summary>
        bool repopulate = false;
        int currentrunning = 0;

        public BLLContractFileGen(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Doubles every single quote so the value can sit inside a single-quoted SQL literal that
        /// is built by concatenation. For example, O'Neil becomes O''Neil. A null input returns
        /// null, and concatenating that null yields an empty literal.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns the commodity number of the current user's firm and, through the out parameter,
        /// that user's profile download folder. The folder stays empty when no license row matches.
        /// </summary>
        public int getCommodity(out string tcProfileDownLoadFldr, string tcFirmNumber = "")
        {
            tcProfileDownLoadFldr = string.Empty;
            // Only the first column of the first row is read, and it is trimmed. The firm number
            // and user name come from CurrUserObj rather than from tcFirmNumber.
            DataTable dt = new dalLDClassLibrary(CurrUserObj).LD_DataTable("Select tcProfileDownLoadFldr From Lic_Master Where tcFirmNum = '" + SqlText(CurrUserObj.FirmNumber) + "' And tcUserId = '" + SqlText(CurrUserObj.UserName) + "'", true);
            if (dt != null && dt.Rows.Count > 0) tcProfileDownLoadFldr = Convert.ToString(dt.Rows[0][0]).Trim();
            // The firm master is fetched with tcFirmNumber, which may be empty by default. getCom
            // still keeps only rows for CurrUserObj.FirmNumber, so the result always belongs to
            // the current user's firm.
            DataTable dtc = new dalLDClassLibrary(CurrUserObj).GetFirmMaster(tcFirmNumber);
            return getCom(dtc);
        }

        /// <summary>
        /// Maps each firm row to lnCommodity and a trimmed tcFirmNum, keeps only rows equal to the
        /// current user's firm number, and returns the commodity of the first match.
        /// </summary>
        public int getCom(DataTable dt)
        {
            List<ContractFileGenerationSc> lstCom = null;
            lstCom = dt.Rows.Cast<DataRow>().Select(row => new ContractFileGenerationSc()
            {
                lnCommodity = bllBase.Int32(row["lnCommodity"]),
                lcFirmNum = bllBase.String(row["tcFirmNum"], true)
            }).Where(x => x.lcFirmNum == CurrUserObj.FirmNumber).ToList();
            // When no row matches the current firm, the list is empty and indexing it throws
            // ArgumentOutOfRangeException, so callers need at least one matching firm row.
            return lstCom[0].lnCommodity;
        }

        /// <summary>
        /// Fetches the ranges between the two dates and returns them compressed as a
        /// ContractFileGenerationSc list. Each item carries only DateRange.
        /// </summary>
        public clsZipFile GetDateRange(DateTime ldStartDate, DateTime ldEndDate)
        {
            DataTable dtl = new DAL.DALContractFileGen(CurrUserObj).getDateRange(ldStartDate, ldEndDate);
            return Compressor.Execute<List<ContractFileGenerationSc>>(getDateList(dtl));
        }

        /// <summary>
        /// Each row's "range" text is split on '-', and only the first piece is parsed as a date.
        /// For a value shaped like "X-Y", only X is parsed. Every row yields one item, in table
        /// order.
        /// </summary>
        public List<ContractFileGenerationSc> getDateList(DataTable tblDate)
        {
            List<ContractFileGenerationSc> lstCom = null;
            lstCom = tblDate.Rows.Cast<DataRow>().Select(row => new ContractFileGenerationSc()
            {
                DateRange = bllBase.DateTime(Convert.ToString(row["range"]).Split('-')[0])
            }).ToList();
            return lstCom;
        }

        /// <summary>
        /// Builds an SQL condition that limits derivative settlements to the selected
        /// exchange/group and exchange/operation pairs, then loads the matching settlements. They
        /// are returned both as a plain list through lstFinalSettl and as a compressed copy.
        /// </summary>
        public clsZipFile getDerSett(DateTime ldStartDate, DateTime ldEndDate, List<getSettlementMaster> lstSettle, out List<getSettlementMaster> lstFinalSettl)
        {
            string cmdescode = string.Empty;
            string operation = string.Empty;
            string settleCon = string.Empty;
            lstFinalSettl = new List<getSettlementMaster>();
            // Each item adds one quoted, concatenated code to each list. For two settlements with
            // exchange A, groups G1 and G2 and operation O, cmdescode becomes 'AG1' , 'AG2' and
            // operation becomes 'AO' , 'AO'.
            for (int i = 0; i < lstSettle.Count; i++)
            {
                // The last item gets no separator, so the list never ends with a dangling comma.
                string separator = i == lstSettle.Count - 1 ? string.Empty : " , ";
                cmdescode = cmdescode + "'" + SqlText(lstSettle[i].EXCHCODE + lstSettle[i].GROUPCODE) + "'" + separator;
                operation = operation + "'" + SqlText(lstSettle[i].EXCHCODE + lstSettle[i].OPERATION) + "'" + separator;
            }
            // The tuple IN on (lnCommodity, lnDerSettNo) keeps only derivative rows whose
            // settlement appears in LSETTLEMENT for a matching exchange+group and
            // exchange+operation. The two sides are compared as concatenated strings, exactly as
            // built above.
            settleCon = " And (lnCommodity, lnDerSettNo) In (Select Distinct lnCommodity, lnSettNo From LSETTLEMENT  " +
                                    " Where (tcExchange + tcScripGroup)  In  (" + cmdescode + ") And (tcExchange + " +
                                    " tcOperation) In (" + operation + "))";
            DataTable dt = new DALContractFileGen(CurrUserObj).getSettlement(ldStartDate, ldEndDate, settleCon);
            lstFinalSettl = getSettList(dt);
            return Compressor.Execute<List<getSettlementMaster>>(lstFinalSettl);
        }

        /// <summary>
        /// Maps settlement rows to getSettlementMaster and trims the text columns. VALLAN and
        /// OP_DATE are stored as text, and derivativescontractPDF parses them back with
        /// bllBase.Int32 and bllBase.DateTime.
        /// </summary>
        public List<getSettlementMaster> getSettList(DataTable tblSett)
        {
            List<getSettlementMaster> lstSett = null;
            lstSett = tblSett.Rows.Cast<DataRow>().Select(row => new getSettlementMaster()
            {
                EXCHCODE = bllBase.String(row["tcExchange"], true),
                GROUPCODE = bllBase.String(row["tcScripGroup"], true),
                GROUPNAME = bllBase.String(row["tcGroupName"], true),
                OPERATION = bllBase.String(row["tcOperation"], true),
                WAPOPERATION = bllBase.String(row["tcWapOperation"], true),
                VALLAN = bllBase.Int32(row["lnValLan"]).ToString(),
                OP_DATE = bllBase.DateTime(row["tdTranDate"]).ToString()
            }).ToList();
            return lstSett;
        }

        /// <summary>
        /// The archive name is the given prefix plus a generated name from bllBase.getFileName. The
        /// method returns only that path, and the clsZipFile returned by createZip is not passed
        /// on.
        /// </summary>
        public string CreateZip(List<string> arr, string lcFileName = "Contract_Merge_File")
        {
            string zipPath = lcFileName + bllBase.getFileName();
            clsZipFile zipFile = Compressor.createZip(zipPath, arr.ToArray());
            return zipPath;
        }

        /// <summary>
        /// Loads all settlements available for selection and returns them compressed. Unlike
        /// getSettList, the rows here carry no VALLAN or OP_DATE.
        /// </summary>
        public clsZipFile getSettle()
        {
            DataTable dt = new DALContractFileGen(CurrUserObj).getSettle();
            return Compressor.Execute<List<getSettlementMaster>>(FillContractClientMasterListSettleSC(dt));
        }

        /// <summary>
        /// Maps only the exchange, group, group name and both operation columns, with each value
        /// trimmed. The catch block rethrows without changing the outcome.
        /// </summary>
        private List<getSettlementMaster> FillContractClientMasterListSettleSC(DataTable dtSettle)
        {
            List<getSettlementMaster> lstSett = null;
            try
            {
                lstSett = dtSettle.Rows.Cast<DataRow>().Select(row => new getSettlementMaster()
                {
                    EXCHCODE = bllBase.String(row["tcExchange"], true),
                    GROUPCODE = bllBase.String(row["tcScripGroup"], true),
                    GROUPNAME = bllBase.String(row["tcGroupName"], true),
                    WAPOPERATION = bllBase.String(row["tcWapOperation"], true),
                    OPERATION = bllBase.String(row["tcOperation"], true)
                }).ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return lstSett;
        }
        /// <summary>
        /// Records an option-history entry that includes both dates in dd-MMM-yyyy form, then
        /// returns the distinct client master rows for the range, compressed.
        /// </summary>
        public clsZipFile GetClient(DateTime startDate, DateTime endDate)
        {
            // 983 is the activity id passed to OptionHistory. The same id is used in
            // derivativescontractPDF.
            int activiyid = 983;
            string log = "Client Master Report (Start Date : " + startDate.ToString("dd-MMM-yyyy") + "  End Date : " + endDate.ToString("dd-MMM-yyyy") + ")";
            new dalLDClassLibrary(CurrUserObj).OptionHistory("Contract File Generation/Export Contract File", log, activiyid);
            DataTable dt = new DALContractFileGen(CurrUserObj).GetClient(startDate, endDate);
            List<ContractFileGenerationSc> lstClient = FillClientMasterGroupList(dt);
            return Compressor.Execute<List<ContractFileGenerationSc>>(lstClient, true, false, "");
        }
        /// <summary>
        /// Reads eight client attributes per row and collapses rows whose eight trimmed values are
        /// all identical. The result is sorted by client name.
        /// </summary>
        private List<ContractFileGenerationSc> FillClientMasterGroupList(DataTable dt)
        {
            List<ContractFileGenerationSc> lstClient = new List<ContractFileGenerationSc>();
            List<ContractFileGenerationSc> lst = null;
            try
            {
                lstClient = dt.Rows.Cast<DataRow>().Select(row => new ContractFileGenerationSc()
                {
                    lcClientCode = bllBase.String(row["tcClient2"], true),
                    lcClientName = bllBase.String(row["tcClientName1"], true),
                    lcBrCode = bllBase.String(row["tcBranch"], true),
                    lcFamily = bllBase.String(row["tcFamily"], true),
                    lcDealerCode = bllBase.String(row["tcDealerCode"], true),
                    lcIntroducerCode = bllBase.String(row["tcIntroducer"], true),
                    lcTeamLeader = bllBase.String(row["tcTeamLeader"], true),
                    lcRelationshipCode = bllBase.String(row["tcRelManager"], true),
                }).ToList();

                // Grouping on every mapped field removes exact duplicates, so a client with two
                // different branches still appears twice.
                lst = lstClient.GroupBy(test => new
                {
                    test.lcClientCode,
                    test.lcClientName,
                    test.lcBrCode,
                    test.lcFamily,
                    test.lcDealerCode,
                    test.lcIntroducerCode,
                    test.lcTeamLeader,
                    test.lcRelationshipCode
                })
                .Select(grp => new ContractFileGenerationSc()
                {
                    lcClientCode = grp.Key.lcClientCode,
                    lcClientName = grp.Key.lcClientName,
                    lcBrCode = grp.Key.lcBrCode,
                    lcFamily = grp.Key.lcFamily,
                    lcDealerCode = grp.Key.lcDealerCode,
                    lcIntroducerCode = grp.Key.lcIntroducerCode,
                    lcTeamLeader = grp.Key.lcTeamLeader,
                    lcRelationshipCode = grp.Key.lcRelationshipCode
                }).OrderBy(x => x.lcClientName).ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return lst;
        }

        /// <summary>
        /// Produces merged contract output for the given dates, settlements and clients. It returns
        /// a compressed container holding the serialized client list, or null when the range has no
        /// dates. The out parameters return the report files, the dataset XML, the digital CSV, the
        /// open-position file and the finance-balance file that were written.
        /// </summary>
        public clsZipFile GenerateContract(DateTime ldStartDate, DateTime ldEndDate, List<getSettlementMaster> lstBookSettle, List<ContractFileGenerationSc> lstFinalClient, int tnIgnoreinstitution,
            int tnIgnoresubbroker, int tnPrintbouncedcontract, int tnOnlyfailures, int tnIgnoreeconfirm, int tnIgnoreFamily, string tcDigitalprovider, string tcReportLoc, int tnOnlyEConfirm, string ReportLocation, int tnAnglselection,
            int tnGSTContract, int tnEnableclearcorp, out List<string> VFilePaths, out string vXmlFilePath, out string datPath, out string VOpenPosFile, out string vFinanceBalFileName, int tnClubbedmastersettings)
        {
            string lNewShiftApproveDate = "";
            string lForceShifts = "";
            List<ListContainer> listObj = new List<ListContainer>();
            vFinanceBalFileName = string.Empty;
            VFilePaths = new List<string>();
            VOpenPosFile = string.Empty;
            string vInstitution = "";
            string lExchangeList = "";
            string ExchangeCode = string.Empty;
            string BseExchangeCode = string.Empty;
            string exchangegroup = string.Empty;
            string exchangelist = string.Empty;
            string exchangegroup2 = string.Empty;
            string exchangegroup3 = string.Empty;
            string exchangegroup1 = string.Empty;
            string clientlist_ = "";
            string exchangecodelist = string.Empty;
            string operationlist = string.Empty;
            vXmlFilePath = string.Empty;
            datPath = string.Empty;
            string Operation = string.Empty;
            DataTable dtDigital = new DataTable();
            List<CpOpenPosition> OpenPosition = new List<CpOpenPosition>();
            // A blank report location falls back to a fixed local folder. The digital CSV copy and
            // the DAL calls later use this value.
            if (string.IsNullOrWhiteSpace(ReportLocation))
                ReportLocation = "C:\\Contracter";
            try
            {
                List<CpmmonContractEntity> lstcp = new List<CpmmonContractEntity>();
                List<ContractFileGenerationSc> lstClient = new List<ContractFileGenerationSc>();
                DataSet dset = new DataSet();
                // Firm details are fetched once, before any contract query, and their first table
                // is appended to the contract dataset later.
                DataSet dsetFirm = new DAL.dalContracts(CurrUserObj).GetFirmDetails();
                List<ContractFileGenerationSc> lstSettFinal = null;
                List<CpFinanceBalance> lstFinanceBalance = new List<CpFinanceBalance>();
                // The same range parsing as getDateList. Only the first range is used further
                // down, because the processing loop runs once.
                DataTable dt = new DALContractFileGen(CurrUserObj).getDateRange(ldStartDate, ldEndDate);
                lstSettFinal = dt.Rows.Cast<DataRow>().Select(row => new ContractFileGenerationSc()
                {
                    DateRange = bllBase.DateTime(Convert.ToString(row["range"]).Split('-')[0])
                }).ToList();
                string clientlist_new = string.Empty;

                // Client codes are joined with " , " and no quotes around each code. For codes C1
                // and C2 the list is "C1 , C2". Quotes inside a code are doubled by SqlText.
                for (int i = 0; i < lstFinalClient.Count; i++)
                {
                    clientlist_new = i == lstFinalClient.Count - 1 ? string.Empty : " , ";
                    clientlist_ = clientlist_ + SqlText(lstFinalClient[i].lcClientCode) + clientlist_new;
                }

                List<getSettlementMaster> lstFinalSett = new List<getSettlementMaster>();
                // Called only for its out list of derivative settlements. That list supplies the
                // distinct exchange codes and operations below, and the compressed return value is
                // not used.
                getDerSett(ldStartDate, ldEndDate, lstBookSettle, out lstFinalSett);
                string testlist = string.Empty;
                string exchangegroup2_ = string.Empty;
                string exchangegroup_ = string.Empty;
                // Every selected settlement is formatted through the same string-table pattern
                // into testlist. A separate copy goes into exchangegroup_ when GROUPCODE is
                // exactly "PEM" and into exchangegroup2_ otherwise.
                foreach (getSettlementMaster bookSettlement in lstBookSettle)
                {
                    string testlist_ = string.Format(Reports.StringTable.Get(365433), bookSettlement.EXCHCODE, bookSettlement.GROUPCODE);
                    if (bookSettlement.GROUPCODE == "PEM")
                        exchangegroup_ += testlist_;
                    else
                        exchangegroup2_ += testlist_;
                    testlist += testlist_;
                }

                // When the range query returned no dates, VFilePaths becomes null and the method
                // returns null before any contract query or file write.
                if (lstSettFinal.Count == 0 || lstSettFinal == null)
                {
                    VFilePaths = null;
                    return null;
                }

                // Builds two " , "-separated lists without duplicates. A value is skipped when the
                // accumulated text already contains it as a substring.
                foreach (getSettlementMaster finalSettlement in lstFinalSett)
                {
                    string separator = " , ";
                    if (!exchangecodelist.Contains(finalSettlement.EXCHCODE))
                        exchangecodelist = exchangecodelist + finalSettlement.EXCHCODE + separator;
                    if (!operationlist.Contains(finalSettlement.OPERATION))
                        operationlist = operationlist + finalSettlement.OPERATION + separator;
                }

                // The loop always runs once with i = 0, so every use of lstSettFinal[i] reads the
                // first date range.
                for (int i = 0; i < 1; i++)
                {
                    if (!string.IsNullOrEmpty(testlist))
                    {
                        // Each built list loses its last three characters and is then wrapped
                        // between two string-table values. The group-specific lists are rebuilt
                        // only when they hold more than three characters, so an empty group list
                        // stays empty.
                        testlist = Reports.StringTable.Get(54035) + testlist.Substring(0, testlist.Length - 3) + Reports.StringTable.Get(206976);
                        if (!string.IsNullOrWhiteSpace(exchangegroup2_) && exchangegroup2_.Length > 3)
                            exchangegroup2_ = Reports.StringTable.Get(54035) + exchangegroup2_.Substring(0, exchangegroup2_.Length - 3) + Reports.StringTable.Get(206976);
                        if (!string.IsNullOrWhiteSpace(exchangegroup_) && exchangegroup_.Length > 3)
                            exchangegroup_ = Reports.StringTable.Get(54035) + exchangegroup_.Substring(0, exchangegroup_.Length - 3) + Reports.StringTable.Get(206976);
                        // Each appended entry ends with the three-character " , ", so dropping
                        // three characters removes the final separator. For example, "X , Y , "
                        // becomes "X , Y".
                        exchangecodelist = exchangecodelist.Length >= 3 ? exchangecodelist.Substring(0, exchangecodelist.Length - 3) : exchangecodelist;
                        operationlist = operationlist.Length >= 3 ? operationlist.Substring(0, operationlist.Length - 3) : operationlist;
                        // Every filter variant below is derived from the same settlement text by
                        // string-table replacements. ExchangeCode keeps the non-"PEM" list
                        // unchanged, and BseExchangeCode is the "PEM" list with one replacement.
                        ExchangeCode = exchangegroup2_;
                        BseExchangeCode = exchangegroup_.Replace(Reports.StringTable.Get(201273), Reports.StringTable.Get(365695));
                        exchangegroup = testlist.Replace(Reports.StringTable.Get(201273), Reports.StringTable.Get(365710)).Replace(Reports.StringTable.Get(365723), Reports.StringTable.Get(365736));
                        exchangelist = testlist.Replace(Reports.StringTable.Get(201273), Reports.StringTable.Get(365755)).Replace(Reports.StringTable.Get(365772), Reports.StringTable.Get(304234));
                        exchangegroup2 = testlist.Replace(Reports.StringTable.Get(201273), Reports.StringTable.Get(365789));
                        exchangegroup3 = testlist.Replace(Reports.StringTable.Get(201273), Reports.StringTable.Get(365812)).Replace(Reports.StringTable.Get(365772), Reports.StringTable.Get(365847)).Replace(Reports.StringTable.Get(365723), Reports.StringTable.Get(202624)).Replace(Reports.StringTable.Get(304270), Reports.StringTable.Get(200966));
                        exchangegroup1 = testlist.Replace(Reports.StringTable.Get(201273), Reports.StringTable.Get(365866)).Replace(Reports.StringTable.Get(365772), Reports.StringTable.Get(304234)).Replace(Reports.StringTable.Get(365723), Reports.StringTable.Get(365879));

                        // The product master table is renamed PrdInst because FillContractList
                        // later looks up the appended copy by that name.
                        DataTable tblReport = new dalClientInformation(CurrUserObj).ProductMasterDetail();
                        tblReport.TableName = "PrdInst";
                        string lastnotfullSettlement = string.Empty;
                        // This single call produces the whole contract dataset. Its positional
                        // arguments follow the DAL signature, so adding or reordering a parameter
                        // there means changing this call and the matching call in
                        // GenerateContractBritevan.
                        dset = new DAL.dalContracts(CurrUserObj).MergedContract(ExchangeCode, BseExchangeCode, exchangegroup, exchangegroup1, exchangegroup3, exchangelist, exchangegroup2,
                        clientlist_, exchangecodelist, lstSettFinal[i].DateRange, tnPrintbouncedcontract, tnOnlyfailures, tnAnglselection, repopulate, operationlist, lExchangeList, currentrunning, 1, 0, 0,
                        tnIgnoresubbroker, tnIgnoreeconfirm, tnIgnoreFamily, vInstitution, tnIgnoreinstitution, string.Empty, string.Empty, out Operation, false, string.Empty, 0, true,
                        ldStartDate, ldEndDate, tnClubbedmastersettings, lastnotfullSettlement, lNewShiftApproveDate, lForceShifts, true, "SHI", tnGSTContract, 1, 0, tnEnableclearcorp, 0, 0, 0, true, 0, 0, 0, 0);

                        // Output is written only when the dataset has a tblcontract table with
                        // rows. Otherwise the loop writes nothing, lstClient stays empty and no
                        // report paths are added.
                        if (dset != null && dset.Tables.Count > 0 && dset.Tables["tblcontract"].Rows.Count > 0)
                        {
                            // Financial Barcode Report
                            lstFinanceBalance.AddRange(new bllContracts(CurrUserObj).FillFinanceBalanceSC(dset.Tables["tblFinBalance"]));
                            // The finance-balance rows from tblFinBalance are serialized to a file
                            // named from a string-table pattern, an adjusted download path and a
                            // generated file name. That path is returned through
                            // vFinanceBalFileName.
                            vFinanceBalFileName = string.Format(Reports.StringTable.Get(365998), bllBase.getDownloadPath("").Replace(Reports.StringTable.Get(366043), Reports.StringTable.Get(366052)).Replace(@"\Download\", Reports.StringTable.Get(366052)), bllBase.getFileName());
                            File.WriteAllBytes(vFinanceBalFileName, Server.Serialize(lstFinanceBalance));

                            // The firm table and the PrdInst copy are appended after the DAL
                            // tables, so positional indexes such as Tables[0], Tables[1] and
                            // Tables[6] still point to the DAL's own tables.
                            if (dsetFirm.Tables.Count > 0)
                                dset.Tables.Add(dsetFirm.Tables[0].Copy());
                            dset.Tables.Add(tblReport.Copy());
                            #region Open Position
                            // Open positions are collected only when tnAnglselection is 52. They
                            // are read from the dataset's seventh table by position, and the same
                            // condition writes them to a file after the loop.
                            if (tnAnglselection == 52)
                            {
                                OpenPosition.AddRange(new bllContracts(CurrUserObj).FillContOpenPositionSC(dset.Tables[6]));
                            }
                            #endregion

                            // With tnOnlyEConfirm set to 1, digital-contract rows are gathered and
                            // a report is rendered immediately. Otherwise contracts are
                            // accumulated in lstcp and rendered once after the loop.
                            if (tnOnlyEConfirm == 1)
                            {
                                DataTable dtdigital = new DAL.dalContracts(CurrUserObj).ContdigitalclifilterDataTbl(lstSettFinal[i].DateRange, 1, 0, clientlist_, "", tcDigitalprovider, ReportLocation, tnPrintbouncedcontract, tnOnlyfailures, ExchangeCode,
                                    BseExchangeCode, tnIgnoreeconfirm, tnIgnoreFamily, 1, 1, 0.0, 0.0, exchangelist, tnIgnoresubbroker, ReportLocation);
                                if (dtdigital != null && dtdigital.Rows.Count > 0)
                                {
                                    DataView viewWithDistinctRecords = new DataView(dtdigital);
                                    // ToTable(true, ...) keeps distinct rows over the twenty
                                    // listed columns only, and Merge appends them to the running
                                    // dtDigital table.
                                    DataTable newTable = viewWithDistinctRecords.ToTable(true,
                                        new string[]{ Reports.StringTable.Get(366067), Reports.StringTable.Get(366082), "tcClient2", Reports.StringTable.Get(203993), Reports.StringTable.Get(366099),
                                      Reports.StringTable.Get(366118), Reports.StringTable.Get(306251), Reports.StringTable.Get(204071), Reports.StringTable.Get(286157), Reports.StringTable.Get(65798),
                                      Reports.StringTable.Get(366137), Reports.StringTable.Get(366150), Reports.StringTable.Get(366169), Reports.StringTable.Get(31338), Reports.StringTable.Get(366182),
                                      Reports.StringTable.Get(366201), Reports.StringTable.Get(303458), Reports.StringTable.Get(131578), Reports.StringTable.Get(366220), Reports.StringTable.Get(291608) });
                                    dtDigital.Merge(newTable);
                                }

                                // The full dataset, including its schema, is written to a newly
                                // named XML file, whose path is returned through vXmlFilePath.
                                vXmlFilePath = string.Format(Reports.StringTable.Get(125804), bllBase.getDownloadPath("").Replace(@"\Download\", Reports.StringTable.Get(366052)).Replace(@"\Download\", Reports.StringTable.Get(366052)), bllBase.getFileName());
                                dset.WriteXml(vXmlFilePath, XmlWriteMode.WriteSchema);
                                lstClient.AddRange(FillContractClientMasterListSC(dset.Tables[0], dset.Tables[1], lstSettFinal[i].DateRange));

                                // The contract list is built from the contract, product and two
                                // other named tables, for the first date range.
                                lstcp = new bllContracts(CurrUserObj).FillContractList(dset.Tables["tblcontract"], dset.Tables["PrdInst"], dset.Tables["tween"], dset.Tables["WapOprWap"], lstSettFinal[i].DateRange, 0, "", Reports.StringTable.Get(366271));
                                // Only the first path that ReportHelper.Logic returns is kept, and
                                // only when at least one contract was produced.
                                if (lstcp != null && lstcp.Count > 0)
                                    VFilePaths.Add(new Report.Helper.ReportHelper().Logic(lstcp, tcReportLoc)[0]);
                            }
                            else
                            {
                                vXmlFilePath = string.Format(Reports.StringTable.Get(125804), bllBase.getDownloadPath("").Replace(@"\Download\", Reports.StringTable.Get(366052)).Replace(@"\Download\", Reports.StringTable.Get(366052)), bllBase.getFileName());
                                dset.WriteXml(vXmlFilePath, XmlWriteMode.WriteSchema);
                                lstClient.AddRange(FillContractClientMasterListSC(dset.Tables[0], dset.Tables[1], lstSettFinal[i].DateRange));
                                // In this branch, contracts are added to lstcp without rendering.
                                // Logic22 renders all of them after the loop.
                                lstcp.AddRange(new bllContracts(CurrUserObj).FillContractList(dset.Tables["tblcontract"], dset.Tables["PrdInst"], dset.Tables["tween"], dset.Tables["WapOprWap"], lstSettFinal[i].DateRange, 0, "", Reports.StringTable.Get(366271)));
                            }
                        }
                    }
                }
                // The digital CSV is written only in e-confirm mode and only when at least one
                // distinct digital row was collected.
                if (tnOnlyEConfirm == 1 && dtDigital != null && dtDigital.Rows.Count > 0)
                {
                    // By default the CSV file name combines a fixed prefix and a new GUID, so
                    // repeated runs never overwrite each other.
                    string path = bllBase.getDownloadPath("").Replace(Reports.StringTable.Get(366043), Reports.StringTable.Get(366052)).Replace(@"\Download\", Reports.StringTable.Get(366052)) + @"\ContractDat\" + "Digital" + Guid.NewGuid().ToString() + ".csv";
                    // For one specific firm number, the name is replaced with a string-table
                    // prefix and the current time in a string-table format. With that name, two
                    // runs using the same formatted time would share a file name.
                    if (CurrUserObj.FirmNumber == Reports.StringTable.Get(65221))
                    {
                        string downloadPath = bllBase.getDownloadPath("").Replace(Reports.StringTable.Get(366043), Reports.StringTable.Get(366052)).Replace(@"\Download\", Reports.StringTable.Get(366052));
                        string filePrefix = Reports.StringTable.Get(366313);
                        DateTime now = DateTime.Now;
                        path = downloadPath + filePrefix + now.ToString(Reports.StringTable.Get(64476)) + ".csv";
                    }
                    datPath = path;
                    new DAL.dalContracts(CurrUserObj).DigitalDatFile(dtDigital, path);

                    // The written CSV is also copied into ReportLocation. An existing file with
                    // the same name is deleted first, because File.Copy without overwrite throws
                    // when the target exists.
                    string targetPath = Path.Combine(ReportLocation, Path.GetFileName(path));
                    if (File.Exists(targetPath))
                        File.Delete(targetPath);
                    File.Copy(path, targetPath);
                }
                if (tnAnglselection == 52)
                {
                    VOpenPosFile = string.Format(Reports.StringTable.Get(366324), bllBase.getDownloadPath("").Replace(Reports.StringTable.Get(366043), Reports.StringTable.Get(366052)).Replace(@"\Download\", Reports.StringTable.Get(366052)), bllBase.getFileName());
                    File.WriteAllBytes(VOpenPosFile, Server.Serialize(OpenPosition));
                }
                // Outside e-confirm mode, the report paths are the result of Logic22 over all
                // accumulated contracts. This replaces the list created at the start of the
                // method.
                if (tnOnlyEConfirm != 1) VFilePaths = new Report.Helper.ReportHelper().Logic22(lstcp, tcReportLoc);

                // Only the client list is returned. It is serialized with ExeByte, wrapped in a
                // container collection and compressed.
                listObj = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(lstClient) });
                return Compressor.Execute<List<ListContainer>>(listObj);
            }
            catch (Exception ex)
            {
                // Any failure is appended, with its message and stack trace, to a fixed log file
                // and then thrown again to the caller.
                XmlFileWriter.FileWrite(@"C:\Exercise\EvtaRia\EvtaRia\GenerateContract", ex.Message + ">>" + ex.StackTrace);
                throw ex;
            }
        }
        /// <summary>
        /// Follows the same steps as GenerateContract, but returns a status string: "NA" when the
        /// range has no dates and "Success" when it finishes. The caller reads the out parameters,
        /// because the compressed client list is built and not returned. It can also take the
        /// contract dataset from a saved XML file, and it sorts contracts by date.
        /// </summary>
        public string GenerateContractBritevan(DateTime ldStartDate, DateTime ldEndDate, List<getSettlementMaster> lstBookSettle, List<ContractFileGenerationSc> lstFinalClient, int tnIgnoreinstitution,
            int tnIgnoresubbroker, int tnPrintbouncedcontract, int tnOnlyfailures, int tnIgnoreeconfirm, int tnIgnoreFamily, string tcDigitalprovider, string tcReportLoc, int tnOnlyEConfirm, string ReportLocation, int tnAnglselection,
            out List<string> VFilePaths, out string vXmlFilePath, out string datPath, out string VOpenPosFile, out string vFinanceBalFileName, int tnClubbedmastersettings, int tnPrintsummary)
        {
            List<ListContainer> listObj = new List<ListContainer>();
            vFinanceBalFileName = string.Empty;
            VFilePaths = new List<string>();
            VOpenPosFile = string.Empty;
            string vInstitution = "";
            string lExchangeList = "";
            string ExchangeCode = string.Empty;
            string BseExchangeCode = string.Empty;
            string exchangegroup = string.Empty;
            string exchangelist = string.Empty;
            string exchangegroup2 = string.Empty;
            string exchangegroup3 = string.Empty;
            string exchangegroup1 = string.Empty;
            string clientlist_ = "";
            string exchangecodelist = string.Empty;
            string operationlist = string.Empty;
            vXmlFilePath = string.Empty;
            datPath = string.Empty;
            string Operation = string.Empty;
            DataTable dtDigital = new DataTable();
            List<CpOpenPosition> OpenPosition = new List<CpOpenPosition>();
            if (string.IsNullOrWhiteSpace(ReportLocation))
                ReportLocation = "C:\\Contracter";
            try
            {
                List<CpmmonContractEntity> lstcp = new List<CpmmonContractEntity>();
                List<ContractFileGenerationSc> lstClient = new List<ContractFileGenerationSc>();
                DataSet dset = new DataSet();
                // Firm details are loaded before the date check, so that query runs even when the
                // method returns "NA".
                DataSet dsetFirm = new DAL.dalContracts(CurrUserObj).GetFirmDetails();
                List<ContractFileGenerationSc> lstSettFinal = null;
                List<CpFinanceBalance> lstFinanceBalance = new List<CpFinanceBalance>();

                DataTable dt = new DALContractFileGen(CurrUserObj).getDateRange(ldStartDate, ldEndDate);
                lstSettFinal = dt.Rows.Cast<DataRow>().Select(row => new ContractFileGenerationSc()
                {
                    DateRange = bllBase.DateTime(Convert.ToString(row["range"]).Split('-')[0])
                }).ToList();
                string clientlist_new = string.Empty;

                for (int i = 0; i < lstFinalClient.Count; i++)
                {
                    clientlist_new = i == lstFinalClient.Count - 1 ? string.Empty : " , ";
                    clientlist_ = clientlist_ + SqlText(lstFinalClient[i].lcClientCode) + clientlist_new;
                }

                List<getSettlementMaster> lstFinalSett = new List<getSettlementMaster>();

                // As in GenerateContract, only the out list is used. It supplies the distinct
                // exchange codes and operations.
                getDerSett(ldStartDate, ldEndDate, lstBookSettle, out lstFinalSett);

                // An empty range gives VFilePaths = null and the status "NA", and no file is
                // written.
                if (lstSettFinal.Count == 0 || lstSettFinal == null)
                {
                    VFilePaths = null;
                    return "NA";
                }
                string testlist = string.Empty;
                string exchangegroup2_ = string.Empty;
                string exchangegroup_ = string.Empty;

                // Splits the selected settlements into the "PEM" list and the others, and
                // accumulates every settlement into testlist. The filter strings below are built
                // from these.
                foreach (getSettlementMaster bookSettlement in lstBookSettle)
                {
                    string testlist_ = string.Format(Reports.StringTable.Get(365433), bookSettlement.EXCHCODE, bookSettlement.GROUPCODE);

                    if (bookSettlement.GROUPCODE == "PEM")
                        exchangegroup_ += testlist_;
                    else
                        exchangegroup2_ += testlist_;
                    testlist += testlist_;
                }

                foreach (getSettlementMaster finalSettlement in lstFinalSett)
                {
                    string separator = " , ";
                    if (!exchangecodelist.Contains(finalSettlement.EXCHCODE))
                        exchangecodelist = exchangecodelist + finalSettlement.EXCHCODE + separator;
                    if (!operationlist.Contains(finalSettlement.OPERATION))
                        operationlist = operationlist + finalSettlement.OPERATION + separator;
                }

                // Runs once with i = 0, so only the first date range reaches the DAL and the
                // mapper calls.
                for (int i = 0; i < 1; i++)
                {
                    if (!string.IsNullOrEmpty(testlist))
                    {
                        testlist = Reports.StringTable.Get(54035) + testlist.Substring(0, testlist.Length - 3) + Reports.StringTable.Get(206976);
                        if (!string.IsNullOrWhiteSpace(exchangegroup2_) && exchangegroup2_.Length > 3)
                            exchangegroup2_ = Reports.StringTable.Get(54035) + exchangegroup2_.Substring(0, exchangegroup2_.Length - 3) + Reports.StringTable.Get(206976);
                        if (!string.IsNullOrWhiteSpace(exchangegroup_) && exchangegroup_.Length > 3)
                            exchangegroup_ = Reports.StringTable.Get(54035) + exchangegroup_.Substring(0, exchangegroup_.Length - 3) + Reports.StringTable.Get(206976);
                        exchangecodelist = exchangecodelist.Length >= 3 ? exchangecodelist.Substring(0, exchangecodelist.Length - 3) : exchangecodelist;
                        operationlist = operationlist.Length >= 3 ? operationlist.Substring(0, operationlist.Length - 3) : operationlist;
                        ExchangeCode = exchangegroup2_;
                        BseExchangeCode = exchangegroup_.Replace(Reports.StringTable.Get(201273), Reports.StringTable.Get(365695));
                        exchangegroup = testlist.Replace(Reports.StringTable.Get(201273), Reports.StringTable.Get(365710)).Replace(Reports.StringTable.Get(365723), Reports.StringTable.Get(365736));
                        exchangelist = testlist.Replace(Reports.StringTable.Get(201273), Reports.StringTable.Get(365755)).Replace(Reports.StringTable.Get(365772), Reports.StringTable.Get(304234));
                        exchangegroup2 = testlist.Replace(Reports.StringTable.Get(201273), Reports.StringTable.Get(365789));
                        exchangegroup3 = testlist.Replace(Reports.StringTable.Get(201273), Reports.StringTable.Get(365812)).Replace(Reports.StringTable.Get(365772), Reports.StringTable.Get(365847)).Replace(Reports.StringTable.Get(365723), Reports.StringTable.Get(202624)).Replace(Reports.StringTable.Get(304270), Reports.StringTable.Get(200966));
                        exchangegroup1 = testlist.Replace(Reports.StringTable.Get(201273), Reports.StringTable.Get(365866)).Replace(Reports.StringTable.Get(365772), Reports.StringTable.Get(304234)).Replace(Reports.StringTable.Get(365723), Reports.StringTable.Get(365879));

                        DataTable tblReport = new dalClientInformation(CurrUserObj).ProductMasterDetail();
                        tblReport.TableName = "PrdInst";
                        string lastnotfullSettlement = string.Empty;
                        // End dates before a fixed cutoff date give 0, and all later end dates
                        // give 1. The value is passed to MergedContract positionally.
                        int initcontractdecimal = ldEndDate < new DateTime(2017, 07, 01) ? 0 : 1;
                        int showSalesPerson = 0, showUnitOfMeasurement = 0, showDPCharges = 0;
                        int cliLedBalWModification = 0, showClientLedBal = 0;
                        bool showConLogo = true;
                        int showduplicate = 0, showBenAccCode = 0, showGSTNInReport = 0;

                        // A trace file with a new GUID in its name records the client list and
                        // both exchange-code filters before the dataset is produced.
                        XmlFileWriter.FileWrite(Reports.StringTable.Get(366360) + Guid.NewGuid().ToString(), clientlist_ + Reports.StringTable.Get(366381) + ExchangeCode + Reports.StringTable.Get(366394) + BseExchangeCode + Environment.NewLine);
                        // When a saved XML file exists in the download folder, the dataset is read
                        // from it instead of being queried. One table in it is renamed to
                        // tblcontract so the code below can find it.
                        if (File.Exists(bllBase.getDownloadPath("") + Reports.StringTable.Get(366413)))
                        {
                            dset.ReadXml(bllBase.getDownloadPath("") + Reports.StringTable.Get(366413));
                            if (dset.Tables[Reports.StringTable.Get(366450)] != null)
                                dset.Tables[Reports.StringTable.Get(366450)].TableName = "tblcontract";
                        }
                        else
                        {
                            // Same DAL call as in GenerateContract, but the trailing display
                            // switches are passed as locals that are all 0 except showConLogo.
                            // tnPrintsummary is forwarded from the caller.
                            dset = new DAL.dalContracts(CurrUserObj).MergedContract(ExchangeCode, BseExchangeCode, exchangegroup, exchangegroup1, exchangegroup3,
                            exchangelist, exchangegroup2, clientlist_, exchangecodelist, lstSettFinal[i].DateRange, tnPrintbouncedcontract, tnOnlyfailures, tnAnglselection,
                            repopulate, operationlist, lExchangeList, currentrunning, 1, 0, 0, tnIgnoresubbroker, tnIgnoreeconfirm, tnIgnoreFamily, vInstitution,
                            tnIgnoreinstitution, string.Empty, string.Empty, out Operation, false, string.Empty, 0, true, ldStartDate, ldEndDate, tnClubbedmastersettings,
                            lastnotfullSettlement, string.Empty, string.Empty, true, "SHI", initcontractdecimal, 1, showSalesPerson, showUnitOfMeasurement,
                            showDPCharges, cliLedBalWModification, showClientLedBal, showConLogo, showduplicate, showBenAccCode, tnPrintsummary, showGSTNInReport);
                            // Only a freshly queried dataset gets the firm table and PrdInst, and
                            // only when firm details returned a table. A dataset read from the
                            // saved file is used as stored.
                            if (dset != null && dsetFirm.Tables.Count > 0)
                            {
                                dset.Tables.Add(dsetFirm.Tables[0].Copy());
                                dset.Tables.Add(tblReport.Copy());
                            }
                        }
                        // Contract rows are ordered by a date column named through the string
                        // table, so later rendering follows that date order.
                        var contractRows = dset.Tables["tblcontract"].AsEnumerable().OrderBy(row => row.Field<DateTime>(Reports.StringTable.Get(317026)));
                        // CopyToDataTable throws when there are no rows, so an empty result is
                        // replaced by an empty clone that keeps the columns of tblcontract.
                        DataTable tblContract = contractRows.Any() ? contractRows.CopyToDataTable() : dset.Tables["tblcontract"].Clone();
                        // The sorted contract table is also written out as XML under a
                        // string-table name.
                        XmlFileWriter.DataTableToXml(tblContract, Reports.StringTable.Get(366461), true);
                        // Files are written only when the sorted table has rows. Both branches
                        // below then use tblContract, not the unsorted table in the dataset.
                        if (dset != null && dset.Tables.Count > 0 && tblContract != null && tblContract.Rows.Count > 0)
                        {
                            // Financial Barcode Report
                            lstFinanceBalance.AddRange(new bllContracts(CurrUserObj).FillFinanceBalanceSC(dset.Tables["tblFinBalance"]));
                            vFinanceBalFileName = string.Format(Reports.StringTable.Get(365998), bllBase.getDownloadPath("").Replace(@"\Download\", Reports.StringTable.Get(366052)).Replace(@"\Download\", Reports.StringTable.Get(366052)), bllBase.getFileName());
                            File.WriteAllBytes(vFinanceBalFileName, Server.Serialize(lstFinanceBalance));
                            #region Open Position
                            if (tnAnglselection == 52)
                            {
                                // The open-position rows come from the seventh table by position,
                                // and only when tnAnglselection is 52.
                                OpenPosition.AddRange(new bllContracts(CurrUserObj).FillContOpenPositionSC(dset.Tables[6]));
                            }
                            #endregion

                            if (tnOnlyEConfirm == 1)
                            {
                                DataTable dtdigital = new DAL.dalContracts(CurrUserObj).ContdigitalclifilterDataTbl(lstSettFinal[i].DateRange, 1, 0, clientlist_, "", tcDigitalprovider, ReportLocation, tnPrintbouncedcontract, tnOnlyfailures, ExchangeCode,
                                    BseExchangeCode, tnIgnoreeconfirm, tnIgnoreFamily, 1, 1, 0.0, 0.0, exchangelist, tnIgnoresubbroker, ReportLocation);
                                if (dtdigital != null && dtdigital.Rows.Count > 0)
                                {
                                    DataView viewWithDistinctRecords = new DataView(dtdigital);
                                    DataTable newTable = viewWithDistinctRecords.ToTable(true,
                                        new string[]{ Reports.StringTable.Get(366067), Reports.StringTable.Get(366082), "tcClient2", Reports.StringTable.Get(203993), Reports.StringTable.Get(366099),
                                      Reports.StringTable.Get(366118), Reports.StringTable.Get(306251), Reports.StringTable.Get(204071), Reports.StringTable.Get(286157), Reports.StringTable.Get(65798),
                                      Reports.StringTable.Get(366137), Reports.StringTable.Get(366150), Reports.StringTable.Get(366169), Reports.StringTable.Get(31338), Reports.StringTable.Get(366182),
                                      Reports.StringTable.Get(366201), Reports.StringTable.Get(303458), Reports.StringTable.Get(131578), Reports.StringTable.Get(366220), Reports.StringTable.Get(291608) });
                                    dtDigital.Merge(newTable);
                                }

                                vXmlFilePath = string.Format(Reports.StringTable.Get(125804), bllBase.getDownloadPath("").Replace(@"\Download\", Reports.StringTable.Get(366052)).Replace(@"\Download\", Reports.StringTable.Get(366052)), bllBase.getFileName());
                                dset.WriteXml(vXmlFilePath, XmlWriteMode.WriteSchema);
                                lstClient.AddRange(FillContractClientMasterListSC(dset.Tables[0], dset.Tables[1], lstSettFinal[i].DateRange));

                                // The sorted contract table is passed, so each e-confirm report
                                // follows the date order set above.
                                lstcp = new bllContracts(CurrUserObj).FillContractList(tblContract, dset.Tables["PrdInst"], dset.Tables["tween"], dset.Tables["WapOprWap"], lstSettFinal[i].DateRange, 0, "", Reports.StringTable.Get(366271));
                                if (lstcp != null && lstcp.Count > 0)
                                    VFilePaths.Add(new Report.Helper.ReportHelper().Logic(lstcp, tcReportLoc)[0]);
                            }
                            else
                            {
                                vXmlFilePath = string.Format(Reports.StringTable.Get(125804), bllBase.getDownloadPath("").Replace(@"\Download\", Reports.StringTable.Get(366052)).Replace(@"\Download\", Reports.StringTable.Get(366052)), bllBase.getFileName());
                                dset.WriteXml(vXmlFilePath, XmlWriteMode.WriteSchema);
                                lstClient.AddRange(FillContractClientMasterListSC(dset.Tables[0], dset.Tables[1], lstSettFinal[i].DateRange));
                                // Outside e-confirm mode, contracts are only collected here. They
                                // are rendered with Logic after the loop.
                                lstcp.AddRange(new bllContracts(CurrUserObj).FillContractList(tblContract, dset.Tables["PrdInst"], dset.Tables["tween"], dset.Tables["WapOprWap"], lstSettFinal[i].DateRange, 0, "", Reports.StringTable.Get(366271)));
                            }

                            // The accumulated contracts are ordered by SettlementDate before
                            // rendering, and a process-log line records that rendering is
                            // starting.
                            lstcp = lstcp.OrderBy(x => x.SettlementDate).ToList();
                            bllBase.WriteLog(@"C:\TormeniaProcessLog\MergedContact", "Logic Started", Reports.StringTable.Get(14588), true, true);
                        }
                    }
                }
                // Same digital CSV step as in GenerateContract. It writes the GUID-named or
                // firm-specific timestamped file, then copies it into ReportLocation, replacing
                // any existing file.
                if (tnOnlyEConfirm == 1 && dtDigital != null && dtDigital.Rows.Count > 0)
                {
                    string path = bllBase.getDownloadPath("").Replace(@"\Download\", Reports.StringTable.Get(366052)).Replace(@"\Download\", Reports.StringTable.Get(366052)) + @"\ContractDat\" + "Digital" + Guid.NewGuid().ToString() + ".csv";
                    if (CurrUserObj.FirmNumber == Reports.StringTable.Get(65221))
                    {
                        string downloadPath = bllBase.getDownloadPath("").Replace(@"\Download\", Reports.StringTable.Get(366052)).Replace(@"\Download\", Reports.StringTable.Get(366052));
                        string filePrefix = Reports.StringTable.Get(366313);
                        DateTime now = DateTime.Now;
                        path = downloadPath + filePrefix + now.ToString(Reports.StringTable.Get(64476)) + ".csv";
                    }
                    datPath = path;
                    List<string> lstinstuName = new DAL.dalContracts(CurrUserObj).DigitalDatFile(dtDigital, path);

                    string targetPath = Path.Combine(ReportLocation, Path.GetFileName(path));
                    if (File.Exists(targetPath))
                        File.Delete(targetPath);
                    File.Copy(path, targetPath);
                }
                if (tnAnglselection == 52)
                {
                    VOpenPosFile = string.Format(Reports.StringTable.Get(366324), bllBase.getDownloadPath("").Replace(@"\Download\", Reports.StringTable.Get(366052)).Replace(@"\Download\", Reports.StringTable.Get(366052)), bllBase.getFileName());
                    File.WriteAllBytes(VOpenPosFile, Server.Serialize(OpenPosition));
                }
                // Unlike GenerateContract, the final rendering here uses Logic, not Logic22, over
                // the sorted contract list.
                if (tnOnlyEConfirm != 1) VFilePaths = new Report.Helper.ReportHelper().Logic(lstcp, tcReportLoc);

                listObj = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(lstClient) });
                // On success the method returns only the status string. All produced paths reach
                // the caller through the out parameters.
                return "Success";
            }
            catch (Exception ex)
            {
                // Failures are logged to the same fixed file as GenerateContract and rethrown.
                XmlFileWriter.FileWrite(@"C:\Exercise\EvtaRia\EvtaRia\GenerateContract", ex.Message + ">>" + ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// Inner-joins client master rows to contract rows on tcClient2, so clients without
        /// contract rows are dropped. Each pair is tagged with TranDate, duplicates are collapsed
        /// by code, name and date, and the result is ordered by name.
        /// </summary>
        public static List<ContractFileGenerationSc> FillContractClientMasterListSC(DataTable clientmaster, DataTable contractDetail, DateTime TranDate)
        {
            List<ContractFileGenerationSc> lstClient = new List<ContractFileGenerationSc>();
            try
            {
                // Field<string> reads both columns as strings. A row with a null key never
                // matches, because the join compares values for equality.
                var q = (from r1 in clientmaster.AsEnumerable()
                         join r2 in contractDetail.AsEnumerable()
                         on r1.Field<string>("tcClient2") equals r2.Field<string>("tcClient2")
                         select new ContractFileGenerationSc()
                         {
                             lcClientCode = r2.Field<string>("tcClient2"),
                             lcClientName = r1.Field<string>("tcClientName1"),
                             dtStartDate = TranDate
                         }).ToList();

                lstClient = q;
            }
            finally
            {
            }
            // A client that matches several contract rows produces one joined row per contract.
            // Grouping reduces them to one entry per client code, name and date.
            return lstClient.GroupBy(test => new { test.lcClientCode, test.lcClientName, test.dtStartDate })
            .Select(grp => new ContractFileGenerationSc()
            {
                lcClientCode = grp.Key.lcClientCode,
                lcClientName = grp.Key.lcClientName,
                dtStartDate = grp.Key.dtStartDate
            }).OrderBy(x => x.lcClientName).ToList();
        }
        /// <summary>
        /// Runs the DAL derivatives-contract query with all filters unchanged. It returns the raw
        /// dataset and the DAL's XML file name through out parameters, and the caller receives a
        /// compressed client list built from the first table.
        /// </summary>
        public clsZipFile derivativescontract(string tcExchangecode, string tcBooktypecode, string tcGroupName, int tnSettlement, string tcClientfilter, DateTime tdTransactiondate, int tnPrintbouncedcontract, int tnOnlyfailures,
                                              int tnAnglselection, bool tlContbillcombine, string tcExchangeOperation, string tcScripfilter, int tnSortorder, int tnEntirecontract, double tnStartcontractno,
                                              double tnEndcontractno, int tnIgnoresubbroker, int tnIgnoreeconfirm, int tnIgnoreFamily, string tcCliinstfilter, string tcStartClientCode, string tcEndClientCode,
                                              out DataSet dataset, out string vXmlFileName)
        {
            List<ListContainer> listObj = new List<ListContainer>();
            dataset = new DAL.dalContracts(CurrUserObj).derivativescontract(tcExchangecode, tcBooktypecode, tcGroupName, tnSettlement, tcClientfilter, tdTransactiondate, tnPrintbouncedcontract, tnOnlyfailures, tnAnglselection, tlContbillcombine, tcExchangeOperation, tcScripfilter,
                                                                                         tnSortorder, tnEntirecontract, tnStartcontractno, tnEndcontractno, tnIgnoresubbroker, tnIgnoreeconfirm, tnIgnoreFamily, tcCliinstfilter, tcStartClientCode, tcEndClientCode,
                                                                                         out vXmlFileName);
            // Uses the single-table overload, which reads only the client code and name columns
            // when they exist.
            List<ContractFileGenerationSc> lstClient = FillContractClientMasterListSC(dataset.Tables[0]);
            listObj = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(lstClient) });
            return Compressor.Execute<List<ListContainer>>(listObj);
        }
        /// <summary>
        /// Generates derivative contracts for each selected settlement, one DAL pass per
        /// settlement. It accumulates the run results into one compressed container and returns an
        /// XML name for each settlement that produced one.
        /// </summary>
        public clsZipFile derivativescontractPDF(List<getSettlementMaster> lstFinalClient, string tcClientfilter, int tnPrintbouncedcontract, int tnOnlyfailures,
                                                int tnAnglselection, bool tlContbillcombine, string tcScripfilter, int tnSortorder, int tnEntirecontract, double tnStartcontractno,
                                                double tnEndcontractno, int tnIgnoresubbroker, int tnIgnoreeconfirm, int tnIgnoreFamily, string tcCliinstfilter, string tcStartClientCode,
                                                string tcEndClientCode, out List<string> vXmlFileName)
        {
            // Records an option-history entry with activity id 983 before any settlement is
            // processed.
            int activiyid = 983;
            string log = "Client Master Report";
            new dalLDClassLibrary(CurrUserObj).OptionHistory("Reports/Export To Excel", log, activiyid);
            vXmlFileName = new List<string>();
            List<getContractClientMaster> llstRun = new List<getContractClientMaster>();
            List<ListContainer> listObj;
            // Each settlement supplies its own exchange, group, title, settlement number, opening
            // date and operation. The other filters are the same for every settlement.
            for (int i = 0; i < lstFinalClient.Count(); i++)
            {
                string lExchange = lstFinalClient[i].EXCHCODE;
                string lScripGroup = lstFinalClient[i].GROUPCODE;
                string lReportTitle = lstFinalClient[i].GROUPNAME;
                int lSettlementNo = bllBase.Int32(lstFinalClient[i].VALLAN);
                string lerrorflag = lstFinalClient[i].ErrorFlag;
                DateTime lOpeningDate = bllBase.DateTime(lstFinalClient[i].OP_DATE);
                string lOperation = lstFinalClient[i].OPERATION;
                string xmlname = "";
                DataSet dset = new DataSet();
                // ErrorFlag is split on "~~" and indexes 15 to 19 are read, so it must contain at
                // least twenty segments. Segments 17 to 19 must also parse as 16-bit integers,
                // otherwise Convert throws.
                string[] errflag = lerrorflag.Split(new string[] { "~~" }, StringSplitOptions.None);

                string tcSettlmentConfiguration = errflag[15];
                string tcDerSummAccount = errflag[16];
                int lnTotbillPDFFile = Convert.ToInt16(errflag[17]);
                int lnTotbillPerPDF = Convert.ToInt16(errflag[18]);
                int lnOnlyEmail = Convert.ToInt16(errflag[19]);

                // derivativescontractForYear returns the rows for this settlement, which are
                // appended to llstRun. The dataset and XML name for this settlement come back
                // through out parameters.
                llstRun.AddRange(new bllContracts(CurrUserObj).derivativescontractForYear(lExchange, lScripGroup, lReportTitle, lSettlementNo, tcClientfilter,
                                              lOpeningDate, tnPrintbouncedcontract, tnOnlyfailures, tnAnglselection, tlContbillcombine, lOperation, tcScripfilter,
                                              tnSortorder, tnEntirecontract, tnStartcontractno, tnEndcontractno, tnIgnoresubbroker, tnIgnoreeconfirm, tnIgnoreFamily, tcCliinstfilter,
                                              tcStartClientCode, tcEndClientCode, out dset, out xmlname));
                // An XML name is recorded only when one was produced. It is joined to the
                // settlement's full ErrorFlag with a string-table separator, so the caller
                // receives both the name and the flag.
                if (!string.IsNullOrWhiteSpace(xmlname))
                    vXmlFileName.Add(xmlname + Reports.StringTable.Get(34794) + lstFinalClient[i].ErrorFlag);
            }
            listObj = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(llstRun) });
            return Compressor.Execute<List<ListContainer>>(listObj);
        }
        /// <summary>
        /// Maps every row to a client code and name. A missing column gives an empty string, and a
        /// null from bllBase.String is replaced with a string-table default.
        /// </summary>
        public static List<ContractFileGenerationSc> FillContractClientMasterListSC(DataTable vDataTable)
        {
            List<ContractFileGenerationSc> lstSC = null;
            try
            {
                // The column checks run once per row against the table schema, so the same table
                // works whether or not it has either column.
                lstSC = vDataTable.Rows.Cast<DataRow>().Select(row => new ContractFileGenerationSc()
                {
                    lcClientCode = vDataTable.Columns.Contains("tcClient2") ? bllBase.String(row["tcClient2"], true) ?? Reports.StringTable.Get(8730) : "",
                    lcClientName = vDataTable.Columns.Contains("tcClientName1") ? bllBase.String(row["tcClientName1"], true) ?? Reports.StringTable.Get(8730) : "",
                }).ToList();
            }
            finally
            {
            }
            return lstSC;
        }
    }
}
