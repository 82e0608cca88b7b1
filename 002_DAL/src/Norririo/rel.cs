/*
 * Builds a margin haircut summary from TEMPMARSHO and CLOSINGMARGIN rows and returns it as a
 * DataTable named LeftOverSumCash, or null with the reason in the shared library's gcErrormessage.
 * After checking the connection, process bitness and date order, it reads the settlement master
 * (method id 7) for each date. Each master row becomes inline select text, split into debit and
 * credit by cdrcr, with values bound through BindValue. A count of TEMPMARSHO rows for other firms
 * chooses between a detailed shape and a totals shape. The connection is closed before each return
 * that finds it open.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;
using Oracle.ManagedDataAccess.Client;
using Ldcommon;

namespace Norririo
{
    /// <summary>
    /// Keeps no state of its own; every call reads and overwrites gcConn, gcErrormessage and
    /// moDataadapter on the ldclasslibrary it is given.
    /// </summary>
    public class rel
    {
        public rel() { }

        /// <summary>
        /// Adds a parameter named as the prefix plus the list's current count, and returns the
        /// placeholder to splice into SQL. The count grows with every call, so names never repeat
        /// within one list: the first two calls give :NVALUE0 and :CDRCR1, the next pair :NVALUE2
        /// and :CDRCR3. The list must be the one attached to the command that runs the SQL.
        /// </summary>
        private static string BindValue(List<OracleParameter> toParameters, string tcPrefix, object toValue)
        {
            string lcName = tcPrefix + toParameters.Count.ToString();
            toParameters.Add(new OracleParameter(lcName, toValue));
            return ":" + lcName;
        }

         /// <summary>
        /// Get outsourcestatic
        /// </summary>
        /// <param name="tdTransactiondate"></param>
        /// <param name="tdTranlessdate"></param>
        /// <param name="loldclasslibrary"></param>
        /// <param name="tnDatasessionid"></param>
        /// <param name="tcfirmnumber"></param>
        /// <returns></returns>

        public DataTable Outsourcestatic(DateTime tdTransactiondate, DateTime tdTranlessdate, ldclasslibrary loldclasslibrary, int tnDatasessionid, string tcfirmnumber)
        {
            // Kept outside the try block so the catch block can log the last query text; it is
            // null if the failure comes first.
            string lcQuery = null;

            // The five firm filters are filled later with an exclusion test against :FIRMNAME or
            // :CLOSINGFIRMNAME, each using the alias of the query it is appended to.
            string lcWhereDrcr = string.Empty;
            string lcWhereclosingdrcr = string.Empty;
            string lcWhereHaircutFrom0To5 = string.Empty;
            string lcWhereHaircutWithout = string.Empty;
            string lcWhereclosingHaircutWithout = string.Empty;
            try
            {
                // Check if the connection is open
                if (loldclasslibrary.gcConn.State != System.Data.ConnectionState.Open)
                {

                    // The connection is not open, so this is the one failure path that returns
                    // without closing it.
                    loldclasslibrary.gcErrormessage = "Exception : Connection is closed";
                    return null;
                }
                else
                {
                    // A 32-bit process on a 64-bit system is refused before any query runs, and
                    // the connection is closed.
                    if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
                    {
                        loldclasslibrary.gcErrormessage = "Exception : Running as 32-BIT Process in 64-Bit Operating System, which is not support. Application should be compiled for 'Any CPU' Platform";

                        if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                        {
                            loldclasslibrary.gcConn.Close();
                        }
                        return null;
                    }

                    // The >= test refuses equal dates as well; tdTranlessdate must be strictly
                    // earlier.
                    if (tdTranlessdate >= tdTransactiondate)
                    {
                        loldclasslibrary.gcErrormessage = "Exception : Transaction Date should be less than Last Transaction Date";
                        if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                        {
                            loldclasslibrary.gcConn.Close();
                        }
                        return null;
                    }

                    DataTable ldttable = new DataTable();
                    // This instance serves only to call getSettlementmaster; that call writes its
                    // status into loldclasslibrary, which is passed as the last argument.
                    Ldcommon.ldclasslibrary loldDAALclasslibrary = new Ldcommon.ldclasslibrary();

                    //For Transaction Date
                    ldttable = loldDAALclasslibrary.getSettlementmaster(tnDatasessionid, 7, "", "", 0, tdTransactiondate, loldclasslibrary);
                    // Success is read from the first two characters of gcErrormessage; a message
                    // shorter than two characters makes Substring throw and ends in the catch
                    // block.
                    if (loldclasslibrary.gcErrormessage.Substring(0, 2) != "OK")
                    {
                        if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                        {
                            loldclasslibrary.gcConn.Close();
                        }
                        return null;
                    }
                    // Only the transaction-date master must have rows. The last-date read below is
                    // not checked, and an empty result there leaves both of its fragments as empty
                    // strings.
                    if (ldttable.Rows.Count == 0)
                    {
                        loldclasslibrary.gcErrormessage = "Exception : No Margin Shortage to Process, please upload file";
                        if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                        {
                            loldclasslibrary.gcConn.Close();
                        }
                        return null;
                    }

                    // Each flag marks whether its fragment has received a row, which decides
                    // between the opening " SELECT " and the " UNION ALL " joiner.
                    bool blnfirstdebit = false;
                    bool blnfirstcredit = false;
                    // There are four fragments: transaction-date credit and debit, then last-date
                    // credit and debit. Each one is appended after the WHERE text of one inner
                    // branch.
                    string lchaircutFrom0To5credit = string.Empty;
                    string lchaircutFrom0To5Debit = string.Empty;
                    string lchaircutWithoutCredit = string.Empty;
                    string lchaircutWithoutDebit = string.Empty;
                    DataTable ldtcheckcount;
                    DataTable leftoversumcash;
                    // One parameter list is shared by all four fragments and later attached to the
                    // main command. BindValue numbering therefore runs on across both dates, and
                    // the names stay unique.
                    List<OracleParameter> loParameters = new List<OracleParameter>();

                    for (int i = 0; i <= ldttable.Rows.Count - 1; i++)
                    {
                        // Only cdrcr exactly "D", "d" or "DR" counts as debit; "dr", "C", an empty
                        // value and anything else go to the credit fragment.
                        if (Convert.ToString(ldttable.Rows[i]["cdrcr"]) == "D" || (Convert.ToString(ldttable.Rows[i]["cdrcr"]) == "d") || (Convert.ToString(ldttable.Rows[i]["cdrcr"]) == "DR"))
                        {
                            if (blnfirstdebit)
                            {
                                lchaircutFrom0To5Debit = lchaircutFrom0To5Debit + " UNION ALL ";
                            }
                            else
                            {
                                // The first row adds " SELECT " and each later row adds " UNION
                                // ALL ", followed by that row's three expressions. A debit row
                                // read first with haircut 5 yields " SELECT TO_NUMBER(:NVALUE0) AS
                                // MARGINCASHAMT, UPPER(:CDRCR1) AS FLDCASHDRCR, 5 ".
                                lchaircutFrom0To5Debit = lchaircutFrom0To5Debit + " SELECT ";
                            }
                            // nvalue is bound as text and converted by TO_NUMBER on the server, so
                            // its format must suit the session's numeric settings.
                            lchaircutFrom0To5Debit = lchaircutFrom0To5Debit + "TO_NUMBER(" + BindValue(loParameters, "NVALUE", Convert.ToString(ldttable.Rows[i]["nvalue"])) + ") ";
                            // cdrcr is bound as given and uppercased in SQL, so "d" arrives as
                            // "D".
                            lchaircutFrom0To5Debit = lchaircutFrom0To5Debit + "AS MARGINCASHAMT, UPPER(" + BindValue(loParameters, "CDRCR", Convert.ToString(ldttable.Rows[i]["cdrcr"])) + ") ";
                            lchaircutFrom0To5Debit = lchaircutFrom0To5Debit + "AS FLDCASHDRCR, " + Convert.ToString(Convert.ToDouble(ldttable.Rows[i]["nhaircut"]), CultureInfo.InvariantCulture) + " ";
                            blnfirstdebit = true;
                        }
                        else
                        {
                            if (blnfirstcredit)
                            {
                                lchaircutFrom0To5credit = lchaircutFrom0To5credit + " UNION ALL ";
                            }
                            else
                            {
                                lchaircutFrom0To5credit = lchaircutFrom0To5credit + " SELECT ";
                            }
                            lchaircutFrom0To5credit = lchaircutFrom0To5credit + "TO_NUMBER(" + BindValue(loParameters, "NVALUE", Convert.ToString(ldttable.Rows[i]["nvalue"])) + ") ";
                            lchaircutFrom0To5credit = lchaircutFrom0To5credit + "AS MARGINCASHAMT, UPPER(" + BindValue(loParameters, "CDRCR", Convert.ToString(ldttable.Rows[i]["cdrcr"])) + ") ";
                            lchaircutFrom0To5credit = lchaircutFrom0To5credit + "AS FLDCASHDRCR, " + Convert.ToString(Convert.ToDouble(ldttable.Rows[i]["nhaircut"]), CultureInfo.InvariantCulture) + " ";
                            blnfirstcredit = true;
                        }
                    }
                    // A trailing space is added only to a fragment that received rows; an empty
                    // fragment stays an empty string.
                    if (blnfirstdebit)
                    {
                        lchaircutFrom0To5Debit = lchaircutFrom0To5Debit + " ";
                    }
                    if (blnfirstcredit)
                    {
                        lchaircutFrom0To5credit = lchaircutFrom0To5credit + " ";
                    }
                    // The rows are cleared before the variable is pointed at the last-date result.
                    ldttable.Clear();

                    //For Last Transaction  Date
                    ldttable = loldDAALclasslibrary.getSettlementmaster(tnDatasessionid, 7, "", "", 0, tdTranlessdate, loldclasslibrary);
                    // Uses the same "OK" prefix check as the first read.
                    if (loldclasslibrary.gcErrormessage.Substring(0, 2) != "OK")
                    {
                        if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                        {
                            loldclasslibrary.gcConn.Close();
                        }
                        return null;
                    }

                    // Resetting the flags makes the last-date fragments open with their own "
                    // SELECT ".
                    blnfirstdebit = false;
                    blnfirstcredit = false;

                    // Uses the same split as above for the tdTranlessdate rows. These fragments
                    // feed the third and fourth branches, where HAIRCUT is fixed at 0.00.
                    for (int i = 0; i <= ldttable.Rows.Count - 1; i++)
                    {
                        if (Convert.ToString(ldttable.Rows[i]["cdrcr"]) == "D" || (Convert.ToString(ldttable.Rows[i]["cdrcr"]) == "d") || (Convert.ToString(ldttable.Rows[i]["cdrcr"]) == "DR"))
                        {
                            if (blnfirstdebit)
                            {
                                lchaircutWithoutDebit = lchaircutWithoutDebit + " UNION ALL ";
                            }
                            else
                            {
                                lchaircutWithoutDebit = lchaircutWithoutDebit + " SELECT ";
                            }
                            lchaircutWithoutDebit = lchaircutWithoutDebit + "TO_NUMBER(" + BindValue(loParameters, "NVALUE", Convert.ToString(ldttable.Rows[i]["nvalue"])) + ") ";
                            lchaircutWithoutDebit = lchaircutWithoutDebit + "AS MARGINCASHAMT, UPPER(" + BindValue(loParameters, "CDRCR", Convert.ToString(ldttable.Rows[i]["cdrcr"])) + ") ";
                            lchaircutWithoutDebit = lchaircutWithoutDebit + "AS FLDCASHDRCR, " + Convert.ToString(Convert.ToDouble(ldttable.Rows[i]["nhaircut"]), CultureInfo.InvariantCulture) + " ";
                            blnfirstdebit = true;
                        }
                        else
                        {
                            if (blnfirstcredit)
                            {
                                lchaircutWithoutCredit = lchaircutWithoutCredit + " UNION ALL ";
                            }
                            else
                            {
                                lchaircutWithoutCredit = lchaircutWithoutCredit + " SELECT ";
                            }
                            lchaircutWithoutCredit = lchaircutWithoutCredit + "TO_NUMBER(" + BindValue(loParameters, "NVALUE", Convert.ToString(ldttable.Rows[i]["nvalue"])) + ") ";
                            lchaircutWithoutCredit = lchaircutWithoutCredit + "AS MARGINCASHAMT, UPPER(" + BindValue(loParameters, "CDRCR", Convert.ToString(ldttable.Rows[i]["cdrcr"])) + ") ";
                            lchaircutWithoutCredit = lchaircutWithoutCredit + "AS FLDCASHDRCR, " + Convert.ToString(Convert.ToDouble(ldttable.Rows[i]["nhaircut"]), CultureInfo.InvariantCulture) + " ";
                            blnfirstcredit = true;
                        }
                    }
                    if (blnfirstdebit)
                    {
                        lchaircutWithoutDebit = lchaircutWithoutDebit + " ";
                    }
                    if (blnfirstcredit)
                    {
                        lchaircutWithoutCredit = lchaircutWithoutCredit + " ";
                    }

                    // Receives one row whose NRECORDCOUNT picks the query shape below.
                    ldtcheckcount = new DataTable();
                    // Both forms come from the same input: double quotes are removed for :FIRMNAME
                    // and doubled for :CLOSINGFIRMNAME, so A"B binds as AB and as A""B.
                    string lcFirmnumber = tcfirmnumber.Replace("\"", null);
                    string lcClosingFirmnumber = tcfirmnumber.Replace("\"", "\"\"");
                    // Each filter keeps rows whose firm name, with trailing spaces trimmed,
                    // differs from the uppercased bound name. Only the bound side is uppercased,
                    // so a stored "abc" never equals "ABC" and is kept.
                    lcWhereDrcr = lcWhereDrcr + "WHERE  RTRIM(T.FIRMNAME) <> UPPER(:FIRMNAME) ";
                    lcWhereclosingdrcr = lcWhereclosingdrcr + "WHERE  RTRIM(T.FIRMNAME) <> UPPER(:CLOSINGFIRMNAME) ";
                    lcWhereHaircutFrom0To5 = lcWhereHaircutFrom0To5 + "WHERE  RTRIM(TEMPMARSHO.FIRMNAME) <> UPPER(:FIRMNAME) ";
                    lcWhereHaircutWithout = lcWhereHaircutWithout + "WHERE  RTRIM(TEMPMARSHO.FIRMNAME) <> UPPER(:FIRMNAME) ";
                    // The CLOSINGMARGIN subquery filter uses :CLOSINGFIRMNAME, while both
                    // TEMPMARSHO subquery filters and the count use :FIRMNAME.
                    lcWhereclosingHaircutWithout = lcWhereclosingHaircutWithout + "WHERE  RTRIM(CLOSINGMARGIN.FIRMNAME) <> UPPER(:CLOSINGFIRMNAME) ";

                    // Counts TEMPMARSHO rows of firms other than the given one; COUNT never
                    // returns null, so NVL leaves the value unchanged.
                    lcQuery = string.Empty;
                    lcQuery += "SELECT ";
                    lcQuery += "NVL(COUNT(*), 0) ";
                    lcQuery += "AS NRECORDCOUNT ";
                    lcQuery += "FROM TEMPMARSHO ";
                    lcQuery += lcWhereHaircutFrom0To5;
                    OracleDataAdapter loCountadapter = new OracleDataAdapter(lcQuery, loldclasslibrary.gcConn);
                    // By-name binding ties :FIRMNAME to its parameter regardless of position.
                    loCountadapter.SelectCommand.BindByName = true;
                    loCountadapter.SelectCommand.Parameters.Add(new OracleParameter("FIRMNAME", lcFirmnumber));
                    // Stored on the shared library object, replacing whatever adapter it held.
                    loldclasslibrary.moDataadapter = loCountadapter;
                    loldclasslibrary.moDataadapter.Fill(ldtcheckcount);

                    leftoversumcash = new DataTable();
                    lcQuery = string.Empty;
                    // A zero count selects the detailed shape, whose outer filter needs the firm
                    // in both CLOSINGMARGIN and TEMPMARSHO. Any other count selects the totals
                    // shape, which needs it in either.
                    if (Convert.ToDouble(ldtcheckcount.Rows[0]["NRECORDCOUNT"]) == 0d)
                    {
                        // The outer query groups the unioned rows on ten descriptive columns and
                        // rounds every aggregate to two places.
                        lcQuery += "SELECT FIRMNAME, FLDMARGINTYPE, CLIENTSETTLEMENTNO, TIMING, ";
                        lcQuery += "SEGMENTCODE, FLDCASHDRCR, FLDCASHCHARGE, FLDCASHTYPE, ";
                        lcQuery += "FLDLEFTCASHCHARGE, HAIRCUT, ";
                        lcQuery += "ROUND(SUM(MARGINCASHAMT),2) AS MARGINCASHAMT, ";
                        // Margin and leftover sums split on FLDCASHDRCR: debit rows add as they
                        // are and credit rows are negated, so credit margins of 10 and 4 give
                        // FLDCREDITMARGIN -14.
                        lcQuery += "ROUND(SUM(CASE WHEN ";
                        lcQuery += "FLDCASHDRCR = 'D'";
                        lcQuery += " THEN ";
                        lcQuery += "MARGINCASHAMT";
                        lcQuery += " ELSE 0.00";
                        lcQuery += " END)";
                        lcQuery += ",2) ";
                        lcQuery += "AS FLDDEBITMARGIN, ";
                        lcQuery += "ROUND(SUM(CASE WHEN ";
                        lcQuery += "FLDCASHDRCR = 'D'";
                        lcQuery += " THEN ";
                        lcQuery += "LEFTOVERMONEY";
                        lcQuery += " ELSE 0.00";
                        lcQuery += " END)";
                        lcQuery += ",2) ";
                        lcQuery += "AS FLDDEBITLEFTOVER, ";
                        lcQuery += "ROUND(SUM(CASE WHEN ";
                        lcQuery += "FLDCASHDRCR = 'C'";
                        lcQuery += " THEN ";
                        lcQuery += "-MARGINCASHAMT";
                        lcQuery += " ELSE 0.00";
                        lcQuery += " END)";
                        lcQuery += ",2) ";
                        lcQuery += "AS FLDCREDITMARGIN, ";
                        lcQuery += "ROUND(SUM(CASE WHEN ";
                        lcQuery += "FLDCASHDRCR = 'C'";
                        lcQuery += " THEN ";
                        lcQuery += "-LEFTOVERMONEY";
                        lcQuery += " ELSE 0.00";
                        lcQuery += " END)";
                        lcQuery += ",2) ";
                        lcQuery += "AS FLDCREDITLEFTOVER, ";
                        // FLDDEBITNET and FLDCHARGENET both take margin minus leftover, the first
                        // over 'D' rows and the second over rows labelled CHARGE.
                        lcQuery += "ROUND(SUM(CASE WHEN ";
                        lcQuery += "FLDCASHDRCR = 'D'";
                        lcQuery += " THEN ";
                        lcQuery += "MARGINCASHAMT-LEFTOVERMONEY";
                        lcQuery += " ELSE 0.00";
                        lcQuery += " END)";
                        lcQuery += ",2) ";
                        lcQuery += "AS FLDDEBITNET, ";
                        lcQuery += "ROUND(SUM(CASE WHEN ";
                        lcQuery += "FLDCASHCHARGE = 'CHARGE'";
                        lcQuery += " THEN ";
                        lcQuery += "MARGINCASHAMT-LEFTOVERMONEY";
                        lcQuery += " ELSE 0.00";
                        lcQuery += " END)";
                        lcQuery += ",2) ";
                        lcQuery += "AS FLDCHARGENET, ";
                        // Leftover counts as positive when its row is labelled CHARGE and negative
                        // when labelled DIVIDEND, so debit leftovers of 190 CHARGE and 50 DIVIDEND
                        // give FLDDEBITLEFTCHARGE 140.
                        lcQuery += "ROUND(SUM(CASE WHEN ";
                        lcQuery += "FLDCASHDRCR = 'D'";
                        lcQuery += " THEN ";
                        lcQuery += "(CASE WHEN FLDLEFTCASHCHARGE = 'CHARGE' THEN LEFTOVERMONEY ELSE 0.00 END) + ";
                        lcQuery += "(CASE WHEN FLDLEFTCASHCHARGE = 'DIVIDEND' THEN -LEFTOVERMONEY ELSE 0.00 END)";
                        lcQuery += " ELSE 0.00";
                        lcQuery += " END)";
                        lcQuery += ",2) ";
                        lcQuery += "AS FLDDEBITLEFTCHARGE, ";
                        // Only rows labelled DIVIDEND on both charge columns contribute, each as a
                        // negated leftover.
                        lcQuery += "ROUND(SUM(CASE WHEN ";
                        lcQuery += "FLDCASHCHARGE = 'DIVIDEND'";
                        lcQuery += " THEN ";
                        lcQuery += "(CASE WHEN FLDLEFTCASHCHARGE = 'DIVIDEND' THEN -LEFTOVERMONEY ELSE 0.00 END)";
                        lcQuery += " ELSE 0.00";
                        lcQuery += " END)";
                        lcQuery += ",2) ";
                        lcQuery += "AS FLDDIVIDENDLEFTCHARGE, ";
                        // FLDCASHNET covers rows whose type is CASH in any letter case, as margin
                        // minus leftover.
                        lcQuery += "ROUND(SUM(CASE WHEN ";
                        lcQuery += "UPPER(FLDCASHTYPE) = 'CASH'";
                        lcQuery += " THEN ";
                        lcQuery += "MARGINCASHAMT-LEFTOVERMONEY";
                        lcQuery += " ELSE 0.00";
                        lcQuery += " END)";
                        lcQuery += ",2) ";
                        lcQuery += "AS FLDCASHNET, ";
                        // Takes HAIRCUT percent of MARGINCASHAMT, rounded, less the leftover:
                        // margin 10, haircut 5 and leftover 190 give ROUND(10*0.05,2) - 190 =
                        // -189.50.
                        lcQuery += "ROUND(SUM(CASE WHEN ";
                        lcQuery += "UPPER(FLDCASHTYPE) = 'CASH'";
                        lcQuery += " THEN ";
                        lcQuery += "ROUND(MARGINCASHAMT*(HAIRCUT/100.00),2)";
                        lcQuery += " - LEFTOVERMONEY";
                        lcQuery += " ELSE 0.00";
                        lcQuery += " END)";
                        lcQuery += ",2) ";
                        lcQuery += "AS FLDCASHHAIRCUT, ";
                        // FLDHAIRCUT adds the haircut percentages of the group and FLDROWCOUNT
                        // counts its rows. HAIRCUT is a grouping column, so FLDHAIRCUT equals that
                        // percentage times the row count.
                        lcQuery += "ROUND(SUM(HAIRCUT),2) AS FLDHAIRCUT, ";
                        lcQuery += "COUNT(1) AS FLDROWCOUNT, ";
                        // FLDCREDITNET takes margin minus leftover over credit rows without the
                        // negation used in FLDCREDITMARGIN.
                        lcQuery += "ROUND(SUM(CASE WHEN ";
                        lcQuery += "FLDCASHDRCR = 'C'";
                        lcQuery += " THEN ";
                        lcQuery += "MARGINCASHAMT-LEFTOVERMONEY";
                        lcQuery += " ELSE 0.00";
                        lcQuery += " END)";
                        lcQuery += ",2) ";
                        lcQuery += "AS FLDCREDITNET, ";
                        // FLDCREDITLEFTCHARGE applies the same CHARGE-positive, DIVIDEND-negative
                        // leftover rule to credit rows.
                        lcQuery += "ROUND(SUM(CASE WHEN ";
                        lcQuery += "FLDCASHDRCR = 'C'";
                        lcQuery += " THEN ";
                        lcQuery += "(CASE WHEN FLDLEFTCASHCHARGE = 'CHARGE' THEN LEFTOVERMONEY ELSE 0.00 END) + ";
                        lcQuery += "(CASE WHEN FLDLEFTCASHCHARGE = 'DIVIDEND' THEN -LEFTOVERMONEY ELSE 0.00 END)";
                        lcQuery += " ELSE 0.00";
                        lcQuery += " END)";
                        lcQuery += ",2) ";
                        lcQuery += "AS FLDCREDITLEFTCHARGE, ";
                        // The FUNDS columns mirror the CASH ones for rows whose H.MARGINCASHAMT
                        // was not greater than zero.
                        lcQuery += "ROUND(SUM(CASE WHEN ";
                        lcQuery += "UPPER(FLDCASHTYPE) = 'FUNDS'";
                        lcQuery += " THEN ";
                        lcQuery += "MARGINCASHAMT";
                        lcQuery += " ELSE 0.00";
                        lcQuery += " END)";
                        lcQuery += ",2) ";
                        lcQuery += "AS FLDFUNDSMARGIN, ";
                        lcQuery += "ROUND(SUM(CASE WHEN ";
                        lcQuery += "UPPER(FLDCASHTYPE) = 'FUNDS'";
                        lcQuery += " THEN ";
                        lcQuery += "LEFTOVERMONEY";
                        lcQuery += " ELSE 0.00";
                        lcQuery += " END)";
                        lcQuery += ",2) ";
                        lcQuery += "AS FLDFUNDSLEFTOVER, ";
                        lcQuery += "ROUND(SUM(CASE WHEN ";
                        lcQuery += "UPPER(FLDCASHTYPE) = 'FUNDS'";
                        lcQuery += " THEN ";
                        lcQuery += "MARGINCASHAMT-LEFTOVERMONEY";
                        lcQuery += " ELSE 0.00";
                        lcQuery += " END)";
                        lcQuery += ",2) ";
                        lcQuery += "AS FLDFUNDSNET, ";
                        // Only rows with a positive haircut count here. Rows from the third and
                        // fourth branches carry HAIRCUT 0.00 and land in FLDWITHOUTHAIRCUT
                        // instead.
                        lcQuery += "ROUND(SUM(CASE WHEN ";
                        lcQuery += "HAIRCUT > 0.00";
                        lcQuery += " THEN ROUND(MARGINCASHAMT*(HAIRCUT/100.00),2)";
                        lcQuery += " - LEFTOVERMONEY";
                        lcQuery += " ELSE 0.00";
                        lcQuery += " END)";
                        lcQuery += ",2) ";
                        lcQuery += "AS FLDHAIRCUTNET, ";
                        lcQuery += "ROUND(SUM(CASE WHEN ";
                        lcQuery += "HAIRCUT = 0.00 THEN MARGINCASHAMT";
                        lcQuery += " ELSE 0.00";
                        lcQuery += " END)";
                        lcQuery += ",2) ";
                        lcQuery += "AS FLDWITHOUTHAIRCUT FROM ( ";
                        // The first branch takes TEMPMARSHO rows for other firms together with the
                        // transaction-date credit fragment. Labels come from signs: FLDCASHCHARGE
                        // and FLDCASHTYPE from H.MARGINCASHAMT, FLDLEFTCASHCHARGE from
                        // CLIENTMARGIN, with zero falling to DIVIDEND or FUNDS.
                        lcQuery += "SELECT ";
                        lcQuery += "T.FIRMNAME, T.FLDMARGINTYPE, ";
                        lcQuery += "T.CLIENTSETTLEMENTNO, T.TIMING, ";
                        lcQuery += "T.SEGMENTCODE, ";
                        lcQuery += "H.FLDCASHDRCR, ";
                        lcQuery += "CASE WHEN H.MARGINCASHAMT > 0.00 THEN 'CHARGE' ELSE 'DIVIDEND' END AS FLDCASHCHARGE, ";
                        lcQuery += "CASE WHEN H.MARGINCASHAMT > 0.00 THEN 'CASH' ELSE 'FUNDS' END AS FLDCASHTYPE, ";
                        lcQuery += "CASE WHEN T.CLIENTMARGIN > 0.00 THEN 'CHARGE' ELSE 'DIVIDEND' END AS FLDLEFTCASHCHARGE, ";
                        lcQuery += "H.HAIRCUT, ";
                        // CLIENTMARGIN splits into a rounded haircut share and the remainder,
                        // which always add back to CLIENTMARGIN: 200 with haircut 5 gives
                        // MARGINCASHAMT 10.00 and LEFTOVERMONEY 190.00.
                        lcQuery += "ROUND(T.CLIENTMARGIN*(H.HAIRCUT/100.00),2) AS MARGINCASHAMT, T.CLIENTMARGIN - ROUND(T.CLIENTMARGIN*(H.HAIRCUT/100.00),2) AS LEFTOVERMONEY ";
                        lcQuery += "FROM TEMPMARSHO T ";
                        lcQuery += lcWhereDrcr;
                        lcQuery += lchaircutFrom0To5credit;
                        lcQuery += " UNION ALL ";
                        // The second branch applies the same computations to the CM columns,
                        // filtered on :CLOSINGFIRMNAME and followed by the transaction-date debit
                        // fragment.
                        lcQuery += "SELECT ";
                        lcQuery += "CM.FIRMNAME, CM.FLDMARGINTYPE, ";
                        lcQuery += "CM.CLIENTSETTLEMENTNO, CM.TIMING, ";
                        lcQuery += "CM.SEGMENTCODE, ";
                        lcQuery += "H.FLDCASHDRCR, ";
                        lcQuery += "CASE WHEN H.MARGINCASHAMT > 0.00 THEN 'CHARGE' ELSE 'DIVIDEND' END AS FLDCASHCHARGE, ";
                        lcQuery += "CASE WHEN H.MARGINCASHAMT > 0.00 THEN 'CASH' ";
                        lcQuery += "ELSE 'FUNDS' END AS FLDCASHTYPE, ";
                        lcQuery += "CASE WHEN CM.CLIENTMARGIN > 0.00 ";
                        lcQuery += "THEN 'CHARGE' ";
                        lcQuery += "ELSE 'DIVIDEND' END ";
                        lcQuery += "AS FLDLEFTCASHCHARGE, ";
                        lcQuery += "H.HAIRCUT, ";
                        lcQuery += "ROUND(CM.CLIENTMARGIN*(H.HAIRCUT/100.00),2) AS MARGINCASHAMT, ";
                        lcQuery += "CM.CLIENTMARGIN - ROUND(CM.CLIENTMARGIN*(H.HAIRCUT/100.00),2) AS LEFTOVERMONEY ";
                        lcQuery += "FROM TEMPMARSHO T ";
                        lcQuery += lcWhereclosingdrcr;
                        lcQuery += lchaircutFrom0To5Debit;
                        lcQuery += " UNION ALL ";
                        // The third branch repeats the first with the last-date credit fragment
                        // and HAIRCUT fixed at 0.00, while MARGINCASHAMT and LEFTOVERMONEY are
                        // still computed from H.HAIRCUT.
                        lcQuery += "SELECT ";
                        lcQuery += "T.FIRMNAME, T.FLDMARGINTYPE, ";
                        lcQuery += "T.CLIENTSETTLEMENTNO, T.TIMING, ";
                        lcQuery += "T.SEGMENTCODE, ";
                        lcQuery += "H.FLDCASHDRCR, ";
                        lcQuery += "CASE WHEN H.MARGINCASHAMT > 0.00 THEN 'CHARGE' ELSE 'DIVIDEND' END AS FLDCASHCHARGE, ";
                        lcQuery += "CASE WHEN H.MARGINCASHAMT > 0.00 THEN 'CASH' ELSE 'FUNDS' END AS FLDCASHTYPE, ";
                        lcQuery += "CASE WHEN T.CLIENTMARGIN > 0.00 THEN 'CHARGE' ELSE 'DIVIDEND' END AS FLDLEFTCASHCHARGE, ";
                        lcQuery += "0.00 AS HAIRCUT, ";
                        lcQuery += "ROUND(T.CLIENTMARGIN*(H.HAIRCUT/100.00),2) AS MARGINCASHAMT, T.CLIENTMARGIN - ROUND(T.CLIENTMARGIN*(H.HAIRCUT/100.00),2) AS LEFTOVERMONEY ";
                        lcQuery += "FROM TEMPMARSHO T ";
                        lcQuery += lcWhereDrcr;
                        lcQuery += lchaircutWithoutCredit;
                        lcQuery += " UNION ALL ";
                        // The fourth branch repeats the second with the last-date debit fragment
                        // and HAIRCUT fixed at 0.00.
                        lcQuery += "SELECT ";
                        lcQuery += "CM.FIRMNAME, CM.FLDMARGINTYPE, ";
                        lcQuery += "CM.CLIENTSETTLEMENTNO, CM.TIMING, ";
                        lcQuery += "CM.SEGMENTCODE, ";
                        lcQuery += "H.FLDCASHDRCR, ";
                        lcQuery += "CASE WHEN H.MARGINCASHAMT > 0.00 THEN 'CHARGE' ELSE 'DIVIDEND' END AS FLDCASHCHARGE, ";
                        lcQuery += "CASE WHEN H.MARGINCASHAMT > 0.00 THEN 'CASH' ";
                        lcQuery += "ELSE 'FUNDS' END AS FLDCASHTYPE, ";
                        lcQuery += "CASE WHEN CM.CLIENTMARGIN > 0.00 ";
                        lcQuery += "THEN 'CHARGE' ";
                        lcQuery += "ELSE 'DIVIDEND' END ";
                        lcQuery += "AS FLDLEFTCASHCHARGE, ";
                        lcQuery += "0.00 AS HAIRCUT, ";
                        lcQuery += "ROUND(CM.CLIENTMARGIN*(H.HAIRCUT/100.00),2) AS MARGINCASHAMT, ";
                        lcQuery += "CM.CLIENTMARGIN - ROUND(CM.CLIENTMARGIN*(H.HAIRCUT/100.00),2) AS LEFTOVERMONEY ";
                        lcQuery += "FROM TEMPMARSHO T ";
                        lcQuery += lcWhereclosingdrcr;
                        lcQuery += lchaircutWithoutDebit;
                        lcQuery += ") T ";
                        // In this shape a row is kept only if its firm appears both in
                        // CLOSINGMARGIN and in TEMPMARSHO under the exclusion filters.
                        lcQuery += "WHERE T.FIRMNAME IN (SELECT CLOSINGMARGIN.FIRMNAME FROM CLOSINGMARGIN ";
                        lcQuery += lcWhereclosingHaircutWithout;
                        lcQuery += ") AND T.FIRMNAME IN (SELECT TEMPMARSHO.FIRMNAME FROM TEMPMARSHO ";
                        lcQuery += lcWhereHaircutWithout;
                        lcQuery += ") ";
                        lcQuery += "GROUP BY FIRMNAME, FLDMARGINTYPE, CLIENTSETTLEMENTNO, TIMING, ";
                        lcQuery += "SEGMENTCODE, FLDCASHDRCR, FLDCASHCHARGE, FLDCASHTYPE, ";
                        lcQuery += "FLDLEFTCASHCHARGE, HAIRCUT ";
                        // Rows come back ordered by firm name, then by client settlement number.
                        lcQuery += "ORDER BY FIRMNAME, CLIENTSETTLEMENTNO ";
                    }
                    else
                    {
                        // The totals shape drops the net and haircut columns and sums only rows
                        // with a positive haircut, except for FLDWITHOUTHAIRCUT.
                        lcQuery += "SELECT FIRMNAME, FLDMARGINTYPE, CLIENTSETTLEMENTNO, TIMING, ";
                        lcQuery += "SEGMENTCODE, FLDCASHDRCR, FLDCASHCHARGE, FLDCASHTYPE, ";
                        lcQuery += "FLDLEFTCASHCHARGE, HAIRCUT, ";
                        lcQuery += "ROUND(SUM(MARGINCASHAMT),2) AS MARGINCASHAMT, ";
                        // Margin plus leftover restores each row's CLIENTMARGIN, so debit rows of
                        // 200 and 80 with a positive haircut give FLDDEBITTOTAL 280.
                        lcQuery += "ROUND(SUM(CASE WHEN ";
                        lcQuery += "FLDCASHDRCR = 'D' AND HAIRCUT > 0.00";
                        lcQuery += " THEN ";
                        lcQuery += "MARGINCASHAMT + LEFTOVERMONEY";
                        lcQuery += " ELSE 0.00";
                        lcQuery += " END)";
                        lcQuery += ",2) ";
                        lcQuery += "AS FLDDEBITTOTAL, ";
                        lcQuery += "ROUND(SUM(CASE WHEN ";
                        lcQuery += "FLDCASHDRCR = 'C' AND HAIRCUT > 0.00";
                        lcQuery += " THEN ";
                        lcQuery += "MARGINCASHAMT + LEFTOVERMONEY";
                        lcQuery += " ELSE 0.00";
                        lcQuery += " END)";
                        lcQuery += ",2) ";
                        lcQuery += "AS FLDCREDITTOTAL, ";
                        // The left-charge totals use the same CHARGE-positive, DIVIDEND-negative
                        // leftover rule as the detailed shape, limited to rows with a positive
                        // haircut.
                        lcQuery += "ROUND(SUM(CASE WHEN ";
                        lcQuery += "FLDCASHDRCR = 'D' AND HAIRCUT > 0.00";
                        lcQuery += " THEN ";
                        lcQuery += "(CASE WHEN FLDLEFTCASHCHARGE = 'CHARGE' THEN LEFTOVERMONEY ELSE 0.00 END) + ";
                        lcQuery += "(CASE WHEN FLDLEFTCASHCHARGE = 'DIVIDEND' THEN -LEFTOVERMONEY ELSE 0.00 END)";
                        lcQuery += " ELSE 0.00";
                        lcQuery += " END)";
                        lcQuery += ",2) ";
                        lcQuery += "AS FLDDEBITTOTALLEFTCHARGE, ";
                        lcQuery += "ROUND(SUM(CASE WHEN ";
                        lcQuery += "FLDCASHDRCR = 'C' AND HAIRCUT > 0.00";
                        lcQuery += " THEN ";
                        lcQuery += "(CASE WHEN FLDLEFTCASHCHARGE = 'CHARGE' THEN LEFTOVERMONEY ELSE 0.00 END) + ";
                        lcQuery += "(CASE WHEN FLDLEFTCASHCHARGE = 'DIVIDEND' THEN -LEFTOVERMONEY ELSE 0.00 END)";
                        lcQuery += " ELSE 0.00";
                        lcQuery += " END)";
                        lcQuery += ",2) ";
                        lcQuery += "AS FLDCREDITTOTALLEFTCHARGE, ";
                        // The CASH and FUNDS totals split the same sums by FLDCASHTYPE, compared
                        // in upper case.
                        lcQuery += "ROUND(SUM(CASE WHEN ";
                        lcQuery += "UPPER(FLDCASHTYPE) = 'CASH' AND HAIRCUT > 0.00";
                        lcQuery += " THEN ";
                        lcQuery += "MARGINCASHAMT + LEFTOVERMONEY";
                        lcQuery += " ELSE 0.00";
                        lcQuery += " END)";
                        lcQuery += ",2) ";
                        lcQuery += "AS FLDCASHTOTAL, ";
                        lcQuery += "ROUND(SUM(CASE WHEN ";
                        lcQuery += "UPPER(FLDCASHTYPE) = 'CASH' AND HAIRCUT > 0.00";
                        lcQuery += " THEN ";
                        lcQuery += "(CASE WHEN FLDLEFTCASHCHARGE = 'CHARGE' THEN LEFTOVERMONEY ELSE 0.00 END) + ";
                        lcQuery += "(CASE WHEN FLDLEFTCASHCHARGE = 'DIVIDEND' THEN -LEFTOVERMONEY ELSE 0.00 END)";
                        lcQuery += " ELSE 0.00";
                        lcQuery += " END)";
                        lcQuery += ",2) ";
                        lcQuery += "AS FLDCASHLEFTCHARGE, ";
                        lcQuery += "ROUND(SUM(CASE WHEN ";
                        lcQuery += "UPPER(FLDCASHTYPE) = 'FUNDS' AND HAIRCUT > 0.00";
                        lcQuery += " THEN ";
                        lcQuery += "MARGINCASHAMT + LEFTOVERMONEY";
                        lcQuery += " ELSE 0.00";
                        lcQuery += " END)";
                        lcQuery += ",2) ";
                        lcQuery += "AS FLDFUNDSTOTAL, ";
                        lcQuery += "ROUND(SUM(CASE WHEN ";
                        lcQuery += "UPPER(FLDCASHTYPE) = 'FUNDS' AND HAIRCUT > 0.00";
                        lcQuery += " THEN ";
                        lcQuery += "(CASE WHEN FLDLEFTCASHCHARGE = 'CHARGE' THEN LEFTOVERMONEY ELSE 0.00 END) + ";
                        lcQuery += "(CASE WHEN FLDLEFTCASHCHARGE = 'DIVIDEND' THEN -LEFTOVERMONEY ELSE 0.00 END)";
                        lcQuery += " ELSE 0.00";
                        lcQuery += " END)";
                        lcQuery += ",2) ";
                        lcQuery += "AS FLDFUNDSLEFTCHARGE, ";
                        // Zero-haircut rows, which include every row of the third and fourth
                        // branches, are summed separately here.
                        lcQuery += "ROUND(SUM(CASE WHEN ";
                        lcQuery += "HAIRCUT = 0.00 THEN MARGINCASHAMT";
                        lcQuery += " ELSE 0.00";
                        lcQuery += " END)";
                        lcQuery += ",2) ";
                        lcQuery += "AS FLDWITHOUTHAIRCUT FROM ( ";
                        // The four inner branches are built exactly as in the detailed shape; only
                        // the outer aggregates and the firm filter differ.
                        lcQuery += "SELECT ";
                        lcQuery += "T.FIRMNAME, T.FLDMARGINTYPE, ";
                        lcQuery += "T.CLIENTSETTLEMENTNO, T.TIMING, ";
                        lcQuery += "T.SEGMENTCODE, ";
                        lcQuery += "H.FLDCASHDRCR, ";
                        lcQuery += "CASE WHEN H.MARGINCASHAMT > 0.00 THEN 'CHARGE' ELSE 'DIVIDEND' END AS FLDCASHCHARGE, ";
                        lcQuery += "CASE WHEN H.MARGINCASHAMT > 0.00 THEN 'CASH' ELSE 'FUNDS' END AS FLDCASHTYPE, ";
                        lcQuery += "CASE WHEN T.CLIENTMARGIN > 0.00 THEN 'CHARGE' ELSE 'DIVIDEND' END AS FLDLEFTCASHCHARGE, ";
                        lcQuery += "H.HAIRCUT, ";
                        lcQuery += "ROUND(T.CLIENTMARGIN*(H.HAIRCUT/100.00),2) AS MARGINCASHAMT, T.CLIENTMARGIN - ROUND(T.CLIENTMARGIN*(H.HAIRCUT/100.00),2) AS LEFTOVERMONEY ";
                        lcQuery += "FROM TEMPMARSHO T ";
                        lcQuery += lcWhereDrcr;
                        lcQuery += lchaircutFrom0To5credit;
                        lcQuery += " UNION ALL ";
                        lcQuery += "SELECT ";
                        lcQuery += "CM.FIRMNAME, CM.FLDMARGINTYPE, ";
                        lcQuery += "CM.CLIENTSETTLEMENTNO, CM.TIMING, ";
                        lcQuery += "CM.SEGMENTCODE, ";
                        lcQuery += "H.FLDCASHDRCR, ";
                        lcQuery += "CASE WHEN H.MARGINCASHAMT > 0.00 THEN 'CHARGE' ELSE 'DIVIDEND' END AS FLDCASHCHARGE, ";
                        lcQuery += "CASE WHEN H.MARGINCASHAMT > 0.00 THEN 'CASH' ";
                        lcQuery += "ELSE 'FUNDS' END AS FLDCASHTYPE, ";
                        lcQuery += "CASE WHEN CM.CLIENTMARGIN > 0.00 ";
                        lcQuery += "THEN 'CHARGE' ";
                        lcQuery += "ELSE 'DIVIDEND' END ";
                        lcQuery += "AS FLDLEFTCASHCHARGE, ";
                        lcQuery += "H.HAIRCUT, ";
                        lcQuery += "ROUND(CM.CLIENTMARGIN*(H.HAIRCUT/100.00),2) AS MARGINCASHAMT, ";
                        lcQuery += "CM.CLIENTMARGIN - ROUND(CM.CLIENTMARGIN*(H.HAIRCUT/100.00),2) AS LEFTOVERMONEY ";
                        lcQuery += "FROM TEMPMARSHO T ";
                        lcQuery += lcWhereclosingdrcr;
                        lcQuery += lchaircutFrom0To5Debit;
                        lcQuery += " UNION ALL ";
                        lcQuery += "SELECT ";
                        lcQuery += "T.FIRMNAME, T.FLDMARGINTYPE, ";
                        lcQuery += "T.CLIENTSETTLEMENTNO, T.TIMING, ";
                        lcQuery += "T.SEGMENTCODE, ";
                        lcQuery += "H.FLDCASHDRCR, ";
                        lcQuery += "CASE WHEN H.MARGINCASHAMT > 0.00 THEN 'CHARGE' ELSE 'DIVIDEND' END AS FLDCASHCHARGE, ";
                        lcQuery += "CASE WHEN H.MARGINCASHAMT > 0.00 THEN 'CASH' ELSE 'FUNDS' END AS FLDCASHTYPE, ";
                        lcQuery += "CASE WHEN T.CLIENTMARGIN > 0.00 THEN 'CHARGE' ELSE 'DIVIDEND' END AS FLDLEFTCASHCHARGE, ";
                        lcQuery += "0.00 AS HAIRCUT, ";
                        lcQuery += "ROUND(T.CLIENTMARGIN*(H.HAIRCUT/100.00),2) AS MARGINCASHAMT, T.CLIENTMARGIN - ROUND(T.CLIENTMARGIN*(H.HAIRCUT/100.00),2) AS LEFTOVERMONEY ";
                        lcQuery += "FROM TEMPMARSHO T ";
                        lcQuery += lcWhereDrcr;
                        lcQuery += lchaircutWithoutCredit;
                        lcQuery += " UNION ALL ";
                        lcQuery += "SELECT ";
                        lcQuery += "CM.FIRMNAME, CM.FLDMARGINTYPE, ";
                        lcQuery += "CM.CLIENTSETTLEMENTNO, CM.TIMING, ";
                        lcQuery += "CM.SEGMENTCODE, ";
                        lcQuery += "H.FLDCASHDRCR, ";
                        lcQuery += "CASE WHEN H.MARGINCASHAMT > 0.00 THEN 'CHARGE' ELSE 'DIVIDEND' END AS FLDCASHCHARGE, ";
                        lcQuery += "CASE WHEN H.MARGINCASHAMT > 0.00 THEN 'CASH' ";
                        lcQuery += "ELSE 'FUNDS' END AS FLDCASHTYPE, ";
                        lcQuery += "CASE WHEN CM.CLIENTMARGIN > 0.00 ";
                        lcQuery += "THEN 'CHARGE' ";
                        lcQuery += "ELSE 'DIVIDEND' END ";
                        lcQuery += "AS FLDLEFTCASHCHARGE, ";
                        lcQuery += "0.00 AS HAIRCUT, ";
                        lcQuery += "ROUND(CM.CLIENTMARGIN*(H.HAIRCUT/100.00),2) AS MARGINCASHAMT, ";
                        lcQuery += "CM.CLIENTMARGIN - ROUND(CM.CLIENTMARGIN*(H.HAIRCUT/100.00),2) AS LEFTOVERMONEY ";
                        lcQuery += "FROM TEMPMARSHO T ";
                        lcQuery += lcWhereclosingdrcr;
                        lcQuery += lchaircutWithoutDebit;
                        lcQuery += ") T ";
                        lcQuery += "WHERE T.FIRMNAME IN (SELECT CLOSINGMARGIN.FIRMNAME FROM CLOSINGMARGIN ";
                        lcQuery += lcWhereclosingHaircutWithout;
                        // Here OR is used, so a firm present in either CLOSINGMARGIN or TEMPMARSHO
                        // under the exclusion filters is enough.
                        lcQuery += ") OR T.FIRMNAME IN (SELECT TEMPMARSHO.FIRMNAME FROM TEMPMARSHO ";
                        lcQuery += lcWhereHaircutWithout;
                        lcQuery += ") ";
                        lcQuery += "GROUP BY FIRMNAME, FLDMARGINTYPE, CLIENTSETTLEMENTNO, TIMING, ";
                        lcQuery += "SEGMENTCODE, FLDCASHDRCR, FLDCASHCHARGE, FLDCASHTYPE, ";
                        lcQuery += "FLDLEFTCASHCHARGE, HAIRCUT ";
                        lcQuery += "ORDER BY FIRMNAME, CLIENTSETTLEMENTNO ";
                    }

                    // All bound values go on one command with by-name binding: first every
                    // fragment parameter in creation order, then :FIRMNAME and :CLOSINGFIRMNAME,
                    // each of which the SQL uses several times.
                    OracleDataAdapter loDataadapter = new OracleDataAdapter(lcQuery, loldclasslibrary.gcConn);
                    loDataadapter.SelectCommand.BindByName = true;
                    foreach (OracleParameter loParameter in loParameters)
                    {
                        loDataadapter.SelectCommand.Parameters.Add(loParameter);
                    }
                    // The plain and doubled-quote firm forms are bound separately, matching the
                    // two filter families built earlier.
                    loDataadapter.SelectCommand.Parameters.Add(new OracleParameter("FIRMNAME", lcFirmnumber));
                    loDataadapter.SelectCommand.Parameters.Add(new OracleParameter("CLOSINGFIRMNAME", lcClosingFirmnumber));
                    // The adapter replaces any previous one on the shared library object.
                    loldclasslibrary.moDataadapter = loDataadapter;
                    loldclasslibrary.moDataadapter.Fill(leftoversumcash);
                    // Names the result table; the caller receives a copy made through the default
                    // view.
                    leftoversumcash.TableName = "LeftOverSumCash";
                    // On success the status starts with "SUCCESS", not "OK", and carries the row
                    // count.
                    loldclasslibrary.gcErrormessage = "SUCCESS to Get  Total row count from LeftOverSumCash table = " + leftoversumcash.Rows.Count.ToString();

                    // Closed after a successful fill, so the caller must reopen gcConn before the
                    // next call.
                    if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }

                    // Returns a new table copied through the default view, which has no sort or
                    // filter set here.
                    return leftoversumcash.DefaultView.ToTable();

                }
            }
            catch (Exception lcerr)
            {
                // The catch block extracts part of the trace, builds a failure message, logs it
                // with the last query text and closes the connection.
                string lcRelativePath = String.Empty;
                if (Regex.IsMatch(lcerr.StackTrace, "line"))
                {
                    // Text is cut only when "line" occurs after position 0 of the trace.
                    if (Regex.Match(lcerr.StackTrace, "line").Index > 0)
                    {
                        // The cut starts six characters past the first occurrence of the method's
                        // own name, Outsourcestatic, so it begins at "rcestatic". If the name is
                        // missing, IndexOf gives -1 and the cut starts at index 5.
                        lcRelativePath = Convert.ToString(lcerr.StackTrace.Substring(lcerr.StackTrace.IndexOf(System.Reflection.MethodBase.GetCurrentMethod().Name, 0) + 6));
                    }
                }
                // The message starts with "NOK", whose first two characters "NO" fail the "OK"
                // prefix test, and it wraps the exception message in HTML line-break and bold
                // tags.
                loldclasslibrary.gcErrormessage = "NOK! : Error :<br/><b>" + lcerr.Message + Environment.NewLine + "</b><br/> Action Done : " + System.Reflection.MethodBase.GetCurrentMethod().Name + " | at " + lcRelativePath;

                // Logged under the method name with the trace, the message, a "Rel_dal" tag and
                // the last query text.
                loldclasslibrary.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, lcerr.StackTrace, loldclasslibrary.gcErrormessage, "", "Rel_dal", lcQuery);

                // The connection is closed on the failure path as well.
                if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                return null;
            }
        }
    }
}
