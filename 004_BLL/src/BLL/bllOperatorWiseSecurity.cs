/*
 * Builds compressed payloads of operator-wise security data and saves uploaded changes back
 * through the data layer. For reads, rows from dalOperatorWiseSecurity or dalBranoMex are mapped
 * to model lists, serialized and zipped by Compressor. For saves, an uploaded file is located
 * under the download folder, decompressed, deserialized into a getOperatorWiseSecurity list and
 * handed to SaveOperatorSecurity with the option type. Every data-layer object is created with the
 * user passed to the constructor.
 */
using DAL;
using Model;
using System.Data;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
namespace BLL
{
    public class bllOperatorWiseSecurity : BllDisposable
    {
        private modUser CurrUserObj { get; set; }
        DataTable dt = null;
        public bllOperatorWiseSecurity(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        public clsZipFile getOperatorWiseSecurity(string Coperator, string OptionType)
        {
            DataTable operatorWiseTable = new dalOperatorWiseSecurity(CurrUserObj).getOperatorWiseDetail(Coperator, OptionType);

            // The DataTable overload below maps each row to a getOperatorWiseSecurity entry, and
            // that list is what gets compressed.
            return Compressor.Execute(getOperatorWiseSecurity(operatorWiseTable));
        }
        public clsZipFile getOperatorWiseDetail(string OptionType)
        {
            DataTable getclientlisttable = new DataTable();
            List<DBAUsers> lstDBAUsers = new List<DBAUsers>();
            List<getClientlisttable> lstclientlisttable = new List<getClientlisttable>();
            // Only one list is filled, depending on the option type. Any other value leaves both
            // lists empty, and the payload is still built from two empty collections.
            if (OptionType == "UDF4")
            {
                getclientlisttable = new dalBranoMex(CurrUserObj).getClientlisttable(117, 0, "33", string.Empty, string.Empty, string.Empty, "04/08/2018", "");
                lstclientlisttable = get_getClientlisttableList(getclientlisttable);
            }
            else if (OptionType == "Dispatch")
            {
                DataSet ds = new dalOperatorWiseSecurity(CurrUserObj).GetDBAUsers();
                lstDBAUsers = get_GetDBAUsers(ds.Tables[0]);
            }
            // The payload always carries two collections in a fixed order: DBA users first, then
            // client rows.
            return Compressor.Execute(Compressor.AddCollection(Compressor.ExeByte(lstDBAUsers.ToList()), Compressor.ExeByte(lstclientlisttable.ToList())));
        }
        public string SaveOperatorWiseSecurity(string tcFilename, string OptionType)
        {
            string ReturnMsg = string.Empty;
            // The name is turned into a checked path before any bytes are read, so a name pointing
            // outside the download folder throws instead of being read.
            byte[] zip = Compressor.ConvertFileToByteArr(getUploadFilePath(tcFilename));
            byte[] res = Compressor.getUncompressByteArray(zip);
            // Each buffer reference is dropped as soon as the next stage has its output, so it is
            // not kept alive during the save call.
            zip = null;
            // The cast throws InvalidCastException if the decompressed bytes deserialize to
            // anything other than this list type.
            List<getOperatorWiseSecurity> lstOperatorWiseList = (List<getOperatorWiseSecurity>)Serialization.Server.Deserialize(res);
            res = null;
            ReturnMsg = new dalOperatorWiseSecurity(CurrUserObj).SaveOperatorSecurity(lstOperatorWiseList, OptionType);
            return ReturnMsg;
        }

        /// <summary>
        /// A ".zip" name maps to its ".decbytes" file in the download folder. For example, "a.zip"
        /// resolves to the folder plus "a.decbytes" and is accepted, while "..\b.zip" or
        /// "sub\c.zip" resolves to another directory and throws ArgumentException.
        /// </summary>
        private static string getUploadFilePath(string tcFilename)
        {
            string basePath = bllBase.getDownloadPath("", false);
            string filePath = Path.GetFullPath(basePath + tcFilename.Replace(".zip", ".decbytes"));
            // Appending a dummy name and taking its directory gives the folder a bare file name
            // lands in, computed the same way as filePath. The comparison ignores case.
            string baseDir = Path.GetDirectoryName(Path.GetFullPath(basePath + "x"));
            if (!string.Equals(Path.GetDirectoryName(filePath), baseDir, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Invalid file name.", "tcFilename");
            return filePath;
        }

        private static List<getClientlisttable> get_getClientlisttableList(DataTable dt)
        {

            List<getClientlisttable> lst = null;

            try
            {
                // DataRow indexing throws if oowncode, fibsacct or brcode is missing from the
                // table.
                lst = (from rw in dt.Rows.Cast<DataRow>()
                       select new getClientlisttable()
                       {
                           OOWNCODE = bllBase.String(rw["oowncode"], true),
                           FIBSACCT = bllBase.String(rw["fibsacct"], true),
                           BRCODE = bllBase.String(rw["brcode"], true),
                       }).ToList();
            }
            finally
            {
            }
            return lst;
        }
        private List<DBAUsers> get_GetDBAUsers(DataTable dt)
        {
            List<DBAUsers> lst = null;
            try
            {
                lst = (from rw in dt.Rows.Cast<DataRow>()
                       select new DBAUsers()
                       {
                           AccountName = bllBase.String(rw["AccountName"], true),
                       }).ToList();
                // One entry whose name is a single space is added to the real names and sorted in
                // with them.
                lst.Add(new DBAUsers() { AccountName = " " });
            }
            finally
            {
            }
            return lst.OrderBy(n => n.AccountName).ToList();
        }
        public List<getOperatorWiseSecurity> getOperatorWiseSecurity(DataTable loDataTable)
        {
            List<getOperatorWiseSecurity> lst = null;
            lst = (from rw in loDataTable.Rows.Cast<DataRow>()
                   select new getOperatorWiseSecurity()
                   {
                       // Every column is optional. If a column is missing, that field gets " "
                       // instead of an exception. The client code is read with StringWithoutTrim,
                       // while the other fields use String.
                       cclientcode = loDataTable.Columns.Contains("oowncode") ? bllBase.StringWithoutTrim(rw["oowncode"], true) : " ",
                       cclientname = loDataTable.Columns.Contains("clientname") ? bllBase.String(rw["clientname"], true) : " ",
                       restrictadd = loDataTable.Columns.Contains("restrictionadd") ? bllBase.String(rw["restrictionadd"], true) : " ",
                       restrictedit = loDataTable.Columns.Contains("restrictionedit") ? bllBase.String(rw["restrictionedit"], true) : " ",
                       restrictdelete = loDataTable.Columns.Contains("restrictiondelete") ? bllBase.String(rw["restrictiondelete"], true) : " ",
                       restrictview = loDataTable.Columns.Contains("restrictionview") ? bllBase.String(rw["restrictionview"], true) : " ",
                       branchcode = loDataTable.Columns.Contains("brcode") ? bllBase.String(rw["brcode"], true) : " ",
                       coperator = loDataTable.Columns.Contains("OperatorName") ? bllBase.String(rw["OperatorName"], true) : " ",
                   }).ToList();
            return lst;
        }
    }
}
