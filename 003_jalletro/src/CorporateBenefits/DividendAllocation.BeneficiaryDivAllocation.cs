/*
 * Builds the per-client dividend allocation for one firm as a DataTable. An Oracle query joins
 * shareholding, bank and income-rate rows and prices each client's quantity at the rate per share.
 * When tnAngleselection is 1, it first loads client codes, e-client ids and quantities from an XML
 * file and writes them with an array-bound command in a transaction it commits. The query then
 * keeps only clients found in the selection header table. tlAllocateasperqty picks between two
 * query shapes. Every exit closes the shared connection in loldclasslibrary and leaves text in
 * gcErrormessage, a row count on success and an error otherwise; null means failure or no rows.
 */
using System;
using System.Data;
using System.IO;
using Oracle.ManagedDataAccess.Client;
using Ldcommon;
using System.Text.RegularExpressions;
using Microsoft.VisualBasic;
using System.Linq;
using Oracle.ManagedDataAccess.Types;

namespace CorporateBenefits
{
    public partial class DividendAllocation
    {
        /// <summary>
        /// tnRatepershare multiplies each SHARE_QTY, tnDebitqtyforDiv is added to every debit
        /// balance before entitlement is worked out, and tdTransactiondate selects the income-rate
        /// row whose effective range covers it. The connection in loldclasslibrary must already be
        /// open.
        /// </summary>
        public DataTable getBeneficiaryDivAllocation(ldclasslibrary loldclasslibrary, string tcScripcode, DateTime tdTransactiondate, double tnRatepershare, int tnDebitqtyforDiv,string tcXmlFilename, bool tlAllocateasperqty,int tnAngleselection)
        {
            DataTable loDatatable = new DataTable();
            DataTable xmltable = new DataTable();
                string lcsql = string.Empty;
                // The command is created from the shared connection before its state is checked,
                // and it is only executed on the angle-selection path.
                OracleCommand cmd = loldclasslibrary.gcConn.CreateCommand();
                // Stays null unless the angle-selection path begins a transaction; the catch block
                // tests it before rolling back.
                OracleTransaction transaction = null;
                // The three arrays run in parallel: index i of each holds the same XML row, which
                // the array-bound command needs.
                string[] clientcode;
                string[] eclientid;
                double[] shareqty;
                try
                {
                    // 1. Check if the DB connection is available.
                    if (loldclasslibrary.gcConn.State != ConnectionState.Open)
                    {
                        // Returns without closing, since the connection is not open.
                        loldclasslibrary.gcErrormessage = "Connection to database not present";
                        return null;
                    }

                    // 2. Check if the OS and application is 64-bit.
                    if (Environment.Is64BitOperatingSystem == true)
                    { if (Environment.Is64BitProcess == false) { loldclasslibrary.gcErrormessage = "Please install 64-bit version of Application"; if (loldclasslibrary.gcConn.State == ConnectionState.Open) { loldclasslibrary.gcConn.Close(); } return null; } }

                    // Angle selection: the client list to allocate comes from the XML file, and
                    // the later query joins against the header table this step writes.
                    if (tnAngleselection == 1)
                    {
                        // A null or empty file name stops here with a message rather than reaching
                        // ReadXml.
                        if (string.IsNullOrEmpty(tcXmlFilename))
                        {
                            loldclasslibrary.gcErrormessage = "The XML file is not available";
                            if (loldclasslibrary.gcConn.State == ConnectionState.Open) { loldclasslibrary.gcConn.Close(); }
                            return null;
                        }

                        // Checking existence first gives the caller a message naming the file
                        // instead of an exception from ReadXml.
                        if (!File.Exists(tcXmlFilename))
                        {
                            loldclasslibrary.gcErrormessage = "The XML File " + tcXmlFilename.Trim() + " does not exist";
                            if (loldclasslibrary.gcConn.State == ConnectionState.Open) { loldclasslibrary.gcConn.Close(); }
                            return null;
                        }

                        // Loads the file's rows into xmltable; a malformed file throws and ends in
                        // the catch block.
                        xmltable.ReadXml(tcXmlFilename);


                        // Arrays are sized to the row count, so an empty file gives empty arrays
                        // and an ArrayBindCount of 0.
                        clientcode = new string[xmltable.Rows.Count];
                        eclientid = new string[xmltable.Rows.Count];
                        shareqty = new double[xmltable.Rows.Count];

                        if (xmltable.Rows.Count > 0)
                        {
                            // The XML must have CLIENT_CODE, ECLIENT_ID and Share_qty columns; a
                            // missing column or a non-numeric Share_qty throws and is reported
                            // through the catch block.
                            for (int i = 0; i <= xmltable.Rows.Count - 1; i++)
                            {
                                clientcode[i] = Convert.ToString(xmltable.Rows[i]["CLIENT_CODE"]);
                                eclientid[i] = Convert.ToString(xmltable.Rows[i]["ECLIENT_ID"]);
                                shareqty[i] = Convert.ToDouble(xmltable.Rows[i]["Share_qty"]);
                            }
                        }

                        // The firm number is joined into the statement text, while the per-client
                        // values travel as bound array parameters.
                        cmd.CommandText = "update CSDProjectbo.tbl_Client_dividend_angle_Selection_hdr";
                        cmd.CommandText += " SET CURRENTPROCESS_ID=:CURRENTPROCESS_ID,";
                        cmd.CommandText += " WHERE FIRMNO =" + loldclasslibrary.gcFirmnumber + "";
                        cmd.CommandType = CommandType.Text;

                        // The transaction starts only after the XML is fully read, so a bad file
                        // never opens one.
                        transaction = loldclasslibrary.gcConn.BeginTransaction();
                        cmd.Transaction = transaction;

                        // BindByName matches parameters by name rather than position, and
                        // ArrayBindCount makes one execution run once per array element, each
                        // parameter giving the element at the same index; the loop above keeps all
                        // three arrays the same length.
                        cmd.BindByName = true;
                        cmd.ArrayBindCount = clientcode.Count();
                        cmd.Parameters.Clear();

                        // Client codes bind as fixed 10-character Char values.
                        OracleParameter clientcodearray = new OracleParameter("CLIENT_CODE", OracleDbType.Char, 10, ParameterDirection.Input);
                        clientcodearray.Value = clientcode;
                        cmd.Parameters.Add(clientcodearray);

                        OracleParameter eclientidarray = new OracleParameter("ECLIENT_ID", OracleDbType.Char, 10, ParameterDirection.Input);
                        eclientidarray.Value = eclientid;
                        cmd.Parameters.Add(eclientidarray);

                        OracleParameter shareqtyarray = new OracleParameter("Share_qty", OracleDbType.Double, 14, ParameterDirection.Input);
                        shareqtyarray.Value = shareqty;
                        cmd.Parameters.Add(shareqtyarray);

                        var returnvalue = cmd.ExecuteNonQuery();
                        // Committed before the SELECT runs, so the written selection stays in
                        // place even if the query below fails.
                        transaction.Commit();


                    }


                    // false: shareholding rows are split into 'I3' rows and the client's other
                    // rows; true: all record types are read in one pass.
                    if (tlAllocateasperqty == false)
                    {
                        lcsql = "SELECT RECORDTYPE, c.CLIENT_CODE, CLIENT_NAME, c.ECLIENT_ID, c.BOID, DEBIT_BALANCE_QTY, CREDIT_BALANCE_QTY,";
                        lcsql = lcsql + " ENTITLEMENT_QTY, SHARE_QTY, CATEG_CODE, CONTACT_NUMBERS, EMAIL, c.PAN_NO, ADDRESS1, ADDRESS2, ADDRESS3, CITY, PINCODE,";
                        lcsql = lcsql + " EXEMPTION_STATUS, EXEMPTION_FLAG, TIN_NO,";
                        // DIV_AMT pushes fractions up: for rate 1.1 and 3 shares, 3.3 has fraction
                        // .3, which lies between .001 and .4999, so .4999 is added and
                        // ROUND(3.7999) gives 4. With 4.5, the fraction .5 adds nothing and ROUND
                        // gives 5. A fraction under .001, as in 3.0005, rounds down to 3. The rate
                        // is written with InvariantCulture so the SQL always gets a '.' decimal
                        // point.
                        lcsql = lcsql + " Round(((" + tnRatepershare.ToString(System.Globalization.CultureInfo.InvariantCulture) + "*SHARE_QTY)+(case when MOD((" + tnRatepershare.ToString(System.Globalization.CultureInfo.InvariantCulture) + "*SHARE_QTY), 1) BETWEEN .001 And .4999 then .4999 else 0 end))) AS DIV_AMT,";
                        lcsql = lcsql + " 0 AS INTEREST_AMT, 0 AS NET_IT_AMT, 0 AS CESS_AMT, 0 AS HEDUCATION_CESS_AMT,";
                        lcsql = lcsql + " 0 AS SECONDARY_HCESS_AMT, 0 AS SURCHARGE_AMT, 0 AS TAXONEXEMPTSURCHG_AMT,";
                        // All tax columns are literal zeros, so NET_DIV_AMT is the same expression
                        // as DIV_AMT.
                        lcsql = lcsql + " Round((" + tnRatepershare.ToString(System.Globalization.CultureInfo.InvariantCulture) + "*SHARE_QTY)+(case when MOD((" + tnRatepershare.ToString(System.Globalization.CultureInfo.InvariantCulture) + "*SHARE_QTY), 1) BETWEEN .001 And .4999 then .4999 else 0 end) ) AS NET_DIV_AMT, RATE AS TAX_RATE,";
                        lcsql = lcsql + " OTHERBANK_BANK_NAME, OTHERBANK_BRANCH, IFSC_CODE, MICR_CODE, OTHERBANK_CUSTOMER_ID,OTHERBANK_ACNO AS OTHERBANK_ACCOUNTNO, OTHERBANK_ACTYPE,";
                        lcsql = lcsql + " CSDBANK_BANK_NAME, CSDBANK_BRANCH_NAME, CSDBANKACCTNO AS CSDBANK_ACCOUNTNO, CSDBANK_ACTYPE,CSDBANK_CUSTOMER_ID,";
                        lcsql = lcsql + " PANREPLCONFIRMREF AS CONFIRMREFNO,'' AS mp_name, '' AS log_no,";
                        lcsql = lcsql + " '' AS NRI_ADD1, '' AS NRI_ADD2, '' AS NRI_ADD3, '' AS NRI_CITY, '' AS NRI_ZIP,";
                        // CURRENTPROCESS_ID exists only when the selection header is joined;
                        // otherwise a NULL column of that name keeps the result's column list the
                        // same.
                        lcsql = lcsql + " '' AS NRI_STATE, '' AS NRI_COUNTRY ,'' AS CONTRACTNO,'' AS TRANSACTIONTYPE_SLB_CF,'' AS BROKERCODE_SLB_COUNTER_PARTY," + (tnAngleselection == 1 ? "CURRENTPROCESS_ID" : "NULL AS CURRENTPROCESS_ID") + " from (";
                        // Ang1 takes the firm's 'I3' rows with GROUP_ID 0 and computes
                        // ENTITLEMENT_QTY. With credit 100, debit 20 and tnDebitqtyforDiv 10, it
                        // gives 100 - 30 = 70. With credit 10, debit 20 and 0, the difference -10
                        // is negative, so the sum 10 + 20 = 30 is taken.
                        lcsql = lcsql + "with Ang1 as (";
                        lcsql = lcsql + "SELECT a.RECORDTYPE, a.CLIENT_CODE, a.CLIENT_NAME, a.ECLIENT_ID, a.BOID, a.DEBIT_BALANCE_QTY,a.CREDIT_BALANCE_QTY, ";
                        lcsql = lcsql + "case when((a.CREDIT_BALANCE_QTY - (a.DEBIT_BALANCE_QTY + " + tnDebitqtyforDiv + ")) < 0) then ";
                        lcsql = lcsql + " (CREDIT_BALANCE_QTY + (DEBIT_BALANCE_QTY + " + tnDebitqtyforDiv + ")) ELSE (CREDIT_BALANCE_QTY - (DEBIT_BALANCE_QTY + " + tnDebitqtyforDiv + ")) END AS ENTITLEMENT_QTY,a.CATEG_CODE,a.CONTACT_NUMBERS,a.EMAIL, ";
                        lcsql = lcsql + " a.PAN_NO, a.ADDRESS1, a.ADDRESS2, a.ADDRESS3, a.CITY, a.PINCODE,a.EXEMPTION_STATUS,a.EXEMPTION_FLAG,a.TIN_NO ";
                        lcsql = lcsql + " FROM tbl_divangle_eclearingshareholding a ";
                        lcsql = lcsql + " WHERE a.GROUP_ID =0 AND a.Firmno = '" + loldclasslibrary.gcFirmnumber + "' AND a.RECORDTYPE = 'I3' ";
                        lcsql = lcsql + " Group By a.RECORDTYPE, a.CLIENT_CODE, a.CLIENT_NAME, a.ECLIENT_ID, a.BOID, a.DEBIT_BALANCE_QTY, a.CREDIT_BALANCE_QTY, a.CATEG_CODE, a.CONTACT_NUMBERS,a.EMAIL, a.PAN_NO, ";
                        lcsql = lcsql + " a.ADDRESS1, a.ADDRESS2, a.ADDRESS3, a.CITY, a.PINCODE, a.EXEMPTION_STATUS,a.EXEMPTION_FLAG,a.TIN_NO ";
                        // Ang2 joins each Ang1 client to the same client's non-'I3' rows and takes
                        // their ENTITLEMENT_QTY as SHARE_QTY. This is the quantity the dividend is
                        // priced on, while the entitlement is recomputed as ENTITLEMENT_QTY1.
                        lcsql = lcsql + "),Ang2 as (";
                        lcsql = lcsql + "SELECT c1.*,case when((a.CREDIT_BALANCE_QTY - (a.DEBIT_BALANCE_QTY+" + tnDebitqtyforDiv + ")) < 0) then(CREDIT_BALANCE_QTY + (DEBIT_BALANCE_QTY+" + tnDebitqtyforDiv + "))ELSE (CREDIT_BALANCE_QTY - (DEBIT_BALANCE_QTY+" + tnDebitqtyforDiv + ")) END AS ENTITLEMENT_QTY1, ";
                        lcsql = lcsql + " a.ENTITLEMENT_QTY AS SHARE_QTY, a.GROUP_ID, a.Firmno FROM Ang1 c1 ";
                        lcsql = lcsql + " INNER JOIN tbl_divangle_eclearingshareholding a ON a.CLIENT_CODE = c1.CLIENT_CODE AND a.GROUP_ID =0 AND a.Firmno = '" + loldclasslibrary.gcFirmnumber + "' AND a.RECORDTYPE <> 'I3' ";
                        lcsql = lcsql + " Group By c1.RECORDTYPE, c1.CLIENT_CODE, c1.CLIENT_NAME, c1.ECLIENT_ID, c1.BOID, c1.DEBIT_BALANCE_QTY, c1.CREDIT_BALANCE_QTY, c1.ENTITLEMENT_QTY, c1.CATEG_CODE, c1.CONTACT_NUMBERS,c1.EMAIL, c1.PAN_NO, c1.ADDRESS1, c1.ADDRESS2, c1.ADDRESS3, c1.CITY, c1.PINCODE, c1.EXEMPTION_STATUS,c1.EXEMPTION_FLAG,c1.TIN_NO,a.ENTITLEMENT_QTY,a.GROUP_ID,a.Firmno";
                        // Outer select of the CTE query, renaming ENTITLEMENT_QTY1 back to
                        // ENTITLEMENT_QTY and grouping away duplicate rows.
                        lcsql = lcsql + ") Select a.RECORDTYPE, a.CLIENT_CODE, a.CLIENT_NAME, a.ECLIENT_ID,a.BOID,a.DEBIT_BALANCE_QTY,a.CREDIT_BALANCE_QTY,ENTITLEMENT_QTY1 AS ENTITLEMENT_QTY,SHARE_QTY,a.CATEG_CODE,a.CONTACT_NUMBERS,a.EMAIL,a.PAN_NO, ";
                        lcsql = lcsql + " a.ADDRESS1, a.ADDRESS2, a.ADDRESS3, a.CITY, a.PINCODE, a.EXEMPTION_STATUS, a.EXEMPTION_FLAG,TIN_NO FROM  Ang2 a ";
                        lcsql = lcsql + " WHERE a.GROUP_ID =0 AND a.Firmno = '" + loldclasslibrary.gcFirmnumber + "' ";
                        lcsql = lcsql + " Group By a.RECORDTYPE, a.CLIENT_CODE, a.CLIENT_NAME, a.ECLIENT_ID, a.BOID, a.DEBIT_BALANCE_QTY, a.CREDIT_BALANCE_QTY, a.ENTITLEMENT_QTY,a.SHARE_QTY, a.CATEG_CODE, a.CONTACT_NUMBERS,a.EMAIL, a.PAN_NO, ";
                        lcsql = lcsql + " a.ADDRESS1, a.ADDRESS2, a.ADDRESS3, a.CITY, a.PINCODE, a.EXEMPTION_STATUS,a.EXEMPTION_FLAG,TIN_NO ";
                        lcsql = lcsql + " )c ";
                        // Left joins keep clients with no bank or rate row, leaving those columns
                        // null. A client with several distinct bank or rate rows appears once per
                        // combination.
                        lcsql = lcsql + " left join ";
                        lcsql = lcsql + " ( ";
                        lcsql = lcsql + "  Select CLIENT_CODE,ECLIENT_ID,BOID,MEMBERID AS PAN_NO,OTHERBANK_CUSTOMER_ID,OTHERBANK_ACNO,OTHERBANK_ACTYPE,IFSC_CODE,MICR_CODE,OTHERBANK_BANK_NAME,OTHERBANK_BRANCH ";
                        lcsql = lcsql + "  FROM tbl_divangle_eclearingbank where GROUP_ID =0 AND Firmno = '" + loldclasslibrary.gcFirmnumber + "' ";
                        lcsql = lcsql + "  Group By CLIENT_CODE,ECLIENT_ID,BOID,MEMBERID,OTHERBANK_CUSTOMER_ID,OTHERBANK_ACNO,OTHERBANK_ACTYPE,IFSC_CODE, ";
                        lcsql = lcsql + "  MICR_CODE, OTHERBANK_BANK_NAME, OTHERBANK_BRANCH";
                        lcsql = lcsql + " )b ";
                        lcsql = lcsql + " on c.CLIENT_CODE=b.CLIENT_CODE ";
                        lcsql = lcsql + " left join ";
                        lcsql = lcsql + " (";
                        lcsql = lcsql + " Select CLIENT_CODE,ECLIENT_ID,BOID,PANNO AS PAN_NO,PANREPLCONFIRMREF,CSDBANK_BANK_NAME,CSDBANK_BRANCH_NAME,CSDBANKACTYPE AS CSDBANK_ACTYPE,CSDBANKACCTNO,CSDBANK_CUSTOMER_ID, ";
                        // The date is formatted as year, abbreviated month name and day using the
                        // current culture, and Oracle compares that literal against Effective_from
                        // and Effective_To.
                        lcsql = lcsql + " INC_RATE AS RATE FROM CSDProjectbo.tbl_incrate_master where GROUP_ID = 0 AND Firmno = '" + loldclasslibrary.gcFirmnumber + "' and '" + tdTransactiondate.ToString("yyyy-MMM-dd") + "' between Effective_from and Effective_To ";
                        lcsql = lcsql + " Group By CLIENT_CODE,ECLIENT_ID,BOID,PANNO,PANREPLCONFIRMREF,CSDBANK_BANK_NAME,CSDBANK_BRANCH_NAME,CSDBANKACTYPE,CSDBANKACCTNO,CSDBANK_CUSTOMER_ID,INC_RATE ";
                        lcsql = lcsql + " )a on c.CLIENT_CODE=a.CLIENT_CODE  ";

                        if (tnAngleselection == 1)
                        {
                            // The inner join restricts the result to the client and e-client pairs
                            // stored in the selection header for this firm.
                            lcsql = lcsql + " inner join (Select CLIENT_CODE,ECLIENT_ID,Share_qty,CURRENTPROCESS_ID from CSDProjectbo.tbl_Client_dividend_angle_Selection_hdr where firmno = '" + loldclasslibrary.gcFirmnumber + "') e on  (c.CLIENT_CODE=e.CLIENT_CODE and c.ECLIENT_ID=e.ECLIENT_ID) ";

                        }
                        // Rows whose adjusted amount is not above zero are dropped, so zero or
                        // negative quantities never appear.
                        lcsql = lcsql + " WHERE ((case when MOD((" + tnRatepershare.ToString(System.Globalization.CultureInfo.InvariantCulture) + "*SHARE_QTY), 1) Between .001 And .4999 then .4999 else 0 end) + (" + tnRatepershare.ToString(System.Globalization.CultureInfo.InvariantCulture) + "*SHARE_QTY) > 0) ";
                        // The order by client, e-client and BOID gives callers a stable row order.
                        lcsql = lcsql + " order by c.CLIENT_CODE,c.ECLIENT_ID,c.BOID";
                    }
                    else
                    {
                        // Quantity-based shape: same priced columns plus an empty BOARD_NO, which
                        // the other shape does not return.
                        lcsql = "SELECT RECORDTYPE,c.CLIENT_CODE,CLIENT_NAME,c.ECLIENT_ID,c.BOID,DEBIT_BALANCE_QTY,CREDIT_BALANCE_QTY,";
                        lcsql = lcsql + " ENTITLEMENT_QTY,SHARE_QTY,CATEG_CODE,CONTACT_NUMBERS,EMAIL,c.PAN_NO,ADDRESS1,ADDRESS2,ADDRESS3,CITY,PINCODE,";
                        lcsql = lcsql + " EXEMPTION_STATUS,EXEMPTION_FLAG, TIN_NO,Round(((" + tnRatepershare.ToString(System.Globalization.CultureInfo.InvariantCulture) + "*SHARE_QTY)+(case when MOD((" + tnRatepershare.ToString(System.Globalization.CultureInfo.InvariantCulture) + "*SHARE_QTY), 1) BETWEEN .001 And .4999 then .4999 else 0 end))) AS DIV_AMT,";
                        lcsql = lcsql + " 0 AS INTEREST_AMT,0 AS NET_IT_AMT,0 AS CESS_AMT,0 AS HEDUCATION_CESS_AMT,";
                        lcsql = lcsql + " 0 AS SECONDARY_HCESS_AMT,0 AS SURCHARGE_AMT,0 AS TAXONEXEMPTSURCHG_AMT,";
                        lcsql = lcsql + " Round((" + tnRatepershare.ToString(System.Globalization.CultureInfo.InvariantCulture) + "*SHARE_QTY)+(case when MOD((" + tnRatepershare.ToString(System.Globalization.CultureInfo.InvariantCulture) + "*SHARE_QTY), 1) BETWEEN .001 And .4999 then .4999 else 0 end) ) AS NET_DIV_AMT,RATE AS TAX_RATE,";
                        lcsql = lcsql + " OTHERBANK_BANK_NAME,OTHERBANK_BRANCH,IFSC_CODE,MICR_CODE,OTHERBANK_CUSTOMER_ID,OTHERBANK_ACNO AS OTHERBANK_ACCOUNTNO,OTHERBANK_ACTYPE,";
                        lcsql = lcsql + " CSDBANK_BANK_NAME,CSDBANK_BRANCH_NAME,CSDBANKACCTNO AS CSDBANK_ACCOUNTNO,CSDBANK_ACTYPE,CSDBANK_CUSTOMER_ID,'' AS BOARD_NO,";
                        lcsql = lcsql + " PANREPLCONFIRMREF AS CONFIRMREFNO,'' AS mp_name,'' AS log_no,";
                        lcsql = lcsql + " '' AS NRI_ADD1,'' AS NRI_ADD2,'' AS NRI_ADD3,'' AS NRI_CITY,'' AS NRI_ZIP,";
                        lcsql = lcsql + " '' AS NRI_STATE,'' AS NRI_COUNTRY ,'' AS CONTRACTNO,'' AS TRANSACTIONTYPE_SLB_CF,'' AS BROKERCODE_SLB_COUNTER_PARTY," + (tnAngleselection == 1 ? "CURRENTPROCESS_ID" : "NULL AS CURRENTPROCESS_ID") + " FROM ";
                        // The computed ENTITLEMENT_QTY uses the same rule as the other shape,
                        // placed in front of the grouped shareholding columns taken through x.*.
                        lcsql = lcsql + "(Select case when((CREDIT_BALANCE_QTY-(DEBIT_BALANCE_QTY+" + tnDebitqtyforDiv + ")) < 0) then (CREDIT_BALANCE_QTY+(DEBIT_BALANCE_QTY+" + tnDebitqtyforDiv + "))ELSE (CREDIT_BALANCE_QTY-(DEBIT_BALANCE_QTY+" + tnDebitqtyforDiv + ")) END AS ENTITLEMENT_QTY,x.* FROM ";
                        lcsql = lcsql + "(SELECT a.RECORDTYPE, a.CLIENT_CODE, a.CLIENT_NAME, a.ECLIENT_ID, a.BOID, a.DEBIT_BALANCE_QTY, a.CREDIT_BALANCE_QTY, a.ENTITLEMENT_QTY, a.CATEG_CODE, a.CONTACT_NUMBERS,a.EMAIL, a.PAN_NO, ";
                        lcsql = lcsql + " a.ADDRESS1, a.ADDRESS2, a.ADDRESS3, a.CITY, a.PINCODE, a.EXEMPTION_STATUS,a.EXEMPTION_FLAG FROM tbl_divangle_eclearingshareholding a ";
                        lcsql = lcsql + " WHERE a.GROUP_ID = 0 AND a.Firmno = '" + loldclasslibrary.gcFirmnumber + "' ";
                        lcsql = lcsql + " group By a.RECORDTYPE, a.CLIENT_CODE, a.CLIENT_NAME, a.ECLIENT_ID, a.BOID, a.DEBIT_BALANCE_QTY, a.CREDIT_BALANCE_QTY, a.ENTITLEMENT_QTY, a.CATEG_CODE, ";
                        lcsql = lcsql + " a.CONTACT_NUMBERS,a.EMAIL, a.PAN_NO, a.ADDRESS1, a.ADDRESS2, a.ADDRESS3, a.CITY, a.PINCODE, a.EXEMPTION_STATUS,a.EXEMPTION_FLAG ";
                        lcsql = lcsql + ")x)c ";
                        lcsql = lcsql + "left join ";
                        lcsql = lcsql + "( ";
                        lcsql = lcsql + " Select CLIENT_CODE,ECLIENT_ID,BOID,MEMBERID AS PAN_NO,OTHERBANK_CUSTOMER_ID,OTHERBANK_ACNO,OTHERBANK_ACTYPE,IFSC_CODE,MICR_CODE,OTHERBANK_BANK_NAME,OTHERBANK_BRANCH  ";
                        lcsql = lcsql + " FROM tbl_divangle_eclearingbank where GROUP_ID = 0 AND Firmno = '" + loldclasslibrary.gcFirmnumber + "' ";
                        lcsql = lcsql + " Group By CLIENT_CODE,ECLIENT_ID,BOID,MEMBERID,OTHERBANK_CUSTOMER_ID,OTHERBANK_ACNO,OTHERBANK_ACTYPE,IFSC_CODE ";
                        lcsql = lcsql + ", MICR_CODE, OTHERBANK_BANK_NAME, OTHERBANK_BRANCH ";
                        lcsql = lcsql + ")b ";
                        lcsql = lcsql + "on c.CLIENT_CODE=b.CLIENT_CODE ";
                        lcsql = lcsql + "left join ";
                        lcsql = lcsql + "( ";
                        lcsql = lcsql + " Select CLIENT_CODE,ECLIENT_ID,BOID,PANNO AS PAN_NO,PANREPLCONFIRMREF,CSDBANK_BANK_NAME,CSDBANK_BRANCH_NAME,CSDBANKACTYPE AS CSDBANK_ACTYPE,CSDBANKACCTNO,CSDBANK_CUSTOMER_ID, ";
                        lcsql = lcsql + " INC_RATE AS RATE FROM CSDProjectbo.tbl_incrate_master where GROUP_ID = 0 AND Firmno = '" + loldclasslibrary.gcFirmnumber + "' and '" + tdTransactiondate.ToString("yyyy-MMM-dd") + "' between Effective_from and Effective_To ";
                        lcsql = lcsql + "Group By CLIENT_CODE,ECLIENT_ID,BOID,PANNO,PANREPLCONFIRMREF,CSDBANK_BANK_NAME,CSDBANK_BRANCH_NAME,CSDBANKACTYPE, ";
                        lcsql = lcsql + "CSDBANKACCTNO,CSDBANK_CUSTOMER_ID,INC_RATE ";
                        lcsql = lcsql + " )a on c.CLIENT_CODE=a.CLIENT_CODE ";

                        if (tnAngleselection == 1)
                        {
                            lcsql = lcsql + " inner join (Select CLIENT_CODE,ECLIENT_ID,Share_qty,CURRENTPROCESS_ID from CSDProjectbo.tbl_Client_dividend_angle_Selection_hdr where firmno = '" + loldclasslibrary.gcFirmnumber + "') e on  (c.CLIENT_CODE=e.CLIENT_CODE and c.ECLIENT_ID=e.ECLIENT_ID) ";
                        }
                        lcsql = lcsql + " WHERE ((CASE WHEN MOD((" + tnRatepershare.ToString(System.Globalization.CultureInfo.InvariantCulture) + "*SHARE_QTY), 1) BETWEEN .001 AND .4999 THEN .4999 ELSE 0 END) + (" + tnRatepershare.ToString(System.Globalization.CultureInfo.InvariantCulture) + "*SHARE_QTY)>0) ";
                        lcsql = lcsql + " ORDER BY c.CLIENT_CODE,c.ECLIENT_ID,c.BOID";
                       
                    }

                    // The adapter is stored on the session object, replacing any adapter left
                    // there by an earlier call.
                    loldclasslibrary.moDataadapter = new OracleDataAdapter(lcsql, loldclasslibrary.gcConn);
                    loldclasslibrary.moDataadapter.Fill(loDatatable);
                    // An empty result is reported as failure: null plus a message, with the
                    // connection closed.
                    if (loDatatable.Rows.Count == 0)
                    {
                        loldclasslibrary.gcErrormessage = "No Data found for the provided details";
                        if (loldclasslibrary.gcConn.State == ConnectionState.Open) { loldclasslibrary.gcConn.Close(); }
                        return null;
                    }

                    if (loldclasslibrary.gcConn.State == ConnectionState.Open) { loldclasslibrary.gcConn.Close(); }
                    // On success gcErrormessage carries a row-count message, so callers should not
                    // treat a non-empty message alone as an error.
                    loldclasslibrary.gcErrormessage = "Total number of " + loDatatable.Rows.Count.ToString();

                    return loDatatable;

                }
                catch (System.Exception excep)
                {
                    // Stays 0 when the stack trace has no line information.
                    int errLine = 0;
                    // Rollback runs only when a transaction was begun and still reports a
                    // connection.
                    if (transaction != null && transaction.Connection != null)
                    { transaction.Rollback(); }
                    if (Regex.IsMatch(excep.StackTrace, "line"))
                    {
                        if (Conversion.Val(Regex.Match(excep.StackTrace, "line").Index) > 0)
                        {
                            errLine = (int)Conversion.Val(Regex.Match(excep.StackTrace, @":line (\d+)").Groups[1].Value);
                        }
                    }
                    // The "(DA)" prefix and method name tag the message before it goes to the
                    // caller and the error log.
                    loldclasslibrary.gcErrormessage = "(DA) " + excep.Message + Environment.NewLine + " Method Name: " + System.Reflection.MethodBase.GetCurrentMethod().Name + "    Line: " + errLine;
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open) { loldclasslibrary.gcConn.Close(); }
                        // The log receives the method name, stack trace, message, firm, user id
                        // joined to login IP, and the SQL text built so far, which is empty if the
                        // failure came before the query was built.
                        loldclasslibrary.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, excep.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid + loldclasslibrary.gcLoginipaddress, lcsql);
                    // Every exception ends as null with the details in gcErrormessage; nothing is
                    // rethrown.
                    return null;
                }
        }
    }
}
