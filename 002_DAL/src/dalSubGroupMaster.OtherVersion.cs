using System;
using System.Linq;
using System.Data;
using System.Data.OleDb;
using System.Data.Common;
using System.Security.Cryptography;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Ldcommon;


namespace DAL
{
    /// <summary>
    /// This class contains the methods required for the Data access layer (DAL), like
    /// selection of Records, add, copy and delete, for Sub Group Family Master
    /// </summary>
    public class dalSubGroupMaster
    {
        Database apiLocalData = null;
        string gcErrormessage = null;
        modUser CurrUserObj;
        private ldclasslibrary _ClassLibrary = null;
        /// <summary>
        /// The database is resolved once per user when the object is built and reused by every
        /// method.
        /// </summary>
        public dalSubGroupMaster(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            apiLocalData = DBHelper.GetDatabase(CurrUserObj);
            _ClassLibrary = new ldclasslibrary();
        }

        /// <summary>
        /// This method is used to get the Sub Group Family Master records from the database.
        /// </summary>
        /// <returns>Returns a dataset containing the Sub Group Family Master records that meet the specified criteria.</returns>
        public DataSet GetSubGroupMaster(int? vRecordnumber, bool AllRecords, out int Count)
        {
            DataSet dsCustomerMaster = new DataSet();
            DbCommand sqlString = null;
            string lcCommandText = string.Empty;
            Ldcommon.ldclasslibrary _ClassLibrary = new Ldcommon.ldclasslibrary();
            DBConnection.Initconnection(CurrUserObj, _ClassLibrary, "");
            try
            {
                Count = 0;
                if (AllRecords)
                {
                    lcCommandText = "SELECT BORMAS.* ";
                    lcCommandText = lcCommandText + " FROM BORMAS ";
                    // The firm filter sits in the join condition rather than the WHERE clause, so
                    // every LMXGRM row is kept by the right join even when no BORMAS row matches;
                    // its BORMAS columns then come back null.
                    lcCommandText = lcCommandText + " RIGHT JOIN LMXGRM on BORMAS.COOWNCODE=LMXGRM.COOWNCODE AND BORMAS.CFIRMNUMBER='" + CurrUserObj.FirmNumber + "'";
                    lcCommandText += @_ClassLibrary.Loginoperatorfilter("BORMAS", "", 1, true);
                    // Only rows with family relation 'S' are listed.
                    lcCommandText = lcCommandText + " WHERE  LMXGRM.CFAMILAREL='S'";
                    lcCommandText = DBHelper.QueryCreator(lcCommandText, " where  LMXGRM.CFIRMNUMBER='" + CurrUserObj.FirmNumber + "'" + _ClassLibrary.Loginoperatorfilter("LMXGRM", "", 1, true));

                }
                else
                {
                    lcCommandText = "SELECT ";
                    lcCommandText = lcCommandText + " RECORDNUMBER, ";
                    lcCommandText = lcCommandText + " CFIRMNUMBER, CFINANCIALYEAR, COOWNCODE, cownname, CFAMILAREL FROM LMXGRM ";
                    if (vRecordnumber == null)
                    {
                        lcCommandText = lcCommandText + " WHERE  LMXGRM.CFIRMNUMBER='" + CurrUserObj.FirmNumber + "'" + _ClassLibrary.Loginoperatorfilter("LMXGRM", "", 1, true) + " ";
                        if (!AllRecords)
                        {
                            lcCommandText = lcCommandText + "AND (LMXGRM.CFAMILAREL IN ('S')) ";
                        }
                        lcCommandText = DBHelper.QueryCreator(lcCommandText, " where LMXGRM.CFIRMNUMBER='" + CurrUserObj.FirmNumber + "'" + _ClassLibrary.Loginoperatorfilter("LMXGRM", "", 1, true));

                    }
                    else
                    {
                        lcCommandText = lcCommandText + " WHERE  LMXGRM.CFIRMNUMBER='" + CurrUserObj.FirmNumber + "' " + @_ClassLibrary.Loginoperatorfilter("LMXGRM", "", 1, true);
                        // The record number is an integer, so it is appended without quotes.
                        lcCommandText = lcCommandText + "AND LMXGRM.RECORDNUMBER=" + vRecordnumber;



                    }

                }
                sqlString = apiLocalData.GetSqlStringCommand(lcCommandText);
                DBHelper.AddCursor(ref sqlString, "RESULT_CURSOR1");
                DBHelper.AddCursor(ref sqlString, "RESULT_CURSOR2");

                dsCustomerMaster = apiLocalData.ExecuteDataSet(sqlString);
            }
            finally
            {
                // The command is disposed even when the query throws; exceptions here reach the
                // caller, unlike SetSubGroupMaster, which returns them as text.
                if (sqlString != null) sqlString.Dispose();
            }

            return dsCustomerMaster;

        }

        /// <summary>
        /// This method returns a DataTable containing information about sub family details, based on the provided main code.
        /// </summary>
        /// <returns>Returns a DataTable containing information about sub family details, based on the provided main code.</returns>
        public DataTable getSubfamily(string tcMainString, int tnAngleSelection)
        {
            /* Method Overview - getSubfamily(string,int)
             * 
                            1. We will get the The Query string
                            2.Implemented sql connection from connection class -> ldclasslibrary file and from dalClass(_dalLDClass)
                            3.call the method LD_DataTable(lcQueryString,True) from dalLDClassLibrary.,
                            the will show the records in the sub window to find each record details for the into the grid of subgroup master form
                            4.If no record is found or there is any error the will show error messages
                            5.Returns tbSubFamily containing all records
             */
            //declaration section
            string lcQueryString = string.Empty;
            DataTable tbSubFamily = new DataTable();
            // Declaring a variable _ClassLibrary of type ldclasslibrary and initializing it with a new instance of ldclasslibrary.
            Ldcommon.ldclasslibrary _ClassLibrary = new Ldcommon.ldclasslibrary();
            DBConnection.Initconnection(CurrUserObj, _ClassLibrary, "");

            //program section

            try
            {
                lcQueryString = "Select  A.* ";
                lcQueryString = lcQueryString + " From COW_SUB A ";
                lcQueryString = lcQueryString + " Where A.CFIRMNUMBER='" + CurrUserObj.FirmNumber + "'";
                // A null main code is searched as an empty code, and single quotes are doubled so
                // that O'B becomes O''B inside the SQL literal.
                lcQueryString = lcQueryString + " and A.COOWNCODE='" + (tcMainString ?? string.Empty).Replace("'", "''") + "'";
                lcQueryString += _ClassLibrary.Loginoperatorfilter("A", "", 1, true);
                tbSubFamily = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcQueryString, true);
                gcErrormessage = this._ClassLibrary.gcErrormessage;
                // The non-short-circuit "|" evaluates both conditions.
                if (tbSubFamily.Rows.Count <= 0 | !string.IsNullOrWhiteSpace(gcErrormessage))
                {
                    // A message that ErrorHelper does not treat as an error is not thrown, so the
                    // table is returned as it is, even when it has no rows.
                    if (!(string.IsNullOrWhiteSpace(gcErrormessage)))
                    {
                        if (ErrorHelper.HasError(gcErrormessage))
                        {
                            throw new Exception(gcErrormessage);
                        }
                    }
                    else
                        throw new Exception((gcErrormessage = "Invalid data"));
                }
            }
            finally
            {
            }
            return tbSubFamily;
        }

        /// <summary>
        /// This function adds, copies or deletes sub group master records based on the provided parameters.
        /// </summary>
        /// <param name="vFamilyParam">The sub group member record to add, copy or delete.</param>
        /// <param name = "UserAction" >Tells the function which route it has to proceed: "Add" or "Copy" run the
        /// Stored Procedure to add a new Sub Group Record (SPNEWSUBGROUP), "Delete" runs the Stored Procedure
        /// to delete an existing record (SPDELSUBGROUP).</param>
        /// <returns>Returns a string.</returns>
        public string SetSubGroupMaster(FullFamilyMaster vFamilyParam, string UserAction)
        {
            /* 
             *  Method Overview - SetSubGroupMaster(FullFamilyMaster,string)
             *  
                            1. Created two sectionns, one for "Add and Copy" Sub Group Record (SPNEWSUBGROUP) functionalities and another for "Delete" 
                            Existing Record (SPDELSUBGROUP) functionality.
                            2. Used Stored Procedure to add or delete records.
                            3. Catch block is used to catch errors that helps to know what went wrong.
                            4. Returns String.
                            5. Sent parameters for the columns (CFIRMNUMBER, CFINANCIALYEAR, COOWNCODE, CFIBSACCT, etc) then combined it to Sql string command and 
                            executed it to set records..

             */
            //declaration section
            string lcErrMsg = null;

            DbCommand sqlString = null;

            try
            {
                // Action names are compared case-sensitively; any other value, such as "add",
                // matches no branch and the method returns null.
                if ((UserAction == "Add") | (UserAction == "Copy"))
                {
                    // The history text records the action, e.g. code M1 and account A9 give
                    // "COOWNCODE:M1  CFIBSACCT:A9-Add" for Add and "...-Add Copy" for Copy.
                    string lcOldValue = "COOWNCODE:" + vFamilyParam.COOWNCODE + "  CFIBSACCT:" + vFamilyParam.CFIBSACCT + ((UserAction == "Add") ? "-Add" : "-Add Copy");
                    // History is written before the stored procedure runs, so a procedure that
                    // then fails still leaves a history entry.
                    string lcKeyValue = "CFIRMNUMBER='"; int lnType = 875;
                    //to save history
                    new dalLDClassLibrary(CurrUserObj).OptionHistory(lcKeyValue, lcOldValue, lnType);

                    sqlString = apiLocalData.GetStoredProcCommand("SPNEWSUBGROUP");
                    apiLocalData.AddInParameter(sqlString, "CFIRMNUMBER", DbType.String, vFamilyParam.CFIRMNUMBER);
                    apiLocalData.AddInParameter(sqlString, "CFINANCIALYEAR", DbType.String, vFamilyParam.CFINANCIALYEAR);
                    apiLocalData.AddInParameter(sqlString, "COOWNCODE", DbType.String, vFamilyParam.COOWNCODE);
                    apiLocalData.AddInParameter(sqlString, "CFIBSACCT", DbType.String, vFamilyParam.CFIBSACCT);
                    apiLocalData.AddInParameter(sqlString, "CBRCODE", DbType.String, vFamilyParam.CBRCODE);

                    apiLocalData.AddInParameter(sqlString, "CADDRESS1", DbType.String, vFamilyParam.CADDRESS1);
                    apiLocalData.AddInParameter(sqlString, "CADDRESS2", DbType.String, vFamilyParam.CADDRESS2);
                    apiLocalData.AddInParameter(sqlString, "CADDRESS3", DbType.String, vFamilyParam.CADDRESS3);
                    apiLocalData.AddInParameter(sqlString, "CCITY", DbType.String, vFamilyParam.CCITY);
                    apiLocalData.AddInParameter(sqlString, "CPINCODE", DbType.String, vFamilyParam.CPINCODE);
                    apiLocalData.AddInParameter(sqlString, "CSTATE", DbType.String, vFamilyParam.CSTATE);
                    apiLocalData.AddInParameter(sqlString, "CCOUNTRY", DbType.String, vFamilyParam.CCOUNTRY);
                    apiLocalData.AddInParameter(sqlString, "CINTAC", DbType.String, vFamilyParam.CINTAC);
                    // CTYPE receives the first letter of the action, "A" for Add and "C" for Copy;
                    // this branch only sees those two values, so the substring always has a
                    // character to take.
                    apiLocalData.AddInParameter(sqlString, "CTYPE", DbType.String, UserAction.Substring(0, 1));

                    //This will execute the SPNEWSUBGROUP stored procedure used to add a new sub group record
                    int lnAffCount = apiLocalData.ExecuteNonQuery(sqlString);
                    lcErrMsg = "SubGroup member-" + UserAction + " Sucessfully";
                }
                else if (UserAction == "Delete")
                {
                    string lcOldValue = "COOWNCODE:" + vFamilyParam.COOWNCODE + "  CFIBSACCT:" + vFamilyParam.CFIBSACCT + "  Deletion ";
                    string lcKeyValue = "CFIRMNUMBER='"; int lnType = 875;
                    //to save history
                    new dalLDClassLibrary(CurrUserObj).OptionHistory(lcKeyValue, lcOldValue, lnType);

                    //This will execute the SPDELSUBGROUP stored procedure used to delete a sub group record
                    sqlString = apiLocalData.GetStoredProcCommand("SPDELSUBGROUP");
                    apiLocalData.AddInParameter(sqlString, "CFIRMNUMBER", DbType.String, vFamilyParam.CFIRMNUMBER);
                    apiLocalData.AddInParameter(sqlString, "CFINANCIALYEAR", DbType.String, vFamilyParam.CFINANCIALYEAR);
                    apiLocalData.AddInParameter(sqlString, "COOWNCODE", DbType.String, vFamilyParam.COOWNCODE);
                    int lnAffCount = apiLocalData.ExecuteNonQuery(sqlString);
                    // The success text is set whatever the affected row count, including zero.
                    lcErrMsg = "SubGroup member-" + UserAction + " Sucessfully";
                }
            }
            catch (Exception ex)
            {
                // Failures are returned as message text rather than thrown, so callers must tell
                // success from failure by the returned string.
                lcErrMsg = ex.Message;
            }
            finally
            {

                if (sqlString != null) sqlString.Dispose();
            }

            return lcErrMsg;
        }
    }
}
