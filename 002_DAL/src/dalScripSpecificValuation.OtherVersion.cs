/*
 * Looks up and saves scrip-specific valuations for a client through a scripbookactive helper. It
 * also imports a valuation file by uploading it and then running the Co_BSE_BulkValuation_Upload
 * stored procedure. The constructor ties each instance to one user: it picks the Database, creates
 * the ldclasslibrary and initialises its connection. Helper failures come back only through that
 * library's gcErrormessage, and every public method kills the library's connection in a finally
 * block.
 */
using ftpservertransfer;
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using scripbookactivation;
using System;
using System.Data;
using System.Data.Common;
using System.ServiceModel;
using System.Text;

namespace DAL
{
  public class dalScripSpecificValuation
  {
    /// <summary>
    /// ImportScripFile replaces this with DBConnection.GetDatabase before use, so that method does
    /// not use the value set by the constructor.
    /// </summary>
    private Database loConn;
    private modUser loUserObj;
    private ldclasslibrary loclslib = (ldclasslibrary) null;
    private scripbookactive loscrip = new scripbookactive();
    private string lcErrorMsg = string.Empty;

    public dalScripSpecificValuation(modUser vCurrUserObj)
    {
      this.CurrUserObj = vCurrUserObj;
      this.loConn = DBHelper.GetDatabase(this.CurrUserObj);
      this.loclslib = new ldclasslibrary();
      DBConnection.Initconnection(this.CurrUserObj, this.loclslib, "");
    }

    public modUser CurrUserObj
    {
      get
      {
        return this.loUserObj;
      }
      set
      {
        this.loUserObj = value;
      }
    }

    public DataTable getScripvaluation(ScripSpecificValuationParam param)
    {
      string str = "FAMenu-ScripSpecificValuationItem11";
      // When AngleSelcn is 1 the description ends in "(Holdings)". Any other value, such as 2,
      // gives "(Transactions)". The same value is cast to int and passed to Clispecificvaluation.
      string vcDescription = !(param.AngleSelcn != 1L) ? str + "(Holdings)" : str + "(Transactions)";
      new dalLDClassLibrary(this.CurrUserObj).OptionHistory("05130051256", vcDescription, 1426, "GV", "", "", 0, true);
      this.lcErrorMsg = string.Empty;
      DataTable dataTable = new DataTable();
      try
      {
        DataTable client_info_db = this.loscrip.Clispecificvaluation(param.ClientCode, this.loclslib, (int) param.AngleSelcn);
        // The helper reports failure only through gcErrormessage, so the message is copied right
        // after the call and raised as an exception.
        this.lcErrorMsg = this.loclslib.gcErrormessage;
        if (ErrorHelper.HasError(this.lcErrorMsg))
          throw new System.Exception(this.lcErrorMsg);
        else
          return client_info_db;
      }
      finally
      {
        DBConnection.Kill(this.loclslib);
        this.loscrip.Dispose();
      }
    }

    public string Saveclientscripval(string tcXmlfile)
    {
      string str = string.Empty;
      this.lcErrorMsg = string.Empty;
      try
      {
        string Appz = this.loscrip.Saveclientscripval(this.loclslib, tcXmlfile);
        this.lcErrorMsg = this.loclslib.gcErrormessage;
        // A failure here is returned as the error text rather than thrown, so callers must inspect
        // the returned string.
        if (ErrorHelper.HasError(this.lcErrorMsg))
          return this.lcErrorMsg;
        else
          return Appz;
      }
      finally
      {
        DBConnection.Kill(this.loclslib);
        this.loscrip.Dispose();
      }
    }

    public string ImportScripFile(string filePath, string fileName, GetDirPath tcOutputlocation)
    {
      // The path is filePath and fileName joined with no separator, so filePath must already end
      // with one. Upload errors are thrown before the try block, so they are not wrapped in a
      // FaultException.
      WebRequestput.Serverfileupload("", filePath + fileName, fileName, this.loclslib);
      this.lcErrorMsg = this.loclslib.gcErrormessage;
      if (ErrorHelper.HasError(this.lcErrorMsg))
        throw new System.Exception(this.lcErrorMsg);
      ASCIIEncoding asciiEncoding = new ASCIIEncoding();
      DbCommand storedProcCommand = (DbCommand) null;
      string str;
      try
      {
        new dalLDClassLibrary(this.CurrUserObj).OptionHistory("05130051256", "FAMenu-ScripSpecificValuationItem10(Import Scrip Start)", 1426, "GV", "", "", 0, true);
        // Keeps the first four characters of the financial year. A value shorter than four
        // characters makes Remove throw.
        string str1 = this.CurrUserObj.FinancialYear.Remove(4);
        this.loConn = DBConnection.GetDatabase(this.CurrUserObj);
        storedProcCommand = loConn.GetStoredProcCommand("Co_BSE_BulkValuation_Upload");
        loConn.AddInParameter(storedProcCommand, "vc_trdemailid", DbType.String, (object) this.CurrUserObj.FirmNumber.Trim());
        loConn.AddInParameter(storedProcCommand, "vc_firmyear", DbType.String, (object) str1);
        loConn.AddInParameter(storedProcCommand, "vc_FileName", DbType.String, (object) fileName);
        loConn.AddInParameter(storedProcCommand, "vc_Outputlocation", DbType.String, (object) tcOutputlocation.DirPath);
        loConn.ExecuteNonQuery(storedProcCommand);
        str = "Process completed successfully!";
        return str;
      }
      catch (System.Exception ex)
      {
        // Any failure inside the try reaches the service caller as a FaultException that carries
        // only the message text.
        throw new FaultException(ex.Message.ToString());
      }
      finally
      {
        DBConnection.Kill(this.loclslib);
        if (storedProcCommand != null)
          storedProcCommand.Dispose();
      }
    }
  }
}
