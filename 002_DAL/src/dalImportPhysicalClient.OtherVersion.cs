/*
 * Moves physical-client and ODIN data between the download folder, an FTP upload and the database
 * for one user. The constructor builds the database handle and opens a connection through
 * DBConnection. Most public operations first record an option-history entry. They then call an
 * external library that reports problems through goCommonFunction.gcErrormessage rather than by
 * throwing, turn a non-empty message into an exception, and end with DBConnection.Kill in finally.
 * CopytoServer and GetODINContact join caller-supplied names to the download folder through
 * CombineInFolder, which rejects names that resolve outside it. CopytoServer returns exception
 * text as its result; the other operations let exceptions propagate.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Bsl = Ldcommon;
using Model;
using LD.Model;
using simulation = Utility;
using System.Data.SqlClient;
using System.Data.Common;
using System.IO;
using fileUpload = ftpservertransfer;
using Odin = odinapi;
using Veldevio;
using Nismo = NismoAPI;


using ClientExport = Veldevio;
using LDRakshak;

namespace DAL
{
    public class dalImportPhysicalClient
    {
        private Database database;
        /// <summary>
        /// Shared by every call: it is passed to DBConnection.Initconnection and Kill and to each
        /// external library, and its gcErrormessage and gcFinancialyear are read after those calls.
        /// </summary>
        Bsl.ldclasslibrary goCommonFunction = null;
        Model.modUser goCurrUser = null;
        public dalImportPhysicalClient(Model.modUser currUser)
        {
            goCommonFunction = new Ldcommon.ldclasslibrary();
            this.goCurrUser = currUser;
            // The database handle is chosen from the user passed in, so one instance works for
            // that user only.
            database = DBHelper.GetDatabase(goCurrUser);
            string lcErrormessage = DBConnection.Initconnection(goCurrUser, goCommonFunction, "");
        }
        public string DirPath()
        {

            // Fixed value; the operations below take their folder from bllBase.getDownloadPath
            // instead.
            string lcDirPath = "F:/Download/";


            return lcDirPath;
        }
        /// <summary>
        /// Joins by plain concatenation but first checks where the name really resolves. Example:
        /// folder "F:/Download/" and name "a.txt" resolve to F:\Download\a.txt, which lies under
        /// the base, so "F:/Download/a.txt" is returned; name "..\x.txt" resolves to F:\x.txt and
        /// throws.
        /// </summary>
        private static string CombineInFolder(string tcFolder, string tcName)
        {
            string lcFolder = tcFolder ?? string.Empty;
            string lcCombined = lcFolder + tcName;
            // A null or empty folder is checked against the current directory.
            string lcBase = Path.GetFullPath(lcFolder.Length == 0 ? "." : lcFolder);
            bool llFolderEndsWithSeparator = lcFolder.Length == 0 || lcFolder.EndsWith("/") || lcFolder.EndsWith("\\");
            // A separator is added to the base only when the folder itself ended with one, so the
            // prefix test below compares whole folder names.
            if (llFolderEndsWithSeparator && !lcBase.EndsWith(Path.DirectorySeparatorChar.ToString()) && !lcBase.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
                lcBase += Path.DirectorySeparatorChar;
            string lcFull = Path.GetFullPath(Path.Combine(lcBase, tcName ?? string.Empty));
            // Case-insensitive prefix test on the fully resolved path, so ".." segments cannot
            // climb above the base.
            if (!lcFull.StartsWith(lcBase, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Invalid file name.");
            // Returns the unresolved concatenation, not the normalised path, so callers get folder
            // plus name exactly as given once the check passes.
            return lcCombined;
        }
        /// <summary>
        /// Reads only the first cell of the first row; an empty table throws
        /// IndexOutOfRangeException.
        /// </summary>
        private GetDirPath MapDirPath(DataTable loDirPath)
        {
            return new GetDirPath()
            {
                DirPath = loDirPath.Rows[0][0].ToString(),
            };
        }
        /// <summary>
        /// Uploads the file, then runs the import procedure with the firm, financial year, file
        /// name and output folder. Both success and failure come back as a string, so callers must
        /// read the text to tell them apart.
        /// </summary>
        public string CopytoServer(string tcFilename, string tcfirmnumber, GetDirPath tcOutputlocation)
        {
            try
            {
                dalLDClassLibrary log = new dalLDClassLibrary(goCurrUser);
                int aaa = log.OptionHistory("KIN", "ADMIN", 2077, "GETDATA", "", "", 0, true);
                string lcErrormessage = string.Empty;

                string lcstoreprocname = string.Empty;
                string lcDestination = string.Empty;
                DbCommand loCommand = null;
                string lcSourceFile = bllBase.getDownloadPath();

                // Opened again before the upload because each operation's finally ends the
                // connection with Kill.
                lcErrormessage = DBConnection.Initconnection(goCurrUser, goCommonFunction, "");
                fileUpload.WebRequestput.Serverfileupload("", CombineInFolder(lcSourceFile, tcFilename), tcFilename, goCommonFunction);
                lcErrormessage = goCommonFunction.gcErrormessage;
                // Stops before the stored procedure if the upload set an error message.
                if (ErrorHelper.HasError(lcErrormessage))
                    throw new Exception(lcErrormessage);

                lcDestination = tcOutputlocation.DirPath;
                lcstoreprocname = "Sp_webImportphysicalclient";
                loCommand = database.GetStoredProcCommand(lcstoreprocname);
                database.AddInParameter(loCommand, "@cnFirmNo", System.Data.DbType.String, tcfirmnumber);
                // The financial year comes from the library state filled in by Initconnection
                // above.
                database.AddInParameter(loCommand, "@cnFinYear", System.Data.DbType.String, goCommonFunction.gcFinancialyear);
                database.AddInParameter(loCommand, "@filename", System.Data.DbType.String, tcFilename);
                database.AddInParameter(loCommand, "@path", System.Data.DbType.String, tcOutputlocation.DirPath);
                int result = database.ExecuteNonQuery(loCommand);
                lcErrormessage = "Import Physical Client has been Sucessfully Completed 1898";
                return lcErrormessage;
            }
            catch (Exception ex)
            {
                // Any failure, from upload, connection or procedure, becomes the returned message
                // instead of propagating.
                return ex.Message;
            }
            finally
            {
                DBConnection.Kill(goCommonFunction);
            }

        }
        /// <summary>
        /// Builds ODIN contact data from a file in the ODIN/Export/ subfolder of the download
        /// folder, and also saves the result as XML; exceptions reach the caller.
        /// </summary>
        public DataSet GetODINContact(string tcFirmnumber, string tcContactfile, string tcBlankemailaddress, String tcBlankmobilenumber, DateTime tdDateofbirth, int tnEntiredate, DateTime tdStartdate, DateTime tdEnddate, GetDirPath tcOutputlocation)
        {
            try
            {
                dalLDClassLibrary log = new dalLDClassLibrary(goCurrUser);
                int status = log.OptionHistory("KIN", "Clientdetail", 2171, "GETDATA", "", "", 0, true);
                string lcErrorMsg = string.Empty;

                DataSet loResult = new DataSet();
                string lcFolderPath = bllBase.getDownloadPath();
                tcContactfile = CombineInFolder(lcFolderPath + "ODIN/Export/", tcContactfile);

                lcErrorMsg = DBConnection.Initconnection(goCurrUser, goCommonFunction, "");
                lcErrorMsg = goCommonFunction.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
                clientdetail lodal = new clientdetail();
                loResult = lodal.getOdinWebcontact(goCommonFunction, tcFirmnumber, tcContactfile, tcOutputlocation.DirPath, tcBlankemailaddress, tcBlankmobilenumber, tdDateofbirth, tnEntiredate, tdStartdate, tdEnddate);
                lcErrorMsg = goCommonFunction.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
                // Saves a copy with its schema as DataExport followed by a new GUID and .xml in
                // the download folder, so repeated calls never overwrite each other.
                loResult.WriteXml(string.Format(@"{0}DataExport" + Guid.NewGuid().ToString() + ".xml", bllBase.getDownloadPath()), XmlWriteMode.WriteSchema);

                return loResult;

            }
            finally
            {
                DBConnection.Kill(goCommonFunction);
            }
        }



        /// <summary>
        /// Fetches the 2FA export rows from the export library; an error message set by the library
        /// is thrown.
        /// </summary>
        public DataTable getOdin2faexport(string tcFirmnumber, int tnEntiredate, DateTime tdStartdate, DateTime tdEnddate, int tnVendornumber, int tnLoginLevel)
        {
            try
            {
                dalLDClassLibrary log = new dalLDClassLibrary(goCurrUser);
                int status = log.OptionHistory("KIN", "2FAExport", 2172, "GETDATA", "", "", 0, true);
                string lcErrorMsg = string.Empty;

                DataTable loResult = new DataTable();
                ClientExport.clientdetail lblcoopbank = new ClientExport.clientdetail();
                loResult = lblcoopbank.getOdin2faexport(goCommonFunction, tcFirmnumber, tnEntiredate, tdStartdate, tdEnddate, tnVendornumber, tnLoginLevel);
                lcErrorMsg = goCommonFunction.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
                return loResult;
            }
            finally
            {
                DBConnection.Kill(goCommonFunction);
            }
        }
        /// <summary>
        /// Chooses the bank-mapping library by tcFormOption; both branches fill tblFilename through
        /// the library call.
        /// </summary>
        public DataTable Bankmapping(string tcFilepath, string tcFilename, out DataTable tblFilename, string tcFirmnumber, string tcOdinResponsefile, int tnIncludedormant, string tcFormOption, DateTime tdStartdate, DateTime tdEnddate, int tnOnlymodified)
        {
            try
            {
                string lcErrorMsg = string.Empty;
                DataTable loResult = new DataTable();
                // The "L" branch records no option history and ignores the ODIN response file,
                // dates and only-modified flag.
                if (tcFormOption == "L")
                {
                    brilarix.brilarix lblcoopbank = new brilarix.brilarix();
                    loResult = lblcoopbank.Bankmapping(1, string.Empty, tcFilepath, tcFilename, goCommonFunction, out tblFilename, tcFirmnumber, tnIncludedormant);
                    lcErrorMsg = goCommonFunction.gcErrormessage;
                }
                else
                {
                    dalLDClassLibrary log = new dalLDClassLibrary(goCurrUser);
                    int status = log.OptionHistory("KIN", "BANKMAPPING", 2302, "GETDATA", "", "", 0, true);
                    

                    ClientExport.clientdetail lblcoopbank = new ClientExport.clientdetail();
                    // This branch also passes the ODIN response file, date range and only-modified
                    // flag, with fixed values 1, an empty string and 0.
                    loResult = lblcoopbank.Bankmapping(1, string.Empty, tcFilepath, tcFilename, goCommonFunction, out tblFilename, tcFirmnumber, tcOdinResponsefile, tnIncludedormant, tdStartdate, tdEnddate, tnOnlymodified, 0);
                    lcErrorMsg = goCommonFunction.gcErrormessage;
                }
                if (ErrorHelper.HasError(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
                return loResult;
            }
            finally
            {
                DBConnection.Kill(goCommonFunction);
            }
        }
    }

}
