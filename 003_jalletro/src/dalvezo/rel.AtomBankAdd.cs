/*
 * Reads records from an XML file, looks up account details for each one in an Oracle database over
 * the open connection held by loLdcommon, and returns a DataTable that merges the XML values with
 * the looked-up ones. The caller must open loLdcommon.gcConn first. After that check, the method
 * closes the connection before it returns, whether it succeeds or fails. The steps run in order: a
 * query by firm number and third-party account fills loDt1, and a second query fills loDt and
 * gives the result its columns. Then the XML is loaded into dt, and each XML row runs its own
 * lookup into loDtChk. Any failure sets loLdcommon.gcErrormessage and returns null instead of a
 * table.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.IO;
using System.Reflection;
using System.Xml;
using Oracle.ManagedDataAccess.Client;

namespace dalvezo
{
    public partial class rel
    {
        /// <summary>
        /// Returns the filled table on success, or null with gcErrormessage set on failure. When
        /// tnThirdpartycollection is 1, the third-party account must exist, and its row fills in
        /// the details for XML rows that have no match of their own.
        /// </summary>
        public DataTable Atombankadd(string tcAtombankXmlfile, Ldcommon.ldclasslibrary loLdcommon, string tcFilepath, int tnThirdpartycollection, string tcThirdPartyaccount)//ipca21010027
        { 
            DataTable loDt = new DataTable();
            // A closed connection is a precondition failure, and the method returns here without
            // touching the connection.
            if (loLdcommon.gcConn.State != ConnectionState.Open)
            {
                loLdcommon.gcErrormessage = Constants.showconnectionmsg(1);
                return null;
            }
            //md0026
            if (Environment.Is64BitOperatingSystem)
            {
                // A 32-bit process on a 64-bit system is rejected, and the already open connection
                // is closed before returning null.
                if (!Environment.Is64BitProcess)
                {
                    loLdcommon.gcErrormessage = Constants.showconnectionmsg(205);
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();;
                        return null;
                    }
                }
            }
            //end md0026
            string lcSQL;
            string lcDebitAccountType = string.Empty;
            string lcPARTYBICACODE = string.Empty;
            string lcPAYERBICACODE = string.Empty;
            string lcThirdPartyAccountType = string.Empty;
            DataTable loDtChk;
            DataTable loDt1;
            string lcCREDITORAGENTBICFI;
            DataRow loDrDataRow;
            try
            {
                // The error message is built from two fragments with the missing path between
                // them, so the user sees which file was not found.
                if (!File.Exists(tcAtombankXmlfile))
                {
                    loLdcommon.gcErrormessage = Constants.showconnectionmsg(619771) + tcAtombankXmlfile + Constants.showconnectionmsg(1369579);
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                lcSQL = string.Empty;
                loDt1 = new DataTable();

                // The query text is assembled from fragments. Only the firm number and the account
                // number come from variables, and both pass through EscapeSql so that embedded
                // quotes cannot end the literal early.
                lcSQL = lcSQL + Constants.showconnectionmsg(13296333);
                lcSQL = lcSQL + Constants.showconnectionmsg(13296422);
                lcSQL = lcSQL + Constants.showconnectionmsg(13296501);
                lcSQL = lcSQL + Constants.showconnectionmsg(13296584);
                lcSQL = lcSQL + Constants.showconnectionmsg(13279211);
                lcSQL = lcSQL + Constants.showconnectionmsg(13296667);
                lcSQL = lcSQL + Constants.showconnectionmsg(13296732);
                lcSQL = lcSQL + Constants.showconnectionmsg(4548839);
                lcSQL = lcSQL + Constants.showconnectionmsg(13296789);
                lcSQL = lcSQL + Constants.showconnectionmsg(13296898);
                lcSQL = lcSQL + " where rmfirmnumber = '" + EscapeSql(loLdcommon.gcFirmnumber) + "'";
                lcSQL = lcSQL + Constants.showconnectionmsg(13297060);
                lcSQL = lcSQL + " and rmBankAccountNo = '" + EscapeSql(tcThirdPartyaccount) + "'";
                // Each query replaces the adapter stored on loLdcommon, so after the method runs
                // that shared field holds the last adapter created.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSQL, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(loDt1);
                // An empty result is an error only in third-party mode. Otherwise loDt1 may stay
                // empty, which is harmless because the fallback branch below also requires
                // tnThirdpartycollection to be 1 before it reads loDt1.Rows[0].
                if ((loDt1.Rows.Count == 0) && (tnThirdpartycollection == 1))

                {
                    loLdcommon.gcErrormessage = Constants.showconnectionmsg(13297214);
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                lcSQL = string.Empty;
                lcSQL = lcSQL + Constants.showconnectionmsg(13297362);
                lcSQL = lcSQL + Constants.showconnectionmsg(13297439);
                lcSQL = lcSQL + Constants.showconnectionmsg(13297532);
                lcSQL = lcSQL + Constants.showconnectionmsg(13278016);
                lcSQL = lcSQL + Constants.showconnectionmsg(13297581);
                lcSQL = lcSQL + Constants.showconnectionmsg(13297658);
                lcSQL = lcSQL + Constants.showconnectionmsg(13297723);
                lcSQL = lcSQL + Constants.showconnectionmsg(13282326);
                lcSQL = lcSQL + Constants.showconnectionmsg(13297786);
                lcSQL = lcSQL + Constants.showconnectionmsg(13297857);
                lcSQL = lcSQL + Constants.showconnectionmsg(13297930);
                lcSQL = lcSQL + Constants.showconnectionmsg(13297997);
                lcSQL = lcSQL + Constants.showconnectionmsg(13298066);
                lcSQL = lcSQL + Constants.showconnectionmsg(13298139);
                lcSQL = lcSQL + Constants.showconnectionmsg(13298206);
                lcSQL = lcSQL + Constants.showconnectionmsg(13298287);
                lcSQL = lcSQL + Constants.showconnectionmsg(13298364);
                lcSQL = lcSQL + Constants.showconnectionmsg(13298431);
                lcSQL = lcSQL + Constants.showconnectionmsg(13298510);
                lcSQL = lcSQL + Constants.showconnectionmsg(13298585);
                lcSQL = lcSQL + Constants.showconnectionmsg(13298662);
                lcSQL = lcSQL + Constants.showconnectionmsg(13298729);
                lcSQL = lcSQL + Constants.showconnectionmsg(13298798);
                lcSQL = lcSQL + Constants.showconnectionmsg(13298861);
                lcSQL = lcSQL + Constants.showconnectionmsg(12539236);
                lcSQL = lcSQL + Constants.showconnectionmsg(13298930);

                // Fill gives loDt its columns, which NewRow relies on below. Any rows this query
                // returns stay in the table ahead of the rows added from the XML.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSQL, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(loDt);

                DataTable dt;

                dt = new DataTable();
                // DTDs are ignored and no resolver is set, so the reader does not fetch external
                // entities. ReadXml infers the table's columns from the file's contents.
                using (XmlReader loXmlReader = XmlReader.Create(tcAtombankXmlfile, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }))
                {
                    dt.ReadXml(loXmlReader);
                }

                // Each XML row adds exactly one output row, so the table gains as many rows as the
                // file has records.
                for (int i = 0; i <= dt.Rows.Count - 1; i++)
                {
                    // These per-row values are reset at the start of each pass so that a row with
                    // no match does not inherit the previous row's details.
                    lcSQL = string.Empty;
                    lcDebitAccountType = string.Empty;
                    loDtChk = new DataTable(); //ipca20120022
                    lcSQL = lcSQL + Constants.showconnectionmsg(13296333);
                    lcSQL = lcSQL + Constants.showconnectionmsg(13296422);
                    lcSQL = lcSQL + Constants.showconnectionmsg(13279118);
                    lcSQL = lcSQL + Constants.showconnectionmsg(13298967);
                    lcSQL = lcSQL + Constants.showconnectionmsg(13296667);
                    lcSQL = lcSQL + Constants.showconnectionmsg(13299060);
                    lcSQL = lcSQL + " where rmfirmnumber = '" + EscapeSql(loLdcommon.gcFirmnumber) + "'";
                    lcSQL = lcSQL + Constants.showconnectionmsg(13297060);
                    lcSQL = lcSQL + Constants.showconnectionmsg(13299147);
                    lcSQL = lcSQL + Constants.showconnectionmsg(13299250);
                    // The row is matched on two XML values. The first is trimmed and upper-cased,
                    // and the second is only trimmed, so a case difference in the second value
                    // prevents a match.
                    lcSQL = lcSQL + Constants.showconnectionmsg(13299345) + EscapeSql(Convert.ToString(dt.Rows[i][Constants.showconnectionmsg(11480639)]).Trim().ToUpper()) + "'";
                    lcSQL = lcSQL + Constants.showconnectionmsg(13299404) + EscapeSql(Convert.ToString(dt.Rows[i][Constants.showconnectionmsg(3930057)]).Trim()) + "'";
                    lcSQL = lcSQL + Constants.showconnectionmsg(13299487);
                    lcSQL = lcSQL + Constants.showconnectionmsg(13299550);
                    lcSQL = lcSQL + Constants.showconnectionmsg(13299621);

                    loLdcommon.moDataadapter = new OracleDataAdapter(lcSQL, loLdcommon.gcConn);
                    loLdcommon.moDataadapter.Fill(loDtChk);

                    lcCREDITORAGENTBICFI = string.Empty;
                    lcPARTYBICACODE = string.Empty;
                    lcPAYERBICACODE = string.Empty;
                    lcThirdPartyAccountType = string.Empty;

                    // The values come from the row's own match if there is one, or else from the
                    // third-party account in third-party mode. Otherwise all five stay empty. For
                    // example, an unmatched row with tnThirdpartycollection 0 gets empty strings
                    // in all five columns.
                    if (loDtChk.Rows.Count > 0)
                    {
                        lcCREDITORAGENTBICFI = Convert.ToString(loDtChk.Rows[0][Constants.showconnectionmsg(11480639)]);
                        lcPARTYBICACODE = Convert.ToString(loDtChk.Rows[0][Constants.showconnectionmsg(13299692)]);
                        lcPAYERBICACODE = Convert.ToString(loDtChk.Rows[0][Constants.showconnectionmsg(13295627)]);
                        lcThirdPartyAccountType = Convert.ToString(loDtChk.Rows[0][Constants.showconnectionmsg(1417659)]);
                        lcDebitAccountType = Convert.ToString(loDtChk.Rows[0][Constants.showconnectionmsg(3929197)]);
                    }
                    else if (tnThirdpartycollection == 1)
                    {
                        lcCREDITORAGENTBICFI = Convert.ToString(loDt1.Rows[0][Constants.showconnectionmsg(11480639)]);
                        lcPARTYBICACODE = Convert.ToString(loDt1.Rows[0][Constants.showconnectionmsg(13299692)]);
                        lcPAYERBICACODE = Convert.ToString(loDt1.Rows[0][Constants.showconnectionmsg(13295627)]);
                        lcThirdPartyAccountType = Convert.ToString(loDt1.Rows[0][Constants.showconnectionmsg(1417659)]);
                        lcDebitAccountType = Convert.ToString(loDt1.Rows[0][Constants.showconnectionmsg(3929197)]);
                    }

                    // Most columns are copied from an XML column of the same name. A missing XML
                    // column throws on the indexer, and the catch then discards every row built so
                    // far.
                    loDrDataRow = loDt.NewRow();
                    loDrDataRow[Constants.showconnectionmsg(13299715)] = Convert.ToString(dt.Rows[i][Constants.showconnectionmsg(13299715)]);
                    // The value is read from one XML column, stored in a differently named output
                    // column, and converted to an integer. Non-numeric or empty text throws here.
                    loDrDataRow[Constants.showconnectionmsg(13299742)] = Convert.ToInt32(dt.Rows[i][Constants.showconnectionmsg(13299765)]);
                    loDrDataRow[Constants.showconnectionmsg(11480639)] = Convert.ToString(lcCREDITORAGENTBICFI);
                    loDrDataRow[Constants.showconnectionmsg(13299692)] = Convert.ToString(lcPARTYBICACODE);
                    loDrDataRow[Constants.showconnectionmsg(13296057)] = Convert.ToString(dt.Rows[i][Constants.showconnectionmsg(13296057)]);
                    loDrDataRow[Constants.showconnectionmsg(13299788)] = Convert.ToString(dt.Rows[i][Constants.showconnectionmsg(13299788)]);
                    loDrDataRow[Constants.showconnectionmsg(13281025)] = Convert.ToDouble(dt.Rows[i][Constants.showconnectionmsg(13281025)]);
                    // This value is stored exactly as ReadXml produced it, without conversion.
                    loDrDataRow[Constants.showconnectionmsg(13299817)] = dt.Rows[i][Constants.showconnectionmsg(13299817)];
                    loDrDataRow[Constants.showconnectionmsg(13299834)] = Convert.ToString(dt.Rows[i][Constants.showconnectionmsg(13299834)]);
                    loDrDataRow[Constants.showconnectionmsg(13299851)] = Convert.ToString(dt.Rows[i][Constants.showconnectionmsg(13299851)]);
                    // The XML value of one column moves to another output column. The original
                    // column name then receives the looked-up debit account type, so both values
                    // are kept.
                    loDrDataRow[Constants.showconnectionmsg(13299868)] = Convert.ToString(dt.Rows[i][Constants.showconnectionmsg(13299895)]);
                    loDrDataRow[Constants.showconnectionmsg(13299895)] = Convert.ToString(lcDebitAccountType);
                    loDrDataRow[Constants.showconnectionmsg(13299914)] = Convert.ToString(dt.Rows[i][Constants.showconnectionmsg(13299914)]);
                    loDrDataRow[Constants.showconnectionmsg(13299935)] = Convert.ToString(dt.Rows[i][Constants.showconnectionmsg(13299935)]);
                    loDrDataRow[Constants.showconnectionmsg(13299960)] = lcThirdPartyAccountType;
                    loDrDataRow[Constants.showconnectionmsg(3930057)] = Convert.ToString(dt.Rows[i][Constants.showconnectionmsg(3930057)]);
                    loDrDataRow[Constants.showconnectionmsg(13299979)] = Convert.ToString(dt.Rows[i][Constants.showconnectionmsg(13299979)]);
                    loDrDataRow[Constants.showconnectionmsg(13299998)] = Convert.ToString(dt.Rows[i][Constants.showconnectionmsg(13299998)]);
                    loDrDataRow[Constants.showconnectionmsg(13300029)] = Convert.ToString(dt.Rows[i][Constants.showconnectionmsg(13300029)]);
                    loDrDataRow[Constants.showconnectionmsg(13300056)] = Convert.ToString(dt.Rows[i][Constants.showconnectionmsg(13300056)]);
                    loDrDataRow[Constants.showconnectionmsg(13300085)] = Convert.ToString(dt.Rows[i][Constants.showconnectionmsg(13300085)]);
                    loDrDataRow[Constants.showconnectionmsg(13295627)] = Convert.ToString(lcPAYERBICACODE);
                    loDrDataRow[Constants.showconnectionmsg(13300106)] = Convert.ToString(dt.Rows[i][Constants.showconnectionmsg(13300106)]);
                    loDt.Rows.Add(loDrDataRow);
                }
                // Closing on success means the caller must reopen the connection before calling
                // again.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                return loDt;
            }
            catch (Exception loErr)
            {
                int lnline=0;
                foreach (Match match in Regex.Matches(loErr.StackTrace, ".cs:line (.*)"))
                {
                    if (match.Index > 0)
                    {
                        lnline = Convert.ToInt32(Regex.Match(loErr.StackTrace, @"\.cs:line (\d+)").Groups[1].Value);
                    }
                }

                // The stored message joins a prefix, the exception text, the method name and the
                // extracted line number. The same message goes to the error log together with the
                // stack trace, firm number and user id.
                loLdcommon.gcErrormessage = Constants.showconnectionmsg(23276) + loErr.Message + Environment.NewLine + "Function: " + MethodBase.GetCurrentMethod().Name + Constants.showconnectionmsg(218294) + lnline;
                              loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, loErr.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, "");
               // The connection is closed here too, so the method leaves it closed after it fails
               // as well as after it succeeds.
               if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                return null;
            }
        } //ipca21010027

        /// <summary>
        /// EscapeSql turns null into an empty string and doubles each single quote, so "AB'C"
        /// becomes "AB''C". It only works for values placed inside single-quoted literals, as every
        /// caller here does.
        /// </summary>
        private static string EscapeSql(string tcValue)
        {
            return (tcValue ?? string.Empty).Replace("'", "''");
        }
    }
}
