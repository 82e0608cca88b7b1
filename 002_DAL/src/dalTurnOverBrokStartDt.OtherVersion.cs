/*
 * Keeps a per-firm list of clients, each with a start date, in CO_TOQE_client, and lists or checks
 * clients from OWN_CLIENTMASTER against that list. The constructor binds the user, resolves a
 * Database and opens a connection on loclslib; the transactions in InsertData and DeleteData run
 * on that library's gcConn. Reads go through dalLDClassLibrary.LD_DataTable and then check
 * loclslib.gcErrormessage, throwing FaultException when it reports an error. Results travel back
 * in the cAppMessage field, and CheckClientMaster depends on CheckClientCode setting it. Each
 * write logs option history first, then runs one parameterised statement, commits, and passes
 * loclslib to DBConnection.Kill in finally.
 */
using Ldcommon;
using LDRakshakDll;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Data;
using System.Globalization;
using System.ServiceModel;

namespace DAL
{
  public class dalTurnOverBrokStartDt
  {
    private Database loConn;
    private modUser loUserObj;
    /// <summary>
    /// Replaced in the constructor; its gcConn carries the write transactions and its
    /// gcErrormessage is what every error check reads.
    /// </summary>
    private ldclasslibrary loclslib = (ldclasslibrary) null;
    /// <summary>
    /// Status text handed back by the write and check methods; it is a field so CheckClientCode can
    /// set it on behalf of CheckClientMaster.
    /// </summary>
    private string cAppMessage = string.Empty;
    private string lcCommand = string.Empty;
    /// <summary>
    /// Result table reused by every query method; each call overwrites it.
    /// </summary>
    private DataTable ldt = new DataTable();
    private DateTime ldTodaysDate;
    private string lcErrorMsg;

    /// <summary>
    /// CurrUserObj is assigned first because GetDatabase and Initconnection both read it.
    /// </summary>
    public dalTurnOverBrokStartDt(modUser vCurrUserObj)
    {
      this.loclslib = new ldclasslibrary();
      this.CurrUserObj = vCurrUserObj;
      this.loConn = DBHelper.GetDatabase(this.CurrUserObj);
      string str = DBConnection.Initconnection(this.CurrUserObj, this.loclslib, "");
      // Formatting and then parsing with dd/MM/yyyy drops the time of day, so 14:30 becomes 00:00
      // of the same day.
      this.ldTodaysDate = DateTime.ParseExact(DateTime.Now.ToString("dd/MM/yyyy"), "dd/MM/yyyy", (IFormatProvider) new CultureInfo("hi-IN"));
    }

    private modUser CurrUserObj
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

    /// <summary>
    /// Doubles single quotes so the value can sit inside a quoted SQL literal, and treats null as
    /// empty; O'Neil becomes O''Neil.
    /// </summary>
    private static string EscapeSql(string tcValue)
    {
      return (tcValue ?? string.Empty).Replace("'", "''");
    }

    /// <summary>
    /// tcMainString is appended unchanged after the DBVERSION condition, so it has to carry on the
    /// WHERE clause, for example starting with AND. DESCRIPTION comes out as TRDCD~code - name and
    /// TRDID as TRDCD~code.
    /// </summary>
    public DataTable GetTurnBrokClilist(string tcMainString)
    {
      string firmNumber = this.CurrUserObj.FirmNumber;
      this.lcCommand = "SELECT TRDCD || '~'|| OC.CLIENTCODE||' - ' || OC.CLIENTNAME1 DESCRIPTION ,OC.CLIENTNAME1||' ' ||TRDCD||' '||adddate(FROMDATE,0)AS SORTKEY, TRDCD || '~'|| oc.clientcode TRDID,oc.clientcode AS CLIENTCODE FROM ";
      this.lcCommand += "OWN_CLIENTMASTER OC";
      this.lcCommand = this.lcCommand + " WHERE OC.FIRMNUMBER = '" + firmNumber + "' AND NVL(OC.DISCONTINUED,'') <> '1'";
      this.lcCommand += " AND OC.DBVERSION = '4'";
      this.lcCommand += tcMainString;
      this.ldt = new dalLDClassLibrary(this.CurrUserObj).LD_DataTable(this.lcCommand, true);
      // The error text is read from loclslib after the query; any error becomes a FaultException
      // and no table is returned.
      this.lcErrorMsg = this.loclslib.gcErrormessage;
      if (ErrorHelper.HasError(this.lcErrorMsg))
        throw new FaultException(this.lcErrorMsg);
      else
        return this.ldt;
    }

    /// <summary>
    /// UserAction "A" inserts a row and "E" updates the start date for the firm and client; any
    /// other value only writes history and commits. The return value is cAppMessage.
    /// </summary>
    public string InsertData(string tcClientcode, DateTime dtStartDate, string UserAction)
    {
      OracleTransaction oracleTransaction = (OracleTransaction) null;
      OracleCommand oracleCommand = new OracleCommand();
      oracleTransaction = this.loclslib.gcConn.BeginTransaction();
      oracleCommand.Parameters.Clear();
      oracleCommand.CommandType = CommandType.Text;
      oracleCommand.Connection = this.loclslib.gcConn;
      string str1 = string.Empty;
      try
      {
        string vcDescription = "TOQE30102024|Dt=" + dtStartDate.ToString("yyyy/MM/dd") + "|UserAction=" + UserAction;
        // History is written before the insert or update runs, with the date formatted as
        // yyyy/MM/dd and the action code attached.
        new dalLDClassLibrary(this.CurrUserObj).OptionHistory("06416010024", vcDescription, 1694, "REC", "", "", 0, true);
        if (UserAction == "A")
        {
          str1 = "INSERT INTO CO_TOQE_client (FIRMNO,TRDCD,TOQE30102024) VALUES (:FIRMNO, :TRDCD,:TOQE30102024)";
          // These parameters are added in the same order as the placeholders in the INSERT text.
          OracleParameter oracleParameter1 = new OracleParameter("FIRMNO", OracleDbType.Char, 10);
          OracleParameter oracleParameter2 = new OracleParameter("TRDCD", OracleDbType.Char, 10);
          OracleParameter oracleParameter3 = new OracleParameter("TOQE30102024", OracleDbType.Date, 15);
          oracleCommand.Parameters.Add(oracleParameter1).Value = (object) this.CurrUserObj.FirmNumber;
          oracleCommand.Parameters.Add(oracleParameter2).Value = (object) tcClientcode;
          oracleCommand.Parameters.Add(oracleParameter3).Value = (object) dtStartDate;
          oracleCommand.CommandText = str1;
          int num2 = oracleCommand.ExecuteNonQuery();
          // On insert, cAppMessage first takes the library's error text and is then replaced by
          // "100" when ExecuteNonQuery returns -1.
          string str2 = this.loclslib.gcErrormessage;
          this.cAppMessage = str2;
          if (num2 == -1)
            this.cAppMessage = "100";
        }
        else if (UserAction == "E")
        {
          str1 = "UPDATE CO_TOQE_client SET TOQE30102024=:TOQE30102024 WHERE FIRMNO=:FIRMNO AND TRDCD=:TRDCD";
          OracleParameter oracleParameter1 = new OracleParameter("FIRMNO", OracleDbType.Char, 10);
          OracleParameter oracleParameter2 = new OracleParameter("TRDCD", OracleDbType.Char, 10);
          OracleParameter oracleParameter3 = new OracleParameter("TOQE30102024", OracleDbType.Date, 15);
          oracleCommand.Parameters.Add(oracleParameter1).Value = (object) this.CurrUserObj.FirmNumber;
          oracleCommand.Parameters.Add(oracleParameter2).Value = (object) tcClientcode;
          oracleCommand.Parameters.Add(oracleParameter3).Value = (object) dtStartDate;
          oracleCommand.CommandText = str1;
          int num2 = oracleCommand.ExecuteNonQuery();
          // On edit, cAppMessage is set only when the result is -1; otherwise the method returns
          // whatever the field already held.
          if (num2 == -1)
            this.cAppMessage = "100";
        }
        oracleTransaction.Commit();
      }
      catch (Exception ex)
      {
        // The exception text is appended first, then HasError's out parameter replaces
        // cAppMessage. A new Exception is thrown only when HasError reports an error; otherwise
        // the method returns the message.
        this.cAppMessage += ex.Message;
        if (ErrorHelper.HasError(ex.Message, out this.cAppMessage))
          throw new Exception(this.cAppMessage);
      }
      finally
      {
        // Runs after a commit and after an exception alike.
        DBConnection.Kill(this.loclslib);
      }
      return this.cAppMessage;
    }

    /// <summary>
    /// Removes the list row for the current firm and client code. It returns "Data not found." when
    /// ExecuteNonQuery returns -1, and follows the same history, commit and error pattern as
    /// InsertData.
    /// </summary>
    public string DeleteData(string tcClientcode)
    {
      OracleTransaction oracleTransaction = (OracleTransaction) null;
      OracleCommand oracleCommand = new OracleCommand();
      oracleTransaction = this.loclslib.gcConn.BeginTransaction();
      oracleCommand.Parameters.Clear();
      oracleCommand.CommandType = CommandType.Text;
      oracleCommand.Connection = this.loclslib.gcConn;
      string Query = string.Empty;
      try
      {
        string vcDescription = "06167010024|clc=" + tcClientcode + "";
        new dalLDClassLibrary(this.CurrUserObj).OptionHistory("06416010024", vcDescription, 1694, "DEL", "", "", 0, true);
        Query = "DELETE FROM CO_TOQE_client WHERE FIRMNO=:firmno AND TRDCD=:trdcd";
        OracleParameter oracleParameter1 = new OracleParameter("FIRMNO", OracleDbType.Char, 10);
        OracleParameter oracleParameter2 = new OracleParameter("TRDCD", OracleDbType.Char, 10);
        oracleCommand.Parameters.Add(oracleParameter1).Value = (object) this.CurrUserObj.FirmNumber;
        oracleCommand.Parameters.Add(oracleParameter2).Value = (object) tcClientcode;
        oracleCommand.CommandText = Query;
        int num2 = oracleCommand.ExecuteNonQuery();
        if (num2 == -1)
          this.cAppMessage = "Data not found.";
        oracleTransaction.Commit();
      }
      catch (Exception ex)
      {
        this.cAppMessage += ex.Message;
        if (ErrorHelper.HasError(ex.Message, out this.cAppMessage))
          throw new Exception(this.cAppMessage);
      }
      finally
      {
        DBConnection.Kill(this.loclslib);
      }
      return this.cAppMessage;
    }

    /// <summary>
    /// Joins the list to the client master and returns one row per listed client. CNT is the number
    /// of list rows for that code, with the highest count first; only the firm filter applies.
    /// </summary>
    public DataTable GetJournalDetail()
    {
      this.lcCommand = " select count(a.TRDCD) as CNT,a.TRDCD as TRDID,a.TRDCD ||' - '||b.clientname1 as DESCRIPTION  ";
      this.lcCommand += " ,b.clientname1 ||' '||a.TRDCD as SORTKEY FROM CO_TOQE_client a, own_clientmaster b ";
      this.lcCommand = this.lcCommand + " WHERE a.firmno = b.firmnumber  AND  a.firmno = '" + this.CurrUserObj.FirmNumber.ToString() + "' AND a.TRDCD = b.clientcode  ";
      this.lcCommand += " Group by a.firmno ,a.TRDCD, b.clientname1 ORDER BY CNT desc ";
      this.ldt = new dalLDClassLibrary(this.CurrUserObj).LD_DataTable(this.lcCommand, true);
      this.lcErrorMsg = this.loclslib.gcErrormessage;
      if (ErrorHelper.HasError(this.lcErrorMsg))
        throw new FaultException(this.lcErrorMsg);
      else
        return this.ldt;
    }

    /// <summary>
    /// A row comes back only when the code exists in the master and is already in CO_TOQE_client.
    /// In that case the result is the "already in Client list" text; otherwise it is cClientname,
    /// which must not be null because ToString is called on it.
    /// </summary>
    public string CheckClientCode(string tcClientCode, string cClientname)
    {
      this.lcCommand = "SELECT cm.clientcode AS TRDCD FROM own_clientmaster cm WHERE  cm.firmnumber='" + this.CurrUserObj.FirmNumber.ToString() + "' AND cm.clientcode='" + EscapeSql(tcClientCode) + "'";
      this.lcCommand += " AND cm.clientcode IN (SELECT TRDCD FROM CO_TOQE_client WHERE FIRMNO = cm.firmnumber)";
      this.ldt = new dalLDClassLibrary(this.CurrUserObj).LD_DataTable(this.lcCommand, true);
      this.lcErrorMsg = this.loclslib.gcErrormessage;
      if (ErrorHelper.HasError(this.lcErrorMsg))
        throw new FaultException(this.lcErrorMsg);
      if (this.ldt != null && this.ldt.Rows.Count > 0)
        this.cAppMessage = "Client " + tcClientCode + " already in Client list";
      else
        this.cAppMessage = cClientname.ToString();
      return this.cAppMessage;
    }

    /// <summary>
    /// Looks up the code in the master with the same DISCONTINUED and DBVERSION filters as
    /// GetTurnBrokClilist. A missing client yields "Client not exist in client master."; the error
    /// check runs after either branch.
    /// </summary>
    public string CheckClientMaster(string tcClientCode)
    {
      string clientName = string.Empty;
      this.lcCommand = "SELECT OC.CLIENTCODE AS TRDCD, OC.CLIENTNAME1 AS DESCRIPTION FROM ";
      this.lcCommand += "OWN_CLIENTMASTER OC";
      this.lcCommand = this.lcCommand + " WHERE OC.FIRMNUMBER = '" + this.CurrUserObj.FirmNumber + "' AND NVL(OC.DISCONTINUED,'') <> '1'";
      this.lcCommand = this.lcCommand + " AND OC.CLIENTCODE = '" + EscapeSql(tcClientCode) + "' AND OC.DBVERSION = '4'";
      this.ldt = new dalLDClassLibrary(this.CurrUserObj).LD_DataTable(this.lcCommand, true);
      if (this.ldt != null && this.ldt.Rows.Count > 0)
      {
        clientName = this.ldt.Rows[0]["DESCRIPTION"].ToString();
        // The outcome reaches the caller through cAppMessage, which CheckClientCode sets to either
        // the client name or the "already in Client list" text.
        string str = this.CheckClientCode(tcClientCode, clientName);
      }
      else
        this.cAppMessage = "Client not exist in client master.";
      this.lcErrorMsg = this.loclslib.gcErrormessage;
      if (ErrorHelper.HasError(this.lcErrorMsg))
        throw new FaultException(this.lcErrorMsg);
      else
        return this.cAppMessage;
    }
  }
}
