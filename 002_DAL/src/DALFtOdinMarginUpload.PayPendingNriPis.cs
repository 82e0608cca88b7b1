/*
 * Runs two upload routines over the shared Oracle connection held by the ldclasslibrary object.
 * UpdatePayPending reads rows from an XML file and inserts them into PVARGINM1 inside one
 * transaction, using a single array-bound PL/SQL block. NriPisUpload sums net positions per
 * account and ISIN for a transaction date, writes them to a comma-separated text file, and returns
 * both the rows and a table of file names. Both methods first need an open connection and stop
 * when a 32-bit process runs on a 64-bit OS. Failures go to gcErrormessage and the error log, and
 * the connection is closed on most exit paths.
 */
using System;

using System.Collections.Generic;

using System.Data;


using System.IO;

using System.Linq;

using System.Reflection;


using System.Text.RegularExpressions;

using Ldcommon;

using Oracle.ManagedDataAccess.Client;



namespace DAL

{
    public partial class DALFtOdinMarginUpload : DalDispose

    {



        /// <summary>
        /// Returns true only after every XML row is inserted and committed. On any exception it
        /// sets gcErrormessage, logs the SQL text, rolls back and closes the connection. The
        /// connection must already be open. The file must give FIRMNUMBER, CLICODE and
        /// EFFECTIVEDATE columns.
        /// </summary>
        public bool UpdatePayPending(ldclasslibrary loLdcommon, string tcPaypendingfile)

        {

            string strSqlText = string.Empty;

            DataTable dtPayPending = new DataTable();

            OracleTransaction oTran = null;

            try

            {

                if (loLdcommon.gcConn.State != ConnectionState.Open)

                {

                    loLdcommon.gcErrormessage = LD.UI.ResReader.GetResString(1315);

                    return false;

                }



                // Both upload methods refuse to run when the OS is 64-bit but the process is
                // 32-bit, and ask the user to start the 64-bit executable instead.
                if (System.Environment.Is64BitOperatingSystem && !System.Environment.Is64BitProcess)

                {

                    loLdcommon.gcErrormessage = "Cannot do settlement upload from 32-bit software \n Please use the 64-bit exe \n <CRM => ProgramFiles (x86) => Ods => CrtNrm64.exe> \n <BackOffice => ProgramFiles (x86) => Ods => SetNr64.exe> ";

                    if ((loLdcommon.gcConn.State) == ConnectionState.Open)

                    {

                        loLdcommon.gcConn.Close();

                    }

                    return false;

                }



                // A file that cannot be read as a DataTable throws here, before any transaction
                // exists, so the catch block finds oTran still null.
                dtPayPending.ReadXml(tcPaypendingfile);



                int i = 0;

                List<string> lstcfirmnumber = new List<string>();

                List<long> lnclientcode = new List<long>();

                List<DateTime> ltdEffectibledate = new List<DateTime>();



                // Builds one parallel list per column, in row order, so index n of each list
                // describes the same row. A missing or non-numeric CLICODE makes Convert throw. A
                // missing FIRMNUMBER becomes an empty string.
                for (i = 0; i <= dtPayPending.Rows.Count - 1; i++)

                {

                    lstcfirmnumber.Add(Convert.ToString(dtPayPending.Rows[i]["FIRMNUMBER"]));

                    lnclientcode.Add(Convert.ToInt64(dtPayPending.Rows[i]["CLICODE"]));

                    ltdEffectibledate.Add(Convert.ToDateTime(dtPayPending.Rows[i]["EFFECTIVEDATE"]));

                }



                OracleCommand oCmd = loLdcommon.gcConn.CreateCommand();

                oCmd.CommandType = CommandType.Text;



                // The transaction starts only after the file is fully parsed, so a bad file never
                // leaves an open transaction behind.
                oTran = loLdcommon.gcConn.BeginTransaction();

                oCmd.Transaction = oTran;



                // With ArrayBindCount set, this block runs once per array element. For example,
                // three XML rows give three inserts, each with FROMDATE and TODATE both set to
                // that row's effective date. An empty firm number reaches Oracle as NULL, so NVL
                // substitutes the session's firm number.
                strSqlText = "BEGIN";

                strSqlText = strSqlText + " INSERT INTO PVARGINM1 (LASTUPDATEDATE,VTP_USERID,VTP_LASTUPDATETIME,VTP_FIRMNUMBER,VTP_CLICODE,VTP_FROMDATE,VTP_TODATE ) VALUES (TRUNC(SYSDATE),1,SYSDATE,NVL(:lstcfirmnumber,'" + QuoteSqlText(loLdcommon.gcFirmnumber) + "'),";

                strSqlText = strSqlText + " :lnclientcode,";

                strSqlText = strSqlText + " :ltdEffectibledate,:ltdEffectibledate);";

                strSqlText = strSqlText + " END;";

                

                oCmd.CommandText = strSqlText;

                oCmd.CommandType = CommandType.Text;

                oCmd.BindByName = true;

                // Every bound array must hold exactly this many elements. All three lists were
                // filled in the same loop, so their lengths match.
                oCmd.ArrayBindCount = Convert.ToInt32((lstcfirmnumber).Count());

                OracleParameter firmnumber = new OracleParameter("lstcfirmnumber", OracleDbType.Char, 10, ParameterDirection.Input);

                OracleParameter clicode = new OracleParameter("lnclientcode", OracleDbType.NChar, ParameterDirection.Input);

                OracleParameter EffectibleDate = new OracleParameter("ltdEffectibledate", OracleDbType.Date);

                firmnumber.Value = lstcfirmnumber.ToArray();

                clicode.Value = lnclientcode.ToArray();

                EffectibleDate.Value = ltdEffectibledate.ToArray();



                oCmd.Parameters.Clear();

                oCmd.Parameters.Add(firmnumber);

                OracleParameter clicode1 = oCmd.Parameters.Add(clicode);

                OracleParameter EffectibleDate1 = oCmd.Parameters.Add(EffectibleDate);

                int rettmp = oCmd.ExecuteNonQuery();



                // Commit happens once for all rows, so a failure on any row rolls back the whole
                // file.
                oTran.Commit();

                return true;

            }

            catch (Exception ex)

            {

                string loStrTrace = string.Empty;

                // Keeps the stack trace text that follows the first ":line ", which starts with
                // the line number. The error message then points to where the exception was
                // raised.
                if ((Regex.IsMatch(ex.StackTrace, @":line (\d+)")) == true)

                {

                    if ((Regex.Match(ex.StackTrace, @":line (\d+)").Index > 0))

                    {

                        loStrTrace = Convert.ToString(ex.StackTrace.Substring(ex.StackTrace.IndexOf(":line ", 0) + 6));

                    }

                }

                loLdcommon.gcErrormessage = "Error On:" + (ex.Message + Environment.NewLine) + "Method:" + System.Reflection.MethodBase.GetCurrentMethod().Name + " " + loStrTrace;



                loLdcommon.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, "CRM", strSqlText);

                // The null check covers exceptions thrown before BeginTransaction, such as a read
                // failure in ReadXml.
                oTran?.Rollback();

                if ((loLdcommon.gcConn.State) == ConnectionState.Open)

                {

                    loLdcommon.gcConn.Close();

                }

                return false;

            }

        }

        /// <summary>
        /// Returns the exported position rows, or null on any failure or when no data is found.
        /// tblFilename stays null on the early returns before the file-name query runs. After that
        /// query it holds the configured names, plus the written file's path on success.
        /// </summary>
        public DataTable NriPisUpload(DateTime tdTransactiondate, int tnIgnoreinactiveclient, String tcFilepath, string tcFirmFilter, ldclasslibrary loLdcommon, out DataTable tblFilename)

        {

            string loStrsql = string.Empty;

            StreamWriter loFile = null;

                    tblFilename = null;

            try

            {

                if (loLdcommon.gcConn.State != ConnectionState.Open)

                {

                    loLdcommon.gcErrormessage = LD.UI.ResReader.GetResString(1315);

                    return null;

                }



                if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)

                {

                    loLdcommon.gcErrormessage = "Cannot do settlement upload from 32-bit software \n Please use the 64-bit exe \n <CRM => ProgramFiles (x86) => Ods => CrtNrm64.exe> \n <BackOffice => ProgramFiles (x86) => Ods => SetNr64.exe> ";

                    if ((loLdcommon.gcConn.State) == ConnectionState.Open)

                    {

                        loLdcommon.gcConn.Close();

                    }

                    return null;

                }



                string lcFilter = string.Empty;



                // tcFirmFilter is a comma-separated list: "F1,F2" becomes IN ('F1','F2'). Spaces
                // are kept, so "F1, F2" matches ' F2'. Quotes are doubled before commas are
                // expanded. With no filter, only the session's firm number is used.
                if (tcFirmFilter.Trim() != string.Empty)

                {

                    lcFilter = lcFilter + " AND T.VFT_FIRMNUMBER in ('" + QuoteSqlText(tcFirmFilter).Replace(",", "','") + "')";

                }

                else

                {

                    lcFilter = lcFilter + " AND T.VFT_FIRMNUMBER in ('" + QuoteSqlText(loLdcommon.gcFirmnumber) + "')";

                }



                tblFilename = new DataTable();

                // Loads the upload names from NFIRMUPLOAD rows configured for NRIPIS and marked
                // uploadable. lcFilter is not applied to this query.
                loStrsql = "SELECT 'download' || VFT_UPLOADNAME || VFT_ZIPFLAG AS filename FROM NFIRMUPLOAD T WHERE    VFT_UPLOADNAME='NRIPIS' AND VFT_UPLOADABLEFLAG =1 ";

                loLdcommon.moDataadapter = new OracleDataAdapter(loStrsql, loLdcommon.gcConn);

                loLdcommon.moDataadapter.Fill(tblFilename);



                DataTable dt = new DataTable();

                loStrsql = "";

                // The inner query totals net position per account and ISIN. The outer query drops
                // totals that are not positive and sorts by account. For example, +100 and -40
                // give 60, which is kept, while +50 and -50 give 0, which is dropped.
                loStrsql = loStrsql + " SELECT ACCOUNT_NO,ISIN,POSQTY FROM";

                loStrsql = loStrsql + " (SELECT T.VNP_BOID AS ACCOUNT_NO, T.VNP_ISIN AS ISIN, SUM(VNP_NETPOSITIONQTY) AS POSQTY ";

                loStrsql = loStrsql + " FROM NNRIPIS1 T ";

                loStrsql = loStrsql + " INNER JOIN CLIENTMASTER C ON C.VCM_CLICODE=T.VNP_CLICODE ";

                // TO_DATE with this mask yields midnight, so only rows whose stored transaction
                // date has no time part can match.
                loStrsql = loStrsql + " WHERE T.VNP_TRANSACTIONDATE=(TO_DATE('" + tdTransactiondate.ToString("yyyy-MM-dd") + "','yyyy-mm-dd')) ";

                loStrsql = loStrsql + " " + lcFilter;



                // Only the value 1 filters out inactive clients. A client whose VCM_INACTIVEFROM
                // is NULL fails the comparison and is excluded as well.
                if (tnIgnoreinactiveclient == 1)

                {

                    loStrsql = loStrsql + " AND C.VCM_ACCOUNTACTIVE=1";

                    loStrsql = loStrsql + " AND C.VCM_INACTIVEFROM>T.VNP_TRANSACTIONDATE";

                }

                loStrsql = loStrsql + "  GROUP BY T.VNP_BOID,T.VNP_ISIN) WHERE POSQTY>0 ORDER BY 1 ";



                loLdcommon.moDataadapter = new OracleDataAdapter(loStrsql, loLdcommon.gcConn);

                loLdcommon.moDataadapter.Fill(dt);



                // No file is written in this case. tblFilename still holds the configured names
                // that were already loaded.
                if (dt.Rows.Count == 0)

                {

                    loLdcommon.gcErrormessage = "No valid data for participant upload";

                    if ((loLdcommon.gcConn.State) == ConnectionState.Open)

                    {

                        loLdcommon.gcConn.Close();

                    }

                    return null;

                }



                // set path for output file

                string Lcfilepath;

                // A blank path falls back to the user's temp directory.
                if (tcFilepath.Trim() == "")

                {

                    Lcfilepath = System.IO.Path.GetTempPath();



                }

                else

                {

                    Lcfilepath = tcFilepath.Trim();

                }



                // A directory that cannot be created gets its own message and log entry, then null
                // is returned without reaching the outer catch.
                if (System.IO.Directory.Exists(Lcfilepath) == false)

                {

                    try

                    {

                        System.IO.DirectoryInfo di = System.IO.Directory.CreateDirectory(Lcfilepath);

                    }

                    catch (Exception ex)

                    {

                        string loStrTrace = string.Empty;

                        if ((Regex.IsMatch(ex.StackTrace, @":line (\d+)")) == true)

                        {

                            if ((Regex.Match(ex.StackTrace, @":line (\d+)").Index > 0))

                            {

                                loStrTrace = Convert.ToString(ex.StackTrace.Substring(ex.StackTrace.IndexOf(":line ", 0) + 6));

                            }

                        }

                        loLdcommon.gcErrormessage = "Unable to access the directory " + Lcfilepath + " or create the directory";

                        loLdcommon.WriteToErrorLog("FTOdinUpload", ex.StackTrace, loLdcommon.gcErrormessage, "", "CRM", loStrsql);

                        if ((loLdcommon.gcConn.State) == ConnectionState.Open)

                        {

                            loLdcommon.gcConn.Close();

                        }

                        return null;

                    }

                }





                string lcfilename = string.Empty;





                string lcfilenametemp = string.Empty;

                System.Data.DataRow loSetrow = null;



                // The file name carries the local time to the second, as "download" +
                // yyMMdd_HHmmss + ".txt". A second run within the same second in the same folder
                // overwrites the file.
                lcfilenametemp = "download" + System.Convert.ToString(System.DateTime.Now.ToString("yyMMdd_HHmmss")) + ".txt";

                lcfilename = Lcfilepath + @"\" + lcfilenametemp;



                // The written file's full path is appended after the configured name rows, so
                // callers find it as the last row.
                loSetrow = tblFilename.NewRow();

                loSetrow["filename"] = lcfilename;

                tblFilename.Rows.Add(loSetrow);





                loFile = new StreamWriter(lcfilename);

                for (int i = 0; i <= dt.Rows.Count - 1; i++)

                {

                    // Each line has the form D,account,ISIN,quantity, with the quantity rounded to
                    // two decimals. A quantity of 60 prints as "60" and 12.5 as "12.5". The
                    // decimal separator follows the current culture.
                    loFile.WriteLine("D," + dt.Rows[i]["ACCOUNT_NO"]?.ToString() + "," + dt.Rows[i]["ISIN"]?.ToString() + "," + Convert.ToString(Math.Round(Convert.ToDouble(dt.Rows[i]["POSQTY"]), 2)));

                }

                loFile.Close();



                if ((loLdcommon.gcConn.State) == ConnectionState.Open)

                {

                    loLdcommon.gcConn.Close();

                }

                return dt;



            }

            catch (Exception ex)

            {

                string loStrTrace = string.Empty;

                if ((Regex.IsMatch(ex.StackTrace, @":line (\d+)")) == true)

                {

                    if ((Regex.Match(ex.StackTrace, @":line (\d+)").Index > 0))

                    {

                        loStrTrace = Convert.ToString(ex.StackTrace.Substring(ex.StackTrace.IndexOf(":line ", 0) + 6));

                    }

                }

                loLdcommon.gcErrormessage = "Error On:" + (ex.Message + Environment.NewLine) + "Method:" + System.Reflection.MethodBase.GetCurrentMethod().Name + " " + loStrTrace;



                loLdcommon.WriteToErrorLog("FTOdinUpload", ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, "CRM", loStrsql);

                // Closes a writer that was left open when an exception interrupted writing.
                loFile?.Close();

                if ((loLdcommon.gcConn.State) == ConnectionState.Open)

                {

                    loLdcommon.gcConn.Close();

                }

                return null;

            }

        }



        /// <summary>
        /// Doubles each single quote so a value stays inside a SQL string literal, for example
        /// O'Neil becomes O''Neil. A null value is returned as null.
        /// </summary>
        private static string QuoteSqlText(string tcValue)

        {

            return tcValue == null ? null : tcValue.Replace("'", "''");

        }



    }



}
