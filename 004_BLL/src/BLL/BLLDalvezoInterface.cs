/*
 * Fetches voucher rows for a firm and date range from the data layer, and returns them either as a
 * compressed archive or as the text the data layer produces. The archive path turns each table row
 * into a typed record, splits the records into fixed-size chunks, serializes the chunks and hands
 * the result to the compressor. Both public methods build a new data-layer object with the user
 * given to the constructor, so that user must be set before either method runs.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace BLL
{
    public class BLLDalvezoInterface : BllDisposable
    {
        private Model.modUser CurrUserObj { get; set; }
        public BLLDalvezoInterface(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        public Model.clsZipFile DalvezoInterface(string tcFirmNumber, DateTime tdStartDate, DateTime tdEndDate)
        {
            DataTable dt = new DAL.dalDalvezoInterface(CurrUserObj).DalvezoInterface(tcFirmNumber, tdStartDate, tdEndDate);
            var dataList = ConvertToList(dt);

            // Split into chunks of 50000 rows
            var chunks = Compressor.SplitIntoChunks(dataList, 50000);
            // The chunk list is passed by reference, so the call can replace the local variable's
            // list.
            var zipData = Compressor.SerializeLargeData(ref chunks, "", true);



            // Compression gets the serialized chunks and not the record list, so the archive's
            // content is shaped by the chunking step above.
            return Compressor.Execute(zipData, true);
        }
        public string ExportDalvezoInterface(string tcFirmNumber, DateTime tdStartDate, DateTime tdEndDate)
        {
            string tcData = "";


            tcData = new DAL.dalDalvezoInterface(CurrUserObj).ExportDalvezoInterface(tcFirmNumber, tdStartDate, tdEndDate);



            return tcData;
        }

        /// <summary>
        /// Each row is mapped by column name, so every listed column must exist in the table or the
        /// row indexer throws. An empty table gives an empty list.
        /// </summary>
        private List<SCDalvezoInterface> ConvertToList(DataTable vDataTable)
        {
            List<SCDalvezoInterface> tcData = null;
            try
            {
                tcData = vDataTable.Rows.Cast<DataRow>().Select(p => new SCDalvezoInterface
                {
                    cFirmnumber = bllBase.String(p["CFIRMNUMBER"], true),

                    dAccountingdate = bllBase.DateTime(p["DACCOUNTINGDATE"]),

                    cVouchernumber = bllBase.String(p["CVOUCHERNUMBER"], true),

                    cClientcode = bllBase.String(p["CCLIENTCODE"], true),
                    cExchangecode = bllBase.String(p["CEXCHANGECODE"], true),

                    nProductcode = bllBase.Int32(p["NPRODUCTCODE"]),

                    cOraclecode = bllBase.String(p["CORACLECODE"], true),

                    cBranchcode = bllBase.String(p["CBRANCHCODE"], true),

                    cTransactiontype = bllBase.String(p["CTRANSACTIONTYPE"], true),

                    nDebitamount = bllBase.Double(p["NDEBITAMOUNT"]),

                    nCreditamount = bllBase.Double(p["NCREDITAMOUNT"]),

                    nBatchid = bllBase.Double(p["NBATCHID"]),

                    nInternalRefNo = bllBase.Double(p["NINTERNALREFNO"]),

                    cOldvouchernumber = bllBase.String(p["COLDVOUCHERNUMBER"], true),

                    dDatecreated = bllBase.DateTime(p["DDATECREATED"]),

                    cProcessFlag = bllBase.String(p["CPROCESSFLAG"], true)
                }).ToList();
            }
            finally { }
            return tcData;
        }
    }
}
