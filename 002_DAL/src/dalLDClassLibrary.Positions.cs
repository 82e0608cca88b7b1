using System;
using System.Data;

namespace DAL
{
    /// <summary>
    /// The position exports of dalLDClassLibrary that the service (bllService1) calls and no piece
    /// holds: each runs its library's routine of the same name on the session's connection and
    /// hands back the session's message.
    /// </summary>
    public partial class dalLDClassLibrary
    {
        /// <summary>
        /// The manual position export (Stockfileacrossctcl.stockfile.Manualposition) into
        /// tcFilepath: tblFilename lists the files written, tblErrorlog the errors, tblStockdetails
        /// the position rows. The SEBI MTF margin stock is taken in unless tnIgnoreSebimtf is set;
        /// the product control the library also asks for is off, as the caller gives none.
        /// </summary>
        public string Manualposition(string tcDatacriteria, string tcFirmfilter, DateTime tdPoadate, string tcFirstexfile, string tcSecondexfile, string tcFilepath, string tcExportdatafor, int tnIgnoresales, int tnVarmargin, double tnCreditforsalehaircut, string tcVersioncontrol, out DataTable tblFilename, out DataTable tblErrorlog, int tnDeducttodayqty, int tnStocklogic, int tnCfshaircut, int tnIpaddress, out DataTable tblStockdetails, int tnLoginFirm, int tnSoftwareprovider, int tnActiveclients, int tnNricfs, int tnNriclearstocks, int tnIgnorePoabenefitflag, int tnIgnoreprovider, int tnPersonalhaircut, int tnIncludemarginstock, int tnIgnoreSebimtfmarginstock, int tnClearstocksfornonpoa, int tnAboveage, string tcExchangecode, string tcBooktypecode, string tcExchangeoperation, int tnDealermaster, int tnDealerfrontcode, int tnIgnoreofferforbuy, int tnIgnoreSebimtf)
        {
            Stockfileacrossctcl.stockfile loStockfile = new Stockfileacrossctcl.stockfile();
            try
            {
                loStockfile.Manualposition(tcDatacriteria, tcFirmfilter, tdPoadate, tcFirstexfile, tcSecondexfile, tcFilepath, tcExportdatafor, tnIgnoresales, tnVarmargin, tnCreditforsalehaircut, tcVersioncontrol, out tblFilename, out tblErrorlog, tnDeducttodayqty, tnStocklogic, tnCfshaircut, tnIpaddress, out tblStockdetails, tnLoginFirm, tnSoftwareprovider, tnActiveclients, tnNricfs, cb4c2e49d99991bd941af79c0ce3d649d, tnNriclearstocks, tnIgnorePoabenefitflag, tnIgnoreprovider, tnPersonalhaircut, tnIncludemarginstock, 0, tnIgnoreSebimtfmarginstock, tnIgnoreSebimtf == 0 ? 1 : 0, tnClearstocksfornonpoa, tnAboveage, tcExchangecode, tcBooktypecode, tcExchangeoperation, tnDealermaster, tnDealerfrontcode, tnIgnoreofferforbuy);
                return cb4c2e49d99991bd941af79c0ce3d649d.gcErrormessage;
            }
            finally
            {
                DBConnection.Kill(cb4c2e49d99991bd941af79c0ce3d649d);
            }
        }
    }
}
