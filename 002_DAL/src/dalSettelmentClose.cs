using System;
using System.Data;
using System.IO;

namespace DAL
{
    /// <summary>
    /// Settlement close: the exchanges and book types the screen chooses from, and the settlements
    /// to close, which are also written to an export file the business layer zips.
    /// </summary>
    public class dalSettelmentClose : DalDispose
    {
        private Microsoft.Practices.EnterpriseLibrary.Data.Database moDatabase;
        private Model.modUser CurrUserObj;

        public dalSettelmentClose(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            moDatabase = DBHelper.GetDatabase(CurrUserObj);
        }

        /// <summary>Table 0 the exchanges, table 1 the book types, as the library reads them.</summary>
        public DataSet GetExchangeBookTypeDetails(int tnDatasessionid, int tnAngleselection)
        {
            return new dalLDClassLibrary(CurrUserObj).GetExchangeDetails(tnDatasessionid, tnAngleselection);
        }

        /// <summary>
        /// The settlements for the angle chosen (1 the grid, else the report); tcExportfile gets
        /// the full path of the pipe-delimited copy written under the download folder.
        /// </summary>
        public DataTable getSettlementDetails(int tnDatasessionid, Model.SettlementClose o, out string tcExportfile)
        {
            DataTable dt = dalProcedure.Table(moDatabase, "USP_GET_SETTLEMENTCLOSE",
                "ICFIRMNUMBER", CurrUserObj.FirmNumber, "INDATASESSIONID", tnDatasessionid, "INANGLESELECTION", o.tnAngleSelection);
            tcExportfile = bllBase.getDownloadPath() + "SettlementClose_" + bllBase.getFileName() + ".txt";
            using (StreamWriter sw = new StreamWriter(tcExportfile, false))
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
            return dt;
        }
    }
}
