/*
 * Supports exporting risk-monitor data. An ExportWorkerState pairs a file name with a shared
 * ExportContext. Its WriteTableToFile handler, shaped for a BackgroundWorker DoWork event, saves
 * the context's table as XML with its schema and then drops the table from the holder. Separately,
 * RiskMonitorRowMapper turns one DataRow into a ModelMarRiskMonitor, reading each field by column
 * name. The mapper's Table must be set before MapRowToMonitor runs, because the optional columns
 * are checked against it.
 */
using System.ComponentModel;
using System.Data;
using Model;

namespace BLL
{
    public partial class bllService1 : BllDisposable
    {
        #region RiskMonitor

        /// <summary>
        /// Shared export target: one directory and the holder whose table gets written. Because it
        /// is a class, worker states that share one instance also share the effect of clearing
        /// Holder.Table.
        /// </summary>
        private sealed class ExportContext
        {
            /// <summary>
            /// Joined to the file name by plain string concatenation, so it must end with a
            /// directory separator. Otherwise the file name is glued onto the last folder name.
            /// </summary>
            public string DirectoryPath;
            public DataTableHolder Holder;
        }

        private sealed class ExportWorkerState
        {
            /// <summary>
            /// Base name of the output file, placed between DirectoryPath and the suffix string.
            /// </summary>
            public string FileName;
            public ExportContext Context;

            /// <summary>
            /// sender and e are never read, so the handler works only from Context and FileName.
            /// Exceptions from WriteXml are not caught here; when it runs as a BackgroundWorker
            /// DoWork handler, they surface through the completed event's Error.
            /// </summary>
            internal void WriteTableToFile(object sender, DoWorkEventArgs e)
            {
                // The name is set before writing because WriteXml uses it as the element name for
                // each row. A DataTable without a name cannot be serialized.
                Context.Holder.Table.TableName = Reports.StringTable.Get(38718);

                // Example: DirectoryPath "exports/" and FileName "risk" give "exports/risk"
                // followed by the suffix string. WriteSchema embeds the column definitions, so
                // reading the file back with ReadXml keeps the column types.
                Context.Holder.Table.WriteXml(Context.DirectoryPath + FileName + Reports.StringTable.Get(14615), System.Data.XmlWriteMode.WriteSchema);

                // Releases the holder's reference once the file is written. A second run on the
                // same context needs a table assigned to the holder again first.
                Context.Holder.Table = null;
            }
        }

        /// <summary>
        /// Columns read with rw[...] throw ArgumentException when absent, except the five message
        /// and branch-type columns, which are checked against Table first. cPoacategorycode and the
        /// two nRepledge columns go by name through BLLConverter instead of the indexer.
        /// </summary>
        private sealed class RiskMonitorRowMapper
        {
            /// <summary>
            /// Column set used only for the optional-column checks, so it should be the row's own
            /// table. If it is null, the first Contains call throws.
            /// </summary>
            public DataTable Table;

            /// <summary>
            /// Example: for a row whose table has CMESSAGE but no CMOBILE, CMESSAGE is read from
            /// the row and CMOBILE becomes an empty string, as do the other unchecked-absent
            /// optional fields.
            /// </summary>
            internal ModelMarRiskMonitor MapRowToMonitor(DataRow rw)
            {
                // NINTEREST takes bllBase.Double's result as is, while every other bllBase.Double
                // field casts it to double. The text fields mix bllBase.String and
                // bllBase.StringWithoutTrim per column, so keep each column's helper when adding
                // or moving fields.
                return new ModelMarRiskMonitor()
                {
                    ClientCode = bllBase.StringWithoutTrim(rw["ClientCode"], true),
                    ClientName = bllBase.String(rw["ClientName"], true),
                    BranchCode = bllBase.StringWithoutTrim(rw["BranchCode"], true),
                    cPoacategorycode = BLLConverter.GetString(rw, "cPoacategorycode"),
                    EltalioBranchcode = bllBase.StringWithoutTrim(rw["EltalioBranchcode"], true),
                    EltalioIpaddress = bllBase.String(rw["EltalioIpaddress"], true),
                    Family = bllBase.StringWithoutTrim(rw["Family"], true),
                    SubCode = bllBase.StringWithoutTrim(rw["SubCode"], true),
                    TermCode = bllBase.StringWithoutTrim(rw["TermCode"], true),
                    SubFamily = bllBase.StringWithoutTrim(rw["SubFamily"], true),
                    DealerCode = bllBase.StringWithoutTrim(rw["DealerCode"], true),
                    TeamLeader = bllBase.StringWithoutTrim(rw["TeamLeader"], true),
                    IntroducerCode = bllBase.StringWithoutTrim(rw["IntroducerCode"], true),
                    RelationshipCode = bllBase.StringWithoutTrim(rw["RelationshipCode"], true),
                    NINTEREST = bllBase.Double(rw["NINTEREST"]),
                    ProductCode = (double)bllBase.Double(rw["ProductCode"]),
                    MinDate = bllBase.DateTime(rw["MinDate"]),
                    MaxDate = bllBase.DateTime(rw["MaxDate"]),
                    TotalDays = (double)bllBase.Double(rw["TotalDays"]),
                    TotalCheques = (double)bllBase.Double(rw["TotalCheques"]),
                    Ledbal = (double)bllBase.Double(rw["Ledbal"]),
                    UnrealizedBal = (double)bllBase.Double(rw["UnrealizedBal"]),
                    MfNotional = (double)bllBase.Double(rw["MfNotional"]),
                    BenStocks = (double)bllBase.Double(rw["BenStocks"]),
                    BenbStocks = (double)bllBase.Double(rw["BenbStocks"]),
                    BenbApproved = (double)bllBase.Double(rw["BenbApproved"]),
                    BenbnonApproved = (double)bllBase.Double(rw["BenbnonApproved"]),
                    BenApproved = (double)bllBase.Double(rw["BenApproved"]),
                    BennonApproved = (double)bllBase.Double(rw["BennonApproved"]),
                    BenbLiquid = (double)bllBase.Double(rw["BenbLiquid"]),
                    BenbnonLiquid = (double)bllBase.Double(rw["BenbnonLiquid"]),
                    BenLiquid = (double)bllBase.Double(rw["BenLiquid"]),
                    BennonLiquid = (double)bllBase.Double(rw["BennonLiquid"]),
                    POAStocks = (double)bllBase.Double(rw["POAStocks"]),
                    POAbStocks = (double)bllBase.Double(rw["POAbStocks"]),
                    PoabApproved = (double)bllBase.Double(rw["PoabApproved"]),
                    PoabnonApproved = (double)bllBase.Double(rw["PoabnonApproved"]),
                    PoaApproved = (double)bllBase.Double(rw["PoaApproved"]),
                    PoanonApproved = (double)bllBase.Double(rw["PoanonApproved"]),
                    PoabLiquid = (double)bllBase.Double(rw["PoabLiquid"]),
                    PoabnonLiquid = (double)bllBase.Double(rw["PoabnonLiquid"]),
                    PoaLiquid = (double)bllBase.Double(rw["PoaLiquid"]),
                    PoanonLiquid = (double)bllBase.Double(rw["PoanonLiquid"]),
                    MfStocks = (double)bllBase.Double(rw["MfStocks"]),
                    MfbStocks = (double)bllBase.Double(rw["MfbStocks"]),
                    MfPOAStocks = (double)bllBase.Double(rw["MfPOAStocks"]),
                    MFPOAbStocks = (double)bllBase.Double(rw["MFPOAbStocks"]),
                    CollStocks = (double)bllBase.Double(rw["CollStocks"]),
                    CollbStocks = (double)bllBase.Double(rw["CollbStocks"]),
                    CollbApproved = (double)bllBase.Double(rw["CollbApproved"]),
                    CollbnonApproved = (double)bllBase.Double(rw["CollbnonApproved"]),
                    CollApproved = (double)bllBase.Double(rw["CollApproved"]),
                    CollnonApproved = (double)bllBase.Double(rw["CollnonApproved"]),
                    CollbLiquid = (double)bllBase.Double(rw["CollbLiquid"]),
                    CollbnonLiquid = (double)bllBase.Double(rw["CollbnonLiquid"]),
                    CollLiquid = (double)bllBase.Double(rw["CollLiquid"]),
                    CollnonLiquid = (double)bllBase.Double(rw["CollnonLiquid"]),
                    FDExposure = (double)bllBase.Double(rw["FDExposure"]),
                    MaxPosStockLimit = (double)bllBase.Double(rw["MaxPosStockLimit"]),
                    MaxPosBHCutLimit = (double)bllBase.Double(rw["MaxPosBHCutLimit"]),
                    CashMargin = (double)bllBase.Double(rw["CashMargin"]),
                    BillMargin = (double)bllBase.Double(rw["BillMargin"]),
                    FONotional = (double)bllBase.Double(rw["FONotional"]),
                    NetMarginStockLimit = (double)bllBase.Double(rw["NetMarginStockLimit"]),
                    NetMarginStockLimitBHCut = (double)bllBase.Double(rw["NetMarginStockLimitBHCut"]),
                    NetMargin = (double)bllBase.Double(rw["NetMargin"]),
                    NetbMargin = (double)bllBase.Double(rw["NetbMargin"]),
                    FOExposure = (double)bllBase.Double(rw["FOExposure"]),
                    OsSales = (double)bllBase.Double(rw["OsSales"]),
                    ApprovedosSales = (double)bllBase.Double(rw["ApprovedosSales"]),
                    NonApprovedosSales = (double)bllBase.Double(rw["NonApprovedosSales"]),
                    LiquidosSales = (double)bllBase.Double(rw["LiquidosSales"]),
                    NonLiquidosSales = (double)bllBase.Double(rw["NonLiquidosSales"]),
                    GrossExposure = (double)bllBase.Double(rw["GrossExposure"]),
                    GebHaircut = (double)bllBase.Double(rw["GebHaircut"]),
                    MaxStockPer = (double)bllBase.Double(rw["MaxStockPer"]),
                    MaxStockBHCutPer = (double)bllBase.Double(rw["MaxStockBHCutPer"]),
                    PerMargin = (double)bllBase.Double(rw["PerMargin"]),
                    PerbMargin = (double)bllBase.Double(rw["PerbMargin"]),
                    BhLevel = (double)bllBase.Double(rw["BhLevel"]),
                    BhbLevel = (double)bllBase.Double(rw["BhbLevel"]),
                    TillDateBal = (double)bllBase.Double(rw["TillDateBal"]),
                    TillMarbal = (double)bllBase.Double(rw["TillMarbal"]),
                    CMESSAGE = Table.Columns.Contains("CMESSAGE") ? bllBase.String(rw["CMESSAGE"], true) : "",
                    CMOBILE = !Table.Columns.Contains("CMOBILE") ? "" : bllBase.String(rw["CMOBILE"], true),
                    CSENDSMS = !Table.Columns.Contains("CSENDSMS") ? "" : bllBase.String(rw["CSENDSMS"], true),
                    CSMSMESSAGE = !Table.Columns.Contains("CSMSMESSAGE") ? "" : bllBase.String(rw["CSMSMESSAGE"], true),
                    cBranchtype = !Table.Columns.Contains("cBranchtype") ? "" : bllBase.String(rw["cBranchtype"], true),
                    nRepledgecash = BLLConverter.GetDouble(rw, "nRepledgecash"),
                    nRepledgenoncash = BLLConverter.GetDouble(rw, "nRepledgenoncash")
                };
            }
        }

        #endregion
    }
}
