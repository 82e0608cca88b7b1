/*
 * Builds the dataset for a funds-and-securities financial statement from an Oracle database
 * through a shared library object that supplies the open connection, firm number, financial year,
 * sort setting and the gcErrormessage slot that callers read. getFinancialstatement first checks
 * the connection, the process bitness and the criteria. It then composes one of four SQL texts,
 * chosen by the previous-year and margin-account flags, fills a table and rewrites each row's
 * custcode into an underscore-joined key. Finally it adds setup-parameter and certificate-series
 * tables. On failure it sets gcErrormessage and returns null; on success the message starts with
 * "OK" and the connection is closed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Principal;    
using Ldcommon;
using Oracle.ManagedDataAccess.Client;
using System.Text.RegularExpressions;
using Microsoft.VisualBasic;

namespace fundssecuritiesflush
{
    public partial class fundssecurities
    {
        /// <summary>
        /// Returns a DataSet whose tables are, in order, the setup parameters, the certificate
        /// number series and the statement rows, so callers that read Tables by position depend on
        /// that order. tcDatacriteria must be one of three accepted values but does not otherwise
        /// change the SQL. tlIncludemarginaccount and tnIncludepreviousyear choose the query
        /// variant. tnConsideralldone and tnIgnoreSebimtfproduct only act when they equal 0 and 1
        /// respectively.
        /// </summary>
        public DataSet getFinancialstatement(Ldcommon.ldclasslibrary loldclasslibrary, string tcDatacriteria, DateTime tdTodaydate, DateTime tdPayindate, string tcSortcriteria, int tnConsideralldone, bool tlIncludemarginaccount, int tnBatchnumber, int tnIgnoreSebimtfproduct, int tnIncludepreviousyear)
        {
            DataSet loldataset = new DataSet();
            
            // Declared before the try so the catch block can log the last SQL text built, along
            // with the customer code and dpanno of the last row the loop reached.
            string lcSQL = string.Empty;
            string lcUcicid = string.Empty;
            string lcLoginid = string.Empty;

            DataTable loldataTable;            
            string lcSortcriteria;
            string lcAnnexureid, lcAnnexuretypeid, lcIacode, lcProduct;
            int lnRow;
            DataTable loldstemp, loldstemp2;


            try
            {

                //*   Database connection check
                if (loldclasslibrary.gcConn.State != ConnectionState.Open)
                {
                    // No close is attempted here, because the connection is already not open.
                    loldclasslibrary.gcErrormessage = "Database Connection Failure";
                    // The assignment inside the return sets loldataset to null and returns that
                    // null.
                    return loldataset = null;
                }

                //    64-bit check                
                if (Environment.Is64BitOperatingSystem == true)
                    if (Environment.Is64BitProcess == false)
                    {
                        // Reached only when a 32-bit process runs on a 64-bit OS; on a 32-bit OS
                        // this check is skipped.
                        loldclasslibrary.gcErrormessage = "This Application is only for 64 bit version Microsoft Windows OS";
                        if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                            loldclasslibrary.gcConn.Close();

                        return loldataset = null;
                    }


                // Financialstatement parameter check
                if (!((tcDatacriteria == "DEMATPAYIN") || (tcDatacriteria == "DEMATINVENTORY") || (tcDatacriteria == "ANNEXUREIIPAYIN")))
                {
                    // The comparison is exact and case-sensitive, so lower-case or padded
                    // criteria, or null, all land here.
                    loldclasslibrary.gcErrormessage = "Sorry ... Wrong Criteria Passed ...";
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                        loldclasslibrary.gcConn.Close();

                    return loldataset = null;
                }

                
                // Initiate Dataset
                loldataTable = new DataTable();
                // Stays empty only if neither switch below assigns it, which cannot happen because
                // both switches have a default.
                lcSortcriteria = string.Empty;

                /*end  precheck */


                if (tnIncludepreviousyear == 0)
                    switch (loldclasslibrary.gcFinancialsorting.Trim())
                    {
                        // With tnIncludepreviousyear 0, a whole ORDER BY clause is built. 'A' and
                        // 'D' (after trimming) choose the direction, and any other value falls
                        // back to Oracle's default ascending order. Only the non-margin query
                        // appends this clause.
                        case "A": lcSortcriteria = "order by custcode asc"; break;
                        case "D": lcSortcriteria = "order by custcode desc"; break;
                        default: lcSortcriteria = "order by custcode"; break;
                    }
                
                else
                    switch (loldclasslibrary.gcFinancialsorting.Trim())
                    {
                        // In previous-year mode only the column part is built, with a trailing
                        // comma that TrimEnd removes later: 'A' becomes "custcode asc". The margin
                        // variant ignores this value and always sorts by custcode.
                        case "A": lcSortcriteria = "custcode asc,"; break;
                        case "D": lcSortcriteria = "custcode desc,"; break;
                        default: lcSortcriteria = "custcode"; break;
                    }


                // get all records sql text

                if (tnIncludepreviousyear == 0)
                {
                    if (!tlIncludemarginaccount)
                    {
                        // The CTE gathers rows from fundscertificatesgenparam and
                        // fundscertificatesgenparamh. The inner joins keep only custcodes present
                        // in s_fundsecuritiesflush, and UNION drops rows that are identical across
                        // both sources.
                        lcSQL = "with combined as ";
                        lcSQL += " (select fc.firm_no,fc.financial_year, fc.custcode, fc.dpanno, fc.nsdlcode, fc.nsdlafcode, fc.cdslcode, ";
                        lcSQL += " fc.cdslafcode, fc.payindate, fc.transactiondate, fc.batchnumber, fc.annexurepaid, fc.productcode FROM accounting.fundscertificatesgenparam fc ";
                        lcSQL += " inner join accounting.s_fundsecuritiesflush fs on fc.custcode = fs.custcode ";
                        // The OR condition admits every row whose annexurepaid is 'N', whatever
                        // dematfailurepaid holds.
                        lcSQL += " where ((fc.dematfailurepaid='N' and fc.annexurepaid='N') or fc.annexurepaid='N') ";
                        lcSQL += " union select fc1.firm_no,fc1.financial_year, fc1.custcode, fc1.dpanno, fc1.nsdlcode, fc1.nsdlafcode, fc1.cdslcode, fc1.cdslafcode, fc1.payindate, fc1.transactiondate, fc1.batchnumber, fc1.annexurepaid, fc1.productcode";
                        lcSQL += " FROM accounting.fundscertificatesgenparamh fc1 ";
                        lcSQL += " inner join accounting.s_fundsecuritiesflush fs1 on fc1.custcode = fs1.custcode ";
                        lcSQL += " where ((fc1.dematfailurepaid='N' and fc1.annexurepaid='N') or fc1.annexurepaid='N')) ";
                        // annexureid and annexuretypeid are the same concatenation. For example,
                        // firm_no 3, financial_year 24 and custcode ABC give "324ABC" for both.
                        lcSQL += " select firm_no||financial_year||custcode as annexureid, firm_no||financial_year||custcode as annexuretypeid, dpanno as iacode, custcode";
                        // Only the firm number is bound. The financial year and both dates are
                        // inlined as literals. Dates are formatted as day, abbreviated month and
                        // four-digit year, and the month text comes from the current culture while
                        // to_date reads it with the MON mask. payindate must match exactly, and
                        // transactiondate is bounded inclusively by tdTodaydate.
                        lcSQL += " from combined where firm_no = :firmno and financial_year = '" + loldclasslibrary.gnFinancialyear + "' AND payindate= to_date('" + tdPayindate.ToString("dd-MMM-yyyy") + "','dd-MON-yyyy') AND transactiondate<= to_date('" + tdTodaydate.ToString("dd-MMM-yyyy") + "','dd-MON-yyyy')";
                        // Only 0 restricts the rows to unpaid annexures; any other value keeps
                        // paid rows as well.
                        if (tnConsideralldone == 0)
                        {
                            lcSQL += " and annexurepaid = 'N'";
                        }
                        // The batch number is appended as an unquoted integer.
                        lcSQL += " and batchnumber = " + tnBatchnumber;
                        if (tnIgnoreSebimtfproduct == 1)
                        {
                            // Excludes every product whose B_PRODUCTS entry carries this SEBI
                            // product code; values other than 1 leave products unfiltered.
                            lcSQL += " AND productcode NOT IN (SELECT PRODUCT_CODE FROM accounting.B_PRODUCTS WHERE SEBI_PRODUCT_CODE = 'SEBITFOT5020001')";
                        }
                        lcSQL += " " + lcSortcriteria;
                    }
                    else
                    {
                        // The margin variant repeats the CTE but uses UNION ALL, so duplicate rows
                        // from the two tables are kept. Its ordering is fixed to custcode
                        // regardless of gcFinancialsorting.
                        lcSQL = "with combined as ";
                        lcSQL += " (select fc.firm_no,fc.financial_year, fc.custcode, fc.dpanno, fc.nsdlcode, fc.nsdlafcode, fc.cdslcode, ";
                        lcSQL += " fc.cdslafcode, fc.payindate, fc.transactiondate, fc.batchnumber, fc.annexurepaid, fc.productcode FROM accounting.fundscertificatesgenparam fc ";
                        lcSQL += " inner join accounting.s_fundsecuritiesflush fs on fc.custcode = fs.custcode ";
                        lcSQL += " where ((dematfailurepaid='N' and annexurepaid='N') or annexurepaid='N') ";
                        lcSQL += " union all select fc1.firm_no,fc1.financial_year, fc1.custcode, fc1.dpanno, fc1.nsdlcode, fc1.nsdlafcode, fc1.cdslcode, fc1.cdslafcode, fc1.payindate, fc1.transactiondate, fc1.batchnumber, fc1.annexurepaid, fc1.productcode ";
                        lcSQL += " FROM accounting.fundscertificatesgenparamh fc1 ";
                        lcSQL += " inner join accounting.s_fundsecuritiesflush fs1 on fc1.custcode = fs1.custcode ";
                        lcSQL += " where ((fc1.dematfailurepaid='N' and fc1.annexurepaid='N') or fc1.annexurepaid='N')) ";
                        lcSQL += " select firm_no||financial_year||custcode as annexureid, firm_no||financial_year||custcode as annexuretypeid, dpanno as iacode, custcode";
                        lcSQL += " as custcode from combined ";
                        lcSQL += " where firm_no = :firmno and financial_year = '" + loldclasslibrary.gnFinancialyear + "' AND payindate= to_date('" + tdPayindate.ToString("dd-MMM-yyyy") + "','dd-MON-yyyy') AND transactiondate<= to_date('" + tdTodaydate.ToString("dd-MMM-yyyy") + "','dd-MON-yyyy')";
                        lcSQL += " and batchnumber = " + tnBatchnumber;
                        if (tnConsideralldone == 0)
                        {
                            lcSQL += " and annexurepaid = 'N'";
                        }
                        if (tnIgnoreSebimtfproduct == 1)
                        {
                            lcSQL += " AND productcode NOT IN (SELECT PRODUCT_CODE FROM accounting.B_PRODUCTS WHERE SEBI_PRODUCT_CODE = 'SEBITFOT5020001')";
                        }
                        lcSQL += " ORDER  BY custcode";
                    }
                }
                else
                {
                    if (!tlIncludemarginaccount)
                    {
                        // Previous-year mode unions three parts. This first part reads the current
                        // financial year from fundscertificatesgenparam with the same date, batch,
                        // paid and product filters.
                        lcSQL += " select firm_no||financial_year||custcode as annexureid, firm_no||financial_year||custcode as annexuretypeid, dpanno as iacode, custcode";
                        lcSQL += " as custcode from accounting.fundscertificatesgenparam ";
                        lcSQL += " where firm_no = :firmno and financial_year = '" + loldclasslibrary.gnFinancialyear + "' AND payindate= to_date('" + tdPayindate.ToString("dd-MMM-yyyy") + "','dd-MON-yyyy') AND ";
                        lcSQL += " transactiondate<= to_date('" + tdTodaydate.ToString("dd-MMM-yyyy") + "','dd-MON-yyyy')";
                        if (tnConsideralldone == 0)
                        {
                            lcSQL += " and annexurepaid = 'N'";
                        }
                        lcSQL += " and batchnumber = " + tnBatchnumber;
                        if (tnIgnoreSebimtfproduct == 1)
                        {
                            lcSQL += " AND productcode NOT IN (SELECT PRODUCT_CODE FROM accounting.B_PRODUCTS WHERE SEBI_PRODUCT_CODE = 'SEBITFOT5020001')";
                        }
                        lcSQL += " union ";
                        lcSQL += " select firm_no||financial_year||custcode as annexureid, firm_no||financial_year||custcode as annexuretypeid, dpanno as iacode, custcode";
                        lcSQL += " as custcode from accounting.fundscertificatesgenparamh ";
                        // The second part reads fundscertificatesgenparamh at one less than
                        // gnFinancialyear: a value of N queries N here and N-1 in the first part.
                        lcSQL += " where firm_no = :firmno and financial_year = '" + (loldclasslibrary.gnFinancialyear - 1) + "' AND payindate= to_date('" + tdPayindate.ToString("dd-MMM-yyyy") + "','dd-MON-yyyy') AND ";
                        lcSQL += " transactiondate<= to_date('" + tdTodaydate.ToString("dd-MMM-yyyy") + "','dd-MON-yyyy')";
                        if (tnConsideralldone == 0)
                        {
                            lcSQL += " and annexurepaid = 'N'";
                        }
                        lcSQL += " and batchnumber = " + tnBatchnumber;
                        if (tnIgnoreSebimtfproduct == 1)
                        {
                            lcSQL += " AND productcode NOT IN (SELECT PRODUCT_CODE FROM accounting.B_PRODUCTS WHERE SEBI_PRODUCT_CODE = 'SEBITFOT5020001')";
                        }
                        // The third part wraps a CTE in an inline view. Its combined rows carry no
                        // firm, year, date or batch filter, so it adds every flush-listed row with
                        // annexurepaid 'N' from both tables. The outer UNIONs remove duplicates
                        // across all three parts.
                        lcSQL += " union select * from ( ";
                        lcSQL += " with combined as ";
                        lcSQL += " (select fc.firm_no,fc.financial_year, fc.custcode, fc.dpanno, fc.nsdlcode, fc.nsdlafcode, fc.cdslcode, ";
                        lcSQL += " fc.cdslafcode FROM accounting.fundscertificatesgenparam fc ";
                        lcSQL += " inner join accounting.s_fundsecuritiesflush fs on fc.custcode = fs.custcode ";
                        lcSQL += " where ((fc.dematfailurepaid='N' and fc.annexurepaid='N') or fc.annexurepaid='N') ";
                        lcSQL += " union all select fc1.firm_no,fc1.financial_year, fc1.custcode, fc1.dpanno, fc1.nsdlcode, fc1.nsdlafcode, fc1.cdslcode, fc1.cdslafcode ";
                        lcSQL += " FROM accounting.fundscertificatesgenparamh fc1 ";
                        lcSQL += " inner join accounting.s_fundsecuritiesflush fs1 on fc1.custcode = fs1.custcode ";
                        lcSQL += " where ((fc1.dematfailurepaid='N' and fc1.annexurepaid='N') or fc1.annexurepaid='N')) ";
                        lcSQL += " select firm_no||financial_year||custcode as annexureid, firm_no||financial_year||custcode as annexuretypeid, dpanno as iacode, custcode";
                        lcSQL += " from combined ) ";
                        // TrimEnd strips the trailing comma left by the switch, producing for
                        // example "ORDER BY custcode desc".
                        lcSQL += " ORDER  BY " + lcSortcriteria.TrimEnd(',');
                    }
                    else
                    {
                        // Same three-part shape as the non-margin branch, differing only in the
                        // unqualified paid filters inside the CTE and the fixed ascending order at
                        // the end.
                        lcSQL += " select firm_no||financial_year||custcode as annexureid, firm_no||financial_year||custcode as annexuretypeid, dpanno as iacode, custcode";
                        lcSQL += " as custcode from accounting.fundscertificatesgenparam ";
                        lcSQL += " where firm_no = :firmno and financial_year = '" + loldclasslibrary.gnFinancialyear + "' AND payindate= to_date('" + tdPayindate.ToString("dd-MMM-yyyy") + "','dd-MON-yyyy') AND ";
                        lcSQL += " transactiondate<= to_date('" + tdTodaydate.ToString("dd-MMM-yyyy") + "','dd-MON-yyyy')";
                        lcSQL += " and batchnumber = " + tnBatchnumber;
                        if (tnConsideralldone == 0)
                        {
                            lcSQL += " and annexurepaid = 'N'";
                        }
                        if (tnIgnoreSebimtfproduct == 1)
                        {
                            lcSQL += " AND productcode NOT IN (SELECT PRODUCT_CODE FROM accounting.B_PRODUCTS WHERE SEBI_PRODUCT_CODE = 'SEBITFOT5020001')";
                        }
                        lcSQL += " union ";
                        lcSQL += " select firm_no||financial_year||custcode as annexureid, firm_no||financial_year||custcode as annexuretypeid, dpanno as iacode, custcode";
                        lcSQL += " as custcode from accounting.fundscertificatesgenparamh ";
                        lcSQL += " where firm_no = :firmno and financial_year = '" + (loldclasslibrary.gnFinancialyear - 1) + "' AND payindate= to_date('" + tdPayindate.ToString("dd-MMM-yyyy") + "','dd-MON-yyyy') AND ";
                        lcSQL += " transactiondate<= to_date('" + tdTodaydate.ToString("dd-MMM-yyyy") + "','dd-MON-yyyy')";
                        lcSQL += " and batchnumber = " + tnBatchnumber;
                        if (tnConsideralldone == 0)
                        {
                            lcSQL += " and annexurepaid = 'N'";
                        }
                        if (tnIgnoreSebimtfproduct == 1)
                        {
                            lcSQL += " AND productcode NOT IN (SELECT PRODUCT_CODE FROM accounting.B_PRODUCTS WHERE SEBI_PRODUCT_CODE = 'SEBITFOT5020001')";
                        }
                        lcSQL += " union select * from ( ";
                        lcSQL += " with combined as ";
                        lcSQL += " (select fc.firm_no,fc.financial_year, fc.custcode, fc.dpanno, fc.nsdlcode, fc.nsdlafcode, fc.cdslcode, ";
                        lcSQL += " fc.cdslafcode FROM accounting.fundscertificatesgenparam fc ";
                        lcSQL += " inner join accounting.s_fundsecuritiesflush fs on fc.custcode = fs.custcode ";
                        lcSQL += " where ((dematfailurepaid='N' and annexurepaid='N') or annexurepaid='N') ";
                        lcSQL += " union all select fc1.firm_no,fc1.financial_year, fc1.custcode, fc1.dpanno, fc1.nsdlcode, fc1.nsdlafcode, fc1.cdslcode, fc1.cdslafcode ";
                        lcSQL += " FROM accounting.fundscertificatesgenparamh fc1 ";
                        lcSQL += " inner join accounting.s_fundsecuritiesflush fs1 on fc1.custcode = fs1.custcode ";
                        lcSQL += " where ((fc1.dematfailurepaid='N' and fc1.annexurepaid='N') or fc1.annexurepaid='N')) ";
                        lcSQL += " select firm_no||financial_year||custcode as annexureid, firm_no||financial_year||custcode as annexuretypeid, dpanno as iacode, custcode";
                        lcSQL += " as custcode from combined ) ";
                        lcSQL += " ORDER  BY custcode";
                    }

                }


                // The adapter is stored on the shared library object and is replaced again by the
                // series query below. With BindByName, every :firmno placeholder in the text,
                // including the repeated ones in previous-year mode, binds to this single
                // parameter.
                loldclasslibrary.moDataadapter = new OracleDataAdapter(lcSQL, loldclasslibrary.gcConn);
                loldclasslibrary.moDataadapter.SelectCommand.BindByName = true;
                loldclasslibrary.moDataadapter.SelectCommand.Parameters.Add("firmno", loldclasslibrary.gcFirmnumber);
                // Fill uses the connection that was found open above and leaves it open for the
                // next query.
                int arj = loldclasslibrary.moDataadapter.Fill(loldataTable);

                // Reset once before the loop; every row overwrites all four values in one branch
                // or the other.
                lcAnnexureid = string.Empty;
                lcAnnexuretypeid = string.Empty;
                lcIacode = string.Empty;
                lcProduct = string.Empty;
                for (lnRow = 0; lnRow <= loldataTable.Rows.Count - 1; lnRow++)
                {
                    // Captured on each row so that, if a later step throws, the error log names
                    // the row being processed.
                    lcUcicid = Convert.ToString(loldataTable.Rows[lnRow]["custcode"]);
                    lcLoginid = Convert.ToString(loldataTable.Rows[lnRow]["dpanno"]);

                    // A row whose sebiproductcode converts to 1 has each of its four parts passed
                    // through mfannexurereceiptdata with a mode of 1. Any other value uses the raw
                    // column text.
                    if (Convert.ToDouble(loldataTable.Rows[lnRow]["sebiproductcode"]) == 1)
                    {
                        lcAnnexureid = mfannexurereceiptdata(Convert.ToString(loldataTable.Rows[lnRow]["annexureid"]), 1, loldclasslibrary); // mfannexurereceiptdata
                        lcAnnexuretypeid = mfannexurereceiptdata(Convert.ToString(loldataTable.Rows[lnRow]["annexuretypeid"]), 1, loldclasslibrary);
                        lcIacode = mfannexurereceiptdata(Convert.ToString(loldataTable.Rows[lnRow]["iacode"]), 1, loldclasslibrary);
                        lcProduct = mfannexurereceiptdata(Convert.ToString(loldataTable.Rows[lnRow]["productcode"]), 1, loldclasslibrary);
                    }
                    else
                    {
                        lcAnnexureid = Convert.ToString(loldataTable.Rows[lnRow]["annexureid"]);
                        lcAnnexuretypeid = Convert.ToString(loldataTable.Rows[lnRow]["annexuretypeid"]);
                        lcIacode = Convert.ToString(loldataTable.Rows[lnRow]["iacode"]);
                        lcProduct = Convert.ToString(loldataTable.Rows[lnRow]["productcode"]);
                    }
                    // The key overwrites custcode in place. For example, "324ABC", "324ABC", "X1"
                    // and an empty product give "324ABC_324ABC_X1_". The product part is not
                    // trimmed, while the other three are.
                    loldataTable.Rows[lnRow]["custcode"] = lcAnnexureid.Trim() + "_" + lcAnnexuretypeid.Trim() + "_" + lcIacode.Trim() + "_" + lcProduct;
                }
                // Columns.Remove throws when the column is absent, so these three removals need
                // the columns named in the SELECT. productcode is removed only if the table has
                // it.
                loldataTable.Columns.Remove("annexureid");
                loldataTable.Columns.Remove("annexuretypeid");
                loldataTable.Columns.Remove("iacode");
                if (loldataTable.Columns.Contains("productcode")) loldataTable.Columns.Remove("productcode");
                loldstemp = new DataTable();
                // getsetupparameters reports its outcome through gcErrormessage. Anything not
                // starting with "OK" returns null and keeps that method's message for the caller.
                loldstemp = loldclasslibrary.getsetupparameters(1, 1);
                if (loldclasslibrary.gcErrormessage.Substring(0, 2) != "OK")
                {
                    return loldataset = null;
                }

                loldstemp2 = new DataTable();
                lcSQL = string.Empty;
                // Produces one row per series entry for the firm, with the range placed in
                // custcode. For example, start 100 and end 250 give "(100 TO 250)".
                lcSQL = "select 'Y' as firstemptyrow, 'CERTIFICATE NUMBERSERIES' as reporttitle, '('|| to_char(start_annex_sno) ||' TO '|| to_char(end_annex_sno) ||')' as custcode, ";
                lcSQL += " 'NOLIMIT' as reporttype, 'N' AS secondemptyrow from accounting.fundscertificatesseries where firm_no = :firmno";            
                loldclasslibrary.moDataadapter = new OracleDataAdapter(lcSQL, loldclasslibrary.gcConn);
                loldclasslibrary.moDataadapter.SelectCommand.BindByName = true;
                loldclasslibrary.moDataadapter.SelectCommand.Parameters.Add("firmno", loldclasslibrary.gcFirmnumber);
                loldclasslibrary.moDataadapter.Fill(loldstemp2);

                // The order in which tables are added fixes their positions: 0 is setup, 1 is the
                // series and 2 is the statement rows.
                loldataset.Tables.Add(loldstemp);
                loldataset.Tables.Add(loldstemp2);
                loldataset.Tables.Add(loldataTable);
                // The row count follows the prefix directly, so 42 rows give "OK42". Callers test
                // the first two characters.
                loldclasslibrary.gcErrormessage = "OK" + loldataTable.Rows.Count;

                // Closing here means the next call fails its opening check with "Database
                // Connection Failure" unless the caller reopens gcConn first.
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                { loldclasslibrary.gcConn.Close(); }

                return loldataset;

            }
				catch (Exception err)
				{
                    // Stays 0 unless a line number is found in the stack trace.
                    System.Int32 ieln;
                    ieln = 0;
                // The search runs only when the stack trace contains "alderia_fundssecurities" at
                // an index above 0. It then takes the number from the first ".cs:line N" match
                // anywhere in the trace, which may come from a different frame.
                if (System.Text.RegularExpressions.Regex.IsMatch(err.StackTrace,"alderia_fundssecurities"))         
                { if ((Microsoft.VisualBasic.Conversion.Val(System.Text.RegularExpressions.Regex.Match(err.StackTrace, "alderia_fundssecurities").Index)) > 0) { Int32.TryParse(System.Text.RegularExpressions.Regex.Match(err.StackTrace, @"\.cs:line (\d+)").Groups[1].Value, out ieln); } }

                    // The message reports the method name reflected at runtime together with the
                    // extracted line number, which may be 0.
                    loldclasslibrary.gcErrormessage = "  ~  Exception - Error >> " + err.Message + System.Environment.NewLine + " >> @ >> " + System.Reflection.MethodBase.GetCurrentMethod().Name + ".CS @ line No : " + ieln;
                if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open) { loldclasslibrary.gcConn.Close(); }
                // Logs the stack trace, the last customer code and dpanno read, the composed
                // message, the firm, the user id joined with the login IP, and whichever SQL text
                // was built last.
                loldclasslibrary.WriteToErrorLog("fundssecurities.getFinancialstatement", err.StackTrace + ">> lcUcicid >> " + lcUcicid + " >> lcLoginid >> " + lcLoginid, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid + loldclasslibrary.gcLoginipaddress, lcSQL);
                return loldataset = null;

			}

        }
       

    }
}
