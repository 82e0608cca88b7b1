/*
 * Builds and runs two Oracle queries for journal entries and returns them together in one DataSet.
 * getJournalcheckermaker first assembles SQL filter clauses from its arguments and the session
 * state held on the Ldcommon object: branch, exchange, sub-branch, date range, product, voucher
 * type and voucher range. The same clauses feed a main "transactions" query and a secondary
 * "subtransactions" query. Values taken from the caller's filters go in as named bind parameters
 * through the two private helpers, which add only the placeholders each query's text actually
 * contains. The shared connection must be open on entry, and every path that finds it open closes
 * it before returning.
 */
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data.Common;
using System.Reflection;
using System.Text.RegularExpressions;

using Oracle.ManagedDataAccess.Client;
using Microsoft.VisualBasic;

namespace cashandjournal
{
    public partial class cashjournal

    {



        #region cashandjournalmastermaker.prg2c

        /// <summary>
        /// Returns a DataSet with "subtransactions" and "transactions", or null on any failure,
        /// with the reason left in loLdcommon.gcErrormessage. tcBackend and tcDbfalias are joined
        /// straight onto table names, so each must be empty or end with whatever separator the
        /// table name needs. tnDatasessionid is only passed on to getlinkvalue.
        /// </summary>
        public DataSet getJournalcheckermaker(DateTime tdStartdate, DateTime tdEnddate, Int32 tnAngleselection, Int32 tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring, Int32 tnParticularexchange, string tcExchangecode, Int32 tnEntirebranch, string tcBranchcode, Int32 tnProductcode, string tcProductfilter, Ldcommon.ldclasslibrary loLdcommon, Int32 tnOnlySpecialjv, Int32 tnVoucherfilter, string tcStartjvnumber, string tcEndjvnumber, string tcFiltercriteria)
        {
            // Declared before the try so the catch block can write the last SQL text built to the
            // error log.
            string lcSqlstring = string.Empty;
            DataSet loJournalchecker;
            DataTable loTranstable;
            DataTable loSecTable;
            try
            {
                // A 64-bit OS running this as a 32-bit process is turned away before any query is
                // run. The message is stored, the connection closed and null returned.
                if (Environment.Is64BitOperatingSystem == true && Environment.Is64BitProcess == false)
                {
                    loLdcommon.gcErrormessage = "" + "" +
                                "Looks like the server has been configured to run in 32 bit mode." + "" +
                                "This is not supported. LedgerADDON server MUST always run 64 bit OS in 64" + "" +
                                "bit mode. Please change the server configuration and restart the server" + "" +
                                "Talk to your IT department for this" + "";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                else
                {
                    // The method never opens the connection itself. The caller must open it first,
                    // or the method sets an error and returns null.
                    if (loLdcommon.gcConn.State != ConnectionState.Open)
                    {
                        loLdcommon.gcErrormessage = "No connection... Process Chain can not return!\n";
                        return null;
                    }
                }
                loJournalchecker = new DataSet();
                string lcCrlf = "\r\n";

                // The table names set here are the names callers see inside the returned DataSet.
                loTranstable = new DataTable();
                loTranstable.TableName = "transactions";
                loSecTable = new DataTable();
                loSecTable.TableName = "subtransactions";
                // Collects name/value pairs for every placeholder the filter clauses may add. The
                // same list is offered to both queries, and addFilterparameters keeps only the
                // names each query uses.
                List<KeyValuePair<string, object>> loFilterparameters = new List<KeyValuePair<string, object>>();
                string lcBranchrestrictionclause = string.Empty;
                // A zero flag means "restrict": zero here limits rows to one branch, and zero for
                // tnParticularexchange below limits them to one exchange.
                if (tnEntirebranch == 0)
                {
                    lcBranchrestrictionclause = " and " + "bu.comp_cd = :branchcode" + lcCrlf;
                    // Surrounding spaces are trimmed first and then asterisks, so " B01* " is
                    // bound as "B01".
                    loFilterparameters.Add(new KeyValuePair<string, object>("branchcode", tcBranchcode.Trim().Trim('*')));
                }
                string lcExchrestrictionclause = string.Empty;
                if (tnParticularexchange == 0)
                {
                    lcExchrestrictionclause = " and " + "bu.exchange_cd = :exchangecode" + lcCrlf;
                    loFilterparameters.Add(new KeyValuePair<string, object>("exchangecode", tcExchangecode.Trim().Trim('*')));
                }
                string lcSubbranchrestrictionclause = string.Empty;
                // The sub-branch restriction is built only for a branch id whose first letter is
                // not "G". An id starting with "G" sees every sub-branch.
                if (loLdcommon.gcBranchid.Substring(0, 1) != "G")
                {
                    if (loLdcommon.gcBranchid != "GENERAL")
                    {
                        // With gnSubho set to 1, comp_cd is matched against the gaSubbranchho
                        // list. Otherwise it is matched against the single gcBranchcode.
                        if (loLdcommon.gnSubho == 1)
                        {
                            Int32 i = 0;
                            lcSubbranchrestrictionclause = " and (";
                            // Joins codes with OR and closes the bracket either at the last
                            // element or at the first blank element that follows a code. Worked
                            // through for {"X","Y",""}: at i=1 the next entry is blank, so the
                            // text becomes " and ( bu.comp_cd='X' OR  bu.comp_cd='Y')" and the
                            // loop stops.
                            for (i = 0; i <= loLdcommon.gaSubbranchho.Length - 1; i++)
                            {
                                lcSubbranchrestrictionclause = lcSubbranchrestrictionclause + " bu.comp_cd='" + loLdcommon.gaSubbranchho[i] + "'";
                                if ((i + 1) <= loLdcommon.gaSubbranchho.Length - 1)
                                {
                                    if (loLdcommon.gaSubbranchho[i + 1].Trim() != string.Empty)
                                    {
                                        lcSubbranchrestrictionclause = lcSubbranchrestrictionclause + " OR ";
                                    }
                                    else
                                    {
                                        lcSubbranchrestrictionclause = lcSubbranchrestrictionclause + ")";
                                        break;
                                    }
                                }
                                else
                                {
                                    lcSubbranchrestrictionclause = lcSubbranchrestrictionclause + ")";
                                }
                            };
                            // Any one of these flags adds a second bracketed group built over
                            // gaSubbranchcode, using the same OR-and-close rule as above. Inside
                            // the loop the first flag set, in the if-chain's order, picks the
                            // EXISTS form used for every code.
                            if (loLdcommon.gnFamilyfilter == 1 || loLdcommon.gnSubFamilyfilter == 1 || loLdcommon.gnDealerfilter == 1 || loLdcommon.gnTeamleaderfilter == 1 || loLdcommon.gnIntroducerfilter == 1 || loLdcommon.gnRelationshipfilter == 1 || loLdcommon.gnCurDealerfilter == 1 || loLdcommon.gnCurDealerfilter == 1 || loLdcommon.gnCrossdealerfilter == 1)
                            {
                                i = 0;
                                lcSubbranchrestrictionclause = lcSubbranchrestrictionclause + "  and (";
                                // Each branch tests party d.party_cd against a different marker:
                                // the brparty filler2 flag, a matching branch and exchange, or one
                                // of the filler columns set to 1.
                                for (i = 0; i <= loLdcommon.gaSubbranchcode.Length - 1; i++)
                                {
                                    if (loLdcommon.gnFamilyfilter == 1)
                                    {
                                        lcSubbranchrestrictionclause = lcSubbranchrestrictionclause + " exists( select 1 from " + tcBackend + "brparty where comp_cd='" + loLdcommon.gaSubbranchcode[i] + "' and party_cd = d.party_cd and filler2 = 'Y')";
                                    }
                                    else if (loLdcommon.gnSubFamilyfilter == 1)
                                    {
                                        lcSubbranchrestrictionclause = lcSubbranchrestrictionclause + " exists( select 1 from " + tcBackend + "client_parties cli where cli.partner_cd='" + loLdcommon.gaSubbranchcode[i] + "' and cli.exchange_cd=bu.exchange_cd and cli.party_cd = d.party_cd and cli.branch_cd = p.br_cd)";
                                    }
                                    else if (loLdcommon.gnDealerfilter == 1)
                                    {
                                        lcSubbranchrestrictionclause = lcSubbranchrestrictionclause + " exists( select 1 from " + tcBackend + "client_parties cli where cli.partner_cd='" + loLdcommon.gaSubbranchcode[i] + "' and cli.party_cd = d.party_cd and cli.filler10 = 1 ) ";
                                    }
                                    else if (loLdcommon.gnCurDealerfilter == 1)
                                    {
                                        lcSubbranchrestrictionclause = lcSubbranchrestrictionclause + " exists( select 1 from " + tcBackend + "client_parties cli where cli.partner_cd='" + loLdcommon.gaSubbranchcode[i] + "' and cli.party_cd = d.party_cd and cli.filler11 = 1 ) ";
                                    }
                                    else if (loLdcommon.gnCrossdealerfilter == 1)
                                    {
                                        // The cross-dealer form keeps a party flagged through
                                        // filler10 or filler11 only when its sub_partner_cd
                                        // differs from the code being tested.
                                        lcSubbranchrestrictionclause = lcSubbranchrestrictionclause + " ( exists( select 1 from " + tcBackend + "client_parties cli where cli.partner_cd='" + loLdcommon.gaSubbranchcode[i] + "' and cli.party_cd = d.party_cd and (cli.filler10 = 1 and cli.sub_partner_cd<>'" + loLdcommon.gaSubbranchcode[i] + "')) or " + "exists( select 1 from " + tcBackend + "client_parties cli where cli.partner_cd='" + loLdcommon.gaSubbranchcode[i] + "' and cli.party_cd = d.party_cd and (cli.filler11 = 1 and cli.sub_partner_cd<>'" + loLdcommon.gaSubbranchcode[i] + "'))) ";
                                    }
                                    else if (loLdcommon.gnTeamleaderfilter == 1)
                                    {
                                        lcSubbranchrestrictionclause = lcSubbranchrestrictionclause + " exists( select 1 from " + tcBackend + "client_parties cli where cli.partner_cd='" + loLdcommon.gaSubbranchcode[i] + "' and cli.party_cd = d.party_cd and cli.filler7 = 1 ) ";
                                    }
                                    else if (loLdcommon.gnIntroducerfilter == 1)
                                    {
                                        lcSubbranchrestrictionclause = lcSubbranchrestrictionclause + " exists( select 1 from " + tcBackend + "client_parties cli where cli.partner_cd='" + loLdcommon.gaSubbranchcode[i] + "' and cli.party_cd = d.party_cd and cli.filler3 = 1 ) ";
                                    }
                                    else
                                    {
                                        // Reached when the only outer flag set is the relationship
                                        // flag. It needs nothing beyond the party being linked to
                                        // the partner code.
                                        lcSubbranchrestrictionclause = lcSubbranchrestrictionclause + " exists( select 1 from " + tcBackend + "client_parties cli where cli.partner_cd='" + loLdcommon.gaSubbranchcode[i] + "' and cli.party_cd = d.party_cd )";
                                    }
                                    if ((i + 1) <= loLdcommon.gaSubbranchcode.Length - 1)
                                    {
                                        if (loLdcommon.gaSubbranchcode[i + 1].Trim() != string.Empty)
                                        {
                                            lcSubbranchrestrictionclause = lcSubbranchrestrictionclause + " OR ";
                                        }
                                        else
                                        {
                                            lcSubbranchrestrictionclause = lcSubbranchrestrictionclause + ")";
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        lcSubbranchrestrictionclause = lcSubbranchrestrictionclause + ")";
                                    }
                                };
                            }
                        }
                        else
                        {
                            // Without gnSubho, the restriction is a single comp_cd equality on the
                            // user's branch code.
                            lcSubbranchrestrictionclause = lcSubbranchrestrictionclause + " and bu.comp_cd = '" + loLdcommon.gcBranchcode + "'";
                        }
                    }
                }
                string lcBetweenclause = string.Empty;
                // Each date is written as a day, a three-letter month and a four-digit year, then
                // read back by Oracle's to_date with the 'dd-Mon-yyyy' mask. The range includes
                // both ends.
                lcBetweenclause = lcBetweenclause + " and " + "a. trans_dt between to_date('" + tdStartdate.ToString("dd-MMM-yyyy") + "','dd-Mon-yyyy')";
                lcBetweenclause = lcBetweenclause + " and " + "to_date('" + tdEnddate.ToString("dd-MMM-yyyy") + "','dd-Mon-yyyy')";
                string lcProdrestrictionclause = string.Empty;
                // A zero product flag means a comma-separated list restricts module_id. Each
                // element gets its own numbered placeholder.
                if (tnProductcode == 0)
                {
                    string[] laProductcodes = tcProductfilter.Split(',');
                    string lcProductplaceholders = string.Empty;
                    for (Int32 k = 0; k <= laProductcodes.Length - 1; k++)
                    {
                        // For tcProductfilter "A, B*", the placeholders come out as
                        // ":productcode0,:productcode1", bound to "A" and "B".
                        string lcProductparam = "productcode" + k;
                        lcProductplaceholders = lcProductplaceholders + (k > 0 ? "," : "") + ":" + lcProductparam;
                        loFilterparameters.Add(new KeyValuePair<string, object>(lcProductparam, laProductcodes[k].Trim().Trim('*')));
                    }
                    lcProdrestrictionclause = " and " + "a.module_id IN (" + lcProductplaceholders + ")" + lcCrlf;
                }
                string lcOnlySpecialjvclause = string.Empty;
                // With tnOnlySpecialjv set to 1, only rows that carry a voucher type or a voucher
                // number are kept.
                if (tnOnlySpecialjv == 1)
                {
                    lcOnlySpecialjvclause = " and (b.vouchertype is not null or b.voucherno is not null) ";
                }
                if (tnVoucherfilter == 1)
                {
                    // The :startjvnumber and :endjvnumber placeholders added here are bound by
                    // addVoucherrangeparameters under the same tnVoucherfilter test.
                    lcOnlySpecialjvclause = lcOnlySpecialjvclause + " and " + "b.voucherno between :startjvnumber" + " and " + ":endjvnumber ";
                }
                string lcFilter = tcFiltercriteria;
                // tcFiltercriteria must match one of these labels exactly, number prefix included.
                // Any other value, null among them, adds no voucher-type condition.
                switch (lcFilter)
                {
                    // "-1.NO VOUCHER" keeps rows whose joined vouchertype row has neither a type
                    // nor a number. Each numbered label below instead compares c.vouchertype to
                    // its number as a string; "3.MF", for example, adds c.vouchertype = '3'.
                    case "-1.NO VOUCHER":
                        lcOnlySpecialjvclause = lcOnlySpecialjvclause + " and c.vouchertype is null and c.voucherno is null ";

                        break;
                    case "0.GL":
                        lcOnlySpecialjvclause = lcOnlySpecialjvclause + " and c.vouchertype = '0' ";

                        break;
                    case "1.SALE":
                        lcOnlySpecialjvclause = lcOnlySpecialjvclause + " and c.vouchertype = '1' ";

                        break;
                    case "2.PURCHASE":
                        lcOnlySpecialjvclause = lcOnlySpecialjvclause + " and c.vouchertype = '2' ";

                        break;
                    case "3.MF":
                        lcOnlySpecialjvclause = lcOnlySpecialjvclause + " and c.vouchertype = '3' ";

                        break;
                    case "4.REMOVALOFUNITS":
                        lcOnlySpecialjvclause = lcOnlySpecialjvclause + " and c.vouchertype = '4' ";

                        break;
                    case "5.UNITS":
                        lcOnlySpecialjvclause = lcOnlySpecialjvclause + " and c.vouchertype = '5' ";

                        break;
                    case "6.RETURNS":
                        lcOnlySpecialjvclause = lcOnlySpecialjvclause + " and c.vouchertype = '6' ";

                        break;
                    case "7.ISSUE":
                        lcOnlySpecialjvclause = lcOnlySpecialjvclause + " and c.vouchertype = '7' ";

                        break;
                    case "8.BILLPASS":
                        lcOnlySpecialjvclause = lcOnlySpecialjvclause + " and c.vouchertype = '8' ";

                        break;
                    case "9.AVALBILL":
                        lcOnlySpecialjvclause = lcOnlySpecialjvclause + " and c.vouchertype = '9' ";

                        break;
                    case "10.VROPENING":
                        lcOnlySpecialjvclause = lcOnlySpecialjvclause + " and c.vouchertype = '10' ";

                        break;
                    case "11.CAMC":
                        lcOnlySpecialjvclause = lcOnlySpecialjvclause + " and c.vouchertype = '11' ";

                        break;
                    case "12.DOCSHORT":
                        lcOnlySpecialjvclause = lcOnlySpecialjvclause + " and c.vouchertype = '12' ";

                        break;
                    case "13.RBINOBILLACC":
                        lcOnlySpecialjvclause = lcOnlySpecialjvclause + " and c.vouchertype = '13' ";

                        break;
                    case "14.SETTLEMENT":
                        lcOnlySpecialjvclause = lcOnlySpecialjvclause + " and c.vouchertype = '14' ";

                        break;
                    case "15.CDSLOPENING":
                        lcOnlySpecialjvclause = lcOnlySpecialjvclause + " and c.vouchertype = '15' ";

                        break;
                    case "16.SETTOPEN":
                        lcOnlySpecialjvclause = lcOnlySpecialjvclause + " and c.vouchertype = '16' ";

                        break;
                    case "17.AUCTION ACCOUNTS":
                        lcOnlySpecialjvclause = lcOnlySpecialjvclause + " and c.vouchertype = '17' ";

                        break;
                    case "18.CERTIFICATEOPENING":
                        lcOnlySpecialjvclause = lcOnlySpecialjvclause + " and c.vouchertype = '18' ";

                        break;
                    case "19.CERTIFICATE":
                        lcOnlySpecialjvclause = lcOnlySpecialjvclause + " and c.vouchertype = '19' ";

                        break;
                    case "20.CORPORATEACTION":
                        lcOnlySpecialjvclause = lcOnlySpecialjvclause + " and c.vouchertype = '20' ";

                        break;
                    case "21.RETURNSOPENING":
                        lcOnlySpecialjvclause = lcOnlySpecialjvclause + " and c.vouchertype = '21' ";

                        break;
                    case "22.UNITLINKED":
                        lcOnlySpecialjvclause = lcOnlySpecialjvclause + " and c.vouchertype = '22' ";

                        break;
                    case "23.PMSOPENING":
                        lcOnlySpecialjvclause = lcOnlySpecialjvclause + " and c.vouchertype = '23' ";

                        break;
                    case "24.ACCOUNTS":
                        lcOnlySpecialjvclause = lcOnlySpecialjvclause + " and c.vouchertype = '24' ";

                        break;
                    case "25.SOFINANCIAL":
                        lcOnlySpecialjvclause = lcOnlySpecialjvclause + " and c.vouchertype = '25' ";

                        break;
                }
                // The decode calls turn a null voucher type, voucher number or voucher-detail
                // transaction number into the text 'NA'. The output columns therefore always hold
                // a value.
                lcSqlstring = "select a.trans_dt,b.EXCHANGE_CD,b.SEGMENT_CD, c.description vouchertypedesc, decode(b.vouchertype,null,'NA',to_char(b.vouchertype)) ";
                lcSqlstring = lcSqlstring + "vouchertype, decode(b.voucherno,null,'NA',b.voucherno) voucherno, decode(f.trans_no,null,'NA',to_char(f.trans_no)) calckey,e.netbalance, ";
                lcSqlstring = lcSqlstring + "br.brokerage,r.tax,p.party_cd, b.voucherlineno,f.slno vouchlineno,f.taxonheadpos ";
                lcSqlstring = lcSqlstring + "from " + tcDbfalias + "reconview r " + lcCrlf;
                lcSqlstring = lcSqlstring + "," + tcBackend + "voucherdetails f " + lcCrlf;
                lcSqlstring = lcSqlstring + "," + tcBackend + "acvouchers b " + lcCrlf;
                lcSqlstring = lcSqlstring + "," + tcBackend + "acvoucharfin e " + lcCrlf;
                lcSqlstring = lcSqlstring + "," + tcBackend + "acvouchers a " + lcCrlf;
                lcSqlstring = lcSqlstring + "," + tcBackend + "sett_mst s, " + tcBackend + "vouchertype c " + lcCrlf;
                lcSqlstring = lcSqlstring + "," + tcBackend + "brchrg br " + lcCrlf;
                lcSqlstring = lcSqlstring + "," + tcBackend + "branch bu " + lcCrlf;
                lcSqlstring = lcSqlstring + "," + tcBackend + "parties p,master_mapped_expenses m,acmast_hop h " + lcCrlf;
                // Only trans_mode 'I' rows of alias a are read. Each one is linked to its voucher
                // b through bcf_no.
                lcSqlstring = lcSqlstring + "where a.trans_mode='I' " + lcCrlf;
                lcSqlstring = lcSqlstring + "and b.trans_no=a.bcf_no ";
                // Columns marked (+) use Oracle's outer-join syntax. Voucher rows are kept even
                // when no net-balance, detail, settlement, voucher-type, brokerage or
                // reconciliation row matches.
                lcSqlstring = lcSqlstring + "and e.trans_no(+)=b.trans_no " + lcCrlf;
                lcSqlstring = lcSqlstring + "and f.trans_no(+)=e.trans_no " + lcCrlf;
                lcSqlstring = lcSqlstring + "and f.ac_code(+)=e.netbalyn_series_flag " + lcCrlf;
                lcSqlstring = lcSqlstring + "and f.series_flag(+)= e.netbalyn_series_flag " + lcCrlf;
                lcSqlstring = lcSqlstring + "and a.branch_cd=s.comp_cd(+) and a.bcf_no=s.sett_no(+) " + lcCrlf;
                lcSqlstring = lcSqlstring + "and a.series=s.series(+) " + lcCrlf;

                lcSqlstring = lcSqlstring + " and " + "c.vouchertype(+)=b.vouchertype " + lcCrlf;
                lcSqlstring = lcSqlstring + " and " + "b.brcrg_id=br.trans_no(+) " + lcCrlf;
                lcSqlstring = lcSqlstring + " and " + "b.trans_no=r.trans_no(+) " + lcCrlf;
                lcSqlstring = lcSqlstring + " and " + "b.party_code=r.party_code(+) " + lcCrlf;
                lcSqlstring = lcSqlstring + " and " + "p.br_cd=bu.comp_cd " + lcCrlf;
                lcSqlstring = lcSqlstring + " and " + "nvl(br.filler1,1)=m.mapindex(+) " + lcCrlf;
                lcSqlstring = lcSqlstring + " and " + "p.party_cd=h.firm_no " + lcCrlf;
                // Only parties whose cl_type is 'HOF' or 'HO' are reported.
                lcSqlstring = lcSqlstring + " and " + "(p.cl_type='HOF' or p.cl_type='HO') ";
                // Angle selection 1 ties branch, exchange and segment to the reconciliation rows
                // in r and fixes r.module_id from the setting table. Any other value joins branch
                // to r through outer joins and matches exchange and segment on the voucher b
                // instead. The two paths also sort differently.
                if (tnAngleselection == 1)
                {
                    lcSqlstring = lcSqlstring + " and " + "b.branch_cd=r.branch_cd " + lcCrlf;
                    lcSqlstring = lcSqlstring + " and " + "r.module_id=(select module_id from " + tcBackend + "setting where application='LG' and charcategory=21) " + lcCrlf + lcOnlySpecialjvclause + lcBetweenclause + lcExchrestrictionclause + lcBranchrestrictionclause + lcProdrestrictionclause + lcSubbranchrestrictionclause;
                    lcSqlstring = lcSqlstring + " and " + "b.comp_cd='" + loLdcommon.gcFirmnumber + "' ";
                    lcSqlstring = lcSqlstring + " and " + "h.firm_no='" + loLdcommon.gcFirmnumber + "' ";
                    lcSqlstring = lcSqlstring + " and " + "a.finalyear_code=" + loLdcommon.gnFinancialyear + " " + lcCrlf;
                    // Keeps reconciliation rows of mode 'P' that have no tallyrevtrans_no, and
                    // rows of mode 'I' that have neither loop flag set.
                    lcSqlstring = lcSqlstring + " and " + "((trans_mode='P' and r.tallyrevtrans_no is null) or (trans_mode='I' and r.trnasloopflag is null and r.flaglooped is null)) " + lcCrlf;
                    lcSqlstring = lcSqlstring + " and " + "bu.exchange_cd=r.exchange_cd and bu.segment_cd = r.segment_cd " + lcCrlf + lcOnlySpecialjvclause + lcBetweenclause + lcExchrestrictionclause + lcBranchrestrictionclause + lcProdrestrictionclause + lcSubbranchrestrictionclause;
                    lcSqlstring = lcSqlstring + "  order by 1,vouchertype,voucherno,r.party_code ";
                }
                else
                {
                    lcSqlstring = lcSqlstring + " and " + "bu.branch_cd(+)=r.branch_cd " + lcCrlf + lcOnlySpecialjvclause + lcBetweenclause + lcExchrestrictionclause + lcBranchrestrictionclause;
                    lcSqlstring = lcSqlstring + " and " + "bu.exchange_cd(+) = r.exchange_cd and bu.exchange_cd(+) = r.exchange_cd and bu.exchange_cd = b.exchange_cd and bu.segment_cd = b.segment_cd " + lcCrlf + lcProdrestrictionclause + lcSubbranchrestrictionclause;
                    lcSqlstring = lcSqlstring + " and " + "b.comp_cd='" + loLdcommon.gcFirmnumber + "' ";
                    lcSqlstring = lcSqlstring + " and " + "h.firm_no='" + loLdcommon.gcFirmnumber + "' ";
                    lcSqlstring = lcSqlstring + " and " + "a.finalyear_code=" + loLdcommon.gnFinancialyear + " " + lcCrlf;
                    lcSqlstring = lcSqlstring + "  order by 1,vouchertype,voucherno,party_code,b.exchange_cd,b.segment_cd ";
                }
                // The adapter is stored on the shared loLdcommon object and replaced at the second
                // query. After a successful call that field holds the adapter for
                // "subtransactions".
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlstring, loLdcommon.gcConn);
                // Both binding helpers run before Fill, because the command text holds named
                // placeholders that need values when it executes.
                addVoucherrangeparameters(loLdcommon.moDataadapter, tnVoucherfilter, tcStartjvnumber, tcEndjvnumber);
                addFilterparameters(loLdcommon.moDataadapter, lcSqlstring, loFilterparameters);
                loLdcommon.moDataadapter.Fill(loTranstable);
                // The secondary query reuses the exchange, voucher, product and date clauses, but
                // not the branch or sub-branch ones. addFilterparameters therefore skips the
                // branch code here unless its placeholder appears in this text.
                lcSqlstring = "select a.party_cd,ac_name,documentno from " + tcBackend + "client_master a,cashimports_audit b,";
                lcSqlstring = lcSqlstring + "(select exchange_cd,segment_cd,voucherno,voucherlineno from ";
                lcSqlstring = lcSqlstring + tcBackend + "acvouchers a,(select exchange_cd,segment_cd from " + tcBackend + "branch where comp_cd='" + loLdcommon.gcFirmnumber + "') bu where trans_mode='I' ";
                lcSqlstring = lcSqlstring + "and b.exchange_cd=bu.exchange_cd and b.segment_cd = bu.segment_cd " + lcExchrestrictionclause + lcOnlySpecialjvclause + lcProdrestrictionclause + lcBetweenclause + ") secondary ";
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlstring, loLdcommon.gcConn);
                addVoucherrangeparameters(loLdcommon.moDataadapter, tnVoucherfilter, tcStartjvnumber, tcEndjvnumber);
                addFilterparameters(loLdcommon.moDataadapter, lcSqlstring, loFilterparameters);
                loLdcommon.moDataadapter.Fill(loSecTable);
                Int32 lnRow = 0;
                // Rewrites four key columns in each secondary row before the table is handed back.
                for (lnRow = 0; lnRow <= loSecTable.Rows.Count - 1; lnRow++)
                {
                    string lcVouchertype = string.Empty;
                    string lcVoucherno = string.Empty;
                    string lcVoucherlineno = string.Empty;
                    string lcPartycode = string.Empty;
                    // When netbalance converts to 1, the four values go through getlinkvalue with
                    // the data session and the shared object. A DBNull netbalance makes
                    // Convert.ToInt32 throw, which ends in the catch block and a null result.
                    if (Convert.ToInt32(loSecTable.Rows[lnRow]["netbalance"]) == 1)
                    {
                        lcVouchertype = getlinkvalue(loSecTable.Rows[lnRow]["vouchertype"].ToString(), tnDatasessionid, loLdcommon);
                        lcVoucherno = getlinkvalue(loSecTable.Rows[lnRow]["voucherno"].ToString(), tnDatasessionid, loLdcommon);
                        lcVoucherlineno = getlinkvalue(loSecTable.Rows[lnRow]["voucherlineno"].ToString(), tnDatasessionid, loLdcommon);
                        lcPartycode = getlinkvalue(loSecTable.Rows[lnRow]["party_cd"].ToString(), tnDatasessionid, loLdcommon);
                    }
                    else
                    {
                        // Any other row keeps its own values, changed only to their string form.
                        lcVouchertype = Convert.ToString(loSecTable.Rows[lnRow]["vouchertype"]);
                        lcVoucherno = Convert.ToString(loSecTable.Rows[lnRow]["voucherno"]);
                        lcVoucherlineno = Convert.ToString(loSecTable.Rows[lnRow]["voucherlineno"]);
                        lcPartycode = Convert.ToString(loSecTable.Rows[lnRow]["party_cd"]);
                    }
                    loSecTable.Rows[lnRow]["vouchertype"] = lcVouchertype;
                    loSecTable.Rows[lnRow]["voucherno"] = lcVoucherno;
                    loSecTable.Rows[lnRow]["voucherlineno"] = lcVoucherlineno;
                    loSecTable.Rows[lnRow]["party_cd"] = lcPartycode;
                }
                // Marks the rewritten values as the rows' accepted state, so the returned table
                // shows no pending changes.
                loSecTable.AcceptChanges();
                // Order of adding fixes the positions: "subtransactions" is table 0 and
                // "transactions" is table 1.
                loJournalchecker.Tables.Add(loSecTable);
                loJournalchecker.Tables.Add(loTranstable);
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // The success message ends with the main query's row count, so 42 rows give
                // "Successfully got jvdata...42".
                loLdcommon.gcErrormessage = "Successfully got jvdata..." + loTranstable.Rows.Count;
                return loJournalchecker;
            }
            catch (Exception ex)
            {
                Int32 rowcountv = 0;
                // Takes the number after ":line " when the stack trace ends with one, as it does
                // when line information is present. Otherwise the reported row stays 0.
                if (Regex.IsMatch(ex.StackTrace, @":line [0-9]+$"))
                {
                    if (Conversion.Val((Regex.Match(ex.StackTrace, @":line [0-9]+$")).Index) > 0)
                    {
                        rowcountv = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf(":line", 0) + 6));
                    }
                }
                // Records the exception message and this method's name for the caller. The
                // connection is then closed as on the success path.
                loLdcommon.gcErrormessage = "ErrorMessage: " + ex.Message + Environment.NewLine + "Error Occurred in: " + MethodBase.GetCurrentMethod().Name + " at Row:" + rowcountv;
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // The logged SQL is whichever query text was last assembled, which shows which of
                // the two queries was in progress.
                loLdcommon.WriteToErrorLog("getJournalchecker", ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, lcSqlstring);
                return null;
            };
        }

        /// <summary>
        /// Does nothing unless tnVoucherfilter is 1, the same test that adds the :startjvnumber and
        /// :endjvnumber placeholders. Binding and placeholders therefore always appear together.
        /// </summary>
        private static void addVoucherrangeparameters(OracleDataAdapter toAdapter, Int32 tnVoucherfilter, string tcStartjvnumber, string tcEndjvnumber)
        {
            if (tnVoucherfilter != 1)
            {
                return;
            }
            // Binding by name lets the parameters be added in any order, regardless of where their
            // placeholders sit in the SQL.
            toAdapter.SelectCommand.BindByName = true;
            // A null range bound is sent as DBNull.Value, so the BETWEEN test in SQL gets a
            // database null.
            toAdapter.SelectCommand.Parameters.Add("startjvnumber", (object)tcStartjvnumber ?? DBNull.Value);
            toAdapter.SelectCommand.Parameters.Add("endjvnumber", (object)tcEndjvnumber ?? DBNull.Value);
        }

        /// <summary>
        /// Binds each collected parameter whose placeholder occurs in the given SQL text. One
        /// shared list can thus serve queries that use different subsets of the filters.
        /// </summary>
        private static void addFilterparameters(OracleDataAdapter toAdapter, string tcSql, List<KeyValuePair<string, object>> toParameters)
        {
            foreach (KeyValuePair<string, object> loParameter in toParameters)
            {
                // The trailing word boundary means ":productcode1" is not found inside
                // ":productcode10", so each name is matched only as a whole placeholder.
                if (Regex.IsMatch(tcSql, ":" + loParameter.Key + @"\b"))
                {
                    toAdapter.SelectCommand.BindByName = true;
                    // Null values are bound as DBNull.Value. BindByName is turned on only once a
                    // parameter is actually added.
                    toAdapter.SelectCommand.Parameters.Add(loParameter.Key, loParameter.Value ?? DBNull.Value);
                }
            }
        }
        #endregion

    }
}
