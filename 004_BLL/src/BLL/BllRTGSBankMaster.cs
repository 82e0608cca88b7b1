/*
 * Serves the RTGS bank master. It fetches paged bank lists and search results mapped into
 * getRTGSBankMaster objects. It saves a bank record through the data layer and throws when the
 * returned string carries an error. It builds XML or PDF output through dosRTGSBankMaster.Ledger
 * and returns it zipped. The static import of bllBase lets the mappers call its String and Int32
 * helpers directly. The list and document methods log option history under component code 1595
 * before they fetch data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using DAL;
using Model;
using System.Data.SqlClient;
using static BLL.bllBase;


namespace BLL
{
    public class bllRTGSBankMaster : BllDisposable
    {
        public Model.modUser currUserobj { get; set; }
        public bllRTGSBankMaster(Model.modUser vCurrUserObj)
        {
            currUserobj = vCurrUserObj;
        }

        /// <summary>
        /// The option name joins tcOptionType with no spaces, so "Grid" gives "RTGS BANK LoginGrid
        /// Model". The same name is used both for the history entry and for the role check. Role
        /// buttons are fetched only when RecordNum is null.
        /// </summary>
        public Model.clsZipFile GetRTGSBankMaster(int? RecordNum, bool AllRecords, string tcOptionType, out int vcount, out string[] RoleButton)
        {
            string _GroupName = "Setting";
            string _OptionName = "RTGS BANK Login" + tcOptionType + " Model";
            int _CompCode = 1595;
            new dalLDClassLibrary(currUserobj).OptionHistory(_GroupName, _OptionName, _CompCode, "User", "", "", 0, true, 1);
            RoleButton = null;
            if (RecordNum == null)
                RoleButton = new dalLDClassLibrary(currUserobj).RolesCheck(_GroupName, _OptionName, _CompCode.ToString());
            dalRTGSBankMaster objBll = new dalRTGSBankMaster(currUserobj);
            DataSet ds = objBll.GetRTGSBankMaster(RecordNum, AllRecords, out vcount);

            // A second table, when present, must have at least one row, because its first cell
            // replaces the count returned by the data layer.
            if (ds.Tables.Count > 1)
            {
                vcount = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
            }
            var GetbllEmp = getRTGSBankMasterList(ds.Tables[0]);

            // The list is first turned into bytes with ExeByte and wrapped in a ListContainer
            // collection, then compressed with the third argument false. getBankSearch instead
            // compresses the plain list, so the two payloads have different shapes.
            List<ListContainer> tgs = new List<ListContainer>();
            tgs = Compressor.AddCollection(new byte[][]
            {
                Compressor.ExeByte(GetbllEmp)
            });
            return Compressor.Execute(tgs, true, false);
        }

        /// <summary>
        /// This mapper copies MICRCode into cmicrcode. The search mapper getRTGSBankMaster does
        /// not, so search results leave cmicrcode at its default.
        /// </summary>
        private List<getRTGSBankMaster> getRTGSBankMasterList(DataTable dt)
        {
            List<getRTGSBankMaster> tblRTGSBankList = null;
            tblRTGSBankList = (from DataRow row in dt.Rows
                               select new getRTGSBankMaster
                               {
                                   RTGSBankName = String(row["RTGSBankName"], true),
                                   IFSCCode = String(row["IFSCCode"], true),
                                   Branch = String(row["Branch"], true),
                                   City = String(row["City"], true),
                                   State = String(row["State"], true),
                                   Address = String(row["Address"], true),
                                   cmicrcode = String(row["MICRCode"], true),
                                   NROWNUMBER = Int32(row["ROWNUMBER"]),
                               }).ToList();
            return tblRTGSBankList;
        }

        /// <summary>
        /// The data layer's result string is returned as is, including null. When HasError finds an
        /// error in it, an Exception carrying the parsed message is thrown instead.
        /// </summary>
        public string SetRTGSBankMaster(string RTGSBankName, string IFSCCode, string Branch, string City, string State, string RTGSBankAddress, string MICRcode, string UserAction)
        {
            string _Error = string.Empty;
            string _ProcedureName = new dalRTGSBankMaster(currUserobj).SetRTGSBankMaster(RTGSBankName, IFSCCode, Branch, City, State, RTGSBankAddress, MICRcode, UserAction);
            if ((_ProcedureName != null))
            {
                if ((ErrorHelper.HasError(_ProcedureName, out _Error)))
                {
                    throw new Exception(_Error);
                }
            }
            return _ProcedureName;
        }

        /// <summary>
        /// The same "path~left|right" format as the AML document applies, and input missing either
        /// separator throws IndexOutOfRangeException. The XML path returns null when the data set
        /// is null or its first table is empty. The PDF path has no row-count check and prints
        /// whatever the first table holds.
        /// </summary>
        public Model.clsZipFile getRTGSBankDosFile(string ctxtFilename, string p_OutputType, int tnCopies, string companyName)
        {
            string _GroupName = "Report";
            string _OptionName = "RTGS BANK DOC";
            int _CompCode = 1595;
            new dalLDClassLibrary(currUserobj).OptionHistory(_GroupName, _OptionName, _CompCode, "User", "", "", 0, true, 1);
            DataSet ds = new DataSet();
            string[] filename = ctxtFilename.Split('~');

            string[] header = filename[1].Split('|');

            ds = new dalRTGSBankMaster(currUserobj).getRTGSBankDOSDetails();

            if (p_OutputType == "XML")
            {
                if (ds != null && ds.Tables[0].Rows.Count != 0)
                {
                    string xmlFileName = "";
                    xmlFileName = Guid.NewGuid().ToString();
                    XmlFileWriter.DataTableToXml(ds.Tables[0].DefaultView.ToTable(), xmlFileName, true);
                    p_OutputType = xmlFileName;
                    return ServerZip.fnZipData(xmlFileName);
                }
                else return null;
            }
            else
            {
                dosRTGSBankMaster.Ledger dos = new dosRTGSBankMaster.Ledger();
                dos.tcReportselect = p_OutputType;
                string outputName = System.IO.Path.GetFileName(filename[0]);
                // The directory is dropped and ".pdf" is appended, so "C:\out\banks" becomes
                // "banks.pdf". A blank name uses bllBase.getFileName().
                dos.tcOutputfile = (string.IsNullOrWhiteSpace(outputName) ? bllBase.getFileName() : outputName) + ".pdf";
                dos.tnTotcopies = tnCopies;
                dos.tnEntireexchange = 0;
                dos.gcFinancialyear = currUserobj.FinancialYear;
                dos.gcFirmname = companyName;
                dos.PrintBody(ds.Tables[0], header[0], header[1]);
                return ServerZip.fnZipData(dos.tcOutputfile);
            }
        }

        /// <summary>
        /// Returns, uncompressed, the first table that getRTGSBankDosFile prints.
        /// </summary>
        public DataTable getRTGSBankDetailsForPrinting()
        {
            DataSet ds = new dalRTGSBankMaster(currUserobj).getRTGSBankDOSDetails();
            return ds.Tables[0];
        }



        /// <summary>
        /// SearchFilter is passed unchanged to the data layer, and the mapped list is compressed
        /// directly, without the ListContainer wrapping.
        /// </summary>
        public Model.clsZipFile getBankSearch(string SearchFilter)
        {
            DataSet ds = new DataSet();
            ds = new dalRTGSBankMaster(currUserobj).getRTGSBanKSearch(SearchFilter);
            return Compressor.Execute(getRTGSBankMaster(ds.Tables[0]), true);

        }
        /// <summary>
        /// Maps the same columns as getRTGSBankMasterList except MICRCode.
        /// </summary>
        private List<getRTGSBankMaster> getRTGSBankMaster(DataTable dt)
        {
            List<getRTGSBankMaster> tblGetCustomerList = new List<getRTGSBankMaster>();
            tblGetCustomerList = (from DataRow row in dt.Rows
                                  select new getRTGSBankMaster
                                  {
                                      RTGSBankName = String(row["RTGSBankName"], true),
                                      IFSCCode = String(row["IFSCCode"], true),
                                      Branch = String(row["Branch"], true),
                                      City = String(row["City"], true),
                                      State = String(row["State"], true),
                                      Address = String(row["Address"], true),
                                      NROWNUMBER = Int32(row["ROWNUMBER"]),
                                  }).ToList();
            return tblGetCustomerList;
        }
    }
}
