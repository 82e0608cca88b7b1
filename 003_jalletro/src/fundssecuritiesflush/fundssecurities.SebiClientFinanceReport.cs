/*
 * Builds and runs an Oracle query that reports, for each client, the payment amounts in a date
 * range along with the client's identity, Aadhaar status and bank details. It returns them as a
 * DataTable. The caller must open loLdcommon.gcConn first. The method uses that connection, stores
 * the adapter in loLdcommon.moDataadapter, and closes the connection before it returns, except
 * when the connection was never open. The query is filtered by a branch list taken from
 * loLdcommon's branch fields, by firm number, optionally by a batch number or a single client
 * code, and by status flags. After the table is filled, four encrypted bank columns are decrypted
 * in place on selected rows. Failures come back as null, with the reason in
 * loLdcommon.gcErrormessage.
 */
using System;
using System.Data;

using System.Text.RegularExpressions;

namespace fundssecuritiesflush
{
    public partial class fundssecurities
    {
        public DataTable SebiClientFinanceReport(Ldcommon.ldclasslibrary loLdcommon, DateTime tdStartTransactiondate, int tnBatchnumber, string tcClientcode, DateTime tdEndTransactiondate)
        {
            // Declared outside the try so the catch can pass whatever SQL was built so far to the
            // error log; it is still empty if the failure happens before the query is assembled.
            string lcSql = string.Empty;
            try
            {
                // The caller must have opened the connection already. When it is not open, the
                // method returns null without touching it, and gcErrormessage carries the reason.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Connection Failed to open";
                    return null;
                }
                else if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
                {
                    // Only a 32-bit process on a 64-bit OS is refused. On a 32-bit OS the check
                    // passes. Unlike the branch above, the connection is open here, so it is
                    // closed before returning.
                    loLdcommon.gcErrormessage = "BFA - Oltp Utilities cannot be run on 32-Bit platform";
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    return null;
                }
                // Both lists stay empty unless gcBranchid starts with "L" and is not "L000". An
                // empty gcBranchid makes Substring throw, and the catch turns that into a null
                // return.
                string lcStrBranchCodeH = string.Empty;
                string lcStrSubBranchCode = string.Empty;
                if (loLdcommon.gcBranchid.Substring(0, 1) == "L")
                {
                    if (loLdcommon.gcBranchid != "L000")
                    {
                        if (loLdcommon.gnSubho == 1)
                        {
                            int i = 1;
                            // Builds a parenthesised, quoted, comma-separated list from
                            // gaSubbranchho and stops at the first blank entry after the current
                            // one. For ["B1","B2",""], i=0 adds 'B1' then a comma because "B2" is
                            // not blank. i=1 adds 'B2', sees "" next, closes with ")" and breaks,
                            // giving ('B1','B2').
                            lcStrBranchCodeH = "(";
                            for (i = 0; i <= loLdcommon.gaSubbranchho.Length - 1; i++)
                            {
                                lcStrBranchCodeH += "'" + loLdcommon.gaSubbranchho[i] + "'";
                                if (i + 1 <= loLdcommon.gaSubbranchho.Length - 1)
                                {
                                    if (loLdcommon.gaSubbranchho[i + 1].Trim() != string.Empty)
                                    {
                                        lcStrBranchCodeH += ",";
                                    }
                                    else
                                    {
                                        lcStrBranchCodeH += ")";
                                        break;
                                    }
                                }
                                else
                                {
                                    // Reached on the last array element, so a list with no blank
                                    // entries still gets its closing parenthesis.
                                    lcStrBranchCodeH += ")";
                                }
                            }
                            // The sub-branch list is built only when at least one of these seven
                            // filter flags is 1. The list itself does not depend on which flag is
                            // set.
                            if (loLdcommon.gnFamilyfilter == 1 || loLdcommon.gnSubFamilyfilter == 1 || loLdcommon.gnDealerfilter == 1 || loLdcommon.gnTeamleaderfilter == 1 || loLdcommon.gnIntroducerfilter == 1 || loLdcommon.gnRelationshipfilter == 1 || loLdcommon.gnCurDealerfilter == 1)
                            {
                                i = 0;
                                lcStrSubBranchCode += "(";
                                for (i = 0; i <= loLdcommon.gaSubbranchcode.Length - 1; i++)
                                {
                                    // Every branch of this chain appends the same quoted
                                    // gaSubbranchcode entry, so which flag matched changes nothing
                                    // in the result.
                                    if (loLdcommon.gnFamilyfilter == 1)
                                    {
                                        lcStrSubBranchCode += "'" + loLdcommon.gaSubbranchcode[i] + "'";
                                    }
                                    else if (loLdcommon.gnSubFamilyfilter == 1)
                                    {
                                        lcStrSubBranchCode += "'" + loLdcommon.gaSubbranchcode[i] + "'";
                                    }
                                    else if (loLdcommon.gnDealerfilter == 1)
                                    {
                                        lcStrSubBranchCode += "'" + loLdcommon.gaSubbranchcode[i] + "'";
                                    }
                                    else if (loLdcommon.gnCurDealerfilter == 1)
                                    {
                                        lcStrSubBranchCode += "'" + loLdcommon.gaSubbranchcode[i] + "'";
                                    }
                                    else if (loLdcommon.gnTeamleaderfilter == 1)
                                    {
                                        lcStrSubBranchCode += "'" + loLdcommon.gaSubbranchcode[i] + "'";
                                    }
                                    else if (loLdcommon.gnIntroducerfilter == 1)
                                    {
                                        lcStrSubBranchCode += "'" + loLdcommon.gaSubbranchcode[i] + "'";
                                    }
                                    else
                                    {
                                        lcStrSubBranchCode += "'" + loLdcommon.gaSubbranchcode[i] + "'";
                                    }
                                    // Same termination rule as the branch list: a blank next entry
                                    // closes the list early, and the last element closes it
                                    // otherwise.
                                    if (i + 1 <= loLdcommon.gaSubbranchcode.Length - 1)
                                    {
                                        if (loLdcommon.gaSubbranchcode[i + 1].Trim() != string.Empty)
                                        {
                                            lcStrSubBranchCode += ",";
                                        }
                                        else
                                        {
                                            lcStrSubBranchCode += ")";
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        lcStrSubBranchCode += ")";
                                    }
                                }
                            }
                        }
                        else
                        {
                            // When gnSubho is not 1, the list holds just the user's own branch
                            // code, for example ('B7').
                            lcStrBranchCodeH = "('" + loLdcommon.gcBranchcode + "')";
                        }
                    }
                }
                DataTable loDtTemp = new DataTable();
                string lcparameters = "";
                // Both dates are formatted as two-digit day, abbreviated month name and four-digit
                // year, quoted and followed by a comma. The month abbreviation comes from the
                // current culture.
                lcparameters = "'" + tdStartTransactiondate.ToString("dd/MMM/yyyy") + "',";
                lcparameters += "'" + tdEndTransactiondate.ToString("dd/MMM/yyyy") + "',";
                // A missing client code selects the all-clients query, which returns the full set
                // of bank columns. A given client code selects a narrower query bound to
                // :pClientcode.
                if (string.IsNullOrEmpty(tcClientcode))
                {
                    lcSql = "SELECT";
                    lcSql += " A.FIRMNUMBER,";
                    lcSql += " A.BRANCHCODE,";
                    // In Oracle '' is NULL and DECODE treats two NULLs as equal, so a client with
                    // no FAMILYHO shows '*' instead of NULL. SUBHO below is handled the same way.
                    lcSql += " DECODE(A.FAMILYHO,'','*',A.FAMILYHO)FAMILYHO,";
                    lcSql += " C.BANKBRANCH BANKBRANCH,";
                    lcSql += " C.BANKCODE BANKCODE,";
                    lcSql += " C.BANKSWIFTNO BANKSWIFTNO,";
                    lcSql += " C.BANKADDRESS1 BANKADDRESS1,";
                    lcSql += " C.BANKADDRESS3 BANKADDRESS3,";
                    lcSql += " C.BANKRTGSNEFTCODE BANKRTGSNEFTCODE,";
                    lcSql += " C.BANKADDRESS4 BANKADDRESS4,";
                    lcSql += " C.BANKCITY BANKCITY,";
                    lcSql += " C.BANKSTATE BANKSTATE,";
                    lcSql += " C.BANKPIN BANKPIN,";
                    lcSql += " C.BANKCOUNTRY BANKCOUNTRY,";
                    lcSql += " C.BANKREMARKS BANKREMARKS,";
                    lcSql += " C.BANKACCTYPE BANKACCTYPE,";
                    lcSql += " C.BANKIFSCCODE BANKIFSCCODE,";
                    lcSql += " C.BANKNEFTIFSCCODE BANKNEFTIFSCCODE,";
                    lcSql += " C.BANKPRIMARY BANKPRIMARY,";
                    lcSql += " C.BANKUPIRESCODE BANKUPIRESCODE,";
                    lcSql += " C.BANKSTMTCRNO BANKSTMTCRNO,";
                    lcSql += " C.BANKSTMTDRNO BANKSTMTDRNO,";
                    lcSql += " C.BANKSTMTCRNOUSED BANKSTMTCRNOUSED,";
                    lcSql += " C.BANKSTMTDRNOUSED BANKSTMTDRNOUSED,";
                    lcSql += " C.BANKBRANCHHO BANKBRANCHHO,";
                    lcSql += " C.BANKCODEHO BANKCODEHO,";
                    lcSql += " C.BANKSWIFTNOHO BANKSWIFTNOHO,";
                    lcSql += " C.BANKADDRESS1HO BANKADDRESS1HO,";
                    lcSql += " C.BANKADDRESS3HO BANKADDRESS3HO,";
                    lcSql += " C.BANKRTGSNEFTCODEHO BANKRTGSNEFTCODEHO,";
                    lcSql += " C.BANKADDRESS4HO BANKADDRESS4HO,";
                    lcSql += " C.BANKCITYHO BANKCITYHO,";
                    lcSql += " C.BANKSTATEHO BANKSTATEHO,";
                    lcSql += " C.BANKACCTYPEHO BANKACCTYPEHO,";
                    lcSql += " C.BANKIFSCCODEHO BANKIFSCCODEHO,";
                    lcSql += " C.BANKNEFTIFSCCODEHO BANKNEFTIFSCCODEHO,";
                    lcSql += " DECODE(A.SUBHO,'','*',A.SUBHO)SUBHO,";
                    // Asterisks are stripped from the stored name before it is returned as
                    // CLIENTNAME.
                    lcSql += " REPLACE(A.SUBBROKERNAME,'*','') CLIENTNAME,";
                    lcSql += " A.CLIENTCODE UCC,";
                    lcSql += " A.AADHAARIDENTIFIER UID,";
                    lcSql += " A.PAN ,";
                    // Each scalar subquery must return at most one row per client. A second
                    // matching row makes Oracle raise an error, which ends in the catch and a null
                    // result.
                    lcSql += " (SELECT SEGMENTLEVEL1 FROM TBLSEGMENT WHERE SEGMENTCODE=B.SEGMENT)BUSINESSTYPE,";
                    // Only 'R' rows add to the total, because DECODE gives 1 for 'R' and 0
                    // otherwise. For R 100, D 40 and R 25.5 the total is 125.5, rounded to 5
                    // decimals.
                    lcSql += " Round(SUM(DECODE(B.RSTYPE,'R',1,0)*B.PAYAMOUNT),5)TOTAMOUNT,";
                    lcSql += " (SELECT AADHAAR_PAN_LINKING_STATUS FROM TBLSEBI_AADHAARPANLINKING_FLIP_LOG WHERE CLIENTCODE=A.CLIENTCODE and VALIDATETASKTYPE='D' )AADHAARPANLINKINGSTATUS,";
                    lcSql += " (SELECT AADHAAR_SEEDING_STATUS FROM TBLSEBI_AADHAARUCCLINKING_FLIP_LOG WHERE CLIENTCODE=A.CLIENTCODE AND VALIDATETASKTYPE='D' )AADHAARSEEDINGSTATUS,";
                    lcSql += " (SELECT SUBBROKERNAME FROM VW_SUBBROKERHO WHERE SUBBROKER=A.FAMILYHO)FAMILYNAME,";
                    lcSql += " (SELECT SUBBROKERNAME FROM VW_SUBBROKERHO WHERE SUBBROKER=A.SUBHO)SUBNAME,";
                    lcSql += " (SELECT BANKNAME FROM TBLBANKMASTER WHERE BANKCODE=C.BANKCODE)BANKNAME,";
                    lcSql += " C.BANKACCNO BANKACCNO,";
                    lcSql += " C.BANKACCNOHO BANKACCNOHO,";
                    lcSql += " C.BANKADDRESS2 BANKADDRESS2,";
                    lcSql += " C.BANKADDRESS2HO BANKADDRESS2HO";
                    // The three tables are joined on firm number, branch code and sub-broker, so
                    // each payment row is repeated once for every bank row of the same client.
                    lcSql += " FROM TBLACCOUNTLEDGER A,TBLPAYMENT B,TBLBANK C";
                    lcSql += " WHERE A.FIRMNUMBER=B.FIRMNUMBER ";
                    lcSql += " AND A.FIRMNUMBER=C.FIRMNUMBER ";
                    lcSql += " AND A.BRANCHCODE=B.BRANCHCODE";
                    lcSql += " AND A.BRANCHCODE=C.BRANCHCODE";
                    lcSql += " AND A.SUBBROKER=B.SUBBROKER";
                    lcSql += " AND A.SUBBROKER=C.SUBBROKER";
                    lcSql = lcSql + " AND (B.FIRMNUMBER,B.BRANCHCODE,B.SUBBROKER) IN (SELECT FIRMNUMBER,BRANCHCODE,SUBBROKER FROM TBLACCOUNTLEDGER WHERE BRANCHCODE IN " + lcStrBranchCodeH + lcStrSubBranchCode;
                    lcSql += " )";
                    // Keeps only 'D' and 'R' payment types and drops settlement payments. Only the
                    // all-clients query also limits bank rows to CRDRFLAG 'D'.
                    lcSql += " AND B.RSTYPE IN ('D','R')";
                    lcSql += " AND B.PAYTYPE != 'SETTLEMENT'";
                    lcSql += " AND C.CRDRFLAG='D'";
                    lcSql = lcSql + " AND A.FIRMNUMBER = :pFirmnumber" + lcparameters;
                    // Passing -1 means no batch filter. The number is appended as literal text
                    // rather than bound.
                    if (tnBatchnumber != -1)
                    {
                        lcSql = lcSql + " AND BATCHNUMBER = " + tnBatchnumber + " ";
                    }
                    // Drops payment rows that are both in status 6 and marked DELETION, and drops
                    // ledger entries in status 6.
                    lcSql += " AND NOT(B.STATUS=6 AND B.UNCLEREASON='DELETION')";
                    lcSql += " AND A.STATUS != 6";
                    // Every non-aggregated column in the SELECT, including B.SEGMENT used by the
                    // BUSINESSTYPE subquery, has to appear here or Oracle rejects the query. New
                    // output columns must be added in both places.
                    lcSql += " GROUP BY";
                    lcSql += " A.FIRMNUMBER,";
                    lcSql += " A.BRANCHCODE,";
                    lcSql += " A.FAMILYHO,";
                    lcSql += " A.SUBHO,";
                    lcSql += " A.SUBBROKERNAME,";
                    lcSql += " A.CLIENTCODE,";
                    lcSql += " B.SEGMENT,";
                    lcSql += " A.AADHAARIDENTIFIER,";
                    lcSql += " A.PAN,";
                    lcSql += " C.BANKCODE,";
                    lcSql += " C.BANKBRANCH,";
                    lcSql += " C.BANKACCNO,";
                    lcSql += " C.BANKSWIFTNO,";
                    lcSql += " C.BANKADDRESS1,";
                    lcSql += " C.BANKADDRESS2,";
                    lcSql += " C.BANKADDRESS3,";
                    lcSql += " C.BANKRTGSNEFTCODE,";
                    lcSql += " C.BANKADDRESS4,";
                    lcSql += " C.BANKCITY,";
                    lcSql += " C.BANKSTATE,";
                    lcSql += " C.BANKPIN,";
                    lcSql += " C.BANKCOUNTRY,";
                    lcSql += " C.BANKREMARKS,";
                    lcSql += " C.BANKACCTYPE,";
                    lcSql += " C.BANKIFSCCODE,";
                    lcSql += " C.BANKNEFTIFSCCODE,";
                    lcSql += " C.BANKPRIMARY,";
                    lcSql += " C.BANKUPIRESCODE,";
                    lcSql += " C.BANKSTMTCRNO,";
                    lcSql += " C.BANKSTMTDRNO,";
                    lcSql += " C.BANKSTMTCRNOUSED,";
                    lcSql += " C.BANKSTMTDRNOUSED,";
                    lcSql += " C.BANKBRANCHHO,";
                    lcSql += " C.BANKACCNOHO,";
                    lcSql += " C.BANKCODEHO,";
                    lcSql += " C.BANKSWIFTNOHO,";
                    lcSql += " C.BANKADDRESS1HO,";
                    lcSql += " C.BANKADDRESS2HO,";
                    lcSql += " C.BANKADDRESS3HO,";
                    lcSql += " C.BANKRTGSNEFTCODEHO,";
                    lcSql += " C.BANKADDRESS4HO,";
                    lcSql += " C.BANKCITYHO,";
                    lcSql += " C.BANKSTATEHO,";
                    lcSql += " C.BANKACCTYPEHO,";
                    lcSql += " C.BANKIFSCCODEHO,";
                    lcSql += " C.BANKNEFTIFSCCODEHO,";
                    lcSql += " C.BANKPRIMARYHO,";
                    lcSql += " C.BANKUPIRESCODEHO,";
                    lcSql += " C.BANKSTMTCRNOHO,";
                    lcSql += " C.BANKSTMTDRNOHO,";
                    lcSql += " C.BANKSTMTCRNOUSEDHO,";
                    lcSql += " C.BANKSTMTDRNOUSEDHO";
                }
                else
                {
                    // Same structure as the all-clients query but with fewer bank columns. Its
                    // GROUP BY is correspondingly shorter and must stay in step with this SELECT
                    // list.
                    lcSql = "SELECT";
                    lcSql += " A.FIRMNUMBER,";
                    lcSql += " A.BRANCHCODE,";
                    lcSql += " DECODE(A.FAMILYHO,'','*',A.FAMILYHO)FAMILYHO,";
                    lcSql += " DECODE(A.SUBHO,'','*',A.SUBHO)SUBHO,";
                    lcSql += " REPLACE(A.SUBBROKERNAME,'*','') CLIENTNAME,";
                    lcSql += " A.CLIENTCODE UCC,";
                    lcSql += " A.AADHAARIDENTIFIER UID,";
                    lcSql += " A.PAN ,";
                    lcSql += " (SELECT SEGMENTLEVEL1 FROM TBLSEGMENT WHERE SEGMENTCODE=B.SEGMENT)BUSINESSTYPE,";
                    lcSql += " Round(SUM(DECODE(B.RSTYPE,'R',1,0)*B.PAYAMOUNT),5)TOTAMOUNT,";
                    lcSql += " (SELECT AADHAAR_PAN_LINKING_STATUS FROM TBLSEBI_AADHAARPANLINKING_FLIP_LOG WHERE CLIENTCODE=A.CLIENTCODE and VALIDATETASKTYPE='D' )AADHAARPANLINKINGSTATUS,";
                    lcSql += " (SELECT AADHAAR_SEEDING_STATUS FROM TBLSEBI_AADHAARUCCLINKING_FLIP_LOG WHERE CLIENTCODE=A.CLIENTCODE AND VALIDATETASKTYPE='D' )AADHAARSEEDINGSTATUS,";
                    lcSql += " (SELECT SUBBROKERNAME FROM VW_SUBBROKERHO WHERE SUBBROKER=A.FAMILYHO)FAMILYNAME,";
                    lcSql += " (SELECT SUBBROKERNAME FROM VW_SUBBROKERHO WHERE SUBBROKER=A.SUBHO)SUBNAME,";
                    lcSql += " (SELECT BANKNAME FROM TBLBANKMASTER WHERE BANKCODE=C.BANKCODE)BANKNAME,";
                    lcSql += " C.BANKACCNO BANKACCNO,";
                    lcSql += " C.BANKACCNOHO BANKACCNOHO,";
                    lcSql += " C.BANKADDRESS2 BANKADDRESS2,";
                    lcSql += " C.BANKADDRESS2HO BANKADDRESS2HO";
                    lcSql += " FROM TBLACCOUNTLEDGER A,TBLPAYMENT B,TBLBANK C";
                    lcSql += " WHERE A.FIRMNUMBER=B.FIRMNUMBER ";
                    lcSql += " AND A.FIRMNUMBER=C.FIRMNUMBER ";
                    lcSql += " AND A.BRANCHCODE=B.BRANCHCODE";
                    lcSql += " AND A.BRANCHCODE=C.BRANCHCODE";
                    lcSql += " AND A.SUBBROKER=B.SUBBROKER";
                    lcSql += " AND A.SUBBROKER=C.SUBBROKER";
                    lcSql = lcSql + " AND (B.FIRMNUMBER,B.BRANCHCODE,B.SUBBROKER) IN (SELECT FIRMNUMBER,BRANCHCODE,SUBBROKER FROM TBLACCOUNTLEDGER WHERE BRANCHCODE IN " + lcStrBranchCodeH + lcStrSubBranchCode;
                    lcSql += " )";
                    lcSql += " AND B.RSTYPE IN ('D','R')";
                    lcSql += " AND B.PAYTYPE != 'SETTLEMENT'";
                    lcSql = lcSql + " AND A.FIRMNUMBER = :pFirmnumber" + lcparameters;
                    // Restricts the report to the one client whose code is bound below.
                    lcSql += " AND A.CLIENTCODE = :pClientcode";
                    lcSql += " AND NOT(B.STATUS=6 AND B.UNCLEREASON='DELETION')";
                    lcSql += " AND A.STATUS != 6";
                    lcSql += " GROUP BY A.FIRMNUMBER,A.BRANCHCODE,A.FAMILYHO,A.SUBHO,A.SUBBROKERNAME,A.CLIENTCODE,B.SEGMENT,A.AADHAARIDENTIFIER,A.PAN,C.BANKCODE,C.BANKACCNO,C.BANKACCNOHO,C.BANKADDRESS2,C.BANKADDRESS2HO";
                }
                // The adapter is kept on loLdcommon rather than in a local variable, so it stays
                // reachable after the call.
                loLdcommon.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcSql, loLdcommon.gcConn);
                // BindByName makes ODP.NET match parameters by their :name rather than by the
                // order they are added, so the optional client-code parameter can follow the firm
                // number safely.
                loLdcommon.moDataadapter.SelectCommand.BindByName = true;
                loLdcommon.moDataadapter.SelectCommand.Parameters.Add("pFirmnumber", loLdcommon.gcFirmnumber);
                // The client-code parameter is added only when the SQL contains :pClientcode,
                // keeping the bound names and the placeholders in step.
                if (!string.IsNullOrEmpty(tcClientcode))
                {
                    loLdcommon.moDataadapter.SelectCommand.Parameters.Add("pClientcode", tcClientcode);
                }
                int lnrowcount = loLdcommon.moDataadapter.Fill(loDtTemp);
                string lcclientname = string.Empty;
                string lcbanknumber = string.Empty;
                string lcbankbranch1 = string.Empty;
                string lcbankbranch2 = string.Empty;
                int i1 = 0;
                for (i1 = 0; i1 <= loDtTemp.Rows.Count - 1; i1++)
                {
                    // Only rows whose SRNO converts to 1 are decrypted; other rows keep the values
                    // exactly as stored.
                    if (Convert.ToDouble(loDtTemp.Rows[i1]["SRNO"]) == 1)
                    {
                        // Each of the four stored bank values is decrypted with DecryptDES using
                        // mode 1 and written back into the same column. Callers therefore see
                        // plain values in BANKACCNO, BANKACCNOHO, BANKADDRESS2 and BANKADDRESS2HO.
                        lcclientname = DecryptDES(Convert.ToString(loDtTemp.Rows[i1]["BANKACCNO"]), 1, loLdcommon);
                        lcbanknumber = DecryptDES(Convert.ToString(loDtTemp.Rows[i1]["BANKACCNOHO"]), 1, loLdcommon);
                        lcbankbranch1 = DecryptDES(Convert.ToString(loDtTemp.Rows[i1]["BANKADDRESS2"]), 1, loLdcommon);
                        lcbankbranch2 = DecryptDES(Convert.ToString(loDtTemp.Rows[i1]["BANKADDRESS2HO"]), 1, loLdcommon);
                        loDtTemp.Rows[i1]["BANKACCNO"] = lcclientname;
                        loDtTemp.Rows[i1]["BANKACCNOHO"] = lcbanknumber;
                        loDtTemp.Rows[i1]["BANKADDRESS2"] = lcbankbranch1;
                        loDtTemp.Rows[i1]["BANKADDRESS2HO"] = lcbankbranch2;
                    }
                }
                // On success gcErrormessage carries the row count, for example "Rowsreturned 12",
                // so callers read status from this field in both outcomes.
                loLdcommon.gcErrormessage = "Rowsreturned " + loDtTemp.Rows.Count.ToString();
                if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                return loDtTemp;
            }
            catch (Exception ex)
            {
                int lnLineNo = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, @"(:line )(\d+)$"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(ex.StackTrace, @"(:line )(\d+)$").Index > 0)
                    {
                        lnLineNo = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.LastIndexOf(":line ") + 6));
                    }
                }
                // The message joins the exception text, the method name and the line number, and
                // it replaces any earlier value of gcErrormessage.
                loLdcommon.gcErrormessage = "Exception : " + ex.Message + Environment.NewLine + "Method : " + System.Reflection.MethodBase.GetCurrentMethod().Name + "\n" + "Line : " + lnLineNo;
                if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                // The log entry gets the method name, the stack trace, the built message, the firm
                // number and the SQL text as far as it was assembled.
                loLdcommon.WriteToErrorLog(  "SebiClientFinanceReport",ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, "",lcSql );
                return null;
            }
        }
    }
}
