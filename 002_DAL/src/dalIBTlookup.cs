/*
 * Reads and updates which exchange operations are flagged for IBT, using an Enterprise Library
 * Database obtained for the current user. The lookup returns every active exchange operation with
 * a ShowInUI flag. The update inserts one operation through a stored procedure. Both methods log
 * an option-history entry first and dispose their command afterwards, even when execution throws.
 */
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using System;
using System.Data;

namespace DAL
{
  public partial class dalIBTlookup
  {
    private Model.modUser _currUserObj;
    private Database _database;
    private ldclasslibrary _ldLibrary = null;

    public Model.modUser CurrUserObj
    {
      get
      {
        return this._currUserObj;
      }
      set
      {
        this._currUserObj = value;
      }
    }

    public dalIBTlookup(Model.modUser vCurrUserObj)
    {
      this.CurrUserObj = vCurrUserObj;
      this._ldLibrary = new ldclasslibrary();
      this._database = DBHelper.GetDatabase(this.CurrUserObj);
      string connMessage = DBConnection.Initconnection(this.CurrUserObj, this._ldLibrary, "");
    }

    public DataSet GetIBTLookup()
    {
      DataSet dataSet = new DataSet();
      System.Data.Common.DbCommand dbCommand = null;
      string empty = string.Empty;
      try
      {
        new dalLDClassLibrary(this.CurrUserObj).OptionHistory(dacAgentName.LifeInformatics.dacAcr, "868365", 2210, "3", "", "", 0, true);
        string selectClause = "select a.exchange_operation, a.description,";
        // The Oracle (+) outer join keeps each active operation even when it has no row in
        // sh_ibt_ex_operation. ShowInUI is the string 'True' when a matching row exists and
        // 'False' otherwise, and rows are ordered by exchange_operation.
        string query = selectClause+"  case when a.exchange_operation = c.exchange_operation then 'True' else 'False' end ShowInUI from sc_exchange_operation a, sh_ibt_ex_operation c where a.status='A'  and a.exchange_operation = c.exchange_operation(+) order by a.exchange_operation";
        dbCommand = this._database.GetSqlStringCommand(query);
        // Attaches a ref cursor parameter named cur_refcursor to the command before it executes.
        DBHelper.AddCursor(ref dbCommand, "cur_refcursor");
        dataSet = this._database.ExecuteDataSet(dbCommand);
      }
      finally
      {
        dbCommand?.Dispose();
      }
      return dataSet;
    }

    public string UpdateIBT(ScIBTLookup vIBT)
    {
      string result = null;
      string empty = string.Empty;
      System.Data.Common.DbCommand dbCommand = null;
      try
      {
        new dalLDClassLibrary(this.CurrUserObj).OptionHistory(dacAgentName.LifeInformatics.dacAcr, "868374", 2210, "3", "", "", 0, true);
        dbCommand = this._database.GetStoredProcCommand("PO_INS_IBT_EX_OPERATION");
        // Only ExchangeOperation is sent from vIBT.
        this._database.AddInParameter(dbCommand, "Pi_exchange_operation", DbType.String, vIBT.ExchangeOperation);
        this._database.ExecuteNonQuery(dbCommand);
      }
      finally
      {
        dbCommand?.Dispose();
      }
      // The value returned is null. Failures from the procedure reach the caller as exceptions,
      // since no catch block is present.
      return result;
    }
  }
}
