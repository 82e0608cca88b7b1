/*
 * Loads a client's remisier and depository-participant details from Oracle and returns them as a
 * DataTable with the same seven column names in both methods. The firm comes from the shared
 * ldclasslibrary object and the client from the internal code. Both methods follow one path: check
 * that the shared connection is open, reject a 32-bit process on a 64-bit OS, build the SQL, bind
 * parameters by name, and fill through an adapter kept on the shared object. They report the
 * outcome by writing a code into its gcErrormessage field. On an exception both log the query text
 * and return null.
 */
using System;
using System.Data;
using Ldcommon;
using System.Windows.Forms;
using System.Reflection;
using System.Text.RegularExpressions;
using Oracle.ManagedDataAccess.Client;
using System.Text;

namespace DAL
{
    public partial class clsClientInformation:DalDispose
    {
      
        /// <summary>
        /// Gathers up to five remisier codes kept in columns demat_remisier_internal_code1 to 5 of
        /// the client's client_brok_details row, with the details of each from
        /// Remisierinternalcode_deti. It returns the filled table, possibly empty, or null on a
        /// failed check or an exception. The client code and branch code parameters are not read
        /// here; only cInternalCode selects the client.
        /// </summary>
        public DataTable getremissierdetails(string tcClientCode, string tcbranchcode, string cInternalCode, ldclasslibrary loldclasslibrary)
        {
            // The connection is not opened here, so callers must open gcConn first; otherwise the
            // method returns null with ERR119 and leaves the connection as it is.
            if (loldclasslibrary.gcConn.State != System.Data.ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "ERR119";
                return null;
            }

            // A 32-bit process on a 64-bit OS is rejected with ERR203, and unlike the check above
            // this path closes the shared connection, so the caller has to reopen it before any
            // further call.
            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                loldclasslibrary.gcErrormessage = "ERR203";
                if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                    loldclasslibrary.gcConn.Close();
                return null;
            }

            string nRequestNo = string.Empty;
            StringBuilder lcDelqry = new StringBuilder();
            DataSet loDs = new DataSet();
            var loDtbl1 = new DataTable();



            try
            {
                // Five SELECT branches joined by UNION, one per remisier code column; each branch
                // left-joins the client row to Remisierinternalcode_deti on firm number and that
                // code.
                lcDelqry.Append(@"select ");
                lcDelqry.Append(@"      distinct ");
                // Null text columns become a single space and the depository flags become 'N', so
                // every branch has the same shape and a missing code or unmatched join still
                // yields a comparable row.
                lcDelqry.Append(@"        nvl(demat_remisier_internal_code1,' ') demat_remisier_internal_code, ");
                lcDelqry.Append(@"        nvl(rem1.ai_deleted,' ') ai_deleted, ");
                lcDelqry.Append(@"        nvl(rem1.ac_dpclientid,' ') ac_dpclientid, ");
                lcDelqry.Append(@"        nvl(rem1.ac_dpid,' ') depositoryparticipantid, ");
                lcDelqry.Append(@"        nvl(rem1.ac_dptransflag,' ') ac_bankdptransflag, ");
                lcDelqry.Append(@"        nvl(rem1.ai_depository_cdsl,'N') ai_depository_cdsl, ");
                lcDelqry.Append(@"        nvl(rem1.ai_depository_nsdl,'N') ai_depository_nsdl ");
                lcDelqry.Append(@"      from ");
                lcDelqry.Append(@" 	  client_brok_details bro ");
                lcDelqry.Append(@"       left outer join Remisierinternalcode_deti rem1 on ");
                lcDelqry.Append(@"        rem1.ac_firm_no =bro.ac_firm_no ");
                lcDelqry.Append(@"        and rem1.ac_internal_code = bro.demat_remisier_internal_code1 ");
                lcDelqry.Append(@"     where ");
                lcDelqry.Append(@"        bro.ac_firm_no = :firmno ");
                lcDelqry.Append(@"        and bro.ac_internal_code = :internalcode ");
                // UNION, not UNION ALL, removes duplicate rows across branches. For example, if
                // codes 4 and 5 are both null, each yields (' ', ' ', ' ', ' ', ' ', 'N', 'N'), so
                // the result has at most four rows.
                lcDelqry.Append(@" 		UNION ");
                lcDelqry.Append(@" 		SELECT ");
                lcDelqry.Append(@"        distinct ");
                lcDelqry.Append(@"        nvl(demat_remisier_internal_code2,' ') demat_remisier_internal_code,");
                lcDelqry.Append(@"        nvl(rem2.ai_deleted,' ') ai_deleted, ");
                lcDelqry.Append(@"        nvl(rem2.ac_dpclientid,' ') ac_dpclientid, ");
                lcDelqry.Append(@"        nvl(rem2.ac_dpid,' ') depositoryparticipantid, ");
                lcDelqry.Append(@"        nvl(rem2.ac_dptransflag,' ') ac_bankdptransflag, ");
                lcDelqry.Append(@"        nvl(rem2.ai_depository_cdsl,'N') ai_depository_cdsl, ");
                lcDelqry.Append(@"        nvl(rem2.ai_depository_nsdl,'N') ai_depository_nsdl ");
                lcDelqry.Append(@"      from ");
                lcDelqry.Append(@" 	  client_brok_details bro ");
                lcDelqry.Append(@"       left outer join Remisierinternalcode_deti rem2 on ");
                lcDelqry.Append(@"        rem2.ac_firm_no =bro.ac_firm_no ");
                lcDelqry.Append(@"         and rem2.ac_internal_code = bro.demat_remisier_internal_code2 ");
                lcDelqry.Append(@"     where ");
                lcDelqry.Append(@"        bro.ac_firm_no = :firmno ");
                lcDelqry.Append(@"        and bro.ac_internal_code = :internalcode ");
                lcDelqry.Append(@" 		UNION ");
                lcDelqry.Append(@" 		SELECT ");
                lcDelqry.Append(@"        distinct ");
                lcDelqry.Append(@"        nvl(demat_remisier_internal_code3,' ') demat_remisier_internal_code,");
                lcDelqry.Append(@"        nvl(rem3.ai_deleted,' ') ai_deleted, ");
                lcDelqry.Append(@"        nvl(rem3.ac_dpclientid,' ') ac_dpclientid, ");
                lcDelqry.Append(@"        nvl(rem3.ac_dpid,' ') depositoryparticipantid, ");
                lcDelqry.Append(@"        nvl(rem3.ac_dptransflag,' ') ac_bankdptransflag, ");
                lcDelqry.Append(@"        nvl(rem3.ai_depository_cdsl,'N') ai_depository_cdsl, ");
                lcDelqry.Append(@"        nvl(rem3.ai_depository_nsdl,'N') ai_depository_nsdl ");
                lcDelqry.Append(@"      from ");
                lcDelqry.Append(@" 	  client_brok_details bro ");
                lcDelqry.Append(@"       left outer join Remisierinternalcode_deti rem3 on ");
                lcDelqry.Append(@"        rem3.ac_firm_no =bro.ac_firm_no ");
                lcDelqry.Append(@"        and rem3.ac_internal_code = bro.demat_remisier_internal_code3 ");
                lcDelqry.Append(@"     where ");
                lcDelqry.Append(@"        bro.ac_firm_no = :firmno ");
                lcDelqry.Append(@"        and bro.ac_internal_code = :internalcode ");
                lcDelqry.Append(@" 		UNION ");
                lcDelqry.Append(@" 		SELECT ");
                lcDelqry.Append(@"        distinct ");
                lcDelqry.Append(@"        nvl(demat_remisier_internal_code4,' ') demat_remisier_internal_code,");
                lcDelqry.Append(@"        nvl(rem4.ai_deleted,' ') ai_deleted, ");
                lcDelqry.Append(@"        nvl(rem4.ac_dpclientid,' ') ac_dpclientid, ");
                lcDelqry.Append(@"        nvl(rem4.ac_dpid,' ') depositoryparticipantid, ");
                lcDelqry.Append(@"        nvl(rem4.ac_dptransflag,' ') ac_bankdptransflag, ");
                lcDelqry.Append(@"        nvl(rem4.ai_depository_cdsl,'N') ai_depository_cdsl, ");
                lcDelqry.Append(@"        nvl(rem4.ai_depository_nsdl,'N') ai_depository_nsdl ");
                lcDelqry.Append(@"      from ");
                lcDelqry.Append(@" 	  client_brok_details bro ");
                lcDelqry.Append(@"      left outer join Remisierinternalcode_deti rem4 on ");
                lcDelqry.Append(@"        rem4.ac_firm_no = bro.ac_firm_no ");
                lcDelqry.Append(@"        and rem4.ac_internal_code = bro.demat_remisier_internal_code4 ");
                lcDelqry.Append(@"     where ");
                lcDelqry.Append(@"        bro.ac_firm_no = :firmno ");
                lcDelqry.Append(@"        and bro.ac_internal_code = :internalcode ");
                lcDelqry.Append(@" 			UNION ");
                lcDelqry.Append(@" 			SELECT ");
                lcDelqry.Append(@"            distinct ");
                lcDelqry.Append(@"            nvl(demat_remisier_internal_code5,' ') demat_remisier_internal_code,");
                lcDelqry.Append(@"            nvl(rem5.ai_deleted,' ') ai_deleted, ");
                lcDelqry.Append(@"            nvl(rem5.ac_dpclientid,' ') ac_dpclientid, ");
                lcDelqry.Append(@"            nvl(rem5.ac_dpid,' ') depositoryparticipantid, ");
                lcDelqry.Append(@"            nvl(rem5.ac_dptransflag,' ') ac_bankdptransflag, ");
                lcDelqry.Append(@"            nvl(rem5.ai_depository_cdsl,'N') ai_depository_cdsl, ");
                lcDelqry.Append(@"            nvl(rem5.ai_depository_nsdl,'N') ai_depository_nsdl ");
                lcDelqry.Append(@"          from ");
                lcDelqry.Append(@" 		  client_brok_details bro ");
                lcDelqry.Append(@"           left outer join Remisierinternalcode_deti rem5 on ");
                lcDelqry.Append(@"            rem5.ac_firm_no = bro.ac_firm_no ");
                lcDelqry.Append(@"            and rem5.ac_internal_code = bro.demat_remisier_internal_code5 ");
                lcDelqry.Append(@"         where ");
                lcDelqry.Append(@"            bro.ac_firm_no = :firmno ");
                // If no client_brok_details row matches the firm and internal code, every branch
                // is empty and the table comes back with zero rows rather than null.
                lcDelqry.Append(@"            and bro.ac_internal_code = :internalcode");


                OracleCommand loCmd = new OracleCommand(lcDelqry.ToString(), loldclasslibrary.gcConn);
                // :firmno and :internalcode each appear five times in the text. Binding by name
                // lets the two parameters below fill all ten placeholders; positional binding, the
                // ODP.NET default, would need ten parameters in order.
                loCmd.BindByName = true;
                loCmd.Parameters.Add("firmno", loldclasslibrary.gcFirmnumber);
                loCmd.Parameters.Add("internalcode", cInternalCode);
                // The adapter is stored on the shared object rather than in a local, so it stays
                // reachable there after the call and the next call of either method replaces it.
                loldclasslibrary.moDataadapter = new OracleDataAdapter(loCmd);

                // Fill opens no connection of its own here, because gcConn was checked open above;
                // the returned row count is kept in tag1 but the message below reads it from the
                // table instead.
                int tag1 = loldclasslibrary.moDataadapter.Fill(loDtbl1);
                // The table now belongs to loDs, so a caller must remove it from that DataSet
                // before adding it to another one.
                loDs.Tables.Add(loDtbl1);
                // The row count is reported as ERR plus the count, for example ERR3 for three rows
                // or ERR0 for an empty result, even though the table is returned.
                loldclasslibrary.gcErrormessage = "ERR" + loDtbl1.Rows.Count.ToString();
                return loDtbl1;

            }
            catch (Exception ex)
            {
                // lnlnNo stays 0 when the stack trace has no ":line " marker, which is the case
                // when no debug symbols are available.
                int lnlnNo = 0;
                if (Regex.IsMatch(ex.StackTrace, @":line "))
                {
                    // A match at index 0 is skipped, so a trace that begins with the marker also
                    // leaves the line number at 0.
                    if (Regex.Match(ex.StackTrace, @":line ").Index > 0)
                    {
                        // Everything after the first ":line " up to the end of the trace is
                        // converted as one integer.
                        lnlnNo = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf(@":line ") + 6));
                    }
                }

                // The message combines ERR001, the exception text, the method name from reflection
                // and the line number, for example "ERR001...\r\nModule : getremissierdetails,
                // Line No. : 0" on Windows.
                loldclasslibrary.gcErrormessage = "ERR001" + ex.Message + Environment.NewLine + @"Module : " + MethodBase.GetCurrentMethod().Name + @", Line No. : " + lnlnNo;
                // The full SQL text is passed to the log along with the firm and user ids held on
                // the shared object, so a failing query can be reproduced from the log.
                loldclasslibrary.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid, lcDelqry.ToString());
                return null;

            }
        }


        /// <summary>
        /// Reads the remisier and depository columns directly from the single client_brok_details
        /// row for the firm and internal code, with no join, and returns them under the same column
        /// names as getremissierdetails.
        /// </summary>
        public DataTable getremissier1details(string tcClientCode, string tcbranchcode, string cInternalCode, ldclasslibrary loldclasslibrary)
        {
            if (loldclasslibrary.gcConn.State != System.Data.ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "ERR119";
                return null;
            }

            // Same environment check as above: it sets ERR203, closes the shared connection and
            // returns null.
            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                loldclasslibrary.gcErrormessage = "ERR203";
                if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                    loldclasslibrary.gcConn.Close();
                return null;
            }

            string nRequestNo = string.Empty;
            StringBuilder lcDelqry = new StringBuilder();
            DataSet loDs = new DataSet();
            var loDtbl1 = new DataTable();



            try

            {

                // The nvl defaults match the first method, a space for text and 'N' for the two
                // depository flags, so callers see identical column names and placeholders.
                lcDelqry.Append(@" SELECT ");
                lcDelqry.Append(@"       nvl(t.demat_remisier_internal_code,' ') demat_remisier_internal_code, ");
                lcDelqry.Append(@"       nvl(t.ai_deleted,' ') ai_deleted, ");
                lcDelqry.Append(@"       nvl(t.ac_dpclientid,' ') ac_dpclientid, ");
                lcDelqry.Append(@"       nvl(t.depositoryparticipantid,' ') depositoryparticipantid, ");
                lcDelqry.Append(@"       nvl(t.ac_bankdptransflag,' ') ac_bankdptransflag, ");
                lcDelqry.Append(@"       nvl(t.ai_depository_cdsl,'N') ai_depository_cdsl, ");
                lcDelqry.Append(@"       nvl(t.ai_depository_nsdl,'N') ai_depository_nsdl ");
                lcDelqry.Append(@" FROM client_brok_details t ");
                lcDelqry.Append(@" WHERE  t.ac_firm_no = :firmno ");
                lcDelqry.Append(@" and t.ac_internal_code = :internalcode");


                OracleCommand loCmd = new OracleCommand(lcDelqry.ToString(), loldclasslibrary.gcConn);
                loCmd.BindByName = true;
                loCmd.Parameters.Add("firmno", loldclasslibrary.gcFirmnumber);
                loCmd.Parameters.Add("internalcode", cInternalCode);
                loldclasslibrary.moDataadapter = new OracleDataAdapter(loCmd);
                int tag1 = loldclasslibrary.moDataadapter.Fill(loDtbl1);
                loDs.Tables.Add(loDtbl1);

                // Unlike getremissierdetails, an empty result is treated as a failure: the shared
                // connection is closed, ERR164 is set and null is returned instead of an empty
                // table.
                if (loDtbl1.Rows.Count == 0)
                {
                    if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                        loldclasslibrary.gcConn.Close();
                    loldclasslibrary.gcErrormessage = "ERR164";
                    return null;
                }

                // When rows were found, the message carries the count in the same ERR plus count
                // form, for example ERR1 for a single client row.
                loldclasslibrary.gcErrormessage = "ERR" + loDtbl1.Rows.Count.ToString();
                return loDtbl1;
            }

            catch (Exception ex)
            {
                // Same line-number extraction as in getremissierdetails; it stays 0 when the trace
                // has no marker or starts with it.
                int lnlnNo = 0;
                if (Regex.IsMatch(ex.StackTrace, @":line "))
                {
                    if (Regex.Match(ex.StackTrace, @":line ").Index > 0)
                    {
                        lnlnNo = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf(@":line ") + 6));
                    }
                }

                // The module part of the message names getremissier1details, so log entries tell
                // the two methods apart.
                loldclasslibrary.gcErrormessage = "ERR001" + ex.Message + Environment.NewLine + @"Module : " + MethodBase.GetCurrentMethod().Name + @", Line No. : " + lnlnNo;
                // Unlike the empty-result path above, the exception path leaves the connection
                // open.
                loldclasslibrary.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid, lcDelqry.ToString());
                return null;

            }

        }

    }
}
