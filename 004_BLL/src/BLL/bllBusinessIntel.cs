/*
 * Maps business-intelligence and pledge data from the data layer into model lists and returns them
 * to the caller as packed payloads. Each public reader creates a DAL.dalBusinessIntel for the
 * stored user and keeps it in the shared _DAL field. Most readers then pull a DataSet or
 * DataTable, turn its rows into model objects through private loaders keyed by string-table column
 * names, and hand the lists to Compressor, which returns a Model.clsZipFile; one reader instead
 * writes a report file and zips it. A finally block in each reader releases the DAL, the tables
 * and the lists. The save methods pass their arguments straight to a DAL and return its string
 * result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Strings = Reports.StringTable;

namespace BLL;

public class bllBusinessIntel : BllDisposable
{
    /// <summary>
    /// Hidden from the debugger's variable view; the class reads it only through the currentUserObj
    /// property.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Model.modUser _currentUserObj;
    DataTable loclass = new DataTable();
    private List<Model.ClientOpeningDateSC> lstClientOpeningDate = new ();
    /// <summary>
    /// Shared across calls: each reader assigns a fresh DAL here and DisposeDAL clears it in a
    /// finally block. Because every reader writes this one field, an instance should serve one call
    /// at a time.
    /// </summary>
    DAL.dalBusinessIntel _DAL = null;
    /// <summary>
    /// The same user object is passed to every DAL this class creates, and it supplies the firm
    /// name and financial year for the report writer.
    /// </summary>
    public bllBusinessIntel(Model.modUser vCurrUserobj)
    {
        currentUserObj = vCurrUserobj;
    }

    private Model.modUser currentUserObj
    {
        get => _currentUserObj;
        set => _currentUserObj = value;
    }


    /// <summary>
    /// Disposes the current DAL if one is held and then clears the field, so a repeated call finds
    /// null and does nothing.
    /// </summary>
    void DisposeDAL()
    {
        _DAL?.Dispose();
        _DAL = null;
    }
    /// <summary>
    /// Returns one packed payload whose content depends on the mode chosen below, or null when the
    /// dataset check fails.
    /// </summary>
    public Model.clsZipFile GetBusinessDetails(DateTime tdStartdate, DateTime tdEnddate, Double tnOrderamount)
    {
        // Every local starts as an empty list, so the finally block can dispose each one whichever
        // branch ran, and a mode with no rows still packs an empty collection.
        List<Model.ListContainer> lstbyt = new ();
        DataSet ds = new DataSet();
        List<Model.BusinessIntelSC> lstSummary = new ();
        List<Model.BusinessIntelSC> lstDetail = new ();
        List<Model.ModMakerChecker> lstChecker = new ();
        List<Model.ReversalStatusSC> lstReversal = new ();
        // Assigned before the try so that DisposeDAL in the finally block has it to release.
        _DAL = new DAL.dalBusinessIntel(currentUserObj);
        try
        {
            // The table layout depends on the inputs: the two special modes read only table 0, and
            // the default mode reads tables 0 and 1.
            ds = _DAL.GetBusinessDetails(tdStartdate, tdEnddate, tnOrderamount);
            // The raw dataset is written to an XML file named by a string-table entry before any
            // branch runs, so the dump happens in every mode.
            XmlFileWriter.DataSetToXml(ds, Strings.Get(723233));
            if (ds is not null | ds.Tables.Count > 0)
            {
                // A start date equal to the fixed date in string-table entry 110395, together with
                // a zero order amount, selects the maker-checker listing from table 0.
                if (tdStartdate == Convert.ToDateTime(Strings.Get(110395)) & tdStartdate == Convert.ToDateTime(Strings.Get(110395)) & tnOrderamount == 0d)
                {
                    if (ds.Tables[0] is not null && ds.Tables[0].Rows.Count > 0)
                        lstChecker = loadChecker(ds.Tables[0]);
                    // The payload holds a single collection: the checker rows, or an empty list if
                    // table 0 had none.
                    lstbyt = Compressor.AddCollection(new[] { Compressor.ExeByte(lstChecker, "") });
                }
                else if (tdStartdate == Convert.ToDateTime(Strings.Get(723252)) & tdStartdate == Convert.ToDateTime(Strings.Get(723252)) & tnOrderamount == 0d)
                {
                    // The second fixed date, entry 723252, together with a zero order amount,
                    // selects the reversal status rows from table 0.
                    if (ds.Tables[0] is not null && ds.Tables[0].Rows.Count > 0)
                        lstReversal = LoadReverdataStatus(ds.Tables[0]);
                    lstbyt = Compressor.AddCollection(new[] { Compressor.ExeByte(lstReversal, "") });
                }
                else
                {
                    // Default mode: table 0 feeds the four-field summary loader, and table 1 feeds
                    // the detail loader, which adds client and hierarchy columns.
                    if (ds.Tables[0] is not null && ds.Tables[0].Rows.Count > 0)
                        lstSummary = Load(ds.Tables[0]);
                    if (ds.Tables[1] is not null && ds.Tables[1].Rows.Count > 0)
                        lstDetail = Load1(ds.Tables[1]);
                    // The detail rows go to SplitIntoChunks with a chunk size of 50000. The result
                    // is serialized as a large-data set, which produces the list of zip file
                    // descriptors iterated below.
                    var li_MxList = Compressor.SplitIntoChunks(lstDetail, 50000);
                    // li_MxList is passed by ref, so SerializeLargeData may replace it. The XML
                    // dump further down uses whatever the variable holds after this call.
                    var lst = Compressor.SerializeLargeData(ref li_MxList, "", true);
                    // Each descriptor loses its stream and is given a full download path, so the
                    // payload carries file locations rather than file bytes.
                    foreach (Model.clsZipFile f in lst)
                    {
                        f.ZipStream = null;
                        // The download directory is prefixed to the name, and string-table entry
                        // 8733 in the name is replaced by entry 40848.
                        f.ZipName = bllBase.getDownloadPath("", false) + f.ZipName.Replace(Strings.Get(8733), Strings.Get(40848));
                    }
                    // The payload order is the summary collection first, then the detail file
                    // descriptors.
                    lstbyt = Compressor.AddCollection(new[]
                    {
                        Compressor.ExeByte(lstSummary, ""),
                        Compressor.ExeByte(lst, "")
                    });
                    // The chunked detail list is written to its own XML file after the payload has
                    // been assembled.
                    XmlFileWriter.ListToXml(li_MxList, Strings.Get(723273));
                }
                // The return expression is evaluated before the finally block runs, so every list
                // is packed before it is disposed.
                return Compressor.Execute(lstbyt, true, false, "");
            }
            // The caller gets null here, not an empty payload.
            return null;
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            // Runs on success, failure and the null return alike. The DAL is released first, then
            // the dataset and every list, including the lists the chosen branch never filled.
            DisposeDAL();
            this.DisposeGenericList<Model.ListContainer>(ref lstbyt);
            DisposeDataSet(ref ds);
            this.DisposeGenericList<Model.BusinessIntelSC>(ref lstSummary);
            this.DisposeGenericList<Model.BusinessIntelSC>(ref lstDetail);
            this.DisposeGenericList<Model.ModMakerChecker>(ref lstChecker);
            this.DisposeGenericList<Model.ReversalStatusSC>(ref lstReversal);
        }
    }

    // Common function to convert to db objects.
    private List<Model.ModMakerChecker> loadChecker(DataTable pdt)
    {
        // Each row becomes one object. Every column read here must exist in the table, or the
        // DataRow indexer throws ArgumentException.
        List<Model.ModMakerChecker> pllist = new List<Model.ModMakerChecker>();
        // CBDATE is kept as text. A blank value stays empty; any other value is parsed and
        // reformatted with the format in entry 8791, the same format the Date helper uses.
        pllist = pdt.Rows.Cast<DataRow>().Select(s => new Model.ModMakerChecker()
        {
            CBDATE = string.IsNullOrWhiteSpace(bllBase.String(s[Strings.Get(193208)], true))
                ? ""
                : Convert.ToDateTime(bllBase.String(s[Strings.Get(193208)], true)).ToString(Strings.Get(8791)),
            CBNUMBER = bllBase.String(s[Strings.Get(193315)], true),
            CBANKCODE = bllBase.String(s[Strings.Get(723364)], true),
            EXCHANGE = bllBase.String(s[Strings.Get(193059)], true),
            CBRANCHCODE = bllBase.String(s[Strings.Get(132254)], true),
            NVOUCHERAMT = bllBase.Double(s[Strings.Get(723385)]),
            CCONTRA = bllBase.String(s[Strings.Get(723402)], true),
            TotalVoucherAmount = bllBase.Double(s[Strings.Get(723415)])
        }).ToList();
        return pllist;
    }
    // Common function to convert to db objects.
    private List<Model.ReversalStatusSC> LoadReverdataStatus(DataTable pdt)
    {
        // Same one-to-one mapping for reversal rows. Both dates go through bllBase.DateTime, the
        // amounts and the auto-voucher flag through bllBase.Double, and the codes and voucher
        // numbers through bllBase.String.
        List<Model.ReversalStatusSC> plist = new List<Model.ReversalStatusSC>();
        plist = pdt.Rows.Cast<DataRow>().Select(s => new Model.ReversalStatusSC()
        {
            DREVERSALDATE = bllBase.DateTime(s[Strings.Get(1134930)]),
            CBANKCODE = bllBase.String(s[Strings.Get(131321)], true),
            CREVERSALCHEQUENUMBER = bllBase.String(s[Strings.Get(1374456)], true),
            NREVERSALAMOUNT = bllBase.Double(s[Strings.Get(1374499)]),
            CREVERSALVOUCHER = bllBase.String(s[Strings.Get(1374530)], true),
            CREVERSALACCOUNT = bllBase.String(s[Strings.Get(1374563)], true),
            CRECCHEQUENUMBER = bllBase.String(s[Strings.Get(1374596)], true),
            NRECEIPTAMOUNT = bllBase.Double(s[Strings.Get(1079236)]),
            DRECEIPTDATE = bllBase.DateTime(s[Strings.Get(1203549)]),
            CACCOUNTCODE = bllBase.String(s[Strings.Get(539552)], true),
            CRECEIPTVOUCHER = bllBase.String(s[Strings.Get(1374629)], true),
            NAUTOVOUCHERFLAG = bllBase.Double(s[Strings.Get(1374660)])
        }).ToList();
        return plist;
    }
    /// <summary>
    /// Turns a date string into text in the entry-8791 format. Null, empty or whitespace input
    /// returns an empty string, and any other text that Convert.ToDateTime cannot parse throws
    /// FormatException.
    /// </summary>
    private string Date(string ptDatestr)
    {
        string lstr = string.Empty;
        if (string.IsNullOrWhiteSpace(ptDatestr)==false){
            var ldt = Convert.ToDateTime(ptDatestr);
            lstr = ldt.ToString(Strings.Get(8791));
        }
        return lstr;
    }
    // Common function to convert to db objects.
    private List<Model.BusinessIntelSC> Load(DataTable pdt)
    {
        // The summary mapping reads only four columns: the transaction date, the segment, and the
        // two order counts as Int64.
        List<Model.BusinessIntelSC> plist = new List<Model.BusinessIntelSC>();
        plist = pdt.Rows.Cast<DataRow>().Select(s => new Model.BusinessIntelSC()
        {
            DTRANSACTIONDATE = bllBase.DateTime(s[Strings.Get(317026)]),
            CSEGMENT = bllBase.String(s[Strings.Get(306270)], true),
            NABOVEORDER = bllBase.Int64(s[Strings.Get(1374693)]),
            NBELOWORDER = bllBase.Int64(s[Strings.Get(1374716)])
        }).ToList();
        return plist;
    }
    // Common function to convert to db objects.
    private List<Model.BusinessIntelSC> Load1(DataTable pdt)
    {
        // The detail mapping reads the same four columns as Load, plus required client, account,
        // branch, dealer, family and other code columns; the remaining columns are optional.
        List<Model.BusinessIntelSC> plist = new List<Model.BusinessIntelSC>();
        // Optional columns are checked with Columns.Contains for each row. Name columns fall back
        // to string-table entry 8730 when the column is absent or when bllBase.String returns
        // null. Hierarchy code and name columns get an empty string only when the column is
        // absent; otherwise they take whatever bllBase.String returns.
        plist = pdt.Rows.Cast<DataRow>().Select(s => new Model.BusinessIntelSC()
        {
            DTRANSACTIONDATE = bllBase.DateTime(s[Strings.Get(317026)]),
            CSEGMENT = bllBase.String(s[Strings.Get(306270)], true),
            NABOVEORDER = bllBase.Int64(s[Strings.Get(1374693)]),
            NBELOWORDER = bllBase.Int64(s[Strings.Get(1374716)]),
            CCLIENTCODE = bllBase.String(s[Strings.Get(31232)], true),
            FIBSACCT = bllBase.String(s[Strings.Get(107743)], true),
            CBRANCHCODE = bllBase.String(s[Strings.Get(107871)], true),
            CDEALERCODE = bllBase.String(s[Strings.Get(193145)], true),
            CFAMILYCODE = bllBase.String(s[Strings.Get(193469)], true),
            CSUBCODE = bllBase.String(s[Strings.Get(480464)], true),
            CTEAMLEADERCODE = bllBase.String(s[Strings.Get(716643)], true),
            CINTRODUCERCODE = bllBase.String(s[Strings.Get(193536)], true),
            CRELATIONSHIPCODE = bllBase.String(s[Strings.Get(193567)], true),
            Cfamilyname = pdt.Columns.Contains(Strings.Get(719050)) ? bllBase.String(s[Strings.Get(719050)], true) ?? Strings.Get(8730) : Strings.Get(8730),
            Csubfamilyname = pdt.Columns.Contains(Strings.Get(718982)) ? bllBase.String(s[Strings.Get(718982)], true) ?? Strings.Get(8730) : Strings.Get(8730),
            Cteamleadername = pdt.Columns.Contains(Strings.Get(716674)) ? bllBase.String(s[Strings.Get(716674)], true) ?? Strings.Get(8730) : Strings.Get(8730),
            Cintroducername = pdt.Columns.Contains(Strings.Get(716705)) ? bllBase.String(s[Strings.Get(716705)], true) ?? Strings.Get(8730) : Strings.Get(8730),
            Crelationshipname = pdt.Columns.Contains(Strings.Get(1034386)) ? bllBase.String(s[Strings.Get(1034386)], true) ?? Strings.Get(8730) : Strings.Get(8730),
            Cdealername = pdt.Columns.Contains(Strings.Get(608399)) ? bllBase.String(s[Strings.Get(608399)], true) ?? Strings.Get(8730) : Strings.Get(8730),
            Cnationalheadcode = pdt.Columns.Contains(Strings.Get(1034421)) ? bllBase.String(s[Strings.Get(1034421)], true) : "",
            Cnationalheadname = pdt.Columns.Contains(Strings.Get(1034456)) ? bllBase.String(s[Strings.Get(1034456)], true) : "",
            Cregionalheadcode = pdt.Columns.Contains(Strings.Get(1034491)) ? bllBase.String(s[Strings.Get(1034491)], true) : "",
            Cregionalheadname = pdt.Columns.Contains(Strings.Get(1034526)) ? bllBase.String(s[Strings.Get(1034526)], true) : "",
            Cregionalmanagercode = pdt.Columns.Contains(Strings.Get(1034561)) ? bllBase.String(s[Strings.Get(1034561)], true) : "",
            Cregionalmanagername = pdt.Columns.Contains(Strings.Get(1034602)) ? bllBase.String(s[Strings.Get(1034602)], true) : "",
            Careamanagercode = pdt.Columns.Contains(Strings.Get(1034643)) ? bllBase.String(s[Strings.Get(1034643)], true) : "",
            Careamanagername = pdt.Columns.Contains(Strings.Get(1034676)) ? bllBase.String(s[Strings.Get(1034676)], true) : "",
            Cbranchmanagercode = pdt.Columns.Contains(Strings.Get(1034709)) ? bllBase.String(s[Strings.Get(1034709)], true) : "",
            Cbranchmanagername = pdt.Columns.Contains(Strings.Get(1034746)) ? bllBase.String(s[Strings.Get(1034746)], true) : "",
            Cclusterheadcode = pdt.Columns.Contains(Strings.Get(1034783)) ? bllBase.String(s[Strings.Get(1034783)], true) : "",
            Cclusterheadname = pdt.Columns.Contains(Strings.Get(1034816)) ? bllBase.String(s[Strings.Get(1034816)], true) : "",
            Cteammanagercode = pdt.Columns.Contains(Strings.Get(1034849)) ? bllBase.String(s[Strings.Get(1034849)], true) : "",
            Cteammanagername = pdt.Columns.Contains(Strings.Get(1034882)) ? bllBase.String(s[Strings.Get(1034882)], true) : "",
            Crocode = pdt.Columns.Contains(Strings.Get(716597)) ? bllBase.String(s[Strings.Get(716597)], true) ?? Strings.Get(8730) : Strings.Get(8730),
            Czocode = pdt.Columns.Contains(Strings.Get(717161)) ? bllBase.String(s[Strings.Get(717161)], true) ?? Strings.Get(8730) : Strings.Get(8730),
            Croname = pdt.Columns.Contains(Strings.Get(716620)) ? bllBase.String(s[Strings.Get(716620)], true) ?? Strings.Get(8730) : Strings.Get(8730),
            Czoname = pdt.Columns.Contains(Strings.Get(717213)) ? bllBase.String(s[Strings.Get(717213)], true) ?? Strings.Get(8730) : Strings.Get(8730),
            Cbranchname = pdt.Columns.Contains(Strings.Get(306172)) ? bllBase.String(s[Strings.Get(306172)], true) ?? Strings.Get(8730) : Strings.Get(8730)
        }).ToList();
        return plist;
    }

    /// <summary>
    /// Returns two packed collections, pledge then unpledge, or null when the dataset check fails.
    /// OptionName both selects the branch below and is forwarded to the DAL, so it also shapes the
    /// dataset.
    /// </summary>
    public Model.clsZipFile GetPldgeUnPledgeDetails(DateTime tdTransdate, DateTime tdMarketdate, DateTime tdSpandate, Double tnfundsrequire, Int32 tnIncludemargin, Int32 tnClearbal, Int32 tnExcludeShort, DateTime tcTplus2Date, Double tnUptoLedBal, Int32 tnfutureflag, DateTime tdFuturedate, string tcPledgeCode, Int32 tnIncludeCreditor, Double tnUptoScripVal, Int32 tnIncludeCashmargin, Int32 tnIncludeExpPayout, string tcDPCode, string tcDpID, string OptionName, string tcNonSebiMTF, int tnPoaProcess , DateTime tdPoadate)
    {
        // Both lists start empty, so the payload always holds two collections, even in the option
        // modes that fill only the unpledge list.
        List<Model.PledgeUnpledgeSC> lstpledge = new List<Model.PledgeUnpledgeSC>();
        List<Model.PledgeUnpledgeSC> lstunpledge = new List<Model.PledgeUnpledgeSC>();
        List<Model.ListContainer> lstbyt = new List<Model.ListContainer>();
        DataSet ds = new DataSet();
        _DAL = new DAL.dalBusinessIntel(currentUserObj);
        try
        {
            // Every argument is forwarded to the DAL unchanged.
            ds = _DAL.GetPldgeUnPledgeDetails(tdTransdate, tdMarketdate, tdSpandate, tnfundsrequire, tnIncludemargin, tnClearbal, tnExcludeShort, tcTplus2Date, tnUptoLedBal, tnfutureflag, tdFuturedate, tcPledgeCode, tnIncludeCreditor, tnUptoScripVal, tnIncludeCashmargin, 
           tnIncludeExpPayout, tcDPCode, tcDpID, OptionName, tcNonSebiMTF,tnPoaProcess,tdPoadate);
            if (ds is  not null | ds.Tables.Count > 0)
            {
                // The option value in entry 723298 reads table 0 alone into the unpledge list.
                // loadlist receives the same option value and picks the matching column layout.
                if (OptionName == Strings.Get(723298))
                {
                    DataTable dr1 = ds.Tables[0];
                    if (dr1 is not null && dr1.Rows.Count > 0)
                        lstunpledge = loadlist(dr1, OptionName);
                }
                else if (OptionName == Strings.Get(723331))
                {
                    // The option value in entry 723331 works the same way with its own layout.
                    DataTable dr3 = ds.Tables[0];
                    if (dr3 is not null && dr3.Rows.Count > 0)
                        lstunpledge = loadlist(dr3, OptionName);
                }
                else
                {
                    DataTable dr1 = ds.Tables[0];
                    DataTable dr2 = ds.Tables[1];
                    // Default mode looks the tables up by name (entries 481665 and 65817) but maps
                    // them by index 0 and 1. DataTableCollection returns null for a missing name,
                    // so an absent table is skipped. loadlist then picks the layout from the
                    // table's name.
                    if (ds.Tables[Strings.Get(481665)] is not null && ds.Tables[Strings.Get(481665)].Rows.Count > 0)
                        lstpledge = loadlist(ds.Tables[0], "");
                    if (ds.Tables[Strings.Get(65817)] is not null && ds.Tables[Strings.Get(65817)].Rows.Count > 0)
                        lstunpledge = loadlist(ds.Tables[1], "");
                }
                // The payload positions are fixed: the pledge collection comes first and the
                // unpledge collection second.
                lstbyt = Compressor.AddCollection(new[] { Compressor.ExeByte(lstpledge, ""), Compressor.ExeByte(lstunpledge, "") });
                return Compressor.Execute(lstbyt, true, false, "");
            }
            return null;
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            // Releases the DAL, the dataset and the lists after the return value has been packed.
            DisposeDAL();
            DisposeDataSet(ref ds);
            this.DisposeGenericList<Model.PledgeUnpledgeSC>(ref lstpledge);
            this.DisposeGenericList<Model.PledgeUnpledgeSC>(ref lstunpledge);
            this.DisposeGenericList<Model.ListContainer>(ref lstbyt);
        }
    }

    // Common function to covert to list.
    private List<Model.PledgeUnpledgeSC> loadlist(DataTable pdt, string colname = "")
    {
        // The layout is chosen in this order: colname equal to entry 723298, then colname equal to
        // entry 723331, then a table name equal to entry 481665, and otherwise the fourth layout.
        List<Model.PledgeUnpledgeSC> lstRetn = new List<Model.PledgeUnpledgeSC>();
        if (colname == Strings.Get(723298))
        {
            // First option layout: client and scrip codes, received and given quantities as Int64,
            // and the stock, pledgeable and unpledge amounts as Double.
            lstRetn = pdt.Rows.Cast<DataRow>().Select(s => new Model.PledgeUnpledgeSC()
            {
                CCLIENTCODE = bllBase.String(s[Strings.Get(31232)], true),
                CSCRIPCODE = bllBase.String(s[Strings.Get(204161)], true),
                NRECQTY = bllBase.Int64(s[Strings.Get(1374739)]),
                NGIVQTY = bllBase.Int64(s[Strings.Get(10516)]),
                NBENSTOCK = bllBase.Double(s[Strings.Get(1033508)]),
                NBANKPLEDGEABLE = bllBase.Double(s[Strings.Get(1374766)]),
                NUNPLEDGE = bllBase.Double(s[Strings.Get(1374797)]),
                NUNPLEDGEDDEBTORS = bllBase.Double(s[Strings.Get(1374816)]),
                NUNPLEDGEDDEBTORSVAL = bllBase.Double(s[Strings.Get(1374851)]),
                NRUNUNPLEDGEDDEBTORSVAL = bllBase.Double(s[Strings.Get(1374892)])
            }).ToList();
        }
        else if (colname == Strings.Get(723331))
        {
            // Second option layout: reads the client, scrip, DP, depository and ISIN fields from
            // its own set of column names, which differ from those of the other layouts.
            lstRetn = pdt.Rows.Cast<DataRow>().Select(s => new Model.PledgeUnpledgeSC()
            {
                CCLIENTCODE = bllBase.String(s[Strings.Get(502110)], true),
                CSCRIPCODE = bllBase.String(s[Strings.Get(256575)], true),
                CDPID = bllBase.String(s[Strings.Get(290709)], true),
                CDPCODE = bllBase.String(s[Strings.Get(290696)], true),
                CGIVDEPOSITORY = bllBase.String(s[Strings.Get(1102203)], true),
                NRECQTY = bllBase.Int64(s[Strings.Get(1095318)]),
                NBENSTOCK = bllBase.Double(s[Strings.Get(1102312)]),
                FIBSACCT = bllBase.String(s[Strings.Get(31255)], true),
                CSCRIPNAME = bllBase.String(s[Strings.Get(204140)], true),
                CISINCODE = bllBase.String(s[Strings.Get(204532)], true)
            }).ToList();
        }
        else if (pdt.TableName == Strings.Get(481665))
        {
            // Layout for the table named by entry 481665: the full set of transaction fields, with
            // FIBSACCT, scrip name and the DP columns read from names that differ from the
            // fallback layout.
            lstRetn = pdt.Rows.Cast<DataRow>().Select(s => new Model.PledgeUnpledgeSC()
            {
                CFIRMNUMBER = bllBase.String(s[Strings.Get(414841)], true),
                DDTOFTRAN = bllBase.DateTime(s[Strings.Get(287338)]),
                CCLIENTCODE = bllBase.String(s[Strings.Get(31232)], true),
                FIBSACCT = bllBase.String(s[Strings.Get(107743)], true),
                CPLEDGEECODE = bllBase.String(s[Strings.Get(1140529)], true),
                CSCRIPCODE = bllBase.String(s[Strings.Get(204161)], true),
                CSCRIPNAME = bllBase.String(s[Strings.Get(996300)], true),
                CISINCODE = bllBase.String(s[Strings.Get(204532)], true),
                NRECQTY = bllBase.Int64(s[Strings.Get(292731)]),
                NGIVQTY = bllBase.Int64(s[Strings.Get(287382)]),
                CDPCODE = bllBase.String(s[Strings.Get(256198)], true),
                CDPID = bllBase.String(s[Strings.Get(256225)], true),
                CDESCRIPTION = bllBase.String(s[Strings.Get(109181)], true),
                NSERIAL = bllBase.Int64(s[Strings.Get(775732)]),
                CTRANSFERFLAG = bllBase.String(s[Strings.Get(292984)], true),
                DTRANSFERDATE = bllBase.DateTime(s[Strings.Get(287454)]),
                CRECDEPOSITORY = bllBase.String(s[Strings.Get(292673)], true),
                CGIVDEPOSITORY = bllBase.String(s[Strings.Get(292897)], true),
                CPREVIOUSYEAR = bllBase.String(s[Strings.Get(948837)], true),
                NPRODUCTCODE = bllBase.Int64(s[Strings.Get(483689)])
            }).ToList();
        }
        else
        {
            // Fallback layout: the same transaction fields, read from different FIBSACCT, scrip
            // name, DP and transfer-date columns, plus ledger balance, market, valuation factor
            // and stock value.
            lstRetn = pdt.Rows.Cast<DataRow>().Select(s => new Model.PledgeUnpledgeSC()
            {
                CFIRMNUMBER = bllBase.String(s[Strings.Get(414841)], true),
                DDTOFTRAN = bllBase.DateTime(s[Strings.Get(287338)]),
                CCLIENTCODE = bllBase.String(s[Strings.Get(31232)], true),
                FIBSACCT = bllBase.String(s[Strings.Get(31255)], true),
                CPLEDGEECODE = bllBase.String(s[Strings.Get(1140529)], true),
                CSCRIPCODE = bllBase.String(s[Strings.Get(204161)], true),
                CSCRIPNAME = bllBase.String(s[Strings.Get(204140)], true),
                CISINCODE = bllBase.String(s[Strings.Get(204532)], true),
                NRECQTY = bllBase.Int64(s[Strings.Get(292731)]),
                NGIVQTY = bllBase.Int64(s[Strings.Get(287382)]),
                CDPCODE = bllBase.String(s[Strings.Get(256925)], true),
                CDPID = bllBase.String(s[Strings.Get(256940)], true),
                CDESCRIPTION = bllBase.String(s[Strings.Get(109181)], true),
                NSERIAL = bllBase.Int64(s[Strings.Get(775732)]),
                CTRANSFERFLAG = bllBase.String(s[Strings.Get(292984)], true),
                DTRANSFERDATE = bllBase.DateTime(s[Strings.Get(1374939)]),
                CRECDEPOSITORY = bllBase.String(s[Strings.Get(292673)], true),
                CGIVDEPOSITORY = bllBase.String(s[Strings.Get(292897)], true),
                CPREVIOUSYEAR = bllBase.String(s[Strings.Get(948837)], true),
                NPRODUCTCODE = bllBase.Int64(s[Strings.Get(483689)]),
                NLEDBALANCE = bllBase.Double(s[Strings.Get(478407)]),
                MARKET = bllBase.Double(s[Strings.Get(1102280)]),
                NVALFACTOR = bllBase.Double(s[Strings.Get(290209)]),
                NSTOCKVALUE = bllBase.Double(s[Strings.Get(1019882)])
            }).ToList();
        }
        return lstRetn;
    }


    /// <summary>
    /// Passes every argument unchanged to the DAL and returns the DAL's string result. The
    /// arguments include tnBrFund and tnStockValue, which GetPldgeUnPledgeDetails does not take.
    /// </summary>
    public string SaveData(DateTime tdTransdate, DateTime tdMarketdate, DateTime tdSpandate, Double tnfundsrequire, Int32 tnIncludemargin, Int32 tnClearbal, Int32 tnExcludeShort, DateTime tcTplus2Date, Double tnUptoLedBal, Double tnBrFund, Double tnStockValue, Int32 tnfutureflag, DateTime tdFuturedate, string tcPledgeCode, Int32 tnIncludeCreditor, Double tnUptoScripVal, Int32 tnIncludeCashmargin, Int32 tnIncludeExpPayout, string tcDPCode, string tcDpID, string OptionName, string tcNonSebiMTF, int tnPoaProcess, DateTime tdPoadate)
    {
        string lstr = string.Empty;
        _DAL = new DAL.dalBusinessIntel(currentUserObj);
        lstr = _DAL.SaveData(tdTransdate, tdMarketdate, tdSpandate, tnfundsrequire, tnIncludemargin, tnClearbal, tnExcludeShort, tcTplus2Date, tnUptoLedBal, tnBrFund, tnStockValue, tnfutureflag, tdFuturedate, tcPledgeCode, tnIncludeCreditor, tnUptoScripVal, tnIncludeCashmargin, tnIncludeExpPayout, tcDPCode, tcDpID, OptionName, tcNonSebiMTF, tnPoaProcess, tdPoadate);
        // The DAL is released right after the save returns.
        DisposeDAL();
        return lstr;
    }

    /// <summary>
    /// Returns the pledge-code list packed on its own, without a collection wrapper. An empty or
    /// null table yields an empty packed list rather than null.
    /// </summary>
    public Model.clsZipFile getPledgeCode()
    {
        List<Model.PledgeUnpledgeSC> lstPledgeCode = new List<Model.PledgeUnpledgeSC>();
        DataTable dt = null;
        _DAL = new DAL.dalBusinessIntel(currentUserObj);
        try
        {
            dt = _DAL.getPledgeCode();
            if (dt is not null && dt.Rows.Count > 0)
                lstPledgeCode = loadPledgeCode(dt);
            return Compressor.Execute(lstPledgeCode, true, false, "");
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            // Releases the DAL, the table and the list after the return value has been packed.
            DisposeDAL();
            DisposeDataTable(ref dt);
            this.DisposeGenericList<Model.PledgeUnpledgeSC>(ref lstPledgeCode);
        }
    }

    // Common function to covert to list
    private List<Model.PledgeUnpledgeSC> loadPledgeCode(DataTable pdt)
    {
        List<Model.PledgeUnpledgeSC> lstRetn = new List<Model.PledgeUnpledgeSC>();
        // nExchange is read only if the table has that column and is 0 otherwise, so tables
        // without the column still load.
        lstRetn = pdt.Rows.Cast<DataRow>().Select(s => new Model.PledgeUnpledgeSC()
        {
            CPLEDGEECODE = bllBase.String(s[Strings.Get(1140529)], true),
            nExchange = pdt.Columns.Contains(Strings.Get(1375567)) ? bllBase.Int32(s[Strings.Get(1375567)]) : 0
        }).ToList();
        return lstRetn;
    }

    /// <summary>
    /// tcBranchfilter carries two values joined by the separator in entry 11675: the branch filter
    /// and a mode selector. The selector decides which row model is built, and the DAL still
    /// receives both parts.
    /// </summary>
    public Model.clsZipFile GetPledgeDetails(DateTime tdHoldingupto, DateTime tdMarketdate, string tcPledgefilter, int tnEntirebranch, string tcBranchfilter, int tnEntireregion, string tcRegionfilter, int tnEntirezone, string tcZonefilter)
    {
        string lstr = string.Empty;
        // Example: with separator S, the input "B1SXSY" splits into ["B1","X","Y"]; tcBranchfilter
        // becomes "B1", lstr becomes "X", and the third part is dropped. An input without the
        // separator leaves tcBranchfilter whole and lstr empty.
        string[] lparts = tcBranchfilter.Split(new[] { Strings.Get(11675) }, StringSplitOptions.None);
        if (lparts is not null & lparts.Length >= 2)
        {
            tcBranchfilter = lparts[0];
            lstr = lparts[1];
        }
        _DAL = new DAL.dalBusinessIntel(currentUserObj);
        DataTable dt = new DataTable();
        try
        {
            // The DAL receives the branch filter rejoined with the selector. An input that had no
            // separator therefore arrives with the separator appended and nothing after it.
            dt = _DAL.GetPledgeDetails(tdHoldingupto, tdMarketdate, tcPledgefilter, tnEntirebranch, tcBranchfilter + Strings.Get(11675) + lstr, tnEntireregion, tcRegionfilter, tnEntirezone, tcZonefilter);
            if (dt is not null || dt.Rows.Count > 0)
            {
                // The selector in entry 511541 switches to the CCRepledgeSTK model, read through
                // BLLConverter getters, and returns early; every other selector maps to
                // PledgeDetailsSC.
                if (lstr == Strings.Get(511541))
                {
                    List<Model.CCRepledgeSTK> lstGeneral_CCREP = new List<Model.CCRepledgeSTK>();
                    lstGeneral_CCREP = dt.Rows.Cast<DataRow>().Select(s => new Model.CCRepledgeSTK()
                    {
                        CCLIENTCODE = BLLConverter.GetString(s, Strings.Get(31232)),
                        CCLIENTNAME = BLLConverter.GetString(s, Strings.Get(31255)),
                        CBRANCHCODE = BLLConverter.GetString(s, Strings.Get(107871)),
                        CFAMILY = BLLConverter.GetString(s, Strings.Get(257063)),
                        CSUBFAMILY = BLLConverter.GetString(s, Strings.Get(193492)),
                        CDEALER = BLLConverter.GetString(s, Strings.Get(1035598)),
                        CTEAMLEADER = BLLConverter.GetString(s, Strings.Get(193513)),
                        CINTRODUCDERCODE = BLLConverter.GetString(s, Strings.Get(1375108)),
                        CRELATIONSHIPCODE = BLLConverter.GetString(s, Strings.Get(193567)),
                        CSCRIPCODE = BLLConverter.GetString(s, Strings.Get(204161)),
                        CSCRIPNAME = BLLConverter.GetString(s, Strings.Get(204140)),
                        CISINCODE = BLLConverter.GetString(s, Strings.Get(204532)),
                        CCMCCCODE = BLLConverter.GetString(s, Strings.Get(1168392)),
                        CSEGMENT = BLLConverter.GetString(s, Strings.Get(306270)),
                        NCASHAPPROVEDSCRIP = BLLConverter.GetDouble(s, Strings.Get(1168411)),
                        NAPPROVED = BLLConverter.GetDouble(s, Strings.Get(1168448)),
                        NMAXQTY = BLLConverter.GetDouble(s, Strings.Get(1375141)),
                        NQUANTITY = BLLConverter.GetDouble(s, Strings.Get(10432)),
                        NBENFACTOR = BLLConverter.GetDouble(s, Strings.Get(968646)),
                        NMARKETRATE = BLLConverter.GetDouble(s, Strings.Get(290186)),
                        NVALBHCUT = BLLConverter.GetDouble(s, Strings.Get(1375156)),
                        NVALAHCUT = BLLConverter.GetDouble(s, Strings.Get(1375175))
                    }).ToList();
                    return Compressor.Execute(lstGeneral_CCREP, true, false, "");
                }
                List<Model.PledgeDetailsSC> lstGeneral = new List<Model.PledgeDetailsSC>();
                // The default mapping reads every column by name through the DataRow indexer, so
                // the table must carry each of them.
                lstGeneral = dt.Rows.Cast<DataRow>().Select(s =>
                {
                            var Instance = new Model.PledgeDetailsSC()
                            {
                                CISINCODE = bllBase.String(s[Strings.Get(204532)], true),
                                CSCRIPCODE = bllBase.String(s[Strings.Get(204161)], true),
                                CPLEDGEEDPID = bllBase.String(s[Strings.Get(288856)], true),
                                CPLEDGEEDPCODE = bllBase.String(s[Strings.Get(288881)], true),
                                CBENDPID = bllBase.String(s[Strings.Get(1121401)], true),
                                CBENDPCODE = bllBase.String(s[Strings.Get(1121380)], true),
                                CCOMPANYNAME = bllBase.String(s[Strings.Get(287357)], true),
                                CCLIENTCODE = bllBase.String(s[Strings.Get(31232)], true),
                                CCLIENTNAME = bllBase.String(s[Strings.Get(31255)], true),
                                CBRANCHCODE = bllBase.String(s[Strings.Get(107871)], true),
                                CFAMILY = bllBase.String(s[Strings.Get(257063)], true),
                                CSUBFAMILY = bllBase.String(s[Strings.Get(193492)], true),
                                CDEALER = bllBase.String(s[Strings.Get(1035598)], true),
                                CTEAMLEADER = bllBase.String(s[Strings.Get(193513)], true),
                                CINTRODUCERCODE = bllBase.String(s[Strings.Get(193536)], true),
                                CRELATIONSHIPCODE = bllBase.String(s[Strings.Get(193567)], true),
                                CBRANCHNAME = bllBase.String(s[Strings.Get(306172)], true),
                                CROCODE = bllBase.String(s[Strings.Get(333257)], true),
                                CRONAME = bllBase.String(s[Strings.Get(333225)], true),
                                CZOCODE = bllBase.String(s[Strings.Get(683835)], true),
                                CZONAME = bllBase.String(s[Strings.Get(683850)], true),
                                CFAMILYNAME = bllBase.String(s[Strings.Get(719050)], true),
                                CSUBFAMILYNAME = bllBase.String(s[Strings.Get(718982)], true),
                                CDEALERNAME = bllBase.String(s[Strings.Get(608399)], true),
                                CTEAMLEADERNAME = bllBase.String(s[Strings.Get(716674)], true),
                                CINTRODUCERNAME = bllBase.String(s[Strings.Get(716705)], true),
                                CRELATIONSHIPNAME = bllBase.String(s[Strings.Get(1034386)], true),
                                CNATIONALHEADCODE = bllBase.String(s[Strings.Get(1034421)], true),
                                CNATIONALHEADNAME = bllBase.String(s[Strings.Get(1034456)], true),
                                CREGIONALHEADCODE = bllBase.String(s[Strings.Get(1034491)], true),
                                CREGIONALHEADNAME = bllBase.String(s[Strings.Get(1034526)], true),
                                CREGIONALMANAGERCODE = bllBase.String(s[Strings.Get(1034561)], true),
                                CREGIONALMANAGERNAME = bllBase.String(s[Strings.Get(1034602)], true),
                                CAREAMANAGERCODE = bllBase.String(s[Strings.Get(1034643)], true),
                                CAREAMANAGERNAME = bllBase.String(s[Strings.Get(1034676)], true),
                                CBRANCHMANAGERCODE = bllBase.String(s[Strings.Get(1034709)], true),
                                CBRANCHMANAGERNAME = bllBase.String(s[Strings.Get(1034746)], true),
                                CCLUSTERHEADCODE = bllBase.String(s[Strings.Get(1034783)], true),
                                CCLUSTERHEADNAME = bllBase.String(s[Strings.Get(1034816)], true),
                                CTEAMMANAGERCODE = bllBase.String(s[Strings.Get(1034849)], true),
                                CTEAMMANAGERNAME = bllBase.String(s[Strings.Get(1034882)], true),
                                NQUANTITY = bllBase.Double(s[Strings.Get(10432)]),
                                NUNPLEDGEQTY = bllBase.Double(s[Strings.Get(1374964)]),
                                NNETQUANTITY = bllBase.Double(s[Strings.Get(306623)]),
                                NMARKETRATE = bllBase.Double(s[Strings.Get(290186)]),
                                NMARKETVALUE = bllBase.Double(s[Strings.Get(10252)]),
                                NSCRIPVALFACTOR = bllBase.Double(s[Strings.Get(290209)]),
                                NSCRIPVALBENFACTOR = bllBase.Double(s[Strings.Get(1374989)]),
                                NSCRIPILLVALVALUE = bllBase.Double(s[Strings.Get(1375026)]),
                                NSCRIPVALVALUE = bllBase.Double(s[Strings.Get(1375067)])
                            };
                            // CCLIENTBOID is the pledgee DP id column, then string-table entry
                            // 12989, then the pledgee DP code column.
                            Instance.CCLIENTBOID = (bllBase.String(s[Strings.Get(288856)], true).Length < 2 || bllBase.String(s[Strings.Get(288856)], true).Substring(0, 2) != Strings.Get(202139)) ? bllBase.String(s[Strings.Get(288856)], true) + Strings.Get(12989) + bllBase.String(s[Strings.Get(288881)], true) : bllBase.String(s[Strings.Get(288856)], true) + Strings.Get(12989) + bllBase.String(s[Strings.Get(288881)], true);
                            return Instance;
                }).ToList();
                return Compressor.Execute(lstGeneral, true, false, "");
            }
            return null;
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            // Only the DAL and the table are released here.
            DisposeDAL();
            DisposeDataTable(ref dt);
        }
    }

    /// <summary>
    /// Writes the pledge-detail report to a file through the Ledger report writer and returns that
    /// file zipped. Unlike GetPledgeDetails, this method forwards tcBranchfilter to the DAL without
    /// splitting it.
    /// </summary>
    public Model.clsZipFile getPledgeDtlsDosfile(DateTime tdHoldingupto, DateTime tdMarketdate, string tcPledgefilter, int tnEntirebranch, string tcBranchfilter, int tnEntireregion, string tcRegionfilter, int tnEntirezone, string tcZonefilter, string tcFileName, int tnCopies, string p_OutputType)
    {
        DataTable dt = null;

        _DAL = new DAL.dalBusinessIntel(currentUserObj);

        try
        {
            dt = _DAL.GetPledgeDetails(tdHoldingupto, tdMarketdate, tcPledgefilter, tnEntirebranch, tcBranchfilter, tnEntireregion, tcRegionfilter, tnEntirezone, tcZonefilter);
            var ldosPledgeFile = new BLL.DosReports.dosPledgeDetails.Ledger();
            ldosPledgeFile.tcReportselect = p_OutputType;
            // The output path is tcFileName with string-table entry 8733 appended. fnZipData below
            // zips this same path, so PrintBody has to write the file first.
            ldosPledgeFile.tcOutputfile = tcFileName + Strings.Get(8733);
            ldosPledgeFile.tnTotcopies = tnCopies;
            // The exchange, branch and beneficiary DP settings are fixed to 0 or empty here. Only
            // the output type, copies and dates come from the arguments, and the firm name and
            // financial year come from the user.
            ldosPledgeFile.tnEntireexchange = 0;
            ldosPledgeFile.tcBranchcode = string.Empty;
            ldosPledgeFile.tcBendpcode = string.Empty;
            ldosPledgeFile.tcExchangecode = string.Empty;
            ldosPledgeFile.gcFinancialyear = currentUserObj.FinancialYear;
            ldosPledgeFile.gcFirmname = currentUserObj.CompanyName;
            ldosPledgeFile.dtUptoDate = tdHoldingupto;
            ldosPledgeFile.tdMarketdate = tdMarketdate;
            ldosPledgeFile.PrintBody(dt);
            return ServerZip.fnZipData(ldosPledgeFile.tcOutputfile);
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            // Releases the DAL and the table whether the report succeeded or failed.
            DisposeDAL();
            DisposeDataTable(ref dt);
        }
    }

    /// <summary>
    /// Returns two packed collections in order: rows from table 0 through loadUnMarkPldgeStk, then
    /// rows from table 1 through loadMarkPldgeStk. The DAL's dataset must contain at least two
    /// tables, because indexing a missing table throws.
    /// </summary>
    public Model.clsZipFile getUnMarkPledgeStock(string tcPledgeCode, string tcScripCode, string tcincludemarginacc, string tcclearbalance)
    {
        List<Model.ListContainer> lstByt = new List<Model.ListContainer>();
        List<Model.modUnMkPledgeStk> lstPldgeStk = new List<Model.modUnMkPledgeStk>();
        List<Model.modUnMkPledgeStk> lstUnPldgeStk = new List<Model.modUnMkPledgeStk>();
        DataSet ds = null;
        _DAL = new DAL.dalBusinessIntel(currentUserObj);
        try
        {
            ds = _DAL.getUnMarkPledgeStock(tcPledgeCode, tcScripCode, tcincludemarginacc, tcclearbalance);
            // A table with no rows leaves its list empty, but the empty list is still packed, so
            // the payload always has two entries.
            if (ds.Tables[0] is not null && ds.Tables[0].Rows.Count > 0)
                lstPldgeStk = loadUnMarkPldgeStk(ds.Tables[0]);
            if (ds.Tables[1] is not null && ds.Tables[1].Rows.Count > 0)
                lstUnPldgeStk = loadMarkPldgeStk(ds.Tables[1]);
            lstByt = Compressor.AddCollection(new[] { Compressor.ExeByte(lstPldgeStk, ""), Compressor.ExeByte(lstUnPldgeStk, "") });
            return Compressor.Execute(lstByt, true, false, "");
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            DisposeDAL();
            DisposeDataSet(ref ds);
            this.DisposeGenericList<Model.ListContainer>(ref lstByt);
            this.DisposeGenericList<Model.modUnMkPledgeStk>(ref lstPldgeStk);
            this.DisposeGenericList<Model.modUnMkPledgeStk>(ref lstUnPldgeStk);
        }
    }

    private List<Model.modUnMkPledgeStk> loadMarkPldgeStk(DataTable pdt)
    {
        // Aggregate layout: the date, scrip and account, with the total pledged, total unpledged
        // and net figures as Double.
        List<Model.modUnMkPledgeStk> plstpldgestk = new List<Model.modUnMkPledgeStk>();
        plstpldgestk = pdt.Rows.Cast<DataRow>().Select(s => new Model.modUnMkPledgeStk()
        {
            dDtoftran = bllBase.DateTime(s[Strings.Get(1099664)]),
            cScripcode = bllBase.String(s[Strings.Get(202699)], true),
            Fibsacct = bllBase.String(s[Strings.Get(746569)], true),
            nTotalpledge = bllBase.Double(s[Strings.Get(1375194)]),
            nTotalUnpledge = bllBase.Double(s[Strings.Get(1375219)]),
            nNetpledge = bllBase.Double(s[Strings.Get(1375248)])
        }).ToList();
        return plstpldgestk;
    }

    private List<Model.modUnMkPledgeStk> loadUnMarkPldgeStk(DataTable pdt)
    {
        // Transaction layout: quantities, holdings, depositories and ledger balance. Every row is
        // stamped with the same Rowstate value, taken from entry 109942.
        List<Model.modUnMkPledgeStk> plist = new List<Model.modUnMkPledgeStk>();
        plist = pdt.Rows.Cast<DataRow>().Select(s => new Model.modUnMkPledgeStk()
        {
            nTransactionNo = bllBase.Int32(s[Strings.Get(1375269)]),
            dDtoftran = bllBase.DateTime(s[Strings.Get(1099664)]),
            cclientcode = bllBase.String(s[Strings.Get(152269)], true),
            fibsacct = bllBase.String(s[Strings.Get(828851)], true),
            cclientdpcode = bllBase.String(s[Strings.Get(1375298)], true),
            cclientdpid = bllBase.String(s[Strings.Get(1375325)], true),
            nUnpledgeqty = bllBase.Double(s[Strings.Get(1227393)]),
            nPledgeqty = bllBase.Double(s[Strings.Get(1375348)]),
            nBenHolding = bllBase.Double(s[Strings.Get(1375369)]),
            cISIN = bllBase.String(s[Strings.Get(1203132)], true),
            crecdepository = bllBase.String(s[Strings.Get(1375392)], true),
            cgivdepository = bllBase.String(s[Strings.Get(1375421)], true),
            nLedgerBalance = bllBase.Double(s[Strings.Get(1375450)]),
            Rowstate = Strings.Get(109942)
        }).ToList();
        return plist;
    }

    // Common function to covert to db object
    public string SaveUnMarkPledgeStock(List<Model.modUnMkPledgeStk> lstUnMkPledgeStk)
    {
        // Uses its own DAL instance, not the shared _DAL field, and returns the DAL's string
        // result unchanged.
        return new DAL.dalBusinessIntel(currentUserObj).SaveUnMarkPledgeStock(lstUnMkPledgeStk);
    }

    /// <summary>
    /// Sends the edited rows to the DAL and returns the rows it gives back, converted by
    /// loadUnmarkall and packed.
    /// </summary>
    public Model.clsZipFile submodifyPledge(List<Model.modUnMkPledgeStk> lstsubmodifypledge)
    {
        DataTable dt = new DataTable();
        List<Model.modUnMkPledgeStk> lstsubmodifypledge1 = new List<Model.modUnMkPledgeStk>();
        try
        {
            // Here the DAL is created inside the try, so a failing constructor still reaches the
            // finally block.
            _DAL = new DAL.dalBusinessIntel(currentUserObj);
            dt = _DAL.submodifyPledge(lstsubmodifypledge);
            lstsubmodifypledge1 = loadUnmarkall(dt);
            return Compressor.Execute(lstsubmodifypledge1, true, false, "");
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            DisposeDAL();
            DisposeDataTable(ref dt);
            this.DisposeGenericList<Model.modUnMkPledgeStk>(ref lstsubmodifypledge1);
        }
    }

    // Common function to convert to list.
    private List<Model.modUnMkPledgeStk> loadUnmarkall(DataTable pdt)
    {
        List<Model.modUnMkPledgeStk> plstpldgestk = new List<Model.modUnMkPledgeStk>();
        // Only four fields are read from columns; NSelect is derived separately below.
        plstpldgestk = pdt.Rows.Cast<DataRow>().Select(s =>
        {
                var Instance = new Model.modUnMkPledgeStk()
                {
                    nTransactionNo = bllBase.Int32(s[Strings.Get(1375479)]),
                    cclientcode = bllBase.String(s[Strings.Get(152269)], true),
                    nPledgeqty = bllBase.Double(s[Strings.Get(1375508)]),
                    cPledgeCode = bllBase.String(s[Strings.Get(1375523)], true)
                };
                // NSelect is true only when the column text equals entry 14870 exactly, using
                // string equality, which is ordinal and case-sensitive; any other value gives
                // false.
                Instance.NSelect = bllBase.String(s[Strings.Get(1375548)], true) == Strings.Get(14870);
                return Instance;
        }).ToList();
        return plstpldgestk;
    }

    // Common function to covert to db object.
    public string SaveModifyPledgeeCode(List<Model.modUnMkPledgeStk> lstUnMkPledgeStk)
    {
        // Like SaveUnMarkPledgeStock, this creates a separate DAL and returns its string result
        // without touching _DAL.
        return new DAL.dalBusinessIntel(currentUserObj).SaveModifyPledgeeCode(lstUnMkPledgeStk);
    }
}
