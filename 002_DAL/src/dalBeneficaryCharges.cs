/*
 * Uploads an output file and runs one of two export stored procedures chosen by an option string,
 * reporting the outcome as a short status string. It also loads a settlement table by building SQL
 * text from resource entries and running it through a shared library connection. Both methods
 * start the connection through DBConnection and read errors back from ldClass.gcErrormessage after
 * each call.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using System.IO;

using Ldcommon;

namespace DAL
{
    public partial class dalBeneficaryCharges
    {
        #region Variable Declarations
        private Model.modUser _currUserObj;

        #endregion

        #region Constructors
        #endregion

        #region Properties
        #endregion





        /// <summary>
        /// this function is to call the store procedure for export of the output file
        /// </summary>
        public string fnExecuteProcedure(string tcOutputfile, string OptionType, Model.GetDirPath tcOutputlocation)
        {
            // The method returns one of three things: "ON" after a procedure runs, null for an
            // unrecognised option, or "Failed because of " plus the exception message.
            string _mResult = string.Empty;
            try
            {
                // The financial year is passed only to the "DP" procedure.
                string fy = CurrUserObj.FinancialYear;
                // Only the bare name is kept, so "C:\out\ben.txt" becomes "ben.txt". That name is
                // used for the upload and as the _mfilen parameter.
                string vcFileName = Path.GetFileName(tcOutputfile);

                string lcErrorMessage = DBConnection.Initconnection(CurrUserObj, ldClass);
                // The upload happens before either procedure runs, and it also happens for an
                // unrecognised option.
                ftpservertransfer.WebRequestput.Serverfileupload("", tcOutputfile, vcFileName, ldClass);
                lcErrorMessage = ldClass.gcErrormessage;

                db = DBConnection.GetDatabase(CurrUserObj);

                // This is an exact, case-sensitive match, so "dp" or "selfposting" fall through to
                // the null return.
                if (OptionType == "DP")
                {

                    cmd = db.GetStoredProcCommand("sps_exportworldspantoapollobeneficiarycharges");
                    db.AddInParameter(cmd, "amode", DbType.String, CurrUserObj.FirmNumber.Trim());
                    db.AddInParameter(cmd, "financialyear", DbType.String, fy);
                    db.AddInParameter(cmd, "_mfilen", DbType.String, vcFileName);
                    db.AddInParameter(cmd, "fullfilname", DbType.String, tcOutputfile);
                    db.AddInParameter(cmd, "path1", DbType.String, tcOutputlocation.DirPath);
                    db.AddInParameter(cmd, "Onlylines", DbType.Int32, 0);
                    db.ExecuteNonQuery(cmd);
                    _mResult = "ON";
                    return _mResult;
                }
                else if (OptionType == "SelfPosting")
                {
                    cmd = db.GetStoredProcCommand("sps_exportworldspantoapollojv");
                    db.AddInParameter(cmd, "_mfilen", DbType.String, vcFileName);
                    db.AddInParameter(cmd, "amode", DbType.String, CurrUserObj.FirmNumber.Trim());
                    // Up to 500 characters can come back here, but the caller only ever receives
                    // "ON".
                    db.AddOutParameter(cmd, "OutPara", DbType.AnsiString, 500);
                    db.ExecuteNonQuery(cmd);
                    _mResult = "ON";
                    return _mResult;
                }
                // By this point the connection has been started and the file uploaded, even though
                // no procedure ran.
                return null;
            }
            catch (Exception ex)
            {
                return "Failed because of " + ex.Message;
            }
            finally
            {

                // This runs on success and failure alike; the null check covers paths where no
                // command was assigned.
                if (cmd != null) cmd.Dispose();
            }
        }


        //Load CashJournal
        private DataTable getSettlementDetails()
        {
            // The query text is three resource entries joined in this order.
            StringBuilder stbOutputLine = new StringBuilder();
            DataTable dtSettlement = new DataTable();
            string gcErrorMessage = ldClass.gcErrormessage;
            try
            {
                stbOutputLine.Append(Resources.ResourceHelper.NameOf(DAL.Resources.DalCommonSQLSanganak.Key_SPS_LDCCLIB_REGCHARECTER1));
                stbOutputLine.Append(Resources.ResourceHelper.NameOf(DAL.Resources.DalCommonSQLSanganak.Key_SPS_LDCCLIB_CASHJOURNAL_IND_GENTEXT));
                stbOutputLine.Append(Resources.ResourceHelper.NameOf(DAL.Resources.DalCommonSQLSanganak.Key_SPS_LDCCLIB_OrderbyKey));

                // The connection is started before each query, and any error is read back from
                // ldClass rather than from the return value.
                DBConnection.Initconnection(CurrUserObj, ldClass);
                dtSettlement = new dalLDClassLibrary(CurrUserObj).LD_DataTable(stbOutputLine.ToString());
                gcErrorMessage = ldClass.gcErrormessage;

                // Errors become exceptions with no catch here, so they reach the caller after the
                // finally block runs.
                if (ErrorHelper.HasError(gcErrorMessage))
                    throw new Exception(gcErrorMessage);

                // The second query runs only when the first returns a table. Only its error is
                // checked, and the method still returns the first table.
                if (dtSettlement != null)
                {

                    stbOutputLine.Clear();
                    stbOutputLine.Append(Resources.ResourceHelper.NameOf(DAL.Resources.DalCommonSQLSanganak.Key_SPS_LDCCLIB_CASH_JOURNAL_REG_GENTEXT));
                    string lcErrorMessage=DBConnection.Initconnection(CurrUserObj, ldClass);
                    DataTable dtCashJournal = new dalLDClassLibrary(CurrUserObj).LD_DataTable(stbOutputLine.ToString());
                    gcErrorMessage = ldClass.gcErrormessage;
                    if (ErrorHelper.HasError(gcErrorMessage))
                        throw new Exception(gcErrorMessage);
                }

                return dtSettlement;
                
            }
            finally
            {
                // The connection is killed on every exit, including when an exception is thrown.
                DBConnection.Kill(ldClass);
            }
        }


    }
}
