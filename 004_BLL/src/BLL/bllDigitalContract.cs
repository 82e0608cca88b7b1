/*
 * Loads digital contract rows through the data layer for the current user and maps them into
 * DigitalContract or client-list objects. The table methods pack these lists into a compressed
 * clsZipFile. For a client query, a client list is read first, its code picks whose contracts are
 * loaded, and both lists go into one container. The contract methods have the data layer write
 * files into a download folder, then take the returned path and unzip it and pick an htm file, zip
 * it again, or split it into separate paths.
 */
using Model;
using System;
using System.Linq;
using System.IO;
using System.Collections.Generic;
using System.Data;

namespace BLL
{
    public class bllDigitalContract : BllDisposable
    {
        /// <summary>
        /// The stored user is passed to every data-layer object this class creates.
        /// </summary>
        public bllDigitalContract(modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }

        private modUser CurrUserObj { get; set; }

        //-----------------------------------------------------------Table------------------------------------------------------
        public clsZipFile getDigitalContract(string Clientcode, DateTime StartDate, DateTime EndDate, string lcSelect)
        {
            DataTable vdataTable = (new DAL.dalDigitalContract(CurrUserObj)).getDigitalContract(Clientcode, StartDate, EndDate, lcSelect);
            return Compressor.Execute<List<DigitalContract>>(FillDigitalContract(vdataTable, lcSelect));
        }

        public clsZipFile getDigitalContractClient(DateTime StartDate, DateTime EndDate, string tcClientCode, string lcSelect)
        {
            // When a client code is supplied this stays an empty table, so the client list built
            // from it is empty.
            DataTable vdataTable = new DataTable();
            if (string.IsNullOrWhiteSpace(tcClientCode))
            {
                vdataTable = (new DAL.dalDigitalContract(CurrUserObj)).getDigitalContractClient(StartDate, EndDate, lcSelect);
                // With no client code given, the first column of the first row is used as the
                // client code. An empty result leaves no client code and no contracts.
                tcClientCode = vdataTable.Rows.Count > 0 ? Convert.ToString(vdataTable.Rows[0][0]) : null;
            }
            // With no client code found, an empty table skips the contract query and
            // FillDigitalContract yields an empty list.
            DataTable vtabDigtalContract = tcClientCode == null ? new DataTable() : (new DAL.dalDigitalContract(CurrUserObj)).getDigitalContract(tcClientCode, StartDate, EndDate, lcSelect);

            List<ListContainer> lclistContainer = new List<ListContainer>();
            // The client list is added before the contracts, so the container holds them in that
            // order.
            lclistContainer = (Compressor.AddCollection(Compressor.ExeByte<List<getClientlisttable>>(getClientlisttable(vdataTable)), Compressor.ExeByte<List<DigitalContract>>(FillDigitalContract(vtabDigtalContract, lcSelect))));
            return Compressor.Execute<List<ListContainer>>(lclistContainer);
        }

        //-----------------------------------------------------------Digital Contract ------------------------------------------------------
        string GenerateZipDigContract(List<DigitalContract> _DigCont)
        {
            // The folder is created on demand because the data layer writes the generated contract
            // files into it.
            var path = bllBase.getDownloadPath("", false) + PrjConst.DigitalContractFolder;
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            // The returned string is treated by callers either as one archive path or as several
            // paths joined by PrjConst.FolderSeparator.
            return (new DAL.dalDigitalContract(CurrUserObj, true)).DigtalContract(_DigCont, path);
        }

        public clsZipFile DigtalContract(List<DigitalContract> _DigCont)
        {
            var pcNameFullPath = GenerateZipDigContract(_DigCont);

            // Unzipping comes first because the htm candidates checked below are produced from the
            // archive.
            Compressor.UnZip(pcNameFullPath);

            // Each candidate replaces the FolderDigitalContract part of the path with an htm name.
            // They are tried in the order file_1, file_9, file_18, and the first that exists is
            // returned.
            var FILE1 = pcNameFullPath.Replace(PrjConst.FolderDigitalContract, "\\file_1.htm");
            var FILE2 = pcNameFullPath.Replace(PrjConst.FolderDigitalContract, "\\file_9.htm");
            var FILE3 = pcNameFullPath.Replace(PrjConst.FolderDigitalContract, "\\file_18.htm");

            var FileDig = "";
            if (System.IO.File.Exists(FILE1))
            {
                FileDig = FILE1;
            }
            else if (System.IO.File.Exists(FILE2))
            {
                FileDig = FILE2;
            }
            else if (System.IO.File.Exists(FILE3))
            {
                FileDig = FILE3;
            }

            // With no candidate present, all three tried paths are logged before the exception.
            if (!System.IO.File.Exists(FILE1) && !System.IO.File.Exists(FILE2) && !System.IO.File.Exists(FILE3))
            {
                XmlFileWriter.FileWrite("pcName " ,FILE1 + "," + FILE2 + "," + FILE3);
                throw new Exception("Не удалось найти файл cоглашения ни по одной из возможных комбинаций имен.");
            }

            byte[] Byte = null;
            if (!string.IsNullOrWhiteSpace(FileDig))
            {
                Byte = System.IO.File.ReadAllBytes(FileDig);
                return new clsZipFile() { ZipName = System.IO.Path.GetFileName(FileDig), ZipStream = Byte };
            }
            else
                return new clsZipFile() { ZipName = System.IO.Path.GetFileName(pcNameFullPath) };
        }


        public clsZipFile DigtalContractSave(List<DigitalContract> _DigCont)
        {
            string pcNameFullPath = GenerateZipDigContract(_DigCont);
            // Requires at least one contract, since the archive is named from the first item. For
            // example, client code A1 gives A1_ followed by its date and hour in yyyy-MM-dd_HH
            // form, then .zip. Every path in the returned string goes into it.
            return Compressor.createZip(String.Format(PrjConst.TmpFolder + "\\{0}_{1}.zip", _DigCont[0].Clientcode, _DigCont[0].ContDate.ToString("yyyy-MM-dd_HH")), pcNameFullPath.Split(new string[] { PrjConst.FolderSeparator }, StringSplitOptions.None));
        }

        //API
        public List<string> getDigitalContract_Api(string Clientcode, DateTime StartDate, DateTime EndDate, string lcSelect)
        {
            DataTable vdataTable = (new DAL.dalDigitalContract(CurrUserObj)).getDigitalContract(Clientcode, StartDate, EndDate, lcSelect);
            List<DigitalContract> lcDigCont = FillDigitalContract(vdataTable, lcSelect);

            List<string> lcPath = new List<string>();

            // Unlike the other entry points, this returns each generated path as its own list
            // entry instead of file contents.
            var pcNameFullPath = GenerateZipDigContract(lcDigCont);
            string[] pcNameSplit = pcNameFullPath.Split(new string[] { PrjConst.FolderSeparator }, StringSplitOptions.None);
            for (int i = 0; i <= pcNameSplit.Count() - 1; i++)
            {
                lcPath.Add(pcNameSplit[i]);
            }
            return lcPath;
        }
        //-----Helper---------------------------------------------------------------------------------
        private List<getClientlisttable> getClientlisttable(DataTable vdataTable)
        {
            List<getClientlisttable> vtabContracts = null;
            // Each row must carry OOWNCODE and FIBSACCT columns. An empty table yields an empty
            // list without touching columns.
            vtabContracts = vdataTable.Rows.Cast<DataRow>().Select(rowold => new getClientlisttable
            {
                OOWNCODE = bllBase.String(rowold["OOWNCODE"], true),
                FIBSACCT = bllBase.String(rowold["FIBSACCT"], true)
            }).ToList();
            return vtabContracts;
        }

        public List<DigitalContract> FillDigitalContract(DataTable vdataTable, string lcSelect)
        {
            List<DigitalContract> vtabDigtalContract = null;
            // Every contract gets the same lcSelect value as the query that produced the table.
            vtabDigtalContract = vdataTable.Rows.Cast<DataRow>().Select(rowold => new DigitalContract
            {
                Clientcode = bllBase.String(rowold["OOWNCODE"], true),
                ContDate = bllBase.DateTime(rowold["ODOCDATE"]),
                ProdDescription = bllBase.String(rowold["PROD_DESC"], true),
                lcSelect = lcSelect
            }).ToList();
            return vtabDigtalContract;
        }
    }
}
