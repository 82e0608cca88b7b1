/*
 * Works out, for one session, how many units of each holding listed in an XML file can be marked
 * deliverable, given a per-account open-position amount computed in the Oracle database. The one
 * method first runs a chain of guards: a 64-bit process, an open connection, settlement master
 * rows, an effective date not after the finance cut-off, a cut-off inside the setup financial
 * year, non-negative thresholds, a lock check and an existing XML file. It then builds quoted
 * branch lists, runs a UNION query that adds up open positions, and walks the sorted XML rows,
 * filling the "deliverable" column until each account's position is used up. On success it returns
 * a DataSet with the item table and the position table and sets gcErrormessage to text starting
 * with "OK". On a failure it sets gcErrormessage or leaves it as a helper set it, closes the
 * connection if it is open, and returns null.
 */
#region USING_DIRECTIVES
using System;
using System.IO;
using System.Data;
using System.Reflection;
using System.Diagnostics;
using System.Text.RegularExpressions;
using Oracle.ManagedDataAccess.Client;
using Autobeneficiary;

#endregion
namespace Autobeneficiary
{
    public partial class Autobendemat
    {
        /// <summary>
        /// The shared connection and the status text both live on loLdcommon. The caller must open
        /// gcConn beforehand, and the method closes it before every return where it is open, so a
        /// caller that needs it again must reopen it. The caller reads success or failure from
        /// gcErrormessage, and null is the failure result.
        /// </summary>
        public System.Data.DataSet Autobenformula(int tnDatasessionid, int tnAngleselection, DateTime tdTransactiondate, DateTime tdEffectivedate, DateTime tdFinupto, int tnIgnoreamount, string tcDematsettlementfilter, string tcBackend, short tnDisplayledgerbalances, short tnClearbalance, short tnIgnorefirmnumber, string tcFirmfilter, short tnIncludefobal, string tcBranchFilter, Ldcommon.ldclasslibrary loLdcommon, string tcDematdetails, int tnIncludemargin, string tcCashsettlementfilter, Ldcommon.ldclasslibrary loAldeRia, double tnHaircut, int tnIgnorevalfactor, string tcXmlFile, int tnIgnorePartialdelivery, int tnPoaEffectivedate, DateTime tdPoaEffectivedate, int tnIgnoreBencredit, DateTime tdPoadate, int tnAddPurchasehaircut, int tnIgnoreOspurchases, double tnOssalesper, double tnIgnorePoaamount, DateTime tdSpandate, int tnTransfermodeclearance, double tnAdditionalfinper, double tnAdditionalspanper, int tnIgnoreSebimtf, int tnPoaAccounttransfer)
        {
            // The process is rejected only when a 32-bit process runs on a 64-bit OS. On a 32-bit
            // OS the check is skipped entirely.
            if (Environment.Is64BitOperatingSystem == true)
            {
                if (Environment.Is64BitProcess == false)
                {
                    // The message is set before the close, so the caller can still read why null
                    // came back.
                    loLdcommon.gcErrormessage = "CAN'T RUN IN 32 BIT MODE,PLS CHANGE TO 64 BIT MODE";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
            }
            // Every query below goes through gcConn, and the method never opens it itself, so a
            // closed connection stops the run here.
            if (loLdcommon.gcConn.State != ConnectionState.Open)
            {
                loLdcommon.gcErrormessage = "DATABASE CONNECTION FAILURE";
                return null;
            }

            DataTable ldt_dmbendetails = new DataTable();
            DataTable ldtsettlementdetails = new DataTable();
            DataTable ldt_dmbflagvalues = new DataTable();
            DataTable ldt_dmbflagvalues_kyc = new DataTable();
            DataSet ds = new DataSet();
            // lcSql is declared outside the try so the catch block can log whichever statement was
            // built last.
            string lcSql = string.Empty;

            try
            {

                // The fixed id is passed to getSettlementmaster as it stands. Its rows act here
                // only as a gate: zero rows stops the run.
                int lnSettlementdetailsid = 7;
                ldtsettlementdetails = loAldeRia.getSettlementmaster(tnDatasessionid, lnSettlementdetailsid, "", "", 0, tdTransactiondate, loLdcommon);
                // Helpers report success by starting gcErrormessage with "OK". Because of
                // Substring(0, 2), a message shorter than two characters throws and ends in the
                // catch block.
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                if (ldtsettlementdetails.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "FAILED TO RETRIEVE SETTLEMENT DETAILS";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // The check is strict. An effective date one day after the cut-off is rejected,
                // while equal dates pass.
                if (tdEffectivedate > tdFinupto)
                {
                    loLdcommon.gcErrormessage = "EFFECTIVEDATE SHOULD NOT BE GREATER THAN FINUPTO";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                // Row 0 of the setup parameters supplies FROM_YEAR, TO_YEAR, EXECUTION_TIME and
                // LAST_UPDATE for the checks below. An empty table would throw on Rows[0] and go
                // to the catch block.
                ldt_dmbendetails = loLdcommon.getsetupparameters(tnDatasessionid, 1);
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                // Only the date part of tdFinupto is compared, and both year bounds are inclusive.
                if (tdFinupto.Date < Convert.ToDateTime(ldt_dmbendetails.Rows[0]["FROM_YEAR"]) || tdFinupto.Date > Convert.ToDateTime(ldt_dmbendetails.Rows[0]["TO_YEAR"]))
                {
                    loLdcommon.gcErrormessage = "DATE SHOULD BETWEEN FINANCIAL YEAR";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;

                }

                // Zero is allowed and means no threshold in the allocation loop, where a zero
                // amount selects a different branch of the test.
                if (tnIgnoreamount < 0)
                {
                    loLdcommon.gcErrormessage = "OPEN POSITION LESSER THAN 0 IS NOT ALLOWED";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                if (tnIgnorePoaamount < 0)
                {
                    loLdcommon.gcErrormessage = "POA OPEN POSITION LESSER THAN 0 IS NOT ALLOWED";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                // A zero result stops the run, but this branch sets no message, so gcErrormessage
                // keeps whatever checklockstatus left in it.
                int lncheck = loLdcommon.checklockstatus("GE", "", "", 0, "'RE','SE'", tdTransactiondate, false);

                if (lncheck == 0)
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                if (!System.IO.File.Exists(tcXmlFile))
                {
                    loLdcommon.gcErrormessage = "FILE " + tcXmlFile + " NOT FOUND";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                DataTable ldtitem = new DataTable();
                // ReadXml infers the schema from the file. The loop below needs columns scripname,
                // flag, trandate, PAY_TYPE, SELLQTY, PURQTY, BEN_ACCOUNT, QTY, TRANSITBALANCE,
                // MORTGAGEBALANCE, rate and deliverable, and the final sort needs seg and slipno;
                // a missing column throws.
                System.Data.XmlReadMode xmlread = ldtitem.ReadXml(tcXmlFile);
                // Every row starts at 0, so any row the allocation loop skips is returned with
                // nothing deliverable.
                for (int ln = 0; ln <= ldtitem.Rows.Count - 1; ln++)
                {
                    ldtitem.Rows[ln]["deliverable"] = 0;
                }
                // Rows are processed in trandate, flag, scripname order, so earlier trade dates
                // take a share of an account's position first.
                ldtitem.DefaultView.Sort = "trandate,flag,scripname";

                // ToTable copies the rows in view order, which is what lets the index-based loop
                // below follow the sort.
                ldtitem = ldtitem.DefaultView.ToTable();


                string lcDealertobedeleted = string.Empty;
                DataTable ldtctcl1 = new DataTable();
                // Only row 0 of this control query is read. If it returns no rows and the date
                // checks below are reached, Rows[0] throws and the catch block handles it.
                lcSql = "SELECT INSTRUCTION_VALUE1 CAPITAL_FILE_PATH,INSTRUCTION_VALUE2 DEALER_CODES_DATE FROM CAPITAL_CONTROL_DEALER_TABLE WHERE INSTRUCTION_CD='DLRDELETECLR'";
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                int lnctlcnt1 = loLdcommon.moDataadapter.Fill(ldtctcl1);

                // The extra account clause can apply only when both EXECUTION_TIME and LAST_UPDATE
                // hold non-blank values.
                if (!string.IsNullOrEmpty(Convert.ToString(ldt_dmbendetails.Rows[0]["EXECUTION_TIME"]).Trim()))
                {
                    if (!string.IsNullOrEmpty(Convert.ToString(ldt_dmbendetails.Rows[0]["LAST_UPDATE"]).Trim()))
                    {
                        if (Convert.ToDateTime(ldt_dmbendetails.Rows[0]["EXECUTION_TIME"]) <= Convert.ToDateTime(ldtctcl1.Rows[0]["DEALER_CODES_DATE"]))
                        {
                            DateTime ldtstartime = Convert.ToDateTime(ldt_dmbendetails.Rows[0]["LAST_UPDATE"]);

                            // For example, LAST_UPDATE at 08:00 and DEALER_CODES_DATE at 18:00 the
                            // same day gives 20:00 >= 18:00, so the clause is built. If
                            // DEALER_CODES_DATE were 21:00, it would not be built.
                            if (ldtstartime.AddHours(12) >= Convert.ToDateTime(ldtctcl1.Rows[0]["DEALER_CODES_DATE"]))
                            {

                                // CM_TRD_ACCOUNT is compared with DEALER_CODES_DATE formatted as
                                // dd/MMM/yyyy. The text is appended after the last GROUP BY of the
                                // main query, not inside any one branch.
                                lcDealertobedeleted = " AND (CM_TRD_ACCOUNT <> '" + Convert.ToDateTime(ldtctcl1.Rows[0]["DEALER_CODES_DATE"]).ToString("dd/MMM/yyyy") + "') ";
                            }
                        }
                    }
                }
                // These quoted lists start with '0' and are filled only when the branch id starts
                // with "S" and is not "SFB"; otherwise they stay empty. lcfirm feeds the
                // ELTALIO_FIRM_NO IN list of the optional BEN_LEDGER branch.
                string lcfirmb = string.Empty;
                string lcfirmp = string.Empty;
                string lcfirmnos = string.Empty;
                string lcsbo = string.Empty;
                string lcfirm = string.Empty;
                string lcfirmchar = string.Empty;
                string lcsubb = string.Empty;
                string lcsbc = string.Empty;
                string lcTem = string.Empty;
                // Substring(0, 1) throws on an empty gcBranchid, which ends in the catch block.
                if (loLdcommon.gcBranchid.Substring(0, 1) == "S")
                {
                    if (loLdcommon.gcBranchid != "SFB")
                    {
                        // With gnSubho set to 1, the lists come from the gaSubbranchho array;
                        // otherwise they hold just '0' and the user's own gcBranchcode.
                        if (loLdcommon.gnSubho == 1)
                        {

                            lcfirmnos = "'0'";
                            lcfirm = "'0'";
                            lcfirmp = "'0'";
                            lcfirmb = "'0'";
                            lcsbo = "'0'";
                            lcsbc = "'0'";
                            lcsubb = "'0'";
                            int lnf = 0;
                            // Each element is appended as a comma and a quoted value. Looking
                            // ahead one element, the loop adds a separator when the next element
                            // is non-blank, and adds a space and stops at the first blank one. For
                            // {"A","B","","C"}, "C" is never added.
                            for (lnf = 0; lnf <= loLdcommon.gaSubbranchho.Length - 1; lnf++)
                            {
                                lcfirmnos = lcfirmnos + ",'" + loLdcommon.gaSubbranchho[lnf] + "'";
                                lcfirm = lcfirm + ",'" + loLdcommon.gaSubbranchho[lnf] + "'";
                                lcfirmp = lcfirmp + ",'" + loLdcommon.gaSubbranchho[lnf] + "'";
                                lcfirmb = lcfirmb + ",'" + loLdcommon.gaSubbranchho[lnf] + "'";
                                lcsbo = lcsbo + ",'" + loLdcommon.gaSubbranchho[lnf] + "'";
                                lcsbc = lcsbc + ",'" + loLdcommon.gaSubbranchho[lnf] + "'";
                                lcsubb = lcsubb + ",'" + loLdcommon.gaSubbranchho[lnf] + "'";
                                // The bounds test keeps the look-ahead from indexing past the end
                                // when the last element is being added.
                                if (lnf + 1 <= loLdcommon.gaSubbranchho.Length - 1)
                                {
                                    if (loLdcommon.gaSubbranchho[lnf + 1].Trim() != string.Empty)
                                    {
                                        lcfirmnos = lcfirmnos + ",";
                                        lcfirm = lcfirm + ",";
                                        lcfirmp = lcfirmp + ",";
                                        lcfirmb = lcfirmb + ",";
                                        lcsbo = lcsbo + ",";
                                        lcsbc = lcsbc + ",";
                                        lcsubb = lcsubb + ",";
                                    }
                                    else
                                    {
                                        lcfirmnos = lcfirmnos + " ";
                                        lcfirm = lcfirm + " ";
                                        lcfirmp = lcfirmp + " ";
                                        lcfirmb = lcfirmb + " ";
                                        lcsbo = lcsbo + " ";
                                        lcsbc = lcsbc + " ";
                                        lcsubb = lcsubb + " ";
                                        break;
                                    }
                                }
                            }

                            // lcTem is built only when one of the seven filter flags is 1. Every
                            // arm of the chain below appends the same quoted gaSubbranchcode
                            // value, so which flag is set does not change the text.
                            if (loLdcommon.gnFamilyfilter == 1 || loLdcommon.gnSubFamilyfilter == 1 || loLdcommon.gnDealerfilter == 1 || loLdcommon.gnTeamleaderfilter == 1 || loLdcommon.gnIntroducerfilter == 1 || loLdcommon.gnRelationshipfilter == 1 || loLdcommon.gnCurDealerfilter == 1)
                            {
                                lnf = 0;
                                lcTem = lcTem + "'0'";
                                for (lnf = 0; lnf <= loLdcommon.gaSubbranchcode.Length - 1; lnf++)
                                {
                                    if (loLdcommon.gnFamilyfilter == 1)
                                    {
                                        lcTem = lcTem + ",'" + loLdcommon.gaSubbranchcode[lnf] + "'";
                                    }
                                    else if (loLdcommon.gnSubFamilyfilter == 1)
                                    {
                                        lcTem = lcTem + ",'" + loLdcommon.gaSubbranchcode[lnf] + "'";
                                    }
                                    else if (loLdcommon.gnDealerfilter == 1)
                                    {
                                        lcTem = lcTem + ",'" + loLdcommon.gaSubbranchcode[lnf] + "'";
                                    }
                                    else if (loLdcommon.gnCurDealerfilter == 1)
                                    {
                                        lcTem = lcTem + ",'" + loLdcommon.gaSubbranchcode[lnf] + "'";
                                    }
                                    else if (loLdcommon.gnTeamleaderfilter == 1)
                                    {
                                        lcTem = lcTem + ",'" + loLdcommon.gaSubbranchcode[lnf] + "'";
                                    }
                                    else if (loLdcommon.gnIntroducerfilter == 1)
                                    {
                                        lcTem = lcTem + ",'" + loLdcommon.gaSubbranchcode[lnf] + "'";
                                    }
                                    else
                                    {
                                        lcTem = lcTem + ",'" + loLdcommon.gaSubbranchcode[lnf] + "'";
                                    }
                                    // Same look-ahead rule as above: the first blank code after
                                    // the current one ends the list with a space.
                                    if (lnf + 1 <= loLdcommon.gaSubbranchcode.Length - 1)
                                    {
                                        if (loLdcommon.gaSubbranchcode[lnf + 1].Trim() != string.Empty)
                                        {
                                            lcTem = lcTem + ",";
                                        }
                                        else
                                        {
                                            lcTem = lcTem + " ";
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                        else
                        {
                            // Without the sub-branch setting, each list is just '0' plus the
                            // user's own branch code.
                            lcfirmnos = "'0','" + loLdcommon.gcBranchcode + "'";
                            lcfirm = "'0','" + loLdcommon.gcBranchcode + "'";
                            lcfirmp = "'0','" + loLdcommon.gcBranchcode + "'";
                            lcfirmb = "'0','" + loLdcommon.gcBranchcode + "'";
                            lcsbo = "'0','" + loLdcommon.gcBranchcode + "'";
                            lcsbc = "'0','" + loLdcommon.gcBranchcode + "'";
                            lcsubb = "'0','" + loLdcommon.gcBranchcode + "'";

                        }
                    }
                }

                // The first UNION branch groups rows by scrip and beneficiary and reports a
                // constant in place of BEN_ACCOUNT.
                lcSql = " SELECT  ";
                lcSql = lcSql + " 999999999999999 BEN_ACCOUNT ";
                lcSql = lcSql + "  ,SCRIPCODE ";
                lcSql = lcSql + "  ,SCRIP_NAME ";
                lcSql = lcSql + "  ,BENEFICIARY_NAME ";
                // The per-row net is LEDGERBALANCE - TRANSIT_T_PLUS_0 - D_PLUS_0. It counts only
                // when it is positive and covers DEMAT_ALLOCATED_RATE. Example: 100 - 10 - 5 = 85
                // with 20 allocated gives 65 >= 0, so 85 counts; with 90 allocated, 85 - 90 < 0,
                // so 0 counts.
                lcSql = lcSql + "  ,NVL(SUM(CASE WHEN (LEDGERBALANCE - TRANSIT_T_PLUS_0 - D_PLUS_0  ) - DEMAT_ALLOCATED_RATE >= 0  ";
                lcSql = lcSql + " THEN CASE WHEN (LEDGERBALANCE - TRANSIT_T_PLUS_0 - D_PLUS_0 ) <= 0 THEN 0 ELSE LEDGERBALANCE - TRANSIT_T_PLUS_0 - D_PLUS_0 END ";
                lcSql = lcSql + "   ELSE 0 END),0) OPEN_POSITION ";
                // The WITHOUT_MARGIN column uses the same expression, so both columns carry equal
                // values in this branch.
                lcSql = lcSql + "   ,NVL(SUM(CASE WHEN (LEDGERBALANCE - TRANSIT_T_PLUS_0 - D_PLUS_0  ) - DEMAT_ALLOCATED_RATE >= 0  ";
                lcSql = lcSql + " THEN CASE WHEN (LEDGERBALANCE - TRANSIT_T_PLUS_0 - D_PLUS_0 ) <= 0 THEN 0 ELSE LEDGERBALANCE - TRANSIT_T_PLUS_0 - D_PLUS_0 END ";
                lcSql = lcSql + "   ELSE 0 END),0) OPEN_POSITION_WITHOUT_MARGIN ";
                lcSql = lcSql + "    ,MARKETSTATUS_H ";
                lcSql = lcSql + " ,HAIRCUT ";
                lcSql = lcSql + " ,VALUE_FACTOR_Y ";


                // The derived table renames the source columns (ISIN_CD to SCRIPCODE, HOLD_QTY to
                // LEDGERBALANCE, RATE to HAIRCUT and so on) so that the outer expressions and
                // filters can use the shorter names.
                lcSql = lcSql + "  FROM ( SELECT DDHT_DP_ID BEN_ACCOUNT ";
                lcSql = lcSql + "  ,DPHT_CM_BP_ID CM_TRD_ACCOUNT ";
                lcSql = lcSql + "  ,ISIN_CD SCRIPCODE ";
                lcSql = lcSql + "   ,SCRIP_CD SCRIP_NAME ";
                lcSql = lcSql + "   ,HOLD_QTY LEDGERBALANCE ";
                lcSql = lcSql + "   ,TRANSIT_T_PLUS_0 ";
                // DEMAT_ALLOCATED_RATE is the sum of six sell, pledge and UCT quantities over T+0
                // and T+1, with NVL turning nulls into 0 so that one null does not null the whole
                // sum.
                lcSql = lcSql + "  ,(NVL(DEMAT_SELL_QTY_T_PLUS_0,0) ";
                lcSql = lcSql + "  + NVL(DEMAT_SELL_QTY_T_PLUS_1,0) ";
                lcSql = lcSql + "  + NVL(DEMAT_PLEDGE_QTY_T_PLUS_0,0)  ";
                lcSql = lcSql + "  + NVL(DEMAT_PLEDGE_QTY_T_PLUS_1,0) ";
                lcSql = lcSql + "  + NVL(DEMAT_UCT_QTY_T_PLUS_0,0) ";
                lcSql = lcSql + "  + NVL(DEMAT_UCT_QTY_T_PLUS_1,0)) ";
                lcSql = lcSql + "  DEMAT_ALLOCATED_RATE ";
                lcSql = lcSql + "  ,BEN_ELTALIO_FIRM_NO BEN_TM_BROKER_NO ";
                lcSql = lcSql + "  ,BRANCH_CODE BEN_BRANCH_CD ";
                lcSql = lcSql + "  ,BEN_ELTALIO_ID_FIRST_HOLDER BEN_SB_ID ";
                lcSql = lcSql + "  ,BEN_ACCOUNT_NAME BENEFICIARY_NAME ";
                lcSql = lcSql + "  ,NVL(DMAT_DP_TRAN_CHRG,0) DEMAT_COST ";
                lcSql = lcSql + "  ,BENEFREE ";
                lcSql = lcSql + "  ,NEPAL ";
                lcSql = lcSql + "  ,D_PLUS_0 ";
                lcSql = lcSql + "  ,NON_MARGIN_RATE ";
                lcSql = lcSql + "  , MARKETSTATUS_H ";
                lcSql = lcSql + "  ,ISIN_SETTLEMENT_DATE ";
                lcSql = lcSql + "  ,RATE HAIRCUT ";
                lcSql = lcSql + "  ,VALUE_FACTOR_Y ";
                lcSql = lcSql + "  ) ";
                // The firm number and the dates are spliced into the SQL as literal text rather
                // than bound as parameters.
                lcSql = lcSql + " WHERE BEN_TM_BROKER_NO='" + loLdcommon.gcFirmnumber + "'";

                // Used together, the >= and <= tests against the same day keep only rows whose
                // truncated settlement date equals the transaction date.
                lcSql = lcSql + " AND TRUNC(ISIN_SETTLEMENT_DATE) >= TO_DATE('" + tdTransactiondate.ToString("dd/MMM/yyyy") + "' ";
                lcSql = lcSql + "  ,'DD/MON/YYYY') ";

                lcSql = lcSql + " AND TRUNC(ISIN_SETTLEMENT_DATE) <= TO_DATE('" + tdTransactiondate.ToString("dd/MMM/yyyy") + "'  ";
                lcSql = lcSql + "  ,'DD/MON/YYYY') ";

                // A row is kept if its net is still positive after the allocation, or if its net
                // is positive, BEN_ACCOUNT_TAG is '999' and the allocated sum is non-negative.
                lcSql = lcSql + "  AND (((LEDGERBALANCE - TRANSIT_T_PLUS_0 -D_PLUS_0 ) - (DEMAT_ALLOCATED_RATE) >0) ";
                lcSql = lcSql + "  OR  (LEDGERBALANCE - TRANSIT_T_PLUS_0 - D_PLUS_0 > 0 AND BEN_ACCOUNT_TAG='999' AND  ";
                lcSql = lcSql + "  ((NVL(DEMAT_SELL_QTY_T_PLUS_0,0)  ";
                lcSql = lcSql + "  + NVL(DEMAT_SELL_QTY_T_PLUS_1,0)  ";

                lcSql = lcSql + "  + NVL(DEMAT_PLEDGE_QTY_T_PLUS_0,0)  ";
                lcSql = lcSql + "  + NVL(DEMAT_PLEDGE_QTY_T_PLUS_1,0)  ";
                lcSql = lcSql + "  + NVL(DEMAT_UCT_QTY_T_PLUS_0,0)  ";
                lcSql = lcSql + "  + NVL(DEMAT_UCT_QTY_T_PLUS_1,0)))>=0  ";
                lcSql = lcSql + "  ) ";
                lcSql = lcSql + "  ) ";
                // The grouping uses ROUND(HAIRCUT), while the select list names HAIRCUT.
                lcSql = lcSql + " GROUP BY MARKETSTATUS_H ";
                lcSql = lcSql + "  ,ROUND(HAIRCUT) ";
                lcSql = lcSql + "  ,VALUE_FACTOR_Y ";
                lcSql = lcSql + "  ,BENEFICIARY_NAME ";
                lcSql = lcSql + "  ,SCRIPCODE ";
                lcSql = lcSql + "  ,SCRIP_NAME ";

                // The second branch repeats the first but keeps the real BEN_ACCOUNT and does not
                // subtract TRANSIT_T_PLUS_0. Example: ledger 100, D+0 5, allocated 20 gives 95 -
                // 20 = 75 >= 0, so 95 counts.
                lcSql = lcSql + " UNION SELECT BEN_ACCOUNT ";
                lcSql = lcSql + "  ,SCRIPCODE ";
                lcSql = lcSql + "  ,SCRIP_NAME ";
                lcSql = lcSql + "  ,BENEFICIARY_NAME ";
                lcSql = lcSql + "  ,NVL(SUM(CASE WHEN (LEDGERBALANCE -  D_PLUS_0  ) - DEMAT_ALLOCATED_RATE >= 0 ";
                lcSql = lcSql + " THEN CASE WHEN (LEDGERBALANCE - D_PLUS_0 ) <= 0 THEN 0 ELSE LEDGERBALANCE - D_PLUS_0 END ";
                lcSql = lcSql + "  ELSE 0 END),0) OPEN_POSITION ";
                lcSql = lcSql + "  ,NVL(SUM(CASE WHEN (LEDGERBALANCE -  D_PLUS_0  ) - DEMAT_ALLOCATED_RATE >= 0  ";
                lcSql = lcSql + " THEN CASE WHEN (LEDGERBALANCE - D_PLUS_0 ) <= 0 THEN 0 ELSE LEDGERBALANCE - D_PLUS_0 END ";
                lcSql = lcSql + "  ELSE 0 END),0) OPEN_POSITION_WITHOUT_MARGIN ";
                lcSql = lcSql + " ,MARKETSTATUS_H ";

                lcSql = lcSql + " ,HAIRCUT ";
                lcSql = lcSql + " ,VALUE_FACTOR_Y ";


                lcSql = lcSql + " FROM (SELECT DDHT_DP_ID BEN_ACCOUNT ";
                lcSql = lcSql + "  ,DPHT_CM_BP_ID CM_TRD_ACCOUNT ";
                lcSql = lcSql + "  ,ISIN_CD SCRIPCODE ";
                lcSql = lcSql + "  ,SCRIP_CD SCRIP_NAME ";
                lcSql = lcSql + "  ,HOLD_QTY LEDGERBALANCE ";
                lcSql = lcSql + "  ,TRANSIT_T_PLUS_0 ";

                lcSql = lcSql + "  ,(NVL(DEMAT_SELL_QTY_T_PLUS_0,0) ";
                lcSql = lcSql + "  + NVL(DEMAT_SELL_QTY_T_PLUS_1,0) ";
                lcSql = lcSql + "  + NVL(DEMAT_PLEDGE_QTY_T_PLUS_0,0)  ";
                lcSql = lcSql + "  + NVL(DEMAT_PLEDGE_QTY_T_PLUS_1,0) ";
                lcSql = lcSql + "  + NVL(DEMAT_UCT_QTY_T_PLUS_0,0) ";
                lcSql = lcSql + "  + NVL(DEMAT_UCT_QTY_T_PLUS_1,0)) ";
                lcSql = lcSql + " DEMAT_ALLOCATED_RATE ";

                lcSql = lcSql + "  ,BEN_ELTALIO_FIRM_NO BEN_TM_BROKER_NO ";
                lcSql = lcSql + "  ,BRANCH_CODE  BEN_BRANCH_CD ";
                lcSql = lcSql + "  ,BEN_ELTALIO_ID_FIRST_HOLDER BENEFICIARY_NAME ";
                lcSql = lcSql + "  ,BEN_ACCOUNT_NAME BENEFICIARY_NAME ";
                lcSql = lcSql + "  ,NVL(DMAT_DP_TRAN_CHRG,0) DEMAT_COST ";
                lcSql = lcSql + "  ,BENEFREE ";
                lcSql = lcSql + "  ,NEPAL ";
                lcSql = lcSql + "  ,D_PLUS_0 ";
                lcSql = lcSql + "  ,NON_MARGIN_RATE ";
                lcSql = lcSql + "  , MARKETSTATUS_H ";
                lcSql = lcSql + "  ,ISIN_SETTLEMENT_DATE ";
                lcSql = lcSql + "  ,RATE HAIRCUT ";
                lcSql = lcSql + "  ,VALUE_FACTOR_Y ";
                lcSql = lcSql + "  ) ";
                lcSql = lcSql + " WHERE BEN_TM_BROKER_NO='" + loLdcommon.gcFirmnumber + "'";
                lcSql = lcSql + " AND TRUNC(ISIN_SETTLEMENT_DATE) >= TO_DATE('" + tdTransactiondate.ToString("dd/MMM/yyyy") + "' ";
                lcSql = lcSql + "  ,'DD/MON/YYYY') ";
                lcSql = lcSql + " AND TRUNC(ISIN_SETTLEMENT_DATE) <= TO_DATE('" + tdTransactiondate.ToString("dd/MMM/yyyy") + "' ";
                lcSql = lcSql + "  ,'DD/MON/YYYY') ";
                // This filter matches the first branch except that transit is left out of the net.
                lcSql = lcSql + "  AND (((LEDGERBALANCE - D_PLUS_0 ) - (DEMAT_ALLOCATED_RATE) >0) ";
                lcSql = lcSql + "  OR  (LEDGERBALANCE - D_PLUS_0  >0 AND BEN_ACCOUNT_TAG='999' AND   ";
                lcSql = lcSql + "  ((NVL(DEMAT_SELL_QTY_T_PLUS_0,0)  ";
                lcSql = lcSql + "  + NVL(DEMAT_SELL_QTY_T_PLUS_1,0) ";
                lcSql = lcSql + "  + NVL(DEMAT_PLEDGE_QTY_T_PLUS_0,0)  ";
                lcSql = lcSql + "  + NVL(DEMAT_PLEDGE_QTY_T_PLUS_1,0)  ";
                lcSql = lcSql + "  + NVL(DEMAT_UCT_QTY_T_PLUS_0,0)  ";
                lcSql = lcSql + "  + NVL(DEMAT_UCT_QTY_T_PLUS_1,0)))>=0  ";
                lcSql = lcSql + "  ) ";
                lcSql = lcSql + "  ) ";

                lcSql = lcSql + " GROUP BY MARKETSTATUS_H ";
                lcSql = lcSql + "  ,ROUND(HAIRCUT) ";
                lcSql = lcSql + "  ,VALUE_FACTOR_Y ";
                lcSql = lcSql + "  ,BENEFICIARY_NAME ";
                lcSql = lcSql + "  ,SCRIPCODE ";
                lcSql = lcSql + "  ,SCRIP_NAME ";

                // Only when tnIgnoreSebimtf is 1, a third branch adds positions taken directly
                // from BEN_LEDGER, already summed from its OPEN_POSITION column.
                if (tnIgnoreSebimtf == 1)
                {
                    lcSql = lcSql + " UNION SELECT BEN_ACCOUNT ";
                    lcSql = lcSql + "  ,SCRIPCODE ";
                    lcSql = lcSql + "  ,SCRIPNAME SCRIP_NAME ";
                    lcSql = lcSql + "  ,BENEFICIARY_NAME ";
                    lcSql = lcSql + "  ,NVL(SUM(OPEN_POSITION),0) OPEN_POSITION ";
                    lcSql = lcSql + "  ,NVL(SUM(OPEN_POSITION),0) OPEN_POSITION_WITHOUT_MARGIN ";
                    lcSql = lcSql + "  ,MKTSTAT_H ";
                    lcSql = lcSql + "  ,HAIRCUT ";
                    lcSql = lcSql + "  ,VALUE_FACTOR_Y ";
                    lcSql = lcSql + "  FROM BEN_LEDGER ";
                    lcSql = lcSql + "  WHERE 1=1 ";
                    // The branch lists built above limit this branch to the listed firm codes.
                    lcSql = lcSql + "  AND ELTALIO_FIRM_NO IN (" + lcfirm + ")";
                    lcSql = lcSql + " AND ISIN_SETTLEMENT_DATE >= TO_DATE('" + tdTransactiondate.ToString("dd/MMM/yyyy") + "' ";
                    lcSql = lcSql + "  ,'DD/MON/YYYY') ";
                    lcSql = lcSql + " AND ISIN_SETTLEMENT_DATE <= TO_DATE('" + tdTransactiondate.ToString("dd/MMM/yyyy") + "' ";
                    lcSql = lcSql + "  ,'DD/MON/YYYY') ";
                    // Only ledger rows with these TYPE codes, COMPLETE_FLAG 0 and a non-zero
                    // OPEN_POSITION are added.
                    lcSql = lcSql + "  AND (TYPE IN('160','150','170','180')) ";
                    lcSql = lcSql + "  AND COMPLETE_FLAG=0 ";
                    lcSql = lcSql + "  AND OPEN_POSITION <> 0 ";
                    lcSql = lcSql + "  GROUP BY MKTSTAT_H ";
                    lcSql = lcSql + "  ,ROUND(HAIRCUT) ";
                    lcSql = lcSql + "  ,VALUE_FACTOR_Y ";
                    lcSql = lcSql + "  ,BENEFICIARY_NAME ";
                    lcSql = lcSql + "  ,BEN_ACCOUNT ";
                    lcSql = lcSql + "  ,SCRIPCODE ";
                    lcSql = lcSql + "  ,SCRIPNAME ";
                }

                // lcDealertobedeleted is either empty or the CM_TRD_ACCOUNT clause built from the
                // control table.
                lcSql = lcSql + lcDealertobedeleted;

                // Rows with PAY_TYPE 'POA' sort after all others, then by beneficiary name and
                // scrip code.
                lcSql = lcSql + " ORDER BY CASE WHEN PAY_TYPE='POA' THEN 2 ELSE 1 END,BENEFICIARY_NAME,SCRIPCODE";

                loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                int lncnt = loLdcommon.moDataadapter.Fill(ldt_dmbflagvalues);

                // An empty result is treated as a failure: null comes back with a message, even
                // though every earlier check passed.
                if (ldt_dmbflagvalues.Rows.Count == 0)
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    loLdcommon.gcErrormessage = "NO DETAILS FOUND FOR SELECTED CRITERIA";
                    return null;

                }
                // A primary key on BEN_ACCOUNT lets Rows.Find look up an account's position. If
                // two result rows share a BEN_ACCOUNT, setting the key throws and the catch block
                // returns null.
                ldt_dmbflagvalues.PrimaryKey = new DataColumn[] { ldt_dmbflagvalues.Columns["BEN_ACCOUNT"] };
                // Loop state: lcoldbenaccount is the account of the current run of rows, ldr is
                // its position row, lntotalofbenamount is its OPEN_POSITION, and lnbenamount is
                // the value allocated to it so far.
                string lcoldbenaccount = string.Empty;
                double lnbenamount = 0;
                double lntotalofbenamount = 0;
                DataRow ldr = null;
                for (int lnCnt = 0; lnCnt <= ldtitem.Rows.Count - 1; lnCnt++)
                {
                    // Rows with a blank scripname are skipped, as are rows flagged "L" in the
                    // check below.
                    if (!string.IsNullOrEmpty(Convert.ToString(ldtitem.Rows[lnCnt]["scripname"])))
                    {
                        if (!string.IsNullOrEmpty(Convert.ToString(ldtitem.Rows[lnCnt]["scripname"])))
                        {
                            if (Convert.ToString(ldtitem.Rows[lnCnt]["flag"]) != "L")
                            {
                                // Because && binds tighter than ||, a row passes when
                                // tnPoaAccounttransfer is 0, or when it is 1 and PAY_TYPE is
                                // "BEN". Any other value skips every row.
                                if (tnPoaAccounttransfer == 0 || tnPoaAccounttransfer == 1 && Convert.ToString(ldtitem.Rows[lnCnt]["PAY_TYPE"]) == "BEN")
                                {
                                    // Pure sell rows, with SELLQTY non-zero and PURQTY 0, are
                                    // skipped; all other rows go on.
                                    if (Convert.ToDouble(ldtitem.Rows[lnCnt]["SELLQTY"]) == 0 || Convert.ToDouble(ldtitem.Rows[lnCnt]["PURQTY"]) != 0)
                                    {
                                        // Totals are kept per run of consecutive rows with the
                                        // same BEN_ACCOUNT. When the account differs from the
                                        // previous row's, the position is looked up again and the
                                        // allocated amount restarts at 0.
                                        if (lcoldbenaccount != Convert.ToString(ldtitem.Rows[lnCnt]["BEN_ACCOUNT"]))
                                        {
                                            lcoldbenaccount = Convert.ToString(ldtitem.Rows[lnCnt]["BEN_ACCOUNT"]);
                                            // An account missing from the query result gets a
                                            // total of 0, so none of its ordinary rows can pass
                                            // the threshold test below.
                                            ldr = ldt_dmbflagvalues.Rows.Find(lcoldbenaccount);
                                            if (ldr != null)
                                            {
                                                lntotalofbenamount = Convert.ToDouble(ldr["OPEN_POSITION"]);
                                            }
                                            else
                                            {
                                                lntotalofbenamount = 0;
                                            }
                                            lnbenamount = 0;

                                        }
                                        // Available quantity is QTY - TRANSITBALANCE -
                                        // MORTGAGEBALANCE. Only rows with a positive available
                                        // quantity and a flag other than UCP or PDS are measured
                                        // against the position.
                                        if ((Convert.ToDouble(ldtitem.Rows[lnCnt]["QTY"]) - Convert.ToDouble(ldtitem.Rows[lnCnt]["TRANSITBALANCE"]) - Convert.ToDouble(ldtitem.Rows[lnCnt]["MORTGAGEBALANCE"])) > 0
                                            && Convert.ToString(ldtitem.Rows[lnCnt]["flag"]) != "UCP"
                                            && Convert.ToString(ldtitem.Rows[lnCnt]["flag"]) != "PDS")
                                        {
                                            double lnbenamount1 = Convert.ToDouble(ldtitem.Rows[lnCnt]["rate"]);
                                            // A row is allocated when value remains and either
                                            // both thresholds are 0 or only tnIgnoreamount is set
                                            // and exceeded; or the position exceeds
                                            // tnIgnorePoaamount on a POA account; or it exceeds
                                            // tnIgnoreamount on a BEN account. Example:
                                            // tnIgnoreamount 1000, POA threshold 0, position 800
                                            // means no clause holds, so the row stays at 0.
                                            if ((lnbenamount < lntotalofbenamount && ((lntotalofbenamount > tnIgnoreamount && tnIgnoreamount != 0 && tnIgnorePoaamount == 0) || (tnIgnoreamount == 0 && tnIgnorePoaamount == 0)))
                                                || (lntotalofbenamount > tnIgnorePoaamount && tnIgnorePoaamount != 0 && Convert.ToString(ldr["PAY_TYPE"]) == "POA")
                                                || (lntotalofbenamount > tnIgnoreamount && tnIgnoreamount != 0 && Convert.ToString(ldr["PAY_TYPE"]) == "BEN"))
                                            {
                                                // The row's value is its available quantity times
                                                // the per-unit rate.
                                                double lnlvalue = (Convert.ToDouble(ldtitem.Rows[lnCnt]["QTY"]) - Convert.ToDouble(ldtitem.Rows[lnCnt]["TRANSITBALANCE"]) - Convert.ToDouble(ldtitem.Rows[lnCnt]["MORTGAGEBALANCE"])) * lnbenamount1;
                                                double lnvalueofshares = lnbenamount + lnlvalue;
                                                // Both sides are rounded to 2 decimals before
                                                // comparing. Example: position 10,000, already
                                                // allocated 6,000, 30 units at 100 gives 9,000 <=
                                                // 10,000, so all 30 are deliverable and the
                                                // allocated amount becomes 9,000.
                                                if (Math.Round(lnvalueofshares, 2) <= Math.Round(lntotalofbenamount, 2))
                                                {
                                                    lnbenamount = lnbenamount + ((Convert.ToDouble(ldtitem.Rows[lnCnt]["QTY"]) - Convert.ToDouble(ldtitem.Rows[lnCnt]["TRANSITBALANCE"]) - Convert.ToDouble(ldtitem.Rows[lnCnt]["MORTGAGEBALANCE"])) * lnbenamount1);
                                                    ldtitem.Rows[lnCnt]["deliverable"] =
                                                    Math.Abs(Convert.ToDouble(ldtitem.Rows[lnCnt]["QTY"])
                                                    - Convert.ToDouble(ldtitem.Rows[lnCnt]["TRANSITBALANCE"])
                                                    -
                                                    Convert.ToDouble(ldtitem.Rows[lnCnt]["MORTGAGEBALANCE"]));
                                                }
                                                else
                                                {
                                                    // The row would go over the position, so only the
                                                    // remaining value is converted to whole units.
                                                    // Continuing the example: a next row of 20 units at
                                                    // 100 gives 11,000 > 10,000, the remainder is 1,000,
                                                    // and reqQty = floor(1000 / 100) = 10.
                                                    double lnBalQty = lntotalofbenamount - lnbenamount;
                                                    double reqQty = Math.Floor(lnBalQty / lnbenamount1);
                                                    // The position counts as fully used once at least
                                                    // one unit fits. If reqQty is 0, the allocated
                                                    // amount is left unchanged.
                                                    if (reqQty > 0)
                                                    {
                                                        lnbenamount = lntotalofbenamount;
                                                    }
                                                    // With tnIgnorePartialdelivery at 0, only the fitted
                                                    // units are delivered. Any other value delivers the
                                                    // whole available quantity even though it goes over
                                                    // the position.
                                                    if (tnIgnorePartialdelivery == 0)
                                                    {
                                                        ldtitem.Rows[lnCnt]["deliverable"] = Math.Abs(reqQty);
                                                    }
                                                    else
                                                    {
                                                        ldtitem.Rows[lnCnt]["deliverable"] =
                                                        Math.Abs(Convert.ToDouble(ldtitem.Rows[lnCnt]["QTY"])
                                                        - Convert.ToDouble(ldtitem.Rows[lnCnt]["TRANSITBALANCE"])
                                                        -
                                                        Convert.ToDouble(ldtitem.Rows[lnCnt]["MORTGAGEBALANCE"]));
                                                    }
                                                    // When the deliverable differs from the available
                                                    // quantity, one unit is added. In the example 10
                                                    // becomes 11; with a remainder of 50 at rate 100,
                                                    // reqQty is 0 and the row still gets 1.
                                                    if ((Convert.ToDouble(ldtitem.Rows[lnCnt]["QTY"])
                                                        - Convert.ToDouble(ldtitem.Rows[lnCnt]["TRANSITBALANCE"])
                                                        - Convert.ToDouble(ldtitem.Rows[lnCnt]["MORTGAGEBALANCE"])) !=
                                                        Convert.ToDouble(ldtitem.Rows[lnCnt]["deliverable"]))
                                                    {
                                                        ldtitem.Rows[lnCnt]["deliverable"] = Math.Abs(Convert.ToDouble(ldtitem.Rows[lnCnt]["deliverable"]) + 1);
                                                    }
                                                }
                                            }
                                        }
                                        else if (Convert.ToString(ldtitem.Rows[lnCnt]["flag"]) == "UCP" || Convert.ToString(ldtitem.Rows[lnCnt]["flag"]) == "PDS")
                                        {
                                            // UCP and PDS rows always get their full available
                                            // quantity, made positive by Math.Abs, with no
                                            // threshold test and nothing added to the allocated
                                            // amount.
                                            ldtitem.Rows[lnCnt]["deliverable"] =
                                            Math.Abs(Convert.ToDouble(ldtitem.Rows[lnCnt]["QTY"])
                                            - Convert.ToDouble(ldtitem.Rows[lnCnt]["TRANSITBALANCE"])
                                            -
                                            Convert.ToDouble(ldtitem.Rows[lnCnt]["MORTGAGEBALANCE"]));
                                        }
                                    }
                                }
                            }
                        }
                    }

                }
                // AcceptChanges marks all edits as unchanged, so the returned table carries no
                // pending row states.
                ldtitem.AcceptChanges();
                // The output is sorted again by trandate, seg, slipno, flag and scripname for the
                // caller.
                ldtitem.DefaultView.Sort = "trandate,seg,slipno,flag,scripname";
                ldtitem = ldtitem.DefaultView.ToTable();
                // The DataSet holds the item table first and the position table second; callers
                // rely on this order.
                ds.Tables.Add(ldtitem);

                ds.Tables.Add(ldt_dmbflagvalues);
                // The message keeps the "OK" prefix convention and appends the position row count,
                // for example "OK COUNT IS -12".
                loLdcommon.gcErrormessage = "OK COUNT IS -" + ldt_dmbflagvalues.Rows.Count.ToString();
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                return ds;
            }
            catch (Exception ex)
            {
                // A line number is reported only when the trace ends with ":line n", which needs
                // debug symbols. The number comes from the first ":line" match in the trace, that
                // is the innermost frame; otherwise 0 is reported.
                int intLineNo = 0;
                // Get stack trace for the exception with source file information
                if (Regex.IsMatch(ex.StackTrace.ToString(), @":line \d+$") == true)
                {
                    if (Regex.Match(ex.StackTrace.ToString(), @":line \d+$").Index > 0)
                    {
                        intLineNo = Convert.ToInt32(Regex.Match(ex.StackTrace, @":line (\d+)").Groups[1].Value);
                    }
                }
                // The message gives the exception text, the method name and the line number, for
                // example "WARNING! ERROR: <message>", a newline, then "METHOD: Autobenformula,
                // LINE: 0".
                loLdcommon.gcErrormessage = "WARNING! ERROR: " + ex.Message + System.Environment.NewLine + "METHOD: " + MethodBase.GetCurrentMethod().Name + ", LINE: " + intLineNo;
                // The log entry also gets the firm number, the user id and lcSql, so the statement
                // built last before the failure is recorded with it.
                loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace.ToString(), loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, lcSql);
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // As on every other failure path, null comes back after the connection is closed,
                // and gcErrormessage carries the reason.
                return null;
            }
        }
    }
}
