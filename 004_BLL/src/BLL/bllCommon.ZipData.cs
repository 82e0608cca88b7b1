/*
 * Loads the Ionic.Zip library by reflection from the application's bin folder, checks that the
 * given file is a zip, extracts it and returns the bytes of the extracted ac.dll file in a
 * clsZipFile. Failures come back as a clsZipFile whose ZipName holds the message, not as
 * exceptions. ErrorList hands ODBC error text to the DAL.
 */
using System;
using System.IO;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.Hosting;
using Model;
using System.Web.Configuration;
using System.Net.Mail;

namespace BLL {
    public partial class bllCommon : BllDisposable {

        /// <summary>
        /// Get Zip Data
        /// </summary>
        public static clsZipFile getZipData(string lcFileName, string lcPath, string lcFileExt) {
            bool lOk = false;
            FileStream fS = null;
            BinaryReader bR = null;
            Byte[] fileContent = null;
            string lcFileFullName = null;

            try {
                string binFile = "Ionic.Zip.dll";

                // The Zip64 assembly is chosen only when both the operating system and the current
                // process are 64-bit; otherwise Ionic.Zip.dll is used.
                if (Environment.Is64BitOperatingSystem && Environment.Is64BitProcess)
                    binFile = "Ionic.Zip64.dll";



                if (!File.Exists(HostingEnvironment.ApplicationPhysicalPath + @"bin\" + binFile))
                    throw new Exception("File not exists.....");


                Assembly asm = System.Reflection.Assembly.LoadFile(HostingEnvironment.ApplicationPhysicalPath + @"bin\" + binFile);
                object zipFile = Activator.CreateInstance(asm.GetType("Ionic.Zip.ZipFile"));

                MethodInfo[] methodInfos = zipFile.GetType().GetMethods();
                PropertyInfo[] prop = zipFile.GetType().GetProperties();


                // The path tested is lcPath joined with lcFileName, with lcFileExt appended
                // directly and no separator added.
                lOk = (bool)(methodInfos).ToList().Find(x => x.Name == "IsZipFile").Invoke(zipFile, new object[] { bllBase.PathCombine(lcPath, lcFileName) + lcFileExt });


                prop.ToList().Find(x => x.Name == "TempFileFolder").SetValue(zipFile, (HostingEnvironment.ApplicationPhysicalPath + @"temp\"), null);

                if (lOk) {

                    lcFileFullName = bllBase.PathCombine(lcPath, lcFileName);

                    string version = Convert.ToString(prop.ToList().Find(x => x.Name == "LibraryVersion").GetValue(zipFile)).Replace(".", "");

                    if (Convert.ToInt32(version) >= 9410) {

                        // Read returns the ZipFile used from here on, replacing the instance
                        // created above.
                        zipFile = methodInfos.ToList().Find(x => x.Name == "Read").Invoke(zipFile, new object[] { lcFileFullName + lcFileExt, false });
                    } else {
                        zipFile = (methodInfos).ToList().Find(x => x.Name == "Read").Invoke(zipFile, new object[] { lcFileFullName + lcFileExt });
                    }

                    //get un compress data from the zip file
                    methodInfos.ToList().Find(x => x.Name == "ExtractAll").Invoke(zipFile, new object[] { lcFileFullName + @"\ac.dll" });

                    methodInfos.ToList().Find(x => x.Name == "Close").Invoke(zipFile, new object[] { });
                } else {
                    return new clsZipFile { ZipName = @"Not a valid zip file..." };
                }



                // The file is read only if something exists at the path given to ExtractAll.
                if (File.Exists(lcFileFullName + @"\ac.dll")) {

                    fS = new FileStream(lcFileFullName + @"\ac.dll", FileMode.Open, FileAccess.Read);
                    bR = new BinaryReader(fS);
                    // ReadBytes takes an int, so the file length is converted from long.
                    fileContent = bR.ReadBytes(Convert.ToInt32(fS.Length));



                    clsZipFile lcZipDetails = new clsZipFile {
                        ZipName = lcFileName + lcFileExt,
                        ZipStream = fileContent
                    };

                    fS.Close();
                    bR.Close();
                    fileContent = null;

                    return lcZipDetails;
                }

                fileContent = null;

                fS = null;
                bR = null;

                // Reached when the extracted file is missing; ErrorAction's value is appended to
                // the message.
                return new clsZipFile { ZipName = @"Error in zipping the file ... " + (string)prop.ToList().Find(x => x.Name == "ErrorAction").GetValue(zipFile, null) };

            } catch (Exception err) {
                // Any exception, including a missing library assembly, becomes the ZipName text.
                return new clsZipFile { ZipName = @"Error in zipping the file ... " + err.Message };
            }
        }

        public static string ErrorList(string laOdbcerror) {
            return DAL.ODBCError.ErrorList(laOdbcerror);
        }
    }
}
