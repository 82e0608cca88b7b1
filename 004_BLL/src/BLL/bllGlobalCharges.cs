/*
 * Serves global charge data for a client. The main path logs the menu access, checks role buttons
 * on a first load, and reads the charge set. It then reads a charge grid for the given client, or
 * for the first returned row's client when none is given, and finally reads search data. The three
 * lists are compressed in that fixed order into one clsZipFile, so readers must unpack them in the
 * same order. Two private fill methods turn DataTables into model lists and tolerate missing
 * columns. Updates are forwarded to the data-access layer, and a reported error is raised as an
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Model;
using System.Data;
using DAL;

namespace BLL
{
    public class bllGlobalCharges : BllDisposable
    {

        # region Constructors

        public bllGlobalCharges(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;

        }

        # endregion Constructors

        # region Properties

        private modUser CurrUserObj { get; set; }
        # endregion Properties

        # region Public Methods

        public clsZipFile GetGlobalChargesDetails(int? vRecordnumber, bool AllRecords, string lcClientCode, string tcOptionType, out int vCount, out string[] RoleButton)
        {
            try
            {
                // The history entry is written on every call, paged ones included, before any data
                // is read.
                string logFile = "OPEN MAIN MENU LIB" + " *** " + tcOptionType + " *** " + "SELECT";
                string tcOption = "LOGOUT"; int tnAngleSelection = 1212;
                new dalLDClassLibrary(CurrUserObj).OptionHistory(tcOption, logFile, tnAngleSelection, "", "", "",
                    0, true, 1);
                RoleButton = null;
                // The role check runs only when no record number is given, which is taken as the
                // first load. A paged request gets a null RoleButton.
                if (!vRecordnumber.HasValue)
                    RoleButton = new dalLDClassLibrary(CurrUserObj).RolesCheck("MGC_MGC", "MGC_MGD", "MGC_MGU");

                System.Data.DataTable PayeeListTable = new System.Data.DataTable();
                System.Data.DataSet vGlobalChrgParamDS = new DAL.dalGlobalCharges(CurrUserObj).GetGlobalCharges(vRecordnumber, AllRecords, lcClientCode,
                     out vCount);
                // When a second table exists, its first cell replaces the count that came back
                // through the out parameter. For example, a value of 57 there makes vCount 57.
                // That table must then have at least one row.
                if (vGlobalChrgParamDS.Tables.Count > 1)
                {
                    vCount = Convert.ToInt32(vGlobalChrgParamDS.Tables[1].Rows[0][0]);
                }
                var vGlobalChrgList = FillgetglobalchargesSC(vGlobalChrgParamDS.Tables[0]);
                System.Data.DataSet vGlobalChrgGridDS = new System.Data.DataSet();
                List<getglobalchargesgrid> vGlobalChrgGridList = new List<getglobalchargesgrid>();
                // With a blank client code, the grid follows the client of the first charge row.
                // If no charge rows come back, the grid list stays empty.
                if (string.IsNullOrWhiteSpace(lcClientCode))
                {
                    if (vGlobalChrgParamDS.Tables[0].Rows.Count > 0)
                    {
                        vGlobalChrgGridDS = new DAL.dalGlobalCharges(CurrUserObj).GetGlobalChargesGrid
                           (vGlobalChrgParamDS.Tables[0].Rows[0]["cClientCode"].ToString());
                        vGlobalChrgGridList = FillgetglobalchargesgridSC(vGlobalChrgGridDS.Tables[0]);
                    }

                }
                else
                {
                    vGlobalChrgGridDS = new DAL.dalGlobalCharges(CurrUserObj).GetGlobalChargesGrid
                                       (lcClientCode);
                    vGlobalChrgGridList = FillgetglobalchargesgridSC(vGlobalChrgGridDS.Tables[0]);
                }
                // Search data is requested with lcClientCode even when it is blank, and it is
                // mapped with the same grid mapper.
                System.Data.DataSet vGlobalChrgGridSearchDS = new DAL.dalGlobalCharges(CurrUserObj).GetGlobalSearchData(lcClientCode);
                var vGlobalChrgGridSearchList = FillgetglobalchargesgridSC(vGlobalChrgGridSearchDS.Tables[0]);

                List<ListContainer> vListCont = new List<ListContainer>();
                // The order of these three entries sets the order of the lists in the result.
                vListCont = Compressor.AddCollection(new[] {
                    Compressor.ExeByte(vGlobalChrgList, string.Empty),
                    Compressor.ExeByte(vGlobalChrgGridList, string.Empty),
                    Compressor.ExeByte(vGlobalChrgGridSearchList, string.Empty)
                 });
                return Compressor.Execute(vListCont);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        public clsZipFile getChargesMasterGrid()
        {
            List<getglobalchargesgrid> vGlobalChrgGridList = new List<getglobalchargesgrid>();
            System.Data.DataSet vGlobalChrgGridDS = new DAL.dalGlobalCharges(CurrUserObj).GetMasterChargesGrid();
            vGlobalChrgGridList = FillgetglobalchargesgridSC(vGlobalChrgGridDS.Tables[0]);
            // This hands the list straight to Compressor.Execute instead of wrapping it with
            // AddCollection as GetGlobalChargesDetails does.
            return Compressor.Execute(vGlobalChrgGridList);
        }
        public clsZipFile getChargesUpdateGrid(string lcClientcode)
        {
            List<getglobalchargesgrid> vGlobalChrgGridList = new List<getglobalchargesgrid>();
            System.Data.DataSet vGlobalChrgGridDS = new DAL.dalGlobalCharges(CurrUserObj).
                getGlobalChargesUpdateView(lcClientcode);
            vGlobalChrgGridList = FillgetglobalchargesgridSC(vGlobalChrgGridDS.Tables[0]);
            // Same shape as getChargesMasterGrid, but the rows come from the client-specific
            // update view.
            return Compressor.Execute(vGlobalChrgGridList);
        }

        /// <summary>
        /// Missing columns map to empty strings.
        /// </summary>
        private List<getglobalcharges> FillgetglobalchargesSC(System.Data.DataTable dt)
        {
            List<getglobalcharges> objects = null;
            try
            {
                // The cName column feeds CCHARGEDESC. The ?? "" fallback turns a null from
                // bllBase.String into an empty string.
                objects = dt.Rows.Cast<System.Data.DataRow>().Select
                   (row => new getglobalcharges
                   {
                       CCHARGECODE = dt.Columns.Contains("cChargecode") ? bllBase.String(row["cChargecode"]) ?? "" : "",
                       CCHARGEDESC = dt.Columns.Contains("cName") ? bllBase.String(row["cName"]) ?? "" : "",
                       CDEFAULT = dt.Columns.Contains("CDEFAULT") ? bllBase.String(row["CDEFAULT"]) ?? "" : "",
                     
                    }).ToList();
            }
            finally
            {
            }
            // An empty table yields an empty list, not null.
            return objects;

        }
        /// <summary>
        /// Missing columns map to empty strings or 0.
        /// </summary>
        private List<getglobalchargesgrid> FillgetglobalchargesgridSC(System.Data.DataTable dt)
        {
            List<getglobalchargesgrid> objects = null;
            // Typed null is used as the shared fallback for both date columns in the conditional
            // expressions.
            DateTime? dtnull = (DateTime?)null;
            try
            {
                // Each property is read only if its column exists, so one mapper serves the
                // parameter grid, the master grid, the update view and the search result. Dates
                // that come back as DateTime.MinValue are treated as absent. For example, an
                // EFFDATE that bllBase.DateTime turns into MinValue becomes null, while 2 stays 2
                // for Nrownumber. NPER comes from the IZonEPercentage column, and CROWID comes
                // from ID without the ?? "" fallback.
                objects = dt.Rows.Cast<System.Data.DataRow>().Select
                   (row => new getglobalchargesgrid
                   {
                       CCHARGECODE = dt.Columns.Contains("ccchargecode") ? (string)row["ccchargecode"] ?? "" : "",
                       CHARGECODE = dt.Columns.Contains("cchargecode") ? bllBase.String(row["cchargecode"]) ?? "" : "",
                       EXTRACHARG = dt.Columns.Contains("extrachrg") ? bllBase.String(row["extrachrg"]) ?? "" : "",
                       CCHARGEDESC = dt.Columns.Contains("ccchargedesc") ? bllBase.String(row["ccchargedesc"]) ?? "" : "",
                       NMIN = dt.Columns.Contains("Nmin") ? bllBase.Double(row["Nmin"]) : 0,
                       NMAX = dt.Columns.Contains("Nmax") ? bllBase.Double(row["Nmax"]) : 0,
                       NPER = dt.Columns.Contains("IZonEPercentage") ? bllBase.Double(row["IZonEPercentage"]) : 0,
                       CACPOSTING = dt.Columns.Contains("CACPOSTING") ? bllBase.String(row["CACPOSTING"]) ?? "" : "",
                       EFFDATE = dt.Columns.Contains("EFFDATE") ? (bllBase.DateTime(row["EFFDATE"]) != DateTime.MinValue ?
                          (DateTime?)
                       bllBase.DateTime(row["EFFDATE"]) : dtnull) : dtnull,
                       CDEFAULT = dt.Columns.Contains("CDEFAULT") ? bllBase.String(row["CDEFAULT"]) ?? "" : "",
                       CROWID = dt.Columns.Contains("ID") ? bllBase.String(row["ID"]) : "",
                       ENDDATE = dt.Columns.Contains("ENDDATE") ? (bllBase.DateTime(row["ENDDATE"]) != DateTime.MinValue ?
                          (DateTime?)
                       bllBase.DateTime(row["ENDDATE"]) : dtnull) : dtnull,
                       NROWNUMBER = dt.Columns.Contains("Nrownumber") ? bllBase.Int32(row["Nrownumber"]) : 0,
                   }).ToList();
            }
            finally
            {
            }
            // An empty table yields an empty list.
            return objects;

        }
        # endregion Public Methods

        /// <summary>
        /// A null result from the data-access call skips the error check and is returned as null. A
        /// non-null result goes through HasError, and on an error the severity text is thrown.
        /// Otherwise the raw data-access message is returned, not the severity, unlike
        /// SetExchangeParameter in the exchange layer.
        /// </summary>
        public string GetGlobalChargesUpdate(getglobalcharges vGlobalParam, string UserAction)
        {
            string mSeverity = string.Empty;

            var mresult = new DAL.dalGlobalCharges(this.CurrUserObj).GetGlobalChargeDetails(vGlobalParam, UserAction);
            if (mresult != null)
            {
                if (ErrorHelper.HasError(mresult, out mSeverity))
                {
                    throw new Exception(mSeverity);
                }
            }
            return mresult;
        }
    }

}
