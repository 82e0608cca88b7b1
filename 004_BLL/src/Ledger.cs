/*
 * Builds the closing block of one contract in a fixed-width text report and appends it line by
 * line through WritetoFile, driven by strings, amounts and column offsets held in the class's
 * fields. Every line goes through the same guard first: when tlOlereports is false and lnPlineno
 * has reached countValue21, WriteContractDetail runs before the line is written. Most rows are
 * right-aligned by subtracting the indent, label and value lengths from 188 when the firm number
 * is 23329, and from 197 or 173 otherwise, so that padding fills the gap. A line is written only
 * when its text is non-blank or its amount is non-zero. The method ends by appending a StringTable
 * entry to LOG.txt.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Data;
using System.Web;


using Model;
using Model.MainReport;
using System.Windows.Forms;

using AldeRia;

using Reports;


public partial class CommonContractDosLorvoliaPrint
{
    public partial class Ledger : DosPrinting
    {
        /// <summary>
        /// Writes the optional caption, label/value rows, a three-row detail block and a run of
        /// amount rows, in that fixed order. It reads and also overwrites several textValue fields,
        /// so later readers of those fields see the values from the last contract written.
        /// commonContractList is read with a null check at the first test but is dereferenced
        /// without one when the detail decision is made.
        /// </summary>
        private void WriteContractReport(System.Data.DataTable DetailAdmin, Model.MainReport.CpmmonContractEntity commonContractList, List<Model.MainReport.CpmmonContractEntity> commoncontract, System.Data.DataSet ds)
        {

            // The same guard comes before every write below, so WriteContractDetail can run in the
            // middle of the block, before whichever line reaches the countValue21 threshold.
            if (!tlOlereports && lnPlineno >= countValue21)
                this.WriteContractDetail(DetailAdmin, commonContractList, ds);


            // Used for the label/value row widths and used again in the textValue04 section.
            int intLen;
            // Holds the padding width for each label/value row in turn and is recomputed before
            // each of them.
            int intSpacelen;


            // The caption is considered when textValue62 has text, or when a contract is supplied
            // whose Exchange is not Constants.YES.
            if (!string.IsNullOrWhiteSpace(textValue62) || (commonContractList != null && commonContractList.Exchange != Constants.YES))
            {
                // Firm 23329 indents this line by amountValue22 + 3 spaces and writes it even when
                // textValue62 is blank. Other firms indent by countValue01 and write only a
                // non-blank value.
                if (CurrUserObj.FirmNumber.ToString() == "23329")
                {
                    this.WritetoFile(1, Constants.SPACE.PadLeft(Convert.ToInt32(amountValue22) + 3) + StringTable.Get(929746) + textValue62);
                }
                else
                {
                    textValue63 = Constants.SPACE.PadLeft(countValue01) + StringTable.Get(929746) + textValue62;
                    if (!string.IsNullOrWhiteSpace(textValue62))
                    {
                        // PadLeft(countValue01) has no effect here because the string already
                        // starts with countValue01 spaces, and PadLeft never shortens a string.
                        this.WritetoFile(1, textValue63.PadLeft(countValue01));
                    }

                }

            }

            // Worked example: countValue01 = 5, textValue81 of 20 characters and textValue53
            // "1,234.00" of 8 give 197 - 20 - 8 - 5 = 164. The line is then 5 + 20 + 164 + 8 = 197
            // characters, so the value ends exactly at column 197. A negative result would make
            // PadLeft throw ArgumentOutOfRangeException.
            intLen = (CurrUserObj.FirmNumber.ToString() == "23329" ? 188 : 197) - textValue81.Length - textValue53.Length - countValue01;


            if (!string.IsNullOrWhiteSpace(textValue53))
            {
                if (!tlOlereports && lnPlineno >= countValue21)
                    this.WriteContractDetail(DetailAdmin, commonContractList, ds);

                // The label sits at the left indent and the value is pushed to the right edge by
                // the computed gap.
                textValue56 = Constants.SPACE.PadLeft(countValue01) + textValue81 + "".PadLeft(intLen) + textValue53;


                this.WritetoFile(1, textValue56.PadLeft(countValue01));

            }




            // The literal label is measured with the same formula as the other rows. Its length is
            // fixed, so only the value length and countValue01 change the gap.
            intSpacelen = (CurrUserObj.FirmNumber.ToString() == "23329" ? 188 : 197) - "Refinance amount".Length - textValue64.Length - countValue01;
            if (!string.IsNullOrWhiteSpace(textValue64))
            {
                if (!tlOlereports && lnPlineno >= countValue21)
                    this.WriteContractDetail(DetailAdmin, commonContractList, ds);


                textValue65 = Constants.SPACE.PadLeft(countValue01) + "Refinance amount" + "".PadLeft(intSpacelen) + textValue64;

                this.WritetoFile(1, textValue65.PadLeft(countValue01));
            }
            // The trailing space inside the literal is counted in the width and is printed as part
            // of the label.
            intSpacelen = (CurrUserObj.FirmNumber.ToString() == "23329" ? 188 : 197) - "Credit Facility Account ".Length - textValue66.Length - countValue01;
            if (!string.IsNullOrWhiteSpace(textValue66))
            {
                if (!tlOlereports && lnPlineno >= countValue21)
                    this.WriteContractDetail(DetailAdmin, commonContractList, ds);
                textValue67 = Constants.SPACE.PadLeft(countValue01) + "Credit Facility Account " + "".PadLeft(intSpacelen) + textValue66;


                this.WritetoFile(1, textValue67.PadLeft(countValue01));

            }
            // The same layout is used with textValue82 as the label and textValue51 as the value,
            // and the row is written only when the value is non-blank.
            intSpacelen = (CurrUserObj.FirmNumber.ToString() == "23329" ? 188 : 197) - textValue82.Length - textValue51.Length - countValue01;
            if (!string.IsNullOrWhiteSpace(textValue51))
            {
                if (!tlOlereports && lnPlineno >= countValue21)
                    this.WriteContractDetail(DetailAdmin, commonContractList, ds);
                textValue58 = Constants.SPACE.PadLeft(countValue01) + textValue82 + "".PadLeft(intSpacelen) + textValue51;


                this.WritetoFile(1, textValue58.PadLeft(countValue01));

            }
            // Same layout, pairing label textValue83 with value textValue52.
            intSpacelen = (CurrUserObj.FirmNumber.ToString() == "23329" ? 188 : 197) - textValue83.Length - textValue52.Length - countValue01;
            if (!string.IsNullOrWhiteSpace(textValue52))
            {
                if (!tlOlereports && lnPlineno >= countValue21)
                    this.WriteContractDetail(DetailAdmin, commonContractList, ds);
                textValue57 = Constants.SPACE.PadLeft(countValue01) + textValue83 + "".PadLeft(intSpacelen) + textValue52;


                this.WritetoFile(1, textValue57.PadLeft(countValue01));

            }

            // Same layout, pairing label textValue84 with value textValue54.
            intSpacelen = (CurrUserObj.FirmNumber.ToString() == "23329" ? 188 : 197) - textValue84.Length - textValue54.Length - countValue01;

            if (!string.IsNullOrWhiteSpace(textValue54))
            {
                if (!tlOlereports && lnPlineno >= countValue21)
                    this.WriteContractDetail(DetailAdmin, commonContractList, ds);
                textValue59 = Constants.SPACE.PadLeft(countValue01) + textValue84 + "".PadLeft(intSpacelen) + textValue54;


                this.WritetoFile(1, textValue59.PadLeft(countValue01));

            }

            // Works out to: textValue04 equals StringTable entry 14870, and either flagValue01 is
            // false or the contract's NRICLIENT is true. For example, flagValue01 true with
            // NRICLIENT false gives false even when textValue04 matches.
            bool printDetail;
            if (flagValue01 || textValue04 != StringTable.Get(14870))
            {
                // This branch also catches flagValue01 false with a non-matching textValue04. The
                // comparison then yields false, so the outcome still hangs on the textValue04
                // match.
                if (commonContractList.NRICLIENT)
                    printDetail = textValue04 == StringTable.Get(14870);
                else
                    printDetail = false;
            }
            else
            {
                printDetail = true;
            }

            // Reused by all three detail rows to hold each amount before it is formatted with
            // invariant culture.
            double value;
            if (printDetail)
            {
                // These offsets split the detail row into columns from the countValue fields. The
                // final column runs from countValue14 out to width 197.
                int firstWidth = amountWidth - countValue15;
                int secondWidth = countValue10 - countValue09;
                int thirdWidth = 197 - countValue14;
                int itemWidth = countValue10 - countValue09;
                int gap3 = countValue11 - countValue10;
                int gap4 = countValue13 - countValue11;
                int gap5 = countValue14 - countValue13;
                // Keeps the gap after the 30-character label from going negative in the usual
                // case. For example, countValue15 = 40 and countValue08 = 5 give 40 - 30 - 5 = 5.
                // With countValue15 = 30 the first result is -5, so 30 - 5 = 25 is used instead.
                int labelPad = countValue15 - 30 - countValue08 < 0 ? countValue15 - countValue08 : countValue15 - 30 - countValue08;
                int tailWidth = 197 - countValue14;

                // PadRight(30) followed by Substring(0, 30) makes the label exactly 30 characters,
                // padding short text and cutting long text. The amount in this line comes from
                // amountValue01.ToString() under the current culture, not the invariant format
                // strings below.
                string rowLine = Constants.SPACE.PadLeft(countValue01) + StringTable.Get(934859).PadRight(30, ' ').Substring(0, 30) + Constants.SPACE.PadRight(labelPad) + Constants.SPACE + Constants.SPACE + amountValue01.ToString().PadLeft(firstWidth) + itemText.PadLeft(itemWidth) + Constants.SPACE.PadLeft(gap3) + Constants.SPACE.PadLeft(gap4) + Constants.SPACE.PadLeft(gap5) + textValue77.PadLeft(tailWidth);
                // Math.Abs applies only to the first amount. The second and third keep their sign.
                value = Math.Abs(Convert.ToDouble(amountValue01));
                // The amount strings use StringTable format strings with
                // CultureInfo.InvariantCulture. In this row they feed only the write condition,
                // while rowLine is the text that gets written.
                string firstAmount = value.ToString(StringTable.Get(9230), CultureInfo.InvariantCulture).PadLeft(firstWidth);
                value = Convert.ToDouble(amountValue02);
                string secondAmount = value.ToString(StringTable.Get(214878), CultureInfo.InvariantCulture).PadLeft(secondWidth);
                value = Convert.ToDouble(amountValue03);
                string amounts = firstAmount + secondAmount + value.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(thirdWidth);
                // The first detail row is written only when both amountValue01 and amountValue03
                // are non-zero. A non-zero amountValue02 alone does not print it.
                if (!string.IsNullOrWhiteSpace(amounts) && amountValue01 != 0d && amountValue03 != 0d)
                {
                    if (!tlOlereports && lnPlineno >= countValue21)
                        this.WriteContractDetail(DetailAdmin, commonContractList, ds);

                    if (amounts != string.Empty || amounts != StringTable.Get(110904))
                        this.WritetoFile(1, rowLine);
                }

                // The widths for the second row subtract the length of its own label and add 2.
                // They shape amounts2, while the written rowLine reuses the first row's column
                // widths.
                int firstWidth2 = amountWidth - StringTable.Get(934882).Length - countValue01 + 2;
                int secondWidth2 = (CurrUserObj.FirmNumber.ToString() == "23329" ? 188 : 173) - countValue13 + 9;
                int thirdWidth2 = (CurrUserObj.FirmNumber.ToString() == "23329" ? 188 : 173) - countValue13;
                value = Math.Abs(Convert.ToDouble(amountValue04));
                string firstAmount2 = value.ToString(StringTable.Get(9230), CultureInfo.InvariantCulture).PadLeft(firstWidth2);
                value = Convert.ToDouble(amountValue05);
                string secondAmount2 = value.ToString(StringTable.Get(214878), CultureInfo.InvariantCulture).PadLeft(secondWidth2);
                value = Convert.ToDouble(amountValue06);
                string amounts2 = firstAmount2 + secondAmount2 + value.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(thirdWidth2);
                // Rebuilt from amountValue04 with the same column offsets, so the second row lines
                // up under the first.
                rowLine = Constants.SPACE.PadLeft(countValue01) + StringTable.Get(934882).PadRight(30, ' ').Substring(0, 30) + Constants.SPACE.PadRight(labelPad) + Constants.SPACE + Constants.SPACE + amountValue04.ToString().PadLeft(firstWidth) + itemText.PadLeft(itemWidth) + Constants.SPACE.PadLeft(gap3) + Constants.SPACE.PadLeft(gap4) + Constants.SPACE.PadLeft(gap5) + textValue77.PadLeft(tailWidth);
                // The second row has the same rule as the first: amountValue04 and amountValue06
                // must both be non-zero.
                if (!string.IsNullOrWhiteSpace(amounts2) && amountValue04 != 0d && amountValue06 != 0d)
                {
                    if (!tlOlereports && lnPlineno >= countValue21)
                        this.WriteContractDetail(DetailAdmin, commonContractList, ds);
                    // textValue33 is stored on the instance but is not part of what this method
                    // writes.
                    textValue33 = Constants.SPACE.PadLeft(countValue01) + StringTable.Get(929947) + amounts2;

                    this.WritetoFile(1, rowLine);
                }

                int firstWidth3 = amountWidth - StringTable.Get(934907).Length - countValue01 + 2;
                int secondWidth3 = (CurrUserObj.FirmNumber.ToString() == "23329" ? 188 : 173) - countValue13 + 9;
                int thirdWidth3 = (CurrUserObj.FirmNumber.ToString() == "23329" ? 188 : 173) - countValue13;
                // Worked example: amountValue03 = 500 and amountValue06 = 200 give 300. This
                // difference decides whether the third row appears, and it is formatted as its
                // third amount.
                double difference = amountValue03 - amountValue06;
                value = Math.Abs(Convert.ToDouble(amountValue07));
                string firstAmount3 = value.ToString(StringTable.Get(9230), CultureInfo.InvariantCulture).PadLeft(firstWidth3);
                value = Convert.ToDouble(amountValue08);
                string secondAmount3 = value.ToString(StringTable.Get(214878), CultureInfo.InvariantCulture).PadLeft(secondWidth3);
                value = Convert.ToDouble(difference);
                string amounts3 = firstAmount3 + secondAmount3 + value.ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(thirdWidth3);
                rowLine = Constants.SPACE.PadLeft(countValue01) + StringTable.Get(934907).PadRight(30, ' ').Substring(0, 30) + Constants.SPACE.PadRight(labelPad) + Constants.SPACE + Constants.SPACE + amountValue07.ToString().PadLeft(firstWidth) + itemText.PadLeft(itemWidth) + Constants.SPACE.PadLeft(gap3) + Constants.SPACE.PadLeft(gap4) + Constants.SPACE.PadLeft(gap5) + textValue77.PadLeft(tailWidth);
                // Unlike the first two rows, this row depends only on the difference, not on
                // amountValue07 being non-zero.
                if (!string.IsNullOrWhiteSpace(amounts3) && difference != 0d)
                {
                    if (!tlOlereports && lnPlineno >= countValue21)
                        this.WriteContractDetail(DetailAdmin, commonContractList, ds);
                    textValue34 = Constants.SPACE.PadLeft(countValue01) + StringTable.Get(929974) + amounts3;

                    this.WritetoFile(1, rowLine);
                }
            }
            // This whole section runs only when textValue04 equals StringTable entry 14870,
            // independently of printDetail and flagValue01.
            if (textValue04 == StringTable.Get(14870))
            {
                // For firms other than 23329 the base is 173, not 197, with 4 added back. The
                // value is then right-aligned within intLen rather than after a separate gap.
                intLen = (CurrUserObj.FirmNumber.ToString() == "23329" ? 188 : 173) - StringTable.Get(929999).Length - textValue55.Length - countValue01 + 4;

                if (!string.IsNullOrWhiteSpace(textValue55))
                {
                    if (!tlOlereports && lnPlineno >= countValue21)
                        this.WriteContractDetail(DetailAdmin, commonContractList, ds);
                    textValue60 = Constants.SPACE.PadLeft(countValue01) + StringTable.Get(929999) + textValue55.PadLeft(intLen);
                    this.WritetoFile(1, textValue60.PadLeft(countValue01));

                }

                // Measured from countValue08 minus 5 rather than countValue01, although the line
                // built below is indented by countValue01.
                intSpacelen = (CurrUserObj.FirmNumber.ToString() == "23329" ? 188 : 197) - textValue80.ToString().Length - countValue08 - 5;


                // Only a non-zero amountValue10 is printed. Positive and negative values give the
                // same label and format, and a negative sign comes from the format string.
                if (amountValue10 != 0d)
                {
                    if (!tlOlereports && lnPlineno >= countValue21)
                        this.WriteContractDetail(DetailAdmin, commonContractList, ds);

                    if (amountValue10 > 0d)
                    {
                        this.textValue35 = Constants.SPACE.PadLeft(countValue01) + textValue80 + Convert.ToDouble(amountValue10).ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(intSpacelen);
                    }
                    else
                    {
                        this.textValue35 = Constants.SPACE.PadLeft(countValue01) + textValue80 + Convert.ToDouble(amountValue10).ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(intSpacelen);
                    }
                    this.WritetoFile(1, textValue35);
                }

                // For firm 23329 the line starts with amountValue22 + 3 spaces, so those spaces
                // and a further 13 are subtracted. For example, amountValue22 = 10 gives 188 - 13
                // - label length - 13. Other firms subtract countValue01 + 4.
                int totalWidth;
                if (CurrUserObj.FirmNumber.ToString() == "23329")
                    totalWidth = (CurrUserObj.FirmNumber.ToString() == "23329" ? 188 : 197) - (Convert.ToInt32(amountValue22) + 3) - StringTable.Get(930026).Length - 13;
                else
                    totalWidth = (CurrUserObj.FirmNumber.ToString() == "23329" ? 188 : 197) - StringTable.Get(930063).Length - countValue01 - 4;

                if (amountValue11 != 0d)
                {
                    if (!tlOlereports && lnPlineno >= countValue21)
                        this.WriteContractDetail(DetailAdmin, commonContractList, ds);

                    // Firm 23329 writes the line directly with its own indent. Other firms first
                    // store it in textValue36 and then write it.
                    if (CurrUserObj.FirmNumber.ToString() == "23329")
                    {
                        this.WritetoFile(1, Constants.SPACE.PadLeft(Convert.ToInt32(amountValue22) + 3) + StringTable.Get(930026) + Convert.ToDouble(amountValue11).ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(totalWidth));
                    }
                    else
                    {
                        // A negative amount swaps the label to entry 934930 but keeps the width
                        // worked out from entry 930063's length.
                        if (amountValue11 > 0d)
                        {
                            this.textValue36 = Constants.SPACE.PadLeft(countValue01) + StringTable.Get(930063) + Convert.ToDouble(amountValue11).ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(totalWidth);
                        }
                        else
                        {
                            this.textValue36 = Constants.SPACE.PadLeft(countValue01) + StringTable.Get(934930) + Convert.ToDouble(amountValue11).ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(totalWidth);
                        }
                        this.WritetoFile(1, textValue36);
                    }
                }

                // The width is recomputed for each amount row because each has its own label
                // length. Here the label is the field textValue85, not a StringTable entry.
                if (CurrUserObj.FirmNumber.ToString() == "23329")
                    totalWidth = (CurrUserObj.FirmNumber.ToString() == "23329" ? 188 : 197) - (Convert.ToInt32(amountValue22) + 3) - textValue85.Length - 13;
                else
                    totalWidth = (CurrUserObj.FirmNumber.ToString() == "23329" ? 188 : 197) - textValue85.Length - countValue01 - 4;

                // amountValue12 is printed for any non-zero value, positive or negative.
                if (amountValue12 != 0d)
                {
                    if (!tlOlereports && lnPlineno >= countValue21)
                        this.WriteContractDetail(DetailAdmin, commonContractList, ds);

                    // textValue40 is rebuilt for every non-zero amount, and is written unless
                    // the firm is 23329.
                    if (amountValue12 != 0d)
                    {
                        this.textValue40 = Constants.SPACE.PadLeft(countValue01) + textValue85 + Convert.ToDouble(amountValue12).ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(totalWidth);
                    }
                    if (CurrUserObj.FirmNumber.ToString() == "23329")
                    {
                        this.WritetoFile(1, Constants.SPACE.PadLeft(Convert.ToInt32(amountValue22) + 3) + textValue85 + Convert.ToDouble(amountValue12).ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(totalWidth));

                    }
                    else this.WritetoFile(1, textValue40);
                }

                // Width for the amountValue13 row, which uses label entry 930139 in both firm
                // branches.
                if (CurrUserObj.FirmNumber.ToString() == "23329")
                    totalWidth = (CurrUserObj.FirmNumber.ToString() == "23329" ? 188 : 197) - (Convert.ToInt32(amountValue22) + 3) - StringTable.Get(930139).Length - 13;
                else
                    totalWidth = (CurrUserObj.FirmNumber.ToString() == "23329" ? 188 : 197) - StringTable.Get(930139).Length - countValue01 - 4;

                // As with amountValue12, any non-zero amountValue13 is printed.
                if (amountValue13 != 0d)
                {
                    if (!tlOlereports && lnPlineno >= countValue21)
                        this.WriteContractDetail(DetailAdmin, commonContractList, ds);

                    if (amountValue13 != 0d)
                    {
                        this.textValue41 = Constants.SPACE.PadLeft(countValue01) + StringTable.Get(930139) + Convert.ToDouble(amountValue13).ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(totalWidth);
                    }
                    if (CurrUserObj.FirmNumber.ToString() == "23329")
                    {
                        this.WritetoFile(1, Constants.SPACE.PadLeft(Convert.ToInt32(amountValue22) + 3) + StringTable.Get(930139) + Convert.ToDouble(amountValue13).ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(totalWidth));

                    }
                    else this.WritetoFile(1, textValue41);
                }

                if (CurrUserObj.FirmNumber.ToString() == "23329")
                    totalWidth = (CurrUserObj.FirmNumber.ToString() == "23329" ? 188 : 197) - (Convert.ToInt32(amountValue22) + 3) - StringTable.Get(930229).Length - 13;
                else
                    totalWidth = (CurrUserObj.FirmNumber.ToString() == "23329" ? 188 : 197) - StringTable.Get(930229).Length - countValue01 - 4;

                // amountValue14 gets through this check when negative, but the inner tests write
                // it only when it is positive.
                if (amountValue14 != 0d)
                {
                    if (!tlOlereports && lnPlineno >= countValue21)
                        this.WriteContractDetail(DetailAdmin, commonContractList, ds);

                    if (amountValue14 > 0d)
                    {
                        this.textValue42 = Constants.SPACE.PadLeft(countValue01) + StringTable.Get(930229) + Convert.ToDouble(amountValue14).ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(totalWidth);
                    }
                    // This nested if takes the firm branch only for a positive amount, so a
                    // negative amountValue14 writes nothing and leaves textValue42 as it was.
                    if (amountValue14 > 0d)
                        if (CurrUserObj.FirmNumber.ToString() == "23329")
                        {
                            this.WritetoFile(1, Constants.SPACE.PadLeft(Convert.ToInt32(amountValue22) + 3) + StringTable.Get(930229) + Convert.ToDouble(amountValue14).ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(totalWidth));

                        }
                        else this.WritetoFile(1, textValue42);
                }

                if (CurrUserObj.FirmNumber.ToString() == "23329")
                    totalWidth = (CurrUserObj.FirmNumber.ToString() == "23329" ? 188 : 197) - (Convert.ToInt32(amountValue22) + 3) - StringTable.Get(930295).Length - 13;
                else
                    totalWidth = (CurrUserObj.FirmNumber.ToString() == "23329" ? 188 : 197) - StringTable.Get(930295).Length - countValue08 - 5;

                // Same rule as amountValue14: only a positive amountValue15 is written.
                if (amountValue15 != 0d)
                {
                    if (!tlOlereports && lnPlineno >= countValue21)
                        this.WriteContractDetail(DetailAdmin, commonContractList, ds);

                    if (amountValue15 > 0d)
                    {
                        this.textValue43 = Constants.SPACE.PadLeft(countValue01) + StringTable.Get(930295) + Convert.ToDouble(amountValue15).ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(totalWidth);
                    }
                    if (amountValue15 > 0d)
                        if (CurrUserObj.FirmNumber.ToString() == "23329")
                        {
                            this.WritetoFile(1, Constants.SPACE.PadLeft(Convert.ToInt32(amountValue22) + 3) + StringTable.Get(930295) + Convert.ToDouble(amountValue15).ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(totalWidth));

                        }
                        else this.WritetoFile(1, textValue43);
                }

                if (CurrUserObj.FirmNumber.ToString() == "23329")
                    totalWidth = (CurrUserObj.FirmNumber.ToString() == "23329" ? 188 : 197) - (Convert.ToInt32(amountValue22) + 3) - StringTable.Get(930361).Length - 13;
                else
                    totalWidth = (CurrUserObj.FirmNumber.ToString() == "23329" ? 188 : 197) - StringTable.Get(930361).Length - countValue01 - 4;

                // Same rule again: only a positive amountValue16 is written, and textValue44 is
                // set only in that case.
                if (amountValue16 != 0d)
                {
                    if (!tlOlereports && lnPlineno >= countValue21)
                        this.WriteContractDetail(DetailAdmin, commonContractList, ds);

                    if (amountValue16 > 0d)
                    {
                        this.textValue44 = Constants.SPACE.PadLeft(countValue01) + StringTable.Get(930361) + Convert.ToDouble(amountValue16).ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(totalWidth);
                    }
                    if (amountValue16 > 0d)
                        if (CurrUserObj.FirmNumber.ToString() == "23329")
                        {
                            this.WritetoFile(1, Constants.SPACE.PadLeft(Convert.ToInt32(amountValue22) + 3) + StringTable.Get(930361) + Convert.ToDouble(amountValue16).ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(totalWidth));

                        }
                        else this.WritetoFile(1, textValue44);
                }

                // The sum line appears when flagValue01 is false, or when textValue24 equals entry
                // 14870 even though flagValue01 is set.
                if (!flagValue01 || textValue24 == StringTable.Get(14870))
                {
                    int sumWidth;
                    if (CurrUserObj.FirmNumber.ToString() == "23329")
                        sumWidth = (CurrUserObj.FirmNumber.ToString() == "23329" ? 188 : 197) - (Convert.ToInt32(amountValue22) + 3) - StringTable.Get(930427).Length - 13;
                    else
                        sumWidth = (CurrUserObj.FirmNumber.ToString() == "23329" ? 188 : 197) - StringTable.Get(930427).ToString().Length - countValue08 - 5;

                    // The sum includes negative values of amountValue14 to 16 even though those
                    // rows were not printed. For example, 100 + 0 + 50 + (-20) + 0 = 130.
                    double totalSum = amountValue12 + amountValue13 + amountValue14 + amountValue15 + amountValue16;

                    // A zero sum, including positive and negative amounts that cancel out, prints
                    // no total line.
                    if (totalSum != 0d)
                    {
                        if (!tlOlereports && lnPlineno >= countValue21)
                            this.WriteContractDetail(DetailAdmin, commonContractList, ds);

                        this.textValue46 = Constants.SPACE.PadLeft(countValue01) + StringTable.Get(930427) + Convert.ToDouble(totalSum).ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(sumWidth);
                        if (CurrUserObj.FirmNumber.ToString() == "23329")
                        {
                            this.WritetoFile(1, Constants.SPACE.PadLeft(Convert.ToInt32(amountValue22) + 3) + StringTable.Get(930427) + Convert.ToDouble(totalSum).ToString(StringTable.Get(110904), CultureInfo.InvariantCulture).PadLeft(sumWidth));

                        }
                        else this.WritetoFile(1, textValue46);
                    }
                }
            }

            // Runs after every path through the method, whatever was printed. File.AppendAllText
            // creates LOG.txt if it does not exist and adds StringTable entry 930493 to the end of
            // it.
            File.AppendAllText(BLL.bllBase.getDownloadPath("", false) + "LOG.txt", StringTable.Get(930493));
        }
    }
}
