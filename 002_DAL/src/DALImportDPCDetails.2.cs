using System;
using System.Linq;
using System.Data;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    /// <summary>
    /// Uploads an import file to the server and loads it through the database procedure chosen by
    /// the option name. The connection opened here is killed when CopytoServer ends, whether the
    /// load succeeds or fails.
    /// </summary>
    public partial class dalImportDPCDetails : DalDispose
    {
        private Ldcommon.ldclasslibrary objLDClassLib = null;
        private Model.modUser vcurrUserObj = null;

        public dalImportDPCDetails(Model.modUser currUser)
        {
            objLDClassLib = new Ldcommon.ldclasslibrary();//General functions to be used under Common
            vcurrUserObj = currUser;
            string lcerrormsg = DBConnection.Initconnection(currUser, objLDClassLib);
        }
        public String DirPath()
        {
            return Constants.DAL_DPCLOCATION;
        }
        private Model.GetDirPath FillDirPath(DataTable DirPath)
        {
            Model.GetDirPath getDir = new Model.GetDirPath();
            getDir.DirPath = DirPath.Rows[0][0].ToString();
            return getDir;
        }
        /// <summary>
        /// Returns the procedure's message, or DIMPORTCOMPLETE when it is blank. Valuation factors
        /// skip the procedure and return impMTFvalfactor's result instead. oBadFileName stays empty
        /// unless the DP configuration procedure names a rejects file. In that case it becomes a
        /// path under the download folder.
        /// </summary>
        public string CopytoServer(string tcFilename, string tcOptionName, string tcExch, DateTime tdDateTime, out string oBadFileName, string tcMainFileName, Model.GetDirPath tcOutputlocation)
        {
            string lcOutput = string.Empty;
            oBadFileName = string.Empty;
            OracleTransaction oTransaction = null;
            genericfunctions.genfunction genfunc = new genericfunctions.genfunction();
            try
            {
                string lcProcName = string.Empty;

                string getDownPath = BLL.bllBase.getDownloadPath();

                string lcfileLogDtl = "LOG_" + tcOptionName + ".txt";
                // Usage is logged before the upload, so a failed import still leaves a history
                // entry.
                new dalLDClassLibrary(vcurrUserObj).OptionHistory("L", lcfileLogDtl, 2099, "IMPORT");

                string lcerrormessage = string.Empty;
                // The library reports failure through gcErrormessage rather than by throwing, so
                // the message is read right after each call.
                ftpservertransfer.WebRequestput.Serverfileupload("", getDownPath + tcFilename, tcFilename, objLDClassLib);
                lcerrormessage = objLDClassLib.gcErrormessage;
                if (ErrorHelper.HasError(lcerrormessage))
                {
                    throw new Exception(lcerrormessage);
                }

                string lcPath = tcOutputlocation.DirPath;

                // Option names are compared after trimming and are case-sensitive. An option not
                // listed here leaves lcProcName empty for the command below.
                if (tcOptionName.Trim() == "Mcxaddressimport")
                {
                    lcProcName = "NEW_MCXADDRESS_INSERT_PROC";
                }
                else if (tcOptionName.Trim() == "NSEAddressimport")
                {
                    lcProcName = "NEW_NSEADDRESS_INSERT_PROC";
                }
                else if (tcOptionName.Trim() == "NSErefadimport")
                {
                    lcProcName = "NEW_NSEREFAD_INSERT_PROC";
                }
                else if (tcOptionName.Trim() == "NSEMFimport")
                {
                    lcProcName = "NEW_NSEMF_INSERT_PROC";
                }
                else if (tcOptionName.Trim() == "NSEcashtrm")
                {
                    lcProcName = "NEW_NSECASHTRM_INSERT_PROC";
                }
                else if (tcOptionName.Trim() == "NsecurrencyAddressimport")
                {
                    lcProcName = "NEW_NSE_CURR_ADDREF_INS_PROC";
                }
                else if (tcOptionName.Trim() == "NSEMFacwiseimport")
                {
                    lcProcName = "PRC_NEW_UPD_NSE_MF_ACWISE";
                }
                else if (tcOptionName.Trim() == "DPconfigurationImport")
                {
                    lcProcName = "NEW_DP_CONFIG_INSERT_PROC";
                }
                else if (tcOptionName.Trim() == "GSTRateImport")
                {
                    lcProcName = "NEW_GST_RATE_INSERT_PROC";
                }
                else if (tcOptionName.Trim() == "DematPoolMarginAddressImport")
                {
                    lcProcName = "DEMAT_POOLMARGIN_INSERT_PROC";
                }
                else if (tcOptionName.Trim() == "ValuationFactorsImport")
                {
                    lcOutput = genfunc.impMTFvalfactor(objLDClassLib, getDownPath + tcFilename);
                    lcerrormessage = objLDClassLib.gcErrormessage;
                    if (ErrorHelper.HasError(lcerrormessage))
                        throw new Exception(lcerrormessage);
                }

                // Every option except valuation factors runs one stored procedure inside a single
                // transaction.
                if (tcOptionName.Trim() != "ValuationFactorsImport")
                {
                    oTransaction = objLDClassLib.gcConn.BeginTransaction();
                    OracleCommand Oracommondef = objLDClassLib.gcConn.CreateCommand();
                    Oracommondef.CommandText = lcProcName;
                    Oracommondef.CommandType = CommandType.StoredProcedure;
                    Oracommondef.Transaction = oTransaction;
                    OracleParameter lbParam = null;
                    OracleParameter OutputFile = null;
                    // ODP.NET binds parameters by position unless BindByName is set. The order of
                    // the Add calls in each branch must therefore match the procedure's signature.
                    if (lcProcName == "NEW_GST_RATE_INSERT_PROC")
                    {
                        Oracommondef.Parameters.Add(new OracleParameter("TCFIRMID", OracleDbType.Char, 10)).Value = vcurrUserObj.FirmNumber;
                        Oracommondef.Parameters.Add(new OracleParameter("TCEXCHANGE", OracleDbType.Char, 4)).Value = tcExch;
                        Oracommondef.Parameters.Add(new OracleParameter("TCSOURCEFILE", OracleDbType.Char, 100)).Value = tcFilename;
                        Oracommondef.Parameters.Add(new OracleParameter("OUTPUTLOCATION", OracleDbType.Char, 20)).Value = tcOutputlocation.DirPath;
                    }
                    else if (lcProcName == "DEMAT_POOLMARGIN_INSERT_PROC")
                    {
                        Oracommondef.Parameters.Add(new OracleParameter("tcFirmid", OracleDbType.Char, 10)).Value = vcurrUserObj.FirmNumber;
                        Oracommondef.Parameters.Add(new OracleParameter("tcSourceFilename", OracleDbType.Char, 100)).Value = tcFilename;
                        Oracommondef.Parameters.Add(new OracleParameter("tcOriginalFilename", OracleDbType.Char, 500)).Value = tcMainFileName;
                        Oracommondef.Parameters.Add(new OracleParameter("OUTPUTLOCATION", OracleDbType.Char, 20)).Value = tcOutputlocation.DirPath;
                    }
                    else if (lcProcName == "NEW_DP_CONFIG_INSERT_PROC")
                    {
                        // Only the DP configuration procedure has output parameters: a status
                        // message and the name of a rejects file it may write.
                        lbParam = new OracleParameter("OUTPUT", OracleDbType.Char, 2000);
                        lbParam.Direction = ParameterDirection.Output;
                        OracleParameter OutputParam = Oracommondef.Parameters.Add(lbParam);
                        OutputFile = new OracleParameter("OutputFile", OracleDbType.Char, 2000);
                        OutputFile.Direction = ParameterDirection.Output;
                        OutputFile.Value = "OutputFile" + DateTime.Now.ToString("DDMMyyy") + ".txt";
                        Oracommondef.Parameters.Add(OutputFile);
                        Oracommondef.Parameters.Add(new OracleParameter("TCSOURCEFILE", OracleDbType.Char)).Value = tcFilename;
                        Oracommondef.Parameters.Add(new OracleParameter("TDDATETIME", OracleDbType.Date, 10)).Value = tdDateTime;
                    }
                    else
                    {
                        Oracommondef.Parameters.Add(new OracleParameter("tcFirmId", OracleDbType.Char)).Value = vcurrUserObj.FirmNumber;
                        Oracommondef.Parameters.Add(new OracleParameter("tcFinyear", OracleDbType.Char)).Value = vcurrUserObj.FinancialYear;
                        Oracommondef.Parameters.Add(new OracleParameter("TCSOURCEFILE", OracleDbType.Char)).Value = tcFilename;
                        Oracommondef.Parameters.Add(new OracleParameter("OUTPUTLOCATION", OracleDbType.Char)).Value = tcOutputlocation.DirPath;
                    }
                    Oracommondef.ExecuteNonQuery();

                    oTransaction.Commit();

                    if (lcProcName == "NEW_DP_CONFIG_INSERT_PROC")
                    {
                        lcOutput = Convert.ToString(lbParam.Value).Trim();
                        // A message containing Constants.ERROR marks a failed load and is thrown
                        // with its text unchanged.
                        if (!string.IsNullOrWhiteSpace(lcOutput) && lcOutput.Contains(Constants.ERROR))
                            throw new Exception(lcOutput);

                        oBadFileName = Convert.ToString(OutputFile.Value).Trim();

                        if (!string.IsNullOrWhiteSpace(oBadFileName))
                        {
                            // The rejects file is fetched into the download folder under the same
                            // name. oBadFileName takes that local path before the download's error
                            // is checked.
                            ftpservertransfer.WebRequestput.Serverfiledownload("",oBadFileName,"", getDownPath + oBadFileName, objLDClassLib);
                            lcerrormessage = objLDClassLib.gcErrormessage;

                            oBadFileName = getDownPath + oBadFileName;

                            if (ErrorHelper.HasError(lcerrormessage))
                                throw new Exception(lcerrormessage);
                        }
                    }

                    // A blank message from the procedure counts as success.
                    if (lcOutput.Trim() == string.Empty)
                    {
                        lcOutput = Constants.DIMPORTCOMPLETE;
                    }

                    // The connection is closed only when it is open. Kill in the finally block
                    // runs in every case.
                    if (objLDClassLib.gcConn.State == ConnectionState.Open)
                    {
                        objLDClassLib.gcConn.Close();
                    }
                }
            }
            catch (Exception e)
            {
                // After Commit the transaction's Connection is null, so failures raised after the
                // commit skip the rollback.
                if (oTransaction != null && oTransaction.Connection != null)
                    oTransaction.Rollback();
                // Callers receive only the message text, as a plain Exception.
                throw new Exception(e.Message);
            }
            finally
            {
                DBConnection.Kill(objLDClassLib);
                genfunc.Dispose();
                genfunc = null;
            }
            return lcOutput;
        }

    }
}
