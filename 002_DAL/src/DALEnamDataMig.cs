/*
 * Loads Enam detail rows for a chosen angle through the ldclasslibrary connection that the
 * constructor opens. Each fetch first records an option-history entry. It then turns a non-empty
 * library error message into an exception and closes the connection in a finally block.
 */
using System;
using System.Data;
using Ldcommon;
using Model;

namespace DAL
{
    public partial class DALEnamDataMig
    {
        #region Declaration

        private modUser _currUserObj;
        private ldclasslibrary objLD = null;
       
        string sMessage = string.Empty;

        #endregion //End of regionDeclaration

        public DALEnamDataMig(modUser CurrUser)
        {

            CurrUserObj = CurrUser;
            objLD = new ldclasslibrary();
            // Opens the connection on objLD before any query runs. The returned status string is
            // not checked here.
            string sRetVal = DBConnection.Initconnection(CurrUserObj, objLD, "");
        }

        public modUser CurrUserObj
        {
            get { return _currUserObj; }
            set { _currUserObj = value; }
        }

        public DataTable getEnamDetails(int tnAngleSelection)
        {
            DataTable ldt = new DataTable();
            enam objEnam = new enam();

            try
            {

                int lnScreenCode = 2404;
                string lsUserID = "868276";
                dalLDClassLibrary objdalLD = new dalLDClassLibrary(CurrUserObj);
                objdalLD.OptionHistory(dacAgentName.LifeInformatics.dacAcr, lsUserID, lnScreenCode, dacLogAppAction.Submit, "", "", 0, true);
                // tnAngleSelection is passed unchanged to the model-layer enam query, which runs
                // on objLD.
                ldt = objEnam.getEnamDetails(objLD,tnAngleSelection);

                // Errors from the library call come back through gcErrormessage rather than as
                // exceptions, so the message is read here and rethrown.
                sMessage = objLD.gcErrormessage;
                if (ErrorHelper.HasError(sMessage))
                    throw (new System.Exception(sMessage));

            }

            finally
            {
                // Runs whether or not the error check throws, so the connection is closed on every
                // exit from the method.
                DBConnection.Kill(objLD);
            }

            return ldt;
        }
    }
}
