/*
 * Answers digitally signed report screens for the current user: it lists the reports that can be
 * picked, works out the user's download folder, reads the firm's commodity flag, and merges chosen
 * files into one file that is zipped along with its parts. Each query runs through
 * dalLDClassLibrary with the user object given to the constructor, and the lookups on firm and
 * user splice that user's values into the SQL text after EscapeSql.
 */
using DAL;
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;

namespace BLL
{
    public class bllDigitallySignedReports : BllDisposable
    {
        private modUser _CurrUserObj;
        public bllDigitallySignedReports(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        private modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }
        /// <summary>
        /// Doubles each single quote so a value stays inside its quoted SQL literal, e.g. O'Neil
        /// becomes O''Neil; a null value gives an empty string.
        /// </summary>
        private static string EscapeSql(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }
        public clsZipFile getreportdetails()
        {
            string strSQL = string.Empty;

            strSQL += "SELECT reptcode ReportCode, ";
            strSQL += "reptname ReportName, '0' CheckSelctn FROM ";
            strSQL += "(SELECT reptcode, reptname FROM lntdetRept WHERE  arprpind = '1' ";
            // UNION drops rows that both tables return with the same code and name, so each report
            // shows up once.
            strSQL += "UNION SELECT reptcode, reptname FROM smrt_move_ctrl  WHERE mve_stat = '1') tmp ";
            DataTable dt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(strSQL, true);
            List<Model.Reportdetails> list = new List<Model.Reportdetails>();
            list = dt.AsEnumerable().Select(c => new Reportdetails
            {
                ReportCode = BLLConverter.GetString(c, "ReportCode"),
                ReportName = BLLConverter.GetString(c, "ReportName"),
                CheckSelctn = (BLLConverter.GetString(c, "ReportCode") == "T" ? 0 : 1) != 0
            }).ToList();
            List<Model.ListContainer> VariableList = new List<Model.ListContainer>();
            // The list is passed through Compressor and comes back as a clsZipFile rather than as
            // rows.
            VariableList = Compressor.AddCollection(Compressor.ExeByte<List<Model.Reportdetails>>(list, ""));
            return Compressor.Execute<List<ListContainer>>(VariableList, true, false);
        }

        public string getUserProfDownldLoctn()
        {
            StringBuilder sbsql = new StringBuilder();
            // Builds drive, firm and storage folder into one path with a trailing backslash, e.g.
            // drive D, firm 12 and folder Reports give D:\12\Reports\.
            sbsql.Append("SELECT TOP 1 Isnull(co.diskdrive,'')+':\\' + CONVERT(varchar(5),fir.firm)+'\\' ");
            sbsql.Append("+RTRIM(COALESCE (LTRIM(RTRIM(usr.UserStorageLocation)),''))+'\\' ");
            sbsql.Append("FROM TM_Firm fir ");
            sbsql.Append("INNER JOIN TM_Company co ");
            sbsql.Append("ON co.CompNbr = fir.CompNbr ");
            sbsql.Append("CROSS JOIN TW_Users usr ");
            sbsql.AppendFormat("WHERE fir.firm = '{0}' ", EscapeSql(CurrUserObj.FirmNumber));
            sbsql.AppendFormat("AND usr.UserId = '{0}' ", EscapeSql(CurrUserObj.UserName));
            DataTable dataTableObj = new dalLDClassLibrary(CurrUserObj).LD_DataTable(sbsql.ToString(), true);
            // No match gives an empty string rather than a partial path.
            if (dataTableObj != null && dataTableObj.Rows.Count > 0)
                return dataTableObj.Rows[0].ItemArray[0].ToString().Trim();
            else
                return string.Empty;
        }
        public int CheckCommodityFirm()
        {
            string strSQL = string.Empty;
            strSQL = "SELECT ISNULL(commindx,0) FROM tm_firm WHERE firm='" + EscapeSql(CurrUserObj.FirmNumber) + "'";

            DataTable dt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(strSQL.ToString(), true);
            // Needs a tm_firm row for the user's firm, since zero rows make Rows[0] throw; a NULL
            // index reads as 0.
            return Convert.ToInt32(dt.Rows[0].ItemArray[0]);
        }
        public clsZipFile CombineDatFilesServ(List<PDFStatus> pdfStatuslist, string RptLocation)
        {
            string[] FileNames;
            List<string> ListName = new List<string>();
            foreach (PDFStatus pdfStatus in pdfStatuslist)
            {
                if (!string.IsNullOrWhiteSpace(pdfStatus.FileName))
                {
                    // A marker name such as Combined_ASC_CFD~a.dat~b.dat stands for up to two
                    // source paths, so a.dat and b.dat are both added and blank parts are skipped.
                    if (pdfStatus.FileName.Contains("Combined_ASC_CFD~"))
                    {
                        string filename = pdfStatus.FileName.Replace("Combined_ASC_CFD~", "");
                        string[] CombineFile = filename.Split('~');
                        if (CombineFile != null)
                        {
                            if (!string.IsNullOrWhiteSpace(CombineFile[0]))
                                ListName.Add(CombineFile[0]);
                            if (CombineFile.Length > 1 && !string.IsNullOrWhiteSpace(CombineFile[1]))
                                ListName.Add(CombineFile[1]);
                        }
                    }
                    else
                        ListName.Add(pdfStatus.FileName);

                }

            }
            FileNames = ListName.ToArray();
            var strname = "Combined_ASC_CFD" + bllBase.getFileName();
            // RptLocation is joined to the name without a separator, so it must end with one.
            using (FileStream outputStream = File.Create(string.Format("{0}{1}", RptLocation, strname)))
            {
                foreach (var file in FileNames)
                {
                    using (FileStream inputStream = File.OpenRead(file))
                    {
                        // Bytes are appended in list order, giving the same file order as
                        // pdfStatuslist.
                        inputStream.CopyTo(outputStream, 2048);
                    }
                }
            }
            // The merged file is added after the merge so the zip holds both the parts and their
            // combination.
            ListName.Add(string.Format("{0}{1}", RptLocation, strname));
            return Compressor.createZip(strname, ListName.ToArray());
        }



    }
}
