/*
 * Two database routines share one session object, loLdcommon, which supplies the open Oracle
 * connection, the firm, branch and login scope, and the gcErrormessage field where each routine
 * leaves its status text. AgeViolation builds one SELECT over active pawn loans at least
 * tnAboveage days old, limited to the login's branch scope. It fills a DataTable and closes the
 * connection before returning. SaveAgeViolation loads an XML file, keeps its NEWMEM rows, and runs
 * two array-bound updates on sm$memorandum inside one transaction. Either routine returns null on
 * any failure, sets gcErrormessage and closes the connection if it is open.
 */
using Ldcommon;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml;
using Oracle.ManagedDataAccess.Client;

namespace Ageing
{
    public partial class Ageingdetails
    {
        /// <summary>
        /// Returns the matching loans as a table named "ageingresult", or null when the connection
        /// is closed, the process is 32-bit on a 64-bit OS, no row matches, or an exception occurs.
        /// Each case leaves its reason in gcErrormessage. The connection must be open before the
        /// call and is closed on every path that gets past the first check.
        /// </summary>
        public DataTable AgeViolation(ldclasslibrary loLdcommon, int tnAboveage)
        {
            // Declared outside the try so the catch block can log whatever SQL was built before
            // the failure.
            String lcSQL = string.Empty;

            try
            {
                DataTable lodata = new DataTable();

                // Nothing is closed here because the connection is already not open.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "101- Connection not opened!";
                    return null;
                }

                // A 32-bit process on a 64-bit OS is refused, and the connection is closed before
                // returning.
                if (Environment.Is64BitOperatingSystem)
                {
                    if (!Environment.Is64BitProcess)
                    {
                        loLdcommon.gcErrormessage = "205- Please check if you are loggin with CorporateOffice branch";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return null;
                    }
                }

                // Both clauses stay empty, with no branch restriction, unless gcBranchid starts
                // with "1" and is not "10000". An empty gcBranchid makes Substring throw and ends
                // in the catch block.
                string lcAndBranch = "";
                string lcAndFilter = "";
                if (loLdcommon.gcBranchid.Substring(0, 1) == "1")
                {
                    if (loLdcommon.gcBranchid != "10000")
                        if (loLdcommon.gnSubho == 1)
                        {
                            // Lists of at most 75 entries, or an individual login, are written out
                            // as a literal IN list. Longer lists go to the sm$smcode subquery in
                            // the else branch instead.
                            if (loLdcommon.gaSubbranchho.Length <= 75 || loLdcommon.gnIndividuallogin == 1)
                            {
                                lcAndBranch = "AND A.pbranchnumber IN ( ";
                                // Adds entries in order and closes the list at the first blank
                                // entry after the current one. For ["A","B",""] the result is "AND
                                // A.pbranchnumber IN (  'A',  'B')". An empty array gives "IN (
                                // )".
                                for (int lnRow = 0; lnRow <= loLdcommon.gaSubbranchho.Length - 1; lnRow++)
                                {
                                    lcAndBranch = lcAndBranch + " '" + QuoteSafe(loLdcommon.gaSubbranchho[lnRow]) + "'";
                                    if (lnRow + 1 <= loLdcommon.gaSubbranchho.Length - 1)
                                    {
                                        if (loLdcommon.gaSubbranchho[lnRow + 1].Trim() != string.Empty)
                                            lcAndBranch += ", ";
                                        else
                                        {
                                            lcAndBranch += ")";
                                            break;
                                        }
                                    }
                                }
                                // Closes the list when the loop ran to the end without finding a
                                // blank entry, because the break path has already added the
                                // parenthesis.
                                if (!lcAndBranch.EndsWith(")"))
                                    lcAndBranch += ")";

/******************************************
 * Family Filter 
 * Dealer Filter
 * TeamLeader Filter
 * Introducer Filter
 * Relationship Manager Filter
 * *****************************************/
/*------------------Filters--------------------------*/

                                if (loLdcommon.gnFamilyfilter == 1
                                    || loLdcommon.gnSubFamilyfilter == 1
                                    || loLdcommon.gnDealerfilter == 1
                                    || loLdcommon.gnTeamleaderfilter == 1
                                    || loLdcommon.gnIntroducerfilter == 1
                                    || loLdcommon.gnRelationshipfilter == 1
                                    || loLdcommon.gnCurDealerfilter == 1
                                    || loLdcommon.gnCrossdealerfilter == 1
                                )
                                {
                                    // A second IN condition on the same column, so a row must
                                    // satisfy both this clause and lcAndBranch. This block runs
                                    // only for the literal-list case.
                                    lcAndFilter += "AND A.pbranchnumber IN ( ";

                                    for (int lnRow = 0; lnRow <= loLdcommon.gaSubbranchcode.Length - 1; lnRow++)
                                    {

                                        // The first flag set, in this order, picks the code
                                        // prefix. Family gives "1-", sub-family "2-", dealer
                                        // "10-", current dealer "15-", cross dealer both "10-" and
                                        // "15-", team leader "20-", introducer "22-", and anything
                                        // else "24-". With the dealer flag and codes ["7","9"] the
                                        // clause is "AND A.pbranchnumber IN ( '10-7', '10-9')".
                                        if (loLdcommon.gnFamilyfilter == 1)
                                        {
                                            lcAndFilter = lcAndFilter + "'1-" + QuoteSafe(loLdcommon.gaSubbranchcode[lnRow]) + "'";
                                        }
                                        else if (loLdcommon.gnSubFamilyfilter == 1)
                                        {
                                            lcAndFilter = lcAndFilter + "'2-" + QuoteSafe(loLdcommon.gaSubbranchcode[lnRow]) + "'";
                                        }
                                        //dealer login 10-4, 15-4 - Cross Dealer 
                                        else if (loLdcommon.gnDealerfilter == 1)
                                        {
                                            lcAndFilter = lcAndFilter + "'10-" + QuoteSafe(loLdcommon.gaSubbranchcode[lnRow]) + "'";
                                        }
                                        else if (loLdcommon.gnCurDealerfilter == 1)
                                        {
                                            lcAndFilter = lcAndFilter + "'15-" + QuoteSafe(loLdcommon.gaSubbranchcode[lnRow]) + "'";
                                        }
                                        else if (loLdcommon.gnCrossdealerfilter == 1)
                                        {
                                            // Cross dealer puts two entries into the list for each
                                            // code, for example '10-7', '15-7'.
                                            lcAndFilter += "'10-" + QuoteSafe(loLdcommon.gaSubbranchcode[lnRow]) + "', '15-"
                                                + QuoteSafe(loLdcommon.gaSubbranchcode[lnRow]) + "'";
                                        }
                                        //dealer login 10-4, 15-4 - Cross Dealer
                                        else if (loLdcommon.gnTeamleaderfilter == 1)
                                        {
                                            lcAndFilter = lcAndFilter + "'20-" + QuoteSafe(loLdcommon.gaSubbranchcode[lnRow]) + "'";
                                        }
                                        else if (loLdcommon.gnIntroducerfilter == 1)
                                        {
                                            lcAndFilter = lcAndFilter + "'22-" + QuoteSafe(loLdcommon.gaSubbranchcode[lnRow]) + "'";
                                        }
                                        else
                                        {
                                            lcAndFilter = lcAndFilter + "'24-" + QuoteSafe(loLdcommon.gaSubbranchcode[lnRow]) + "'";
                                        }
                                        // Uses the same blank-entry stopping rule as the branch
                                        // list above.
                                        if (lnRow + 1 <= loLdcommon.gaSubbranchcode.Length - 1)
                                        {
                                            if (loLdcommon.gaSubbranchcode[lnRow + 1].Trim() != string.Empty)
                                                lcAndFilter += ", ";
                                            else
                                            {
                                                lcAndFilter += ")";
                                                break;
                                            }
                                        }
                                    }
                                    if (!lcAndFilter.EndsWith(")"))
                                        lcAndFilter += ")";
                                }
                            }
                            else
                            {
                                // For large branch lists, the allowed branches come from the
                                // user's rows in sm$smcode for this firm.
                                lcAndBranch = "AND A.pbranchnumber IN (";
                                lcAndBranch = lcAndBranch + "SELECT s.pbranchnumber from sm$smcode s where s.ifirm='" + QuoteSafe(loLdcommon.gcFirmnumber) + "' and s.cuserid='" + QuoteSafe(loLdcommon.gcUserid) + "'";
                                lcAndBranch += " )";
                            }
                        }
                        else
                            lcAndBranch = "AND A.pbranchnumber = '" + QuoteSafe(loLdcommon.gcBranchcode) + "'";
                }

                lcSQL += "SELECT MAIN.PBRANCHNUMBER, MAIN.CLOTNUMBER AS LOANTICKETNUMBER, ";
                lcSQL += "MAIN.CCUSTOMERNAME AS CUSTOMERNAME, MAIN.CMDSEHIER AS LOANCATEGORY, ";
                lcSQL += "MAIN.CATTRIBUTE1 AS LOANMAJORCATEGORY, MAIN.LOAN_DATE AS LOANDATE, ";
                // The V/I status uses a fixed 90-day cutoff on IHOLDDAYS, separate from the
                // tnAboveage argument.
                lcSQL += "MAIN.IHOLDDAYS AS DAYSHELD, CASE WHEN MAIN.IHOLDDAYS>90 THEN 'V' ELSE 'I' END AS STATUS, ";
                lcSQL += "MAIN.CREGION AS REGION, MAIN.CDIVISION AS DIVISION, MAIN.PAWNAMOUNT AS LOANAMOUNT, MAIN.CLOANSTATUS AS CURRENTLOANSTATUS, MAIN.STORENAME AS STORENAME, MAIN.CTRANSFEROUTBRANCH AS TRANSFERBRANCHTOBE, MAIN.CNEXTLOC AS TRANSFERSTORETOBE ";
                lcSQL += "FROM ";
                // The inner select returns the pawn date as a 'YYYY-MM-DD' string, so LOANDATE
                // reaches the caller as text.
                lcSQL += "(SELECT TO_CHAR(TRUNC(A.dpawndate), 'YYYY-MM-DD') AS LOAN_DATE, A.pbranchnumber, A.clotnumber, ";
                lcSQL += "B.ccustomername, A.cmdsehier, C.CATTRIBUTE1, A.IHOLDDAYS, D.VALUE1 AS PAWNAMOUNT, ";
                lcSQL += "E.CDESCRIPTION AS CLOANSTATUS, F.BRANCHDESC AS STORENAME, G.CBRANCHCODE AS CTRANSFEROUTBRANCH, H.CBRANCHCODE AS CNEXTLOC, I.CVALUE5 AS CDIVISION, J.SHIERDESC AS CREGION ";
                lcSQL += "FROM ";
                lcSQL += "SM$PAWN A ";
                lcSQL += "LEFT OUTER JOIN sm$client B ";
                lcSQL += "ON (A.ifirm=B.ifirm AND A.pclientcode=B.pclientcode) ";
                lcSQL += "LEFT OUTER JOIN sm$inventory C ";
                lcSQL += "ON (A.ifirm=C.ifirm AND A.clotnumber=C.cstockid) ";
                lcSQL += "LEFT OUTER JOIN sm$pawndetail D ";
                lcSQL += "ON (A.ifirm=D.ifirm AND A.clotnumber=D.clotnumber ";
                lcSQL += "AND A.pbranchnumber=D.pbranchnumber) ";
                lcSQL += "LEFT OUTER JOIN sm$popuptable E ";
                // Status descriptions come from sm$popuptable rows whose caction is
                // 'CATEXTSTATUS', matched on the teller column.
                lcSQL += "ON (A.cteller=E.pk2 AND 'CATEXTSTATUS'=E.caction ";
                lcSQL += "AND E.cfirm=A.ifirm) ";
                lcSQL += "LEFT OUTER JOIN sm$BRANCH F ";
                lcSQL += "ON (A.ifirm=F.ifirm AND A.pbranchnumber=F.BRANCHNUMBER) ";
                lcSQL += "LEFT OUTER JOIN sm$transfer G ";
                lcSQL += "ON (F.ifirm=G.ifirm AND A.accounttransfer=G.cdoctrannum) ";
                lcSQL += "LEFT OUTER JOIN sm$transfer H ";
                // The second transfer join only matches transfer rows with action code 'OT01'. Its
                // branch code becomes TRANSFERSTORETOBE.
                lcSQL += "ON (G.ifirm=H.ifirm AND A.accounttransfer=H.cdoctrannum AND H.cactioncode='OT01') ";
                lcSQL += "LEFT OUTER JOIN sm$branch I ";
                lcSQL += "ON (A.PBRANCHCODE=I.CBRANCHCODE AND A.ifirm=I.ifirm) ";
                lcSQL += "LEFT OUTER JOIN sm$shier J ";
                // The region is the level-1 hierarchy row reached through the branch's CVALUE4.
                lcSQL += "ON (I.CVALUE4=J.CIDCODE ";
                lcSQL += "AND I.ifirm=J.ifirm ";
                lcSQL += "AND J.IHIERLEVEL=1) ";
                lcSQL = lcSQL + "WHERE A.ifirm = '" + QuoteSafe(loLdcommon.gcFirmnumber) + "'";
                // Both dates are truncated to whole days. With tnAboveage = 30, loans pawned on or
                // before the date 30 days ago are kept. The branch and filter clauses are appended
                // here and may be empty.
                lcSQL = lcSQL + " AND TRUNC(A.dpawndate) <= TRUNC(SYSDATE) - " + tnAboveage + " " + lcAndBranch + " " + lcAndFilter + " ";
                // Testing J.LDEFAULT in the WHERE clause drops rows with no matching region row,
                // even though J is joined with a left outer join. Only loans with ISTATUS = 1 are
                // returned.
                lcSQL += "AND J.LDEFAULT = 1 AND A.ISTATUS = 1 ";
                lcSQL += ") MAIN ORDER BY MAIN.PBRANCHNUMBER";

                // The adapter is stored on the shared session object rather than in a local
                // variable.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSQL, loLdcommon.gcConn);

                int nRowadd = loLdcommon.moDataadapter.Fill(lodata);

                // An empty result counts as a failure: the method closes the connection and
                // returns null with a message instead of an empty table.
                if (lodata.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "Sales Query returned no data";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                lodata.TableName = "ageingresult";

                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // On success the message carries the row count, for example "OK-42" for 42 loans.
                loLdcommon.gcErrormessage = "OK-" + lodata.Rows.Count.ToString();

                // The view has no sort or filter, so the copy has the same rows in the same order
                // as lodata.
                return lodata.DefaultView.ToTable();

            }
            catch (Exception ex)
            {
                string lcFile = string.Empty;

                // When the stack trace contains a name of the form lr, letters, digits and .cs,
                // the text after the first "lr" plus six characters is kept as a file hint for the
                // message.
                if (Regex.IsMatch(ex.StackTrace, @"lr[a-z]+([0-9]+).cs"))
                {
                    if (Regex.Match(ex.StackTrace, @"lr[a-z]+([0-9]+).cs").Index > 0)
                    {
                        lcFile = Convert.ToString(ex.StackTrace.Substring(ex.StackTrace.IndexOf("lr", 0) + 6));
                    }
                }

                // Produces text of the form "Error-<message>", a newline, then "Error occured in
                // method=AgeViolation(File-<hint>".
                loLdcommon.gcErrormessage = "Error-" + ex.Message + Environment.NewLine + "\nError occured in method=" + MethodBase.GetCurrentMethod().Name + "(File-" + lcFile;

                // The SQL built so far is passed along, so the log shows the exact statement that
                // failed.
                loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace, loLdcommon.gcErrormessage, "", " ", lcSQL);

                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                return null;

            }

        }

        /// <summary>
        /// Returns "OK-" when the file is processed, including when it has no NEWMEM rows. Returns
        /// null with gcErrormessage set when the connection is closed, the process is 32-bit on
        /// 64-bit, the file is missing or empty, or an exception occurs. The success path leaves
        /// the connection open.
        /// </summary>
        public string SaveAgeViolation(ldclasslibrary loLdcommon, string tcXmlfile)
        {
            string lcSQL = string.Empty;

            // Declared outside the try so the commit check after the updates can tell whether a
            // transaction was started.
            OracleTransaction loTran = null;

            try
            {
                DataTable lodata = new DataTable();
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "101- Connection not opened!";
                    return null;
                }

                if (Environment.Is64BitOperatingSystem)
                {
                    if (!Environment.Is64BitProcess)
                    {
                        loLdcommon.gcErrormessage = "205- Please check if you are loggin with CorporateOffice branch";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return null;
                    }
                }
                // A missing file is reported by its path, and the connection is closed.
                if (!File.Exists(tcXmlfile))
                {
                    loLdcommon.gcErrormessage = "Xml file " + tcXmlfile + " not found!";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                //Read mem file xml
                XmlReaderSettings loSettings = new XmlReaderSettings();
                // DTDs are skipped and no resolver is set, so the reader fetches no external
                // entities while loading the file.
                loSettings.DtdProcessing = DtdProcessing.Ignore;
                loSettings.XmlResolver = null;
                System.Data.XmlReadMode lXmlReadMode;
                DataSet loDataset = new DataSet();
                using (XmlReader loReader = XmlReader.Create(tcXmlfile, loSettings))
                {
                    // ReadXml infers the schema from the file. Only the first resulting table is
                    // used.
                    lXmlReadMode = loDataset.ReadXml(loReader);
                }
                // With no tables, lodata stays the empty table created above and the no-rows
                // branch below handles it.
                if (loDataset.Tables.Count > 0)
                {
                    lodata = loDataset.Tables[0];
                }

                if (lodata.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "Error: no data row is found in xml file";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                List<string> laBranchnumber = new List<string>();
                List<string> laCent = new List<string>();
                List<string> laMemcode = new List<string>();
                List<int> lnDay = new List<int>();

                for (int nRow = 0; nRow <= lodata.Rows.Count - 1; nRow++)
                {
                    // Only NEWMEM rows are collected. A missing column, or an IHOLDDAYS value that
                    // is not a number within the Int16 range (for example 40000), throws and ends
                    // in the catch block.
                    if (Convert.ToString(lodata.Rows[nRow]["CDELIVER"]) == "NEWMEM")
                    {
                        // The four lists are filled together, so index i in each list describes
                        // the same XML row.
                        laBranchnumber.Add(Convert.ToString(lodata.Rows[nRow]["CBRANCHNUMBER"]));
                        laMemcode.Add(Convert.ToString(lodata.Rows[nRow]["CMEMCODE"]));
                        laCent.Add(Convert.ToString(lodata.Rows[nRow]["CENT"]));
                        lnDay.Add(Convert.ToInt16(lodata.Rows[nRow]["IHOLDDAYS"]));
                    }
                }

                // With no NEWMEM rows, no transaction is opened and no update runs, so loTran
                // stays null.
                if (laBranchnumber.Count > 0)
                {

                    OracleCommand loCommand = loLdcommon.gcConn.CreateCommand();
                    // Both updates run in this transaction and are committed together after the
                    // block.
                    loTran = loLdcommon.gcConn.BeginTransaction();
                    loCommand.Transaction = loTran;

                    // The same parameter objects are reused by both statements: pk1 is the branch
                    // number, pint the CENT value, pint2 the memo code, and day the hold days.
                    OracleParameter loParmbn = new OracleParameter("pk1",
                                                                    OracleDbType.Char, 10,
                                                                     ParameterDirection.Input);

                    OracleParameter loParm1m = new OracleParameter("pint",
                                                                    OracleDbType.Char,
                                                                     ParameterDirection.Input);
                    OracleParameter loParm2m = new OracleParameter("pint2",
                                                                     OracleDbType.Char,
                                                                     ParameterDirection.Input);
                    OracleParameter loParmday = new OracleParameter("day",
                                                                    OracleDbType.NChar);

                    lcSQL = "Update sm$memorandum set pbranchcode= ";
                    lcSQL = lcSQL + "(select pbranchnumber from sm$branch where branchnumber=:pk1 and ifirm='" + QuoteSafe(loLdcommon.gcFirmnumber) + "') ";
                    // Finds memorandum rows by invoice equal to the memo code, a branch whose
                    // CPBRANCHCODE equals CENT, and matching hold days. Their pbranchcode is set
                    // to the sm$branch pbranchnumber for the XML branch number.
                    lcSQL += "WHERE cinvoice=:pint2 AND pbranchnumber in (select ppbranchnumber from pbranch where CPBRANCHCODE=:pint) and ihlddays=:day ";

                    loCommand.CommandText = lcSQL;
                    loCommand.CommandType = System.Data.CommandType.Text;
                    // Binding by name means the order in which parameters are added does not
                    // matter. The second statement adds them in a different order.
                    loCommand.BindByName = true;

                    // Array binding runs the statement once for each index. With three NEWMEM rows
                    // it executes three times, using element i of each array.
                    loCommand.ArrayBindCount = System.Convert.ToInt32(laBranchnumber.Count);
                    loParmbn.Value = laBranchnumber.ToArray();
                    loParm2m.Value = laMemcode.ToArray();
                    loParm1m.Value = laCent.ToArray();
                    loParmday.Value = lnDay.ToArray();

                    // Clearing before adding lets the same command object be reused for the next
                    // statement.
                    loCommand.Parameters.Clear();
                    loCommand.Parameters.Add(loParmbn);
                    loCommand.Parameters.Add(loParm1m);
                    loCommand.Parameters.Add(loParm2m);
                    loCommand.Parameters.Add(loParmday);

                    loCommand.ExecuteNonQuery();

                    //2385 -Mem return - change status from XMC - > XMRN & xmri
                    lcSQL = "Update sm$memorandum set cdoctype=  case when cdoctype= 'XMC' and cvoidstatus != '1' then 'XMRN' else 'XMRI'  END ";
                    lcSQL = lcSQL + "WHERE ifirm='" + QuoteSafe(loLdcommon.gcFirmnumber) + "'";
                    lcSQL += " and cmemcode=:pint2 ";
                    lcSQL += "and cent=:pint ";
                    lcSQL += "and pbranchnumber=:pk1 ";
                    lcSQL += "and ihlddays=:day ";
                    // In SQL, a null cvoidstatus makes != '1' unknown, so XMC rows with a null
                    // void status are not matched.
                    lcSQL += "and (cdoctype='XMRN' or cdoctype='XMRI' or (cdoctype='XMC' and cvoidstatus != '1')) ";
                    lcSQL = lcSQL + "and pbranchnumber in (select branchnumber from sm$branch where ifirm='" + QuoteSafe(loLdcommon.gcFirmnumber) + "')";
                    loCommand.CommandType = System.Data.CommandType.Text;
                    loCommand.CommandText = lcSQL;
                    loCommand.BindByName = true;

                    // Same count as the first statement, since the arrays are rebuilt from the
                    // same lists.
                    loCommand.ArrayBindCount = System.Linq.Enumerable.Count(laBranchnumber);
                    loParm2m.Value = laMemcode.ToArray();
                    loParm1m.Value = laCent.ToArray();
                    loParmday.Value = lnDay.ToArray();
                    loParmbn.Value = laBranchnumber.ToArray();

                    loCommand.Parameters.Clear();
                    loCommand.Parameters.Add(loParm1m);
                    loCommand.Parameters.Add(loParm2m);
                    loCommand.Parameters.Add(loParmday);
                    loCommand.Parameters.Add(loParmbn);

                    int jx = loCommand.ExecuteNonQuery();

                }
                // Commits only when the NEWMEM block opened a transaction.
                if (loTran != null)
                    loTran.Commit();

                return "OK-";
            }
            catch (Exception ex)
            {
                string lcFile = string.Empty;

                // Builds the same file hint as in AgeViolation, from the text after the first "lr"
                // in the stack trace.
                if (Regex.IsMatch(ex.StackTrace, @"lr[a-z]+([0-9]+).cs"))
                {
                    if (Regex.Match(ex.StackTrace, @"lr[a-z]+([0-9]+).cs").Index > 0)
                    {
                        lcFile = Convert.ToString(ex.StackTrace.Substring(ex.StackTrace.IndexOf("lr", 0) + 6));
                    }
                }

                loLdcommon.gcErrormessage = "Error-" + ex.Message + Environment.NewLine + "\nError occured in method=" + MethodBase.GetCurrentMethod().Name + "(File-" + lcFile;

                // Logs the method name, stack trace, message and the last SQL text assigned, which
                // is the statement running when the failure happened.
                loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace, loLdcommon.gcErrormessage, "", " ", lcSQL);

                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                return null;
            }
        }

        /// <summary>
        /// Doubles each single quote so the value stays a single SQL string literal; O'Brien
        /// becomes O''Brien. Null is returned as null and concatenates as an empty string.
        /// </summary>
        private static string QuoteSafe(string tcValue)
        {
            return tcValue == null ? null : tcValue.Replace("'", "''");
        }

    }


}
