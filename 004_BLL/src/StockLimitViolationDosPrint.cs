/*
 * Formats each row of a DataTable into one fixed-width, pipe-separated line of a stock-limit
 * violation report and writes it through the inherited WritetoFile, repeating the whole table once
 * per pass of the tnTotcopies loop. PrintBody drives everything: each pass resets the line and
 * page counters and prints the heading through Digitalsignatures. When the line count reaches
 * lnPgbreak, Bottonconfirm writes a dashed rule before the page number rises and the heading is
 * printed again. Paging state lives in inherited fields shared by all three methods. PrintBody
 * ends by flushing and closing SW, so it must be the last write through that writer.
 */
using System;
using System.Data;
using System.Web;
using System.Globalization;

public class StockLimitViolationDosPrint
{
    public StockLimitViolationDosPrint()
    {

    }
    public class Ledger : DosPrinting
    {
        public Ledger()
        {

        }
        public void PrintBody(DataTable loDataTable, string tdPOAdate)
        {
            GetOptionSelect(false, "");
            // Runs while lnbody is at most tnTotcopies - 1, so tnTotcopies of 2 gives passes 0 and
            // 1. Zero or less gives no pass, but SW is still flushed and closed below.
            for (int lnbody = 0; !(lnbody > tnTotcopies - 1); lnbody++)
            {
                // Reset per pass so every copy starts again at page 1 with its own line count.
                lnPlineno = 0;
                lnPageno = 1;
                tnPageskip = 0;
                Digitalsignatures("", "", "", tdPOAdate);
                // tnPageskip is checked only after the heading call, so only a change made during
                // that call gets here. Setting lnPlineno to 0 then overrides the 12 + lnExtraline
                // that Digitalsignatures set.
                if (tnPageskip == 1)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                }

                // Declared outside the row loop, but every row assigns each of these in one branch
                // or the other, so no value carries over to the next row.
                string lcIssuedQnty = string.Empty;
                string lcFRZQTY = string.Empty;
                string lcbqty = string.Empty;
                string lcSCMMINSTK = string.Empty;
                string lcIRQ = string.Empty;
                string lcSCMSTK = string.Empty;
                string lcIMS = string.Empty;
                string lcPSTK = string.Empty;
                string lcPhyPoQty = string.Empty;
                string lcIsqObQty = string.Empty;
                string lcPhypQty = string.Empty;
                string lcPoBalQty = string.Empty;
                string lcPhySlQty = string.Empty;
                string lcPrNscode = string.Empty;
                string lcPrQty = string.Empty;
                string lcObqty = string.Empty;

                foreach (DataRow row in loDataTable.Rows)
                {

                    llBottomconfirmation = false;
                    // Same as lnPlineno >= lnPgbreak, so the break happens before the row is
                    // written. Bottonconfirm ignores all its arguments, and Digitalsignatures uses
                    // only tdPOAdate.
                    if (!(lnPlineno < lnPgbreak))
                    {
                        Bottonconfirm(row["SLVM_VEN_NAME"].ToString(), row["SLVM_VEN_NAME"].ToString(), "", tdPOAdate);
                        lnPageno = lnPageno + 1;
                        Digitalsignatures(row["SLVM_VEN_NAME"].ToString(), row["SLVM_VEN_NAME"].ToString(), "", tdPOAdate);
                    }

                    // Convert.ToString turns DBNull into an empty string, so an empty cell prints
                    // as a blank field instead of failing the conversion. "#,##0" rounds and
                    // groups with commas, e.g. 1234.6 gives "1,235".
                    if (!string.IsNullOrWhiteSpace(Convert.ToString(row["INVM_PO_QTY"])))
                    {
                        lcPrQty = Convert.ToDouble(row["INVM_PO_QTY"]).ToString("#,##0", CultureInfo.InvariantCulture);
                    }
                    else
                        lcPrQty = "";

                    if (!string.IsNullOrWhiteSpace(Convert.ToString(row["INVM_OB_QTY"])))
                    {
                        lcObqty = Convert.ToDouble(row["INVM_OB_QTY"]).ToString("#,##0", CultureInfo.InvariantCulture);
                    }
                    else
                        lcObqty = "";

                    if (!string.IsNullOrWhiteSpace(Convert.ToString(row["INVM_ISSUE_QTY"])))
                    {
                        lcIssuedQnty = Convert.ToDouble(row["INVM_ISSUE_QTY"]).ToString("#,##0", CultureInfo.InvariantCulture);
                    }
                    else
                        lcIssuedQnty = "";

                    if (!string.IsNullOrWhiteSpace(Convert.ToString(row["INVM_FREEZED_STOCK"])))
                    {
                        lcFRZQTY = Convert.ToDouble(row["INVM_FREEZED_STOCK"]).ToString("#,##0", CultureInfo.InvariantCulture);
                    }
                    else
                        lcFRZQTY = "";

                    if (!string.IsNullOrWhiteSpace(Convert.ToString(row["INVM_BALANCE_QUANTITY"])))
                    {
                        lcbqty = Convert.ToInt64(row["INVM_BALANCE_QUANTITY"]).ToString("#,##0", CultureInfo.InvariantCulture);
                    }
                    else
                        lcbqty = "";

                    if (!string.IsNullOrWhiteSpace(Convert.ToString(row["INVM_MIN_QTY"])))
                    {
                        lcSCMMINSTK = Convert.ToDouble(row["INVM_MIN_QTY"]).ToString("#,##0", CultureInfo.InvariantCulture);
                    }
                    else
                        lcSCMMINSTK = "";

                    if (!string.IsNullOrWhiteSpace(Convert.ToString(row["INVM_MAX_QTY"])))
                    {
                        lcIRQ = Convert.ToInt64(row["INVM_MAX_QTY"]).ToString("#,##0", CultureInfo.InvariantCulture);
                    }
                    else
                        lcIRQ = "";

                    if (!string.IsNullOrWhiteSpace(Convert.ToString(row["INVM_CURRENT_STOCK"])))
                    {
                        lcSCMSTK = Convert.ToDouble(row["INVM_CURRENT_STOCK"]).ToString("#,##0", CultureInfo.InvariantCulture);
                    }
                    else
                        lcSCMSTK = "";

                    if (!string.IsNullOrWhiteSpace(Convert.ToString(row["SLVM_SL_QTY"])))
                    {
                        lcIMS = Convert.ToInt64(row["SLVM_SL_QTY"]).ToString("#,##0", CultureInfo.InvariantCulture);
                    }
                    else
                        lcIMS = "";

                    if (!string.IsNullOrWhiteSpace(Convert.ToString(row["INVM_PHYSICAL_QTY"])))
                    {
                        lcPSTK = Convert.ToDouble(row["INVM_PHYSICAL_QTY"]).ToString("#,##0", CultureInfo.InvariantCulture);
                    }
                    else
                        lcPSTK = "";

                    if (!string.IsNullOrWhiteSpace(Convert.ToString(row["SLVM_PHY_PO_QTY"])))
                    {
                        lcPhyPoQty = Convert.ToInt64(row["SLVM_PHY_PO_QTY"]).ToString("#,##0", CultureInfo.InvariantCulture);
                    }
                    else
                        lcPhyPoQty = "";

                    if (!string.IsNullOrWhiteSpace(Convert.ToString(row["SLVM_ISQ_OB_QTY"])))
                    {
                        lcIsqObQty = Convert.ToDouble(row["SLVM_ISQ_OB_QTY"]).ToString("#,##0", CultureInfo.InvariantCulture);
                    }
                    else
                        lcIsqObQty = "";

                    if (!string.IsNullOrWhiteSpace(Convert.ToString(row["SLVM_PHYSICAL_QTY"])))
                    {
                        lcPhypQty = Convert.ToInt64(row["SLVM_PHYSICAL_QTY"]).ToString("#,##0", CultureInfo.InvariantCulture);
                    }
                    else
                        lcPhypQty = "";

                    if (!string.IsNullOrWhiteSpace(Convert.ToString(row["SLVM_PO_BAL_QTY"])))
                    {
                        lcPoBalQty = Convert.ToDouble(row["SLVM_PO_BAL_QTY"]).ToString("#,##0", CultureInfo.InvariantCulture);
                    }
                    else
                        lcPoBalQty = "";

                    if (!string.IsNullOrWhiteSpace(Convert.ToString(row["SLVM_PHY_SL_QTY"])))
                    {
                        lcPhySlQty = Convert.ToInt64(row["SLVM_PHY_SL_QTY"]).ToString("#,##0", CultureInfo.InvariantCulture);
                    }
                    else
                        lcPhySlQty = "";

                    if (!string.IsNullOrWhiteSpace(Convert.ToString(row["SLVM_NS_CODE"])))
                    {
                        // The NS code is printed as stored, so leading zeros are kept and no
                        // grouping is added. Its field is cut to the first 7 characters, which drops the
                        // end of a longer value.
                        lcPrNscode = Convert.ToString(row["SLVM_NS_CODE"]).Trim();
                    }
                    else
                        lcPrNscode = "";

                    // Field widths match the header set in Digitalsignatures. Vendor name is
                    // padded to 8 but never cut, so a longer name shifts every later column. Group
                    // is padded and then cut to exactly 12. Numbers are right-aligned with PadLeft
                    // without truncation, e.g. "1,250" becomes "  1,250" in the 7-wide issue
                    // column, while a value wider than its field pushes the rest of the line
                    // right. The NS code is padded then cut, so "12345" becomes "  12345".
                    string loGenvariable1 = lcCondensemode + row["SLVM_VEN_NAME"].ToString().Trim().PadRight(8) + row["SLVM_GROUP"].ToString().Trim().PadRight(12).Substring(0, 12) +
                   "  " + lcIssuedQnty.Trim().PadLeft(7) + "|" + lcPrQty.Trim().PadLeft(13) + "|" + lcObqty.Trim().PadLeft(9)
                       + "|" + lcFRZQTY.Trim().PadLeft(7) + "|" + lcbqty.Trim().PadLeft(10) + "|" + lcSCMMINSTK.Trim().PadLeft(8) +
                    "|" + lcIRQ.Trim().PadLeft(10) + "|" + lcSCMSTK.PadLeft(9) + "|" + lcIMS.Trim().PadLeft(5) + "|" + lcPSTK.PadLeft(8) + "|" +
                       lcPhyPoQty.Trim().PadLeft(10) + "|" + lcIsqObQty.PadLeft(8) + "|" + lcPhypQty.Trim().PadLeft(9) + "|" + lcPoBalQty.PadLeft(9) + "|" +
                            lcPhySlQty.Trim().PadLeft(9) + "|" + lcPrNscode.PadLeft(7).Substring(0, 7)
                    + "|";

                    WritetoFile(lnSameLine, loGenvariable1);

                    // One line per row. This count is what the lnPgbreak check compares against.
                    lnPlineno = lnPlineno + 1;

                }
                // Closing rule for each copy, 175 wide to match the width given to GetHeading.
                WritetoFile(1, lcCpi12 + lcCondensemode + new string('-', 175) + lcInitvalue5);
                WritetoFile(1, lcInitstring1);
            }

            // Runs once after all copies.
            SW.Flush();
            SW.Close();
        }
        /// <summary>
        /// Fills the inherited heading fields and calls GetHeading with width 175. Only tdPOAdate
        /// is used; the first three parameters are ignored.
        /// </summary>
        private void Digitalsignatures(string lcSlmSource, string lcVenName, string lcVenCode, string tdPOAdate)
        {

            lcReportnumber = "[ SLVM_REP ]";
            gcSetUpRunDate = true;
            gcSetUpRunTime = true;
            lnExtraline = 0;
            lcReportHeading = lcCondensemode + "IMS STOCK LIMIT VIOLATION " + gcFinancialyear;
            // Column titles for the pipe-separated layout built in PrintBody.
            lcDataHeading = lcCondensemode + "VEN     | GROUP     |ISSUE QTY| PO QTY        | OB Qty   | Frz Qty  | Bal Qty  | MIN/MAX | CUR  |MS |PH Qty/Pur Qty | PHY/PO QTY| ISQ/OB Qty| OB/Phy Qty| PO/Bal Qty|PHY/SL Qty |NSC     |"
                + lcCondensemode + "" + lcCondensemode + "" + lcCondensemode + "";
            lcDateFrom = lcCondensemode + "For the Period :  " + tcSpecialmessage + " " + tdPOAdate;
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 175, false, true, false, false);
            // lnExtraline is read after GetHeading, so any change that call makes is counted. If
            // it stays at the 0 set above, row counting starts at 12.
            lnPlineno = 12 + lnExtraline;


        }
        /// <summary>
        /// Writes the page-closing dashed rule, 175 wide like the heading and the end-of-copy rule.
        /// None of the four parameters are used.
        /// </summary>
        private void Bottonconfirm(string lcSlmSource, string lcVenName, string lcVenCode, string tdPOAdate)
        {

            WritetoFile(1, new string('-', 175) + lcInitvalue5);


        }

    }

}
