/*
 * Turns objects into compressed byte blobs and back, and builds, appends to and extracts zip
 * archives on disk. Serialization goes through one of two serializers chosen by an option string
 * ("1" or anything else), and the same choice must be used when reading back. Most file
 * compression and archive work loads BMExe.dll or BMExeX64.dll by reflection, creates BMExe.Action
 * and calls its members by name in a fixed order: setProtocolClr("Block"), then UploadPath, then
 * the operation, then procbf or CreateZipFile. Intermediate files live in the folder returned by
 * bllBase.getDownloadPath, and results come back as clsZipFile holding a name and the file's
 * bytes, while the in-memory zip and extraction helpers use SharpZipLib instead.
 */
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using ZipFile = ICSharpCode.SharpZipLib.Zip.ZipFile;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web.Hosting;
using System.Reflection;
using System.Security.Principal;
using BLL;
using System.Threading.Tasks;
using Serialization;
using Model;
using static BLL.Compressor;


namespace BLL {
    public partial class Compressor:BllDisposable
    {
        public Compressor()
        {

        }

        /// <summary>
        /// Wraps each byte array in its own ListContainer and keeps the argument order; with no
        /// arguments the list is empty.
        /// </summary>
        public static List<ListContainer> AddCollection(params byte[][] vData)
        {
          
            List<ListContainer> vCol = new List<ListContainer>();

            foreach (byte[] item in vData)
            {
                vCol.Add(new ListContainer {ListItem=item});
            }

            return vCol;
        }


        /// <summary>
        /// Option "1" writes mData through ServerSerialisation into a memory stream and returns the
        /// stream's bytes. Any other value, including the default empty string, uses
        /// Serialization.Server.Serialize. DecompExecute reads these bytes back only when it is
        /// given the same choice ("1" versus anything else).
        /// </summary>
        public static byte[] ExeByte<T>(T mData, string Option = "")
        {
            byte[] vByt = null;
            if (Option == "1")
            {

                MemoryStream ms = new MemoryStream();
                ServerSerialisation.Serialize<T>(ms, mData);
                ms.Position = 0;
                vByt = ms.ToArray();
                ms.Close();
            }
            else
            {
                vByt = Serialization.Server.Serialize(mData);
            }
            return vByt;
        }

        /// <summary>
        /// Unlike DecompExecute, this always uses Serialization.Server and lets every exception
        /// reach the caller, including an invalid cast to T.
        /// </summary>
        public static T ProtoBufDeserial<T>(byte[] mResult)
        {
            return (T)Serialization.Server.Deserialize(mResult);
        }

        /// <summary>
        /// Each clsZipFile's ZipStream is passed through getUncompressByteArray, which returns
        /// non-zip bytes unchanged. The result is deserialized as a List&lt;T&gt;, and the lists
        /// are concatenated in input order. Each blob must therefore hold a whole List&lt;T&gt;,
        /// such as one chunk from SplitIntoChunks. DecompExecute returns null on failure, so a blob
        /// that cannot be deserialized makes AddRange throw ArgumentNullException.
        /// </summary>
        public static List<T> DeSerializeLarge<T>(List<clsZipFile> LargeData, string Seriallizetype = "")
        {

            List<T> vTarget = new List<T>();
            foreach (var item in LargeData)
            {
                var tepT = DecompExecute<List<T>>(getUncompressByteArray(item.ZipStream), Seriallizetype);
                vTarget.AddRange(tepT);
            }
            return vTarget;
        }
        /// <summary>
        /// Serializes each element of vTarget on its own and compresses it through ZipResult,
        /// giving one clsZipFile per element in the same order; a null list gives an empty result.
        /// Option "1" selects ServerSerialisation and any other value selects Serialization.Server.
        /// With WithData false, ZipResult returns only the .zip path in ZipName and no bytes.
        /// vTarget is passed by ref but is only read.
        /// </summary>
        public static List<clsZipFile> SerializeLargeData<T>(ref List<T> vTarget, string Option = "", bool WithData = true)
        {

            var vResult = new List<clsZipFile>();

            if (vTarget == null)
            {
                return vResult;
            }
            byte[] mResult = null;

            try
            {

                foreach (var item in vTarget)
                {
                    clsZipFile tepResult = new clsZipFile();

                    if (Option == "1")
                    {
                        MemoryStream ms = new MemoryStream();
                        ServerSerialisation.Serialize<T>(ms, item);
                        mResult = ms.ToArray();
                    }
                    else
                    {
                        mResult = Serialization.Server.Serialize(item);

                    }
                    // No FileName is passed, so ZipResult picks a fresh GUID for each element's
                    // temporary files and elements do not overwrite each other on disk.
                    tepResult = ZipResult(mResult, WithData);


                    vResult.Add(tepResult);

                }
            }
            catch (Exception errcstp)
            {
                throw errcstp;
            }
            return vResult;
        }
        /// <summary>
        /// Parallel form of SerializeLargeData: one task per element serializes and compresses it,
        /// and the results are sorted back into input order at the end. If an element fails with a
        /// message containing "OutOfMemoryException", it is logged and dropped instead of failing
        /// the call, so the result can hold fewer entries than vTarget. Any other failure is thrown
        /// as a single Exception whose message joins every inner message and stack trace.
        /// </summary>
        public static List<clsZipFile> SerializeLargeDataTsk<T>(List<T> vTarget, string Option = "", bool WithData = true)
        {

            var vResult = new List<clsZipFile>();

            if (vTarget == null)
            {
                return vResult;
            }

            try
            {
                List<Task> taskList = new List<Task>();
                for (int i = 0; i < vTarget.Count; i++)
                {                   
                    // The loop index is handed to StartNew as the state object rather than
                    // captured. Each task therefore sees its own value of i and not the shared
                    // loop variable after the loop has moved on.
                    taskList.Add(Task.Factory.StartNew(index => {
                        int taskNums = (int)index;
                        try
                        {
                            var item = vTarget[taskNums];
                            byte[] mResult = null;

                            clsZipFile tepResult = new clsZipFile();

                            if (Option == "1")
                            {
                                MemoryStream ms = new MemoryStream();
                                ServerSerialisation.Serialize<T>(ms, item);
                                mResult = ms.ToArray();
                            }
                            else
                            {
                                mResult = Serialization.Server.Serialize(item);
                            }
                            tepResult = ZipResult(mResult, WithData);
                            // lnRowId records the input position, and the OrderBy at the end
                            // depends on it because tasks finish in any order.
                            tepResult.lnRowId = taskNums;

                            // vResult is shared by all tasks and List<T> is not thread-safe, so
                            // every Add happens under this lock.
                            lock (vResult)
                            {
                                vResult.Add(tepResult);
                            }
                        }
                        catch (Exception ex)
                        {
                            // A per-element error file goes to the download folder. Its name
                            // embeds the element index cast to a char plus bllBase.getFileName(),
                            // and its text holds that char and the exception message.
                            File.WriteAllText(string.Format("{0}error_parallel_{1}{2}.txt", bllBase.getDownloadPath(""),(char)taskNums, bllBase.getFileName()), ((char)taskNums).ToString() + "--"+ ex.Message);
                            // Out-of-memory failures end here, so that element simply has no entry
                            // in vResult. Any other exception faults the task and surfaces from
                            // WaitAll.
                            if (!ex.Message.Contains("OutOfMemoryException"))
                                throw ex;
                        }
                    }, i));

                }
                try
                {
                    // WaitAll blocks until every task has finished and then throws an
                    // AggregateException if any task faulted.
                    Task.WaitAll(taskList.ToArray());
                }
                catch (AggregateException ae)
                {
                    string ErrP = string.Empty;
                    foreach (Exception ex in ae.InnerExceptions)
                    {
                        ErrP = ErrP + ex.Message + ex.StackTrace;
                    }

                    // Example: if one task fails with an IOException, ErrP holds its message and
                    // stack trace, does not contain "OutOfMemoryException", and a new Exception is
                    // thrown. If every failure mentions that text, control falls through and the
                    // partial results are returned.
                    if (!ErrP.Contains("OutOfMemoryException"))
                        throw new Exception(ErrP);
                }

            }
            catch (Exception errcstp)
            {
                throw errcstp;
            }

            // Example: tasks finishing as indexes 2, 0, 1 are reordered to 0, 1, 2.
            vResult = vResult.OrderBy(x => x.lnRowId).ToList();

            return vResult;
        }





        /// <summary>
        /// Cuts list into consecutive ranges of chunkSize elements, with the last range holding the
        /// remainder; a null or empty list gives no chunks. GetRange copies the element references
        /// into new lists, so changing a chunk's membership does not change list.
        /// </summary>
        public static List<List<T>> SplitIntoChunks<T>(List<T> list, int chunkSize)
        {
            if (list == null)
            {
                return new List<List<T>>();
            }
            var listOfChunks = new List<List<T>>();
            int index = 0;
            while (index < list.Count)
            {
                // count is chunkSize unless fewer elements remain. Example: 10 items with
                // chunkSize 4 start chunks at 0, 4 and 8; at index 8, 10 - 8 = 2 is less than 4,
                // so the last chunk holds 2.
                int count = list.Count - index > chunkSize ? chunkSize : list.Count - index;
                listOfChunks.Add(list.GetRange(index, count));
                index += chunkSize;
            }
            return listOfChunks;
        }



        /// <summary>
        /// Serializes mData with Serialization.Server and compresses the bytes through ZipResult
        /// with data included; a null serializer result gives null. DeleteFile and FileName pass
        /// through to ZipResult, so a non-blank FileName fixes the temporary file names instead of
        /// a GUID. Any exception is replaced by a new Exception that carries only the original
        /// message.
        /// </summary>
        public static clsZipFile Execute<T>(T mData, bool DeleteFile = true, bool DisposeT = false, string FileName = "")
        {

            try
            {
                clsZipFile vResult = null;
                byte[] mResult = null;
                mResult = Serialization.Server.Serialize(mData);
                if (mResult != null)
                {
                    vResult = Compressor.ZipResult(mResult, true, DeleteFile, FileName);
                }
                return vResult;
            }
            catch (Exception errt)
            {
                throw new Exception(errt.Message);
            }
        }
        /// <summary>
        /// Same as Execute but with ZipResult's default temp-file handling and no null check, so a
        /// null serializer result goes straight to ZipResult.
        /// </summary>
        public static clsZipFile ExecuteOld<T>(T mData)
        {

            try
            {
                clsZipFile vResult = null;
                byte[] mResult = null;
                mResult = Serialization.Server.Serialize(mData);
                vResult =  Compressor.ZipResult(mResult, true);
                return vResult;
            }
            catch (Exception errt)
            {
                throw new Exception(errt.Message);
            }
        }

        /// <summary>
        /// Option "1" copies the bytes into a memory stream for ServerSerialisation.DeSerialize.
        /// Any other value casts the result of Serialization.Server.Deserialize to T. Every
        /// exception is caught and default(T) is returned, including a failed cast or null input,
        /// so callers cannot tell a failure from a stored default value.
        /// </summary>
        public static T DecompExecute<T>(byte[] mResult, string Seriallizetype = "")
        {
            try
            {
                T mTarget = default(T);
                if (Seriallizetype == "1")
                {
                    MemoryStream ms = new MemoryStream();
                    ms.Write(mResult, 0, mResult.Length);
                    // The stream must be rewound after Write, or the deserializer would start
                    // reading at the end and find no data.
                    ms.Seek(0, SeekOrigin.Begin);
                    mTarget = ServerSerialisation.DeSerialize<T>(ms);
                }
                else
                {
                    mTarget = (T)Serialization.Server.Deserialize(mResult);
                }

                return mTarget;
            }
            catch (Exception ex)
            {
                return default(T);
            }
        }

        /// <summary>
        /// Compresses vResult on disk through BMExe.Action. The bytes are written to
        /// &lt;name&gt;.fw in the download folder, the library is driven to produce
        /// &lt;name&gt;.zip beside it, and that file is read back. The name is FileName when it is
        /// not blank, otherwise a new GUID. With WithData false the result carries only the full
        /// .zip path in ZipName, and if no .zip appears, null is returned. Any failure is logged to
        /// ZipResultError.txt and rethrown as a new Exception.
        /// </summary>
        public static clsZipFile ZipResult(byte[] vResult,  bool WithData=true, bool DeleteFile = true, string FileName = "")
        {
            string PathBase = bllBase.getDownloadPath("");
            try
            {
                // ApplicationPhysicalPath is null when the code is not hosted by ASP.NET. The
                // fallback below then looks for the library in the application's base directory
                // instead of under bin.
                var lcAppPath = HostingEnvironment.ApplicationPhysicalPath;

                string vDllPath = string.Empty;
                string vFileName = !string.IsNullOrWhiteSpace(FileName) ? FileName : System.Guid.NewGuid().ToString();
                string vExe = ".fw";
                string vFileZip = PathBase + vFileName + vExe;
                string vFileOut = string.Format("{0}{1}.zip", PathBase, vFileName);
                // An existing .fw of the same name, which can happen when a FileName is reused, is
                // removed before the new bytes are written.
                if(File.Exists(vFileZip))
                {
                    File.Delete(vFileZip);
                }
                File.WriteAllBytes(vFileZip, vResult);

                string vDllName = "BMExe.dll";

                // The 64-bit library is chosen only when both the OS and the current process are
                // 64-bit; a 32-bit process on a 64-bit OS gets BMExe.dll.
                if (Environment.Is64BitOperatingSystem && Environment.Is64BitProcess)
                    vDllName = "BMExeX64.dll";
                if(String.IsNullOrWhiteSpace(lcAppPath))
                {
                    lcAppPath = AppDomain.CurrentDomain.BaseDirectory;
                    vDllPath = bllBase.PathCombine(lcAppPath, vDllName);
                }
                else vDllPath = lcAppPath + @"bin\" + vDllName;

                if (!File.Exists(vDllPath))
                {
                    throw new Exception("Json File not Found");
                }
                // The assembly is loaded from its path and a fresh BMExe.Action is created on each
                // call, so no library state is kept between calls. Members are found by name with
                // Array.Find. If a name is missing, Find returns null and the following Invoke
                // throws into the catch below.
                var SrvFile = Assembly.LoadFile(vDllPath);
                object SrvObject = Activator.CreateInstance(SrvFile.GetType("BMExe.Action"));
                var vFuncList = SrvObject.GetType().GetMethods();
                var vProplist = SrvObject.GetType().GetProperties();
                // Order matters: setProtocolClr("Block") runs first, UploadPath is set to the
                // download folder next, then Uncompress receives the .zip output path before
                // Compress receives the .fw input path.
                Array.Find(vFuncList, x => x.Name == "setProtocolClr").Invoke(SrvObject, new object[] { "Block" });
                Array.Find(vProplist, x => x.Name == "UploadPath").SetValue(SrvObject, PathBase, null);
                Array.Find(vFuncList, x => x.Name == "Uncompress").Invoke(SrvObject, new object[] { vFileOut });

                // ranValue is read as text, double-quote characters are removed, and the rest is
                // parsed as an integer. Below 9410, Compress gets one argument; otherwise a second
                // argument, false, is added. A non-numeric value makes Convert.ToInt32 throw.
                string vranValue = Convert.ToString(Array.Find(vProplist, x => x.Name == "ranValue").GetValue(SrvObject)).Replace(((char)34).ToString(), "");
                if (Convert.ToInt32(vranValue) < 9410)
                {
                    Array.Find(vFuncList, x => x.Name == "Compress").Invoke(SrvObject, new object[] { vFileZip });
                }
                else
                {
                    Array.Find(vFuncList, x => x.Name == "Compress").Invoke(SrvObject, new object[] { vFileZip, false });
                }
                // procbf is called last, after both paths have been handed to the library.
                Array.Find(vFuncList, x => x.Name == "procbf").Invoke(SrvObject, new object[] { });

                clsZipFile vModelReturn = null;
                // WithData controls only what is returned; the library has already written the
                // .zip either way.
                if (File.Exists(vFileOut))
                {
                    if(WithData)
                    {
                        FileStream fs = new FileStream(vFileOut, FileMode.Open, FileAccess.Read);
                        BinaryReader br = new BinaryReader(fs);
                        // The whole file is read in one call, and its length must fit the Int32
                        // cast.
                        byte[] bytes = br.ReadBytes((Int32)fs.Length);
                        // ZipName carries the .fw name while ZipStream holds the bytes of the .zip
                        // file.
                        vModelReturn = new clsZipFile() { ZipName = vFileName + vExe, ZipStream = bytes };
                        fs.Close();
                        // Temporary files are removed only when the DELETETEMP setting equals "1"
                        // and DeleteFile is true. The non-short-circuit & evaluates every operand,
                        // so the setting is read even when the file is already gone.
                        if (File.Exists(vFileZip) & bllBase.WebConfigDirectVal("DELETETEMP") == "1" & DeleteFile) File.Delete(vFileZip);
                        if (File.Exists(vFileOut) & bllBase.WebConfigDirectVal("DELETETEMP") == "1" & DeleteFile) File.Delete(vFileOut);
                    }
                    else
                        vModelReturn = new clsZipFile() { ZipName = PathBase + vFileName + ".zip" };
                }

                return vModelReturn;
            }
            catch (Exception ex)
            {
                string lcErrStackTrace = string.Empty;

                if (Regex.IsMatch(ex.StackTrace, @" in ") && Regex.Match(ex.StackTrace, @" in ").Index > 0)
                {
                    lcErrStackTrace = ex.StackTrace.Substring(Regex.Match(ex.StackTrace, @" in ").Index + 6);
                }

                // GetCurrentMethod names ZipResult here, since the catch runs inside it.
                string errmsg = "Error : " + ex.Message + Environment.NewLine +
                "Function : " + System.Reflection.MethodBase.GetCurrentMethod().Name + ". " + lcErrStackTrace;

                // The log file has a fixed name and WriteAllText replaces it, so it holds only the
                // latest failure.
                File.WriteAllText(PathBase +  "ZipResultError.txt", errmsg);

                throw new Exception(errmsg);
            }
        }


        /// <summary>
        /// Reads an existing file into a clsZipFile, naming it after the file with ".fw" replaced
        /// by ".zip"; a missing file gives null. Example: "D:\out\abc.fw" becomes ZipName
        /// "abc.zip". Replace acts on every ".fw" in the name, not only on the extension.
        /// </summary>
        public static clsZipFile FiletoClszip(string mZipFileLocation)
        {

            clsZipFile mResultStream = null;
            if (File.Exists(mZipFileLocation))
            {
                FileStream fs = new FileStream(mZipFileLocation, FileMode.Open, FileAccess.Read);
                BinaryReader br = new BinaryReader(fs);
                byte[] bytes = br.ReadBytes((Int32)fs.Length);
                mResultStream = new clsZipFile() { ZipName = Path.GetFileName(mZipFileLocation).Replace(".fw", ".zip"), ZipStream = bytes };
                fs.Close();
            }

            return mResultStream;
        }

        /// <summary>
        /// Serializes this Compressor instance itself with Serialization.Server.
        /// </summary>
        public byte[] Serialize()
        {

            return Serialization.Server.Serialize(this);


        }



        /// <summary>
        /// Decompresses GZip-format bytes entirely in memory and returns the expanded data; input
        /// that is not GZip makes the read throw. Disposing zipstream also disposes
        /// memoryStreamFile, because GZipStream owns its inner stream by default.
        /// </summary>
        public static byte[] GunUnZipByte(byte[] savedFile)
        {
            System.IO.MemoryStream memoryStreamFile = new System.IO.MemoryStream(savedFile);
            memoryStreamFile.Position = 0;
            using (GZipStream zipstream = new GZipStream(memoryStreamFile, CompressionMode.Decompress))
            {
                MemoryStream readerstream = new MemoryStream();

                zipstream.CopyTo(readerstream);

                return readerstream.ToArray();
            }
        }
        /// <summary>
        /// Builds a zip archive in memory with one entry named "myZipFile" that holds content, at
        /// SharpZipLib's highest compression level, 9. getUncompressByteArray extracts such an
        /// archive back to bytes.
        /// </summary>
        public static byte[] GetCompressedByteArray(byte[] content)
        {
            byte[] compressed = null;
            using (var compressedMemoryStream = new MemoryStream())
            {
                using (var zoutputStream = new ZipOutputStream(compressedMemoryStream))
                {
                    zoutputStream.SetLevel(9);
                    byte[] _uncompressBuffer;
                    using (MemoryStream ms = new MemoryStream(content))
                    {
                        // content is copied into a buffer of the same length. A single Read from a
                        // MemoryStream returns all of it.
                        _uncompressBuffer = new byte[ms.Length];
                        var bytesRead = ms.Read(_uncompressBuffer, 0, _uncompressBuffer.Length);
                    }
                    // read from _uncompressBuffer and zip compress and then write to zoutputStream
                    var fileEntry = new ZipEntry("myZipFile");
                    zoutputStream.PutNextEntry(fileEntry);
                    zoutputStream.Write(_uncompressBuffer, 0, _uncompressBuffer.Length);
                    // Finish writes the archive's central directory, so the archive is complete
                    // before the memory stream is turned into an array.
                    zoutputStream.Finish();
                }
                // ToArray runs after the disposed ZipOutputStream has also closed the memory
                // stream; MemoryStream.ToArray still works on a closed stream.
                compressed = compressedMemoryStream.ToArray();
                return compressed;
            }
        }

        /// <summary>
        /// Unzips an in-memory archive by writing each file entry to a temporary file in the
        /// download folder, reading that file back and deleting it. The temp name is
        /// bllBase.getFileName() plus a new GUID, or FileName under the download folder when one is
        /// given. If SharpZipLib reports the buffer is not a valid zip, the input bytes are
        /// returned unchanged, so uncompressed data passes through; other errors are rethrown.
        /// </summary>
        public static byte[] getUncompressByteArray(byte[] bufferZipFile, string FileName = "")
        {
            try
            {
                string tempFile = bllBase.getDownloadPath("" + bllBase.getFileName() + Guid.NewGuid());

                if (FileName != "")
                {
                    tempFile = bllBase.getDownloadPath("") + FileName;
                }
                using (MemoryStream memoryStreamZip = new MemoryStream(bufferZipFile))
                {

                    ZipInputStream zipInputStream = new ZipInputStream(memoryStreamZip);

                    // ZipFile reads the archive's central directory from the memory stream and
                    // enumerates its entries; directory entries are skipped below.
                    ZipFile zf = new ZipFile(memoryStreamZip);

                    foreach (ZipEntry zipEntry in zf)
                    {
                        if (!zipEntry.IsFile)
                        {
                          continue; // Ignore directories
                        }

                        string entryFileName = zipEntry.Name;

                        byte[] buffer = new byte[4096];     // 4K is optimum

                        System.IO.Stream zipStream = zf.GetInputStream(zipEntry);

                        // Path.Combine with a single element returns it unchanged, so each entry
                        // is written to tempFile itself.
                        string fullZipToPath = System.IO.Path.Combine(new string[] { tempFile });

                        using (FileStream streamWriter = File.Create(fullZipToPath))
                        {
                            StreamUtils.Copy(zipStream, streamWriter, buffer);
                        }
                    }

                }
                // If the archive has no file entries, tempFile is never created.
                // ConvertFileToByteArr then throws FileNotFoundException, which the catch rethrows
                // because its message lacks the invalid-zip text.
                var FilesInBytes = ConvertFileToByteArr(tempFile);
                if (File.Exists(tempFile))
                    File.Delete(tempFile);

                return FilesInBytes;

            }
            catch (Exception err)
            {
                if (err.Message.Contains("not a valid zip file"))
                    return bufferZipFile;
                else
                    throw err;
            }


        }

        /// <summary>
        /// Reads a whole file. The buffer is sized to the file length, and Read repeats until it
        /// returns 0, with each chunk appended to a MemoryStream so short reads are handled. An
        /// empty file gives an empty array, and a missing file throws from the FileStream
        /// constructor.
        /// </summary>
        public static byte[] ConvertFileToByteArr(string path)
        {
            try
            {
                System.IO.Stream s = new FileStream(path, FileMode.Open, FileAccess.Read);

                byte[] byteArray = new byte[s.Length];

                using (MemoryStream ms = new MemoryStream())
                {
                    int read;
                    while ((read = s.Read(byteArray, 0, byteArray.Length)) > 0)
                    {
                        ms.Write(byteArray, 0, read);
                    }
                    byteArray = ms.ToArray();
                }
                s.Dispose();
                return byteArray;
            }
            catch (Exception err)
            {
                throw err;
            }
        }

        /// <summary>
        /// Reads the file with one Read call into an array of the file's length. Convert.ToInt32
        /// throws OverflowException for a length above Int32.MaxValue.
        /// </summary>
        public static byte[] StreamToByteArray(string fileName)
        {
            byte[] total_stream = new byte[0];
            using (Stream input = File.Open(fileName, FileMode.Open, FileAccess.Read))
            {
                int capacity = Convert.ToInt32(input.Length);
                total_stream = new byte[capacity];
                input.Read(total_stream, 0, capacity);
            }
            return total_stream;
        }

        /// <summary>
        /// Builds &lt;ZipName&gt;.zip in the download folder through BMExe.Action and returns its
        /// bytes under the name ZipName plus ".zip". After setProtocolClr and UploadPath,
        /// InitZipFiles is given the output path, each accepted path is added, and CreateZipFile
        /// writes the archive. Blank paths are skipped, and so are paths that neither exist nor
        /// contain "FOLDER_MARKER". If no archive file appears, null is returned.
        /// </summary>
        public static Model.clsZipFile createZip(string ZipName, params string[] vFileName)
        {
            string vZipOut = string.Format("{0}{1}.zip", bllBase.getDownloadPath(""), ZipName);
            if (File.Exists(vZipOut))
            {
                File.Delete(vZipOut);
            }


            string vDllName = "BMExe.dll";

            if (Environment.Is64BitOperatingSystem && Environment.Is64BitProcess)
                vDllName = "BMExeX64.dll";

            // Unlike ZipResult, there is no base-directory fallback here: the library is looked up
            // only under ApplicationPhysicalPath\bin.
            if (!File.Exists(HostingEnvironment.ApplicationPhysicalPath + "\\bin\\" + vDllName))
                throw new Exception("Json File not Found");
            var SrvFile = Assembly.LoadFile(HostingEnvironment.ApplicationPhysicalPath + "\\bin\\" + vDllName);
            object SrvObject = Activator.CreateInstance(SrvFile.GetType("BMExe.Action"));
            var vFuncList = SrvObject.GetType().GetMethods();
            var vProplist = SrvObject.GetType().GetProperties();
            bool lcUploadPath = (bool)Array.Find(vFuncList, x => x.Name == "setProtocolClr").Invoke(SrvObject, new object[] { "Block" });
            Array.Find(vProplist, x => x.Name == "UploadPath").SetValue(SrvObject, bllBase.getDownloadPath(""), null);
            Array.Find(vFuncList, x => x.Name == "InitZipFiles").Invoke(SrvObject, new object[] { vZipOut });
            foreach (string v1File in vFileName)
            {
                if (!string.IsNullOrEmpty(v1File) && (File.Exists(v1File) || v1File.Contains("FOLDER_MARKER")))
                {
                    // A path containing FOLDER_MARKER is handled as its containing folder.
                    // Example: "D:\data\reports\FOLDER_MARKER" gives the directory
                    // "D:\data\reports", whose last backslash segment is "reports". dir_root
                    // becomes "\reports" and PathRoot "D:\data\reports", and then
                    // AddFileFolder("FOLDER_ENTRY", false) is called.
                    if (v1File.Contains("FOLDER_MARKER"))
                    {
                        string[] vRootFolder = Path.GetDirectoryName(v1File).Split(new string[] { @"\" }, StringSplitOptions.None);
                        Array.Find(vProplist, x => x.Name == "dir_root").SetValue(SrvObject, @"\" + vRootFolder[vRootFolder.Length - 1], null);
                        Array.Find(vProplist, x => x.Name == "PathRoot").SetValue(SrvObject, Path.GetDirectoryName(v1File), null);
                        Array.Find(vFuncList, x => x.Name == "AddFileFolder").Invoke(SrvObject, new object[] { "FOLDER_ENTRY", false });
                    }
                    else
                    {
                        // Ordinary files are added one at a time with a second argument of true.
                        Array.Find(vFuncList, x => x.Name == "AddFile").Invoke(SrvObject, new object[] { v1File, true });
                    }
                }
            }
            // CreateZipFile runs once after all additions, and the archive is read back only if
            // the file then exists.
            var rt = Array.Find(vFuncList, x => x.Name == "CreateZipFile").Invoke(SrvObject, new object[] { });
            Model.clsZipFile mResultStream = null;
            if (File.Exists(vZipOut))
            {
                byte[] bytes = System.IO.File.ReadAllBytes(vZipOut);
                mResultStream = new Model.clsZipFile() { ZipName = string.Format("{0}.zip", ZipName), ZipStream = bytes };
            }

            return mResultStream;
        }
        /// <summary>
        /// Variant of createZip. With a non-blank RootFolder, dir_root and PathRoot are set for
        /// each path and the path is added with AddFileFolder(path, false). With a blank
        /// RootFolder, each path goes to AddFile(path, true).
        /// </summary>
        public static Model.clsZipFile createZipWithFolderPre(string ZipName, string RootFolder, params string[] vFileName)
        {
            string vZipOut = string.Format("{0}{1}.zip", bllBase.getDownloadPath(""), ZipName);
            if (File.Exists(vZipOut))
            {
                File.Delete(vZipOut);
            }


            string vDllName = "BMExe.dll";

            if (Environment.Is64BitOperatingSystem && Environment.Is64BitProcess)
                vDllName = "BMExeX64.dll";

            if (!File.Exists(HostingEnvironment.ApplicationPhysicalPath + "\\bin\\" + vDllName))
                throw new Exception("Json File not Found");
            var SrvFile = Assembly.LoadFile(HostingEnvironment.ApplicationPhysicalPath + "\\bin\\" + vDllName);
            object SrvObject = Activator.CreateInstance(SrvFile.GetType("BMExe.Action"));
            var vFuncList = SrvObject.GetType().GetMethods();
            var vProplist = SrvObject.GetType().GetProperties();
            bool lcUploadPath = (bool)Array.Find(vFuncList, x => x.Name == "setProtocolClr").Invoke(SrvObject, new object[] { "Block" });
            Array.Find(vProplist, x => x.Name == "UploadPath").SetValue(SrvObject, bllBase.getDownloadPath(""), null);
            Array.Find(vFuncList, x => x.Name == "InitZipFiles").Invoke(SrvObject, new object[] { vZipOut });
            foreach (string v1File in vFileName)
            {
                // A path is accepted when it exists or merely has a directory part, so paths that
                // do not exist yet still reach the library.
                if (!string.IsNullOrEmpty(v1File) && (File.Exists(v1File) || !string.IsNullOrWhiteSpace(Path.GetDirectoryName(v1File))))
                {
                    if (!string.IsNullOrWhiteSpace(RootFolder))
                    {
                        // Path.GetDirectoryName drops the last segment of RootFolder. Example:
                        // "D:\data\reports\" gives "D:\data\reports", so dir_root is "\reports";
                        // "D:\data\reports" gives "D:\data", so dir_root is "\data".
                        string[] vRootFolder = Path.GetDirectoryName(RootFolder).Split(new string[] { @"\" }, StringSplitOptions.None);
                        Array.Find(vProplist, x => x.Name == "dir_root").SetValue(SrvObject, @"\" + vRootFolder[vRootFolder.Length - 1], null);
                        Array.Find(vProplist, x => x.Name == "PathRoot").SetValue(SrvObject, Path.GetDirectoryName(RootFolder), null);
                        var reps = Array.Find(vFuncList, x => x.Name == "AddFileFolder").Invoke(SrvObject, new object[] { v1File, false });
                    }
                    else
                    {
                        var reps = Array.Find(vFuncList, x => x.Name == "AddFile").Invoke(SrvObject, new object[] { v1File, true });

                    }
                }
            }
            var rt = Array.Find(vFuncList, x => x.Name == "CreateZipFile").Invoke(SrvObject, new object[] { });
            Model.clsZipFile mResultStream = null;
            if (File.Exists(vZipOut))
            {
                FileStream fs = new FileStream(vZipOut, FileMode.Open, FileAccess.Read);
                BinaryReader br = new BinaryReader(fs);
                byte[] bytes = br.ReadBytes((Int32)fs.Length);
                mResultStream = new Model.clsZipFile() { ZipName = string.Format("{0}.zip", ZipName), ZipStream = bytes };
                fs.Close();
                br.Close();
            }

            return mResultStream;
        }

        /// <summary>
        /// Builds the archive like createZip but adds only paths that exist, with no folder
        /// handling, and returns just the name "&lt;ZipName&gt;.zip" without reading the file. The
        /// name is returned even if CreateZipFile wrote nothing, so callers must check the file on
        /// disk.
        /// </summary>
        public static string createZip(string ZipName, bool OptType, params string[] vFileName)
        {
            string vZipOut = string.Format("{0}{1}.zip", bllBase.getDownloadPath(""), ZipName);
            if (File.Exists(vZipOut))
            {
                File.Delete(vZipOut);
            }


            string vDllName = "BMExe.dll";

            if (Environment.Is64BitOperatingSystem && Environment.Is64BitProcess)
                vDllName = "BMExeX64.dll";

            if (!File.Exists(HostingEnvironment.ApplicationPhysicalPath + "\\bin\\" + vDllName))
                throw new Exception("Json File not Found");
            var SrvFile = Assembly.LoadFile(HostingEnvironment.ApplicationPhysicalPath + "\\bin\\" + vDllName);
            object SrvObject = Activator.CreateInstance(SrvFile.GetType("BMExe.Action"));
            var vFuncList = SrvObject.GetType().GetMethods();
            var vProplist = SrvObject.GetType().GetProperties();
            bool lcUploadPath = (bool)Array.Find(vFuncList, x => x.Name == "setProtocolClr").Invoke(SrvObject, new object[] { "Block" });
            Array.Find(vProplist, x => x.Name == "UploadPath").SetValue(SrvObject, bllBase.getDownloadPath(""), null);
            Array.Find(vFuncList, x => x.Name == "InitZipFiles").Invoke(SrvObject, new object[] { vZipOut });
            foreach (string v1File in vFileName)
            {
                if (!string.IsNullOrEmpty(v1File))
                {
                    if (File.Exists(v1File))
                    {
                        Array.Find(vFuncList, x => x.Name == "AddFile").Invoke(SrvObject, new object[] { v1File, true });
                    }
                }
            }
            var rt = Array.Find(vFuncList, x => x.Name == "CreateZipFile").Invoke(SrvObject, new object[] { });
            return string.Format("{0}.zip", ZipName);
        }
        #region :: File Compression :::
        /// <summary>
        /// Compresses a file in the application folder through BMExe.Action. Every exception is
        /// caught and reported as a clsZipFile whose ZipName holds error text and whose ZipStream
        /// is not set, so callers must inspect ZipName rather than catch. Compress is called first
        /// with &lt;name&gt;.fw and then with &lt;name&gt;.zip, procbf runs, and the .fw file is
        /// read back under the name &lt;lcFileName&gt;.zip.
        /// </summary>
        public static clsZipFile fnZipData(string lcFileName)
        {
            bool lcUploadPath = false;
            FileStream fs = null;
            BinaryReader br = null;
            byte[] bytes = null;
            string lcZipFileOut = null;
            try
            {
                string vDllName = "BMExe.dll";

                if (Environment.Is64BitOperatingSystem && Environment.Is64BitProcess)
                    vDllName = "BMExeX64.dll";

                if (!File.Exists(HostingEnvironment.ApplicationPhysicalPath + "\\bin\\" + vDllName))
                    throw new Exception("Json File not Found");


                var SrvFile = Assembly.LoadFile(HostingEnvironment.ApplicationPhysicalPath + "\\bin\\" + vDllName);
                object SrvObject = Activator.CreateInstance(SrvFile.GetType("BMExe.Action"));
                var vFuncList = SrvObject.GetType().GetMethods();
                var vProplist = SrvObject.GetType().GetProperties();
                lcUploadPath = (bool)Array.Find(vFuncList, x => x.Name == "setProtocolClr").Invoke(SrvObject, new object[] { "Block" });
                // The verbatim string @"\\" is two backslashes, so UploadPath ends with a doubled
                // separator after ApplicationPhysicalPath.
                Array.Find(vProplist, x => x.Name == "UploadPath").SetValue(SrvObject, HostingEnvironment.ApplicationPhysicalPath + @"\\", null);

                // setProtocolClr must return true for any compression to happen; false yields the
                // error-named result in the else branch.
                if (lcUploadPath == true)
                {

                    lcZipFileOut = bllBase.PathCombine(HostingEnvironment.ApplicationPhysicalPath + @"\", lcFileName);

                    var rt = Array.Find(vFuncList, x => x.Name == "Compress").Invoke(SrvObject, new object[] { lcZipFileOut + ".fw" });
                    string vranValue = Convert.ToString(Array.Find(vProplist, x => x.Name == "ranValue").GetValue(SrvObject)).Replace(((char)34).ToString(), "");
                    // The same ranValue test as in ZipResult chooses between the one-argument and
                    // two-argument Compress calls.
                    if (Convert.ToInt32(vranValue) < 9410)
                        Array.Find(vFuncList, x => x.Name == "Compress").Invoke(SrvObject, new object[] { lcZipFileOut + ".zip" });
                    else
                        Array.Find(vFuncList, x => x.Name == "Compress").Invoke(SrvObject, new object[] { lcZipFileOut + ".zip", false });
                    var rst = Array.Find(vFuncList, x => x.Name == "procbf").Invoke(SrvObject, new object[] { });
                }
                else
                {
                    return new Model.clsZipFile() { ZipName = " uAldeRia.dal; :: Set Protocal failed " };
                }

                // Success is judged only by the .fw file existing; the .zip path is not checked.
                if (File.Exists(lcZipFileOut + ".fw"))
                {
                    fs = new FileStream(lcZipFileOut + ".fw", FileMode.Open, FileAccess.Read);
                    br = new BinaryReader(fs);
                    bytes = br.ReadBytes((Int32)fs.Length);
                    Model.clsZipFile mResultStream = new Model.clsZipFile() { ZipName = lcFileName + ".zip", ZipStream = bytes };
                    fs.Close();
                    br.Close();
                    bytes = null;

                    return mResultStream;

                }
                else
                {
                    return new Model.clsZipFile() { ZipName = " Zip Failed " };
                }
            }
            catch (Exception ex)
            {
                return new Model.clsZipFile() { ZipName = " uAldeRia.dal; :: Error in Compress " + ex.Message };
            }
        }

        /// <summary>
        /// Like fnZipData, but it works in lcPath and uses lcFileExt in place of ".zip" for the
        /// second Compress call and for the returned name. When the .fw file is missing, ZipName
        /// combines "Zip Failed :" with the library's ErrString property. A null lcPath throws at
        /// Trim and comes back as an "Error " result.
        /// </summary>
        public static clsZipFile fnZipDataPath(string lcFileName, string lcPath, string lcFileExt)
        {
            bool lcUploadPath = false;
            FileStream fs = null;
            BinaryReader br = null;
            byte[] bytes = null;
            string lcZipFileOut = null;
            try
            {
                // Example: a path of only spaces is blank after Trim and is replaced by the
                // application folder followed by a backslash.
                if (lcPath.Trim() == "") lcPath = HostingEnvironment.ApplicationPhysicalPath + @"\";
                string vDllName = "BMExe.dll";

                if (Environment.Is64BitOperatingSystem && Environment.Is64BitProcess)
                    vDllName = "BMExeX64.dll";

                if (!File.Exists(HostingEnvironment.ApplicationPhysicalPath + "\\bin\\" + vDllName))
                    throw new Exception("Json File not Found");


                var SrvFile = Assembly.LoadFile(HostingEnvironment.ApplicationPhysicalPath + "\\bin\\" + vDllName);
                object SrvObject = Activator.CreateInstance(SrvFile.GetType("BMExe.Action"));
                var vFuncList = SrvObject.GetType().GetMethods();
                var vProplist = SrvObject.GetType().GetProperties();
                lcUploadPath = (bool)Array.Find(vFuncList, x => x.Name == "setProtocolClr").Invoke(SrvObject, new object[] { "Block" });
                Array.Find(vProplist, x => x.Name == "UploadPath").SetValue(SrvObject, lcPath, null);

                if (lcUploadPath == true)
                {

                    lcZipFileOut = bllBase.PathCombine(lcPath, lcFileName);

                    var rt = Array.Find(vFuncList, x => x.Name == "Compress").Invoke(SrvObject, new object[] { lcZipFileOut + ".fw" });
                    string vranValue = Convert.ToString(Array.Find(vProplist, x => x.Name == "ranValue").GetValue(SrvObject)).Replace(((char)34).ToString(), "");
                    if (Convert.ToInt32(vranValue) < 9410)
                        Array.Find(vFuncList, x => x.Name == "Compress").Invoke(SrvObject, new object[] { lcZipFileOut + lcFileExt });
                    else
                        Array.Find(vFuncList, x => x.Name == "Compress").Invoke(SrvObject, new object[] { lcZipFileOut + lcFileExt, false });
                    var rst = Array.Find(vFuncList, x => x.Name == "procbf").Invoke(SrvObject, new object[] { });
                }
                else
                {
                    return new Model.clsZipFile() { ZipName = "Compress Failed" };
                }

                if (File.Exists(lcZipFileOut + ".fw"))
                {
                    fs = new FileStream(lcZipFileOut + ".fw", FileMode.Open, FileAccess.Read);
                    br = new BinaryReader(fs);
                    bytes = br.ReadBytes((Int32)fs.Length);
                    Model.clsZipFile mResultStream = new Model.clsZipFile() { ZipName = lcFileName + lcFileExt, ZipStream = bytes };
                    fs.Close();
                    br.Close();
                    bytes = null;

                    return mResultStream;

                }
                else
                {
                    bytes = null;
                    fs = null;
                    br = null;
                    return new Model.clsZipFile() { ZipName = "Zip Failed :" + (string)Array.Find(vProplist, x => x.Name == "ErrString").GetValue(SrvObject, null) };
                }
            }
            catch (Exception ex)
            {
                return new Model.clsZipFile() { ZipName = "Error " + ex.Message };
            }
        }

        /// <summary>
        /// Builds one archive from several files in the download folder and returns it under a
        /// generated alias. Compress is given the .fw output path, each non-blank name is added
        /// with AddFile, CreateZipFile writes the archive, and the .fw file is read back. As in
        /// fnZipData, failures come back as a clsZipFile whose ZipName holds the error text.
        /// </summary>
        public static clsZipFile fnZipDataParam(params object[] lcFileName)
        {
            bool lcUploadPath = false;
            FileStream fs = null;
            BinaryReader br = null;
            byte[] bytes = null;
            string lcZipFileOut = null;
            string lcFileExt = null;
            string vAliasName = null;
            try
            {
                string vDllName = "BMExe.dll";

                if (Environment.Is64BitOperatingSystem && Environment.Is64BitProcess)
                    vDllName = "BMExeX64.dll";

                if (!File.Exists(HostingEnvironment.ApplicationPhysicalPath + "\\bin\\" + vDllName))
                    throw new Exception("Json File not Found");

                var SrvFile = Assembly.LoadFile(HostingEnvironment.ApplicationPhysicalPath + "\\bin\\" + vDllName);
                object SrvObject = Activator.CreateInstance(SrvFile.GetType("BMExe.Action"));
                var vFuncList = SrvObject.GetType().GetMethods();
                var vProplist = SrvObject.GetType().GetProperties();
                lcUploadPath = (bool)Array.Find(vFuncList, x => x.Name == "setProtocolClr").Invoke(SrvObject, new object[] { "Block" });
                Array.Find(vProplist, x => x.Name == "UploadPath").SetValue(SrvObject, HostingEnvironment.ApplicationPhysicalPath + @"\", null);

                // Only the first argument is checked, so fnZipDataParam(list) uses list's items as
                // the names. With no arguments, lcFileName[0] throws IndexOutOfRangeException and
                // the catch returns an "Error " result.
                if (lcFileName[0] is ArrayList) lcFileName = ((ArrayList)lcFileName[0]).ToArray();
                if (lcUploadPath == true)
                {
                    // The alias is the first five characters of a new GUID, an underscore, and
                    // today's date as two-digit day, abbreviated month name and four-digit year.
                    // The month name follows the current culture. The returned ZipName is this
                    // alias with no extension.
                    vAliasName = Guid.NewGuid().ToString().Substring(0, 5) + "_" + DateTime.Today.ToString("ddMMMyyyy");
                    lcZipFileOut = bllBase.PathCombine(bllBase.getDownloadPath(""), vAliasName + ".fw");
                    var rt = Array.Find(vFuncList, x => x.Name == "Compress").Invoke(SrvObject, new object[] { lcZipFileOut });

                    for (int intItem = 0; intItem <= lcFileName.Length - 1; intItem++)
                    {
                        // Blank names are skipped. A null argument makes ToString throw, which the
                        // catch turns into an "Error " result.
                        if (lcFileName[intItem].ToString().Trim() != "")
                        {
                            lcFileExt = bllBase.PathCombine(bllBase.getDownloadPath(""), Convert.ToString(lcFileName[intItem]));
                            // ranValue is read again for every file and decides whether AddFile
                            // gets one argument or an extra false.
                            string vranValue = Convert.ToString(Array.Find(vProplist, x => x.Name == "ranValue").GetValue(SrvObject)).Replace(((char)34).ToString(), "");
                            if (Convert.ToInt32(vranValue) < 9410)
                                Array.Find(vFuncList, x => x.Name == "AddFile").Invoke(SrvObject, new object[] { lcFileExt });
                            else
                                Array.Find(vFuncList, x => x.Name == "AddFile").Invoke(SrvObject, new object[] { lcFileExt, false });
                        }
                    }

                    var rsts = Array.Find(vFuncList, x => x.Name == "CreateZipFile").Invoke(SrvObject, new object[] { });
                }
                else
                {
                    return new Model.clsZipFile() { ZipName = "Compress Failed" };
                }

                if (File.Exists(lcZipFileOut))
                {
                    fs = new FileStream(lcZipFileOut, FileMode.Open, FileAccess.Read);
                    br = new BinaryReader(fs);
                    bytes = br.ReadBytes((Int32)fs.Length);
                    Model.clsZipFile mResultStream = new Model.clsZipFile() { ZipName = vAliasName, ZipStream = bytes };
                    fs.Close();
                    br.Close();
                    bytes = null;

                    return mResultStream;
                }
                else
                {
                    bytes = null;
                    fs = null;
                    br = null;
                    return new Model.clsZipFile() { ZipName = "Zip Failed :" + (string)Array.Find(vProplist, x => x.Name == "ErrString").GetValue(SrvObject, null) };
                }
            }
            catch (Exception ex)
            {
                return new Model.clsZipFile() { ZipName = "Error " + ex.Message };
            }
        }
        #endregion

        #region :: File Zip from ints etc
        /// <summary>
        /// Follows the same sequence as ZipResult but only writes the archive and returns its name
        /// "&lt;guid&gt;.zip", relative to the download folder. The bytes are not read back and the
        /// temporary .fw file stays on disk. The library path is ApplicationPhysicalPath + "bin\",
        /// which relies on that path ending with a separator.
        /// </summary>
        public static string WriteZip(byte[] vResult)
        {
            string PathBase = bllBase.getDownloadPath("");

            try
            {
                string vFileName = Guid.NewGuid().ToString();
                string vExe = ".fw";
                string vFileZip = PathBase + vFileName + vExe;
                string vFileOut = string.Format("{0}{1}.zip", PathBase, vFileName);
                if (File.Exists(vFileZip))
                {
                    File.Delete(vFileZip);
                }
                File.WriteAllBytes(vFileZip, vResult);

                string vDllName = "BMExe.dll";

                if (Environment.Is64BitOperatingSystem && Environment.Is64BitProcess)
                    vDllName = "BMExeX64.dll";

                if (!File.Exists(HostingEnvironment.ApplicationPhysicalPath + @"bin\" + vDllName))
                    throw new Exception("Json File not Found");

                var SrvFile = Assembly.LoadFile(HostingEnvironment.ApplicationPhysicalPath + @"bin\" + vDllName);
                object SrvObject = Activator.CreateInstance(SrvFile.GetType("BMExe.Action"));
                var vFuncList = SrvObject.GetType().GetMethods();
                var vProplist = SrvObject.GetType().GetProperties();
                Array.Find(vFuncList, x => x.Name == "setProtocolClr").Invoke(SrvObject, new object[] { "Block" });
                Array.Find(vProplist, x => x.Name == "UploadPath").SetValue(SrvObject, PathBase, null);
                Array.Find(vFuncList, x => x.Name == "Uncompress").Invoke(SrvObject, new object[] { vFileOut });
                string vranValue = Convert.ToString(Array.Find(vProplist, x => x.Name == "ranValue").GetValue(SrvObject)).Replace(((char)34).ToString(), "");

                if (Convert.ToInt32(vranValue) < 9410)
                {

                    Array.Find(vFuncList, x => x.Name == "Compress").Invoke(SrvObject, new object[] { vFileZip });
                }
                else
                {
                    Array.Find(vFuncList, x => x.Name == "Compress").Invoke(SrvObject, new object[] { vFileZip, false });
                }
                Array.Find(vFuncList, x => x.Name == "procbf").Invoke(SrvObject, new object[] { });

                return string.Format("{0}.zip", vFileName);
            }
            catch (Exception ex)
            {
                string lcErrStackTrace = string.Empty;

                // The error path matches ZipResult's: a trimmed stack trace, a message naming
                // WriteZip, an overwritten ZipResultError.txt and a new Exception.
                if (Regex.IsMatch(ex.StackTrace, @" in ") && Regex.Match(ex.StackTrace, @" in ").Index > 0)
                {
                    lcErrStackTrace = ex.StackTrace.Substring(Regex.Match(ex.StackTrace, @" in ").Index + 6);
                }

                string errmsg = "Error : " + ex.Message + Environment.NewLine +
                "Function : " + System.Reflection.MethodBase.GetCurrentMethod().Name + ". " + lcErrStackTrace;

                File.WriteAllText(PathBase + "ZipResultError.txt", errmsg);

                throw new Exception(errmsg);
            }
        }

        #endregion
        #region :: Unzip11 ::

        /// <summary>
        /// Adds files to an archive in the download folder. An existing file named ZipName is
        /// opened with InitZipFiles; otherwise newZipFiles starts one. Every non-blank path goes to
        /// AddFile(path, true) without an existence check, then CreateZipFile writes the archive
        /// and it is read back. Example: ZipName "batch" uses the file "&lt;download&gt;batch" on
        /// disk and returns the name "batch.zip".
        /// </summary>
        public static Model.clsZipFile AppendZip(string ZipName, params string[] vFileName)
        {
            string vZipFile = string.Format(@"{0}{1}", bllBase.getDownloadPath(""), ZipName);

            string vDllName = "BMExe.dll";

            if (Environment.Is64BitOperatingSystem && Environment.Is64BitProcess)
                vDllName = "BMExeX64.dll";

            if (!File.Exists(HostingEnvironment.ApplicationPhysicalPath + "\\bin\\" + vDllName))
                throw new Exception("Json File not Found");
            var SrvFile = Assembly.LoadFile(HostingEnvironment.ApplicationPhysicalPath + "\\bin\\" + vDllName);
            object SrvObject = Activator.CreateInstance(SrvFile.GetType("BMExe.Action"));
            var vFuncList = SrvObject.GetType().GetMethods();
            var vProplist = SrvObject.GetType().GetProperties();
            bool lcUploadPath = (bool)Array.Find(vFuncList, x => x.Name == "setProtocolClr").Invoke(SrvObject, new object[] { "Block" });
            Array.Find(vProplist, x => x.Name == "UploadPath").SetValue(SrvObject, bllBase.getDownloadPath(""), null);
            if (File.Exists(vZipFile))
            {
                var rtssz = Array.Find(vFuncList, x => x.Name == "InitZipFiles").Invoke(SrvObject, new object[] { vZipFile });
            }
            else
            {
                var rts = Array.Find(vFuncList, x => x.Name == "newZipFiles").Invoke(SrvObject, new object[] { vZipFile });
            }
            foreach (string v1File in vFileName)
            {
                if (!string.IsNullOrEmpty(v1File))
                {
                    Array.Find(vFuncList, x => x.Name == "AddFile").Invoke(SrvObject, new object[] { v1File, true });
                }

            }
            var rt = Array.Find(vFuncList, x => x.Name == "CreateZipFile").Invoke(SrvObject, new object[] { });
            Model.clsZipFile mResultStream = null;
            if (File.Exists(vZipFile))
            {
                FileStream fs = new FileStream(vZipFile, FileMode.Open, FileAccess.Read);
                BinaryReader br = new BinaryReader(fs);
                byte[] bytes = br.ReadBytes((Int32)fs.Length);
                mResultStream = new Model.clsZipFile() { ZipName = string.Format("{0}.zip", ZipName), ZipStream = bytes };
                fs.Close();
                br.Close();
            }

            return mResultStream;
        }

        /// <summary>
        /// Extracts an archive through BMExe.Action and returns nothing; the results are the files
        /// on disk. The target directory defaults to the archive's own folder. The call order is
        /// setProtocolClr, then SetPass only when Password is not blank, then UploadPath,
        /// Uncompress with the archive path, SetUnzipDir and finally procbf.
        /// </summary>
        public static void UnZip(string mZipFileLocation, string UnzipDir = "", string Password = "")
        {


            if (!File.Exists(mZipFileLocation))
                throw new Exception("Zip File Not Found");
            if (string.IsNullOrWhiteSpace(UnzipDir))
                UnzipDir = Path.GetDirectoryName(mZipFileLocation);

            string vDllName = "BMExe.dll";

            if (Environment.Is64BitOperatingSystem && Environment.Is64BitProcess)
                vDllName = "BMExeX64.dll";

            if (!File.Exists(HostingEnvironment.ApplicationPhysicalPath + "\\bin\\" + vDllName))
                throw new Exception("Json File not Found");
            var SrvFile = Assembly.LoadFile(HostingEnvironment.ApplicationPhysicalPath + "\\bin\\" + vDllName);
            object SrvObject = Activator.CreateInstance(SrvFile.GetType("BMExe.Action"));
            var vFuncList = SrvObject.GetType().GetMethods();
            var vProplist = SrvObject.GetType().GetProperties();
            bool lcUploadPath = (bool)Array.Find(vFuncList, x => x.Name == "setProtocolClr").Invoke(SrvObject, new object[] { "Block" });
            if (!string.IsNullOrWhiteSpace(Password))
            {
                var rt = Array.Find(vFuncList, x => x.Name == "SetPass").Invoke(SrvObject, new object[] { Password });
            }
            Array.Find(vProplist, x => x.Name == "UploadPath").SetValue(SrvObject, bllBase.getDownloadPath(""), null);
            var rtssz = Array.Find(vFuncList, x => x.Name == "Uncompress").Invoke(SrvObject, new object[] { mZipFileLocation });
            var rtsdir = Array.Find(vFuncList, x => x.Name == "SetUnzipDir").Invoke(SrvObject, new object[] { UnzipDir });
            var rtvgw = Array.Find(vFuncList, x => x.Name == "procbf").Invoke(SrvObject, new object[] { });
        }
        /// <summary>
        /// Extracts every file entry of a zip on disk with SharpZipLib into locDir, or into the
        /// download folder when locDir is blank, and returns the full paths written in archive
        /// order. Directory entries are skipped, but each file's parent folders are created as
        /// needed. A non-blank password is set before any entry is read, and File.Create overwrites
        /// existing files of the same name.
        /// </summary>
        public static List<string> ExtractZipFile(string zipFilePath, string locDir = "", string _Password = "")
        {
            ZipFile zf = null;

            try
            {
                FileStream fs = File.OpenRead(zipFilePath);
                zf = new ZipFile(fs);
                string archieve = bllBase.getDownloadPath("");

                if (!string.IsNullOrWhiteSpace(locDir))
                {
                    archieve = locDir;
                }

                List<string> extractedFile = new List<string>();

                if (!string.IsNullOrWhiteSpace(_Password))
                    zf.Password = _Password;
                foreach (ZipEntry zipEntry in zf)
                {
                    if (!zipEntry.IsFile)
                    {
                        continue; // Ignore directories
                    }
                    String entryFileName = zipEntry.Name;

                    byte[] buffer = new byte[4096];     // 4K is optimum
                    Stream zipStream = zf.GetInputStream(zipEntry);

                    String fullZipToPath = bllBase.PathCombine(archieve, entryFileName);
                    // Each entry's combined path must resolve inside the target folder, so a name
                    // with ".." segments cannot write elsewhere. The first such entry stops
                    // extraction, and files written before it stay on disk.
                    if (!IsWithinFolder(archieve, fullZipToPath))
                        throw new Exception("Zip entry path is outside the extraction folder: " + entryFileName);
                    extractedFile.Add(fullZipToPath);
                    string directoryName = Path.GetDirectoryName(fullZipToPath);
                    if (directoryName.Length > 0)
                        Directory.CreateDirectory(directoryName);

                    using (FileStream streamWriter = File.Create(fullZipToPath))
                    {
                        StreamUtils.Copy(zipStream, streamWriter, buffer);
                    }
                }
                return extractedFile;
            }
            catch (Exception err)
            {
                throw err;
            }
            finally
            {
                if (zf != null)
                {
                    // Setting IsStreamOwner before Close makes Close also dispose the FileStream
                    // opened above. The archive file is therefore released on success and on
                    // failure alike.
                    zf.IsStreamOwner = true; // Makes close also shut the underlying stream
                    zf.Close(); // Ensure we release resources
                }
            }
        }

        /// <summary>
        /// Resolves both paths to absolute form and checks, ignoring case, that path starts with
        /// the base folder; an empty base means the current directory. A separator is appended to
        /// the root first so a sibling folder with the same prefix does not match. Example: base
        /// "C:\out" becomes "C:\out\". "C:\out\a\b.txt" passes, "C:\out2\b.txt" fails, and
        /// "C:\out\..\x.txt" resolves to "C:\x.txt" and fails.
        /// </summary>
        private static bool IsWithinFolder(string baseDir, string path)
        {
            string root = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()) && !root.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
                root += Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
        #endregion


    }
}
