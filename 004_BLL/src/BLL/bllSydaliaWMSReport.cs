/*
 * Runs a report export through the data layer and zips the three files it writes into one archive,
 * handed back through SaveFile. It also converts the returned table into a list and compresses
 * that list as the return value. The data layer's status string drives the flow: a "SUC" prefix
 * builds the archive, and an "ERR" prefix sets SaveFile to null. The user passed to the
 * constructor is used both for the data-layer call and for the directory lookup.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using DAL;
using Model;


namespace BLL
{
	public class bllSydaliaWMSReport : BllDisposable
	{
		#region All local variables...
		/// <summary>
		/// User given to the data layer and to bllCommon.filedirectory on each export.
		/// </summary>
		private modUser CurrUserObj { get; set; }

		#endregion All local variables


		#region All Public Method and Functions 

		public bllSydaliaWMSReport(modUser vCurrUserObj)
		{
			CurrUserObj = vCurrUserObj;
		}

        public clsZipFile SpJavelineexport(ModSydaliaWmsReport ModWMCReport, out clsZipFile SaveFile, out string lcJavellinSuccessFileName,out string lcJavellingErrorFileName, out string lcJavellingLedgerFileName,out string FileUpdate)
        {
            string RtnResult = string.Empty;
            SaveFile =  new clsZipFile();
            FileUpdate = string.Empty;
            string DfileName = String.Empty;
            string LfileName = String.Empty;
            string SfileName = String.Empty;
            DateTime dtobj = DateTime.Now;
            // One timestamp feeds all three archive names and the data-layer call, so the names
            // match each other. Two calls within the same second produce the same names.
            string FileDatetime = dtobj.ToString("dd-MM-yyyy HH-mm-ss");
            lcJavellinSuccessFileName = "JaveLinDetail/JaveLinSuccessFile" + FileDatetime + ".zip";
            lcJavellingErrorFileName = "JaveLinDetail/JaveLinErrorFile" + FileDatetime + ".zip";
            lcJavellingLedgerFileName = "JaveLinDetail/JaveLinLedgerFile" + FileDatetime + ".zip";

            DataTable DT = null;
            List<ModJavellianWMSReport> mod = new List<ModJavellianWMSReport>();
            List<ListContainer> ListItem = new List<ListContainer>();
            // The data layer fills in the success, detail and ledger file paths and the table, and
            // returns a status whose first three characters are checked below.
            RtnResult = new dalSydaliaWMSReport(CurrUserObj).SpJavelineexport(ModWMCReport,FileDatetime, out SfileName, out DfileName, out LfileName, out DT,bllCommon.filedirectory(CurrUserObj));

            // DT may be null even on success. In that case mod stays empty, and the return value
            // compresses an empty list.
            if (RtnResult.Substring(0, 3) == "SUC")
            {
                if (DT != null)
                {
                    mod=SpExportDataTableToList(DT);
                }
                // The files are added in the order success, detail, ledger, and that order is the
                // one passed to Compressor.Execute.
                var a = new ListContainer
                {
                    ListItem = Compressor.ConvertFileToByteArr(SfileName),
                };
                ListItem.Add(a);
                var b = new ListContainer
                {
                    ListItem = Compressor.ConvertFileToByteArr(DfileName),
                };
                ListItem.Add(b);
                var c = new ListContainer
                {
                    ListItem = Compressor.ConvertFileToByteArr(LfileName),
                };
                ListItem.Add(c);
               SaveFile = Compressor.Execute(ListItem, true, false, "");

            }
            else if (RtnResult.Substring(0, 3) == "ERR")
            {
                // If the prefix is neither "SUC" nor "ERR", SaveFile keeps the empty clsZipFile
                // created at the start.
                SaveFile = null;
            }

            // The full status string is handed back, so the caller can read the result beyond the
            // three-character prefix.
            FileUpdate = RtnResult;
            // This runs on every path, including "ERR", where it compresses the empty list.
            return Compressor.Execute(mod, true, false, "");

        }

        /// <summary>
        /// Maps each row to a ModJavellianWMSReport by column name, reading text columns through
        /// bllBase.String and the two numeric columns through bllBase.Double. A missing column
        /// throws when that row is read.
        /// </summary>
        private List<ModJavellianWMSReport> SpExportDataTableToList(System.Data.DataTable DT)
        {
            List<ModJavellianWMSReport> lst = null;
            try
            {
                lst = (from rw in DT.Rows.Cast<System.Data.DataRow>()
                       select
                           new ModJavellianWMSReport
                           {
                               CCLIENTCODE = bllBase.String((rw["CCLIENTCODE"]), true),
                               CTERMCODE = bllBase.String((rw["CTERMCODE"]), true),
                               CCLIENTNAME = bllBase.String((rw["CCLIENTNAME"]), true),
                               CBRANCHCODE = bllBase.String((rw["CBRANCHCODE"]), true),
                               CFAMILYCODE = bllBase.String((rw["CFAMILYCODE"]), true),
                               CSUBFAMILY = bllBase.String((rw["CSUBFAMILY"]), true),
                               CTEAMLEADERCODE = bllBase.String((rw["CTEAMLEADERCODE"]), true),
                               CRELATIONSHIPCODE = bllBase.String((rw["CRELATIONSHIPCODE"]), true),
                               CDEALERCODE = bllBase.String((rw["CDEALERCODE"]), true),
                               CINTRODUCERCODE = bllBase.String((rw["CINTRODUCERCODE"]), true),
                               CINTERNALCODE = bllBase.String((rw["CINTERNALCODE"]), true),
                               CDPID = bllBase.String((rw["CDPID"]), true),
                               CDPCODE = bllBase.String((rw["CDPCODE"]), true),
                               CDPWMSFLAG = bllBase.String((rw["CDPWMSFLAG"]), true),
                               CBANKACNUMBER = bllBase.String((rw["CBANKACNUMBER"]), true),
                               CBANKWMSFLAG = bllBase.String((rw["CBANKWMSFLAG"]), true),
                               C2OR3INONE = bllBase.String((rw["C2OR3INONE"]), true),
                               NLEDBAL = bllBase.Double(rw["NLEDBAL"]),
                               NROWNUM = bllBase.Double(rw["NROWNUM"]),
                           }).ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return lst;

        }
        #endregion All Public Method and Functions 

    }
}
