/*
 * Data-access class that runs back-office verification checks and a stored-procedure markup for
 * the user given to the constructor. The constructor gets the Database and creates and initializes
 * the shared library object. VerifyDetails picks one of three external checks by option name and
 * returns its table. LASClientAutoMarkup calls a stored procedure. Both methods call
 * DBConnection.Kill on that library object in their finally blocks.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using Model;
using Ldcommon;

namespace DAL
{
    public class dalForm10DBVerification : DalDispose
    {
        Database database;
        /// <summary>
        /// Passed to every external check and read afterwards through gcErrormessage, so it carries
        /// both the connection and the error state.
        /// </summary>
        Ldcommon.ldclasslibrary clsLib = null;
        modUser CurrUserObj = null;

        public dalForm10DBVerification(modUser currUser)
        {
            CurrUserObj = currUser;
            database = DBHelper.GetDatabase(CurrUserObj);
            clsLib = new ldclasslibrary();
            string dbConnectionResult = DBConnection.Initconnection(currUser, clsLib, "");
        }

        /// <summary>
        /// Returns the check's table with mResult "Success", or null with mResult set to the
        /// exception message.
        /// </summary>
        public DataTable VerifyDetails(Form10DBVerificationRequestSC verificationReq, out string mResult)
        {
            DataTable resDTable = new DataTable();
            mResult = "Success";
            string errMsg = string.Empty;
            try
            {
                string tnumber = "";
                // An option name matching no case leaves the empty table, which is returned unless
                // the library reports an error.
                switch (verificationReq.strOptionName)
                {
                    case "STT Liability Check":
                        cashdersttcalc.Stt s = new cashdersttcalc.Stt();
                        resDTable = s.Form10dbverification(verificationReq.intAngleSelection, tnumber, verificationReq.dtStartDate, verificationReq.dtEndDate, clsLib);
                        s.Dispose(); s = null;
                        break;
                    case "DP Birthday Check":
                        genericfunctions.genfunction vGenfunction = new genericfunctions.genfunction();
                        resDTable = vGenfunction.Sendbirthdaysms(verificationReq.dtStartDate, verificationReq.intAngleSelection, clsLib, verificationReq.intIgnoreFirmNumber, verificationReq.strFirmNumber);
                        break;
                    case "Subbrokerage Check":
                        genericfunctions.genfunction subbrokerage = new genericfunctions.genfunction();
                        resDTable = subbrokerage.getSubbrokeragecheck(verificationReq.intAngleSelection, clsLib);
                        // Saves the result under a name ending in the selection number, e.g.
                        // selection 2 gives "Subbrokeragecheck2".
                        DALHelper.DataTableToXml("Subbrokeragecheck" + verificationReq.intAngleSelection.ToString(),resDTable);
                        break;
                }
                // The external routines report failure through gcErrormessage rather than by
                // throwing, so it is rethrown here and the catch turns it into mResult.
                errMsg = clsLib.gcErrormessage;
                if (ErrorHelper.HasError(errMsg)) throw new System.Exception(errMsg);
                return resDTable;
            }
            catch (Exception e)
            {
                mResult = e.Message;
                return null;
            }
            finally
            {
                DBConnection.Kill(clsLib);
            }
        }

        /// <summary>
        /// Returns null on success, or the exception message on failure.
        /// </summary>
        public string LASClientAutoMarkup(string FirmNumber, string FinancialYear,string SecondFirmNumber)
        {
            string LASResult = null;
            string derrmsg = string.Empty;
            DbCommand dbcmd = null;
            DataSet LASResultDs = new DataSet();
            try
            {
                dbcmd = database.GetStoredProcCommand("LASClientAutoMarkup");
                database.AddInParameter(dbcmd, "piFirmNumber", DbType.String, FirmNumber);
                // Only the first four characters are sent, so "2023-24" becomes "2023". A shorter
                // value throws inside the try, and the message is returned.
                database.AddInParameter(dbcmd, "piFinancialYear", DbType.String, FinancialYear.Substring(0, 4));
                database.AddInParameter(dbcmd, "piSecondFirmnumber", DbType.String, SecondFirmNumber);
                int rowsAffected = database.ExecuteNonQuery(dbcmd);
            }
            catch (Exception e)
            {
                LASResult = e.Message;
            }
            finally
            {
                if (dbcmd != null) dbcmd.Dispose();
                DBConnection.Kill(clsLib);
            }
            return LASResult;
        }
    }
}
