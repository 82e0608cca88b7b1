using System;
using System.Data;
using Model;
using Ldcommon;
using strings = ajaysharegroup.Commons.Constants.Global;
using System.ServiceModel;
using DAL;
using System.Data.Common;




namespace DAL
{
    ///// <summary>
    ///// Used to Process the Enam Data Migration
    ///// </summary>
    public partial class DALEnamDataMig:DalDispose
    {
        #region properties

        /// <summary>
        /// Keeps the user object out of debugger variable windows.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public modUser CurrUserObj { get; set; }

        #endregion properties

        private ldclasslibrary clsMemObj = null;
        private string errorMessage = string.Empty;

        ///Class Constructor, Initialize the User and the Connection. 
        public DALEnamDataMig(modUser CurrUser)
        {
            CurrUserObj = CurrUser;
            clsMemObj = new ldclasslibrary();
            // Opens the connection that getEnamDetails closes in its finally block.
            string connectionResult = Ldcommon.DBConnection.Initconnection(CurrUserObj, clsMemObj, "");
        }

        //Get the Enam Details
        public DataTable getEnamDetails(int tnAngleSelection)
        {
            // The table returned has no columns or rows. This method only logs the menu action and
            // checks for errors.
            DataTable dtblSettlMigration = new DataTable();
            try
            {
                int gnMenuId = 2404;
                string ssCodeText = "5E16AAB328242BACbfe6288e53a37fdd2fadd5e4a8eeefbcafce1d8c983a2be4a7ce6b47eaa82b02822F7319B688868944C1F17B3E24D910BFF5F13B6AE875D3765725BCE79D2AD4.KA.N.SDFFT.OSR";
                new dalLDClassLibrary(CurrUserObj).OptionHistory(strings.AppName, ssCodeText, gnMenuId, strings.CharMinusOne, "", "", 0, true, 1);
                errorMessage = clsMemObj.gcErrormessage;
                // A message left in gcErrormessage turns into an exception instead of returning
                // the empty table.
                if (ErrorHelper.HasError(errorMessage))
                {
                    throw new Exception(errorMessage);
                }
                return dtblSettlMigration;
            }
            finally
            {
                // Runs on every path, including the throw above.
                Ldcommon.DBConnection.Kill(clsMemObj);
            }
        }
    }
}
