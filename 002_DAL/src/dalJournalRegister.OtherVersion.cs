/*
 * Runs four data operations for one user: it fetches journal vouchers, fetches budget details,
 * reads a voucher's stored image bytes and runs a budget import stored procedure. The constructor
 * connects the shared ldSX3_Init library object for the user. The journal and budget methods hand
 * ldSX3_Init to the helper classes, rethrow any text left in its gcErrormessage, and release the
 * connection with DBConnection.Kill in finally. ExProcBudget uses its own Database object and
 * returns error text instead of throwing.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;
using Model;
using AldeRia;

namespace DAL
{
  /// <summary>
  /// Each instance holds one user and one library object, so the journal and budget calls share the
  /// same connection state.
  /// </summary>
  public class dalJournalRegister
  {

    Database db;
    string errormessage;
    modUser currUserObj;
    /// <summary>
    /// Library object that carries the connection, the active financial year and the last error
    /// between this class and the helper classes.
    /// </summary>
    ldclasslibrary ldSX3_Init = null;

    //-------------------------------------------------------------------
    public dalJournalRegister(modUser vCurrUserObj)
    {
      ldSX3_Init = new ldclasslibrary();
      this.CurrUserObj = vCurrUserObj;
      DBConnection.Initconnection(this.CurrUserObj, ldSX3_Init, "");
    }

    //-------------------------------------------------------------------
    private modUser CurrUserObj
    {
      get { return currUserObj; }
      set { currUserObj = value; }
    }
    //-------------------------------------------------------------------
    public DataTable getJournalvoucher(int tnAngleselection, string tcMainstring, string tcSubstring, string tcBackend, int tnIgnorestartdate, int tnIgnorefirmnumber,
  DateTime tdStartdate, DateTime tdEnddate, int tnParticularexchange, string tcExchangefilter, int tnParticularbranch, string tcBranchfilter,
  int tnSpecialjv, int tnDatasessionid, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, string tcFirmfilter, string PreFinancialYear="")
    {
      DataTable dt = null;
      // The user's year is saved first because the reconnect below overwrites it on the shared
      // user object.
      string OrgFinYear = this.CurrUserObj.FinancialYear;
      try
      {

        if (!string.IsNullOrWhiteSpace(PreFinancialYear))
        {

          // A reconnect happens only when the requested year is non-blank and differs from the
          // current one, so passing the current year costs no extra connection.
          if (PreFinancialYear != CurrUserObj.FinancialYear)
          {

            string UsrCurrDataString = this.CurrUserObj.DataString;
            this.CurrUserObj.FinancialYear = PreFinancialYear;

            string DBIni = DBConnection.Initconnection(this.CurrUserObj, ldSX3_Init, "");
          }


        }

        dalLDClassLibrary ldConnection = new dalLDClassLibrary(CurrUserObj);
        ldConnection.OptionHistory("PPOINT.LOCATION", "PROC_GET_PROVISIONAL_JOURNAL From " + tdStartdate.ToString("dd/MM/yyyy") + " To " + tdEnddate.ToString("dd/MM/yyyy"), 539, "IIS", "", "", 0, true);

        cashandjournal.cashjournal clsCashjou = new cashandjournal.cashjournal();
        dt = clsCashjou.getJournalvoucher(tnAngleselection, tcMainstring, tcSubstring, tcBackend, tnIgnorestartdate, tnIgnorefirmnumber,
    tdStartdate, tdEnddate , tnParticularexchange, tcExchangefilter, tnParticularbranch , tcBranchfilter,
    tnSpecialjv, tnDatasessionid , tnEntireZone, tcZonefilter , tnEntireregion, tcRegionfilter,tcFirmfilter, ldSX3_Init);
        // The year is restored before the error check, so a library error still hands the user
        // object back on its own year.
        ldSX3_Init.gcFinancialyear = OrgFinYear;
        this.CurrUserObj.FinancialYear = OrgFinYear;
        errormessage = ldSX3_Init.gcErrormessage;
        if (ErrorHelper.HasError(errormessage))
        {
          throw new Exception(errormessage);
        }
        return dt;
      }

      finally
      {
        // Runs on success and on error, so the year is restored and the connection released either way.
        ldSX3_Init.gcFinancialyear = OrgFinYear;
        this.CurrUserObj.FinancialYear = OrgFinYear;
        DBConnection.Kill(this.ldSX3_Init);
      }

    }


    public DataTable getBudgetDetails(int tnEntireexchange, string tcExchangecode, int tnEntirebranch, string tcBranchcode, int tnEntireProduct, string tcProductcode)
    {

      DataTable dtMainLead = null;
      try
      {
        dalLDClassLibrary ldConnection = new dalLDClassLibrary(CurrUserObj);
        ldConnection.OptionHistory("PPOINT.LOCATION", "PROC_GET_BUDGET_MARGIN", 1940, "IIS", tcExchangecode, "", 0, true);

        genericfunctions.genfunction gfun = new genericfunctions.genfunction();
        // The literal 1 and ldSX3_Init are passed straight to the helper, and any failure it
        // reports comes back only through gcErrormessage.
        dtMainLead = gfun.getBudgetDetails(tnEntireexchange, tcExchangecode.Replace(".", "'"), tnEntirebranch, tcBranchcode, tnEntireProduct, tcProductcode,  1 ,ldSX3_Init);
        errormessage = ldSX3_Init.gcErrormessage;

        if (ErrorHelper.HasError(errormessage))
        {
          throw new Exception(errormessage);
        }
        return dtMainLead;
      }
      finally
      {
        DBConnection.Kill(this.ldSX3_Init);
      }
    }

    public byte[] GetVoucherSignature(string vVoucherNO)
    {
      byte[] bSign = null;

      try
      {

        String vExchangeComp = "NSE";

        // A number starting "BS" (e.g. "BS0012") reads BSE.INMSTJOURNAL, and any other reads
        // NSE.INMSTJOURNAL. A number shorter than two characters makes Substring throw, and so
        // does a null one.
        if (vVoucherNO.Substring(0, 2) == "BS")
        {
          vExchangeComp = "BSE";
        }


        // Single quotes are doubled so the values stay inside their SQL literals. Only the first
        // four characters of the financial year are used, so a year string beginning "2023"
        // filters on 2023.
        string vSql = "select I_imgSHARTE_CLIENT_AGREEMENT_COPY FROM " + vExchangeComp + ".INMSTJOURNAL"
          + " WHERE C_CHARSHARE_FIRM_NUMBER = '" + (CurrUserObj.FirmNumber ?? "").Replace("'", "''")
          + "' AND C_CHARVOUCHER_NUMBER = '" + vVoucherNO.Replace("'", "''") + "'"
          + " AND N_NUMERIC_FINANCIAL_YEAR = " + CurrUserObj.FinancialYear.Substring(0, 4);


        DataTable dt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(vSql, true);

        // The method returns null when no row matches, and also when the column holds DBNull or
        // anything that is not a byte array, because the as cast yields null.
        if (dt != null && dt.Rows.Count > 0)
          bSign = dt.Rows[0][0] as byte[];


      }
      catch (Exception e)
      {
        throw e;
      }
      return bSign;

    }

    public string ExProcBudget(string icimportfile, string icfiledirectory,
      int inapplybudget,string icstartmonth )

    {
      string ocError = null;
      // The Database is kept in the db field, but this method alone uses it.
      db = DBHelper.GetDatabase(CurrUserObj);
      DbCommand objCmd = null;

      try
      {
        objCmd = db.GetStoredProcCommand("EXTRACTBRANCHOLBUDGETDETAILS");
        db.AddInParameter(objCmd, "pFIRM", DbType.String, CurrUserObj.FirmNumber);
        db.AddInParameter(objCmd, "pFIN", DbType.String, CurrUserObj.FinancialYear);
        db.AddInParameter(objCmd, "inimportfile", DbType.String, icimportfile);
        db.AddInParameter(objCmd, "infiledirecxtory", DbType.String, icfiledirectory);
        // The integer flag is sent with DbType.String.
        db.AddInParameter(objCmd, "inapplybudget", DbType.String, inapplybudget);
        db.AddInParameter(objCmd, "inmonth", DbType.String, icstartmonth);
        int rowsAffected = db.ExecuteNonQuery(objCmd);
        // Success is reported as ErrorHelper.NO_ERROR. If the OptionHistory call that follows
        // throws, the catch replaces it with that message even though the procedure already ran.
        ocError = ErrorHelper.NO_ERROR;
        dalLDClassLibrary ldConnection = new dalLDClassLibrary(CurrUserObj);
        ldConnection.OptionHistory("PPOINT.LOCATION", "EXTRACTBRANCHOLBUDGETDETAILS", 1940, "IIS", "", "", 0, true);


      }
      catch (Exception e)
      {
        ocError = e.Message;

      }
      finally
      {
        // objCmd is still null when GetStoredProcCommand itself failed, hence the check.
        if (objCmd != null)
        {
          objCmd.Dispose();

        }
      }

      return ocError;
    }

  }


}
