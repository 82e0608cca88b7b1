/*
 * Loads a filtered table from the data layer, saves it under the download path as an XML file with
 * its schema, and returns the same rows as a compressed, typed list. The constructor's user object
 * is handed to each data-layer call. The XML file name goes back through an out parameter, so the
 * caller gets both the saved file and the packed data from one call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DAL;
using Model;

using Reports;

namespace BLL
{
    public class bllGraphicalRepresentation : BllDisposable
    {
        /// <summary>
        /// Set once by the constructor and passed to the data-layer object created for each query.
        /// </summary>
        private modUser CurrUserObj { get; set; }

        public bllGraphicalRepresentation(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Every filter argument goes unchanged to the data layer, in the same order.
        /// </summary>
        public clsZipFile getFirmTurnplusbrok(int tnAngleselection, int tnEntireExchange, string tcExchangeCode, int tnEntireBookType, string tcBookTypeCode, int tnStartSettlement, int tnEndSettlement, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, string tcFirmFilter, int tnEntireproduct, string tcProductfilter, int tnTurnonStrike, string tcOptionType, out string tcXMLFileName)
        {
            try
            {
                // Assigned first because an out parameter must be set before the method returns
                // normally.
                tcXMLFileName = string.Empty;
                DataTable loDataTable = new DataTable();

                loDataTable = new DAL.dalGraphicalRepresentation(CurrUserObj).getFirmTurnplusbrok(tnAngleselection, tnEntireExchange, tcExchangeCode, tnEntireBookType, tcBookTypeCode, tnStartSettlement, tnEndSettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tcFirmFilter, tnEntireproduct, tcProductfilter, tnTurnonStrike, tcOptionType);

                // DataTable.WriteXml throws when the table has no name, so one must be set before
                // writing.
                loDataTable.TableName = "getFirmTurnplusbrok";
                // A new GUID makes each file name unique, so repeated or concurrent requests do
                // not overwrite each other's files.
                tcXMLFileName = StringTable.GetString(691782) + Guid.NewGuid().ToString() + ".xml";
                // WriteSchema stores column types with the rows, so ReadXml can rebuild the table
                // with the same types.
                loDataTable.WriteXml(bllBase.getDownloadPath() + tcXMLFileName, XmlWriteMode.WriteSchema);

                List<ListContainer> ltListContainerResult = new List<ListContainer>();
                List<getFirmTurnplusbrok> ltFirmTurnplusbrok = BLL.bllGraphicalRepresentation.FillFirmTurnplusbrok(loDataTable);

                // Only one serialized list is packed into the container collection.
                ltListContainerResult = Compressor.AddCollection(new byte[][]{
                    Compressor.ExeByte<List<getFirmTurnplusbrok>>(ltFirmTurnplusbrok, string.Empty)});

                return Compressor.Execute<List<ListContainer>>(ltListContainerResult);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static List<getFirmTurnplusbrok> FillFirmTurnplusbrok(DataTable loDataTable)
        {
            List<getFirmTurnplusbrok> r = new List<getFirmTurnplusbrok>();
            try
            {
                // An empty table gives an empty list; a row without one of the named columns makes
                // the DataRow indexer throw.
                r = (from DataRow loRow in loDataTable.Rows
                     select new getFirmTurnplusbrok
                     {               
                         // The date is formatted with zero padding, so month 3 and day 7 appear as
                         // "03" and "07".
                         DTRANSACTIONDATE = BLLConverter.GetDateTime(loRow, "720d5e228590d1c7d8222df47f544bc52c761262").ToString("yyyy-MM-dd"),
                         NTOTALVOL = bllBase.Double(loRow["2bc4850d1b4de641536b3188dd9b167f653b0af70c4b3d1d43ace"]),
                         NCASHVOL = bllBase.Double(loRow["83a05294f5a6ddd7a113fd32f53a636c5b05e0cf01df10bfcc27c"]),
                         NFUTVOL = bllBase.Double(loRow["aa3cf85979bce151e3f32094b4cc211e31bee2f2b1599005b9eb7"]),
                         NOPTVOL = bllBase.Double(loRow["eb1f2597fb08411fd5748236aa3f7fae22940e6c8b29b35673a1a"]),
                         NEXOPTVOL = bllBase.Double(loRow["8262c8a03f32b990d6933844b22ffdb73b45a079af407b10ab582"]),
                         NCUREXOPTVOL = bllBase.Double(loRow["f7847cb228161db459fab21f4db433c7f098aa36bcf277aeeddc9"]),
                         NEXOPTVOL1 = bllBase.Double(loRow["b876f288944a44899bb7088915620a69cccaf022f4ff64e90115a"]),
                         NCURASOPTVOL = bllBase.Double(loRow["551ecc844a7adde367bb5da4fc9dcd72ee349e51aee8efaa7a457"]),
                         NCURFUTVOL = bllBase.Double(loRow["20b2332055494c4c76a7f2f2d704aeb3c5a448be0f7d16883ba23"]),
                         NCUROPTVOL = bllBase.Double(loRow["92bb38667c5f07d8002f332871ad833c10949e81fd15716fd9b31"])
                     }).ToList<getFirmTurnplusbrok>();
            }
            finally
            {
            }  
            return r;
        }
    }
}
