/*
 * Runs one Oracle query over bank-reconciliation receipt records and returns the rows as a
 * DataTable of per-client debit and credit lines with voucher numbers. The firm and financial year
 * come from the shared ldclasslibrary object, and the date range comes from the caller. That
 * object also supplies the already-open connection, receives status text and the data adapter, and
 * takes error log entries. After the fill, rows whose ACT_COMPANY is 1 have their VOUCHERNO
 * rewritten by ConvertLLName, a character-substitution routine keyed on the first character of its
 * input. Both methods report failure the same way: they return null, set gcErrormessage, close the
 * shared connection and write to the error log.
 */
#pragma warning disable 168
#pragma warning disable 219
using System;
using System.Linq;
using System.Data;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;
using System.Text.RegularExpressions;
using System.Reflection;
using Microsoft.VisualBasic;

namespace Inspection
{
    public partial class Inspectionofbooksofaccounts
    {
        /// <summary>
        /// Returns the filled table, or null if the connection is not open, the process is 32-bit
        /// on a 64-bit OS, or any exception occurs. Callers read loLdcommon.gcErrormessage for the
        /// outcome in every case. The connection must already be open, because this method never
        /// opens it. Only the failure paths close it, so a caller must reopen it after a null
        /// return. The success path leaves it open.
        /// </summary>
        public System.Data.DataTable getCashBankRegister(DateTime tdStartDate, DateTime tdEndDate, Ldcommon.ldclasslibrary loLdcommon)
        {
            // Initialised to empty so that the catch block can log whatever SQL had been built
            // before the failure, even when the failure happens before any text is added.
            string lcSqlStatement = String.Empty;
            DataTable loDataTable;
            string tccomperesingextarac;
            Int32 tnIndex;
            Int32 tnbar;

            try
            {

                // Guard placed first: without an open connection there is nothing to close, so
                // this path only sets the message and returns.
                if (loLdcommon.gcConn.State != System.Data.ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Error at getCashBankRegister. Database connection not open.";
                    return null; ;
                }

                // A 32-bit process on a 64-bit OS is refused. Unlike the first guard, this path
                // also closes the open connection before returning null.
                if (Environment.Is64BitOperatingSystem)
                {
                    if (!Environment.Is64BitProcess)
                    {
                        loLdcommon.gcErrormessage = "This page is open in X86 mode. Please release from all the pages and do IIS Reset once.";
                        if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return null; ;
                    }
                }

                loDataTable = new DataTable();


                // The statement is assembled by concatenation. The firm and year are bound as
                // :FIRMNO and :YEARNO further down, while the two dates are written into the text
                // as literals.
                lcSqlStatement = "SELECT RTRIM (ACT_NAME) AS ACT_NAME ";
                // COMPANY_NAME is forced to an empty string for mapped companies 10 and 18. For
                // every other company it is taken from CLIENT_MAPPING_COMPANY, which is null when
                // the outer joins find no mapping.
                lcSqlStatement = lcSqlStatement + ", M_ACCESS_SUBLEDGER.SMU_UNAME Client, CLIENT_MAPPING.ACT_COMPANY, CASE WHEN CLIENT_MAPPING.ACT_COMPANY IN (10, 18) THEN '' ELSE CLIENT_MAPPING_COMPANY.COMPANY END AS COMPANY_NAME ";
                // VOUCHERNO gets a '[Dr] ' or '[Cr] ' prefix only for the listed type and
                // parent-document pairs, and otherwise no prefix. The prefix is followed by
                // receipt number, a hyphen and invoice number. For example, a DR receipt row
                // numbered R1 with invoice 7 reads '[Dr] R1-7'.
                lcSqlStatement = lcSqlStatement + ", CASE WHEN AXN_TYPE='DR' AND AXN_DOCTYPE_PARENT='RECEIPT' THEN '[Dr] ' ";
                lcSqlStatement = lcSqlStatement + "     WHEN AXN_TYPE='DR' AND AXN_DOCTYPE_PARENT IN ('JOURNAL', 'FINALISATION') THEN '[Dr] ' ";
                lcSqlStatement = lcSqlStatement + "     WHEN AXN_TYPE='CR' AND AXN_DOCTYPE_PARENT IN ('INVRCV','PAYMENT') THEN '[Cr] ' ";
                lcSqlStatement = lcSqlStatement + "     WHEN AXN_TYPE='CR' AND AXN_DOCTYPE_PARENT IN ('JOURNAL', 'FINALISATION') THEN '[Cr] ' ";
                lcSqlStatement = lcSqlStatement + "     ELSE '' END ||RTRIM (NR_RECEIPTNO) || '-' || RTRIM (NRD_INVNO) AS VOUCHERNO";
                lcSqlStatement = lcSqlStatement + ", RTRIM (ACT_NAME) AS PARTICULARS ";
                // Each grouped row puts its summed amount in exactly one of DR or CR according to
                // AXN_TYPE, with zero in the other. A 'DR' group summing 500 yields DR 500 and CR
                // 0. NVL turns a null sum into 0.
                lcSqlStatement = lcSqlStatement + ", CASE WHEN AXN_TYPE = 'DR' THEN NVL (SUM (AXN_AMTFC), 0) ELSE 0 END AS DR ";
                lcSqlStatement = lcSqlStatement + ", CASE WHEN AXN_TYPE = 'CR' THEN NVL (SUM (AXN_AMTFC), 0) ELSE 0 END AS CR ";
                lcSqlStatement = lcSqlStatement + ", TO_CHAR (NR_RECEIPTDT, 'yyyy-mm-dd') AS RECEIPTDATE";
                // TDSCOMPONENT is always returned as an empty string, so the column exists in the
                // result without holding data.
                lcSqlStatement = lcSqlStatement + ", '' AS TDSCOMPONENT ";
                // The BNR column is a scalar subquery total from matched TDS reconciliation
                // entries, added to the row's own AXN_AMTFC sum. Each NVL turns a missing total
                // into 0 rather than null.
                lcSqlStatement = lcSqlStatement + ", NVL ( (  SELECT NVL (SUM (AXN_AMTFC), 0) ";
                lcSqlStatement = lcSqlStatement + ", CASE WHEN AXN_TYPE = 'DR' THEN NVL (SUM (AXN_AMTFC), 0) ELSE 0 END AS DR ";
                lcSqlStatement = lcSqlStatement + ", CASE WHEN AXN_TYPE = 'CR' THEN NVL (SUM (AXN_AMTFC), 0) ELSE 0 END AS CR ";
                lcSqlStatement = lcSqlStatement + ", TO_CHAR (NR_RECEIPTDT, 'yyyy-mm-dd') AS RECEIPTDATE";
                lcSqlStatement = lcSqlStatement + ", '' AS TDSCOMPONENT ";
                lcSqlStatement = lcSqlStatement + ", NVL ( ( SELECT NVL (SUM (AXN_AMTFC), 0) ";
                lcSqlStatement = lcSqlStatement + " FROM T_BANKRECONCILE, T_ACCOUNTDETAIL WHERE AXN_BNKRECCODE = BNR_CODE AND AXN_BNKRECSLNO = BNR_SLNO AND AXN_ACCOUNTDETAILID = SM_CODE AND BNR_MATCHINGCODE IN ( SELECT NVL (BNR_MATCHINGCODE, 0) ";
                lcSqlStatement = lcSqlStatement + " FROM T_BANKRECONCILE, T_BANKRECONCILEDETAIL WHERE AXN_BNKRECCODE = BNR_CODE AND AXN_BNKRECSLNO = BNR_SLNO AND AXN_CODE = BNRD_AXNCODE AND AXN_BNKRECCODE = BNRD_BNRCODE AND BNRD_AXNSLNO = AXN_SLNO AND FININDCODE = :FIRMNO AND UPPER (BNR_DOCCODE) = 'TDSRECEIVABLE' AND AXN_BNKRECCODE = BNRD_BNRCODE AND AXN_BNKRECSLNO = BNRD_AXNSLNO AND (M_ACCESS_SUBLEDGER.SMU_UNAME IN (SELECT BNRD_SLNO AS ACT_CODE";
                lcSqlStatement = lcSqlStatement + " FROM T_BANKRECONCILE, T_BANKRECONCILEDETAIL,M_ACCOUNTS, M_ACCESS_SUBLEDGER WHERE FININDCODE = :FIRMNO AND YEARCODE = :YEARNO AND UPPER (BNR_DOCCODE) = 'TDSPAID' AND AXN_BNKRECCODE = BNRD_BNRCODE AND AXN_BNKRECSLNO = BNRD_AXNSLNO AND (BNR_MATCHINGCODE IN (SELECT BNR_MATCHINGCODE FROM T_BANKRECONCILE WHERE FININDCODE = :FIRMNO AND YEARCODE = :YEARNO AND UPPER (BNR_DOCCODE) = 'RECEIPT' AND (BNR_CODE, BNR_SLNO) NOT IN (SELECT BNRD_BNRCODE, BNRD_AXNSLNO";
                lcSqlStatement = lcSqlStatement + "  FROM T_BANKRECONCILE, T_BANKRECONCILEDETAIL WHERE FININDCODE = :FIRMNO AND UPPER (BNR_DOCCODE) = 'TDSPAID' AND AXN_BNKRECCODE = BNRD_BNRCODE AND AXN_BNKRECSLNO = BNRD_AXNSLNO AND AXN_ACCOUNTDETAILID = SM_CODE";
                lcSqlStatement = lcSqlStatement + " )AND (BNR_CODE, BNR_SLNO) NOT IN (SELECT AXN_BNKRECCODE, AXN_BNKRECSLNO FROM T_BANKRECONCILE, T_ACCOUNTDETAIL WHERE AXN_BNKRECCODE = BNR_CODE AND AXN_BNKRECSLNO = BNR_SLNO AND FININDCODE = :FIRMNO AND UPPER (BNR_DOCCODE) = 'TDSPAID' AND AXN_ACCOUNTDETAILID = SM_CODE) AND ((SELECT SUM (AXN_AMTFC) FROM T_ACCOUNTDETAIL WHERE AXN_TYPE = 'DR') <> (SELECT SUM (AXN_AMTFC) FROM T_ACCOUNTDETAIL WHERE AXN_TYPE = 'CR')OR ((SELECT SUM (AXN_AMTFC)";
                lcSqlStatement = lcSqlStatement + "FROM T_ACCOUNTDETAIL WHERE AXN_TYPE = 'DR') = (SELECT SUM (AXN_AMTFC) FROM T_ACCOUNTDETAIL WHERE AXN_TYPE = 'CR') AND AXN_ACCOUNTDETAILID = (SELECT SM_CODE FROM M_ACCESS_SUBLEDGER WHERE SMU_UNAME = M_ACCESS_SUBLEDGER.SMU_UNAME) AND NOT EXISTS (SELECT 'x' FROM T_ACCOUNTDETAIL, T_BANKRECONCILE WHERE AXN_BNKRECCODE = BNR_CODE AND AXN_BNKRECSLNO = BNR_SLNO AND FININDCODE = :FIRMNO AND YEARCODE = :YEARNO AND M_ACCESS_SUBLEDGER.SMU_UNAME = M_ACCESS_SUBLEDGER.SMU_UNAME AND BNR_MATCHINGCODE = T_BANKRECONCILE.BNR_CODE AND BNR_MATCHINGSLNO = T_BANKRECONCILE.BNR_SLNO )))) AND (BNR_CODE, BNR_SLNO) NOT IN (SELECT AXN_BNKRECCODE, AXN_BNKRECSLNO FROM T_ACCOUNTDETAIL WHERE AXN_TYPE IN ('TDSPAY'))),0) FROM DUAL), 0) + NVL (SUM (AXN_AMTFC), 0) ";
                lcSqlStatement = lcSqlStatement + " FROM T_BANKRECONCILE, T_ACCOUNTDETAIL WHERE AXN_BNKRECCODE = BNR_CODE AND AXN_BNKRECSLNO = BNR_SLNO AND AXN_ACCOUNTDETAILID = SM_CODE AND BNR_MATCHINGCODE IN (SELECT NVL (BNR_MATCHINGCODE, 0) FROM T_BANKRECONCILE, T_BANKRECONCILEDETAIL WHERE AXN_BNKRECCODE = BNR_CODE AND AXN_BNKRECSLNO = BNR_SLNO AND AXN_CODE = BNRD_AXNCODE AND AXN_BNKRECCODE = BNRD_BNRCODE AND BNRD_AXNSLNO = AXN_SLNO AND FININDCODE = :FIRMNO AND UPPER (BNR_DOCCODE) = 'TDSRECEIVABLE' AND AXN_BNKRECCODE = BNRD_BNRCODE AND AXN_BNKRECSLNO = BNRD_AXNSLNO AND (M_ACCESS_SUBLEDGER.SMU_UNAME IN (SELECT BNRD_SLNO AS ACT_CODE ";
                lcSqlStatement = lcSqlStatement + " FROM T_BANKRECONCILE, T_BANKRECONCILEDETAIL, M_ACCOUNTS, M_ACCESS_SUBLEDGER WHERE  FININDCODE = :FIRMNO AND YEARCODE = :YEARNO AND UPPER (BNR_DOCCODE) = 'TDSPAID' AND AXN_BNKRECCODE = BNRD_BNRCODE AND AXN_BNKRECSLNO = BNRD_AXNSLNO AND (BNR_MATCHINGCODE IN ( SELECT BNR_MATCHINGCODE FROM T_BANKRECONCILE WHERE FININDCODE = :FIRMNO AND YEARCODE = :YEARNO AND UPPER (BNR_DOCCODE) = 'RECEIPT' AND (BNR_CODE, BNR_SLNO) NOT IN (SELECT BNRD_BNRCODE, BNRD_AXNSLNO FROM T_BANKRECONCILE, T_BANKRECONCILEDETAIL WHERE FININDCODE = :FIRMNO AND UPPER (BNR_DOCCODE) = 'TDSPAID' AND AXN_BNKRECCODE = BNRD_BNRCODE AND AXN_BNKRECSLNO = BNRD_AXNSLNO AND AXN_ACCOUNTDETAILID = SM_CODE)";
                lcSqlStatement = lcSqlStatement + " AND (BNR_CODE, BNR_SLNO) NOT IN (SELECT AXN_BNKRECCODE, AXN_BNKRECSLNO FROM T_BANKRECONCILE, T_ACCOUNTDETAIL WHERE AXN_BNKRECCODE = BNR_CODE AND AXN_BNKRECSLNO = BNR_SLNO AND FININDCODE = :FIRMNO AND UPPER (BNR_DOCCODE) = 'TDSPAID' AND AXN_ACCOUNTDETAILID = SM_CODE)) AND ((SELECT SUM (AXN_AMTFC) FROM T_ACCOUNTDETAIL WHERE AXN_TYPE = 'DR') <> (SELECT SUM (AXN_AMTFC) FROM T_ACCOUNTDETAIL WHERE AXN_TYPE = 'CR')OR ((SELECT SUM (AXN_AMTFC) FROM T_ACCOUNTDETAIL WHERE AXN_TYPE = 'DR') = (SELECT SUM (AXN_AMTFC) FROM T_ACCOUNTDETAIL WHERE AXN_TYPE = 'CR') AND AXN_ACCOUNTDETAILID = (SELECT SM_CODE FROM M_ACCESS_SUBLEDGER WHERE SMU_UNAME = M_ACCESS_SUBLEDGER.SMU_UNAME)";
                lcSqlStatement = lcSqlStatement + " AND NOT EXISTS (SELECT 'x' FROM T_ACCOUNTDETAIL, T_BANKRECONCILE WHERE AXN_BNKRECCODE = BNR_CODE AND AXN_BNKRECSLNO = BNR_SLNO AND FININDCODE = :FIRMNO AND YEARCODE = :YEARNO AND M_ACCESS_SUBLEDGER.SMU_UNAME = M_ACCESS_SUBLEDGER.SMU_UNAME AND BNR_MATCHINGCODE = T_BANKRECONCILE.BNR_CODE AND BNR_MATCHINGSLNO = T_BANKRECONCILE.BNR_SLNO )))) AND (BNR_CODE, BNR_SLNO) NOT IN (SELECT AXN_BNKRECCODE, AXN_BNKRECSLNO FROM T_ACCOUNTDETAIL WHERE AXN_TYPE IN ('TDSPAY'))) FROM DUAL), 0) AS BNR ";
                lcSqlStatement = lcSqlStatement + ",AXN_TYPE ";
                lcSqlStatement = lcSqlStatement + ",AXN_CODE ";
                // PAYBYTDS counts the reconciliation detail rows for the same bank record that are
                // 'RECEIPT' documents in the same firm and year, with equal company codes on both
                // mapping tables. COUNT returns 0 when nothing matches.
                lcSqlStatement = lcSqlStatement + ", (SELECT NVL (COUNT (*), 0) FROM T_BANKRECONCILE, T_BANKRECONCILEDETAIL WHERE AXN_BNKRECCODE = BNR_CODE AND AXN_BNKRECSLNO = BNR_SLNO AND BNR_CODE = T_BANKRECONCILE.BNR_CODE AND BNR_SLNO = T_BANKRECONCILE.BNR_SLNO AND AXN_CODE = BNRD_AXNCODE AND AXN_BNKRECCODE = BNRD_BNRCODE AND BNRD_AXNSLNO = AXN_SLNO AND FININDCODE = :FIRMNO AND YEARCODE = :YEARNO AND UPPER (BNR_DOCCODE) = 'RECEIPT' AND UPPER (CLIENT_MAPPING.ACT_COMPANY) =UPPER(CLIENT_MAPPING_COMPANY.ACT_COMPANY) AND AXN_BNKRECCODE = BNRD_BNRCODE AND AXN_BNKRECSLNO = BNRD_AXNSLNO ) AS PAYBYTDS ";
                lcSqlStatement = lcSqlStatement + " FROM T_BANKRECONCILE ";
                lcSqlStatement = lcSqlStatement + " , T_BANKRECONCILEDETAIL, M_ACCESS_SUBLEDGER ";
                // The GROUPCODE 454 condition sits in the ON clause rather than WHERE. Subledgers
                // with no mapping in that group therefore still appear, with null mapping columns.
                lcSqlStatement = lcSqlStatement + " LEFT OUTER JOIN CLIENT_MAPPING  ON CLIENT_MAPPING.ACT_CODE = M_ACCESS_SUBLEDGER.SMU_UNAME AND CLIENT_MAPPING.GROUPCODE = 454 ";
                lcSqlStatement = lcSqlStatement + " LEFT OUTER JOIN CLIENT_MAPPING_COMPANY ON CLIENT_MAPPING_COMPANY.ACT_COMPANY = CLIENT_MAPPING.ACT_COMPANY";
                // Each :FIRMNO and :YEARNO occurrence, here and in every subquery, is filled from
                // the two named parameters added after the text is built.
                lcSqlStatement = lcSqlStatement + " WHERE FININDCODE = :FIRMNO";
                lcSqlStatement = lcSqlStatement + " AND YEARCODE = :YEARNO";
                lcSqlStatement = lcSqlStatement + " AND AXN_BNKRECCODE = BNRD_BNRCODE";
                // Both bounds are inclusive, and the same start and end dates are applied twice:
                // once to the document date and once to the bank date. A row must fall inside the
                // range on both dates.
                lcSqlStatement = lcSqlStatement + " AND AXN_DOCDATE >= TO_DATE('" + tdStartDate.ToString("dd-MMM-yyyy") + "', 'DD-MM-YYYY')";
                lcSqlStatement = lcSqlStatement + " AND AXN_DOCDATE <= TO_DATE('" + tdEndDate.ToString("dd-MMM-yyyy") + "', 'DD-MM-YYYY')";
                lcSqlStatement = lcSqlStatement + " AND T_BANKRECONCILE.BNR_BANKDATE >= TO_DATE('" + tdStartDate.ToString("dd-MMM-yyyy") + "', 'DD-MM-YYYY')";
                lcSqlStatement = lcSqlStatement + " AND T_BANKRECONCILE.BNR_BANKDATE <= TO_DATE('" + tdEndDate.ToString("dd-MMM-yyyy") + "', 'DD-MM-YYYY')";
                // Restricts rows to matching codes that belong to 'RECEIPT' reconciliations in
                // this firm and year. Bank records already referenced by 'TDSRCV' account entries
                // are excluded.
                lcSqlStatement = lcSqlStatement + " AND BNR_MATCHINGCODE IN (SELECT NVL (BNR_MATCHINGCODE, 0)";
                lcSqlStatement = lcSqlStatement + " FROM T_BANKRECONCILE, T_BANKRECONCILEDETAIL, T_ACCOUNTDETAIL ";
                lcSqlStatement = lcSqlStatement + " WHERE AXN_BNKRECCODE = BNR_CODE";
                lcSqlStatement = lcSqlStatement + " AND AXN_BNKRECSLNO = BNR_SLNO";
                lcSqlStatement = lcSqlStatement + " AND AXN_CODE = BNRD_AXNCODE";
                lcSqlStatement = lcSqlStatement + " AND AXN_BNKRECCODE = BNRD_BNRCODE";
                lcSqlStatement = lcSqlStatement + " AND BNRD_AXNSLNO = AXN_SLNO";
                lcSqlStatement = lcSqlStatement + " AND FININDCODE = :FIRMNO";
                lcSqlStatement = lcSqlStatement + " AND YEARCODE = :YEARNO";
                lcSqlStatement = lcSqlStatement + " AND UPPER (BNR_DOCCODE) = 'RECEIPT'";
                lcSqlStatement = lcSqlStatement + " AND AXN_BNKRECCODE = BNRD_BNRCODE ";
                lcSqlStatement = lcSqlStatement + " AND AXN_BNKRECSLNO = BNRD_AXNSLNO";
                lcSqlStatement = lcSqlStatement + " AND AXN_ACCOUNTDETAILID = M_ACCESS_SUBLEDGER.SMU_SLNO";
                // NOT wraps the whole comparison of the total DR and total CR amounts, so this
                // branch keeps only rows for which neither the unequal-totals test nor the
                // equal-totals-with-no-matching-record test holds.
                lcSqlStatement = lcSqlStatement + " AND NOT ((SELECT SUM (AXN_AMTFC) FROM T_ACCOUNTDETAIL WHERE AXN_TYPE = 'DR') <> (SELECT SUM (AXN_AMTFC) FROM T_ACCOUNTDETAIL WHERE AXN_TYPE = 'CR')";
                lcSqlStatement = lcSqlStatement + " OR ((SELECT SUM (AXN_AMTFC) FROM T_ACCOUNTDETAIL WHERE AXN_TYPE = 'DR') = ";
                lcSqlStatement = lcSqlStatement + "(SELECT SUM (AXN_AMTFC) FROM T_ACCOUNTDETAIL  WHERE AXN_TYPE = 'CR')";
                lcSqlStatement = lcSqlStatement + "     AND AXN_ACCOUNTDETAILID ";
                lcSqlStatement = lcSqlStatement + "             = (SELECT SM_CODE ";
                lcSqlStatement = lcSqlStatement + "                  FROM M_ACCESS_SUBLEDGER SUBL WHERE SUBL.SMU_UNAME = M_ACCESS_SUBLEDGER.SMU_UNAME) ";
                lcSqlStatement = lcSqlStatement + "     AND NOT EXISTS ";
                lcSqlStatement = lcSqlStatement + "             (SELECT 'x' ";
                lcSqlStatement = lcSqlStatement + "                FROM T_ACCOUNTDETAIL, T_BANKRECONCILE ";
                lcSqlStatement = lcSqlStatement + "               WHERE     AXN_BNKRECCODE = BNR_CODE ";
                lcSqlStatement = lcSqlStatement + "                     AND AXN_BNKRECSLNO = BNR_SLNO ";
                lcSqlStatement = lcSqlStatement + "                     AND FININDCODE = :FIRMNO";
                lcSqlStatement = lcSqlStatement + "                     AND YEARCODE = :YEARNO";
                lcSqlStatement = lcSqlStatement + "                     AND M_ACCESS_SUBLEDGER.SMU_UNAME = M_ACCESS_SUBLEDGER.SMU_UNAME ";
                lcSqlStatement = lcSqlStatement + "                     AND BNR_MATCHINGCODE = T_BANKRECONCILE.BNR_CODE ";
                lcSqlStatement = lcSqlStatement + "                     AND BNR_MATCHINGSLNO = T_BANKRECONCILE.BNR_SLNO)))";
                lcSqlStatement = lcSqlStatement + " AND (BNR_CODE, BNR_SLNO) NOT IN";
                lcSqlStatement = lcSqlStatement + "     (SELECT AXN_BNKRECCODE, AXN_BNKRECSLNO ";
                lcSqlStatement = lcSqlStatement + "        FROM T_ACCOUNTDETAIL WHERE AXN_TYPE IN ('TDSRCV'))) ";
                // The receipt, firm, year and subledger joins are repeated for the outer query
                // after the matching-code subquery closes.
                lcSqlStatement = lcSqlStatement + " AND FININDCODE = :FIRMNO";
                lcSqlStatement = lcSqlStatement + " AND YEARCODE = :YEARNO";
                lcSqlStatement = lcSqlStatement + " AND UPPER (BNR_DOCCODE) = 'RECEIPT'";
                lcSqlStatement = lcSqlStatement + " AND AXN_BNKRECCODE = BNRD_BNRCODE";
                lcSqlStatement = lcSqlStatement + " AND AXN_BNKRECSLNO = BNRD_AXNSLNO";
                lcSqlStatement = lcSqlStatement + " AND AXN_ACCOUNTDETAILID = M_ACCESS_SUBLEDGER.SMU_SLNO ";
                // Every non-aggregated column in the select list must appear here. Otherwise
                // Oracle rejects the statement with a not-a-GROUP-BY-expression error.
                lcSqlStatement = lcSqlStatement + " GROUP BY RTRIM (ACT_NAME)";
                lcSqlStatement = lcSqlStatement + ", T_BANKRECONCILE.BNR_BANKDATE";
                lcSqlStatement = lcSqlStatement + ", M_ACCESS_SUBLEDGER.SMU_UNAME, CLIENT_MAPPING.ACT_COMPANY, CLIENT_MAPPING_COMPANY.COMPANY";
                lcSqlStatement = lcSqlStatement + ", AXN_TYPE";
                lcSqlStatement = lcSqlStatement + ", AXN_CODE";
                lcSqlStatement = lcSqlStatement + ", NR_RECEIPTDT";
                lcSqlStatement = lcSqlStatement + " ,CLIENT_MAPPING.ACT_COMPANY";
                lcSqlStatement = lcSqlStatement + ", NRD_INVNO";
                lcSqlStatement = lcSqlStatement + ", AXN_DOCTYPE_PARENT";
                lcSqlStatement = lcSqlStatement + ", NR_RECEIPTNO ";
                // Orders by mapped company, then by the earliest match date within each group,
                // then by subledger and account code. A null ACT_COMPANY sorts last under Oracle's
                // default ascending order.
                lcSqlStatement = lcSqlStatement + " ORDER BY CLIENT_MAPPING.ACT_COMPANY";
                lcSqlStatement = lcSqlStatement + ", MIN (AXN_MATCHDATE), M_ACCESS_SUBLEDGER.SMU_UNAME, AXN_CODE";

                // The adapter runs the text as its SelectCommand on the shared connection, and
                // Fill works on that open connection without reopening it.
                OracleDataAdapter loDataadapter = new OracleDataAdapter(lcSqlStatement, loLdcommon.gcConn);
                // ODP.NET binds positionally by default. Binding by name lets the two parameters
                // serve every repeated :FIRMNO and :YEARNO placeholder.
                loDataadapter.SelectCommand.BindByName = true;
                loDataadapter.SelectCommand.Parameters.Add("FIRMNO", loLdcommon.gcFirmnumber);
                loDataadapter.SelectCommand.Parameters.Add("YEARNO", loLdcommon.gnFinancialyear);
                // The adapter is kept on the shared object, and the fill goes through that stored
                // reference, so later code holding loLdcommon can reach the same adapter and
                // command.
                loLdcommon.moDataadapter = loDataadapter;

                loLdcommon.moDataadapter.Fill(loDataTable);
                tccomperesingextarac = String.Empty;

                // Walks every returned row, rewriting only VOUCHERNO. On an empty result the loop
                // does not run and the success message reports 0 records.
                for (tnbar = 0; tnbar <= loDataTable.Rows.Count - 1; tnbar++)
                {
                    // ACT_COMPANY comes from an outer join. A null there is skipped and the row
                    // keeps the text built by the query.
                    if (loDataTable.Rows[tnbar]["ACT_COMPANY"] != DBNull.Value && Convert.ToInt16(loDataTable.Rows[tnbar]["ACT_COMPANY"]) == 1)
                    {
                        // Convert.ToInt16 throws if ACT_COMPANY falls outside the Int16 range, and
                        // that exception lands in the catch below. ConvertLLName returns null for
                        // blank input or when its own conversion fails.
                        tccomperesingextarac = ConvertLLName(Convert.ToString(loDataTable.Rows[tnbar]["VOUCHERNO"]), 1, loLdcommon);
                        loDataTable.Rows[tnbar]["VOUCHERNO"] = tccomperesingextarac;
                    }
                }

                // Marks the rewritten rows as Unchanged, so the table reports no pending edits for
                // the VOUCHERNO changes.
                loDataTable.AcceptChanges();

                // Set after the loop, this message replaces any error text ConvertLLName may have
                // written during a conversion.
                loLdcommon.gcErrormessage = "Successfully Completed. Number of Records Retrieved : " + loDataTable.Rows.Count.ToString();
                return loDataTable;
            }
            catch (Exception ex)
            {
                tnIndex = 0;
                // Pulls the first "line N" number from the stack trace, which is present only when
                // debug symbols are available. Without symbols the reported line stays 0.
                if (Regex.IsMatch(ex.StackTrace, "line \\d"))
                {
                    if (Regex.Match(ex.StackTrace, "line \\d").Index > 0)
                        tnIndex = Convert.ToInt32(Regex.Match(ex.StackTrace, "line (\\d+)").Groups[1].Value);
                }
                // The message names the exception and this method. The log call below also
                // receives the SQL text built so far, plus the firm and the user id joined with
                // the login IP address.
                loLdcommon.gcErrormessage = "Error at " + ex.Message + Environment.NewLine + "Error at " + System.Reflection.MethodBase.GetCurrentMethod().Name + " at line " + tnIndex;
                if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                loLdcommon.WriteToErrorLog("getCashBankRegister : " + System.Reflection.MethodBase.GetCurrentMethod().Name, ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, lcSqlStatement.ToString());
                return null;
            }
        }
        /// <summary>
        /// Builds a new string from every character of tcClientname after the first. Each character
        /// is uppercased and substituted through two fixed tables, with the first character
        /// selecting how the second table is rotated. The result is converted to proper case.
        /// Returns null for null, empty or whitespace input, and also on failure. On failure it
        /// additionally closes the shared connection and overwrites gcErrormessage.
        /// </summary>
        private string ConvertLLName(string tcClientname, int tnType, Ldcommon.ldclasslibrary loLdcommon)
        {
            Int32 tnIndex;
            try
            {
                String lcPropercase;
                String tcNumbers;
                String tcLetters;
                int tnResult;
                int tnLength;
                String tcCurrent;
                int loI;
                String tcString;
                // Starts as null, so input that skips the block below returns null rather than an
                // empty string.
                lcPropercase = null;
                tcNumbers = null;
                tcLetters = null;
                tnResult = 0;
                tnLength = 0;
                tnResult = 0;
                tnIndex = 0;
                tcString = null;
                loI = 0;

                if (!String.IsNullOrWhiteSpace(tcClientname))
                {
                    // tcLetters lists the characters to replace. A character found there at
                    // 1-based position k is replaced with position k of the rotated window built
                    // from tcNumbers.
                    tcLetters = "ڝڒޏﻎﺻﻘﻞڞoｙqｐｘｔｖｕｙｚẘｙｚMｉaｂᵉﬀfgｇﬁｇｊӏｍｇｏｉｏＶｑｒșｔｕｖｗｘｙｚ";
                    tcNumbers = "AＱＡＢCＤＥＦＧＨＩＪＫＬＭＮＯＰＱＲＳTＵＶＷＸＹＺｱＢｃａｂｯｲｴｭｬｪ";

                    // InStr is 1-based and returns 0 when the first input character is not in
                    // tcNumbers. In that case no rotation happens and the doubled table is used
                    // from its start.
                    tnResult = Strings.InStr(tcNumbers, tcClientname.Substring(0, 1), CompareMethod.Binary);
                    // Doubling lets a 59-character window taken from any start position wrap past
                    // the end of the table back to its beginning. If the first character is at
                    // position 5, the window is the doubled string from index 4.
                    tcNumbers = tcNumbers + tcNumbers;
                    if (tnResult > 0)
                        tcNumbers = tcNumbers.Substring(tnResult - 1, 59);

                    lcPropercase = "";
                    // Loop bounds are 1 to Len-1 over zero-based indexes, so the first character
                    // only keys the rotation and is never copied. An input of length 4 yields
                    // three output characters, taken from indexes 1, 2 and 3.
                    tnLength = Strings.Len(tcClientname) - 1;
                    for (loI = 1; loI <= tnLength; loI++)
                    {
                        tcCurrent = Strings.UCase(tcClientname.Substring(loI, 1));
                        // The lookup uses a binary, case-sensitive comparison after UCase.
                        // Characters not found in tcLetters pass through in their uppercased form.
                        tnIndex = Strings.InStr(tcLetters, tcCurrent, CompareMethod.Binary);
                        if (tnIndex != 0)
                            tcString = tcNumbers.Substring(tnIndex - 1, 1);
                        else
                            tcString = tcCurrent;
                        lcPropercase = lcPropercase + tcString;
                    }
                    // ProperCase capitalises the first letter of each word and lowercases the
                    // rest, so the uppercasing done in the loop only affects which table entries
                    // match.
                    lcPropercase = Strings.StrConv(lcPropercase, VbStrConv.ProperCase);
                }
                return lcPropercase;
            }
            catch (Exception ex)
            {
                // Same stack-trace line extraction as the query method. The log entry uses a fixed
                // method label and passes empty firm, user and SQL fields.
                tnIndex = 0;
                if (Regex.IsMatch(ex.StackTrace, "line \\d"))
                {
                    if (Regex.Match(ex.StackTrace, "line \\d").Index > 0)
                        tnIndex = Convert.ToInt32(Regex.Match(ex.StackTrace, "line (\\d+)").Groups[1].Value);
                }
                loLdcommon.gcErrormessage = "Error at " + ex.Message + Environment.NewLine + "Error at " + System.Reflection.MethodBase.GetCurrentMethod().Name + " at line " + tnIndex;
                // A conversion failure closes the connection shared with the caller while the
                // caller is still inside its row loop.
                if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                loLdcommon.WriteToErrorLog("getCashBankRegister : ConvertLLName", ex.StackTrace, loLdcommon.gcErrormessage, "", "", "");
                // The null return is written back into the row's VOUCHERNO by the caller, and the
                // caller's loop goes on to the remaining rows.
                return null;
            }
        }
    }
}
