/*
 * Business layer for the ELTALIO/BOLT terminal and client-mapping screens. Read methods call the
 * data-access classes, turn the returned DataTables into model lists, and pack them into
 * compressed clsZipFile payloads through Compressor. Save and mapping methods pass the screen's
 * values to dalEltalioTerminalMaster and return its output string. Several entry points first
 * write an option-history record through dalLDClassLibrary.OptionHistory, then read or write. The
 * user object given to the constructor is handed to every data-access object created here, so it
 * decides whose context each query runs under.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Xml.Serialization;
using System.Web.UI;
using System.Web.UI.WebControls;
using Model;
using DAL;

namespace BLL
{
    /// <summary>
    /// Stateless apart from the current user, so one instance can serve any sequence of calls for
    /// that user.
    /// </summary>
    public class bllEltalioTerminalMaster
    {
        /// <summary>
        /// Passed to each dal* constructor below and read for FinancialYear when printing, so it
        /// must be set before any method runs.
        /// </summary>
        public Model.modUser currUserobj { get; set; }

        public bllEltalioTerminalMaster(Model.modUser vCurrUserObj)
        {
            currUserobj = vCurrUserObj;
        }

        #region Listing

        /// <summary>
        /// Roles are looked up only when RecordNum is null, which is the first load; paging calls
        /// get RoleButton as null. The payload holds four byte blocks in a fixed order: terminal
        /// rows, exchange master, product master, then dealer groups. The caller must unpack them
        /// in that order.
        /// </summary>
        public clsZipFile GetbllEltalioTerminalLoad(int? RecordNum, bool AllRecords, string tcOptionType, out int vcount, out string[] RoleButton)
        {
            RoleButton = null;
            if (RecordNum == null)
            {
                // Option types other than ELTALIO or BOLT, including null, are checked against the
                // client-mapping role names.
                if (tcOptionType == "ELTALIO")
                    RoleButton = new dalLDClassLibrary(currUserobj).RolesCheck("ELTALIO", "ELTALIO", "ELTALIO Exchange Setup");
                else if (tcOptionType == "BOLT")
                    RoleButton = new dalLDClassLibrary(currUserobj).RolesCheck("BOLT Exchange Setup", "BOLT Exchange Setup", "BOLT Exchange Setup");
                else
                    RoleButton = new dalLDClassLibrary(currUserobj).RolesCheck("ELTALIO/BOLT Client Mapping", "ELTALIO/BOLT Client Mapping", "ELTALIO/BOLT Client Mapping");
            }

            DataSet ds = new dalEltalioTerminalMaster(currUserobj).GetdalELTALIOTerminalLoad(RecordNum, AllRecords, tcOptionType, out vcount);
            // The count starts as the value the data layer gives. It is replaced by the first
            // table's row count only when more than one table comes back.
            if (ds.Tables.Count > 1)
            {
                vcount = Convert.ToInt32(ds.Tables[0].Rows.Count);
            }
            var a = FillgetExchange(ds.Tables[0]);

            List<GetEltalioTerminalMaster> EltalioTermMaster = a;

            // Both values go unchanged to GetExchangeBookTypeDetails to pick which exchange rows
            // are returned.
            int opflag = 0;
            int cInstrumentType = 2;
            DataSet opds = new DAL.Masters.dalTerminal(currUserobj).GetExchangeBookTypeDetails(opflag, cInstrumentType);
            List<ExchangeMaster> getExchangeMaster = FillgetExchangemasterSC(opds.Tables[0]);

            DataTable dt = new DAL.Masters.dalTerminal(currUserobj).getProductMaster();
            List<ProductMaster> getProductMaster = FillProductMaster(dt);

            List<getDealerMasterSC> getDealerGroup = new List<getDealerMasterSC>();
            DataTable dtdealer = new dalClientInformation(currUserobj).DealerGroupDetail("");
            getDealerGroup = FillgetDealerGroupSC(dtdealer);

            List<ListContainer> lstCont = new List<ListContainer>();
            // Each list is serialised on its own and then joined. Changing the argument order
            // changes the positions the client reads.
            lstCont = Compressor.AddCollection(Compressor.ExeByte(EltalioTermMaster),
                                               Compressor.ExeByte(getExchangeMaster),
                                               Compressor.ExeByte(getProductMaster),
                                               Compressor.ExeByte((getDealerGroup)));

            return Compressor.Execute(lstCont, true);
        }

        /// <summary>
        /// A null table yields a list holding only the "!" entry. Otherwise the "!" entry follows
        /// the dealer rows. For example, two dealer rows give three entries, with "!" last.
        /// </summary>
        private List<getDealerMasterSC> FillgetDealerGroupSC(DataTable dtSource)
        {
            List<getDealerMasterSC> getDealerMaster = new List<getDealerMasterSC>();
            try
            {
                if (dtSource != null)
                    getDealerMaster = dtSource.Rows.Cast<DataRow>().Select(row => new getDealerMasterSC
                    {
                        CDealercode = bllBase.String(row["cDealercode"], true),
                        CDealername = bllBase.String(row["cDealername"], true)
                    }).ToList();
                // ToList never returns null, so this adds the "!" entry on every call.
                if (getDealerMaster != null)
                    getDealerMaster.Add(new getDealerMasterSC { CDealercode = "!", CDealername = "!" });
            }
            finally
            {
            }

            return getDealerMaster;
        }

        /// <summary>
        /// Unlike the other mappers, neither column is checked with Contains, so a table missing
        /// nProductCode or cProductDescription throws. The empty finally catches nothing, so the
        /// exception reaches the caller.
        /// </summary>
        public static List<ProductMaster> FillProductMaster(DataTable dt)
        {
            List<ProductMaster> _ProductMaster = null;
            try
            {
                _ProductMaster = dt.Rows.Cast<DataRow>().Select(row => new ProductMaster
                {
                    NPRODUCTCODE = bllBase.Int32(row["nProductCode"]),
                    CPRODUCTDESCRIPTION = bllBase.String(row["cProductDescription"], true),
                }).ToList();
            }
            finally
            {
            }
            return _ProductMaster;
        }

        /// <summary>
        /// The code column is required. The operation and cSegmentpermitted columns are read only
        /// when present and default to "" otherwise. This lets one mapper serve exchange tables
        /// with different shapes.
        /// </summary>
        public static List<ExchangeMaster> FillgetExchangemasterSC(DataTable vDataTable)
        {
            List<ExchangeMaster> _MdlExchangemasterSC = null;
            try
            {
                _MdlExchangemasterSC = vDataTable.Rows.Cast<DataRow>().Select(row => new ExchangeMaster
                {
                    CODE = bllBase.String(row["code"], true),
                    OPERATION = vDataTable.Columns.Contains("operation") ? bllBase.String(row["operation"], true) : "",
                    CSEGMENTPERMITTED = vDataTable.Columns.Contains("cSegmentpermitted") ? bllBase.String(row["cSegmentpermitted"], true) : "",
                }).ToList();
            }
            finally
            {
            }
            return _MdlExchangemasterSC;
        }

        /// <summary>
        /// Every column is optional, so one mapper handles result tables with different column
        /// sets. Exchange is read from "Exchange" first, then "Exchange Segment", then falls back
        /// to "". A missing nProductCode gives 0, and missing string columns give "".
        /// </summary>
        private List<GetEltalioTerminalMaster> FillgetExchange(DataTable dtSource)
        {
            List<GetEltalioTerminalMaster> _MdlgetScreenpermission = null;
            try
            {
                _MdlgetScreenpermission = dtSource.Rows.Cast<DataRow>().Select(row => new GetEltalioTerminalMaster
                {
                    Exchange = dtSource.Columns.Contains("Exchange") ? bllBase.String(row["Exchange"], true) : dtSource.Columns.Contains("Exchange Segment") ? bllBase.String(row["Exchange Segment"], true) : "",
                    Terminal = dtSource.Columns.Contains("Terminal") ? bllBase.String(row["Terminal"], true) : "",
                    ClientStartCode = dtSource.Columns.Contains("cParty") ? bllBase.String(row["cParty"], true) : "",
                    ReplaceCode = dtSource.Columns.Contains("cReplacecode") ? bllBase.String(row["cReplacecode"], true) : "",
                    ProductCode = dtSource.Columns.Contains("nProductCode") ? bllBase.Int32(row["nProductCode"]) : 0,
                    ClientName = dtSource.Columns.Contains("cClientName") ? bllBase.String(row["cClientName"], true) : "",
                    ProductDescription = dtSource.Columns.Contains("cProductDescription") ? bllBase.String(row["cProductDescription"], true) : "",
                    ELTALIOTerminalID = dtSource.Columns.Contains("cEltalioTerminalID") ? bllBase.String(row["cEltalioTerminalID"], true) : "",
                    CDealercode = dtSource.Columns.Contains("cDealercode") ? bllBase.String(row["cDealercode"], true) : "",
                    cCustodian = BLLConverter.GetString(row, "cCustodian"),
                    NROWNUMBER = BLLConverter.GetInt32(row, "nRowNumber"),
                    nIgnoreCompletely = BLLConverter.GetInt32(row, "nIgnoreCompletely"),

                }).ToList();
            }
            finally
            {
            }
            return _MdlgetScreenpermission;
        }

        #endregion

        #region Clientname
        /// <summary>
        /// Fetches all replace codes with client names and returns them compressed as one flat
        /// list, not a container. Only the first table of the data set is read.
        /// </summary>
        public clsZipFile getClientName(GetEltalioTerminalMaster client)
        {
            dalEltalioTerminalMaster objEltalioDAL = new dalEltalioTerminalMaster(currUserobj);
            DataSet ds = objEltalioDAL.getClientName();
            return Compressor.Execute(fillClientDetails(ds.Tables[0]), true);
        }

        /// <summary>
        /// Both cReplacecode and cClientName must be present, or row access throws. Only those two
        /// properties are filled; the rest keep their defaults.
        /// </summary>
        private List<GetEltalioTerminalMaster> fillClientDetails(DataTable dtSource)
        {
            List<GetEltalioTerminalMaster> getclientName = new List<GetEltalioTerminalMaster>();
            try
            {
                getclientName = dtSource.Rows.Cast<DataRow>().Select(row => new GetEltalioTerminalMaster
                {
                    ReplaceCode = bllBase.String(row["cReplacecode"], true),
                    ClientName = bllBase.String(row["cClientName"], true)
                }).ToList();
            }
            finally { }
            return getclientName;
        }
        #endregion

        #region Grid Search
        /// <summary>
        /// Builds the WHERE text from the filter. Both "" and "All" give "where 1 = 1", and
        /// "Inactive" gives " where isactive = 0 ". Any other text becomes a prefix match on client
        /// name with single quotes doubled, so "A'B" gives "where [cClientName] like 'A''B%'".
        /// </summary>
        public clsZipFile getClientListSearch(int tnAngleselection, string lcFilter)
        {
            bllCommon objGet = new bllCommon();
            string cSearch = "";
            string cTable = "";
            int tnRecordNum = 0;
            string tcRegistrationno = "";
            string tcEmailID = "";

            if (lcFilter == "")
            {
                cSearch = "where 1 = 1";
            }
            else if (lcFilter != "")
            {
                // A null filter is not equal to "" and falls through to the final branch. There
                // the ?? turns it into "like '%'", which matches every non-null client name.
                if (lcFilter == "All")
                {
                    cSearch = "where 1 = 1";
                }
                else if (lcFilter == "Inactive")
                {
                    // cSearch is still empty at this point, so appending gives the same text as
                    // assigning.
                    cSearch += " where isactive = 0 ";
                }
                else
                {
                    cSearch = "where [cClientName] like '" + (lcFilter ?? "").Replace("'", "''") + "%'";
                }
            }

            // Record number, e-mail, registration number and table name are all passed as fixed
            // zero or empty values. Only the angle selection and the built search clause vary.
            DataTable dtCompanyMaster = new dalLDClassLibrary(currUserobj).getClientlisttable(tnAngleselection,
                                                                                             tnRecordNum,
                                                                                             tcEmailID,
                                                                                             tcRegistrationno,
                                                                                             cSearch,
                                                                                             cTable,
                                                                                             "");


            List<getClientlisttable> _CompanyMaster = bllCommon.FillgetClientListTableSC(dtCompanyMaster);
            return Compressor.Execute(_CompanyMaster, true);
        }

        #endregion

        #region Save Details
        /// <summary>
        /// Sends the record and action to the data layer and checks the reply with
        /// ErrorHelper.HasError. If an error is found, its extracted message is thrown as an
        /// Exception. Otherwise the raw reply is returned unchanged, and a null reply is returned
        /// as null.
        /// </summary>
        public string GetELTALIOTerminalOprbll(GetEltalioTerminalMaster vELTALIOParam, string UserAction)
        {
            string sError = string.Empty;
            string lcOutput = new dalEltalioTerminalMaster(currUserobj).GetELTALIOTerminalOprdal(vELTALIOParam, UserAction);
            if (lcOutput != null)
            {
                if (ErrorHelper.HasError(lcOutput, out sError))
                {
                    throw new Exception(sError);
                }
            }
            return lcOutput;
        }
        #endregion

        #region Get Details
        /// <summary>
        /// tcOptionName picks both the logged option number and the data-layer query. tcOptionType
        /// appears only in the log text, for example "Opened the BOLT UI".
        /// </summary>
        public clsZipFile getWholeELTALIODetailsbll(string tcOptionName, string tcOptionType)
        {
            string loginst = string.Empty;
            string tcOptionname = string.Empty;
            int tcOptionnumber = 0;
            // The option numbers logged here are: segment mapping and BOLT 3020, ELTALIO 3055, client
            // mapping 3078, anything else 49. Only the number changes between branches.
            if (tcOptionName == "ELTALIO/BOLT Exchange Segment Mapping")
            {
                loginst = "Opened the " + tcOptionType + " UI";
                tcOptionname = "General setting Option";
                tcOptionnumber = 3020;
            }
            else if (tcOptionName == "ELTALIO")
            {
                loginst = "Opened the " + tcOptionType + " UI";
                tcOptionname = "General setting Option";
                tcOptionnumber = 3055;
            }
            else if (tcOptionName == "BOLT")
            {
                loginst = "Opened the " + tcOptionType + " UI";
                tcOptionname = "General setting Option";
                tcOptionnumber = 3020;
            }
            else if (tcOptionName == "ELTALIO/BOLT Client Mapping")
            {
                loginst = "Opened the " + tcOptionType + " UI";
                tcOptionname = "General setting Option";
                tcOptionnumber = 3078;
            }
            else
            {
                loginst = "Opened the " + tcOptionType + " UI";
                tcOptionname = "General setting Option";
                tcOptionnumber = 49;
            }
            // The history record is written before the details are read, so the opening is logged
            // even if the read later fails.
            new dalLDClassLibrary(currUserobj).OptionHistory(tcOptionname, loginst, tcOptionnumber, "Close", "", "", 0, true, 1);

            DataSet ds = new dalEltalioTerminalMaster(currUserobj).getWholeELTALIODetailsdal(tcOptionName);
            // Only the first table is mapped; any further tables in the data set are ignored.
            List<GetEltalioTerminalMaster> _ELTALIOParamSC = fillwholeGetEltalioTerminalMaster(ds.Tables[0]);

            List<ListContainer> lstCont = new List<ListContainer>();
            // The container holds a single byte block, unlike the four-block listing payload, so
            // the client unpacks one list.
            lstCont = Compressor.AddCollection(Compressor.ExeByte(_ELTALIOParamSC));
            return Compressor.Execute(lstCont, true);

        }

        /// <summary>
        /// Applies the same optional-column rules and fallbacks as FillgetExchange, including the
        /// Exchange then Exchange Segment lookup. Only the order in which properties are assigned
        /// differs.
        /// </summary>
        private List<GetEltalioTerminalMaster> fillwholeGetEltalioTerminalMaster(DataTable dtSource)
        {
            List<GetEltalioTerminalMaster> _MdlgetScreenpermission = null;
            try
            {
                _MdlgetScreenpermission = dtSource.Rows.Cast<DataRow>().Select(row => new GetEltalioTerminalMaster
                {
                    Exchange = dtSource.Columns.Contains("Exchange") ? bllBase.String(row["Exchange"], true) : dtSource.Columns.Contains("Exchange Segment") ? bllBase.String(row["Exchange Segment"], true) : "",
                    Terminal = dtSource.Columns.Contains("Terminal") ? bllBase.String(row["Terminal"], true) : "",
                    ClientStartCode = dtSource.Columns.Contains("cParty") ? bllBase.String(row["cParty"], true) : "",
                    ReplaceCode = dtSource.Columns.Contains("cReplacecode") ? bllBase.String(row["cReplacecode"], true) : "",
                    ProductCode = dtSource.Columns.Contains("nProductCode") ? bllBase.Int32(row["nProductCode"]) : 0,
                    ProductDescription = dtSource.Columns.Contains("cProductDescription") ? bllBase.String(row["cProductDescription"], true) : "",
                    ELTALIOTerminalID = dtSource.Columns.Contains("cEltalioTerminalID") ? bllBase.String(row["cEltalioTerminalID"], true) : "",
                    ClientName = dtSource.Columns.Contains("cClientName") ? bllBase.String(row["cClientName"], true) : "",
                    CDealercode = dtSource.Columns.Contains("cDealercode") ? bllBase.String(row["cDealercode"], true) : "",
                    cCustodian = BLLConverter.GetString(row, "cCustodian"),
                    NROWNUMBER = BLLConverter.GetInt32(row, "nRowNumber"),
                    nIgnoreCompletely = BLLConverter.GetInt32(row, "nIgnoreCompletely"),
                }).ToList();
            }
            finally
            {
            }
            return _MdlgetScreenpermission;
        }
        #endregion

        #region DOS
        /// <summary>
        /// Returns the first table of the same DOS-detail query that getELTALIODosFile uses,
        /// uncompressed, for callers that format it themselves.
        /// </summary>
        public DataTable getELTALIODetailsForPrinting()
        {
            dalEltalioTerminalMaster objEltalio = new dalEltalioTerminalMaster(currUserobj);
            DataSet poDataset = objEltalio.getCTCLDOSDetails();
            return poDataset.Tables[0];
        }

        /// <summary>
        /// ctxtFilename must have the form "name~first|second". For example, "out~X|Y" splits into
        /// toParam ["out","X|Y"] and then cClinvocename ["X","Y"]. Without a '~' part, toParam[1]
        /// throws. The report path also needs both '|' parts. A "View" request returns the zipped
        /// XML of the table; any other output type prints a .DAT report.
        /// </summary>
        public clsZipFile getELTALIODosFile(string ctxtFilename, string p_OutputType, int tnCopies, string companyName)
        {
            string loginst = "Clicked report button";
            string tcOptionname = "General setting Option";
            int tcOptionnumber = 49;
            // The report click is logged under option 49 before the data is read, whichever output
            // type is requested.
            new dalLDClassLibrary(currUserobj).OptionHistory(tcOptionname, loginst, tcOptionnumber, "Close", "", "", 0, true, 1);

            DataSet poDataset = new DataSet();
            string[] toParam = ctxtFilename.Split(new char[] { '~' });
            string[] cClinvocename = toParam[1].Split(new char[] { '|' });
            poDataset = new dalEltalioTerminalMaster(currUserobj).getCTCLDOSDetails();
            if (p_OutputType == "View")
            {
                // An empty result or a null data set returns null instead of a zip, so the caller
                // must handle a missing file.
                if (poDataset != null && poDataset.Tables[0].Rows.Count != 0)
                {
                    string mobile_filename = "";
                    // A new GUID names the XML file, so each view request writes to its own file.
                    mobile_filename = Guid.NewGuid().ToString();
                    XmlFileWriter.DataTableToXml(poDataset.Tables[0].DefaultView.ToTable(), mobile_filename, true);

                    return ServerZip.fnZipData(mobile_filename);
                }
                return null;
            }
            else
            {
                var param = new Reports.ReportContainer.ClientDetailReport();
                param.tcReportselect = p_OutputType;
                // Path.GetFileName drops any directory part. For example, " dir\abc " is trimmed
                // to "dir\abc" and becomes "abc", giving "abc.DAT". A blank name falls back to
                // bllBase.getFileName(), and ".DAT" is added in both cases.
                string lcOutputName = string.IsNullOrWhiteSpace(toParam[0]) ? string.Empty : System.IO.Path.GetFileName(toParam[0].Trim());
                param.tcOutputfile = (string.IsNullOrWhiteSpace(lcOutputName) ? bllBase.getFileName() : lcOutputName) + ".DAT";
                param.tnTotcopies = tnCopies;
                param.tnEntireexchange = 0;
                param.gcFinancialyear = currUserobj.FinancialYear;
                param.gcFirmname = companyName;

                // The two '|' parts from ctxtFilename are passed in order as the report's two name
                // arguments.
                param.PrintClientDetails(poDataset.Tables[0], cClinvocename[0], cClinvocename[1]);
                return ServerZip.fnZipData(param.tcOutputfile);
            }
        }
        #endregion

        #region Mapping
        /// <summary>
        /// Logs a history entry chosen by lcOptionType, then always forwards all six arguments
        /// unchanged to the data layer. The data layer's string is returned as is and is not
        /// checked with ErrorHelper. The entries are: segment mapping 3020 add, BOLT 3038 edit,
        /// client mapping 3078 delete, ELTALIO 3055, and any other type 2629.
        /// </summary>
        public string EltalioTermMappingUpdate(string tcOptionType, string tcExchange, string tcTerminal,
                                            string tcTerminalID, string tcDealercode, string lcOptionType)
        {
            string sError = string.Empty;
            // All three branches here log under the option name "ELTALIO/BOLT Exchange Segment
            // Mapping". Only the text and the number differ between them.
            if (lcOptionType == "ELTALIO/BOLT Exchange Segment Mapping" || lcOptionType == "BOLT" || lcOptionType == "ELTALIO/BOLT Client Mapping")
            {
                string loginst = "Trying ADD Terminal";
                if (lcOptionType == "ELTALIO/BOLT Exchange Segment Mapping")
                    new dalLDClassLibrary(currUserobj).OptionHistory("ELTALIO/BOLT Exchange Segment Mapping", loginst, 3020, "Close", "", "", 0, true, 1);
                else if (lcOptionType == "BOLT")
                {
                    loginst = "Trying EDIT Terminal mapping to exchange";
                    new dalLDClassLibrary(currUserobj).OptionHistory("ELTALIO/BOLT Exchange Segment Mapping", loginst, 3038, "Close", "", "", 0, true, 1);
                }
                else if (lcOptionType == "ELTALIO/BOLT Client Mapping")
                {
                    loginst = "Trying DELETE Terminal mapping";
                    new dalLDClassLibrary(currUserobj).OptionHistory("ELTALIO/BOLT Exchange Segment Mapping", loginst, 3078, "Close", "", "", 0, true, 1);
                }
            }
            else if (lcOptionType == "ELTALIO")
            {
                // The log text depends on tcOptionType, while the branch is chosen by
                // lcOptionType; any type other than ELTALIO or BOLT is logged as "add ELTALIO and BOLT
                // Party Codes".
                string loginst = "Trying " + ((tcOptionType == "ELTALIO") ? "add ELTALIO Party Codes" : ((tcOptionType == "BOLT") ? "add BOLT Party Codes" : "add ELTALIO and BOLT Party Codes"));
                new dalLDClassLibrary(currUserobj).OptionHistory("ELTALIO/BOLT Exchange Segment Mapping", loginst, 3055, "Close", "", "", 0, true, 1);
            }
            else
            {
                string loginst = "Trying update Client Mapping Table";
                // Only this fallback logs under a different option name.
                new dalLDClassLibrary(currUserobj).OptionHistory("EltaLio Terminal Creation", loginst, 2629, "Close", "", "", 0, true, 1);
            }
            // The update runs after logging in every branch, so a failed update still leaves the
            // "Trying" history entry in place.
            sError = new dalEltalioTerminalMaster(currUserobj).EltalioTermMappingUpdate(tcOptionType, tcExchange, tcTerminal, tcTerminalID, tcDealercode, lcOptionType);
            return sError;
        }
        #endregion
    }
}
