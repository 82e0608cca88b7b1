/*
 * Builds compressed payloads for a finance screen: financial statement rows and the lookup lists
 * used to filter them, all scoped to the user given at construction. The public entry points
 * choose a query path from option strings on the filter objects. They append a filter clause to
 * the main SQL fragment, log the call and record option history, then call the finance data-access
 * object. The first result table is mapped into entity lists, which are packed through Compressor.
 * The financeScreenDal field is shared by every method: each fetch creates a new instance and its
 * finally block disposes and nulls it, so overlapping calls on one instance would share or dispose
 * each other's data access. The caller's filter objects are changed in place (strMain, strSub and
 * AngleSelection).
 */
#region USING DIRECTIVES

using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;


#endregion  USING DIRECTIVES

namespace BLL
{
    public partial class bllFinanceScreen : BllDisposable
    {
        /// <summary>
        /// Holds the user passed to the constructor; every data-access object built in this class
        /// receives it. The attribute keeps it out of debugger variable views.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Model.modUser currentUser;

        /// <summary>
        /// Null between calls: each method that queries through it assigns a fresh instance and
        /// releases it in its finally block through DisposeDataAccess.
        /// </summary>
        private DAL.dalFinanceScreen financeScreenDal = null;



        /// <summary>
        /// Only stores the user; no data access is opened until a fetch method runs.
        /// </summary>
        public bllFinanceScreen(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;

        }

        private Model.modUser CurrUserObj { get => currentUser; set => currentUser = value; }

        /// <summary>
        /// Disposes the current data-access instance and nulls the field, so a second call finds
        /// null and does nothing.
        /// </summary>
        private void DisposeDataAccess()
        {
            if ((financeScreenDal != null))
            {
                financeScreenDal.Dispose();
                financeScreenDal = null;
            }
        }

        /// <summary>
        /// Chooses one of three paths by exact, case-sensitive string comparison. "Consolidate
        /// Trial" runs two fetches split by STR13. "Financial statement versions" in acczoomoption
        /// uses the Acczoom entity shape, but only when OptionType is not Consolidate Trial.
        /// Everything else runs a single plain fetch.
        /// </summary>
        public Model.clsZipFile getFinancialstatement(Model.FinanceFilterCriteria objFinanceFilterCriteria, Model.FinancialGridFilter objFinancialGridFilter, bool IsLedgerTableUsed)
        {
            if (objFinancialGridFilter.OptionType == "Consolidate Trial")
            {

                List<Model.ListContainer> _lstFinStatement = new List<Model.ListContainer>();
                // The first fetch gets rows whose STR13 is not '0'; strSub is overwritten on the
                // caller's object before each fetch.
                objFinancialGridFilter.strSub = "And LDTXNSUBMAIN.STR13 <> '0'";

                List<Model.FinancialStatementEntity> objFinancialstate1 = FetchFinancialStatement(objFinanceFilterCriteria, objFinancialGridFilter, IsLedgerTableUsed);
                objFinancialGridFilter.strSub = "And LDTXNSUBMAIN.STR13 = '0'";
                // The second fetch reuses the same filter object, now with strSub selecting STR13
                // = '0', and with any changes the first fetch made to strMain and AngleSelection
                // still in place.
                List<Model.FinancialStatementEntity> objFinancialstate = FetchFinancialStatement(objFinanceFilterCriteria, objFinancialGridFilter, IsLedgerTableUsed);
                // Each list is serialized to bytes separately and both are passed to AddCollection
                // in this order: non-zero STR13 rows first, zero rows second.
                _lstFinStatement = Compressor.AddCollection(Compressor.ExeByte<List<Model.FinancialStatementEntity>>(objFinancialstate1, ""), Compressor.ExeByte<List<Model.FinancialStatementEntity>>(objFinancialstate, ""));
                // The combined container list is compressed into the returned zip object rather
                // than the entity list itself.
                return Compressor.Execute<List<Model.ListContainer>>(_lstFinStatement, true, false, "");
            }
            else if (objFinancialGridFilter.acczoomoption == "Financial statement versions")
            {
                List<Model.FinancialStatementEntityAcczoom> objFinancialstateAcczoom = FetchFinancialStatementAcczoom(objFinanceFilterCriteria, objFinancialGridFilter, IsLedgerTableUsed);
                return Compressor.Execute<List<Model.FinancialStatementEntityAcczoom>>(objFinancialstateAcczoom, true, false, "");
            }
            else
            {
                List<Model.FinancialStatementEntity> objFinancialstate = FetchFinancialStatement(objFinanceFilterCriteria, objFinancialGridFilter, IsLedgerTableUsed);
                return Compressor.Execute<List<Model.FinancialStatementEntity>>(objFinancialstate, true, false, "");
            }
        }


        /// <summary>
        /// Appends the filter clause, adjusts strMain or AngleSelection for consolidate options,
        /// logs and records history, queries through a fresh financeScreenDal, and maps the first
        /// result table. All changes land on the caller's filter object.
        /// </summary>
        private List<Model.FinancialStatementEntity> FetchFinancialStatement(Model.FinanceFilterCriteria objFinanceFilterCriteria, Model.FinancialGridFilter objFinancialGridFilter, bool IsLedgerTableUsed)
        {
            DataSet _tempDataSet = new DataSet();

            try
            {
                // strMain grows on the caller's object, so each call with the same filter object
                // appends getFilterString again.
                objFinancialGridFilter.strMain = objFinancialGridFilter.strMain + getFilterString(objFinanceFilterCriteria, objFinancialGridFilter.OOWNCODE, IsLedgerTableUsed, objFinancialGridFilter);
                // For "Consolidate Summary" only AngleSelection 4 changes the query text; other
                // angle values leave strMain as it is.
                if (objFinancialGridFilter.OptionType == "Consolidate Summary")
                {
                    int argIntAngle = objFinancialGridFilter.AngleSelection;
                    switch (argIntAngle)
                    {
                        case 2:
                            {
                                objFinancialGridFilter.strMain = objFinancialGridFilter.strMain.Replace("TRNSEQ", "TRNSEQ");
                                break;
                            }

                        case 4:
                            {
                                // Every occurrence of TRNSEQ in strMain is replaced, not just the
                                // first. For example, a fragment containing "A.TRNSEQ" becomes
                                // "A.LDTRN_STR9".
                                objFinancialGridFilter.strMain = objFinancialGridFilter.strMain.Replace("TRNSEQ", "LDTRN_STR9");
                                break;
                            }
                    }
                }
                else if (objFinancialGridFilter.OptionType == "Consolidate Trial")
                {
                    objFinancialGridFilter.strMain = objFinancialGridFilter.strMain.Replace("TRNSEQ", "TRNSEQ");
                    // Forces angle 103 on the caller's object, so it is already 103 when
                    // getFinancialstatement runs its second Consolidate Trial fetch.
                    objFinancialGridFilter.AngleSelection = 103;
                }

                // Label recorded in option history, chosen by the dashboard flag.
                string str = objFinancialGridFilter.IsDashBoad ? "Dash Board" : "Finanical Screen";
                // Logged after the consolidate adjustments, so a Consolidate Trial call logs 103
                // whatever angle the caller supplied.
                bllBase.WriteLog("Order By Value ", Convert.ToString(objFinancialGridFilter.AngleSelection), "", true, true);

                // History is written before the statement query, so an entry exists even if the
                // query below throws. Dates are sent as two-digit day, two-digit month and
                // four-digit year, separated by hyphens.
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(bllBase.HistoryUIDMTWithAccess(), str, objFinancialGridFilter.OOWNCODE, objFinancialGridFilter.StartDate.ToString("dd-MM-yyyy"), objFinancialGridFilter.EndDate.ToString("dd-MM-yyyy"), 1903, "Finstat");

                // Assigned to the field rather than a local so the finally block can dispose it.
                financeScreenDal = new DAL.dalFinanceScreen(CurrUserObj);
                // Passes the filter object's PreFinancialYear and a trailing 0.
                _tempDataSet = financeScreenDal.GetFinancialstatement(objFinancialGridFilter.StartDate, objFinancialGridFilter.EndDate,
                    objFinancialGridFilter.IgnoreFirmNumber, objFinancialGridFilter.AngleSelection, objFinancialGridFilter.DataSessionID,
                    objFinancialGridFilter.strBackEnd, objFinancialGridFilter.strDbFalias, objFinancialGridFilter.strMain,
                    objFinancialGridFilter.strSub, objFinancialGridFilter.IgnoreStartDate, objFinancialGridFilter.IgnoreExchange,
                    objFinancialGridFilter.PerticularExchange, objFinancialGridFilter.ExchangeName, objFinancialGridFilter.PerticularBranch, objFinancialGridFilter.BranchCode, objFinancialGridFilter.FirmCodes,
                    objFinancialGridFilter.tnEconfirmFlag, objFinanceFilterCriteria.PrintWithoutTxn, objFinancialGridFilter.PreFinancialYear, 0);

                // Only the first table is read; a DataSet with no tables makes this indexer throw,
                // and the finally block still disposes the data access.
                List<Model.FinancialStatementEntity> objFinancialstate = FillFinancialGrid(_tempDataSet.Tables[0]);

                return objFinancialstate;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs on both the return and the rethrow path, leaving financeScreenDal null
                // either way.
                DisposeDataAccess();
            }
        }


        /// <summary>
        /// Same steps as FetchFinancialStatement, including the strMain append, the angle rewrite,
        /// logging and history. Only the mapper differs: rows come back as the Acczoom entity type.
        /// </summary>
        private List<Model.FinancialStatementEntityAcczoom> FetchFinancialStatementAcczoom(Model.FinanceFilterCriteria objFinanceFilterCriteria, Model.FinancialGridFilter objFinancialGridFilter, bool IsLedgerTableUsed)
        {
            DataSet _tempDataSet = new DataSet();

            try
            {
                // As in the plain fetch, the filter clause is appended to the caller's strMain
                // each time this runs.
                objFinancialGridFilter.strMain = objFinancialGridFilter.strMain + getFilterString(objFinanceFilterCriteria, objFinancialGridFilter.OOWNCODE, IsLedgerTableUsed, objFinancialGridFilter);
                if (objFinancialGridFilter.OptionType == "Consolidate Summary")
                {
                    int argIntAngle = objFinancialGridFilter.AngleSelection;
                    switch (argIntAngle)
                    {
                        case 2:
                            {
                                objFinancialGridFilter.strMain = objFinancialGridFilter.strMain.Replace("TRNSEQ", "TRNSEQ");
                                break;
                            }

                        case 4:
                            {
                                objFinancialGridFilter.strMain = objFinancialGridFilter.strMain.Replace("TRNSEQ", "LDTRN_STR9");
                                break;
                            }
                    }
                }
                else if (objFinancialGridFilter.OptionType == "Consolidate Trial")
                {
                    objFinancialGridFilter.strMain = objFinancialGridFilter.strMain.Replace("TRNSEQ", "TRNSEQ");
                    // Unreachable through getFinancialstatement, which never takes the Acczoom
                    // path when OptionType is Consolidate Trial.
                    objFinancialGridFilter.AngleSelection = 103;
                }

                string str = objFinancialGridFilter.IsDashBoad ? "Dash Board" : "Finanical Screen";
                bllBase.WriteLog("Order By Value ", Convert.ToString(objFinancialGridFilter.AngleSelection), "", true, true);

                // Records history under the same label, code and tag as the plain fetch, so the
                // two paths cannot be told apart in history.
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(bllBase.HistoryUIDMTWithAccess(), str, objFinancialGridFilter.OOWNCODE, objFinancialGridFilter.StartDate.ToString("dd-MM-yyyy"), objFinancialGridFilter.EndDate.ToString("dd-MM-yyyy"), 1903, "Finstat");

                financeScreenDal = new DAL.dalFinanceScreen(CurrUserObj);
                _tempDataSet = financeScreenDal.GetFinancialstatement(objFinancialGridFilter.StartDate, objFinancialGridFilter.EndDate,
                    objFinancialGridFilter.IgnoreFirmNumber, objFinancialGridFilter.AngleSelection, objFinancialGridFilter.DataSessionID,
                    objFinancialGridFilter.strBackEnd, objFinancialGridFilter.strDbFalias, objFinancialGridFilter.strMain,
                    objFinancialGridFilter.strSub, objFinancialGridFilter.IgnoreStartDate, objFinancialGridFilter.IgnoreExchange,
                    objFinancialGridFilter.PerticularExchange, objFinancialGridFilter.ExchangeName, objFinancialGridFilter.PerticularBranch, objFinancialGridFilter.BranchCode, objFinancialGridFilter.FirmCodes,
                    objFinancialGridFilter.tnEconfirmFlag, objFinanceFilterCriteria.PrintWithoutTxn, objFinancialGridFilter.PreFinancialYear, 0);

                // Maps only the first table, so an empty DataSet throws here just as in the plain
                // fetch.
                List<Model.FinancialStatementEntityAcczoom> objFinancialstate = FillFinancialGridAcczoom(_tempDataSet.Tables[0]);

                return objFinancialstate;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                DisposeDataAccess();
            }
        }
        /// <summary>
        /// Raw-parameter overload: the caller supplies the SQL fragments directly. No filter string
        /// is appended, nothing is logged and no option history is written. It passes an empty
        /// string and 0 as the last two data-access arguments.
        /// </summary>
        public Model.clsZipFile getFinancialstatement(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber,
            int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring,
            string tcSubstring, int tnIgnorestartdate, int tnIgnoreExchange, int tnParticularexchange,
            string tcExchangecode, int tnParticularbranch, string tcBranchcode, string tcFirmFilter,
            int tnEconfirmFlag, int tnPrintacctwithouttran)
        {
            DataSet _tempDataSet = new DataSet();
            // Created before the try block; if construction throws, the field is never assigned
            // and the finally block is not entered.
            financeScreenDal = new DAL.dalFinanceScreen(CurrUserObj);
            try
            {
                _tempDataSet = financeScreenDal.GetFinancialstatement(tdStartdate, tdEnddate, tnIgnorefirmnumber,
                    tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tnIgnorestartdate, tnIgnoreExchange,
                    tnParticularexchange, tcExchangecode, tnParticularbranch, tcBranchcode, tcFirmFilter,
                    tnEconfirmFlag, tnPrintacctwithouttran, "", 0);
                List<Model.FinancialStatementEntity> objFinancialstate = FillFinancialGrid(_tempDataSet.Tables[0]);
                // Returns the compressed entity list directly, not wrapped in a container list.
                return Compressor.Execute<List<Model.FinancialStatementEntity>>(objFinancialstate, true, false, "");
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                DisposeDataAccess();
            }
        }

        /// <summary>
        /// Loads one master list chosen by OptName and returns it as a one-entry compressed
        /// container. An unrecognised name, or null, returns a compressed empty list.
        /// </summary>
        public Model.clsZipFile getSelctDetails(string OptName)
        {
            DataTable _tempTable = new DataTable();
            List<Model.ListContainer> _lstFinSelect = new List<Model.ListContainer>();
            // Shared defaults for every branch: record id 2 (Branch overrides it), return column
            // 0, empty code, item and expression, and mode "Loadnew".
            int tnRecordid = 2, tnRetcol = 0; string tcCode, tcItem1, tcOneandexpression = ""; string bcMode = "Loadnew";
            tcCode = string.Empty;
            tcItem1 = string.Empty;

            if (OptName == "Branch")
            {
                // Branch is the only lookup queried with record id 1.
                tnRecordid = 1;
                _tempTable = new DAL.dalLDClassLibrary(CurrUserObj).GetBranchMaster(tnRecordid, tnRetcol, tcOneandexpression, tcCode, tcItem1, bcMode);

                List<Model.GetBranchMaster> _objbndTreeview = bllCommon.FillGetBranchMasterSC(_tempTable);
                _lstFinSelect = Compressor.AddCollection(Compressor.ExeByte<List<Model.GetBranchMaster>>(_objbndTreeview, ""));
            }
            else if (OptName == "Family")
            {
                // GetFamilyMaster takes the return column before the record id, unlike the other
                // lookups.
                _tempTable = new DAL.dalLDClassLibrary(CurrUserObj).GetFamilyMaster(tnRetcol, tnRecordid, bcMode);
                List<Model.GetFamilyMaster> _objbndTreeview = bllCommon.FillGetFamilyMasterSC(_tempTable);
                _lstFinSelect = Compressor.AddCollection(Compressor.ExeByte<List<Model.GetFamilyMaster>>(_objbndTreeview, ""));
            }
            else if (OptName == "SubFamily")
            {
                // The trailing 0 here, and in GetDealerMaster, is passed as given.
                _tempTable = new DAL.dalLDClassLibrary(CurrUserObj).GetSubfamily(tnRecordid, tnRetcol, tcOneandexpression, tcCode, tcItem1, 0);
                List<Model.GetSubfamily> _objbndTreeview = bllCommon.FillGetSubfamilySC(_tempTable);
                _lstFinSelect = Compressor.AddCollection(Compressor.ExeByte<List<Model.GetSubfamily>>(_objbndTreeview, ""));
            }
            else if (OptName == "Introducer")
            {
                _tempTable = new DAL.dalLDClassLibrary(CurrUserObj).GetIntroducerMaster(tnRecordid, tnRetcol, tcOneandexpression, tcCode, tcItem1);
                List<Model.GetIntroducerMaster> _objbndTreeview = bllCommon.FillGetIntroducerMasterSC(_tempTable);

                _lstFinSelect = Compressor.AddCollection(Compressor.ExeByte<List<Model.GetIntroducerMaster>>(_objbndTreeview, ""));

            }
            else if (OptName == "Dealer")
            {
                _tempTable = new DAL.dalLDClassLibrary(CurrUserObj).GetDealerMaster(tnRecordid, tnRetcol, tcOneandexpression, tcCode, tcItem1, 0);

                List<Model.GetDealerMaster> _objbndTreeview = bllCommon.FillGetDealerMasterSC(_tempTable);
                _lstFinSelect = Compressor.AddCollection(Compressor.ExeByte<List<Model.GetDealerMaster>>(_objbndTreeview, ""));

            }
            // The DAL helpers here are created inline; financeScreenDal is never touched, so no
            // disposal step is needed.
            return Compressor.Execute<List<Model.ListContainer>>(_lstFinSelect, true, false, "");
        }


        /// <summary>
        /// Gathers every lookup the finance screen needs and returns fourteen byte payloads in a
        /// fixed order, uncompressed. It also returns the debit and credit balance colours for the
        /// user's firm through the out parameters.
        /// </summary>
        public List<Model.ListContainer> getSelectionDetailsList(out string lcDrColorIndicator, out string lcCrColorIndicator)
        {
            DataTable _tempTable = new DataTable();
            DataSet _tempDataSet = null;

            try
            {
                int tnRecordid = 2; int tnRetcol = 0; string tcCode; string tcItem1; string tcOneandexpression;
                tnRecordid = 1; tcCode = string.Empty; tcItem1 = string.Empty; tcOneandexpression = string.Empty;
                tcCode = string.Empty;
                tcItem1 = string.Empty;
                tcOneandexpression = string.Empty;
                // Defaults are assigned before the query so both out parameters hold a value even
                // when no settings row exists or the query returns null.
                lcDrColorIndicator = "LimeGreen";
                lcCrColorIndicator = "Tomato";
                // NVL substitutes the defaults when a column is null, and RTrim strips trailing
                // spaces from stored colour names.
                DataTable _tempTable1 = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable("Select RTrim(NVL(Debit_bal_color,'LimeGreen')), RTrim(NVL(Credit_bal_color,'Tomato')) From LDFIN_APPLICALBE Where FirmCode = " + CurrUserObj.FirmNumber + "", true);
                if (_tempTable1 != null && _tempTable1.Rows.Count > 0)
                {
                    // A blank result becomes an empty string, not the default. For example, a
                    // stored value of only spaces comes back empty after RTrim and ends up as "".
                    lcDrColorIndicator = !string.IsNullOrWhiteSpace(_tempTable1.Rows[0][0].ToString()) ? _tempTable1.Rows[0][0].ToString() : "";
                    lcCrColorIndicator = !string.IsNullOrWhiteSpace(_tempTable1.Rows[0][1].ToString()) ? _tempTable1.Rows[0][1].ToString() : "";
                }

                List<Model.GetBranchMaster> _objbndTreeview = bllCommon.FillGetBranchMasterSC(_tempTable);


                tnRecordid = 2;
                List<Model.GetFamilyMaster> _objfillfamily = bllCommon.FillGetFamilyMasterSC(_tempTable);

                tnRecordid = 2;
                List<Model.GetSubfamily> _objfillsubfamily = bllCommon.FillGetSubfamilySC(_tempTable);

                List<Model.GetIntroducerMaster> _objfillintroducer = bllCommon.FillGetIntroducerMasterSC(_tempTable);

                List<Model.GetDealerMaster> _objfilldealer = bllCommon.FillGetDealerMasterSC(_tempTable);

                // Products are queried with record id 2, the value tnRecordid holds at this point,
                // and "Market" as the third argument.
                _tempTable = new DAL.dalLDClassLibrary(CurrUserObj).GetProductMaster(tnRecordid, tnRetcol, "Market", "", "");

                List<Model.ProductMaster> _objbndProduct = bllCommon.FillProductMaster(_tempTable);

                _tempTable = new DAL.dalLDClassLibrary(CurrUserObj).getGroupDetails(tnRecordid, tnRetcol, tcOneandexpression, tcCode, tcItem1);
                List<Model.GroupMaster> _objfillgroup = FillGroupDetalis(_tempTable);


                tnRecordid = 2;
                // Exchange parameters use literal arguments: record id 1 and mode "Loadnew".
                _tempTable = new DAL.dalLDClassLibrary(CurrUserObj).getExchangeparameter(1, 0, "", "", "", "Loadnew", "", "");
                List<Model.getExchangemaster> _tempgetExchangeDetails_source1 = FillExchangemaster(_tempTable);

                _tempDataSet = new DAL.dalLDClassLibrary(CurrUserObj).GetExchangeDetails(0, 2);
                // Requires GetExchangeDetails to return at least two tables. Book types come from
                // the second one, sorted by beneficiaryname17 ascending.
                _tempDataSet.Tables[1].DefaultView.Sort = "beneficiaryname17 ASC";

                // ToTable copies the rows in the view's sort order, so the book type list is built
                // already sorted.
                DataTable _tempTable2 = _tempDataSet.Tables[1].DefaultView.ToTable();

                List<Model.Booktype> _objfillBooktype = bllCommon.FillBooktypeSC(_tempTable2);

                // The only use of financeScreenDal in this method; the finally block disposes it.
                financeScreenDal = new DAL.dalFinanceScreen(CurrUserObj);
                _tempDataSet = financeScreenDal.getFirmWithoutCurrent();

                // Two company lists are built with the same mapper: this one from
                // getFirmWithoutCurrent, the next from getCompanies.
                List<Model.AllCompanies> _objAllCompanies = new bllBeneficiaryPOAStock(CurrUserObj).FillCompanies(_tempDataSet.Tables[0]);

                _tempTable = (new DAL.dalBeneficiaryPOAStocks(CurrUserObj).getCompanies());

                List<Model.AllCompanies> _objbndCompanies = new bllBeneficiaryPOAStock(CurrUserObj).FillCompanies(_tempTable);

                // Always empty here, yet still packed so it fills its own position in the returned
                // list.
                List<Model.getClientlisttable> getClientGroupList = new List<Model.getClientlisttable>();

                // Loadings from SetupParameter
                DataTable _dt = new DAL.dalLDClassLibrary(CurrUserObj).getFinancialyearlist(CurrUserObj.FirmNumber);
                // Financial years for the user's firm, fetched with the query above.
                List<Model.GetSetupParameters> _lstGetSetupParameters = bllCommon.FillGetFinancialyear(_dt);
                List<Model.ChargeLabelPair> _lstClosingHoldingType = new List<Model.ChargeLabelPair>();
                // Str1 is "Y" only when setting RM01 reads exactly "Y"; a lowercase "y", a blank
                // or a missing value gives "N". The setting is read twice.
                if (!string.IsNullOrWhiteSpace(Convert.ToString(bllBase.WebConfigVal(CurrUserObj, "RM01"))) && Convert.ToString(bllBase.WebConfigVal(CurrUserObj, "RM01")) == "Y")
                    _lstClosingHoldingType.Add(new Model.ChargeLabelPair() { Str1 = "Y" });
                else
                    _lstClosingHoldingType.Add(new Model.ChargeLabelPair() { Str1 = "N" });
                // RM02 follows the same rule and is stored in Str2 of the same single element.
                if (!string.IsNullOrWhiteSpace(Convert.ToString(bllBase.WebConfigVal(CurrUserObj, "RM02"))) && Convert.ToString(bllBase.WebConfigVal(CurrUserObj, "RM02")) == "Y")
                    _lstClosingHoldingType[0].Str2 = "Y";
                else
                    _lstClosingHoldingType[0].Str2 = "N";



                List<Model.ListContainer> _lstFinSelect = new List<Model.ListContainer>();
                // The argument order sets the entry order: branch, product, exchange, group,
                // family, subfamily, two company lists, introducer, dealer, client group, book
                // type, financial years, then the RM flags.
                _lstFinSelect = Compressor.AddCollection(
                    Compressor.ExeByte<List<Model.GetBranchMaster>>(_objbndTreeview, ""),
                    Compressor.ExeByte<List<Model.ProductMaster>>(_objbndProduct, ""),
                    Compressor.ExeByte<List<Model.getExchangemaster>>(_tempgetExchangeDetails_source1, ""),
                    Compressor.ExeByte<List<Model.GroupMaster>>(_objfillgroup, ""),
                    Compressor.ExeByte<List<Model.GetFamilyMaster>>(_objfillfamily, ""),
                    Compressor.ExeByte<List<Model.GetSubfamily>>(_objfillsubfamily, ""),
                    Compressor.ExeByte<List<Model.AllCompanies>>(_objAllCompanies, ""),
                    Compressor.ExeByte<List<Model.AllCompanies>>(_objbndCompanies, ""),
                    Compressor.ExeByte<List<Model.GetIntroducerMaster>>(_objfillintroducer, ""),
                    Compressor.ExeByte<List<Model.GetDealerMaster>>(_objfilldealer, ""),
                    Compressor.ExeByte<List<Model.getClientlisttable>>(getClientGroupList, ""),
                    Compressor.ExeByte<List<Model.Booktype>>(_objfillBooktype, ""),
                    Compressor.ExeByte<List<Model.GetSetupParameters>>(_lstGetSetupParameters, ""),
                    Compressor.ExeByte<List<Model.ChargeLabelPair>>(_lstClosingHoldingType, "")
                    );
                // Returned as a plain list; getSelectionDetails compresses it for transport.
                return _lstFinSelect;
            }
            catch (Exception ex)
            {
                // Rethrown after the finally block has released the data access.
                throw ex;
            }
            finally
            {
                DisposeDataAccess();
            }
        }

        /// <summary>
        /// Delegates to getSelectionDetailsList, which overwrites the empty colour strings assigned
        /// here, then compresses the container list into a zip object.
        /// </summary>
        public Model.clsZipFile getSelectionDetails(out string lcDrColorIndicator, out string lcCrColorIndicator)
        {
            lcDrColorIndicator = "";
            lcCrColorIndicator = "";
            List<Model.ChargeLabelPair> lstselectzoomvalues = new List<Model.ChargeLabelPair>();
            List<Model.ListContainer> _lstFinSelect = new List<Model.ListContainer>();
            _lstFinSelect = getSelectionDetailsList(out lcDrColorIndicator, out lcCrColorIndicator);
            return Compressor.Execute<List<Model.ListContainer>>(_lstFinSelect, true, false, "");
        }
    }
}
