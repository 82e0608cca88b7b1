/*
 * Builds and runs the Oracle query behind the margin requirement client list. It first reads the
 * settlement master for the transaction date and the previous date, turning margin-segment rows
 * into SUM fragments. Next it derives branch or hierarchy filters from the shared ldclasslibrary
 * and picks a client subquery for bounced, failures or default mode. It can add segment-component
 * CTEs, then wraps everything in a detailed or summary outer select. The SQL is assembled in
 * strings in that order, and every failure path returns null with a "code;text" message in
 * loLdcommon.gcErrormessage.
 */
namespace DAL
{
    using System;
    using System.Data;
    using System.Text.RegularExpressions;

    using Ldcommon;
    
    
    /// <summary> AldeRia data access classes</summary>
    public partial class dalMarginStatus:DalDispose
    {
        
        /// <summary>Margin Requirement List</summary>
        public DataTable Marginclientlist(DateTime tdTransactiondate, 
                    DateTime tdTranlessdate,
                    ldclasslibrary loLdcommon, 
                    int tnAngleselection, 
                    int tnDatasessionid, 
                    string tcClientfilter, 
                    string tcClientnamefilter, 
                    int tnEconfirmflag, 
                    int tnPrintonlybounced, 
                    int tnPrintonlyFailures, 
                    int tnIgnoreinstituion, 
                    Ldcommon.ldclasslibrary loAldeRia, 
                    System.DateTime tdVardate, int tnSegment, int tnExcludecommodityclients, int tnIgnoreSebimtf)
        {
            // lcSql is declared outside the try so the catch block can log whatever statement text
            // existed at the failure. The method returns a DataTable or null, and on success it
            // leaves the connection open.
            string lcSql = null;
            try
            {
                // Messages take the form numeric code, semicolon, text. Code 98 means the caller
                // has not opened loLdcommon.gcConn, and nothing is closed because it is not open.
                if ((loLdcommon.gcConn.State != System.Data.ConnectionState.Open))
                {
                    loLdcommon.gcErrormessage = "98;Connection failed";
                    return null;
                }
                
                // Code 99 is shared by this 32-bit process check and by the exception path, so the
                // code alone does not tell them apart.
                if ((System.Environment.Is64BitOperatingSystem && (System.Environment.Is64BitProcess == false)))
                {
                    loLdcommon.gcErrormessage = "99;The current connection driver is 32-bit. Please change it to 64-bit.";
                    if ((loLdcommon.gcConn.State == System.Data.ConnectionState.Open))
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                
                System.Data.DataTable loSegTable = new System.Data.DataTable();
                System.Data.DataTable ltbl_CurrnetMargin = new System.Data.DataTable();
                // The settlement master for the transaction date supplies one row per margin
                // segment, with its fieldname and marginpercentage. The OK check reads
                // loLdcommon.gcErrormessage, so that call is expected to report through the same
                // object.
                loSegTable = loAldeRia.getSettlementmaster(tnDatasessionid, 9, "", "", Convert.ToInt16(0), tdTransactiondate, loLdcommon);
                if ((loLdcommon.gcErrormessage.Substring(0, 2) != "OK"))
                {
                    if ((loLdcommon.gcConn.State == System.Data.ConnectionState.Open))
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                
                // No segment rows for the transaction date is reported as code 102, and the
                // connection is closed.
                if ((loSegTable.Rows.Count == 0))
                {
                    loLdcommon.gcErrormessage = ("102;Margin status is not proccesed for :" 
                                + tdTransactiondate.ToString(loLdcommon.gcDateformat));
                    if ((loLdcommon.gcConn.State == System.Data.ConnectionState.Open))
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                
                // Each OpenRow flag records whether its fragment already has a leading SELECT, so
                // later entries are joined with a comma instead.
                bool lbKOTK_OpenRow = false;
                bool lbNSECM_OpenRow = false;
                string lcNSECM_margindetails = string.Empty;
                string lcKOTK_margindetails = string.Empty;
                string SRO_margindetails = string.Empty;
                string PMLA_margindetails = string.Empty;
                int i = 0;
                for (i = 0; (i <= (loSegTable.Rows.Count - 1)); i++)
                {
                    // Seven segment codes are skipped outright. Any other row goes to the KC
                    // fragment when its segment is exactly KC, and to the other fragment
                    // otherwise.
                    if (((Convert.ToString(loSegTable.Rows[i]["marginsegment"]) != "KOSE")
                                && ((Convert.ToString(loSegTable.Rows[i]["marginsegment"]) != "KOBS")
                                && ((Convert.ToString(loSegTable.Rows[i]["marginsegment"]) != "KOWF")
                                && ((Convert.ToString(loSegTable.Rows[i]["marginsegment"]) != "KOWS")
                                && ((Convert.ToString(loSegTable.Rows[i]["marginsegment"]) != "KOWB")
                                && ((Convert.ToString(loSegTable.Rows[i]["marginsegment"]) != "KOTK")
                                && (Convert.ToString(loSegTable.Rows[i]["marginsegment"]) != "NSECM")))))))) 
                    {
                        
                        if ((Convert.ToString(loSegTable.Rows[i]["marginsegment"]) == "KC"))
                        {
                            if (lbKOTK_OpenRow)
                            {
                                lcKOTK_margindetails = (lcKOTK_margindetails + ", ");
                            }
                            else
                            {
                                lcKOTK_margindetails = (lcKOTK_margindetails + "SELECT ");
                            }
                            
                            // Each entry adds Sum(fieldname), aliased as a prefix plus the segment
                            // code, then its percentage as a separate column. For example, KC with
                            // field F1 and 50 yields "SELECT Sum(F1 ) As FPMLAMARGIKC , 50 ".
                            lcKOTK_margindetails = (lcKOTK_margindetails + "Sum(" + Convert.ToString(loSegTable.Rows[i]["fieldname"]) + " ");
                            lcKOTK_margindetails = (lcKOTK_margindetails + ") As FPMLAMARGI" + Convert.ToString(loSegTable.Rows[i]["marginsegment"]) + " ");
                            lcKOTK_margindetails = (lcKOTK_margindetails + ", " + Convert.ToString(Convert.ToDouble(loSegTable.Rows[i]["marginpercentage"])) + " ");
                            lbKOTK_OpenRow = true;
                        }
                        else
                        {
                            if (lbNSECM_OpenRow)
                            {
                                lcNSECM_margindetails = (lcNSECM_margindetails + ", ");
                            }
                            else
                            {
                                lcNSECM_margindetails = (lcNSECM_margindetails + "SELECT ");
                            }
                            
                            // Other segments follow the same pattern with the FSROMARGIN prefix.
                            // Rows X1/F_A/50 and X2/F_B/25 give "SELECT Sum(F_A ) As FSROMARGINX1
                            // , 50 , Sum(F_B ) As FSROMARGINX2 , 25 ".
                            lcNSECM_margindetails = (lcNSECM_margindetails + "Sum(" + Convert.ToString(loSegTable.Rows[i]["fieldname"]) + " ");
                            lcNSECM_margindetails = (lcNSECM_margindetails + ") As FSROMARGIN" + Convert.ToString(loSegTable.Rows[i]["marginsegment"]) + " ");
                            lcNSECM_margindetails = (lcNSECM_margindetails + ", " + Convert.ToString(Convert.ToDouble(loSegTable.Rows[i]["marginpercentage"])) + " ");
                            lbNSECM_OpenRow = true;
                        }
                    }
                }
                
                // If every row was in the skip list, neither fragment got content and the run
                // stops with code 103.
                if ((lcNSECM_margindetails == string.Empty) && (lcKOTK_margindetails == string.Empty)) {
                    loLdcommon.gcErrormessage = ("103;Margin status is not proccesed for :" 
                                + tdTransactiondate.ToString(loLdcommon.gcDateformat));
                    if ((loLdcommon.gcConn.State == System.Data.ConnectionState.Open))
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                
                // When only one kind of segment was present, the other fragment becomes a constant
                // zero column so both can still be placed in the query.
                if ((lcNSECM_margindetails == string.Empty)) {
                    lcNSECM_margindetails += "SELECT 0 As FSROMARGIN ";
                }
                
                if ((lcKOTK_margindetails == string.Empty)) {
                    lcKOTK_margindetails += "SELECT 0 As FPMLAMARGI ";
                }
                
                // A trailing space keeps a finished fragment apart from whatever text is appended
                // after it.
                if (lbKOTK_OpenRow) {
                    lcKOTK_margindetails = (lcKOTK_margindetails + " ");
                }
                
                if (lbNSECM_OpenRow) {
                    lcNSECM_margindetails = (lcNSECM_margindetails + " ");
                }
                
                // The same table variable is reloaded for tdTranlessdate, the earlier date, with
                // the same OK check. No rows for that date gives code 104.
                loSegTable.Clear();
                loSegTable = loAldeRia.getSettlementmaster(tnDatasessionid, 9, "", "", Convert.ToInt16(0), tdTranlessdate, loLdcommon);
                if ((loLdcommon.gcErrormessage.Substring(0, 2) != "OK"))
                {
                    if ((loLdcommon.gcConn.State == System.Data.ConnectionState.Open))
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                
                if ((loSegTable.Rows.Count == 0))
                {
                    loLdcommon.gcErrormessage = ("104;Margin s Previous date not proccesed for :" 
                                + tdTranlessdate.ToString(loLdcommon.gcDateformat));
                    if ((loLdcommon.gcConn.State == System.Data.ConnectionState.Open))
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                
                // Both flags are reset so the previous-date fragment starts with its own SELECT;
                // only lbNSECM_OpenRow is used from here on.
                lbKOTK_OpenRow = false;
                lbNSECM_OpenRow = false;
                for (i = 0; (i <= (loSegTable.Rows.Count - 1)); i++)
                {
                    if (((Convert.ToString(loSegTable.Rows[i]["marginsegment"]) != "KOSE")
                                && ((Convert.ToString(loSegTable.Rows[i]["marginsegment"]) != "KOBS")
                                && ((Convert.ToString(loSegTable.Rows[i]["marginsegment"]) != "KOWF")
                                && ((Convert.ToString(loSegTable.Rows[i]["marginsegment"]) != "KOWS")
                                && ((Convert.ToString(loSegTable.Rows[i]["marginsegment"]) != "KOWB")
                                && ((Convert.ToString(loSegTable.Rows[i]["marginsegment"]) != "KOTK")
                                && (Convert.ToString(loSegTable.Rows[i]["marginsegment"]) != "NSECM")))))))) 
                    {
                        
                        // For the previous date only non-KC segments are collected, into
                        // SRO_margindetails with the FSROMARGIN prefix. KC rows are ignored in
                        // this loop.
                        if ((Convert.ToString(loSegTable.Rows[i]["marginsegment"]) != "KC"))
                        {
                            if (lbNSECM_OpenRow)
                            {
                                SRO_margindetails = (SRO_margindetails + ", ");
                            }
                            else
                            {
                                SRO_margindetails = (SRO_margindetails + "SELECT ");
                            }
                            
                            SRO_margindetails = (SRO_margindetails + "Sum(" + Convert.ToString(loSegTable.Rows[i]["fieldname"]) + " ");
                            SRO_margindetails = (SRO_margindetails + ") As FSROMARGIN" + Convert.ToString(loSegTable.Rows[i]["marginsegment"]) + " ");
                            SRO_margindetails = (SRO_margindetails + ", " + Convert.ToString(Convert.ToDouble(loSegTable.Rows[i]["marginpercentage"])) + " ");
                            lbNSECM_OpenRow = true;
                        }
                    }
                }
                
                // The trailing space is added only when some non-KC segment existed for the
                // previous date. Otherwise SRO_margindetails stays empty and adds nothing to the
                // query.
                if (!string.IsNullOrWhiteSpace(SRO_margindetails)) {
                    SRO_margindetails += " ";
                }
                
                string lcStringsql1 = string.Empty;
                string lcFClientselectiontot = string.Empty;
                string lcFClientaccountun = string.Empty;
                string lcFClientselection = string.Empty;
                string lcFClientselectionner = string.Empty;
                // Branch restrictions apply only when gcBranchid starts with Z and is not Z89999.
                // For all other users the four filter strings stay empty and no branch condition
                // is added. The first character is read directly, so gcBranchid must hold at least
                // one character.
                if (((loLdcommon.gcBranchid.Substring(0, 1) == "Z") 
                            && (loLdcommon.gcBranchid != "Z89999"))) {
                    // With gnSubho equal to 1, gaSubbranchho lists sub-branches, and three OR
                    // chains are built over ACCOUNT_BR, BRANCH_CODE and AccountUndBr.BROKER_BRA.
                    // Otherwise the single gcBranchcode becomes AND conditions.
                    if ((loLdcommon.gnSubho == 1)) {
                        int j = 1;
                        lcFClientselection = "";
                        lcFClientselectionner = "";
                        lcFClientselectiontot = "";
                        j = 0;
                        // Each entry adds an OR term, and a space follows only when the next entry
                        // is non-blank; the first blank entry after it ends the loop. For example,
                        // entries a, b, blank give OR ACCOUNT_BR='a' OR ACCOUNT_BR='b'.
                        while ((j <= (loLdcommon.gaSubbranchho.Length - 1))) {
                            lcFClientselection = (lcFClientselection 
                                        + ("OR ACCOUNT_BR=\'" 
                                        + (loLdcommon.gaSubbranchho[j] + "\'")));
                            lcFClientselectionner = (lcFClientselectionner 
                                        + ("OR BRANCH_CODE=\'" 
                                        + (loLdcommon.gaSubbranchho[j] + "\'")));
                            lcFClientselectiontot = (lcFClientselectiontot 
                                        + ("OR AccountUndBr.BROKER_BRA=\'" 
                                        + (loLdcommon.gaSubbranchho[j] + "\'")));
                            // The look-ahead reads index j + 1 only while that index is within the
                            // array, so the last entry ends the loop with no trailing space.
                            if (((j + 1) <= (loLdcommon.gaSubbranchho.Length - 1))) {
                                if ((loLdcommon.gaSubbranchho[(j + 1)].Trim() != string.Empty)) {
                                    lcFClientselection = (lcFClientselection + " ");
                                    lcFClientselectionner = (lcFClientselectionner + " ");
                                    lcFClientselectiontot = (lcFClientselectiontot + " ");
                                }
                                else {
                                    lcFClientselection = (lcFClientselection + "");
                                    lcFClientselectionner = (lcFClientselectionner + "");
                                    lcFClientselectiontot = (lcFClientselectiontot + "");
                                    break;
                                }
                            }
                            j = (j + 1);
                        }
                        // The hierarchy filter is built when any of the family, sub-family,
                        // dealer, team-leader, introducer or relationship flags equals 1, or when
                        // the current-dealer flag does.
                        if ((!((loLdcommon.gnFamilyfilter != 1) 
                                    && ((loLdcommon.gnSubFamilyfilter != 1) 
                                    && ((loLdcommon.gnDealerfilter != 1) 
                                    && ((loLdcommon.gnTeamleaderfilter != 1) 
                                    && ((loLdcommon.gnIntroducerfilter != 1) 
                                    && (loLdcommon.gnRelationshipfilter != 1))))))
                                    || (loLdcommon.gnCurDealerfilter == 1))) {
                            j = 0;
                            lcFClientaccountun = (lcFClientaccountun + "");
                            j = 0;
                            // Every gaSubbranchcode entry is matched against one column, chosen by
                            // the first flag set in this order: family, sub-family, dealer,
                            // current dealer (affiliate), team leader, introducer. REL_MANAGER is
                            // used when none of these is set. Joining and the stop at a blank
                            // entry work as in the branch loop above.
                            while ((j <= (loLdcommon.gaSubbranchcode.Length - 1))) {
                                if ((loLdcommon.gnFamilyfilter == 1)) {
                                    lcFClientaccountun = (lcFClientaccountun 
                                                + ("OR FamilyCd=\'" 
                                                + (loLdcommon.gaSubbranchcode[j] + "\'")));
                                }
                                else {
                                    if ((loLdcommon.gnSubFamilyfilter == 1)) {
                                        lcFClientaccountun = (lcFClientaccountun 
                                                    + ("OR SubFamilyCd=\'" 
                                                    + (loLdcommon.gaSubbranchcode[j] + "\'")));
                                    }
                                    else {
                                        if ((loLdcommon.gnDealerfilter == 1)) {
                                            lcFClientaccountun = (lcFClientaccountun 
                                                        + ("OR Dealercd=\'" 
                                                        + (loLdcommon.gaSubbranchcode[j] + "\'")));
                                        }
                                        else {
                                            if ((loLdcommon.gnCurDealerfilter == 1)) {
                                                lcFClientaccountun = (lcFClientaccountun 
                                                            + ("OR affiliate=\'" 
                                                            + (loLdcommon.gaSubbranchcode[j] + "\'")));
                                            }
                                            else {
                                                if ((loLdcommon.gnTeamleaderfilter == 1)) {
                                                    lcFClientaccountun = (lcFClientaccountun 
                                                                + ("OR TeamId=\'" 
                                                                + (loLdcommon.gaSubbranchcode[j] + "\'")));
                                                }
                                                else {
                                                    if ((loLdcommon.gnIntroducerfilter == 1)) {
                                                        lcFClientaccountun = (lcFClientaccountun 
                                                                    + ("OR Introducer=\'" 
                                                                    + (loLdcommon.gaSubbranchcode[j] + "\'")));
                                                    }
                                                    else {
                                                        lcFClientaccountun = (lcFClientaccountun 
                                                                    + ("OR REL_MANAGER=\'" 
                                                                    + (loLdcommon.gaSubbranchcode[j] + "\'")));
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                
                                if (((j + 1) <= (loLdcommon.gaSubbranchcode.Length - 1))) {
                                    if ((loLdcommon.gaSubbranchcode[(j + 1)].Trim() != string.Empty)) {
                                        lcFClientaccountun = (lcFClientaccountun + " ");
                                    }
                                    else {
                                        lcFClientaccountun = (lcFClientaccountun + "");
                                        break;
                                    }
                                }
                                j = (j + 1);
                            }
                        }
                    }
                    else {
                        // A Z user who is not a sub-branch head gets plain AND equality on
                        // gcBranchcode, one condition per column, and no hierarchy filter.
                        lcFClientselection = ("AND ACCOUNT_BR=\'" 
                                    + (loLdcommon.gcBranchcode + "\'"));
                        lcFClientselectionner = ("AND BRANCH_CODE=\'" 
                                    + (loLdcommon.gcBranchcode + "\'"));
                        lcFClientselectiontot = ("AND AccountUndBr.BROKER_BRA=\'" 
                                    + (loLdcommon.gcBranchcode + "\'"));
                    }
                }
                string lcTempclientlist = string.Empty;
                string lcFortherangest = string.Empty;
                string lcTclientselectiondealer = string.Empty;
                // The client subquery depends on the mode: bounced when tnPrintonlybounced is 1,
                // failures when tnPrintonlyFailures is 1, otherwise the default list. Bounced wins
                // when both are set. Each string ends with a closing parenthesis because it is
                // later placed after an opening one in the outer FROM.
                if ((tnPrintonlybounced == 1)) {
                    if (!string.IsNullOrEmpty(tcClientfilter)) {
                        // A client filter becomes an IN list: quotes are doubled, and each
                        // gcListseperator becomes ',' between literals. With a comma separator,
                        // A1,B2 gives AND MTFTML634M.CD_ACCNT_NO IN ('A1','B2').
                        lcTempclientlist = ("AND MTFTML634M.CD_ACCNT_NO IN (\'" 
                                    + (tcClientfilter.Replace("\'", "\'\'").Replace(loLdcommon.gcListseperator, "\',\'") + "\')"));
                    }
                    
                    // In bounced mode tcClientnamefilter is never appended. It only switches to
                    // the variant that adds INSTCODE and requires non-null TML_STATUS_CLIENT and
                    // TML_TRD_EXE_FLAG.
                    if (string.IsNullOrEmpty(tcClientnamefilter)) {
                        // The first part takes BOUNCED rows with no voucher, e-mail or delivery
                        // mode and a positive MARGINSHORT. The UNION part takes every row with no
                        // voucher, e-mail or delivery mode, labelled FAILURE with a required
                        // margin of 0. A bounced row with a shortfall matches both parts and comes
                        // back twice, because its label columns differ. Both parts must keep 18
                        // columns.
                        lcStringsql1 += "  SELECT CD_ACCNT_NO as \"CD_ACCNT_NO\", TML_NAME as \"ACNAME\"";
                        lcStringsql1 += "         ,TML_NEW_PAN as \"TML_NEW_PAN\", MS.VOUCHER_DATE as \"VOUCHER_DATE\", MS.EMAIL_DATE as \"EMAIL_DATE\"";
                        lcStringsql1 += "         ,MS.DELIVERYMODE as \"DELIVERYMODE\" ,MS.BOUNCEDSTATUS as \"BOUNCEDSTATUS\", MS.UNDERBR as \"UNDERBR\"";
                        lcStringsql1 = lcStringsql1 + "         ,CASE WHEN MS.FIRMNUMBER=\'" + loLdcommon.gcFirmnumber + "\'";
                        lcStringsql1 += " THEN \'PMLA LEDGER BALANCE WITH FLATTEN POSITION\' END AS MARGINDET ";
                        lcStringsql1 += "         ,MS.PMLAMARGIN SROMARGIN ";
                        lcStringsql1 += "         ,MS.ACTUALMARGIN As CMARGIN ";
                        lcStringsql1 += "         ,MS.MARGINSHORT As MARGINSHORT, \'ACTUAL BALANCE WITHOUT FLATTEN POSITION\' AS MARGINDET1 ";
                        lcStringsql1 += "         ,MS.LEDGERBAL As SROMARGIN1, MS.LEDGERBAL As CMARGIN1, MS.LEDGERBALSHORT As MARGINSHORT1 ";
                        lcStringsql1 += "         ,GREATEST(NVL(MS.ACTUALMARGIN,0),NVL(MS.PMLAMARGIN,0)) as REQMARGIN ";
                        lcStringsql1 += "         ,\'BOUNCED\' AS STATUS ";
                        // MTFTML634M supplies client name and PAN, joined on CD_ACCNT_NO =
                        // PARTYCODE.
                        lcStringsql1 += "         FROM MFSS_MARGINSTATUS MS, MTFTML634M ";
                        lcStringsql1 += "         WHERE MTFTML634M.CD_ACCNT_NO=MS.PARTYCODE ";
                        lcStringsql1 = lcStringsql1 + "             AND MS.BOUNCEDSTATUS=\'BOUNCED\' " + lcTempclientlist;
                        lcStringsql1 = lcStringsql1 + "             AND MS.TRAN_DATE=\'" + tdTransactiondate.ToString(loLdcommon.gcDateformat) + "\' ";
                        lcStringsql1 += "             AND MS.VOUCHER_DATE IS NULL AND MS.EMAIL_DATE IS NULL AND MS.DELIVERYMODE IS NULL ";
                        lcStringsql1 += "             AND MS.MARGINSHORT > 0";
                        lcStringsql1 += " UNION ";
                        lcStringsql1 += "  SELECT CD_ACCNT_NO, TML_NAME, TML_NEW_PAN, MS.VOUCHER_DATE, MS.EMAIL_DATE";
                        lcStringsql1 += "         ,MS.DELIVERYMODE, MS.BOUNCEDSTATUS, MS.UNDERBR";
                        lcStringsql1 = lcStringsql1 + "         ,CASE WHEN MS.FIRMNUMBER=\'" + loLdcommon.gcFirmnumber + "\'";
                        lcStringsql1 = lcStringsql1 + " THEN \'ACTUAL BALANCE WITHOUT FLATTEN POSITION\' END, MS.PMLAMARGIN, MS.ACTUALMARGIN, MS.MARGINSHORT, \'\', MS.LEDGERBAL, MS.LEDGERBAL, MS.LEDGERBALSHORT, 0, \'FAILURE\' FROM MFSS_MARGINSTATUS MS, MTFTML634M WHERE MTFTML634M.CD_ACCNT_NO=MS.PARTYCODE " + lcTempclientlist + "";
                        lcStringsql1 = lcStringsql1 + "             AND MS.TRAN_DATE=\'" + tdTransactiondate.ToString(loLdcommon.gcDateformat) + "\' ";
                        lcStringsql1 += "             AND MS.VOUCHER_DATE IS NULL AND MS.EMAIL_DATE IS NULL AND MS.DELIVERYMODE IS NULL ";
                        lcStringsql1 += "             )";
                    }
                    else {
                        lcStringsql1 += "  SELECT CD_ACCNT_NO as \"CD_ACCNT_NO\", TML_NAME as \"ACNAME\"";
                        lcStringsql1 += "         ,TML_NEW_PAN as \"TML_NEW_PAN\", MS.VOUCHER_DATE as \"VOUCHER_DATE\", MS.EMAIL_DATE as \"EMAIL_DATE\"";
                        lcStringsql1 += "         ,MS.DELIVERYMODE as \"DELIVERYMODE\" ,MS.BOUNCEDSTATUS as \"BOUNCEDSTATUS\", MS.UNDERBR as \"UNDERBR\", MTFTML634M.TML_IND_CORP_CODE INSTCODE";
                        lcStringsql1 = lcStringsql1 + "         ,CASE WHEN MS.FIRMNUMBER=\'" + loLdcommon.gcFirmnumber + "\'";
                        lcStringsql1 += " THEN \'PMLA LEDGER BALANCE WITH FLATTEN POSITION\' END AS MARGINDET ";
                        lcStringsql1 += "         ,MS.PMLAMARGIN SROMARGIN ";
                        lcStringsql1 += "         ,MS.ACTUALMARGIN As CMARGIN ";
                        lcStringsql1 += "         ,MS.MARGINSHORT As MARGINSHORT, \'ACTUAL BALANCE WITHOUT FLATTEN POSITION\' AS MARGINDET1 ";
                        lcStringsql1 += "         ,MS.LEDGERBAL As SROMARGIN1, MS.LEDGERBAL As CMARGIN1, MS.LEDGERBALSHORT As MARGINSHORT1 ";
                        lcStringsql1 += "         ,GREATEST(NVL(MS.ACTUALMARGIN,0),NVL(MS.PMLAMARGIN,0)) as REQMARGIN ";
                        lcStringsql1 += "         ,\'BOUNCED\' AS STATUS ";
                        lcStringsql1 += "         FROM MFSS_MARGINSTATUS MS, MTFTML634M ";
                        lcStringsql1 += "         WHERE MTFTML634M.CD_ACCNT_NO=MS.PARTYCODE ";
                        lcStringsql1 = lcStringsql1 + "             AND MS.BOUNCEDSTATUS=\'BOUNCED\' " + lcTempclientlist;
                        lcStringsql1 = lcStringsql1 + "             AND MS.TRAN_DATE=\'" + tdTransactiondate.ToString(loLdcommon.gcDateformat) + "\' ";
                        lcStringsql1 += "             AND MS.VOUCHER_DATE IS NULL AND MS.EMAIL_DATE IS NULL AND MS.DELIVERYMODE IS NULL ";
                        lcStringsql1 += "             AND MTFTML634M.TML_STATUS_CLIENT IS NOT NULL ";
                        lcStringsql1 += "             AND MTFTML634M.TML_TRD_EXE_FLAG IS NOT NULL ";
                        lcStringsql1 += "             AND MS.MARGINSHORT > 0";
                        lcStringsql1 += " UNION ";
                        lcStringsql1 += "  SELECT CD_ACCNT_NO, TML_NAME, TML_NEW_PAN, MS.VOUCHER_DATE, MS.EMAIL_DATE";
                        lcStringsql1 += "         ,MS.DELIVERYMODE, MS.BOUNCEDSTATUS, MS.UNDERBR, MTFTML634M.TML_IND_CORP_CODE";
                        lcStringsql1 = lcStringsql1 + "         ,CASE WHEN MS.FIRMNUMBER=\'" + loLdcommon.gcFirmnumber + "\'";
                        lcStringsql1 = lcStringsql1 + " THEN \'ACTUAL BALANCE WITHOUT FLATTEN POSITION\' END, MS.PMLAMARGIN, MS.ACTUALMARGIN, MS.MARGINSHORT, \'\', MS.LEDGERBAL, MS.LEDGERBAL, MS.LEDGERBALSHORT, 0, \'FAILURE\' FROM MFSS_MARGINSTATUS MS, MTFTML634M WHERE MTFTML634M.CD_ACCNT_NO=MS.PARTYCODE " + lcTempclientlist + "";
                        lcStringsql1 = lcStringsql1 + "             AND MS.TRAN_DATE=\'" + tdTransactiondate.ToString(loLdcommon.gcDateformat) + "\' ";
                        lcStringsql1 += "             AND MS.VOUCHER_DATE IS NULL AND MS.EMAIL_DATE IS NULL AND MS.DELIVERYMODE IS NULL ";
                        lcStringsql1 += "             AND MTFTML634M.TML_STATUS_CLIENT IS NOT NULL ";
                        lcStringsql1 += "             AND MTFTML634M.TML_TRD_EXE_FLAG IS NOT NULL ";
                        lcStringsql1 += "             )";
                    }
                        
                }
                else if ((tnPrintonlyFailures == 1)) {
                    if (!string.IsNullOrEmpty(tcClientfilter)) {
                        lcTempclientlist = ("AND MTFTML634M.CD_ACCNT_NO IN (\'" 
                                    + (tcClientfilter.Replace("\'", "\'\'").Replace(loLdcommon.gcListseperator, "\',\'") + "\')"));
                    }
                    
                    // Failure mode keeps rows whose voucher and e-mail dates are missing or
                    // earlier than TRAN_DATE, with no delivery mode and a positive MARGINSHORT. A
                    // voucher sent the day before the transaction date therefore still counts as a
                    // failure.
                    if (string.IsNullOrEmpty(tcClientnamefilter)) {
                        lcStringsql1 += "  SELECT CD_ACCNT_NO as \"CD_ACCNT_NO\", TML_NAME as \"ACNAME\"";
                        lcStringsql1 += "         ,TML_NEW_PAN as \"TML_NEW_PAN\", MS.VOUCHER_DATE as \"VOUCHER_DATE\", MS.EMAIL_DATE as \"EMAIL_DATE\"";
                        lcStringsql1 += "         ,MS.DELIVERYMODE as \"DELIVERYMODE\" ,MS.BOUNCEDSTATUS as \"BOUNCEDSTATUS\", MS.UNDERBR as \"UNDERBR\"";
                        lcStringsql1 = lcStringsql1 + "         ,CASE WHEN MS.FIRMNUMBER=\'" + loLdcommon.gcFirmnumber + "\'";
                        lcStringsql1 = lcStringsql1 + " THEN \'FAILURE\' END AS STATUS FROM MFSS_MARGINSTATUS MS, MTFTML634M WHERE MTFTML634M.CD_ACCNT_NO=MS.PARTYCODE AND (MS.VOUCHER_DATE IS NULL OR MS.VOUCHER_DATE < MS.TRAN_DATE) AND (MS.EMAIL_DATE IS NULL OR MS.EMAIL_DATE < MS.TRAN_DATE) AND MS.DELIVERYMODE IS NULL " + lcTempclientlist;
                        lcStringsql1 = lcStringsql1 + "             AND MS.TRAN_DATE=\'" + tdTransactiondate.ToString(loLdcommon.gcDateformat) + "\' ";
                        lcStringsql1 += "             AND MS.MARGINSHORT > 0 )";
                    }
                    else {
                        lcStringsql1 += "  SELECT CD_ACCNT_NO as \"CD_ACCNT_NO\", TML_NAME as \"ACNAME\"";
                        lcStringsql1 += "         ,TML_NEW_PAN as \"TML_NEW_PAN\", MS.VOUCHER_DATE as \"VOUCHER_DATE\", MS.EMAIL_DATE as \"EMAIL_DATE\"";
                        lcStringsql1 += "         ,MS.DELIVERYMODE as \"DELIVERYMODE\" ,MS.BOUNCEDSTATUS as \"BOUNCEDSTATUS\", MS.UNDERBR as \"UNDERBR\", MTFTML634M.TML_IND_CORP_CODE INSTCODE";
                        lcStringsql1 = lcStringsql1 + "         ,CASE WHEN MS.FIRMNUMBER=\'" + loLdcommon.gcFirmnumber + "\'";
                        lcStringsql1 = lcStringsql1 + " THEN \'FAILURE\' END AS STATUS FROM MFSS_MARGINSTATUS MS, MTFTML634M WHERE MTFTML634M.CD_ACCNT_NO=MS.PARTYCODE AND (MS.VOUCHER_DATE IS NULL OR MS.VOUCHER_DATE < MS.TRAN_DATE) AND (MS.EMAIL_DATE IS NULL OR MS.EMAIL_DATE < MS.TRAN_DATE) AND MS.DELIVERYMODE IS NULL " + lcTempclientlist;
                        lcStringsql1 = lcStringsql1 + "             AND MS.TRAN_DATE=\'" + tdTransactiondate.ToString(loLdcommon.gcDateformat) + "\' ";
                        lcStringsql1 += "             AND MTFTML634M.TML_STATUS_CLIENT IS NOT NULL ";
                        lcStringsql1 += "             AND MTFTML634M.TML_TRD_EXE_FLAG IS NOT NULL ";
                        lcStringsql1 += "             AND MS.MARGINSHORT > 0 )";
                    }
                    
                }
                else {
                    // In the default mode the same client list feeds three differently named IN
                    // conditions, one for each part of the union. The first has no leading AND.
                    if (!string.IsNullOrEmpty(tcClientfilter)) {
                        lcTempclientlist = ("ACCOUNT_NO IN (\'" 
                                    + (tcClientfilter.Replace("\'", "\'\'").Replace(loLdcommon.gcListseperator, "\',\'") + "\')"));
                        lcFortherangest = ("AND Party_Code IN (\'" 
                                    + (tcClientfilter.Replace("\'", "\'\'").Replace(loLdcommon.gcListseperator, "\',\'") + "\')"));
                        lcTclientselectiondealer = ("AND TC.Trd_cp IN (\'" 
                                    + (tcClientfilter.Replace("\'", "\'\'").Replace(loLdcommon.gcListseperator, "\',\'") + "\')"));
                    }
                    
                    if (string.IsNullOrEmpty(tcClientnamefilter)) {
                        // The default list unions three sources: status rows recorded for the
                        // firm, all Trading_Limits accounts, and parties with BSE margin trades on
                        // the transaction date. Each part has eight columns, and the later parts
                        // fill the status columns they lack with NULL.
                        lcStringsql1 = "Select * from ";
                        lcStringsql1 += "    ( SELECT CD_ACCNT_NO \"Client Code\", TML_NAME \"Client Name\" ";
                        lcStringsql1 += "         ,TML_NEW_PAN \"New PAN\"";
                        lcStringsql1 += "         ,MS.VOUCHER_DATE as \"Email Send Date\",MS.EMAIL_DATE as \"Email Resp Date\"";
                        lcStringsql1 += "         ,MS.DELIVERYMODE as \"Email Status\",MS.BOUNCEDSTATUS as \"Bounced Status\", MS.UNDERBR as \"Branch\"";
                        lcStringsql1 = lcStringsql1 + "         FROM MFSS_MARGINSTATUS MS, Trading_Limits, PACKSESSIONDETAILS PS WHERE MS.FIRMNUMBER=\'" + loLdcommon.gcFirmnumber + "\'";
                        // The transaction-date and previous-date segment fragments are appended
                        // here in that order, followed by the client and branch filters, directly
                        // after the WHERE conditions.
                        lcStringsql1 = lcStringsql1 + "" + lcNSECM_margindetails + "" + SRO_margindetails + " " + lcTempclientlist + lcFClientselectionner;
                        // With value 2, this part also leaves out rows whose exchange code is MCX.
                        if ((tnExcludecommodityclients == 2)) {
                            lcStringsql1 += "             AND Trading_Limits.TML_EXCHANGE_CODE <> \'MCX\'";
                        }
                        
                        lcStringsql1 += "             AND TML_ACC_NO=MS.PARTYCODE";
                        lcStringsql1 += "             AND PS.PACKVERSION=MS.PACKVERSION";
                        lcStringsql1 += "    UNION ALL";
                        lcStringsql1 += "      SELECT TML_ACC_NO, TML_NAME, TML_NEW_PAN, NULL, NULL, NULL, NULL, TML_BRANCH FROM Trading_Limits WHERE TML_ACC_NO IS NOT NULL";
                        // Values 1 and 2 both remove accounts listed under MCX or NCDEX with
                        // client status A: value 1 only where TML_TRD_EXE_FLAG is Y, value 2 where
                        // it is Y or N. Any other value keeps those clients.
                        if (((tnExcludecommodityclients == 1) || (tnExcludecommodityclients == 2))) {
                            lcStringsql1 += "             AND TML_ACC_NO NOT IN (SELECT TML_ACC_NO FROM Trading_Limits";
                            lcStringsql1 += "                 WHERE TML_EXCHANGE_CODE IN (\'MCX\',\'NCDEX\')";
                            lcStringsql1 += "                 AND TML_STATUS_CLIENT=\'A\'";
                            // The NOT IN subquery's closing parenthesis is added inside each flag
                            // branch, so any new flag value must close it as well.
                            if ((tnExcludecommodityclients == 1)) {
                                lcStringsql1 += "                 AND TML_TRD_EXE_FLAG=\'Y\')";
                            }
                            
                            if ((tnExcludecommodityclients == 2)) {
                                lcStringsql1 += "                 AND TML_TRD_EXE_FLAG IN (\'Y\',\'N\'))";
                            }
                        }
                        
                        lcStringsql1 = lcStringsql1 + "             AND TML_FIRMNUMBER=\'" + loLdcommon.gcFirmnumber + "\'";
                        // The KC fragment and the party and branch filters for the Trading_Limits
                        // part go here. The (+) marks an Oracle outer join, so accounts without a
                        // status row still appear.
                        lcStringsql1 = lcStringsql1 + lcKOTK_margindetails + "" + PMLA_margindetails + lcFortherangest + lcFClientselection + "";
                        lcStringsql1 += "             AND TML_ACC_NO=MS.PARTYCODE(+)";
                        lcStringsql1 += "             AND PS.PACKVERSION=MS.PACKVERSION";
                        lcStringsql1 += "    UNION";
                        // Parties from MARGIN_TRADES_BSE are added with UNION rather than UNION
                        // ALL, which removes exact duplicate rows from the combined result of all
                        // parts.
                        lcStringsql1 += "      SELECT TC.Party_Code, NULL, NULL, NULL, NULL, NULL, NULL, TC.Branch_Cd FROM MARGIN_TRADES_BSE TC";
                        lcStringsql1 = lcStringsql1 + "             WHERE TC.FIRMNUMBER=\'" + loLdcommon.gcFirmnumber + "\'";
                        lcStringsql1 += "             AND TC.Party_Code IS NOT NULL";
                        // tcClientnamefilter is inserted verbatim, so it must be empty or begin
                        // with AND.
                        lcStringsql1 = lcStringsql1 + "             " + tcClientnamefilter;
                        if ((tnExcludecommodityclients == 2)) {
                            lcStringsql1 += "             AND Trading_Limits.TML_EXCHANGE_CODE <> \'MCX\'";
                        }
                        
                        lcStringsql1 = lcStringsql1 + lcTclientselectiondealer + lcFClientselectiontot + "";
                        // The BSE trades part is limited to trades on the transaction date,
                        // formatted with gcDateformat, that have a settlement type.
                        lcStringsql1 = lcStringsql1 + "             AND TC.Sauda_Date=\'" + tdTransactiondate.ToString(loLdcommon.gcDateformat) + "\' ";
                        lcStringsql1 += "             AND TC.Sett_Type IS NOT NULL";
                        lcStringsql1 += "             )";
                    }
                    else {
                        // With a name filter, every union part of the default list narrows to four
                        // columns (code, name, PAN, branch), and the name filter is added to each
                        // part.
                        lcStringsql1 = "Select * from ( SELECT CD_ACCNT_NO \"Client Code\", TML_NAME \"Client Name\", TML_NEW_PAN \"New PAN\", MS.UNDERBR as \"Branch\"";
                        lcStringsql1 = lcStringsql1 + "         FROM MFSS_MARGINSTATUS MS, Trading_Limits, PACKSESSIONDETAILS PS WHERE MS.FIRMNUMBER=\'" + loLdcommon.gcFirmnumber + "\'";
                        lcStringsql1 += "             AND TML_ACC_NO=MS.PARTYCODE ";
                        lcStringsql1 = lcStringsql1 + "              " + tcClientnamefilter;
                        lcStringsql1 = lcStringsql1 + "" + lcNSECM_margindetails + "" + SRO_margindetails + " " + lcTempclientlist + lcFClientselectionner;
                        lcStringsql1 += "             AND TML_ACC_NO=MS.PARTYCODE";
                        if ((tnExcludecommodityclients == 2)) {
                            lcStringsql1 += "             AND Trading_Limits.TML_EXCHANGE_CODE <> \'MCX\'";
                        }
                        
                        lcStringsql1 += "             AND PS.PACKVERSION=MS.PACKVERSION";
                        lcStringsql1 += "    UNION ALL";
                        lcStringsql1 += "      SELECT TML_ACC_NO, TML_NAME, TML_NEW_PAN";
                        lcStringsql1 += "             ,TML_BRANCH";
                        lcStringsql1 += "         FROM Trading_Limits";
                        lcStringsql1 += "         WHERE TML_ACC_NO IS NOT NULL";
                        if (((tnExcludecommodityclients == 1) || (tnExcludecommodityclients == 2))) {
                            lcStringsql1 += "             AND TML_ACC_NO NOT IN (SELECT TML_ACC_NO FROM Trading_Limits";
                            lcStringsql1 += "                 WHERE TML_EXCHANGE_CODE IN (\'MCX\',\'NCDEX\')";
                            lcStringsql1 += "                 AND TML_STATUS_CLIENT=\'A\'";
                            if ((tnExcludecommodityclients == 1)) {
                                lcStringsql1 += "                 AND TML_TRD_EXE_FLAG=\'Y\')";
                            }
                            
                            if ((tnExcludecommodityclients == 2)) {
                                lcStringsql1 += "                 AND TML_TRD_EXE_FLAG IN (\'Y\',\'N\'))";
                            }
                        }
                        
                        lcStringsql1 = lcStringsql1 + "             AND TML_FIRMNUMBER=\'" + loLdcommon.gcFirmnumber + "\'";
                        lcStringsql1 = lcStringsql1 + "" + tcClientnamefilter;
                        lcStringsql1 = lcStringsql1 + lcKOTK_margindetails + "" + PMLA_margindetails + lcFortherangest + lcFClientselection + "";
                        lcStringsql1 += "             AND TML_ACC_NO=MS.PARTYCODE (+)";
                        lcStringsql1 += "             AND PS.PACKVERSION=MS.PACKVERSION";
                        lcStringsql1 += "    UNION";
                        lcStringsql1 += "      SELECT TC.Party_Code, NULL, NULL, TC.Branch_Cd FROM MARGIN_TRADES_BSE TC";
                        lcStringsql1 = lcStringsql1 + "             WHERE TC.FIRMNUMBER=\'" + loLdcommon.gcFirmnumber + "\'";
                        lcStringsql1 += "             AND TC.Party_Code IS NOT NULL";
                        lcStringsql1 = lcStringsql1 + "             " + tcClientnamefilter;
                        lcStringsql1 = lcStringsql1 + lcTclientselectiondealer + lcFClientselectiontot + "";
                        lcStringsql1 = lcStringsql1 + "             AND TC.Sauda_Date=\'" + tdTransactiondate.ToString(loLdcommon.gcDateformat) + "\' ";
                        lcStringsql1 += "             AND TC.Sett_Type IS NOT NULL";
                        if ((tnExcludecommodityclients == 2)) {
                            lcStringsql1 += "             AND Trading_Limits.TML_EXCHANGE_CODE <> \'MCX\'";
                        }
                        
                        lcStringsql1 += "             ) ";
                    }
                    
                }
                
                // A non-zero tnSegment prefixes the statement with a WITH clause. SEGWISE unions
                // three column sets from MFSS_MARGINSTATUS, the FNO_ set, the actual-margin set
                // and the CUR_ set, each kept only where its total column is non-zero.
                lcSql = string.Empty;
                if ((tnSegment != 0)) {
                    lcSql += "WITH SEGWISE AS (";
                    lcSql += "  SELECT MS.PARTYCODE, MS.TRAN_DATE, MS.MARGINSEGMENT, MS.UNDERBR";
                    lcSql += "         ,MS.FNO_SPAN, MS.FNO_ADHOCMARGIN, MS.FNO_BASEELELIQ_MGN, MS.FNO_RBI_MGN, MS.FNO_TI_MGN, MS.FNO_CCMM_MGN";
                    lcSql += "         ,MS.FNO_SPRD_MGN, MS.FNO_SPRD_BENEFIT, MS.FNO_ADD_SPRD_BEN, MS.FNO_USS_MGN";
                    lcSql += "         ,MS.FNO_SCRIPWISEUSS_MGN, MS.FNO_USSSPREAD_BENE, MS.FNO_UD_MGN, MS.FNO_ADDUD_MGN";
                    lcSql += "         FROM MFSS_MARGINSTATUS MS";
                    lcSql = lcSql + "         WHERE MS.FIRMNUMBER=\'" + loLdcommon.gcFirmnumber + "\'";
                    lcSql += "           AND MS.FNO_TOTAL <> 0";
                    lcSql += "  UNION ALL";
                    lcSql += "  SELECT MS.PARTYCODE, MS.TRAN_DATE, MS.MARGINSEGMENT, MS.UNDERBR";
                    lcSql += "         ,MS.FNO_INITMRGN_MGN, MS.FNO_CASH_MGN, MS.FNO_SPDBASKET_MGN, MS.FNO_SPDBENEFIT_MGN";
                    lcSql += "         ,MS.FNO_OTA_MGN, MS.FNO_OTA_ADDMGN, MS.FNO_GUR_MGN, MS.FNO_GUR_ADHOCMGN";
                    lcSql += "         ,MS.FNO_OPTION_MGN, MS.FNO_USED, MS.FNO_TOTAL";
                    lcSql += "         ,0";
                    lcSql += "         ,MS.SLB_MTM";
                    lcSql += "         ,MS.ADHOCMARGIN";
                    lcSql += "         ,0";
                    lcSql += "         ,MS.VARANINAL";
                    lcSql += "         ,MS.EXPOSURE";
                    lcSql += "         ,MS.DRMS";
                    lcSql += "         ,MS.CORSSMARGIN";
                    lcSql += "         ,MS.CONCENTRATIONMARGIN";
                    lcSql += "         ,MS.SPECIALVAR";
                    lcSql += "         ,MS.STRESSTESTLOSS";
                    lcSql += "         ,MS.SPAN";
                    lcSql += "         ,MS.SPANADVANCE";
                    lcSql += "         ,MS.EXPIRYDAYMARG";
                    lcSql += "         ,MS.MARGINBEFVOVER";
                    lcSql += "         ,MS.VARMARGVALUE";
                    lcSql += "         ,MS.LASTDAYMARGIN";
                    lcSql += "         ,MS.PREEXIMARGIN";
                    lcSql += "         ,MS.NEWLISTINGMARGIN";
                    lcSql += "         ,MS.MF_COVERAGE";
                    lcSql += "         FROM MFSS_MARGINSTATUS MS";
                    lcSql = lcSql + "         WHERE MS.FIRMNUMBER=\'" + loLdcommon.gcFirmnumber + "\'";
                    lcSql += "           AND MS.ACTUALMARGIN <> 0";
                    lcSql += "  UNION ALL";
                    lcSql += "  SELECT MS.PARTYCODE, MS.TRAN_DATE, MS.MARGINSEGMENT, MS.UNDERBR";
                    lcSql += "         ,MS.PRE_PCG_MARGIN";
                    lcSql += "         ,MS.CURWFAMT";
                    lcSql += "         ,MS.WCURWFAMT";
                    lcSql += "         ,MS.DERADHOCMARGIN";
                    lcSql += "         ,MS.NETPREMPAY";
                    lcSql += "         ,MS.CUR_ADHOCMGN";
                    lcSql += "         ,MS.CUR_EXPIRYMGN";
                    lcSql += "         ,MS.CUR_COVERAGE";
                    lcSql += "         ,MS.CUR_PREEXPIRYMGN";
                    lcSql += "         ,MS.CUR_NEWLISTINGMGN";
                    lcSql += "         ,MS.CUR_TOTAMT";
                    lcSql += "         ,MS.LEDGERBAL";
                    lcSql += "         ,MS.LEDGERBALSHORT";
                    lcSql += "         FROM MFSS_MARGINSTATUS MS";
                    lcSql += "         WHERE MS.CUR_TOTAMT <> 0";
                    lcSql += "  )";
                    string[] laComponents = null;
                    // tnSegment chooses which SEGWISE columns become COMPONENTS rows: 1 FNO_SPAN,
                    // 5 SLB_MTM, 4 three columns, 2 six and 3 twelve. Any other non-zero value
                    // leaves laComponents null, so no COMPONENTS block is written before the
                    // closing parenthesis below.
                    switch (tnSegment) {
                        case 1:
                            laComponents = new string[] { "FNO_SPAN AMOUNT FROM SEGWISE MS" };
                            break;
                        case 5:
                            laComponents = new string[] { "SLB_MTM AMOUNT FROM SEGWISE MS" };
                            break;
                        case 4:
                            laComponents = new string[] {
                                "VARANINAL AMOUNT FROM SEGWISE MS",
                                "EXPOSURE AMOUNT FROM SEGWISE MS",
                                "ADHOCMARGIN AMOUNT FROM SEGWISE MS" };
                            break;
                        case 2:
                            laComponents = new string[] {
                                "CURWFAMT AMOUNT FROM SEGWISE MS",
                                "WCURWFAMT AMOUNT FROM SEGWISE MS",
                                "DERADHOCMARGIN AMOUNT FROM SEGWISE MS",
                                "NETPREMPAY AMOUNT FROM SEGWISE MS",
                                "MF_COVERAGE AMOUNT FROM SEGWISE MS",
                                "PRE_PCG_MARGIN AMOUNT FROM SEGWISE MS" };
                            break;
                        case 3:
                            laComponents = new string[] {
                                "CUR_ADHOCMGN AMOUNT FROM SEGWISE MS",
                                "CUR_EXPIRYMGN AMOUNT FROM SEGWISE MS",
                                "CUR_COVERAGE AMOUNT FROM SEGWISE MS",
                                "CUR_PREEXPIRYMGN AMOUNT FROM SEGWISE MS",
                                "CUR_NEWLISTINGMGN AMOUNT FROM SEGWISE MS",
                                "CUR_TOTAMT AMOUNT FROM SEGWISE MS",
                                "SPAN AMOUNT FROM SEGWISE MS",
                                "SPANADVANCE AMOUNT FROM SEGWISE MS",
                                "EXPIRYDAYMARG AMOUNT FROM SEGWISE MS",
                                "MARGINBEFVOVER AMOUNT FROM SEGWISE MS",
                                "VARMARGVALUE AMOUNT FROM SEGWISE MS",
                                "LASTDAYMARGIN AMOUNT FROM SEGWISE MS" };
                            break;
                    }
                    
                    if ((laComponents != null)) {
                        lcSql += "  ,COMPONENTS AS (";
                        // Each component becomes one SELECT of empty placeholder columns followed
                        // by MS. plus the entry text, such as MS.FNO_SPAN AMOUNT FROM SEGWISE MS.
                        // The entry thus supplies both the alias AMOUNT and the FROM clause. Parts
                        // after the first are joined by UNION ALL, so case 4 yields three SELECTs
                        // with two UNION ALLs.
                        for (int k = 0; k < laComponents.Length; k++) {
                            if ((k > 0)) {
                                lcSql += "  UNION ALL";
                            }
                            
                            lcSql += "  SELECT MS.PARTYCODE";
                            lcSql += "         ,MS.TRAN_DATE";
                            lcSql += "         ,MS.MARGINSEGMENT";
                            lcSql += "         ,MS.UNDERBR";
                            lcSql += "         ,\'\' SEGMENT";
                            lcSql += "         ,\'\' SCRIPDETAILS";
                            lcSql += "         ,0 SEQNO";
                            lcSql += "         ,\'\' INSTCODE";
                            lcSql += "         ,\'\' INSTDET";
                            lcSql += "         ,MS.";
                            lcSql += laComponents[k];
                        }
                    }
                    
                    // Closes the WITH block and is appended whenever tnSegment is non-zero.
                    lcSql += "  )";
                }
                
                // Selection 1 builds the detailed list: e-mail status, MF coverage, order details
                // from MTFMARGINREPORT_BSE and margin-call events from MTFEVENT. Any other value
                // gives the summary list.
                if ((tnAngleselection == 1)) {
                    lcSql += "Select * from ";
                    lcSql += "    ( SELECT CD_ACCNT_NO \"Client Code\", TML_NAME \"Client Name\" ";
                    lcSql += "     ,TML_NEW_PAN \"New PAN\",MS.VOUCHER_DATE as \"Email Send Date\",MS.EMAIL_DATE as \"Email Resp Date\"";
                    lcSql += "     ,MS.DELIVERYMODE as \"Email Status\",MS.BOUNCEDSTATUS as \"Bounced Status\", MS.UNDERBR as \"Branch\"";
                    lcSql += "     ,\'PMLA LEDGER BALANCE WITH FLATTEN POSITION\' Margin_Details";
                    lcSql += "     ,MS.PMLAMARGIN SRO_Margin ";
                    lcSql += "     ,MS.ACTUALMARGIN Client_Margin ";
                    lcSql += "     ,MS.MARGINSHORT Margin_Short, \'ACTUAL BALANCE WITHOUT FLATTEN POSITION\' Margin_Details1 ";
                    lcSql += "     ,MS.LEDGERBAL As SRO_Margin1, MS.LEDGERBAL As Client_Margin1, MS.LEDGERBALSHORT As Margin_Short1 ";
                    // REQMGN_RETAIN is the larger of actual and PMLA margin, with nulls as 0, so
                    // 500 and null give 500.
                    lcSql += "     ,GREATEST(NVL(MS.ACTUALMARGIN,0),NVL(MS.PMLAMARGIN,0)) as REQMGN_RETAIN";
                    // The first matching WHEN decides E-Confirm Status. BOUNCED needs a bounced
                    // row with no voucher, e-mail or delivery mode. FAILURE follows when both
                    // dates are missing or before TRAN_DATE with no delivery mode, or when both
                    // dates are stale, or when the row is bounced. A bounced row with a voucher
                    // date therefore skips the first WHEN and ends as FAILURE through the third.
                    lcSql += "     ,   CASE WHEN (MS.BOUNCEDSTATUS = \'BOUNCED\' AND MS.VOUCHER_DATE IS NULL ";
                    lcSql += " AND MS.EMAIL_DATE IS NULL AND MS.DELIVERYMODE IS NULL) THEN \'BOUNCED\' ";
                    lcSql += " WHEN ((MS.VOUCHER_DATE IS NULL OR MS.VOUCHER_DATE < MS.TRAN_DATE ) ";
                    lcSql += " AND (MS.EMAIL_DATE IS NULL OR MS.EMAIL_DATE < MS.TRAN_DATE) ";
                    lcSql += " AND MS.DELIVERYMODE IS NULL) THEN \'FAILURE\' ";
                    lcSql += " WHEN (((MS.VOUCHER_DATE IS NULL OR MS.VOUCHER_DATE < MS.TRAN_DATE ) ";
                    lcSql += " AND (MS.EMAIL_DATE IS NULL OR MS.EMAIL_DATE < MS.TRAN_DATE)) ";
                    lcSql += " OR (MS.BOUNCEDSTATUS=\'BOUNCED\')) THEN \'FAILURE\' ";
                    lcSql += " ELSE \'\' END \"E-Confirm Status\"";
                    // E-Confirm Status new folds the same conditions into one test, so it yields
                    // only FAILURE or an empty string, never BOUNCED.
                    lcSql += "     ,   CASE WHEN ((MS.VOUCHER_DATE IS NULL OR MS.VOUCHER_DATE < MS.TRAN_DATE ) ";
                    lcSql += " AND (MS.EMAIL_DATE IS NULL OR MS.EMAIL_DATE < MS.TRAN_DATE) AND MS.DELIVERYMODE IS NULL) ";
                    lcSql += " OR (MS.BOUNCEDSTATUS=\'BOUNCED\') ";
                    lcSql += " OR ((MS.VOUCHER_DATE IS NULL OR MS.VOUCHER_DATE < MS.TRAN_DATE ) ";
                    lcSql += " AND (MS.EMAIL_DATE IS NULL OR MS.EMAIL_DATE < MS.TRAN_DATE))) THEN \'FAILURE\' ";
                    lcSql += " ELSE \'\' ";
                    lcSql += "             END \"E-Confirm Status new\"";
                    // MF_COV_AMOUNT is MBS_TRADING_AMT minus MF_COVERAGE_REQD, and the flag is Y
                    // when that is zero or more. For example, 1000 - 1200 = -200 gives N.
                    lcSql += "             ,MS.MBS_TRADING_AMT - MF_COVERAGE_REQD MF_COV_AMOUNT";
                    lcSql += "             ,CASE WHEN MS.MBS_TRADING_AMT - MF_COVERAGE_REQD >= 0 THEN \'Y\'";
                    lcSql += "             ELSE \'N\' END AS MF_COV_FLAG";
                    lcSql += "             ,TMP1.ORDER_NO ORDERNO";
                    lcSql += "             ,TMP1.TELECALL_DATE CALLDATE";
                    lcSql += "             ,TMP1.AMOUNT";
                    lcSql += "             ,TMP1.CR_DB";
                    // DECODE maps + to L and - to S; any other flag becomes null.
                    lcSql += "             ,DECODE(TMP1.POSITIONFLAG,\'+\',\'L\',\'-\',\'S\') POSITIONFLAG";
                    lcSql += "             ,TMP1.AMOUNT ORDERAMOUNT";
                    lcSql += "             ,TMP1.COVEREDPERCENT";
                    lcSql += "             ,TMP1.TRAILING_AMT ALLOWED_TRAILINGCOVER_PERCENT";
                    lcSql += "             ,TMP1.RATE";
                    lcSql += "             ,TMP1.CASHORDER";
                    // LAST_REQ_MISSED is 0 when there is no previous status or it differs from
                    // STATUS, and 1 otherwise. That includes a null STATUS, because a comparison
                    // with null is not true.
                    lcSql += "             ,CASE WHEN TMP1.PREVSTATUS IS NULL THEN 0 WHEN TMP1.PREVSTATUS <> TMP1.STATUS THEN 0 ELSE 1 END LAST_REQ_MISSED";
                    // The margin-call columns hold 1 and the event amount only for the listed
                    // event types, and null otherwise.
                    lcSql += "             ,CASE WHEN TMPINN.EVENTTYPE in (\'MR CALL\',\'MR CALL FINAL\',\'MR CALL R1\',\'MR CALL R2\',\'MR CALL R3\',\'MR INC\',\'MR DEC\') THEN 1 END MR_SHORTFALL";
                    lcSql += "             ,CASE WHEN TMPINN.EVENTTYPE in (\'MR CALL\',\'MR CALL FINAL\',\'MR CALL R1\',\'MR CALL R2\',\'MR CALL R3\',\'MR INC\',\'MR DEC\') THEN TMPINN.AMOUNT END MR_SHORTFALL_AMT";
                    // MFSS_MARGINSTATUS is joined to PACKSESSIONDETAILS on PACKVERSION, and to the
                    // order and event tables by party code.
                    lcSql += "         FROM MFSS_MARGINSTATUS MS, PACKSESSIONDETAILS PS, MTFMARGINREPORT_BSE TMP1, MTFEVENT TMPINN";
                    // The client subquery from above opens here as an inline view and closes with
                    // its own trailing parenthesis. With a segment selected, COMPONENTS is joined
                    // as SG.
                    lcSql = lcSql + "             ,(" + lcStringsql1;
                    if ((tnSegment != 0)) {
                        lcSql += ", COMPONENTS SG";
                    }
                    
                    lcSql = lcSql + "             WHERE MS.FIRMNUMBER=\'" + loLdcommon.gcFirmnumber + "\'";
                    // The (+) outer joins keep status rows that have no order record or no
                    // matching margin-call event.
                    lcSql += "             AND MS.PARTYCODE=TMP1.CLIENT1(+)";
                    if ((tnSegment != 0)) {
                        lcSql += "             AND SG.PARTYCODE=MS.PARTYCODE AND SG.TRAN_DATE=MS.TRAN_DATE AND SG.MARGINSEGMENT=MS.MARGINSEGMENT";
                    }
                    // The branch and hierarchy chains are appended as built; the sub-branch and
                    // hierarchy versions begin with OR rather than AND.
                    lcSql = lcSql + "             " + lcFClientselectiontot + lcFClientaccountun;
                    // Order rows match when TMARGIN_DATE equals the status row's TRAN_DATE, and
                    // events only where IGNORE_INTT is 0.
                    lcSql += "             AND TMP1.TMARGIN_DATE(+)=MS.TRAN_DATE";
                    lcSql += "             AND TMPINN.IGNORE_INTT(+)=0";
                    lcSql = lcSql + "             " + tcClientnamefilter;
                    lcSql += "             AND MS.UNDERBR IS NOT NULL";
                    lcSql += "             AND PS.PACKVERSION=MS.PACKVERSION";
                    // tnEconfirmflag 1 keeps confirmations delivered by EMAIL or EMAIL-SMS with
                    // voucher and e-mail dates on or after TRAN_DATE. Value 2 keeps rows whose
                    // voucher predates TRAN_DATE, with no later e-mail and no delivery mode. Other
                    // values apply no e-confirm filter.
                    if ((tnEconfirmflag == 1)) {
                        lcSql += "             AND MS.VOUCHER_DATE >= MS.TRAN_DATE AND MS.DELIVERYMODE in (\'EMAIL\',\'EMAIL-SMS\') AND MS.EMAIL_DATE >= MS.TRAN_DATE";
                    }
                    else if ((tnEconfirmflag == 2)) {
                        lcSql += "             AND MS.VOUCHER_DATE < MS.TRAN_DATE AND (MS.EMAIL_DATE IS NULL OR MS.EMAIL_DATE < MS.TRAN_DATE) AND MS.DELIVERYMODE IS NULL";
                    }
                    
                    // tnIgnoreinstituion 1 keeps only rows where neither TML_IND_CORP_CODE nor
                    // TML_CLNT_TYPE equals I. A null in either column also fails this test.
                    if ((tnIgnoreinstituion == 1)) {
                        lcSql += "             AND TML_IND_CORP_CODE <> \'I\'";
                        lcSql += "             AND TML_CLNT_TYPE <> \'I\'";
                    }
                    
                    // With a segment selected, rows whose MARGINSEGMENT is 1110 are left out.
                    if ((tnSegment != 0)) {
                        lcSql += "             AND MS.MARGINSEGMENT <> \'1110\'";
                    }
                    
                    lcSql += "             AND MS.PARTYCODE=TMPINN.ACCOUNT_NO(+)";
                    // This event-type list matches the one in the MR_SHORTFALL columns, so a
                    // change to one must be made in both.
                    lcSql += "             AND TMPINN.EVENTTYPE(+) IN (\'MR CALL\',\'MR CALL FINAL\',\'MR CALL R1\',\'MR CALL R2\',\'MR CALL R3\',\'MR INC\',\'MR DEC\')";
                    lcSql += "    ) TMP";
                    // The detailed output is ordered by client code only; the summary below also
                    // orders by branch.
                    lcSql += " ORDER BY \"Client Code\"";
                }
                else {
                    // The summary keeps the leading columns and the first E-Confirm Status rule,
                    // but has no order, event or coverage-flag columns and no outer joins.
                    lcSql += "Select * from ";
                    lcSql += "    ( SELECT CD_ACCNT_NO \"Client Code\", TML_NAME \"Client Name\" ";
                    lcSql += "     ,TML_NEW_PAN \"New PAN\",MS.VOUCHER_DATE as \"Email Send Date\",MS.EMAIL_DATE as \"Email Resp Date\"";
                    lcSql += "     ,MS.DELIVERYMODE as \"Email Status\",MS.BOUNCEDSTATUS as \"Bounced Status\", MS.UNDERBR as \"Branch\"";
                    lcSql += "     ,\'PMLA LEDGER BALANCE WITH FLATTEN POSITION\' Margin_Details";
                    lcSql += "     ,MS.PMLAMARGIN SRO_Margin ";
                    lcSql += "     ,MS.ACTUALMARGIN Client_Margin ";
                    lcSql += "     ,MS.MARGINSHORT Margin_Short, \'ACTUAL BALANCE WITHOUT FLATTEN POSITION\' Margin_Details1 ";
                    lcSql += "     ,MS.LEDGERBAL As SRO_Margin1, MS.LEDGERBAL As Client_Margin1, MS.LEDGERBALSHORT As Margin_Short1 ";
                    lcSql += "     ,GREATEST(NVL(MS.ACTUALMARGIN,0),NVL(MS.PMLAMARGIN,0)) as REQMGN_RETAIN";
                    lcSql += "     ,   CASE WHEN (MS.BOUNCEDSTATUS = \'BOUNCED\' AND MS.VOUCHER_DATE IS NULL AND MS.EMAIL_DATE IS NULL AND MS.DELIVERYMODE IS NULL) THEN \'BOUNCED\' WHEN ((MS.VOUCHER_DATE IS NULL OR MS.VOUCHER_DATE < MS.TRAN_DATE ) AND (MS.EMAIL_DATE IS NULL OR MS.EMAIL_DATE < MS.TRAN_DATE) AND MS.DELIVERYMODE IS NULL) THEN \'FAILURE\' ELSE \'\' END \"E-Confirm Status\"";
                    lcSql += "             ,MS.MBS_TRADING_AMT - MF_COVERAGE_REQD MF_COV_AMOUNT";
                    lcSql += "         FROM MFSS_MARGINSTATUS MS, PACKSESSIONDETAILS PS";
                    lcSql = lcSql + "             ,(" + lcStringsql1;
                    if ((tnSegment != 0)) {
                        lcSql += ", COMPONENTS SG";
                    }
                    
                    lcSql = lcSql + "             WHERE MS.FIRMNUMBER=\'" + loLdcommon.gcFirmnumber + "\'";
                    // In the summary, the name filter follows the branch chains directly in the
                    // outer WHERE, so it must begin with AND.
                    lcSql = lcSql + "             " + lcFClientselectiontot + lcFClientaccountun + tcClientnamefilter;
                    if ((tnSegment != 0)) {
                        lcSql += "             AND SG.PARTYCODE=MS.PARTYCODE AND SG.TRAN_DATE=MS.TRAN_DATE AND SG.MARGINSEGMENT=MS.MARGINSEGMENT";
                    }
                    lcSql += "             AND MS.UNDERBR IS NOT NULL";
                    lcSql += "             AND PS.PACKVERSION=MS.PACKVERSION";
                    if ((tnEconfirmflag == 1)) {
                        lcSql += "             AND MS.VOUCHER_DATE >= MS.TRAN_DATE AND MS.DELIVERYMODE in (\'EMAIL\',\'EMAIL-SMS\') AND MS.EMAIL_DATE >= MS.TRAN_DATE";
                    }
                    else if ((tnEconfirmflag == 2)) {
                        lcSql += "             AND MS.VOUCHER_DATE < MS.TRAN_DATE AND (MS.EMAIL_DATE IS NULL OR MS.EMAIL_DATE < MS.TRAN_DATE) AND MS.DELIVERYMODE IS NULL";
                    }
                    
                    if ((tnSegment != 0)) {
                        lcSql += "             AND MS.MARGINSEGMENT <> \'1110\'";
                    }
                    
                    if ((tnIgnoreinstituion == 1)) {
                        lcSql += "             AND TML_IND_CORP_CODE <> \'I\'";
                        lcSql += "             AND TML_CLNT_TYPE <> \'I\'";
                    }
                    
                    lcSql += "    ) TMP";
                    lcSql += " ORDER BY \"Client Code\", \"Branch\"";
                }
                
                // The adapter is kept on loLdcommon.moDataadapter, and Fill runs on the already
                // open connection. The statement has no bind parameters; every value is embedded
                // in the text.
                loLdcommon.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcSql, loLdcommon.gcConn);
                int lnRows = loLdcommon.moDataadapter.Fill(ltbl_CurrnetMargin);
                
                // An empty result counts as a failure: code 121, and the connection is closed.
                if ((ltbl_CurrnetMargin.Rows.Count == 0)) {
                    loLdcommon.gcErrormessage = "121;No Data Available";
                    if ((loLdcommon.gcConn.State == System.Data.ConnectionState.Open))
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                
                // Returns a new table copied through DefaultView, which has no sort or filter set
                // here, so rows keep the ORDER BY order.
                return ltbl_CurrnetMargin.DefaultView.ToTable();
            }
            catch (Exception loErr) {
                // Failures while building or running the statement land here. The message gets
                // code 99, the exception text, the method name and any stack-trace text found
                // after a .cs match. It is logged with the statement in lcSql, and the connection
                // is closed before null is returned.
                string lcCSFileName = string.Empty;
                if (Regex.IsMatch(loErr.StackTrace, "\\w+.cs")) {
                    if ((Regex.Match(loErr.StackTrace, "\\w+.cs").Index > 0)) {
                        lcCSFileName = Convert.ToString(loErr.StackTrace.Substring((loErr.StackTrace.IndexOf("\\w+.cs", 0) + 6)));
                    }
                }
                
                loLdcommon.gcErrormessage = ("99;" 
                            + (loErr.Message + (System.Environment.NewLine + ("Error:" 
                            + ((System.Reflection.MethodBase.GetCurrentMethod().Name + ("()" + lcCSFileName)))))));
                loLdcommon.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, loErr.StackTrace, loLdcommon.gcErrormessage, "", "", lcSql);
                if ((loLdcommon.gcConn.State == System.Data.ConnectionState.Open))
                {
                    loLdcommon.gcConn.Close();
                }
                return null;
            }
        }
    }
}
