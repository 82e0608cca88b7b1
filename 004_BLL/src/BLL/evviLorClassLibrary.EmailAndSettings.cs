/*
 * Business-layer methods of this partial class, each of which builds a new dalLDClassLibrary for
 * the current user into the shared dataAccess field, makes the data-access call it needs and, in
 * most methods, releases it again in a finally block. They cover debit-balance rows returned as
 * JSON, writing email log lines to a file before handing that file to the database, SMTP settings,
 * exchange master data packed into a zip model, and saving, deleting and reading report layouts.
 * Layout payloads arrive as compressed serialized files in the download folder, and
 * GetPathInFolder keeps those reads inside that folder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Model;
using DAL;
using System.Data.SqlClient;
using System.IO;
namespace BLL
{
    public partial class evviLorClassLibrary:BllDisposable
    {
        #region getfetch
        
        /// <summary>
        /// Fetches debit-balance rows for the date range and returns them as JSON; when the flag is
        /// set only rows whose overdue debit days exceed 5 are kept, so a row with 6 stays and a
        /// row with 5 is dropped.
        /// </summary>
        public string getDbBalance_Ralletix(DateTime tdStartdate, DateTime tdEnddate, bool tl5daysoverdbpending)
        {
            DataTable ldt1 = new DataTable();
            DataTable ldt2 = new DataTable();
            DataTable ldt3 = null;

            try
            {
                dataAccess = new dalLDClassLibrary(CurrUserObj);
                ldt3 = dataAccess.getDebitBalance(tdStartdate, tdEnddate);
                if (tl5daysoverdbpending)
                {
                    // Field<int> needs a non-null integer column, so a DBNull value in
                    // NOVERDUEDEBITDAYS throws an InvalidCastException here.
                    IEnumerable<DataRow> overdueRows = ldt3.AsEnumerable().Where(b => b.Field<int>("NOVERDUEDEBITDAYS") > 5);
                    // CopyToDataTable throws on an empty sequence, so the no-match case uses Clone
                    // to get an empty table with the same columns, which still serializes with its
                    // schema.
                    ldt2 = overdueRows.Any() ? overdueRows.CopyToDataTable() : ldt3.Clone();
                }
                else
                {
                    // ldt2 and ldt3 now point to the same table, and the finally block disposes it
                    // through both references.
                    ldt2 = ldt3;
                }

                // The JSON string is built before the finally block runs, so disposing the tables
                // afterwards does not affect the returned value.
                return bllCommon.DataTableToJsonObj(ldt2);
                
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ReleaseDataAccess();
                DisposeDataTable(ref ldt3);
                DisposeDataTable(ref ldt2);
                DisposeDataTable(ref ldt1);
            }

        }
        #endregion
        #region FOEmail

        /// <summary>
        /// Appends one comma-separated line per logger entry to filePath plus a generated .log
        /// name, then passes that same file to the data layer for insertion. The incoming fileName
        /// value is always replaced.
        /// </summary>
        public string InsertEmailList(List<Model.EmailLogger> mList, string filePath, string fileName)
        {
            dataAccess = new dalLDClassLibrary(CurrUserObj);
            Model.GetDirPath mGetDirPath = bllCommon.filedirectory(CurrUserObj);
            string PathdirName = mGetDirPath.DirPath;
            string fileDet = string.Empty;
            fileName = bllBase.getFileName() + ".log";
            foreach (Model.EmailLogger item in mList)
            {
                // Field order is fixed. An empty CFILENAME is replaced by the generated log name
                // before it is joined to the configured directory, and a literal "password" field
                // follows the category.
                fileDet = item.DMAILERDATE + "," +
                            item.DTRANSACTIONDATE + "," +
                            item.CSENDER + "," +
                            item.CCLIENTCODE + "," +
                            item.CREPORTCODE + "," +
                            bllBase.PathCombine(PathdirName,item.CFILENAME== ""?fileName:item.CFILENAME) + "," +
                            item.CCATEGORY + ",password," +
                            item.CSENDSTATUS + "," +
                            item.DSENDDATE + "," +
                            item.CREADSTATUS + "," +
                            item.DREADDATE + "," +
                            item.CREADTIME + "," +
                            item.CEMAIL + "," +
                            item.CEMAILCC + "," +
                            item.CEMAILBCC;
                // The writer opens in append mode once per item. Because filePath is concatenated
                // directly, it must end with a separator: "C:\logs\" + "x.log" gives
                // "C:\logs\x.log".
                using (System.IO.StreamWriter file = new System.IO.StreamWriter(filePath + fileName, true))
                {
                    file.WriteLine(fileDet);
                }
            }
            return dataAccess.InsertEmailLog(filePath, fileName, mGetDirPath);
        }
        /// <summary>
        /// Reads the file, decompresses it and deserializes it as a list of EmailLogger. The "as"
        /// cast gives null for any other payload type. The list is then written out again by
        /// InsertEmailList under a newly generated name in the same folder.
        /// </summary>
        public string InsertEmailLog(string filePath, string fileName)
        {
            byte[] byteArray = Compressor.ConvertFileToByteArr(filePath + fileName);
            byte[] DecompressByteArr = Compressor.getUncompressByteArray(byteArray);
            List<Model.EmailLogger> mList = Serialization.Server.Deserialize(DecompressByteArr) as List<Model.EmailLogger>;
            return InsertEmailList(mList, filePath, fileName);
        }
        #endregion

        #region clsCommon
        /// <summary>
        /// The buffer is sized to the file length and reads repeat into a MemoryStream until Read
        /// returns 0. For a 10-byte file, one read returns 10 and the next returns 0, giving a
        /// 10-byte array.
        /// </summary>
        public byte[] ConvertFileToByteArr(string path)
        {
            try
            {
                Stream imgStream = new FileStream(path, FileMode.Open, FileAccess.Read);
                byte[] imageByteArray = new byte[imgStream.Length];
                using (MemoryStream ms = new MemoryStream())
                {
                    int bufSize;
                    while ((bufSize = imgStream.Read(imageByteArray, 0, imageByteArray.Length)) > 0)
                    {
                        ms.Write(imageByteArray, 0, bufSize);
                    }
                    imageByteArray = ms.ToArray();
                    ms.Dispose();
                }
                imgStream.Dispose();
                return imageByteArray;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        /// <summary>
        /// Only the first row is used. A null or empty table gives a model with default values, and
        /// a DBNull port makes Convert.ToInt32 throw.
        /// </summary>
        public Model.SMTPDetails GetSMTPDetails()
        {


            dataAccess = new dalLDClassLibrary(CurrUserObj);
            Model.SMTPDetails mModel = new Model.SMTPDetails();
            DataTable ldt=null;
            try
            {
                ldt = dataAccess.GetSMTPDetails();
                if (ldt?.Rows.Count > 0)
                {
                    mModel.NetworkHost = bllBase.String(ldt.Rows[0]["CSMTPSERVERADDRESS"], true);
                    mModel.SMTPLoginName = bllBase.String(ldt.Rows[0]["CEMAIL"], true);
                    mModel.SMTPPassword = bllBase.String(ldt.Rows[0]["CEMAILPASSWORD"], true);
                    mModel.SMTPPortNo = Convert.ToInt32(ldt.Rows[0]["NPORTNO"]);

                }
                return mModel;
            }
            catch(Exception ex)
            {
                 throw ex;
            }
            finally
            {
                ReleaseDataAccess();
                DisposeDataTable(ref ldt);
                // Clearing mModel here does not affect the caller, because the return value was
                // taken before the finally block ran.
                mModel=null;
            }
        }
        #endregion

        #region Get GetExchangein Details


        /// <summary>
        /// Calls the data layer with id 0 and mode 2. Table 0 becomes the exchange master list and
        /// table 1 the book types; each is converted to bytes and combined in that order into a
        /// single zip model.
        /// </summary>
        public Model.clsZipFile GetExchangeDetails()
        {
            DataSet dsGetExchmst = null;
            int nmode = 2;
            List<Model.getExchangemaster> mList1 = null;
            List<Model.Booktype> mList2 = null;

            List<Model.ListContainer> mListfi = new List<Model.ListContainer>();
            dataAccess = new dalLDClassLibrary(CurrUserObj);
            try
            {
                dsGetExchmst = dataAccess.GetExchangeDetails(0, nmode);
                mList1 = bllCommon.FillgetExchangemasterSC(dsGetExchmst.Tables[0]);
                mList2 = bllCommon.FillBooktypeSC(dsGetExchmst.Tables[1]);
                mListfi = Compressor.AddCollection(
                        mList1.ExeByte(),
                        mList2.ExeByte()
                        );
                // Execute produces the result before the finally block disposes the source lists.
                return mListfi.Execute(true);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ReleaseDataAccess();
                DisposeDataSet(ref dsGetExchmst);
                this.DisposeGenericList(ref mList1);
                this.DisposeGenericList(ref mList2);
                this.DisposeGenericList(ref mListfi);
            }
        }
        #endregion

        /// <summary>
        /// Resolves the file name inside the download folder, decompresses and deserializes a
        /// LayoutSC, then inserts it. The file-reading steps sit outside the try block, so their
        /// failures propagate before dataAccess is created.
        /// </summary>
        public string SaveLaoyoutGrid(string fileName)
        {
            string sfile = bllBase.getDownloadPath("");
            Model.LayoutSC mParam = new Model.LayoutSC();

            byte[] byteArray = Compressor.ConvertFileToByteArr(GetPathInFolder(sfile, fileName));
            byte[] DecompressByteArr = Compressor.getUncompressByteArray(byteArray);
            mParam = Serialization.Server.Deserialize(DecompressByteArr) as Model.LayoutSC;
            dataAccess = new dalLDClassLibrary(CurrUserObj);
            try
            {
                string Err = dataAccess.InsertLayout(mParam);
                string Done = string.Empty;
                // "Added" and "Updated" skip the error check and leave Done empty, so the method
                // returns an empty string for them. Any other message throws if HasError reports
                // an error and otherwise returns the text HasError placed in Done.
                if (Err != "Added" && Err != "Updated" && ErrorHelper.HasError(Err, out Done))
                {
                    throw new Exception(Err);
                }
                return Done;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ReleaseDataAccess();
                mParam = null;
                byteArray = null;
                DecompressByteArr = null;
            }



        }
        /// <summary>
        /// A Status of "Delete" routes to DeleteLayout, and any reply containing "consistent" is
        /// reduced to exactly "consistent". Every other status goes through InsertLayout.
        /// </summary>
        public string SaveDefSetting(Model.LayoutSC mParam)
        {
            string stemp = "";
            dataAccess = new dalLDClassLibrary(CurrUserObj);
            try
            {
                if (mParam.Status == "Delete")
                {
                    stemp = dataAccess.DeleteLayout(mParam);
                    if (stemp.Contains("consistent")) return "consistent";
                    return stemp;
                }
                else
                {
                    stemp = dataAccess.InsertLayout(mParam);
                    // Unique-key, foreign-key, "----" and "consistent" messages are returned to
                    // the caller as text rather than thrown.
                    if (stemp.Contains("Violation of UNIQUE KEY constraint") || stemp.Contains("FOREIGN KEY constraint conflicted") || stemp.Contains("----") || stemp.Contains("consistent"))
                        return stemp;

                    string done = string.Empty;
                    // Same outcome rule as SaveLaoyoutGrid: "Added" or "Updated" returns an empty
                    // string.
                    if (stemp != "Added" && stemp != "Updated" && ErrorHelper.HasError(stemp, out done))
                        throw new Exception(stemp);
                    return done;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ReleaseDataAccess();
            }



        }

        /// <summary>
        /// Builds SQL against the schema named after the current user name, with the text values
        /// quote-escaped. A blank Softwaretype defaults to "XLSX", and a non-empty reportName
        /// filters on Createdby.
        /// </summary>
        public Model.clsZipFile ExecuteGetLayout(string reportCode, string reportName, string Softwaretype)
        {
            if (string.IsNullOrWhiteSpace(Softwaretype)) Softwaretype = "XLSX";
            dataAccess = new dalLDClassLibrary(CurrUserObj);
            bllCommon cbllCommon = new bllCommon();
            DataTable ldt = new DataTable();
            string ls = "select * from ";
            ls = ls + "" + CurrUserObj.UserName + ".reportauto where creportcode = '" + EscapeSqlLiteral(reportCode) + "' and softwaretype ='" + EscapeSqlLiteral(Softwaretype) + "' ";
            if (!string.IsNullOrEmpty(reportName))
            {
                ls = ls + " and Createdby ='" + EscapeSqlLiteral(reportName) + "' ";
            }
            // Always appends every DeffFollowup XLSX row after the user's rows, whatever the
            // report code. UNION ALL requires both reportauto tables to have matching columns.
            ls += "union all select * from Deffollowup.reportauto where Createdby='DeffFollowup' and softwaretype ='XLSX' ";
            ldt = dataAccess.LD_DataTable(ls,true);
            List<LayoutSC> ls1 = cbllCommon.FillLayout(ldt);
            return ls1.Execute(true);
        }

        /// <summary>
        /// Returns the stored style bytes from the first matching row. It returns null when there
        /// are no rows or when the column is not a byte array. A null Softwaretype is not defaulted
        /// here, so it concatenates as an empty string.
        /// </summary>
        public byte[] GetLayoutStream(string reportCode, string reportName, string Softwaretype)
        {
            dataAccess = new dalLDClassLibrary(CurrUserObj);
            bllCommon cbllCommon = new bllCommon();
            DataTable ldt = new DataTable();
            string ls = "select creportstyleformat from ";
            ls = ls + "" + CurrUserObj.UserName + ".reportauto where creportcode = '" + EscapeSqlLiteral(reportCode) + "' and softwaretype ='" + EscapeSqlLiteral(Softwaretype) + "' ";
            if (!string.IsNullOrEmpty(reportName))
            {
                ls = ls + " and Createdby ='" + EscapeSqlLiteral(reportName) + "' ";
            }
            else
            {
                // Without a reportName, rows entered by DeffFollowup are excluded, so only user
                // layouts are considered.
                ls += " and entryBy <> 'DeffFollowup' ";
            }
            ldt = dataAccess.LD_DataTable(ls,true);
            if (ldt.Rows.Count < 1)
            {
                return null;
            }
            byte[] imageTaken = ldt.Rows[0]["creportstyleformat"] as byte[];
            return imageTaken;
        }

        /// <summary>
        /// Doubles single quotes so the value stays inside its SQL literal: a'b becomes a''b. Null
        /// passes through and concatenates as empty.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Normalizes the base folder to a full path ending in a separator, then resolves the
        /// combined path and requires it to stay inside that folder. For example, with root D:\dl\,
        /// "..\x" resolves to D:\x and is rejected. An empty name resolves to the root itself and
        /// is also rejected, as is a rooted name outside the folder.
        /// </summary>
        private static string GetPathInFolder(string baseDir, string fileName)
        {
            string root = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                root += Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(Path.Combine(root, fileName ?? string.Empty));
            if (!fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase) || fullPath.Length == root.Length)
                throw new ArgumentException("Invalid file name.", "fileName");
            return fullPath;
        }

        /// <summary>
        /// Reads the same way as SaveLaoyoutGrid, but returns the data layer's delete message
        /// unchanged without interpreting it.
        /// </summary>
        public string DeleteLayout(string fileName)
        {
            string sfile = bllBase.getDownloadPath("");
            Model.LayoutSC mParam = new Model.LayoutSC();

            byte[] byteArray = Compressor.ConvertFileToByteArr(GetPathInFolder(sfile, fileName));
            byte[] DecompressByteArr = Compressor.getUncompressByteArray(byteArray);
            mParam = Serialization.Server.Deserialize(DecompressByteArr) as Model.LayoutSC;
            dataAccess = new dalLDClassLibrary(CurrUserObj);
            return dataAccess.DeleteLayout(mParam);
        }

        /// <summary>
        /// Returns the profile settings table from the data layer and releases dataAccess
        /// afterwards.
        /// </summary>
        public DataTable getProfileSettingDetails(string str)
        {
            dataAccess = new dalLDClassLibrary(CurrUserObj);
            try
            {
                return dataAccess.getProfileSettingDetails();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ReleaseDataAccess();
            }
        }

        /// <summary>
        /// Pass-through to the data layer, with the same release in finally.
        /// </summary>
        public DataTable getFirmCreationMaster()
        {
            dataAccess = new dalLDClassLibrary(CurrUserObj);
            try
            {
                return dataAccess.getFirmCreationMaster();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ReleaseDataAccess();
            }
        }
        /// <summary>
        /// Forwards both integers to the data layer unchanged.
        /// </summary>
        public DataTable getsetupparameters(int tnDatasessionid, int tnAngleselection)
        {
            dataAccess = new dalLDClassLibrary(CurrUserObj);
            try
            {
                return dataAccess.getsetupparameters(tnDatasessionid, tnAngleselection);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ReleaseDataAccess();
            }
        }

        /// <summary>
        /// The role flags come back through RoleButton, and the return value is always "D".
        /// </summary>
        public string CommonRolesDetails(string AddRole,string EditRole,string DeleteRole,out string[] RoleButton)
        {
            RoleButton = null;
            dataAccess = new dalLDClassLibrary(CurrUserObj);
            RoleButton = dataAccess.RolesCheck(AddRole,EditRole,DeleteRole);
            return "D";
        }

        /// <summary>
        /// Returns whatever code string the data layer produces for the operation type.
        /// </summary>
        public string getstockexhcangecode(string tcOperationtype)
        {
            string Result= string.Empty;
            dataAccess = new dalLDClassLibrary(CurrUserObj);
            Result = dataAccess.getstockexhcangecode(tcOperationtype);
            return Result;
        }

        /// <summary>
        /// Returns the data layer's count for the given zip file details.
        /// </summary>
        public int ZipFileCount(string ZipFileDet)
        {
            dataAccess = new dalLDClassLibrary(CurrUserObj);
            try
            {
                return dataAccess.ZipFileCount(ZipFileDet);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ReleaseDataAccess();
            }
        }
        /// <summary>
        /// Ensures a KYCDowload folder exists under the download path, then asks the data layer to
        /// write the document there and return its path. The folder name is appended by plain
        /// concatenation, so the download path must end with a separator.
        /// </summary>
        private string GetKycDocPath(string ClientCode, string FileType)
        {
            string downloadPath = bllBase.getDownloadPath("")+"KYCDowload";
            if (!Directory.Exists(downloadPath)) Directory.CreateDirectory(downloadPath);
            dataAccess = new dalLDClassLibrary(CurrUserObj);
            try
            {
                return dataAccess.getKycDoc(ClientCode, FileType, downloadPath);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ReleaseDataAccess();
            }
        }

        /// <summary>
        /// Loads the whole file into memory and names the zip after the file-name part of the
        /// returned path.
        /// </summary>
        public Model.clsZipFile getKycDoc(string ClientCode, string FileType)
        {
            string FilePath = GetKycDocPath(ClientCode,FileType);
            Model.clsZipFile mReport = new Model.clsZipFile();
            mReport.ZipName = Path.GetFileName(FilePath);
            mReport.ZipStream = File.ReadAllBytes(FilePath);
            return mReport;
        }
        /// <summary>
        /// Uses the same RolesCheck call as CommonRolesDetails but returns the flags as a list. A
        /// null array from RolesCheck makes ToList throw.
        /// </summary>
        public List<string> GetRolesDetails(string AddRole, string EditRole, string DeleteRole)
        {
            List<string> result = new List<string>();
            try
            {
                dataAccess = new dalLDClassLibrary(CurrUserObj);
                result = (dataAccess.RolesCheck(AddRole, EditRole, DeleteRole)).ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return result;
        }



    }
}
