/*
 * Loads terminal records for the current user and returns them as a compressed package, saves
 * terminal changes through the data layer, and exports the same records as an XML file or a
 * printed report that is then zipped. Each public method builds its own data-layer objects from
 * the user object held since construction. The load path and the export path run the same query
 * text and both order rows by CVSATLEASEDLINEID: the load in LINQ, the export through the table's
 * DefaultView. Errors from a save are turned into exceptions, while an export with no rows returns
 * null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Model;
using DAL;
using System.Data;
using Newtonsoft.Json;

namespace BLL
{
    public class bllCTCLterminal : BllDisposable
    {
        /// <summary>
        /// The user passed to the constructor; every data-layer object created in this class is
        /// built from it, so it must be set before any method is called.
        /// </summary>
        Model.modUser CurrUserObj { get; set; }

        public bllCTCLterminal(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Runs the terminal query, maps the rows to model objects, looks up the role buttons and
        /// packs the list into a compressed package. RoleButton is set before the package is built.
        /// </summary>
        public clsZipFile getCTCLterminal(out string[] RoleButton)
        {
            DataTable dttbl = new DataTable();

            dalCTCLterminal ELTALIOTeminal = new dalCTCLterminal(CurrUserObj);
            string Sqlsb = ELTALIOTeminal.ELTALIOTermQuiry();

            dttbl = new dalLDClassLibrary(CurrUserObj).LD_DataTable(Sqlsb, true);

            List<Model.CTCLterminalActiveSC> lstELTALIOTerminal = FillgetELTALIOTermActiveSC(dttbl);


            RoleButton = null;
            // The role check is made for the screen named here with the ADD_REC and SAVE actions;
            // the result goes straight back through the out parameter.
            RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck("ELTALIO TERMINAL DETAILS", "ADD_REC", "SAVE");


            //-- Organize data
            List<ListContainer> objLstResult = new List<ListContainer>();
            // Only one serialized collection goes into the package: the mapped terminal list.
            objLstResult = Compressor.AddCollection(new Byte[][] {
                                     Compressor.ExeByte(lstELTALIOTerminal)
                                  });

            return Compressor.Execute(objLstResult);
        }

        /// <summary>
        /// Maps each row to a model object through the bllBase converters: the String converter
        /// with its flag set to true for text columns, Int64 for the pincode columns and DateTime
        /// for the date columns. The list is ordered by CVSATLEASEDLINEID, so an empty table gives
        /// an empty list. A column missing from the table makes the DataRow indexer throw.
        /// </summary>
        private List<Model.CTCLterminalActiveSC> FillgetELTALIOTermActiveSC(DataTable dtset)
        {
            List<Model.CTCLterminalActiveSC> lst = null;

            try
            {
                lst = (from DataRow rsReader in dtset.Rows
                       select new Model.CTCLterminalActiveSC()
                       {
                           CEXCHCODE = bllBase.String(rsReader["CEXCHCODE"], true),
                           CMARKETSEGMENT = bllBase.String(rsReader["CMARKETSEGMENT"], true),
                           CVSATLEASEDLINEID = bllBase.String(rsReader["CVSATLEASEDLINEID"], true),
                           CUSERID = bllBase.String(rsReader["CUSERID"], true),
                           CCTCLADDRESS1 = bllBase.String(rsReader["CCTCLADDRESS1"], true),
                           CCTCLADDRESS2 = bllBase.String(rsReader["CCTCLADDRESS2"], true),
                           CCTCLADDRESS3 = bllBase.String(rsReader["CCTCLADDRESS3"], true),
                           CCTCLCITY = bllBase.String(rsReader["CCTCLCITY"], true),
                           NCTCLPINCODE = bllBase.Int64(rsReader["NCTCLPINCODE"]),
                           CSTATE = bllBase.String(rsReader["CSTATE"], true),
                           CTELEPHONENO1 = bllBase.String(rsReader["CTELEPHONENO1"], true),
                           CFAXNUMBER = bllBase.String(rsReader["CFAXNUMBER"], true),
                           CEMAILID = bllBase.String(rsReader["CEMAILID"], true),
                           CCONTACTPERSON = bllBase.String(rsReader["CCONTACTPERSON"], true),
                           CDESIGNATION = bllBase.String(rsReader["CDESIGNATION"], true),
                           CCONNECTIVITYMODE = bllBase.String(rsReader["CCONNECTIVITYMODE"], true),
                           CAPPROVEDPERSONUSINGCTCL = bllBase.String(rsReader["CAPPROVEDPERSONUSINGCTCL"], true),
                           CFATHERNAME = bllBase.String(rsReader["CFATHERNAME"], true),
                           DDATEOFBIRTH = bllBase.DateTime(rsReader["DDATEOFBIRTH"]),
                           CRESIDENTIALADDRESS1 = bllBase.String(rsReader["CRESIDENTIALADDRESS1"], true),
                           CRESIDENTIALADDRESS2 = bllBase.String(rsReader["CRESIDENTIALADDRESS2"], true),
                           CRESIDENTIALADDRESS3 = bllBase.String(rsReader["CRESIDENTIALADDRESS3"], true),
                           CRESIDENTIALADDRESS4 = bllBase.String(rsReader["CRESIDENTIALADDRESS4"], true),
                           NRESIDENTIALPINCODE = bllBase.Int64(rsReader["NRESIDENTIALPINCODE"]),
                           CPERMANENTADDRESS1 = bllBase.String(rsReader["CPERMANENTADDRESS1"], true),
                           CPERMANENTADDRESS2 = bllBase.String(rsReader["CPERMANENTADDRESS2"], true),
                           CPERMANENTADDRESS3 = bllBase.String(rsReader["CPERMANENTADDRESS3"], true),
                           CPERMANENTADDRESS4 = bllBase.String(rsReader["CPERMANENTADDRESS4"], true),
                           NPERMANENTPINCODE = bllBase.Int64(rsReader["NPERMANENTPINCODE"]),
                           CTRADINGMEMBERRELATION = bllBase.String(rsReader["CTRADINGMEMBERRELATION"], true),
                           CCTCLIDNOALLOTED = bllBase.String(rsReader["CCTCLIDNOALLOTED"], true),
                           DCTCLIDALLOTEMENTDATE = bllBase.DateTime(rsReader["DCTCLIDALLOTEMENTDATE"]),
                           DCTCLIDDISABLEDATE = bllBase.DateTime(rsReader["DCTCLIDDISABLEDATE"]),
                           CNATUREOFPAYMENT = bllBase.String(rsReader["CNATUREOFPAYMENT"], true),
                           CCTCLIDSTATUS = bllBase.String(rsReader["CCTCLIDSTATUS"], true),
                           CNCFMREGISTRATION = bllBase.String(rsReader["CNCFMREGISTRATION"], true),
                           DNCFMVALIDUPTO = bllBase.DateTime(rsReader["DNCFMVALIDUPTO"]),
                           CCTCLIDPURPOSE = bllBase.String(rsReader["CCTCLIDPURPOSE"], true),
                           CNAMEOFSUBBROKER = bllBase.String(rsReader["CNAMEOFSUBBROKER"], true),
                           CSUBBROKERSEBIREGNO = bllBase.String(rsReader["CSUBBROKERSEBIREGNO"], true),
                           CAUTHORISEDPERSONNAME = bllBase.String(rsReader["CAUTHORISEDPERSONNAME"], true),
                           CMAPINDETAILS = bllBase.String(rsReader["CMAPINDETAILS"], true),
                           CSUCCESSFLAG = bllBase.String(rsReader["CSUCCESSFLAG"], true)
                       }).OrderBy(c => c.CVSATLEASEDLINEID).ToList();
            }
            finally { }

            return lst;
        }

        public string ExProcCTCLterminal(CTCLterminalParam vGetProcCTCLtermParam, string UserAction)
        {
            dalCTCLterminal odalCTCLtermParam = new dalCTCLterminal(CurrUserObj);
            // The data layer returns a result text instead of throwing.
            string Resultdata = odalCTCLtermParam.ExProcCTCLterminal(vGetProcCTCLtermParam, UserAction);

            string strErrorMsg = string.Empty;
            // The exact text "Data Save Successfully." skips the error check and returns an empty
            // string. Any other text is passed to ErrorHelper.HasError. If that reports an error,
            // its message is thrown; if not, the message it produced is returned.
            if (Resultdata != "Data Save Successfully." && ErrorHelper.HasError(Resultdata, out strErrorMsg))
            {
                throw new Exception(strErrorMsg);
            }
            return strErrorMsg;
        }

        /// <summary>
        /// Exports the terminal records. A tnFileType of 2 writes XML directly, and any other value
        /// goes through the report printer. p_OutputType returns the generated XML file name, or an
        /// empty string for the report path and when no rows are found.
        /// </summary>
        public clsZipFile GetDosELTALIOTerminal(string tcfilename, int tncopies, int tnFileType, string tcFirmname, out string p_OutputType)
        {
            try
            {
                // The format suffix follows tnFileType: 0 gives CSV, 1 gives PDF and any other
                // value gives XML. For example, 0 gives "JCLR260NSQCSV".
                string lcFilename = "JCLR260NSQ" + (tnFileType == 0 ? "CSV" : tnFileType == 1 ? "PDF" : "XML");

                // The option history entry is written before the query runs, so it is recorded
                // even when no rows come back.
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("L", lcFilename, 1220, "-", "", "", 0, true, 1);

                DataTable dttbl = new DataTable();

                dalCTCLterminal ELTALIOTeminal = new dalCTCLterminal(CurrUserObj);
                string Sqlsb = ELTALIOTeminal.ELTALIOTermQuiry();

                dttbl = new dalLDClassLibrary(CurrUserObj).LD_DataTable(Sqlsb, true);
                // Sorting the view leaves the rows of the table unchanged. The export uses
                // DefaultView.ToTable() below to get a sorted copy that matches the order
                // getCTCLterminal produces.
                dttbl.DefaultView.Sort = "CVSATLEASEDLINEID";

                if (tnFileType == 2)
                {
                    if (dttbl.Rows.Count > 0)
                    {
                        string filename = "";
                        // A new GUID is used as the XML file name, so separate exports do not
                        // share a file. The same name is passed back through p_OutputType.
                        filename = System.Guid.NewGuid().ToString();
                        XmlFileWriter.DataTableToXml(dttbl.DefaultView.ToTable(), filename, true);

                        p_OutputType = filename;

                        return ServerZip.fnZipData(filename);

                    }
                }
                else if (dttbl.Rows.Count > 0)
                {

                    // The report output name falls back to ELTALIOTerminal when no name is given;
                    // otherwise only the file part of the given path is used, with .XLSX added.
                    var Report = new Reports.NarrowReportGroup.NarrowReportPrinter(CurrUserObj)
                    {
                        gcFinancialyear = CurrUserObj.FinancialYear,
                        tcOutputfile = tcfilename == "" ? "ELTALIOTerminal" : System.IO.Path.GetFileName(tcfilename)+".XLSX",
                        tnTotcopies = tncopies,
                        tcReportselect = tnFileType == 0 ? "CSV" : tnFileType == 1 ? "PDF" : tnFileType == 3 ? "XML" : "",

                        gcFirmname = tcFirmname

                    };

                    // The report receives the sorted copy. In the tcReportselect mapping above, 0
                    // maps to CSV, 1 to PDF and 3 to XML, and any other value maps to an empty
                    // string.
                    Report.PrintReport(dttbl.DefaultView.ToTable());
               
                    p_OutputType = string.Empty;
                    // The zip is built from tcOutputfile as the report object holds it after
                    // printing.
                    return ServerZip.fnZipData(Report.tcOutputfile);
                }



                // Reached only when the query returns no rows, for either export path.
                p_OutputType = "";
                return null;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
    }
}
