/*
 * Converts data-access results for brokerage sharing or interest sharing into compressed model
 * payloads, and logs which options are used. Option and file-name arguments may carry a
 * "|"-separated suffix; when its second part is "INTEREST", a method switches to the
 * interest-sharing models and role code 3071, otherwise it uses the brokerage models and 1831. The
 * view and browse methods get DataSets or DataTables from dalBrokerageSharing, map the rows into
 * model lists with the private To...List helpers, and pack those lists through Compressor into a
 * clsZipFile. The export method writes either an XML file or a ledger report and zips it. The NRI
 * method builds SQL text and returns the client codes it finds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using DAL;

namespace BLL
{
    public class bllBrokerageSharing : BllDisposable
    {
        /// <summary>
        /// Set once by the constructor and passed to every data-access object this class creates,
        /// so all queries run in this user's context.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }
        public bllBrokerageSharing(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

		/// <summary>
		/// Splits tcOptionType on "|": for "X|INTEREST", tcOptionType becomes "X", returnType
		/// becomes "INTEREST" and lcOownCode "ABC" becomes "ABC|INTEREST", which is the only way
		/// the mode reaches the data layer. With no separator, returnType stays empty and the
		/// brokerage path is taken. vCount comes from the data layer but may be overwritten below.
		/// </summary>
		public Model.clsZipFile GetBrokerageSharingView(int? vRecordnumber,bool AllRecords,out int vCount,Boolean SearchRecord, string lcOownCode, string tcOptionType, out string[] RoleButton)
        {
            string returnType = string.Empty;
            string[] optionParts = tcOptionType.Split(new string[] { "|" }, StringSplitOptions.None);
            if (optionParts.Length >= 2)
            {
                tcOptionType = optionParts[0];
                returnType = optionParts[1];
                lcOownCode = lcOownCode + "|" + returnType;
            }
            // The same role code selection is repeated in the browse and export methods, so all
            // three agree on which role a mode maps to.
            int rolecode = (returnType == "INTEREST") ? 3071 : 1831;
            RoleButton = null;
            // RoleButton is filled from RolesCheck for the chosen role code on the client master
            // screen.
            RoleButton = new dalLDClassLibrary(CurrUserObj).RolesCheck(Convert.ToString(rolecode),"Client", "frmClientMaster");
            DataSet ds = new dalBrokerageSharing(CurrUserObj).GetBrokerageSharingView(vRecordnumber, AllRecords, out vCount, SearchRecord, lcOownCode);
            // A three-table result carries a count in the first cell of table 1, and that count
            // replaces the vCount the data layer set. Table 0 is the header list and table 2 the
            // details.
            if (ds.Tables.Count == 3)
            {
                vCount = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
            }
            List<Model.GetBrokerageSharing> models = null;
            List<Model.GetBrokerageSharingDetails> _Details = null;
            List<Model.GetInterestSharing> modelsInterest = null;
            List<Model.GetInterestSharingDetails> _DetailsInterest = null;
            // Only one list of each pair is filled; the lists for the other mode stay null and are
            // still serialized below.
            if (returnType == "INTEREST")
                modelsInterest = ToInterestSharingList(ds.Tables[0]);
            else
                models = ToBrokerageSharingList(ds.Tables[0]);

            // Where the details sit depends on the shape of the result: with three tables they are
            // at index 2, otherwise at index 1.
            if (vCount > 0)
            {
                if (ds.Tables.Count == 3)
                {
                    if (returnType == "INTEREST")
                        _DetailsInterest = ToInterestSharingDetailsList(ds.Tables[2]);
                    else
                        _Details = ToBrokerageSharingDetailsList(ds.Tables[2]);
                }
                else
                {
                    if (returnType == "INTEREST")
                        _DetailsInterest = ToInterestSharingDetailsList(ds.Tables[1]);
                    else
                        _Details = ToBrokerageSharingDetailsList(ds.Tables[1]);
                }
            }
            else
            {

                // With a zero count, details are read from table 1 only when the header table has
                // rows; otherwise both detail lists remain null.
                if (ds.Tables[0].Rows.Count != 0)
                {
                    if (returnType == "INTEREST")
                        _DetailsInterest = ToInterestSharingDetailsList(ds.Tables[1]);
                    else
                        _Details = ToBrokerageSharingDetailsList(ds.Tables[1]);
                }
            }
            // The maximum-brokerage-allowed data is fetched in a separate call and is the same in
            // both modes.
            DataSet dsdetails = new dalBrokerageSharing(CurrUserObj).GetBrokerageSharingOtherDetails();


            List<Model.GetBrokerageSharingMaxBrokAllowed> otherDetails = ToMaxBrokAllowedList(dsdetails.Tables[0]);


            List<Model.ListContainer> l = new List<Model.ListContainer>();
           
            // Both branches add header, details and maximum-allowed collections in the same order,
            // so the positions in the container match whatever the mode.
            if(returnType=="INTEREST")
                l = Compressor.AddCollection(Compressor.ExeByte<List<Model.GetInterestSharing>>(modelsInterest), Compressor.ExeByte<List<Model.GetInterestSharingDetails>>(_DetailsInterest), Compressor.ExeByte<List<Model.GetBrokerageSharingMaxBrokAllowed>>(otherDetails));
            else
                l = Compressor.AddCollection(Compressor.ExeByte<List<Model.GetBrokerageSharing>>(models), Compressor.ExeByte<List<Model.GetBrokerageSharingDetails>>(_Details), Compressor.ExeByte<List<Model.GetBrokerageSharingMaxBrokAllowed>>(otherDetails));
            return Compressor.Execute<List<Model.ListContainer>>(l, true, false, "");
        }

        /// <summary>
        /// Maps header rows column by column; NROWNUMBER is read as an integer and the other fields
        /// as strings.
        /// </summary>
        private List<Model.GetBrokerageSharing> ToBrokerageSharingList(DataTable dtTable)
        {
            return dtTable.Rows.Cast<DataRow>().Select(row => new Model.GetBrokerageSharing
            {
                BROKCODE = bllBase.String(row["BROKCODE"], true),
                BROKNAME = bllBase.String(row["BROKNAME"], true),
                CHARGESINTERVAL = bllBase.String(row["CHARGESINTERVAL"], true),
                BROKSCHEMETYPE = bllBase.String(row["BROKSCHEMETYPE"], true),
                NROWNUMBER = bllBase.Int32(row["NROWNUMBER"])
            }).ToList();
        }

        /// <summary>
        /// Reads the same columns as the brokerage header mapping but builds the interest model
        /// type.
        /// </summary>
        private List<Model.GetInterestSharing> ToInterestSharingList(DataTable dtTable)
        {
            return dtTable.Rows.Cast<DataRow>().Select(row => new Model.GetInterestSharing
            {
                BROKCODE = bllBase.String(row["BROKCODE"], true),
                BROKNAME = bllBase.String(row["BROKNAME"], true),
                CHARGESINTERVAL = bllBase.String(row["CHARGESINTERVAL"], true),
                BROKSCHEMETYPE = bllBase.String(row["BROKSCHEMETYPE"], true),
                NROWNUMBER = bllBase.Int32(row["NROWNUMBER"])
            }).ToList();
        }

        /// <summary>
        /// Detail rows hold the STARTS/ENDRS band, the rates and amounts, and separate futures and
        /// options share fields. ROWID is kept as a string.
        /// </summary>
        private List<Model.GetBrokerageSharingDetails> ToBrokerageSharingDetailsList(DataTable dtTable)
        {
            return dtTable.Rows.Cast<DataRow>().Select(row => new Model.GetBrokerageSharingDetails
            {
                BROKCODE = bllBase.String(row["BROKCODE"], true),
                STARTS = bllBase.Double(row["STARTS"]),
                ENDRS = bllBase.Double(row["ENDRS"]),
                BROKRATE = bllBase.Double(row["BROKRATE"]),
                BROKRS = bllBase.String(row["BROKRS"], true),
                DBROKRATE = bllBase.Double(row["DBROKRATE"]),
                DBROKRS = bllBase.String(row["DBROKRS"], true),
                FUTURESSHAREPER = bllBase.Double(row["FUTURESSHAREPER"]),
                FUTRSORPER = bllBase.String(row["FUTRSORPER"], true),
                OPTIONSSHAREPER = bllBase.Double(row["OPTIONSSHAREPER"]),
                OPTRSORPER = bllBase.String(row["OPTRSORPER"], true),
                ROWID = bllBase.String(row["ROWID"], true)
            }).ToList();
        }

        /// <summary>
        /// Like the brokerage detail mapping, but without the futures and options share columns.
        /// </summary>
        private List<Model.GetInterestSharingDetails> ToInterestSharingDetailsList(DataTable dtTable)
        {
            return dtTable.Rows.Cast<DataRow>().Select(row => new Model.GetInterestSharingDetails
            {
                BROKCODE = bllBase.String(row["BROKCODE"], true),
                STARTS = bllBase.Double(row["STARTS"]),
                ENDRS = bllBase.Double(row["ENDRS"]),
                BROKRATE = bllBase.Double(row["BROKRATE"]),
                BROKRS = bllBase.String(row["BROKRS"], true),
                DBROKRATE = bllBase.Double(row["DBROKRATE"]),
                DBROKRS = bllBase.String(row["DBROKRS"], true),
                ROWID = bllBase.String(row["ROWID"], true)
            }).ToList();
        }

        /// <summary>
        /// Produces one entry per row; the view method serializes the whole list whatever its
        /// length.
        /// </summary>
        private List<Model.GetBrokerageSharingMaxBrokAllowed> ToMaxBrokAllowedList(DataTable dtTable)
        {
            return dtTable.Rows.Cast<DataRow>().Select(row => new Model.GetBrokerageSharingMaxBrokAllowed
            {
                MAXBROKALLOWED = bllBase.Double(row["MAXBROKALLOWED"])
            }).ToList();
        }

        /// <summary>
        /// "SAVED" is returned at once. Any other result is checked by ErrorHelper.HasError, and if
        /// that reports an error, its reason is thrown as an Exception; otherwise the raw result
        /// string is returned unchanged.
        /// </summary>
        public string GetBrokerageSharingUpdate(Model.BrokerageSharingMasterParam vBrokerageSharingMasterParam, string UserAction)
        {
            string result = new dalBrokerageSharing(CurrUserObj).GetBrokerageSharingUpdate(vBrokerageSharingMasterParam, UserAction);
            string tcreason = string.Empty;
            if (result != "SAVED" && DAL.ErrorHelper.HasError(result, out tcreason))
            {
                throw new Exception(tcreason);
            }
            return result;
        }

        /// <summary>
        /// Only returnType is taken from tcOptiontype, which is not shortened, so "A|INTEREST" is
        /// logged as "Interest Sharing_A|INTEREST". The option history entry is written before the
        /// query runs.
        /// </summary>
        public Model.clsZipFile GetBrokerageSharingBrowse(string tcMainstring, string tcSubstring, string tcOptiontype, ref string p_Error)
        {
            string returnType = string.Empty;
            string[] optionParts = tcOptiontype.Split(new string[] { "|" }, StringSplitOptions.None);
            if (optionParts.Length >= 2)
                returnType = optionParts[1];
            string s_OptionType = (returnType == "INTEREST") ? "Interest Sharing" + "_" + tcOptiontype : "Brokerage Sharing" + "_" + tcOptiontype;
            string tcOptiondesc = "View";
            int rolecode = (returnType == "INTEREST") ? 3071 : 1831;
            new dalLDClassLibrary(CurrUserObj).OptionHistory(tcOptiondesc, s_OptionType, rolecode, "GetBrokerageSharingBrowse", "", "",0,true,1);

            DataTable dtTable = null;
            // The data layer gets tcSubstring with "|" and the mode appended, so with no suffix
            // the substring ends in a bare "|". Errors come back through p_Error, not as
            // exceptions.
            dtTable = new dalBrokerageSharing(CurrUserObj).GetBrokerageSharingBrowse(tcMainstring, tcSubstring + "|" + returnType, ref p_Error);
            if (returnType == "INTEREST")
            {
                List<Model.GetInterestSharingBrowse> models = ToInterestSharingBrowseList(dtTable);
                List<Model.ListContainer> l = new List<Model.ListContainer>();
                l = Compressor.AddCollection(Compressor.ExeByte<List<Model.GetInterestSharingBrowse>>(models));
                return Compressor.Execute<List<Model.ListContainer>>(l, true, false, "");
            }
            else
            {
                List<Model.GetBrokerageSharingBrowse> models = ToBrokerageSharingBrowseList(dtTable);
                List<Model.ListContainer> l = new List<Model.ListContainer>();
                l = Compressor.AddCollection(Compressor.ExeByte<List<Model.GetBrokerageSharingBrowse>>(models));
                return Compressor.Execute<List<Model.ListContainer>>(l, true, false, "");
            }
        }

        /// <summary>
        /// BROKCODE and BROKNAME are both read from BMN_OWNCODE. Columns read through BLLConverter
        /// are fetched by name from the row, while the BMN_ columns and bmn_schemetype use the row
        /// indexer.
        /// </summary>
        private List<Model.GetBrokerageSharingBrowse> ToBrokerageSharingBrowseList(DataTable dtTable)
        {
            return dtTable.Rows.Cast<DataRow>().Select(row => new Model.GetBrokerageSharingBrowse
            {
                BROKCODE = bllBase.String(row["BMN_OWNCODE"], true),
                BROKNAME = bllBase.String(row["BMN_OWNCODE"], true),
                CHARGESINTERVAL = BLLConverter.GetString(row, "CHARGESINTERVAL"),
                BROKSCHEMETYPE = bllBase.String(row["bmn_schemetype"], true),
                STARTS = BLLConverter.GetDouble(row, "STARTS"),
                ENDRS = BLLConverter.GetDouble(row, "ENDRS"),
                BROKRATE = bllBase.Double(row["BMN_BROKERATE"]),
                BROKRS = bllBase.String(row["BMN_BROKAMT"], true),
                DBROKRATE = BLLConverter.GetDouble(row, "DBROKRATE"),
                DBROKRS = BLLConverter.GetString(row, "DBROKRS"),
                FUTURESSHAREPER = BLLConverter.GetDouble(row, "FUTURESSHAREPER"),
                FUTRSORPER = BLLConverter.GetString(row, "FUTRSORPER"),
                OPTIONSSHAREPER = BLLConverter.GetDouble(row, "OPTIONSSHAREPER"),
                OPTRSORPER = BLLConverter.GetString(row, "OPTRSORPER")
            }).ToList();
        }

        /// <summary>
        /// Same mapping as the brokerage browse list, without the futures and options fields.
        /// </summary>
        private List<Model.GetInterestSharingBrowse> ToInterestSharingBrowseList(DataTable dtTable)
        {
            return dtTable.Rows.Cast<DataRow>().Select(row => new Model.GetInterestSharingBrowse
            {
                BROKCODE = bllBase.String(row["BMN_OWNCODE"], true),
                BROKNAME = bllBase.String(row["BMN_OWNCODE"], true),
                CHARGESINTERVAL = BLLConverter.GetString(row, "CHARGESINTERVAL"),
                BROKSCHEMETYPE = bllBase.String(row["bmn_schemetype"], true),
                STARTS = BLLConverter.GetDouble(row, "STARTS"),
                ENDRS = BLLConverter.GetDouble(row, "ENDRS"),
                BROKRATE = bllBase.Double(row["BMN_BROKERATE"]),
                BROKRS = bllBase.String(row["BMN_BROKAMT"], true),
                DBROKRATE = BLLConverter.GetDouble(row, "DBROKRATE"),
                DBROKRS = BLLConverter.GetString(row, "DBROKRS")
            }).ToList();
        }

        /// <summary>
        /// The mode suffix is read from tcfilename, and tnFileType selects the log suffix: 0 gives
        /// "_Pdf", 1 "_Dos", 2 "_Xls", anything else none. For example, tcfilename "out|INTEREST"
        /// with tnFileType 2 is logged as "Interest Sharing_Xls".
        /// </summary>
        public Model.clsZipFile GetDosBrokerageSharing(string tcMainstring, string tcfilename,int tncopies,int tnFileType,string tcStartCode,string tcEndCode,out string p_OutputType)
        {
            try
            {
                string returnType = string.Empty;
                string[] fileNameParts = tcfilename.Split(new string[] { "|" }, StringSplitOptions.None);
                if (fileNameParts.Length >= 2)
                {
                    returnType = fileNameParts[1];
                }
                string s_OptionType = ((returnType == "INTEREST") ? "Interest Sharing" : "Brokerage Sharing") + (tnFileType == 0 ? "_Pdf" : (tnFileType == 1) ? "_Dos" : (tnFileType == 2) ? "_Xls" : "");
                string tcOptiondesc = "View";
                int rolecode = (returnType == "INTEREST") ? 3071 : 1831;
                new dalLDClassLibrary(CurrUserObj).OptionHistory(tcOptiondesc, s_OptionType, rolecode, "GetBrokerageSharingBrowse", "", "", 0, true, 1);

                string p_Error = "";
                DataTable dtTable = new DataTable();
                // Unlike the browse method, no caller substring is sent; only "|" and the mode are
                // passed, and p_Error is never read afterwards.
                dtTable = new dalBrokerageSharing(CurrUserObj).GetBrokerageSharingBrowse(tcMainstring, "|" + returnType,ref p_Error);
                // For type 2, the table is written to XML under a new GUID name, and that name is
                // returned through p_OutputType along with the zipped file.
                if (tnFileType == 2)
                {
                    if (dtTable.Rows.Count > 0)
                    {
                        string fileNam = "";
                        fileNam = Guid.NewGuid().ToString();
                        XmlFileWriter.DataTableToXml(dtTable, fileNam, true);
                        p_OutputType = fileNam;
                        return ServerZip.fnZipData(fileNam);
                    }
                }
                else
                {
                    if (dtTable.Rows.Count > 0)
                    {
                        // The name is checked before any report is built, so a name that is
                        // rejected throws ArgumentException and no file is written.
                        if (!IsPlainOutputFileName(tcfilename))
                        {
                            throw new ArgumentException("Invalid output file name.", "tcfilename");
                        }
                        DosBrokerageSharingMaster.Ledger objLedger = new DosBrokerageSharingMaster.Ledger(CurrUserObj);
                        // Only 0 selects the PDF report; 1 and any other non-XML value produce the
                        // DOS report.
                        objLedger.tcReportselect = tnFileType == 0 ? "BrokerageSharingPdf" : "BrokerageSharingDos";
                        // A blank name is replaced by a generated one. Otherwise the whole string,
                        // including any "|" suffix, becomes the output file.
                        tcfilename = String.IsNullOrWhiteSpace(tcfilename) ? bllBase.getFileName() : tcfilename;
                        objLedger.tcOutputfile = tcfilename;
                        objLedger.tnTotcopies = tncopies;
                        objLedger.gcFinancialyear = CurrUserObj.FinancialYear;
                        objLedger.gcFirmname = CurrUserObj.CompanyName;
                        objLedger.PrintBody(dtTable);
                        p_OutputType = "";
                        return ServerZip.fnZipData( objLedger.tcOutputfile);
                    }
                }
                // Reached when the query returns no rows, in any format: the caller gets null with
                // an empty p_OutputType.
                p_OutputType = "";
                return null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// A blank name passes, because the caller substitutes a generated one. Only the part
        /// before the first "|" is checked: "." and ".." are rejected, as is any character in
        /// GetInvalidFileNameChars. For example, "rep|INTEREST" passes, while "rep/x|INTEREST"
        /// fails because '/' is invalid.
        /// </summary>
        private static bool IsPlainOutputFileName(string tcfilename)
        {
            if (String.IsNullOrWhiteSpace(tcfilename))
                return true;
            string baseName = tcfilename.Split('|')[0];
            if (baseName == "." || baseName == "..")
                return false;
            return baseName.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) < 0;
        }

        /// <summary>
        /// Sends an empty substring with no mode suffix. Any error text from the data layer is
        /// dropped, and the table is returned as is.
        /// </summary>
        public DataTable getBrokerageSharingForPrinting(string tcFilterString)
        {
            string p_Error = string.Empty;
            DataTable dt = new dalBrokerageSharing(CurrUserObj).GetBrokerageSharingBrowse(tcFilterString, "", ref p_Error);
            return dt;
        }

        /// <summary>
        /// The second "|" part of tcFilterString selects the query. "EMPLOYEE" or "Employee" lists
        /// active clients in department codes 16, 39 or 49 that have no NRI row in CLARSNBKRGMST.
        /// Any other value lists codes from CLARSNBKRGMST that match the firm and belong to active
        /// clients in the branch given by the first part.
        /// </summary>
        public Model.clsZipFile getNRIFileExpClient(bool llUCCCategory, string tcFilterString)
        {
            string tcCriteria = string.Empty;
            List<Model.ChargeLabelPair> dtclntbrokshr = null;

            // Computed on every call, but added only to the non-employee queries, so employee
            // logins see records without the operator restriction.
            string loginoprfilter = new dalDealerMaster(CurrUserObj).Loginoperatorfilter("branch", "ucccode", 1, true);
            // To check if employee login, then operator filter is not applied while fetching records
            string[] strfilter = tcFilterString.Split(new string[] { "|" }, StringSplitOptions.None);
            if (strfilter.Length >= 2 && (strfilter[1] == "EMPLOYEE" || strfilter[1] == "Employee"))
            {
                tcCriteria = "SELECT DISTINCT UCCCODE ";
                tcCriteria += " FROM CLSUBMST A where dptcode in ('16','39','49') AND clientstatus in ('ACTIVE')";
                // The firm number is matched as a prefix of DPTCBARULE, so any value that starts
                // with the firm number qualifies.
                tcCriteria += " AND DPTCBARULE LIKE '" + CurrUserObj.FirmNumber + "%'";
                tcCriteria += " AND ucccode   NOT in ( SELECT DISTINCT ucccode  FROM CLARSNBKRGMST WHERE";
                tcCriteria += " COMPANYNAME   ='" + "NRI" + "') order by ucccode";
            }
            else
            {
                if (llUCCCategory)
                {
                    tcCriteria = "SELECT DISTINCT UCCCODE ";
                    tcCriteria += " FROM CLARSNBKRGMST A";
                    tcCriteria += " WHERE COMPANYNAME like'" + CurrUserObj.FirmNumber + "%'";
                    tcCriteria += " AND A.UCCCODE IN (SELECT UCCCODE FROM CLSUBMST";
                    tcCriteria += " WHERE clientstatus   in ( 'ACTIVE') ";
                    tcCriteria += loginoprfilter;
                    // The first part of the filter is used as a branch prefix, with single quotes
                    // doubled, so "MUM'1" becomes 'MUM''1%'. An empty first part matches every
                    // branch.
                    tcCriteria = tcCriteria + " AND branch like '" + strfilter[0].Replace("'", "''") + "%')";
                }
                else
                {
                    tcCriteria = "SELECT DISTINCT UCCCODE ";
                    tcCriteria += " FROM CLARSNBKRGMST A";
                    tcCriteria += " WHERE COMPANYNAME like'" + CurrUserObj.FirmNumber + "%'";
                    tcCriteria += " AND A.UCCCODE IN (SELECT UCCCODE FROM CLSUBMST";
                    tcCriteria += " WHERE clientstatus   in ( 'ACTIVE') ";
                    tcCriteria += loginoprfilter;
                    tcCriteria = tcCriteria + " AND branch like '" + strfilter[0].Replace("'", "''") + "%')";
                }
            }
            DataTable dt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(tcCriteria, true);
            // When the query returns null or no rows, the list stays null and null is what gets
            // compressed.
            if (dt != null)
                if (dt.Rows.Count != 0)
                    dtclntbrokshr = ToChargeLabelPairList(dt);
            return Compressor.Execute<List<Model.ChargeLabelPair>>(dtclntbrokshr, true, false, "");
        }

        /// <summary>
        /// Each row gives one pair, with only Str1 set, to the UCC code.
        /// </summary>
        private List<Model.ChargeLabelPair> ToChargeLabelPairList(DataTable dtTable)
        {
            return dtTable.Rows.Cast<DataRow>().Select(row => new Model.ChargeLabelPair
            {
                Str1 = bllBase.String(row["UCCCODE"], true)
            }).ToList();
        }
    }
}
