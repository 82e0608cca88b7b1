/*
 * Reads internal close-out rows for a screen and saves edited rows back through an XML file. The
 * read maps a single data-access table into models and compresses that one list directly, with no
 * container step. The save writes the list to XML under the download root and calls the data layer
 * only if the file exists. Either the data layer's reply or a fixed message then goes through the
 * same error check, which throws on error.
 */
using Model;
using System.Collections.Generic;
using System.Linq;
namespace BLL
{
    public class bllInternalCloseOut : BllDisposable
    {
        /// <summary>
        /// User handed to each data-access object created here.
        /// </summary>
        private modUser CurrUserObj { get; set; }
        public bllInternalCloseOut(modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }
        /// <summary>
        /// The data-access table goes straight to mapping, and the resulting list is compressed as
        /// the whole payload.
        /// </summary>
        public clsZipFile getInternalCloseOutDetails(modInternalCloseOutparam param)
        {
            System.Data.DataTable dtresult = new DAL.dalInternalCloseOut(CurrUserObj).getInternalCloseOutDetails(param);
            List<InternalCloseOutDetails> listInternalCloseOut = new List<InternalCloseOutDetails>();
            listInternalCloseOut = FromDataSet(dtresult);
            return Compressor.Execute<List<InternalCloseOutDetails>>(listInternalCloseOut, true, false);

        }

        /// <summary>
        /// Maps each close-out row to one model in row order. Every column, NSTKPICKUP included, is
        /// read with no presence check. nHighMarketrate is filled from the NHIGHMARKETRATE column.
        /// </summary>
        private List<InternalCloseOutDetails> FromDataSet(System.Data.DataTable dt)
        {
            List<InternalCloseOutDetails> listInternalCloseOut = new List<InternalCloseOutDetails>();
            listInternalCloseOut = (from dr1 in dt.Rows.Cast<System.Data.DataRow>()
                                    select new InternalCloseOutDetails
                                    {
                                        CEXCHCODE = dr1.GetString("CEXCHCODE"),
                                        CBOOKTYPECODE = dr1.GetString("CBOOKTYPECODE"),
                                        CBOOKTYPE = dr1.GetString("CBOOKTYPE"),
                                        NSETTLEMENT = dr1.GetInt32("NSETTLEMENT"),
                                        CSALESCLICODE = dr1.GetString("CSALESCLICODE"),
                                        CSALESCLINAME = dr1.GetString("CSALESCLINAME"),
                                        CSALESBRCODE = dr1.GetString("CSALESBRCODE"),
                                        CPURCHCLICODE = dr1.GetString("CPURCHCLICODE"),
                                        CPURCHCLINAME = dr1.GetString("CPURCHCLINAME"),
                                        CPURCHBRCODE = dr1.GetString("CPURCHBRCODE"),
                                        CSCRIPCODE = dr1.GetString("CSCRIPCODE"),
                                        CSCRIPNAME = dr1.GetString("CSCRIPNAME"),
                                        NSTKPICKUP = dr1.GetDouble("NSTKPICKUP"),
                                        NPURCHPRODCODE = dr1.GetInt32("NPURCHPRODCODE"),
                                        NSALESPRODCODE = dr1.GetInt32("NSALESPRODCODE"),
                                        NAVERAGERATE = dr1.GetDouble("NAVERAGERATE"),
                                        NMARKETRATE = dr1.GetDouble("NMARKETRATE"),
                                        NTOPUPMARKETRATE = dr1.GetDouble("NTOPUPMARKETRATE"),
                                        NFINALMARKETRATE = dr1.GetDouble("NFINALMARKETRATE"),
                                        NSOLDTONETRATE = dr1.GetDouble("NSOLDTONETRATE"),
                                        nHighMarketrate = dr1.GetDouble("NHIGHMARKETRATE"),
                                    }).ToList();
            return listInternalCloseOut;
        }
        public string SaveinternalCloseOut(List<InternalCloseOutDetails> listinternalCloseOut, modInternalCloseOutparam param)
        {
            string strSaveinternalCloseOut = string.Empty;
            string strhserID = bllBase.getFileName();
            // Relative file path under the download root, with a fresh base name for each save.
            string strFileName = @"\temp\locktrade\" + strhserID;

            // The directory is created before the write so the XML file has somewhere to go.
            System.IO.Directory.CreateDirectory(bllBase.getDownloadPath("", false) + @"\temp\locktrade\");
            XmlFileWriter.ListToXml<InternalCloseOutDetails>(listinternalCloseOut, strFileName);
            string downloadedXml = bllBase.getDownloadPath("", false);
            // The data layer is called only when the expected file with an .xml extension exists
            // at the full path.
            if (System.IO.File.Exists(downloadedXml + strFileName + ".xml"))
                strSaveinternalCloseOut = new DAL.dalInternalCloseOut(CurrUserObj).SaveinternalCloseOut(downloadedXml + strFileName + ".xml", param);
            else
                strSaveinternalCloseOut = "No file to upload";
            string errMsg = string.Empty;
            // The "No file to upload" text passes through the same check as a data-layer reply; it
            // throws only if that check treats the text as an error.
            if (DAL.ErrorHelper.HasError(strSaveinternalCloseOut, out errMsg))
                throw new System.Exception(errMsg);

            return strSaveinternalCloseOut;
        }
    }
}
