/*
 * Reads the import settings of one scrip for the current user's firm and returns them packed by
 * Compressor. It also saves a list of distinctive numbers by writing it to an XML file under the
 * download path, then passing that file's full path and the parameters to the data layer. Both
 * methods take the firm and user from the user object given to the constructor. A data-layer
 * status that reports an error becomes an exception.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Model;



namespace BLL
{
    public class bllInsertShareIOdetails : BllDisposable
    {
        public bllInsertShareIOdetails(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        private modUser CurrUserObj { get; set; }

        public clsZipFile getScripwisedetails(string ScripCode)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT ScripCode, ScripName, Bkdate, MrktLot, CorpAction");
            sb.Append(" FROM importsettings ");
            // Single quotes in the code are doubled so the value stays inside the SQL string
            // literal, and a null code becomes an empty string.
            StringBuilder sbwhere = sb.AppendFormat(" WHERE  ScripCode='{0}'", (ScripCode ?? string.Empty).Replace("'", "''"));
            sb.AppendFormat(" and Firm_Number = {0}", CurrUserObj.FirmNumber);
            DataTable dt = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(sb.ToString(), true);
            var collectiondetails = new List<ScripwiseDet>();
            // Each returned row becomes one ScripwiseDet, so no matching rows gives an empty list.
            collectiondetails = dt.Rows.Cast<DataRow>().Select(r => new ScripwiseDet()
            {
                ScripCode = BLLConverter.GetString(r, "ScripCode"),
                ScripName = BLLConverter.GetString(r, "ScripName"),
                Bkdate = BLLConverter.GetDateTime(r, "Bkdate"),
                MrktLot = BLLConverter.GetInt32(r, "MrktLot"),
                CorpAction = BLLConverter.GetString(r, "CorpAction")
            }).ToList();
            var cont = new List<ListContainer>();
            cont = Compressor.AddCollection
                ( new byte[][]{  Compressor.ExeByte(collectiondetails,"")
            });
            return Compressor.Execute(cont, true, false, "");

        }

        public string SaveInsertPhysical( List<DistinctiveNumbrs>   listDistinctiveDet, modInsertShareIOdetailsparam param)
        {
            #region Local Variables
            string ReturnStatus = string.Empty;
            string ErrorMessage = string.Empty;
            string uniqueFilename = bllBase.getFileName();
            // Kept relative and without an extension; the data-layer call later builds the full
            // name from the download path, this value and ".xml".
            string xmlfilepath = @"LDDatabase\IICL" + "Upload" + uniqueFilename;
            // Creates the LDDatabase folder so the XML write has a directory to write into; an
            // existing folder is left as it is.
            System.IO.Directory.CreateDirectory(bllBase.getDownloadPath("", false) + @"LDDatabase\");
            XmlFileWriter.ListToXml(listDistinctiveDet, xmlfilepath);
            string path = bllBase.getDownloadPath("", false);
            #endregion
            ReturnStatus = new DAL.dalInsertShareIOdetails(CurrUserObj).SaveInsertPhysical(path + xmlfilepath + ".xml", param);
            // HasError pulls the message out of the status string; when it finds an error, the
            // method throws instead of returning the status.
            if (DAL.ErrorHelper.HasError(ReturnStatus, out ErrorMessage)) throw new Exception(ErrorMessage);
            return ReturnStatus;
        }

    }
}
