/*
 * Handles two master lists, POA id records and sub-product records: fetching each list, submitting
 * one record's details, and building an output file from a saved POA list. Each list fetch first
 * logs an option-history entry. When no record number is given, it also fetches role-button flags.
 * It then reads a DataSet from the data layer, takes the total count from a second table when
 * there is one, maps the first table's rows to entities and compresses them into a zip payload.
 * The detail methods pass an entity and an action to the data layer and turn a reply flagged as an
 * error into an exception.
 */
using DAL;

using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

namespace BLL
{
    /// <summary>
    /// Each data-layer object this class creates is built with currUserobj, so every call runs as
    /// the user that is set at the time of the call.
    /// </summary>
    public class bllPOAIDMaster : BllDisposable
    {
        public bllPOAIDMaster(Model.modUser vCurrUserObj)
        {
            this.currUserobj = vCurrUserObj;

        }

        public Model.modUser currUserobj { get; set; }


        /// <summary>
        /// A null RecordNum is treated as a list request, which also fetches role buttons; with a
        /// value, RoleButton stays null. The data layer fills vcount first, and the second table
        /// may overwrite it.
        /// </summary>
        public Model.clsZipFile GetPOAIdMaster(int? RecordNum, bool AllRecords, string tcOptionType, out int vcount, out string[] RoleButton)
        {

            string tcDescription = Reports.StringTable.Get(660658) + tcOptionType + Reports.StringTable.Get(66054);
            string tcOperation = Reports.StringTable.Get(107117);
            int tnOptionId = 2285;
            List<Model.POAIDMasterEntity> lstData = new List<Model.POAIDMasterEntity>();
            // The access is logged before any data is read, so the history entry is written even
            // if the fetch that follows throws.
            new DAL.dalBranoMex(currUserobj).OptionHistory(tcOperation, tcDescription, tnOptionId, Reports.StringTable.Get(11423), "", "", 0, true, 1);
            RoleButton = null;
            if (!RecordNum.HasValue)
                RoleButton = new DAL.dalBranoMex(currUserobj).RolesCheck(Reports.StringTable.Get(660731), Reports.StringTable.Get(660760), Reports.StringTable.Get(660791));


            DataSet valDS = new DAL.dalPOAIdMaster(currUserobj).GetPOAIdMaster(RecordNum, AllRecords, tcOptionType, out vcount);
            if (valDS.Tables.Count > 1)
            {
                // The second table's first cell replaces the count from the data layer; for
                // example, 20 rows in the first table with 350 in the second gives vcount 350.
                vcount = Convert.ToInt32(valDS.Tables[1].Rows[0][0]);
            }
            // An empty first table leaves lstData as the empty list created above, so an empty
            // list, not null, is compressed.
            if (valDS.Tables[0].Rows.Count > 0)
            {
                lstData = GetPOAIDMasterList(valDS.Tables[0]);
            }
            return Compressor.Execute<List<Model.POAIDMasterEntity>>(lstData, true, false, "");

        }


        /// <summary>
        /// Each field is read by a column name taken from the string table. An empty table returns
        /// null, but GetPOAIdMaster checks the row count first, so that case is not reached from
        /// there.
        /// </summary>
        private List<Model.POAIDMasterEntity> GetPOAIDMasterList(DataTable DT)
        {
            List<Model.POAIDMasterEntity> lstApps = null;
            if (DT.Rows.Count == 0)
            {
                lstApps = null;
                return null;
            }
            lstApps = (from dataRow in DT.Rows.Cast<DataRow>()
                       select new Model.POAIDMasterEntity
                       {
                           DPID = BLLConverter.GetString(dataRow, Reports.StringTable.Get(256940)),
                           DPCode = BLLConverter.GetString(dataRow, Reports.StringTable.Get(256925)),
                           transid = BLLConverter.GetInt32(dataRow, Reports.StringTable.Get(1265514)),
                           OOWNCODE = BLLConverter.GetString(dataRow, Reports.StringTable.Get(132611)),
                           NROWNUMBER = BLLConverter.GetInt32(dataRow, Reports.StringTable.Get(1073215)),
                           Ddpiflag = BLLConverter.GetInt16(dataRow, Reports.StringTable.Get(1265529)),
                       }).ToList();
            return lstApps;

        }


        /// <summary>
        /// A null reply is returned as it is. A reply that ErrorHelper flags becomes an exception
        /// carrying the extracted description. Any other reply is returned unchanged.
        /// </summary>
        public string GetPOAIDDetails(Model.POAIDMasterEntity vPOAIdParam, string UserAction, string OptionType)
        {
            string gErrorDesc = string.Empty;
            string msg = new DAL.dalPOAIdMaster(currUserobj).GetPOAIdDetails(vPOAIdParam, UserAction, OptionType);
            if (msg != null)
            {
                if (ErrorHelper.HasError(msg, out gErrorDesc))
                {
                    throw new Exception(gErrorDesc);
                }
            }
            return msg;
        }

        /// <summary>
        /// Filename is split on tildes. Part 0 is an optional output name, part 1 is the stored
        /// data file relative to the download folder, and part 2 is a pipe-separated header pair
        /// that only the report branch reads.
        /// </summary>
        public Model.clsZipFile getPOAIdDosFile(string Filename, string p_OutputType, int tnCopies, string companyName)
        {
            string tcDescription = Reports.StringTable.Get(660658) + p_OutputType + Reports.StringTable.Get(66054);
            string tcOperation = Reports.StringTable.Get(107117);
            int tnOptionId = 2285;
            new DAL.dalBranoMex(currUserobj).OptionHistory(tcOperation, tcDescription, tnOptionId, Reports.StringTable.Get(11423), "", "", 0, true, 1);

            // With fewer than two parts, lsfile[1] throws IndexOutOfRangeException; the report
            // branch also needs a third part.
            string[] lsfile = Filename.Split('~');

            string downloadPath = bllBase.getDownloadPath("", false);
            // The data file must resolve inside the download folder, and so must part 0 when it is
            // not blank. Otherwise the method throws before any file is read.
            if (!IsInsideFolder(downloadPath, lsfile[1]) || (!string.IsNullOrWhiteSpace(lsfile[0]) && !IsInsideFolder(downloadPath, lsfile[0])))
            {
                throw new ArgumentException("Invalid file name.", nameof(Filename));
            }

            // The path is joined by plain concatenation, the same way IsInsideFolder builds the
            // path it checks, so both depend on downloadPath ending with a separator.
            byte[] acByteArr = Compressor.ConvertFileToByteArr(downloadPath + lsfile[1]);

            List<Model.POAIDMasterEntity> axml = Compressor.DecompExecute<List<Model.POAIDMasterEntity>>(acByteArr, "");



            // When the output type matches this string-table value, the stored data file is zipped
            // as it is. Otherwise the list is rendered through the report, and the report's output
            // file is zipped.
            if (p_OutputType == Reports.StringTable.Get(208088))
            {
                return ServerZip.fnZipData(lsfile[1]);
            }
            else
            {
                // The header needs at least two pipe-separated values; the first two are passed to
                // PrintBody.
                string[] lcHeaderVal = lsfile[2].Split('|');
                // When part 0 is blank, a generated file name is used instead; in both cases a
                // fixed suffix from the string table is appended.
                Reports.PoaIdReport oDev00007 = new Reports.PoaIdReport()
                {
                    tcReportselect = p_OutputType,
                    tcOutputfile = (string.IsNullOrWhiteSpace(lsfile[0]) ? bllBase.getFileName() : lsfile[0]) + Reports.StringTable.Get(8733),
                    tnTotcopies = tnCopies,
                    tnEntireexchange = 0,
                    gcFinancialyear = currUserobj.FinancialYear,
                    gcFirmname = companyName,

                };
                oDev00007.PrintBody(axml, lcHeaderVal[0], lcHeaderVal[1]);
                return ServerZip.fnZipData(oDev00007.tcOutputfile);
            }


        }

        /// <summary>
        /// The joined path is resolved to an absolute path, and the method tests, ignoring case,
        /// whether it starts with the base folder plus one separator. For example, base C:\dl\ with
        /// ..\x.txt resolves to C:\x.txt, which lacks that prefix, so the result is false. An empty
        /// name also gives false.
        /// </summary>
        private static bool IsInsideFolder(string baseFolder, string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return false;
            }
            string root = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder);
            // The single trailing separator makes C:\dl match C:\dl\a but not C:\dlx\a.
            root = root.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // A null or empty base makes the name relative to the current directory, which is the
            // same place the "." root above resolves to.
            string fullPath = Path.GetFullPath((baseFolder ?? string.Empty) + fileName);
            return fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// This follows GetPOAIdMaster with its own history option and role keys. Here tcOptionType
        /// only feeds the history description and is not passed to the data layer.
        /// </summary>
        public Model.clsZipFile GetSubProductMaster(int? RecordNum, bool AllRecords, string tcOptionType, out int vcount, out string[] RoleButton)
        {

            string tcDescription = Reports.StringTable.Get(660826) + tcOptionType + Reports.StringTable.Get(66054);
            string tcOperation = Reports.StringTable.Get(107117);
            int tnOptionId = 1878;
            new DAL.dalBranoMex(currUserobj).OptionHistory(tcOperation, tcDescription, tnOptionId, Reports.StringTable.Get(11423), "", "", 0, true, 1);
            RoleButton = null;
            if (!RecordNum.HasValue)
                RoleButton = new DAL.dalBranoMex(currUserobj).RolesCheck(Reports.StringTable.Get(660915), Reports.StringTable.Get(660954), Reports.StringTable.Get(660995));

            DataSet valDS = new DAL.dalPOAIdMaster(currUserobj).GetSubProductMaster(RecordNum, AllRecords, out vcount);
            if (valDS.Tables.Count > 1)
            {
                vcount = Convert.ToInt32(valDS.Tables[1].Rows[0][0]);
            }

            // Unlike the POA fetch, the mapper runs even on an empty table, so an empty result
            // compresses a null list.
            return Compressor.Execute<List<Model.SubProductMasterSC>>(GetSubProductMasterList(valDS.Tables[0]), true, false, "");

        }


        /// <summary>
        /// Returns null for an empty table; otherwise each row becomes one entity, with fields read
        /// through bllBase by string-table column names.
        /// </summary>
        private List<Model.SubProductMasterSC> GetSubProductMasterList(DataTable DT)
        {
            List<Model.SubProductMasterSC> lstApps = null;
            if (DT.Rows.Count == 0)
            {
                lstApps = null;
                return null;
            }
            lstApps = (from dataRow in DT.Rows.Cast<DataRow>()
                       select new Model.SubProductMasterSC
                       {
                           NSUBPRODUCTCODE = bllBase.Int32(dataRow[Reports.StringTable.Get(1191023)]),
                           CPRODUCTDESCRIPTION = bllBase.String(dataRow[Reports.StringTable.Get(317136)], true),
                           NPRODUCTCODE = bllBase.Int32(dataRow[Reports.StringTable.Get(483689)]),
                           NROWNUMBER = bllBase.Int32(dataRow[Reports.StringTable.Get(1073215)]),

                       }).ToList();
            return lstApps;

        }

        /// <summary>
        /// Handles errors the same way as GetPOAIDDetails, but takes no option type.
        /// </summary>
        public string GetSubProductDetails(Model.SubProductMasterSC vPOAIdParam, string UserAction)
        {
            string gErrorDesc = string.Empty;
            string msg = new DAL.dalPOAIdMaster(currUserobj).GetSubProductDetails(vPOAIdParam, UserAction);
            if (msg != null)
            {
                if (ErrorHelper.HasError(msg, out gErrorDesc))
                {
                    throw new Exception(gErrorDesc);
                }
            }
            return msg;
        }
    }
}
