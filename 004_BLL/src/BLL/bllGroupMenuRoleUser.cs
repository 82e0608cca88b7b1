/*
 * Serves the user, group, menu-role and profile maintenance screens and their reports. Most public
 * methods get a query string from DAL.dalGroupMenuRoleUser and run it through
 * DAL.dalLDClassLibrary.LD_DataTable. They map the rows into model lists with the private fn*SC
 * helpers and return those lists packed by Compressor.AddCollection and Compressor.Execute. The
 * Win* methods skip the mapping: they write the raw table to an XML file under a new GUID name and
 * return that file zipped, with the name passed back through an out parameter. The write methods
 * read an uploaded file from the download folder, deserialize the lists it carries and pass them
 * to DAL update calls, turning DAL error strings into exceptions. The only state shared between
 * calls is the user object given to the constructor, from which every DAL object is built.
 */
using System;
using System.Data;
using System.IO;
using System.Collections.Generic;
using System.Linq;

using System.Security.Cryptography;

using BLL;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
namespace BLL
{
    /// <summary>
    /// Keeps no state beyond the current user. Every method builds its own DAL objects, so calls on
    /// one instance do not depend on each other or on their order.
    /// </summary>
    public class bllGroupMenuRoleUser : BllDisposable
    {
        /// <summary>
        /// Backing field for CurrUserObj. It is set once by the constructor and read by every
        /// method, including the FirmNumber checks that change how user rows are filtered and
        /// mapped.
        /// </summary>
        private Model.modUser _CurrUserObj = null;

        /// <summary>
        /// Nothing checks vCurrUserObj for null. With a null user, any method that reads FirmNumber
        /// or UserGroup, such as getUserGroupRoleDetails or getUserAprrovDetails, throws
        /// NullReferenceException.
        /// </summary>
        public bllGroupMenuRoleUser(Model.modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// The property is private, so only this class can read or replace the user. Every DAL
        /// constructor call and firm check goes through it.
        /// </summary>
        private Model.modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }

        /// <summary>
        /// Returns two packed lists, groups first and then profiles, and fills RoleButton from
        /// RolesCheck for the three group buttons. Groups come from GroupViewQuiry mapped by
        /// fnGroupMasterSC; profiles come from getDBAProfile mapped by fnProfileMasterSC.
        /// </summary>
        public Model.clsZipFile getGroupDetails(out string[] RoleButton)
        {
            DataTable lcl_table = new DataTable();
            DAL.dalGroupMenuRoleUser obj = new DAL.dalGroupMenuRoleUser(CurrUserObj);
            string lcQuiry = obj.GroupViewQuiry();
            lcl_table = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(lcQuiry);
            // fnGroupMasterSC checks each column before reading it, so the group view may return
            // any subset of the mapped columns; missing ones become empty strings.
            List<Model.GroupMasterSC> Out_GroupDeSc = fnGroupMasterSC(lcl_table);
            lcQuiry = obj.getDBAProfile();
            lcl_table = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(lcQuiry);
            List<Model.ProfileMasterSC> Out_ProfDesc = fnProfileMasterSC(lcl_table);

            RoleButton = null;
            // The button names are passed exactly as written and the returned array goes to the
            // caller unchanged. The earlier null assignment is overwritten here.
            RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck("BTNGROUPNEW", "BTNGROUPEDIT", "BTNGROUPDEL");
            List<Model.ListContainer> lclstListContainer = new List<Model.ListContainer>();
            // The order of the byte arrays fixes the order of the lists inside the package: groups
            // first, profiles second.
            lclstListContainer = Compressor.AddCollection(new byte[][]{
                                         Compressor.ExeByte<List<Model.GroupMasterSC>>(Out_GroupDeSc, string.Empty)
                                       , Compressor.ExeByte<List<Model.ProfileMasterSC>>(Out_ProfDesc, string.Empty)

                        });
            // Every packed result in this class calls Execute with true as the second argument.
            return Compressor.Execute(lclstListContainer, true);
        }

        /// <summary>
        /// Gathers everything the user maintenance screen loads in one call: users, groups,
        /// branches and firms, packed in that order, plus the user button roles in RoleButton.
        /// </summary>
        public Model.clsZipFile getUserGroupRoleDetails(out string[] RoleButton)
        {
            // The branch lookup uses fixed arguments: key 1, index 0, empty branch and first two
            // types, and "000" as the third type. The branch list therefore never depends on the
            // caller.
            int lnMain_Key = 1;
            int lnKeyIndex = 0;
            string lcBranch = string.Empty; string lcType1 = string.Empty; string lcType2 = string.Empty;
            string lcType3 = "000";
            DataTable lcl_table = new DataTable();
            DAL.dalGroupMenuRoleUser obj = new DAL.dalGroupMenuRoleUser(CurrUserObj);
            string lcQuiry = obj.UserDetailQuiry();
            lcl_table = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(lcQuiry);
            List<Model.GroupUserDetailSC> Out_UseDeSc = null;
            // For firm number 999999, only rows whose CAPPROVED is an empty string or 'U' are
            // kept; other firms get every row. fnCopyRows returns an empty copy of the schema when
            // nothing matches, so the mapper gets a table with no rows and returns an empty list
            // instead of failing.
            if (CurrUserObj.FirmNumber.Equals("999999"))
                Out_UseDeSc = fnGroupUserDetailSC(fnCopyRows(lcl_table.Select("CAPPROVED = '' or CAPPROVED = 'U'"), lcl_table));
            else
                Out_UseDeSc = fnGroupUserDetailSC(lcl_table);

            // The group list comes from the same GroupViewQuiry and fnGroupMasterSC path as
            // getGroupDetails and getGroupApprovDetails.
            lcQuiry = obj.GroupViewQuiry();
            lcl_table = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(lcQuiry);
            List<Model.GroupMasterSC> Out_GroupDeSc = fnGroupMasterSC(lcl_table);
            // bllCommon.FillGetBranchMasterSC maps the branch table returned by GetBranchMaster.
            List<Model.GetBranchMaster> lcstGetBranchMasterSC = bllCommon.FillGetBranchMasterSC(new DAL.dalLDClassLibrary(CurrUserObj).GetBranchMaster(lnMain_Key, lnKeyIndex, lcBranch, lcType1, lcType2, lcType3));
            // GetFirmMaster is called with an empty string, and bllCommon.FillGetFirmMasterSC maps
            // the result.
            lcl_table = new DAL.dalLDClassLibrary(CurrUserObj).GetFirmMaster(string.Empty);
            List<Model.GetFirmMaster> Firmlist = bllCommon.FillGetFirmMasterSC(lcl_table);
            RoleButton = null;
            // Unlike the upper-case group and profile button names, these names are mixed case.
            // They are passed exactly as written.
            RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck("BtnUserNew", "BtnUserEdit", "BtnUserDel");
            List<Model.ListContainer> lclstListContainer = new List<Model.ListContainer>();
            // The package holds four lists in this order: users, groups, branches, firms.
            lclstListContainer = Compressor.AddCollection(new byte[][]{
                                           Compressor.ExeByte<List<Model.GroupUserDetailSC>>(Out_UseDeSc, string.Empty)
                                         , Compressor.ExeByte<List<Model.GroupMasterSC>>(Out_GroupDeSc, string.Empty)
                                         , Compressor.ExeByte<List<Model.GetBranchMaster>>(lcstGetBranchMasterSC, string.Empty)
                                         , Compressor.ExeByte<List<Model.GetFirmMaster>>(Firmlist, string.Empty)
                        });
            return Compressor.Execute(lclstListContainer, true);
        }

        /// <summary>
        /// Loads users for the approval screen. It logs an OptionHistory entry with code 2151, the
        /// same code UpdateUserApproval uses for "Modify Users", and returns one packed list of
        /// users.
        /// </summary>
        public Model.clsZipFile getUserAprrovDetails()
        {
            DataTable lcl_table = new DataTable();
            // The history entry is written before the query runs, so it is recorded even when the
            // query or the mapping later throws.
            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("USER_MASTER", "User Details", 2151, CurrUserObj.UserGroup, string.Empty,string.Empty,0,true,1);
            DAL.dalGroupMenuRoleUser obj = new DAL.dalGroupMenuRoleUser(CurrUserObj);
            // This method passes "A" to UserDetailQuiry, while getUserGroupRoleDetails calls it
            // with no argument.
            string lcQuiry = obj.UserDetailQuiry("A");
            lcl_table = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(lcQuiry);
            List<Model.GroupUserDetailSC> Out_UseDeSc = null;
            
            // Firm 999999 gets the same '' or 'U' row pre-filter as getUserGroupRoleDetails. Other
            // firms keep only mapped items whose CAPPROVED equals "A". For those firms the mapper
            // keeps CAPPROVED as read, so a row stored as "1" is dropped. For firm 999999 such a
            // row never reaches the mapper, because the pre-filter already removed it.
            if (CurrUserObj.FirmNumber.Equals("999999"))
                Out_UseDeSc = fnGroupUserDetailSC(fnCopyRows(lcl_table.Select("CAPPROVED = '' or CAPPROVED = 'U'"), lcl_table));
            else
                Out_UseDeSc = fnGroupUserDetailSC(lcl_table).Where(Fnd => Fnd.CAPPROVED == "A").ToList();

            List<Model.ListContainer> lclstListContainer = new List<Model.ListContainer>();
            lclstListContainer = Compressor.AddCollection(new byte[][]{
                                           Compressor.ExeByte<List<Model.GroupUserDetailSC>>(Out_UseDeSc, string.Empty)
                                          
                        });
            return Compressor.Execute(lclstListContainer, true);
        }

        /// <summary>
        /// Runs the user report query for the date flag and range and maps every row with
        /// fnGroupUserDetailSC, with no approval filter. That mapper reads CUSERID, CUSERNAME,
        /// CDEPARTMENT, CGROUPID and several other columns unchecked, so the report query must
        /// return them or the mapping throws.
        /// </summary>
        public Model.clsZipFile UserReportDeatails(string ChkDate, DateTime DtFrom, DateTime DtTo)
        {
            DataTable lcl_table = new DataTable();
            DAL.dalGroupMenuRoleUser obj = new DAL.dalGroupMenuRoleUser(CurrUserObj);
            string lcQuiry = obj.UserReportQuiry(ChkDate, DtFrom, DtTo);
            lcl_table = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(lcQuiry);
            // fnGroupUserDetailSC already returns a List, so ToList makes a second list with the
            // same items.
            List<Model.GroupUserDetailSC> Out_UseDeSc = fnGroupUserDetailSC(lcl_table).ToList();
            List<Model.ListContainer> lclstListContainer = new List<Model.ListContainer>();
            lclstListContainer = Compressor.AddCollection(new byte[][]{
                                           Compressor.ExeByte<List<Model.GroupUserDetailSC>>(Out_UseDeSc, string.Empty)

                        });
            return Compressor.Execute(lclstListContainer, true);
        }

        /// <summary>
        /// Same shape as UserReportDeatails but with the user audit query. Any NEW* columns that
        /// query returns fill the NEW* properties; absent NEW* dates default to today.
        /// </summary>
        public Model.clsZipFile UserAuditRepDeatails(string ChkDate, DateTime DtFrom, DateTime DtTo)
        {
            DataTable lcl_table = new DataTable();
            DAL.dalGroupMenuRoleUser obj = new DAL.dalGroupMenuRoleUser(CurrUserObj);
            string lcQuiry = obj.UserAuditRepQuiry(ChkDate, DtFrom, DtTo);
            lcl_table = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(lcQuiry);
            List<Model.GroupUserDetailSC> Out_UseDeSc = fnGroupUserDetailSC(lcl_table).ToList();
            List<Model.ListContainer> lclstListContainer = new List<Model.ListContainer>();
            lclstListContainer = Compressor.AddCollection(new byte[][]{
                                           Compressor.ExeByte<List<Model.GroupUserDetailSC>>(Out_UseDeSc, string.Empty)

                        });
            return Compressor.Execute(lclstListContainer, true);
        }

        /// <summary>
        /// Runs UserGroupProfQuiry but maps it as user details, so that query's result must include
        /// every column fnGroupUserDetailSC reads unchecked. GroupProfileReportDetails runs the
        /// same query and maps it as groups instead.
        /// </summary>
        public Model.clsZipFile GroupReportDetails()
        {
            DataTable lcl_table = new DataTable();
            DAL.dalGroupMenuRoleUser obj = new DAL.dalGroupMenuRoleUser(CurrUserObj);
            string lcQuiry = obj.UserGroupProfQuiry();
            lcl_table = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(lcQuiry);
            List<Model.GroupUserDetailSC> Out_UseDeSc = fnGroupUserDetailSC(lcl_table).ToList();
            List<Model.ListContainer> lclstListContainer = new List<Model.ListContainer>();
            lclstListContainer = Compressor.AddCollection(new byte[][]{
                                           Compressor.ExeByte<List<Model.GroupUserDetailSC>>(Out_UseDeSc, string.Empty)

                        });
            return Compressor.Execute(lclstListContainer, true);
        }

        /// <summary>
        /// Logs OptionHistory with code 2152, the code UpdateUserApproval uses for "GROUP PARAMETER
        /// SETUP". It returns only the groups whose CAPPROVED equals "A".
        /// </summary>
        public Model.clsZipFile getGroupApprovDetails()
        {
            DataTable lcl_table = new DataTable();
            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("USER_MASTER", "Group Details", 2152, CurrUserObj.UserGroup, string.Empty, string.Empty, 0, true, 1);
            DAL.dalGroupMenuRoleUser obj = new DAL.dalGroupMenuRoleUser(CurrUserObj);
            string lcQuiry = obj.GroupViewQuiry();
            lcl_table = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(lcQuiry);
            List<Model.GroupMasterSC> Out_GroupDeSc = fnGroupMasterSC(lcl_table);
            // fnGroupMasterSC leaves CAPPROVED as read, so this filter matches the stored value
            // "A" exactly. An empty or missing CAPPROVED column removes every group.
            List<Model.GroupMasterSC> Out_GroupDeScApp = Out_GroupDeSc.Where(w => w.CAPPROVED == "A").ToList();
            List<Model.ListContainer> lclstListContainer = new List<Model.ListContainer>();
            lclstListContainer = Compressor.AddCollection(new byte[][]{
                                           Compressor.ExeByte<List<Model.GroupMasterSC>>(Out_GroupDeScApp, string.Empty)

                        });
            return Compressor.Execute(lclstListContainer, true);
        }

        /// <summary>
        /// Runs the profile audit query for the date flag and range and packs the rows mapped by
        /// fnProfileAuditSC. That mapper needs a DMODDATE column; all its other columns are
        /// optional.
        /// </summary>
        public Model.clsZipFile AuditProfileDetails(string ChkDate, DateTime DtFrom, DateTime DtTo)
        {
            DataTable lcl_table = new DataTable();
            DAL.dalGroupMenuRoleUser obj = new DAL.dalGroupMenuRoleUser(CurrUserObj);
            string lcQuiry = obj.AuditProfileQuiry(ChkDate, DtFrom, DtTo);
            lcl_table = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(lcQuiry);
            List<Model.ProfileAuditSC> lstProfAudSC = fnProfileAuditSC(lcl_table);
            List<Model.ListContainer> lclstListContainer = new List<Model.ListContainer>();
            lclstListContainer = Compressor.AddCollection(new byte[][]{
                                           Compressor.ExeByte<List<Model.ProfileAuditSC>>(lstProfAudSC, string.Empty)

                        });
            return Compressor.Execute(lclstListContainer, true);
        }

        /// <summary>
        /// Logs OptionHistory with code 2154, the code UpdateUserApproval uses for "Profile
        /// Parameter Setup". It returns profiles, filtered to CAPPROVED "A" only when Appru is
        /// exactly "A"; any other Appru, including null, returns all rows. It also fills RoleButton
        /// for the three profile buttons.
        /// </summary>
        public Model.clsZipFile getProfileDetails(string Appru, out string[] RoleButton)
        {
            DataTable lcl_table = new DataTable();
            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("USER_MASTER", "Profile Details", 2154, CurrUserObj.UserGroup, string.Empty, string.Empty, 0, true, 1);
            DAL.dalGroupMenuRoleUser obj = new DAL.dalGroupMenuRoleUser(CurrUserObj);
            string lcQuiry = obj.ProfileQuiry();
            lcl_table = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(lcQuiry);
            // fnProfileMasterSC runs once, whichever branch is taken. Example: rows with CAPPROVED
            // "A", "U" and "" give one item when Appru is "A" and three items otherwise.
            List<Model.ProfileMasterSC> Out_ProfDesc = Appru == "A" ? fnProfileMasterSC(lcl_table).Where(wh => wh.CAPPROVED == "A").ToList() : fnProfileMasterSC(lcl_table);
            
            RoleButton = null;
            RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck("BTNPROFNEW", "BTNPROFEDIT", "BTNPROFDEL");
            List<Model.ListContainer> lclstListContainer = new List<Model.ListContainer>();
            lclstListContainer = Compressor.AddCollection(new byte[][]{
                                         Compressor.ExeByte<List<Model.ProfileMasterSC>>(Out_ProfDesc, string.Empty)
                        });
            return Compressor.Execute(lclstListContainer, true);
        }

        /// <summary>
        /// Uses the same UserGroupProfQuiry as GroupReportDetails and WinReportGroupAudit, but maps
        /// the rows with fnGroupMasterSC. Every column is optional there, so this mapping does not
        /// fail on missing columns.
        /// </summary>
        public Model.clsZipFile GroupProfileReportDetails()
        {
            DataTable lcl_table = new DataTable();
            DAL.dalGroupMenuRoleUser obj = new DAL.dalGroupMenuRoleUser(CurrUserObj);
            string lcQuiry = obj.UserGroupProfQuiry();
            lcl_table = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(lcQuiry);
            List<Model.GroupMasterSC> Out_GroupSC = fnGroupMasterSC(lcl_table).ToList();
            List<Model.ListContainer> lclstListContainer = new List<Model.ListContainer>();
            lclstListContainer = Compressor.AddCollection(new byte[][]{
                                           Compressor.ExeByte<List<Model.GroupMasterSC>>(Out_GroupSC, string.Empty)

                        });
            return Compressor.Execute(lclstListContainer, true);
        }

        /// <summary>
        /// Packs the group audit rows for the date flag and range, mapped by fnGroupAuditReportSC.
        /// GroupAuditWinReport runs the same query and returns the raw table as XML.
        /// </summary>
        public Model.clsZipFile GroupAuditRepDetails(string ChkDate, DateTime DtFrom, DateTime DtTo)
        {
            DataTable lcl_table = new DataTable();
            DAL.dalGroupMenuRoleUser obj = new DAL.dalGroupMenuRoleUser(CurrUserObj);
            string lcQuiry = obj.GroupAuditRepQ(ChkDate, DtFrom, DtTo);
            lcl_table = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(lcQuiry);
            List<Model.GroupAuditReportSC> Out_GroupSC = fnGroupAuditReportSC(lcl_table);
            List<Model.ListContainer> lclstListContainer = new List<Model.ListContainer>();
            lclstListContainer = Compressor.AddCollection(new byte[][]{
                                           Compressor.ExeByte<List<Model.GroupAuditReportSC>>(Out_GroupSC, string.Empty)

                        });
            return Compressor.Execute(lclstListContainer, true);
        }
        /// <summary>
        /// Maps login report rows. USERNAME, MACHINEIP and STATUS are optional and default to empty
        /// strings. LOGONDAY, LOGOUTDAY and ELAPSEDMINUTES are read unchecked, so a missing one
        /// makes the DataRow indexer throw ArgumentException, which reaches the caller. An empty
        /// table gives an empty list.
        /// </summary>
        private List<Model.UserLoginReportSC> fnUserLoginReportSC(DataTable lcl_table)
        {
            List<Model.UserLoginReportSC> lstfnUserLoginReportSC = null;
            try
            {
                lstfnUserLoginReportSC = lcl_table.Rows.Cast<DataRow>().Select(row => new Model.UserLoginReportSC
                {
                    USERNAME = lcl_table.Columns.Contains("USERNAME") ? bllBase.String(row["USERNAME"], true) : "",
                    MACHINEIP = lcl_table.Columns.Contains("MACHINEIP") ? bllBase.String(row["MACHINEIP"], true) : "",
                    LOGONDAY = bllBase.String(row["LOGONDAY"], true),
                    LOGOUTDAY = bllBase.String(row["LOGOUTDAY"], true),
                    STATUS = lcl_table.Columns.Contains("STATUS") ? bllBase.String(row["STATUS"], true) : "",
                    ELAPSEDMINUTES = bllBase.Int32(row["ELAPSEDMINUTES"])

                }).ToList();
            }
            catch (Exception ex)
            {
                // The catch passes every mapping failure on to the caller; none is swallowed and
                // no partial list is returned.
                throw ex;
            }
            return lstfnUserLoginReportSC;
        }
        /// <summary>
        /// Runs UserGroupProfQuiry, the same query as GroupReportDetails, and returns the unmapped
        /// table. The table is written as XML under a new GUID file name, zipped by
        /// ServerZip.fnZipData, and the name is handed back in p_OutputType.
        /// </summary>
        public Model.clsZipFile WinReportGroupAudit(out string p_OutputType)
        {
            DataTable lcl_table = new DataTable();
            DAL.dalGroupMenuRoleUser obj = new DAL.dalGroupMenuRoleUser(CurrUserObj);
            string lcQuiry = obj.UserGroupProfQuiry();
            lcl_table = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(lcQuiry);
            // Only a null table skips the file. An empty table is still written and zipped.
            if (lcl_table != null)
            {
                string fileName = string.Empty;
                // A fresh GUID gives each call its own file, so concurrent report requests do not
                // overwrite each other. The same name goes to DataTableToXml, ServerZip.fnZipData
                // and the caller.
                fileName = Guid.NewGuid().ToString();
                XmlFileWriter.DataTableToXml(lcl_table, fileName, true);
                // Despite its name, p_OutputType carries the generated file name and not a format.
                p_OutputType = fileName;
                return ServerZip.fnZipData(fileName);
            }
            // When no table comes back, the caller gets an empty name and a null package.
            p_OutputType = string.Empty;
            return null;
        }
        /// <summary>
        /// The XML counterpart of GroupAuditRepDetails. It uses the same GroupAuditRepQ query,
        /// skips the mapping, and follows the GUID file, zip and out-name steps of
        /// WinReportGroupAudit.
        /// </summary>
        public Model.clsZipFile GroupAuditWinReport(string ChkDate, DateTime DtFrom, DateTime DtTo, out string p_OutputType)
        {
            DataTable lcl_table = new DataTable();
            DAL.dalGroupMenuRoleUser obj = new DAL.dalGroupMenuRoleUser(CurrUserObj);
            string lcQuiry = obj.GroupAuditRepQ(ChkDate, DtFrom, DtTo);
            lcl_table = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(lcQuiry);
            if (lcl_table != null)
            {
                string fileName = string.Empty;
                fileName = Guid.NewGuid().ToString();
                XmlFileWriter.DataTableToXml(lcl_table, fileName, true);
                p_OutputType = fileName;
                return ServerZip.fnZipData(fileName);
            }
            p_OutputType = string.Empty;
            return null;
        }
        /// <summary>
        /// Runs the logon query for the date flag and range and packs the rows mapped by
        /// fnUserLoginReportSC. That mapper throws if LOGONDAY, LOGOUTDAY or ELAPSEDMINUTES is
        /// missing.
        /// </summary>
        public Model.clsZipFile UserLoginRepDetails(string ChkDate, DateTime DtFrom, DateTime DtTo)
        {
            DataTable lcl_table = new DataTable();
            DAL.dalGroupMenuRoleUser obj = new DAL.dalGroupMenuRoleUser(CurrUserObj);
            string lcQuiry = obj.UserLogOnQuiry(ChkDate, DtFrom, DtTo);
            lcl_table = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(lcQuiry);
            List<Model.UserLoginReportSC> Out_GroupSC = fnUserLoginReportSC(lcl_table);
            List<Model.ListContainer> lclstListContainer = new List<Model.ListContainer>();
            lclstListContainer = Compressor.AddCollection(new byte[][]{
                                           Compressor.ExeByte<List<Model.UserLoginReportSC>>(Out_GroupSC, string.Empty)

                        });
            return Compressor.Execute(lclstListContainer, true);
        }
            
        /// <summary>
        /// The XML counterpart of UserLoginRepDetails. The raw logon table goes out as a zipped XML
        /// file named by a new GUID, and the name is returned in p_OutputType.
        /// </summary>
        public Model.clsZipFile WinRepUserLogin(string ChkDate, DateTime DtFrom, DateTime DtTo, out string p_OutputType)
        {
            DataTable lcl_table = new DataTable();
            DAL.dalGroupMenuRoleUser obj = new DAL.dalGroupMenuRoleUser(CurrUserObj);
            string lcQuiry = obj.UserLogOnQuiry(ChkDate, DtFrom, DtTo);
            lcl_table = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(lcQuiry);
            if (lcl_table != null)
            {
                string fileName = string.Empty;
                fileName = Guid.NewGuid().ToString();
                XmlFileWriter.DataTableToXml(lcl_table, fileName, true);
                p_OutputType = fileName;
                return ServerZip.fnZipData(fileName);
            }
            p_OutputType = string.Empty;
            return null;
        }

        /// <summary>
        /// Maps group audit rows. CMENUROLE fills MENUROLE and CUSERNAME fills OPERATORS; every
        /// other string column keeps its own name and defaults to empty when absent. DMODDATE goes
        /// through BLLConverter.GetDateTime, which receives the row and the column name rather than
        /// a value, so its handling of a missing column is decided there.
        /// </summary>
        private List<Model.GroupAuditReportSC> fnGroupAuditReportSC(DataTable lcl_table)
        {
            List<Model.GroupAuditReportSC> lstGroupAuditReportSC = null;
            try
            {
                lstGroupAuditReportSC = lcl_table.Rows.Cast<DataRow>().Select(row => new Model.GroupAuditReportSC
                {
                    CGROUPID = lcl_table.Columns.Contains("CGROUPID") ? bllBase.String(row["CGROUPID"], true) : "",
                    MENUROLE = lcl_table.Columns.Contains("CMENUROLE") ? bllBase.String(row["CMENUROLE"], true) : "",
                    OLDMENUROLEDESC = lcl_table.Columns.Contains("OLDMENUROLEDESC") ? bllBase.String(row["OLDMENUROLEDESC"], true) : "",
                    NEWMENUROLEDESC = lcl_table.Columns.Contains("NEWMENUROLEDESC") ? bllBase.String(row["NEWMENUROLEDESC"], true) : "",

                    OPERATORS = lcl_table.Columns.Contains("CUSERNAME") ? bllBase.String(row["CUSERNAME"], true) : "",
                    DMODDATE = BLLConverter.GetDateTime(row, "DMODDATE"),
                    CMACHINEIP = lcl_table.Columns.Contains("CMACHINEIP") ? bllBase.String(row["CMACHINEIP"], true) : "",
                    OLDCAPPROVED = lcl_table.Columns.Contains("OLDCAPPROVED") ? bllBase.String(row["OLDCAPPROVED"], true) : "",
                    NEWCAPPROVED = lcl_table.Columns.Contains("NEWCAPPROVED") ? bllBase.String(row["NEWCAPPROVED"], true) : "",
                    CACTION = lcl_table.Columns.Contains("CACTION") ? bllBase.String(row["CACTION"], true) : "",

                }).ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return lstGroupAuditReportSC;
        }

        /// <summary>
        /// Maps profile rows. Every column is checked first, so the profile and DBA profile queries
        /// may return any subset; missing strings become empty and a missing NMINPSWLENGTH becomes
        /// 0.
        /// </summary>
        private List<Model.ProfileMasterSC> fnProfileMasterSC(DataTable lcl_table)
        {
            List<Model.ProfileMasterSC> lstProfileMasterSC = null;
            try
            {
                lstProfileMasterSC = lcl_table.Rows.Cast<DataRow>().Select(row => new Model.ProfileMasterSC
                {
                    CPROFILEID = lcl_table.Columns.Contains("CPROFILEID") ? bllBase.String(row["CPROFILEID"], true) : "",
                    CFAILLOGATTEMPT = lcl_table.Columns.Contains("CFAILLOGATTEMPT") ? bllBase.String(row["CFAILLOGATTEMPT"], true) : "",
                    CPWDLIFETIME = lcl_table.Columns.Contains("CPWDLIFETIME") ? bllBase.String(row["CPWDLIFETIME"], true) : "",
                    CPWDREUSETIME = lcl_table.Columns.Contains("CPWDREUSETIME") ? bllBase.String(row["CPWDREUSETIME"], true) : "",
                    CPWDREUSEMAX = lcl_table.Columns.Contains("CPWDREUSEMAX") ? bllBase.String(row["CPWDREUSEMAX"], true) : "",
                    CPWDLOCKTIME = lcl_table.Columns.Contains("CPWDLOCKTIME") ? bllBase.String(row["CPWDLOCKTIME"], true) : "",
                    CPWDGRACETIME = lcl_table.Columns.Contains("CPWDGRACETIME") ? bllBase.String(row["CPWDGRACETIME"], true) : "",
                    CAPPROVED = lcl_table.Columns.Contains("CAPPROVED") ? (bllBase.String(row["CAPPROVED"], true) == "A" ? "A" : bllBase.String(row["CAPPROVED"], true)) : "",
                    NMINPSWLENGTH = lcl_table.Columns.Contains("NMINPSWLENGTH") ? bllBase.Int32(row["NMINPSWLENGTH"]) : 0,
                    CCONCURRENTSESSION = lcl_table.Columns.Contains("CCONCURRENTSESSION") ? bllBase.String(row["CCONCURRENTSESSION"], true) : "",
                    CCREATEDBY = lcl_table.Columns.Contains("CCREATEDBY") ? bllBase.String(row["CCREATEDBY"], true) : ""

                }).ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return lstProfileMasterSC;
        }

        /// <summary>
        /// Maps profile audit rows as OLD/NEW pairs for each profile setting, plus who changed
        /// them, from where and when. Every column is optional except DMODDATE, which is read
        /// unchecked and makes the indexer throw ArgumentException if the audit query omits it.
        /// </summary>
        private List<Model.ProfileAuditSC> fnProfileAuditSC(DataTable lcl_table)
        {
            List<Model.ProfileAuditSC> lstProfileMasterSC = null;
            try
            {
                lstProfileMasterSC = lcl_table.Rows.Cast<DataRow>().Select(row => new Model.ProfileAuditSC
                {
                    CPROFILEID = lcl_table.Columns.Contains("CPROFILEID") ? bllBase.String(row["CPROFILEID"], true) : "",
                    OLDCFAILLOGATTEMPT = lcl_table.Columns.Contains("OLDCFAILLOGATTEMPT") ? bllBase.String(row["OLDCFAILLOGATTEMPT"], true) : "",
                    NEWCFAILLOGATTEMPT = lcl_table.Columns.Contains("NEWCFAILLOGATTEMPT") ? bllBase.String(row["NEWCFAILLOGATTEMPT"], true) : "",
                    OLDCPWDLIFETIME = lcl_table.Columns.Contains("OLDCPWDLIFETIME") ? bllBase.String(row["OLDCPWDLIFETIME"], true) : "",
                    NEWCPWDLIFETIME = lcl_table.Columns.Contains("NEWCPWDLIFETIME") ? bllBase.String(row["NEWCPWDLIFETIME"], true) : "",
                    OLDCPWDREUSETIME = lcl_table.Columns.Contains("OLDCPWDREUSETIME") ? bllBase.String(row["OLDCPWDREUSETIME"], true) : "",
                    NEWCPWDREUSETIME = lcl_table.Columns.Contains("NEWCPWDREUSETIME") ? bllBase.String(row["NEWCPWDREUSETIME"], true) : "",
                    OLDCPWDREUSEMAX = lcl_table.Columns.Contains("OLDCPWDREUSEMAX") ? bllBase.String(row["OLDCPWDREUSEMAX"], true) : "",
                    NEWCPWDREUSEMAX = lcl_table.Columns.Contains("NEWCPWDREUSEMAX") ? bllBase.String(row["NEWCPWDREUSEMAX"], true) : "",
                    OLDCPWDLOCKTIME = lcl_table.Columns.Contains("OLDCPWDLOCKTIME") ? bllBase.String(row["OLDCPWDLOCKTIME"], true) : "",
                    NEWCPWDLOCKTIME = lcl_table.Columns.Contains("NEWCPWDLOCKTIME") ? bllBase.String(row["NEWCPWDLOCKTIME"], true) : "",
                    OLDCPWDGRACETIME = lcl_table.Columns.Contains("OLDCPWDGRACETIME") ? bllBase.String(row["OLDCPWDGRACETIME"], true) : "",
                    NEWCPWDGRACETIME = lcl_table.Columns.Contains("NEWCPWDGRACETIME") ? bllBase.String(row["NEWCPWDGRACETIME"], true) : "",
                    OLDCAPPROVED = lcl_table.Columns.Contains("OLDCAPPROVED") ? bllBase.String(row["OLDCAPPROVED"], true) : "",
                    NEWCAPPROVED = lcl_table.Columns.Contains("NEWCAPPROVED") ? bllBase.String(row["NEWCAPPROVED"], true) : "",
                    OLDNMINPSWLENGTH = lcl_table.Columns.Contains("OLDNMINPSWLENGTH") ? bllBase.Int32(row["OLDNMINPSWLENGTH"]) : 0,
                    NEWNMINPSWLENGTH = lcl_table.Columns.Contains("NEWNMINPSWLENGTH") ? bllBase.Int32(row["NEWNMINPSWLENGTH"]) : 0,
                    OLDCCONCURRENTSESSION = lcl_table.Columns.Contains("OLDCCONCURRENTSESSION") ? bllBase.String(row["OLDCCONCURRENTSESSION"], true) : "",
                    NEWCCONCURRENTSESSION = lcl_table.Columns.Contains("NEWCCONCURRENTSESSION") ? bllBase.String(row["NEWCCONCURRENTSESSION"], true) : "",
                    DMODDATE = bllBase.DateTime(row["DMODDATE"]),
                    CUSERNAME = lcl_table.Columns.Contains("CUSERNAME") ? bllBase.String(row["CUSERNAME"], true) : "",
                    CMACHINEIP = lcl_table.Columns.Contains("CMACHINEIP") ? bllBase.String(row["CMACHINEIP"], true) : ""

                }).ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return lstProfileMasterSC;
        }

        /// <summary>
        /// Maps user rows for every user screen and report. CUSERID, CUSERNAME, CDEPARTMENT,
        /// CGROUPID, CUSERLOCK, CUSERBRANCH, CUSERBANKID, CUSEREMAILID, CLOGINSTATUS,
        /// CUSERIDSTATUS, DCREATEDDATE, DAPPROVEDDATE, CCREATEDBY, CAPPROVED, DINACTIVEFROM and
        /// DINACTIVETO are read unchecked, so every query fed here must return them. The NEW* and
        /// other checked columns are optional.
        /// </summary>
        private List<Model.GroupUserDetailSC> fnGroupUserDetailSC(DataTable lcl_table)
        {
            List<Model.GroupUserDetailSC> lstGroupMasterSC = null;
            try
            {
                lstGroupMasterSC = lcl_table.Rows.Cast<DataRow>().Select(row => new Model.GroupUserDetailSC
                {
                    CUSERID = bllBase.String(row["CUSERID"], true),
                    CUSERNAME = bllBase.String(row["CUSERNAME"], true),
                    NEWCUSERNAME = lcl_table.Columns.Contains("NEWCUSERNAME") ? bllBase.String(row["NEWCUSERNAME"], true) : "",
                    CPASSWORD = lcl_table.Columns.Contains("CPASSWORD") ? bllBase.String(row["CPASSWORD"], true) : "",
                    NEWCPASSWORD = lcl_table.Columns.Contains("NEWCPASSWORD") ? bllBase.String(row["NEWCPASSWORD"], true) : "",
                    CUSERLEVEL = lcl_table.Columns.Contains("CUSERLEVEL") ? bllBase.String(row["CUSERLEVEL"], true) : "",
                    NEWCUSERLEVEL = lcl_table.Columns.Contains("NEWCUSERLEVEL") ? bllBase.String(row["NEWCUSERLEVEL"], true) : "",
                    CDEPARTMENT = bllBase.String(row["CDEPARTMENT"], true),
                    NEWCDEPARTMENT = lcl_table.Columns.Contains("NEWCDEPARTMENT") ? bllBase.String(row["NEWCDEPARTMENT"], true) : "",
                    CGROUPID = bllBase.String(row["CGROUPID"], true),
                    NEWCGROUPID = lcl_table.Columns.Contains("NEWCGROUPID") ? bllBase.String(row["NEWCGROUPID"], true) : "",
                    CUSERLOCK = bllBase.String(row["CUSERLOCK"], true),
                    NEWCUSERLOCK = lcl_table.Columns.Contains("NEWCUSERLOCK") ? bllBase.String(row["NEWCUSERLOCK"], true) : "",
                    CUSERBRANCH = bllBase.String(row["CUSERBRANCH"], true),
                    NEWCUSERBRANCH = lcl_table.Columns.Contains("NEWCUSERBRANCH") ? bllBase.String(row["NEWCUSERBRANCH"], true) : "",
                    CUSERBANKID = bllBase.String(row["CUSERBANKID"], true),
                    NEWCUSERBANKID = lcl_table.Columns.Contains("NEWCUSERBANKID") ? bllBase.String(row["NEWCUSERBANKID"], true) : "",
                    CUSEREMAILID = bllBase.String(row["CUSEREMAILID"], true),
                    NEWCUSEREMAILID = lcl_table.Columns.Contains("NEWCUSEREMAILID") ? bllBase.String(row["NEWCUSEREMAILID"], true) : "",
                    CLOGINSTATUS = bllBase.String(row["CLOGINSTATUS"], true),
                    NEWCLOGINSTATUS = lcl_table.Columns.Contains("NEWCLOGINSTATUS") ? bllBase.String(row["NEWCLOGINSTATUS"], true) : "",
                    CUSERIDSTATUS = bllBase.String(row["CUSERIDSTATUS"], true),
                    NEWCUSERIDSTATUS = lcl_table.Columns.Contains("NEWCUSERIDSTATUS") ? bllBase.String(row["NEWCUSERIDSTATUS"], true) : "",
                    DCREATEDDATE = bllBase.DateTime(row["DCREATEDDATE"]),
                    NEWDCREATEDDATE = lcl_table.Columns.Contains("NEWDCREATEDDATE") ? bllBase.DateTime(row["NEWDCREATEDDATE"]) : DateTime.Today,
                    DAPPROVEDDATE = bllBase.DateTime(row["DAPPROVEDDATE"]),
                    NEWDAPPROVEDDATE = lcl_table.Columns.Contains("NEWDAPPROVEDDATE") ? bllBase.DateTime(row["NEWDAPPROVEDDATE"]) : DateTime.Today,
                    CAPPROVEDBY = lcl_table.Columns.Contains("CAPPROVEDBY") ? bllBase.String(row["CAPPROVEDBY"], true) : "",
                    NEWCAPPROVEDBY = lcl_table.Columns.Contains("NEWCAPPROVEDBY") ? bllBase.String(row["NEWCAPPROVEDBY"], true) : "",
                    DMODDATE = lcl_table.Columns.Contains("DMODDATE") ? bllBase.DateTime(row["DMODDATE"]) : DateTime.Today,
                    CLOGINNAME = lcl_table.Columns.Contains("CLOGINNAME") ? bllBase.String(row["CLOGINNAME"], true) : "",
                    CMACHINEIP = lcl_table.Columns.Contains("CMACHINEIP") ? bllBase.String(row["CMACHINEIP"], true) : "",
                    CCREATEDBY = bllBase.String(row["CCREATEDBY"], true),
                    NEWCCREATEDBY = lcl_table.Columns.Contains("NEWCCREATEDBY") ? bllBase.String(row["NEWCCREATEDBY"], true) : "",
                    CAPPROVED = CurrUserObj.FirmNumber == "999999" ? (bllBase.String(row["CAPPROVED"], true) == "A" ? "A" : (bllBase.String(row["CAPPROVED"], true) == "1" ? "A" : bllBase.String(row["CAPPROVED"], true))) : (bllBase.String(row["CAPPROVED"], true) == "A" ? "A" : bllBase.String(row["CAPPROVED"], true)),
                    NEWCAPPROVED = lcl_table.Columns.Contains("NEWCAPPROVED") ? bllBase.String(row["NEWCAPPROVED"], true) : "",
                    CPSWDEXPIRED = lcl_table.Columns.Contains("CPSWDEXPIRED") ? bllBase.String(row["CPSWDEXPIRED"], true) : "",
                    DINACTIVEFROM = bllBase.DateTime(row["DINACTIVEFROM"]),
                    NEWDINACTIVEFROM = lcl_table.Columns.Contains("NEWDINACTIVEFROM") ? bllBase.DateTime(row["NEWDINACTIVEFROM"]) : DateTime.Today,
                    DINACTIVETO = bllBase.DateTime(row["DINACTIVETO"]),
                    NEWDINACTIVETO = lcl_table.Columns.Contains("NEWDINACTIVETO") ? bllBase.DateTime(row["NEWDINACTIVETO"]) : DateTime.Today,
                    CPROFILE = lcl_table.Columns.Contains("CPROFILE") ? bllBase.String(row["CPROFILE"], true) : "",
                    CUSERFIRMCODE = lcl_table.Columns.Contains("CUSERFIRMCODE") ? bllBase.String(row["CUSERFIRMCODE"], true) : "",
                    CACTION = lcl_table.Columns.Contains("CACTION") ? bllBase.String(row["CACTION"], true) : string.Empty,
                    NMOBILE = lcl_table.Columns.Contains("nMobile") ? bllBase.Double(row["nMobile"]) : 0,
                    DDORMANTDATE = lcl_table.Columns.Contains("dDormantDate") ? bllBase.DateTime(row["dDormantDate"]) : DateTime.Today,
                    CDORMANT = lcl_table.Columns.Contains("cDormant") ? bllBase.String(row["cDormant"], true) : "",
                }).ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return lstGroupMasterSC;
        }

        /// <summary>
        /// Maps group, menu and role rows into one shape. Every column is optional and defaults to
        /// an empty string, so the group view, UserGroupProfQuiry and the getDBAProfile-free paths
        /// can all share this mapper.
        /// </summary>
        private List<Model.GroupMasterSC> fnGroupMasterSC(DataTable lcl_table)
        {
            List<Model.GroupMasterSC> lstGroupMasterSC = null;
            try
            {
                lstGroupMasterSC = lcl_table.Rows.Cast<DataRow>().Select(row => new Model.GroupMasterSC
                {
                    CGROUPID = lcl_table.Columns.Contains("CGROUPID") ? bllBase.String(row["CGROUPID"], true) : string.Empty,
                    CGROUPNAME = lcl_table.Columns.Contains("CGROUPNAME") ? bllBase.String(row["CGROUPNAME"], true) : string.Empty,
                    CPROFILE = lcl_table.Columns.Contains("CPROFILE") ? bllBase.String(row["CPROFILE"], true) : string.Empty,
                    CSOFTWARETYPE = lcl_table.Columns.Contains("CSOFTWARETYPE") ? bllBase.String(row["CSOFTWARETYPE"], true) : string.Empty,
                    CAPPROVED = lcl_table.Columns.Contains("CAPPROVED") ? (bllBase.String(row["CAPPROVED"], true) == "A" ? "A" : bllBase.String(row["CAPPROVED"], true)) : string.Empty,
                    CROLEDESCRIPTION = lcl_table.Columns.Contains("CROLEDESCRIPTION") ? bllBase.String(row["CROLEDESCRIPTION"], true) : string.Empty,
                    CMENUDESCRIPTION = lcl_table.Columns.Contains("CMENUDESCRIPTION") ? bllBase.String(row["CMENUDESCRIPTION"], true) : string.Empty,
                    CMENUROLE = lcl_table.Columns.Contains("CMENUROLE") ? bllBase.String(row["CMENUROLE"], true) : string.Empty,
                    CMENUIN = lcl_table.Columns.Contains("CMENUIN") ? bllBase.String(row["CMENUIN"], true) : string.Empty,
                    MAINMENU = lcl_table.Columns.Contains("MAINMENU") ? bllBase.String(row["MAINMENU"], true) : string.Empty,
                    SUBMENU1 = lcl_table.Columns.Contains("SUBMENU1") ? bllBase.String(row["SUBMENU1"], true) : string.Empty,
                    SUBMENU2 = lcl_table.Columns.Contains("SUBMENU2") ? bllBase.String(row["SUBMENU2"], true) : string.Empty,
                    SUBMENU3 = lcl_table.Columns.Contains("SUBMENU3") ? bllBase.String(row["SUBMENU3"], true) : string.Empty,
                    SUBMENU4 = lcl_table.Columns.Contains("SUBMENU4") ? bllBase.String(row["SUBMENU4"], true) : string.Empty,
                    CCREATEDBY = lcl_table.Columns.Contains("CCREATEDBY") ? bllBase.String(row["CCREATEDBY"], true) : string.Empty,
                    CUSERID = lcl_table.Columns.Contains("CUSERID") ? bllBase.String(row["CUSERID"], true) : string.Empty,
                    CUSERNAME = lcl_table.Columns.Contains("CUSERNAME") ? bllBase.String(row["CUSERNAME"], true) : string.Empty,
                    TileTag = lcl_table.Columns.Contains("TileTag") ? bllBase.String(row["TileTag"], true).Replace("NNN", "000") : string.Empty
                }).ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return lstGroupMasterSC;
        }

        /// <summary>
        /// Maps the menu rows for one group. Every column is read unchecked, so menuLookup must
        /// return all seven or the indexer throws. MENUFLAG is true for any non-zero value, so 2
        /// gives true and 0 gives false.
        /// </summary>
        private List<Model.MenuMasterSC> fnMenuMasterSC(DataTable lcl_table)
        {
            List<Model.MenuMasterSC> lstMenuMasterSC = null;
            try
            {
                lstMenuMasterSC = lcl_table.Rows.Cast<DataRow>().Select(row => new Model.MenuMasterSC
                {
                    CGROUPID = bllBase.String(row["CGROUPID"], true),
                    CMENUIN = bllBase.String(row["CMENUIN"], true),
                    CMENUPROMPT = bllBase.String(row["CMENUPROMPT"], true),
                    MENUFLAG = (bllBase.Int32(row["MENUFLAG"]) == 0 ? false : true),
                    NASPUNIQUEID = bllBase.Int64(row["NASPUNIQUEID"]),
                    NPARENTID = bllBase.Int64(row["NPARENTID"]),
                    CBRLVLNAME = bllBase.String(row["CBRLVLNAME"], true).Replace("Clear Debit", "Clear Debit").Replace("NNN", "000"),
                }).ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return lstMenuMasterSC;
        }

        /// <summary>
        /// Maps the role rows for one group. CGROUPID and CGROUPNAME are optional; the role code,
        /// indexes, description and ROLEFLAG are required. ROLEFLAG is true for any non-zero value.
        /// </summary>
        private List<Model.RoleMasterSC> fnRoleMasterSC(DataTable lcl_table)
        {
            List<Model.RoleMasterSC> lstRoleMasterSC = null;
            try
            {
                lstRoleMasterSC = lcl_table.Rows.Cast<DataRow>().Select(row => new Model.RoleMasterSC
                {
                    CGROUPID = lcl_table.Columns.Contains("CGROUPID") ? bllBase.String(row["CGROUPID"], true) : "",
                    CGROUPNAME = lcl_table.Columns.Contains("CGROUPNAME") ? bllBase.String(row["CGROUPNAME"], true) : "",
                    CROLECODE = bllBase.String(row["CROLECODE"], true),
                    NMENUINDEX = bllBase.Int64(row["NMENUINDEX"]),
                    ROLEFLAG = (bllBase.Int32(row["ROLEFLAG"]) == 0 ? false : true),
                    CROLEDESCRIPTION = bllBase.String(row["CROLEDESCRIPTION"], true),
                    NROLEINDEX = bllBase.Int64(row["NROLEINDEX"])
                }).ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return lstRoleMasterSC;
        }

        /// <summary>
        /// Returns the menus and then the roles for tcGroupID, packed in that order. Both lookups
        /// use the same group id, so the two lists describe the same group.
        /// </summary>
        public Model.clsZipFile getMenuRoleDetails(string tcGroupID)
        {
            DataTable lcl_table = new DataTable();
            DAL.dalGroupMenuRoleUser obj = new DAL.dalGroupMenuRoleUser(CurrUserObj);
            string lcQuiry = string.Empty;
            lcQuiry = obj.menuLookup(tcGroupID);
            lcl_table = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(lcQuiry);
            List<Model.MenuMasterSC> lclstMenuMasterSC = fnMenuMasterSC(lcl_table);
            lcQuiry = obj.RoleQuiry(tcGroupID);
            lcl_table = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(lcQuiry);
            List<Model.RoleMasterSC> lclstRoleMasterSC = fnRoleMasterSC(lcl_table);
            List<Model.ListContainer> lclstListContainer = new List<Model.ListContainer>();
            lclstListContainer = Compressor.AddCollection(new byte[][]{
                                           Compressor.ExeByte<List<Model.MenuMasterSC>>(lclstMenuMasterSC, string.Empty)
                                         , Compressor.ExeByte<List<Model.RoleMasterSC>>(lclstRoleMasterSC, string.Empty)
                        });
            return Compressor.Execute(lclstListContainer, true);
        }

        /// <summary>
        /// Saves a group with its menus and roles. For "EDIT" or "NEW" it reads the uploaded
        /// archive named by GroupMenuRole, extracts the serialized lists it holds and passes three
        /// arrays to UpInMenusRoles. Any other UserAction sends empty arrays and reads no file. A
        /// DAL result that is not a success and carries an error becomes an exception.
        /// </summary>
        public string UpdateInsertGroup(string GroupMenuRole, string lcGroupID, string lcGroupName, string lcProfile, string lcSoftwareType, string UserAction)
        {
            string Result = string.Empty;
            if (UserAction == "EDIT" || UserAction == "NEW")
            {

                // Every ".txt" in the name becomes ".zip", so "grp.txt" is read as "grp.zip".
                // fnDownloadFilePath throws UnauthorizedAccessException when the name resolves
                // outside the download folder.
                byte[] lcTemp = Compressor.ConvertFileToByteArr(fnDownloadFilePath(GroupMenuRole.Replace(".txt", ".zip")));
                // The extracted file is written to a new path in the download folder and read back
                // below.
                string lcServerPath = bllBase.getDownloadPath(bllBase.getFileName());
                using (MemoryStream stream = new MemoryStream(lcTemp))
                {
                    ZipInputStream zis = new ZipInputStream(stream);
                    ZipFile zipFile = new ZipFile(stream);
                    // Directory entries are skipped. Every file entry is copied with a 4096-byte
                    // buffer to the same lcServerPath, so the bytes read back afterwards are those
                    // of the last file entry.
                    foreach (ZipEntry item in zipFile)
                    {
                        if (item.IsFile)
                        {
                            var fileName = item.Name;
                            byte[] buffer = new byte[4096];
                            System.IO.Stream fs = zipFile.GetInputStream(item);
                            var fullZipToPath = Path.Combine(lcServerPath);
                            using (FileStream streamWriter = File.Create(fullZipToPath))
                            {
                                StreamUtils.Copy(fs, streamWriter, buffer);
                            }
                        }
                    }
                }

                byte[] lcByteServerPath = Compressor.ConvertFileToByteArr(lcServerPath);
                // The payload must deserialize to a List of StringArr holding at least three
                // entries: a string array, then an int array, then a string array. A payload of
                // another type throws InvalidCastException, and fewer entries throw
                // ArgumentOutOfRangeException.
                List<Model.StringArr> lclstStringArr = (List<Model.StringArr>)Serialization.Server.Deserialize(lcByteServerPath);
                // "NEW" is sent to the DAL as "ADD"; "EDIT" goes through unchanged.
                Result = new DAL.dalGroupMenuRoleUser(CurrUserObj).UpInMenusRoles(lcGroupID, lcGroupName, lcProfile, lcSoftwareType, lclstStringArr[0].strArr.ToArray(), lclstStringArr[1].IntArr.ToArray(), lclstStringArr[2].strArr.ToArray(), UserAction == "NEW" ? "ADD" : UserAction);
            }
            else
            {
                // Empty arrays rather than nulls are passed, so the DAL always receives array
                // instances.
                string[] NullSpc = new string[0]; int[] NullInt = new int[0];
                Result = new DAL.dalGroupMenuRoleUser(CurrUserObj).UpInMenusRoles(lcGroupID, lcGroupName, lcProfile, lcSoftwareType, NullSpc, NullInt, NullSpc, UserAction);
            }
            string message = string.Empty;

            // A result ending in ". Successful" is returned without being checked for errors. Any
            // other result is returned unless ErrorHelper.HasError reports a message, which is
            // then thrown.
            if (!Result.EndsWith(". Successful") && DAL.ErrorHelper.HasError(Result, out message))
            {
                throw new Exception(message);
            }
            return Result;
        }

        /// <summary>
        /// Passes all twenty user fields straight to the DAL update for the given UserAction. Dates
        /// arrive as strings and are not parsed here.
        /// </summary>
        public string UserDetailsUpdate(string lcUserID, string lcUserName, string lcDepartment, string lcPassExpired, string lcPassword, string lcGroupID, string lcLock, string lcBranch, string lcPSID, string lcEmailID, string lcLoginStatus, string lcUserIDStatus, string ldFromDate, string ldToDate, string lcProfileName, string UserAction, string lcFirm,double lnMobile,string lcDormant, string ldDormantdate)
        {
            string lcResult = new DAL.dalGroupMenuRoleUser(CurrUserObj).UserDetailsUpdate(lcUserID, lcUserName, lcDepartment, lcPassExpired, lcPassword, lcGroupID, lcLock, lcBranch, lcPSID, lcEmailID, lcLoginStatus, lcUserIDStatus, ldFromDate, ldToDate, lcProfileName, UserAction, lcFirm, lnMobile, lcDormant, ldDormantdate);
            string message = string.Empty;

            // Only results starting with "Successfully " (with the trailing space) skip the error
            // check. Anything else is thrown if HasError finds a message.
            if (!lcResult.StartsWith("Successfully ") && DAL.ErrorHelper.HasError(lcResult, out message))
            {
                throw new Exception(message);
            }
            return lcResult;
        }

        /// <summary>
        /// Applies approvals sent from one of three screens, chosen by the exact, case-sensitive
        /// tcOptionName. Each screen first logs OptionHistory under the code its detail loader
        /// uses. The payload file is then read, decoded in the way that screen needs and passed to
        /// the matching DAL approval call.
        /// </summary>
        public string UpdateUserApproval(string UserlvlAppro, string tcOptionName)
        {
            string Result = string.Empty;

            if (tcOptionName == "Modify Users")
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("USER_MASTER", "Modify User Approve", 2151, CurrUserObj.UserGroup, string.Empty, string.Empty, 0, true, 1);
            else if (tcOptionName == "GROUP PARAMETER SETUP")
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("USER_MASTER", "Group Parameter Approve", 2152, CurrUserObj.UserGroup, string.Empty, string.Empty, 0, true, 1);
            else if (tcOptionName == "Profile Parameter Setup")
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("USER_MASTER", "Profile Parameter Approve", 2154, CurrUserObj.UserGroup, string.Empty, string.Empty, 0, true, 1);
            
                // The file is read for every option name, including names none of the branches
                // below accept. For such a name Result stays empty and goes to the final error
                // check unchanged.
                byte[] lcTemp = Compressor.ConvertFileToByteArr(fnDownloadFilePath(UserlvlAppro.Replace(".txt", ".zip")));

            // The group approval payload is a zip archive. It is extracted to one server file,
            // just as in UpdateInsertGroup, and deserialized into a List of StringArr whose first
            // two entries supply string arrays.
            if (tcOptionName == "GROUP PARAMETER SETUP")
            {
                string lcServerPath = bllBase.getDownloadPath(bllBase.getFileName());
                using (MemoryStream stream = new MemoryStream(lcTemp))
                {
                    ZipInputStream zis = new ZipInputStream(stream);
                    ZipFile zipFile = new ZipFile(stream);
                    foreach (ZipEntry item in zipFile)
                    {
                        if (item.IsFile)
                        {
                            var fileName = item.Name;
                            byte[] buffer = new byte[4096];
                            System.IO.Stream fs = zipFile.GetInputStream(item);
                            var fullZipToPath = Path.Combine(lcServerPath);
                            using (FileStream streamWriter = File.Create(fullZipToPath))
                            {
                                StreamUtils.Copy(fs, streamWriter, buffer);
                            }
                        }
                    }
                }
                byte[] lcByteServerPath = Compressor.ConvertFileToByteArr(lcServerPath); 

                List<Model.StringArr> lclstStringArr = (List<Model.StringArr>)Serialization.Server.Deserialize(lcByteServerPath);
 
                // The switch has one case, and it is reached only inside this branch, where
                // tcOptionName is already "GROUP PARAMETER SETUP".
                switch (tcOptionName)
                {
                    case "GROUP PARAMETER SETUP":
                        Result = new DAL.dalGroupMenuRoleUser(CurrUserObj).UpdateGroupApproval(lclstStringArr[0].strArr.ToArray(), lclstStringArr[1].strArr.ToArray());
                        break;
                }

            }
            else if(tcOptionName == "Profile Parameter Setup" || tcOptionName == "Modify Users")
            {
                // Profile and user approvals do not carry a zip archive. Their bytes are
                // uncompressed by Compressor.getUncompressByteArray and deserialized directly into
                // the model list.
                byte[] ByteTest = Compressor.getUncompressByteArray(lcTemp);
                lcTemp = null;
                if (tcOptionName == "Profile Parameter Setup")
                {
                    // The as cast turns a payload of any other type into null, and that null is
                    // handed to UpdateProfileApproval.
                    List<Model.ProfileMasterSC> lclstProfileMasterSC = Serialization.Server.Deserialize(ByteTest) as List<Model.ProfileMasterSC>;
                    ByteTest = null;
                    Result = new DAL.dalGroupMenuRoleUser(CurrUserObj).UpdateProfileApproval(lclstProfileMasterSC);
                }
                else if (tcOptionName == "Modify Users")
                {
                    // A payload that is not a List of GroupUserDetailSC likewise reaches
                    // UpdateUserApproval as null.
                    List<Model.GroupUserDetailSC> lclstGroupUserDetailSC = Serialization.Server.Deserialize(ByteTest) as List<Model.GroupUserDetailSC>;
                    ByteTest = null;
                    Result = new DAL.dalGroupMenuRoleUser(CurrUserObj).UpdateUserApproval(lclstGroupUserDetailSC);
                }
            }
            string message = string.Empty;

            // "Ok", "SUCCESS" and "Completed" are the exact results treated as success. Any other
            // result, including the empty string left by an unknown option, is thrown only if
            // HasError reports a message.
            if (Result != "Ok" && Result != "SUCCESS" && Result != "Completed" && DAL.ErrorHelper.HasError(Result, out message))
            {
                throw new Exception(message);
            }
            return Result;
        }

        /// <summary>
        /// Resolves tcFileName inside the download folder. The full path of base plus name must
        /// start with the full base path, compared without regard to case, and must be longer than
        /// it. Example: base "D:\dl\" with "a.zip" gives "D:\dl\a.zip" and is accepted; "..\a.zip"
        /// resolves to "D:\a.zip" and throws.
        /// </summary>
        private static string fnDownloadFilePath(string tcFileName)
        {
            string lcBase = bllBase.getDownloadPath() ?? string.Empty;
            // With no download path configured, the current directory with a trailing separator
            // becomes the base, so relative names are checked against it.
            string lcFullBase = Path.GetFullPath(string.IsNullOrEmpty(lcBase) ? "." + Path.DirectorySeparatorChar : lcBase);
            string lcFullPath = Path.GetFullPath(lcBase + tcFileName);
            if (!lcFullPath.StartsWith(lcFullBase, StringComparison.OrdinalIgnoreCase) || lcFullPath.Length == lcFullBase.Length)
                throw new UnauthorizedAccessException("Invalid file name");
            // The unresolved base plus name is returned, not the full path computed for the check.
            return lcBase + tcFileName;
        }

        /// <summary>
        /// DataTableExtensions.CopyToDataTable throws InvalidOperationException on an empty row
        /// array. An empty selection therefore returns a clone of the source, which has the same
        /// columns and no rows.
        /// </summary>
        private static DataTable fnCopyRows(DataRow[] tRows, DataTable tSource)
        {
            return tRows.Length > 0 ? tRows.CopyToDataTable() : tSource.Clone();
        }

        /// <summary>
        /// Saves one profile's settings for UserAction and returns the DAL result. The result is
        /// written to the progress file before it is checked, so failed saves are recorded too.
        /// </summary>
        public string ProfileDetailsUpdate(string lcprofileid, string lcfaillogattempt, string lcpwdlifetime, string lcpwdreusetime, string lcpwdreusemax, string lcpwdlocktime, string lcpwdgracetime, string lcapproved, int lnminpswlength, string lcconcurrentsession, string UserAction)
        {
            string lcResult = new DAL.dalGroupMenuRoleUser(CurrUserObj).ProfileDetailsUpdate(lcprofileid, lcfaillogattempt, lcpwdlifetime, lcpwdreusetime, lcpwdreusemax, lcpwdlocktime, lcpwdgracetime, lcapproved, lnminpswlength, lcconcurrentsession, UserAction);

            string message = string.Empty;
            DAL.dalGroupMenuRoleUser appLogger = new DAL.dalGroupMenuRoleUser(CurrUserObj);
            appLogger.writeProgresFile(lcResult);
            // Only the exact result "Ok" skips the error check. Any other result is thrown if
            // HasError finds a message.
            if (lcResult != "Ok" && DAL.ErrorHelper.HasError(lcResult, out message))
            {
                throw new Exception(message);
            }
            return lcResult;
        }

        /// <summary>
        /// Changes the current user's expired password. The DAL object is built with the
        /// "dd/MM/yyyy" format, and "A" is passed for both status arguments.
        /// </summary>
        public string UpdatePasswordExpired(string cConfirmPassword)
        {
            string lcResult = new DAL.dalGroupMenuRoleUser(CurrUserObj, "dd/MM/yyyy").UpdatePasswordExpired(cConfirmPassword, "A", "A");
            string message = string.Empty;
            // A result containing "CHECKCONDITION" is checked before the general error test and
            // always throws the fixed rule message, whatever else the result holds.
            if (lcResult.Contains("CHECKCONDITION"))
                throw new Exception("Change Password rule is not met");
            if (lcResult != "Ok" && DAL.ErrorHelper.HasError(lcResult, out message))
                throw new Exception(message);
            return lcResult;
        }

        /// <summary>
        /// The XML counterpart of UserReportDeatails. The raw user report table is saved under a
        /// new GUID name and zipped, and the name is returned in p_OutputType; a null table gives
        /// an empty name and a null package.
        /// </summary>
        public Model.clsZipFile WinReportUser(string ChkDate, DateTime DtFrom, DateTime DtTo, out string p_OutputType)
        {
            DataTable lcl_table = new DataTable();
            DAL.dalGroupMenuRoleUser obj = new DAL.dalGroupMenuRoleUser(CurrUserObj);
            string lcQuiry = obj.UserReportQuiry(ChkDate, DtFrom, DtTo);
            lcl_table = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(lcQuiry);
            if (lcl_table != null)
            {
                string fileName = string.Empty;
                fileName = Guid.NewGuid().ToString();
                XmlFileWriter.DataTableToXml(lcl_table, fileName, true);
                p_OutputType = fileName;
                return ServerZip.fnZipData(fileName);
            }
            p_OutputType = string.Empty;
            return null;
        }

        /// <summary>
        /// The XML counterpart of AuditProfileDetails. It uses the same AuditProfileQuiry for the
        /// date flag and range, returns the raw table as a zipped XML file, and passes the file
        /// name back.
        /// </summary>
        public Model.clsZipFile WinReportProfileAudit(string ChkDate, DateTime DtFrom, DateTime DtTo, out string p_OutputType)
        {
            DataTable lcl_table = new DataTable();
            DAL.dalGroupMenuRoleUser obj = new DAL.dalGroupMenuRoleUser(CurrUserObj);
            string lcQuiry = obj.AuditProfileQuiry(ChkDate, DtFrom, DtTo);
            lcl_table = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(lcQuiry);
            if (lcl_table != null)
            {
                string fileName = string.Empty;
                fileName = Guid.NewGuid().ToString();
                XmlFileWriter.DataTableToXml(lcl_table, fileName, true);
                p_OutputType = fileName;
                return ServerZip.fnZipData(fileName);
            }
            p_OutputType = string.Empty;
            return null;
        }

        /// <summary>
        /// The XML counterpart of getProfileDetails. It always exports every profile row, with no
        /// approval filter, and writes no OptionHistory entry.
        /// </summary>
        public Model.clsZipFile WinRepoProfileDetails(out string p_OutputType)
        {
            DataTable lcl_table = new DataTable();
            DAL.dalGroupMenuRoleUser obj = new DAL.dalGroupMenuRoleUser(CurrUserObj);
            string lcQuiry = obj.ProfileQuiry();
            lcl_table = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(lcQuiry);
            if (lcl_table != null)
            {
                string fileName = string.Empty;
                fileName = Guid.NewGuid().ToString();
                XmlFileWriter.DataTableToXml(lcl_table, fileName, true);
                p_OutputType = fileName;
                return ServerZip.fnZipData(fileName);
            }
            p_OutputType = string.Empty;
            return null;
        }

        /// <summary>
        /// The XML counterpart of UserAuditRepDeatails. It exports the raw audit table and returns
        /// the generated file name in p_OutputType.
        /// </summary>
        public Model.clsZipFile WinUserAuditRepDeatails(string ChkDate, DateTime DtFrom, DateTime DtTo, out string p_OutputType)
        {
            DataTable lcl_table = new DataTable();
            DAL.dalGroupMenuRoleUser obj = new DAL.dalGroupMenuRoleUser(CurrUserObj);
            string lcQuiry = obj.UserAuditRepQuiry(ChkDate, DtFrom, DtTo);
            lcl_table = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(lcQuiry);
            if (lcl_table != null)
            {
                string fileName = string.Empty;
                fileName = Guid.NewGuid().ToString();
                XmlFileWriter.DataTableToXml(lcl_table, fileName, true);
                p_OutputType = fileName;
                return ServerZip.fnZipData(fileName);
            }
            p_OutputType = string.Empty;
            return null;
        }

        /// <summary>
        /// Returns the DAL login details string. There is no success string that skips the check,
        /// so any result for which HasError reports a message is thrown.
        /// </summary>
        public string GetUserLoginDetails()
        {
            string lcResult = new DAL.dalGroupMenuRoleUser(CurrUserObj).GetUserLoginDetails();

            string message = string.Empty;
            if (DAL.ErrorHelper.HasError(lcResult, out message))
            {
                throw new Exception(message);
            }
            return lcResult;
        }

        /// <summary>
        /// The DAL object is built with the "dd/MM/yyyy hh:mm:ss.fff tt" format. The disclaimer is
        /// returned without an error check, so a DAL error string reaches the caller as an ordinary
        /// result.
        /// </summary>
        public string getDisclaimer()
        {
            string Result = new DAL.dalGroupMenuRoleUser(CurrUserObj, "dd/MM/yyyy hh:mm:ss.fff tt").getDisclaimer();
            string message = string.Empty;
            return Result;
        }

        /// <summary>
        /// Trims the message and stores it through InsertChatMessage. A null tcMessage throws
        /// NullReferenceException at Trim before the DAL is called. A result for which HasError
        /// reports a message is thrown; any other result is returned.
        /// </summary>
        public string GetChatMessage(string tcMessage)
        {
            string lcResult = new DAL.dalGroupMenuRoleUser(CurrUserObj).InsertChatMessage(Convert.ToString(tcMessage.Trim()));
            string message = string.Empty;
            if (DAL.ErrorHelper.HasError(lcResult, out message))
            {
                throw new Exception(message);
            }
            return lcResult;

        }
    }
}
