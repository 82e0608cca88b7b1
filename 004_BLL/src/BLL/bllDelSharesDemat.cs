/*
 * Builds delivery and demat report data for the current user by calling dalDelSharesDemat queries,
 * mapping each DataTable into Model entity lists and passing them to Compressor or to a Ledger
 * printer. Every query path goes through FillAccounts, FillDelSharesDemat or FillDelSharesDelDtls,
 * which read a column only when the table has it and otherwise store an empty string or zero.
 * getDelSharesDemat logs an OptionHistory entry chosen by Option, then runs up to three queries in
 * parallel and merges them after all finish. getDelSharesDematDosFile picks one query by FormType,
 * filters by delivery sign, prints and zips the output file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Data;
using Model;
using DAL;
using static BLL.bllBase;
namespace BLL
{
    /// <summary>
    /// Holds no state other than the user passed to the constructor, so each public method builds
    /// its own DAL objects and can be called in any order.
    /// </summary>
    public class bllDelSharesDemat : BllDisposable
    {
        /// <summary>
        /// The given user is stored unchanged and handed to every dalDelSharesDemat,
        /// dalLDClassLibrary and Ledger created later; nothing here checks it for null.
        /// </summary>
        public bllDelSharesDemat(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Read by every method and by the parallel tasks in getDelSharesDemat; it is assigned only
        /// in the constructor.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }
        /// <summary>
        /// Runs the client-list query, maps the rows through FillAccounts and passes the list to
        /// Compressor.Execute with true, returning the clsZipFile it produces; getClientListDt runs
        /// the same query but returns the raw table.
        /// </summary>
        public clsZipFile getClientList(int _Angleselection, string _Ordercriteria, string _Cashstring, string _Fostring, DateTime tdPoadate)
        {
            dalDelSharesDemat objdelsharesdematl = new dalDelSharesDemat(CurrUserObj);

            DataTable vDataTable = objdelsharesdematl.getClientList(_Angleselection, _Ordercriteria, _Cashstring, _Fostring, tdPoadate);
            return Compressor.Execute(FillAccounts(vDataTable), true);
        }
        /// <summary>
        /// Same query and arguments as getClientList, but returns the DataTable untouched, without
        /// the FillAccounts mapping and so without the RECORDNUMBER it adds.
        /// </summary>
        public DataTable getClientListDt(int _Angleselection, string _Ordercriteria, string _Cashstring, string _Fostring, DateTime tdPoadate)
        {
            dalDelSharesDemat objdelsharesdematl = new dalDelSharesDemat(CurrUserObj);

            DataTable vDataTable = objdelsharesdematl.getClientList(_Angleselection, _Ordercriteria, _Cashstring, _Fostring, tdPoadate);
            return vDataTable;
        }

        /// <summary>
        /// Returns null for a null table and an empty list for a table with no rows, so callers
        /// must handle both; the empty try/finally adds nothing to this behaviour.
        /// </summary>
        public List<getClientlisttable> FillAccounts(DataTable vDataTable)
        {
            List<getClientlisttable> vList = null;

            try
            {
                // Only a null table is rejected here; a table with columns but no rows passes
                // through and yields an empty list.
                if (vDataTable != null)
                {
                    #region Streamline...
                    // Each property is filled only when its column exists, else it gets an empty
                    // string or 0, so one mapper serves queries with different column sets.
                    // OOWNCODE falls back to oaccount and FIBSACCT to fibsacc when the first name
                    // is missing, and both keep StringWithoutTrim while the rest use String.
                    // RECORDNUMBER is the row's zero-based position plus one, so the third row of
                    // the table gets 3 whatever the query returns in other columns.
                    vList = vDataTable.Rows.Cast<DataRow>().Select(row => new Model.getClientlisttable
                    {
                        OOWNCODE = vDataTable.Columns.Contains("OOWNCODE") ?
                            StringWithoutTrim(row["OOWNCODE"]) :
                            (vDataTable.Columns.Contains("oaccount") ?
                                StringWithoutTrim(row["oaccount"]) :
                                string.Empty),
                        FIBSACCT = vDataTable.Columns.Contains("FIBSACCT") ?
                            StringWithoutTrim(row["FIBSACCT"]) :
                            (vDataTable.Columns.Contains("fibsacc") ?
                                StringWithoutTrim(row["fibsacc"]) :
                                string.Empty),
                        BRCODE = vDataTable.Columns.Contains("BRCODE") ? String(row["BRCODE"]) : "",
                        CTERMCODE = vDataTable.Columns.Contains("CTERMCODE") ? String(row["CTERMCODE"]) : "",
                        FIBSTYPE = vDataTable.Columns.Contains("FIBSTYPE") ? String(row["FIBSTYPE"]) : "",
                        CODE = vDataTable.Columns.Contains("CODE") ? String(row["CODE"]) : "",
                        FAMILY = vDataTable.Columns.Contains("FAMILY") ? String(row["FAMILY"]) :"",
                        SUBCODE = vDataTable.Columns.Contains("SUBCODE") ? String(row["SUBCODE"]) : "",
                        GROUPCODE = vDataTable.Columns.Contains("GROUPCODE") ? String(row["GROUPCODE"]) : "",
                        SUBFAMILY = vDataTable.Columns.Contains("SUBFAMILY") ? String(row["SUBFAMILY"]) : "",
                        CINTRODUCERCODE = vDataTable.Columns.Contains("CINTRODUCERCODE") ? String(row["CINTRODUCERCODE"]) : "",
                        CRELATIONSHIPCODE = vDataTable.Columns.Contains("CRELATIONSHIPCODE") ? String(row["CRELATIONSHIPCODE"]) : "",
                        DEALERCODE = vDataTable.Columns.Contains("DEALERCODE") ? String(row["DEALERCODE"]) : "",
                        TOTALRECORDS = vDataTable.Columns.Contains("TOTALRECORDS") ? Int64(row["TOTALRECORDS"]) : 0,
                        TOMailAddress = vDataTable.Columns.Contains("TOMailAddress") ? String(row["TOMailAddress"]) : "",
                        CCMailAddress = vDataTable.Columns.Contains("CCMailAddress") ? String(row["CCMailAddress"]) : "",
                        BCCMailAddress = vDataTable.Columns.Contains("BCCMailAddress") ? String(row["BCCMailAddress"]) : "",
                        RECORDNUMBER = vDataTable.Rows.IndexOf(row) + 1,
                    }).ToList();

                    #endregion

                }
            }
            finally
            {
            }
            return vList;
        }

        /// <summary>
        /// Logs an OptionHistory entry chosen by Option, then starts three tasks together: the main
        /// detail query mapped by FillDelSharesDemat, an optional second detail query using the
        /// Exch* criteria, and the demat-transaction query mapped by FillDelSharesDelDtls. After
        /// WaitAll, rows from the second query are appended after the main ones, and the two lists
        /// are packed as byte arrays in a fixed order for Compressor.Execute.
        /// </summary>
        public clsZipFile getDelSharesDemat(DelSharesDematCriteria objDelSharesDematCriteria)
        {
            DataTable dt;
            List<NotionalProfitLossDerEntity> NotionalProfitLossDerEntityL;
            List<DelSharesDematEntity> DelSharesDematEntityL;
            List<ListContainer> vParameter = new List<ListContainer>();

            if (objDelSharesDematCriteria.Option.Equals("L"))
            {
                // The text sent to OptionHistory holds the transaction date formatted as
                // dd/MM/yyyy; only in this L branch does the filtered case add the OOWNCODE after
                // a Client< marker, the other branches send the same text whether or not a filter
                // is set.
                if (string.IsNullOrWhiteSpace(objDelSharesDematCriteria.ClientFilter) && string.IsNullOrWhiteSpace(objDelSharesDematCriteria.ScripFilter))
                {
                    DAL.dalLDClassLibrary clscom = new DAL.dalLDClassLibrary(CurrUserObj);
                    clscom.OptionHistory("MIS", "DELSHORT -> Trans On " + Convert.ToDateTime(objDelSharesDematCriteria.TransactionDate).ToString("dd/MM/yyyy"), 216, "N", "", "", 0, true, 1);

                }
                else
                {
                    DAL.dalLDClassLibrary clscom = new DAL.dalLDClassLibrary(CurrUserObj);
                    clscom.OptionHistory("MIS", "DELSHORT -> Trans On " + Convert.ToDateTime(objDelSharesDematCriteria.TransactionDate).ToString("dd/MM/yyyy") + " Client<" + objDelSharesDematCriteria.OOWNCODE, 216, "N", "", "", 0, true, 1);
                }
            }
            else if (objDelSharesDematCriteria.Option.Equals("I"))
            {
                // Both arms here send identical arguments to OptionHistory, so the client and
                // scrip filters make no difference to what is logged for option I.
                if (string.IsNullOrWhiteSpace(objDelSharesDematCriteria.ClientFilter) && string.IsNullOrWhiteSpace(objDelSharesDematCriteria.ScripFilter))
                {
                    DAL.dalLDClassLibrary clscom = new DAL.dalLDClassLibrary(CurrUserObj);
                    clscom.OptionHistory("MIS", "DELSUMM -> Trans On " + Convert.ToDateTime(objDelSharesDematCriteria.TransactionDate).ToString("dd/MM/yyyy"), 179, "N", "", "", 0, true, 1);

                }
                else
                {

                    DAL.dalLDClassLibrary clscom = new DAL.dalLDClassLibrary(CurrUserObj);
                    clscom.OptionHistory("MIS", "DELSUMM -> Trans On " + Convert.ToDateTime(objDelSharesDematCriteria.TransactionDate).ToString("dd/MM/yyyy"), 179, "N", "", "", 0, true, 1);
                }
            }
            else if (objDelSharesDematCriteria.Option.Equals("S"))
            {
                // As with option I, the filtered and unfiltered arms pass the same text and
                // number, so only the transaction date varies in the entry written for option S.
                if (string.IsNullOrWhiteSpace(objDelSharesDematCriteria.ClientFilter) && string.IsNullOrWhiteSpace(objDelSharesDematCriteria.ScripFilter))
                {
                    DAL.dalLDClassLibrary clscom = new DAL.dalLDClassLibrary(CurrUserObj);
                    clscom.OptionHistory("MIS", "TRACK -> Trans On " + Convert.ToDateTime(objDelSharesDematCriteria.TransactionDate).ToString("dd/MM/yyyy"), 271, "N", "", "", 0, true, 1);

                }
                else
                {
                    DAL.dalLDClassLibrary clscom = new DAL.dalLDClassLibrary(CurrUserObj);
                    clscom.OptionHistory("MIS", "TRACK -> Trans On " + Convert.ToDateTime(objDelSharesDematCriteria.TransactionDate).ToString("dd/MM/yyyy"), 271, "N", "", "", 0, true, 1);
                }
            }

            // dt2 starts as an empty table so the merge check after WaitAll sees zero rows
            // whenever the second task skips its query.
            dt = new DataTable();
            DataTable dt2 = new DataTable();
            // The task lambdas write dt, dt2 and both result lists, which the code below reads
            // only after Task.WaitAll returns, so every read happens after every write.
            List<Task> tasks = new List<Task>();
            DelSharesDematEntityL = new List<DelSharesDematEntity>();
            NotionalProfitLossDerEntityL = new List<NotionalProfitLossDerEntity>();

            int indexOut = 0;
            // Main detail query, taking every filter from the criteria including tcProductFilter
            // and the current time; its rows become the first part of
            // NotionalProfitLossDerEntityL.
            tasks.Add(System.Threading.Tasks.Task.Factory.StartNew((incomingData) =>
            {
                dt = new DAL.dalDelSharesDemat(CurrUserObj).getDelShareDematDtls(objDelSharesDematCriteria.AngleSelection, objDelSharesDematCriteria.Datasessionid, objDelSharesDematCriteria.Backend, objDelSharesDematCriteria.Mainstring, objDelSharesDematCriteria.Substring, objDelSharesDematCriteria.Onlymismatch, objDelSharesDematCriteria.ShortageCriteria, objDelSharesDematCriteria.Exchangecode, objDelSharesDematCriteria.Booktypecode, objDelSharesDematCriteria.Startsettlement, objDelSharesDematCriteria.NodelivFilter, objDelSharesDematCriteria.ShrinoutFilter, objDelSharesDematCriteria.DematFilter, objDelSharesDematCriteria.SaudaFilter, objDelSharesDematCriteria.ClientFilter, objDelSharesDematCriteria.ScripFilter, objDelSharesDematCriteria.FirmFilter, objDelSharesDematCriteria.tcProductFilter, System.DateTime.Now);
                // This assignment replaces the empty list created above, so the list holds exactly
                // the rows of dt, or is null if the DAL returns a null table.
                NotionalProfitLossDerEntityL = FillDelSharesDemat(dt);
            }, indexOut));
            indexOut += 1;
            // The second query runs only for FOStockWise forms with AngleSelection 22; for any
            // other form or angle this task finishes without work and dt2 stays empty.
            tasks.Add(System.Threading.Tasks.Task.Factory.StartNew((incomingData) =>
            {
                // Differs from the first query only in using ExchAngleSelection and the
                // Exch-prefixed no-delivery, shares-in-out, demat and sauda filters; all other
                // arguments match the main query.
                if (objDelSharesDematCriteria.FormType == FormTypeName.FOStockWise && objDelSharesDematCriteria.AngleSelection == 22)
                {
                    dt2 = new DAL.dalDelSharesDemat(CurrUserObj).getDelShareDematDtls(objDelSharesDematCriteria.ExchAngleSelection, objDelSharesDematCriteria.Datasessionid, objDelSharesDematCriteria.Backend, objDelSharesDematCriteria.Mainstring, objDelSharesDematCriteria.Substring, objDelSharesDematCriteria.Onlymismatch, objDelSharesDematCriteria.ShortageCriteria, objDelSharesDematCriteria.Exchangecode, objDelSharesDematCriteria.Booktypecode, objDelSharesDematCriteria.Startsettlement, objDelSharesDematCriteria.ExchNodelivFilter, objDelSharesDematCriteria.ExchShrinoutFilter, objDelSharesDematCriteria.ExchDematFilter, objDelSharesDematCriteria.ExchSaudaFilter, objDelSharesDematCriteria.ClientFilter, objDelSharesDematCriteria.ScripFilter, objDelSharesDematCriteria.FirmFilter, objDelSharesDematCriteria.tcProductFilter, System.DateTime.Now);
                }
            }, indexOut));
            indexOut += 1;
            // The demat-transaction query always runs, independent of form type, and its result is
            // mapped by FillDelSharesDelDtls rather than FillDelSharesDemat.
            tasks.Add(System.Threading.Tasks.Task.Factory.StartNew((incomingData) =>
            {
                DataTable dtDemat = new DAL.dalDelSharesDemat(CurrUserObj).getDematTransDtls(objDelSharesDematCriteria.DematFilter, objDelSharesDematCriteria.DematAngleselection, objDelSharesDematCriteria.ClientFilter, objDelSharesDematCriteria.ScripFilter);
                DelSharesDematEntityL = FillDelSharesDelDtls(dtDemat);
            }, indexOut));

            try
            {
                // WaitAll blocks until every task ends and wraps any task failures in one
                // AggregateException.
                System.Threading.Tasks.Task.WaitAll(tasks.ToArray());
            }
            catch (AggregateException ex)
            {
                // Every inner exception contributes its message, a newline and its stack trace,
                // and the combined text is thrown as a plain Exception, so callers see one message
                // covering all failed tasks and not the original exception types.
                var message = string.Empty;
                foreach (var item in ex.InnerExceptions)
                {
                    message = message + item.Message + "\n" + item.StackTrace;
                }
                throw new Exception(message);
            }
            // Merging happens here, after WaitAll, rather than inside the second task, so the
            // appended rows always follow all rows of the main query; with an empty dt2 nothing is
            // added.
            if (dt2 != null && dt2.Rows.Count > 0)
                NotionalProfitLossDerEntityL.AddRange(FillDelSharesDemat(dt2));

            // The order of the byte arrays fixes each list's position in vParameter: first
            // NotionalProfitLossDerEntityL, second DelSharesDematEntityL; swapping them changes
            // which list sits in which slot.
            vParameter = Compressor.AddCollection(new byte[][] {
                Compressor.ExeByte(NotionalProfitLossDerEntityL),
                Compressor.ExeByte(DelSharesDematEntityL),});

            // Returns what Compressor.Execute builds from the two-entry collection, with the same
            // true argument used by getClientList.
            return Compressor.Execute(vParameter, true);
        }

        /// <summary>
        /// Runs only the demat-transaction query with the demat filter, demat angle, client filter
        /// and scrip filter, and returns the raw table without FillDelSharesDelDtls.
        /// </summary>
        public DataTable getDematTransDtls(DelSharesDematCriteria objDelSharesDematCriteria)
        {
            DataTable vDataTable = new DAL.dalDelSharesDemat(CurrUserObj).getDematTransDtls(objDelSharesDematCriteria.DematFilter, objDelSharesDematCriteria.DematAngleselection, objDelSharesDematCriteria.ClientFilter, objDelSharesDematCriteria.ScripFilter);
            return vDataTable;
        }

        /// <summary>
        /// Raw-table version of the main detail query; unlike getDelSharesDemat it passes an empty
        /// string where tcProductFilter would go, so results may differ from that method for the
        /// same criteria.
        /// </summary>
        public DataTable getDelSharesDematDt(DelSharesDematCriteria objDelSharesDematCriteria)
        {
            DataTable vDataTable = new DataTable();
            // The new DataTable built just above is replaced by whatever the DAL returns, so a
            // null result is passed straight to the caller.
            vDataTable = new DAL.dalDelSharesDemat(CurrUserObj).getDelShareDematDtls(objDelSharesDematCriteria.AngleSelection, objDelSharesDematCriteria.Datasessionid, objDelSharesDematCriteria.Backend, objDelSharesDematCriteria.Mainstring, objDelSharesDematCriteria.Substring, objDelSharesDematCriteria.Onlymismatch, objDelSharesDematCriteria.ShortageCriteria, objDelSharesDematCriteria.Exchangecode, objDelSharesDematCriteria.Booktypecode, objDelSharesDematCriteria.Startsettlement, objDelSharesDematCriteria.NodelivFilter, objDelSharesDematCriteria.ShrinoutFilter, objDelSharesDematCriteria.DematFilter, objDelSharesDematCriteria.SaudaFilter, objDelSharesDematCriteria.ClientFilter, objDelSharesDematCriteria.ScripFilter, objDelSharesDematCriteria.FirmFilter, string.Empty, System.DateTime.Now);
            return vDataTable;
        }

        /// <summary>
        /// Maps demat-transaction rows to DelSharesDematEntity; returns null for a null table and
        /// an empty list for a table without rows.
        /// </summary>
        public List<DelSharesDematEntity> FillDelSharesDelDtls(DataTable dt)
        {
            List<DelSharesDematEntity> List = null;

            if (dt != null)
            {
                // Every column is optional except TRANSFERDATE, which is read without a
                // Columns.Contains check, so any table passed here must have that column or the
                // row indexer throws. Text columns default to an empty string and numeric ones to
                // 0; VALLAN, TRFVALLAN and NORIGINATEDFROM are read as Int32, NTRANSACTION and
                // NSUBTRANSACTION as Int64, and quantities and SERIAL as Double.
                List = dt.Rows.Cast<DataRow>().Select(row => new Model.DelSharesDematEntity
                {
                    OOWNCODE = dt.Columns.Contains("OOWNCODE") ? StringWithoutTrim(row["OOWNCODE"]) : "",
                    DEMAT = dt.Columns.Contains("DEMAT") ? String(row["DEMAT"]) : "",
                    EXCHCODE = dt.Columns.Contains("EXCHCODE") ? String(row["EXCHCODE"]) : "",
                    EGROUP = dt.Columns.Contains("EGROUP") ? String(row["EGROUP"]) : "",
                    TRANSFERDATE = DateTime(row["TRANSFERDATE"]),
                    VALLAN = dt.Columns.Contains("VALLAN") ? Int32(row["VALLAN"]) : 0,
                    COMPCODE = dt.Columns.Contains("COMPCODE") ? String(row["COMPCODE"]) : "",
                    SHORTSCRIP = dt.Columns.Contains("SHORTSCRIP") ? String(row["SHORTSCRIP"]) : "",
                    CLIENTNAME = dt.Columns.Contains("CLIENTNAME") ? String(row["CLIENTNAME"]) : "",
                    ISINCODE = dt.Columns.Contains("ISINCODE") ? String(row["ISINCODE"]) : "",
                    DIRCLINT = dt.Columns.Contains("DIRCLINT") ? String(row["DIRCLINT"]) : "",
                    DIRNAME = dt.Columns.Contains("DIRNAME") ? String(row["DIRNAME"]) : "",
                    RECQTY = dt.Columns.Contains("RECQTY") ? Double(row["RECQTY"]) : 0,
                    GIVQTY = dt.Columns.Contains("GIVQTY") ? Double(row["GIVQTY"]) : 0,
                    SERIAL = dt.Columns.Contains("SERIAL") ? Double(row["SERIAL"]) : 0,
                    GIVDEPOSITORY = dt.Columns.Contains("GIVDEPOSITORY") ? String(row["GIVDEPOSITORY"]) : "",
                    RECDEPOSITORY = dt.Columns.Contains("RECDEPOSITORY") ? String(row["RECDEPOSITORY"]) : "",
                    DPCODE = dt.Columns.Contains("DPCODE") ? String(row["DPCODE"]) : "",
                    DPID = dt.Columns.Contains("DPID") ? String(row["DPID"]) : "",
                    TRANSFERFLAG = dt.Columns.Contains("TRANSFERFLAG") ? String(row["TRANSFERFLAG"]) : "",
                    TRFEGROUP = dt.Columns.Contains("TRFEGROUP") ? String(row["TRFEGROUP"]) : "",
                    TRFVALLAN = dt.Columns.Contains("TRFVALLAN") ? Int32(row["TRFVALLAN"]) : 0,
                    POOLTOPOOL = dt.Columns.Contains("POOLTOPOOL") ? String(row["POOLTOPOOL"]) : "",
                    NEWTRANSACTION = dt.Columns.Contains("NEWTRANSACTION") ? Double(row["NEWTRANSACTION"]) : 0,
                    NORIGINATEDFROM = dt.Columns.Contains("NORIGINATEDFROM") ? Int32(row["NORIGINATEDFROM"]) : 0,
                    BOOKTYPE = dt.Columns.Contains("BOOKTYPE") ? String(row["BOOKTYPE"]) : "",
                    CROCODE = dt.Columns.Contains("CROCODE") ? String(row["CROCODE"]) : "",
                    CRONAME = dt.Columns.Contains("CRONAME") ? String(row["CRONAME"]) : "",
                    CZOCODE = dt.Columns.Contains("CZOCODE") ? String(row["CZOCODE"]) : "",
                    CZONAME = dt.Columns.Contains("CZONAME") ? String(row["CZONAME"]) : "",
                    CBRANCHNAME = dt.Columns.Contains("CBRANCHNAME") ? String(row["CBRANCHNAME"]) : "",
                    Cfamilyname = dt.Columns.Contains("Cfamilyname") ? String(row["Cfamilyname"]) : "",
                    Csubfamilyname = dt.Columns.Contains("Csubfamilyname") ? String(row["Csubfamilyname"]) : "",
                    Cdealername = dt.Columns.Contains("Cdealername") ? String(row["Cdealername"]) : "",
                    Cteamleadername = dt.Columns.Contains("Cteamleadername") ? String(row["Cteamleadername"]) : "",
                    Cintroducername = dt.Columns.Contains("Cintroducername") ? String(row["Cintroducername"]) : "",
                    Crelationshipname = dt.Columns.Contains("Crelationshipname") ? String(row["Crelationshipname"]) : "",
                    Cnationalheadcode = dt.Columns.Contains("Cnationalheadcode") ? String(row["Cnationalheadcode"]) : "",
                    Cnationalheadname = dt.Columns.Contains("Cnationalheadname") ? String(row["Cnationalheadname"]) : "",
                    Cregionalheadcode = dt.Columns.Contains("Cregionalheadcode") ? String(row["Cregionalheadcode"]) : "",
                    Cregionalheadname = dt.Columns.Contains("Cregionalheadname") ? String(row["Cregionalheadname"]) : "",
                    Cregionalmanagercode = dt.Columns.Contains("Cregionalmanagercode") ? String(row["Cregionalmanagercode"]) : "",
                    Cregionalmanagername = dt.Columns.Contains("Cregionalmanagername") ? String(row["Cregionalmanagername"]) : "",
                    Careamanagercode = dt.Columns.Contains("Careamanagercode") ? String(row["Careamanagercode"]) : "",
                    Careamanagername = dt.Columns.Contains("Careamanagername") ? String(row["Careamanagername"]) : "",
                    Cbranchmanagercode = dt.Columns.Contains("Cbranchmanagercode") ? String(row["Cbranchmanagercode"]) : "",
                    Cbranchmanagername = dt.Columns.Contains("Cbranchmanagername") ? String(row["Cbranchmanagername"]) : "",
                    Cclusterheadcode = dt.Columns.Contains("Cclusterheadcode") ? String(row["Cclusterheadcode"]) : "",
                    Cclusterheadname = dt.Columns.Contains("Cclusterheadname") ? String(row["Cclusterheadname"]) : "",
                    Cteammanagercode = dt.Columns.Contains("Cteammanagercode") ? String(row["Cteammanagercode"]) : "",
                    Cteammanagername = dt.Columns.Contains("Cteammanagername") ? String(row["Cteammanagername"]) : "",
                    NTRANSACTION = dt.Columns.Contains("NTRANSACTION") ? Int64(row["NTRANSACTION"]) : 0,
                    NSUBTRANSACTION = dt.Columns.Contains("NSUBTRANSACTION") ? Int64(row["NSUBTRANSACTION"]) : 0,

                }).ToList();
            }
            return List;
        }

        /// <summary>
        /// Maps detail-query rows to NotionalProfitLossDerEntity and is used for the main query,
        /// the second query and the print path; returns null for a null table.
        /// </summary>
        public List<NotionalProfitLossDerEntity> FillDelSharesDemat(DataTable dt)
        {
            List<NotionalProfitLossDerEntity> List = null;

            if (dt != null)
            {
                // Column keys are mostly lower case while some properties take other names, such
                // as Value from val, TotalInward from tinward, TotalOutward from toutward,
                // TeamLeader from teamleadername and RelationCode from relationshipmngname, so
                // renaming a query column needs a matching edit here. DataColumnCollection lookups
                // fall back to a case-insensitive match, so lower-case keys also find upper-case
                // columns. Missing columns give an empty string or 0; Settlement and ProductCode
                // are Int32, amounts and quantities Double.
                List = dt.Rows.Cast<DataRow>().Select(row => new Model.NotionalProfitLossDerEntity
                {
                    ClientCode = dt.Columns.Contains("clientcode") ? StringWithoutTrim(row["clientcode"]) : "",
                    ScripCode = dt.Columns.Contains("scripcode") ? StringWithoutTrim(row["scripcode"]) : "",
                    ExchangeName = dt.Columns.Contains("exchange") ? String(row["exchange"]) : "",
                    BookType = dt.Columns.Contains("booktype") ? String(row["booktype"]) : "",
                    Settlement = dt.Columns.Contains("settlement") ? Int32(row["settlement"]) : 0,
                    ScripName = dt.Columns.Contains("scrip") ? String(row["scrip"]) : "",
                    ISINCode = dt.Columns.Contains("isincode") ? String(row["isincode"]) : "",
                    ClientName = dt.Columns.Contains("clientname") ? String(row["clientname"]) : "",
                    Family = dt.Columns.Contains("family") ? String(row["family"]) : "",
                    BrCode = dt.Columns.Contains("brcode") ? String(row["brcode"]) : "",
                    SubFamily = dt.Columns.Contains("subfamily") ? String(row["subfamily"]) : "",
                    DealerCode = dt.Columns.Contains("dealercode") ? String(row["dealercode"]) : "",
                    TeamLeader = dt.Columns.Contains("teamleadername") ? String(row["teamleadername"]) : "",
                    IntroCode = dt.Columns.Contains("introducername") ? String(row["introducername"]) : "",
                    RelationCode = dt.Columns.Contains("relationshipmngname") ? String(row["relationshipmngname"]) : "",
                    LASClient = dt.Columns.Contains("lasclient") ? String(row["lasclient"]) : "",
                    Mobile = dt.Columns.Contains("mobile") ? String(row["mobile"]) : "",
                    SendSMS = dt.Columns.Contains("sendsms") ? String(row["sendsms"]) : "",
                    Indicator = dt.Columns.Contains("indicator") ? String(row["indicator"]) : "",
                    Value = dt.Columns.Contains("val") ? Double(row["val"]) : 0,
                    STDNo = dt.Columns.Contains("stdno") ? String(row["stdno"]) : "",
                    Tel1 = dt.Columns.Contains("tel1") ? String(row["tel1"]) : "",
                    Tel2 = dt.Columns.Contains("tel2") ? String(row["tel2"]) : "",
                    City = dt.Columns.Contains("city") ? String(row["city"]) : "",
                    State = dt.Columns.Contains("state") ? String(row["state"]) : "",
                    DelQty = dt.Columns.Contains("delqty") ? Double(row["delqty"]) : 0,
                    DelValue = dt.Columns.Contains("delvalue") ? Double(row["delvalue"]) : 0,
                    BuySell = dt.Columns.Contains("buysell") ? String(row["buysell"]) : "",
                    ProductCode = dt.Columns.Contains("productcode") ? Int32(row["productcode"]) : 0,
                    PInward = dt.Columns.Contains("pinward") ? Double(row["pinward"]) : 0,
                    DInward = dt.Columns.Contains("dinward") ? Double(row["dinward"]) : 0,
                    TotalInward = dt.Columns.Contains("tinward") ? Double(row["tinward"]) : 0,
                    ActInward = dt.Columns.Contains("actinward") ? Double(row["actinward"]) : 0,
                    POutward = dt.Columns.Contains("poutward") ? Double(row["poutward"]) : 0,
                    DOutward = dt.Columns.Contains("doutward") ? Double(row["doutward"]) : 0,
                    TotalOutward = dt.Columns.Contains("toutward") ? Double(row["toutward"]) : 0,
                    ActOutward = dt.Columns.Contains("actoutward") ? Double(row["actoutward"]) : 0,
                    Mismatch = dt.Columns.Contains("mismatch") ? Double(row["mismatch"]) : 0,
                    PowerofAttorny = dt.Columns.Contains("powerofattorney") ? String(row["powerofattorney"]) : "",
                    SMSMessage = dt.Columns.Contains("smsmessage") ? String(row["smsmessage"]) : "",
                    CROCODE = dt.Columns.Contains("CROCODE") ? String(row["CROCODE"]) : "",
                    CRONAME = dt.Columns.Contains("CRONAME") ? String(row["CRONAME"]) : "",
                    CZOCODE = dt.Columns.Contains("CZOCODE") ? String(row["CZOCODE"]) : "",
                    CZONAME = dt.Columns.Contains("CZONAME") ? String(row["CZONAME"]) : "",
                    CBRANCHNAME = dt.Columns.Contains("CBRANCHNAME") ? String(row["CBRANCHNAME"]) : "",
                    Cfamilyname = dt.Columns.Contains("cfamilyname") ? String(row["cfamilyname"]) : "",
                    Csubfamilyname = dt.Columns.Contains("csubfamilyname") ? String(row["csubfamilyname"]) : "",
                    Cdealername = dt.Columns.Contains("cdealername") ? String(row["cdealername"]) : "",
                    Cteamleadername = dt.Columns.Contains("cteamleadername") ? String(row["cteamleadername"]) : "",
                    Cintroducername = dt.Columns.Contains("cintroducername") ? String(row["cintroducername"]) : "",
                    Crelationshipname = dt.Columns.Contains("crelationshipname") ? String(row["crelationshipname"]) : "",
                    Cnationalheadcode = dt.Columns.Contains("cnationalheadcode") ? String(row["cnationalheadcode"]) : "",
                    Cnationalheadname = dt.Columns.Contains("cnationalheadname") ? String(row["cnationalheadname"]) : "",
                    Cregionalheadcode = dt.Columns.Contains("cregionalheadcode") ? String(row["cregionalheadcode"]) : "",
                    Cregionalheadname = dt.Columns.Contains("cregionalheadname") ? String(row["cregionalheadname"]) : "",
                    Cregionalmanagercode = dt.Columns.Contains("cregionalmanagercode") ? String(row["cregionalmanagercode"]) : "",
                    Cregionalmanagername = dt.Columns.Contains("cregionalmanagername") ? String(row["cregionalmanagername"]) : "",
                    Careamanagercode = dt.Columns.Contains("careamanagercode") ? String(row["careamanagercode"]) : "",
                    Careamanagername = dt.Columns.Contains("careamanagername") ? String(row["careamanagername"]) : "",
                    Cbranchmanagercode = dt.Columns.Contains("cbranchmanagercode") ? String(row["cbranchmanagercode"]) : "",
                    Cbranchmanagername = dt.Columns.Contains("cbranchmanagername") ? String(row["cbranchmanagername"]) : "",
                    Cclusterheadcode = dt.Columns.Contains("cclusterheadcode") ? String(row["cclusterheadcode"]) : "",
                    Cclusterheadname = dt.Columns.Contains("cclusterheadname") ? String(row["cclusterheadname"]) : "",
                    Cteammanagercode = dt.Columns.Contains("cteammanagercode") ? String(row["cteammanagercode"]) : "",
                    Cteammanagername = dt.Columns.Contains("cteammanagername") ? String(row["cteammanagername"]) : "",
                    cLendborrowseries = dt.Columns.Contains("cLendborrowseries") ? String(row["cLendborrowseries"]) : "",
                    cNseseries = dt.Columns.Contains("cNseseries") ? String(row["cNseseries"]) : "",
                    cNsesymbol = dt.Columns.Contains("cNsesymbol") ? String(row["cNsesymbol"]) : "",
                    cBsecode = dt.Columns.Contains("cBsecode") ? String(row["cBsecode"]) : "",

                }).ToList();
                
            }
            return List;
        }
        /// <summary>
        /// Chooses one query by FormType and report type, maps it with the matching Fill method,
        /// narrows DelSharesDematStockWise rows by the sign of DelQty, prints through Ledger to
        /// FileName plus .tmp and returns ServerZip output of that path. Any FormType other than
        /// the three handled keeps the empty table and empty list, and no print method is called.
        /// </summary>
        public clsZipFile getDelSharesDematDosFile(string ClientCode, DelSharesDematCriteria objDelSharesDematCriteria)
        {
            List<NotionalProfitLossDerEntity> DelSharesDematEntityL = new List<NotionalProfitLossDerEntity>();
            DataTable DelSharesDematTable = new DataTable();
            List<DelSharesDematEntity> DelSharesDelList = null;

            // Both stock-wise forms restrict by the single ClientCode unless EntireAccounts is 1,
            // in which case both bounds stay empty.
            if ((objDelSharesDematCriteria.FormType == FormTypeName.DelSharesDematStockWise) || (objDelSharesDematCriteria.FormType == FormTypeName.FOStockWise))
            {

                string tcFOClientF = string.Empty;
                string tcFOClientT = string.Empty;

                // With EntireAccounts equal to 1 the two bounds are left empty even when
                // ClientCode is set, so the query is not restricted by ClientCode.
                if (objDelSharesDematCriteria.EntireAccounts == 1)
                {
                    tcFOClientF = string.Empty;
                    tcFOClientT = string.Empty;
                }
                else
                {
                    // The two forms place ClientCode in different slots: tcFOClientF goes where
                    // other calls pass ClientFilter and tcFOClientT where they pass ScripFilter.
                    // For example, FOStockWise with EntireAccounts 0 and ClientCode ABC sends an
                    // empty client filter and ABC as the scrip filter.
                    if (objDelSharesDematCriteria.FormType == FormTypeName.DelSharesDematStockWise)
                        tcFOClientF = ClientCode;
                    else if (objDelSharesDematCriteria.FormType == FormTypeName.FOStockWise)
                        tcFOClientT = ClientCode;
                }

                // For FOStockWise an empty tcReporttype selects the detail query and any other
                // value the demat-transaction query; tcReporttype is compared with == here but
                // with Equals further down.
                if (objDelSharesDematCriteria.FormType == FormTypeName.FOStockWise)
                {
                    // Passes an empty product filter and the current time, matching
                    // getDelSharesDematDt except that the two client-bound slots come from
                    // tcFOClientF and tcFOClientT.
                    if (objDelSharesDematCriteria.tcReporttype == "")
                    {
                        DelSharesDematTable = new DAL.dalDelSharesDemat(CurrUserObj).getDelShareDematDtls(objDelSharesDematCriteria.AngleSelection, objDelSharesDematCriteria.Datasessionid, objDelSharesDematCriteria.Backend, objDelSharesDematCriteria.Mainstring, objDelSharesDematCriteria.Substring, objDelSharesDematCriteria.Onlymismatch, objDelSharesDematCriteria.ShortageCriteria, objDelSharesDematCriteria.Exchangecode, objDelSharesDematCriteria.Booktypecode, objDelSharesDematCriteria.Startsettlement, objDelSharesDematCriteria.NodelivFilter, objDelSharesDematCriteria.ShrinoutFilter, objDelSharesDematCriteria.DematFilter, objDelSharesDematCriteria.SaudaFilter, tcFOClientF, tcFOClientT, objDelSharesDematCriteria.FirmFilter, string.Empty, System.DateTime.Now);

                    }
                    else
                    {
                        // The demat-transaction query takes the bounds in its client and scrip
                        // positions, in the same order as the detail query.
                        DelSharesDematTable = new DAL.dalDelSharesDemat(CurrUserObj).getDematTransDtls(objDelSharesDematCriteria.DematFilter, objDelSharesDematCriteria.DematAngleselection, tcFOClientF, tcFOClientT);
                    }
                }
                else
                {
                    // DelSharesDematStockWise always uses the detail query, with ClientCode in the
                    // client position unless all accounts were requested.
                    DelSharesDematTable = new DAL.dalDelSharesDemat(CurrUserObj).getDelShareDematDtls(objDelSharesDematCriteria.AngleSelection, objDelSharesDematCriteria.Datasessionid, objDelSharesDematCriteria.Backend, objDelSharesDematCriteria.Mainstring, objDelSharesDematCriteria.Substring, objDelSharesDematCriteria.Onlymismatch, objDelSharesDematCriteria.ShortageCriteria, objDelSharesDematCriteria.Exchangecode, objDelSharesDematCriteria.Booktypecode, objDelSharesDematCriteria.Startsettlement, objDelSharesDematCriteria.NodelivFilter, objDelSharesDematCriteria.ShrinoutFilter, objDelSharesDematCriteria.DematFilter, objDelSharesDematCriteria.SaudaFilter, tcFOClientF, tcFOClientT, objDelSharesDematCriteria.FirmFilter, string.Empty, System.DateTime.Now);
                }
            }
            else if (objDelSharesDematCriteria.FormType == FormTypeName.NotionalProfitLossDer)
            {
                // NotionalProfitLossDer ignores ClientCode and EntireAccounts and uses the
                // criteria's own ClientFilter and ScripFilter.
                DelSharesDematTable = new DAL.dalDelSharesDemat(CurrUserObj).getDelShareDematDtls(objDelSharesDematCriteria.AngleSelection, objDelSharesDematCriteria.Datasessionid, objDelSharesDematCriteria.Backend, objDelSharesDematCriteria.Mainstring, objDelSharesDematCriteria.Substring, objDelSharesDematCriteria.Onlymismatch, objDelSharesDematCriteria.ShortageCriteria, objDelSharesDematCriteria.Exchangecode, objDelSharesDematCriteria.Booktypecode, objDelSharesDematCriteria.Startsettlement, objDelSharesDematCriteria.NodelivFilter, objDelSharesDematCriteria.ShrinoutFilter, objDelSharesDematCriteria.DematFilter, objDelSharesDematCriteria.SaudaFilter, objDelSharesDematCriteria.ClientFilter, objDelSharesDematCriteria.ScripFilter, objDelSharesDematCriteria.FirmFilter, string.Empty, System.DateTime.Now);
            }

            // Only FOStockWise with tcReporttype exactly DelShareDtls fills DelSharesDelList;
            // every other case fills DelSharesDematEntityL and leaves DelSharesDelList null.
            if (objDelSharesDematCriteria.FormType == FormTypeName.FOStockWise && objDelSharesDematCriteria.tcReporttype.Equals("DelShareDtls"))
                DelSharesDelList = FillDelSharesDelDtls(DelSharesDematTable);
            else
                DelSharesDematEntityL = FillDelSharesDemat(DelSharesDematTable);

            // The sign filter applies to DelSharesDematStockWise only; rows with DelQty of 0 are
            // dropped by both the POSITIVE and NEGETIVE choices, and a status matching neither
            // keeps all rows.
            if (objDelSharesDematCriteria.FormType == FormTypeName.DelSharesDematStockWise)
            {
                // Contains is a case-sensitive substring test, so a status value holding POSITIVE
                // anywhere selects DelQty greater than 0, checked before the NEGETIVE test.
                if (objDelSharesDematCriteria.cDeliveryStatus.Contains("POSITIVE"))
                    DelSharesDematEntityL = DelSharesDematEntityL.Where(entity => entity.DelQty > 0).ToList();
                else if (objDelSharesDematCriteria.cDeliveryStatus.Contains("NEGETIVE"))
                    DelSharesDematEntityL = DelSharesDematEntityL.Where(entity => entity.DelQty < 0).ToList();
            }
            // Ledger receives the transaction date, output file, copy count, and the user's
            // financial year and company name before a print method is called.
            BLL.DosReports.QweryData.ClientWiseDetails.DelSharesDematDosPrint.Ledger prinprisariobj = new BLL.DosReports.QweryData.ClientWiseDetails.DelSharesDematDosPrint.Ledger(CurrUserObj);
            prinprisariobj.tdStartdate = objDelSharesDematCriteria.TransactionDate;
            // The .tmp suffix is added to FileName here, and this same path is what
            // ServerZip.fnZipData receives at the end.
            prinprisariobj.tcOutputfile = objDelSharesDematCriteria.FileName + ".tmp";
            prinprisariobj.tnTotcopies = objDelSharesDematCriteria.NoOfCopies;
            prinprisariobj.gcFinancialyear = CurrUserObj.FinancialYear;
            prinprisariobj.gcFirmname = CurrUserObj.CompanyName;

            // Only the exact value OutputBM is passed through as the report selection; every other
            // ReportType, including empty, becomes PrintClient.
            if (objDelSharesDematCriteria.ReportType == "OutputBM")
                prinprisariobj.tcReportselect = objDelSharesDematCriteria.ReportType;
            else
                prinprisariobj.tcReportselect = "PrintClient";

            // DelSharesDematStockWise and NotionalProfitLossDer print the FillDelSharesDemat list
            // by client with PrintBodyByClient.
            if (objDelSharesDematCriteria.FormType == FormTypeName.DelSharesDematStockWise || objDelSharesDematCriteria.FormType == FormTypeName.NotionalProfitLossDer)
                prinprisariobj.PrintBodyByClient(DelSharesDematEntityL, objDelSharesDematCriteria, ClientCode);
            else if (objDelSharesDematCriteria.FormType == FormTypeName.FOStockWise)
            {
                // FOStockWise prints by scrip from the FillDelSharesDemat list when tcReporttype
                // is empty, otherwise it prints scrip details from DelSharesDelList.
                if (objDelSharesDematCriteria.tcReporttype.Equals(""))
                    prinprisariobj.PrintBodyByScrip(DelSharesDematEntityL, objDelSharesDematCriteria, ClientCode);
                else
                    prinprisariobj.PrintBodyByScripDetails(DelSharesDelList, objDelSharesDematCriteria, ClientCode);
            }
            // The returned clsZipFile comes from the path held in tcOutputfile, which is FileName
            // with .tmp appended.
            return ServerZip.fnZipData(prinprisariobj.tcOutputfile);
        }
    }
}
