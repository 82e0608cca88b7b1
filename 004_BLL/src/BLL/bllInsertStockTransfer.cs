/*
 * Loads candidate stock-transfer records for an insert screen and saves the user's selections.
 * getInsertStockDetails runs the DAL query for the given parameters, maps each row to
 * InsertStockDetails, and returns the list serialized and compressed into a clsZipFile.
 * SaveInsertStockDetails takes the edited detail list and its allocation list and writes each to
 * its own XML file. It then passes both file paths, together with the parameters, to
 * dalInsertStockTransfer. Every DAL call is made with the user given to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Text;
using DAL;
using Model;

namespace BLL
{
    public class bllInsertStockTransfer : BllDisposable
    {


        /// <summary>
        /// Current user, set once in the constructor and passed to each dalInsertStockTransfer this
        /// class creates.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }
        public bllInsertStockTransfer(modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }


        /// <summary>
        /// Unlike the delete loader, this method treats an empty query result as normal: the
        /// resulting empty list is still packed and returned.
        /// </summary>
        public clsZipFile getInsertStockDetails(InsertStockTransferparam param)
        {
            List<ListContainer> listContainer = new List<ListContainer>();
            List<Model.InsertStockDetails> lstselectedgrid = new List<Model.InsertStockDetails>();
            DataTable dt = new dalInsertStockTransfer(this.CurrUserObj).getInsertStockDetails(param);
            lstselectedgrid = GetInsertStockRecords(dt);

            // One serialized byte array becomes a single-entry container list, which Execute wraps
            // into the returned clsZipFile.
            listContainer = Compressor.AddCollection(new byte[][] {
                Compressor.ExeByte(lstselectedgrid, "")});

            return Compressor.Execute<List<ListContainer>>(listContainer, true);
        }


        /// <summary>
        /// Builds one InsertStockDetails per row, reading every column by name. Transaction
        /// numbers, quantities and serial numbers are read as double, NSETTLEMENT and
        /// NORIGINATEDFROM as Int32, and NPRODUCTCODE as a string. The empty list created first is
        /// replaced by the query result.
        /// </summary>
        private List<Model.InsertStockDetails> GetInsertStockRecords(DataTable dt)
        {
            List<Model.InsertStockDetails> lstInsertStockDetails = new List<InsertStockDetails>();
            return lstInsertStockDetails =
                     (from DataRow dr in dt.Rows
                      select new InsertStockDetails
                      {
                          CEXCHCODE = BLLConverter.GetString(dr, "CEXCHCODE"),
                          CBOOKTYPECODE = BLLConverter.GetString(dr, "CBOOKTYPECODE"),
                          CBOOKTYPE = BLLConverter.GetString(dr, "CBOOKTYPE"),
                          NSETTLEMENT = BLLConverter.GetInt32(dr, "NSETTLEMENT"),
                          NTRANSACTION = BLLConverter.GetDouble(dr, "NTRANSACTION"),
                          NSUBTRANSACTION = BLLConverter.GetDouble(dr, "NSUBTRANSACTION"),
                          DTRANSACTIONDATE= BLLConverter.GetDateTime(dr, "DTRANSACTIONDATE"),
                          CSCRIPCODE = BLLConverter.GetString(dr, "CSCRIPCODE"),
                          CSCRIPNAME = BLLConverter.GetString(dr, "CSCRIPNAME"),
                          CCLIENTCODE = BLLConverter.GetString(dr, "CCLIENTCODE"),
                          CCLIENTNAME = BLLConverter.GetString(dr, "CCLIENTNAME"),
                          CTERMCODE = BLLConverter.GetString(dr, "CTERMCODE"),
                          CFAMILY = BLLConverter.GetString(dr, "CFAMILY"),
                          CBRANCHCODE = BLLConverter.GetString(dr, "CBRANCHCODE"),
                          CSUBFAMILY = BLLConverter.GetString(dr, "CSUBFAMILY"),
                          CDEALERCODE = BLLConverter.GetString(dr, "CDEALERCODE"),
                          CTEAMLEADER = BLLConverter.GetString(dr, "CTEAMLEADER"),
                          CINTRODUCERCODE = BLLConverter.GetString(dr, "CINTRODUCERCODE"),
                          CRELATIONSHIPCODE = BLLConverter.GetString(dr, "CRELATIONSHIPCODE"),
                          CDIRECTCLIENT = BLLConverter.GetString(dr, "CDIRECTCLIENT"),
                          CISINCODE = BLLConverter.GetString(dr, "CISINCODE"),
                          NGIVQTY = BLLConverter.GetDouble(dr, "NGIVQTY"),
                          CDPCODE = BLLConverter.GetString(dr, "CDPCODE"),
                          CDPID = BLLConverter.GetString(dr, "CDPID"),
                          NSERIALNO = BLLConverter.GetDouble(dr, "NSERIALNO"),
                          NDEMATTRANSACT = BLLConverter.GetDouble(dr, "NDEMATTRANSACT"),
                          CTRANSFERFLAG = BLLConverter.GetString(dr, "CTRANSFERFLAG"),
                          DTRANSFERDATE = BLLConverter.GetDateTime(dr, "DTRANSFERDATE"),
                          CRECDEPOSITORY = BLLConverter.GetString(dr, "CRECDEPOSITORY"),
                          CGIVDEPOSITORY = BLLConverter.GetString(dr, "CGIVDEPOSITORY"),
                          CALLOCCODE = BLLConverter.GetString(dr, "CALLOCCODE"),
                          CTRFEXCHANGE = BLLConverter.GetString(dr, "CTRFEXCHANGE"),
                          CTRFBOOKTYPECODE = BLLConverter.GetString(dr, "CTRFBOOKTYPECODE"),
                          NTRFVALLAN = BLLConverter.GetDouble(dr, "NTRFVALLAN"),
                          CDEMAT = BLLConverter.GetString(dr, "CDEMAT"),
                          NNEWTRANSACTION = BLLConverter.GetDouble(dr, "NNEWTRANSACTION"),
                          NNEWSUBTRANS = BLLConverter.GetDouble(dr, "NNEWSUBTRANS"),
                          NRECQTY = BLLConverter.GetDouble(dr, "NRECQTY"),
                          NORIGINATEDFROM = BLLConverter.GetInt32(dr, "NORIGINATEDFROM"),
                          CLOCKRECORD = BLLConverter.GetString(dr, "CLOCKRECORD"),
                          NPRODUCTCODE = BLLConverter.GetString(dr, "NPRODUCTCODE"),
                          CBRANCHCODE1 = BLLConverter.GetString(dr, "CBRANCHCODE1"),
                      }).ToList();
        }

        /// <summary>
        /// Writes the details and the allocation rows to two XML files, then asks the DAL to save
        /// both. The DAL receives the allocation path first and the details path second, which is
        /// the reverse of the parameter order here.
        /// </summary>
        public string SaveInsertStockDetails(List<Model.InsertStockDetails> lstInsertStockDetails, List<Model.DematshareInOutEditDetZoom> listallocategrid, Model.InsertStockTransferparam param)
        {
            string result = string.Empty;
            string errMsg = string.Empty;
            // Each name is a fixed prefix plus bllBase.getFileName(). ".xml" is added only when
            // building the paths for the DAL, not in the name given to ListToXml.
            string cgridxml = @"dematstocktransferins_table" + bllBase.getFileName();
            XmlFileWriter.ListToXml(lstInsertStockDetails, cgridxml);

            string cgridxml_allocate = @"dematstocktransferins_alloc_table" + bllBase.getFileName();
            XmlFileWriter.ListToXml(listallocategrid, cgridxml_allocate);

            // Each path given to the DAL is this folder, followed by the file name, followed by
            // ".xml".
            string UploadFilePath = bllBase.getDownloadPath("");


            result = new dalInsertStockTransfer(this.CurrUserObj).SaveInsertStockDetails(UploadFilePath + cgridxml_allocate + ".xml",
                                UploadFilePath + cgridxml + ".xml", param);

            // The exact text "Data Saved" is returned without consulting ErrorHelper. Any other
            // text is checked: it is thrown as errMsg when HasError reports an error, and
            // otherwise returned unchanged to the caller.
            if (result != "Data Saved" && ErrorHelper.HasError(result, out errMsg))
            {
                throw new Exception(errMsg);
            }

            return result;
        }
    }
}
