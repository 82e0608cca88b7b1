/*
 * Reads and maintains per-firm office terminal settings on an Oracle connection.
 * SqOffEltalioTerminalQuiry returns SELECT text for an option string, and ExProcSqOffTermMast
 * applies an insert, modify or delete described by a SqOffEltalioTerminalParam for the same option
 * string. Both methods log each recognised option through dalLDClassLibrary.OptionHistory, and
 * each option has its own numeric code. Every write except SEL_ALL runs a COUNT check and then a
 * DELETE, MERGE or INSERT on one OracleCommand. That command runs inside a transaction begun on
 * the gcConn of the ldclasslibrary instance that the constructor passes to
 * DBConnection.Initconnection. SEL_ALL instead calls a stored procedure through the Enterprise
 * Library Database, and results come back as "OK", a validation message or an exception message.
 */
#region NameSpaces
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;
using Ldcommon;
#endregion

namespace DAL
{
    /// <summary>
    /// Data access for the office ELTALIO terminal screen. The option string picks the table:
    /// SEL_EXCHANGE is book-type percentages in M_OFFICECTCLTERMINAL, SEL_M_OFFICECT_ALL is
    /// charge-code bank details in M_OFFICECTCLTRMSG, SEL_INT_BOOK_EXCH is turnover markup slabs in
    /// M_OFFICECTCLTBMARKUP, and SEL_ALL goes through a stored procedure.
    /// </summary>
    public class dalSqOffEltalioTerminal
    {
        /// <summary>
        /// Enterprise Library database for the current user. Only the SEL_ALL stored-procedure call
        /// uses it, and it is fetched again at the start of each ExProcSqOffTermMast call.
        /// </summary>
        private Database DbHelper;
        private string _icSelQuery;
        private Model.modUser objModuser;
        /// <summary>
        /// Its gcConn is the connection on which ExProcSqOffTermMast begins every transaction and
        /// creates its command, so this object must exist before it is handed to Initconnection.
        /// </summary>
        ldclasslibrary Libraryobj = null;

        /// <summary>
        /// The order of steps matters: the user is stored first because GetDatabase and
        /// Initconnection both read CurrUserObj, and Libraryobj is created before it is passed on.
        /// The string that Initconnection returns is not kept.
        /// </summary>
        public dalSqOffEltalioTerminal(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            Libraryobj = new ldclasslibrary();
            DbHelper = DBHelper.GetDatabase(CurrUserObj);
            string icDBcon = DBConnection.Initconnection(this.CurrUserObj, Libraryobj, "");
        }

        /// <summary>
        /// The FirmNumber of this user is written into every SELECT text and is bound as P_FIRM in
        /// the writes.
        /// </summary>
        private Model.modUser CurrUserObj
        {
            get { return objModuser; }
            set { objModuser = value; }
        }

        //*********************************************************************
        // DAL FUNCTION NAME   : SqOffEltalioTerminalQuiry
        // DESCRIPTION         : To build the select query for the given option
        // INPUT PARAMETERS    : 1.Option
        // OUTPUT PARAMETERS   : String
        //*********************************************************************
        public string SqOffEltalioTerminalQuiry(string Option)
        {
            // An option that matches no branch returns this empty string. A null Option throws
            // NullReferenceException at the first Equals call.
            string icResult = string.Empty;
            if (Option.Equals("SEL_ALL"))
            {
                icResult = "SELECT ";
                icResult += "ICEXCHANGE, ";
                icResult = icResult + "(SELECT M_HDGMAINCODE.CDESCRIPTION FROM M_HDGMAINCODE WHERE M_HDGMAINCODE.ICFIRMNUMBER = '" + CurrUserObj.FirmNumber + "' AND M_HDGMAINCODE.ICMAINCODE = 'TREXCHANGE' AND M_HDGMAINCODE.ICSUBCODE = M_OFFICECTCLTERMINAL.ICEXCHANGE) CDESCRIPTION, ";
                new dalLDClassLibrary(this.CurrUserObj).OptionHistory("OFF_ELTALIO_TERMINAL", "SEL_ALL", 2122, "A", "", "", 0, true);
            }
            else if (Option.Equals(("SEL_EXCHANGE")))
            {
                // The description comes from a correlated scalar subquery limited to main code
                // TREXCHANGE and the user's firm, matched on the row's exchange. It yields null
                // when no code row exists, and Oracle raises an error if more than one row
                // matches.
                icResult = "SELECT ICEXCHANGE, (SELECT M_HDGMAINCODE.CDESCRIPTION FROM M_HDGMAINCODE WHERE M_HDGMAINCODE.ICMAINCODE = 'TREXCHANGE' AND M_HDGMAINCODE.ICSUBCODE = M_OFFICECTCLTERMINAL.ICEXCHANGE AND ";
                // The firm number goes into the text as a quoted string literal, not as a bound
                // parameter.
                icResult = icResult + "M_HDGMAINCODE.ICFIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";
                icResult += ") CDESCRIPTION FROM M_OFFICECTCLTERMINAL";
                new dalLDClassLibrary(this.CurrUserObj).OptionHistory("OFF_ELTALIO_TERMINAL", "SEL_EXCHANGE", 2462, "A", "", "", 0, true);
            }
            else if (Option.Equals(("SEL_INT_BOOK_EXCH")))
            {
                // Lists the code and description of each internal book type for the user's firm.
                icResult = "SELECT CINTERNALBOOKTYPECODE, ";
                icResult += "CDESCRIPTION FROM M_INTERNALBOOKTYPE ";
                icResult = icResult + "WHERE M_INTERNALBOOKTYPE.ICFIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";
                new dalLDClassLibrary(this.CurrUserObj).OptionHistory("OFF_ELTALIO_TERMINAL", "SEL_INT_BOOK_EXCH", 2638, "A", "", "", 0, true);
            }
            else if (Option.Equals(("SEL_M_OFFICECT_ALL")))
            {
                // The columns are renamed CODE and PERC, so code that reads this result must use
                // those aliases rather than the table's column names.
                icResult = "SELECT ICEXCHANGE, CINTERNALBOOKTYPECODE CODE, ";
                icResult += "NPERCENTAGE PERC FROM M_OFFICECTCLTERMINAL ";
                icResult = icResult + "WHERE ICFIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";
                new dalLDClassLibrary(this.CurrUserObj).OptionHistory("OFF_ELTALIO_TERMINAL", "SEL_INT_BOOK_EXCH", 5555, "A", "", "", 0, true);
            }
            return icResult;
        }

        //*********************************************************************
        // DAL FUNCTION NAME   : ExProcSqOffTermMast
        // DESCRIPTION         : To Exceute Insert Update and Delete for the given option
        // INPUT PARAMETERS    : 1.vGetProcNeatParam 2.Option
        // OUTPUT PARAMETERS   : String
        //*********************************************************************
        public string ExProcSqOffTermMast(Model.SqOffEltalioTerminalParam vGetProcNeatParam, string Option)
        {
            // Callers have to compare this string to tell the outcomes apart: "OK", one of the
            // fixed validation messages, or the text of an exception.
            string icResult = string.Empty;
            DbHelper = DBHelper.GetDatabase(CurrUserObj);
            DbCommand dbCommand = null;
            string icQuery = string.Empty;
            OracleTransaction oTransaction = null;
            // The transaction is begun before the try, so a failure here reaches the caller as an
            // exception rather than as a message string.
            oTransaction = Libraryobj.gcConn.BeginTransaction();
            OracleCommand cmd = Libraryobj.gcConn.CreateCommand();
            cmd.CommandType = CommandType.Text;
            cmd.Transaction = oTransaction;
            // Binding by name lets one parameter set serve both the COUNT check and the DELETE or
            // MERGE that follows, even though the names appear there in a different order or more
            // than once.
            cmd.BindByName = true;

            try
            {
                if (Option.Equals("SEL_ALL"))
                {
                    // The procedure runs through the Enterprise Library Database, not through cmd,
                    // so it is outside oTransaction. That transaction is never committed in this
                    // branch, and the finally block rolls it back, which undoes nothing done here.
                    dbCommand = DbHelper.GetStoredProcCommand("SP_SQOFF_ELTALIO_TMODI");
                    DbHelper.AddInParameter(dbCommand, "IP_CFIRMNUMBER", DbType.String, vGetProcNeatParam.icfirmnumber);
                    DbHelper.AddInParameter(dbCommand, "IC_EXCHANGE", DbType.String, vGetProcNeatParam.icexchange);
                    DbHelper.AddInParameter(dbCommand, "IC_TERMINALID", DbType.String, vGetProcNeatParam.icterminalid);
                    DbHelper.AddInParameter(dbCommand, "IC_CNEWTERMINALID", DbType.String, vGetProcNeatParam.icNewTerminalid);
                    DbHelper.AddInParameter(dbCommand, "IC_UACT", DbType.String, vGetProcNeatParam.icuact);
                    int iRetval = DbHelper.ExecuteNonQuery(dbCommand);
                    // The audit text depends on icuact: "I" gives created, "M" gives modified and
                    // any other value gives Deleted. Substring(0, 1) throws on an empty icuact
                    // after the procedure has already run, so the caller then gets the exception
                    // message instead of "OK".
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("OFF_ELTALIO_TERMINAL", "Trexchange code -" + vGetProcNeatParam.icexchange + " -" + ((vGetProcNeatParam.icuact.Equals("I") ? " Office ELTALIO Terminal Details created" : vGetProcNeatParam.icuact.Equals("M") ? " Office ELTALIO Terminal Details modified" : " Office ELTALIO Terminal Details Deleted")), 2122, vGetProcNeatParam.icuact.Substring(0, 1), "", "", 0, true);
                    icResult = "OK";
                }
                else if (Option.Equals("SEL_EXCHANGE"))
                {
                    // OptionHistory is called before any check. The call therefore happens even
                    // when the count check later returns a message or a statement fails.
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("OFF_ELTALIO_TERMINAL", "Trexchange code -" + vGetProcNeatParam.icexchange + "CINTERNALBOOKTYPECODE -" + vGetProcNeatParam.CINTERNALBOOKTYPECODE + " -" + ((vGetProcNeatParam.icuact.Equals("I") ? " Office ELTALIO Terminal Details created" : vGetProcNeatParam.icuact.Equals("M") ? " Office ELTALIO Terminal Details modified" : " Office ELTALIO Terminal Details Deleted")), 2462, "A", "", "", 0, true);
                    // The four values are bound once and reused by the count, DELETE and MERGE
                    // statements below. A null value is sent as DBNull.
                    AddBindParam(cmd, "P_FIRM", CurrUserObj.FirmNumber);
                    AddBindParam(cmd, "P_EXCHANGE", vGetProcNeatParam.icexchange);
                    AddBindParam(cmd, "P_BOOKTYPE", vGetProcNeatParam.CINTERNALBOOKTYPECODE);
                    AddBindParam(cmd, "P_PERCENTAGE", vGetProcNeatParam.NPERCENTAGE);
                    //If its Delete means we get 'D' so this block will execute
                    if (vGetProcNeatParam.icuact.Equals("D"))
                    {
                        // The count matches on all four columns, percentage included. A delete
                        // whose percentage differs from the stored one therefore finds no row.
                        icQuery = "SELECT  COUNT(1) FROM M_OFFICECTCLTERMINAL WHERE ICFIRMNUMBER = :P_FIRM ";
                        icQuery = icQuery + "AND ICEXCHANGE = :P_EXCHANGE AND CINTERNALBOOKTYPECODE = :P_BOOKTYPE";
                        icQuery = icQuery + " AND NPERCENTAGE = :P_PERCENTAGE";
                        cmd.CommandText = icQuery;
                        int iExitsD = Convert.ToInt32(cmd.ExecuteScalar());
                        // When no row matches, CommandText stays the count query. The
                        // ExecuteNonQuery below then runs that query again, nothing changes, and
                        // the result is still "OK".
                        if (iExitsD > 0)
                        {
                            icQuery = string.Empty;
                            icQuery = icQuery + "DELETE M_OFFICECTCLTERMINAL WHERE ICFIRMNUMBER = :P_FIRM ";
                            icQuery = icQuery + "AND ICEXCHANGE = :P_EXCHANGE AND CINTERNALBOOKTYPECODE = :P_BOOKTYPE";
                            icQuery = icQuery + " AND NPERCENTAGE = :P_PERCENTAGE";
                            cmd.CommandText = icQuery;
                        }
                    }
                    else
                    {
                        if (vGetProcNeatParam.icuact.Equals("I"))
                        {
                            icQuery = "SELECT  COUNT(1) FROM M_OFFICECTCLTERMINAL WHERE ICFIRMNUMBER = :P_FIRM ";
                            icQuery = icQuery + "AND ICEXCHANGE = :P_EXCHANGE AND CINTERNALBOOKTYPECODE = :P_BOOKTYPE";
                            icQuery = icQuery + " AND NPERCENTAGE = :P_PERCENTAGE";
                            cmd.CommandText = icQuery;
                            int iExitsIn = Convert.ToInt32(cmd.ExecuteScalar());
                            // Returning from inside the try still runs finally, which rolls back
                            // the open transaction and disposes cmd.
                            if (iExitsIn > 0) return icResult = "Office ELTALIO Terminal details already exists.";
                        }
                        // The MERGE keys on firm, exchange and book type only, whereas the count
                        // checks also compare the percentage. Example: with a stored row (F, X, B,
                        // 10), an insert of (F, X, B, 12) gets a count of 0, and the MERGE then
                        // updates that row's percentage to 12. "M", and any value other than "I"
                        // and "D", skips the check and comes straight here.
                        icQuery = "MERGE INTO M_OFFICECTCLTERMINAL T ";
                        icQuery = icQuery + "USING (SELECT :P_FIRM ICFIRMNUMBER, ";
                        icQuery = icQuery + ":P_EXCHANGE ICEXCHANGE, ";
                        icQuery = icQuery + ":P_BOOKTYPE CINTERNALBOOKTYPECODE FROM DUAL) S ";
                        icQuery += "ON (T.ICFIRMNUMBER = S.ICFIRMNUMBER AND T.ICEXCHANGE = S.ICEXCHANGE AND T.CINTERNALBOOKTYPECODE = S.CINTERNALBOOKTYPECODE) ";
                        icQuery += "WHEN MATCHED THEN ";
                        icQuery += "UPDATE ";
                        icQuery += "SET ";
                        icQuery = icQuery + "NPERCENTAGE = :P_PERCENTAGE ";
                        icQuery += "WHEN NOT MATCHED THEN ";
                        icQuery += "INSERT ";
                        icQuery += "( ICFIRMNUMBER, ";
                        icQuery += "ICEXCHANGE, ";
                        icQuery += "CINTERNALBOOKTYPECODE, ";
                        icQuery += "NPERCENTAGE) ";
                        icQuery += "VALUES ";
                        icQuery = icQuery + "( :P_FIRM, :P_EXCHANGE, :P_BOOKTYPE, :P_PERCENTAGE)";
                        cmd.CommandText = icQuery;
                    }
                    int result = cmd.ExecuteNonQuery();
                    // Commit runs before the references are cleared. If Commit throws,
                    // oTransaction is still set and the catch rolls it back. Setting both
                    // references to null afterwards stops finally from rolling them back or
                    // disposing them a second time.
                    oTransaction.Commit();
                    cmd.Dispose();
                    cmd = null;
                    oTransaction.Dispose();
                    oTransaction = null;
                    icResult = "OK";
                }
                else if (Option.Equals("SEL_M_OFFICECT_ALL"))
                {
                    // For "I" the action suffix is empty, so the entry holds only the charge code.
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("OFF_ELTALIO_TERMINAL", "To Delete charge code -" + vGetProcNeatParam.CCHARGECODE + ((vGetProcNeatParam.icuact.Equals("I") ? "" : vGetProcNeatParam.icuact.Equals("M") ? " Office ELTALIO Terminal Details modified" : " Office ELTALIO Terminal Details Deleted")), 5555, "A", "", "", 0, true);
                    AddBindParam(cmd, "P_FIRM", CurrUserObj.FirmNumber);
                    AddBindParam(cmd, "P_CHARGECODE", vGetProcNeatParam.CCHARGECODE);
                    // This one count decides all three actions below: delete only if the code is
                    // present, insert only if it is absent, modify only if it is present.
                    cmd.CommandText = "SELECT COUNT(1) FROM M_OFFICECTCLTRMSG WHERE ICFIRMNUMBER = :P_FIRM AND  CCHARGECODE = :P_CHARGECODE";
                    int iCHECKEXITS = Convert.ToInt32(cmd.ExecuteScalar());
                    if (vGetProcNeatParam.icuact.Equals("D") && iCHECKEXITS > 0)
                    {
                        // A delete of a code that does not exist keeps the count query as
                        // CommandText. The final execution then changes nothing and the result is
                        // "OK".
                        cmd.CommandText = "DELETE FROM M_OFFICECTCLTRMSG WHERE ICFIRMNUMBER = :P_FIRM AND  CCHARGECODE = :P_CHARGECODE";
                    }
                    if (vGetProcNeatParam.icuact.Equals("I") && iCHECKEXITS > 0) return icResult = "Charge code already exists.";
                    if (vGetProcNeatParam.icuact.Equals("M") && iCHECKEXITS == 0) return icResult = "Charge code does not exists.";
                    // The four bank-detail parameters are added only here, after the early
                    // returns. The MERGE then updates the row keyed on firm and charge code, or
                    // inserts that row if it is missing.
                    if (vGetProcNeatParam.icuact.Equals("I") || vGetProcNeatParam.icuact.Equals("M"))
                    {
                        AddBindParam(cmd, "P_BANKACCOUNTNUMBER", vGetProcNeatParam.CBANKACCOUNTNUMBER);
                        AddBindParam(cmd, "P_REFERENCE", vGetProcNeatParam.CREFERENCE);
                        AddBindParam(cmd, "P_NARRATION", vGetProcNeatParam.CNARRATION);
                        AddBindParam(cmd, "P_BANKCODE", vGetProcNeatParam.CBANKCODE);
                        icQuery = string.Empty;
                        icQuery += "MERGE INTO M_OFFICECTCLTRMSG T ";
                        icQuery = icQuery + "USING (SELECT :P_FIRM ICFIRMNUMBER, :P_CHARGECODE CCHARGECODE FROM DUAL) S ";
                        icQuery += "ON (T.ICFIRMNUMBER = S.ICFIRMNUMBER AND T.CCHARGECODE = S.CCHARGECODE) ";
                        icQuery += "WHEN MATCHED THEN ";
                        icQuery += "UPDATE ";
                        icQuery += "SET ";
                        icQuery = icQuery + "CBANKACCOUNTNUMBER = :P_BANKACCOUNTNUMBER, ";
                        icQuery = icQuery + "CREFERENCE = :P_REFERENCE, ";
                        icQuery = icQuery + "CNARRATION = :P_NARRATION, ";
                        icQuery = icQuery + "CBANKCODE = :P_BANKCODE ";
                        icQuery += "WHEN NOT MATCHED THEN ";
                        icQuery += "INSERT ";
                        icQuery += "( ICFIRMNUMBER, ";
                        icQuery += "CCHARGECODE, ";
                        icQuery += "CBANKACCOUNTNUMBER, ";
                        icQuery += "CREFERENCE, ";
                        icQuery += "CNARRATION, ";
                        icQuery += "CBANKCODE) ";
                        icQuery += "VALUES ";
                        icQuery = icQuery + "( :P_FIRM, :P_CHARGECODE, :P_BANKACCOUNTNUMBER, :P_REFERENCE, :P_NARRATION, :P_BANKCODE)";
                        cmd.CommandText = icQuery;
                    }
                    // An icuact other than I, M or D leaves the count query in place, so nothing
                    // changes and "OK" is returned.
                    int ARO = cmd.ExecuteNonQuery();
                    oTransaction.Commit();
                    cmd.Dispose();
                    cmd = null;
                    oTransaction.Dispose();
                    oTransaction = null;
                    icResult = "OK";
                }
                else if (Option.Equals("SEL_INT_BOOK_EXCH"))
                {
                    // Six values identify a markup slab. Both the delete check and the duplicate
                    // check require all six to match, so a change in any one of them describes a
                    // different slab.
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("OFF_ELTALIO_TERMINAL", "To Delete Group code -" + vGetProcNeatParam.icexchange + ((vGetProcNeatParam.icuact.Equals("I") ? " Office ELTALIO Terminal Details created" : vGetProcNeatParam.icuact.Equals("M") ? " Office ELTALIO Terminal Details modified" : " Office ELTALIO Terminal Details Deleted")), 2638, "A", "", "", 0, true);
                    AddBindParam(cmd, "P_FIRM", CurrUserObj.FirmNumber);
                    AddBindParam(cmd, "P_EXCHANGE", vGetProcNeatParam.icexchange);
                    AddBindParam(cmd, "P_GROUPCODE", vGetProcNeatParam.CGROUPCODE);
                    AddBindParam(cmd, "P_FROMTURNOVER", vGetProcNeatParam.NFROMTURNOVER);
                    AddBindParam(cmd, "P_TOTURNOVER", vGetProcNeatParam.NTOTURNOVER);
                    AddBindParam(cmd, "P_PERCENTAGE", vGetProcNeatParam.NPERCENTAGE);
                    if (vGetProcNeatParam.icuact.Equals("D"))
                    {
                        icQuery = "SELECT COUNT(1) FROM M_OFFICECTCLTBMARKUP WHERE ICFIRMNUMBER = :P_FIRM ";
                        icQuery = icQuery + "AND ICEXCHANGE = :P_EXCHANGE AND CGROUPCODE = :P_GROUPCODE";
                        icQuery = icQuery + " AND NFROMTURNOVER = :P_FROMTURNOVER AND NTOTURNOVER = :P_TOTURNOVER AND NPERCENTAGE = :P_PERCENTAGE";
                        cmd.CommandText = icQuery;
                        int iEXIST = Convert.ToInt32(cmd.ExecuteScalar());
                        if (iEXIST > 0)
                        {
                            icQuery = string.Empty;
                            icQuery = icQuery + "DELETE M_OFFICECTCLTBMARKUP WHERE ICFIRMNUMBER = :P_FIRM ";
                            icQuery = icQuery + "AND ICEXCHANGE = :P_EXCHANGE AND CGROUPCODE = :P_GROUPCODE";
                            icQuery = icQuery + " AND NFROMTURNOVER = :P_FROMTURNOVER AND NTOTURNOVER = :P_TOTURNOVER AND NPERCENTAGE = :P_PERCENTAGE";
                            cmd.CommandText = icQuery;
                        }
                    }
                    else if (vGetProcNeatParam.icuact.Equals("I"))
                    {
                        icQuery = "SELECT COUNT(1) FROM M_OFFICECTCLTBMARKUP WHERE ICFIRMNUMBER = :P_FIRM ";
                        icQuery = icQuery + "AND ICEXCHANGE = :P_EXCHANGE AND CGROUPCODE = :P_GROUPCODE";
                        icQuery = icQuery + " AND NFROMTURNOVER = :P_FROMTURNOVER AND NTOTURNOVER = :P_TOTURNOVER AND NPERCENTAGE = :P_PERCENTAGE";
                        cmd.CommandText = icQuery;
                        int iEXIST = Convert.ToInt32(cmd.ExecuteScalar());
                        // An exact duplicate of all six values returns this message before any
                        // write, and finally rolls the transaction back.
                        if (iEXIST > 0) return icResult = "Charge code already exists.";
                        // This is a plain INSERT rather than a MERGE, so two slabs that differ
                        // only in percentage or turnover bounds can both be stored.
                        icQuery = "INSERT INTO M_OFFICECTCLTBMARKUP ";
                        icQuery += "( ICFIRMNUMBER, ";
                        icQuery += "ICEXCHANGE, ";
                        icQuery += "CGROUPCODE, ";
                        icQuery += "NFROMTURNOVER, ";
                        icQuery += "NTOTURNOVER, ";
                        icQuery += "NPERCENTAGE) ";
                        icQuery += "VALUES ";
                        icQuery = icQuery + "( :P_FIRM, :P_EXCHANGE, :P_GROUPCODE, :P_FROMTURNOVER, ";
                        icQuery = icQuery + ":P_TOTURNOVER, :P_PERCENTAGE)";
                        cmd.CommandText = icQuery;
                    }
                    int result = cmd.ExecuteNonQuery();
                    oTransaction.Commit();
                    cmd.Dispose();
                    cmd = null;
                    oTransaction.Dispose();
                    oTransaction = null;
                    icResult = "OK";
                }
            }
            catch (Exception ex)
            {
                // Only these two options roll back here. For the other options the finally block
                // does the rollback, because their transaction reference is still set.
                if (Option.Equals("SEL_EXCHANGE") || Option.Equals("SEL_INT_BOOK_EXCH"))
                {
                    oTransaction.Rollback();
                    oTransaction.Dispose();
                    oTransaction = null;
                }
                // Every exception inside the try is turned into the returned string, so none of
                // them leaves this method.
                icResult = ex.Message;
            }
            finally
            {
                // dbCommand is only set by the SEL_ALL branch.
                if (dbCommand != null) dbCommand.Dispose();
                // A transaction still open here was not committed, so it is rolled back and released.
                if (oTransaction != null)
                {
                    oTransaction.Rollback();
                    oTransaction.Dispose();
                    oTransaction = null;
                }
                if (cmd != null) cmd.Dispose();
            }
            return icResult;
        }

        /// <summary>
        /// The Oracle type is inferred from the runtime type of the value, and null is replaced by
        /// DBNull.Value so the column receives SQL NULL.
        /// </summary>
        private static void AddBindParam(OracleCommand cmd, string icName, object objValue)
        {
            cmd.Parameters.Add(new OracleParameter(icName, objValue ?? DBNull.Value));
        }
    }
}
