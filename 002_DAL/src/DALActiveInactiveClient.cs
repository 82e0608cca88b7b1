using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Model;

namespace DAL
{
    /// <summary>
    /// The active / inactive client list: runs its procedure and writes each table that comes back
    /// as a comma-separated file (a header line, then one line a row) in the given folder, named
    /// after the list (the second and later tables with their number after it), and hands back the
    /// files' full paths.
    /// </summary>
    public class DALActiveInactiveClient : DalDispose
    {
        private Microsoft.Practices.EnterpriseLibrary.Data.Database moDatabase;
        private modUser CurrUserObj;

        public DALActiveInactiveClient(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            moDatabase = DBHelper.GetDatabase(CurrUserObj);
        }

        public List<string> getActInactClient(string tcFileName, string tcPath, GetDirPath vDirPath)
        {
            DataSet ds = dalProcedure.Query(moDatabase, "USP_GET_ACTINACTCLIENT", new[] { "RESULT" },
                "ICFIRMNUMBER", CurrUserObj.FirmNumber, "ICOUTPUTLOCATION", vDirPath == null ? "" : vDirPath.DirPath);
            List<string> lstFiles = new List<string>();
            for (int i = 0; i < ds.Tables.Count; i++)
            {
                DataTable dt = ds.Tables[i];
                string lcFile = Path.Combine(tcPath, tcFileName + (i == 0 ? "" : "_" + (i + 1)) + ".csv");
                List<string> lines = new List<string>();
                lines.Add(string.Join(",", dt.Columns.Cast<DataColumn>().Select(c => c.ColumnName)));
                foreach (DataRow row in dt.Rows)
                    lines.Add(string.Join(",", row.ItemArray.Select(v => System.Convert.ToString(v))));
                File.WriteAllLines(lcFile, lines);
                lstFiles.Add(lcFile);
            }
            return lstFiles;
        }
    }
}
