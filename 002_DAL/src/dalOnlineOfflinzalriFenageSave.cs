using System;
using System.Data;
using System.IO;

namespace DAL
{
    /// <summary>
    /// Online/offline brokerage of the firms, branches and products chosen, for a period, saved as
    /// a pipe-delimited file under the download root the business layer passes.
    /// </summary>
    public class dalOnlineOfflinzalriFenageSave : DalDispose
    {
        private Microsoft.Practices.EnterpriseLibrary.Data.Database moDatabase;
        private Model.modUser CurrUserObj;

        public dalOnlineOfflinzalriFenageSave(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            moDatabase = DBHelper.GetDatabase(CurrUserObj);
        }

        /// <summary>Writes the rows (a header line of column names first) and returns the file's name.</summary>
        public string getBrokerageonlineofflineSave(string tcFirmfilter, DateTime tdStartdate, DateTime tdEnddate, string tcBranchFilter, string tcProductFilter, string rootPath)
        {
            DataTable dt = dalProcedure.Table(moDatabase, "USP_GET_BROKERAGEONLINEOFFLINE",
                "ICFIRMFILTER", tcFirmfilter, "IDSTARTDATE", tdStartdate, "IDENDDATE", tdEnddate,
                "ICBRANCHFILTER", tcBranchFilter, "ICPRODUCTFILTER", tcProductFilter);
            string lcFileName = "BrokerageOnlineOffline_" + CurrUserObj.UserName + "_" + DateTime.Now.ToString("ddMMyyyyHHmmss") + ".txt";
            using (StreamWriter sw = new StreamWriter(Path.Combine(rootPath, lcFileName), false))
            {
                string[] lcCols = new string[dt.Columns.Count];
                for (int i = 0; i < dt.Columns.Count; i++)
                    lcCols[i] = dt.Columns[i].ColumnName;
                sw.WriteLine(string.Join("|", lcCols));
                foreach (DataRow dr in dt.Rows)
                {
                    string[] lcVals = new string[dt.Columns.Count];
                    for (int i = 0; i < dt.Columns.Count; i++)
                        lcVals[i] = Convert.IsDBNull(dr[i]) ? string.Empty : dr[i].ToString();
                    sw.WriteLine(string.Join("|", lcVals));
                }
            }
            return lcFileName;
        }
    }
}
