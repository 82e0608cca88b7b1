/*
 * Builds and runs Oracle-style SQL (decode, nvl, to_char, (+) joins) for the current user's firm,
 * and returns the first table of each result: settlement text blocks, allocation rows, exposure
 * date/exchange keys and calendar date ranges. The constructor first prepares the connection state
 * held in ObjlclsClass through DBConnection.Initconnection, then fetches the Database that every
 * query method uses. Each query method writes to the shared fields cFillText, cmdTmp and DSobj, so
 * one instance should not run two queries at the same time. The firm number is concatenated into
 * the SQL text. Only getSettlement's exchange list goes in as bound parameters.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Ldcommon;
using System.Web.Configuration;
using System.Web.UI;


namespace DAL
{
    public partial class DALContractFileGen
    {
        Database oDB;
        Model.modUser CurrUserObj;
        private DataSet DSobj = null;
        private string cSqlQuery = string.Empty;
        private DbCommand cmdTmp = null;
        private string cFillText = null;
        /// <summary>
        /// Branch and session state passed to DBConnection.Initconnection. GetClient reads its
        /// branch fields and hands it to DBConnection.Kill afterwards.
        /// </summary>
        private ldclasslibrary ObjlclsClass = null;
        public DALContractFileGen(Model.modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
            ObjlclsClass = new ldclasslibrary();
            // Runs before GetDatabase. The returned text is kept only in this local.
            String ERROR = DBConnection.Initconnection(CurrUserObj, ObjlclsClass, "");
            oDB = DBHelper.GetDatabase(CurrUserObj);
        }

        /// <summary>
        /// Returns one column, Useretranoe, per grouped settlement row. Each value is a CR-LF
        /// separated block of ':16R:BENM', then ':95Q::SELL//IN' followed by the depository, then
        /// 'NAME/' with the buyer name. Rows are kept only when they fall in the date range, belong
        /// to the user's firm, have participant CURROUT and current tag 1, use the client's default
        /// bank-wise account and match one of the listed exchanges. Output is ordered by
        /// CAMS_COL11.
        /// </summary>
        public DataTable getSettlement(DateTime ldStartDate, DateTime ldEndDate, String ExchangeDet)
        {
            try
            {
                cFillText = " SELECT ";
                // instr returns 0 when 'CDSL' is absent, so decode gives NSDL. A CP_ID with 'CDSL'
                // at position 5 gives 5, so decode gives CDSL. The buyer name is trimmed and
                // right-padded with spaces to exactly 35 characters.
                cFillText += "    trim(':16R:BENM' || chr(13) || chr(10) || ':95Q::SELL' || '//IN'|| decode((instr(gs.CP_ID,'CDSL') ), 0, 'NSDL', 'CDSL')      || chr(13) || chr(10) ||'NAME' || '/'||rpad(trim(gs.BUYERNAME),35,' ')) AS Useretranoe ";
                cFillText += " from ";
                cFillText += "   get_settlements_net gs,client_bank_dets cbd,client_master cm ";
                cFillText += "   , ( SELECT distinct client_code, ACCT_ID, BNCMPNYA, SEGMENT, CAMS_COL11, famcode FROM CMBP_INFO ) CL, Client1 CL1 ";
                // The (+) makes CMBP_INFO the optional side, matched on client code characters 4
                // to 18. The later equality tests on cl columns still drop rows that found no
                // match.
                cFillText += "   where substr(gs.clientcode,4,15)= cl.ACCT_ID(+) ";
                cFillText += "   AND cl.client_code = cm.cl_code ";
                cFillText += "   and cm.cl_code=cbd.clientcode and cbd.bankwise='Y' and cbd.defbnk='Y' and cm.cl_code=gs.clientcode and gs.currenttag = 1 and gs.participant LIKE 'CURROUT' ";
                cFillText += "   and gs.bnkacct =   gs.clientaccnt and gs.segment=cl.SEGMENT and gs.exchange = cl.BNCMPNYA and Cl1.cl_code = cm.cl_code and cl1.acctcode = cbd.acctnumber and cl.CAMS_COL11 is not null and cl.famcode is not null ";
                // The dates are embedded as text literals for the database to convert. In a .NET
                // format string, '/' and MMM follow the current culture, so the text depends on
                // that culture's date separator and month abbreviations.
                cFillText = cFillText + "   and gs.calcdate between '" + ldStartDate.ToString("dd/MMM/yyyy") + "' ";
                cFillText = cFillText + " and '" + ldEndDate.ToString("dd/MMM/yyyy") + "' ";
                cFillText = cFillText + "   and gs.firmno = '" + CurrUserObj.FirmNumber + "' and gs.exchange in (";
                // Each listed exchange gets its own placeholder. "'NSE','BSE'" becomes NSE and BSE
                // bound as exchange0 and exchange1, with BuildParameterName adding the provider's
                // prefix. A null or empty list yields one empty-string parameter.
                string[] exchanges = SplitInList(ExchangeDet);
                cFillText += string.Join(", ", exchanges.Select((v, i) => oDB.BuildParameterName("exchange" + i)));
                // The GROUP BY repeats the decode and rpad expressions so the selected expression
                // is valid under grouping. The other grouping columns give one row per distinct
                // combination, so identical text blocks can appear more than once.
                cFillText += ")   group by cl.CAMS_COL11, cl.famcode, cl.SEGMENT, gs.calcdate, gs.categoryid, gs.exchange,cbd.bankmast, cbd.acctnumber, gs.firmno, cl.BNCMPNYA, cbd.country,exch, decode((instr(gs.CP_ID,'CDSL') ), 0, 'NSDL', 'CDSL'), rpad(trim(gs.BUYERNAME),35,' ')    ORDER BY CAMS_COL11 ";

                cmdTmp = oDB.GetSqlStringCommand(cFillText);
                // The parameter names must match the placeholders built above, index for index.
                for (int i = 0; i < exchanges.Length; i++)
                    oDB.AddInParameter(cmdTmp, "exchange" + i, DbType.String, exchanges[i]);
                DSobj = oDB.ExecuteDataSet(cmdTmp);
            }
            finally
            {
                if (cmdTmp != null)
                    cmdTmp.Dispose();
            }
            // Reached only after ExecuteDataSet succeeds, because an exception passes through the
            // finally block.
            return DSobj.Tables[0];
        }

        /// <summary>
        /// Splits on commas, trims each piece, then strips one pair of surrounding single quotes
        /// and turns doubled quotes into one. " 'NSE', 'O''X' ,BSE" gives NSE, O'X and BSE. A lone
        /// "'" is kept as it is because it is shorter than 2 characters. Commas inside quotes still
        /// split.
        /// </summary>
        private static string[] SplitInList(string list)
        {
            return (list ?? string.Empty).Split(',')
                .Select(v => v.Trim())
                .Select(v => v.Length >= 2 && v.StartsWith("'") && v.EndsWith("'") ? v.Substring(1, v.Length - 2).Replace("''", "'") : v)
                .ToArray();
        }

        /// <summary>
        /// Returns NSE rows from citi_allocation_seg for the firm, ordered by trdcentr and then
        /// rowdated. The filter uses the integer part of dmflt: a dmflt of 0.75 truncates to 0 and
        /// is excluded, while 1.239 is kept and shown as 1.23. clspr and bsrt are cut to 4
        /// decimals, avgrt and dmflt to 2.
        /// </summary>
        public DataTable getSettle()
        {
            try
            {
                cFillText = " select basedon, undelygcode, strklvl, rttp, instrm, expdt, isin, trunc(clspr,4) clspr, trunc(avgrt,2) avgrt, trunc(bsrt,4) bsrt, trunc(dmflt,2) dmflt, rmrk,bnkacct,txs,ptfb from ";
                cFillText += " citi_allocation_seg d where firmno = " + CurrUserObj.FirmNumber + " ";
                cFillText += " and trunc(dmflt) != 0 and dmflt is not null and stdexchange = 'NSE' ";
                cFillText += " order by trdcentr,rowdated";
                cmdTmp = oDB.GetSqlStringCommand(cFillText);
                DSobj = oDB.ExecuteDataSet(cmdTmp);
            }
            finally
            {
                if (cmdTmp != null)
                    cmdTmp.Dispose();
            }
            return DSobj.Tables[0];
        }

        /// <summary>
        /// Returns the column items holding distinct keys of the form exposure date (dd/Mon/yyyy) +
        /// '_' + exchange, with ccseg used when the exchange is null. The keys come from the union
        /// of the margin exposure and loan detail tables within the date range.
        /// </summary>
        public DataTable GetClient(DateTime startDate, DateTime endDate)
        {
            cmdTmp = null;
            DataSet ldRate = null;
            string ssql = string.Empty;
            string cCurrBranchcondition = string.Empty;
            string cCurrsubBranchcondition = string.Empty;
            string cBranchall = string.Empty;
            int i;


            try
            {
                //To Handle TabOffice
                if (ObjlclsClass.gcBranchid.Substring(0, 1) == "T" && ObjlclsClass.gcBranchid != "TOFF")
                {
                    // Builds OR lists over gaSubbranchho and stops at the first blank following
                    // entry. ["B1","B2",""] traces to "and ( branchcode = 'B1'  or  branchcode =
                    // 'B2' )": at i=0 the next entry B2 is non-blank, so " or " is added, and at
                    // i=1 the next entry is blank, so the loop breaks. An empty array gives "and
                    // ()".
                    if (ObjlclsClass.gnSubho == 1)
                    {
                        cCurrBranchcondition = "and (";
                        cCurrsubBranchcondition = "and (";
                        cBranchall = "and (";
                        for (i = 0; i < ObjlclsClass.gaSubbranchho.Length; i++)
                        {
                            cCurrBranchcondition = cCurrBranchcondition + " branchcode = '" + ObjlclsClass.gaSubbranchho[i] + "' ";
                            cCurrsubBranchcondition = cCurrsubBranchcondition + " subbroker = '" + ObjlclsClass.gaSubbranchho[i] + "' ";
                            cBranchall = cBranchall + " a1.subbroker = '" + ObjlclsClass.gaSubbranchho[i] + "' ";

                            if (i + 1 <= ObjlclsClass.gaSubbranchho.Length - 1)
                            {
                                if (ObjlclsClass.gaSubbranchho[i + 1].Trim() != string.Empty)
                                {
                                    cCurrBranchcondition = cCurrBranchcondition + " or ";
                                    cCurrsubBranchcondition = cCurrsubBranchcondition + " or ";
                                    cBranchall = cBranchall + " or ";
                                }
                                else
                                {
                                    cCurrBranchcondition = cCurrBranchcondition + "";
                                    cCurrsubBranchcondition = cCurrsubBranchcondition + "";
                                    cBranchall = cBranchall + "";
                                    break;
                                }
                            }
                        }
                        cCurrBranchcondition = cCurrBranchcondition + ")";
                        cCurrsubBranchcondition = cCurrsubBranchcondition + ")";
                        cBranchall = cBranchall + ")";
                    }
                    else
                    {
                        // With no sub-branch list, each condition compares against the single
                        // gcBranchcode in quotes.
                        cCurrBranchcondition = " and branchcode in '" + ObjlclsClass.gcBranchcode + "' ";
                        cCurrsubBranchcondition = "and subbroker in '" + ObjlclsClass.gcBranchcode + "' ";
                        cBranchall = "and a1.subbroker in '" + ObjlclsClass.gcBranchcode + "' ";
                    }
                }

                //To Handle Operator filter
                cCurrBranchcondition = ObjlclsClass.Loginoperatorfilter("rl1", "rl", 1, true);



                // The sort is on text, so keys order by day digits first: every day 01 comes
                // before any day 02, whatever the month.
                ssql = " select exposuredate items from (";
                ssql = ssql + " (select distinct to_char(exposuredate,'dd/Mon/yyyy') || '_' || nvl(r1.exchange,ccseg) as exposuredate from client_master rl ";
                ssql = ssql + " left outer join cmbp_mtfexposure r1 on rl.firmno = r1.firmno and rl.cl_code= r1.clientcode ";
                // Dates go in as yyyyMMdd and are read back by to_date with 'yyyymmdd', so this
                // query does not depend on the session date format. trunc lets any time on the end
                // date match.
                ssql = ssql + " where rl.firmno = " + CurrUserObj.FirmNumber + " and trunc(exposuredate) between to_date('" + startDate.ToString("yyyyMMdd") + "','yyyymmdd')";
                ssql = ssql + " and to_date('" + endDate.ToString("yyyyMMdd") + "','yyyymmdd') " + cCurrsubBranchcondition + cCurrBranchcondition + ")";


                ssql = ssql + " UNION ";


                // Loan-security clients are joined on client code alone, not on firm.
                ssql = ssql + " (select distinct to_char(exposuredate,'dd/Mon/yyyy') || '_' || nvl(r1.exchange,ccseg) as exposuredate from loansec_client_master rl ";
                ssql = ssql + " left outer join mtmproc_loan_details r1 on rl.clientcode = r1.clientcode ";
                ssql = ssql + " where rl.firmno = " + CurrUserObj.FirmNumber + " and trunc(exposuredate) between to_date('" + startDate.ToString("yyyyMMdd") + "','yyyymmdd')";
                ssql = ssql + " and to_date('" + endDate.ToString("yyyyMMdd") + "','yyyymmdd') " + cBranchall + cCurrBranchcondition + ")";


                ssql = ssql + " ) ";
                ssql = ssql + " group by exposuredate";
                ssql = ssql + " order by exposuredate";



                cmdTmp = oDB.GetSqlStringCommand(ssql);
                ldRate = oDB.ExecuteDataSet(cmdTmp);
            }

            finally
            {
                if (cmdTmp != null) cmdTmp.Dispose();
                // Runs on success and on failure, after the command is disposed.
                DBConnection.Kill(ObjlclsClass);
            }
            return ldRate.Tables[0];

        }


        /// <summary>
        /// Returns one column, range, holding "calcdate-nextdate" as dd/Mon/yyyy text for segment 1
        /// calendar rows of the firm. With no ORDER BY, the database decides the row order.
        /// </summary>
        public DataTable getDateRange(DateTime ldStartDate, DateTime ldEndDate)
        {
            try
            {
                cFillText = "   select to_char(calcdate,'dd/Mon/yyyy')||'-'||to_char(nextdate,'dd/Mon/yyyy') range ";
                cFillText += "   from comp_calexchwise where seg = 1 ";
                // Uses the same culture-dependent date literals as getSettlement.
                cFillText += "   and calcdate between '" + ldStartDate.ToString("dd/MMM/yyyy") + "' and '" + ldEndDate.ToString("dd/MMM/yyyy") + "' ";
                cFillText += "   and firmno = " + CurrUserObj.FirmNumber + "";

                cmdTmp = oDB.GetSqlStringCommand(cFillText);
                DSobj = oDB.ExecuteDataSet(cmdTmp);
            }
            finally
            {
                if (cmdTmp != null)
                {
                    cmdTmp.Dispose();
                }
            }
            return DSobj.Tables[0];
        }


    }
}
