using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;

namespace BLL
{
	//The purpose of this class is to enable auto update in the application. 
	public static class bllAppAutoUpdate
	{
		#region Version methods
        #region GetNewVersionNo

        //Extract the newest zip file in the folder under the application directory and read the version of the application exe inside it.
        ///<param name="vApplicationName">application exe to get the vversion number</param>
        ///<param name="vVersionFolderName">folder name under application directory to be iterated. the folder name has to be numerical to do inrteger calculation on it</param>
        ///<param name="vVersionZipName">out fucntion to the name of the zip file</param>
        public static string GetNewVersionNo(string vApplicationName, string vVersionFolderName, out string vVersionZipName , out int vNoOfFilesInZip)
        {
            string vVersionNo = string.Empty;
            vVersionZipName = string.Empty;
            vNoOfFilesInZip = 0;
            try
            {
                // Throws if the folder name holds anything but digits and dots, or if its padded
                // digits exceed the Int32 range.
                int vServerRootVersion = AddTwoStr(vVersionFolderName);
                string vnewDir = System.AppDomain.CurrentDomain.BaseDirectory + vVersionFolderName; //only one zip per folder maximum, after extracting zip only one folder in the folder.
                DirectoryInfo d = new DirectoryInfo(vnewDir);
                // Newest by creation time, not by name. A missing folder throws, and an empty one
                // returns an empty version.
                FileInfo[] filess = d.GetFiles().OrderByDescending(p => p.CreationTime).ToArray();
                if (filess != null && filess.Length > 0)
                {
                    FileInfo vSubZip = filess[0];
                    // The extract folder is the zip name without ".zip" and spaces, e.g. "App
                    // 2.zip" gives "App2".
                    string vStrFilePath = vSubZip.DirectoryName + "\\" + vSubZip.Name.Replace(".zip", "").Replace(" ", "");
                    Directory.CreateDirectory(vStrFilePath);

                    string s1 = AppDomain.CurrentDomain.BaseDirectory + "ziplib.dll"; 
                    Assembly vAssembly = null;
                    if (File.Exists(s1))
                        vAssembly = Assembly.LoadFile(s1);
                    else
                    {
                        throw new Exception("dll ziplib.dll was not found in exe folder. There sgould atleast be 1 folder under application directory" +
                                            "to do intial iteration wiht real '18000101' (refer TGENNEW database) [xls name user_flds.txt .dll name 'sharpziplib.dll']");
                    }
                    // The type is looked up case-insensitively and throws if it is absent, so a
                    // missing type ends up in the catch.
                    var ttt = vAssembly.GetType("ICSharpCode.SharpZipLib.Zip.FastZip", true, true);
                    // It is dynamic because the type only exists in the assembly loaded at run
                    // time.
                    dynamic c = Activator.CreateInstance(ttt, bllBase.PathCombine(vSubZip.DirectoryName, vSubZip.Name));
                    using (c)
                    {
                        // The filter "*" plus the name takes only entries whose names end with the
                        // application name.
                        c.ExtractZip("*" + vApplicationName, "", vStrFilePath);

                        dynamic t = c.GetType().GetProperty("t").GetValue(c, null);
                        if (t != null)
                            vNoOfFilesInZip = (int)t.Count;
                    }

                    // The zip name is set and the folder deleted only when the exe was extracted.
                    // Otherwise the folder is left behind.
                    if (File.Exists(bllBase.PathCombine(vStrFilePath, vApplicationName)))
                    {
                        vVersionZipName = vSubZip.Name;
                        FileVersionInfo myFileVersionInfo = FileVersionInfo.GetVersionInfo(bllBase.PathCombine(vStrFilePath, vApplicationName));
                        vVersionNo = myFileVersionInfo.FileVersion;
                        Directory.Delete(vStrFilePath, true); //delete the extracted folder which is of no use.
                    }

                }
            }
            catch (Exception e)
            {
                // Only the message is kept. The original exception type and stack trace are lost.
                throw new Exception(e.Message);
            }
            ///<return>version no of exe in the new zip file</return>
            return vVersionNo;
        }
        #endregion

        //convert 10.10.1 to integer 101001
        private static int AddTwoStr(string vVersionText)
        {
            string vDigits = "";
            foreach (string vPart in vVersionText.Split('.'))
            {
                // Each part is padded to at least two digits, so "10.10.1" gives "10"+"10"+"01" =
                // 101001. Longer parts are not cut, so "100.1" gives 10001.
                vDigits += vPart.PadLeft(2, '0');
            }
            if (!string.IsNullOrWhiteSpace(vDigits))
                return System.Convert.ToInt32(vDigits);
            else return 0;
        }

        //single place to change logic for the file name
        private static string GeneratePath(string vFileName)
        {
            // "x" gives "\x\".
            string vPath = @"\";
            vPath = vPath + vFileName + @"\";
            return vPath;
        }

        #endregion
    }
}
