/*
 * Builds brokerage reports for the current user and returns them as a compressed package.
 * getBrokerage picks one data-access query from the report type, may re-sort the result by a
 * column chosen from the output code, and maps the rows into typed lists with one of the static
 * Fill methods. The results go into six packed slots, and only the slot for that report type is
 * filled. The report table is also written beside the package as an XML file with its schema.
 * getBrokerageDetails follows the same pack-and-write steps for the master lists a caller needs to
 * fill its report filters.
 */
using BLL;
using DAL;
using Model;
using Reports;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BLL
{
    public partial class BLLClientwiszalriFenage : BllDisposable
    {
        /// <summary>
        /// The user object given here is the only state the class keeps, and every data-access
        /// object it creates receives it.
        /// </summary>
        public BLLClientwiszalriFenage(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        /// <summary>
        /// Set only by the constructor and passed to each DAL constructor, so all queries run for
        /// the same user.
        /// </summary>
        private modUser CurrUserObj { get; set; }

        /// <summary>
        /// Returns the package made by Compressor.Execute. OptType selects the query and the
        /// mapper: LEV, CLI, DETAILS, REFUND, GROSS, REFUND1, SCR, TER, SUBBROKER or BDW. For SCR,
        /// TER, SUBBROKER and BDW, lcReportOutput selects the sort column. The optional client-name
        /// range reaches the DAL only in GROSS mode. Every other mode passes OptType and an empty
        /// string in those two argument positions.
        /// </summary>
        public Model.clsZipFile getBrokerage(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndSettlement, DateTime tdStartdate, DateTime tdEnddate
                                                           , int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring
                                                           , string tcSubstring, string tcTransactiontype, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter
                                                           , int tnEntirebranch, string tcBranchfilter, string lcFirmFilter, int tnEntireproduct, string tcProductfilter, string lcReportOutput, string OptType
                                                           , string tcStartclientname = "", string tcEndclientname = "")
        {
            try
            {
                DataTable dtTrades = new DataTable();

                List<Model.getClientBrokerage> _SumOfObjectBrok = new List<getClientBrokerage>();
                List<Model.getClientBrokerage> _SumOfObjectTer = new List<getClientBrokerage>();
                List<Model.getClientBrokerage> _SumOfObjectSpc = new List<getClientBrokerage>();
                List<Model.getClientBrokerage> _SumOfObjectSett = new List<getClientBrokerage>();
                List<Model.getClientBrokerage> _SumOfObjectDaily = new List<getClientBrokerage>();
                List<Model.LevelBrokSC> _SumOfObjectLeveBrok = new List<LevelBrokSC>();
                // Only the first code after splitting on '|' reaches the DAL. A string with no '|'
                // goes through whole, and an empty string gives a single empty code.
                string[] bookTypeCodes = tcBooktypecode.Split('|');
                string fileName = bllBase.getFileName();
                DataTable dtReport = new DataTable();
                // In LEV mode the view has no sort set here, so ToTable copies the rows in the
                // order the DAL returned them into a separate table.
                if (OptType == "LEV")
                {
                    dtTrades = new DAL.DALGetBrokerage(CurrUserObj)
                        .getBrokerage(tnEntireexchange, tcExchangecode, tnEntirebooktype, bookTypeCodes[0], tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate
                                                                  , tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring
                                                                  , tcSubstring, tcTransactiontype, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter
                                                                  , tnEntirebranch, tcBranchfilter, lcFirmFilter, tnEntireproduct, tcProductfilter, OptType, "");
                    // ToTable builds a new table from the view's rows, so dtReport is a copy and
                    // does not share rows with dtTrades.
                    dtReport = dtTrades.DefaultView.ToTable();
                    _SumOfObjectLeveBrok = FillLeveleBrok(dtReport);
                }

                // All five modes in this group fill the first packed slot, _SumOfObjectBrok. The
                // modes differ only in the mapper they use and, for GROSS, in the query.
                if (OptType == "CLI" || OptType == "REFUND" || OptType == "GROSS" || OptType == "REFUND1" || OptType == "DETAILS")
                {

                    // GROSS calls a different DAL method, and it is the only call that receives
                    // the start and end client names.
                    if (OptType == "GROSS")
                        dtTrades = new DAL.DALGetBrokerage(CurrUserObj)
                            .getSubbrokerGrossRefundcompare(tnEntireexchange, tcExchangecode, tnEntirebooktype, bookTypeCodes[0], tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate
                                                                  , tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring
                                                                  , tcSubstring, tcTransactiontype, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter
                                                                  , tnEntirebranch, tcBranchfilter, lcFirmFilter, tnEntireproduct, tcProductfilter, tcStartclientname, tcEndclientname);
                    else
                        dtTrades = new DAL.DALGetBrokerage(CurrUserObj)
                            .getBrokerage(tnEntireexchange, tcExchangecode, tnEntirebooktype, bookTypeCodes[0], tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate
                                                                  , tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring
                                                                  , tcSubstring, tcTransactiontype, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter
                                                                  , tnEntirebranch, tcBranchfilter, lcFirmFilter, tnEntireproduct, tcProductfilter, OptType, "");
                    // No sort or copy is made in this group, so the mappers read the DAL table
                    // directly, in its own row order.
                    dtReport = dtTrades;
                    // Each OptType value matches at most one of these checks, so at most one
                    // mapper runs. CLI and DETAILS read the same columns, but DETAILS uses the
                    // shorter mapping, without the fee, forwarding and contact fields.
                    if (OptType == "CLI")
                    {
                        _SumOfObjectBrok = FillClientWiseBrok(dtReport);
                    }
                    if (OptType == "DETAILS")
                    {
                        _SumOfObjectBrok = FillClientWiseBrokCustom(dtReport);
                    }
                    if (OptType == "REFUND")
                    {
                        _SumOfObjectBrok = FillRefundBrok(dtReport);
                    }
                    if (OptType == "GROSS")
                    {
                        _SumOfObjectBrok = FillGrossRefund(dtReport);
                    }
                    if (OptType == "REFUND1")
                    {
                        _SumOfObjectBrok = FillRefundBrokClientDetails(dtReport);
                    }
                }

                if (OptType == "SCR")
                {

                    dtTrades = new DAL.DALGetBrokerage(CurrUserObj)
                        .getBrokerage(tnEntireexchange, tcExchangecode, tnEntirebooktype, bookTypeCodes[0], tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate
                                                                  , tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring
                                                                  , tcSubstring, tcTransactiontype, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter
                                                                  , tnEntirebranch, tcBranchfilter, lcFirmFilter, tnEntireproduct, tcProductfilter, OptType, "");
                    // Only BRO and BROPCT change the order. Any other output code keeps whatever
                    // sort the view already has.
                    if (lcReportOutput == "BRO")
                    {
                        dtTrades.DefaultView.Sort = "YDBROK";
                    }
                    if (lcReportOutput == "BROPCT")
                    {
                        dtTrades.DefaultView.Sort = "YDBROKPCT";
                    }


                    // The sorted view is copied so that FillScripWiseBrok sees the rows in the
                    // chosen order, and the XML file holds them in that order too.
                    dtReport = dtTrades.DefaultView.ToTable();
                    _SumOfObjectSpc = FillScripWiseBrok(dtReport);
                }
                if (OptType == "TER")
                {
                    dtTrades = new DAL.DALGetBrokerage(CurrUserObj)
                        .getBrokerage(tnEntireexchange, tcExchangecode, tnEntirebooktype, bookTypeCodes[0], tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate
                                                                  , tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring
                                                                  , tcSubstring, tcTransactiontype, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter
                                                                  , tnEntirebranch, tcBranchfilter, lcFirmFilter, tnEntireproduct, tcProductfilter, OptType, "");

                    // YDPARTY is the default sort for TER. The two if/else chains below run one
                    // after the other, so a match in the second chain overrides the first. For
                    // example, "BROPCT" leaves YDPARTY after the first chain, then the second
                    // chain sets YDBROKPCT.
                    dtTrades.DefaultView.Sort = "YDPARTY";
                    if (lcReportOutput == "BRO")
                    {
                        dtTrades.DefaultView.Sort = "YDBROK";
                    }
                    else if (lcReportOutput == "TER")
                    {
                        dtTrades.DefaultView.Sort = "YDPARTY";
                    }

                    if (lcReportOutput == "BROPCT")
                    {
                        dtTrades.DefaultView.Sort = "YDBROKPCT";
                    }
                    else if (lcReportOutput == "TBROCT")
                    {
                        dtTrades.DefaultView.Sort = "YDPARTYPCT";
                    }

                    dtReport = dtTrades.DefaultView.ToTable();
                    // FillTerminalWiseBrok re-orders its output by terminal id. The sort chosen
                    // above therefore only decides the order of rows that share a terminal id.
                    _SumOfObjectTer = FillTerminalWiseBrok(dtReport);
                }

                if (OptType == "SUBBROKER")
                {
                    dtTrades = new DAL.DALGetBrokerage(CurrUserObj)
                        .getBrokerage(tnEntireexchange, tcExchangecode, tnEntirebooktype, bookTypeCodes[0], tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate
                                                                  , tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring
                                                                  , tcSubstring, tcTransactiontype, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter
                                                                  , tnEntirebranch, tcBranchfilter, lcFirmFilter, tnEntireproduct, tcProductfilter, OptType, "");

                    // SETTNO is the default sort for SUBBROKER. Each of the following chains can
                    // overwrite Sort, so the last chain that matches lcReportOutput wins. If no
                    // code matches, the default stays.
                    dtTrades.DefaultView.Sort = "SETTNO";
                    if (lcReportOutput == "BRO")
                    {
                        dtTrades.DefaultView.Sort = "YDBROK";
                    }
                    else if (lcReportOutput == "SCRIPNAME")
                    {
                        dtTrades.DefaultView.Sort = "SETTNO";
                    }

                    // These output codes and sort columns are read from StringTable by number.
                    // They are compared as plain strings, just like the literal codes around them.
                    if (lcReportOutput == StringTable.Get(736486))
                    {
                        dtTrades.DefaultView.Sort = StringTable.Get(736515);
                    }
                    else if (lcReportOutput == StringTable.Get(736576))
                    {
                        dtTrades.DefaultView.Sort = StringTable.Get(736603);
                    }

                    if (lcReportOutput == StringTable.Get(736654))
                    {
                        dtTrades.DefaultView.Sort = StringTable.Get(736679);
                    }
                    else if (lcReportOutput == StringTable.Get(736738))
                    {
                        dtTrades.DefaultView.Sort = StringTable.Get(736761);
                    }

                    if (lcReportOutput == "BROPCT")
                    {
                        dtTrades.DefaultView.Sort = "YDBROKPCT";
                    }
                    else if (lcReportOutput == "TBROCT")
                    {
                        dtTrades.DefaultView.Sort = "YDPARTYPCT";
                    }

                    if (lcReportOutput == StringTable.Get(736839))
                    {
                        dtTrades.DefaultView.Sort = StringTable.Get(736860);
                    }
                    else if (lcReportOutput == StringTable.Get(736885))
                    {
                        dtTrades.DefaultView.Sort = StringTable.Get(736904);
                    }

                    if (lcReportOutput == StringTable.Get(736919))
                    {
                        dtTrades.DefaultView.Sort = StringTable.Get(736934);
                    }
                    else if (lcReportOutput == StringTable.Get(736959))
                    {
                        dtTrades.DefaultView.Sort = StringTable.Get(736972);
                    }

                    dtReport = dtTrades.DefaultView.ToTable();
                    _SumOfObjectSett = FillSettlementWiseBrok(dtReport);
                }

                if (OptType == "BDW")
                {
                    dtTrades = new DAL.DALGetBrokerage(CurrUserObj)
                        .getBrokerage(tnEntireexchange, tcExchangecode, tnEntirebooktype, bookTypeCodes[0], tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate
                                                                  , tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring
                                                                  , tcSubstring, tcTransactiontype, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter
                                                                  , tnEntirebranch, tcBranchfilter, lcFirmFilter, tnEntireproduct, tcProductfilter, OptType, "");

                    // BDW uses its own short codes, "BR" and "S", for brokerage and settlement
                    // order. BROPCT and TBROCT are the same codes as in the other modes, and as
                    // above the later chain overrides the earlier one.
                    dtTrades.DefaultView.Sort = "SETTNO";
                    if (lcReportOutput == "BR")
                    {
                        dtTrades.DefaultView.Sort = "YDBROK";
                    }
                    else if (lcReportOutput == "S")
                    {
                        dtTrades.DefaultView.Sort = "SETTNO";
                    }

                    if (lcReportOutput == "BROPCT")
                    {
                        dtTrades.DefaultView.Sort = "YDBROKPCT";
                    }
                    else if (lcReportOutput == "TBROCT")
                    {
                        dtTrades.DefaultView.Sort = "YDPARTYPCT";
                    }

                    dtReport = dtTrades.DefaultView.ToTable();
                    // The daily mapper keeps the row order of the sorted copy and does not sort
                    // again.
                    _SumOfObjectDaily = FillDailyWiseBrok(dtReport);
                }
                // If OptType matches no branch, dtReport is still the empty table made above.
                // The XML dump and the schema copy then hold no rows, and all six packed lists are
                // empty.
                XmlFileWriter.DataTableToXml(dtReport, "/getBrokerage.xml", true);

                List<ListContainer> lstcon = new List<ListContainer>();
                // The six lists are passed by position in a fixed order: client-wise, terminal,
                // scrip, settlement, daily, then level. Only the slot for the current OptType can
                // hold rows. Changing this order changes which slot each list lands in.
                lstcon = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(_SumOfObjectBrok, ""), Compressor.ExeByte(_SumOfObjectTer, ""), Compressor.ExeByte(_SumOfObjectSpc, ""), Compressor.ExeByte(_SumOfObjectSett, ""), Compressor.ExeByte(_SumOfObjectDaily, ""), Compressor.ExeByte(_SumOfObjectLeveBrok, "") });
                Model.clsZipFile lclsZipFile = new Model.clsZipFile();
                // The returned package's ZipName is also used below to name the XML file written
                // beside it.
                lclsZipFile = Compressor.Execute(lstcon, true, false, "");
                // DataTable.WriteXml throws when the table has no name. The empty table created
                // for an unmatched OptType has none, so the name is set on every path.
                dtReport.TableName = "LDDATA";
                // The XML file is named from ZipName up to its first '.', plus ".xyz", inside the
                // download folder. For example, "a1.b.zip" gives "a1.xyz". If ZipName has no '.',
                // IndexOf returns -1 and Remove throws. WriteSchema stores the column definitions
                // with the rows, so a reader can rebuild the column types.
                dtReport.WriteXml(bllBase.getDownloadPath("", false) + lclsZipFile.ZipName.Remove(lclsZipFile.ZipName.IndexOf('.')) + ".xyz", XmlWriteMode.WriteSchema);
                return lclsZipFile;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Rounds by formatting with a fixed number of decimals, then converting the text back with
        /// bllBase.Double. For example, 3.14159 with Digit 2 formats as "3.14" and gives back 3.14.
        /// </summary>
        public static double FormatNumber(double value, int Digit)
        {
            return bllBase.Double(value.ToString("f" + Digit));
        }

        /// <summary>
        /// Maps each row to one item, in row order. Every column read with a plain indexer must
        /// exist, or the lookup throws. DESCRIPTION, MOBILE_NO and EMAIL_ID are checked first and
        /// become "" when the table lacks them. The two derived rates guard against division by
        /// zero. For example, YDBROK 500 with YDLOTS 20 gives 25 per lot. YDBROK 1500 with
        /// YDTURNOVER 3,000,000 gives 0.0005 × 10,000,000 = 5000 per crore. Zero or negative lots
        /// or turnover give 0.
        /// </summary>
        public static List<getClientBrokerage> FillClientWiseBrok(DataTable loDataTable)
        {
            List<getClientBrokerage> _obj = new List<getClientBrokerage>();
            try
            {
                _obj = loDataTable.Rows.Cast<DataRow>().Select(row => new getClientBrokerage
                {
                    FIRMNO = bllBase.Long(row["FIRMNO"]),
                    PARTY = Convert.ToString(row["PARTY"]),
                    Clientname = GetClientname(row["Clientname"], row["PARTY"]),
                    YDBROK = bllBase.Double(row["YDBROK"]),
                    YDBROKPCT = Math.Round(bllBase.Double(row["YDBROKPCT"]), 5),
                    SUBBROKPCT = Math.Round(bllBase.Double(row["SUBBROKPCT"]), 5),
                    YDTOTDUTY = bllBase.Double(row["YDTOTDUTY"]),
                    YDGROSSVALUE = bllBase.Double(row["YDGROSSVALUE"]),
                    YDTURNOVER = bllBase.Double(row["YDTURNOVER"]),
                    YDLOTS = bllBase.Double(row["YDLOTS"]),
                    YDBROKPLOTS = bllBase.Double(row["YDLOTS"]) > 0 ? (bllBase.Double(row["YDBROK"]) / bllBase.Double(row["YDLOTS"])) : 0,
                    YDBROKPCRORE = bllBase.Double(row["YDTURNOVER"]) > 0 ? ((bllBase.Double(row["YDBROK"]) / bllBase.Double(row["YDTURNOVER"])) * 10000000) : 0,
                    YDDALY = !String.IsNullOrEmpty(Convert.ToString(row["YDDALY"])) ? Convert.ToString(row["YDDALY"]) : "",
                    TRADEDATE = bllBase.Date(row["TRADEDATE"]),
                    LEVEL1CODE = !String.IsNullOrEmpty(Convert.ToString(row["LEVEL1CODE"])) ? Convert.ToString(row["LEVEL1CODE"]) : "",
                    LEVEL2CODE = !String.IsNullOrEmpty(Convert.ToString(row["LEVEL2CODE"])) ? Convert.ToString(row["LEVEL2CODE"]) : "",
                    FILLEDBRKPCT = bllBase.Double(row["FILLEDBRKPCT"]),
                    FERWDBRKPCT = bllBase.Double(row["FERWDBRKPCT"]),
                    FRWDBRKPCT = bllBase.Double(row["FRWDBRKPCT"]),
                    UNSETTLEBAL = bllBase.Double(row["UNSETTLEBAL"]),
                    BRKFRWFLOW = bllBase.Double(row["BRKFRWFLOW"]),
                    SCALENO = bllBase.Int(row["SCALENO"]),
                    BRKFRWDET = Convert.ToString(row["BRKFRWDET"]),
                    DESCRIPTION = row.Table.Columns.Contains("DESCRIPTION") ? Convert.ToString(row["DESCRIPTION"]) : "",
                    MOBILE_NO = row.Table.Columns.Contains("MOBILE_NO") ? Convert.ToString(row["MOBILE_NO"]) : "",
                    EMAIL_ID = row.Table.Columns.Contains("EMAIL_ID") ? Convert.ToString(row["EMAIL_ID"]) : "",
                    PlatFee_Rate = bllBase.Double(row["PlatFee_Rate"]),
                    PlatFee_Trades = bllBase.Double(row["PlatFee_Trades"]),
                    PlatFee_Amt = bllBase.Double(row["PlatFee_Amt"]),
                }).ToList();
            }
            finally
            {
            }
            return _obj;
        }

        /// <summary>
        /// Uses the same mapping and derived rates as FillClientWiseBrok, but without the
        /// platform-fee, forwarding, unsettled-balance and contact fields. DESCRIPTION is the only
        /// optional column, so the query for this mode needs fewer columns.
        /// </summary>
        public static List<getClientBrokerage> FillClientWiseBrokCustom(DataTable loDataTable)
        {
            List<getClientBrokerage> _obj = new List<getClientBrokerage>();
            try
            {
                _obj = loDataTable.Rows.Cast<DataRow>().Select(row => new getClientBrokerage
                {
                    FIRMNO = bllBase.Long(row["FIRMNO"]),
                    PARTY = Convert.ToString(row["PARTY"]),
                    Clientname = GetClientname(row["Clientname"], row["PARTY"]),
                    YDBROK = bllBase.Double(row["YDBROK"]),
                    YDBROKPCT = Math.Round(bllBase.Double(row["YDBROKPCT"]), 5),
                    SUBBROKPCT = Math.Round(bllBase.Double(row["SUBBROKPCT"]), 5),
                    YDTOTDUTY = bllBase.Double(row["YDTOTDUTY"]),
                    YDGROSSVALUE = bllBase.Double(row["YDGROSSVALUE"]),
                    YDTURNOVER = bllBase.Double(row["YDTURNOVER"]),
                    YDLOTS = bllBase.Double(row["YDLOTS"]),
                    YDBROKPLOTS = bllBase.Double(row["YDLOTS"]) > 0 ? (bllBase.Double(row["YDBROK"]) / bllBase.Double(row["YDLOTS"])) : 0,
                    YDBROKPCRORE = bllBase.Double(row["YDTURNOVER"]) > 0 ? ((bllBase.Double(row["YDBROK"]) / bllBase.Double(row["YDTURNOVER"])) * 10000000) : 0,
                    YDDALY = !String.IsNullOrEmpty(Convert.ToString(row["YDDALY"])) ? Convert.ToString(row["YDDALY"]) : "",
                    TRADEDATE = bllBase.Date(row["TRADEDATE"]),
                    LEVEL1CODE = !String.IsNullOrEmpty(Convert.ToString(row["LEVEL1CODE"])) ? Convert.ToString(row["LEVEL1CODE"]) : "",
                    LEVEL2CODE = !String.IsNullOrEmpty(Convert.ToString(row["LEVEL2CODE"])) ? Convert.ToString(row["LEVEL2CODE"]) : "",
                    SCALENO = bllBase.Int(row["SCALENO"]),
                    DESCRIPTION = row.Table.Columns.Contains("DESCRIPTION") ? Convert.ToString(row["DESCRIPTION"]) : ""
                }).ToList();
            }
            finally
            {
            }
            return _obj;
        }

        /// <summary>
        /// Maps rows to level items. Only the per-lot rate is derived here (YDBROK / YDLOTS, or 0
        /// when YDLOTS is not positive). The other amounts are copied as read.
        /// </summary>
        public static List<LevelBrokSC> FillLeveleBrok(DataTable loDataTable)
        {
            List<LevelBrokSC> _obj = new List<LevelBrokSC>();
            try
            {
                _obj = loDataTable.Rows.Cast<DataRow>().Select(row => new LevelBrokSC
                {
                    YDEXCD = bllBase.Double(row["YDEXCD"]),
                    YDBOOK = Convert.ToString(row["YDBOOK"]),
                    YDSETTNO = bllBase.Int(row["YDSETTNO"]),
                    YDSETTTYPE = Convert.ToString(row["YDSETTTYPE"]),
                    YDTOTDUTY = bllBase.Double(row["YDTOTDUTY"]),
                    YDBROK = bllBase.Double(row["YDBROK"]),
                    YDSERTAX = bllBase.Double(row["YDSERTAX"]),
                    YDGROSSVALUE = bllBase.Double(row["YDGROSSVALUE"]),
                    YDTURNOVER = bllBase.Double(row["YDTURNOVER"]),
                    YDLOTS = bllBase.Double(row["YDLOTS"]),
                    YDBROKPLOTS = bllBase.Double(row["YDLOTS"]) > 0 ? (bllBase.Double(row["YDBROK"]) / bllBase.Double(row["YDLOTS"])) : 0,
                    YDEXCSTTAX = bllBase.Double(row["YDEXCSTTAX"]),
                    YDEDUCTIONS = bllBase.Double(row["YDEDUCTIONS"]),
                    YDNETAMOU = bllBase.Double(row["YDNETAMOU"]),
                    YDSUBBROKMAX = bllBase.Double(row["YDSUBBROKMAX"]),
                    YDSUBBROKMIN = bllBase.Double(row["YDSUBBROKMIN"]),
                    BROKAMT = bllBase.Double(row["BROKAMT"]),
                    BROKAMTTYPE = Convert.ToString(row["BROKAMTTYPE"]),
                    SCALENO = bllBase.Int(row["SCALENO"]),

                }).ToList();
            }
            finally
            {
            }
            return _obj;
        }

        /// <summary>
        /// Unlike the client-wise mappers, this takes YDBROKPLOTS and YDBROKPCRORE ready-made from
        /// the row instead of computing them. The output follows the row order of the sorted table
        /// passed in.
        /// </summary>
        public static List<getClientBrokerage> FillScripWiseBrok(DataTable loDataTable)
        {
            List<getClientBrokerage> _obj = new List<getClientBrokerage>();
            try
            {
                _obj = loDataTable.Rows.Cast<DataRow>().Select(row => new getClientBrokerage
                {
                    YDBROK = bllBase.Double(row["YDBROK"]),
                    YDBROKPCT = Math.Round(bllBase.Double(row["YDBROKPCT"]), 5),
                    YDTOTDUTY = bllBase.Double(row["YDTOTDUTY"]),
                    YDGROSSVALUE = bllBase.Double(row["YDGROSSVALUE"]),
                    YDBROKPLOTS = bllBase.Double(row["YDBROKPLOTS"]),
                    YDBROKPCRORE = bllBase.Double(row["YDBROKPCRORE"]),
                    SETTNO = bllBase.Int(row["SETTNO"]),
                    REMARK = Convert.ToString(row["REMARK"]),
                    BSESYMB = Convert.ToString(row["BSESYMB"]),
                    NSESYMB = Convert.ToString(row["NSESYMB"]),
                    SYMBOLTYPE = Convert.ToString(row["SYMBOLTYPE"]),
                    CLIENTNAME = Convert.ToString(row["CLIENTNAME"]),
                    ISIN = Convert.ToString(row["ISIN"]),
                    IDD = Convert.ToString(row["IDD"]),
                    BACKOFFICECODE = Convert.ToString(row["BACKOFFICECODE"]),
                    SUBBROKPCT = Math.Round(bllBase.Double(row["SUBBROKPCT"]), 5),
                }).ToList();
            }
            finally
            {
            }
            return _obj;
        }

        /// <summary>
        /// Maps rows, then orders them by YDTERMINALID. LINQ's OrderBy is stable, so rows with
        /// equal terminal ids keep the order of the incoming table. For example, with the view
        /// sorted by YDBROK, two rows for terminal "T1" stay in brokerage order under that id.
        /// </summary>
        public static List<getClientBrokerage> FillTerminalWiseBrok(DataTable loDataTable)
        {
            List<getClientBrokerage> _obj = new List<getClientBrokerage>();
            try
            {
                _obj = loDataTable.Rows.Cast<DataRow>().Select(row => new getClientBrokerage
                {
                    IDD = Convert.ToString(row["IDD"]),
                    YDCONTRACTNO = bllBase.Int(row["YDCONTRACTNO"]),
                    YDBOOK = Convert.ToString(row["YDBOOK"]),
                    YDEXCD = bllBase.Double(row["YDEXCD"]),
                    YDSERIES = Convert.ToString(row["YDSERIES"]),
                    YDDEALER = Convert.ToString(row["YDDEALER"]),
                    YDBROKDESCR = Convert.ToString(row["YDBROKDESCR"]),
                    PARTY = Convert.ToString(row["PARTY"]),
                    YDPARTYPCT = Math.Round(bllBase.Double(row["YDPARTYPCT"]), 5),

                    YDBROK = bllBase.Double(row["YDBROK"]),
                    YDBROKPCT = Math.Round(bllBase.Double(row["YDBROKPCT"]), 5),
                    YDTOTDUTY = bllBase.Double(row["YDTOTDUTY"]),
                    YDGROSSVALUE = bllBase.Double(row["YDGROSSVALUE"]),
                    YDBROKPLOTS = bllBase.Double(row["YDBROKPLOTS"]),
                    YDBROKPCRORE = bllBase.Double(row["YDBROKPCRORE"]),
                    SETTNO = bllBase.Int(row["SETTNO"]),
                    REMARK = Convert.ToString(row["REMARK"]),
                    BSESYMB = Convert.ToString(row["BSESYMB"]),
                    NSESYMB = Convert.ToString(row["NSESYMB"]),
                    SYMBOLTYPE = Convert.ToString(row["SYMBOLTYPE"]),
                    CLIENTNAME = Convert.ToString(row["CLIENTNAME"]),
                    BACKOFFICECODE = Convert.ToString(row["BACKOFFICECODE"]),
                    SUBBROKPCT = Math.Round(bllBase.Double(row["SUBBROKPCT"]), 5),
                    YDTERMINALID = Convert.ToString(row["YDTERMINALID"]),
                    YDSPCLINSTYPE = Convert.ToString(row["YDSPCLINSTYPE"]),
                    YDSTRIKEPRICE = bllBase.Double(row["YDSTRIKEPRICE"]),
                    YDOPTTYPE = Convert.ToString(row["YDOPTTYPE"]),
                    YDMATURITY = bllBase.Date(row["YDMATURITY"]),

                    ISIN = Convert.ToString(row["ISIN"]),
                    YDSCRIPNARRATION = Convert.ToString(row["YDSCRIPNARRATION"]),
                    YDSCRIPGRP = Convert.ToString(row["YDSCRIPGRP"]),
                    YDINSTYPE = Convert.ToString(row["YDINSTYPE"]),
                    YDSECCD = bllBase.Long(row["YDSECCD"]),
                    YDDATE = bllBase.Date(row["YDDATE"])

                }).OrderBy(item => item.YDTERMINALID).ToList();
            }
            finally
            {
            }
            return _obj;
        }

        /// <summary>
        /// Settlement-wise mapping. The precomputed rates are read from the row, the percentages
        /// are rounded to 5 decimals, and the incoming sort order is kept.
        /// </summary>
        public static List<getClientBrokerage> FillSettlementWiseBrok(DataTable loDataTable)
        {
            List<getClientBrokerage> _obj = new List<getClientBrokerage>();
            try
            {
                _obj = loDataTable.Rows.Cast<DataRow>().Select(row => new getClientBrokerage
                {
                    YDROWNO = bllBase.Int(row["YDROWNO"]),
                    SETTYPE = Convert.ToString(row["SETTYPE"]),
                    SETTNO = bllBase.Int(row["SETTNO"]),
                    YDBROK = bllBase.Double(row["YDBROK"]),
                    YDBROKPCT = Math.Round(bllBase.Double(row["YDBROKPCT"]), 5),
                    YDTOTDUTY = bllBase.Double(row["YDTOTDUTY"]),
                    YDGROSSVALUE = bllBase.Double(row["YDGROSSVALUE"]),
                    YDBROKPLOTS = bllBase.Double(row["YDBROKPLOTS"]),
                    YDBROKPCRORE = bllBase.Double(row["YDBROKPCRORE"]),
                    SCALENO = bllBase.Int(row["SCALENO"]),
                    REMARK = Convert.ToString(row["REMARK"]),
                    BSESYMB = Convert.ToString(row["BSESYMB"]),
                    NSESYMB = Convert.ToString(row["NSESYMB"]),
                    SYMBOLTYPE = Convert.ToString(row["SYMBOLTYPE"]),
                    CLIENTNAME = Convert.ToString(row["CLIENTNAME"]),

                    SUBBROKPCT = Math.Round(bllBase.Double(row["SUBBROKPCT"]), 5)
                }).ToList();
            }
            finally
            {
            }
            return _obj;
        }

        /// <summary>
        /// Daily mapping, keyed by YDDATE and YDPARTY per row. The rates are read ready-made and
        /// the order of the incoming table is kept.
        /// </summary>
        public static List<getClientBrokerage> FillDailyWiseBrok(DataTable loDataTable)
        {
            DateTime? res = null;
            List<getClientBrokerage> _obj = new List<getClientBrokerage>();
            try
            {
                _obj = loDataTable.Rows.Cast<DataRow>().Select(row => new getClientBrokerage
                {

                    YDROWNO = bllBase.Int(row["YDROWNO"]),
                    YDDATE = bllBase.Date(row["YDDATE"]),
                    YDPARTY = Convert.ToString(row["YDPARTY"]),
                    CLIENTNAME = Convert.ToString(row["CLIENTNAME"]),
                    YDBROK = bllBase.Double(row["YDBROK"]),
                    YDBROKPCT = Math.Round(bllBase.Double(row["YDBROKPCT"]), 5),
                    YDTOTDUTY = bllBase.Double(row["YDTOTDUTY"]),
                    YDGROSSVALUE = bllBase.Double(row["YDGROSSVALUE"]),
                    YDBROKPLOTS = bllBase.Double(row["YDBROKPLOTS"]),
                    YDBROKPCRORE = bllBase.Double(row["YDBROKPCRORE"]),
                    SCALENO = bllBase.Int(row["SCALENO"]),
                    REMARK = Convert.ToString(row["REMARK"]),
                    BSESYMB = Convert.ToString(row["BSESYMB"]),
                    NSESYMB = Convert.ToString(row["NSESYMB"]),
                    SYMBOLTYPE = Convert.ToString(row["SYMBOLTYPE"]),

                    SUBBROKPCT = Math.Round(bllBase.Double(row["SUBBROKPCT"]), 5)
                }).ToList();
            }
            finally
            {
            }
            return _obj;
        }

        /// <summary>
        /// Loads the master lists: exchanges, book types, products, firms, two branch lists,
        /// regions and zones. It packs them the same way getBrokerage does and writes the last
        /// table it loaded as the XML file beside the package. Each lookup runs with firm number 0
        /// and blank text filters.
        /// </summary>
        public Model.clsZipFile getBrokerageDetails()
        {
            try
            {
                DataTable _dataTable = null;
                DataSet ds = null;
                bllCommon objBLL = new bllCommon();
                int rowtype = 2;
                int IgnoreFirmNo = 0;
                // This one call returns two tables. Table 0 holds exchanges and table 1 holds book
                // types, so the result must contain at least both.
                ds = new DAL.dalLDClassLibrary(CurrUserObj).GetExchangeDetails(IgnoreFirmNo, rowtype);


                List<Model.getExchangemaster> vGetexchange = bllCommon.FillgetExchangemasterSC(ds.Tables[0]);
                List<Model.Booktype> vGetBooktype = bllCommon.FillBooktypeSC(ds.Tables[1]);

                _dataTable = new DAL.dalLDClassLibrary(CurrUserObj).GetProductMaster(rowtype, IgnoreFirmNo, "", "", "");
                List<Model.GetProductMaster> _obj1 = bllCommon.FillGetProductMasterSC(_dataTable);

                _dataTable = new DAL.dalLDClassLibrary(CurrUserObj).GetFirmMaster("");
                List<Model.GetFirmMaster> _obj3 = bllCommon.FillGetFirmMasterSC(_dataTable);

                // The first branch list is loaded with "FIRST" as its last argument. The second
                // load below uses the same branch type and firm number but an empty last argument.
                _dataTable = new DAL.dalLDClassLibrary(CurrUserObj).GetBranchMaster(1, IgnoreFirmNo, "", "", "", "FIRST");
                List<Model.GetBranchMaster> _obj4 = bllCommon.FillGetBranchMasterSC(_dataTable);

                // Re-set to 2, the value rowtype already holds, so the region and zonal lookups
                // use the same row type as the exchange and product lookups.
                rowtype = 2;
                _dataTable = new DAL.dalLDClassLibrary(CurrUserObj).GetRegionmaster(rowtype, IgnoreFirmNo, "", "", "");
                List<Model.GetRegionMaster> _obj5 = bllCommon.FillGetRegionMasterSC(_dataTable);

                _dataTable = new DAL.dalLDClassLibrary(CurrUserObj).GetZonalMaster(rowtype, IgnoreFirmNo, "", "", "");
                List<Model.GetZonalMaster> _obj6 = bllCommon.FillGetZonalMasterSC(_dataTable);

                int branchtype = 1;
                _dataTable = new DAL.dalLDClassLibrary(CurrUserObj).GetBranchMaster(branchtype, 0, "", "", "", "");
                List<Model.GetBranchMaster> _obj7 = bllCommon.FillGetBranchMasterSC(_dataTable);



                List<ListContainer> lstcon = new List<ListContainer>();
                // Eight lists in a fixed slot order: exchanges, book types, products, firms, first
                // branch list, regions, zones, second branch list. Reordering them moves the data
                // between slots.
                lstcon = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(vGetexchange, ""), Compressor.ExeByte(vGetBooktype, ""), Compressor.ExeByte(_obj1, ""), Compressor.ExeByte(_obj3, ""), Compressor.ExeByte(_obj4, ""), Compressor.ExeByte(_obj5, ""), Compressor.ExeByte(_obj6, ""), Compressor.ExeByte(_obj7, "") });
                Model.clsZipFile lclsZipFile = new Model.clsZipFile();
                lclsZipFile = Compressor.Execute(lstcon, true, false, "");
                // At this point _dataTable is the second branch-master table, so that table is
                // what goes into the XML file. The same '.'-based naming as in getBrokerage
                // applies.
                _dataTable.TableName = "LDDATA";
                _dataTable.WriteXml(bllBase.getDownloadPath("", false) + lclsZipFile.ZipName.Remove(lclsZipFile.ZipName.IndexOf('.')) + ".xyz", XmlWriteMode.WriteSchema);
                return lclsZipFile;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
