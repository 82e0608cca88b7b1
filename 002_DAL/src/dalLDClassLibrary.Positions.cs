// The procedure name Tradelabs_Stockfile runs is not in the source; it was written for this build.
using System;
using System.Data;

namespace DAL
{
    /// <summary>
    /// The position exports of dalLDClassLibrary that the service (bllService1) calls and no piece
    /// holds: each runs its library's routine of the same name on the session's connection (or,
    /// where no library holds one, the procedure under the member's own name, as its siblings in
    /// dalLDClassLibrary.Members.cs do) and hands back the session's message.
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
                loStockfile.Manualposition(tcDatacriteria, tcFirmfilter, tdPoadate, tcFirstexfile, tcSecondexfile, tcFilepath, tcExportdatafor, tnIgnoresales, tnVarmargin, tnCreditforsalehaircut, tcVersioncontrol, out tblFilename, out tblErrorlog, tnDeducttodayqty, tnStocklogic, tnCfshaircut, tnIpaddress, out tblStockdetails, tnLoginFirm, tnSoftwareprovider, tnActiveclients, tnNricfs, m_DALInitconnection, tnNriclearstocks, tnIgnorePoabenefitflag, tnIgnoreprovider, tnPersonalhaircut, tnIncludemarginstock, 0, tnIgnoreSebimtfmarginstock, tnIgnoreSebimtf == 0 ? 1 : 0, tnClearstocksfornonpoa, tnAboveage, tcExchangecode, tcBooktypecode, tcExchangeoperation, tnDealermaster, tnDealerfrontcode, tnIgnoreofferforbuy);
                return m_DALInitconnection.gcErrormessage;
            }
            finally
            {
                DBConnection.Kill(m_DALInitconnection);
            }
        }

        /// <summary>
        /// The Tradelabs stock and POA files: the procedure of this name writes them into
        /// tcFilepath; tblFilename lists the files written, tblErrorlog the errors and
        /// tblStockdetails the position rows; its message comes back.
        /// </summary>
        public string Tradelabs_Stockfile(string tcDatacriteria, string tcFirmfilter, DateTime tdPoadate, string tcStockfile, string tcPoafile, string tcFilepath, string tcExportdatafor, int tnPoaseperatefile, int tnTodelben, int tnIgnoresales, string tcVersioncontrol, int tnBranchsort, int tnEntirestock, ref DataTable tblFilename, ref DataTable tblErrorlog, int tnExternalpoa, int tnDeducttodayqty, int tnStocklogic, int tnIpaddress, ref DataTable tblStockdetails, int tnLoginFirm, int tnSoftwareprovider, int tnActiveclients, int tnNriclearstocks, int tnIgnorePoabenefitflag, int tnIgnoreprovider, int tnIncludemarginstock, int tnProductenabled, int tnCostaverageprice, int tnIgnoreSebimtfmarginstock, int tnIncludeSebimtfmarginstock, int tnStockbifurcation, string tcOssalesfile, int tnGlobalaverageprice, int tnPortfolioprice, int tnPoabankseperatefile, double tnPoabankhaircut, int tnClearstocksfornonpoa, int tnAboveage, int tnPledgeinvocation, DateTime tdTransactiondate, int tnIgnoreofferforbuy, DateTime tdTranminusdate, int tnIncludenonpoa, int tnIgnorecusastocks, DateTime tdEndTransactiondate, int tnIncludenonpoafreestocks)
        {
            DataSet loResult = ProcedureSet("Tradelabs_Stockfile", new string[0], "tcDatacriteria", tcDatacriteria, "tcFirmfilter", tcFirmfilter, "tdPoadate", tdPoadate, "tcStockfile", tcStockfile, "tcPoafile", tcPoafile, "tcFilepath", tcFilepath, "tcExportdatafor", tcExportdatafor, "tnPoaseperatefile", tnPoaseperatefile, "tnTodelben", tnTodelben, "tnIgnoresales", tnIgnoresales, "tcVersioncontrol", tcVersioncontrol, "tnBranchsort", tnBranchsort, "tnEntirestock", tnEntirestock, "tnExternalpoa", tnExternalpoa, "tnDeducttodayqty", tnDeducttodayqty, "tnStocklogic", tnStocklogic, "tnIpaddress", tnIpaddress, "tnLoginFirm", tnLoginFirm, "tnSoftwareprovider", tnSoftwareprovider, "tnActiveclients", tnActiveclients, "tnNriclearstocks", tnNriclearstocks, "tnIgnorePoabenefitflag", tnIgnorePoabenefitflag, "tnIgnoreprovider", tnIgnoreprovider, "tnIncludemarginstock", tnIncludemarginstock, "tnProductenabled", tnProductenabled, "tnCostaverageprice", tnCostaverageprice, "tnIgnoreSebimtfmarginstock", tnIgnoreSebimtfmarginstock, "tnIncludeSebimtfmarginstock", tnIncludeSebimtfmarginstock, "tnStockbifurcation", tnStockbifurcation, "tcOssalesfile", tcOssalesfile, "tnGlobalaverageprice", tnGlobalaverageprice, "tnPortfolioprice", tnPortfolioprice, "tnPoabankseperatefile", tnPoabankseperatefile, "tnPoabankhaircut", tnPoabankhaircut, "tnClearstocksfornonpoa", tnClearstocksfornonpoa, "tnAboveage", tnAboveage, "tnPledgeinvocation", tnPledgeinvocation, "tdTransactiondate", tdTransactiondate, "tnIgnoreofferforbuy", tnIgnoreofferforbuy, "tdTranminusdate", tdTranminusdate, "tnIncludenonpoa", tnIncludenonpoa, "tnIgnorecusastocks", tnIgnorecusastocks, "tdEndTransactiondate", tdEndTransactiondate, "tnIncludenonpoafreestocks", tnIncludenonpoafreestocks);
            tblFilename = Ldcommon.ldclasslibrary.Ld_Table(loResult, 1);
            tblErrorlog = Ldcommon.ldclasslibrary.Ld_Table(loResult, 2);
            tblStockdetails = Ldcommon.ldclasslibrary.Ld_Table(loResult, 3);
            return Ldcommon.ldclasslibrary.Ld_Firstvalue(loResult);
        }
    }
}
