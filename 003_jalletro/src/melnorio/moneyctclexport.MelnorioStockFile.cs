/*
 * Writes holdings files for a depository upload from Oracle data, one line per holding row, each
 * file named after the broker and the hold file name the caller gives. Melnorio_Stockfile checks
 * the session connection and the process bitness, builds SQL filter fragments from the firm filter
 * or the session firm, and reads a total fee deficit. It then runs one UNION ALL query of three
 * branches, or four when a deficit exists, into tblStockdetails. It walks those rows in their
 * sorted order, opens a new broker file when the broker changes (only when tnIpaddress is 1), and
 * records each file name in tblFilename. The outcome is reported in gcErrormessage, and it is
 * "Success" only after all files are closed.
 */
using System;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using Oracle.ManagedDataAccess.Client;

namespace melnorio
{
    public partial class moneyctclexport
    {
        public void Melnorio_Stockfile(string tcFirmfilter, DateTime tdPoadate, string tcFilepath, int tnVarmargin, String tcVersioncontrol, out DataTable tblFilename, out DataTable tblErrorlog, int tnDeducttodayqty, int tnIpaddress, out DataTable tblStockdetails, int tnLoginFirm, int tnActiveclients, Ldcommon.ldclasslibrary loLdcommon, String tcFirstoperation, int tnProductcontrol, out DataTable tblFinance, String tcIsinHoldfile, Int32 tnEntireStockbenefit)
        {
            // All four out tables are assigned first, as C# requires before any return.
            // tblStockdetails and tblFinance keep these empty tables on the early exits, while
            // those exits set tblErrorlog and tblFilename to null.
            tblErrorlog = new DataTable();
            tblFilename = new DataTable();
            tblStockdetails = new DataTable();
            tblFinance = new DataTable();
            // The session connection must already be open on entry; this method never opens it.
            if (loLdcommon.gcConn.State != System.Data.ConnectionState.Open) {;
			loLdcommon.gcErrormessage = "CONNECTION ERROR";
			if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
			{
				loLdcommon.gcConn.Close();
			}
			tblErrorlog = null;
			tblFilename = null;
			return;
			}
			// A 32-bit process on a 64-bit system is turned away with a message before any query
			// runs.
			if (Environment.Is64BitOperatingSystem == true) {
				if (Environment.Is64BitProcess == false) {
				loLdcommon.gcErrormessage = "Operation failed. Import into ldadmin site\n\n(Operating system is configured for 64-bit)\n(Folder's File folder must be enabled for 64-bit)\n[for upload folders]";
			if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
			{
				loLdcommon.gcConn.Close();
			}
			tblErrorlog = null;
			tblFilename = null;
			return;
				}
			}
			// tempTable receives the single-row total fee deficit read below.
			DataTable tempTable = new DataTable();
			// The writers are declared outside the try block so that the catch can close whichever
			// of them was opened.
			StreamWriter dataFile = null;
			StreamWriter holdingsFile = null;
			string lcSQL = string.Empty;
			String tcBranchdp;
			String Wherestring;
			String tcHoldingwhere;
			String tcBranchlocation;
			String tcDeliverywhere;
			String tcEnddate;
			String tcClientwhere;
			String tcDIFirm;
			String tcHoldingfirm;
			String tcBranchfirm;
			String tcFinance;
			String tcFeeswhere;
			String tcClientfirm;
			String tcDeficitsql;
			String tcTerminalpath; //Write File to the terminal ID folder
			String tcCurrency;
			String tcFilename;
			DataRow tcRow;
			String lcRemote;
			String tcFirm;
			double tnQuantity;
			int intCounter;
			try
			{
			// tcIsinHoldfile is part of every file name written below, so an empty value ends the
			// run here.
			if (string.IsNullOrEmpty(tcIsinHoldfile))
			{
				loLdcommon.gcErrormessage = "Mandatory fields missing. Please check contact information";
				tblErrorlog = null;
				tblFilename = null;
				if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
				{
					loLdcommon.gcConn.Close();
				}
				return;
			}
			// tcBranchdp is a DP id that the first query branch leaves out when tnDeducttodayqty
			// is 0.
			tcBranchdp = "007.07300.001";
			// Every fragment starts empty, so with a blank firm filter they add nothing and each
			// query runs across all companies.
			Wherestring = string.Empty;
			tcHoldingwhere = string.Empty;
			tcBranchlocation = string.Empty;
			tcDeliverywhere = string.Empty;
			tcEnddate = string.Empty;
			tcClientwhere = string.Empty;
			tcDIFirm = string.Empty;
			tcHoldingfirm = string.Empty;
			tcBranchfirm = string.Empty;
			tcFinance = string.Empty;
			tcFeeswhere = string.Empty;
			tcClientfirm = string.Empty;
			// tcFirmfilter must not be null, since Trim is called on it. Quotes are removed and
			// the rest is wrapped in one quoted IN list: a filter of X1 gives " AND A.COMPANY_CODE
			// IN('X1') ", and each other fragment gets the same text with its own alias.
			if (!(tcFirmfilter.Trim() == string.Empty))
			{
				Wherestring = Wherestring + " AND A.COMPANY_CODE IN('" + tcFirmfilter.Replace("'", "") + "') ";
				tcEnddate += " AND c.company_code IN('" + tcFirmfilter.Replace("'", "") + "') ";
				tcHoldingwhere += " AND a.company_code IN('" + tcFirmfilter.Replace("'", "") + "') ";
				tcBranchlocation += " AND b.company_code IN('" + tcFirmfilter.Replace("'", "") + "') ";
				tcDeliverywhere += " AND d.company_code IN('" + tcFirmfilter.Replace("'", "") + "') ";
				tcClientwhere += " AND clientmaster.company_code IN('" + tcFirmfilter.Replace("'", "") + "') ";
				// With tnLoginFirm 1, the broker, fee, branch, holding and client fragments use
				// the session's gcFirmnumber instead of the filter; the other fragments keep the
				// filter.
				if (tnLoginFirm == 1)
				{
					tcDIFirm += " AND COMPANY_CODE IN ('" + loLdcommon.gcFirmnumber + "') ";
					tcFinance += " SELECT CO_CODE COMPANY_CODE, SUM(CASE WHEN(DR_CR = 1) THEN AMOUNT * -1 ELSE AMOUNT END) DEFICIT FROM EXCHANGE_FEES WHERE CO_CODE IN('" + loLdcommon.gcFirmnumber + "') ";
					tcBranchfirm += " AND b.company_code IN ('" + loLdcommon.gcFirmnumber + "') ";
					tcHoldingfirm += " AND a.company_code IN ('" + loLdcommon.gcFirmnumber + "') ";
					tcClientfirm += " AND clientmaster.company_code IN ('" + loLdcommon.gcFirmnumber + "') ";
				}
				else
				{
					tcDIFirm += " AND COMPANY_CODE IN('" + tcFirmfilter.Replace("'", "") + "') ";
					tcFinance += " SELECT CO_CODE COMPANY_CODE, SUM(CASE WHEN(DR_CR = 1) THEN AMOUNT * -1 ELSE AMOUNT END) DEFICIT FROM EXCHANGE_FEES WHERE CO_CODE IN('" + tcFirmfilter.Replace("'","") + "') ";
					tcBranchfirm += " AND b.company_code IN('" + tcFirmfilter.Replace("'", "") + "') ";
					tcHoldingfirm += " AND a.company_code IN('" + tcFirmfilter.Replace("'", "") + "') ";
					tcClientfirm += " AND clientmaster.company_code IN('" + tcFirmfilter.Replace("'", "") + "') ";
				}
				tcFeeswhere += " AND CO_CODE IN('" + tcFirmfilter.Replace("'", "") + "') ";
			}
			// tcFinance is non-empty only when a filter was given, in which case it already ends
			// in its WHERE clause and needs only the grouping. Either way the result is one row
			// per company in which DR_CR 1 counts as a debit: fees of 100 with DR_CR 1 and 30
			// otherwise net to a DEFICIT of -70.
			if (tcFinance != string.Empty)
			{
			tcFinance += "GROUP BY CO_CODE ORDER BY CO_CODE";
			}
			else
			{
			tcFinance += "SELECT CO_CODE COMPANY_CODE, SUM(CASE WHEN(DR_CR = 1) THEN AMOUNT * -1 ELSE AMOUNT END) DEFICIT FROM EXCHANGE_FEES GROUP BY CO_CODE ORDER BY CO_CODE";
			}
			lcSQL = string.Empty;
			tcDeficitsql = string.Empty;
			// An aggregate without GROUP BY always returns one row, and NVL turns an empty sum
			// into 0, so the Rows[0] read below always exists.
			lcSQL += "SELECT NVL(SUM(CASE WHEN(DR_CR = 1) THEN AMOUNT * -1 ELSE AMOUNT END),0) DEFICIT";
			lcSQL += " FROM EXCHANGE_FEES";
			lcSQL += " WHERE 1 = 1";
			lcSQL = lcSQL + " AND AMOUNT IS NOT NULL" + tcFeeswhere;
			loLdcommon.moDataadapter = new OracleDataAdapter(lcSQL, loLdcommon.gcConn);
			loLdcommon.moDataadapter.Fill(tempTable);
			// WHERE 1 = 2 returns no rows but still gives tblFilename its FILENAME and GENERATED
			// columns, which the NewRow call below depends on.
			lcSQL = "SELECT '' FILENAME";
			lcSQL += ", 0 GENERATED";
			lcSQL += " FROM DUAL";
			lcSQL += " WHERE 1 = 2";
			loLdcommon.moDataadapter = new OracleDataAdapter(lcSQL, loLdcommon.gcConn);
			loLdcommon.moDataadapter.Fill(tblFilename);
			// The extra branch is added only when fees net to non-zero overall. It yields one buy
			// row of inventory type 3 for each holding of a company with a deficit, with zero
			// quantities and that company's deficit as BALANCE.
			if (Convert.ToDouble(tempTable.Rows[0]["DEFICIT"]) != 0)
			{
				tcDeficitsql += " UNION ALL SELECT b.long_name BROKERID,a.location_code BRANCHID,a.dp_id DPID_DELIVERY,'' DPID_BENEFICIARY,a.dp_account_no DPACCOUNTNO";
				tcDeficitsql += ",a.format_identifier BENEFCIARY_NAME,a.isin ISIN,a.symbol SYMBOL,a.format_identifier HOLDINGFILENAME,0 ACTQTY";
				tcDeficitsql += ",0 QTY,0 FINALQUANTITY,a.scrip_nsdl_id NSDLID,'B' BUYSELL_FLAG,'3' INVENTORY_TYPE";
				tcDeficitsql += ",'' ORDER_NUMBER,a.valueprice PRICE,clientmaster.long_name CLIENTNAME,f.deficit BALANCE,0 VOLUME_DISCOUNT";
				tcDeficitsql += " FROM v_holding_isin a,broker b,clientmaster,(SELECT co_code,SUM(CASE WHEN(DR_CR = 1) THEN AMOUNT * -1 ELSE AMOUNT END) DEFICIT FROM EXCHANGE_FEES GROUP BY co_code) f";
				tcDeficitsql = tcDeficitsql + " WHERE a.company_code = b.company_code AND b.tablename = 'BROKER'" + tcHoldingwhere + " ";
				tcDeficitsql += " AND a.company_code = f.co_code AND f.deficit <> 0";
				tcDeficitsql += " AND a.company_code = clientmaster.company_code AND a.dp_account_no = clientmaster.dp_account_no";
			}
            lcSQL = string.Empty;
            // Every UNION ALL branch inside X must supply these twenty columns in this same order,
            // with matching types.
            lcSQL += "SELECT BROKERID,BRANCHID,DPID_DELIVERY,DPID_BENEFICIARY,DPACCOUNTNO,BENEFCIARY_NAME,ISIN,SYMBOL,HOLDINGFILENAME";
            lcSQL += ",ACTQTY,QTY,FINALQUANTITY,NSDLID,BUYSELL_FLAG,INVENTORY_TYPE,ORDER_NUMBER,PRICE,CLIENTNAME,BALANCE,VOLUME_DISCOUNT";
            // The first branch covers inventory types 2 and 3 and takes the broker name from list
            // b or, failing that, from list c. FINALQUANTITY is the delivered quantity summed per
            // client account and ISIN, PRICE is kept only for type 3, and BALANCE is the company's
            // net fees.
            lcSQL += " FROM (SELECT NVL(b.long_name,c.long_name) BROKERID,a.location_code BRANCHID,a.dp_id DPID_DELIVERY,'' DPID_BENEFICIARY,a.dp_account_no DPACCOUNTNO";
            lcSQL += ",a.format_identifier BENEFCIARY_NAME,a.isin ISIN,a.symbol SYMBOL,a.format_identifier HOLDINGFILENAME,round(a.actual_quantity) ACTQTY";
            lcSQL += ",round(a.printable_quantity) QTY,NVL(d.quantity,0) FINALQUANTITY,a.scrip_nsdl_id NSDLID,a.buysell_flag BUYSELL_FLAG,a.inventory_type INVENTORY_TYPE";
            lcSQL += ",a.order_number ORDER_NUMBER,DECODE(a.inventory_type,'3',a.valueprice,0) PRICE,clientmaster.long_name CLIENTNAME,NVL(f.deficit,0) BALANCE,a.volume_discount VOLUME_DISCOUNT";
            lcSQL = lcSQL + " FROM (SELECT company_code,long_name FROM broker WHERE tablename = 'BROKER'" + tcDIFirm;
            lcSQL += ") b,v_holding_isin a,clientmaster";
            lcSQL = lcSQL + ",(SELECT company_code,dp_account_no,isin,SUM(quantity) quantity FROM holding_delivery a WHERE 1 = 1" + tcHoldingfirm;
            lcSQL += " GROUP BY company_code,dp_account_no,isin) d";
            // The fee query built above is embedded whole as the inline view f.
            lcSQL = lcSQL + ",(" + tcFinance + ")";
            lcSQL += " f";
            lcSQL = lcSQL + ",(SELECT company_code,long_name FROM broker b WHERE tablename = 'BROKER'" + tcBranchfirm + ")";
            lcSQL += " c";
            lcSQL = lcSQL + " WHERE a.company_code = clientmaster.company_code" + tcClientfirm;
            // The (+) marks make b, d and f optional, so holdings without a matching broker in b,
            // without deliveries or without fees still come through with the NVL defaults; c is a
            // plain join.
            lcSQL += " AND a.dp_account_no = clientmaster.dp_account_no AND a.company_code = b.company_code(+) AND a.company_code = c.company_code";
            lcSQL += " AND a.company_code = d.company_code(+) AND a.dp_account_no = d.dp_account_no(+) AND a.isin = d.isin(+) AND a.company_code = f.company_code(+)";
            lcSQL += " AND a.inventory_type IN ('2','3')";
            lcSQL = lcSQL + " AND clientmaster.client_type = 1" + Wherestring;
            // The date goes in as text with the month abbreviation of the current .NET culture,
            // and Oracle must read that abbreviation with DD-MON-YYYY in its session language.
            lcSQL = lcSQL + " AND a.last_generateddate <= TO_DATE('" + tdPoadate.ToString("dd-MMM-yyyy") + "','DD-MON-YYYY')";
            if (tnDeducttodayqty == 0)
            {
                lcSQL = lcSQL + " AND a.dp_id NOT IN ('" + tcBranchdp + "') ";
            }
            // Replace turns the c. alias into e. so that the same fragment fits this subquery;
            // both lines restrict companies to the brokers matching the filter.
            lcSQL = lcSQL + " AND a.company_code IN (SELECT e.company_code FROM broker e WHERE e.tablename = 'BROKER'" + tcEnddate.Replace("c.", "e.") + ")";
            lcSQL = lcSQL + " AND a.company_code IN (SELECT c.company_code FROM broker c WHERE c.tablename = 'BROKER'" + tcEnddate + ")";
            // The second branch covers inventory type 1 holdings, with zero final quantity, price
            // and balance. The upper-case A. in Wherestring still matches alias a, because
            // unquoted Oracle names ignore case.
            lcSQL += " UNION ALL SELECT c.long_name BROKERID,a.location_code BRANCHID,a.dp_id DPID_DELIVERY,'' DPID_BENEFICIARY,a.dp_account_no DPACCOUNTNO";
            lcSQL += ",a.format_identifier BENEFCIARY_NAME,a.isin ISIN,a.symbol SYMBOL,a.format_identifier HOLDINGFILENAME,round(a.actual_quantity) ACTQTY";
            lcSQL += ",round(a.printable_quantity) QTY,0 FINALQUANTITY,a.scrip_nsdl_id NSDLID,a.buysell_flag BUYSELL_FLAG,a.inventory_type INVENTORY_TYPE";
            lcSQL += ",'' ORDER_NUMBER,0 PRICE,clientmaster.long_name CLIENTNAME,0 BALANCE,0 VOLUME_DISCOUNT";
            lcSQL += " FROM v_holding_isin a,broker c,clientmaster";
            lcSQL = lcSQL + " WHERE a.company_code = c.company_code AND a.inventory_type = '1'" + Wherestring + " ";
            lcSQL += " AND a.company_code = clientmaster.company_code AND a.dp_account_no = clientmaster.dp_account_no";
            // This is empty unless the deficit check above added the deficit branch.
            lcSQL += tcDeficitsql;
            // In the third branch, each delivery up to the POA date becomes a sell row of
            // inventory type 2. Its delivered quantity goes into both ACTQTY and QTY, along with
            // the delivery's order number and price.
            lcSQL += " UNION ALL SELECT b.long_name BROKERID,a.location_code BRANCHID,a.dp_id DPID_DELIVERY,a.dp_id DPID_BENEFICIARY,a.dp_account_no DPACCOUNTNO";
            lcSQL += ",a.format_identifier BENEFCIARY_NAME,a.isin ISIN,a.symbol SYMBOL,a.format_identifier HOLDINGFILENAME,round(d.quantity) ACTQTY";
            lcSQL += ",round(d.quantity) QTY,0 FINALQUANTITY,a.scrip_nsdl_id NSDLID,'S' BUYSELL_FLAG,'2' INVENTORY_TYPE";
            lcSQL += ",d.order_number ORDER_NUMBER,d.price PRICE,clientmaster.long_name CLIENTNAME,0 BALANCE,0 VOLUME_DISCOUNT";
            lcSQL += " FROM v_holding_isin a,broker b,clientmaster,holding_delivery d";
            lcSQL = lcSQL + " WHERE a.company_code = b.company_code AND b.tablename = 'BROKER'" + tcBranchlocation;
            lcSQL += " AND a.company_code = d.company_code AND a.dp_account_no = d.dp_account_no AND a.isin = d.isin";
            lcSQL = lcSQL + " AND d.delivery_date <= TO_DATE('" + tdPoadate.ToString("dd-MMM-yyyy") + "','DD-MON-YYYY')";
            lcSQL = lcSQL + " AND a.company_code = clientmaster.company_code AND a.dp_account_no = clientmaster.dp_account_no" + tcClientwhere;
            lcSQL = lcSQL + " AND d.company_code IS NOT NULL" + tcDeliverywhere;
            // tnIpaddress 1 takes deliveries that already have a runfile; any other value takes
            // those without one.
            if (tnIpaddress == 1)
            {
                lcSQL += " AND d.runfile IS NOT NULL";
            }
            else
            {
                lcSQL += " AND d.runfile IS NULL";
            }
            lcSQL += " AND clientmaster.client_type = 1";
            // These client conditions apply to the delivery branch only: exchange code 0 or 1,
            // plus either the VaR margin flag or a status of N or none.
            if (tnVarmargin == 1)
            {
                lcSQL += " AND clientmaster.exchange_code IN ('0','1')";
                lcSQL += " AND clientmaster.var_margin = '1'";
            }
            else
            {
                lcSQL += " AND clientmaster.exchange_code IN ('0','1')";
                lcSQL += " AND (clientmaster.client_status = 'N' OR clientmaster.client_status IS NULL)";
            }
            lcSQL += ") X";
            // The EXISTS has no link to X, so it keeps all rows when the session firm is a broker
            // and none otherwise. Rows without a broker name are dropped.
            lcSQL = lcSQL + " WHERE BROKERID IS NOT NULL AND EXISTS (SELECT 1 FROM broker WHERE tablename = 'BROKER' AND company_code IN ('" + loLdcommon.gcFirmnumber + "') ";
            // Rows of one broker must be adjacent for the file split below, which is why BROKERID
            // comes first. CLIENTNAME then groups each client's rows for the running balance.
            lcSQL += ") ORDER BY BROKERID";
            if (tnIpaddress == 1)
            {
                lcSQL += ",ORDER_NUMBER";
            }
            lcSQL += ",CLIENTNAME";
            if (tnIpaddress == 1)
            {
                lcSQL += ",ORDER_NUMBER";
            }
            lcSQL += ",INVENTORY_TYPE";
			loLdcommon.moDataadapter = new OracleDataAdapter(lcSQL, loLdcommon.gcConn);
			loLdcommon.moDataadapter.Fill(tblStockdetails);
			// No rows means no files: the message is set, and tblFilename is returned as null.
			if (tblStockdetails.Rows.Count == 0)
			{
				loLdcommon.gcErrormessage = "No Data selected";
				tblErrorlog = null;
				tblFilename = null;
				if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
				{
					loLdcommon.gcConn.Close();
				}
				return;
			}
			// A blank path falls back to the system temp folder.
			if (tcFilepath.Trim() == "")
			{
				tcTerminalpath = System.IO.Path.GetTempPath();
			}
			else
			{
				tcTerminalpath = tcFilepath.Trim();
			}
			// Create Folder if it does not exist
			if (!(Directory.Exists(tcTerminalpath)))
			{
				// If the folder cannot be created, the method returns with no files written and
				// tblFilename still empty.
				bool tnExportFilecreation = loLdcommon.Createdirectory(tcTerminalpath);
				if (tnExportFilecreation == false)
				{
					return;
				}
			}
			// tcCurrency holds the broker name of the file being written and is compared with each
			// row below.
			tcCurrency = Convert.ToString(tblStockdetails.Rows[0]["BROKERID"]);
			// The first file is named folder\BROKERID_tcIsinHoldfile, so broker ABC and hold file
			// H.csv give ...\ABC_H.csv. It is marked GENERATED 1, while files opened later in the
			// loop get 0.
			tcFilename = tcTerminalpath + @"\" + Convert.ToString(tblStockdetails.Rows[0]["BROKERID"]) + @"_" + tcIsinHoldfile;
			tcRow = null;
			tcRow = tblFilename.NewRow();
			tcRow["FILENAME"] = tcFilename;
			tcRow["GENERATED"] = 1;
			tblFilename.Rows.Add(tcRow);
			lcRemote = string.Empty;
			// With tnIpaddress 1, a second writer also receives every line, in a file named just
			// tcIsinHoldfile in the same folder. StreamWriter replaces any existing file of that
			// name.
			if (tnIpaddress == 1)
			{
				lcRemote = tcTerminalpath + @"\" + tcIsinHoldfile;
				holdingsFile = new StreamWriter(lcRemote);
			}
			dataFile = new StreamWriter(tcFilename);
			tcFirm = string.Empty;
			tnQuantity = 0.0;
			for (intCounter=0; intCounter <= tblStockdetails.Rows.Count - 1; intCounter++)
			{
				// A change of broker opens a new file only when tnIpaddress is 1; otherwise every
				// row goes into the first broker's file.
				if ((tcCurrency != Convert.ToString(tblStockdetails.Rows[intCounter]["BROKERID"])) && (tnIpaddress == 1))
				{
					if (dataFile != null)
					{
						dataFile.Close();
					}
					tcCurrency = Convert.ToString(tblStockdetails.Rows[intCounter]["BROKERID"]);
					tcFilename = tcTerminalpath + @"\" + Convert.ToString(tblStockdetails.Rows[intCounter]["BROKERID"]) + @"_" + tcIsinHoldfile;
					dataFile = new StreamWriter(tcFilename);
					tcRow = tblFilename.NewRow();
					tcRow["FILENAME"] = tcFilename;
					tcRow["GENERATED"] = 0;
					tblFilename.Rows.Add(tcRow);
				}
				// The running balance restarts from BALANCE whenever CLIENTNAME differs from the
				// previous row's, so it relies on the sort keeping each client's rows together.
				if (tcFirm != Convert.ToString(tblStockdetails.Rows[intCounter]["CLIENTNAME"]))
				{
					tcFirm = Convert.ToString(tblStockdetails.Rows[intCounter]["CLIENTNAME"]);
					tnQuantity = Convert.ToDouble(tblStockdetails.Rows[intCounter]["BALANCE"]);
				}
				// Rows with an order number and a non-zero balance draw QTY times PRICE from the
				// running balance, which never goes below 0. Starting from 1000, 10 at 40 leaves
				// 600; then 20 at 40 (800) exceeds it and sets it to 0.
				if (!string.IsNullOrEmpty(Convert.ToString(tblStockdetails.Rows[intCounter]["ORDER_NUMBER"])))
				{
					if (Convert.ToDouble(tblStockdetails.Rows[intCounter]["BALANCE"]) != 0)
					{
						if (Convert.ToDouble(tblStockdetails.Rows[intCounter]["QTY"]) * Convert.ToDouble(tblStockdetails.Rows[intCounter]["PRICE"]) <= tnQuantity)
						{
							tnQuantity -= Convert.ToDouble(tblStockdetails.Rows[intCounter]["QTY"]) * Convert.ToDouble(tblStockdetails.Rows[intCounter]["PRICE"]);
						}
						else
						{
							tnQuantity = 0.0;
						}
					}
				}
				// Each line holds the DP account, the ISIN, the whole part of ACTQTY plus
				// FINALQUANTITY written twice, VOLUME_DISCOUNT times 100, then 1 and 'NA' with its
				// quotes. ACTQTY 12, FINALQUANTITY 3 and a discount of 0.25 give
				// ...,15,15,25,1,'NA'.
				string lcLine = Convert.ToString(tblStockdetails.Rows[intCounter]["DPACCOUNTNO"]).Trim() + "," + Convert.ToString(tblStockdetails.Rows[intCounter]["ISIN"]).Trim() + "," + Convert.ToString(Math.Floor(Convert.ToDouble(tblStockdetails.Rows[intCounter]["ACTQTY"])) + Convert.ToDouble(tblStockdetails.Rows[intCounter]["FINALQUANTITY"])).Trim() + "," + Convert.ToString(Math.Floor(Convert.ToDouble(tblStockdetails.Rows[intCounter]["ACTQTY"])) + Convert.ToDouble(tblStockdetails.Rows[intCounter]["FINALQUANTITY"])).Trim() + "," + (Convert.ToDouble(tblStockdetails.Rows[intCounter]["VOLUME_DISCOUNT"]) * 100).ToString() + ",1,'NA'";
				dataFile.WriteLine(lcLine);
				if (holdingsFile != null)
				{
					holdingsFile.WriteLine(lcLine);
				}
			}
			// Closing flushes both writers before Success is reported.
			if (dataFile != null)
			{
				dataFile.Close();
			}
			if (holdingsFile != null)
			{
				holdingsFile.Close();
			}
			loLdcommon.gcErrormessage = "Success";
			if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
			{
				loLdcommon.gcConn.Close();
			}
			}
			catch (Exception ex)
			{
				// tncounter takes the number after the last ":line " when the stack trace ends
				// with one, and stays 0 when the trace carries no line information.
				int tncounter = 0;
				if (Regex.IsMatch(ex.StackTrace, @":line (\d+)$"))
				{
					if (Regex.Match(ex.StackTrace, @":line (\d+)$").Index > 0)
					{
						tncounter = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.LastIndexOf(@":line ") + 6));
					}
				}
				if (dataFile != null)
				{
					dataFile.Close();
				}
				if (holdingsFile != null)
				{
					holdingsFile.Close();
				}
				loLdcommon.gcErrormessage = "Unable to connect to remote destination.\nPlease contact your administrator.\nSYSERR-" + ex.Message + Environment.NewLine + "MethodName : " + System.Reflection.MethodBase.GetCurrentMethod().Name + "\r\nLine : " + tncounter;
				// lcSQL holds the last SQL text built before the failure, and it is logged
				// together with the stack trace and the message.
				loLdcommon.WriteToErrorLog("000", ex.StackTrace, loLdcommon.gcErrormessage, tcFirmfilter, "TTTE", lcSQL);
				if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
				{
					loLdcommon.gcConn.Close();
				}
				return;
			}
		}
    }
}
