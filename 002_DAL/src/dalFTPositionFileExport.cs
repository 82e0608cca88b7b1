using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Oracle.ManagedDataAccess.Client;
using Model;


namespace DAL
{
    /// <summary>
    /// Runs the FT position export for one user. It fills pricing data, runs the export procedure,
    /// downloads the files it produced and returns the debit summary. The constructor prepares
    /// odcbo, and the export method hands it to DBConnection.Kill when it ends.
    /// </summary>
    public partial class dalFTPositionFileExport
    {
        #region "Variables and Properties"

        private Model.modUser oCurrentUser = null;
        private Ldcommon.ldclasslibrary odcbo = null;

        #endregion

        #region "Constructor"

        public dalFTPositionFileExport(Model.modUser objCurrUser)
        {
            oCurrentUser = objCurrUser;
            odcbo = new Ldcommon.ldclasslibrary();
            DBConnection.Initconnection(oCurrentUser, odcbo, "");
        }

        #endregion


        #region "Methods"

        public string Dirpath()
        {
            return "";
        }

        /// <summary>
        /// Takes the first column of the first row. An empty table makes Rows[0] throw
        /// IndexOutOfRangeException, so callers must pass at least one row.
        /// </summary>
        private Model.GetDirPath ReadDataRow(DataTable dt)
        {
            Model.GetDirPath GetDirPath = new Model.GetDirPath();
            GetDirPath.DirPath = dt.Rows[0][0].ToString();
            return GetDirPath;
        }



        /// <summary>
        /// tnOptTyp selects the path. Type 6 skips the pricing step, calls FT_ExportallFTData and
        /// downloads only the two position files. Type 17 runs pricing, calls
        /// FT_ExportAllFTdataforNSEi and also downloads only those two. Any other value calls
        /// FT_ExportFTData and downloads all four files. strResult is an out parameter, so the
        /// caller sees the prefixed error text even though the exception still propagates.
        /// </summary>
        public System.Data.DataTable ObligationInformationExport(Model.FTPositionFileExportParams ftPosFileParams, out string strResult, Model.GetDirPath tcOutputlocation)
        {
            System.Data.DataTable dt = null;
            try
            {
                string lcBranchCode = string.Empty;
                DataTable dtConsolidateDatas = new DataTable();
                string downloadPath = bllBase.getDownloadPath();
                // Overwrites the caller's value, so the export procedure always receives
                // nFileGeneration 1.
                ftPosFileParams.nFileGeneration = 1;
                dt = new System.Data.DataTable();
                int nBuffertime = 10; // we need to make some more buffer while exporting the data #issue id 40050                
                // Product-control runs give the pricing procedure a buffer of 100 instead of 10.
                if (ftPosFileParams.tnProductcontrol == 1)
                    nBuffertime = 100; // we need to make some more buffer while exporting the data with respect to product masters #issue id 40050
                int lnOptionUsage = 0; // because already it was imported using 1
                string lcFirmNo = oCurrentUser.FirmNumber;
                string loWhatsMyIP = string.Empty;
                string loCompanyIP = string.Empty;
                string loAppName = string.Empty;
                // STOCK_MARGIN unless tnIncludeSebimtfmarginstock is 1, which switches the module
                // to TFSTOCK_MARGIN.
                string lcModuleNew = "STOCK_MARGIN";
                /*default blank then this'll execute, else tnIncludeSebimtfmarginstock=1 then tnIncludeSebimtfmarginstock = 1 */
                if (ftPosFileParams.tnIncludeSebimtfmarginstock == 1)
                {
                    lcModuleNew = "TFSTOCK_MARGIN";
                }
                int loTranType = 0;
                string loRemarks = string.Empty;
                //It is to generate the data obligation pricing in tmpftpositiondata table
                string myConnectionString = string.Empty;
                myConnectionString = DBHelper.GetMyconn(oCurrentUser);
                // Both stored procedures run on this connection under trans, so the export sees
                // the pricing rows written earlier in the same transaction.
                OracleConnection conn = new OracleConnection(myConnectionString);
                conn.Open();
                OracleTransaction trans = null;
                trans = conn.BeginTransaction();
                OracleCommand cmd = new OracleCommand();
                writeProgresFile("In FT_ObligationDPricingSettlementValueDataForExport");
                cmd.Connection = conn;
                cmd.Parameters.Clear();

                cmd.CommandText = "FT_ObligationDPricingSettlementValueDataForExport";
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Transaction = trans;

                // Logged before execution, so the log shows the inputs even when the call fails.
                writeProgresFile("FT_ObligationDPricingSettlementValueDataForExport Parameters : " + nBuffertime + ", " +
                                                                                                    lnOptionUsage + ", " +
                                                                                                    lcFirmNo + ", " +
                                                                                                    odcbo.gcFinancialyear + ", " +
                                                                                                    loWhatsMyIP + ", " +
                                                                                                    loCompanyIP + ", " +
                                                                                                    ftPosFileParams.dPOADate + ", " +
                                                                                                    loAppName + ", " +
                                                                                                    loRemarks + ", " +
                                                                                                    lcModuleNew + ", " +
                                                                                                    loTranType);

                // ODP.NET binds parameters by position unless BindByName is set, so the order of
                // the Add calls must match the procedure signature; the names do not select the
                // slot.
                OracleParameter p_nBuffertime = new OracleParameter("nBuffertime", OracleDbType.NChar, 10);
                cmd.Parameters.Add(p_nBuffertime).Value = nBuffertime;                                                                                 //p_nBuffertime            

                OracleParameter p_nOptionUsage = new OracleParameter("nOptionUsage", OracleDbType.NChar, 1);
                cmd.Parameters.Add(p_nOptionUsage).Value = lnOptionUsage;

                OracleParameter p_lcFirmNo = new OracleParameter("lcFirmNo", OracleDbType.Char, 10);
                cmd.Parameters.Add(p_lcFirmNo).Value = lcFirmNo; //issue id #40050 july

                OracleParameter p_lcFinYear = new OracleParameter("lcFinYear", OracleDbType.Char, 9);
                cmd.Parameters.Add(p_lcFinYear).Value = odcbo.gcFinancialyear;


                OracleParameter p_loWhatsMyIP = new OracleParameter("loWhatsMyIP", OracleDbType.Char, 1000);//issue id #40050 july
                cmd.Parameters.Add(p_loWhatsMyIP).Value = loWhatsMyIP;//issue id #40050 july

                OracleParameter p_loCompanyIP = new OracleParameter("loCompanyIP", OracleDbType.Char, 1000);//issue id #40050 july
                cmd.Parameters.Add(p_loCompanyIP).Value = loCompanyIP;//issue id #40050 july

                OracleParameter p_dPOADate = new OracleParameter("dPOADate", OracleDbType.Date, 100);
                cmd.Parameters.Add(p_dPOADate).Value = ftPosFileParams.dPOADate;
                OracleParameter p_lcUserId = new OracleParameter("lcUserId", OracleDbType.Char, 100);
                cmd.Parameters.Add(p_lcUserId).Value = "";
                OracleParameter p_lcRemarks = new OracleParameter("lcRemarks", OracleDbType.Char, 100);
                cmd.Parameters.Add(p_lcRemarks).Value = "";

                OracleParameter p_lcModule = new OracleParameter("lcModule", OracleDbType.Char, 100);//issue id #40050 july
                cmd.Parameters.Add(p_lcModule).Value = lcModuleNew;

                OracleParameter p_loTranType = new OracleParameter("loTranType", OracleDbType.NChar, 100);
                cmd.Parameters.Add(p_loTranType).Value = loTranType;
                if (ftPosFileParams.tnOptTyp != 6) //for FTPOS task executor implementation
                    cmd.ExecuteNonQuery();
                writeProgresFile("Executed FT_ObligationDPricingSettlementValueDataForExport");

                writeProgresFile("Start calling FT_ExportFTData");
                writeProgresFile(downloadPath + ftPosFileParams.cFirstPosFile + ", " + downloadPath + ftPosFileParams.cSecondPosFile + ", " + downloadPath + ftPosFileParams.cPOAFile + ", " + downloadPath + ftPosFileParams.cBeneficiaryFile);

                cmd.Connection = conn;
                // The command object is reused, so the pricing parameters must be cleared or they
                // would shift the positional binding of the export call.
                cmd.Parameters.Clear();

                cmd.CommandText = "FT_ExportFTData";
                if (ftPosFileParams.tnOptTyp == 6)
                    cmd.CommandText = "FT_ExportallFTData";
                if (ftPosFileParams.tnOptTyp == 17)/*To get all ft details task in ftpos(19th task)*/
                    cmd.CommandText = "FT_ExportAllFTdataforNSEi";
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Transaction = trans;

                OracleParameter p_firm = new OracleParameter("lcFirmNo", OracleDbType.Char, 10);
                cmd.Parameters.Add(p_firm).Value = oCurrentUser.FirmNumber;
                OracleParameter p_fin = new OracleParameter("lcFinYear", OracleDbType.Char, 9);
                cmd.Parameters.Add(p_fin).Value = oCurrentUser.FinancialYear;
                OracleParameter p_dir = new OracleParameter("tcExportPath", OracleDbType.Char, 1000);
                cmd.Parameters.Add(p_dir).Value = tcOutputlocation.DirPath;
                // Types 6 and 17 use a shorter signature. This parameter, and the POA,
                // beneficiary, filter, POA date, variable-margin, version, file-generation and
                // transmit-type ones below, are left out for them.
                if (ftPosFileParams.tnOptTyp != 6 && ftPosFileParams.tnOptTyp != 17)// for NSEi file it need
                {
                    OracleParameter p_ExportDataFor = new OracleParameter("tcExportDataFor", OracleDbType.Char, 1000);
                    cmd.Parameters.Add(p_ExportDataFor).Value = ftPosFileParams.cExportDataFor;
                }
                OracleParameter p_FirstPosFile = new OracleParameter("tcFirstPosFile", OracleDbType.Char, 100);
                cmd.Parameters.Add(p_FirstPosFile).Value = ftPosFileParams.cFirstPosFile;
                OracleParameter p_SecondPosFile = new OracleParameter("tcSecondPosFile", OracleDbType.Char, 100);
                cmd.Parameters.Add(p_SecondPosFile).Value = ftPosFileParams.cSecondPosFile;
                if (ftPosFileParams.tnOptTyp != 6 && ftPosFileParams.tnOptTyp != 17)// for NSEi file it need
                {
                    OracleParameter p_POAFile = new OracleParameter("tcPOAFile", OracleDbType.Char, 100);
                    cmd.Parameters.Add(p_POAFile).Value = ftPosFileParams.cPOAFile;
                    OracleParameter p_BeneficiaryFile = new OracleParameter("tcBeneficiaryFile", OracleDbType.Char, 100);
                    cmd.Parameters.Add(p_BeneficiaryFile).Value = ftPosFileParams.cBeneficiaryFile;
                    OracleParameter p_FirmFilter = new OracleParameter("tcFirmFilter", OracleDbType.Char, 100);
                    cmd.Parameters.Add(p_FirmFilter).Value = ftPosFileParams.cFirmFilter;
                    OracleParameter p_ClientFilter = new OracleParameter("tcClientFilter", OracleDbType.Char, 100);
                    cmd.Parameters.Add(p_ClientFilter).Value = ftPosFileParams.cClientFilter;
                    OracleParameter p_POADate = new OracleParameter("dPOADate", OracleDbType.Date, 100);
                    cmd.Parameters.Add(p_POADate).Value = ftPosFileParams.dPOADate;
                }
                OracleParameter p_ExchangeCode = new OracleParameter("tcExchangeCode", OracleDbType.Char, 100);
                cmd.Parameters.Add(p_ExchangeCode).Value = ftPosFileParams.cExchangeCode;
                OracleParameter p_BookTypeCode = new OracleParameter("tcBookTypeCode", OracleDbType.Char, 100);
                cmd.Parameters.Add(p_BookTypeCode).Value = ftPosFileParams.cBookTypeCode;
                if (ftPosFileParams.tnOptTyp != 6 && ftPosFileParams.tnOptTyp != 17) //for FTPOS task executor implementation
                {
                    OracleParameter p_nInVarMargin = new OracleParameter("nInVarMargin", OracleDbType.NChar, 10);
                    cmd.Parameters.Add(p_nInVarMargin).Value = ftPosFileParams.nInVarMargin;
                    OracleParameter p_VersionControl = new OracleParameter("tcVersionControl", OracleDbType.Char, 100);
                    cmd.Parameters.Add(p_VersionControl).Value = ftPosFileParams.cVersionControl;
                    OracleParameter p_nFileGeneration = new OracleParameter("nFileGeneration", OracleDbType.NChar, 10);
                    cmd.Parameters.Add(p_nFileGeneration).Value = ftPosFileParams.nFileGeneration;
                    // Type 16 sends transmit type 5 and writes its own option-history entry. Every
                    // other type on this path sends 1 with the general export entry.
                    OracleParameter p_nTransmitType = new OracleParameter("nTransmitType", OracleDbType.NChar, 10);
                    //(16, dalFTPositionFileExport) FTPOS task executor so call only Option History:- NSE and BSE export (On (Date) by (User Name))
                    if (ftPosFileParams.tnOptTyp == 16)
                    {
                        {
                            cmd.Parameters.Add(p_nTransmitType).Value = 5;
                            // The history entry is written before the export procedure executes,
                            // so a later failure in the export or a download does not stop it
                            // being called.
                            dalLDClassLibrary objDalLDClass = new dalLDClassLibrary(this.oCurrentUser);
                            objDalLDClass.OptionHistory("FTPOS", "BOTH NSE AND BSE DATA EXPORTED", 2727, "TESTUSER", "", "", 0, true);
                        }
                    }
                    else
                    {
                        {
                            cmd.Parameters.Add(p_nTransmitType).Value = 1;
                            dalLDClassLibrary objDalLDClass = new dalLDClassLibrary(this.oCurrentUser);
                            objDalLDClass.OptionHistory("FTPOS", "DATA EXPORTED VIA FT POSITION FILE EXPORT UTILITY", 1275, "TESTUSER", "", "", 0, true);
                        }
                    }
                }
                if (ftPosFileParams.tnOptTyp == 6)
                {
                    // Only type 6 takes a due date, and it reuses dPOADate as that value.
                    OracleParameter p_dDueDate = new OracleParameter("dDueDate", OracleDbType.Date, 100);
                    cmd.Parameters.Add(p_dDueDate).Value = ftPosFileParams.dPOADate;
                }
                int nPosition = cmd.ExecuteNonQuery();
                writeProgresFile("Executed FT_ExportFTData");

                // Files are fetched in order and each result is checked through
                // odcbo.gcErrormessage. The first failure throws and the remaining files are not
                // fetched.
                ftpservertransfer.WebRequestput.Serverfiledownload("", ftPosFileParams.cFirstPosFile, "", downloadPath + ftPosFileParams.cFirstPosFile, odcbo); //transfer FT position file to respected position
                strResult = odcbo.gcErrormessage;
                if (ErrorHelper.HasError(strResult))
                    throw new System.Exception(strResult);

                ftpservertransfer.WebRequestput.Serverfiledownload("", ftPosFileParams.cSecondPosFile, "", downloadPath + ftPosFileParams.cSecondPosFile, odcbo); //transfer FT position file to respected position
                strResult = odcbo.gcErrormessage;
                if (ErrorHelper.HasError(strResult))
                    throw new System.Exception(strResult);

                // POA and beneficiary files exist only on the full export path, matching the
                // parameters bound above.
                if (ftPosFileParams.tnOptTyp != 6 && ftPosFileParams.tnOptTyp != 17) // for NSEi file it need
                {
                    ftpservertransfer.WebRequestput.Serverfiledownload("", ftPosFileParams.cPOAFile, "", downloadPath + ftPosFileParams.cPOAFile, odcbo); //transfer FT position file to respected position
                    strResult = odcbo.gcErrormessage;
                    if (ErrorHelper.HasError(strResult))
                        throw new System.Exception(strResult);
                    ftpservertransfer.WebRequestput.Serverfiledownload("", ftPosFileParams.cBeneficiaryFile, "", downloadPath + ftPosFileParams.cBeneficiaryFile, odcbo); //transfer FT position file to respected position
                    strResult = odcbo.gcErrormessage;
                    if (ErrorHelper.HasError(strResult))
                        throw new System.Exception(strResult);
                }
                writeProgresFile("Completed FTP file download the processed files from server.");

                StringBuilder _sb = new StringBuilder();
                // One row per trimmed LOOKUPCODE/LOOKUPCHEQUENO pair and trimmed DPIDLONGNAME,
                // with DEBITQTY summed. For example, two rows for the same pair and name with 5
                // and 3 give one row with 8. Results are ordered by the combined code.
                _sb.Append("SELECT CASE WHEN (TRIM(LOOKUPCODE)||' '||TRIM(LOOKUPCHEQUENO))<>'CLIENT DR' THEN (TRIM(LOOKUPCODE)||' '||TRIM(LOOKUPCHEQUENO)) ELSE (TRIM(LOOKUPCODE)||' '||TRIM(LOOKUPCHEQUENO)) END AS LOOKUPCHEQUENO, TRIM ");
                _sb.Append("(DPIDLONGNAME) AS DPIDLONGNAME, SUM(DEBITQTY) AS DEBITQTY FROM TMPDEBITCREDITSUMMARY GROUP BY CASE WHEN (TRIM(LOOKUPCODE)||' '||TRIM(LOOKUPCHEQUENO))<>'CLIENT DR' THEN (TRIM(LOOKUPCODE)||' '||TRIM(LOOKUPCHEQUENO)) ELSE (TRIM(LOOKUPCODE)||' '||TRIM(LOOKUPCHEQUENO)) END,TRIM(DPIDLONGNAME) ORDER BY 1");
                // Reads through odcbo.gcConn, not conn, so this query does not run inside trans.
                odcbo.moDataadapter = new OracleDataAdapter(_sb.ToString(), odcbo.gcConn);
                int lcount = odcbo.moDataadapter.Fill(dt);
                strResult = odcbo.gcErrormessage;
                if (ErrorHelper.HasError(strResult))
                    throw new System.Exception(strResult);
                // Success text is assigned only after every step has passed. Earlier assignments
                // held error text from odcbo.
                strResult = "File generated successfully in the path ";

                return dt;
            }
            catch (Exception ex)
            {
                strResult = "e3455>> " + ex.Message;
                throw new System.Exception(ex.Message);
            }
            finally
            {

                // Runs on success and on failure alike.
                DBConnection.Kill(odcbo);
            }
        }

        /// <summary>
        /// Appends one line to log.txt in the download folder and creates the file if it is absent.
        /// The file is opened and closed for each line, so nothing written so far is lost if a
        /// later step throws.
        /// </summary>
        public void writeProgresFile(string line)
        {
            string _strPath = string.Empty;
            string fileName = "log.txt";

            _strPath = bllBase.getDownloadPath() + fileName.ToString().Trim();
            using (System.IO.StreamWriter sw = new System.IO.StreamWriter(_strPath, true))
            {
                sw.WriteLine(line);
            }
        }

        #endregion

    }
}
