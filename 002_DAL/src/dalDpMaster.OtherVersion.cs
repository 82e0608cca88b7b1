/*
 * Reads and saves depository rows in DpMaster and broker rows in Brokmast, scoped to the firm of
 * the user passed to the constructor except in two lookups. Read methods build SQL text, attach
 * named result cursors through DBHelper.AddCursor, and return the DataSet the database object
 * fills, disposing the command on every path. Save methods first write a history entry through
 * dalLDClassLibrary.OptionHistory, then call a stored procedure with the record's fields. They
 * report General.NO_ERROR or the exception message instead of throwing. The database object and
 * user are resolved once, so an instance serves one user.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using Ldcommon;
using System.Data.Common;
using Model;
using Model.Paramaters;
using DAL;
namespace DAL
{
    /// <summary>
    /// Every query reads the firm number from the user captured at construction. The save methods
    /// take it from the parameter object instead, except on the new-DP path.
    /// </summary>
    public class dalDpMaster
    {
         /*****************************************Master*****************************************************/
        Microsoft.Practices.EnterpriseLibrary.Data.Database dbAdap;

          /// <summary>
          /// Set once in the constructor; it supplies FirmNumber for the WHERE clauses and
          /// FinancialYear for the DP procedure.
          /// </summary>
          private Model.modUser CurrUserObj { get; set; }
        ldclasslibrary ldLib = null;
        string strMessage = string.Empty;
         /// <summary>
         /// The user must be set, because every method dereferences CurrUserObj for its FirmNumber.
         /// </summary>
         public  dalDpMaster(Model.modUser vCurrUserObj)
        {
            ldLib = new ldclasslibrary();
            this.CurrUserObj = vCurrUserObj;
            // The database chosen here for this user is reused by every command the instance
            // builds; nothing resolves it again later.
            dbAdap = DBHelper.GetDatabase(CurrUserObj);
        }
        /// <summary>
        /// Returns DP master rows for the current firm. With no record number it runs two queries
        /// in one batch. The first returns the full column list, filtered to non-excessed rows
        /// unless AllRecords is true. The second is a shorter list of every firm row. With a record
        /// number it returns just that row, whatever its excessed value. Exceptions are not caught
        /// here and reach the caller after the command is disposed.
        /// </summary>
        public DataSet getDpMaster(int? vRecordnumber, bool AllRecords, out int Count)
        {
            DataSet dataSet = new DataSet();
            DbCommand dbCommand = null;
            StringBuilder sb = new StringBuilder();
            string strSql = string.Empty;
            try
            {
                Count = 0;
                sb.Append(" select recordnumber, InternalCode,depositoryname,DpCode,ebo_name,ContactPerson1,ContactPerson2,Address1,Address2,Address3, City,");
                sb.Append("State,PinCode,OfficeTelephone1, OfficeTelephone2,OfficeTelephone3,Fax, Mobile, Pager,Depository,excessed  from DpMaster");
                // A null record number means a list request. ifnull(excessed,0)=0 makes rows with
                // a null excessed value count as active, so AllRecords=false keeps them too.
                if (vRecordnumber == null)
                {
                    sb.Append(" Where FirmNumber='" + CurrUserObj.FirmNumber + "'");
                    if (!AllRecords)
                        sb.Append(" and ifnull(excessed,0)=0");

                    // The second query ignores AllRecords, so it also lists excessed rows; its
                    // excessed column is normalised to 0 for nulls.
                    string[] querydetails = { sb.ToString(), " select recordnumber,InternalCode ,depositoryname,DpCode,ebo_name, ifnull(excessed,0) excessed,Depository from DpMaster where FirmNumber='" + CurrUserObj.FirmNumber + "' " };
                    // QueryCreator receives the queries in the same order in which the
                    // FormInitData and TransCount cursors are added below.
                    strSql = DBHelper.QueryCreator(querydetails);
                }
                else
                {
                    // The record number is appended as an integer literal; e.g. 17 for firm F1
                    // gives "... FirmNumber='F1' and recordnumber =17".
                    sb.Append(" Where FirmNumber='" + CurrUserObj.FirmNumber + "' and recordnumber =" + vRecordnumber);

                    strSql = sb.ToString();
                }

                dbCommand = dbAdap.GetSqlStringCommand(strSql);
                // The same two named cursors are attached on both paths, FormInitData before
                // TransCount.
                DBHelper.AddCursor(ref dbCommand, "FormInitData");
                DBHelper.AddCursor(ref dbCommand, "TransCount");
                dataSet = dbAdap.ExecuteDataSet(dbCommand);

            }
            finally
            {
                // Disposal sits in finally so the command is released even when ExecuteDataSet
                // throws; the null check covers a failure before the command was created.
                if (dbCommand != null) dbCommand.Dispose();
            }

            return dataSet;
        }

        public string UpdateDpMaster(DpMasterParam vDpParam, String UserAction)
        {
            string strReturn = null;
            DbCommand dbCommand = null;
            try
            {
                //******Save To History***********
                string str = "DpMaster," + vDpParam.DpCode + "," + vDpParam.Depository + "," + ((UserAction == General.CLICK_NEW) ? General.ADDED_CATEGORY : General.EDITED_CATEGORY);
                // The history text is a comma list. For example, DpCode 1201 and Depository D1 on
                // CLICK_NEW give "DpMaster,1201,D1," followed by General.ADDED_CATEGORY. Every
                // other action uses EDITED_CATEGORY.
                string CompleteFormName = General.FORM_BROKER;
                int CallingProcedureCode = 45;
                // The history entry is requested before the save, and this method does nothing to
                // withdraw it if the procedure then fails; 45 is passed through as
                // CallingProcedureCode.
                new dalLDClassLibrary(CurrUserObj).OptionHistory(CompleteFormName, str, CallingProcedureCode, General.HISTORY_STATUS_NOTAPPLICABLE, "", "", 0, true);


                // The new-record branch sends no @FLAGMODE and takes the firm number from the
                // current user rather than from vDpParam. Its other parameters match the edit
                // branch one for one.
                if (UserAction == General.CLICK_NEW)
                {
                    dbCommand = dbAdap.GetStoredProcCommand("usp_AE_DpMaster");
                    dbAdap.AddInParameter(dbCommand, "@FIRMNUMBER", DbType.String, CurrUserObj.FirmNumber);
                    dbAdap.AddInParameter(dbCommand, "@FINANCIALYEAR", DbType.String, CurrUserObj.FinancialYear);
                    dbAdap.AddInParameter(dbCommand, "@INTERNALCODE", DbType.String, vDpParam.InternalCode);
                    dbAdap.AddInParameter(dbCommand, "@DEPOSITORYNAME", DbType.String, vDpParam.DepositoryName);
                    dbAdap.AddInParameter(dbCommand, "@DPCODE", DbType.String, vDpParam.DpCode);
                    dbAdap.AddInParameter(dbCommand, "@CONTACTPERSON1", DbType.String, vDpParam.ContactPerson1);
                    dbAdap.AddInParameter(dbCommand, "@CONTACTPERSON2", DbType.String, vDpParam.ContactPerson2);
                    dbAdap.AddInParameter(dbCommand, "@ADDRESS1", DbType.String, vDpParam.Address1);
                    dbAdap.AddInParameter(dbCommand, "@ADDRESS2", DbType.String, vDpParam.Address2);
                    dbAdap.AddInParameter(dbCommand, "@ADDRESS3", DbType.String, vDpParam.Address3);
                    dbAdap.AddInParameter(dbCommand, "@CITY", DbType.String, vDpParam.City);
                    dbAdap.AddInParameter(dbCommand, "@STATE", DbType.String, vDpParam.State);
                    // @PINCODE is typed Int32 while every other field is sent as a string.
                    dbAdap.AddInParameter(dbCommand, "@PINCODE", DbType.Int32, vDpParam.PinCode);
                    dbAdap.AddInParameter(dbCommand, "@OFFICETELEPHONE1", DbType.String, vDpParam.OfficeTelephone1);
                    dbAdap.AddInParameter(dbCommand, "@OFFICETELEPHONE2", DbType.String, vDpParam.OfficeTelephone2);
                    dbAdap.AddInParameter(dbCommand, "@OFFICETELEPHONE3", DbType.String, vDpParam.OfficeTelephone3);
                    dbAdap.AddInParameter(dbCommand, "@FAX", DbType.String, vDpParam.Fax);
                    dbAdap.AddInParameter(dbCommand, "@MOBILE", DbType.String, vDpParam.Mobile);
                    dbAdap.AddInParameter(dbCommand, "@PAGER", DbType.String, vDpParam.Pager);
                    dbAdap.AddInParameter(dbCommand, "@DEPOSITORY", DbType.String, vDpParam.Depository);

                }
                else if (UserAction == General.CLICK_MODIFIY)
                {
                    // Edit mode sends vDpParam.FirmNumber, so the caller's parameter object must
                    // carry the firm of the record being changed.
                    dbCommand = dbAdap.GetStoredProcCommand("usp_AE_DpMaster");
                    dbAdap.AddInParameter(dbCommand, "@FLAGMODE", DbType.String, General.FLAG_MODE_EDIT);
                    dbAdap.AddInParameter(dbCommand, "@FIRMNUMBER", DbType.String, vDpParam.FirmNumber);
                    dbAdap.AddInParameter(dbCommand, "@FINANCIALYEAR", DbType.String, CurrUserObj.FinancialYear);
                    dbAdap.AddInParameter(dbCommand, "@INTERNALCODE", DbType.String, vDpParam.InternalCode);
                    dbAdap.AddInParameter(dbCommand, "@DEPOSITORYNAME", DbType.String, vDpParam.DepositoryName);
                    dbAdap.AddInParameter(dbCommand, "@DPCODE", DbType.String, vDpParam.DpCode);
                    dbAdap.AddInParameter(dbCommand, "@CONTACTPERSON1", DbType.String, vDpParam.ContactPerson1);
                    dbAdap.AddInParameter(dbCommand, "@CONTACTPERSON2", DbType.String, vDpParam.ContactPerson2);
                    dbAdap.AddInParameter(dbCommand, "@ADDRESS1", DbType.String, vDpParam.Address1);
                    dbAdap.AddInParameter(dbCommand, "@ADDRESS2", DbType.String, vDpParam.Address2);
                    dbAdap.AddInParameter(dbCommand, "@ADDRESS3", DbType.String, vDpParam.Address3);
                    dbAdap.AddInParameter(dbCommand, "@CITY", DbType.String, vDpParam.City);
                    dbAdap.AddInParameter(dbCommand, "@STATE", DbType.String, vDpParam.State);
                    dbAdap.AddInParameter(dbCommand, "@PINCODE", DbType.Int32, vDpParam.PinCode);
                    dbAdap.AddInParameter(dbCommand, "@OFFICETELEPHONE1", DbType.String, vDpParam.OfficeTelephone1);
                    dbAdap.AddInParameter(dbCommand, "@OFFICETELEPHONE2", DbType.String, vDpParam.OfficeTelephone2);
                    dbAdap.AddInParameter(dbCommand, "@OFFICETELEPHONE3", DbType.String, vDpParam.OfficeTelephone3);
                    dbAdap.AddInParameter(dbCommand, "@FAX", DbType.String, vDpParam.Fax);
                    dbAdap.AddInParameter(dbCommand, "@MOBILE", DbType.String, vDpParam.Mobile);
                    dbAdap.AddInParameter(dbCommand, "@PAGER", DbType.String, vDpParam.Pager);
                    dbAdap.AddInParameter(dbCommand, "@DEPOSITORY", DbType.String, vDpParam.Depository);

                }
                else if (UserAction == General.CLICK_RESURRECTREWIND)
                {
                    // Same parameter list as edit; only @FLAGMODE differs, set to
                    // FLAG_MODE_EXCESSED.
                    dbCommand = dbAdap.GetStoredProcCommand("usp_AE_DpMaster");
                    dbAdap.AddInParameter(dbCommand, "@FLAGMODE", DbType.String, General.FLAG_MODE_EXCESSED);
                    dbAdap.AddInParameter(dbCommand, "@FIRMNUMBER", DbType.String, vDpParam.FirmNumber);
                    dbAdap.AddInParameter(dbCommand, "@FINANCIALYEAR", DbType.String, CurrUserObj.FinancialYear);
                    dbAdap.AddInParameter(dbCommand, "@INTERNALCODE", DbType.String, vDpParam.InternalCode);
                    dbAdap.AddInParameter(dbCommand, "@DEPOSITORYNAME", DbType.String, vDpParam.DepositoryName);
                    dbAdap.AddInParameter(dbCommand, "@DPCODE", DbType.String, vDpParam.DpCode);
                    dbAdap.AddInParameter(dbCommand, "@CONTACTPERSON1", DbType.String, vDpParam.ContactPerson1);
                    dbAdap.AddInParameter(dbCommand, "@CONTACTPERSON2", DbType.String, vDpParam.ContactPerson2);
                    dbAdap.AddInParameter(dbCommand, "@ADDRESS1", DbType.String, vDpParam.Address1);
                    dbAdap.AddInParameter(dbCommand, "@ADDRESS2", DbType.String, vDpParam.Address2);
                    dbAdap.AddInParameter(dbCommand, "@ADDRESS3", DbType.String, vDpParam.Address3);
                    dbAdap.AddInParameter(dbCommand, "@CITY", DbType.String, vDpParam.City);
                    dbAdap.AddInParameter(dbCommand, "@STATE", DbType.String, vDpParam.State);
                    dbAdap.AddInParameter(dbCommand, "@PINCODE", DbType.Int32, vDpParam.PinCode);
                    dbAdap.AddInParameter(dbCommand, "@OFFICETELEPHONE1", DbType.String, vDpParam.OfficeTelephone1);
                    dbAdap.AddInParameter(dbCommand, "@OFFICETELEPHONE2", DbType.String, vDpParam.OfficeTelephone2);
                    dbAdap.AddInParameter(dbCommand, "@OFFICETELEPHONE3", DbType.String, vDpParam.OfficeTelephone3);
                    dbAdap.AddInParameter(dbCommand, "@FAX", DbType.String, vDpParam.Fax);
                    dbAdap.AddInParameter(dbCommand, "@MOBILE", DbType.String, vDpParam.Mobile);
                    dbAdap.AddInParameter(dbCommand, "@PAGER", DbType.String, vDpParam.Pager);
                    dbAdap.AddInParameter(dbCommand, "@DEPOSITORY", DbType.String, vDpParam.Depository);

                }

                // The row count is not checked; reaching the next line means only that the
                // procedure raised no error.
                dbAdap.ExecuteNonQuery(dbCommand);
                strReturn = General.NO_ERROR;
            }
            catch (Exception ex)
            {
                // Failures come back as raw exception text rather than being thrown, so callers
                // must compare the result with General.NO_ERROR.
                strReturn = ex.Message;



            }
            finally
            {

                // The command is disposed whether the save succeeded or not.
                if (dbCommand != null) dbCommand.Dispose();
            }
            return strReturn;
        }

        /// <summary>
        /// Returns the full DP column set for the current firm, narrowed by strSearchCriteria,
        /// which is appended verbatim after the firm filter. The text must therefore begin with a
        /// space and a SQL clause, e.g. " and City='X' order by DpCode". An empty string returns
        /// every firm row, excessed ones included.
        /// </summary>
        public DataSet getDpAccCriteria(string strSearchCriteria)
        {
            DataSet dataSet = new DataSet();

            DbCommand dbCommand = null;
            StringBuilder sb = new StringBuilder();

            try
            {
                sb.Append(" select recordnumber, InternalCode,depositoryname,DpCode,ebo_name,ContactPerson1,ContactPerson2,Address1,Address2,Address3, City,");


                sb.Append("State,PinCode,OfficeTelephone1, OfficeTelephone2,OfficeTelephone3,Fax, Mobile, Pager,Depository,excessed  from DpMaster");
                sb.Append(" Where FirmNumber='" + CurrUserObj.FirmNumber + "'");
                sb.Append(strSearchCriteria);

                dbCommand = dbAdap.GetSqlStringCommand(sb.ToString());

                // Only one cursor is attached here, unlike the two in getDpMaster.
                DBHelper.AddCursor(ref dbCommand, "FormInitData");
                dataSet = dbAdap.ExecuteDataSet(dbCommand);

            }
            finally
            {
                if (dbCommand != null) dbCommand.Dispose();
            }

            return dataSet;
        }

        /// <summary>
        /// Returns record number, name and EBO name from every DpMaster row, not just the current
        /// firm's, sorted by depository name under the LookupData cursor. Exceptions propagate
        /// after disposal.
        /// </summary>
        public DataSet getDpLookupDetails()
        {
            DataSet dataSet = new DataSet();

            DbCommand dbCommand = null;
            string strSql = string.Empty;
            string[] queryStringArr = new string[1];

            try
            {
                queryStringArr[0] = "select recordnumber, DepositoryName,EBO_NAME from dpmaster order by depositoryname";
                // strSql starts empty, so += leaves it equal to QueryCreator's output for the
                // single query.
                strSql += DBHelper.QueryCreator(queryStringArr);
                dbCommand = dbAdap.GetSqlStringCommand(strSql);
                DBHelper.AddCursor(ref dbCommand, "LookupData");
                dataSet = dbAdap.ExecuteDataSet(dbCommand);
            }
            finally
            {
                if (dbCommand != null) dbCommand.Dispose();
            }

            return dataSet;
        }

        /// <summary>
        /// Lists internal codes in ascending order. They come from Brokmast when OptionName is
        /// exactly "BROKER" (case-sensitive), and from DpMaster for any other value, null included.
        /// Neither query filters by firm.
        /// </summary>
        public DataSet getInternalCode(string OptionName)
        {
            DataSet dataSet = new DataSet();

            DbCommand dbCommand = null;
            string strSql = string.Empty;
            string[] queryStringArr = new string[1];
            string strErrorMessage = string.Empty;

            try
            {

                if (OptionName == "BROKER")
                {
                    queryStringArr[0] = " select InternalCode from BROKMAST order by InternalCode";
                }
                else
                {
                    queryStringArr[0] = " select InternalCode from DpMaster order by InternalCode";
                }
                strSql += DBHelper.QueryCreator(queryStringArr);
                dbCommand = dbAdap.GetSqlStringCommand(strSql);
                DBHelper.AddCursor(ref dbCommand, "InternalCode");
                dataSet = dbAdap.ExecuteDataSet(dbCommand);
            }
            catch (Exception ex)
            {
                // Exceptions go through ErrorHelper.HasError. When it reports an error, a new
                // exception carries its message. Otherwise the exception is dropped and the empty
                // DataSet created at the start is returned.
                if (ex != null)
                {
                    if (ErrorHelper.HasError(ex.ToString(), out strErrorMessage))
                    {
                        throw new Exception(strErrorMessage);
                    }
                }
            }
            finally
            {
                if (dbCommand != null) dbCommand.Dispose();
            }

            return dataSet;
        }
        /// <summary>
        /// Like getDpAccCriteria, but it also returns Membership and Defaulter, omits excessed, and
        /// passes the SQL through QueryCreator. tcMainString is appended directly after the firm
        /// filter; e.g. " and DpCode='A1'" gives "...where FirmNumber='F1' and DpCode='A1'".
        /// </summary>
        public DataSet getDpDetails(string tcMainString, string tcUserstate)
        {
            DataSet dataSet = new DataSet();

            DbCommand dbCommand = null;
            string strSql = string.Empty;

            try
            {

                strSql = " select recordnumber, InternalCode,depositoryname,DpCode,ebo_name,ContactPerson1,ContactPerson2,Address1,Address2,Address3, City,";
                strSql += "State,PinCode,OfficeTelephone1, OfficeTelephone2,OfficeTelephone3,Fax, Mobile, Pager,Depository,Membership,Defaulter ";
                strSql += " from DpMaster where FirmNumber='" + CurrUserObj.FirmNumber + "'" + tcMainString + "";
                string[] querydetails = { strSql };
                strSql = DBHelper.QueryCreator(querydetails);
                dbCommand = dbAdap.GetSqlStringCommand(strSql);

                DBHelper.AddCursor(ref dbCommand, "FormInitData");
                dataSet = dbAdap.ExecuteDataSet(dbCommand);

            }
            finally
            {
                if (dbCommand != null) dbCommand.Dispose();
            }

            return dataSet;
        }

        /****************************************************Broker Master Methods*******************************************************/
       
        public DataSet getBrokerMaster(int? vRecordnumber, bool AllRecords, out int Count)
        {
            // getBrokerMaster mirrors getDpMaster on Brokmast. With a null record number it
            // batches the full list, filtered to non-excessed rows unless AllRecords, with a short
            // list of every firm row. With a record number it returns that row alone. The broker
            // column set adds membership, CODE, Defaulter and FAReflect and drops the contact, EBO
            // and depository columns.
            DataSet dataSet = new DataSet();
            DbCommand dbCommand = null;
            StringBuilder sb = new StringBuilder();

            string strSql = string.Empty;
            try
            {
                Count = 0;
                sb.Append(" select recordnumber, DpCode,InternalCode,depositoryname,membership,CODE,Address1,Address2,Address3, City,");
                sb.Append("State,PinCode,OfficeTelephone1, OfficeTelephone2,OfficeTelephone3,Fax, Mobile, Pager,Defaulter,FAReflect,excessed  from Brokmast");
                if (vRecordnumber == null)
                {
                    sb.Append(" Where FirmNumber='" + CurrUserObj.FirmNumber + "'");
                    if (!AllRecords)
                        sb.Append(" and ifnull(excessed,0)=0");

                    // As in the DP list, the second query ignores AllRecords and maps a null
                    // excessed to 0.
                    string[] querydetails = { sb.ToString(), " select recordnumber,DpCode,InternalCode ,depositoryname,membership,ifnull(excessed,0) excessed,CODE from Brokmast where FirmNumber='" + CurrUserObj.FirmNumber + "' " };
                    strSql = DBHelper.QueryCreator(querydetails);
                }
                else
                {
                    sb.Append(" Where FirmNumber='" + CurrUserObj.FirmNumber + "' and recordnumber =" + vRecordnumber);

                    strSql = sb.ToString();
                }

                dbCommand = dbAdap.GetSqlStringCommand(strSql);
                DBHelper.AddCursor(ref dbCommand, "FormInitData");
                DBHelper.AddCursor(ref dbCommand, "TransCount");
                dataSet = dbAdap.ExecuteDataSet(dbCommand);
            }
            finally
            {
                if (dbCommand != null) dbCommand.Dispose();
            }

            return dataSet;
        }

        /// <summary>
        /// Appends strSearchCriteria verbatim after the broker firm filter, so it needs a leading
        /// space and a SQL clause. Unlike getDpAccCriteria, it first records a history entry with a
        /// fixed label and code 42. An exception there ends the method before any query runs.
        /// </summary>
        public DataSet getBrokAccCriteria(string strSearchCriteria)
        {
            DataSet dataSet = new DataSet();

            DbCommand dbCommand = null;
            StringBuilder sb = new StringBuilder();

            try
            {
                string strData1 = "l_vSearchCriteria ===> ";
                string strFormName = General.FORM_BROKER;
                int iHisStatus = 42;
                new dalLDClassLibrary(CurrUserObj).OptionHistory(strFormName, strData1, iHisStatus, General.HISTORY_STATUS_NOTAPPLICABLE, "", "", 0, true);
                sb.Append(" select recordnumber, DpCode,InternalCode,depositoryname,membership,CODE,Address1,Address2,Address3, City,");
                sb.Append("State,PinCode,OfficeTelephone1, OfficeTelephone2,OfficeTelephone3,Fax, Mobile, Pager,Defaulter,FAReflect,excessed  from Brokmast");
                sb.Append(" Where FirmNumber='" + CurrUserObj.FirmNumber + "'");
                sb.Append(strSearchCriteria);

                dbCommand = dbAdap.GetSqlStringCommand(sb.ToString());

                DBHelper.AddCursor(ref dbCommand, "FormInitData");
                dataSet = dbAdap.ExecuteDataSet(dbCommand);

            }
            finally
            {
                if (dbCommand != null) dbCommand.Dispose();
            }

            return dataSet;
        }

        /// <summary>
        /// Broker counterpart of getDpDetails: tcMainString follows the firm filter directly, and
        /// the rows, without the excessed column, come back under FormInitData.
        /// </summary>
        public DataSet getBrokerDetails(string tcMainString, string tcUserstate)
        {
           DataSet dataSet = new DataSet();

            DbCommand dbCommand = null;
            string strSql = string.Empty;

            try
            {

                strSql = " select recordnumber, DpCode,InternalCode,depositoryname,membership,CODE,Address1,Address2,Address3, City,";
                strSql += "State,PinCode,OfficeTelephone1, OfficeTelephone2,OfficeTelephone3,Fax, Mobile, Pager,Defaulter,FAReflect ";
                strSql += " from Brokmast where FirmNumber='" + CurrUserObj.FirmNumber + "'" + tcMainString + "";
                string[] querydetails = { strSql };
                strSql = DBHelper.QueryCreator(querydetails);
                dbCommand = dbAdap.GetSqlStringCommand(strSql);

                DBHelper.AddCursor(ref dbCommand, "FormInitData");
                dataSet = dbAdap.ExecuteDataSet(dbCommand);

            }
            finally
            {
                if (dbCommand != null) dbCommand.Dispose();
            }

            return dataSet;
        }
        /// <summary>
        /// Saves one broker record through usp_AE_BrokMast, with the same return contract as
        /// UpdateDpMaster. Unlike the DP save, it builds one command for all actions and sends no
        /// financial year. It adds Membership, CODE, Defaulter and Fareflect fields.
        /// </summary>
        public string UpdatzalriFenMaster(DpMasterParam vDpParam, String UserAction)
        {
            string strReturn = null;
            DbCommand dbCommand = null;
            try
            {
                //******Save To History***********
                string str = "Broker," + vDpParam.DpCode + "," + ((UserAction == General.CLICK_NEW) ? General.ADDED_CATEGORY : ((UserAction == General.CLICK_RESURRECTREWIND) ? " Deleted " : " Edited ") ) + ",";
                // The label is General.ADDED_CATEGORY for CLICK_NEW, " Deleted " for
                // CLICK_RESURRECTREWIND and " Edited " for any other action. For example,
                // modifying DpCode B7 logs "Broker,B7, Edited ," under code 42.
                string CompleteFormName = General.FORM_BROKER;
                int CallingProcedureCode = 42;
                new dalLDClassLibrary(CurrUserObj).OptionHistory(CompleteFormName, str, CallingProcedureCode, General.HISTORY_STATUS_NOTAPPLICABLE, "", "", 0, true);

                // One command serves all three actions; only the @FLAGMODE parameter added next
                // differs between them.
                dbCommand = dbAdap.GetStoredProcCommand("usp_AE_BrokMast");

                // If UserAction matches none of the three constants, no @FLAGMODE is added and the
                // procedure is still called with the remaining fields.
                if (UserAction == General.CLICK_NEW)
                    dbAdap.AddInParameter(dbCommand, "@FLAGMODE", DbType.String, General.FLAG_MODE_ADD);
                else if (UserAction == General.CLICK_MODIFIY)
                    dbAdap.AddInParameter(dbCommand, "@FLAGMODE", DbType.String, General.FLAG_MODE_EDIT);
                else if (UserAction == General.CLICK_RESURRECTREWIND)
                    dbAdap.AddInParameter(dbCommand, "@FLAGMODE", DbType.String, General.FLAG_MODE_EXCESSED); 

                // The firm number comes from vDpParam, not from the current user.
                dbAdap.AddInParameter(dbCommand, "@FIRMNUMBER", DbType.String, vDpParam.FirmNumber);
                dbAdap.AddInParameter(dbCommand, "@INTERNALCODE", DbType.String, vDpParam.InternalCode);
                dbAdap.AddInParameter(dbCommand, "@DEPOSITORYNAME", DbType.String, vDpParam.DepositoryName);
                dbAdap.AddInParameter(dbCommand, "@DPCODE", DbType.String, vDpParam.DpCode);
                dbAdap.AddInParameter(dbCommand, "@MEMBERSHIP", DbType.String, vDpParam.Membership);
                dbAdap.AddInParameter(dbCommand, "@CODE", DbType.String, vDpParam.CODE);
                dbAdap.AddInParameter(dbCommand, "@ADDRESS1", DbType.String, vDpParam.Address1);
                dbAdap.AddInParameter(dbCommand, "@ADDRESS2", DbType.String, vDpParam.Address2);
                dbAdap.AddInParameter(dbCommand, "@ADDRESS3", DbType.String, vDpParam.Address3);
                dbAdap.AddInParameter(dbCommand, "@CITY", DbType.String, vDpParam.City);
                dbAdap.AddInParameter(dbCommand, "@STATE", DbType.String, vDpParam.State);
                dbAdap.AddInParameter(dbCommand, "@PINCODE", DbType.Int32, vDpParam.PinCode);
                dbAdap.AddInParameter(dbCommand, "@OFFICETELEPHONE1", DbType.String, vDpParam.OfficeTelephone1);
                dbAdap.AddInParameter(dbCommand, "@OFFICETELEPHONE2", DbType.String, vDpParam.OfficeTelephone2);
                dbAdap.AddInParameter(dbCommand, "@OFFICETELEPHONE3", DbType.String, vDpParam.OfficeTelephone3);
                dbAdap.AddInParameter(dbCommand, "@FAX", DbType.String, vDpParam.Fax);
                dbAdap.AddInParameter(dbCommand, "@MOBILE", DbType.String, vDpParam.Mobile);
                dbAdap.AddInParameter(dbCommand, "@PAGER", DbType.String, vDpParam.Pager);
                dbAdap.AddInParameter(dbCommand, "@DEFAULTER", DbType.String, vDpParam.Defaulter);
                dbAdap.AddInParameter(dbCommand, "@FAREFLECT", DbType.String, vDpParam.Fareflect);

                int queries = dbAdap.ExecuteNonQuery(dbCommand);
                strReturn = General.NO_ERROR;
            }
            catch (Exception ex)
            {
                // As in the DP save, failure is returned as text, and the caller must test for
                // General.NO_ERROR.
                strReturn = ex.Message;
            }
            finally
            {

                if (dbCommand != null) dbCommand.Dispose();
            }
            return strReturn;
        }
    }
}
