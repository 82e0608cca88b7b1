using Model;
using System;
using System.Data;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DAL;

namespace BLL
{
    /// <summary>
    /// Represents the business logic layer for handling contracts.
    /// </summary>
    public partial class bllContracts : BllDisposable
    {
        /// <summary>
        /// Builds the charge adjustment text based on the provided parameters.
        /// </summary>
        /// <param name="nettobrokeragevalue">The net brokerage value.</param>
        /// <param name="nbrokeragegstvalue">The brokerage GST value.</param>
        /// <param name="ncgstvalue">The CGST value.</param>
        /// <param name="nigstvalue">The IGST value.</param>
        /// <param name="nsgstvalue">The SGST value.</param>
        /// <param name="nntcvalue">The NTC value.</param>
        /// <param name="nittvalue">The ITT value.</param>
        /// <param name="ndpchargesvalue">The DP charges value.</param>
        /// <param name="nsttvalue">The STT value.</param>
        /// <param name="tsegmentcode">The segment code.</param>
        /// <returns>A string representing the adjustment details.</returns>
        string BuildAdjustmentText(double nettobrokeragevalue, double nbrokeragegstvalue, double ncgstvalue,
            double nigstvalue, double nsgstvalue, double nntcvalue, double nittvalue, double ndpchargesvalue, double nsttvalue, string tsegmentcode)
        {
            string cdetails = string.Empty;
            string cDetails1 = string.Empty;
            string cexchange = string.Empty;

            // The exchange text is filled in only for the derivative and CDX segments. Other
            // segments pass an empty string into every format.
            if (tsegmentcode == Currency.Derivative || tsegmentcode == Currency.CDX)
                cexchange = Currency.Exchange;
            // Zero charges are left out entirely. Every non-zero charge is written as an absolute
            // value, so refunds and debits look the same.
            if (ndpchargesvalue != 0)
                cDetails1 += string.Format(Currency.DPChargesDetails, cexchange, Math.Abs(ndpchargesvalue));
            if (nettobrokeragevalue != 0)
                cdetails += string.Format(Currency.Brokerage, cexchange, Math.Abs(nettobrokeragevalue));
            if (nbrokeragegstvalue != 0)
                cdetails += string.Format(Currency.BrokerageGST, cexchange, Math.Abs(nbrokeragegstvalue));
            if (ncgstvalue != 0)
                cdetails += string.Format(Currency.CGST, cexchange, Math.Abs(ncgstvalue));
            if (nigstvalue != 0)
                cdetails += string.Format(Currency.IGST, cexchange, Math.Abs(nigstvalue));
            if (nsgstvalue != 0)
                cdetails += string.Format(Currency.SGST, cexchange, Math.Abs(nsgstvalue));
            if (nntcvalue != 0)
                cdetails += string.Format(Currency.NSETRANSACTIONCHARGES, cexchange, Math.Abs(nntcvalue));
            if (nittvalue != 0)
                cdetails += string.Format(Currency.SebiChargesDetails, cexchange, Math.Abs(nittvalue));
            if (nsttvalue != 0)
                cdetails += string.Format(Currency.STTDetails, cexchange, Math.Abs(nsttvalue));

            // When only DP charges are present, the totals format still wraps an empty detail
            // string. When neither block has content, the result is empty.
            if ((!string.IsNullOrWhiteSpace(cdetails) || !string.IsNullOrWhiteSpace(cDetails1)))
                return (!string.IsNullOrWhiteSpace(cDetails1) ? cDetails1 + Currency.LineFive + Currency.LineFive : "") + string.Format(Currency.A_Total, cdetails);
            else
                return "";
        }

        /// <summary>
        /// Appends a suffix to the value based on the firm number and voucher type code.
        /// </summary>
        /// <param name="VVchtypecode">The voucher type code.</param>
        /// <param name="tdtvalue">The value.</param>
        /// <returns>The value with the suffix, if any.</returns>
        string AppendFirmSuffix(string VVchtypecode, string tdtvalue)
        {
            // Only these firms, plus the configured suffix firm, get a voucher-type suffix. For
            // every other firm, or any other voucher code, the value is returned unchanged.
            if (CurrUserObj.FirmNumber == "18" || CurrUserObj.FirmNumber == "12" || CurrUserObj.FirmNumber == "28" || CurrUserObj.FirmNumber == Currency.SuffixFirmNumber)
            {
                if (VVchtypecode == Currency.DEB)
                    return tdtvalue + Currency.SELL;
                if (VVchtypecode == Currency.CRA)
                    return tdtvalue + Currency.BUY;
                if (VVchtypecode == Currency.INS)
                    return tdtvalue + Currency.Nill;
            }
            return tdtvalue;
        }

        /// <summary>
        /// Resolves the label based on the voucher type code and firm number.
        /// </summary>
        /// <param name="VVchtypecode">The voucher type code.</param>
        /// <param name="cDefault">The value returned when no rule applies.</param>
        /// <param name="nsvalue">The flag value.</param>
        /// <returns>The resolved label.</returns>
        string ResolveLabel(string VVchtypecode, string cDefault, string nsvalue)
        {
            // For firm "31", a Y flag gives the challan label whatever the voucher type. That
            // check must stay first, or the voucher-code branches would override it.
            if (CurrUserObj.FirmNumber == "31" && nsvalue == Currency.Y)
                return Currency.Challan;
            else if (VVchtypecode == Currency.DEB)
                return Currency.Yes;
            else if (VVchtypecode == Currency.CRA)
                return Currency.CRA;
            else if (VVchtypecode == Currency.INS)
                return Currency.INS;
            else
                return cDefault;
        }

        /// <summary>
        /// Replaces the "some lines removed" notice with its short form.
        /// </summary>
        /// <param name="ccl">The string to be converted.</param>
        /// <returns>The converted string.</returns>
        string NormalizeValue(string ccl)
        {
            // Trim is used only for the comparison; unmatched values are returned with their
            // original spacing. A null value throws.
            if (ccl.Trim() == Currency.Somelinesremovedkindlytak) return Currency.Somelinesremoved; else return ccl;
        }

        /// <summary>
        /// Joins the provided parts into a multi-line text.
        /// </summary>
        /// <param name="ClientType">The client type.</param>
        /// <param name="cRecord">The data row containing client information.</param>
        /// <param name="cDocument">The document name.</param>
        /// <param name="tcaddress">The parts to join.</param>
        /// <returns>The formatted text.</returns>
        string BuildMultilineText(string ClientType, DataRow cRecord, string cDocument, params string[] tcaddress)
        {
            string lAddress = string.Empty;
            bool lblSpace = false;
            // The compact layout applies only to non-NRI clients where any one of the three PAN
            // flags is Y. Every other case uses the standard separators.
            if (BLLConverter.GetInt16(cRecord, Currency.NRISWITCH) == 0)
                if (BLLConverter.GetString(cRecord, Currency.CLIPAN) == Currency.Y || BLLConverter.GetString(cRecord, Currency.DCLIPAN) == Currency.Y || BLLConverter.GetString(cRecord, Currency.TCLIPAN) == Currency.Y)
                    lblSpace = true;
                else
                    lblSpace = false;
            else
                lblSpace = false;

            for (int i = 0; i < tcaddress.Length; i++)
            {
                // A separator is added only when text has already been collected and the current
                // part is non-blank. Blank parts are therefore skipped without leaving empty lines
                // or double commas, and any null or blank part is appended as it is.
                if (!string.IsNullOrWhiteSpace(lAddress) && !string.IsNullOrWhiteSpace(tcaddress[i]))
                {
                    // For firm "09", parts 0 to 4 go on separate lines. The first non-blank part
                    // at index 5 or later is appended and returned at once, so all parts after it
                    // are dropped.
                    if (CurrUserObj.FirmNumber == "09")
                    {
                        lAddress += (i <= 4 ? Environment.NewLine : "");
                        if (i >= 5)
                            return lAddress += tcaddress[i];
                    }
                    else if (lblSpace && cDocument == Currency.DerivativesDigitalContractPrint)
                    {
                        // In the digital derivatives print with the compact layout, parts after
                        // index 4 share a line, joined by commas. This happens only when more than
                        // five parts are passed; otherwise each part starts a new line.
                        if (i > 4 && tcaddress.Length > 5)
                            lAddress += ", ";
                        else
                            lAddress += Environment.NewLine;
                    }
                    else
                    {
                        // In the default layout, parts are paired on lines by index parity. For
                        // example, parts a, b, c and d give "a, b" followed by "c, d" on the next
                        // line. Skipped blanks do not shift this parity.
                        if (i % 2 == 0)
                            lAddress += Environment.NewLine;
                        else
                            lAddress += ", ";
                    }
                }
                // For firm "13", the first part always ends with its own line break, even when
                // later parts are blank.
                if (CurrUserObj.FirmNumber == "13" && i == 0)
                    lAddress += tcaddress[i] + Environment.NewLine;
                else
                    lAddress += tcaddress[i];
            }
            return lAddress;
        }

        /// <summary>
        /// Calculates the difference between the rounded value of a given number and the original number,
        /// or zero when rounding does not apply.
        /// </summary>
        /// <param name="d">The number to be rounded.</param>
        /// <returns>The difference between the rounded value and the original number.</returns>
        public double NROUNDOFFDIFFERENCE(double d, string cRoundoffnetamount, string cInstitute, string cWarehousing, string cFII)
        {
            // Net-amount rounding is skipped when the flag is "1" or the client is an institution,
            // warehousing or FII client. The difference is then 0, so callers can always add the
            // result.
            if (cRoundoffnetamount == "1" || cInstitute == Currency.Y || cWarehousing == Currency.Y || cFII == Currency.Y)
                return 0;

            double lq = 0;
            double.TryParse(string.Format("{0:0.00}", d), out lq);
            // This is the same two-decimal, away-from-zero rule as ROUNDOFFDIFFERENCE, but the
            // result is returned as a number. For example, 99.995 is fixed to 100.00 and gives 0.
            double lw = Math.Round(lq, MidpointRounding.AwayFromZero) - lq;
            if (lw != 0)
            {
                return lw;
            }
            else
                return 0;
        }

        /// <summary>
        /// Converts a number to its equivalent in words.
        /// </summary>
        /// <param name="d">The number to convert.</param>
        /// <returns>The number in words.</returns>
        public string GetNoInWords(double d, string cRoundoffnetamount, string cInstitute, string cWarehousing, string cFII)
        {
            // The rounding adjustment is added before the sign is dropped, so the words always
            // describe the absolute rounded amount, and no credit or debit sense survives into the
            // text.
            d += NROUNDOFFDIFFERENCE(d, cRoundoffnetamount, cInstitute, cWarehousing, cFII);
            d = Math.Abs(d);
            String lcRetVal = "";
            String lcCrDr, lcContractCharges, lcStampduty, lcserviceCharges, lcclearingCharge, lcsebitTax, lcserviceTax, lcPaise;

            // The amount rounded to paise has its whole-rupee part written as a fixed 13-digit
            // string, then cut into the groups 2, 2, 2, 2, 2, 1 and 2 digits. For example,
            // 12345.67 becomes "0000000012345", giving groups "00", "00", "00", "00", "12", "3"
            // and "45". Only the last three groups are non-zero there.
            string cCRDRValue = ((long)Math.Round(d, 2, MidpointRounding.AwayFromZero)).ToString();
            // Amounts with more than 13 whole digits keep only their last 13, so the leading
            // digits are silently dropped from the words.
            if (cCRDRValue.Length > 13)
            {
                cCRDRValue = cCRDRValue.Substring(cCRDRValue.Length - 13, 13);
            }
            if (cCRDRValue.Length < 13)
                cCRDRValue = cCRDRValue.PadLeft(13, '0');

            // The variable names do not describe the digit groups they hold; each one is just a
            // fixed slice of the padded string, read from left to right.
            lcCrDr = cCRDRValue.Substring(0, 2);
            lcContractCharges = cCRDRValue.Substring(2, 2);
            lcStampduty = cCRDRValue.Substring(4, 2);
            lcserviceCharges = cCRDRValue.Substring(6, 2);
            lcclearingCharge = cCRDRValue.Substring(8, 2);
            lcsebitTax = cCRDRValue.Substring(10, 1);
            lcserviceTax = cCRDRValue.Substring(11, 2);

            // Paise come from the two-decimal formatting, so they are already rounded to two
            // places; 5.678 gives "68". Any amount whose default string has no decimal point gives
            // "00".
            if (d.ToString().Contains("."))
                lcPaise = string.Format("{0:0.00}", d).Substring(string.Format("{0:0.00}", d).IndexOf('.') + 1);
            else
                lcPaise = "00";

            if (lcPaise.Length > 2)
                lcPaise = lcPaise.Substring(0, 2);
            // Each slice is at most two digits, so it always fits in Int16. A group of zero adds
            // nothing, not even its unit label.
            int lii = System.Convert.ToInt16(lcCrDr);

            // Both branches of the conditional pick the same label, so singular and plural wording
            // do not differ here.
            if (lii > 0)
                lcRetVal = GetDigitInWords(lii) + (lii > 1 ? Currency.crores : Currency.crores);
            lii = System.Convert.ToInt16(lcContractCharges);
            if (lii > 0)
                lcRetVal = lcRetVal + GetDigitInWords(lii) + (lii > 1 ? Currency.lakhs : Currency.lakhs);

            lii = System.Convert.ToInt16(lcStampduty);
            if (lii > 0)
                lcRetVal = lcRetVal + GetDigitInWords(lii) + (lii > 1 ? Currency.thousands : Currency.thousands);
            lii = System.Convert.ToInt16(lcserviceCharges);
            if (lii > 0)
                lcRetVal = lcRetVal + GetDigitInWords(lii) + (lii > 1 ? Currency.hundreds : Currency.hundreds);
            lii = System.Convert.ToInt16(lcclearingCharge);
            if (lii > 0)
                lcRetVal = lcRetVal + GetDigitInWords(lii) + (lii > 1 ? Currency.Millions : Currency.Millions);
            lii = System.Convert.ToInt16(lcsebitTax);
            if (lii > 0)
                lcRetVal = lcRetVal + GetDigitInWords(lii) + (lii > 1 ? Currency.Crore : Currency.Crore);
            lii = System.Convert.ToInt16(lcserviceTax);
            // The last group gets a comma instead of a unit label.
            if (lii > 0)
                lcRetVal = lcRetVal + GetDigitInWords(lii) + ", ";

            lii = System.Convert.ToInt16(lcPaise);
            // Paise are written only when non-zero, between the rupee words and the closing text.
            if (lii > 0)
                lcRetVal = lcRetVal + Currency.@Dot + GetDigitInWords(lii) + (lii > 0 ? Currency.paise : Currency.paise);

            // The closing text is appended unconditionally, so an amount of zero gives only that
            // closing text.
            lcRetVal += Currency.onlyeight;

            return lcRetVal;
        }
    }
}
