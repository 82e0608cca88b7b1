/*
 * Two report readers each fetch a DataTable from dbo.CollectRepoResults and turn every row into a
 * model object. One builds journal-voucher income rows with thirty-one income-code amounts and GST
 * split amounts; the other builds GST report rows with client, grouping, address and tax totals.
 * Both pass the caller's dynamic inputs through unchanged with true as the second argument, and
 * read columns by fixed names, so the result set's column names must match the strings used here.
 * A few optional columns are read only when present, with fixed defaults otherwise.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BLL
{
    public partial class BLLExciseTaxPayable : DosPrinting
    {

        /// <summary>
        /// Returns one JVIncomeSC per row of the fetched table, in table order, so an empty result
        /// gives an empty list rather than null. ToList runs the whole mapping before returning, so
        /// the list does not depend on the DataTable after the call.
        /// </summary>
        public List<JVIncomeSC> Fetch_JvList_Excise(dynamic reportinputs)
        {

            DataTable dtJvItems = new DataTable();
            // Only this returned table is used below; its schema decides whether the optional
            // reversal-invoice column is read or defaulted.
            dtJvItems = dbo.CollectRepoResults(reportinputs, true);

            // Most fields go through BLLConverter helpers by column name, but nRevInvoicenumber is
            // first checked with dtJvItems.Columns.Contains and falls back to 0 when that column
            // is absent. For example, a result set without nRevInvoicenumber still maps every row,
            // each with a reversal number of 0. The later income-code fields use the mixed-case
            // names cIncomecode21 to cIncomecode31 for both property and column.
            return dtJvItems.AsEnumerable().Select(row => new Model.JVIncomeSC
            {
                NINVOICENUMBER = BLLConverter.GetString(row, "NINVOICENUMBER"),
                CACCOUNTCODE = BLLConverter.GetString(row, "CACCOUNTCODE"),
                CACCOUNTNAME = BLLConverter.GetString(row, "CACCOUNTNAME"),
                CBRANCHCODE = BLLConverter.GetString(row, "CBRANCHCODE"),
                DINVOICEDATE = BLLConverter.GetDateTime(row, "DINVOICEDATE"),
                CCLIENTSTATE = BLLConverter.GetString(row, "CCLIENTSTATE"),
                CCLIENTGSTNO = BLLConverter.GetString(row, "CCLIENTGSTNO"),
                CINCOMECODE1 = BLLConverter.GetDouble(row, "CINCOMECODE1"),
                CINCOMECODE2 = BLLConverter.GetDouble(row, "CINCOMECODE2"),
                CINCOMECODE3 = BLLConverter.GetDouble(row, "CINCOMECODE3"),
                CINCOMECODE4 = BLLConverter.GetDouble(row, "CINCOMECODE4"),
                CINCOMECODE5 = BLLConverter.GetDouble(row, "CINCOMECODE5"),
                CINCOMECODE6 = BLLConverter.GetDouble(row, "CINCOMECODE6"),
                CINCOMECODE7 = BLLConverter.GetDouble(row, "CINCOMECODE7"),
                CINCOMECODE8 = BLLConverter.GetDouble(row, "CINCOMECODE8"),
                CINCOMECODE9 = BLLConverter.GetDouble(row, "CINCOMECODE9"),
                CINCOMECODE10 = BLLConverter.GetDouble(row, "CINCOMECODE10"),
                CINCOMECODE11 = BLLConverter.GetDouble(row, "CINCOMECODE11"),
                CINCOMECODE12 = BLLConverter.GetDouble(row, "CINCOMECODE12"),
                CINCOMECODE13 = BLLConverter.GetDouble(row, "CINCOMECODE13"),
                CINCOMECODE14 = BLLConverter.GetDouble(row, "CINCOMECODE14"),
                CINCOMECODE15 = BLLConverter.GetDouble(row, "CINCOMECODE15"),
                CINCOMECODE16 = BLLConverter.GetDouble(row, "CINCOMECODE16"),
                CINCOMECODE17 = BLLConverter.GetDouble(row, "CINCOMECODE17"),
                CINCOMECODE18 = BLLConverter.GetDouble(row, "CINCOMECODE18"),
                CINCOMECODE19 = BLLConverter.GetDouble(row, "CINCOMECODE19"),
                CINCOMECODE20 = BLLConverter.GetDouble(row, "CINCOMECODE20"),
                cIncomecode21 = BLLConverter.GetDouble(row, "cIncomecode21"),
                cIncomecode22 = BLLConverter.GetDouble(row, "cIncomecode22"),
                cIncomecode23 = BLLConverter.GetDouble(row, "cIncomecode23"),
                cIncomecode24 = BLLConverter.GetDouble(row, "cIncomecode24"),
                cIncomecode25 = BLLConverter.GetDouble(row, "cIncomecode25"),
                cIncomecode26 = BLLConverter.GetDouble(row, "cIncomecode26"),
                cIncomecode27 = BLLConverter.GetDouble(row, "cIncomecode27"),
                cIncomecode28 = BLLConverter.GetDouble(row, "cIncomecode28"),
                cIncomecode29 = BLLConverter.GetDouble(row, "cIncomecode29"),
                cIncomecode30 = BLLConverter.GetDouble(row, "cIncomecode30"),
                cIncomecode31 = BLLConverter.GetDouble(row, "cIncomecode31"),
                NINCOMEAMOUNT = BLLConverter.GetDouble(row, "NINCOMEAMOUNT"),
                NCGSTAMOUNT = BLLConverter.GetDouble(row, "NCGSTAMOUNT"),
                NSGSTAMOUNT = BLLConverter.GetDouble(row, "NSGSTAMOUNT"),
                NIGSTAMOUNT = BLLConverter.GetDouble(row, "NIGSTAMOUNT"),
                NUGSTAMOUNT = BLLConverter.GetDouble(row, "NUGSTAMOUNT"),
                nRevInvoicenumber = dtJvItems.Columns.Contains("nRevInvoicenumber") ? bllBase.Int64(row["nRevInvoicenumber"]) : 0,
                cJvtype = BLLConverter.GetString(row, "cJvtype")
            }).ToList();
        }
        /// <summary>
        /// Returns one GSTPayableSC per row of the fetched report table, built the same way as the
        /// journal list, with ToList running the mapping once before return.
        /// </summary>
        public List<GSTPayableSC> Fetch_GSTR1_WRep(dynamic reportinputs)
        {
            DataTable dtGstReport = new DataTable();
            // The table's columns decide which of the guarded fields below get real values.
            dtGstReport = dbo.CollectRepoResults(reportinputs, true);
            // String fields pass dtGstReport to BLLConverter.GetString, while dates, doubles and
            // the pin code use the row-only overloads. CCLIENTCODE is filled from the CACCOUNTCODE
            // column, not a client-code column. Four fields are read only when their column
            // exists: cGstPayablestate defaults to an empty string, DINVOICEDATE to new DateTime()
            // (midnight on 1 January of year 1), and nTotalTaxableamount and nTotalcreditamt to 0.
            // So a result set lacking nTotalcreditamt still maps, with every row's credit total at
            // 0.
            return dtGstReport.AsEnumerable().Select(row => new Model.GSTPayableSC
            {
                CGSTSTATECODE = BLLConverter.GetString(row, "CGSTSTATECODE", dtGstReport),
                CGSTSTATE = BLLConverter.GetString(row, "CGSTSTATE", dtGstReport),
                CVOUCHERNUMBER = BLLConverter.GetString(row, "CVOUCHERNUMBER", dtGstReport),
                CCLIENTCODE = BLLConverter.GetString(row, "CACCOUNTCODE", dtGstReport),
                CCLIENTNAME = BLLConverter.GetString(row, "CCLIENTNAME", dtGstReport),
                CBRANCHCODE = BLLConverter.GetString(row, "CBRANCHCODE", dtGstReport),
                CFAMILYCODE = BLLConverter.GetString(row, "CFAMILYCODE", dtGstReport),
                CSUBGROUPCODE = BLLConverter.GetString(row, "CSUBGROUPCODE", dtGstReport),
                CTERMINALCODE = BLLConverter.GetString(row, "CTERMINALCODE", dtGstReport),
                CSUBFAMILY = BLLConverter.GetString(row, "CSUBFAMILY", dtGstReport),
                CDEALERCODE = BLLConverter.GetString(row, "CDEALERCODE", dtGstReport),
                CTEAMLEADERCODE = BLLConverter.GetString(row, "CTEAMLEADERCODE", dtGstReport),
                CINTRODUCERCODE = BLLConverter.GetString(row, "CINTRODUCERCODE", dtGstReport),
                CRELATIONSHIPCODE = BLLConverter.GetString(row, "CRELATIONSHIPCODE", dtGstReport),
                DTRANSACTIONDATE = BLLConverter.GetDateTime(row, "DTRANSACTIONDATE"),
                NTOTALCGSTAMOUNT = BLLConverter.GetDouble(row, "NTOTALCGSTAMOUNT"),
                NTOTALSGSTAMOUNT = BLLConverter.GetDouble(row, "NTOTALSGSTAMOUNT"),
                NTOTALIGSTAMOUNT = BLLConverter.GetDouble(row, "NTOTALIGSTAMOUNT"),
                cGstPayablestate = dtGstReport.Columns.Contains("cGstPayablestate") ? bllBase.String(row["cGstPayablestate"], true) : "",
                DINVOICEDATE = dtGstReport.Columns.Contains("DINVOICEDATE") ? bllBase.DateTime(row["DINVOICEDATE"]) : new DateTime(),
                CINVOICENUMBER = BLLConverter.GetString(row, "CINVOICENUMBER", dtGstReport),
                NTOTALUGSTAMOUNT = BLLConverter.GetDouble(row, "NTOTALUGSTAMOUNT"),
                NVOUCHERAMOUNT = BLLConverter.GetDouble(row, "NVOUCHERAMOUNT"),
                CGSTNO = BLLConverter.GetString(row, "CGSTNO", dtGstReport),
                CADDRESS1 = BLLConverter.GetString(row, "CADDRESS1", dtGstReport),
                CADDRESS2 = BLLConverter.GetString(row, "CADDRESS2", dtGstReport),
                CADDRESS3 = BLLConverter.GetString(row, "CADDRESS3", dtGstReport),
                CSTATE = BLLConverter.GetString(row, "CSTATE", dtGstReport),
                CCITY = BLLConverter.GetString(row, "CCITY", dtGstReport),
                CCOUNTRY = BLLConverter.GetString(row, "CCOUNTRY", dtGstReport),
                NPINCODE = BLLConverter.GetInt32(row, "NPINCODE"),
                NTOTALTDS = BLLConverter.GetDouble(row, "NTOTALTDS"),
                CHSNSACCODE = BLLConverter.GetString(row, "CHSNSACCODE", dtGstReport),
                nTotalTaxableamount = dtGstReport.Columns.Contains("nTotalTaxableamount") ? bllBase.Double(row["nTotalTaxableamount"]) : 0,
                nTotalcreditamt = dtGstReport.Columns.Contains("nTotalcreditamt") ? bllBase.Double(row["nTotalcreditamt"]) : 0
            }).ToList();
        }
    }
}
