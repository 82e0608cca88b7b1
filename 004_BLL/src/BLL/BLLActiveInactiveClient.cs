/*
 * Builds compressed data for a client list download and for the exchange list. getExchange reads
 * exchange rows through the data layer, maps them with FillExch and compresses the list;
 * getActInactClient logs the request, has the data layer produce a date-stamped client list and
 * compresses the strings it returns; CreateZip packs given files into one archive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Model;

namespace BLL
{
    public class BLLActiveInactiveClient : BllDisposable
    {
        public BLLActiveInactiveClient(modUser currUser)
        {
            this.currUserObj = currUser;
        }
        /// <summary>
        /// Set only by the constructor and handed to every data-layer object this class creates.
        /// </summary>
        modUser currUserObj { set; get; }

        public clsZipFile getExchange()
        {
            int lnCnt = 2;
            int lnExchCnt = 0;
            DataSet ds = new DataSet();
            // The arguments 0 and 2 are fixed values, and only the first table of the returned set
            // is read.
            ds = (new DAL.dalLDClassLibrary(currUserObj)).GetExchangeDetails(lnExchCnt, lnCnt);
            List<ExchSpanMarginSC> oLst = new List<ExchSpanMarginSC>();
            oLst = FillExch(ds.Tables[0]);

            return Compressor.Execute(oLst, true, false);
        }
        /// <summary>
        /// Returns null, not an empty list, when the table is null; a missing EXCHCODE or OPERATION
        /// column, or a null value in it, becomes an empty string.
        /// </summary>
        public List<ExchSpanMarginSC> FillExch(DataTable vDataTable)
        {
            List<ExchSpanMarginSC> Data = null;
            if (vDataTable != null)
                Data = vDataTable.Rows.Cast<DataRow>().Select(dRow => new ExchSpanMarginSC
                {
                    EXCHCODE = vDataTable.Columns.Contains("EXCHCODE") ? bllBase.String(dRow["EXCHCODE"]) ?? "" : "",
                    OPERATION = vDataTable.Columns.Contains("OPERATION") ? bllBase.String(dRow["OPERATION"]) ?? "" : "",

                }).ToList();
            return Data;
        }
        public clsZipFile getActInactClient()
        {
            // The request is logged under enquiry number 2360 before the list is produced.
            int lnEnquiryNumber = 2360;
            string cha = "ClientList";
            (new DAL.dalLDClassLibrary(currUserObj)).OptionHistory(OraInfo.conndb, cha, lnEnquiryNumber, "", "", "", 0, true, 1);

            string datPath = bllBase.getDownloadPath("", false);
            string setAName = string.Empty;
            string lcFileStr = @"ClientList_";
            // For 5 March 2024 this gives ClientList_05032024, with a four-digit year.
            var lcFileNm = lcFileStr + DateTime.Today.ToString("ddMMyyyy");
            List<string> oLst = new List<string>();
            oLst = (new DAL.DALActiveInactiveClient(currUserObj)).getActInactClient(lcFileNm, datPath, bllCommon.filedirectory(currUserObj));
            return Compressor.Execute(oLst, true, false);
        }
        public string CreateZip(List<string> lstFileName)
        {
            string lcFileName = @"ClientList_";
            // The zip name uses a compact date with no separators, for example
            // ClientList_240305.zip, unlike the list name built in getActInactClient.
            // createZip adds the ".zip" itself, so it is given the name without it.
            var fileName = lcFileName + DateTime.Today.ToString("yyMMdd");
            var obj = Compressor.createZip(fileName, lstFileName.ToArray());
            return fileName + ".zip";
        }
    }
}
