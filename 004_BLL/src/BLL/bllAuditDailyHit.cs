/*
 * Builds compressed payloads for an audit screen of daily menu hits. It serves three things: a
 * fixed software-type list, menu or operator names for a date range, and a seven-part daily-hit
 * report. Each query method asks DAL.dalAuditDailyHit for a DataTable or DataSet, maps the rows
 * into Model objects with a private Fill helper, and passes the result to Compressor to get a
 * Model.clsZipFile. The DAL object sits in a shared field and is released by ExitTry in each
 * method's finally block, together with the tables and lists built during the call. Because of
 * that shared field, calls on one instance must not overlap.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
namespace BLL
{
    public class bllAuditDailyHit : BllDisposable
    {
        /// <summary>
        /// User passed to each DAL.dalAuditDailyHit this class creates; it is set once in the
        /// constructor and never replaced.
        /// </summary>
        private readonly Model.modUser CurrUserObj;
        private string tStandardInTime = string.Empty;
        private string tStandardOutTime = string.Empty;
        /// <summary>
        /// DAL object for the call in progress. It is assigned at the start of
        /// EntireMenuOperatorLoaded and DailyHit and set back to null by ExitTry.
        /// </summary>
        DAL.dalAuditDailyHit dalAuditDailyHitObj = null;
        public bllAuditDailyHit(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Disposes the shared DAL object and clears the field. The null check makes a second call,
        /// or a call after a failed setup, do nothing.
        /// </summary>
        private void ExitTry()
        {
            if (dalAuditDailyHitObj != null)
            {
                dalAuditDailyHitObj.Dispose();
                dalAuditDailyHitObj = null;
            }
        }

        /// <summary>
        /// Returns the fixed software-type list as a compressed payload; it does no database
        /// access.
        /// </summary>
        public Model.clsZipFile SoftwareType()
        {
            List<Model.ChargeLabelPair> tSoftwarelist = FillSoftwareType();
            return Compressor.Execute<List<Model.ChargeLabelPair>>(tSoftwarelist);
        }
        /// <summary>
        /// Pairs a module code in Str1 with a display label in Str2, in the order callers receive
        /// them. These labels are kept apart from the code-to-label mapping in
        /// FillModelDDLListModelDailyHitSummary, so editing one list leaves the other unchanged.
        /// </summary>
        List<Model.ChargeLabelPair> FillSoftwareType()
        {
            List<Model.ChargeLabelPair> SbuSoftwarelist = new System.Collections.Generic.List<Model.ChargeLabelPair>();
            SbuSoftwarelist.Add(new Model.ChargeLabelPair { Str1 = "MODULE_003", Str2 = "Micro Finance Module" });
            SbuSoftwarelist.Add(new Model.ChargeLabelPair { Str1 = "MODULE_002", Str2 = "ELDMAS Software" });
            SbuSoftwarelist.Add(new Model.ChargeLabelPair { Str1 = "MODULE_003", Str2 = "Fixed Deposit Module" });
            SbuSoftwarelist.Add(new Model.ChargeLabelPair { Str1 = "MODULE_004", Str2 = "Samity Management" });
            SbuSoftwarelist.Add(new Model.ChargeLabelPair { Str1 = "MODULE_01", Str2 = "Mortgage Banking Software" });
            SbuSoftwarelist.Add(new Model.ChargeLabelPair { Str1 = "MODULE_051", Str2 = "BARGADIER" });
            SbuSoftwarelist.Add(new Model.ChargeLabelPair { Str1 = "MODULE_058", Str2 = " %" });
            SbuSoftwarelist.Add(new Model.ChargeLabelPair { Str1 = "MODULE_007", Str2 = " %" });
            SbuSoftwarelist.Add(new Model.ChargeLabelPair { Str1 = "MODULE_008", Str2 = " %" });
            SbuSoftwarelist.Add(new Model.ChargeLabelPair { Str1 = "MODULE_009", Str2 = " %" });
            SbuSoftwarelist.Add(new Model.ChargeLabelPair { Str1 = "MODULE_051", Str2 = " %" });
            SbuSoftwarelist.Add(new Model.ChargeLabelPair { Str1 = "MODULE_052", Str2 = " %" });
            SbuSoftwarelist.Add(new Model.ChargeLabelPair { Str1 = "MODULE_053", Str2 = " %" });
            SbuSoftwarelist.Add(new Model.ChargeLabelPair { Str1 = "MODULE_058", Str2 = " %" });
            SbuSoftwarelist.Add(new Model.ChargeLabelPair { Str1 = "MODULE_DPS", Str2 = " %" });
            return SbuSoftwarelist;
        }
        /// <summary>
        /// cFiredFrom picks the query: "Menu" runs MenuLoaded and "Operator" runs OperatorLoaded,
        /// both filtered by dtFromDate, dtToDate and cSoftwareType. Any other value, null included,
        /// leaves the table empty, so the caller gets a compressed empty list rather than an error.
        /// </summary>
        public Model.clsZipFile EntireMenuOperatorLoaded(DateTime dtFromDate, DateTime dtToDate, string cSoftwareType, string cFiredFrom)
        {
            DataTable dtEntireMenuOperatorLoaded = new DataTable();
            List<Model.modDailyHit> MenuOperatorLoadedList = null;
            dalAuditDailyHitObj = new DAL.dalAuditDailyHit(CurrUserObj);
            try
            {
                // The comparison is exact and case-sensitive, so "menu" falls through to the empty
                // result.
                if (cFiredFrom == "Menu")
                {
                    dtEntireMenuOperatorLoaded = new DAL.dalAuditDailyHit(CurrUserObj).MenuLoaded(dtFromDate, dtToDate, cSoftwareType);
                }
                else if (cFiredFrom == "Operator")
                {
                    dtEntireMenuOperatorLoaded = new DAL.dalAuditDailyHit(CurrUserObj).OperatorLoaded(dtFromDate, dtToDate, cSoftwareType);
                }
                MenuOperatorLoadedList = FillEntireMenuOperatorLoadedData(dtEntireMenuOperatorLoaded, cFiredFrom);
                return Compressor.Execute<List<Model.modDailyHit>>(MenuOperatorLoadedList);
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
            finally
            {
                // Runs on both success and failure. The return value has already been compressed
                // inside the try, so disposing the DAL object, the table and the list here cannot
                // affect it.
                ExitTry();
                DisposeDataTable(ref dtEntireMenuOperatorLoaded);
                DisposeGenericList<Model.modDailyHit>(ref MenuOperatorLoadedList);
            }
        }
        /// <summary>
        /// Maps each row to one modDailyHit, keeping row order. Menu rows fill MenuName and set
        /// NSelect to false, while Operator rows fill only OperatorName. The mode must match the
        /// query that built the table, because reading CMENUNAME from an operator table, or the
        /// reverse, throws for the missing column.
        /// </summary>
        List<Model.modDailyHit> FillEntireMenuOperatorLoadedData(DataTable DTEntireMenuOperatorLoaded, string cFiredFrom)
        {
            List<Model.modDailyHit> NewEntireMenuOperatorLoadedList = new List<Model.modDailyHit>();
            if (cFiredFrom == "Menu")
            {
                NewEntireMenuOperatorLoadedList = DTEntireMenuOperatorLoaded.Rows.Cast<DataRow>().Select(DR => new Model.modDailyHit
                {
                    NSelect = false,
                    MenuName = bllBase.String(DR["CMENUNAME"], true)
                }).ToList();
            }
            else if (cFiredFrom == "Operator")
            {
                NewEntireMenuOperatorLoadedList = DTEntireMenuOperatorLoaded.Rows.Cast<DataRow>().Select(DR =>
                    new Model.modDailyHit
                    {
                        OperatorName = bllBase.String(DR["COPERATOR"], true)
                    }
                    ).ToList();
            }
            return NewEntireMenuOperatorLoadedList;
        }
        /// <summary>
        /// Runs one getDailhit query and expects at least seven tables back. Table 0 is the
        /// detailed hit view, and tables 1 to 6 are summaries that all go through the same helper.
        /// If fewer tables arrive, the Tables indexer throws and the exception propagates after
        /// cleanup.
        /// </summary>
        public Model.clsZipFile DailyHit(Model.modDailyHitParam DailyHitParam)
        {
            DataSet dailhit = new DataSet();
            dalAuditDailyHitObj = new DAL.dalAuditDailyHit(CurrUserObj);
            List<Model.modDailyHitView> ListModelDailyHitView = null;
            List<Model.modDailyHitSummary> DDLListModelDailyHitSummary = null;
            List<Model.modDailyHitSummary> DDOListModelDailyHitSummary = null;
            List<Model.modDailyHitSummary> DDAListModelDailyHitSummary = null;
            List<Model.modDailyHitSummary> DDCListModelDailyHitSummary = null;
            List<Model.modDailyHitSummary> DDHListModelDailyHitSummary = null;
            List<Model.modDailyHitSummary> DDTListModelDailyHitSummary = null;
            List<Model.ListContainer> containers = new List<Model.ListContainer>();
            try
            {
                dailhit = dalAuditDailyHitObj.getDailhit(DailyHitParam);
                ListModelDailyHitView = FillModelDailyHitView(dailhit.Tables[0]);
                DDLListModelDailyHitSummary = FillModelDDLListModelDailyHitSummary(dailhit.Tables[1]);
                DDOListModelDailyHitSummary = FillModelDDLListModelDailyHitSummary(dailhit.Tables[2]);
                DDAListModelDailyHitSummary = FillModelDDLListModelDailyHitSummary(dailhit.Tables[3]);
                DDCListModelDailyHitSummary = FillModelDDLListModelDailyHitSummary(dailhit.Tables[4]);
                DDHListModelDailyHitSummary = FillModelDDLListModelDailyHitSummary(dailhit.Tables[5]);
                DDTListModelDailyHitSummary = FillModelDDLListModelDailyHitSummary(dailhit.Tables[6]);
                // Each list is serialized to bytes separately, then AddCollection wraps them in
                // ListContainer entries in this fixed order. A reader must unpack them by
                // position: view first, then the six summaries in table order. The container list
                // is then compressed again into one clsZipFile.
                containers = Compressor.AddCollection(
                        Compressor.ExeByte<List<Model.modDailyHitView>>(ListModelDailyHitView)
                    , Compressor.ExeByte<List<Model.modDailyHitSummary>>(DDLListModelDailyHitSummary)
                    , Compressor.ExeByte<List<Model.modDailyHitSummary>>(DDOListModelDailyHitSummary)
                    , Compressor.ExeByte<List<Model.modDailyHitSummary>>(DDAListModelDailyHitSummary)
                    , Compressor.ExeByte<List<Model.modDailyHitSummary>>(DDCListModelDailyHitSummary)
                    , Compressor.ExeByte<List<Model.modDailyHitSummary>>(DDHListModelDailyHitSummary)
                    , Compressor.ExeByte<List<Model.modDailyHitSummary>>(DDTListModelDailyHitSummary)
                );
                return Compressor.Execute<List<Model.ListContainer>>(containers);
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
            finally
            {
                ExitTry();
                DisposeDataSet(ref dailhit);
                DisposeGenericList<Model.modDailyHitSummary>(ref DDLListModelDailyHitSummary);
                DisposeGenericList<Model.modDailyHitSummary>(ref DDOListModelDailyHitSummary);
                DisposeGenericList<Model.modDailyHitSummary>(ref DDAListModelDailyHitSummary);
                DisposeGenericList<Model.modDailyHitSummary>(ref DDCListModelDailyHitSummary);
                DisposeGenericList<Model.modDailyHitSummary>(ref DDHListModelDailyHitSummary);
                DisposeGenericList<Model.modDailyHitSummary>(ref DDTListModelDailyHitSummary);
            }
        }
        /// <summary>
        /// Maps a summary table whose columns vary from table to table. Each field is read only
        /// when its column exists; otherwise it gets "" or 0, which lets one helper serve all six
        /// summary tables. A null table yields an empty list.
        /// </summary>
        List<Model.modDailyHitSummary> FillModelDDLListModelDailyHitSummary(DataTable DTLoanNoticeParameter)
        {
            List<Model.modDailyHitSummary> ListModelDailyHitSummary = new List<Model.modDailyHitSummary>();
            if (DTLoanNoticeParameter != null)
            {
                // NACCESSEDFROM turns the CACCESSEDFROM code into a label by testing codes in
                // order, and the first match wins. An unlisted code or a missing column gives "".
                // For example, MODULE_052 becomes "Alert Module", while CACCESSEDFROM keeps the
                // raw code. DLASTFIREDAT uses a 12-hour clock, so 14:05:09 shows as 02:05:09 PM.
                // The slashes and AM/PM text follow the current culture, and a DBNull in that
                // column makes Convert.ToDateTime throw. NTOTALRECORDS is read from the NAUTOID
                // column.
                ListModelDailyHitSummary = DTLoanNoticeParameter.Rows.Cast<DataRow>().Select(DR =>
                new Model.modDailyHitSummary
                {
                    COPERATOR = DTLoanNoticeParameter.Columns.Contains("COPERATOR") ? bllBase.String(DR["COPERATOR"], true) : "",
                    CMENUNAME = DTLoanNoticeParameter.Columns.Contains("CMENUNAME") ? bllBase.String(DR["CMENUNAME"], true) : "",
                    CHOURS = DTLoanNoticeParameter.Columns.Contains("CHOURS") ? bllBase.String(DR["CHOURS"], true) : "",
                    NACCESSEDFROM = DTLoanNoticeParameter.Columns.Contains("CACCESSEDFROM") ? bllBase.String(DR["CACCESSEDFROM"], true) == "MODULE_003" ? "ELDMAS Software" :
                                                                                          bllBase.String(DR["CACCESSEDFROM"], true) == "MODULE_002" ? "Loan Software" :
                                                                                          bllBase.String(DR["CACCESSEDFROM"], true) == "MODULE_004" ? "Fixed Deposit Software" :
                                                                                          bllBase.String(DR["CACCESSEDFROM"], true) == "MODULE_01" ? "Samity Management" :
                                                                                          bllBase.String(DR["CACCESSEDFROM"], true) == "MODULE_051" ? "Security Module" :
                                                                                          bllBase.String(DR["CACCESSEDFROM"], true) == "MODULE_058" ? "Operation Module" :
                                                                                          bllBase.String(DR["CACCESSEDFROM"], true) == "MODULE_007" ? "Account Module" :
                                                                                          bllBase.String(DR["CACCESSEDFROM"], true) == "MODULE_008" ? "License Module" :
                                                                                          bllBase.String(DR["CACCESSEDFROM"], true) == "MODULE_009" ? "BARGADIER" :
                                                                                          bllBase.String(DR["CACCESSEDFROM"], true) == "MODULE_051" ? "Card Module" :
                                                                                          bllBase.String(DR["CACCESSEDFROM"], true) == "MODULE_052" ? "Alert Module" :
                                                                                          bllBase.String(DR["CACCESSEDFROM"], true) == "MODULE_053" ? "Report Module" :
                                                                                          bllBase.String(DR["CACCESSEDFROM"], true) == "MODULE_058" ? " Remittance Module" : "" : "",
                    NTOTALACCESS = DTLoanNoticeParameter.Columns.Contains("NTOTALACCESS") ? bllBase.Int64(DR["NTOTALACCESS"]) : 0,
                    DLASTFIREDAT = DTLoanNoticeParameter.Columns.Contains("DLASTFIREDAT") ? bllBase.String(Convert.ToDateTime(DR["DLASTFIREDAT"]).ToString("MM/dd/yyyy hh:mm:ss tt"), true) : "",
                    CACCESSEDFROM = DTLoanNoticeParameter.Columns.Contains("CACCESSEDFROM") ? bllBase.String(DR["CACCESSEDFROM"], true) : "",
                    NTOTALRECORDS = DTLoanNoticeParameter.Columns.Contains("NAUTOID") ? bllBase.Int64(DR["NAUTOID"]) : 0
                }).ToList();
            }
            return ListModelDailyHitSummary;
        }
        /// <summary>
        /// Maps the detail table. Unlike the summary helper, it reads every column unconditionally,
        /// so all seven columns must exist and DLDDATETIME must not be null in any row. A null
        /// table also throws here instead of giving an empty list.
        /// </summary>
        List<Model.modDailyHitView> FillModelDailyHitView(DataTable DTLoanNoticeParameter)
        {
            List<Model.modDailyHitView> ListModelDailyHitView = new List<Model.modDailyHitView>();
            ListModelDailyHitView = DTLoanNoticeParameter.Rows.Cast<DataRow>().Select(DR =>
                new Model.modDailyHitView
                {
                    CFIRMNUMBER = bllBase.String(DR["CFIRMNUMBER"], true),
                    COPERATOR = bllBase.String(DR["COPERATOR"], true),
                    CMENUNAME = bllBase.String(DR["CMENUNAME"], true),
                    DLDDATETIME = bllBase.String(Convert.ToDateTime(DR["DLDDATETIME"]).ToString("MM/dd/yyyy hh:mm:ss tt"), true),
                    CACCESSEDFROM = bllBase.String(DR["CACCESSEDFROM"], true),
                    CLOGINCOMPUTER = bllBase.String(DR["CLOGINCOMPUTER"], true),
                    CBRANCHSTATUS = bllBase.String(DR["CBRANCHSTATUS"], true)
                }
                ).ToList();
            return ListModelDailyHitView;
        }
    }
}
