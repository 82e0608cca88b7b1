/*
 * Prints the closing totals block of a contract ledger report as fixed-width text lines through
 * WritetoFile. It lays out a dashed rule, two labelled amount lines and a second dashed rule,
 * using column gaps derived from shared countValue fields. It then may apply a whole-number
 * round-off to the net amount and prints a net line whose label depends on flagValue01 or on which
 * of two parsed amounts is larger. An optional extra amount, a double rule, the amount in words, a
 * signature block and a footer with a declaration follow. Shared fields such as amountText and
 * amountValue21 are read and rewritten along the way, so their values at entry shape every later
 * line.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using Model.MainReport;
using Model;
using BLL;
using Reports;

public partial class CommonContractDosLorvoliaPrint
{
    public partial class Ledger : DosPrinting
    {
        void PrintContractReport(DataTable cDataTable, CpmmonContractEntity cContractObj, List<CpmmonContractEntity> lstMain, DataSet ds)
        {
            // Each gap is the distance between two successive column starts; with countValue09 =
            // 60 and countValue10 = 75, Nine is 15, the width itemText is right-aligned into.
            // PadLeft throws on a negative width, so the column starts must rise in order.
            int Nine = countValue10 - countValue09;
            int Eight = countValue11 - countValue10;
            int Seven = countValue13 - countValue11;
            int Six = countValue14 - countValue13;
            // The 30 reserved for the fixed-width label is subtracted only if the result stays
            // non-negative: countValue15 = 50 and countValue08 = 10 give 10, but countValue08 = 25
            // gives -5, so Five falls back to 25.
            int Five = countValue15 - 30 - countValue08 < 0 ? countValue15 - countValue08 : countValue15 - 30 - countValue08;
            int Four = amountWidth - countValue15;
            // The last field is right-aligned into 197 minus countValue14 characters; a
            // countValue14 above 197 makes this negative and PadLeft throws.
            int Three = 197 - countValue14;
            // Blank label and columns with a 12-dash rule under the amount column; the same string
            // closes the block again after the two amount lines.
            string mcDescrition = "".PadLeft(countValue01) + "".PadRight(30, ' ').Substring(0, 30) + "".PadRight(Five) +
                  ("" == string.Empty ? "" : "") + "" + "".PadLeft(Four) +
                  itemText.PadLeft(Nine) + "".PadLeft(Eight) + "".PadLeft(Seven) + "".PadLeft(Six) + new string('-', 12).PadLeft(Three);
            WritetoFile(1, mcDescrition);

            // PadRight then Substring forces every label to exactly 30 characters, cutting longer
            // ones so the columns after it stay aligned.
            string mcDescrition1 = "".PadLeft(countValue01) + StringTable.Get(930498).PadRight(30, ' ').Substring(0, 30) + "".PadRight(Five) +
                  ("" == string.Empty ? "" : "") + "" + "".PadLeft(Four) +
                  itemText.PadLeft(Nine) + "".PadLeft(Eight) + "".PadLeft(Seven) + "".PadLeft(Six) + firstAmountText.PadLeft(Three);
            WritetoFile(1, mcDescrition1);

            // Once the line counter reaches countValue21, WriteContractDetail is called between
            // lines, with a null entity, only when tlOlereports is set.
            if (tlOlereports && lnPlineno >= countValue21) WriteContractDetail(cDataTable, null, ds);

            string mcDescrition2 = "".PadLeft(countValue01) + StringTable.Get(930517).PadRight(30, ' ').Substring(0, 30) + "".PadRight(Five) +
                    ("" == string.Empty ? "" : "") + "" + "".PadLeft(Four) +
                    itemText.PadLeft(Nine) + "".PadLeft(Eight) + "".PadLeft(Seven) + "".PadLeft(Six) + secondAmountText.PadLeft(Three);
            WritetoFile(1, mcDescrition2);

            if (tlOlereports && lnPlineno >= countValue21) WriteContractDetail(cDataTable, null, ds);

            WritetoFile(1, mcDescrition);

            // Reads the first row of tbldoctags, so that table must have at least one row.
            bool tlInstitute = Convert.ToString(ds.Tables["tbldoctags"].Rows[0]["ldAgentPrefix"]) == "NONE";

            // Round-off is skipped when any of these holds; lstMain must hold at least one entry
            // since only its first element is read.
            bool tlRoundOff = tlInstitute || string.IsNullOrWhiteSpace(Convert.ToString(lstMain[0].CROUNDOFFNETAMOUNT)) || Convert.ToString(lstMain[0].CROUNDOFFNETAMOUNT) == "NONE" || lstMain[0].INSTITUTE || lstMain[0].WAREHOUSING || lstMain[0].FII;

            if (!tlRoundOff)
            {
                double ldrndoff = 0;

                // If parsing fails, ldrndoff is left at 0 and the round-off below is 0.
                bool roundOffParsed = double.TryParse(string.Format("{0:#.00}", amountText), out ldrndoff);
                // The adjustment to the nearest whole number with midpoints away from zero:
                // 1234.50 gives 1235 - 1234.50 = 0.50, and 1234.40 gives -0.40.
                double ldroundoff = Math.Round(ldrndoff, MidpointRounding.AwayFromZero) - ldrndoff;
                string lcroundoff = ldroundoff.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                // The new net text is built from amountValue20 plus the adjustment, not from the
                // parsed text; invariant culture keeps a dot as decimal separator.
                amountText = (amountValue20 + ldroundoff).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                amountValue21 = amountValue21 + ldroundoff;
                if (ldroundoff != 0)
                {
                    int num = 0;
                    // Right-aligns the round-off value; with countValue14 = 150, a 20-character
                    // label and countValue01 = 5, the width is 132.
                    num = countValue14 - StringTable.Get(930635).Length - countValue01 + 7;
                    lineBuffer = ("".PadLeft(countValue01) + StringTable.Get(930635) + lcroundoff.PadLeft(num) + lcDoubstrikeend);
                    // For this firm number the line is rebuilt with an indent of amountValue22 + 3
                    // and a filler sized from 188; with amountValue22 = 10 and "0.50", the filler
                    // is 188 - 13 - 22 - 4 - 8 = 141 spaces.
                    if (CurrUserObj.FirmNumber.ToString() == StringTable.Get(929678))
                        WritetoFile(1, "".PadLeft(Convert.ToInt32(amountValue22) + 3) + StringTable.Get(930635) + "".PadLeft((CurrUserObj.FirmNumber.ToString() == StringTable.Get(929678) ? 188 : 173) - (Convert.ToInt32(amountValue22) + 3) - 22 - lcroundoff.Length - 8) + lcroundoff + lcDoubstrikeend);
                    else
                        WritetoFile(1, lineBuffer.PadLeft(countValue01));
                }
            }
            else
            {
                // Without round-off the accumulated adjustment is reset to zero rather than
                // carried over.
                amountValue21 = 0;
            }
            int netPadWidth = 0;
            if (flagValue01)
            {
                // Which net label is printed depends on whether the amount text contains the
                // string-table text; both branches size the padding the same way.
                if (!amountText.Contains(StringTable.Get(12217)))
                {
                    netPadWidth = countValue14 - StringTable.Get(930670).Length - countValue01 + 7;
                    if (CurrUserObj.FirmNumber.ToString() == StringTable.Get(929678))
                        lineBuffer = StringTable.Get(930670) + amountText.PadLeft(netPadWidth) + lcDoubstrikeend;
                    else
                        lineBuffer = "".PadLeft(countValue01) + StringTable.Get(930670) + amountText.PadLeft(netPadWidth) + lcDoubstrikeend;
                }
                else if (amountText.Contains(StringTable.Get(12217)))
                {
                    netPadWidth = countValue14 - StringTable.Get(930689).Length - countValue01 + 7;
                    if (CurrUserObj.FirmNumber.ToString() == StringTable.Get(929678))
                        lineBuffer = "".PadLeft(Convert.ToInt32(amountValue22) + 3) + StringTable.Get(930689) + amountText.PadLeft(netPadWidth) + lcDoubstrikeend;
                    else
                        lineBuffer = "".PadLeft(countValue01) + StringTable.Get(930689) + amountText.PadLeft(netPadWidth) + lcDoubstrikeend;
                }
                WritetoFile(1, lineBuffer);
            }
            else
            {
                double ldbal = 0, ldAmt = 0;
                // A value that fails to parse counts as 0; with 500 and 450 the first label is
                // used, while equal amounts take the second.
                bool balParsed = double.TryParse(firstAmountText, out ldbal);
                bool amtParsed = double.TryParse(secondAmountText, out ldAmt);
                if (ldbal > ldAmt)
                {
                    string mcprxroundoff = "".PadLeft(countValue01) + StringTable.Get(930670).PadRight(30, ' ').Substring(0, 30) + "".PadRight(Five) +
                        ("" == string.Empty ? "" : "") + "" + "".PadLeft(Four) +
                        itemText.PadLeft(Nine) + "".PadLeft(Eight) + "".PadLeft(Seven) + "".PadLeft(Six) + amountText.PadLeft(Three);
                    WritetoFile(1, mcprxroundoff);
                }
                else
                {
                    string mcprxroundoff = "".PadLeft(countValue01) + StringTable.Get(930689).PadRight(30, ' ').Substring(0, 30) + "".PadRight(Five) +
                                ("" == string.Empty ? "" : "") + "" + "".PadLeft(Four) +
                                itemText.PadLeft(Nine) + "".PadLeft(Eight) + "".PadLeft(Seven) + "".PadLeft(Six) + amountText.PadLeft(Three);
                    WritetoFile(1, mcprxroundoff);
                }
            }


            if (!string.IsNullOrWhiteSpace(extraAmountText))
            {
                double ldAdditionalDisc = Convert.ToDouble(extraAmountText);
                extraAmountText = ldAdditionalDisc.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).ToString();
                string mcadditionalDisc = "".PadLeft(countValue01) + StringTable.Get(930710).PadRight(30, ' ').Substring(0, 30) + "".PadRight(Five) +
                        ("" == string.Empty ? "" : "") + "" + "".PadLeft(Four) +
                        itemText.PadLeft(Nine) + "".PadLeft(Eight) + "".PadLeft(Seven) + "".PadLeft(Six) + extraAmountText.PadLeft(Three);
                WritetoFile(1, mcadditionalDisc);
            }

            // A 12-character double rule under the amount column closes the totals.
            string val1 = "".PadLeft(countValue01) + "".PadRight(30, ' ').Substring(0, 30) + "".PadRight(Five) +
                  ("" == string.Empty ? "" : "") + "" + "".PadLeft(Four) +
                  itemText.PadLeft(Nine) + "".PadLeft(Eight) + "".PadLeft(Seven) + "".PadLeft(Six) + new string('=', 12).PadLeft(Three);
            WritetoFile(1, val1);
            if (tlOlereports && lnPlineno >= countValue21) WriteContractDetail(cDataTable, null, ds);

            if (!string.IsNullOrWhiteSpace(amountText))
            {
                amountInWordsLine = "".PadLeft(24) + StringTable.Get(930825) + GetNoInWords(Convert.ToDouble(amountText));
                WritetoFile(1, amountInWordsLine.PadLeft(countValue01));

                if (tlOlereports && lnPlineno >= countValue21) WriteContractDetail(cDataTable, null, ds);
            }

            // Appending an empty string creates Ledger.rtf in the download folder if it does not
            // yet exist, without changing existing content.
            System.IO.File.AppendAllText(BLL.bllBase.getDownloadPath("") + "Ledger.rtf", "");
            if (flagValue01)
            {
                string digsig = StringTable.Get(930877);
                if (CurrUserObj.FirmNumber.ToString() == StringTable.Get(929678))
                    WritetoFile(1, "".PadLeft(24) + digsig);
                else
                    WritetoFile(1, digsig);

                // Unless the line counter sits exactly at countValue21, headerText is written
                // three times, for i = 0, 1 and 2.
                if (lnPlineno != countValue21)
                {
                    for (int i = 0; i <= 2; i++)
                    {
                        WritetoFile(1, headerText);
                    }
                }

            }
            string lcdebit = "".PadLeft(35) + footerText;
            WritetoFile(1, lcdebit);
            string ccc = string.Empty;

            // Each colon-separated part adds at most one keyword, tested in this order; "EXPORT
            // OBLIGATION " is checked before "EXPORT", and "IEC:EXPORT" yields "IECEXPORT" with no
            // separator.
            string[] split = footerText.Split(':');
            for (int x = 0; x < split.Count(); x++)
            {
                if (split[x].Contains("LICENCE"))
                {
                    ccc += "LICENCE";
                }
                else if (split[x].Contains("IEC"))
                {
                    ccc += "IEC";
                }
                else if (split[x].Contains("EXPORT OBLIGATION "))
                {
                    ccc += "EXPORT OBLIGATION ";
                }
                else if (split[x].Contains("EXPORT"))
                {
                    ccc += "EXPORT";
                }
            }

            // Writes a line break straight to the file, outside WritetoFile.
            System.IO.File.AppendAllText((BLL.bllBase.getDownloadPath("") + "Ledger.rtf"), Environment.NewLine);

            if (!string.IsNullOrWhiteSpace(footerText))
            {
                string lcceware = string.Empty;
                // The declaration wording depends on flagValue01, with the collected keywords
                // inserted mid-sentence; nothing is printed when footerText is blank.
                if (flagValue01 == false)
                    lcceware = "THE DETAILS " + ccc + " MENTIONED IN THE IEC CODE AND ABOVE ARE CORRECT AND TRUE.";
                else
                    lcceware = "WE HEREBY CERTIFY THAT THE INVOICE PRODUCED BY US IS CORRECT AND TRUE AND ALSO DETAILS " + ccc + " MENTIONED ON ITS FACE IS CORRECT AND TRUE., AND WE ARE FILLING WE HERE IN WAREHOUSING BILL OF ENTRY NO8225609/16.08.2022.";

                WritetoFile(1, lcceware);
            }

        }
    }
}
