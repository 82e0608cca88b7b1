/*
 * Zips a file on the server through a zip library loaded at run time by reflection, and returns
 * the archive's bytes with a display name. DataTableToZip writes a table to XML in the download
 * folder and hands the bare name to the first fnZipData overload; the second overload works on a
 * caller-given folder and extension. Both overloads follow the same order of calls on the loaded
 * object: initiate, set the work folder, delete any old archive, zip, close, then read back the
 * .zip. Failures are not thrown to the caller; they come back as a clsZipFile whose ZipName
 * carries a bllBase prefix and no ZipStream.
 */
using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Web;
using System.Web.Hosting;

namespace BLL
{
    public class ServerZip:BllDisposable
    {
        #region Constructor
        public ServerZip()
        {

        }
        #endregion

        #region DataTable Zip
        /// <summary>
        /// Converts Datatable to Zip File
        /// </summary>
        /// <param name="DataTable">DataTable</param>
        /// <returns>Zip Filename along with byte stream of the file</returns>
        public static Model.clsZipFile DataTableToZip(DataTable DataTable)
        {
            // A null table and a table with no rows both give null, not an error object, so
            // callers must check for null before reading ZipName.
            if (DataTable == null) return null;
            if (DataTable.Rows.Count > 0)
            {
                // The table is renamed in place, so the caller's DataTable keeps the name
                // "Default" afterwards.
                DataTable.TableName = "Default";
                string lcFileName = BLL.bllBase.getFileName();

                DataTable.WriteXml(string.Format(@"{0}{1}.xml", BLL.bllBase.getDownloadPath(), lcFileName));
                // The name is passed without a dot, so fnZipData keeps its default extension and
                // zips the download folder's file of that name.
                return fnZipData(lcFileName);
            }
            return null;
        }
        #endregion

        #region Zip File
        /// <summary>
        /// This Method Performs the Zipping of the File
        /// </summary>
        /// <param name="lcFileName">File Name</param>
        /// <returns>ZipFile Object with byte stream of the zip file along with filename</returns>
        public static Model.clsZipFile fnZipData(string lcFileName)
        {
            #region Variables
            bool lbStatus = false;
            FileStream lofile = null;
            BinaryReader lobinreader = null;
            byte[] DataToByteArray = null;
            string lchePath = null;
            // Default extension, used when lcFileName has no dot after its first character.
            string lcSourceFileName = ".v15";
            #endregion

            try
            {
                #region Choosing Right Assembly According to the Bitness of the Environment
                // The library is picked by bitness: the second DLL only when both the OS and the
                // process are 64-bit, the first otherwise, including a 32-bit process on a 64-bit
                // OS.
                string ZipVersion = "\\bin\\SE.dll";
                if (Environment.Is64BitOperatingSystem && Environment.Is64BitProcess)
                    ZipVersion = "\\bin\\FOMO.dll";
                #endregion

                #region  Initiate Zip Process
                // The relative name already starts with \bin, so the DLL is looked for under
                // bin\export\bin of the application root.
                if (!File.Exists(HostingEnvironment.ApplicationPhysicalPath + "\\bin\\export\\" + ZipVersion))
                    throw new Exception("Export Library Not Found!\nPlease contact Support Team");
                Assembly lo = Assembly.LoadFile(HostingEnvironment.ApplicationPhysicalPath + "\\bin\\export\\" + ZipVersion);
                object oObject = Activator.CreateInstance(lo.GetType("ClsZip.clsZip"));
                MethodInfo[] methodInfos = oObject.GetType().GetMethods();
                PropertyInfo[] propInfos = oObject.GetType().GetProperties();
                // The first public method named funZip is called with "initiate"; its bool decides
                // whether zipping goes ahead, and a missing member makes Array.Find return null,
                // so the call throws and lands in the catch below.
                lbStatus = (bool)Array.Find<MethodInfo>(methodInfos, mi => mi.Name == "funZip").Invoke(oObject, new object[] { "initiate" });
                // The work folder must be set before zipping; this overload always uses the
                // download path.
                Array.Find<PropertyInfo>(propInfos, mi => mi.Name == "PathToWorkInto").SetValue(oObject, bllBase.getDownloadPath(), null);
                #endregion

                //Separates the extension from the file name
                if (lcFileName.IndexOf(".") > 0)
                {
                    // For "report.csv" this gives ".csv" here and "report" on the next line; a
                    // name starting with a dot fails the > 0 test and keeps the default extension.
                    lcSourceFileName = "." + lcFileName.Split(new string[] { "." }, StringSplitOptions.None).GetValue(1).ToString();
                    lcFileName = lcFileName.Split(new string[] { "." }, StringSplitOptions.None).GetValue(0).ToString();       
                }

                #region Zip the File
                if (lbStatus)
                {
                    // Full path without extension; ".zip" or the source extension is appended to
                    // it below.
                    lchePath = bllBase.getDownloadPath() + lcFileName;

                    // Any archive left from an earlier run is deleted first, so the File.Exists
                    // check further down only finds a file made by this call.
                    object GetMethod = Array.Find<MethodInfo>(methodInfos, mi => mi.Name == "deleteFile").Invoke(oObject, new object[] { lchePath + ".zip" });
                    // The version property is read as text and its dots removed before conversion,
                    // so "1.2.3" becomes 123; a value that is not a number after that throws and
                    // is returned as an error.
                    int CreatedVersion = Convert.ToInt32(Convert.ToString(Array.Find<PropertyInfo>(propInfos, mi => mi.Name == "createdVersion").GetValue(oObject)).Replace(".",""));

                    //zip the file(s)
                    if (CreatedVersion >= 9410)
                    {
                        // Versions at or above 9410 take a second argument, passed as false; older
                        // versions take only the source path.
                        object GetOtherMethod = Array.Find<MethodInfo>(methodInfos, mi => mi.Name == "funZip").Invoke(oObject, new
                        object[] { lchePath + lcSourceFileName, false });
                    }
                    else
                    {
                        object GetOtherMethod = Array.Find<MethodInfo>(methodInfos, mi => mi.Name == "funZip").Invoke(oObject, new object[] { lchePath + lcSourceFileName });
                    }
                    // Close is called before the archive is opened below, so the zip is read only
                    // after the library has finished with it.
                    object GetOtherMethod2 = Array.Find<MethodInfo>(methodInfos, mi => mi.Name == "Close").Invoke(oObject, new object[] { });
                }
                else
                {
                    // A failed initiate gives only the source marker in ZipName, with no stream
                    // and no error text.
                    return new Model.clsZipFile { ZipName = bllBase.gcDOMISGetSource };
                }
                #endregion

                #region Convert the Created Zip to the BYTE stream for file transfer
                if (File.Exists(lchePath + ".zip"))
                {
                    // A file longer than Int32.MaxValue makes Convert.ToInt32 throw an
                    // OverflowException, which the catch returns as an error object.
                    lofile = new FileStream(lchePath + ".zip", FileMode.Open, FileAccess.Read);//open the file created
                    lobinreader = new BinaryReader(lofile);   //open the binaryreader with the file stream
                    DataToByteArray = lobinreader.ReadBytes((Convert.ToInt32(lofile.Length)));   //read the whole file
                    // ZipName keeps the source file's name and extension, e.g. "report.csv", not
                    // the .zip name.
                    Model.clsZipFile loZipData = new Model.clsZipFile
                    {
                        ZipName = lcFileName + lcSourceFileName,
                        ZipStream = DataToByteArray
                    };
                    lofile.Close();
                    lobinreader.Close();
                    DataToByteArray = null;
                    return loZipData;
                }
                else
                {
                    DataToByteArray = null;
                    lofile = null;
                    lobinreader = null;
                    // No archive after zipping: the library's ErrMsg property is appended to the
                    // error prefix.
                    return new Model.clsZipFile { ZipName = bllBase.gcDOMISGetError + (string)Array.Find<PropertyInfo>(propInfos, mi => mi.Name == "ErrMsg").GetValue(oObject, null) };
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Any exception, from loading the DLL to reading the archive, ends here and its
                // message goes after the error prefix in ZipName.
                return new Model.clsZipFile { ZipName = bllBase.gcDOMISGetError + ex.Message };
            }
        }

        /// <summary>
        /// This Method Performs the Ziping of the File
        /// </summary>
        /// <param name="lcFileName">File Name</param>
        /// <param name="lcPath">Physical Path of the File</param>
        /// <returns>ZipFile Object with byte stream of the zip file along with filename</returns>
        public static Model.clsZipFile fnZipData(string lcFileName, string lcPath, string lcFileExt)
        {
            bool lbStatus = false;
            FileStream lofile = null;
            BinaryReader lobinreader = null;
            byte[] DataToByteArray = null;
            string lcRelativePath = null;

            try
            {
                string ZipVersion = "\\bin\\SE.dll";
                if (Environment.Is64BitOperatingSystem && Environment.Is64BitProcess)
                    ZipVersion = "\\bin\\FOMO.dll";

                if (!File.Exists(HostingEnvironment.ApplicationPhysicalPath + "\\bin\\export\\" + ZipVersion))
                    throw new Exception("Export Library Not Found!\nPlease contact Support Team");

                Assembly lo = Assembly.LoadFile(HostingEnvironment.ApplicationPhysicalPath + "\\bin\\export\\" + ZipVersion);
                object oObject = Activator.CreateInstance(lo.GetType("ClsZip.clsZip"));
                MethodInfo[] methodInfos = oObject.GetType().GetMethods();
                PropertyInfo[] propInfos = oObject.GetType().GetProperties();
                lbStatus = (bool)Array.Find<MethodInfo>(methodInfos, mi => mi.Name == "funZip").Invoke(oObject, new object[] { "initiate" });
                // A blank or space-only folder falls back to the download path; a null lcPath
                // throws here and is returned as an error by the catch.
                if (lcPath.Trim() == "") lcPath = bllBase.getDownloadPath();
                Array.Find<PropertyInfo>(propInfos, mi => mi.Name == "PathToWorkInto").SetValue(oObject, lcPath, null);

                if (lbStatus)
                {
                    // lcFileExt is added straight after the name, so it must include its dot:
                    // "C:\out", "report", ".csv" zips "C:\out\report.csv" and expects
                    // "C:\out\report.zip".
                    lcRelativePath = lcPath + @"\" + lcFileName;
                    object GetMethod = Array.Find<MethodInfo>(methodInfos, mi => mi.Name == "deleteFile").Invoke(oObject, new object[] { lcRelativePath + ".zip" });
                    int CreatedVersion = Convert.ToInt32(Convert.ToString(Array.Find<PropertyInfo>(propInfos, mi => mi.Name == "createdVersion").GetValue(oObject)).Replace(".",""));
                    if (CreatedVersion >= 9410)
                    {
                        object GetOtherMethod = Array.Find<MethodInfo>(methodInfos, mi => mi.Name == "funZip").Invoke(oObject, new object[] { lcRelativePath + lcFileExt, false });
                    }
                    else
                    { 
                        object GetOtherMethod = Array.Find<MethodInfo>(methodInfos, mi => mi.Name == "funZip").Invoke(oObject, new object[] { lcRelativePath + lcFileExt });
                    }
                    
                    object GetOtherMethod2 = Array.Find<MethodInfo>(methodInfos, mi => mi.Name == "Close").Invoke(oObject, new object[] { });
                }
                else
                {
                    return new Model.clsZipFile { ZipName = bllBase.gcDOMISGetSource };
                }

                // The archive is looked for next to the source file in lcPath, not in the download
                // folder.
                if (File.Exists(lcRelativePath + ".zip"))
                {
                    lofile = new FileStream(lcRelativePath + ".zip", FileMode.Open, FileAccess.Read);//open the file created
                    lobinreader = new BinaryReader(lofile);   //open the binaryreader with the file stream
                    DataToByteArray = lobinreader.ReadBytes((Convert.ToInt32(lofile.Length)));   //read the whole file
                    Model.clsZipFile loZipData = new Model.clsZipFile
                    {
                        ZipName = lcFileName + lcFileExt,
                        ZipStream = DataToByteArray
                    };
                    lofile.Close();
                    lobinreader.Close();
                    DataToByteArray = null;
                    return loZipData;
                }
                else
                {
                    DataToByteArray = null;
                    lofile = null;
                    lobinreader = null;
                    return new Model.clsZipFile { ZipName = bllBase.gcDOMISGetError + (string)Array.Find<PropertyInfo>(propInfos, mi => mi.Name == "ErrMsg").GetValue(oObject, null) };
                }
            }
            catch (Exception ex)
            {
                return new Model.clsZipFile { ZipName = bllBase.gcDOMISGetError + ex.Message };
            }
        }
        #endregion
    }
}
