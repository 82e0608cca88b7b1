/*
 * Builds the branch-shift report for one transaction date on an already open Oracle connection
 * held by the Ldcommon.ldclasslibrary passed in, and prepares matching log rows. One UNION query
 * does the main work. Its first half lists client holdings under branches with that shift date,
 * and its second half adds one summary row per shifting branch. It then reads LDM_BRANCHSHIFT_LOG,
 * both for its layout and to confirm the firm has entries. The report table is returned and the
 * log rows come back through tblDAT. Failures never throw: the method sets
 * loLdcommon.gcErrormessage, closes the connection and returns null. The success path closes the
 * connection too.
 */
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    public partial class dalLDClassLibrary : DalDispose
    {
        
        /// <summary>
        /// tnAngleselection picks the report shape. 1 gives basic holdings, 2 adds valuation,
        /// account and tag columns through outer joins, and 3 is like 1 but limited to one old
        /// branch. tcBranchCodeFilter is raw SQL appended after AND. tblDAT is assigned first, so
        /// it is non-null on every return.
        /// </summary>
        public DataTable Branchshift(DateTime tdTransactiondate, Ldcommon.ldclasslibrary loLdcommon, int tnAngleselection, string tcOldbranchcode, string tcNewbranchcode, string tcBranchCodeFilter, out DataTable tblDAT)
        {
            tblDAT = new DataTable();
            string lcSqlRLPCommand = null;
            string lcBranchFilter = string.Empty;
            try
            {
                // Checked before anything else, so a closed connection is reported and left as it
                // is.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                        loLdcommon.gcErrormessage = "Connection Should be Open";
                        return null;
                }
                // On a 64-bit OS a 32-bit process is refused, closing the connection; on a 32-bit
                // OS this check passes.
                if (Environment.Is64BitOperatingSystem)
                {
                    if (!Environment.Is64BitProcess)
                    {
                        loLdcommon.gcErrormessage = "Please use 64Bit Settlement Process, Please try after some time!";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                            loLdcommon.gcConn.Close();
                        return null;
                    }
                }

                DataTable dt = new DataTable();
                string lcSubranchselect = string.Empty;
                string lcLastSubbranchselect = string.Empty;

                // Branch filters apply only when gcBranchid starts with "R" and is not exactly
                // "RP". Otherwise both filter strings stay empty and no branch restriction is
                // added.
                if (loLdcommon.gcBranchid.Substring(0, 1) == "R" && loLdcommon.gcBranchid != "RP")
                {
                    // With gnSubho 1, the IN list is built from gaSubbranchho, each code prefixed
                    // "B-", and ends at the first blank entry. Example: {"01","02",""} gives
                    // (TRIM(BRANCH_INDEX) IN('B-01','B-02')). At "02" the next entry is blank, so
                    // the list is closed and the loop breaks.
                    if (loLdcommon.gnSubho == 1)
                    {
                        int i = 1;
                        lcSubranchselect = "(TRIM(BRANCH_INDEX) IN('";
                        for (i = 0; i <= loLdcommon.gaSubbranchho.Length - 1; i++)
                        {
                            lcSubranchselect = lcSubranchselect + "B-" + loLdcommon.gaSubbranchho[i];
                            if (i + 1 <= loLdcommon.gaSubbranchho.Length - 1)
                            {
                                if (loLdcommon.gaSubbranchho[i + 1].Trim() != string.Empty)
                                    lcSubranchselect += "','";
                                else
                                {
                                    lcSubranchselect += "')) ";
                                    break;
                                }
                            }
                            else
                                lcSubranchselect += "')) ";
                        }
                        // When any of these flags is 1, a second IN list on LAST_BRANCH_INDEX is
                        // built from gaSubbranchcode. The prefix comes from the first flag set, in
                        // the order F, S, D, C, T, I, with R when none of those six is set. The
                        // list closes by the same blank-entry rule as above.
                        if (loLdcommon.gnFamilyfilter == 1 || loLdcommon.gnSubFamilyfilter == 1 || loLdcommon.gnDealerfilter == 1 || loLdcommon.gnCurDealerfilter == 1 || loLdcommon.gnTeamleaderfilter == 1 || loLdcommon.gnIntroducerfilter == 1 || loLdcommon.gnRelationshipfilter == 1)
                        {
                            i = 0;
                            lcLastSubbranchselect += "(TRIM(LAST_BRANCH_INDEX) IN('";
                            for (i = 0; i <= loLdcommon.gaSubbranchcode.Length - 1; i++)
                            {
                                if (loLdcommon.gnFamilyfilter == 1)
                                    lcLastSubbranchselect = lcLastSubbranchselect + "F-" + loLdcommon.gaSubbranchcode[i];
                                else if (loLdcommon.gnSubFamilyfilter == 1)
                                    lcLastSubbranchselect = lcLastSubbranchselect + "S-" + loLdcommon.gaSubbranchcode[i];
                                else if (loLdcommon.gnDealerfilter == 1)
                                    lcLastSubbranchselect = lcLastSubbranchselect + "D-" + loLdcommon.gaSubbranchcode[i];
                                else if (loLdcommon.gnCurDealerfilter == 1)
                                    lcLastSubbranchselect = lcLastSubbranchselect + "C-" + loLdcommon.gaSubbranchcode[i];
                                else if (loLdcommon.gnTeamleaderfilter == 1)
                                    lcLastSubbranchselect = lcLastSubbranchselect + "T-" + loLdcommon.gaSubbranchcode[i];
                                else if (loLdcommon.gnIntroducerfilter == 1)
                                    lcLastSubbranchselect = lcLastSubbranchselect + "I-" + loLdcommon.gaSubbranchcode[i];
                                else
                                    lcLastSubbranchselect = lcLastSubbranchselect + "R-" + loLdcommon.gaSubbranchcode[i];

                                if (i + 1 <= loLdcommon.gaSubbranchcode.Length - 1)
                                {
                                    if (loLdcommon.gaSubbranchcode[i + 1].Trim() != string.Empty)
                                        lcLastSubbranchselect += "','";
                                    else
                                    {
                                        lcLastSubbranchselect += "')) ";
                                        break;
                                    }
                                }
                                else
                                    lcLastSubbranchselect += "')) ";
                            }
                        }
                    }
                    else
                    {
                        // Without gnSubho the single gcBranchcode is used as it stands, with no
                        // "B-" prefix.
                        lcSubranchselect = "(TRIM(BRANCH_INDEX) IN('" + loLdcommon.gcBranchcode + "')) ";
                    }
                }
                if (!string.IsNullOrWhiteSpace(tcBranchCodeFilter))
                    lcBranchFilter = " AND " + tcBranchCodeFilter + " ";

                lcSqlRLPCommand = "SELECT ";
                if (tnAngleselection == 1)
                {
                    lcSqlRLPCommand += "DAT.FIRMNAME AS \"BRANCHNAME\",DAT.BRANCHSHIFTDATE AS \"BRANCHSHIFTDATE\", CHILD.TRANSCODING AS \"CLIENTCODE\",CHILD.TCLIENTNAME AS \"CLIENTNAME\", ";
                    lcSqlRLPCommand += "HLD.SEGMENT AS \"SEGMENT\",HLD.HOLDING AS \"CLIHOLDING\",HLD.BRANCH_INDEX AS \"BRANCHINDEX\",HLD.LAST_BRANCH_INDEX AS \"LASTBRANCHINDEX\", ";
                    // first_value over BRANCH_INDEX gives every row sharing a branch index the
                    // same firm name, taken from within that group.
                    lcSqlRLPCommand += " first_value(DAT.FIRMNAME) over(partition by HLD.BRANCH_INDEX order by HLD.BRANCH_INDEX) as \"NEW BRANCH NAME\",HLD.REMARKS as \"REMARKS\" ,hld.dp_cltcd ";
                    
					lcSqlRLPCommand += "FROM LDM_BRANCH DAT,TBLCNT_COMMON CHILD, ";
                    lcSqlRLPCommand += "(SELECT * FROM TBLCNT_DP WHERE branch_shift <> '1' AND FIRMNUMBER = :firmnumber ";
                    lcSqlRLPCommand += "AND TRANS_DATE IS NULL AND DIS_DTTRANSDATE IS NULL AND DP_CLTCD <> '99') HLD ";
                    lcSqlRLPCommand += "WHERE DAT.BRANCHSHIFTDATE = :transdate AND DAT.BRANCHID NOT LIKE 'H%' AND ((DAT.BRANCHCODE= IDENTIFIER1) OR (DAT.BRANCHCODE||'F' = IDENTIFIER1) OR (DAT.BRANCHCODE ||'S'= IDENTIFIER1) OR (DAT.BRANCHCODE ||'D' = IDENTIFIER1) OR (DAT.BRANCHCODE ||'C' = IDENTIFIER1) OR (DAT.BRANCHCODE ||'T' = IDENTIFIER1) ";
                    lcSqlRLPCommand += "OR (DAT.BRANCHCODE ||'I' = IDENTIFIER1) OR (DAT.BRANCHCODE ||'R' = IDENTIFIER1)) AND CHILD.DP_ID = HLD.DP_ID AND CHILD.DP_CLTCD = HLD.DP_CLTCD  ";
                }
                else if (tnAngleselection == 2)
                {
                    lcSqlRLPCommand += "DAT.FIRMNAME AS \"BRANCHNAME\",DAT.BRANCHSHIFTDATE AS \"BRANCHSHIFTDATE\", CHILD.TRANSCODING AS \"CLIENTCODE\",CHILD.TCLIENTNAME AS \"CLIENTNAME\", ";
                    lcSqlRLPCommand += "VAL.VALUATION AS \"VALUATION\",VAL.FACEVALUE AS \"FACEVALUE\",HLD.SEGMENT AS \"SEGMENT\",HLD.HOLDING AS \"CLIHOLDING\",HLD.BRANCH_INDEX AS \"BRANCHINDEX\", ";
                    lcSqlRLPCommand += "HLD.LAST_BRANCH_INDEX AS \"LASTBRANCHINDEX\",VAL.VALEND AS \"VALUATIONENDDATE\",VAL.FACEVALEND AS \"FACEENDDATE\",HLD.BENPID AS \"BENID\", ";
                    lcSqlRLPCommand += "HLD.BENACCOUNTNO AS \"BENACCOUNTNO\",HLD.OLD_REMISERNAME AS \"OLDREMISERNAME\",HLD.OLD_REMISORID AS \"OLDREMISORID\",HLD.OLD_REMISERID AS \"OLDREMISERID\", ";
                    lcSqlRLPCommand += "HLD.PANEXEMPTYNO AS \"EXEMPTNO\",HLD.PAN_EXEMPT_CATEGORY AS \"EXEMPTCATEGORY\",tag_code AS \"TAG\",mascust.fi_agreementno AS \"AGREEMENTNO\", ";
                    lcSqlRLPCommand += "first_value(DAT.FIRMNAME) over(partition by HLD.BRANCH_INDEX order by HLD.BRANCH_INDEX) as \"NEW BRANCH NAME\",HLD.REMARKS as \"REMARKS\" ,hld.dp_cltcd ";

                    lcSqlRLPCommand += "FROM LDM_BRANCH DAT,TBLCNT_COMMON CHILD, ";
                    lcSqlRLPCommand += "(SELECT * FROM TBLCNT_DP WHERE branch_shift <> '1' AND FIRMNUMBER = :firmnumber ";
                    lcSqlRLPCommand += "AND TRANS_DATE IS NULL AND DIS_DTTRANSDATE IS NULL AND DP_CLTCD <> '99') HLD,TBLCNT_VAL VAL,TBLCNT_ACINFO ACT,TBLCNT_MASCUST MASCUST,TBLCNT_POSACCTAG TAG ";
                    lcSqlRLPCommand += "WHERE DAT.BRANCHSHIFTDATE = :transdate AND DAT.BRANCHID NOT LIKE 'H%' AND ((DAT.BRANCHCODE= IDENTIFIER1) OR (DAT.BRANCHCODE||'F' = IDENTIFIER1) OR (DAT.BRANCHCODE ||'S'= IDENTIFIER1) OR (DAT.BRANCHCODE ||'D' = IDENTIFIER1) OR (DAT.BRANCHCODE ||'C' = IDENTIFIER1) OR (DAT.BRANCHCODE ||'T' = IDENTIFIER1) ";
                    lcSqlRLPCommand += "OR (DAT.BRANCHCODE ||'I' = IDENTIFIER1) OR (DAT.BRANCHCODE ||'R' = IDENTIFIER1)) ";
                    lcSqlRLPCommand += "AND CHILD.DP_ID = HLD.DP_ID AND CHILD.DP_CLTCD = HLD.DP_CLTCD AND CHILD.DP_ID = VAL.DP_ID AND CHILD.DP_CLTCD = VAL.DP_CLTCD ";
                    // (+) marks Oracle outer joins, so a client lacking account info, customer
                    // master or tag still appears, with those columns null.
                    lcSqlRLPCommand += "AND CHILD.DP_ID = ACT.DP_ID(+) AND CHILD.DP_CLTCD = ACT.DP_CLTCD(+) AND CHILD.RUN_NO = ACT.RUN_NO(+) AND  HLD.DP_CLTCD = ACT.DP_CLTCD(+) AND HLD.RUN_NO = ACT.RUN_NO(+) ";
                    lcSqlRLPCommand += "AND ACT.DP_ID = MASCUST.DP_ID(+) AND ACT.DP_CLTCD = MASCUST.DP_CLTCD(+) AND ACT.RUN_NO = MASCUST.RUN_NO(+) AND MASCUST.DP_CLTCD = TAG.DP_CLTCD(+) ";
                    lcSqlRLPCommand += "AND MASCUST.RUN_NO = TAG.RUN_NO(+) AND HLD.BRANCH_SHIFT <> '1' AND hld.dp_cltcd <> '99' AND hld.segment = val.segment ";
                }
                else if (tnAngleselection == 3)
                {
                    lcSqlRLPCommand += "DAT.FIRMNAME AS \"BRANCHNAME\",DAT.BRANCHSHIFTDATE AS \"BRANCHSHIFTDATE\", CHILD.TRANSCODING AS \"CLIENTCODE\",CHILD.TCLIENTNAME AS \"CLIENTNAME\", ";
                    lcSqlRLPCommand += "HLD.SEGMENT AS \"SEGMENT\",HLD.HOLDING AS \"CLIHOLDING\",HLD.BRANCH_INDEX AS \"BRANCHINDEX\",HLD.LAST_BRANCH_INDEX AS \"LASTBRANCHINDEX\", ";
                    lcSqlRLPCommand += "DAT.FIRMNAME AS \"NEW BRANCH NAME\",HLD.REMARKS as \"REMARKS\" ,hld.dp_cltcd FROM LDM_BRANCH DAT,TBLCNT_COMMON CHILD, ";
					
                    lcSqlRLPCommand += "(SELECT * FROM TBLCNT_DP WHERE branch_shift <> '1' AND FIRMNUMBER = :firmnumber ";
                    lcSqlRLPCommand += "AND TRANS_DATE IS NULL AND DIS_DTTRANSDATE IS NULL AND DP_CLTCD <> '99') HLD ";
                    lcSqlRLPCommand += "WHERE DAT.BRANCHSHIFTDATE = :transdate AND DAT.BRANCHID NOT LIKE 'H%' AND ((DAT.BRANCHCODE= IDENTIFIER1) OR (DAT.BRANCHCODE||'F' = IDENTIFIER1) OR (DAT.BRANCHCODE ||'S'= IDENTIFIER1) OR (DAT.BRANCHCODE ||'D' = IDENTIFIER1) OR (DAT.BRANCHCODE ||'C' = IDENTIFIER1) OR (DAT.BRANCHCODE ||'T' = IDENTIFIER1) ";
                    lcSqlRLPCommand += "OR (DAT.BRANCHCODE ||'I' = IDENTIFIER1) OR (DAT.BRANCHCODE ||'R' = IDENTIFIER1)) AND CHILD.DP_ID = HLD.DP_ID AND CHILD.DP_CLTCD = HLD.DP_CLTCD ";
                    // SUBSTR from position 3 drops the first two characters of the branch index,
                    // so "B-01" is compared as "01" against tcOldbranchcode.
                    lcSqlRLPCommand += "AND SUBSTR(hld.branch_index,3) = :oldbranchcode ";
                }

                // The second SELECT yields one row per branch that has a shift date, with empty
                // client fields and zero holding. Its columns must line up with the first SELECT's
                // by position.
                lcSqlRLPCommand += " union ";
                lcSqlRLPCommand += "Select dat.firmname as \"BranchName\",dat.branchshiftdate as \"BranchshiftDate\",'' as \"ClientCode\",'' as \"ClientName\", ";
                // These two NULLs take the valuation and face value positions, so under angle 2
                // both halves have 24 columns; angles 1 and 3 have 11.
                if (tnAngleselection == 2)
                    lcSqlRLPCommand += "NULL,NULL, ";
                lcSqlRLPCommand += "'' as \"Segment\",0 as \"CLIHOLDING\",HLD.branch_index as \"BranchIndex\",HLD.last_branch_index as \"LastBranchIndex\","; 
                // Eleven NULLs cover the angle-2 positions from valuation end date through
                // agreement number.
                if (tnAngleselection == 2)
                    lcSqlRLPCommand += "NULL,NULL,NULL,NULL,NULL,NULL,NULL,NULL,NULL,NULL,NULL,";
				
                lcSqlRLPCommand += "DAT.FIRMNAME AS \"NEW BRANCH NAME\",'' as \"REMARKS\" ,'' as dp_cltcd from ldm_branch dat,";
                // Only base identifiers, those not ending in one of the suffix letters, take part
                // in the summary rows.
                lcSqlRLPCommand += "(Select * from ldm_branch where identifier1 not like '%F' and identifier1 not like '%S' and identifier1 not like '%D' and identifier1 not like '%C' and identifier1 not like '%T' and identifier1 not like '%I' and identifier1 not like '%R' ";
                lcSqlRLPCommand += ") hld ";
                lcSqlRLPCommand += "where (dat.branchcode = hld.identifier1 or dat.branchcode ||'F' = hld.identifier1 or dat.branchcode ||'S' = hld.identifier1 or dat.branchcode||'D' = hld.identifier1  or dat.branchcode ||'C' = hld.identifier1  or dat.branchcode ||'T' = hld.identifier1 or dat.branchcode ||'I' = hld.identifier1 or dat.branchcode ||'R' = hld.identifier1) ";
                lcSqlRLPCommand += "and dat.branchshiftdate is not null  and dat.firmnumber = :firmnumber and dat.branchid not like 'H%' ";
                // These filters come after the UNION, so they restrict only the second SELECT.
                // There BRANCH_INDEX and LAST_BRANCH_INDEX resolve against the ldm_branch rows
                // aliased hld.
                lcSqlRLPCommand += (lcSubranchselect != string.Empty ? " AND " + lcSubranchselect : "") + (lcLastSubbranchselect != string.Empty ? " AND " + lcLastSubbranchselect : "") + lcBranchFilter;
                // Result columns take the first SELECT's aliases, so the quoted upper-case names
                // are the ones sorted on here and read later.
                lcSqlRLPCommand += " ORDER BY \"BRANCHINDEX\",\"CLIENTCODE\" ";

                OracleCommand loCommand = new OracleCommand(lcSqlRLPCommand, loLdcommon.gcConn);
                // BindByName lets :firmnumber appear in both halves while being added once. Only
                // the parameters the chosen angle uses are added.
                loCommand.BindByName = true;
                loCommand.Parameters.Add(new OracleParameter("firmnumber", (object)loLdcommon.gcFirmnumber ?? DBNull.Value));
                // The date is bound as dd-MMM-yyyy text and converted to a date on the Oracle
                // side.
                if (tnAngleselection >= 1 && tnAngleselection <= 3)
                    loCommand.Parameters.Add(new OracleParameter("transdate", tdTransactiondate.ToString("dd-MMM-yyyy")));
                if (tnAngleselection == 3)
                    loCommand.Parameters.Add(new OracleParameter("oldbranchcode", (object)tcOldbranchcode ?? DBNull.Value));
                loLdcommon.moDataadapter = new OracleDataAdapter(loCommand);
                int lnCount = loLdcommon.moDataadapter.Fill(dt);
                // An empty report ends here with "No Client found".
                if (dt.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "No Client found";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                        loLdcommon.gcConn.Close();
                    return null;
                }
                DataTable dtDat = new DataTable();
                lcSqlRLPCommand = "SELECT FIRMNUMBER AS \"FIRMNUMBER\",FINYEAR AS \"FINYEAR\",DP_ID AS \"DP_ID\",DP_CLTCD AS \"DP_CLTCD\", ";
                lcSqlRLPCommand += "BRANCHSHIFT_FROM AS \"BRANCHSHIFT_FROM\",BRANCHSHIFT_TO AS \"BRANCHSHIFT_TO\",BRANCHSHIFT_DATE_FROM AS \"BRANCHSHIFT_DATE_FROM\", ";
                lcSqlRLPCommand += "BRANCHSHIFT_DATE_TO AS \"BRANCHSHIFT_DATE_TO\",FIELD_CAPTION AS \"FIELD_CAPTION\",FIELD_NAME AS \"FIELD_NAME\",OLD_VALUE AS \"OLD_VALUE\", ";
                lcSqlRLPCommand += "NEW_VALUE AS \"NEW_VALUE\",USERID AS \"USERID\",LOGSYNC AS \"LOGSYNC\",SYNCID AS \"SYNCID\",SYNCED_ON AS \"SYNCED_ON\" ";
                lcSqlRLPCommand += "FROM LDM_BRANCHSHIFT_LOG ";

                // All rows of LDM_BRANCHSHIFT_LOG are loaded with no filter. The table gives dtDat
                // its column layout, and those rows stay in it ahead of the new ones.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlRLPCommand, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(dtDat);

                DataTable dtShift = new DataTable();
                lcSqlRLPCommand = "SELECT FIRMNUMBER AS \"FIRMNUMBER\",BRANCHSHIFT_DATE_FROM AS \"BRANCHSHIFT_DATE_FROM\" ";
                lcSqlRLPCommand += "FROM LDM_BRANCHSHIFT_LOG ";
                lcSqlRLPCommand += "WHERE FIRMNUMBER = :firmnumber";

                OracleCommand loShiftCommand = new OracleCommand(lcSqlRLPCommand, loLdcommon.gcConn);
                loShiftCommand.BindByName = true;
                loShiftCommand.Parameters.Add(new OracleParameter("firmnumber", (object)loLdcommon.gcFirmnumber ?? DBNull.Value));
                loLdcommon.moDataadapter = new OracleDataAdapter(loShiftCommand);
                lnCount = loLdcommon.moDataadapter.Fill(dtShift);
                // These rows are only tested for existence; a firm with no log entries gets an
                // error message and null.
                if (dtShift.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "No data found in \"BRANCHSHIFT_DATE_FROM\" for Firmnumber- "  + loLdcommon.gcFirmnumber + "";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                        loLdcommon.gcConn.Close();
                    return null;
                }

                // One log row is made per report row, summary rows included, and those carry empty
                // client codes. DP_ID takes the report's CLIENTCODE, and FROM and TO take
                // BRANCHINDEX and LASTBRANCHINDEX. The field is fixed as dim_rc_val with caption
                // RC. The rows are only added to the in-memory table, and nothing here writes them
                // to the database.
                for (int i = 0; i <= dt.Rows.Count - 1; i++)
                {
                    string lclogSync = string.Empty;
                    DataRow dr = dtDat.NewRow();
                    dr["FIRMNUMBER"] = loLdcommon.gcFirmnumber;
                    dr["FINYEAR"] = loLdcommon.gcFinancialyear;
                    dr["DP_ID"] = dt.Rows[i]["CLIENTCODE"];
                    dr["DP_CLTCD"] = dt.Rows[i]["DP_CLTCD"];
                    dr["FIELD_NAME"] = "dim_rc_val";
                    dr["BRANCHSHIFT_DATE_TO"] = tdTransactiondate;
                    dr["OLD_VALUE"] = "";
                    dr["NEW_VALUE"] = "";
                    dr["USERID"] = 0;
                    dr["LOGSYNC"] = lclogSync;
                    dr["SYNCID"] = "";
                    dr["BRANCHSHIFT_FROM"] = dt.Rows[i]["BRANCHINDEX"];
                    dr["BRANCHSHIFT_TO"] = dt.Rows[i]["LASTBRANCHINDEX"];
                    dr["FIELD_CAPTION"] = "RC";
                    dtDat.Rows.Add(dr);
                }
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                    loLdcommon.gcConn.Close();
                // ToTable on the default view returns a separate copy of dtDat, with the loaded
                // log rows and the new rows together.
                tblDAT = dtDat.DefaultView.ToTable();
                return dt;

            }
            catch (Exception ex)
            {
                #region for filepath name get in catch
                string lcFilepath = string.Empty;
                // The path text starts six characters past the first "Service_Core" in the stack
                // trace; a match at position 0, or no match, leaves it empty.
                if (Regex.IsMatch(ex.StackTrace, @"Service_Core"))
                {
                    if (Regex.Match(ex.StackTrace, @"Service_Core").Index > 0)
                    {
                        lcFilepath = Convert.ToString(ex.StackTrace.Substring(ex.StackTrace.IndexOf(@"Service_Core", 0) + 6));
                    }
                }
                #endregion
                loLdcommon.gcErrormessage = "Error Description: " + ex.Message + Environment.NewLine + "Error Source: " + MethodBase.GetCurrentMethod().Name + "\\File Path-" + lcFilepath;
                // The SQL text last assigned, whichever query was being built or run, is written
                // to the error log with the message.
                loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace, loLdcommon.gcErrormessage, "", "", lcSqlRLPCommand);
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                    loLdcommon.gcConn.Close();
                return null;
            }
        }
    }
}
