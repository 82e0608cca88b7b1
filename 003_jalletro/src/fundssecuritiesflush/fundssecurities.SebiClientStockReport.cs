/*
 * Builds and runs an Oracle query that returns, for each client, stock quantity net of pledges for
 * a security holding report, and hands back the rows as a DataTable. The public method first
 * checks the shared connection on the ldclasslibrary object and the process bitness. It then
 * builds optional branch and hierarchy filter fragments and picks one of two query shapes,
 * depending on whether a client code was given. Filter values go through AddBindParameter, which
 * appends named parameters to one list so the placeholders :p0, :p1 and so on follow the order the
 * text is built. Status or error text is left in gcErrormessage, and the connection is closed
 * before returning whenever it is open.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using System.Reflection;
using Ldcommon;
namespace fundssecuritiesflush
{
    public partial class fundssecurities
    {
        //-------------------------------------------------------------------------------------------------------------
        //Purpose : to get data for security holding report                            
        //------------------------------------------------------------------------------------------------------------
        public DataTable SebiClientStockReport(Ldcommon.ldclasslibrary loLdcommon, System.DateTime tdStartTransactiondate, int tnBatchnumber, string tcClientcode, System.DateTime tdEndTransactiondate)
        {
            // Declared outside the try so the catch block can write the SQL text built so far to
            // the error log.
            string lcselect = string.Empty;
            try
            {
                // Check connection state
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    // The caller must open gcConn beforehand; otherwise message code 1 is looked
                    // up with the current source line and null is returned without running
                    // anything.
                    loLdcommon.gcErrormessage = loLdcommon.GetBusinessClassErrorMessage((new System.Diagnostics.StackTrace(new System.Diagnostics.StackFrame(true))).GetFrame(0).GetFileLineNumber(), 1);
                    return null;
                }
                // On a 64-bit operating system a 32-bit process is refused with message code 205,
                // and the open connection is closed before returning.
                if (Environment.Is64BitOperatingSystem)
                {
                    if (!Environment.Is64BitProcess)
                    {
                        loLdcommon.gcErrormessage = loLdcommon.GetBusinessClassErrorMessage((new System.Diagnostics.StackTrace(new System.Diagnostics.StackFrame(true))).GetFrame(0).GetFileLineNumber(), 205);
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return null;
                    }
                }
                // Both fragments stay empty unless the branch rules below fill them, and an empty
                // fragment adds no AND clause to the query later.
                string lcCursubbranchcond = string.Empty;
                string lcCursubcond = string.Empty;
                // One list serves the whole query, and its count names each new parameter, so
                // every value must be added through AddBindParameter in the same order the SQL
                // text is assembled.
                List<OracleParameter> loParameters = new List<OracleParameter>();

                // if branch id starts with H then in security holding report 
                if (loLdcommon.gcBranchid.Substring(0, 1) == "H")
                {
                    // Only branch ids starting with H are filtered, and H00 itself gets no branch
                    // filter at all; an empty gcBranchid makes the Substring call above throw,
                    // which ends in the catch and a null result.
                    if (loLdcommon.gcBranchid != "H00")
                    {
                        // if holding (*= Sub Header Filter Is Selected *)
                        if (loLdcommon.gnSubho == 1)
                        {
                            int lnloop;
                            // Seeding with a false term lets every entry be appended with " or ";
                            // for entries A, B and then a blank, the result is "( 1 = 0  or
                            // (Branchho = :p0) or (Branchho = :p1) ) ".
                            lcCursubbranchcond = "( 1 = 0 ";
                            //with the help of array subbranch we are fetching record against header and sub header branch
                            for (lnloop = 0; lnloop <= loLdcommon.gaSubbranchho.Length - 1; lnloop++)
                            {
                                // Each array entry becomes its own bind parameter instead of
                                // literal text in the query.
                                lcCursubbranchcond = lcCursubbranchcond + " or (Branchho = " + AddBindParameter(loParameters, loLdcommon.gaSubbranchho[lnloop]) + ")";
                                // Looks one element ahead: a blank next entry ends the list,
                                // closing the parenthesis and leaving the loop.
                                if (lnloop + 1 <= loLdcommon.gaSubbranchho.Length - 1)
                                {
                                    if (loLdcommon.gaSubbranchho[lnloop + 1].Trim() != string.Empty)
                                    {
                                        //checks for non empty array element 
                                        lcCursubbranchcond = lcCursubbranchcond + "";
                                    }
                                    else
                                    {
                                        //exits the loop when empty value is there in the  branch hierarchy array
                                        lcCursubbranchcond = lcCursubbranchcond + " ) ";
                                        // The closing parenthesis is appended here when a blank
                                        // entry follows, or after the last entry.
                                        break;
                                    }
                                }
                                else
                                {
                                    // The last array element was reached with no blank after it,
                                    // so the group is closed here.
                                    lcCursubbranchcond = lcCursubbranchcond + " ) ";
                                }
                            }
                            // The second condition is built only when at least one of these seven
                            // hierarchy filters is switched on.
                            if ((loLdcommon.gnFamilyfilter == 1) || (loLdcommon.gnSubFamilyfilter == 1) || (loLdcommon.gnDealerfilter == 1) || (loLdcommon.gnTeamleaderfilter == 1) || (loLdcommon.gnIntroducerfilter == 1) || (loLdcommon.gnRelationshipfilter == 1) || (loLdcommon.gnCurDealerfilter == 1))
                            {
                                lnloop = 0;
                                // Same false-term seed as the branch list, so the entries can be
                                // chained with " or ".
                                lcCursubcond = lcCursubcond + "( 1 = 0 ";
                                //with the help of array subbranch we are fetching record against header and sub header branch
                                for (lnloop = 0; lnloop <= loLdcommon.gaSubbranchcode.Length - 1; lnloop++)
                                {
                                    // When several flags are set, the first one in this order
                                    // wins: family, sub-family, dealer, current dealer, team
                                    // leader, introducer, then relationship. The flags do not
                                    // change inside the loop, so every entry is matched against
                                    // the same column.
                                    if (loLdcommon.gnFamilyfilter == 1)
                                    {
                                        lcCursubcond = lcCursubcond + " or (CLIENT1.BRANCHCODE = " + AddBindParameter(loParameters, loLdcommon.gaSubbranchcode[lnloop]) + ")";
                                    }
                                    else if (loLdcommon.gnSubFamilyfilter == 1)
                                    {
                                        lcCursubcond = lcCursubcond + " or (CLIENT1.SUBBROKER = " + AddBindParameter(loParameters, loLdcommon.gaSubbranchcode[lnloop]) + ")";
                                    }
                                    else if (loLdcommon.gnDealerfilter == 1)
                                    {
                                        lcCursubcond = lcCursubcond + " or (CLIENT1.OPER_CD = " + AddBindParameter(loParameters, loLdcommon.gaSubbranchcode[lnloop]) + ")";
                                    }
                                    else if (loLdcommon.gnCurDealerfilter == 1)
                                    {
                                        lcCursubcond = lcCursubcond + " or (CLIENT1.CUR_OPERCD = " + AddBindParameter(loParameters, loLdcommon.gaSubbranchcode[lnloop]) + ")";
                                    }
                                    else if (loLdcommon.gnTeamleaderfilter == 1)
                                    {
                                        lcCursubcond = lcCursubcond + " or (CLIENT1.GRP_OPERCD = " + AddBindParameter(loParameters, loLdcommon.gaSubbranchcode[lnloop]) + ")";
                                    }
                                    else if (loLdcommon.gnIntroducerfilter == 1)
                                    {
                                        lcCursubcond = lcCursubcond + " or (CLIENT1.INTRODUCER = " + AddBindParameter(loParameters, loLdcommon.gaSubbranchcode[lnloop]) + ")";
                                    }
                                    else
                                    {
                                        // Reached only when the relationship flag is the one set,
                                        // because the guard above requires one of the seven flags
                                        // to be 1.
                                        lcCursubcond = lcCursubcond + " or (CLIENT2.RMCD = " + AddBindParameter(loParameters, loLdcommon.gaSubbranchcode[lnloop]) + ")";
                                    }

                                    // Same lookahead as the branch list: a blank next entry closes
                                    // the group and stops, and the final element closes it
                                    // otherwise.
                                    if (lnloop + 1 <= loLdcommon.gaSubbranchcode.Length - 1)
                                    {
                                        if (loLdcommon.gaSubbranchcode[lnloop + 1].Trim() != string.Empty)
                                        {
                                            //checks for non empty array element 
                                            lcCursubcond = lcCursubcond + "";
                                        }
                                        else
                                        {
                                            //exits the loop when empty value is there in the  branch hierarchy array
                                            lcCursubcond = lcCursubcond + " ) ";
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        lcCursubcond = lcCursubcond + " ) ";
                                    }
                                }
                            }
                        }
                        //If holding branch
                        else
                        {
                            // A single-branch filter; the parameter list is still empty here, so
                            // this value binds as :p0.
                            lcCursubbranchcond = "(Branchho = " + AddBindParameter(loParameters, loLdcommon.gcBranchcode) + ")";
                        }
                    }
                }

                // Filled by the data adapter further down.
                DataTable loSecurityholding = new DataTable();

                string lcFromdate = "";
                // Both dates are written as text in dd/MMM/yyyy form; the month abbreviation
                // follows the current culture. The text is appended directly after the firm-number
                // placeholder below.
                lcFromdate = "('" + tdStartTransactiondate.ToString("dd/MMM/yyyy") + "')";
                lcFromdate = lcFromdate + "'" + tdEndTransactiondate.ToString("dd/MMM/yyyy") + "')";
                // A null or empty client code selects the all-clients query; any other value
                // selects the single-client query further down.
                if (string.IsNullOrEmpty(tcClientcode))
                {
                    // All-clients shape: client1 takes header fields from clienthdr, and client2
                    // sums per-client quantities from bsesettlement.security_balance; the two are
                    // joined on client code.
                    lcselect = lcselect + " SELECT /*+PARALLEL (TXNLEDG,DEGREE 8)PARALLEL (SHAREBL_DAY,DEGREE 8)*/ refno, firmnumber,BRANCHCODE,SUBBROKER,OPER_CD,CUR_OPERCD,GRP_OPERCD,INTRODUCER,RM_CODE,RM_CODE2,REL_MANAGER,";
                    lcselect = lcselect + " relationshipcode ,NATIONALIDNO,PASSPORTNO,DRVLICNO,VOTERSIDNO,taxno,clientname,address1,address2,";
                    lcselect = lcselect + " address3,website,panno,clientgroup,dob as DOB,broker_bank, add_bank,accountref, servtax_cd,Sebifillerno,clienttype,client2.clientcode,GENDER,gstpan_nos, ";
                    lcselect = lcselect + " clientstatus, trandate,client1.PAN2, client1.PAN3, client1.PAN2_RELATION, client1.PAN3_RELATION ,ADDR_UPLD_STATUS,CLNT_APP_FLG ";
                    lcselect = lcselect + " FROM (SELECT branchcode, ";
                    lcselect = lcselect + " subbroker,oper_cd,cur_opercd,grp_opercd,introducer,serv_tax as servtax_cd,";
                    lcselect = lcselect + " clientcode,clientname,address1,address2,sebifillerno as Sebifillerno,address3,';GENDER'||gstpan_nos'||'  gstpan_nos, " +
                        "sex,trandate,website,panno,'' clientgroup, ";
                    lcselect = lcselect + " dob, broker_bank,add_bank,accountref,taxno,'' relationshipcode, '' nationalidno, '' passportno, '' drvlicno, '' ";
                    lcselect = lcselect + " voterside, clienttype, status as clientstatus, pan_ucc2 AS PAN2, pan_ucc3 AS PAN3, district_cd AS PAN2_RELATION, state_cd AS PAN3_RELATION, upld_flg AS ADDR_UPLD_STATUS, clnt_app_flg AS CLNT_APP_FLG ";
                    lcselect = lcselect + " FROM clienthdr) client1, ( SELECT refno, branchcode, rmcd AS RM_CODE, rmcd2 AS RM_CODE2, rel_manager AS REL_MANAGER, ";
                    lcselect = lcselect + " clientcode,sum(holding(+) - pledge(-)) avlstk,";
                    // NetSell starts from holding and subtracts the transfer, block, earmark and
                    // release columns, while adding held and subtracting pledged corporate-action
                    // quantities, with nvl turning nulls into 0.
                    lcselect = lcselect + " sum(holding(+) - nvl(demattransfer,0) - nvl(securityblock,0) + nvl(hld_corpaction,0) - nvl(pld_corpaction,0) - nvl(security_earmark,0) - nvl(E_release_stock,0)) NetSell,sum(holding) as holding,sum(pledge) as pledge";
                    lcselect = lcselect + ",sum(nvl(hld_corpaction,0)) as hld_corpaction,sum(nvl(pld_corpaction,0)) as pld_corpaction,sum(nvl(Security_earmark,0)) as Security_earmark,sum(nvl(E_release_stock,0)) as E_release_stock";
                    lcselect = lcselect + " FROM ( SELECT refno,'' subbroker,branchcode,rmcd as rmcd,rmcd2, rel_manager,";
                    lcselect = lcselect + " cltcode clientcode,";
                    // Per row, BUY adds qty, or the text '1' when TAG is '1', and S or E subtract
                    // qty. For example, BUY 100 and S 40 give a holding of 60; any other RETTYPE
                    // yields null.
                    lcselect = lcselect + " DECODE(RETTYPE,'BUY',DECODE(TAG,'1','1',qty),'S',-1*qty,'E',-1*qty) holding,";
                    // PLEDGE adds qty and PLEDGEI subtracts it, and every other row counts 0; for
                    // example, PLEDGE 25 and PLEDGEI 5 give a pledge of 20. The remaining
                    // adjustment columns are constant zeros in this inner view.
                    lcselect = lcselect + " DECODE(RETTYPE,'PLEDGE',Qty,'PLEDGEI',-1 * qty,0) pledge,0 Security_Block,0 DematTransfer,0 as hld_corpaction,0 as pld_corpaction,0 as Security_earmark,0 as E_release_stock";
                    lcselect = lcselect + " FROM bsesettlement.security_balance )";
                    lcselect = lcselect + " GROUP BY refno,branchcode,rmcd, rmcd2, rel_manager,clientcode";
                    // Only clients whose remaining quantity after all deductions is above zero are
                    // kept; a client whose pledges equal the holding drops out.
                    lcselect = lcselect + " having (sum(holding) - sum(pledge)-sum(nvl(demattransfer,0)) - sum(securityblock) + sum(nvl(hld_corpaction,0)) - sum(nvl(pld_corpaction,0)) - sum(nvl(E_release_stock,0)) - sum(nvl(Security_earmark,0))) > 0 ";
                    lcselect = lcselect + " ) client2 ";
                    // Restricts the report to clients whose status column is 'A'.
                    lcselect = lcselect + " WHERE client1.clientcode = client2.clientcode and CLIENT_STATUS = 'A' ";
                    // The firm number is bound as a parameter, and the date text is appended
                    // straight after it.
                    lcselect = lcselect + " AND SHAREBL_DAY.REFNO(+) = " + AddBindParameter(loParameters, loLdcommon.gcFirmnumber) + lcFromdate;
                    // A batch number of -1 means no batch filter; any other value is an int, so it
                    // is written into the SQL as plain digits.
                    if (tnBatchnumber != -1)
                    {
                        lcselect = lcselect + " AND B.BATCHNUMBER = " + tnBatchnumber + " ";
                    }
                    // Each filter fragment is added with AND only when it is non-empty, so H00 and
                    // non-H branches run unfiltered here.
                    lcselect = lcselect + (lcCursubbranchcond != string.Empty ? " AND " + lcCursubbranchcond : "") + (lcCursubcond != string.Empty ? " AND " + lcCursubcond : "");
                    // A null sub-broker classification counts as 0, and classifications 0, 2 and 3
                    // are kept.
                    lcselect = lcselect + " and nvl(SubbrokerSebiclassification,0) in (0,2,3)";
                    lcselect = lcselect + "";
                    lcselect = lcselect + "";
                }
                else
                {
                    // Single-client shape: SHAREBL_DAY nets stock per branch, sub-broker and
                    // client, and CLIENT1 and CLIENT2 supply header fields and the summed
                    // quantities.
                    lcselect = lcselect + " SELECT /*+PARALLEL (TXNLEDG,DEGREE 8)PARALLEL (SHAREBL_DAY,DEGREE 8)*/ SHAREBL_DAY.refno, branchcode, CLIENT1.SUBBROKER,OPER_CD,CUR_OPERCD,GRP_OPERCD,INTRODUCER,RM_CODE,RM_CODE2,REL_MANAGER,";
                    lcselect = lcselect + " '' AS relationshipcode ,'' AS NATIONALIDNO,'' AS PASSPORTNO,'' AS DRVLICNO,'' AS VOTERSIDNO,TAXNO,clientname,address1,address2,address3,clienttype, ";
                    lcselect = lcselect + " website,panno,'' clientgroup,dob as DOB,serv_tax as servtax_cd,CLIENT2.clientcode,'' broker_bank,'' add_bank,'' accountref,";
                    lcselect = lcselect + " SEBIFILLERNO AS SEBIFILLERNO, pan_ucc2 AS PAN2, pan_ucc3 AS PAN3, district_cd AS PAN2_RELATION, state_cd AS PAN3_RELATION, upld_flg AS ADDR_UPLD_STATUS, clnt_app_flg AS CLNT_APP_FLG, '' GSTPAN_NOS, ";
                    lcselect = lcselect + " status as clientstatus, trandate FROM (";
                    lcselect = lcselect + " SELECT /*+PARALLEL (TXNLEDG,DEGREE 8)PARALLEL (SHAREBL_DAY,DEGREE 8)*/ refno,branchcode,subbroker clientsubbroker,";
                    lcselect = lcselect + " cltcode clientcode,";
                    // Holding minus pledge, worked out with the same DECODE rules as above and
                    // aliased as securityblock; the HAVING clause below keeps only positive
                    // results.
                    lcselect = lcselect + " sum(DECODE(RETTYPE,'BUY',DECODE(TAG,'1','1',qty),'S',-1*qty,'E',-1*qty)) - ";
                    lcselect = lcselect + " sum(DECODE(RETTYPE,'PLEDGE',Qty,'PLEDGEI',-1 * qty,0))";
                    lcselect = lcselect + " securityblock ";
                    lcselect = lcselect + " from bsesettlement.security_balance ";
                    lcselect = lcselect + " GROUP BY branchcode,subbroker,cltcode ";
                    lcselect = lcselect + " HAVING sum(DECODE(RETTYPE,'BUY',DECODE(TAG,'1','1',qty),'S',-1*qty,'E',-1*qty)) - ";
                    lcselect = lcselect + " sum(DECODE(RETTYPE,'PLEDGE',Qty,'PLEDGEI',-1 * qty,0)) > 0 ";
                    lcselect = lcselect + " ) SHAREBL_DAY, ";
                    lcselect = lcselect + " (SELECT '' as relationshipcode , nationalidno,passportno,drvlicno,voterside,taxno,clientcode,clientname,address1,address2,";
                    lcselect = lcselect + " address3,website,panno,";
                    lcselect = lcselect + " dob,";
                    lcselect = lcselect + " serv_tax,";
                    // Client type is recoded: C becomes '2', D becomes '3', and every other value
                    // becomes '1'.
                    lcselect = lcselect + " case when clienttype = 'C' then ";
                    lcselect = lcselect + " '2'";
                    lcselect = lcselect + " else case when clienttype = 'D' ";
                    lcselect = lcselect + " then '3' else '1' end end as clienttype ,";
                    lcselect = lcselect + " subbroker,oper_cd,cur_opercd,grp_opercd,introducer,rmcd AS RM_CODE, rmcd2 AS RM_CODE2, rel_manager as REL_MANAGER, ";
                    lcselect = lcselect + " rmcd,'' clientgroup,'' accountref,'' broker_bank,'' add_bank,status as clientstatus, trandate  ";
                    lcselect = lcselect + " ,PAN_UCC2 AS PAN2, PAN_UCC3 AS PAN3, district_cd AS PAN2_RELATION, state_cd AS PAN3_RELATION,  upld_flg AS ADDR_UPLD_STATUS, clnt_app_flg AS CLNT_APP_FLG  ";
                    lcselect = lcselect + " FROM clienthdr ) CLIENT1,";
                    lcselect = lcselect + " ( SELECT clientcode,sum(holding(+) - pledge(-)) avlstk,";
                    lcselect = lcselect + " sum(holding(+) - nvl(demattransfer,0) - nvl(securityblock,0) + nvl(hld_corpaction,0) - nvl(pld_corpaction,0) - nvl(security_earmark,0) - nvl(E_release_stock,0)) NetSell,sum(holding) as holding,sum(pledge) as pledge";
                    lcselect = lcselect + ",sum(nvl(hld_corpaction,0)) as hld_corpaction,sum(nvl(pld_corpaction,0)) as pld_corpaction,sum(nvl(Security_earmark,0)) as Security_earmark,sum(nvl(E_release_stock,0)) as E_release_stock";
                    lcselect = lcselect + " FROM ( SELECT branchcode,cltcode clientcode,";
                    lcselect = lcselect + " DECODE(RETTYPE,'BUY',DECODE(TAG,'1','1',qty),'S',-1*qty,'E',-1*qty) holding,";
                    lcselect = lcselect + " DECODE(RETTYPE,'PLEDGE',Qty,'PLEDGEI',-1 * qty,0) pledge,0 Security_Block,0 DematTransfer,0 as hld_corpaction,0 as pld_corpaction,0 as Security_earmark,0 as E_release_stock ";
                    lcselect = lcselect + " FROM bsesettlement.security_balance)";
                    lcselect = lcselect + " GROUP BY clientcode";
                    lcselect = lcselect + " having (sum(holding) - sum(pledge)-sum(nvl(demattransfer,0)) - sum(securityblock) + sum(nvl(hld_corpaction,0)) - sum(nvl(pld_corpaction,0)) - sum(nvl(E_release_stock,0)) - sum(nvl(Security_earmark,0))) > 0 ";
                    lcselect = lcselect + " ) CLIENT2 ";
                    lcselect = lcselect + " WHERE CLIENT1.CLIENTCODE = CLIENT2.CLIENTCODE ";
                    lcselect = lcselect + " AND SHAREBL_DAY.REFNO(+) = " + AddBindParameter(loParameters, loLdcommon.gcFirmnumber) + lcFromdate;
                    lcselect = lcselect + (lcCursubbranchcond != string.Empty ? " AND " + lcCursubbranchcond : "") + (lcCursubcond != string.Empty ? " AND " + lcCursubcond : "");
                    // The client code is placed in the SQL as a literal with each single quote
                    // doubled; for example, AB'C becomes 'AB''C'.
                    lcselect = lcselect + " AND CLTCODE = '" + tcClientcode.Replace("'", "''") + "')";
                    lcselect = lcselect + " and nvl(SubbrokerSebiclassification,0) in (0,2,3)";
                    // The (+) marker makes SHAREBL_DAY the optional side of this outer join to
                    // CLIENT1.
                    lcselect = lcselect + " AND SHAREBL_DAY.CLIENTCODE(+) = CLIENT1.CLIENTCODE ";
                    lcselect = lcselect + "";
                }
                // Filling data
                OracleCommand loCommand = new OracleCommand(lcselect, loLdcommon.gcConn);
                // Each :pN placeholder is matched to the parameter with the same name, which is
                // the name AddBindParameter returned when that placeholder was written.
                loCommand.BindByName = true;
                foreach (OracleParameter loParameter in loParameters)
                {
                    loCommand.Parameters.Add(loParameter);
                }
                // The adapter is kept on the shared object, so it stays reachable after this
                // method returns.
                loLdcommon.moDataadapter = new OracleDataAdapter(loCommand);
                int counter = loLdcommon.moDataadapter.Fill(loSecurityholding);


                // On success the message holds "OK," followed by the row count, for example
                // "OK,42".
                loLdcommon.gcErrormessage = "OK," + loSecurityholding.Rows.Count;

                // The connection is closed after the fill, so the caller must reopen it before
                // calling again, or the opening check will return null.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }

                return loSecurityholding;
            }
            catch (Exception processerr)
            {
                // Stays 0 when the stack trace carries no line information.
                int lnStacktrace = 0;
                // A "line N" text appears in a stack trace only when file and line details are
                // available for the frame.
                if (System.Text.RegularExpressions.Regex.IsMatch(processerr.StackTrace, @"line \d+"))
                {
                    System.Text.RegularExpressions.Match lnQuote = System.Text.RegularExpressions.Regex.Match(processerr.StackTrace, @"line \d+");
                    // The number from the first ":line N" match is parsed; if parsing fails,
                    // TryParse leaves the value at 0.
                    if (lnQuote.Index > 0)
                    {
                        // The number of the first ":line N" is read; a trace without one keeps 0.
                        Int32.TryParse(System.Text.RegularExpressions.Regex.Match(processerr.StackTrace, @":line (\d+)").Groups[1].Value, out lnStacktrace);
                    }
                }

                // For example, this yields "Method Description:<message>", then a newline, then
                // "Method Name:SebiClientStockReport Line No:0".
                loLdcommon.gcErrormessage = "Method Description:" + processerr.Message + Environment.NewLine + "Method Name:" + MethodInfo.GetCurrentMethod().Name + " Line No:" + lnStacktrace;
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // The log records the stack trace, the composed message, the firm number and
                // whatever SQL text was built before the failure.
                loLdcommon.WriteToErrorLog("SebiClientStockReport", processerr.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, "", lcselect);
                // Any failure gives null, and the reason is left in gcErrormessage for the caller.
                return null;
            }
        }

        /// <summary>
        /// Names come from the list's current size: with two entries already present, this adds p2
        /// and returns ":p2". Names stay unique only while entries are never removed from the list.
        /// </summary>
        private static string AddBindParameter(List<OracleParameter> toParameters, object toValue)
        {
            string lcName = "p" + toParameters.Count;
            toParameters.Add(new OracleParameter(lcName, toValue));
            return ":" + lcName;
        }
    }
}
