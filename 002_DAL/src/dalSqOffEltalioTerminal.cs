/*
 * Builds per-firm SELECT text for four square-off settings options and applies insert, update or
 * delete requests for the same options against LDAPL tables on an Oracle connection.
 * SqOffEltalioTerminalQuiry and ExProcSqOffTermMast share the option strings ESE, Normal,
 * CTCLTURNOVERSLAB and CONTRACTCHARGES, and both log each option through
 * dalLDClassLibrary.OptionHistory under the same numeric code. Writes for the last three options
 * run a COUNT check and then a DELETE, INSERT or PL/SQL block on one OracleCommand. That command
 * runs inside a transaction begun on LdDalCsObj.gcConn. ESE instead calls a stored procedure
 * through the Enterprise Library Database. The firm number is written into the SQL as an unquoted
 * literal, while the codes supplied by the user are bound as parameters.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Diagnostics;
using DAL;
using System.Data.Odbc;
using System.Data.Common;
using System.Net.Mail;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    /// <summary>
    /// Data access for the square-off ELTALIO settings: it builds the lookup queries and applies
    /// insert, update and delete for each settings option.
    /// </summary>
    public class dalSqOffEltalioTerminal : DalDispose
    {

        /// <summary>
        /// Enterprise Library database for the current user. Only the ESE stored-procedure call
        /// uses it, and it is fetched again on each write call.
        /// </summary>
        private Database GetSqOffEltalioTerminalDB;
        /// <summary>
        /// Hides the user object from the debugger's variable windows. All access goes through
        /// CurrUserObj.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Model.modUser _CurrUserObj;
        private Model.modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }

        string EXCHCODE;
        /// <summary>
        /// Its gcConn is the connection on which ExProcSqOffTermMast begins each transaction and
        /// creates its command.
        /// </summary>
        Ldcommon.ldclasslibrary LdDalCsObj = null;

        /// <summary>
        /// The user is stored first because GetDatabase and Initconnection both read CurrUserObj,
        /// and LdDalCsObj must exist before it is passed to Initconnection. The returned connection
        /// string is not kept.
        /// </summary>
        public dalSqOffEltalioTerminal(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            LdDalCsObj = new Ldcommon.ldclasslibrary();
            GetSqOffEltalioTerminalDB = DBHelper.GetDatabase(CurrUserObj);
            string strRetcon = DBConnection.Initconnection(CurrUserObj, LdDalCsObj, "");
        }
        public string SqOffEltalioTerminalQuiry(string Option)
        {
            // An unknown option returns an empty string. The four checks are separate ifs, but the
            // option strings differ, so at most one branch matches. FirmNumber is concatenated
            // unquoted, so it must render as a number.
            string Retstr = string.Empty;

            if (Option.Equals("ESE"))
            {

                // Lists each terminal of the firm with its exchange, terminal id, trade settings,
                // settlement period and status file name.
                Retstr = "SELECT   FK_CNCLCTCLID.FPR_SETTLEMENT_PERIOD";
                Retstr = Retstr + "  ,CTCLTERM.CPR_EXCHANGE CPR_EXCHANGE";
                Retstr = Retstr + "  ,CTCLTERM.CPR_TERMINAL_ID CPR_TERMINAL_ID";
                // NVL turns a missing status row, or a null file name, into NOFILE, so callers can
                // test for a single value instead of null.
                Retstr = Retstr + "  ,NVL(SQCTCL.CPR_FILE_NAME,'NOFILE') CPR_FILE_NAME";
                Retstr = Retstr + "  ,CTCLTERM.NPR_CP_TRADES NPR_CP_TRADES ";
                Retstr = Retstr + "  ,   CTCLTERM.CPR_CP_BOTH_SIDE  CPR_CP_BOTH_SIDE";
                Retstr = Retstr + " FROM	LDAPL.LDT_CNCLCTCLID FK_CNCLCTCLID ";
                // The right outer join keeps every row of LDT_SQOFF_ELTALIO that the WHERE below
                // leaves, this firm's. The LDT_CNCLCTCLID firm filter sits in the ON clause rather
                // than in the WHERE, so a terminal of this firm with no matching
                // LDT_CNCLCTCLID row still appears, with a null settlement period, instead of
                // being dropped.
                Retstr = Retstr + " RIGHT OUTER JOIN LDAPL.LDT_SQOFF_ELTALIO CTCLTERM ON ";
                Retstr = Retstr + " (";
                Retstr = Retstr + " CTCLTERM.FPR_FIRM_NUMBER = FK_CNCLCTCLID.FPR_FIRM_NUMBER";
                Retstr = Retstr + " AND CTCLTERM.CPR_EXCHANGE = FK_CNCLCTCLID.CPR_EXCHANGE";
                Retstr = Retstr + " AND CTCLTERM.CPR_TERMINAL_ID = FK_CNCLCTCLID.CPR_TERMINAL_ID";
                Retstr = Retstr + " AND FK_CNCLCTCLID.FPR_FIRM_NUMBER = " + CurrUserObj.FirmNumber + "";
                Retstr = Retstr + " )";
                // The status table joins on the LDT_CNCLCTCLID columns. A terminal with no
                // LDT_CNCLCTCLID row therefore gets no status row either and shows NOFILE.
                Retstr = Retstr + " LEFT OUTER JOIN LDAPL.LDT_SQCTCLSTATUS SQCTCL ON";
                Retstr = Retstr + "(";
                Retstr = Retstr + " FK_CNCLCTCLID.FPR_FIRM_NUMBER = SQCTCL.FPR_FIRM_NUMBER";
                Retstr = Retstr + " AND FK_CNCLCTCLID.CPR_EXCHANGE = SQCTCL.CPR_EXCHANGE";
                Retstr = Retstr + " AND FK_CNCLCTCLID.FPR_SETTLEMENT_PERIOD = SQCTCL.FPR_SETTLEMENT_PERIOD";
                Retstr = Retstr + " AND FK_CNCLCTCLID.CPR_TERMINAL_ID = SQCTCL.CPR_TERMINAL_ID";
                Retstr = Retstr + " )";
                Retstr = Retstr + " WHERE CTCLTERM.FPR_FIRM_NUMBER = " + CurrUserObj.FirmNumber + "";

                // Logged under 2122, the same code the ESE write path uses. Each option here
                // shares its code with its write branch: 2462 for Normal, 2638 for slabs and 5555
                // for charges.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("StoredProc.Sql", "SELECT * FROM  Definition(SqOffEltalioTerminal/LDAPL) MCA*** IP ADD : 127.0.0.1 ", 2122, "", "", "", 0, true, 1);


            }
            if (Option.Equals("Normal"))
            {
                // Returns the group percentages of the firm together with the name of each book
                // type.
                Retstr = "SELECT ELTALIO.FPR_FIRM_NUMBER, ELTALIO.CPR_GROUP_CODE, ELTALIO.FPR_FROM_TURN_OVER, ELTALIO.FPR_TO_TURN_OVER , ELTALIO.CPR_EXCHANGE AS CPR_EXCHANGE";
                Retstr = Retstr + " , ELTALIO.CPR_INTERNAL_BOOK_TYPE_CODE AS CBOOKTYPE,CMI.CPR_BOOK_TYPE_NAME, ELTALIO.FPR_ELTALIO_PERCENTAGE";
                Retstr = Retstr + " FROM LDAPL.LDT_SQOFF_ELTALIO_GROUP ELTALIO";
                // The inner join keeps only group rows whose exchange and book type appear among
                // the firm's excluded multi-book values. DISTINCT stops several such value rows
                // from repeating one group row.
                Retstr = Retstr + " JOIN (SELECT  DISTINCT FPR_FIRM_NUMBER,CPR_EXCHANGE,CPR_TRADE_EXCL_BOOK_TYPE FROM LDAPL.LDT_CEXCLMULTIBOOKVALUES WHERE FPR_FIRM_NUMBER = " + CurrUserObj.FirmNumber + ")  CMB";
                Retstr = Retstr + " ON ELTALIO.CPR_INTERNAL_BOOK_TYPE_CODE = CMB.CPR_TRADE_EXCL_BOOK_TYPE";
                Retstr = Retstr + " AND ELTALIO.CPR_EXCHANGE = CMB.CPR_EXCHANGE";
                // A left join, so a book type missing from the list still returns its row, with a
                // null CPR_BOOK_TYPE_NAME.
                Retstr = Retstr + " LEFT OUTER JOIN (SELECT CPR_BOOK_TYPE_CODE , CPR_BOOK_TYPE_NAME FROM   LDAPL.LDT_CMULTIBOOKTYPELIST  WHERE  FPR_FIRM_NUMBER = " + CurrUserObj.FirmNumber + ") CMI";
                Retstr = Retstr + " ON CMB.CPR_TRADE_EXCL_BOOK_TYPE = CMI.CPR_BOOK_TYPE_CODE ";
                // This condition completes the join on firm, because the ON clause for CMB matches
                // only book type and exchange.
                Retstr = Retstr + " WHERE ELTALIO.FPR_FIRM_NUMBER = CMB.FPR_FIRM_NUMBER";
                Retstr = Retstr + " AND ELTALIO.FPR_FIRM_NUMBER = " + CurrUserObj.FirmNumber + "";

                new dalLDClassLibrary(CurrUserObj).OptionHistory("StoredProc.Sql", "SELECT * FROM  Definition(SqOffEltalioTerminalQuiry/LDAPL) MCA*** IP ADD : 127.0.0.1 ", 2462, "", "", "", 0, true, 1);
            }

            if (Option.Equals("CTCLTURNOVERSLAB"))
            {
                // Returns every turnover slab of the firm, without a join.
                Retstr = "SELECT TRN.FPR_FIRM_NUMBER, TRN.CPR_EXCHANGE, TRN.CPR_GROUP_CODE, TRN.FPR_FROM_TURN_OVER, TRN.FPR_TO_TURN_OVER, TRN.FPR_ELTALIO_PERCENTAGE";
                Retstr = Retstr + " FROM LDAPL.LDT_SQOFF_ELTALIO_TURNOVER TRN";
                Retstr = Retstr + " WHERE TRN.FPR_FIRM_NUMBER = " + CurrUserObj.FirmNumber + "";
                new dalLDClassLibrary(CurrUserObj).OptionHistory("StoredProc.Sql", "SELECT * FROM  Definition(SqOffEltalioTerminalQuiry/LDAPL) MCA*** IP ADD : 127.0.0.1 ", 2638, "", "", "", 0, true, 1);
            }

            if (Option.Equals("CONTRACTCHARGES"))
            {
                Retstr = "SELECT CTM.FPR_FIRM_NUMBER, CTM.CCR_CHARGECODE";
                Retstr = Retstr + " , CM.CPR_CHARGE_DESCRIPTION";
                Retstr = Retstr + " FROM     LDAPL.LDT_SQOFF_CONTRACTCHARGESCTL CTM";
                // The inner join drops any control row whose charge code has no entry in the
                // charge master for the same firm.
                Retstr = Retstr + " INNER JOIN   LDAPL.LDT_CCHARGECODEMST CM";
                Retstr = Retstr + " ON (";
                Retstr = Retstr + " CM.FPR_FIRM_NUMBER = CTM.FPR_FIRM_NUMBER";
                Retstr = Retstr + " AND CM.CCR_CHARGE_MAST_CODE = CTM.CCR_CHARGECODE ";
                Retstr = Retstr + " )";
                Retstr = Retstr + " where CTM.FPR_FIRM_NUMBER = " + CurrUserObj.FirmNumber + "";
                new dalLDClassLibrary(CurrUserObj).OptionHistory("StoredProc.Sql", "SELECT * FROM  Definition(SqOffEltalioTerminalQuiry/LDAPL) MCA*** IP ADD : 127.0.0.1 ", 5555, "", "", "", 0, true, 1);
            }

            return Retstr;
        }

        /// <summary>
        /// Null is replaced by DBNull.Value so the column receives SQL NULL. The Oracle type is
        /// inferred from the runtime type of the value.
        /// </summary>
        private static OracleParameter BindValue(string name, object value)
        {
            return new OracleParameter(name, value ?? DBNull.Value);
        }

        public string ExProcSqOffTermMast(Model.SqOffEltalioTerminalParam vGetProcNeatParam, string Option)
        {
            // The method returns "S" on success, a status code such as GRPALREADYEXISTS,
            // ALREADYEXISTS or RECORDDOESNOTEXISTS, or the text of an exception.
            string Retstr = string.Empty;
            DbCommand gcholdsite = null;

            GetSqOffEltalioTerminalDB = DBHelper.GetDatabase(CurrUserObj);
            string strSQL = string.Empty;
            OracleTransaction MyTran = null;
            // The transaction is begun before the try, so a failure here reaches the caller as an
            // exception rather than as a return string.
            MyTran = LdDalCsObj.gcConn.BeginTransaction();
            OracleCommand _cmd = LdDalCsObj.gcConn.CreateCommand();
            _cmd.CommandType = System.Data.CommandType.Text;
            _cmd.Transaction = MyTran;
            // Binding by name lets the same bound values serve the count query and the write
            // statement that follows.
            _cmd.BindByName = true;

            try
            {
                if (Option.Equals("ESE"))
                {
                    // The procedure runs through the Enterprise Library Database, not _cmd, so it
                    // is outside MyTran. MyTran stays uncommitted, and the finally block rolls it
                    // back, which undoes nothing done here.
                    gcholdsite = GetSqOffEltalioTerminalDB.GetStoredProcCommand("LDAPL.LDPRC_ESE_SqOffEltalio_INT");
                    GetSqOffEltalioTerminalDB.AddInParameter(gcholdsite, "COPERATION", System.Data.DbType.String, vGetProcNeatParam.icfirmnumber);
                    GetSqOffEltalioTerminalDB.AddInParameter(gcholdsite, "CEXCHANGENAME", System.Data.DbType.String, vGetProcNeatParam.icexchange);
                    GetSqOffEltalioTerminalDB.AddInParameter(gcholdsite, "CTERMINALID", System.Data.DbType.String, vGetProcNeatParam.icterminalid);
                    GetSqOffEltalioTerminalDB.AddInParameter(gcholdsite, "CHANGETERMINALID", System.Data.DbType.String, vGetProcNeatParam.icNewTerminalid);
                    GetSqOffEltalioTerminalDB.AddInParameter(gcholdsite, "CERRORDSC", System.Data.DbType.String, vGetProcNeatParam.icuact);

                    int x = GetSqOffEltalioTerminalDB.ExecuteNonQuery(gcholdsite);
                    // The log reads "I" as Insert, "U" as Update and any other value as Delete.
                    // Substring(0, 1) throws on an empty icuact after the procedure has already
                    // run, so the caller receives the exception message rather than "S".
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("StoredProc.Sql", "Definition(SqOffEltalioTerminalQuiry/LDAPL):" + vGetProcNeatParam.icexchange + ",:," + (vGetProcNeatParam.icuact.Equals("I") ? "Insert" : (vGetProcNeatParam.icuact.Equals("U")) ? "Update" : "Delete") + "", 2122, vGetProcNeatParam.icuact.Substring(0, 1), "", "", 0, true, 1);

                    Retstr = "S";

                }
                if (Option.Equals("Normal"))
                {
                    string sqlstr = "Definition(SqOffEltalioTerminalQuiry/LDAPL):Fm :,"
                                + vGetProcNeatParam.icexchange
                                + ",:," + vGetProcNeatParam.CINTERNALBOOKTYPECODE + ",:," + (vGetProcNeatParam.icuact.Equals("I") ? "Insert" : (vGetProcNeatParam.icuact.Equals("U")) ? "Update" : "Delete") + "";
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("StoredProc.Sql", sqlstr, 2462, "", "", "", 0, true, 1);

                    // Only exchange and book type are bound. Firm and percentage are written into
                    // each statement's text, so the count, the DELETE and the insert block must
                    // all build them the same way.
                    _cmd.Parameters.Clear();
                    _cmd.Parameters.Add(BindValue("CEXCHANGE", vGetProcNeatParam.icexchange));
                    _cmd.Parameters.Add(BindValue("CBOOKTYPE", vGetProcNeatParam.CINTERNALBOOKTYPECODE));

                    // For U or a delete, the rows matching firm, exchange, book type and the given percentage
                    // are deleted. If none match, the command text stays as the count query and
                    // runs again below, changing nothing.
                    if (!vGetProcNeatParam.icuact.Equals("I"))
                    {

                        strSQL = "SELECT COUNT(*) FROM LDAPL.LDT_SQOFF_ELTALIO_GROUP";
                        strSQL = strSQL + " WHERE FPR_FIRM_NUMBER =" + CurrUserObj.FirmNumber + "";
                        strSQL = strSQL + " AND CPR_EXCHANGE = :CEXCHANGE";
                        strSQL = strSQL + " AND CPR_INTERNAL_BOOK_TYPE_CODE = :CBOOKTYPE";
                        strSQL = strSQL + " AND FPR_ELTALIO_PERCENTAGE =" + vGetProcNeatParam.NPERCENTAGE.ToString() + "";
                        _cmd.CommandText = strSQL;
                        int n = Convert.ToInt32(_cmd.ExecuteScalar());
                        if (n > 0)
                        {
                            strSQL = string.Empty;
                            strSQL = strSQL + "DELETE FROM LDAPL.LDT_SQOFF_ELTALIO_GROUP";
                            strSQL = strSQL + " WHERE FPR_FIRM_NUMBER =" + CurrUserObj.FirmNumber + "";
                            strSQL = strSQL + " AND CPR_EXCHANGE = :CEXCHANGE";
                            strSQL = strSQL + " AND CPR_INTERNAL_BOOK_TYPE_CODE = :CBOOKTYPE";
                            strSQL = strSQL + " AND FPR_ELTALIO_PERCENTAGE =" + vGetProcNeatParam.NPERCENTAGE.ToString() + "";

                            _cmd.CommandText = strSQL;
                        }
                    }
                    else
                    {
                        if (vGetProcNeatParam.icuact.Equals("I"))
                        {
                            strSQL = "SELECT COUNT(*) FROM LDAPL.LDT_SQOFF_ELTALIO_GROUP";
                            strSQL = strSQL + " WHERE FPR_FIRM_NUMBER =" + CurrUserObj.FirmNumber + "";
                            strSQL = strSQL + " AND CPR_EXCHANGE = :CEXCHANGE";
                            strSQL = strSQL + " AND CPR_INTERNAL_BOOK_TYPE_CODE = :CBOOKTYPE";
                            strSQL = strSQL + " AND FPR_ELTALIO_PERCENTAGE =" + vGetProcNeatParam.NPERCENTAGE.ToString() + "";
                            _cmd.CommandText = strSQL;
                            int n = Convert.ToInt32(_cmd.ExecuteScalar());
                            // The early return still runs finally, which rolls back the open
                            // transaction. The block below is built only when no exact duplicate
                            // exists.
                            if (n > 0)
                                return Retstr = "GRPALREADYEXISTS";
                        }

                        // The anonymous PL/SQL block repeats the count on the server and inserts
                        // only when it is zero, so the check and the insert happen in a single
                        // statement execution.
                        strSQL = "DECLARE ";
                        strSQL = strSQL + " LN_SINO NUMBER(10,0);";
                        strSQL = strSQL + " BEGIN ";
                        strSQL = strSQL + "    SELECT NVL(COUNT(1),0) INTO LN_SINO";
                        strSQL = strSQL + "    FROM LDAPL.LDT_SQOFF_ELTALIO_GROUP";
                        strSQL = strSQL + "    WHERE FPR_FIRM_NUMBER = " + CurrUserObj.FirmNumber + "";
                        strSQL = strSQL + "    AND CPR_EXCHANGE = :CEXCHANGE ";
                        strSQL = strSQL + "    AND FPR_ELTALIO_PERCENTAGE = " + vGetProcNeatParam.NPERCENTAGE.ToString() + " ";
                        strSQL = strSQL + "    AND CPR_INTERNAL_BOOK_TYPE_CODE = :CBOOKTYPE;";
                        strSQL = strSQL + "  IF LN_SINO = 0 THEN ";
                        strSQL = strSQL + "    INSERT INTO LDAPL.LDT_SQOFF_ELTALIO_GROUP";
                        strSQL = strSQL + " (";
                        strSQL = strSQL + "  FPR_FIRM_NUMBER , CPR_EXCHANGE , CPR_INTERNAL_BOOK_TYPE_CODE , FPR_ELTALIO_PERCENTAGE";
                        strSQL = strSQL + "  )";
                        strSQL = strSQL + "  VALUES" +
                                @"
(
  " + CurrUserObj.FirmNumber + "" +
                                " ," +
                                ":CEXCHANGE" +
                                @"
	, :CBOOKTYPE	  " +
                                ", " + vGetProcNeatParam.NPERCENTAGE.ToString() + "	 ";
                        strSQL = strSQL + " );  END IF; END;";

                        _cmd.CommandText = strSQL;
                    }
                    // For a delete or U that matched nothing, this runs the count query again and
                    // changes nothing.
                    int ck = _cmd.ExecuteNonQuery();

                    // Commit runs before the references are cleared. If Commit throws, MyTran is
                    // still set for the catch and finally blocks. Clearing them afterwards stops
                    // finally from rolling back a committed transaction.
                    MyTran.Commit();
                    _cmd.Dispose();
                    _cmd = null;
                    MyTran.Dispose();
                    MyTran = null;
                    Retstr = "S";
                }
                if (Option.Equals("CONTRACTCHARGES"))
                {
                    string sqlstr = "Definition(SqOffEltalioTerminalQuiry/LDAPL):Fm :," + vGetProcNeatParam.CCHARGECODE + "" + (vGetProcNeatParam.icuact.Equals("I") ? "Insert" : (vGetProcNeatParam.icuact.Equals("U")) ? "Update" : "Delete") + "";
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("StoredProc.Sql", sqlstr, 5555, "", "", "", 0, true, 1);

                    _cmd.Parameters.Clear();
                    _cmd.Parameters.Add(BindValue("CCHARGECODE", vGetProcNeatParam.CCHARGECODE));

                    strSQL = string.Empty;
                    // This one count decides all four outcomes below: delete, duplicate, missing
                    // record, and insert.
                    strSQL = "SELECT COUNT(*) FROM LDAPL.LDT_SQOFF_CONTRACTCHARGESCTL WHERE FPR_FIRM_NUMBER =" + CurrUserObj.FirmNumber + " AND CCR_CHARGECODE = :CCHARGECODE";
                    _cmd.CommandText = strSQL;
                    int n = Convert.ToInt32(_cmd.ExecuteScalar());
                    // Unlike the other options, the delete runs at once, so for U the old row is
                    // gone before the INSERT below writes the new values in the same transaction.
                    // Example: U on an existing code C1 gives a count of 1, the DELETE removes it,
                    // the INSERT adds C1 with the new bank details, the commit follows and the
                    // result is "S".
                    if (!vGetProcNeatParam.icuact.Equals("I") && n > 0)
                    {
                        strSQL = "DELETE FROM LDAPL.LDT_SQOFF_CONTRACTCHARGESCTL WHERE FPR_FIRM_NUMBER =" + CurrUserObj.FirmNumber + " AND CCR_CHARGECODE = :CCHARGECODE";
                        _cmd.CommandText = strSQL;
                        _cmd.ExecuteNonQuery();
                    }
                    // Returns before any write, and finally rolls back the transaction.
                    if (vGetProcNeatParam.icuact.Equals("I") && n > 0)
                        return Retstr = "ALREADYEXISTS";

                    // U for an absent code stops here, so an update never creates a row.
                    if (vGetProcNeatParam.icuact.Equals("U") && !(n > 0))
                        return Retstr = "RECORDDOESNOTEXISTS";

                    if (vGetProcNeatParam.icuact.Equals("I") || vGetProcNeatParam.icuact.Equals("U"))
                    {
                        _cmd.Parameters.Add(BindValue("CBANKACCOUNTNUMBER", vGetProcNeatParam.CBANKACCOUNTNUMBER));
                        _cmd.Parameters.Add(BindValue("CREFERENCE", vGetProcNeatParam.CREFERENCE));
                        _cmd.Parameters.Add(BindValue("CNARRATION", vGetProcNeatParam.CNARRATION));
                        _cmd.Parameters.Add(BindValue("CBANKCODE", vGetProcNeatParam.CBANKCODE));

                        strSQL = string.Empty;
                        strSQL = strSQL +
"INSERT INTO	LDAPL.LDT_SQOFF_CONTRACTCHARGESCTL";
                        strSQL = strSQL + " ( 	FPR_FIRM_NUMBER";
                        strSQL = strSQL + " ,CCR_CHARGECODE";
                        strSQL = strSQL + "  ,CPR_BANK_ACCOUNT_NUMBER";
                        strSQL = strSQL + ",CPR_REFERENCE";
                        strSQL = strSQL + ",CPR_NARRATION";
                        strSQL = strSQL + ",CPR_BANK_CODE";
                        strSQL = strSQL + " )";
                        strSQL = strSQL + " VALUES";
                        strSQL = strSQL + " (";
                        strSQL = strSQL + "  " + CurrUserObj.FirmNumber + "";
                        strSQL = strSQL + "	 , :CCHARGECODE";
                        strSQL = strSQL + "	 , :CBANKACCOUNTNUMBER";
                        strSQL = strSQL + "	,:CREFERENCE";
                        strSQL = strSQL + "	 , :CNARRATION";
                        strSQL = strSQL + "	 ,:CBANKCODE";
                        strSQL = strSQL + ")";
                        _cmd.CommandText = strSQL;
                    }


                    // For a plain delete, CommandText is still the DELETE, so this runs it a
                    // second time and it affects no rows. For a delete of an absent code, it runs
                    // the count again.
                    int ck = _cmd.ExecuteNonQuery();

                    MyTran.Commit();
                    _cmd.Dispose();
                    _cmd = null;
                    MyTran.Dispose();
                    MyTran = null;
                    Retstr = "S";
                }
                if (Option.Equals("CTCLTURNOVERSLAB"))
                {
                    string sqlstr = "Definition(CTCLTURNOVERSLAB/LDAPL):Fm :," + vGetProcNeatParam.icexchange + "" + (vGetProcNeatParam.icuact.Equals("I") ? "Insert" : (vGetProcNeatParam.icuact.Equals("U")) ? "Update" : "Delete") + "";
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("StoredProc.Sql", sqlstr, 2638, "", "", "", 0, true, 1);

                    _cmd.Parameters.Clear();
                    // Only exchange and group code are bound. The turnover bounds and the
                    // percentage are written into each statement's text.
                    _cmd.Parameters.Add(BindValue("CEXCHANGE", vGetProcNeatParam.icexchange));
                    _cmd.Parameters.Add(BindValue("CGROUPCODE", vGetProcNeatParam.CGROUPCODE));

                    // A slab is identified by all five values: exchange, group, from turnover, to
                    // turnover and percentage. U and a delete remove only an exact match.
                    if (!vGetProcNeatParam.icuact.Equals("I"))
                    {
                        strSQL = string.Empty;
                        strSQL = "SELECT COUNT(*) FROM LDAPL.LDT_SQOFF_ELTALIO_TURNOVER";
                        strSQL = strSQL + " WHERE FPR_FIRM_NUMBER =" + CurrUserObj.FirmNumber + "";
                        strSQL = strSQL + " AND CPR_EXCHANGE = :CEXCHANGE";
                        strSQL = strSQL + " AND CPR_GROUP_CODE = :CGROUPCODE";
                        strSQL = strSQL + " AND FPR_FROM_TURN_OVER =" + vGetProcNeatParam.NFROMTURNOVER.ToString() + "";
                        strSQL = strSQL + " AND FPR_TO_TURN_OVER =  " + vGetProcNeatParam.NTOTURNOVER.ToString() + "";
                        strSQL = strSQL + " AND FPR_ELTALIO_PERCENTAGE =  " + vGetProcNeatParam.NPERCENTAGE.ToString() + "";
                        _cmd.CommandText = strSQL;
                        int n = Convert.ToInt32(_cmd.ExecuteScalar());
                        if (!vGetProcNeatParam.icuact.Equals("I") && n > 0)
                        {
                            strSQL = string.Empty;
                            strSQL = strSQL + "DELETE FROM LDAPL.LDT_SQOFF_ELTALIO_TURNOVER";
                            strSQL = strSQL + " WHERE FPR_FIRM_NUMBER =" + CurrUserObj.FirmNumber + "";
                            strSQL = strSQL + " AND CPR_EXCHANGE = :CEXCHANGE";
                            strSQL = strSQL + " AND CPR_GROUP_CODE = :CGROUPCODE";
                            strSQL = strSQL + " AND FPR_FROM_TURN_OVER =" + vGetProcNeatParam.NFROMTURNOVER.ToString() + "";
                            strSQL = strSQL + " AND FPR_TO_TURN_OVER =  " + vGetProcNeatParam.NTOTURNOVER.ToString() + "";
                            strSQL = strSQL + " AND FPR_ELTALIO_PERCENTAGE =  " + vGetProcNeatParam.NPERCENTAGE.ToString() + "";
                            _cmd.CommandText = strSQL;
                        }
                    }
                    else
                    {
                        if (vGetProcNeatParam.icuact.Equals("I"))
                        {
                            // The duplicate check compares all five slab values for this firm, the
                            // same ones the insert below writes.
                            strSQL = string.Empty;
                            strSQL = "SELECT COUNT(*) FROM LDAPL.LDT_SQOFF_ELTALIO_TURNOVER";
                            strSQL = strSQL + " WHERE FPR_FIRM_NUMBER =" + CurrUserObj.FirmNumber + "";
                            strSQL = strSQL + " AND CPR_EXCHANGE = :CEXCHANGE";
                            strSQL = strSQL + " AND CPR_GROUP_CODE = :CGROUPCODE";
                            strSQL = strSQL + " AND FPR_FROM_TURN_OVER =" + vGetProcNeatParam.NFROMTURNOVER.ToString() + "";
                            strSQL = strSQL + " AND FPR_TO_TURN_OVER =  " + vGetProcNeatParam.NTOTURNOVER.ToString() + "";
                            strSQL = strSQL + " AND FPR_ELTALIO_PERCENTAGE =  " + vGetProcNeatParam.NPERCENTAGE.ToString() + "";
                            _cmd.CommandText = strSQL;
                            int n = Convert.ToInt32(_cmd.ExecuteScalar());
                            // Returns before the insert, and finally rolls back the open
                            // transaction.
                            if (n > 0)
                                return Retstr = "ALREADYEXISTS";

                            strSQL = string.Empty;
                            // The numeric values are written into the VALUES list with ToString,
                            // while exchange and group code stay bound.
                            strSQL = strSQL + "INSERT INTO LDAPL.LDT_SQOFF_ELTALIO_TURNOVER (FPR_FIRM_NUMBER, CPR_EXCHANGE,CPR_GROUP_CODE,FPR_FROM_TURN_OVER,";
                            strSQL = strSQL + "FPR_TO_TURN_OVER,FPR_ELTALIO_PERCENTAGE) ";
                            strSQL = strSQL + "VALUES(" + CurrUserObj.FirmNumber + ",:CEXCHANGE,:CGROUPCODE,";
                            strSQL = strSQL + "" + vGetProcNeatParam.NFROMTURNOVER.ToString() + ",";
                            strSQL = strSQL + "" + vGetProcNeatParam.NTOTURNOVER.ToString() + "," + vGetProcNeatParam.NPERCENTAGE.ToString() + "";
                            strSQL = strSQL + " )";

                            _cmd.CommandText = strSQL;
                        }
                    }
                    // For U or a delete with no exact match, CommandText is still the count query,
                    // so this changes nothing and "S" is returned.
                    int ck = _cmd.ExecuteNonQuery();

                    MyTran.Commit();
                    _cmd.Dispose();
                    _cmd = null;
                    MyTran.Dispose();
                    MyTran = null;
                    Retstr = "S";
                }
            }
            catch (Exception ex)
            {
                // Only these two options roll back here. For CONTRACTCHARGES and ESE the finally
                // block does the rollback, because MyTran is still set.
                if (Option.Equals("Normal") || Option.Equals("CTCLTURNOVERSLAB"))
                {
                    MyTran.Rollback();
                    MyTran.Dispose();
                    MyTran = null;
                }

                // Every exception inside the try becomes the returned string, so none of them
                // leaves this method.
                Retstr = ex.Message;
            }
            finally
            {

                // _cmd and MyTran are disposed inside each branch after its commit. A transaction
                // still open here was not committed, so it is rolled back and released.
                if (gcholdsite != null) gcholdsite.Dispose();
                if (MyTran != null)
                {
                    MyTran.Rollback();
                    MyTran.Dispose();
                    MyTran = null;
                }
                // _cmd is still set here only when a branch returned early, threw, or never
                // committed, as with ESE.
                if (_cmd != null) _cmd.Dispose();

            }

            return Retstr;
        }



    }


}
