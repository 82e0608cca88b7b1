/*
 * Serves the consolidated brokerage setup screens. Each read method asks the data layer for a
 * DataSet or DataTable, maps its rows into model lists and packs those lists, by position, into a
 * Model.clsZipFile for the client. Each update method passes parameter objects to the data layer
 * and turns an error string in the reply into an exception. The read methods, apart from
 * getConsolidatedScripBrokerageForPrinting, first write an option-history entry and several also
 * fetch role-check arrays. The only shared state is the user object given to the constructor, and
 * it is handed to a new DAL object on each call. The device-mode strings decide which history id,
 * role key and data-layer method are used.
 */
namespace BLL
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Diagnostics;

    /// <summary>
    /// Keeps no state except the current user, so its public methods can be called in any order and
    /// any number of times on one instance. Each call builds its own dalConsolidatedScripBrokerage
    /// or dalLDClassLibrary with that user, so one DAL call never sees objects left over from
    /// another. The DataSet-to-list mappers are private and are reached only through the public
    /// read methods below.
    /// </summary>
    public class bllConsolidatedScripBrokerage : BllDisposable
    {
        #region " ========== Constructor And Public Shared Methods and properties =========== "

        /// <summary>
        /// Backing store for CurrUserObj. DebuggerBrowsableState.Never hides the field from
        /// debugger variable windows, so the user object shows up only through the property while
        /// stepping through code.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Model.modUser _CurrUserObj;

        /// <summary>
        /// Stores the caller's user object unchanged and does no null check. A null user is
        /// therefore passed as-is to every DAL constructor that a later method call makes.
        /// </summary>
        public bllConsolidatedScripBrokerage(Model.modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Private accessor that every method uses to build its DAL objects. No code in this class
        /// assigns it outside the constructor, so within one instance every DAL call runs as the
        /// same user.
        /// </summary>
        Model.modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }
        #endregion

        // '**********************For Consolidated Scrip Brokerage 
        #region " ========== List Public Methods =========== "
        public Model.clsZipFile GetConsolidatedBrokAllView(int? vRecordnumber, bool AllRecords, bool SearchRecord, string lcOownCode, string lcDevice, string lcOptionType, string lcCalledFor, out int vCount, out double vMaxBrok, out string[] RoleButton, out string[] RoleButton2, out string[] RoleButton3, out string[] RoleButton4)
        {
            // Builds the full consolidated scrip brokerage screen. It logs the open, fetches four
            // role arrays, returns null early for owner code "All", and otherwise loads one
            // DataSet. It maps the even-indexed tables into header lists and, when there are
            // exactly 24 tables, the odd-indexed tables into detail lists. It then packs them as
            // header/detail pairs.
            string vHistoryString = string.Empty;

            // History detail id passed to OptionHistory. GetConsolidatedBrokAllBrowse passes the
            // same value, so the view and browse entries for this screen are recorded under one
            // id.
            int vDetailsID = 3043;
            // The caller's lcCalledFor is placed between fixed text and " Open ". For example,
            // lcCalledFor "X" gives "Consolidated Scrip Brokerage X Open ", with the trailing
            // space kept.
            vHistoryString = "Consolidated Scrip Brokerage " + lcCalledFor + " Open ";
            string vDetailsOption = "P";

            // The history entry is written before the role checks and before the "All" test. A
            // request that returns null below has still been logged.
            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(vDetailsOption, vHistoryString, vDetailsID, "View", "", "", 0, true, 1);

            // The four out arrays come from RolesCheck calls that share the key "NOCSCRBR" and
            // differ only in the operation name (NAddNew, NModify, NDelete, NShow). They are
            // returned as the data layer produced them. Each out parameter gets a value here,
            // before any return path, which C# requires for out parameters.
            RoleButton = null;
            //    ''Check for New Button ?
            RoleButton = new DAL.dalLDClassLibrary(this.CurrUserObj).RolesCheck("NOCSCRBR", "NAddNew", "1");
            RoleButton2 = null;
            //   ''Check for Edit Button ?
            RoleButton2 = new DAL.dalLDClassLibrary(this.CurrUserObj).RolesCheck("NOCSCRBR", "NModify", "1");
            RoleButton3 = null; //   ''Check for Delete Button ?
            RoleButton3 = new DAL.dalLDClassLibrary(this.CurrUserObj).RolesCheck("NOCSCRBR", "NDelete", "1");
            RoleButton4 = null; //   ''Check for View or Show Button ?
            RoleButton4 = new DAL.dalLDClassLibrary(this.CurrUserObj).RolesCheck("NOCSCRBR", "NShow", "1");

            // Exact, case-sensitive match on "All". This path skips the data layer entirely: the
            // counts come back as 0 and the method returns null instead of a zip. Callers must
            // handle a null result while still getting the four role arrays filled above.
            if (lcOownCode == "All")
            {
                vCount = 0;
                vMaxBrok = 0;
                return null;
            }
            DataSet ds = null;
            // The data layer writes vCount and vMaxBrok straight into this method's out
            // parameters, so their values come entirely from that call. lcDevice is passed through
            // to select the data; lcOptionType and lcCalledFor go no further than this method.
            ds = new DAL.dalConsolidatedScripBrokerage(CurrUserObj).GetConsolidatedBrokAllView(vRecordnumber, AllRecords, SearchRecord, lcOownCode, lcDevice, out vCount, out vMaxBrok);

            // The header lists come from the even table positions 0 through 22, each mapped the
            // same way. These reads happen before the table-count check below, so a DataSet with
            // fewer than 23 tables throws an IndexOutOfRangeException here rather than falling
            // into the single-list branch.
            List<Model.GetConsolidatedScripBrokerage> objGetConsolidatedScripBrokerageList = GetConsolidatedBrokAllListT(ds.Tables[0]);
            List<Model.GetConsolidatedScripBrokerage> objGetCashBrokerageList = GetConsolidatedBrokAllListT(ds.Tables[2]);
            List<Model.GetConsolidatedScripBrokerage> objGetScripBrokerageList = GetConsolidatedBrokAllListT(ds.Tables[4]);
            List<Model.GetConsolidatedScripBrokerage> objGetIndexBrokerageList = GetConsolidatedBrokAllListT(ds.Tables[6]);
            List<Model.GetConsolidatedScripBrokerage> objGetDeliveryBrokerageList = GetConsolidatedBrokAllListT(ds.Tables[8]);

            List<Model.GetConsolidatedScripBrokerage> objGetCashDeliveryBrokerageList = GetConsolidatedBrokAllListT(ds.Tables[10]);
            List<Model.GetConsolidatedScripBrokerage> objGetScripDeliveryBrokerageList = GetConsolidatedBrokAllListT(ds.Tables[12]);
            List<Model.GetConsolidatedScripBrokerage> objGetIndexDeliveryBrokerageList = GetConsolidatedBrokAllListT(ds.Tables[14]);
            List<Model.GetConsolidatedScripBrokerage> objGetDeliveryDeviczalriFenageList = GetConsolidatedBrokAllListT(ds.Tables[16]);
            List<Model.GetConsolidatedScripBrokerage> objGetCashDeliveryDeviczalriFenageList = GetConsolidatedBrokAllListT(ds.Tables[18]);
            List<Model.GetConsolidatedScripBrokerage> objGetScripDeliveryDeviczalriFenageList = GetConsolidatedBrokAllListT(ds.Tables[20]);
            List<Model.GetConsolidatedScripBrokerage> objGetIndexDeliveryDeviczalriFenageList = GetConsolidatedBrokAllListT(ds.Tables[22]);

            // Declared without values. The compiler accepts this because each detail list is
            // assigned and read only inside the 24-table branch.
            List<Model.GetConsolidatedScripBrkDetails> objGetConsolidatedScripBrokerageDetailsList;
            List<Model.GetConsolidatedScripBrkDetails> objGetCashBrokerageDetailsList;
            List<Model.GetConsolidatedScripBrkDetails> objGetScripBrokerageDetailsList;
            List<Model.GetConsolidatedScripBrkDetails> objGetIndexBrokerageDetailsList;
            List<Model.GetConsolidatedScripBrkDetails> objGetDeliveryBrokerageDetailsList;
            List<Model.GetConsolidatedScripBrkDetails> objGetCashDeliveryBrokerageDetailsList;
            List<Model.GetConsolidatedScripBrkDetails> objGetScripDeliveryBrokerageDetailsList;
            List<Model.GetConsolidatedScripBrkDetails> objGetIndexDeliveryBrokerageDetailsList;
            List<Model.GetConsolidatedScripBrkDetails> objGetDeliveryDeviczalriFenageDetailsList;
            List<Model.GetConsolidatedScripBrkDetails> objGetCashDeliveryDeviczalriFenageDetailsList;
            List<Model.GetConsolidatedScripBrkDetails> objGetScripDeliveryDeviczalriFenageDetailsList;
            List<Model.GetConsolidatedScripBrkDetails> objGetIndexDeliveryDeviczalriFenageDetailsList;

            //' Sending to Client
            List<Model.ListContainer> objListContainerList = new List<Model.ListContainer>();
            // Only a DataSet with exactly 24 tables is treated as having detail tables. Any other
            // count, including 23 or 25, sends just the first header list to the client.
            if (ds.Tables.Count == 24)
            {
                // Detail lists come from the odd positions 1 through 23. Table n+1 holds the
                // details for the header table at position n, for example Tables[3] for Tables[2].
                objGetConsolidatedScripBrokerageDetailsList = GetConsolidatedBrkAllDetailsListT(ds.Tables[1]);
                objGetCashBrokerageDetailsList = GetConsolidatedBrkAllDetailsListT(ds.Tables[3]);
                objGetScripBrokerageDetailsList = GetConsolidatedBrkAllDetailsListT(ds.Tables[5]);
                objGetIndexBrokerageDetailsList = GetConsolidatedBrkAllDetailsListT(ds.Tables[7]);
                objGetDeliveryBrokerageDetailsList = GetConsolidatedBrkAllDetailsListT(ds.Tables[9]);
                objGetCashDeliveryBrokerageDetailsList = GetConsolidatedBrkAllDetailsListT(ds.Tables[11]);
                objGetScripDeliveryBrokerageDetailsList = GetConsolidatedBrkAllDetailsListT(ds.Tables[13]);
                objGetIndexDeliveryBrokerageDetailsList = GetConsolidatedBrkAllDetailsListT(ds.Tables[15]);
                objGetDeliveryDeviczalriFenageDetailsList = GetConsolidatedBrkAllDetailsListT(ds.Tables[17]);
                objGetCashDeliveryDeviczalriFenageDetailsList = GetConsolidatedBrkAllDetailsListT(ds.Tables[19]);
                objGetScripDeliveryDeviczalriFenageDetailsList = GetConsolidatedBrkAllDetailsListT(ds.Tables[21]);
                objGetIndexDeliveryDeviczalriFenageDetailsList = GetConsolidatedBrkAllDetailsListT(ds.Tables[23]);

                // The container order is header then details for each of the twelve groups, in
                // table order: entry 0 is Tables[0], entry 1 is Tables[1] and so on up to entry
                // 23. The client reads by position, so any reordering here must match on the
                // receiving side.
                objListContainerList = Compressor.AddCollection(Compressor.ExeByte(objGetConsolidatedScripBrokerageList), Compressor.ExeByte(objGetConsolidatedScripBrokerageDetailsList), Compressor.ExeByte(objGetCashBrokerageList), Compressor.ExeByte(objGetCashBrokerageDetailsList), Compressor.ExeByte(objGetScripBrokerageList), Compressor.ExeByte(objGetScripBrokerageDetailsList), Compressor.ExeByte(objGetIndexBrokerageList), Compressor.ExeByte(objGetIndexBrokerageDetailsList), Compressor.ExeByte(objGetDeliveryBrokerageList), Compressor.ExeByte(objGetDeliveryBrokerageDetailsList), Compressor.ExeByte(objGetCashDeliveryBrokerageList), Compressor.ExeByte(objGetCashDeliveryBrokerageDetailsList), Compressor.ExeByte(objGetScripDeliveryBrokerageList), Compressor.ExeByte(objGetScripDeliveryBrokerageDetailsList), Compressor.ExeByte(objGetIndexDeliveryBrokerageList), Compressor.ExeByte(objGetIndexDeliveryBrokerageDetailsList), Compressor.ExeByte(objGetDeliveryDeviczalriFenageList), Compressor.ExeByte(objGetDeliveryDeviczalriFenageDetailsList), Compressor.ExeByte(objGetCashDeliveryDeviczalriFenageList), Compressor.ExeByte(objGetCashDeliveryDeviczalriFenageDetailsList), Compressor.ExeByte(objGetScripDeliveryDeviczalriFenageList), Compressor.ExeByte(objGetScripDeliveryDeviczalriFenageDetailsList), Compressor.ExeByte(objGetIndexDeliveryDeviczalriFenageList), Compressor.ExeByte(objGetIndexDeliveryDeviczalriFenageDetailsList));
            }
            else
            {
                // Fallback shape with a single entry: the Tables[0] header list. The other header
                // lists built above are not sent.
                objListContainerList = Compressor.AddCollection(Compressor.ExeByte(objGetConsolidatedScripBrokerageList));
            }

            // Packs the container list into the returned clsZipFile. All three read paths in this
            // method that reach this line end the same way.
            return Compressor.Execute(objListContainerList, true);
        }

        /// <summary>
        /// Turns each row into one GetConsolidatedScripBrokerage. Every numbered copy of a field
        /// (BROKNAME1, CDEVICE22, MINBROK66 and so on) reads the same column as its unsuffixed
        /// field, so within one row all copies hold equal values. GetConsolidatedBrokAllView and
        /// GetInstrumentBrokAllView use this mapper for every header table.
        /// </summary>
        List<Model.GetConsolidatedScripBrokerage> GetConsolidatedBrokAllListT(DataTable dtGetConsolidatedScripBrokerage)
        {
            List<Model.GetConsolidatedScripBrokerage> objGetConsolidatedScripBrokerageList = null;
            // No catch and an empty finally, so a missing column or a failed conversion raises its
            // exception straight to the public caller.
            try
            {
                // The row-number field reads a column whose name must match the data layer's
                // column exactly. The DataRow string indexer throws an ArgumentException when that
                // column is absent. NBROKDEFAULT and its copies compare the BROKDEFAULT text with
                // "Y" using ordinal string equality: "Y" gives 1, while "N", an empty result or
                // any other text gives 0.
                objGetConsolidatedScripBrokerageList =
                dtGetConsolidatedScripBrokerage.Rows.Cast<DataRow>().Select(c => new Model.GetConsolidatedScripBrokerage
                {

                    BROKCODE = bllBase.String(c["BROKCODE"], true),
                    BROKNAME = bllBase.String(c["BROKNAME"], true),
                    BROKNAME1 = bllBase.String(c["BROKNAME"], true),
                    BROKNAME2 = bllBase.String(c["BROKNAME"], true),
                    BROKNAME3 = bllBase.String(c["BROKNAME"], true),
                    BROKNAME4 = bllBase.String(c["BROKNAME"], true),
                    BROKNAME5 = bllBase.String(c["BROKNAME"], true),
                    BROKNAME6 = bllBase.String(c["BROKNAME"], true),
                    BROKNAME11 = bllBase.String(c["BROKNAME"], true),
                    BROKNAME22 = bllBase.String(c["BROKNAME"], true),
                    BROKNAME33 = bllBase.String(c["BROKNAME"], true),
                    BROKNAME44 = bllBase.String(c["BROKNAME"], true),
                    BROKNAME55 = bllBase.String(c["BROKNAME"], true),
                    BROKNAME66 = bllBase.String(c["BROKNAME"], true),
                    CDEVICE = BLLConverter.GetString(c, "CDEVICE"),
                    CDEVICE2 = BLLConverter.GetString(c, "CDEVICE"),
                    CDEVICE3 = BLLConverter.GetString(c, "CDEVICE"),
                    CDEVICE4 = BLLConverter.GetString(c, "CDEVICE"),
                    CDEVICE5 = BLLConverter.GetString(c, "CDEVICE"),
                    CDEVICE6 = BLLConverter.GetString(c, "CDEVICE"),
                    CDEVICE22 = BLLConverter.GetString(c, "CDEVICE"),
                    CDEVICE33 = BLLConverter.GetString(c, "CDEVICE"),
                    CDEVICE44 = BLLConverter.GetString(c, "CDEVICE"),
                    CDEVICE55 = BLLConverter.GetString(c, "CDEVICE"),
                    CDEVICE66 = BLLConverter.GetString(c, "CDEVICE"),
                    MINBROK = bllBase.Double(c["MINBROK"]),
                    MINBROK1 = bllBase.Double(c["MINBROK"]),
                    MINBROK2 = bllBase.Double(c["MINBROK"]),
                    MINBROK3 = bllBase.Double(c["MINBROK"]),
                    MINBROK4 = bllBase.Double(c["MINBROK"]),
                    MINBROK5 = bllBase.Double(c["MINBROK"]),
                    MINBROK6 = bllBase.Double(c["MINBROK"]),
                    MINBROK11 = bllBase.Double(c["MINBROK"]),
                    MINBROK22 = bllBase.Double(c["MINBROK"]),
                    MINBROK33 = bllBase.Double(c["MINBROK"]),
                    MINBROK44 = bllBase.Double(c["MINBROK"]),
                    MINBROK55 = bllBase.Double(c["MINBROK"]),
                    MINBROK66 = bllBase.Double(c["MINBROK"]),
                    BROKDEFAULT = bllBase.String(c["BROKDEFAULT"], true),
                    BROKDEFAULT1 = bllBase.String(c["BROKDEFAULT"], true),
                    BROKDEFAULT2 = bllBase.String(c["BROKDEFAULT"], true),
                    BROKDEFAULT3 = bllBase.String(c["BROKDEFAULT"], true),
                    BROKDEFAULT4 = bllBase.String(c["BROKDEFAULT"], true),
                    BROKDEFAULT5 = bllBase.String(c["BROKDEFAULT"], true),
                    BROKDEFAULT6 = bllBase.String(c["BROKDEFAULT"], true),
                    BROKDEFAULT11 = bllBase.String(c["BROKDEFAULT"], true),
                    BROKDEFAULT22 = bllBase.String(c["BROKDEFAULT"], true),
                    BROKDEFAULT33 = bllBase.String(c["BROKDEFAULT"], true),
                    BROKDEFAULT44 = bllBase.String(c["BROKDEFAULT"], true),
                    BROKDEFAULT55 = bllBase.String(c["BROKDEFAULT"], true),
                    BROKDEFAULT66 = bllBase.String(c["BROKDEFAULT"], true),
                    NBROKDEFAULT = bllBase.String(c["BROKDEFAULT"], true) == "Y" ? 1 : 0,
                    NBROKDEFAULT1 = bllBase.String(c["BROKDEFAULT"], true) == "Y" ? 1 : 0,
                    NBROKDEFAULT2 = bllBase.String(c["BROKDEFAULT"], true) == "Y" ? 1 : 0,
                    NBROKDEFAULT3 = bllBase.String(c["BROKDEFAULT"], true) == "Y" ? 1 : 0,
                    NBROKDEFAULT4 = bllBase.String(c["BROKDEFAULT"], true) == "Y" ? 1 : 0,
                    NBROKDEFAULT5 = bllBase.String(c["BROKDEFAULT"], true) == "Y" ? 1 : 0,
                    NBROKDEFAULT6 = bllBase.String(c["BROKDEFAULT"], true) == "Y" ? 1 : 0,
                    NBROKDEFAULT11 = bllBase.String(c["BROKDEFAULT"], true) == "Y" ? 1 : 0,
                    NBROKDEFAULT22 = bllBase.String(c["BROKDEFAULT"], true) == "Y" ? 1 : 0,
                    NBROKDEFAULT33 = bllBase.String(c["BROKDEFAULT"], true) == "Y" ? 1 : 0,
                    NBROKDEFAULT44 = bllBase.String(c["BROKDEFAULT"], true) == "Y" ? 1 : 0,
                    NBROKDEFAULT55 = bllBase.String(c["BROKDEFAULT"], true) == "Y" ? 1 : 0,
                    NBROKDEFAULT66 = bllBase.String(c["BROKDEFAULT"], true) == "Y" ? 1 : 0,
                    NROWNUMBER = bllBase.Int32(c["V#@$!_ROWNUMBER"])
                }).ToList();
            }
            finally
            {
            }
            // ToList runs the projection before returning, so conversion errors surface inside
            // this method. An empty table yields an empty list, not null.
            return objGetConsolidatedScripBrokerageList;
        }
        /// ************************************************************
        /// Descriptions: for GetConsolidatedScripBrokerage
        /// ************************************************************
        List<Model.GetConsolidatedScripBrokerage> GetConsolidatedScripBrokerageListT(DataTable dtGetConsolidatedScripBrokerage)
        {
            // Starts null, but the assignment below always replaces it when no exception occurs,
            // so callers get a list, possibly empty.
            List<Model.GetConsolidatedScripBrokerage> objGetConsolidatedScripBrokerageList = null;
            try
            {
                // Single-field form of the header mapping, used by GetConsolidatedScripView. It
                // fills only the unsuffixed properties, so the numbered copies keep whatever
                // defaults the model type gives them.
                var objList = from c in dtGetConsolidatedScripBrokerage.Rows.Cast<DataRow>()
                              select new Model.GetConsolidatedScripBrokerage
                              {
                                  // BROKCODE and BROKNAME go through bllBase.String with the same
                                  // true flag as the wide mapper. CDEVICE uses
                                  // BLLConverter.GetString, so the two helpers are applied here
                                  // exactly as in GetConsolidatedBrokAllListT.
                                  BROKCODE = bllBase.String(c["BROKCODE"], true),
                                  BROKNAME = bllBase.String(c["BROKNAME"], true),
                                  CDEVICE = BLLConverter.GetString(c, "CDEVICE"),
                                  MINBROK = bllBase.Double(c["MINBROK"]),
                                  BROKDEFAULT = bllBase.String(c["BROKDEFAULT"], true),
                                  NBROKDEFAULT = bllBase.String(c["BROKDEFAULT"], true) == "Y" ? 1 : 0,
                                  NROWNUMBER = bllBase.Int32(c["V#@$!_ROWNUMBER"])
                              };
                // The query is deferred until this ToList, so any row conversion exception is
                // raised at this line.
                objGetConsolidatedScripBrokerageList = objList.ToList();
            }
            finally
            {
            }

            return objGetConsolidatedScripBrokerageList;
        }

        /// ************************************************************
        /// Descriptions:  for GetConsolidatedBroker Details
        /// ************************************************************
        List<Model.GetConsolidatedScripBrkDetails> GetConsolidatedScripBrkDetailsListT(DataTable dtConsolidatedScripBrokerageDetails)
        {
            // Maps the detail table for GetConsolidatedScripView into
            // GetConsolidatedScripBrkDetails, filling each unsuffixed field once per row. ROWID is
            // read through the DataRow indexer, which throws when that column name is missing from
            // the table. The other columns go through BLLConverter.
            List<Model.GetConsolidatedScripBrkDetails> objGetConsolidatedScripBrokerageDetailsList = null;
            try
            {
                // One model per row, in row order. The list positions therefore follow the order
                // in which the data layer returned the rows.
                objGetConsolidatedScripBrokerageDetailsList =
                   dtConsolidatedScripBrokerageDetails.Rows.Cast<DataRow>().Select(ConsolidatedScripBrokerageDetailsRow =>
                                                                                   new Model.GetConsolidatedScripBrkDetails
                                                                                   {
                                                                                       BROKCODE = BLLConverter.GetString(ConsolidatedScripBrokerageDetailsRow, "BROKCODE"),
                                                                                       SCRIPCODE = BLLConverter.GetString(ConsolidatedScripBrokerageDetailsRow, "SCRIPCODE"),
                                                                                       SCRIPNAME = BLLConverter.GetString(ConsolidatedScripBrokerageDetailsRow, "SCRIPNAME"),
                                                                                       CDEVICE = BLLConverter.GetString(ConsolidatedScripBrokerageDetailsRow, "CDEVICE"),
                                                                                       BROKRATE = BLLConverter.GetDouble(ConsolidatedScripBrokerageDetailsRow, "BROKRATE"),
                                                                                       BROKRS = BLLConverter.GetString(ConsolidatedScripBrokerageDetailsRow, "BROKRS"),
                                                                                       DBROKRATE = BLLConverter.GetDouble(ConsolidatedScripBrokerageDetailsRow, "DBROKRATE"),
                                                                                       DBROKRS = BLLConverter.GetString(ConsolidatedScripBrokerageDetailsRow, "DBROKRS"),
                                                                                       VSQUARE = BLLConverter.GetDouble(ConsolidatedScripBrokerageDetailsRow, "VSQUARE"),
                                                                                       VSQAURERS = BLLConverter.GetString(ConsolidatedScripBrokerageDetailsRow, "VSQAURERS"),
                                                                                       OPENPOS = BLLConverter.GetDouble(ConsolidatedScripBrokerageDetailsRow, "OPENPOS"),
                                                                                       OPPOSRS = BLLConverter.GetString(ConsolidatedScripBrokerageDetailsRow, "OPPOSRS"),
                                                                                       CONTBROK = BLLConverter.GetString(ConsolidatedScripBrokerageDetailsRow, "CONTBROK"),
                                                                                       STARTRS = BLLConverter.GetDouble(ConsolidatedScripBrokerageDetailsRow, "STARTRS"),
                                                                                       ENDRS = BLLConverter.GetDouble(ConsolidatedScripBrokerageDetailsRow, "ENDRS"),
                                                                                       BROKMIN = BLLConverter.GetDouble(ConsolidatedScripBrokerageDetailsRow, "BROKMIN"),
                                                                                       NCONTRACTBROK = BLLConverter.GetDouble(ConsolidatedScripBrokerageDetailsRow, "BROKMIN"),
                                                                                       CMINBOTHSIDE = BLLConverter.GetString(ConsolidatedScripBrokerageDetailsRow, "CMINBOTHSIDE"),
                                                                                       NMAXORDERBROK = BLLConverter.GetDouble(ConsolidatedScripBrokerageDetailsRow, "NMAXORDERBROK"),
                                                                                       NFARCONTRACTBROK = BLLConverter.GetDouble(ConsolidatedScripBrokerageDetailsRow, "NFARCONTRACTBROK"),
                                                                                       NMINIMUMORDERPERCENTAGE = BLLConverter.GetDouble(ConsolidatedScripBrokerageDetailsRow, "NMINIMUMORDERPERCENTAGE"),
                                                                                       NFOMAXBROK = BLLConverter.GetDouble(ConsolidatedScripBrokerageDetailsRow, "NFOMAXBROK"),
                                                                                       NTOTALCONTRACTBROK = BLLConverter.GetDouble(ConsolidatedScripBrokerageDetailsRow, "NTOTALCONTRACTBROK"),

                                                                                       NMAXORDSECLEGBROK = BLLConverter.GetDouble(ConsolidatedScripBrokerageDetailsRow, "NMAXORDSECLEGBROK"),
                                                                                       NLOTWISESECONDLEG = BLLConverter.GetDouble(ConsolidatedScripBrokerageDetailsRow, "NLOTWISESECONDLEG"),
                                                                                       NOPENPOSMAXORDBROK = BLLConverter.GetDouble(ConsolidatedScripBrokerageDetailsRow, "NOPENPOSMAXORDBROK"),
                                                                                       NOPENPOSLOTWISE = BLLConverter.GetDouble(ConsolidatedScripBrokerageDetailsRow, "NOPENPOSLOTWISE"),

                                                                                       MINBROK = BLLConverter.GetDouble(ConsolidatedScripBrokerageDetailsRow, "MINBROK"),
                                                                                       ROWID = bllBase.String(ConsolidatedScripBrokerageDetailsRow["CROWDID#@!$%"], true)
                                                                                   }).ToList();
            }
            finally
            {
            }

            // Returns an empty list for an empty table. An exception from any row leaves nothing
            // returned, because the empty finally does not catch.
            return objGetConsolidatedScripBrokerageDetailsList;
        }

        /// <summary>
        /// Wide detail mapper for the twelve detail tables of the all-in-one screens. Every
        /// numbered copy reads the same column as its base field, so one row's copies are
        /// identical. Unlike GetConsolidatedScripBrkDetailsListT, it also fills CINSTRUMENTTYPE,
        /// and NCONTRACTBROK reads its own column.
        /// </summary>
        List<Model.GetConsolidatedScripBrkDetails> GetConsolidatedBrkAllDetailsListT(DataTable dtConsolidatedScripBrokerageDetails)
        {
            List<Model.GetConsolidatedScripBrkDetails> objGetConsolidatedScripBrokerageList = null;
            try
            {
                // Columns are read by name, not position, so the data layer may order columns
                // freely but must keep every name. ROWID again uses the DataRow indexer and throws
                // if its column is absent.
                objGetConsolidatedScripBrokerageList = dtConsolidatedScripBrokerageDetails.Rows.Cast<DataRow>().Select(c => new Model.GetConsolidatedScripBrkDetails
                {

                    BROKCODE = BLLConverter.GetString(c, "BROKCODE"),
                    CINSTRUMENTTYPE = BLLConverter.GetString(c, "CINSTRUMENTTYPE"),
                    CINSTRUMENTTYPE1 = BLLConverter.GetString(c, "CINSTRUMENTTYPE"),
                    CINSTRUMENTTYPE2 = BLLConverter.GetString(c, "CINSTRUMENTTYPE"),
                    CINSTRUMENTTYPE3 = BLLConverter.GetString(c, "CINSTRUMENTTYPE"),
                    CINSTRUMENTTYPE4 = BLLConverter.GetString(c, "CINSTRUMENTTYPE"),
                    SCRIPCODE = BLLConverter.GetString(c, "SCRIPCODE"),
                    SCRIPCODE1 = BLLConverter.GetString(c, "SCRIPCODE"),
                    SCRIPCODE2 = BLLConverter.GetString(c, "SCRIPCODE"),
                    SCRIPCODE3 = BLLConverter.GetString(c, "SCRIPCODE"),
                    SCRIPCODE4 = BLLConverter.GetString(c, "SCRIPCODE"),
                    SCRIPCODE11 = BLLConverter.GetString(c, "SCRIPCODE"),
                    SCRIPCODE22 = BLLConverter.GetString(c, "SCRIPCODE"),
                    SCRIPCODE33 = BLLConverter.GetString(c, "SCRIPCODE"),
                    SCRIPCODE44 = BLLConverter.GetString(c, "SCRIPCODE"),
                    SCRIPNAME = BLLConverter.GetString(c, "SCRIPNAME"),
                    SCRIPNAME1 = BLLConverter.GetString(c, "SCRIPNAME"),
                    SCRIPNAME2 = BLLConverter.GetString(c, "SCRIPNAME"),
                    SCRIPNAME3 = BLLConverter.GetString(c, "SCRIPNAME"),
                    SCRIPNAME4 = BLLConverter.GetString(c, "SCRIPNAME"),
                    SCRIPNAME11 = BLLConverter.GetString(c, "SCRIPNAME"),
                    SCRIPNAME22 = BLLConverter.GetString(c, "SCRIPNAME"),
                    SCRIPNAME33 = BLLConverter.GetString(c, "SCRIPNAME"),
                    SCRIPNAME44 = BLLConverter.GetString(c, "SCRIPNAME"),
                    CDEVICE = BLLConverter.GetString(c, "CDEVICE"),
                    CDEVICE2 = BLLConverter.GetString(c, "CDEVICE"),
                    CDEVICE3 = BLLConverter.GetString(c, "CDEVICE"),
                    CDEVICE4 = BLLConverter.GetString(c, "CDEVICE"),
                    CDEVICE22 = BLLConverter.GetString(c, "CDEVICE"),
                    CDEVICE33 = BLLConverter.GetString(c, "CDEVICE"),
                    CDEVICE44 = BLLConverter.GetString(c, "CDEVICE"),
                    BROKRATE = BLLConverter.GetDouble(c, "BROKRATE"),
                    BROKRATE1 = BLLConverter.GetDouble(c, "BROKRATE"),
                    BROKRATE2 = BLLConverter.GetDouble(c, "BROKRATE"),
                    BROKRATE3 = BLLConverter.GetDouble(c, "BROKRATE"),
                    BROKRATE4 = BLLConverter.GetDouble(c, "BROKRATE"),
                    BROKRATE11 = BLLConverter.GetDouble(c, "BROKRATE"),
                    BROKRATE22 = BLLConverter.GetDouble(c, "BROKRATE"),
                    BROKRATE33 = BLLConverter.GetDouble(c, "BROKRATE"),
                    BROKRATE44 = BLLConverter.GetDouble(c, "BROKRATE"),
                    BROKRS = BLLConverter.GetString(c, "BROKRS"),
                    BROKRS1 = BLLConverter.GetString(c, "BROKRS"),
                    BROKRS2 = BLLConverter.GetString(c, "BROKRS"),
                    BROKRS3 = BLLConverter.GetString(c, "BROKRS"),
                    BROKRS4 = BLLConverter.GetString(c, "BROKRS"),
                    BROKRS11 = BLLConverter.GetString(c, "BROKRS"),
                    BROKRS22 = BLLConverter.GetString(c, "BROKRS"),
                    BROKRS33 = BLLConverter.GetString(c, "BROKRS"),
                    BROKRS44 = BLLConverter.GetString(c, "BROKRS"),
                    DBROKRATE = BLLConverter.GetDouble(c, "DBROKRATE"),
                    DBROKRATE1 = BLLConverter.GetDouble(c, "DBROKRATE"),
                    DBROKRATE2 = BLLConverter.GetDouble(c, "DBROKRATE"),
                    DBROKRATE3 = BLLConverter.GetDouble(c, "DBROKRATE"),
                    DBROKRATE4 = BLLConverter.GetDouble(c, "DBROKRATE"),
                    DBROKRATE11 = BLLConverter.GetDouble(c, "DBROKRATE"),
                    DBROKRATE22 = BLLConverter.GetDouble(c, "DBROKRATE"),
                    DBROKRATE33 = BLLConverter.GetDouble(c, "DBROKRATE"),
                    DBROKRATE44 = BLLConverter.GetDouble(c, "DBROKRATE"),
                    DBROKRS = BLLConverter.GetString(c, "DBROKRS"),
                    DBROKRS1 = BLLConverter.GetString(c, "DBROKRS"),
                    DBROKRS2 = BLLConverter.GetString(c, "DBROKRS"),
                    DBROKRS3 = BLLConverter.GetString(c, "DBROKRS"),
                    DBROKRS4 = BLLConverter.GetString(c, "DBROKRS"),
                    DBROKRS11 = BLLConverter.GetString(c, "DBROKRS"),
                    DBROKRS22 = BLLConverter.GetString(c, "DBROKRS"),
                    DBROKRS33 = BLLConverter.GetString(c, "DBROKRS"),
                    DBROKRS44 = BLLConverter.GetString(c, "DBROKRS"),
                    VSQUARE = BLLConverter.GetDouble(c, "VSQUARE"),
                    VSQUARE1 = BLLConverter.GetDouble(c, "VSQUARE"),
                    VSQUARE2 = BLLConverter.GetDouble(c, "VSQUARE"),
                    VSQUARE3 = BLLConverter.GetDouble(c, "VSQUARE"),
                    VSQUARE4 = BLLConverter.GetDouble(c, "VSQUARE"),
                    VSQUARE11 = BLLConverter.GetDouble(c, "VSQUARE"),
                    VSQUARE22 = BLLConverter.GetDouble(c, "VSQUARE"),
                    VSQUARE33 = BLLConverter.GetDouble(c, "VSQUARE"),
                    VSQUARE44 = BLLConverter.GetDouble(c, "VSQUARE"),
                    VSQAURERS = BLLConverter.GetString(c, "VSQAURERS"),
                    VSQAURERS1 = BLLConverter.GetString(c, "VSQAURERS"),
                    VSQAURERS2 = BLLConverter.GetString(c, "VSQAURERS"),
                    VSQAURERS3 = BLLConverter.GetString(c, "VSQAURERS"),
                    VSQAURERS4 = BLLConverter.GetString(c, "VSQAURERS"),
                    VSQAURERS11 = BLLConverter.GetString(c, "VSQAURERS"),
                    VSQAURERS22 = BLLConverter.GetString(c, "VSQAURERS"),
                    VSQAURERS33 = BLLConverter.GetString(c, "VSQAURERS"),
                    VSQAURERS44 = BLLConverter.GetString(c, "VSQAURERS"),
                    OPENPOS = BLLConverter.GetDouble(c, "OPENPOS"),
                    OPENPOS1 = BLLConverter.GetDouble(c, "OPENPOS"),
                    OPENPOS2 = BLLConverter.GetDouble(c, "OPENPOS"),
                    OPENPOS3 = BLLConverter.GetDouble(c, "OPENPOS"),
                    OPENPOS4 = BLLConverter.GetDouble(c, "OPENPOS"),
                    OPENPOS11 = BLLConverter.GetDouble(c, "OPENPOS"),
                    OPENPOS22 = BLLConverter.GetDouble(c, "OPENPOS"),
                    OPENPOS33 = BLLConverter.GetDouble(c, "OPENPOS"),
                    OPENPOS44 = BLLConverter.GetDouble(c, "OPENPOS"),
                    OPPOSRS = BLLConverter.GetString(c, "OPPOSRS"),
                    OPPOSRS1 = BLLConverter.GetString(c, "OPPOSRS"),
                    OPPOSRS2 = BLLConverter.GetString(c, "OPPOSRS"),
                    OPPOSRS3 = BLLConverter.GetString(c, "OPPOSRS"),
                    OPPOSRS4 = BLLConverter.GetString(c, "OPPOSRS"),
                    OPPOSRS11 = BLLConverter.GetString(c, "OPPOSRS"),
                    OPPOSRS22 = BLLConverter.GetString(c, "OPPOSRS"),
                    OPPOSRS33 = BLLConverter.GetString(c, "OPPOSRS"),
                    OPPOSRS44 = BLLConverter.GetString(c, "OPPOSRS"),
                    CONTBROK = BLLConverter.GetString(c, "CONTBROK"),
                    CONTBROK1 = BLLConverter.GetString(c, "CONTBROK"),
                    CONTBROK2 = BLLConverter.GetString(c, "CONTBROK"),
                    CONTBROK3 = BLLConverter.GetString(c, "CONTBROK"),
                    CONTBROK4 = BLLConverter.GetString(c, "CONTBROK"),
                    CONTBROK11 = BLLConverter.GetString(c, "CONTBROK"),
                    CONTBROK22 = BLLConverter.GetString(c, "CONTBROK"),
                    CONTBROK33 = BLLConverter.GetString(c, "CONTBROK"),
                    CONTBROK44 = BLLConverter.GetString(c, "CONTBROK"),
                    STARTRS = BLLConverter.GetDouble(c, "STARTRS"),
                    STARTRS1 = BLLConverter.GetDouble(c, "STARTRS"),
                    STARTRS2 = BLLConverter.GetDouble(c, "STARTRS"),
                    STARTRS3 = BLLConverter.GetDouble(c, "STARTRS"),
                    STARTRS4 = BLLConverter.GetDouble(c, "STARTRS"),
                    STARTRS11 = BLLConverter.GetDouble(c, "STARTRS"),
                    STARTRS22 = BLLConverter.GetDouble(c, "STARTRS"),
                    STARTRS33 = BLLConverter.GetDouble(c, "STARTRS"),
                    STARTRS44 = BLLConverter.GetDouble(c, "STARTRS"),
                    ENDRS = BLLConverter.GetDouble(c, "ENDRS"),
                    ENDRS1 = BLLConverter.GetDouble(c, "ENDRS"),
                    ENDRS2 = BLLConverter.GetDouble(c, "ENDRS"),
                    ENDRS3 = BLLConverter.GetDouble(c, "ENDRS"),
                    ENDRS4 = BLLConverter.GetDouble(c, "ENDRS"),
                    ENDRS11 = BLLConverter.GetDouble(c, "ENDRS"),
                    ENDRS22 = BLLConverter.GetDouble(c, "ENDRS"),
                    ENDRS33 = BLLConverter.GetDouble(c, "ENDRS"),
                    ENDRS44 = BLLConverter.GetDouble(c, "ENDRS"),
                    BROKMIN = BLLConverter.GetDouble(c, "BROKMIN"),
                    BROKMIN1 = BLLConverter.GetDouble(c, "BROKMIN"),
                    BROKMIN2 = BLLConverter.GetDouble(c, "BROKMIN"),
                    BROKMIN3 = BLLConverter.GetDouble(c, "BROKMIN"),
                    BROKMIN4 = BLLConverter.GetDouble(c, "BROKMIN"),
                    BROKMIN11 = BLLConverter.GetDouble(c, "BROKMIN"),
                    BROKMIN22 = BLLConverter.GetDouble(c, "BROKMIN"),
                    BROKMIN33 = BLLConverter.GetDouble(c, "BROKMIN"),
                    BROKMIN44 = BLLConverter.GetDouble(c, "BROKMIN"),
                    NCONTRACTBROK = BLLConverter.GetDouble(c, "NCONTRACTBROK"),
                    NCONTRACTBROK1 = BLLConverter.GetDouble(c, "NCONTRACTBROK"),
                    NCONTRACTBROK2 = BLLConverter.GetDouble(c, "NCONTRACTBROK"),
                    NCONTRACTBROK3 = BLLConverter.GetDouble(c, "NCONTRACTBROK"),
                    NCONTRACTBROK4 = BLLConverter.GetDouble(c, "NCONTRACTBROK"),
                    NCONTRACTBROK11 = BLLConverter.GetDouble(c, "NCONTRACTBROK"),
                    NCONTRACTBROK22 = BLLConverter.GetDouble(c, "NCONTRACTBROK"),
                    NCONTRACTBROK33 = BLLConverter.GetDouble(c, "NCONTRACTBROK"),
                    NCONTRACTBROK44 = BLLConverter.GetDouble(c, "NCONTRACTBROK"),
                    CMINBOTHSIDE = BLLConverter.GetString(c, "CMINBOTHSIDE"),
                    CMINBOTHSIDE1 = BLLConverter.GetString(c, "CMINBOTHSIDE"),
                    CMINBOTHSIDE2 = BLLConverter.GetString(c, "CMINBOTHSIDE"),
                    CMINBOTHSIDE3 = BLLConverter.GetString(c, "CMINBOTHSIDE"),
                    CMINBOTHSIDE4 = BLLConverter.GetString(c, "CMINBOTHSIDE"),
                    CMINBOTHSIDE11 = BLLConverter.GetString(c, "CMINBOTHSIDE"),
                    CMINBOTHSIDE22 = BLLConverter.GetString(c, "CMINBOTHSIDE"),
                    CMINBOTHSIDE33 = BLLConverter.GetString(c, "CMINBOTHSIDE"),
                    CMINBOTHSIDE44 = BLLConverter.GetString(c, "CMINBOTHSIDE"),
                    NMAXORDERBROK = BLLConverter.GetDouble(c, "NMAXORDERBROK"),
                    NMAXORDERBROK1 = BLLConverter.GetDouble(c, "NMAXORDERBROK"),
                    NMAXORDERBROK2 = BLLConverter.GetDouble(c, "NMAXORDERBROK"),
                    NMAXORDERBROK3 = BLLConverter.GetDouble(c, "NMAXORDERBROK"),
                    NMAXORDERBROK4 = BLLConverter.GetDouble(c, "NMAXORDERBROK"),
                    NMAXORDERBROK11 = BLLConverter.GetDouble(c, "NMAXORDERBROK"),
                    NMAXORDERBROK22 = BLLConverter.GetDouble(c, "NMAXORDERBROK"),
                    NMAXORDERBROK33 = BLLConverter.GetDouble(c, "NMAXORDERBROK"),
                    NMAXORDERBROK44 = BLLConverter.GetDouble(c, "NMAXORDERBROK"),
                    NFARCONTRACTBROK = BLLConverter.GetDouble(c, "NFARCONTRACTBROK"),
                    NFARCONTRACTBROK1 = BLLConverter.GetDouble(c, "NFARCONTRACTBROK"),
                    NFARCONTRACTBROK2 = BLLConverter.GetDouble(c, "NFARCONTRACTBROK"),
                    NFARCONTRACTBROK3 = BLLConverter.GetDouble(c, "NFARCONTRACTBROK"),
                    NFARCONTRACTBROK4 = BLLConverter.GetDouble(c, "NFARCONTRACTBROK"),
                    NFARCONTRACTBROK11 = BLLConverter.GetDouble(c, "NFARCONTRACTBROK"),
                    NFARCONTRACTBROK22 = BLLConverter.GetDouble(c, "NFARCONTRACTBROK"),
                    NFARCONTRACTBROK33 = BLLConverter.GetDouble(c, "NFARCONTRACTBROK"),
                    NFARCONTRACTBROK44 = BLLConverter.GetDouble(c, "NFARCONTRACTBROK"),
                    NMINIMUMORDERPERCENTAGE = BLLConverter.GetDouble(c, "NMINIMUMORDERPERCENTAGE"),
                    NMINIMUMORDERPERCENTAGE1 = BLLConverter.GetDouble(c, "NMINIMUMORDERPERCENTAGE"),
                    NMINIMUMORDERPERCENTAGE2 = BLLConverter.GetDouble(c, "NMINIMUMORDERPERCENTAGE"),
                    NMINIMUMORDERPERCENTAGE3 = BLLConverter.GetDouble(c, "NMINIMUMORDERPERCENTAGE"),
                    NMINIMUMORDERPERCENTAGE4 = BLLConverter.GetDouble(c, "NMINIMUMORDERPERCENTAGE"),
                    NMINIMUMORDERPERCENTAGE11 = BLLConverter.GetDouble(c, "NMINIMUMORDERPERCENTAGE"),
                    NMINIMUMORDERPERCENTAGE22 = BLLConverter.GetDouble(c, "NMINIMUMORDERPERCENTAGE"),
                    NMINIMUMORDERPERCENTAGE33 = BLLConverter.GetDouble(c, "NMINIMUMORDERPERCENTAGE"),
                    NMINIMUMORDERPERCENTAGE44 = BLLConverter.GetDouble(c, "NMINIMUMORDERPERCENTAGE"),
                    NFOMAXBROK = BLLConverter.GetDouble(c, "NFOMAXBROK"),
                    NFOMAXBROK1 = BLLConverter.GetDouble(c, "NFOMAXBROK"),
                    NFOMAXBROK2 = BLLConverter.GetDouble(c, "NFOMAXBROK"),
                    NFOMAXBROK3 = BLLConverter.GetDouble(c, "NFOMAXBROK"),
                    NFOMAXBROK4 = BLLConverter.GetDouble(c, "NFOMAXBROK"),
                    NFOMAXBROK11 = BLLConverter.GetDouble(c, "NFOMAXBROK"),
                    NFOMAXBROK22 = BLLConverter.GetDouble(c, "NFOMAXBROK"),
                    NFOMAXBROK33 = BLLConverter.GetDouble(c, "NFOMAXBROK"),
                    NFOMAXBROK44 = BLLConverter.GetDouble(c, "NFOMAXBROK"),
                    NTOTALCONTRACTBROK = BLLConverter.GetDouble(c, "NTOTALCONTRACTBROK"),
                    NTOTALCONTRACTBROK1 = BLLConverter.GetDouble(c, "NTOTALCONTRACTBROK"),
                    NTOTALCONTRACTBROK2 = BLLConverter.GetDouble(c, "NTOTALCONTRACTBROK"),
                    NTOTALCONTRACTBROK3 = BLLConverter.GetDouble(c, "NTOTALCONTRACTBROK"),
                    NTOTALCONTRACTBROK4 = BLLConverter.GetDouble(c, "NTOTALCONTRACTBROK"),
                    NTOTALCONTRACTBROK11 = BLLConverter.GetDouble(c, "NTOTALCONTRACTBROK"),
                    NTOTALCONTRACTBROK22 = BLLConverter.GetDouble(c, "NTOTALCONTRACTBROK"),
                    NTOTALCONTRACTBROK33 = BLLConverter.GetDouble(c, "NTOTALCONTRACTBROK"),
                    NTOTALCONTRACTBROK44 = BLLConverter.GetDouble(c, "NTOTALCONTRACTBROK"),
                    NMAXORDSECLEGBROK = BLLConverter.GetDouble(c, "NMAXORDSECLEGBROK"),
                    NMAXORDSECLEGBROK1 = BLLConverter.GetDouble(c, "NMAXORDSECLEGBROK"),
                    NMAXORDSECLEGBROK2 = BLLConverter.GetDouble(c, "NMAXORDSECLEGBROK"),
                    NMAXORDSECLEGBROK3 = BLLConverter.GetDouble(c, "NMAXORDSECLEGBROK"),
                    NMAXORDSECLEGBROK4 = BLLConverter.GetDouble(c, "NMAXORDSECLEGBROK"),
                    NMAXORDSECLEGBROK11 = BLLConverter.GetDouble(c, "NMAXORDSECLEGBROK"),
                    NMAXORDSECLEGBROK22 = BLLConverter.GetDouble(c, "NMAXORDSECLEGBROK"),
                    NMAXORDSECLEGBROK33 = BLLConverter.GetDouble(c, "NMAXORDSECLEGBROK"),
                    NMAXORDSECLEGBROK44 = BLLConverter.GetDouble(c, "NMAXORDSECLEGBROK"),
                    NLOTWISESECONDLEG = BLLConverter.GetDouble(c, "NLOTWISESECONDLEG"),
                    NLOTWISESECONDLEG1 = BLLConverter.GetDouble(c, "NLOTWISESECONDLEG"),
                    NLOTWISESECONDLEG2 = BLLConverter.GetDouble(c, "NLOTWISESECONDLEG"),
                    NLOTWISESECONDLEG3 = BLLConverter.GetDouble(c, "NLOTWISESECONDLEG"),
                    NLOTWISESECONDLEG4 = BLLConverter.GetDouble(c, "NLOTWISESECONDLEG"),
                    NLOTWISESECONDLEG11 = BLLConverter.GetDouble(c, "NLOTWISESECONDLEG"),
                    NLOTWISESECONDLEG22 = BLLConverter.GetDouble(c, "NLOTWISESECONDLEG"),
                    NLOTWISESECONDLEG33 = BLLConverter.GetDouble(c, "NLOTWISESECONDLEG"),
                    NLOTWISESECONDLEG44 = BLLConverter.GetDouble(c, "NLOTWISESECONDLEG"),

                    NOPENPOSMAXORDBROK = BLLConverter.GetDouble(c, "NOPENPOSMAXORDBROK"),
                    NOPENPOSMAXORDBROK1 = BLLConverter.GetDouble(c, "NOPENPOSMAXORDBROK"),
                    NOPENPOSMAXORDBROK2 = BLLConverter.GetDouble(c, "NOPENPOSMAXORDBROK"),
                    NOPENPOSMAXORDBROK3 = BLLConverter.GetDouble(c, "NOPENPOSMAXORDBROK"),
                    NOPENPOSMAXORDBROK4 = BLLConverter.GetDouble(c, "NOPENPOSMAXORDBROK"),
                    NOPENPOSMAXORDBROK11 = BLLConverter.GetDouble(c, "NOPENPOSMAXORDBROK"),
                    NOPENPOSMAXORDBROK22 = BLLConverter.GetDouble(c, "NOPENPOSMAXORDBROK"),
                    NOPENPOSMAXORDBROK33 = BLLConverter.GetDouble(c, "NOPENPOSMAXORDBROK"),
                    NOPENPOSMAXORDBROK44 = BLLConverter.GetDouble(c, "NOPENPOSMAXORDBROK"),

                    NOPENPOSLOTWISE = BLLConverter.GetDouble(c, "NOPENPOSLOTWISE"),
                    NOPENPOSLOTWISE1 = BLLConverter.GetDouble(c, "NOPENPOSLOTWISE"),
                    NOPENPOSLOTWISE2 = BLLConverter.GetDouble(c, "NOPENPOSLOTWISE"),
                    NOPENPOSLOTWISE3 = BLLConverter.GetDouble(c, "NOPENPOSLOTWISE"),
                    NOPENPOSLOTWISE4 = BLLConverter.GetDouble(c, "NOPENPOSLOTWISE"),
                    NOPENPOSLOTWISE11 = BLLConverter.GetDouble(c, "NOPENPOSLOTWISE"),
                    NOPENPOSLOTWISE22 = BLLConverter.GetDouble(c, "NOPENPOSLOTWISE"),
                    NOPENPOSLOTWISE33 = BLLConverter.GetDouble(c, "NOPENPOSLOTWISE"),
                    NOPENPOSLOTWISE44 = BLLConverter.GetDouble(c, "NOPENPOSLOTWISE"),
                    ROWID = bllBase.String(c["CROWDID#@!$%"], true)
                }).ToList();
            }
            finally
            {
            }

            // Materialised list, in row order; empty when the table has no rows.
            return objGetConsolidatedScripBrokerageList;
        }

        /// <summary>
        /// Maps each row's MAXBROKALLOWED value into a one-field model through bllBase.Double.
        /// </summary>
        List<Model.GetConsolidatedScripMaxBrokAllowed> GetConsolidatedScripMaxBrokAllowedListT(DataTable dtGetConsolidatedScripMaxBrokAllowed)
        {
            List<Model.GetConsolidatedScripMaxBrokAllowed> objGetConsolidatedScripMaxBrokAllowedList = null;
            try
            {
                // The DataRow indexer throws when MAXBROKALLOWED is not a column of the table, and
                // the exception propagates unchanged.
                objGetConsolidatedScripMaxBrokAllowedList =
                    dtGetConsolidatedScripMaxBrokAllowed.Rows.Cast<DataRow>().Select(
                    c => new Model.GetConsolidatedScripMaxBrokAllowed
                    {

                        MAXBROKALLOWED = bllBase.Double(c["MAXBROKALLOWED"])
                    }).ToList();
            }
            finally
            {
            }
            // Empty list for an empty table, otherwise one entry per row.
            return objGetConsolidatedScripMaxBrokAllowedList;
        }
        #endregion

        #region MyRegion

        /// <summary>
        /// Loads one brokerage mode for the single-mode screen. It may split an owner suffix off
        /// tcOptionType, logs the open, picks a role key and a data-layer query from lcDeviceNM,
        /// and maps table 0 as headers and, when present, table 1 as details. It always returns a
        /// two-entry container of headers then details.
        /// </summary>
        public Model.clsZipFile GetConsolidatedScripView(int? vRecordnumber, bool AllRecords, bool SearchRecord, string lcOownCode, string tcOptionType, string lcDeviceNM, out int vCount, out double vMaxBrok, out string[] RoleButton)
        {
            // An empty DataSet is the starting value. It is replaced only when lcDeviceNM matches
            // one of the four modes tested below.
            DataSet dataset = new DataSet();
            // Starts as an empty list, not null, so when table 0 has no rows the client still
            // receives an empty header list in the first position.
            List<Model.GetConsolidatedScripBrokerage> objGetConsolidatedScripBrokerageList = new List<Model.GetConsolidatedScripBrokerage>();
            // Out parameters must be set on every path. These zeros stand only when no data-layer
            // branch below runs; otherwise the DAL call overwrites both.
            vCount = 0;
            vMaxBrok = 0;

            // Splits on the Domain.Constants.DashWithSpace separator with StringSplitOptions.None,
            // so empty pieces are kept. For example, "A" + separator + "B" gives ["A", "B"]. A
            // value without the separator gives a one-element array.
            string[] tcOptionTypeOwnCode = tcOptionType.Split(new string[] { Domain.Constants.DashWithSpace }, StringSplitOptions.None);
            string OwnECM = string.Empty;
            // Only with two or more pieces are the mode text and owner separated. Pieces past the
            // second are ignored, and with one piece tcOptionType stays whole and OwnECM stays
            // empty.
            if ((tcOptionTypeOwnCode != null) && (tcOptionTypeOwnCode.Length >= 2))
            {
                // From here on tcOptionType holds only the first piece, so the history text below
                // never contains the owner part.
                tcOptionType = tcOptionTypeOwnCode[0];
                // OwnECM reaches the data layer only in the "EXCLUSIVE" branch; the other three
                // queries do not take it.
                OwnECM = tcOptionTypeOwnCode[1];
            }

            // Default history text and id 19 cover EOBoth and any unmatched lcDeviceNM. The three
            // branches below replace text, option and id together.
            string vHistoryString = "Consolidated Brokerage " + tcOptionType + " Open ";
            // '********************* For User Record Log  *****************************
            string vDetailsOption = "P";
            int vDetailsID = 19;
            // "EXCLUSIVE" and "EXCLUSIVE_DEL" are compared as literal strings, while the other two
            // modes compare with the Description() text of enmDeviceType members. A change to
            // either set of values must be made where lcDeviceNM is produced as well.
            if (lcDeviceNM == "EXCLUSIVE")
            {
                vHistoryString = "Consolidated Brokerage (DEVICE WISE) " + tcOptionType + " Open ";
                vDetailsOption = "P";
                vDetailsID = 3040;
            }
            else if (lcDeviceNM == enmDeviceType.EDDel.Description())
            {
                // Delivery mode keeps the "P" option but uses its own text and id 3041.
                vHistoryString = "Consolidated Scrip Delivery Brokerage " + tcOptionType + " Open ";
                vDetailsOption = "P";
                vDetailsID = 3041;
            }
            else if (lcDeviceNM == "EXCLUSIVE_DEL")
            {
                // Uses the same history text as the "EXCLUSIVE" branch. Only the id (3042 instead
                // of 3040) tells the two entries apart in the history.
                vHistoryString = "Consolidated Brokerage (DEVICE WISE) " + tcOptionType + " Open ";
                vDetailsOption = "P";
                vDetailsID = 3042;
            }

            // '********************* For User Record Log  *****************************
            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(vDetailsOption, vHistoryString, vDetailsID, "View", "", "", 0, true, 1);

            // Stays null when lcDeviceNM matches none of the four modes. In that case the caller
            // receives no role array.
            RoleButton = null;
            // Role key by mode: EOBoth and EDDel use "NOCSCRBR", while "EXCLUSIVE" and
            // "EXCLUSIVE_DEL" use "NOCSCRDBR". Only the NAddNew operation is checked here.
            if (lcDeviceNM == enmDeviceType.EOBoth.Description())
            {//'   'Check for New Button ?
                RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck("NOCSCRBR", "NAddNew", "1");
            }
            else if (lcDeviceNM == "EXCLUSIVE")
            {
                RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck("NOCSCRDBR", "NAddNew", "1");
            }
            else if (lcDeviceNM == enmDeviceType.EDDel.Description())
            {
                RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck("NOCSCRBR", "NAddNew", "1");
            }
            else if (lcDeviceNM == "EXCLUSIVE_DEL")
            {
                RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck("NOCSCRDBR", "NAddNew", "1");
            }
            // Picks the data-layer query for the mode. Each branch fills vCount and vMaxBrok
            // through out parameters, replacing the zeros set above.
            if (lcDeviceNM == enmDeviceType.EOBoth.Description())
                dataset = new DAL.dalConsolidatedScripBrokerage(CurrUserObj).GetConsolidatedScripBrokerageView(vRecordnumber, AllRecords, SearchRecord, lcOownCode, out vCount, out vMaxBrok);
            else if (lcDeviceNM == "EXCLUSIVE")
                dataset = new DAL.dalConsolidatedScripBrokerage(CurrUserObj).GetConsolidatedScripDeviczalriFenageView(vRecordnumber, AllRecords, SearchRecord, lcOownCode, OwnECM, out vCount, out vMaxBrok);
            else if (lcDeviceNM == enmDeviceType.EDDel.Description())
                dataset = new DAL.dalConsolidatedScripBrokerage(CurrUserObj).GetConsolidatedScripDeliveryBrokView(vRecordnumber, AllRecords, SearchRecord, lcOownCode, out vCount, out vMaxBrok);
            else if (lcDeviceNM == "EXCLUSIVE_DEL")
                dataset = new DAL.dalConsolidatedScripBrokerage(CurrUserObj).GetConsolidatedScripDeliveryDeviceBrokView(vRecordnumber, AllRecords, SearchRecord, lcOownCode, out vCount, out vMaxBrok);

            // Table 0 is mapped only when it has rows. With zero rows the empty list created
            // earlier is sent, which gives the client the same result the mapper would.
            if (dataset.Tables[0].Rows.Count > 0)
                objGetConsolidatedScripBrokerageList = GetConsolidatedScripBrokerageListT(dataset.Tables[0]);
            // Null unless the DataSet has exactly two tables. A null list is what ExeByte receives
            // for the detail position in that case.
            List<Model.GetConsolidatedScripBrkDetails> objGetConsolidatedScripBrokerageDetailsList = null;
            // Exactly two tables means header plus details; with one table or three, the detail
            // list stays null.
            if (dataset.Tables.Count == 2)
            {
                objGetConsolidatedScripBrokerageDetailsList = GetConsolidatedScripBrkDetailsListT(dataset.Tables[1]);
            }

            //' Sending to Client
            List<Model.ListContainer> objListContainerList = new List<Model.ListContainer>();
            // The container always has two entries, headers then details, whatever the mode. The
            // client can read position 1 without checking the count.
            objListContainerList = Compressor.AddCollection(Compressor.ExeByte(objGetConsolidatedScripBrokerageList), Compressor.ExeByte(objGetConsolidatedScripBrokerageDetailsList));

            return Compressor.Execute(objListContainerList, true);
        }

        #endregion

        #region "DataTable -> List (GetConsolidatedScripBrkBrowse)"
        /// <summary>
        /// Browse for one brokerage mode. It logs a report-browse entry, runs the mode's browse
        /// query with the caller's filter strings and returns one list of flattened browse rows.
        /// Errors reported by the data layer come back through p_Error, which is passed by ref
        /// unchanged.
        /// </summary>
        public Model.clsZipFile GetConsolidatedScripBrkBrowse(string tcMainstring, string tcSubstring, string tcOptionType, string lcDeviceNM, ref string p_Error)
        {
            // Default history text with option "R" and id 19, used for EOBoth and any unmatched
            // mode. The ids mirror GetConsolidatedScripView (3040, 3041, 3042), but the option is
            // "R" rather than "P".
            string vHistoryString1 = "Consolidated Brokerage  " + tcOptionType + " Report Browse ";
            // '********************* For User Record Log  *****************************
            string vDetailsOption1 = "R";
            int vDetailsID1 = 19;
            // Same mode strings as GetConsolidatedScripView; keep the two methods' lists in step
            // when adding a mode.
            if (lcDeviceNM == "EXCLUSIVE")
            {
                vHistoryString1 = "Consolidated Brokerage (DEVICE WISE) " + tcOptionType + " Report Browse ";
                vDetailsOption1 = "R";
                vDetailsID1 = 3040;
            }
            else if (lcDeviceNM == enmDeviceType.EDDel.Description())
            {
                vHistoryString1 = "Consolidated Delivery Brokerage  " + tcOptionType + " Report Browse ";
                vDetailsOption1 = "R";
                vDetailsID1 = 3041;
            }
            else if (lcDeviceNM == "EXCLUSIVE_DEL")
            {
                vHistoryString1 = "Consolidated Brokerage (DEVICE WISE) " + tcOptionType + " Report Browse ";
                vDetailsOption1 = "R";
                vDetailsID1 = 3042;
            }

            // The entry is written before the query runs, so a browse whose query fails is still
            // logged.
            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(vDetailsOption1, vHistoryString1, vDetailsID1, "View", "", "", 0, true, 1);
            // Stays null when lcDeviceNM matches no branch, and the mapper below then reads Rows
            // on a null table.
            DataTable objDataTable = null;
            // tcMainstring and tcSubstring are passed to the data layer in this order for every
            // mode. Only the query method changes between branches.
            if (lcDeviceNM == enmDeviceType.EOBoth.Description())
                objDataTable = new DAL.dalConsolidatedScripBrokerage(CurrUserObj).GetConsolidatedScripBrkBrowse(tcMainstring, tcSubstring, ref p_Error);
            else if (lcDeviceNM == "EXCLUSIVE")
                objDataTable = new DAL.dalConsolidatedScripBrokerage(CurrUserObj).GetConsolidatedScripDeviceBrkBrowse(tcMainstring, tcSubstring, ref p_Error);
            else if (lcDeviceNM == enmDeviceType.EDDel.Description())
                objDataTable = new DAL.dalConsolidatedScripBrokerage(CurrUserObj).GetConsolidatedScripDeliveryBrkBrowse(tcMainstring, tcSubstring, ref p_Error);
            else if (lcDeviceNM == "EXCLUSIVE_DEL")
                objDataTable = new DAL.dalConsolidatedScripBrokerage(CurrUserObj).GetConsolidatedScripDeliveryDeviceBrkBrowse(tcMainstring, tcSubstring, ref p_Error);

            // The four browse queries share one row shape, so a single mapper serves them all.
            List<Model.GetConsolidatedScripBrkBrowse> objGetConsolidatedScripBrkBrowseList = GetConsolidatedScripBrkBrowseListT(objDataTable);

            //' Sending to Client
            List<Model.ListContainer> objListContainerList = new List<Model.ListContainer>();
            // A single-entry container: the client reads the browse list at position 0.
            objListContainerList = Compressor.AddCollection(Compressor.ExeByte(objGetConsolidatedScripBrkBrowseList));

            return Compressor.Execute(objListContainerList, true);

        }

        /// <summary>
        /// Flattens browse rows into one model. Several fields do not read their own columns: DSQRS
        /// reads DBROKRS, NCONTRACTBROK reads BROKMIN, and ENDRS is read as a string.
        /// </summary>
        List<Model.GetConsolidatedScripBrkBrowse> GetConsolidatedScripBrkBrowseListT(DataTable dtConsolidatedScripBrokerageDetails)
        {
            // Null until the projection succeeds. Any exception leaves the method without a value,
            // because there is no catch.
            List<Model.GetConsolidatedScripBrkBrowse> objGetConsolidatedScripBrkBrowseList = null;
            try
            {
                // CMINBROK is the MINBROK column's string form when its numeric value is non-zero,
                // and "" when it is zero. For example, MINBROK 25 gives "25" and MINBROK 0 gives
                // "". NBROKDEFAULT is 1 only for the exact text "Y". INSTRUMENTTYPE reads the
                // CINSTRUMENTTYPE column.
                objGetConsolidatedScripBrkBrowseList =
                   dtConsolidatedScripBrokerageDetails.Rows.Cast<DataRow>().Select(ConsolidatedScripBrokerageDetailsRow =>
                                                                                   new Model.GetConsolidatedScripBrkBrowse
                                                                                   {
                                                                                       BROKCODE = BLLConverter.GetString(ConsolidatedScripBrokerageDetailsRow, "BROKCODE"),
                                                                                       BROKNAME = BLLConverter.GetString(ConsolidatedScripBrokerageDetailsRow, "BROKNAME"),
                                                                                       OOWNCODE = BLLConverter.GetString(ConsolidatedScripBrokerageDetailsRow, "OOWNCODE"),
                                                                                       CDEVICE = BLLConverter.GetString(ConsolidatedScripBrokerageDetailsRow, "CDEVICE"),
                                                                                       MINBROK = BLLConverter.GetDouble(ConsolidatedScripBrokerageDetailsRow, "MINBROK"),
                                                                                       CMINBROK = (BLLConverter.GetDouble(ConsolidatedScripBrokerageDetailsRow, "MINBROK") != 0 ? BLLConverter.GetString(ConsolidatedScripBrokerageDetailsRow, "MINBROK") : ""),
                                                                                       BROKDEFAULT = BLLConverter.GetString(ConsolidatedScripBrokerageDetailsRow, "BROKDEFAULT"),
                                                                                       NBROKDEFAULT = (BLLConverter.GetString(ConsolidatedScripBrokerageDetailsRow, "BROKDEFAULT") == "Y" ? 1 : 0),
                                                                                       SCRIPCODE = BLLConverter.GetString(ConsolidatedScripBrokerageDetailsRow, "SCRIPCODE"),
                                                                                       SCRIPNAME = BLLConverter.GetString(ConsolidatedScripBrokerageDetailsRow, "SCRIPNAME"),

                                                                                       BROKRATE = BLLConverter.GetDouble(ConsolidatedScripBrokerageDetailsRow, "BROKRATE"),
                                                                                       BROKRS = BLLConverter.GetString(ConsolidatedScripBrokerageDetailsRow, "BROKRS"),
                                                                                       DBROKRATE = BLLConverter.GetDouble(ConsolidatedScripBrokerageDetailsRow, "DBROKRATE"),
                                                                                       DBROKRS = BLLConverter.GetString(ConsolidatedScripBrokerageDetailsRow, "DBROKRS"),

                                                                                       DSQUARE = BLLConverter.GetDouble(ConsolidatedScripBrokerageDetailsRow, "DSQUARE"),
                                                                                       DSQRS = BLLConverter.GetString(ConsolidatedScripBrokerageDetailsRow, "DBROKRS"),

                                                                                       VSQUARE = BLLConverter.GetDouble(ConsolidatedScripBrokerageDetailsRow, "VSQUARE"),
                                                                                       VSQAURERS = BLLConverter.GetString(ConsolidatedScripBrokerageDetailsRow, "VSQAURERS"),
                                                                                       OPENPOS = BLLConverter.GetDouble(ConsolidatedScripBrokerageDetailsRow, "OPENPOS"),
                                                                                       OPPOSRS = BLLConverter.GetString(ConsolidatedScripBrokerageDetailsRow, "OPPOSRS"),
                                                                                       CONTBROK = BLLConverter.GetString(ConsolidatedScripBrokerageDetailsRow, "CONTBROK"),
                                                                                       NCONTRACTBROK = BLLConverter.GetDouble(ConsolidatedScripBrokerageDetailsRow, "BROKMIN"),
                                                                                       CMINBOTHSIDE = BLLConverter.GetString(ConsolidatedScripBrokerageDetailsRow, "CMINBOTHSIDE"),
                                                                                       NMAXORDERBROK = BLLConverter.GetDouble(ConsolidatedScripBrokerageDetailsRow, "NMAXORDERBROK"),
                                                                                       NFARCONTRACTBROK = BLLConverter.GetDouble(ConsolidatedScripBrokerageDetailsRow, "NFARCONTRACTBROK"),
                                                                                       NMINIMUMORDERPERCENTAGE = BLLConverter.GetDouble(ConsolidatedScripBrokerageDetailsRow, "NMINIMUMORDERPERCENTAGE"),
                                                                                       NFOMAXBROK = BLLConverter.GetDouble(ConsolidatedScripBrokerageDetailsRow, "NFOMAXBROK"),
                                                                                       NTOTALCONTRACTBROK = BLLConverter.GetDouble(ConsolidatedScripBrokerageDetailsRow, "NTOTALCONTRACTBROK"),

                                                                                       NMAXORDSECLEGBROK = BLLConverter.GetDouble(ConsolidatedScripBrokerageDetailsRow, "NMAXORDSECLEGBROK"),
                                                                                       NLOTWISESECONDLEG = BLLConverter.GetDouble(ConsolidatedScripBrokerageDetailsRow, "NLOTWISESECONDLEG"),

                                                                                       NOPENPOSMAXORDBROK = BLLConverter.GetDouble(ConsolidatedScripBrokerageDetailsRow, "NOPENPOSMAXORDBROK"),
                                                                                       NOPENPOSLOTWISE = BLLConverter.GetDouble(ConsolidatedScripBrokerageDetailsRow, "NOPENPOSLOTWISE"),

                                                                                       STARTRS = BLLConverter.GetDouble(ConsolidatedScripBrokerageDetailsRow, "STARTRS"),
                                                                                       ENDRS = BLLConverter.GetString(ConsolidatedScripBrokerageDetailsRow, "ENDRS"),
                                                                                       BROKMIN = BLLConverter.GetDouble(ConsolidatedScripBrokerageDetailsRow, "BROKMIN"),
                                                                                       INSTRUMENTTYPE = BLLConverter.GetString(ConsolidatedScripBrokerageDetailsRow, "CINSTRUMENTTYPE"),

                                                                                   }).ToList();
            }
            finally
            {
            }

            // One browse model per row, empty for an empty table.
            return objGetConsolidatedScripBrkBrowseList;
        }
        #endregion

        #region " For GetConsolidatedScripUp Method"


        /// <summary>
        /// Saves one brokerage record through the data layer. The reply string carries either a row
        /// id or an error; an error becomes an exception here, and a row id is returned.
        /// </summary>
        public string GetConsolidatedScripBrokerageUpdate(Model.ConsolidatedScripBrkParam vConsolidatedScripBrkParam, string UserAction, string tcOptionType)
        {
            // UserAction and tcOptionType are passed through unchanged; this method adds no checks
            // of its own before the write.
            string vRowID = new DAL.dalConsolidatedScripBrokerage(CurrUserObj).GetConsolidatedScripBrkUpdate(vConsolidatedScripBrkParam, UserAction, tcOptionType);

            string lcError = string.Empty;
            // DAL.ErrorHelper.HasError decides whether the reply is an error and extracts the
            // message into lcError.
            if (DAL.ErrorHelper.HasError(vRowID, out lcError))
            {
                // A plain Exception carrying the data-layer text. Callers receive no row id on
                // failure.
                throw new Exception(lcError);
            }

            // On success the caller gets the row id string exactly as the data layer returned it.
            return vRowID;
        }
        #endregion

        #region "Dos Scrip Brokerage methods"

        /// ************************************************************
        /// Descriptions: Get Scrip Brokerage Print Data in Dos Format
        /// ************************************************************
        public Model.clsZipFile GetDosConsolidatedScripBrokerage(string tcMainstring, string tcfilename, int tncopies, int tnFileType, string tcStartCode, string tcEndCode, string tcOptionType, out string p_OutputType)
        {
            // Builds an export file from a browse query: an XML file when tnFileType is 2,
            // otherwise a text report written by the Ledger printer. The output is zipped and
            // returned. It returns null when the query yields no rows, and in that case
            // p_OutputType is set to "".
            try
            {
                // The label is "Print Data" or "Browse Data" when tnFileType equals the matching
                // ReportType value, and "XML Data" for any other number.
                string vHistoryString = "Consolidated Scrip Brokerage " + ((tnFileType == (int)Domain.Enum.ReportType.Print_Data) ? "Print Data" : ((tnFileType == (int)Domain.Enum.ReportType.Browse_Data) ? "Browse Data" : "XML Data"));

                // '********************* For User Record Log  *****************************
                string vDetailsOption = "R";
                int vDetailsID = 19;
                // First of two history entries per export: this one always uses the generic scrip
                // text, option "R" and id 19, whatever the mode.
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(vDetailsOption, vHistoryString, vDetailsID, "View", "", "", 0, true, 1);

                // '********************* For User Record Log  *****************************
                string lcReportType = "";
                string lcError = "";
                DataTable dt = new DataTable();
                // Default text for the second entry, used when tcOptionType matches none of the
                // four modes; the branches below replace it.
                vHistoryString = "Consolidated " + tcOptionType + " Brokerage " + ((tnFileType == (int)Domain.Enum.ReportType.Print_Data) ? "Print Data" : ((tnFileType == (int)Domain.Enum.ReportType.Browse_Data) ? "Browse Data" : "XML Data"));

                // Here tcOptionType carries the device mode, compared in the same way as
                // lcDeviceNM in the view and browse methods.
                if (tcOptionType == enmDeviceType.EOBoth.Description())
                {
                    vHistoryString = "Consolidated Scrip Brokerage " + ((tnFileType == (int)Domain.Enum.ReportType.Print_Data) ? "Print Data" : ((tnFileType == (int)Domain.Enum.ReportType.Browse_Data) ? "Browse Data" : "XML Data"));
                    vDetailsOption = "R";
                    vDetailsID = 19;
                }
                else if (tcOptionType == "EXCLUSIVE")
                {
                    vHistoryString = "Consolidated Brokerage (DEVICE WISE) " + ((tnFileType == (int)Domain.Enum.ReportType.Print_Data) ? "Print Data" : ((tnFileType == (int)Domain.Enum.ReportType.Browse_Data) ? "Browse Data" : "XML Data"));
                    vDetailsOption = "R";
                    vDetailsID = 3040;
                }
                else if (tcOptionType == enmDeviceType.EDDel.Description())
                {
                    vHistoryString = "Consolidated Scrip Delivery Brokerage " + ((tnFileType == (int)Domain.Enum.ReportType.Print_Data) ? "Print Data" : ((tnFileType == (int)Domain.Enum.ReportType.Browse_Data) ? "Browse Data" : "XML Data"));
                    vDetailsOption = "R";
                    vDetailsID = 3041;
                }
                else if (tcOptionType == "EXCLUSIVE_DEL")
                {
                    vHistoryString = "Consolidated Brokerage (DEVICE WISE) " + ((tnFileType == (int)Domain.Enum.ReportType.Print_Data) ? "Print Data" : ((tnFileType == (int)Domain.Enum.ReportType.Browse_Data) ? "Browse Data" : "XML Data"));
                    vDetailsOption = "R";
                    vDetailsID = 3042;
                }

                // '********************* For User Record Log  *****************************
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(vDetailsOption, vHistoryString, vDetailsID, "View", "", "", 0, true, 1);

                // Chooses the same browse queries as GetConsolidatedScripBrkBrowse, passing
                // tcStartCode as the second filter argument. If no mode matches, dt remains the
                // empty DataTable created above and the method returns null.
                if (tcOptionType == enmDeviceType.EOBoth.Description())
                    dt = new DAL.dalConsolidatedScripBrokerage(CurrUserObj).GetConsolidatedScripBrkBrowse(tcMainstring, tcStartCode, ref lcError);
                else if (tcOptionType == "EXCLUSIVE")
                    dt = new DAL.dalConsolidatedScripBrokerage(CurrUserObj).GetConsolidatedScripDeviceBrkBrowse(tcMainstring, tcStartCode, ref lcError);
                else if (tcOptionType == enmDeviceType.EDDel.Description())
                    dt = new DAL.dalConsolidatedScripBrokerage(CurrUserObj).GetConsolidatedScripDeliveryBrkBrowse(tcMainstring, tcStartCode, ref lcError);
                else if (tcOptionType == "EXCLUSIVE_DEL")
                    dt = new DAL.dalConsolidatedScripBrokerage(CurrUserObj).GetConsolidatedScripDeliveryDeviceBrkBrowse(tcMainstring, tcStartCode, ref lcError);



                // XML path. Only tnFileType 2 reaches it; every other value goes to the Ledger
                // printer.
                if (tnFileType == 2) //2 XML
                {
                    // An empty table skips the file entirely and falls through to the null return.
                    if (dt.Rows.Count > 0)
                    {
                        string lcFilename = "";
                        // A fresh GUID string is the file name, so two exports never share a name.
                        lcFilename = System.Guid.NewGuid().ToString();
                        XmlFileWriter.DataTableToXml(dt, lcFilename, true);
                        // For XML the caller gets the generated file name back in p_OutputType, so
                        // it can locate the file inside the zip. The printer path sets it to "".
                        p_OutputType = lcFilename;
                        return ServerZip.fnZipData(lcFilename);
                    }
                }
                else
                {
                    // Printer path for every tnFileType except 2. It writes nothing when the query
                    // returned no rows.
                    if (dt.Rows.Count > 0)
                    {
                        var odos = new DosConsolidatedScripBrokerage.Ledger(CurrUserObj);
                        // Maps the file type to the printer's mode text: 0 gives "PRINT", 1 gives
                        // "BROWSE", and any other value that reaches here, for example 3, gives
                        // "VIEW".
                        switch (tnFileType)
                        {
                            case 0:
                                lcReportType = "PRINT";
                                break;
                            case 1:
                                lcReportType = "BROWSE";
                                break;
                            default:
                                lcReportType = "VIEW";
                                break;
                        }
                        // The mode text, output file name and copy count are assigned before
                        // PrintBody, which receives only the table and the mode as arguments.
                        odos.tcReportselect = lcReportType;
                        // The output name is the caller's tcfilename with Constants.PRT_EXT
                        // appended; the same name is zipped below.
                        odos.tcOutputfile = tcfilename + Constants.PRT_EXT;
                        odos.tnTotcopies = tncopies;

                        // tcOptionType is passed again so the printer gets the same mode used to
                        // choose the query.
                        odos.PrintBody(dt, tcOptionType);
                        p_OutputType = "";
                        return ServerZip.fnZipData(odos.tcOutputfile);
                    }
                }
                // Reached when the table is empty or the mode matched no query. The caller gets
                // null together with an empty p_OutputType.
                p_OutputType = "";
                return null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region "For Printing At Client Side For Consolidated Scrip Brokerage"

        /// <summary>
        /// Returns the raw DataTable from the EOBoth browse query for client-side printing. There
        /// is no mode choice, no history entry and no model mapping. tcOrderBy is passed as the
        /// query's second filter argument.
        /// </summary>
        public DataTable getConsolidatedScripBrokerageForPrinting(string tcFilterString, string tcOrderBy)
        {
            string lcError = string.Empty;
            // Any error text the data layer writes into lcError stays in this method; only the
            // table is returned.
            DataTable dt = new DAL.dalConsolidatedScripBrokerage(CurrUserObj).GetConsolidatedScripBrkBrowse(tcFilterString, tcOrderBy, ref lcError);
            return dt;
        }
        #endregion
        //************For Consolidated Scrip Brokerage     '**********************
        #region "List Public Methodshh"
        public Model.clsZipFile GetConsolidatedBrokAllBrowse(int tnAngelSelection, string tcMainstring, string tcSubstring, string tcOptionType, string tcCalledFor, ref string p_Error)
        {
            // Browse for the all-in-one scrip screen. The data layer returns twelve tables of the
            // same browse shape; each is mapped with GetConsolidatedScripBrkBrowseListT and sent
            // in table order. tnAngelSelection and both filter strings are passed through
            // unchanged, and data-layer errors come back through p_Error.
            string vHistoryString = "Consolidated " + tcCalledFor + "Browse ";
            // '********************* For User Record Log  *****************************
            string vDetailsOption = "R";
            // Uses the same history id as GetConsolidatedBrokAllView, with option "R" for this
            // browse.
            int vDetailsID = 3043;
            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(vDetailsOption, vHistoryString, vDetailsID, "View", "", "", 0, true, 1);

            List<Model.ListContainer> objListContainerList = new List<Model.ListContainer>();
            DataSet ds = null;

            // The DataSet must hold at least twelve tables; a shorter one makes the index reads
            // below throw.
            ds = new DAL.dalConsolidatedScripBrokerage(CurrUserObj).GetConsolidatedBrokAllBrowse(tnAngelSelection, tcMainstring, tcSubstring, ref p_Error);
            // Tables 0 to 11 map one-to-one onto the twelve lists, and the variable names give the
            // group the code assigns to each position.
            List<Model.GetConsolidatedScripBrkBrowse> objGetScripBrkBrowse = GetConsolidatedScripBrkBrowseListT(ds.Tables[0]);
            List<Model.GetConsolidatedScripBrkBrowse> objGetCashBrkBrowse = GetConsolidatedScripBrkBrowseListT(ds.Tables[1]);
            List<Model.GetConsolidatedScripBrkBrowse> objInstruBrkBrowse = GetConsolidatedScripBrkBrowseListT(ds.Tables[2]);
            List<Model.GetConsolidatedScripBrkBrowse> objIndexBrkBrowse = GetConsolidatedScripBrkBrowseListT(ds.Tables[3]);
            List<Model.GetConsolidatedScripBrkBrowse> objScripDeviceBrkBrowse = GetConsolidatedScripBrkBrowseListT(ds.Tables[4]);
            List<Model.GetConsolidatedScripBrkBrowse> objCashDeviceBrkBrowse = GetConsolidatedScripBrkBrowseListT(ds.Tables[5]);
            List<Model.GetConsolidatedScripBrkBrowse> objInstruDeviceBrkBrowse = GetConsolidatedScripBrkBrowseListT(ds.Tables[6]);
            List<Model.GetConsolidatedScripBrkBrowse> objIndexDeviceBrkBrowse = GetConsolidatedScripBrkBrowseListT(ds.Tables[7]);
            List<Model.GetConsolidatedScripBrkBrowse> objScripDeliveryBrkBrowse = GetConsolidatedScripBrkBrowseListT(ds.Tables[8]);

            List<Model.GetConsolidatedScripBrkBrowse> objCashDeliveryBrkBrowse = GetConsolidatedScripBrkBrowseListT(ds.Tables[9]);
            List<Model.GetConsolidatedScripBrkBrowse> objInstruDeliveryBrkBrowse = GetConsolidatedScripBrkBrowseListT(ds.Tables[10]);
            List<Model.GetConsolidatedScripBrkBrowse> objIndexDeliveryBrkBrowse = GetConsolidatedScripBrkBrowseListT(ds.Tables[11]);



            // Twelve entries in table order, four per row of arguments. The client reads them by
            // position, so positions here must match its expectations.
            objListContainerList = Compressor.AddCollection(
                   Compressor.ExeByte(objGetScripBrkBrowse), Compressor.ExeByte(objGetCashBrkBrowse), Compressor.ExeByte(objInstruBrkBrowse), Compressor.ExeByte(objIndexBrkBrowse)
               , Compressor.ExeByte(objScripDeviceBrkBrowse), Compressor.ExeByte(objCashDeviceBrkBrowse), Compressor.ExeByte(objInstruDeviceBrkBrowse), Compressor.ExeByte(objIndexDeviceBrkBrowse)
               , Compressor.ExeByte(objScripDeliveryBrkBrowse), Compressor.ExeByte(objCashDeliveryBrkBrowse), Compressor.ExeByte(objInstruDeliveryBrkBrowse), Compressor.ExeByte(objIndexDeliveryBrkBrowse)
                 );

            return Compressor.Execute(objListContainerList, true);
        }
        #endregion
        #region " For GetConsolidatedScripUp Method"
        /// <summary>
        /// Saves all twelve brokerage groups in one data-layer call. The parameters arrive in pairs
        /// (1 with 11, 2 with 22 and so on) and are forwarded in that interleaved order.
        /// GetInstrumentBrokAllUpdate instead takes 1 to 6 followed by 11 to 66, so callers must
        /// match each method's own order.
        /// </summary>
        public string GetConsolidatedBrokAllUpdate(Model.ConsolidatedScripBrkParam vConsScripParam1, Model.ConsolidatedScripBrkParam vConsScripParam11, Model.ConsolidatedScripBrkParam vConsScripParam2, Model.ConsolidatedScripBrkParam vConsScripParam22, Model.ConsolidatedScripBrkParam vConsScripParam3, Model.ConsolidatedScripBrkParam vConsScripParam33, Model.ConsolidatedScripBrkParam vConsScripParam4, Model.ConsolidatedScripBrkParam vConsScripParam44, Model.ConsolidatedScripBrkParam vConsScripParam5, Model.ConsolidatedScripBrkParam vConsScripParam55, Model.ConsolidatedScripBrkParam vConsScripParam6, Model.ConsolidatedScripBrkParam vConsScripParam66, string UserAction, string tcOptionType)
        {
            // The data layer receives the twelve objects positionally; swapping two arguments of
            // the same type compiles and silently saves the wrong groups.
            string vRowID = new DAL.dalConsolidatedScripBrokerage(CurrUserObj).GetConsolidatedBrokAllUpdate(vConsScripParam1, vConsScripParam11, vConsScripParam2, vConsScripParam22, vConsScripParam3, vConsScripParam33, vConsScripParam4, vConsScripParam44, vConsScripParam5, vConsScripParam55, vConsScripParam6, vConsScripParam66, UserAction, tcOptionType);

            string lcError = string.Empty;
            // The same error convention as the single-record update: an error reply becomes an
            // Exception, and a clean reply is returned as the row id.
            if (DAL.ErrorHelper.HasError(vRowID, out lcError))
            {
                throw new Exception(lcError);
            }

            return vRowID;
        }
        #endregion

        //************For Consolidated Instrument Brokerage     '**********************
        #region "List Public Methods"
        public Model.clsZipFile GetInstrumentBrokAllView(int? vRecordnumber, bool AllRecords, bool SearchRecord, string lcOownCode, string lcDevice, string lcOptionType, string lcCalledFor, out int vCount, out double vMaxBrok, out string[] RoleButton, out string[] RoleButton2, out string[] RoleButton3, out string[] RoleButton4)
        {
            // Instrument-brokerage counterpart of GetConsolidatedBrokAllView. It has no "All"
            // short-circuit and checks only the NAddNew role, under its own key. It also loads an
            // instrument list that, in the 24-table case, is added as a 25th container entry after
            // the twelve header/detail pairs.
            string vHistoryString = string.Empty;

            // History id 3047, shared with GetInstrumentBrokAllBrowse.
            int vDetailsID = 3047;
            vHistoryString = "Consolidated Instrument Brokerage " + lcCalledFor + " Open ";
            string vDetailsOption = "P";

            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(vDetailsOption, vHistoryString, vDetailsID, "View", "", "", 0, true, 1);

            // Only RoleButton gets a role array; the other three out arrays are always null from
            // this method. Clients written for GetConsolidatedBrokAllView must handle that.
            RoleButton = null;
            //    ''Check for New Button ?
            RoleButton = new DAL.dalLDClassLibrary(this.CurrUserObj).RolesCheck("NOCINSBR", "NAddNew", "1");
            RoleButton2 = null;
            RoleButton3 = null;
            RoleButton4 = null;
            DataSet ds = null;
            // The counts come from the data layer's out parameters, just as in the scrip version.
            ds = new DAL.dalConsolidatedScripBrokerage(CurrUserObj).GetInstrumentBrokAllView(vRecordnumber, AllRecords, SearchRecord, lcOownCode, lcDevice, out vCount, out vMaxBrok);
            // The instrument list is requested with enmInstrument.AllFO, a zero, three empty
            // strings and "IndexFuture". It does not depend on the owner code, device or record
            // number.
            DataTable objDataTable = new DAL.dalLDClassLibrary(this.CurrUserObj).GetInstrument((int)enmInstrument.AllFO, 0, string.Empty, string.Empty, string.Empty, "IndexFuture");

            // Mapped before the table-count check, so it is built in both branches, though only
            // the 24-table branch sends it.
            List<Model.GetCashCompanySearch> objGetCashCompanySearchList = GetCashCompanySearchListT(objDataTable);

            // Same even-position header layout as GetConsolidatedBrokAllView, read before the
            // count check. Fewer than 23 tables throws here.
            List<Model.GetConsolidatedScripBrokerage> objGetConsolidatedScripBrokerageList = GetConsolidatedBrokAllListT(ds.Tables[0]);
            List<Model.GetConsolidatedScripBrokerage> objGetCashBrokerageList = GetConsolidatedBrokAllListT(ds.Tables[2]);
            List<Model.GetConsolidatedScripBrokerage> objGetScripBrokerageList = GetConsolidatedBrokAllListT(ds.Tables[4]);
            List<Model.GetConsolidatedScripBrokerage> objGetIndexBrokerageList = GetConsolidatedBrokAllListT(ds.Tables[6]);
            List<Model.GetConsolidatedScripBrokerage> objGetDeliveryBrokerageList = GetConsolidatedBrokAllListT(ds.Tables[8]);

            List<Model.GetConsolidatedScripBrokerage> objGetCashDeliveryBrokerageList = GetConsolidatedBrokAllListT(ds.Tables[10]);
            List<Model.GetConsolidatedScripBrokerage> objGetScripDeliveryBrokerageList = GetConsolidatedBrokAllListT(ds.Tables[12]);
            List<Model.GetConsolidatedScripBrokerage> objGetIndexDeliveryBrokerageList = GetConsolidatedBrokAllListT(ds.Tables[14]);
            List<Model.GetConsolidatedScripBrokerage> objGetDeviczalriFenageList = GetConsolidatedBrokAllListT(ds.Tables[16]);
            List<Model.GetConsolidatedScripBrokerage> objGetCashDeviczalriFenageList = GetConsolidatedBrokAllListT(ds.Tables[18]);
            List<Model.GetConsolidatedScripBrokerage> objGetScripDeviczalriFenageList = GetConsolidatedBrokAllListT(ds.Tables[20]);
            List<Model.GetConsolidatedScripBrokerage> objGetIndexDeviczalriFenageList = GetConsolidatedBrokAllListT(ds.Tables[22]);

            List<Model.GetConsolidatedScripBrkDetails> objGetConsolidatedScripBrokerageDetailsList;
            List<Model.GetConsolidatedScripBrkDetails> objGetCashBrokerageDetailsList;
            List<Model.GetConsolidatedScripBrkDetails> objGetScripBrokerageDetailsList;
            List<Model.GetConsolidatedScripBrkDetails> objGetIndexBrokerageDetailsList;
            List<Model.GetConsolidatedScripBrkDetails> objGetDeliveryBrokerageDetailsList;
            List<Model.GetConsolidatedScripBrkDetails> objGetCashDeliveryBrokerageDetailsList;
            List<Model.GetConsolidatedScripBrkDetails> objGetScripDeliveryBrokerageDetailsList;
            List<Model.GetConsolidatedScripBrkDetails> objGetIndexDeliveryBrokerageDetailsList;
            List<Model.GetConsolidatedScripBrkDetails> objGetDeviczalriFenageDetailsList;
            List<Model.GetConsolidatedScripBrkDetails> objGetCashDeviczalriFenageDetailsList;
            List<Model.GetConsolidatedScripBrkDetails> objGetScripDeviczalriFenageDetailsList;
            List<Model.GetConsolidatedScripBrkDetails> objGetIndexDeviczalriFenageDetailsList;

            //' Sending to Client
            List<Model.ListContainer> objListContainerList = new List<Model.ListContainer>();
            // Exactly 24 tables enables the odd-position detail lists and the extra instrument
            // entry.
            if (ds.Tables.Count == 24)
            {
                objGetConsolidatedScripBrokerageDetailsList = GetConsolidatedBrkAllDetailsListT(ds.Tables[1]);
                objGetCashBrokerageDetailsList = GetConsolidatedBrkAllDetailsListT(ds.Tables[3]);
                objGetScripBrokerageDetailsList = GetConsolidatedBrkAllDetailsListT(ds.Tables[5]);
                objGetIndexBrokerageDetailsList = GetConsolidatedBrkAllDetailsListT(ds.Tables[7]);
                objGetDeliveryBrokerageDetailsList = GetConsolidatedBrkAllDetailsListT(ds.Tables[9]);
                objGetCashDeliveryBrokerageDetailsList = GetConsolidatedBrkAllDetailsListT(ds.Tables[11]);
                objGetScripDeliveryBrokerageDetailsList = GetConsolidatedBrkAllDetailsListT(ds.Tables[13]);
                objGetIndexDeliveryBrokerageDetailsList = GetConsolidatedBrkAllDetailsListT(ds.Tables[15]);
                objGetDeviczalriFenageDetailsList = GetConsolidatedBrkAllDetailsListT(ds.Tables[17]);
                objGetCashDeviczalriFenageDetailsList = GetConsolidatedBrkAllDetailsListT(ds.Tables[19]);
                objGetScripDeviczalriFenageDetailsList = GetConsolidatedBrkAllDetailsListT(ds.Tables[21]);
                objGetIndexDeviczalriFenageDetailsList = GetConsolidatedBrkAllDetailsListT(ds.Tables[23]);

                // Entries 0 to 23 are header/detail pairs in table order, and entry 24 is the
                // instrument list. A client that also reads the scrip screen must allow for the
                // extra last entry here.
                objListContainerList = Compressor.AddCollection(Compressor.ExeByte(objGetConsolidatedScripBrokerageList), Compressor.ExeByte(objGetConsolidatedScripBrokerageDetailsList), Compressor.ExeByte(objGetCashBrokerageList), Compressor.ExeByte(objGetCashBrokerageDetailsList), Compressor.ExeByte(objGetScripBrokerageList), Compressor.ExeByte(objGetScripBrokerageDetailsList), Compressor.ExeByte(objGetIndexBrokerageList), Compressor.ExeByte(objGetIndexBrokerageDetailsList), Compressor.ExeByte(objGetDeliveryBrokerageList), Compressor.ExeByte(objGetDeliveryBrokerageDetailsList), Compressor.ExeByte(objGetCashDeliveryBrokerageList), Compressor.ExeByte(objGetCashDeliveryBrokerageDetailsList), Compressor.ExeByte(objGetScripDeliveryBrokerageList), Compressor.ExeByte(objGetScripDeliveryBrokerageDetailsList), Compressor.ExeByte(objGetIndexDeliveryBrokerageList), Compressor.ExeByte(objGetIndexDeliveryBrokerageDetailsList), Compressor.ExeByte(objGetDeviczalriFenageList), Compressor.ExeByte(objGetDeviczalriFenageDetailsList), Compressor.ExeByte(objGetCashDeviczalriFenageList), Compressor.ExeByte(objGetCashDeviczalriFenageDetailsList), Compressor.ExeByte(objGetScripDeviczalriFenageList), Compressor.ExeByte(objGetScripDeviczalriFenageDetailsList), Compressor.ExeByte(objGetIndexDeviczalriFenageList), Compressor.ExeByte(objGetIndexDeviczalriFenageDetailsList), Compressor.ExeByte(objGetCashCompanySearchList));
            }
            else
            {
                // With any other table count the client gets only the Tables[0] header list, and
                // no instrument list.
                objListContainerList = Compressor.AddCollection(Compressor.ExeByte(objGetConsolidatedScripBrokerageList));
            }

            return Compressor.Execute(objListContainerList, true);
        }

        /// <summary>
        /// Maps instrument rows into GetCashCompanySearch models and tolerates some missing
        /// columns. COMPANYCODE, COMPANYNAME, INTERNALCODE, COMPULSORYDEMAT and SYMBOL become ""
        /// when their column is absent. CBSECODE, CNSECODE and CNSESERIES become "NA". EXPIRYDATE,
        /// CINSTRUMENT and CEXPIRYDAY are read without a column check.
        /// </summary>
        List<Model.GetCashCompanySearch> GetCashCompanySearchListT(DataTable dtGetCompanySearch)
        {
            List<Model.GetCashCompanySearch> objGetCashCompanySearchList = null;
            try
            {
                // Columns.Contains is evaluated for each row, but every row shares the table's
                // schema, so a given field takes the same branch for all rows. The BSE/NSE fields
                // read present columns through bllBase.String with the true flag rather than
                // GetStringWithoutTrim.
                objGetCashCompanySearchList =
                   dtGetCompanySearch.Rows.Cast<DataRow>().Select(
                   CashCompanySearchRow =>
                   new Model.GetCashCompanySearch
                   {
                       COMPANYCODE =
                           dtGetCompanySearch.Columns.Contains("COMPANYCODE") == false
                           ? ""
                           : BLLConverter.GetStringWithoutTrim(CashCompanySearchRow, "COMPANYCODE"),
                       COMPANYNAME =
                           dtGetCompanySearch.Columns.Contains("COMPANYNAME") == false
                           ? ""
                           : BLLConverter.GetStringWithoutTrim(CashCompanySearchRow, "COMPANYNAME"),
                       INTERNALCODE =
                           dtGetCompanySearch.Columns.Contains("INTERNALCODE") == false
                           ? ""
                           : BLLConverter.GetStringWithoutTrim(CashCompanySearchRow, "INTERNALCODE"),
                       COMPULSORYDEMAT =
                           dtGetCompanySearch.Columns.Contains("COMPULSORYDEMAT") == false
                           ? ""
                           : BLLConverter.GetStringWithoutTrim(CashCompanySearchRow, "COMPULSORYDEMAT"),
                       EXPIRYDATE = BLLConverter.GetDateTime(CashCompanySearchRow, "EXPIRYDATE"),

                       SYMBOL =
                           dtGetCompanySearch.Columns.Contains("SYMBOL") == false
                           ? ""
                           : BLLConverter.GetStringWithoutTrim(CashCompanySearchRow, "SYMBOL"),
                       CBSECODE =
                           dtGetCompanySearch.Columns.Contains("CBSECODE")
                           ? bllBase.String(CashCompanySearchRow["CBSECODE"], true)
                           : "NA",
                       CNSECODE =
                           dtGetCompanySearch.Columns.Contains("CNSECODE")
                           ? bllBase.String(CashCompanySearchRow["CNSECODE"], true)
                           : "NA",
                       CNSESERIES =
                           dtGetCompanySearch.Columns.Contains("CNSESERIES")
                           ? bllBase.String(CashCompanySearchRow["CNSESERIES"], true)
                           : "NA",
                       CINSTRUMENT = BLLConverter.GetString(CashCompanySearchRow, "CINSTRUMENT"),

                       CEXPIRYDAY = BLLConverter.GetString(CashCompanySearchRow, "CEXPIRYDAY")
                   }

                   ).ToList();
            }
            finally
            {
            }

            return objGetCashCompanySearchList;
        }
        #endregion

        #region "Instrument Only"
        /// <summary>
        /// Instrument counterpart of GetConsolidatedBrokAllBrowse, with history id 3047 and the
        /// instrument browse query. It expects twelve tables of the browse shape and returns them
        /// in table order.
        /// </summary>
        public Model.clsZipFile GetInstrumentBrokAllBrowse(int tnAngelSelection, string tcMainstring, string tcSubstring, string tcOptionType, string tcCalledFor, ref string p_Error)
        {
            // History text has a fixed "Consolidated Instrument(Instru) " prefix and the caller's
            // tcCalledFor placed directly before "Browse ".
            string vHistoryString = "Consolidated Instrument(Instru) " + tcCalledFor + "Browse ";
            // '********************* For User Record Log  *****************************
            string vDetailsOption = "R";
            int vDetailsID = 3047;
            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(vDetailsOption, vHistoryString, vDetailsID, "View", "", "", 0, true, 1);

            List<Model.ListContainer> objListContainerList = new List<Model.ListContainer>();
            DataSet ds = null;

            // tnAngelSelection, the two filter strings and p_Error go to the data layer unchanged.
            // Any error text it sets reaches the caller through the ref parameter.
            ds = new DAL.dalConsolidatedScripBrokerage(CurrUserObj).GetInstrumentBrokAllBrowse(tnAngelSelection, tcMainstring, tcSubstring, ref p_Error);
            List<Model.GetConsolidatedScripBrkBrowse> objGetScripBrkBrowse = GetConsolidatedScripBrkBrowseListT(ds.Tables[0]);
            List<Model.GetConsolidatedScripBrkBrowse> objGetCashBrkBrowse = GetConsolidatedScripBrkBrowseListT(ds.Tables[1]);
            List<Model.GetConsolidatedScripBrkBrowse> objInstruBrkBrowse = GetConsolidatedScripBrkBrowseListT(ds.Tables[2]);
            List<Model.GetConsolidatedScripBrkBrowse> objIndexBrkBrowse = GetConsolidatedScripBrkBrowseListT(ds.Tables[3]);
            List<Model.GetConsolidatedScripBrkBrowse> objScripDeviceBrkBrowse = GetConsolidatedScripBrkBrowseListT(ds.Tables[4]);
            List<Model.GetConsolidatedScripBrkBrowse> objCashDeviceBrkBrowse = GetConsolidatedScripBrkBrowseListT(ds.Tables[5]);
            List<Model.GetConsolidatedScripBrkBrowse> objInstruDeviceBrkBrowse = GetConsolidatedScripBrkBrowseListT(ds.Tables[6]);
            List<Model.GetConsolidatedScripBrkBrowse> objIndexDeviceBrkBrowse = GetConsolidatedScripBrkBrowseListT(ds.Tables[7]);
            List<Model.GetConsolidatedScripBrkBrowse> objScripDeliveryBrkBrowse = GetConsolidatedScripBrkBrowseListT(ds.Tables[8]);

            List<Model.GetConsolidatedScripBrkBrowse> objCashDeliveryBrkBrowse = GetConsolidatedScripBrkBrowseListT(ds.Tables[9]);
            List<Model.GetConsolidatedScripBrkBrowse> objInstruDeliveryBrkBrowse = GetConsolidatedScripBrkBrowseListT(ds.Tables[10]);
            List<Model.GetConsolidatedScripBrkBrowse> objIndexDeliveryBrkBrowse = GetConsolidatedScripBrkBrowseListT(ds.Tables[11]);

            // The same twelve-entry positional layout as the scrip browse, so one client reader
            // can handle both.
            objListContainerList = Compressor.AddCollection(
                   Compressor.ExeByte(objGetScripBrkBrowse), Compressor.ExeByte(objGetCashBrkBrowse), Compressor.ExeByte(objInstruBrkBrowse), Compressor.ExeByte(objIndexBrkBrowse)
               , Compressor.ExeByte(objScripDeviceBrkBrowse), Compressor.ExeByte(objCashDeviceBrkBrowse), Compressor.ExeByte(objInstruDeviceBrkBrowse), Compressor.ExeByte(objIndexDeviceBrkBrowse)
               , Compressor.ExeByte(objScripDeliveryBrkBrowse), Compressor.ExeByte(objCashDeliveryBrkBrowse), Compressor.ExeByte(objInstruDeliveryBrkBrowse), Compressor.ExeByte(objIndexDeliveryBrkBrowse)
                 );

            return Compressor.Execute(objListContainerList, true);
        }


        /// <summary>
        /// Saves the twelve instrument groups. Unlike GetConsolidatedBrokAllUpdate, the parameters
        /// run 1 to 6 and then 11 to 66, and they are forwarded in exactly this order.
        /// </summary>
        public string GetInstrumentBrokAllUpdate(Model.ConsolidatedScripBrkParam vConsScripParam1, Model.ConsolidatedScripBrkParam vConsScripParam2, Model.ConsolidatedScripBrkParam vConsScripParam3, Model.ConsolidatedScripBrkParam vConsScripParam4, Model.ConsolidatedScripBrkParam vConsScripParam5, Model.ConsolidatedScripBrkParam vConsScripParam6, Model.ConsolidatedScripBrkParam vConsScripParam11, Model.ConsolidatedScripBrkParam vConsScripParam22, Model.ConsolidatedScripBrkParam vConsScripParam33, Model.ConsolidatedScripBrkParam vConsScripParam44, Model.ConsolidatedScripBrkParam vConsScripParam55, Model.ConsolidatedScripBrkParam vConsScripParam66, string UserAction, string tcOptionType)
        {
            // Positional forwarding again; the data-layer method must declare its parameters in
            // this same order.
            string vRowID = new DAL.dalConsolidatedScripBrokerage(CurrUserObj).GetInstrumentBrokAllUpdate(vConsScripParam1, vConsScripParam2, vConsScripParam3, vConsScripParam4, vConsScripParam5, vConsScripParam6, vConsScripParam11, vConsScripParam22, vConsScripParam33, vConsScripParam44, vConsScripParam55, vConsScripParam66, UserAction, tcOptionType);

            string lcError = string.Empty;
            // An error reply becomes a plain Exception with the data-layer message; otherwise the
            // row id string is returned.
            if (DAL.ErrorHelper.HasError(vRowID, out lcError))
            {
                throw new Exception(lcError);
            }

            return vRowID;
        }
        #endregion
    }
}
