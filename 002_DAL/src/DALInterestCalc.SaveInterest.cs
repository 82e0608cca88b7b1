/*
 * Saves interest calculation rates in one transaction, deletes them, and looks up a client's long
 * name. SaveIntrestCalc writes an option-history entry and then builds either a DELETE or a MERGE
 * statement. It array-binds one ID per list item so the statement runs once for each element,
 * commits, and returns a status message. On failure it rolls back, appends to an error log and
 * rethrows. In every case it finally calls DBConnection.Kill on the shared objldclasslibrary.
 * getClientName runs a firm-filtered query through the Enterprise Library database object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;
using Model;
using System.IO;
using System.Windows.Forms;


namespace DAL
{
    public partial class DALInterestCalc : DalDispose
    {
        /// <summary>
        /// Delete equal to 1 takes the delete path and any other value takes the merge path. Each
        /// element supplies its CMBCHRGCD as the ID. Errors are rethrown, not returned as text.
        /// </summary>
        public string SaveIntrestCalc(List<ModSubCharStatus> _List ,int Delete)
        {
            string strResult = string.Empty;
         
            OracleTransaction oTrans = null;
            // The transaction starts on the shared connection before the try block, so a failure
            // here skips the rollback and logging below.
            oTrans = objldclasslibrary.gcConn.BeginTransaction();
            OracleCommand oCmd = objldclasslibrary.gcConn.CreateCommand();
            oCmd.Transaction = oTrans;
            // Binding by name lets ":ID" in either statement match the parameter named "ID".
            oCmd.BindByName = true;
            oCmd.CommandType = CommandType.Text;

            string strSQL = string.Empty;
          
            try
            {

              
                if (Delete == 1)
                {
                    int lcmoduleid = 2352;
                    String lcremarks = "Delete Intrest Calc Date ";
                    // The history entry is written through a separate dalLDClassLibrary instance
                    // before the statement is executed.
                    new dalLDClassLibrary(currUserObj).OptionHistory("Interest Calculation", lcremarks, lcmoduleid, "", "", "", 0, true, 1);

                    strSQL = "DELETE FROM TBLINTRESTCALCRATE WHERE ID = :ID ";
                    // The firm number is placed directly in the text, so only the current user's
                    // firm's rows with the given IDs are deleted.
                    strSQL = strSQL + " AND FIRM_NO = '" + currUserObj.FirmNumber + "'";
                }
                else
                {
                    int lcmoduleid = 2352;
                    String lcremarks = "Insert/Modify Intrest Calc Date " ;
                    new dalLDClassLibrary(currUserObj).OptionHistory("Interest Calculation", lcremarks, lcmoduleid, "", "", "", 0, true, 1);

                    // MERGE keyed on ID alone. A matching row has its fields updated and is
                    // reactivated: deactivation fields are cleared and Active and Status are set.
                    // Otherwise a row is inserted with the firm number, with CREATEDBY taken from
                    // MODIFIEDBY, and with no ID column listed.
                    strSQL = @"
                                MERGE INTO TBLINTRESTCALCRATE taget USING (SELECT :ID AS ID, ";
                        strSQL = strSQL + " " + currUserObj.FirmNumber + " AS FIRM_NO, ";
                        strSQL += " :FYEAR AS FYEAR , ";
                        strSQL += @" :FromDate AS FromDate ,  
                                    :TODATE AS TODATE ,:RATE AS RATE , :MODIFIEDBY AS MODIFIEDBY FROM DUAL) source ";
                        strSQL += @" on (taget.ID = source.ID ) ";
                        strSQL += @" when matched then update 
                                      set taget.FYEAR = source.FYEAR, ";
                        strSQL += @" taget.FromDate = source.FromDate, 
                                              taget.TODATE = source.TODATE, ";
                        strSQL += @" taget.RATE=source.RATE, 
                                              taget.MODIFIEDBY = source.MODIFIEDBY,
                                              taget.MODIFIEDDATE = SYSDATE, ";
                        strSQL += @" taget.DEACTIVATED_BY = NULL,
                                              taget.DEACTIVATED_DATE = NULL, ";
                        strSQL += @" taget.Active = 1,
                                              taget.Status = 'ACTIVE' ";
                        strSQL += @" when not matched then insert(FIRM_NO,
                                    FYEAR, FromDate,TODATE,RATE ,CREATEDBY , CREATED_DATE ,Active ,Status )   ";
                        strSQL = strSQL + " values(" + currUserObj.FirmNumber + ", source.FYEAR , source.FromDate, source.TODATE ,source.RATE, ";
                        strSQL += @" source.MODIFIEDBY,SYSDATE , 1 , 'ACTIVE')
                                ";
                        }

                        oCmd.CommandText = strSQL;
                  
                        // With array binding, a list of three items runs the statement three times
                        // in one call, once per code.
                        oCmd.ArrayBindCount = Convert.ToInt32( _List.Select(p => p.CMBCHRGCD).ToArray().Count());
                        OracleParameter Id = new OracleParameter("ID", OracleDbType.Char, 10, ParameterDirection.Input);
                        // The values array follows list order, and row n of the batch uses element
                        // n's CMBCHRGCD.
                        Id.Value = _List.Select(P => P.CMBCHRGCD).ToArray();
                        oCmd.Parameters.Add(Id);
                  
                       oCmd.ExecuteNonQuery();
                   
                        // The commit happens only after every bound row has executed.
                        oTrans.Commit();

                oCmd.Dispose();
                        oCmd = null;
                        oTrans = null;

                        if (Delete == 1)
                        {
                           
                            strResult = "Data Successfully Deleted.";
                        }
                        else
                        {
                            strResult = "Data Successfully Saved.";
                        }

            }
            catch (Exception ex)
            {
                // The rollback undoes all rows of the batch together.
                oTrans.Rollback();

                strResult = "Exception:" + ex.Message + strSQL;
                // The message and the SQL text are appended to ERRORLog.txt under the download
                // path.
                File.AppendAllText(bllBase.getDownloadPath() + "\\ERRORLog.txt", ex.Message + strSQL + Environment.NewLine);
                // ORA-00001 is Oracle's unique-constraint violation and is rethrown with a
                // duplicate-data message.
                if (ex.Message.StartsWith("ORA-00001"))
                {
                    throw new Exception("Data Alreay exists");
                }
               
                else
                {
                    throw new Exception(ex.Message);
                }
            }
            finally
            {
                // Runs after both success and failure, closing out the shared connection object.
                DBConnection.Kill(objldclasslibrary);
            }
            return strResult;
            
        }

        /// <summary>
        /// Reads only the first cell of the first row, and throws if the table has no rows.
        /// </summary>
        private GetDirPath MapDirPath(DataTable dataTable)
        {
            GetDirPath txtDirPath = new GetDirPath
            { 
                DirPath = dataTable.Rows[0][0].ToString()
            };
            return txtDirPath;
        }

        /// <summary>
        /// Returns a schema prefix with a trailing dot, for forming qualified table names.
        /// </summary>
        private string sGetMfdbname()
        {
            return "MFSETTINGS.";
        }

        public DataTable getClientName(string lcClientCode)
        {

            // Resets the shared command field before reuse. The returned table is empty when no
            // client matches CD within the firm.
            dtComm = null;
            DataSet dsClientName = new DataSet();

            string lcSQLString = "SELECT LONG_NAME FROM MFSETTINGS.CLIENT1";
            lcSQLString = lcSQLString + " WHERE FIRM_NO='" + currUserObj.FirmNumber + "'";
            lcSQLString = lcSQLString + @" AND CD = :CD";

            dtComm = dtDatabase.GetSqlStringCommand(lcSQLString);
            dtDatabase.AddInParameter(dtComm, "CD", DbType.String, lcClientCode);
            dsClientName = dtDatabase.ExecuteDataSet(dtComm);

            return dsClientName.Tables[0];
         
        }

    }
}
