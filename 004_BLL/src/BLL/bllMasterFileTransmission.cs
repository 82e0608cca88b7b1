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

        /// <summary>
        /// Fetches transfer progress rows and a status string. An error in the status string is
        /// thrown before the rows are mapped, so no partial list is returned.
        /// </summary>
        public clsZipFile GetMasterFileTransmissionUpdate(MasterFileTransmissionPara vMasterFileTransmissionPara)
        {
            DataTable lotbl = new DataTable();
            string result = new dalMasterFileTransmission(CurrUserObj).GetMasterFileTransmissionUpdate(vMasterFileTransmissionPara, out lotbl);
            string outvalue = string.Empty;

            // Writes the raw status string to a fixed local file on every call, whether or not it
            // holds an error.
            XmlFileWriter.FileWrite("1.xml", result);
            if (ErrorHelper.HasError(result, out outvalue))
            {
                throw new Exception(outvalue);
            }

            List<ModMasterFileTransaction> lstMasterFileTransaction = GetListMasterFileTransactionDet(lotbl);

            List<ListContainer> lstCollections = new List<ListContainer>();
             
            lstCollections = Compressor.AddCollection(Compressor.ExeByte<List<ModMasterFileTransaction>>(lstMasterFileTransaction));


            return Compressor.Execute<List<ListContainer>>(lstCollections);
        }

        private List<ModMasterFileTransaction> GetListMasterFileTransactionDet(DataTable dt)
        {
            List<ModMasterFileTransaction> lstModMasterFileTransaction = null;
            // This parsed date is never used by the mapping below.
            DateTime ls = DateTime.ParseExact("1-Jan-1980", @"dd-MMM-yyyy", new System.Globalization.CultureInfo("en-US"));

            // Maps each row to one progress entry. Every row needs all six columns, or the indexer
            // throws; an empty table yields an empty list.
            lstModMasterFileTransaction = dt.Rows.Cast<DataRow>().Select(r => new ModMasterFileTransaction
            {
                SUBCODE = 
                    bllBase.Int32(r["subcode"]),

                OPERATIONNAME =
                    bllBase.String(r["operationname"], true),
                    
                STARTTIME =
                    bllBase.DateTime(r["starttime"]) ,     

                ENDTIME =
                    bllBase.DateTime(r["endtime"]) ,  

                TOTALROWS =
                    bllBase.Double(r["totalrows"]) ,

                TIMEINSECONDS =
                    bllBase.String(r["timeinseconds"], true),

            }).ToList();

            return lstModMasterFileTransaction;
        }
    }
}
