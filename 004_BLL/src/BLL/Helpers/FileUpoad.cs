/*
 * Writes byte content to disk under generated or caller-given names. UploadFile asks bllBase for
 * the download folder, creates it when missing, names the file from NewFileName plus the extension
 * and returns the full path; Upload writes into a caller-named folder, either appending or
 * overwriting. LogonUser declares the Windows LogonUser function from advapi32.dll.
 */
using System.Runtime.InteropServices;
using System;
using System.IO;
using Reports;
namespace BLL.Helpers
{
    public static class FileUpoad
    {
        [DllImport("advapi32.dll", EntryPoint = "LogonUser", SetLastError = true)]
        public static extern bool LogonUser(
          String lpszUsername,
          String lpszDomain,
          String lpszPassword,
          int dwLogonType,
          int dwLogonProvider,
          ref IntPtr phToken);

        public static string NewFileName()
        {
            string name = string.Empty;
            // Combines the current time with a fresh GUID through a StringTable format pattern, so
            // two calls in the same instant still get distinct names.
            name = string.Format(StringTable.Get(902692), DateTime.Now, Guid.NewGuid());
            return name;
        }
        public static string UploadFile(byte[] bFileContent, string FileExtension = ".txt")
        {
            try
            {
                string fileName = null;
                string folderPath = null;
                string fullPath = null;
                folderPath = bllBase.getDownloadPath("", false);
                fileName = NewFileName();
                if (!Directory.Exists(folderPath))
                {
                    var folder = Directory.CreateDirectory(folderPath);
                }
                fullPath = string.Format(StringTable.Get(902753), folderPath, fileName, FileExtension);

                File.WriteAllBytes(fullPath, bFileContent);

                return fullPath;
            }
            catch (Exception)
            {
                // Any failure in locating, creating or writing yields null instead of an
                // exception, so callers must check for null.
                return null;
            }
        }
        public static string Upload(string vFilename, byte[] vContent, bool vAppend, string vFolder)
        {
            string retVal = string.Empty;
            FileMode AppendMode;
            if (vAppend)
                AppendMode = FileMode.Append;
            else
                AppendMode = FileMode.Create;
            // CreateFolder swallows its own errors, so a folder that cannot be created surfaces as
            // an exception from the FileStream below.
            CreateFolder(vFolder);
            using (FileStream sw = new FileStream(string.Format(StringTable.Get(33106), vFolder, vFilename), AppendMode, FileAccess.Write))
            {
                sw.Write(vContent, 0, vContent.Length);
            }
            retVal = vFilename;
            return retVal;
        }
        public static void CreateFolder(string vFolder)
        {
            try
            {
                if (!Directory.Exists(vFolder))
                {
                    Directory.CreateDirectory(vFolder);
                }
            }
            catch (Exception)
            { }
        }
    }
}
