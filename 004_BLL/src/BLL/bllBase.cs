/*
 * Static helpers for business-layer code. They turn database column values that may be DBNull or
 * blank into typed values with fallbacks. They read settings from a per-user store before falling
 * back to appSettings, and build paths one level above AppDomain.CurrentDomain.BaseDirectory. They
 * also write plain and error logs, encrypt or decrypt files with DES, and mask identifiers with
 * regular expressions. WriteLog, WriteErrorLog and getBackUp take their target paths from
 * getDownloadPath, CreateErrorLogFile and getDirPath, and the only shared state is the Random used
 * by getFileName.
 */
using Serialization;

using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.Hosting;
using System.Xml.Serialization;

using System.Diagnostics;
using System.Configuration;
using Model;

namespace BLL
{
    public partial class bllBase
    {
        /// <summary>
        /// Windows LogonUser from advapi32. The token comes back through the ref argument, and
        /// SetLastError lets a caller read the Win32 error code after a false return.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern bool LogonUser(string Username, string Domain, string Password, int LogonType, int LogonProvider, ref IntPtr Token);

        /// <summary>
        /// One instance for the process, so calls made in quick succession draw from one sequence
        /// instead of each reseeding from the clock.
        /// </summary>
        private static readonly Random rnd = new Random();

        public static void DecryptFile(string SourceFile, string DestFile, string key)
        {
            try
            {
                DESCryptoServiceProvider DES = new DESCryptoServiceProvider();
               
                // The key is padded with spaces to 8 characters and ASCII-encoded, because DES
                // takes exactly 8 bytes; a key longer than 8 characters yields more bytes and the
                // Key setter rejects it. The same bytes serve as the IV, matching EncryptFile so
                // the pair round-trips.
                DES.Key = ASCIIEncoding.ASCII.GetBytes(key.PadRight(8, ' '));
                DES.IV = ASCIIEncoding.ASCII.GetBytes(key.PadRight(8, ' '));


                // Padding is checked when the decrypting stream reaches the end, so a wrong key
                // usually surfaces as a CryptographicException from CopyTo or Close.
                CryptoStream cs = new CryptoStream(new FileStream(SourceFile, FileMode.Open, FileAccess.Read), DES.CreateDecryptor(DES.Key, DES.IV), CryptoStreamMode.Read);
                // The destination is created or truncated before any data is decrypted, so a
                // failed decrypt can leave an empty or partial file.
                FileStream fsOut = new FileStream(DestFile, FileMode.Create, FileAccess.Write);
                cs.CopyTo(fsOut);
                // Closing the CryptoStream also closes the source FileStream it wraps.
                cs.Close();
                fsOut.Close();


            }
            catch (Exception ex)
            {
                // The bare throw keeps the original stack trace for the caller after the console
                // write.
                Console.WriteLine(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Inverse of DecryptFile, using the same space-padded key as both key and IV, so a file
        /// written here reads back with DecryptFile and the same key string.
        /// </summary>
        public static void EncryptFile(string sourceFile, string destFile, string key)
        {
            using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
            {
                byte[] keyBytes = ASCIIEncoding.ASCII.GetBytes(key.PadRight(8, ' '));
                byte[] ivBytes = ASCIIEncoding.ASCII.GetBytes(key.PadRight(8, ' '));

                des.Key = keyBytes;
                des.IV = ivBytes;

                ICryptoTransform encryptor = des.CreateEncryptor(des.Key, des.IV);

                // Disposal runs in reverse order: the CryptoStream goes first and flushes its
                // final padded block into fsOutput before fsOutput closes.
                using (FileStream fsInput = new FileStream(sourceFile, FileMode.Open, FileAccess.Read))
                using (FileStream fsOutput = new FileStream(destFile, FileMode.Create, FileAccess.Write))
                using (CryptoStream cryptoStream = new CryptoStream(fsOutput, encryptor, CryptoStreamMode.Write))
                {
                    // The whole source is read into one buffer sized to the file length, so memory
                    // use equals the file size.
                    byte[] bytes = new byte[fsInput.Length];
                    int read = fsInput.Read(bytes, 0, bytes.Length);
                    cryptoStream.Write(bytes, 0, bytes.Length);
                }
            }
        }
   
        /// <summary>
        /// Blank paths are ignored rather than passed to Directory.CreateDirectory, and an existing
        /// folder is left alone.
        /// </summary>
        public static void FolderCreater(string fileFolderPath)
        {
            if (!string.IsNullOrWhiteSpace(fileFolderPath))
            {
                if (!Directory.Exists(fileFolderPath))
                {
                    Directory.CreateDirectory(fileFolderPath);
                }
            }
        }
        /// <summary>
        /// Produces the "Y"/"N" form that StringToBool reads back.
        /// </summary>
        public static string BooltoString(bool Val)
        {
            if (Val)
                return "Y";
            else
                return "N";
        }
        /// <summary>
        /// Returns the trimmed text of a column value. Null, DBNull and whitespace-only values
        /// become "" when Nullval is true and a single space when it is false. Example: "  AB "
        /// gives "AB", and DBNull with Nullval false gives " ".
        /// </summary>
        public static string String(object ColumnValue, bool Nullval = true)
        {
            return Convert.ToString(ColumnValue).Trim() == string.Empty || ColumnValue == DBNull.Value ? (Nullval ? string.Empty : " ") : Convert.ToString(ColumnValue).Trim();
        }
        public static bool StringToBool(object ColumnValue, bool Nullval = true)
        {
            // Same normalisation as String. Only an exact, case-sensitive "Y" after trimming
            // yields true, so "y", "Yes" and blank all give false.
            string vColumnValue = Convert.ToString(ColumnValue).Trim() == string.Empty || ColumnValue == DBNull.Value ? (Nullval ? string.Empty : " ") : Convert.ToString(ColumnValue).Trim();

            switch (vColumnValue)
            {
                case "Y":
                    return true;
                default:
                    return false;
            }
        }
        /// <summary>
        /// Returns the greatest FYearBrief from FinancialYear.xml. With an inferred schema the
        /// column is text, so the descending sort is in string order.
        /// </summary>
        public static string getCurFinYear()
        {
            DataTable DTFYear = new DataTable();
            // The file name is appended straight onto the physical path. A missing file makes
            // ReadXml throw instead of reaching the fallback.
            DTFYear.ReadXml(string.Format(@"{0}FinancialYear.xml", HostingEnvironment.ApplicationPhysicalPath));
            DataView dvFYear = DTFYear.DefaultView;
            dvFYear.Sort = "FYearBrief DESC";
            DTFYear = dvFYear.ToTable();
            if (DTFYear != null && DTFYear.Rows.Count > 0)
                return Convert.ToString(DTFYear.Rows[0]["FYearBrief"]);
            // Reached only when the file has no rows. Passing no user means only appSettings is
            // consulted.
            return WebConfigVal(null, "DefaultFinancialYear");
        }

        /// <summary>
        /// For a user with non-blank UserName and Password, the value is first requested from
        /// DAL.dalLDClassLibrary.getWebConfigColl. If that gives nothing, or no usable user was
        /// passed, the appSettings entry is used. Returns "" when neither source has a non-blank
        /// value.
        /// </summary>
        public static string WebConfigVal(modUser currUser, string _jparam)
        {
            string _jRetval = string.Empty;
            if(currUser!=null)
            {
                
                    if (!string.IsNullOrWhiteSpace(currUser.UserName) && !string.IsNullOrWhiteSpace(currUser.Password))
                    {
                        
                        _jRetval = new DAL.dalLDClassLibrary(currUser).getWebConfigColl(_jparam);
                        
                    }
                
            }

            // The appSettings value replaces the result only when it is non-blank, so a blank
            // entry still gives "".
            if (string.IsNullOrWhiteSpace(_jRetval) && string.IsNullOrWhiteSpace(_jRetval) && ConfigurationManager.AppSettings[_jparam] != null && !string.IsNullOrWhiteSpace(ConfigurationManager.AppSettings[_jparam]))
            {
                _jRetval = ConfigurationManager.AppSettings[_jparam];
            }
            return _jRetval;
        }
        /// <summary>
        /// Reads appSettings only, never the per-user store; a missing or blank key gives "".
        /// </summary>
        public static string WebConfigDirectVal(string _jparam)
        {
            string _jRetval = string.Empty;

            if ( ConfigurationManager.AppSettings[_jparam] != null && !string.IsNullOrWhiteSpace(ConfigurationManager.AppSettings[_jparam]))
                return ConfigurationManager.AppSettings[_jparam];

            return _jRetval;
        }

        /// <summary>
        /// Swaps the three placeholder tokens in a SQL fragment for column names. When TableAlias
        /// is "EX" in any case the names are bare; otherwise they are bracketed dotted names.
        /// Example: "#EXTRDINGCYCLE#=1" with alias "ex" becomes "ExchangeSegment=1". A null
        /// TableAlias throws on ToUpper.
        /// </summary>
        public static string ClearExchConvert(string SettleSt, string TableAlias)
        {
            string _jRetval = SettleSt;
            if (TableAlias.ToUpper() == "EX")
            {
                _jRetval = _jRetval.Replace("#EXCLRNGDET#", "ExClrngSettlementNo");
                _jRetval = _jRetval.Replace("#EXTRDINGCYCLE#", "ExchangeSegment");
                _jRetval = _jRetval.Replace("#EXCLRSETTCYCLE#", "ExSettlementCycle");
            }
            else
            {
                _jRetval = _jRetval.Replace("#EXTRDINGCYCLE#", "[Exch.ExchangeSegment]");
                _jRetval = _jRetval.Replace("#EXCLRNGDET#", "[Exch.ExClrngSettlementNo]");
                _jRetval = _jRetval.Replace("#EXCLRSETTCYCLE#", "[Exch.ExSettlementCycle]");
            }
            return _jRetval;
        }

        /// <summary>
        /// Trims and title-cases through TitleCaseString; null, DBNull and blank values give "".
        /// </summary>
        public static string StringPropCase(object ColumnValue)
        {
            return Convert.ToString(ColumnValue).Trim() == string.Empty || ColumnValue == DBNull.Value ? string.Empty : TitleCaseString(Convert.ToString(ColumnValue).Trim()); ;
        }

        /// <summary>
        /// True only when the XMLWriteOnOff setting is exactly "ON", case-sensitive.
        /// </summary>
        public static bool WriteXmlFlag()
        {
           if(WebConfigDirectVal("XMLWriteOnOff")== "ON")
                return true;

            return false;
        }
        /// <summary>
        /// Upper-cases the first letter of each space-separated word and lower-cases the rest,
        /// using the current culture. Blank input and the literal "(None)" come back unchanged.
        /// Empty pieces from repeated spaces are kept, so "hELLO  wORLD" becomes "Hello  World".
        /// </summary>
        public static string TitleCaseString(string thestring)
        {
            if (string.IsNullOrWhiteSpace(thestring) || thestring == "(None)" || thestring == null)
                return thestring;
            else
                return string.Join(" ", thestring.Split(' ').Select(x => x.Length == 0 ? x : x.Substring(0, 1).ToUpper() + x.Substring(1).ToLower()).ToArray());
        }
        /// <summary>
        /// With SameVal true the text is returned untouched. With SameVal false, a value of exactly
        /// 10 characters is returned as is, because length 10 is tested before trimming. Any other
        /// length is trimmed and given one trailing space, so "AB" gives "AB ". Null and
        /// whitespace-only values come back as Convert.ToString gives them.
        /// </summary>
        public static string StringWithoutTrim(object ColumnValue, bool SameVal = true)
        {
            if (!string.IsNullOrWhiteSpace(Convert.ToString(ColumnValue)))
            {
                if (SameVal)
                    return Convert.ToString(ColumnValue);
                else if (Convert.ToString(ColumnValue).Length == 10)
                    return Convert.ToString(ColumnValue).Trim();
                else
                {
                    return Convert.ToString(ColumnValue).Trim() + " ";
                }
            }
            return Convert.ToString(ColumnValue);
        }

        /// <summary>
        /// Null, DBNull and blank values give 0. Anything else goes through Convert.ToInt16, which
        /// throws on non-numeric text and on values outside -32768 to 32767.
        /// </summary>
        public static short IntShort(object ColumnValue)
        {
            return (short)(Convert.ToString(ColumnValue).Trim() == string.Empty || ColumnValue == DBNull.Value ? 0 : Convert.ToInt16(ColumnValue));
        }

        /// <summary>
        /// Same rule with Convert.ToInt32. Text with a decimal point, such as "1.5", throws
        /// FormatException rather than rounding.
        /// </summary>
        public static int Int32(object ColumnValue)
        {
            return Convert.ToString(ColumnValue).Trim() == string.Empty || ColumnValue == DBNull.Value ? 0 : Convert.ToInt32(ColumnValue);
        }

        /// <summary>
        /// Same rule for 64-bit values.
        /// </summary>
        public static long Int64(object ColumnValue)
        {
            return Convert.ToString(ColumnValue).Trim() == string.Empty || ColumnValue == DBNull.Value ? 0 : Convert.ToInt64(ColumnValue);
        }
        /// <summary>
        /// A byte array passes the blank test because its string form is the type name. Any other
        /// non-blank value fails the cast with InvalidCastException.
        /// </summary>
        public static byte[] Byte(object ColumnValue)
        {
            return Convert.ToString(ColumnValue).Trim() == string.Empty || ColumnValue == DBNull.Value ? null : (byte[])ColumnValue;
        }
        /// <summary>
        /// Any conversion failure returns 0 instead of throwing, so "abc" gives 0, and parsing
        /// follows the current culture.
        /// </summary>
        public static double Double(object ColumnValue)
        {
            try
            {
                return Convert.ToString(ColumnValue).Trim() == string.Empty || ColumnValue == DBNull.Value ? 0 : Convert.ToDouble(ColumnValue);
            }
            catch (Exception)
            {
                return 0;
            }
        }
        public static double DoubleTest(object ColumnValue)
        {
            try
            {
                double value = 0;
                return value;
            }
            catch (Exception)
            {
                return 0;
            }
        }
        /// <summary>
        /// DBNull, null and blank give 0 because their string form is empty. Other text goes to
        /// float.Parse in the current culture, which throws on text it cannot read.
        /// </summary>
        public static float Float(object ColumnValue)
        {
            return string.IsNullOrWhiteSpace(Convert.ToString(ColumnValue)) ? 0 : float.Parse(Convert.ToString(ColumnValue));

        }
        /// <summary>
        /// Unlike Double there is no catch, so bad text throws. Example: "-12.5" gives 12.5.
        /// </summary>
        public static double DoubleAbs(object ColumnValue)
        {
            return Math.Abs(Convert.ToString(ColumnValue).Trim() == string.Empty || ColumnValue == DBNull.Value ? 0 : Convert.ToDouble(ColumnValue));
        }
        /// <summary>
        /// A '.' after the first character selects the two-decimal path, so a boxed 3.14159 gives
        /// 3.14. A string argument passes through the format unchanged, because strings ignore
        /// format specifiers, and is converted as is. A null argument throws on the first ToString
        /// call.
        /// </summary>
        public static double Double2Dig(object ColumnValue)
        {
            if (ColumnValue.ToString().IndexOf(".") > 0)
                return Convert.ToString(ColumnValue).Trim() == string.Empty || ColumnValue == DBNull.Value ? 0 : Convert.ToDouble(string.Format("{0:0.00}", ColumnValue));
            else
                return Convert.ToString(ColumnValue).Trim() == string.Empty || ColumnValue == DBNull.Value ? 0 : Convert.ToDouble(ColumnValue);
        }

        /// <summary>
        /// Concatenating with string.Empty turns null into "", which TryParse rejects. DBNull, null
        /// and unparseable text therefore all give 0.
        /// </summary>
        public static double Double2(object vColumnname)
        {
            try
            {
                if (!DBNull.Value.Equals(vColumnname))
                {
                    double dblResult = 0;
                    if (double.TryParse(string.Empty + vColumnname, out dblResult))
                    {
                        return dblResult;
                    }
                    else
                    {
                        return dblResult;
                    }
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception ex)
            {
                return 0;
            }
        }
        /// <summary>
        /// DBNull, null and blank give DateTime.MinValue. Other values go through
        /// Convert.ToDateTime with current-culture parsing, which throws on text it does not
        /// recognise.
        /// </summary>
        public static DateTime DateTime(object vColumnname)
        {
            if (!DBNull.Value.Equals(vColumnname) && !string.IsNullOrWhiteSpace(Convert.ToString(vColumnname)))
            {
                return Convert.ToDateTime(vColumnname);
            }
            else
            {
                return new DateTime();
            }
        }
        public static DateTime DateTimeDDMMYYYY(object vColumnname)
        {
            if (!DBNull.Value.Equals(vColumnname) && !string.IsNullOrWhiteSpace(Convert.ToString(vColumnname)))
            {

                // The text must match yyyy-MM-dd exactly; any other layout, including one with a
                // time part, throws FormatException.
                return System.DateTime.ParseExact(Convert.ToString(vColumnname), "yyyy-MM-dd", new CultureInfo("en-GB", true));

            }
            else
            {
                return new DateTime();
            }
        }

        /// <summary>
        /// Null, DBNull and blank give 0m; other text that is not a number throws.
        /// </summary>
        public static decimal Decimal(object ColumnValue)
        {
            return Convert.ToString(ColumnValue).Trim() == string.Empty || ColumnValue == DBNull.Value ? 0 : Convert.ToDecimal(ColumnValue); ;
        }

        /// <summary>
        /// Builds a name stem from a random number between 1 and 999999 and the UTC time of day
        /// with ':' and '.' removed. For example, 4821 and 09:15:30.1234567 give
        /// "48210915301234567". No extension is added.
        /// </summary>
        public static string getFileName()
        {
            return string.Format("{0}{1}{2}", rnd.Next(1, 1000000), Convert.ToString(System.DateTime.UtcNow.TimeOfDay).Replace(":", "").Replace(".", ""), string.Empty);
        }
        /// <summary>
        /// Commodity 0 selects Documents; any other value selects DocumentsComm. The folder is
        /// neither checked nor created here.
        /// </summary>
        public static string getDocumentPath(int Commodity = 0)
        {
            if (Commodity == 0)
                return string.Format(@"{0}..\Documents\", AppDomain.CurrentDomain.BaseDirectory);
            else
                return string.Format(@"{0}..\DocumentsComm\", AppDomain.CurrentDomain.BaseDirectory);

        }

        /// <summary>
        /// Creates the folder if it is missing and returns the path with a trailing separator,
        /// which getBackUp relies on when it appends a file name.
        /// </summary>
        public static string getDirPath(string FolderName)
        {
            FolderCreater(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, string.Format(@"..\{0}\", FolderName)));
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, string.Format(@"..\{0}\", FolderName));
        }

        /// <summary>
        /// A non-blank DefaultPath wins; otherwise the download folder above the base directory is
        /// returned.
        /// </summary>
        public static string getDownloadPath(string DefaultPath="", bool Create= false)
        {
          
            if (!string.IsNullOrWhiteSpace(DefaultPath))
                return DefaultPath;
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\download\");
        }
        /// <summary>
        /// Every forward slash is removed from the name before combining, so "a/b.txt" becomes
        /// "ab.txt".
        /// </summary>
        public static string PathCombine(string FullPath, string FileName)
        {
            return Path.Combine(FullPath, FileName.Replace(@"/", ""));
        }
        /// <summary>
        /// Copies into the Log folder under the same file name, overwriting an earlier copy.
        /// </summary>
        public static void getBackUp(string SourceDet)
        {
            string lcDirDet = getDirPath("Log");
            File.Copy(SourceDet, lcDirDet + Path.GetFileName(SourceDet), true);
        }
        /// <summary>
        /// A one-argument call binds here rather than to the overload with optional parameters,
        /// which is why WriteLog passes two arguments to reach the folder-only overload.
        /// </summary>
        public static string getDownloadPath(string FileName)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\download\" + FileName);
        }

        public static void WriteAllBytesInNewFile(string path, byte[] bytes)
        {
            // FileMode.CreateNew throws IOException if the file already exists, so an existing
            // file is never overwritten.
            using (FileStream str = new FileStream(path, FileMode.CreateNew))
            {
                str.Write(bytes, 0, bytes.Length);
            }
        }

        public static byte[] SerializationWithoutZip(Object Content)
        {
            return Server.Serialize(Content);
        }

        public static string getDefSettingPath()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\Download\");
        }

        /// <summary>
        /// Lists files matching a wildcard such as "*.log"; a missing folder throws.
        /// </summary>
        public static FileInfo[] getFileDet(string lcDirDet, string FileDet)
        {
            DirectoryInfo dir = new DirectoryInfo(lcDirDet);
            FileInfo[] Files = dir.GetFiles(FileDet);
            return Files;
        }

        /// <summary>
        /// Appends Message to FileName plus FileExt in the download folder. The optional timestamp
        /// follows two spaces and uses a 12-hour hour field.
        /// </summary>
        public static void WriteLog(string FileName, string Message, string FileExt = ".log", bool TimeStamp = true, bool lbNewLine = true)
        {
            try
            {
                if (!lbNewLine)
                {

                    // Without the newline, successive calls run together on one line.
                    File.AppendAllText(getDownloadPath("", false) + FileName + FileExt, Message + (TimeStamp ? "  " + System.DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss") : "") + (!lbNewLine ? "" : System.Environment.NewLine));
                }
                else
                {
                    // FileMode.Append creates the file when it is missing, and WriteLine supplies
                    // the line terminator.
                    using (FileStream lxFS = new FileStream(getDownloadPath("", false) + FileName + FileExt, FileMode.Append, FileAccess.Write))
                    {
                        using (StreamWriter stwOut = new StreamWriter(lxFS))
                        {
                            stwOut.WriteLine(Message + (TimeStamp ? "  " + System.DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss") : ""));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // On failure the message and exception go to a new file named with "Exe" and a
                // GUID, so it cannot clash with the file that failed. An error here reaches the
                // caller.
                File.AppendAllText(getDownloadPath("", false) + FileName + "Exe" + Guid.NewGuid().ToString() + FileExt, Message + Environment.NewLine + ex.Message + ";" + ex.StackTrace + Environment.NewLine);
            }


        }

        /// <summary>
        /// Appends a multi-line report with the exception, user and financial year to a timestamped
        /// file. Any failure returns false instead of throwing. That includes an exception that was
        /// never thrown, whose null TargetSite or StackTrace makes the formatting fail.
        /// </summary>
        public static bool WriteErrorLog( Exception objException,  string MethodName, string UserName="", string FinancialYear = "")
        {
            bool isLogWritten = false;
            StringBuilder strDetails = new StringBuilder();
            string FileName = string.Empty;

            try
            {
                //Get the full local path to the file we are going to write to 
                FileName = CreateErrorLogFile();

                strDetails.AppendLine(string.Format("ERROR SOURCE: {0}", objException.Source.Trim()));
                strDetails.AppendLine(string.Format("ERROR CLASS : {0}", objException.TargetSite.DeclaringType.FullName.Trim()));
                strDetails.AppendLine(string.Format("ERROR METHOD : {0}", objException.TargetSite.Name));
                strDetails.AppendLine(string.Format("ERROR DATE : {0}", System.DateTime.Now.ToShortDateString()));
                strDetails.AppendLine(string.Format("ERROR TIME : {0}", System.DateTime.Now.ToLongTimeString()));
                strDetails.AppendLine(string.Format("UserName : {0}", UserName));
                strDetails.AppendLine(string.Format("FinancialYear : {0}", FinancialYear));
                strDetails.AppendLine(string.Format("ERROR MESSAGE: \n {0}", objException.Message));
                strDetails.AppendLine(string.Format("STACK TRACE: \n {0}", objException.StackTrace.Trim()));
                strDetails.AppendLine(string.Format("ERROR ENDS => ", ""));
                File.AppendAllText(FileName, strDetails.ToString());
                isLogWritten = true;

            }
            catch
            {
                isLogWritten = false;
            }

            finally
            {
                strDetails = null;
            }

            return isLogWritten;
        }

        /// <summary>
        /// Ensures the Error_Logging folder above the base directory exists, then leaves naming and
        /// creation to CreateNewFile.
        /// </summary>
        static string CreateErrorLogFile(bool bwriteXML = false)
        {

            string sErrorLogFolderPath = string.Empty;
            sErrorLogFolderPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\Error_Logging\");


            if (Directory.Exists(sErrorLogFolderPath))
                return CreateNewFile(sErrorLogFolderPath, bwriteXML);
            else
            {
                DirectoryInfo sFolder = Directory.CreateDirectory(sErrorLogFolderPath);
                return CreateNewFile(sErrorLogFolderPath, bwriteXML);
            }
        }
        /// <summary>
        /// The name holds the local time to the second, with .xml for bwriteXML and .txt otherwise.
        /// Two errors in the same second share one file, and WriteErrorLog appends both reports to
        /// it.
        /// </summary>
        static string CreateNewFile(string sErrorLogFolderPath, bool bwriteXML = false)
        {
            try
            {
                string sNewErrorLogFilePath = string.Empty;
                if (bwriteXML)
                {
                    sNewErrorLogFilePath = string.Format(@"{0}Error_{1}.xml", sErrorLogFolderPath, System.DateTime.Now.ToString("yyyyMMdd_HHmmss"));
                }
                else
                    sNewErrorLogFilePath = string.Format(@"{0}Error_{1}.txt", sErrorLogFolderPath, System.DateTime.Now.ToString("yyyyMMdd_HHmmss"));

                if (!File.Exists(sNewErrorLogFilePath))
                {
                    // Creates the file empty and closes it at once, so the returned path exists
                    // before the caller appends.
                    FileStream fsErrorlog = new FileStream(sNewErrorLogFilePath, FileMode.OpenOrCreate, FileAccess.ReadWrite);
                    fsErrorlog.Close();
                }
                return sNewErrorLogFilePath;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Stars each word character with at least showdigitstart word characters before it and
        /// showdigitend after it. With the defaults, "9876543210" becomes "9*******10". A start
        /// count below 1 is raised to 1, and an end count below 1 is set to 2.
        /// </summary>
        public static string MaskMobileNumber(string inputstring, int showdigitstart = 1, int showdigitend = 2)
        {
            if (string.IsNullOrWhiteSpace(inputstring))
                return string.Empty;

            if (showdigitstart < 1)
                showdigitstart = 1;
            if (showdigitend < 1)
                showdigitend = 2;
            string strpattern = @"(?<=[\w]{" + showdigitstart.ToString() + "})\\w(?=[\\w]{" + showdigitend.ToString() + "})";
            string outputstring = Regex.Replace(inputstring, strpattern,
                                           m => new string('*', m.Length));
            return outputstring;
        }

        /// <summary>
        /// Same masking with defaults 2 and 3: "ABCDE1234F" becomes "AB*****34F".
        /// </summary>
        public static string MaskPANNumber(string inputstring, int showdigitstart = 2, int showdigitend = 3)
        {
            if (string.IsNullOrWhiteSpace(inputstring))
                return string.Empty;

            if (showdigitstart < 1)
                showdigitstart = 1;
            if (showdigitend < 1)
                showdigitend = 2;
            string strpattern = @"(?<=[\w]{" + showdigitstart.ToString() + "})\\w(?=[\\w]{" + showdigitend.ToString() + "})";
            string outputstring = Regex.Replace(inputstring, strpattern,
                                           m => new string('*', m.Length));
            return outputstring;
        }

        public static string MaskEmailId(string inputstring)
        {
            if (string.IsNullOrWhiteSpace(inputstring))
                return string.Empty;

            string strpattern = @"((?<=\w{2}|[+])\w(?=([\S-]+)?\w{2}@))|(((?<=\@\w{2})|((?<=\@)\w{1}))[\S-]+)";

            string outputstring = Regex.Replace(inputstring, strpattern,
                                           m => new string('*', m.Length));
            return outputstring;
        }

        /// <summary>
        /// Same pattern, but the counts are not clamped, and 0 drops that side's requirement. With
        /// the defaults, "123456789012" becomes "12*******012".
        /// </summary>
        public static string MaskAccountNo(string inputstring, int showdigitstart = 2, int showdigitend = 3)
        {
            if (string.IsNullOrWhiteSpace(inputstring))
                return string.Empty;

            string strpattern = @"(?<=[\w]{" + showdigitstart.ToString() + "})\\w(?=[\\w]{" + showdigitend.ToString() + "})";
            string outputstring = Regex.Replace(inputstring, strpattern,
                                           m => new string('*', m.Length));
            return outputstring;
        }
    }
}
