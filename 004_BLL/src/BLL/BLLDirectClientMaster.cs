/*
 * Builds the business-layer answers for the direct client master screen and its report, and every
 * answer is scoped to the current user. Query text is assembled from string-table fragments plus
 * escaped user input and run through dalLDClassLibrary. The resulting rows are projected into
 * lists of screen classes. Each list is then serialized with Compressor.ExeByte, wrapped by
 * AddCollection and packed by Execute into a clsZipFile for the caller. The report method also
 * records an option-history entry and then writes either an XML file or a printed ledger file,
 * which ServerZip packs. Saving goes through dalDirectClientMaster, and any error text it reports
 * is raised as an exception.
 */
using DAL;
using Model;
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Text;
namespace BLL
{
    public class bllDirectClientMaster : BllDisposable
    {
        /// <summary>
        /// Hidden from debugger variable windows. It holds the user passed to the constructor, and
        /// every DAL object this class creates receives it.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private modUser currUserObj;
        public bllDirectClientMaster(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        private modUser CurrUserObj
        {
            get => currUserObj;
            set => currUserObj = value;
        }
        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal: "O'Neil"
        /// becomes "O''Neil". A null value becomes an empty string, so the concatenation that
        /// follows never fails on null.
        /// </summary>
        private static string SqlText(string value) => (value ?? string.Empty).Replace("'", "''");
        /// <summary>
        /// The DAL supplies the query text, LD_DataTable runs it, and the rows are mapped.
        /// RoleButton is filled from a role check against three string-table entries before the
        /// list is compressed. Callers get the permissions and the data from one call.
        /// </summary>
        public clsZipFile GetDirectClientMasterDetails(out string[] RoleButton)
        {
            dalDirectClientMaster dalDirectClientMaster = new dalDirectClientMaster(CurrUserObj);
            string directClientMaster = dalDirectClientMaster.getDirectClientMaster();
            var dataTable = new dalLDClassLibrary(CurrUserObj).LD_DataTable(directClientMaster, true);
            var tableSC = ListcreateDirectClientMaster(dataTable);
            RoleButton = null;
            RoleButton = new dalLDClassLibrary(CurrUserObj).RolesCheck(Reports.StringTable.GetString(652354),
                Reports.StringTable.GetString(652385),
                Reports.StringTable.GetString(652418));
            List<ListContainer> X = new List<ListContainer>();
            X = Compressor.AddCollection(new Byte[][] { Compressor.ExeByte<List<DirectClientMasterSC>>(tableSC, "") });
            return Compressor.Execute<List<ListContainer>>(X, true, false, "");
        }
        /// <summary>
        /// The query is the string-table fragments concatenated in a fixed order. The firm number
        /// and the escaped DPMainString are placed between them, so reordering the fragments breaks
        /// the statement.
        /// </summary>
        public clsZipFile GetDiectDPmaster(string DPMainString)
        {
            DataTable dataTable = new DataTable();
            string x = string.Empty;
            x += Reports.StringTable.GetString(652449);
            x = x + Reports.StringTable.GetString(652691) + CurrUserObj.FirmNumber + Reports.StringTable.GetString(172183) + SqlText(DPMainString) + Reports.StringTable.GetString(8730);
            x += Reports.StringTable.GetString(652816);
            dataTable = new dalLDClassLibrary(CurrUserObj).LD_DataTable(x, true);
            List<DpMasterSC> tableSC = ListcreateDpMaster(dataTable);
            List<ListContainer> X = new List<ListContainer>();
            X = Compressor.AddCollection(new Byte[][] { Compressor.ExeByte<List<DpMasterSC>>(tableSC, "") });
            return Compressor.Execute<List<ListContainer>>(X, true, false, "");
        }
        /// <summary>
        /// Requests client list type 1 with no group, condition, branch or branch code.
        /// ClientMainString is the search text, and the broker code comes from the string table.
        /// </summary>
        public clsZipFile GetMainClient(string ClientMainString)
        {
            int p_Type = 1; // Main Client
            int x_Clintgroup = 0;
            string x_WhereCondition = string.Empty;
            string x_Branch = string.Empty;
            string x_Brcode = string.Empty;
            string x_BrokCode = Reports.StringTable.GetString(10962);
            DataTable dataTable = new DataTable();
            dataTable = new dalLDClassLibrary(CurrUserObj).getClientlisttable(p_Type, x_Clintgroup, x_WhereCondition, x_Branch, ClientMainString, x_Brcode, x_BrokCode, "");
            List<getClientlisttable> tableSC = bllCommon.FillgetClientListTableSC(dataTable);
            List<ListContainer> X = new List<ListContainer>();
            X = Compressor.AddCollection(new Byte[][] { Compressor.ExeByte<List<getClientlisttable>>(tableSC, "") });
            return Compressor.Execute<List<ListContainer>>(X, true, false, "");
        }
        /// <summary>
        /// Identical to GetMainClient except that p_Type is 38, so the two lists share the fill and
        /// compression path and differ only in the list type requested.
        /// </summary>
        public clsZipFile GetInstitutionalClient(string ClientMainString)
        {
            int p_Type = 38; // Institutional Client
            int x_Clintgroup = 0;
            string x_WhereCondition = string.Empty;
            string x_Branch = string.Empty;
            string x_Brcode = string.Empty;
            string x_BrokCode = Reports.StringTable.GetString(10962);
            DataTable dataTable = new DataTable();
            dataTable = new dalLDClassLibrary(CurrUserObj).getClientlisttable(p_Type, x_Clintgroup, x_WhereCondition, x_Branch, ClientMainString, x_Brcode, x_BrokCode, "");
            List<getClientlisttable> tableSC = bllCommon.FillgetClientListTableSC(dataTable);
            List<ListContainer> X = new List<ListContainer>();
            X = Compressor.AddCollection(new Byte[][] { Compressor.ExeByte<List<getClientlisttable>>(tableSC, "") });
            return Compressor.Execute<List<ListContainer>>(X, true, false, "");
        }
        /// <summary>
        /// Maps each row to a DpMasterSC by reading three columns whose names come from the string
        /// table. A column missing from the result makes the DataRow indexer throw
        /// ArgumentException. An empty table gives an empty list, never null.
        /// </summary>
        private List<DpMasterSC> ListcreateDpMaster(DataTable dataTable)
        {
            List<DpMasterSC> dpMasterSCClNList = null;
            try
            {
                dpMasterSCClNList = dataTable.Rows
                    .Cast<DataRow>()
                    .Select(p => new DpMasterSC
                    {
                        DpCode = bllBase.String(p[Reports.StringTable.GetString(132611)], true),
                        DepositoryName = bllBase.String(p[Reports.StringTable.GetString(107743)], true),
                        Depository = bllBase.String(p[Reports.StringTable.GetString(1151746)], true)
                    }).ToList();
            }
            finally
            {

            }
            return dpMasterSCClNList;
        }
        /// <summary>
        /// Projects each row into a DirectClientMasterSC, taking eight columns named by
        /// string-table entries and passing each through bllBase.String. Column names must match
        /// the DAL query's result. No rows gives an empty list.
        /// </summary>
        private List<DirectClientMasterSC> ListcreateDirectClientMaster(DataTable dataTable)
        {
            List<DirectClientMasterSC> list = null;
            try
            {
                list = dataTable.Rows
                    .Cast<DataRow>()
                    .Select(p => new DirectClientMasterSC
                    {
                        DIRECTCLINTCODE = bllBase.String(p[Reports.StringTable.GetString(1263356)], true),
                        DIRECTCLINTNAME = bllBase.String(p[Reports.StringTable.GetString(1263387)], true),
                        DIRECTCLINTSUBCODE = bllBase.String(p[Reports.StringTable.GetString(1263418)], true),
                        MAINCLINTNAME = bllBase.String(p[Reports.StringTable.GetString(1263455)], true),
                        DIRECTCLINTDPCODE = bllBase.String(p[Reports.StringTable.GetString(1263482)], true),
                        DIRECTCLINTDPID = bllBase.String(p[Reports.StringTable.GetString(1263517)], true),
                        CDEPOSITORYNAME = bllBase.String(p[Reports.StringTable.GetString(908493)], true),
                        BRCODE = bllBase.String(p[Reports.StringTable.GetString(198031)], true),
                    }).ToList();
            }
            finally
            {
            }
            return list;
        }
        public clsZipFile GetDosDirectClientMaster(string tcfilename, string ctxtAlphaSelFrom, string ctxtAlphaSelTo, string ctxtCompNamFrom,
            string ctxtCompNamTo, string UDSstr, int tncopies, int tnFileType, int redAlpha, int redRange, int redUds, int chkEntAcc,
           int chkAlphaSel, string tcFirmname, out string p_OutputType)
        {
            // The option-history entry is written before the report query runs, so it is recorded
            // even when no rows are found or a later step throws.
            try
            {
                // OPTHISTORY
                
                string getProgramCode = Reports.StringTable.GetString(652893);
                string getMenucaption = Reports.StringTable.GetString(107117);
                int GetMenuid = 54;
                new dalLDClassLibrary(CurrUserObj).OptionHistory(getMenucaption, getProgramCode, GetMenuid, Reports.StringTable.GetString(11423), "", "", 0, true, 1);
             
                // REPORT
                DataTable dataTable = new DataTable();
               
                // Three common fragments start the query. At most one branch below then appends
                // its filter and tail, because the flag tests exclude each other: chkEntAcc 1, or
                // chkAlphaSel 0, or chkAlphaSel 1 split by redRange 1 or 0.
                string x = "";
                x = x + Reports.StringTable.GetString(653000);
                x += Reports.StringTable.GetString(653208);
                x += Reports.StringTable.GetString(653293);
                // redAlpha picks between two families of closing fragments for the same four
                // filters. A redAlpha other than 0 or 1 runs no query.
                if (redAlpha == 1)
                {
                   
                    // With chkEntAcc set to 1, only the firm number filters the query and the
                    // selection text boxes are ignored.
                    if (chkEntAcc == 1)
                    {
                        x = x + Reports.StringTable.GetString(653370) + CurrUserObj.FirmNumber + Reports.StringTable.GetString(62398);
                        x += Reports.StringTable.GetString(653435);
                        dataTable = new dalLDClassLibrary(CurrUserObj).LD_DataTable(x, true);
                    }
                    // The from/to text range applies only when both bounds are non-empty. If
                    // either is blank, no branch matches and dataTable stays empty.
                    if (chkEntAcc == 0 && chkAlphaSel == 0 && !string.IsNullOrEmpty(ctxtAlphaSelFrom) && !string.IsNullOrEmpty(ctxtAlphaSelTo))
                    {
                        x = x + Reports.StringTable.GetString(653370) + CurrUserObj.FirmNumber + Reports.StringTable.GetString(653625) + SqlText(ctxtAlphaSelFrom) + Reports.StringTable.GetString(653688) + SqlText(ctxtAlphaSelTo) + Reports.StringTable.GetString(653751);
                        x += Reports.StringTable.GetString(653758);
                        dataTable = new dalLDClassLibrary(CurrUserObj).LD_DataTable(x, true);
                    }
                    // The range from ctxtCompNamFrom to ctxtCompNamTo uses a different lead
                    // fragment. It needs redRange 1 and both bounds present.
                    if (chkEntAcc == 0 && chkAlphaSel == 1 && redRange == 1 && !string.IsNullOrEmpty(ctxtCompNamFrom) && !string.IsNullOrEmpty(ctxtCompNamTo))
                    {
                        x = x + Reports.StringTable.GetString(653883) + CurrUserObj.FirmNumber + Reports.StringTable.GetString(653946) + SqlText(ctxtCompNamFrom) + Reports.StringTable.GetString(654025) + SqlText(ctxtCompNamTo) + Reports.StringTable.GetString(653751);
                        x += Reports.StringTable.GetString(653435);
                        dataTable = new dalLDClassLibrary(CurrUserObj).LD_DataTable(x, true);
                    }
                    // UDSstr is spliced in whole after quote doubling. It is used only when
                    // redRange is 0, redUds is 1 and the string is non-empty.
                    if (chkEntAcc == 0 && chkAlphaSel == 1 && redRange == 0 && redUds == 1 && !string.IsNullOrEmpty(UDSstr))
                    {
                        x = x + Reports.StringTable.GetString(653883) + CurrUserObj.FirmNumber + Reports.StringTable.GetString(654100) + SqlText(UDSstr) + Reports.StringTable.GetString(197663);
                        x += Reports.StringTable.GetString(653435);
                        dataTable = new dalLDClassLibrary(CurrUserObj).LD_DataTable(x, true);
                    }
                }
                else if (redAlpha == 0)
                {
                    if (chkEntAcc == 1)
                    {
                        x = x + Reports.StringTable.GetString(653370) + CurrUserObj.FirmNumber + Reports.StringTable.GetString(653751);
                        x += Reports.StringTable.GetString(654167);
                        dataTable = new dalLDClassLibrary(CurrUserObj).LD_DataTable(x, true);
                    }
                    if (chkEntAcc == 0 && chkAlphaSel == 0 && !string.IsNullOrEmpty(ctxtAlphaSelFrom) && !string.IsNullOrEmpty(ctxtAlphaSelTo))
                    {
                        x = x + Reports.StringTable.GetString(653370) + CurrUserObj.FirmNumber + Reports.StringTable.GetString(653625) + SqlText(ctxtAlphaSelFrom) + Reports.StringTable.GetString(653688) + SqlText(ctxtAlphaSelTo) + Reports.StringTable.GetString(653751);
                        x += Reports.StringTable.GetString(654167);
                        dataTable = new dalLDClassLibrary(CurrUserObj).LD_DataTable(x, true);
                    }
                    if (chkEntAcc == 0 && chkAlphaSel == 1 && redRange == 1 && !string.IsNullOrEmpty(ctxtCompNamFrom) && !string.IsNullOrEmpty(ctxtCompNamTo))
                    {
                        x = x + Reports.StringTable.GetString(653883) + CurrUserObj.FirmNumber + Reports.StringTable.GetString(653946) + SqlText(ctxtCompNamFrom) + Reports.StringTable.GetString(654025) + SqlText(ctxtCompNamTo) + Reports.StringTable.GetString(62398);
                        x += Reports.StringTable.GetString(654167);
                        dataTable = new dalLDClassLibrary(CurrUserObj).LD_DataTable(x, true);
                    }
                    if (chkEntAcc == 0 && chkAlphaSel == 1 && redRange == 0 && redUds == 1 && !string.IsNullOrEmpty(UDSstr))
                    {
                        x = x + Reports.StringTable.GetString(653883) + CurrUserObj.FirmNumber + Reports.StringTable.GetString(654100) + SqlText(UDSstr) + Reports.StringTable.GetString(482309);
                        x += Reports.StringTable.GetString(654167);
                        dataTable = new dalLDClassLibrary(CurrUserObj).LD_DataTable(x, true);
                    }
                }
                // tnFileType 2 exports XML. For example, with 5 matching rows the table is written
                // under a new GUID, p_OutputType returns that GUID, and the zip of that file is
                // returned. With 0 rows it falls through and returns null.
                if (tnFileType == 2)
                {
                    if (dataTable.Rows.Count != 0)
                    {
                        string guid = string.Empty;
                        guid = Guid.NewGuid().ToString();
                        XmlFileWriter.DataTableToXml(dataTable, guid, true);
                        p_OutputType = guid;
                        return ServerZip.fnZipData(guid);
                    }
                }
                else
                {
                    // Every other file type prints through dosDirectClientM.Ledger. The output
                    // name is the default entry when tcfilename is "", otherwise tcfilename plus a
                    // suffix. A null tcfilename is not equal to "", so it yields the suffix alone.
                    if (dataTable.Rows.Count != 0)
                    {
                        dosDirectClientM.Ledger p = new dosDirectClientM.Ledger(CurrUserObj);
                        p.tcOutputfile = tcfilename == "" ? Reports.StringTable.GetString(654357) : tcfilename + Reports.StringTable.GetString(8733);
                        // tnFileType 0, 1 and 3 each select a string-table report option. Any
                        // other value leaves tcReportselect empty.
                        p.tcReportselect = tnFileType == 0 ? Reports.StringTable.GetString(191490) : tnFileType == 1 ? Reports.StringTable.GetString(191481) : tnFileType == 3 ? Reports.StringTable.GetString(191466) : "";
                        p.tnTotcopies = tncopies;
                        p.gcFirmname = tcFirmname;
                        p.gcFinancialyear = CurrUserObj.FinancialYear;
                        p.PrintBody(dataTable);
                        p_OutputType = string.Empty;
                        return ServerZip.fnZipData(p.tcOutputfile);
                    }
                }
                // This is reached when no branch ran or the query returned no rows. The caller
                // sees a null zip and an empty output type.
                p_OutputType = string.Empty;
                return null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// The DAL result "Y" counts as success, and HasError is then skipped by short-circuit
        /// evaluation, so an empty string is returned. Any other result is passed to
        /// ErrorHelper.HasError. If that reports an error, its message is thrown. Otherwise
        /// whatever HasError placed in p_Result is returned.
        /// </summary>
        public string ExProcDirectClientMast(DirectClientMParam vGetProcsDirectclientParam, string UserAction)
        {
            var DataObj = new dalDirectClientMaster(CurrUserObj).ExProcDirectClientMast(vGetProcsDirectclientParam, UserAction);
            string p_Result = string.Empty;
            if (DataObj != "Y" && ErrorHelper.HasError(DataObj, out p_Result))
            {
                throw new Exception(p_Result);
            }
            return p_Result;
        }
    }
}
