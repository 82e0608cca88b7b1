/*
 * Reads and writes product master rows for the firm of the user passed to the constructor. The
 * constructor resolves a database handle from that user once, and both methods run their commands
 * through it and dispose each command in a finally block. GetFullProductMaster builds a SELECT
 * against vewpmProductMaster, often paired with a row count query, and returns the resulting
 * DataSet with the count copied into its out parameter. SetProductMaster first writes a history
 * entry. It then inserts or deletes through stored procedures or updates through a parameterised
 * statement, and reports the outcome of that write as a message string.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using DAL;
using Model;
 

namespace DAL
{
  /// <summary>
  /// This class provides data services from the database for the Product Master.
  /// Note that this is a data service only
  /// </summary>
  public class dalProductMaster
  {

    private Model.modUser modUserObjValue;
    /// <summary>
    /// Shared by both methods for the life of the instance; each call disposes only the command it
    /// builds, not this handle.
    /// </summary>
    Database objDatabase;
    string strQuery;
    public dalProductMaster(Model.modUser vCurrUserObj)
    {

      this.CurrUserObj = vCurrUserObj;
      // The user must be assigned first because this lookup reads it back through CurrUserObj.
      objDatabase = DBHelper.GetDatabase(CurrUserObj);
    }
    
    private Model.modUser CurrUserObj
    {
      get { return modUserObjValue; }
      set { modUserObjValue = value; }
    }
    #region public functions

    /// <summary>
    /// Method to fetch full list of Product Master records
    /// </summary>
    /// 
    public DataSet GetFullProductMaster(int? vRecordnumber, bool AllRecords, out int Count)
    {
      DataSet ds = new DataSet();
      DbCommand DbCommand = null;
      string strQuery = string.Empty;
      string LogMsg;

      try
      {
        // Starts at zero and stays there when the result has no second table or that table is
        // empty, as on the record-number path, which adds no count query.
        Count = 0;

        // AllRecords returns every row of the firm ordered by description, with the firm's count
        // query handed to DBHelper.QueryCreator together with the row query.
        if (AllRecords)
        {
          strQuery = "SELECT A.CPRODUCTDESCRIPTION, A.CFTFRONTENDPRODCODE, A.CPRODTYPE,";
          strQuery = strQuery + " A.CASIANPROFILE, A.NASIANSUFFIX, A.NASIANDRBALANCE, A.CTRADESUFFIX,";
          strQuery = strQuery + " A.NEQUATEFRONTENDCODE, A.NPRODUCTCODE, A.CSEGMENT FROM vewpmProductMaster A";
          strQuery = strQuery + " Where A.CFIRMNUMBER  =" + CurrUserObj.FirmNumber + " Order By A.CPRODUCTDESCRIPTION";


          strQuery = DBHelper.QueryCreator(new string[] { strQuery, "SELECT COUNT(*) FROM vewpmProductMaster Where CFIRMNUMBER ='" + CurrUserObj.FirmNumber + "'" });


        }
        else
        {
          strQuery = "SELECT A.CPRODUCTDESCRIPTION, A.CFTFRONTENDPRODCODE, A.CPRODTYPE,";
          strQuery = strQuery + " A.CASIANPROFILE, A.NASIANSUFFIX, A.NASIANDRBALANCE, A.CTRADESUFFIX,";
          strQuery = strQuery + " A.NEQUATEFRONTENDCODE, A.NPRODUCTCODE, A.CSEGMENT FROM vewpmProductMaster A";

          // Without a record number the list is limited by NROWNUM against
          // Library.maxUIdisplayrecords and paired with the firm count. With a record number, only
          // products whose code is greater than it come back; for example, 500 returns codes 501
          // and above, with no count query.
          if (vRecordnumber == null)
          {
            strQuery = strQuery + " WHERE A.CFIRMNUMBER  =" + CurrUserObj.FirmNumber + " ";
            // This branch only runs when AllRecords is false, so the row limit is applied whenever
            // no record number is given.
            if (AllRecords == false)
              strQuery = strQuery + " And A.NROWNUM < " + Library.maxUIdisplayrecords;
            strQuery = DBHelper.QueryCreator(new string[] { strQuery, "SELECT COUNT(*) FROM vewpmProductMaster WHERE CFIRMNUMBER ='" + CurrUserObj.FirmNumber + "'" });
          }
          else
            strQuery = strQuery + " WHERE A.CFIRMNUMBER  =" + CurrUserObj.FirmNumber + " and A.NPRODUCTCODE>" + vRecordnumber;

         
        }

        DbCommand = objDatabase.GetSqlStringCommand(strQuery);
        // Both cursor names are registered whichever query text was built; the first result table
        // holds the rows and the second, when present, the count.
        DBHelper.AddCursor(ref DbCommand, "rc_refdata");
        DBHelper.AddCursor(ref DbCommand, "rc_refdata_count");

        LogMsg = "On Loading Dordarix Product Master";
        ds = objDatabase.ExecuteDataSet(DbCommand);
        // Reads the first cell of the second table. If the count query returns 250, Count is 250
        // even though the row list itself is capped.
        if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
          Count = Convert.ToInt32(ds.Tables[1].Rows[0][0]);

      }
      finally
      {
        if (DbCommand != null) DbCommand.Dispose();
      }
      return ds;
    }


    /// <summary>
    /// This function is used to insert/update/delete the Product Master details in the database
    /// </summary>
    /// <param name="vProductMasterParam">GetProductMaster class carrying input parameters</param>
    /// <param name="UserAction">Type of operation Insert/Update/Delete</param>
    /// <returns>Success message on success and error message on error</returns>
    public string SetProductMaster(Model.GetProductMaster vProductMasterParam, string UserAction)
    {


      string returnValue = null;
      string strQuery = string.Empty;

      DbCommand DbCommand = null;

      string strActionOn = "Product Master";
      // For product code 42 in update mode this gives "Product Code : 42 Modified."; any action
      // that is neither insert nor update is worded as Deleted.
      string strComment = "Product Code : " + vProductMasterParam.NPRODUCTCODE.ToString().Trim() + " " + (UserAction == Library.InsertMode ? "Addition" : (UserAction == Library.UpdateMode ? "Modified" : "Deleted")) + ".";
      dalLDClassLibrary objdalLDLibrary = new dalLDClassLibrary(CurrUserObj);
      // Written before the try block, so the history entry is stored even if the database write
      // later fails. An exception thrown here reaches the caller instead of becoming the returned
      // message.
      objdalLDLibrary.OptionHistory(strActionOn, strComment, 1876, "3.2.1", "", "", 0, true);

      //To check if new record is to be inserted

      try
      {
        // Insert binds every column, including financial year and segment, to the insert
        // procedure; the command runs in the shared execution step after the branches.
        if (UserAction == Library.InsertMode)
        {
          DbCommand = objDatabase.GetStoredProcCommand("prc_ins_dordarix_productMaster");
          objDatabase.AddInParameter(DbCommand, "ai_cfirmnumber", DbType.String, vProductMasterParam.CFIRMNUMBER);
          objDatabase.AddInParameter(DbCommand, "ai_cfinancialyear", DbType.String, vProductMasterParam.CFINANCIALYEAR);
          objDatabase.AddInParameter(DbCommand, "ai_nproductcode", DbType.Int32, vProductMasterParam.NPRODUCTCODE);
          objDatabase.AddInParameter(DbCommand, "ai_cproductdescription", DbType.String, vProductMasterParam.CPRODUCTDESCRIPTION);
          objDatabase.AddInParameter(DbCommand, "ai_csegment", DbType.String, vProductMasterParam.CSEGMENT);
          objDatabase.AddInParameter(DbCommand, "ai_cFtFrontendProdCode", DbType.String, vProductMasterParam.CFTFRONTENDPRODCODE);
          objDatabase.AddInParameter(DbCommand, "ai_cProdType", DbType.String, vProductMasterParam.CPRODTYPE);
          objDatabase.AddInParameter(DbCommand, "ai_cAsianProfile", DbType.String, vProductMasterParam.CASIANPROFILE);
          objDatabase.AddInParameter(DbCommand, "ai_nAsianSuffix", DbType.String, vProductMasterParam.NASIANSUFFIX);
          objDatabase.AddInParameter(DbCommand, "ai_nAsianDrBalance", DbType.String, vProductMasterParam.NASIANDRBALANCE);
          objDatabase.AddInParameter(DbCommand, "ai_cTradeSuffix", DbType.String, vProductMasterParam.CTRADESUFFIX);
          objDatabase.AddInParameter(DbCommand, "ai_nEquateFrontendCode", DbType.String, vProductMasterParam.NEQUATEFRONTENDCODE);
        }
        else if (UserAction == Library.UpdateMode)
        {
          // Update only builds the statement text with colon placeholders here; the command is
          // created and its parameters bound further down, once strQuery is complete.
          strQuery = " UPDATE vewpmProductMaster SET CPRODUCTDESCRIPTION=:CPRODUCTDESCRIPTION,";
          strQuery = strQuery + " CFTFRONTENDPRODCODE=:CFTFRONTENDPRODCODE,";
          strQuery = strQuery + " CPRODTYPE=:CPRODTYPE,";
          strQuery = strQuery + " CASIANPROFILE=:CASIANPROFILE,";
          strQuery = strQuery + " NASIANSUFFIX=:NASIANSUFFIX,";
          strQuery = strQuery + " NASIANDRBALANCE=:NASIANDRBALANCE,";
          strQuery = strQuery + " CTRADESUFFIX=:CTRADESUFFIX,";
          strQuery = strQuery + " NEQUATEFRONTENDCODE=:NEQUATEFRONTENDCODE";
          strQuery = strQuery + " WHERE CFIRMNUMBER=:CFIRMNUMBER";
          strQuery = strQuery + " AND NPRODUCTCODE=:NPRODUCTCODE";
        }
        else if (UserAction == Library.DeleteMode)
        {
          DbCommand = objDatabase.GetStoredProcCommand("prc_del_dordarix_productMaster");
          objDatabase.AddInParameter(DbCommand, "ai_cfirmnumber", DbType.String, vProductMasterParam.CFIRMNUMBER);
          objDatabase.AddInParameter(DbCommand, "ai_cfinancialyear", DbType.String, vProductMasterParam.CFINANCIALYEAR);
          objDatabase.AddInParameter(DbCommand, "ai_nproductcode", DbType.String, vProductMasterParam.NPRODUCTCODE);

          // Delete runs immediately and sets its success text here, which is why the shared
          // execution step below skips delete mode; the affected row count is not checked.
          int Ret = objDatabase.ExecuteNonQuery(DbCommand);
          returnValue = "Product Master details has been Successfully " + UserAction + " in the Database";
        }


        //Run the stored procedure, or the update statement when modifying
        if (UserAction != Library.UpdateMode)
        {
          // Only insert reaches this call: update is handled in the else branch and delete has
          // already executed.
          if (UserAction != Library.DeleteMode)
          {
            int intRet = objDatabase.ExecuteNonQuery(DbCommand);
          }
        }
        else
        {
          // Parameter names match the placeholders in strQuery one for one; CFIRMNUMBER and
          // NPRODUCTCODE pick the row to change.
          DbCommand = objDatabase.GetSqlStringCommand(Convert.ToString(strQuery));
          objDatabase.AddInParameter(DbCommand, "CPRODUCTDESCRIPTION", DbType.String, vProductMasterParam.CPRODUCTDESCRIPTION);
          objDatabase.AddInParameter(DbCommand, "CFTFRONTENDPRODCODE", DbType.String, vProductMasterParam.CFTFRONTENDPRODCODE);
          objDatabase.AddInParameter(DbCommand, "CPRODTYPE", DbType.String, vProductMasterParam.CPRODTYPE);
          objDatabase.AddInParameter(DbCommand, "CASIANPROFILE", DbType.String, vProductMasterParam.CASIANPROFILE);
          objDatabase.AddInParameter(DbCommand, "NASIANSUFFIX", DbType.String, vProductMasterParam.NASIANSUFFIX);
          objDatabase.AddInParameter(DbCommand, "NASIANDRBALANCE", DbType.String, vProductMasterParam.NASIANDRBALANCE);
          objDatabase.AddInParameter(DbCommand, "CTRADESUFFIX", DbType.String, vProductMasterParam.CTRADESUFFIX);
          objDatabase.AddInParameter(DbCommand, "NEQUATEFRONTENDCODE", DbType.String, vProductMasterParam.NEQUATEFRONTENDCODE);
          objDatabase.AddInParameter(DbCommand, "CFIRMNUMBER", DbType.String, vProductMasterParam.CFIRMNUMBER);
          objDatabase.AddInParameter(DbCommand, "NPRODUCTCODE", DbType.String, vProductMasterParam.NPRODUCTCODE);
          int intRet = objDatabase.ExecuteNonQuery(DbCommand);
          // Exactly one affected row counts as success. Zero rows, for example when no product
          // with that code exists for the firm, yield the error text.
          if (intRet == 1)
            returnValue = "Product Master details has been Successfully " + UserAction + " in the Database";
          else
          {
            returnValue = "Error saving Product Master in Database";
          }


        }


        // Supplies the success text for insert, whose execution result is not inspected and which
        // sets no message above.
        if (returnValue == null)
          returnValue = "Product Master details has been Successfully " + UserAction + " in the Database";
      }
      catch (Exception exc)
      {
        // Database errors come back as their message text, so callers tell success from failure by
        // comparing the returned string.
        returnValue = exc.Message;
      }
      finally
      {
        if (DbCommand != null)
          DbCommand.Dispose();
      }

      return returnValue;
    }

 

    #endregion
  }

}
