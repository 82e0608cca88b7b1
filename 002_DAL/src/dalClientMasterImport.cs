namespace DAL
{
    /// <summary>
    /// Import of the client master from an uploaded file into the firm, with the beneficiary DP
    /// given on the screen; answers one row a processed record.
    /// </summary>
    public class dalClientMasterImport
    {
        private Microsoft.Practices.EnterpriseLibrary.Data.Database moDatabase;
        private Model.modUser CurrUserObj;

        public dalClientMasterImport(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            moDatabase = DBHelper.GetDatabase(CurrUserObj);
        }

        /// <summary>
        /// The file is looked for under the directory the business layer names for this user.
        /// </summary>
        public System.Data.DataTable getClientimport(string tcFilename, int tnEmailstatus, string tcBendpcode, string tcBendpid, int tcTotalRec, int tcSucessRec, decimal tcRecPrec, Model.GetDirPath vFileDirectory)
        {
            return dalProcedure.Table(moDatabase, "USP_CLIENTMASTER_IMPORT",
                "ICFIRMNUMBER", CurrUserObj.FirmNumber, "ICFILEDIRECTORY", vFileDirectory.DirPath, "ICFILENAME", tcFilename,
                "INEMAILSTATUS", tnEmailstatus, "ICBENDPCODE", tcBendpcode, "ICBENDPID", tcBendpid, "INTOTALREC", tcTotalRec,
                "INSUCESSREC", tcSucessRec, "INRECPREC", tcRecPrec, "ICUSER", CurrUserObj.UserName);
        }
    }
}
