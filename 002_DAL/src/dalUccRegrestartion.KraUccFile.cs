/*
 * Generates client-registration export files for KRA or FATCA runs by calling an Oracle stored
 * procedure and copying the files it produces into a local folder. CreateKraUccfile first works
 * out the output file names and uploads the chosen import file. It then binds the procedure's
 * parameters inside a transaction on moProc's connection, downloads each generated file and lists
 * each local path through an out parameter. The fields moDB, moProc and moUser must be set before
 * the call, and moProc carries the last transfer error in gcErrormessage, which is checked after
 * each transfer. The connection is killed in the finally block whatever the outcome.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Ldcommon;
using Oracle.ManagedDataAccess.Client;


namespace DAL
{
    public partial class dalUccRegrestartion : DalDispose
    {
        /// <summary>
        /// Enterprise Library database used only for the Modif header query; the procedure call and
        /// the later reads go through moProc's Oracle connection instead.
        /// </summary>
        private Database moDB;
        /// <summary>
        /// Supplies the Oracle connection, the shared data adapter and gcErrormessage, which is
        /// read after each file transfer and data-adapter fill.
        /// </summary>
        private ldclasslibrary moProc;
        /// <summary>
        /// Supplies FirmNumber and FinancialYear, which scope the queries and the procedure call.
        /// </summary>
        private modUser moUser;
        /// <summary>
        /// Set only on the Modif path, but disposed in the finally block whenever it is non-null.
        /// </summary>
        private DbCommand moCmd;

        /// <summary>
        /// Returns the given path, or one with a short random suffix when a file with that name already exists.
        /// </summary>
        public static string GetUniqueFilename(string fullPath)
        {
            // Relative paths are made absolute first so the existence check and the split below
            // work on a full path.
            if (!Path.IsPathRooted(fullPath)) fullPath = Path.GetFullPath(fullPath);
            if (File.Exists(fullPath))
            {
                string fileName = Path.GetFileName(fullPath);
                // Everything before the file name, including its trailing separator.
                string path = fullPath.Substring(0, fullPath.Length - fileName.Length);

                string withoutExt = Path.GetFileNameWithoutExtension(fullPath);
                string ext = Path.GetExtension(fullPath);
                // Each try appends the first two characters of a new GUID, which are hex digits,
                // so if report.txt exists the result may look like report_(3f).txt.
                do
                {
                    string newGuid = Guid.NewGuid().ToString();
                    fullPath = string.Format(@"{0}\{1}_({2}){3}", path, withoutExt, newGuid.Substring(0, 2), ext);
                }
                while (File.Exists(fullPath));  // repeat until we discover an unused filename
            }
            return fullPath;
        }

        /// <summary>
        /// Folder and file are joined by plain concatenation with no separator inserted, so folder
        /// C:\in and file a.txt give C:\ina.txt. After both are normalized, the full path must
        /// begin with the folder's full path (case ignored), so a name such as ..\other.txt that
        /// climbs out of the folder throws UnauthorizedAccessException instead of returning.
        /// </summary>
        private static string ResolveLocalFile(string tcFolder, string tcFile)
        {
            string lcBase = Path.GetFullPath(tcFolder);
            string lcFull = Path.GetFullPath(tcFolder + tcFile);
            if (!lcFull.StartsWith(lcBase, StringComparison.OrdinalIgnoreCase))
                throw new UnauthorizedAccessException("Import file must be located inside the import folder.");
            return lcFull;
        }
        /// <summary>
        /// Runs one KRA or FATCA export and returns the firm's major/sub code rows other than KRAN
        /// and KRAP; the generated files are reported only through lcOutfile as local paths. tlKra
        /// takes precedence over tlFatca, and with neither set no file name or procedure is chosen.
        /// For KRA, tcExportType selects Full, Modif, Ccmodif or Enr, and any other value leaves
        /// the procedure name empty. tnFileNo seeds the number in the file names.
        /// </summary>
        public DataTable CreateKraUccfile(string tcExportType, int tnClientSelection, string tcImportFile, int tnOnlyUnexported, int tnEntireBranch, string tcBranchcode, string tcStartClient, string tcEndClient, int tnIgnoreInactivecl, int tnonlyModified, int tnFileNo, bool tlKra, bool tlFatca, string tcClientCategory, out List<string> lcOutfile, GetDirPath tcOutputlocation)
        {
            string lcSql = string.Empty;
            DataTable loDatatable = new DataTable();

            string lckranTNTType = string.Empty;
            string lckranTntReciver = string.Empty;
            string lcfileName = string.Empty;
            string lckranTNTDate = string.Empty;
            string lckranTNTTime = string.Empty;

            // The option-history entry (option 2351) is written only for KRA runs that are not
            // also FATCA runs.
            if (tlKra && !tlFatca)
            {
                int lnOptionIdFileGeneration = 2351;
                string OptionName = "KRA File Generation";

                new dalLDClassLibrary(moUser).OptionHistory("Backup", OptionName, lnOptionIdFileGeneration, "System Details", "", "", 0, true, 1);
            }

            // For Modif runs the name parts come from the first ld_uccgenrate row for the user's
            // firm and financial year; with no row they stay empty and the file name starts with
            // an underscore.
            if (tlKra && tcExportType == "Modif")
            {
                lcSql = "";
                lcSql = lcSql + "Select gen.FILENO, gen.TNT_TYPE, gen.tnt_recv from ld_uccgenrate gen ";
                lcSql = lcSql + " where gen.FIRMNO = " + moUser.FirmNumber;
                lcSql = lcSql + " and gen.BRANCHFINANCIAL = " + moUser.FinancialYear;
                moCmd = moDB.GetSqlStringCommand(lcSql);
                DBHelper.AddCursor(ref moCmd, "");
                var ds = moDB.ExecuteDataSet(moCmd);
                loDatatable = ds.Tables[0];
                if (loDatatable.Rows.Count > 0)
                {
                    lckranTNTType = Convert.ToString(loDatatable.Rows[0]["TNT_TYPE"]).Trim();
                    // FILENO, not tnt_recv, becomes the receiver part of the Modif file name.
                    lckranTntReciver = Convert.ToString(loDatatable.Rows[0]["FILENO"]).Trim();
                    lcfileName = Convert.ToString(loDatatable.Rows[0]["tnt_recv"]).Trim();
                    // When the result has no F1 or F2 column the date and time stay empty instead
                    // of throwing; the time is embedded in the Modif file name.
                    lckranTNTDate = loDatatable.Columns.Contains("F1") ? Convert.ToString(loDatatable.Rows[0]["F1"]).Trim() : string.Empty;
                    lckranTNTTime = loDatatable.Columns.Contains("F2") ? Convert.ToString(loDatatable.Rows[0]["F2"]).Trim() : string.Empty;
                }
            }

            string lcFilename = string.Empty;
            string lckranFilename = string.Empty;
            DataTable moTable = new DataTable();
            // Assigned before the try so the out list exists even when the export fails.
            lcOutfile = new List<string>();

            if (tlKra)
            {
                if (tcExportType == "Full")
                {
                    lcFilename = "upload_" + DateTime.Today.ToString("ddMMyy") + "_" + tnFileNo + ".txt";
                }
                else if (tcExportType == "Modif")
                {
                    // Modif replaces the caller's number with MAX(UCC_FILENO)+1 when the table has
                    // one, e.g. 41 gives 42, written as U00042 by the PadLeft below. A null or
                    // blank maximum keeps the caller's value.
                    DataTable loRecords = new dalLDClassLibrary(moUser).LD_DataTable("SELECT MAX(UCC_FILENO) FROM LD_UCCGENRATE ", true);
                    if (loRecords != null && loRecords.Rows.Count > 0 && loRecords.Rows[0][0] != null && !String.IsNullOrWhiteSpace(loRecords.Rows[0][0].ToString()))
                        tnFileNo = Convert.ToInt32(loRecords.Rows[0][0].ToString()) + 1;

                    lcFilename = lckranTNTType + "_" + lckranTntReciver + "_" + DateTime.Now.ToString("yyyyMMdd") + "_" + lckranTNTTime + "_0000_U"
                        + tnFileNo.ToString().PadLeft(5, '0') + ".txt";
                }
                else
                {
                    // Ccmodif, Enr and any other KRA type get two names, a main one and an ext
                    // one, and both go to the procedure as separate path parameters.
                    lcFilename = "upload_" + DateTime.Today.ToString("ddMMyy") + "_full0000" + tnFileNo + ".txt";
                    lckranFilename = "upload_" + DateTime.Today.ToString("ddMMyy") + "_fullext0000" + tnFileNo + ".txt";
                }
            }
            else if (tlFatca)
            {
                // FATCA names join the date and the file number without a separator, e.g. number 7
                // yields FU000, then ddMMyy, then 7.txt.
                lcFilename = "FU000" + DateTime.Today.ToString("ddMMyy") + tnFileNo.ToString() + ".txt";
            }

            string lcRetMsg = string.Empty;
            string lcProcSp = string.Empty;
            // Caller-chosen output folder, passed to the procedure as lcfilepath4.
            string lcServerfolder = tcOutputlocation.DirPath;

            // Local folder for both the import upload and the downloaded exports; no separator
            // follows "Path", so file names are appended to it directly.
            string SourceFolder = AppDomain.CurrentDomain.BaseDirectory.ToString() + "Path";

            try
            {
                // The procedure call, the downloads and the final code lookup run before this
                // transaction is committed, and the commit happens only if all of them succeed.
                OracleTransaction lotran = null;
                lotran = moProc.gcConn.BeginTransaction();

                OracleCommand lcmd = new OracleCommand();
                // ODP.NET commands bind by position unless BindByName is set, so the order of the
                // Add calls below, not these names, must match the procedure's parameter list.
                OracleParameter lcFirmNumber = new OracleParameter("lcFirmNumber", OracleDbType.Char, 10);
                OracleParameter lcFinancialYear = new OracleParameter("lcFinancialYear", OracleDbType.Char, 9);
                OracleParameter lcClientSelection = new OracleParameter("lcClientSelection", OracleDbType.NChar, 1);
                OracleParameter lcfilepath1 = new OracleParameter("lcfilepath1", OracleDbType.Char, 100);
                OracleParameter lcfilepath4 = new OracleParameter("lcfilepath4", OracleDbType.Char, 100);
                OracleParameter lcfilepath3 = new OracleParameter("lcfilepath3", OracleDbType.Char, 100);
                OracleParameter lcTntOnlyfd = new OracleParameter("lcTntOnlyfd", OracleDbType.NChar, 1);
                OracleParameter lcEntireBranch = new OracleParameter("lcEntireBranch", OracleDbType.NChar, 1);
                OracleParameter lcBranchCode = new OracleParameter("lcBranchCode", OracleDbType.Char, 4);
                OracleParameter lcClientFrom = new OracleParameter("lcClientFrom", OracleDbType.Char, 10);
                OracleParameter lcClientTo = new OracleParameter("lcClientTo", OracleDbType.Char, 10);
                OracleParameter lcIgnoreInactive = new OracleParameter("lcIgnoreInactive", OracleDbType.NChar, 1);
                OracleParameter lcIgnoreModifi = new OracleParameter("lcIgnoreModifi", OracleDbType.NChar, 1);
                OracleParameter lcfilepath5 = new OracleParameter("lcfilepath5", OracleDbType.Char, 100);
                OracleParameter lcfilepath2 = new OracleParameter("lcfilepath5", OracleDbType.Char, 100);
                OracleParameter lcFileNo = new OracleParameter("lcFileNo", OracleDbType.NChar);
                OracleParameter lcUccCat = new OracleParameter("lcUccCat", OracleDbType.Char, 100);

                //Upload to Server File
                string lcImportPath = ResolveLocalFile(SourceFolder, tcImportFile);
                // lcImportPath comes from ResolveLocalFile, so a name outside SourceFolder has
                // already thrown; the raw tcImportFile is the server-side name and later becomes
                // lcfilepath1's value.
                ftpservertransfer.WebRequestput.Serverfileupload("", lcImportPath, tcImportFile, moProc);
                // Transfer failures are read from moProc.gcErrormessage, so each transfer is
                // followed by a check that turns a reported error into an exception.
                lcRetMsg = moProc.gcErrormessage;
                if (ErrorHelper.HasError(lcRetMsg))
                {
                    throw new Exception(lcRetMsg);
                }

                lcmd.Parameters.Clear();
                lcmd.CommandType = CommandType.StoredProcedure;
                lcmd.Connection = moProc.gcConn;
                lcmd.Transaction = lotran;

                if (tlKra)
                {
                    // An unlisted export type leaves lcProcSp empty, so the command is executed
                    // with no procedure name.
                    switch (tcExportType)
                    {
                        case "Full":
                            lcProcSp = "Pkg_NseBseKra_Kra1.Fn_Uccmaster";
                            break;
                        case "Modif":
                            lcProcSp = "Pkg_NseBseKra_Kra1.Fn_Uccmodif";
                            break;
                        case "Ccmodif":
                            lcProcSp = "Pkg_NseBseKra_Kra1.Fn_UccCcmodif";
                            break;
                        case "Enr":
                            lcProcSp = "Pkg_NseBseKra_Kra1.Fn_UccEnr";
                            break;
                    }
                }
                else if (tlFatca)
                {
                    lcProcSp = "Pkg_NseBseKra_Kra1.Fn_UccFatca";
                }

                // This applies only to KRA "Modif" runs. This is the only list that binds
                // lcFileNo and lcUccCat.
                if (tlKra && tcExportType == "Modif")
                {
                    lcFirmNumber.Value = moUser.FirmNumber;
                    lcFinancialYear.Value = moUser.FinancialYear;
                    lcClientSelection.Value = tnClientSelection;
                    lcFileNo.Value = tnFileNo;
                    lcfilepath1.Value = tcImportFile;
                    lcfilepath4.Value = lcServerfolder;
                    lcfilepath3.Value = lcFilename;
                    lcTntOnlyfd.Value = tnOnlyUnexported;
                    lcEntireBranch.Value = tnEntireBranch;
                    lcBranchCode.Value = tcBranchcode;
                    lcClientFrom.Value = tcStartClient;
                    lcClientTo.Value = tcEndClient;
                    lcIgnoreInactive.Value = tnIgnoreInactivecl;
                    lcIgnoreModifi.Value = tnonlyModified;
                    lcUccCat.Value = tcClientCategory;

                    lcmd.Parameters.Add(lcFirmNumber);
                    lcmd.Parameters.Add(lcFinancialYear);
                    lcmd.Parameters.Add(lcClientSelection);
                    lcmd.Parameters.Add(lcFileNo);
                    lcmd.Parameters.Add(lcfilepath1);
                    lcmd.Parameters.Add(lcfilepath4);
                    lcmd.Parameters.Add(lcfilepath3);
                    lcmd.Parameters.Add(lcTntOnlyfd);
                    lcmd.Parameters.Add(lcEntireBranch);
                    lcmd.Parameters.Add(lcBranchCode);
                    lcmd.Parameters.Add(lcClientFrom);
                    lcmd.Parameters.Add(lcClientTo);
                    lcmd.Parameters.Add(lcIgnoreInactive);
                    lcmd.Parameters.Add(lcIgnoreModifi);
                    lcmd.Parameters.Add(lcUccCat);
                }
                else
                {
                    // Non-Modif runs bind 13 or 14 parameters: Full and FATCA pass their single
                    // name as lcfilepath3, while the other KRA types pass the main and ext names
                    // as lcfilepath5 and lcfilepath2 in that position.
                    lcFirmNumber.Value = moUser.FirmNumber;
                    lcFinancialYear.Value = moUser.FinancialYear;
                    lcClientSelection.Value = tnClientSelection;
                    lcfilepath1.Value = tcImportFile;
                    lcfilepath4.Value = lcServerfolder;

                    if (tlKra)
                    {
                        if (tcExportType == "Full")
                        {
                            lcfilepath3.Value = lcFilename;
                        }
                        else
                        {
                            lcfilepath5.Value = lcFilename;
                            lcfilepath2.Value = lckranFilename;
                        }
                    }
                    else
                    {
                        lcfilepath3.Value = lcFilename;
                    }

                    lcTntOnlyfd.Value = tnOnlyUnexported;
                    lcEntireBranch.Value = tnEntireBranch;
                    lcBranchCode.Value = tcBranchcode;
                    lcClientFrom.Value = tcStartClient;
                    lcClientTo.Value = tcEndClient;
                    lcIgnoreInactive.Value = tnIgnoreInactivecl;
                    lcIgnoreModifi.Value = tnonlyModified;

                    lcmd.Parameters.Add(lcFirmNumber);
                    lcmd.Parameters.Add(lcFinancialYear);
                    lcmd.Parameters.Add(lcClientSelection);
                    lcmd.Parameters.Add(lcfilepath1);
                    lcmd.Parameters.Add(lcfilepath4);

                    if (tlKra)
                    {
                        if (tcExportType == "Full")
                        {
                            lcmd.Parameters.Add(lcfilepath3);
                        }
                        else
                        {
                            lcmd.Parameters.Add(lcfilepath5);
                            lcmd.Parameters.Add(lcfilepath2);
                        }
                    }
                    else
                    {
                        lcmd.Parameters.Add(lcfilepath3);
                    }

                    lcmd.Parameters.Add(lcTntOnlyfd);
                    lcmd.Parameters.Add(lcEntireBranch);
                    lcmd.Parameters.Add(lcBranchCode);
                    lcmd.Parameters.Add(lcClientFrom);
                    lcmd.Parameters.Add(lcClientTo);
                    lcmd.Parameters.Add(lcIgnoreInactive);
                    lcmd.Parameters.Add(lcIgnoreModifi);
                }

                lcmd.CommandText = lcProcSp;
                lcmd.ExecuteNonQuery();

                string lcExportfile;
                lcSql = string.Empty;

                if (tlKra)
                {
                    DataTable moTable1 = new DataTable();

                    // Each row read from TMP_FILE_GENERATION yields one download, with FILE1 as
                    // the server-side name.
                    lcSql = "SELECT FIRMNO,FINYEAR,FILE1 FROM TMP_FILE_GENERATION TMP";

                    moProc.moDataadapter = new OracleDataAdapter(lcSql, moProc.gcConn);
                    moProc.moDataadapter.Fill(moTable1);
                    lcRetMsg = moProc.gcErrormessage;
                    if (ErrorHelper.HasError(lcRetMsg)) throw new Exception(lcRetMsg);

                    for (int row_count = 0; row_count <= moTable1.Rows.Count - 1; row_count++)
                    {
                        // Full and the remaining types name each local copy from the running
                        // tnFileNo, so a Full run with number 3 and two rows saves
                        // upload_ddMMyy_3.txt and upload_ddMMyy_4.txt, while Modif reuses
                        // lcFilename for every row. For Ccmodif and Enr these local names differ
                        // from the full0000 and fullext0000 names sent to the procedure.
                        if (tcExportType == "Full")
                        {
                            lcExportfile = "upload_" + DateTime.Today.ToString("ddMMyy") + "_" + tnFileNo + ".txt";
                        }
                        else if (tcExportType == "Modif")
                        {
                            lcExportfile = lcFilename;
                        }
                        else
                        {
                            lcExportfile = "upload_" + DateTime.Today.ToString("ddMMyy") + "_" + tnFileNo + ".txt";
                        }

                        // The path is listed before the download, so after a failed transfer
                        // lcOutfile can hold a path whose file was not written.
                        lcOutfile.Add(SourceFolder + lcExportfile);

                        ftpservertransfer.WebRequestput.Serverfiledownload("", Convert.ToString(moTable1.Rows[row_count]["FILE1"]), "", SourceFolder + lcExportfile, moProc);
                        lcRetMsg = moProc.gcErrormessage;
                        if (ErrorHelper.HasError(lcRetMsg))
                        {
                            throw new Exception(lcRetMsg);
                        }

                        tnFileNo = tnFileNo + 1;
                    }
                }
                else if (tlFatca)
                {
                    lcOutfile.Add(SourceFolder + lcFilename);

                    // FATCA downloads one file whose server and local names are both lcFilename;
                    // TMP_FILE_GENERATION is not read.
                    ftpservertransfer.WebRequestput.Serverfiledownload("", lcFilename, "", SourceFolder + lcFilename, moProc);
                    lcRetMsg = moProc.gcErrormessage;
                    if (ErrorHelper.HasError(lcRetMsg))
                    {
                        throw new Exception(lcRetMsg);
                    }
                }

                lcRetMsg = string.Empty;
                lcSql = string.Empty;
                // These code rows, not the export files, are the method's return value.
                lcSql = "Select majorcode Majorcode,subcode SubCode from ld_majsub_cod";
                lcSql = lcSql + " where  (majorcode != 'KRAN' and majorcode != 'KRAP') " + " and o_db = " + moUser.FirmNumber + "";
                moProc.moDataadapter = new OracleDataAdapter();
                moProc.moDataadapter = new OracleDataAdapter(lcSql, moProc.gcConn);
                int liVal = moProc.moDataadapter.Fill(moTable);
                lcRetMsg = moProc.gcErrormessage;
                if (ErrorHelper.HasError(lcRetMsg)) throw new Exception(lcRetMsg);

                // Commit comes last, so a failure in any download or in the code lookup leaves the
                // transaction uncommitted.
                lotran.Commit();
            }
            catch (Exception ex)
            {
                // The exception is rethrown, with its message only, when ErrorHelper.HasError
                // accepts that message; otherwise it is swallowed and the method returns moTable
                // as far as it was filled, often empty.
                string lsMessage = ex.Message;
                if (ErrorHelper.HasError(lsMessage)) throw new Exception(lsMessage);
            }
            finally
            {
                if (moCmd != null) moCmd.Dispose();
                // Runs on every exit, so moProc's connection is killed after each call, whether
                // the export succeeded or failed.
                DBConnection.Kill(moProc);
            }
            return moTable;
        }
    }
}
