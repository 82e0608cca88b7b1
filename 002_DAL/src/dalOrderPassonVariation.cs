using System.Data;

namespace DAL
{
    /// <summary>
    /// Remissier order pass-on variation: the clients with their sub-brokers' pass-on shares, and
    /// the upload of a pass-on file from the server's output folder.
    /// </summary>
    public class dalOrderPassonVariation : DalDispose
    {
        private Microsoft.Practices.EnterpriseLibrary.Data.Database moDatabase;
        private Model.modUser CurrUserObj;

        public dalOrderPassonVariation(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            moDatabase = DBHelper.GetDatabase(CurrUserObj);
        }

        public DataTable Remissierorderpasson()
        {
            return dalProcedure.Table(moDatabase, "USP_GET_REMISSIERORDERPASSON", "ICFIRMNUMBER", CurrUserObj.FirmNumber);
        }

        public string UploadRemiOrderPassOnFile(string tcFileName, string tcMainFileName, Model.GetDirPath tcOutputlocation)
        {
            return dalProcedure.Execute(moDatabase, "USP_UPLOAD_REMIORDERPASSON",
                "ICFIRMNUMBER", CurrUserObj.FirmNumber, "ICFILENAME", tcFileName, "ICMAINFILENAME", tcMainFileName,
                "ICDIRPATH", tcOutputlocation == null ? string.Empty : tcOutputlocation.DirPath, "ICUSER", CurrUserObj.UserName);
        }
    }
}
