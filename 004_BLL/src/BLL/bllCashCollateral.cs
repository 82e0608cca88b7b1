/*
 * Builds downloadable collateral reports for the current user. Rows come from
 * DAL.dalCashCollaterals as a DataTable and are mapped, one object per row, into
 * Model.GetCashCollateral. The result is then either compressed directly, exported as XML and
 * zipped, or printed through dosCollateralRegister.Ledger and zipped. The angle-selection value
 * picks the mapper: 2 selects FillDemat, which reads scrip, quantity, haircut and rate columns,
 * and any other value selects FillCash, which reads instrument, bank and estimated-value columns.
 * Both mappers share the client, hierarchy and collateral columns. The user object held by the
 * instance is handed to every data-access object and printer call, so it must be set before either
 * report method runs.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Web.Configuration;

namespace BLL
{
    /// <summary>
    /// Instance methods need currUserobj for data access and print headers. The two mappers and
    /// GetOutputFileName are static and depend only on their arguments.
    /// </summary>
    public class bllCashCollateral : BllDisposable
    {
        /// <summary>
        /// Stores the caller's user object. No copy is made, so later changes to that object are
        /// seen by every report call.
        /// </summary>
        public bllCashCollateral(modUser vCurrUserObj)
        {
            currUserobj = vCurrUserObj;
        }

        /// <summary>
        /// Hidden from the debugger's variable view, so the public currUserobj property is the only
        /// entry shown when inspecting an instance.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private modUser _currUserobj;

        /// <summary>
        /// Plain pass-through to _currUserobj with no checks. Assigning a new value changes the
        /// user for all later report calls on this instance.
        /// </summary>
        public modUser currUserobj
        {
            get
            {
                return _currUserobj;
            }

            set
            {
                _currUserobj = value;
            }
        }

        /// <summary>
        /// Fetches collateral rows for the given filters, maps them with FillDemat when
        /// tdAngleSelection is 2 and with FillCash otherwise, and returns the compressed list. The
        /// DAL object is disposed on every path, whether the call returns or throws.
        /// </summary>
        public clsZipFile GetCashEquivalents(int tdAngleSelection, string tcCollateralstatus, int EntireDates, DateTime tdStartdate, DateTime tdEnddate)
        {
            DAL.dalCashCollaterals ldalCashCollaterals = new DAL.dalCashCollaterals(currUserobj);

            try
            {
                var zipFiles = new clsZipFile();
                // All five filter arguments go straight to the DAL unchanged. Date handling and
                // the meaning of EntireDates are decided there.
                DataTable dt = ldalCashCollaterals.GetCashCollaterals(tdAngleSelection, tcCollateralstatus, EntireDates, tdStartdate, tdEnddate);
                // Only the exact value 2 takes the FillDemat path. For example, 0, 1 or 3 all
                // produce the cash layout.
                if (tdAngleSelection == 2)
                {
                    zipFiles = Compressor.Execute(FillDemat(dt), true, false, string.Empty);
                }
                else
                    zipFiles = Compressor.Execute(FillCash(dt), true, false, string.Empty);
                // The table is released once the list is built. The mapped objects hold their own
                // copies of the values, so compression does not need the table.
                DisposeDataTable(ref dt);
                return zipFiles;
            }
            catch (Exception)
            {
                // Rethrowing with a bare throw keeps the original stack trace, and the finally
                // block below still disposes the DAL object.
                throw;
            }
            finally
            {
                // Runs after both a normal return and an exception. Setting the local to null
                // afterwards stops any further use of the disposed object in this method.
                ldalCashCollaterals.Dispose();
                ldalCashCollaterals = null;
            }
        }

        /// <summary>
        /// Maps each DataRow to a GetCashCollateral for the cash layout. Column names come from
        /// Reports.StringTable by key. Core columns are read unconditionally, while hierarchy
        /// columns are read only when the table contains them. An empty table yields an empty list.
        /// </summary>
        public static List<GetCashCollateral> FillCash(DataTable vDataTable)
        {
            // The list stays null only if mapping throws. In that case the exception propagates
            // and this null value is never returned.
            List<GetCashCollateral> _FillCashEquivalentsList = null;
            try
            {
                // The DataRow string indexer throws ArgumentException when a column is missing.
                // Every unconditional field here, such as client code, dates and values, therefore
                // requires its column in the result set. The conditional fields below check
                // vDataTable.Columns.Contains first. The first group falls back to a StringTable
                // default both when the column is absent and when bllBase.String returns null. The
                // manager and head fields fall back to an empty string only when the column is
                // absent, and otherwise keep whatever bllBase.String returns.
                _FillCashEquivalentsList = vDataTable.Rows.Cast<DataRow>()
                           .Select(dataRow => new Model.GetCashCollateral
                           {
                               CClientCode = bllBase.String(dataRow[Reports.StringTable.Get(775565)], true),
                               CClientName = bllBase.String(dataRow[Reports.StringTable.Get(1207124)], true),
                               CFamilyName = bllBase.String(dataRow[Reports.StringTable.Get(1207147)], true),
                               CBranchCode = bllBase.String(dataRow[Reports.StringTable.Get(1207170)], true),
                               CTermCode = bllBase.String(dataRow[Reports.StringTable.Get(1207193)], true),
                               CDealerCode = bllBase.String(dataRow[Reports.StringTable.Get(1207212)], true),
                               CTeamLeader = bllBase.String(dataRow[Reports.StringTable.Get(1207235)], true),
                               CIntroducer = bllBase.String(dataRow[Reports.StringTable.Get(1207258)], true),
                               CRelationship = bllBase.String(dataRow[Reports.StringTable.Get(1207289)], true),
                               CSubFamily = bllBase.String(dataRow[Reports.StringTable.Get(1207324)], true),
                               DColRecDate = bllBase.DateTime(dataRow[Reports.StringTable.Get(1207345)]),
                               CExchCode = bllBase.String(dataRow[Reports.StringTable.Get(1118335)], true),
                               CBookType = bllBase.String(dataRow[Reports.StringTable.Get(1207368)], true),
                               CInstrumentType = bllBase.String(dataRow[Reports.StringTable.Get(1207387)], true),
                               CInstName = bllBase.String(dataRow[Reports.StringTable.Get(1207418)], true),
                               DInstDate = bllBase.DateTime(dataRow[Reports.StringTable.Get(1207441)]),
                               NCollValue = bllBase.Double(dataRow[Reports.StringTable.Get(1207460)]),
                               DExpiryDate = bllBase.DateTime(dataRow[Reports.StringTable.Get(1207481)]),
                               CIssueBank = bllBase.String(dataRow[Reports.StringTable.Get(1207504)], true),
                               NEstValue = bllBase.Double(dataRow[Reports.StringTable.Get(1207525)]),
                               Cregioncode = vDataTable.Columns.Contains(Reports.StringTable.Get(716597)) ? bllBase.String(dataRow[Reports.StringTable.Get(716597)], true) ?? Reports.StringTable.Get(8730) : Reports.StringTable.Get(8730),
                               Czonalcode = vDataTable.Columns.Contains(Reports.StringTable.Get(717161)) ? bllBase.String(dataRow[Reports.StringTable.Get(717161)], true) ?? Reports.StringTable.Get(8730) : Reports.StringTable.Get(8730),
                               Cregionname = vDataTable.Columns.Contains(Reports.StringTable.Get(716620)) ? bllBase.String(dataRow[Reports.StringTable.Get(716620)], true) ?? Reports.StringTable.Get(8730) : Reports.StringTable.Get(8730),
                               Czonalname = vDataTable.Columns.Contains(Reports.StringTable.Get(717213)) ? bllBase.String(dataRow[Reports.StringTable.Get(717213)], true) ?? Reports.StringTable.Get(8730) : Reports.StringTable.Get(8730),
                               Cbranchname = vDataTable.Columns.Contains(Reports.StringTable.Get(306172)) ? bllBase.String(dataRow[Reports.StringTable.Get(306172)], true) ?? Reports.StringTable.Get(8730) : Reports.StringTable.Get(8730),
                               Cfamilyname = vDataTable.Columns.Contains(Reports.StringTable.Get(719050)) ? bllBase.String(dataRow[Reports.StringTable.Get(719050)], true) ?? Reports.StringTable.Get(8730) : Reports.StringTable.Get(8730),
                               Csubfamilyname = vDataTable.Columns.Contains(Reports.StringTable.Get(718982)) ? bllBase.String(dataRow[Reports.StringTable.Get(718982)], true) ?? Reports.StringTable.Get(8730) : Reports.StringTable.Get(8730),
                               Cteamleadername = vDataTable.Columns.Contains(Reports.StringTable.Get(716674)) ? bllBase.String(dataRow[Reports.StringTable.Get(716674)], true) ?? Reports.StringTable.Get(8730) : Reports.StringTable.Get(8730),
                               Cintroducername = vDataTable.Columns.Contains(Reports.StringTable.Get(716705)) ? bllBase.String(dataRow[Reports.StringTable.Get(716705)], true) ?? Reports.StringTable.Get(8730) : Reports.StringTable.Get(8730),
                               Crelationshipname = vDataTable.Columns.Contains(Reports.StringTable.Get(1034386)) ? bllBase.String(dataRow[Reports.StringTable.Get(1034386)], true) ?? Reports.StringTable.Get(8730) : Reports.StringTable.Get(8730),
                               Cdealername = vDataTable.Columns.Contains(Reports.StringTable.Get(608399)) ? bllBase.String(dataRow[Reports.StringTable.Get(608399)], true) ?? Reports.StringTable.Get(8730) : Reports.StringTable.Get(8730),
                               Cnationalheadcode = vDataTable.Columns.Contains(Reports.StringTable.Get(1034421)) ? bllBase.String(dataRow[Reports.StringTable.Get(1034421)], true) : "",
                               Cnationalheadname = vDataTable.Columns.Contains(Reports.StringTable.Get(1034456)) ? bllBase.String(dataRow[Reports.StringTable.Get(1034456)], true) : "",
                               Cregionalheadcode = vDataTable.Columns.Contains(Reports.StringTable.Get(1034491)) ? bllBase.String(dataRow[Reports.StringTable.Get(1034491)], true) : "",
                               Cregionalheadname = vDataTable.Columns.Contains(Reports.StringTable.Get(1034526)) ? bllBase.String(dataRow[Reports.StringTable.Get(1034526)], true) : "",
                               Cregionalmanagercode = vDataTable.Columns.Contains(Reports.StringTable.Get(1034561)) ? bllBase.String(dataRow[Reports.StringTable.Get(1034561)], true) : "",
                               Cregionalmanagername = vDataTable.Columns.Contains(Reports.StringTable.Get(1034602)) ? bllBase.String(dataRow[Reports.StringTable.Get(1034602)], true) : "",
                               Careamanagercode = vDataTable.Columns.Contains(Reports.StringTable.Get(1034643)) ? bllBase.String(dataRow[Reports.StringTable.Get(1034643)], true) : "",
                               Careamanagername = vDataTable.Columns.Contains(Reports.StringTable.Get(1034676)) ? bllBase.String(dataRow[Reports.StringTable.Get(1034676)], true) : "",
                               Cbranchmanagercode = vDataTable.Columns.Contains(Reports.StringTable.Get(1034709)) ? bllBase.String(dataRow[Reports.StringTable.Get(1034709)], true) : "",
                               Cbranchmanagername = vDataTable.Columns.Contains(Reports.StringTable.Get(1034746)) ? bllBase.String(dataRow[Reports.StringTable.Get(1034746)], true) : "",
                               Cclusterheadcode = vDataTable.Columns.Contains(Reports.StringTable.Get(1034783)) ? bllBase.String(dataRow[Reports.StringTable.Get(1034783)], true) : "",
                               Cclusterheadname = vDataTable.Columns.Contains(Reports.StringTable.Get(1034816)) ? bllBase.String(dataRow[Reports.StringTable.Get(1034816)], true) : "",
                               Cteammanagercode = vDataTable.Columns.Contains(Reports.StringTable.Get(1034849)) ? bllBase.String(dataRow[Reports.StringTable.Get(1034849)], true) : "",
                               Cteammanagername = vDataTable.Columns.Contains(Reports.StringTable.Get(1034882)) ? bllBase.String(dataRow[Reports.StringTable.Get(1034882)], true) : "",
                               Ccollateral = bllBase.String(dataRow[Reports.StringTable.Get(1175633)], true)
                           })
                           .ToList();
            }
            finally
            {
            }
            // ToList has already run, so the caller gets a fully built list with no deferred reads
            // against the DataTable.
            return _FillCashEquivalentsList;
        }

        /// <summary>
        /// Same mapping rules as FillCash: the first ten client fields, the hierarchy block and
        /// Ccollateral are read identically. The middle block reads scrip code and name, quantity
        /// as Int32, haircut, market rate and total collateral value. The instrument, issue-bank
        /// and estimated-value fields are left at their defaults.
        /// </summary>
        public static List<GetCashCollateral> FillDemat(DataTable vDataTable)
        {
            List<GetCashCollateral> _FillCashEquivalentsList = null;
            try
            {
                _FillCashEquivalentsList = vDataTable.Rows.Cast<DataRow>()
                           .Select(dataRow => new Model.GetCashCollateral
                           {
                               CClientCode = bllBase.String(dataRow[Reports.StringTable.Get(775565)], true),
                               CClientName = bllBase.String(dataRow[Reports.StringTable.Get(1207124)], true),
                               CFamilyName = bllBase.String(dataRow[Reports.StringTable.Get(1207147)], true),
                               CBranchCode = bllBase.String(dataRow[Reports.StringTable.Get(1207170)], true),
                               CTermCode = bllBase.String(dataRow[Reports.StringTable.Get(1207193)], true),
                               CDealerCode = bllBase.String(dataRow[Reports.StringTable.Get(1207212)], true),
                               CTeamLeader = bllBase.String(dataRow[Reports.StringTable.Get(1207235)], true),
                               CIntroducer = bllBase.String(dataRow[Reports.StringTable.Get(1207258)], true),
                               CRelationship = bllBase.String(dataRow[Reports.StringTable.Get(1207289)], true),
                               CSubFamily = bllBase.String(dataRow[Reports.StringTable.Get(1207324)], true),
                               DColRecDate = bllBase.DateTime(dataRow[Reports.StringTable.Get(1207345)]),
                               CExchCode = bllBase.String(dataRow[Reports.StringTable.Get(1118335)], true),
                               CBookType = bllBase.String(dataRow[Reports.StringTable.Get(1207368)], true),
                               CSCRIPCODE = bllBase.String(dataRow[Reports.StringTable.Get(204161)], true),
                               CSCRIPNAME = bllBase.String(dataRow[Reports.StringTable.Get(204140)], true),
                               NQUANTITY = bllBase.Int32(dataRow[Reports.StringTable.Get(10432)]),
                               NHAIRCUT = bllBase.Double(dataRow[Reports.StringTable.Get(914484)]),
                               NMKTRATE = bllBase.Double(dataRow[Reports.StringTable.Get(1207544)]),
                               NTOTCOLLVAL = bllBase.Double(dataRow[Reports.StringTable.Get(965641)]),
                               DExpiryDate = bllBase.DateTime(dataRow[Reports.StringTable.Get(1207481)]),
                               Cregioncode = vDataTable.Columns.Contains(Reports.StringTable.Get(716597)) ? bllBase.String(dataRow[Reports.StringTable.Get(716597)], true) ?? Reports.StringTable.Get(8730) : Reports.StringTable.Get(8730),
                               Czonalcode = vDataTable.Columns.Contains(Reports.StringTable.Get(717161)) ? bllBase.String(dataRow[Reports.StringTable.Get(717161)], true) ?? Reports.StringTable.Get(8730) : Reports.StringTable.Get(8730),
                               Cregionname = vDataTable.Columns.Contains(Reports.StringTable.Get(716620)) ? bllBase.String(dataRow[Reports.StringTable.Get(716620)], true) ?? Reports.StringTable.Get(8730) : Reports.StringTable.Get(8730),
                               Czonalname = vDataTable.Columns.Contains(Reports.StringTable.Get(717213)) ? bllBase.String(dataRow[Reports.StringTable.Get(717213)], true) ?? Reports.StringTable.Get(8730) : Reports.StringTable.Get(8730),
                               Cbranchname = vDataTable.Columns.Contains(Reports.StringTable.Get(306172)) ? bllBase.String(dataRow[Reports.StringTable.Get(306172)], true) ?? Reports.StringTable.Get(8730) : Reports.StringTable.Get(8730),
                               Cfamilyname = vDataTable.Columns.Contains(Reports.StringTable.Get(719050)) ? bllBase.String(dataRow[Reports.StringTable.Get(719050)], true) ?? Reports.StringTable.Get(8730) : Reports.StringTable.Get(8730),
                               Csubfamilyname = vDataTable.Columns.Contains(Reports.StringTable.Get(718982)) ? bllBase.String(dataRow[Reports.StringTable.Get(718982)], true) ?? Reports.StringTable.Get(8730) : Reports.StringTable.Get(8730),
                               Cteamleadername = vDataTable.Columns.Contains(Reports.StringTable.Get(716674)) ? bllBase.String(dataRow[Reports.StringTable.Get(716674)], true) ?? Reports.StringTable.Get(8730) : Reports.StringTable.Get(8730),
                               Cintroducername = vDataTable.Columns.Contains(Reports.StringTable.Get(716705)) ? bllBase.String(dataRow[Reports.StringTable.Get(716705)], true) ?? Reports.StringTable.Get(8730) : Reports.StringTable.Get(8730),
                               Crelationshipname = vDataTable.Columns.Contains(Reports.StringTable.Get(1034386)) ? bllBase.String(dataRow[Reports.StringTable.Get(1034386)], true) ?? Reports.StringTable.Get(8730) : Reports.StringTable.Get(8730),
                               Cdealername = vDataTable.Columns.Contains(Reports.StringTable.Get(608399)) ? bllBase.String(dataRow[Reports.StringTable.Get(608399)], true) ?? Reports.StringTable.Get(8730) : Reports.StringTable.Get(8730),
                               Cnationalheadcode = vDataTable.Columns.Contains(Reports.StringTable.Get(1034421)) ? bllBase.String(dataRow[Reports.StringTable.Get(1034421)], true) : "",
                               Cnationalheadname = vDataTable.Columns.Contains(Reports.StringTable.Get(1034456)) ? bllBase.String(dataRow[Reports.StringTable.Get(1034456)], true) : "",
                               Cregionalheadcode = vDataTable.Columns.Contains(Reports.StringTable.Get(1034491)) ? bllBase.String(dataRow[Reports.StringTable.Get(1034491)], true) : "",
                               Cregionalheadname = vDataTable.Columns.Contains(Reports.StringTable.Get(1034526)) ? bllBase.String(dataRow[Reports.StringTable.Get(1034526)], true) : "",
                               Cregionalmanagercode = vDataTable.Columns.Contains(Reports.StringTable.Get(1034561)) ? bllBase.String(dataRow[Reports.StringTable.Get(1034561)], true) : "",
                               Cregionalmanagername = vDataTable.Columns.Contains(Reports.StringTable.Get(1034602)) ? bllBase.String(dataRow[Reports.StringTable.Get(1034602)], true) : "",
                               Careamanagercode = vDataTable.Columns.Contains(Reports.StringTable.Get(1034643)) ? bllBase.String(dataRow[Reports.StringTable.Get(1034643)], true) : "",
                               Careamanagername = vDataTable.Columns.Contains(Reports.StringTable.Get(1034676)) ? bllBase.String(dataRow[Reports.StringTable.Get(1034676)], true) : "",
                               Cbranchmanagercode = vDataTable.Columns.Contains(Reports.StringTable.Get(1034709)) ? bllBase.String(dataRow[Reports.StringTable.Get(1034709)], true) : "",
                               Cbranchmanagername = vDataTable.Columns.Contains(Reports.StringTable.Get(1034746)) ? bllBase.String(dataRow[Reports.StringTable.Get(1034746)], true) : "",
                               Cclusterheadcode = vDataTable.Columns.Contains(Reports.StringTable.Get(1034783)) ? bllBase.String(dataRow[Reports.StringTable.Get(1034783)], true) : "",
                               Cclusterheadname = vDataTable.Columns.Contains(Reports.StringTable.Get(1034816)) ? bllBase.String(dataRow[Reports.StringTable.Get(1034816)], true) : "",
                               Cteammanagercode = vDataTable.Columns.Contains(Reports.StringTable.Get(1034849)) ? bllBase.String(dataRow[Reports.StringTable.Get(1034849)], true) : "",
                               Cteammanagername = vDataTable.Columns.Contains(Reports.StringTable.Get(1034882)) ? bllBase.String(dataRow[Reports.StringTable.Get(1034882)], true) : "",
                               Ccollateral = bllBase.String(dataRow[Reports.StringTable.Get(1175633)], true)
                           })
                           .ToList();
            }
            finally
            {
            }
            // As in FillCash, the list is materialised before it is returned and is empty when the
            // table has no rows.
            return _FillCashEquivalentsList;
        }

        /// <summary>
        /// Static, so a single value is shared by every instance of this class and every request in
        /// the process.
        /// </summary>
        public static DataSet DataPreview;

        /// <summary>
        /// Produces either a zipped XML export or a zipped printed register, depending on
        /// _Param.tcAction. Both paths first fetch rows and map them with the same angle rule as
        /// GetCashEquivalents.
        /// </summary>
        public clsZipFile getCollateralRegisterPrint(ModBreakupParamSC _Param)
        {
            DAL.dalCashCollaterals _dalCashCollaterals = new DAL.dalCashCollaterals(currUserobj);
            // Arguments are passed by position into the DAL's (angle, status, EntireDates, start,
            // end) order. tnAutoAllocateqty fills the EntireDates slot, tdDoExecutiondt is the
            // start date and tdPayoutdate is the end date.
            DataTable dt = _dalCashCollaterals.GetCashCollaterals(
                                                    _Param.tnAngleselection,
                                                    _Param.StatusSelection,
                                                    _Param.tnAutoAllocateqty,
                                                    _Param.tdDoExecutiondt,
                                                    _Param.tdPayoutdate);
            // The DAL object is released right after the fetch because only dt is used from here
            // on.
            _dalCashCollaterals.Dispose();
            _dalCashCollaterals = null;

            // The mapping runs before tcAction is checked, so the list exists for both branches.
            // The XML branch uses dt rather than this list.
            var _FillList = new List<GetCashCollateral>();
            if (_Param.tnAngleselection == 2)
                _FillList = FillDemat(dt);
            else
                _FillList = FillCash(dt);

            // An exact, case-sensitive string comparison against a StringTable entry. Any other
            // action value, including null, goes to the print branch.
            if (_Param.tcAction == Reports.StringTable.Get(208088))
            {
                // An empty result stops the export with an exception whose message comes from
                // StringTable, so no empty XML file is written.
                if (dt != null && dt.Rows.Count == 0)
                    throw new Exception(Reports.StringTable.Get(420427));

                string lcFileName = "";
                // A new GUID for each call gives every export its own file name, so two
                // simultaneous requests do not overwrite each other's file.
                lcFileName = Guid.NewGuid().ToString();

                // DefaultView.ToTable copies the rows visible through the table's default view
                // into a new table, and that copy is what gets written.
                XmlFileWriter.DataTableToXml(dt.DefaultView.ToTable(), lcFileName, true);
                // Disposal happens after the XML is written. The export reads from the table, so
                // reversing this order would make it read a disposed table.
                DisposeDataTable(ref dt);

                // The zip helper is given the same GUID name that the XML writer received, which
                // links the written file to the archive.
                var zipFile = ServerZip.fnZipData(lcFileName);

                return zipFile;
            }
            else
            {
                // Print path: a Ledger printer is configured field by field and then asked to
                // write the mapped list to a file.
                var lngCollateralRegisterPrint = new dosCollateralRegister.Ledger();

                // The action string doubles as the report selector, so the value that failed the
                // XML check above decides which register layout is printed.
                lngCollateralRegisterPrint.tcReportselect = _Param.tcAction;
                lngCollateralRegisterPrint.tnTotcopies = _Param.tnNoOfCopies;
                // Fixed at 0 for every call from this method.
                lngCollateralRegisterPrint.tnEntireexchange = 0;
                // The base path comes from GetOutputFileName and a StringTable suffix is appended.
                // For example, a base of D:\out\reg plus that suffix becomes the printer's target
                // file.
                lngCollateralRegisterPrint.tcOutputfile = GetOutputFileName(_Param.tcXmlFile) + Reports.StringTable.Get(8733);

                // Headers use the company name and financial year from currUserobj, so a null user
                // object fails here or earlier. Status and option type are passed through from
                // _Param unchanged.
                lngCollateralRegisterPrint.PrintBody(_FillList, currUserobj.CompanyName, currUserobj.FinancialYear, _Param.StatusSelection, _Param.tcOptiontyp);
                // Zips the same path that PrintBody was told to write, so the printer must have
                // created tcOutputfile before this call.
                return ServerZip.fnZipData(lngCollateralRegisterPrint.tcOutputfile);
            }
        }

        /// <summary>
        /// Returns bllBase.getFileName() when tcXmlFile is blank or has no file-name part.
        /// Otherwise it keeps only the file name from tcXmlFile and places it in the default file's
        /// directory. For example, with C:\in\report.xml and a default of D:\out\abc, the result is
        /// D:\out\report.xml. With C:\in\ as input, Path.GetFileName returns an empty string and
        /// the default D:\out\abc is used.
        /// </summary>
        private static string GetOutputFileName(string tcXmlFile)
        {
            string lcDefault = bllBase.getFileName();
            // Path.GetFileName drops every directory part of tcXmlFile, so only the directory of
            // the default file decides where the output is written.
            string lcName = string.IsNullOrWhiteSpace(tcXmlFile) ? null : Path.GetFileName(tcXmlFile);
            if (string.IsNullOrWhiteSpace(lcName))
                return lcDefault;
            // GetDirectoryName returns null for a root path, and ?? turns that into an empty
            // string. Combine then returns the bare file name, which is resolved against the
            // process's current directory.
            return Path.Combine(Path.GetDirectoryName(lcDefault) ?? string.Empty, lcName);
        }
    }
}
