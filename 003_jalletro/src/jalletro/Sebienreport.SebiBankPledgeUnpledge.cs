/*
 * Builds and runs one Oracle query that lists clients (code, phone, email, first address line)
 * whose accounts have pending entries in the live or history pledge tables and an uploaded
 * delivery slip for an ISIN on the exchange pledge securities list for the market date. Clients
 * that already have a warning row for the transaction date and pledge type are left out. The
 * caller supplies an open connection, firm number and branch settings through the shared
 * loLdcommon object. Status goes back through gcErrormessage, and null is returned on any failure.
 */
using Oracle.ManagedDataAccess.Client;
using System;
using System.Data;
using System.Text.RegularExpressions;

namespace jalletro
{
    public partial class Sebienreport
    {
        /// <summary>
        /// tdMarketdate is matched against RecordDate of the pledge securities list,
        /// tdTransactiondate against trans_dt of the warnings table, and tnExchangepledge against
        /// their pledgetype.
        /// </summary>
        public DataTable SebiBankPledge_unpledge(DateTime tdTransactiondate, DateTime tdMarketdate, Ldcommon.ldclasslibrary loLdcommon, int tnExchangepledge)
        {
            string lcSql = string.Empty;
            string lcHo = string.Empty;
            string lcBranch = string.Empty;
            int i;
            try
            {
                // The method never opens the connection itself. Here the message is appended to
                // whatever gcErrormessage already holds rather than replacing it.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = loLdcommon.gcErrormessage + "9999:Unable to connect to the erp database.Please contact your IT department.";
                    return null;
                }
                // A 32-bit process on a 64-bit OS is rejected: the message is overwritten and the
                // connection is closed before returning null.
                if (Environment.Is64BitOperatingSystem)
                {
                    if (!Environment.Is64BitProcess)
                    {
                        loLdcommon.gcErrormessage = "UploadEbicomuncator error:This application should compiled with x64 target.Please conctact PeldeRix IT department";

                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                            loLdcommon.gcConn.Close();

                        return null;
                    }
                }
                lcHo = string.Empty;
                lcBranch = string.Empty;
                // Only branch ids starting with "B", other than "BH", get a branch filter; any
                // other id queries every branch of the firm. An empty gcBranchid makes Substring
                // throw, which the catch below turns into a null return.
                if(loLdcommon.gcBranchid.Substring(0,1) == "B")
                {
                    if (loLdcommon.gcBranchid != "BH")
                    {
                        if (loLdcommon.gnSubho == 1)
                        {
                            // Example: gaSubbranchho = {"B1","B2",""} gives "'B1'", then ","
                            // because "B2" is not blank, then "'B2'", then ")" because the next
                            // entry is blank. The result is " and a.branch_cd in ('B1','B2')".
                            lcHo = " and a.branch_cd in (";
                            for (i = 0; i <= loLdcommon.gaSubbranchho.Length - 1; i++)
                            {
                                // Single quotes are doubled so that the value stays one SQL
                                // literal, e.g. O'K becomes 'O''K'.
                                lcHo = lcHo + "'" + (loLdcommon.gaSubbranchho[i] ?? string.Empty).Replace("'", "''") + "'";
                                if (i + 1 <= loLdcommon.gaSubbranchho.Length - 1)
                                {
                                    // A blank entry ends the list: the closing bracket is added
                                    // there, or after the last entry, and later entries are not read.
                                    if (loLdcommon.gaSubbranchho[i + 1].Trim() != string.Empty)
                                        lcHo = lcHo + ",";
                                    else
                                    {
                                        lcHo = lcHo + ")";
                                        break;
                                    }
                                }
                                else
                                    lcHo = lcHo + ")";
                            }

                            // Every arm of the chain below appends the same text from
                            // gaSubbranchcode, so any one flag yields the same list. lcBranch is
                            // added after lcHo with "and", so a row's branch must appear in both
                            // lists.
                            if (loLdcommon.gnFamilyfilter == 1 || loLdcommon.gnSubFamilyfilter == 1 || loLdcommon.gnDealerfilter == 1 || loLdcommon.gnTeamleaderfilter == 1 || loLdcommon.gnIntroducerfilter == 1 || loLdcommon.gnRelationshipfilter == 1 || loLdcommon.gnCurDealerfilter == 1)
                            {
                                lcBranch = lcBranch + " and a.branch_cd in (";
                                for (i = 0; i <= loLdcommon.gaSubbranchcode.Length - 1; i++)
                                {
                                    if (loLdcommon.gnFamilyfilter == 1)
                                        lcBranch = lcBranch + "'" + (loLdcommon.gaSubbranchcode[i] ?? string.Empty).Replace("'", "''") + "'";
                                    else if (loLdcommon.gnSubFamilyfilter == 1)
                                        lcBranch = lcBranch + "'" + (loLdcommon.gaSubbranchcode[i] ?? string.Empty).Replace("'", "''") + "'";
                                    else if (loLdcommon.gnDealerfilter == 1)
                                        lcBranch = lcBranch + "'" + (loLdcommon.gaSubbranchcode[i] ?? string.Empty).Replace("'", "''") + "'";
                                    else if (loLdcommon.gnCurDealerfilter == 1)
                                        lcBranch = lcBranch + "'" + (loLdcommon.gaSubbranchcode[i] ?? string.Empty).Replace("'", "''") + "'";
                                    else if (loLdcommon.gnTeamleaderfilter == 1)
                                        lcBranch = lcBranch + "'" + (loLdcommon.gaSubbranchcode[i] ?? string.Empty).Replace("'", "''") + "'";
                                    else if (loLdcommon.gnIntroducerfilter == 1)
                                        lcBranch = lcBranch + "'" + (loLdcommon.gaSubbranchcode[i] ?? string.Empty).Replace("'", "''") + "'";
                                    else
                                        lcBranch = lcBranch + "'" + (loLdcommon.gaSubbranchcode[i] ?? string.Empty).Replace("'", "''") + "'";

                                    if (i + 1 <= loLdcommon.gaSubbranchcode.Length - 1)
                                    {
                                        if (loLdcommon.gaSubbranchcode[i + 1].Trim() != string.Empty)
                                            lcBranch = lcBranch + ",";
                                        else
                                        {
                                            lcBranch = lcBranch + ")";
                                            break;
                                        }
                                    }
                                    else
                                        lcBranch = lcBranch + ")";
                                }
                            }
                        }
                        else
                            lcHo = " and a.branch_cd = '" + (loLdcommon.gcBranchcode ?? string.Empty).Replace("'", "''") + "'";
                    }
                }
                DataTable loTable = new DataTable();
                lcSql = string.Empty;
                // Oracle returns the unquoted aliases in upper case, e.g. CUSTOMERCODE and
                // PHONENO, which is how callers will find them in the table.
                lcSql = lcSql + "select /*+ ALL_ROWS */ uccclientid CustomerCode, a.mobile_no PhoneNo, a.email_id Email, a.address1 from client_details a, " + "(";
                // The union draws account ids from four places: pstatus 0 rows of poadd_trn and
                // pstatus null rows of poadd_trn_hist. Each is split into ids with a
                // client_details row and dp_acct_mstr ids without one, all with dpam_deleted_ind =
                // 1. The union also removes duplicate ids.
                lcSql = lcSql + "SELECT distinct b.boid AS udticlientid from  msajag.poadd_trn b, client_details c where b.firmnumber = :firmnumber";
                lcSql = lcSql + " and pstatus = 0 and b.client_type = 'C'";
                lcSql = lcSql + " and nvl(b.upd_status,'U') = 'U'";
                lcSql = lcSql + " and b.boid = c.dpam_id and c.dpam_deleted_ind = 1";
                lcSql = lcSql + " union";
                lcSql = lcSql + " select dpam_id udticlientid from dp_acct_mstr where dpam_id in (select distinct b.boid from msajag.poadd_trn b";
                lcSql = lcSql + " where pstatus = 0 and b.client_type = 'C' and nvl(b.upd_status,'U') = 'U')";
                lcSql = lcSql + " and dpam_deleted_ind = 1";
                lcSql = lcSql + " and not exists (select 1 from client_details px where px.dpam_id = dp_acct_mstr.dpam_id)";
                lcSql = lcSql + " union";
                lcSql = lcSql + " SELECT distinct b.boid AS udticlientid from poadd_trn_hist b, client_details c";
                lcSql = lcSql + " where pstatus is null and b.client_type = 'C'";
                lcSql = lcSql + " and nvl(b.upd_status,'U') = 'U'";
                lcSql = lcSql + " and b.boid = c.dpam_id and c.dpam_deleted_ind = 1";
                lcSql = lcSql + " union";
                lcSql = lcSql + " select dpam_id udticlientid from dp_acct_mstr where dpam_id in(select distinct b.boid from msajag.poadd_trn_hist b";
                lcSql = lcSql + " where pstatus is null and b.client_type = 'C' and nvl(b.upd_status,'U') = 'U')";
                lcSql = lcSql + " and dpam_deleted_ind = 1";
                lcSql = lcSql + " and not exists (select 1 from msajag.client_details px where px.dpam_id = dp_acct_mstr.dpam_id)";
                lcSql = lcSql + "  ) dtcount";
                lcSql = lcSql + "  where a.dpam_id(+) = dtcount.udticlientid";
                // A client is kept only if some delivery slip for the account has an upload date,
                // a non-zero slip number, a request status outside the listed codes, and an ISIN
                // on the pledge list for the market date.
                lcSql = lcSql + " and exists (select 'x' from deliv_dtls d,demat_request_mstr e";
                lcSql = lcSql + "  where d.upload_creation_dt is not null";
                lcSql = lcSql + "  and d.deliv_dp_acctno = dtcount.udticlientid";
                lcSql = lcSql + "  and d.internal_ref_no = e.internal_ref_no";
                lcSql = lcSql + "  and e.request_status not in ('64X','92X')";
                // Only the highest internal_ref_no per slip number and ISIN counts, so earlier
                // rows for the same slip and ISIN are ignored.
                lcSql = lcSql + "  and d.internal_ref_no in (select max(internal_ref_no) from deliv_dtls f where deliv_dtls_slip_no = d.deliv_dtls_slip_no and isin_code = d.isin_code and f.deliv_dtls_slip_no is not null and f.deliv_dtls_slip_no <> '0')";
                lcSql = lcSql + "  and d.deliv_dtls_slip_no is not null and d.deliv_dtls_slip_no <> '0'";
                lcSql = lcSql + "  and d.isin_code in  (select SecurityCode securitycode from swen.exchangepledgesecurities where RecordDate = :marketdate))";
                lcSql = lcSql + " and a.firmnumber = :firmnumber";
                // Clients already warned for this date and pledge type are skipped, so a second
                // run on the same day returns only the clients added since.
                lcSql = lcSql + " and not exists (select 'X' from sebipawarnings where cust_id = uccclientid and trans_dt = :transdate";
                // tnExchangepledge is an int, so it is written into the SQL as plain digits.
                lcSql = lcSql + " and pledgetype = " + tnExchangepledge + ")";
                lcSql = lcSql + lcHo + lcBranch;
                lcSql = lcSql + " Order by 1";
                OracleCommand loCommand = new OracleCommand(lcSql, loLdcommon.gcConn);
                // BindByName makes the single firmnumber parameter fill both :firmnumber
                // placeholders. Bound by position, the four placeholders would not line up with
                // the three parameters.
                loCommand.BindByName = true;
                loCommand.Parameters.Add("firmnumber", OracleDbType.Varchar2).Value = loLdcommon.gcFirmnumber;
                // Both dates are sent as text in dd-MMM-yyyy and compared in SQL as such. ToString
                // without a culture takes the month abbreviation from the current thread culture.
                loCommand.Parameters.Add("marketdate", OracleDbType.Varchar2).Value = tdMarketdate.ToString("dd-MMM-yyyy");
                loCommand.Parameters.Add("transdate", OracleDbType.Varchar2).Value = tdTransactiondate.ToString("dd-MMM-yyyy");
                // The adapter is kept on the shared loLdcommon object, so it stays reachable after
                // this call.
                loLdcommon.moDataadapter = new OracleDataAdapter(loCommand);
                loLdcommon.moDataadapter.Fill(loTable);
                // On success gcErrormessage is replaced with the no-error text, discarding
                // anything left from earlier calls.
                loLdcommon.gcErrormessage = "9999:No Error";
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                    loLdcommon.gcConn.Close();
                return loTable;
            }
            catch (Exception ex)
            {
                Int32 line = 0;
                // Without Multiline, $ matches only at the end of the trace, so the number comes
                // from the last frame. It stays 0 when the trace carries no line information.
                if (Regex.IsMatch(ex.StackTrace, @":line (\d+)$"))
                {
                    if (Regex.Match(ex.StackTrace, @":line (\d+)$").Index > 0)
                    {
                        line = Convert.ToInt32(Regex.Match(ex.StackTrace, @":line (\d+)$").Groups[1].Value);
                    }
                }
                loLdcommon.gcErrormessage = "Error:" + ex.Message + Environment.NewLine + "Error at:" + System.Reflection.MethodBase.GetCurrentMethod().Name + "Line No:" + line;
                if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();
                // lcSql is logged as built so far; it is empty when the failure happened before
                // the query text was assembled.
                loLdcommon.WriteToErrorLog("9999", ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, lcSql);
                return null;
            }
        }
    }
}
