/*
 * Builds and runs one Oracle query that lists payment requests for the session's firm. The list is
 * narrowed by the session user's branch or code restrictions, an optional reference number, a
 * client code, a transaction mode, and either a date range or a filter supplied by the caller. The
 * method reads its connection, branch identifiers and filter flags from the ldclasslibrary session
 * passed in. It collects bind parameters in a list as the SQL text grows, binds them by name and
 * fills a DataTable through the session's data adapter. Every outcome is reported in
 * gcErrormessage, and every path after the first check closes the session connection, so the
 * caller must open it before each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using System.Data.OleDb;
using System.Text.RegularExpressions;
using System.Reflection;
using Ldcommon;
using System.Data.Odbc;
using System.Data.SqlClient;

// Description (Module) : This file has addon functions

/* Start of Function/Procedure Header Comment block
   1)Function Purpose    :  This function gets Payment request details
   2)Returns             :  Returns Payment request details
End of Function/Procedure Header Comment block
*/

namespace dalvezo
{
    public partial class rel
    {
        /// <summary>
        /// Returns the filled table, or null in four cases: the connection is not open, the process
        /// is 32-bit on a 64-bit system, no row matches, or an exception is raised. Callers must
        /// test for null rather than for an empty table. gcErrormessage is overwritten on every
        /// return path, and moDataadapter is replaced whenever the query runs.
        /// </summary>
        public DataTable Paymentrequest(DateTime tdStartdate, DateTime tdEnddate, ldclasslibrary loLdcommon, Int32 tnDatasessionid, string tcPaymentstatus,
                                             string tcMainString, Int32 tnEntirerefno, string tcReferencenumber, string tcUserName,string tcClientcode)
        {

            // Starts as null, so the error log written in the catch block records null when a
            // failure happens before any SQL text is built.
            string lcSqlstring = null;
            string lcAllowbranchesho = "";
            string lcAllowbranchescode = "";
            int i;
            DataTable loDataset;
            string lctrace ="";
            // Parameters are added in the order their clauses are built, which differs from their
            // order in the final text. For example, username is added before firmnumber but
            // appears after it. This is why the command binds them by name further down.
            List<OracleParameter> loParameters = new List<OracleParameter>();
            OracleCommand loCommand;


            try
            {
                // The connection is never opened here; it must arrive open from the caller. This
                // is the only failure path that leaves the connection as it was found, and it adds
                // the suffix -1 to the message.
                if (loLdcommon.gcConn.State != System.Data.ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = ldmessages.connmserr + "-1";

                    return null;
                }

                // A 32-bit process on a 64-bit system is refused with the suffix 205, and the
                // connection is closed before null is returned.
                if (Environment.Is64BitOperatingSystem)
                {

                    if (!Environment.Is64BitProcess)
                    {

                        loLdcommon.gcErrormessage = ldmessages.connmserr + "205";
                        //closing this connection given to the dataadapter

                        if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }

                        return null;

                    }
                  

                }

               
                    // Both restriction clauses stay empty unless the session's branch id starts
                    // with U and is not U-ALL, so any other branch id, and U-ALL itself, sees
                    // every branch of the firm. An empty gcBranchid makes Substring throw, which
                    // lands in the catch block and returns null.
                    lcAllowbranchesho = "";
                    lcAllowbranchescode = "";
                    if (loLdcommon.gcBranchid.Substring(0, 1) == "U")
                    {
                        if (loLdcommon.gcBranchid != "U-ALL")
                        {
                            if (loLdcommon.gnSubho == 1)
                            {
                                lcAllowbranchesho = " AND (";
                                // Joins the gaSubbranchho entries with OR inside one parenthesis
                                // and stops at the first blank entry. Each entry is pasted in as
                                // SQL text, so it must already be a valid IN list. For example,
                                // entries A and B followed by a blank give AND ( Branch in (A) OR
                                // Branch in (B) ).
                                for (i = 0; i <= loLdcommon.gaSubbranchho.Length - 1; i++)
                                {

                                    lcAllowbranchesho = lcAllowbranchesho + " Branch in (" + loLdcommon.gaSubbranchho[i] + ")";

                                    if ((i + 1) <= loLdcommon.gaSubbranchho.Length - 1)
                                    {
                                        if (loLdcommon.gaSubbranchho[i + 1].Trim() != string.Empty)
                                        {
                                            lcAllowbranchesho += " OR";
                                        }
                                        else
                                        {
                                            lcAllowbranchesho += " )";
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        lcAllowbranchesho += " )";
                                    }
                                }

                                // A second clause on client codes is built only when one of these
                                // code filters is set. The column it tests is chosen by the first
                                // flag equal to 1, in this order: family, subfamily, dealer,
                                // current dealer, cross dealer, team leader, introducer. A session
                                // with only the relationship flag set falls through to the Branch
                                // column.
                                if (loLdcommon.gnFamilyfilter == 1 || loLdcommon.gnSubFamilyfilter == 1 || loLdcommon.gnDealerfilter == 1 || loLdcommon.gnTeamleaderfilter == 1 || loLdcommon.gnIntroducerfilter == 1 || loLdcommon.gnRelationshipfilter == 1 || loLdcommon.gnCurDealerfilter == 1 || loLdcommon.gnCrossdealerfilter == 1)
                                {
                                    lcAllowbranchescode += " AND (";
                                    for (i = 0; i <= loLdcommon.gaSubbranchcode.Length - 1; i++)
                                    {
                                        if (loLdcommon.gnFamilyfilter == 1)
                                        {
                                            lcAllowbranchescode = lcAllowbranchescode + " Familycode in ( " + loLdcommon.gaSubbranchcode[i] + ")";
                                        }

                                        else if (loLdcommon.gnSubFamilyfilter == 1)
                                        {

                                            lcAllowbranchescode = lcAllowbranchescode + " Subbftc in ( " + loLdcommon.gaSubbranchcode[i] + ")";

                                        }

                                        else if (loLdcommon.gnDealerfilter == 1)
                                        {
                                            lcAllowbranchescode = lcAllowbranchescode + " DEALER_CODE in (" + loLdcommon.gaSubbranchcode[i] + ")";

                                        }

                                        else if (loLdcommon.gnCurDealerfilter == 1)
                                        {
                                            lcAllowbranchescode = lcAllowbranchescode + " Currentdealer in (" + loLdcommon.gaSubbranchcode[i] + ")";

                                        }

                                        else if (loLdcommon.gnCrossdealerfilter == 1)
                                        {
                                            // Cross dealer matches an entry against either the
                                            // dealer or the current dealer column. It is also the
                                            // only flag that keeps the branch clause out of the
                                            // query further down.
                                            lcAllowbranchescode = lcAllowbranchescode + " DEALER_CODE in (" + loLdcommon.gaSubbranchcode[i] + ") OR Currentdealer in (" + loLdcommon.gaSubbranchcode[i] + ")";

                                        }

                                        else if (loLdcommon.gnTeamleaderfilter == 1)
                                        {
                                            lcAllowbranchescode = lcAllowbranchescode + " Teamleader in ( " + loLdcommon.gaSubbranchcode[i] + ")";
                                        }

                                        else if (loLdcommon.gnIntroducerfilter == 1)
                                        {
                                            lcAllowbranchescode = lcAllowbranchescode + " Introducer in (" + loLdcommon.gaSubbranchcode[i] + ")";

                                        }
                                        else
                                        {
                                            lcAllowbranchescode = lcAllowbranchescode + " Branch in (" + loLdcommon.gaSubbranchcode[i] + ")";

                                        }

                                        // After the last entry, or before the first blank one, the
                                        // clause is closed with two extra alternatives. Since AND
                                        // binds tighter than OR, the text means either Crossfilter
                                        // = 9008, or Crossbranch = 9008 together with ccd.usercode
                                        // matching the session user name. The username parameter
                                        // is added only here, so it exists only when this text
                                        // does.
                                        if ((i + 1) <= loLdcommon.gaSubbranchcode.Length - 1 && loLdcommon.gaSubbranchcode[i + 1].Trim() != string.Empty)
                                        {
                                            lcAllowbranchescode += " OR";
                                        }
                                        else
                                        {
                                            lcAllowbranchescode = lcAllowbranchescode + " OR Crossfilter = 9008 OR Crossbranch = 9008 AND ccd.usercode = :username)";
                                            loParameters.Add(new OracleParameter("username", (object)tcUserName ?? DBNull.Value));

                                            break;
                                        }

                                    }
                                }


                            }
                            else
                            {
                                // Without the sub-HO flag, the restriction is the single branch
                                // list held in gcBranchcode, pasted in as text.
                                lcAllowbranchesho = " AND Branch in (" + loLdcommon.gcBranchcode + ")";
                            }
                        }
                    }

                loDataset = new System.Data.DataTable();

                // The outer select only relabels columns for display. The rows themselves come
                // from the inner distinct subquery that opens at the FROM below and closes after
                // all the filters have been appended.
                lcSqlstring = "SELECT PM.paymentreqno \"PaymentRequest#\" ,PM.DBRETREF \"DebitRefNo\",PM.CLIENTCODE \"ClientCode\",PM.DBNumber,PM.DBDate,PM.AMOUNT \"Amount\" ";
                lcSqlstring = lcSqlstring + ",PM.MODE \"TransactionMode\",DM.DOC_DESC \"DebitMode\",BM.Mest_Long_Desc \"Payment Status\", ";
                lcSqlstring = lcSqlstring + "PM.CLIENT_NAME \"Client Name\",BM.Mest_Code \"Payment Status Code\", ";
                lcSqlstring = lcSqlstring + "' ' \"Receipt#\",PM.CLIENTBANKNAME 'Client Bank',PM.CLIENTACCNO 'Client Account',";
                lcSqlstring = lcSqlstring + "SBT.SBT_DESC \"Branch\",ADM.ADDR8_MOBILE \"Mobile No.\",ADM.ADDR5_EMAIL1 \"Email ID\",";
                lcSqlstring = lcSqlstring + "PM.CHQDDNO \"Cheque Number\",PM.CHQDDDATE 'Cheque Date',PM.BANK_NAME \"Firm Bank Name\",PM.BRANCH_NAME \"Firm Branch\" ,";
                lcSqlstring = lcSqlstring + "PM.BANKACCOUNTNO,PM.IFSCCODE,PM.MICRCODE,PM.CREATEDBY 'Done By',";
                lcSqlstring = lcSqlstring + "PM.CREATEDATTIME 'Done On',PM.REFERENCENUMBER 'Reference Number' ,PM.ENTITYATTRIBUTE ,PM.ENTITYSTRING ,PM.SORTORDER,'' 'PaymentTypeCustom'";

                lcSqlstring = lcSqlstring + ",PM.LoginBy,PM.Loginbyatsource,PM.BSERRESPONSE,PM.UpdationRemarks,PM.RTAResponse,DM.Docu_Tran_Type,PM.trnid,PM.bankname from ";
                // DISTINCT collapses rows repeated by the joins below, so each payment request
                // appears once for each distinct combination of the selected columns.
                lcSqlstring = lcSqlstring + "(select Distinct PM.paymentreqno,PM.BANK_NAME,PM.BRANCH_NAME,PM.TRNID,PM.DBRETREF, (PM.CLIENTCODE) CLIENTCODE,pm.DBNumber,pm.DBDate,PM.AMOUNT,";
                lcSqlstring = lcSqlstring + "PM.MODE,1 as CHQDDMODE,PM.PAYMENTSTATUS ,PM.CLIENT_NAME,PM.CHQDDNO,PM.CHQDDDATE,IFSCCODE,PM.MICRCODE,";
                lcSqlstring = lcSqlstring + "PM.CLIENTBANKNAME,PM.CLIENTACCNO,PM.CREATEDBY,PM.CREATEDATTIME,";
                lcSqlstring = lcSqlstring + "PM.REFERENCENUMBER,PM.ENTITYATTRIBUTE,PM.BANKACCOUNTNO,";
                lcSqlstring = lcSqlstring + "PM.ENTITYSTRING,COALESCE(PM.branchcode,CCD.USERCODE) \"BRANCHCODE\",";
                lcSqlstring = lcSqlstring + "PM.SORTORDER,PM.AGENCYBRANCH,'' 'PaymentTypeCustom',PM.LoginBy,PM.Loginbyatsource,PM.BSERRESPONSE,PM.UpdationRemarks,PM.RTAResponse,'D' Docu_Tran_Type from Paymentrequest PM ";
                lcSqlstring = lcSqlstring + "INNER JOIN CLIENT1 CLI ON Pm.CLIENTCODE = CLI.CLIENT_CODE ";

                // Joins the custodian details row with the highest TRNID among rows dated at or
                // before the request's creation time, so the user code reflects the assignment in
                // force when the request was made. The code id it matches switches on CODEID. The
                // LEFT join keeps requests without such a row, and the COALESCE above falls back
                // to that user code only when PM.branchcode is null.
                lcSqlstring = lcSqlstring + "LEFT OUTER JOIN CUSTODIANDETAILS CCD ON Pm.CLIENTCODE  = CCD.CUSTOMERCODEID AND CCD.PTABLE_CODEID = (Case when CODEID = 4269 THEN 8524 else 8053 end) ";
                lcSqlstring = lcSqlstring + " AND CCD.TRNID = (select max(TRNID) FROM CUSTODIANDETAILS CCD2 where CCD2.PTABLE_CODEID = (Case when CODEID = 4269 THEN 8524 else 8053 end) AND CCD2.CUSTOMERCODEID = CCD.CUSTOMERCODEID AND DATE_TIME<=PM.CREATEDATTIME) ";
                lcSqlstring = lcSqlstring + " LEFT OUTER JOIN CODEMASTER DM ON PM.DEBITMODEID = dm.ptable_codeid ";
                lcSqlstring = lcSqlstring + " LEFT OUTER JOIN CODEMASTER BM ON PM.PAYMENTSTATUS = BM.ptable_codeid ";
                // Unlike the custodian join, the address and subbranch joins are inner. A request
                // with no matching communication address or subbranch row is therefore dropped
                // from the list.
                lcSqlstring = lcSqlstring + " INNER JOIN ADDRESSMASTER ADM ON PM.CLIENTCODE = ADM.ADD1_DEALER_PARTICIPANT_CODE AND PM.BRANCHCODE = ADM.ADD3_SUBBROKER_BRANCH ";
                lcSqlstring = lcSqlstring + " AND ADM.ADD1_ADDRESSTYPE = '" + ldconstants.gc_adr_com + "' ";
                lcSqlstring = lcSqlstring + " AND ADM.DFLAG <> 'D' ";
                // Keeps only the address row with the highest trnid among non-deleted
                // communication addresses for the same client, branch and firm that carry the
                // latest DATE_TIME for that combination. Older address versions therefore do not
                // multiply the rows.
                lcSqlstring = lcSqlstring + " AND adm.trnid = (select max(trnid) from addressmaster ADM2  WHERE ADM2.ADD1_DEALER_PARTICIPANT_CODE = ADM.ADD1_DEALER_PARTICIPANT_CODE AND ADM2.ADD3_SUBBROKER_BRANCH = ADM.ADD3_SUBBROKER_BRANCH AND upper(ADM2.FIRMNUMBER) = upper(adm.FIRMNUMBER) AND upper(ADM2.ADD1_ADDRESSTYPE) = upper('" + ldconstants.gc_adr_com + "') and DFLAG <> 'D' AND ADM2.DATE_TIME = (SELECT MAX(ADM3.DATE_TIME) FROM ADDRESSMASTER ADM3 WHERE upper(ADM2.ADD1_DEALER_PARTICIPANT_CODE) = upper(ADM3.ADD1_DEALER_PARTICIPANT_CODE) and upper(ADM2.ADD3_SUBBROKER_BRANCH) = upper(ADM3.ADD3_SUBBROKER_BRANCH) AND upper(ADM2.ADD1_ADDRESSTYPE) = upper(ADM3.ADD1_ADDRESSTYPE) and DFLAG <> 'D' AND ADM2.FIRMNUMBER = ADM3.FIRMNUMBER)) ";
                // Only subbranch rows downloaded or created after that address row's DATE_TIME
                // qualify.
                lcSqlstring = lcSqlstring + " INNER JOIN SUBBRANCH SBT ON PM.BRANCHCODE = SBT.SBT_BRCODE AND (SBT.SBT_LASTDOWNLOADDATE > ADM.DATE_TIME OR SBT.SBT_CREATEDATE > ADM.DATE_TIME )";
                // Request numbers listed in a code master value are left out. The firm number is
                // always bound, and a null gcFirmnumber is sent as DBNull.
                lcSqlstring = lcSqlstring + "Where PM.paymentreqno NOT IN ( SELECT VALUE currpaymentrequestno FROM codemaster WHERE ptable_codeid = '4216' AND ptable_code = '4216' ) AND ";
                lcSqlstring = lcSqlstring + " PM.FIRMNUMBER = :firmnumber ";
                loParameters.Add(new OracleParameter("firmnumber", (object)loLdcommon.gcFirmnumber ?? DBNull.Value));

                // Appended unconditionally; it is empty unless the code clause was built above.
                lcSqlstring = lcSqlstring + lcAllowbranchescode;

                // A zero tnEntirerefno restricts the list to one reference number whose
                // RESPONSECODE is null or N, with any * in the given reference replaced by %. Any
                // other value lists all references. A null tcReferencenumber throws here and ends
                // in the catch block.
                if (tnEntirerefno == 0)
                {
                    lcSqlstring = lcSqlstring + " AND NVL(PM.RESPONSECODE,'N') = 'N' AND PM.REFERENCENUMBER = :referencenumber ";
                    loParameters.Add(new OracleParameter("referencenumber", tcReferencenumber.Replace("*", "%")));
                }

                // The branch clause is left out whenever the cross dealer flag is on, so those
                // users are limited only by the code clause.
                if (string.IsNullOrEmpty(lcAllowbranchesho) == false && loLdcommon.gnCrossdealerfilter == 0)
                {
                    lcSqlstring = lcSqlstring + " " + lcAllowbranchesho + " ";
                }
                
                if (string.IsNullOrEmpty(tcClientcode) == false)
                {
                    lcSqlstring = lcSqlstring + " And  PM.CLIENTCODE = :clientcode";
                    loParameters.Add(new OracleParameter("clientcode", tcClientcode));
                }
                // A * in tcPaymentstatus skips this filter; any other value is bound and compared
                // with PM.MODE.
                if (tcPaymentstatus != "*")
                {
                    lcSqlstring = lcSqlstring + " AND PM.MODE = :paymentstatus";
                    loParameters.Add(new OracleParameter("paymentstatus", (object)tcPaymentstatus ?? DBNull.Value));
                }
                // A blank tcMainString selects the date range, with both ends inclusive and sent
                // as yyyy-MM-dd text. Otherwise the caller's string is pasted in as SQL instead.
                // It must then begin with its own AND, and no date range is applied.
                if (string.IsNullOrWhiteSpace(tcMainString))
                {
                    lcSqlstring = lcSqlstring + " and PM.PaymentRequestdate BETWEEN to_date('" + tdStartdate.ToString("yyyy-MM-dd") + "','yyyy-MM-dd') AND to_date('" + tdEnddate.ToString("yyyy-MM-dd") + "','yyyy-MM-dd') ";
                }
                else
                {
                    lcSqlstring += tcMainString;
                }

                // Closes the inner subquery opened after FROM and names it, so every filter above
                // applies inside the subquery.
                lcSqlstring += " )";
                lcSqlstring += " Paymentrequest";

                // BindByName makes the command match parameters by their :names rather than by
                // position, which the out-of-order list built above depends on.
                loCommand = new OracleCommand(lcSqlstring, loLdcommon.gcConn);
                loCommand.BindByName = true;
                loCommand.Parameters.AddRange(loParameters.ToArray());

                // The adapter is stored on the session, replacing any earlier one. Fill uses the
                // already open connection and leaves it open, so the connection is closed
                // explicitly below.
                loLdcommon.moDataadapter = new OracleDataAdapter(loCommand);
                loLdcommon.moDataadapter.Fill(loDataset);

                // No rows gives null with a message, not an empty table.
                if (loDataset.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "No Payment Details Found";
                    //closing this connection given to the dataadapter

                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }



                    return null;
                }

                //setting the table name
                loDataset.TableName = "paymentrequest";
                // Success is also reported through gcErrormessage, as a row count.
                loLdcommon.gcErrormessage = "Total No. of Rows Found:- " + loDataset.Rows.Count.ToString();

                //closing this connection given to the dataadapter

                if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }

                return loDataset;
            }
            catch (Exception loErr)
            {

                lctrace = string.Empty;
                
                // Keeps the stack trace text starting six characters past the first occurrence of
                // line, but only when that word is not at the very start. In every other case the
                // trace part of the message stays empty.
                if (Regex.IsMatch(loErr.StackTrace, @"line"))
                {
                    if(Regex.Match(loErr.StackTrace, @"line").Index > 0)
                    {
                        lctrace = Convert.ToString(loErr.StackTrace.Substring(loErr.StackTrace.IndexOf("line",0)+6));
                    }
                    
                }

                // The method name in the message comes from reflection at run time, so it follows
                // any rename of this method. The log entry below uses a fixed label instead.
                loLdcommon.gcErrormessage = "Error:- " + loErr.Message + Environment.NewLine + "Error in tcMethodname:- " + MethodBase.GetCurrentMethod().Name + "  " + lctrace ;


                // Logs whatever SQL text was built before the failure, or null if none was built.
                loLdcommon.WriteToErrorLog("GetPaymentreq", loErr.StackTrace, loLdcommon.gcErrormessage, "", "NA", lcSqlstring);
                //closing this connection given to the dataadapter

                if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                {
                    // Like every other exit after the first check, the error path closes the
                    // session connection before returning null.
                    loLdcommon.gcConn.Close();
                }


                return null;
            }
        }

    }
}
