/*
 * Three methods of the partial class clsClientInformation each run one parameterized Oracle query
 * and return a DataTable. They share the ldclasslibrary object the caller passes in, which carries
 * the connection, firm number, user id and data adapter. Each method takes the same path: refuse a
 * connection that is not open, refuse a 32-bit process on a 64-bit OS and close the connection,
 * build the SQL, bind values by name, fill a new table through an adapter stored on the shared
 * object, then set gcErrormessage. Any exception inside the try becomes a message with the method
 * name and a line number parsed from the stack trace, and is written through WriteToErrorLog with
 * the SQL text. The caller must open gcConn before each call, since the bitness guard, and an
 * empty result in two of the methods, close it on return.
 */
using Ldcommon;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Data;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace DAL
{
    /// <summary>
    /// Reads one client's data for the back office. Every method reports through the shared
    /// ldclasslibrary. gcErrormessage holds either the failure text or the fetched row count, and
    /// moDataadapter is replaced on each call.
    /// </summary>
    public partial class clsClientInformation : DalDispose
    {
        #region getCommodityItemdet

        /// <summary>
        /// Returns the distinct settlement prices of the client's open commodity futures positions
        /// for the firm in gcFirmnumber. An empty result comes back as an empty table with "Records
        /// Fetched: 0", not as null, and the connection stays open.
        /// </summary>
        public DataTable getCommodityItemdet(string tcClientCode, ldclasslibrary loldclasslibrary)
        {

            // A closed connection is not reopened here. The caller gets null and the message, and
            // the connection state is left as it was.
            if (loldclasslibrary.gcConn.State != ConnectionState.Open)
            {
                // Only the Open state passes this test; Closed, Broken, Connecting and every other
                // state end here with the same text.
                loldclasslibrary.gcErrormessage = "Connection Is Not Open";
                // Null is the only failure signal the caller gets, and gcErrormessage tells which
                // guard fired.
                return null;
            }

            // A 32-bit process on a 64-bit OS is refused before any query runs, and the connection
            // is closed, so the caller must reopen it before the next call.
            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                // This refusal is recorded only in gcErrormessage; nothing is written to the error
                // log on this path.
                loldclasslibrary.gcErrormessage = "Reconfigure/Create a 64-Bit Application Pool and application,Please verify step 13. Refer Reconfiguring and Creating 64-Bit Application section in Installation Document.";
                // Close runs only when the connection is open, the same condition the first guard
                // already required.
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    // After this Close, every later call that shares this ldclasslibrary returns
                    // "Connection Is Not Open" until the caller reopens gcConn.
                    loldclasslibrary.gcConn.Close();
                }
                return null;
            }

            // Declared outside the try so the catch block can pass the same SQL text to
            // WriteToErrorLog.
            string strsql = string.Empty;
            // The table is created before the query, and the method returns this same instance
            // whether Fill adds rows or not.
            DataTable ldaCommodityDet = new DataTable();
            // The try covers the query text, command set-up and Fill, so any Oracle error, such as
            // a failed bind or an unknown column, reaches the catch and ends in a null return.
            try
            {
                // Rows are ordered by symbol and then by newest price date first, so the first row
                // for each symbol holds its latest settlement price. Only positions with a
                // positive balance, bs=2, settlement mode 'C' and segment FUTURE qualify.
                strsql = @"SELECT DISTINCT citem.symbol,
                               citem.settelementprice,
                               citem.settelementpricedate
                               FROM tbl_commitemposition citem,
                               CLIMAST cm,
                               commode cmode,
                               commoditywisemargindetail cmwm,    
                               mstrate m
                               WHERE cm.clicode              = citem.clicode
                               AND cmode.commcode(+)           = citem.commcode
                               AND cmwm.commodityproductcode =cmode.commoditygrpcode
                               and cmwm.settlenmentdate      =m.rate_date(+)
               AND trunc(cmwm.settlenmentdate) = trunc(m.rate_date(+)) 
               and settelmentmode='C'
                               AND citem.clicode             =:clientcode
                               AND cm.dptc_id                =:firmnumber
                               AND cm.dptc_id                = cmwm.firmnumber
                               AND cm.boardcode              = cmwm.exchangecode
                               AND cm.segment                =cmwm.segment
                              and bs=2
                             AND citem.balance              > 0
                               AND cmode.segment              ='FUTURE'
                               ORDER BY symbol,
                               settelementpricedate DESC";


                // The command runs on gcConn, the session connection the first guard found open,
                // and no transaction is set on it.
                OracleCommand loCommand = new OracleCommand(strsql, loldclasslibrary.gcConn);
                // ODP.NET binds by position unless BindByName is set. With it set, the names must
                // match the :placeholders and the order of Parameters.Add does not matter.
                loCommand.BindByName = true;
                // A null code is bound as DBNull, and because an equality with NULL is never true
                // in SQL, the query then matches no rows.
                loCommand.Parameters.Add("clientcode", OracleDbType.Varchar2).Value = (object)tcClientCode ?? DBNull.Value;
                // gcFirmnumber is read from the session, not passed in, so the same client code
                // can return different rows under different firms.
                loCommand.Parameters.Add("firmnumber", OracleDbType.Varchar2).Value = (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value;

                // On a connection that is already open, Fill leaves it open. The adapter would
                // open and close a closed connection itself, but the first guard rules that case
                // out.
                loldclasslibrary.moDataadapter = new OracleDataAdapter(loCommand);
                // Fill returns the number of rows it added. For a fresh table this equals
                // Rows.Count, which the message below reads.
                int liResult = loldclasslibrary.moDataadapter.Fill(ldaCommodityDet);
                // The success path also writes gcErrormessage, so callers must tell success from
                // failure by a non-null table, not by an empty message.
                loldclasslibrary.gcErrormessage = "Records Fetched: " + ldaCommodityDet.Rows.Count.ToString();

                // An empty table also comes back here with the connection still open, so callers
                // detect no data by Rows.Count, not by null.
                return ldaCommodityDet;
            }
            catch (Exception ex)
            {
                // lnvalue stays 0 unless the stack trace ends in ":line N", which needs line
                // information in the deployed symbols.
                int lnvalue = 0;

                // Without RegexOptions.Multiline, $ matches only at the end of the whole trace or
                // before a final newline, so only the last frame can make this true.
                if (Regex.IsMatch(ex.StackTrace, @":line (\d+)$"))
                {
                    // The match must not start at position 0. A trace that begins with ":line"
                    // leaves lnvalue at 0.
                    if (Regex.Match(ex.StackTrace, @":line (\d+)$").Index > 0)
                    {
                        lnvalue = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf(":line ", 0) + 6));
                    }
                }

                // The message joins the exception text, a newline, the method name taken by
                // reflection and the parsed line number, where 0 means no line number could be
                // read.
                loldclasslibrary.gcErrormessage = "Error :" + ex.Message + Environment.NewLine + "Method Name :" + MethodBase.GetCurrentMethod().Name + " LineNumber: " + lnvalue.ToString();
                // The SQL text is logged with the stack trace so the failing statement can be seen
                // next to the error.
                loldclasslibrary.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid, strsql);

                // The catch does not close the connection; gcConn keeps whatever state the
                // exception left it in.
                return null;
            }
        }
        #endregion

        #region getbillingdetails

        /// <summary>
        /// Builds one interest, charges and GST summary for a client in one branch. Unlike
        /// getCommodityItemdet, an empty result closes the connection and returns null with "No
        /// Record Found".
        /// </summary>
        public DataTable getbillingdetails(string tcClientCode, string tcbranchcode, ldclasslibrary loldclasslibrary)
        {

            // This is the same open-connection guard as in getCommodityItemdet, with the same
            // text, so callers can handle all three methods alike.
            if (loldclasslibrary.gcConn.State != System.Data.ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Connection Is Not Open";
                return null;
            }

            // The bitness guard comes after the open check, so a closed connection on a 32-bit
            // process reports "Connection Is Not Open", not the 64-bit message.
            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                loldclasslibrary.gcErrormessage = "Reconfigure/Create a 64-Bit Application Pool and application,Please verify step 13. Refer Reconfiguring and Creating 64-Bit Application section in Installation Document.";
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    // Closing here affects every later call that shares this ldclasslibrary, not
                    // only this method.
                    loldclasslibrary.gcConn.Close();
                }
                return null;
            }

            string strsql = string.Empty;
            // The SQL is built in a StringBuilder declared outside the try, so the catch logs
            // query.ToString().
            StringBuilder query = new StringBuilder();
            // Once the result table is added to ds, its DataSet property points to ds, so a caller
            // who wants to put the returned table into another DataSet must first remove it from
            // ds.
            DataSet ds = new DataSet();
            // In GSTcalculation, each COM_ column keeps its rate only when its own FREQ flag is
            // 'Y', SEBITSDP_INTT_CP, BRTOCP_INT_HC and BRTOCP_INT_SC are all 'N', and the rate is
            // not null; otherwise it is 0. tot_order_rejection_GST takes 18% of the COM_ sum plus
            // both rejection charges. When the exchange rejection charges are non-zero it scales
            // that by COM_sum/(COM_sum + exchange charges), then rounds to a whole number. For
            // example, COM_sum 100, exchange 50 and state note 10 give 160 × 0.18 × 100/150 =
            // 19.2, which becomes 19.
            try
            {
                // no_tt counts the days from prevdate to today inclusive and adds one more unless
                // the CAP group's account_period is 'C'. A prevdate ten days back gives 11 + 1 =
                // 12, or 11 for 'C'.
                query.Append(@"WITH BUSINESSSUMMARY AS
                            (
                            select bs.*,
               Round((tot_sbbm/(Round( ((ai -Round(bddm,2)-Round(bdrm,2)-Round(bpdm,2)-Round(bprm,2)-Sbtt-sbdm-round(sbrm,2))/365),9)),15)*net_sbbm_days+tot_sbtt/365*(current_sbtt_days+no_tt),2) calc_final_sbtt,
               REGEXP_SUBSTR(bs.logic, '[^*]+', 1, 3) CALC_VALUE FROM (SELECT 
               S.*,
               (select (trunc(sysdate) - (prevdate))+1 + 
                        Decode((SELECT account_period FROM ldgroupmst WHERE Dptc_id=:firmnumber AND account_grpcode='CAP') ,'C',0,1) 
                        FROM DUAL) no_tt,
               ROUND(ledgerbalance-interestreceivable+remissiersecurity +OTHERADJUSTMENTS-CREDITLIMIT+bgamt+bgsecurityamount-grnpendingamt,2)ai,
               Case when tot_SBBM < 0 then 
               (select Round(trunc(sysdate)-Trunc(From_Date)+1,0) 
               from INTERESTRATE_LEDGERWISE where SCHEME_CODE='6' and branchcode=:branchcode and
               trunc(FROM_DATE) in (Select max(trunc(FROM_DATE)) from INTERESTRATE_LEDGERWISE
               where SCHEME_CODE='6' and branchcode=:branchcode and trunc(FROM_DATE)<= to_date('13/06/2023','dd/mm/yyyy'))) ELSE 0
               end AS new_sbbm_days,
               CLIMAST.LONG_NAME,decode(product,'x','SHARE AUCTION SHORTAGE','NA') attachtype,(ldgbal -remissiersecurity) ledgerbalance,
               tot_esttsbb + tot_posttsbbm + tot_posstatesttsbb + tot_poststatettsbb + tot_post_clrtol_mtol_recd CMTINT_FINAL ,tot_SBBM + tot_postSBBM tot_SBBM_final,tot_SBTT + tot_postSBTT tot_SBTT_final,tot_SBDM+tot_postSBDM tot_SBDM_final,
               chqbounce_charg + posttransdebit + (chqbounce_charg*0.18) + (posttransdebit*0.18) tot_AMT,
	           Rt.CGSTSEBITDP_CP CGST,Rt.SGSTSEBITDP_CP SGST,Rt.CGSTEXCHSEBITDP_CP CGSTEXCH,Rt.SGSTEXCHSEBITDP_CP SGSTEXCH,Rt.CGSTISESEBITDP_CP CGSTISESEBIT,Rt.SGSTISESEBITDP_CP SGSTISESEBI,
               EX.recd_order_rejection_charges tot_exhcher_rejectioncharges,tot_statenote_rejectioncharges,tot_statenote_rejectioncharges_rec,
               (SELECT Sum(BOUNCED_CASH_COM_CLIENT_SIDE+BOUNCED_CASH_COM_OWN_SIDE+BOUNCED_CASH_COM_BR_SIDE+ BOUNCED_PEN_CHQ_COM_CL_SIDE+ 
               BOUNCED_PEN_CHQ_COM_OW_SIDE+ BOUNCED_PEN_CHQ_COM_BI_SIDE) FROM INTEGERATOR_CASH_COM_BOUNCED WHERE CLIENT_CODE=:clientcode) TOT_BOUNCE
                from 

               (SELECT *
               FROM (
                SELECT
                        P.CLIENTCODE,P.BRANCHCODE,P.CTCLCODE,P.CTCLAC,
                        NVL(SUM(DEBITAMT)  ,0)  AS  TOT_DEBITAMT,
                        NVL(SUM(DEBITAMT) -SUM(CREDITAMT),0) AS  TOT_TTBAL,
                        NVL(SUM(SBBM_BAL),0) AS TOT_SBBM,
                        NVL(SUM(SBTT_BAL),0) AS TOT_SBTT,
                        NVL(SUM(SBDM_BAL),0) AS TOT_SBDM,
                        NVL(SUM(SBRM_BAL),0) AS TOT_SBRM,
                        NVL(SUM(BPRM_BAL),0) AS TOT_BPRM,
                        NVL(SUM(BPDM_BAL),0) AS TOT_BPDM,
                        NVL(SUM(BDRM_BAL),0) AS TOT_BDRM,
                        NVL(SUM(BDDM_BAL),0) AS TOT_BDDM,  
                      trunc(sysdate)-SUM(trunc(nvl(slt_listdate,trunc(sysdate)))*bal)/sum(bal) as TOT_LDAYS_LTO , SUM(bal) lt,
                      trunc(sysdate)-SUM(trunc(nvl(sst_listdate,trunc(sysdate)))*SST_BAL)/NULLIF(SUM(SST_BAL),0) as TOT_LDAYS_STTO ,
                      trunc(sysdate)-SUM(trunc(nvl(dst_listdate,trunc(sysdate)))*sdt_bal)/NULLIF(SUM(sdt_bal),0) as TOT_LDAYS_SDTO  
                      FROM PROPRIETARY P, INTEREST_DET_PROP ID,INTERESTRATE_LEDGERWISE IL,CLBILLREFERENCE CLB  WHERE 
                      P.CLIENTCODE =CLB.CLIENTCODE AND
                      P.BRANCHCODE =CLB.BRANCHCODE
                      AND P.CLIENTCODE=  :clientcode 
                      AND P.BRANCHCODE= :branchcode
                      AND P.CLIENTCODE=ID.CLIENTCODE(+)
                      AND P.BRANCHCODE=ID.BRANCHCODE(+)
                      AND P.CLIENTCODE=IL.CLIENTCODE(+)
                      AND P.BRANCHCODE=IL.BRANCHCODE(+)
                      and substr(ID.P_KEY(+),9) =IL.P_KEY(+)
                      AND P.CTCLCODE =ID.CTCLCODE(+)
                      AND P.CTCLAC =ID.CTCLAC(+)
                      AND P.CTCLCODE =IL.CTCLCODE(+)
                      AND P.CTCLAC =IL.CTCLAC(+)
                      and trunc(sysdate) >= trunc(IL.FROM_DATE(+))
                      and trunc(sysdate) <= IL.to_date(+)
                      AND NVL(TOT_SUM_CRBAL,0)-NVL(SUM(CREDITAMT),0)-IL.amount > 0
                      group by P.CLIENTCODE,P.BRANCHCODE,P.CTCLCODE,P.CTCLAC
                      
                      UNION ALL  
                      
                      SELECT
                        P.CLIENTCODE,P.BRANCHCODE,P.CTCLCODE,P.CTCLAC,
                        NVL(SUM(DEBITAMT)  ,0)  AS  TOT_DEBITAMT,
                        NVL(SUM(DEBITAMT) -SUM(CREDITAMT),0) AS  TOT_TTBAL,
                        NVL(SUM(SBBM_BAL),0) AS TOT_SBBM, 
                        NVL(SUM(SBTT_BAL),0) AS TOT_SBTT,
                        NVL(SUM(SBDM_BAL),0) AS TOT_SBDM,
                        NVL(SUM(SBRM_BAL),0) AS TOT_SBRM,
                        NVL(SUM(BPRM_BAL),0) AS TOT_BPRM,
                        NVL(SUM(BPDM_BAL),0) AS TOT_BPDM,
                        NVL(SUM(BDRM_BAL),0) AS TOT_BDRM,
                        NVL(SUM(BDDM_BAL),0) AS TOT_BDDM,
                      trunc(sysdate)-SUM(trunc(nvl(slt_listdate,trunc(sysdate)))*bal)/sum(bal) as TOT_LDAYS_LTO , SUM(bal) lt,
                      trunc(sysdate)-SUM(trunc(nvl(sst_listdate,trunc(sysdate)))*SST_BAL)/NULLIF(SUM(SST_BAL),0) as TOT_LDAYS_STTO ,
                      trunc(sysdate)-SUM(trunc(nvl(dst_listdate,trunc(sysdate)))*sdt_bal)/NULLIF(SUM(sdt_bal),0) as TOT_LDAYS_SDTO  
                      FROM PROPRIETARY P, INTEREST_DET_PROP ID,INTERESTRATE_LEDGERWISE IL,CLBILLREFERENCE CLB  WHERE 
                      P.CLIENTCODE =CLB.CLIENTCODE AND
                      P.BRANCHCODE =CLB.BRANCHCODE
                      AND P.CLIENTCODE=  :clientcode 
                      AND P.BRANCHCODE= :branchcode
                      AND P.CLIENTCODE=ID.CLIENTCODE(+)
                      AND P.BRANCHCODE=ID.BRANCHCODE(+)
                      AND P.CLIENTCODE=IL.CLIENTCODE(+)
                      AND P.BRANCHCODE=IL.BRANCHCODE(+)
                      and substr(ID.P_KEY(+),9) =IL.P_KEY(+)
                      AND P.CTCLCODE =ID.CTCLCODE(+)
                      AND P.CTCLAC =ID.CTCLAC(+)
                      AND P.CTCLCODE =IL.CTCLCODE(+)
                      AND P.CTCLAC =IL.CTCLAC(+)
                      and trunc(sysdate) >= trunc(IL.FROM_DATE(+))
                      and trunc(sysdate) <= IL.to_date(+)
                      AND NVL(TOT_SUM_CRBAL,0)-NVL(SUM(CREDITAMT),0)-IL.amount > 0
                      group by P.CLIENTCODE,P.BRANCHCODE,P.CTCLCODE,P.CTCLAC) INT_TYPE 
                      WHERE  INT_TYPE.TOT_LDAYS_LTO = Round(INT_TYPE.TOT_LDAYS_LTO)
                      AND INT_TYPE.TOT_LDAYS_STTO = Round(INT_TYPE.TOT_LDAYS_STTO)
                      AND INT_TYPE.TOT_LDAYS_SDTO = Round(INT_TYPE.TOT_LDAYS_SDTO)) FCT_INT_TYPE
                ) FTC,
                (select clientcode ,branchcode , trunc(todate) from INTERESTRATE_LEDGERWISE where SCHEME_CODE = '1'  and TODATE = (select max(TODATE) From INTERESTRATE_LEDGERWISE where SCHEME_CODE = '1' and clientcode = :clientcode and branchcode = :branchcode) and clientcode = :clientcode and branchcode = :branchcode and rownum = '1' and TODATE = (select max(TODATE) From INTERESTRATE_LEDGERWISE where SCHEME_CODE = '1' and clientcode = :clientcode and branchcode = :branchcode))  METN,
                (select clientcode ,branchcode, trunc(todate) from INTERESTRATE_LEDGERWISE where SCHEME_CODE = '2'  and TODATE = (select max(TODATE) From INTERESTRATE_LEDGERWISE where SCHEME_CODE = '2' and clientcode = :clientcode and branchcode = :branchcode) and clientcode = :clientcode and branchcode = :branchcode and rownum = '1' and TODATE = (select max(TODATE) From INTERESTRATE_LEDGERWISE where SCHEME_CODE = '2' and clientcode = :clientcode and branchcode = :branchcode)) MEDM,
                (select clientcode ,branchcode, trunc(todate)  from INTERESTRATE_LEDGERWISE where SCHEME_CODE = '3'  and TODATE = (select max(TODATE) From INTERESTRATE_LEDGERWISE where SCHEME_CODE = '3' and clientcode = :clientcode and branchcode = :branchcode) and clientcode = :clientcode and branchcode = :branchcode and rownum = '1' and TODATE = (select max(TODATE) From INTERESTRATE_LEDGERWISE where SCHEME_CODE = '3' and clientcode = :clientcode and branchcode = :branchcode)) MEDN, 
                clientmaster,climast,
                (select  MTM_POSTCLIENTLEDGERDAY_DERIVATIVE.debit,clientcode, branchcode from MTM_POSTCLIENTLEDGERDAY_DERIVATIVE  where VOUCHERSUBNO ='10' and SETTLENOC ='29/05/2023' and clientcode = :clientcode and branchcode = :branchcode) posttransdebit,  
                (select chqbounce_charg,clientcode,branchcode from CHEQUEDISHONOUR_CHEQUE_CHARGES where clientcode = :clientcode and branchcode = :branchcode and effectiveupto = (select max(effectiveupto) from CHEQUEDISHONOUR_CHEQUE_CHARGES where clientcode = :clientcode and branchcode = :branchcode))chqbounce_charg,
                (select CGSTSEBITDP_CP,SGSTSEBITDP_CP,CGSTEXCHSEBITDP_CP,SGSTEXCHSEBITDP_CP,CGSTISESEBITDP_CP,SGSTISESEBITDP_CP from rates_mstr where effective_from = (select Max(effective_from) from rates_mstr) AND ONLY_CHARGE <> 'Y')Rt,   
                (select sum(order_rejection_charges)recd_order_rejection_charges,client_code,branch_code from EXCHANGE_NNF_INTEREST where client_code = :clientcode and branch_code = :branchcode group by client_code,branch_code)EX,
                (select sum(tot_order_rejection_charges) tot_statenote_rejectioncharges,sum(recd_order_rejection_charges)tot_statenote_rejectioncharges_rec,client_code,branchCode from ESTATEMENT_INTEREST_NNF where client_code = :clientcode and branchCode= :branchcode group by client_code,branchCode)ES
                where FTC.CLIENTCODE = MEDN.clientcode(+)
                and FTC.BRANCHCODE = MEDN.branchcode(+)
                and FTC.CLIENTCODE = METN.clientcode(+)
                and FTC.BRANCHCODE = METN.branchcode(+)
                and FTC.CLIENTCODE = MEDM.clientcode(+)
                and FTC.BRANCHCODE = MEDM.branchcode(+)
                and FTC.CLIENTCODE = Climast.clicode(+)
                and FTC.CLIENTCODE=clientmaster.clicode(+)
                and FTC.CLIENTCODE = :clientcode 
                and FTC.BRANCHCODE = :branchcode
                and FTC.CLIENTCODE = posttransdebit.clientcode(+)
                and FTC.BRANCHCODE = posttransdebit.branchcode (+)
                and FTC.CLIENTCODE = chqbounce_charg.clientcode(+)
                and FTC.BRANCHCODE = chqbounce_charg.branchcode (+)
                and FTC.CLIENTCODE = ES.client_code(+)
                and FTC.BRANCHCODE = ES.branchcode (+)
                and FTC.CLIENTCODE = EX.client_code(+)
                and FTC.BRANCHCODE = EX.branch_code (+)        
                ) BS), GSTcalculation as
                (
                select BUSINESSSUMMARY.*,
                                CASE WHEN FREQCOMM_CGST_D = 'Y' AND SEBITSDP_INTT_CP = 'N' AND BRTOCP_INT_HC = 'N' AND BRTOCP_INT_SC = 'N' AND CGST IS NOT NULL THEN CGST ELSE 0 END COM_CGST,
                               CASE WHEN FREQCOMM_SGST_D = 'Y' AND SEBITSDP_INTT_CP = 'N' AND BRTOCP_INT_HC = 'N' AND BRTOCP_INT_SC = 'N' AND SGST IS NOT NULL THEN SGST ELSE 0 END COM_SGST,
                               CASE WHEN FREQSEBIEXCH_CGST_D = 'Y' AND SEBITSDP_INTT_CP = 'N' AND BRTOCP_INT_HC = 'N' AND BRTOCP_INT_SC = 'N' AND CGSTEXCH IS NOT NULL THEN CGSTEXCH ELSE 0 END COM_CGSTEXCH,
                               CASE WHEN FREQSEBIEXCH_SGST_D = 'Y' AND SEBITSDP_INTT_CP = 'N' AND BRTOCP_INT_HC = 'N' AND BRTOCP_INT_SC = 'N' AND SGSTEXCH IS NOT NULL THEN SGSTEXCH ELSE 0 END COM_SGSTEXCH,
                               CASE WHEN FREQSEBIISE_CGST_D = 'Y' AND SEBITSDP_INTT_CP = 'N' AND BRTOCP_INT_HC = 'N' AND BRTOCP_INT_SC = 'N' AND CGSTISESEBIT IS NOT NULL THEN CGSTISESEBIT ELSE 0 END COM_CGSTISESEBIT,
                               CASE WHEN FREQSEBIISE_SGST_D = 'Y' AND SEBITSDP_INTT_CP = 'N' AND BRTOCP_INT_HC = 'N' AND BRTOCP_INT_SC = 'N' AND SGSTISESEBI IS NOT NULL THEN SGSTISESEBI ELSE 0 END COM_SGSTISESEBI
                from BUSINESSSUMMARY)  
                      Select GSTcalculation.*,round((COM_CGST+COM_SGST+COM_CGSTEXCH+COM_SGSTEXCH+COM_CGSTISESEBIT+COM_SGSTISESEBI+tot_exhcher_rejectioncharges+tot_statenote_rejectioncharges_rec)*0.18*
                (CASE 
                WHEN GSTcalculation.tot_exhcher_rejectioncharges !=0 THEN (COM_CGST+COM_SGST+COM_CGSTEXCH+COM_SGSTEXCH+COM_CGSTISESEBIT+COM_SGSTISESEBI)/(COM_CGST+COM_SGST+COM_CGSTEXCH+COM_SGSTEXCH+COM_CGSTISESEBIT+COM_SGSTISESEBI+tot_exhcher_rejectioncharges)
                ELSE 1 END)) tot_order_rejection_GST,
                ROUND(BOUNCED_CASH_COM_CLIENT_SIDE*0.18,2) BOUNCED_CASH_COM_CLIENT_SIDE_GST,
                ROUND(BOUNCED_CASH_COM_OWN_SIDE*0.18,2) BOUNCED_CASH_COM_OWN_SIDE_GST,
                ROUND(BOUNCED_CASH_COM_BR_SIDE*0.18,2) BOUNCED_CASH_COM_BR_SIDE_GST,
                ROUND(BOUNCED_PEN_CHQ_COM_CL_SIDE*0.18,2) BOUNCED_PEN_CHQ_COM_CL_SIDE_GST,
                ROUND(BOUNCED_PEN_CHQ_COM_OW_SIDE*0.18,2) BOUNCED_PEN_CHQ_COM_OW_SIDE_GST,
                ROUND(BOUNCED_PEN_CHQ_COM_BI_SIDE*0.18,2) BOUNCED_PEN_CHQ_COM_BI_SIDE_GST
                from GSTcalculation,INTEGERATOR_CASH_COM_BOUNCED where clientcode = :clientcode");

                // CALC_VALUE is the third '*'-separated piece of the logic column, so 'A*B*C*D'
                // gives 'C'. The six bounced-cash GST columns are each 18% of their amount rounded
                // to two places, so 250 gives 45.00.
                DataTable loDataTable1 = new DataTable();

                // The command text is read from the builder once, and the catch logs that same
                // text on failure.
                OracleCommand loCommand = new OracleCommand(query.ToString(), loldclasslibrary.gcConn);
                // One parameter per name serves every occurrence of :clientcode and :branchcode in
                // the statement. firmnumber is used only in the no_tt lookup.
                loCommand.BindByName = true;
                // firmnumber feeds only the account_period lookup in no_tt. A null firm makes that
                // lookup find nothing, so its Decode falls to the default 1 and the extra day is
                // added.
                loCommand.Parameters.Add("firmnumber", OracleDbType.Varchar2).Value = (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value;
                // A null client code is bound as DBNull, every client filter fails, and the method
                // ends on the "No Record Found" path that closes the connection.
                loCommand.Parameters.Add("clientcode", OracleDbType.Varchar2).Value = (object)tcClientCode ?? DBNull.Value;
                // The branch code limits the PROPRIETARY rows and each lookup view to one branch,
                // so one client gives a separate summary for each branch.
                loCommand.Parameters.Add("branchcode", OracleDbType.Varchar2).Value = (object)tcbranchcode ?? DBNull.Value;

                // The adapter replaces the one left on the session by any earlier call, so
                // afterwards moDataadapter holds the billing command.
                loldclasslibrary.moDataadapter = new OracleDataAdapter(loCommand);
                // Fill runs the whole WITH statement in one round trip and adds its rows to the
                // new table.
                int liResult1 = loldclasslibrary.moDataadapter.Fill(loDataTable1);
                ds.Tables.Add(loDataTable1);

                // On an empty result the connection is closed before returning, so the caller must
                // reopen it.
                if (loDataTable1.Rows.Count == 0)
                {
                    // A caller that runs this for several clients in turn must reopen gcConn after
                    // any client with no rows, or every later call returns "Connection Is Not
                    // Open".
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    // The message is set after Close, so it remains as the last text on the
                    // session for the caller to read.
                    loldclasslibrary.gcErrormessage = "No Record Found";
                    return null;
                }

                //Get count for records fetched
                loldclasslibrary.gcErrormessage = "Records Fetched: " + loDataTable1.Rows.Count.ToString();

                // Success leaves the connection open with the message "Records Fetched: N", so a
                // single summary row gives "Records Fetched: 1".
                return loDataTable1;
            }
            catch (Exception ex)
            {
                // This is the same parsing as in getCommodityItemdet: lnvalue stays 0 unless the
                // trace ends in ":line N".
                int lnvalue = 0;

                if (Regex.IsMatch(ex.StackTrace, @":line (\d+)$"))
                {
                    if (Regex.Match(ex.StackTrace, @":line (\d+)$").Index > 0)
                    {
                        lnvalue = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf(":line ", 0) + 6));
                    }
                }

                // Unlike the empty-result path, the catch leaves the connection open if it was
                // open.
                loldclasslibrary.gcErrormessage = "Error :" + ex.Message + Environment.NewLine + "Method Name :" + MethodBase.GetCurrentMethod().Name + " LineNumber: " + lnvalue.ToString();
                // The logged SQL is the full WITH statement with its :placeholders, not the bound
                // values.
                loldclasslibrary.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid, query.ToString());

                return null;
            }
        }
        #endregion

        #region getremissierexchdetails

        /// <summary>
        /// Returns the exchange bill obligations and the sell-side auction rows for one internal
        /// code and the firm in gcFirmnumber. The rows are grouped per client name, reference,
        /// date, type and scrip.
        /// </summary>
        public DataTable getremissierexchdetails(string tcClientCode, string tcbranchcode, string cInternalCode, ldclasslibrary loldclasslibrary)
        {

            // The guard order matches the other two methods: connection state first, then bitness.
            if (loldclasslibrary.gcConn.State != ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Connection Is Not Open";
                return null;
            }

            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                // The 64-bit message text is the same in all three methods, so a caller can match
                // on it.
                loldclasslibrary.gcErrormessage = "Reconfigure/Create a 64-Bit Application Pool and application,Please verify step 13. Refer Reconfiguring and Creating 64-Bit Application section in Installation Document.";
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    // After this Close, the next call of any method on this session fails the
                    // first guard until gcConn is reopened.
                    loldclasslibrary.gcConn.Close();
                }
                return null;
            }

            string strsql = string.Empty;
            StringBuilder query = new StringBuilder();
            DataSet ds = new DataSet();
            // A bill row qualifies in one of two ways. Either AUCTION_PAYOUT is 'N' and
            // TMP_CLIENT_REMISSIER is 'C' or null, or that flag is 'R' and REMISIER_CODE is among
            // the firm's CLIMAST codes whose IS_REMISER is not 'N'. A null ERRORSEBI is joined as
            // 'A', so such a row pairs with a reference 'A' if one exists and otherwise keeps null
            // client columns.
            try
            {
                // The exchange branch sums SCRIP_QTY only for BILLSTATUS 'C' or 'A' and the bill
                // amount only for SELECTION 'R'. RATE is a plain average and is not weighted by
                // quantity.
                query.Append(@"select CM.long_name,  CLBILL.ERRORSEBI ERRORSEBI ,                       TRAN_DATE,                       TRAN_TYPE,                       TRADETYPE,  SCRIP_CD,  NSEBT_ISIN_CODE,  SECTION,                       SUM(case                             when BILLSTATUS IN ('C','A') then                              SCRIP_QTY                             else                              0                           end) SCRIP_QTY,                       AVG(RATE) RATE,                       sum(case when SELECTION='R' then NET_SETTLEMENT else 0 end) Remisser_billamt                       FROM EXCHANGE_BILL_OBLIGATION LEFT OUTER JOIN CLBILLREFERENCE CLBILL                       ON NVL(ERRORSEBI,'A')                      = CLBILL.POASEBIREFERENCE                       LEFT OUTER JOIN CLIMAST CM ON CLBILL.CLIENTCODE  = CM.CLICODE                       where INTERNAL_CODE =:internalcode and  DPTC_ID =:firmnumber AND ((AUCTION_PAYOUT = 'N'                             AND NVL(TMP_CLIENT_REMISSIER,'C') = 'C')                      OR (NVL(TMP_CLIENT_REMISSIER,'C') = 'R'                             AND REMISIER_CODE IN                             (SELECT CLI_CODE FROM CLIMAST WHERE DPTC_ID = :firmnumber AND IS_REMISER NOT IN ('N','')))) group by  CM.long_name,  CLBILL.ERRORSEBI ,                       TRAN_DATE,                       TRAN_TYPE,                       TRADETYPE,                       SCRIP_CD,                       NSEBT_ISIN_CODE,  SECTION UNION ALL  select CM.long_name, CLBILL.ERRORSEBI ERRORSEBI ,CASE WHEN Settlement_Number LIKE 'A%' THEN AUCTION_DATE  ELSE trandate END TRAN_DATE ,                       'P'                       TRAN_TYPE ,                       'AUCTN'                       TRADETYPE ,  SCRIP_CD ,                       ISIN_CODE                       NSEBT_ISIN_CODE ,                       '46'                       SECTION ,                       SUM(QUANTITY_UNITS)                       SCRIP_QTY ,                       AVG(AUCTION_PRICE)                       RATE ,                       sum(case                             when SELECTION = 'R' then                              AUCTION_AMT + AUTO_SQUARE_OFF_BROKERAGE + NVL(SECURITIES_TRANSACTION_TAX, 0) + NVL(STAMP_DUTY, 0)                             else                              0                           end) Remisser_billamt                       FROM AUCTION_DETAILS_SELL LEFT OUTER JOIN CLBILLREFERENCE CLBILL                       ON NVL(ERRORSEBI,'A')                      = CLBILL.POASEBIREFERENCE                       LEFT OUTER JOIN CLIMAST CM ON CLBILL.CLIENTCODE  = CM.CLICODE                       where INTERNAL_CODE =:internalcode and  DPTC_ID =:firmnumber AND ((AUCTION_OBLIGATIONAGE = 'N'                             AND NVL(TMP_CLIENT_REMISSIER,'C') = 'C')                      OR (NVL(TMP_CLIENT_REMISSIER,'C') = 'R'                             AND REMISIOR_CODE IN                             (SELECT CLI_CODE FROM CLIMAST WHERE DPTC_ID = :firmnumber AND IS_REMISER NOT IN ('N','')))) group by  CM.long_name,  CLBILL.ERRORSEBI ,CASE WHEN Settlement_Number LIKE 'A%' THEN AUCTION_DATE  ELSE trandate END ,                       SCRIP_CD,                       NSEBT_ISIN_CODE order by section asc");

                // The second UNION ALL branch reads AUCTION_DETAILS_SELL with the same rule on
                // AUCTION_OBLIGATIONAGE. It sets TRAN_TYPE to 'P', TRADETYPE to 'AUCTN' and
                // SECTION to '46', and dates a row by AUCTION_DATE when its Settlement_Number
                // starts with 'A', else by trandate. Its bill amount adds the auction amount, the
                // square-off brokerage, and the tax and stamp duty with nulls counted as 0, so
                // 1000 + 20 + null + 5 = 1025. The final ORDER BY sorts the whole union by
                // section.
                DataTable loDataTable1 = new DataTable();

                // The command text comes from the builder and runs on the session connection
                // checked above.
                OracleCommand loCommand = new OracleCommand(query.ToString(), loldclasslibrary.gcConn);
                loCommand.BindByName = true;
                // With BindByName, the single firmnumber parameter serves all four :firmnumber
                // placeholders and internalcode serves both branches.
                loCommand.Parameters.Add("internalcode", OracleDbType.Varchar2).Value = (object)cInternalCode ?? DBNull.Value;
                // A null firm number makes both the firm filter and the remissier subquery match
                // nothing, so the result is empty and the connection is closed below.
                loCommand.Parameters.Add("firmnumber", OracleDbType.Varchar2).Value = (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value;

                loldclasslibrary.moDataadapter = new OracleDataAdapter(loCommand);
                // Fill adds the rows of both branches. UNION ALL keeps duplicates, so an identical
                // group from each branch gives two rows.
                int liResult1 = loldclasslibrary.moDataadapter.Fill(loDataTable1);
                ds.Tables.Add(loDataTable1);

                // On an empty result the connection is closed before null is returned, so the
                // caller must reopen it.
                if (loDataTable1.Rows.Count == 0)
                {
                    // Closing on an empty result matches getbillingdetails; getCommodityItemdet
                    // instead keeps the connection open when nothing matches.
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    loldclasslibrary.gcErrormessage = "No Record Found";
                    return null;
                }

                //Get count for records fetched
                loldclasslibrary.gcErrormessage = "Records Fetched: " + loDataTable1.Rows.Count.ToString();

                // A table returned here always holds at least one row, since the empty case
                // returned null above.
                return loDataTable1;
            }
            catch (Exception ex)
            {
                // lnvalue is 0 unless the trace ends in ":line N" and that match does not start at
                // position 0.
                int lnvalue = 0;

                if (Regex.IsMatch(ex.StackTrace, @":line (\d+)$"))
                {
                    if (Regex.Match(ex.StackTrace, @":line (\d+)$").Index > 0)
                    {
                        // The + 6 skips the characters of ":line " so the conversion starts at the
                        // digits.
                        lnvalue = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf(":line ", 0) + 6));
                    }
                }

                // The message is built as in the other catch blocks, so callers can parse all
                // three the same way.
                loldclasslibrary.gcErrormessage = "Error :" + ex.Message + Environment.NewLine + "Method Name :" + MethodBase.GetCurrentMethod().Name + " LineNumber: " + lnvalue.ToString();
                // The log entry carries the session's firm number and user id next to the stack
                // trace and the SQL with its placeholders.
                loldclasslibrary.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid, query.ToString());

                // As in the other catch blocks, gcConn is not closed here, and the caller gets
                // only null and the message.
                return null;
            }
        }

        #endregion
    }
}
