using System.Data;

namespace DAL
{
    /// <summary>
    /// Menu level security of the partner (Dalvezo) screens: reads the menu master, the menu
    /// tree and the role ids, and saves which menus a role may open. The firm comes from the
    /// current user.
    /// </summary>
    public class dalDalvezoMenuLevelSecurity
    {
        private Microsoft.Practices.EnterpriseLibrary.Data.Database moDatabase;
        private Model.modUser CurrUserObj;

        public dalDalvezoMenuLevelSecurity(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            moDatabase = DBHelper.GetDatabase(CurrUserObj);
        }

        /// <summary>Menus per role: type_of_user, NAME, SC_MENU_ID, SC_CAPTION, SC_ICOMMAND, CAN_ACCESS, ROW_NO.</summary>
        public DataSet MenuMaster()
        {
            return dalProcedure.Query(moDatabase, "USP_DALVEZO_MENUMASTER", new[] { "RESULT" }, "ICFIRMNUMBER", CurrUserObj.FirmNumber);
        }

        /// <summary>The menu tree: SC_CAPTION, MAIN_MENU_ID, SC_ICOMMAND, NAME.</summary>
        public DataSet MenuDetail()
        {
            return dalProcedure.Query(moDatabase, "USP_DALVEZO_MENUDETAIL", new[] { "RESULT" }, "ICFIRMNUMBER", CurrUserObj.FirmNumber);
        }

        /// <summary>The roles (type_of_user) that menus are granted to.</summary>
        public DataSet RolesID()
        {
            return dalProcedure.Query(moDatabase, "USP_DALVEZO_ROLESID", new[] { "RESULT" }, "ICFIRMNUMBER", CurrUserObj.FirmNumber);
        }

        /// <summary>
        /// Saves, for the role, each menu id with its command and access flag (1 may open, 0 may
        /// not); the three arrays run in step. With cSameAsUserName set, the role takes that
        /// user's rights. Stops at, and returns, the first result that is an error, else the
        /// last result.
        /// </summary>
        public string UpdateDalvezoMenuSecurity(string[] vMenuIds, string[] vCommands, int[] vCanAccess, string cSameAsUserName, string CroleID)
        {
            string lcResult = string.Empty;
            for (int i = 0; i < vMenuIds.Length; i++)
            {
                lcResult = dalProcedure.Execute(moDatabase, "USP_DALVEZO_MENUSECURITY_UPD",
                    "ICFIRMNUMBER", CurrUserObj.FirmNumber, "ICROLEID", CroleID, "ICMENUID", vMenuIds[i], "ICICOMMAND", vCommands[i],
                    "INCANACCESS", vCanAccess[i], "ICSAMEASUSER", cSameAsUserName, "ICUPDATEBY", CurrUserObj.UserName);
                if (ErrorHelper.HasError(lcResult))
                    break;
            }
            return lcResult;
        }
    }
}
