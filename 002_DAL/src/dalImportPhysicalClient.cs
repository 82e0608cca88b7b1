/*
 * Moves physical-client and ODIN data between the download folder, an FTP upload and the database
 * for one user. Fixed texts such as procedure and parameter names, log labels and messages are
 * looked up through Ldcommon.Ldpath.getUniquepath by numeric key. The constructor prepares the
 * database handle and connection. Most operations record option history, call an external library
 * whose problems come back in loLDCommon.gcErrormessage, throw when that message holds an error,
 * and call DBConnection.Kill in finally. Caller-supplied file names are checked with
 * IsInsideFolder before use, and library objects that are created in a using block are disposed
 * when the call ends.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.IO;
using Model;
using DAL;
using Veldevio;

using brilarix;
namespace DAL
{
    public class dalImportPhysicalClient : DalDispose
    {
        private Database loDatabase;
        /// <summary>
        /// Shared state for all calls: passed to DBConnection and to every library, and read
        /// afterwards for gcErrormessage and gcFinancialyear.
        /// </summary>
        Ldcommon.ldclasslibrary loLDCommon = null;
        Model.modUser loCurrUser = null;
        public dalImportPhysicalClient(modUser currUser)
        {
            this.loLDCommon = new Ldcommon.ldclasslibrary();
            this.loCurrUser = currUser;
            // The database handle is chosen from the user passed in, so one instance works for
            // that user only.
            this.loDatabase = DBHelper.GetDatabase(this.loCurrUser);
            DBConnection.Initconnection(this.loCurrUser, this.loLDCommon, string.Empty);
        }
        public string DirPath()
        {
            // Returns the looked-up text for this key; the operations below take their folder from
            // bllBase.getDownloadPath instead.
            return Ldcommon.Ldpath.getUniquepath(2047719);
        }
        /// <summary>
        /// Builds a single GetDirPath from the first cell of the first row; an empty table throws
        /// IndexOutOfRangeException.
        /// </summary>
        private GetDirPath ConvertDataTableToList(DataTable dataTable)
        {
            GetDirPath pathList = new GetDirPath { DirPath = dataTable.Rows[0][0].ToString() };

            return pathList;
        }

        /// <summary>
        /// Resolves both paths and compares them case-insensitively. Example: folder "F:\Download\"
        /// with "F:\Download\..\x.txt" resolves to F:\x.txt, which does not start with
        /// F:\Download\, so the result is false.
        /// </summary>
        private static bool IsInsideFolder(string tcFolder, string tcFullname)
        {
            string lcBase = Path.GetFullPath(string.IsNullOrEmpty(tcFolder) ? "." : tcFolder);
            // The trailing separator makes the test match whole folder names, and a null or empty
            // folder means the current directory.
            if (!lcBase.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                lcBase += Path.DirectorySeparatorChar;
            }
            string lcTarget = Path.GetFullPath(tcFullname);
            return lcTarget.StartsWith(lcBase, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Checks the name, uploads the file, then runs the import procedure with the firm,
        /// financial year, file name and output folder. Success and failure are both returned as
        /// text.
        /// </summary>
        public string CopytoServer(string tcFilename, string tcfirmnumber, GetDirPath tcOutputlocation)
        {
            try
            {
                dalLDClassLibrary dalLibrary = new dalLDClassLibrary(this.loCurrUser);
                dalLibrary.OptionHistory(Ldcommon.Ldpath.getUniquepath(2201639), Ldcommon.Ldpath.getUniquepath(2222141), 2077, Ldcommon.Ldpath.getUniquepath(13356), string.Empty, string.Empty, 0, true, 1);
                string lcString = string.Empty;
                string lcStoreProc = string.Empty;
                string lcSuccesMsg = string.Empty;
                DbCommand cmd = null;

                string lcPath = bllBase.getDownloadPath();
                // Rejects names such as "..\x" before anything is uploaded.
                if (!IsInsideFolder(lcPath, lcPath + tcFilename))
                {
                    throw new Exception("Invalid file name.");
                }
                // Opened again because each operation's finally ends the connection with Kill.
                string lcError = DBConnection.Initconnection(this.loCurrUser, this.loLDCommon, string.Empty);

                //firstly copy file to ftp server

                ftpservertransfer.WebRequestput.Serverfileupload(string.Empty, lcPath+tcFilename, tcFilename, this.loLDCommon);

                // Upload problems arrive through gcErrormessage, not as exceptions; throwing here
                // keeps the stored procedure from running.
                lcError = this.loLDCommon.gcErrormessage;
                if (ErrorHelper.HasError(lcError))
                {
                    throw new Exception(lcError);
                }

                lcSuccesMsg = tcOutputlocation.DirPath;


                // The procedure name and all four parameter names are looked up by key, not
                // written inline.
                lcStoreProc = Ldcommon.Ldpath.getUniquepath(2222216);
                cmd = this.loDatabase.GetStoredProcCommand(lcStoreProc);
                this.loDatabase.AddInParameter(cmd, Ldcommon.Ldpath.getUniquepath(10783), DbType.String, tcfirmnumber);
                // The financial year comes from library state filled in by Initconnection above.
                this.loDatabase.AddInParameter(cmd, Ldcommon.Ldpath.getUniquepath(288218), DbType.String, this.loLDCommon.gcFinancialyear);
                this.loDatabase.AddInParameter(cmd, Ldcommon.Ldpath.getUniquepath(13540), DbType.String, tcFilename);
                this.loDatabase.AddInParameter(cmd, Ldcommon.Ldpath.getUniquepath(11049), DbType.String, tcOutputlocation.DirPath);

                
                this.loDatabase.ExecuteNonQuery(cmd);
                // The returned success text is also looked up by key.
                lcString = Ldcommon.Ldpath.getUniquepath(10371);
                
                return lcString;
            }
            catch (Exception ex)
            {
                // Any failure becomes the returned message instead of propagating.
                return ex.Message;
            }
            finally
            {
                DBConnection.Kill(this.loLDCommon);
            }
        }
        /// <summary>
        /// Builds ODIN contact data from a file under the download folder and saves a copy as XML;
        /// exceptions reach the caller, and the library object is disposed after Kill runs.
        /// </summary>
        public DataSet GetODINContact(string tcFirmnumber, string tcContactfile, string tcBlankemailaddress, string tcBlankmobilenumber, DateTime tdDateofbirth, int tnEntiredate
            , DateTime tdStartdate, DateTime tdEnddate,GetDirPath tcOutputlocation)
        {
            using (Veldevio.clientdetail loclientdetail = new Veldevio.clientdetail())
            {
                try
                {
                    dalLDClassLibrary dalLibrary = new dalLDClassLibrary(this.loCurrUser);
                    dalLibrary.OptionHistory(Ldcommon.Ldpath.getUniquepath(10549), Ldcommon.Ldpath.getUniquepath(2222273), 2171, Ldcommon.Ldpath.getUniquepath(13356), string.Empty, string.Empty, 0, true, 1);
                    string lcError = string.Empty;
                    DataSet loDataSet = new DataSet();
                    string lcPath = bllBase.getDownloadPath();
                    // The file name is placed in a looked-up subfolder of the download folder, and
                    // the full path is checked before the library reads it.
                    tcContactfile = lcPath + Ldcommon.Ldpath.getUniquepath(13491) + tcContactfile;
                    if (!IsInsideFolder(lcPath, tcContactfile))
                    {
                        throw new Exception("Invalid file name.");
                    }

                    lcError = DBConnection.Initconnection(this.loCurrUser, this.loLDCommon, string.Empty);
                    lcError = this.loLDCommon.gcErrormessage;
                    if (ErrorHelper.HasError(lcError))
                    {
                        throw new Exception(lcError);
                    }
                    loDataSet = loclientdetail.getOdinWebcontact(this.loLDCommon, tcFirmnumber, tcContactfile, tcOutputlocation.DirPath, tcBlankemailaddress, tcBlankmobilenumber, tdDateofbirth, tnEntiredate, tdStartdate, tdEnddate);
                    lcError = this.loLDCommon.gcErrormessage;
                    if (ErrorHelper.HasError(lcError)) throw new Exception(lcError);
                    // The looked-up texts and a new GUID form the format string, with the download
                    // path as its argument, so each call writes a separate file that includes the
                    // schema.
                    loDataSet.WriteXml(string.Format(Ldcommon.Ldpath.getUniquepath(2222433) + Guid.NewGuid().ToString() + Ldcommon.Ldpath.getUniquepath(344098), bllBase.getDownloadPath()), XmlWriteMode.WriteSchema);
                    return loDataSet;
                }
                finally
                {
                    DBConnection.Kill(this.loLDCommon);

                }
            }
        }
        /// <summary>
        /// Fetches the 2FA export rows; an error message set by the library is thrown, and the
        /// library object is disposed after Kill.
        /// </summary>
        public DataTable getOdin2faexport(string tcFirmnumber, int tnEntiredate, DateTime tdStartdate, DateTime tdEnddate, int tnVendornumber, int tnLoginLevel)
        {
            using (Veldevio.clientdetail loclientdetail = new Veldevio.clientdetail())
            {
                try
                {
                    dalLDClassLibrary dalLibrary = new dalLDClassLibrary(this.loCurrUser);
                    dalLibrary.OptionHistory(Ldcommon.Ldpath.getUniquepath(10549), Ldcommon.Ldpath.getUniquepath(2222462), 2172, Ldcommon.Ldpath.getUniquepath(13356), string.Empty, string.Empty, 0, true, 1);

                    string lcError = string.Empty;
                    DataTable loDataTable = new DataTable();
                    loDataTable = loclientdetail.getOdin2faexport(this.loLDCommon, tcFirmnumber, tnEntiredate, tdStartdate, tdEnddate, tnVendornumber, tnLoginLevel);

                    lcError = this.loLDCommon.gcErrormessage;
                    if (ErrorHelper.HasError(lcError))
                    {
                        throw new Exception(lcError);
                    }
                    return loDataTable;
                }
                finally
                {
                    DBConnection.Kill(this.loLDCommon);
                }
            }
        }
        /// <summary>
        /// Chooses the bank-mapping library by tcFormOption; each branch records its own
        /// option-history entry and fills tblFilename through the library call.
        /// </summary>
        public DataTable Bankmapping(string tcFilepath, string tcFilename, out DataTable tblFilename, string tcFirmnumber, string tcOdinResponsefile, int tnIncludedormant
            , string tcFormOption, DateTime tdStartdate, DateTime tdEnddate, int tnOnlymodified, int tnIgnoreprovider, int tnProductwisefile, int tnTimeselection
            , string tcClientcode, int tnEntireClient, int tnIgnoreSuffix)
        {
            try
            {
                string lcError = string.Empty;
                DataTable loDataTable = new DataTable();
                if (tcFormOption == Ldcommon.Ldpath.getUniquepath(2222604))
                {
                    // In this branch the caller's file name is replaced by a looked-up value.
                    tcFilename = Ldcommon.Ldpath.getUniquepath(2222631);
                    dalLDClassLibrary dalLibrary = new dalLDClassLibrary(this.loCurrUser);
                    dalLibrary.OptionHistory(Ldcommon.Ldpath.getUniquepath(10549), Ldcommon.Ldpath.getUniquepath(2222654), 2831, Ldcommon.Ldpath.getUniquepath(13356), string.Empty, string.Empty, 0, true, 1);

                    brilarix.brilarix lo = new brilarix.brilarix();
                    // Only this branch uses the client code, entire-client flag, provider,
                    // product-wise, time-selection and suffix options.
                    loDataTable = lo.Bankmapping(tnEntireClient, tcClientcode, tcFilepath, tcFilename, this.loLDCommon, out tblFilename
                        , tcFirmnumber, tnIncludedormant, tnIgnoreprovider, tnProductwisefile, tnTimeselection, tdStartdate, tdEnddate
                        , tnOnlymodified, tnIgnoreSuffix);
                    lcError = this.loLDCommon.gcErrormessage;
                }
                else
                {
                    dalLDClassLibrary dalLibrary = new dalLDClassLibrary(this.loCurrUser);
                    dalLibrary.OptionHistory(Ldcommon.Ldpath.getUniquepath(10549), Ldcommon.Ldpath.getUniquepath(2222808), 2302, Ldcommon.Ldpath.getUniquepath(13356), string.Empty, string.Empty, 0, true, 1);
                    using (Veldevio.clientdetail loclientdetail = new Veldevio.clientdetail())
                    {
                        // Here the client selection is fixed to 1 with an empty client code and a
                        // final 0, and the ODIN response file is passed in.
                        loDataTable = loclientdetail.Bankmapping(1, string.Empty, tcFilepath, tcFilename, this.loLDCommon, out tblFilename
                            , tcFirmnumber, tcOdinResponsefile, tnIncludedormant, tdStartdate, tdEnddate, tnOnlymodified, 0);
                    }
                    lcError = this.loLDCommon.gcErrormessage;
                }
                // The libraries can report success through gcErrormessage, so a message beginning
                // with " File exported successfully." (leading space included) is not thrown.
                if (!lcError.StartsWith(" File exported successfully.") && ErrorHelper.HasError(lcError)) throw new Exception(lcError);
                return loDataTable;
            }
            finally
            {
                DBConnection.Kill(this.loLDCommon);
            }
        }
    }
}
