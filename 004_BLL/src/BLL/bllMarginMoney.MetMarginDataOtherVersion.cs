/*
 * Fetches one day's per-client margin and mark-to-market rows through a single LoadSP call and
 * turns each returned row into a Model.Mtmreport. GetMetMarginData_SP builds a DataSet with two
 * tables. DTIN holds caller and session details, and DTIO1 holds an exchange code and a from/to
 * date pair. The method passes that DataSet by reference to LoadSP along with the transaction
 * collector, then reads the DTOT table back out of it. Each DTOT row is copied field by field into
 * a report object, and a set of display strings is derived from sums of its margin, MTM and
 * benefit columns. The projection is deferred, so the conversion work happens when the caller
 * enumerates the result, not when the method returns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Data.OleDb;

namespace BLL
{
    /// <summary>
    /// 실시간 마진 데이터 처리 모듈....
    /// 당일 시간의 컬렉션 실시간 데이터....
    /// </summary>
    public partial class bllMarginMoney : BLL.BllDisposable
    {
        #region 실시간 고객별 마진 보증금 데이터?...
        #region Protected Method...
        /// <summary>
        /// Returns one Mtmreport per DTOT row for pd8Date, which serves as both ends of the date
        /// range sent to the procedure. pTran goes to both the server-date lookup and LoadSP, so
        /// the two calls share whatever transaction it carries. Because the method is protected in
        /// a partial class, the other parts of bllMarginMoney and derived classes can call it. The
        /// IEnumerable returned is a LINQ Select over the table rows, not a list; calling ToList on
        /// it fixes a single set of objects.
        /// </summary>
        protected IEnumerable<Model.Mtmreport> GetMetMarginData_SP(DataTableCollector pTran, DateTime pd8Date)
        {
            // DateTime.MinValue, the default for a DateTime, works as a "no date given" marker. In
            // that case the date is replaced by the server date read through pTran, so the report
            // covers the server's day rather than the client clock's. Any other value, including
            // one with a time part, is used as is, and only its date digits are sent.
            if (pd8Date == DateTime.MinValue)
                pd8Date = BLL.bllBase.GetServerDateObject(pTran);

            // The request is a DataSet whose table and column names the procedure call matches, so
            // renaming a table or column here changes what LoadSP sends. Columns.Add with only a
            // name creates string columns, so every value assigned below, including the integer
            // literal, is stored as text.
            var ds = new DTO.dtoDataSet();
            // DTIN is added first, so it is Tables[0]. The lines below address it by index and
            // would write into the wrong table if another table were added ahead of it. NRESULT,
            // NERRNUMBER and CERRMSG are created but never assigned here, so they stay DBNull in
            // the row.
            ds.Tables.Add("DTIN");
            ds.Tables[0].Columns.Add("CMODULEAREA");
            ds.Tables[0].Columns.Add("CPROGRAMID");
            ds.Tables[0].Columns.Add("CUSERID");
            ds.Tables[0].Columns.Add("CSYSIP");
            ds.Tables[0].Columns.Add("CCOMNAME");
            ds.Tables[0].Columns.Add("NCOMPORT");
            ds.Tables[0].Columns.Add("NRESULT");
            ds.Tables[0].Columns.Add("NERRNUMBER");
            ds.Tables[0].Columns.Add("CERRMSG");
            ds.Tables[0].Columns.Add("CSQLSCRIPT");
            ds.Tables[0].Columns.Add("RESULT");

            // DTIO1 carries the query parameters in one row: the exchange code and the from and to
            // dates. It is the second table, but the code addresses it by name, so its position
            // does not matter.
            ds.Tables.Add("DTIO1");
            ds.Tables[1].Columns.Add("CEXCHCODE");
            ds.Tables[1].Columns.Add("D8DATE_FROM");
            ds.Tables[1].Columns.Add("D8DATE_TO");

            // The row is added to the table before its fields are filled. In ADO.NET an attached
            // row still takes values assigned afterwards, so this order works. dr is later reused
            // for the DTIO1 row, so every DTIN assignment must come before that reassignment.
            DataRow dr = ds.Tables[0].NewRow();
            ds.Tables[0].Rows.Add(dr);
            // The module name, user id and user IP come from SessionM under these keys, so the
            // request carries the current session's identity rather than anything passed in.
            // CPROGRAMID is fixed to this class's name.
            dr["CMODULEAREA"] = BLL.bllBase.SessionM("UserModuleName");
            dr["CPROGRAMID"] = "bllMarginMoney";
            dr["CUSERID"] = BLL.bllBase.SessionM("UserID");
            dr["CSYSIP"] = BLL.bllBase.SessionM("UserIP");
            dr["CSQLSCRIPT"] = "";
            dr["RESULT"] = "";

            // CCOMNAME and NCOMPORT are the same literals on every call; the string column stores
            // NCOMPORT's integer as text.
            dr["CCOMNAME"] = "VELVONOR.bllMarginMoney.MtmMarginAmount";
            dr["NCOMPORT"] = 9999;

            // From here dr refers to the new DTIO1 row, which is reached by name rather than
            // index.
            dr = ds.Tables["DTIO1"].NewRow();
            ds.Tables["DTIO1"].Rows.Add(dr);
            dr["CEXCHCODE"] = "";
            // Both dates are formatted with the same yyyyMMdd pattern from the one pd8Date, so the
            // range always spans a single day and any time of day is dropped. Widening the range
            // would need separate values for these two lines.
            dr["D8DATE_FROM"] = pd8Date.ToString("yyyyMMdd");
            dr["D8DATE_TO"] = pd8Date.ToString("yyyyMMdd");

            // LoadSP receives the XML path, the procedure name, the transaction and the DataSet by
            // ref. The result table is read from ds after the call, so the code uses whatever
            // DataSet ds refers to when LoadSP returns.
            var s = BLL.bllBase.LoadSP(BLL.bllBase.ServerPathXML, "F_MTMREPORT2_S", pTran, ref ds);
            // The output is expected in a table named DTOT. DataTableCollection's string indexer
            // returns null for a name it does not hold, and the as cast keeps that null. A missing
            // DTOT therefore throws a NullReferenceException on the next line, at call time rather
            // than during enumeration.
            var mtmTable = ds.Tables["DTOT"] as DataTable;

            // Rows.OfType<DataRow>() gives a typed sequence over the row collection, and Select
            // wraps it lazily. mtmTable.Rows is read now, but the lambda runs per row only when
            // the result is enumerated. It runs again on each new enumeration and produces fresh
            // Mtmreport objects each time. Changes to mtmTable's rows made before enumeration show
            // up in the output, and an empty DTOT yields an empty sequence, not null.
            var result = mtmTable.Rows.OfType<DataRow>().Select(r =>
                                                            {
                                                                // Three read styles are mixed here. Columns read
                                                                // through r["name"] directly, such as CMTMDATE,
                                                                // CCLIENTCODE and the CCLICODE to CRELATIONSHIPCODE
                                                                // group, must exist in DTOT, because the DataRow
                                                                // indexer throws ArgumentException for an unknown
                                                                // column. Columns guarded by
                                                                // mtmTable.Columns.Contains fall back to 0 when DTOT
                                                                // lacks them. The rest go through
                                                                // BLLConverter.GetDouble or GetString with the row
                                                                // and column name. The {0:f2} strings round a double
                                                                // sum to two decimals: NNSECASHMARGIN 1200.5 plus
                                                                // NBSECASHMARGIN 300.256 gives NEODCAPITAL
                                                                // "1500.76".
                                                                var rmtm = new Model.Mtmreport
                                                                {
                                                                    CMTMDATE = BLL.bllBase.DateTime(r["CMTMDATE"]),
                                                                    CTERMCODE = BLL.bllBase.String(r["CTERMCODE"], true),
                                                                    NSPANMAR = BLL.bllBase.Double(r["NSPANMAR"]),
                                                                    NBUYPREM = BLL.bllBase.Double(r["NBUYPREM"]),
                                                                    NINITMARG = BLL.bllBase.Double(r["NINITMARG"]),
                                                                    NEXPVALUE = BLL.bllBase.Double(r["NEXPVALUE"]),
                                                                    CACIND = BLL.bllBase.String(r["CACIND"], true),
                                                                    NMARCOLECT = BLL.bllBase.Double(r["NMARCOLECT"]),
                                                                    NOTHCOLLECT = BLL.bllBase.Double(r["NOTHCOLLECT"]),
                                                                    NOTHCOLLECTPLUS2 = BLLConverter.GetDouble(r, "NOTHCOLLECTPLUS2"),
                                                                    NTOTALCOLLECTION = BLL.bllBase.Double(r["NTOTALCOLLECTION"]),
                                                                    CCLINAME = BLL.bllBase.String(r["CCLINAME"], true),
                                                                    CCLIENTCODE = BLL.bllBase.String(r["CCLIENTCODE"], true),
                                                                    NNSEMARGIN = mtmTable.Columns.Contains("NNSEMARGIN") ? BLL.bllBase.Double(r["NNSEMARGIN"]) : 0,
                                                                    NNSECURMAR = mtmTable.Columns.Contains("NNSECURMAR") ? BLL.bllBase.Double(r["NNSECURMAR"]) : 0,
                                                                    NMCXCURMAR = mtmTable.Columns.Contains("NMCXCURMAR") ? BLL.bllBase.Double(r["NMCXCURMAR"]) : 0,
                                                                    NBSEFMAR = mtmTable.Columns.Contains("NBSEFMAR") ? BLL.bllBase.Double(r["NBSEFMAR"]) : 0,
                                                                    NBSECURMAR = mtmTable.Columns.Contains("NBSECURMAR") ? BLL.bllBase.Double(r["NBSECURMAR"]) : 0,
                                                                    NMCXCAPMAR = mtmTable.Columns.Contains("NMCXCAPMAR") ? BLL.bllBase.Double(r["NMCXCAPMAR"]) : 0,
                                                                    NNSEMARGINCOLL = mtmTable.Columns.Contains("NNSEMARGINCOLL") ? BLL.bllBase.Double(r["NNSEMARGINCOLL"]) : 0,
                                                                    NNSECURMARCOLL = mtmTable.Columns.Contains("NNSECURMARCOLL") ? BLL.bllBase.Double(r["NNSECURMARCOLL"]) : 0,
                                                                    NMCXCURMARCOLL = mtmTable.Columns.Contains("NMCXCURMARCOLL") ? BLL.bllBase.Double(r["NMCXCURMARCOLL"]) : 0,
                                                                    NBSEFMARCOLL = mtmTable.Columns.Contains("NBSEFMARCOLL") ? BLL.bllBase.Double(r["NBSEFMARCOLL"]) : 0,
                                                                    NMCXCAPMARCOLL = mtmTable.Columns.Contains("NMCXCAPMARCOLL") ? BLL.bllBase.Double(r["NMCXCAPMARCOLL"]) : 0,
                                                                    NBSECURMARCOLL = mtmTable.Columns.Contains("NBSECURMARCOLL") ? BLL.bllBase.Double(r["NBSECURMARCOLL"]) : 0,
                                                                    NFAMILYCREDIT = mtmTable.Columns.Contains("NFAMILYCREDIT") ? BLL.bllBase.Double(r["NFAMILYCREDIT"]) : 0,
                                                                    NDELIVERYMARGIN = mtmTable.Columns.Contains("NDELIVERYMARGIN") ? BLL.bllBase.Double(r["NDELIVERYMARGIN"]) : 0,
                                                                    NADDITIONALMARGIN = BLLConverter.GetDouble(r, "NADDITIONALMARGIN"),
                                                                    NMTMLOSS = mtmTable.Columns.Contains("NMTMLOSS") ? BLL.bllBase.Double(r["NMTMLOSS"]) : 0,
                                                                    NNSECOMMAR = mtmTable.Columns.Contains("NNSECOMMAR") ? BLL.bllBase.Double(r["NNSECOMMAR"]) : 0,
                                                                    NBSECOMMAR = mtmTable.Columns.Contains("NBSECOMMAR") ? BLL.bllBase.Double(r["NBSECOMMAR"]) : 0,
                                                                    NBSECOMMARCOLL = mtmTable.Columns.Contains("NBSECOMMARCOLL") ? BLL.bllBase.Double(r["NBSECOMMARCOLL"]) : 0,
                                                                    NNSECOMMARCOLL = mtmTable.Columns.Contains("NNSECOMMARCOLL") ? BLL.bllBase.Double(r["NNSECOMMARCOLL"]) : 0,
                                                                    NMCXCOMMARGIN = mtmTable.Columns.Contains("NMCXCOMMARGIN") ? BLL.bllBase.Double(r["NMCXCOMMARGIN"]) : 0,
                                                                    NNCDXMARGIN = mtmTable.Columns.Contains("NNCDXMARGIN") ? BLL.bllBase.Double(r["NNCDXMARGIN"]) : 0,
                                                                    NICEXMTM = mtmTable.Columns.Contains("NICEXMTM") ? BLL.bllBase.Double(r["NICEXMTM"]) : 0,
                                                                    NNCOMMTM = mtmTable.Columns.Contains("NNCOMMTM") ? BLL.bllBase.Double(r["NNCOMMTM"]) : 0,
                                                                    NBCOMMTM = mtmTable.Columns.Contains("NBCOMMTM") ? BLL.bllBase.Double(r["NBCOMMTM"]) : 0,
                                                                    NBSECASHMARGIN = mtmTable.Columns.Contains("NBSECASHMARGIN") ? BLL.bllBase.Double(r["NBSECASHMARGIN"]) : 0,
                                                                    NBSECASHMTM = mtmTable.Columns.Contains("NBSECASHMTM") ? BLL.bllBase.Double(r["NBSECASHMTM"]) : 0,
                                                                    NNSECASHMARGIN = mtmTable.Columns.Contains("NNSECASHMARGIN") ? BLL.bllBase.Double(r["NNSECASHMARGIN"]) : 0,
                                                                    NNSECASHMTM = mtmTable.Columns.Contains("NNSECASHMTM") ? BLL.bllBase.Double(r["NNSECASHMTM"]) : 0,
                                                                    NNSECASHMARGINCOLL = mtmTable.Columns.Contains("NNSECASHMARGINCOLL") ? BLL.bllBase.Double(r["NNSECASHMARGINCOLL"]) : 0,
                                                                    NBSECASHMARGINCOLL = mtmTable.Columns.Contains("NBSECASHMARGINCOLL") ? BLL.bllBase.Double(r["NBSECASHMARGINCOLL"]) : 0,
                                                                    /*거점정보 : 아래 정보 */
                                                                    CCLICODE = BLL.bllBase.String(r["CCLICODE"], true),
                                                                    CFAMILY = BLL.bllBase.String(r["CFAMILY"], true),
                                                                    CDEALERCODE = BLL.bllBase.String(r["CDEALERCODE"], true),
                                                                    CTEAMLEADER = BLL.bllBase.String(r["CTEAMLEADER"], true),
                                                                    CINTRODUCER = BLL.bllBase.String(r["CINTRODUCER"], true),
                                                                    CRELATIONSHIPCODE = BLL.bllBase.String(r["CRELATIONSHIPCODE"], true),
                                                                    /* Peak 정보 Margin */
                                                                    NNSEPEAKMARGIN = BLLConverter.GetDouble(r, "NNSEPEAKMARGIN"),
                                                                    NNSECURPEAKMARGIN = BLLConverter.GetDouble(r, "NNSECURPEAKMARGIN"),
                                                                    NBSECURPEAKMARGIN = BLLConverter.GetDouble(r, "NBSECURPEAKMARGIN"),
                                                                    NNSECASHPEAKMARGIN = BLLConverter.GetDouble(r, "NNSECASHPEAKMARGIN"),
                                                                    NBSECASHPEAKMARGIN = BLLConverter.GetDouble(r, "NBSECASHPEAKMARGIN"),
                                                                    NNSEPEAKMARGINCOLL = BLLConverter.GetDouble(r, "NNSEPEAKMARGINCOLL"),
                                                                    NNSECURPEAKMARCOLL = BLLConverter.GetDouble(r, "NNSECURPEAKMARCOLL"),
                                                                    NBSECURPEAKMARCOLL = BLLConverter.GetDouble(r, "NBSECURPEAKMARCOLL"),
                                                                    NNSECASHPEAKMARGINCOLL = BLLConverter.GetDouble(r, "NNSECASHPEAKMARGINCOLL"),
                                                                    NBSECASHPEAKMARGINCOLL = BLLConverter.GetDouble(r, "NBSECASHPEAKMARGINCOLL"),
                                                                    NPEAKMARGIN = BLLConverter.GetDouble(r, "NPEAKMARGIN"),
                                                                    NBCOMPEAKMARGIN = BLLConverter.GetDouble(r, "NBCOMPEAKMARGIN"),
                                                                    NBCOMPEAKMARGINCOLL = BLLConverter.GetDouble(r, "NBCOMPEAKMARGINCOLL"),
                                                                    NICEXPEAKMARGIN = BLLConverter.GetDouble(r, "NICEXPEAKMARGIN"),
                                                                    NICEXPEAKMARGINCOLL = BLLConverter.GetDouble(r, "NICEXPEAKMARGINCOLL"),
                                                                    NMCDXPEAKMARGIN = BLLConverter.GetDouble(r, "NMCDXPEAKMARGIN"),
                                                                    NMCDXPEAKMARGINCOLL = BLLConverter.GetDouble(r, "NMCDXPEAKMARGINCOLL"),
                                                                    NMCXCOMMARGINCOLL = BLLConverter.GetDouble(r, "NMCXCOMMARGINCOLL"),
                                                                    NNCDXMARGINCOLL = BLLConverter.GetDouble(r, "NNCDXMARGINCOLL"),
                                                                    NNCDXPEAKMARGIN = BLLConverter.GetDouble(r, "NNCDXPEAKMARGIN"),
                                                                    NNCDXPEAKMARGINCOLL = BLLConverter.GetDouble(r, "NNCDXPEAKMARGINCOLL"),
                                                                    NNCOMPEAKMARGIN = BLLConverter.GetDouble(r, "NNCOMPEAKMARGIN"),
                                                                    NNCOMPEAKMARGINCOLL = BLLConverter.GetDouble(r, "NNCOMPEAKMARGINCOLL"),
                                                                    NNMCEMARGINCOLL = BLLConverter.GetDouble(r, "NNMCEMARGINCOLL"),
                                                                    NTOTALSHORTAGE = BLLConverter.GetDouble(r, "NTOTALSHORTAGE"),
                                                                    NOTHERSHORT = BLLConverter.GetDouble(r, "NOTHERSHORT"),
                                                                    NPEAKSHORTAGE = BLLConverter.GetDouble(r, "NPEAKSHORTAGE"),
                                                                    NPEAKCOLLECT = BLLConverter.GetDouble(r, "NPEAKCOLLECT"),
                                                                    NNSEMINIMUMMARGIN = BLLConverter.GetDouble(r, "NNSEMINIMUMMARGIN"),
                                                                    NNSEADDITIONALMARGIN = BLLConverter.GetDouble(r, "NNSEADDITIONALMARGIN"),
                                                                    NBSEMINIMUMMARGIN = BLLConverter.GetDouble(r, "NBSEMINIMUMMARGIN"),
                                                                    NBSEADDITIONALMARGIN = BLLConverter.GetDouble(r, "NBSEADDITIONALMARGIN"),
                                                                    NBSECURPEAKMARGINCOLL = BLLConverter.GetDouble(r, "NBSECURPEAKMARGINCOLL"),
                                                                    NBSEFPEAKMARGINCOLL = BLLConverter.GetDouble(r, "NBSEFPEAKMARGINCOLL"),
                                                                    NBSEFPEAKMARGIN = BLLConverter.GetDouble(r, "NBSEFPEAKMARGIN"),
                                                                    NNMCEMARGIN = BLLConverter.GetDouble(r, "NNMCEMARGIN"),
                                                                    NNSECURPEAKMARGINCOLL = BLLConverter.GetDouble(r, "NNSECURPEAKMARGINCOLL"),
                                                                    NPEAKPAYMENTCREDIT = BLLConverter.GetDouble(r, "NPEAKPAYMENTCREDIT"),
                                                                    NCASHPEAKPAYMENTCREDIT = BLLConverter.GetDouble(r, "NCASHPEAKPAYMENTCREDIT"),
                                                                    NPEAKSTOCKCREDIT = BLLConverter.GetDouble(r, "NPEAKSTOCKCREDIT"),
                                                                    NMINCREDIT = BLLConverter.GetDouble(r, "NMINCREDIT"),
                                                                    NSNAP1PEAKMARGIN = BLLConverter.GetDouble(r, "NSNAP1PEAKMARGIN"),
                                                                    NSEBIMTFCREDIT = BLLConverter.GetDouble(r, "NSEBIMTFCREDIT"),
                                                                    NPEAKMARGINSHORTAGE = BLLConverter.GetDouble(r, "NPEAKMARGINSHORTAGE"),
                                                                    NPEAKMARGINCOLL = BLLConverter.GetDouble(r, "NPEAKMARGINCOLL"),
                                                                    /*Line 2 이메일 정보 : 아래 정보 */
                                                                    CEMAILADDRESS = BLLConverter.GetString(r, "CEMAILADDRESS"),
                                                                    CEMAILBCC = BLLConverter.GetString(r, "CEMAILBCC"),
                                                                    CEMAILCC = BLLConverter.GetString(r, "CEMAILCC"),
                                                                    NEODCAPITAL = string.Format("{0:f2}", BLLConverter.GetDouble(r, "NNSECASHMARGIN") + BLLConverter.GetDouble(r, "NBSECASHMARGIN")),
                                                                    NEODFUTURE = string.Format("{0:f2}", BLLConverter.GetDouble(r, "NNSEMARGIN") + BLLConverter.GetDouble(r, "NBSEFMAR") + BLLConverter.GetDouble(r, "NMCXCAPMAR")),
                                                                    NEODCURRENCY = string.Format("{0:f2}", BLLConverter.GetDouble(r, "NNSECURMAR") + BLLConverter.GetDouble(r, "NMCXCURMAR") + BLLConverter.GetDouble(r, "NBSECURMAR")),
                                                                    NEODMCX = string.Format("{0:f2}", BLLConverter.GetDouble(r, "NMCXCOMMARGIN")),
                                                                    NEODNCDEX = string.Format("{0:f2}", BLLConverter.GetDouble(r, "NNCDXMARGIN")),
                                                                    NMTMDEBITAMOUNT = string.Format("{0:f2}", BLLConverter.GetDouble(r, "NBSECASHMTM") + BLLConverter.GetDouble(r, "NNSECASHMTM") + BLLConverter.GetDouble(r, "NNCOMMTM") + BLLConverter.GetDouble(r, "NBCOMMTM") + BLLConverter.GetDouble(r, "NMTMLOSS")),
                                                                    NLEDGERBALANCE = string.Format("{0:f2}", BLLConverter.GetDouble(r, "NLEDGERBALANCE")),
                                                                    NEARLYAYINBENEFIT = string.Format("{0:f2}", BLLConverter.GetDouble(r, "NEPIBENEFIT")),
                                                                    NSHAREPLEDGEMARGINBENEFIT = string.Format("{0:f2}", BLLConverter.GetDouble(r, "NPLEDGESTOCKBENEFIT")),
                                                                    NATOTAL = string.Format("{0:f2}", BLLConverter.GetDouble(r, "NNSECASHMARGIN") + BLLConverter.GetDouble(r, "NBSECASHMARGIN") + BLLConverter.GetDouble(r, "NNSEMARGIN") + BLLConverter.GetDouble(r, "NBSEFMAR") + BLLConverter.GetDouble(r, "NMCXCAPMAR") + BLLConverter.GetDouble(r, "NNSECURMAR") + BLLConverter.GetDouble(r, "NMCXCURMAR") + BLLConverter.GetDouble(r, "NBSECURMAR") + BLLConverter.GetDouble(r, "NMCXCOMMARGIN") + BLLConverter.GetDouble(r, "NNCDXMARGIN") + BLLConverter.GetDouble(r, "NBSECASHMTM") + BLLConverter.GetDouble(r, "NNSECASHMTM") + BLLConverter.GetDouble(r, "NNCOMMTM") + BLLConverter.GetDouble(r, "NBCOMMTM") + BLLConverter.GetDouble(r, "NMTMLOSS")),
                                                                    NBTOTAL = string.Format("{0:f2}", BLLConverter.GetDouble(r, "NLEDGERBALANCE") + BLLConverter.GetDouble(r, "NEPIBENEFIT") + BLLConverter.GetDouble(r, "NPLEDGESTOCKBENEFIT")),
                                                                    NCTOTAL = string.Format("{0:f2}", BLLConverter.GetDouble(r, "NNSECASHMARGIN") + BLLConverter.GetDouble(r, "NBSECASHMARGIN") + BLLConverter.GetDouble(r, "NNSEMARGIN") + BLLConverter.GetDouble(r, "NBSEFMAR") + BLLConverter.GetDouble(r, "NMCXCAPMAR") + BLLConverter.GetDouble(r, "NNSECURMAR") + BLLConverter.GetDouble(r, "NMCXCURMAR") + BLLConverter.GetDouble(r, "NBSECURMAR") + BLLConverter.GetDouble(r, "NMCXCOMMARGIN") + BLLConverter.GetDouble(r, "NNCDXMARGIN") + BLLConverter.GetDouble(r, "NBSECASHMTM") + BLLConverter.GetDouble(r, "NNSECASHMTM") + BLLConverter.GetDouble(r, "NNCOMMTM") + BLLConverter.GetDouble(r, "NBCOMMTM") + BLLConverter.GetDouble(r, "NMTMLOSS") - (BLLConverter.GetDouble(r, "NLEDGERBALANCE") + BLLConverter.GetDouble(r, "NEPIBENEFIT") + BLLConverter.GetDouble(r, "NPLEDGESTOCKBENEFIT"))),
                                                                    NEPIBENEFIT = BLLConverter.GetDouble(r, "NEPIBENEFIT"),
                                                                    NPLEDGESTOCKBENEFIT = BLLConverter.GetDouble(r, "NPLEDGESTOCKBENEFIT"),
                                                                    CNEPIBENEFIT = string.Format("{0:f2}", BLLConverter.GetDouble(r, "NEPIBENEFIT")),
                                                                    CNPLEDGESTOCKBENEFIT = string.Format("{0:f2}", BLLConverter.GetDouble(r, "NPLEDGESTOCKBENEFIT")),
                                                                    CPNCCAPITAL = string.Format("{0:f2}", BLLConverter.GetDouble(r, "NBSECASHPEAKMARGIN") + BLLConverter.GetDouble(r, "NNSECASHPEAKMARGIN")),
                                                                    CPNCFUTURE = string.Format("{0:f2}", BLLConverter.GetDouble(r, "NNSEPEAKMARGIN") + BLLConverter.GetDouble(r, "NBSEFPEAKMARGIN")),
                                                                    CPNCCURRENCY = string.Format("{0:f2}", BLLConverter.GetDouble(r, "NNSECURPEAKMARGIN") + BLLConverter.GetDouble(r, "NBSECURPEAKMARGIN")),
                                                                    CPNCMCX = string.Format("{0:f2}", BLLConverter.GetDouble(r, "NMCDXPEAKMARGIN")),
                                                                    CPNCNCDEX = string.Format("{0:f2}", BLLConverter.GetDouble(r, "NNCDXPEAKMARGIN")),
                                                                    NA2TOTAL = string.Format("{0:f2}", BLLConverter.GetDouble(r, "NBSECASHPEAKMARGIN") + BLLConverter.GetDouble(r, "NNSECASHPEAKMARGIN") + BLLConverter.GetDouble(r, "NNSEPEAKMARGIN") + BLLConverter.GetDouble(r, "NBSEFPEAKMARGIN") + BLLConverter.GetDouble(r, "NNSECURPEAKMARGIN") + BLLConverter.GetDouble(r, "NBSECURPEAKMARGIN") + BLLConverter.GetDouble(r, "NMCDXPEAKMARGIN") + BLLConverter.GetDouble(r, "NNCDXPEAKMARGIN")),
                                                                    NB2TOTAL = string.Format("{0:f2}", BLLConverter.GetDouble(r, "NEPIBENEFIT") + BLLConverter.GetDouble(r, "NPLEDGESTOCKBENEFIT")),
                                                                    NC2TOTAL = string.Format("{0:f2}", BLLConverter.GetDouble(r, "NBSECASHPEAKMARGIN") + BLLConverter.GetDouble(r, "NNSECASHPEAKMARGIN") + BLLConverter.GetDouble(r, "NNSEPEAKMARGIN") + BLLConverter.GetDouble(r, "NBSEFPEAKMARGIN") + BLLConverter.GetDouble(r, "NNSECURPEAKMARGIN") + BLLConverter.GetDouble(r, "NBSECURPEAKMARGIN") + BLLConverter.GetDouble(r, "NMCDXPEAKMARGIN") + BLLConverter.GetDouble(r, "NNCDXPEAKMARGIN") - (BLLConverter.GetDouble(r, "NEPIBENEFIT") + BLLConverter.GetDouble(r, "NPLEDGESTOCKBENEFIT")))
                                                                };

                                                                // Every total string is summed from raw column
                                                                // doubles, not from the rounded strings beside it.
                                                                // NATOTAL adds the fifteen columns behind the NEOD
                                                                // pieces and NMTMDEBITAMOUNT, and NBTOTAL adds
                                                                // NLEDGERBALANCE, NEPIBENEFIT and
                                                                // NPLEDGESTOCKBENEFIT. NCTOTAL subtracts the second
                                                                // sum from the first before rounding, so it can
                                                                // differ from the shown difference by 0.01: raw
                                                                // 10.004 and 5.006 show as "10.00" and "5.01", yet
                                                                // NCTOTAL is "5.00". NA2TOTAL, NB2TOTAL and NC2TOTAL
                                                                // follow the same scheme over the eight CPNC peak
                                                                // columns and the two benefits. A column added to a
                                                                // piece must also be added to its total.
                                                                return rmtm;
                                                            });

            // The caller receives the unevaluated sequence, so any exception from the per-row
            // reads, such as an unknown column, is raised during enumeration rather than here. The
            // f2 strings use the current culture's decimal separator as it stands at enumeration
            // time. In the returned objects, NEARLYAYINBENEFIT and NSHAREPLEDGEMARGINBENEFIT are
            // filled from the NEPIBENEFIT and NPLEDGESTOCKBENEFIT columns. Those two columns also
            // appear as raw doubles and as CN-prefixed strings.
            return result;
        }

        #endregion
        #endregion
    }
}
