/*
 * Builds and runs one large Oracle query that totals each client's ledger debits and credits over
 * an interest period, and returns the rows as a DataTable or null on any failure.
 * Interest.Clientinterest first checks the shared connection, the process bitness and that the
 * firm's schema has tables. It then turns the branch and sub-branch settings on the shared
 * Ldcommon object into SQL IN-list fragments. The query text is built by concatenation: dates and
 * the quote-doubled firm number are inlined, and the caller's filter fragments are spliced in
 * after placeholder replacement. Integer flags decide the optional columns, an extra margin UNION
 * ALL, and the final grouping and ordering. Every exit except the first closes the shared
 * connection, and the outcome is always reported through gcErrormessage.
 */
using System;
using System.Data;
using System.Text.RegularExpressions;
using System.Timers;

using Oracle.ManagedDataAccess.Client;
using Microsoft.VisualBasic;


using System.Reflection;

namespace Interestcalculation
{
    public partial class Interest
    {

        /// <summary>
        /// tnAngleselection (1 to 4) picks the client-filter column, the extra output columns and
        /// the sort order, and tnMarkettype (1 to 4) picks the exchange and segment filters. Other
        /// integer flags act only when they equal 1, except tnSetoff, which adds the exchange
        /// fragment when it is 0. tcClientFilter may be null or empty. tcExchangecode is read only
        /// when tnSetoff is 0. Returns the filled table, or null with gcErrormessage holding the
        /// reason.
        /// </summary>
        public DataTable Clientinterest(int tnAngleselection, string tcClientFilter, DateTime tdIntstartdate, DateTime tdIntenddate, int tnIncludemargin, int tnExcludefo, int tnSetoff, string tcExchangecode, Ldcommon.ldclasslibrary loLdcommon, double tnChargeabove, int tnCreditInterest, int tnProductwise, int tnClearbalance, int tnIgnoremutualfund, int tnReceiptonrealized, int tnMarkettype) 
        {
            // Declared before the try so the catch block can pass to WriteToErrorLog whatever text
            // it last held, either the schema-check query or the main query as far as it was
            // built.
            string sqlstring = string.Empty;
            DataTable dt;
            int ii;
            DataTable dttemp;
            try
            {
                // The caller must open gcConn beforehand; this method never opens it. When it is
                // not open, nothing is closed and null comes back with the message set.
                if (loLdcommon.gcConn.State != System.Data.ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Server Connection. Please check!";
                    return null;
                }
                // A 32-bit process on a 64-bit OS is refused, and the connection is closed before
                // returning null. Because the connection check runs first, a closed connection
                // reports that message instead of this one.
                if (Environment.Is64BitOperatingSystem == true && Environment.Is64BitProcess == false)
                {
                    loLdcommon.gcErrormessage = "Please check Connection String Property of AldeRiaCalc, Platform Target must not be X86";

                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                dt = new DataTable();
                //-- checking the number of tables 
                sqlstring = "";
                // Schema check: lists the tables owned by the schema whose name equals the
                // uppercased firm number, which is bound as :firmnumber rather than inlined.
                sqlstring = sqlstring + " SELECT distinct owner,table_name a from all_tables A";
                sqlstring = sqlstring + " WHERE A.Owner = upper(:firmnumber)";
                
               
                // The adapter is stored on the shared Ldcommon object, replacing any adapter it
                // held; the main query replaces it again later.
                loLdcommon.moDataadapter = new OracleDataAdapter(sqlstring, loLdcommon.gcConn); 
                loLdcommon.moDataadapter.SelectCommand.Parameters.Add(new OracleParameter("firmnumber", loLdcommon.gcFirmnumber));
              
                loLdcommon.moDataadapter.Fill(dt);
                // No tables for that owner means there is nothing to query, so the method closes
                // the connection and stops with null.
                if (dt.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "No Information to proceed further";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // Doubles single quotes so the firm number stays inside the quoted literals of the
                // branchmst, CLIENTMST, CLIENTSEGMENT and PRODUCTMST subqueries; a null firm
                // number is treated as no text.
                string lcFirmnumber = (loLdcommon.gcFirmnumber ?? "").Replace("'", "''");
                // Both fragments start empty, so appending them to the SQL adds nothing when no
                // branch or sub-branch restriction applies.
                string tcBranchcode = "";
                string tcSubbranchcode = "";
                //-- Checking Back Office holding.
                if (loLdcommon.gcBranchid.Substring(0, 1) == "H")
                {
                    // A restriction is built only for a branch id starting with H other than
                    // H1B0001. Any other id, that one included, leaves both fragments empty, so
                    // every branch of the firm is read. A null or empty gcBranchid makes Substring
                    // throw, which ends in the catch block.
                    if (loLdcommon.gcBranchid != "H1B0001")
                    {
                        // With gnSubho equal to 1 the branch list comes from gaSubbranchho;
                        // otherwise only the single gcBranchcode is used, as in the else branch
                        // below.
                        if (loLdcommon.gnSubho == 1)
                        {
                            tcBranchcode = "";
                            // Builds ' AND A.branchcode IN (' followed by quoted, quote-doubled
                            // codes and stops at the first blank entry. For {B01, B02, blank}, B01
                            // is added and the next entry is non-blank, so a comma follows. B02 is
                            // then added, the next entry is blank, and ' ) ' closes the list
                            // before the loop breaks.
                            tcBranchcode = " AND A.branchcode  IN ( ";
                            for (ii = 0; ii <= loLdcommon.gaSubbranchho.Length - 1; ii++)
                            {
                                tcBranchcode = tcBranchcode + " '" + (loLdcommon.gaSubbranchho[ii] ?? "").Replace("'", "''") + "'";

                                // Looks one entry ahead to choose between a comma and the closing
                                // parenthesis. A whitespace-only entry counts as blank, and a null
                                // next entry makes Trim throw. The last element has no look-ahead,
                                // so the list stays open for the check below.
                                if ((ii + 1) <= loLdcommon.gaSubbranchho.Length - 1)
                                {
                                    if ((loLdcommon.gaSubbranchho[ii + 1]).Trim() != string.Empty)
                                    {
                                        tcBranchcode += " ,  ";
                                    }
                                    else
                                    {
                                        tcBranchcode += " ) ";
                                        break;
                                    }

                                }
                            }
                            // Closes the list when the loop reached the end of the array without
                            // meeting a blank entry; for example, {B01, B02} gives IN ( 'B01' ,
                            // 'B02' ). When the break already closed the list, this adds nothing.
                            if (!tcBranchcode.EndsWith(" ) "))
                            {
                                tcBranchcode += " ) ";
                            }

                            // The sub-branch list is built only when gnSubho is 1 and at least one
                            // of these flags is 1. It is appended after WHERE 1=1 in the final
                            // select, where SUB is each client's left-joined SUBBRANCHMST row.
                            if (loLdcommon.gnFamilyfilter == 1 || loLdcommon.gnSubFamilyfilter == 1
                                || loLdcommon.gnDealerfilter == 1 || loLdcommon.gnTeamleaderfilter == 1
                                || loLdcommon.gnIntroducerfilter == 1 || loLdcommon.gnRelationshipfilter == 1
                                || loLdcommon.gnCurDealerfilter == 1)
                            {
                                tcSubbranchcode += " AND sub.subbranchcode  IN ( ";
                                for (ii = 0; ii <= loLdcommon.gaSubbranchcode.Length - 1; ii++)
                                {
                                    // Every arm of this chain appends the same quoted,
                                    // quote-doubled code from gaSubbranchcode, so which flag is
                                    // set does not change the text; gnRelationshipfilter reaches
                                    // the final else.
                                    if (loLdcommon.gnFamilyfilter == 1)
                                    {
                                        tcSubbranchcode = tcSubbranchcode + " '" + (loLdcommon.gaSubbranchcode[ii] ?? "").Replace("'", "''") + "'";
                                    }
                                    else if (loLdcommon.gnSubFamilyfilter == 1)
                                    {
                                        tcSubbranchcode = tcSubbranchcode + " '" + (loLdcommon.gaSubbranchcode[ii] ?? "").Replace("'", "''") + "'";
                                    }
                                    else if (loLdcommon.gnDealerfilter == 1)
                                    {
                                        tcSubbranchcode = tcSubbranchcode + " '" + (loLdcommon.gaSubbranchcode[ii] ?? "").Replace("'", "''") + "'";
                                    }
                                    else if (loLdcommon.gnCurDealerfilter == 1)
                                    {
                                        tcSubbranchcode = tcSubbranchcode + " '" + (loLdcommon.gaSubbranchcode[ii] ?? "").Replace("'", "''") + "'";
                                    }
                                    else if (loLdcommon.gnTeamleaderfilter == 1)
                                    {
                                        tcSubbranchcode = tcSubbranchcode + " '" + (loLdcommon.gaSubbranchcode[ii] ?? "").Replace("'", "''") + "'";
                                    }
                                    else if (loLdcommon.gnIntroducerfilter == 1)
                                    {
                                        tcSubbranchcode = tcSubbranchcode + " '" + (loLdcommon.gaSubbranchcode[ii] ?? "").Replace("'", "''") + "'";
                                    }
                                    else
                                    {
                                        tcSubbranchcode = tcSubbranchcode + " '" + (loLdcommon.gaSubbranchcode[ii] ?? "").Replace("'", "''") + "'";
                                    }

                                    // Same look-ahead as the branch list: a blank next entry
                                    // closes the list and stops the loop, while a non-blank one
                                    // adds a comma.
                                    if ((ii + 1) <= loLdcommon.gaSubbranchcode.Length - 1)
                                    {
                                        if ((loLdcommon.gaSubbranchcode[ii + 1]).Trim() != string.Empty)
                                        {
                                            tcSubbranchcode += " ,  ";
                                        }
                                        else
                                        {
                                            tcSubbranchcode += " ) ";
                                            break;
                                        }

                                    }
                                }
                                // Closes the sub-branch list when every entry of gaSubbranchcode
                                // was used.
                                if (!tcSubbranchcode.EndsWith(" ) "))
                                {
                                    tcSubbranchcode += " ) ";
                                }
                            }

                        }
                        else
                        {
                            // Holding branch without gnSubho: a single equality on gcBranchcode
                            // with quotes doubled. It applies to man_segvalues A in the main part
                            // and to VOUDTL A in the margin parts.
                            tcBranchcode = " AND A.branchcode = '" + (loLdcommon.gcBranchcode ?? "").Replace("'", "''") + "' ";
                        }
                    }
                }

                // dttemp receives the final result, while dt remains the schema-check table and is
                // read only for its first row's chkaccyear.
                dttemp = new DataTable();
                sqlstring = string.Empty;
                sqlstring += "\n";
                sqlstring += "\n select ";
                // With tnProductwise equal to 1, PROD leads the select list and every GROUP BY, so
                // the totals are split per product as well.
                if (tnProductwise == 1)
                {
                    sqlstring += "\n PROD,";
                }
                sqlstring += "\n  SUM( ";
                sqlstring += "\n   CASE ";
                // DEBIT sums DR amounts dated on or after the start date. Dates are inlined with
                // ToString("dd-MMM-yyyy") and parsed by to_date with DD-MON-YYYY, so the current
                // culture's month abbreviation must be one the Oracle session accepts.
                sqlstring = sqlstring + "\n             WHEN B.CRDR = 'DR' AND B.trdate >=  to_date( '" + tdIntstartdate.ToString("dd-MMM-yyyy") + "' ,'DD-MON-YYYY') ";
                sqlstring += "\n                         THEN B.AMT";
                // With tnReceiptonrealized equal to 1, DEBIT also takes DR rows dated before the
                // start when NVL(tagadjvdt, NVL(setflag,0)) is not 0 and the truncated tagadjvdt,
                // or a fixed fallback date when it is null, falls on or after the start.
                sqlstring+=  tnReceiptonrealized==1?" WHEN B.CRDR = 'DR' AND B.trdate < to_date('"+tdIntstartdate.ToString("dd-MMM-yyyy")+"','DD-MON-YYYY') AND NVL(B.tagadjvdt,NVL(B.setflag,0))<>0 AND TRUNC(NVL(B.tagadjvdt,'31-DEC-2035'))  >= to_date('"+tdIntstartdate.ToString("dd-MMM-yyyy")+"','DD-MON-YYYY') THEN B.AMT ":"";
                sqlstring += "\n  ELSE 0 END";
                sqlstring += "  ) ";
                sqlstring += "\n  AS DEBIT,";

                sqlstring += "\n  SUM( ";
                sqlstring += "\n  CASE ";
                // CREDIT sums CR amounts dated on or after the start date; the conditions appended
                // below narrow which CR rows count.
                sqlstring = sqlstring + "\n             WHEN b.CRDR = 'CR' AND b.trdate >=  to_date('" + tdIntstartdate.ToString("dd-MMM-yyyy") + "','DD-MON-YYYY') ";
                if (Convert.ToDouble(dt.Rows[0]["chkaccyear"]) == 1)
                {
                    sqlstring += "\n  AND B.TRDATE <= NVL(B.DUEDATE,'31-DEC-2035') ";
                    sqlstring += "\n  AND B.DUEDATE IS NOT NULL ";
                }
                // With tnReceiptonrealized equal to 1, a CR row counts only when its NARATION is
                // not 'ADJUSTED AGAINST' or its SETFLAG is 0. A null NARATION makes the first test
                // unknown in SQL, which leaves SETFLAG = 0 to decide.
                if (tnReceiptonrealized == 1)
                {
                    sqlstring += "\n  AND (B.NARATION<>'ADJUSTED AGAINST'";
                    sqlstring += " OR B.SETFLAG=0) ";
                }
                sqlstring += "\n                         THEN b.AMT ";
                sqlstring += "\n  ELSE 0    END";
                sqlstring += "      ) ";
                sqlstring += "\n  AS CREDIT,";
                sqlstring += "\n  SUM( ";
                sqlstring += "\n  CASE ";
                // PRESTDUR keeps DR rows from the start date whose TRDATE is not after DUEDATE. A
                // null DUEDATE makes the comparison unknown, so such rows fall to ELSE 0. The
                // realized-receipt arm is the same as in DEBIT.
                sqlstring = sqlstring + "\n  WHEN B.CRDR = 'DR'  AND B.trdate >= to_Date('" + tdIntstartdate.ToString("dd-MMM-yyyy") + "' ,'DD-MON-YYYY') AND B.TRDATE <= B.DUEDATE  THEN B.AMT  " + (tnReceiptonrealized == 1 ? " WHEN B.CRDR = 'DR' AND B.trdate < to_date('" + tdIntstartdate.ToString("dd-MMM-yyyy") + "','DD-MON-YYYY') AND NVL(B.tagadjvdt,NVL(B.setflag,0))<>0 AND TRUNC(NVL(B.tagadjvdt,'31-DEC-2035'))  >= to_date('" + tdIntstartdate.ToString("dd-MMM-yyyy") + "','DD-MON-YYYY') THEN B.AMT " : "") + "\n  ELSE 0 END  ";
                sqlstring += "\n  ) ";
                sqlstring += "\n  AS PRESTDUR,";
                sqlstring += "\n  SUM( ";
                sqlstring += "\n  CASE ";
                // AGEDUR sums DR rows dated after their due date, with no start-date bound. NVL
                // substitutes a fixed fallback date for a null DUEDATE, so a row without a due
                // date counts only if its TRDATE is later than that date.
                sqlstring += "\n  WHEN B.CRDR = 'DR' AND B.TRDATE > NVL(b.duedate,'31-DEC-2035') THEN b.amt ";
                sqlstring += "\n  ELSE 0 END  ";
                sqlstring += "\n  ) AS AGEDUR,";
                sqlstring += "\n  SUM( ";
                sqlstring += "\n  CASE ";
                // OPENINGDEBIT repeats the PRESTDUR expression word for word; its closing
                // parenthesis and alias come from the branches below.
                sqlstring = sqlstring + "\n  WHEN B.CRDR = 'DR'  AND B.trdate >= to_Date('" + tdIntstartdate.ToString("dd-MMM-yyyy") + "' ,'DD-MON-YYYY') AND B.TRDATE <= B.DUEDATE  THEN B.AMT  " + (tnReceiptonrealized == 1 ? " WHEN B.CRDR = 'DR' AND B.trdate < to_date('" + tdIntstartdate.ToString("dd-MMM-yyyy") + "','DD-MON-YYYY') AND NVL(B.tagadjvdt,NVL(B.setflag,0))<>0 AND TRUNC(NVL(B.tagadjvdt,'31-DEC-2035'))  >= to_date('" + tdIntstartdate.ToString("dd-MMM-yyyy") + "','DD-MON-YYYY') THEN B.AMT " : "") + "\n  ELSE 0 END  ";
                // With tnClearbalance equal to 1, OPENINGCREDIT counts every CR amount; otherwise
                // only CR rows whose SETFLAG is 0 or null count. For example, CR rows of 100 with
                // SETFLAG 1 and 40 with SETFLAG null give 140 in the first case and 40 in the
                // second.
                if (tnClearbalance == 1)
                {
                    sqlstring += "\n  ) AS OPENINGDEBIT,";
                    sqlstring += "\n  SUM( CASE WHEN B.CRDR = 'CR' THEN B.AMT ELSE 0 END ";
                }
                else
                {
                    sqlstring += "\n  ) AS OPENINGDEBIT,";
                    sqlstring += "\n  SUM( CASE WHEN B.CRDR = 'CR' AND NVL(B.SETFLAG,0) = 0 THEN B.AMT ELSE 0 END ";
                }
                sqlstring += "\n  ) AS OPENINGCREDIT,";
                // CLEARBALANCE totals every DR amount only when tnClearbalance is 1. Otherwise it
                // is the constant 0, which feeds the CLEARBALANCE test applied further on.
                if (tnClearbalance == 1)
                {
                    sqlstring += "\n  SUM( CASE WHEN B.CRDR = 'DR' THEN B.AMT ELSE 0 END ) AS CLEARBALANCE";
                }
                else
                {
                    sqlstring += "\n  0 AS CLEARBALANCE";
                }
                // The main part reads voudtl rows joined on acode to man_segvalues A, which
                // supplies the segment, exchange and sub-ledger columns. The where 1=1 lets every
                // following condition start with AND.
                sqlstring += "\n from voudtl b";
                sqlstring += "\n  join man_segvalues A on B.acode=A.acode where 1=1";
                // With chkaccyear equal to 1, the due-date conditions also become row filters, so
                // rows without a due date drop out of every column and not only CREDIT.
                if (Convert.ToDouble(dt.Rows[0]["chkaccyear"]) == 1)
                {
                    sqlstring += "\n  AND B.DUEDATE IS NOT NULL ";
                    sqlstring += "\n  AND B.TRDATE <= NVL(B.DUEDATE,'31-DEC-2035') ";
                    sqlstring += "\n  ";
                }
                // Angle 3 keeps only accounts whose MAINSEGMENT1 differs from MAINSEGMENT.
                if (tnAngleselection == 3)
                {
                    sqlstring = sqlstring + "\n  AND A.MAINSEGMENT1 <> A.MAINSEGMENT ";
                }
                // Drops rows whose SUBLED2 or SUBLED3 is 'MF'; NVL turns null into 'X', so rows
                // with null values stay. Applied when tnIgnoremutualfund is 1 or tnMarkettype is
                // anything other than 1.
                if (tnIgnoremutualfund == 1 || tnMarkettype != 1)
                {
                    sqlstring = sqlstring + "\n and (NVL(A.SUBLED2,'X') <>'MF'  ";
                    sqlstring = sqlstring + "\n and NVL(A.SUBLED3,'X') <>'MF' )  ";
                    sqlstring = sqlstring + "\n ";
                }
                // The end date bounds TRDATE. Rows are also limited to branches whose branchmst
                // folder_name equals the firm number, and to the year in gnFinancialyear, inlined
                // as its string form.
                sqlstring = sqlstring + "\n AND B.TRDATE <= to_Date('" + tdIntenddate.ToString("dd-MMM-yyyy") + "' ,'DD-MON-YYYY') ";
                sqlstring = sqlstring + " and B.branchcode in ( select branchcode from branchmst where folder_name = '" + lcFirmnumber + "') ";
                sqlstring = sqlstring + "\n   AND B.ZYEAR = " + loLdcommon.gnFinancialyear + "";
                // The NARATION or SETFLAG test becomes a row filter for this whole part, not only
                // for the CREDIT sum.
                if (tnReceiptonrealized == 1)
                {
                    sqlstring += "\n  AND (B.NARATION<>'ADJUSTED AGAINST' OR B.SETFLAG=0)";
                }
                // This repeats the MF exclusion already added above when tnIgnoremutualfund is 1;
                // AND-ing the same test twice leaves the selected rows unchanged.
                if (tnIgnoremutualfund == 1)
                {
                    sqlstring = sqlstring + "\n and (NVL(A.SUBLED2,'X') <>'MF'  ";
                    sqlstring = sqlstring + "\n and NVL(A.SUBLED3,'X') <>'MF' )  ";
                }
                // Market type 2 keeps EXC '1'. Type 3 keeps EXC and SEGM in '2' to '4' with
                // SEGMENTASSET 'NS'. Type 4 keeps EXC in '2' to '4' and SEGM in '5' to '7' with
                // 'CS'. Any other value, 1 included, adds nothing here.
                switch (tnMarkettype)
                {
                    case 2:
                        sqlstring = sqlstring + "\n  and A.EXC = '1' ";
                        break;
                    case 3:
                        sqlstring = sqlstring + "\n  and A.EXC IN ('2','3','4') AND A.SEGM IN ('2','3','4') AND A.SEGMENTASSET='NS' ";
                        break;
                    case 4:
                        sqlstring = sqlstring + "\n  and A.EXC IN ('2','3','4') AND A.SEGM IN ('5','6','7') AND A.SEGMENTASSET='CS' ";
                        break;
                }

                // The caller's filter is glued directly after AND, so it must begin with a space
                // or a parenthesis. Its <%mainsegment%> token becomes MAINSEGMENT for angles 1 and
                // 2, MAINSEGMENT1 for 3 and EXC for 4. Any other angle skips the filter in this
                // part.
                if(tnAngleselection ==1 || tnAngleselection==2)
                {
                    if(!string.IsNullOrEmpty(tcClientFilter))
                    {
                        sqlstring = sqlstring + "\n AND" + tcClientFilter.Replace("<%mainsegment%>", "A.MAINSEGMENT") + "";
                    }
                }
                else if(tnAngleselection ==3)
                {
                    if(!string.IsNullOrEmpty(tcClientFilter))
                    {
                    sqlstring = sqlstring + "\n AND" + tcClientFilter.Replace("<%mainsegment%>", "A.MAINSEGMENT1") + "";
                    }
                }
                else if (tnAngleselection == 4)
                {
                    if (!string.IsNullOrEmpty(tcClientFilter))
                    {
                        sqlstring = sqlstring + "\n AND" + tcClientFilter.Replace("<%mainsegment%>", "A.EXC") + "";
                    }
                }

                // With tnExcludefo equal to 1, rows whose SUBSEGMENT is 'F2' are dropped; NVL maps
                // a null SUBSEGMENT to a blank, so those rows stay.
                if (tnExcludefo == 1)
                {
                    sqlstring = sqlstring + "\n AND NVL(A.SUBSEGMENT,' ')<>'F2' ";
                }
                // With tnSetoff equal to 0, the exchange fragment is required, because a null
                // tcExchangecode throws on Replace. This part replaces the <%mainsegment%> token,
                // while the margin parts replace <%exchange%>.
                if (tnSetoff == 0)
                {
                    sqlstring = sqlstring + "\n AND " + tcExchangecode.Replace("<%mainsegment%>", "A.EXC") + "";
                }

                // Appends the branch restriction built earlier; it is empty when no restriction
                // applies.
                sqlstring += tcBranchcode;
                // Rows with CRDR 'BF' are left out, and NVL keeps rows whose CRDR is null.
                sqlstring += "\n  AND nvl(crdr,'X') <>'BF'";
                // The GROUP BY rebuilds the per-row DEBIT and CREDIT CASE expressions with the
                // same flag checks as the select list. Each group therefore holds rows that share
                // one per-row debit value and one per-row credit value.
                sqlstring += "\n   GROUP BY ";
                if (tnProductwise == 1)
                {
                    sqlstring += "\n PROD,";
                }
              
                sqlstring += "\n   CASE ";
                sqlstring = sqlstring + "\n             WHEN B.CRDR = 'DR' AND B.trdate >=  to_date( '" + tdIntstartdate.ToString("dd-MMM-yyyy") + "' ,'DD-MON-YYYY') ";
                sqlstring += "\n                         THEN B.AMT";
                sqlstring+= tnReceiptonrealized==1?" WHEN B.CRDR = 'DR' AND B.trdate < to_date('"+tdIntstartdate.ToString("dd-MMM-yyyy")+"','DD-MON-YYYY') AND NVL(B.tagadjvdt,NVL(B.setflag,0))<>0 AND TRUNC(NVL(B.tagadjvdt,'31-DEC-2035'))  >= to_date('"+tdIntstartdate.ToString("dd-MMM-yyyy")+"','DD-MON-YYYY') THEN B.AMT ":"";
                sqlstring += "\n  ELSE 0";
                sqlstring += "  END,";
                sqlstring += "\n  CASE ";
                sqlstring = sqlstring + "\n             WHEN b.CRDR = 'CR' AND b.trdate >=  to_date('" + tdIntstartdate.ToString("dd-MMM-yyyy") + "','DD-MON-YYYY') ";
                if (Convert.ToDouble(dt.Rows[0]["chkaccyear"]) == 1)
                {
                    sqlstring += "\n  AND B.TRDATE <= NVL(B.DUEDATE,'31-DEC-2035') ";
                    sqlstring += "\n  AND B.DUEDATE IS NOT NULL ";
                }
                if (tnReceiptonrealized == 1)
                {
                    sqlstring += "\n  AND (B.NARATION<>'ADJUSTED AGAINST'";
                    sqlstring += " OR B.SETFLAG=0) ";
                }
                sqlstring += "\n                         THEN b.AMT ";
                sqlstring += "\n  ELSE 0    END";
                sqlstring += "\n ";

                // With tnIncludemargin equal to 1, two UNION ALL parts over VOUDTL joined to
                // VOUHDR are added, one for VTYP starting with '9' and one for '8'. Each yields
                // the same column list in the same order as the main part.
                if (tnIncludemargin == 1)
                {
                    sqlstring = sqlstring + "\n  UNION ALL";
                    sqlstring = sqlstring + "\n  SELECT";
                    sqlstring = sqlstring + "\n ";
                    if (tnProductwise == 1)
                    {
                        sqlstring += "\n A.PROD,";
                    }
                    sqlstring = sqlstring + "\n  SUM( CASE ";
                    // Here the realized-receipt DEBIT arm takes earlier DR rows whenever
                    // NVL(tagadjvdt, NVL(setflag,0)) is not 0, without the
                    // tagadjvdt-on-or-after-start test used in the main part.
                    sqlstring = sqlstring + "\n  WHEN A.CRDR = 'DR' AND A.trdate >=  to_date('" + tdIntstartdate.ToString("dd-MMM-yyyy") + "' ,'DD-MON-YYYY') THEN A.AMT " + (tnReceiptonrealized == 1 ? " WHEN A.CRDR = 'DR' AND A.trdate < to_date('" + tdIntstartdate.ToString("dd-MMM-yyyy") + "','DD-MON-YYYY') AND NVL(A.tagadjvdt,NVL(A.setflag,0))<>0 THEN A.AMT " : "") + "\n  ELSE 0 END ) ";
                    sqlstring = sqlstring + "\n  AS DEBIT, SUM( CASE WHEN A.CRDR = 'CR' AND A.trdate >=  to_date('" + tdIntstartdate.ToString("dd-MMM-yyyy") + "' ,'DD-MON-YYYY') ";
                    // For the '9' rows, the realized-receipt CREDIT test uses RECTYPE and
                    // POSTEDFLAG 'P' in place of NARATION and SETFLAG.
                    if (tnReceiptonrealized == 1)
                    {
                        sqlstring += "\n  AND (A.RECTYPE<>'ADJUSTED AGAINST'";
                        sqlstring += " OR A.POSTEDFLAG='P') ";
                    }
                    sqlstring += "\n  THEN A.AMT ELSE 0 END";
                    sqlstring += "\n  ) AS CREDIT,";
                    sqlstring += "\n  SUM( ";
                    sqlstring += "\n  CASE ";
                    sqlstring = sqlstring + "\n  WHEN A.CRDR = 'DR' AND A.trdate >= to_Date('" + tdIntstartdate.ToString("dd-MMM-yyyy") + "' ,'DD-MON-YYYY') AND A.TRDATE <= A.DUEDATE THEN A.AMT " + (tnReceiptonrealized == 1 ? " WHEN A.CRDR = 'DR' AND A.trdate < to_date('" + tdIntstartdate.ToString("dd-MMM-yyyy") + "','DD-MON-YYYY') AND NVL(A.tagadjvdt,NVL(A.setflag,0))<>0 THEN A.AMT " : "") + "\n  ELSE 0 END ";
                    sqlstring += "\n  ) AS PRESTDUR,";
                    sqlstring += "\n  SUM( CASE WHEN A.CRDR = 'DR' AND A.TRDATE > NVL(A.duedate,'31-DEC-2035') THEN A.amt ELSE 0 END ) AS AGEDUR,";
                    sqlstring += "\n  SUM( ";
                    sqlstring += "\n  CASE ";
                    sqlstring = sqlstring + "\n  WHEN A.CRDR = 'DR' AND A.trdate >= to_Date('" + tdIntstartdate.ToString("dd-MMM-yyyy") + "' ,'DD-MON-YYYY') AND A.TRDATE <= A.DUEDATE THEN A.AMT " + (tnReceiptonrealized == 1 ? " WHEN A.CRDR = 'DR' AND A.trdate < to_date('" + tdIntstartdate.ToString("dd-MMM-yyyy") + "','DD-MON-YYYY') AND NVL(A.tagadjvdt,NVL(A.setflag,0))<>0 THEN A.AMT " : "") + "\n  ELSE 0 END ";
                    if (tnClearbalance == 1)
                    {
                        sqlstring += "\n  ) AS OPENINGDEBIT,";
                        sqlstring += "\n  SUM( CASE WHEN A.CRDR = 'CR' THEN A.AMT ELSE 0 END ";
                    }
                    else
                    {
                        sqlstring += "\n  ) AS OPENINGDEBIT,";
                        sqlstring += "\n  SUM( CASE WHEN A.CRDR = 'CR' AND NVL(A.SETFLAG,0) = 0 THEN A.AMT ELSE 0 END ";
                    }
                    sqlstring += "\n  ) AS OPENINGCREDIT,";
                    if (tnClearbalance == 1)
                    {
                        sqlstring += "\n  SUM( CASE WHEN A.CRDR = 'DR' THEN A.AMT ELSE 0 END ) AS CLEARBALANCE";
                    }
                    else
                    {
                        sqlstring += "\n  0 AS CLEARBALANCE";
                    }
                    sqlstring = sqlstring + "\n  FROM VOUDTL A ";
                    sqlstring = sqlstring + "\n  LEFT OUTER JOIN VOUHDR VOU ON A.VTYP=VOU.VTYP AND A.VONO=VOU.VONO  ";
                    // VOU is a left outer join, so a detail row without a matching header is still
                    // read.
                    sqlstring = sqlstring + "\n  WHERE A.VTYP LIKE '9%'  ";
                    if (tnIgnoremutualfund == 1 || tnMarkettype != 1)
                    {
                        sqlstring = sqlstring + "\n and (NVL(SUBLED2,'X') <>'MF'  ";
                        sqlstring = sqlstring + "\n and NVL(SUBLED3,'X') <>'MF' )  ";
                        sqlstring = sqlstring + "\n ";
                    }
                    // Margin rows are bounded by ASONDATE rather than TRDATE, while the start-date
                    // tests inside the sums still use trdate.
                    sqlstring = sqlstring + "\n AND A.ASONDATE <= to_Date('" + tdIntenddate.ToString("dd-MMM-yyyy") + "' ,'DD-MON-YYYY') ";
                    sqlstring = sqlstring + " and A.branchcode in ( select branchcode from branchmst where folder_name = '" + lcFirmnumber + "') ";
                    sqlstring = sqlstring + "\n AND A.ZYEAR = " + loLdcommon.gnFinancialyear + "";
                    if (tnIgnoremutualfund == 1)
                    {
                        sqlstring = sqlstring + "\n and (NVL(A.SUBLED2,'X') <>'MF'  ";
                        sqlstring = sqlstring + "\n and NVL(A.SUBLED3,'X') <>'MF' )  ";
                    }
                    switch (tnMarkettype)
                    {
                        case 2:
                            sqlstring = sqlstring + "\n  and A.EXC = '1' ";
                            break;
                        case 3:
                            sqlstring = sqlstring + "\n  and A.EXC IN ('2','3','4') AND A.SEGM IN ('2','3','4') AND A.SEGMENTASSET='NS' ";
                            break;
                        case 4:
                            sqlstring = sqlstring + "\n  and A.EXC IN ('2','3','4') AND A.SEGM IN ('5','6','7') AND A.SEGMENTASSET='CS' ";
                            break;
                    }
                    // In the margin parts the client filter always maps <%mainsegment%> to
                    // A.MAINSEGMENT, whatever tnAngleselection is.
                    if (!string.IsNullOrEmpty(tcClientFilter))
                    {
                        sqlstring = sqlstring + "\n AND" + tcClientFilter.Replace("<%mainsegment%>", "A.MAINSEGMENT") + "";
                    }
                    if (tnExcludefo == 1)
                    {
                        sqlstring = sqlstring + "\n AND NVL(A.SUBSEGMENT,' ')<>'F2' ";
                    }
                    // The RECTYPE or POSTEDFLAG test is repeated as a row filter, so rows failing
                    // it drop out of every column of this part.
                    if (tnReceiptonrealized == 1)
                    {
                        sqlstring += "\n  AND (A.RECTYPE<>'ADJUSTED AGAINST' OR A.POSTEDFLAG='P')";
                    }
                    if (tnSetoff == 0)
                    {
                        sqlstring = sqlstring + "\n AND " + tcExchangecode.Replace("<%exchange%>", "A.EXC") + "";
                    }
                    sqlstring += tcBranchcode;
                    sqlstring += "\n  AND nvl(A.crdr,'X') <>'BF'";
                    sqlstring += "\n   GROUP BY ";
                    if (tnProductwise == 1)
                    {
                        sqlstring += "\n A.PROD,";
                    }
                    sqlstring += "\n   CASE ";
                    sqlstring = sqlstring + "\n  WHEN A.CRDR = 'DR' AND A.trdate >=  to_date( '" + tdIntstartdate.ToString("dd-MMM-yyyy") + "' ,'DD-MON-YYYY') THEN A.AMT " + (tnReceiptonrealized == 1 ? " WHEN A.CRDR = 'DR' AND A.trdate < to_date('" + tdIntstartdate.ToString("dd-MMM-yyyy") + "','DD-MON-YYYY') AND NVL(A.tagadjvdt,NVL(A.setflag,0))<>0 THEN A.AMT " : "") + "\n  ELSE 0 END, ";
                    sqlstring = sqlstring + "\n  CASE WHEN A.CRDR = 'CR' AND A.trdate >=  to_date('" + tdIntstartdate.ToString("dd-MMM-yyyy") + "' ,'DD-MON-YYYY') ";
                    if (tnReceiptonrealized == 1)
                    {
                        sqlstring += "\n  AND (A.RECTYPE<>'ADJUSTED AGAINST'";
                        sqlstring += " OR A.POSTEDFLAG='P') ";
                    }
                    sqlstring += "\n  THEN A.AMT ELSE 0 END";
                    sqlstring += "\n ";
                    // SQL comment text; it is sent to Oracle as part of the statement.
                    sqlstring += "\n  /*M, p opening begin here */";

                    sqlstring = sqlstring + "\n  UNION ALL";
                    sqlstring = sqlstring + "\n  SELECT";
                    sqlstring = sqlstring + "\n ";
                    if (tnProductwise == 1)
                    {
                        sqlstring += "\n A.PROD,";
                    }
                    sqlstring = sqlstring + "\n  SUM( CASE ";
                    sqlstring = sqlstring + "\n  WHEN A.CRDR = 'DR' AND A.trdate >=  to_date('" + tdIntstartdate.ToString("dd-MMM-yyyy") + "' ,'DD-MON-YYYY') THEN A.AMT " + (tnReceiptonrealized == 1 ? " WHEN A.CRDR = 'DR' AND A.trdate < to_date('" + tdIntstartdate.ToString("dd-MMM-yyyy") + "','DD-MON-YYYY') AND NVL(A.tagadjvdt,NVL(A.setflag,0))<>0 THEN A.AMT " : "") + "\n  ELSE 0 END ) ";
                    sqlstring = sqlstring + "\n  AS DEBIT, SUM( CASE WHEN A.CRDR = 'CR' AND A.trdate >=  to_date('" + tdIntstartdate.ToString("dd-MMM-yyyy") + "' ,'DD-MON-YYYY') ";
                    if (tnReceiptonrealized == 1)
                    {
                        sqlstring += "\n  AND (A.NARATION<>'ADJUSTED AGAINST'";
                        sqlstring += " OR A.SETFLAG=0) ";
                    }
                    sqlstring += "\n  THEN A.AMT ELSE 0 END";
                    sqlstring += "\n  ) AS CREDIT,";
                    sqlstring += "\n  SUM( ";
                    sqlstring += "\n  CASE ";
                    sqlstring = sqlstring + "\n  WHEN A.CRDR = 'DR' AND A.trdate >= to_Date('" + tdIntstartdate.ToString("dd-MMM-yyyy") + "' ,'DD-MON-YYYY') AND A.TRDATE <= A.DUEDATE THEN A.AMT " + (tnReceiptonrealized == 1 ? " WHEN A.CRDR = 'DR' AND A.trdate < to_date('" + tdIntstartdate.ToString("dd-MMM-yyyy") + "','DD-MON-YYYY') AND NVL(A.tagadjvdt,NVL(A.setflag,0))<>0 THEN A.AMT " : "") + "\n  ELSE 0 END ";
                    sqlstring += "\n  ) AS PRESTDUR,";
                    sqlstring += "\n  SUM( CASE WHEN A.CRDR = 'DR' AND A.TRDATE > NVL(A.duedate,'31-DEC-2035') THEN A.amt ELSE 0 END ) AS AGEDUR,";
                    sqlstring += "\n  SUM( ";
                    sqlstring += "\n  CASE ";
                    sqlstring = sqlstring + "\n  WHEN A.CRDR = 'DR' AND A.trdate >= to_Date('" + tdIntstartdate.ToString("dd-MMM-yyyy") + "' ,'DD-MON-YYYY') AND A.TRDATE <= A.DUEDATE THEN A.AMT " + (tnReceiptonrealized == 1 ? " WHEN A.CRDR = 'DR' AND A.trdate < to_date('" + tdIntstartdate.ToString("dd-MMM-yyyy") + "','DD-MON-YYYY') AND NVL(A.tagadjvdt,NVL(A.setflag,0))<>0 THEN A.AMT " : "") + "\n  ELSE 0 END ";
                    if (tnClearbalance == 1)
                    {
                        sqlstring += "\n  ) AS OPENINGDEBIT,";
                        // With tnClearbalance equal to 1, this part counts only CR and DR rows
                        // whose SETFLAG equals 1 in OPENINGCREDIT and CLEARBALANCE; a null SETFLAG
                        // fails the test and adds 0.
                        sqlstring += "\n  SUM( CASE WHEN A.CRDR = 'CR' AND A.SETFLAG = 1 THEN A.AMT ELSE 0 END ";
                    }
                    else
                    {
                        sqlstring += "\n  ) AS OPENINGDEBIT,";
                        sqlstring += "\n  SUM( CASE WHEN A.CRDR = 'CR' AND NVL(A.SETFLAG,0) = 0 THEN A.AMT ELSE 0 END ";
                    }
                    sqlstring += "\n  ) AS OPENINGCREDIT,";
                    if (tnClearbalance == 1)
                    {
                        sqlstring += "\n  SUM( CASE WHEN A.CRDR = 'DR' AND A.SETFLAG = 1 THEN A.AMT ELSE 0 END ) AS CLEARBALANCE";
                    }
                    else
                    {
                        sqlstring += "\n  0 AS CLEARBALANCE";
                    }
                    sqlstring = sqlstring + "\n  FROM VOUDTL A ";
                    sqlstring = sqlstring + "\n  LEFT OUTER JOIN VOUHDR VOU ON A.VTYP=VOU.VTYP AND A.VONO=VOU.VONO  ";
                    // Same shape as the '9' part, but for VTYP starting with '8'. Its
                    // realized-receipt tests use NARATION and SETFLAG, as in the main part.
                    sqlstring = sqlstring + "\n  WHERE A.VTYP LIKE '8%'  ";
                    if (tnIgnoremutualfund == 1 || tnMarkettype != 1)
                    {
                        sqlstring = sqlstring + "\n and (NVL(SUBLED2,'X') <>'MF'  ";
                        sqlstring = sqlstring + "\n and NVL(SUBLED3,'X') <>'MF' )  ";
                        sqlstring = sqlstring + "\n ";
                    }
                    sqlstring = sqlstring + "\n AND A.ASONDATE <= to_Date('" + tdIntenddate.ToString("dd-MMM-yyyy") + "' ,'DD-MON-YYYY') ";
                    sqlstring = sqlstring + " and A.branchcode in ( select branchcode from branchmst where folder_name = '" + lcFirmnumber + "') ";
                    sqlstring = sqlstring + "\n AND A.ZYEAR = " + loLdcommon.gnFinancialyear + "";
                    if (tnIgnoremutualfund == 1)
                    {
                        sqlstring = sqlstring + "\n and (NVL(A.SUBLED2,'X') <>'MF'  ";
                        sqlstring = sqlstring + "\n and NVL(A.SUBLED3,'X') <>'MF' )  ";
                    }
                    switch (tnMarkettype)
                    {
                        case 2:
                            sqlstring = sqlstring + "\n  and A.EXC = '1' ";
                            break;
                        case 3:
                            sqlstring = sqlstring + "\n  and A.EXC IN ('2','3','4') AND A.SEGM IN ('2','3','4') AND A.SEGMENTASSET='NS' ";
                            break;
                        case 4:
                            sqlstring = sqlstring + "\n  and A.EXC IN ('2','3','4') AND A.SEGM IN ('5','6','7') AND A.SEGMENTASSET='CS' ";
                            break;
                    }
                    if (!string.IsNullOrEmpty(tcClientFilter))
                    {
                        sqlstring = sqlstring + "\n AND" + tcClientFilter.Replace("<%mainsegment%>", "A.MAINSEGMENT") + "";
                    }
                    if (tnExcludefo == 1)
                    {
                        sqlstring = sqlstring + "\n AND NVL(A.SUBSEGMENT,' ')<>'F2' ";
                    }
                    if (tnSetoff == 0)
                    {
                        sqlstring = sqlstring + "\n AND " + tcExchangecode.Replace("<%exchange%>", "A.EXC") + "";
                    }
                    if (tnReceiptonrealized == 1)
                    {
                        sqlstring += "\n  AND (A.NARATION<>'ADJUSTED AGAINST' OR A.SETFLAG=0)";
                    }
                    sqlstring += tcBranchcode;
                    // The 'BF' exclusion and the start of the GROUP BY are appended together.
                    sqlstring += "\n  AND nvl(A.crdr,'X') <>'BF' GROUP BY ";
                    if (tnProductwise == 1)
                    {
                        sqlstring += "\n A.PROD,";
                    }
                    sqlstring += "\n   CASE ";
                    sqlstring = sqlstring + "\n  WHEN A.CRDR = 'DR' AND A.trdate >=  to_date( '" + tdIntstartdate.ToString("dd-MMM-yyyy") + "' ,'DD-MON-YYYY') THEN A.AMT " + (tnReceiptonrealized == 1 ? " WHEN A.CRDR = 'DR' AND A.trdate < to_date('" + tdIntstartdate.ToString("dd-MMM-yyyy") + "','DD-MON-YYYY') AND NVL(A.tagadjvdt,NVL(A.setflag,0))<>0 THEN A.AMT " : "") + "\n  ELSE 0 END, ";
                    sqlstring = sqlstring + "\n  CASE WHEN A.CRDR = 'CR' AND A.trdate >=  to_date('" + tdIntstartdate.ToString("dd-MMM-yyyy") + "' ,'DD-MON-YYYY') ";
                    if (tnReceiptonrealized == 1)
                    {
                        sqlstring += "\n  AND (A.NARATION<>'ADJUSTED AGAINST'";
                        sqlstring += " OR A.SETFLAG=0) ";
                    }
                    sqlstring += "\n  THEN A.AMT ELSE 0 END";
                    sqlstring += "\n ";
                }

                sqlstring += "\n  /*M, p opening ends here */ ";
                // Names the combined rows TMPP, then adds a GROUP BY ending in 1,2, with PROD
                // placed first when product-wise.
                sqlstring += "\n  ) TMPP";
                sqlstring += "\n  WHERE 1=1";
                sqlstring += "\n GROUP BY";
                if (tnProductwise == 1)
                {
                    sqlstring += "\n PROD,";
                }
                sqlstring += "\n 1,2";
                sqlstring += "\n  ) TMPPP";
                // DT is a one-row select from DUAL that carries the end date as ENDDATE.
                sqlstring = sqlstring + "\n  , ( SELECT to_date('" + tdIntenddate.ToString("dd-MMM-yyyy") + "','DD-MON-YYYY') AS ENDDATE FROM DUAL ) DT";
                // Product-wise output adds PROD and PRODUCT columns; both variants then share
                // PRESTDUR, AGEDUR, the inlined start and end dates and an ID.
                if (tnProductwise == 1)
                {
                    sqlstring += "\n  SELECT";
                    sqlstring += "\n  TMPPP.CLIENTCODE,";
                    sqlstring += "\n  TMPPP.PROD,";
                    sqlstring += "\n  TMPPP.DEBIT,";
                    sqlstring += "\n  TMPPP.CLIENTCODE,";
                    sqlstring += "\n  TMPPP.PROD AS PRODUCT,";
                    sqlstring += "\n  TMPPP.CREDIT";
                }
                else
                {
                    sqlstring += "\n  SELECT";
                    sqlstring += "\n  TMPPP.CLIENTCODE,";
                    sqlstring += "\n  TMPPP.DEBIT,";
                    sqlstring += "\n  TMPPP.CLIENTCODE,";
                    sqlstring += "\n  TMPPP.CREDIT";
                }
                sqlstring += "\n  , TMPPP.PRESTDUR, TMPPP.AGEDUR";
                sqlstring = sqlstring + "\n  , to_date('" + tdIntstartdate.ToString("dd-MMM-yyyy") + "' ,'DD-MON-YYYY') AS STARTDATE ";
                sqlstring = sqlstring + "\n  , to_date('" + tdIntenddate.ToString("dd-MMM-yyyy") + "' ,'DD-MON-YYYY') AS ENDDATE ";
                // ROWNUM is assigned as rows are produced at this level, before any ORDER BY
                // further out.
                sqlstring += "\n  , ROWNUM AS ID";
                sqlstring += "\n  FROM ( SELECT ";
                if (tnProductwise == 1)
                {
                    sqlstring += "\n PROD,";
                }
                sqlstring += "\n  CLIENTCODE,";
                sqlstring += "\n  SUM(DEBIT) DEBIT,";
                sqlstring += "\n  SUM(CREDIT) CREDIT,";
                sqlstring += "\n  SUM(PRESTDUR) PRESTDUR,";
                sqlstring += "\n  SUM(AGEDUR) AGEDUR,";
                sqlstring += "\n  SUM(OPENINGDEBIT) OPENINGDEBIT,";
                sqlstring += "\n  SUM(OPENINGCREDIT) OPENINGCREDIT";
                // PRODUCTCODE is PROD when product-wise, and a literal otherwise, so both variants
                // carry the column.
                if (tnProductwise == 1)
                {
                    sqlstring += "\n  , PROD AS PRODUCTCODE";
                }
                else
                {
                    sqlstring += "\n  , '' AS PRODUCTCODE";
                }
                sqlstring += "\n  FROM TMPP ";
                // With chkaccyear equal to 0, rows need CLEARBALANCE of at least 0; otherwise they
                // need a non-zero CLEARBALANCE. When tnClearbalance is 0, every CLEARBALANCE is 0,
                // so the first test keeps every row.
                if (Convert.ToDouble(dt.Rows[0]["chkaccyear"]) == 0)
                {
                    sqlstring += "\n  WHERE 1=1 ";
                    sqlstring += "\n  AND NVL(CLEARBALANCE,0) >= 0 ";
                }
                else
                {
                    sqlstring += "\n  WHERE 1=1 ";
                    sqlstring += "\n  AND NVL(CLEARBALANCE,0) <> 0 ";
                }
                sqlstring += "\n  GROUP BY CLIENTCODE";
                sqlstring += "\n  ) TMPQ";
                // TMPR re-totals DEBIT, PRESTDUR and AGEDUR per client, and also per product when
                // product-wise; CREDIT is carried only in the product-wise variant.
                if (tnProductwise == 1)
                {
                    sqlstring += "\n  , ( SELECT ";
                    sqlstring += "\n  PROD, CLIENTCODE,";
                    sqlstring += "\n  SUM(DEBIT) DEBIT,";
                    sqlstring += "\n  SUM(CREDIT) CREDIT,";
                    sqlstring += "\n  SUM(PRESTDUR) PRESTDUR,";
                    sqlstring += "\n  SUM(AGEDUR) AGEDUR";
                }
                else
                {
                    sqlstring += "\n  , ( SELECT ";
                    sqlstring += "\n  CLIENTCODE,";
                    sqlstring += "\n  SUM(DEBIT) DEBIT,";
                    sqlstring += "\n  SUM(PRESTDUR) PRESTDUR,";
                    sqlstring += "\n  SUM(AGEDUR) AGEDUR";
                }
                if (tnProductwise == 1)
                {
                    sqlstring += "\n  FROM TMPQ";
                    sqlstring += "\n  GROUP BY PROD, CLIENTCODE ) TMPR";
                }
                else
                {
                    // Without product-wise output, TMPR rows are limited by market type: 1 and 2
                    // keep EXC '1', 3 keeps SEGMENTASSET 'NS' and 4 keeps 'CS'. Any other
                    // tnMarkettype appends neither the FROM nor the TMPR alias.
                    switch (tnMarkettype)
                    {
                        case 1:
                        case 2:
                            sqlstring += "\n  FROM TMPQ WHERE EXC = '1'";
                            sqlstring += "\n  GROUP BY CLIENTCODE ) TMPR";
                            break;
                        case 3:
                            sqlstring += "\n  FROM TMPQ WHERE SEGMENTASSET = 'NS'";
                            sqlstring += "\n  GROUP BY CLIENTCODE ) TMPR";
                            break;
                        case 4:
                            sqlstring += "\n  FROM TMPQ WHERE SEGMENTASSET = 'CS'";
                            sqlstring += "\n  GROUP BY CLIENTCODE ) TMPR";
                            break;
                    }
                }
                sqlstring += "\n  WHERE 1=1";
                sqlstring += "\n  AND B.DUEDATE IS NOT NULL ";
                // Keeps only client codes listed both in CLIENTMST and in CLIENTSEGMENT under this
                // firm's folder name.
                sqlstring = sqlstring + "\n  AND TMPR.CLIENTCODE IN ( SELECT CLIENTCODE FROM CLIENTMST WHERE FOLDER_NAME = '" + lcFirmnumber + "'";
                sqlstring += "\n  )";
                sqlstring += "\n  ";
                sqlstring = sqlstring + "\n  AND TMPR.CLIENTCODE IN ( SELECT CLIENTCODE FROM CLIENTSEGMENT WHERE FOLDER_NAME = '" + lcFirmnumber + "'";
                sqlstring += "\n  )";
                // Product-wise output keeps only products listed in PRODUCTMST under the same
                // folder name.
                if (tnProductwise == 1)
                {
                    sqlstring += "\n  AND TMPR.PROD IN ( ";
                    sqlstring = sqlstring + "\n  SELECT PROD FROM PRODUCTMST WHERE FOLDER_NAME = '" + lcFirmnumber + "'";
                    sqlstring += "\n  ) ";
                    sqlstring += "\n  ";
                }
                // Applies the same market-type test at the TMPR level, with the same mapping as
                // the TMPR source above.
                switch (tnMarkettype)
                {
                    case 1:
                    case 2:
                        sqlstring += "\n  AND TMPR.EXC = '1' ";
                        break;
                    case 3:
                        sqlstring += "\n  AND TMPR.SEGMENTASSET = 'NS' ";
                        break;
                    case 4:
                        sqlstring += "\n  AND TMPR.SEGMENTASSET = 'CS' ";
                        break;
                }
                sqlstring += "\n  ";
                // Groups per client, and also by product, or by the EXC or SEGMENTASSET column
                // matching the market type, then closes the TMPS derived table.
                sqlstring += "\n  GROUP BY ";
                if (tnProductwise == 1)
                {
                    sqlstring += "\n TMPR.PROD,";
                }
                sqlstring += "\n  TMPR.CLIENTCODE ";
                if (tnProductwise == 1)
                {
                    sqlstring += "\n  , TMPR.PROD";
                    sqlstring += "\n  ) TMPS";
                }
                else
                {
                    switch (tnMarkettype)
                    {
                        case 1:
                        case 2:
                            sqlstring += "\n  , TMPR.EXC";
                            sqlstring += "\n  ) TMPS";
                            break;
                        case 3:
                            sqlstring += "\n  , TMPR.SEGMENTASSET";
                            sqlstring += "\n  ) TMPS";
                            break;
                        case 4:
                            sqlstring += "\n  , TMPR.SEGMENTASSET ";
                            sqlstring += "\n  ) TMPS";
                            break;
                    }
                }
                sqlstring += "\n  , ROWNUM AS ID";
                sqlstring += "\n  ";
                // The final select takes every TMPS column plus the client name; branch code is
                // included only for angles other than 3 and 4.
                sqlstring += "\n  SELECT TMPS.*";
                sqlstring += "\n  , CL.CLIENTNAME";
                if (tnAngleselection != 3 && tnAngleselection != 4)
                {
                    sqlstring += "\n  , CL.BRANCHCODE";
                }
                // Angle 2 adds family and address columns from CLIENTMST. Angles 3 and 4 add
                // segment or exchange columns plus the credit and debit balances.
                switch (tnAngleselection)
                {
                    case 2:
                        sqlstring += "\n  , CL.FAMILYCODE";
                        sqlstring += "\n  , CL.FAMILYNAME";
                        sqlstring += "\n  , CL.ADDRESS1";
                        sqlstring += "\n  , CL.ADDRESS2";
                        sqlstring += "\n  , CL.CITY";
                        sqlstring += "\n  , CL.PINCODE";
                        break;
                    case 3:
                        sqlstring += "\n  , TMPS.MAINSEGMENT1";
                        sqlstring += "\n  , TMPS.MAINSEGMENT";
                        if (tnCreditInterest == 1)
                        {
                            // CREDITBALANCE is the excess of credit over debit only when
                            // tnCreditInterest is 1, and 0 otherwise. DEBITBALANCE is the excess
                            // of debit over credit. For example, CREDIT 500 and DEBIT 300 give 200
                            // and 0, the reverse gives 0 and 200, and equal totals give 0 for
                            // both.
                            sqlstring += "\n  , CASE WHEN TMPS.CREDIT > TMPS.DEBIT THEN TMPS.CREDIT - TMPS.DEBIT ELSE 0 END AS CREDITBALANCE";
                        }
                        else
                        {
                            sqlstring += "\n  , 0 AS CREDITBALANCE";
                        }
                        sqlstring += "\n  , CASE WHEN TMPS.DEBIT > TMPS.CREDIT THEN TMPS.DEBIT - TMPS.CREDIT ELSE 0 END AS DEBITBALANCE";
                        break;
                    case 4:
                        sqlstring += "\n  , TMPS.EXC";
                        if (tnCreditInterest == 1)
                        {
                            sqlstring += "\n  , CASE WHEN TMPS.CREDIT > TMPS.DEBIT THEN TMPS.CREDIT - TMPS.DEBIT ELSE 0 END AS CREDITBALANCE";
                        }
                        else
                        {
                            sqlstring += "\n  , 0 AS CREDITBALANCE";
                        }
                        sqlstring += "\n  , CASE WHEN TMPS.DEBIT > TMPS.CREDIT THEN TMPS.DEBIT - TMPS.CREDIT ELSE 0 END AS DEBITBALANCE";
                        break;
                }
                // Angles 3 and 4 get PRESTDUR, AGEDUR and DAYS; the two inner branches append
                // identical text.
                if (tnAngleselection == 3 || tnAngleselection == 4)
                {
                    sqlstring += "\n  , TMPS.PRESTDUR";
                    if (tnAngleselection == 4)
                    {
                        sqlstring += "\n  , TMPS.AGEDUR";
                        // Subtracting two Oracle dates yields a day count, so a start and end 30
                        // days apart give DAYS 30, and equal dates give 0.
                        sqlstring = sqlstring + "\n  , to_date('" + tdIntenddate.ToString("dd-MMM-yyyy") + "','DD-MON-YYYY') - to_date('" + tdIntstartdate.ToString("dd-MMM-yyyy") + "','DD-MON-YYYY') AS DAYS";
                    }
                    else
                    {
                        sqlstring += "\n  , TMPS.AGEDUR";
                        sqlstring = sqlstring + "\n  , to_date('" + tdIntenddate.ToString("dd-MMM-yyyy") + "','DD-MON-YYYY') - to_date('" + tdIntstartdate.ToString("dd-MMM-yyyy") + "','DD-MON-YYYY') AS DAYS";
                    }
                }
                else
                {
                    // Angles other than 3 and 4 get PRESTDUR, AGEDUR and CREDITBALANCE, but no
                    // DEBITBALANCE or DAYS.
                    sqlstring += "\n  , TMPS.PRESTDUR";
                    sqlstring += "\n  , TMPS.AGEDUR";
                    if (tnCreditInterest == 1)
                    {
                        sqlstring += "\n  , CASE WHEN TMPS.CREDIT > TMPS.DEBIT THEN TMPS.CREDIT - TMPS.DEBIT ELSE 0 END AS CREDITBALANCE";
                    }
                    else
                    {
                        sqlstring += "\n  , 0 AS CREDITBALANCE";
                    }
                }
                sqlstring += "\n  FROM TMPS";
                // Every angle joins CLIENTMST for the firm and left-joins SUBBRANCHMST, so a
                // client without a sub-branch stays unless tcSubbranchcode tests SUB. Rows must
                // also have STARTDATE and ENDDATE within the period; only the ORDER BY differs
                // between angles.
                if (tnAngleselection == 1 || tnAngleselection == 2)
                {
                    sqlstring += "\n  JOIN CLIENTMST CL ON CL.CLIENTCODE = TMPS.CLIENTCODE";
                    sqlstring = sqlstring + " AND CL.FOLDER_NAME = '" + lcFirmnumber + "'";
                    sqlstring = sqlstring + "\n  LEFT OUTER JOIN SUBBRANCHMST SUB ON SUB.SUBBRANCHCODE = CL.SUBBRANCHCODE WHERE 1=1 " + tcSubbranchcode;
                    sqlstring = sqlstring + "\n  AND TMPS.STARTDATE >= to_date('" + tdIntstartdate.ToString("dd-MMM-yyyy") + "','DD-MON-YYYY')";
                    sqlstring = sqlstring + "\n  AND TMPS.ENDDATE <= to_date('" + tdIntenddate.ToString("dd-MMM-yyyy") + "' ,'DD-MON-YYYY') ";
                    // Angle 2 sorts by family code and then client; angle 1 sorts by client only.
                    if (tnAngleselection == 2)
                    {
                        sqlstring += "\n  ORDER BY CL.FAMILYCODE, TMPS.CLIENTCODE";
                    }
                    else
                    {
                        sqlstring += "\n  ORDER BY TMPS.CLIENTCODE";
                    }
                }
                else if (tnAngleselection == 3)
                {
                    sqlstring += "\n  JOIN CLIENTMST CL ON CL.CLIENTCODE = TMPS.CLIENTCODE";
                    sqlstring = sqlstring + " AND CL.FOLDER_NAME = '" + lcFirmnumber + "'";
                    sqlstring = sqlstring + "\n  LEFT OUTER JOIN SUBBRANCHMST SUB ON SUB.SUBBRANCHCODE = CL.SUBBRANCHCODE WHERE 1=1 " + tcSubbranchcode;
                    sqlstring = sqlstring + "\n  AND TMPS.STARTDATE >= to_date('" + tdIntstartdate.ToString("dd-MMM-yyyy") + "','DD-MON-YYYY')";
                    sqlstring = sqlstring + "\n  AND TMPS.ENDDATE <= to_date('" + tdIntenddate.ToString("dd-MMM-yyyy") + "' ,'DD-MON-YYYY') ";
                    // Angle 3 sorts by MAINSEGMENT1, then MAINSEGMENT, then client.
                    sqlstring += "\n  ORDER BY TMPS.MAINSEGMENT1, TMPS.MAINSEGMENT, TMPS.CLIENTCODE";
                }
                else
                {
                    // This branch serves angle 4 and every other value, and sorts by EXC and then
                    // client.
                    sqlstring += "\n  JOIN CLIENTMST CL ON CL.CLIENTCODE = TMPS.CLIENTCODE";
                    sqlstring = sqlstring + " AND CL.FOLDER_NAME = '" + lcFirmnumber + "'";
                    sqlstring = sqlstring + "\n  LEFT OUTER JOIN SUBBRANCHMST SUB ON SUB.SUBBRANCHCODE = CL.SUBBRANCHCODE WHERE 1=1 " + tcSubbranchcode;
                    sqlstring = sqlstring + "\n  AND TMPS.STARTDATE >= to_date('" + tdIntstartdate.ToString("dd-MMM-yyyy") + "','DD-MON-YYYY')";
                    sqlstring = sqlstring + "\n  AND TMPS.ENDDATE <= to_date('" + tdIntenddate.ToString("dd-MMM-yyyy") + "' ,'DD-MON-YYYY') ";
                    sqlstring += "\n  ORDER BY TMPS.EXC, TMPS.CLIENTCODE";
                }

                // The finished statement runs through a fresh adapter stored on Ldcommon with no
                // bound parameters. A database error here lands in the catch block, which logs the
                // full text.
                loLdcommon.moDataadapter = new OracleDataAdapter(sqlstring, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(dttemp);
                // The shared connection is closed after a successful fill, so a caller making
                // another call must reopen gcConn first, or the open check at the top returns
                // null.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // Zero rows still counts as success. For example, 12 rows give the message ending
                // "Total Rows Is 12", and the table is returned either way.
                loLdcommon.gcErrormessage = "Data Extracted successfully. Total Rows Is " + dttemp.Rows.Count.ToString();
                return dttemp;
            }
            catch (Exception ex)
            {
                // Stays 0 unless a number can be read from the stack trace below.
                int lnLinenumber = 0;

                if (Regex.IsMatch(ex.StackTrace, "([.]cs:[a-zA-Z ]*)([0-9]*)"))
                {
                    Match loLinematch = Regex.Match(ex.StackTrace, "([.]cs:[a-zA-Z ]*)([0-9]*)");
                    // Conversion.Val of the match position is positive when the match starts after
                    // the first character. TryParse leaves 0 when the digit group is empty.
                    if (Conversion.Val(loLinematch.Index) > 0)
                    {
                        int.TryParse(loLinematch.Groups[2].Value, out lnLinenumber);
                    }
                }
                // The message reads like "Class Library: <exception message>", a new line, then
                // "Method:Clientinterest Line No : 42".
                loLdcommon.gcErrormessage = "Class Library: " + ex.Message.ToString() + Environment.NewLine + "Method:" + MethodBase.GetCurrentMethod().Name.ToString() + " Line No : " + lnLinenumber;
                // The connection is closed on failure too, so it is never left open by this method
                // after the first check.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }

                // Logs the method name, stack trace, composed message, firm number, the user id
                // joined directly to the IP address, and the SQL text built so far.
                loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name.ToString(), ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, sqlstring);
                // Null signals failure; the reason is only in gcErrormessage and the error log.
                return null;

            }
        }
    }
}
