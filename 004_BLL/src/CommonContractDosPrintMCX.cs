/*
 * Prints an MCX contract ledger as fixed-width text lines. PrintBody reads 45 layout settings from
 * column 5 of a configuration table. Then, for each requested copy, it walks the parties in the
 * "DataTable" table, groups each party's Table3 trades by PCODE and hands every group to
 * display_trade. display_trade turns each trade into one line with an NC block and an FC block,
 * keeps running NC and FC totals, and ends with print_footer, which prints the net amount, both
 * totals, their difference and that difference in words. Page state is shared through lnPlineno,
 * lnPageno and lcPageno: once the line count reaches tnContractdetailslengthmcx, print_bodyheader
 * pads the page, writes a break line and calls DumpHeader to reprint the party header. PrintBody
 * must load the settings before the other methods run, because they take their widths and paddings
 * from them.
 */
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Model;
using Reports;

public class CommonContractDosPrintMCX
{
	/// <summary>
	/// Holds the layout settings and the running NC and FC totals for one print run; the totals are
	/// fields, so they carry over between product groups, parties and copies handled by the same
	/// instance.
	/// </summary>
	public class Ledger : DosPrinting
	{
		public DateTime tdContractDate = DateTime.Now.Date;
		private string strEmptyrow = "";
		private int pnPagelength = 0;
		/// <summary>
		/// tnDateLen through tnfr_taxLen come from configuration rows 1 to 14 and act as cumulative
		/// column end positions; display_trade turns them into widths by subtracting neighbours.
		/// </summary>
		private int tnDateLen = 0;
		private int tnContractnoLen = 0;
		private int tnProductLen = 0;
		private int tnSymbolLen = 0;
		private int tnQtyLen = 0;
		private int tnBrokerageLen = 0;
		private int tnExchangeflagLen = 0;
		private int tnSTTLen = 0;
		private int tnSebiTaxLen = 0;
		private int tnCMNTLen = 0;
		private int tnTransChargesLen = 0;
		private int tnNETLen = 0;
		private int tnbrokrateCHARGESLen = 0;
		private int tnfr_taxLen = 0;
		private int tnFirsthederempty = 0;
		private int pnext26aformatoption = 0;
		private int tnContractdetailslengthmcx = 0;
		private int tnTerminalidrowPos = 0;
		private int tnTradedaterowPos = 0;
		private int tnContractrefrowSpace = 0;
		private int tnTaxstatusheadercount = 0;
		private int tnContractptr = 0;
		private int tnFormatpos = 0;
		private string tcPrintactivity = string.Empty;
		private int tnActivitylines = 0;
		private int tnContractnolength = 0;
		private int tnStatusrowSpace = 0;
		private string tcCheck326ContractSplit = string.Empty;
		private string tcBillsplit = string.Empty;
		private string tcReo26ahidden = string.Empty;
		private string tcDoublestrike = string.Empty;
		private string tcEnddatryprint = string.Empty;
		private string tcOptionLen = string.Empty;
		private string tcOptionlen1 = string.Empty;
		private string tcOptionLen2 = string.Empty;
		private string tcForwardLen = string.Empty;
		private string tcContractrefLen = string.Empty;
		private string tcGrosstradeLen = string.Empty;
		private string tcprintaddress = string.Empty;
		private int tnPaddressline = 0;
		private string tcRoCharges = string.Empty;
		private int tnContracttotalscount = 0;
		private string tcContractNoRtxt = string.Empty;
		private int tnVCLlength = 0;
		/// <summary>
		/// lcNCTotal and lcFCTotal are the formatted running totals printed by print_footer; they
		/// stay empty until a non-zero rate per lot has been added.
		/// </summary>
		private string lcNCTotal = string.Empty;
		private string lcFCTotal = string.Empty;
		public int lnLinestoskip = 0;
		private double valtotNC = 0.0;
		private double valtotFC = 0.0;
		private string variable_ncvalue = string.Empty;
		private string variable_fcvalue = string.Empty;
		/// <summary>
		/// Column widths derived in display_trade from the cumulative positions and reused by
		/// print_footer to line its amounts up under the trade columns.
		/// </summary>
		private int colPcode = 0;
		private int colContractNo = 0;
		private int colExpiry = 0;
		private int colQty = 0;
		private int colValue = 0;
		private int colStrike = 0;
		private int variable_var = 0;
		private int variable_endindex = 0;
		private int variable_tnCMNTLen = 0;
		private int variable_BROLen = 0;
		private int variable_checkPosition = 0;
		private int variable_NETLen = 0;
		private int variable_BROKRATELen = 0;
		private int variable_CHARGESRATELen = 0;
		private int vertcalPosition2 = 0;
		private int vertcalPosition = 0;
		private bool lnPrintSameLine = false;
		public int chktnGSTContract = 0;

		private modUser CurrUserObj { get; set; }

		/// <summary>
		/// Keeps the user so that PrintBody can pass it to GetRundate before any line is produced.
		/// </summary>
		public Ledger(modUser vCurrUserObj)
		{
			CurrUserObj = vCurrUserObj;
		}

		public void PrintBody(DataTable loDataTable, DataSet lods)
		{
			try
			{
				GetRundate(CurrUserObj);
				// Row 0 sets both the inherited tnPagelength and the local copy; each row's column
				// 5 is read with Convert.ToInt16, so the table needs at least 45 rows, and a value
				// outside the Int16 range throws OverflowException.
				tnPagelength = (pnPagelength = Convert.ToInt16(loDataTable.Rows[0][5]));
				GetOptionSelect(false, "");
				tnDateLen = Convert.ToInt16(loDataTable.Rows[1][5]);
				tnContractnoLen = Convert.ToInt16(loDataTable.Rows[2][5]);
				tnProductLen = Convert.ToInt16(loDataTable.Rows[3][5]);
				tnSymbolLen = Convert.ToInt16(loDataTable.Rows[4][5]);
				tnQtyLen = Convert.ToInt16(loDataTable.Rows[5][5]);
				tnBrokerageLen = Convert.ToInt16(loDataTable.Rows[6][5]);
				tnExchangeflagLen = Convert.ToInt16(loDataTable.Rows[7][5]);
				tnSTTLen = Convert.ToInt16(loDataTable.Rows[8][5]);
				tnSebiTaxLen = Convert.ToInt16(loDataTable.Rows[9][5]);
				tnCMNTLen = Convert.ToInt16(loDataTable.Rows[10][5]);
				tnTransChargesLen = Convert.ToInt16(loDataTable.Rows[11][5]);
				tnNETLen = Convert.ToInt16(loDataTable.Rows[12][5]);
				tnbrokrateCHARGESLen = Convert.ToInt16(loDataTable.Rows[13][5]);
				tnfr_taxLen = Convert.ToInt16(loDataTable.Rows[14][5]);
				tnFirsthederempty = Convert.ToInt16(loDataTable.Rows[15][5]);
				pnext26aformatoption = Convert.ToInt16(loDataTable.Rows[16][5]);
				tnContractdetailslengthmcx = Convert.ToInt16(loDataTable.Rows[17][5]);
				tnTerminalidrowPos = Convert.ToInt16(loDataTable.Rows[18][5]);
				tnTradedaterowPos = Convert.ToInt16(loDataTable.Rows[19][5]);
				tnContractrefrowSpace = Convert.ToInt16(loDataTable.Rows[20][5]);
				tnTaxstatusheadercount = Convert.ToInt16(loDataTable.Rows[21][5]);
				tnContractptr = Convert.ToInt16(loDataTable.Rows[22][5]);
				tnFormatpos = Convert.ToInt16(loDataTable.Rows[23][5]);
				tcPrintactivity = Convert.ToString(loDataTable.Rows[24][5]);
				tnActivitylines = Convert.ToInt16(loDataTable.Rows[25][5]);
				tnContractnolength = Convert.ToInt16(loDataTable.Rows[26][5]);
				tnStatusrowSpace = Convert.ToInt16(loDataTable.Rows[27][5]);
				tcCheck326ContractSplit = Convert.ToString(loDataTable.Rows[28][5]);
				tcBillsplit = Convert.ToString(loDataTable.Rows[29][5]);
				tcReo26ahidden = Convert.ToString(loDataTable.Rows[30][5]);
				tcDoublestrike = Convert.ToString(loDataTable.Rows[31][5]);
				tcEnddatryprint = Convert.ToString(loDataTable.Rows[32][5]);
				tcOptionLen = Convert.ToString(loDataTable.Rows[33][5]);
				tcOptionlen1 = Convert.ToString(loDataTable.Rows[34][5]);
				tcOptionLen2 = Convert.ToString(loDataTable.Rows[35][5]);
				tcForwardLen = Convert.ToString(loDataTable.Rows[36][5]);
				tcContractrefLen = Convert.ToString(loDataTable.Rows[37][5]);
				tcGrosstradeLen = Convert.ToString(loDataTable.Rows[38][5]);
				tcprintaddress = Convert.ToString(loDataTable.Rows[39][5]);
				tnPaddressline = Convert.ToInt16(loDataTable.Rows[40][5]);
				tcRoCharges = Convert.ToString(loDataTable.Rows[41][5]);
				tnContracttotalscount = Convert.ToInt16(loDataTable.Rows[42][5]);
				tcContractNoRtxt = Convert.ToString(loDataTable.Rows[43][5]);
				tnVCLlength = Convert.ToInt16(loDataTable.Rows[44][5]);
				DataRow lastRow = null;
				// Each copy restarts line, page and skip counters so that every copy is paginated
				// the same way from page 1.
				for (int copy = 0; copy <= tnTotcopies - 1; copy++)
				{
					lnPlineno = 0;
					lnPageno = 1;
					tnPageskip = 0;
					foreach (DataRow row in lods.Tables["DataTable"].Rows)
					{
						lastRow = row;
						DataTable headerTable = lods.Tables["Table4"];
						// A full page forces a break: lnPageno is set to 0 here and
						// print_bodyheader increments it, so outside OLE mode the next page starts
						// at 1.
						if (!(lnPlineno < tnContractdetailslengthmcx))
						{
							lnPageno = 0;
							lnPlineno = 0;
							print_bodyheader(row, headerTable);
							// An empty page string counts as 0, so "" becomes "1" and "7" becomes
							// "8".
							lcPageno = ((string.IsNullOrEmpty(lcPageno) ? 0 : int.Parse(lcPageno)) + 1).ToString();
						}
						// Only the first line of page 1 gets the header here; later pages get it
						// through print_bodyheader, which leaves lnPlineno at 1 so this test fails
						// on them.
						if (lnPageno == 1 && lnPlineno == 0)
						{
							DumpHeader(row, headerTable);
							WritetoFile(lnSameLine, strEmptyrow);
						}
						// Selects this party's Table3 rows by trimmed Party_Code and groups them
						// by PCODE; LINQ yields the groups in the order their first row appears,
						// and a null Party_Code throws on Trim.
						var groups = from c in lods.Tables["Table3"].AsEnumerable()
							where c.Field<string>("Party_Code").Trim() == row.Field<string>("Party_Code").Trim()
							group c by c.Field<string>("PCODE");
						foreach (IGrouping<string, DataRow> productGroup in groups)
						{
							// Each group has at least one row, so CopyToDataTable never sees an
							// empty sequence.
							DataTable groupTable = productGroup.CopyToDataTable();
							display_trade(groupTable, row, headerTable, lods.Tables["Table5"]);
							// After each product group, print_bodyheader takes the page-break
							// path, so the next group starts under a fresh header.
							print_bodyheader(row, headerTable);
						}
					}
					// The closing footer uses the last party row seen across all parties, with the
					// same running totals that the per-group footers used.
					print_footer(lastRow, lods.Tables["Table5"], lods.Tables[StringTable.Get(481477)]);
				}
				SW.Flush();
				SW.Close();
			}
			catch (Exception ex)
			{
				// Recovers a line number from the stack trace text: it takes the first run of
				// digits after the first ".cs:". It stays 0 when the trace carries no file and
				// line information.
				int vnExceptionLineNo = 0;
				if (Regex.IsMatch(ex.StackTrace, ".cs:[0-9]*"))
				{
					checked
					{
						if (Regex.Match(ex.StackTrace, ".cs:[0-9]*").Index > 0)
						{
							Match lineMatch = Regex.Match(ex.StackTrace.Substring(ex.StackTrace.IndexOf(".cs:", 0) + 4), "[0-9]+");
							if (lineMatch.Success)
							{
								vnExceptionLineNo = Convert.ToInt32(lineMatch.Value);
							}
						}
					}
				}
				// The rethrown exception carries only the message, the name of this method and the
				// parsed line number.
				string message = "ExceptionMessage:" + ex.Message + Environment.NewLine + "Exception Function Name:" + MethodBase.GetCurrentMethod().Name + " :Line No: " + vnExceptionLineNo;
				throw new Exception(message);
			}
		}

		private void display_trade(DataTable boDataTable, DataRow loDataRow, DataTable boDataTable7, DataTable boDataTable8)
		{
			for (int i = 0; i <= boDataTable.Rows.Count - 1; i++)
			{
				// nextIndex + 1 equals i, so every Rows[nextIndex + 1] below addresses the current
				// row.
				int nextIndex = i - 1;
				DataRow dataRow = boDataTable.Rows[i];
				variable_ncvalue = string.Empty;
				variable_fcvalue = string.Empty;
				string pcode = dataRow.Field<string>("PCODE").Trim();
				string contractNo = dataRow.Field<string>("Contract_No").Trim();
				string expiryDate = dataRow.Field<string>("Expiry_Daten").Trim();
				decimal qty = dataRow.Field<decimal>("Qty");
				dataRow.Field<short>("Decpoints");
				dataRow.Field<string>("Symbols").Trim();
				decimal strikePrice = dataRow.Field<decimal>("Strikeprice");
				decimal price = dataRow.Field<decimal>("Price");
				// The price is formatted to two decimals here and parsed back further down, so the
				// price column is rounded to two places; 12.345 prints as "12.35".
				string priceText = price.ToString("#########0.00", CultureInfo.InvariantCulture).Trim();
				decimal ratePerLot = dataRow.Field<decimal>("RatePerLot");
				string bookType = dataRow["Book_Type"].ToString().Trim();
				decimal fcQuantity = dataRow.Field<decimal>(StringTable.Get(292615));
				decimal fcRate = dataRow.Field<decimal>(StringTable.Get(10533));
				string productCode = dataRow.Field<string>("PCODE").Trim();
				decimal contractValue = dataRow.Field<decimal>(StringTable.Get(204274));
				// With the split flag set, the first 8 characters of PCODE are dropped, and a code
				// shorter than 8 characters throws ArgumentOutOfRangeException.
				if (tcCheck326ContractSplit == "Y")
				{
					pcode = dataRow.Field<string>("PCODE").Trim().Substring(8);
				}
				if (tcBillsplit == "Y")
				{
					contractNo = dataRow.Field<string>("Contract_No").Trim().Substring(8);
				}
				vertcalPosition = 13;
				vertcalPosition2 = 13;
				int productCodeWidth = 25;
				// Widths are differences of cumulative positions: with tnDateLen 10 and
				// tnContractnoLen 25, the PCODE column is 10 wide and the contract number column
				// is 15 wide.
				colPcode = tnDateLen;
				colContractNo = tnContractnoLen - tnDateLen;
				colExpiry = tnProductLen - tnContractnoLen;
				colQty = tnSymbolLen - tnProductLen;
				colValue = tnQtyLen - tnSymbolLen;
				colStrike = tnBrokerageLen - tnQtyLen;
				variable_var = tnExchangeflagLen - tnBrokerageLen;
				variable_endindex = tnSTTLen - tnExchangeflagLen;
				variable_tnCMNTLen = tnCMNTLen - tnSTTLen;
				// The 25-character product code sits at the start of the span from tnCMNTLen to
				// tnSebiTaxLen, so the FC quantity gets only what is left of it.
				variable_BROLen = tnSebiTaxLen - tnCMNTLen - productCodeWidth;
				variable_checkPosition = tnTransChargesLen - tnSebiTaxLen;
				variable_NETLen = tnNETLen - tnTransChargesLen;
				variable_BROKRATELen = tnbrokrateCHARGESLen - tnNETLen;
				variable_CHARGESRATELen = tnfr_taxLen - tnbrokrateCHARGESLen;
				double amount;
				// A row enters the NC block when its own book type is NC, and the FC block when
				// it is FC; nextIndex + 1 is the current row.
				if (bookType == "NC" || (boDataTable.Rows.Count > 1 && boDataTable.Rows[nextIndex + 1]["Book_Type"].ToString() == "NC"))
				{
					if (boDataTable.Rows.Count > 1 && boDataTable.Rows[nextIndex + 1]["Book_Type"].ToString() == "NC")
					{
						dataRow = boDataTable.Rows[nextIndex + 1];
					}
					amount = Math.Abs(Convert.ToDouble(qty));
					string qtyColumn = amount.ToString(StringTable.Get(9230), CultureInfo.InvariantCulture).PadLeft(colQty);
					amount = Convert.ToDouble(contractValue);
					string valueColumn = amount.ToString("#########0.00", CultureInfo.InvariantCulture).PadLeft(colValue);
					amount = Convert.ToDouble(strikePrice);
					string strikeColumn = amount.ToString("#########0.00", CultureInfo.InvariantCulture).PadLeft(colStrike);
					amount = Convert.ToDouble(priceText);
					string priceColumn = amount.ToString("#########0.00", CultureInfo.InvariantCulture).PadLeft(variable_var);
					amount = Convert.ToDouble(ratePerLot);
					string rateColumn = amount.ToString("#########0.00", CultureInfo.InvariantCulture).PadLeft(variable_endindex);
					variable_ncvalue = qtyColumn + valueColumn + strikeColumn + priceColumn + rateColumn;
					// Only non-zero rates change the total: rates of 100.00, 0 and 50.25 give
					// "100.00", then "100.00" again, then "150.25".
					if (ratePerLot != 0m)
					{
						valtotNC += Convert.ToDouble(ratePerLot);
						lcNCTotal = valtotNC.ToString("#########0.00", CultureInfo.InvariantCulture);
					}
					else if (valtotNC == 0.0)
					{
						lcNCTotal = "";
					}
				}
				if (bookType == "FC" || (boDataTable.Rows.Count > 1 && boDataTable.Rows[nextIndex + 1]["Book_Type"].ToString() == "FC"))
				{
					if (boDataTable.Rows.Count > 1 && boDataTable.Rows[nextIndex + 1]["Book_Type"].ToString() == "FC")
					{
						dataRow = boDataTable.Rows[nextIndex + 1];
					}
					amount = Math.Abs(Convert.ToDouble(fcQuantity));
					// The FC block has the same layout as the NC block but reads FC quantity and
					// FC rate, and it is right-aligned into the widths that follow the product
					// code.
					string qtyColumn = amount.ToString(StringTable.Get(9230), CultureInfo.InvariantCulture).PadLeft(variable_BROLen);
					amount = Convert.ToDouble(contractValue);
					string valueColumn = amount.ToString("#########0.00", CultureInfo.InvariantCulture).PadLeft(variable_checkPosition);
					amount = Convert.ToDouble(fcRate);
					string rateValueColumn = amount.ToString("#########0.00", CultureInfo.InvariantCulture).PadLeft(variable_NETLen);
					amount = Convert.ToDouble(priceText);
					string priceColumn = amount.ToString("#########0.00", CultureInfo.InvariantCulture).PadLeft(variable_BROKRATELen);
					amount = Convert.ToDouble(ratePerLot);
					string rateColumn = amount.ToString("#########0.00", CultureInfo.InvariantCulture).PadLeft(variable_CHARGESRATELen);
					variable_fcvalue = qtyColumn + valueColumn + rateValueColumn + priceColumn + rateColumn;
					if (ratePerLot != 0m)
					{
						valtotFC += Convert.ToDouble(ratePerLot);
						lcFCTotal = valtotFC.ToString("#########0.00", CultureInfo.InvariantCulture);
					}
					else if (valtotFC == 0.0)
					{
						lcFCTotal = "";
					}
				}
				// A row with no NC block gets blanks as wide as the NC columns plus the 13 columns
				// in vertcalPosition, so the product code and FC block still line up.
				string ncColumns = string.IsNullOrWhiteSpace(variable_ncvalue) ? "".PadLeft(colQty + colValue + vertcalPosition + colStrike + variable_var + variable_endindex) : variable_ncvalue;
				// The product code is padded or cut to exactly 25 characters, so "GOLD" fills 25
				// columns and a 30-character code loses its last 5.
				lnVarline = pcode.PadLeft(colPcode) + contractNo.PadLeft(colContractNo) + expiryDate.PadLeft(colExpiry) + ncColumns + "".PadLeft(variable_tnCMNTLen) + productCode.PadRight(productCodeWidth, ' ').Substring(0, productCodeWidth) + variable_fcvalue + StringTable.Get(286482);
				WritetoFile(lnPlineno, lnVarline);
				lnPlineno++;
				// A full page triggers a break in the middle of a group, and the next row goes
				// under the new header.
				if (!(lnPlineno < tnContractdetailslengthmcx))
				{
					lnPlineno = 0;
					print_bodyheader(loDataRow, boDataTable7);
				}
			}
			// A footer is printed after every product group, and it shows totals built up since
			// the instance was created, not since the group began.
			print_footer(loDataRow, boDataTable8, boDataTable7);
		}

		private void print_footer(DataRow loDataRow, DataTable boDataTable, DataTable boDataTable7)
		{
			DataRow dataRow = boDataTable.Rows[0];
			double netAmount = dataRow.Field<double>("trd_ntamt");
			string balance = dataRow.Field<string>("A15_Bal");
			// The widths add up to tnSTTLen + 1, so every footer amount ends one column past the
			// STT position.
			int amountWidth = colPcode + colContractNo + colExpiry + colQty + colValue + colStrike + variable_var + variable_endindex + 1;
			// trd_ntamt is read as a double and A15_Bal as a string from the first row of the
			// table passed in; an empty table throws on Rows[0].
			string amountLine = netAmount.ToString("#########0.00", CultureInfo.InvariantCulture).PadLeft(amountWidth) + "".PadLeft(variable_tnCMNTLen) + balance.PadRight(tnSebiTaxLen - tnCMNTLen);
			WritetoFile(1, amountLine);
			if (!(lnPlineno < tnContractdetailslengthmcx))
			{
				print_bodyheader(loDataRow, boDataTable7);
			}
			WritetoFile(1, new string('-', 12).PadLeft(amountWidth));
			string ncTotalLine = lcNCTotal.PadLeft(amountWidth) + "".PadLeft(variable_tnCMNTLen) + StringTable.Get(935246).PadRight(tnSebiTaxLen - tnCMNTLen);
			WritetoFile(1, ncTotalLine);
			if (!(lnPlineno < tnContractdetailslengthmcx))
			{
				print_bodyheader(loDataRow, boDataTable7);
			}
			string fcTotalLine = lcFCTotal.PadLeft(amountWidth) + "".PadLeft(variable_tnCMNTLen) + StringTable.Get(935269).PadRight(tnSebiTaxLen - tnCMNTLen);
			WritetoFile(1, fcTotalLine);
			if (!(lnPlineno < tnContractdetailslengthmcx))
			{
				print_bodyheader(loDataRow, boDataTable7);
			}
			// The net is FC minus NC; with an NC total of 1500.00 and an FC total of 1750.50, it
			// prints 250.50.
			double netDifference = valtotFC - valtotNC;
			string netLine = netDifference.ToString("#########0.00", CultureInfo.InvariantCulture).PadLeft(amountWidth) + "".PadLeft(variable_tnCMNTLen) + StringTable.Get(935294).PadRight(tnSebiTaxLen - tnCMNTLen);
			WritetoFile(1, netLine);
			WritetoFile(1, new string('=', 12).PadLeft(amountWidth));
			if (!(lnPlineno < tnContractdetailslengthmcx))
			{
				print_bodyheader(loDataRow, boDataTable7);
			}
			if (!string.IsNullOrWhiteSpace(netLine.ToString()))
			{
				string indent = "".PadLeft(24);
				string caption = "Rupees ";
				double absoluteDifference = Math.Abs(netDifference);
				// The absolute value is rounded to two decimals by formatting and reparsing before
				// it goes to GetNoInWords, so 1234.567 is passed as 1234.57.
				string wordsLine = indent + caption + GetNoInWords(Convert.ToDouble(absoluteDifference.ToString("#########0.00", CultureInfo.InvariantCulture)));
				WritetoFile(1, wordsLine.PadLeft(tnContracttotalscount));
				if (!(lnPlineno < tnContractdetailslengthmcx))
				{
					print_bodyheader(loDataRow, boDataTable7);
				}
			}
		}

		private void DumpHeader(DataRow loDataRow, DataTable boDataTable)
		{
			// Writes tnFirsthederempty blank rows at the top of every header; zero writes none.
			for (int i = 0; i < tnFirsthederempty; i++)
			{
				WritetoFile(i, strEmptyrow);
			}
			if (lnPageno > 1)
			{
				WritetoFile(lnSameLine, strEmptyrow);
			}
			// Finds the party's header row by trimmed Party_Code; when there is none, the segment
			// and trade-date slots stay null and the lines that show them print only a space.
			DataRow dataRow = boDataTable.AsEnumerable().Where((DataRow c) => c.Field<string>("Party_Code").Trim() == loDataRow.Field<string>("Party_Code").Trim()).FirstOrDefault();
			if (tcprintaddress == "Y")
			{
				string nameLine = "".PadLeft(tnPaddressline) + loDataRow.Field<string>("Party_Name") + loDataRow.Field<string>("Party_Code");
				WritetoFile(lnPlineno, nameLine);
				string addressLine = "".PadLeft(tnPaddressline) + loDataRow.Field<string>("Add1") + "";
				WritetoFile(lnPlineno, addressLine);
				string blankLine = "".PadLeft(tnPaddressline) + "";
				WritetoFile(lnPlineno, blankLine);
				WritetoFile(1, strEmptyrow);
			}
			string pageText = (!tlOlereports ? ("Page No.: " + lnPageno.ToString()) : ("Page No.: " + lnPageno.ToString())) + StringTable.Get(932364);
			string[] array = new string[4];
			if (dataRow != null)
			{
				// tnTerminalidrowPos and tnTradedaterowPos pick slots in a 4-element array, so
				// each must be from 0 to 3. Slot 1 is printed on the reference line and slot 2 on
				// the status line. For example, positions 1 and 2 put segment plus year on the
				// reference line and the trade date on the status line.
				array[tnTerminalidrowPos] = dataRow.Field<string>("Segment") + dataRow.Field<long>("Financial_Yr_No").ToString();
				array[tnTradedaterowPos] = dataRow.Field<DateTime>("Trade_Date").ToString("dd/MM/yyyy");
			}
			string tradeBp = loDataRow.Field<string>("Trade_Bp");
			string tradingId = "TRADING ID:" + loDataRow.Field<string>("Party_Code");
			string ucc = loDataRow.Field<string>("Ucc");
			string scripCode = loDataRow.Field<string>("Scrip_Cd");
			// The padding is what remains of tnContractrefrowSpace after the four fields; with a
			// space of 80 and fields of 4, 15, 10 and 6 characters it is 45. A negative result
			// makes PadLeft throw.
			int refPadding = tnContractrefrowSpace - tradeBp.Length - tradingId.Length - ucc.Length - scripCode.Length;
			if (tnTerminalidrowPos == 2)
			{
				refPadding -= 9;
			}
			string refLine = "".PadLeft(tnContractnolength) + " " + tradeBp + "" + scripCode + "".PadLeft(tnContractnolength) + tradingId + "" + "".PadLeft(tnContractnolength) + ucc + (" " + Convert.ToString(array[1])).PadLeft(refPadding) + ((tcprintaddress == "Y") ? "" : "");
			WritetoFile(lnPlineno, refLine);
			string taxStatus = loDataRow.Field<string>("Tax_Status") ?? string.Empty;
			int statusPadding;
			// A blank tax status is padded to 60 columns minus its own length, so "" gives 60;
			// otherwise the configured row space is used.
			if (string.IsNullOrWhiteSpace(taxStatus))
			{
				statusPadding = tnStatusrowSpace + 60 - (taxStatus.Length + tnStatusrowSpace);
			}
			else
			{
				statusPadding = tnStatusrowSpace;
			}
			int size = 0;
			if (tcDoublestrike == "Y")
			{
				WritetoFile(lnPlineno, lcDoubstrikeend);
				// The trailing padding is the header width left after the tax status, page text,
				// padding and, when double strike is on, the double-strike end marker; a result of
				// zero or less falls back to tnContractrefrowSpace.
				size = tnTaxstatusheadercount - taxStatus.Length - pageText.Length - lcDoubstrikeend.Length - statusPadding;
			}
			else
			{
				size = tnTaxstatusheadercount - taxStatus.Length - pageText.Length - statusPadding;
			}
			if (size <= 0)
			{
				size = tnContractrefrowSpace;
			}
			string statusLine = "".PadLeft(tnStatusrowSpace) + taxStatus + "".PadLeft(statusPadding) + pageText + (" " + Convert.ToString(array[2])).PadLeft(size) + "";
			WritetoFile(lnPlineno, statusLine);
			string tradeMode = loDataRow.Field<string>("Trade_Mod") ?? string.Empty;
			// An empty trade mode gets tnStatusrowSpace + 60 columns of padding; otherwise the
			// padding is the mode's length minus the row space, floored at 0, so "NORMAL" with a
			// space of 10 gives 0.
			int modePadding = Math.Max(0, (tradeMode == string.Empty) ? (tnStatusrowSpace + 60) : (tradeMode.Length - tnStatusrowSpace));
			string settlementLine = "".PadLeft(tnStatusrowSpace) + tradeMode + "".PadLeft(modePadding) + "SETT.NO." + loDataRow.Field<string>(StringTable.Get(480720)) + "";
			WritetoFile(lnPlineno, settlementLine);
			string panLine = "".PadLeft(tnStatusrowSpace) + loDataRow.Field<string>("Pan") + "";
			WritetoFile(lnPlineno, panLine);
			string detailLine = "".PadLeft(tnStatusrowSpace) + loDataRow.Field<string>(StringTable.Get(278138)) + "" + loDataRow.Field<int>(StringTable.Get(278149)).ToString() + "" + loDataRow.Field<string>(StringTable.Get(278166)) + "";
			WritetoFile(lnPlineno, detailLine);
			// tnFormatpos must not exceed tnStatusrowSpace, or PadLeft receives a negative width
			// and throws.
			int formatPadding = tnStatusrowSpace - tnFormatpos;
			string lastLine = "".PadLeft(tnStatusrowSpace) + StringTable.Get(935376) + loDataRow.Field<string>(StringTable.Get(467482)) + "".PadLeft(formatPadding) + StringTable.Get(935411) + loDataRow.Field<string>(StringTable.Get(481243));
			WritetoFile(lnPlineno, lastLine);
			// Writes pnext26aformatoption blank rows after the header, counting tnPageskip down to
			// zero.
			if (pnext26aformatoption != 0)
			{
				tnPageskip = pnext26aformatoption;
				while (tnPageskip != 0)
				{
					WritetoFile(lnSameLine, strEmptyrow);
					tnPageskip--;
				}
			}
		}

		private void print_bodyheader(DataRow loDataRow, DataTable boDataTable)
		{
			if (tcPrintactivity == "Y")
			{
				if (!tlOlereports)
				{
					while (lnPlineno <= tnContractdetailslengthmcx)
					{
						WritetoFile(lnSameLine, new string(' ', 0));
						lnPlineno++;
					}
				}
				else
				{
					while (lnPlineno <= tnContractdetailslengthmcx)
					{
						WritetoFile(lnSameLine, new string(' ', 0));
						lnPlineno++;
					}
				}
				if (!tlOlereports)
				{
					lnLinestoskip = tnActivitylines;
				}
				else
				{
					lnLinestoskip = tnActivitylines - (lnPlineno - (tnContractdetailslengthmcx + 1));
				}
				while (lnLinestoskip > 0)
				{
					WritetoFile(lnSameLine, new string(' ', 0));
					lnLinestoskip--;
				}
			}
			if (tcEnddatryprint == "Y")
			{
				// The start date is printed with ToShortDateString, so its format follows the
				// current culture.
				WritetoFile(lnSameLine, tdStartdate.ToShortDateString());
				WritetoFile(lnSameLine, new string(' ', 0));
				WritetoFile(lnSameLine, new string(' ', 0));
			}
			if (!lnPrintSameLine)
			{
				// Ends the page, resets the line counter, advances the page number and reprints
				// the party header. Outside OLE mode lnPageno wraps back to 1 after 32700. In OLE
				// mode the string page counter lcPageno advances instead.
				WritetoFile(lnPlineno, new string(' ', 0) + StringTable.Get(8880));
				if (!tlOlereports)
				{
					lnPlineno = 0;
					lnPageno++;
					if (lnPageno > 32700)
					{
						lnPageno = 1;
					}
				}
				else
				{
					lnPlineno = 0;
					lcPageno = ((string.IsNullOrEmpty(lcPageno) ? 0 : int.Parse(lcPageno)) + 1).ToString();
				}
				DumpHeader(loDataRow, boDataTable);
				WritetoFile(1, new string(' ', 0));
				// Leaves lnPlineno at 1 after the header, which is why PrintBody does not print
				// the header a second time on the new page.
				lnPlineno++;
			}
			else
			{
				WritetoFile(1, new string(' ', 0) + StringTable.Get(8880));
			}
		}
	}
}
