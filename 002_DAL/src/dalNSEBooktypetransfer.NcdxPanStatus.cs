/*
 * Checks PAN status for an NCDX file: it optionally uploads the file, calls the Oracle procedure
 * NSE_booktypetransfer.Get_ExchangePanStatus inside a transaction, and returns the procedure's ref
 * cursor rows as a DataTable. The procedure also reports an output file path, a total count and a
 * second file path. When the first path is set and is not "DONE", both files are downloaded into
 * the local download folder. On success a summary comes back through mResult. Any error left in
 * the shared gcErrormessage rolls the transaction back and is rethrown as its message only.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Oracle.ManagedDataAccess.Client;
using Model;
using Ldcommon;
using System.IO;

namespace DAL
{
    public partial class dalNSEBooktypetransfer : DalDispose
    {
        /// <summary>
        /// Supplies the open connection, financial year and gcErrormessage that the upload and
        /// download helpers write their status into.
        /// </summary>
        ldclasslibrary mObjldClass;
        modUser mObjmodUser;
        public DataTable getNCDXExchangePanStatus(string lcNCDXFile, GetDirPath tcOutputlocation, out string mResult)
        {
            mResult = string.Empty;
            string mDBConStatus = string.Empty, mOutput = string.Empty;
            OracleTransaction lcTrans = null;
            // The transaction starts before the try block, so gcConn must already be open, and a
            // failure here is not rolled back by the catch below.
            lcTrans = mObjldClass.gcConn.BeginTransaction();
            string pcCommandText = string.Empty;
            DataTable ldtbllist = new DataTable();
            try
            {
                string lcNcdxDownloadPath = bllBase.getDownloadPath();
                mDBConStatus = DBConnection.Initconnection(mObjmodUser, mObjldClass, "");
                string lcOutputlocation = tcOutputlocation.DirPath;
                OracleCommand lcCmd = new OracleCommand();
                OracleParameter opFirmNumber = new OracleParameter("tcfirmno", OracleDbType.Char, 10);
                OracleParameter opFinYear = new OracleParameter("pcfinyear", OracleDbType.Char);
                OracleParameter opPanfile = new OracleParameter("tcPanfile", OracleDbType.Char);
                OracleParameter opOutputlocation = new OracleParameter("tcOutputlocation", OracleDbType.Char);

                // The upload runs only when a file name is given, reading from download folder
                // plus file name; any failure is reported through gcErrormessage, which is checked
                // next.
                if (!string.IsNullOrWhiteSpace(lcNCDXFile))
                    ftpservertransfer.WebRequestput.Serverfileupload("", lcNcdxDownloadPath + lcNCDXFile, lcNCDXFile, mObjldClass);
                mDBConStatus = mObjldClass.gcErrormessage;
                if (ErrorHelper.HasError(mDBConStatus))
                {
                    throw new Exception(mDBConStatus);
                };

                lcCmd.Parameters.Clear();
                lcCmd.Connection = mObjldClass.gcConn;
                pcCommandText = "NSE_booktypetransfer.Get_ExchangePanStatus";
                lcCmd.CommandText = pcCommandText;
                lcCmd.CommandType = CommandType.StoredProcedure;
                lcCmd.Transaction = lcTrans;                
                // Names the ref cursor output parameter; because it is non-empty, the adapter
                // branch below runs.
                mOutput = "O_CUR";

                opFirmNumber.Value = this.mObjmodUser.FirmNumber;
                opFinYear.Value = this.mObjldClass.gcFinancialyear;
                opPanfile.Value = lcNCDXFile;
                opOutputlocation.Value = lcOutputlocation;
                lcCmd.Parameters.Add(opFirmNumber);
                lcCmd.Parameters.Add(opFinYear);
                lcCmd.Parameters.Add(opPanfile);
                lcCmd.Parameters.Add(opOutputlocation);

                // Output parameters follow the four inputs, and ODP.NET binds by position unless
                // BindByName is set, so this order must match the procedure signature.
                OracleParameter opFilePath = new OracleParameter("tcOutputFilePath", OracleDbType.Char, 2000);
                opFilePath.Direction = ParameterDirection.Output;
                lcCmd.Parameters.Add(opFilePath);
                OracleParameter opTotalCount = new OracleParameter("tnTotalCount", OracleDbType.Int32, 2000);
                opTotalCount.Direction = ParameterDirection.Output;
                lcCmd.Parameters.Add(opTotalCount);
                OracleParameter opOutFilePath = new OracleParameter("tcOutputOutFilePath", OracleDbType.Char, 2000);
                opOutFilePath.Direction = ParameterDirection.Output;
                lcCmd.Parameters.Add(opOutFilePath);                
                
                if (!string.IsNullOrWhiteSpace(mOutput))
                {
                    OracleParameter opBill = new OracleParameter(mOutput, OracleDbType.RefCursor);
                    opBill.Direction = ParameterDirection.Output;
                    lcCmd.Parameters.Add(opBill);
                    DataSet dataSetbllist = new DataSet();
                    OracleDataAdapter selectedDataAdaptBilllist = new OracleDataAdapter(lcCmd);
                    // Fill executes the procedure and also populates the output parameters; if no
                    // table comes back, the empty DataTable created earlier is returned.
                    int selectCommandbillist = selectedDataAdaptBilllist.Fill(dataSetbllist);
                    if (dataSetbllist != null && dataSetbllist.Tables.Count > 0 && dataSetbllist.Tables[0] != null)
                        ldtbllist = dataSetbllist.Tables[0];
                }
                else
                    lcCmd.ExecuteNonQuery();

                string lcOutputFilePath = Convert.ToString(opFilePath.Value).Trim();
                int TotalCount = 0;
                // A null or non-numeric count leaves TotalCount at 0.
                int.TryParse(Convert.ToString(opTotalCount.Value), out TotalCount);
                string lcOutputOutFilePath = Convert.ToString(opOutFilePath.Value).Trim();
                // "DONE" or an empty path means there is no file to fetch.
                if (!string.IsNullOrWhiteSpace(lcOutputFilePath) && lcOutputFilePath != "DONE")
                {
                    mDBConStatus = new dalLDClassLibrary(mObjmodUser).ServerfiledownloadReturn
                        ("", lcOutputFilePath, "",
                         bllBase.getDownloadPath() + lcOutputFilePath);
                    // The first download must report a status starting with "OK" before the second
                    // file is fetched; otherwise the path is cleared so the summary shows it
                    // empty.
                    if (!string.IsNullOrWhiteSpace(mDBConStatus) && mDBConStatus.Substring(0, 2) == "OK")
                    {                       
                        ftpservertransfer.WebRequestput.Serverfiledownload("", lcOutputOutFilePath, "",
                            bllBase.getDownloadPath() + lcOutputOutFilePath, mObjldClass);
                        mDBConStatus = mObjldClass.gcErrormessage;
                        if(ErrorHelper.HasError(mDBConStatus))
                            throw new Exception(mDBConStatus);
                    }
                    else
                        lcOutputFilePath = "";                    
                    // This overwrites whatever the download step left, so the final error check
                    // below sees "PASS".
                    mObjldClass.gcErrormessage = "PASS";
                }
                // For example, with path a.txt, count 12 and out path b.txt, the result is "Output
                // File: a.txt ; 12 ; b.txt".
                mResult = "Output File: " + lcOutputFilePath + " ; " +
                    TotalCount.ToString() + " ; " + lcOutputOutFilePath;
                // Reopens the connection if it has closed, before the error status is read and the
                // commit is attempted.
                if (!(this.mObjldClass.gcConn.State == ConnectionState.Open))
                {
                    string mOut = DBConnection.Initconnection(mObjmodUser, mObjldClass, "");
                }

                mDBConStatus = mObjldClass.gcErrormessage;
                if (ErrorHelper.HasError(mDBConStatus))
                    throw new Exception(mDBConStatus);

                lcTrans.Commit();
            }
            catch (Exception err)
            {
                // A failing rollback is ignored so the original message is still rethrown; the new
                // exception keeps only that message, not the type or stack trace.
                try { lcTrans.Rollback(); } catch { }
                lcTrans.Dispose();
                throw new Exception(err.Message);
            }
            return ldtbllist;
        }
    }
}
