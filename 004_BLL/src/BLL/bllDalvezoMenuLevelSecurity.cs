/*
 * Builds the menu security data sent to a client and applies the security edits that come back
 * from it. getDalvezoMenu reads menus, menu details and roles through the data layer and maps each
 * table to MenuMaster objects. It then serializes the three lists in that fixed order and returns
 * them compressed together. UpdateDalvezoMenuSecurity extracts an uploaded archive and
 * deserializes the list of string and integer arrays inside it. It passes those arrays, with the
 * role and the same-as user, to the data layer and returns the data layer's result string.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace BLL
{
    public class bllDalvezoMenuLevelSecurity : BllDisposable
    {
        /// <summary>
        /// User handed to every data-layer object this class creates.
        /// </summary>
        private modUser CurrUserObj { get; set; }
        public bllDalvezoMenuLevelSecurity(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        /// <summary>
        /// Maps the menu-master table row by row; CAN_ACCESS is converted to an integer and only 1
        /// marks the entry authorised, so 0 or 2 both give false.
        /// </summary>
        private List<MenuMaster> ConvertToMenuMasterList(DataTable vDataTable)
        {
            List<MenuMaster> olist = vDataTable.Rows.Cast<DataRow>().Select(k => new MenuMaster
            {
                RoleID = bllBase.String(k["type_of_user"]),
                Name = bllBase.String(k["NAME"]),
                MenuID = bllBase.String(k["SC_MENU_ID"]),
                Caption = bllBase.String(k["SC_CAPTION"]),
                ICommand = bllBase.String(k["SC_ICOMMAND"]),
                IsAuthorised = Convert.ToInt32(k["CAN_ACCESS"]) == 1 ? true : false,
                ID=bllBase.String(k["ROW_NO"])
            }).ToList();
            return olist;
        }
        public clsZipFile getDalvezoMenu()
        {
            DataSet ds;
            ds = new DAL.dalDalvezoMenuLevelSecurity(CurrUserObj).MenuMaster();
            List<MenuMaster> olistMenuMaster = ConvertToMenuMasterList(ds.Tables[0]);

            ds = new DAL.dalDalvezoMenuLevelSecurity(CurrUserObj).MenuDetail();
            List<MenuMaster> olistMenuDetail = ConvertToTagMenuMasterList(ds.Tables[0]);

            ds = new DAL.dalDalvezoMenuLevelSecurity(CurrUserObj).RolesID();
            List<MenuMaster> olistRolesID = ConvertToRolesIDMenuMasterList(ds.Tables[0]);

            List<ListContainer> Lst = new List<ListContainer>();
            // The byte arrays are added in the order master, detail, roles, which is the order
            // they sit in the returned container.
            Lst = Compressor.AddCollection(new byte[][]{
                Compressor.ExeByte(olistMenuMaster),
                Compressor.ExeByte(olistMenuDetail),
                Compressor.ExeByte(olistRolesID)
            });
            return Compressor.Execute(Lst, true);
        }
        /// <summary>
        /// Detail rows carry the parent menu as the integer MAIN_MENU_ID and leave RoleID, MenuID
        /// and authorisation unset.
        /// </summary>
        private List<MenuMaster> ConvertToTagMenuMasterList(DataTable vDataTable)
        {
            List<MenuMaster> olist = vDataTable.Rows.Cast<DataRow>().Select(k => new MenuMaster
            {
                Caption = bllBase.String(k["SC_CAPTION"]),
                MainParent = bllBase.Int32(k["MAIN_MENU_ID"]),
                ICommand = bllBase.String(k["SC_ICOMMAND"]),
                Name = bllBase.String(k["NAME"])
            }).ToList();
            return olist;
        }
        /// <summary>
        /// Only the role column is read, so each item holds a role ID and nothing else.
        /// </summary>
        private List<MenuMaster> ConvertToRolesIDMenuMasterList(DataTable vDataTable)
        {
            List<MenuMaster> olist = vDataTable.Rows.Cast<DataRow>().Select(k => new MenuMaster
            {
                RoleID = bllBase.String(k["type_of_user"]),
            }).ToList();
            return olist;
        }
        public string UpdateDalvezoMenuSecurity(string CfileName, string CroleID, string cSameAsUserName)
        {
            string Cresult = string.Empty; 
            // Only a bare file name is accepted: "sub/menu.dat" fails because GetFileName returns
            // "menu.dat", and "." or ".." are refused so the name cannot refer to a directory.
            if (string.IsNullOrEmpty(CfileName) || CfileName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || Path.GetFileName(CfileName) != CfileName || CfileName == "." || CfileName == "..")
                throw new ArgumentException("Invalid file name.", "CfileName");
            // The archive is read from the download folder under the same name with ".dat"
            // replaced by ".zip", so "menu.dat" loads "menu.zip".
            byte[] fileBytes = Compressor.ConvertFileToByteArr(bllBase.getDownloadPath("", false) + CfileName.Replace(".dat", ".zip"));
            // Extracted content goes to a newly generated file name in the download folder.
            string Cpath = bllBase.getDownloadPath(bllBase.getFileName());
            using (MemoryStream ms = new MemoryStream(fileBytes))
            {
                ZipInputStream zipInputStream = new ZipInputStream(ms);
                ZipFile zipFile = new ZipFile(ms);
                foreach (ZipEntry ze in zipFile)
                {
                    if (!ze.IsFile)
                        continue; // Ignore directories
                    string entryFileName = ze.Name;
                    byte[] buffer = new byte[4096]; // 4K is optimum
                    Stream zipStream = zipFile.GetInputStream(ze);

                    // With a single argument Path.Combine returns Cpath unchanged, so every file
                    // entry is written to that same path and a later entry replaces an earlier
                    // one.
                    String fullZipToPath = Path.Combine(Cpath);

                    // Unzip file in buffered chunks. This is just as fast as unpacking
                    // to a buffer the full size of the file, but does not waste memory.
                    // The "using" will close the stream even if an exception occurs.
                    using (FileStream streamWriter = File.Create(fullZipToPath)) { ICSharpCode.SharpZipLib.Core.StreamUtils.Copy(zipStream, streamWriter, buffer); }
                }
            }
            byte[] bytes = Compressor.ConvertFileToByteArr(Cpath);
            List<StringArr> Lst = new List<StringArr>();
            // The extracted file must deserialize to a list of at least three items: the first two
            // supply string arrays and the third an integer array, in that order.
            Lst = (List<StringArr>)Serialization.Server.Deserialize(bytes);
            Cresult = new DAL.dalDalvezoMenuLevelSecurity(CurrUserObj).UpdateDalvezoMenuSecurity(Lst[0].strArr.ToArray(), Lst[1].strArr.ToArray(), Lst[2].IntArr.ToArray(), cSameAsUserName, CroleID);
            return Cresult;
        }
    }

   
}
