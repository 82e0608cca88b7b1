/*
 * Produces the outsourced account interface for a firm and a date range. DalvezoInterface records
 * the enquiry, reinitializes the connection and runs one large SQL query. That query joins run and
 * account-mapping rows with FIN1, FIN2 and FIN3 balances, per-account tax totals and per-account
 * brokerage totals grouped by charge type. ExportDalvezoInterface calls the RPLEXPORTREGINTERFACE
 * stored procedure and records a batch-end history entry. Both methods use the Database fetched in
 * the constructor, both dispose their command, and only DalvezoInterface calls DBConnection.Kill.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Web;

namespace DAL
{
    public class dalDalvezoInterface
    {
        private Database ldDB;

        /// <summary>
        /// Receives connection and query errors. DalvezoInterface writes its gcErrormessage to the
        /// log and throws when ErrorHelper.HasError reports one.
        /// </summary>
        private Ldcommon.ldclasslibrary cLDExceptions = null;
        private Model.modUser cModLDUsers = null;
        
        public dalDalvezoInterface(Model.modUser currUser)
        {
            cLDExceptions = new Ldcommon.ldclasslibrary();
            cModLDUsers = currUser;
            var connResult = DBConnection.Initconnection(currUser, cLDExceptions);
            ldDB = DBHelper.GetDatabase(cModLDUsers);
        }

        private static string EscapeSqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        public DataTable DalvezoInterface(string tcFirmNumber, DateTime tdStartDate, DateTime tdEndDate)
        {
            DbCommand cmd = null;
            DataSet ds = new DataSet();
            try
            {
                // The history entry is written with an empty buffer under EXLOGIN and option 2027.
                var strBuffer = "";
                
                new dalLDClassLibrary(cModLDUsers).OptionHistory(SQLCommonGeneral.EXLOGIN, strBuffer, 2027, SQLCommonGeneral.REFSYSTEM);
                var connResult = string.Empty;
                var strSql = string.Empty;
                // Initializes the connection for the current user again before the query is built,
                // in addition to the constructor's call.
                connResult = DBConnection.Initconnection(cModLDUsers, cLDExceptions);

                // NVL turns missing deposits, payments, expenses and additions into 0, and
                // ROUND(...,2) keeps two decimals. NET_AMOUNT adds FIN1's two balances to FIN3's
                // graudual balance; for example 100.005 + 20 + 0 rounds to 120.01.
                strSql += " SELECT Run.COUNTRY_ID,Run.MSTTRADEID,ACCOUNT.TCFAMILYCODE CLNTID,ACCOUNT.TCACCOUNTNO ACCOUNTNO,";
                strSql += " ACCOUNT.TCGROUPCODE IBACC,NVL(FIN1.TCGENERALCASHDEPOSIT,0) TCGENERALCASHDEPOSIT,";
                strSql += " NVL(FIN1.TCGENERALCASHPAYMENT,0) TCGENERALCASHPAYMENT,";
                strSql += " ROUND(FIN1.TCGRAUDUALBALANCE,2) TURNOVERBalance,";
                strSql += " ROUND(FIN1.TCSHORTTOGIVEBALANCE,2) EARNINEVSEXP,";
                strSql += " NVL(ROUND(CHARGES.DELIVERYCHARGES,2),0) TOTAL_EXPENSE,";
                strSql += " GENSTT.NC2AMT TOTAL_TAX,";
                strSql += " NVL(CHARGES1.TOTAL_BROK,0) + ROUND(NVL(FIN2.TCGRAUDUALBALANCE,0), 2) TOTAL_ADDITIONS,";
                strSql += " BROK.TOTAL_BROK TRADINGCHARGES,";
                strSql += " ROUND(NVL(NVL(FIN2.TCGRAUDUALBALANCE,0) + NVL(FIN2.TCSHORTTOGIVEBALANCE,0),0),2) DEBIT_BALANCE,";
                strSql += " ROUND(NVL(NVL(FIN1.TCGRAUDUALBALANCE,0) + NVL(FIN1.TCSHORTTOGIVEBALANCE,0) + NVL(FIN3.TCGRAUDUALBALANCE,0),0),2) NET_AMOUNT";
                // The FIN1 and FIN3 subqueries keep only accounts returned by their table
                // functions for the start-to-end range, while FIN2 uses the end date alone. Dates
                // are formatted dd/MM/yyyy and the firm is quote-escaped.
                strSql += " FROM LD.RBC_RUN RUN,ldratbase.clients_relitemap REMAP, ldratbase.RBC_ACCOUNT ACCOUNT,";
                strSql += " (SELECT VC2ACCOUNTNO,TCGENERALCASHPAYMENT,TCGENERALCASHDEPOSIT,TCGRAUDUALBALANCE,TCSHORTTOGIVEBALANCE";
                strSql += " FROM FIN1";
                strSql += " WHERE VC2ACCOUNTNO IN";
                strSql += " (SELECT VC2ACCOUNTNO FROM TABLE (LDLIBRARYNEW.FNTFIN1( '" + tdStartDate.ToString("dd/MM/yyyy") + "', '" + tdEndDate.ToString("dd/MM/yyyy") + "','0','" + EscapeSqlText(tcFirmNumber) + "')))) FIN1,";
                strSql += " (SELECT VC2ACCOUNTNO,TCGENERALCASHPAYMENT,TCGENERALCASHDEPOSIT,TCGRAUDUALBALANCE,TCSHORTTOGIVEBALANCE FROM FIN2 WHERE VC2ACCOUNTNO IN (SELECT VC2ACCOUNTNO FROM TABLE (LDLIBRARYNEW.FNTFIN2('" + tdEndDate.ToString("dd/MM/yyyy") + "', '0','" + EscapeSqlText(tcFirmNumber) + "')))) FIN2,";
                strSql += " (SELECT VC2ACCOUNTNO,TCGENERALCASHPAYMENT,TCGENERALCASHDEPOSIT,TCGRAUDUALBALANCE,TCSHORTTOGIVEBALANCE FROM FIN3 WHERE VC2ACCOUNTNO IN (SELECT VC2ACCOUNTNO FROM TABLE (LDLIBRARYNEW.FNTFIN3( '" + tdStartDate.ToString("dd/MM/yyyy") + "', '" + tdEndDate.ToString("dd/MM/yyyy") + "','" + EscapeSqlText(tcFirmNumber) + "')))) FIN3,";
                // GENSTT totals tax amounts per account and charge type. DECODE maps segment
                // '0000' to DELIVERY, '7777' to FUTURES and anything else to TRADING, so a row
                // rewritten to segment '0' lands in TRADING.
                strSql += " (SELECT VC2ACCOUNTNO";
                strSql += ", DECODE(TCSEGMENTCODE, '0000','DELIVERY','7777','FUTURES', 'TRADING') CHARGE_TYPE";
                strSql += ", SUM(NC2AMT) NC2AMT";
                strSql += " FROM";
                strSql += " (";
                strSql += " select  VC2ACCOUNTNO";
                // A settlement type '11' row with zero brokerage and a segment that does not
                // contain '0000' is relabelled as segment '0', which the outer DECODE counts as
                // TRADING.
                strSql += ",CASE WHEN master.vc2sett_type ='11' and master.TCBROKERAGE=0 and    INSTR(TCSEGMENTCODE,'0000')=0   THEN '0' ELSE TCSEGMENTCODE END TCSEGMENTCODE";
                strSql += ",SUM(NC2AMT) NC2AMT";
                strSql += " from ctcd_record charges,sett_mst master";
                strSql += " WHERE charges.VC2SETT_NO = master.VC2SETT_NO AND charges.VC2SETT_TYPE = master.VC2SETT_TYPE";
                strSql += " AND charges.NC2CONTRACT_NO = master.NC2CONTRACT_NO AND charges.VC2BILL_NO = master.VC2BILL_NO";
                strSql += " AND charges.C2BSFLAG = master.C2BSFLAG AND charges.NC2INST_TYPE = master.NC2INST_TYPE";
                strSql += " AND charges.C2INST_CODE = master.C2INST_CODE AND charges.VC2TUR_CODE = master.VC2TUR_CODE";
                strSql += " AND charges.VC2SCRIP_CD = master.VC2SCRIP_CD AND charges.VC2AUCTION_NO = master.VC2AUCTION_NO";
                strSql += " AND charges.VC2STLMENT_CENTRE = master.VC2STLMENT_CENTRE";
                strSql += " AND master.NC2SETT_TYPE IN ('A','B','C','D')AND charges.VC2ACCOUNTNO = master.VC2ACCOUNTNO ";
                // Only charge rows whose tax id exactly matches one of the listed codes feed the
                // tax total.
                strSql += "  and charges.vc2tax_id in ('0EC','0ED','0EX','0IX','0SC','2TX','2VX', '3CE',  '3ED','3TX' , '3VX', 'ABT','ABK','ABU', 'ATX','AX2','AX3','BCI','BCO', 'BDR','BMI', 'BSI', 'BSX','CGI','CGO','CI2','CMI', 'CNL','CO2','COR','COS','CRC','CS4','CST','CTX','CX2','CX3', 'DVN', 'ECN', 'ECS','EDC','EDD', 'EDO', 'EE2','EE3', 'EI2', 'EI3','ENC','ENS','EO2','EO3', 'ETS','EXC','EXO','FDN','FDS','FTI','FTO', 'IGS', 'IGV', 'IN2','IN3','INR', 'INS','INV', 'IO2','IO3', 'IPC', 'IPS', 'IRN','IRS','LIC','LST','LTX','MCN', 'MCS','MIC','MIS','NBM','NBN', 'NBS', 'NP2', 'NP3','ORC','OTI','OTO','PDN', 'PDS','SCN','SCS' , 'SID', 'SIN', 'SIS', 'SN2','SN3','SO2','SO3', 'SOD' ,'SSN','SST','STA', 'STX', 'SX2', 'SX3','TEC','TED','TEX','TIC', 'TNC',  'TNS','TPC', 'TPS','TTI', 'TTO', 'TTS','TX2', 'TX3','TXP', 'USA', 'VAT', 'VN2')";
                strSql += " group by charges.VC2ACCOUNTNO";
                strSql += ", case when master.vc2sett_type ='11' and master.TCBROKERAGE=0 and INSTR(TCSEGMENTCODE,'0000')=0   THEN '0' ELSE TCSEGMENTCODE END";
                strSql += " UNION ALL";
                // The second branch adds derivative taxes from CONTRACT_MST. Settlement type '11'
                // with brokerage '0' that passes the INSTR test against the listed code string
                // maps to '0000'; every other row maps to '7777'.
                strSql += " SELECT MASTERDERIV.VC2ACCOUNTNO,";
                strSql += " case when MASTERDERIV.vc2sett_type = '11' and MASTERDERIV.TNBROKERAGE = '0' and";
                strSql += " INSTR('CAL,CAS,EXO,FDX,FPT,FUT,IBK,IDE,IDF,IEC,INF,IRC,IRP,OGE,OGI,OPF,OPL,OPR,POI,ROE,SSI,SSO',";
                strSql += " MASTERDERIV.C2CONTRACTCODE,1,LENGTH(MASTERDERIV.C2CONTRACTCODE)-4)<>0 THEN '0000'";
                strSql += " ELSE '7777' end TCSEGMENTCODE,";
                strSql += " SUM(DERIVTAX.DERIVATIVETAX) NC2AMT";
                strSql += " from CONTRACT_MST MASTERDERIV,";
                // Each inner component is a sum of NVL'd parts; for example other charges 5, TP
                // charges 2 and service charges 1 give TNOTHERCHARGES 8.
                strSql += " (SELECT VC2ACCOUNTNO,(TNOTHERCHARGES+TNFUTURETURNOVERCHARGES+TNSTT+TNCESS+TNSERVICETAX) DERIVATIVETAX from (";
                strSql += " SELECT ca.VC2ACCOUNTNO";
                strSql += " ,ca.TNSTT TNSTT";
                strSql += " ,(NVL(ca.TNOTHERCHARGES,0)+NVL(ca.TNTPCHARGES,0)+NVL(ca.TNSERVICECHARGES,0)) TNOTHERCHARGES";
                strSql += " ,(NVL(ca.TNTURNOVERCHARGES,0) + NVL(ca.TNFUTURECHARGES,0)) TNFUTURETURNOVERCHARGES";
                strSql += " ,NVL(ca.TNCESS,0) TNCESS ,NVL(ca.TNSERVICETAX,0) TNSERVICETAX from CONTRACT_MST ca";
                strSql += " where ";
                strSql += " ca.D2T0Date=TRUNC(null)";
                strSql += " AND ca.D2T0DATE=TRUNC(NULL)";
                strSql += " AND ca.CH_CONTRACTF_D2T0DATE=(SELECT MIN(CH_CONTRACTF_D2T0DATE) FROM CONTRACT_MST WHERE C2CONTRACTSTATUS NOT IN ('6','7') AND NC2BROKERAGE<>0) and ca.ch_contractf_d2t0date=(SELECT MIN(CH_CONTRACTF_D2T0DATE) FROM CONTRACT_MST WHERE C2CONTRACTSTATUS NOT IN ('6','7') AND NC2BROKERAGE<>0))";
                strSql += " GROUP BY vc2accountno,";
                strSql += " case when vc2sett_type ='11' and TNBROKERAGE=0 and INSTR(C2CONTRACTCODE,'20005,30005')=0   THEN '0' ELSE '7777' END )DERIVTAX";
                strSql += " WHERE MASTERDERIV.VC2ACCOUNTNO=DERIVTAX.VC2ACCOUNTNO";
                // Contracts with status '6' or '7' are excluded from both the derivative tax and
                // the brokerage totals.
                strSql += " AND MASTERDERIV.C2CONTRACTSTATUS NOT IN ('6','7')";
                strSql += " GROUP BY MASTERDERIV.VC2ACCOUNTNO,TNOTHERCHARGES,TNFUTURETURNOVERCHARGES,TNSTT,TNCESS,TNSERVICETAX ,";
                strSql += " case when MASTERDERIV.vc2sett_type = '11' and MASTERDERIV.TNBROKERAGE = '0' and";
                strSql += " INSTR('CAL,CAS,EXO,FDX,FPT,FUT,IBK,IDE,IDF,IEC,INF,IRC,IRP,OGE,OGI,OPF,OPL,OPR,POI,ROE,SSI,SSO',";
                strSql += " MASTERDERIV.C2CONTRACTCODE,1,LENGTH(MASTERDERIV.C2CONTRACTCODE)-4)<>0 THEN '0000'";
                strSql += " ELSE '7777' end";
                strSql += " ) ";
                strSql += " GROUP BY VC2ACCOUNTNO, DECODE (TCSEGMENTCODE,'0000','DELIVERY','7777','FUTURES', 'TRADING') , TCSEGMENTCODE";
                strSql += " ) GENSTT";
                // CHARGES1 sums brokerage per account and charge type from two sources. One is
                // CONTRACT_MST brokerage; the other is charge rows with tax id BRK or OTI, which
                // get the same segment relabelling as the tax total.
                strSql += ", (SELECT VC2ACCOUNTNO , DECODE (TCSEGMENTCODE,'0000','DELIVERY','7777','FUTURES', 'TRADING') CHARGE_TYPE, SUM (TNBROKERAGE) TOTAL_BROK";
                strSql += " FROM ";
                strSql += " (";
                strSql += " SELECT VC2ACCOUNTNO";
                // Contract brokerage is labelled only '0' or '7777', so after the DECODE it can be
                // TRADING or FUTURES but never DELIVERY.
                strSql += " , CASE WHEN vc2sett_type ='11' and TNBROKERAGE=0 and INSTR(C2CONTRACTCODE,'20005,30005')=0 THEN '0' ELSE '7777' END TCSEGMENTCODE";
                strSql += " , SUM (TNBROKERAGE) TNBROKERAGE  from CONTRACT_MST master";
                strSql += " WHERE  master.C2CONTRACTSTATUS NOT IN ('6','7') ";
                strSql += " GROUP BY vc2accountno, CASE WHEN vc2sett_type ='11' and TNBROKERAGE=0 and INSTR(C2CONTRACTCODE,'20005,30005')=0 THEN '0' ELSE '7777' END";
                strSql += " UNION ALL";
                strSql += " SELECT  vc2accountno";
                strSql += " , CASE WHEN master.vc2sett_type ='11' and master.TCBROKERAGE=0 and    INSTR(TCSEGMENTCODE,'0000')=0   THEN '0' ELSE TCSEGMENTCODE END TCSEGMENTCODE";
                strSql += " , SUM (NC2AMT) TNBROKERAGE";
                strSql += " from ctcd_record charges,sett_mst master";
                strSql += " WHERE charges.VC2SETT_NO = master.VC2SETT_NO AND charges.VC2SETT_TYPE = master.VC2SETT_TYPE";
                strSql += " AND charges.NC2CONTRACT_NO = master.NC2CONTRACT_NO AND charges.VC2BILL_NO = master.VC2BILL_NO";
                strSql += " AND charges.C2BSFLAG = master.C2BSFLAG AND charges.NC2INST_TYPE = master.NC2INST_TYPE";
                strSql += " AND charges.C2INST_CODE = master.C2INST_CODE AND charges.VC2TUR_CODE = master.VC2TUR_CODE";
                strSql += " AND charges.VC2SCRIP_CD = master.VC2SCRIP_CD AND charges.VC2AUCTION_NO = master.VC2AUCTION_NO";
                strSql += " AND charges.VC2STLMENT_CENTRE = master.VC2STLMENT_CENTRE";
                strSql += " AND master.NC2SETT_TYPE IN ('A','B','C','D')AND charges.VC2ACCOUNTNO = master.VC2ACCOUNTNO ";
                strSql += " and charges.vc2tax_id in ('BRK','OTI')";
                strSql += " group by charges.VC2ACCOUNTNO";
                strSql += " , case when master.vc2sett_type ='11' and master.TCBROKERAGE=0 and INSTR(TCSEGMENTCODE,'0000')=0   THEN '0' ELSE TCSEGMENTCODE END";
                strSql += " )";
                strSql += " GROUP BY vc2accountno, DECODE (TCSEGMENTCODE,'0000','DELIVERY','7777','FUTURES', 'TRADING')";
                strSql += " ) CHARGES1";
                // Reports only run rows with status A or C. Each must match the mapping on
                // country, company and two level values, and match the account on client and
                // account number.
                strSql += " WHERE RUN.TCLENTSTATUS IN ('A', 'C')";
                strSql += " and RUN.tcCOUNTRY_CODE = REMAP.tcCOUNTRY_CODE";
                strSql += " AND run.tccompanycode = remap.tccompanycode";
                strSql += " AND run.tclevel9countryvalue = remap.tclevel9countryvalue";
                strSql += " AND run.tclevel25algorankvalue = remap.tclevel25algorankvalue";
                strSql += " AND RUN.TCCLIENT2 = ACCOUNT.TCCLIENT2";
                strSql += " AND RUN.TCACCT = ACCOUNT.TCACCOUNTNO";
                // The (+) joins make every balance and charge table optional, so an account with
                // no FIN2 row still appears with NVL'd zeros. However, the FIN1 balance must be
                // non-null, which drops any account without a FIN1 row.
                strSql += " AND RUN.TCACCT = FIN1.VC2ACCOUNTNO(+)";
                strSql += " AND RUN.TCACCT = FIN2.VC2ACCOUNTNO(+)";
                strSql += " AND RUN.TCACCT = FIN3.VC2ACCOUNTNO(+)";
                strSql += " AND RUN.TCACCT = BROK.VC2ACCOUNTNO(+)";
                strSql += " AND RUN.TCACCT = GENSTT.VC2ACCOUNTNO(+)";
                strSql += " AND RUN.TCACCT = CHARGES.VC2ACCOUNTNO(+)";
                strSql += " AND RUN.TCACCT = CHARGES1.VC2ACCOUNTNO(+)";
                strSql += " AND BROK.CHARGE_TYPE = GENSTT.CHARGE_TYPE(+)";
                strSql += " AND BROK.CHARGE_TYPE = CHARGES.CHARGE_TYPE(+)";
                strSql += " AND BROK.CHARGE_TYPE = CHARGES1.CHARGE_TYPE(+)";
                strSql += " AND FIN1.TCGRAUDUALBALANCE IS NOT null";
                // The mapping filters fix the extra-ledger entity, bins, account type,
                // configuration and extract type, require TCSELECT 'Y', and exclude DOMESTIC
                // classifications.
                strSql += " AND REMAP.tcCLASSIFICATION_TYPE != 'DOMESTIC'";
                strSql += " AND REMAP.tcEXTRALEDGERENTITY = 'REL_STB'";
                strSql += " AND REMAP.tcextraledgerbins = '720554'";
                strSql += " AND REMAP.tcextraledgeraccounttype = 'C'";
                strSql += " AND REMAP.tcCONFIGURATIONVALUE = 'COM_EQ'";
                strSql += " AND REMAP.tcBOOKEXTRACTTYPE = 'SC'";
                strSql += " AND REMAP.TCSELECT = 'Y'";
                // Rows sort by the first selected column, then by the first eight characters of
                // the account number, then by charge type.
                strSql += " ORDER BY 1,SUBSTR(ACCOUNT.TCACCOUNTNO, 1, 8), GENSTT.CHARGE_TYPE";
                cmd = ldDB.GetSqlStringCommand(strSql);
                // Appends a start line to the path returned by bllBase.getDownloadPath(), used
                // exactly as returned, before the query executes.
                System.IO.File.AppendAllText(string.Format("{0}", bllBase.getDownloadPath()), "Outsource_Testing 01 Start Time :" + DateTime.Today.ToLongTimeString() + Environment.NewLine);
                DBHelper.AddCursor(ref cmd, SQLCommonGeneral.CURSOR);
                ds = ldDB.ExecuteDataSet(cmd);
                // The end line records gcErrormessage after execution, so any error is written to
                // the log before the check below throws it.
                System.IO.File.AppendAllText(string.Format("{0}", bllBase.getDownloadPath()), "Outsource_Testing 01 End Time :" + cLDExceptions.gcErrormessage + "||" + DateTime.Today.ToLongTimeString() + Environment.NewLine);
                var vError = cLDExceptions.gcErrormessage;
                if (ErrorHelper.HasError(vError))
                {
                    throw new Exception(vError);
                }
                // Only the first result table is returned.
                return ds.Tables[0];
            }
            catch (Exception ex)
            {
                // Rethrows with only the message, so the caller does not receive the original
                // exception type or stack trace.
                throw new Exception(ex.Message);
            }
            finally
            {
                // The command is disposed before the connection is killed.
                if (cmd != null) cmd.Dispose();
                DBConnection.Kill(cLDExceptions);
            }
        }

        /// <summary>
        /// Runs RPLEXPORTREGINTERFACE with the firm and the yyyy-MM-dd date strings as
        /// in-parameters, then writes a batch-end history entry with REMNANTJOBRUN under option
        /// 5555. Every failure throws, so VAR_SUCCESS is the only value ever returned.
        /// </summary>
        public string ExportDalvezoInterface(string tcFirmNumber, DateTime tdStartDate, DateTime tdEndDate)
        {
            string vError = null;
            DbCommand cmd = null;

            try
            {
                cmd = ldDB.GetStoredProcCommand("RPLEXPORTREGINTERFACE");
                ldDB.AddInParameter(cmd, "IP_FIRMNUMBER", DbType.String, tcFirmNumber);
                ldDB.AddInParameter(cmd, "IP_START_DATE", DbType.String, tdStartDate.ToString("yyyy-MM-dd"));
                ldDB.AddInParameter(cmd, "IP_END_DATE", DbType.String, tdEndDate.ToString("yyyy-MM-dd"));
                var cnt = ldDB.ExecuteNonQuery(cmd);

                // History is written only after the procedure returns, so a failed export leaves
                // no batch-end entry.
                var strBuffer = SQLCommonGeneral.REMNANTJOBRUN;

                new dalLDClassLibrary(cModLDUsers).OptionHistory(SQLCommonGeneral.BATCHEND, strBuffer, 5555, SQLCommonGeneral.REFSYSTEM);
                vError = SQLCommonGeneral.VAR_SUCCESS;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                // Unlike DalvezoInterface, this method does not call DBConnection.Kill.
                if (cmd != null) cmd.Dispose();
            }
            return vError;
        }
    }
}
