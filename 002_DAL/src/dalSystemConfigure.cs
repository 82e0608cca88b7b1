/*
 * Sends one terminal's machine details to the stored procedure USP_SET_SYSTEMCONFIGURATION through
 * dalProcedure.Execute and returns the text that call gives back. The constructor must run first,
 * because it stores the current user and resolves the database from that user, and every save uses
 * both.
 */
using System;

namespace DAL
{
    /// <summary>
    /// System configure: saves the machine details of a login terminal (TBLSYSTEMCONFIGURE) for
    /// the user's firm and returns the procedure's result text.
    /// </summary>
    public class dalSystemConfigure
    {
        private Microsoft.Practices.EnterpriseLibrary.Data.Database moDatabase;
        private Model.modUser CurrUserObj;

        /// <summary>
        /// Resolves the database once per instance from the given user, so the connection and the
        /// firm number sent later always come from the same user.
        /// </summary>
        public dalSystemConfigure(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            moDatabase = DBHelper.GetDatabase(CurrUserObj);
        }

        public string SetSystemConfiguration(Model.SystemSupport.modSystemConfigure vSystemConfigure)
        {
            Model.SystemSupport.modSystemConfigure c = vSystemConfigure;
            // Arguments go in as name/value pairs. The firm number comes from the current user and
            // not from vSystemConfigure, so the row is always saved under the logged-in user's
            // firm, whatever the model holds.
            return dalProcedure.Execute(moDatabase, "USP_SET_SYSTEMCONFIGURATION",
                "ICFIRMNUMBER", CurrUserObj.FirmNumber, "ICOPERATOR", c.COPERATOR, "ICCOMPUTERNAME", c.CCOMPUTERNAME,
                "ICDNSSERVERIPADDRESS", c.CDNSSERVERIPADDRESS, "ICMACADDRESS", c.CMACADDRESS, "ICFLOPPYDRIVENO", c.CFLOPPYDRIVENO,
                "INPROCESSORSPEED", c.NPROCESSORSPEED, "ICNETWORKCARDDESCRIPTION", c.CNETWORKCARDDESCRIPTION,
                "INLARGEDISKSPACE", c.NLARGEDISKSPACE, "INMEMORYSIZE", c.NMEMORYSIZE, "INOSTYPE", c.NOSTYPE,
                "INOSVERSION", c.NOSVERSION, "INOSBUILD", c.NOSBUILD, "INDRIVECAPACITY", c.NDRIVECAPACITY,
                "INLOGICALDRIVECAPACITY", c.NLOGICALDRIVECAPACITY, "INCDROMPRESENT", c.NCDROMPRESENT,
                "ICBIOSVERSION", c.CBIOSVERSION, "ICBIOSVENDOR", c.CBIOSVENDOR, "IDBIOSDATE", c.DBIOSDATE,
                "ICIPADDRESS", c.CIPADDRESS, "ICMOTHERBOARDMANUFACTURER", c.CMOTHERBOARDMANUFACTURER,
                "ICMAINBOARDNAME", c.CMAINBOARDNAME, "ICMAINBOARDVERSION", c.CMAINBOARDVERSION,
                "ICMAINBOARDSERIALNO", c.CMAINBOARDSERIALNO);
        }
    }
}
