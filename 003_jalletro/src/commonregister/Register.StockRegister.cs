/*
 * Builds and runs one Oracle query that returns stock register rows for a firm over a date range,
 * as a DataTable named Registerstock. It relies on the connection, error message and data adapter
 * held on the passed ldclasslibrary object. The method first checks that the connection is open,
 * that a 64-bit OS is running a 64-bit process and that the dates are in order. It then builds
 * optional filter fragments, joins three UNION ALL parts with an ORDER BY, binds the named
 * parameters and fills the table. The caller must open gcConn before the call; every return after
 * the first check leaves it closed, and a null result means gcErrormessage holds the reason.
 */
namespace commonregister
{
    using System;
    using System.Data;
    using Ldcommon;
    using System.Text.RegularExpressions;
    using Oracle.ManagedDataAccess.Client;


    public partial class Register
    {




        /// <summary>
        /// A flag of 0 in tnEntireclient, tnEntireBranch, tnEntiredp or tnEntirescrip lets the
        /// matching code argument narrow the result; any other value ignores that argument.
        /// tnCorpreason chooses between two reason filters in the first two parts, and
        /// tcFirmfilter, when not empty, is compared with client_list_debit.firm_Number through a
        /// bound parameter. On success the result is a new table and gcErrormessage holds a row
        /// count; on any failure the result is null and gcErrormessage holds a message.
        /// </summary>
        public DataTable getStockregister(string tcFirmfilter, int tnEntireclient, int tnEntireBranch, int tnEntiredp, string tcClientcode, string tcBranchfilter, string tcDpcode, string tcDpid, string tcPooltransaction, DateTime tdStartdate, DateTime tdEnddate, ldclasslibrary loLdcommon, int tnCorpreason, int tnEntirescrip, string tcScripcode)
        {

            // Declared outside the try block so that the catch can hand the statement, as far as
            // it was built, to the error log.
            string lcsqlstring = string.Empty;
            // Each fragment stays empty unless its filter applies. Empty fragments add nothing
            // when they are concatenated into all three parts. Whether lcsqlfirm,
            // lcbranchCondition, lcDpCondition or lcdpidCondition is non-empty later decides
            // whether its parameter is bound, so the fragment text and the binding must change
            // together.
            string lcsqlfirm = string.Empty;
            string lcclientcodecondition = string.Empty;
            string lcDpCondition = string.Empty;
            string lcdpidCondition = string.Empty;
            string lcbranchCondition = string.Empty;

            try
            {

                // The method never opens the connection itself. Any state other than Open, such as
                // Connecting or Broken, returns null at once and leaves the connection as it is.
                if ((loLdcommon.gcConn.State != ConnectionState.Open))
                {
                    loLdcommon.gcErrormessage = "Could not open database connection..";
                    return null;
                }

                // A 32-bit process on a 64-bit OS is refused and the connection is closed. On a
                // 32-bit OS the test is skipped entirely.
                if (Environment.Is64BitOperatingSystem)
                {
                    if (Environment.Is64BitProcess == false)
                    {
                        loLdcommon.gcErrormessage = "64-bit Operating System required.";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        { loLdcommon.gcConn.Close(); }
                        return null;
                    }
                }

                // This compares full DateTime values, so an end on the same day as the start but
                // at an earlier time of day is rejected. The SQL date filter further down looks
                // only at the date part.
                if ((tdEnddate < tdStartdate))
                {
                    loLdcommon.gcErrormessage = "End date is smaller than the start date ";
                    if ((loLdcommon.gcConn.State == ConnectionState.Open))
                    { loLdcommon.gcConn.Close(); }
                    return null;
                }



                // lcsubsql limits rows to certain branches and lcsubholdings to certain family,
                // dealer or similar codes. Both go into all three parts, so each must be either
                // empty or a complete " AND ( ... ) " fragment.
                string lcsubsql = string.Empty;
                string lcsubholdings = string.Empty;



                // A branch restriction is built only when gcBranchid begins with "0" and is not
                // exactly "0000". An id such as "1000" or "0000" adds no branch fragment. An empty
                // gcBranchid makes Substring throw, and the catch turns that into a null result.
                if (loLdcommon.gcBranchid.Substring(0, 1) == "0")
                {
                    if (loLdcommon.gcBranchid != "0000")
                    {
                        // When gnSubho is 1, the allowed branches are the entries of
                        // gaSubbranchho. Otherwise only the single gcBranchcode is allowed.
                        if (loLdcommon.gnSubho == 1)
                        {
                            // Declared outside the loops so that the holdings loop below can reuse
                            // the same counter.
                            Int32 lnloop;
                            lcsubsql = " AND ( ";
                            // The entries are joined as an OR chain inside one opening
                            // parenthesis. The first blank or whitespace-only entry ends the list:
                            // the closing ") " is appended and the loop stops. For example, {
                            // "B1", "B2", "" } gives "AND ( Branch_Code = 'B1' OR Branch_Code = 'B2' )
                            // ".
                            for (lnloop = 0; lnloop <= (loLdcommon.gaSubbranchho.Length - 1); lnloop++)
                            {
                                // The current entry is appended before any look-ahead, so the
                                // first entry goes in even when it is blank; only a blank entry
                                // after it ends the chain. Each value is placed between single
                                // quotes exactly as it stands in the array.
                                lcsubsql = lcsubsql + " client_list_debit.Branch_Code = '" + loLdcommon.gaSubbranchho[lnloop] + "' ";
                                // Look ahead one slot: " OR" is added only when the next entry
                                // exists and is not blank. The last entry of the array gets
                                // the closing ")".
                                if ((lnloop + 1) <= (loLdcommon.gaSubbranchho.Length - 1))
                                {
                                    if (loLdcommon.gaSubbranchho[(lnloop + 1)].Trim() != string.Empty)
                                    {
                                        lcsubsql = lcsubsql + " OR";
                                    }
                                    else
                                    {
                                        lcsubsql = lcsubsql + " ) ";
                                        break;
                                    }
                                }
                                else
                                {
                                    // Reached only on the last slot of the array. The loop then
                                    // ends on its own because lnloop has reached Length - 1, so no
                                    // break is needed.
                                    lcsubsql = lcsubsql + " ) ";
                                }
                            }



                            // A second OR chain is built only in the multi-branch case. It narrows
                            // the rows by one kind of code taken from gaSubbranchcode and is built
                            // when any of the eight filter flags equals 1.
                            if ((loLdcommon.gnFamilyfilter == 1) || (loLdcommon.gnSubFamilyfilter == 1) || (loLdcommon.gnDealerfilter == 1) || (loLdcommon.gnTeamleaderfilter == 1) || (loLdcommon.gnIntroducerfilter == 1) || (loLdcommon.gnRelationshipfilter == 1) || (loLdcommon.gnCurDealerfilter == 1) || (loLdcommon.gnCrossdealerfilter == 1))
                            {
                                lnloop = 0;
                                lcsubholdings = " AND ( ";
                                // Uses the same look-ahead as the branch chain: " OR" is added
                                // only before a non-blank next entry, and the first blank entry
                                // closes the parenthesis and stops the loop.
                                for (lnloop = 0; lnloop <= (loLdcommon.gaSubbranchcode.Length - 1); lnloop++)
                                {
                                    // The column is chosen by the first flag equal to 1 in this
                                    // chain, not by the order of the test above. For example, with
                                    // both gnFamilyfilter and gnDealerfilter at 1, every entry
                                    // becomes a Family_Code comparison. If none of the first seven
                                    // flags is 1, the one that passed the test must be
                                    // gnRelationshipfilter, so the final else uses
                                    // Relationship_Code.
                                    if ((loLdcommon.gnFamilyfilter == 1))
                                    {
                                        lcsubholdings = lcsubholdings + " Family_Code = '" + loLdcommon.gaSubbranchcode[lnloop] + "' ";
                                    }
                                    else if ((loLdcommon.gnSubFamilyfilter == 1))
                                    {
                                        lcsubholdings = lcsubholdings + " Subfamily_Code = '" + loLdcommon.gaSubbranchcode[lnloop] + "' ";
                                    }
                                    else if ((loLdcommon.gnDealerfilter == 1))
                                    {
                                        lcsubholdings = lcsubholdings + " Dealer_Code = '" + loLdcommon.gaSubbranchcode[lnloop] + "' ";
                                    }
                                    else if ((loLdcommon.gnCurDealerfilter == 1))
                                    {
                                        lcsubholdings = lcsubholdings + " DEALER_CDSL = '" + loLdcommon.gaSubbranchcode[lnloop] + "' ";
                                    }
                                    else if ((loLdcommon.gnCrossdealerfilter == 1))
                                    {
                                        // Each code here adds two comparisons joined by OR. The
                                        // whole chain sits inside one pair of parentheses and uses
                                        // only OR, so the extra OR needs no parentheses of its
                                        // own. For a code 'D7' this adds Dealer_Code = 'D7' OR
                                        // DEALER_CROSS = 'D7'.
                                        lcsubholdings = lcsubholdings + " Dealer_Code = '" + loLdcommon.gaSubbranchcode[lnloop] + "' OR DEALER_CROSS = '" + loLdcommon.gaSubbranchcode[lnloop] + "' ";
                                    }
                                    else if ((loLdcommon.gnTeamleaderfilter == 1))
                                    {
                                        lcsubholdings = lcsubholdings + " Teamleader_Code = '" + loLdcommon.gaSubbranchcode[lnloop] + "' ";
                                    }
                                    else if ((loLdcommon.gnIntroducerfilter == 1))
                                    {
                                        lcsubholdings = lcsubholdings + " Introducer_Code = '" + loLdcommon.gaSubbranchcode[lnloop] + "' ";
                                    }
                                    else
                                    {
                                        lcsubholdings = lcsubholdings + " Relationship_Code = '" + loLdcommon.gaSubbranchcode[lnloop] + "' ";
                                    }

                                    // The look-ahead matches the branch loop. A blank next entry
                                    // closes the chain early, and the last slot closes it without
                                    // a break.
                                    if ((lnloop + 1) <= (loLdcommon.gaSubbranchcode.Length - 1))
                                    {
                                        if (loLdcommon.gaSubbranchcode[(lnloop + 1)].Trim() != string.Empty)
                                        {
                                            lcsubholdings = lcsubholdings + " OR";
                                        }
                                        else
                                        {
                                            lcsubholdings = lcsubholdings + " ) ";
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        lcsubholdings = lcsubholdings + " ) ";
                                    }
                                }
                            }


                        }
                        else
                        {
                            // Single-branch case: only the logged-in branch code is allowed, and
                            // it is still written through client_list_debit.Branch_Code like the
                            // multi-branch chain.
                            lcsubsql = " AND ( client_list_debit.Branch_Code = '" + loLdcommon.gcBranchcode + "' ) ";
                        }
                    }
                }


                // Created before the SQL is built but filled only after the command has run.
                DataTable toDtable = new DataTable();

                // The firm filter uses the :pFirm placeholder instead of the value itself. The
                // same placeholder text then appears once in each of the three parts.
                if (!string.IsNullOrEmpty(tcFirmfilter))
                {

                    lcsqlfirm = lcsqlfirm + " AND client_list_debit.firm_Number = ( :pFirm )";
                }

                // This branch filter is independent of the restriction built above, and both are
                // joined with AND. With a restriction to branch 'B1' and tcBranchfilter 'B2', the
                // two equality tests on Branch_Code cannot both hold, so no rows come back.
                if (tnEntireBranch == 0)
                {
                    if (!string.IsNullOrEmpty(tcBranchfilter))
                    {
                        lcbranchCondition = lcbranchCondition + " AND client_list_debit.Branch_Code = ( :pBranch )";
                    }
                }

                if (tnEntireclient == 0)
                {
                    if (!string.IsNullOrEmpty(tcClientcode))
                    {
                        lcclientcodecondition = lcclientcodecondition + " AND client_list_debit.Client_Code = ( :pClient )";
                    }
                }


                // The scrip condition is appended to the same fragment as the client condition, so
                // that fragment can hold zero, one or two clauses. For that reason the parameter
                // binding below tests the inputs directly instead of the fragment text.
                if (tnEntirescrip == 0)
                {
                    if (!string.IsNullOrEmpty(tcScripcode))
                    {
                        lcclientcodecondition = lcclientcodecondition + " AND client_list_debit.Scrip_Code = ( :pScrip )";
                    }
                }

                if (tnEntiredp == 0)
                {
                    // Trim is called on tcDpcode with no null check. A null DP code with
                    // tnEntiredp at 0 therefore throws, and the catch returns null. A
                    // whitespace-only code adds no condition.
                    if(tcDpcode.Trim()!= string.Empty)
                    {
                         lcDpCondition = lcDpCondition + " AND client_list_debit.DP_Code = ( :pDpcode )";
                    }
                   
                }
                // The same tnEntiredp flag controls both the DP code filter and the DPID filter,
                // so the two can only be switched off together.
                if (tnEntiredp == 0)
                {
                    if (tcDpid.Trim() != string.Empty)
                    {
                        lcdpidCondition = lcdpidCondition + " AND client_list_debit.DPM_DPID = ( :pDpid )";
                    }
                }



                lcsqlstring = "";

                // First part: debit rows from femfeeprop whose matching movement record has a
                // message time in the range. This outer SELECT reads the aliased columns of the
                // inline view opened at FROM ( below. The same column list, in the same order and
                // count, is repeated in the other two parts, and UNION ALL needs them to line up,
                // so any column change must be made in all three.
                lcsqlstring = "SELECT Debit_No, 0 as Pay_in_No, Pay_In_date AS Book_End_Time, ";

                lcsqlstring = lcsqlstring + "Firm_Name, POA_Title, POA, ";

                lcsqlstring = lcsqlstring + "ADDRESS1, ADDRESS2, ADDRESS3, ";

                lcsqlstring = lcsqlstring + "CITY, STATE, PINCODE, ";

                lcsqlstring = lcsqlstring + "Client_Name, Holder2, Holder3, ";

                lcsqlstring = lcsqlstring + "held_in, CLIENT_CODE, InTrad_Date, ";

                lcsqlstring = lcsqlstring + "SCRIP_CODE, SCRIP_NAME, ISIN,  ";

                lcsqlstring = lcsqlstring + "rate, Setting_number, Settlement_Number, ";

                lcsqlstring = lcsqlstring + "TRANS_DATE, SETT_TYPE, Sell, ";

                lcsqlstring = lcsqlstring + "Buy, Broker_Charges, Total_Service_Tax, ";

                lcsqlstring = lcsqlstring + "Other_charges, Net_Total, BALANCE ,Action_Date, ";

                lcsqlstring = lcsqlstring + "DP_Name, DP_Code, DPM_DPID, ";

                lcsqlstring = lcsqlstring + "DP_CLI_Grp, Sale_Purchase_Brokerage_Amt , Tur_Tax ,Service_Tax  , ";
              


                lcsqlstring = lcsqlstring + " clcategory1, caddress1, caddress2, caddress3, ";

                lcsqlstring = lcsqlstring + " clcity, clstate, clpincode ,";

                lcsqlstring = lcsqlstring + "Firm_Number, Subsett, Subsetname, ";

                lcsqlstring = lcsqlstring + "PROCLIENT, BILLGROUP,  ";

                lcsqlstring = lcsqlstring + "pan_no, ReasonCode , Reasonname,";

                lcsqlstring = lcsqlstring + "Party_Code, SCRIP_GROUP, Debit_Value,  ";

                lcsqlstring = lcsqlstring + "Market_Value , Face_Value , OUR_cltransactionremark ";

                // The inline view renames several columns: debdate becomes Pay_In_date, NSERATE
                // becomes RATE, NSEQTY becomes Sell, BSEQTY becomes Buy and NSENETTOTAL becomes
                // NET_TOTAL. The outer SELECT, outer WHERE and ORDER BY refer to these aliases.
                // Pay_in_No is the constant 0 in this part and the next.
                lcsqlstring = lcsqlstring + " FROM (SELECT debit_no,0 as pay_in_no, debdate AS Pay_In_date,   ";

                lcsqlstring = lcsqlstring + "  taxcore_firm_master.used firm_name, POA_TITLE,  POA,  ";

                lcsqlstring = lcsqlstring + "ADDRESS1, ADDRESS2,ADDRESS3, CITY, STATE, PINCODE,  ";

                lcsqlstring = lcsqlstring + "client_list.used client_name, client_list.holder2,  client_list.holder3,  ";

                // InTrad_Date is the movement message time truncated to the day, and held_in is
                // the same time untruncated. The final ORDER BY sorts on InTrad_Date.
                lcsqlstring = lcsqlstring + "femfeeprop.CLIENT_CODE, TRUNC( movement.MSGDTIME ) AS InTrad_Date,   movement.MSGDTIME as held_in ,   ";

                lcsqlstring = lcsqlstring + "femfeeprop.SCRIP_CODE, SCRIP_NAME, ISIN, NSERATE AS RATE,femfeeprop.SETTING_NUMBER, SETTLEMENT_NUMBER,  ";

                lcsqlstring = lcsqlstring + "TRANS_DATE, SETT_TYPE, NSEQTY AS Sell, " ;

                // Broker_charges adds all four brokerage parts, while Sale_Purchase_Brokerage_Amt
                // below adds only the two ending in T. With values 1, 2, 3 and 4 in the order
                // written here, they give 10 and 7. As with any Oracle arithmetic, a single null
                // addend makes the whole sum null.
                lcsqlstring = lcsqlstring + "BSEQTY AS Buy, A1NSEBROKPARTp + A2NSEBROKPARTp + A1NSEBROKPARTT + A2NSEBROKPARTT AS Broker_charges, " ;

                lcsqlstring = lcsqlstring + "TOTAL_SERVICE_TAX, OTHER_CHARGES , NSENETTOTAL AS NET_TOTAL , debfndba.DEBET_BALANCE AS Balance ,  ";

                lcsqlstring = lcsqlstring + "debfndb.TIMESTAMP AS Action_Date,   ";

                lcsqlstring = lcsqlstring + "Taxcore_DP_Master.DP AS Dp_Name, Taxcore_DP_Master.DP_CODE, Taxcore_DP_Master.DPM_DPID, " ;

                lcsqlstring = lcsqlstring + "client_list_trans.WEU2 AS DP_CLI_Grp, ";

                lcsqlstring = lcsqlstring + "A1NSEBROKPARTT + A2NSEBROKPARTT AS Sale_Purchase_Brokerage_Amt,  ";

                // Tur_Tax sums eight charge columns and Service_Tax ten, each taken from both the
                // a1 and a2 sides. A null in any one of them makes that total null.
                lcsqlstring = lcsqlstring + " a1_turem + a2_turem + a1_dmlines + a2_dmlines + a1nse + a2nse + a1nsel + a2nsel AS Tur_Tax, ";

                lcsqlstring = lcsqlstring + "a1_ctt + a2_ctt + a1_stax + a2_stax + a1_IGST + a2_IGST + a1_CGST + a2_CGST + a1_SGST + a2_SGST AS Service_Tax , " ;

                lcsqlstring = lcsqlstring + "clients.category AS CLCategory1, clients.address1 AS CAddress1,  ";

                lcsqlstring = lcsqlstring + "clients.address2 AS CAddress2, clients.address3 AS CAddress3,  ";

                lcsqlstring = lcsqlstring + "clients.city AS CCity, clients.state AS CState, clients.pincode AS CPincode,  ";

                // Subsett is the first seven characters of SETTLEMENT_NUMBER. Subsetname comes
                // from non_client_table, which is joined on party code and subsett.
                lcsqlstring = lcsqlstring + "femfeeprop.firm_number, SUBSTR(femfeeprop.SETTLEMENT_NUMBER, 1,7)  AS Subsett , non_client_table.description as Subsetname,  ";

                // These constants mark the rows of this part as PROCLIENT 'N' and BILLGROUP
                // 'DEBIT'. The second part uses 'Y' and the third uses 'CREDIT', so rows from the
                // three parts can be told apart by these columns.
                lcsqlstring = lcsqlstring + "'N' AS PROCLIENT,'DEBIT' AS BILLGROUP, Client_list.pan_no, ";

                lcsqlstring = lcsqlstring + "femfeeprop.SCHGCODE AS ReasonCode , cp_master.party_name AS Reasonname,";

                lcsqlstring = lcsqlstring + "femfeeprop.PARTY_CODE , 'FILE' AS SCRIP_GROUP ,  ";

                lcsqlstring = lcsqlstring + "debfndb.debit AS DEBIT_VALUE, debfndb.market_value AS MARKET_VALUE , securities.face_value AS Face_Value,  ";

                lcsqlstring = lcsqlstring + "ourtransactionremark.cltransactionremark as OUR_cltransactionremark ";


                // Every join hangs off femfeeprop as a LEFT OUTER JOIN, so a femfeeprop row
                // survives a missing match and the unmatched columns come back null. The date test
                // on movement.MSGDTIME in the WHERE still drops rows without a movement match,
                // because a comparison with null is not true.
                lcsqlstring = lcsqlstring + " FROM infostore.femfeeprop femfeeprop LEFT OUTER JOIN infostore.sauda_date   ";
                
                lcsqlstring = lcsqlstring + "ON femfeeprop.firm_no = sauda_date.firm_no AND femfeeprop.sett_type = sauda_date.sett_type  ";

                lcsqlstring = lcsqlstring + "AND femfeeprop.setting_number = sauda_date.setting_number ";

                // debclearfndb is matched on firm, setting number, settlement type, client and
                // scrip. debclearfndba below is matched without scrip and only with mode_of 'D',
                // so one balance row can attach to every scrip of a client in the same settlement.
                lcsqlstring = lcsqlstring + "LEFT OUTER JOIN infostore.debclearfndb debfndb ON femfeeprop.firm_no = debfndb.firm_no  ";

                lcsqlstring = lcsqlstring + "AND femfeeprop.setting_number = debfndb.setting_number AND femfeeprop.sett_type = debfndb.sett_type  ";

                lcsqlstring = lcsqlstring + "AND femfeeprop.client_code = debfndb.client_code AND femfeeprop.scrip_code = debfndb.scrip_code  ";

                lcsqlstring = lcsqlstring + "LEFT OUTER JOIN infostore.client_list client_list_trans   ";
                
                lcsqlstring = lcsqlstring + "ON client_list_trans.firm_no = femfeeprop.firm_no AND client_list_trans.branch_code =femfeeprop.branch_code  ";

                lcsqlstring = lcsqlstring + "AND client_list_trans.provider = femfeeprop.provider AND client_list_trans.released_number = femfeeprop.released_number  ";

                lcsqlstring = lcsqlstring + "LEFT OUTER JOIN infostore.debclearfndba debfndba  ON femfeeprop.firm_no = debfndba.firm_no  ";

                lcsqlstring = lcsqlstring + "AND femfeeprop.setting_number = debfndba.setting_number AND femfeeprop.sett_type = debfndba.sett_type  ";

                lcsqlstring = lcsqlstring + "AND femfeeprop.client_code = debfndba.client_code AND debfndba.mode_of = 'D'  ";

                lcsqlstring = lcsqlstring + "LEFT OUTER JOIN infostore.taxcore_dp_master Taxcore_DP_Master  ";

                lcsqlstring = lcsqlstring + "ON debfndb.DPBRANCH_CODE = Taxcore_DP_Master.dp_code and debfndb.DPM_DPID = Taxcore_DP_Master.DPM_DPID   ";

                // Client names and PAN come from client_list, limited to released_number '0' and
                // matched through the debclearfndb row, not directly through femfeeprop.
                lcsqlstring = lcsqlstring + "LEFT OUTER JOIN infostore.client_list  client_list ON debfndb.firm_no = client_list.firm_no  ";

                lcsqlstring = lcsqlstring + "AND debfndb.branch_code = client_list.branch_code AND debfndb.client_code = client_list.client_code   ";

                lcsqlstring = lcsqlstring + "AND client_list.released_number = '0'   ";

                lcsqlstring = lcsqlstring + "LEFT OUTER JOIN infostore.taxcore_ncl_sitename_master taxcore_ncl_sitename_master  ON debfndb.firm_no = taxcore_ncl_sitename_master.firm_no   ";

                lcsqlstring = lcsqlstring + "AND debfndb.settsite_code = taxcore_ncl_sitename_master.settsite_code   ";

                // A movement row matches only if it has bill_type 'DEBIT' and a cancel_Flag that
                // is neither 'C' nor 'N'. A movement row with a null cancel_Flag fails these
                // inequality tests and so does not match either.
                lcsqlstring = lcsqlstring + "LEFT OUTER JOIN infostore.movement movement ON debfndb.firm_number = movement.firm_number  ";

                lcsqlstring = lcsqlstring + "AND debfndb.debit_number = movement.bill_number AND debfndb.subsett = movement.subsett    ";

                lcsqlstring = lcsqlstring + "AND debfndb.dpm_dpid = movement.dpm_dpid AND debfndb.scrip_code = movement.scrip_code   ";

                lcsqlstring = lcsqlstring + "AND debfndb.client_code = movement.client_code AND debfndb.branch_code = movement.branch_code   ";

                lcsqlstring = lcsqlstring + "AND debfndb.dpbranch_code = movement.dpbranch_code AND movement.bill_type = 'DEBIT'   ";

                lcsqlstring = lcsqlstring + "AND movement.cancel_Flag <> 'C'  and movement.cancel_Flag <> 'N'  ";
                
                // The clients subquery builds three display address lines per firm and branch from
                // client_list_debit. The first line joins address1 and address2 with ', ' when
                // address2 is present; for example, '12 Main Road' and 'North' become '12 Main
                // Road, North'.
                lcsqlstring = lcsqlstring + "LEFT OUTER JOIN   ";

                lcsqlstring = lcsqlstring + " ( SELECT firm_number, branch_code,   ";

                lcsqlstring = lcsqlstring + "  CASE WHEN client.address2 IS NOT NULL THEN client.address1 || ', ' || client.address2 ELSE client.address1 END AS address1 , ";

                // The second line is address3 and city joined by ', ', or whichever of the two is
                // present, or empty when both are missing.
                lcsqlstring = lcsqlstring + " CASE WHEN client.address3 IS NOT NULL AND client.city IS NOT NULL THEN client.address3 || ', ' || client.city ";

                lcsqlstring = lcsqlstring + " ELSE CASE WHEN client.address3 IS NOT NULL AND client.city IS NULL THEN client.address3 ";

                lcsqlstring = lcsqlstring + " ELSE CASE WHEN client.city is NOT NULL THEN client.city ELSE '' END END END AS address2 , ";

                // The third line is state and pincode separated by a space. Because the inner
                // query turns a missing or short pincode into six spaces, pincode is never null at
                // this point, and a branch with a state but no valid pincode gets the state
                // followed by seven spaces.
                lcsqlstring = lcsqlstring + "CASE WHEN client.state IS NOT NULL AND client.pincode IS NOT NULL THEN client.state || ' ' || client.pincode ";

                lcsqlstring = lcsqlstring + "ELSE CASE WHEN client.state IS NULL AND client.pincode IS NULL THEN '' ";

                lcsqlstring = lcsqlstring + "ELSE CASE WHEN client.state IS NULL THEN client.pincode ELSE client.state END END END AS address3, ";

                lcsqlstring = lcsqlstring + "firm_name, POA_TITLE, POA ";

                // The inner query applies initcap and removes commas from each address line, so
                // the ', ' separators added above are the only commas left. It reads only rows
                // with branch_status other than 'D' and released_number 0.
                lcsqlstring = lcsqlstring + "FROM ( SELECT firm_number, branch_code, case when address1 is not null then replace(initcap(address1),',','')   ";

                lcsqlstring = lcsqlstring + " else '' end AS address1, case when address2  is not null   ";

                lcsqlstring = lcsqlstring + " then replace(initcap(address2),',','') else '' end AS address2,  case when  address3 is not null then ";

                lcsqlstring = lcsqlstring + "  replace(initcap(address3),',','') else ''  end AS address3, initcap(city) as city,  state,  ";

                // A pincode is kept only when it has at least six characters and contains at least
                // one digit anywhere. For example, 'ABCDEF1' is kept, while 'ABC' or a null
                // pincode becomes six spaces.
                lcsqlstring = lcsqlstring + "CASE WHEN LENGTH(pincode) >= 6  and regexp_like(pincode, '[0-9]')  THEN pincode  ";

                lcsqlstring = lcsqlstring + "ELSE '      ' END AS pincode  FROM infostore.client_list_debit WHERE branch_status <> 'D' AND released_number = 0 ";

                lcsqlstring = lcsqlstring + "GROUP BY firm_number, branch_code,   ";

                lcsqlstring = lcsqlstring + "CASE WHEN address1 IS NOT NULL THEN address1 ELSE '' END , ";

                lcsqlstring = lcsqlstring + "CASE WHEN address2 IS NOT NULL THEN address2 ELSE '' END , ";

                lcsqlstring = lcsqlstring + "CASE WHEN address3 IS NOT NULL THEN address3 ELSE '' END , ";

                lcsqlstring = lcsqlstring + "CASE WHEN city IS NOT NULL THEN city ELSE '' END , ";
                
                // The address rows and the branch rows both come from client_list_debit and are
                // inner joined on firm and branch number. A branch therefore appears in clients
                // only when both groupings produce a row for it.
                lcsqlstring = lcsqlstring + "state, CASE WHEN LENGTH(pincode) >= 6 THEN pincode ELSE '      ' END ) client INNER JOIN ( SELECT firm_number, branch_code, ";

                lcsqlstring = lcsqlstring + "firm_name, POA_TITLE, POA ";

                lcsqlstring = lcsqlstring + "FROM infostore.client_list_debit WHERE branch_status <> 'D' AND released_number = 0 ";

                lcsqlstring = lcsqlstring + "GROUP BY firm_number, branch_code, firm_name, POA_TITLE, POA ) branch ON client.firm_number = branch.firm_number  ";

                lcsqlstring = lcsqlstring + "AND client.branch_code = branch.branch_code ) clients ON debfndb.firm_number = clients.firm_number   ";

                lcsqlstring = lcsqlstring + "AND debfndb.branch_code = clients.branch_code  LEFT OUTER JOIN infostore.non_client_table non_client_table     ";

                lcsqlstring = lcsqlstring + "ON non_client_table.party_code = femfeeprop.party_code   and non_client_table.subsett = femfeeprop.subsett     ";

                // This subquery keeps only balances with a negative free value and released_number
                // 0. It is matched on firm, scrip, DPID, client and DP code, and only for
                // debclearfndb rows whose mode_of is 'D' or 'C'. The second part tests this join
                // for a missing match.
                lcsqlstring = lcsqlstring + "LEFT OUTER JOIN(select firm_number, client_code, dp_code, dpm_dpid, scrip_code, held_in, free ";

                lcsqlstring = lcsqlstring + "from lnp_balances where free < 0 and lnp_balances.released_number = 0)lnp_balances ";

                lcsqlstring = lcsqlstring + "ON debfndb.firm_number = lnp_balances.firm_number ";

                lcsqlstring = lcsqlstring + "AND debfndb.scrip_code = lnp_balances.scrip_code ";

                lcsqlstring = lcsqlstring + "AND debfndb.dpm_dpid = lnp_balances.dpm_dpid ";

                lcsqlstring = lcsqlstring + "AND debfndb.client_code = lnp_balances.client_code ";

                lcsqlstring = lcsqlstring + "AND debfndb.DPBRANCH_CODE = lnp_balances.dp_code ";

                lcsqlstring = lcsqlstring + "AND debfndb.mode_of in ('D','C') ";

                // cp_master supplies Reasonname for the femfeeprop SCHGCODE, and scrip_master
                // supplies the face value for the debit scrip.
                lcsqlstring = lcsqlstring + "LEFT OUTER JOIN infostore.cp_master cp_master  on  femfeeprop.SCHGCODE=cp_master.party_code ";

                lcsqlstring = lcsqlstring + "LEFT OUTER JOIN infostore.scrip_master securities  on  securities.scrip_code=debfndb.scrip_code ";

                // The transaction remark is matched on settlement type, party transaction date,
                // party code and firm number. Its cltransactionremark feeds the first part's
                // reason filter through the OUR_cltransactionremark alias.
                lcsqlstring = lcsqlstring + "Left outer join ourtransactionremark ourtransactionremark ";

                lcsqlstring = lcsqlstring + " on femfeeprop.sett_type = ourtransactionremark.sett_type and  ";

                lcsqlstring = lcsqlstring + " femfeeprop.partytransdate = ourtransactionremark.partytransdate and  ";

                lcsqlstring = lcsqlstring + " femfeeprop.party_code = ourtransactionremark.party_code and  ";

                lcsqlstring = lcsqlstring + " femfeeprop.firm_number = ourtransactionremark.firm_number  ";

                lcsqlstring = lcsqlstring + " WHERE ";



                // Both bounds are written as yyyy-MM-dd and compared with the truncated message
                // time, so each end counts as a whole day and the time of day on tdStartdate and
                // tdEnddate is ignored. A range from one day to that same day returns all of that
                // day's rows.
                lcsqlstring = lcsqlstring + " TRUNC( movement.MSGDTIME ) >= TO_DATE('" + tdStartdate.ToString("yyyy-MM-dd") + "','YYYY-MM-DD') and TRUNC( movement.MSGDTIME )<= TO_DATE('" + tdEnddate.ToString("yyyy-MM-dd") + "','YYYY-MM-DD') ";

                // The optional filters go in this order. The sub-branch and sub-holding chains
                // begin with " AND (", so they are attached directly after the
                // preceding conditions.
                lcsqlstring = lcsqlstring + lcsqlfirm + lcbranchCondition + lcclientcodecondition + lcDpCondition + lcdpidCondition + lcsubsql + lcsubholdings + "";

                // The logged-in firm number is placed into the text without quotes and compared
                // with client_list_debit.firm_Number, in addition to any :pFirm filter.
                lcsqlstring = lcsqlstring + " AND client_list_debit.firm_Number = " + loLdcommon.gcFirmnumber + "";

                // The ) closes the inline view opened at FROM (. The conditions after this WHERE
                // therefore apply to the view's aliased columns, such as ReasonCode and
                // OUR_cltransactionremark, and not to base table columns.
                lcsqlstring = lcsqlstring + " AND client_list_debit.BRANCH_STATUS <> 'D' ) WHERE   ";
                // A clause of this shape keeps a row when the column is null or matches LIKE '%',
                // and any non-null text matches LIKE '%'.
                lcsqlstring = lcsqlstring + " ( CLIENT_CODE LIKE '%' or CLIENT_CODE is null or CLIENT_CODE = '') ";
                lcsqlstring = lcsqlstring + " and ( NET_TOTAL LIKE '%' or NET_TOTAL is null or NET_TOTAL = '') ";
                lcsqlstring = lcsqlstring + " and ( UPPER(SCRIP_CODE) LIKE '%' or SCRIP_CODE is null or SCRIP_CODE = '') ";
                lcsqlstring = lcsqlstring + " and ( UPPER(CLIENT_NAME) LIKE '%' or CLIENT_NAME is null or CLIENT_NAME = '') ";
                lcsqlstring = lcsqlstring + " and ( UPPER(DP_NAME) LIKE '%' or DP_NAME is null or DP_NAME = '') ";
                lcsqlstring = lcsqlstring + " and ( UPPER(BILLGROUP) LIKE '%' or BILLGROUP is null or BILLGROUP = '') ";
                lcsqlstring = lcsqlstring + " and ( UPPER(Firm_Number) LIKE '%' or Firm_Number is null or Firm_Number = '') ";

                // With tnCorpreason 0, a row is kept when ReasonCode contains CO in any letter
                // case, or is null, or when the remark contains CO or is null. For example,
                // ReasonCode 'xco1' passes because instr returns 2.
                if (tnCorpreason == 0)
                {
                    lcsqlstring = lcsqlstring + " and ((instr(upper(ReasonCode), 'CO')) > 0 or ReasonCode is null or ReasonCode = '' ";

                    lcsqlstring = lcsqlstring + " or (instr(upper(OUR_cltransactionremark), 'CO')) > 0 or OUR_cltransactionremark is null or OUR_cltransactionremark = '') ";
                }
                else
                {
                    // Any other tnCorpreason keeps only rows where neither value contains CO.
                    // instr on a null column returns null, and null = 0 is not true, so a row with
                    // a null ReasonCode or a null remark is dropped here.
                    lcsqlstring = lcsqlstring + " and ((instr(upper(ReasonCode), 'CO')) = 0 ";

                    lcsqlstring = lcsqlstring + " and (instr(upper(OUR_cltransactionremark), 'CO')) = 0 ) ";
                }

                // These clauses repeat the same shape for further columns and, like those above,
                // keep a row whenever the column is null or matches LIKE '%'.
                lcsqlstring = lcsqlstring + " and ( upper(BILLGROUP) LIKE '%' or BILLGROUP is null or BILLGROUP = '' ) ";
                lcsqlstring = lcsqlstring + " and ( upper(Firm_Number) LIKE '%' or Firm_Number is null or Firm_Number = '' ) ";
                lcsqlstring = lcsqlstring + " and ( upper(ReasonCode) LIKE '%' or ReasonCode is null or ReasonCode = '' ) ";
                lcsqlstring = lcsqlstring + " and ( upper(DP_CODE) LIKE '%' or DP_CODE is null or DP_CODE = '' ) ";
                lcsqlstring = lcsqlstring + " and ( upper(DPM_DPID) LIKE '%' or DPM_DPID is null or DPM_DPID = '' ) ";
                lcsqlstring = lcsqlstring + " and ( upper(PAN_NO) LIKE '%' or PAN_NO is null or PAN_NO = '' ) ";


                // UNION ALL keeps duplicate rows, so the same debit can appear in both of the
                // first two parts.
                lcsqlstring = lcsqlstring + " UNION ALL ";


                // Second part: the same columns, joins and date test as the first part, except
                // that PROCLIENT is 'Y' and the WHERE also requires that no negative free balance
                // row matched.
                lcsqlstring = lcsqlstring + "SELECT Debit_No, 0 as Pay_in_No, Pay_In_date AS Book_End_Time, ";

                lcsqlstring = lcsqlstring + "Firm_Name, POA_Title, POA, ";

                lcsqlstring = lcsqlstring + "ADDRESS1, ADDRESS2, ADDRESS3, ";

                lcsqlstring = lcsqlstring + "CITY, STATE, PINCODE, ";

                lcsqlstring = lcsqlstring + "Client_Name, Holder2, Holder3, ";

                lcsqlstring = lcsqlstring + "held_in, CLIENT_CODE, InTrad_Date, ";

                lcsqlstring = lcsqlstring + "SCRIP_CODE, SCRIP_NAME, ISIN,  ";

                lcsqlstring = lcsqlstring + "rate, Setting_number, Settlement_Number, ";

                lcsqlstring = lcsqlstring + "TRANS_DATE, SETT_TYPE, Sell, ";

                lcsqlstring = lcsqlstring + "Buy, Broker_Charges, Total_Service_Tax, ";

                lcsqlstring = lcsqlstring + "Other_charges, Net_Total, BALANCE ,Action_Date,   ";

                lcsqlstring = lcsqlstring + "DP_Name, DP_Code, DPM_DPID, ";

                lcsqlstring = lcsqlstring + "DP_CLI_Grp, Sale_Purchase_Brokerage_Amt , Tur_Tax ,Service_Tax  , ";
                


                lcsqlstring = lcsqlstring + " clcategory1, caddress1, caddress2, caddress3, ";

                lcsqlstring = lcsqlstring + " clcity, clstate, clpincode ,";

                lcsqlstring = lcsqlstring + "Firm_Number, Subsett, Subsetname, ";

                lcsqlstring = lcsqlstring + "PROCLIENT, BILLGROUP,  ";

                lcsqlstring = lcsqlstring + "pan_no, ReasonCode , Reasonname,";

                lcsqlstring = lcsqlstring + "Party_Code, SCRIP_GROUP, Debit_Value,   ";

                lcsqlstring = lcsqlstring + "Market_Value , Face_Value , OUR_cltransactionremark ";

                lcsqlstring = lcsqlstring + " FROM (SELECT debit_no,0 as pay_in_no, debdate AS Pay_In_date,   ";

                lcsqlstring = lcsqlstring + "  taxcore_firm_master.used firm_name, POA_TITLE,  POA,  ";

                lcsqlstring = lcsqlstring + "ADDRESS1, ADDRESS2,ADDRESS3, CITY, STATE, PINCODE,  ";

                lcsqlstring = lcsqlstring + "client_list.used client_name, client_list.holder2,  client_list.holder3,  ";

                lcsqlstring = lcsqlstring + "femfeeprop.CLIENT_CODE, TRUNC( movement.MSGDTIME ) AS InTrad_Date,   movement.MSGDTIME as held_in ,     ";

                lcsqlstring = lcsqlstring + "femfeeprop.SCRIP_CODE, SCRIP_NAME, ISIN, NSERATE AS RATE,femfeeprop.SETTING_NUMBER, SETTLEMENT_NUMBER,  ";

                lcsqlstring = lcsqlstring + "TRANS_DATE, SETT_TYPE, NSEQTY AS Sell, ";

                lcsqlstring = lcsqlstring + "BSEQTY AS Buy, A1NSEBROKPARTp + A2NSEBROKPARTp + A1NSEBROKPARTT + A2NSEBROKPARTT AS Broker_charges, ";

                lcsqlstring = lcsqlstring + "TOTAL_SERVICE_TAX, OTHER_CHARGES , NSENETTOTAL AS NET_TOTAL , debfndba.DEBET_BALANCE AS Balance ,  ";

                lcsqlstring = lcsqlstring + "debfndb.TIMESTAMP AS Action_Date,  ";

                lcsqlstring = lcsqlstring + "Taxcore_DP_Master.DP AS Dp_Name, Taxcore_DP_Master.DP_CODE, Taxcore_DP_Master.DPM_DPID, ";

                lcsqlstring = lcsqlstring + "client_list_trans.WEU2 AS DP_CLI_Grp, ";

                lcsqlstring = lcsqlstring + "A1NSEBROKPARTT + A2NSEBROKPARTT AS Sale_Purchase_Brokerage_Amt,  ";

                lcsqlstring = lcsqlstring + " a1_turem + a2_turem + a1_dmlines + a2_dmlines + a1nse + a2nse + a1nsel + a2nsel AS Tur_Tax, ";

                lcsqlstring = lcsqlstring + "a1_ctt + a2_ctt + a1_stax + a2_stax + a1_IGST + a2_IGST + a1_CGST + a2_CGST + a1_SGST + a2_SGST AS Service_Tax , ";

                lcsqlstring = lcsqlstring + "clients.category AS CLCategory1, clients.address1 AS CAddress1,  ";

                lcsqlstring = lcsqlstring + "clients.address2 AS CAddress2, clients.address3 AS CAddress3,  ";

                lcsqlstring = lcsqlstring + "clients.city AS CCity, clients.state AS CState, clients.pincode AS CPincode,  ";

                lcsqlstring = lcsqlstring + "femfeeprop.firm_number, SUBSTR(femfeeprop.SETTLEMENT_NUMBER, 1,7)  AS Subsett , non_client_table.description as Subsetname,  ";

                // 'Y' here is the only value in the select list that differs from the first part.
                lcsqlstring = lcsqlstring + "'Y' AS PROCLIENT,'DEBIT' AS BILLGROUP, Client_list.pan_no, ";

                lcsqlstring = lcsqlstring + "femfeeprop.SCHGCODE AS ReasonCode , cp_master.party_name AS Reasonname,";

                lcsqlstring = lcsqlstring + "femfeeprop.PARTY_CODE , 'FILE' AS SCRIP_GROUP ,  ";

                lcsqlstring = lcsqlstring + "debfndb.debit AS DEBIT_VALUE, debfndb.market_value AS MARKET_VALUE , securities.face_value AS Face_Value,  ";

                lcsqlstring = lcsqlstring + "ourtransactionremark.cltransactionremark as OUR_cltransactionremark ";




                lcsqlstring = lcsqlstring + " FROM infostore.femfeeprop femfeeprop LEFT OUTER JOIN infostore.sauda_date   ";

                lcsqlstring = lcsqlstring + "ON femfeeprop.firm_no = sauda_date.firm_no AND femfeeprop.sett_type = sauda_date.sett_type  ";

                lcsqlstring = lcsqlstring + "AND femfeeprop.setting_number = sauda_date.setting_number ";

                lcsqlstring = lcsqlstring + "LEFT OUTER JOIN infostore.debclearfndb debfndb ON femfeeprop.firm_no = debfndb.firm_no  ";

                lcsqlstring = lcsqlstring + "AND femfeeprop.setting_number = debfndb.setting_number AND femfeeprop.sett_type = debfndb.sett_type  ";

                lcsqlstring = lcsqlstring + "AND femfeeprop.client_code = debfndb.client_code AND femfeeprop.scrip_code = debfndb.scrip_code  ";

                lcsqlstring = lcsqlstring + "LEFT OUTER JOIN infostore.client_list client_list_trans   ";

                lcsqlstring = lcsqlstring + "ON client_list_trans.firm_no = femfeeprop.firm_no AND client_list_trans.branch_code = femfeeprop.branch_code  ";

                lcsqlstring = lcsqlstring + "AND client_list_trans.provider = femfeeprop.provider AND client_list_trans.released_number = femfeeprop.released_number  ";

                lcsqlstring = lcsqlstring + "LEFT OUTER JOIN infostore.debclearfndba debfndba  ON femfeeprop.firm_no = debfndba.firm_no  ";

                lcsqlstring = lcsqlstring + "AND femfeeprop.setting_number = debfndba.setting_number AND femfeeprop.sett_type = debfndba.sett_type  ";

                lcsqlstring = lcsqlstring + "AND femfeeprop.client_code = debfndba.client_code AND debfndba.mode_of = 'D'  ";

                lcsqlstring = lcsqlstring + "LEFT OUTER JOIN infostore.taxcore_dp_master Taxcore_DP_Master  ";

                lcsqlstring = lcsqlstring + "ON debfndb.DPBRANCH_CODE = Taxcore_DP_Master.dp_code and debfndb.DPM_DPID = Taxcore_DP_Master.DPM_DPID   ";

                lcsqlstring = lcsqlstring + "LEFT OUTER JOIN infostore.client_list  client_list ON debfndb.firm_no = client_list.firm_no  ";

                lcsqlstring = lcsqlstring + "AND debfndb.branch_code = client_list.branch_code AND debfndb.client_code = client_list.client_code   ";

                lcsqlstring = lcsqlstring + "AND client_list.released_number = '0'   ";

                lcsqlstring = lcsqlstring + "LEFT OUTER JOIN infostore.taxcore_ncl_sitename_master taxcore_ncl_sitename_master  ON debfndb.firm_no = taxcore_ncl_sitename_master.firm_no   ";

                lcsqlstring = lcsqlstring + "AND debfndb.settsite_code = taxcore_ncl_sitename_master.settsite_code   ";

                lcsqlstring = lcsqlstring + "LEFT OUTER JOIN infostore.movement movement ON debfndb.firm_number = movement.firm_number  ";

                lcsqlstring = lcsqlstring + "AND debfndb.debit_number = movement.bill_number AND debfndb.subsett = movement.subsett    ";

                lcsqlstring = lcsqlstring + "AND debfndb.dpm_dpid = movement.dpm_dpid AND debfndb.scrip_code = movement.scrip_code   ";

                lcsqlstring = lcsqlstring + "AND debfndb.client_code = movement.client_code AND debfndb.branch_code = movement.branch_code   ";

                lcsqlstring = lcsqlstring + "AND debfndb.dpbranch_code = movement.dpbranch_code AND movement.bill_type = 'DEBIT'   ";

                lcsqlstring = lcsqlstring + "AND movement.cancel_Flag <> 'C'  and movement.cancel_Flag <> 'N'   ";

                lcsqlstring = lcsqlstring + "LEFT OUTER JOIN   ";

                lcsqlstring = lcsqlstring + " ( SELECT firm_number, branch_code,   ";

                lcsqlstring = lcsqlstring + "  CASE WHEN client.address2 IS NOT NULL THEN client.address1 || ', ' || client.address2 ELSE client.address1 END AS address1 , ";

                lcsqlstring = lcsqlstring + " CASE WHEN client.address3 IS NOT NULL AND client.city IS NOT NULL THEN client.address3 || ', ' || client.city ";

                lcsqlstring = lcsqlstring + " ELSE CASE WHEN client.address3 IS NOT NULL AND client.city IS NULL THEN client.address3 ";

                lcsqlstring = lcsqlstring + " ELSE CASE WHEN client.city is NOT NULL THEN client.city ELSE '' END END END AS address2 , ";

                lcsqlstring = lcsqlstring + "CASE WHEN client.state IS NOT NULL AND client.pincode IS NOT NULL THEN client.state || ' ' || client.pincode ";

                lcsqlstring = lcsqlstring + "ELSE CASE WHEN client.state IS NULL AND client.pincode IS NULL THEN '' ";

                lcsqlstring = lcsqlstring + "ELSE CASE WHEN client.state IS NULL THEN client.pincode ELSE client.state END END END AS address3, ";

                lcsqlstring = lcsqlstring + "firm_name, POA_TITLE, POA ";

                lcsqlstring = lcsqlstring + "FROM ( SELECT firm_number, branch_code, case when address1 is not null then replace(initcap(address1),',','')   ";

                lcsqlstring = lcsqlstring + " else '' end AS address1, case when address2  is not null   ";

                lcsqlstring = lcsqlstring + " then replace(initcap(address2),',','') else '' end AS address2,  case when  address3 is not null then ";

                lcsqlstring = lcsqlstring + "  replace(initcap(address3),',','') else ''  end AS address3, initcap(city) as city,  state,  ";

                lcsqlstring = lcsqlstring + "CASE WHEN LENGTH(pincode) >= 6  and regexp_like(pincode, '[0-9]')  THEN pincode  ";

                lcsqlstring = lcsqlstring + "ELSE '      ' END AS pincode  FROM infostore.client_list_debit WHERE branch_status <> 'D' AND released_number = 0 ";

                lcsqlstring = lcsqlstring + "GROUP BY firm_number, branch_code,   ";

                lcsqlstring = lcsqlstring + "CASE WHEN address1 IS NOT NULL THEN address1 ELSE '' END , ";

                lcsqlstring = lcsqlstring + "CASE WHEN address2 IS NOT NULL THEN address2 ELSE '' END , ";

                lcsqlstring = lcsqlstring + "CASE WHEN address3 IS NOT NULL THEN address3 ELSE '' END , ";

                lcsqlstring = lcsqlstring + "CASE WHEN city IS NOT NULL THEN city ELSE '' END , ";

                lcsqlstring = lcsqlstring + "state, CASE WHEN LENGTH(pincode) >= 6 THEN pincode ELSE '      ' END ) client INNER JOIN ( SELECT firm_number, branch_code, ";

                lcsqlstring = lcsqlstring + "firm_name, POA_TITLE, POA ";

                lcsqlstring = lcsqlstring + "FROM infostore.client_list_debit WHERE branch_status <> 'D' AND released_number = 0 ";

                lcsqlstring = lcsqlstring + "GROUP BY firm_number, branch_code, firm_name, POA_TITLE, POA ) branch ON client.firm_number = branch.firm_number  ";

                lcsqlstring = lcsqlstring + "AND client.branch_code = branch.branch_code ) clients ON debfndb.firm_number = clients.firm_number   ";

                lcsqlstring = lcsqlstring + "AND debfndb.branch_code = clients.branch_code  LEFT OUTER JOIN infostore.non_client_table non_client_table     ";

                lcsqlstring = lcsqlstring + "ON non_client_table.party_code = femfeeprop.party_code   and non_client_table.subsett = femfeeprop.subsett     ";

                lcsqlstring = lcsqlstring + "LEFT OUTER JOIN(select firm_number, client_code, dp_code, dpm_dpid, scrip_code, held_in, free ";

                lcsqlstring = lcsqlstring + "from lnp_balances where free < 0 and lnp_balances.released_number = 0)lnp_balances ";

                lcsqlstring = lcsqlstring + "ON debfndb.firm_number = lnp_balances.firm_number ";

                lcsqlstring = lcsqlstring + "AND debfndb.scrip_code = lnp_balances.scrip_code ";

                lcsqlstring = lcsqlstring + "AND debfndb.dpm_dpid = lnp_balances.dpm_dpid ";

                lcsqlstring = lcsqlstring + "AND debfndb.client_code = lnp_balances.client_code ";

                lcsqlstring = lcsqlstring + "AND debfndb.DPBRANCH_CODE = lnp_balances.dp_code ";

                lcsqlstring = lcsqlstring + "AND debfndb.mode_of in ('D','C') ";

                lcsqlstring = lcsqlstring + "LEFT OUTER JOIN infostore.cp_master cp_master  on  femfeeprop.SCHGCODE=cp_master.party_code ";

                lcsqlstring = lcsqlstring + "LEFT OUTER JOIN infostore.scrip_master securities  on  securities.scrip_code=debfndb.scrip_code ";

                // Here the remark table is qualified with the infostore schema, while the first
                // and third parts name it without a schema.
                lcsqlstring = lcsqlstring + "Left outer join infostore.ourtransactionremark ourtransactionremark ";

                lcsqlstring = lcsqlstring + " on femfeeprop.sett_type = ourtransactionremark.sett_type and  ";

                lcsqlstring = lcsqlstring + " femfeeprop.partytransdate = ourtransactionremark.partytransdate and  ";

                lcsqlstring = lcsqlstring + " femfeeprop.party_code = ourtransactionremark.party_code and  ";

                lcsqlstring = lcsqlstring + " femfeeprop.firm_number = ourtransactionremark.firm_number  ";

                lcsqlstring = lcsqlstring + " WHERE ";



                lcsqlstring = lcsqlstring + " TRUNC( movement.MSGDTIME ) >= TO_DATE('" + tdStartdate.ToString("yyyy-MM-dd") + "','YYYY-MM-DD') and TRUNC( movement.MSGDTIME )<= TO_DATE('" + tdEnddate.ToString("yyyy-MM-dd") + "','YYYY-MM-DD') ";

                // The subquery keeps only rows with free < 0, so a matched lnp_balances row always
                // has a non-null free. lnp_balances.free IS NULL therefore keeps only rows where
                // the left join found no such balance. A first-part row that also meets this test
                // and the second part's reason filter comes back twice, once with PROCLIENT 'N'
                // and once with 'Y'.
                lcsqlstring = lcsqlstring + " AND lnp_balances.free IS NULL " + lcsqlfirm + lcbranchCondition + lcclientcodecondition + lcDpCondition + lcdpidCondition + lcsubsql + lcsubholdings + "";

                lcsqlstring = lcsqlstring + " AND client_list_debit.firm_Number = " + loLdcommon.gcFirmnumber + "";

                lcsqlstring = lcsqlstring + " AND client_list_debit.BRANCH_STATUS <> 'D' )  WHERE    ";

                lcsqlstring = lcsqlstring + " ( CLIENT_CODE LIKE '%' or CLIENT_CODE is null or CLIENT_CODE = '') ";
                lcsqlstring = lcsqlstring + " and ( NET_TOTAL LIKE '%' or NET_TOTAL is null or NET_TOTAL = '') ";
                lcsqlstring = lcsqlstring + " and ( UPPER(SCRIP_CODE) LIKE '%' or SCRIP_CODE is null or SCRIP_CODE = '') ";
                lcsqlstring = lcsqlstring + " and ( UPPER(CLIENT_NAME) LIKE '%' or CLIENT_NAME is null or CLIENT_NAME = '') ";
                lcsqlstring = lcsqlstring + " and ( UPPER(DP_NAME) LIKE '%' or DP_NAME is null or DP_NAME = '') ";
                lcsqlstring = lcsqlstring + " and ( UPPER(BILLGROUP) LIKE '%' or BILLGROUP is null or BILLGROUP = '') ";
                lcsqlstring = lcsqlstring + " and ( UPPER(Firm_Number) LIKE '%' or Firm_Number is null or Firm_Number = '') ";

                // Unlike the first part, this reason filter checks only ReasonCode and not the
                // transaction remark. With tnCorpreason not 0, a null ReasonCode is dropped for
                // the same instr reason as above.
                if (tnCorpreason == 0)
                {
                    lcsqlstring = lcsqlstring + " and ((instr(upper(ReasonCode), 'CO')) > 0 or ReasonCode is null or ReasonCode = '') ";
                }
                else
                {
                    lcsqlstring = lcsqlstring + " and ((instr(upper(ReasonCode), 'CO')) = 0) ";
                }

                lcsqlstring = lcsqlstring + " and ( upper(BILLGROUP) LIKE '%' or BILLGROUP is null or BILLGROUP = '' ) ";
                lcsqlstring = lcsqlstring + " and ( upper(Firm_Number) LIKE '%' or Firm_Number is null or Firm_Number = '' ) ";
                lcsqlstring = lcsqlstring + " and ( upper(ReasonCode) LIKE '%' or ReasonCode is null or ReasonCode = '' ) ";
                lcsqlstring = lcsqlstring + " and ( upper(DP_CODE) LIKE '%' or DP_CODE is null or DP_CODE = '' ) ";
                lcsqlstring = lcsqlstring + " and ( upper(DPM_DPID) LIKE '%' or DPM_DPID is null or DPM_DPID = '' ) ";
                lcsqlstring = lcsqlstring + " and ( upper(PAN_NO) LIKE '%' or PAN_NO is null or PAN_NO = '' ) ";
                lcsqlstring = lcsqlstring + " UNION ALL ";


                // Third part: credit rows taken through debclearfnd and dated by
                // femfeeprop.TIMESTAMP instead of a movement record. Pay_in_No comes from
                // obligationno, Subsetname is a single space, BILLGROUP is 'CREDIT', and no reason
                // filter is applied.
                lcsqlstring = lcsqlstring + "SELECT Debit_No, Pay_in_No, Book_End_Time, ";

                lcsqlstring = lcsqlstring + "Firm_Name, POA_Title, POA, ";

                lcsqlstring = lcsqlstring + "ADDRESS1, ADDRESS2, ADDRESS3, ";

                lcsqlstring = lcsqlstring + "CITY, STATE, PINCODE, ";

                lcsqlstring = lcsqlstring + "Client_Name, Holder2, Holder3, ";

                lcsqlstring = lcsqlstring + "held_in, CLIENT_CODE, InTrad_Date, ";

                lcsqlstring = lcsqlstring + "SCRIP_CODE, SCRIP_NAME, ISIN,  ";

                lcsqlstring = lcsqlstring + "rate, Setting_number, Settlement_Number, ";

                lcsqlstring = lcsqlstring + "TRANS_DATE, SETT_TYPE, Sell, ";

                lcsqlstring = lcsqlstring + "Buy, Broker_Charges, Total_Service_Tax, ";

                lcsqlstring = lcsqlstring + "Other_charges, Net_Total, BALANCE ,Action_Date,  ";


                lcsqlstring = lcsqlstring + "DP_Name, DP_Code, DPM_DPID, ";

                lcsqlstring = lcsqlstring + "DP_CLI_Grp, Sale_Purchase_Brokerage_Amt , Tur_Tax ,Service_Tax  , ";
               

                lcsqlstring = lcsqlstring + " clcategory1, caddress1, caddress2, caddress3, ";

                lcsqlstring = lcsqlstring + " clcity, clstate, clpincode ,";

                lcsqlstring = lcsqlstring + "Firm_Number, Subsett, Subsetname, ";

                lcsqlstring = lcsqlstring + "PROCLIENT, BILLGROUP,  ";

                lcsqlstring = lcsqlstring + "pan_no, ReasonCode , Reasonname,";

                lcsqlstring = lcsqlstring + "Party_Code, SCRIP_GROUP, Debit_Value,  ";

                lcsqlstring = lcsqlstring + "Market_Value , Face_Value , OUR_cltransactionremark ";

                lcsqlstring = lcsqlstring + " FROM (SELECT debit_no,obligationno  as pay_in_no, debdate AS Pay_In_date,   ";

                lcsqlstring = lcsqlstring + "  taxcore_firm_master.used firm_name, POA_TITLE,  POA,  ";

                lcsqlstring = lcsqlstring + "ADDRESS1, ADDRESS2,ADDRESS3, CITY, STATE, PINCODE,  ";

                lcsqlstring = lcsqlstring + "client_list.used client_name, client_list.holder2,  client_list.holder3,  ";

                // InTrad_Date, held_in and Action_Date are all derived from femfeeprop.TIMESTAMP
                // in this part, so these rows sort by their femfeeprop time.
                lcsqlstring = lcsqlstring + "femfeeprop.CLIENT_CODE, TRUNC( femfeeprop.TIMESTAMP ) AS InTrad_Date,  femfeeprop.TIMESTAMP as held_in  ,    ";

                lcsqlstring = lcsqlstring + "femfeeprop.SCRIP_CODE, SCRIP_NAME, ISIN, NSERATE AS RATE,femfeeprop.SETTING_NUMBER, SETTLEMENT_NUMBER,  ";

                // Sell and Buy are made non-negative here: an NSEQTY of -25 comes out as 25, and
                // positive values pass through unchanged. The first two parts keep the raw sign.
                lcsqlstring = lcsqlstring + "TRANS_DATE, SETT_TYPE, CASE WHEN NSEQTY < 0 THEN -NSEQTY ELSE NSEQTY END AS Sell, ";

                lcsqlstring = lcsqlstring + "CASE WHEN BSEQTY < 0 THEN -BSEQTY ELSE BSEQTY END AS Buy, A1NSEBROKPARTp + A2NSEBROKPARTp + A1NSEBROKPARTT + A2NSEBROKPARTT AS Broker_charges, ";

                // Balance is taken from debclearfnd.balance here, not from the debclearfndba
                // balance used by the debit parts.
                lcsqlstring = lcsqlstring + "TOTAL_SERVICE_TAX, OTHER_CHARGES , NSENETTOTAL AS NET_TOTAL , debclearfnd.balance  AS Balance , femfeeprop.TIMESTAMP AS Action_Date,  ";

                lcsqlstring = lcsqlstring + "taxcore_dp_master.DP AS Dp_Name, taxcore_dp_master.DP_CODE, taxcore_dp_master.DPM_DPID, ";

                lcsqlstring = lcsqlstring + "client_list_trans.WEU2 AS DP_CLI_Grp, ";

                lcsqlstring = lcsqlstring + "A1NSEBROKPARTT + A2NSEBROKPARTT AS Sale_Purchase_Brokerage_Amt,  ";

                lcsqlstring = lcsqlstring + " a1_turem + a2_turem + a1_dmlines + a2_dmlines + a1nse + a2nse + a1nsel + a2nsel AS Tur_Tax, ";

                lcsqlstring = lcsqlstring + "a1_ctt + a2_ctt + a1_stax + a2_stax + a1_IGST + a2_IGST + a1_CGST + a2_CGST + a1_SGST + a2_SGST AS Service_Tax , ";

                lcsqlstring = lcsqlstring + "clients.category AS CLCategory1, clients.address1 AS CAddress1,  ";

                lcsqlstring = lcsqlstring + "clients.address2 AS CAddress2, clients.address3 AS CAddress3,  ";

                lcsqlstring = lcsqlstring + "clients.city AS CCity, clients.state AS CState, clients.pincode AS CPincode,  ";

                lcsqlstring = lcsqlstring + "femfeeprop.firm_number, SUBSTR(femfeeprop.SETTLEMENT_NUMBER, 1,7)  AS Subsett , ' ' as Subsetname,  ";

                lcsqlstring = lcsqlstring + "'N' AS PROCLIENT, 'CREDIT' AS BILLGROUP, Client_list.pan_no, ";

                lcsqlstring = lcsqlstring + "femfeeprop.SCHGCODE AS ReasonCode , cp_master.party_name AS Reasonname,";

                lcsqlstring = lcsqlstring + "femfeeprop.PARTY_CODE , 'FILE' AS SCRIP_GROUP ,  ";

                lcsqlstring = lcsqlstring + "debclearfnd.debit AS DEBIT_VALUE, debclearfnd.market_value AS MARKET_VALUE , securities.face_value AS Face_Value,  ";

                lcsqlstring = lcsqlstring + "ourtransactionremark.cltransactionremark as OUR_cltransactionremark ";

                lcsqlstring = lcsqlstring + " FROM infostore.femfeeprop femfeeprop LEFT OUTER JOIN infostore.sauda_date   ";
                
                lcsqlstring = lcsqlstring + "ON femfeeprop.firm_no = sauda_date.firm_no AND femfeeprop.sett_type = sauda_date.sett_type  ";

                lcsqlstring = lcsqlstring + "AND femfeeprop.setting_number = sauda_date.setting_number  ";

                // debclearfnd is matched on the same keys as debclearfndb in the debit parts, plus
                // CHARGE_TYPE and transreason_code, so only the charge and reason matching the
                // femfeeprop row attach.
                lcsqlstring = lcsqlstring + "LEFT OUTER JOIN infostore.debclearfnd debclearfnd ";
                
                lcsqlstring = lcsqlstring + "ON femfeeprop.firm_no = debclearfnd.firm_no  ";

                lcsqlstring = lcsqlstring + "AND femfeeprop.setting_number = debclearfnd.setting_number AND femfeeprop.sett_type = debclearfnd.sett_type  ";

                lcsqlstring = lcsqlstring + "AND femfeeprop.client_code = debclearfnd.client_code AND femfeeprop.scrip_code = debclearfnd.scrip_code  ";

                lcsqlstring = lcsqlstring + "AND femfeeprop.CHARGE_TYPE = debclearfnd.CHARGE_TYPE ";

                lcsqlstring = lcsqlstring + "AND femfeeprop.transreason_code = debclearfnd.transreason_code ";

                lcsqlstring = lcsqlstring + "LEFT OUTER JOIN infostore.taxcore_dp_master taxcore_dp_master  ";

                lcsqlstring = lcsqlstring + "ON debclearfnd.DPBRANCH_CODE = taxcore_dp_master.dp_code and debclearfnd.DPM_DPID = taxcore_dp_master.DPM_DPID   ";

                lcsqlstring = lcsqlstring + "LEFT OUTER JOIN infostore.client_list  client_list ON debclearfnd.firm_no = client_list.firm_no  ";

                lcsqlstring = lcsqlstring + "AND debclearfnd.branch_code = client_list.branch_code AND debclearfnd.client_code = client_list.client_code   ";

                lcsqlstring = lcsqlstring + "AND client_list.released_number = '0'   ";

                lcsqlstring = lcsqlstring + "LEFT OUTER JOIN infostore.taxcore_ncl_sitename_master taxcore_ncl_sitename_master  ON debclearfnd.firm_no = taxcore_ncl_sitename_master.firm_no   ";

                lcsqlstring = lcsqlstring + "AND debclearfnd.settsite_code = taxcore_ncl_sitename_master.settsite_code   ";

                lcsqlstring = lcsqlstring + "LEFT OUTER JOIN infostore.client_list client_list_trans   ";

                lcsqlstring = lcsqlstring + "ON client_list_trans.firm_no = femfeeprop.firm_no AND client_list_trans.branch_code = femfeeprop.branch_code  ";

                lcsqlstring = lcsqlstring + "AND client_list_trans.provider = femfeeprop.provider AND client_list_trans.released_number = femfeeprop.released_number  ";

                lcsqlstring = lcsqlstring + "LEFT OUTER JOIN   ";

                lcsqlstring = lcsqlstring + " ( SELECT firm_number, branch_code,   ";

                lcsqlstring = lcsqlstring + "  CASE WHEN client.address2 IS NOT NULL THEN client.address1 || ', ' || client.address2 ELSE client.address1 END AS address1 , ";

                lcsqlstring = lcsqlstring + " CASE WHEN client.address3 IS NOT NULL AND client.city IS NOT NULL THEN client.address3 || ', ' || client.city ";

                lcsqlstring = lcsqlstring + " ELSE CASE WHEN client.address3 IS NOT NULL AND client.city IS NULL THEN client.address3 ";

                lcsqlstring = lcsqlstring + " ELSE CASE WHEN client.city is NOT NULL THEN client.city ELSE '' END END END AS address2 , ";

                lcsqlstring = lcsqlstring + "CASE WHEN client.state IS NOT NULL AND client.pincode IS NOT NULL THEN client.state || ' ' || client.pincode ";

                lcsqlstring = lcsqlstring + "ELSE CASE WHEN client.state IS NULL AND client.pincode IS NULL THEN '' ";

                lcsqlstring = lcsqlstring + "ELSE CASE WHEN client.state IS NULL THEN client.pincode ELSE client.state END END END AS address3, ";

                lcsqlstring = lcsqlstring + "firm_name, POA_TITLE, POA ";

                lcsqlstring = lcsqlstring + "FROM ( SELECT firm_number, branch_code, case when address1 is not null then replace(initcap(address1),',','')   ";

                lcsqlstring = lcsqlstring + " else '' end AS address1, case when address2  is not null   ";

                lcsqlstring = lcsqlstring + " then replace(initcap(address2),',','') else '' end AS address2,  case when  address3 is not null then ";

                lcsqlstring = lcsqlstring + "  replace(initcap(address3),',','') else ''  end AS address3, initcap(city) as city,  state,  ";

                lcsqlstring = lcsqlstring + "CASE WHEN LENGTH(pincode) >= 6  and regexp_like(pincode, '[0-9]')  THEN pincode  ";

                lcsqlstring = lcsqlstring + "ELSE '      ' END AS pincode  FROM infostore.client_list_debit WHERE branch_status <> 'D' AND released_number = 0 ";

                lcsqlstring = lcsqlstring + "GROUP BY firm_number, branch_code,   ";

                lcsqlstring = lcsqlstring + "CASE WHEN address1 IS NOT NULL THEN address1 ELSE '' END , ";

                lcsqlstring = lcsqlstring + "CASE WHEN address2 IS NOT NULL THEN address2 ELSE '' END , ";

                lcsqlstring = lcsqlstring + "CASE WHEN address3 IS NOT NULL THEN address3 ELSE '' END , ";

                lcsqlstring = lcsqlstring + "CASE WHEN city IS NOT NULL THEN city ELSE '' END , ";

                lcsqlstring = lcsqlstring + "state, CASE WHEN LENGTH(pincode) >= 6 THEN pincode ELSE '      ' END ) client INNER JOIN ( SELECT firm_number, branch_code, ";

                lcsqlstring = lcsqlstring + "firm_name, POA_TITLE, POA ";

                lcsqlstring = lcsqlstring + "FROM infostore.client_list_debit WHERE branch_status <> 'D' AND released_number = 0 ";

                lcsqlstring = lcsqlstring + "GROUP BY firm_number, branch_code, firm_name, POA_TITLE, POA ) branch ON client.firm_number = branch.firm_number  ";

                lcsqlstring = lcsqlstring + "AND client.branch_code = branch.branch_code ) clients ON debclearfnd.firm_number = clients.firm_number   ";

                lcsqlstring = lcsqlstring + "AND debclearfnd.branch_code = clients.branch_code  LEFT OUTER JOIN infostore.non_client_table non_client_table     ";

                lcsqlstring = lcsqlstring + "ON non_client_table.party_code = femfeeprop.party_code   and non_client_table.subsett = femfeeprop.subsett     ";

                // The same negative-balance subquery is joined here without the mode_of condition
                // used in the debit parts. No test on its result follows in this part.
                lcsqlstring = lcsqlstring + "LEFT OUTER JOIN(select firm_number, client_code, dp_code, dpm_dpid, scrip_code, held_in, free ";

                lcsqlstring = lcsqlstring + "from lnp_balances where free < 0 and lnp_balances.released_number = 0)lnp_balances ";
                
                lcsqlstring = lcsqlstring + "ON debclearfnd.firm_number = lnp_balances.firm_number ";

                lcsqlstring = lcsqlstring + "AND debclearfnd.scrip_code = lnp_balances.scrip_code ";

                lcsqlstring = lcsqlstring + "AND debclearfnd.dpm_dpid = lnp_balances.dpm_dpid ";

                lcsqlstring = lcsqlstring + "AND debclearfnd.client_code = lnp_balances.client_code ";

                lcsqlstring = lcsqlstring + "AND debclearfnd.DPBRANCH_CODE = lnp_balances.dp_code ";

                lcsqlstring = lcsqlstring + "LEFT OUTER JOIN infostore.cp_master cp_master  on  femfeeprop.SCHGCODE=cp_master.party_code ";

                lcsqlstring = lcsqlstring + "LEFT OUTER JOIN infostore.scrip_master securities  on  securities.scrip_code=debclearfnd.scrip_code ";

                lcsqlstring = lcsqlstring + "Left outer join ourtransactionremark ourtransactionremark ";

                lcsqlstring = lcsqlstring + " on femfeeprop.sett_type = ourtransactionremark.sett_type and  ";

                lcsqlstring = lcsqlstring + " femfeeprop.partytransdate = ourtransactionremark.partytransdate and  ";

                lcsqlstring = lcsqlstring + " femfeeprop.party_code = ourtransactionremark.party_code and  ";

                lcsqlstring = lcsqlstring + " femfeeprop.firm_number = ourtransactionremark.firm_number  ";

                lcsqlstring = lcsqlstring + " WHERE ";



                // Same inclusive whole-day range as the other parts, applied to
                // femfeeprop.TIMESTAMP.
                lcsqlstring = lcsqlstring + " TRUNC( femfeeprop.TIMESTAMP ) >= TO_DATE('" + tdStartdate.ToString("yyyy-MM-dd") + "','YYYY-MM-DD') and TRUNC( femfeeprop.TIMESTAMP )<= TO_DATE('" + tdEnddate.ToString("yyyy-MM-dd") + "','YYYY-MM-DD') ";

                // The test TRANSREASON_CODE <> 'DEL' also removes rows where debclearfnd had no
                // match or the code is null, because an inequality with null is not true.
                lcsqlstring = lcsqlstring + " AND debclearfnd.TRANSREASON_CODE <> 'DEL' " + lcsqlfirm + lcbranchCondition + lcclientcodecondition + lcDpCondition + lcdpidCondition + lcsubsql + lcsubholdings + "";

                // This part places the firm number in quotes and compares it with
                // client_list.firm_Number and client_list.BRANCH_STATUS. The debit parts use
                // client_list_debit without quotes.
                lcsqlstring = lcsqlstring + " AND client_list.firm_Number = '" + loLdcommon.gcFirmnumber + "' ";

                lcsqlstring = lcsqlstring + " AND CLIENT_LIST.BRANCH_STATUS <> 'D' ) WHERE  ";


                lcsqlstring = lcsqlstring + " ( CLIENT_CODE LIKE '%' or CLIENT_CODE is null or CLIENT_CODE = '') ";
                lcsqlstring = lcsqlstring + " and ( NET_TOTAL LIKE '%' or NET_TOTAL is null or NET_TOTAL = '') ";
                lcsqlstring = lcsqlstring + " and ( UPPER(SCRIP_CODE) LIKE '%' or SCRIP_CODE is null or SCRIP_CODE = '') ";
                lcsqlstring = lcsqlstring + " and ( UPPER(CLIENT_NAME) LIKE '%' or CLIENT_NAME is null or CLIENT_NAME = '') ";
                lcsqlstring = lcsqlstring + " and ( UPPER(DP_NAME) LIKE '%' or DP_NAME is null or DP_NAME = '') ";
                lcsqlstring = lcsqlstring + " and ( UPPER(BILLGROUP) LIKE '%' or BILLGROUP is null or BILLGROUP = '') ";
                lcsqlstring = lcsqlstring + " and ( UPPER(Firm_Number) LIKE '%' or Firm_Number is null or Firm_Number = '') ";

                lcsqlstring = lcsqlstring + " and ( upper(BILLGROUP) LIKE '%' or BILLGROUP is null or BILLGROUP = '' ) ";
                lcsqlstring = lcsqlstring + " and ( upper(Firm_Number) LIKE '%' or Firm_Number is null or Firm_Number = '' ) ";
                lcsqlstring = lcsqlstring + " and ( upper(ReasonCode) LIKE '%' or ReasonCode is null or ReasonCode = '' ) ";
                lcsqlstring = lcsqlstring + " and ( upper(DP_CODE) LIKE '%' or DP_CODE is null or DP_CODE = '' ) ";
                lcsqlstring = lcsqlstring + " and ( upper(DPM_DPID) LIKE '%' or DPM_DPID is null or DPM_DPID = '' ) ";
                lcsqlstring = lcsqlstring + " and ( upper(PAN_NO) LIKE '%' or PAN_NO is null or PAN_NO = '' ) ";


                // The ORDER BY applies to the combined result of all three parts and uses the
                // output column names. DP code, DPID, client and scrip sort ascending by default,
                // and InTrad_Date is ascending.
                lcsqlstring = lcsqlstring+" ORDER BY DP_Code,  DPM_DPID , Client_Code , SCRIP_CODE , InTrad_Date asc";


                // The command runs on the shared connection already checked as open.
                OracleCommand loCommand = new OracleCommand(lcsqlstring, loLdcommon.gcConn);
                // Each placeholder, such as :pFirm, occurs once in each of the three parts.
                // Binding by name lets one parameter serve every occurrence, whereas ODP.NET's
                // default positional binding would expect a separate value for each.
                loCommand.BindByName = true;
                // Each parameter is added under the same test that put its placeholder into the
                // text, so every placeholder in the statement gets a value.
                if (lcsqlfirm != string.Empty)
                { loCommand.Parameters.Add("pFirm", OracleDbType.Varchar2).Value = tcFirmfilter; }
                if (lcbranchCondition != string.Empty)
                { loCommand.Parameters.Add("pBranch", OracleDbType.Varchar2).Value = tcBranchfilter; }
                // Client and scrip share one fragment, so these two tests repeat the input checks
                // rather than testing the fragment for emptiness.
                if (tnEntireclient == 0 && !string.IsNullOrEmpty(tcClientcode))
                { loCommand.Parameters.Add("pClient", OracleDbType.Varchar2).Value = tcClientcode; }
                if (tnEntirescrip == 0 && !string.IsNullOrEmpty(tcScripcode))
                { loCommand.Parameters.Add("pScrip", OracleDbType.Varchar2).Value = tcScripcode; }
                if (lcDpCondition != string.Empty)
                { loCommand.Parameters.Add("pDpcode", OracleDbType.Varchar2).Value = tcDpcode; }
                if (lcdpidCondition != string.Empty)
                { loCommand.Parameters.Add("pDpid", OracleDbType.Varchar2).Value = tcDpid; }

                // The adapter is stored on the shared object and replaced on each call, so it
                // always refers to the latest command.
                loLdcommon.moDataadapter = new OracleDataAdapter(loCommand);

                // Fill runs the statement on the connection that is already open. Any database
                // error from Oracle, for example a bad column name or bad syntax, lands in the
                // catch below.
                loLdcommon.moDataadapter.Fill(toDtable);

                toDtable.TableName = "Registerstock";

                // gcErrormessage is set on success too, carrying the row count, so callers that
                // read it cannot treat a non-empty message alone as failure.
                loLdcommon.gcErrormessage = "Records Returned = " + toDtable.Rows.Count.ToString();

                if ((loLdcommon.gcConn.State == ConnectionState.Open))
                { loLdcommon.gcConn.Close(); }

                // The caller receives a new DataTable copied through the default view of the
                // filled table, not the filled table itself. No sort or row filter is set on that
                // view here.
                return toDtable.DefaultView.ToTable();

            }
            catch (Exception lexception)
            {
                string Callingmodule = string.Empty;

                // If the stack trace contains "am " after its first character, Callingmodule
                // becomes the rest of the trace starting six characters past that first
                // occurrence. For example, "am " at index 10 gives a substring from index 16.
                // Otherwise Callingmodule stays empty.
                if (Regex.IsMatch(lexception.StackTrace, "am "))
                {
                    if ((Regex.Match(lexception.StackTrace, "am ").Index > 0))
                    {
                        Callingmodule = Convert.ToString(lexception.StackTrace.Substring((lexception.StackTrace.IndexOf("am ", 0) + 6)));
                    }
                }
                // The part labelled Stack Trace Message holds this method's name from reflection,
                // and the text captured from the stack trace follows the Method Name label.
                loLdcommon.gcErrormessage = "Method Level Exception : " + lexception.Message + Environment.NewLine + "Stack Trace Message :" + System.Reflection.MethodBase.GetCurrentMethod().Name + " : Method Name : " + Callingmodule;
                // The log receives the full stack trace and the SQL built so far. That text
                // contains the dates and logged-in firm number written into it, while filter
                // values appear only as their :p placeholders.
                loLdcommon.WriteToErrorLog("Export_Stock_Register", lexception.StackTrace, loLdcommon.gcErrormessage, tcFirmfilter, "Register Table", lcsqlstring);

                // The connection is closed on the failure path as well, and null tells the caller
                // to read gcErrormessage.
                if ((loLdcommon.gcConn.State == ConnectionState.Open))
                { loLdcommon.gcConn.Close(); }
                return null;
            }
        }

    }


}
