/*
 * Builds and runs one Oracle query that returns debtor and creditor ledger rows up to a given
 * transaction date. It uses the connection, branch and filter settings and error text held in the
 * ldclasslibrary object. The method first checks the connection and process bitness. It then turns
 * the branch list and one grouping-code filter from that object into SQL fragments, which are
 * appended to both halves of a UNION. One half gives opening-balance rows (SORTID 1) from the
 * running-balance table and the other gives rows from the transaction data table (SORTID 2).
 * Success returns the filled table and closes the connection, so callers must reopen it before the
 * next call; failure returns null with gcErrormessage set.
 */
using System;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using Ldcommon;


namespace jalletro
{
    public partial class Sebienreport
    {
        /// <summary>
        /// Returns null instead of throwing. tnIncludemarginaccount is written straight into the
        /// customer type IN lists, and tnExcludebill chooses which of the two lists is used.
        /// </summary>
        public DataTable DebtorCreditorLedgerbalance(DateTime tdTransactiondate, Ldcommon.ldclasslibrary loLdcommon, int tnAngleselection, int tnIncludemarginaccount, int tnExcludebill)
		{
			string lcSql = String.Empty;
			string lcBranchcoderange,lcSubheadrange;
			int lnTransdate,lnRowNumber;
			DataTable loDatatable;


			try
			{
				// Returns before touching the connection. This message is appended to any earlier
				// text, while the later failure paths overwrite gcErrormessage.
				if (loLdcommon.gcConn.State != ConnectionState.Open)
				{

					loLdcommon.gcErrormessage = loLdcommon.gcErrormessage + "Failed to Open Connection";
					return null;
				}

				// A 32-bit process on a 64-bit OS is refused, and the connection is closed before
				// returning.
				if ((Environment.Is64BitOperatingSystem) && (!Environment.Is64BitProcess))
				{
					loLdcommon.gcErrormessage ="This task cannot be completed, Please contact your administrator";
					if (loLdcommon.gcConn.State == ConnectionState.Open)
					{
                        loLdcommon.gcConn.Close();
                    }
					return null;
				}

				lcBranchcoderange  = String.Empty;
				lcSubheadrange     = String.Empty;
				// Branch limits are built only when the branch id starts with "1" and is not
				// 110053. In every other case both fragments stay empty and only the shared SQL
				// conditions limit the rows.
				if(loLdcommon.gcBranchid.Substring(0,1) =="1")
				{
					if(loLdcommon.gcBranchid != "110053")
					{
						// When gnSubho is 1, the IN list comes from gaSubbranchho and an optional
						// grouping-code filter comes from gaSubbranchcode. Otherwise a single
						// gcBranchcode equality is used.
						if(loLdcommon.gnSubho == 1)
						{
							int lnIndex=1;
							lcBranchcoderange= "AND A.BRANCHCODE IN (";
							// Codes are appended until the next entry is blank. The closing
							// parenthesis is added once the list ends.
							for(lnIndex=0; lnIndex <= loLdcommon.gaSubbranchho.Length-1;lnIndex++)
							{

								// Each code is wrapped in quotes with embedded single quotes
								// doubled, and a null entry becomes an empty quoted string.
								lcBranchcoderange = lcBranchcoderange +"'"+(loLdcommon.gaSubbranchho[lnIndex] ?? String.Empty).Replace("'", "''")+"'"+",";

								if(lnIndex+1 <= loLdcommon.gaSubbranchho.Length-1)
								{
									if (loLdcommon.gaSubbranchho[lnIndex + 1].Trim() != String.Empty)
									{
										lcBranchcoderange += "";
									}
									else
									{
										lcBranchcoderange += ") ";
										break;
									}
								}
							}
							// Normalises both loop endings. For example, ["101","102",""] builds
							// "AND A.BRANCHCODE IN ('101','102',) ", which trims to "...IN
							// ('101','102'" and then gains ") ".
							lcBranchcoderange = lcBranchcoderange.TrimEnd(' ', ')', ',') + ") ";

							// The column is chosen per entry by the first set flag, checked in
							// this order: family, sub-family, dealer, current dealer, team leader,
							// introducer. When only gnRelationshipfilter is set, the codes fall
							// through to the BRANCHCODE branch.
							if(loLdcommon.gnFamilyfilter == 1 || loLdcommon.gnSubFamilyfilter==1 || loLdcommon.gnDealerfilter == 1 || loLdcommon.gnTeamleaderfilter == 1 || loLdcommon.gnIntroducerfilter ==1 || loLdcommon.gnRelationshipfilter == 1 || loLdcommon.gnCurDealerfilter == 1)
							{
								lnIndex = 0;
								lcSubheadrange +=" AND (";
								for(lnIndex=0; lnIndex <= loLdcommon.gaSubbranchcode.Length-1;lnIndex++)
								{

									if(loLdcommon.gnFamilyfilter == 1)
									{
										lcSubheadrange = lcSubheadrange +"A.FAMILYCODE = '"+(loLdcommon.gaSubbranchcode[lnIndex] ?? String.Empty).Replace("'", "''")+"'"+" OR ";
									}
									else if(loLdcommon.gnSubFamilyfilter == 1)
									{
										lcSubheadrange = lcSubheadrange +"A.SUB_FAMILYCODE = '"+(loLdcommon.gaSubbranchcode[lnIndex] ?? String.Empty).Replace("'", "''")+"'"+" OR ";										
									}	
									else if(loLdcommon.gnDealerfilter == 1)
									{
										lcSubheadrange = lcSubheadrange +"A.DEALERCODE = '"+(loLdcommon.gaSubbranchcode[lnIndex] ?? String.Empty).Replace("'", "''")+"'"+" OR ";																				
									}		
									else if (loLdcommon.gnCurDealerfilter == 1)
                                    {
										lcSubheadrange = lcSubheadrange + "A.CUR_DEALERCODE = '" + (loLdcommon.gaSubbranchcode[lnIndex] ?? String.Empty).Replace("'", "''") + "'" + " OR ";
								    }
									else if(loLdcommon.gnTeamleaderfilter == 1)
									{
										lcSubheadrange = lcSubheadrange +"A.TEAMLEADERCODE = '"+(loLdcommon.gaSubbranchcode[lnIndex] ?? String.Empty).Replace("'", "''")+"'"+" OR ";																					
									}
									else if(loLdcommon.gnIntroducerfilter==1)
									{
										lcSubheadrange = lcSubheadrange +"A.INTRODUCERCODE = '"+(loLdcommon.gaSubbranchcode[lnIndex] ?? String.Empty).Replace("'", "''")+"'"+" OR ";																																
									}
									else
									{
										lcSubheadrange = lcSubheadrange +"A.BRANCHCODE='"+(loLdcommon.gaSubbranchcode[lnIndex] ?? String.Empty).Replace("'", "''")+"' OR ";																																																	
									}

									if(lnIndex+1 <= loLdcommon.gaSubbranchcode.Length-1)
									{
										if (loLdcommon.gaSubbranchcode[lnIndex + 1].Trim() != String.Empty)
										{
											lcSubheadrange += "";
										}
										else
										{
											lcSubheadrange += ") ";
											break;
										}
									}
								}
								// For family codes ["F1","F2",""], the loop gives " AND
								// (A.FAMILYCODE = 'F1' OR A.FAMILYCODE = 'F2' OR ) ". Trimming and
								// removing the last " OR" leave "...= 'F2'", which is then closed
								// with ") ".
								lcSubheadrange = lcSubheadrange.TrimEnd(' ', ')');
								if (lcSubheadrange.EndsWith(" OR")) lcSubheadrange = lcSubheadrange.Substring(0, lcSubheadrange.Length - 3);
								lcSubheadrange += ") ";
							}
						}
						else
						{
							// With gnSubho not 1, only the single logged-in branch code is
							// matched.
							lcBranchcoderange= "AND A.BRANCHCODE='"+(loLdcommon.gcBranchcode ?? String.Empty).Replace("'", "''")+"' ";
						}
					}
				}



				loDatatable = new DataTable();
                // The day becomes an eight-digit yyyyMMdd integer. It is compared as a quoted
                // string against TRN_DATE, while TRANDATE is bounded separately with TO_DATE
                // below.
                lnTransdate = Convert.ToInt32(Convert.ToString(tdTransactiondate.ToString("yyyyMMdd")));

                lcSql = String.Empty;
				// Transaction half, SORTID 2. The zero and blank placeholder columns exist so both
				// UNION halves have the same column list, so any added column must go in the same
				// position in both.
				lcSql +="SELECT * FROM (SELECT distinct  0 RECORDS,2 SORTID,0 TFMINAMT,0 TFMAXAMT,0 SEGMINAMT,0 SEGMAXAMT, ";
				lcSql +=" 0 CFMINAMT,0 CFMAXAMT,0 CSEGMINAMT,0 CSEGMAXAMT,0 TMARGINAMT,	0 VAL1,0 VAL2, ";
				lcSql +=" 0 TMARGINMINAMT,0 TMARGINMAXAMT,0 CMARGINMINAMT, 0 CMARGINMAXAMT,'1-Jan-1900' OPENDATE, ";
				lcSql +=" '1-Jan-1900' LASTACTIVITY,FAMILYCODE,FAMILY,SUB_FAMILYCODE,SUB_FAMILY,BRANCHCODE,BRANCH, ";
				lcSql +=" EXCHANGECODE,EXCHANGE,CUSTOMERTYPECODE,CUSTOMERTYPE,CATEGORYCODE,CATEGORY,SUBCATEGORYCODE,SUBCATEGORY, ";
				lcSql +=" DEALERCODE,DEALER,CUR_DEALERCODE,CUR_DEALER,TEAMLEADERCODE,TEAMLEADER,INTRODUCERCODE,INTRODUCER,customerid, ";
				lcSql +=" customername,telephone,mobile,0 CAPITALAMOUNT,YEAR TRAN_YEAR,TO_CHAR (TRANDATE, 'yyyymmdd') TRANDATE,YEAR || '/' || LPAD (MONTH, 2, '0') TRANMONTH,DAY TRAN_DAY, ";
				lcSql +=" (SELECT PREV_FROMDATE FROM SETUP_OPTIONS WHERE ROWNUM=1) FROMDATE, (SELECT PREV_TODATE FROM SETUP_OPTIONS WHERE ROWNUM=1) TODATE, ";
				// "AS" is a quoted identifier used as a column name. It is blank here and
				// 'OPENING' in the opening-balance half.
				lcSql +=" ANGLESELECTION ANGLESELECTION,'' "+'"'+"AS"+'"'+", '' LABEL,";
				lcSql +=" A.TRN_FLAG,0 DEBIT,0 CREDIT, ";
				lcSql +=" 0 BALANCE,0 OPBALANCE,'' TYPE,'' FORMAT, '' ALIAS,'' PERIOD,'' PRINTHEADER1,'' PRINTHEADER2, ";
				lcSql +=" '' PRINTHEADER1FLAG,'' PRINTHEADER2FLAG, '1900-Jan-1' TRANSACTIONDATE, '1900-Jan-1' FROM_DATE, '1900-Jan-1' TO_DATE,'' ACC_FLAG ACC_FLAG,'All' DESCRIPTION 	";
				lcSql +="       FROM SEBIEN_REPORT_TRANSDATA A,          ";
                // B merges customer rows that have PARENTFLAG 0 with branch-to-head mappings.
                // Joining B.SUBHEADPARENT to C.SUBHEADCODE makes C the parent customer record of
                // each ledger row.
                lcSql +="             ( SELECT CUSTOMER.SUBHEADPARENT,CUSTOMER.SUBHEADCODE,CUSTOMER.OTHERINFO  ";
                lcSql +="                 FROM CUSTOMER WHERE CUSTOMER.PARENTFLAG=0 ";
                lcSql +="                UNION ";
                lcSql +="               SELECT BRANCH_HEAD_MAPPING.SUBHEAD,BRANCH_CONNECTION_MASTER.BRANCH_CODE,BRANCH_CONNECTION_MASTER.BRANCH_FULL_NAME ";
                lcSql +="                FROM BRANCH_HEAD_MAPPING,BRANCH_CONNECTION_MASTER ";
                lcSql +="                WHERE BRANCH_CONNECTION_MASTER.BRANCH_CODE=BRANCH_HEAD_MAPPING.BRANCH_CODE ) B,CUSTOMER C ";
                lcSql +="               WHERE A.SUBHEADCODE=B.SUBHEADCODE ";
                lcSql +="               AND B.SUBHEADPARENT=C.SUBHEADCODE ";
                lcSql +="               AND A.TRN_FLAG IN ('D','C') ";
				lcSql +="               AND TRN_DATE<='" + lnTransdate + "' ";
				lcSql +="               AND A.SUBHEADHO=FUN_GET_PREVIOUS_HEADHO() ";
				lcSql +="               AND A.REPORT_NAME=0 ";
				// For example, tnIncludemarginaccount 0 with tnExcludebill 1 gives IN (1,2,0,4,5),
				// so type 3 rows are dropped unless the margin code itself is 3.
				lcSql += tnExcludebill == 0 ? "          AND CUSTOMERTYPECODE IN (1,2,3,4," + tnIncludemarginaccount + ",5) " : "          AND CUSTOMERTYPECODE IN (1,2," + tnIncludemarginaccount + ",4,5) ";
				lcSql += "               AND A.TRANDATE<=TO_DATE('" + tdTransactiondate.ToString("dd-MMM-yyyy") + "','DD-MON-YYYY') ";
				lcSql += "               " + lcBranchcoderange + lcSubheadrange;

                // UNION removes rows duplicated across the halves. Ordering by SORTID puts
                // opening-balance rows before transaction rows.
                lcSql +="union "; //OPENING BALANCE
                lcSql +="    SELECT Distinct 0 RECORDS,1 SORTID,0 TFMINAMT,0 TFMAXAMT,0 SEGMINAMT,0 SEGMAXAMT,   ";
                lcSql +="    0 CFMINAMT,0 CFMAXAMT,0 CSEGMINAMT,0 CSEGMAXAMT,0 TMARGINAMT,	0 VAL1,0 VAL2,   ";
                lcSql +="    0 TMARGINMINAMT,0 TMARGINMAXAMT,0 CMARGINMINAMT,0 CMARGINMAXAMT,'1-Jan-1900' OPENDATE,   ";
                lcSql +="    '1-Jan-1900' LASTACTIVITY,FAMILYCODE,FAMILY,SUB_FAMILYCODE,SUB_FAMILY,BRANCHCODE,BRANCH,   ";
                lcSql +="    EXCHANGECODE,EXCHANGE,CUSTOMERTYPECODE,CUSTOMERTYPE,CATEGORYCODE,CATEGORY,SUBCATEGORYCODE,SUBCATEGORY,   ";
                lcSql +="    DEALERCODE,DEALER,CUR_DEALERCODE,CUR_DEALER,TEAMLEADERCODE,TEAMLEADER,INTRODUCERCODE,INTRODUCER,customerid,   ";
                lcSql +="    customername,telephone,mobile,0 CAPITALAMOUNT,YEAR TRAN_YEAR,TO_CHAR (TRANDATE, 'yyyymmdd') TRANDATE,YEAR || '/' || LPAD (MONTH, 2, '0') TRANMONTH,    ";
                lcSql +="    DAY TRAN_DAY,(SELECT PREV_FROMDATE FROM SETUP_OPTIONS WHERE ROWNUM=1) FROMDATE, (SELECT PREV_TODATE FROM SETUP_OPTIONS WHERE ROWNUM=1) TODATE, ";
                lcSql +="    ANGLESELECTION ANGLESELECTION,'OPENING' "+'"'+"AS"+'"'+", 'BALANCE B/F' LABEL,   ";
                lcSql +="    'O' TRN_FLAG,0 DEBIT,0 CREDIT,   ";
                // The window sum gives each row the total BALANCE of every running-balance row
                // with the same subhead and grouping codes, so all rows of one partition show the
                // same OPBALANCE.
                lcSql +="    0 BALANCE,SUM (BALANCE) OVER  (PARTITION BY B.SUBHEADCODE,FAMILYCODE,SUB_FAMILYCODE,BRANCHCODE,EXCHANGECODE,   ";
                lcSql +="    CUSTOMERTYPECODE,CATEGORYCODE,SUBCATEGORYCODE,DEALERCODE,CUR_DEALERCODE,   ";
                lcSql +="    TEAMLEADERCODE,INTRODUCERCODE) OPBALANCE,'' TYPE,'' FORMAT, '' ALIAS,'' PERIOD,'' PRINTHEADER1,'' PRINTHEADER2,   ";
                lcSql +="    '' PRINTHEADER1FLAG,'' PRINTHEADER2FLAG, '1900-1-1' TRANSACTIONDATE, '1900-1-1' FROM_DATE, '1900-1-1' TO_DATE,'' ACC_FLAG ACC_FLAG,'All' DESCRIPTION     ";
                lcSql +="    FROM SEBIEN_REPORT_RUNNINGBAL A,   ";
                lcSql +="         ( SELECT CO.SUBHEADPARENT,CO.SUBHEADCODE,CO.OTHERINFO  ";
                lcSql +="             FROM CUSTOMER CO WHERE CO.PARENTFLAG=0 ";
                lcSql +="                UNION ";
                lcSql +="               SELECT BHM.SUBHEAD,BCM.BRANCH_CODE,BCM.BRANCH_FULL_NAME ";
                lcSql +="               FROM BRANCH_HEAD_MAPPING BHM,BRANCH_CONNECTION_MASTER BCM ";
                lcSql +="               WHERE BCM.BRANCH_CODE=BHM.BRANCH_CODE ) B,CUSTOMER C   ";
                lcSql +="               WHERE A.SUBHEADCODE=B.SUBHEADCODE   ";
                lcSql +="               AND B.SUBHEADPARENT=C.SUBHEADCODE   ";
                lcSql +="               AND A.TRN_FLAG IN ('D','C')   ";
                lcSql +="               AND TRN_DATE<='" +lnTransdate + "' ";
                lcSql +="               AND A.SUBHEADHO=FUN_GET_PREVIOUS_HEADHO() ";
                lcSql +="               AND A.REPORT_NAME=0 ";

                // These filters follow the opening-balance SELECT's WHERE. The transaction half
                // repeats the customer type, date and branch limits and is otherwise limited by
                // the shared conditions and by the outer WHERE.
                if (tnExcludebill == 0)
				{
				    lcSql += "          AND CUSTOMERTYPECODE IN (1,2,3,4," + tnIncludemarginaccount + ",5) ";
                }
				else
				{
				    lcSql += "          AND CUSTOMERTYPECODE IN (1,2," + tnIncludemarginaccount + ",4,5) ";
                }

                // This per-row check with the financial year and firm number applies only to the
                // opening-balance half. Rows are kept only where the function returns 'Y'.
                lcSql += " and FUN_GET_REPORT_CALLMETYED(1,A.SUBHEADCODE,customerid,"+loLdcommon.gnFinancialyear+",";
                lcSql += " '"+(loLdcommon.gcFirmnumber ?? String.Empty).Replace("'", "''")+"', '','',0,'') ='Y' ";
                lcSql += "               AND A.TRANDATE<=TO_DATE('" + tdTransactiondate.ToString("dd-MMM-yyyy") + "','DD-MON-YYYY') ";
                lcSql += "               " + lcBranchcoderange + lcSubheadrange;

				// Closes the inline view, so the outer FUN_GET_REPORT_CALLMETYE check filters rows
				// from both halves.
				lcSql +="          )          ";
                lcSql += " WHERE FUN_GET_REPORT_CALLMETYE(1,CUSTOMERID,CUSTOMERID,0,'" + (loLdcommon.gcFirmnumber ?? String.Empty).Replace("'", "''") + "' ";
                lcSql += ",'','',0,'')='Y'";
				// The ORDER BY follows the grouping codes, so rows of one family, branch and
				// dealer come out together within each SORTID.
				lcSql +=" ORDER BY SORTID,FAMILYCODE,SUB_FAMILYCODE,BRANCHCODE,DEALERCODE,CUR_DEALERCODE, ";
				lcSql +="          TEAMLEADERCODE,INTRODUCERCODE,CATEGORYCODE,SUBCATEGORYCODE,CUSTOMERID  ";

                // The adapter is stored on the shared object. Fill runs the query into the new
                // table.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
				lnRowNumber = loLdcommon.moDataadapter.Fill(loDatatable);
				// The error text is cleared only on success.
				loLdcommon.gcErrormessage ="";
				if (loLdcommon.gcConn.State == ConnectionState.Open)
				{
					loLdcommon.gcConn.Close();
				}
				return loDatatable;
			}
			catch (Exception loError)
			{
				int lnline = 0;

				// The pattern is anchored at the end of the whole trace, so only the last frame's
				// line number is read. It stays 0 when the trace has no line information.
				if (System.Text.RegularExpressions.Regex.IsMatch(loError.StackTrace, @"line \d+$"))
				{
					if (System.Text.RegularExpressions.Regex.Match(loError.StackTrace, @"line \d+$").Index > 0)
					{
						lnline = System.Convert.ToInt32(System.Text.RegularExpressions.Regex.Match(loError.StackTrace, @"line (\d+)$").Groups[1].Value);
					}
				}

				// The message has no space after "Error" and records the method name from
				// reflection.
				loLdcommon.gcErrormessage =  "Error" + loError.Message + Environment.NewLine
				                            + "Class: " + System.Reflection.MethodBase.GetCurrentMethod().Name
	                        			    + " Line Number: " + lnline;

				if (loLdcommon.gcConn.State == ConnectionState.Open)
				{
					loLdcommon.gcConn.Close();
				}

                // The SQL text built so far is logged with the trace, and the user id and login IP
                // are joined into one value.
                loLdcommon.WriteToErrorLog("DebtorCreditorLedgerbalancereport", loError.StackTrace, loLdcommon.gcErrormessage, 
                    loLdcommon.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, lcSql);

                return null;
			}
		}
    }
}
