/*
 * Serves one modUser: it turns data-layer results into client payloads and runs licence, terminal
 * and password-reset checks. Most public methods build a fresh dalUserConfig or dalLDClassLibrary
 * with the current user, read a DataTable or DataSet, map the rows to model lists, and pack them
 * with Compressor or bllBase serialization. CheckLic runs the ApexClass licence check, then
 * GetLicenseVersion, then DecryptLicenseData, and GetCompanyMastertDetails adds branch, terminal
 * and web-access checks before building its bundle. The password-reset methods check a user's
 * stored mobile or email, store an OTP through the data layer, and send it by SMS or SMTP.
 * _CurrentUser is shared mutable state: SendForgetPassword writes service credentials into it, so
 * later calls on the same instance run with them.
 */
using System; 
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using Model;
using Model.Login;
using System.IO;
using System.Data.SqlClient;
using LDLicence;
using System.DirectoryServices;
using System.Diagnostics;
using DAL;
using System.Net.Mail;
using System.Web.Configuration;
using System.Net.Configuration;
using System.Configuration;
using System.Security.Cryptography;
using AldeRia.Branch;

namespace BLL
{
    public class bllUserConfig : BllDisposable
    {
        /// <summary>
        /// Backing field for _CurrentUser; the attribute hides it from debugger variable windows so
        /// the user shows only once, through the property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        modUser _CurrentUser_Value;
        /// <summary>
        /// Folder that ImageToByteArray reads from, fixed per instance. It is joined to the base
        /// directory with no separator of its own, so it relies on that directory string ending in
        /// one.
        /// </summary>
        string PathString = AppDomain.CurrentDomain.BaseDirectory + "Images\\";
        /// <summary>
        /// Every data-access object built later receives this user, so it must be set before any
        /// other member is used.
        /// </summary>
        public bllUserConfig(modUser vCurrentUser)
        {
            this._CurrentUser = vCurrentUser;
        }
        /// <summary>
        /// Holds a reference, not a copy: SendForgetPassword changes fields on the object it
        /// returns, and those changes are visible to every holder of that object.
        /// </summary>
        public modUser _CurrentUser
        {
            get { return this._CurrentUser_Value; }
            set { this._CurrentUser_Value = value; }
        }
        /// <summary>
        /// Loads '&lt;strImageName&gt;.png' from the Images folder and passes its bytes with the
        /// settings to dalUserConfig.SavingTemplate; a missing file means null is passed as the
        /// image data.
        /// </summary>
        public void SaveTemplate(ReportSetting objReport, string strImageName)
        {
            byte[] objImageData = ImageToByteArray(strImageName + ".png");
            dalUserConfig objdalUserConfig = new dalUserConfig(this._CurrentUser);
            objdalUserConfig.SavingTemplate(objReport, objImageData);
        }
         
        /// <summary>
        /// Reads the default template rows, maps them with GetTemplateSetting and returns them as a
        /// single-item compressed container.
        /// </summary>
        public Model.clsZipFile GetReportSettings()
        {
            DataTable dtDefaultTemplate = new DataTable();
            List<ReportSetting> objTemplateByte = null;

            dalUserConfig objdalUserConfig = new dalUserConfig(this._CurrentUser);
            dtDefaultTemplate = objdalUserConfig.GetDefaultReportSetting();
            objTemplateByte = GetTemplateSetting(dtDefaultTemplate);

            // ExeByte serializes the list, AddCollection wraps the bytes in a container list, and
            // Execute packs that into the clsZipFile returned to the caller; the same chain and
            // flags are used by GetAllTemplates and GetCompanyMastertDetails.
            return Compressor.Execute(Compressor.AddCollection(Compressor.ExeByte<List<ReportSetting>>(objTemplateByte, "")), true, false, "");
        }

        /// <summary>
        /// Produces one ReportSetting per recognised row, each holding only the colour pair of its
        /// own section plus Isselected and ID; every other colour property keeps its default.
        /// </summary>
        static List<ReportSetting> GetTemplateSetting(DataTable dtDefaultTemplate)
        {
            List<ReportSetting> objTemplateSelected = null;
          
            objTemplateSelected = new List<ReportSetting>();
            // A non-null table with no rows returns a new empty list at once.
            if (dtDefaultTemplate != null && dtDefaultTemplate.Rows.Count == 0)
            {
                return new List<ReportSetting>();
            }
            else
            {
                foreach (DataRow templatelist in dtDefaultTemplate.Rows)
                {

                    // Type is matched case-sensitively against exact lowercase strings, and rows
                    // with any other Type are skipped. The result can therefore hold fewer items
                    // than the table has rows, and several rows of one Type all appear.
                    switch (BLLConverter.GetString(templatelist, "Type"))
                    {
                        case "pagetitle":
                            // Isselected is read as Int16 and converted to bool, so 0 gives false
                            // and any non-zero value gives true; the same conversion repeats in
                            // every case.
                            objTemplateSelected.Add(new ReportSetting
                            {
                                Isselected = Convert.ToBoolean(BLLConverter.GetInt16(templatelist, "Isselected")),
                                ID = BLLConverter.GetInt32(templatelist, "ID"),
                                PageTitleFC = BLLConverter.GetString(templatelist, "ForeColor")
                            });
                            break;
                        // Like the cases after it, this one reads BackColor and ForeColor into the
                        // BC/FC pair of its own section; pagetitle above is the only case that
                        // takes ForeColor alone.
                        case "pageheaderlable":
                            objTemplateSelected.Add(new ReportSetting
                            {
                                Isselected = Convert.ToBoolean(BLLConverter.GetInt16(templatelist, "Isselected")),
                                ID = BLLConverter.GetInt32(templatelist, "ID"),
                                PageHeaderLableBC = BLLConverter.GetString(templatelist, "BackColor"),
                                PageHeaderLableFC = BLLConverter.GetString(templatelist, "ForeColor")
                            });
                            break;
                        case "pageheaderdata":
                            objTemplateSelected.Add(new ReportSetting
                            {
                                Isselected = Convert.ToBoolean(BLLConverter.GetInt16(templatelist, "Isselected")),
                                ID = BLLConverter.GetInt32(templatelist, "ID"),

                                PageHeaderDataBC = BLLConverter.GetString(templatelist, "BackColor"),
                                PageHeaderDataFC = BLLConverter.GetString(templatelist, "ForeColor")
                            });
                            break;
                        case "groupheaderlable":
                            objTemplateSelected.Add(new ReportSetting
                            {
                                Isselected = Convert.ToBoolean(BLLConverter.GetInt16(templatelist, "Isselected")),
                                ID = BLLConverter.GetInt32(templatelist, "ID"),

                                GroupHeaderLableBC = BLLConverter.GetString(templatelist, "BackColor"),
                                GroupHeaderLableFC = BLLConverter.GetString(templatelist, "ForeColor")
                            });
                            break;
                        case "groupheaderdata":
                            objTemplateSelected.Add(new ReportSetting
                            {
                                Isselected = Convert.ToBoolean(BLLConverter.GetInt16(templatelist, "Isselected")),
                                ID = BLLConverter.GetInt32(templatelist, "ID"),

                                GroupHeaderDataBC = BLLConverter.GetString(templatelist, "BackColor"),
                                GroupHeaderDataFC = BLLConverter.GetString(templatelist, "ForeColor")
                            });
                            break;
                        case "tableheaderfooter":
                            objTemplateSelected.Add(new ReportSetting
                            {
                                Isselected = Convert.ToBoolean(BLLConverter.GetInt16(templatelist, "Isselected")),
                                ID = BLLConverter.GetInt32(templatelist, "ID"),

                                TableHeaderFooterBC = BLLConverter.GetString(templatelist, "BackColor"),
                                TableHeaderFooterFC = BLLConverter.GetString(templatelist, "ForeColor")
                            });
                            break;
                        case "tableroweven":
                            objTemplateSelected.Add(new ReportSetting
                            {
                                Isselected = Convert.ToBoolean(BLLConverter.GetInt16(templatelist, "Isselected")),
                                ID = BLLConverter.GetInt32(templatelist, "ID"),

                                TableRowEvenBC = BLLConverter.GetString(templatelist, "BackColor"),
                                TableRowEvenFC = BLLConverter.GetString(templatelist, "ForeColor")
                            });
                            break;
                        case "tablerowodd":
                            objTemplateSelected.Add(new ReportSetting
                            {
                                Isselected = Convert.ToBoolean(BLLConverter.GetInt16(templatelist, "Isselected")),
                                ID = BLLConverter.GetInt32(templatelist, "ID"),

                                TableRowOddBC = BLLConverter.GetString(templatelist, "BackColor"),
                                TableRowOddFC = BLLConverter.GetString(templatelist, "ForeColor")
                            });
                            break;
                        case "reportfooter":
                            objTemplateSelected.Add(new ReportSetting
                            {
                                Isselected = Convert.ToBoolean(BLLConverter.GetInt16(templatelist, "Isselected")),
                                ID = BLLConverter.GetInt32(templatelist, "ID"),

                                ReportFooterBC = BLLConverter.GetString(templatelist, "BackColor"),
                                ReportFooterFC = BLLConverter.GetString(templatelist, "ForeColor")
                            });
                            break;
                        case "tableheader2":
                            objTemplateSelected.Add(new ReportSetting
                            {
                                Isselected = Convert.ToBoolean(BLLConverter.GetInt16(templatelist, "Isselected")),
                                ID = BLLConverter.GetInt32(templatelist, "ID"),

                                TableHeader2BC = BLLConverter.GetString(templatelist, "BackColor"),
                                TableHeader2FC = BLLConverter.GetString(templatelist, "ForeColor")
                            });
                            break;
                    }
                }
            }
            // Holds, in table order, the items for every row whose Type matched a case.
            return objTemplateSelected;
        }

        /// <summary>
        /// Passes the template ID and action text to the data layer unchanged; what lcAction values
        /// mean is decided there.
        /// </summary>
        public void UpdateSelectedTemplate(int ID, string lcAction)
        {
            dalUserConfig objdalUserConfig = new dalUserConfig(this._CurrentUser);
            objdalUserConfig.UpdateSelectedTemplate(ID, lcAction);
        }

        /// <summary>
        /// Returns every stored template image as an Id plus raw bytes, packed with the same
        /// Compressor chain as GetReportSettings.
        /// </summary>
        public Model.clsZipFile GetAllTemplates()
        {
            List<ImageSourceSC> objTemplateList = new List<ImageSourceSC>();
            DataTable dttemplate = new DataTable();
            dalUserConfig objdalUserConfig = new dalUserConfig(this._CurrentUser);
            dttemplate = objdalUserConfig.GetAllTemplates();
            // ID goes through bllBase.Int32, while ImageString is cast straight to byte[], so that
            // column must hold binary data in every row; a DBNull there fails the cast.
            objTemplateList = ((from templatelist in dttemplate.Rows.Cast<DataRow>() select new ImageSourceSC { Id = bllBase.Int32(templatelist["ID"]), ImageData = (byte[])templatelist["ImageString"] }).ToList());

            return Compressor.Execute(Compressor.AddCollection(Compressor.ExeByte<List<ImageSourceSC>>(objTemplateList, "")), true, false, "");
        }

        /// <summary>
        /// Returns the file's full contents, or null when the file does not exist under PathString.
        /// The length is cast to Int32, so one ReadBytes call covers the whole file.
        /// </summary>
        private byte[] ImageToByteArray(string ImageName)
        {
            if (File.Exists(PathString + ImageName))
            {
                FileStream fileOnDisk = new System.IO.FileStream(PathString + ImageName, System.IO.FileMode.Open, FileAccess.Read);
                BinaryReader br = new BinaryReader(fileOnDisk);
                byte[] bytes = br.ReadBytes((Int32)fileOnDisk.Length);
                br.Close();
                fileOnDisk.Close();
                return bytes;
            }
            return null;
        }

      

        /// <summary>
        /// Hands the whole preferences object to the data layer to store.
        /// </summary>
        public void UserConfig(Model.Login.modUserConfig UserConfigs)
        {
            dalUserConfig objLoginDet = new dalUserConfig(this._CurrentUser);
            objLoginDet.UserConfig(UserConfigs);
        }

        /// <summary>
        /// Returns the preference map serialized without compression. When the data layer returns
        /// null the dictionary stays null and is serialized as null, with no defaults added.
        /// </summary>
        public byte[] getUserConfigDetails()
        {
            Dictionary<string, string> objUserConfig = null;
            dalUserConfig objReportLoad = new dalUserConfig(this._CurrentUser);
            DataTable dt = objReportLoad.getUserConfigDetails();
            if (dt != null) objUserConfig = GetUserConfigDetailsDictionary(dt);
            return bllBase.SerializationWithoutZip(objUserConfig);
        }

        /// <summary>
        /// Both branches end with Preference, so the returned map always contains every default
        /// key: an empty table gives only defaults, and stored rows keep their values.
        /// </summary>
        private Dictionary<string, string> GetUserConfigDetailsDictionary(DataTable dt)
        {
            Dictionary<string, string> dc = null;

            if (dt.Rows.Count == 0)
            {
                dc = new Dictionary<string, string>();
                Preference(ref dc);
                return dc;
            }
            else
            {
                // TypePref becomes the key and TypeValue the value after bllBase.String.
                // ToDictionary throws ArgumentException if two rows yield the same key.
                dc = dt.AsEnumerable().ToDictionary<DataRow, string, string>(row => bllBase.String(row["TypePref"], true)
                                                                       , row => bllBase.String(row["TypeValue"], true));
                Preference(ref dc);
                return dc;
            }
        }

        /// <summary>
        /// Adds a built-in default only for keys not already present, so stored values always win.
        /// For example, rows holding only Theme keep that value and gain the other seven keys with
        /// their defaults.
        /// </summary>
        private static void Preference(ref Dictionary<string, string> dc)
        {
            /*Font,FormEffects,ScrollBarType,Theme,ContainerType*/
            if (!dc.ContainsKey(Model.Login.modUserConfig.Font)) dc.Add(Model.Login.modUserConfig.Font, "FormatStyle\\Tw Cen MT Condensed.ini");
            if (!dc.ContainsKey(Model.Login.modUserConfig.FormEffects)) dc.Add(Model.Login.modUserConfig.FormEffects, "FormatStyle\\FormColor01.xml");
            if (!dc.ContainsKey(Model.Login.modUserConfig.ScrollBarType)) dc.Add(Model.Login.modUserConfig.ScrollBarType, "FormatStyle\\HorVert_ScrollBar.xml");
            if (!dc.ContainsKey(Model.Login.modUserConfig.Theme)) dc.Add(Model.Login.modUserConfig.Theme, "FormatStyle\\Theme01.xml");
            if (!dc.ContainsKey(Model.Login.modUserConfig.ContainerType)) dc.Add(Model.Login.modUserConfig.ContainerType, "FormatStyle\\ContainerType01.xml");
            // ExcelSettings is the only default stored as null rather than a file path, so readers
            // must handle a present key whose value is null.
            if (!dc.ContainsKey(Model.Login.modUserConfig.ExcelSettings)) dc.Add(Model.Login.modUserConfig.ExcelSettings, null);
            if (!dc.ContainsKey(Model.Login.modUserConfig.ExcelColumnHeader)) dc.Add(Model.Login.modUserConfig.ExcelColumnHeader, "FormatStyle\\Excel_ColumnHeader.xml");
            if (!dc.ContainsKey(Model.Login.modUserConfig.ExcelCompanyHeader)) dc.Add(Model.Login.modUserConfig.ExcelCompanyHeader, "FormatStyle\\Excel_CompanyHeader.xml");

        }
        /// <summary>
        /// With rows, the first row decides: SHOWRUNDATE and SHOWRUNTIME are true only when their
        /// text is 'Y' in any letter case, and IGNOREDECIMAL is passed on upper-cased. With an
        /// empty table both flags are true and IgnoreDecimal is 'N'; with a null table the new
        /// object keeps its type defaults. Never returns null.
        /// </summary>
        public Model.PrintRunDateTime getRunDateTimeDetails()
        {
            DataTable objUserConfig = null;
            dalUserConfig objReportLoad = new dalUserConfig(this._CurrentUser);
            objUserConfig = objReportLoad.getRunDateTimeDetails();
            Model.PrintRunDateTime objPrintRunDateTime = new Model.PrintRunDateTime();
            if (objUserConfig != null)
                if (objUserConfig.Rows.Count > 0)
                {
                    // Convert.ToString turns DBNull into an empty string, so a null column reads
                    // as false instead of throwing.
                    objPrintRunDateTime.ShowRunDate = Convert.ToString(objUserConfig.Rows[0]["SHOWRUNDATE"]).ToUpperInvariant() == "Y" ? true : false;
                    objPrintRunDateTime.ShowRunTime = Convert.ToString(objUserConfig.Rows[0]["SHOWRUNTIME"]).ToUpperInvariant() == "Y" ? true : false;
                    objPrintRunDateTime.IgnoreDecimal = Convert.ToString(objUserConfig.Rows[0]["IGNOREDECIMAL"]).ToUpperInvariant();
                }
                else
                {
                    objPrintRunDateTime.ShowRunDate = true;
                    objPrintRunDateTime.ShowRunTime = true;
                    objPrintRunDateTime.IgnoreDecimal = "N";
                }
            return objPrintRunDateTime;
        }


        /// <summary>
        /// Builds a new user from the token, firm and year through the data layer, then runs the
        /// full CheckLic sequence as that user on a separate bllUserConfig. If the licence status
        /// contains '01235', CINNumber is set to the encoded administrator name. Only the user
        /// object is returned; the status text is not.
        /// </summary>
        public modUser ABMSingleSign(string Token, string ABMFirmNo, string ABMFayear)
        {
            modUser objNewUser = new dalUserConfig(this._CurrentUser).WELTEZASingleSign(Token, ABMFirmNo, ABMFayear);
            string status = new bllUserConfig(objNewUser).CheckLic();
            if (status.Contains("01235"))
            {
                string cAdminUsername = string.Empty;
                // cAdminUsername starts empty, so this always resolves to 'Administrator'.
                if (string.IsNullOrWhiteSpace(cAdminUsername))
                    cAdminUsername = "Administrator";

                status = status.Replace(" 01235", "");
                objNewUser.CINNumber = Protector.EncodeData(cAdminUsername);
            }
            return objNewUser;
        }



        /// <summary>
        /// Counts firms with a user-configuration row whose firm number is above a threshold of
        /// 5000, or 6000 when the current firm number is "130". If the result has rows, firm "130"
        /// returns quietly and any other firm gets the renewal exception.
        /// </summary>
        private void CheckMasterCompany(string vFirmNumber)
        {
            string lccmd = string.Empty;
            int cMaxcompany = 5000;
            if (_CurrentUser.FirmNumber == "130") cMaxcompany = 6000;
            lccmd = lccmd + string.Format("SELECT COUNT(*) from TBLLD (nolock),TBLUSERCONFIG (nolock) ");
            lccmd = lccmd + string.Format("WHERE TBLLD.CFIRMNUMBER=TBLUSERCONFIG.CFIRMNUMBER ");
            lccmd = lccmd + "AND TBLLD.CFIRMNUMBER>'{0}' ";
            lccmd = lccmd + " AND TBLLD.CFIRMNUMBER>" + cMaxcompany.ToString();

            DataTable dt = new dalLDClassLibrary(_CurrentUser).LD_DataTable(lccmd, true);
            if (dt != null && dt.Rows.Count > 0)
            {
                if (_CurrentUser.FirmNumber == "130") return;
                throw new Exception("Error 0xMC - Please Renew The License.");
            }
        }

        /// <summary>
        /// Calls ApexClass.RequestLic with the current user's name, password and DataString only
        /// when cyvanex_maxlic.lk is absent from the DBName folder under the base directory; if the
        /// file exists nothing happens.
        /// </summary>
        public void GenerateLicKey(string DBName)
        {
            if (!File.Exists($"{System.AppDomain.CurrentDomain.BaseDirectory + DBName + "\\cyvanex_maxlic.lk"}"))
            {
                ApexClass MyLic = new ApexClass();
                string mError = string.Empty;
                string lcLicVal = MyLic.RequestLic(_CurrentUser.UserName, _CurrentUser.Password, _CurrentUser.DataString, ref mError);
            }
        }


        /// <summary>
        /// Runs the server-side licence checks in order: it reads the stored LICVAL blob of firm
        /// '00000', runs the configuration query check, compares server and local clocks, and then
        /// applies either the stored-value check or the MappingDet check. Only when all of them
        /// pass does it record a log entry through GenerateLicLog. Every exception is logged and
        /// rethrown.
        /// </summary>
        private void GetLicenseVersion()
        {
            try
            {
                string vCondition = " and 'A'='A' ";

                string Sqlstring = "Select top 1 LICVAL from TBLLD where cfirmnumber='00000' " + vCondition;
                DataTable dtLicVal = new dalLDClassLibrary(_CurrentUser).LD_DataTable(Sqlstring, true);
                byte[] objlicVal = null;
                // The 'as' cast leaves objlicVal null when no row exists or the value is not a
                // byte array; null selects the MappingDet branch further down.
                if (dtLicVal != null && dtLicVal.Rows.Count > 0) objlicVal = dtLicVal.Rows[0][0] as byte[];

                DataTable dt = new dalLDClassLibrary(_CurrentUser).LD_DataTable(" SELECT COUNT(*) FROM TBLUSERCONFIG   and  isnull(LCASE(NPYMTREPT),'n')='y'", true);

                // Throws unless the first cell reads ADMINISTRATOR in any letter case; before
                // throwing, the table is written to XML and the user's DataString is logged.
                if (dt != null && dt.Rows.Count > 0 && Convert.ToString(dt.Rows[0][0]).ToUpper() != "ADMINISTRATOR")
                {
                    XmlFileWriter.DataTableToXml(dt, "DatatToXMLData", true);
                    bllBase.WriteLog("getLicenceStatus", _CurrentUser.DataString);
                    throw new Exception("Error 0xL1 - Please check the license.");
                }

                // DLVal holds the server's getdate() text. The Convert.ToInt64 and Substring calls
                // below require it to be a 14-digit yyyyMMddHHmmss number.
                dt = new dalLDClassLibrary(_CurrentUser).LD_DataTable(" select getdate() ", true);
                string DLVal = string.Empty;
                if (dt != null && dt.Rows.Count > 0) DLVal = dt.Rows[0][0].ToString();

                string serverTime;
                long TimeDiffSec;
                DateTime CurrentDatetime = DateTime.Now;
                // Local clock in the same 14-digit yyyyMMddHHmmss form, so the two can be
                // subtracted as integers.
                serverTime = CurrentDatetime.ToString("yyyyMMddHHmmss");


                // This is a difference of digit strings, not seconds. Two stamps in the same day
                // ending 120000 and 115959 differ by 4041 although only one second apart, and
                // 10000 equals one hour when only the hour digits change.
                TimeDiffSec = Math.Abs(Convert.ToInt64(DLVal) - Convert.ToInt64(serverTime));
                // A difference above 10000 counts as a clock mismatch and stops the check.
                if (TimeDiffSec > 10000)
                    throw new Exception("Error 0xL2 - System date does not match the server date.");

                if (objlicVal != null)
                {
                    // The stored blob is decompressed, read as ASCII with newlines removed,
                    // decrypted by LDMobilePolicy and split on '~'. Part 0 must parse as Int64.
                    // Part 1, when present and not blank, is thrown as the error message.
                    objlicVal = Compressor.getUncompressByteArray(objlicVal, "");
                    string strData =
                        System.Text.Encoding.ASCII.GetString(objlicVal).Replace("\n", "");
                    string[] LicVal =
                        new DAL.LDMobilePolicy().Apex_Decrypt_String(strData).Split('~');
                    if (LicVal.Length == 2 && !string.IsNullOrWhiteSpace(LicVal[1]))
                        throw new Exception(LicVal[1]);
                    // Fails when part 0 minus 10 is not below the server value, that is, when the
                    // server stamp is 10 or more digit units below the stored one.
                    if (!(Convert.ToInt64(LicVal[0]) - 10 < Convert.ToInt64(DLVal)))
                    {
                        // Inside one fixed server-time range the failure only logs with an empty
                        // note; outside it the log entry is tagged 'Date Difference' and the
                        // exception is thrown.
                        if (Convert.ToInt64(DLVal) > 20230329194819 && Convert.ToInt64(DLVal) < 20230329234819)
                            GenerateLicLog("");
                        else
                        {
                            GenerateLicLog("Date Difference");
                            throw new Exception("Error 0xL3 - Please check the license.");
                        }
                    }
                }
                else
                {
                    // Without a stored value, an encrypted request goes to MappingDet.Dzkuybneg
                    // and the decrypted reply is split on '~'. The first eight digits of the
                    // server stamp (yyyyMMdd) are compared with part 0, and a larger server value
                    // throws the renewal error.
                    string val = Model.Encryption.EncryptionAlgorithm.Encrypt<AesManaged>("LICENSE_REQUEST_KEY");
                    string resVal = new MappingDet().Dzkuybneg("0608", 876509, 887765.987, val, true);
                    string[] LicVal = Model.Encryption.EncryptionAlgorithm.Decrypt<AesManaged>(resVal).Split('~');
                    string FinancialYear = DLVal.Substring(0, 8);
                    if (Convert.ToInt64(DLVal.Substring(0, 8)) > Convert.ToInt64(LicVal[0]))
                        throw new Exception("Error 0xL4 - Please Renew The License.");
                }

                // Reached only when every check above passed; records the server time with an
                // empty note.
                GenerateLicLog("");


            }
            catch (Exception ex)
            {
                // The licence errors thrown above pass through here too, so each one is logged
                // with its stack trace before reaching the caller.
                bllBase.WriteLog("getLicenceStatus", ex.Message + " " + ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// Encrypts 'serverTime~note' with LDMobilePolicy, compresses its ASCII bytes and passes
        /// them to AddLicenseAct. If the getdate() query returns no table or no rows, an empty
        /// string is compressed and sent instead.
        /// </summary>
        private void GenerateLicLog(string ChkDate = "")
        {
            DataTable dtchkDate = new dalLDClassLibrary(_CurrentUser).LD_DataTable(" select getdate() ", true);
            string serverTime = string.Empty;

            if (dtchkDate != null && dtchkDate.Rows.Count > 0)
                serverTime = new DAL.LDMobilePolicy().Apex_Encrypt_String(dtchkDate.Rows[0][0].ToString() + "~" + ChkDate);

            byte[] MassageByte = Compressor.GetCompressedByteArray(System.Text.Encoding.ASCII.GetBytes(serverTime));
            string ErrMsg = new DAL.dalNSEBooktypetransfer(_CurrentUser).AddLicenseAct("", MassageByte);
        }

        /// <summary>
        /// The order is fixed: the optional DLL version gate, then ApexClass.CheckLicence, then
        /// GetLicenseVersion, and only after all of them pass is the message decrypted and
        /// returned. A failed ApexClass check throws with its error text; on success that same text
        /// is logged and then decrypted.
        /// </summary>
        public string CheckLic()
        {
            string objPath = System.AppDomain.CurrentDomain.BaseDirectory + "CheckLic\\";
            if (File.Exists($"{objPath}LDLicence.dll"))
            {
                FileVersionInfo MyFileVersionInfo = FileVersionInfo.GetVersionInfo($"{objPath}LDLicence.dll");
                int lcVersion = 0;
                bool isparsed = Int32.TryParse(MyFileVersionInfo.FileVersion.Replace(".", ""), out lcVersion);
                if (lcVersion < 1014) throw new Exception("Error : Please maintain latest version of 3.0 Accounting");
            }
            ApexClass MyLic = new ApexClass();
            string mError = string.Empty;
            bool IsvalidUser = MyLic.CheckLicence(_CurrentUser.UserName, _CurrentUser.Password, _CurrentUser.DataString, ref mError);
            if (!IsvalidUser) throw new Exception(mError);
            bllBase.WriteLog("CheckLicence", mError);
            GetLicenseVersion();
            // DecryptLicenseData returns an empty string instead of throwing, so an undecryptable
            // message reaches the caller as ''.
            mError = DecryptLicenseData(mError, "Ledger");
            return mError;
        }

        /// <summary>
        /// Uses the key as given, or decrypts it first when it is longer than 50 characters, and
        /// requires tkwitsec.exe under Client_Sync_LDLib in the base directory. A missing file is
        /// logged with its stack trace and rethrown.
        /// </summary>
        public void EncryptFile(string SourceFile, string DestFile, string key)
        {
            try
            {
                string strKey = key;
                if (!string.IsNullOrWhiteSpace(key) && key.Length > 50) strKey = Model.Encryption.EncryptionAlgorithm.Decrypt<AesManaged>(key);
                string objPath = bllBase.PathCombine(AppDomain.CurrentDomain.BaseDirectory + "Client_Sync_LDLib", "tkwitsec.exe");
                if (!File.Exists(objPath)) throw new Exception("Security File not found in CUSTOMER FTP or Software Upgrade , please check with system administrator");
            }
            catch (Exception ex)
            {
                bllBase.WriteLog("Encrypt Error", ex.Message + " " + ex.StackTrace);
                throw ex;
            }
        }
        /// <summary>
        /// Base64-decodes the message and derives a 16-byte key as the MD5 of 'Ledger' plus key. It
        /// decrypts with TripleDES in ECB mode with PKCS7 padding, then drops the last six
        /// plaintext bytes. Any failure returns an empty string: invalid Base64, wrong padding, or
        /// fewer than six decrypted bytes.
        /// </summary>
        internal string DecryptLicenseData(string message, string key)
        {
            try
            {
                byte[] inputByteArray = Convert.FromBase64String(message);
                byte[] keys; //Encrypt key data 

                // With the 'Ledger' argument used by CheckLic, this gives 'LedgerLedger'.
                string SecurityKey = string.Format("Ledger{0}", key);
                //MD5 hash create 
                MD5CryptoServiceProvider MD5 = new MD5CryptoServiceProvider();
                //copy MD5 hash input password byte array 

                keys = MD5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(SecurityKey));
                // Releases the hash object's state once the key bytes have been taken.
                MD5.Clear();

                //TripleDES policy configuration object used 
                TripleDESCryptoServiceProvider tripleDES = new TripleDESCryptoServiceProvider
                {
                    Key = keys,
                    Mode = CipherMode.ECB,
                    Padding = PaddingMode.PKCS7
                };

                //Converted to byte array Data decode 
                ICryptoTransform encryptor =
                    tripleDES.CreateDecryptor();
                byte[] resultArray =
                    encryptor.TransformFinalBlock(inputByteArray, 0, inputByteArray.Length);

                // Only the bytes before the last six are decoded; for example, 20 decrypted bytes
                // give a string built from the first 14.
                return System.Text.Encoding.UTF8.GetString(resultArray, 0, resultArray.Length - 6);
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// Runs a pre-check query, then loads the company DataSet. It applies branch or family
        /// mapping checks, single-terminal and web-access checks, fills the location entry with
        /// financial-year bounds and print flags, and returns seven payloads in a fixed order. Any
        /// failed check throws before anything is returned.
        /// </summary>
        public Model.clsZipFile GetCompanyMastertDetails()
        {
            string strQuery = "SELECT (CASE WHEN DATEDIFF(MINUTE,DBMESSDATE,GETDATE()) > 120 THEN 'Y' ELSE 'N' END) NSLOWMACHINE FROM TBLLD WHERE CFIRMNUMBER <'00000' ";
            strQuery = strQuery + "select TOP 1 'Y' from TBLUSERCONFIG (NOLOCK) WHERE NOTUSED = 'Y'  ";
            strQuery = strQuery + "select * from TBLLD (NOLOCK)  ";
            strQuery = strQuery + "select * from vewTBLUSERCONFIG (NOLOCK) ";
            strQuery = strQuery + "select CFIRMNO,BRANCH_NAME from VMAPBRANCH (NOLOCK) ";
            strQuery = strQuery + "select * from TBLSYSTEMCONFIGURE (NOLOCK) ";

            DataTable dtCheck = new dalLDClassLibrary(_CurrentUser).LD_DataTable(strQuery, true);

            // The refusal applies only when the current licence value matches none of the listed
            // values and dtCheck has a first cell that converts to at least 1. A licence value in
            // the list skips this check entirely.
            if (_CurrentUser.lcLicVal != "15C85D3B40FE394A319AE5F70E4BF218D7BA6B184B4EE9C629BF151C1E7E513E2895BF7D30E07A3A1C8CFBA214953A0D"
                 && _CurrentUser.lcLicVal != "C25D9822ADFDDEE0B337D1C31598632B67EE1983D0606C55536F58C7F01ED24FA3EC1362C645B5CF937298F1E7878B0E"
                 && _CurrentUser.lcLicVal != "1D3598E4A54E084C713FC5EFB0776049F812334137BD00F03E90FC660CA2D6B56E7F0F07F0FDBFB338FE55BCA5B6FA77"
                 && _CurrentUser.lcLicVal != "5F6DFFC58620219F29D7D031A167878A71A6BBE33BECB93260E98B070CA33BA5A1BBC8DD78FDF8B566CE8FA4C53FA8C0"
                 && _CurrentUser.lcLicVal != "F4965C06D1F7ECF3219F3EF32A749AD33B9B5B0B91A2F453C41E0E79C51C9E1C7B0556BD3DE946B53A989C7301AC17C0"
                 && _CurrentUser.lcLicVal != "2C42EB886E56A3572976BFD1C12553A14CF3E9D147470E519A1B7CBAF4C3DE9D9958C9521D33D1EA566CCFBBF64D2FD0"
                 && _CurrentUser.lcLicVal != "D480762E3FE947DB9C7B2CEA8FF39FA2D03912B1D1B9E3E4974B6F46EA8CC144C78C87FA69C3EFBF5A86E0E203C2918D"
                && dtCheck != null && dtCheck.Rows.Count > 0 && Convert.ToInt32(dtCheck.Rows[0][0]) >= 1)
            {
                // The licence value and the full query text are logged before the refusal is
                // thrown.
                bllBase.WriteLog("lcVal", _CurrentUser.lcLicVal + ":" + strQuery);
                throw new Exception("Take Complete backup in Ledger Software and re-install the same in your system");
            }

            List<ListContainer> objListContainer = new List<ListContainer>();
            // Table positions are fixed by the data layer: 0 location, 1 report settings, 2
            // templates, 3 company, 4 whitelist blob, 5 backup settings, 6 system configuration,
            // and 7 supplies the third argument of the mapping checks.
            DataSet dtCompanyDetails = new dalUserConfig(this._CurrentUser).GetCompanyMastertDetails();

            if (_CurrentUser.FirmNumber == "130") CheckMasterCompany(_CurrentUser.FirmNumber);


            byte[] lcLicWhitelist = null;
            // DATAVALUE of the first row of Tables[4] becomes the whitelist. If it is not a byte
            // array the 'as' cast leaves null, and null is packed unchanged.
            if (dtCompanyDetails.Tables[4] != null && dtCompanyDetails.Tables[4].Rows.Count > 0)
                lcLicWhitelist = dtCompanyDetails.Tables[4].Rows[0]["DATAVALUE"] as byte[];

            // Tables 0, 1, 2, 3 and 5 are all mapped to the same ChargeLabelPair layout, so each
            // must carry the columns GetListTBLLDtEntity reads.
            List<ChargeLabelPair> lstLocationSettings = GetListTBLLDtEntity(dtCompanyDetails.Tables[0]);
            List<ChargeLabelPair> lstTemplates = GetListTBLLDtEntity(dtCompanyDetails.Tables[2]);
            List<ChargeLabelPair> lstReportSettings = GetListTBLLDtEntity(dtCompanyDetails.Tables[1]);
            List<ChargeLabelPair> lstCompanyDeatils = GetListTBLLDtEntity(dtCompanyDetails.Tables[3]);
            List<ChargeLabelPair> lstDBBkpSettings = GetListTBLLDtEntity(dtCompanyDetails.Tables[5]);

            List<Model.SystemSupport.modSystemConfigure> lstCompanyConfigure = GetTBLSystemConfigureEntity(dtCompanyDetails.Tables[6]);

            if (lstCompanyDeatils != null && lstCompanyDeatils.Count > 0)
            {
                // The licence value of firm '00000', as text, is passed to whichever mapping check
                // runs below.
                DataTable dtLicVal = new dalLDClassLibrary(_CurrentUser).LD_DataTable("Select top 1 LICVAL from TBLLD where cfirmnumber='00000' ", true);
                string lcLicVal = string.Empty;
                if (dtLicVal != null && dtLicVal.Rows.Count > 0)
                    lcLicVal = dtLicVal.Rows[0][0].ToString();

                // The relation check runs when NBRANCHUSER (Str8) or NFAMILYUSER (Str9) is 'Y'.
                // Because Str8 = 'Y' is always caught here, the else-if below is reached only when
                // Str8 is not 'Y', so in practice the family check depends on Str10 (CUMPTYPE)
                // alone.
                if (lstCompanyDeatils[0].Str8 == "Y" || lstCompanyDeatils[0].Str9 == "Y")
                {
                    string cBranchMap = new dalUserConfig(_CurrentUser).getSubCodeMapDetails();
                    MappingDet MappingClass = new MappingDet();
                    // Arguments are the mapping text, the current firm number, the second column
                    // of the first row of Tables[7], and CLICKEY (Str7) of the first
                    // report-settings entry; a false result throws the terminal error.
                    if (!MappingClass.SecurityCheckRelation(cBranchMap
                                            , _CurrentUser.FirmNumber, dtCompanyDetails.Tables[7].Rows[0][1].ToString(), lstReportSettings[0].Str7, lcLicVal))
                        throw new Exception("Error 0xS3082-This License not authorised to use in this terminal, please contact support.");
                }
                else if (lstCompanyDeatils[0].Str8 == "Y" || lstCompanyDeatils[0].Str10 == "Y")
                {
                    string cfamilyMap = new dalUserConfig(_CurrentUser).getSubCodeMapDetails();
                    MappingDet MappingClass = new MappingDet();
                    if (!MappingClass.SecurityCheckFamily(cfamilyMap, _CurrentUser.FirmNumber, dtCompanyDetails.Tables[7].Rows[0][1].ToString(), lstReportSettings[0].Str7, lcLicVal))
                        throw new Exception("Error 0xS3082-This License not authorised to use in this terminal, please contact support.");
                }
                else
                {
                    // Default path, used when none of the branch, family or CUMPTYPE flags is 'Y':
                    // it checks against the branch map instead of the sub-code map.
                    string cBranchMap = new dalUserConfig(_CurrentUser).getBranchMapDetails();
                    
                    // The branch map text is appended to a file in the download folder on each
                    // call that takes this path, so the file grows over time.
                    System.IO.File.AppendAllText(bllBase.getDownloadPath("") + "\\dvgsbuaskbaj.txt", cBranchMap);

                    MappingDet MappingClass = new MappingDet();
                    if (!MappingClass.SecurityCheck(cBranchMap
                                            , _CurrentUser.FirmNumber, dtCompanyDetails.Tables[7].Rows[0][1].ToString(), lstReportSettings[0].Str7, lcLicVal))
                        throw new Exception("Error 0xS3082-This License not authorised to use in this terminal, please contact support.");
                }

            }


            // When NSINGLELOGIN is 'Y', only one terminal is accepted: cLoginComputer must equal
            // the trimmed CLOGINCOMPUTER and CLOGINCOMPUTERIP joined by ':'. For example, values
            // 'PC1 ' and ' X' require 'PC1:X'.
            if (lstCompanyDeatils != null && lstCompanyDeatils.Count > 0 && lstCompanyDeatils[0].Str3 == "Y")
            {
                if (_CurrentUser.cLoginComputer != lstCompanyDeatils[0].Str4.Trim() + ":" + lstCompanyDeatils[0].Str5.Trim())
                    throw new Exception("Error : 0x1 this license only for Admin purpose, please contact system admin");
            }

            // Web callers (configuration LDIsWebUser = 'Y') are refused when the company's
            // NWEBUSER (Str6) is 'Y'.
            if (bllBase.WebConfigVal(_CurrentUser, "LDIsWebUser") == "Y" && lstCompanyDeatils != null && lstCompanyDeatils.Count > 0 && lstCompanyDeatils[0].Str6 == "Y")
            {
                throw new Exception("Error : 0x2 this license not Authorized for Web Access, please contact system admin");
            }

            if (lstLocationSettings != null && lstLocationSettings.Count > 0)
            {
                DataTable dtFinYear = new dalLDClassLibrary(_CurrentUser).getFinancialyearlist(_CurrentUser.FirmNumber);
                if (dtFinYear != null && dtFinYear.Rows.Count > 0)
                {
                    // Str11 and Str12 receive the earliest DSTARTDATE and the latest DENDDATE
                    // across all financial years, as yyyyMMdd. Field<DateTime> throws if either
                    // column holds DBNull.
                    lstLocationSettings[0].Str11 = dtFinYear.AsEnumerable().Min(row => row.Field<DateTime>("DSTARTDATE")).ToString("yyyyMMdd");
                    lstLocationSettings[0].Str12 = dtFinYear.AsEnumerable().Max(row => row.Field<DateTime>("DENDDATE")).ToString("yyyyMMdd");
                }

                // getRunDateTimeDetails never returns null, so this block always runs. The flags
                // are stored as 'True' or 'False' text, together with the IgnoreDecimal string.
                Model.PrintRunDateTime objprintrundatetime = getRunDateTimeDetails();
                if (objprintrundatetime != null)
                {
                    lstLocationSettings[0].Str13 = Convert.ToString(objprintrundatetime.ShowRunDate);
                    lstLocationSettings[0].Str14 = Convert.ToString(objprintrundatetime.ShowRunTime);
                    lstLocationSettings[0].Str15 = Convert.ToString(objprintrundatetime.IgnoreDecimal);
                }
            }
            // Indexing [0] requires Tables[1] to have at least one row. The LicUpdURL
            // configuration value travels to the client in Str10.
            lstReportSettings[0].Str10 = bllBase.WebConfigDirectVal("LicUpdURL");
            // The comparison ignores letter case, so any spelling of the administrator name
            // triggers setWebConfVal.
            if ( _CurrentUser.UserName.ToUpper() == "ADMINISTRATOR")
                new dalService1(_CurrentUser).setWebConfVal();
            // The reader depends on this order: location, report settings, templates, company,
            // whitelist bytes (passed raw, not serialized), backup settings, system configuration.
            objListContainer = Compressor.AddCollection(Compressor.ExeByte<List<ChargeLabelPair>>(lstLocationSettings, ""),
                                    Compressor.ExeByte<List<ChargeLabelPair>>(lstReportSettings, ""),
                                    Compressor.ExeByte<List<ChargeLabelPair>>(lstTemplates, ""),
                                    Compressor.ExeByte<List<ChargeLabelPair>>(lstCompanyDeatils, ""),
                                    lcLicWhitelist,
                                    Compressor.ExeByte<List<ChargeLabelPair>>(lstDBBkpSettings, ""),
                                    Compressor.ExeByte<List<Model.SystemSupport.modSystemConfigure>>(lstCompanyConfigure, ""));
            return Compressor.Execute(objListContainer, true, false, "");
        }

        /// <summary>
        /// Maps each row one-to-one: text columns go through bllBase.String, numeric ones through
        /// bllBase.Int64, and DBIOSDATE through bllBase.DateTime. Every named column must exist in
        /// the table.
        /// </summary>
        List<Model.SystemSupport.modSystemConfigure> GetTBLSystemConfigureEntity(DataTable dt)
        {
            List<Model.SystemSupport.modSystemConfigure> objLstEntity = new List<Model.SystemSupport.modSystemConfigure>();

            objLstEntity = dt.Rows.Cast<DataRow>().Select(row => (new Model.SystemSupport.modSystemConfigure()
            {
                CFIRMNUMBER = bllBase.String(row["CFIRMNUMBER"], true),
                COPERATOR = bllBase.String(row["COPERATOR"], true),
                CCOMPUTERNAME = bllBase.String(row["CCOMPUTERNAME"], true),
                CDNSSERVERIPADDRESS = bllBase.String(row["CDNSSERVERIPADDRESS"], true),
                CMACADDRESS = bllBase.String(row["CMACADDRESS"], true),
                CFLOPPYDRIVENO = bllBase.String(row["CFLOPPYDRIVENO"], true),
                NPROCESSORSPEED = bllBase.Int64(row["NPROCESSORSPEED"]),
                CNETWORKCARDDESCRIPTION = bllBase.String(row["CNETWORKCARDDESCRIPTION"], true),
                NLARGEDISKSPACE = bllBase.Int64(row["NLARGEDISKSPACE"]),
                NMEMORYSIZE = bllBase.Int64(row["NMEMORYSIZE"]),
                NOSTYPE = bllBase.Int64(row["NOSTYPE"]),
                NOSVERSION = bllBase.Int64(row["NOSVERSION"]),
                NOSBUILD = bllBase.Int64(row["NOSBUILD"]),
                NDRIVECAPACITY = bllBase.Int64(row["NDRIVECAPACITY"]),
                NLOGICALDRIVECAPACITY = bllBase.Int64(row["NLOGICALDRIVECAPACITY"]),
                NCDROMPRESENT = bllBase.Int64(row["NCDROMPRESENT"]),
                CBIOSVERSION = bllBase.String(row["CBIOSVERSION"], true),
                CBIOSVENDOR = bllBase.String(row["CBIOSVENDOR"], true),
                DBIOSDATE = bllBase.DateTime(row["DBIOSDATE"]),
                CIPADDRESS = bllBase.String(row["CIPADDRESS"], true),
                CMOTHERBOARDMANUFACTURER = bllBase.String(row["CMOTHERBOARDMANUFACTURER"], true),
                CMAINBOARDNAME = bllBase.String(row["CMAINBOARDNAME"], true),
                CMAINBOARDVERSION = bllBase.String(row["CMAINBOARDVERSION"], true),
                CMAINBOARDSERIALNO = bllBase.String(row["CMAINBOARDSERIALNO"], true),
            })).ToList();
            return objLstEntity;
        }




        /// <summary>
        /// The column-to-slot mapping is positional: Str1 to Str9 each take a fixed column that
        /// must exist, and Str10 is the only optional one, becoming empty when CUMPTYPE is absent.
        /// Str11 to Str15 are left for GetCompanyMastertDetails to fill.
        /// </summary>
        List<ChargeLabelPair> GetListTBLLDtEntity(DataTable dt)
        {
            List<ChargeLabelPair> objLstEntity = new List<ChargeLabelPair>();
            objLstEntity = dt.Rows.Cast<DataRow>().Select(row => (new ChargeLabelPair()
                                {
                                    Str1 = bllBase.String(row["CFIRMNUMBER"], true),
                                    Str2 = bllBase.String(row["CFIRMCODE"], true),
                                    Str3 = bllBase.String(row["NSINGLELOGIN"], true),
                                    Str4 = bllBase.String(row["CLOGINCOMPUTER"], true),
                                    Str5 = bllBase.String(row["CLOGINCOMPUTERIP"], true),
                                    Str6 = bllBase.String(row["NWEBUSER"], true),
                                    Str7 = bllBase.String(row["CLICKEY"], true),
                                    Str8 = bllBase.String(row["NBRANCHUSER"], true),
                                    Str9 = bllBase.String(row["NFAMILYUSER"], true),
                                    Str10 = !dt.Columns.Contains("CUMPTYPE") ? "" : bllBase.String(row["CUMPTYPE"], true),
                                    Str16 = BLLConverter.GetString(row, "CBRANCHCODE")

                                })).ToList();
            return objLstEntity;
        }


        /// <summary>
        /// Returns the data layer's table as is; GetUserDetails and SendOTP read its first row.
        /// </summary>
        public DataTable getUserDetails(string cUserID, string cFirmNumber)
        {
            return new dalUserConfig(this._CurrentUser).GetUserDetails(cUserID, cFirmNumber);

        }
        /// <summary>
        /// Copies the first row into a ForgetPasswordUser, taking the firm number from the FASCIA
        /// column. A null or empty table throws 'Invalid User Id', so callers never receive an
        /// unfilled object.
        /// </summary>
        public ForgetPasswordUser GetUserDetails(string cUserID, string cFirmNumber)
        {
            ForgetPasswordUser objUserDetails = new ForgetPasswordUser();
            DataTable dtUserDetails = getUserDetails(cUserID, cFirmNumber);
            if (dtUserDetails != null && dtUserDetails.Rows.Count > 0)
            {
                objUserDetails.cUserID = cUserID;
                objUserDetails.cUserName = Convert.ToString(dtUserDetails.Rows[0]["USER_NAME"]);
                objUserDetails.cOldPassword = Convert.ToString(dtUserDetails.Rows[0]["PASSWORD"]);
                objUserDetails.cEmailID = Convert.ToString(dtUserDetails.Rows[0]["EMAIL_ID"]);
                objUserDetails.cMobileNo = Convert.ToString(dtUserDetails.Rows[0]["MOBILE_NO"]);
                objUserDetails.cFirmNumber = Convert.ToString(dtUserDetails.Rows[0]["FASCIA"]);
            }
            else
                throw new Exception("Invalid User Id");
            return objUserDetails;
        }

        /// <summary>
        /// Reads four random bytes as a UInt32 and maps the value into 1..999998 by taking modulo
        /// 999998 and adding one. For example, 1000000 gives 2 + 1 = '3'. There is no zero-padding,
        /// so the text is one to six digits long.
        /// </summary>
        private static string GenerateOtp()
        {
            byte[] randomBytes = new byte[4];
            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
                rng.GetBytes(randomBytes);
            return Convert.ToString(BitConverter.ToUInt32(randomBytes, 0) % 999998u + 1u);
        }

        /// <summary>
        /// The user id, email, mobile and channel arrive encrypted and are decrypted first;
        /// cUserName and cFirmNumber are used as given. Checks run in this order: non-blank id,
        /// channel, the contact field required by the channel, service credentials, then a match
        /// against the stored contact details. The plain OTP goes to the data layer and the caller
        /// gets it only encrypted, through vVerificationCode.
        /// </summary>
        public string SendForgetPassword(string cUserID, string cUserName, string cFirmNumber, string cEmailID, string cMobileNo, string cSendingFrom, out string vVerificationCode)
        {
            string result = string.Empty;
            vVerificationCode = string.Empty;
            if (!String.IsNullOrWhiteSpace(cUserID))
            {
                cUserID = Model.Encryption.EncryptionAlgorithm.Decrypt<AesManaged>(cUserID);
                cEmailID = Model.Encryption.EncryptionAlgorithm.Decrypt<AesManaged>(cEmailID);
                cMobileNo = Model.Encryption.EncryptionAlgorithm.Decrypt<AesManaged>(cMobileNo);
                cSendingFrom = Model.Encryption.EncryptionAlgorithm.Decrypt<AesManaged>(cSendingFrom);

                // A channel that decrypts to blank ends in 'parameter missing'. Any value other
                // than 'Mobile' passes the field checks and is later sent by email.
                if (!String.IsNullOrWhiteSpace(cSendingFrom))
                {
                    if (cSendingFrom == "Mobile" && String.IsNullOrWhiteSpace(cMobileNo))
                        throw new Exception("Mobile No empty");
                    if (cSendingFrom == "Email" && String.IsNullOrWhiteSpace(cEmailID))
                        throw new Exception("Email id empty");

                    string serviceAdminId = string.Empty;
                    string serviceAdminPassword = string.Empty;
                    // The service account is read from configuration, decrypted, and written into
                    // _CurrentUser. GetUserDetails and UpdateOTP then run with those credentials,
                    // and the instance keeps them afterwards.
                    if (!string.IsNullOrWhiteSpace(bllBase.WebConfigDirectVal("AdminUsername"))) serviceAdminId = Model.Encryption.EncryptionAlgorithm.Decrypt<AesManaged>(Convert.ToString(bllBase.WebConfigDirectVal("AdminUsername")));
                    else throw new Exception("Error 0xFA1 Service not avaliable Please contact support");
                    if (!string.IsNullOrWhiteSpace(bllBase.WebConfigDirectVal("AdminPassword"))) serviceAdminPassword = Model.Encryption.EncryptionAlgorithm.Decrypt<AesManaged>(Convert.ToString(bllBase.WebConfigDirectVal("AdminPassword")));
                    else throw new Exception("Error 0xFA2 Service not avaliable Please contact support");

                    if (!String.IsNullOrWhiteSpace(serviceAdminId)) _CurrentUser.UserName = serviceAdminId;
                    else throw new Exception("Error 0xFA3 Service not avaliable Please contact support");
                    if (!String.IsNullOrWhiteSpace(serviceAdminPassword)) _CurrentUser.Password = serviceAdminPassword;
                    else throw new Exception("Error 0xFA4 Service not avaliable Please contact support");

                    ForgetPasswordUser objUser = GetUserDetails(cUserID, cFirmNumber);
                    if (objUser != null)
                    {
                        // The mobile number must match exactly after trimming; the email match
                        // also ignores letter case.
                        if (cSendingFrom == "Mobile" && cMobileNo.Trim() != objUser.cMobileNo.Trim())
                            throw new Exception("Mobile No not match");
                        if (cSendingFrom == "Email" && cEmailID.ToUpper().Trim() != objUser.cEmailID.ToUpper().Trim())
                            throw new Exception("Email id not same");
                        string strOTP = GenerateOtp();
                        vVerificationCode = Model.Encryption.EncryptionAlgorithm.Encrypt<AesManaged>(strOTP);

                        string msg = new dalUserConfig(_CurrentUser).UpdateOTP(cUserID, cFirmNumber, strOTP);
                        // Sending happens only when UpdateOTP returns exactly this text, whichever
                        // channel is used; any other reply throws.
                        if (msg == "OTP SENT TO YOUR MAIL ID")
                        {
                            string strMessageBody = strOTP + " is your OTP for resetting your Password of user Id " + cUserID + ", It will be valid for 20 minutes.";
                            // Firm "02104" gets the same text plus a sentence asking the user not
                            // to share the code.
                            if (objUser.cFirmNumber == "02104")
                            {
                                strMessageBody = string.Empty;
                                strMessageBody = strOTP + " is your OTP for resetting your Password of user Id " + cUserID + ", It will be valid for 20 minutes. Please do not share this code to anybody.";
                            }
                            if (cSendingFrom == "Mobile")
                            {
                                string strErr = string.Empty;
                                List<SMSSEND> MyMobileNum = new List<SMSSEND>();
                                List<SMSSEND> MyMobileFail = new List<Model.SMSSEND>();
                                // The firm number is filled from the stored user only when the
                                // current user has none, so an existing value is kept.
                                if (!string.IsNullOrWhiteSpace(objUser.cFirmNumber) && string.IsNullOrWhiteSpace(_CurrentUser.FirmNumber))
                                    _CurrentUser.FirmNumber = objUser.cFirmNumber;
                                // cUserID is reassigned to 'L3' for use as the SMS client code;
                                // from here on it no longer holds the user id.
                                cUserID = "L3";
                                MyMobileNum.Add(new SMSSEND()
                                {
                                    CCLIENTCODE = cUserID,
                                    CCLIENTNAME = cUserName,
                                    CMESSAGE = strMessageBody,
                                    NSelect = true,
                                    CMOBILE = cMobileNo
                                });
                                // The SMS layer's result string becomes this method's return value
                                // unchanged.
                                result = new bllSMS(_CurrentUser).bllSMSSENDZIP(1020, "", out MyMobileFail, out strErr, MyMobileNum);

                            }
                            else
                            {
                                // The email body is the OTP sentence followed by blank lines and
                                // fixed text; the UserName and User Id labels carry no values.
                                string messageBody = Environment.NewLine + Environment.NewLine + Environment.NewLine
                               + Environment.NewLine + Environment.NewLine + Environment.NewLine + Environment.NewLine;
                                messageBody = messageBody + "Please find below your user details.      " + Environment.NewLine;
                                messageBody = messageBody + "UserName                  :  " + Environment.NewLine;
                                messageBody = messageBody + "User Id                         :  " + Environment.NewLine;
                                messageBody = messageBody + "Your Password is valid only for 20 minutes, So please do the needful soon" + Environment.NewLine;
                                messageBody = messageBody + "This is a auto-generated email, please DO NOT reply, Thank you";

                                SmtpClient MySmtp = new SmtpClient();
                                // Host, port and SSL come from the first section of the first
                                // group under system.net in the current request's web
                                // configuration. This path needs a live HttpContext, and the cast
                                // needs that section to be the SMTP settings.
                                System.Configuration.Configuration configurationFile = WebConfigurationManager.OpenWebConfiguration(System.Web.HttpContext.Current.Request.ApplicationPath);
                                SmtpSection MailObj = (SmtpSection)configurationFile.GetSectionGroup("system.net").SectionGroups[0].Sections[0];
                                MailMessage message = new MailMessage();
                                message.DeliveryNotificationOptions = DeliveryNotificationOptions.OnFailure;
                                message.To.Add(new MailAddress(cEmailID));
                                message.Priority = MailPriority.High;
                                message.Subject = @"Forgot Password!! Security OTP Code for user : " + cUserID + " ";
                                message.Body = "Dear User" + Environment.NewLine + Environment.NewLine + Environment.NewLine + strMessageBody + messageBody;
                                message.IsBodyHtml = false;
                                MySmtp.DeliveryMethod = SmtpDeliveryMethod.Network;
                                MySmtp.Host = MailObj.Network.Host;
                                MySmtp.Port = MailObj.Network.Port;
                                bool IsEnableSsl = false;
                                if (MailObj.Network.EnableSsl) IsEnableSsl = true;
                                MySmtp.EnableSsl = IsEnableSsl;
                                MySmtp.Send(message);
                                // Reached only when Send completed without throwing.
                                result = "OTP sent Successfully";
                            }
                        }
                        else throw new Exception("unable to generate OTP");
                    }
                    else throw new Exception("Invalid User Id");
                }
                else throw new Exception("parameter missing in client system Please try again");
            }
            else throw new Exception("Invalid User Id");
            return result;
        }

        /// <summary>
        /// Reads the service credentials through WebConfigVal with the current user, unlike
        /// SendForgetPassword, which uses WebConfigDirectVal. The login string joins the new
        /// password, DataString, user id and '1' with '^$'; for example, 'p', 'D' and 'u' give
        /// 'p^$D^$u^$1'.
        /// </summary>
        public string SetUserPassword(string cUserID, string cUserName, string cFirmNumber, string cPassword, string cVerificationCode)
        {
            string result = string.Empty;
            string serviceAdminId = string.Empty;
            string serviceAdminPassword = string.Empty;
            if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(_CurrentUser, "AdminUsername"))) serviceAdminId = Model.Encryption.EncryptionAlgorithm.Decrypt<AesManaged>(Convert.ToString(bllBase.WebConfigVal(_CurrentUser, "AdminUsername")));
            else throw new Exception("Error 0xFA1 Service not avaliable Please contact support");
            if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(_CurrentUser, "AdminPassword"))) serviceAdminPassword = Model.Encryption.EncryptionAlgorithm.Decrypt<AesManaged>(Convert.ToString(bllBase.WebConfigVal(_CurrentUser, "AdminPassword")));
            else throw new Exception("Error 0xFA2 Service not avaliable Please contact support");

            string loginData = cPassword + "^$" + _CurrentUser.DataString + "^$" + cUserID + "^$1";
            result = new dalGroupMenuRoleUser(_CurrentUser, "Menu").UpdatePasswordExpired(loginData, serviceAdminId, serviceAdminPassword);

            return result;
        }




        /// <summary>
        /// Fetches the default settings for the option as of today and serializes them without
        /// compression.
        /// </summary>
        public byte[] GetFormDefaultParam(string cOptionName, int nReportCode)
        {
            byte[] objlods = null;
            objlods = new bllBenToClient(_CurrentUser).getDefaultSetting(cOptionName, DateTime.Today);
            return bllBase.SerializationWithoutZip(objlods);

        }


        /// <summary>
        /// Reports outcomes in the returned map rather than by throwing. 'Mobile' holds the OTP
        /// itself in plain text, followed by one entry per requested channel. An unknown user
        /// yields only 'UserNameNotFound', and Both adds the mobile result before the email result.
        /// </summary>
        public Dictionary<string, string> SendOTP(string cUserID, string cFirmNumber, OtpMedium cOtpMedium)
        {
            string strOTP = string.Empty;
            string result = string.Empty;
            Dictionary<string, string> groupList = new Dictionary<string, string>();
            DataTable dt = getUserDetails(cUserID, cFirmNumber);
            if (dt != null && dt.Rows.Count > 0)
            {

                strOTP = GenerateOtp();
                groupList.Add("Mobile", strOTP);

                string MoblieNumber = Convert.ToString(dt.Rows[0]["MOBILE_NO"]);
                string EmailID = Convert.ToString(dt.Rows[0]["EMAIL_ID"]);
                string UserName = Convert.ToString(dt.Rows[0]["USER_NAME"]);


                string strMessageBody = strOTP + " is your OTP for resetting your Password of userId " + cUserID;
                if (cOtpMedium == OtpMedium.Mobile || cOtpMedium == OtpMedium.Both)
                {
                    // A blank number records a message instead of sending, so each requested
                    // channel always adds one entry.
                    if (!string.IsNullOrWhiteSpace(MoblieNumber))
                        result = Support_bllSendMoblieSms("L3", UserName, MoblieNumber, strMessageBody);
                    else
                        result = "Thegiven UserId does not have Mobile Number";
                    groupList.Add("Support Send Moblie Otp", result);
                }
                if (cOtpMedium == OtpMedium.Email || cOtpMedium == OtpMedium.Both)
                {
                    if (!string.IsNullOrWhiteSpace(EmailID))
                        result = Support_bllSendEmail(EmailID, strMessageBody);
                    else
                        result = "Thegiven UserId does not have Email ID";
                    groupList.Add("Email", result);
                }

            }
            else
            {
                result = "Invalid User Id";
                groupList.Add("UserNameNotFound", result);
            }
            return groupList;

        }

        /// <summary>
        /// Sends a single SMS entry and replaces a result starting with '00' with a success text.
        /// Any other result, or the message of any exception, is returned as is, so this method
        /// never throws.
        /// </summary>
        string Support_bllSendMoblieSms(string LoginCompanyID, string LoginUserName, string MoblieNumber, string strMessageBody)
        {
            string result = string.Empty;
            try
            {
                if (!string.IsNullOrWhiteSpace(MoblieNumber))
                {
                    string strErr = string.Empty;
                    List<SMSSEND> MyMobileNum = new List<SMSSEND>();

                    List<SMSSEND> MyMobileFail = new List<Model.SMSSEND>();
                    MyMobileNum.Add(new SMSSEND()
                    {
                        CCLIENTCODE = LoginCompanyID,
                        CCLIENTNAME = LoginUserName,
                        CMESSAGE = strMessageBody,
                        NSelect = true,
                        CMOBILE = MoblieNumber
                    });
                    result = new bllSMS(_CurrentUser).bllSMSSENDZIP(1020, "", out MyMobileFail, out strErr, MyMobileNum);
                    if (result.ToString().StartsWith("00"))
                        result = "SMS sent successfully";
                }
                else
                    result = "Thegiven UserId does not have Mobile Number";
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }
            return result;

        }

        /// <summary>
        /// Builds a plain-text body ending with the company name and sends it through
        /// bllSMS.SendEmailBll. Returns 'Success', the message of an exception, or an empty string
        /// when EmailID is blank.
        /// </summary>
        string Support_bllSendEmail(string EmailID, string strMessageBody)
        {
            string result = string.Empty;
            try
            {
                if (!string.IsNullOrWhiteSpace(EmailID))
                {
                    EmailParameter ObjEmailParameter = new EmailParameter();
                    ObjEmailParameter.ToAddress = EmailID;
                    ObjEmailParameter.Subject = "Security OTP Verification Code";

                    System.Text.StringBuilder builder = new System.Text.StringBuilder();
                    builder.AppendLine("Dear User");
                    builder.AppendLine(" ");
                    builder.AppendLine(strMessageBody);
                    builder.AppendLine(" ");
                    builder.AppendLine("This is a auto-generated mail please do not reply");
                    builder.AppendLine(" ");
                    builder.AppendLine(" ");
                    builder.AppendLine(_CurrentUser.CompanyName);

                    ObjEmailParameter.Message = builder.ToString();
                    ObjEmailParameter.AttachmentPath = "";
                    new bllSMS(_CurrentUser).SendEmailBll(ObjEmailParameter);
                    result = "Success";
                }
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }
            return result;

        }



    }
}
