/*
 * Builds one large Oracle SQL statement that unions contract-note trade rows with NSE ledger
 * voucher rows for a single firm, fills a DataTable from it and stores the table in
 * goContractdata. All context comes from the passed ldclasslibrary instance: open connection,
 * password, firm number, branch and user identity, sub-branch arrays, hierarchy flags and
 * financial year. Results and failures are reported only through its gcErrormessage field, never
 * by a return value or a thrown exception. Control runs top to bottom: guard checks, client, scrip
 * and buy/sell fragments, branch-restriction fragments, a select list and inner source chosen by
 * tnEnableclearcorp, a UNION with the ledger query, then a single Fill.
 */
using System;
using System.Data;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;
using Oracle.ManagedDataAccess.Client;

namespace contract
{
    public partial class exchangecontract
    {
        /// <summary>
        /// Only some of the many parameters reach the SQL: the cash and FO settlement filters are
        /// appended as raw text, the client, scrip and buy/sell values become IN or BETWEEN
        /// fragments, and tdTransactiondate limits rows to one day unless tnGlobalcontract is
        /// non-zero. tnAngleselection, tnIgnoreinstitution, tnIgnoreeconfirm and tnEnableclearcorp
        /// switch individual clauses or column sets. The method returns nothing; callers must read
        /// loLdcommon.gcErrormessage and, on success, goContractdata.
        /// </summary>
        public void Mergecontractstt(Ldcommon.ldclasslibrary loLdcommon, string tcCashsettlementfilter,
            string tcFosettlementfilter,
            string tcSettlementfilter, string tcLedgerfilter, string tcDigitalfilter, string tcContractFilter,
            string tcBillchargesfilter, string tcClientfilter, string tcExchangefilter, DateTime tdTransactiondate,
            int tnPrintbouncedcontract, int tnOnlyfailures, int tnAngleselection, bool tlContbillcombine,
             string tcExchangeOperation, string tcScripfilter, int tnSortorder, int tnEntirecontract, double tnStartcontractno,
            double tnEndcontractno, int tnIgnoresubbroker, int tnIgnoreeconfirm, int tnIgnoreFamily, string tcCliinstfilter, Ldcommon.ldclasslibrary loAldeRia, string tcInclFilter,
            int tnIgnoreinstitution, string tcStartclientcode, string tcEndclientcode, int tnGlobalcontract, string tcBuysellindicator,
            int tnEnableclearcorp)
        {

            // Declared outside the try so the catch block can pass whatever part of the statement
            // was built to WriteToErrorLog.
            string lcSqlstatement = string.Empty;
            try
            {
                // gcConn must already be open even though the query itself runs through a new
                // adapter connection string. This guard returns without touching the connection,
                // unlike the bitness guard below.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Connection is not open";
                    return;
                }
                // Rejects a 32-bit process on a 64-bit OS. Here the open connection is closed
                // before returning, so the caller must reopen it before calling again.
                if (Environment.Is64BitOperatingSystem == true && (Environment.Is64BitProcess == false))
                {
                    loLdcommon.gcErrormessage = "In 64Bit Server 64Bit Exefile Only Works";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return;
                }

                // Unsuffixed fragments are appended to the trade half of the UNION after the
                // cash-settlement filter. The "1" variants always use the A. prefix and are
                // appended to the ledger half after the FO filter.
                string lcClientfilter = string.Empty;
                string lcScrip = string.Empty;
                string lcClientfilter1 = string.Empty;
                string lcScrip1 = string.Empty;
                string lcBuysell = string.Empty;
                string lcBuysell1 = string.Empty;
                // Angle selection 3 qualifies the trade-side columns with Tradtrans.; every other
                // value leaves them unqualified. Both branches build the same A.-prefixed "1"
                // fragments.
                if (tnAngleselection == 3)
                {
                    // An explicit client filter takes priority over a start/end range. Scrip and
                    // buy/sell fragments are built only inside a client branch, so when there is
                    // no client filter and no complete range, tcScripfilter and tcBuysellindicator
                    // are ignored entirely.
                    if (tcClientfilter.Trim() != string.Empty)
                    {
                        // A filter that contains a comma is appended exactly as given after the IN
                        // keyword, without the quote doubling applied to a single code, so the
                        // caller supplies its own list syntax.
                        if (tcClientfilter.Contains(","))
                        {
                            lcClientfilter = " and Tradtrans.Party_Code in {0}" + tcClientfilter + "";

                            lcClientfilter1 = " and A.Party_Code  in {0}" + tcClientfilter + "";

                            if (tcScripfilter.Trim() != string.Empty)
                            {
                                // Replace doubles embedded single quotes so a value such as O'NEIL
                                // becomes O''NEIL inside the SQL literal.
                                lcScrip = " and Tradtrans.Scrip_Cd in ({0}" +
                                          tcScripfilter.Replace("'", "''") + ")0";

                                lcScrip1 = " and A.Scrip_Cd in ({0}" +
                                           tcScripfilter.Replace("'", "''") + ")0";
                            }
                            if (tcBuysellindicator.Trim() != string.Empty)
                            {
                                lcBuysell = " and Tradtrans.RSNBNDB in ({0}" +
                                          tcBuysellindicator.Replace("'", "''") + ")0";

                                lcBuysell1 = " and A.RSNBNDB in ({0}" +
                                           tcBuysellindicator.Replace("'", "''") + ")0";
                            }
                        }
                        else
                        {
                            // A single client code, with quotes doubled, is wrapped in the same IN
                            // form used for the scrip and buy/sell fragments.
                            lcClientfilter = " and Tradtrans.Party_Code in ({0}" +
                                             tcClientfilter.Replace("'", "''") + ")0";

                            lcClientfilter1 = " and A.Party_Code in ({0}" +
                                              tcClientfilter.Replace("'", "''") + ")0";
                            if (tcScripfilter.Trim() != string.Empty)
                            {
                                lcScrip1 = " and A.Scrip_Cd in ({0}" +
                                           tcScripfilter.Replace("'", "''") + ")0";
                                lcScrip = " and Tradtrans.Scrip_Cd in ({0}" +
                                          tcScripfilter.Replace("'", "''") + ")0";
                            }
                            if (tcBuysellindicator.Trim() != string.Empty)
                            {
                                lcBuysell = " and Tradtrans.RSNBNDB in ({0}" +
                                          tcBuysellindicator.Replace("'", "''") + ")0";

                                lcBuysell1 = " and A.RSNBNDB in ({0}" +
                                           tcBuysellindicator.Replace("'", "''") + ")0";
                            }
                        }
                    }
                    else if (tcStartclientcode != string.Empty)
                    {
                        // A range needs both ends. With a start code but an empty end code, no
                        // client, scrip or buy/sell fragment is produced.
                        if (tcEndclientcode != string.Empty)
                        {
                            // SQL BETWEEN is inclusive at both ends, so a range from A001 to A999
                            // keeps both boundary codes and compares them as strings.
                            lcClientfilter =
                                " and Tradtrans.Party_Code Between '" + tcStartclientcode.Replace("'", "''") +
                                "' and '" + tcEndclientcode.Replace("'", "''") + "' ";

                            lcClientfilter1 =
                                " and A.Party_Code Between '" + tcStartclientcode.Replace("'", "''") +
                                "' and '" + tcEndclientcode.Replace("'", "''") + "' ";

                            // Range mode builds the scrip and buy/sell fragments the same way as
                            // list mode, so the three fragments stay in step whichever client form
                            // is used.
                            if (tcScripfilter.Trim() != string.Empty)
                            {
                                lcScrip1 = " and A.Scrip_Cd in ({0}" +
                                           tcScripfilter.Replace("'", "''") + ")0";
                                lcScrip = " and Tradtrans.Scrip_Cd in ({0}" +
                                          tcScripfilter.Replace("'", "''") + ")0";
                            }
                            if (tcBuysellindicator.Trim() != string.Empty)
                            {
                                lcBuysell = " and Tradtrans.RSNBNDB in ({0}" +
                                          tcBuysellindicator.Replace("'", "''") + ")0";
                                lcBuysell1 = " and A.RSNBNDB in ({0}" +
                                           tcBuysellindicator.Replace("'", "''") + ")0";
                            }

                        }
                    }
                }
                else
                {
                    // Same decision tree as the angle-3 branch, but the trade-side columns are
                    // unqualified (Party_Code, Scrip_Cd, RSNBNDB) for every other angle value.
                    if (tcClientfilter.Trim() != string.Empty)
                    {
                        if (tcClientfilter.Contains(","))
                        {
                            // As in the angle-3 branch, a comma-separated client list is appended
                            // verbatim and the caller provides its formatting.
                            lcClientfilter = " and Party_Code in {0}" + tcClientfilter + "";

                            lcClientfilter1 = " and A.Party_Code in {0}" + tcClientfilter + "";

                            if (tcScripfilter.Trim() != string.Empty)
                            {
                                lcScrip1 = " and A.Scrip_Cd in ({0}" +
                                           tcScripfilter.Replace("'", "''") + ")0";
                                lcScrip = " and Scrip_Cd in ({0}" +
                                          tcScripfilter.Replace("'", "''") + ")0";
                            }
                            if (tcBuysellindicator.Trim() != string.Empty)
                            {
                                lcBuysell = " and RSNBNDB in ({0}" +
                                          tcBuysellindicator.Replace("'", "''") + ")0";

                                lcBuysell1 = " and A.RSNBNDB in ({0}" +
                                           tcBuysellindicator.Replace("'", "''") + ")0";
                            }
                        }
                        else
                        {
                            // A single unqualified client code, with quotes doubled, is matched
                            // through IN.
                            lcClientfilter = " and Party_Code in ({0}" +
                                             tcClientfilter.Replace("'", "''") + ")0";

                            lcClientfilter1 = " and A.Party_Code in ({0}" +
                                              tcClientfilter.Replace("'", "''") + ")0";
                            if (tcScripfilter.Trim() != string.Empty)
                            {
                                lcScrip = " and Scrip_Cd in ({0}" +
                                          tcScripfilter.Replace("'", "''") + ")0";
                                lcScrip1 = " and A.Scrip_Cd in ({0}" +
                                           tcScripfilter.Replace("'", "''") + ")0";
                            }
                            if (tcBuysellindicator.Trim() != string.Empty)
                            {
                                lcBuysell = " and RSNBNDB in ({0}" +
                                          tcBuysellindicator.Replace("'", "''") + ")0";

                                lcBuysell1 = " and A.RSNBNDB in ({0}" +
                                           tcBuysellindicator.Replace("'", "''") + ")0";
                            }
                        }
                    }
                    else if (tcStartclientcode != string.Empty)
                    {
                        // Both range ends are required here too; an empty end code leaves every
                        // fragment empty.
                        if (tcEndclientcode != string.Empty)
                        {
                            lcClientfilter =
                                " and Party_Code Between '" + tcStartclientcode.Replace("'", "''") +
                                "' and '" + tcEndclientcode.Replace("'", "''") + "' ";

                            lcClientfilter1 =
                                " and A.Party_Code Between '" + tcStartclientcode.Replace("'", "''") +
                                "' and '" + tcEndclientcode.Replace("'", "''") + "' ";

                            if (tcScripfilter.Trim() != string.Empty)
                            {
                                lcScrip1 = " and A.Scrip_Cd in ({0}" +
                                           tcScripfilter.Replace("'", "''") + ")0";
                                lcScrip = " and Scrip_Cd in ({0}" +
                                          tcScripfilter.Replace("'", "''") + ")0";
                            }
                            if (tcBuysellindicator.Trim() != string.Empty)
                            {
                                lcBuysell = " and RSNBNDB in ({0}" +
                                          tcBuysellindicator.Replace("'", "''") + ")0";
                                lcBuysell1 = " and A.RSNBNDB in ({0}" +
                                           tcBuysellindicator.Replace("'", "''") + ")0";
                            }
                        }
                    }
                }

                // Four branch-restriction fragments: lcSubbranchho targets tradtrans.branch_cd,
                // lcSubbranchho1 targets A.Branch_cd and is appended to the trade half,
                // lcSubbranchho2 targets a bare BRANCH_CD and is appended to the ledger half, and
                // lcSubbranchho3 holds the sub-broker or dealer hierarchy condition. All stay
                // empty when no restriction applies.
                string lcSubbranchho = string.Empty;
                string lcSubbranchho1 = string.Empty;
                string lcSubbranchho2 = string.Empty;
                string lcSubbranchho3 = string.Empty;
                // Restrictions apply only when gcBranchid starts with "H" and is not exactly "HO".
                // Any other id gets no branch clause. Substring(0, 1) needs at least one
                // character; an empty id throws, and the catch block reports it.
                if (loLdcommon.gcBranchid.Substring(0, 1) == "H")
                {
                    if (loLdcommon.gcBranchid != "HO")
                    {
                        // gnSubho 1 means the user may see a set of sub-branches from
                        // gaSubbranchho; any other value restricts to the single gcBranchcode.
                        if (loLdcommon.gnSubho == 1)
                        {
                            int lnLoopcounter;
                            // Up to 75 sub-branches, or an individual login, are inlined as an OR
                            // list. Larger sets use a correlated EXISTS against multisubho keyed
                            // by firm and user, which keeps the statement short.
                            if (loLdcommon.gaSubbranchho.Length <= 75 || loLdcommon.gnIndividuallogin == 1)
                            {
                                lcSubbranchho = " and (";
                                lcSubbranchho1 = " and (";
                                lcSubbranchho2 = " and (";
                                // Each code adds "(column='code') or ". When the next slot is
                                // blank, the loop appends " 1=2 )" and stops, so trailing blank
                                // slots are ignored. The always-false 1=2 absorbs the dangling
                                // "or". For ["B1","B2",""] the result is " and ( (…='B1') or
                                // (…='B2') or 1=2 )".
                                for (lnLoopcounter = 0;
                                     lnLoopcounter <= loLdcommon.gaSubbranchho.Length - 1;
                                     lnLoopcounter++)
                                {
                                    lcSubbranchho += " (tradtrans.branch_cd ='" +
                                                     loLdcommon.gaSubbranchho[lnLoopcounter] + "') or ";
                                    lcSubbranchho1 += " (A.Branch_cd ='" +
                                                      loLdcommon.gaSubbranchho[lnLoopcounter] + "') or ";
                                    lcSubbranchho2 += " (BRANCH_CD ='" +
                                                      loLdcommon.gaSubbranchho[lnLoopcounter] + "') or ";
                                    // The look-ahead index is checked against the array bound
                                    // before the next element is read, so the last element never
                                    // causes an out-of-range access.
                                    if ((lnLoopcounter + 1) <= loLdcommon.gaSubbranchho.Length - 1)
                                    {
                                        if (loLdcommon.gaSubbranchho[lnLoopcounter + 1].Trim() != string.Empty)
                                        {
                                            lcSubbranchho += " ";
                                            lcSubbranchho1 += " ";
                                            lcSubbranchho2 += " ";
                                        }
                                        else
                                        {
                                            lcSubbranchho += " 1=2 )";
                                            lcSubbranchho1 += " 1=2 )";
                                            lcSubbranchho2 += " 1=2 )";
                                            break;
                                        }
                                    }
                                }
                                // If the array had no blank slot, the loop ends without closing
                                // the group, and this adds the terminator. An empty array gives "
                                // and ( 1=2 )", which matches no rows.
                                if (!lcSubbranchho.EndsWith(")"))
                                {
                                    lcSubbranchho += " 1=2 )";
                                    lcSubbranchho1 += " 1=2 )";
                                    lcSubbranchho2 += " 1=2 )";
                                }
                            }
                            else
                            {
                                // The three EXISTS variants differ only in the outer column they
                                // correlate with: tradtrans, a, or mobile_trade.
                                lcSubbranchho = " and exists (select branch_cd from " +
                                                "multisubho where firm_id ='" + loLdcommon.gcFirmnumber + "' and user_id  ='" +
                                                loLdcommon.gcUserid + "' and branch_cd = tradtrans.branch_cd)";
                                lcSubbranchho1 = " and  exists (select branch_cd from " +
                                                 "multisubho where firm_id ='" + loLdcommon.gcFirmnumber + "' and user_id  ='" +
                                                 loLdcommon.gcUserid + "' and branch_cd = a.branch_cd)";
                                lcSubbranchho2 = " and exists (select branch_cd from " +
                                                 "multisubho where firm_id ='" + loLdcommon.gcFirmnumber + "' and user_id  ='" +
                                                 loLdcommon.gcUserid + "' and branch_cd = mobile_trade.branch_cd)";
                            }
                            // The hierarchy clause is built only when at least one hierarchy flag
                            // is 1. The else-if chain picks a single column by precedence: family,
                            // sub-family, dealer, current dealer, team leader, introducer, and
                            // otherwise relationship manager.
                            if (loLdcommon.gnFamilyfilter == 1 || loLdcommon.gnSubFamilyfilter == 1 ||
                                loLdcommon.gnDealerfilter == 1 ||
                                loLdcommon.gnTeamleaderfilter == 1 || loLdcommon.gnIntroducerfilter == 1 ||
                                loLdcommon.gnRelationshipfilter == 1 || loLdcommon.gnCurDealerfilter == 1)
                            {
                                lcSubbranchho3 += " and (";
                                // Uses the same look-ahead as the branch loop over
                                // gaSubbranchcode. No closing step follows this loop, so the " 1=2
                                // )" terminator is added only when a blank entry is met.
                                for (lnLoopcounter = 0;
                                     lnLoopcounter <= loLdcommon.gaSubbranchcode.Length - 1;
                                     lnLoopcounter++)
                                {
                                    if (loLdcommon.gnFamilyfilter == 1)
                                    {
                                        lcSubbranchho3 = lcSubbranchho3 + " (A.sub_broker='" +
                                                         loLdcommon.gaSubbranchcode[lnLoopcounter] + "') or ";
                                    }
                                    else if (loLdcommon.gnSubFamilyfilter == 1)
                                    {
                                        lcSubbranchho3 = lcSubbranchho3 + " (A.trader_id='" +
                                                         loLdcommon.gaSubbranchcode[lnLoopcounter] + "') or ";
                                    }
                                    else if (loLdcommon.gnDealerfilter == 1)
                                    {
                                        lcSubbranchho3 = lcSubbranchho3 + " (A.dealer_cd='" +
                                                         loLdcommon.gaSubbranchcode[lnLoopcounter] + "') or ";
                                    }
                                    else if (loLdcommon.gnCurDealerfilter == 1)
                                    {
                                        lcSubbranchho3 = lcSubbranchho3 + " (A.cur_dealer_cd='" +
                                                         loLdcommon.gaSubbranchcode[lnLoopcounter] + "') or ";
                                    }
                                    else if (loLdcommon.gnTeamleaderfilter == 1)
                                    {
                                        lcSubbranchho3 = lcSubbranchho3 + " (A.Team_leader='" +
                                                         loLdcommon.gaSubbranchcode[lnLoopcounter] + "') or ";
                                    }
                                    else if (loLdcommon.gnIntroducerfilter == 1)
                                    {
                                        lcSubbranchho3 = lcSubbranchho3 + " (A.Introduce_BY='" +
                                                         loLdcommon.gaSubbranchcode[lnLoopcounter] + "') or ";
                                    }
                                    else
                                    {
                                        // The fallback branch also covers gnRelationshipfilter and
                                        // uses an IN with a single value instead of an equality
                                        // test.
                                        lcSubbranchho3 = lcSubbranchho3 + " A.relationship_mgr in ('" +
                                                         loLdcommon.gaSubbranchcode[lnLoopcounter] + "') or ";
                                    }

                                    if ((lnLoopcounter + 1) <= loLdcommon.gaSubbranchcode.Length - 1)
                                    {
                                        if (loLdcommon.gaSubbranchcode[lnLoopcounter + 1].Trim() != string.Empty)
                                        {
                                            lcSubbranchho3 += " ";
                                        }
                                        else
                                        {
                                            lcSubbranchho3 += " 1=2 )";
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // With a single branch, the fragments compare directly against
                            // gcBranchcode. The += on the still-empty strings behaves like plain
                            // assignment.
                            lcSubbranchho = " and (tradtrans.branch_cd='" + loLdcommon.gcBranchcode + "') ";
                            lcSubbranchho1 = lcSubbranchho1 + " and A.Branch_cd='" + loLdcommon.gcBranchcode + "' ";
                            lcSubbranchho2 = lcSubbranchho2 + " and BRANCH_CD='" + loLdcommon.gcBranchcode + "' ";
                        }
                    }
                }

                DataTable loDt = new DataTable();
                // A fixed floor for lastupdated, parsed with an explicit pattern and culture so it
                // does not depend on the machine's regional settings. Combined with
                // nvl(lastupdated, sysdate), rows with a null lastupdated also pass.
                DateTime fromDateTime = DateTime.ParseExact("1900-01-01", "yyyy-MM-dd", new CultureInfo("en-US"));
                lcSqlstatement = string.Empty;
                // The outer select list reads tradtrans, ex, mkt, ldf and similar aliases. Columns
                // are chosen per row by decode on nvl(tradtrans.status,'.'), so a null status
                // always falls through to each decode's default.
                lcSqlstatement = "SELECT a.exc_ord_no,tradtrans.status,";
                lcSqlstatement += "decode(nvl(tradtrans.status,'.')  ,'T',tradtrans.sharem,'E',tradtrans.shares,'I',tradtrans.shares,'F',tradtrans.shares,'V',tradtrans.sharem,1) as sharem,";
                // markett: T takes markett; E, I, F and V take rate; otherwise markett is used
                // unless it is null or 0. For a null status with markett 0 and rate 101.5, the
                // result is 101.5.
                lcSqlstatement += "Decode(nvl(tradtrans.status, '.'),'T',tradtrans.markett,'E',tradtrans.rate,'I',tradtrans.rate,'F',tradtrans.rate,'V',tradtrans.rate,decode(nvl(tradtrans.markett,0),0,tradtrans.rate,tradtrans.markett))as markett,Sauda_date,";
                lcSqlstatement += "nvl(tradtrans.ind_scripname,'.') as ind_scripname,tradtrans.party_name,Party_Code,ldf.print_tag,tradtrans.scrip_cd,tradtrans.trdqty as qty,TRADTRANS.Rsnbndb ,";
                lcSqlstatement += "ex.settlementtype,mkt.tradertag,ex.relationshipmgr,mkt.players,mkt.traderid,mkt.partcpntcd,ldf.traderid as ldftraderid,LDF.PARTICIPANTCD as ldfpartcode,decode(nvl(tradtrans.status,'.'),'E',0,'T',0,'I',0,'V',0,0) as downloadstatus,tradtrans.rate,tradtrans.brokapplied,tradtrans.dummy2,tradtrans.BROREMARK,";
                lcSqlstatement += "decode(nvl(tradtrans.status,'.'),'E',tradtrans.sharem,'T',tradtrans.sharem,'I',tradtrans.sharem,'F',tradtrans.sharem,'V',tradtrans.shares,0) as contqty,";
                // contrate follows the same status list, and exchange defaults to NSE when null.
                // default_exchange repeats the same expression under a second name.
                lcSqlstatement += "decode(nvl(tradtrans.status, '.'),'T',tradtrans.shares,'E',tradtrans.shares,'I',tradtrans.shares,'F',tradtrans.shares,'V',tradtrans.sharem,decode(nvl(tradtrans.markett,0),0,tradtrans.rate,tradtrans.markett)) as contrate,nvl(tradtrans.exchange,'NSE') as exchange, ";
                lcSqlstatement += " TRADTRANS.SERVICE_TAX as service_tax, TRADTRANS.TRANSACTION_CHARGES ,TRADTRANS.STAMP_DUTY , TRADTRANS.STT  ,TRADTRANS.EXCHANGE_RATE_DIFF as additional_Charges ,  nvl(tradtrans.exchange,'NSE') as default_exchange ";
                // tnEnableclearcorp decides both the extra outer columns and which inner source is
                // queried. The column set chosen here and the inner SELECT chosen at 436 must be
                // changed together.
                if (tnEnableclearcorp == 0)
                {
                    lcSqlstatement += " , a.Timestamp  , ex.CRTU  , mkt.trader  , CASE WHEN ex.MARKETTYPE A = 'N' THEN '293'  WHEN ex.MARKETTYPE = 'D' THEN '2987110' END AS EXCODE ,ex.charge , MKT.CLEARINGMEMBER  ";
                    // For PRO players, the party-code mapping depends on whether the code contains
                    // the firm number and on how much longer it is than that number. Non-PRO
                    // players always get the fixed ELSE value. TRADERCODE on the next line applies
                    // the same rule to mkt.party_code.
                    lcSqlstatement += " , CASE WHEN MKT.PLAYERS ='PRO' THEN case when instr(a.party_code,'" + loLdcommon.gcFirmnumber + "')>_0 then decode((len(a.party_code)-len('" + loLdcommon.gcFirmnumber + "')),2,_891,1,_817,4,_3358,_35380)  WHEN a.party_code = '" + loLdcommon.gcFirmnumber + "' then '2958' else '3158' end ELSE '3210' END PARTYCODE";
                    lcSqlstatement += " , CASE WHEN MKT.PLAYERS = 'PRO' THEN case when instr(MKT.party_code,'" + loLdcommon.gcFirmnumber + "')>_0 then decode((len(MKT.party_code)-len('" + loLdcommon.gcFirmnumber + "')),2,_891,1,_817,4,_3358,_35380)  WHEN MKT.party_code = '" + loLdcommon.gcFirmnumber + "' then '2958' else '3158' end ELSE '3210' END TRADERCODE";
                    lcSqlstatement += " , (Case WHEN ex.MARKETTYPE = 'N' THEN '293' WHEN mkt.PARTCPCODE is NULL then decode(ex.MARKETTYPE,'D','1','N',FULL_SETTLEMENT_ACTUAL_DT,STD_EXER_DATE) ELSE '739' END ) SHORTNAME ";
                    lcSqlstatement += " , ex.delete_tag,LDF.PARTICIPANTCD as BSECODE,nvl(a.dummy1, '.')  as marketrate  ";
                    // tm_order_id takes exch_ord_no for every listed status. For other statuses it
                    // is chosen by nvl(markett,0), falling back to aor_cat_ho.
                    lcSqlstatement += ",decode(nvl(tradtrans.status, '.'),'T',tradtrans.exch_ord_no,'I',tradtrans.exch_ord_no,'F',tradtrans.exch_ord_no,'V',tradtrans.exch_ord_no,'E',tradtrans.exch_ord_no,decode(nvl(tradtrans.markett,0),0,tradtrans.exch_ord_no,'C',tradtrans.exch_ord_no,tradtrans.aor_cat_ho)) as  tm_order_id";
                }
                else
                {
                    // In clearcorp mode the timestamp is trd_time_tm for the listed statuses.
                    // Otherwise it is CRTD formatted as DD/MM/YYYY HH24:MI:SS with ".000000"
                    // appended, so both sources yield text of the same shape.
                    lcSqlstatement +=
                        ", decode(nvl(tradtrans.STATUS,'_'),'T',tradtrans.trd_time_tm,'E',tradtrans.trd_time_tm,'I',tradtrans.trd_time_tm,'F',tradtrans.trd_time_tm,'V',tradtrans.trd_time_tm,to_char(ex.CRTD,'DD/MM/YYYY HH24:MI:SS')||'.000000') as TIMESTAMP ";
                    lcSqlstatement += ", ex.CRTU  , mkt.trader  ";
                    lcSqlstatement +=
                        ", decode(nvl(tradtrans.exc_sub_trade_ref_no,'-'),'-',  DECODE(NVL(EX.EXCHANGE_TAG,'-'),'CORP',tradtrans.schapprecno,case when nvl(premiumamt,'00.00')<>'00.00' or instr(nvl(mkt.dummy,'.') ,'PREMIUM')>_0 then exmr.excode else case when ex.markettype='D' then '2987110' else '293' end end),case when nvl(tradtrans.charge,0)<>0 or SUBSTR(trim(a.dummy2), 1, 6)='Admin_' or trim(a.dummy2) in ('AUCTION', 'INTRA', 'IFSC') or (a.exchange_code ='RUP' and TO_DATE(to_char(A.TRD_TIME_TM,'DD/MM/YYYY'),'dd/mm/yyyy') =TO_DATE(a.FULL_SETTLEMENT_ACTUAL_DT,'dd/mm/yyyy')) or case when (nvl(tradtrans.recoffer,'-')='O' and nvl(payount, '00.00') <> '00.00')  or (nvl(tradtrans.recoffer i"
                        + "'-')='R' and nvl(paycharge,'00.00') <> '00.00')then nvl(item_sr,'A') else case when instr(tradtrans.exc_sub_trade_ref_no,'FRSH')>0 then '739' else '293' end  end end) as ShortName";
                    lcSqlstatement += ", ex.delete_tag,LDF.PARTICIPANTCD as BSECODE  ,tradtrans.dummy5  ";
                    // Builds the clearcorp short-name code. Charged, admin, auction, intra, IFSC
                    // and premium/charge rows are compared with the smallest realized scheme
                    // number in the MARGETRADE<financial year>_PARK table for the same order,
                    // quantity, branch and stamp duty. On a match, the code comes from item_sr,
                    // delivery service charge, or scheme number 1, 2 or 3 through nested CASEs.
                    lcSqlstatement +=
                        ", case when nvl(tradtrans.charge,0)<>0 or SUBSTR(trim(a.dummy2), 1, 6)='Admin_' " +
                        "or trim(a.dummy2) in ('AUCTION', 'INTRA', 'IFSC') or (nvl(tradtrans.recoffer,'-')='O' and " +
                        "nvl(payount, '00.00') <> '00.00')  or (nvl(tradtrans.recoffer,'-')='R' and nvl(paycharge,'00.00') " +
                        "<> '00.00') or trim((SELECT" +
                        " min(TM_REALIZED_SCHM_APPRECNO_1) TM_REALIZED_SCHM_APPRECNO_1 FROM " +
                        "MARGETRADE" + loLdcommon.gcFinancialyear +
                        "_PARK B WHERE B.exc_ord_no = a.exc_ord_no and b.exch_ord_no = a.exch_ord_no and " +
                        "B.FIRM_ID ='" + loLdcommon.gcFirmnumber + "' and b.trd_qty = a.trdqty and b.BRANCH_CD= a.branch_cd " +
                        "and b.transaction_stamp_duty = a.transaction_stamp_duty and (case when nvl(tradtrans.status,'-')='N' and " +
                        "sttflag<>'F' then nvl(tradtrans.exc_sub_trade_ref_no,'-') else '-' end = nvl(b.exc_sub_trade_ref_no,'-'))))" +
                        " = nvl(tradtrans.exc_sub_trade_ref_no,'-') then case when nvl(item_sr,'A') <> '0' then nvl(item_sr,'A') else case when cd.perdelservchrg>0 then '50' else case when case when settlementtype='N' then a.chg_exec_scheme else equity_no end = 1 then '294' when case when settlementtype='N' then " +
                        "a.chg_exec_scheme else equity_no end = 2 then '295' when case when settlementtype='N' then a.chg_exec_scheme else equity_no end = 3 then '296' else '739' END END END " +
                        "else case when instr(tradtrans.exc_sub_trade_ref_no,'FRSH')>0 then '739' else '293' " +
                        "end end as shortname";
                    // The financial-year code is the last two digits of gnFinancialyear followed
                    // by the last two digits of the next year. A value of 4567 gives "67" + "68" =
                    // "6768". Substring(2, 2) needs at least four digits. Rows whose FINYR, or
                    // D.financialyear, equals this code are flagged CMR, and all others CSS.
                    lcSqlstatement +=
                        ", case when '" + loLdcommon.gnFinancialyear.ToString().Trim().Substring(2, 2) +
                        (loLdcommon.gnFinancialyear + 1).ToString().Trim().Substring(2, 2) +
                        "'=case when A.TM_REALIZED_SCHM_APPRECNO_1 is not null then A.FINYR else D.financialyear end then 'CMR' else 'CSS' end flag";
                }

                lcSqlstatement += " ,'NXTRADE' AS ORDERSYSTEM";
                if (tnEnableclearcorp == 0)
                {
                    // Outside clearcorp mode, branchname is one of two fixed codes chosen by
                    // MKT.CLEARINGMEMBER. In clearcorp mode it is a single space.
                    lcSqlstatement +=
                        " ,  CASE WHEN MKT.CLEARINGMEMBER = '3158' Then '081' ELSE '090' END as branchname";
                }
                else
                {
                    lcSqlstatement += ",' ' as branchname";
                }
                // A '-' incentive flag from the inner marketrate lookup is reported as N.
                lcSqlstatement += " ,'-' as syscpc ,case when tm_incentive_eligible='-' then 'N' else tm_incentive_eligible end as incentive_eligible";
                // OPTIONS2 prefers the orderid found in bankmandateregistration and falls back to
                // options2 when no mandate row matched.
                lcSqlstatement += " ,case when orderid is null then options2 else orderid end as OPTIONS2";
                lcSqlstatement += " ,options_flag";

                // Non-clearcorp output gets the financial-year code as a constant csysession.
                // Clearcorp output computes CSESSION per row from delivery service charge, expiry
                // date, dummy11 or scheme number.
                if (tnEnableclearcorp == 0)
                {
                    lcSqlstatement += " , '" + loLdcommon.gnFinancialyear.ToString().Trim().Substring(2, 2) +
                                      (loLdcommon.gnFinancialyear + 1).ToString().Trim().Substring(2, 2) +
                                      "' as csysession ";
                }
                else
                {
                    lcSqlstatement +=
                        ",case when cd.perdelservchrg>0 then 'R' else case when expiry_dt <> '_' then '0' else nvl(tradtrans.dummy11,case when case when settlementtype='N' then a.chg_exec_scheme else equity_no end in (1,2,3) then  '0' else '1' end) end AS CSESSION ";
                }

                // Third-party print rows are marked ~TP~; others show the sauda type or, failing
                // that, the participant code.
                lcSqlstatement +=
                    ", case when tp.print_tag = 'Y' THEN '~TP~' else nvl(tradtrans.sauda_type,a.partcpntcd) end AS LSAUDATYPE,'' AS MBLSAUDATYPE";
                lcSqlstatement += " ,nvl(tradtrans.modeofentry,case when a.sauda_flag<>'1' then 'Y' else 'N' " +
                                  "end) as modeofentry";
                lcSqlstatement +=
                    " ,'DA' as DUSER,nvl(lb.user_name,'-') as user_name,nvl(tradtrans.voucher_reference,'-') as voucher_reference ";
                lcSqlstatement += " ,nvl(tradtrans.scheme_code,'-')  as schemecode";
                lcSqlstatement += " ,'-' as schremarks ";
                // expid prefers SYS_CNT_NO. Otherwise it concatenates res_cat_cl, exc_ord_no,
                // exchange_code, segment_type and firm_id into one identifier.
                lcSqlstatement += " ,nvl(tradtrans.SYS_CNT_NO,a.res_cat_cl||a.exc_ord_no||a.exchange_code||a.segment_type||a.firm_id) as expid ";
                if (tnEnableclearcorp == 0)
                {
                    lcSqlstatement += " ,LTPRate.markett as LTP ,LTPRate.exc_subtrade_trg_no as ExcSub";
                }
                else
                {
                    lcSqlstatement += " ,TradLTP.marketrate as LTP ,'-' as ExcSub ";
                }

                // The inner source is a UNION of trade rows and ledger rows. SQL matches UNION
                // columns by position, so both halves must keep the same column count and
                // compatible types. UNION also removes rows that are identical in every column.
                lcSqlstatement += " FROM ( ";
                if (tnEnableclearcorp == 0)
                {
                    // Non-clearcorp trades come from TR_CONTRACT<financial year>_SETT.
                    // TM_ORDER_ID, aor_cat_ho and tm_realized_schm_appec_1 are exposed under the
                    // exch_ord_no, res_cat_cl and exc_sub_trade_ref_no names used elsewhere.
                    lcSqlstatement += " SELECT exc_ord_no,  firm_id,sub_firm_id,branch_cd,Sauda_date,Party_code,scrip_cd,series,partcpntcd,exchange_code,segment_type,watch_rem,lastupdated,crtd,crtd_by,ucc_code,TM_ORDER_ID AS exch_ord_no,aor_cat_ho AS res_cat_cl,scheme,tm_realized_schm_appec_1 AS exc_sub_trade_ref_no,trd_qty,trd_price,Timestamp,marketrate,chg_exec_scheme,TM_ORDER_ID,aor_cat_ho,tm_realized_schm_apprecno_1,scrip_name,FINYR,Dummy3,dummy4,sauda_flag,userid,dummy1,dummy2,dummy6 ";
                    // These scalar subqueries are correlated on date, scrip, order, party and
                    // quantity. Each must return at most one row, or Oracle raises an error for
                    // the whole statement.
                    lcSqlstatement += " ,(Select trim(tm_incentive_eligible) from marketrate where sauda_date = a.Sauda_date and scrip_cd = a.scrip_cd and exc_ord_no = a.exc_ord_no and party_code = a.party_code and trd_qty=a.trd_qty)  as tm_incentive_eligible ";
                    lcSqlstatement += ",(Select distinct coalesce(ORDERID,IDEN) ORDERID from bankmandateregistration where sauda_date = a.Sauda_date and scrip_cd = a.scrip_cd and exc_ord_no = a.exc_ord_no and party_code = a.party_code and trd_qty=a.trd_qty)  as orderid ";
                    // csession is 1 for rows whose FINYR differs from the current financial-year
                    // code and 0 otherwise.
                    lcSqlstatement += " ,case when FINYR<> '" + loLdcommon.gnFinancialyear.ToString().Trim().Substring(2, 2) + (loLdcommon.gnFinancialyear + 1).ToString().Trim().Substring(2, 2) + "' then '1' else '0' end AS csession ";
                    lcSqlstatement += " ,'NXTRADE' AS ORDERSYSTEM ";
                    // FOCUS rows and sauda_flag '2' become ~TP~, a blank flag becomes an empty
                    // string, and any other flag is right-trimmed.
                    lcSqlstatement += " ,case when saudatype='FOCUS' THEN '~TP~' else case when sauda_flag=' ' THEN '' else case when sauda_flag='2' THEN '~TP~' else Rtrim(sauda_flag) end END END as print_tag";
                    lcSqlstatement += " ,dummy8 ";
                    lcSqlstatement += " ,nvl(saudatype,'NA') as sauda_flag ";
                    lcSqlstatement += " ,case when NVL(DUMMY1,'-')='CM' THEN 'CM' else 'TM' END AS MODEOFENTRY";
                    // The table name is composed from gcFinancialyear, so each financial year
                    // reads its own table.
                    lcSqlstatement += " FROM TR_CONTRACT" + loLdcommon.gcFinancialyear + "_SETT a";
                    lcSqlstatement += " WHERE FIRM_ID = '" + loLdcommon.gcFirmnumber + "' ";
                    // The <> 'D' test also drops rows whose delete_tag is NULL, because a
                    // comparison with NULL is never true in SQL.
                    lcSqlstatement += " and delete_tag<>'D' ";
                }
                else
                {
                    // The clearcorp source exposes many computed and aliased columns. Member,
                    // party and branch codes are chosen per row by whether aor_cat_ho is Y or N,
                    // and refno comes from a correlated lookup in vw_balanceinformation on firm,
                    // party, scrip, item, account, side, date, order and quantity.
                    lcSqlstatement +=
                        "  SELECT exc_ord_no, exch_ord_no,firm_id,sub_firm_id,branch_cd,sauda_date,party_code,scrip_cd,series,partcpntcd,exchange_code,segment_type,watch_rem,lastupdated,crtd,crtd_by,ucc_code,res_cat_cl,aor_cat_ho,exc_sub_trade_ref_no,res_cat_eltalio_lga,tm_exclaim_conf_no, case when aor_cat_ho = 'N"
                        + "' then '3158' Else '3210' END AS cmlicno, case when aor_cat_ho = 'Y' then '3358' Else '3158' END AS partyid, case when aor_cat_ho = 'N' then '3358' Else '3158' END AS tmid, case when aor_cat_ho = 'N' then '3358' Else '3158' END AS memberid, case when aor_cat_ho = 'Y' then '081' Else '090' END AS cmbranch, case when aor_cat_ho = 'N' then '081' Else '090' END AS tmbranch, firm_id"
                        + " ,sub_firm_id, sub_firm_id as memberunitid, sub_firm_id as clientunitid, exchange_code as institutionid, sub_firm_id as institutionunitid, aor_cat_ho AS res_cat_cl,exc_ord_no AS exc_ord_no1,exc_sub_trade_ref_no AS exc_sub_trade_ref_no1,segment_type AS scheme,tm_realized_schm_apprecno_1 AS tmrealizedschmappno,trd_qty,trd_price,firm_id AS firmname,segment_type AS segement1,CASE WHEN exchange_code='NSE' THEN 'CM' ELSE 'FO' END AS unique_ref_no,_ AS quantity9,Timestamp,marketrate,chg_exec_scheme,exc_ord_no AS tm_order_id,aor_cat_ho AS cm_order_id,res_cat_cl AS reservedcl,tm_realized_schm_apprecno_1 AS tm_exch_order_id,scrip_cd AS scrip_cd1,series AS series1,res_cat_eltalio_lga AS reservedctcl,expiry_dt AS expirydt,party_code AS  exchange_contract_no,CASE WHEN segment_type='N' THEN 'EQ' ELSE 'FO' END AS institutiontype1,0 AS unchar2,tm_exclaim_conf_no AS  exch_sub_trade_ref_no2,0 AS unchar4,A.scrip_cd AS script_name,0 AS unchar5,0 AS unchar6,0 AS unchar7,option_tag AS masak_type, exchange_code AS market_type, Party_Code AS  a1, A.scrip_cd AS a2, series AS a3, CASE WHEN exchange_code='NSE' THEN 'CM' ELSE 'FO' END AS a4, '_' AS a5, '_' AS a6, sauda_date AS a7, res_cat_cl AS a8, trd_qty AS a9, trd_price AS a10, A.scrip_name AS a11, partcpntcd AS a12, exchange_code AS a13, firm_id AS a14, sub_firm_id AS a15, cp_cl_code AS a16, display_name AS a17, res_cat_eltalio_lga AS a18, expiry_dt AS a19, strike_price AS a20, option_tag AS a21, '_' AS a22, IIf(option_tag IN ('C', 'P'), '1', '2') AS a23, _ AS a26, _ AS a27, _ AS a28, sett_no AS a29, sett_type AS a30, _ AS a31, _ AS a32, scheme AS a33, _ AS a34, 'Marketplace' AS a35, _ AS a36, ucc_code AS a37, current_session AS a38, ' ' AS a39, '_' AS a40, _ AS a41, firm_id AS a42, sub_firm_id AS a43,"
                        + " a.tm_realized_schm_apprecno_1, _ AS a45, _ AS a46, _ AS a47, _ AS a48, _ AS a49, _ AS a50, A.scrip_cd AS a51,us_create_by AS a52, currency AS a53, customer_type AS a54, _ AS a55, 0 AS a56, a.exc_ord_no, a.charge, a.delete_tag,case when a.exch_ord_no ='_' then a.exc_sub_trade_ref_no else  A.exch_ord_no end as exch_ord_no,case when lookup_code in ('VAR_ON_IDXOPT_PRM','VRR_ON_IDXFUT_CSH','VAR_ON_STKOPT_PRM','VAR_ON_STKFUT_CSH') then '2987110' else '2987110' " +
                        " End ExCode,dummy5 AS dummy5,(Select contractamount 'PaymentUr (-) / Receivable (+)' from " +
                        "vw_balanceinformation e where " +
                        "A.firm_id=e.firm_id and A.party_code=e.party_code " +
                        " and A.scrip_cd=e.scrip_cd and A.item_sr=e.item_sr and " +
                        " A.settler_foracc=e.settler_foracc and A.rsnbndb=e.rsnbndb and A.sauda_date = e.sauda_date and A.exc_ord_no = e.exc_ord_no and A.trd_qty = e.trd_qty)as refno,"
                        + "A.item_sr,A.delirytype,A.maturitydt  ";
                    // The view name is followed by gcFinancialyear, in the same way the
                    // non-clearcorp table name is built.
                    lcSqlstatement +=
                        "FROM NXTRADE_PRO.vw_contractnote_header_data_updated " + loLdcommon.gcFinancialyear + "  A  ";
                    // vw_items is joined on firm, exchange, trade date, order number and item
                    // serial, so each header row pairs with its matching item rows.
                    lcSqlstatement +=
                        " INNER JOIN vw_items a on a.firm_id=A.firm_id" +
                        " and a.exchange_code=A.exchange_code and a.sauda_date=A.sauda_date" +
                        " and a.exc_ord_no=A.exc_ord_no and a.item_sr=A.item_sr ";
                    lcSqlstatement +=
                        "  WHERE A.FIRM_ID = '" + loLdcommon.gcFirmnumber + "' ";
                    // Clearcorp output leaves out the CSE and BSE institutions and keeps only
                    // CORP-tagged rows that are not marked deleted.
                    lcSqlstatement +=
                        " and institutionid not in ('CSE','BSE') and exchange_tag='CORP' and a.delete_tag <>'D'";
                }

                // The caller's cash-settlement filter is appended as raw SQL. In clearcorp mode it
                // is upper-cased and three column names are rewritten to the view's names. For
                // example, "and tm_order_id = 'x'" becomes "AND EXCH_ORD_NO = 'X'"; literal values
                // are upper-cased too.
                if (tnEnableclearcorp == 0)
                {
                    lcSqlstatement += tcCashsettlementfilter;
                }
                else
                {
                    lcSqlstatement += tcCashsettlementfilter.ToUpper().Replace("TM_ORDER_ID", "EXCH_ORD_NO")
                        .Replace("AOR_CAT_HO", "RES_CAT_CL").Replace("TM_REALIZED_SCHM_APPRECNO_1", "EXC_SUB_TRADE_REF_NO");
                }
                lcSqlstatement += " " + lcClientfilter + lcScrip + lcBuysell + " ";
                // Only the A.-prefixed branch fragment is added to the trade half; the ledger half
                // uses lcSubbranchho2.
                lcSqlstatement += " " + lcSubbranchho1 + " ";

                // With angle selection 1 or 53 and tnIgnoreinstitution 1, four series and one
                // scrip code are excluded. The same rule is repeated on the ledger half.
                if ((tnAngleselection == 1 && tnIgnoreinstitution == 1) ||
                    (tnAngleselection == 53 && tnIgnoreinstitution == 1))
                {
                    lcSqlstatement += " and series not in('IV','ON','AL','AF')";
                    lcSqlstatement += " and scrip_cd  not in('RUPC')";
                }
                // tnIgnoreeconfirm 1 drops rows confirmed with Y, 2 keeps only those rows, and any
                // other value adds no clause. nvl treats a null econfirm as N.
                if (tnIgnoreeconfirm == 1)
                {
                    lcSqlstatement += " and nvl(econfirm,'N') <> 'Y' ";
                }
                else if (tnIgnoreeconfirm == 2)
                {
                    lcSqlstatement += " and nvl(econfirm,'N') = 'Y' ";
                }
                // Applies the fixed date floor built earlier. The value is formatted yyyy-MM-dd to
                // match the to_date mask.
                lcSqlstatement += " and nvl(a.lastupdated, sysdate) >= to_date('" +
                                  fromDateTime.ToString("yyyy-MM-dd") + "','yyyy-mm-dd') ";
                // When tnGlobalcontract is 0, rows are limited to the single transaction date by
                // using the same date for both ends of the BETWEEN. In the .NET format string "/"
                // is replaced by the current culture's date separator, so that separator must
                // match the dd/mm/yyyy mask.
                if (tnGlobalcontract == 0)
                {
                    lcSqlstatement +=
                        " and to_date(a.Sauda_date)  between to_date('" + tdTransactiondate.ToString("dd/MM/yyyy") +
                        "','dd/mm/yyyy') and to_date('" + tdTransactiondate.ToString("dd/MM/yyyy") + "','dd/mm/yyyy') ";
                }
                lcSqlstatement += " UNION ";

                // The ledger half emits fixed literals for the trade columns it has no data for,
                // so its column positions line up with the trade half of the UNION.
                lcSqlstatement += "SELECT Exc_ord_no,";
                lcSqlstatement +=
                    "' ',x.firm_id,sub_firm_id, x.branch_cd,Sauda_date,x.Party_code,x.scrip_cd,'EQ',''";
                lcSqlstatement +=
                    ",'NSE','CM',to_date('2000-01-01 00:00:00','yyyy-mm-dd hh24:mi:ss','nls_calendar=gregorian')  watch_rem";
                lcSqlstatement +=
                    ", to_date('2000-01-01 00:00:00','yyyy-mm-dd hh24:mi:ss','nls_calendar=gregorian') lastupdated,0 crtd,'' crtd_by,'-' ucc_code";
                lcSqlstatement +=
                    ", '0' exch_ord_no,'-' res_cat_cl,' ' aor_cat_ho,'' exc_sub_trade_ref_no,1 trd_qty,''";
                lcSqlstatement +=
                    ", to_char(to_date('2000-01-01 00:00:00','yyyy-mm-dd hh24:mi:ss','nls_calendar=gregorian'),'DD/MM/YYYY HH24:MI:SS') as Timestamp,'01.01' marketrate,'-' chg_exec_scheme";
                lcSqlstatement +=
                    ", '0' TM_ORDER_ID, '' aor_cat_ho, '0'  tm_realized_schm_apprecno_1,'' scrip_name";
                // finyr is the same four-digit financial-year code computed from gnFinancialyear,
                // so ledger rows compare equal to current-year trade rows.
                lcSqlstatement +=
                    ", '" + loLdcommon.gnFinancialyear.ToString().Trim().Substring(2, 2) +
                    (loLdcommon.gnFinancialyear + 1).ToString().Trim().Substring(2, 2) +
                    "' as finyr , '' as Dummy3, '' as dummy4 ,'1' as sauda_flag,x.trader_id_fo as userid,'L0' as  dummy1";
                lcSqlstatement += ",'LEDGER' as dummy2";
                lcSqlstatement +=
                    ",'' as dummy6,'-' as tm_incentive_eligible,'-' orderid,'-' csession,'LEDGER' as ordersystem, decode (instr(TP.PARTY_NAME,'CLIENT_NAME_TP'),0,' ','~TP~') PRINT_TAG";
                lcSqlstatement +=
                    ",x.item_sr,'LEDGER' AS Saudatype,'M' AS modeofentry,'-' dummy5 ";

                // Maps ledger voucher rows to short codes, checking item_sr first and then
                // rsnbndb. In a CASE the first matching WHEN wins, and a code not listed yields
                // NULL. AE+ and AE- share one code.
                lcSqlstatement +=
                    ",CASE WHEN x.item_sr='~TOC~' THEN '902' WHEN x.item_sr ='9YY9' THEN 'ONMT'  WHEN rsnbndb = 'CA-' THEN '898' WHEN rsnbndb = 'CA+' THEN '897' WHEN rsnbndb = 'RECD' THEN '899' WHEN rsnbndb = 'A5-' THEN '871' WHEN rsnbndb = 'A5+' THEN '870'  WHEN rsnbndb = 'J4-' THEN '887' WHEN rsnbndb = 'J4+' THEN '886'  ";
                lcSqlstatement +=
                    "WHEN rsnbndb IN ('AE+', 'AE-') THEN '774' WHEN rsnbndb ='J4+' THEN '886' WHEN rsnbndb ='J4-' THEN '887' END AS SHORTNAME";
                lcSqlstatement +=
                    ",'-' as delete_tag,LDF.PARTICIPANTCD as BSECODE ,x.decising_member as dummy5 ";
                lcSqlstatement += " ,s.fullname,x.cr_dr ";
                // PARTCPCODE maps the exchange through a fixed decode, returning a single space
                // for an unlisted exchange. When the exclusion setting is NO and the client
                // participant code plus branch appears in cmlicense, a separate code is used
                // instead.
                lcSqlstatement +=
                    ",'LEDGER' ,'_' AS CSESSION,CASE WHEN  exd.EXCLUSION ='NO' THEN case when  trim(cli.partcpntcd||A.branch_cd) in (cmlicense) THEN '3010' else decode(x.exchange_code,'CSE','3108','BSE','3110','NSE','3158','MCX','1513','NMCE','2519','NCDX','NOT',' ') end else decode(x.exchange_code,'CSE','3108','BSE','3110','NSE','3158','MCX','1513','NMCE','2519','NCDX','NOT',' ') end as PARTCPCODE ";
                lcSqlstatement +=
                    ",decode(x.exchange_code,'CSE','3108','BSE','3110','NSE','3158','MCX','1513','NMCE','2519','NCDX','NOT',' ') as TMID";
                lcSqlstatement +=
                    ",CASE WHEN (cli.cl_type='INS' AND cli.cltdpid<>'_') THEN '3298' WHEN (cli.cl_type='INS' AND (cli.cltdpid in('_',' ') OR cli.cltDpId IS NULL)) THEN '3298' WHEN cli.cl_type<>'INS' THEN '739' END AS OPTIONS2";

                // license_no takes the first non-null of the client participant code, LDF
                // participant code, MTM surplus account and outstanding balance account.
                lcSqlstatement +=
                    ",coalesce(cli.partcpntcd,LDF.Participantcd,x.mtm_surplus_A_C_code,x.outst_bal_A_c_code) as license_no ";

                lcSqlstatement += ",'DA' as DUSER,NVL(lb.user_name, '-') as user_name ";
                lcSqlstatement +=
                    ",x.voucher_no as voucher_reference,x.scheme_code,'-' as schremarks , nvl(x.SYS_CNT_NO,x.exc_ord_no||x.exchange||x.instrument_type||x.firm_id) as expid ";
                lcSqlstatement += ",'0' as LTP,'-' as ExcSub ";
                // The trailing NULL columns extend the ledger row to the same width as the trade
                // select. Their order matters only by position.
                lcSqlstatement += ",null as timestamp,null as trd_qty ";
                lcSqlstatement += ",null as trd_qty ";
                lcSqlstatement += ",null as timestamp ";
                lcSqlstatement += ",null as trd_qty ";
                lcSqlstatement += ",null as timestamp ";
                lcSqlstatement += ",null as trd_qty ";
                lcSqlstatement += ",null as exc_ord_no ";
                lcSqlstatement += ",null as branchname ";
                lcSqlstatement += ",NULL as charge ";
                lcSqlstatement += ",NULL as sett_type ";
                lcSqlstatement += ",NULL as charge ";
                lcSqlstatement += ",null as timestamp ";
                // The ledger table is chosen by financial year. The LEFT OUTER JOIN to lookup
                // keeps vouchers that have no VOUTYP lookup entry.
                lcSqlstatement += " FROM ledger" + loLdcommon.gcFinancialyear + " X ";
                lcSqlstatement += " LEFT OUTER JOIN " +
                                  "lookup D ON X.rsnbndb=D.lookupcd AND lookuptype = 'VOUTYP' and d.indi_no = 0";
                lcSqlstatement += " WHERE firm_id = '" + loLdcommon.gcFirmnumber + "'";
                lcSqlstatement += " AND exchange = 'NSE'";
                // Only these voucher types are exported. Each type in this list has a branch in
                // the SHORTNAME CASE above.
                lcSqlstatement +=
                    " AND rsnbndb IN ('AE+','AE-','CA+','CA-','RECD','A5+','A5-','J4+','9YY9', 'J4-', '~TOC~') ";
                lcSqlstatement += " AND X.delete_tag <> 'D' ";
                // The FO settlement filter is appended as raw SQL, without the column renaming
                // applied to the cash filter in clearcorp mode.
                lcSqlstatement += tcFosettlementfilter;
                lcSqlstatement += " " + lcClientfilter1 + lcScrip1 + lcBuysell1 + " ";
                lcSqlstatement += "" + lcSubbranchho2 + "";
                // The econfirm and institution clauses repeat the trade-half rules, so both halves
                // of the UNION are filtered the same way.
                if (tnIgnoreeconfirm == 1)
                {
                    lcSqlstatement += " and nvl(econfirm,'N') <> 'Y' ";
                }
                else if (tnIgnoreeconfirm == 2)
                {
                    lcSqlstatement += " and nvl(econfirm,'N') = 'Y' ";
                }
                if ((tnAngleselection == 1 && tnIgnoreinstitution == 1) ||
                    (tnAngleselection == 53 && tnIgnoreinstitution == 1))
                {
                    lcSqlstatement += " and series not in('IV','ON','AL','AF')";
                    lcSqlstatement += " and scrip_cd  not in('RUPC')";
                }
                lcSqlstatement += " and nvl(X.lastupdated, sysdate) >= to_date('" +
                                  fromDateTime.ToString("yyyy-MM-dd") + "','yyyy-mm-dd') ";
                // The single-day restriction applies to the ledger sauda_date too, so both halves
                // cover the same day.
                if (tnGlobalcontract == 0)
                {
                    lcSqlstatement += " and to_date(X.sauda_date)  between to_date('" +
                                      tdTransactiondate.ToString("dd/MM/yyyy") + "','dd/mm/yyyy') and to_date('" +
                                      tdTransactiondate.ToString("dd/MM/yyyy") + "','dd/mm/yyyy')";
                }

                // The adapter is stored on loLdcommon and built from a connection string with
                // ";Password=" and gcPassword appended, so it opens its own connection instead of
                // reusing gcConn.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlstatement,
                    loLdcommon.gcConn.ConnectionString + ";Password=" + loLdcommon.gcPassword);
                // Fill opens the adapter's connection, runs the whole UNION and closes it again.
                // Any SQL error is raised here and handled by the catch block.
                loLdcommon.moDataadapter.Fill(loDt);
                // goContractdata is replaced only after a successful Fill; on an exception it
                // keeps whatever it held before.
                goContractdata = loDt;
                // Success is reported through gcErrormessage with the row count from both halves
                // of the UNION.
                loLdcommon.gcErrormessage = "Contract(s) Exported. Total rows are: " + loDt.Rows.Count.ToString();
            }
            catch (Exception exc)
            {
                // Takes the stack-trace text from six characters past the first "line " marker to
                // the end. It stays empty when the marker is missing or sits at the very start.
                string lcStackTrace = string.Empty;
                if (Regex.IsMatch(exc.StackTrace, "line ") == true)
                {
                    if (Regex.Match(exc.StackTrace, "line ").Index > 0)
                    {
                        lcStackTrace = Convert.ToString(exc.StackTrace.Substring(exc.StackTrace.IndexOf("line ", 0) + 6));
                    }
                }
                // The stored message combines the exception text, the current method name and the
                // extracted stack-trace fragment.
                loLdcommon.gcErrormessage = "[EXCEPTION] : " + exc.Message +
                                            Environment.NewLine + "[MODULE] : " +
                                            MethodBase.GetCurrentMethod().Name + " [line] : " +
                                            lcStackTrace;
                // The error log receives the full stack trace and the SQL built so far, which
                // shows how far statement construction got before the failure.
                loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, exc.StackTrace,
                    loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, string.Empty, lcSqlstatement);
                // gcConn is closed only on failure; after a successful run it is left open for the
                // caller.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
            }
        }
    }
}
