using System;
using System.Data;
using System.Data.Common;
using Model;

namespace DAL
{
    /// <summary>
    /// The intraday payout: a client's approved or pending request with its banks, the risk grid,
    /// the requests awaiting verification and the approving heads, the save of the verification (a
    /// batch number comes back) and the payout of an imported batch, the saves handed the XML files
    /// the business layer writes in the download folder.
    /// </summary>
    public class dalIntraDayPayout : DalDispose
    {
        private Microsoft.Practices.EnterpriseLibrary.Data.Database moDatabase;
        private modUser CurrUserObj;

        public dalIntraDayPayout(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            moDatabase = DBHelper.GetDatabase(CurrUserObj);
        }

        /// <summary>Table 0 the client, table 1 its banks.</summary>
        public DataSet GetClientDetails(string tcClientcode, string tcFormstatus)
        {
            return dalProcedure.Query(moDatabase, "USP_GET_INTRADAYCLIENTDETAILS", new[] { "RESULT1", "RESULT2" },
                "ICFIRMNUMBER", CurrUserObj.FirmNumber, "ICCLIENTCODE", tcClientcode, "ICFORMSTATUS", tcFormstatus);
        }

        /// <summary>Table 0 the pending request, table 1 the client, table 2 its banks.</summary>
        public DataSet GetClientDetailsPending(string tcClientcode, string tcFormstatus)
        {
            return dalProcedure.Query(moDatabase, "USP_GET_INTRADAYCLIENTDETAILSPENDING", new[] { "RESULT1", "RESULT2", "RESULT3" },
                "ICFIRMNUMBER", CurrUserObj.FirmNumber, "ICCLIENTCODE", tcClientcode, "ICFORMSTATUS", tcFormstatus);
        }

        public DataTable getGridPayoutDetails(string tcClientcode)
        {
            return dalProcedure.Table(moDatabase, "USP_GET_INTRADAYPAYOUTGRID", "ICFIRMNUMBER", CurrUserObj.FirmNumber, "ICCLIENTCODE", tcClientcode);
        }

        public DataTable GetIntraDayVerification()
        {
            return dalProcedure.Table(moDatabase, "USP_GET_INTRADAYVERIFICATION", "ICFIRMNUMBER", CurrUserObj.FirmNumber);
        }

        public DataTable getApprovalHeadDetails()
        {
            return dalProcedure.Table(moDatabase, "USP_GET_APPROVALHEADDETAILS", "ICFIRMNUMBER", CurrUserObj.FirmNumber);
        }

        /// <summary>Saves the verified requests of the file; true when the status is a success, with the batch number it was given.</summary>
        public bool IntraDayVeriSave(string tcXmlFile, out int tnBatchNo)
        {
            DbCommand objDbCommand = null;
            try
            {
                objDbCommand = moDatabase.GetStoredProcCommand("USP_SAVE_INTRADAYVERIFICATION");
                moDatabase.AddInParameter(objDbCommand, "ICFIRMNUMBER", DbType.String, CurrUserObj.FirmNumber);
                moDatabase.AddInParameter(objDbCommand, "ICXMLFILE", DbType.String, tcXmlFile);
                moDatabase.AddInParameter(objDbCommand, "ICUSER", DbType.String, CurrUserObj.UserName);
                moDatabase.AddOutParameter(objDbCommand, "ONBATCHNO", DbType.Int32, 10);
                moDatabase.AddRetValParam(objDbCommand);
                moDatabase.ExecuteNonQuery(objDbCommand);
                object loBatch = moDatabase.GetParameterValue(objDbCommand, "ONBATCHNO");
                tnBatchNo = loBatch == null || loBatch == DBNull.Value ? 0 : Convert.ToInt32(loBatch);
                return !ErrorHelper.HasError(moDatabase.GetReturnValue(objDbCommand));
            }
            finally
            {
                if (objDbCommand != null)
                    objDbCommand.Dispose();
            }
        }

        /// <summary>Pays out the batch of the three files; the procedure's status text.</summary>
        public string getDataforPayOut(string tcRequestFile, string tcCdsFile, string tcBankFile, DateTime tdVoucherDate, string tcExchange, string tcDirectory)
        {
            return dalProcedure.Execute(moDatabase, "USP_SET_INTRADAYPAYOUT",
                "ICFIRMNUMBER", CurrUserObj.FirmNumber, "ICREQUESTFILE", tcRequestFile, "ICCDSFILE", tcCdsFile, "ICBANKFILE", tcBankFile,
                "IDVOUCHERDATE", tdVoucherDate, "ICEXCHANGE", tcExchange, "ICDIRECTORY", tcDirectory, "ICUSER", CurrUserObj.UserName);
        }
    }
}
