using System;
using System.Data;
using System.IO;

namespace DAL
{
    public partial class dalFTDealerMasterExport
    {
        /// <summary>
        /// The dealer-master export in the layout the screen calls: it hands on to the export
        /// above, and gives back as the export file the first file it wrote (its path, then its
        /// name), empty when it wrote none.
        /// </summary>
        public DataTable getFTDetails(int tnEntireclients, string tcClientcode, int tnIgnoreInternetclients, int tnTimeselection, DateTime tdStartdate, DateTime tdEnddate, string tcFilepath, string tcFilename, out DataTable tblFTDelMast, DateTime tdTodaydate, int tnExportactiveclients, int tnMapclientacrossdealers, string tcExportdatafor, string tcFirmfilter, int tnCntDealermapping, int tnIgnoreprovider, int tnDealerHomapping, string OptionTyp, int tnOnlyFileexport, out string tcClientmasterfile, out string tcBankmasterfile, string tcVersionnumber, int tnOnlymodified, int tncodefilter)
        {
            DataTable tblFTCust = getFTDetails(tnEntireclients, tcClientcode, tnIgnoreInternetclients, tnTimeselection, tdStartdate, tdEnddate, tcFilepath, tcFilename, out tblFTDelMast, tdTodaydate, tnExportactiveclients, tnMapclientacrossdealers, tcExportdatafor, tcFirmfilter, tnCntDealermapping, tnIgnoreprovider, tnDealerHomapping, OptionTyp, tnOnlyFileexport);
            tcClientmasterfile = tblFTDelMast != null && tblFTDelMast.Rows.Count > 0 ? Convert.ToString(tblFTDelMast.Rows[0]["Filename"]) : string.Empty;
            tcBankmasterfile = Path.GetFileName(tcClientmasterfile);
            return tblFTCust;
        }
    }
}
