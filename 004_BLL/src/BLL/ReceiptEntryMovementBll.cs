/*
 * Loads receipt entry movements for one client through dalRcptEntMvmt, acting as the user given to
 * the constructor. It maps the rows to modRcptEntMvmt objects, writes the raw table as an XML file
 * under the download path, and packs the mapped list through Compressor into a clsZipFile. It also
 * hands an uploaded XML file for a client back to the data layer.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime;
using DAL;
using Model;

namespace BLL
{
    public class ReceiptEntryMovementBll : BllDisposable
    {
        /// <summary>
        /// Passed to every dalRcptEntMvmt this class creates.
        /// </summary>
        private modUser CurrUserObj { get; set; }

        public ReceiptEntryMovementBll(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        public clsZipFile getReceiptEntryMovement(string vClientCode, out string vFileName)
        {
            // Stays empty when the query returns no rows, so callers can tell that no XML file was
            // written.
            vFileName = string.Empty;
            DataTable dt = null;

            string xPath = bllBase.getDownloadPath("");
            List<ListContainer> containers = new List<ListContainer>();

            dt = new dalRcptEntMvmt(CurrUserObj).getReceiptEntryMovement(vClientCode);

            if (dt != null && dt.Rows.Count >= 1)
            {
                List<modRcptEntMvmt> list = FillReceiptEntryMovement(dt);

                // The GUID prefix gives each call its own file name, and doubled backslashes in
                // the built path are collapsed to single ones.
                vFileName = bllBase.getDownloadPath(Convert.ToString(Guid.NewGuid()) + "rcptEntrymvmt.xml").Replace(@"\\", @"\");

                // WriteXml needs a table name to serialize the table, and the schema is written
                // alongside the data.
                dt.TableName = "ReceiptEntryMvmt";
                dt.WriteXml(vFileName, XmlWriteMode.WriteSchema);
                containers = Compressor.AddCollection(Compressor.ExeByte(list));
            }

            // When no rows came back, containers is still the empty list created above.
            return Compressor.Execute(containers);
        }

        public bool setReceiptEntryMovement( string vReceiptSpanXmlFile, string vClientCode)
        {
            bool status = true;

            string xPath = bllBase.getDownloadPath("");
            // The data layer's result is returned unchanged.
            status = new dalRcptEntMvmt(CurrUserObj).setReceiptEntryMovement(vReceiptSpanXmlFile, vClientCode);
            return status;
        }

        public static List<modRcptEntMvmt> FillReceiptEntryMovement(DataTable vDatatable)
        {
            // A null table yields null, not an empty list.
            List<modRcptEntMvmt> result = null;
            if (vDatatable != null)
            {
                result = (from vRow in vDatatable.Rows.Cast<DataRow>()
                          select new modRcptEntMvmt()
                          {
                              // Each row must carry every column named here, or the indexer
                              // throws; nDescriptType is read as a string.
                              dTransactionDate = bllBase.DateTime(vRow["dTransactionDate"]),
                              cVoucherNumber = bllBase.String(vRow["cVoucherNumber"], true),
                              cAccountCode = bllBase.String(vRow["cAccountCode"], true),
                              cAccountName = bllBase.String(vRow["cAccountName"], true),
                              nCramount = bllBase.Double(vRow["nCramount"]),
                              nDramount = bllBase.Double(vRow["nDramount"]),
                              cDescript1 = bllBase.String(vRow["cDescript1"], true),
                              cDescript2 = bllBase.String(vRow["cDescript2"], true),
                              cDescript3 = bllBase.String(vRow["cDescript3"], true),
                              cDescript4 = bllBase.String(vRow["cDescript4"], true),
                              nDescriptType = bllBase.String(vRow["nDescriptType"], true),
                              cTransferCode = bllBase.String(vRow["cTransferCode"], true),
                              cTransferClient = bllBase.String(vRow["cTransferClient"], true)
                              
                          }).ToList();
            }

            return result;
        }
    }
}
