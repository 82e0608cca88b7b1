/*
 * Builds one Oracle query that lists client balance rows with their tagged or default ledger
 * attributes, uses MINUS to subtract the rows derived from aggregated detail records, and loads
 * the result into goResultDataTable. Odclientmaster reports every outcome through
 * loLdcommon.gcErrormessage rather than a return value: a connection message, a record count, 'No
 * Data Found' or an error text. The caller must open loLdcommon.gcConn first. The query itself
 * runs through a data adapter built from that connection's string and loLdcommon.gcPassword, and
 * the adapter is left in loLdcommon.moDataadapter. The firm, periodicity, client-status and IP
 * options only add text fragments to the statement.
 */
#region Options and Import Directives
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;

#endregion

namespace DAL
{
    public partial class DALFtOdinMarginUpload : DalDispose
    {
        /// <summary>
        /// Holds the last loaded result. It is assigned only after Fill succeeds, including when no
        /// rows come back, so after a failed call it still holds whatever an earlier call left, or
        /// null.
        /// </summary>
        private System.Data.DataTable goResultDataTable;
        /// <summary>
        /// Method Added for  Getting Master Deatils for Client obligation
        /// </summary>
        public void Odclientmaster(string tcFirmFilter, ldclasslibrary loLdcommon, DateTime tdTransactiondate, string tcPeriodicityselected, int tnLoginFirm, int tnIgnoreinactiveclient, int tnIpaddressfile)
        {
            string lcSqlstatement = string.Empty;
            try
            {
                // The connection must already be open. This method never opens it, and when the
                // connection is closed or in any other state it returns with only a message.
                if (!(loLdcommon.gcConn.State == System.Data.ConnectionState.Open))
                {
                    loLdcommon.gcErrormessage = "Could Not Open Connection To DataBase !";
                    return;
                }

                // Stops when a 32-bit process runs on a 64-bit operating system. Unlike the check
                // above, this path also closes the caller's open connection before returning.
                if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
                {
                    loLdcommon.gcErrormessage = "Can't Run in 64 BIT Operating System,Required 32 BIT Operating System" + Environment.NewLine;
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return;
                }
                // Each fragment carries the same firm restriction for a different table or alias
                // in the statement, so every part of the query is limited to the same firm or
                // firms.
                string lcClientlist = string.Empty;
                string lcodmlintclientlist = string.Empty;
                string lcodmlintclientlast = string.Empty;
                string lcodmlintclientplast = string.Empty;
                string lcodmlintclientdpaclast = string.Empty;
                string lcPeriodicitywise = string.Empty;
                string lcsegmentfirmfilter = string.Empty;
                string lcsegmentfirm = string.Empty;
                string lcsegmentclient = string.Empty;

                // The firm value is chosen as follows. A non-blank tcFirmFilter with tnLoginFirm
                // equal to 0 uses the filter. A non-blank filter with any other tnLoginFirm, or a
                // blank filter, uses loLdcommon.gcFirmnumber. A null tcFirmFilter throws at Trim
                // and ends in the catch block.
                if (tcFirmFilter.Trim() != string.Empty)
                {
                    if (tnLoginFirm == 0)
                    {
                        // The filter is appended straight after the column name, so it must carry
                        // its own comparison. Doubled single quotes are collapsed first, e.g. " in
                        // (''A'',''B'')" becomes " in ('A','B')".
                        lcsegmentfirmfilter = lcsegmentfirmfilter + @" And slcmnyfirm" + tcFirmFilter.Replace("''", "'") + @"";
                        lcClientlist = lcClientlist + @" And a.slcmpnycode" + tcFirmFilter.Replace("''", "'") + @"";
                        lcodmlintclientlist = lcodmlintclientlist + @" and drfirm" + tcFirmFilter.Replace("''", "'") + @"";
                        lcodmlintclientlast = lcodmlintclientlast + @" and drfirm" + tcFirmFilter.Replace("''", "'") + @"";
                        lcodmlintclientplast = lcodmlintclientplast + @" and c.slcmpnycode" + tcFirmFilter.Replace("''", "'") + @"";
                        lcodmlintclientdpaclast = lcodmlintclientdpaclast + @" AND bo_firm_id" + tcFirmFilter.Replace("''", "'") + @"";
                        lcsegmentfirm = lcsegmentfirm + @" and slcmnyfirm" + tcFirmFilter.Replace("''", "'") + @"";
                        lcsegmentclient = lcsegmentclient + @" and firm_id" + tcFirmFilter.Replace("''", "'") + @"";
                    }
                    else
                    {
                        // gcFirmnumber is appended right after each column name in the same way,
                        // with no operator added between them.
                        lcsegmentfirmfilter = lcsegmentfirmfilter + @" And slcmnyfirm" + loLdcommon.gcFirmnumber + @"";
                        lcClientlist = lcClientlist + @" And a.slcmpnycode" + loLdcommon.gcFirmnumber + @"";
                        lcodmlintclientlist = lcodmlintclientlist + @" and drfirm" + loLdcommon.gcFirmnumber + @"";
                        lcodmlintclientlast = lcodmlintclientlast + @" and drfirm" + loLdcommon.gcFirmnumber + @"";
                        lcodmlintclientplast = lcodmlintclientplast + @" and c.slcmpnycode" + loLdcommon.gcFirmnumber + @"";
                        lcodmlintclientdpaclast = lcodmlintclientdpaclast + @" AND bo_firm_id" + loLdcommon.gcFirmnumber + @"";
                        lcsegmentfirm = lcsegmentfirm + @" and slcmnyfirm" + loLdcommon.gcFirmnumber + @"";
                        lcsegmentclient = lcsegmentclient + @" and firm_id" + loLdcommon.gcFirmnumber + @"";
                    }
                }
                else
                {
                    lcsegmentfirmfilter = lcsegmentfirmfilter + @" And slcmnyfirm" + loLdcommon.gcFirmnumber + @"";
                    lcClientlist = lcClientlist + @" And a.slcmpnycode" + loLdcommon.gcFirmnumber + @"";
                    lcodmlintclientlist = lcodmlintclientlist + @" and drfirm" + loLdcommon.gcFirmnumber + @"";
                    lcodmlintclientlast = lcodmlintclientlast + @" and drfirm" + loLdcommon.gcFirmnumber + @"";
                    lcodmlintclientplast = lcodmlintclientplast + @" and c.slcmpnycode" + loLdcommon.gcFirmnumber + @"";
                    lcodmlintclientdpaclast = lcodmlintclientdpaclast + @" AND bo_firm_id" + loLdcommon.gcFirmnumber + @"";
                    lcsegmentfirm = lcsegmentfirm + @" and slcmnyfirm" + loLdcommon.gcFirmnumber + @"";
                    lcsegmentclient = lcsegmentclient + @" and firm_id" + loLdcommon.gcFirmnumber + @"";
                }
                // Only a non-empty periodicity adds a condition, on the N alias of the first query
                // and again with its own operator. It is appended to the first half only.
                if (!string.IsNullOrEmpty(tcPeriodicityselected))
                {
                    lcPeriodicitywise = " and  n.slcPrdclty" + tcPeriodicityselected.Replace("''", "'") + "";
                }
                DataTable loTempDataTable = new DataTable();
                lcSqlstatement = string.Empty;
                // This is the first half of the MINUS. Each CASE returns the tagged value when its
                // tag flag is non-zero and the base column otherwise, e.g. tag_clm_branch_code = 3
                // picks nvl(c3clmtagbrcd,0). Trigger rows match on firm, client, position, the
                // same calendar day (to_char with ddmmyyyy drops the time), segment and product,
                // plus a key chosen by product code and type 21 or 22. Ledger rows match on firm,
                // day and amount, with DR or CR and the account code picking the type, e.g. CR
                // with account '0007' needs 'PAYC'. In the N subquery, upload ids 6 and 2 come
                // back as 101 and 102.
                lcSqlstatement = lcSqlstatement + @"SELECT DISTINCT slcmnydesc BRANCH ,a.slcSubBranchid  ,a.c1clmprojectid PROJECT,
(case when nvl(tag_clm_client_code,0)=0 then a.c1clmclntcd else nvl(c9clmtagclicd,0) end) Clm_client_Code,
(case when nvl(tag_clm_client_id,0)=0 then a.c1clmclntid else nvl(c8clmtagcliid,0) end) Clm_client_Id,
(case when nvl(tag_clm_drcr,0)=0 then a.c1clmmdrcr else nvl(c5clmtagdrcr,0) end) Clm_drcr,
(case when nvl(tag_clm_branch_code,0)=0 then a.c1clmbrnchcd else nvl(c3clmtagbrcd,0) end) Clm_branch_code,
(case when nvl(tag_clm_subbranch_code,0)=0 then a.c1clmsubbrcd else nvl(c4clmtagsbrcd,0) end) Clm_subbranch_code,
(case when nvl(tag_clm_group_code,0)=0 then a.c1clmgrpcod else nvl(c6clmtaggrpcd,0) end) Clm_group_code,
(case when nvl(tag_clm_group_name,0)=0 then a.c1clmgrpdes else nvl(c7clmtaggrpdes,0) end) Clm_group_name,
(case when nvl(tag_clm_subgrp_code,0)=0 then a.c1clmsubcd else nvl(c8clmtagscd,0) end) Clm_subgrp_Code,  
(case when nvl(tag_clm_subgrp_name,0)=0 then a.c1clmsubdes else nvl(c9clmtagsdes,0) end) Clm_subgrp_Name,
(case when nvl(tag_entityid,0)=0 then B.bentityid else sac.CCLMTAGENTID   end) entityid,
(case when nvl(tag_gst_state_code,0)=0 then B.bgststatecode else sac.cclmallowedon  end) GST_State_Code, 
(case when nvl(tag_contract_no,0)=0 then B.bags_cont_no else sac.cclmreqdon  end) Contract_No,
(case when nvl(tag_contract_type,0)=0 then B.bags_cont_type else sac.cclmreqdfrm  end) Contract_Type
,(case when nvl(tag_settlement_no,0)=0 then B.bags_stl_no else sac.cclmotherentity   end) Settlement_No
,(case when nvl(tag_settlement_type,0)=0 then B.bags_stl_type else sac.cclmstatus  end) Settlement_Type 
,(case when nvl(tag_stlmnt_catg,0)=0 then B.bags_stl_catg else sac.cclmappuploadid   end) Settlement_Category
,(case when nvl(tag_tran_type2,0)=0 then B.bags_tran_type2 else sac.cclmmanualadj  end) Settlement_Type2 
,(case when nvl(tag_txn_quantity,0)=0 then B.bags_txn_qty else sac.cclmnonemir end) Quantity
,(case when nvl(tag_txn_amount_type,0)=0 then B.bags_txn_amtyp else sac.cclmmanualadjrsn  end) Transaction_Method
,(case when nvl(tag_txn_amount,0)=0 then B.bags_txn_amt else sac.cclmrefno  end) Amount_Value 
,(case when nvl(tag_txn_date,0)=0 then B.bags_txn_date else sac.cclmsalecmptype  end) txn_Date, 
(case when nvl(tag_txn_narration,0)=0 then B.bnarration else sac.cclmpaidcontrolid  end) Narration
,(case when nvl(tag_txn_external_ref_no,0)=0 then B.bexternalrefno else 1002  end) Reference_No
,B.bIssueID,B.bIssueCode,B.ISIN,FinYear,A.CLMCLIENTID,A.CLMFIRMNUMBER,A.CLMBALANCETYPE,A.CLMBALANCEAMOUNT
From clmefbaldl a
LEFT OUTER JOIN odmastertrigdetails_Int B ON 
(
 a.CLMFIRMNUMBER = b.brfirm and a.CLMCLIENTID = b.bclient AND a.CLMPBDTYPE = b.bposition 
and to_char(a.CLMPBDDATE,'ddmmyyyy') = to_char(b.bcons_run_date,'ddmmyyyy')
 and a.CLMMKTIDEN = b.blastseg
 and a.CLMPRODCODE = b.bcdssl_eqty_nsdl
 and (case when a.CLMPRODCODE=1 and a.CLMMWISETYPE in(21,22) then a.CLMMWISEINTEGER 
 when a.CLMPRODCODE=1 and a.CLMMWISETYPE not in (21,22)  then  a.CLMMWISECODE 
 when a.CLMPRODCODE=0 then a.CLMSETNUMBER else a.CLMMWISECODE end) =
 (case when a.CLMPRODCODE =1 and a.CLMMWISETYPE in(21,22) then b.bmtf_grp_code 
       when a.CLMPRODCODE = 1 and a.CLMMWISETYPE not in(21,22) then b.blastsettlement
       else b.bcontractno
       END)
 and a.CLMMWISETYPE = b.bmtype and a.CLMPRODCODE = b.bcdssl_eqty)
 left outer join ISVSACLEDGERINTEGE sac on

  (a.CLMFIRMNUMBER = sac.cclmaccline and 
  TO_CHAR(a.CLMPBDDATE, 'ddmmyyyy') = TO_CHAR(sac.cclmmkbrfno, 'ddmmyyyy') and
  a.CLMBALANCEAMOUNT = sac.cclmalloc
  and sac.cclmals=1
    and SAC.CCLMALTYPE=(case when (a.clmbalancetype='DR' and a.CLMACCOUNTCODE='0001') then 'MI'
              when (a.clmbalancetype='CR' and a.CLMACCOUNTCODE='0001') then 'MIC'
              when (a.clmbalancetype='DR' and a.CLMACCOUNTCODE='0007') then 'PAY'
              when (a.clmbalancetype='DR' and a.CLMACCOUNTCODE='0010') then 'PAY' 
              when (a.clmbalancetype='CR' and a.CLMACCOUNTCODE='0007') then 'PAYC' 
              when (a.clmbalancetype='CR' and a.CLMACCOUNTCODE='0010') then 'PAYC' 
              when (a.clmbalancetype='DR' and a.CLMACCOUNTCODE='0008') then 'RCV' 
        when (a.clmbalancetype='CR' and a.CLMACCOUNTCODE='0008') then 'RCVC' 
              end))
 left outer join 
 (select schupldid,schfinaccid from ISPL_ING_CSV_SCH_MAPPING where SCHFILENAME =20 and SCHUPLDID in ( 1,7,8,9,20,21,22,23,24,25,26,29)
  union select 101 schupldid,schfinaccid from ISPL_ING_CSV_SCH_MAPPING where SCHFILENAME =20 and SCHUPLDID = 6
   union select 102 schupldid,schfinaccid from ISPL_ING_CSV_SCH_MAPPING where SCHFILENAME =20 and SCHUPLDID = 2
    ) N ON N.schfinaccid = a.CLMACCOUNTCODE
     where CLMBALANCEAMOUNT <> '0' ";
                // The firm restriction and periodicity condition end the first half, before MINUS,
                // so they narrow only the rows that can be kept, not the rows that are subtracted.
                lcSqlstatement = lcSqlstatement + @" " + lcClientlist + @" and CLMBALANCEAMOUNT <> '0' " + lcPeriodicitywise + "";

                // Oracle MINUS keeps the distinct rows of the first query that have no identical
                // row in the second, so both halves must list the same number of columns, with
                // compatible types, in the same order.
                lcSqlstatement = lcSqlstatement + @"
                 MINUS ";

                // This is the second half. Detail amounts are summed per firm, branch, group and
                // client and rounded to two places, with the largest pdorc9 as the DR or CR side.
                // The custodian code prefers the PMS entry, then the DP entry, then the address
                // entry. The ledger join plus the final 'sac.cclmaccline is null' keeps only rows
                // with no matching 'MIC' ledger entry for that firm, date and amount. The
                // transaction date is inserted as text through ToString("dd/MM/yyyy"), where '/'
                // is the current culture's date separator.
                lcSqlstatement = lcSqlstatement + @" Select DISTINCT slcmnydesc BRANCH ,a.slcSubBranchid  ,a.pscproject PROJECT,
                   
(case when nvl(tag_clm_client_code,0)=0 then a.pclclntcode else nvl(p17tagsaccd,0) end) Clm_client_Code,
(case when nvl(tag_clm_client_id,0)=0 then a.pclclntid else nvl(p18tagcliid,0) end) Clm_client_Id,
(case when nvl(tag_clm_drcr,0)=0 then DRORCR else nvl(p15tagdrcr,0) end) Clm_drcr,
(case when nvl(tag_clm_branch_code,0)=0 then a.p15branch else nvl(p15tagbrnchcd,0) end) Clm_branch_code,
(case when nvl(tag_clm_subbranch_code,0)=0 then a.p15subbranch else nvl(p14tagsubbrnchcd,0) end) Clm_subbranch_code,
(case when nvl(tag_clm_group_code,0)=0 then a.p15grpcode else nvl(p16taggrpcd,0) end) Clm_group_code,
(case when nvl(tag_clm_group_name,0)=0 then a.p15grpdesc else nvl(p17taggrpdes,0) end) Clm_group_name,
(case when nvl(tag_clm_subgrp_code,0)=0 then a.p15group else nvl(p12tagsubgrpcd,0) end) Clm_subgrp_Code,  
(case when nvl(tag_clm_subgrp_name,0)=0 then a.psccode else nvl(p11tagsubgrpdes,0) end) Clm_subgrp_Name,
(case when nvl(tag_entityid,0)=0 then b.bentityid else sac.CCLMTAGENTID   end) entityid,
(case when nvl(tag_gst_state_code,0)=0 then b.bgststatecode else sac.cclmallowedon  end) GST_State_Code, 
(case when nvl(tag_contract_no,0)=0 then b.bags_cont_no else sac.cclmreqdon  end) Contract_No,
(case when nvl(tag_contract_type,0)=0 then b.bags_cont_type else sac.cclmreqdfrm  end) Contract_Type
,(case when nvl(tag_settlement_no,0)=0 then b.bags_stl_no else sac.cclmotherentity   end) Settlement_No
,(case when nvl(tag_settlement_type,0)=0 then b.bags_stl_type else sac.cclmstatus  end) Settlement_Type 
,(case when nvl(tag_stlmnt_catg,0)=0 then b.bags_stl_catg else sac.cclmappuploadid   end) Settlement_Category
,(case when nvl(tag_tran_type2,0)=0 then b.bags_tran_type2 else sac.cclmmanualadj  end) Settlement_Type2 
,(case when nvl(tag_txn_quantity,0)=0 then b.bags_txn_qty else sac.cclmnonemir end) Quantity
,(case when nvl(tag_txn_amount_type,0)=0 then b.bags_txn_amtyp else sac.cclmmanualadjrsn  end) Transaction_Method
,(case when nvl(tag_txn_amount,0)=0 then b.bags_txn_amt else sac.cclmrefno  end) Amount_Value 
,(case when nvl(tag_txn_date,0)=0 then b.bags_txn_date else sac.cclmsalecmptype  end) txn_Date, 
(case when nvl(tag_txn_narration,0)=0 then b.bnarration else sac.cclmpaidcontrolid  end) Narration
,(case when nvl(tag_txn_external_ref_no,0)=0 then b.bexternalrefno else 1002  end) Reference_No
,B.bIssueID,B.bIssueCode,B.ISIN,FinYear,A.pclclntid CLMCLIENTID,A.p15firmnumber CLMFIRMNUMBER,A.DRORCR CLMBALANCETYPE,A.balamt CLMBALANCEAMOUNT 
FROM (SELECT  ROUND(SUM(pamountrs),2) AS balamt, max(pdorc9) AS DRORCR, p15firmnumber || '' AS p15firmnumber,p15branch,p15subbranch,p15grpcode,p15grpdesc,psccode,p15group,pclclntid,pclclntcode,pscproject FROM psaclcrmdetail A,psclientmaster B,DMSDBA.ISACCOUNTSP WHERE  prunno = 66001
                                           AND pclclntcode = pclcode AND pamountrs <> 0  AND paccont = ACC_ID GROUP BY p15firmnumber,p15branch , p15subbranch , p15grpcode , p15grpdesc , psccode , p15group , pclclntid,pclclntcode,pscproject) A
left outer JOIN
(select case when nvl(cls.custodian_code,'0') = '0' then case when nvl(cds.custodian_code,'0') = '0' then css.custodian_code else cds.custodian_code end else  cls.custodian_code end as cust_code,
case when nvl(cls.custodian_code,'0') = '0' then case when nvl(cds.custodian_code,'0') = '0' then css.custodian_id else cds.custodian_id end else  cls.custodian_id end as cust_id,
bo_acct_id,BO_ACCT_CD,BO_CD2 from 
( select bo_acct_id,BO_ACCT_CD,BO_CD2,
(Case when bo_acct_catg = '2' then (select custodian_code || '' from cust_auth_mstr where cust_auth_id = ( select custodian_id from dpm_dp_mstr where dpm_id=ICA.default_dp and dpm_excsm_id_cd=ICA. bo_cd2))    
 when bo_acct_catg = '2' Then (select custodian_code || '' from cust_auth_mstr where cust_auth_id = ( select custodian_id from dpm_dp_mstr where dpm_id=ICA.default_dp and dpm_excsm_id_cd IN ('CDSL','NSDL')))    
 when bo_acct_catg = '5' Then (select custodian_code || '' from cust_auth_mstr where cust_auth_id = ( select custodian_id from dpm_dp_mstr where dpm_id=ICA.default_dp ))
 end) as custodian_code ,
(Case when bo_acct_catg = '2' then (select custodian_id || '' from cust_auth_mstr where cust_auth_id = ( select custodian_id from dpm_dp_mstr where dpm_id=ICA.default_dp and dpm_excsm_id_cd=ICA. bo_cd2))    
 when bo_acct_catg = '2' Then (select custodian_id || '' from cust_auth_mstr where cust_auth_id = ( select custodian_id from dpm_dp_mstr where dpm_id=ICA.default_dp and dpm_excsm_id_cd IN ('CDSL','NSDL')))    
 when bo_acct_catg = '5' Then (select custodian_id || '' from cust_auth_mstr where cust_auth_id = ( select custodian_id from dpm_dp_mstr where dpm_id=ICA.default_dp ))
 end) as custodian_id
 ,bo_firm_id from idx_client_address_detl ICA 
  where bo_status='A'" + lcodmlintclientlist + @"
 ) css 
 left outer join  ( select bo_acct_id as bo_acct_id,BO_ACCT_CD,custodian_code,custodian_id from idx_pms_client_address_detl ica, ISV_REP_CLM_CMPL_PMS irc
   where custodian_id = irc.slcmnyfirm_id(+) and bo_acct_catg = '5' and bo_type='P'" + lcodmlintclientlast + @"
 ) cls on cls.bo_acct_id=css.bo_acct_id
   left outer join
   ( select Custodian_Code as bo_acct_id,replace(BO_ACCT_CD,'DE-','') BO_ACCT_CD,custodian_code, 
   (select custodian_id from cust_auth_mstr where cust_code = irc.custodian_code) as custodian_id from ISV_REP_CLM_CMPL_DP irc
    where custodian_code is not NULL " + lcodmlintclientplast + @"
 )cds on cds.bo_acct_id=css.bo_acct_id)M
 ON (M.BO_ACCT_CD = A.pclclntcode AND M.BO_CD2 = A.p15firmnumber)

 left outer join ISV_REP_CLM_CMPL_SEGMENT ICS on ICS.slcmnyfirm_id=p15firmnumber
and exchange= (Case when M.CUST_CODE in  ( 'CDSL','NSDL') THEN 826 ELSE 1 END)
LEFT OUTER JOIN odmastertrigdetails_Int b ON 
(p15firmnumber = brfirm and pclclntcode = bclient AND DRORCR = bposition
and to_char(ptrandate,'ddmmyyyy') = to_char(bcons_run_date,'ddmmyyyy') and ptrandate = tO_DATE('" + tdTransactiondate.ToString("dd/MM/yyyy") + @"','DD/MM/YYYY')" + lcsegmentclient + @"
and bcons_run_date = tO_DATE('" + tdTransactiondate.ToString("dd/MM/yyyy") + @"','DD/MM/YYYY')
and PSCPROJECT = blastseg
and pmenucode = bcdssl_eqty_nsdl
and to_char(ponumber) = bcontractno
and 1 = bmtype)
left outer join ISVSACLEDGERINTEGE sac on
 (p15firmnumber = sac.cclmaccline and 
  TO_CHAR(ptrandate, 'ddmmyyyy') = TO_CHAR(sac.cclmmkbrfno, 'ddmmyyyy') and
  balamt = sac.cclmalloc
  and sac.cclmmkbrfno = tO_DATE('" + tdTransactiondate.ToString("dd/MM/yyyy") + @"','DD/MM/YYYY')" + lcsegmentfirm + @"
  and sac.cclmalloc = balamt
  and sac.cclmals=1
  and sac.cclmaltype='MIC'
  )
 left outer JOIN ISPL_IDX_INSTNAME_GEN SID
  ON (127894 = SID.SLCINSTMID AND SID.SLCASSETGRPID = '0002' and slcsegment = '0001')
 ,DMSDBA.ISLMNYM k
 where k.slcmpnycode = p15firmnumber
 and (balamt>='0' or balamt<0) and sac.cclmaccline is null ";
                // Limits the second half to firms that pass the same firm filter and whose
                // slcmnyremval is 'N'.
                lcSqlstatement = lcSqlstatement + @" and k.slcmpnycode in (select slcmpnycode from DMSDBA.ISLMNYM where 1=1 " + lcsegmentfirmfilter + @" And slcmnyremval = 'N' ";
                lcSqlstatement = lcSqlstatement + @") ";
                lcSqlstatement = lcSqlstatement + @" and k.slcmpnycode in (select slcmpnycode from DMSDBA.ISLMNYM where 1=1 " + lcsegmentfirmfilter + @" And slcmnyremval = 'N' ";
                lcSqlstatement = lcSqlstatement + @") ";
                // Oracle converts the quoted year for this numeric test. For 2017 the condition
                // reads '1'='0' and the second half returns no rows, so MINUS removes nothing. For
                // 2018 it reads '1'='1' and has no effect.
                lcSqlstatement = lcSqlstatement + @" and '1'=(case when '" + loLdcommon.gnFinancialyear.ToString() + @"'=2017";
                lcSqlstatement = lcSqlstatement + @" then '0' else '1' end)";
                // Adds the bo_firm_id restriction and then the same firm restriction used at the
                // end of the first half.
                lcSqlstatement = lcSqlstatement + @" " + lcodmlintclientdpaclast;
                lcSqlstatement = lcSqlstatement + @" And slcmnypan <> '' ";
                lcSqlstatement = lcSqlstatement + @" " + lcClientlist;
                // Only the value 1 adds these balance and activity conditions; any other value,
                // including 0, leaves them out.
                if (tnIgnoreinactiveclient == 1)
                {
                    lcSqlstatement = lcSqlstatement + @"  and CLMBALANCEAMOUNT <> '0'  and a.CLMTOTALCOUNT > '0' ";
                    lcSqlstatement = lcSqlstatement + @" and a.CLMTOTALCOUNT >='0'";
                }
                lcSqlstatement = lcSqlstatement + @"  and k.slcmpnycode = a.CLMFIRMNUMBER and (a.CLMBALANCEAMOUNT>='0' or a.CLMBALANCEAMOUNT<0)";
                lcSqlstatement = lcSqlstatement + @"   Group By fn_indian_numformat(A.CLMFIRMNUMBER),slcmnydesc ,D.schupldid,A.CLMFIRMNUMBER,slcmnymobile,slcmpnycode ";

                // Both branches add the sub-branch column. A tnIpaddressfile of 1 passes
                // sesssionid to fetchipaddress; any other value passes sysdate-5.
                if (tnIpaddressfile == 1)
                {
                    lcSqlstatement = lcSqlstatement + @" ,A.slcSubBranchid";
                    lcSqlstatement = lcSqlstatement + @" ,(fetchipaddress(sesssionid)";
                    lcSqlstatement = lcSqlstatement + @" )";
                }
                else
                {
                    lcSqlstatement = lcSqlstatement + @" ,A.slcSubBranchid";
                    lcSqlstatement = lcSqlstatement + @" ,(fetchipaddress(sysdate-5)";
                    lcSqlstatement = lcSqlstatement + @" )";
                }
                // The adapter gets its own connection string: the open connection's string
                // followed by a 300-second connection timeout and gcPassword. gcConn only supplies
                // that string and the state checked above.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlstatement, (loLdcommon.gcConn.ConnectionString + @" Connection Timeout=300; Password=") + loLdcommon.gcPassword);

                // Fill runs the whole statement once, opening and closing the adapter's own
                // connection. An Oracle error throws here and goes to the catch block without
                // touching goResultDataTable.
                int recordcount = loLdcommon.moDataadapter.Fill(loTempDataTable);

                // An empty result is still stored, so callers see an empty table, not null, next
                // to the 'No Data Found' message.
                if (loTempDataTable.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "No Data Found";
                    this.goResultDataTable = loTempDataTable;
                    return;
                }

                this.goResultDataTable = loTempDataTable;

                // On success the message holds the row count, e.g. 12 rows give "Records
                // Found:12", so callers have to read the text to tell success from failure.
                loLdcommon.gcErrormessage = "Records Found:" + loTempDataTable.Rows.Count.ToString();
            }
            catch (Exception Ex)
            {
                // Takes the text that follows the first 'line' in the stack trace, starting six
                // characters after it. A match at position 0 is skipped and lcStacktrace stays
                // empty.
                string lcStacktrace = string.Empty;
                if (Regex.IsMatch(Ex.StackTrace, "line"))
                {
                    if (Regex.Match(Ex.StackTrace, "line").Index > 0)
                    {
                        lcStacktrace = Convert.ToString(Ex.StackTrace.Substring(Ex.StackTrace.IndexOf("line", 0) + 6));
                    }
                }
                // The message joins the exception text, the current method name from reflection
                // and the extracted stack-trace text, and replaces any earlier status in
                // gcErrormessage.
                loLdcommon.gcErrormessage = "Error GUID : " + Ex.Message + Environment.NewLine + "Method Name : " + System.Reflection.MethodBase.GetCurrentMethod().Name + "  " + "Line Number : " + lcStacktrace;
                // The log entry gets the SQL built so far, so a failure during Fill records the
                // complete statement.
                loLdcommon.WriteToErrorLog("GUID", Ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, "0", lcSqlstatement);
                // Closes the shared connection on any error, so the caller must reopen it before
                // another call, or the check at the top returns at once.
                if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
            }
        }
    }//class
}//namespace
