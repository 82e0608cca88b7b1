/*
 * Converts tables and data sets from the dashboard data layer into lists of model objects for CDSL
 * client screens, and packs those lists into compressed results for callers. Each public method
 * builds a data-layer object with CurrUserObj and runs one or more queries. Each resulting table
 * goes to a private mapper that reads columns by name and builds one model object per row. The
 * lists then go to Compressor, either alone through Execute or combined through ExeByte and
 * AddCollection. The run numbering used by ToGridRowsThree keeps its counters in class fields, so
 * every call on the same instance shares them.
 */
using Model;
using DAL;
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;

namespace BLL
{
    public partial class bllDashBoard : BllDisposable
    {
        /// <summary>
        /// pIsRequired is passed unchanged to every row.
        /// </summary>
        List<modReportBase> ToReportBaseList(DataTable vDataTable, bool pIsRequired)
        {
            // Every column read below must exist, because DataRow's name indexer throws for an
            // unknown column. RepoBank and AccountIn are the only columns checked first; when
            // either is missing, an empty string is passed instead. Text columns go through
            // Convert.ToString, which turns DBNull into an empty string. DeclarationDate is
            // formatted with GlobalVariable.dateformat, so its text depends entirely on that
            // format string.
            List<modReportBase> _ListGen = new List<modReportBase>();

            if (vDataTable == null && (vDataTable != null && vDataTable.Rows.Count == 0))
            {
                return _ListGen;
            }

            // NAvailableHoldingno must be stored as Int64. The unboxing cast throws for any other
            // type or for DBNull.
            _ListGen = vDataTable.Rows.Cast<DataRow>().Select(row => 

            new modReportBase((Int64)row["NAvailableHoldingno"], Convert.ToString(row["CDSLUser"]), Convert.ToString(row["CDSLPassword"]),
                    Convert.ToString(row["cBankname"]), Convert.ToString(row["cBranchAddress1"]), Convert.ToString(row["cBranchAddress2"]),
                    Convert.ToString(row["cBranchAddress3"]), Convert.ToString(row["cBranchAddress4"]), Convert.ToString(row["nPin"]),
                    Convert.ToString(row["DpName"]), Convert.ToString(row["BranchIDHead"]), Convert.ToString(row["BranchID"]),
                    Convert.ToString(row["NseMember"]), Convert.ToString(row["BseMember"]), Convert.ToString(row["NseSebiRegNo"]),
                    Convert.ToString(row["BseSebiRegNo"]), Convert.ToString(row["BseCorrespond"]), Convert.ToString(row["NseCorrespond"]),
                    Convert.ToString(row["DPSebiRegNo"]), Convert.ToString(row["CDSLDPID"]), string.Format(GlobalVariable.dateformat, row["DeclarationDate"]),
                    Convert.ToString(row["DPBranchName"]), row.Table.Columns.Contains("RepoBank") ? row["RepoBank"].ToString() : "", pIsRequired, row.Table.Columns.Contains("AccountIn") ? row["AccountIn"].ToString() : ""
                )).ToList();

            // The result has one entry per table row, in table order, with no sorting or
            // filtering.
            return _ListGen;
        }

        /// <summary>
        /// Maps a holding-date table to grid rows, one per table row, in table order. Apart from
        /// nSrNo, every value is passed as text from Convert.ToString, including quantities, prices
        /// and dates. Numbers and dates are therefore formatted from the column's runtime type
        /// under the current culture, not here.
        /// </summary>
        List<modGridDataSource> ToHoldingDateList(DataTable vDataTable)
        {
            // Starts as an empty list and is replaced whole by the mapped rows below.
            List<modGridDataSource> _ListGen = new List<modGridDataSource>();
            if (vDataTable == null && (vDataTable != null && vDataTable.Rows.Count == 0))
            {
                return _ListGen;
            }

            // nSrNo must be an Int32 column. The cast throws on DBNull or on any other numeric
            // type.
            _ListGen = vDataTable.Rows.Cast<DataRow>().Select(row =>
                        new modGridDataSource((Int32)row["nSrNo"]
                                        , Convert.ToString(row["Client"])
                                        , Convert.ToString(row["cDPID"])
                                        , Convert.ToString(row["cClientCode"])
                                        , Convert.ToString(row["cSecurityCode"])
                                        , Convert.ToString(row["cISIN"])
                                        , Convert.ToString(row["SecurityName"])
                                        , Convert.ToString(row["CmBsecd"])
                                        , Convert.ToString(row["cNSEsymbol"])
                                        , Convert.ToString(row["TradedQuantity"])
                                        , Convert.ToString(row["NotTradedQuantity"])
                                        , Convert.ToString(row["ConvertedQuantity"])
                                        , Convert.ToString(row["cSettlementID"])
                                        , Convert.ToString(row["mapclosingprice"])
                                        , Convert.ToString(row["ENTERDT"])
                                        , Convert.ToString(row["cSettlementType"])
                                        , Convert.ToString(row["BROKER1"])
                                        , Convert.ToString(row["cScripRemarks"])
                                        , Convert.ToString(row["cRemarks"])
                                        , Convert.ToString(row["bClosingDate"])
                                        , Convert.ToString(row["NSDLBalconfor"])
                                        , Convert.ToString(row["NSDLLdcBalconfrmatThecose"])
                                        , Convert.ToString(row["CDSLBalconfor"])
                                        , Convert.ToString(row["CDSLLdcBalconfrmatThecose"])
                                        , Convert.ToString(row["CDSLReportdt"])
                                        , Convert.ToString(row["cStatus"])
                                        ,Convert.ToString(row["NET_BAL"])


                    )).ToList();
            // The 27 values are passed by position: nSrNo followed by 26 strings. Adding, removing
            // or reordering a column must match the modGridDataSource constructor overload that
            // takes that shape.
            return _ListGen;
        }

        /// <summary>
        /// Reads the same 30 columns in the same order as ToGridRowsFour and ToGridRowsFive, but
        /// orders the rows by Column1 first. Column1 itself is not passed to the model. OrderBy is
        /// a stable sort, so rows with equal Column1 values keep their table order.
        /// </summary>
        List<modGridDataSource> ToSortedGridList(DataTable vDataTable)
        {
            // Starts as an empty list and is replaced by the sorted, mapped rows.
            List<modGridDataSource> _ListGen = new List<modGridDataSource>();
            if (vDataTable == null && (vDataTable != null && vDataTable.Rows.Count == 0))
            {
                return _ListGen;
            }

            // Rows are ordered by Column1 before mapping, so that column must exist and hold
            // values that compare with each other.
            _ListGen = vDataTable.Rows.Cast<DataRow>().OrderBy(o => o["Column1"])
                        .Select(row =>
                        new modGridDataSource((Int32)row["nSrNo"], Convert.ToString(row["cdsl_cltId"]), Convert.ToString(row["nFirmno"]),
                            Convert.ToString(row["cCode"]), Convert.ToString(row["dDate"])
                            , Convert.ToString(row["cBsId"]), Convert.ToString(row["cBsId1"]), Convert.ToString(row["cBsId2"])
                            , Convert.ToString(row["cBsId3"]), Convert.ToString(row["cBsId4"]), Convert.ToString(row["cDocno"])
                            , Convert.ToString(row["ccSecCode"]), Convert.ToString(row["ccSecName"]), Convert.ToString(row["cdemattype"])
                            , Convert.ToString(row["cReason"]), Convert.ToString(row["nCr"]), Convert.ToString(row["nDr"])
                            , Convert.ToString(row["nClBal"]), Convert.ToString(row["cBenefDepdpid"]), Convert.ToString(row["cBenefAccNo"])
                            , Convert.ToString(row["cSetNmbr"]), Convert.ToString(row["cLtrRef"]), Convert.ToString(row["cPHoleldgname"])
                            , Convert.ToString(row["cSettlementType"]), Convert.ToString(row["cRegistrationNo"]), Convert.ToString(row["cCallId"])
                            , Convert.ToString(row["nPinNo"]), Convert.ToString(row["cCustodianCLTId"]), Convert.ToString(row["cExecDate"])
                            , Convert.ToString(row["cSettMethod"])
                    )).ToList();
            // The sort key is read as object, so Column1 is compared with the default comparer for
            // its runtime type. For example, text values "10" and "9" sort as "10" before "9",
            // while integer values 9 and 10 sort numerically.
            return _ListGen;
        }

        /// <summary>
        /// Numbers rows by runs of equal values. A value equal to the previous call's value returns
        /// changeCount. A new value records itself, bumps changeCount and returns defaultCount
        /// before incrementing it. The state lives in fields, so it carries over between calls and
        /// tables.
        /// </summary>
        int NextIndexFor(string cCurrValue)
        {
            // Worked case, assuming changeCount starts at 0, defaultCount at 1, and lastValue
            // differs from "A". The input A, A, B runs like this. First A stores A, raises
            // changeCount to 1, returns 1 and moves defaultCount to 2. Second A returns
            // changeCount, 1. B raises changeCount to 2, returns 2 and moves defaultCount to 3. So
            // the indexes are 1, 1, 2. Comparison is plain string equality, and case matters.
            if (cCurrValue == lastValue)
            {
                return changeCount;
            }
            else
            {
                lastValue = cCurrValue;
                // changeCount is raised before returning, so the following equal values report the
                // number of this new run.
                changeCount++;
                // Post-increment: the caller receives defaultCount's current value, and the field
                // then moves on by one.
                return defaultCount++;
            }
        }
        /// <summary>
        /// Returns null, not an empty list, for a null or empty table. Callers must check for null.
        /// </summary>
        public List<modHoldingXReport> FillNSDLHoldingReport(DataTable vDataTable)
        {
            // Stays null until the sorted mapping below assigns it. Both early returns hand null
            // back directly.
            List<modHoldingXReport> _ListGen = null;
            if (vDataTable == null)
            {
                return null;
            }
            else if (vDataTable.Rows.Count == 0)
            {
                return null;
            }


            // Rows are sorted by client, then serial number, then security code. Each sorted row
            // is then mapped with MapToHoldingXReport.
            _ListGen = vDataTable.Rows.Cast<DataRow>().OrderBy(r => Convert.ToString(r["Client"])).ThenBy(r => (Int32)r["nSrNo"]).ThenBy(r => Convert.ToString(r["cSecurityCode"])).Select(MapToHoldingXReport).ToList();
            // nSrNo is unboxed to Int32 inside a sort key. Sorting computes keys for all rows
            // before any row is mapped, so one DBNull or non-Int32 serial number throws for the
            // whole table. Client and cSecurityCode are compared as strings with the default
            // string comparer, which is culture-sensitive.
            return _ListGen;
        }
        /// <summary>
        /// Maps a lock and margin table to grid rows: nSrNo followed by 14 text values, in table
        /// order. Their order must match the constructor overload of that shape.
        /// </summary>
        List<modGridDataSource> ToGridRowsOne(DataTable vDataTable)
        {
            List<modGridDataSource> _ListGen = new List<modGridDataSource>();
            if (vDataTable == null && (vDataTable != null && vDataTable.Rows.Count == 0))
            {
                return _ListGen;
            }


            // Quantities, rates, face value, haircut, factor and margin eligibility are all passed
            // as text. No arithmetic is done on them here.
            _ListGen = vDataTable.Rows.Cast<DataRow>().Select(row =>
                        new modGridDataSource((Int32)row["nSrNo"]                                        
                                        , Convert.ToString(row["cIsin"])
                                        , Convert.ToString(row["cSecurityName"])
                                        , Convert.ToString(row["cLockTypeCode"])
                                        , Convert.ToString(row["HoldingAs_On"])
                                        , Convert.ToString(row["Free_Quantity"])
                                        , Convert.ToString(row["Blocked_Quantity"])
                                        , Convert.ToString(row["N_Quantity"])
                                        , Convert.ToString(row["N_MarketRate"])
                                        , Convert.ToString(row["N_FacevalueNonNSDL"])
                                        , Convert.ToString(row["Haircut"])
                                        , Convert.ToString(row["Factor"])
                                        , Convert.ToString(row["Margin_Eligible"])
                                        , Convert.ToString(row["cClientCode"])
                                        , Convert.ToString(row["c_DpId"])
                                    )).ToList();
            return _ListGen;
        }

        /// <summary>
        /// Reads the same seven columns as ToGridRowsSeven, nSrNo plus six text values, so both
        /// give identical lists for the same table.
        /// </summary>
        List<modGridDataSource> ToGridRowsTwo(DataTable vDataTable)
        {
            List<modGridDataSource> _ListGen = new List<modGridDataSource>();
            if (vDataTable == null && (vDataTable != null && vDataTable.Rows.Count == 0))
            {
                return _ListGen;
            }

            // cDPInternalCode and cClientCode are separate columns and go into separate
            // constructor positions.
            _ListGen = vDataTable.Rows.Cast<DataRow>().Select(row =>
                        new modGridDataSource((Int32)row["nSrNo"]
                                        , Convert.ToString(row["cDPID"])
                                        , Convert.ToString(row["cDPInternalCode"])
                                        , Convert.ToString(row["cClientCode"])
                                        , Convert.ToString(row["cClientName"])
                                        , Convert.ToString(row["cSlipBookNo"])
                                        , Convert.ToString(row["dUpdatedDate"])

                    )).ToList();
            return _ListGen;
        }

        /// <summary>
        /// Unlike the other mappers, this one calls NextIndexFor, which has side effects, inside
        /// Select. ToList runs that call once per row, in table order, so the indexes follow the
        /// table's row order. The model receives 22 values: the index followed by 21 strings.
        /// </summary>
        List<modGridDataSource> ToGridRowsThree(DataTable vDataTable)
        {
            List<modGridDataSource> _ListGen = new List<modGridDataSource>();
            if (vDataTable == null && (vDataTable != null && vDataTable.Rows.Count == 0))
            {
                return _ListGen;
            }

            // Row indexes come from NextIndexFor on cFirst, not from nSrNo. Rows only share an
            // index while equal cFirst values are adjacent in the table order.
            _ListGen = vDataTable.Rows.Cast<DataRow>().Select(row =>
                        new modGridDataSource(NextIndexFor(Convert.ToString(row["cFirst"])), Convert.ToString(row["ccurrclientcode"])
                                        , Convert.ToString(row["cFirst"])
                                        , Convert.ToString(row["cHoldingDate"])
                                        , Convert.ToString(row["tCurrDate"])
                                        , Convert.ToString(row["fy_name"])
                                        , Convert.ToString(row["nAcname"])
                                        , Convert.ToString(row["ccSecOpenBal"])
                                        , Convert.ToString(row["nCloseclientcode"])
                                        , Convert.ToString(row["ccSecCloseBal"])
                                        , Convert.ToString(vDataTable.Compute("SUM(nAmt)", "cFirst Like '%Opening Balance%'").ToString())
                                        , Convert.ToString(row["D_TransNature"])
                                        , Convert.ToString(row["Cr_TransNature"])
                                        , Convert.ToString(row["nFirmno"])
                                        , Convert.ToString(row["nbookType"])
                                        , Convert.ToString(row["nclass"])
                                        , Convert.ToString(row["ncommodity"])
                                        , Convert.ToString(row["cportfolio"])
                                        , Convert.ToString(row["ccloseclientcode"])
                                        , Convert.ToString(row["cOpenClientcode"])
                                        ,Convert.ToString(row["nptype"])
                                        , Convert.ToString(row["cClientType"])
                                       
                    )).ToList();
            // The opening-balance value comes from DataTable.Compute over the whole table, not
            // from the current row. It is the sum of nAmt over rows whose cFirst contains "Opening
            // Balance", recomputed for every row but identical on each. For example, two such rows
            // with nAmt 100 and 50 put 150 on every row. With no matching rows, Compute returns
            // DBNull, whose text is empty.
            return _ListGen;
        }

        /// <summary>
        /// Same 30 columns and order as ToSortedGridList, but rows keep their table order because
        /// there is no sort step.
        /// </summary>
        List<modGridDataSource> ToGridRowsFour(DataTable vDataTable)
        {
            List<modGridDataSource> _ListGen = new List<modGridDataSource>();
            if (vDataTable == null && (vDataTable != null && vDataTable.Rows.Count == 0))
            {
                return _ListGen;
            }

            // nSrNo is unboxed to Int32, so that column must be typed Int32 and must not be null
            // on any row.
            _ListGen = vDataTable.Rows.Cast<DataRow>().Select(row =>
                        new modGridDataSource((Int32)row["nSrNo"], Convert.ToString(row["cdsl_cltId"]), Convert.ToString(row["nFirmno"]),
                            Convert.ToString(row["cCode"]), Convert.ToString(row["dDate"])
                            , Convert.ToString(row["cBsId"]), Convert.ToString(row["cBsId1"]), Convert.ToString(row["cBsId2"])
                            , Convert.ToString(row["cBsId3"]), Convert.ToString(row["cBsId4"]), Convert.ToString(row["cDocno"])
                            , Convert.ToString(row["ccSecCode"]), Convert.ToString(row["ccSecName"]), Convert.ToString(row["cdemattype"])
                            , Convert.ToString(row["cReason"]), Convert.ToString(row["nCr"]), Convert.ToString(row["nDr"])
                            , Convert.ToString(row["nClBal"]), Convert.ToString(row["cBenefDepdpid"]), Convert.ToString(row["cBenefAccNo"])
                            , Convert.ToString(row["cSetNmbr"]), Convert.ToString(row["cLtrRef"]), Convert.ToString(row["cPHoleldgname"])
                            , Convert.ToString(row["cSettlementType"]), Convert.ToString(row["cRegistrationNo"]), Convert.ToString(row["cCallId"])
                            , Convert.ToString(row["nPinNo"]), Convert.ToString(row["cCustodianCLTId"]), Convert.ToString(row["cExecDate"])
                            , Convert.ToString(row["cSettMethod"])
                    )).ToList();
            return _ListGen;
        }
        /// <summary>
        /// Identical mapping to ToGridRowsFour: nSrNo plus 29 text columns, in table order.
        /// </summary>
        List<modGridDataSource> ToGridRowsFive(DataTable vDataTable)
        {
            List<modGridDataSource> _ListGen = new List<modGridDataSource>();
            if (vDataTable == null && (vDataTable != null && vDataTable.Rows.Count == 0))
            {
                return _ListGen;
            }

            // Like the other mappers, a column missing from the table throws on the first row,
            // before any list is returned.
            _ListGen = vDataTable.Rows.Cast<DataRow>().Select(row =>
                        new modGridDataSource((Int32)row["nSrNo"], Convert.ToString(row["cdsl_cltId"]), Convert.ToString(row["nFirmno"]),
                            Convert.ToString(row["cCode"]), Convert.ToString(row["dDate"])
                            , Convert.ToString(row["cBsId"]), Convert.ToString(row["cBsId1"]), Convert.ToString(row["cBsId2"])
                            , Convert.ToString(row["cBsId3"]), Convert.ToString(row["cBsId4"]), Convert.ToString(row["cDocno"])
                            , Convert.ToString(row["ccSecCode"]), Convert.ToString(row["ccSecName"]), Convert.ToString(row["cdemattype"])
                            , Convert.ToString(row["cReason"]), Convert.ToString(row["nCr"]), Convert.ToString(row["nDr"])
                            , Convert.ToString(row["nClBal"]), Convert.ToString(row["cBenefDepdpid"]), Convert.ToString(row["cBenefAccNo"])
                            , Convert.ToString(row["cSetNmbr"]), Convert.ToString(row["cLtrRef"]), Convert.ToString(row["cPHoleldgname"])
                            , Convert.ToString(row["cSettlementType"]), Convert.ToString(row["cRegistrationNo"]), Convert.ToString(row["cCallId"])
                            , Convert.ToString(row["nPinNo"]), Convert.ToString(row["cCustodianCLTId"]), Convert.ToString(row["cExecDate"])
                            , Convert.ToString(row["cSettMethod"])
                    )).ToList();
            return _ListGen;
        }
        /// <summary>
        /// Maps a balance table to nSrNo plus 12 text values. The amount is taken from this row's
        /// own amt column, unlike the table-wide sum used in ToGridRowsThree.
        /// </summary>
        List<modGridDataSource> ToGridRowsSix(DataTable vDataTable)
        {
            List<modGridDataSource> _ListGen = new List<modGridDataSource>();
            if (vDataTable == null && (vDataTable != null && vDataTable.Rows.Count == 0))
            {
                return _ListGen;
            }

            // This table uses lower-case column names. DataRow lookup by name ignores case unless
            // two columns differ only by case.
            _ListGen = vDataTable.Rows.Cast<DataRow>().Select(row =>
                        new modGridDataSource((Int32)row["nsrno"], Convert.ToString(row["ccurrclientcode"]), Convert.ToString(row["nfirmno"])
                        , Convert.ToString(row["cholddate"]), Convert.ToString(row["tcurrdate"]), Convert.ToString(row["fy_name"])
                        , Convert.ToString(row["nacname"]), Convert.ToString(row["ccsecopenbal"]), Convert.ToString(row["nclosecclientcode"])
                    , Convert.ToString(row["ccseccloseBal"]), Convert.ToString(row["amt"])
                    , Convert.ToString(row["cOpenClientCode"])
                    , Convert.ToString(row["cclosedclientcode"])

                    )).ToList();
            return _ListGen;
        }

        /// <summary>
        /// Same seven columns and constructor shape as ToGridRowsTwo.
        /// </summary>
        List<modGridDataSource> ToGridRowsSeven(DataTable vDataTable)
        {
            List<modGridDataSource> _ListGen = new List<modGridDataSource>();
            if (vDataTable == null && (vDataTable != null && vDataTable.Rows.Count == 0))
            {
                return _ListGen;
            }

            // Rows keep table order, and nSrNo must be a non-null Int32 on every row.
            _ListGen = vDataTable.Rows.Cast<DataRow>().Select(row =>
                        new modGridDataSource((Int32)row["nSrNo"]
                                        , Convert.ToString(row["cDPID"])
                                        , Convert.ToString(row["cDPInternalCode"])
                                        , Convert.ToString(row["cClientCode"])
                                        , Convert.ToString(row["cClientName"])
                                        , Convert.ToString(row["cSlipBookNo"])
                                        , Convert.ToString(row["dUpdatedDate"])

                    )).ToList();
            return _ListGen;
        }

        /// <summary>
        /// vError is cleared here and then overwritten by the container builder. The package is
        /// built even when vError is set.
        /// </summary>
        public Model.clsZipFile GetCDSLParam(string vClientBoid, string cLDClientcode,


            bool vIsFinanciaYear, bool vIsDpDetails, bool vIsHoldingDates, out string vError)
        {
            vError = string.Empty;

            var _Output = new List<ListContainer>();

            _Output = BuildClientContainers(vClientBoid, cLDClientcode, vIsFinanciaYear, vIsDpDetails, vIsHoldingDates, out vError);
            // Execute receives the whole container list, so the financial years, DP details,
            // holding dates and client travel back as one clsZipFile.
            return Compressor.Execute(_Output);


        }

        /// <summary>
        /// Loads the client first, because its Commodity and UserName are the arguments of the
        /// holding-date query further down.
        /// </summary>
        List<ListContainer> BuildClientContainers(string vClientBoid, string cLDClientcode, bool vIsFinanciaYear, bool vIsDpDetails, bool vIsHoldingDates, out string vError)
        {
            vError = string.Empty;

            var _Container = new List<ListContainer>();
            var FinancialYears = new List<modFillComboBox>();
            var DpDetails = new List<modReportBase>();
            var NSDLHoldingDate = new List<modGridDataSource>();
            Model.modUser _ClientUser = new Model.modUser();
            // This single data-layer object serves the four initial queries. The public getters
            // used for the flags further down each create their own.
            DAL.dalDashBoard _DalObj = new DAL.dalDashBoard(CurrUserObj);
            var _UserDetails = _DalObj.getCDSLClientDetails(vClientBoid, cLDClientcode);
            // With no client row, _ClientUser keeps its constructed defaults, and those defaults
            // are what the holding-date query receives.
            if (_UserDetails != null && _UserDetails.Rows.Count > 0)
            {
                _ClientUser.UserName = Convert.ToString(_UserDetails.Rows[0]["cClientName"]);
                // Convert.ToInt32 throws when ncommodity is DBNull. A DBNull cClientName or
                // cBranchID becomes an empty string.
                _ClientUser.Commodity = Convert.ToInt32(_UserDetails.Rows[0]["ncommodity"]);
                _ClientUser.BranchID = Convert.ToString(_UserDetails.Rows[0]["cBranchID"]);
            }
            _UserDetails = null;
            vError = string.Empty;
            // Financial years are loaded whether or not vIsFinanciaYear is set. The flag only
            // decides whether the query runs a second time.
            _UserDetails = _DalObj.GetCDSLFinancialDates();
            if (_UserDetails != null && _UserDetails.Rows.Count > 0)
                FinancialYears = ToFinancialDateItems(_UserDetails);
            _UserDetails = null;
            vError = string.Empty;
            // DP details are mapped with pIsRequired false on every row, the same as in
            // GetCDSLDPDetails.
            _UserDetails = _DalObj.GetCDSLDPDetails(vClientBoid, cLDClientcode);
            if (_UserDetails != null && _UserDetails.Rows.Count > 0)
                DpDetails = ToReportBaseList(_UserDetails, false);
            _UserDetails = null;
            vError = string.Empty;
            // Holding dates are looked up by commodity and client name, not by the BOID or client
            // code passed in.
            _UserDetails = _DalObj.GetCDSLHoldingDate(_ClientUser.Commodity, _ClientUser.UserName);
            if (_UserDetails != null && _UserDetails.Rows.Count > 0)
                NSDLHoldingDate = ToHoldingDateList(_UserDetails);
            // Each set flag repeats the matching query through the public getter and replaces the
            // list loaded above.
            if (vIsFinanciaYear) FinancialYears = GetCDSLFinancialDates();
            if (vIsDpDetails) DpDetails = GetCDSLDPDetails(vClientBoid, cLDClientcode);
            // The repeat call receives the same commodity and client name as the first load, so it
            // queries with identical arguments.
            if (vIsHoldingDates) NSDLHoldingDate = GetCDSLHoldingDate(_ClientUser.Commodity, _ClientUser.UserName);
            // The argument order fixes the order of the lists in the package: financial years, DP
            // details, holding dates, then the client.
            _Container = Compressor.AddCollection(Compressor.ExeByte(FinancialYears), Compressor.ExeByte(DpDetails), Compressor.ExeByte(NSDLHoldingDate), Compressor.ExeByte(_ClientUser));
            return _Container;
        }

        /// <summary>
        /// Each getter opens its own data-layer object and returns an empty list when the table is
        /// null or has no rows.
        /// </summary>
        public List<modFillComboBox> GetCDSLFinancialDates()
        {
            DataTable _DataTable = null;
            var FinancialYears = new List<modFillComboBox>();
            string cError = "";
            // A new data-layer object is created for this call alone, with the current user
            // object.
            _DataTable = new DAL.dalDashBoard(CurrUserObj).GetCDSLFinancialDates();
            if (_DataTable != null && _DataTable.Rows.Count > 0)
                FinancialYears = ToFinancialDateItems(_DataTable);
            return FinancialYears;
        }
        /// <summary>
        /// Maps DP details with pIsRequired false. This gives the same list shape as the initial
        /// load in BuildClientContainers, so a flagged reload replaces it cleanly.
        /// </summary>
        public List<modReportBase> GetCDSLDPDetails(string vClientBoid, string cLDClientcode)
        {
            DataTable _DataTable = null;
            var DPDetails = new List<modReportBase>();
            string cError = "";
            _DataTable = new DAL.dalDashBoard(CurrUserObj).GetCDSLDPDetails(vClientBoid, cLDClientcode);
            if (_DataTable != null && _DataTable.Rows.Count > 0)
                DPDetails = ToReportBaseList(_DataTable, false);
            return DPDetails;
        }

        /// <summary>
        /// Callers fill the parameters differently. BuildClientContainers passes the client's
        /// commodity as p_nfirmnumber and the client name as p_cClientCode. LoadHoldingList passes
        /// its firm number and client code.
        /// </summary>
        public List<modGridDataSource> GetCDSLHoldingDate(int p_nfirmnumber, string p_cClientCode)
        {
            DataTable _DataTable = null;
            var CDSLHoldingDate = new List<modGridDataSource>();
            string cError = "";
            _DataTable = new DAL.dalDashBoard(CurrUserObj).GetCDSLHoldingDate(p_nfirmnumber, p_cClientCode);
            if (_DataTable != null && _DataTable.Rows.Count > 0)
                CDSLHoldingDate = ToHoldingDateList(_DataTable);
            return CDSLHoldingDate;
        }



        /// <summary>
        /// Always asks for all holdings with no exceptions for missing data. An empty result comes
        /// back as an empty compressed list.
        /// </summary>
        public Model.clsZipFile GetCDSLHolding(Int32 vFirmNumber, string vClientCode, DateTime vHoldingDate, DateTime vClosingDate, string vFinancialYear, string p_cBoidMultiple)
        {
            var CDSLHolding = new List<modGridDataSource>();
            CDSLHolding = LoadHoldingList(vFirmNumber, vClientCode, vHoldingDate, vClosingDate, vFinancialYear, true, false,p_cBoidMultiple);
            // Execute is given the bare holding list here, not a container list as in the methods
            // that return several lists.
            return Compressor.Execute(CDSLHolding);
        }

        /// <summary>
        /// With vAllHolding set, the holding date may be replaced by the first stored holding date.
        /// The closing date may be reset when no dates are stored.
        /// </summary>
        List<modGridDataSource> LoadHoldingList(int vFirmNumber, string vClientCode, DateTime vHoldingDate, DateTime vClosingDate, string vFinancialYear, bool vAllHolding, bool RaiseMessageForkNullData, string p_cBoidMultiple)
        {
            // Single quotes are removed from the client code before it goes into the history text.
            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("CDSL Holding for Client code : " + vClientCode.Replace("'", ""), 2775, "");
            // Every path below assigns this before returning, so callers always receive a list
            // from this method and never null.
            List<modGridDataSource> modGridDataSourceList;
            if (vAllHolding)
            {
                string cError = string.Empty;
                // The holding-date lookup uses vFirmNumber and vClientCode, the same keys that the
                // holding query below receives.
                DataTable _DataTableHoldingDate = new DAL.dalDashBoard(CurrUserObj).GetCDSLHoldingDate(vFirmNumber, vClientCode);
                if (_DataTableHoldingDate != null && _DataTableHoldingDate.Rows.Count > 0)
                {
                    // Only the first row's cHoldingDate is used, and only when the column exists
                    // and is not DBNull.
                    if (_DataTableHoldingDate.Columns.Contains("cHoldingDate") && !DBNull.Value.Equals(_DataTableHoldingDate.Rows[0]["cHoldingDate"]))
                        vHoldingDate = Convert.ToDateTime(_DataTableHoldingDate.Rows[0]["cHoldingDate"]);
                }
                else
                {
                    // DateTime.MinValue means no holding date was given. In that case the closing
                    // date becomes today; otherwise it becomes the day before the holding date.
                    if (!vHoldingDate.Equals(DateTime.MinValue))
                        vClosingDate = vHoldingDate.AddDays(-1);
                    else
                        vClosingDate = DateTime.Today;
                }
            }
            // A fresh empty list, so the paths that skip mapping return an empty list.
            modGridDataSourceList = new List<modGridDataSource>();
            // p_cBoidMultiple reaches only this query and not the holding-date lookup above.
            DataSet _DataSet = new DAL.dalDashBoard(CurrUserObj).GetCDSLHolding(vFirmNumber, vClientCode, vHoldingDate, vClosingDate, vFinancialYear, p_cBoidMultiple);
            // The data set is written out to XML before any check on its contents.
            XmlFileWriter.DataSetToXml(_DataSet, "CDSLHolding.CDSLHolding");
            // When exceptions are requested, a null data set stops here with "No Records Found",
            // after the XML write has already run.
            if (RaiseMessageForkNullData && _DataSet == null)
                throw new Exception("No Records Found");

            if (_DataSet != null && _DataSet.Tables.Count > 0)
            {
                // Only a table named "CDSLHolding" is mapped. A data set without it yields an
                // empty list.
                if (_DataSet.Tables.Contains("CDSLHolding"))
                {
                    // The empty-table exception is raised only when the caller asks for it.
                    // Otherwise an empty list is returned.
                    if (RaiseMessageForkNullData && _DataSet.Tables["CDSLHolding"].Rows.Count == 0)
                        throw new Exception("No Records Found");

                    // Only the CDSLHolding table is mapped. Any other tables in the data set are
                    // ignored.
                    modGridDataSourceList = ToSortedGridData(_DataSet.Tables["CDSLHolding"]);
                }
            }
            else
            {
                // With exceptions requested, this branch is reached only by a non-null data set
                // with no tables, because a null one has already thrown. The list is still the
                // empty one created above, so this path always throws "Date Not Found".
                if (RaiseMessageForkNullData)
                {
                    if (modGridDataSourceList == null)
                        throw new Exception("Date Not Found");
                    if (modGridDataSourceList.Count == 0)
                        throw new Exception("Date Not Found");
                }
            }
            // Holds the mapped CDSLHolding rows, or the empty list when no such table was returned
            // and exceptions were off.
            return modGridDataSourceList;
        }

        /// <summary>
        /// The holding list is always loaded with vAllHolding set and no BOID filter. Its dates may
        /// therefore differ from the transaction range.
        /// </summary>
        public Model.clsZipFile GetCDSLTransaction(Int32 vFirmNumber, string vClientCode, DateTime vFromDate,
            DateTime vToDate, string vFinancialYear, bool vAllHolding)
        {
            var CDSLTransactionList = new List<modGridDataSource>();
            var CDSLHolding = new List<modGridDataSource>();
            var _Container = new List<ListContainer>();
            DAL.dalDashBoard _DalObj = new DAL.dalDashBoard(CurrUserObj);
            string cError = string.Empty;

            // The transaction range doubles as the holding range: vFromDate becomes the holding
            // date and vToDate the closing date. Because vAllHolding is true there, the
            // holding-date lookup may still change either date. The call also records an
            // option-history entry and writes the holding XML.
            CDSLHolding = LoadHoldingList(vFirmNumber, vClientCode, vFromDate, vToDate, vFinancialYear, true, false, "");
            // Exceptions are off, so an empty transaction list is packaged as it is rather than
            // raising an error.
            CDSLTransactionList = GetCDSLTransactionList(vFirmNumber, vClientCode, vFromDate, vToDate, vFinancialYear, vAllHolding, false);

            // The package holds the holding list first, then the transaction list.
            _Container = Compressor.AddCollection(Compressor.ExeByte(CDSLHolding), Compressor.ExeByte(CDSLTransactionList));
            // Execute receives a container list, so the result carries both lists in one
            // clsZipFile.
            return Compressor.Execute(_Container);
        }

        /// <summary>
        /// Follows the same flow as the second half of LoadHoldingList, but with the TransInfo
        /// table and no holding-date adjustment or XML write.
        /// </summary>
        public List<modGridDataSource> GetCDSLTransactionList(Int32 vFirmNumber, string vClientCode, DateTime vFromDate,
            DateTime vToDate, string vFinancialYear, bool vAllHolding, bool RaiseMessageForkNullData)
        {
            var CDSLTransactionList = new List<modGridDataSource>();
            string cError = string.Empty;
            // vAllHolding is passed through to the data layer. Whether exceptions are raised for
            // missing data depends on RaiseMessageForkNullData.
            DataSet _DataSet = new DAL.dalDashBoard(CurrUserObj).GetCDSLTransaction(vFirmNumber, vClientCode, vFromDate
                , vToDate, vFinancialYear, vAllHolding);
            // When exceptions are requested, a null data set stops here with "No Records Found".
            if (RaiseMessageForkNullData && _DataSet == null)
                throw new Exception("No Records Found");

            if (_DataSet != null && _DataSet.Tables.Count > 0)
            {
                // Only a table named "TransInfo" is mapped. Other tables leave the list empty.
                if (_DataSet.Tables.Contains("TransInfo"))
                {
                    // An empty TransInfo table throws only when exceptions are requested.
                    // Otherwise the mapping below runs on zero rows.
                    if (RaiseMessageForkNullData && _DataSet.Tables["TransInfo"].Rows.Count == 0)
                        throw new Exception("No Records Found");
                    CDSLTransactionList = ToGridData(_DataSet.Tables["TransInfo"]);
                }
            }
            else
            {
                // Reached with exceptions requested only when the data set is non-null but has no
                // tables. The list is still empty at this point, so "Date Not Found" is always
                // thrown here.
                if (RaiseMessageForkNullData)
                {
                    if (CDSLTransactionList == null)
                        throw new Exception("Date Not Found");
                    if (CDSLTransactionList.Count == 0)
                        throw new Exception("Date Not Found");
                }
            }
            // Holds the mapped TransInfo rows, or an empty list when that table was missing and
            // exceptions were off.
            return CDSLTransactionList;
        }

        /// <summary>
        /// Exceptions for missing data are turned off, so an empty slip-book list is still
        /// compressed and returned.
        /// </summary>
        public Model.clsZipFile GetCDSLSlipBookDetails(Int32 vFirmNumber, string vClientCode)
        {
            var SlipBookDetails = new List<modGridDataSource>();

            SlipBookDetails = GetCDSLSlipBookDetailsList(vFirmNumber, vClientCode, false);

            // As in GetCDSLHolding, the bare list is compressed on its own rather than inside a
            // container list.
            return Compressor.Execute(SlipBookDetails);
        }
    }

}
