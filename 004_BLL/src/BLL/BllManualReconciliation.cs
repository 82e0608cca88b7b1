/*
 * Serves a manual bank reconciliation screen. It loads bank accounts, per-bank permission flags,
 * reconciliation rows with opening and closing balances, and month, year and filter lookup lists,
 * and packs each result with Compressor into a clsZipFile. Each call builds a fresh DAL object
 * from the user setting given at construction, so no other state is shared between calls. Saving
 * works the other way: it reads a compressed, serialized list from the download folder, rewrites
 * it there as an XML DataTable under a new GUID name, and passes that new path to the DAL save.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace BLL
{
    public class BllManualReconciliation : BllDisposable
    {
        /// <summary>
        /// Every DAL object built in this class receives this setting, so the constructor's value
        /// decides whose context every query runs in.
        /// </summary>
        private Model.modUser UserSetting = new Model.modUser();


        public BllManualReconciliation(Model.modUser usr)
        {
            UserSetting = usr;
        }

        public clsZipFile getBankDetails()
        {
            System.Data.DataTable ptblAccountDetails = new DAL.dalLDClassLibrary(UserSetting).getClientlisttable(89, 0, "", "Account Name", "Account Code", "", "Account Code", "");
            // The raw table is mapped to list items by the shared helper and then compressed, so
            // the caller never receives the DataTable itself.
            List<Model.getClientlisttable> lstAccountDetails = bllCommon.FillgetClientListTableSC(ptblAccountDetails);
            return Compressor.Execute(lstAccountDetails);
        }
        public clsZipFile getClientSec(string tcBankcode)
        {
            List<tblClSecurity> lstClient = new List<tblClSecurity>();
            // The bank code is placed directly in the SQL text with each single quote doubled, so
            // O'B becomes O''B. A null code turns into an empty string before the comparison.
            System.Data.DataTable pDtable = new DAL.dalLDClassLibrary(UserSetting).getClientSecurity(0, 1, "Manual Reconciliation", 1, string.Empty,true,6, "SELECT ISNULL(CADDCONFIRMATION,0) CADDCONFIRMATION,ISNULL(CEDITCONFIRMATION,0) CEDITCONFIRMATION,ISNULL(CDELETECONFIRMATION,0) CDELETECONFIRMATION,ISNULL(CVIEWCONFIRMATION,0) CVIEWCONFIRMATION FROM tblThirdParty WHERE CCONFIRMATION='" + (tcBankcode ?? string.Empty).Replace("'", "''") + "'");
            // With no security rows the empty list is still compressed and returned, so callers
            // always get a collection, not null.
            if (pDtable != null && pDtable.Rows.Count != 0)
            {
                lstClient = GetClientSecurityList(pDtable);
            }
            return Compressor.Execute(lstClient);

        }
        public clsZipFile GetMannualRecoDetails(MannualBankRecoParam MannualBankParam,string tcBankcode)
        {
            try
            {
                List<tblClSecurity> lstClient = new List<tblClSecurity>();
                // Runs the same permission query as getClientSec, but here the result gates the
                // load instead of being returned.
                System.Data.DataTable pDtable = new DAL.dalLDClassLibrary(UserSetting).getClientSecurity(0, 1, "Manual Reconciliation", 1, string.Empty, true, 6, "SELECT ISNULL(CADDCONFIRMATION,0) CADDCONFIRMATION,ISNULL(CEDITCONFIRMATION,0) CEDITCONFIRMATION,ISNULL(CDELETECONFIRMATION,0) CDELETECONFIRMATION,ISNULL(CVIEWCONFIRMATION,0) CVIEWCONFIRMATION FROM tblThirdParty WHERE CCONFIRMATION='" + (tcBankcode ?? string.Empty).Replace("'", "''") + "'");
                if (pDtable != null && pDtable.Rows.Count > 0)
                {
                    // Viewing is refused when the flag reads "FALSE" in any case, or "0". Any other
                    // value, or no security row at all, lets the load go on.
                    string lcViewFlag = pDtable.Rows[0]["CVIEWCONFIRMATION"].ToString().Trim();
                    if (string.Equals(lcViewFlag, "FALSE", StringComparison.OrdinalIgnoreCase) || lcViewFlag == "0")
                        throw new Exception("You don't have rights to view");
                }
                // The DataSet is read by position: table 0 holds the reconciliation rows, table 1
                // the closing balance and table 2 the opening balance.
                DataSet _ds = new DAL.DALManualReconciliation(UserSetting).GetMannualRecoDetails(MannualBankParam);
                List<MannualBankReco> lstMannualBankDetails = new List<MannualBankReco>();
                List<tblBalance> lstClosingBalance = new List<tblBalance>();
                List<tblBalance> lstOpeningBalance = new List<tblBalance>();
                if (_ds != null && _ds.Tables.Count > 1)
                {
                    if (_ds.Tables[0] != null && _ds.Tables[0].Rows.Count > 0)
                        lstMannualBankDetails = GetBankRecoList(_ds.Tables[0]);

                    // A balance table is skipped when its first cell is blank; a DBNull cell
                    // converts to "" and leaves the list empty.
                    if (_ds.Tables[1] != null && _ds.Tables[1].Rows.Count > 0 && !String.IsNullOrWhiteSpace(_ds.Tables[1].Rows[0][0].ToString()))
                        lstClosingBalance = GetBalanceList(_ds.Tables[1]);
                    if (_ds.Tables[2] != null && _ds.Tables[2].Rows.Count > 0 && !String.IsNullOrWhiteSpace(_ds.Tables[2].Rows[0][0].ToString()))
                        lstOpeningBalance = GetBalanceList(_ds.Tables[2]);
                }
                // The container order is details, opening, closing, which differs from the table
                // order, so callers must unpack in this order.
                List<Model.ListContainer> lstcnt = Compressor.AddCollection(Compressor.ExeByte(lstMannualBankDetails), Compressor.ExeByte(lstOpeningBalance), Compressor.ExeByte(lstClosingBalance));
                return Compressor.Execute(lstcnt);
            }
            catch (Exception ex)
            {
                int LineNumber = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, @":line \d+"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(ex.StackTrace, @":line \d+").Index > 0)
                    {
                        bool _val = Int32.TryParse(ex.StackTrace.Substring(ex.StackTrace.IndexOf(":line ", 0) + 6), out LineNumber);
                    }
                }
                // Entries are appended to one file in the download folder with no separator
                // between them, as the message followed by the line number.
                System.IO.File.AppendAllText(bllBase.getDownloadPath("", false) + "ExceptionBankReco.txt", ex.Message + "Line NO=>" + LineNumber.ToString());
                // Only the message is carried on; callers lose the original exception type and
                // stack trace.
                throw new Exception(ex.Message);
            }

        }
        /// <summary>
        /// Maps the fixed columns in a LINQ pass, then walks the list by index to fill the rest.
        /// ToList keeps row order, so result[index] always pairs with Rows[index].
        /// </summary>
        private List<MannualBankReco> GetBankRecoList(DataTable sourceTable)
        {
            List<MannualBankReco> result = null;
            result =
                        (from DataRow row in sourceTable.Rows
                         select new MannualBankReco()
                         {
                             DTRANSACTIONDATE = bllBase.DateTime(row["DTRANSACTIONDATE"]),
                             CVOUCHERNUMBER = bllBase.String(row["CVOUCHERNUMBER"]),
                             CCHEQUENUMBER = bllBase.String(row["CCHEQUENUMBER"]),
                             NRECEIPTAMOUNT = bllBase.Double(row["NRECEIPTAMOUNT"]),
                             NPAYMENTAMOUNT = bllBase.Double(row["NPAYMENTAMOUNT"]),
                             CDRCR = bllBase.String(row["CDRCR"]),
                             CCONTRAFLAG = bllBase.String(row["CCONTRAFLAG"]),
                             NBANKRECO = bllBase.Double(row["NBANKRECO"]),
                             NOLDBANKRECO = bllBase.Double(row["NOLDBANKRECO"]),
                             CFIRMNUMBER = bllBase.String(row["CFIRMNUMBER"]),
                             CRECPAY = bllBase.String(row["CRECPAY"]),
                             CACCOUNTNAME = bllBase.String(row["CACCOUNTNAME"]),
                             CTERMCODE = bllBase.String(row["CTERMCODE"]),
                             CFAMILY = bllBase.String(row["CFAMILY"]),
                             CSUBCODE = bllBase.String(row["CSUBCODE"]),
                             CBRANCHCODE = bllBase.String(row["CBRANCHCODE"]),
                             CSUBFAMILY = bllBase.String(row["CSUBFAMILY"]),
                             CDEALERCODE = bllBase.String(row["CDEALERCODE"]),
                             CTEAMLEADER = bllBase.String(row["CTEAMLEADER"]),
                             CINTRODUCERCODE = bllBase.String(row["CINTRODUCERCODE"]),
                             CRELATIONSHIPCODE = bllBase.String(row["CRELATIONSHIPCODE"]),
                             CACCOUNTCODE = bllBase.String(row["CACCOUNTCODE"]),
                             CDESC1 = bllBase.String(row["CDESC1"]),
                             NCASHBANKTYPE = bllBase.Double(row["NCASHBANKTYPE"])
                         }).ToList<MannualBankReco>();
            for (int index = 0; index < result.Count; index++)
            {
                DataRow dataRow = sourceTable.Rows[index];
                MannualBankReco value1 = result[index];
                // NENTRYNUMBER is the only optional column and defaults to 0; every other column
                // read here must exist in the table.
                value1.NENTRYNUMBER = sourceTable.Columns.Contains("NENTRYNUMBER") ? bllBase.Double(dataRow["NENTRYNUMBER"]) : 0.0;
                value1.CMAKERCHEQUER = bllBase.String(dataRow["CMAKERCHEQUER"]);
                value1.CENTRYPASSED = bllBase.String(dataRow["CENTRYPASSED"]);
                value1.DREALIZEDDATE = bllBase.DateTime(dataRow["DREALIZEDDATE"]);
                value1.cClientbankcode = bllBase.String(dataRow["cClientbankcode"]);
                value1.cClientbankno = bllBase.String(dataRow["cClientbankno"]);
                value1.cClientbankname = bllBase.String(dataRow["cClientbankname"]);
                // cbankrecotime is read through BLLConverter by column name rather than through
                // bllBase like its neighbours.
                value1.cbankrecotime = BLLConverter.GetString(dataRow, "cbankrecotime");
                // RowData is cleared for every row on each load.
                value1.RowData = "";
                // A row counts as selected when its reconciliation value is nonzero: 0 gives
                // false, and 1 or any other value gives true.
                value1.isSelected = bllBase.Double(dataRow["NBANKRECO"]) != 0;
            }

            return result;
        }
        /// <summary>
        /// The incoming name is resolved under the download folder, decompressed and deserialized.
        /// The "as" cast gives null when the payload is not a list of MannualBankReco.
        /// </summary>
        public string SaveMannualRecoDetails(string tcBankrecoxmlfile, string vBankCode, DateTime vClearenceDate)
        {
            byte[] bytefile = Compressor.ConvertFileToByteArr(GetDownloadFilePath(tcBankrecoxmlfile));
            var decompress = Compressor.getUncompressByteArray(bytefile);
             List<Model.MannualBankReco> lstbankreco = Serialization.Server.Deserialize(decompress) as List<Model.MannualBankReco>;
            DataTable _dt = XmlFileWriter.ListToDataTable<Model.MannualBankReco>(lstbankreco);
            // The table is named "Table" and written with its schema, so the DAL side gets the
            // column names and types with the XML.
            _dt.TableName = "Table";
            // The parameter is reused to hold the path of the new GUID-named file; from here on,
            // the original upload name is no longer referred to.
            tcBankrecoxmlfile = String.Format(@"{0}{1}.xml", bllBase.getDownloadPath("", false), Guid.NewGuid().ToString());
            _dt.WriteXml(tcBankrecoxmlfile, XmlWriteMode.WriteSchema);
            return new DAL.DALManualReconciliation(UserSetting).SaveMannualRecoDetails(tcBankrecoxmlfile, vBankCode,vClearenceDate);
        }
        /// <summary>
        /// Makes sure a client-supplied file name resolves inside the download folder before it is
        /// read.
        /// </summary>
        private static string GetDownloadFilePath(string tcFileName)
        {
            string basePath = bllBase.getDownloadPath("", false);
            // An empty base path falls back to the current directory. A trailing separator is
            // added so that a sibling folder sharing the prefix, such as "Downloads2" against
            // "Downloads", does not pass the StartsWith check.
            string baseFolder = System.IO.Path.GetFullPath(string.IsNullOrEmpty(basePath) ? "." : basePath);
            if (!baseFolder.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                baseFolder += System.IO.Path.DirectorySeparatorChar;
            // GetFullPath collapses ".." segments before the check. For example, "..\\x.xml"
            // resolves to the base folder's parent and is rejected with an ArgumentException.
            string filePath = System.IO.Path.GetFullPath(basePath + tcFileName);
            // The comparison ignores case, so differences in letter case between the two paths do
            // not cause a rejection.
            if (!filePath.StartsWith(baseFolder, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Invalid file name", "tcFileName");
            return filePath;
        }
        /// <summary>
        /// Makes three separate DAL calls and packs their results in the order months, years,
        /// filter criteria; callers must unpack in that order. The year range is passed through
        /// unchanged to the DAL.
        /// </summary>
        public clsZipFile getMonthYearDetails(int tnStartYear , int tnEndYear)
        {
            List<Model.ListContainer> _lstcnt = new List<ListContainer>();

            List<Model.tblYear> lstMonth = null;
            List<Model.tblYear> lstYear = null;
            List<Model.tblYear> lstFillterCriteria = null;

            // The empty table created here is replaced straight away by the first DAL result.
            System.Data.DataTable _dtable = new System.Data.DataTable();
            _dtable = new DAL.DALManualReconciliation(UserSetting).getMonthNumbers();
            lstMonth = GetMonthList(_dtable);

            _dtable = new DAL.DALManualReconciliation(UserSetting).getYearDetails(tnStartYear,tnEndYear);
            lstYear = GetYearList(_dtable);

            _dtable = new DAL.DALManualReconciliation(UserSetting).getFilterCriteria();
            lstFillterCriteria = GetFilterCriteriaList(_dtable);

            _lstcnt = Compressor.AddCollection(Compressor.ExeByte(lstMonth),Compressor.ExeByte(lstYear),Compressor.ExeByte(lstFillterCriteria));            
            return Compressor.Execute(_lstcnt);            
        }
        /// <summary>
        /// Month entries reuse tblYear, with the "Value" column stored in its Year property.
        /// </summary>
        private List<tblYear> GetMonthList(DataTable sourceTable)
        {
            List<tblYear> result = null;
            try
            {
                result =
                 (from DataRow row in sourceTable.Rows
                  select new tblYear()
                  {
                      Year = Convert.ToString(row["Value"])
                  }).ToList<tblYear>();

            }
            finally
            {
            }
            return result;
        }
        /// <summary>
        /// Reads the "Year" column of each row into a tblYear item, keeping the row order.
        /// </summary>
        private List<tblYear> GetYearList(DataTable sourceTable)
        {
            List<tblYear> result = null;
            try
            {
                result =
                 (from DataRow row in sourceTable.Rows
                  select new tblYear()
                  {
                      Year = Convert.ToString(row["Year"])
                  }).ToList<tblYear>();

            }
            finally
            {
            }
            return result;
        }
        private List<tblBalance> GetBalanceList(DataTable sourceTable)
        {
            List<tblBalance> result = null;
            try
            {
                result =
                 (from DataRow row in sourceTable.Rows
                  select new tblBalance()
                  {
                      NBALANCE = Convert.ToDouble(row["nBalance"])
                  }).ToList<tblBalance>();

            }
            finally
            {
            }
            return result;
        }
        /// <summary>
        /// Filter criteria also reuse tblYear and read a "Year" column, so the DAL must name that
        /// column Year.
        /// </summary>
        private List<tblYear> GetFilterCriteriaList(DataTable sourceTable)
        {
            List<tblYear> result = null;
            try
            {
                result =
                 (from DataRow row in sourceTable.Rows
                  select new tblYear()
                  {
                      Year = Convert.ToString(row["Year"])
                  }).ToList<tblYear>();

            }
            finally
            {
            }
            return result;
        }
        /// <summary>
        /// Copies each CONFIRMATION flag into the matching DETAILS property as text; no row is
        /// filtered out. CCLIENTCODE goes through BLLConverter by name, unlike the four flags.
        /// </summary>
        private List<Model.tblClSecurity> GetClientSecurityList(DataTable sourceTable)
        {
            List<Model.tblClSecurity> result = null;
            try
            {
                result =
                 (from DataRow row in sourceTable.Rows
                  select new Model.tblClSecurity()
                  {
                      CCLIENTCODE = BLLConverter.GetString(row, "CCLIENTCODE"),
                      CADDDETAILS = Convert.ToString(row["CADDCONFIRMATION"]),
                      CEDITDETAILS = Convert.ToString(row["CEDITCONFIRMATION"]),
                      CDELETEDETAILS = Convert.ToString(row["CDELETECONFIRMATION"]),
                      CVIEWDETAILS = Convert.ToString(row["CVIEWCONFIRMATION"])

                  }).ToList<Model.tblClSecurity>();

            }
            finally
            {
            }
            return result;
        }
    }
}
