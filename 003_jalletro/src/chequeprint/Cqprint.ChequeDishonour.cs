/*
 * Builds the dishonoured-cheque report for one firm and financial year: it checks the session's
 * connection and process bitness, reads the firm's year bounds and print template, validates the
 * requested dates, reads the company definition, then runs a three-part UNION ALL query over
 * acc_payrecon. Each returned row has its name and address fields either passed through CMON or
 * copied as text, and authorised rows get a printable UT_FIRMLOGO string built from the template.
 * Every failure path sets gcErrormessage on the shared session and returns null, closing the
 * connection where it is open; on success the connection is left open.
 */
using Ldcommon;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Data;
using System.Reflection;
using System.Text.RegularExpressions;

namespace chequeprint
{
  public partial class Cqprint
  {
    /// <summary>
    /// Returns null whenever no table is produced; callers should read loLdcommon.gcErrormessage to
    /// learn why, since the message is the only distinction between failure and an empty report.
    /// </summary>
    public DataTable Chequedishonour(ldclasslibrary loLdcommon, DateTime tdStartdate, DateTime tdEnddate, string tcClientcode)
    {
      // The connection must already be open; this method never opens it, and here it returns
      // without touching the connection.
      if (loLdcommon.gcConn.State != ConnectionState.Open)
      {
        loLdcommon.gcErrormessage = Strings.ggcCONNOTOPEN;
        return null;
      }
      // A 32-bit process on a 64-bit OS is refused before any query runs.
      if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
      {
        loLdcommon.gcErrormessage = Strings.ALDERIA_3BIT_ERROR;
        if (loLdcommon.gcConn.State == ConnectionState.Open)
          loLdcommon.gcConn.Close();
        return null;
      }
      DataTable loChequedata = new DataTable();
      // Declared outside the try so the catch block can log the last SQL text that was built.
      string lcSqlCmd = string.Empty;
      try
      {
        DataTable loFirmparam = new DataTable();
        lcSqlCmd = string.Empty;
        lcSqlCmd = "select gd_gparam.param_firmLogo as UT_FIRMLOGO,";
        lcSqlCmd += "gd_gparam.param_frmyear,";
        lcSqlCmd += "gd_gparam.param_toyear ";
        lcSqlCmd = lcSqlCmd + "from gd_gparam where firmcode='" + loLdcommon.gcFirmnumber + "' ";
        lcSqlCmd = lcSqlCmd + "and finyear = '" + loLdcommon.gcFinancialyear + "'";
        // The session's shared moDataadapter field is replaced by each query, so after the method
        // returns it holds the adapter of the last query run.
        loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlCmd, loLdcommon.gcConn);
        loLdcommon.moDataadapter.Fill(loFirmparam);
        if (loFirmparam.Rows.Count == 0)
        {
          loLdcommon.gcErrormessage = Strings.ALDERIA_FIRMLOGO_EMPTY_ERROR;
          if (loLdcommon.gcConn.State == ConnectionState.Open)
            loLdcommon.gcConn.Close();
          return null;
        }
        // Only a result of 1 lets the report continue; any other value closes the connection and
        // returns null without setting a message here.
        int lnDatecheck = loLdcommon.datecheck(tdStartdate, tdEnddate, Convert.ToDateTime(loFirmparam.Rows[0]["param_frmyear"]), Convert.ToDateTime(loFirmparam.Rows[0]["param_toyear"]));
        if (lnDatecheck != 1)
        {
          if (loLdcommon.gcConn.State == ConnectionState.Open)
            loLdcommon.gcConn.Close();
          return null;
        }
        DataTable loCompany = new DataTable();
        // Only the first returned row is read, both for the non-empty check and for cl_defn.
        lcSqlCmd = "select gd_gcompany.comp_desc as UT_COMPDESC," + "gd_gcompany.address1 as UT_ADDRESS1," + "gd_gcompany.address2 as UT_ADDRESS2," + "gd_gcompany.address3 as UT_ADDRESS3," + "gd_gcompany.comp_head as ut_comphead," + "exg_cldefn.cl_defn" + " from gd_gcompany,exg_cldefn where firmcode='" + loLdcommon.gcFirmnumber + "'" + " and FINYEAR='" + loLdcommon.gcFinancialyear + "'";
        loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlCmd, loLdcommon.gcConn);
        loLdcommon.moDataadapter.Fill(loCompany);
        if (loCompany.Rows.Count == 0)
        {
          loLdcommon.gcErrormessage = Strings.ALDERIA_COMP_EMPTY_ERROR;
          if (loLdcommon.gcConn.State == ConnectionState.Open)
            loLdcommon.gcConn.Close();
          return null;
        }
        string lcClienttable = string.Empty;
        // Convert.ToUInt32 throws on a null or negative cl_defn, which lands in the catch block.
        // The chosen table name is used only inside the fallback logo text below; for example
        // cl_defn 6 gives acc_guarantor, 5 gives clientmaster and 3 gives acc_borrower.
        switch (Convert.ToUInt32(loCompany.Rows[0]["cl_defn"]))
        {
          case 2:
          case 6:
          case 7:
          case 10:
          case 11:
            lcClienttable = "acc_guarantor";
            break;
          case 5:
            lcClienttable = "clientmaster";
            break;
          default:
            lcClienttable = "acc_borrower";
            break;
        }
        string lcBranchfilter = string.Empty;
        // Branch restriction applies only to branch ids starting with "B" other than "BRHO"; an
        // empty gcBranchid makes Substring throw and ends in the catch block.
        if (loLdcommon.gcBranchid.Substring(0, 1) == "B" && loLdcommon.gcBranchid != "BRHO")
        {
          if (loLdcommon.gnSubho == 1)
          {
            lcBranchfilter = " INNER JOIN gd_subbranch ON gd_subbranch.branch_Code = acc_loanapplication.branch_code AND gd_subbranch.subbranch_id IN (";
            // The sub-branch list is read up to the first blank entry after the first one: with
            // gaSubbranchho of {"S1","S2",""}, the loop emits 'S1', a comma, 'S2', then sees the
            // blank and closes with ")", giving IN ('S1','S2').
            for (int index = 0; index <= loLdcommon.gaSubbranchho.Length - 1; ++index)
            {
              lcBranchfilter = lcBranchfilter + "'" + loLdcommon.gaSubbranchho[index] + "'";
              if (index + 1 <= loLdcommon.gaSubbranchho.Length - 1)
              {
                if (loLdcommon.gaSubbranchho[index + 1].Trim() != string.Empty)
                {
                  lcBranchfilter += ",";
                }
                else
                {
                  lcBranchfilter += ")";
                  break;
                }
              }
            }
            if (loLdcommon.gnFamilyfilter == 1 || loLdcommon.gnSubFamilyfilter == 1 || (loLdcommon.gnDealerfilter == 1 || loLdcommon.gnTeamleaderfilter == 1) || (loLdcommon.gnIntroducerfilter == 1 || loLdcommon.gnRelationshipfilter == 1 || loLdcommon.gnCurDealerfilter == 1))
            {
              lcBranchfilter += " WHERE ";
              for (int index = 0; index <= loLdcommon.gaSubbranchcode.Length - 1; ++index)
              {
                // Only one column is used for every entry, chosen by the first set flag in this
                // order: family, subfamily, dealer, current dealer, team leader, introducer,
                // otherwise relationship_code.
                if (loLdcommon.gnFamilyfilter == 1)
                  lcBranchfilter = lcBranchfilter + " family_code='" + loLdcommon.gaSubbranchcode[index] + "'";
                else if (loLdcommon.gnSubFamilyfilter == 1)
                  lcBranchfilter = lcBranchfilter + " subfamily_code='" + loLdcommon.gaSubbranchcode[index] + "'";
                else if (loLdcommon.gnDealerfilter == 1)
                  lcBranchfilter = lcBranchfilter + " dealer_code='" + loLdcommon.gaSubbranchcode[index] + "'";
                else if (loLdcommon.gnCurDealerfilter == 1)
                  lcBranchfilter = lcBranchfilter + " CurDealer_code='" + loLdcommon.gaSubbranchcode[index] + "'";
                else if (loLdcommon.gnTeamleaderfilter == 1)
                  lcBranchfilter = lcBranchfilter + " teamleader_code='" + loLdcommon.gaSubbranchcode[index] + "'";
                else if (loLdcommon.gnIntroducerfilter == 1)
                  lcBranchfilter = lcBranchfilter + " introducer_code='" + loLdcommon.gaSubbranchcode[index] + "'";
                else
                  lcBranchfilter = lcBranchfilter + " acc_loanapplication.relationship_code='" + loLdcommon.gaSubbranchcode[index] + "'";
                // Same blank-terminated list rule as the sub-branch loop above.
                if (index + 1 <= loLdcommon.gaSubbranchcode.Length - 1)
                {
                  if (loLdcommon.gaSubbranchcode[index + 1].Trim() != string.Empty)
                  {
                    lcBranchfilter += ",";
                  }
                  else
                  {
                    lcBranchfilter += ")";
                    break;
                  }
                }
              }
            }
          }
          else
            lcBranchfilter = " where acc_loanapplication.branch_code='" + loLdcommon.gcBranchcode + "'";
        }
        // Oracle returns these unquoted aliases in upper case; later lookups such as "ut_printed"
        // still work because DataTable column lookup falls back to a case-insensitive match.
        // UT_FIRMLOGO is selected as a typed null so the filled table has a string column the row
        // loop can write into; ut_postdate takes date2 when present, otherwise doc_date.
        string lcColumns = "SELECT DISTINCT acc_payrecon.recon_Code as UT_ACNO," + "acc_payrecon.cl_code as UT_CLCODE," + "acc_payrecon.amount as UT_AMT," + "TO_NUMBER(acc_payrecon.bank_code) as UT_BKACNO," + "acc_payrecon.doc_date || '-' || acc_payrecon.doc_no as UT_CHQNO," + "acc_Payrecon.DATE2 as UT_CHQDT," + "acc_payrecon.chq_no as UT_CHQNOO," + "gd_bank.bank_shortname as UT_BKNAME," + "gd_bankbr.bankbr_shortname as ut_brhname," + "(case when acc_Payrecon.date2 is not null then  acc_Payrecon.date2 else acc_payrecon.doc_date end) as  ut_postdate," + "acc_payrecon.remarks as ut_remarks," + "acc_payrecon.finyear as ut_year," + "acc_payrecon.firmcode as ut_firmcode," + "acc_payrecon.pbr_code as ut_pbrcode," + "acc_payrecon.trans_code as ut_trancode," + "acc_payrecon.trans_type as ut_trantype," + "acc_payrecon.recon_type as ut_recontype," + "acc_loandetails.effdt001 as ut_effdt001," + "acc_borrower.firstname as ut_fname," + "acc_borrower.lastname as ut_lname," + "acc_borrower.ADDR1 as ut_add1," + "acc_borrower.addr2 as ut_add2," + "acc_borrower.addr3 as ut_add3," + "acc_borrower.city_code || ' - ' || TO_CHAR(acc_borrower.zip) as ut_city," + "acc_borrower.phone as ut_tele," + "acc_loanapplication.loan_officer as ut_loanoff," + "gd_bank.bank_address1 as ut_bankadd1," + "gd_bank.bank_address2 as ut_bankadd2," + "gd_bank.bank_address3 as ut_bankadd3," + "gd_bank.bank_city as ut_city," + "acc_payrecon.authorised_ind as ut_autho," + "acc_payrecon.chq_printed_ind ut_printed," + "CAST(NULL AS VARCHAR2(4000)) as UT_FIRMLOGO ";
        lcSqlCmd = string.Empty;
        lcSqlCmd += lcColumns;
        // The first part uses an INNER JOIN on acc_loanapplication, so it keeps only payment rows
        // that have a loan application for the same client and firm.
        lcSqlCmd += "FROM acc_payrecon INNER JOIN acc_loanapplication ON acc_loanapplication.cl_code = acc_payrecon.cl_code AND acc_loanapplication.firmcode = acc_payrecon.firmcode ";
        lcSqlCmd += "LEFT OUTER JOIN gd_bank ON TO_NUMBER(gd_bank.bank_code) = acc_payrecon.bank_code AND gd_bank.firmcode = acc_payrecon.firmcode AND gd_bank.finyear = acc_payrecon.finyear ";
        lcSqlCmd += "LEFT OUTER JOIN gd_bankbr ON acc_payrecon.bankbr_code = gd_bankbr.bankbr_code AND acc_payrecon.firmcode = gd_bankbr.firmcode AND acc_payrecon.bank_code = gd_bankbr.bank_code AND acc_payrecon.finyear = gd_bankbr.finyear ";
        lcSqlCmd += "LEFT OUTER JOIN acc_loandetails ON acc_payrecon.cl_code = acc_loandetails.cl_code AND acc_payrecon.firmcode = acc_loandetails.firmcode AND acc_payrecon.finyear = acc_loandetails.finyear ";
        lcSqlCmd += "left outer join acc_borrower on acc_borrower.cl_code = acc_payrecon.cl_code and acc_borrower.firmcode = acc_payrecon.firmcode ";
        lcSqlCmd = lcSqlCmd + "WHERE acc_payrecon.firmcode='" + loLdcommon.gcFirmnumber + "'";
        // Financial year is compared unquoted from the numeric gnFinancialyear, while the earlier
        // lookups used the quoted string gcFinancialyear.
        lcSqlCmd = lcSqlCmd + " AND acc_payrecon.finyear = " + loLdcommon.gnFinancialyear + " ";
        // Dates are written into the SQL as text in dd/MMM/yyyy form, so the month abbreviation
        // follows the current culture.
        lcSqlCmd = lcSqlCmd + " AND acc_payrecon.date2 >= '" + tdStartdate.ToString("dd/MMM/yyyy") + "'";
        lcSqlCmd = lcSqlCmd + " AND acc_payrecon.date2 <= '" + tdEnddate.ToString("dd/MMM/yyyy") + "'";
        lcSqlCmd += " AND acc_payrecon.date2 is not null";
        lcSqlCmd += " AND acc_payrecon.date2 is not null";
        if (!string.IsNullOrEmpty(tcClientcode))
        {
          // The placeholder compares against the upper-cased column; the bound value itself is
          // sent unchanged.
          lcSqlCmd += " AND UPPER(acc_payrecon.cl_code) = :tcClientcode";
        }
        lcSqlCmd += " AND acc_payrecon.recon_code LIKE 'CHQ%'";
        lcSqlCmd += " AND acc_payrecon.chq_return_ind = 'Y'";
        lcSqlCmd += " AND acc_payrecon.caneled_ind = 'N'";
        lcSqlCmd += " AND acc_payrecon.amount_banktype <> '02'";
        lcSqlCmd += " AND acc_payrecon.authorisedby = 'MANUAL ENTRY'";
        lcSqlCmd = lcSqlCmd + " " + lcBranchfilter;
        // UNION ALL keeps rows that appear in more than one part; DISTINCT acts only within each
        // part.
        lcSqlCmd += " UNION ALL ";
        lcSqlCmd += lcColumns;
        // The second part left-joins every lookup table, so payment rows without a loan
        // application still appear, with null joined columns.
        lcSqlCmd += "FROM acc_payrecon LEFT OUTER JOIN acc_loandetails ON (acc_payrecon.cl_code = acc_loandetails.cl_code AND acc_payrecon.firmcode = acc_loandetails.firmcode AND acc_payrecon.finyear = acc_loandetails.finyear) ";
        lcSqlCmd += "LEFT OUTER JOIN acc_borrower ON (acc_borrower.cl_code = acc_payrecon.cl_code AND acc_borrower.firmcode = acc_payrecon.firmcode) ";
        lcSqlCmd += "LEFT OUTER JOIN acc_loanapplication ON (acc_loanapplication.cl_code = acc_payrecon.cl_code AND acc_loanapplication.firmcode = acc_payrecon.firmcode) ";
        lcSqlCmd += "LEFT OUTER JOIN gd_bank ON (TO_NUMBER(gd_bank.bank_code) = acc_payrecon.bank_code AND gd_bank.firmcode = acc_payrecon.firmcode AND gd_bank.finyear = acc_payrecon.finyear) ";
        lcSqlCmd += "LEFT OUTER JOIN gd_bankbr ON (acc_payrecon.bankbr_code = gd_bankbr.bankbr_code AND acc_payrecon.firmcode = gd_bankbr.firmcode AND acc_payrecon.bank_code = gd_bankbr.bank_code AND acc_payrecon.finyear = gd_bankbr.finyear) ";
        lcSqlCmd = lcSqlCmd + "WHERE acc_payrecon.firmcode='" + loLdcommon.gcFirmnumber + "'";
        lcSqlCmd = lcSqlCmd + " AND acc_payrecon.finyear = " + loLdcommon.gnFinancialyear + " ";
        lcSqlCmd += " AND acc_payrecon.authorised_ind = 'F'";
        lcSqlCmd += " AND acc_payrecon.chq_return_ind = 'N'";
        lcSqlCmd += " AND acc_payrecon.caneled_ind = 'N'";
        lcSqlCmd = lcSqlCmd + " AND acc_payrecon.date2 >= '" + tdStartdate.ToString("dd/MMM/yyyy") + "'";
        lcSqlCmd = lcSqlCmd + " AND acc_payrecon.date2 <= '" + tdEnddate.ToString("dd/MMM/yyyy") + "'";
        lcSqlCmd += " AND acc_payrecon.date2 is not null";
        lcSqlCmd += " AND acc_payrecon.date2 is not null";
        if (!string.IsNullOrEmpty(tcClientcode))
        {
          lcSqlCmd += " AND UPPER(acc_payrecon.cl_code) = :tcClientcode";
        }
        lcSqlCmd += " AND acc_payrecon.recon_code LIKE 'CHQ%'";
        lcSqlCmd += " AND acc_payrecon.chq_return_ind = 'Y'";
        lcSqlCmd += " AND acc_payrecon.caneled_ind = 'N'";
        lcSqlCmd += " AND acc_payrecon.amount_banktype <> '02'";
        lcSqlCmd = lcSqlCmd + " AND acc_payrecon.authorisedby = 'MANUAL ENTRY'" + lcBranchfilter + " ";
        lcSqlCmd += " UNION ALL ";
        lcSqlCmd += lcColumns;
        lcSqlCmd += "FROM acc_payrecon LEFT OUTER JOIN acc_loandetails ON (acc_payrecon.cl_code = acc_loandetails.cl_code AND acc_payrecon.firmcode = acc_loandetails.firmcode AND acc_payrecon.finyear = acc_loandetails.finyear) ";
        lcSqlCmd += "LEFT OUTER JOIN acc_borrower ON (acc_borrower.cl_code = acc_payrecon.cl_code AND acc_borrower.firmcode = acc_payrecon.firmcode) ";
        lcSqlCmd += "LEFT OUTER JOIN acc_loanapplication ON (acc_loanapplication.cl_code = acc_payrecon.cl_code AND acc_loanapplication.firmcode = acc_payrecon.firmcode) ";
        lcSqlCmd += "LEFT OUTER JOIN gd_bank ON (TO_NUMBER(gd_bank.bank_code) = acc_payrecon.bank_code AND gd_bank.firmcode = acc_payrecon.firmcode AND gd_bank.finyear = acc_payrecon.finyear) ";
        lcSqlCmd += "LEFT OUTER JOIN gd_bankbr ON (acc_payrecon.bankbr_code = gd_bankbr.bankbr_code AND acc_payrecon.firmcode = gd_bankbr.firmcode AND acc_payrecon.bank_code = gd_bankbr.bank_code AND acc_payrecon.finyear = gd_bankbr.finyear) ";
        lcSqlCmd = lcSqlCmd + "WHERE acc_payrecon.firmcode='" + loLdcommon.gcFirmnumber + "'";
        lcSqlCmd = lcSqlCmd + " AND acc_payrecon.finyear = " + loLdcommon.gnFinancialyear + " ";
        // The third part has only an upper date bound and no client code filter, so it reaches
        // back to the start of the financial year for every client.
        lcSqlCmd = lcSqlCmd + " AND acc_payrecon.date2 <= '" + tdEnddate.ToString("dd/MMM/yyyy") + "'";
        lcSqlCmd += " AND acc_payrecon.recon_code LIKE 'CHQ%' ";
        // The branch filter is reused with its column rewritten to acc_payrecon.branch_code, since
        // this part's filter applies to the payment row's own branch.
        lcSqlCmd += lcBranchfilter.Replace("acc_loanapplication.branch_code", "acc_payrecon.branch_code");
        lcSqlCmd += " AND acc_payrecon.chq_return_ind = 'Y'";
        lcSqlCmd += " AND acc_payrecon.caneled_ind = 'N'";
        lcSqlCmd += " AND acc_payrecon.amount_banktype <> '02'";
        lcSqlCmd += " AND acc_payrecon.authorisedby = 'MANUAL ENTRY'";
        // Ordering applies to the whole union, by the post date computed in each part.
        lcSqlCmd += " ORDER BY ut_postdate";
        loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlCmd, loLdcommon.gcConn);
        // Name binding lets the single tcClientcode parameter satisfy the placeholder in both the
        // first and second parts; positional binding would expect one parameter per occurrence.
        loLdcommon.moDataadapter.SelectCommand.BindByName = true;
        if (!string.IsNullOrEmpty(tcClientcode))
          loLdcommon.moDataadapter.SelectCommand.Parameters.Add("tcClientcode", tcClientcode);
        loLdcommon.moDataadapter.Fill(loChequedata);
        // An empty result is reported through the message and a null return, with the connection
        // closed.
        if (loChequedata.Rows.Count == 0)
        {
          if (loLdcommon.gcConn.State == ConnectionState.Open)
            loLdcommon.gcConn.Close();
          loLdcommon.gcErrormessage = "No Records Found";
          return null;
        }
        string lcFirstname = string.Empty;
        string lcLastname = string.Empty;
        string lcAddress1 = string.Empty;
        string lcAddress2 = string.Empty;
        string lcFirmlogo;
        for (int index = 0; index <= loChequedata.Rows.Count - 1; ++index)
        {
          // A null ut_printed makes Convert.ToInt32 throw, which ends in the catch block and
          // returns null for the whole report.
          if (Convert.ToInt32(loChequedata.Rows[index]["ut_printed"]) == 1)
          {
            lcFirstname = CMON(loChequedata.Rows[index]["ut_fname"].ToString(), 1, loLdcommon);
            lcLastname = CMON(loChequedata.Rows[index]["ut_lname"].ToString(), 1, loLdcommon);
            lcAddress1 = CMON(loChequedata.Rows[index]["ut_add1"].ToString(), 1, loLdcommon);
            lcAddress2 = CMON(loChequedata.Rows[index]["ut_add2"].ToString(), 1, loLdcommon);
          }
          else
          {
            // Convert.ToString turns database nulls into empty strings, so after this loop these
            // four columns never hold DBNull.
            lcFirstname = Convert.ToString(loChequedata.Rows[index]["ut_fname"]);
            lcLastname = Convert.ToString(loChequedata.Rows[index]["ut_lname"]);
            lcAddress1 = Convert.ToString(loChequedata.Rows[index]["ut_add1"]);
            lcAddress2 = Convert.ToString(loChequedata.Rows[index]["ut_add2"]);
          }
          loChequedata.Rows[index]["ut_fname"] = lcFirstname;
          loChequedata.Rows[index]["ut_lname"] = lcLastname;
          loChequedata.Rows[index]["ut_add1"] = lcAddress1;
          loChequedata.Rows[index]["ut_add2"] = lcAddress2;
          // Only rows whose authorised indicator is "F" after trimming get a UT_FIRMLOGO value;
          // others keep the null from the query.
          if (Convert.ToString(loChequedata.Rows[index]["ut_autho"]).Trim() == "F")
          {
            if (loFirmparam.Rows.Count == 0 || string.IsNullOrWhiteSpace(Convert.ToString(loFirmparam.Rows[0]["UT_FIRMLOGO"])))
            {
              // Fallback when the firm has no template. For firm code F1 with cl_defn 5 the text
              // reads TEXT;F1clientmaster, then the cheque date, second address line and amount,
              // then clientmaster twice, each on a new line after a semicolon. The amount goes
              // through double, so 1500.00 prints as 1500.
              loChequedata.Rows[index]["UT_FIRMLOGO"] = ("TEXT;" + Convert.ToString(loChequedata.Rows[index]["ut_firmcode"]).Trim() + lcClienttable + "\n;" + Convert.ToString(loChequedata.Rows[index]["ut_chqdt"]).Trim() + "\n;" + Convert.ToString(loChequedata.Rows[index]["ut_add2"]).Trim() + "\n;" + Convert.ToString(Convert.ToDouble(loChequedata.Rows[index]["UT_AMT"])) + "\n;" + lcClienttable + "\n;" + lcClienttable).Replace("\r\n", "\n").Replace("\n\r", "\n").Replace("\r", "\n");
            }
            else
            {
              // Each placeholder is matched together with the newline that follows it, so the
              // value replaces the line break too. Matching runs before line endings are
              // normalised, so a placeholder followed by a carriage return is left in place.
              lcFirmlogo = Convert.ToString(loFirmparam.Rows[0]["UT_FIRMLOGO"]).Replace("XXAMTXX\n", Convert.ToString(loChequedata.Rows[index]["UT_AMT"]).Trim());
              lcFirmlogo = lcFirmlogo.Replace("XXNAMEXX\n", Convert.ToString(loChequedata.Rows[index]["ut_bankadd1"]).Trim());
              lcFirmlogo = lcFirmlogo.Replace("XXBROKENINTERESTXX\n", Convert.ToString(loChequedata.Rows[index]["ut_add2"]).Trim());
              lcFirmlogo = lcFirmlogo.Replace("XXDATEXX\n", Convert.ToString(loChequedata.Rows[index]["ut_chqdt"]));
              // All CR and CRLF forms are reduced to LF so the stored text uses one line-ending
              // style.
              loChequedata.Rows[index]["UT_FIRMLOGO"] = lcFirmlogo.Replace("\r\n", "\n").Replace("\n\r", "\n").Replace("\r", "\n");
            }
          }
        }
        // Success leaves the connection open, unlike every failure path.
        loLdcommon.gcErrormessage = "Report Generated SuccessFully. No Of Records - " + loChequedata.Rows.Count.ToString();
        return loChequedata;
      }
      catch (Exception ex)
      {
        int number = 0;
        // Takes the first ".cs:line N" entry in the stack trace, which is the innermost frame with
        // line information; when the trace carries no line numbers, the logged number stays 0.
        if (Regex.IsMatch(ex.StackTrace, "\\.cs:line\\s\\d+"))
        {
          Match lineMatch = Regex.Match(ex.StackTrace, "\\.cs:line\\s\\d+");
          if (lineMatch.Index > 0)
            number = Convert.ToInt32(Regex.Match(lineMatch.Value, "\\d+").Value);
        }
        loLdcommon.gcErrormessage = "Error Message : " + ex.Message + Environment.NewLine + "Error in Method : " + MethodBase.GetCurrentMethod().Name + "and Line No : " + number;
        // The log receives the last SQL string assigned, which may be a partly built query if the
        // failure happened during construction.
        loLdcommon.WriteToErrorLog(this.GetType().FullName, ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, lcSqlCmd);
        if (loLdcommon.gcConn.State == ConnectionState.Open)
          loLdcommon.gcConn.Close();
        return null;
      }
    }
  }
}
