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
    public DataTable Chequedishonour(ldclasslibrary loLdcommon, DateTime tdStartdate, DateTime tdEnddate, string tcClientcode)
    {
      if (loLdcommon.gcConn.State != ConnectionState.Open)
      {
        loLdcommon.gcErrormessage = Strings.ggcCONNOTOPEN;
        return (DataTable) null;
      }
      if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
      {
        loLdcommon.gcErrormessage = Strings.ALDERIA_3BIT_ERROR;
        if (loLdcommon.gcConn.State == ConnectionState.Open)
          loLdcommon.gcConn.Close();
        return (DataTable) null;
      }
      DataTable dataTable1 = new DataTable();
      string PsSql1 = string.Empty;
      try
      {
        DataTable dataTable2 = new DataTable();
        PsSql1 = string.Empty;
        PsSql1 = "select gd_gparam.param_firmLogo as UT_FIRMLOGO,";
        PsSql1 += "gd_gparam.param_frmyear,";
        PsSql1 += "gd_gparam.param_toyear ";
        PsSql1 = PsSql1 + "from gd_gparam where firmcode='" + loLdcommon.gcFirmnumber + "' ";
        PsSql1 = PsSql1 + "and finyear = '" + loLdcommon.gcFinancialyear + "'";
        loLdcommon.moDataadapter = new OracleDataAdapter(PsSql1, loLdcommon.gcConn);
        loLdcommon.moDataadapter.Fill(dataTable2);
        if (dataTable2.Rows.Count == 0)
        {
          loLdcommon.gcErrormessage = Strings.ALDERIA_FIRMLOGO_EMPTY_ERROR;
          if (loLdcommon.gcConn.State == ConnectionState.Open)
            loLdcommon.gcConn.Close();
          return (DataTable) null;
        }
        int Parameter_size1 = loLdcommon.datecheck(tdStartdate, tdEnddate, Convert.ToDateTime(dataTable2.Rows[0]["param_frmyear"]), Convert.ToDateTime(dataTable2.Rows[0]["param_toyear"]));
        if (Parameter_size1 != 1)
        {
          if (loLdcommon.gcConn.State == ConnectionState.Open)
            loLdcommon.gcConn.Close();
          return (DataTable) null;
        }
        DataTable dataTable3 = new DataTable();
        PsSql1 = "select gd_gcompany.comp_desc as UT_COMPDESC," + "gd_gcompany.address1 as UT_ADDRESS1," + "gd_gcompany.address2 as UT_ADDRESS2," + "gd_gcompany.address3 as UT_ADDRESS3," + "gd_gcompany.comp_head as ut_comphead," + "exg_cldefn.cl_defn" + " from gd_gcompany,exg_cldefn where firmcode='" + loLdcommon.gcFirmnumber + "'" + " and FINYEAR='" + loLdcommon.gcFinancialyear + "'";
        loLdcommon.moDataadapter = new OracleDataAdapter(PsSql1, loLdcommon.gcConn);
        loLdcommon.moDataadapter.Fill(dataTable3);
        if (dataTable3.Rows.Count == 0)
        {
          loLdcommon.gcErrormessage = Strings.ALDERIA_COMP_EMPTY_ERROR;
          if (loLdcommon.gcConn.State == ConnectionState.Open)
            loLdcommon.gcConn.Close();
          return (DataTable) null;
        }
        string str2 = string.Empty;
        switch (Convert.ToUInt32(dataTable3.Rows[0]["cl_defn"]))
        {
          case 2:
          case 6:
          case 7:
          case 10:
          case 11:
            str2 = "acc_guarantor";
            break;
          case 5:
            str2 = "clientmaster";
            break;
          default:
            str2 = "acc_borrower";
            break;
        }
        string empty2 = string.Empty;
        if (loLdcommon.gcBranchid.Substring(0, 1) == "B" && loLdcommon.gcBranchid != "BRHO")
        {
          if (loLdcommon.gnSubho == 1)
          {
            empty2 = " INNER JOIN gd_subbranch ON gd_subbranch.branch_Code = acc_loanapplication.branch_code AND gd_subbranch.subbranch_id IN (";
            for (int index = 0; index <= loLdcommon.gaSubbranchho.Length - 1; ++index)
            {
              empty2 = empty2 + "'" + loLdcommon.gaSubbranchho[index] + "'";
              if (index + 1 <= loLdcommon.gaSubbranchho.Length - 1)
              {
                if (loLdcommon.gaSubbranchho[index + 1].Trim() != string.Empty)
                {
                  empty2 += ",";
                }
                else
                {
                  empty2 += ")";
                  break;
                }
              }
            }
            if (loLdcommon.gnFamilyfilter == 1 || loLdcommon.gnSubFamilyfilter == 1 || (loLdcommon.gnDealerfilter == 1 || loLdcommon.gnTeamleaderfilter == 1) || (loLdcommon.gnIntroducerfilter == 1 || loLdcommon.gnRelationshipfilter == 1 || loLdcommon.gnCurDealerfilter == 1))
            {
              empty2 += " WHERE ";
              for (int index = 0; index <= loLdcommon.gaSubbranchcode.Length - 1; ++index)
              {
                if (loLdcommon.gnFamilyfilter == 1)
                  empty2 = empty2 + " family_code='" + loLdcommon.gaSubbranchcode[index] + "'";
                else if (loLdcommon.gnSubFamilyfilter == 1)
                  empty2 = empty2 + " subfamily_code='" + loLdcommon.gaSubbranchcode[index] + "'";
                else if (loLdcommon.gnDealerfilter == 1)
                  empty2 = empty2 + " dealer_code='" + loLdcommon.gaSubbranchcode[index] + "'";
                else if (loLdcommon.gnCurDealerfilter == 1)
                  empty2 = empty2 + " CurDealer_code='" + loLdcommon.gaSubbranchcode[index] + "'";
                else if (loLdcommon.gnTeamleaderfilter == 1)
                  empty2 = empty2 + " teamleader_code='" + loLdcommon.gaSubbranchcode[index] + "'";
                else if (loLdcommon.gnIntroducerfilter == 1)
                  empty2 = empty2 + " introducer_code='" + loLdcommon.gaSubbranchcode[index] + "'";
                else
                  empty2 = empty2 + " acc_loanapplication.relationship_code='" + loLdcommon.gaSubbranchcode[index] + "'";
                if (index + 1 <= loLdcommon.gaSubbranchcode.Length - 1)
                {
                  if (loLdcommon.gaSubbranchcode[index + 1].Trim() != string.Empty)
                  {
                    empty2 += ",";
                  }
                  else
                  {
                    empty2 += ")";
                    break;
                  }
                }
              }
            }
          }
          else
            empty2 = " where acc_loanapplication.branch_code='" + loLdcommon.gcBranchcode + "'";
        }
        string lcColumns = "SELECT DISTINCT acc_payrecon.recon_Code as UT_ACNO," + "acc_payrecon.cl_code as UT_CLCODE," + "acc_payrecon.amount as UT_AMT," + "TO_NUMBER(acc_payrecon.bank_code) as UT_BKACNO," + "acc_payrecon.doc_date || '-' || acc_payrecon.doc_no as UT_CHQNO," + "acc_Payrecon.DATE2 as UT_CHQDT," + "acc_payrecon.chq_no as UT_CHQNOO," + "gd_bank.bank_shortname as UT_BKNAME," + "gd_bankbr.bankbr_shortname as ut_brhname," + "(case when acc_Payrecon.date2 is not null then  acc_Payrecon.date2 else acc_payrecon.doc_date end) as  ut_postdate," + "acc_payrecon.remarks as ut_remarks," + "acc_payrecon.finyear as ut_year," + "acc_payrecon.firmcode as ut_firmcode," + "acc_payrecon.pbr_code as ut_pbrcode," + "acc_payrecon.trans_code as ut_trancode," + "acc_payrecon.trans_type as ut_trantype," + "acc_payrecon.recon_type as ut_recontype," + "acc_loandetails.effdt001 as ut_effdt001," + "acc_borrower.firstname as ut_fname," + "acc_borrower.lastname as ut_lname," + "acc_borrower.ADDR1 as ut_add1," + "acc_borrower.addr2 as ut_add2," + "acc_borrower.addr3 as ut_add3," + "acc_borrower.city_code || ' - ' || TO_CHAR(acc_borrower.zip) as ut_city," + "acc_borrower.phone as ut_tele," + "acc_loanapplication.loan_officer as ut_loanoff," + "gd_bank.bank_address1 as ut_bankadd1," + "gd_bank.bank_address2 as ut_bankadd2," + "gd_bank.bank_address3 as ut_bankadd3," + "gd_bank.bank_city as ut_city," + "acc_payrecon.authorised_ind as ut_autho," + "acc_payrecon.chq_printed_ind ut_printed," + "CAST(NULL AS VARCHAR2(4000)) as UT_FIRMLOGO ";
        PsSql1 = string.Empty;
        PsSql1 += lcColumns;
        PsSql1 += "FROM acc_payrecon INNER JOIN acc_loanapplication ON acc_loanapplication.cl_code = acc_payrecon.cl_code AND acc_loanapplication.firmcode = acc_payrecon.firmcode ";
        PsSql1 += "LEFT OUTER JOIN gd_bank ON TO_NUMBER(gd_bank.bank_code) = acc_payrecon.bank_code AND gd_bank.firmcode = acc_payrecon.firmcode AND gd_bank.finyear = acc_payrecon.finyear ";
        PsSql1 += "LEFT OUTER JOIN gd_bankbr ON acc_payrecon.bankbr_code = gd_bankbr.bankbr_code AND acc_payrecon.firmcode = gd_bankbr.firmcode AND acc_payrecon.bank_code = gd_bankbr.bank_code AND acc_payrecon.finyear = gd_bankbr.finyear ";
        PsSql1 += "LEFT OUTER JOIN acc_loandetails ON acc_payrecon.cl_code = acc_loandetails.cl_code AND acc_payrecon.firmcode = acc_loandetails.firmcode AND acc_payrecon.finyear = acc_loandetails.finyear ";
        PsSql1 += "left outer join acc_borrower on acc_borrower.cl_code = acc_payrecon.cl_code and acc_borrower.firmcode = acc_payrecon.firmcode ";
        PsSql1 = PsSql1 + "WHERE acc_payrecon.firmcode='" + loLdcommon.gcFirmnumber + "'";
        PsSql1 = PsSql1 + " AND acc_payrecon.finyear = " + loLdcommon.gnFinancialyear + " ";
        PsSql1 = PsSql1 + " AND acc_payrecon.date2 >= '" + tdStartdate.ToString("dd/MMM/yyyy") + "'";
        PsSql1 = PsSql1 + " AND acc_payrecon.date2 <= '" + tdEnddate.ToString("dd/MMM/yyyy") + "'";
        PsSql1 += " AND acc_payrecon.date2 is not null";
        PsSql1 += " AND acc_payrecon.date2 is not null";
        if (!string.IsNullOrEmpty(tcClientcode))
        {
          PsSql1 += " AND UPPER(acc_payrecon.cl_code) = :tcClientcode";
        }
        PsSql1 += " AND acc_payrecon.recon_code LIKE 'CHQ%'";
        PsSql1 += " AND acc_payrecon.chq_return_ind = 'Y'";
        PsSql1 += " AND acc_payrecon.caneled_ind = 'N'";
        PsSql1 += " AND acc_payrecon.amount_banktype <> '02'";
        PsSql1 += " AND acc_payrecon.authorisedby = 'MANUAL ENTRY'";
        PsSql1 = PsSql1 + " " + empty2;
        PsSql1 += " UNION ALL ";
        PsSql1 += lcColumns;
        PsSql1 += "FROM acc_payrecon LEFT OUTER JOIN acc_loandetails ON (acc_payrecon.cl_code = acc_loandetails.cl_code AND acc_payrecon.firmcode = acc_loandetails.firmcode AND acc_payrecon.finyear = acc_loandetails.finyear) ";
        PsSql1 += "LEFT OUTER JOIN acc_borrower ON (acc_borrower.cl_code = acc_payrecon.cl_code AND acc_borrower.firmcode = acc_payrecon.firmcode) ";
        PsSql1 += "LEFT OUTER JOIN acc_loanapplication ON (acc_loanapplication.cl_code = acc_payrecon.cl_code AND acc_loanapplication.firmcode = acc_payrecon.firmcode) ";
        PsSql1 += "LEFT OUTER JOIN gd_bank ON (TO_NUMBER(gd_bank.bank_code) = acc_payrecon.bank_code AND gd_bank.firmcode = acc_payrecon.firmcode AND gd_bank.finyear = acc_payrecon.finyear) ";
        PsSql1 += "LEFT OUTER JOIN gd_bankbr ON (acc_payrecon.bankbr_code = gd_bankbr.bankbr_code AND acc_payrecon.firmcode = gd_bankbr.firmcode AND acc_payrecon.bank_code = gd_bankbr.bank_code AND acc_payrecon.finyear = gd_bankbr.finyear) ";
        PsSql1 = PsSql1 + "WHERE acc_payrecon.firmcode='" + loLdcommon.gcFirmnumber + "'";
        PsSql1 = PsSql1 + " AND acc_payrecon.finyear = " + loLdcommon.gnFinancialyear + " ";
        PsSql1 += " AND acc_payrecon.authorised_ind = 'F'";
        PsSql1 += " AND acc_payrecon.chq_return_ind = 'N'";
        PsSql1 += " AND acc_payrecon.caneled_ind = 'N'";
        PsSql1 = PsSql1 + " AND acc_payrecon.date2 >= '" + tdStartdate.ToString("dd/MMM/yyyy") + "'";
        PsSql1 = PsSql1 + " AND acc_payrecon.date2 <= '" + tdEnddate.ToString("dd/MMM/yyyy") + "'";
        PsSql1 += " AND acc_payrecon.date2 is not null";
        PsSql1 += " AND acc_payrecon.date2 is not null";
        if (!string.IsNullOrEmpty(tcClientcode))
        {
          PsSql1 += " AND UPPER(acc_payrecon.cl_code) = :tcClientcode";
        }
        PsSql1 += " AND acc_payrecon.recon_code LIKE 'CHQ%'";
        PsSql1 += " AND acc_payrecon.chq_return_ind = 'Y'";
        PsSql1 += " AND acc_payrecon.caneled_ind = 'N'";
        PsSql1 += " AND acc_payrecon.amount_banktype <> '02'";
        PsSql1 = PsSql1 + " AND acc_payrecon.authorisedby = 'MANUAL ENTRY'" + empty2 + " ";
        PsSql1 += " UNION ALL ";
        PsSql1 += lcColumns;
        PsSql1 += "FROM acc_payrecon LEFT OUTER JOIN acc_loandetails ON (acc_payrecon.cl_code = acc_loandetails.cl_code AND acc_payrecon.firmcode = acc_loandetails.firmcode AND acc_payrecon.finyear = acc_loandetails.finyear) ";
        PsSql1 += "LEFT OUTER JOIN acc_borrower ON (acc_borrower.cl_code = acc_payrecon.cl_code AND acc_borrower.firmcode = acc_payrecon.firmcode) ";
        PsSql1 += "LEFT OUTER JOIN acc_loanapplication ON (acc_loanapplication.cl_code = acc_payrecon.cl_code AND acc_loanapplication.firmcode = acc_payrecon.firmcode) ";
        PsSql1 += "LEFT OUTER JOIN gd_bank ON (TO_NUMBER(gd_bank.bank_code) = acc_payrecon.bank_code AND gd_bank.firmcode = acc_payrecon.firmcode AND gd_bank.finyear = acc_payrecon.finyear) ";
        PsSql1 += "LEFT OUTER JOIN gd_bankbr ON (acc_payrecon.bankbr_code = gd_bankbr.bankbr_code AND acc_payrecon.firmcode = gd_bankbr.firmcode AND acc_payrecon.bank_code = gd_bankbr.bank_code AND acc_payrecon.finyear = gd_bankbr.finyear) ";
        PsSql1 = PsSql1 + "WHERE acc_payrecon.firmcode='" + loLdcommon.gcFirmnumber + "'";
        PsSql1 = PsSql1 + " AND acc_payrecon.finyear = " + loLdcommon.gnFinancialyear + " ";
        PsSql1 = PsSql1 + " AND acc_payrecon.date2 <= '" + tdEnddate.ToString("dd/MMM/yyyy") + "'";
        PsSql1 += " AND acc_payrecon.recon_code LIKE 'CHQ%' ";
        PsSql1 += empty2.Replace("acc_loanapplication.branch_code", "acc_payrecon.branch_code");
        PsSql1 += " AND acc_payrecon.chq_return_ind = 'Y'";
        PsSql1 += " AND acc_payrecon.caneled_ind = 'N'";
        PsSql1 += " AND acc_payrecon.amount_banktype <> '02'";
        PsSql1 += " AND acc_payrecon.authorisedby = 'MANUAL ENTRY'";
        PsSql1 += " ORDER BY ut_postdate";
        loLdcommon.moDataadapter = new OracleDataAdapter(PsSql1, loLdcommon.gcConn);
        loLdcommon.moDataadapter.SelectCommand.BindByName = true;
        if (!string.IsNullOrEmpty(tcClientcode))
          loLdcommon.moDataadapter.SelectCommand.Parameters.Add("tcClientcode", tcClientcode);
        loLdcommon.moDataadapter.Fill(dataTable1);
        if (dataTable1.Rows.Count == 0)
        {
          if (loLdcommon.gcConn.State == ConnectionState.Open)
            loLdcommon.gcConn.Close();
          loLdcommon.gcErrormessage = "No Records Found";
          return (DataTable) null;
        }
        string Field_value1 = string.Empty;
        string Field_value2 = string.Empty;
        string Field_value3 = string.Empty;
        string Field_value4 = string.Empty;
        string lcFirmlogo;
        for (int index = 0; index <= dataTable1.Rows.Count - 1; ++index)
        {
          if (Convert.ToInt32(dataTable1.Rows[index]["ut_printed"]) == 1)
          {
            Field_value1 = CMON(dataTable1.Rows[index]["ut_fname"].ToString(), 1, loLdcommon);
            Field_value2 = CMON(dataTable1.Rows[index]["ut_lname"].ToString(), 1, loLdcommon);
            Field_value3 = CMON(dataTable1.Rows[index]["ut_add1"].ToString(), 1, loLdcommon);
            Field_value4 = CMON(dataTable1.Rows[index]["ut_add2"].ToString(), 1, loLdcommon);
          }
          else
          {
            Field_value1 = Convert.ToString(dataTable1.Rows[index]["ut_fname"]);
            Field_value2 = Convert.ToString(dataTable1.Rows[index]["ut_lname"]);
            Field_value3 = Convert.ToString(dataTable1.Rows[index]["ut_add1"]);
            Field_value4 = Convert.ToString(dataTable1.Rows[index]["ut_add2"]);
          }
          dataTable1.Rows[index]["ut_fname"] = Field_value1;
          dataTable1.Rows[index]["ut_lname"] = Field_value2;
          dataTable1.Rows[index]["ut_add1"] = Field_value3;
          dataTable1.Rows[index]["ut_add2"] = Field_value4;
          if (Convert.ToString(dataTable1.Rows[index]["ut_autho"]).Trim() == "F")
          {
            if (dataTable2.Rows.Count == 0 || string.IsNullOrWhiteSpace(Convert.ToString(dataTable2.Rows[0]["UT_FIRMLOGO"])))
            {
              dataTable1.Rows[index]["UT_FIRMLOGO"] = ("TEXT;" + Convert.ToString(dataTable1.Rows[index]["ut_firmcode"]).Trim() + str2 + "\n;" + Convert.ToString(dataTable1.Rows[index]["ut_chqdt"]).Trim() + "\n;" + Convert.ToString(dataTable1.Rows[index]["ut_add2"]).Trim() + "\n;" + Convert.ToString(Convert.ToDouble(dataTable1.Rows[index]["UT_AMT"])) + "\n;" + str2 + "\n;" + str2).Replace("\r\n", "\n").Replace("\n\r", "\n").Replace("\r", "\n");
            }
            else
            {
              lcFirmlogo = Convert.ToString(dataTable2.Rows[0]["UT_FIRMLOGO"]).Replace("XXAMTXX\n", Convert.ToString(dataTable1.Rows[index]["UT_AMT"]).Trim());
              lcFirmlogo = lcFirmlogo.Replace("XXNAMEXX\n", Convert.ToString(dataTable1.Rows[index]["ut_bankadd1"]).Trim());
              lcFirmlogo = lcFirmlogo.Replace("XXBROKENINTERESTXX\n", Convert.ToString(dataTable1.Rows[index]["ut_add2"]).Trim());
              lcFirmlogo = lcFirmlogo.Replace("XXDATEXX\n", Convert.ToString(dataTable1.Rows[index]["ut_chqdt"]));
              dataTable1.Rows[index]["UT_FIRMLOGO"] = lcFirmlogo.Replace("\r\n", "\n").Replace("\n\r", "\n").Replace("\r", "\n");
            }
          }
        }
        loLdcommon.gcErrormessage = "Report Generated SuccessFully. No Of Records - " + dataTable1.Rows.Count.ToString();
        return dataTable1;
      }
      catch (Exception ex)
      {
        int number = 0;
        if (Regex.IsMatch(ex.StackTrace, "\\.cs:line\\s\\d+"))
        {
          Match lineMatch = Regex.Match(ex.StackTrace, "\\.cs:line\\s\\d+");
          if (lineMatch.Index > 0)
            number = Convert.ToInt32(Regex.Match(lineMatch.Value, "\\d+").Value);
        }
        loLdcommon.gcErrormessage = "Error Message : " + ex.Message + Environment.NewLine + "Error in Method : " + MethodBase.GetCurrentMethod().Name + "and Line No : " + number;
        loLdcommon.WriteToErrorLog(this.GetType().FullName, ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, PsSql1);
        if (loLdcommon.gcConn.State == ConnectionState.Open)
          loLdcommon.gcConn.Close();
        return (DataTable) null;
      }
    }
  }
}
