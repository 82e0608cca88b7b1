using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Http;
using Microsoft.CSharp.RuntimeBinder;
using Model;

namespace BLL
{
    public partial class BLLExciseTaxPayable : DosPrinting
    {
        /// <summary>
        /// Maps every row, so an empty table gives an empty list and a null table throws. Only
        /// PRICE is converted to a number; the amount columns stay strings as they come from the
        /// row. Three property names differ from their columns: DESC reads DESCRIPTION, BROKERAGE
        /// reads TBRKAMT and NET reads NETAMT.
        /// </summary>
        private List<FinQRCode> ToFinQrCodes(DataTable dt)
        {
            // The null start is overwritten on the next line, and ToList always yields a list, so
            // a non-null table never gives null.
            List<FinQRCode> finQrCodeList = null;
            // Row order is kept, so item n comes from row n. PRICE is converted to decimal and
            // then formatted back with Convert.ToString, which uses the current culture, so its
            // text can differ from the cell's own text. The other columns are only read as text
            // through ToStr.
            finQrCodeList = dt.Rows.Cast<DataRow>().Select(row => new FinQRCode()
            {
                SLNO = row["SLNO"].ToStr(),
                TRDATE = row["TRDATE"].ToStr(),
                PT = row["PT"].ToStr(),
                DESC = row["DESCRIPTION"].ToStr(),
                TYPE = row["TYPE"].ToStr(),
                QTY = row["QTY"].ToStr(),
                PRICE = Convert.ToString(row["PRICE"].ToDecimal()),
                BROKERAGE = row["TBRKAMT"].ToStr(),
                NET = row["NETAMT"].ToStr(),
                GSTONBROK = row["GSTONBROK"].ToStr(),
                TOTAL = row["TOTAL"].ToStr()
            }).ToList();

            // A table with n rows yields n FinQRCode items; no row is filtered or merged.
            return finQrCodeList;
        }
        /// <summary>
        /// One Cancelinvoice is built per row, with amounts as double and the invoice number as
        /// int. Every listed column must be present in the table, or the indexer throws.
        /// </summary>
        private List<Cancelinvoice> ToCancelInvoices(DataTable dt)
        {
            // Holds Cancelinvoice items despite its name, and like the QR mapping the null start
            // is always replaced by the query result.
            List<Cancelinvoice> finQrCodeList = null;
            finQrCodeList = dt.Rows.Cast<DataRow>().Select(row => new Cancelinvoice()
            {
                NCTRADEINV = Convert.ToString(row["NCTRADEINV"].ToInt()),
                NCTRADEINVNAME = row["NCTRADEINVNAME"].ToStr(),
                TRDATE = Convert.ToString(row["TRDATE"].ToDateTime()),
                NTOTBASE = Convert.ToString(row["NTOTBASE"].ToDouble()),
                NBASE = Convert.ToString(row["NBASE"].ToDouble()),
                NSERVICE = Convert.ToString(row["NSERVICE"].ToDouble()),
                NBROKAMT = Convert.ToString(row["NBROKAMT"].ToDouble()),
                NPROInc = Convert.ToString(row["NPROInc"].ToDouble()),
                NOTHERCHARGES = Convert.ToString(row["NOTHERCHARGES"].ToDouble()),
                NSLFEE = Convert.ToString(row["NSLFEE"].ToDouble()),
                NSERVICETAX = Convert.ToString(row["NSERVICETAX"].ToDouble()),
                NUTT = Convert.ToString(row["NUTT"].ToDouble()),
                NPROFEE = Convert.ToString(row["NPROFEE"].ToDouble()),
                NSTAMPDUTY = Convert.ToString(row["NSTAMPDUTY"].ToDouble()),
                NEXCHTXN = Convert.ToString(row["NEXCHTXN"].ToDouble()),
                NIPFFEE = Convert.ToString(row["NIPFFEE"].ToDouble()),
                NCLPFFEE = Convert.ToString(row["NCLPFFEE"].ToDouble()),
                NEPFFEE = Convert.ToString(row["NEPFFEE"].ToDouble()),
                NNETVAL = Convert.ToString(row["NNETVAL"].ToDouble()),
            }).ToList();

            // Every field of each Cancelinvoice is text, amounts included, so any caller that sums
            // them must parse them back.
            return finQrCodeList;
        }
        /// <summary>
        /// Income entries are mapped one per row. The column NBROKAMTT keeps its doubled final
        /// letter in the property name, so the two must match if either changes.
        /// </summary>
        private List<JVIncomeSC> ToJvIncomeList(DataTable dtincome)
        {
            // Same null-then-replace pattern as the other maps, so the returned list is never null
            // for a non-null table.
            List<JVIncomeSC> fetchincomelist = null;
            fetchincomelist = dtincome.Rows.Cast<DataRow>().Select(row => new JVIncomeSC()
            {
                TRDATE = Convert.ToString(row["TRDATE"].ToDateTime()),
                NPROFEE = Convert.ToString(row["NPROFEE"].ToDouble()),
                NOTHERCHARGES = Convert.ToString(row["NOTHERCHARGES"].ToDouble()),
                NBROKERAGE = Convert.ToString(row["NBROKERAGE"].ToDouble()),
                NSERVICETAX = Convert.ToString(row["NSERVICETAX"].ToDouble()),
                NBROKAMTT = Convert.ToString(row["NBROKAMTT"].ToDouble()),
                NEXCHTXN = Convert.ToString(row["NEXCHTXN"].ToDouble()),
                NSLFEE = Convert.ToString(row["NSLFEE"].ToDouble()),
                NSTAMPDUTY = Convert.ToString(row["NSTAMPDUTY"].ToDouble()),
                NSTAXAPPLICABLE = Convert.ToString(row["NSTAXAPPLICABLE"].ToDouble()),
                NSTAXPAYABLE = Convert.ToString(row["NSTAXPAYABLE"].ToDouble()),
                NCHGEXCISEPAYABLE = Convert.ToString(row["NCHGEXCISEPAYABLE"].ToDouble()),
                NKKEXCISEPAYABLE = Convert.ToString(row["NKKEXCISEPAYABLE"].ToDouble()),
                NCHGKKEXCISEPAYABLE = Convert.ToString(row["NCHGKKEXCISEPAYABLE"].ToDouble()),
                NSTAXONOTHERS = Convert.ToString(row["NSTAXONOTHERS"].ToDouble()),
                NSTT = Convert.ToString(row["NSTT"].ToDouble()),
                NCHGSTAXPAYABLE = Convert.ToString(row["NCHGSTAXPAYABLE"].ToDouble()),
            }).ToList();

            // All JVIncomeSC fields returned here are text formatted in the culture active at
            // mapping time.
            return fetchincomelist;
        }
        /// <summary>
        /// The CSV file must be fully written before createZip runs, because the archive is built
        /// from that file path. zipPath is the archive target, and the CSV is named from
        /// bllBase.getFileName with ".csv" added.
        /// </summary>
        private void ExportCsvZip(DataTable dt, string zipPath)
        {
            // The path comes from bllBase with fixed arguments and serves as the folder for the
            // CSV. The zip target arrives separately in zipPath, so the archive need not share
            // that folder.
            string path = bllBase.getDownloadPath("", false);
            // These four strings start empty and are all assigned below before use, so the empty
            // starting values never reach CreateCSVFile.
            string strFileName = string.Empty;
            string cField = string.Empty;
            string dField = string.Empty;
            string cessField = string.Empty;
            // The file name is appended directly to the download path, so the path is used exactly
            // as returned as the folder prefix.
            strFileName = bllBase.getFileName() + ".csv";
            // The three captions are passed as the fourth to sixth arguments of CreateCSVFile,
            // ahead of the literal captions "Scrip Code" and "NSCCL Vat On Liquidity".
            cField = "Client Code";
            dField = "Brokerage Amount";
            cessField = "Cess Amount";
            // The positional arguments pass fixed column captions such as "Client Code" and
            // "Brokerage Amount". Their order has to match the CreateCSVFile parameter list.
            var file = bllCommon.CreateCSVFile(dt, "", path + strFileName, cField, dField, cessField, "Scrip Code", "NSCCL Vat On Liquidity", true, "", "Sett Type", "", false, false, "", false);

            // The archive gets a one-element array, so it holds only this CSV. The path handed in
            // must be the same string the CSV was written to, which is why both calls build it as
            // path + strFileName.
            Compressor.createZip(zipPath, new[] { path + strFileName });
        }
        /// <summary>
        /// Maps the brokerage and tax summary columns, all eleven read through bllBase.Double.
        /// There is no null or empty guard: a null table throws on Rows, and a table with no rows
        /// gives an empty list.
        /// </summary>
        private List<GSTPayableSC> ToGstPayableList(DataTable dt)
        {

            List<GSTPayableSC> Result = null;
            // Only amount fields are set, so the client, date and address properties of each
            // GSTPayableSC are left as the object is created.
            Result = dt.Rows.Cast<DataRow>().Select(row => new GSTPayableSC()
            {
                NBROKERAGE = bllBase.Double(row["NBROKERAGE"]),
                NSERVICETAX = bllBase.Double(row["NSERVICETAX"]),
                NNETBROK = bllBase.Double(row["NNETBROK"]),
                NSTAXAPPLICABLE = bllBase.Double(row["NSTAXAPPLICABLE"]),
                NSTAXPAYABLE = bllBase.Double(row["NSTAXPAYABLE"]),
                NCESSAMT = bllBase.Double(row["NCESSAMT"]),
                NKKCESSAMT = bllBase.Double(row["NKKCESSAMT"]),
                NSTAXONEXPENSE = bllBase.Double(row["NSTAXONEXPENSE"]),
                NTOTALGSTAMT = bllBase.Double(row["NTOTALGSTAMT"]),
                NTOTALCESSAMT = bllBase.Double(row["NTOTALCESSAMT"]),
                NSTAMPDUTY = bllBase.Double(row["NSTAMPDUTY"]),

            }).ToList();

            // The result holds one summary item per row, in row order.
            return Result;
        }
        /// <summary>
        /// There is no null check, so a null table throws. An empty table gives an empty list. The
        /// list built on the first line is always replaced by the query result.
        /// </summary>
        public List<GSTPayableSC> FillExtraGST(DataTable dtExtraGst)
        {

            List<GSTPayableSC> Result = new List<GSTPayableSC>();
            // Only the client code, date, series code and NGST amount are set. The date is read
            // through bllBase.DateTime, not through ToDateTime and Convert.ToString as in the
            // invoice and income maps.
            Result = dtExtraGst.Rows.Cast<DataRow>().Select(row => new GSTPayableSC()
            {
                CCLIENTCODE = bllBase.String(row["CCLIENTCODE"]),
                DTRDATE = bllBase.DateTime(row["DTRDATE"]),
                CSERIESCODE = bllBase.String(row["CSERIESCODE"]),
                NGST = bllBase.Double(row["NGST"]),
            }).ToList();

            // The list from the first line never reaches the caller; this is always the query's
            // list.
            return Result;
        }
        /// <summary>
        /// Returns an empty list, never null, when the table is null or has no rows. Every listed
        /// column must exist in the result set, or the DataRow indexer throws on the first row.
        /// </summary>
        public List<GSTPayableSC> FillGST(DataTable dt)
        {
            List<GSTPayableSC> Result = new List<GSTPayableSC>();
            // A null table is allowed here and gives the empty list built above, unlike
            // FillExtraGST, which reads Rows without a check.
            if (dt != null)
            {
                // With no rows the query is skipped and the empty list from the first line is
                // returned, the same result the query would give.
                if (dt.Rows.Count > 0)
                {
                    // Some properties read columns of a different name, for example NTXNCHGGSTAMT
                    // from NINCLTXNCHGGST and NTXNCHGGSTAMTIGST from NINCLTXNCHGGSTIGST. When a
                    // column is renamed, follow the column name inside row[...], not the property
                    // name.
                    Result = dt.Rows.Cast<DataRow>().Select(row => new GSTPayableSC()
                    {
                        DTRDATE = bllBase.DateTime(row["DTRDATE"]),
                        SALES_TYPE = bllBase.String(row["SALES_TYPE"]),
                        COB = bllBase.String(row["COB"]),
                        CCLIENTCODE = bllBase.String(row["CCLIENTCODE"]),
                        CCLIENTNAME = bllBase.String(row["CCLIENTNAME"]),
                        CBILLNO = bllBase.String(row["CBILLNO"]),
                        CSERIESCODE = bllBase.String(row["CSERIESCODE"]),
                        CADDR = bllBase.String(row["CADDR"]),
                        CADDR1 = bllBase.String(row["CADDR1"]),
                        CADDR2 = bllBase.String(row["CADDR2"]),
                        CADDR3 = bllBase.String(row["CADDR3"]),
                        CPIN = bllBase.String(row["CPIN"]),
                        CGSTNO = bllBase.String(row["CGSTNO"]),
                        CCITY = bllBase.String(row["CCITY"]),
                        CSTATECODE = bllBase.String(row["CSTATECODE"]),
                        CSTATENAME = bllBase.String(row["CSTATENAME"]),
                        NBASIC = bllBase.Double(row["NBASIC"]),
                        NSCRIPTOT = bllBase.Double(row["NSCRIPTOT"]),
                        DACDATE = bllBase.String(row["DACDATE"]),
                        CCLCODE = bllBase.String(row["CCLCODE"]),
                        CCLNAME = bllBase.String(row["CCLNAME"]),
                        NNETAMT = bllBase.Double(row["NNETAMT"]),
                        NEXCHG = bllBase.Double(row["NEXCHG"]),
                        NEXCHGSTAX = bllBase.Double(row["NEXCHGSTAX"]),
                        NKKEXCHG = bllBase.Double(row["NKKEXCHG"]),
                        NKKEXCHGTAX = bllBase.Double(row["NKKEXCHGTAX"]),
                        NINCLSTT = bllBase.Double(row["NINCLSTT"]),
                        NSTT = bllBase.Double(row["NSTT"]),
                        NINCLUTT = bllBase.Double(row["NINCLUTT"]),
                        NUTT = bllBase.Double(row["NUTT"]),
                        NINCLINT = bllBase.Double(row["NINCLINT"]),
                        NINT = bllBase.Double(row["NINT"]),
                        NINCLGST = bllBase.Double(row["NINCLGST"]),
                        NCGST = bllBase.Double(row["NCGST"]),
                        NSGST = bllBase.Double(row["NSGST"]),
                        NIGST = bllBase.Double(row["NIGST"]),
                        NSTAMPDUTY = bllBase.Double(row["NSTAMPDUTY"]),
                        NINCLSTAMPDUTY = bllBase.Double(row["NINCLSTAMPDUTY"]),
                        NINCLTXNCHG = bllBase.Double(row["NINCLTXNCHG"]),
                        NTXNCHG = bllBase.Double(row["NTXNCHG"]),
                        NTXNCHGGSTAMT = bllBase.Double(row["NINCLTXNCHGGST"]),
                        NTXNCHGGST = bllBase.Double(row["NTXNCHGGST"]),
                        NTXNCHGGSTAMTIGST = bllBase.Double(row["NINCLTXNCHGGSTIGST"]),
                        NTXNCHGGSTIGST = bllBase.Double(row["NTXNCHGGSTIGST"]),
                        NINCLTXNCHGII = bllBase.Double(row["NINCLTXNCHGII"]),
                        NTXNCHGII = bllBase.Double(row["NTXNCHGII"]),
                        NTXNCHGGSTAMTII = bllBase.Double(row["NINCLTXNCHGGSTII"]),
                        NTXNCHGGSTII = bllBase.Double(row["NTXNCHGGSTII"]),
                        NTXNCHGGSTAMTIGSTII = bllBase.Double(row["NINCLTXNCHGGSTIGSTII"]),
                        NTXNCHGGSTIGSTII = bllBase.Double(row["NTXNCHGGSTIGSTII"]),
                        NINCLOTHER = bllBase.Double(row["NINCLOTHER"]),
                        NOTHERCHG = bllBase.Double(row["NOTHERCHG"]),
                        NSLFEE = bllBase.Double(row["NSLFEE"]),
                        NINCLIPFFEE = bllBase.Double(row["NINCLIPFFEE"]),
                        NIPFFEE = bllBase.Double(row["NIPFFEE"]),
                        NINCLBYDOLFEE = bllBase.Double(row["NINCLBYDOLFEE"]),
                        NDOLLARRATE = bllBase.Double(row["NDOLLARRATE"]),
                        NGYENRATE = bllBase.Double(row["NGYENRATE"]),
                        NEUROPEAN = bllBase.Double(row["NEUROPEAN"]),
                        NNETTAX = bllBase.Double(row["NNETTAX"]),
                        NTDSSGST = bllBase.Double(row["NTDSSGST"]),
                        NTDSCGST = bllBase.Double(row["NTDSCGST"]),
                        NTDSIGST = bllBase.Double(row["NTDSIGST"]),
                        NTDSIGSTCHG = bllBase.Double(row["NTDSIGSTCHG"]),
                        NTDSCGSTCHG = bllBase.Double(row["NTDSCGSTCHG"]),
                        NTDSSGSTCHG = bllBase.Double(row["NTDSSGSTCHG"]),
                        NTDSIGSTII = bllBase.Double(row["NTDSIGSTII"]),
                        NTDSIGSTCHGII = bllBase.Double(row["NTDSIGSTCHGII"]),
                        NTDSCGSTII = bllBase.Double(row["NTDSCGSTII"]),
                        NTDSCGSTCHGII = bllBase.Double(row["NTDSCGSTCHGII"]),
                        NTDSSGSTII = bllBase.Double(row["NTDSSGSTII"]),
                        NTDSSGSTCHGII = bllBase.Double(row["NTDSSGSTCHGII"]),
                        NTOTNET = bllBase.Double(row["NTOTNET"]),
                        NINCLSERTAX = bllBase.Double(row["NINCLSERTAX"]),
                        NBRKAMTT = bllBase.Double(row["NBRKAMTT"]),
                        NSERVICETAX = bllBase.Double(row["NSERVICETAX"]),
                        CCODE = bllBase.String(row["CCODE"]),
                        SBCESS = bllBase.Double(row["SBCESS"]),
                        INCLSBCESS = bllBase.Double(row["INCLSBCESS"]),
                        KKCESS = bllBase.Double(row["KKCESS"]),
                        CESS = bllBase.Double(row["CESS"]),
                        SBCESSIGST = bllBase.Double(row["SBCESSIGST"]),
                        INCLSBCESSIGST = bllBase.Double(row["INCLSBCESSIGST"]),
                        KKCESSIGST = bllBase.Double(row["KKCESSIGST"]),
                        CESSIGST = bllBase.Double(row["CESSIGST"]),
                        SBCESSU = bllBase.Double(row["SBCESSU"]),
                        INCLSBCESSU = bllBase.Double(row["INCLSBCESSU"]),
                        KKCESSU = bllBase.Double(row["KKCESSU"]),
                        CESSU = bllBase.Double(row["CESSU"]),
                        SBCESSIGSTU = bllBase.Double(row["SBCESSIGSTU"]),
                        INCLSBCESSIGSTU = bllBase.Double(row["INCLSBCESSIGSTU"]),
                        KKCESSIGSTU = bllBase.Double(row["KKCESSIGSTU"]),
                        CESSIGSTU = bllBase.Double(row["CESSIGSTU"]),
                        STOTALGSTAMT = bllBase.Double(row["STOTALGSTAMT"]),
                        CESSTOTALGSTAMTII = bllBase.Double(row["CESSTOTALGSTAMTII"]),
                        CESSTOTALGSTAMT = bllBase.Double(row["CESSTOTALGSTAMT"]),
                        STOTALGSTAMTII = bllBase.Double(row["STOTALGSTAMTII"]),
                        CESSTOTALGSTAMTIGST = bllBase.Double(row["CESSTOTALGSTAMTIGST"]),
                        CESSTOTALGSTAMTIIIGST = bllBase.Double(row["CESSTOTALGSTAMTIIIGST"]),
                        CTRANS = bllBase.String(row["CTRANS"]),
                        STAXCODE = bllBase.String(row["STAXCODE"]),
                        TDSONEXPENSE = bllBase.Double(row["TDSONEXPENSE"]),
                        B2CGST = bllBase.Double(row["B2CGST"]),
                        B2CCGST = bllBase.Double(row["B2CCGST"]),
                        B2CIGST = bllBase.Double(row["B2CIGST"]),
                    }).ToList();

                }
            }

            // For a filled table this is a new list with one item per row, in row order; otherwise
            // it is the empty list made at the start.
            return Result;
        }
        /// <summary>
        /// Smaller form of FillGST with only header, address and tax-payable fields. It has the
        /// same null and empty rule: an empty list is returned, never null.
        /// </summary>
        public List<GSTPayableSC> FillGSTZoom(DataTable dt)
        {
            List<GSTPayableSC> Result = new List<GSTPayableSC>();
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    // NSERVICETAX1 and NSTAXPAYABLE1 read their own columns beside NSERVICETAX and
                    // NSTAXPAYABLE, so the result set must carry both pairs. DACDATE is read as
                    // text through bllBase.String, while DTRDATE goes through bllBase.DateTime.
                    Result = dt.Rows.Cast<DataRow>().Select(row => new GSTPayableSC()
                    {
                        DTRDATE = bllBase.DateTime(row["DTRDATE"]),
                        SALES_TYPE = bllBase.String(row["SALES_TYPE"]),
                        COB = bllBase.String(row["COB"]),
                        CCLIENTCODE = bllBase.String(row["CCLIENTCODE"]),
                        CCLIENTNAME = bllBase.String(row["CCLIENTNAME"]),
                        CBILLNO = bllBase.String(row["CBILLNO"]),
                        CSERIESCODE = bllBase.String(row["CSERIESCODE"]),
                        CADDR = bllBase.String(row["CADDR"]),
                        CADDR1 = bllBase.String(row["CADDR1"]),
                        CADDR2 = bllBase.String(row["CADDR2"]),
                        CADDR3 = bllBase.String(row["CADDR3"]),
                        CPIN = bllBase.String(row["CPIN"]),
                        CGSTNO = bllBase.String(row["CGSTNO"]),
                        CCITY = bllBase.String(row["CCITY"]),
                        CSTATECODE = bllBase.String(row["CSTATECODE"]),
                        CSTATENAME = bllBase.String(row["CSTATENAME"]),
                        NBASIC = bllBase.Double(row["NBASIC"]),
                        NSCRIPTOT = bllBase.Double(row["NSCRIPTOT"]),
                        DACDATE = bllBase.String(row["DACDATE"]),
                        CCLCODE = bllBase.String(row["CCLCODE"]),
                        CCLNAME = bllBase.String(row["CCLNAME"]),
                        NNETAMT = bllBase.Double(row["NNETAMT"]),
                        NSERVICETAX = bllBase.Double(row["NSERVICETAX"]),
                        NSERVICETAX1 = bllBase.Double(row["NSERVICETAX1"]),
                        NSTAXPAYABLE = bllBase.Double(row["NSTAXPAYABLE"]),
                        NSTAXPAYABLE1 = bllBase.Double(row["NSTAXPAYABLE1"]),
                    }).ToList();
                }
            }
            return Result;
        }
        /// <summary>
        /// Several properties read a column of another name, shifted by one: CADDR takes CADDR1,
        /// CADDR1 takes CADDR2, CADDR2 takes CADDR3 and CADDR3 takes CADDR4. CSTATECODE reads
        /// CSTATECODE1, DTRDATE reads TRDATE and NIGSTONCHARGES reads NIGST. A table that carries
        /// only the columns FillGST reads lacks CADDR4, CSTATECODE1 and TRDATE, so it throws here
        /// on the first row.
        /// </summary>
        private List<GSTPayableSC> ToGstPayableListOrNull(DataTable dt)
        {
            // Returns null rather than an empty list when the table has no rows, unlike FillGST
            // and FillGSTZoom, so callers must check for null. A null table throws here, because
            // Rows is read before any check.
            if (dt.Rows.Count == 0) return null;
            // Past the row check the query always runs, so the null start is replaced by a list
            // with at least one item.
            List<GSTPayableSC> Result = null;
            Result = dt.Rows.Cast<DataRow>().Select(row => new GSTPayableSC()
            {
                CCLIENTCODE = bllBase.String(row["CCLIENTCODE"]),
                CCLIENTNAME = bllBase.String(row["CCLIENTNAME"]),
                CDPID = bllBase.String(row["CDPID"]),
                CACCNTID = bllBase.String(row["CACCNTID"]),
                NIPFFEE = bllBase.Double(row["NIPFFEE"]),
                SALES_TYPE = bllBase.String(row["SALES_TYPE"]),
                COB = bllBase.String(row["COB"]),
                CBILLNO = bllBase.String(row["CBILLNO"]),
                NOTHERCHG = bllBase.Double(row["NOTHERCHG"]),
                CGSTNO = bllBase.String(row["CGSTNO"]),
                CADDR = bllBase.String(row["CADDR1"]),
                CADDR1 = bllBase.String(row["CADDR2"]),
                CADDR2 = bllBase.String(row["CADDR3"]),
                CADDR3 = bllBase.String(row["CADDR4"]),
                CPIN = bllBase.String(row["CPIN"]),
                CCITY = bllBase.String(row["CCITY"]),
                CSTATECODE = bllBase.String(row["CSTATECODE1"]),
                CSTATENAME = bllBase.String(row["CSTATENAME"]),
                DTRDATE = bllBase.DateTime(row["TRDATE"]),
                CDESC = bllBase.String(row["CDESC"]),
                NIGSTONCHARGES = bllBase.Double(row["NIGST"]),
                GL_REGION = bllBase.String(row["GL_REGION"]),
                CSTNO = bllBase.String(row["CSTNO"]),
                CPANNO = bllBase.String(row["CPANNO"]),
            }).ToList();
            // Callers receive either null or a list with at least one item, never an empty list.
            return Result;
        }
        /// <summary>
        /// Only the bill number and the trade date are taken from each row. An empty table gives an
        /// empty list.
        /// </summary>
        List<InTaxCrBreakup> ToInTaxCrBreakups(DataTable dt)
        {
            // The empty list made here is replaced by the query result, which is itself empty for
            // a table with no rows; a null table throws on Rows.
            List<InTaxCrBreakup> result = new List<InTaxCrBreakup>();
            // TRDATE goes through ToDateTime and Convert.ToString, so it is stored in the current
            // culture's general date-and-time format, not as the cell's own text.
            result = dt.Rows.Cast<DataRow>().Select(row => new InTaxCrBreakup()
            {
                EMTRADES_BILLNO = row["EMTRADES_BILLNO"].ToStr(),
                TRDATE = Convert.ToString(row["TRDATE"].ToDateTime()),
            }).ToList();
            return result;
        }
        /// <summary>
        /// The amounts are kept as strings, and only TRDATE is converted. Any totals have to parse
        /// these values later.
        /// </summary>
        List<B2cDetails> ToB2cDetails(DataTable dt)
        {
            // Same pattern as the breakup map: the starting list is discarded for the query
            // result, and a null table throws on Rows.
            List<B2cDetails> result = new List<B2cDetails>();
            // NOTHERCHARGES is first turned into text with ToStr and only then parsed by
            // bllBase.Double, so its number comes from the cell's text form. NSERVICETAX and
            // NAMOUNT stay as that text.
            result = dt.Rows.Cast<DataRow>().Select(row => new B2cDetails()
            {
                NOTHERCHARGES = bllBase.Double(row["NOTHERCHARGES"].ToStr()),
                NSERVICETAX = row["NSERVICETAX"].ToStr(),
                CDESC = row["CDESC"].ToStr(),
                TRDATE = Convert.ToString(row["TRDATE"].ToDateTime()),
                NAMOUNT = row["NAMOUNT"].ToStr(),
            }).ToList();
            // One B2cDetails per row, in row order; an empty table gives an empty list.
            return result;
        }
    }
}
