/*
 * Writes rows fetched for a date range and option to an XML file in the download folder, zips it,
 * and returns the zip name without the path.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace BLL
{
    public class bllEdelweiss : BllDisposable
    {
        private Model.modUser CurrUserObj { get; set; }
        public bllEdelweiss(Model.modUser vCurrUserObj) { CurrUserObj = vCurrUserObj; }
        public string bllGetData(DateTime startdate, DateTime enddate, string option)
        {
            // Each name gets its own GUID, so the XML and zip names don't match, but every call
            // gets unique files.
            string filename = "ProfileResult_" + Guid.NewGuid().ToString() + ".XML"; string zipFilename = "ProfileResult_" + Guid.NewGuid().ToString();
            DataTable dt = new DAL.dalEdelweiss(CurrUserObj).DalGetData(startdate, enddate, option);
            // WriteSchema embeds the column types so the file can be read back as a typed table.
            dt.WriteXml(bllBase.getDownloadPath("", false) + filename,XmlWriteMode.WriteSchema);
            var rez = Compressor.createZip(zipFilename, new string[] { bllBase.getDownloadPath("", false) + filename });
            return zipFilename;
        }
    }
}
