/*
 * Serves the AML profile master data. It loads grid rows from the data layer, maps them into
 * GetAMLProfileCode objects and returns them compressed. It passes add and edit operations through
 * and wraps the result string with any parsed error text. It also builds print output, either as
 * an XML file or as a PDF through dosAMLProfileMaster, and returns it zipped. Each method creates
 * a new data-layer object with currUserobj, so the user set in the constructor is used for every
 * call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using DAL;
using Model;

namespace BLL
{
    public class bllAMLProfileMaster : BllDisposable
    {
        public Model.modUser currUserobj { get; set; }

        public bllAMLProfileMaster(Model.modUser vCurrUserObj)
        {
            currUserobj = vCurrUserObj;
        }


        /// <summary>
        /// Role buttons are fetched only when RecordNum is null; otherwise RoleButton stays null.
        /// vcount first takes the data layer's out value and is replaced by the count in the second
        /// table when one is returned.
        /// </summary>
        public Model.clsZipFile GetbllAMLLoad(int? RecordNum, bool AllRecords, string tcCalledFor, out int vcount, out string[] RoleButton)
        {
            RoleButton = null;
            if (RecordNum == null)
                RoleButton = new dalLDClassLibrary(currUserobj).RolesCheck("Setting", "AML Profile Master Data", "1471");
            dalAMLProfileMaster objBll = new dalAMLProfileMaster(currUserobj);
            DataSet ds = objBll.GetdalAMLLoad(RecordNum, AllRecords, tcCalledFor, out vcount);

            // When a second table exists, it must hold at least one row, because its first cell is
            // read without a check.
            if (ds.Tables.Count > 1)
            {
                vcount = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
            }
            return Compressor.Execute(getbllAMLData(ds.Tables[0]), true);
        }

        private List<GetAMLProfileCode> getbllAMLData(DataTable dt)
        {
            List<GetAMLProfileCode> tblbllAMLdata = null;
            tblbllAMLdata = (from DataRow row in dt.Rows
                             select new GetAMLProfileCode
                             {
                                 AMLCode = Convert.ToInt32(row["AMLCode"]),
                                 DailyJobTurn = Convert.ToInt32(row["DailyJobTurn"]),
                                 TotalJobTurn = Convert.ToInt32(row["TotalJobTurn"]),
                                 DailyDeliTurn = Convert.ToInt32(row["DailyDeliTurn"]),
                                 TotalDeliTurn = Convert.ToInt32(row["TotalDeliTurn"]),
                                 DeliTotTurn = Convert.ToInt32(row["DeliTotTurn"]),
                                 TillDateTotTurn = Convert.ToInt32(row["TillDateTotTurn"]),
                                 DailyReceipts = Convert.ToDouble(row["DailyReceipts"]),
                                 TotalReceipts = Convert.ToDouble(row["TotalReceipts"]),
                                 DailyPayments = Convert.ToDouble(row["DailyPayments"]),
                                 TotalPayments = Convert.ToDouble(row["TotalPayments"]),
                                 NROWNUMBER = bllBase.Int32(row["ROWNUMBER"]),

                             }).ToList();
            return tblbllAMLdata;

        }


        /// <summary>
        /// ctxtFilename must have the form "path~left|right". For example, "C:\out\aml~Title|Sub"
        /// gives filename[0] "C:\out\aml" and header ["Title", "Sub"]. Input without '~' or '|'
        /// makes filename[1] or header[1] throw IndexOutOfRangeException. Option history is logged
        /// before any data is fetched.
        /// </summary>
        public Model.clsZipFile getAMLDosFile(string ctxtFilename, string p_OutputType, int tnCopies, string companyName)
        {

            int _CompCode = 1471;
            string _OptionName = "Forms-AMLProfileMaster" + p_OutputType + "OptionName";
            string _GroupName = "Forms";
            new dalLDClassLibrary(currUserobj).OptionHistory(_GroupName, _OptionName, _CompCode, "User", "", "", 0, true, 1);
            DataSet ds = new DataSet();
            string[] filename = ctxtFilename.Split('~');
            string[] header = filename[1].Split('|');

            ds = new dalAMLProfileMaster(currUserobj).getAMLDOSDetails();

            DataTable dt = ds.Tables[0];
            // The XML path writes the table even when it has no rows, and the file is named by a
            // new GUID. The PDF path below returns null for an empty table.
            if (p_OutputType.Equals("XML"))
            {
                string xmlFileName = "";
                xmlFileName = Guid.NewGuid().ToString();
                XmlFileWriter.DataTableToXml(ds.Tables[0].DefaultView.ToTable(), xmlFileName, true);
                p_OutputType = xmlFileName;
                return ServerZip.fnZipData(xmlFileName);
            }
            else
            {
                if (dt.Rows.Count > 0)
                {
                    dosAMLProfileMaster dos = new dosAMLProfileMaster();
                    dos.tcReportselect = p_OutputType;
                    string outputName = System.IO.Path.GetFileName(filename[0]);
                    // Only the file-name part of filename[0] is kept and ".pdf" is appended, so
                    // "C:\out\aml" becomes "aml.pdf". A blank name falls back to
                    // bllBase.getFileName().
                    dos.tcOutputfile = (string.IsNullOrWhiteSpace(outputName) ? bllBase.getFileName() : outputName) + ".pdf";
                    dos.tnTotcopies = tnCopies;
                    dos.tnEntireexchange = 0;
                    dos.gcFinancialyear = currUserobj.FinancialYear;
                    dos.gcFirmname = companyName;
                    dos.PrintBody(ds.Tables[0], header[0], header[1]);
                    return ServerZip.fnZipData(dos.tcOutputfile);
                }
                else return null;
            }

        }


        /// <summary>
        /// When the result is not null, ErrorHelper.HasError fills _Error, but no exception is
        /// thrown. The caller gets a one-item list that carries both the raw result in icuact and
        /// any error text in mError.
        /// </summary>
        public Model.clsZipFile GetbllAMLProfileOpr(Model.GetAMLProfileCode vAMLParam, string UserAction)
        {
            string _Error = string.Empty;
            string _Result = new dalAMLProfileMaster(currUserobj).GetdalAMLProfileCode(vAMLParam, UserAction);
            if ((_Result != null))
            {
                ErrorHelper.HasError(_Result, out _Error);
            }
            GetAMLProfileCode objGetAMLProfileCode = new GetAMLProfileCode();
            List<GetAMLProfileCode> ss1 = new List<GetAMLProfileCode>();
            objGetAMLProfileCode.mError = _Error;
            objGetAMLProfileCode.icuact = _Result;
            ss1.Add(objGetAMLProfileCode);
            return Compressor.Execute(ss1, true);

        }

        /// <summary>
        /// Returns, uncompressed, the same first table that getAMLDosFile prints.
        /// </summary>
        public DataTable getAMLForPrinting()
        {
            DataSet ds = new dalAMLProfileMaster(currUserobj).getAMLDOSDetails();
            return ds.Tables[0];
        }
    }
}
