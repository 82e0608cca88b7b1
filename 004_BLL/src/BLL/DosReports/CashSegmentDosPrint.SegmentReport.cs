/*
 * Prints one segment's section of a fixed-width text report: for each record in matchingBills it
 * builds a row of padded columns, adds its values into twelve Subtotal fields and twelve
 * grand-total fields, and writes it through WritetoFile, breaking pages by comparing lnPlineno
 * with lnPgbreak. After the rows it prints rules around the subtotal text in lcPrintLine and, for
 * one segment, the grand-total text in footerText. The segment code decides the identity column,
 * the row layout, which average fields feed the totals, and whether the total lines are built
 * inside the loop, after it, or in a blank-for-zero format. Counters and totals live outside the
 * method, so successive calls share them and their order matters.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DAL;
using Model;
using System.Windows.Forms;
using System.Globalization;

namespace BLL.DosReports
{
    public partial class CashSegmentDosPrint : BllDisposable
    {
        public partial class Ledger : DosPrinting
        {
            #region New Styles

            /// <summary>
            /// Writes one row per entry in matchingBills, then a subtotal line and possibly a
            /// grand-total block for the segment. The segment code in lcSegment selects the
            /// identity columns, the row layout, which averages are summed and which total layout
            /// is used. The Subtotal fields are always zeroed on exit. The grand-total fields
            /// (debitAmount and the rest) are zeroed only for segment 753851, so for other segments
            /// they keep growing across calls. An empty matchingBills still prints the two rules
            /// and a subtotal line built from whatever totals are held.
            /// </summary>
            private void PrintSegmentReport(string lcCompany, string lcBranch, string lcSegment)
            {
                // These are declared outside the loop, so their values carry over from one row to
                // the next. If lcSegment matches neither identity list below, every row reuses the
                // sCName built for an earlier row, or empty text on the first row.
                string sCName = string.Empty, sAverage = string.Empty, sAverageB = string.Empty;
                // Rows come out in exactly the order matchingBills yields them; nothing here sorts
                // or groups them. A null matchingBills makes the foreach throw
                // NullReferenceException before anything is written, so no rules or subtotal are
                // printed for the segment either.
                foreach (var s in matchingBills)
                {
                    // The page check runs before the row is built. A full page therefore gets its
                    // break and fresh header before the next row is written, and never after the
                    // last row, so no empty page is left at the end.
                    if (lnPlineno >= lnPgbreak)
                    {
                        // WritePageBreak is called before lnPageno and lnPlineno are changed here,
                        // so it sees the finished page's number and line count; moving those
                        // updates above it would hand it the next page's values.
                        WritePageBreak(lcSegment);

                        // The page number must be raised before PrintReportHeader, which prints
                        // the new page's header.
                        lnPageno += 1;

                        // The line counter is reset before the header is printed, so any lines the
                        // header counts start from zero.
                        lnPlineno = 0;

                        // Worked example: with lnPgbreak at 60 and a header that leaves lnPlineno
                        // at 0, the check sees 0 to 59 on the first 60 rows, so the 61st row
                        // starts a new page. If the header counted 5 lines, each new page would
                        // hold only 55 rows.
                        PrintReportHeader(lcCompany, lcBranch, lcSegment);
                    }

                    // For these segments the identity column is the client: an 11-character code
                    // plus a 20-character name, 31 characters in all. PadRight then Substring
                    // keeps the width fixed both ways: "AB" becomes "AB" plus 9 spaces, and a
                    // 14-character code is cut to 11.
                    if (lcSegment == Reports.StringTable.Get(757619) || lcSegment == Reports.StringTable.Get(757600)
                        || lcSegment == Reports.StringTable.Get(752384) || lcSegment == Reports.StringTable.Get(757638))
                    {
                        // Convert.ToString turns a null into an empty string, so the code prints
                        // as 11 blanks rather than throwing.
                        string sCCode = Convert.ToString(s.CCLIENTCODE).Trim().PadRight(11).Substring(0, 11);
                        // Segment 752384 is in this client list and also in the derivative layout
                        // group further down, so its derivative rows open with the client code and
                        // name. Trim runs before the padding, so " AB " prints as "AB" followed by
                        // nine spaces.
                        sCName = sCCode + Convert.ToString(s.CCLIENTNAME).Trim().PadRight(20).Substring(0, 20);
                    }
                    else if (lcSegment == Reports.StringTable.Get(753851) || lcSegment == Reports.StringTable.Get(1475104)
                        || lcSegment == Reports.StringTable.Get(757444) || lcSegment == Reports.StringTable.Get(753673)
                        || lcSegment == Reports.StringTable.Get(757467) || lcSegment == Reports.StringTable.Get(752567)
                        || lcSegment == Reports.StringTable.Get(752303) || lcSegment == Reports.StringTable.Get(752330)
                        || lcSegment == Reports.StringTable.Get(752357) || lcSegment == Reports.StringTable.Get(757521)
                        || lcSegment == Reports.StringTable.Get(757546) || lcSegment == Reports.StringTable.Get(752501)
                        || lcSegment == "FU" || lcSegment == Reports.StringTable.Get(752592))
                    {
                        // For these segments the identity column is the scrip code and name, using
                        // the same fixed 11 + 20 widths as the client form.
                        string sSCode = Convert.ToString(s.CSCRIPCODE).Trim().PadRight(11).Substring(0, 11);
                        // 752567 and "FU" are in this scrip list and also in the derivative group
                        // below, so their derivative rows open with this scrip text. The first
                        // derivative group (752403, 752426, 752451) is in neither list; its rows
                        // build the scrip text themselves and sCName stays empty for them.
                        sCName = sSCode + Convert.ToString(s.CSCRIPNAME).Trim().PadRight(20).Substring(0, 20);
                    }

                    // llBottomconfirmation is cleared before each row and nothing in this method
                    // sets it back, so after a call with at least one row it is false; a call with
                    // no rows leaves it untouched.
                    llBottomconfirmation = false;

                    // In the derivative layouts below, the expiry is formatted with "ddMMMyy"
                    // under the current culture, since no culture is passed; Replace drops any
                    // hyphen and Substring(0, 5) keeps the two-digit day and the first three
                    // characters of the month text, so the year never prints. A default(DateTime)
                    // expiry prints "0" and four spaces. OPTIONTYPE is padded without Trim, so a
                    // leading space in it moves the type one place right.
                    string sCurrentRow = string.Empty;

                    // Derivative-style layouts add multiplier, strike, option type and expiry
                    // columns. The first group also writes the scrip directly and ignores sCName.
                    if (lcSegment == Reports.StringTable.Get(752403) || lcSegment == Reports.StringTable.Get(752426)
                        || lcSegment == Reports.StringTable.Get(752451) || lcSegment == Reports.StringTable.Get(752567)
                        || lcSegment == Reports.StringTable.Get(752384) || lcSegment == "FU")
                    {
                        // Ignoring the prefix from lcCpi12 and lcCondensemode, both derivative
                        // layouts put 11 + 20 + 5 + 10 + 1 + 3 + 5 + 1 = 56 characters before the
                        // purchase quantity, which then ends at character 68 when every value fits
                        // its width. The derivative subtotal layouts reach the same column with a
                        // 25-character lead and a 43-wide first total.
                        if (lcSegment == Reports.StringTable.Get(752403) || lcSegment == Reports.StringTable.Get(752426)
                            || lcSegment == Reports.StringTable.Get(752451))
                        {
                            // Column widths are set by PadLeft only, so a value longer than its
                            // width pushes every later column to the right. The "0" pieces between
                            // fields print as literal characters.
                            sCurrentRow = lcCpi12 + lcCondensemode
                                    + Convert.ToString(s.CSCRIPCODE).Trim().PadRight(11).Substring(0, 11)
                                    + Convert.ToString(s.CSCRIPNAME).Trim().PadRight(20).Substring(0, 20)
                                    + Convert.ToDouble(s.NMULTIPLIER).ToString("#.#########", CultureInfo.InvariantCulture).PadLeft(5)
                                    + (Convert.ToDouble(s.NSTRIKEPRICE).ToString("#,##,##0.00", CultureInfo.InvariantCulture) == "#,##,##0.00" ? "0" : Convert.ToDouble(s.NSTRIKEPRICE).ToString("#,##,##0.00",
                                CultureInfo.InvariantCulture)).PadLeft(10)
                                    + "0"
                                    + Convert.ToString(s.OPTIONTYPE).PadRight(3).Substring(0, 3)
                                    + (s.EXPIRYDATE != default(DateTime) ? s.EXPIRYDATE.ToString("ddMMMyy").Replace("-", "").Trim().PadRight(5).Substring(0, 5) : "0".PadRight(5).Substring(0, 5))
                                    + "0"
                                    + (Convert.ToDouble(s.NPURCHQTY).ToString("#.#########", CultureInfo.InvariantCulture) == "#.#########" ? "0" : Convert.ToDouble(s.NPURCHQTY).ToString("#.#########",
                                CultureInfo.InvariantCulture)).PadLeft(12)
                                    + (Convert.ToDouble(s.NPURCHVALUE).ToString("#,##,##0.00", CultureInfo.InvariantCulture) == "#,##,##0.00" ? "0" : Convert.ToDouble(s.NPURCHVALUE).ToString("#,##,##0.00",
                                CultureInfo.InvariantCulture)).PadLeft(14)
                                    + (Convert.ToDouble(s.NPURCHAVG).ToString("#,##,##0.00", CultureInfo.InvariantCulture) == "#,##,##0.00" ? "0" : Convert.ToDouble(s.NPURCHAVG).ToString("#,##,##0.00",
                                CultureInfo.InvariantCulture)).PadLeft(10)
                                    + (Convert.ToDouble(s.NSALESQTY).ToString("#.#########", CultureInfo.InvariantCulture) == "#.#########" ? "0" : Convert.ToDouble(s.NSALESQTY).ToString("#.#########",
                                CultureInfo.InvariantCulture)).PadLeft(12)
                                    + (Convert.ToDouble(s.NSALESVALUE).ToString("#,##,##0.00", CultureInfo.InvariantCulture) == "#,##,##0.00" ? "0" : Convert.ToDouble(s.NSALESVALUE).ToString("#,##,##0.00",
                                CultureInfo.InvariantCulture)).PadLeft(12)
                                    + (Convert.ToDouble(s.NSALESAVG).ToString("#,##,##0.00", CultureInfo.InvariantCulture) == "#,##,##0.00" ? "0" : Convert.ToDouble(s.NSALESAVG).ToString("#,##,##0.00",
                                CultureInfo.InvariantCulture)).PadLeft(12)
                                    + (Convert.ToDouble(s.NNETQTY).ToString("#.#########", CultureInfo.InvariantCulture) == "#.#########" ? "0" : Convert.ToDouble(s.NNETQTY).ToString("#.#########",
                                CultureInfo.InvariantCulture)).PadLeft(12)
                                    + (Convert.ToDouble(s.NNETVALUE).ToString("#,##,##0.00", CultureInfo.InvariantCulture) == "#,##,##0.00" ? "0" : Convert.ToDouble(s.NNETVALUE).ToString("#,##,##0.00",
                                CultureInfo.InvariantCulture)).PadLeft(12)
                                    + (Convert.ToDouble(s.NNETAVERAGE).ToString("#,##,##0.00", CultureInfo.InvariantCulture) == "#,##,##0.00" ? "0" : Convert.ToDouble(s.NNETAVERAGE).ToString("#,##,##0.00",
                                CultureInfo.InvariantCulture)).PadLeft(10)
                                    + (Convert.ToDouble(s.NPROLOSS).ToString("#,##,##0.00", CultureInfo.InvariantCulture) == "#,##,##0.00" ? "0" : Convert.ToDouble(s.NPROLOSS).ToString("#,##,##0.00",
                                CultureInfo.InvariantCulture)).PadLeft(12);
                        }
                        else
                        {
                            // Segment "FU" takes its averages from NPURCHAVG and NSALESAVG. The
                            // other segments in this group use NPAVERAGE and NSAVERAGE. The totals
                            // below follow the same choice, so the printed columns and their
                            // totals match.
                            if (lcSegment == "FU")
                            {
                                // Under InvariantCulture the extra commas in "#,##,##0.00" only
                                // turn grouping on; digits are grouped in threes, so 1234567.891
                                // prints as "1,234,567.89", 12 characters, exactly filling this
                                // 12-wide column, and 0 prints as "0.00".
                                sAverage = (Convert.ToDouble(s.NPURCHAVG).ToString("#,##,##0.00", CultureInfo.InvariantCulture) == "#,##,##0.00" ? "0" : Convert.ToDouble(s.NPURCHAVG).ToString("#,##,##0.00",
                                CultureInfo.InvariantCulture)).PadLeft(12);
                                // Quantities and the multiplier use "#.#########" instead, which
                                // keeps up to nine decimals, has no required digit and no
                                // grouping: 12.5 prints "12.5", 0.25 prints ".25", 1234567 prints
                                // "1234567", and 0 prints nothing, leaving the column blank.
                                sAverageB = (Convert.ToDouble(s.NSALESAVG).ToString("#,##,##0.00", CultureInfo.InvariantCulture) == "#,##,##0.00" ? "0" : Convert.ToDouble(s.NSALESAVG).ToString("#,##,##0.00",
                                CultureInfo.InvariantCulture)).PadLeft(12);
                            }
                            else
                            {
                                // This branch serves 752567 and 752384, the members of the group
                                // other than "FU"; their average totals also come from NPAVERAGE
                                // and NSAVERAGE, through the last branch of the totals below.
                                sAverage = (Convert.ToDouble(s.NPAVERAGE).ToString("#,##,##0.00", CultureInfo.InvariantCulture) == "#,##,##0.00" ? "0" : Convert.ToDouble(s.NPAVERAGE).ToString("#,##,##0.00",
                                CultureInfo.InvariantCulture)).PadLeft(12);
                                // sAverage and sAverageB are assigned on every row of this branch
                                // before the row text uses them, so no value left from an earlier
                                // row reaches the output.
                                sAverageB = (Convert.ToDouble(s.NSAVERAGE).ToString("#,##,##0.00", CultureInfo.InvariantCulture) == "#,##,##0.00" ? "0" : Convert.ToDouble(s.NSAVERAGE).ToString("#,##,##0.00",
                                CultureInfo.InvariantCulture)).PadLeft(12);
                            }

                            // This layout pads the sales value to 14 and the net average to 12,
                            // while the first group uses 12 and 10. The subtotal layouts below are
                            // not changed to match these widths.
                            sCurrentRow = lcCpi12 + lcCondensemode + sCName
                                    + (Convert.ToDouble(s.NMULTIPLIER).ToString("#.#########", CultureInfo.InvariantCulture) == "#.#########" ? "0" : Convert.ToDouble(s.NMULTIPLIER).ToString("#.#########",
                                CultureInfo.InvariantCulture)).PadLeft(5)
                                    + (Convert.ToDouble(s.NSTRIKEPRICE).ToString("#,##,##0.00", CultureInfo.InvariantCulture) == "#,##,##0.00" ? "0" : Convert.ToDouble(s.NSTRIKEPRICE).ToString("#,##,##0.00",
                                CultureInfo.InvariantCulture)).PadLeft(10)
                                    + "0"
                                    + Convert.ToString(s.OPTIONTYPE).PadRight(3).Substring(0, 3)
                                    + (s.EXPIRYDATE != default(DateTime) ? s.EXPIRYDATE.ToString("ddMMMyy").Replace("-", "").Trim().PadRight(5).Substring(0, 5) : "0".PadRight(5).Substring(0, 5))
                                    + "0"
                                    + (Convert.ToDouble(s.NPURCHQTY).ToString("#.#########", CultureInfo.InvariantCulture) == "#.#########" ? "0" : Convert.ToDouble(s.NPURCHQTY).ToString("#.#########",
                                CultureInfo.InvariantCulture)).PadLeft(12)
                                    + (Convert.ToDouble(s.NPURCHVALUE).ToString("#,##,##0.00", CultureInfo.InvariantCulture) == "#,##,##0.00" ? "0" : Convert.ToDouble(s.NPURCHVALUE).ToString("#,##,##0.00",
                                CultureInfo.InvariantCulture)).PadLeft(14)
                                    + sAverage
                                    + (Convert.ToDouble(s.NSALESQTY).ToString("#.#########", CultureInfo.InvariantCulture) == "#.#########" ? "0" : Convert.ToDouble(s.NSALESQTY).ToString("#.#########",
                                CultureInfo.InvariantCulture)).PadLeft(12)
                                    + (Convert.ToDouble(s.NSALESVALUE).ToString("#,##,##0.00", CultureInfo.InvariantCulture) == "#,##,##0.00" ? "0" : Convert.ToDouble(s.NSALESVALUE).ToString("#,##,##0.00",
                                CultureInfo.InvariantCulture)).PadLeft(14)
                                    + sAverageB
                                    + (Convert.ToDouble(s.NNETQTY).ToString("#.#########", CultureInfo.InvariantCulture) == "#.#########" ? "0" : Convert.ToDouble(s.NNETQTY).ToString("#.#########",
                                CultureInfo.InvariantCulture)).PadLeft(12)
                                    + (Convert.ToDouble(s.NNETVALUE).ToString("#,##,##0.00", CultureInfo.InvariantCulture) == "#,##,##0.00" ? "0" : Convert.ToDouble(s.NNETVALUE).ToString("#,##,##0.00",
                                CultureInfo.InvariantCulture)).PadLeft(12)
                                    + (Convert.ToDouble(s.NNETAVERAGE).ToString("#,##,##0.00", CultureInfo.InvariantCulture) == "#,##,##0.00" ? "0" : Convert.ToDouble(s.NNETAVERAGE).ToString("#,##,##0.00",
                                CultureInfo.InvariantCulture)).PadLeft(12)
                                    + (Convert.ToDouble(s.NPROLOSS).ToString("#,##,##0.00", CultureInfo.InvariantCulture) == "#,##,##0.00" ? "0" : Convert.ToDouble(s.NPROLOSS).ToString("#,##,##0.00",
                                CultureInfo.InvariantCulture)).PadLeft(12);
                        }
                    }
                    else if (lcSegment == Reports.StringTable.Get(752303) || lcSegment == Reports.StringTable.Get(752330)
                        || lcSegment == Reports.StringTable.Get(752357))
                    {
                        // These segments print the raw formatted values without replacing
                        // pattern-text results. Zero quantities still come out blank because of
                        // "#.#########".
                        if (lcSegment == Reports.StringTable.Get(752357))
                        {
                            // Segment 752357 differs from its siblings only in the sales-average
                            // source: NSALESAVG here, NSAVERAGE in the else branch. The subtotal
                            // adds NSALESAVG for this segment.
                            sCurrentRow = lcCpi12 + lcCondensemode + sCName
                                  + Convert.ToDouble(s.NPURCHQTY).ToString("#.#########", CultureInfo.InvariantCulture).PadLeft(12)
                                  + Convert.ToDouble(s.NPURCHVALUE).ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(14)
                                  + Convert.ToDouble(s.NPAVERAGE).ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(10)
                                  + Convert.ToDouble(s.NSALESQTY).ToString("#.#########", CultureInfo.InvariantCulture).PadLeft(12)
                                  + Convert.ToDouble(s.NSALESVALUE).ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(12)
                                  + Convert.ToDouble(s.NSALESAVG).ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(12)
                                  + Convert.ToDouble(s.NNETQTY).ToString("#.#########", CultureInfo.InvariantCulture).PadLeft(12)
                                  + Convert.ToDouble(s.NNETVALUE).ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(12)
                                  + Convert.ToDouble(s.NNETAVERAGE).ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(10)
                                  + Convert.ToDouble(s.NMARKET).ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(10)
                                  + Convert.ToDouble(s.NMARKETVALUE).ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(12)
                                  + Convert.ToDouble(s.NPROLOSS).ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(12);
                        }
                        else
                        {
                            // For 752303 and 752330, value columns always show digits because
                            // "#,##,##0.00" prints 0 as "0.00", so a row with no sales shows a
                            // blank sales quantity beside "0.00" sales value and average. Negative
                            // values keep their sign inside the width: -1234.5 prints as
                            // "-1,234.50".
                            sCurrentRow = lcCpi12 + lcCondensemode + sCName
                                  + Convert.ToDouble(s.NPURCHQTY).ToString("#.#########", CultureInfo.InvariantCulture).PadLeft(12)
                                  + Convert.ToDouble(s.NPURCHVALUE).ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(14)
                                  + Convert.ToDouble(s.NPAVERAGE).ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(10)
                                  + Convert.ToDouble(s.NSALESQTY).ToString("#.#########", CultureInfo.InvariantCulture).PadLeft(12)
                                  + Convert.ToDouble(s.NSALESVALUE).ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(12)
                                  + Convert.ToDouble(s.NSAVERAGE).ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(12)
                                  + Convert.ToDouble(s.NNETQTY).ToString("#.#########", CultureInfo.InvariantCulture).PadLeft(12)
                                  + Convert.ToDouble(s.NNETVALUE).ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(12)
                                  + Convert.ToDouble(s.NNETAVERAGE).ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(10)
                                  + Convert.ToDouble(s.NMARKET).ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(10)
                                  + Convert.ToDouble(s.NMARKETVALUE).ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(12)
                                  + Convert.ToDouble(s.NPROLOSS).ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(12);
                        }
                    }
                    else
                    {
                        // This is the default layout, including the market rate, market value and
                        // profit or loss columns.
                        sCurrentRow = lcCpi12 + lcCondensemode + sCName
                                    + (Convert.ToDouble(s.NPURCHQTY).ToString("#.#########", CultureInfo.InvariantCulture) == "#.#########" ? "0" : Convert.ToDouble(s.NPURCHQTY).ToString("#.#########",
                                CultureInfo.InvariantCulture)).PadLeft(12)
                                    + (Convert.ToDouble(s.NPURCHVALUE).ToString("#,##,##0.00", CultureInfo.InvariantCulture) == "#,##,##0.00" ? "0" : Convert.ToDouble(s.NPURCHVALUE).ToString("#,##,##0.00",
                                CultureInfo.InvariantCulture)).PadLeft(14)
                                    + (Convert.ToDouble(s.NPAVERAGE).ToString("#,##,##0.00", CultureInfo.InvariantCulture) == "#,##,##0.00" ? "0" : Convert.ToDouble(s.NPAVERAGE).ToString("#,##,##0.00",
                                CultureInfo.InvariantCulture)).PadLeft(10)
                                    + (Convert.ToDouble(s.NSALESQTY).ToString("#.#########", CultureInfo.InvariantCulture) == "#.#########" ? "0" : Convert.ToDouble(s.NSALESQTY).ToString("#.#########",
                                CultureInfo.InvariantCulture)).PadLeft(12)
                                    + (Convert.ToDouble(s.NSALESVALUE).ToString("#,##,##0.00", CultureInfo.InvariantCulture) == "#,##,##0.00" ? "0" : Convert.ToDouble(s.NSALESVALUE).ToString("#,##,##0.00",
                                CultureInfo.InvariantCulture)).PadLeft(12)
                                    + (Convert.ToDouble(s.NSAVERAGE).ToString("#,##,##0.00", CultureInfo.InvariantCulture) == "#,##,##0.00" ? "0" : Convert.ToDouble(s.NSAVERAGE).ToString("#,##,##0.00",
                                CultureInfo.InvariantCulture)).PadLeft(12)
                                    + (Convert.ToDouble(s.NNETQTY).ToString("#.#########", CultureInfo.InvariantCulture) == "#.#########" ? "0" : Convert.ToDouble(s.NNETQTY).ToString("#.#########",
                                CultureInfo.InvariantCulture)).PadLeft(12)
                                    + (Convert.ToDouble(s.NNETVALUE).ToString("#,##,##0.00", CultureInfo.InvariantCulture) == "#,##,##0.00" ? "0" : Convert.ToDouble(s.NNETVALUE).ToString("#,##,##0.00",
                                CultureInfo.InvariantCulture)).PadLeft(12)
                                    + (Convert.ToDouble(s.NNETAVERAGE).ToString("#,##,##0.00", CultureInfo.InvariantCulture) == "#,##,##0.00" ? "0" : Convert.ToDouble(s.NNETAVERAGE).ToString("#,##,##0.00",
                                CultureInfo.InvariantCulture)).PadLeft(10)
                                    + (Convert.ToDouble(s.NMARKET).ToString("#,##,##0.00", CultureInfo.InvariantCulture) == "#,##,##0.00" ? "0" : Convert.ToDouble(s.NMARKET).ToString("#,##,##0.00",
                                CultureInfo.InvariantCulture)).PadLeft(10)
                                    + (Convert.ToDouble(s.NMARKETVALUE).ToString("#,##,##0.00", CultureInfo.InvariantCulture) == "#,##,##0.00" ? "0" : Convert.ToDouble(s.NMARKETVALUE).ToString("#,##,##0.00",
                                CultureInfo.InvariantCulture)).PadLeft(12)
                                    + (Convert.ToDouble(s.NPROLOSS).ToString("#,##,##0.00", CultureInfo.InvariantCulture) == "#,##,##0.00" ? "0" : Convert.ToDouble(s.NPROLOSS).ToString("#,##,##0.00",
                                CultureInfo.InvariantCulture)).PadLeft(12);
                    }

                    // The terminator appended here comes from the string table and ends every
                    // detail row.
                    sCurrentRow = sCurrentRow + Reports.StringTable.Get(109889);
                    #region Calculate Totals

                    // Totals add the raw numbers, not the printed text, so a value that overflowed
                    // its column or printed blank is still counted in full. Small rounding residue
                    // from adding doubles is hidden by the two-decimal total formats.
                    Subtotal1 = Subtotal1 + Convert.ToDouble(s.NPURCHQTY);
                    Subtotal2 = Subtotal2 + Convert.ToDouble(s.NPURCHVALUE);
                    Subtotal4 = Subtotal4 + Convert.ToDouble(s.NSALESQTY);
                    Subtotal5 = Subtotal5 + Convert.ToDouble(s.NSALESVALUE);
                    // The average columns are summed rather than averaged, so each total is a
                    // plain sum of per-row averages. This choice must match the column source
                    // picked at 103.
                    if (lcSegment == "FU" || lcSegment == Reports.StringTable.Get(752403) || lcSegment == Reports.StringTable.Get(752426)
                        || lcSegment == Reports.StringTable.Get(752451))
                    {
                        // Example: two rows with purchase averages 100.00 and 110.00 give
                        // Subtotal3 = 210.00, which prints as "210.00" rather than 105.00. This
                        // branch covers "FU" and the first derivative group, whose rows print
                        // NPURCHAVG and NSALESAVG.
                        Subtotal3 = Subtotal3 + Convert.ToDouble(s.NPURCHAVG);
                        Subtotal6 = Subtotal6 + Convert.ToDouble(s.NSALESAVG);
                    }
                    else if (lcSegment == Reports.StringTable.Get(752357))
                    {
                        // Segment 752357 totals NPAVERAGE for purchases and NSALESAVG for sales,
                        // the same pair its row prints.
                        Subtotal3 = Subtotal3 + Convert.ToDouble(s.NPAVERAGE);
                        Subtotal6 = Subtotal6 + Convert.ToDouble(s.NSALESAVG);
                    }
                    else
                    {
                        // Every other segment, including 752567, 752384 and any code that no
                        // layout list names, totals NPAVERAGE and NSAVERAGE.
                        Subtotal3 = Subtotal3 + Convert.ToDouble(s.NPAVERAGE);
                        Subtotal6 = Subtotal6 + Convert.ToDouble(s.NSAVERAGE);
                    }
                    // The net quantity, value and average totals take the same fields for every
                    // segment, unlike the two averages above.
                    Subtotal7 = Subtotal7 + Convert.ToDouble(s.NNETQTY);
                    Subtotal8 = Subtotal8 + Convert.ToDouble(s.NNETVALUE);
                    Subtotal9 = Subtotal9 + Convert.ToDouble(s.NNETAVERAGE);
                    // Subtotal10 and Subtotal11 are summed for every segment, but the derivative
                    // subtotal layouts leave them out, so these two sums appear only in the
                    // subtotal lines of the 753851 group and of the default branch.
                    Subtotal10 = Subtotal10 + Convert.ToDouble(s.NMARKET);
                    Subtotal11 = Subtotal11 + Convert.ToDouble(s.NMARKETVALUE);
                    // Profit or loss is summed with its sign, so a loss lowers the total: rows of
                    // 150.00 and -200.00 give Subtotal12 = -50.00, printed as "-50.00".
                    Subtotal12 = Subtotal12 + Convert.ToDouble(s.NPROLOSS);
                    //Final
                    debitAmount = debitAmount + Convert.ToDouble(s.NPURCHQTY);
                    // Each grand total mirrors one Subtotal field, whatever its name suggests:
                    // debitAmount takes the same NPURCHQTY as Subtotal1, creditAmount matches
                    // Subtotal2, then netAmount 3, carriedForward 4, dividendAmount 5,
                    // interestAmount 6, penaltyAmount 7, rollOverAmount 8, deliveryAmount 9,
                    // marketValue 10, pendingAmount 11 and adjustmentAmount 12. The footer layouts
                    // list them in that order.
                    creditAmount = creditAmount + Convert.ToDouble(s.NPURCHVALUE);
                    carriedForward = carriedForward + Convert.ToDouble(s.NSALESQTY);
                    dividendAmount = dividendAmount + Convert.ToDouble(s.NSALESVALUE);
                    penaltyAmount = penaltyAmount + Convert.ToDouble(s.NNETQTY);
                    rollOverAmount = rollOverAmount + Convert.ToDouble(s.NNETVALUE);
                    deliveryAmount = deliveryAmount + Convert.ToDouble(s.NNETAVERAGE);
                    marketValue = marketValue + Convert.ToDouble(s.NMARKET);
                    pendingAmount = pendingAmount + Convert.ToDouble(s.NMARKETVALUE);
                    // Worked example: a 752303 section whose purchase values add to 500.00,
                    // followed by a 753851 section adding 300.00, leaves creditAmount at 800.00,
                    // and the 753851 footer prints 800.00 in that column.
                    adjustmentAmount = adjustmentAmount + Convert.ToDouble(s.NPROLOSS);

                    // This test must match the Subtotal3 and Subtotal6 test above exactly;
                    // otherwise the grand-total averages and the subtotal averages would be built
                    // from different fields for the same rows.
                    if (lcSegment == "FU" || lcSegment == Reports.StringTable.Get(752403) || lcSegment == Reports.StringTable.Get(752426)
                        || lcSegment == Reports.StringTable.Get(752451))
                    {
                        // Example: "FU" rows with NPURCHAVG 10.50 and 11.25 raise netAmount by
                        // 21.75 over the call, the same amount Subtotal3 gains.
                        netAmount = netAmount + Convert.ToDouble(s.NPURCHAVG);
                        interestAmount = interestAmount + Convert.ToDouble(s.NSALESAVG);
                    }
                    else if (lcSegment == Reports.StringTable.Get(752357))
                    {
                        netAmount = netAmount + Convert.ToDouble(s.NPAVERAGE);
                        interestAmount = interestAmount + Convert.ToDouble(s.NSALESAVG);
                    }
                    else
                    {
                        netAmount = netAmount + Convert.ToDouble(s.NPAVERAGE);
                        interestAmount = interestAmount + Convert.ToDouble(s.NSAVERAGE);
                    }

                    #endregion

                    // The row is written only after the totals are added. It goes out with
                    // lnSameLine, and lnPlineno is raised once per row.
                    WritetoFile(lnSameLine, sCurrentRow);

                    //Totals 
                    if (lcSegment == Reports.StringTable.Get(753851) || lcSegment == Reports.StringTable.Get(752592)
                        || lcSegment == Reports.StringTable.Get(1475104))
                    {
                        // The first width, 43, leaves room for the 31-character identity column
                        // plus the first value. Later widths follow the row layout.
                        string[] printstring =
                                    { Subtotal1.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(43),
                                 Subtotal2.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(14),
                                 Subtotal3.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(10),
                                 Subtotal4.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(12),
                                 Subtotal5.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(12),
                                 Subtotal6.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(12),
                                 Subtotal7.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(12),
                                 Subtotal8.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(12),
                                 Subtotal9.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(10),
                                 Subtotal10.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(10),
                                 Subtotal11.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(10),
                                 Subtotal12.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(12)};

                        // In this group lcPrintLine and footerText are rebuilt after every row
                        // from the running totals, and only the text from the last row survives
                        // the loop. That last version is complete because the row's values were
                        // added before this point; with no rows, neither is built.
                        lcPrintLine = string.Concat(printstring);

                        // Quantity totals use "#,##,##0.00" here, unlike the rows, so purchase
                        // quantities of 3 and 4 total "7.00".
                        string[] printstring1 = { debitAmount.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(43),
                                 creditAmount.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(14),
                                 netAmount.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(10),
                                 carriedForward.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(12),
                                 dividendAmount.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(12),
                                 interestAmount.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(12),
                                 penaltyAmount.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(12),
                                 rollOverAmount.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(12),
                                 deliveryAmount.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(10),
                                 marketValue.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(10),
                                 pendingAmount.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(10),
                                 adjustmentAmount.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(12)
                        };
                        // The footer is printed only by the 753851 branch after the loop. For the
                        // other segments in this group it is only stored.
                        this.footerText = string.Concat(printstring1);
                    }
                    else if (lcSegment == Reports.StringTable.Get(752403) || lcSegment == Reports.StringTable.Get(752426)
                        || lcSegment == Reports.StringTable.Get(752451))
                    {
                        // The leading "0".PadLeft(25) is 24 spaces and a "0". It makes the line at
                        // least 25 characters long, which the Substring(8) below relies on.
                        string[] strList2 =
                            {  "0".PadLeft(25),
                               Subtotal1.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(43),
                               Subtotal2.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(14),
                               Subtotal3.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(10),
                               Subtotal4.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(12),
                               Subtotal5.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(15),
                               Subtotal6.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(12),
                               Subtotal7.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(12),
                               Subtotal8.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(12),
                               Subtotal9.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(10),
                               Subtotal12.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(12)};

                        // For this group the subtotal line starts with a 25-character lead ending
                        // in a literal "0" and leaves out Subtotal10 and Subtotal11, since these
                        // rows print no market columns.
                        lcPrintLine = string.Concat(strList2);


                        // Only 752403 and 752426 later swap the first eight characters of
                        // lcPrintLine for a label; for 752451 the subtotal prints with its 24
                        // spaces and "0" still in front.
                        string[] strList3 =
                            {  "0".PadLeft(25),
                               debitAmount.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(43),
                               creditAmount.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(14),
                               netAmount.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(10),
                               carriedForward.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(12),
                               dividendAmount.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(15),
                               interestAmount.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(12),
                               penaltyAmount.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(12),
                               rollOverAmount.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(12),
                               deliveryAmount.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(10),
                               adjustmentAmount.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(12)};

                        // The footer repeats the subtotal layout with grand totals, including the
                        // same 25-character lead, and is only stored by this call.
                        footerText = string.Concat(strList3);
                    }

                    // Only detail rows are counted toward lnPgbreak. Subtotal and rule lines
                    // written after the loop are not counted.
                    lnPlineno += 1;
                }

                //Final Totals
                if (lcSegment == Reports.StringTable.Get(752567) || lcSegment == Reports.StringTable.Get(752384)
                    || lcSegment == "FU")
                {
                    // Each total that is exactly zero becomes empty text and then a run of spaces;
                    // any other value is formatted with the string from StringTable.Get(306558),
                    // and Trim removes any padding that format adds before PadLeft sets the width.
                    // The zero test is exact, so a sum left at about 5.6E-17 by adding 0.1 and 0.2
                    // and subtracting 0.3 is formatted rather than blanked.
                    string[] strList2 =
                        {  "0".PadLeft(25),
                           Convert.ToString(Subtotal1 == 0 ? "" : Convert.ToString(string.Format(Reports.StringTable.Get(306558), Subtotal1))).Trim().PadLeft(43),
                           Convert.ToString(Subtotal2 == 0 ? "" : Convert.ToString(string.Format(Reports.StringTable.Get(306558), Subtotal2))).Trim().PadLeft(14),
                           Convert.ToString(Subtotal3 == 0 ? "" : Convert.ToString(string.Format(Reports.StringTable.Get(306558), Subtotal3))).Trim().PadLeft(12),
                           Convert.ToString(Subtotal4 == 0 ? "" : Convert.ToString(string.Format(Reports.StringTable.Get(306558), Subtotal4))).Trim().PadLeft(12),
                           Convert.ToString(Subtotal5 == 0 ? "" : Convert.ToString(string.Format(Reports.StringTable.Get(306558), Subtotal5))).Trim().PadLeft(14),
                           Convert.ToString(Subtotal6 == 0 ? "" : Convert.ToString(string.Format(Reports.StringTable.Get(306558), Subtotal6))).Trim().PadLeft(12),
                           Convert.ToString(Subtotal7 == 0 ? "" : Convert.ToString(string.Format(Reports.StringTable.Get(306558), Subtotal7))).Trim().PadLeft(12),
                           Convert.ToString(Subtotal8 == 0 ? "" : Convert.ToString(string.Format(Reports.StringTable.Get(306558), Subtotal8))).Trim().PadLeft(12),
                           Convert.ToString(Subtotal9 == 0 ? "" : Convert.ToString(string.Format(Reports.StringTable.Get(306558), Subtotal9))).Trim().PadLeft(12),
                           Convert.ToString(Subtotal12 == 0 ? "" : Convert.ToString(string.Format(Reports.StringTable.Get(306558), Subtotal12))).Trim().PadLeft(12)
                    };

                    // None of the three segments here reaches the label branch that strips eight
                    // characters, so the literal "0" at the end of the 25-character lead prints in
                    // front of the totals. These lines are built once, from the final totals,
                    // after every row has been added.
                    this.lcPrintLine = string.Concat(strList2);

                    // With every total zero this footer is not empty: it is 24 spaces, "0" and 155
                    // spaces, 180 characters in all.
                    string[] strList3 =
                        {  "0".PadLeft(25),
                           Convert.ToString(debitAmount == 0 ? "" : Convert.ToString(string.Format(Reports.StringTable.Get(306558), debitAmount))).Trim().PadLeft(43),
                           Convert.ToString(creditAmount == 0 ? "" : Convert.ToString(string.Format(Reports.StringTable.Get(306558), creditAmount))).Trim().PadLeft(14),
                           Convert.ToString(netAmount == 0 ? "" : Convert.ToString(string.Format(Reports.StringTable.Get(306558), netAmount))).Trim().PadLeft(12),
                           Convert.ToString(carriedForward == 0 ? "" : Convert.ToString(string.Format(Reports.StringTable.Get(306558), carriedForward))).Trim().PadLeft(12),
                           Convert.ToString(dividendAmount == 0 ? "" : Convert.ToString(string.Format(Reports.StringTable.Get(306558), dividendAmount))).Trim().PadLeft(14),
                           Convert.ToString(interestAmount == 0 ? "" : Convert.ToString(string.Format(Reports.StringTable.Get(306558), interestAmount))).Trim().PadLeft(12),
                           Convert.ToString(penaltyAmount == 0 ? "" : Convert.ToString(string.Format(Reports.StringTable.Get(306558), penaltyAmount))).Trim().PadLeft(12),
                           Convert.ToString(rollOverAmount == 0 ? "" : Convert.ToString(string.Format(Reports.StringTable.Get(306558), rollOverAmount))).Trim().PadLeft(12),
                           Convert.ToString(deliveryAmount == 0 ? "" : Convert.ToString(string.Format(Reports.StringTable.Get(306558), deliveryAmount))).Trim().PadLeft(12),
                           Convert.ToString(adjustmentAmount == 0 ? "" : Convert.ToString(string.Format(Reports.StringTable.Get(306558), adjustmentAmount))).Trim().PadLeft(12)
                    };

                    // 752384 and 752567 get their totals in this style while their rows use
                    // "#,##,##0.00" and "#.#########", so a zero value reads "0.00" in a row but
                    // is spaces in the total line.
                    footerText = string.Concat(strList3);
                }
                else if (lcSegment != Reports.StringTable.Get(753851) && lcSegment != Reports.StringTable.Get(752403)
                    && lcSegment != Reports.StringTable.Get(752426) && lcSegment != Reports.StringTable.Get(752592)
                    && lcSegment != Reports.StringTable.Get(1475104) && lcSegment != Reports.StringTable.Get(752451))
                {
                    // The segments excluded by this condition are exactly those whose subtotal and
                    // footer text was built inside the loop, so their text is not overwritten
                    // here. This branch covers everything else, including codes no list names, and
                    // builds both lines once from the final totals.
                    string[] strList2 =
                        {  Subtotal1.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(43),
                           Subtotal2.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(14),
                           Subtotal3.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(10),
                           Subtotal4.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(12),
                           Subtotal5.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(12),
                           Subtotal6.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(12),
                           Subtotal7.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(12),
                           Subtotal8.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(12),
                           Subtotal9.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(10),
                           Subtotal10.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(10),
                           Subtotal11.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(10),
                           Subtotal12.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(12)
                    };

                    // With an empty matchingBills the Subtotal fields hold what they had at entry,
                    // zero whenever an earlier call has run because every call clears them on
                    // exit; the line then shows 0.00 in each of its twelve columns.
                    lcPrintLine = string.Concat(strList2);

                    // These twelve widths add up to 169, the same as the subtotal line above, so
                    // each grand total sits under its subtotal.
                    string[] strList3 =
                        {  debitAmount.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(43),
                           creditAmount.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(14),
                           netAmount.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(10),
                           carriedForward.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(12),
                           dividendAmount.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(12),
                           interestAmount.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(12),
                           penaltyAmount.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(12),
                           rollOverAmount.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(12),
                           deliveryAmount.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(10),
                           marketValue.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(10),
                           pendingAmount.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(10),
                           adjustmentAmount.ToString("#,##,##0.00", CultureInfo.InvariantCulture).PadLeft(12)
                    };

                    footerText = string.Concat(strList3);
                }

                // The rule is 181 characters, the full line width that the row layouts are built
                // to fill.
                WritetoFile(1, new string('-', 181));

                // For these two segments the first eight characters of the subtotal line are
                // replaced with a label. The 25-character lead built at 300 makes Substring(8)
                // safe whenever the line is not blank.
                if (lcSegment == Reports.StringTable.Get(752403) || lcSegment == Reports.StringTable.Get(752426))
                {
                    // IsNullOrWhiteSpace keeps Substring(8) from running on a short line: a null,
                    // empty or all-space lcPrintLine, such as the empty text a call with no rows
                    // finds, goes to the else branch instead of throwing. Columns stay where the
                    // row layout put them only if the label is exactly eight characters long.
                    if (!string.IsNullOrWhiteSpace(lcPrintLine))
                        WritetoFile(1, Reports.StringTable.Get(341703) + lcPrintLine.Substring(8));
                    else
                    {
                        // lcPrintLine is set to empty text so a blank line is written in place of
                        // whitespace.
                        lcPrintLine = "";
                        // lcPrintLine is cleared again after the branches, so this assignment only
                        // changes the text of this one written line.
                        WritetoFile(1, lcPrintLine);
                    }
                }
                else
                    WritetoFile(1, lcPrintLine);

                // Every segment gets this closing rule, so even a call with no rows and a blank
                // subtotal writes at least three lines: rule, subtotal, rule.
                WritetoFile(1, new string('-', 181));

                // Only segment 753851 prints the grand-total block and then clears it. For every
                // other segment footerText and the grand totals carry into the next call.
                if (lcSegment == Reports.StringTable.Get(753851))
                {
                    // For a call with no rows footerText still holds what an earlier call left:
                    // the stored totals of an earlier non-753851 section, or empty text after a
                    // previous 753851 print, which gives a blank line between the = rules.
                    WritetoFile(1, new string('=', 181));
                    WritetoFile(1, footerText);
                    // The = rules set the grand-total block apart from the - rules around the
                    // subtotal; all of them are 181 characters.
                    WritetoFile(1, new string('=', 181));

                    // Clearing footerText here is what lets a following 753851 call with no rows
                    // print a blank line rather than this footer again.
                    footerText = string.Empty;

                    // The grand totals are cleared only after footerText has been written;
                    // footerText is already text, so the printed block is unaffected, and the next
                    // section's grand totals start from zero.
                    debitAmount = 0;
                    creditAmount = 0;
                    netAmount = 0;
                    carriedForward = 0;
                    dividendAmount = 0;
                    interestAmount = 0;
                    penaltyAmount = 0;
                    rollOverAmount = 0;
                    deliveryAmount = 0;
                    marketValue = 0;
                    pendingAmount = 0;
                    adjustmentAmount = 0;
                }
                // This clears the subtotal line so the next segment cannot reprint it when its own
                // branch leaves it unset.
                lcPrintLine = string.Empty;

                // The subtotals always start from zero for each segment, unlike the grand totals
                // above.
                Subtotal1 = 0;
                // Any Subtotal field left out of these resets would carry its sum into the next
                // segment's subtotal line.
                Subtotal2 = 0;
                Subtotal3 = 0;
                Subtotal4 = 0;
                Subtotal5 = 0;
                Subtotal6 = 0;
                Subtotal7 = 0;
                Subtotal8 = 0;
                Subtotal9 = 0;
                Subtotal10 = 0;
                Subtotal11 = 0;
                Subtotal12 = 0;
            }
            #endregion
        }
    }
}
