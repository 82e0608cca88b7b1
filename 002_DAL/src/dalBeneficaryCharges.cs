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
        private Microsoft.Practices.EnterpriseLibrary.Data.Database objLdccLibDB;
        private Model.modUser _currUserObj;

        private Ldcommon.ldclasslibrary lasLDLibrary = null;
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
            string _mResult = string.Empty;
            try
            {
                string fy = CurrUserObj.FinancialYear;
                string vcFileName = Path.GetFileName(tcOutputfile);

                string lcErrorMessage = DBConnection.Initconnection(CurrUserObj, lasLDLibrary);
                ftpservertransfer.WebRequestput.Serverfileupload("", tcOutputfile, vcFileName, lasLDLibrary);
                lcErrorMessage = lasLDLibrary.gcErrormessage;

                objLdccLibDB = DBConnection.GetDatabase(CurrUserObj);

                if (OptionType == "DP")
                {

                    cmd = objLdccLibDB.GetStoredProcCommand("sps_exportworldspantoapollobeneficiarycharges");
                    objLdccLibDB.AddInParameter(cmd, "amode", DbType.String, CurrUserObj.FirmNumber.Trim());
                    objLdccLibDB.AddInParameter(cmd, "financialyear", DbType.String, fy);
                    objLdccLibDB.AddInParameter(cmd, "_mfilen", DbType.String, vcFileName);
                    objLdccLibDB.AddInParameter(cmd, "fullfilname", DbType.String, tcOutputfile);
                    objLdccLibDB.AddInParameter(cmd, "path1", DbType.String, tcOutputlocation.DirPath);
                    objLdccLibDB.AddInParameter(cmd, "Onlylines", DbType.Int32, 0);
                    objLdccLibDB.ExecuteNonQuery(cmd);
                    _mResult = "ON";
                    return _mResult;
                }
                else if (OptionType == "SelfPosting")
                {
                    cmd = objLdccLibDB.GetStoredProcCommand("sps_exportworldspantoapollojv");
                    objLdccLibDB.AddInParameter(cmd, "_mfilen", DbType.String, vcFileName);
                    objLdccLibDB.AddInParameter(cmd, "amode", DbType.String, CurrUserObj.FirmNumber.Trim());
                    objLdccLibDB.AddOutParameter(cmd, "OutPara", DbType.AnsiString, 500);
                    objLdccLibDB.ExecuteNonQuery(cmd);
                    _mResult = "ON";
                    return _mResult;
                }
                return null;
            }
            catch (Exception ex)
            {
                return "Failed because of " + ex.Message;
            }
            finally
            {

                if (cmd != null) cmd.Dispose();
            }
        }


        //Load CashJournal
        private DataTable getSettlementDetails()
        {
            StringBuilder stbOutputLine = new StringBuilder();
            DataTable dtSettlement = new DataTable();
            string gcErrorMessage = lasLDLibrary.gcErrormessage;
            try
            {
                stbOutputLine.Append(Resources.ResourceHelper.NameOf(DAL.Resources.DalCommonSQLSanganak.Key_SPS_LDCCLIB_REGCHARECTER1));
                stbOutputLine.Append(Resources.ResourceHelper.NameOf(DAL.Resources.DalCommonSQLSanganak.Key_SPS_LDCCLIB_CASHJOURNAL_IND_GENTEXT));
                stbOutputLine.Append(Resources.ResourceHelper.NameOf(DAL.Resources.DalCommonSQLSanganak.Key_SPS_LDCCLIB_OrderbyKey));

                DBConnection.Initconnection(CurrUserObj, lasLDLibrary);
                dtSettlement = new dalLDClassLibrary(CurrUserObj).LD_DataTable(stbOutputLine.ToString());
                gcErrorMessage = lasLDLibrary.gcErrormessage;

                if (ErrorHelper.HasError(gcErrorMessage))
                    throw new Exception(gcErrorMessage);

                if (dtSettlement != null)
                {

                    stbOutputLine.Clear();
                    stbOutputLine.Append(Resources.ResourceHelper.NameOf(DAL.Resources.DalCommonSQLSanganak.Key_SPS_LDCCLIB_CASH_JOURNAL_REG_GENTEXT));
                    string lcErrorMessage=DBConnection.Initconnection(CurrUserObj, lasLDLibrary);
                    DataTable dtCashJournal = new dalLDClassLibrary(CurrUserObj).LD_DataTable(stbOutputLine.ToString());
                    gcErrorMessage = lasLDLibrary.gcErrormessage;
                    if (ErrorHelper.HasError(gcErrorMessage))
                        throw new Exception(gcErrorMessage);
                }

                return dtSettlement;
                
            }
            finally
            {
                DBConnection.Kill(lasLDLibrary);
            }
        }


    }
}
