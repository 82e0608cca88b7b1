/*
 * Prints a pay-in report for a list of grid rows through the printing state inherited from
 * DosPrinting. PrintBody groups the rows by exchange code, book type and NVALLAN. For each group
 * it copies the group's codes into fields, lets setSelectCondition pick tcBendpcode and
 * tcFamilyCode from tcSpecialmessage, and has printheader build the heading. It then writes each
 * row as fixed-width columns followed by its quantity in words. The line counter lnPlineno, the
 * running total ldTotalQty and the counter tnBendpidVal are shared by these methods and decide
 * when GetPageBreak writes footers, totals and new headers.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using static Model.BusinessProcessReports;

namespace BLL
{
    public partial class DosPOApayin : DosPrinting
    {
        /// <summary>
        /// Supplies FinancialYear for the heading and bank code in printheader, and CompanyName for
        /// each page footer.
        /// </summary>
        private modUser CurrUserObj { get; set; }
        #region "Variable Declaration"
        /// <summary>
        /// Signed sum of NSTKPICKUP for the current group. GetPageBreak(2) prints its absolute
        /// value, and it is then reset to 0, so rows of +5 and -3 print a total of 2.000.
        /// </summary>
        private double ldTotalQty = 0;
        /// <summary>
        /// Starts at the numeric value of tcClientcode and rises by one after each group. It is not
        /// reset between copies, so later copies continue the count.
        /// </summary>
        private double tnBendpidVal = 0;

		/// <summary>
		/// These codes come from the current group's first row, or from the row that forces a new
		/// page. setSelectCondition reads them.
		/// </summary>
		private String tcPrincipalCode = String.Empty;
		private String tcFCMPCODE = String.Empty;
		private String tcSCMPCODE = String.Empty;
        private String tcRDPCODE = String.Empty;
        private String tcAccountNumber = String.Empty;
        private String tcBookType = String.Empty;

		#endregion


		public DosPOApayin(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

		public void PrintBody(List<POAPayinGridEntity> _poapain)
		{
			GetOptionSelect(false, "");
			string lcPrintData = string.Empty; 
			tnBendpidVal = Convert.ToDouble(tcClientcode);
			// Each of the tnTotcopies passes prints every group again.
			for (int I = 0; I <= (tnTotcopies - 1); I++)
			{
				lnPlineno = 0;
				lnPageno = 1;
				tnPageskip = 0;
				if (tnPageskip == 1)
				{
					lnPlineno = 0;
					lnPageno = 1;
				}

                // Keeps one representative row per distinct key. Its codes feed the group header,
                // and the key is reused below to gather all rows of the group.
                var groupedData = _poapain.GroupBy(item => new { item.CEXCHCODE, item.CBOOKTYPE, item.NVALLAN })
                       .Select(item => item.First());

                using (IEnumerator<POAPayinGridEntity> rec = groupedData.GetEnumerator())
                {
                    while (rec.MoveNext())
                    {
                        var currentRecord = rec.Current;

                        List<POAPayinGridEntity> filteredData = _poapain
                            .Where(item => item.CEXCHCODE.Equals(currentRecord.CEXCHCODE) &&
                                           item.CBOOKTYPE.Equals(currentRecord.CBOOKTYPE) &&
                                           item.NVALLAN.Equals(currentRecord.NVALLAN))
                            .ToList();

                        tcFCMPCODE = currentRecord.CNSDLCMBPID;
                        tcRDPCODE = currentRecord.CCDSLDPID; 
                        tcSCMPCODE = currentRecord.CCDSLCLEARINGMEMBERID;
                        tcPrincipalCode = currentRecord.CCDSLPRINCIPAL;
                        tcBookType = currentRecord.CBOOKTYPECODE;

                        // The SLBM early pay-in account is used only for the BnkAcNo option on the
                        // back-value book type. Every other case uses CEARLYPAYINNO.
                        if (tcSpecialmessage.Equals("BnkAcNo") && tcBookType == lcBackvalueBooktype)
                            tcAccountNumber = currentRecord.CSLBMEARLYPAYINACCNUMBER;
                        else
                            tcAccountNumber = currentRecord.CEARLYPAYINNO;

                        // setSelectCondition must run first, because printheader writes the
                        // tcBendpcode and tcFamilyCode it sets.
                        setSelectCondition();
                        printheader(currentRecord.CMARKETTYPE, Convert.ToInt32(currentRecord.NVALLAN), currentRecord.COPERATION, currentRecord.CBOOKTYPECODE);

                        // Serial number printed in the first 4 columns of each row. It restarts at
                        // 1 for every group.
                        var msgpal = 1;
                        using (List<POAPayinGridEntity>.Enumerator rec1 = filteredData.GetEnumerator())
                        {
                            while (rec1.MoveNext())
                            {
                                var currentRecord1 = rec1.Current;
                                string transqty = GetNoInWords(Math.Abs(currentRecord1.NSTKPICKUP)).ToString();

                                // Once the line count reaches lnPgbreak, the page number rises and
                                // the header is printed again from this row's codes.
                                if (!(lnPlineno < lnPgbreak))
                                {
                                    lnPageno += 1;

                                    tcFCMPCODE = currentRecord1.CNSDLCMBPID;
                                    tcRDPCODE = currentRecord1.CCDSLDPID;
                                    tcSCMPCODE = currentRecord1.CCDSLCLEARINGMEMBERID;
                                    tcPrincipalCode = currentRecord1.CCDSLPRINCIPAL;
                                    tcBookType = currentRecord1.CBOOKTYPECODE;

                                    if (tcSpecialmessage.Equals("BnkAcNo") && tcBookType == lcBackvalueBooktype)
                                        tcAccountNumber = currentRecord1.CSLBMEARLYPAYINACCNUMBER;
                                    else
                                        tcAccountNumber = currentRecord1.CEARLYPAYINNO;
                                    setSelectCondition();
                                    printheader(currentRecord1.CMARKETTYPE, Convert.ToInt32(currentRecord1.NVALLAN), currentRecord1.COPERATION, currentRecord1.CBOOKTYPECODE);
                                }

                                string[] transarr = new string[2];
                                int tnPosstart, tnposlen;

                                // Words longer than 40 characters are split over two lines. For
                                // example, 55 characters give transarr[0] as the first 40 and
                                // transarr[1] as the last 15. Otherwise transarr[1] stays null and
                                // only one line is used.
                                if (transqty.Length > 40)
                                {
                                    tnPosstart = 0;
                                    tnposlen = 0;
                                    for (byte j = byte.MinValue; j <= 1; j++)
                                    {
                                        tnposlen = ((j == 0) ? 40 : transqty.Length - 40);
                                        transarr[j] = transqty.Substring(tnPosstart, tnposlen);
                                        tnPosstart += 40;
                                    }
                                }
                                else
                                {
                                    transarr[0] = transqty;
                                }
                                llBottomconfirmation = false;
                                // Each column is padded and then cut to a fixed width: 4, 16, 13,
                                // 12, 15, 11 and 40. Over-long names are truncated, and a quantity
                                // of -12.5 prints as 12.500 right-aligned in 11 characters.
                                lcPrintData = lcCondensemode + "" + msgpal.ToString().PadLeft(4).Substring(0, 4) + ""
                                                + Convert.ToString(currentRecord1.CDPID + currentRecord1.CDPCODE).Trim().PadRight(16).Substring(0, 16)
                                                + "" + Convert.ToString(currentRecord1.CCLIENTNAME).Trim().PadRight(13).Substring(0, 13)
                                                + "" + Convert.ToString(currentRecord1.CISINCODE).Trim().PadRight(12).Substring(0, 12)
                                                + "" + Convert.ToString(currentRecord1.CSCRIPNAME).Trim().PadRight(15).Substring(0, 15)
                                                + "" + Math.Abs(currentRecord1.NSTKPICKUP).ToString("F3").Trim().PadLeft(11).Substring(0, 11) 
                                                + "" + transarr[0].ToString().Trim().PadRight(40) 
                                                + lcCancelmode;
                                if (!string.IsNullOrEmpty(transarr[1]))
                                    lcPrintData = lcPrintData + "".PadRight(77) + "" + transarr[1].ToString() + lcCancelmode;
                                // The separator is 110 wide, the same width passed to GetHeading
                                // and the page footer.
                                lcPrintData = lcPrintData + new string('-', 110) + lcCancelmode;

                                ldTotalQty += currentRecord1.NSTKPICKUP;

                                WritetoFile(lnSameLine, lcPrintData);
                                // A row takes 2 lines, or 3 when the words were split, and
                                // lnPgbreak is checked against this count.
                                lnPlineno += string.IsNullOrEmpty(transarr[1]) ? 2 : 3;
                                msgpal++;

                                // Near the page end, 5 lines are added and a footer without totals
                                // is written. With lnPgbreak 60, a count of 56 becomes 61, so the
                                // next row reprints the header.
                                if (lnPlineno > (lnPgbreak - 5))
                                {
                                    lnPlineno += 5;
                                    GetPageBreak(1);
                                }
                            }
                        }

                        // The next group's header gets the next number, and GetPageBreak(2) prints
                        // this group's total and footer before the total is reset.
                        tnBendpidVal++;
                        lnPlineno += 5;

                        GetPageBreak(2);
                        ldTotalQty = 0;
                    }
                }
            }
				
			SW.Flush();
			SW.Close();
		}

		/// <summary>
		/// Maps tcSpecialmessage to an end-point code and family code. Any other value leaves both
		/// unchanged from earlier calls.
		/// </summary>
		private void setSelectCondition()
		{
			if (tcSpecialmessage.Equals("casa"))
			{
				tcBendpcode = "SL002000";
				tcFamilyCode = tcFCMPCODE;

            }
			else if (tcSpecialmessage.Equals("LendingAscSl"))
			{
				tcBendpcode = "LACT0013";
				tcFamilyCode = tcSCMPCODE;

            }
			else if (tcSpecialmessage.Equals("opening"))
			{
				tcBendpcode = "AMCPLSTRDBANK";
				tcFamilyCode = tcPrincipalCode;

            }
			else if (tcSpecialmessage.Equals("BnkAcNo"))
			{
				tcBendpcode = "LACT0013";
				tcFamilyCode = tcSCMPCODE +  @"-" + tcAccountNumber;

            }
		}

        /// <summary>
        /// Builds the heading line in lcDateFrom and prints it. For the matching operation and book
        /// type, the bank code is two characters of FinancialYear from index 2, two from index 7,
        /// then tcParamqty. A two- or three-digit value is padded to three digits, so 45 gives
        /// "045". A one-digit value passes both the first and second tests, and the second result
        /// stands, so 7 gives "7". Longer values keep their last three digits, so 1234 gives "234".
        /// FinancialYear needs at least 9 characters.
        /// </summary>
        private void printheader(String tcBendpiddesc, int tcParamqty, String tcShortSell, String lcbookType)
        {
            lcDataHeading = lcCondensemode + "";
            string tcParamqtyTemp = tcParamqty.ToString();
            string tcBankTrcode = string.Empty;

            if (tcShortSell.ToUpper().Trim().Equals(lcDemtraBookType) && !lcbookType.ToUpper().Trim().Equals(lcEmtracode))
            {
                if (tcParamqty.ToString().Length < 2)
                {
                    tcBankTrcode = CurrUserObj.FinancialYear.Substring(2, 2) + CurrUserObj.FinancialYear.Substring(7, 2) + (tcParamqty.ToString().Length == 1 ? "0" + Convert.ToString(tcParamqty) : Convert.ToString(tcParamqty));
                }
                if (tcParamqty.ToString().Length <= 3)
                {
                    tcBankTrcode = CurrUserObj.FinancialYear.Substring(2, 2) + CurrUserObj.FinancialYear.Substring(7, 2) + (tcParamqty.ToString().Length == 2 ? "0" + Convert.ToString(tcParamqty) : Convert.ToString(tcParamqty));
                }
                if (tcParamqty.ToString().Length > 3)
                {
                    tcBankTrcode = CurrUserObj.FinancialYear.Substring(2, 2) + CurrUserObj.FinancialYear.Substring(7, 2) + tcParamqtyTemp.Substring(tcParamqty.ToString().Length - 3);
                }
            }
            else
            {
                // Outside that case, the bank code is the plain number.
                tcBankTrcode = tcParamqtyTemp;
            }

            // The counter is zero-padded to 12 digits when tcSettlementNo is "F", and to 8
            // otherwise, so 123 becomes "00000123".
            lcDateFrom = tcBrCode + "" + tcProductcode + "" + tcRegioncode +
                            "" + CurrUserObj.FinancialYear +
                            "" + tcClientName.PadRight(4, ' ') +
                            "" + (tcSettlementNo != "F" ?
                                 Convert.ToDouble(tnBendpidVal).ToString("0", CultureInfo.InvariantCulture).PadLeft(8, '0') :
                                 Convert.ToDouble(tnBendpidVal).ToString("0", CultureInfo.InvariantCulture).PadLeft(12, '0')) +
                            "" + tcBendpid +
                            "" + tcBendpcode.PadRight(15) +
                            "" + tcFamilyCode +
                            "" + tcBendpiddesc.PadRight(15) +
                            "" + tcBankTrcode +
                            "" + tdStartdate.ToString(lcDateformat).PadRight(15) +
                            "" + tdEnddate.ToString(lcDateformat);

            GetHeading(lcReportnumber, string.Empty, lcDataHeading, lcDateFrom, 110, false, true, false, true);
            // After the heading, the line counter restarts at 12 plus lnExtraline.
            lnPlineno = 12 + lnExtraline;
        }

        /// <summary>
        /// lnval 2 also moves to the next page number and prints the group total before the company
        /// footer. Any other value writes only the footer.
        /// </summary>
        private void GetPageBreak(int lnval)
        {
            lcPrintLine = string.Empty;

            if (lnval == 2)
            {
                lnPageno += 1;
                lcPrintLine = "" + (Math.Abs(ldTotalQty).ToString("F3")) + lcCancelmode;
            }

            lcPrintLine = lcPrintLine + lcPagebreak + "" + CurrUserObj.CompanyName + lcPagebreak3;
            GetPageBreak(lcPrintLine, 110, true);
        }

    }
}
