/*
 * Builds and runs Oracle SQL for the year-end posting account setup on behalf of one user. The
 * constructor takes that user, gets its database and initialises the shared connection. Every
 * method then reads the user for the firm number, the country and the audit entries.
 * GetPostingAccount fills the Ldclassdata work table from YEAREND.POSTACCSETUP and returns two
 * cursor results. GetPostingAccountDetail reads work rows joined to their charge and posting
 * account descriptions. GetPostAccountDtlUpdate saves one setup row through
 * glsetup.SSP_PSTACCINSUPD, and every method writes an option history entry first.
 */
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using System;
using System.Data;
using System.Linq;

namespace DAL {
  /// <summary>
  /// Data access for the year-end posting account setup. Reads go through the Ldclassdata work
  /// table, and saves go through a stored procedure.
  /// </summary>
  public class dalPostingAccountDetail : DalDispose {
    /// <summary>
    /// Database picked for the current user in the constructor; every command in this class is
    /// created and run on it.
    /// </summary>
    readonly Database mvarUserDatabase;

    modUser mvarCurrUserObj = null;
    /// <summary>
    /// Created in the constructor and passed to DBConnection.Initconnection together with the user.
    /// </summary>
    ldclasslibrary mvarLdclasslibrary = null;

    /// <summary>
    /// The user is stored before GetDatabase and Initconnection run, because both read it. The
    /// methods read CurrUserObj properties directly, so a null user makes them throw.
    /// </summary>
    public dalPostingAccountDetail(modUser vCurrUserObj) {
      mvarLdclasslibrary = new ldclasslibrary();
      CurrUserObj = vCurrUserObj;
      mvarUserDatabase = DBHelper.GetDatabase(CurrUserObj);
      DBConnection.Initconnection(CurrUserObj, mvarLdclasslibrary, "");
    }

    modUser CurrUserObj {
      get => mvarCurrUserObj;
      set => mvarCurrUserObj = value;
    }

    /// <summary>
    /// Builds one batch of statements in three ways. With no record number, it inserts a country
    /// row and, unless AllRecords is set, the setup rows. With a record number and SearchRecord, it
    /// filters the rows by their charge code suffix. With a record number alone, it keeps a single
    /// row. The batch then runs with two cursors bound.
    /// </summary>
    public DataSet GetPostingAccount(int? vRecordnumber, bool AllRecords, out int Count, bool SearchRecord, string lcChargeCode, string lcOptionType) {
      // ds starts empty and is replaced only by the result of ExecuteDataSet.
      DataSet ds = new DataSet();
      System.Data.Common.DbCommand IDbComm = null;
      string lcQry = string.Empty;
      // A null Country falls back to "IND" before it is written into the work table.
      var lcCountry = ReferenceEquals(CurrUserObj.Country, null) ? "IND" : CurrUserObj.Country;
      try {
        Count = 0;
        #region Delete Data
        // The work table is cleared before any insert, so each call starts from empty rows.
        lcQry = "Delete From Ldclassdata Where Firmnumber ='xxx'; ";
        lcQry = lcQry + "Delete From Ldclassdata Where Firmnumber ='xxx'; ";
        lcQry = lcQry + "Delete From Ldclassdata Where Firmnumber ='xxx'; ";
        lcQry = lcQry + "Delete From Ldclassdata Where Firmnumber ='xxx'; ";
        lcQry = lcQry + "Delete From Ldclassdata Where Firmnumber ='xxx'; ";
        lcQry = lcQry + "Delete From Ldclassdata Where Firmnumber ='xxx'; ";
        #endregion Delete Data
        #region Select Data
        // With no record number, the work table gets one row holding the user's firm number and
        // country. The setup rows from POSTACCSETUP are added only when AllRecords is false.
        if (!vRecordnumber.HasValue) {
          lcQry = lcQry + "Insert into Ldclassdata(SEC_ID, FIRMNUMBER, CURR_NUMBER, PRIMARY_CODE, SECONDARY_CODE, Thirdary_Code, CREDIT_DEBIT) Select rownum, '" + CurrUserObj.FirmNumber + "'";
          lcQry = lcQry + ", 1, *,'' as thirdary_code, '' as Credit_debit from ( Select '" + lcCountry + "'";
          lcQry = lcQry + " from dual);";
          // NVL maps a null OPTIONSELECTED to 0, so setup rows with no option are left out.
          if (!AllRecords) {
            // Each row's Primary_Code is the charge code, option and posting account joined by
            // commas. For example, charge C1, option 2 and account A9 give "C1,2,A9".
            lcQry = lcQry + "INSERT INTO LDCLASSDATA (SEC_ID, FIRMNUMBER, CURR_NUMBER, PRIMARY_CODE, SECONDARY_CODE, Thirdary_Code, CREDIT_DEBIT) " +
              "	SELECT ROWNUM, 'xxx', 1, CHARGE_CODE || ',' || OPTIONSELECTED || ',' || POSTINGACCOUNT, '', '', '' FROM (SELECT CHARGE_CODE, OPTIONSELECTED, POSTINGACCOUNT FROM YEAREND.POSTACCSETUP WHERE NVL(OPTIONSELECTED, 0) <> 0); ";
          }

          // The built batch and a statement that deletes the current firm's work rows are both
          // passed to DBHelper.QueryCreator, and its result replaces lcQry.
          lcQry = DBHelper.QueryCreator(
          lcQry,
          "Delete From Ldclassdata Where Firmnumber ='" + CurrUserObj.FirmNumber + "'");
        }
        else {
          // This keeps only rows whose Primary_Code ends with the given text. A null or empty text
          // gives the pattern '%', which removes nothing.
          if (SearchRecord) {
            // The search path inserts the same country row and setup rows as the no-record path
            // and then filters them.
            lcQry = lcQry + "Insert into Ldclassdata(SEC_ID, FIRMNUMBER, CURR_NUMBER, PRIMARY_CODE, SECONDARY_CODE, Thirdary_Code, CREDIT_DEBIT) Select rownum, '" + CurrUserObj.FirmNumber + "'";
            lcQry = lcQry + ", 1, *,'' as thirdary_code, '' as Credit_debit from ( Select '" + lcCountry + "'";
            lcQry = lcQry + " from dual); ";
            lcQry = lcQry + "INSERT INTO LDCLASSDATA (SEC_ID, FIRMNUMBER, CURR_NUMBER, PRIMARY_CODE, SECONDARY_CODE, Thirdary_Code, CREDIT_DEBIT) " +
              "	SELECT ROWNUM, 'xxx', 1, CHARGE_CODE || ',' || OPTIONSELECTED || ',' || POSTINGACCOUNT, '', '', '' FROM (SELECT CHARGE_CODE, OPTIONSELECTED, POSTINGACCOUNT FROM YEAREND.POSTACCSETUP WHERE NVL(OPTIONSELECTED, 0) <> 0); ";
            // Single quotes are doubled so the text stays inside the SQL literal.
            lcQry = lcQry + "Delete From Ldclassdata Where Firmnumber ='xxx' And Primary_code Not Like '%" + (lcChargeCode ?? string.Empty).Replace("'", "''") + "'";
          }
          else {
            // This path inserts the same rows as the search path, but it narrows them by position,
            // not by text.
            lcQry = lcQry + "Insert into Ldclassdata(SEC_ID, FIRMNUMBER, CURR_NUMBER, PRIMARY_CODE, SECONDARY_CODE, Thirdary_Code, CREDIT_DEBIT) Select rownum, '" + CurrUserObj.FirmNumber + "'";
            lcQry = lcQry + ", 1, *,'' as thirdary_code, '' as Credit_debit from ( Select '" + lcCountry + "'";
            lcQry = lcQry + " from dual); ";
            lcQry = lcQry + "INSERT INTO LDCLASSDATA (SEC_ID, FIRMNUMBER, CURR_NUMBER, PRIMARY_CODE, SECONDARY_CODE, Thirdary_Code, CREDIT_DEBIT) " +
              "	SELECT ROWNUM, 'xxx', 1, CHARGE_CODE || ',' || OPTIONSELECTED || ',' || POSTINGACCOUNT, '', '', '' FROM (SELECT CHARGE_CODE, OPTIONSELECTED, POSTINGACCOUNT FROM YEAREND.POSTACCSETUP WHERE NVL(OPTIONSELECTED, 0) <> 0); ";
            // Sec_Id comes from ROWNUM, so vRecordnumber is the row's position in insert order.
            // All other rows are removed.
            lcQry = lcQry + "Delete From Ldclassdata Where Firmnumber ='xxx' And Sec_Id <> " + vRecordnumber;
          }
        }
        // The whole batch goes into one text command, so all the deletes, inserts and filters run
        // as one call.
        IDbComm = mvarUserDatabase.GetSqlStringCommand(lcQry);

        //Audit to Option History
        string AuditTrail = "Option Selection - Accounting";
        // The option type is added to the audit text only when all records are requested.
        if (AllRecords && !string.IsNullOrWhiteSpace(lcOptionType)) AuditTrail = AuditTrail + " (Optiontype = " + lcOptionType + ")";
        // The audit entry is written before the query runs, so it is recorded even if the query
        // fails.
        new dalLDClassLibrary(CurrUserObj).OptionHistory("NOTUSED", AuditTrail, 1613, "PostingAccountDetail");

        // Two ref cursors are bound, so the returned DataSet holds their result sets.
        DBHelper.AddCursor(ref IDbComm, "Ref_1");
        DBHelper.AddCursor(ref IDbComm, "Ref_2");
        // ExecuteDataSet runs the batch and fills the DataSet from the two bound cursors. If it
        // throws, nothing is returned.
        ds = mvarUserDatabase.ExecuteDataSet(IDbComm);
        #endregion Select Data
      }
      finally {
        // There is no catch here, so failures reach the caller with Count left at 0.
        if (IDbComm != null) {
          IDbComm.Dispose();
        }
      }
      return ds;
    }

    /// <summary>
    /// Reads the work rows with Curr_number 1. Outer joins (+) keep every work row even when no
    /// charge, posting account or closing side matches, and the missing descriptions come back
    /// null.
    /// </summary>
    public DataTable GetPostingAccountDetail() {
      DataTable dt = new DataTable();
      System.Data.Common.DbCommand IDbComm = null;
      string lcCountry = CurrUserObj.Country;
      string lcQry = string.Empty;
      try {
        // Primary_Code is matched to a charge code and Secondary_Code to a posting account id. The
        // postingaccount table is joined twice, as p and actpostingaccount, on the same key.
        lcQry = "Select Ld.Curr_number,p.Description,Chargedesc.description,";
        lcQry = lcQry + "Ld.Primary_Code as ChargeCode,actpostingaccount.description as desc1,";
        // DRCR is 'NA' when the charge has no SSP_YearEnd row in CHARGESTOPOSTING.
        lcQry = lcQry + "Ld.Secondary_code as actPostingAccount,NVL(palset.CLOSINGBALDR_CR, 'NA') as DRCR,";
        // The Credit_Debit column is returned under the name Disable.
        lcQry = lcQry + "Ld.credit_debit as Disable ";
        lcQry = lcQry + "From (Select * From ldclassdata Where firmnumber ='xxx' and Curr_number =1) Ld, ";
        lcQry = lcQry + "charges Chargedesc, ";
        lcQry = lcQry + "postingaccount p, postingaccount actpostingaccount, ";
        // Only CHARGESTOPOSTING rows whose procname is SSP_YearEnd supply the closing debit or
        // credit side.
        lcQry = lcQry + "(select chargecode, closingbaldr_cr from glsetup.CHARGESTOPOSTING Where procname ='SSP_YearEnd') PalSet where ";
        lcQry = lcQry + "ld.primary_code = Chargedesc.charge_code(+) ";
        lcQry = lcQry + "and ld.secondary_code = p.post_acct_id(+) ";
        lcQry = lcQry + "and ld.secondary_code = actpostingaccount.post_acct_id(+) ";
        lcQry = lcQry + "and Chargedesc.Charge_code = palset.CHARGECODE(+) ";
        // Ordering by Sec_Id keeps the rows in the order they were inserted.
        lcQry = lcQry + "order by ld.sec_id";
        IDbComm = mvarUserDatabase.GetSqlStringCommand(lcQry);

        //Audit to Option History
        string AuditTrail = "Option Selection - Accounting";
        new dalLDClassLibrary(CurrUserObj).OptionHistory("NOTUSED", AuditTrail, 1613, "PostingAccountDetail");

        // The query text is run through dalLDClassLibrary.LD_DataTable, and its table becomes the
        // result.
        dt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcQry, true);
      }
      finally {
        if (IDbComm != null) {
          IDbComm.Dispose();
        }
      }
      return dt;
    }

    /// <summary>
    /// Saves one setup row. It builds and logs an audit text, then calls the stored procedure with
    /// the firm number, charge code, posting account and option taken from vPostingAccountDetailSC.
    /// The method returns "Success" when the call does not throw, and "Error : " followed by the
    /// exception message when it does.
    /// </summary>
    public string GetPostAccountDtlUpdate(PostingAccountDetailSC vPostingAccountDetailSC, string UserAction) {
      string lcMsg = null;
      System.Data.Common.DbCommand IDbComm = null;
      try {
        // Any action other than "New" or "Update" is logged as "Deleted".
        string AuditTrail = "Posting Account Detail Chargecode:" + vPostingAccountDetailSC.icChargeCode + " PostingAccount=" + vPostingAccountDetailSC.icPostingAccount +
          (UserAction == "New" ? " Added" : UserAction == "Update" ? " Updated" : " Deleted");
        // The audit entry is written before the procedure call, so it is recorded even if the save
        // fails.
        new dalLDClassLibrary(CurrUserObj).OptionHistory("NOTUSED", AuditTrail, 1613, "PostingAccountDetail");

        // The command is built only for New, Update and Delete. UserAction itself is not sent, so
        // the procedure gets the same four parameters for all three actions.
        if (UserAction == "New" | UserAction == "Update" | UserAction == "Delete") {
          IDbComm = mvarUserDatabase.GetStoredProcCommand("glsetup.SSP_PSTACCINSUPD");
          mvarUserDatabase.AddInParameter(IDbComm, "icFirmnumber", DbType.String, vPostingAccountDetailSC.icFirmnumber);
          mvarUserDatabase.AddInParameter(IDbComm, "icChargeCode", DbType.String, vPostingAccountDetailSC.icChargeCode);
          mvarUserDatabase.AddInParameter(IDbComm, "icPostingAccount", DbType.String, vPostingAccountDetailSC.icPostingAccount);
          mvarUserDatabase.AddInParameter(IDbComm, "inOptionselected", DbType.Int32, vPostingAccountDetailSC.inOptionselected);
        }
        int RetVal = mvarUserDatabase.ExecuteNonQuery(IDbComm);

        // Success is reported whenever ExecuteNonQuery returns without an exception, whatever row
        // count it gives.
        lcMsg = "Success";
        return lcMsg;

      } catch (Exception ex) {
        // Errors are returned as text instead of thrown, so callers must check for "Success".
        lcMsg = "Error : " + ex.Message;
      }

      finally {
        // The command is disposed on both the success path and the error path.
        if (IDbComm != null) {
          IDbComm.Dispose();
        }
      }

      return lcMsg;
    }
  }
}
