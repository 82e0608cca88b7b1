/*
 * Reads and saves bank pledgee master rows and the per-scrip pledge settings under each pledgee,
 * in Oracle tables whose names are prefixed with the current user's firm number. The three read
 * methods first pass a text of a package call and a number to OptionHistory. They then build
 * either a plain SELECT or an anonymous PL/SQL block, run it through the Enterprise Library
 * `_database`, and return the rows as a DataSet. The two write methods open a transaction on
 * `doLD.gcConn`, run concatenated or array-bound DML, and commit. On failure they roll back, raise
 * a new exception and, once inside their try, call `DBConnection.Kill(doLD)` in `finally`.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;

using Oracle.ManagedDataAccess.Client;


using Ldcommon;
namespace DAL
{
    public partial class dalBankPledgeMaster
    {
        /// <summary>
        /// Enterprise Library database resolved for the current user. Only the three read methods
        /// use it; both write methods go through `doLD.gcConn` instead.
        /// </summary>
        private Database _database;
        Model.modUser _CurrUserObj = null;

        /// <summary>
        /// Supplies `gcConn`, the Oracle connection on which the write methods begin their
        /// transactions. The same object is handed to `DBConnection.Initconnection` here and to
        /// `DBConnection.Kill` after each write.
        /// </summary>
        Ldcommon.ldclasslibrary doLD = null;


        /// <summary>
        /// The user is stored first because both `DBHelper.GetDatabase` and
        /// `DBConnection.Initconnection` receive it through `CurrUserObj`. `doLD` is created before
        /// `Initconnection` so it can be passed in.
        /// </summary>
        public dalBankPledgeMaster(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;

            doLD = new Ldcommon.ldclasslibrary();
            _database = DBHelper.GetDatabase(CurrUserObj);

            string connection = DBConnection.Initconnection(CurrUserObj, doLD, "");
        }
        #region UDF

        /// <summary>
        /// Every table name comes from `FirmNumber` on this object, and the write methods derive
        /// the stored year from its `FinancialYear`.
        /// </summary>
        private Model.modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a '...' SQL literal; for example,
        /// A'B becomes A''B. Null stays null, and string concatenation turns it into nothing, so a
        /// null code produces the literal ''.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #endregion

        #region Run-Query
        /// <summary>
        /// Picks one of three filters. If `vRecordnumber` is null, it returns rows with NPREFERENCE
        /// &gt; 0: only one row when `AllRecords` is false, and the query is passed through
        /// `DBHelper.QueryCreator` with the firm. `SearchRecord` is not consulted in that case. If
        /// a record number is given and `SearchRecord` is true, it matches on CPLEDGEECODE.
        /// Otherwise it matches NPREFERENCE to the record number. `Count` is always 0.
        /// </summary>
        public DataSet getBankPledgeMaster(int? vRecordnumber, bool AllRecords, out int Count, bool SearchRecord, string lcPledgeCode)
        {
            // Text of the package call with the pledgee code, handed to OptionHistory with 2629
            // before the query itself is built or run.
            string _STRSQLQuery1 = "BEGIN PKG_LD_SPBANK_PLEDGE.USP_GET_BANKPLEDGEMASTER(v_cpledgeecode => '" + SqlText(lcPledgeCode) + "');end;";
            new dalLDClassLibrary(CurrUserObj).OptionHistory("1", _STRSQLQuery1, 2629, "", "", "", 0, true);

            DataSet _DS = new DataSet();
            DbCommand _DBCommand = null;
            string Query = string.Empty;

            try
            {
                // `Count` is assigned here and never changed, so callers always receive 0.
                Count = 0;
                // Column list shared by all three branches. Each branch appends its own FROM
                // clause, so a FirmNumber of 01 reads table 01_SBANK_PLEDGE.
                Query = "SELECT CPLEDGEECODE, CPLEDGEENAME, NFUNDING, ";
                Query = Query + "CAGREEMENTNO, CAGREEMENTCLOSUREDATE, ";
                Query = Query + "CPLEDGEEDPID, CPLEDGEECLTID, ";
                Query = Query + "NPREFERENCE, NEXCH, ";
                Query = Query + "CENTCD, NFINYEAR, ";
                Query = Query + "CUSER ";

                if (!vRecordnumber.HasValue)
                {
                    Query = Query + "FROM " + CurrUserObj.FirmNumber + "_SBANK_PLEDGE ";
                    // `1 = 1` lets every following condition begin with AND.
                    Query = Query + "WHERE 1 = 1 ";
                    Query = Query + "AND NPREFERENCE > 0 ";
                    if (!AllRecords)
                    {
                        // With no ORDER BY, the single row kept is whichever one Oracle returns
                        // first.
                        Query = Query + "AND ROWNUM = 1 ";
                    }
                    // Only this branch goes through `QueryCreator`, which receives the SELECT text
                    // and a named firm argument; its return value replaces `Query`.
                    Query = DBHelper.QueryCreator(new string[] { Query, "v_cfirm => '" + CurrUserObj.FirmNumber + "'" });
                }
                else if (SearchRecord)
                {
                    Query = Query + "FROM " + CurrUserObj.FirmNumber + "_SBANK_PLEDGE ";
                    Query = Query + "WHERE 1 = 1 ";
                    Query = Query + "AND CPLEDGEECODE = '" + SqlText(lcPledgeCode) + "'";
                }
                else
                {
                    Query = Query + "FROM " + CurrUserObj.FirmNumber + "_SBANK_PLEDGE ";
                    Query = Query + "WHERE 1 = 1 ";
                    // The nullable int is concatenated as a number; for example, 3 gives
                    // `NPREFERENCE = 3`.
                    Query = Query + "AND NPREFERENCE = " + vRecordnumber;
                }

                _DBCommand = _database.GetSqlStringCommand(Query);

                DBHelper.AddCursor(ref _DBCommand, "irefcursor");

                DBHelper.AddCursor(ref _DBCommand, "irefcursor");
                // Replaces the empty DataSet created above. If execution throws, the exception
                // leaves the method after `finally`, so the empty DataSet is never returned.
                _DS = _database.ExecuteDataSet(_DBCommand);
            }
            finally
            {
                // Runs on success and on failure; the null check covers a failure before
                // `GetSqlStringCommand` has produced a command.
                if (_DBCommand != null)
                    _DBCommand.Dispose();
            }
            return _DS;
        }

        #region Bank Pledge Scrip
        /// <summary>
        /// `tnExchPledge == 1` requests face value and quantity columns, with `v_nexch =&gt; 1` and
        /// a filter on NVALFACTOR &gt;= 0. Any other value, not only 55, requests the three COMMON
        /// POA margin columns, with `v_nexch =&gt; 55` and a filter on COMMON_NET_POA_MARGIN &gt;=
        /// 0. Both branches keep NELIGIBLE 0 or 1 and NMAXLIMIT &gt;= 0, order by CSCRIPCODE, and
        /// pass the pledgee code.
        /// </summary>
        public DataSet getBankPledgeScrip(string tcPledgeeCode, int tnExchPledge)
        {
            // Logged with 2631; the same number is used when `BankPledgeScripSave` logs its non-55
            // path.
            string _STRSQLQuery1 = "BEGIN PKG_LD_SPBANK_PLEDGE.SP_GET_BANKPLEDGESCRIP(v_cpledgeecode => '" + SqlText(tcPledgeeCode) + "');end;";
            new dalLDClassLibrary(CurrUserObj).OptionHistory("1", _STRSQLQuery1, 2631, "", "", "", 0, true);

            DataSet _DS = new DataSet();
            DbCommand _DBCommand = null;
            string Query = string.Empty;

            try
            {
                if (tnExchPledge == 1) //NSDL
                {
                    Query = "BEGIN PKG_LD_SPBANK_PLEDGE.SP_GET_BANKPLEDGESCRIP(";
                    Query = Query + " irefcursor => :irefcursor,";
                    // The column list is one quoted string argument to the procedure. The name
                    // CPLDEGEENAME is spelled the same way as the model property filled in
                    // `BankPledgeScripSave`.
                    Query = Query + "v_ccolumns => 'CPLEDGEECODE, CPLDEGEENAME, ";
                    Query = Query + "CPLEDGEDPID, CPLEDGECLTID, ";
                    Query = Query + "CSCRIPCODE, CSCRIPNAME, ";
                    Query = Query + "NQUANTITY, NFACEVALUE, ";
                    Query = Query + "NVALFACTOR, CISIN, ";
                    Query = Query + "NELIGIBLE, ";
                    Query = Query + "NMAXLIMIT',";
                    Query = Query + "v_nexch => 1,";
                    Query = Query + "v_cfirm => '" + CurrUserObj.FirmNumber + "'";
                    Query = Query + ",";
                    // The filter is sent as a single quoted literal, so any condition added inside
                    // it that needs its own quotes must double them.
                    Query = Query + "v_cwhere => 'NELIGIBLE IN (0,1) ";
                    Query = Query + "AND NVALFACTOR >= 0 ";
                    Query = Query + "AND NMAXLIMIT >= 0',";
                    Query = Query + "v_corder => 'CSCRIPCODE',";
                    Query = Query + "v_cpledgeecode => '" + SqlText(tcPledgeeCode) + "'";
                    Query = Query + ");end;";
                }
                else
                {
                    // Same block as above, except for the column set, the exchange number and the
                    // margin filter.
                    Query = "BEGIN PKG_LD_SPBANK_PLEDGE.SP_GET_BANKPLEDGESCRIP(";
                    Query = Query + " irefcursor => :irefcursor,";
                    Query = Query + "v_ccolumns => 'CPLEDGEECODE, CPLDEGEENAME, ";
                    Query = Query + "CPLEDGEDPID, CPLEDGECLTID, ";
                    Query = Query + "CSCRIPCODE, CSCRIPNAME, NVALFACTOR, CISIN, ";
                    Query = Query + "COMMON_COM_POA_MAGIN_EXCH, COMMON_COM_POA_MAGIN_DP, ";
                    Query = Query + "COMMON_NET_POA_MARGIN, ";
                    Query = Query + "NELIGIBLE, ";
                    Query = Query + "NMAXLIMIT',";
                    Query = Query + "v_nexch => 55,";
                    Query = Query + "v_cfirm => '" + CurrUserObj.FirmNumber + "'";
                    Query = Query + ",";
                    Query = Query + "v_cwhere => 'NELIGIBLE IN (0,1) ";
                    Query = Query + "AND COMMON_NET_POA_MARGIN >= 0 ";
                    Query = Query + "AND NMAXLIMIT >= 0',";
                    Query = Query + "v_corder => 'CSCRIPCODE',";
                    Query = Query + "v_cpledgeecode => '" + SqlText(tcPledgeeCode) + "'";
                    Query = Query + ");end;";
                }

                _DBCommand = _database.GetSqlStringCommand(Query);
                // The cursor name matches the `:irefcursor` placeholder inside the block.
                DBHelper.AddCursor(ref _DBCommand, "irefcursor");
                _DS = _database.ExecuteDataSet(_DBCommand);
            }
            finally
            {
                if (_DBCommand != null)
                    _DBCommand.Dispose();
            }
            return _DS;
        }

        /// <summary>
        /// Calls SP_GET_POA_PLEDGEESCRIP once. The DP code and DP id are passed twice, as the pos
        /// and the benf arguments. The other filters are NULL, the quantity range is 0 to 0, and
        /// the query option is '34'. `ExchangeMargin` is only tested for zero, so 2 and -1 both
        /// send 1. The same test picks which column the `v_CdpCodecount` fragment compares.
        /// </summary>
        public DataSet getPOAPledgeeScrip(string tcDPCode, string tcDPID, int ExchangeMargin, DateTime dApplyDate)
        {
            // Logged with 2882 before the full call is built.
            string _STRSQLQuery1 = "BEGIN PKG_LD_SPBANK_PLEDGE.SP_GET_POA_PLEDGEESCRIP(v_cposdpcode => '" + SqlText(tcDPCode) + "'," + "v_cposdpid => '" + SqlText(tcDPID) + "');end;";
            new dalLDClassLibrary(CurrUserObj).OptionHistory("1", _STRSQLQuery1, 2882, "", "", "", 0, true);

            DataSet _DS = new DataSet();
            DbCommand _DBCommand = null;
            string Query = string.Empty;

            try
            {
                Query = "BEGIN PKG_LD_SPBANK_PLEDGE.SP_GET_POA_PLEDGEESCRIP(v_cposdpcode => '" + SqlText(tcDPCode) + "',";
                Query = Query + "v_cposdpid => '" + SqlText(tcDPID) + "',";
                Query = Query + "v_cscripcode => NULL,";
                Query = Query + "v_cisin => NULL,";
                Query = Query + "v_cclientcode => NULL,";

                if (ExchangeMargin == 0)
                {
                    Query = Query + "v_ExchangeMargin => 0,";
                }
                else
                {
                    Query = Query + "v_ExchangeMargin => 1,";
                }
                Query = Query + "v_cqueryOption => '34',";
                Query = Query + "v_cpledgeecode => NULL,";
                Query = Query + "v_cseries => NULL,";
                Query = Query + "v_nfromqty => 0,";
                Query = Query + "v_ntoqty => 0,";
                Query = Query + "v_cposbenfDPCode => '" + SqlText(tcDPCode) + "',";
                Query = Query + "v_cposbenfDPID => '" + SqlText(tcDPID) + "',";
                Query = Query + "v_cposbenfType => NULL,";
                Query = Query + "v_cposbenfStatus => NULL,";
                // Formatted as a four-digit year, two-digit month and two-digit day joined by
                // dashes, then sent as a quoted literal rather than a bound date.
                Query = Query + "v_cposbenfApplydate => '" + dApplyDate.ToString("yyyy-MM-dd") + "',";

                if (ExchangeMargin == 0)
                {
                    // These fragments are SQL text passed as string arguments. Each compares
                    // characters 9 to 16 of a code column with the last 8 characters of CPOSDPID.
                    // For a 16-character CPOSDPID, LENGTH - 7 = 9, so SUBSTR takes characters 9 to
                    // 16. Each fragment ends in OR as sent.
                    Query = Query + "v_CdpCodecount => 'SUBSTR(CPAYOUTDPCODE,9,8) = SUBSTR(CPOSDPID,LENGTH(CPOSDPID) - 7,8) OR',";
                }
                else
                {
                    // With a nonzero margin the count fragment compares CCUSTODIANCODE. The
                    // `v_CdpCode` fragment below compares CPAYOUTDPCODE in both cases.
                    Query = Query + "v_CdpCodecount => 'SUBSTR(CCUSTODIANCODE,9,8) = SUBSTR(CPOSDPID,LENGTH(CPOSDPID) - 7,8) OR',";
                }

                Query = Query + "v_CdpCode => 'SUBSTR(CPAYOUTDPCODE,9,8) = SUBSTR(CPOSDPID,LENGTH(CPOSDPID) - 7,8) OR',";

                Query = Query + "v_cfirm => '" + CurrUserObj.FirmNumber + "',";
                Query = Query + "irefcursor => :irefcursor";
                Query = Query + ");end;";

                _DBCommand = _database.GetSqlStringCommand(Query);
                DBHelper.AddCursor(ref _DBCommand, "irefcursor");
                _DS = _database.ExecuteDataSet(_DBCommand);
            }
            finally
            {
                if (_DBCommand != null)
                    _DBCommand.Dispose();
            }
            return _DS;
        }
        #endregion
        #endregion
        #region Private Methods

        /// <summary>
        /// Option "A" adds and "E" edits, both through one MERGE; "D" deletes. Any other option
        /// runs nothing, commits, and returns "FALSE". On success it returns "TRUE". An add whose
        /// preference is already used returns "Record Already Exists" before the MERGE. Database
        /// errors are never returned as text: they are rethrown as a new Exception, with ORA-04091
        /// reported as "Duplicate Record Found".
        /// </summary>
        public string BankPledgeUpdateDelete(string tcOptionType, string tcPledgeCode, string tcPledgeName,
                                        double tnFunding, string tcAgreementNo, DateTime tdClosureDt, string tcDpCode,
                                        string tcDpId, int tnPreference, int tnExchange)
        {
            string _errMsg = "FALSE";
            // Outside the try, so a FinancialYear shorter than four characters, or one not
            // starting with four digits, throws here unwrapped. The four digits become NFINYEAR in
            // both the MERGE key and the insert.
            int lnfirstyear = Int32.Parse(CurrUserObj.FinancialYear.Substring(0, 4));
            OracleTransaction _OraTran = null;
            try
            {
                string g_sqlstr;
                // The command is tied to this transaction, so the dedupe check and the MERGE or
                // DELETE run in the same unit that is committed or rolled back below.
                _OraTran = doLD.gcConn.BeginTransaction();
                OracleCommand g_command = doLD.gcConn.CreateCommand();
                g_command.Transaction = _OraTran;
                g_command.BindByName = true;
                g_command.CommandType = CommandType.Text;

                if (tcOptionType == "A" || tcOptionType == "E")
                {
                    //Dedupe check
                    if (tcOptionType == "A")
                    {
                        g_sqlstr = string.Empty;
                        // The dedupe check runs only for "A" and looks only at NPREFERENCE, across
                        // all years and codes. The CASE yields '1' or '0', and `Convert.ToInt32`
                        // turns that into a number; an edit may therefore reuse an existing
                        // preference.
                        g_sqlstr = "SELECT CASE WHEN " +
                                   "COUNT(*)>0 THEN  '1' " + "ELSE '0' " +
                                   "END   FROM " + CurrUserObj.FirmNumber + "_SBANK_PLEDGE " + " WHERE NPREFERENCE=" +
                                   tnPreference;

                        g_command.CommandText = g_sqlstr;
                        Int32 intFound = 0;
                        intFound = Convert.ToInt32(g_command.ExecuteScalar());
                        if (intFound > 0)
                        {
                            _errMsg = "Record Already Exists";
                            return _errMsg;
                        }
                    }
                    g_sqlstr = string.Empty;
                    // The match is on year plus pledgee code. An "A" call whose code already
                    // exists for the year, with an unused preference, therefore updates that row
                    // instead of inserting. In the update branch NPREFERENCE changes but CENTCD
                    // does not; a new row takes CENTCD from FirmNumber.
                    g_sqlstr += "MERGE";
                    g_sqlstr = g_sqlstr + " INTO " + CurrUserObj.FirmNumber + "_SBANK_PLEDGE USING DUAL ON (";
                    g_sqlstr = g_sqlstr + "NFINYEAR = " + lnfirstyear + " AND ";
                    g_sqlstr = g_sqlstr + "CPLEDGEECODE = '" + SqlText(tcPledgeCode) + "')";
                    g_sqlstr += " WHEN MATCHED";
                    g_sqlstr += " THEN";
                    g_sqlstr += " UPDATE";
                    g_sqlstr += " SET ";
                    g_sqlstr = g_sqlstr + "CPLEDGEENAME = '" + SqlText(tcPledgeName) + "', ";
                    g_sqlstr = g_sqlstr + "NFUNDING = " + tnFunding + ",";
                    g_sqlstr = g_sqlstr + " CAGREEMENTNO = '" + SqlText(tcAgreementNo) + "', ";
                    // `to_date` is given no format mask, so the day/abbreviated-month/year text
                    // must match the session's default date format.
                    g_sqlstr = g_sqlstr + "CAGREEMENTCLOSUREDATE = to_date('" + tdClosureDt.ToString("dd/MMM/yyyy") + "'),";
                    g_sqlstr = g_sqlstr + " CPLEDGEEDPID = '" + SqlText(tcDpCode) + "',";
                    g_sqlstr = g_sqlstr + " CPLEDGEECLTID = '" + SqlText(tcDpId) + "',";
                    g_sqlstr = g_sqlstr + " NEXCH = " + tnExchange + ",";
                    g_sqlstr = g_sqlstr + " NPREFERENCE = " + tnPreference;
                    g_sqlstr += " WHEN NOT MATCHED THEN";
                    g_sqlstr += " INSERT";
                    g_sqlstr += " (CENTCD, NFINYEAR, CPLEDGEECODE, CPLEDGEENAME, NFUNDING, CAGREEMENTNO, CAGREEMENTCLOSUREDATE, CPLEDGEEDPID, CPLEDGEECLTID, NPREFERENCE, NEXCH)";
                    g_sqlstr += " VALUES";
                    g_sqlstr = g_sqlstr + " ('" + CurrUserObj.FirmNumber + "'," + lnfirstyear + ",'" + SqlText(tcPledgeCode) + "','" + SqlText(tcPledgeName) + "'," + tnFunding +
                               ",'" + SqlText(tcAgreementNo) + "',to_date('" + tdClosureDt.ToString("dd/MMM/yyyy") + "'),'" + SqlText(tcDpCode) +
                               "','" + SqlText(tcDpId) + "'," + tnPreference + "," + tnExchange + ")";

                    g_command.CommandText = g_sqlstr;
                    int added = g_command.ExecuteNonQuery();

                    // Set only after `ExecuteNonQuery` returns without throwing.
                    _errMsg = "TRUE";
                }
                else if (tcOptionType == "D")
                {
                    g_sqlstr = string.Empty;
                    string _squery = g_sqlstr;
                    // For "D", `tcPledgeCode` carries a preference number, not a pledgee code. It
                    // is trimmed and compared with `to_char(NPREFERENCE)`, so " 3 " deletes every
                    // row with preference 3 in any year. A null argument throws at `Trim` and
                    // lands in the catch.
                    g_sqlstr = _squery + "DELETE FROM " + CurrUserObj.FirmNumber + "_SBANK_PLEDGE WHERE to_char(NPREFERENCE)='" + SqlText(tcPledgeCode.Trim()) + "'";
                    g_command.CommandText = g_sqlstr;
                    g_command.ArrayBindCount = Convert.ToInt32(1);
                    int deleted = g_command.ExecuteNonQuery();

                    _errMsg = "TRUE";
                }
                // A single commit covers whichever branch ran. The command is disposed and the
                // transaction reference cleared only on this success path.
                _OraTran.Commit();
                g_command.Dispose();
                g_command = null;
                _OraTran = null;
            }
            catch (Exception _Ex)
            {
                // Rolls back, then discards the built "FALSE" text by throwing. Only the message
                // survives: an ORA-04091 prefix becomes "Duplicate Record Found", and every other
                // exception is replaced by a plain Exception carrying the same message.
                _OraTran.Rollback();
                _errMsg = "FALSE" + _Ex.Message;
                if (_Ex.Message.StartsWith("ORA-04091"))
                {
                    throw new Exception("Duplicate Record Found");
                }
                throw new Exception(_Ex.Message);
            }
            finally
            {
                // Runs after commit, after the early "Record Already Exists" return, and after a
                // thrown exception.
                DBConnection.Kill(doLD);
            }

            return _errMsg;
        }

        /// <summary>
        /// Saves every list entry as one pledge-scrip row through a single array-bound MERGE. A
        /// `tnExchPledge` of 55 also keys rows by the DP id. Any other value, including 1, uses the
        /// same SQL and binds. Only the non-55 path fills in blank pledgee codes and names from the
        /// arguments. `_errMsg` first holds the logged call text and is then reset to "FALSE".
        /// </summary>
        public string BankPledgeScripSave(List<Model.GetBankPledgeScrip> _List, string tcPledgeeCode,
                                          string tcPledgeeName, int tnExchPledge)
        {
            string _errMsg;
            if (tnExchPledge == 55)
            {
                _errMsg = "BEGIN PKG_LD_SPBANK_PLEDGE.SP_GET_dp_POA_PLEDGEESCRIP();END;";
                new dalLDClassLibrary(CurrUserObj).OptionHistory("1", _errMsg, 2882, "", "", "", 0, true);
            }
            else
            {
                _errMsg = "BEGIN PKG_LD_SPBANK_PLEDGE.SP_GET_BANKPLEDGESCRIP(v_cpledgeecode => '" +
                          SqlText(tcPledgeeCode) + "');END;";


                new dalLDClassLibrary(CurrUserObj).OptionHistory("1", _errMsg, 2631, "", "", "", 0, true);

                // Entries whose CPLEDGEECODE is null or whitespace take `tcPledgeeCode` and
                // `tcPledgeeName`; entries with their own code keep it, so one call can write rows
                // under several pledgees.
                _List.Where(x => String.IsNullOrWhiteSpace(x.CPLEDGEECODE)).Select(x => x).ToList().ForEach(x =>
                {
                    x.CPLEDGEECODE = tcPledgeeCode;
                    x.CPLDEGEENAME = tcPledgeeName;
                });
            }

            // These setup steps sit outside the try, so a parse error or a failure to begin the
            // transaction propagates as-is, and the catch and `finally` below do not run.
            int lnfirstyear = Int32.Parse(CurrUserObj.FinancialYear.Substring(0, 4));
            OracleTransaction _OraTran = null;
            _OraTran = doLD.gcConn.BeginTransaction();
            OracleCommand g_command = doLD.gcConn.CreateCommand();
            g_command.Transaction = _OraTran;
            g_command.BindByName = true;
            g_command.CommandType = CommandType.Text;
            _errMsg = "FALSE";
            string dmlQuery = string.Empty;
            try
            {
                if (tnExchPledge == 1)
                {
                    //NSDL
                    dmlQuery = "MERGE";
                    dmlQuery += " INTO " + CurrUserObj.FirmNumber + "_BANK_PLEDGESCRIP T ";
                    // DUAL supplies a one-row source carrying the year, so the insert can use
                    // S.NFINYEAR. A match on year, pledgee code and scrip updates only NVALFACTOR,
                    // NELIGIBLE and NMAXLIMIT. A new row gets 0 for quantity, face value and all
                    // three POA margin columns.
                    dmlQuery += "USING (SELECT " + lnfirstyear + " NFINYEAR FROM DUAL) S ";
                    dmlQuery += "ON (T.NFINYEAR = S.NFINYEAR ";
                    dmlQuery += "AND T.CPLEDGEECODE = :CPLEDGEECODE ";
                    dmlQuery += "AND T.CSCRIPCODE = :CSCRIPCODE) ";
                    dmlQuery += "WHEN MATCHED THEN ";
                    dmlQuery += "UPDATE SET ";
                    dmlQuery += "T.NVALFACTOR = :NVALFACTOR, ";
                    dmlQuery += "T.NELIGIBLE = :NELIGIBLE, ";
                    dmlQuery += "T.NMAXLIMIT = :NMAXLIMIT ";
                    dmlQuery += "WHEN NOT MATCHED THEN ";
                    dmlQuery += "INSERT (CENTCD, NFINYEAR, ";
                    dmlQuery += "CPLEDGEECODE, CSCRIPCODE, ";
                    dmlQuery += "NQUANTITY, NFACEVALUE, ";
                    dmlQuery += "NVALFACTOR, NELIGIBLE, NMAXLIMIT, ";
                    dmlQuery += "COMMON_COM_POA_MAGIN_EXCH, ";
                    dmlQuery += "COMMON_COM_POA_MAGIN_DP, ";
                    dmlQuery += "COMMON_NET_POA_MARGIN) ";
                    dmlQuery += "VALUES (";
                    dmlQuery += "'" + CurrUserObj.FirmNumber + "', ";
                    dmlQuery += "S.NFINYEAR, ";
                    dmlQuery += ":CPLEDGEECODE, :CSCRIPCODE, ";
                    dmlQuery += "0, 0, ";
                    dmlQuery += ":NVALFACTOR, :NELIGIBLE, :NMAXLIMIT, ";
                    dmlQuery += "0, 0, 0)";
                }
                else if (tnExchPledge == 55)
                {
                    //CDSL
                    dmlQuery = "MERGE";
                    dmlQuery += " INTO " + CurrUserObj.FirmNumber + "_BANK_PLEDGESCRIP T ";
                    dmlQuery += "USING (SELECT " + lnfirstyear + " NFINYEAR FROM DUAL) S ";
                    dmlQuery += "ON (T.NFINYEAR = S.NFINYEAR ";
                    dmlQuery += "AND T.CPLEDGEECODE = :CPLEDGEECODE ";
                    // The DP id is part of the match, so the same pledgee and scrip under two DP
                    // ids are kept as two rows.
                    dmlQuery += "AND T.CPLEDGEDPID = :CPLEDGEDPID ";
                    dmlQuery += "AND T.CSCRIPCODE = :CSCRIPCODE) ";
                    dmlQuery += "WHEN MATCHED THEN ";
                    dmlQuery += "UPDATE SET ";
                    dmlQuery += "T.NVALFACTOR = :NVALFACTOR, ";
                    dmlQuery += "T.NELIGIBLE = :NELIGIBLE, ";
                    dmlQuery += "T.NMAXLIMIT = :NMAXLIMIT ";
                    dmlQuery += "WHEN NOT MATCHED THEN ";
                    dmlQuery += "INSERT (CENTCD, NFINYEAR, ";
                    dmlQuery += "CPLEDGEECODE, CPLEDGEDPID, ";
                    dmlQuery += "CSCRIPCODE, ";
                    dmlQuery += "NQUANTITY, NFACEVALUE, ";
                    dmlQuery += "NVALFACTOR, NELIGIBLE, NMAXLIMIT, ";
                    dmlQuery += "COMMON_COM_POA_MAGIN_EXCH, ";
                    dmlQuery += "COMMON_COM_POA_MAGIN_DP, ";
                    dmlQuery += "COMMON_NET_POA_MARGIN";
                    dmlQuery += ") ";
                    dmlQuery += "VALUES (";
                    dmlQuery += "'" + CurrUserObj.FirmNumber + "', ";
                    dmlQuery += "S.NFINYEAR, ";
                    dmlQuery += ":CPLEDGEECODE, :CPLEDGEDPID, ";
                    dmlQuery += ":CSCRIPCODE, ";
                    dmlQuery += "0, 0, ";
                    dmlQuery += ":NVALFACTOR, :NELIGIBLE, :NMAXLIMIT, ";
                    dmlQuery += "0, 0, 0)";
                }
                else
                {
                    //BSE
                    dmlQuery = "MERGE";
                    dmlQuery += " INTO " + CurrUserObj.FirmNumber + "_BANK_PLEDGESCRIP T ";
                    dmlQuery += "USING (SELECT " + lnfirstyear + " NFINYEAR FROM DUAL) S ";
                    dmlQuery += "ON (T.NFINYEAR = S.NFINYEAR ";
                    dmlQuery += "AND T.CPLEDGEECODE = :CPLEDGEECODE ";
                    dmlQuery += "AND T.CSCRIPCODE = :CSCRIPCODE) ";
                    dmlQuery += "WHEN MATCHED THEN ";
                    dmlQuery += "UPDATE SET ";
                    dmlQuery += "T.NVALFACTOR = :NVALFACTOR, ";
                    dmlQuery += "T.NELIGIBLE = :NELIGIBLE, ";
                    dmlQuery += "T.NMAXLIMIT = :NMAXLIMIT ";
                    dmlQuery += "WHEN NOT MATCHED THEN ";
                    dmlQuery += "INSERT (CENTCD, NFINYEAR, ";
                    dmlQuery += "CPLEDGEECODE, CSCRIPCODE, ";
                    dmlQuery += "NQUANTITY, NFACEVALUE, ";
                    dmlQuery += "NVALFACTOR, NELIGIBLE, NMAXLIMIT, ";
                    dmlQuery += "COMMON_COM_POA_MAGIN_EXCH, ";
                    dmlQuery += "COMMON_COM_POA_MAGIN_DP, ";
                    dmlQuery += "COMMON_NET_POA_MARGIN) ";
                    dmlQuery += "VALUES (";
                    dmlQuery += "'" + CurrUserObj.FirmNumber + "', ";
                    dmlQuery += "S.NFINYEAR, ";
                    dmlQuery += ":CPLEDGEECODE, :CSCRIPCODE, ";
                    dmlQuery += "0, 0, ";
                    dmlQuery += ":NVALFACTOR, :NELIGIBLE, :NMAXLIMIT, ";
                    dmlQuery += "0, 0, 0)";
                }

                g_command.CommandText = dmlQuery;

                // Equals the number of list entries, and every bound array below has that length.
                // With 3 entries, the one `ExecuteNonQuery` applies the MERGE to 3 rows in a
                // single call.
                g_command.ArrayBindCount = Convert.ToInt32(_List.Select(x => x.CPLEDGEECODE).ToArray().Count());

                if (tnExchPledge == 1)
                {
                    // Names must match the :NAME placeholders because `BindByName` is true. With
                    // binding by name, one parameter also serves placeholders that appear twice,
                    // such as :CPLEDGEECODE in both ON and VALUES.
                    OracleParameter _parCPledgeCode = new OracleParameter("CPLEDGEECODE", OracleDbType.Char,
                                                                          10, ParameterDirection.Input);
                    OracleParameter _parCScripcode = new OracleParameter("CSCRIPCODE", OracleDbType.Char,
                                                                         10, ParameterDirection.Input);
                    OracleParameter _parnqty = new OracleParameter("NVALFACTOR", OracleDbType.NChar,
                                                                   7, ParameterDirection.Input);
                    OracleParameter _parneglgbl = new OracleParameter("NELIGIBLE", OracleDbType.NChar,
                                                                      1, ParameterDirection.Input);
                    OracleParameter _parnmaxlimit = new OracleParameter("NMAXLIMIT", OracleDbType.NChar,
                                                                        16, ParameterDirection.Input);

                    // Each array is taken from the list in its current order, after any blank
                    // codes were filled in, so index i in every parameter refers to the same
                    // entry.
                    _parCPledgeCode.Value = _List.Select(x => x.CPLEDGEECODE).ToArray();
                    _parCScripcode.Value = _List.Select(x => x.CSCRIPCODE).ToArray();
                    _parnqty.Value = _List.Select(x => x.NVALFACTOR).ToArray();
                    _parneglgbl.Value = _List.Select(x => x.NELIGIBLE).ToArray();
                    _parnmaxlimit.Value = _List.Select(x => x.NMAXLIMIT).ToArray();

                    g_command.Parameters.Add(_parCPledgeCode);
                    g_command.Parameters.Add(_parCScripcode);
                    g_command.Parameters.Add(_parnqty);
                    g_command.Parameters.Add(_parneglgbl);
                    g_command.Parameters.Add(_parnmaxlimit);
                }
                else if (tnExchPledge == 55)
                {
                    OracleParameter _parCPledgeeCode = new OracleParameter("CPLEDGEECODE", OracleDbType.Char,
                                                                           10, ParameterDirection.Input);
                    // The SQL names this placeholder CPLEDGEDPID, while its values come from the
                    // model's CPLEDGEEDPID property.
                    OracleParameter _parCPledgeDpId = new OracleParameter("CPLEDGEDPID", OracleDbType.Char,
                                                                          10, ParameterDirection.Input);
                    OracleParameter _parCScripcode = new OracleParameter("CSCRIPCODE", OracleDbType.Char,
                                                                         10, ParameterDirection.Input);
                    OracleParameter _parNqty = new OracleParameter("NVALFACTOR", OracleDbType.NChar,
                                                                   7, ParameterDirection.Input);
                    OracleParameter _parNeligble = new OracleParameter("NELIGIBLE", OracleDbType.NChar,
                                                                       1, ParameterDirection.Input);
                    OracleParameter _parNmaxlimit = new OracleParameter("NMAXLIMIT", OracleDbType.NChar,
                                                                        16, ParameterDirection.Input);

                    _parCPledgeeCode.Value = _List.Select(x => x.CPLEDGEECODE).ToArray();
                    _parCPledgeDpId.Value = _List.Select(x => x.CPLEDGEEDPID).ToArray();
                    _parCScripcode.Value = _List.Select(x => x.CSCRIPCODE).ToArray();
                    _parNqty.Value = _List.Select(x => x.NVALFACTOR).ToArray();
                    _parNeligble.Value = _List.Select(x => x.NELIGIBLE).ToArray();
                    _parNmaxlimit.Value = _List.Select(x => x.NMAXLIMIT).ToArray();


                    g_command.Parameters.Add(_parCPledgeeCode);
                    g_command.Parameters.Add(_parCPledgeDpId);
                    g_command.Parameters.Add(_parCScripcode);
                    g_command.Parameters.Add(_parNqty);
                    g_command.Parameters.Add(_parNeligble);
                    g_command.Parameters.Add(_parNmaxlimit);
                }
                else
                {
                    OracleParameter _parCPledgeeCode = new OracleParameter("CPLEDGEECODE", OracleDbType.Char,
                                                                           10, ParameterDirection.Input);
                    OracleParameter _parCScripcode = new OracleParameter("CSCRIPCODE", OracleDbType.Char,
                                                                         10, ParameterDirection.Input);
                    OracleParameter _parNqty = new OracleParameter("NVALFACTOR", OracleDbType.NChar,
                                                                   7, ParameterDirection.Input);
                    OracleParameter _parNeligble = new OracleParameter("NELIGIBLE", OracleDbType.NChar,
                                                                       1, ParameterDirection.Input);
                    OracleParameter _parNmaxlimit = new OracleParameter("NMAXLIMIT", OracleDbType.NChar,
                                                                        16, ParameterDirection.Input);

                    _parCPledgeeCode.Value = _List.Select(x => x.CPLEDGEECODE).ToArray();
                    _parCScripcode.Value = _List.Select(x => x.CSCRIPCODE).ToArray();
                    _parNqty.Value = _List.Select(x => x.NVALFACTOR).ToArray();
                    _parNeligble.Value = _List.Select(x => x.NELIGIBLE).ToArray();
                    _parNmaxlimit.Value = _List.Select(x => x.NMAXLIMIT).ToArray();


                    g_command.Parameters.Add(_parCPledgeeCode);
                    g_command.Parameters.Add(_parCScripcode);
                    g_command.Parameters.Add(_parNqty);
                    g_command.Parameters.Add(_parNeligble);
                    g_command.Parameters.Add(_parNmaxlimit);
                }

                // One execution covers every entry inside the transaction; if any row fails, the
                // catch rolls back the whole batch.
                g_command.ExecuteNonQuery();

                _OraTran.Commit();
                g_command.Dispose();
                g_command = null;
                _OraTran = null;

                _errMsg = "TRUE";
            }
            catch (Exception _Ex)
            {
                // Same error mapping as in `BankPledgeUpdateDelete`: "Duplicate Record Found" for
                // ORA-04091, otherwise a new Exception with the original message.
                _OraTran.Rollback();

                _errMsg = "FALSE" + _Ex.Message;
                if (_Ex.Message.StartsWith("ORA-04091"))
                {
                    throw new Exception("Duplicate Record Found");
                }
                throw new Exception(_Ex.Message);
            }
            finally
            {
                // Runs whether the batch committed or was rolled back and rethrown.
                DBConnection.Kill(doLD);
            }
            return _errMsg;
        }

        #endregion

    }
}
