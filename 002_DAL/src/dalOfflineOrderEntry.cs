/*
 * Supports offline order entry. It returns closing market rates and company lists through
 * ldclasslibrary, loads refresh data with one query, and runs one statement per grid row inside a
 * single Oracle transaction. SQL text and messages are assembled from A.StringTable.Get values
 * joined with user and form data, and ScriptCode, clientCode, Exchcode and BookType pass through
 * EscapeSqlLiteral first. The lookup methods use the ldclasslibrary connection opened in the
 * constructor. GetRefreshData and SaveOfflineEntry open their own OracleConnection from
 * DBHelper.GetMyconn.
 */
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace DAL
{
    public class dalOfflineOrderEntry : DalDispose
    {
        private Microsoft.Practices.EnterpriseLibrary.Data.Database currDatabase;
        private Model.modUser currUserObj;
        private string gcErrormessage;
        
        Ldcommon.ldclasslibrary loldclasslibrary = null;
        public dalOfflineOrderEntry(Model.modUser vCurrUserObj)
        {
            currUserObj = vCurrUserObj;
            loldclasslibrary = new Ldcommon.ldclasslibrary();
            currDatabase = DBHelper.GetDatabase(currUserObj);
            string lcErrormessage = DBConnection.Initconnection(currUserObj, loldclasslibrary, "");
        }
        private modUser CurrUserObj
        {
            get { return currUserObj; }
            set { currUserObj = value; }
        }

        /// <summary>
        /// Doubles every single quote so the text can sit inside a quoted literal: for example,
        /// ab'c becomes ab''c. Convert.ToString turns null into an empty string.
        /// </summary>
        private static string EscapeSqlLiteral(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }
       

        /// <summary>
        /// The three arguments are not used, and the library is always called with 0, true and 0.
        /// </summary>
        public DataTable Closingmarketrate(int a, bool b, int c)
        {
            DataTable ldt = new DataTable();
            try
            {
                ldt = loldclasslibrary.Closingmarketrate(0, true, 0);
                string fgfg = A.StringTable.Get(529263);
                int vg = 81;
                dalLDClassLibrary oDalLDClassLibrary = new dalLDClassLibrary(CurrUserObj);
                // Logging runs before the error checks, so the call is recorded even when the
                // lookup then fails.
                oDalLDClassLibrary.OptionHistory(A.StringTable.Get(469058), fgfg, vg, A.StringTable.Get(13356), "", "", 0, true, 1);
                gcErrormessage = loldclasslibrary.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                    throw new Exception(gcErrormessage);
                // A null or empty table becomes an exception, so a normal return always has rows.
                if (ldt == null || ldt.Rows.Count <= 0)
                    throw new Exception(A.StringTable.Get(529346));
                return ldt;
            }
            catch (Exception ex)
            {
                // Only the message survives the rewrap; the exception type and stack trace are
                // lost.
                throw new Exception(ex.Message);
            }
            finally
            {
                  // Kill runs on every exit, after the return value has been chosen.
                  DBConnection.Kill(loldclasslibrary);
            }
        }

        public DataTable CompanyForExchange_Booktype(string tcExchangecode, string tcBooktypecode, int tnFullstkcode, string tcDbfalias, int tnIndexorder, int tnDatasessionid, string tcMainstring, int tnAngleselection)
        {
            DataTable ldt = new DataTable();
            try
            {
                ldt = loldclasslibrary.CompanyForExchange_Booktype(tcExchangecode, tcBooktypecode, tnFullstkcode, tcDbfalias, tnIndexorder, tnDatasessionid, tcMainstring, tnAngleselection);
                // The error text is captured here but checked only after the logging call.
                gcErrormessage = loldclasslibrary.gcErrormessage;
                string fgfg = A.StringTable.Get(529367);
                int vg = 81;
                dalLDClassLibrary oDalLDClassLibrary = new dalLDClassLibrary(CurrUserObj);
                oDalLDClassLibrary.OptionHistory(A.StringTable.Get(469058), fgfg, vg, A.StringTable.Get(13356), "", "", 0, true, 1);
                if (ErrorHelper.HasError(gcErrormessage))
                    throw new Exception(gcErrormessage);
                // A lookup with no rows is reported as an error, not as an empty table.
                if (ldt == null || ldt.Rows.Count <= 0)
                    throw new Exception(A.StringTable.Get(521834));
                return ldt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
               
                DBConnection.Kill(loldclasslibrary);
            }
        }
        
        public DataTable GetRefreshData(DateTime previousdate)
        {
            
            string myConnection = string.Empty;
            string lcQuery = string.Empty;
            myConnection = DBHelper.GetMyconn(CurrUserObj);
            OracleConnection myconn = new OracleConnection(myConnection);
            // The connection is private to this call and opened before the try, so a failed Open
            // reaches the caller directly.
            myconn.Open();
            OracleTransaction transaction = null;
            DataSet mySet = new DataSet();
            try
            {
                DataTable mdt = new DataTable();

                transaction = myconn.BeginTransaction();
                OracleCommand myCommand = myconn.CreateCommand();
                lcQuery = string.Empty;

                lcQuery = lcQuery + A.StringTable.Get(529438);
                lcQuery = lcQuery + A.StringTable.Get(529722);
                lcQuery = lcQuery + A.StringTable.Get(530014);
                // FirmNumber and previousdate.ToString() are placed straight into the query text,
                // so the query changes with the firm and with the current culture's date format.
                // FirmNumber appears three times in total.
                lcQuery = lcQuery + A.StringTable.Get(530290) + CurrUserObj.FirmNumber + A.StringTable.Get(15714);
                lcQuery = lcQuery + A.StringTable.Get(530518) + previousdate.ToString() + A.StringTable.Get(530589) + CurrUserObj.FirmNumber +
                    A.StringTable.Get(530646) + CurrUserObj.FirmNumber + A.StringTable.Get(56015);
                lcQuery = lcQuery + A.StringTable.Get(530705);

                // The adapter is stored on the shared library object, replacing its previous
                // moDataadapter.
                loldclasslibrary.moDataadapter = new OracleDataAdapter(lcQuery, myconn);
                int myFillResult = loldclasslibrary.moDataadapter.Fill(mdt);
                string llogfgfg = A.StringTable.Get(530917);
                int vgvgvg = 81;
                dalLDClassLibrary odallog = new dalLDClassLibrary(CurrUserObj);
                odallog.OptionHistory(A.StringTable.Get(469058), llogfgfg, vgvgvg, A.StringTable.Get(13356), "", "", 0, true, 1);


                return mdt;
                 

            }
            catch(Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                lcQuery = string.Empty;
                mySet = null;
                // The private connection is disposed on every exit, and then Kill runs on the
                // library object.
                myconn.Dispose();
                
                 DBConnection.Kill(loldclasslibrary);
            }
        }

        public string SaveOfflineEntry(Model.ModOfflineOrderEntry formParam, List<Model.ModOfflineOrderEntryGrid> gridParam)
        {
            string resultText = string.Empty;
            string myConnection = string.Empty;
            string lcQuery = string.Empty;
            myConnection = DBHelper.GetMyconn(CurrUserObj);
            OracleConnection myconn = new OracleConnection(myConnection);
            // The connection is opened before the try, so an Open failure skips the rollback
            // handling below.
            myconn.Open();
            OracleTransaction transaction = null;
            DataSet mySet = new DataSet();
            try
            {
                

                transaction = myconn.BeginTransaction();
                OracleCommand myCommand = myconn.CreateCommand();
                
                // The first statement returns the starting sequence value for the rows. A result
                // of 0 is raised to 1.
                lcQuery = lcQuery + A.StringTable.Get(530976);
                myCommand.CommandText = lcQuery;
                int count =Convert.ToInt32(myCommand.ExecuteScalar());
                if (count == 0) 
                    count = 1;

                lcQuery = string.Empty;
                myCommand.CommandType = CommandType.Text;
                // The command is bound to the transaction only after that first read.
                myCommand.Transaction = transaction;
                myCommand.Connection = myconn;
                // One statement runs per grid row, all inside the transaction. An empty list
                // executes nothing and still commits and reports success.
                foreach (Model.ModOfflineOrderEntryGrid item in gridParam)
                {
                    lcQuery = lcQuery + A.StringTable.Get(531083);
                    // Each statement is rebuilt from string-table fragments around the row and
                    // form values. Both dates use the format from A.StringTable.Get(290632).
                    lcQuery = lcQuery + A.StringTable.Get(531142) + formParam
                        .TransactionDate.ToString(A.StringTable.Get(290632)) + A.StringTable.Get(531191)
                        + CurrUserObj.FirmNumber + A.StringTable.Get(531252);
                    // ScriptCode, clientCode, Exchcode and BookType are escaped before being
                    // placed in the text. The other values go in as their ToString or raw text.
                    lcQuery = lcQuery + A.StringTable.Get(531289) + EscapeSqlLiteral(item.ScriptCode) + A.StringTable.Get(531308)
                        + EscapeSqlLiteral(item.clientCode) + A.StringTable.Get(531351) + EscapeSqlLiteral(formParam.Exchcode) + A.StringTable.Get(531388);
                    lcQuery = lcQuery + A.StringTable.Get(531289) + EscapeSqlLiteral(formParam.BookType) + A.StringTable.Get(531421)
                        + formParam.Settlement.ToString() + A.StringTable.Get(531456) + item.BS + A.StringTable.Get(531497);
                    lcQuery = lcQuery + A.StringTable.Get(408510) + item.Quantity.ToString() + A.StringTable.Get(531528)
                        + formParam.BatchNumber.ToString() + A.StringTable.Get(531563) + count.ToString() + A.StringTable.Get(531592);
                    lcQuery = lcQuery + A.StringTable.Get(531289) + item.Price.ToString() + A.StringTable.Get(531629)
                        + item.OT + A.StringTable.Get(531658);
                    lcQuery = lcQuery + A.StringTable.Get(531289) + CurrUserObj.UserName + A.StringTable.Get(531695)
                        + formParam.PreviousTransactionDtae.ToString(A.StringTable.Get(290632)) + A.StringTable.Get(531748);
                    lcQuery = lcQuery + A.StringTable.Get(531845);
                    lcQuery = lcQuery + A.StringTable.Get(531854);
                    lcQuery = lcQuery + A.StringTable.Get(532000);
                    lcQuery = lcQuery + A.StringTable.Get(532037);
                    lcQuery = lcQuery + A.StringTable.Get(532076);
                    lcQuery = lcQuery + A.StringTable.Get(532169);
                    lcQuery = lcQuery + A.StringTable.Get(532258);
                    lcQuery = lcQuery + A.StringTable.Get(532343);
                    lcQuery = lcQuery + A.StringTable.Get(532438);
                    lcQuery = lcQuery + A.StringTable.Get(532519);
                    lcQuery = lcQuery + A.StringTable.Get(532610);
                    lcQuery = lcQuery + A.StringTable.Get(532709);
                    lcQuery = lcQuery + A.StringTable.Get(532754);
                    lcQuery = lcQuery + A.StringTable.Get(532779);
                    lcQuery = lcQuery + A.StringTable.Get(533083);
                    lcQuery = lcQuery + A.StringTable.Get(533355);
                    lcQuery = lcQuery + A.StringTable.Get(533380);
                    lcQuery = lcQuery + A.StringTable.Get(533712);
                    myCommand.CommandText = lcQuery;
                    int abc = myCommand.ExecuteNonQuery();
                    // count gives each row the next number: a starting value of 7 yields 7, 8 and
                    // 9 for three rows.
                    count++;
                    lcQuery = string.Empty;
                }

                // Commit runs only after every row has succeeded, so the rows are saved together
                // or not at all.
                transaction.Commit();
                myCommand.Dispose();
                myCommand = null;
                resultText = "Order is saved Sucessfully";
                
            }
            catch (Exception e)
            {
                // Any failure rolls back every row this call has inserted.
                transaction.Rollback();
                // ORA-01400 is Oracle's error for inserting NULL into a NOT NULL column, so it is
                // mapped to a prompt to fill the mandatory fields. Other errors are rethrown by
                // message only.
                if (e.Message.StartsWith("ORA-01400"))
                {
                    throw new Exception("Please fill all mandatory field(s)");
                }
                throw new Exception(e.Message);
            }
            finally
            {
                myconn.Dispose();
            }
            return resultText;
        }
        
    }
}
