/*
 * Prints an exchange break-up report as fixed-width text through members inherited from
 * DosPrinting. Ledger.PrintBody drives the run: for each requested copy it clears the running
 * totals, prints a heading, then writes one line per DataRow, where each figure is a card value
 * minus its CDR counterpart. When the line counter reaches the page-break limit, PrintFooter emits
 * the totals so far and Printheading starts a new page, adding a Page Total line from page 2 on.
 * The totals fields are shared by these three methods, so every heading, footer and final total
 * reflects only rows already written. The writer SW is flushed and closed once, after the last
 * copy.
 */
using Model;
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Globalization;
using System.Diagnostics;
using System.Net.Mail;
using System.ServiceModel;
using Newtonsoft.Json;
using System.Xml.Serialization;
using System.Drawing;

/// <summary>
/// Holds no state of its own; the report logic lives in the nested Ledger class.
/// </summary>
public class ExchangeBreakup
{
    public ExchangeBreakup()
    {
    }
    /// <summary>
    /// Report writer that uses the page counters, printer control strings, filter fields and output
    /// writer it inherits from DosPrinting.
    /// </summary>
    public class Ledger : DosPrinting
    {
        /// <summary>
        /// Hidden from the debugger's variable views; its only use here is to supply GetRundate
        /// with the current user.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private modUser CurrUserObj
        {
            get;
            set;
        }

        public string chkbreakup;

        /// <summary>
        /// Running sums of the per-row differences. The SB and DY sets feed the Page Total, footer
        /// and closing Y-T-D lines. Each is paired with a Cum field that takes the same additions
        /// and the same per-copy reset.
        /// </summary>
        private double _CardamntTotalSB = 0;
        private double _CardamntTotalSBCum = 0;
        private double _CarddiscntTotalSB = 0;
        private double _CarddiscntTotalSBCum = 0;
        private double _CarddiscntTotalDY = 0;
        private double _CarddiscntTotalDYCum = 0;
        private double _CardcomsnTotalSB = 0;
        private double _CardcomsnTotalSBCum = 0;
        private double _CardTaxTotalSB = 0;
        private double _CardTaxTotalSBCum = 0;
        private double _CardTaxTotalDY = 0;
        private double _CardTaxTotalDYCum = 0;
        private double _CardNetTotalSB = 0;
        private double _CardNetTotalSBCum = 0;
        private double _CardNetTotalDY = 0;
        private double _CardNetTotalDYCum = 0;

        /// <summary>
        /// The user object is kept only so PrintBody can pass it to GetRundate.
        /// </summary>
        public Ledger(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        public void PrintBody(DataTable loDataTable)
        {
            string tcGroupby = "";
            // Loads the report options with an empty group-by value before any heading is built.
            GetOptionSelect(false, tcGroupby);
            GetRundate(CurrUserObj);

            // Printheading appends the zone line to lcDateFrom, so the value as loaded is saved
            // here and restored at the top of each copy.
            string lcDateFromGiven = lcDateFrom;
            // Runs tnTotcopies times; with zero or fewer copies nothing is written, but SW is
            // still flushed and closed.
            for (int i = 0; i <= tnTotcopies - 1; i++)
            {
                lnPlineno = 0;
                lcDateFrom = lcDateFromGiven;
                // All totals are reset per copy, so each copy starts its totals from zero.
                _CardamntTotalSB = 0;
                _CardamntTotalSBCum = 0;
                _CardcomsnTotalSB = 0;
                _CardcomsnTotalSBCum = 0;
                _CarddiscntTotalSB = 0;
                _CarddiscntTotalSBCum = 0;
                _CardTaxTotalSB = 0;
                _CardTaxTotalSBCum = 0;
                _CardNetTotalSB = 0;
                _CardNetTotalSBCum = 0;
                _CardNetTotalDY = 0;
                _CardNetTotalDYCum = 0;
                _CardTaxTotalDY = 0;
                _CardTaxTotalDYCum = 0;
                _CarddiscntTotalDY = 0;
                _CarddiscntTotalDYCum = 0;

                lnPageno = 1;
                tnPageskip = 0;
                //headings
                Printheading(tcClientcode, tcClientName, tcBrCode);

                // tnPageskip is cleared just before the heading; if the heading path sets it to 1,
                // both counters restart so the body begins as page 1.
                if (tnPageskip == 1)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                }
                //Print body
                string strField = String.Empty;

                foreach (DataRow loRow in loDataTable.Rows)
                {
                    // lnPlineno counts from the base set in Printheading. Once it reaches
                    // lnPgbreak, the totals so far go out as a footer and a new heading follows.
                    // Because the page number is raised first, that heading adds a Page Total line
                    // and leaves lcDateFrom unchanged.
                    if (lnPlineno >= lnPgbreak)
                    {
                        PrintFooter(loRow["EXCHANGECODE"].ToString(), loRow["SECCOMPANYNAME"].ToString(), "");

                        lnPageno += 1;
                        Printheading(loRow["EXCHANGECODE"].ToString(), loRow["SECCOMPANYNAME"].ToString(), "");
                    }
                    // Per-row values start at zero, so a column left blank below still adds 0 to
                    // the running totals.
                    var ldecardamntTotalSB = 0.0;
                    var ldecardcomsnTotalSB = 0.0;
                    var ldecarddiscntTotalSB = 0.0;
                    var ldecardTaxTotalSB = 0.0;
                    var ldecardNetTotalSB = 0.0;
                    var ldecardNetTotalDY = 0.0;
                    var ldecardTaxTotalDY = 0.0;
                    var ldecarddiscntTotalDY = 0.0;

                    string lcamount1 = string.Empty;
                    string lcCardcomsnTotalSB = String.Empty;
                    string lcCarddiscntTotalSB = String.Empty;
                    string lcCardTaxTotalSB = String.Empty;
                    string lcCardNetSB = String.Empty;
                    string lcCardNetDY = String.Empty;
                    string lcCardTaxTotalDY = String.Empty;
                    string lcCarddiscntTotalDY = String.Empty;

                    // A column stays blank only when both sides are zero. Otherwise it shows card
                    // minus CDR in invariant format with two decimals and no grouping. Example:
                    // cardamnt 150.5 and CDRamnt 20 give 130.5, printed as "130.50". Equal
                    // non-zero sides, such as 10 and 10, print "0.00" rather than a blank.
                    if (Convert.ToDouble(loRow["cardamnt"]) == 0 && Convert.ToDouble(loRow["CDRamnt"]) == 0)
                        lcamount1 = "";
                    else
                    {
                        ldecardamntTotalSB = Convert.ToDouble(loRow["cardamnt"]) - Convert.ToDouble(loRow["CDRamnt"]);
                        lcamount1 = ldecardamntTotalSB.ToString("##############0.00", CultureInfo.InvariantCulture);
                    }

                    if (Convert.ToDouble(loRow["cardcomsn"]) == 0 && Convert.ToDouble(loRow["CDRComsn"]) == 0)
                        lcCardcomsnTotalSB = "";
                    else
                    {
                        ldecardcomsnTotalSB = Convert.ToDouble(loRow["cardcomsn"]) - Convert.ToDouble(loRow["CDRComsn"]);
                        lcCardcomsnTotalSB = ldecardcomsnTotalSB.ToString("##############0.00", CultureInfo.InvariantCulture);
                    }

                    if (Convert.ToDouble(loRow["carddiscnt"]) == 0 && Convert.ToDouble(loRow["CDRDiscnt"]) == 0)
                        lcCarddiscntTotalSB = "";
                    else
                    {
                        ldecarddiscntTotalSB = Convert.ToDouble(loRow["carddiscnt"]) - Convert.ToDouble(loRow["CDRDiscnt"]);
                        lcCarddiscntTotalSB = ldecarddiscntTotalSB.ToString("##############0.00", CultureInfo.InvariantCulture);
                    }

                    if (Convert.ToDouble(loRow["cardTax"]) == 0 && Convert.ToDouble(loRow["CDRTax"]) == 0)
                        lcCardTaxTotalSB = "";
                    else
                    {
                        ldecardTaxTotalSB = Convert.ToDouble(loRow["cardTax"]) - Convert.ToDouble(loRow["CDRTax"]);
                        lcCardTaxTotalSB = ldecardTaxTotalSB.ToString("##############0.00", CultureInfo.InvariantCulture);
                    }

                    if (Convert.ToDouble(loRow["cardnet"]) == 0 && Convert.ToDouble(loRow["CDRNet"]) == 0)
                        lcCardNetSB = "";
                    else
                    {
                        ldecardNetTotalSB = Convert.ToDouble(loRow["cardnet"]) - Convert.ToDouble(loRow["CDRNet"]);
                        lcCardNetSB = ldecardNetTotalSB.ToString("##############0.00", CultureInfo.InvariantCulture);
                    }

                    // The DY columns follow the same blank-or-difference rule as the SB columns
                    // above.
                    if (Convert.ToDouble(loRow["cardnetDY"]) == 0 && Convert.ToDouble(loRow["CDRNetDY"]) == 0)
                        lcCardNetDY = "";
                    else
                    {
                        ldecardNetTotalDY = Convert.ToDouble(loRow["cardnetDY"]) - Convert.ToDouble(loRow["CDRNetDY"]);
                        lcCardNetDY = ldecardNetTotalDY.ToString("##############0.00", CultureInfo.InvariantCulture);
                    }

                    if (Convert.ToDouble(loRow["cardTaxDY"]) == 0 && Convert.ToDouble(loRow["CDRTaxDY"]) == 0)
                        lcCardTaxTotalDY = "";
                    else
                    {
                        ldecardTaxTotalDY = Convert.ToDouble(loRow["cardTaxDY"]) - Convert.ToDouble(loRow["CDRTaxDY"]);
                        lcCardTaxTotalDY = ldecardTaxTotalDY.ToString("##############0.00", CultureInfo.InvariantCulture);
                    }

                    if (Convert.ToDouble(loRow["carddiscntDY"]) == 0 && Convert.ToDouble(loRow["CDRDiscntDY"]) == 0)
                        lcCarddiscntTotalDY = "";
                    else
                    {
                        ldecarddiscntTotalDY = Convert.ToDouble(loRow["carddiscntDY"]) - Convert.ToDouble(loRow["CDRDiscntDY"]);
                        lcCarddiscntTotalDY = ldecarddiscntTotalDY.ToString("##############0.00", CultureInfo.InvariantCulture);
                    }

                    string lcParysplitup = String.Empty;
                    // PadRight before Substring guarantees the length, so Substring cannot throw.
                    // Longer text is cut: a 16-letter code keeps its first 11 characters, and a
                    // company name keeps 34. The amounts are right-aligned in 15-character fields,
                    // except the DY tax field, which is 23 wide.
                    lcParysplitup = lcCpi12 + lcCondensemode + loRow["EXCHANGECODE"].ToString().Trim().PadRight(11).Substring(0, 11) + loRow["SECCOMPANYNAME"].ToString().Trim().PadRight(34).Substring(0, 34) + Convert.ToString(lcamount1).PadLeft(15) +
                        Convert.ToString(lcCardcomsnTotalSB).PadLeft(15) +
                        Convert.ToString(lcCarddiscntTotalSB).PadLeft(15) +
                        Convert.ToString(lcCardTaxTotalSB).PadLeft(15) +
                        Convert.ToString(lcCardNetSB).PadLeft(15) +
                        Convert.ToString(lcCardNetDY).PadLeft(15) +
                        Convert.ToString(lcCardTaxTotalDY).PadLeft(23) +
                        Convert.ToString(lcCarddiscntTotalDY).PadLeft(15) + " \n ";
                    // The line already ends in its own newline, and lnPlineno counts it as one row
                    // toward the page break.
                    WritetoFile(lnSameLine, lcParysplitup);
                    lnPlineno += 1;

                    // Both the page-visible totals and their Cum partners take the same row
                    // values, so headings and footers show sums up to and including this row.
                    _CardamntTotalSB = _CardamntTotalSB + ldecardamntTotalSB;
                    _CardamntTotalSBCum = _CardamntTotalSBCum + ldecardamntTotalSB;
                    _CardcomsnTotalSB = _CardcomsnTotalSB + ldecardcomsnTotalSB;
                    _CardcomsnTotalSBCum = _CardcomsnTotalSBCum + ldecardcomsnTotalSB;
                    _CarddiscntTotalSB = _CarddiscntTotalSB + ldecarddiscntTotalSB;
                    _CarddiscntTotalSBCum = _CarddiscntTotalSBCum + ldecarddiscntTotalSB;
                    _CardTaxTotalSB = _CardTaxTotalSB + ldecardTaxTotalSB;
                    _CardTaxTotalSBCum = _CardTaxTotalSBCum + ldecardTaxTotalSB;
                    _CardNetTotalSB = _CardNetTotalSB + ldecardNetTotalSB;
                    _CardNetTotalSBCum = _CardNetTotalSBCum + ldecardNetTotalSB;

                    _CardNetTotalDY = _CardNetTotalDY + ldecardNetTotalDY;
                    _CardNetTotalDYCum = _CardNetTotalDYCum + ldecardNetTotalDY;
                    _CardTaxTotalDY = _CardTaxTotalDY + ldecardTaxTotalDY;
                    _CardTaxTotalDYCum = _CardTaxTotalDYCum + ldecardTaxTotalDY;
                    _CarddiscntTotalDY = _CarddiscntTotalDY + ldecarddiscntTotalDY;
                    _CarddiscntTotalDYCum = _CarddiscntTotalDYCum + ldecarddiscntTotalDY;
                }

                strField = "";
                // Once the rows are done, each copy closes with a 180-character rule, a Y-T-D line
                // of the copy's totals, and a second rule followed by a line feed.
                WritetoFile(1, new string('-', 180));
                strField = lcCpi12 + lcCondensemode + "Y-T-D Total : :" +
                      _CardamntTotalSB.ToString("##############0.00", CultureInfo.InvariantCulture).PadLeft(50) +
                      _CardcomsnTotalSB.ToString("##############0.00", CultureInfo.InvariantCulture).PadLeft(15) +
                      _CarddiscntTotalSB.ToString("##############0.00", CultureInfo.InvariantCulture).PadLeft(15) +
                      _CardTaxTotalSB.ToString("##############0.00", CultureInfo.InvariantCulture).PadLeft(15) +
                      _CardNetTotalSB.ToString("##############0.00", CultureInfo.InvariantCulture).PadLeft(15) +
                      _CardNetTotalDY.ToString("##############0.00", CultureInfo.InvariantCulture).PadLeft(13) +
                      _CardTaxTotalDY.ToString("##############0.00", CultureInfo.InvariantCulture).PadLeft(25) +
                      _CarddiscntTotalDY.ToString("##############0.00", CultureInfo.InvariantCulture).PadLeft(15);
                WritetoFile(1, strField);
                WritetoFile(1, new string('-', 180) + Char.ConvertFromUtf32(10));
                // lcInitstring1 ends every copy, so the next copy's heading starts after it.
                WritetoFile(1, lcInitstring1);
            }
            // Every copy goes to the same writer, which is closed only once, after the last copy.
            SW.Flush();
            SW.Close();
        }


        /// <summary>
        /// Builds and writes a page heading through GetHeading. From page 2 on it also writes the
        /// totals carried forward, then resets the line counter to the heading's height. The three
        /// parameters are not read here.
        /// </summary>
        private void Printheading(string tcCode, string tcName, string tcBrCode)
        {
            switch (lcReportNo)
            {
                // Only the "Reportdes" report number sets a heading text; any other value keeps
                // whatever lcReportHeading already holds.
                case "Reportdes":
                    lcReportHeading = "Exchange Break Up";
                    break;
            }

            lcReportnumber = "Report No :" + lcReportNo;


            // The empty check rewrites the inherited field itself, so after the first heading the
            // zone and region hold their "ALL" labels and are not empty on later calls.
            if (tcZonecode == string.Empty)
                tcZonecode = "Zone    : " + "ALL";
            else
                tcZonecode = tcZonecode;
            if (tcRegioncode == string.Empty)
                tcRegioncode = "Region  : " + "ALL";
            else
                tcRegioncode = tcRegioncode;

            if (tcBalanceCheck == string.Empty)
                tcBalanceCheck = "ALL";
            else
                tcBalanceCheck = tcBalanceCheck;

            switch (lcReportNo)
            {
                // For "Reportsum", lcDateFrom is rebuilt on every heading call as a date-range
                // line ending in a newline, replacing any text added on page 1.
                case "Reportsum":
                    lcDateFrom = "Date From : " + tdStartdate.ToShortDateString() + " To " + tdEnddate.ToShortDateString() + " \n ";
                    break;
            }

            var arrycode = tcExchangecode.Split(',');

            var arryzones = tcZonecode.Split(',');
            var lsttcZonecode = arryzones.ToList();

            string tcZcode = string.Empty;
            // More than two zones are shortened to the first three plus ". . ". For example,
            // "Z1,Z2,Z3,Z4" becomes "Z1,Z2,Z3. . ", and "A,B,C" becomes "A,B,C. . ". One or two
            // zones are shown as given.
            if (lsttcZonecode.Count>2)
            {
                tcZcode = arryzones[0] + "," + arryzones[1] + "," + arryzones[2] + ". . ";
            }
            else
            {
                tcZcode = tcZonecode;
            }
            var arryRegions = tcRegioncode.Split(',');
            var lsttcerRegioncode = arryRegions.ToList();

            string tcRcode = string.Empty;
            // Regions are shortened by the same more-than-two rule as zones.
            if (lsttcerRegioncode.Count>2)
            {
                tcRcode = arryRegions[0] + "," + arryRegions[1] + "," + arryRegions[2] + ". . ";
            }
            else
            {
                tcRcode = tcRegioncode;
            }

            // Both splits are taken from the same string, so the count from lsttcexcode matches
            // the length of arryexcode indexed below.
            var arryexcode = tcExchangecode.Split(',');
            var lsttcexcode = arrycode.ToList();


            var arrex1 = "Exchange1";
            var arrex1Name = "Branch1";
            var arrex1Reg = "Region1";
            var arrex1Area = "Area1";
            var arrex1Area1 = "Area1";
            var arrex1gen = "Gen1";
           
            // The first six comma-separated entries replace the six default labels in order. A
            // blank or whitespace entry keeps its default, and entries beyond the sixth are
            // ignored. Example: "E1,,R1" gives "E1 Branch1 R1 Area1 Area1 Gen1".
            for (int j = 0; j <= lsttcexcode.Count -1; j++)
            {
                if (j == 0)
                    arrex1 = String.IsNullOrWhiteSpace(arryexcode.GetValue(0).ToString()) ? arrex1 : arryexcode.GetValue(0).ToString();
                else if (j == 1)
                    arrex1Name = String.IsNullOrWhiteSpace(arryexcode.GetValue(1).ToString()) ? arrex1Name : arryexcode.GetValue(1).ToString();
                else if (j == 2)
                    arrex1Reg = String.IsNullOrWhiteSpace(arryexcode.GetValue(2).ToString()) ? arrex1Reg : arryexcode.GetValue(2).ToString();
               else if (j == 3)
                    arrex1Area = String.IsNullOrWhiteSpace(arryexcode.GetValue(3).ToString()) ? arrex1Area : arryexcode.GetValue(3).ToString();
                else if (j == 4)
                    arrex1Area1 = String.IsNullOrWhiteSpace(arryexcode.GetValue(4).ToString()) ? arrex1Area1 : arryexcode.GetValue(4).ToString();
                else if (j == 5)
                    arrex1gen = String.IsNullOrWhiteSpace(arryexcode.GetValue(5).ToString()) ? arrex1gen : arryexcode.GetValue(5).ToString();

            }


            // The zone, region and firm line is added to lcDateFrom only on page 1; each copy
            // starts again from the value the report was given.
            if (lnPageno == 1)
            {
                lcDateFrom = lcDateFrom + lcCpi12 + lcCondensemode + "Zone : " + tcZcode + ",  Region : "
                             + tcRcode + ",  Firm Code:" + tcFirmCode;
            }
            // The data heading is rebuilt from scratch on every page, so the exchange labels never
            // accumulate.
            lcDataHeading = lcCpi12 + lcCondensemode + "Passage Details";
           
            lcDataHeading = lcDataHeading + lcCpi12 + lcCondensemode + "" + arrex1 + " " + arrex1Name + " " + arrex1Reg + " " + arrex1Area + " " + arrex1Area1 + " " + arrex1gen + " ";

            // The heading is laid out to the same 180-character width as the separator rules in
            // PrintBody.
            GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 180, true, true, false, false);

            // From page 2 on, the heading repeats the running totals of all rows printed before
            // the break as a Page Total line.
            if (lnPageno >= 2)
            {
                lcPrintLine = lcCpi12 + lcCondensemode + "Page Total :" +
                      _CardamntTotalSB.ToString("##############0.00", CultureInfo.InvariantCulture).PadLeft(47) +
                      _CardcomsnTotalSB.ToString("##############0.00", CultureInfo.InvariantCulture).PadLeft(15) +
                      _CarddiscntTotalSB.ToString("##############0.00", CultureInfo.InvariantCulture).PadLeft(15) +
                      _CardTaxTotalSB.ToString("##############0.00", CultureInfo.InvariantCulture).PadLeft(15) +
                      _CardNetTotalSB.ToString("##############0.00", CultureInfo.InvariantCulture).PadLeft(15) +
                      _CardNetTotalDY.ToString("##############0.00", CultureInfo.InvariantCulture).PadLeft(13) +
                      _CardTaxTotalDY.ToString("##############0.00", CultureInfo.InvariantCulture).PadLeft(25) +
                      _CarddiscntTotalDY.ToString("##############0.00", CultureInfo.InvariantCulture).PadLeft(15);
                WritetoFile(1, lcPrintLine);
            }
            // The counter is set to a fixed heading height of 12 plus lnExtraline, whatever the
            // heading wrote. The page-break test in PrintBody measures body rows from this base.
            lnPlineno = (12) + lnExtraline;
           
        }


        /// <summary>
        /// Called by PrintBody just before a page break. Its parameters are not read; the line is
        /// built entirely from the shared running totals.
        /// </summary>
        private void PrintFooter(string tcCode, string tcName, string tcBrCode)
        {
            lcPrintLine = lcCpi12 + lcCondensemode + "Y-T-D Total : :" +
                      _CardamntTotalSB.ToString("##############0.00", CultureInfo.InvariantCulture).PadLeft(50) +
                      _CardcomsnTotalSB.ToString("##############0.00", CultureInfo.InvariantCulture).PadLeft(15) +
                      _CarddiscntTotalSB.ToString("##############0.00", CultureInfo.InvariantCulture).PadLeft(15) +
                      _CardTaxTotalSB.ToString("##############0.00", CultureInfo.InvariantCulture).PadLeft(15) +
                      _CardNetTotalSB.ToString("##############0.00", CultureInfo.InvariantCulture).PadLeft(15) +
                      _CardNetTotalDY.ToString("##############0.00", CultureInfo.InvariantCulture).PadLeft(13) +
                      _CardTaxTotalDY.ToString("##############0.00", CultureInfo.InvariantCulture).PadLeft(25) +
                      _CarddiscntTotalDY.ToString("##############0.00", CultureInfo.InvariantCulture).PadLeft(15);
            // Passes the totals line and the 180 width to GetPageBreak, which emits the footer and
            // the page break; PrintBody then raises the page number and prints the next heading.
            GetPageBreak(lcPrintLine, 180, true);


        }

    }
}
