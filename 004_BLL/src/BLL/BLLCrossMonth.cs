/*
 * Fetches extra-charge rows from the data layer for the given exchange, date, settlement, zone,
 * region, branch, firm and product filters, and returns them as a zip descriptor. The DAL table is
 * first mapped to a list of getExtraLevies, with the mapping chosen by the angle selection. The
 * branch filter decides the output: an "xml" suffix zips the raw table as XML. Otherwise the
 * mapped list is chunked, serialized and compressed, and the table is also written as an XML file
 * beside the zip.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    public partial class BLLCrossMonth : BllDisposable
    {
        /// <summary>
        /// Set once by the constructor and handed to the DAL on each query.
        /// </summary>
        private modUser CurrUserObj { get; set; }

        public string _OptionType = string.Empty;
        public BLLCrossMonth(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        public clsZipFile getExtraCharges(int tnEntireexchange, string tcExchangecode,
       int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndsettlement,
       DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection,
       int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring,
       int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter,
       int tnEntirebranch, string tcBranchfilter, string tcFirmFilter, int tnEntireproduct, string tnProductcode)
        {
            try
            {
                DataTable loDt = new System.Data.DataTable();
                List<getExtraLevies> firms = new List<getExtraLevies>();
                #region Product Code
                string lcProductcode = string.Empty;
                // The branch filter carries an optional output flag after a pipe, e.g. "B01|xml"
                // gives branch code "B01" and selects the XML output; "B01" alone gives the
                // chunked output.
                string[] branchcode = tcBranchfilter.Split('|');
                var lcBranchCode = branchcode[0];

                if (string.IsNullOrWhiteSpace(tnProductcode) == false)
                {
                    // Each comma-separated product entry is cut at its first '-' and the parts are
                    // rejoined with commas, e.g. "P1-Alpha,P2-Beta" becomes "P1,P2". A blank input
                    // leaves the code empty.
                    var productCode = tnProductcode.Split(',');
                    var lcProdCode = string.Empty;
                    for (int cnt = 0; cnt <= productCode.Count() - 1; cnt++)
                    {
                        var lcprodstr = string.Empty;
                        lcprodstr += productCode[cnt];
                        lcProdCode += lcprodstr.Split('-')[0] + ",";
                    }
                    if (lcProdCode.Length > 0)
                    {
                        // Drops the trailing comma appended after the last entry.
                        lcProductcode = lcProdCode.Substring(0, lcProdCode.Length - 1);
                    }
                }
                #endregion
                DAL.DALCrossMonth loDALCrossMonth = new DAL.DALCrossMonth(CurrUserObj);
                loDt = loDALCrossMonth.getExtraCharges(tnEntireexchange, tcExchangecode,
                       tnEntirebooktype, tcBooktypecode, tnStartsettlement,
                       tnEndsettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber,
                       tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias,
                       tcMainstring, tcSubstring, tnEntireZone, tcZonefilter, tnEntireregion,
                       tcRegionfilter, tnEntirebranch, lcBranchCode, tcFirmFilter, tnEntireproduct, lcProductcode);

                // Angles 5 and 6 use the date-wise mapping, angles 7 and 8 the brokerage mapping,
                // and any other value the default mapping.
                if (tnAngleselection == 5 || tnAngleselection == 6)
                {
                    firms = FillExtraLeviesDateWise(loDt);
                }
                else if (tnAngleselection == 7 || tnAngleselection == 8)
                {
                    firms = FillExtraLeviesBrok(loDt);
                }
                else
                {
                    firms = FillExtraLevies(loDt);
                }
                List<ListContainer> lstMain = new List<ListContainer>();

                if (branchcode != null && branchcode.Length > 1 && branchcode[1] == "xml")
                {
                    string tempxml = "";
                    // A fresh GUID names the temporary XML, so concurrent requests do not share a
                    // file.
                    tempxml = System.Guid.NewGuid().ToString();
                    XmlFileWriter.DataTableToXml(loDt.DefaultView.ToTable(), tempxml, true);
                    return ServerZip.fnZipData(tempxml);
                }
                else
                {
                    // Splits the list into chunks of at most 50000 items, e.g. 120000 rows give
                    // chunks of 50000, 50000 and 20000.
                    List<List<getExtraLevies>> chunks = Compressor.SplitIntoChunks<getExtraLevies>(firms, 50000);
                    List<clsZipFile> clsZipFileObj = Compressor.SerializeLargeData<List<getExtraLevies>>(ref chunks, "", true);

                    lstMain = Compressor.AddCollection(new Byte[][] { Compressor.ExeByte<List<clsZipFile>>(clsZipFileObj, "") });

                    clsZipFile clsZipFileObj1 = new clsZipFile();
                    clsZipFileObj1 = Compressor.Execute<List<ListContainer>>(lstMain, true, false, "");
                    loDt.TableName = "DataElement";
                    // The XML takes the zip's name up to its first '.', e.g. "abc.zip" gives
                    // "abc.xml", and it includes the schema so the table can be read back with its
                    // column types.
                    loDt.WriteXml(bllBase.getDownloadPath("", false) + clsZipFileObj1.ZipName.Remove(clsZipFileObj1.ZipName.IndexOf('.')) + ".xml", XmlWriteMode.WriteSchema);

                    return clsZipFileObj1;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
