/*
 * Builds a grouped transaction report from bond_transaction_all_government_collections and
 * settlement_transaction_allstate_govtcollections and returns it as a DataTable, or null with the
 * reason left in the shared library's gcErrormessage. The method first checks the connection, the
 * process bitness and the date order. It then reads the settlement master (method id 7) once per
 * date and turns each master row into a quoted filter group, split by trn_sflag. The firm list
 * becomes :firmN bind values shared by name across every query, and a count of active settlements
 * picks one of two select shapes. The shared connection is closed before each return that finds it
 * open.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Web;
using System.Data;
using System.Linq;
using Oracle.ManagedDataAccess.Client;
using System.Text.RegularExpressions;
using Ldcommon;

namespace Norririo
{
    /// <summary>
    /// Holds no fields; each call works only through the ldclasslibrary passed in, reading and
    /// overwriting its gcConn, gcErrormessage and moDataadapter.
    /// </summary>
    public class rel
    {
        public rel()
        {

        }
        /// <summary>
        /// Returns null on any failure and leaves the reason in gcErrormessage. tdTranlessdate must
        /// be strictly earlier than tdTransactiondate. The caller must pass in an open gcConn, and
        /// the method closes it on the way out, so a second call needs the connection reopened
        /// first.
        /// </summary>
        public DataTable Outsourcestatic(DateTime tdTransactiondate, DateTime tdTranlessdate, Ldcommon.ldclasslibrary loldclasslibrary, int tnDatasessionid, string tcfirmnumber)
        {
            // Declared outside the try block so the catch block can log whichever query text was
            // built last; it stays null if the failure comes before any SQL is built.
            string lcSqlstr = null;
            // Each firm filter starts empty and later receives the same IN list of :firmN
            // placeholders, with the table alias (none, s or t) that fits the query it is appended
            // to.
            string lcsecondfirmwhere = string.Empty;
            string lcfirstfirmwhere = string.Empty;
            string lccountfirmwhere = string.Empty;
            string lcsettlefirmwhere = string.Empty;
            string lcbondfirmwhere = string.Empty;
            try
            {
                // With no open connection there is nothing to close, so this is the one failure
                // path that returns without touching the connection.
                if (!(loldclasslibrary.gcConn.State == ConnectionState.Open))
                {
                    loldclasslibrary.gcErrormessage = "Oops! failure on database connection. Try again after sometime.";   // Failed to connect the database
                    return null;
                }
                // A 32-bit process on a 64-bit system is refused before any database work.
                if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
                {
                    loldclasslibrary.gcErrormessage = "This operation needs to be performed from a 64 bit process. Contact LandaVik Support.";
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    return null;
                }
                // The test is >=, so equal dates are refused too; only a strictly earlier
                // tdTranlessdate gets through.
                if (tdTranlessdate >= tdTransactiondate)
                {
                    loldclasslibrary.gcErrormessage = "ErrLess than Quarter Start date,,EndLess than Quarter Start date";
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    return null;
                }
                DataTable dtStatic = new DataTable();
                // A fresh library instance is used only to call getSettlementmaster; status and
                // errors from that call still land in loldclasslibrary, which is passed as the
                // last argument.
                Ldcommon.ldclasslibrary loAddon = new Ldcommon.ldclasslibrary();
                dtStatic = loAddon.getSettlementmaster(tnDatasessionid, 7, "", "", 0, tdTransactiondate, loldclasslibrary);  // method id is 7
                // Success is read from the first two characters of gcErrormessage; a message
                // shorter than two characters makes Substring throw, which ends in the catch
                // block.
                if (loldclasslibrary.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    return null;
                }
                // Only the current-date master must have rows. The second read below has no such
                // check, and an empty result there just leaves both end filters empty.
                if (dtStatic.Rows.Count == 0)
                {
                    loldclasslibrary.gcErrormessage = "Errorlang details are Not Mapped for Statics";
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    return null;
                }
                // The flags record whether a filter group has been opened, so the first row adds "
                // AND (" and each later row adds " OR ".
                bool lisfirst = false, lissecond = false;
                string lcfirstwhere = string.Empty, lcsecondwhere = string.Empty;
                string lcfirstwhereend = string.Empty, lcsecondwhereend = string.Empty;
                //For  Current Contribution
                for (int i = 0; i <= dtStatic.Rows.Count - 1; i++)
                {
                    // The test is case-sensitive. trn_sflag "3", "A" or "c" goes to the first
                    // group, compared on sd_d_ser_inv_val. "a", "C" and every other value go to
                    // the second group, compared on sd_cd_ser_inv_val.
                    if (Convert.ToString(dtStatic.Rows[i]["trn_sflag"]) == "3" || Convert.ToString(dtStatic.Rows[i]["trn_sflag"]) == "A" || Convert.ToString(dtStatic.Rows[i]["trn_sflag"]) == "c")
                    {
                        if (!lisfirst)
                        {
                            // Two qualifying rows give " AND ( (…)  OR  (…) ) " once the closing
                            // parenthesis is added after the loop.
                            lcfirstwhere = lcfirstwhere + " AND (";
                        }
                        else
                        {
                            lcfirstwhere = lcfirstwhere + " OR ";
                        }
                        lcfirstwhere = lcfirstwhere + " (mst_homestate ='" + Convert.ToString(dtStatic.Rows[i]["??"]).Replace("'", "''") + "' and mst_state='" + Convert.ToString(dtStatic.Rows[i]["trn_sflag"]).Replace("'", "''") + "' and sd_d_ser_inv_val='" + Convert.ToDouble(dtStatic.Rows[i]["trn_doc"]) + "') ";
                        lisfirst = true;
                    }
                    else
                    {
                        if (!lissecond)
                        {
                            lcsecondwhere = lcsecondwhere + " AND (";
                        }
                        else
                        {
                            lcsecondwhere = lcsecondwhere + " OR ";
                        }
                        lcsecondwhere = lcsecondwhere + " (mst_homestate ='" + Convert.ToString(dtStatic.Rows[i]["??"]).Replace("'", "''") + "' and mst_state='" + Convert.ToString(dtStatic.Rows[i]["trn_sflag"]).Replace("'", "''") + "' and  sd_cd_ser_inv_val ='" + Convert.ToDouble(dtStatic.Rows[i]["trn_doc"]) + "') ";
                        lissecond = true;

                    }
                }
                // A group is closed only if it was opened. A date with no rows of one kind leaves
                // that filter as an empty string, and the union branch that uses it gets no extra
                // condition.
                if (lisfirst)
                {
                    lcfirstwhere += ") ";
                }
                if (lissecond)
                {
                    lcsecondwhere += ") ";
                }


                // for  Current Contribution Ending
                dtStatic.Clear();
                // The second read, for tdTranlessdate, builds the end filters in exactly the same
                // form; they feed the third and fourth branches of the union.
                dtStatic = loAddon.getSettlementmaster(tnDatasessionid, 7, "", "", 0, tdTranlessdate, loldclasslibrary);  // method id is 7
                if (loldclasslibrary.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    return null;
                }
                // Resetting the flags makes the end filters open their own " AND (" groups instead
                // of continuing with " OR ".
                lisfirst = false; lissecond = false;
                for (int i = 0; i <= dtStatic.Rows.Count - 1; i++)
                {
                    if (Convert.ToString(dtStatic.Rows[i]["trn_sflag"]) == "3" || Convert.ToString(dtStatic.Rows[i]["trn_sflag"]) == "A" || Convert.ToString(dtStatic.Rows[i]["trn_sflag"]) == "c")
                    {
                        if (!lisfirst)
                        {
                            lcfirstwhereend = lcfirstwhereend + " AND (";
                        }
                        else
                        {
                            lcfirstwhereend = lcfirstwhereend + " OR ";
                        }
                        lcfirstwhereend = lcfirstwhereend + " (mst_homestate ='" + Convert.ToString(dtStatic.Rows[i]["??"]).Replace("'", "''") + "' and mst_state='" + Convert.ToString(dtStatic.Rows[i]["trn_sflag"]).Replace("'", "''") + "' and sd_d_ser_inv_val='" + Convert.ToDouble(dtStatic.Rows[i]["trn_doc"]) + "') ";
                        lisfirst = true;
                    }
                    else
                    {
                        if (!lissecond)
                        {
                            lcsecondwhereend = lcsecondwhereend + " AND (";
                        }
                        else
                        {
                            lcsecondwhereend = lcsecondwhereend + " OR ";
                        }
                        lcsecondwhereend = lcsecondwhereend + " (mst_homestate ='" + Convert.ToString(dtStatic.Rows[i]["??"]).Replace("'", "''") + "' and mst_state='" + Convert.ToString(dtStatic.Rows[i]["trn_sflag"]).Replace("'", "''") + "' and  sd_cd_ser_inv_val ='" + Convert.ToDouble(dtStatic.Rows[i]["trn_doc"]) + "') ";
                        lissecond = true;
                    }
                }
                if (lisfirst)
                {
                    lcfirstwhereend += ") ";
                }
                if (lissecond)
                {
                    lcsecondwhereend += ") ";
                }
                // Receives the single count row used below to choose the report shape.
                DataTable dOScontns = new DataTable();
                // Every "@" becomes "00" before parsing, so "'@7', 12" parses to the string "007"
                // and the decimal 12.
                List<object> laFirmvalues = ParseFirmList(tcfirmnumber.Replace("@", "00"));
                string[] laFirmnames = new string[laFirmvalues.Count];
                for (int j = 0; j < laFirmvalues.Count; j++)
                {
                    // Placeholder names follow the value index, so three values give
                    // ":firm0,:firm1,:firm2"; the same names are bound again on both commands
                    // below.
                    laFirmnames[j] = ":firm" + j;
                }
                string lcfirmlist = string.Join(",", laFirmnames);
                // All five filters carry the same placeholders; with BindByName set, each repeated
                // :firmN refers to a single parameter.
                lcsecondfirmwhere = lcsecondfirmwhere + " AND firm_number IN (" + lcfirmlist + ")";
                lcfirstfirmwhere = lcfirstfirmwhere + " AND firm_number IN (" + lcfirmlist + ")";
                lccountfirmwhere = lccountfirmwhere + " AND s.firm_number IN (" + lcfirmlist + ")";
                lcsettlefirmwhere = lcsettlefirmwhere + " AND t.firm_number IN (" + lcfirmlist + ")";
                lcbondfirmwhere = lcbondfirmwhere + " AND t.firm_number IN (" + lcfirmlist + ")";
                lcSqlstr = string.Empty;
                // Counts active settlements for the chosen firms, where active means
                // sd_deactivated is null or 'A'. The single count value only selects which report
                // shape runs next.
                lcSqlstr += " SELECT COUNT(*) AS Total_RegulationOne FROM LAWDATA.settlements s LEFT OUTER JOIN LAWDATA.STATE m";
                lcSqlstr += " ON m.MST_NAME = s.mst_name";
                lcSqlstr += " WHERE nvl(S.sd_deactivated,'A')='A'";
                lcSqlstr += lccountfirmwhere;
                OracleCommand loCountcmd = new OracleCommand(lcSqlstr, loldclasslibrary.gcConn);
                // Binding by name is needed because the placeholder names, not their positions,
                // tie the SQL to the parameters, and each name appears several times in the list
                // query.
                loCountcmd.BindByName = true;
                for (int j = 0; j < laFirmvalues.Count; j++)
                {
                    loCountcmd.Parameters.Add(new OracleParameter("firm" + j, laFirmvalues[j]));
                }
                // The adapter is stored on the shared library object, replacing whatever it held
                // before.
                loldclasslibrary.moDataadapter = new OracleDataAdapter(loCountcmd);
                loldclasslibrary.moDataadapter.Fill(dOScontns);
                DataTable dtoAlLicApplicants = new DataTable();
                lcSqlstr = string.Empty;

                // A zero count leaves Identifier_Reversed_Transaction as just 'U1'; any other
                // count builds it from 'C', the week-start date and '00001'.
                if (Convert.ToDouble(dOScontns.Rows[0]["Total_RegulationOne"]) == 0)
                {
                    // Reference layout: bnd_code right-padded with spaces to 32 characters,
                    // C_cl_id left-padded with zeros to 14, then the fetch date and the week-start
                    // settlement date as YYYYMMDD, then 'U1'. RPAD and LPAD also cut longer values
                    // to their width, so the result is 64 characters when no part is null. TRUNC
                    // with 'dy' moves the settlement date back to the start of its week.
                    lcSqlstr += " SELECT  RPAD(bnd_code,32,' ')||LPAD(C_cl_id,14,0)||to_CHAR(bnd_fetchdt,'YYYYMMDD') ||to_CHAR(TRUNC(TO_DATE(BND_SETTLEDT),'dy'),'YYYYMMDD') || 'U1' AS Unique_Transaction_Reference,";
                    lcSqlstr += " to_CHAR(TRUNC(TO_DATE(BND_SETTLEDT),'dy'),'YYYYMMDD') || 'U1' AS Unique_Transaction_type_Code,";
                    lcSqlstr += " C_cl_id ||'U1' AS Clearing_House_ID_Number,";
                    lcSqlstr += " bnd_code ||'U1' AS Contributor_Reference,";
                    lcSqlstr += " to_CHAR(bnd_fetchdt,'YYYYMMDD') || 'U1'  AS Transaction_Reference_Date,";
                    lcSqlstr += " to_CHAR(TRUNC(TO_DATE(BND_SETTLEDT),'dy'),'YYYYMMDD') || 'U1'  AS Settlement_Date,";
                    lcSqlstr += " 1 || 'U1' AS Is_Reversable_Transaction,";
                    lcSqlstr += " '' || 'U1' AS Identifier_Reversed_Transaction,";
                    // The four sums split each group by the same flag test used for the filters.
                    // Rows with flags 3, X and X and amounts 10, 20 and 30 give State_Count 2,
                    // State_Amount 50, State_Entity_Count 1 and State_Entity_Amount 10. A null
                    // trn_sflag matches neither CASE arm and adds to no sum.
                    lcSqlstr += " SUM(CASE WHEN trn_sflag NOT IN('3','A','c') THEN 1 WHEN trn_sflag  IN('3','A','c') THEN 0 END) || 'U1' AS State_Count ,";
                    lcSqlstr += " SUM(CASE WHEN trn_sflag NOT IN('3','A','c') THEN bnd_amount WHEN trn_sflag  IN('3','A','c') THEN 0 END) ||'U1' as State_Amount ,";
                    lcSqlstr += " SUM(CASE WHEN trn_sflag IN('3','A','c') THEN 1  WHEN trn_sflag NOT IN('3','A','c') THEN 0 END) || 'U1' as State_Entity_Count,";
                    lcSqlstr += " SUM(CASE WHEN trn_sflag IN('3','A','c') THEN bnd_amount  WHEN trn_sflag NOT IN('3','A','c') THEN 0 END)  ||'U1' as State_Entity_Amount ";
                    lcSqlstr += " FROM (";
                    // The inner union stacks four selects: bond rows with the current second
                    // filter, settlement rows with the current first filter, then both again with
                    // the end filters. Settlement columns take the bond names by position, so
                    // sd_code becomes bnd_code and Fee_Paid becomes bnd_amount. UNION ALL keeps a
                    // row twice when both dates' filters match it.
                    lcSqlstr += " SELECT c_cl_id, bnd_code, bnd_fetchdt, bnd_settledt, bnd_amount, trn_sflag, firm_number FROM bond_transaction_all_government_collections WHERE 1 = 1";
                    lcSqlstr += lcsecondfirmwhere;
                    lcSqlstr += lcsecondwhere;
                    lcSqlstr += " UNION ALL";
                    lcSqlstr += " SELECT c_cl_id, sd_code, sd_depositedt, sd_settledt, Fee_Paid, trn_sflag, firm_number FROM settlement_transaction_allstate_govtcollections WHERE 1 = 1";
                    lcSqlstr += lcfirstfirmwhere;
                    lcSqlstr += lcfirstwhere;
                    lcSqlstr += " UNION ALL";
                    lcSqlstr += " SELECT c_cl_id, bnd_code, bnd_fetchdt, bnd_settledt, bnd_amount, trn_sflag, firm_number FROM bond_transaction_all_government_collections WHERE 1 = 1";
                    lcSqlstr += lcsecondfirmwhere;
                    lcSqlstr += lcsecondwhereend;
                    lcSqlstr += " UNION ALL";
                    lcSqlstr += " SELECT c_cl_id, sd_code, sd_depositedt, sd_settledt, Fee_Paid, trn_sflag, firm_number FROM settlement_transaction_allstate_govtcollections WHERE 1 = 1";
                    lcSqlstr += lcfirstfirmwhere;
                    lcSqlstr += lcfirstwhereend;
                    // The outer query applies the firm list again to the unioned rows before
                    // grouping.
                    lcSqlstr += " ) t WHERE 1 = 1";
                    lcSqlstr += lcbondfirmwhere;
                    lcSqlstr += lcsettlefirmwhere;
                    // Groups on client id, code, fetch date and settlement day, so each output row
                    // sums one such combination across all four branches.
                    lcSqlstr += " GROUP BY c_cl_id,bnd_code,bnd_fetchdt,trunc(TO_DATE(BND_SETTLEDT))";
                }
                else
                {
                    lcSqlstr += " SELECT  RPAD(bnd_code,32,' ')||LPAD(C_cl_id,14,0)||to_CHAR(bnd_fetchdt,'YYYYMMDD') ||to_CHAR(TRUNC(TO_DATE(BND_SETTLEDT),'dy'),'YYYYMMDD') || 'U1' AS Unique_Transaction_Reference,";
                    lcSqlstr += " to_CHAR(TRUNC(TO_DATE(BND_SETTLEDT),'dy'),'YYYYMMDD') || 'U1' AS Unique_Transaction_type_Code,";
                    lcSqlstr += " C_cl_id || 'U1' AS Clearing_House_ID_Number,";
                    lcSqlstr += " bnd_code || 'U1'  AS Contributor_Reference,";
                    lcSqlstr += " to_CHAR(bnd_fetchdt,'YYYYMMDD') || 'U1'  AS Transaction_Reference_Date,";
                    lcSqlstr += " to_CHAR(TRUNC(TO_DATE(BND_SETTLEDT),'dy'),'YYYYMMDD') || 'U1'  AS Settlement_Date,";
                    lcSqlstr += " 1 || 'U1' AS Is_Reversable_Transaction,";
                    // Here the truncated date is concatenated without to_char, so its text follows
                    // the session's date format rather than YYYYMMDD.
                    lcSqlstr += " ('C'||TRUNC(TO_DATE(BND_SETTLEDT),'dy')||'00001') || 'U1'  AS Identifier_Reversed_Transaction,";
                    lcSqlstr += " SUM(CASE WHEN trn_sflag NOT IN('3','A','c') THEN 1 WHEN trn_sflag  IN('3','A','c') THEN 0 END) || 'U1' AS State_Count ,";
                    lcSqlstr += " SUM(CASE WHEN trn_sflag NOT IN('3','A','c') THEN bnd_amount WHEN trn_sflag  IN('3','A','c') THEN 0 END) || 'U1' as State_Amount ,";
                    lcSqlstr += " SUM(CASE WHEN trn_sflag IN('3','A','c') THEN 1  WHEN trn_sflag NOT IN('3','A','c') THEN 0 END)  || 'U1' as State_Entity_Count,";
                    lcSqlstr += " SUM(CASE WHEN trn_sflag IN('3','A','c') THEN bnd_amount  WHEN trn_sflag NOT IN('3','A','c') THEN 0 END)  || 'U1' as State_Entity_Amount ";
                    lcSqlstr += " FROM (";
                    lcSqlstr += " SELECT c_cl_id, bnd_code, bnd_fetchdt, bnd_settledt, bnd_amount, trn_sflag, firm_number FROM bond_transaction_all_government_collections WHERE 1 = 1";
                    lcSqlstr += lcsecondfirmwhere;
                    lcSqlstr += lcsecondwhere;
                    lcSqlstr += " UNION ALL";
                    lcSqlstr += " SELECT c_cl_id, sd_code, sd_depositedt, sd_settledt, Fee_Paid, trn_sflag, firm_number FROM settlement_transaction_allstate_govtcollections WHERE 1 = 1";
                    lcSqlstr += lcfirstfirmwhere;
                    lcSqlstr += lcfirstwhere;
                    lcSqlstr += " UNION ALL";
                    lcSqlstr += " SELECT c_cl_id, bnd_code, bnd_fetchdt, bnd_settledt, bnd_amount, trn_sflag, firm_number FROM bond_transaction_all_government_collections WHERE 1 = 1";
                    lcSqlstr += lcsecondfirmwhere;
                    lcSqlstr += lcsecondwhereend;
                    lcSqlstr += " UNION ALL";
                    lcSqlstr += " SELECT c_cl_id, sd_code, sd_depositedt, sd_settledt, Fee_Paid, trn_sflag, firm_number FROM settlement_transaction_allstate_govtcollections WHERE 1 = 1";
                    lcSqlstr += lcfirstfirmwhere;
                    lcSqlstr += lcfirstwhereend;
                    lcSqlstr += " ) t WHERE 1 = 1";
                    lcSqlstr += lcbondfirmwhere;
                    lcSqlstr += lcsettlefirmwhere;
                    lcSqlstr += " GROUP BY c_cl_id,bnd_code,bnd_fetchdt,trunc(TO_DATE(BND_SETTLEDT))";
                }
                // Parameters belong to one command, so the list query gets its own :firmN
                // parameters with the same names and values.
                OracleCommand loListcmd = new OracleCommand(lcSqlstr, loldclasslibrary.gcConn);
                loListcmd.BindByName = true;
                for (int j = 0; j < laFirmvalues.Count; j++)
                {
                    loListcmd.Parameters.Add(new OracleParameter("firm" + j, laFirmvalues[j]));
                }
                loldclasslibrary.moDataadapter = new OracleDataAdapter(loListcmd);
                loldclasslibrary.moDataadapter.Fill(dtoAlLicApplicants);
                dtoAlLicApplicants.TableName = "00780";
                // On success gcErrormessage carries the row count instead of an "OK" prefix.
                loldclasslibrary.gcErrormessage = "Static Regulation One TAblename Count:" + dtoAlLicApplicants.Rows.Count.ToString();
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                // The default view has no sort or filter set here, so ToTable returns a new table
                // with the same rows and columns.
                return dtoAlLicApplicants.DefaultView.ToTable();
            }
            catch (Exception ex)
            {
                // The catch block builds an "Err"-prefixed message, logs the exception with the
                // last query text and closes the connection.
                string lcStackTrace = string.Empty;
                // Trace trimming runs only when the trace names a .cs file after "alderia" in any
                // letter case, found past the first character.
                if (Regex.IsMatch(ex.StackTrace, "([Ll][Dd][Aa][Dd][Dd][Oo][Nn]).*\\.[Cc][Ss]"))
                {
                    // Part of the trace is cut out only when the match starts after position 0.
                    if (Regex.Match(ex.StackTrace, "([Ll][Dd][Aa][Dd][Dd][Oo][Nn]).*\\.[Cc][Ss]").Index > 0)
                    {
                        // Keeps the trace text from six characters past a fixed marker. If the
                        // marker is absent, IndexOf returns -1 and the text starts at index 5.
                        lcStackTrace = Convert.ToString(ex.StackTrace.Substring(ex.StackTrace.IndexOf("«" + "Ì¸¦" + "°" + "®džÀ°Ç°·¯ÆńÐĚäț",0) + 6));
                    }
                }

                // The message starts with "Err", so a caller testing for an "OK" prefix sees a
                // failure.
                loldclasslibrary.gcErrormessage = "Errfailure at "+ex.Message + Environment.NewLine + "EXUserunderescape_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "narrower_"  + lcStackTrace;
                // The last built query text goes to the log with the trace and message; it is null
                // when the failure came before any SQL was built.
                loldclasslibrary.WriteToErrorLog("Status Data ByState", ex.StackTrace, loldclasslibrary.gcErrormessage, "", "Required at least one parameter", lcSqlstr);

                // The connection is closed on the failure path as well.
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                return null;
            }

        }

        /// <summary>
        /// Parses a comma-separated list whose items are either single-quoted strings, with ''
        /// standing for one quote, or bare numbers read as invariant-culture decimals. Whitespace
        /// around items is skipped and a trailing comma is accepted, so " 'A''B' , 12.5," gives
        /// "A'B" and 12.5. Empty input gives an empty list. An unclosed quote, text after a quoted
        /// item, or an empty or non-numeric bare item throws FormatException.
        /// </summary>
        private static List<object> ParseFirmList(string tclist)
        {
            List<object> laValues = new List<object>();
            int i = 0;
            while (i < tclist.Length)
            {
                while (i < tclist.Length && char.IsWhiteSpace(tclist[i])) i++;
                // A leading quote starts a quoted item; anything else is read up to the next comma
                // as a number.
                if (i < tclist.Length && tclist[i] == '\'')
                {
                    StringBuilder loValue = new StringBuilder();
                    i++;
                    while (true)
                    {
                        // Reaching the end before a closing quote means the quote was never
                        // closed.
                        if (i >= tclist.Length) throw new FormatException("Invalid firm number list.");
                        if (tclist[i] == '\'')
                        {
                            // A doubled quote inside the item adds one literal quote and reading
                            // continues; a single quote ends the item.
                            if (i + 1 < tclist.Length && tclist[i + 1] == '\'') { loValue.Append('\''); i += 2; continue; }
                            i++;
                            break;
                        }
                        loValue.Append(tclist[i]);
                        i++;
                    }
                    laValues.Add(loValue.ToString());
                }
                else
                {
                    int lnStart = i;
                    while (i < tclist.Length && tclist[i] != ',') i++;
                    // The raw text before the comma is trimmed and then parsed. NumberStyles.Float
                    // allows exponents, so " 1e2 " gives 100.
                    laValues.Add(decimal.Parse(tclist.Substring(lnStart, i - lnStart).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture));
                }
                while (i < tclist.Length && char.IsWhiteSpace(tclist[i])) i++;
                // After an item only a comma may follow. The comma is consumed, and the outer loop
                // then reads the next item or ends at the end of the string.
                if (i < tclist.Length)
                {
                    if (tclist[i] != ',') throw new FormatException("Invalid firm number list.");
                    i++;
                }
            }
            return laValues;
        }
    }
}
