using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
   public partial class dalEffLedgerBal:DalDispose
    {
        private String lcErrorMessage;
        Ldcommon.ldclasslibrary oLdMisc = null;
        Database loDB = null;
        modUser loGlbdefuser = null;
        DbCommand loCmd = null;
        public dalEffLedgerBal(Model.modUser currUser)
        {
            oLdMisc = new Ldcommon.ldclasslibrary();
            loGlbdefuser = currUser;
            string initstatus = DBConnection.Initconnection(currUser, oLdMisc, "");
            loDB = DBHelper.GetDatabase(loGlbdefuser);
        }
        GetDirPath getfilepath(DataTable dt)
        {
            // Reads the first column of the first row, so an empty table throws.
            GetDirPath objGetDirPath = new GetDirPath { DirPath = dt.Rows[0][0].ToString() };
            return objGetDirPath;
        }
        public string DirPath()
        {
            return "EFFBALPATH";
        }

        /// <summary>
        /// Logs the request, runs one export procedure on the server, copies the produced file into
        /// the download folder and returns the local file name. tcFilename is always left empty.
        /// </summary>
        public string GetEffectiveLedgerBal(string tcClientcode, int lnSegment, string tcSegment, DateTime tdDate, int lnExportclearbalance, int lnForthadddr, string tcOption, string tcMainstring, int tnEntirecompanies, out string tcFilename , GetDirPath tcOutputlocation)
        {
            tcFilename = string.Empty;
            try
            {
                string lcSQLLOG = "SQL Condtion for LDEffLedgerBal for Client: " + tcClientcode + " In date: " + tdDate.ToString("dd-MMM-yyyy") + " In DalEffheader";
                // Logged before any export runs, so the request is recorded even when a later step
                // fails.
                new dalLDClassLibrary(loGlbdefuser).OptionHistory("SQL Condition", lcSQLLOG, 1611, "", "", "", 0, true, 1);
                string lcPath = string.Empty;
                string outfullfilepath = string.Empty;
                string outfileName = tcOutputlocation.DirPath;
                string lcSuffix = "LDMFLEDBALSP_" ;
                string outfilename = string.Empty;
                string suffix = "txt";
                int Exportformat = 0;
                // The server-side name ends in ".xls" for every option. Only the suffix passed to
                // the procedure differs.
                if (tcOption == "Text" || tcOption == "Excel")
                {
                    outfilename = "EffectiveLedger_" + DateTime.Now.ToString("ddMMyyyyhhmmss") + ".xls";
                    suffix = "xls";
                }
                else
                {
                    outfilename = "EffectiveLedger_" + DateTime.Now.ToString("ddMMyyyyhhmmss") + ".xls";
                    suffix = "txt";
                }
                // Any option other than Excel or Text leaves the format at 0.
                if (tcOption == "Excel")
                {
                    Exportformat = 5;
                }
                else if (tcOption == "Text")
                {
                    Exportformat = 1;
                }
                loCmd = null;
                if (lnSegment == 1)
                {
                    loCmd = loDB.GetStoredProcCommand("LDMFLEDBALSP");
                    loDB.AddInParameter(loCmd, "@prmFirmcode", DbType.String, oLdMisc.gcFirmnumber);
                    loDB.AddInParameter(loCmd, "@prmYear", DbType.String, oLdMisc.gcFinancialyear);
                    loDB.AddInParameter(loCmd, "@prmLocation", DbType.String, tcOutputlocation.DirPath);
                    loDB.AddInParameter(loCmd, "@prmFileName", DbType.String, outfilename);
                    loDB.AddInParameter(loCmd, "@prmClientfirmcode", DbType.String, tcClientcode);
                    loDB.AddInParameter(loCmd, "@prmDate", DbType.Date, tdDate);
                    loDB.AddInParameter(loCmd, "@prmExportformat", DbType.Int16, Exportformat);
                    loDB.AddInParameter(loCmd, "@prmSuffix", DbType.String, suffix);

                    loDB.ExecuteNonQuery(loCmd);

                }

                else
                {
                    loCmd = loDB.GetStoredProcCommand("LDMFEFLEDGERBALSPNEW");
                    loDB.AddInParameter(loCmd, "@prmFirmcode", DbType.String, oLdMisc.gcFirmnumber);
                    loDB.AddInParameter(loCmd, "@pcYear", DbType.String, oLdMisc.gcFinancialyear);
                    loDB.AddInParameter(loCmd, "@pcLocation", DbType.String, tcOutputlocation.DirPath);
                    loDB.AddInParameter(loCmd, "@pcFileName", DbType.String, outfilename);
                    loDB.AddInParameter(loCmd, "@pcClientfirmcode", DbType.String, tcClientcode);
                    loDB.AddInParameter(loCmd, "@prmEntireCompanies", DbType.Int16, tnEntirecompanies);
                    loDB.AddInParameter(loCmd, "@prmExportclearbalance", DbType.Int16, lnExportclearbalance);
                    loDB.AddInParameter(loCmd, "@pcFilenameminimal", DbType.String, lcSuffix);
                    loDB.AddInParameter(loCmd, "@pcMainstring", DbType.String, tcMainstring);
                    loDB.AddInParameter(loCmd, "@prmDate", DbType.Date, tdDate);
                    // This procedure is always sent format 1, whatever tcOption says.
                    loDB.AddInParameter(loCmd, "@pcExportformat", DbType.Int16, 1);
                    loDB.AddInParameter(loCmd, "@prmForthadddr", DbType.Int16, lnForthadddr);
                    loDB.AddInParameter(loCmd, "@pcSegment", DbType.String, tcSegment);
                    loDB.AddInParameter(loCmd, "@prmSuffix", DbType.String, suffix);
                    int lnrows = loDB.ExecuteNonQuery(loCmd);
                    
                }
                string downloadPath = bllBase.getDownloadPath();
                outfullfilepath = string.Empty;
                if (lnSegment == 1)
                {
                    // The clock is read again here, so this local name can differ from the server
                    // name stamped above.
                    outfullfilepath = "EffectiveLedger_" + DateTime.Now.ToString("ddMMyyyyhhmmss") + ".txt";
                }
                else
                {
                    // The stamp comes from tdDate, and "hh" is a 12-hour clock with no AM/PM
                    // marker. Spaces are stripped from the segment, so " A B " becomes "AB".
                    outfullfilepath= "EffectiveLedger_" + tdDate.ToString("ddMMyyyyhhmmss") + "_" + tcSegment.Trim().Replace(" ", "")+ ".txt";
                }


                // Failures are reported through oLdMisc.gcErrormessage rather than thrown, so the
                // message is checked next.
                ftpservertransfer.WebRequestput.Serverfiledownload("", outfilename, "", downloadPath + outfullfilepath, oLdMisc);
                lcErrorMessage = oLdMisc.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMessage))
                {
                    throw new Exception(lcErrorMessage);
                }
                return outfullfilepath;
            }
            catch (Exception ex)
            {
                // Only the message survives, prefixed with the method name.
                throw new Exception("GetEffectiveLedgerBal : " + ex.Message);
            }
            finally
            {
                // Runs after success and failure alike.
                DBConnection.Kill(oLdMisc);
            }
        }
    }
}
