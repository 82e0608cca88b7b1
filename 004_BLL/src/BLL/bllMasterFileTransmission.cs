/*
 * Fetches the master file transmission update from the data layer and returns its rows as
 * compressed progress entries. The data layer returns a status string and, through an out
 * parameter, the result table. The status is written to a file and checked for an error. Only then
 * is the table mapped to ModMasterFileTransaction items and wrapped in a single-item container
 * list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.ServiceModel;

using Model;
using DAL;

namespace BLL
{
    public class bllMasterFileTransmission : BllDisposable
    {
        public bllMasterFileTransmission(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        private modUser CurrUserObj { get; set; }

        public clsZipFile GetMasterFileTransmissionUpdate(MasterFileTransmissionPara vMasterFileTransmissionPara)
        {
            DataTable lotbl = new DataTable();
            // The out argument replaces the DataTable created just above.
            string result = new dalMasterFileTransmission(CurrUserObj).GetMasterFileTransmissionUpdate(vMasterFileTransmissionPara, out lotbl);
            string outvalue = string.Empty;

            // The raw status goes to 1.xml before the error check, so it is written even when the
            // call fails.
            XmlFileWriter.FileWrite("1.xml", result);
            if (ErrorHelper.HasError(result, out outvalue))
            {
                // An error reported in the status aborts the call with the extracted message, so
                // no partial list is returned.
                throw new Exception(outvalue);
            }

            List<ModMasterFileTransaction> lstMasterFileTransaction = GetListMasterFileTransactionDet(lotbl);

            List<ListContainer> lstCollections = new List<ListContainer>();
             
            // The one list is serialized to bytes and packed as the only container in the
            // collection.
            lstCollections = Compressor.AddCollection(Compressor.ExeByte<List<ModMasterFileTransaction>>(lstMasterFileTransaction));


            return Compressor.Execute<List<ListContainer>>(lstCollections);
        }

        private List<ModMasterFileTransaction> GetListMasterFileTransactionDet(DataTable dt)
        {
            List<ModMasterFileTransaction> lstModMasterFileTransaction = null;
            DateTime ls = DateTime.ParseExact("1-Jan-1980", @"d-MMM-yyyy", new System.Globalization.CultureInfo("en-US"));

            // Maps each row of the transmission query to one progress entry: its transmit id, remark
            // and balance date; the query gives no end time, row total or duration, which stay empty.
            lstModMasterFileTransaction = dt.Rows.Cast<DataRow>().Select(r => new ModMasterFileTransaction
            {
                SUBCODE = 
                    bllBase.Int32(r["IN_TRANSMITID"]),

                OPERATIONNAME =
                    bllBase.String(r["IC_REMARK"], true),
                    
                STARTTIME =
                    bllBase.DateTime(r["ID_BALDATE"]) ,     

                ENDTIME =
                    BLLConverter.GetDateTime(r, "endtime") ,  

                TOTALROWS =
                    BLLConverter.GetDouble(r, "totalrows") ,

                TIMEINSECONDS =
                    BLLConverter.GetString(r, "timeinseconds"),

            }).ToList();

            return lstModMasterFileTransaction;
        }
    }
}
