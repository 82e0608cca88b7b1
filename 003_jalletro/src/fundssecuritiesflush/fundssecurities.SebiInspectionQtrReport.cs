/*
 * Builds one Oracle summary query over the fundssecurities table for a quarterly report and
 * returns the rows as a DataTable. On any failure it returns null and leaves the reason in
 * loLdcommon.gcErrormessage. The shared loLdcommon object supplies the connection, the user's
 * branch and filter settings, the financial year and the firm number, and it receives the adapter
 * and the status message. Control runs through a connection check, a process-bitness check,
 * building a branch restriction clause, choosing one of two query shapes by tnAngleselection, and
 * the fill. The caller must open the connection first, and every return after that check closes it
 * if it is still open.
 */
using System;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using Ldcommon;

namespace fundssecuritiesflush
{
    public partial class fundssecurities
    {
        /// <summary>
        /// Returns one row per client category plus a 'J-6-TOTAL' row. Mode 1 filters on
        /// backoffice_report_date between the two finance dates, and mode 2 filters on
        /// stlmnt_post_datetime_dt between the two settle dates, so only the date pair that matches
        /// tnAngleselection is read.
        /// </summary>
        public System.Data.DataTable SebiInspectionqtrReport(ldclasslibrary loLdcommon, DateTime tdStartfinancedate, DateTime tdEndfinancedate, DateTime tdStartsettledate, DateTime tdEndsettledate, int tnAngleselection, int tnTopclients)
        {
            // Holds the SQL text. It is declared outside the try so the catch block can write the
            // failing query to the error log.
            string lcSqlStrnew = string.Empty;
            // Branch restriction appended to both halves of the query; when empty, no branch
            // filter applies.
            string lsHeadbranchlist = string.Empty;
            // Filter-prefixed code list, built only when one of the family, dealer or similar
            // filter flags is set.
            string lsHeadalllist = string.Empty;
            DataTable oDataTable = new DataTable();
            // Line number taken from the exception's stack trace; it stays 0 when none is found.
            int lnError = 0;

            // Shared loop counter for both list-building loops; each for statement resets it to 0.
            int index = 0;

            try
            {
                // The caller must open the connection; this early return does not touch gcConn.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Unable to Connect to Database. Please log-in and try again.";
                    //Return result
                    return null;
                }

                // A 32-bit process on a 64-bit OS is refused with a message, and the connection is
                // closed before null is returned.
                if (Environment.Is64BitOperatingSystem == true)
                {
                    if (Environment.Is64BitProcess == false)
                    {
                        loLdcommon.gcErrormessage = "Report cannot be exported. Please use latest version or launch the menu " +
                                                    "by clicking from desktop.";

                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                            loLdcommon.gcConn.Close();

                        return null;
                    }
                }

                // A branch id whose first character is not 'Y', or one that is exactly 'YYYYYYY',
                // leaves lsHeadbranchlist empty, so every branch is reported. An empty gcBranchid
                // makes Substring throw, and the catch turns that into a null result.
                if (loLdcommon.gcBranchid.Substring(0, 1) == "Y")
                {
                    if (loLdcommon.gcBranchid != "YYYYYYY")
                    {
                        //Create branchwise condition

                        if (loLdcommon.gnSubho == 1)
                        {

                            index = 1;
                            lsHeadbranchlist = "and def_branch_code_rt in (";
                            index = 0;

                            // Appends each quoted code and closes the list at the first blank
                            // entry that follows. Example: gaSubbranchho {"B1","B2",""} gives "and
                            // def_branch_code_rt in ( 'B1', 'B2')": B2 is non-blank so a comma
                            // follows B1, then the blank after B2 adds ")" and breaks.
                            for (index = 0; index <= loLdcommon.gaSubbranchho.Length - 1; index++)
                            {
                                lsHeadbranchlist = lsHeadbranchlist + " \'" + loLdcommon.gaSubbranchho[index] + "\'";

                                if (index + 1 <= loLdcommon.gaSubbranchho.Length - 1)
                                {
                                    if (loLdcommon.gaSubbranchho[index + 1].Trim() != "")
                                        lsHeadbranchlist = lsHeadbranchlist + ",";
                                    else
                                    {
                                        lsHeadbranchlist = lsHeadbranchlist + ")";

                                        break;
                                    }
                                }
                                else
                                {
                                    // Reached only on the last element, so a list with no blank
                                    // entries is closed here.
                                    lsHeadbranchlist = lsHeadbranchlist + ")";
                                }
                            }

                            // Any one of these seven flags set to 1 starts the prefixed list.
                            if (loLdcommon.gnFamilyfilter == 1 || loLdcommon.gnSubFamilyfilter == 1 || loLdcommon.gnDealerfilter == 1 || loLdcommon.gnTeamleaderfilter == 1 || loLdcommon.gnIntroducerfilter == 1 || loLdcommon.gnRelationshipfilter == 1 || loLdcommon.gnCurDealerfilter == 1)
                            {
                                index = 0;
                                lsHeadalllist = lsHeadalllist + "and def_branch_code_rt in (";
                                index = 0;

                                for (index = 0; index <= loLdcommon.gaSubbranchcode.Length - 1; index++)
                                {
                                    // The first set flag in this order decides the prefix for
                                    // every entry. When none of the first six is set, the outer
                                    // condition guarantees the relationship flag is, so the else
                                    // branch adds 'Relationship_'.
                                    if (loLdcommon.gnFamilyfilter == 1)
                                    {
                                        lsHeadalllist = lsHeadalllist + " \'Family_" + loLdcommon.gaSubbranchcode[index] + "\'";
                                    }
                                    else if (loLdcommon.gnSubFamilyfilter == 1)
                                    {
                                        lsHeadalllist = lsHeadalllist + " \'Subfamily_" + loLdcommon.gaSubbranchcode[index] + "\'";
                                    }
                                    else if (loLdcommon.gnDealerfilter == 1)
                                    {
                                        lsHeadalllist = lsHeadalllist + " \'Dealer_" + loLdcommon.gaSubbranchcode[index] + "\'";
                                    }
                                    else if (loLdcommon.gnCurDealerfilter == 1)
                                    {
                                        lsHeadalllist = lsHeadalllist + " \'Curdealer_" + loLdcommon.gaSubbranchcode[index] + "\'";
                                    }
                                    else if (loLdcommon.gnTeamleaderfilter == 1)
                                    {
                                        lsHeadalllist = lsHeadalllist + " \'Teamleader_" + loLdcommon.gaSubbranchcode[index] + "\'";
                                    }
                                    else if (loLdcommon.gnIntroducerfilter == 1)
                                    {
                                        lsHeadalllist = lsHeadalllist + " \'Introducer_" + loLdcommon.gaSubbranchcode[index] + "\'";
                                    }
                                    else
                                    {
                                        lsHeadalllist = lsHeadalllist + " \'Relationship_" + loLdcommon.gaSubbranchcode[index] + "\'";
                                    }


                                    // As in the branch list, a blank next entry closes the list
                                    // with ")" and ends the loop.
                                    if (index + 1 <= loLdcommon.gaSubbranchcode.Length - 1)
                                    {
                                        if (loLdcommon.gaSubbranchcode[index + 1].Trim() != "")
                                            lsHeadalllist = lsHeadalllist + ",";
                                        else
                                        {
                                            lsHeadalllist = lsHeadalllist + ")";

                                            break;
                                        }
                                    }
                                }

                            }
                        }
                        else
                        {
                            // Without sub-branch mode, the user is limited to their own
                            // gcBranchcode.
                            lsHeadbranchlist = "and def_branch_code_rt in ('" + loLdcommon.gcBranchcode + "')";
                        }
                    }
                }
                else
                {
                    // No branch restriction: both query halves get only a trailing space where the
                    // clause would go.
                    lsHeadbranchlist = "";
                }


                lcSqlStrnew = string.Empty;

                //Select and append whereclause depending on angleselection
                int Angleselection = tnAngleselection;
                // Any value other than 1 or 2 matches no case, so the command text stays empty.
                switch (Angleselection)
                {
                    case 1://Contract note
                        // Rows with a null category are labelled 'D-Retail Individual', while
                        // grouping is still done on the raw column.
                        lcSqlStrnew += " select decode(client_category_1,null,'D-Retail Individual',client_category_1) categories,";   //for category
                        lcSqlStrnew += " sum(qp_active21_cnt)+sum(qp_active7_cnt)+sum(dep_actwthrel7td1_cnt) Trdclntcnt,";          //Traded client count
                        lcSqlStrnew += " sum(qp_actwthbal_cnt) + sum(qp_actwthrel2_cnt) + sum(qp_actwthrel1_cnt) Trdclntcntnotbrok,"; //Traded client---client without broking
                        lcSqlStrnew += " sum(dep_inactive30_cnt)+sum(dep_actwthbal7td_cnt)+sum(dep_actwthbal1td_cnt)+sum(dep_actwithbal_cnt) Cmpnetclntcnt, ";//Non traded active client count
                        lcSqlStrnew += " sum(dep_inactive30_cnt)+sum(dep_actwthbal7td_cnt)+sum(dep_actwthbal1td_cnt)+sum(dep_actwithbal_cnt)+sum(dep_dfclnt_cnt) Nontrdclntcnt,";//Non traded active client count including DF clients
                        // Each amount is summed, divided by 10000000 and rounded to 4 places
                        // before the parts are added. For example, a sum of 123456789 becomes
                        // 12.3457. The result can differ in the last place from rounding the
                        // combined total.
                        lcSqlStrnew += " round(sum(qp_active21_amt)/10000000,4)+ round(sum(qp_active7_amt)/10000000,4)+ round(sum(dep_actwthrel7td1_amt)/10000000,4) Ledbal,";    //Ledgerbalane

                        lcSqlStrnew += " round(sum(dep_inactive30_amt)/10000000,4) + round(sum(dep_actwthbal7td_amt)/10000000,4) + round(sum(dep_actwthbal1td_amt)/10000000,4) + round(sum(dep_actwithbal_amt)/10000000,4)  Nontrdled,"; //ledgerbal---cash

                        lcSqlStrnew = lcSqlStrnew + " sum(qp_active21_cnt) Siginscnt,";//Settled instruction count

                        // gnFinancialyear is compared as a quoted string literal against
                        // financial_year.
                        lcSqlStrnew = lcSqlStrnew + " sum(qp_active21_settleno) Settlenumber from fundssecurities where financial_year='" + loLdcommon.gnFinancialyear + "'";
                        // to_char followed by to_date drops the time part, so both bounds are
                        // inclusive whole days. The .NET mask must use MM for month, because mm
                        // would format minutes.
                        lcSqlStrnew = lcSqlStrnew + " and (to_date(to_char(backoffice_report_date,'dd/mm/yyyy'),'dd/mm/yyyy')) >= to_date('" + tdStartfinancedate.ToString("dd/MM/yyyy") + "','dd/mm/yyyy')";
                        lcSqlStrnew = lcSqlStrnew + " and (to_date(to_char(backoffice_report_date,'dd/mm/yyyy'),'dd/mm/yyyy')) <= to_date('" + tdEndfinancedate.ToString("dd/MM/yyyy") + "','dd/mm/yyyy')";
                        lcSqlStrnew += " and cmbr_nse_code_rt is not Null";
                        lcSqlStrnew += " and balance_cf_type_fl='LEDGER'   ";
                        lcSqlStrnew += " and segment_ind_ct in ('CAPITAL','CurrencyND','Currency') ";
                        lcSqlStrnew += " and client_category_1 not in ('I-Insurance')";

                        // The firm's own clearing account is left out of both the category rows
                        // and the total.
                        lcSqlStrnew += " and clr_acct_cd_cl <> '" + loLdcommon.gcFirmnumber + "'";  //Exclude the house account values
                        lcSqlStrnew = lcSqlStrnew + " " + lsHeadbranchlist;
                        lcSqlStrnew += " group by client_category_1 ";
                        // The second select repeats the same expressions without grouping to
                        // produce a single total row. A union needs both selects to have the same
                        // column count and compatible types, so any column change must be made in
                        // both halves.
                        lcSqlStrnew += " union select 'J-6-TOTAL',";
                        lcSqlStrnew += " sum(qp_active21_cnt)+sum(qp_active7_cnt)+sum(dep_actwthrel7td1_cnt) Trdclntcnt,";//Traded client count
                        lcSqlStrnew += " sum(qp_actwthbal_cnt) + sum(qp_actwthrel2_cnt) + sum(qp_actwthrel1_cnt) Trdclntcntnotbrok,";//Traded client---client without broking
                        lcSqlStrnew += " sum(dep_inactive30_cnt)+sum(dep_actwthbal7td_cnt)+sum(dep_actwthbal1td_cnt)+sum(dep_actwithbal_cnt) Cmpnetclntcnt,";    //Non traded active client count
                        lcSqlStrnew += " sum(dep_inactive30_cnt)+sum(dep_actwthbal7td_cnt)+sum(dep_actwthbal1td_cnt)+sum(dep_actwithbal_cnt)+ sum(dep_dfclnt_cnt) Nontrdclntcnt,";//Non traded active client count including DF clients

                        lcSqlStrnew += " round(sum(qp_active21_amt)/10000000,4)+ round(sum(qp_active7_amt)/10000000,4)+ round(sum(dep_actwthrel7td1_amt)/10000000,4) Ledbal,";    //Ledgerbalane

                        lcSqlStrnew += " round(sum(dep_inactive30_amt)/10000000,4) + round(sum(dep_actwthbal7td_amt)/10000000,4) + round(sum(dep_actwthbal1td_amt)/10000000,4) + round(sum(dep_actwithbal_amt)/10000000,4) Nontrdled,";

                        lcSqlStrnew = lcSqlStrnew + "  sum(qp_active21_cnt) Siginscnt,";//Settled instruction count

                        // The total repeats the financial year, date range, segment, ledger and
                        // account filters of the category half.
                        lcSqlStrnew = lcSqlStrnew + " sum(qp_active21_settleno) Settlenumber from fundssecurities where financial_year='" + loLdcommon.gnFinancialyear + "' ";
                        lcSqlStrnew = lcSqlStrnew + " and (to_date(to_char(backoffice_report_date,'dd/mm/yyyy'),'dd/mm/yyyy')) >= to_date('" + tdStartfinancedate.ToString("dd/MM/yyyy") + "','dd/mm/yyyy')";
                        lcSqlStrnew = lcSqlStrnew + " and (to_date(to_char(backoffice_report_date,'dd/mm/yyyy'),'dd/mm/yyyy')) <= to_date('" + tdEndfinancedate.ToString("dd/MM/yyyy") + "','dd/mm/yyyy')";
                        lcSqlStrnew += " and cmbr_nse_code_rt is not Null";
                        lcSqlStrnew += " and balance_cf_type_fl='LEDGER' ";
                        lcSqlStrnew += " and segment_ind_ct in ('CAPITAL','CurrencyND','Currency')";
                        // This half also drops any stored 'J-6-TOTAL' category, so the total
                        // cannot count it.
                        lcSqlStrnew += " and client_category_1 not in ('I-Insurance','J-6-TOTAL')";

                        lcSqlStrnew += " and clr_acct_cd_cl <> '" + loLdcommon.gcFirmnumber + "'"; //Exclude the house account values
                        // lsHeadbranchlist starts with "and", so it has to follow the where
                        // clause. It is empty when no branch restriction applies, and it is
                        // added to both the category and the total query.
                        lcSqlStrnew = lcSqlStrnew + " " + lsHeadbranchlist;
                        // order by 1 sorts the whole union by the label text, so 'J-6-TOTAL'
                        // follows categories whose labels sort before it, such as those starting
                        // with 'D-' or 'I-'.
                        lcSqlStrnew += " order by 1";

                        break;
                    // Same shape as mode 1, but filtered on the settlement posting date using the
                    // settle dates.
                    case 2://Conrtact note settlement

                        lcSqlStrnew += " select decode(client_category_1,null,'D-Retail Individual',client_category_1) categories,";   //for category
                        lcSqlStrnew += " sum(qp_active21_cnt)+sum(qp_active7_cnt)+sum(dep_actwthrel7td1_cnt) Trdclntcnt,";          //Traded client count
                        lcSqlStrnew += " sum(qp_actwthbal_cnt) + sum(qp_actwthrel2_cnt) + sum(qp_actwthrel1_cnt) Trdclntcntnotbrok,"; //Traded client---client without broking
                        lcSqlStrnew += " sum(dep_inactive30_cnt)+sum(dep_actwthbal7td_cnt)+sum(dep_actwthbal1td_cnt)+sum(dep_actwithbal_cnt) Cmpnetclntcnt,";    //Non traded active client count
                        lcSqlStrnew += " sum(dep_inactive30_cnt)+sum(dep_actwthbal7td_cnt)+sum(dep_actwthbal1td_cnt)+sum(dep_actwithbal_cnt) +sum(dep_dfclnt_cnt) Nontrdclntcnt,";//Non traded active client count including DF clients

                        lcSqlStrnew += " round(sum(qp_active21_amt)/10000000,4)+ round(sum(qp_active7_amt)/10000000,4)+ round(sum(dep_actwthrel7td1_amt)/10000000,4) Ledbal,";    //Ledgerbalane

                        lcSqlStrnew += " round(sum(dep_inactive30_amt)/10000000,4) + round(sum(dep_actwthbal7td_amt)/10000000,4) + round(sum(dep_actwthbal1td_amt)/10000000,4) + round(sum(dep_actwithbal_amt)/10000000,4)  Nontrdled,"; //ledgerbal---cash

                        // The settled instruction count is returned as null here, which keeps the
                        // column so both modes return the same layout.
                        lcSqlStrnew = lcSqlStrnew + " null Siginscnt,";//Settled instruction count

                        lcSqlStrnew = lcSqlStrnew + " sum(qp_active21_settleno) Settlenumber from fundssecurities where financial_year='" + loLdcommon.gnFinancialyear + "'";
                        // Same day truncation and inclusive bounds as mode 1, applied to
                        // stlmnt_post_datetime_dt.
                        lcSqlStrnew = lcSqlStrnew + " and (to_date(to_char(stlmnt_post_datetime_dt,'dd/mm/yyyy'),'dd/mm/yyyy')) >= to_date('" + tdStartsettledate.ToString("dd/MM/yyyy") + "','dd/mm/yyyy')";
                        lcSqlStrnew = lcSqlStrnew + " and (to_date(to_char(stlmnt_post_datetime_dt,'dd/mm/yyyy'),'dd/mm/yyyy')) <= to_date('" + tdEndsettledate.ToString("dd/MM/yyyy") + "','dd/mm/yyyy')";
                        lcSqlStrnew += " and cmbr_nse_code_rt is not Null";
                        lcSqlStrnew += " and balance_cf_type_fl='LEDGER' ";
                        lcSqlStrnew += " and segment_ind_ct in ('CAPITAL','CurrencyND','Currency') ";
                        lcSqlStrnew += " and client_category_1 not in ('I-Insurance')";

                        lcSqlStrnew += " and clr_acct_cd_cl <> '" + loLdcommon.gcFirmnumber + "'";  //Exclude the house account values
                        lcSqlStrnew = lcSqlStrnew + " " + lsHeadbranchlist;
                        lcSqlStrnew += " group by client_category_1 ";

                        // Union with a single total row, built the same way as in mode 1.
                        lcSqlStrnew += " union select 'J-6-TOTAL',";
                        lcSqlStrnew += " sum(qp_active21_cnt)+sum(qp_active7_cnt)+sum(dep_actwthrel7td1_cnt) Trdclntcnt,";//Traded client count
                        lcSqlStrnew += " sum(qp_actwthbal_cnt) + sum(qp_actwthrel2_cnt) + sum(qp_actwthrel1_cnt) Trdclntcntnotbrok,";//Traded client---client without broking
                        lcSqlStrnew += " sum(dep_inactive30_cnt)+sum(dep_actwthbal7td_cnt)+sum(dep_actwthbal1td_cnt)+sum(dep_actwithbal_cnt) Cmpnetclntcnt,";//Non traded active client count
                        lcSqlStrnew += " sum(dep_inactive30_cnt)+sum(dep_actwthbal7td_cnt)+sum(dep_actwthbal1td_cnt)+sum(dep_actwithbal_cnt)+ sum(dep_dfclnt_cnt) Nontrdclntcnt,";//Non traded active client count including DF clients

                        lcSqlStrnew += " round(sum(qp_active21_amt)/10000000,4)+ round(sum(qp_active7_amt)/10000000,4)+ round(sum(dep_actwthrel7td1_amt)/10000000,4) Ledbal,";    //Ledgerbalane

                        lcSqlStrnew += " round(sum(dep_inactive30_amt)/10000000,4) + round(sum(dep_actwthbal7td_amt)/10000000,4) + round(sum(dep_actwthbal1td_amt)/10000000,4) + round(sum(dep_actwithbal_amt)/10000000,4) Nontrdled,";

                        lcSqlStrnew = lcSqlStrnew + "  null Siginscnt,";//Settled instruction count

                        lcSqlStrnew = lcSqlStrnew + " sum(qp_active21_settleno) Settlenumber from fundssecurities where financial_year='" + loLdcommon.gnFinancialyear + "' ";
                        lcSqlStrnew = lcSqlStrnew + " and (to_date(to_char(stlmnt_post_datetime_dt,'dd/mm/yyyy'),'dd/mm/yyyy')) >= to_date('" + tdStartsettledate.ToString("dd/MM/yyyy") + "','dd/mm/yyyy')";
                        lcSqlStrnew = lcSqlStrnew + " and (to_date(to_char(stlmnt_post_datetime_dt,'dd/mm/yyyy'),'dd/mm/yyyy')) <= to_date('" + tdEndsettledate.ToString("dd/MM/yyyy") + "','dd/mm/yyyy')";
                        lcSqlStrnew += " and cmbr_nse_code_rt is not Null";
                        lcSqlStrnew += " and balance_cf_type_fl='LEDGER' ";
                        lcSqlStrnew += " and segment_ind_ct in ('CAPITAL','CurrencyND','Currency')";
                        // As in mode 1, the total half excludes rows stored under 'J-6-TOTAL'.
                        lcSqlStrnew += " and client_category_1 not in ('I-Insurance','J-6-TOTAL')";

                        lcSqlStrnew += " and clr_acct_cd_cl <> '" + loLdcommon.gcFirmnumber + "'";//Exclude the house account values
                        lcSqlStrnew = lcSqlStrnew + " " + lsHeadbranchlist;
                        lcSqlStrnew += " order by 1";
                        break;
                }//end of select oracle query

                // The adapter is stored on the shared object and replaces any earlier one.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlStrnew, loLdcommon.gcConn);

                // Fill adds the query's columns and rows to the new, empty table.
                int count = loLdcommon.moDataadapter.Fill(oDataTable);

                // The success message reports the number of rows, and that number includes the
                // total row.
                loLdcommon.gcErrormessage = "Summary Rows Exported Successfully. Total Rows: " + oDataTable.Rows.Count.ToString();
                //Return result
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                    loLdcommon.gcConn.Close();

                return oDataTable;
            }
            catch (Exception ex)
            {
                lnError = 0;
                // Pulls the digits after ':line ' from the stack trace. When the trace carries no
                // line information, lnError stays 0.
                if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, "line.*"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(ex.StackTrace, "line.*").Index > 0)
                        Int32.TryParse(System.Text.RegularExpressions.Regex.Match(ex.StackTrace, @":line (\d+)").Groups[1].Value, out lnError);
                }
                // The method name comes from reflection, so the message follows the method if it
                // is renamed.
                loLdcommon.gcErrormessage = "Error: " + ex.Message + Environment.NewLine + "Form Name: fundssecurities Function Name: " + System.Reflection.MethodBase.GetCurrentMethod().Name + "Line No:" + lnError;

                if (loLdcommon.gcConn.State == ConnectionState.Open)
                    loLdcommon.gcConn.Close();
                // The log entry includes the SQL built so far, which is empty or partial if the
                // failure came before the query was complete.
                loLdcommon.WriteToErrorLog("EXCEL-EXPORT", ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, "", lcSqlStrnew);

                return null;
            }

        }

    }//End class
}//end namespace
