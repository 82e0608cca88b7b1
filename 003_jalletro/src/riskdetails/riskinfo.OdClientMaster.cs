/*
 * Builds one large Oracle SELECT as a string, joining the client master with risk-rating,
 * unusual-activity, financial-assessment, transaction and depository-detail data, then fills a
 * DataTable with it and stores the rows in dtClientmaster. The outcome is reported through
 * loLdcommon.gcErrormessage as a code-prefixed string ("207", "408", "300" or "204"), not through
 * a return value or a thrown exception. The firm restriction is worked out first as several
 * alias-specific fragments, which are then spliced into fixed points of the query. The method
 * needs gcConn to be open on entry, and it closes that connection on the 64-bit check failure and
 * on any exception, so a caller must reopen it before calling again.
 */
namespace riskdetails
{
    using System;
    using System.Data;

    public partial class riskinfo
    {
        /// <summary>
        /// A non-blank tcFirmFilter is bound as :firmfilter only when tnLoginFirm is 0; otherwise
        /// gcFirmnumber is written into the SQL. tcPeriodicityselected is a comma-separated list of
        /// surveillance periods. When tnIgnoreinactiveclient is 1, status 'B' clients are dropped
        /// from getclient, and when tnIpaddressfile is 1, c_active_remark is added to the GROUP BY.
        /// </summary>
        public void Odclientmaster(string tcFirmFilter, Ldcommon.ldclasslibrary loLdcommon, DateTime tdTransactiondate, string tcPeriodicityselected, int tnLoginFirm, int tnIgnoreinactiveclient, int tnIpaddressfile)
        {
            // Declared outside the try so that the catch block can write the SQL, as far as it was
            // built, into the error log.
            string selectQuery = string.Empty;
            DataTable resultData;
            string lcErrorSource;
            try
            {
                // The method never opens the connection itself, so an open gcConn is a
                // precondition. The query later runs on a connection built from gcConn's
                // connection string, but this state check still gates the whole call.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    //Connection is not open 
                    loLdcommon.gcErrormessage = "207 - " + new initconnect.InitializationClass().Reserved9;
                    return;
                }
                // The check only applies on a 64-bit OS: a 32-bit process there stops with code
                // 207 and closes gcConn, while on a 32-bit OS the check is skipped.
                if (Environment.Is64BitOperatingSystem)
                {
                    if (!Environment.Is64BitProcess)
                    {
                        //Wrong version of LightDesk solution is pointed to this folder . Please use 64 bit build version of LD in this folder 
                        loLdcommon.gcErrormessage = "207 - " + "Please use 64 bit build version of LD in this folder";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return;
                    }
                }
                // Each fragment carries the same firm restriction worded for a different alias
                // (ldmast, lhtrans, histtrans, a, zz, lhtrans1, lhtrans2). The first four start
                // with WHERE and the two izone ones start with "and", which matches where each is
                // spliced.
                string firmSelectQueryString = string.Empty;
                string firmSelectQueryString_HistUpdateMaster = string.Empty;
                string firmSelectQueryString_HistUpdateTrans = string.Empty;
                string firmSelectQueryString_HistTrans = string.Empty;
                string periodSelectCondition = string.Empty;
                string risk_profile1 = string.Empty;
                string pms_provider1 = string.Empty;
                string izone_source_select1 = string.Empty;
                string izone_source_select2 = string.Empty;
                // There are three cases. With a non-blank filter and tnLoginFirm 0, the fragments
                // use the :firmfilter placeholder, which is bound at the adapter step. In every
                // other case the fragments get gcFirmnumber as text. For example, filter " 12 "
                // with login 0 binds "12", while filter "12" with login 5 ignores the 12 and uses
                // gcFirmnumber.
                if (tcFirmFilter.Trim() != string.Empty)
                {
                    if (tnLoginFirm == 0)
                    {
                        firmSelectQueryString = firmSelectQueryString + " Where ldmast.firmnumber(+) = :firmfilter ";
                        firmSelectQueryString_HistUpdateMaster = firmSelectQueryString_HistUpdateMaster + " WHERE ldmast.firmnumber(+) = :firmfilter ";
                        firmSelectQueryString_HistUpdateTrans = firmSelectQueryString_HistUpdateTrans + " WHERE lhtrans.firmnumber(+) = :firmfilter ";
                        firmSelectQueryString_HistTrans = firmSelectQueryString_HistTrans + " WHERE histtrans.firmnumber(+) = :firmfilter ";
                        risk_profile1 = risk_profile1 + " WHERE a.firmnumber = :firmfilter ";
                        pms_provider1 = pms_provider1 + " WHERE zz.firmnumber " + " = :firmfilter ";
                        izone_source_select1 = izone_source_select1 + " and lhtrans1.firmnumber = :firmfilter ";
                        izone_source_select2 = izone_source_select2 + " and lhtrans2.firmnumber = :firmfilter ";
                    }
                    else
                    {
                        // This branch produces exactly the same fragments as the blank-filter
                        // branch below, so when tnLoginFirm is nonzero the filter value has no
                        // effect.
                        firmSelectQueryString = firmSelectQueryString + " Where ldmast.firmnumber(+) = " + loLdcommon.gcFirmnumber + " ";
                        firmSelectQueryString_HistUpdateMaster = firmSelectQueryString_HistUpdateMaster + " WHERE ldmast.firmnumber(+) = " + loLdcommon.gcFirmnumber + " ";
                        firmSelectQueryString_HistUpdateTrans = firmSelectQueryString_HistUpdateTrans + " WHERE lhtrans.firmnumber(+) = " + loLdcommon.gcFirmnumber + " ";
                        firmSelectQueryString_HistTrans = firmSelectQueryString_HistTrans + " WHERE histtrans.firmnumber(+) = " + loLdcommon.gcFirmnumber + " ";
                        risk_profile1 = risk_profile1 + " WHERE a.firmnumber = " + loLdcommon.gcFirmnumber + " ";
                        pms_provider1 = pms_provider1 + " WHERE zz.firmnumber " + " = " + loLdcommon.gcFirmnumber + " ";
                        izone_source_select1 = izone_source_select1 + " and lhtrans1.firmnumber = " + loLdcommon.gcFirmnumber + " ";
                        izone_source_select2 = izone_source_select2 + " and lhtrans2.firmnumber = " + loLdcommon.gcFirmnumber + " ";
                    }
                }
                else
                {
                    firmSelectQueryString = firmSelectQueryString + " Where ldmast.firmnumber(+) = " + loLdcommon.gcFirmnumber + " ";
                    firmSelectQueryString_HistUpdateMaster = firmSelectQueryString_HistUpdateMaster + " WHERE ldmast.firmnumber(+) = " + loLdcommon.gcFirmnumber + " ";
                    firmSelectQueryString_HistUpdateTrans = firmSelectQueryString_HistUpdateTrans + " WHERE lhtrans.firmnumber(+) = " + loLdcommon.gcFirmnumber + " ";
                    firmSelectQueryString_HistTrans = firmSelectQueryString_HistTrans + " WHERE histtrans.firmnumber(+) = " + loLdcommon.gcFirmnumber + " ";
                    risk_profile1 = risk_profile1 + " WHERE a.firmnumber = " + loLdcommon.gcFirmnumber + " ";
                    pms_provider1 = pms_provider1 + " WHERE zz.firmnumber " + " = " + loLdcommon.gcFirmnumber + " ";
                    izone_source_select1 = izone_source_select1 + " and lhtrans1.firmnumber = " + loLdcommon.gcFirmnumber + " ";
                    izone_source_select2 = izone_source_select2 + " and lhtrans2.firmnumber = " + loLdcommon.gcFirmnumber + " ";
                }
                if (!string.IsNullOrEmpty(tcPeriodicityselected))
                {
                    // Doubling single quotes keeps the text inside the literal, and each comma
                    // becomes ',' so "M,Q" yields in ('M','Q'); a null or empty value adds no period
                    // condition at all.
                    periodSelectCondition = " and ldmast.period_of_surveillance in ('" + tcPeriodicityselected.Replace("'", "''").Replace(",", "','") + "') ";
                }
                // A fresh table is created so that dtClientmaster gets an empty table, not null,
                // when no rows come back.
                resultData = new DataTable();
                selectQuery = string.Empty;
                // The query starts with the TEMP common table of client codes. In the select list,
                // decode(x, NULL, y, x) falls back to y only when x is null. For example, a null
                // Rl_Risk_Profile_Description is shown as RDESC3's description.
                selectQuery += " WITH TEMP AS (SELECT ALL materialised FACT_CLICODE1.FACT_CLI_CODE   FROM TCLIENTMASTER FACT_CLICODE1 ) SELECT DISTINCT ldmast.FACT_CLICODE,   ";
                selectQuery += "  decode(Rl_Risk_Profile_Description, NULL, RDESC3.RL_RISK_PROFILE_DESCRIPTION, Rl_Risk_Profile_Description)   Rl_Risk_Profile_Description,    ";
                selectQuery += "  RDESC3.RL_RISK_PROFILE_DESCRIPTION TOBE_CLISTATUS_RL_RISK_PROFILE_DESC,   ";
                selectQuery += "  decode(cn_ris_risk_profile_value, NULL, RDESC2.RL_RISK_PROFILE_DESCRIPTION, cn_ris_risk_profile_value)   cn_ris_risk_profile_value,    ";
                selectQuery += "  RDESC2.RL_RISK_PROFILE_DESCRIPTION   TOBE_CLISTATUS_CN_RIS_RISK_PROFILE,   ";
                selectQuery += "  decode(rl_risk_status, NULL, rl_risk_status1, rl_risk_status) rl_risk_status,    ";
                selectQuery += "  lpad(tpr.sebi_tpr_id || ' - ' || tpr.sebi_tpr_name, 150)  as pms_provider,   ";
                selectQuery += "  PEF.DPD_MARK_DATE AS DPD_MARK_DATE,  ";
                selectQuery += "  PEF.EBA_REPRESENTATION_DT AS EBA_REPRESENTATION_DT,  ";
                selectQuery += "  classif.isexempted_izone as isexempted_izone, ";
                selectQuery += "  classif.ispeplex as ispeplex , ";
                selectQuery += "  IVV.Risk_profile1 as risk_profile1 , ";
                selectQuery += "  IVV.Risk_profile2 as risk_profile2 , ";
                selectQuery += "  IVV.Risk_profile3 as risk_profile3 , ";
                selectQuery += "  PEF.EBA_STATUS as eba_risk_status, ";
                // Known status codes are turned into labels ('S' becomes "Suspended"); any other
                // code passes through unchanged. The same expression is repeated in the GROUP BY
                // at the end.
                selectQuery += "  decode(ldmast.cli_status,'S','Suspended','A','Active','D','De-Activated','T','De-Activated (Holding>0)','B','Surrender',ldmast.cli_status) as cli_status ";
                selectQuery += " FROM fmast.tclientmaster ldmast, FMAST.TFINANCIALMASTER TFIN ,TEMP FACT_CLICODE, FMAST.TSEBI_TPR tpr, ";
                selectQuery += "      TCLIENTRISKPROPERTY PEF , ";
                // IVV gives one row per unusual-activity client and firm whose DETECTION_BDATE is
                // null. risk_profile1 tests the closed set before the pending set, so a client
                // with both a CLOSED and an open timeline entry is labelled 'Unusual Activity
                // Closed'. risk_profile2 and risk_profile3 mark financial assessments with a null
                // or a non-null acceptance status.
                selectQuery += "      (SELECT DISTINCT CASE  WHEN UAPI_U.CLIENT_CODE is NOT Null THEN 'Unusual Activity Closed' WHEN UAPI.CLIENT_CODE is NOT Null THEN 'Unusual Activity Pending' END risk_profile1, ";
                selectQuery += " CASE  WHEN FA.CLIENT_CODE is NOT Null THEN 'Financial Assist Pending' END risk_profile2, ";
                selectQuery += " CASE WHEN FAA.CLIENT_CODE is NOT Null  THEN 'Financial Assest Closed' END risk_profile3 , ";
                selectQuery += " A.CLIENT_CODE , A.firmnumber FROM FIID.TM_UNUSUAL_ACTIVITY A , ";
                selectQuery += " (SELECT DISTINCT A.CLIENT_CODE , A.firmnumber FROM FIID.TM_UNUSUAL_ACTIVITY A,FIID.TM_SUMMARY_TIMELINE B WHERE A.CLIENT_CODE = B.CLIENT_CODE AND A.firmnumber = B.firmnumber  AND   B.ALERT_POINT NOT IN('CLOSED')) UAPI, ";
                selectQuery += " (SELECT DISTINCT A.CLIENT_CODE , A.firmnumber FROM FIID.TM_UNUSUAL_ACTIVITY A,FIID.TM_SUMMARY_TIMELINE B WHERE A.CLIENT_CODE = B.CLIENT_CODE AND A.firmnumber = B.firmnumber  AND   B.ALERT_POINT IN('CLOSED')) UAPI_U, ";
                selectQuery += " (SELECT DISTINCT A.CLIENT_CODE , A.firmnumber FROM FIID.TM_FINANCIAL_ASSESSMENT_HEADER A WHERE CUST_ACCEPTANCE_STATUS IS NULL) FA, ";
                selectQuery += " (SELECT DISTINCT A.CLIENT_CODE , A.firmnumber FROM FIID.TM_FINANCIAL_ASSESSMENT_HEADER A WHERE CUST_ACCEPTANCE_STATUS IS NOT NULL) FAA ";
                selectQuery += " WHERE DETECTION_BDATE IS NULL  ";
                selectQuery += " AND UAPI.CLIENT_CODE(+) = A.CLIENT_CODE    ";
                selectQuery += " AND UAPI.firmnumber(+) = A.firmnumber ";
                selectQuery += " AND UAPI_U.CLIENT_CODE(+) = A.CLIENT_CODE    ";
                selectQuery += " AND UAPI_U.firmnumber(+) = A.firmnumber  ";
                selectQuery += " AND FA.CLIENT_CODE(+) = A.CLIENT_CODE    ";
                selectQuery += " AND FA.firmnumber(+) = A.firmnumber ";
                selectQuery += " AND FAA.CLIENT_CODE(+) = A.CLIENT_CODE    ";
                selectQuery += " AND FAA.firmnumber(+) = A.firmnumber ";
                selectQuery += " Group By A.firmnumber, A.CLIENT_CODE,UAPI.CLIENT_CODE,FA.CLIENT_CODE,UAPI_U.CLIENT_CODE,FAA.CLIENT_CODE) IVV , ";
                // string.Concat joins the five pieces in array order with no separators, so the
                // spacing between them comes only from the leading and trailing spaces inside each
                // piece.
                string queryString = selectQuery;
                string[] queryParameters = new string[5];
                queryParameters[0] = queryString;
                queryParameters[1] = " ORDER BY TCLIENTRISKPROPERTY.FACT_CLI_CODE ";
                queryParameters[2] = firmSelectQueryString;
                queryParameters[3] = "0";
                queryParameters[4] = periodSelectCondition;
                selectQuery = string.Concat(queryParameters);
                // Classif takes enhanced due diligence header rows with E_STATUS 'Y'. ldclasscntr
                // keeps the risk-rating row whose D_MODIFIEDDATE equals the maximum for its client
                // and firm. If several rows share that maximum, all of them stay, and DISTINCT
                // removes only exact duplicates.
                selectQuery += " (Select * " + " from(SELECT CLIENT_CODE, IS_PEP isPEPLEX , firmnumber " + " FROM FIID.TM_EDD_HEADER  WHERE E_STATUS = 'Y' ) AA " + " ) Classif, " + " (SELECT distinct a.client_code, a.rl_risk_status, a.D_MODIFIEDDATE AS LAST_UPDATE_TIMESTAMP, a.firmnumber ";
                selectQuery += "     FROM (SELECT LdClassnTR_1ST.CLIENT_CODE, LdClassnTR_1ST.rl_risk_status, LdClassnTR_1ST.D_MODIFIEDDATE, LdClassnTR_1ST.firmnumber ";
                selectQuery += "             FROM TRLCLIENTRISKRATING LdClassnTR_1ST ";
                selectQuery += "             WHERE LdClassnTR_1ST.D_MODIFIEDDATE = (SELECT MAX(LdClassnTR_2ND.D_MODIFIEDDATE) ";
                selectQuery += "                                                     FROM TRLCLIENTRISKRATING LdClassnTR_2ND ";
                selectQuery += "                                                     WHERE LdClassnTR_1ST.CLIENT_CODE = LdClassnTR_2ND.CLIENT_CODE ";
                selectQuery += "                                                     AND LdClassnTR_1ST.firmnumber = LdClassnTR_2ND.firmnumber ";
                selectQuery += "                                                     group by LdClassnTR_2ND.CLIENT_CODE, LdClassnTR_2ND.firmnumber)) a, ";
                selectQuery += "         FDLR.TBOCLIENTRISKRATING b ";
                selectQuery += "     WHERE a.client_code = b.fact_cli_code(+) ";
                selectQuery += "         AND a.firmnumber = b.firmnumber(+) ";
                // A rating row is kept when the back-office record is older than it, or when the
                // CASE yields '1'. That happens when there is no back-office row, when the row was
                // written by TCB or SYSTEM, or when the latest timestamp is later than the
                // previous REC_UPDATED_ON taken by LAG for any other operator.
                selectQuery += " AND (b.REC_UPDATED_ON < a.LAST_UPDATE_TIMESTAMP OR (CASE ";
                selectQuery += "                         WHEN b.CLIENT_CODE IS NULL ";
                selectQuery += "                             THEN '1' ";
                selectQuery += "                         WHEN b.TERMINAL_OPERATOR IN ('TCB','SYSTEM') ";
                selectQuery += "                             THEN '1' ";
                selectQuery += "                         ELSE (CASE ";
                selectQuery += "                             WHEN (LAST_UPDATE_TIMESTAMP ";
                selectQuery += "                             > LAG(REC_UPDATED_ON) OVER (PARTITION BY a.CLIENT_CODE, a.FIRMNUMBER ";
                selectQuery += "                             ORDER BY REC_UPDATED_ON) AND TERMINAL_OPERATOR NOT IN ('TCB','SYSTEM')) ";
                selectQuery += "                             THEN '1' ";
                selectQuery += "                             ELSE '0' ";
                selectQuery += "                         END) " ;
                selectQuery += "                     END) = '1') " ;
                // This repeats the same CASE test, but it adds REC_TIMESTAMP as a tie-breaker in
                // the LAG ordering, so rows with equal REC_UPDATED_ON values are ordered
                // deterministically.
                selectQuery += "             AND ((CASE ";
                selectQuery += "                     WHEN b.CLIENT_CODE IS NULL ";
                selectQuery += "                         THEN '1' ";
                selectQuery += "                     WHEN b.TERMINAL_OPERATOR IN ('TCB','SYSTEM') ";
                selectQuery += "                         THEN '1' ";
                selectQuery += "                     ELSE (CASE ";
                selectQuery += "                             WHEN (LAST_UPDATE_TIMESTAMP ";
                selectQuery += "                             > LAG(REC_UPDATED_ON) OVER (PARTITION BY a.CLIENT_CODE, a.FIRMNUMBER ORDER BY REC_UPDATED_ON, fdlr.TBOCLIENTRISKRATING.REC_TIMESTAMP) ";
                selectQuery += "                             AND TERMINAL_OPERATOR NOT IN ('TCB','SYSTEM')) " ;
                selectQuery += "                         THEN '1' ";
                selectQuery += "                         ELSE '0' ";
                selectQuery += "                     END) " ;
                selectQuery += "                 END) = '1') " ;
                selectQuery += " ) ldclasscntr ,  ";
                // source1 keeps, for each contract_firmnumber, the newest unprocessed ('N')
                // transaction with status 'B'. rank() gives tied timestamps the same rank, so more
                // than one row can survive as rank 1. The ldmast firm fragment follows this alias.
                selectQuery += " (Select * from( " + " Select LHTRANS.contract_firmnumber, LHTRANS.C_IB_SOURCECONTRACT,LHTRANS.C_IB_LASTCONTRACT, rank() over (partition by LHTRANS.contract_firmnumber " + " order by LHTRANS.c_timestamp DESC) as rnk from TRANSACTIONTABLE LHTRANS where LHTRANS.trnprocess ='N'" + " and LHTRANS.c_status ='B'";
                selectQuery = selectQuery + " )  where rnk = 1 ) source1 ,  " + firmSelectQueryString_HistUpdateMaster;
                // source2 does the same over TRANSACTIONLTP with no status or process filter, and
                // the lhtrans firm fragment follows it.
                selectQuery += " (Select * from( " + " Select LHTRANS1.contract_firmnumber, LHTRANS1.C_IB_SOURCECONTRACT,LHTRANS1.C_IB_LASTCONTRACT, rank() over (partition by LHTRANS1.contract_firmnumber " + " order by LHTRANS1.c_timestamp DESC) as rnk from TRANSACTIONLTP LHTRANS1 where 1=1";
                selectQuery = selectQuery + " )  where rnk = 1  ) source2 , " + firmSelectQueryString_HistUpdateTrans;
                // lastupdt1 takes, for each contract firm, the largest c_lastcontract among status
                // 'B' transactions. The histtrans firm fragment is appended here.
                selectQuery = selectQuery + " (Select contract_firmnumber, MAX(c_lastcontract) as lastupdt " + " from(  " + " Select LHTRANS.contract_firmnumber, LHTRANS.C_IB_SOURCECONTRACT, nvl(LHTRANS.C_IB_LASTCONTRACT,'') as c_lastcontract, rank() over (partition by LHTRANS.contract_firmnumber " + " order by LHTRANS.c_timestamp DESC) as rnk from TRANSACTIONTABLE LHTRANS where LHTRANS.c_status ='B'" + firmSelectQueryString_HistTrans;
                string lastUpdateQuery = selectQuery;
                string[] lastUpdateParameters = new string[5];
                lastUpdateParameters[0] = lastUpdateQuery;
                // The date is written as dd/MM/yyyy with the fixed time 23:59:59, so only rows
                // stamped at or after the last second of tdTransactiondate's day qualify.
                lastUpdateParameters[1] = "  LHTRANS.D_MODIFIED >= TO_DATE('";
                lastUpdateParameters[2] = tdTransactiondate.ToString("dd/MM/yyyy");
                lastUpdateParameters[3] = " 23:59:59', 'DD/MM/YYYY HH24:MI:SS')";
                lastUpdateParameters[4] = izone_source_select2;
                selectQuery = string.Concat(lastUpdateParameters);
                // lastupdt2 mirrors lastupdt1 over TRANSACTIONLTP and filters on c_created with
                // the same end-of-day cutoff.
                selectQuery += "  group by contract_firmnumber " + " )lastupdt1 , " + " (Select contract_firmnumber, MAX(c_lastcontract) as lastupdt " + " from(  Select LHTRANS1.contract_firmnumber, LHTRANS1.C_IB_SOURCECONTRACT, nvl(LHTRANS1.C_IB_LASTCONTRACT,'') as c_lastcontract, rank() over (partition by LHTRANS1.contract_firmnumber " + " order by LHTRANS1.c_timestamp DESC) as rnk from TRANSACTIONLTP LHTRANS1 where 1=1";
                selectQuery = selectQuery + "  LHTRANS1.c_created >= TO_DATE('" + tdTransactiondate.ToString("dd/MM/yyyy") + " 23:59:59', 'DD/MM/YYYY HH24:MI:SS')";
                selectQuery += "  group by contract_firmnumber " + " )lastupdt2  where " + " 1=1 ";
                string izoneQuery = selectQuery;
                string[] izoneParameters = new string[5];
                izoneParameters[0] = izoneQuery;
                // izone adds the c_timestamp cutoff and the lhtrans1 firm fragment. It pairs
                // lastupdt1 with lastupdt2 by contract firm and keeps firms where the later of the
                // two lastupdt values is below the larger of the two source contract values.
                izoneParameters[1] = " and (LHTRANS1.c_timestamp >= TO_DATE('";
                izoneParameters[2] = tdTransactiondate.ToString("dd/MM/yyyy");
                izoneParameters[3] = " 23:59:59', 'DD/MM/YYYY HH24:MI:SS')";
                izoneParameters[4] = izone_source_select1;
                selectQuery = string.Concat(izoneParameters);
                selectQuery += " and lastupdt1.contract_firmnumber = lastupdt2.contract_firmnumber 	 " ;
                selectQuery += " and (CASE WHEN lastupdt1.lastupdt > lastupdt2.lastupdt THEN lastupdt1.lastupdt ELSE " ;
                selectQuery = selectQuery + " lastupdt2.lastupdt END) < (CASE WHEN lastupdt1.c_ib_source_contract > lastupdt2.c_ib_source_contract THEN lastupdt1.c_ib_source_contract  ELSE lastupdt2.c_ib_source_contract END) " + "  " + " group by lastupdt1.contract_firmnumber) izone, " + risk_profile1 + "0";
                // IVG yields one row per getclient code. scripplan is the client code followed by
                // the aggregated dots text, or an empty value when the code is null; the terminal
                // operator and authorizer come from TERMCHG.
                selectQuery += "(Select getclient.fact_clicode as fccliCode , " ;
                selectQuery += " nvl2(getclient.fact_clicode, getclient.fact_clicode || ' ' || histtrans.dots, '') as scripplan, " ;
                selectQuery += " termchg.TERMINAL_OPERATOR AS TERMINAL_OPERATOR, termchg.AUTHORIZER_CODE from ";
                selectQuery += " (SELECT ROW_TIMESTAMP , FACT_CLICODE , C_SCRIPNAME ,C_PLANNAME ," ;
                // listagg is used as an analytic function partitioned by client, so every row
                // carries that client's full dots list. Picking rn = 1 later (the earliest row by
                // D_MODIFIED) therefore still returns the whole list.
                selectQuery += " C_DOTSCODE , D_DOTS ,';# match # Dots Details : '|| listagg(C_DOTSCODE || ' as ' || D_DOTS , ', ') " ;
                selectQuery += " within GROUP (order by C_PLANNAME) OVER (PARTITION BY c_clientcode)  as dots, " + " ROW_NUMBER() OVER (PARTITION BY c_clientcode ORDER BY D_MODIFIED) AS RN " + " FROM TRANSACTIONTABLE " + " inner join tclientmaster  on TRANSACTIONTABLE.contract_firmnumber = tclientmaster.firmnumber  and " + " TRANSACTIONTABLE.c_clientcode = tclientmaster.fact_clicode  " + " inner join tdotsmaster on tdotsmaster.c_sourcecode = TRANSACTIONTABLE.c_ib_sourcecode  " + " and tdotsmaster.c_recordid = '" + "C1" ;
                selectQuery += "' and trnprocess = '" + "N" + "'" ;
                // Only transactions with no error description, or with one of the four listed
                // outcomes, feed the dots list.
                selectQuery += " and (TRANSACTIONTABLE.c_errordescription is NULL or TRANSACTIONTABLE.c_errordescription in ('SKIPPED','SUCCESS','SKIPPED MODIFY','BROKER CODE SELECTION REJECTED'))" ;
                // string.Concat over an object array calls ToString on each element, so the
                // numeric gnFinancialyear is appended as text, and a null element would add
                // nothing.
                object financialYearQuery = selectQuery;
                object[] financialYearParameters = new object[4];
                financialYearParameters[0] = financialYearQuery;
                financialYearParameters[1] = " and 1=1 ";
                financialYearParameters[2] = loLdcommon.gnFinancialyear;
                financialYearParameters[3] = "0";
                selectQuery = string.Concat(financialYearParameters);
                selectQuery += ")  histtrans , ";
                // TERMCHG keeps each client's newest TDPDETAIL row, ordered by D_MODIFIED and then
                // C_TIMESTAMP descending. It considers only ACDP rows modified at least twice that
                // are active, or inactive with history id 0, and not deleted. The zz firm fragment
                // is appended.
                selectQuery = selectQuery + "(Select c_clientcode, TERMINAL_OPERATOR, AUTHORIZER_CODE, DPID , CCLIENTCODE, N_MODIFIEDCOUNTER " + " FROM (Select c_clientcode, TERMINAL_OPERATOR, AUTHORIZER_CODE,  DPID, CCLIENTCODE , lhdpdet.N_MODIFIEDCOUNTER, rank() over (partition by lhdpdet.c_clientcode " + " order by lhdpdet.D_MODIFIED DESC, lhdpdet.C_TIMESTAMP DESC) as rnk from TDPDETAIL lhdpdet " + " where N_MODIFIEDCOUNTER >= '2' and C_RECORDGENTYPE = 'ACDP' and (cactive = 'Y' or (cactive <> 'Y' and n_historyid = 0)) and delete_flag <> '1' " + pms_provider1;
                selectQuery += " ) WHERE rnk = 1 " + " )TERMCHG " ;
                selectQuery += "Where  getclient.fact_clicode = histtrans.FACT_CLICODE(+) " + " and getclient.fact_clicode = termchg.c_clientcode(+) " + " and histtrans.rn = 1) IVG ";
                // Only the joins to TFIN and TEMP are inner joins, so a client must appear in
                // both. Every join marked (+) is outer, so missing rows in those tables leave
                // their columns null instead of removing the client.
                selectQuery += "Where ldmast.firmnumber = TFIN.tfin_firm_no " + " and ldmast.fact_clicode = TFIN.tfin_cli_code " ;
                // The UPPER test removes BROKER, D, T and S in any case, while 'A' and 'B' are
                // removed only as exact matches.
                selectQuery += " and ldmast.FACT_CLICODE = FACT_CLICODE.FACT_CLI_CODE " + " and classif.ispeplex(+) = '1' " + " and UPPER(ldmast.cli_status) not in ('BROKER', 'D', 'T', 'S') " + " and ldmast.CLI_STATUS NOT IN ('A' ,'B') " + " and ldmast.Payment_In_Cdsl_Depository(+) is null " + " and ldmast.fact_clicode = IVG.fccliCode(+) " ;
                // Both sides are cast to varchar2(350), so these pairs are compared as text
                // whatever their column types are.
                selectQuery += " and ldmast.fact_clicode=ivv.client_code(+) " + " and ldmast.firmnumber=ivv.firmnumber(+) " + " and cast(ldmast.fact_clicode as varchar2(350)) = cast(ldclasscntr.client_code as varchar2(350)) (+) " + " and cast(ldmast.firmnumber as varchar2(350)) = cast(ldclasscntr.firmnumber as varchar2(350)) (+) " + " and cast(ldmast.firmnumber as varchar2(350)) = cast(source1.contract_firmnumber as varchar2(350)) (+) " ;
                selectQuery += " and cast(ldmast.firmnumber as varchar2(350)) = cast(source2.contract_firmnumber as varchar2(350)) (+) " + " and cast(ldmast.firmnumber as varchar2(350)) = cast(izone.contract_firmnumber as varchar2(350)) (+) " + " and cast(ldmast.fact_clicode as varchar2(350)) = cast(pef.fact_cli_code as varchar2(350)) (+) " + " and cast(ldmast.firmnumber as varchar2(350)) = cast(pef.firmnumber as varchar2(350)) (+) " + " and text1=DESCRIP1.source_code (+) " ;
                selectQuery += " and text2=DESCRIP2.source_code (+) " + " and tbo_text1=DESCRIP3.source_code (+) " + " and 1=1 " ;
                selectQuery += " and ldmast.plan_name = prod_code (+) " + " and ldmast.plan_name = VARCHAR1 (+) ";
                selectQuery += " and ldmast.rl_customer_type = customer_type_cd (+) " + "  " + " and ldmast.firmnumber = tpr.firmnumber (+) " + " and ldmast.fact_clicode = tpr.cli_code (+) " ;
                selectQuery += "  and ldmast.purge_flag <> 'Y' ";
                // getclient lists distinct client codes that have a financial master row, under
                // the ldmast firm fragment.
                selectQuery = selectQuery + " (Select distinct FACT_CLICODE FROM TCLIENTMASTER , tfinancialmaster " + firmSelectQueryString + " and tclientmaster.FACT_CLICODE = tfinancialmaster.tfin_cli_code " ;
                if (tnIgnoreinactiveclient == 1)
                {
                    selectQuery += " and tclientmaster.cli_status != 'B' ";
                }
                selectQuery += ")  getclient, " ;
                // Every non-aggregated select expression must appear in the GROUP BY. The
                // expressions below copy the select list word for word, so any change to a select
                // expression must be made here as well, or Oracle rejects the query.
                if (tnIpaddressfile == 1)
                {
                    selectQuery += " group by ldmast.fact_clicode, ldmast.external_clicode, ldmast.external_clitype, ";
                    selectQuery += " IVG.scripplan, IVG.TERMINAL_OPERATOR, IVG.AUTHORIZER_CODE,  ldmast.c_active_remark, ";
                }
                else
                {
                    selectQuery += " group by ldmast.fact_clicode, ldmast.external_clicode, ldmast.external_clitype, ";
                    selectQuery += " IVG.scripplan, IVG.TERMINAL_OPERATOR, IVG.AUTHORIZER_CODE,  ";
                }
                selectQuery += " decode(Rl_Risk_Profile_Description, NULL, RDESC3.RL_RISK_PROFILE_DESCRIPTION, Rl_Risk_Profile_Description), ";
                selectQuery += " RDESC3.RL_RISK_PROFILE_DESCRIPTION , ";
                selectQuery += " decode(cn_ris_risk_profile_value, NULL, RDESC2.RL_RISK_PROFILE_DESCRIPTION, cn_ris_risk_profile_value), ";
                selectQuery += " RDESC2.RL_RISK_PROFILE_DESCRIPTION, ";
                selectQuery += " decode(rl_risk_status, NULL, rl_risk_status1, rl_risk_status), ";
                selectQuery += " tpr.sebi_tpr_id, tpr.sebi_tpr_name , ";
                selectQuery += " PEF.DPD_MARK_DATE , PEF.EBA_REPRESENTATION_DT, ";
                selectQuery += " classif.isexempted_izone, classif.ispeplex , ";
                selectQuery += " IVV.Risk_profile1, IVV.Risk_profile2 , IVV.Risk_profile3 ";
                selectQuery += " , PEF.EBA_STATUS ";
                selectQuery += "  , decode(ldmast.cli_status,'S','Suspended','A','Active','D','De-Activated','T','De-Activated (Holding>0)','B','Surrender',ldmast.cli_status) ";

                // The adapter gets gcConn's connection string with the password appended, so it
                // uses its own connection. Fill opens and closes that connection itself.
                var firmAdapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(selectQuery, loLdcommon.gcConn.ConnectionString + ";Password=" + loLdcommon.gcPassword);
                // The same condition that produced the :firmfilter fragments decides the binding
                // here. ODP.NET binds by position by default, so BindByName lets one parameter
                // value serve every :firmfilter occurrence.
                if (tcFirmFilter.Trim() != string.Empty && tnLoginFirm == 0)
                {
                    firmAdapter.SelectCommand.BindByName = true;
                    firmAdapter.SelectCommand.Parameters.Add("firmfilter", tcFirmFilter.Trim());
                }
                // The adapter is stored on loLdcommon, so it stays reachable through moDataadapter
                // after this call returns.
                loLdcommon.moDataadapter = firmAdapter;
                var dataAdapter = loLdcommon.moDataadapter;
                dataAdapter.Fill(resultData);
                // An empty result still replaces dtClientmaster, but it reports 408 with the
                // Reserved8 text. Otherwise the message is 300 with the row count, for example
                // "300 - 42".
                if (resultData.Rows.Count == 0)
                {
                    // No records found 
                    loLdcommon.gcErrormessage = "408 - " + new initconnect.InitializationClass().Reserved8;
                    dtClientmaster = resultData;
                }
                else
                {
                    dtClientmaster = resultData;
                    // Data fetched successfully 
                    loLdcommon.gcErrormessage = "300 - " + resultData.Rows.Count.ToString();
                }
                return;
            }
            catch (Exception excep)
            { 
                lcErrorSource = string.Empty;
                // lcErrorSource is filled only when the stack trace contains "line" followed by
                // digits at a position past 0. It then holds the text taken from a fixed offset
                // after the first "line " marker.
                if (System.Text.RegularExpressions.Regex.IsMatch(excep.StackTrace, "line \\d+"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(excep.StackTrace, "line \\d+").Index > 0)
                    {
                        lcErrorSource = Convert.ToString(excep.StackTrace.Substring(excep.StackTrace.IndexOf("line ", 0) + 6));
                    }
                }
                // The error message starts with 204, followed by the exception text, this method's
                // name and any extracted source. It is logged with the firm number and the SQL,
                // and then gcConn is closed if it is open.
                loLdcommon.gcErrormessage = "204 - " + excep.Message + Environment.NewLine + "Method : " + System.Reflection.MethodBase.GetCurrentMethod().Name + " : "+ lcErrorSource;
                loLdcommon.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, excep.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, "0", selectQuery);
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
            }
        }
    }
}
