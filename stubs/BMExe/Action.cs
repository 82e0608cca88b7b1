// Stand-in for the maker's BMExe compression component (BMExe.dll, BMExeX64.dll in a 64-bit
// process), which BLL's Compressor loads by path and drives by member name. It zips and unzips
// with System.IO.Compression: Uncompress names the archive; Compress, InitZipFiles/AddFile and
// AddFileFolder name what goes in; procbf or CreateZipFile writes it; SetUnzipDir with procbf
// extracts. Passwords are not supported: an archive is written plain.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace BMExe
{
    public class Action
    {
        readonly List<string> files = new List<string>();
        string archive;
        string unzipDir;

        public string UploadPath { get; set; }
        public string PathRoot { get; set; }
        public string ErrString { get; set; } = "";
        /// <summary>The component's version; from 9410 on, Compress and AddFile take a second argument.</summary>
        public string ranValue { get; set; } = "9410";

        /// <summary>The folder a FOLDER_MARKER entry's files go under, as createZip sets it.</summary>
        public string dir_root { get; set; }
        /// <summary>Takes the transfer protocol; true when the component accepts it, which Compressor checks before it zips.</summary>
        public bool setProtocolClr(string protocol) { return true; }
        public void SetPass(string password) { }
        public void SetUnzipDir(string dir) { unzipDir = dir; }
        public void Uncompress(string zipFile) { archive = zipFile; }
        public void InitZipFiles(string zipFile) { archive = zipFile; files.Clear(); }
        public void newZipFiles(string zipFile) { InitZipFiles(zipFile); }
        public void Compress(string file, bool keepPath) { files.Add(file); }
        public void AddFile(string file, bool keepPath) { files.Add(file); }
        public void AddFileFolder(string folder, bool keepPath)
        {
            if (Directory.Exists(folder)) files.AddRange(Directory.GetFiles(folder, "*", SearchOption.AllDirectories));
        }

        public void CreateZipFile() { Run(); }
        public void procbf() { Run(); }

        void Run()
        {
            try
            {
                if (files.Count > 0)
                {
                    if (File.Exists(archive)) File.Delete(archive);
                    using (ZipArchive zip = ZipFile.Open(archive, ZipArchiveMode.Create))
                        foreach (string file in files)
                            zip.CreateEntryFromFile(file, EntryName(file));
                    files.Clear();
                }
                else if (unzipDir != null && File.Exists(archive))
                {
                    using (ZipArchive zip = ZipFile.OpenRead(archive))
                        foreach (ZipArchiveEntry entry in zip.Entries)
                        {
                            string target = Path.Combine(unzipDir, entry.FullName);
                            Directory.CreateDirectory(Path.GetDirectoryName(target));
                            entry.ExtractToFile(target, true);
                        }
                }
            }
            catch (Exception ex)
            {
                ErrString = ex.Message;
            }
        }

        string EntryName(string file)
        {
            string root = string.IsNullOrEmpty(PathRoot) ? null : Path.GetFullPath(PathRoot).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(file);
            return root != null && full.StartsWith(root) ? full.Substring(root.Length) : Path.GetFileName(file);
        }
    }
}
