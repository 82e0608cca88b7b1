/*
 * Builds packaged data for branch-wise reports. It reads branch expense, turnover, commodity
 * delivery, journal account and branch master data through DAL classes and inline SQL, maps each
 * DataTable row into model objects or dictionaries, and serializes the lists with Compressor into
 * a clsZipFile. The only shared state is the user object given to the constructor; every DAL call
 * receives it, and its firm number and financial year feed the queries and report settings. Public
 * methods need no call order. getBranchExpense also writes its fetched table as XML, while
 * getDosBranchExpnFile prints a text ledger and zips that file.
 */
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using Model;

namespace BLL
{
    /// <summary>
    /// Holds no data beyond the user object, so one instance can serve several report calls for the
    /// same user. Each method allocates its own tables, lists and DAL objects.
    /// </summary>
    public class bllBranchwise : BLL.BllDisposable
    {
        /// <summary>
        /// User context handed to every DAL constructor. Its FirmNumber is also concatenated into
        /// the inline SQL here, and its FinancialYear is the fallback year for the printed ledger.
        /// </summary>
        Model.modUser CurrUserObj { set; get; }
        /// <summary>
        /// The user object is stored as given, with no null check. A null value would surface only
        /// when a method dereferences it.
        /// </summary>
        public bllBranchwise(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Keeps every character for which Char.IsWhiteSpace is false, so spaces, tabs and line
        /// breaks anywhere in the string are dropped, not just those at the ends. For example
        /// "DATE_Voucher Date" becomes "DATE_VoucherDate". A null input throws
        /// NullReferenceException from ToCharArray.
        /// </summary>
        public string RemoveWhitespace(string input)
        {
            return new string(input.ToCharArray()
                .Where(c => !Char.IsWhiteSpace(c))
                .ToArray());
        }

        /// <summary>
        /// Returns the journal account breakdown as a package of two serialized parts: first the
        /// captions built from the third table of the DAL result, then the rows of the second table
        /// as one dictionary per row. The DataSet must therefore hold at least three tables, or the
        /// Tables indexer throws. The date, firm and group arguments are only passed through to the
        /// DAL query.
        /// </summary>
        public Model.clsZipFile getJournalacctbifur(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, string tcMainstring, string tcFirmfilter, string tcGroupcode)
        {
            DataSet loDataSet = new DataSet();
            // Table 1 supplies the data rows and table 2 the account names for the captions; both
            // are zero-based indexes into the returned set.
            loDataSet = new DAL.dalBranchwiseExpense(CurrUserObj).getJournalacctbifur(tdStartdate, tdEnddate, tnIgnorefirmnumber, tcMainstring, tcFirmfilter, tcGroupcode);
            // Each key is a type prefix joined to the column name, with all whitespace and then
            // all underscores removed; the prefix records how the value was converted. Two columns
            // whose names differ only by spaces or underscores map to the same key, and
            // Dictionary.Add then throws ArgumentException.
            Dictionary<string, object> loDictionary = new Dictionary<string, object>();
            List<Dictionary<string, object>> lnDictionary = new List<Dictionary<string, object>>();

            //make List
            foreach (DataRow drow in loDataSet.Tables[1].Rows)
            {
                // A fresh dictionary per row is required because the list stores references.
                // Reusing one instance would make every list entry point at the last row's values.
                loDictionary = new Dictionary<string, object>();
                foreach (DataColumn dcol in loDataSet.Tables[1].Columns)
                {
                    // Trace for a Decimal column named "Net Amt": "GENERIC_" + "Net Amt" gives
                    // "GENERIC_Net Amt", whitespace removal gives "GENERIC_NetAmt", and underscore
                    // removal gives "GENERICNetAmt". The value is then read with GetDouble.
                    // Decimal and every other non-date, non-string type share the GENERIC prefix.
                    // Decimal goes through GetDouble, while any other column type is read with
                    // GetInt32.
                    if (dcol.DataType == typeof(System.DateTime))
                        loDictionary.Add(RemoveWhitespace("DATE_" + dcol.ColumnName).Replace("_", ""), BLLConverter.GetDateTime(drow, dcol.ColumnName));
                    else if (dcol.DataType == typeof(System.Decimal))
                        loDictionary.Add(RemoveWhitespace("GENERIC_" + dcol.ColumnName).Replace("_", ""), BLLConverter.GetDouble(drow, dcol.ColumnName));
                    else if (dcol.DataType == typeof(System.String))
                        loDictionary.Add(RemoveWhitespace("STRING_" + dcol.ColumnName).Replace("_", ""), BLLConverter.GetString(drow, dcol.ColumnName));
                    else
                        loDictionary.Add(RemoveWhitespace("GENERIC_" + dcol.ColumnName).Replace("_", ""), BLLConverter.GetInt32(drow, dcol.ColumnName));
                }
                lnDictionary.Add(loDictionary);
            }

            // The captions are packed first and the row dictionaries second. Position is the only
            // thing that tells the two parts apart in the package.
            List<ListContainer> Containers = new List<ListContainer>();
            Containers = Compressor.AddCollection(new byte[][] {
                        Compressor.ExeByte(getcolumnName(loDataSet.Tables[2])),
                        Compressor.ExeByte(lnDictionary) });

            clsZipFile zipFile = new clsZipFile();
            // Execute turns the containers into the returned clsZipFile. Its two flags are passed
            // the same way in every method of this class.
            zipFile = Compressor.Execute(Containers, true, false);

            //to save memory
            loDataSet = null;
            loDictionary = null;
            return zipFile;
        }

        /// <summary>
        /// Produces the caption list for the journal breakdown: two fixed leading names followed by
        /// one caption per row of the given table, in row order. A table of n rows therefore yields
        /// n + 2 captions. Every row is read for an acctname value through BLLConverter.GetString.
        /// </summary>
        private List<string> getcolumnName(System.Data.DataTable loDataTable)
        {
            CultureInfo loCultureInfo = Thread.CurrentThread.CurrentCulture;
            TextInfo loTextInfo = loCultureInfo.TextInfo;
            List<string> loColumnNames = new List<string>();
            // Column1 and Column2 always occupy positions 0 and 1, ahead of any account caption.
            // An empty table yields just these two.
            loColumnNames.Add("Column1");
            loColumnNames.Add("Column2");
            foreach (DataRow drow in loDataTable.Rows)
            {
                // The name is lowercased before ToTitleCase because ToTitleCase leaves words that
                // are entirely uppercase unchanged. For example, "CASH IN HAND" becomes "cash in
                // hand" and then "Cash In Hand". Both steps use the current thread's culture, so
                // the casing rules follow whatever culture the call runs under.
                loColumnNames.Add(loTextInfo.ToTitleCase(loTextInfo.ToLower(BLLConverter.GetString(drow, "acctname"))));
            }

            //to save memory
            loCultureInfo = null;
            loTextInfo = null;
            return loColumnNames;
        }

        /// <summary>
        /// Fetches one of three report shapes, selected by tcoptnname, and always returns a package
        /// of six serialized lists in a fixed order: branch expense rows, opening figures,
        /// commodity delivery rows, two turnover lists, and TDS figures. Every list is created
        /// before the branch is chosen, so the lists the chosen branch does not fill stay empty
        /// rather than null. All six are always handed to Compressor. The last DAL table fetched is
        /// also saved as an XML file.
        /// </summary>
        public Model.clsZipFile getBranchExpense(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring, string tcFirmfilter, string tcoptnname, string PreFinancialYear)
        {
            try
            {

                System.Data.DataTable loDataTable = new System.Data.DataTable();
                List<Model.getBranchwiseExpense> loGetBranchwiseExpense = new List<Model.getBranchwiseExpense>();
                List<Model.getBranchwiseExpense> loReceiptexpense = new List<Model.getBranchwiseExpense>();
                List<Model.getBranchwiseExpense> loGetBranchwiseExpense1 = new List<Model.getBranchwiseExpense>();
                List<Model.getCommodityDelivery> loGetCommodityDelivery = new List<Model.getCommodityDelivery>();
                List<Model.getTurnoverBreakup> loGetbranchturnOver = new List<Model.getTurnoverBreakup>();
                List<Model.getTurnoverBreakup> loGetbranchturnOver1 = new List<Model.getTurnoverBreakup>();
                // The match is exact and case-sensitive. Any value other than this one and
                // "CUSTOMER", including null or a lowercase spelling, falls to the final branch.
                if (tcoptnname == "TURNOVERBRANCHNAME")
                {
                    // The caller's tnAngleselection is overwritten here, so for this option the
                    // two passes always use angles 1 and 2, whatever was passed in.
                    tnAngleselection = 1;
                    // Both turnover passes give the DAL an empty string instead of
                    // PreFinancialYear, so this option ignores that argument.
                    loDataTable = new DAL.dalBranchwiseExpense(CurrUserObj).getBranchExpense(tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tcFirmfilter, tcoptnname, "");
                    // Each pass is mapped at once because the next fetch overwrites loDataTable.
                    loGetbranchturnOver = loGetbranchturnOver_Fill(loDataTable);

                    tnAngleselection = 2;
                    // The second pass uses angle 2 and replaces loDataTable, so the XML written at
                    // the end for this option holds only this second result.
                    loDataTable = new DAL.dalBranchwiseExpense(CurrUserObj).getBranchExpense(tdStartdate, tdEnddate, tnIgnorefirmnumber, 2, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tcFirmfilter, tcoptnname, "");
                    loGetbranchturnOver1 = loGetbranchturnOver_Fill(loDataTable);

                   
                }

                else if (tcoptnname == "CUSTOMER")
                {
                    // A single fetch with the caller's angle. PreFinancialYear is replaced by an
                    // empty string here as well, and only the commodity delivery list is filled.
                    loDataTable = new DAL.dalBranchwiseExpense(CurrUserObj).getBranchExpense(tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection,
                       tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tcFirmfilter, tcoptnname, "");
                    loGetCommodityDelivery = loGetCommodityDelivery_Fill(loDataTable);
                }
                else
                {
                    // Any other option fetches the branch expense grid with PreFinancialYear, then
                    // runs the two summary queries below for the current firm.
                    loDataTable = new DAL.dalBranchwiseExpense(CurrUserObj).getBranchExpense(tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection,
                      tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tcFirmfilter, tcoptnname, PreFinancialYear);
                    // FillBranchExpense sorts by branch name, so this list arrives in alphabetical
                    // order, not in DAL order.
                    loGetBranchwiseExpense = FillBranchExpense(loDataTable);

                    //for opening balance
                    #region openning balance

                    string loSQL = @"select sum(i.npurqty) as npurqty,sum(i.npurdel) as npurdel,sum(i.nsalqty) as nsalqty,sum(i.nsaldel) as nsaldel,
                                            sum(i.nclipurtotal) as nclipurtotal,sum(i.nclisaltotal) as nclisaltotal,sum(i.nscripurtotal) as nscripurtotal,
                                            sum(i.nscripsaltotal) as nscripsaltotal,sum(i.nclisaltotal) as nclisaltotal,sum(nclisaltotal) as nclisaltotal,
                                            sum(i.nclisaltotal) as nclisaltotal from itrxopening as i
                                            left outer join itrxmasteropening as im on i.cmasterseqno = im.nseqno
                                            left outer join itblmainbooktypemaster as ib on im.cmainbooktypecode = ib.cmainbooktypecode
                                            left outer join itblscripmaster as ism on i.cscripcode = ism.cscripcode
                                            left outer join itblclientmaster as icm on i.cclientcode = icm.cclientcode 
                                            where  im.dtransactiondate between " + "'" + tdStartdate.ToString("u") + "'" + " and " + "'" + tdEnddate.ToString("u") + "'" + " and im.firmnumber = "
                                            + CurrUserObj.FirmNumber + " and icm.ffirmnumber=" + CurrUserObj.FirmNumber + "; ";
                    // The opening query sums itrxopening rows whose master date lies between the
                    // two dates, inclusive, and whose master and client records both carry the
                    // current firm number. The dates are formatted with the "u" pattern
                    // (yyyy-MM-dd HH:mm:ssZ), which writes the value with a Z suffix without
                    // converting it to UTC. FillHeaderExpense then keeps only oownercode and
                    // acctname, using an empty string for either one absent from the result.
                    DataTable tcDataTable = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(loSQL, true);
                    loGetBranchwiseExpense1 = FillHeaderExpense(tcDataTable);
                    #endregion
                    #region Tds
                    // The same aggregate as the opening query, but over itrxclitax joined to
                    // itrxmainclitax, with the same date range and firm filters.
                    string loSQLTDS = @"select sum(i.npurqty) as npurqty,sum(i.npurdel) as npurdel,sum(i.nsalqty) as nsalqty,sum(i.nsaldel) as nsaldel,
                                        sum(i.nclipurtotal) as nclipurtotal,sum(i.nclisaltotal) as nclisaltotal,sum(i.nscripurtotal) as nscripurtotal,
                                        sum(i.nscripsaltotal) as nscripsaltotal,sum(i.nclisaltotal) as nclisaltotal,sum(nclisaltotal) as nclisaltotal,
                                        sum(i.nclisaltotal) as nclisaltotal from itrxclitax as i  
                                        left outer join itrxmainclitax as im on i.cmasterseqno = im.nseqno
                                        left outer join itblmainbooktypemaster as ib on im.cmainbooktypecode = ib.cmainbooktypecode
                                        left outer join itblscripmaster as ism on i.cscripcode = ism.cscripcode
                                        left outer join itblclientmaster as icm on i.cclientcode = icm.cclientcode 
                                        where  im.dtransactiondate between " + "'" + tdStartdate.ToString("u") + "'" + " and " + "'" + tdEnddate.ToString("u") + "'" + " and im.firmnumber = "
                                        + CurrUserObj.FirmNumber + " and icm.ffirmnumber=" + CurrUserObj.FirmNumber + "; ";
                    DataTable tcDataTableTDS = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(loSQLTDS, true);

                    // Only a non-null table with at least one row is mapped. Otherwise
                    // loReceiptexpense stays the empty list created at the top, so its slot in the
                    // package is still filled.
                    if (tcDataTableTDS != null && tcDataTableTDS.Rows.Count > 0)
                        loReceiptexpense = FillHeaderExpense(tcDataTableTDS);
                    #endregion
                }

                List<ListContainer> Containers = new List<ListContainer>();
                // The order of these six lists fixes their positions in the package. Adding,
                // removing or moving an entry shifts every later slot for whoever unpacks it.
                Containers = Compressor.AddCollection(new byte[][] {
                        Compressor.ExeByte(loGetBranchwiseExpense),
                        Compressor.ExeByte(loGetBranchwiseExpense1),
                        Compressor.ExeByte(loGetCommodityDelivery),
                        Compressor.ExeByte(loGetbranchturnOver),
                        Compressor.ExeByte(loGetbranchturnOver1),
                        Compressor.ExeByte(loReceiptexpense)
                });

                clsZipFile zipFile = new clsZipFile();
                zipFile = Compressor.Execute(Containers, true, false);

                // The fetched table is renamed "Table", so the XML file always carries this table
                // name whatever name the DAL gave it.
                loDataTable.TableName = "Table";

                // The XML path is the download folder plus the zip name up to its first dot, plus
                // ".xml". A zip named "rpt42.zip" gives "rpt42.xml", and "a.b.zip" gives "a.xml".
                // A zip name without a dot makes IndexOf return -1, and Remove then throws
                // ArgumentOutOfRangeException. WriteSchema embeds the schema inline, so the column
                // types travel with the data.
                loDataTable.WriteXml(bllBase.getDownloadPath("", false) + zipFile.ZipName.Remove(zipFile.ZipName.IndexOf('.')) + ".xml", XmlWriteMode.WriteSchema);
                return zipFile;
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        /// <summary>
        /// Maps turnover rows. dtransactiondate is read without a column check, so a table lacking
        /// it throws ArgumentException from the DataRow indexer. Every other field falls back to an
        /// empty string or 0 when its column is absent. NMAINVALLAN is kept as text and is not
        /// converted to a number.
        /// </summary>
        private List<Model.getTurnoverBreakup> loGetbranchturnOver_Fill(System.Data.DataTable loDataTable)
        {
            List<Model.getTurnoverBreakup> loGetbranchturnOver = null;
            try
            {
                loGetbranchturnOver = (from DataRow dr in loDataTable.Rows
                                       select new Model.getTurnoverBreakup()
                                       {

                                           DTRANSACTONDATE = bllBase.DateTime(dr["dtransactiondate"]),
                                           CEXCHCODE = loDataTable.Columns.Contains("cexchcode") ? bllBase.StringWithoutTrim(dr["cexchcode"], true) : string.Empty,
                                           CMAINBOOKTYPECODE = loDataTable.Columns.Contains("cmainbooktypecode") ? bllBase.StringWithoutTrim(dr["cmainbooktypecode"], true) : string.Empty,
                                           CBOOKTYPE = loDataTable.Columns.Contains("cbooktype") ? bllBase.StringWithoutTrim(dr["cbooktype"], true) : string.Empty,
                                           NMAINVALLAN = loDataTable.Columns.Contains("nmainvallan") ? bllBase.StringWithoutTrim(dr["nmainvallan"], true) : string.Empty,
                                           CCLIENTCODE = loDataTable.Columns.Contains("cclientcode") ? bllBase.StringWithoutTrim(dr["cclientcode"], true) : string.Empty,
                                           CCLIENTNAME = loDataTable.Columns.Contains("cclientname") ? bllBase.StringWithoutTrim(dr["cclientname"], true) : string.Empty,
                                           NAMOUNT = loDataTable.Columns.Contains("namount") ? bllBase.Double(dr["namount"]) : 0
                                       }).ToList();

            }
            finally { }
            return loGetbranchturnOver;
        }

        /// <summary>
        /// Maps commodity delivery rows with no column checks, so every column named here must
        /// exist in the table. Quantities are read through Int32 and amounts through Double. The
        /// last two totals are read from nclipurtotal and nclisaltotal, the same columns as
        /// NCLIPURTOTAL and NCLISALTOTAL, so each pair carries equal values.
        /// </summary>
        private List<Model.getCommodityDelivery> loGetCommodityDelivery_Fill(System.Data.DataTable loDataTable)
        {
            List<Model.getCommodityDelivery> loGetCommodityDelivery = null;
            try
            {
                loGetCommodityDelivery = (from DataRow dr in loDataTable.Rows
                                          select new Model.getCommodityDelivery()
                                          {
                                              CEXCHCODE = bllBase.String(dr["cexchcode"], true),
                                              DTRANSACTIONDATE = bllBase.DateTime(dr["dtransactiondate"]),
                                              CCLIENTCODE = bllBase.String(dr["cclientcode"], true),
                                              CCLIENTNAME = bllBase.String(dr["cclientname"], true),
                                              CSCRIPCODE = bllBase.String(dr["cscripcode"], true),
                                              CSCRIPNAME = bllBase.String(dr["cscripname"], true),
                                              NPURQTY = bllBase.Int32(dr["npurqty"]),
                                              NPURDEL = bllBase.Double(dr["npurdel"]),
                                              NSALQTY = bllBase.Int32(dr["nsalqty"]),
                                              NSALDEL = bllBase.Double(dr["nsaldel"]),
                                              NCLIPURTOTAL = bllBase.Double(dr["nclipurtotal"]),
                                              NCLISALTOTAL = bllBase.Double(dr["nclisaltotal"]),
                                              NSCRIPPURTOTAL = bllBase.Double(dr["nscripurtotal"]),
                                              NSCRIPSALTOTAL = bllBase.Double(dr["nscripsaltotal"]),
                                              NCLISCRIPPURTOTAL = bllBase.Double(dr["nclipurtotal"]),
                                              NCLISCRIPSALTOTAL = bllBase.Double(dr["nclisaltotal"]),
                                          }).ToList();
            }
            finally { }
            return loGetCommodityDelivery;
        }

        /// <summary>
        /// Packs three lookup lists in this order: firms from GetFirmMaster, the current firm's
        /// active branches, and the firm's financial years. No date or option arguments are
        /// involved, so the result depends only on the user object.
        /// </summary>
        public Model.clsZipFile getExpenDetails()
        {
            try
            {
                // GetFirmMaster is called with an empty string argument, and the resulting table
                // is mapped by bllCommon.FillGetFirmMasterSC into the first list of the package.
                System.Data.DataTable tcGetFirmMaster = new DAL.dalLDClassLibrary(CurrUserObj).GetFirmMaster("");
                List<Model.GetFirmMaster> loGetFirmMaster = bllCommon.FillGetFirmMasterSC(tcGetFirmMaster);
                string sqlQuery = string.Empty;
                // Only branches of the current firm with status 'A' are returned, sorted by code
                // and capped at 1000 rows by LIMIT. A firm with more branches gets only the first
                // 1000 codes.
                sqlQuery += @"select b.cbranchcode,b.cbranchname,1 as npara from itblBranchMaster as b where b.ffirmnumber=" + CurrUserObj.FirmNumber + @" and cbranchstatus ='A' order by b.cbranchcode limit 1000"; ;
                System.Data.DataTable loDataTable = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(sqlQuery, true);
                // Each branch row yields an item with its branch code and name, kept in query
                // order, so the list length equals the branch count.
                List<Model.getBranchwiseExpense> loGetHeadExpense = (from DataRow dr in loDataTable.Rows
                                                                     select new Model.getBranchwiseExpense()
                                                                     {
                                                                         CBRANCHCODE = bllBase.StringWithoutTrim(dr["cbranchcode"], true),
                                                                         CBRANCHNAME = bllBase.String(dr["cbranchname"], true),
                                                                     }).ToList();

                // Financial years are fetched by the user's firm number and mapped by
                // bllCommon.FillGetFinancialyear into setup parameter objects, which fill the
                // third slot.
                System.Data.DataTable tcGetFinancialyear = new DAL.dalLDClassLibrary(CurrUserObj).getFinancialyearlist(CurrUserObj.FirmNumber);
                List<Model.GetSetupParameters> loGetFinancialyear = bllCommon.FillGetFinancialyear(tcGetFinancialyear);

                List<ListContainer> Containers = new List<ListContainer>();
                Containers = Compressor.AddCollection(new byte[][] {
                        Compressor.ExeByte(loGetFirmMaster),
                        Compressor.ExeByte(loGetHeadExpense),
                        Compressor.ExeByte(loGetFinancialyear)});
                //clear memory
                loDataTable = null;
                return Compressor.Execute(Containers, true, false);
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        /// <summary>
        /// Maps each branch expense row to one object: branch code and name, up to 125 numbered
        /// amounts from npara1 to npara125 into dbl1 to dbl125, and three totals from nmainvalexp,
        /// ntotexp and nincome. Every column is optional; a missing one yields an empty string or
        /// 0. For a table with only cbranchcode, cbranchname, npara1 and npara2, dbl1 and dbl2 get
        /// values and dbl3 to dbl125 stay 0. The list is then ordered by branch name.
        /// </summary>
        public List<Model.getBranchwiseExpense> FillBranchExpense(System.Data.DataTable loDataTable)
        {
            List<Model.getBranchwiseExpense> loGetBranchexpense = null;
            try
            {
                loGetBranchexpense = (from DataRow dr in loDataTable.Rows
                                      select new Model.getBranchwiseExpense()
                                      {
                                          CBRANCHCODE = loDataTable.Columns.Contains("cbranchcode") ? bllBase.StringWithoutTrim(dr["cbranchcode"], true) : string.Empty,
                                          CBRANCHNAME = loDataTable.Columns.Contains("cbranchname") ? bllBase.String(dr["cbranchname"], true) : string.Empty,
                                          dbl1 = loDataTable.Columns.Contains("npara1") ? bllBase.Double(dr["npara1"]) : 0,
                                          dbl2 = loDataTable.Columns.Contains("npara2") ? bllBase.Double(dr["npara2"]) : 0,
                                          dbl3 = loDataTable.Columns.Contains("npara3") ? bllBase.Double(dr["npara3"]) : 0,
                                          dbl4 = loDataTable.Columns.Contains("npara4") ? bllBase.Double(dr["npara4"]) : 0,
                                          dbl5 = loDataTable.Columns.Contains("npara5") ? bllBase.Double(dr["npara5"]) : 0,
                                          dbl6 = loDataTable.Columns.Contains("npara6") ? bllBase.Double(dr["npara6"]) : 0,
                                          dbl7 = loDataTable.Columns.Contains("npara7") ? bllBase.Double(dr["npara7"]) : 0,
                                          dbl8 = loDataTable.Columns.Contains("npara8") ? bllBase.Double(dr["npara8"]) : 0,
                                          dbl9 = loDataTable.Columns.Contains("npara9") ? bllBase.Double(dr["npara9"]) : 0,
                                          dbl10 = loDataTable.Columns.Contains("npara10") ? bllBase.Double(dr["npara10"]) : 0,
                                          dbl11 = loDataTable.Columns.Contains("npara11") ? bllBase.Double(dr["npara11"]) : 0,
                                          dbl12 = loDataTable.Columns.Contains("npara12") ? bllBase.Double(dr["npara12"]) : 0,
                                          dbl13 = loDataTable.Columns.Contains("npara13") ? bllBase.Double(dr["npara13"]) : 0,
                                          dbl14 = loDataTable.Columns.Contains("npara14") ? bllBase.Double(dr["npara14"]) : 0,
                                          dbl15 = loDataTable.Columns.Contains("npara15") ? bllBase.Double(dr["npara15"]) : 0,
                                          dbl16 = loDataTable.Columns.Contains("npara16") ? bllBase.Double(dr["npara16"]) : 0,
                                          dbl17 = loDataTable.Columns.Contains("npara17") ? bllBase.Double(dr["npara17"]) : 0,
                                          dbl18 = loDataTable.Columns.Contains("npara18") ? bllBase.Double(dr["npara18"]) : 0,
                                          dbl19 = loDataTable.Columns.Contains("npara19") ? bllBase.Double(dr["npara19"]) : 0,
                                          dbl20 = loDataTable.Columns.Contains("npara20") ? bllBase.Double(dr["npara20"]) : 0,
                                          dbl21 = loDataTable.Columns.Contains("npara21") ? bllBase.Double(dr["npara21"]) : 0,
                                          dbl22 = loDataTable.Columns.Contains("npara22") ? bllBase.Double(dr["npara22"]) : 0,
                                          dbl23 = loDataTable.Columns.Contains("npara23") ? bllBase.Double(dr["npara23"]) : 0,
                                          dbl24 = loDataTable.Columns.Contains("npara24") ? bllBase.Double(dr["npara24"]) : 0,
                                          dbl25 = loDataTable.Columns.Contains("npara25") ? bllBase.Double(dr["npara25"]) : 0,
                                          dbl26 = loDataTable.Columns.Contains("npara26") ? bllBase.Double(dr["npara26"]) : 0,
                                          dbl27 = loDataTable.Columns.Contains("npara27") ? bllBase.Double(dr["npara27"]) : 0,
                                          dbl28 = loDataTable.Columns.Contains("npara28") ? bllBase.Double(dr["npara28"]) : 0,
                                          dbl29 = loDataTable.Columns.Contains("npara29") ? bllBase.Double(dr["npara29"]) : 0,
                                          dbl30 = loDataTable.Columns.Contains("npara30") ? bllBase.Double(dr["npara30"]) : 0,
                                          dbl31 = loDataTable.Columns.Contains("npara31") ? bllBase.Double(dr["npara31"]) : 0,
                                          dbl32 = loDataTable.Columns.Contains("npara32") ? bllBase.Double(dr["npara32"]) : 0,
                                          dbl33 = loDataTable.Columns.Contains("npara33") ? bllBase.Double(dr["npara33"]) : 0,
                                          dbl34 = loDataTable.Columns.Contains("npara34") ? bllBase.Double(dr["npara34"]) : 0,
                                          dbl35 = loDataTable.Columns.Contains("npara35") ? bllBase.Double(dr["npara35"]) : 0,
                                          dbl36 = loDataTable.Columns.Contains("npara36") ? bllBase.Double(dr["npara36"]) : 0,
                                          dbl37 = loDataTable.Columns.Contains("npara37") ? bllBase.Double(dr["npara37"]) : 0,
                                          dbl38 = loDataTable.Columns.Contains("npara38") ? bllBase.Double(dr["npara38"]) : 0,
                                          dbl39 = loDataTable.Columns.Contains("npara39") ? bllBase.Double(dr["npara39"]) : 0,
                                          dbl40 = loDataTable.Columns.Contains("npara40") ? bllBase.Double(dr["npara40"]) : 0,
                                          dbl41 = loDataTable.Columns.Contains("npara41") ? bllBase.Double(dr["npara41"]) : 0,
                                          dbl42 = loDataTable.Columns.Contains("npara42") ? bllBase.Double(dr["npara42"]) : 0,
                                          dbl43 = loDataTable.Columns.Contains("npara43") ? bllBase.Double(dr["npara43"]) : 0,
                                          dbl44 = loDataTable.Columns.Contains("npara44") ? bllBase.Double(dr["npara44"]) : 0,
                                          dbl45 = loDataTable.Columns.Contains("npara45") ? bllBase.Double(dr["npara45"]) : 0,
                                          dbl46 = loDataTable.Columns.Contains("npara46") ? bllBase.Double(dr["npara46"]) : 0,
                                          dbl47 = loDataTable.Columns.Contains("npara47") ? bllBase.Double(dr["npara47"]) : 0,
                                          dbl48 = loDataTable.Columns.Contains("npara48") ? bllBase.Double(dr["npara48"]) : 0,
                                          dbl49 = loDataTable.Columns.Contains("npara49") ? bllBase.Double(dr["npara49"]) : 0,
                                          dbl50 = loDataTable.Columns.Contains("npara50") ? bllBase.Double(dr["npara50"]) : 0,
                                          dbl51 = loDataTable.Columns.Contains("npara51") ? bllBase.Double(dr["npara51"]) : 0,
                                          dbl52 = loDataTable.Columns.Contains("npara52") ? bllBase.Double(dr["npara52"]) : 0,
                                          dbl53 = loDataTable.Columns.Contains("npara53") ? bllBase.Double(dr["npara53"]) : 0,
                                          dbl54 = loDataTable.Columns.Contains("npara54") ? bllBase.Double(dr["npara54"]) : 0,
                                          dbl55 = loDataTable.Columns.Contains("npara55") ? bllBase.Double(dr["npara55"]) : 0,
                                          dbl56 = loDataTable.Columns.Contains("npara56") ? bllBase.Double(dr["npara56"]) : 0,
                                          dbl57 = loDataTable.Columns.Contains("npara57") ? bllBase.Double(dr["npara57"]) : 0,
                                          dbl58 = loDataTable.Columns.Contains("npara58") ? bllBase.Double(dr["npara58"]) : 0,
                                          dbl59 = loDataTable.Columns.Contains("npara59") ? bllBase.Double(dr["npara59"]) : 0,
                                          dbl60 = loDataTable.Columns.Contains("npara60") ? bllBase.Double(dr["npara60"]) : 0,
                                          dbl61 = loDataTable.Columns.Contains("npara61") ? bllBase.Double(dr["npara61"]) : 0,
                                          dbl62 = loDataTable.Columns.Contains("npara62") ? bllBase.Double(dr["npara62"]) : 0,
                                          dbl63 = loDataTable.Columns.Contains("npara63") ? bllBase.Double(dr["npara63"]) : 0,
                                          dbl64 = loDataTable.Columns.Contains("npara64") ? bllBase.Double(dr["npara64"]) : 0,
                                          dbl65 = loDataTable.Columns.Contains("npara65") ? bllBase.Double(dr["npara65"]) : 0,
                                          dbl66 = loDataTable.Columns.Contains("npara66") ? bllBase.Double(dr["npara66"]) : 0,
                                          dbl67 = loDataTable.Columns.Contains("npara67") ? bllBase.Double(dr["npara67"]) : 0,
                                          dbl68 = loDataTable.Columns.Contains("npara68") ? bllBase.Double(dr["npara68"]) : 0,
                                          dbl69 = loDataTable.Columns.Contains("npara69") ? bllBase.Double(dr["npara69"]) : 0,
                                          dbl70 = loDataTable.Columns.Contains("npara70") ? bllBase.Double(dr["npara70"]) : 0,
                                          dbl71 = loDataTable.Columns.Contains("npara71") ? bllBase.Double(dr["npara71"]) : 0,
                                          dbl72 = loDataTable.Columns.Contains("npara72") ? bllBase.Double(dr["npara72"]) : 0,
                                          dbl73 = loDataTable.Columns.Contains("npara73") ? bllBase.Double(dr["npara73"]) : 0,
                                          dbl74 = loDataTable.Columns.Contains("npara74") ? bllBase.Double(dr["npara74"]) : 0,
                                          dbl75 = loDataTable.Columns.Contains("npara75") ? bllBase.Double(dr["npara75"]) : 0,
                                          dbl76 = loDataTable.Columns.Contains("npara76") ? bllBase.Double(dr["npara76"]) : 0,
                                          dbl77 = loDataTable.Columns.Contains("npara77") ? bllBase.Double(dr["npara77"]) : 0,
                                          dbl78 = loDataTable.Columns.Contains("npara78") ? bllBase.Double(dr["npara78"]) : 0,
                                          dbl79 = loDataTable.Columns.Contains("npara79") ? bllBase.Double(dr["npara79"]) : 0,
                                          dbl80 = loDataTable.Columns.Contains("npara80") ? bllBase.Double(dr["npara80"]) : 0,
                                          dbl81 = loDataTable.Columns.Contains("npara81") ? bllBase.Double(dr["npara81"]) : 0,
                                          dbl82 = loDataTable.Columns.Contains("npara82") ? bllBase.Double(dr["npara82"]) : 0,
                                          dbl83 = loDataTable.Columns.Contains("npara83") ? bllBase.Double(dr["npara83"]) : 0,
                                          dbl84 = loDataTable.Columns.Contains("npara84") ? bllBase.Double(dr["npara84"]) : 0,
                                          dbl85 = loDataTable.Columns.Contains("npara85") ? bllBase.Double(dr["npara85"]) : 0,
                                          dbl86 = loDataTable.Columns.Contains("npara86") ? bllBase.Double(dr["npara86"]) : 0,
                                          dbl87 = loDataTable.Columns.Contains("npara87") ? bllBase.Double(dr["npara87"]) : 0,
                                          dbl88 = loDataTable.Columns.Contains("npara88") ? bllBase.Double(dr["npara88"]) : 0,
                                          dbl89 = loDataTable.Columns.Contains("npara89") ? bllBase.Double(dr["npara89"]) : 0,
                                          dbl90 = loDataTable.Columns.Contains("npara90") ? bllBase.Double(dr["npara90"]) : 0,
                                          dbl91 = loDataTable.Columns.Contains("npara91") ? bllBase.Double(dr["npara91"]) : 0,
                                          dbl92 = loDataTable.Columns.Contains("npara92") ? bllBase.Double(dr["npara92"]) : 0,
                                          dbl93 = loDataTable.Columns.Contains("npara93") ? bllBase.Double(dr["npara93"]) : 0,
                                          dbl94 = loDataTable.Columns.Contains("npara94") ? bllBase.Double(dr["npara94"]) : 0,
                                          dbl95 = loDataTable.Columns.Contains("npara95") ? bllBase.Double(dr["npara95"]) : 0,
                                          dbl96 = loDataTable.Columns.Contains("npara96") ? bllBase.Double(dr["npara96"]) : 0,
                                          dbl97 = loDataTable.Columns.Contains("npara97") ? bllBase.Double(dr["npara97"]) : 0,
                                          dbl98 = loDataTable.Columns.Contains("npara98") ? bllBase.Double(dr["npara98"]) : 0,
                                          dbl99 = loDataTable.Columns.Contains("npara99") ? bllBase.Double(dr["npara99"]) : 0,
                                          dbl100 = loDataTable.Columns.Contains("npara100") ? bllBase.Double(dr["npara100"]) : 0,
                                          NOTHEREXP = loDataTable.Columns.Contains("nmainvalexp") ? bllBase.Double(dr["nmainvalexp"]) : 0,
                                          NTOTEXP = loDataTable.Columns.Contains("ntotexp") ? bllBase.Double(dr["ntotexp"]) : 0,
                                          NINCOME = loDataTable.Columns.Contains("nincome") ? bllBase.Double(dr["nincome"]) : 0,
                                          dbl101 = loDataTable.Columns.Contains("npara101") ? bllBase.Double(dr["npara101"]) : 0,
                                          dbl102 = loDataTable.Columns.Contains("npara102") ? bllBase.Double(dr["npara102"]) : 0,
                                          dbl103 = loDataTable.Columns.Contains("npara103") ? bllBase.Double(dr["npara103"]) : 0,
                                          dbl104 = loDataTable.Columns.Contains("npara104") ? bllBase.Double(dr["npara104"]) : 0,
                                          dbl105 = loDataTable.Columns.Contains("npara105") ? bllBase.Double(dr["npara105"]) : 0,
                                          dbl106 = loDataTable.Columns.Contains("npara106") ? bllBase.Double(dr["npara106"]) : 0,
                                          dbl107 = loDataTable.Columns.Contains("npara107") ? bllBase.Double(dr["npara107"]) : 0,
                                          dbl108 = loDataTable.Columns.Contains("npara108") ? bllBase.Double(dr["npara108"]) : 0,
                                          dbl109 = loDataTable.Columns.Contains("npara109") ? bllBase.Double(dr["npara109"]) : 0,
                                          dbl110 = loDataTable.Columns.Contains("npara110") ? bllBase.Double(dr["npara110"]) : 0,
                                          dbl111 = loDataTable.Columns.Contains("npara111") ? bllBase.Double(dr["npara111"]) : 0,
                                          dbl112 = loDataTable.Columns.Contains("npara112") ? bllBase.Double(dr["npara112"]) : 0,
                                          dbl113 = loDataTable.Columns.Contains("npara113") ? bllBase.Double(dr["npara113"]) : 0,
                                          dbl114 = loDataTable.Columns.Contains("npara114") ? bllBase.Double(dr["npara114"]) : 0,
                                          dbl115 = loDataTable.Columns.Contains("npara115") ? bllBase.Double(dr["npara115"]) : 0,
                                          dbl116 = loDataTable.Columns.Contains("npara116") ? bllBase.Double(dr["npara116"]) : 0,
                                          dbl117 = loDataTable.Columns.Contains("npara117") ? bllBase.Double(dr["npara117"]) : 0,
                                          dbl118 = loDataTable.Columns.Contains("npara118") ? bllBase.Double(dr["npara118"]) : 0,
                                          dbl119 = loDataTable.Columns.Contains("npara119") ? bllBase.Double(dr["npara119"]) : 0,
                                          dbl120 = loDataTable.Columns.Contains("npara120") ? bllBase.Double(dr["npara120"]) : 0,
                                          dbl121 = loDataTable.Columns.Contains("npara121") ? bllBase.Double(dr["npara121"]) : 0,
                                          dbl122 = loDataTable.Columns.Contains("npara122") ? bllBase.Double(dr["npara122"]) : 0,
                                          dbl123 = loDataTable.Columns.Contains("npara123") ? bllBase.Double(dr["npara123"]) : 0,
                                          dbl124 = loDataTable.Columns.Contains("npara124") ? bllBase.Double(dr["npara124"]) : 0,
                                          dbl125 = loDataTable.Columns.Contains("npara125") ? bllBase.Double(dr["npara125"]) : 0,
                                      }).OrderBy(e => e.CBRANCHNAME).ToList();
            }
            finally { }
            return loGetBranchexpense;
        }

        /// <summary>
        /// Static mapper that keeps only the owner code and account name of each row, leaving the
        /// branch and amount fields at their defaults. Either column may be missing, which gives an
        /// empty string. getBranchExpense uses it for both summary queries.
        /// </summary>
        public static List<Model.getBranchwiseExpense> FillHeaderExpense(System.Data.DataTable loDataTable)
        {
            List<Model.getBranchwiseExpense> loGetHeadexpense = null;
            try
            {
                loGetHeadexpense = (from DataRow dr in loDataTable.Rows
                                    select new Model.getBranchwiseExpense()
                                    {
                                        OOWNCODE = loDataTable.Columns.Contains("oownercode") ? bllBase.StringWithoutTrim(dr["oownercode"], true) : string.Empty,
                                        ACCTNAME = loDataTable.Columns.Contains("acctname") ? bllBase.String(dr["acctname"], true) : string.Empty,
                                    }).ToList();
            }
            finally { }
            return loGetHeadexpense;
        }

        /// <summary>
        /// Produces exactly the same mapping as FillHeaderExpense: owner code and account name per
        /// row, with empty strings for absent columns. It is public and static, so it can be called
        /// without an instance.
        /// </summary>
        public static List<Model.getBranchwiseExpense> FillOwnerAccounts(System.Data.DataTable loDataTable)
        {
            List<Model.getBranchwiseExpense> glstDetail1 = null;
            try
            {
                glstDetail1 = (from DataRow dr in loDataTable.Rows
                               select new Model.getBranchwiseExpense()
                               {
                                   OOWNCODE = loDataTable.Columns.Contains("oownercode") ? bllBase.StringWithoutTrim(dr["oownercode"], true) : string.Empty,
                                   ACCTNAME = loDataTable.Columns.Contains("acctname") ? bllBase.String(dr["acctname"], true) : string.Empty,
                               }).ToList();
            }
            finally { }
            return glstDetail1;
        }

        /// <summary>
        /// Renders the branch expense grid as a text ledger file and returns that file zipped,
        /// instead of a serialized package. The DAL call gets an empty string as the option name
        /// and the caller's PreFinancialYear.
        /// </summary>
        public Model.clsZipFile getDosBranchExpnFile(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber,
                 int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring,
                 string tcFirmfilter, string ctxtFileName, int tnCopies, string gcCompanyName, bool gcSetupDate, bool gcSetupTime, string lcReportType, string PreFinancialYear)
        {
            try
            {
                System.Data.DataTable loDataTable = new System.Data.DataTable();
                // Sorting by cBranchName below needs that column in the returned table; DataView
                // sorting on an absent column throws.
                loDataTable = new DAL.dalBranchwiseExpense(CurrUserObj).getBranchExpense(tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend,
                     tcDbfalias, tcMainstring, tcSubstring, tcFirmfilter, "", PreFinancialYear);
                // The ledger object gets the same user context and is configured entirely through
                // its properties before PrintBody is called.
                BranchwiseExpen.Ledger GstrReportObj = new BranchwiseExpen.Ledger(CurrUserObj);

                // The output path is the given name plus ".txt". The same property is read again
                // at the end to find the file to zip, so changing it here changes which file is
                // zipped.
                GstrReportObj.tcOutputfile = ctxtFileName + ".txt";
                GstrReportObj.tnTotcopies = tnCopies;
                GstrReportObj.tcReportselect = lcReportType;
                // A null, empty or whitespace-only PreFinancialYear falls back to the user's
                // current financial year, so the ledger uses the user's year unless an earlier one
                // is given.
                GstrReportObj.gcFinancialyear = (string.IsNullOrWhiteSpace(PreFinancialYear)) ? CurrUserObj.FinancialYear : PreFinancialYear;
                GstrReportObj.gcFirmname = gcCompanyName;
                GstrReportObj.tdStartdate = tdStartdate;
                GstrReportObj.tcFirmCode = tcFirmfilter;
                GstrReportObj.tdEnddate = tdEnddate;

                GstrReportObj.gcSetUpRunDate = gcSetupDate;
                GstrReportObj.gcSetUpRunTime = gcSetupTime;
                //To print report in ascending order
                loDataTable.DefaultView.Sort = "cBranchName";
                // ToTable copies the rows in the view's sort order, so PrintBody receives a new
                // table already ordered by branch name, while loDataTable keeps its fetched order.
                // Every setting above is assigned before this call.
                GstrReportObj.PrintBody(loDataTable.DefaultView.ToTable());

                // fnZipData is given the path of the text file set for this report, and its result
                // is returned directly as the clsZipFile.
                return ServerZip.fnZipData(GstrReportObj.tcOutputfile);
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
    }
}
