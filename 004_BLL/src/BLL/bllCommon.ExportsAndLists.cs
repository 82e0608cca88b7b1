/*
 * Builds file exports and object lists out of ADO.NET DataTables for the business layer.
 * ExportTxtFile writes each table row as one '#'-separated line; the caller passes '~'-separated
 * strings that say which columns to write and how to format each one. fnZipDataParam loads a zip
 * helper assembly from the application's Addons folder and calls its members by name through
 * reflection, in a fixed order: set CurDir, open the archive, add files, close it. It then returns
 * the archive bytes, or a message in ZipName on failure. The Fill and fn methods copy named
 * columns into Model objects through the bllBase converters. GetLorreVoEncryptedValue calls one
 * named method on a class in a runtime-loaded assembly and returns its result as a string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Reflection;
using System.Web.Hosting;
using Model;
using DocumentFormat.OpenXml;

namespace BLL
{
    public partial class bllCommon : BllDisposable
    {
        /// <summary>
        /// Writes p_dt to strFilePath, overwriting it, one line per row. strPos names the source
        /// column for each output field, and tcColFormat gives a numeric format code for each
        /// field. The number of fields comes only from strColCaption: it is the count of its '~'
        /// entries minus one. Any exception, including a bad format code or too few entries, is
        /// caught and returned as a message instead of being thrown.
        /// </summary>
        public static string ExportTxtFile(DataTable p_dt, string tcFilePath, string strFilePath, string strColCaption, string strPos, string tcColFormat)
        {
            // The success text is the value returned when nothing throws; the catch block also
            // reuses it as the tail of the error text.
            string message = "File Exported Successfully. "; ;
            DataTable dt = new DataTable();
            dt = p_dt;
            int iColCount = 0;
            try
            {
                // The writer opens before any input is split or checked, so the target file is
                // created and truncated even when a later step fails.
                StreamWriter wi = new StreamWriter(strFilePath, false);
                int iRowCount = dt.Rows.Count;
                // Only the number of caption entries is used; the caption text is never written.
                // For example, "Code~Name~Amt~" splits into four entries, including the empty one
                // after the last '~', so iCaptionSiz is 3 and three fields are written per row.
                string[] strCaption = strColCaption.Split(new string[] { "~" }, StringSplitOptions.None);
                int iCaptionSiz = strCaption.Length - 1;
                // lcPos and tcFormat must each have at least iCaptionSiz entries. A shorter string
                // throws IndexOutOfRangeException inside the loop, and the catch turns it into an
                // "Error: " message.
                string[] lcPos = strPos.Split(new string[] { "~" }, StringSplitOptions.None);
                string[] tcFormat = tcColFormat.Split(new string[] { "~" }, StringSplitOptions.None);

                StringBuilder sb = new StringBuilder();
                foreach (DataRow row in dt.Rows)
                {
                    // Deleted rows are skipped because reading their values would throw. The
                    // NewLine below still runs for them, so each deleted row leaves an empty line
                    // in the file.
                    if (row.RowState != DataRowState.Deleted)
                    {
                        iColCount = 0;
                        for (; iColCount < iCaptionSiz; iColCount++)
                        {
                            string icolanme = Convert.ToString(lcPos[iColCount]);
                            // Each format code must parse as a 16-bit integer, or Convert.ToInt16
                            // throws and the export ends with an error message. A code not handled
                            // below writes nothing for that field, but the '#' separator is still
                            // written.
                            short dttype = Convert.ToInt16(tcFormat[iColCount]);
                            if (dttype == 2)
                            {
                                decimal dValue;
                                // Values that parse as decimal are padded with zeros to 15 integer
                                // digits and written with no fractional part. For example, 123.456
                                // becomes "000000000000123", and -45 becomes "-000000000000045".
                                // Text that does not parse as decimal is written unchanged.
                                wi.Write(decimal.TryParse(row[icolanme].ToString(), out dValue) ? String.Format("{0:000000000000000}", dValue) : row[icolanme].ToString());
                            }
                            else if (dttype == 3)
                            {
                                // A blank or whitespace-only value goes to the else branch and is
                                // written as it stands. A non-blank value that cannot be converted
                                // to a date throws, and the whole export ends in the catch.
                                if (row[icolanme].ToString().Trim() != "" && Convert.ToDateTime(row[icolanme]) != null)
                                {
                                    // Dates are written as two-digit day, two-digit month and
                                    // four-digit year, with no separators.
                                    wi.Write(Convert.ToDateTime(row[icolanme]).ToString("ddMMyyyy"));
                                }
                                else
                                {
                                    wi.Write(row[icolanme].ToString());
                                }
                            }
                            else if (dttype == 4)
                            {
                                // Commas are replaced with spaces so that text values contain no
                                // commas in the output.
                                wi.Write(row[icolanme].ToString().Replace(',', ' '));
                            }
                            else if (dttype == 91)
                            {
                                // Codes 91, 90 and 92 write fixed filler text and never read the
                                // row, so their strPos entry can name any column or none.
                                wi.Write("000000000000000000");
                            }
                            else if (dttype == 90)
                            {
                                wi.Write("         0");
                            }
                            else if (dttype == 92)
                            {
                                wi.Write("        .00");
                            }
                            else if (dttype == 0)
                            {
                                // The Contains test runs first, and the || stops evaluation when
                                // the column is missing, so row[icolanme] is never read for an
                                // unknown name. A missing column, a null or a DBNull all write the
                                // same ten-character filler of nine spaces and a zero. Every other
                                // non-filler code reads the column directly and throws if it does
                                // not exist.
                                if (dt.Columns.Contains(icolanme) == false || (row[icolanme] == null || Convert.IsDBNull(row[icolanme])) == true)
                                {
                                    wi.Write("         0");
                                }
                                else
                                {
                                    // Code 0 trims surrounding spaces from the value, unlike codes
                                    // 2, 3 and 4.
                                    wi.Write(row[icolanme].ToString().Trim());
                                }

                            }
                            // Inside the loop this test is always true, so every field is followed
                            // by '#', the last one included. Three fields "A", "B" and "C" give
                            // the line "A#B#C#".
                            if (iColCount < iCaptionSiz)
                            {
                                wi.Write("#");
                            }
                        }
                    }
                    // This runs for every row, deleted or not, so the file has exactly as many
                    // lines as dt.Rows has entries.
                    wi.Write(wi.NewLine);
                }
                // The file must be flushed and closed before the method returns; otherwise
                // buffered rows may not reach the file and the file stays locked.
                wi.Flush();
                wi.Close();

                if (tcFilePath.Trim() != "")
                {
                    string fileName = System.IO.Path.GetFileName(strFilePath);
                    string pName = Path.GetFullPath(tcFilePath);
                    string destPath = pName + "\\" + fileName;
                }

                // The caller gets text, not an exception, in both outcomes.
                return message;
            }
            catch (Exception exp)
            {
                // The error text starts with "Error: ", then the exception message, then the
                // success sentence. Callers can tell failure from success by that prefix.
                message = "Error: " + exp.Message + message;
                return message;
            }
        }
        /// <summary>
        /// Zips files that sit in the download folder and returns the archive's name and bytes.
        /// Arguments are file names relative to that folder, or a single ArrayList of them. On any
        /// failure the method returns a clsZipFile whose ZipName holds a message and whose
        /// ZipStream is left unset, so callers must check ZipStream rather than catch exceptions.
        /// </summary>
        public static clsZipFile fnZipDataParam(params object[] lcFileName)
        {
            bool lcFlag = false;
            FileStream fs = null;
            BinaryReader r = null;
            Byte[] zipcontent = null;
            string lcFile = null;
            string lcFilepath = null;
            string lcOutputFile = null;
            try
            {
                string dllPath = "SharpZipLib.Silverlight4.dll";
                if (Environment.Is64BitOperatingSystem && Environment.Is64BitProcess)
                    dllPath = "SharpZipLib.Silverlight4.dll";
                // If the helper assembly is missing from Addons, this throws; the outer catch
                // turns it into a "Not able to Zip/Find the file" result.
                if (!File.Exists(HostingEnvironment.ApplicationPhysicalPath + @"Addons/" + dllPath))
                    throw new Exception("Not able to find dll file");

                //Use the Assembly class
                Assembly myDLL = Assembly.LoadFile(HostingEnvironment.ApplicationPhysicalPath + @"Addons/" + dllPath);
                // All later calls find members by exact name with Array.Find. If a name is not
                // present, Find returns null, the call throws NullReferenceException, and the
                // catch returns it as a message.
                object zipHelper = Activator.CreateInstance(myDLL.GetType("ICSharpCode.SharpZipLib.Zip.Compression.Streams.CreateDLL"));

                System.Reflection.MethodInfo[] allmethods = (zipHelper).GetType().GetMethods();
                System.Reflection.PropertyInfo[] allProperties = (zipHelper).GetType().GetProperties();
                // The helper's FetchString result for "IsNativeFlat" must be a bool. That value
                // decides whether any zipping happens; false gives the "Unable to zip the files"
                // result.
                lcFlag = (bool)Array.Find(allmethods, t => t.Name == "FetchString").Invoke(zipHelper, new Object[] { "IsNativeFlat" });

                // CurDir is set to the Addons folder before OpenFile or any Add call, since those
                // calls all use the same helper instance.
                Array.Find(allProperties, t => t.Name == "CurDir").SetValue(zipHelper, HostingEnvironment.ApplicationPhysicalPath + @"Addons", null);

                // This unwraps a single ArrayList argument so the loop below treats its items
                // exactly like separate params values.
                if (lcFileName[0] is ArrayList)
                {
                    lcFileName = (lcFileName[0] as ArrayList).ToArray();
                }
                if (lcFlag)
                {
                    lcFile = bllBase.getDownloadPath("", false) + lcFileName[0]?.ToString();
                    lcOutputFile = lcFileName[0]?.ToString() + ".zip";
                    //Output file
                    lcOutputFile = Guid.NewGuid().ToString().Substring(0, 5) + "_" + DateTime.Today.ToString("ddMMMMyyyy");
                    lcFilepath = bllBase.PathCombine(bllBase.getDownloadPath("", false), lcOutputFile + ".zip");

                    // This opens the archive file in the download folder. It must come before any
                    // AddFile or AddFileWithCompress call and be paired with CloseFile after the
                    // loop.
                    object result = Array.Find(allmethods, t => t.Name == "OpenFile").Invoke(zipHelper, new Object[] { lcFilepath });

                    for (int fieldscount = 0; fieldscount <= lcFileName.Length - 1; fieldscount++)
                    {
                        // Blank names are skipped, so extra empty entries are harmless. A null
                        // entry throws NullReferenceException here and ends in the catch message.
                        if (lcFileName[fieldscount].ToString().Trim() != "")
                        {
                            lcFile = bllBase.getDownloadPath("", false) + lcFileName[fieldscount]?.ToString();
                            // The Version property is read for every file. Its fixed prefix text
                            // is stripped, and the rest must parse as Int32, or the zip ends in
                            // the catch. For example, "ICSharpCode.SharpZipLib.dll Version = 9500"
                            // gives 9500, which is at least 9410, so AddFileWithCompress is called
                            // with false as its second argument. A version below 9410 uses the
                            // one-argument AddFile instead.
                            string lcversion = System.Convert.ToString(Array.Find(allProperties, t => t.Name == "Version").GetValue(zipHelper)).Replace("ICSharpCode.SharpZipLib.dll Version = ", "");
                            if ((Convert.ToInt32(lcversion) >= 9410))
                            {
                                object resultCnvtToZIP = Array.Find(allmethods, t => t.Name == "AddFileWithCompress").Invoke(zipHelper, new Object[] { lcFile, false });
                            }
                            else
                            {
                                object resultCnvtToZIP = Array.Find(allmethods, t => t.Name == "AddFile").Invoke(zipHelper, new Object[] { lcFile });
                            }
                        }
                    }

                    // CloseFile must run before the archive is read back below; until then the
                    // file on disk may be incomplete.
                    object resultCloseZIP = Array.Find(allmethods, t => t.Name == "CloseFile").Invoke(zipHelper, new Object[] { });
                }
                else
                {
                    return new clsZipFile()
                    {
                        ZipName = "Unable to zip the files",
                    };
                }
                // The archive must exist on disk to be returned. If it is missing, the result
                // carries a message with the helper's Version text instead.
                bool exists = File.Exists(lcFilepath);
                if (exists)
                {
                    fs = new FileStream(lcFilepath, FileMode.Open, FileAccess.Read);
                    r = new BinaryReader(fs);
                    // The whole archive is read into memory at once. Convert.ToInt32 throws
                    // OverflowException for a file longer than Int32.MaxValue bytes, and that
                    // failure comes back as the catch message.
                    zipcontent = r.ReadBytes(Convert.ToInt32(fs.Length));


                    // ZipName is the generated name without the ".zip" extension, which is added
                    // only to the path on disk. The archive file itself stays in the download
                    // folder; only its bytes are returned.
                    clsZipFile zipFile = new clsZipFile()
                    {
                        ZipName = lcOutputFile,
                        ZipStream = zipcontent
                    };
                    // Both readers are closed before returning so the archive file is not left
                    // locked.
                    fs.Close();
                    r.Close();
                    zipcontent = null;

                    return zipFile;
                }
                else
                {
                    zipcontent = null;
                    fs = null;
                    r = null;


                    // Version is read here with the indexer-taking GetValue overload and cast
                    // straight to string, so its value must be a string or null.
                    return new clsZipFile()
                    {
                        ZipName = "Not able to Zip/Find the file " + (string)(Array.Find(allProperties, t => t.Name == "Version").GetValue(zipHelper, null)),
                    };
                }
            }
            catch (Exception exp)
            {
                // Any failure above ends here, including a missing member, a failed parse or an IO
                // error. The exception text is placed after the fixed message in ZipName.
                return new clsZipFile()
                {
                    ZipName = "Not able to Zip/Find the file " + exp.Message,
                };
            }
        }
        /// <summary>
        /// Maps every row of vDataTable to a FirmBehaviour, in row order; an empty table gives an
        /// empty list. Every named column must exist, or the DataRow indexer throws
        /// ArgumentException. Deleted rows throw when read. There is no catch, so both errors reach
        /// the caller.
        /// </summary>
        public static List<FirmBehaviour> Firmbehaviourdet(DataTable vDataTable)
        {
            List<FirmBehaviour> objtlvl1 = null;
            try
            {
                // The lookup "cFirmcode" still works against a "cFirmCode" column, because
                // DataTable column lookup falls back to a case-insensitive match when no exact
                // match exists. cFirmType, cUsrCode and cEMail are the only fields read with the
                // extra true argument to bllBase.String.
                objtlvl1 = vDataTable.Rows.Cast<DataRow>().Select(row => new FirmBehaviour()
                {
                    cFirmType = bllBase.String(row["cFirmType"], true),
                    cUsrType = bllBase.String(row["cUsrType"]),
                    cUsrCode = bllBase.String(row["cUsrCode"], true),
                    cFirmCode = bllBase.String(row["cFirmcode"]),
                    cName = bllBase.String(row["cName"]),
                    cAddr1 = bllBase.String(row["cAddr1"]),
                    cAddr2 = bllBase.String(row["cAddr2"]),
                    cAddr3 = bllBase.String(row["cAddr3"]),
                    cCity = bllBase.String(row["cCity"]),
                    cState = bllBase.String(row["cState"]),
                    cCountry = bllBase.String(row["cCountry"]),
                    cPostal = bllBase.String(row["cPostal"]),
                    cOFPhone = bllBase.String(row["cOFPhone"]),
                    cOFFax = bllBase.String(row["cOFFax"]),
                    cResPhone = bllBase.String(row["cResPhone"]),
                    cResFax = bllBase.String(row["cResFax"]),
                    cEMail = bllBase.String(row["cEMail"],true),
                    cMobPhone = bllBase.String(row["cMobPhone"]),
                    cPager = bllBase.String(row["cPager"]),
                    cPanno = bllBase.String(row["cPanno"]),
                    cslSrno = bllBase.String(row["cslSrno"]),
                    cslTyp = bllBase.String(row["cslTyp"]),
                    nslAmt = bllBase.Int32(row["nslAmt"]),
                    dslFromDt = bllBase.DateTime(row["dslFromDt"]),
                    dslDueDt = bllBase.DateTime(row["dslDueDt"]),
                    cslHeldBy = bllBase.String(row["cslHeldBy"]),
                    cslRmks = bllBase.String(row["cslRmks"]),
                    dslDepDt = bllBase.DateTime(row["dslDepDt"]),
                    cNewShareCode = bllBase.String(row["cNewShareCode"]),
                    cBoardType = bllBase.String(row["cBoardType"]),
                    cNonBoard = bllBase.String(row["cNonBoard"]),
                    cLoss = bllBase.String(row["cLoss"]),
                    cDftCore = bllBase.String(row["cDftCore"]),
                    cDftRole = bllBase.String(row["cDftRole"]),
                    cActStatus = bllBase.String(row["cActStatus"]),
                    nBalAmt = bllBase.Int32(row["nBalAmt"]),
                    dAppDt = bllBase.DateTime(row["dAppDt"]),
                    dExpDt = bllBase.DateTime(row["dExpDt"]),
                    cOldCode = bllBase.String(row["cOldCode"]),
                    cDftFirm = bllBase.String(row["cDftFirm"]),
                    cReleFirm = bllBase.String(row["cReleFirm"]),
                    cTermConId = bllBase.String(row["cTermConId"]),
                    cApplicable50ptParticipant = bllBase.String(row["cApplicable50ptParticipant"]),
                    cDebarred = bllBase.String(row["cDebarred"]),
                    dDebarred = bllBase.DateTime(row["dDebarred"]),
                    cSponser = bllBase.String(row["cSponser"])

                }).ToList();

            }
            finally
            {

            }
            return objtlvl1;
        }
        /// <summary>
        /// Maps each row to a getClientlisttable. Text columns are converted with ToString().Trim()
        /// before bllBase.String, so DBNull arrives as an empty string and surrounding spaces are
        /// removed. Date and integer columns are passed to bllBase raw. A missing column throws
        /// ArgumentException to the caller.
        /// </summary>
        public static List<getClientlisttable> FillgetClientListTablePrint(DataTable vDataTable)
        {
            DataTable clientlisttable = vDataTable;
            List<getClientlisttable> objgetClientlisttable = null;
            try
            {
                // The lookup "cResbrType" fills cResBrType. It resolves through the
                // case-insensitive column fallback if the table spells it "cResBrType".
                objgetClientlisttable = clientlisttable.Rows.Cast<DataRow>().Select(row => new getClientlisttable()
                {
                    cAcctno = bllBase.String(row["cAcctno"].ToString().Trim(), true),
                    cAllow_Trans = bllBase.String(row["cAllow_Trans"].ToString().Trim()),
                    cName = bllBase.String(row["cName"].ToString().Trim()),
                    cClrcode = bllBase.String(row["cClrcode"].ToString().Trim()),
                    cBrkname = bllBase.String(row["cBrkname"].ToString().Trim()),
                    cStatus = bllBase.String(row["cStatus"].ToString().Trim()),
                    dActivate = bllBase.DateTime(row["dActivate"]),
                    dClose = bllBase.DateTime(row["dClose"]),
                    cAddr1 = bllBase.String(row["cAddr1"].ToString().Trim()),
                    cAddr2 = bllBase.String(row["cAddr2"].ToString().Trim()),
                    cAddr3 = bllBase.String(row["cAddr3"].ToString().Trim()),
                    cCity = bllBase.String(row["cCity"].ToString().Trim()),
                    cState = bllBase.String(row["cState"].ToString().Trim()),
                    cCountry = bllBase.String(row["cCountry"].ToString().Trim()),
                    cPostal = bllBase.String(row["cPostal"].ToString().Trim()),
                    cOfphone = bllBase.String(row["cOfphone"].ToString().Trim()),
                    cOffax = bllBase.String(row["cOffax"].ToString().Trim()),
                    cResphone = bllBase.String(row["cResphone"].ToString().Trim()),
                    cResfax = bllBase.String(row["cResfax"].ToString().Trim()),
                    cEmail = bllBase.String(row["cEmail"].ToString().Trim()),
                    cMobphone = bllBase.String(row["cMobphone"].ToString().Trim()),
                    cPager = bllBase.String(row["cPager"].ToString().Trim()),
                    cType = bllBase.String(row["cType"].ToString().Trim()),
                    cOldac = bllBase.String(row["cOldac"].ToString().Trim()),
                    cPanno = bllBase.String(row["cPanno"].ToString().Trim()),
                    cTrsgrp = bllBase.String(row["cTrsgrp"].ToString().Trim()),
                    cAccgrp = bllBase.String(row["cAccgrp"].ToString().Trim()),
                    cPmtaccbk = bllBase.String(row["cPmtaccbk"].ToString().Trim()),
                    cRefcode = bllBase.String(row["cRefcode"].ToString().Trim()),
                    cSebiRegn = bllBase.String(row["cSebiRegn"].ToString().Trim()),
                    cExcode = bllBase.String(row["cExcode"].ToString().Trim()),
                    cCmCode = bllBase.String(row["cCmCode"].ToString().Trim()),
                    cPmt_Mode = bllBase.String(row["cPmt_Mode"].ToString().Trim()),
                    cIntroid2 = bllBase.String(row["cIntroid2"].ToString().Trim()),
                    nIntshare2 = bllBase.Int32(row["nIntshare2"]),
                    cDpid = bllBase.String(row["cDpid"].ToString().Trim()),
                    cCltCbm = bllBase.String(row["cCltCbm"].ToString().Trim()),
                    cIntroId = bllBase.String(row["cIntroId"].ToString().Trim()),
                    dBirthdate = bllBase.DateTime(row["dBirthdate"]),
                    cResBrType = bllBase.String(row["cResbrType"].ToString().Trim()),
                    cTaxCode = bllBase.String(row["cTaxCode"].ToString().Trim()),
                    nGroup = bllBase.Int32(row["nGroup"]),
                    cInstId = bllBase.String(row["cInstId"].ToString().Trim()),
                    cReff_F2 = bllBase.String(row["cReff_F2"].ToString().Trim()),
                    cACME = bllBase.String(row["cACME"].ToString().Trim()),

                }).ToList();

            }
            finally
            {

            }
            return objgetClientlisttable;
        }
        /// <summary>
        /// Maps each row to a ProductMaster with the bllBase converters. A missing column or a
        /// deleted row throws to the caller, and an empty table gives an empty list.
        /// </summary>
        public static List<ProductMaster> FillProductMaster(DataTable dt)
        {
            List<ProductMaster> objProductMaster = null;
            try
            {
                // dNoAtyBfrTrnsfr is read through bllBase.Int32 and then widened with
                // Convert.ToDecimal. The decimal property therefore only ever holds the integer
                // that helper returns, never a fraction from the source column.
                objProductMaster = dt.Rows.Cast<DataRow>().Select(row => new ProductMaster()
                {
                    cProdCode=bllBase.String(row["cProdCode"], true),
                    cProdName = bllBase.String(row["cProdName"]),
                    cTktAllw=bllBase.String(row["cTktAllw"]),
                    cProdDesc=bllBase.String(row["cProdDesc"]),
                    cSebiProdCode=bllBase.String(row["cSebiProdCode"]),
                    cCountry=bllBase.String(row["cCountry"]),
                    cIntType=bllBase.String(row["cIntType"]),
                    dNoAtyBfrTrnsfr =Convert.ToDecimal(bllBase.Int32(row["dNoAtyBfrTrnsfr"])),
                    nDftIntRate=bllBase.Int32(row["nDftIntRate"]),
                    nPassword=bllBase.Int32(row["nPassword"]),
                    nMaxTries=bllBase.Int32(row["nMaxTries"]),
                    cGrcMail=bllBase.String(row["cGrcMail"]),
                    cHRState=bllBase.String(row["cHRState"]),
                    dModDate=bllBase.DateTime(row["dModDate"]),
                    cAMCCode=bllBase.String(row["cAMCCode"]),
                    cIPCode=bllBase.String(row["cIPCode"]),
                    cPanLifeTime=bllBase.String(row["cPanLifeTime"]),
                    cDocLifeTime=bllBase.String(row["cDocLifeTime"]),
                }).ToList();

            }
            finally
            {

            }
            return objProductMaster;
        }
        /// <summary>
        /// Maps each row to a MarginParameterLimits holding the two integer limits and the trimmed
        /// active flag. Any conversion or missing-column error is caught and thrown again, so it
        /// still reaches the caller.
        /// </summary>
        public static List<MarginParameterLimits> FillMarginParametersLimit(DataTable vDataTable)
        {
            DataTable SettlementTable = vDataTable;
            List<MarginParameterLimits> objMarginParameterLimits = null;
            try
            {
                // cactive is turned into text and trimmed before bllBase.String, so DBNull becomes
                // an empty string. The two numeric columns are passed raw to bllBase.Int32.
                objMarginParameterLimits = SettlementTable.Rows.Cast<DataRow>().Select(row => new MarginParameterLimits()
                {
                    nmtfAmtlim = bllBase.Int32(row["nmtfAmtlim"]),
                    nmtfpercent = bllBase.Int32(row["nmtfpercent"]),
                    cactive = bllBase.String(row["cactive"].ToString().Trim()),
                }).ToList();
            }
            catch (Exception exp)
            {
                throw exp;
            }
            return objMarginParameterLimits;
        }
        /// <summary>
        /// Maps each row to a Clientlist with no error handling, so a missing column or a deleted
        /// row throws straight to the caller. The empty list created first is replaced by the query
        /// result; an empty table still returns an empty, non-null list.
        /// </summary>
        public static List<Clientlist> fnClientlist(DataTable vDataTable)
        {
            DataTable Clientlisttable = vDataTable;

            List<Clientlist> objClientlist = new List<Clientlist>();
            // cPenaltyEffFrom is read through bllBase.DateTime, so despite its c prefix it is
            // treated as a date column. Both introducer shares and nPlgBal go through
            // bllBase.Int32.
            objClientlist = Clientlisttable.Rows.Cast<DataRow>().Select(row => new Clientlist()
            {
                cAccCode = bllBase.String(row["cAccCode"], true),
                cMembCode = bllBase.String(row["cMembCode"]),
                cRemoveId = bllBase.String(row["cRemoveId"]),
                cRegnNo = bllBase.String(row["cRegnNo"]),
                cFromTerriCode = bllBase.String(row["cFromTerriCode"]),
                cClientCode = bllBase.String(row["cClientCode"]),
                cPMTCode = bllBase.String(row["cPMTCode"]),
                cMiscCode = bllBase.String(row["cMiscCode"]),
                cAccName = bllBase.String(row["cAccName"]),
                cSecAccCode = bllBase.String(row["cSecAccCode"]),
                cSecAccName = bllBase.String(row["cSecAccName"]),
                cCSecPlace = bllBase.String(row["cCSecPlace"]),
                cAddress1 = bllBase.String(row["cAddress1"]),
                cAddress2 = bllBase.String(row["cAddress2"]),
                cAddress3 = bllBase.String(row["cAddress3"]),
                cPostal = bllBase.String(row["cPostal"]),
                cCity = bllBase.String(row["cCity"]),
                cState = bllBase.String(row["cState"]),
                cCountry = bllBase.String(row["cCountry"]),
                cEMail = bllBase.String(row["cEMail"]),
                cMobileNo = bllBase.String(row["cMobileNo"]),
                cPagerNo = bllBase.String(row["cPagerNo"]),
                cOfPhone = bllBase.String(row["cOfPhone"]),
                cOfFax = bllBase.String(row["cOfFax"]),
                cResPhone = bllBase.String(row["cResPhone"]),
                cResFax = bllBase.String(row["cResFax"]),
                dActDate = bllBase.DateTime(row["dActDate"]),
                dClDate = bllBase.DateTime(row["dClDate"]),
                cStatus = bllBase.String(row["cStatus"]),
                cPANGIR = bllBase.String(row["cPANGIR"]),
                dBirthDt = bllBase.DateTime(row["dBirthDt"]),
                cBankAcCode = bllBase.String(row["cBankAcCode"]),
                cBankAcName = bllBase.String(row["cBankAcName"]),
                cJHolder1PAN = bllBase.String(row["cJHolder1PAN"]),
                cJHolder2PAN = bllBase.String(row["cJHolder2PAN"]),
                cJHolder3PAN = bllBase.String(row["cJHolder3PAN"]),
                cIntroID_1 = bllBase.String(row["cIntroID_1"]),
                nIntrShare1 = bllBase.Int32(row["nIntrShare1"]),
                cIntroID_2 = bllBase.String(row["cIntroID_2"]),
                nIntrShare2 = bllBase.Int32(row["nIntrShare2"]),
                cTerritory = bllBase.String(row["cTerritory"]),
                cAccGrp = bllBase.String(row["cAccGrp"]),
                cCashGrp = bllBase.String(row["cCashGrp"]),
                cMarkBroker = bllBase.String(row["cMarkBroker"]),
                cClStatus = bllBase.String(row["cClStatus"]),
                cSEBI = bllBase.String(row["cSEBI"]),
                cCompCode = bllBase.String(row["cCompCode"]),
                cExCode = bllBase.String(row["cExCode"]),
                cClType = bllBase.String(row["cClType"]),
                cCmCode = bllBase.String(row["cCmCode"]),
                cPayMode = bllBase.String(row["cPayMode"]),
                cAllowTrans = bllBase.String(row["cAllowTrans"]),
                cInsti = bllBase.String(row["cInsti"]),
                cAccType = bllBase.String(row["cAccType"]),
                cBankCode = bllBase.String(row["cBankCode"]),
                cPMTQry = bllBase.String(row["cPMTQry"]),
                cBrokCFlag = bllBase.String(row["cBrokCFlag"]),
                Ldt_Status = bllBase.String(row["Ldt_Status"]),
                cParntId = bllBase.String(row["cParntId"]),
                cRefCode = bllBase.String(row["cRefCode"]),
                cDpId = bllBase.String(row["cDpId"]),
                cCltDpId = bllBase.String(row["cCltDpId"]),
                cFobCode = bllBase.String(row["cFobCode"]),
                cPlanId = bllBase.String(row["cPlanId"]),
                cPenaltyFlag = bllBase.String(row["cPenaltyFlag"]),
                cPenaltyEffFrom = bllBase.DateTime(row["cPenaltyEffFrom"]),
                cDepositFlag = bllBase.String(row["cDepositFlag"]),
                cBrFlag = bllBase.String(row["cBrFlag"]),
                cPledgeNo = bllBase.String(row["cPledgeNo"]),
                nPlgBal = bllBase.Int32(row["nPlgBal"]),
                cOldAc = bllBase.String(row["cOldAc"]),
                cNewAc = bllBase.String(row["cNewAc"]),
            }).ToList();

            return objClientlist;
        }
        /// <summary>
        /// Maps each row to a ClientBankDetails. Three property names differ from their source
        /// columns: cDpId comes from "Dpid", cClientId from "cCltDpId", and cDefault from
        /// "cActive". A change to either side must keep these pairs in step.
        /// </summary>
        public static List<ClientBankDetails> FillClientBankDetails(DataTable dt)
        {
            List<ClientBankDetails> objClientBankDetails = new List<ClientBankDetails>();
            objClientBankDetails = dt.Rows.Cast<DataRow>().Select(row => new ClientBankDetails()
            {
                cDpId = bllBase.String(row["Dpid"], true),
                cClientId = bllBase.String(row["cCltDpId"]),
                cBankAcCode = bllBase.String(row["cBankAcCode"]),
                cBankAcName = bllBase.String(row["cBankAcName"]),
                cBankName = bllBase.String(row["cBankName"]),
                cBankBrName = bllBase.String(row["cBankBrName"]),
                cBankBrCode = bllBase.String(row["cBankBrCode"]),
                cDefault = bllBase.String(row["cActive"]),
            }).ToList();

            return objClientBankDetails;
        }
        /// <summary>
        /// Maps each row to a Scriplist. The "cTrcode" and "cType" columns fill cTrCode and ctype.
        /// A missing column throws to the caller, and an empty table gives an empty list.
        /// </summary>
        public static List<Scriplist> fnScriplist(DataTable vDataTable)
        {
            List<Scriplist> objScriplist = new List<Scriplist>();
            objScriplist = vDataTable.Rows.Cast<DataRow>().Select(row => new Scriplist()
            {
                cScripCode = bllBase.String(row["cScripCode"], true),
                cTrCode = bllBase.String(row["cTrcode"]),
                cScripName = bllBase.String(row["cScripName"]),
                cScripType = bllBase.String(row["cScripType"]),
                nLotSize = bllBase.Int32(row["nLotSize"]),
                cIsin = bllBase.String(row["cIsin"]),
                cSector = bllBase.String(row["cSector"]),
                dnmc = bllBase.Int32(row["dnmc"]),
                cGrp = bllBase.String(row["cGrp"]),
                cSebiCds = bllBase.String(row["cSebiCds"]),
                dStartDt = bllBase.DateTime(row["dStartDt"]),
                dEndDt = bllBase.DateTime(row["dEndDt"]),
                ctype = bllBase.String(row["cType"]),
                cStatus = bllBase.String(row["cStatus"]),
                cAnalyst = bllBase.String(row["cAnalyst"]),
                cBOType = bllBase.String(row["cBOType"])

            }).ToList();

            return objScriplist;
        }
        /// <summary>
        /// Maps each row to a FirmCreationSC from the same column set Firmbehaviourdet reads. Here
        /// only cFirmType uses the extra true argument to bllBase.String, and the firm code comes
        /// from "cFirmCode" exactly. As there is no catch, column or conversion errors reach the
        /// caller.
        /// </summary>
        public static List<FirmCreationSC> FillFirmCreationDetails(DataTable vDataTable)
        {

            List<FirmCreationSC> objtlvl = null;
            try
            {
                objtlvl = vDataTable.Rows.Cast<DataRow>().Select(row => new FirmCreationSC()
                {
                    cFirmType = bllBase.String(row["cFirmType"], true),
                    cUsrType = bllBase.String(row["cUsrType"]),
                    cUsrCode = bllBase.String(row["cUsrCode"]),
                    cFirmCode = bllBase.String(row["cFirmCode"]),
                    cName = bllBase.String(row["cName"]),
                    cAddr1 = bllBase.String(row["cAddr1"]),
                    cAddr2 = bllBase.String(row["cAddr2"]),
                    cAddr3 = bllBase.String(row["cAddr3"]),
                    cCity = bllBase.String(row["cCity"]),
                    cState = bllBase.String(row["cState"]),
                    cCountry = bllBase.String(row["cCountry"]),
                    cPostal = bllBase.String(row["cPostal"]),
                    cOFPhone = bllBase.String(row["cOFPhone"]),
                    cOFFax = bllBase.String(row["cOFFax"]),
                    cResPhone = bllBase.String(row["cResPhone"]),
                    cResFax = bllBase.String(row["cResFax"]),
                    cEMail = bllBase.String(row["cEMail"]),
                    cMobPhone = bllBase.String(row["cMobPhone"]),
                    cPager = bllBase.String(row["cPager"]),
                    cPanno = bllBase.String(row["cPanno"]),
                    cslSrno = bllBase.String(row["cslSrno"]),
                    cslTyp = bllBase.String(row["cslTyp"]),
                    nslAmt = bllBase.Int32(row["nslAmt"]),
                    dslFromDt = bllBase.DateTime(row["dslFromDt"]),
                    dslDueDt = bllBase.DateTime(row["dslDueDt"]),
                    cslHeldBy = bllBase.String(row["cslHeldBy"]),
                    cslRmks = bllBase.String(row["cslRmks"]),
                    dslDepDt = bllBase.DateTime(row["dslDepDt"]),
                    cNewShareCode = bllBase.String(row["cNewShareCode"]),
                    cBoardType = bllBase.String(row["cBoardType"]),
                    cNonBoard = bllBase.String(row["cNonBoard"]),
                    cLoss = bllBase.String(row["cLoss"]),
                    cDftCore = bllBase.String(row["cDftCore"]),
                    cDftRole = bllBase.String(row["cDftRole"]),
                    cActStatus = bllBase.String(row["cActStatus"]),
                    nBalAmt = bllBase.Int32(row["nBalAmt"]),
                    dAppDt = bllBase.DateTime(row["dAppDt"]),
                    dExpDt = bllBase.DateTime(row["dExpDt"]),
                    cOldCode = bllBase.String(row["cOldCode"]),
                    cDftFirm = bllBase.String(row["cDftFirm"]),
                    cReleFirm = bllBase.String(row["cReleFirm"]),
                    cTermConId = bllBase.String(row["cTermConId"]),
                    cApplicable50ptParticipant = bllBase.String(row["cApplicable50ptParticipant"]),
                    cDebarred = bllBase.String(row["cDebarred"]),
                    dDebarred = bllBase.DateTime(row["dDebarred"]),
                    cSponser = bllBase.String(row["cSponser"])

                }).ToList();

            }
            finally
            {

            }
            return objtlvl;
        }

        /// <summary>
        /// Loads the assembly at Cron/MFCronScheduler/ForEncryption.dll under the application base
        /// directory and creates its CryptParams class, ignoring case in the type name. It then
        /// calls the public method named vMethodName with vValue as its only argument. A blank or
        /// whitespace value returns an empty string without loading anything. A null result also
        /// gives an empty string.
        /// </summary>
        public static string GetLorreVoEncryptedValue(string vValue, string vMethodName)
        {
            var returnValue = string.Empty;
            try
            {
                // The path is built from AppDomain.CurrentDomain.BaseDirectory, not the hosting
                // path used by fnZipDataParam, so the DLL must sit under the application's base
                // directory.
                var assemblyPath = AppDomain.CurrentDomain.BaseDirectory + "Cron/MFCronScheduler/ForEncryption.dll";
                if (File.Exists(assemblyPath))
                {
                    if (!string.IsNullOrWhiteSpace(vValue))
                    {
                        System.Reflection.Assembly SampleAssembly;
                        //Use the LoadFile method to load the assembly from the path.
                        SampleAssembly = System.Reflection.Assembly.LoadFile(assemblyPath);
                        // CreateInstance returns null when the type is not found. The GetType call
                        // below then throws NullReferenceException, which reaches the caller
                        // through the catch.
                        var t = SampleAssembly.CreateInstance("ForEncryption.CryptParams", true);
                        Type type = t.GetType();
                        // GetMethod returns null for an unknown name, so Invoke then throws. If
                        // the name is overloaded, GetMethod throws AmbiguousMatchException. The
                        // method found must accept a single argument that a string can be passed
                        // to.
                        System.Reflection.MethodInfo l_MethodInfo = type.GetMethod(vMethodName);
                        Object[] param = new Object[1];
                        param[0] = vValue;
                        var value = l_MethodInfo.Invoke(t, param);
                        if (value != null)
                            returnValue = Convert.ToString(value);
                    }
                }
                else
                    throw new Exception("DLL file does not exists: " + System.Environment.NewLine + assemblyPath);
                // Returns an empty string for blank input or a null result, and otherwise the
                // invoked method's value converted to text.
                return returnValue;
            }
            catch (Exception ex)
            {
                // Every failure is passed on to the caller: the missing-DLL exception, a load
                // error, or an exception from the invoked method wrapped in
                // TargetInvocationException.
                throw ex;
            }
        }
    }
}
