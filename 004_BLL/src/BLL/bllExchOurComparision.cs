/*
 * Builds compressed data packages for an exchange comparison screen, on behalf of the user passed
 * to the constructor. getExchOurCompareDetails loads the branch, product, region, zonal and firm
 * master tables, adds a fixed list of export formats and returns them together. ExchCompareDetails
 * runs the comparison query, saves its raw table as an XML file and returns the mapped rows along
 * with a preference order list. Both methods first write an option-history entry, then turn
 * DataTables into model lists and pass them through Compressor.ExeByte, AddCollection and Execute
 * to produce one clsZipFile. FillList and FillListPrefOrder do the row mapping, and
 * DisposeDataClass releases the data-access object held in a field.
 */
using DAL;
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BLL
{
    /// <summary>
    /// Business-layer class deriving from BllDisposable; every DAL object it creates is built with
    /// CurrUserObj.
    /// </summary>
    public class bllExchOurComparision : BLL.BllDisposable
    {
        /// <summary>
        /// Holds the user given to the constructor; it is passed to each dalLDClassLibrary and
        /// dalExchOurComparision instance created below.
        /// </summary>
        private Model.modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }

        /// <summary>
        /// Hidden from the debugger's variable view, so the value is inspected through CurrUserObj
        /// instead.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Model.modUser _CurrUserObj;

        /// <summary>
        /// Data-access object for the comparison queries; it is null until ExchCompareDetails
        /// assigns it, and null again after DisposeDataClass.
        /// </summary>
        DAL.dalExchOurComparision _LDObj = null;

        /// <summary>
        /// Only stores the user; nothing is loaded until one of the public methods runs.
        /// </summary>
        public bllExchOurComparision(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        /// <summary>
        /// Disposes the current data-access object, then clears the field so that a repeated call
        /// finds null and does nothing.
        /// </summary>
        private void DisposeDataClass()
        {
            if (_LDObj != null)
            {
                _LDObj.Dispose();
                _LDObj = null;
            }
        }
        /// <summary>
        /// Returns the screen's lookup data as one compressed package; an exception from any step
        /// below is rethrown to the caller.
        /// </summary>
        public Model.clsZipFile getExchOurCompareDetails()
        {
            try
            {
                DataTable dt = null;
                BLL.bllCommon _cmn = new BLL.bllCommon();
                // Fixed values: tnopnType goes only to GetProductMaster, and _binuser is the
                // second argument of each of the first four master queries.
                int tnopnType = 2;
                int _binuser = 0;

                // The option-history call comes before any lookup query, so it is made even if a
                // later query fails.
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("65850", "Entered 'Exchange Our Comparison' Screen (NAV I EP 8295)", 1349, "", "", "", 0, true, 1);
                // Each master query gets its own new dalLDClassLibrary, and dt holds each result
                // only until the matching bllCommon fill method has turned it into a model list.
                dt = new DAL.dalLDClassLibrary(CurrUserObj).GetBranchMaster(1, _binuser, "", "", "", "10962");
                List<Model.GetBranchMaster> _cbo_Exch_branch = BLL.bllCommon.FillGetBranchMasterSC(dt);

                dt = new DAL.dalLDClassLibrary(CurrUserObj).GetProductMaster(tnopnType, _binuser, "", "", "");
                List<Model.GetProductMaster> cbo_Exch_productsubtype = BLL.bllCommon.FillGetProductMasterSC(dt);

                dt = new DAL.dalLDClassLibrary(CurrUserObj).GetRegionmaster(2, _binuser, "", "", "");
                List<Model.GetRegionMaster> cbo_Exch_Region = BLL.bllCommon.FillGetRegionMasterSC(dt);

                dt = new DAL.dalLDClassLibrary(CurrUserObj).GetZonalMaster(1, _binuser, "", "", "");
                List<Model.GetZonalMaster> cbo_Exch_Zonal = BLL.bllCommon.FillGetZonalMasterSC(dt);

                dt = new DAL.dalLDClassLibrary(CurrUserObj).GetFirmMaster("");
                List<Model.GetFirmMaster> cbo_Exch_FirmName = BLL.bllCommon.FillGetFirmMasterSC(dt);

                // Export format choices, each with its numeric code in NINT16; the list order
                // (Excel, CSV, PDF) is not the code order (1, 3, 2).
                List<Model.ChargeLabelPair> _exportType = new List<Model.ChargeLabelPair>();
                _exportType.Add(new Model.ChargeLabelPair { Str1 = "Excel", NINT16 = 1 });
                _exportType.Add(new Model.ChargeLabelPair { Str1 = "CSV", NINT16 = 3 });
                _exportType.Add(new Model.ChargeLabelPair { Str1 = "PDF", NINT16 = 2 });

                List<Model.ListContainer> _lsttblldExport = new List<Model.ListContainer>();

                // The lists go to AddCollection in this order: branch, product, region, zonal,
                // firm, export type. Whatever reads the package must follow the same order.
                _lsttblldExport = Compressor.AddCollection((Compressor.ExeByte<List<Model.GetBranchMaster>>(_cbo_Exch_branch, "")),
                  (Compressor.ExeByte<List<Model.GetProductMaster>>(cbo_Exch_productsubtype, "")),
                  (Compressor.ExeByte<List<Model.GetRegionMaster>>(cbo_Exch_Region, "")),
                  (Compressor.ExeByte<List<Model.GetZonalMaster>>(cbo_Exch_Zonal, "")),
                  (Compressor.ExeByte<List<Model.GetFirmMaster>>(cbo_Exch_FirmName, "")),
                  (Compressor.ExeByte<List<Model.ChargeLabelPair>>(_exportType, "")));

                // Execute turns the container list into the returned clsZipFile; both public
                // methods pass it the same two flags and the same empty string.
                return Compressor.Execute<List<Model.ListContainer>>(_lsttblldExport, true, false, "");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Runs the comparison for the given parameters and returns the mapped rows and the
        /// preference order list as one compressed package; on the way, the raw result table is
        /// also written to disk.
        /// </summary>
        public Model.clsZipFile ExchCompareDetails(Model.ExchOurComparisionParam ExchOurComparParam)
        {
            System.Data.DataTable dt = new System.Data.DataTable();
            List<Model.ListContainer> _lstContainer = new List<Model.ListContainer>();

            // The log text embeds tcOptionType, so each filter run records which option was
            // applied.
            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("65850", "Filtered Data With Option '" + ExchOurComparParam.tcOptionType + "' (NAV I EG 117110)", 1349, "", "", "", 0, true, 1);

            // The field gets a fresh DAL object for each of the two queries in this method.
            _LDObj = new DAL.dalExchOurComparision(CurrUserObj);
            dt = _LDObj.ExchOurcompare(ExchOurComparParam);
            // FillList only reads dt, so the same table, with its original columns, is still
            // available to write to XML below.
            List<Model.modExchOurComparision> _ourExchLst = FillList(dt);

            // The download path fills {0}, and the angle selection is appended as text; with a
            // path P and a tnAngleselection of 3, the result is "/Files/P3Documents.xml".
            string filename = string.Format(@"/Files/{0}" + System.Convert.ToString(ExchOurComparParam.tnAngleselection).Trim() + "Documents.xml", bllBase.getDownloadPath("", false));
            // The table name matches the file name's stem, for example "3Documents"; WriteXml
            // needs a non-empty table name and uses it as the element name for each row.
            dt.TableName = System.Convert.ToString(ExchOurComparParam.tnAngleselection).Trim() + "Documents";

            // WriteSchema puts the column definitions into the same file, so the file can be read
            // back into a DataTable with its original column types.
            dt.WriteXml(filename, System.Data.XmlWriteMode.WriteSchema);

            // dt now refers to a new empty table, which the preference query's result replaces two
            // lines below.
            dt = new System.Data.DataTable();

            _LDObj = new DAL.dalExchOurComparision(CurrUserObj);
            // The second query uses the same parameter object; its rows become the preference
            // order list.
            dt = _LDObj.ExchPrefOrder(ExchOurComparParam);
            List<Model.ChargeLabelPair> _PrefOrderLst = new List<Model.ChargeLabelPair>();
            _PrefOrderLst = FillListPrefOrder(dt);

            // The package holds two containers in this order: comparison rows first, preference
            // order second.
            _lstContainer = Compressor.AddCollection((Compressor.ExeByte<List<Model.modExchOurComparision>>(_ourExchLst, "")),
                                                     (Compressor.ExeByte<List<Model.ChargeLabelPair>>(_PrefOrderLst, "")));

            return Compressor.Execute<List<Model.ListContainer>>(_lstContainer, true, false, "");
        }
        /// <summary>
        /// Maps each row's Angle to Str1 and S_No to NINT16, keeping row order; an empty table
        /// gives an empty list, and a table without either column makes the DataRow indexer throw.
        /// </summary>
        private List<Model.ChargeLabelPair> FillListPrefOrder(DataTable dt)
        {
            List<Model.ChargeLabelPair> _lst = new List<Model.ChargeLabelPair>();

            _lst = dt.Rows.Cast<DataRow>().Select(dr => new Model.ChargeLabelPair
            {
                Str1 = bllBase.String(dr["Angle"], true),
                NINT16 = bllBase.Int32(dr["S_No"]),
            }).ToList();

            return _lst;
        }
        /// <summary>
        /// Methode: Fill data from datatable to list Object
        /// </summary>
        /// <returns>Data list</returns>
        private List<Model.modExchOurComparision> FillList(DataTable dt)
        {
            List<modExchOurComparision> _lst = new List<modExchOurComparision>();

            // Never assigned, so always null; every numeric field below falls back to it, and a
            // missing or zero value reaches the caller as null rather than 0.
            Double? _dblTurnover = null;

            // A numeric field keeps its value only when its column exists and the value is
            // non-zero; otherwise it is null. For example, an ExchTurn3 of 12.5 stays 12.5, while
            // 0 becomes null. The three written forms (nested ternary, && test, negated || test)
            // all check the column before indexing the row. A DateofTran column, when present,
            // goes through bllBase.DateTime and is formatted as four-digit year, abbreviated month
            // name in the current culture, and two-digit day.
            _lst = dt.Rows.Cast<DataRow>().Select(dr => new Model.modExchOurComparision
            {
                DateofTran = ((dt.Columns.Contains("DateofTran"))) ? bllBase.DateTime(dr["DateofTran"]).ToString("yyyy-MMM-dd") : bllBase.String(dr["DateofTran"], true),
                ExchOurTurn1 = (dt.Columns.Contains("ExchOurTurn1")) ? ((bllBase.Double(dr["ExchOurTurn1"]) == 0) ? _dblTurnover : bllBase.Double(dr["ExchOurTurn1"])) : _dblTurnover,
                ExchTurn1 = (dt.Columns.Contains("ExchTurn1")) ? ((bllBase.Double(dr["ExchTurn1"]) == 0) ? _dblTurnover : bllBase.Double(dr["ExchTurn1"])) : _dblTurnover,
                ExchOurPer1 = dt.Columns.Contains("ExchOurPer1") ? (bllBase.Double(dr["ExchOurPer1"]) == 0 ? _dblTurnover : bllBase.Double(dr["ExchOurPer1"])) : _dblTurnover,
                ExchOurTurn2 = (dt.Columns.Contains("ExchOurTurn2")) ? ((bllBase.Double(dr["ExchOurTurn2"]) == 0) ? _dblTurnover : bllBase.Double(dr["ExchOurTurn2"])) : _dblTurnover,
                ExchTurn2 = (dt.Columns.Contains("ExchTurn2")) ? ((bllBase.Double(dr["ExchTurn2"]) == 0) ? _dblTurnover : bllBase.Double(dr["ExchTurn2"])) : _dblTurnover,
                ExchOurPer2 = (dt.Columns.Contains("ExchOurPer2")) ? ((bllBase.Double(dr["ExchOurPer2"]) == 0) ? _dblTurnover : bllBase.Double(dr["ExchOurPer2"])) : _dblTurnover,
                ExchOurTurn3 = (dt.Columns.Contains("ExchOurTurn3")) ? ((bllBase.Double(dr["ExchOurTurn3"]) == 0) ? _dblTurnover : bllBase.Double(dr["ExchOurTurn3"])) : _dblTurnover,
                ExchTurn3 = (dt.Columns.Contains("ExchTurn3") && bllBase.Double(dr["ExchTurn3"]) != 0) ? bllBase.Double(dr["ExchTurn3"]) : _dblTurnover,
                ExchOurPer3 = (dt.Columns.Contains("ExchOurPer3")) ? ((bllBase.Double(dr["ExchOurPer3"]) == 0) ? _dblTurnover : bllBase.Double(dr["ExchOurPer3"])) : _dblTurnover,
                ExchOurTurn4 = (dt.Columns.Contains("ExchOurTurn4")) ? ((bllBase.Double(dr["ExchOurTurn4"]) == 0) ? _dblTurnover : bllBase.Double(dr["ExchOurTurn4"])) : _dblTurnover,
                ExchTurn4 = (dt.Columns.Contains("ExchTurn4") && bllBase.Double(dr["ExchTurn4"]) != 0) ? bllBase.Double(dr["ExchTurn4"]) : _dblTurnover,
                ExchOurPer4 = (dt.Columns.Contains("ExchOurPer4")) ? ((bllBase.Double(dr["ExchOurPer4"]) == 0) ? _dblTurnover : bllBase.Double(dr["ExchOurPer4"])) : _dblTurnover,
                ExchOurTurn5 = (dt.Columns.Contains("ExchOurTurn5")) ? ((bllBase.Double(dr["ExchOurTurn5"]) == 0) ? _dblTurnover : bllBase.Double(dr["ExchOurTurn5"])) : _dblTurnover,
                ExchTurn5 = (dt.Columns.Contains("ExchTurn5")) ? ((bllBase.Double(dr["ExchTurn5"]) == 0) ? _dblTurnover : bllBase.Double(dr["ExchTurn5"])) : _dblTurnover,
                ExchOurPer5 = (dt.Columns.Contains("ExchOurPer5")) ? ((bllBase.Double(dr["ExchOurPer5"]) == 0) ? _dblTurnover : bllBase.Double(dr["ExchOurPer5"])) : _dblTurnover,
                ExchOurTurn6 = (dt.Columns.Contains("ExchOurTurn6")) ? ((bllBase.Double(dr["ExchOurTurn6"]) == 0) ? _dblTurnover : bllBase.Double(dr["ExchOurTurn6"])) : _dblTurnover,
                ExchTurn6 = (dt.Columns.Contains("ExchTurn6")) ? ((bllBase.Double(dr["ExchTurn6"]) == 0) ? _dblTurnover : bllBase.Double(dr["ExchTurn6"])) : _dblTurnover,
                ExchOurPer6 = (dt.Columns.Contains("ExchOurPer6")) ? ((bllBase.Double(dr["ExchOurPer6"]) == 0) ? _dblTurnover : bllBase.Double(dr["ExchOurPer6"])) : _dblTurnover,
                ExchOurTurn7 = (dt.Columns.Contains("ExchOurTurn7")) ? ((bllBase.Double(dr["ExchOurTurn7"]) == 0) ? _dblTurnover : bllBase.Double(dr["ExchOurTurn7"])) : _dblTurnover,
                ExchTurn7 = (dt.Columns.Contains("ExchTurn7") && bllBase.Double(dr["ExchTurn7"]) != 0) ? bllBase.Double(dr["ExchTurn7"]) : _dblTurnover,
                ExchOurPer7 = (dt.Columns.Contains("ExchOurPer7") && bllBase.Double(dr["ExchOurPer7"]) != 0) ? bllBase.Double(dr["ExchOurPer7"]) : _dblTurnover,
                ExchOurTurn8 = (dt.Columns.Contains("ExchOurTurn8")) ? ((bllBase.Double(dr["ExchOurTurn8"]) == 0) ? _dblTurnover : bllBase.Double(dr["ExchOurTurn8"])) : _dblTurnover,
                ExchTurn8 = (dt.Columns.Contains("ExchTurn8") && bllBase.Double(dr["ExchTurn8"]) != 0) ? bllBase.Double(dr["ExchTurn8"]) : _dblTurnover,
                ExchOurPer8 = (dt.Columns.Contains("ExchOurPer8")) ? ((bllBase.Double(dr["ExchOurPer8"]) == 0) ? _dblTurnover : bllBase.Double(dr["ExchOurPer8"])) : _dblTurnover,
                ExchOurTurn9 = (dt.Columns.Contains("ExchOurTurn9")) ? ((bllBase.Double(dr["ExchOurTurn9"]) == 0) ? _dblTurnover : bllBase.Double(dr["ExchOurTurn9"])) : _dblTurnover,
                ExchTurn9 = (dt.Columns.Contains("ExchTurn9")) ? ((bllBase.Double(dr["ExchTurn9"]) == 0) ? _dblTurnover : bllBase.Double(dr["ExchTurn9"])) : _dblTurnover,
                ExchOurPer9 = (dt.Columns.Contains("ExchOurPer9")) ? ((bllBase.Double(dr["ExchOurPer9"]) == 0) ? _dblTurnover : bllBase.Double(dr["ExchOurPer9"])) : _dblTurnover,
                ExchOurTurn10 = (dt.Columns.Contains("ExchOurTurn10") && bllBase.Double(dr["ExchOurTurn10"]) != 0) ? bllBase.Double(dr["ExchOurTurn10"]) : _dblTurnover,
                ExchTurn10 = (dt.Columns.Contains("ExchTurn10")) ? ((bllBase.Double(dr["ExchTurn10"]) == 0) ? _dblTurnover : bllBase.Double(dr["ExchTurn10"])) : _dblTurnover,
                ExchOurPer10 = (dt.Columns.Contains("ExchOurPer10")) ? ((bllBase.Double(dr["ExchOurPer10"]) == 0) ? _dblTurnover : bllBase.Double(dr["ExchOurPer10"])) : _dblTurnover,
                ExchOurTurn11 = (dt.Columns.Contains("ExchOurTurn11")) ? ((bllBase.Double(dr["ExchOurTurn11"]) == 0) ? _dblTurnover : bllBase.Double(dr["ExchOurTurn11"])) : _dblTurnover,
                ExchTurn11 = (dt.Columns.Contains("ExchTurn11")) ? ((bllBase.Double(dr["ExchTurn11"]) == 0) ? _dblTurnover : bllBase.Double(dr["ExchTurn11"])) : _dblTurnover,
                ExchOurPer11 = (dt.Columns.Contains("ExchOurPer11")) ? ((bllBase.Double(dr["ExchOurPer11"]) == 0) ? _dblTurnover : bllBase.Double(dr["ExchOurPer11"])) : _dblTurnover,
                ExchOurTurn12 = (dt.Columns.Contains("ExchOurTurn12")) ? ((bllBase.Double(dr["ExchOurTurn12"]) == 0) ? _dblTurnover : bllBase.Double(dr["ExchOurTurn12"])) : _dblTurnover,
                ExchTurn12 = (dt.Columns.Contains("ExchTurn12")) ? ((bllBase.Double(dr["ExchTurn12"]) == 0) ? _dblTurnover : bllBase.Double(dr["ExchTurn12"])) : _dblTurnover,
                ExchOurPer12 = (dt.Columns.Contains("ExchOurPer12")) ? ((bllBase.Double(dr["ExchOurPer12"]) == 0) ? _dblTurnover : bllBase.Double(dr["ExchOurPer12"])) : _dblTurnover,
                ExchOurTurn13 = dt.Columns.Contains("ExchOurTurn13") ? (bllBase.Double(dr["ExchOurTurn13"]) != 0 ? bllBase.Double(dr["ExchOurTurn13"]) : _dblTurnover) : _dblTurnover,
                ExchTurn13 = (dt.Columns.Contains("ExchTurn13")) ? ((bllBase.Double(dr["ExchTurn13"]) == 0) ? _dblTurnover : bllBase.Double(dr["ExchTurn13"])) : _dblTurnover,
                ExchOurPer13 = (dt.Columns.Contains("ExchOurPer13")) ? ((bllBase.Double(dr["ExchOurPer13"]) == 0) ? _dblTurnover : bllBase.Double(dr["ExchOurPer13"])) : _dblTurnover,
                ExchOurTurn14 = (dt.Columns.Contains("ExchOurTurn14")) ? ((bllBase.Double(dr["ExchOurTurn14"]) == 0) ? _dblTurnover : bllBase.Double(dr["ExchOurTurn14"])) : _dblTurnover,
                ExchTurn14 = (dt.Columns.Contains("ExchTurn14") && bllBase.Double(dr["ExchTurn14"]) != 0) ? bllBase.Double(dr["ExchTurn14"]) : _dblTurnover,
                ExchOurPer14 = (dt.Columns.Contains("ExchOurPer14")) ? ((bllBase.Double(dr["ExchOurPer14"]) == 0) ? _dblTurnover : bllBase.Double(dr["ExchOurPer14"])) : _dblTurnover,
                ExchOurTurn15 = dt.Columns.Contains("ExchOurTurn15") ? (bllBase.Double(dr["ExchOurTurn15"]) == 0 ? _dblTurnover : bllBase.Double(dr["ExchOurTurn15"])) : _dblTurnover,
                ExchTurn15 = !dt.Columns.Contains("ExchTurn15") || bllBase.Double(dr["ExchTurn15"]) == 0 ? _dblTurnover : bllBase.Double(dr["ExchTurn15"]),
                ExchOurPer15 = (dt.Columns.Contains("ExchOurPer15")) ? ((bllBase.Double(dr["ExchOurPer15"]) == 0) ? _dblTurnover : bllBase.Double(dr["ExchOurPer15"])) : _dblTurnover,
                ExchOurTurnOth = (dt.Columns.Contains("ExchOurTurnOth")) ? ((bllBase.Double(dr["ExchOurTurnOth"]) == 0) ? _dblTurnover : bllBase.Double(dr["ExchOurTurnOth"])) : _dblTurnover,
                ExchTurnOth = (dt.Columns.Contains("ExchTurnOth")) ? ((bllBase.Double(dr["ExchTurnOth"]) == 0) ? _dblTurnover : bllBase.Double(dr["ExchTurnOth"])) : _dblTurnover,
                ExchOurTurnTot = (dt.Columns.Contains("ExchOurTurnTot")) ? ((bllBase.Double(dr["ExchOurTurnTot"]) == 0) ? _dblTurnover : bllBase.Double(dr["ExchOurTurnTot"])) : _dblTurnover,
                ExchTurnTot = (dt.Columns.Contains("ExchTurnTot")) ? ((bllBase.Double(dr["ExchTurnTot"]) == 0) ? _dblTurnover : bllBase.Double(dr["ExchTurnTot"])) : _dblTurnover,
                TotPer = (dt.Columns.Contains("TotPer")) ? ((bllBase.Double(dr["TotPer"]) == 0) ? _dblTurnover : bllBase.Double(dr["TotPer"])) : _dblTurnover,
                ourExchPerOth = (dt.Columns.Contains("ourExchPerOth")) ? ((bllBase.Double(dr["ourExchPerOth"]) == 0) ? _dblTurnover : bllBase.Double(dr["ourExchPerOth"])) : _dblTurnover,
                ExOthPerCent = (dt.Columns.Contains("ExOthPerCent")) ? ((bllBase.Double(dr["ExOthPerCent"]) == 0) ? _dblTurnover : bllBase.Double(dr["ExOthPerCent"])) : _dblTurnover,
                OurExpercent = (dt.Columns.Contains("OurExpercent")) ? ((bllBase.Double(dr["OurExpercent"]) == 0) ? _dblTurnover : bllBase.Double(dr["OurExpercent"])) : _dblTurnover,
                ExchPerTot = (dt.Columns.Contains("ExchPerTot")) ? ((bllBase.Double(dr["ExchPerTot"]) == 0) ? _dblTurnover : bllBase.Double(dr["ExchPerTot"])) : _dblTurnover,
            }).ToList();
            // The list has one entry per row of dt, in row order.
            return _lst;
        }

    }
}
