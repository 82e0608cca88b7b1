/*
 * Serves option writer brokerage records and BSE transaction basic charge rows to the client. Each
 * public method builds a new DAL object from the stored user, then reads a DataSet or DataTable.
 * Private mappers turn the rows into Model lists using the bllBase conversion helpers. Each list
 * is serialized with Compressor.ExeByte, bundled with Compressor.AddCollection and returned as a
 * clsZipFile from Compressor.Execute, so the client must unpack the lists in the same order they
 * were added. The view methods also return role buttons from RolesCheck, and the browse and print
 * methods write an OptionHistory entry before querying.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using P = DAL.dalLDClassLibrary;
using M = Model;
using System.Windows.Forms;
using BLL;
using DevExpress.XtraRichEdit;
using System.Xml;
using System.Diagnostics;

namespace BLL
{
    /// <summary>
    /// Keeps no state other than the user passed to the constructor, so one instance can serve
    /// several calls for that user.
    /// </summary>
    public class bllOptionWriterBrokerage : BllDisposable
    {
        #region CurrUserObj
        /// <summary>
        /// Hidden from the debugger display; every DAL object this class creates receives this
        /// user.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Model.modUser CurrUserObj { get; set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Stores the user as given, without a null check; every later DAL call is built on it.
        /// </summary>
        public bllOptionWriterBrokerage(Model.modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }
        #endregion
        #region GetOptionWriterBrokerageView
        /// <summary>
        /// Returns three serialized lists in a fixed order: header rows, detail rows, then the
        /// maximum-brokerage-allowed rows. vCount comes from the DAL and may be replaced by a count
        /// row, and RoleButton carries the permission result for the screen's buttons.
        /// </summary>
        public M.clsZipFile GetOptionWriterBrokerageView(int? vRecordnumber, bool AllRecords, out int vCount, bool SearchRecord, string lcOownCode, out string[] RoleButton)
        {
            RoleButton = null;
            // The same permission name is passed for all three checks, so add, modify and delete
            // are all governed by one right.
            RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck("Add/Modify/Delete Option Writer Brokerage", "Add/Modify/Delete Option Writer Brokerage", "Add/Modify/Delete Option Writer Brokerage");
            DataSet ds = new DAL.dalOptionWriterBrokerage(CurrUserObj).GetOptionWriterBrokerageView(vRecordnumber, AllRecords, out vCount, SearchRecord, lcOownCode);

            // A three-table result is read as header, count and details, so the first cell of
            // table 1 overrides the count the DAL returned through vCount.
            if (ds.Tables.Count == 3)
            {
                vCount = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
            }
            List<Model.GetOptionWriterBrokerage> _GetOptionWriterBrokerageView = GetOptionWriterBrokerageViews(ds.Tables[0]);
            List<M.GetOptionWriterBrokerageDetails> _GetOptionWriterBrokerageViewDetails = null;
            // The detail table is chosen from the layout. With a positive count, three tables mean
            // the details sit at index 2 and two tables mean index 1. For example, with vCount 5
            // and three tables, table 2 is mapped. If the count is zero and table 0 is empty, the
            // details list stays null and is serialized as null.
            if (vCount > 0)
            {
                if (ds.Tables.Count == 3)
                {
                    _GetOptionWriterBrokerageViewDetails = GetOptionWriterBrokerageDetailsViews(ds.Tables[2]);
                }
                else
                {
                    _GetOptionWriterBrokerageViewDetails = GetOptionWriterBrokerageDetailsViews(ds.Tables[1]);
                }
            }
            else
            {
                // A zero count with header rows present still maps details from table 1, so a
                // lookup of a single record returns its details.
                if (ds.Tables[0].Rows.Count != 0)
                {
                    _GetOptionWriterBrokerageViewDetails = GetOptionWriterBrokerageDetailsViews(ds.Tables[1]);
                }
            }
            //Additional
            DataSet dsAdditional = new DAL.dalOptionWriterBrokerage(CurrUserObj).GetOptionWriterBrokerageOtherDetails();
            // Reads the separate additional query and maps only its first table. It does not
            // depend on the record number or own code, so every view call returns the same
            // maximum-brokerage data.
            List<Model.GetOptionWriterMaxBrokAllowed> _GetOptionWriterMaxBrokAllowedView = GetOptionWriterMaxBrokAllowedViews(dsAdditional.Tables[0]);
            List<Model.ListContainer> lc = new List<Model.ListContainer>();
            // The order here fixes the client's unpacking order: headers, details, then the
            // maximum brokerage allowed.
            lc = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(_GetOptionWriterBrokerageView, ""), Compressor.ExeByte(_GetOptionWriterBrokerageViewDetails, ""), Compressor.ExeByte(_GetOptionWriterMaxBrokAllowedView, "") });
            return Compressor.Execute(lc, true, false, "");
        }
        /// <summary>
        /// Maps header rows. NBROKDEFAULT is a numeric flag derived from the same BROKDEFAULT
        /// column: a value of "D" gives 1 and anything else, such as "N", gives 0. An empty table
        /// yields an empty list, not null.
        /// </summary>
        private List<Model.GetOptionWriterBrokerage> GetOptionWriterBrokerageViews(DataTable dt)
        {
            List<Model.GetOptionWriterBrokerage> _GetOptionWriterBrokerageView = null;
            try
            {
                var Collection = from p in dt.AsEnumerable()
                                 select new Model.GetOptionWriterBrokerage()
                                 {
                                     BROKCODE = bllBase.String(p[M.GetOptionWriterBrokerage.FLDBROKCODE], true),
                                     BROKNAME = bllBase.String(p[M.GetOptionWriterBrokerage.FLDBROKNAME], true),
                                     BROKDEFAULT = bllBase.String(p[M.GetOptionWriterBrokerage.FLDBROKDEFAULT], true),
                                     NBROKDEFAULT = bllBase.String(p[M.GetOptionWriterBrokerage.FLDBROKDEFAULT], true) == "D" ? 1 : 0,
                                     MINBROK = bllBase.Double(p[M.GetOptionWriterBrokerage.FLDMINBROK]),
                                     NROWNUMBER = bllBase.Int32(p[M.GetOptionWriterBrokerage.FLDROWNUMBER])
                                 };
                _GetOptionWriterBrokerageView = Collection.ToList();
            }
            finally
            {
            }
            return _GetOptionWriterBrokerageView;

        }
        /// <summary>
        /// Maps detail rows, reading column names from the GetOptionWriterBrokerage constants.
        /// There is one row per BROKCODE, with start and end amounts, a rate, a BROKRS value and a
        /// ROWID that the client can send back for updates.
        /// </summary>
        private List<Model.GetOptionWriterBrokerageDetails> GetOptionWriterBrokerageDetailsViews(DataTable dt)
        {
            List<Model.GetOptionWriterBrokerageDetails> _GetOptionWriterBrokerageView = null;
            try
            {
                var Collection = from p in dt.AsEnumerable()
                                 select new Model.GetOptionWriterBrokerageDetails()
                                 {
                                     BROKCODE = bllBase.String(p[M.GetOptionWriterBrokerage.FLDBROKCODE], true),
                                     STARTS = bllBase.Double(p[M.GetOptionWriterBrokerage.FLDSTARTS]),
                                     ENDRS = bllBase.Double(p[M.GetOptionWriterBrokerage.FLDENDRS]),
                                     BROKRATE = bllBase.Double(p[M.GetOptionWriterBrokerage.FLDBROKRATE]),
                                     BROKRS = bllBase.String(p[M.GetOptionWriterBrokerage.FLDBROKRS], true),
                                     ROWID = bllBase.String(p[M.GetOptionWriterBrokerage.FLDROWID], true)
                                 };
                _GetOptionWriterBrokerageView = Collection.ToList();
            }
            finally
            {
            }
            return _GetOptionWriterBrokerageView;

        }
        /// <summary>
        /// Maps the single-column maximum-brokerage table. Every row becomes one item, so several
        /// rows produce several items.
        /// </summary>
        private List<Model.GetOptionWriterMaxBrokAllowed> GetOptionWriterMaxBrokAllowedViews(DataTable dt)
        {
            List<Model.GetOptionWriterMaxBrokAllowed> _GetOptionWriterBrokerageView = null;
            try
            {
                var Collection = from p in dt.AsEnumerable()
                                 select new Model.GetOptionWriterMaxBrokAllowed()
                                 {
                                     MAXBROKALLOWED = bllBase.Double(p[M.GetOptionWriterMaxBrokAllowed.FLDMAXBROKALLOWED])
                                 };
                _GetOptionWriterBrokerageView = Collection.ToList();
            }
            finally
            {
            }
            return _GetOptionWriterBrokerageView;

        }
        #endregion
        /// <summary>
        /// Sends the parameter object and action to the DAL, which reports its outcome as a string.
        /// ErrorHelper.HasError extracts any error message, and that message is thrown as a plain
        /// Exception. Otherwise the DAL string is returned unchanged to the caller.
        /// </summary>
        public string GetOptionWriterBrokerageUpdate(M.OptionWriterBrokerageParam vOptionWriterBrokerageParam, string UserAction)
        {
            string r = new DAL.dalOptionWriterBrokerage(CurrUserObj).GetOptionWriterBrokerageUpdate(vOptionWriterBrokerageParam, UserAction);
            string Message = string.Empty;
            if (DAL.ErrorHelper.HasError(r, out Message))
            {
                throw new Exception(Message);
            }
            return r;
        }
        public M.clsZipFile GetOptionWriterBrokerageBrowse(string tcMainstring, string tcSubstring, string tcOptionType, ref string p_Error)
        {
            // tcOptionType is used only in this history text; the query itself is filtered by
            // tcMainstring and tcSubstring alone.
            string strHistoryInputparam = "tcOptionType : " + tcOptionType + "";
            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("Option Browse", strHistoryInputparam, 1211, "B", "", "", 0, true, 1);
            DataTable results = null;
            // p_Error is passed by reference, so any error text set by the DAL reaches the caller.
            // The rows are still mapped and zipped whatever that text holds.
            results = new DAL.dalOptionWriterBrokerage(CurrUserObj).GetOptionWriterBrokerageBrowse(tcMainstring, tcSubstring, ref p_Error);
            List<M.GetOptionWriterBrokerageBrowse> _OptionBrowse = GetOptionBrowses(results);
            List<Model.ListContainer> lc = new List<Model.ListContainer>();
            lc = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(_OptionBrowse, "") });
            return Compressor.Execute(lc, true, false, "");
        }

        /// <summary>
        /// Flattens header and detail columns into one object per row. A broker with several ranges
        /// therefore appears once per range, each copy repeating its name, default flag and minimum
        /// brokerage.
        /// </summary>
        private List<Model.GetOptionWriterBrokerageBrowse> GetOptionBrowses(DataTable dt)
        {
            List<Model.GetOptionWriterBrokerageBrowse> _GetOptionWriterBrokerageBrowse = null;
            try
            {
                _GetOptionWriterBrokerageBrowse = (from p in dt.AsEnumerable()
                                                   select new Model.GetOptionWriterBrokerageBrowse()
                                                                    {
                                                                        BROKCODE =  bllBase.String(p[M.GetOptionWriterBrokerage.FLDBROKCODE], true),
                                                                        BROKNAME =  bllBase.String(p[M.GetOptionWriterBrokerage.FLDBROKNAME], true),
                                                                        BROKDEFAULT =  bllBase.String(p[M.GetOptionWriterBrokerage.FLDBROKDEFAULT], true),
                                                                        NBROKDEFAULT =  bllBase.String(p[M.GetOptionWriterBrokerage.FLDBROKDEFAULT], true) == "D" ? 1 : 0,
                                                                        MINBROK =  bllBase.Double(p[M.GetOptionWriterBrokerage.FLDMINBROK]),
                                                                        STARTS =  bllBase.Double(p[M.GetOptionWriterBrokerage.FLDSTARTS]),
                                                                        ENDRS =  bllBase.Double(p[M.GetOptionWriterBrokerage.FLDENDRS]),
                                                                        BROKRATE =  bllBase.Double(p[M.GetOptionWriterBrokerage.FLDBROKRATE]),
                                                                        BROKRS =  bllBase.String(p[M.GetOptionWriterBrokerage.FLDBROKRS], true)                                                          
                                                                    }).ToList();
            }
            finally
            {
            }
            return _GetOptionWriterBrokerageBrowse;
        }
        #region Print
        /// <summary>
        /// Produces a printable export of all brokerage rows matching tcMainstring. tnFileType 2
        /// writes XML, and any other value writes a text ledger. It returns a zipped file, or null
        /// with an empty p_OutputType when the query finds no rows.
        /// </summary>
        public M.clsZipFile GetDosOptionWriterBrokerage(string tcMainstring, string tcfilename, int tncopies, int tnFileType, string tcStartCode, string tcEndCode, out string p_OutputType)
        {
            try
            {
                // Builds the history label from the file type: 0 gives the Cr label, 1 the
                // MarketMatrix label, and any other value the MarketMatrix XML label.
                string strHistoryInputparam = "tcOptionType :" + "ALL" + (tnFileType == 0 ? " [Cr optionwriter]" : tnFileType == 1 ? " [MarketMatrix Optionwriter]" : " [MarketMatrix Optionwriter Xml]");
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("Option Browse", strHistoryInputparam, 1211, "B", "", "", 0, true, 1);
                string p_Error = "";
                DataTable results = new DataTable();
                results = new DAL.dalOptionWriterBrokerage(CurrUserObj).GetOptionWriterBrokerageBrowse(tcMainstring, "", ref p_Error);
                if (tnFileType == 2)
                {
                    if (results.Rows.Count != 0)
                    {
                        string strTableName = "";
                        strTableName = Guid.NewGuid().ToString();
                        // The XML file is named with a new GUID so that concurrent exports do not
                        // collide. That name goes back through p_OutputType so the caller can
                        // identify the file inside the zip.
                        XmlFileWriter.DataTableToXml(results, strTableName, true);
                        p_OutputType = strTableName;
                        return ServerZip.fnZipData(strTableName);
                    }
                }
                else
                {
                    if (results.Rows.Count != 0)
                    {
                        DosOptionWriterBrokerage.Ledger myLedger = new DosOptionWriterBrokerage.Ledger(CurrUserObj);
                        // This branch runs for every file type except 2. A type of 0 selects
                        // "optionwriter", 1 selects "mmoptionwriter", and any other non-2 value,
                        // for example 3, selects "optionwriterxml".
                        myLedger.tcReportselect = (tnFileType == 0 ? "optionwriter" : tnFileType == 1 ? "mmoptionwriter" : "optionwriterxml");
                        // PrintBody must run after these settings are assigned, because it writes
                        // to tcOutputfile. The same path is then zipped, so the ".txt" suffix has
                        // to match in both places.
                        myLedger.tcOutputfile = tcfilename + ".txt";
                        myLedger.tnTotcopies = tncopies;
                        myLedger.PrintBody(results);
                        p_OutputType = "";
                        return ServerZip.fnZipData(myLedger.tcOutputfile);
                    }
                }
                p_OutputType = "";
                return null;
            }
            catch (Exception o)
            {
                throw o;
            }

        }
        /// <summary>
        /// Returns the raw DataTable with no history entry, no mapping and no compression, with the
        /// sub-filter set to empty. The DAL error text stays in a local variable and is not
        /// returned.
        /// </summary>
        public DataTable getOptionWriterBrokerageForPrinting(string tcFilterString)
        {
            string p_Error = string.Empty;
            DataTable dtResult = new DataTable();
            dtResult = new DAL.dalOptionWriterBrokerage(CurrUserObj).GetOptionWriterBrokerageBrowse(tcFilterString, "", ref p_Error);
            return dtResult;
        }
        #endregion

        #region getBSETransDtlsView
        /// <summary>
        /// Loads exchange rows for the BSE charges screen. It passes fixed exchange code 0 and
        /// request type 2 to the terminal DAL and maps table 0 with the terminal master's helper.
        /// The role buttons come from the "Edit BSE TranBasicCharges" right.
        /// </summary>
        public M.clsZipFile getBSETranBasicDtls(out string[] RoleButton)
        {
            int vExchangeCode = 0;
            int vRequestType = 2;
            RoleButton = null;
            RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck("Edit BSE TranBasicCharges", "Edit BSE TranBasicCharges", "Edit BSE TranBasicCharges");
            DataSet ds = new DAL.Masters.dalTerminal(CurrUserObj).GetExchangeBookTypeDetails(vExchangeCode, vRequestType);
            List<M.ExchangeMaster> BllExh = bllEltalioTerminalMaster.FillgetExchangemasterSC(ds.Tables[0]);
            List<M.ListContainer> lc = new List<Model.ListContainer>();
            lc = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(BllExh, "") });
            return Compressor.Execute(lc, true, false, "");
        }
        #endregion
        #region getBSETranBasicDtlsBrowse
        /// <summary>
        /// Follows the same pattern as the option writer browse but logs under a different history
        /// id. It also uses the BSE browse query, and tcOptionType again appears only in the
        /// history text.
        /// </summary>
        public M.clsZipFile getBSETranBasicDtlsBrowse(string tcMainstring, string tcSubstring, string tcOptionType, ref string p_Error)
        {
            string strHistoryInputparam = "tcOptionType : " + tcOptionType + "";
            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("Option Browse", strHistoryInputparam, 2646, "B", "", "", 0, true, 1);
            DataTable results = null;
            results = new DAL.dalOptionWriterBrokerage(CurrUserObj).getBSETranBasicDtlsBrowse(tcMainstring, tcSubstring, ref p_Error);
            List<M.getBSETransDtlsBrowse> _BSETranDetails = getBSETransDtlsBrowses(results);
            List<Model.ListContainer> lc = new List<Model.ListContainer>();
            lc = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(_BSETranDetails, "") });
            return Compressor.Execute(lc, true, false, "");
        }
        /// <summary>
        /// Maps BSE browse rows, keeping the trade range and rupee charge as doubles. An empty
        /// table gives an empty list.
        /// </summary>
        private List<M.getBSETransDtlsBrowse> getBSETransDtlsBrowses(DataTable dt)
        {
            List<M.getBSETransDtlsBrowse> _BSETranDetails = null;
            try
            {
                _BSETranDetails = (from p in dt.AsEnumerable()
                                   select new M.getBSETransDtlsBrowse()
                                   {
                                       CEXCHANGECODE = bllBase.String(p[M.getBSETransDtlsBrowse.FLDCEXCHANGECODE], true),
                                       OOWNCODE = bllBase.String(p[M.getBSETransDtlsBrowse.FLDCEXCHANGECODE], true),
                                       NSTARTTRADES = bllBase.Double(p[M.getBSETransDtlsBrowse.FLDNSTARTTRADES]),
                                       NENDTRADES = bllBase.Double(p[M.getBSETransDtlsBrowse.FLDNENDTRADES]),
                                       NCHARGEINRS = bllBase.Double(p[M.getBSETransDtlsBrowse.FLDNCHARGEINRS]),

                                   }).ToList();
            }
            finally
            {
            }
            return _BSETranDetails;
        }
        #endregion
        #region getBSETranBasicDtlsView
        /// <summary>
        /// Uses the same table layout rules as GetOptionWriterBrokerageView: a three-table result
        /// carries a count in table 1 and rows in table 2. Both lists here are mapped by
        /// getBSETransDtlsViews, and no additional data set is read.
        /// </summary>
        public M.clsZipFile getBSETranBasicDtlsView(int? vRecordnumber, bool AllRecords, out int vCount, bool SearchRecord, string lcOownCode, out string[] RoleButton)
        {
            RoleButton = null;
            RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck("Edit BSE TranBasicCharges", "Edit BSE TranBasicCharges", "Edit BSE TranBasicCharges");
            DataSet ds = new DAL.dalOptionWriterBrokerage(CurrUserObj).getBSETranBasicDtlsView(vRecordnumber, AllRecords, out vCount, SearchRecord, lcOownCode);
            if (ds.Tables.Count == 3)
            {
                vCount = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
            }
            List<M.getBSETransDtls> _BSETranDetails = getBSETransDtlsViews(ds.Tables[0]);
            List<M.getBSETransDtls> _BSETranDetailsSlabs = null;
            if (vCount > 0)
            {
                if (ds.Tables.Count == 3)
                {
                    _BSETranDetailsSlabs = getBSETransDtlsViews(ds.Tables[2]);
                }
                else
                {
                    _BSETranDetailsSlabs = getBSETransDtlsViews(ds.Tables[1]);
                }
            }
            else
            {
                // With a zero count, rows in table 0 still cause table 1 to be mapped as the slab
                // list.
                if (ds.Tables[0].Rows.Count != 0)
                {
                    _BSETranDetailsSlabs = getBSETransDtlsViews(ds.Tables[1]);
                }
            }


            List<M.ListContainer> lc = new List<Model.ListContainer>();
            lc = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(_BSETranDetails, ""), Compressor.ExeByte(_BSETranDetailsSlabs, "") });
            return Compressor.Execute(lc, true, false, "");
        }
        /// <summary>
        /// Converts the numeric columns to strings through bllBase.Double, so a value of 100
        /// becomes "100". NROWNUMBER is read only when the table has that column and is 0
        /// otherwise. This lets the same mapper serve both the header table and the slab tables,
        /// which may lack a row number.
        /// </summary>
        private List<M.getBSETransDtls> getBSETransDtlsViews(DataTable dt)
        {
            List<M.getBSETransDtls> _BSETranDetails = null;
            try
            {
                _BSETranDetails = (from p in dt.AsEnumerable()
                                   select new M.getBSETransDtls()
                                   {
                                       CEXCHANGECODE = bllBase.String(p[M.getBSETransDtlsBrowse.FLDCEXCHANGECODE], true),
                                       OOWNCODE = bllBase.String(p[M.getBSETransDtlsBrowse.FLDCEXCHANGECODE], true),
                                       NSTARTTRADES = bllBase.Double(p[M.getBSETransDtlsBrowse.FLDNSTARTTRADES]).ToString(),
                                       NENDTRADES = bllBase.Double(p[M.getBSETransDtlsBrowse.FLDNENDTRADES]).ToString(),
                                       NCHARGEINRS = bllBase.Double(p[M.getBSETransDtlsBrowse.FLDNCHARGEINRS]).ToString(),
                                       NROWNUMBER = dt.Columns.Contains(M.GetOptionWriterBrokerage.FLDROWNUMBER) ? bllBase.Int32(p[M.GetOptionWriterBrokerage.FLDROWNUMBER]) : 0

                                   }).ToList();
            }
            finally
            {
            }
            return _BSETranDetails;
        }

        #endregion
        #region getBSETranBasicDtlsCrud
        /// <summary>
        /// Passes the whole edited list, action and exchange straight to the DAL and returns its
        /// string as is. Unlike GetOptionWriterBrokerageUpdate, it does not check that string for
        /// errors, so callers must inspect the result themselves.
        /// </summary>
        public string getBSETranBasicDtlsCrud(List<M.getBSETransDtls> _BSETrnDtls, string tcOptionType, string tcExchange)
        {
            string r = string.Empty;
            r = new DAL.dalOptionWriterBrokerage(CurrUserObj).getBSETranBasicDtlsCrud(_BSETrnDtls, tcOptionType, tcExchange);
            return r;
        }
        #endregion
    }
}
