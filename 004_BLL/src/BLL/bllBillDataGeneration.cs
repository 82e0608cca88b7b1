/*
 * Loads, reshapes and packages the data behind the bill data generation screen, and runs its
 * contract numbering and bill procedures. Most public methods follow one pattern: a data-access
 * object built with the current user returns a DataTable, a static Fill method maps each row into
 * an entity list, and Compressor.Execute packs the list into a clsZipFile for the caller.
 * Settlement rows mapped by FillSettlementData carry an OrderFlag, and Execute_ContractNumber uses
 * it to decide which rows run first. The user's selections can be written to a per-firm XML file
 * by CreateXMLfile and read back by getSavedSettlements through getDtFromXml and FillSavedData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Windows.Forms;
using Model;
using DAL;
using System.Diagnostics;
using System.IO;
using System.Globalization;
namespace BLL
{
    public class bllBillDataGeneration : BllDisposable
    {
        /// <summary>
        /// Backing field for CurrUserObj, hidden from the debugger's variable windows; every
        /// data-access object in this class is built with this user.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Model.modUser pCurrUserObj;
        /// <summary>
        /// The user passed here is the one handed to every data-access object this instance
        /// creates, so it should be set before any other call.
        /// </summary>
        public bllBillDataGeneration(modUser vCurrUserObj) { CurrUserObj = vCurrUserObj; }

        private Model.modUser CurrUserObj
        {
            get { return pCurrUserObj; }
            set { pCurrUserObj = value; }
        }

        /// <summary>
        /// Returns the narration master list and the series master list for one series tag as a
        /// single package, and passes the role-check result back through RoleButton.
        /// </summary>
        public clsZipFile getSelectionDetails(string lcSeriesTag, out string[] RoleButton)
        {
            // A null, empty or blank tag falls back to "A", so the series filter below never
            // compares against an empty tag.
            if (string.IsNullOrWhiteSpace(lcSeriesTag)) lcSeriesTag = "A";
            RoleButton = null;
            // The same constant is passed as both of the first two role arguments, with an empty
            // third argument.
            RoleButton = new dalLDClassLibrary(CurrUserObj).RolesCheck(ConstAddOn.STR_BillDataManagement, ConstAddOn.STR_BillDataManagement, "");
            DataTable dt = null;
            int Flag = 1;
            int seriestype = 0;
            string main_filter = "";
            string sub_filter = "";
            string currtablename = "";
            // Both master queries use the same flag, series type, empty main filter, empty table
            // name and the narration table constant; only the sub filter differs between them.
            string _memotable = FunctionsDb.STR_NARRATIONTABLE;

            dt = new dalLDClassLibrary(CurrUserObj).GetNarrationDetails(Flag, seriestype, main_filter, sub_filter, currtablename, _memotable);
            List<getNarrationmaster> narrationList = bllCommon.FillgetNarrationmasterSC(dt);

            // Each single quote in the tag is doubled so the tag stays inside the quoted SQL
            // literal; for example a tag of O'B becomes 'O''B' in the WHERE clause.
            sub_filter = "WHERE cComSerFileTag = '" + lcSeriesTag.Replace("'", "''") + "' ";
            dt = new dalLDClassLibrary(CurrUserObj).getSeriesmaster(Flag, seriestype, main_filter, sub_filter, currtablename, _memotable);
            List<getSeriesmaster> seriesList = bllCommon.FillgetSeriesmasterSC(dt);


            List<Model.ListContainer> ls = new List<ListContainer>();
            // The order of the byte arrays sets the order of the package: the narration list comes
            // first and the series list second, so the receiver must unpack them in that order.
            ls = Compressor.AddCollection(new byte[][] {
                Compressor.ExeByte<List<getNarrationmaster>>(narrationList, string.Empty),
                Compressor.ExeByte<List<getSeriesmaster>>(seriesList, string.Empty)
            });
            return Compressor.Execute<List<ListContainer>>(ls);
        }


        /// <summary>
        /// Maps settlement master rows into entities, filling the columns read from the table and
        /// fixing every screen option to a default: most enable switches false, IncludeBF,
        /// OptionPreCheck, ApplyMarket, IgnoreSEBIRule and MinBrokScripLevel true, and both
        /// subscription dates set to the current time.
        /// </summary>
        public static List<BillDataGenerationEntity> FillSettlementData(DataTable vDataTable)
        {
            List<BillDataGenerationEntity> objList = null;
            try
            {
                // This local is captured by the lambda and incremented once per row, so the rows
                // receive handles 0, 1, 2 and so on in table order.
                int nRowHandle = 0;
                objList = vDataTable.Rows.Cast<DataRow>().Select(dr => new BillDataGenerationEntity()
                {
                    ExchangeName = bllBase.String(dr["cSysExchCode"], true),
                    BookType = bllBase.String(dr["cBookType"], true),
                    GroupCode = bllBase.String(dr["cSerGrpCode"], true),
                    Settlement = bllBase.Int32(dr["cStlNo"]),
                    ToSettlementIn = bllBase.Int32(dr["cToStlNo"]),
                    FromDate = bllBase.DateTime(dr["dSerDateFr"]),
                    ToDate = bllBase.DateTime(dr["dSerDateTo"]),
                    PostingEnable = false,
                    SelectExchange = false,
                    BillDrPostingDate = bllBase.DateTime(dr["dBillDrPost"]),
                    BillCrPostingDate = bllBase.DateTime(dr["dBillCrPost"]),
                    SubBrokDate = DateTime.Now,
                    SubscriptionDate = DateTime.Now,
                    ExchangeOperation = bllBase.String(dr["cSegmentPermitted"], true),
                    cclearexchcode = dr.Table.Columns.Contains("cclearexchcode") ? bllBase.String(dr["cclearexchcode"], true) : string.Empty,
                    cclearbooktypecode = dr.Table.Columns.Contains("cclearbooktypecode") ? bllBase.String(dr["cclearbooktypecode"], true) : string.Empty,
                    nclearvallan = dr.Table.Columns.Contains("clearvallan") ? bllBase.Int32(dr["clearvallan"]) : 0,
                    CSEGMENTPERMITTED = dr.Table.Columns.Contains("cSegmentPermitted") ? bllBase.String(dr["cSegmentPermitted"], true) : string.Empty,
                    WAPOPERATION = dr.Table.Columns.Contains("cWapOperation") ? bllBase.String(dr["cWapOperation"], true) : string.Empty,
                    ProceeBillData = true,
                    SubscriptionEnable = false,
                    EnableChgOrderBrokProsFees = false,
                    RunOneSideBrok = false,
                    RunMinBrok = false,
                    EnableProsFees = false,
                    EnableNewGuideLines = false,
                    EnableRunCarryForBrok = false,
                    EnableRunDelBrok = false,
                    EnableRunOptWriteBrok = false,
                    EnableBillDataOption = false,
                    EnableOptionPreCheck = false,
                    EnableRunMinBrok = false,
                    EnableRunOneSideBrok = false,
                    IncludeBF = true,
                    OptionPreCheck = true,
                    ApplyMarket = true,
                    IgnoreSEBIRule = true,
                    MinBrokScripLevel = true,
                    RowStatus = "",
                    SubscriptionEnable1 = false,
                    PostingEnable1 = false,
                    LevelCode1 = "",
                    LevelCode2 = "",
                    LevelCode3 = "",
                    LevelCode4 = "",
                    SubscriptionSeriesName = "",
                    nRowHandle = nRowHandle++
                }).ToList();

                // OrderFlag is 1 only when the row has a non-blank clearing exchange code equal,
                // after trimming, to its own exchange name; for example "NSE" against " NSE "
                // gives 1, while a blank clearing code gives 0. Execute_ContractNumber runs rows
                // with flag 1 first.
                foreach (BillDataGenerationEntity item in objList)
                {
                    if (!string.IsNullOrWhiteSpace(item.cclearexchcode) && item.cclearexchcode.Trim() == item.ExchangeName.Trim())
                        item.OrderFlag = 1;
                    else
                        item.OrderFlag = 0;
                }
            }
            finally
            {
            }
            return objList;

        }


        /// <summary>
        /// Fetches the settlement rows for the given session, angle, exchange, book type,
        /// settlement and transaction date, and returns them packed as entities.
        /// </summary>
        public clsZipFile getSettlementMaster(int tnDatasessionid, int tnAngleselection, string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdTransactiondate, out int nCommodity)
        {
            DataTable dt = null;
            // nCommodity stays 0 unless the commodity table has at least one row; otherwise it
            // takes the commoditycode of the first row only.
            nCommodity = 0;
            dt = new dalLDClassLibrary(CurrUserObj).getSettlementmaster(tnDatasessionid, tnAngleselection, tcExchangecode, tcBooktypecode, tnSettlement, tdTransactiondate, true);
            DataSet dsCommodity = new DALManualTransEntryMTC(CurrUserObj).getCommodity();
            if (dsCommodity.Tables[0] != null && dsCommodity.Tables[0].Rows.Count > 0)
                nCommodity = Convert.ToInt16(dsCommodity.Tables[0].Rows[0]["commoditycode"]);

            return Compressor.Execute<List<BillDataGenerationEntity>>(bllBillDataGeneration.FillSettlementData(dt));
        }


        /// <summary>
        /// Maps bill prefix rows one to one; the Settlement field is read from the ctscvalue
        /// column.
        /// </summary>
        public static List<BillPrefixEntity> FillBillPrefix(DataTable vDataTable)
        {
            List<BillPrefixEntity> vBillPrefixEntity = null;
            try
            {
                vBillPrefixEntity = vDataTable.Rows.Cast<DataRow>().Select(dr => new BillPrefixEntity()
                {
                    Exchange = bllBase.String(dr["cSysExchCode"], true),
                    GroupCode = bllBase.String(dr["cSerGrpCode"], true),
                    Settlement = bllBase.Int32(dr["ctscvalue"]),
                    BillPrefix = bllBase.String(dr["cbillprefix"], true),
                    DelPrefix = bllBase.String(dr["cDelPrefix"], true),
                    ContPrefix = bllBase.String(dr["cContPrefix"], true),
                    LastBillDate = bllBase.DateTime(dr["dBillDate"]),
                    LastExasDate = bllBase.DateTime(dr["dExAsDate"])

                }).ToList();
            }
            finally
            {
            }
            return vBillPrefixEntity;
        }





        /// <summary>
        /// Maps journal voucher rows into entries holding the voucher text, its date and its
        /// numeric part from ncJVNumber.
        /// </summary>
        public static List<JVNumberEntry> FillJvNumber(DataTable dt)
        {
            List<JVNumberEntry> JVNumberEntry = null;
            try
            {
                JVNumberEntry = dt.Rows.Cast<DataRow>().Select(dr => new JVNumberEntry()
                {
                    JVNumber = bllBase.String(dr["cJVNumber"], true),
                    JVDate = bllBase.DateTime(dr["dJVDate"]),
                    Number = bllBase.Int32(dr["ncJVNumber"]),
                }).ToList();
            }
            finally
            {
            }
            return JVNumberEntry;
        }

        /// <summary>
        /// The filter text is passed to the data layer unchanged.
        /// </summary>
        public clsZipFile getJVDetails(string _FilterCriteria)
        {
            DataTable dt = new dalBillDataGeneration(CurrUserObj).getJVDetails(_FilterCriteria);

            List<JVNumberEntry> JVNumberEntry = bllBillDataGeneration.FillJvNumber(dt);
            return Compressor.Execute<List<JVNumberEntry>>(JVNumberEntry);
        }

        /// <summary>
        /// Returns the raw client list table; getClientInfo runs the same query and maps it into
        /// entities before packing.
        /// </summary>
        public DataTable getClientInfoDataTable(string _Filter, int _AngleSelection)
        {
            // The expression argument maps the length of ccserklflg to a level code: 12 characters
            // give '1', 5 give '2', 3 give '3', and any other length gives an empty string.
            DataTable dt = new dalLDClassLibrary(CurrUserObj).getClientlisttable(_AngleSelection, 0, "", "iif(len(ccserklflg) = 12,'1',iif(len(ccserklflg) = 5,'2',iif(len(ccserklflg) = 3,'3','')))", _Filter, "", ConstAddOn.STR_NARRATIONTABLE, "");
            return dt;
        }


        public clsZipFile getClientInfo(string _Filter, int _AngleSelection)
        {
            DataTable dt = new dalLDClassLibrary(CurrUserObj).getClientlisttable(_AngleSelection, 0, "", "iif(len(ccserklflg) = 12,'1',iif(len(ccserklflg) = 5,'2',iif(len(ccserklflg) = 3,'3','')))", _Filter, "", ConstAddOn.STR_NARRATIONTABLE, "");
            return Compressor.Execute<List<getClientlisttable>>(bllCommon.FillgetClientListTableSC(dt));
        }



        public clsZipFile getBillPrefix(string _MainFilter, string _SubFilter, int _AngleSelection)
        {
            // The main and sub filters are passed through unchanged, with a second argument of 0
            // and an empty third argument.
            DataTable dt = new dalLDClassLibrary(CurrUserObj).getBillprefix(_AngleSelection, 0, "", _MainFilter, _SubFilter);
            return Compressor.Execute<List<BillPrefixEntity>>(bllBillDataGeneration.FillBillPrefix(dt));
        }

        /// <summary>
        /// Runs contract numbering for each settlement row, one data-layer call per row.
        /// </summary>
        public void Execute_ContractNumber(List<BillDataGenerationEntity> _BillDataGenerationEntity)
        {
            // The stable descending sort puts rows with OrderFlag 1 ahead of rows with 0 and keeps
            // the original order within each group; the caller's list itself is left in its
            // original order.
            _BillDataGenerationEntity = _BillDataGenerationEntity.OrderByDescending(j => j.OrderFlag).ToList();
            foreach (BillDataGenerationEntity objBillDataGenerationEntity in _BillDataGenerationEntity)
            {
                string tcErrorMessage = new dalBillDataGeneration(CurrUserObj).Execute_ContractNumber(objBillDataGenerationEntity);
                // A non-blank message stops the loop with an exception unless it starts with "##";
                // such messages are skipped and the next row is processed.
                if (!string.IsNullOrWhiteSpace(tcErrorMessage) && tcErrorMessage.Substring(0, 2) != "##")
                    throw new Exception(tcErrorMessage);
            }
        }

        /// <summary>
        /// Runs the bill procedures for one settlement row, optionally with financial posting, and
        /// returns the data layer's message after any error text has been extracted from it.
        /// </summary>
        public string ExecuteProcedures(BillDataGenerationEntity objBillDataGenerationEntity, bool FinPosting)
        {
            // The user's licence date string is parsed with the en-GB culture, so it is read in
            // day-first order; only the date part is kept for the comparison.
            var cutoffDate = DateTime.Parse(CurrUserObj.dLicencedt, new CultureInfo("en-GB")).Date;
            // A From date later than that cutoff stops the run before any procedure is called; the
            // message is prefixed with "##" like the other data-layer messages in this class.
            if (DateTime.Compare(objBillDataGenerationEntity.FromDate, cutoffDate) > 0)
            {
                throw new Exception("##" + "From Date should be less than or equal to Accounting system date!!!");
            }
                string tcErrorMessage = new dalBillDataGeneration(CurrUserObj).ExecuteProcedures(objBillDataGenerationEntity, FinPosting);

                string _errorMessage = string.Empty;
                // When the helper reports an error, the message it extracts replaces the raw text;
                // otherwise the data layer's message is returned as it came.
                if (ErrorHelper.HasError(tcErrorMessage, out _errorMessage))
                {
                    tcErrorMessage = _errorMessage;
                }
            return tcErrorMessage;
        }


        /// <summary>
        /// Deserializes the caller's settlement list, writes it to the per-firm XML file, and
        /// returns the same list packed again.
        /// </summary>
        public clsZipFile CreateXMLfile(byte[] objByte)
        {
            List<BillDataGenerationEntity> BillDataGenerationEntity = (List<BillDataGenerationEntity>)Serialization.Server.Deserialize(objByte);
            // The file name is built from the same format string and trimmed firm number that
            // getDtFromXml uses, so a list written here is the one read back later.
            string _FileName = string.Format(ConstAddOn.STR_STLTOBILL, CurrUserObj.FirmNumber.Trim());
            XmlFileWriterDefSetting.ListToXml<BillDataGenerationEntity>(BillDataGenerationEntity, _FileName);
            return Compressor.Execute<List<BillDataGenerationEntity>>(BillDataGenerationEntity);
        }

        /// <summary>
        /// Reads the saved settlement table for the current firm, returning null when the settings
        /// folder or the file does not exist.
        /// </summary>
        public DataTable getDtFromXml()
        {
            DataSet ds = new DataSet();
            DataTable dt = null;
            // On the first call the settings folder is created and null is returned without
            // looking for the file, since a new folder cannot yet hold one.
            if (!Directory.Exists(bllBase.getDefSettingPath()))
            {
                Directory.CreateDirectory(bllBase.getDefSettingPath());
                return dt;
            }
            else
            {
                string _FileName = string.Format(ConstAddOn.STR_STLTOBILL, CurrUserObj.FirmNumber.Trim());
                // The folder path and file name are joined by plain concatenation, so the settings
                // path is expected to end with a separator.
                string strFullFilePath = string.Format(@"{0}{1}", bllBase.getDefSettingPath(), _FileName);
                if (File.Exists(strFullFilePath))
                    ds.ReadXml(strFullFilePath);
                else
                    return dt;
                // The DataSet indexer returns null when no table has this name, so a file without
                // that table also gives null.
                return ds.Tables["ListBillDataGenerationEntity"];
            }
        }
        /// <summary>
        /// Loads the saved selections for the current firm and returns them packed; when nothing is
        /// saved the packed value comes from a null list.
        /// </summary>
        public clsZipFile getSavedSettlements()
        {

            DataTable dt = null;
            dt = getDtFromXml();
            return Compressor.Execute<List<BillDataGenerationEntity>>(FillSavedData(dt));
        }

        /// <summary>
        /// Rebuilds entities from a table read back from the saved XML file; a null table gives a
        /// null list rather than an empty one.
        /// </summary>
        public static List<BillDataGenerationEntity> FillSavedData(DataTable vDataTable)
        {
            List<BillDataGenerationEntity> objList = null;
            try
            {
                if (vDataTable != null)
                {
                    // Every column named here must exist in the table; only ProceeGlobalBillData
                    // is optional and defaults to false, while BillDataOption and OptionSelect are
                    // read through BLLConverter helpers instead of Convert.
                    objList = vDataTable.Rows.Cast<DataRow>().Select(dr => new BillDataGenerationEntity()
                    {
                        PostingEnable1 = Convert.ToBoolean(dr["PostingEnable1"]),
                        SubscriptionEnable1 = Convert.ToBoolean(dr["SubscriptionEnable1"]),
                        FinPostingEnable1 = Convert.ToBoolean(dr["FinPostingEnable1"]),
                        EnableProsFees = Convert.ToBoolean(dr["EnableProsFees"]),
                        EnableChgOrderBrokProsFees = Convert.ToBoolean(dr["EnableChgOrderBrokProsFees"]),
                        EnableChargeMinProsFees = Convert.ToBoolean(dr["EnableChargeMinProsFees"]),
                        EnableRunDelBrok = Convert.ToBoolean(dr["EnableRunDelBrok"]),
                        EnableRunOptWriteBrok = Convert.ToBoolean(dr["EnableRunOptWriteBrok"]),
                        EnableRunCarryForBrok = Convert.ToBoolean(dr["EnableRunCarryForBrok"]),
                        EnableOptionPreCheck = Convert.ToBoolean(dr["EnableOptionPreCheck"]),
                        EnableBillDataOption = Convert.ToBoolean(dr["EnableBillDataOption"]),
                        RunDelBrok = Convert.ToBoolean(dr["RunDelBrok"]),
                        RunCarryForBrok = Convert.ToBoolean(dr["RunCarryForBrok"]),
                        RunTurnBrok = Convert.ToBoolean(dr["RunTurnBrok"]),
                        RunOptWriteBrok = Convert.ToBoolean(dr["RunOptWriteBrok"]),
                        EnableNewGuideLines = Convert.ToBoolean(dr["EnableNewGuideLines"]),
                        EnableRunOneSideBrok = Convert.ToBoolean(dr["EnableRunOneSideBrok"]),
                        EnableRunMinBrok = Convert.ToBoolean(dr["EnableRunMinBrok"]),
                        EnableIgnoreSEBIRule = Convert.ToBoolean(dr["EnableIgnoreSEBIRule"]),
                        EnableMinBrokScripLevel = Convert.ToBoolean(dr["EnableMinBrokScripLevel"]),
                        EnableIncludeBF = Convert.ToBoolean(dr["EnableIncludeBF"]),
                        EnableApplyMarket = Convert.ToBoolean(dr["EnableApplyMarket"]),
                        EnableDelBrokIgnoreScrip = Convert.ToBoolean(dr["EnableDelBrokIgnoreScrip"]),
                        EnableGenComContNo = Convert.ToBoolean(dr["EnableGenComContNo"]),
                        EnableIncAucContGen = Convert.ToBoolean(dr["EnableIncAucContGen"]),
                        DelBrokIgnoreScripSeperate = Convert.ToBoolean(dr["DelBrokIgnoreScripSeperate"]),
                        ChgOrderBrokProsFees = Convert.ToBoolean(dr["ChgOrderBrokProsFees"]),
                        GenComContNo = Convert.ToBoolean(dr["GenComContNo"]),
                        IncAucContGen = Convert.ToBoolean(dr["IncAucContGen"]),
                        ExchangeName = bllBase.String(dr["ExchangeName"], true),
                        BookType = bllBase.String(dr["BookType"], true),
                        GroupCode = bllBase.String(dr["GroupCode"], true),
                        PostingEnable = Convert.ToBoolean(dr["PostingEnable"]),
                        SubBrokDate = bllBase.DateTime(dr["SubBrokDate"]),
                        SubscriptionDate = bllBase.DateTime(dr["SubscriptionDate"]),
                        ProceeBillData = Convert.ToBoolean(dr["ProceeBillData"]),
                        ProceeGlobalBillData = (dr.Table.Columns.Contains("ProceeGlobalBillData") ? Convert.ToBoolean(dr["ProceeGlobalBillData"]) : false),
                        SubscriptionEnable = Convert.ToBoolean(dr["SubscriptionEnable"]),
                        RunOneSideBrok = Convert.ToBoolean(dr["RunOneSideBrok"]),
                        BillDataOption = BLLConverter.GetBoolean(dr, "BillDataOption"),
                        RunMinBrok = Convert.ToBoolean(dr["RunMinBrok"]),
                        IncludeBF = Convert.ToBoolean(dr["IncludeBF"]),
                        OptionPreCheck = Convert.ToBoolean(dr["OptionPreCheck"]),
                        ApplyMarket = Convert.ToBoolean(dr["ApplyMarket"]),
                        IgnoreSEBIRule = Convert.ToBoolean(dr["IgnoreSEBIRule"]),
                        MinBrokScripLevel = Convert.ToBoolean(dr["MinBrokScripLevel"]),
                        FinPostingEnable = Convert.ToBoolean(dr["FinPostingEnable"]),
                        SeriesCode = bllBase.String(dr["SeriesCode"], true),
                        Number = bllBase.Int32(dr["Number"]),
                        ChargeMinProsFees = Convert.ToBoolean(dr["ChargeMinProsFees"]),
                        UseSelectedSeries = Convert.ToBoolean(dr["UseSelectedSeries"]),
                        RegSubBrokOnly = Convert.ToBoolean(dr["RegSubBrokOnly"]),
                        SubscriptionSeriesCode = Convert.ToString(dr["SubscriptionSeriesCode"]),
                        NewGuidLines = Convert.ToBoolean(dr["NewGuidLines"]),
                        SubscriptionCode = Convert.ToString(dr["SubscriptionCode"]),
                        SubNARRATION1 = Convert.ToString(dr["SubNARRATION1"]),
                        SubNARRATION2 = Convert.ToString(dr["SubNARRATION2"]),
                        SubNARRATION3 = Convert.ToString(dr["SubNARRATION3"]),
                        SubNARRATION4 = Convert.ToString(dr["SubNARRATION4"]),
                        Narration1 = Convert.ToString(dr["Narration1"]),
                        Narration2 = Convert.ToString(dr["Narration2"]),
                        Narration3 = Convert.ToString(dr["Narration3"]),
                        Narration4 = Convert.ToString(dr["Narration4"]),
                        LevelCode1 = Convert.ToString(dr["LevelCode1"]),
                        LevelCode2 = Convert.ToString(dr["LevelCode2"]),
                        LevelCode3 = Convert.ToString(dr["LevelCode3"]),
                        LevelCode4 = Convert.ToString(dr["LevelCode4"]),
                        LevelName1 = Convert.ToString(dr["LevelName1"]),
                        LevelName2 = Convert.ToString(dr["LevelName2"]),
                        LevelName3 = Convert.ToString(dr["LevelName3"]),
                        LevelName4 = Convert.ToString(dr["LevelName4"]),
                        SubBrokNarration = Convert.ToString(dr["SubBrokNarration"]),
                        SubscriptionSeriesName = Convert.ToString(dr["SubscriptionSeriesName"]),
                        OptionSelect = BLLConverter.GetString(dr, "OptionSelect")
                    }).ToList();
                }
            }
            finally
            {
            }
            // Returns null when no table was given, otherwise one entity per saved row in table
            // order.
            return objList;

        }

    }
}
