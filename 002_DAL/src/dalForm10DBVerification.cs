/*
 * Runs data checks for a user and closes out a database-side markup step. VerifyDetails picks a
 * helper routine from the request's option name, passes it the shared ldclasslibrary, and returns
 * the resulting table or null with a message. LASClientAutoMarkup runs a stored procedure and
 * returns an error message, or null on success. Both methods call DBConnection.Kill on the
 * ldclasslibrary created in the constructor when they finish.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Ldcommon;

namespace DAL
{
   public class dalForm10DBVerification
    {
        Database objDatabase;
        ldclasslibrary objLDClass = null;
        modUser CurrUserObj = null;
        public dalForm10DBVerification(modUser currUser)
        {
            CurrUserObj = currUser;
            objDatabase = DBHelper.GetDatabase(CurrUserObj);
            objLDClass = new ldclasslibrary();
            string connstring = DBConnection.Initconnection(currUser, objLDClass, "");
        }

        /// <summary>
        /// mResult starts as translated text 1898 and is replaced by the exception message on
        /// failure, when the method returns null.
        /// </summary>
        public DataTable VerifyDetails(Form10DBVerificationRequestSC verificationReq, out string mResult)
        {
            System.Data.DataTable dt = new DataTable();
            mResult = Translate.PerformTranslation(1898);
            try
            {

                string errStr = String.Empty;
                string strFirmNumber = CurrUserObj.FirmNumber;

                // An option name that matches no case leaves dt as the empty table created above,
                // and that table is still returned after the error check.
                switch (verificationReq.strOptionName)
                {
                    case "DB Verification":
                        {
                            cashdersttcalc.Stt clsStt = new cashdersttcalc.Stt();
                            dt = clsStt.Form10dbverification(verificationReq.intAngleSelection, strFirmNumber, verificationReq.dtStartDate, verificationReq.dtEndDate, objLDClass);
                        }
                        break;

                    case "Query":
                        {
                            genericfunctions.genfunction clsGenFunction = new genericfunctions.genfunction();
                            dt = clsGenFunction.Sendbirthdaysms(verificationReq.dtStartDate, verificationReq.intAngleSelection, objLDClass, verificationReq.intIgnoreFirmNumber, verificationReq.strFirmNumber);
                        }
                        break;

                    case "Blank Angle Check":
                        {
                            genericfunctions.genfunction clsGenFunction = new genericfunctions.genfunction();
                            dt = clsGenFunction.getSubbrokeragecheck(verificationReq.intAngleSelection, objLDClass);
                            // The table is also written to XML under a name built from
                            // "BlankAngle_" and the angle number, for example "BlankAngle_3".
                            DALHelper.DataTableToXml("BlankAngle_" + verificationReq.intAngleSelection.ToString(), dt);
                        }
                        break;
                }

                // The helpers report errors through gcErrormessage instead of throwing. Turning
                // that text into an exception routes it to the catch, which returns null.
                errStr = objLDClass.gcErrormessage;
                if (ErrorHelper.HasError(errStr)) throw new System.Exception(errStr);
                return dt;
            }
            catch (System.Exception e)
            {
                mResult = e.Message;
                return null;
            }
            finally
            {
                // Runs on both the success and failure paths.
                DBConnection.Kill(objLDClass);
            }
        }

     

        /// <summary>
        /// Returns null when the procedure runs without an exception. Otherwise it returns the
        /// exception message, including errors from the argument handling below.
        /// </summary>
        public string LASClientAutoMarkup(string FirmNumber,string FinancialYear,string SecondFirmNumber)
        {
            String strErrorMsg = null;
            String Message = string.Empty;
            DbCommand dbCommand = null;
            DataSet ds = new DataSet();
            try
            {
                dbCommand = objDatabase.GetStoredProcCommand("ldproc_chkparameter.las_clientauto_markup");
                objDatabase.AddInParameter(dbCommand, "@firmnumber", DbType.String, FirmNumber);
                // Only the first four characters of FinancialYear are sent. A null value or one
                // shorter than four characters throws, and the catch turns that into the returned
                // message.
                objDatabase.AddInParameter(dbCommand, "@FinancialYear", DbType.String, FinancialYear.Substring(0, 4));
                objDatabase.AddInParameter(dbCommand, "@secondfirmnumber", DbType.String, SecondFirmNumber);
                var affectedRows = objDatabase.ExecuteNonQuery(dbCommand);
            }
            catch (Exception ex)
            {
                strErrorMsg = ex.Message;
            }
            finally { if (dbCommand != null) dbCommand.Dispose(); DBConnection.Kill(objLDClass); }

            return strErrorMsg;
        }

        
    }
}
