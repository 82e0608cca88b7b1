/*
 * Serves branch and operator security data and applies updates to it. Each read method creates a
 * data-access object bound to the current user and pulls a DataSet or DataTable. It maps the rows
 * into model lists with a private helper and returns the list packed by Compressor.Execute as a
 * clsZipFile. Each update method passes its values to the data layer and throws an exception when
 * the reply is not "Updated" and ErrorHelper flags it as an error. UpdateUserBranchMaster first
 * reads a compressed list back from the download folder that GetDownloadFilePath resolves, and
 * getMasterDetails bundles one or two lists per software type into a single container.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security.Cryptography;
using Newtonsoft.Json;
using Model;
using Serialization;
using DAL;
using System.Xml.Serialization;
using static BLL.bllBase;

namespace BLL
{
    /// <summary>
    /// Holds only the current user and creates a new data-access object inside each method, so an
    /// instance keeps no query state between calls.
    /// </summary>
    public class bllBranchOpSecurity : BllDisposable
    {
        /// <summary>
        /// User context handed to every dalBranchOpSecurity and dalLDClassLibrary created here; it
        /// is assigned once, in the constructor, and never replaced.
        /// </summary>
        Model.modUser CurrUserObj;

        /// <summary>
        /// The user object is stored as given, without a null check.
        /// </summary>
        public bllBranchOpSecurity(modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }
        /// <summary>
        /// tcCalledFor only shapes the remark text: passing "Branch" gives "Data Downloaded in
        /// Branch Level". The DBA user query itself takes no argument.
        /// </summary>
        public clsZipFile GetDBAUsers(string tcCalledFor)
        {
            string lcRemarks = "Data Downloaded in " + tcCalledFor + " Level";
            string lcLocalGlobal = "0";
            // Option number passed to OptionHistory; GetDBAUserDetails passes the same value.
            int lnOptionSnoCalledFor = 849;
            dalLDClassLibrary dgrylib = new dalLDClassLibrary(CurrUserObj);

            // OptionHistory runs before the fetch, so it is called even when the query or the row
            // mapping later throws.
            dgrylib.OptionHistory(lcLocalGlobal, lcRemarks, lnOptionSnoCalledFor, "", "", "", 0, true, 1);

            dalBranchOpSecurity dalobj = new dalBranchOpSecurity(CurrUserObj);
            DataSet dstemp = dalobj.GetDBAUsers();
            // Only the first table of the DataSet is read; a DataSet with no tables throws at this
            // index.
            List<DBAUsers> _tmplist = GetDBAUsers(dstemp.Tables[0]);
            return Compressor.Execute<List<DBAUsers>>(_tmplist, true, false);
        }
        /// <summary>
        /// Writes the same history entry as GetDBAUsers, but with a fixed Operator-level remark,
        /// and then fetches details for one firm and operator. The data layer returns a DataTable
        /// here, so no table index is needed.
        /// </summary>
        public clsZipFile GetDBAUserDetails(string tcfirmnumber, string tcOperator)
        {
            string lcRemarks = "Data Downloaded in Operator Level";
            string lcLocalGlobal = "0";
            int lnOptionSnoCalledFor = 849;
            dalLDClassLibrary dgrylib = new dalLDClassLibrary(CurrUserObj);

            dgrylib.OptionHistory(lcLocalGlobal, lcRemarks, lnOptionSnoCalledFor, "", "", "", 0, true, 1);
            dalBranchOpSecurity dalobj = new dalBranchOpSecurity(CurrUserObj);
            DataTable dstemp = dalobj.GetDBAUserDetails(tcfirmnumber, tcOperator);
            // Each row becomes an SCDBAUserDetails whose members are all strings, including the
            // numeric and date columns.
            List<SCDBAUserDetails> _tmplist = GetSCDBAUserDetails(dstemp);
            return Compressor.Execute<List<SCDBAUserDetails>>(_tmplist, true, false);
        }
        /// <summary>
        /// Reads the IE branch rows for lcOperator and maps them with GetIeUser, which types
        /// numeric columns as integers and the BIOS date as DateTime. No history entry is written
        /// here, unlike the two DBA methods.
        /// </summary>
        public clsZipFile GetIeuser(string lcOperator)
        {
            dalBranchOpSecurity dalObj = new dalBranchOpSecurity(CurrUserObj);
            DataSet dsTemp = dalObj.GetIeBranch(lcOperator);
            List<Ieuser> _list1 = GetIeUser(dsTemp.Tables[0]);
            return Compressor.Execute<List<Ieuser>>(_list1, true, false);
        }
        /// <summary>
        /// GetIeBrok and GetEntireBrokMast differ only in the query they run. Both results go
        /// through GetIebrok, so each query must return all five columns that GetIebrok reads, or
        /// the row indexer throws.
        /// </summary>
        public clsZipFile GetIeBrok(string lcOperator)
        {
            dalBranchOpSecurity dalObj = new dalBranchOpSecurity(CurrUserObj);
            DataSet dsTemp = dalObj.GetIeBrok(lcOperator);
            List<IeBrok> _list1 = GetIebrok(dsTemp.Tables[0]);
            return Compressor.Execute<List<IeBrok>>(_list1, true, false);
        }
        public clsZipFile GetEntireBrokMast(string lcOperator)
        {
            dalBranchOpSecurity dalObj = new dalBranchOpSecurity(CurrUserObj);
            DataSet dsTemp = dalObj.GetBrokMast(lcOperator);
            List<IeBrok> _list1 = GetIebrok(dsTemp.Tables[0]);
            return Compressor.Execute<List<IeBrok>>(_list1, true, false);
        }
        /// <summary>
        /// Returns the operator's subcode rows reduced to four string fields; getMasterDetails runs
        /// the same query for software types "2" to "7".
        /// </summary>
        public clsZipFile GetSubCodesDetails(string lcOperator)
        {
            dalBranchOpSecurity dalObj = new dalBranchOpSecurity(CurrUserObj);
            DataSet dsTemp = dalObj.GetSubCodesDetails(lcOperator);
            List<GetSubCodesMaster> _list1 = GetSubCodesMasterDetails(dsTemp.Tables[0]);
            return Compressor.Execute<List<GetSubCodesMaster>>(_list1, true, false);
        }
        /// <summary>
        /// The directory returned by bllCommon.filedirectory is passed into the query along with
        /// the operator, and the rows are then mapped by GetMachConfigureDetails.
        /// </summary>
        public clsZipFile GetMachconfigure(string lcOperator)
        {
            dalBranchOpSecurity dalObj = new dalBranchOpSecurity(CurrUserObj);
            GetDirPath vFileDir = bllCommon.filedirectory(CurrUserObj);
            DataSet dsTemp = dalObj.GetMachconfigure(lcOperator, vFileDir);
            List<Machconfigure> _list1 = GetMachConfigureDetails(dsTemp.Tables[0]);
            return Compressor.Execute<List<Machconfigure>>(_list1, true, false);
        }
        /// <summary>
        /// Projects each row into a DBAUsers carrying only the account code and name. ToList always
        /// produces a list, so an empty table gives an empty list rather than null.
        /// </summary>
        private List<DBAUsers> GetDBAUsers(DataTable dt)
        {
            List<DBAUsers> _list = null;
            {
                _list =
                (from DataRow dr in dt.Rows
                 select new DBAUsers()
                 {
                     AccountCode = String(dr["ACCOUNTCODE"]),
                     AccountName = String(dr["ACCOUNTNAME"])
                 }).ToList();
            }
            return _list;
        }
        /// <summary>
        /// Maps the wide detail row with every column read through String(), so hardware and OS
        /// figures stay as text. Every listed column must exist in dt, because the DataRow indexer
        /// throws on an unknown column name.
        /// </summary>
        private List<SCDBAUserDetails> GetSCDBAUserDetails(DataTable dt)
        {
            List<SCDBAUserDetails> _list = null;
            {
                _list = (from DataRow dr in dt.Rows
                         select new SCDBAUserDetails()
                         {
                             CFIRMNUMBER = String(dr["CFIRMNUMBER"]),
                             COPERATOR = String(dr["COPERATOR"]),
                             CACCOUNTCODE = String(dr["CACCOUNTCODE"]),
                             CBRANCHCODE = String(dr["CBRANCHCODE"]),
                             BRANCHLOGIN = String(dr["BRANCHLOGIN"]),
                             CIPCHECK = String(dr["CIPCHECK"]),
                             CIPADDRESS = String(dr["CIPADDRESS"]),
                             CACCOUNTCODEPREFIX = String(dr["CACCOUNTCODEPREFIX"]),
                             CFILEEXTENSION = String(dr["CFILEEXTENSION"]),
                             CCOMPUTERNAME = String(dr["CCOMPUTERNAME"]),
                             CDNSSERVERIPADDRESS = String(dr["CDNSSERVERIPADDRESS"]),
                             CMACADDRESS = String(dr["CMACADDRESS"]),
                             CVPNLOGIN = String(dr["CVPNLOGIN"]),
                             CLOGINCREATEDBY = String(dr["CLOGINCREATEDBY"]),
                             NPROCESSID = String(dr["NPROCESSID"]),
                             CFLOPPYDRIVENO = String(dr["CFLOPPYDRIVENO"]),
                             NPROCESSORSPEED = String(dr["NPROCESSORSPEED"]),
                             CNETWORKCARDDESCRIPTION = String(dr["CNETWORKCARDDESCRIPTION"]),
                             NLARGEDISKSPACE = String(dr["NLARGEDISKSPACE"]),
                             NMEMORYSIZE = String(dr["NMEMORYSIZE"]),
                             NOSTYPE = String(dr["NOSTYPE"]),
                             NOSVERSION = String(dr["NOSVERSION"]),
                             NOSBUILD = String(dr["NOSBUILD"]),
                             NSUBHO = String(dr["NSUBHO"]),
                             NDRIVECAPACITY = String(dr["NDRIVECAPACITY"]),
                             NLOGICALDRIVECAPACITY = String(dr["NLOGICALDRIVECAPACITY"]),
                             NCDROMPRESENT = String(dr["NCDROMPRESENT"]),
                             CBIOSVERSION = String(dr["CBIOSVERSION"]),
                             CBIOSVENDOR = String(dr["CBIOSVENDOR"]),
                             DBIOSDATE = String(dr["DBIOSDATE"]),
                             CMOTHERBOARDMANUFACTURER = String(dr["CMOTHERBOARDMANUFACTURER"]),
                             CMAINBOARDNAME = String(dr["CMAINBOARDNAME"]),
                             CMAINBOARDVERSION = String(dr["CMAINBOARDVERSION"]),
                             CMAINBOARDSERIALNO = String(dr["CMAINBOARDSERIALNO"]),
                             VIEWDETAIL = String(dr["VIEWDETAIL"]),
                             CBROKSTRING = String(dr["CBROKSTRING"]),
                             CBROKCODE = String(dr["CBROKCODE"])
                         }).ToList();
            }
            return _list;
        }
        /// <summary>
        /// Unlike GetSCDBAUserDetails, numeric columns go through Int32 and DBIOSDATE goes through
        /// DateTime. The contact members read columns named NMOBILE, NEMAIL, NPDFEMAIL and
        /// NWHATSAPPPDF and store them as strings.
        /// </summary>
        private List<Ieuser> GetIeUser(DataTable dt)
        {
            List<Ieuser> _list = null;
            {
                _list = (from DataRow dr in dt.Rows
                         select new Ieuser()
                         {
                             CFIRMNUMBER = String(dr["CFIRMNUMBER"]),
                             COPERATOR = String(dr["COPERATOR"]),
                             CBRANCHCODE = String(dr["CBRANCHCODE"]),
                             CALLOWLDLOGIN = String(dr["CALLOWLDLOGIN"]),
                             CIPCHECK = String(dr["CIPCHECK"]),
                             CIPADDRESS = String(dr["CIPADDRESS"]),
                             CACCOUNTCODEPREFIX = String(dr["CACCOUNTCODEPREFIX"]),
                             CFILEEXTENSION = String(dr["CFILEEXTENSION"]),
                             CCOMPUTERNAME = String(dr["CCOMPUTERNAME"]),
                             CDNSSERVERIPADDRESS = String(dr["CDNSSERVERIPADDRESS"]),
                             CMACADDRESS = String(dr["CMACADDRESS"]),
                             CVPNLOGIN = String(dr["CVPNLOGIN"]),
                             CLOGINCREATEDBY = String(dr["CLOGINCREATEDBY"]),
                             NPROCESSID = Int32(dr["NPROCESSID"]),
                             CFLOPPYDRIVENO = String(dr["CFLOPPYDRIVENO"]),
                             NPROCESSORSPEED = Int32(dr["NPROCESSORSPEED"]),
                             CNETWORKCARDDESCRIPTION = String(dr["CNETWORKCARDDESCRIPTION"]),
                             NLARGEDISKSPACE = Int32(dr["NLARGEDISKSPACE"]),
                             NMEMORYSIZE = Int32(dr["NMEMORYSIZE"]),
                             NOSTYPE = Int32(dr["NOSTYPE"]),
                             NOSVERSION = Int32(dr["NOSVERSION"]),
                             NOSBUILD = Int32(dr["NOSBUILD"]),
                             NSUBHO = Int32(dr["NSUBHO"]),
                             NDRIVECAPACITY = Int32(dr["NDRIVECAPACITY"]),
                             NLOGICALDRIVECAPACITY = Int32(dr["NLOGICALDRIVECAPACITY"]),
                             NCDROMPRESENT = Int32(dr["NCDROMPRESENT"]),
                             CBIOSVERSION = String(dr["CBIOSVERSION"]),
                             CBIOSVENDOR = String(dr["CBIOSVENDOR"]),
                             DBIOSDATE = DateTime(dr["DBIOSDATE"]),
                             CMOTHERBOARDMANUFACTURER = String(dr["CMOTHERBOARDMANUFACTURER"]),
                             CMAINBOARDNAME = String(dr["CMAINBOARDNAME"]),
                             CMAINBOARDVERSION = String(dr["CMAINBOARDVERSION"]),
                             CMAINBOARDSERIALNO = String(dr["CMAINBOARDSERIALNO"]),
                             NLDDIET = Int32(dr["NLDDIET"]),
                             NFAMILY = Int32(dr["NFAMILY"]),
                             NSUBFAMILY = Int32(dr["NSUBFAMILY"]),
                             NDEALER = Int32(dr["NDEALER"]),
                             NTEAMLEADER = Int32(dr["NTEAMLEADER"]),
                             NINTRODUCER = Int32(dr["NINTRODUCER"]),
                             NRELATIONSHIPCODE = Int32(dr["NRELATIONSHIPCODE"]),
                             cMobile = String(dr["NMOBILE"]),
                             cEmail = String(dr["NEMAIL"]),
                             cemailpdf = String(dr["NPDFEMAIL"]),
                             cwhatsapppdf = String(dr["NWHATSAPPPDF"]),
                             nDealeraccesscontrol = Int32(dr["NDEALERACCESSCONTROL"])
                         }).ToList();
            }
            return _list;
        }
        /// <summary>
        /// Five-string projection shared by GetIeBrok and GetEntireBrokMast; row order follows the
        /// table.
        /// </summary>
        private List<IeBrok> GetIebrok(DataTable dt)
        {
            List<IeBrok> _list = null;
            {
                _list =
                (from DataRow dr in dt.Rows
                 select new IeBrok()
                 {
                     CFIRMNUMBER = String(dr["CFIRMNUMBER"]),
                     COPERATOR = String(dr["COPERATOR"]),
                     CBROKSTRING = String(dr["CBROKSTRING"]),
                     CBROKCODE = String(dr["CBROKCODE"]),
                     CBROKYESNO = String(dr["CBROKYESNO"])
                 }).ToList();
            }
            return _list;
        }
        /// <summary>
        /// Keeps only the firm, operator, account code and CALLOWLDLOGIN value of each subcode row.
        /// </summary>
        private List<GetSubCodesMaster> GetSubCodesMasterDetails(DataTable dt)
        {
            List<GetSubCodesMaster> _list = null;
            {
                _list = (from DataRow dr in dt.Rows
                         select new GetSubCodesMaster()
                         {
                             CFIRMNUMBER = String(dr["CFIRMNUMBER"]),
                             COPERATOR = String(dr["COPERATOR"]),
                             CACCOUNTCODE = String(dr["CACCOUNTCODE"]),
                             CALLOWLDLOGIN = String(dr["CALLOWLDLOGIN"]),
                         }).ToList();
            }
            return _list;
        }
        /// <summary>
        /// Machine configuration rows. NOSVERSION is read as a Double here, whereas GetIeUser reads
        /// it with Int32, and the DBIOSDATE column is stored as the string member CBIOSDATE.
        /// </summary>
        private List<Machconfigure> GetMachConfigureDetails(DataTable dt)
        {
            List<Machconfigure> _list = null;
            {
                _list =
                (from DataRow dr in dt.Rows
                 select new Machconfigure()
                 {
                     CFIRMNUMBER = String(dr["CFIRMNUMBER"]),
                     COPERATOR = String(dr["COPERATOR"]),
                     CCOMPUTERNAME = String(dr["CCOMPUTERNAME"]),
                     CDNSSERVERIPADDRESS = String(dr["CDNSSERVERIPADDRESS"]),
                     CMACADDRESS = String(dr["CMACADDRESS"]),
                     CFLOPPYDRIVENO = String(dr["CFLOPPYDRIVENO"]),
                     NPROCESSORSPEED = Int32(dr["NPROCESSORSPEED"]),
                     CNETWORKCARDDESCRIPTION = String(dr["CNETWORKCARDDESCRIPTION"]),
                     NLARGEDISKSPACE = Int32(dr["NLARGEDISKSPACE"]),
                     NMEMORYSIZE = Int32(dr["NMEMORYSIZE"]),
                     NOSTYPE = Int32(dr["NOSTYPE"]),
                     NOSVERSION = Double(dr["NOSVERSION"]),
                     NOSBUILD = Int32(dr["NOSBUILD"]),
                     NDRIVECAPACITY = Int32(dr["NDRIVECAPACITY"]),
                     NLOGICALDRIVECAPACITY = Int32(dr["NLOGICALDRIVECAPACITY"]),
                     NCDROMPRESENT = Int32(dr["NCDROMPRESENT"]),
                     CBIOSVERSION = String(dr["CBIOSVERSION"]),
                     CBIOSVENDOR = String(dr["CBIOSVENDOR"]),
                     CBIOSDATE = String(dr["DBIOSDATE"]),
                     CIPADDRESS = String(dr["CIPADDRESS"]),
                     CMOTHERBOARDMANUFACTURER = String(dr["CMOTHERBOARDMANUFACTURER"]),
                     CMAINBOARDNAME = String(dr["CMAINBOARDNAME"]),
                     CMAINBOARDVERSION = String(dr["CMAINBOARDVERSION"]),
                     CMAINBOARDSERIALNO = String(dr["CMAINBOARDSERIALNO"]),
                 }).ToList();
            }
            return _list;
        }
        /// <summary>
        /// tcString arrives as a file name under the download folder, not as a code string. The
        /// file is read, uncompressed and deserialized into a List&lt;GetCommonMaster&gt;, and the
        /// CCODE of each row whose CSELECT is "X" is joined with "|" into tcString or tcString2.
        /// After that, every argument goes to UserBranchParm; all arguments other than tcString and
        /// tcString2 pass through unchanged.
        /// </summary>
        public string UpdateUserBranchMaster(string tcOperator, string tcAccountcodeprefix, int tnAllowldlogin, string tcBiosvendor, string tcBiosversion, int tnEntirebranch,
            string tcBranchcode, string tcComputername, string tcDnsserveripaddress, string tcFileextension, string tcFloppydriveno, string tcIpaddress, int tnIpfilter, string tcLogincreatedby,
            string tcMacaddress, string tcMainboardname, string tcMainboardserialno, string tcMainboardversion, string tcMotherboardmanufacturer, string tcNetworkcarddescription,
            int tnVpnLogin, string tcVpnLogin, DateTime tdBiosdate, int tnCdrompresent, int tnDealer, int tnDrivecapacity, int tnFamily, int tnIntroducer, int tnLargediskspace, int tnLddiet,
            int tnLogicaldrivecapacity, int tnMemorysize, int tnOsbuild, int tnOstype, int tnOsversion, int tnProcessorspeed, int tnRelationshipcode, int tnSubfamily, int tnSubho, int tnTeamleader,
            int tnStandardversion, string tcSoftwareType, string tcString, string tcString2, string tcFirmFilter, string tcBrokString, string tcEmail, string tcMobileno, string tcEmailpdf, string tcWhatsappPdf,
            int tnDealeraccesscontrol)
        {
            {
                // GetDownloadFilePath throws before any file is read when the name resolves
                // outside the download folder.
                byte[] temp = Compressor.ConvertFileToByteArr(GetDownloadFilePath(tcString));
                byte[] b = Compressor.getUncompressByteArray(temp);
                // The as cast yields null when the payload is not a List<GetCommonMaster>, and the
                // loop's first use of _list.Count then throws a NullReferenceException.
                List<GetCommonMaster> _list = Serialization.Server.Deserialize(b) as List<GetCommonMaster>;
                // Cleared here because tcString now changes role, from file name to the
                // pipe-joined code list sent to the data layer. With an empty list the loop bound
                // is -1, the loop never runs, and tcString stays "".
                tcString = string.Empty;
                for (int x = 0; x <= _list.Count - 1; x++)
                {
                    if (_list[x].CSELECT == "X")
                    {
                        // The split is by list position, not by how many codes are selected: rows
                        // at indices 0 to 4000 feed tcString, and rows from 4001 on feed
                        // tcString2. For example, with 5000 rows where indices 10 and 4500 are
                        // marked, tcString becomes the code at index 10 plus "|". The code at
                        // index 4500 plus "|" is appended to whatever tcString2 the caller passed,
                        // since tcString2 is not cleared first.
                        if (x <= 4000)
                        { tcString = tcString + _list[x].CCODE + "|"; }
                        else
                        { tcString2 = tcString2 + _list[x].CCODE + "|"; }
                    }
                }
                dalBranchOpSecurity dgrylib = new dalBranchOpSecurity(CurrUserObj);
                // UserBranchParm receives the rebuilt code strings; its reply text is what the
                // check below inspects.
                string lcReturn = dgrylib.UserBranchParm(tcOperator, tcAccountcodeprefix, tnAllowldlogin, tcBiosvendor, tcBiosversion, tnEntirebranch, tcBranchcode, tcComputername, tcDnsserveripaddress,
                    tcFileextension, tcFloppydriveno, tcIpaddress, tnIpfilter, tcLogincreatedby, tcMacaddress, tcMainboardname, tcMainboardserialno, tcMainboardversion, tcMotherboardmanufacturer,
                    tcNetworkcarddescription, tnVpnLogin, tcVpnLogin, tdBiosdate, tnCdrompresent, tnDealer, tnDrivecapacity, tnFamily, tnIntroducer, tnLargediskspace, tnLddiet, tnLogicaldrivecapacity,
                    tnMemorysize, tnOsbuild, tnOstype, tnOsversion, tnProcessorspeed, tnRelationshipcode, tnSubfamily, tnSubho, tnTeamleader, tnStandardversion, tcSoftwareType, tcString, tcString2,
                    tcFirmFilter, tcBrokString, tcEmail, tcMobileno, tcEmailpdf, tcWhatsappPdf, tnDealeraccesscontrol);

                string lcErrorStr = "";
                // Because of the short-circuit, ErrorHelper.HasError is not called on "Updated",
                // so lcErrorStr stays empty and the method returns "". Any other reply that
                // HasError flags is thrown as an Exception carrying the extracted message.
                if (lcReturn != "Updated" && ErrorHelper.HasError(lcReturn, out lcErrorStr))
                {
                    throw new Exception(lcErrorStr);
                }
                // Reached on "Updated", or when HasError does not flag the reply; in the second
                // case the result is whatever HasError wrote to its out parameter.
                return lcErrorStr;
            }
        }
        /// <summary>
        /// Resolves tcFileName against the download path and throws when the result lies outside
        /// the folder that path names. A null path from getDownloadPath is treated as empty, which
        /// makes the current directory the folder.
        /// </summary>
        private static string GetDownloadFilePath(string tcFileName)
        {
            string lcBase = bllBase.getDownloadPath("") ?? "";
            // GetFullPath collapses "." and ".." segments. With a base of C:\dl\, the name
            // "..\x.dat" becomes C:\x.dat and fails the prefix check below.
            string lcFullPath = System.IO.Path.GetFullPath(lcBase + tcFileName);
            // The base's last character decides how the base is read. A trailing separator, or an
            // empty base, means it names a folder; otherwise its last segment is a file-name
            // prefix and the folder is its parent. With base C:\dl\pre and name a.zip, the full
            // path is C:\dl\prea.zip and the folder checked is C:\dl\.
            char lcLast = lcBase.Length > 0 ? lcBase[lcBase.Length - 1] : '\0';
            bool llIsFolder = lcBase.Length == 0 || lcLast == System.IO.Path.DirectorySeparatorChar || lcLast == System.IO.Path.AltDirectorySeparatorChar;
            string lcFolder = System.IO.Path.GetFullPath(lcBase.Length == 0 ? "." : lcBase);
            if (!llIsFolder)
            {
                lcFolder = System.IO.Path.GetDirectoryName(lcFolder) ?? lcFolder;
            }
            // Exactly one trailing separator is forced so the prefix test matches whole folder
            // names. Without it, C:\dl would also accept C:\dl2\a.zip.
            lcFolder = lcFolder.TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
            // The prefix comparison is ordinal and ignores case.
            if (!lcFullPath.StartsWith(lcFolder, StringComparison.OrdinalIgnoreCase))
            {
                throw new Exception("Invalid file name.");
            }
            return lcFullPath;
        }
        /// <summary>
        /// Passes the whole Machconfigure object and the operator to IeuserUpdate. The reply is
        /// then checked the same way as in UpdateUserBranchMaster: a flagged error throws, and
        /// "Updated" returns "".
        /// </summary>
        public string UpdateIeuserMaster(Machconfigure vUserBranchParm, string lcOperator)
        {
            dalBranchOpSecurity dgrylib = new dalBranchOpSecurity(CurrUserObj);
            string lcReturn = dgrylib.IeuserUpdate(vUserBranchParm, lcOperator);
            string lcErrorStr = "";
            if (lcReturn != "Updated" && ErrorHelper.HasError(lcReturn, out lcErrorStr))
            {
                throw new Exception(lcErrorStr);
            }
            return lcErrorStr;
        }
        /// <summary>
        /// Applies the same reply check as the other update methods. lcAllowldlogin is passed here
        /// as a string, whereas UpdateUserBranchMaster takes its allow-login value as an int.
        /// </summary>
        public string UpdateIeSubBranchMaster(string lcOperator, string lcBranchcode, string lcAllowldlogin)
        {
            dalBranchOpSecurity dgrylib = new dalBranchOpSecurity(CurrUserObj);
            string lcReturn = dgrylib.IeSubBranchUpdate(lcOperator, lcBranchcode, lcAllowldlogin);

            string lcErrorStr = "";
            if (lcReturn != "Updated" && ErrorHelper.HasError(lcReturn, out lcErrorStr))
            {
                throw new Exception(lcErrorStr);
            }
            return lcErrorStr;
        }

        /// <summary>
        /// tcSoftwareType is a digit string compared exactly. Types "0" to "7" add two serialized
        /// lists in a fixed order, the operator's own rows first and the full master second, so a
        /// reader must take them by position. Types "8" and "9" add a single list. Any other value
        /// leaves the container empty, and the empty container is still compressed and returned.
        /// </summary>
        public clsZipFile getMasterDetails(string tcSoftwareType, string tcOperator)
        {
            DataTable dt = null;
            DataSet ds = null;
            bllCommon bllobj = new bllCommon();
            // Fixed arguments reused by every master query below; GetFamilyMaster receives them in
            // the order pnDated, pnCodes.
            int pnCodes = 1;
            int pnDated = 0;
            List<ListContainer> _tmpContainerObjlist = new List<ListContainer>();
            // The "0" and "1" branches run the same queries and mappings. The sub-branch rows are
            // mapped with key "0", which fills CSELECT from CALLOWLDLOGIN, and the branch master
            // is mapped with key "", which leaves CSELECT empty.
            if (tcSoftwareType == "0")                 //  0 for IE
            {
                dalBranchOpSecurity dsBranch = new dalBranchOpSecurity(CurrUserObj);
                ds = dsBranch.GetIeSubBranch(tcOperator);
                List<GetCommonMaster> _tmpBranchObjlist = GetCommonMasterlist(ds.Tables[0],"0");
                dalLDClassLibrary dalobj = new dalLDClassLibrary(CurrUserObj);
                dt = dalobj.GetBranchMaster(pnCodes, pnDated, "", "", "", "BRANCHCODE");
                List<GetCommonMaster> _tmpLocationObjlist = GetCommonMasterlist(dt,"");
                _tmpContainerObjlist = Compressor.AddCollection(new byte[][]{ Compressor.ExeByte(_tmpBranchObjlist),
                Compressor.ExeByte(_tmpLocationObjlist)});
            }
            else if (tcSoftwareType == "1")                //  1 for LD
            {
                dalBranchOpSecurity dsBranch = new dalBranchOpSecurity(CurrUserObj);
                ds = dsBranch.GetIeSubBranch(tcOperator);
                List<GetCommonMaster> _tmpBranchObjlist = GetCommonMasterlist(ds.Tables[0],"0");
                dalLDClassLibrary dalobj = new dalLDClassLibrary(CurrUserObj);
                dt = dalobj.GetBranchMaster(pnCodes, pnDated, "", "", "", "BRANCHCODE");
                List<GetCommonMaster> _tmpLocationObjlist1 = GetCommonMasterlist(dt,"");
                _tmpContainerObjlist = Compressor.AddCollection(new byte[][]{Compressor.ExeByte(_tmpBranchObjlist),
                Compressor.ExeByte(_tmpLocationObjlist1)});
            }

            else if (tcSoftwareType == "2")              //  2 for Family
            {
                // Types "2" to "7" share the first list: the operator's subcode rows mapped with
                // the OPERATORCODE key. Only the master query and its mapping key change from
                // branch to branch.
                dalBranchOpSecurity dsBranch = new dalBranchOpSecurity(CurrUserObj);
                ds = dsBranch.GetSubCodesDetails(tcOperator);
                List<GetCommonMaster> _tmpBranchObjlist = GetCommonMasterlist(ds.Tables[0],"OPERATORCODE");
                dalLDClassLibrary dalobj = new dalLDClassLibrary(CurrUserObj);
                dt = dalobj.GetFamilyMaster(pnDated, pnCodes, "BRANCHCODE");
                List<GetCommonMaster> _tmpLocationObjlist1 = GetCommonMasterlist(dt,"2");
                _tmpContainerObjlist = Compressor.AddCollection(new byte[][]{Compressor.ExeByte(_tmpBranchObjlist),
                Compressor.ExeByte(_tmpLocationObjlist1)});                
            }
            else if (tcSoftwareType == "3")        //  3 for Dealer
            {
                dalBranchOpSecurity dsBranch = new dalBranchOpSecurity(CurrUserObj);
                ds = dsBranch.GetSubCodesDetails(tcOperator);
                List<GetCommonMaster> _tmpBranchObjlist = GetCommonMasterlist(ds.Tables[0], "OPERATORCODE");
                dalLDClassLibrary dalobj = new dalLDClassLibrary(CurrUserObj);
                dt = dalobj.GetDealerMaster(pnCodes, pnDated, "", "", "", 1);
                List<GetCommonMaster> _tmpLocationObjlist1 = GetCommonMasterlist(dt,"3");
                _tmpContainerObjlist = Compressor.AddCollection(new byte[][]{Compressor.ExeByte(_tmpBranchObjlist),
                Compressor.ExeByte(_tmpLocationObjlist1)});
            }
            else if (tcSoftwareType == "4")        //  4 for Introducer
            {
                dalBranchOpSecurity dsBranch = new dalBranchOpSecurity(CurrUserObj);
                ds = dsBranch.GetSubCodesDetails(tcOperator);
                List<GetCommonMaster> _tmpBranchObjlist = GetCommonMasterlist(ds.Tables[0], "OPERATORCODE");
                dalLDClassLibrary dalobj = new dalLDClassLibrary(CurrUserObj);
                dt = dalobj.GetIntroducerMaster(pnCodes, pnDated, "", "", "");
                List<GetCommonMaster> _tmpLocationObjlist1 = GetCommonMasterlist(dt,"4");
                _tmpContainerObjlist = Compressor.AddCollection(new byte[][]{Compressor.ExeByte(_tmpBranchObjlist),
                Compressor.ExeByte(_tmpLocationObjlist1)});                
            }
            else if (tcSoftwareType == "5")        //  5 for Subfamily
            {
                dalBranchOpSecurity dsBranch = new dalBranchOpSecurity(CurrUserObj);
                ds = dsBranch.GetSubCodesDetails(tcOperator);
                List<GetCommonMaster> _tmpBranchObjlist = GetCommonMasterlist(ds.Tables[0], "OPERATORCODE");
                dalLDClassLibrary dalobj = new dalLDClassLibrary(CurrUserObj);
                dt = dalobj.GetSubfamily(pnCodes, pnDated, "", "", "", 1);
                List<GetCommonMaster> _tmpLocationObjlist1 = GetCommonMasterlist(dt, "5");
                _tmpContainerObjlist = Compressor.AddCollection(new byte[][]{Compressor.ExeByte(_tmpBranchObjlist),
                Compressor.ExeByte(_tmpLocationObjlist1)});
            }
            else if (tcSoftwareType == "6")        //  6 for Teamleader
            {
                dalBranchOpSecurity dsBranch = new dalBranchOpSecurity(CurrUserObj);
                ds = dsBranch.GetSubCodesDetails(tcOperator);
                List<GetCommonMaster> _tmpBranchObjlist = GetCommonMasterlist(ds.Tables[0], "OPERATORCODE");
                dalLDClassLibrary dalobj = new dalLDClassLibrary(CurrUserObj);
                dt = dalobj.GetTeamLeaderMaster(pnCodes, pnDated, "", "", "");
                List<GetCommonMaster> _tmpLocationObjlist1 = GetCommonMasterlist(dt,"6");
                _tmpContainerObjlist = Compressor.AddCollection(new byte[][]{Compressor.ExeByte(_tmpBranchObjlist),
                Compressor.ExeByte(_tmpLocationObjlist1)});                
            }
            else if (tcSoftwareType == "7")        //  7 for Relationship 
            {
                dalBranchOpSecurity dsBranch = new dalBranchOpSecurity(CurrUserObj);
                ds = dsBranch.GetSubCodesDetails(tcOperator);
                List<GetCommonMaster> _tmpBranchObjlist = GetCommonMasterlist(ds.Tables[0],"OPERATORCODE");
                dalLDClassLibrary dalobj = new dalLDClassLibrary(CurrUserObj);
                dt = dalobj.GetRelationshipMaster(pnCodes, pnDated, "", "", "");
                List<GetCommonMaster> _tmpLocationObjlist1 = GetCommonMasterlist(dt,"7");
                _tmpContainerObjlist = Compressor.AddCollection(new byte[][]{Compressor.ExeByte(_tmpBranchObjlist),
                Compressor.ExeByte(_tmpLocationObjlist1)});                
            }
            else if (tcSoftwareType == "8")
            {
                // Returns the firm list alone, with no operator filter; GetFirmsList maps the firm
                // name, user firm code and NCOMMODITY.
                dalLDClassLibrary dalobj = new dalLDClassLibrary(CurrUserObj);
                dt = dalobj.GetFirmMaster("");
                List<GetFirmMaster> _tmpLocationObjlist1 = GetFirmsList(dt,"8");
                _tmpContainerObjlist = Compressor.AddCollection(new byte[][]{Compressor.ExeByte(_tmpLocationObjlist1)});
            }
            else if (tcSoftwareType == "9")
            {
                dalBranchOpSecurity dsBranch = new dalBranchOpSecurity(CurrUserObj);
                // Software types come from a query that takes no arguments; each row is reduced to
                // its STRING1 column.
                ds = dsBranch.GetSoftwarType();
                List<SoftwareType> _tmpLocationObjlist1 = GetSoftWareTypeList(ds.Tables[0],"9");
                _tmpContainerObjlist = Compressor.AddCollection(new byte[][]{Compressor.ExeByte(_tmpLocationObjlist1)});
            } 
            // The container list, empty or not, is packed the same way as the single lists
            // returned by the other read methods.
            return Compressor.Execute<List<ListContainer>>(_tmpContainerObjlist, true, false);
        }

        /// <summary>
        /// Maps rows from several masters into the common GetCommonMaster shape, choosing the
        /// source columns by the key tcSoftwareType, and returns the list sorted by CCODE. Column
        /// presence is checked with dt.Columns.Contains, so a missing column yields "" or 0 instead
        /// of an exception. The key must be one of the handled values; any other value leaves _list
        /// null, and the OrderBy call then throws.
        /// </summary>
        private List<GetCommonMaster> GetCommonMasterlist(DataTable dt, string tcSoftwareType)
        {
            List<GetCommonMaster> _list = null;
            // Key "0" is tested in its own if, outside the else-if chain below. "0" matches none
            // of that chain's keys, so the list built here is kept through to the sort.
            if (tcSoftwareType == "0")
            {
                _list =
                    (from DataRow dr in dt.Rows
                     select new GetCommonMaster()
                     {
                         // CSELECT carries the CALLOWLDLOGIN value. UpdateUserBranchMaster treats
                         // a CSELECT of exactly "X" as selected in the list it reads back.
                         CCODE = dt.Columns.Contains("ACCOUNTCODE") ? String(dr["ACCOUNTCODE"]) : "",
                         CSELECT = dt.Columns.Contains("CALLOWLDLOGIN") ? String(dr["CALLOWLDLOGIN"]): "",
                         CBRANCHNAME = dt.Columns.Contains("BRANCHNAME") ? String(dr["BRANCHNAME"]) : "",
                         CLOCATIONCODE = dt.Columns.Contains("LOCATIONCODE") ? String(dr["LOCATIONCODE"]) : "",
                         NLOCCODE = dt.Columns.Contains("NLOCCODE") ? Double(dr["NLOCCODE"]) : 0,
                     }).ToList();

            }
            if (tcSoftwareType == "")
            {
                _list =
                    (from DataRow dr in dt.Rows
                     select new GetCommonMaster()
                     {
                         // Branch master rows also carry region and zonal codes, and their CSELECT
                         // is always "".
                         CCODE = dt.Columns.Contains("BRANCHCODE") ? String(dr["BRANCHCODE"]) : "",
                         CSELECT = "",
                         CREGIONCODE = dt.Columns.Contains("REGIONCODE") ? String(dr["REGIONCODE"]) : "",
                         CZONALCODE = dt.Columns.Contains("ZONALCODE") ? String(dr["ZONALCODE"]) : "",
                         CBRANCHNAME = dt.Columns.Contains("BRANCHNAME") ? String(dr["BRANCHNAME"]) : "",
                         CLOCATIONCODE = dt.Columns.Contains("LOCATIONCODE") ? String(dr["LOCATIONCODE"]) : "",
                         NLOCCODE = dt.Columns.Contains("NLOCCODE") ? Double(dr["NLOCCODE"]) : 0,
                     }).ToList();
            }
            else if (tcSoftwareType == "2")
            {
                // Keys "2", "3" and "5" read FAMILYCODE and FAMILYNAME; "4", "6" and "7" read
                // their own code and name columns. Every one of these keys puts the name in
                // CBRANCHNAME and leaves CSELECT empty.
                _list =
                    (from DataRow dr in dt.Rows
                     select new GetCommonMaster()
                     {
                         CCODE = dt.Columns.Contains("FAMILYCODE") ? String(dr["FAMILYCODE"]) : "",
                         CBRANCHNAME = dt.Columns.Contains("FAMILYNAME") ? String(dr["FAMILYNAME"]) : "",
                         CSELECT = "",
                     }).ToList();
            }
            else if (tcSoftwareType == "3")
            {
                _list =
                    (from DataRow dr in dt.Rows
                     select new GetCommonMaster()
                     {
                         CCODE = dt.Columns.Contains("FAMILYCODE") ? String(dr["FAMILYCODE"]) : "",
                         CBRANCHNAME = dt.Columns.Contains("FAMILYNAME") ? String(dr["FAMILYNAME"]) : "",
                         CSELECT = "",
                     }).ToList();
            }
            else if (tcSoftwareType == "4")
            {
                _list =
                    (from DataRow dr in dt.Rows
                     select new GetCommonMaster()
                     {
                         CCODE = dt.Columns.Contains("INTRODUCERCODE") ? String(dr["INTRODUCERCODE"]) : "",
                         CBRANCHNAME = dt.Columns.Contains("INTRODUCERNAME") ? String(dr["INTRODUCERNAME"]) : "",
                         CSELECT = "",
                     }).ToList();
            }
            else if (tcSoftwareType == "5")
            {
                _list =
                    (from DataRow dr in dt.Rows
                     select new GetCommonMaster()
                     {
                         CCODE = dt.Columns.Contains("FAMILYCODE") ? String(dr["FAMILYCODE"]) : "",
                         CBRANCHNAME = dt.Columns.Contains("FAMILYNAME") ? String(dr["FAMILYNAME"]) : "",
                         CSELECT = "",
                     }).ToList();
            }
            else if (tcSoftwareType == "6")
            {
                _list =
                    (from DataRow dr in dt.Rows
                     select new GetCommonMaster()
                     {
                         CCODE = dt.Columns.Contains("TEAMLEADERCODE") ? String(dr["TEAMLEADERCODE"]) : "",
                         CBRANCHNAME = dt.Columns.Contains("TEAMLEADERNAME") ? String(dr["TEAMLEADERNAME"]) : "",
                         CSELECT = "",
                     }).ToList();
            }
            else if (tcSoftwareType == "7")
            {
                _list =
                   (from DataRow dr in dt.Rows
                    select new GetCommonMaster()
                    {
                        CCODE = dt.Columns.Contains("RELATIONSHIPCODE") ? String(dr["RELATIONSHIPCODE"]) : "",
                        CBRANCHNAME = dt.Columns.Contains("RELATIONSHIPNAME") ? String(dr["RELATIONSHIPNAME"]) : "",
                        CSELECT = "",
                    }).ToList();
            }
            else if (tcSoftwareType == "OPERATORCODE")
            {
                // OPERATORCODE rows fill only CCODE and CSELECT, taken from CACCOUNTCODE and
                // CALLOWLDLOGIN.
                _list =
                   (from DataRow dr in dt.Rows
                    select new GetCommonMaster()
                    {
                        CCODE = dt.Columns.Contains("CACCOUNTCODE") ? String(dr["CACCOUNTCODE"]) : "",
                        CSELECT = dt.Columns.Contains("CALLOWLDLOGIN") ? String(dr["CALLOWLDLOGIN"]) : "",
                    }).ToList();
            }
            // OrderBy on a string key uses the default string comparer, so codes sort as text
            // rather than as numbers: "10" comes before "9".
            _list = _list.OrderBy(x => x.CCODE).ToList();
            return _list;
        }

        /// <summary>
        /// Maps NCOMMODITY through Int32. Unlike GetCommonMasterlist, the result is not sorted and
        /// keeps the table's row order.
        /// </summary>
        private List<GetFirmMaster> GetFirmsList(DataTable dt, string tcSoftwareType)
        {
            List<GetFirmMaster> _list = null;
            {
                _list = (from DataRow dr in dt.Rows
                         select new GetFirmMaster()
                         {
                             CFIRMNAME = String(dr["CFIRMNAME"]),
                             CUSERFIRMCODE = String(dr["CUSERFIRMCODE"]),
                             NCOMMODITY = Int32(dr["NCOMMODITY"]),

                         }).ToList();
            }
            return _list;
        }
        /// <summary>
        /// Each row yields a SoftwareType holding only its STRING1 value, stored as STR1; row order
        /// is kept.
        /// </summary>
        private List<SoftwareType> GetSoftWareTypeList(DataTable dt, string tcSoftwareType)
        {
            List<SoftwareType> _list = null;
            {
                _list = (from DataRow dr in dt.Rows
                         select new SoftwareType()
                         {
                             STR1 = String(dr["STRING1"])
                         }).ToList();
            }
            return _list;
        }
    }
}
