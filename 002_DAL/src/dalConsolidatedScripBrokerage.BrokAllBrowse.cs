/*
 * Builds twelve brokerage summary queries in turn, runs each through objldclasslibrary and
 * collects the results in one DataSet as tables ConsolidatedScrip and ConsolidatedScrip2 to
 * ConsolidatedScrip12, in that order. Every query unions rows from LD_brok_temp with rows from
 * V_TEMP_COMPARE_SAUDA, derives a grouping code CB for each row and sums quantity and brokerage
 * per CB, firm and STTZ code. The caller's settlement range and B/E choice are parsed once at the
 * start into tcmain and tcSubString, and each block then appends them to its own SQL text. The
 * first library call that reports an error stops the method with an exception, and the library
 * connection is killed on every exit path.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Web;

namespace DAL
{
    public partial class dalConsolidatedScripBrokerage
    {
        /// <summary>
        /// Returns a DataSet of twelve tables, one per query below. tcMainstring is a settlement
        /// range written as from-&gt;to, and tcSubString is B, E or anything else. p_Error receives
        /// the library error text after every query, so on success it holds the last query's text
        /// and on failure the text that caused the throw.
        /// </summary>
        public DataSet GetConsolidatedBrokAllBrowse(int tnAngleSelection, string tcMainstring, string tcSubString,ref string p_Error)
        {
            // Accumulates the result tables. The order of the Tables.Add calls sets each table's
            // index, so a caller that reads tables by index depends on the block order below.
            DataSet dsConsolidatedScrip = new DataSet();
            // Reused for every query result; each result is copied or cloned into the DataSet
            // before the next query overwrites this variable.
            DataTable dtConsolidatedScrip = null;

            // Each block assigns a new string first, so no text carries over from one query to the
            // next.
            string lcQry = string.Empty;
            // Starts empty. The later rebuilds of tcMainstring index tcmain[0] and tcmain[1] only
            // after a successful split, as ensured by the length check below.
            string[] tcmain = new string[] { };

            try
            {
                #region Ld_Scripwisebrokrep
                // Keeps tcSubString only when it trims to B or E; a null, blank or other value
                // becomes empty. && binds tighter than ||, so the test reads: null, or neither B
                // nor E. The comparison is case-sensitive, so " b " trims to "b" and is cleared.
                if (tcSubString == null || tcSubString.Trim() != "B" && tcSubString.Trim() != "E") tcSubString = string.Empty;

                // A blank or whitespace-only range leaves tcMainstring blank, and every later
                // block then skips its range clause. tcMainstring must not be null, since Trim is
                // called on it.
                if (tcMainstring.Trim() != string.Empty)
                {
                    // Splits on the two-character separator ->. Example: "1200->1250" gives
                    // ["1200", "1250"], while "1200" alone gives a one-element array.
                    tcmain = tcMainstring.Split(new string[] { "->" }, StringSplitOptions.None);
                    // Doubles single quotes in each piece because the pieces are pasted into SQL
                    // string literals, so O'X becomes O''X and stays one literal.
                    for (int i = 0; i < tcmain.Length; i++) tcmain[i] = tcmain[i].Replace("'", "''");
                    // Builds the range clause only when there are at least two pieces and the
                    // first two are non-blank; pieces after the second are ignored. Otherwise
                    // tcMainstring becomes empty. The later rebuilds test tcMainstring before
                    // touching tcmain[1], so they never index past a short array. Example:
                    // "1200->1250" yields AND SETT_NO BETWEEN '1200' AND '1250'.
                    if (tcmain.Length > 1 && tcmain[0].Trim() != string.Empty && tcmain[1].Trim() != string.Empty)
                    { tcMainstring = "AND SETT_NO BETWEEN '" + tcmain[0] + "' AND '" + tcmain[1] + "' "; }
                    else tcMainstring = string.Empty;
                }

                // First query. The outer SELECT sums quantity to whole units and brokerage to two
                // decimals per CB, FIRM_NO and STTZ_CODE, over inner rows already rounded to five
                // decimals. Example: inner quantities 60.4 and 10.2 add to 70.6, which is reported
                // as 71.
                lcQry = "SELECT CB, FIRM_NO, STTZ_CODE, ROUND (SUM (SHARE_QTY), 0) SHARE_QTY, ROUND (SUM (SHARE_BROK), 2) SHARE_BROK ";
                // CB is chosen per row. A group_code above 900 yields CLIENT_CODE, and a sell
                // yields TRUNK_NO as text. Otherwise TRUNK_NO is used only when
                // gf_Relation_with_Scrip_Type_new returns 1, BROK_APPL_PAN equals FIRM_NO and
                // group_code does not start with 9; in every other case CB is GROUP_CODE. Example:
                // group_code 120 on a buy with the function returning 0 gives CB 120.
                lcQry += "FROM   (SELECT CASE WHEN group_code > 900 THEN CLIENT_CODE ";
                lcQry += "ELSE  CASE WHEN SL_FLAG = 'S' THEN TO_CHAR(TRUNK_NO) ";
                lcQry += "Else Case when nmstrequpd.gf_Relation_with_Scrip_Type_new('BSE_Multiple_UpdateGroup_Remove_for_Brokerage','Utilities','11/08/2021') = 1 and nmstbroktable.BROK_APPL_PAN = FIRM_NO and group_code not like '9%'then trunk_no else GROUP_CODE end  END END CB ";
                lcQry += ", TRUNK_NO, FIRM_NO, STTZ_CODE, ROUND (Sum(SHARE_QTY), 5) SHARE_QTY, ROUND (Sum(SHARE_BROK), 5) SHARE_BROK ";
                // The LD_brok_temp branch takes its group code from FIRM_NO and its STTZ code from
                // SCRIP_CD. It keeps each row's stored SHARE_QTY and SHARE_BROK without changing
                // their sign.
                lcQry += "FROM    ( SELECT lf.FIRM_NO Group_code, lf.CLIENT_CODE, lf.TRUNK_NO,lf.SL_FLAG,SCRIP_CD STTZ_CODE , SHARE_QTY,SHARE_BROK,FIRM_NO ";
                lcQry += "FROM  LD_brok_temp lf ";
                // Left joins INSTRUMENT on the trimmed SCRIP_CD, so a row with no match is still
                // kept, with NULL instrument columns.
                lcQry += "LEFT OUTER JOIN INSTRUMENT ";
                lcQry += "ON LTRIM (RTRIM (SCRIP_CD)) = lf.SERIES ";
                // The trade-date bounds are written into the text. They are the same wherever a
                // trade-date filter appears in this method, and no argument changes them.
                lcQry += "WHERE  TRADE_DATE BETWEEN '30-jun-2016' AND '30-jun-2016' ";
                // NVL turns a NULL COMM_ID into '1', so rows without a COMM_ID are kept and only
                // COMM_ID '4' is dropped.
                lcQry += "AND NVL (lf.COMM_ID, '1') != '4' ";
                // LIKE '%' matches any non-NULL CLIENT_CODE, so its only effect is to drop rows
                // whose CLIENT_CODE is NULL.
                lcQry += "AND CLIENT_CODE LIKE '%' ";
                // UNION ALL keeps duplicate rows, so identical rows from the two sources each add
                // to the sums.
                lcQry += "UNION ALL ";
                // The sauda branch groups its rows and builds the STTZ code by joining SETT_NO,
                // SETT_TYPE and ACTUAL_SERIES in that order. For example, SETT_NO 2401, SETT_TYPE
                // N and series EQ give 2401NEQ.
                lcQry += "SELECT REMISIER_CD GROUP_CODE, CLIENT_CODE, TRUNK_NO ,SL_FLAG,SETT_NO||SETT_TYPE||ACTUAL_SERIES STTZ_CODE ";
                // Sells count negative and all other rows positive, so a buy of 100 and a sell of
                // 40 in the same group net to 60.
                lcQry += ", ROUND ( SUM ( CASE WHEN SAUDA.SL_FLAG = 'S' THEN  - SAUDA.BILLED_QTY ELSE SAUDA.BILLED_QTY END ), 5) ";
                // This branch's brokerage column sums NEW_GROUP_CODE. For sells it sums
                // REMISIER_CD instead, unless the function returns 1 and BROK_APPL_PAN equals
                // FIRM_NO.
                lcQry += "SHARE_QTY, ROUND ( SUM ( CASE WHEN SAUDA.SL_FLAG = 'S' THEN (Case when nmstrequpd.gf_Relation_with_Scrip_Type_new('BSE_Multiple_UpdateGroup_Remove_for_Brokerage','Utilities','11/08/2021') =1 and nmstbroktable.BROK_APPL_PAN=FIRM_NO then NEW_GROUP_CODE else REMISIER_CD end) ELSE NEW_GROUP_CODE END) SHARE_BROK,FIRM_NO ";
                lcQry += "FROM V_TEMP_COMPARE_SAUDA  SAUDA ";
                lcQry += "WHERE SAUDA.TRADE_DATE BETWEEN '30-jun-2016' AND '30-jun-2016' ";
                // Only sauda rows with STATUS 'N' are read.
                lcQry += "AND STATUS = 'N' ";
                lcQry += "AND CLIENT_CODE LIKE '%' ";
                // TRUNK_NO and SL_FLAG are grouping keys, so buys and sells of the same client and
                // code stay in separate rows until the outer levels add them.
                lcQry += "GROUP BY REMISIER_CD, CLIENT_CODE,TRUNK_NO,SL_FLAG,SETT_NO||SETT_TYPE||ACTUAL_SERIES ";
                lcQry += ") NMSTBROKTABLE ";
                // In this CASE the firm number appears as a quoted literal, while the inner
                // branches compare BROK_APPL_PAN against the FIRM_NO column.
                lcQry += "GROUP BY CLIENT_CODE,TRUNK_NO,SETT_NO||SETT_TYPE||ACTUAL_SERIES,Case When SL_FLAG = 'S' Then '2' Else case when nmstrequpd.gf_Relation_with_Scrip_Type_new('BSE_Multiple_UpdateGroup_Remove_for_Brokerage','Utilities','11/08/2021') = 1 and nmstbroktable.BROK_APPL_PAN = '" + CurrUserObj.FirmNumber + "' ";
                lcQry += "and group_code not like '9%' then '2' else '1' end END,GROUP_CODE,STTZ_CODE,TRUNK_NO,Multi_UCC_Trunk_No,Multi_UCC_Client_Code,FIRM_NO) ";
                lcQry += "GROUP BY GROUP_CODE, CB,SL_FLAG,Group_code,Client_Code,TRUNK_NO,Multi_UCC_Trunk_No,Multi_UCC_Client_Code,STTZ_CODE,FIRM_NO) ";
                // TRUNK_NO is a grouping key here but is not selected, so two trunks under one CB
                // come out as separate rows with the same CB.
                lcQry += "GROUP BY CB, TRUNK_NO, FIRM_NO, STTZ_CODE ";
                lcQry += "UNION ALL ";
                // Adds one row per FIRM row, with CB and FIRM_NO both set to that firm number,
                // STTZ_CODE '0' and zero totals. This way each firm appears even when it has no
                // trades.
                lcQry += "SELECT FIRM_NO CB, FIRM_NO, '0' STTZ_CODE, 0 SHARE_QTY, 0 SHARE_BROK ";
                lcQry += "FROM  FIRM ";
                // The range clause and then the B/E value are appended after the last clause of
                // the query text, with a space on each side.
                lcQry += " " + tcMainstring + " ";
                lcQry += " " + tcSubString + " ";

                {
                    // Ld_Datatable reports failure through gcErrormessage rather than by throwing.
                    // The text is therefore copied into p_Error and tested straight after each
                    // call.
                    dtConsolidatedScrip = objldclasslibrary.Ld_Datatable(lcQry);
                    p_Error = objldclasslibrary.gcErrormessage;
                    // Throwing ends the method before any later query runs. p_Error is a ref
                    // parameter that is already assigned, so the caller still receives the
                    // message, and the finally block still kills the connection.
                    if (ErrorHelper.HasError(p_Error))
                        throw new Exception(p_Error);
                    // Names the table so callers can find it by name; the later blocks use
                    // ConsolidatedScrip2 onward.
                    dtConsolidatedScrip.TableName = "ConsolidatedScrip";
                    // Copy keeps both rows and schema, while Clone keeps only the schema. Either
                    // way the added table is a new object that belongs to no DataSet, as
                    // Tables.Add requires. An empty result still adds a table, so the twelve
                    // positions stay fixed.
                    if (dtConsolidatedScrip != null && dtConsolidatedScrip.Rows.Count > 0) dsConsolidatedScrip.Tables.Add(dtConsolidatedScrip.Copy());
                    else dsConsolidatedScrip.Tables.Add(dtConsolidatedScrip.Clone());
                }

                #endregion

                #region Ld_Scripwisebrokrep

                // Rebuilds the same range clause from tcmain for the next query. tcMainstring is
                // non-blank here only when the first parse accepted two non-blank pieces, so
                // tcmain[1] exists.
                if (tcMainstring.Trim() != string.Empty) tcMainstring = "AND SETT_NO BETWEEN '" + tcmain[0] + "' AND '" + tcmain[1] + "' ";

                // Turns B into a NOT NULL test and E into an IS NULL test on both account columns.
                // After this step tcSubString holds the clause, not the letter.
                if (tcSubString.Trim() != string.Empty)
                {
                    if (tcSubString.Trim() != string.Empty)
                    {
                        if (tcSubString.Trim() == "B")
                        {
                            tcSubString = "AND NSDL_CM_dp_id is not null And NSDL_CM_Client_id is not null";
                        }
                        else if (tcSubString.Trim() == "E")
                        {
                            tcSubString = "AND NSDL_CM_dp_id is  null And NSDL_CM_Client_id is null";
                        }
                    }

                }

                // Second query. It adds the constant ID 1, the literal RECPAY 'PHYSICAL' and
                // SERIESTABLE.PMetric to the output, and DISTINCT removes repeated result rows.
                // Quantity is summed to whole units and brokerage to five decimals per ID, CB,
                // STTZ_CODE, FIRM_NO and PMetric.
                lcQry = "SELECT  DISTINCT 1 ID , SERIESTABLE.PMetric,'PHYSICAL'RECPAY, CB,FIRM_NO,STTZ_CODE,ROUND(SUM(SHARE_QTY),0) SHARE_QTY,ROUND(SUM(SHARE_BROK),5) SHARE_BROK ";
                lcQry += "FROM (SELECT  CASE WHEN GROUP_CODE > 900 THEN CLIENT_CODE ";
                // Compared with the first query, CB has one more case before the function test.
                // When DP_ID is 0 and the last three characters of TRUNK_NO equal 001, a sell
                // yields TRUNK_NO as text and a buy yields GROUP_CODE.
                lcQry += "WHEN DP_ID = 0 AND RIGHT(TRUNK_NO, 3) = 001 THEN CASE WHEN SL_FLAG ='S' THEN TO_CHAR(TRUNK_NO) ELSE GROUP_CODE END ";
                lcQry += "Else Case when nmstrequpd.gf_Relation_with_Scrip_Type_new('BSE_Multiple_UpdateGroup_Remove_for_Brokerage','Utilities','11/08/2021') = 1 and nmstbroktable.BROK_APPL_PAN = FIRM_NO and group_code not like '9%'then trunk_no else GROUP_CODE end  END END CB, ";
                lcQry += "TRUNK_NO,FIRM_NO,STTZ_CODE,ROUND(SUM(SHARE_QTY),5) SHARE_QTY,ROUND(SUM(SHARE_BROK),5) SHARE_BROK ";
                lcQry += ",DP_ID,CLIENT_ID,CLIENT_ID CLIENT_CODE,ACTUAL_SERIES SERIES ";
                lcQry += "FROM( SELECT lf.FIRM_NO Group_code,lf.CLIENT_CODE,lf.TRUNK_NO,lf.SL_FLAG,SCRIP_CD STTZ_CODE ";
                // In the LD_brok_temp branch, FIRM_NO is the user's firm number as a quoted
                // literal, so every row of this branch carries that firm whatever the row stored.
                lcQry += ", SHARE_QTY,SHARE_BROK,'" + CurrUserObj.FirmNumber + "'  FIRM_NO ";
                // DP_ID and CLIENT_ID come from the joined account only for sells. For other rows
                // the CASE has no ELSE and yields NULL.
                lcQry += ", CASE WHEN LF.SL_FLAG = 'S' THEN NSDL_CM.ACCOUNT END DP_ID,CASE WHEN LF.SL_FLAG = 'S' THEN NSDL_CM.REC_CLIENT END CLIENT_ID ";
                lcQry += ", INSTRUMENT.PRODUCT_CODE, INSTRUMENT.ACTUAL_SERIES ";
                lcQry += "FROM LD_brok_temp lf ";
                // The left join on UNIQUE_DEL_ID keeps rows that have no account record; their
                // DP_ID and CLIENT_ID are NULL.
                lcQry += "LEFT OUTER JOIN NSDL_CMDP_ACCOUNT NSDL_CM ON NSDL_CM.UNIQUE_DEL_ID = lf.UNIQUE_DEL_ID ";
                lcQry += "Left Outer Join INSTRUMENT ";
                lcQry += "On Ltrim(Rtrim(SCRIP_CD))=lf.SERIES ";
                // Same trade-date bounds and COMM_ID and CLIENT_CODE filters as the LD_brok_temp
                // branch of the first query.
                lcQry += "Where  TRADE_DATE Between '30-jun-2016' And '30-jun-2016' ";
                lcQry += "AND NVL(lf.COMM_ID,'1') != '4' ";
                lcQry += "AND CLIENT_CODE LIKE '%' ";
                lcQry += "UNION ALL ";
                lcQry += "SELECT REMISIER_CD GROUP_CODE,CLIENT_CODE,TRUNK_NO,SAUDA.SL_FLAG,SETT_NO||SETT_TYPE||ACTUAL_SERIES STTZ_CODE ";
                lcQry += ",ROUND(SUM(CASE WHEN SAUDA.SL_FLAG='S' THEN - SAUDA.BILLED_QTY ELSE SAUDA.BILLED_QTY END),5) SHARE_QTY ";
                lcQry += ", ROUND(SUM(CASE WHEN SAUDA.SL_FLAG='S' THEN (Case when nmstrequpd.gf_Relation_with_Scrip_Type_new('BSE_Multiple_UpdateGroup_Remove_for_Brokerage','Utilities','11/08/2021') =1 and nmstbroktable.BROK_APPL_PAN=FIRM_NO then NEW_GROUP_CODE else REMISIER_CD end) ELSE NEW_GROUP_CODE END) SHARE_BROK,FIRM_NO ";
                // When MOF.DP_ID equals the literal in the test, DPID is used unchanged; otherwise
                // 'IN' is prefixed, so a DPID of 12345678 becomes IN12345678.
                lcQry += ",(CASE WHEN MOF.DP_ID = 'NSDL' THEN DPID ELSE CONCAT('IN', DPID) END) DP_ID,MOF.CLIENT_ID ";
                lcQry += ",PRODUCT_CODE, ACTUAL_SERIES SERIES ";
                lcQry += "FROM V_TEMP_COMPARE_SAUDA SAUDA ";
                // MOF pairs each account row with its MSETT_OFF_SOURCE details by UNIQUE_DEL_ID,
                // and sauda rows are then matched to MOF on the same key.
                lcQry += "LEFT OUTER JOIN (SELECT CLIENT_CODE,DP_ID,CLIENT_ID,DP.UNIQUE_DEL_ID FROM NSDL_DP_ACCOUNT DP ";
                lcQry += "LEFT OUTER JOIN MSETT_OFF_SOURCE_NSDL_DETAILS ORG_DTL ON ORG_DTL.UNIQUE_DEL_ID = DP.UNIQUE_DEL_ID ";
                lcQry += ") MOF ON MOF.UNIQUE_DEL_ID = SAUDA.UNIQUE_DEL_ID ";
                // Here INSTRUMENT is matched on SETT_TYPE, SETT_NO and ACTUAL_SERIES joined in
                // that order, against the trimmed SCRIP_CD.
                lcQry += "LEFT OUTER JOIN INSTRUMENT ON ltrim(rtrim(SCRIP_CD)) = SETT_TYPE||SETT_NO||ACTUAL_SERIES ";
                // From the sauda source this query takes only sells with product code 'INDE' and
                // STATUS 'N'. Because the product test is on a left-joined column, it also drops
                // sauda rows that have no INSTRUMENT match.
                lcQry += "WHERE SAUDA.TRADE_DATE BETWEEN '30-jun-2016' AND '30-jun-2016' AND SAUDA.SL_FLAG='S' AND PRODUCT_CODE = 'INDE' AND STATUS = 'N' ";
                lcQry += "AND CLIENT_CODE LIKE '%' ";
                // TRADE_DATE is a grouping key, so each day's sauda rows stay separate within the
                // date range.
                lcQry += "GROUP BY REMISIER_CD,CLIENT_CODE,TRUNK_NO,SAUDA.SL_FLAG,SETT_NO||SETT_TYPE||ACTUAL_SERIES,CASE WHEN MOF.DP_ID = 'NSDL' THEN DPID ELSE CONCAT('IN', DPID) END,TRADE_DATE,MOF.CLIENT_ID,PRODUCT_CODE,ACTUAL_SERIES)  NMSTBROKTABLE ";
                lcQry += ") SERIESTABLE ";
                // INSTRUMENT is joined once more, on the trimmed SCRIP_CD against the combined
                // STTZ_CODE of the union.
                lcQry += "LEFT JOIN INSTRUMENT ON ltrim(rtrim(SCRIP_CD)) = STTZ_CODE ";
                // The inner grouping has a computed key: 2 for sells, 3 for product 'INDE' and 1
                // otherwise. Rows of different kinds are therefore never summed together, even
                // when the other keys match.
                lcQry += "GROUP BY CLIENT_CODE,TRUNK_NO,STTZ_CODE,SL_FLAG,CASE WHEN SL_FLAG ='S' THEN 2 ELSE CASE WHEN PRODUCT_CODE ='INDE' THEN 3 ELSE 1 END END ";
                lcQry += ",GROUP_CODE,TRUNK_NO,CLIENT_ID,DP_ID,ACTUAL_SERIES,PRODUCT_CODE,Multi_UCC_Trunk_No,Multi_UCC_Client_Code,FIRM_NO,SERIESTABLE.PMetric)GROUPSETTNO ";
                // The outermost grouping includes the constant ID and PMetric, so each PMetric
                // value gives its own row for a CB and STTZ_CODE.
                lcQry += "GROUP BY ID , CB,STTZ_CODE ,FIRM_NO,SERIESTABLE.PMetric ";
                // Rows come back with the highest PMetric first; the range and B/E clauses are
                // appended after this ORDER BY.
                lcQry += "Order by PMetric Desc ";
                lcQry += " " + tcMainstring + " ";
                lcQry += " " + tcSubString + " ";

                // Before each later query, DBConnection.Initconnection is called again on the same
                // library object.
                DBConnection.Initconnection(CurrUserObj, objldclasslibrary, "");
                {
                    // objldclasslibrary is shared by every query. Its gcErrormessage is read right
                    // after the call, before the next query can replace it.
                    dtConsolidatedScrip = objldclasslibrary.Ld_Datatable(lcQry);
                    p_Error = objldclasslibrary.gcErrormessage;
                    // A failure here stops the method after only ConsolidatedScrip was added, and
                    // that DataSet is not returned.
                    if (ErrorHelper.HasError(p_Error))
                        throw new Exception(p_Error);
                    // Second table; a query that returns no rows still adds an empty table with
                    // its columns.
                    dtConsolidatedScrip.TableName = "ConsolidatedScrip2";
                    if (dtConsolidatedScrip != null && dtConsolidatedScrip.Rows.Count > 0) dsConsolidatedScrip.Tables.Add(dtConsolidatedScrip.Copy());
                    else dsConsolidatedScrip.Tables.Add(dtConsolidatedScrip.Clone());
                }

                // Same range clause, rebuilt for the third query.
                if (tcMainstring.Trim() != string.Empty) tcMainstring = "AND SETT_NO BETWEEN '" + tcmain[0] + "' AND '" + tcmain[1] + "' ";

                // Third query. Its text matches the second query's apart from letter case and
                // spacing in ORDER BY.
                lcQry = "SELECT  DISTINCT 1 ID , SERIESTABLE.PMetric,'PHYSICAL'RECPAY, CB,FIRM_NO,STTZ_CODE,ROUND(SUM(SHARE_QTY),0) SHARE_QTY,ROUND(SUM(SHARE_BROK),5) SHARE_BROK ";
                lcQry += "FROM (SELECT  CASE WHEN GROUP_CODE > 900 THEN CLIENT_CODE ";
                lcQry += "WHEN DP_ID = 0 AND RIGHT(TRUNK_NO, 3) = 001 THEN CASE WHEN SL_FLAG ='S' THEN TO_CHAR(TRUNK_NO) ELSE GROUP_CODE END ";
                lcQry += "Else Case when nmstrequpd.gf_Relation_with_Scrip_Type_new('BSE_Multiple_UpdateGroup_Remove_for_Brokerage','Utilities','11/08/2021') = 1 and nmstbroktable.BROK_APPL_PAN = FIRM_NO and group_code not like '9%'then trunk_no else GROUP_CODE end  END END CB, ";
                lcQry += "TRUNK_NO,FIRM_NO,STTZ_CODE,ROUND(SUM(SHARE_QTY),5) SHARE_QTY,ROUND(SUM(SHARE_BROK),5) SHARE_BROK ";
                lcQry += ",DP_ID,CLIENT_ID,CLIENT_ID CLIENT_CODE,ACTUAL_SERIES SERIES ";
                lcQry += "FROM( SELECT lf.FIRM_NO Group_code,lf.CLIENT_CODE,lf.TRUNK_NO,lf.SL_FLAG,SCRIP_CD STTZ_CODE ";
                lcQry += ", SHARE_QTY,SHARE_BROK,'" + CurrUserObj.FirmNumber + "'  FIRM_NO ";
                lcQry += ", CASE WHEN LF.SL_FLAG = 'S' THEN NSDL_CM.ACCOUNT END DP_ID,CASE WHEN LF.SL_FLAG = 'S' THEN NSDL_CM.REC_CLIENT END CLIENT_ID ";
                lcQry += ", INSTRUMENT.PRODUCT_CODE, INSTRUMENT.ACTUAL_SERIES ";
                lcQry += "FROM LD_brok_temp lf ";
                lcQry += "LEFT OUTER JOIN NSDL_CMDP_ACCOUNT NSDL_CM ON NSDL_CM.UNIQUE_DEL_ID = lf.UNIQUE_DEL_ID ";
                lcQry += "Left Outer Join INSTRUMENT ";
                lcQry += "On Ltrim(Rtrim(SCRIP_CD))=lf.SERIES ";
                lcQry += "Where  TRADE_DATE Between '30-jun-2016' And '30-jun-2016' ";
                lcQry += "AND NVL(lf.COMM_ID,'1') != '4' ";
                lcQry += "AND CLIENT_CODE LIKE '%' ";
                lcQry += "UNION ALL ";
                lcQry += "SELECT REMISIER_CD GROUP_CODE,CLIENT_CODE,TRUNK_NO,SAUDA.SL_FLAG,SETT_NO||SETT_TYPE||ACTUAL_SERIES STTZ_CODE ";
                lcQry += ",ROUND(SUM(CASE WHEN SAUDA.SL_FLAG='S' THEN - SAUDA.BILLED_QTY ELSE SAUDA.BILLED_QTY END),5) SHARE_QTY ";
                lcQry += ", ROUND(SUM(CASE WHEN SAUDA.SL_FLAG='S' THEN (Case when nmstrequpd.gf_Relation_with_Scrip_Type_new('BSE_Multiple_UpdateGroup_Remove_for_Brokerage','Utilities','11/08/2021') =1 and nmstbroktable.BROK_APPL_PAN=FIRM_NO then NEW_GROUP_CODE else REMISIER_CD end) ELSE NEW_GROUP_CODE END) SHARE_BROK,FIRM_NO ";
                lcQry += ",(CASE WHEN MOF.DP_ID = 'NSDL' THEN DPID ELSE CONCAT('IN', DPID) END) DP_ID,MOF.CLIENT_ID ";
                lcQry += ",PRODUCT_CODE, ACTUAL_SERIES SERIES ";
                lcQry += "FROM V_TEMP_COMPARE_SAUDA SAUDA ";
                lcQry += "LEFT OUTER JOIN (SELECT CLIENT_CODE,DP_ID,CLIENT_ID,DP.UNIQUE_DEL_ID FROM NSDL_DP_ACCOUNT DP ";
                lcQry += "LEFT OUTER JOIN MSETT_OFF_SOURCE_NSDL_DETAILS ORG_DTL ON ORG_DTL.UNIQUE_DEL_ID = DP.UNIQUE_DEL_ID ";
                lcQry += ") MOF ON MOF.UNIQUE_DEL_ID = SAUDA.UNIQUE_DEL_ID ";
                lcQry += "LEFT OUTER JOIN INSTRUMENT ON ltrim(rtrim(SCRIP_CD)) = SETT_TYPE||SETT_NO||ACTUAL_SERIES ";
                lcQry += "WHERE SAUDA.TRADE_DATE BETWEEN '30-jun-2016' AND '30-jun-2016' AND SAUDA.SL_FLAG='S' AND PRODUCT_CODE = 'INDE' AND STATUS = 'N' ";
                lcQry += "AND CLIENT_CODE LIKE '%' ";
                lcQry += "GROUP BY REMISIER_CD,CLIENT_CODE,TRUNK_NO,SAUDA.SL_FLAG,SETT_NO||SETT_TYPE||ACTUAL_SERIES,CASE WHEN MOF.DP_ID = 'NSDL' THEN DPID ELSE CONCAT('IN', DPID) END,TRADE_DATE,MOF.CLIENT_ID,PRODUCT_CODE,ACTUAL_SERIES)  NMSTBROKTABLE ";
                lcQry += ") SERIESTABLE ";
                lcQry += "LEFT JOIN INSTRUMENT ON ltrim(rtrim(SCRIP_CD)) = STTZ_CODE ";
                lcQry += "GROUP BY CLIENT_CODE,TRUNK_NO,STTZ_CODE,SL_FLAG,CASE WHEN SL_FLAG ='S' THEN 2 ELSE CASE WHEN PRODUCT_CODE ='INDE' THEN 3 ELSE 1 END END ";
                lcQry += ",GROUP_CODE,TRUNK_NO,CLIENT_ID,DP_ID,ACTUAL_SERIES,PRODUCT_CODE,Multi_UCC_Trunk_No,Multi_UCC_Client_Code,FIRM_NO,SERIESTABLE.PMetric)GROUPSETTNO ";
                lcQry += "GROUP BY ID , CB,STTZ_CODE ,FIRM_NO,SERIESTABLE.PMetric ";
                lcQry += "Order By PMetric Desc";
                lcQry += " " + tcMainstring + " ";
                lcQry += " " + tcSubString + " ";

                DBConnection.Initconnection(CurrUserObj, objldclasslibrary, "");
                {
                    dtConsolidatedScrip = objldclasslibrary.Ld_Datatable(lcQry);
                    p_Error = objldclasslibrary.gcErrormessage;
                    // A failure here leaves two tables in a DataSet that is never returned.
                    if (ErrorHelper.HasError(p_Error))
                        throw new Exception(p_Error);
                    // Third table.
                    dtConsolidatedScrip.TableName = "ConsolidatedScrip3";
                    if (dtConsolidatedScrip != null && dtConsolidatedScrip.Rows.Count > 0) dsConsolidatedScrip.Tables.Add(dtConsolidatedScrip.Copy());
                    else dsConsolidatedScrip.Tables.Add(dtConsolidatedScrip.Clone());
                }

                // Range clause rebuilt for the fourth query.
                if (tcMainstring.Trim() != string.Empty) tcMainstring = "AND SETT_NO BETWEEN '" + tcmain[0] + "' AND '" + tcmain[1] + "' ";

                // tcSubString already holds the clause built before the second query, so neither
                // the B test nor the E test matches and the earlier clause is kept.
                if (tcSubString.Trim() != string.Empty)
                {
                    if (tcSubString.Trim() == "B")
                    {
                        tcSubString = "AND NSDL_CM_Dp_Id is not null And NSDL_CM_Client_Id is Not null";
                    }
                    else if (tcSubString.Trim() == "E")
                    {
                        tcSubString = "AND NSDL_CM_Dp_Id is Null And NSDL_CM_Client_Id is  null";
                    }
                }

                // Fourth query. It has the same shape as the second, with SL_FLAG listed again in
                // the inner GROUP BY and no ORDER BY, so its row order is whatever the database
                // returns.
                lcQry = "SELECT  DISTINCT 1 ID , SERIESTABLE.PMetric,'PHYSICAL'RECPAY, CB,FIRM_NO,STTZ_CODE,ROUND(SUM(SHARE_QTY),0) SHARE_QTY,ROUND(SUM(SHARE_BROK),5) SHARE_BROK ";
                lcQry += "FROM (SELECT  CASE WHEN GROUP_CODE > 900 THEN CLIENT_CODE ";
                lcQry += "WHEN DP_ID = 0 AND RIGHT(TRUNK_NO, 3) = 001 THEN CASE WHEN SL_FLAG ='S' THEN TO_CHAR(TRUNK_NO) ELSE GROUP_CODE END ";
                lcQry += "Else Case when nmstrequpd.gf_Relation_with_Scrip_Type_new('BSE_Multiple_UpdateGroup_Remove_for_Brokerage','Utilities','11/08/2021') = 1 and nmstbroktable.BROK_APPL_PAN = FIRM_NO and group_code not like '9%'then trunk_no else GROUP_CODE end  END END CB, ";
                lcQry += "TRUNK_NO,FIRM_NO,STTZ_CODE,ROUND(SUM(SHARE_QTY),5) SHARE_QTY,ROUND(SUM(SHARE_BROK),5) SHARE_BROK ";
                lcQry += ",DP_ID,CLIENT_ID,CLIENT_ID CLIENT_CODE,ACTUAL_SERIES SERIES ";
                lcQry += "FROM( SELECT lf.FIRM_NO Group_code,lf.CLIENT_CODE,lf.TRUNK_NO,lf.SL_FLAG,SCRIP_CD STTZ_CODE ";
                lcQry += ", SHARE_QTY,SHARE_BROK,'" + CurrUserObj.FirmNumber + "'  FIRM_NO ";
                lcQry += ", CASE WHEN LF.SL_FLAG = 'S' THEN NSDL_CM.ACCOUNT END DP_ID,CASE WHEN LF.SL_FLAG = 'S' THEN NSDL_CM.REC_CLIENT END CLIENT_ID ";
                lcQry += ", INSTRUMENT.PRODUCT_CODE, INSTRUMENT.ACTUAL_SERIES ";
                lcQry += "FROM LD_brok_temp lf ";
                lcQry += "LEFT OUTER JOIN NSDL_CMDP_ACCOUNT NSDL_CM ON NSDL_CM.UNIQUE_DEL_ID = lf.UNIQUE_DEL_ID ";
                lcQry += "Left Outer Join INSTRUMENT ";
                lcQry += "On Ltrim(Rtrim(SCRIP_CD))=lf.SERIES ";
                lcQry += "Where  TRADE_DATE Between '30-jun-2016' And '30-jun-2016' ";
                lcQry += "AND NVL(lf.COMM_ID,'1') != '4' ";
                lcQry += "AND CLIENT_CODE LIKE '%' ";
                lcQry += "UNION ALL ";
                lcQry += "SELECT REMISIER_CD GROUP_CODE,CLIENT_CODE,TRUNK_NO,SAUDA.SL_FLAG,SETT_NO||SETT_TYPE||ACTUAL_SERIES STTZ_CODE ";
                lcQry += ",ROUND(SUM(CASE WHEN SAUDA.SL_FLAG='S' THEN - SAUDA.BILLED_QTY ELSE SAUDA.BILLED_QTY END),5) SHARE_QTY ";
                lcQry += ", ROUND(SUM(CASE WHEN SAUDA.SL_FLAG='S' THEN (Case when nmstrequpd.gf_Relation_with_Scrip_Type_new('BSE_Multiple_UpdateGroup_Remove_for_Brokerage','Utilities','11/08/2021') =1 and nmstbroktable.BROK_APPL_PAN=FIRM_NO then NEW_GROUP_CODE else REMISIER_CD end) ELSE NEW_GROUP_CODE END) SHARE_BROK,FIRM_NO ";
                lcQry += ",(CASE WHEN MOF.DP_ID = 'NSDL' THEN DPID ELSE CONCAT('IN', DPID) END) DP_ID,MOF.CLIENT_ID ";
                lcQry += ",PRODUCT_CODE, ACTUAL_SERIES SERIES ";
                lcQry += "FROM V_TEMP_COMPARE_SAUDA SAUDA ";
                lcQry += "LEFT OUTER JOIN (SELECT CLIENT_CODE,DP_ID,CLIENT_ID,DP.UNIQUE_DEL_ID FROM NSDL_DP_ACCOUNT DP ";
                lcQry += "LEFT OUTER JOIN MSETT_OFF_SOURCE_NSDL_DETAILS ORG_DTL ON ORG_DTL.UNIQUE_DEL_ID = DP.UNIQUE_DEL_ID ";
                lcQry += ") MOF ON MOF.UNIQUE_DEL_ID = SAUDA.UNIQUE_DEL_ID ";
                lcQry += "LEFT OUTER JOIN INSTRUMENT ON ltrim(rtrim(SCRIP_CD)) = SETT_TYPE||SETT_NO||ACTUAL_SERIES ";
                lcQry += "WHERE SAUDA.TRADE_DATE BETWEEN '30-jun-2016' AND '30-jun-2016' AND SAUDA.SL_FLAG='S' AND PRODUCT_CODE = 'INDE' AND STATUS = 'N' ";
                lcQry += "AND CLIENT_CODE LIKE '%' ";
                lcQry += "GROUP BY REMISIER_CD,CLIENT_CODE,TRUNK_NO,SAUDA.SL_FLAG,SETT_NO||SETT_TYPE||ACTUAL_SERIES,CASE WHEN MOF.DP_ID = 'NSDL' THEN DPID ELSE CONCAT('IN', DPID) END,TRADE_DATE,MOF.CLIENT_ID,PRODUCT_CODE,ACTUAL_SERIES)  NMSTBROKTABLE ";
                lcQry += ") SERIESTABLE ";
                lcQry += "LEFT JOIN INSTRUMENT ON ltrim(rtrim(SCRIP_CD)) = STTZ_CODE ";
                lcQry += "GROUP BY CLIENT_CODE,TRUNK_NO,STTZ_CODE,SL_FLAG,CASE WHEN SL_FLAG ='S' THEN 2 ELSE CASE WHEN PRODUCT_CODE ='INDE' THEN 3 ELSE 1 END END ";
                // This extra grouping term and the missing ORDER BY are what distinguish this
                // query from the third.
                lcQry += ",SL_FLAG ";
                lcQry += ",GROUP_CODE,TRUNK_NO,CLIENT_ID,DP_ID,ACTUAL_SERIES,PRODUCT_CODE,Multi_UCC_Trunk_No,Multi_UCC_Client_Code,FIRM_NO,SERIESTABLE.PMetric)GROUPSETTNO ";
                lcQry += "GROUP BY ID , CB,STTZ_CODE ,FIRM_NO,SERIESTABLE.PMetric ";
                lcQry += " " + tcMainstring + " ";
                lcQry += " " + tcSubString + " ";

                DBConnection.Initconnection(CurrUserObj, objldclasslibrary, "");
                {
                    dtConsolidatedScrip = objldclasslibrary.Ld_Datatable(lcQry);
                    p_Error = objldclasslibrary.gcErrormessage;
                    if (ErrorHelper.HasError(p_Error))
                        throw new Exception(p_Error);
                    // Fourth table.
                    dtConsolidatedScrip.TableName = "ConsolidatedScrip4";
                    if (dtConsolidatedScrip != null && dtConsolidatedScrip.Rows.Count > 0) dsConsolidatedScrip.Tables.Add(dtConsolidatedScrip.Copy());
                    else dsConsolidatedScrip.Tables.Add(dtConsolidatedScrip.Clone());
                }

                // Range clause rebuilt for the fifth query; the B/E check below again keeps the
                // earlier clause.
                if (tcMainstring.Trim() != string.Empty) tcMainstring = "AND SETT_NO BETWEEN '" + tcmain[0] + "' AND '" + tcmain[1] + "' ";

                if (tcSubString.Trim() != string.Empty)
                {
                    if (tcSubString.Trim() == "B")
                    {
                        tcSubString = "AND NSDL_CM_Dp_Id is not null And NSDL_CM_Client_Id is Not null";
                    }
                    else if (tcSubString.Trim() == "E")
                    {
                        tcSubString = "AND NSDL_CM_Dp_Id is Null And NSDL_CM_Client_Id is  null";
                    }
                }

                // Fifth query. It is the fourth query with SERIES instead of SL_FLAG as the extra
                // inner GROUP BY term, and it also has no ORDER BY.
                lcQry = "SELECT  DISTINCT 1 ID , SERIESTABLE.PMetric,'PHYSICAL'RECPAY, CB,FIRM_NO,STTZ_CODE,ROUND(SUM(SHARE_QTY),0) SHARE_QTY,ROUND(SUM(SHARE_BROK),5) SHARE_BROK ";
                lcQry += "FROM (SELECT  CASE WHEN GROUP_CODE > 900 THEN CLIENT_CODE ";
                lcQry += "WHEN DP_ID = 0 AND RIGHT(TRUNK_NO, 3) = 001 THEN CASE WHEN SL_FLAG ='S' THEN TO_CHAR(TRUNK_NO) ELSE GROUP_CODE END ";
                lcQry += "Else Case when nmstrequpd.gf_Relation_with_Scrip_Type_new('BSE_Multiple_UpdateGroup_Remove_for_Brokerage','Utilities','11/08/2021') = 1 and nmstbroktable.BROK_APPL_PAN = FIRM_NO and group_code not like '9%'then trunk_no else GROUP_CODE end  END END CB, ";
                lcQry += "TRUNK_NO,FIRM_NO,STTZ_CODE,ROUND(SUM(SHARE_QTY),5) SHARE_QTY,ROUND(SUM(SHARE_BROK),5) SHARE_BROK ";
                lcQry += ",DP_ID,CLIENT_ID,CLIENT_ID CLIENT_CODE,ACTUAL_SERIES SERIES ";
                lcQry += "FROM( SELECT lf.FIRM_NO Group_code,lf.CLIENT_CODE,lf.TRUNK_NO,lf.SL_FLAG,SCRIP_CD STTZ_CODE ";
                lcQry += ", SHARE_QTY,SHARE_BROK,'" + CurrUserObj.FirmNumber + "'  FIRM_NO ";
                lcQry += ", CASE WHEN LF.SL_FLAG = 'S' THEN NSDL_CM.ACCOUNT END DP_ID,CASE WHEN LF.SL_FLAG = 'S' THEN NSDL_CM.REC_CLIENT END CLIENT_ID ";
                lcQry += ", INSTRUMENT.PRODUCT_CODE, INSTRUMENT.ACTUAL_SERIES ";
                lcQry += "FROM LD_brok_temp lf ";
                lcQry += "LEFT OUTER JOIN NSDL_CMDP_ACCOUNT NSDL_CM ON NSDL_CM.UNIQUE_DEL_ID = lf.UNIQUE_DEL_ID ";
                lcQry += "Left Outer Join INSTRUMENT ";
                lcQry += "On Ltrim(Rtrim(SCRIP_CD))=lf.SERIES ";
                lcQry += "Where  TRADE_DATE Between '30-jun-2016' And '30-jun-2016' ";
                lcQry += "AND NVL(lf.COMM_ID,'1') != '4' ";
                lcQry += "AND CLIENT_CODE LIKE '%' ";
                lcQry += "UNION ALL ";
                lcQry += "SELECT REMISIER_CD GROUP_CODE,CLIENT_CODE,TRUNK_NO,SAUDA.SL_FLAG,SETT_NO||SETT_TYPE||ACTUAL_SERIES STTZ_CODE ";
                lcQry += ",ROUND(SUM(CASE WHEN SAUDA.SL_FLAG='S' THEN - SAUDA.BILLED_QTY ELSE SAUDA.BILLED_QTY END),5) SHARE_QTY ";
                lcQry += ", ROUND(SUM(CASE WHEN SAUDA.SL_FLAG='S' THEN (Case when nmstrequpd.gf_Relation_with_Scrip_Type_new('BSE_Multiple_UpdateGroup_Remove_for_Brokerage','Utilities','11/08/2021') =1 and nmstbroktable.BROK_APPL_PAN=FIRM_NO then NEW_GROUP_CODE else REMISIER_CD end) ELSE NEW_GROUP_CODE END) SHARE_BROK,FIRM_NO ";
                lcQry += ",(CASE WHEN MOF.DP_ID = 'NSDL' THEN DPID ELSE CONCAT('IN', DPID) END) DP_ID,MOF.CLIENT_ID ";
                lcQry += ",PRODUCT_CODE, ACTUAL_SERIES SERIES ";
                lcQry += "FROM V_TEMP_COMPARE_SAUDA SAUDA ";
                lcQry += "LEFT OUTER JOIN (SELECT CLIENT_CODE,DP_ID,CLIENT_ID,DP.UNIQUE_DEL_ID FROM NSDL_DP_ACCOUNT DP ";
                lcQry += "LEFT OUTER JOIN MSETT_OFF_SOURCE_NSDL_DETAILS ORG_DTL ON ORG_DTL.UNIQUE_DEL_ID = DP.UNIQUE_DEL_ID ";
                lcQry += ") MOF ON MOF.UNIQUE_DEL_ID = SAUDA.UNIQUE_DEL_ID ";
                lcQry += "LEFT OUTER JOIN INSTRUMENT ON ltrim(rtrim(SCRIP_CD)) = SETT_TYPE||SETT_NO||ACTUAL_SERIES ";
                lcQry += "WHERE SAUDA.TRADE_DATE BETWEEN '30-jun-2016' AND '30-jun-2016' AND SAUDA.SL_FLAG='S' AND PRODUCT_CODE = 'INDE' AND STATUS = 'N' ";
                lcQry += "AND CLIENT_CODE LIKE '%' ";
                lcQry += "GROUP BY REMISIER_CD,CLIENT_CODE,TRUNK_NO,SAUDA.SL_FLAG,SETT_NO||SETT_TYPE||ACTUAL_SERIES,CASE WHEN MOF.DP_ID = 'NSDL' THEN DPID ELSE CONCAT('IN', DPID) END,TRADE_DATE,MOF.CLIENT_ID,PRODUCT_CODE,ACTUAL_SERIES)  NMSTBROKTABLE ";
                lcQry += ") SERIESTABLE ";
                lcQry += "LEFT JOIN INSTRUMENT ON ltrim(rtrim(SCRIP_CD)) = STTZ_CODE ";
                lcQry += "GROUP BY CLIENT_CODE,TRUNK_NO,STTZ_CODE,SL_FLAG,CASE WHEN SL_FLAG ='S' THEN 2 ELSE CASE WHEN PRODUCT_CODE ='INDE' THEN 3 ELSE 1 END END ";
                lcQry += ",SERIES ";
                lcQry += ",GROUP_CODE,TRUNK_NO,CLIENT_ID,DP_ID,ACTUAL_SERIES,PRODUCT_CODE,Multi_UCC_Trunk_No,Multi_UCC_Client_Code,FIRM_NO,SERIESTABLE.PMetric)GROUPSETTNO ";
                lcQry += "GROUP BY ID , CB,STTZ_CODE ,FIRM_NO,SERIESTABLE.PMetric ";
                lcQry += " " + tcMainstring + " ";
                lcQry += " " + tcSubString + " ";

                DBConnection.Initconnection(CurrUserObj, objldclasslibrary, "");
                {
                    dtConsolidatedScrip = objldclasslibrary.Ld_Datatable(lcQry);
                    p_Error = objldclasslibrary.gcErrormessage;
                    if (ErrorHelper.HasError(p_Error))
                        throw new Exception(p_Error);
                    // Fifth table.
                    dtConsolidatedScrip.TableName = "ConsolidatedScrip5";
                    if (dtConsolidatedScrip != null && dtConsolidatedScrip.Rows.Count > 0) dsConsolidatedScrip.Tables.Add(dtConsolidatedScrip.Copy());
                    else dsConsolidatedScrip.Tables.Add(dtConsolidatedScrip.Clone());
                }

                // Range clause rebuilt for the sixth query.
                if (tcMainstring.Trim() != string.Empty) tcMainstring = "AND SETT_NO BETWEEN '" + tcmain[0] + "' AND '" + tcmain[1] + "' ";

                if (tcSubString.Trim() != string.Empty)
                {
                    if (tcSubString.Trim() == "B")
                    {
                        tcSubString = "AND NSDL_CM_Dp_Id is not null And NSDL_CM_Client_Id is Not null";
                    }
                    else if (tcSubString.Trim() == "E")
                    {
                        tcSubString = "AND NSDL_CM_Dp_Id is Null And NSDL_CM_Client_Id is  null";
                    }
                }

                // Sixth query. Same text again, with PRODUCT_CODE as the extra inner GROUP BY term
                // and no ORDER BY.
                lcQry = "SELECT  DISTINCT 1 ID , SERIESTABLE.PMetric,'PHYSICAL'RECPAY, CB,FIRM_NO,STTZ_CODE,ROUND(SUM(SHARE_QTY),0) SHARE_QTY,ROUND(SUM(SHARE_BROK),5) SHARE_BROK ";
                lcQry += "FROM (SELECT  CASE WHEN GROUP_CODE > 900 THEN CLIENT_CODE ";
                lcQry += "WHEN DP_ID = 0 AND RIGHT(TRUNK_NO, 3) = 001 THEN CASE WHEN SL_FLAG ='S' THEN TO_CHAR(TRUNK_NO) ELSE GROUP_CODE END ";
                lcQry += "Else Case when nmstrequpd.gf_Relation_with_Scrip_Type_new('BSE_Multiple_UpdateGroup_Remove_for_Brokerage','Utilities','11/08/2021') = 1 and nmstbroktable.BROK_APPL_PAN = FIRM_NO and group_code not like '9%'then trunk_no else GROUP_CODE end  END END CB, ";
                lcQry += "TRUNK_NO,FIRM_NO,STTZ_CODE,ROUND(SUM(SHARE_QTY),5) SHARE_QTY,ROUND(SUM(SHARE_BROK),5) SHARE_BROK ";
                lcQry += ",DP_ID,CLIENT_ID,CLIENT_ID CLIENT_CODE,ACTUAL_SERIES SERIES ";
                lcQry += "FROM( SELECT lf.FIRM_NO Group_code,lf.CLIENT_CODE,lf.TRUNK_NO,lf.SL_FLAG,SCRIP_CD STTZ_CODE ";
                lcQry += ", SHARE_QTY,SHARE_BROK,'" + CurrUserObj.FirmNumber + "'  FIRM_NO ";
                lcQry += ", CASE WHEN LF.SL_FLAG = 'S' THEN NSDL_CM.ACCOUNT END DP_ID,CASE WHEN LF.SL_FLAG = 'S' THEN NSDL_CM.REC_CLIENT END CLIENT_ID ";
                lcQry += ", INSTRUMENT.PRODUCT_CODE, INSTRUMENT.ACTUAL_SERIES ";
                lcQry += "FROM LD_brok_temp lf ";
                lcQry += "LEFT OUTER JOIN NSDL_CMDP_ACCOUNT NSDL_CM ON NSDL_CM.UNIQUE_DEL_ID = lf.UNIQUE_DEL_ID ";
                lcQry += "Left Outer Join INSTRUMENT ";
                lcQry += "On Ltrim(Rtrim(SCRIP_CD))=lf.SERIES ";
                lcQry += "Where  TRADE_DATE Between '30-jun-2016' And '30-jun-2016' ";
                lcQry += "AND NVL(lf.COMM_ID,'1') != '4' ";
                lcQry += "AND CLIENT_CODE LIKE '%' ";
                lcQry += "UNION ALL ";
                lcQry += "SELECT REMISIER_CD GROUP_CODE,CLIENT_CODE,TRUNK_NO,SAUDA.SL_FLAG,SETT_NO||SETT_TYPE||ACTUAL_SERIES STTZ_CODE ";
                lcQry += ",ROUND(SUM(CASE WHEN SAUDA.SL_FLAG='S' THEN - SAUDA.BILLED_QTY ELSE SAUDA.BILLED_QTY END),5) SHARE_QTY ";
                lcQry += ", ROUND(SUM(CASE WHEN SAUDA.SL_FLAG='S' THEN (Case when nmstrequpd.gf_Relation_with_Scrip_Type_new('BSE_Multiple_UpdateGroup_Remove_for_Brokerage','Utilities','11/08/2021') =1 and nmstbroktable.BROK_APPL_PAN=FIRM_NO then NEW_GROUP_CODE else REMISIER_CD end) ELSE NEW_GROUP_CODE END) SHARE_BROK,FIRM_NO ";
                lcQry += ",(CASE WHEN MOF.DP_ID = 'NSDL' THEN DPID ELSE CONCAT('IN', DPID) END) DP_ID,MOF.CLIENT_ID ";
                lcQry += ",PRODUCT_CODE, ACTUAL_SERIES SERIES ";
                lcQry += "FROM V_TEMP_COMPARE_SAUDA SAUDA ";
                lcQry += "LEFT OUTER JOIN (SELECT CLIENT_CODE,DP_ID,CLIENT_ID,DP.UNIQUE_DEL_ID FROM NSDL_DP_ACCOUNT DP ";
                lcQry += "LEFT OUTER JOIN MSETT_OFF_SOURCE_NSDL_DETAILS ORG_DTL ON ORG_DTL.UNIQUE_DEL_ID = DP.UNIQUE_DEL_ID ";
                lcQry += ") MOF ON MOF.UNIQUE_DEL_ID = SAUDA.UNIQUE_DEL_ID ";
                lcQry += "LEFT OUTER JOIN INSTRUMENT ON ltrim(rtrim(SCRIP_CD)) = SETT_TYPE||SETT_NO||ACTUAL_SERIES ";
                lcQry += "WHERE SAUDA.TRADE_DATE BETWEEN '30-jun-2016' AND '30-jun-2016' AND SAUDA.SL_FLAG='S' AND PRODUCT_CODE = 'INDE' AND STATUS = 'N' ";
                lcQry += "AND CLIENT_CODE LIKE '%' ";
                lcQry += "GROUP BY REMISIER_CD,CLIENT_CODE,TRUNK_NO,SAUDA.SL_FLAG,SETT_NO||SETT_TYPE||ACTUAL_SERIES,CASE WHEN MOF.DP_ID = 'NSDL' THEN DPID ELSE CONCAT('IN', DPID) END,TRADE_DATE,MOF.CLIENT_ID,PRODUCT_CODE,ACTUAL_SERIES)  NMSTBROKTABLE ";
                lcQry += ") SERIESTABLE ";
                lcQry += "LEFT JOIN INSTRUMENT ON ltrim(rtrim(SCRIP_CD)) = STTZ_CODE ";
                lcQry += "GROUP BY CLIENT_CODE,TRUNK_NO,STTZ_CODE,SL_FLAG,CASE WHEN SL_FLAG ='S' THEN 2 ELSE CASE WHEN PRODUCT_CODE ='INDE' THEN 3 ELSE 1 END END ";
                lcQry += ",PRODUCT_CODE ";
                lcQry += ",GROUP_CODE,TRUNK_NO,CLIENT_ID,DP_ID,ACTUAL_SERIES,PRODUCT_CODE,Multi_UCC_Trunk_No,Multi_UCC_Client_Code,FIRM_NO,SERIESTABLE.PMetric)GROUPSETTNO ";
                lcQry += "GROUP BY ID , CB,STTZ_CODE ,FIRM_NO,SERIESTABLE.PMetric ";
                lcQry += " " + tcMainstring + " ";
                lcQry += " " + tcSubString + " ";

                DBConnection.Initconnection(CurrUserObj, objldclasslibrary, "");
                {
                    dtConsolidatedScrip = objldclasslibrary.Ld_Datatable(lcQry);
                    p_Error = objldclasslibrary.gcErrormessage;
                    if (ErrorHelper.HasError(p_Error))
                        throw new Exception(p_Error);
                    // Sixth table; if the next query fails, the six tables collected so far are
                    // not returned.
                    dtConsolidatedScrip.TableName = "ConsolidatedScrip6";
                    if (dtConsolidatedScrip != null && dtConsolidatedScrip.Rows.Count > 0) dsConsolidatedScrip.Tables.Add(dtConsolidatedScrip.Copy());
                    else dsConsolidatedScrip.Tables.Add(dtConsolidatedScrip.Clone());
                }

                #endregion

                #region Ld_Scripwisebrokrep

                // From the seventh query on, the rebuilt clause starts with a space; the condition
                // and bounds are unchanged.
                if (tcMainstring.Trim() != string.Empty) tcMainstring = " AND SETT_NO BETWEEN '" + tcmain[0] + "' AND '" + tcmain[1] + "' ";

                // Seventh query. It returns only CB, FIRM_NO, STTZ_CODE and the two sums, without
                // ID, RECPAY or PMetric. Its CB rule is the one from the first query, without the
                // DP_ID and TRUNK_NO case.
                lcQry = "SELECT CB,FIRM_NO,STTZ_CODE,ROUND(SUM(SHARE_QTY),0) SHARE_QTY,ROUND(SUM(SHARE_BROK),5) SHARE_BROK ";
                lcQry += "FROM (SELECT CASE WHEN GROUP_CODE > 900 THEN CLIENT_CODE ";
                lcQry += "ELSE  CASE WHEN SL_FLAG = 'S' THEN TO_CHAR(TRUNK_NO) ";
                lcQry += "Else Case when nmstrequpd.gf_Relation_with_Scrip_Type_new('BSE_Multiple_UpdateGroup_Remove_for_Brokerage','Utilities','11/08/2021') = 1 and nmstbroktable.BROK_APPL_PAN = FIRM_NO and group_code not like '9%'then trunk_no else GROUP_CODE end  END END CB ";
                lcQry += ",TRUNK_NO,FIRM_NO,STTZ_CODE,ROUND(SUM(SHARE_QTY),5) SHARE_QTY, ROUND(SUM(SHARE_BROK),5) SHARE_BROK ";
                lcQry += ",DP_ID,CLIENT_ID,CLIENT_ID CLIENT_CODE ";
                lcQry += ",ACTUAL_SERIES SERIES ";
                lcQry += "FROM( SELECT lf.FIRM_NO Group_code,lf.CLIENT_CODE,lf.TRUNK_NO,lf.SL_FLAG,SCRIP_CD STTZ_CODE ";
                lcQry += ", SHARE_QTY,SHARE_BROK,'" + CurrUserObj.FirmNumber + "' FIRM_NO ";
                lcQry += ",CASE WHEN LF.SL_FLAG = 'S' THEN NSDL_CM.ACCOUNT END DP_ID,CASE WHEN LF.SL_FLAG = 'S' THEN NSDL_CM.REC_CLIENT END CLIENT_ID ";
                lcQry += ", INSTRUMENT.PRODUCT_CODE, INSTRUMENT.ACTUAL_SERIES ";
                lcQry += "FROM LD_brok_temp lf ";
                lcQry += "LEFT OUTER JOIN NSDL_CMDP_ACCOUNT NSDL_CM ON NSDL_CM.UNIQUE_DEL_ID = lf.UNIQUE_DEL_ID ";
                lcQry += "LEFT OUTER JOIN INSTRUMENT ";
                lcQry += "ON LTRIM(RTRIM(SCRIP_CD))=lf.SERIES ";
                // This query filters LD_brok_temp by STATUS_CD 'ACDISTSUC' instead of by trade
                // date.
                lcQry += "WHERE  STATUS_CD = 'ACDISTSUC' ";
                // A NULL COMM_ID still counts as '1' and is kept. Rows with COMM_ID '2' or '4' are
                // dropped, which is one more value than in the first six queries.
                lcQry += "AND NVL(lf.COMM_ID,'1') NOT IN ('2','4') ";
                lcQry += "AND CLIENT_CODE LIKE '%' ";
                lcQry += "UNION ALL ";
                lcQry += "SELECT REMISIER_CD GROUP_CODE,CLIENT_CODE,TRUNK_NO,SAUDA.SL_FLAG,SETT_NO||SETT_TYPE||ACTUAL_SERIES STTZ_CODE ";
                lcQry += ", ROUND( SUM( CASE  WHEN SAUDA.SL_FLAG = 'S' THEN  -SAUDA.BILLED_QTY  ELSE SAUDA.BILLED_QTY END), 5) ";
                lcQry += "SHARE_QTY,ROUND( SUM( CASE  WHEN SAUDA.SL_FLAG = 'S' THEN (Case when nmstrequpd.gf_Relation_with_Scrip_Type_new('BSE_Multiple_UpdateGroup_Remove_for_Brokerage','Utilities','11/08/2021') =1 and nmstbroktable.BROK_APPL_PAN=FIRM_NO then NEW_GROUP_CODE else REMISIER_CD end) ELSE NEW_GROUP_CODE   END   )SHARE_BROK,FIRM_NO ";
                lcQry += ",(CASE WHEN MOF.DP_ID = 'NSDL' THEN DPID ELSE CONCAT('IN', DPID) END) DP_ID,MOF.CLIENT_ID ";
                lcQry += ",PRODUCT_CODE, ACTUAL_SERIES SERIES ";
                lcQry += "FROM V_TEMP_COMPARE_SAUDA SAUDA ";
                lcQry += "LEFT OUTER JOIN (SELECT CLIENT_CODE,DP_ID,CLIENT_ID,DP.UNIQUE_DEL_ID FROM NSDL_DP_ACCOUNT DP ";
                lcQry += "LEFT OUTER JOIN MSETT_OFF_SOURCE_NSDL_DETAILS ORG_DTL ON ORG_DTL.UNIQUE_DEL_ID = DP.UNIQUE_DEL_ID ";
                lcQry += ") MOF ON MOF.UNIQUE_DEL_ID = SAUDA.UNIQUE_DEL_ID ";
                lcQry += "LEFT OUTER JOIN INSTRUMENT ON ltrim(rtrim(SCRIP_CD)) = SETT_TYPE||SETT_NO||ACTUAL_SERIES ";
                // The sauda branch keeps every row with STATUS 'N', with no trade-date, side or
                // product filter.
                lcQry += "WHERE SAUDA.STATUS = 'N' ";
                lcQry += "AND CLIENT_CODE LIKE '%' ";
                lcQry += "GROUP BY REMISIER_CD,CLIENT_CODE,TRUNK_NO,SAUDA.SL_FLAG,SETT_NO||SETT_TYPE||ACTUAL_SERIES,CASE WHEN MOF.DP_ID = 'NSDL' THEN DPID ELSE CONCAT('IN', DPID) END,TRADE_DATE,MOF.CLIENT_ID,PRODUCT_CODE,ACTUAL_SERIES) NMSTBROKTABLE ";
                lcQry += ") SERIESTABLE ";
                lcQry += "LEFT JOIN INSTRUMENT ON ltrim(rtrim(SCRIP_CD)) = STTZ_CODE ";
                lcQry += "GROUP BY CLIENT_CODE,TRUNK_NO,STTZ_CODE,SL_FLAG,CASE WHEN SL_FLAG ='S' THEN 2 ELSE CASE WHEN PRODUCT_CODE ='INDE' THEN 3 ELSE 1 END END ";
                lcQry += ",GROUP_CODE,TRUNK_NO,CLIENT_ID,DP_ID,ACTUAL_SERIES,PRODUCT_CODE,Multi_UCC_Trunk_No,Multi_UCC_Client_Code,FIRM_NO,SERIESTABLE.PMetric)GROUPSETTNO ";
                // The final grouping is per CB, STTZ_CODE and FIRM_NO, in ascending STTZ_CODE
                // order.
                lcQry += "GROUP BY CB, STTZ_CODE,FIRM_NO	ORDER BY STTZ_CODE ";
                lcQry += " " + tcMainstring + " ";
                // tcSubString still carries the clause built before the second query, since this
                // block does not change it.
                lcQry += " " + tcSubString + " ";

                DBConnection.Initconnection(CurrUserObj, objldclasslibrary, "");
                {
                    dtConsolidatedScrip = objldclasslibrary.Ld_Datatable(lcQry);
                    p_Error = objldclasslibrary.gcErrormessage;
                    if (ErrorHelper.HasError(p_Error))
                        throw new Exception(p_Error);
                    // Seventh table.
                    dtConsolidatedScrip.TableName = "ConsolidatedScrip7";
                    if (dtConsolidatedScrip != null && dtConsolidatedScrip.Rows.Count > 0) dsConsolidatedScrip.Tables.Add(dtConsolidatedScrip.Copy());
                    else dsConsolidatedScrip.Tables.Add(dtConsolidatedScrip.Clone());
                }

                #endregion

                #region Ld_Scripwisebrokrep

                // Range clause rebuilt for the eighth query; the B/E check below keeps the earlier
                // clause, as before.
                if (tcMainstring.Trim() != string.Empty) tcMainstring = " AND SETT_NO BETWEEN '" + tcmain[0] + "' AND '" + tcmain[1] + "' ";

                if (tcSubString.Trim() != string.Empty)
                {
                    if (tcSubString.Trim() == "B")
                    {
                        tcSubString = "AND NSDL_CM_Dp_Id is not null And NSDL_CM_Client_Id is Not null";
                    }
                    else if (tcSubString.Trim() == "E")
                    {
                        tcSubString = "AND NSDL_CM_Dp_Id is Null And NSDL_CM_Client_Id is  null";
                    }
                }

                // Eighth query. It selects PMetric and RECPAY 'PHYSICAL' again, without the
                // constant ID or DISTINCT. It keeps the seventh query's STATUS_CD and COMM_ID
                // filters on LD_brok_temp.
                lcQry = "SELECT SERIESTABLE.PMetric,'PHYSICAL' RECPAY, CB,FIRM_NO,STTZ_CODE,ROUND(SUM(SHARE_QTY),0) SHARE_QTY,ROUND(SUM(SHARE_BROK),5) SHARE_BROK ";
                lcQry += "FROM (SELECT  CASE WHEN GROUP_CODE > 900 THEN CLIENT_CODE ";
                lcQry += "WHEN DP_ID = 0 AND RIGHT(TRUNK_NO, 3) = 001 THEN CASE WHEN SL_FLAG ='S' THEN TO_CHAR(TRUNK_NO) ELSE GROUP_CODE END ";
                lcQry += "Else Case when nmstrequpd.gf_Relation_with_Scrip_Type_new('BSE_Multiple_UpdateGroup_Remove_for_Brokerage','Utilities','11/08/2021') = 1 and nmstbroktable.BROK_APPL_PAN = FIRM_NO and group_code not like '9%'then trunk_no else GROUP_CODE end  END END CB, ";
                lcQry += "TRUNK_NO,FIRM_NO,STTZ_CODE ";
                lcQry += ",ROUND(SUM(SHARE_QTY),5) SHARE_QTY, ROUND(SUM(SHARE_BROK),5) SHARE_BROK ";
                lcQry += ",DP_ID,CLIENT_ID,CLIENT_ID CLIENT_CODE ";
                lcQry += ",ACTUAL_SERIES SERIES ";
                lcQry += "FROM( SELECT lf.FIRM_NO Group_code,lf.CLIENT_CODE,lf.TRUNK_NO,lf.SL_FLAG,SCRIP_CD STTZ_CODE ";
                lcQry += ", SHARE_QTY,SHARE_BROK,'" + CurrUserObj.FirmNumber + "' FIRM_NO ";
                lcQry += ",CASE WHEN LF.SL_FLAG = 'S' THEN NSDL_CM.ACCOUNT END DP_ID,CASE WHEN LF.SL_FLAG = 'S' THEN NSDL_CM.REC_CLIENT END CLIENT_ID ";
                lcQry += ", INSTRUMENT.PRODUCT_CODE, INSTRUMENT.ACTUAL_SERIES ";
                lcQry += "FROM LD_brok_temp lf ";
                lcQry += "LEFT OUTER JOIN NSDL_CMDP_ACCOUNT NSDL_CM ON NSDL_CM.UNIQUE_DEL_ID = lf.UNIQUE_DEL_ID ";
                lcQry += "LEFT OUTER JOIN INSTRUMENT ";
                lcQry += "ON LTRIM(RTRIM(SCRIP_CD))=lf.SERIES ";
                lcQry += "WHERE STATUS_CD = 'ACDISTSUC' ";
                lcQry += "AND NVL(lf.COMM_ID,'1') NOT IN ('2','4') ";
                lcQry += "AND CLIENT_CODE LIKE '%' ";
                lcQry += "UNION ALL ";
                lcQry += "SELECT REMISIER_CD GROUP_CODE,CLIENT_CODE,TRUNK_NO,SAUDA.SL_FLAG,SETT_NO||SETT_TYPE||ACTUAL_SERIES STTZ_CODE ";
                lcQry += ", ROUND( SUM( CASE  WHEN SAUDA.SL_FLAG = 'S' THEN  -SAUDA.BILLED_QTY  ELSE SAUDA.BILLED_QTY END), 5) ";
                lcQry += "SHARE_QTY,ROUND( SUM( CASE  WHEN SAUDA.SL_FLAG = 'S' THEN (Case when nmstrequpd.gf_Relation_with_Scrip_Type_new('BSE_Multiple_UpdateGroup_Remove_for_Brokerage','Utilities','11/08/2021') =1 and nmstbroktable.BROK_APPL_PAN=FIRM_NO then NEW_GROUP_CODE else REMISIER_CD end) ELSE NEW_GROUP_CODE   END   )SHARE_BROK,FIRM_NO ";
                lcQry += ",(CASE WHEN MOF.DP_ID = 'NSDL' THEN DPID ELSE CONCAT('IN', DPID) END) DP_ID,MOF.CLIENT_ID ";
                lcQry += ",PRODUCT_CODE, ACTUAL_SERIES SERIES ";
                lcQry += "FROM V_TEMP_COMPARE_SAUDA SAUDA ";
                lcQry += "LEFT OUTER JOIN (SELECT CLIENT_CODE,DP_ID,CLIENT_ID,DP.UNIQUE_DEL_ID FROM NSDL_DP_ACCOUNT DP ";
                lcQry += "LEFT OUTER JOIN MSETT_OFF_SOURCE_NSDL_DETAILS ORG_DTL ON ORG_DTL.UNIQUE_DEL_ID = DP.UNIQUE_DEL_ID ";
                lcQry += ") MOF ON MOF.UNIQUE_DEL_ID = SAUDA.UNIQUE_DEL_ID ";
                lcQry += "LEFT OUTER JOIN INSTRUMENT ON ltrim(rtrim(SCRIP_CD)) = SETT_TYPE||SETT_NO||ACTUAL_SERIES ";
                // The sauda branch is limited to product code 'INDE' with STATUS 'N'. Unlike the
                // second to sixth queries, it includes buys as well as sells.
                lcQry += "WHERE SAUDA.STATUS = 'N'  AND PRODUCT_CODE = 'INDE' ";
                lcQry += "AND CLIENT_CODE LIKE '%' ";
                lcQry += "GROUP BY REMISIER_CD,CLIENT_CODE,TRUNK_NO,SAUDA.SL_FLAG,SETT_NO||SETT_TYPE||ACTUAL_SERIES,CASE WHEN MOF.DP_ID = 'NSDL' THEN DPID ELSE CONCAT('IN', DPID) END,TRADE_DATE,MOF.CLIENT_ID,PRODUCT_CODE,ACTUAL_SERIES)NMSTBROKTABLE ";
                lcQry += ") SERIESTABLE ";
                lcQry += "LEFT JOIN INSTRUMENT ON ltrim(rtrim(SCRIP_CD)) = STTZ_CODE ";
                lcQry += "GROUP BY CLIENT_CODE,TRUNK_NO,STTZ_CODE,SL_FLAG,CASE WHEN SL_FLAG ='S' THEN 2 ELSE CASE WHEN PRODUCT_CODE ='INDE' THEN 3 ELSE 1 END END ";
                // CLIENT_ID is the extra inner GROUP BY term, which distinguishes this query from
                // the ninth to twelfth.
                lcQry += ",CLIENT_ID ";
                lcQry += ",GROUP_CODE,TRUNK_NO,CLIENT_ID,DP_ID,ACTUAL_SERIES,PRODUCT_CODE,Multi_UCC_Trunk_No,Multi_UCC_Client_Code,FIRM_NO,SERIESTABLE.PMetric)GROUPSETTNO ";
                // Final rows are per CB, STTZ_CODE, FIRM_NO and PMetric, highest PMetric first.
                lcQry += "GROUP BY CB, STTZ_CODE,FIRM_NO ,SERIESTABLE.PMetric ORDER BY PMetric DESC ";
                lcQry += " " + tcMainstring + " ";
                lcQry += " " + tcSubString + " ";

                DBConnection.Initconnection(CurrUserObj, objldclasslibrary, "");
                {
                    dtConsolidatedScrip = objldclasslibrary.Ld_Datatable(lcQry);
                    p_Error = objldclasslibrary.gcErrormessage;
                    if (ErrorHelper.HasError(p_Error))
                        throw new Exception(p_Error);
                    // Eighth table.
                    dtConsolidatedScrip.TableName = "ConsolidatedScrip8";
                    if (dtConsolidatedScrip != null && dtConsolidatedScrip.Rows.Count > 0) dsConsolidatedScrip.Tables.Add(dtConsolidatedScrip.Copy());
                    else dsConsolidatedScrip.Tables.Add(dtConsolidatedScrip.Clone());
                }

                // Range clause rebuilt for the ninth query.
                if (tcMainstring.Trim() != string.Empty) tcMainstring = " AND SETT_NO BETWEEN '" + tcmain[0] + "' AND '" + tcmain[1] + "' ";

                // Ninth query: the eighth query's text with DP_ID as the extra inner GROUP BY
                // term.
                lcQry = "SELECT SERIESTABLE.PMetric,'PHYSICAL' RECPAY, CB,FIRM_NO,STTZ_CODE,ROUND(SUM(SHARE_QTY),0) SHARE_QTY,ROUND(SUM(SHARE_BROK),5) SHARE_BROK ";
                lcQry += "FROM (SELECT  CASE WHEN GROUP_CODE > 900 THEN CLIENT_CODE ";
                lcQry += "WHEN DP_ID = 0 AND RIGHT(TRUNK_NO, 3) = 001 THEN CASE WHEN SL_FLAG ='S' THEN TO_CHAR(TRUNK_NO) ELSE GROUP_CODE END ";
                lcQry += "Else Case when nmstrequpd.gf_Relation_with_Scrip_Type_new('BSE_Multiple_UpdateGroup_Remove_for_Brokerage','Utilities','11/08/2021') = 1 and nmstbroktable.BROK_APPL_PAN = FIRM_NO and group_code not like '9%'then trunk_no else GROUP_CODE end  END END CB, ";
                lcQry += "TRUNK_NO,FIRM_NO,STTZ_CODE ";
                lcQry += ",ROUND(SUM(SHARE_QTY),5) SHARE_QTY, ROUND(SUM(SHARE_BROK),5) SHARE_BROK ";
                lcQry += ",DP_ID,CLIENT_ID,CLIENT_ID CLIENT_CODE ";
                lcQry += ",ACTUAL_SERIES SERIES ";
                lcQry += "FROM( SELECT lf.FIRM_NO Group_code,lf.CLIENT_CODE,lf.TRUNK_NO,lf.SL_FLAG,SCRIP_CD STTZ_CODE ";
                lcQry += ", SHARE_QTY,SHARE_BROK,'" + CurrUserObj.FirmNumber + "' FIRM_NO ";
                lcQry += ",CASE WHEN LF.SL_FLAG = 'S' THEN NSDL_CM.ACCOUNT END DP_ID,CASE WHEN LF.SL_FLAG = 'S' THEN NSDL_CM.REC_CLIENT END CLIENT_ID ";
                lcQry += ", INSTRUMENT.PRODUCT_CODE, INSTRUMENT.ACTUAL_SERIES ";
                lcQry += "FROM LD_brok_temp lf ";
                lcQry += "LEFT OUTER JOIN NSDL_CMDP_ACCOUNT NSDL_CM ON NSDL_CM.UNIQUE_DEL_ID = lf.UNIQUE_DEL_ID ";
                lcQry += "LEFT OUTER JOIN INSTRUMENT ";
                lcQry += "ON LTRIM(RTRIM(SCRIP_CD))=lf.SERIES ";
                lcQry += "WHERE STATUS_CD = 'ACDISTSUC' ";
                lcQry += "AND NVL(lf.COMM_ID,'1') NOT IN ('2','4') ";
                lcQry += "AND CLIENT_CODE LIKE '%' ";
                lcQry += "UNION ALL ";
                lcQry += "SELECT REMISIER_CD GROUP_CODE,CLIENT_CODE,TRUNK_NO,SAUDA.SL_FLAG,SETT_NO||SETT_TYPE||ACTUAL_SERIES STTZ_CODE ";
                lcQry += ", ROUND( SUM( CASE  WHEN SAUDA.SL_FLAG = 'S' THEN  -SAUDA.BILLED_QTY  ELSE SAUDA.BILLED_QTY END), 5) ";
                lcQry += "SHARE_QTY,ROUND( SUM( CASE  WHEN SAUDA.SL_FLAG = 'S' THEN (Case when nmstrequpd.gf_Relation_with_Scrip_Type_new('BSE_Multiple_UpdateGroup_Remove_for_Brokerage','Utilities','11/08/2021') =1 and nmstbroktable.BROK_APPL_PAN=FIRM_NO then NEW_GROUP_CODE else REMISIER_CD end) ELSE NEW_GROUP_CODE   END   )SHARE_BROK,FIRM_NO ";
                lcQry += ",(CASE WHEN MOF.DP_ID = 'NSDL' THEN DPID ELSE CONCAT('IN', DPID) END) DP_ID,MOF.CLIENT_ID ";
                lcQry += ",PRODUCT_CODE, ACTUAL_SERIES SERIES ";
                lcQry += "FROM V_TEMP_COMPARE_SAUDA SAUDA ";
                lcQry += "LEFT OUTER JOIN (SELECT CLIENT_CODE,DP_ID,CLIENT_ID,DP.UNIQUE_DEL_ID FROM NSDL_DP_ACCOUNT DP ";
                lcQry += "LEFT OUTER JOIN MSETT_OFF_SOURCE_NSDL_DETAILS ORG_DTL ON ORG_DTL.UNIQUE_DEL_ID = DP.UNIQUE_DEL_ID ";
                lcQry += ") MOF ON MOF.UNIQUE_DEL_ID = SAUDA.UNIQUE_DEL_ID ";
                lcQry += "LEFT OUTER JOIN INSTRUMENT ON ltrim(rtrim(SCRIP_CD)) = SETT_TYPE||SETT_NO||ACTUAL_SERIES ";
                lcQry += "WHERE SAUDA.STATUS = 'N'  AND PRODUCT_CODE = 'INDE' ";
                lcQry += "AND CLIENT_CODE LIKE '%' ";
                lcQry += "GROUP BY REMISIER_CD,CLIENT_CODE,TRUNK_NO,SAUDA.SL_FLAG,SETT_NO||SETT_TYPE||ACTUAL_SERIES,CASE WHEN MOF.DP_ID = 'NSDL' THEN DPID ELSE CONCAT('IN', DPID) END,TRADE_DATE,MOF.CLIENT_ID,PRODUCT_CODE,ACTUAL_SERIES)NMSTBROKTABLE ";
                lcQry += ") SERIESTABLE ";
                lcQry += "LEFT JOIN INSTRUMENT ON ltrim(rtrim(SCRIP_CD)) = STTZ_CODE ";
                lcQry += "GROUP BY CLIENT_CODE,TRUNK_NO,STTZ_CODE,SL_FLAG,CASE WHEN SL_FLAG ='S' THEN 2 ELSE CASE WHEN PRODUCT_CODE ='INDE' THEN 3 ELSE 1 END END ";
                lcQry += ",DP_ID ";
                lcQry += ",GROUP_CODE,TRUNK_NO,CLIENT_ID,DP_ID,ACTUAL_SERIES,PRODUCT_CODE,Multi_UCC_Trunk_No,Multi_UCC_Client_Code,FIRM_NO,SERIESTABLE.PMetric)GROUPSETTNO ";
                lcQry += "GROUP BY CB, STTZ_CODE,FIRM_NO ,SERIESTABLE.PMetric ORDER BY PMetric DESC ";
                lcQry += " " + tcMainstring + " ";
                lcQry += " " + tcSubString + " ";

                DBConnection.Initconnection(CurrUserObj, objldclasslibrary, "");
                {
                    dtConsolidatedScrip = objldclasslibrary.Ld_Datatable(lcQry);
                    p_Error = objldclasslibrary.gcErrormessage;
                    if (ErrorHelper.HasError(p_Error))
                        throw new Exception(p_Error);
                    // Ninth table.
                    dtConsolidatedScrip.TableName = "ConsolidatedScrip9";
                    if (dtConsolidatedScrip != null && dtConsolidatedScrip.Rows.Count > 0) dsConsolidatedScrip.Tables.Add(dtConsolidatedScrip.Copy());
                    else dsConsolidatedScrip.Tables.Add(dtConsolidatedScrip.Clone());
                }

                // Range clause rebuilt for the tenth query.
                if (tcMainstring.Trim() != string.Empty) tcMainstring = " AND SETT_NO BETWEEN '" + tcmain[0] + "' AND '" + tcmain[1] + "' ";

                // Tenth query: the same text with ACTUAL_SERIES as the extra inner GROUP BY term.
                lcQry = "SELECT SERIESTABLE.PMetric,'PHYSICAL' RECPAY, CB,FIRM_NO,STTZ_CODE,ROUND(SUM(SHARE_QTY),0) SHARE_QTY,ROUND(SUM(SHARE_BROK),5) SHARE_BROK ";
                lcQry += "FROM (SELECT  CASE WHEN GROUP_CODE > 900 THEN CLIENT_CODE ";
                lcQry += "WHEN DP_ID = 0 AND RIGHT(TRUNK_NO, 3) = 001 THEN CASE WHEN SL_FLAG ='S' THEN TO_CHAR(TRUNK_NO) ELSE GROUP_CODE END ";
                lcQry += "Else Case when nmstrequpd.gf_Relation_with_Scrip_Type_new('BSE_Multiple_UpdateGroup_Remove_for_Brokerage','Utilities','11/08/2021') = 1 and nmstbroktable.BROK_APPL_PAN = FIRM_NO and group_code not like '9%'then trunk_no else GROUP_CODE end  END END CB, ";
                lcQry += "TRUNK_NO,FIRM_NO,STTZ_CODE ";
                lcQry += ",ROUND(SUM(SHARE_QTY),5) SHARE_QTY, ROUND(SUM(SHARE_BROK),5) SHARE_BROK ";
                lcQry += ",DP_ID,CLIENT_ID,CLIENT_ID CLIENT_CODE ";
                lcQry += ",ACTUAL_SERIES SERIES ";
                lcQry += "FROM( SELECT lf.FIRM_NO Group_code,lf.CLIENT_CODE,lf.TRUNK_NO,lf.SL_FLAG,SCRIP_CD STTZ_CODE ";
                lcQry += ", SHARE_QTY,SHARE_BROK,'" + CurrUserObj.FirmNumber + "' FIRM_NO ";
                lcQry += ",CASE WHEN LF.SL_FLAG = 'S' THEN NSDL_CM.ACCOUNT END DP_ID,CASE WHEN LF.SL_FLAG = 'S' THEN NSDL_CM.REC_CLIENT END CLIENT_ID ";
                lcQry += ", INSTRUMENT.PRODUCT_CODE, INSTRUMENT.ACTUAL_SERIES ";
                lcQry += "FROM LD_brok_temp lf ";
                lcQry += "LEFT OUTER JOIN NSDL_CMDP_ACCOUNT NSDL_CM ON NSDL_CM.UNIQUE_DEL_ID = lf.UNIQUE_DEL_ID ";
                lcQry += "LEFT OUTER JOIN INSTRUMENT ";
                lcQry += "ON LTRIM(RTRIM(SCRIP_CD))=lf.SERIES ";
                lcQry += "WHERE STATUS_CD = 'ACDISTSUC' ";
                lcQry += "AND NVL(lf.COMM_ID,'1') NOT IN ('2','4') ";
                lcQry += "AND CLIENT_CODE LIKE '%' ";
                lcQry += "UNION ALL ";
                lcQry += "SELECT REMISIER_CD GROUP_CODE,CLIENT_CODE,TRUNK_NO,SAUDA.SL_FLAG,SETT_NO||SETT_TYPE||ACTUAL_SERIES STTZ_CODE ";
                lcQry += ", ROUND( SUM( CASE  WHEN SAUDA.SL_FLAG = 'S' THEN  -SAUDA.BILLED_QTY  ELSE SAUDA.BILLED_QTY END), 5) ";
                lcQry += "SHARE_QTY,ROUND( SUM( CASE  WHEN SAUDA.SL_FLAG = 'S' THEN (Case when nmstrequpd.gf_Relation_with_Scrip_Type_new('BSE_Multiple_UpdateGroup_Remove_for_Brokerage','Utilities','11/08/2021') =1 and nmstbroktable.BROK_APPL_PAN=FIRM_NO then NEW_GROUP_CODE else REMISIER_CD end) ELSE NEW_GROUP_CODE   END   )SHARE_BROK,FIRM_NO ";
                lcQry += ",(CASE WHEN MOF.DP_ID = 'NSDL' THEN DPID ELSE CONCAT('IN', DPID) END) DP_ID,MOF.CLIENT_ID ";
                lcQry += ",PRODUCT_CODE, ACTUAL_SERIES SERIES ";
                lcQry += "FROM V_TEMP_COMPARE_SAUDA SAUDA ";
                lcQry += "LEFT OUTER JOIN (SELECT CLIENT_CODE,DP_ID,CLIENT_ID,DP.UNIQUE_DEL_ID FROM NSDL_DP_ACCOUNT DP ";
                lcQry += "LEFT OUTER JOIN MSETT_OFF_SOURCE_NSDL_DETAILS ORG_DTL ON ORG_DTL.UNIQUE_DEL_ID = DP.UNIQUE_DEL_ID ";
                lcQry += ") MOF ON MOF.UNIQUE_DEL_ID = SAUDA.UNIQUE_DEL_ID ";
                lcQry += "LEFT OUTER JOIN INSTRUMENT ON ltrim(rtrim(SCRIP_CD)) = SETT_TYPE||SETT_NO||ACTUAL_SERIES ";
                lcQry += "WHERE SAUDA.STATUS = 'N'  AND PRODUCT_CODE = 'INDE' ";
                lcQry += "AND CLIENT_CODE LIKE '%' ";
                lcQry += "GROUP BY REMISIER_CD,CLIENT_CODE,TRUNK_NO,SAUDA.SL_FLAG,SETT_NO||SETT_TYPE||ACTUAL_SERIES,CASE WHEN MOF.DP_ID = 'NSDL' THEN DPID ELSE CONCAT('IN', DPID) END,TRADE_DATE,MOF.CLIENT_ID,PRODUCT_CODE,ACTUAL_SERIES)NMSTBROKTABLE ";
                lcQry += ") SERIESTABLE ";
                lcQry += "LEFT JOIN INSTRUMENT ON ltrim(rtrim(SCRIP_CD)) = STTZ_CODE ";
                lcQry += "GROUP BY CLIENT_CODE,TRUNK_NO,STTZ_CODE,SL_FLAG,CASE WHEN SL_FLAG ='S' THEN 2 ELSE CASE WHEN PRODUCT_CODE ='INDE' THEN 3 ELSE 1 END END ";
                lcQry += ",ACTUAL_SERIES ";
                lcQry += ",GROUP_CODE,TRUNK_NO,CLIENT_ID,DP_ID,ACTUAL_SERIES,PRODUCT_CODE,Multi_UCC_Trunk_No,Multi_UCC_Client_Code,FIRM_NO,SERIESTABLE.PMetric)GROUPSETTNO ";
                lcQry += "GROUP BY CB, STTZ_CODE,FIRM_NO ,SERIESTABLE.PMetric ORDER BY PMetric DESC ";
                lcQry += " " + tcMainstring + " ";
                lcQry += " " + tcSubString + " ";

                DBConnection.Initconnection(CurrUserObj, objldclasslibrary, "");
                {
                    dtConsolidatedScrip = objldclasslibrary.Ld_Datatable(lcQry);
                    p_Error = objldclasslibrary.gcErrormessage;
                    if (ErrorHelper.HasError(p_Error))
                        throw new Exception(p_Error);
                    // Tenth table.
                    dtConsolidatedScrip.TableName = "ConsolidatedScrip10";
                    if (dtConsolidatedScrip != null && dtConsolidatedScrip.Rows.Count > 0) dsConsolidatedScrip.Tables.Add(dtConsolidatedScrip.Copy());
                    else dsConsolidatedScrip.Tables.Add(dtConsolidatedScrip.Clone());
                }

                // Range clause rebuilt for the eleventh query.
                if (tcMainstring.Trim() != string.Empty) tcMainstring = " AND SETT_NO BETWEEN '" + tcmain[0] + "' AND '" + tcmain[1] + "' ";

                // Eleventh query: the same text with TRUNK_NO as the extra inner GROUP BY term.
                lcQry = "SELECT SERIESTABLE.PMetric,'PHYSICAL' RECPAY, CB,FIRM_NO,STTZ_CODE,ROUND(SUM(SHARE_QTY),0) SHARE_QTY,ROUND(SUM(SHARE_BROK),5) SHARE_BROK ";
                lcQry += "FROM (SELECT  CASE WHEN GROUP_CODE > 900 THEN CLIENT_CODE ";
                lcQry += "WHEN DP_ID = 0 AND RIGHT(TRUNK_NO, 3) = 001 THEN CASE WHEN SL_FLAG ='S' THEN TO_CHAR(TRUNK_NO) ELSE GROUP_CODE END ";
                lcQry += "Else Case when nmstrequpd.gf_Relation_with_Scrip_Type_new('BSE_Multiple_UpdateGroup_Remove_for_Brokerage','Utilities','11/08/2021') = 1 and nmstbroktable.BROK_APPL_PAN = FIRM_NO and group_code not like '9%'then trunk_no else GROUP_CODE end  END END CB, ";
                lcQry += "TRUNK_NO,FIRM_NO,STTZ_CODE ";
                lcQry += ",ROUND(SUM(SHARE_QTY),5) SHARE_QTY, ROUND(SUM(SHARE_BROK),5) SHARE_BROK ";
                lcQry += ",DP_ID,CLIENT_ID,CLIENT_ID CLIENT_CODE ";
                lcQry += ",ACTUAL_SERIES SERIES ";
                lcQry += "FROM( SELECT lf.FIRM_NO Group_code,lf.CLIENT_CODE,lf.TRUNK_NO,lf.SL_FLAG,SCRIP_CD STTZ_CODE ";
                lcQry += ", SHARE_QTY,SHARE_BROK,'" + CurrUserObj.FirmNumber + "' FIRM_NO ";
                lcQry += ",CASE WHEN LF.SL_FLAG = 'S' THEN NSDL_CM.ACCOUNT END DP_ID,CASE WHEN LF.SL_FLAG = 'S' THEN NSDL_CM.REC_CLIENT END CLIENT_ID ";
                lcQry += ", INSTRUMENT.PRODUCT_CODE, INSTRUMENT.ACTUAL_SERIES ";
                lcQry += "FROM LD_brok_temp lf ";
                lcQry += "LEFT OUTER JOIN NSDL_CMDP_ACCOUNT NSDL_CM ON NSDL_CM.UNIQUE_DEL_ID = lf.UNIQUE_DEL_ID ";
                lcQry += "LEFT OUTER JOIN INSTRUMENT ";
                lcQry += "ON LTRIM(RTRIM(SCRIP_CD))=lf.SERIES ";
                lcQry += "WHERE STATUS_CD = 'ACDISTSUC' ";
                lcQry += "AND NVL(lf.COMM_ID,'1') NOT IN ('2','4') ";
                lcQry += "AND CLIENT_CODE LIKE '%' ";
                lcQry += "UNION ALL ";
                lcQry += "SELECT REMISIER_CD GROUP_CODE,CLIENT_CODE,TRUNK_NO,SAUDA.SL_FLAG,SETT_NO||SETT_TYPE||ACTUAL_SERIES STTZ_CODE ";
                lcQry += ", ROUND( SUM( CASE  WHEN SAUDA.SL_FLAG = 'S' THEN  -SAUDA.BILLED_QTY  ELSE SAUDA.BILLED_QTY END), 5) ";
                lcQry += "SHARE_QTY,ROUND( SUM( CASE  WHEN SAUDA.SL_FLAG = 'S' THEN (Case when nmstrequpd.gf_Relation_with_Scrip_Type_new('BSE_Multiple_UpdateGroup_Remove_for_Brokerage','Utilities','11/08/2021') =1 and nmstbroktable.BROK_APPL_PAN=FIRM_NO then NEW_GROUP_CODE else REMISIER_CD end) ELSE NEW_GROUP_CODE   END   )SHARE_BROK,FIRM_NO ";
                lcQry += ",(CASE WHEN MOF.DP_ID = 'NSDL' THEN DPID ELSE CONCAT('IN', DPID) END) DP_ID,MOF.CLIENT_ID ";
                lcQry += ",PRODUCT_CODE, ACTUAL_SERIES SERIES ";
                lcQry += "FROM V_TEMP_COMPARE_SAUDA SAUDA ";
                lcQry += "LEFT OUTER JOIN (SELECT CLIENT_CODE,DP_ID,CLIENT_ID,DP.UNIQUE_DEL_ID FROM NSDL_DP_ACCOUNT DP ";
                lcQry += "LEFT OUTER JOIN MSETT_OFF_SOURCE_NSDL_DETAILS ORG_DTL ON ORG_DTL.UNIQUE_DEL_ID = DP.UNIQUE_DEL_ID ";
                lcQry += ") MOF ON MOF.UNIQUE_DEL_ID = SAUDA.UNIQUE_DEL_ID ";
                lcQry += "LEFT OUTER JOIN INSTRUMENT ON ltrim(rtrim(SCRIP_CD)) = SETT_TYPE||SETT_NO||ACTUAL_SERIES ";
                lcQry += "WHERE SAUDA.STATUS = 'N'  AND PRODUCT_CODE = 'INDE' ";
                lcQry += "AND CLIENT_CODE LIKE '%' ";
                lcQry += "GROUP BY REMISIER_CD,CLIENT_CODE,TRUNK_NO,SAUDA.SL_FLAG,SETT_NO||SETT_TYPE||ACTUAL_SERIES,CASE WHEN MOF.DP_ID = 'NSDL' THEN DPID ELSE CONCAT('IN', DPID) END,TRADE_DATE,MOF.CLIENT_ID,PRODUCT_CODE,ACTUAL_SERIES)NMSTBROKTABLE ";
                lcQry += ") SERIESTABLE ";
                lcQry += "LEFT JOIN INSTRUMENT ON ltrim(rtrim(SCRIP_CD)) = STTZ_CODE ";
                lcQry += "GROUP BY CLIENT_CODE,TRUNK_NO,STTZ_CODE,SL_FLAG,CASE WHEN SL_FLAG ='S' THEN 2 ELSE CASE WHEN PRODUCT_CODE ='INDE' THEN 3 ELSE 1 END END ";
                lcQry += ",TRUNK_NO ";
                lcQry += ",GROUP_CODE,TRUNK_NO,CLIENT_ID,DP_ID,ACTUAL_SERIES,PRODUCT_CODE,Multi_UCC_Trunk_No,Multi_UCC_Client_Code,FIRM_NO,SERIESTABLE.PMetric)GROUPSETTNO ";
                lcQry += "GROUP BY CB, STTZ_CODE,FIRM_NO ,SERIESTABLE.PMetric ORDER BY PMetric DESC ";
                lcQry += " " + tcMainstring + " ";
                lcQry += " " + tcSubString + " ";

                DBConnection.Initconnection(CurrUserObj, objldclasslibrary, "");
                {
                    dtConsolidatedScrip = objldclasslibrary.Ld_Datatable(lcQry);
                    p_Error = objldclasslibrary.gcErrormessage;
                    if (ErrorHelper.HasError(p_Error))
                        throw new Exception(p_Error);
                    // Eleventh table.
                    dtConsolidatedScrip.TableName = "ConsolidatedScrip11";
                    if (dtConsolidatedScrip != null && dtConsolidatedScrip.Rows.Count > 0) dsConsolidatedScrip.Tables.Add(dtConsolidatedScrip.Copy());
                    else dsConsolidatedScrip.Tables.Add(dtConsolidatedScrip.Clone());
                }

                // Range clause rebuilt for the last query.
                if (tcMainstring.Trim() != string.Empty) tcMainstring = " AND SETT_NO BETWEEN '" + tcmain[0] + "' AND '" + tcmain[1] + "' ";

                // Twelfth query: the same text with CLIENT_CODE as the extra inner GROUP BY term.
                lcQry = "SELECT SERIESTABLE.PMetric,'PHYSICAL' RECPAY, CB,FIRM_NO,STTZ_CODE,ROUND(SUM(SHARE_QTY),0) SHARE_QTY,ROUND(SUM(SHARE_BROK),5) SHARE_BROK ";
                lcQry += "FROM (SELECT  CASE WHEN GROUP_CODE > 900 THEN CLIENT_CODE ";
                lcQry += "WHEN DP_ID = 0 AND RIGHT(TRUNK_NO, 3) = 001 THEN CASE WHEN SL_FLAG ='S' THEN TO_CHAR(TRUNK_NO) ELSE GROUP_CODE END ";
                lcQry += "Else Case when nmstrequpd.gf_Relation_with_Scrip_Type_new('BSE_Multiple_UpdateGroup_Remove_for_Brokerage','Utilities','11/08/2021') = 1 and nmstbroktable.BROK_APPL_PAN = FIRM_NO and group_code not like '9%'then trunk_no else GROUP_CODE end  END END CB, ";
                lcQry += "TRUNK_NO,FIRM_NO,STTZ_CODE ";
                lcQry += ",ROUND(SUM(SHARE_QTY),5) SHARE_QTY, ROUND(SUM(SHARE_BROK),5) SHARE_BROK ";
                lcQry += ",DP_ID,CLIENT_ID,CLIENT_ID CLIENT_CODE ";
                lcQry += ",ACTUAL_SERIES SERIES ";
                lcQry += "FROM( SELECT lf.FIRM_NO Group_code,lf.CLIENT_CODE,lf.TRUNK_NO,lf.SL_FLAG,SCRIP_CD STTZ_CODE ";
                lcQry += ", SHARE_QTY,SHARE_BROK,'" + CurrUserObj.FirmNumber + "' FIRM_NO ";
                lcQry += ",CASE WHEN LF.SL_FLAG = 'S' THEN NSDL_CM.ACCOUNT END DP_ID,CASE WHEN LF.SL_FLAG = 'S' THEN NSDL_CM.REC_CLIENT END CLIENT_ID ";
                lcQry += ", INSTRUMENT.PRODUCT_CODE, INSTRUMENT.ACTUAL_SERIES ";
                lcQry += "FROM LD_brok_temp lf ";
                lcQry += "LEFT OUTER JOIN NSDL_CMDP_ACCOUNT NSDL_CM ON NSDL_CM.UNIQUE_DEL_ID = lf.UNIQUE_DEL_ID ";
                lcQry += "LEFT OUTER JOIN INSTRUMENT ";
                lcQry += "ON LTRIM(RTRIM(SCRIP_CD))=lf.SERIES ";
                lcQry += "WHERE STATUS_CD = 'ACDISTSUC' ";
                lcQry += "AND NVL(lf.COMM_ID,'1') NOT IN ('2','4') ";
                lcQry += "AND CLIENT_CODE LIKE '%' ";
                lcQry += "UNION ALL ";
                lcQry += "SELECT REMISIER_CD GROUP_CODE,CLIENT_CODE,TRUNK_NO,SAUDA.SL_FLAG,SETT_NO||SETT_TYPE||ACTUAL_SERIES STTZ_CODE ";
                lcQry += ", ROUND( SUM( CASE  WHEN SAUDA.SL_FLAG = 'S' THEN  -SAUDA.BILLED_QTY  ELSE SAUDA.BILLED_QTY END), 5) ";
                lcQry += "SHARE_QTY,ROUND( SUM( CASE  WHEN SAUDA.SL_FLAG = 'S' THEN (Case when nmstrequpd.gf_Relation_with_Scrip_Type_new('BSE_Multiple_UpdateGroup_Remove_for_Brokerage','Utilities','11/08/2021') =1 and nmstbroktable.BROK_APPL_PAN=FIRM_NO then NEW_GROUP_CODE else REMISIER_CD end) ELSE NEW_GROUP_CODE   END   )SHARE_BROK,FIRM_NO ";
                lcQry += ",(CASE WHEN MOF.DP_ID = 'NSDL' THEN DPID ELSE CONCAT('IN', DPID) END) DP_ID,MOF.CLIENT_ID ";
                lcQry += ",PRODUCT_CODE, ACTUAL_SERIES SERIES ";
                lcQry += "FROM V_TEMP_COMPARE_SAUDA SAUDA ";
                lcQry += "LEFT OUTER JOIN (SELECT CLIENT_CODE,DP_ID,CLIENT_ID,DP.UNIQUE_DEL_ID FROM NSDL_DP_ACCOUNT DP ";
                lcQry += "LEFT OUTER JOIN MSETT_OFF_SOURCE_NSDL_DETAILS ORG_DTL ON ORG_DTL.UNIQUE_DEL_ID = DP.UNIQUE_DEL_ID ";
                lcQry += ") MOF ON MOF.UNIQUE_DEL_ID = SAUDA.UNIQUE_DEL_ID ";
                lcQry += "LEFT OUTER JOIN INSTRUMENT ON ltrim(rtrim(SCRIP_CD)) = SETT_TYPE||SETT_NO||ACTUAL_SERIES ";
                lcQry += "WHERE SAUDA.STATUS = 'N'  AND PRODUCT_CODE = 'INDE' ";
                lcQry += "AND CLIENT_CODE LIKE '%' ";
                lcQry += "GROUP BY REMISIER_CD,CLIENT_CODE,TRUNK_NO,SAUDA.SL_FLAG,SETT_NO||SETT_TYPE||ACTUAL_SERIES,CASE WHEN MOF.DP_ID = 'NSDL' THEN DPID ELSE CONCAT('IN', DPID) END,TRADE_DATE,MOF.CLIENT_ID,PRODUCT_CODE,ACTUAL_SERIES)NMSTBROKTABLE ";
                lcQry += ") SERIESTABLE ";
                lcQry += "LEFT JOIN INSTRUMENT ON ltrim(rtrim(SCRIP_CD)) = STTZ_CODE ";
                lcQry += "GROUP BY CLIENT_CODE,TRUNK_NO,STTZ_CODE,SL_FLAG,CASE WHEN SL_FLAG ='S' THEN 2 ELSE CASE WHEN PRODUCT_CODE ='INDE' THEN 3 ELSE 1 END END ";
                lcQry += ",CLIENT_CODE ";
                lcQry += ",GROUP_CODE,TRUNK_NO,CLIENT_ID,DP_ID,ACTUAL_SERIES,PRODUCT_CODE,Multi_UCC_Trunk_No,Multi_UCC_Client_Code,FIRM_NO,SERIESTABLE.PMetric)GROUPSETTNO ";
                lcQry += "GROUP BY CB, STTZ_CODE,FIRM_NO ,SERIESTABLE.PMetric ORDER BY PMetric DESC ";
                lcQry += " " + tcMainstring + " ";
                lcQry += " " + tcSubString + " ";

                DBConnection.Initconnection(CurrUserObj, objldclasslibrary, "");
                {
                    dtConsolidatedScrip = objldclasslibrary.Ld_Datatable(lcQry);
                    p_Error = objldclasslibrary.gcErrormessage;
                    // A failure on this last query still discards all eleven tables already
                    // collected.
                    if (ErrorHelper.HasError(p_Error))
                        throw new Exception(p_Error);
                    // Twelfth and last table.
                    dtConsolidatedScrip.TableName = "ConsolidatedScrip12";
                    if (dtConsolidatedScrip != null && dtConsolidatedScrip.Rows.Count > 0) dsConsolidatedScrip.Tables.Add(dtConsolidatedScrip.Copy());
                    else dsConsolidatedScrip.Tables.Add(dtConsolidatedScrip.Clone());
                }

                #endregion

                // Reached only when all twelve queries succeed, so the DataSet then always has
                // twelve tables, empty ones included.
                return dsConsolidatedScrip;
            }
            finally
            {
                // Runs on return and on every throw above, killing the library connection that all
                // the queries shared.
                DBConnection.Kill(objldclasslibrary);
            }
        }
    }
}
