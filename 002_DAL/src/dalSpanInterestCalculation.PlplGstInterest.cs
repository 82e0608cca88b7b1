/*
 * Builds a tilde-delimited journal voucher text file from Oracle transaction rows and returns
 * those rows along with two derived tables. The single method first checks the connection, the
 * process bitness and the setup parameters. It then queries transactions for the firm, financial
 * year and date range, optionally narrowed to branch user ids, and filters them in memory. Each
 * kept row can produce up to three vouchers (MTF, interest, span), each numbered from a counter
 * read from genref, and the last number used is written back to genref at the end. The shared
 * loLdcommon object carries the open connection, the adapter in use and the status message, and
 * the finally block disposes the connection on every exit path.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using Ldcommon;
using Oracle.ManagedDataAccess.Client;

#endregion

namespace DAL
{
    public partial class dalSpanInterestCalculation : DalDispose
    {
        #region cESRClass 233

        #region cESMethod 1284

        #region cEMSCalmethod 33

        /// <summary>
        /// On success it returns every fetched row, sets gcErrormessage to "OK " plus that row
        /// count, and fills the three outputs: the export file path, a three-column client table,
        /// and the filtered rows used for vouchers. On any failure it returns null and leaves the
        /// reason in gcErrormessage, except when directory creation fails, where this method sets
        /// no message. Whatever the outcome, the caller's connection is disposed and nulled before
        /// this method returns.
        /// </summary>
        public DataTable Interestcalculation_gst_plpl(DateTime tdStartdate, DateTime tdEnddate, ldclasslibrary loLdcommon,
            int tnDatasessionid, string tcFilepath, string tcSeriescode, string tcSeriestag, string tcExchcode,
            string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4,
            string tcSpecialjv, string tcOffsetaccount, DateTime tdJournaldate, string tcSpecialbooktypecode,
            int tnSpecialvallan, int tnAngleselection, out string tcOutputfile, int tnActiveclients,
            string tcCgstoffsetaccount, string tcSgstoffsetaccount, string tcIgstoffsetaccount,
            string tcUgstoffsetaccount, int tnApplygst, double tnChargeabove, string tcServicestate,
            string tcIncomeIntoffsetaccount, int tnIncludePeak, out DataTable tblClientmaster, int tnNetMethod,
            out DataTable tblJvInterest, string tcMtfNarrationline1, string tcMtfNarrationline2,
            string tcMtfNarrationline3, string tcMtfNarrationline4, string tcMtfOffsetaccount,
            string tcSpanNarrationline1, string tcSpanNarrationline2, string tcSpanNarrationline3,
            string tcSpanNarrationline4, string tcSpanOffsetaccount)
        {
            // Declared outside the try so the catch block can pass the last SQL text built or run
            // to the error log.
            string sqlstr = string.Empty;

            // Out parameters must be assigned on every path, including the catch, so they start as
            // null before anything can fail.
            tblClientmaster = null;
            tblJvInterest = null;
            try
            {
                // The catch block assigns this again because the compiler cannot assume this line
                // ran before an exception.
                tcOutputfile = null;

                // The caller must open the connection beforehand; this method never opens it, and
                // it gives up at once if the connection is not open.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Connection cannot be established to database.";
                    return null;
                }

                // Only a 32-bit process running on a 64-bit OS is refused; on a 32-bit OS the
                // check passes.
                if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
                {
                    loLdcommon.gcErrormessage = "Service work only on 64 Bit Process";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                DataTable loCheckdt = new DataTable();
                // The setup call reports its outcome through gcErrormessage rather than through
                // its return value, so success is judged by the message starting with "OK".
                loCheckdt = loLdcommon.getsetupparameters(1, 1);
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    loCheckdt?.Dispose();
                    loCheckdt = null;
                    return null;
                }
                var tblSetup = Convert.ToDateTime(loCheckdt.Rows[0]["tblsetup"]);

                string lcFilepath;
                // A blank or whitespace-only path falls back to the system temp folder; any other
                // path is used after trimming.
                if (tcFilepath.Trim() == "")
                {
                    lcFilepath = Path.GetTempPath();
                }
                else
                {
                    lcFilepath = tcFilepath.Trim();
                }

                // If the folder cannot be created, the method returns null without setting its own
                // message.
                bool llRetval = loLdcommon.Createdirectory(lcFilepath);
                if (!llRetval)
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // lcFirms holds an optional branch condition, and loFirmparams holds the bind
                // parameters for its placeholders. Both stay empty unless the branch id starts
                // with "A" and is not "Axix", in which case the main query gets no branch filter
                // at all.
                string lcFirms = "";
                var loFirmparams = new List<OracleParameter>();
                DataTable loInputtbl;
                DataTable loRangetbl;
                int lnFileno;
                string lcSerano;
                string lcOutputstr;
                StreamWriter loWerr;
                string lcExportfilename;
                string lcCdcent;
                string lcAccountcode;

                double lnT;
                double lnAmt;
                double lnTotgst;
                double lnCggst;
                double lnSggst;
                double lnIgst;

                Plpl.Plpl loProc;
                DataTable loLegendtbl;
                OracleDataAdapter loAdapter;

                //Get input parameters

                if (loLdcommon.gcBranchid.Substring(0, 1) == "A" && loLdcommon.gcBranchid != "Axix")
                {
                    // In sub-branch mode the rows are limited either to an explicit list of
                    // sub-branch ids or to the users found in firm_mast by a subquery; otherwise
                    // only the single branch code is used.
                    if (loLdcommon.gnSubho == 1)
                    {
                        // An explicit OR list is used for at most 75 ids, or whenever individual
                        // login is on; larger lists switch to the firm_mast subquery.
                        if (loLdcommon.gaSubbranchho.Length <= 75 || loLdcommon.gnIndividuallogin == 1)
                        {
                            // Adds one named placeholder per id and closes the bracket at the end
                            // of the array or before the first blank entry that follows. Example:
                            // {"B1","B2"," "} gives "(d.user_id = :subbranch0 or d.user_id =
                            // :subbranch1)". The first entry is always added, even if it is blank.
                            lcFirms = "(";

                            for (var lnCtr = 0; lnCtr <= loLdcommon.gaSubbranchho.Length - 1; lnCtr++)
                            {
                                lcFirms = lcFirms + "d.user_id = :subbranch" + lnCtr;
                                loFirmparams.Add(new OracleParameter("subbranch" + lnCtr, loLdcommon.gaSubbranchho[lnCtr]));

                                if (lnCtr + 1 <= loLdcommon.gaSubbranchho.Length - 1)
                                {
                                    if (loLdcommon.gaSubbranchho[lnCtr + 1].Trim() != string.Empty)
                                    {
                                        lcFirms += " or ";
                                    }
                                    else
                                    {
                                        lcFirms += ")";
                                        break;
                                    }
                                }
                                else
                                {
                                    lcFirms += ")";
                                }
                            }
                        }
                        else
                        {
                            // Matches users of this firm and user id whose active_status is not
                            // 'Y'. A null status counts as ' ', so those users are included.
                            lcFirms = "d.user_id in (select user_id from firm_mast  " +
                                      "Where trim(firmcode) = :firmnumber and Trim(user_id) = :userid";
                            lcFirms = lcFirms + " and nvl(active_status,' ') != 'Y') ";
                            loFirmparams.Add(new OracleParameter("firmnumber", loLdcommon.gcFirmnumber));
                            loFirmparams.Add(new OracleParameter("userid", loLdcommon.gcUserid));
                        }
                    }
                    else
                    {
                        // Without sub-branch mode, only the current branch code is matched.
                        lcFirms = "(d.user_id = :branchcode)";
                        loFirmparams.Add(new OracleParameter("branchcode", loLdcommon.gcBranchcode));
                    }
                }

                // The main query joins transactions to tax, client, commission, firm, bank, setup,
                // exposure and billing-tax views. The (+) marks make the tax, commission, bank,
                // exposure and billing-tax tables optional sides of outer joins.
                sqlstr = string.Empty;
                sqlstr += "select x.clear_exch,x.clear_seg,x.jv_series,x.jv_tag,";
                sqlstr += "x.paid_rvrs,x.boid,x.brokacct,x.cltcode,v.bank_name,u.demat_name,";
                sqlstr += "a.subbranchho,g.fyear,x.trxn_date,x.trxn_type,x.trxn_no,";
                // adjsggst sums nett_amt per group, with sign taken from pay_receive: 'R' counts
                // as positive and anything else as negative. Example: R 100 and P 40 give 60.
                sqlstr += "x.vchrnum,x.nett_amt,sum(decode(x.pay_receive,'R',nvl(nett_amt,0),-1*nvl(nett_amt,0))) as adjsggst,";
                // custodian is int_payable times 18 divided by 100, rounded to two places.
                // Example: 250.55 gives 45.10.
                sqlstr += "x.trxn_stat,x.trxn_flag,nvl(a.int_payable,0) as int_payable,round(a.int_payable*18/100,2) as custodian,sum(n.dis_amonut) as dis_amonut,";
                sqlstr += "nvl(m.f_value,0) as f_value,nvl(k.f_value,0) as contractvalue, nvl(m.total_turnover,0)as  total_turnover,nvl(m.cms_chrg,0) as cms_chrg,";
                sqlstr += "nvl(m.earning_by_sales,0) as earning_by_sales,nvl(j.trd_chrg,0) as trd_chrg,j.fxchrg,j.fxbrok,";
                sqlstr += "nvl(j.fxchrg_1,0) as fxttmchrg,nvl(a.total_brok_gst,0) as total_brok_gst,nvl(j.fxbrok_1,0) as fxttmbrok,j.clirt,";
                sqlstr += "j.clirt_1 as ttmclirt,nvl(p.exposureamt,0) as exposureamt,nvl(p.exposurerate,0) as exposurerate,nvl(r.prefnatureofsupply,'OFA') as prefnatureofsupply,";
                sqlstr += "nvl(a.brokgst,0) as brokgst,nvl(a.brokcgst,0) as brokcgst,nvl(a.brokutgst,0) as brokutgst,nvl(a.brokigst,0) as brokigst,";
                sqlstr += "nvl(a.mtfigst,0) as mtfigst,nvl(a.mtfutgst,0) as mtfutgst,nvl(a.mtfcgst,0) as mtfcgst,";
                sqlstr += "nvl(a.cblokgst,0) as cblokgst,nvl(a.cblokcgst,0) as cblokcgst,nvl(a.cblokutgst,0) as cblokutgst,nvl(a.cblokigst,0) as cblokigst,";
                // The holderamt column exists only when tnAngleselection is 2, so any code that
                // reads it must expect it to be missing otherwise.
                if (tnAngleselection == 2)
                {
                    sqlstr += "nvl(a.cholder,0)+nvl(a.tholder,0) as holderamt,";
                }
                // Without a service state, the three uc tax columns pass through unchanged. With
                // one, uccgst and ucutgst are kept and ucigst is zeroed when the client's
                // state_code equals it; otherwise the reverse happens. A null state_code becomes '
                // ' and so matches only a service state of ' '.
                if (string.IsNullOrEmpty(tcServicestate))
                {
                    sqlstr += "nvl(a.uccgst,0) as uccgst,nvl(a.ucutgst,0) as ucutgst,nvl(a.ucigst,0) as ucigst,";
                }
                else
                {
                    // The same :servicestate placeholder appears three times; binding by name lets
                    // one parameter fill all three.
                    sqlstr += "decode(nvl(u.state_code,' '),:servicestate,nvl(a.uccgst,0),0) as uccgst,";
                    sqlstr += "decode(nvl(u.state_code,' '),:servicestate,nvl(a.ucutgst,0),0) as ucutgst,";
                    sqlstr += "decode(nvl(u.state_code,' '),:servicestate,0,nvl(a.ucigst,0)) as ucigst,";
                }
                sqlstr += "nvl(a.instrument_id,' ') as instrument_id,nvl(x.print_settno,' ') as print_settno ";
                sqlstr += "from fin_mst_vw x,fin_tax_dtl a, client_mst_vw u,fin_det_com_vw n,cal_com_pop_dtl_vw j,firm_mast d,";
                sqlstr += "bank_mast v,finsetup g,fin_det_com_vw m,exposure_trxn p,fin_det_com_vw k,cal_billing_tax_dtl r ";
                sqlstr += "where x.firmcode = :firmcode ";
                // The branch filter text is joined with "and" after the financial-year condition. It
                // is empty unless the branch id starts with "A" and is not "Axix".
                sqlstr = sqlstr + "and g.fyear = :finyear " + (lcFirms != "" ? "and " : "") + lcFirms + " ";
                // Both bounds are inclusive. The dates are sent as dd/MM/yyyy strings and parsed
                // with the matching Oracle mask, so the two formats must stay in step.
                sqlstr += "and x.trxn_date >= to_date(:startdate,'dd/mm/yyyy') ";
                sqlstr += "and x.trxn_date <= to_date(:enddate,'dd/mm/yyyy') ";
                // Rows with pay_type 'A' are dropped; a null pay_type becomes ' ' and the row is
                // kept.
                sqlstr += "and nvl(x.pay_type,' ') <> 'A' ";
                sqlstr += "and x.trxn_type in ('13') and x.firmcode = nvl(a.firmcode(+),' ') ";
                sqlstr += "and x.trxn_date = n.trxn_date(+) and x.trxn_type = n.trxn_type(+) and x.trxn_no = n.trxn_no(+) and x.firmcode = n.firmcode(+) and n.dr_cr(+) = 'D' and n.nature_type in ('NM','DV') ";
                sqlstr += "and x.trxn_date = a.trxn_date(+) and x.firmcode = a.firmcode(+) and x.trxn_type = a.trxn_type(+) and x.trxn_no = a.trxn_no(+) ";
                sqlstr += "and x.trxn_date = j.trxn_date(+) and x.firmcode = j.firmcode(+) and x.trxn_type = j.trxn_type(+) and x.trxn_no = j.trxn_no(+) and j.dr_cr(+) = 'D' and j.nature_type in ('NM','DV') ";
                // Clients are matched on both boid and cltcode, with nulls mapped to ' '. This
                // join and the firm_mast join are inner, so a transaction with no matching client
                // or firm row is dropped.
                sqlstr += "and nvl(x.boid,' ') = u.clicode and nvl(x.cltcode,' ') = u.cltcode and x.firmcode = d.user_id and d.branch_cd = v.bnkbrcd(+) ";
                sqlstr += "and x.trxn_date = m.trxn_date(+) and x.firmcode = m.firmcode(+) and x.trxn_type = m.trxn_type(+) and x.trxn_no = m.trxn_no(+) ";
                sqlstr += "and x.trxn_date = k.trxn_date(+) and x.firmcode = k.firmcode(+) and x.trxn_type = k.trxn_type(+) and x.trxn_no = k.trxn_no(+) ";
                sqlstr += "and m.nature_type(+) = 'NM' and m.dr_cr(+) = 'D' and k.nature_type(+) = 'NC' ";
                sqlstr += "and p.exposurecode(+) = nvl(x.cltcode,' ') ";
                // Billing tax rows must also match the instrument and record type '233'. When no
                // such row exists, prefnatureofsupply defaults to 'OFA'.
                sqlstr += "and x.trxn_date = r.trxn_date(+) and x.firmcode = r.firmcode(+) and x.trxn_type = r.trxn_type(+) and x.trxn_no = r.trxn_no(+) and x.instrument_id = r.instrumentid(+) and r.recordtype(+) = '233' ";
                // With tnActiveclients set to 1, clients whose active_status is 'Y' are excluded;
                // a null status is kept.
                if (tnActiveclients == 1)
                {
                    sqlstr += "and nvl(u.active_status,' ') != 'Y' ";
                }
                // Every selected non-aggregate expression must also appear in this group by. A
                // column added to the select list without being added here makes Oracle reject the
                // query.
                sqlstr += "group by j.fxchrg,j.fxbrok,nvl(j.fxchrg_1,0),nvl(a.total_brok_gst,0),nvl(j.fxbrok_1,0),";
                sqlstr += "j.clirt,j.clirt_1,a.int_payable,";
                sqlstr += "a.brokgst,a.brokcgst,a.brokutgst,a.brokigst,a.mtfigst,a.mtfutgst,a.mtfcgst,a.cblokgst,a.cblokcgst,a.cblokutgst,a.cblokigst,a.cholder,a.tholder,a.uccgst,a.ucutgst,a.ucigst,u.state_code,";
                sqlstr += "x.trxn_date,x.firmcode,x.trxn_type,x.trxn_no,a.instrument_id,x.boid,x.brokacct,x.cltcode,x.clear_exch,x.clear_seg,x.jv_series,x.jv_tag,j.trd_chrg,m.f_value,m.total_turnover,m.cms_chrg,";
                sqlstr += "m.earning_by_sales,x.paid_rvrs,v.bank_name,u.demat_name,a.subbranchho,g.fyear,x.vchrnum,x.nett_amt,";
                sqlstr += "x.trxn_stat,x.trxn_flag,k.f_value,nvl(p.exposureamt,0),nvl(p.exposurerate,0),r.prefnatureofsupply, x.print_settno ";
                // This order decides the order of vouchers in the file, and so which voucher
                // numbers each client receives.
                sqlstr += "order by x.jv_series,x.jv_tag,x.cltcode";

                // BindByName is needed because the parameters below are added in a different order
                // from the placeholders in the text, and ODP.NET binds by position unless told
                // otherwise.
                loAdapter = new OracleDataAdapter(sqlstr, loLdcommon.gcConn);
                loAdapter.SelectCommand.BindByName = true;
                loAdapter.SelectCommand.Parameters.Add("firmcode", loLdcommon.gcFirmnumber);
                loAdapter.SelectCommand.Parameters.Add("finyear", loLdcommon.gnFinancialyear.ToString());
                loAdapter.SelectCommand.Parameters.Add("startdate", tdStartdate.ToString("dd/MM/yyyy"));
                loAdapter.SelectCommand.Parameters.Add("enddate", tdEnddate.ToString("dd/MM/yyyy"));
                if (!string.IsNullOrEmpty(tcServicestate))
                {
                    loAdapter.SelectCommand.Parameters.Add("servicestate", tcServicestate);
                }
                // The branch parameters are appended after the fixed ones. Their names
                // (subbranchN, firmnumber, userid, branchcode) do not clash with firmcode,
                // finyear, startdate, enddate or servicestate.
                foreach (OracleParameter loParam in loFirmparams)
                {
                    loAdapter.SelectCommand.Parameters.Add(loParam);
                }
                // Storing the adapter on loLdcommon lets the finally block dispose whichever
                // adapter was assigned last.
                loLdcommon.moDataadapter = loAdapter;

                loInputtbl = new DataTable();
                loLdcommon.moDataadapter.Fill(loInputtbl);

                // With no rows, the method returns before any file is created and before the
                // voucher counter is read.
                if (loInputtbl.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "No records exists";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    loCheckdt?.Dispose();
                    loCheckdt = null;
                    loInputtbl?.Dispose();
                    loInputtbl = null;
                    tblClientmaster?.Dispose();
                    tblClientmaster = null;
                    return null;
                }

                loInputtbl.TableName = "Clienttable";
                // Keeps rows that have any of these: a non-blank racnoinutgst or racnoinigst, a
                // non-zero throlderbrok or throlderstax, a non-zero stax, or a non-blank
                // instrument_id. ISNULL makes a null count as blank or zero, so nulls alone never
                // select a row.
                loInputtbl.DefaultView.RowFilter = "(ISNULL(racnoinutgst,' ') <> ' ' or ISNULL(racnoinigst,' ') <> ' ') or (ISNULL(throlderbrok,0) <> 0 or ISNULL(throlderstax,0) <> 0) or (ISNULL(stax,0) <> 0 or ISNULL(instrument_id,' ') <> ' ')";
                tblJvInterest = new DataTable();
                // ToTable copies the rows visible through the filter into a new, independent
                // table; this is both the voucher source and the caller's tblJvInterest.
                tblJvInterest = loInputtbl.DefaultView.ToTable();

                // The range query joins the financial-year setup to the genref row for this series
                // and tag with record type 'F'. Its filecounter is the last voucher number already
                // used.
                loRangetbl = new DataTable();
                sqlstr = "select a.firmcode,a.fyear,a.fyname,a.pfrom,a.pTo,b.filecounter from finsetup a,genref b where a.firmcode = :firmcode ";
                sqlstr = sqlstr + "and a.fyear = :finyear and b.firmcode = a.firmcode and b.fyear = a.fyear  and generalcd = :seriescode and segment = :seriestag and recordtype ='F' ";
                loAdapter = new OracleDataAdapter(sqlstr, loLdcommon.gcConn);
                loAdapter.SelectCommand.BindByName = true;
                loAdapter.SelectCommand.Parameters.Add("firmcode", loLdcommon.gcFirmnumber);
                loAdapter.SelectCommand.Parameters.Add("finyear", loLdcommon.gcFinancialyear);
                loAdapter.SelectCommand.Parameters.Add("seriescode", tcSeriescode);
                loAdapter.SelectCommand.Parameters.Add("seriestag", tcSeriestag);
                loLdcommon.moDataadapter = loAdapter;
                loLdcommon.moDataadapter.Fill(loRangetbl);

                // A missing genref row for the series stops the run before the export file is
                // opened.
                if (loRangetbl.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "Financial Year Range not set";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    loCheckdt?.Dispose();
                    loCheckdt = null;
                    loInputtbl?.Dispose();
                    loInputtbl = null;
                    tblClientmaster?.Dispose();
                    tblClientmaster = null;
                    loRangetbl?.Dispose();
                    loRangetbl = null;
                    return null;
                }

                // Each voucher adds one to the counter before using it, so the first voucher gets
                // filecounter + 1.
                lnFileno = Convert.ToInt32(loRangetbl.Rows[0]["filecounter"]);

                //Process the data  

                lcSerano = lnFileno.ToString().Trim();
                // Voucher numbers are "E", then the series code padded on the right to 5
                // characters, then the counter zero-padded to 7 digits. Example: series "JV" and
                // counter 42 give "EJV   0000042". PadRight does not shorten a series code longer
                // than 5 characters. Each voucher block rebuilds this value before writing.
                lcOutputstr = "E" + tcSeriescode.PadRight(5, ' ') + lcSerano.PadLeft(7, '0');

                loWerr = null;
                // The file name carries the current time to the second, in the pattern
                // JV_ddMMMyyyy_HH_mm_ss.TXT, with a month abbreviation from the current culture. A
                // second run in the same second reuses the name, and this StreamWriter constructor
                // overwrites an existing file.
                lcExportfilename = lcFilepath + "\\JV_" + DateTime.Now.ToString("ddMMMyyyy_HH_mm_ss") + ".TXT";
                loWerr = new StreamWriter(lcExportfilename);

                lcCdcent = string.Empty;
                lcAccountcode = string.Empty;
                lnAmt = 0;
                lnT = 0;
                lnTotgst = 0;
                lnCggst = 0;
                lnSggst = 0;
                lnIgst = 0;

                // Plpl supplies PaymentnarrationLegend, which is used to rewrite each narration
                // line when a legend row exists for the voucher kind.
                loProc = new Plpl.Plpl();
                loLegendtbl = new DataTable();
                sqlstr = "select legendtype,legendtext from jv_narration_legend ";
                sqlstr = sqlstr + "where firmcode = :firmcode ";
                sqlstr += "order by legendtype";
                loAdapter = new OracleDataAdapter(sqlstr, loLdcommon.gcConn);
                loAdapter.SelectCommand.BindByName = true;
                loAdapter.SelectCommand.Parameters.Add("firmcode", loLdcommon.gcFirmnumber);
                loLdcommon.moDataadapter = loAdapter;
                loLdcommon.moDataadapter.Fill(loLegendtbl);
                // Rows.Find below requires this primary key. Setting the key fails if the firm has
                // two legend rows with the same legendtype.
                loLegendtbl.PrimaryKey = new[] { loLegendtbl.Columns["legendtype"] };

                // Each filtered row is handled in three fixed steps, MTF, then interest, then
                // span. Each step writes its own voucher with a new number, but only when its
                // amount is non-zero.
                for (int lnCtr = 0; lnCtr <= tblJvInterest.Rows.Count - 1; lnCtr++)
                {
                    // The client account is used for the debit line of every voucher from this
                    // row, and subbranchho fills the sixth field of each line.
                    lcAccountcode = Convert.ToString(tblJvInterest.Rows[lnCtr]["ubkacct"]);

                    lcCdcent = Convert.ToString(tblJvInterest.Rows[lnCtr]["subbranchho"]);

                    // The caller's MTF narration lines are used as they are unless an MTF legend
                    // row exists.
                    string lcNarration1 = tcMtfNarrationline1;

                    string lcNarration2 = tcMtfNarrationline2;

                    string lcNarration3 = tcMtfNarrationline3;

                    string lcNarration4 = tcMtfNarrationline4;

                    // Only the presence of an "MTF" legend row is checked; its text is not passed
                    // on. Each line is rewritten using paymentmode, 0 and paymentAmt twice, while
                    // the interest and span steps pass ppaymentAmt as the last argument.
                    if (loLegendtbl.Rows.Count != 0)
                    {
                        var loFind = loLegendtbl.Rows.Find("MTF");
                        if (loFind != null)
                        {
                            lcNarration1 = loProc.PaymentnarrationLegend(lcNarration1,
                                Convert.ToDouble(tblJvInterest.Rows[lnCtr]["paymentmode"]), 0,
                                Convert.ToDouble(tblJvInterest.Rows[lnCtr]["paymentAmt"]),
                                Convert.ToDouble(tblJvInterest.Rows[lnCtr]["paymentAmt"]));
                            lcNarration2 =
                                loProc.PaymentnarrationLegend(lcNarration2,
                                    Convert.ToDouble(tblJvInterest.Rows[lnCtr]["paymentmode"]), 0,
                                    Convert.ToDouble(tblJvInterest.Rows[lnCtr]["paymentAmt"]),
                                    Convert.ToDouble(tblJvInterest.Rows[lnCtr]["paymentAmt"]));
                            lcNarration3 =
                                loProc.PaymentnarrationLegend(lcNarration3,
                                    Convert.ToDouble(tblJvInterest.Rows[lnCtr]["paymentmode"]), 0,
                                    Convert.ToDouble(tblJvInterest.Rows[lnCtr]["paymentAmt"]),
                                    Convert.ToDouble(tblJvInterest.Rows[lnCtr]["paymentAmt"]));
                            lcNarration4 =
                                loProc.PaymentnarrationLegend(lcNarration4,
                                    Convert.ToDouble(tblJvInterest.Rows[lnCtr]["paymentmode"]), 0,
                                    Convert.ToDouble(tblJvInterest.Rows[lnCtr]["paymentAmt"]),
                                    Convert.ToDouble(tblJvInterest.Rows[lnCtr]["paymentAmt"]));
                        }
                    }

                    // The three tax parts for MTF come from racnoinigst, racnoinsgst and
                    // racnoinutgst, in that order into the CGST, SGST and IGST variables. Their
                    // sum is added to the client's debit line.
                    lnCggst = Convert.ToDouble(tblJvInterest.Rows[lnCtr]["racnoinigst"]);
                    lnSggst = Convert.ToDouble(tblJvInterest.Rows[lnCtr]["racnoinsgst"]);
                    lnIgst = Convert.ToDouble(tblJvInterest.Rows[lnCtr]["racnoinutgst"]);
                    lnTotgst = lnCggst + lnSggst + lnIgst;
                    // lnT and lnAmt hold the same amount: lnT, plus tax, drives the client line,
                    // and lnAmt alone drives the offset line.
                    lnT = Convert.ToDouble(tblJvInterest.Rows[lnCtr]["mtfinterest"]);
                    lnAmt = Convert.ToDouble(tblJvInterest.Rows[lnCtr]["mtfinterest"]);
                    // A zero amount skips the voucher and leaves the counter unchanged, so numbers
                    // stay contiguous.
                    if (lnT != 0)
                    {
                        lnFileno = lnFileno + 1;
                        lcSerano = lnFileno.ToString().Trim();
                        lcOutputstr = "E" + tcSeriescode.PadRight(5, ' ') + lcSerano.PadLeft(7, '0');

                        // Fields in order: voucher number, journal date, exchange code,
                        // tnSpecialvallan, book type, lcCdcent, special JV, account, amount, D/C,
                        // four narrations, custcode, tnApplygst. Example: interest 1000 with taxes
                        // 90, 90 and 0 gives 1180.00 D to the client, 1000.00 C to the offset
                        // account, and 90 C to each of the CGST and SGST accounts. The IGST line
                        // is skipped, and the vouchers balance.
                        loWerr.WriteLine(lcOutputstr + "~" + tdJournaldate.ToString("dd/MM/yyyy") + "~" +
                                         tcExchcode + "~" +
                                         tnSpecialvallan + "~" + tcSpecialbooktypecode + "~" + lcCdcent + "~" +
                                         tcSpecialjv + "~" + lcAccountcode + "~" +
                                         string.Format("{0:0.00}", Math.Abs(lnT + lnTotgst)) + "~" +
                                         (lnT + lnTotgst > 0 ? "D" : "C") + "~" + lcNarration1 + "~" + lcNarration2 +
                                         "~" + lcNarration3 + "~" + lcNarration4 + "~" +
                                         Convert.ToString(
                                             tblJvInterest.Rows[lnCtr]["custcode"]) + "~" + tnApplygst);
                        // The offset line credits the amount without tax. A negative amount flips
                        // it to a debit, mirroring the flip on the client line, so the voucher
                        // still balances.
                        loWerr.WriteLine(lcOutputstr + "~" + tdJournaldate.ToString("dd/MM/yyyy") + "~" +
                                         tcExchcode + "~" +
                                         tnSpecialvallan + "~" + tcSpecialbooktypecode + "~" + lcCdcent + "~" +
                                         tcSpecialjv + "~" + tcMtfOffsetaccount + "~" +
                                         string.Format("{0:0.00}", Math.Abs(lnAmt)) + "~" + (lnAmt > 0 ? "C" : "D") +
                                         "~" + lcNarration1 + "~" + lcNarration2 + "~" + lcNarration3 + "~" +
                                         lcNarration4 + "~" +
                                         Convert.ToString(
                                             tblJvInterest.Rows[lnCtr]["custcode"]) + "~" + tnApplygst);
                        // Tax amounts are written with default number formatting rather than
                        // "0.00". For example, 90 prints as "90" and 90.5 as "90.5", using the
                        // current culture's decimal separator.
                        if (lnCggst != 0)
                        {
                            loWerr.WriteLine(lcOutputstr + "~" + tdJournaldate.ToString("dd/MM/yyyy") + "~" +
                                             tcExchcode + "~" + tnSpecialvallan + "~" + tcSpecialbooktypecode + "~" +
                                             lcCdcent + "~" + tcSpecialjv +
                                             "~" + tcCgstoffsetaccount + "~" + Math.Abs(lnCggst) + "~" +
                                             (lnCggst > 0 ? "C" : "D") + "~" + lcNarration1 + "~" +
                                             lcNarration2 + "~" + lcNarration3 + "~" + lcNarration4 + "~" +
                                             Convert.ToString(
                                                 tblJvInterest.Rows[lnCtr]["custcode"]) + "~" + tnApplygst);
                        }
                        // Every tax line shares the voucher number and narration of the two lines
                        // above it and is written only when its own amount is non-zero.
                        if (lnSggst != 0)
                        {
                            loWerr.WriteLine(lcOutputstr + "~" + tdJournaldate.ToString("dd/MM/yyyy") + "~" +
                                             tcExchcode + "~" + tnSpecialvallan + "~" + tcSpecialbooktypecode + "~" +
                                             lcCdcent + "~" + tcSpecialjv +
                                             "~" + tcSgstoffsetaccount + "~" + Math.Abs(lnSggst) + "~" +
                                             (lnSggst > 0 ? "C" : "D") + "~" + lcNarration1 + "~" +
                                             lcNarration2 + "~" + lcNarration3 + "~" + lcNarration4 + "~" +
                                             Convert.ToString(
                                                 tblJvInterest.Rows[lnCtr]["custcode"]) + "~" + tnApplygst);
                        }
                        // All three voucher kinds post IGST to the same tcIgstoffsetaccount;
                        // likewise, CGST and SGST use one account each across kinds.
                        if (lnIgst != 0)
                        {
                            loWerr.WriteLine(lcOutputstr + "~" + tdJournaldate.ToString("dd/MM/yyyy") + "~" +
                                             tcExchcode + "~" + tnSpecialvallan + "~" + tcSpecialbooktypecode + "~" +
                                             lcCdcent + "~" + tcSpecialjv +
                                             "~" + tcIgstoffsetaccount + "~" + Math.Abs(lnIgst) + "~" +
                                             (lnIgst > 0 ? "C" : "D") + "~" + lcNarration1 + "~" +
                                             lcNarration2 + "~" + lcNarration3 + "~" + lcNarration4 + "~" +
                                             Convert.ToString(
                                                 tblJvInterest.Rows[lnCtr]["custcode"]) + "~" + tnApplygst);
                        }
                    }
                    // The interest voucher starts from the caller's general narration lines and
                    // uses the "INTEREST" legend key.
                    lcNarration1 = tcNarrationline1;

                    lcNarration2 = tcNarrationline2;

                    lcNarration3 = tcNarrationline3;

                    lcNarration4 = tcNarrationline4;

                    if (loLegendtbl.Rows.Count != 0)
                    {
                        var loFind = loLegendtbl.Rows.Find("INTEREST");
                        if (loFind != null)
                        {
                            // Unlike the MTF step, the last argument here is ppaymentAmt.
                            lcNarration1 = loProc.PaymentnarrationLegend(lcNarration1,
                                Convert.ToDouble(tblJvInterest.Rows[lnCtr]["paymentmode"]), 0,
                                Convert.ToDouble(tblJvInterest.Rows[lnCtr]["paymentAmt"]),
                                Convert.ToDouble(tblJvInterest.Rows[lnCtr]["ppaymentAmt"]));
                            lcNarration2 =
                                loProc.PaymentnarrationLegend(lcNarration2,
                                    Convert.ToDouble(tblJvInterest.Rows[lnCtr]["paymentmode"]), 0,
                                    Convert.ToDouble(tblJvInterest.Rows[lnCtr]["paymentAmt"]),
                                    Convert.ToDouble(tblJvInterest.Rows[lnCtr]["ppaymentAmt"]));
                            lcNarration3 =
                                loProc.PaymentnarrationLegend(lcNarration3,
                                    Convert.ToDouble(tblJvInterest.Rows[lnCtr]["paymentmode"]), 0,
                                    Convert.ToDouble(tblJvInterest.Rows[lnCtr]["paymentAmt"]),
                                    Convert.ToDouble(tblJvInterest.Rows[lnCtr]["ppaymentAmt"]));
                            lcNarration4 =
                                loProc.PaymentnarrationLegend(lcNarration4,
                                    Convert.ToDouble(tblJvInterest.Rows[lnCtr]["paymentmode"]), 0,
                                    Convert.ToDouble(tblJvInterest.Rows[lnCtr]["paymentAmt"]),
                                    Convert.ToDouble(tblJvInterest.Rows[lnCtr]["ppaymentAmt"]));
                        }
                    }

                    // The interest step's taxes come from plplp, sgstplp and igstplp, and its
                    // amount comes from interestamount.
                    lnCggst = Convert.ToDouble(tblJvInterest.Rows[lnCtr]["plplp"]);
                    lnSggst = Convert.ToDouble(tblJvInterest.Rows[lnCtr]["sgstplp"]);
                    lnIgst = Convert.ToDouble(tblJvInterest.Rows[lnCtr]["igstplp"]);
                    lnTotgst = lnCggst + lnSggst + lnIgst;
                    lnT = Convert.ToDouble(tblJvInterest.Rows[lnCtr]["interestamount"]);
                    lnAmt = Convert.ToDouble(tblJvInterest.Rows[lnCtr]["interestamount"]);
                    if (lnT != 0)
                    {
                        lnFileno = lnFileno + 1;
                        lcSerano = lnFileno.ToString().Trim();
                        lcOutputstr = "E" + tcSeriescode.PadRight(5, ' ') + lcSerano.PadLeft(7, '0');

                        loWerr.WriteLine(lcOutputstr + "~" + tdJournaldate.ToString("dd/MM/yyyy") + "~" +
                                         tcExchcode + "~" +
                                         tnSpecialvallan + "~" + tcSpecialbooktypecode + "~" + lcCdcent + "~" +
                                         tcSpecialjv + "~" + lcAccountcode + "~" +
                                         string.Format("{0:0.00}", Math.Abs(lnT + lnTotgst)) + "~" +
                                         (lnT + lnTotgst > 0 ? "D" : "C") + "~" + lcNarration1 + "~" + lcNarration2 +
                                         "~" + lcNarration3 + "~" + lcNarration4 + "~" +
                                         Convert.ToString(
                                             tblJvInterest.Rows[lnCtr]["custcode"]) + "~" + tnApplygst);
                        // The interest amount is credited to tcOffsetaccount, the general offset
                        // account.
                        loWerr.WriteLine(lcOutputstr + "~" + tdJournaldate.ToString("dd/MM/yyyy") + "~" +
                                         tcExchcode + "~" +
                                         tnSpecialvallan + "~" + tcSpecialbooktypecode + "~" + lcCdcent + "~" +
                                         tcSpecialjv + "~" + tcOffsetaccount + "~" +
                                         string.Format("{0:0.00}", Math.Abs(lnAmt)) + "~" + (lnAmt > 0 ? "C" : "D") +
                                         "~" + lcNarration1 + "~" + lcNarration2 + "~" + lcNarration3 + "~" +
                                         lcNarration4 + "~" +
                                         Convert.ToString(
                                             tblJvInterest.Rows[lnCtr]["custcode"]) + "~" + tnApplygst);
                        if (lnCggst != 0)
                        {
                            loWerr.WriteLine(lcOutputstr + "~" + tdJournaldate.ToString("dd/MM/yyyy") + "~" +
                                             tcExchcode + "~" + tnSpecialvallan + "~" + tcSpecialbooktypecode + "~" +
                                             lcCdcent + "~" + tcSpecialjv +
                                             "~" + tcCgstoffsetaccount + "~" + Math.Abs(lnCggst) + "~" +
                                             (lnCggst > 0 ? "C" : "D") + "~" + lcNarration1 + "~" +
                                             lcNarration2 + "~" + lcNarration3 + "~" + lcNarration4 + "~" +
                                             Convert.ToString(
                                                 tblJvInterest.Rows[lnCtr]["custcode"]) + "~" + tnApplygst);
                        }
                        if (lnSggst != 0)
                        {
                            loWerr.WriteLine(lcOutputstr + "~" + tdJournaldate.ToString("dd/MM/yyyy") + "~" +
                                             tcExchcode + "~" + tnSpecialvallan + "~" + tcSpecialbooktypecode + "~" +
                                             lcCdcent + "~" + tcSpecialjv +
                                             "~" + tcSgstoffsetaccount + "~" + Math.Abs(lnSggst) + "~" +
                                             (lnSggst > 0 ? "C" : "D") + "~" + lcNarration1 + "~" +
                                             lcNarration2 + "~" + lcNarration3 + "~" + lcNarration4 + "~" +
                                             Convert.ToString(
                                                 tblJvInterest.Rows[lnCtr]["custcode"]) + "~" + tnApplygst);
                        }
                        if (lnIgst != 0)
                        {
                            loWerr.WriteLine(lcOutputstr + "~" + tdJournaldate.ToString("dd/MM/yyyy") + "~" +
                                             tcExchcode + "~" + tnSpecialvallan + "~" + tcSpecialbooktypecode + "~" +
                                             lcCdcent + "~" + tcSpecialjv +
                                             "~" + tcIgstoffsetaccount + "~" + Math.Abs(lnIgst) + "~" +
                                             (lnIgst > 0 ? "C" : "D") + "~" + lcNarration1 + "~" +
                                             lcNarration2 + "~" + lcNarration3 + "~" + lcNarration4 + "~" +
                                             Convert.ToString(
                                                 tblJvInterest.Rows[lnCtr]["custcode"]) + "~" + tnApplygst);
                        }
                    }
                    // The span voucher uses the span narration lines and the "SPAN" legend key.
                    lcNarration1 = tcSpanNarrationline1;

                    lcNarration2 = tcSpanNarrationline2;

                    lcNarration3 = tcSpanNarrationline3;

                    lcNarration4 = tcSpanNarrationline4;

                    if (loLegendtbl.Rows.Count != 0)
                    {
                        var loFind = loLegendtbl.Rows.Find("SPAN");
                        if (loFind != null)
                        {
                            lcNarration1 = loProc.PaymentnarrationLegend(lcNarration1,
                                Convert.ToDouble(tblJvInterest.Rows[lnCtr]["paymentmode"]), 0,
                                Convert.ToDouble(tblJvInterest.Rows[lnCtr]["paymentAmt"]),
                                Convert.ToDouble(tblJvInterest.Rows[lnCtr]["ppaymentAmt"]));
                            lcNarration2 =
                                loProc.PaymentnarrationLegend(lcNarration2,
                                    Convert.ToDouble(tblJvInterest.Rows[lnCtr]["paymentmode"]), 0,
                                    Convert.ToDouble(tblJvInterest.Rows[lnCtr]["paymentAmt"]),
                                    Convert.ToDouble(tblJvInterest.Rows[lnCtr]["ppaymentAmt"]));
                            lcNarration3 =
                                loProc.PaymentnarrationLegend(lcNarration3,
                                    Convert.ToDouble(tblJvInterest.Rows[lnCtr]["paymentmode"]), 0,
                                    Convert.ToDouble(tblJvInterest.Rows[lnCtr]["paymentAmt"]),
                                    Convert.ToDouble(tblJvInterest.Rows[lnCtr]["ppaymentAmt"]));
                            lcNarration4 =
                                loProc.PaymentnarrationLegend(lcNarration4,
                                    Convert.ToDouble(tblJvInterest.Rows[lnCtr]["paymentmode"]), 0,
                                    Convert.ToDouble(tblJvInterest.Rows[lnCtr]["paymentAmt"]),
                                    Convert.ToDouble(tblJvInterest.Rows[lnCtr]["ppaymentAmt"]));
                        }
                    }

                    // The span step's taxes come from plplp_1, plplp_2 and plplp_3, and its amount
                    // comes from spaninterest.
                    lnCggst = Convert.ToDouble(tblJvInterest.Rows[lnCtr]["plplp_1"]);
                    lnSggst = Convert.ToDouble(tblJvInterest.Rows[lnCtr]["plplp_2"]);
                    lnIgst = Convert.ToDouble(tblJvInterest.Rows[lnCtr]["plplp_3"]);
                    lnTotgst = lnCggst + lnSggst + lnIgst;
                    lnT = Convert.ToDouble(tblJvInterest.Rows[lnCtr]["spaninterest"]);
                    lnAmt = Convert.ToDouble(tblJvInterest.Rows[lnCtr]["spaninterest"]);
                    if (lnT != 0)
                    {
                        lnFileno = lnFileno + 1;
                        lcSerano = lnFileno.ToString().Trim();
                        lcOutputstr = "E" + tcSeriescode.PadRight(5, ' ') + lcSerano.PadLeft(7, '0');

                        loWerr.WriteLine(lcOutputstr + "~" + tdJournaldate.ToString("dd/MM/yyyy") + "~" +
                                         tcExchcode + "~" +
                                         tnSpecialvallan + "~" + tcSpecialbooktypecode + "~" + lcCdcent + "~" +
                                         tcSpecialjv + "~" + lcAccountcode + "~" +
                                         string.Format("{0:0.00}", Math.Abs(lnT + lnTotgst)) + "~" +
                                         (lnT + lnTotgst > 0 ? "D" : "C") + "~" + lcNarration1 + "~" + lcNarration2 +
                                         "~" + lcNarration3 + "~" + lcNarration4 + "~" +
                                         Convert.ToString(
                                             tblJvInterest.Rows[lnCtr]["custcode"]) + "~" + tnApplygst);
                        // The span amount is credited to tcSpanOffsetaccount.
                        loWerr.WriteLine(lcOutputstr + "~" + tdJournaldate.ToString("dd/MM/yyyy") + "~" +
                                         tcExchcode + "~" +
                                         tnSpecialvallan + "~" + tcSpecialbooktypecode + "~" + lcCdcent + "~" +
                                         tcSpecialjv + "~" + tcSpanOffsetaccount + "~" +
                                         string.Format("{0:0.00}", Math.Abs(lnAmt)) + "~" + (lnAmt > 0 ? "C" : "D") +
                                         "~" + lcNarration1 + "~" + lcNarration2 + "~" + lcNarration3 + "~" +
                                         lcNarration4 + "~" +
                                         Convert.ToString(
                                             tblJvInterest.Rows[lnCtr]["custcode"]) + "~" + tnApplygst);
                        if (lnCggst != 0)
                        {
                            loWerr.WriteLine(lcOutputstr + "~" + tdJournaldate.ToString("dd/MM/yyyy") + "~" +
                                             tcExchcode + "~" + tnSpecialvallan + "~" + tcSpecialbooktypecode + "~" +
                                             lcCdcent + "~" + tcSpecialjv +
                                             "~" + tcCgstoffsetaccount + "~" + Math.Abs(lnCggst) + "~" +
                                             (lnCggst > 0 ? "C" : "D") + "~" + lcNarration1 + "~" +
                                             lcNarration2 + "~" + lcNarration3 + "~" + lcNarration4 + "~" +
                                             Convert.ToString(
                                                 tblJvInterest.Rows[lnCtr]["custcode"]) + "~" + tnApplygst);
                        }
                        if (lnSggst != 0)
                        {
                            loWerr.WriteLine(lcOutputstr + "~" + tdJournaldate.ToString("dd/MM/yyyy") + "~" +
                                             tcExchcode + "~" + tnSpecialvallan + "~" + tcSpecialbooktypecode + "~" +
                                             lcCdcent + "~" + tcSpecialjv +
                                             "~" + tcSgstoffsetaccount + "~" + Math.Abs(lnSggst) + "~" +
                                             (lnSggst > 0 ? "C" : "D") + "~" + lcNarration1 + "~" +
                                             lcNarration2 + "~" + lcNarration3 + "~" + lcNarration4 + "~" +
                                             Convert.ToString(
                                                 tblJvInterest.Rows[lnCtr]["custcode"]) + "~" + tnApplygst);
                        }
                        if (lnIgst != 0)
                        {
                            loWerr.WriteLine(lcOutputstr + "~" + tdJournaldate.ToString("dd/MM/yyyy") + "~" +
                                             tcExchcode + "~" + tnSpecialvallan + "~" + tcSpecialbooktypecode + "~" +
                                             lcCdcent + "~" + tcSpecialjv +
                                             "~" + tcIgstoffsetaccount + "~" + Math.Abs(lnIgst) + "~" +
                                             (lnIgst > 0 ? "C" : "D") + "~" + lcNarration1 + "~" +
                                             lcNarration2 + "~" + lcNarration3 + "~" + lcNarration4 + "~" +
                                             Convert.ToString(
                                                 tblJvInterest.Rows[lnCtr]["custcode"]) + "~" + tnApplygst);
                        }
                    }
                }

                // After the loop, lnFileno holds the last number used. Example: starting at 42
                // with three vouchers written, 45 is stored, and the next run starts at 46.
                loRangetbl.Clear();
                sqlstr = "update genref set filecounter = :filecounter where firmcode = :firmcode ";
                sqlstr = sqlstr + "and fyear = :finyear and generalcd = :seriescode and segment = :seriestag and recordtype ='F' ";
                loAdapter = new OracleDataAdapter(sqlstr, loLdcommon.gcConn);
                // The update runs through the adapter's SelectCommand with ExecuteNonQuery, which
                // returns the number of rows changed; the adapter here only holds the command.
                loAdapter.SelectCommand.BindByName = true;
                loAdapter.SelectCommand.Parameters.Add("firmcode", loLdcommon.gcFirmnumber);
                loAdapter.SelectCommand.Parameters.Add("finyear", loLdcommon.gcFinancialyear);
                loAdapter.SelectCommand.Parameters.Add("seriescode", tcSeriescode);
                loAdapter.SelectCommand.Parameters.Add("seriestag", tcSeriestag);
                // Bind order here differs from the placeholder order in the text, which is why
                // BindByName is set above.
                loAdapter.SelectCommand.Parameters.Add("filecounter", lnFileno.ToString());
                loLdcommon.moDataadapter = loAdapter;
                int lnUpdated = loLdcommon.moDataadapter.SelectCommand.ExecuteNonQuery();

                // If no genref row was updated, the file already written is closed and left on
                // disk, tcOutputfile stays null, and the method returns null.
                if (lnUpdated == 0)
                {
                    loLdcommon.gcErrormessage = "Financial Year Range not set";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    loWerr?.Close();
                    loWerr?.Dispose();
                    loWerr = null;
                    loRangetbl.Clear();
                    loCheckdt.Clear();
                    loInputtbl.Clear();
                    loRangetbl = null;
                    loCheckdt = null;
                    loInputtbl = null;
                    sqlstr = null;
                    return null;
                }

                // The writer is closed before the path is handed out so that all lines are flushed
                // to the file.
                loWerr?.Close();
                tcOutputfile = lcExportfilename;
                // Copies three columns from the filtered rows without removing duplicates, so a
                // client with several transactions appears several times.
                tblClientmaster = tblJvInterest.DefaultView.ToTable("Clientmaster", false, "ubkacct", "clientname", "subbranchho");

                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }

                loWerr?.Dispose();
                loWerr = null;

                loRangetbl.Clear();
                loCheckdt.Clear();
                loRangetbl = null;
                loCheckdt = null;
                sqlstr = null;

                // The count in the message and the returned table cover every fetched row, not
                // only the rows that passed the voucher filter.
                loLdcommon.gcErrormessage = "OK " + loInputtbl.Rows.Count.ToString();
                return loInputtbl;
            }
            catch (Exception lonErr)
            {
                // When the stack trace has file and line details, takes everything after the first
                // ":line " to the end of the trace. That can include later frames as well as the
                // first line number.
                string lcLineNo = string.Empty;
                if (Regex.IsMatch(lonErr.StackTrace, @" in .*:line"))
                {
                    if (Regex.Match(lonErr.StackTrace, @" in .*:line").Index > 0)
                    {
                        lcLineNo = Convert.ToString(lonErr.StackTrace.Substring(
                            lonErr.StackTrace.IndexOf(@":line", StringComparison.CurrentCulture) + 6));
                    }
                }

                // The message keeps a fixed three-part layout: message, module name and line
                // number, each on its own line.
                loLdcommon.gcErrormessage = "Message - " + lonErr.Message +
                                            Environment.NewLine +
                                            "ModuleName - " + MethodBase.GetCurrentMethod().Name + Environment.NewLine +
                                            "Line Number - " + lcLineNo;
                // The last SQL text built or run is logged with the error, which is why sqlstr
                // lives outside the try.
                loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, lonErr.StackTrace,
                    loLdcommon.gcErrormessage, "", "", sqlstr);

                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // Makes sure the caller gets no file path after any exception, even if a file was
                // partly written.
                tcOutputfile = null;
                return null;
            }
            finally
            {
                // This runs on every exit, including the early returns. It disposes the last
                // adapter and the caller's connection and nulls both, so the caller must supply a
                // new connection before the next call.
                loLdcommon.moDataadapter?.Dispose();
                loLdcommon.moDataadapter = null;
                loLdcommon.gcConn.Dispose();
                loLdcommon.gcConn = null;
            }
        }

        #endregion

        #endregion

        #endregion
    }
}
