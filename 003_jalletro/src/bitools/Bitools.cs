/*
 * Builds one Oracle query of daily account counts and returns its result as a DataTable, or null
 * on failure with the reason left in loLdcommon.gcErrormessage. Control passes through these steps
 * in order: check that the shared connection is open and the process is 64-bit, build the quoted
 * branch list lcSubhoin, read a metadata table into loItems, turn the firm filter into bind
 * placeholders, assemble a chain of UNIONed subqueries picked by tnAngleselection, bind :firmno or
 * :firmfilterN by name, then fill. loLdcommon carries the state this depends on: the open
 * connection, the data adapter, the error text and the error log. SplitFirmfilter turns the
 * caller's filter text into separate values so each can be bound as its own parameter.
 */
using System;
using System.Data ;
using System.Linq;
using Oracle.ManagedDataAccess.Client ;
using System.Windows ;
using System.Data.OleDb ;
using System.Windows.Forms;
using System.Diagnostics ;
namespace bitools
{
  public  partial class Bitools
    {

        /// <summary>
        /// tnAngleselection 1 and 3 count exact-day figures, and 2 and 4 widen some counts to a
        /// range from INSTALLATIONSTARTDATE to tdTodaydate. Cases 1–2 read mostly from ffc_owner
        /// and cases 3–4 from ld_master@live. Any other value skips the switch, so the metadata
        /// query text still in lcSqlcommand is run and its rows are returned. A nonzero
        /// tnIgnorefirmnumber swaps the single-firm test for the tcFirmfilter list.
        /// </summary>
        public DataTable DailynoofUniqaccounts(DateTime tdTodaydate,DateTime tdPreviousdate, Ldcommon.ldclasslibrary loLdcommon, int tnIgnorefirmnumber, string tcFirmfilter , int tnAngleselection)
        
        {
            // Declared outside the try and given a value so the catch block can always pass
            // whatever SQL text was built to the error log.
            string lcSqlcommand = string.Empty;
            DataTable loResult = new DataTable();
            string lcSubhoin,lcSubbranchin;
            int lnI;
            DataTable loItems;
            string lcBillingwhere, lcCommencementwhere;
            string[] laFirmfilter;
            string lcFirmfilterin;

            try
            {

                //check connection state

                if (loLdcommon.gcConn.State != System.Data.ConnectionState.Open)//check sqlconn string first
                {
                    // This method never opens the connection itself, so the caller must open
                    // gcConn before every call. Here it returns null without closing anything.
                    loLdcommon.gcErrormessage = "Sql connection error";
                    return null;
                }
                //32bit64bit
                if (Environment.Is64BitOperatingSystem)
                {
                    // A 32-bit process on a 64-bit OS is refused, and the open connection is
                    // closed first. The caller must therefore reopen it before trying again.
                    if (!Environment.Is64BitProcess)
                    {
                        loLdcommon.gcErrormessage = "64bit os needs 64bit execution mode or platform settings in sln should be changed to x86";
                        if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();                                      //close open connection
                        }
                        return null;
                    }
                }
                // lcSubhoin stays empty unless the branch id starts with "L" and is not the one
                // excluded id. Its text is pasted into every "branch_code in (...)" clause below.
                // An empty gcBranchid makes Substring(0,1) throw, which lands in the catch and
                // returns null.
                lcSubhoin = "";
                lcSubbranchin = "";
                if (loLdcommon.gcBranchid.Substring(0,1) == "L")
                {
                    if (loLdcommon.gcBranchid != "WELVETO")
                    {
                        if (loLdcommon.gnSubho == 1)
                        {
                            // Builds a comma-separated list of quoted sub-branch ids and stops at
                            // the first blank entry. Only the next entry is checked for blankness,
                            // so a blank first entry is still included. Example: {"A1","B2"," "}
                            // gives "'A1'" then "'A1' ," then "'A1' ,'B2'", and the loop stops
                            // when the blank third entry is seen.
                            lnI = 0;
                            lcSubhoin = "";
                            for (lnI = 0; lnI <= loLdcommon.gaSubbranchho.Length - 1; ++lnI)   //subho loop
                            {
                                lcSubhoin += "'" + loLdcommon.gaSubbranchho[lnI] + "'";
                                // This guard keeps the look-ahead index inside the array. The last
                                // entry gets no trailing separator, so the list never ends in a
                                // comma.
                                if ((lnI + 1) <= (loLdcommon.gaSubbranchho.Length - 1))
                                {
                                    if ((loLdcommon.gaSubbranchho[lnI + 1].Trim() != string.Empty))
                                    {
                                        lcSubhoin = lcSubhoin + " ," ;
                                    }
                                    else
                                    {
                                        // The list so far already ends in a quote, and TrimEnd
                                        // only removes trailing whitespace before the loop breaks
                                        // on the blank entry.
                                        lcSubhoin = lcSubhoin.TrimEnd() ;
                                        break;
                                    }
                                }
                            }
                            if ((loLdcommon.gnFamilyfilter == 1) || (loLdcommon.gnSubFamilyfilter == 1) || (loLdcommon.gnDealerfilter == 1) || (loLdcommon.gnTeamleaderfilter == 1) || (loLdcommon.gnIntroducerfilter == 1) || (loLdcommon.gnRelationshipfilter == 1) || (loLdcommon.gnCurDealerfilter == 1) || (loLdcommon.gnCrossdealerfilter == 1))
                            {
                                lnI = 0;
                                lcSubbranchin += " '" ;
                                for (lnI = 0; lnI <= loLdcommon.gaSubbranchcode.Length - 1; ++lnI)   //subbranch loop
                                {

                                    if (loLdcommon.gnFamilyfilter  == 1)
                                    {
                                        lcSubbranchin = lcSubbranchin + "F" + loLdcommon.gaSubbranchcode[lnI] + "',";
                                    }
                                    else if (loLdcommon.gnSubFamilyfilter  == 1)
                                    {
                                        lcSubbranchin = lcSubbranchin + "SF" + loLdcommon.gaSubbranchcode[lnI] + "',";
                                    }
                                    else if (loLdcommon.gnDealerfilter == 1)
                                    {
                                        lcSubbranchin = lcSubbranchin + "D" +  loLdcommon.gaSubbranchcode[lnI] + "',";
                                    }
                                    else if (loLdcommon.gnCurDealerfilter == 1)
                                    {
                                        lcSubbranchin = lcSubbranchin + "CD" + loLdcommon.gaSubbranchcode[lnI] + "',";
                                    }
                                    else if (loLdcommon.gnCrossdealerfilter == 1)
                                    {
                                        lcSubbranchin += "D" + loLdcommon.gaSubbranchcode[lnI] + "_" + loLdcommon.gaSubbranchcode[lnI] + "',";
                                    }
                                    else if (loLdcommon.gnTeamleaderfilter  == 1)
                                    {
                                        lcSubbranchin = lcSubbranchin + "TL" + loLdcommon.gaSubbranchcode[lnI] + "',";
                                    }
                                    else if (loLdcommon.gnIntroducerfilter  == 1)
                                    {
                                        lcSubbranchin = lcSubbranchin + "I" + loLdcommon.gaSubbranchcode[lnI] + "',";
                                    }
                                    else
                                    {
                                        lcSubbranchin = lcSubbranchin + "R" + loLdcommon.gaSubbranchcode[lnI] + "',";
                                    }
                                    if ((lnI + 1) <= (loLdcommon.gaSubbranchcode.Length - 1))
                                    {
                                        if ((loLdcommon.gaSubbranchcode[lnI + 1].Trim() != string.Empty))
                                        {
                                            lcSubbranchin = lcSubbranchin + " ," ;
                                        }
                                        else
                                        {
                                            lcSubbranchin = lcSubbranchin + " '" ;
                                            break;
                                        }
                                    }

                                }
                            }
                        }
                        else
                        {
                            //non ho users
                            lcSubhoin = " 'R" + loLdcommon.gcBranchcode + "'";
                        }

                      }
                }

                // Fetches the distinct addon_prod_metadata values of status-1 rows touched today
                // through any of four date columns. trunc drops the time part, so "between X and
                // X" matches exactly that calendar day. Cases 2 and 4 and the billing part of
                // cases 3–4 read loItems.Rows[0], so an empty result makes them throw into the
                // catch.
                loItems = new DataTable();
                // Each date is written as a dd/MM/yyyy literal, and a to_date mask of the same
                // layout parses it on the server.
                lcSqlcommand = "select addon_prod_metadata from ld_master@ldref where txn_status = 1 and (" +
                                "trunc(last_updated_on) between to_date('" + tdTodaydate.ToString("dd/MM/yyyy") + "','dd/mm/yyyy') and to_date('" + tdTodaydate.ToString("dd/MM/yyyy") + "','dd/mm/yyyy') " +
                                " or trunc(updated_on) between to_date('" + tdTodaydate.ToString("dd/MM/yyyy") + "','dd/mm/yyyy') and to_date('" + tdTodaydate.ToString("dd/MM/yyyy") + "','dd/mm/yyyy') " +
                                " or trunc(created_on) between to_date('" + tdTodaydate.ToString("dd/MM/yyyy") + "','dd/mm/yyyy') and to_date('" + tdTodaydate.ToString("dd/MM/yyyy") + "','dd/mm/yyyy') " +
                                " or trunc(entered_on) between to_date('" + tdTodaydate.ToString("dd/MM/yyyy") + "','dd/mm/yyyy') and to_date('" + tdTodaydate.ToString("dd/MM/yyyy") + "','dd/mm/yyyy')) " +
                                "group by addon_prod_metadata";

                // The adapter is kept on the shared loLdcommon object and is replaced again before
                // the main fill, so only the last adapter stays there afterwards.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlcommand, loLdcommon.gcConn);
                    loLdcommon.moDataadapter.Fill(loItems);

                    // lcBillingwhere is already wrapped in parentheses for use directly after IN.
                    // lcCommencementwhere is a single quoted literal.
                    lcBillingwhere = "('ACTIVE','BILLING','CEASED')";
                    lcCommencementwhere = "'COMMENCED'";

                    // The filter values are never pasted into the SQL. Only named placeholders
                    // are, and they are bound after the switch. Example: "('12','34')" becomes
                    // ["12","34"] and lcFirmfilterin becomes "(:firmfilter0,:firmfilter1)". An
                    // empty filter gives "()" with no parameters to bind.
                    laFirmfilter = SplitFirmfilter(tcFirmfilter);
                    lcFirmfilterin = "(" + string.Join(",", laFirmfilter.Select((lcValue, lnIndex) => ":firmfilter" + lnIndex)) + ")";


                // Each case overwrites the metadata query text with its own UNION chain. Each
                // later branch fills one named count column and puts '0' in the others, so the
                // column position tells which figure a row holds. Plain UNION removes duplicate
                // rows between branches.
                switch (tnAngleselection)
                {
                    case 1:
                    case 2:
                        lcSqlcommand = string.Empty;

                        lcSqlcommand += "select count(distinct customer_no||'-'||first_firm_number||'-'||account_number)  accountsregisteredtoday from ";
                        lcSqlcommand += "(";

                        // Angle 1 matches today's registered_on only. Angle 2 counts added_on1
                        // from the INSTALLATIONSTARTDATE of loItems' first row up to today.
                        // Convert.ToDateTime throws on a DBNull value there.
                        if (tnAngleselection == 1)
                        {
                            lcSqlcommand = lcSqlcommand + "select registered_on from ffc_owner where registered_on = to_date('" + tdTodaydate.ToString("dd/MM/yyyy") + "','dd/mm/yyyy')";
                        }

                        else
                        {
                            lcSqlcommand = lcSqlcommand + "select added_on1 registered_on from ffc_owner where added_on1 between to_date('" + Convert.ToDateTime(loItems.Rows[0]["INSTALLATIONSTARTDATE"]).ToString("dd/MM/yyyy") + "','dd/mm/yyyy') and to_date('" + tdTodaydate.ToString("dd/MM/yyyy") + "','dd/mm/yyyy')";
                        }

                        // This is the firm-test pattern repeated in every branch: zero binds the
                        // single :firmno, and anything else uses the placeholder list. A new
                        // branch must follow the same rule, or the binding step will miss or skip
                        // its placeholders.
                        if (tnIgnorefirmnumber == 0)
                        {
                            lcSqlcommand = lcSqlcommand + " and cgw_ref_no1 = :firmno ";
                        }
                        else
                        {
                            lcSqlcommand = lcSqlcommand + " and cgw_ref_no1 in " + lcFirmfilterin + "";                //filterfirmnumber in clause bound as parameters
                        }

                        lcSqlcommand += ")";

                        lcSqlcommand += "union   select  distinct '0' noofaccountdeactivatedtoday, count(1) noofaccountpendingtoday, '0' numofaccountcompletedfromyesterday, '0' noofaccounttobecommencetoday,'0' noofaccountcommenced,'0' noofaccountscompletedtodaypendingcompletion ";
                        lcSqlcommand += "from    ( ";

                        lcSqlcommand = lcSqlcommand + lcSubhoin + lcBillingwhere;
                        lcSqlcommand += ")";
  
            // Counts completions from a fixed early start date up to today within the branch list.
            // The status_flag filter keeps only 'N' and 'C' rows.
            lcSqlcommand += "union select distinct '0' noofaccountdeactivatedtoday, '0' noofaccountpendingtoday,count(1) numofaccountcompletedfromyesterday,'0' noofaccounttobecommencetoday, '0' noofaccountcommenced,'0' noofaccountscompletedtodaypendingcompletion  from ffc_owner where ";
            lcSqlcommand += "installation_complete_date between to_date('01/01/1999','dd/mm/yyyy') and to_date('" + tdTodaydate.ToString("dd/MM/yyyy") + "','dd/mm/yyyy')";
            lcSqlcommand = lcSqlcommand + " and branch_code in (" + lcSubhoin + ")";

            if (tnIgnorefirmnumber == 0)
            {
                lcSqlcommand = lcSqlcommand + "and cgw_ref_no1 = :firmno ";
            }
            else
            {
                lcSqlcommand = lcSqlcommand + "and cgw_ref_no1 in " + lcFirmfilterin + "";
            }
            lcSqlcommand = lcSqlcommand + "and status_flag in ('N','C') ";                          //to filter who were to be deactivated today nd filter out installations pending too

            lcSqlcommand = lcSqlcommand + "union ";
            // Counts rows whose commencement date is today in the listed branches, leaving out
            // rows with status 'C'.
            lcSqlcommand = lcSqlcommand + "select distinct '0' noofaccountdeactivatedtoday, '0' noofaccountpendingtoday,'0' numofaccountcompletedfromyesterday, count(1) noofaccounttobecommencetoday,'0' noofaccountcommenced,'0' noofaccountscompletedtodaypendingcompletion  from ffc_owner where ";
            lcSqlcommand = lcSqlcommand + "commencement_date  = to_date('" + tdTodaydate.ToString("dd/MM/yyyy") + "','dd/mm/yyyy')" + " ";
            lcSqlcommand = lcSqlcommand + "and branch_code in (" + lcSubhoin + ") and status != 'C'";
            if (tnIgnorefirmnumber == 0)
            {
                lcSqlcommand = lcSqlcommand + "and firm_number = :firmno ";
            }
            else
            {
                lcSqlcommand = lcSqlcommand + "and firm_number in " + lcFirmfilterin + "";
            }


            // The inner select uses first_value over each addon_prod_metadata/customer/account
            // group, ordered by actual_plan_end_date descending, to tag every row with the firm of
            // its latest plan. The outer filter keeps only rows whose own firm equals that firm.
            // Example: an account with a firm-10 row ending on day 5 and a firm-20 row ending on
            // day 9 gets last_firm_number 20 on both rows, so only the firm-20 row is counted.
            lcSqlcommand = lcSqlcommand + " union select distinct '0' noofaccountdeactivatedtoday, '0' noofaccountpendingtoday,'0' numofaccountcompletedfromyesterday, '0' noofaccounttobecommencetoday,count(1) noofaccountcommenced,'0' noofaccountscompletedtodaypendingcompletion from (select customer_no,firm_number,account_number,addon_prod_metadata from (select customer_no,firm_number,account_number,addon_prod_metadata,first_value(firm_number) over(partition by addon_prod_metadata,customer_no,account_number order by actual_plan_end_date  desc) last_firm_number   from ld_master@ldref where ";
            lcSqlcommand = lcSqlcommand + "branch_code in (" + lcSubhoin + ") and txn_status not in (0)  " + "and application_intro_source in " + lcCommencementwhere;

            // Leaves out plan codes listed in codefile under the named promotion table.
            lcSqlcommand = lcSqlcommand + "and plan_code not in(select tcode from codefile@ldref where tname in ('AKBANKJOINERSCHARGEPROMO'))";
            
            if (tnIgnorefirmnumber == 0)
            {
                lcSqlcommand = lcSqlcommand + "and firm_number  = :firmno ";
            }
            else
            {
                lcSqlcommand = lcSqlcommand + "and firm_number  in " + lcFirmfilterin + "";
            }

            // Leaves out rows whenever a disabled recontrol entry's name contains project_code,
            // compared case-insensitively as a substring.
            lcSqlcommand = lcSqlcommand + "and not exists  " ;
            lcSqlcommand = lcSqlcommand + "( " ;
            lcSqlcommand = lcSqlcommand + "select 1 from recontrol where  upper(rectrl_name)  like upper('%'||project_code||'%')  and record_disabled = 'T' " ;
            lcSqlcommand = lcSqlcommand + ")";
            lcSqlcommand = lcSqlcommand + " ) where last_firm_number=firm_number ";   //should be added lastly
            lcSqlcommand = lcSqlcommand + ")new_comm";
            // The left join keeps new_comm rows that have no codefile match, comparing names
            // case-insensitively. count(1) counts joined rows, so a row that matches several
            // codefile entries is counted once per match.
            lcSqlcommand = lcSqlcommand + "  Left join codefile@ldref on upper(tname)=upper(new_comm.addon_prod_metadata)";
            
            break;
                    case 3:
                    case 4:
                        {
                            lcSqlcommand = string.Empty;

                            // Cases 3 and 4 share the registered-today branch with cases 1 and 2.
                            // The date rule for 3 and 4 mirrors the one for 1 and 2.
                            lcSqlcommand += "select count(distinct customer_no||'-'||first_firm_number||'-'||account_number)  accountsregisteredtoday from ";
                            lcSqlcommand += "(";

                            if (tnAngleselection == 3)
                            {
                                lcSqlcommand = lcSqlcommand + "select registered_on from ffc_owner where registered_on = to_date('" + tdTodaydate.ToString("dd/MM/yyyy") + "','dd/mm/yyyy')";
                            }

                            else
                            {
                                lcSqlcommand = lcSqlcommand + "select added_on1 registered_on from ffc_owner where added_on1 between to_date('" + Convert.ToDateTime(loItems.Rows[0]["INSTALLATIONSTARTDATE"]).ToString("dd/MM/yyyy") + "','dd/mm/yyyy') and to_date('" + tdTodaydate.ToString("dd/MM/yyyy") + "','dd/mm/yyyy')";
                            }

                            if (tnIgnorefirmnumber == 0)
                            {
                                lcSqlcommand = lcSqlcommand + " and cgw_ref_no1 = :firmno ";
                            }
                            else
                            {
                                lcSqlcommand = lcSqlcommand + " and cgw_ref_no1 in " + lcFirmfilterin + "";                //filterfirmnumber in clause bound as parameters
                            }
                            


                            lcSqlcommand += ")";
                            
                            // The deactivation count draws on ld_master@live rows with txn_status
                            // R, B, S or N in the listed branches, taking one max(timestamp) per
                            // customer-firm-account key.
                            lcSqlcommand += "union   select count(distinct customer_no||'-'||first_firm_number||'-'||account_number)  noofaccountdeactivatedtoday, '0' noofaccountpendingtoday, '0' numofaccountcompletedfromyesterday, '0' noofaccounttobecommencetoday,'0' noofaccountcommenced,'0' noofaccountscompletedtodaypendingcompletion  from ( ";
                            lcSqlcommand = lcSqlcommand + "select max(timestamp) timestamp from ld_master@live fx where txn_status in ('R','B','S','N') ";
                            lcSqlcommand = lcSqlcommand + "and fx.branch_code in (" + lcSubhoin + ")  ";

                            if (tnIgnorefirmnumber == 0)
                            {
                                lcSqlcommand = lcSqlcommand + "and fx.firm_number = :firmno ";
                            }
                            else
                            {
                                lcSqlcommand = lcSqlcommand + "and fx.firm_number in " + lcFirmfilterin + " ";
                            }

                            // Grouping on the concatenated key collapses each account's history to
                            // a single row before counting.
                            lcSqlcommand = lcSqlcommand + " group by fx.customer_no ||'-'|| fx.firm_number  ||'-'|| fx.account_number ";

                            lcSqlcommand += "union  select max(timestamp) created_on from ld_master@live fx where txn_status in ('R','B','S','N') ";
                            lcSqlcommand = lcSqlcommand + "and fx.branch_code in (" + lcSubhoin + ") ";

                            if (tnIgnorefirmnumber == 0)
                            {
                                lcSqlcommand = lcSqlcommand + "and fx.firm_number = :firmno ";
                            }
                            else
                            {
                                lcSqlcommand = lcSqlcommand + "and fx.firm_number in " + lcFirmfilterin + " ";
                            }

                            // The second half of the deactivation union adds a txn_status != '0'
                            // test on top of the same status list.
                            lcSqlcommand = lcSqlcommand + " and fx.txn_status!= '0' group by fx.customer_no ||'-'|| fx.firm_number ||'-'|| fx.account_number ";
                             

                            lcSqlcommand += ")";


                            // The pending count takes rows whose txn_status is none of R, B, S, N,
                            // C or 0 and whose app_exec_status is 'V'.
                            lcSqlcommand += "union select  '0' noofaccountdeactivatedtoday,count(distinct customer_no||'-'||first_firm_number||'-'||account_number)  noofaccountpendingtoday,'0'  numofaccountcompletedfromyesterday, '0' noofaccounttobecommencetoday,'0' noofaccountcommenced,'0' noofaccountscompletedtodaypendingcompletion from ld_master@live fx where  ";
                            lcSqlcommand = lcSqlcommand + "txn_status not in ('R','B','S','N','C','0') and app_exec_status = 'V' ";
                            lcSqlcommand = lcSqlcommand + "and fx.branch_code in (" + lcSubhoin + ") ";

                            if (tnIgnorefirmnumber == 0)
                            {
                                lcSqlcommand = lcSqlcommand + "and fx.firm_number = :firmno ";
                            }
                            else
                            {
                                lcSqlcommand = lcSqlcommand + "and fx.firm_number in " + lcFirmfilterin + " ";
                            }   
                            

                            
                         lcSqlcommand = lcSqlcommand + "union ";
                         // The live-table count of accounts due to commence today, leaving out
                         // rows with txn_status 'C'.
                         lcSqlcommand = lcSqlcommand + "select '0' noofaccountdeactivatedtoday,'0'  noofaccountpendingtoday,'0'  numofaccountcompletedfromyesterday, count(distinct customer_no|| firm_number|| account_number) noofaccounttobecommencetoday,'0' noofaccountcommenced,'0' noofaccountscompletedtodaypendingcompletion  from ld_master@live where ";
                         lcSqlcommand = lcSqlcommand + "commencement_date = to_date('" + tdTodaydate.ToString("dd/MM/yyyy") + "','dd/mm/yyyy')" + " ";
                         lcSqlcommand = lcSqlcommand + "and branch_code in (" + lcSubhoin + ") and txn_status <> 'C'";
            if (tnIgnorefirmnumber == 0)
            {
                lcSqlcommand = lcSqlcommand + "and firm_number = :firmno ";
            }
            else
            {
                lcSqlcommand = lcSqlcommand + "and firm_number in " + lcFirmfilterin + "";
            }
            lcSqlcommand = lcSqlcommand + "UNION ";
            // The commenced count takes rows whose actual_plan_start_date falls today. It applies
            // the same promotion-plan and disabled-recontrol exclusions as case 1–2, and also
            // leaves out customer numbers starting with "LM".
            lcSqlcommand = lcSqlcommand + "SELECT '0' noofaccountdeactivatedtoday,'0'  noofaccountpendingtoday,'0'  numofaccountcompletedfromyesterday,'0' noofaccounttobecommencetoday,COUNT (DISTINCT customer_no||firm_number||account_number)   noofaccountcommenced,'0' noofaccountscompletedtodaypendingcompletion from ( SELECT   *   FROM ld_master@live where ";
            lcSqlcommand = lcSqlcommand + "actual_plan_start_date between to_date('" + tdTodaydate.ToString("dd/MM/yyyy") + "','dd/mm/yyyy') and to_date('" + tdTodaydate.ToString("dd/MM/yyyy") + "','dd/mm/yyyy')";        
            lcSqlcommand = lcSqlcommand + "and branch_code in (" + lcSubhoin + ")";

            lcSqlcommand = lcSqlcommand + "and plan_code not in(select tcode from codefile@ldref where tname in ('AKBANKJOINERSCHARGEPROMO'))";

            if (tnIgnorefirmnumber == 0)
            {
                lcSqlcommand = lcSqlcommand + "and firm_number  = :firmno ";
            }
            else
            {
                lcSqlcommand = lcSqlcommand + "and firm_number  in " + lcFirmfilterin + "";
            }
            lcSqlcommand = lcSqlcommand + "and customer_no  not like 'LM%' ";
            lcSqlcommand = lcSqlcommand + "and not exists  ";
            lcSqlcommand = lcSqlcommand + "( ";
            lcSqlcommand = lcSqlcommand + "select 1 from recontrol where  upper(rectrl_name)  like upper('%'||project_code||'%')  and record_disabled = 'T' ";
            lcSqlcommand = lcSqlcommand + ")";
            lcSqlcommand = lcSqlcommand + ") cmmenced  " ;
            // Counts 'IX' rows whose plan ended today. The correlated NOT EXISTS on alias xact
            // drops any customer/firm/account that has a row with a start date anywhere in
            // ld_master@live.
            lcSqlcommand = lcSqlcommand + " union select '0'  noofaccountdeactivatedtoday,'0' noofaccountpendingtoday,'0'  numofaccountcompletedfromyesterday, '0' noofaccounttobecommencetoday,'0' noofaccountcommenced,count(1)  noofaccountscompletedtodaypendingcompletion    from ( select customer_no,firm_number,account_number      from ld_master@live xact where txn_code = 'IX' " ;
            lcSqlcommand = lcSqlcommand + "  and branch_code in (" + lcSubhoin + ")";
            lcSqlcommand = lcSqlcommand + " and actual_plan_end_date between to_date('" + tdTodaydate.ToString("dd/MM/yyyy") + "','dd/mm/yyyy') and to_date('" + tdTodaydate.ToString("dd/MM/yyyy") + "','dd/mm/yyyy') ";

            if (tnIgnorefirmnumber == 0)
            {
                lcSqlcommand = lcSqlcommand + " and firm_number = :firmno ";
            }
            else
            {
                lcSqlcommand = lcSqlcommand + " and firm_number in " + lcFirmfilterin + "";
            }

            lcSqlcommand = lcSqlcommand + " and not exists ";
            lcSqlcommand = lcSqlcommand + " ( ";
            lcSqlcommand = lcSqlcommand + "  select 1 from ld_master@live where ld_master.customer_no = xact.customer_no ";
            lcSqlcommand = lcSqlcommand + "and ld_master.firm_number = xact.firm_number and ld_master.account_number = xact.account_number and actual_plan_start_date is not null ";
            lcSqlcommand = lcSqlcommand + " ) ";
           
            //query for billing starts
            lcSqlcommand = lcSqlcommand + " union  select '0'  noofaccountdeactivatedtoday,'0' noofaccountpendingtoday,'0'  numofaccountcompletedfromyesterday, '0' noofaccounttobecommencetoday,'0' noofaccountcommenced,count(1)  noofaccountscompletedtodaypendingcompletion     from (   SELECT   customer_no,firm_number,account_number,addon_prod_metadata FROM ld_master@live where txn_status = '" +"A"+"'  ";
            // The billing window runs from the INSTALLATIONSTARTDATE of loItems' first row to
            // today and matches on either app_executed_on or timestamp.
            lcSqlcommand += "and (trunc(app_executed_on) between to_date('" + Convert.ToDateTime(loItems.Rows[0]["INSTALLATIONSTARTDATE"]).ToString("dd/MM/yyyy") + "','dd/mm/yyyy') and to_date('" + tdTodaydate.ToString("dd/MM/yyyy") + "','dd/mm/yyyy') or trunc(timestamp) between to_date('" + Convert.ToDateTime(loItems.Rows[0]["INSTALLATIONSTARTDATE"]).ToString("dd/MM/yyyy") + "','dd/mm/yyyy') and to_date('" + tdTodaydate.ToString("dd/MM/yyyy") + "','dd/mm/yyyy'))";

            lcSqlcommand = lcSqlcommand + "and branch_code in (" + lcSubhoin + ") and timestamp=designated_value(timestamp) over(partition by customer_no,account_number order by timestamp desc)";

            if (tnIgnorefirmnumber == 0)
            {
                lcSqlcommand = lcSqlcommand + " and firm_number = :firmno ";
            }
            else
            {
                lcSqlcommand = lcSqlcommand + " and firm_number in " + lcFirmfilterin + "";
            }
            
            // The first half of the billing union keeps txn codes AB and AA.
            lcSqlcommand = lcSqlcommand + " and txn_code in   ";
            
            lcSqlcommand = lcSqlcommand + "('AB','AA')";

            // UNION ALL keeps every row from both halves, so the outer count(1) counts each
            // matching row even when both halves return it.
            lcSqlcommand = lcSqlcommand + " union all   select customer_no,firm_number,account_number,addon_prod_metadata      from ld_master@live xact where txn_status = '" + "A" + "'  ";
            lcSqlcommand = lcSqlcommand + "and branch_code in (" + lcSubhoin + ") and timestamp=designated_value(timestamp) over(partition by customer_no,account_number order by timestamp desc)";

            if (tnIgnorefirmnumber == 0)
            {
                lcSqlcommand = lcSqlcommand + " and firm_number = :firmno ";
            }
            else
            {
                lcSqlcommand = lcSqlcommand + " and firm_number in " + lcFirmfilterin + "";
            }
            

            lcSqlcommand = lcSqlcommand + " and (trunc(app_executed_on) between to_date('" + Convert.ToDateTime(loItems.Rows[0]["INSTALLATIONSTARTDATE"]).ToString("dd/MM/yyyy") + "','dd/mm/yyyy') and to_date('" + tdTodaydate.ToString("dd/MM/yyyy") + "','dd/mm/yyyy') or trunc(timestamp) between to_date('" + Convert.ToDateTime(loItems.Rows[0]["INSTALLATIONSTARTDATE"]).ToString("dd/MM/yyyy") + "','dd/mm/yyyy') and to_date('" + tdTodaydate.ToString("dd/MM/yyyy") + "','dd/mm/yyyy'))";
            // The second half keeps txn codes AC and AD and leaves out plan codes whose codefile
            // tname is in the lcBillingwhere list.
            lcSqlcommand = lcSqlcommand + " and txn_code in ('AC','AD') and plan_code not in (";

            lcSqlcommand = lcSqlcommand + "select tcode " + " from codefile@ldref " + " where tname in " + lcBillingwhere + ") ";

            // As in the IX branch, accounts that already have an actual_plan_start_date on any row
            // are left out.
            lcSqlcommand = lcSqlcommand + " and not exists ";
            lcSqlcommand += "(select '0' from ld_master@live where ld_master.customer_no = xact.customer_no and ";
            lcSqlcommand += "ld_master.firm_number = xact.firm_number and ld_master.account_number = xact.account_number and actual_plan_start_date is not null)";

            lcSqlcommand = lcSqlcommand + ")commxact";
            // Unlike the commenced join in case 1–2, this join compares tname exactly, so case
            // differences prevent a match.
            lcSqlcommand = lcSqlcommand + " Left join codefile@ldref on tname=commxact.addon_prod_metadata ";

            break;

                }
                }

                // BindByName is needed because :firmno and each :firmfilterN appear many times in
                // the text but are added only once. Positional binding would expect one value per
                // occurrence.
                OracleCommand loCommand = new OracleCommand(lcSqlcommand, loLdcommon.gcConn);
                loCommand.BindByName = true;
                // :firmno is bound from gcFirmnumber only when the text uses it. That happens for
                // tnIgnorefirmnumber 0 in cases 1–4. The fallback metadata query needs no
                // parameters.
                if (lcSqlcommand.Contains(":firmno"))
                {
                    loCommand.Parameters.Add("firmno", loLdcommon.gcFirmnumber);
                }
                // The names firmfilter0 … firmfilterN-1 match the placeholders built from
                // laFirmfilter, so values and placeholders stay aligned by index.
                if (tnIgnorefirmnumber != 0 && laFirmfilter.Length > 0 && lcSqlcommand.Contains(lcFirmfilterin))
                {
                    for (lnI = 0; lnI < laFirmfilter.Length; ++lnI)
                    {
                        loCommand.Parameters.Add("firmfilter" + lnI, laFirmfilter[lnI]);
                    }
                }
                loLdcommon.moDataadapter = new OracleDataAdapter(loCommand);
                loLdcommon.moDataadapter.Fill(loResult);

                // The result is copied through its default view into a new table. No sort or
                // filter is set here, so the rows stay the same.
                loResult = loResult.DefaultView.ToTable();

            }


            


            catch (Exception loErr)
            {
                // lcMethod gets the stack-trace text that starts 6 characters after the first
                // "bitools", which is the last letter of that word. Example: "at
                // bitools.Bitools.Run" yields "s.Bitools.Run". A match at index 0 leaves lcMethod
                // empty.
                string lcMethod = string.Empty;
                if (System.Text.RegularExpressions.Regex.IsMatch(loErr.StackTrace, "bitools"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(loErr.StackTrace, "bitools").Index > 0)
                    {
                        lcMethod = Convert.ToString(loErr.StackTrace.Substring(loErr.StackTrace.IndexOf("bitools", 0) + 6));
                    }
                }
                // The error text names this method through reflection. The failing SQL text goes
                // to the error log, so the exact query can be rerun.
                loLdcommon.gcErrormessage = "Error : " + loErr.Message + System.Environment.NewLine + "Module = " + System.Reflection.MethodBase.GetCurrentMethod().Name + " : " + lcMethod;
                loLdcommon.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, loErr.StackTrace, loLdcommon.gcErrormessage, "", "bitools", lcSqlcommand);
                // Every failure closes the shared connection. The check at the top then rejects
                // the next call until the caller reopens it.
                if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                return null;
     
            }
            return loResult;
        }

        /// <summary>
        /// Accepts null, bare or parenthesised lists, trims spaces and single quotes from each
        /// item, and drops blank items. Example: " ('12', '34',) " gives ["12","34"], and null or
        /// "" gives an empty array. Commas inside quotes still split the value.
        /// </summary>
        private static string[] SplitFirmfilter(string tcFirmfilter)
        {
            string lcList = (tcFirmfilter ?? string.Empty).Trim();
            if (lcList.StartsWith("(") && lcList.EndsWith(")"))
            {
                lcList = lcList.Substring(1, lcList.Length - 2);
            }
            return lcList.Split(',').Select(lcItem => lcItem.Trim().Trim('\'').Trim()).Where(lcItem => lcItem != string.Empty).ToArray();
        }
 
    }
}
