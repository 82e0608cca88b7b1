/*
 * Turns a payin XML file into a comma-separated upload file and passes it to CopyFiletoServer. The
 * method first checks the process bitness and that the connection is open. It then maps the
 * trimmed source name to a segment number and confirms the settlement through
 * loAldeRia.getSettlementmaster. Next it reads the XML into a DataTable and, for each row whose
 * Segment is 0, writes two lines built from the row, a scripdetails lookup and the resolved
 * depository fields. Status goes back through loLdcommon.gcErrormessage, and the shared connection
 * is closed on most exits.
 */
using System;
using System.Data;
using System.IO;
using System.Data.OleDb;
using System.Globalization;
using Microsoft.VisualBasic;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Security.Cryptography;

namespace DematInsertion
{
    public partial class DematInsert
    {
        /// <summary>
        /// Returns the table read from the payin XML when the file is written and copied, and null
        /// otherwise. On success gcErrormessage holds "OK--Count--" plus the row count; on failure
        /// it holds the reason. The caller must open loLdcommon.gcConn beforehand, because this
        /// method only ever closes it.
        /// </summary>
        public DataTable SavePayinupload(int tnDatasessionid, string tcSource, Ldcommon.ldclasslibrary loLdcommon, string tcFileDirectory, string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcDepository, DateTime tdTransactiondate,string tcPayinxmlfile,string tcFilepath,int tnHoldalwaysclear, Ldcommon.ldclasslibrary loAldeRia,DateTime tdPayoutdate,DateTime tdDeliveryoutdate,string tcBentopooldelete)
        {
            // Rejects only one combination: a 32-bit process on a 64-bit OS. A 32-bit OS, or a
            // 64-bit process, passes straight through.
            if (Environment.Is64BitOperatingSystem == true)
            {
                if (Environment.Is64BitProcess == false)
                {
                    loLdcommon.gcErrormessage = "32 bit library will not work in 64 bit policy,Please uninstall typical 64 bit and install custom 32 bit --->3.3.9.1";
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    return null;
                }
            }
            // No attempt is made to open the connection here, so an unopened connection ends the
            // call before any file or query work starts.
            if (loLdcommon.gcConn.State != ConnectionState.Open)
            {
                loLdcommon.gcErrormessage = "Connection State is Closed";
                return null;
            }



            // Declared outside the try block so the catch block can still close a writer that was
            // opened before the exception.
            System.IO.StreamWriter streamWriter = default(System.IO.StreamWriter);
            DataTable dt = new DataTable();
            DataTable dtSettlement= new DataTable();
            DataTable dtSeldemat= new DataTable();
            
            string lcSql = string.Empty;
            // Starts at -1 and is set to 0 inside the try block. The switch below overwrites it
            // for every accepted source, and the value is written into both output lines.
            var segment = -1;
            int transType =0;

           
            try
            {
                //Begin ASE validation
                segment = 0;
                string tcSourceAse = tcSource.Trim();
                // The match is exact and case-sensitive after trimming. "NSDLPOOL" gives 9,
                // "TRUSTLINE" gives 3, and the three KARVY/CDSL combinations all give 5. A name
                // such as "cdsl" falls to the default branch and returns null.
                switch (tcSourceAse)
                {
                    case "CDSL":
                        segment = 11;

                        break;
                    case "NSDL":
                    case "KARVY":
                        segment = 2;
                        break;
                    case "HDFC":
                        segment = 4;
                        break;
                    case "NSDLPOOL":
                        segment = 9;
                        break;
                    case "TRUSTLINE":
                        segment = 3;
                        break;
                    case "KARVYCDSL":
                    case "KARVYNSDL":
                        segment = 5;
                        break;
                    case "CDSLKARVY":
                        segment = 5;
                        break;
                    case "SMCPOOLCDSL":
                        segment = 10;
                        break;
                    default:
                        
                        loLdcommon.gcErrormessage = "Invalid Source for Banasia Party";
                        return null;                
                }
                //End ASE Validation
                                            


                transType = 10;

                
                int lnDatasessionid = tnDatasessionid;
                int lntransType = transType;
                string lcExcode = tcExchangecode;
                string lcBkcode = tcBooktypecode;
                int lnSettl = tnSettlement;
                DateTime ldTrdate = tdTransactiondate;
                // getSettlementmaster reports through loLdcommon.gcErrormessage, so the check
                // below reads that message rather than the returned table.
                dtSettlement = loAldeRia.getSettlementmaster(lnDatasessionid,lntransType,lcExcode,lcBkcode,lnSettl,ldTrdate,loLdcommon);


                // Any message not starting with "OK" aborts the call. A message shorter than two
                // characters makes Substring throw, and control then passes to the catch block.
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    return null;
                }
                if (dtSettlement.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "Enter Valid Settlement";
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    return null;
                }


                // Checked before ReadXml so that a missing file gives a readable message instead
                // of an exception.
                if (!File.Exists(tcPayinxmlfile))
                {
                    loLdcommon.gcErrormessage = "Invalid Payin XML filename " + tcPayinxmlfile + ". Kindly contact Landmark";
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    return null;

                }


                // ReadXml infers the columns from the file. Every column named in the loop below
                // must be present, or the row lookup throws and the catch block runs.
                dt.ReadXml(tcPayinxmlfile);


               

                //Create file for XML to text
                string lcOutputFilePath;
                // A blank path falls back to the temp folder. A supplied path is joined to the
                // file name by plain concatenation, so it needs its own trailing separator:
                // "C:\out" would give "C:\outPayin_...".
                if (tcFilepath.Trim() == "")
                { lcOutputFilePath = System.IO.Path.GetTempPath(); }
                else
                { lcOutputFilePath = tcFilepath.Trim(); }

                // The name is built from exchange, book type, user id and the current day in
                // yyyyMMdd form, for example Payin_X_Y_U1_<yyyyMMdd>.ldp. A second run with the
                // same values on the same day reuses this name.
                string lcDematUploadFileout = lcOutputFilePath + "Payin_" + tcExchangecode.Trim() + "_" + tcBooktypecode.Trim() + "_" + loLdcommon.gcUserid.Trim() + "_" + System.DateTime.Now.ToString("yyyyMMdd") +".ldp";

                // StreamWriter(string) overwrites an existing file, so a repeat run on the same
                // day replaces the earlier output.
                streamWriter = new System.IO.StreamWriter(lcDematUploadFileout);


                // Only rows with Segment 0 produce output, and each one writes exactly two lines.
                // Other rows are skipped here but still counted in the final OK message.
                for (int i = 0; i <= dt.Rows.Count - 1; i++)
                {
                    //Buy
                    if (Convert.ToInt32(dt.Rows[i]["Segment"]) == 0)
                    {
                        dtSeldemat.Clear();
                        // The scrip is looked up by the row's ScripName. Rows[0] throws when no
                        // scripdetails row matches, so an unknown scrip ends the whole upload
                        // through the catch block.
                        lcSql = "select * from scripdetails where [Scrip]=:scrip";
                        loLdcommon.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcSql, loLdcommon.gcConn);
                        loLdcommon.moDataadapter.SelectCommand.Parameters.Add(new Oracle.ManagedDataAccess.Client.OracleParameter("scrip", Convert.ToString(dt.Rows[i]["ScripName"])));
                        loLdcommon.moDataadapter.Fill(dtSeldemat);
                        // The looked-up isin value must convert to a 64-bit integer, or the call
                        // fails.
                        long tranno = Convert.ToInt64(dtSeldemat.Rows[0]["isin"]);


                        // Formatting to yyyy-MM-dd and parsing back drops the time of day. mydate
                        // and myduedate both come from SettlementDate, so they always hold the
                        // same date.
                        DateTime tnsettDate = Convert.ToDateTime(dt.Rows[i]["SettlementDate"]);
                        string my1 = tnsettDate.ToString("yyyy-MM-dd");
                        var mydate = DateTime.ParseExact(my1, "yyyy-MM-dd", new CultureInfo("en-US"));

                        DateTime tnDuedate = Convert.ToDateTime(dt.Rows[i]["SettlementDate"]);
                        string my2 = tnDuedate.ToString("yyyy-MM-dd");
                        DateTime myduedate = DateTime.ParseExact(my2, "yyyy-MM-dd", new CultureInfo("en-US"));



                        string strDpName = "";
                        string strDpid="";
                        string strPid="";

                        // The row's own DP fields are used when the hold flag is set and bpId is
                        // 0. The flag counts as set if the parameter is 1 or the row's
                        // HoldAlwaysClear is "1" or "Y". Otherwise bpname, bpid and matcher are
                        // used. For example, a parameter of 0, a row flag of "Y" and a bpId of 0
                        // pick DPName, DPId and PId.
                        if ((tnHoldalwaysclear == 1 || Convert.ToString(dt.Rows[i]["HoldAlwaysClear"]) == "1" || Convert.ToString(dt.Rows[i]["HoldAlwaysClear"]) == "Y") && Convert.ToDouble(dt.Rows[i]["bpId"]) == 0)
                        {
                            strDpName = Convert.ToString(dt.Rows[i]["DPName"]);
                            strDpid = Convert.ToString(dt.Rows[i]["DPId"]);
                            strPid = Convert.ToString(dt.Rows[i]["PId"]);
                        }
                        else
                        {
                            strDpName = Convert.ToString(dt.Rows[i]["bpname"]);
                            strDpid  = Convert.ToString(dt.Rows[i]["bpid"]);
                            strPid = Convert.ToString(dt.Rows[i]["matcher"]);
                        }

                        // The defaults apply whenever a depository name was found: flag "P" with
                        // the payout date.
                        string value1 = "P";
                        DateTime valuePdt7 = tdPayoutdate;

                        // With no DP name, the flag becomes "D" when Segment and TransType differ.
                        // A "P" flag replaces the Pid with "DP" for segments 3, 5, 9 and 10, and
                        // with "FD" for the rest; for example, "CDSL" (11) gives "FD". A "D" flag
                        // keeps the Pid chosen above. In both cases the delivery-out date replaces
                        // the payout date.
                        if (string.IsNullOrEmpty(strDpName))
                        {
                            if (Convert.ToString(dt.Rows[i]["Segment"]) != Convert.ToString(dt.Rows[i]["TransType"]))
                            {
                                value1 = "D";

                            }
                            if (value1 == "P")
                            {
                                switch (segment)
                                {
                                    case 3:
                                    case 5:
                                    case 10:
                                    case 9:
                                        strPid = "DP";
                                        break;
                                    default:
                                        strPid = "FD";
                                        break;
                                }
                            }
                            valuePdt7 = tdDeliveryoutdate;
                        }
                       
                        
                        // The first line has 20 values, each followed by a comma, so the line ends
                        // with a trailing comma. The values run: beneficiary account twice,
                        // quantity, scrip isin, branch code, settlement date, then the XML fields,
                        // segment, settlement number and file number.
                        var element0 = Convert.ToString(dt.Rows[i]["BeneficiaryAccno"]);
                        var element1 = ",";

                        var element2 = Convert.ToString(dt.Rows[i]["BeneficiaryAccno"]);

                        var element3 = ",";

                        var element4 = Convert.ToInt32(dt.Rows[i]["Qty"]);
                        

                        var element5 = ",";

                        // In this first line the isin column reuses the Int64 value read above.
                        var element6 = Convert.ToString(tranno);

                        var element7 = ",";

                        // Branchcd goes through Int32 before becoming text, so a non-numeric value
                        // throws.
                        var element8 = Convert.ToString(Convert.ToInt32(dtSeldemat.Rows[0]["Branchcd"]));


                        var element9 = ",";

                        var element10 = mydate.ToString("yyyy-MM-dd");

                        var element11 = ",";

                        var element12 = Convert.ToString(dt.Rows[i]["CorpAcNo"]);

                        var element13 = ",";

                        var element14 = Convert.ToString(dt.Rows[i]["MktType"]);

                        var element15 = ",";

                        var element16 = Convert.ToString(dt.Rows[i]["PTMark"]);

                        var element17 = ",";

                        var element18 = Convert.ToString(dt.Rows[i]["RefExchtransno"]);

                        var element19 = ",";



                        var element20 = Convert.ToString(dt.Rows[i]["MarketRate"]);

                        var element21 = ",";

                        var element22 = Convert.ToString(dt.Rows[i]["DeliveryDate"]);

                        var element23 = ",";

                        var element24 = Convert.ToString(dt.Rows[i]["ClearingCode"]);

                        var element25 = ",";

                        var element26 = myduedate.ToString("yyyy-MM-dd");

                        var element27 = ",";

                        var element28 = Convert.ToString(dt.Rows[i]["BenAcType"]);

                        var element29 = ",";
                        
                        var element30 = strPid;
                        
                        var element31= ",";

                        // The segment written here is the number from the source switch, not the
                        // row's Segment column.
                        var element32 = Convert.ToString(segment);

                        var element33 = ",";

                        var element34 = Convert.ToString(dt.Rows[i]["ExchgTransno"]);


                        var element35 = ",";

                        var element36 = Convert.ToString(dt.Rows[i]["settlementno"]);

                        var element37 = ",";

                        var element38 = Convert.ToString(dt.Rows[i]["fileno"]);

                        var element39 = ",";




                        var strTempBuy = element0 + element1 + element2 + element3 + element4 + element5 + element6 + element7 + element8 + element9 + element10 +
                             element11 + element12 + element13 + element14 + element15 + element16 + element17 + element18 + element19 + element20 + element21 +
                             element22 + element23 + element24 + element25 + element26 + element27 + element28 + element29 + element30 + element31 +
                             element32 + element33 + element34 + element35 + element36 + element37 + element38 + element39;


                        streamWriter.WriteLine(strTempBuy);

                        // The same query runs again for the same scrip, and Clear empties the
                        // table first. Without Clear, Fill would add rows while Rows[0] still read
                        // the first result.
                        dtSeldemat.Clear();

                        lcSql = "select * from scripdetails where [Scrip]=:scrip";
                        loLdcommon.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcSql, loLdcommon.gcConn);
                        loLdcommon.moDataadapter.SelectCommand.Parameters.Add(new Oracle.ManagedDataAccess.Client.OracleParameter("scrip", Convert.ToString(dt.Rows[i]["ScripName"])));
                        loLdcommon.moDataadapter.Fill(dtSeldemat);

                        // The second line has 21 values and also ends with a comma. Compared with
                        // the first line, it puts TransType where MktType was and adds the DP id,
                        // DP name, P/D flag and chosen date. It also swaps the positions of
                        // segment and exchange transaction number, and adds the XML ISIN before
                        // the file number.
                        var elementA100 = Convert.ToString(dt.Rows[i]["BeneficiaryAccno"]);



                        var elementA101 = ",";


                        var elementA102 = Convert.ToString(dt.Rows[i]["BeneficiaryAccno"]);

                        var elementA103 = ",";


                        var elementA104 = Convert.ToInt32(dt.Rows[i]["Qty"]);


                        var elementA105 = ",";


                        // Reuses the isin read during the first lookup, not the one just refilled.
                        var elementA106 = Convert.ToString(tranno);

                        var elementA107 = ",";


                        var elementA108 = Convert.ToString(Convert.ToInt32(dtSeldemat.Rows[0]["Branchcd"]));


                        var elementA109 = ",";

                        var elementA110 = mydate.ToString("yyyy-MM-dd");

                        var elementA111 = ",";

                        var elementA112 = Convert.ToString(dt.Rows[i]["CorpAcNo"]);

                        var elementA113 = ",";

                        var elementA114 = Convert.ToString(dt.Rows[i]["TransType"]);

                        var elementA115 = ",";

                        var elementA116 = Convert.ToString(dt.Rows[i]["PTMark"]);

                        var elementA117 = ",";

                        var elementA118 = Convert.ToString(dt.Rows[i]["RefExchtransno"]);
                        var elementA119 = ",";

                        var elementA120 = strDpid;

                        var elementA121 = ",";

                        var elementA122 = strDpName;

                        var elementA123 = ",";

                        var elementA124 = value1;
                        var elementA125 = ",";

                        var elementA126 = valuePdt7.ToString("yyyy-MM-dd");

                        var elementA127 = ",";

                        var elementA128 = Convert.ToString(dt.Rows[i]["BenAcType"]);

                        var elementA129 = ",";

                        var elementA130 = strPid;


                        var elementA131 = ",";

                        var elementA132 = Convert.ToString(dt.Rows[i]["ExchgTransno"]);

                        var elementA133 = ",";

                        var elementA134 = Convert.ToString(segment);

                        var elementA135 = ",";

                        var elementA136 = Convert.ToString(dt.Rows[i]["settlementno"]);

                        var elementA137 = ",";

                        var elementA138 = Convert.ToString(dt.Rows[i]["ISIN"]);

                        var elementA139 = ",";

                        var elementA140 = Convert.ToString(dt.Rows[i]["fileno"]);

                        var elementA141 = ",";


                        var tempbuyoff = elementA100 + elementA101 + elementA102 + elementA103 + elementA104 + elementA105 + elementA106 + elementA107 + elementA108 + elementA109 + elementA110 + elementA111 + elementA112 + elementA113 + elementA114 + elementA115 + elementA116 + elementA117 + elementA118
                              + elementA119 + elementA120 + elementA121 + elementA122 + elementA123 + elementA124 + elementA125 + elementA126 + elementA127 + elementA128 + elementA129 + elementA130 + elementA131 + elementA132 + elementA133 + elementA134 + elementA135 + elementA136 + elementA137 +
                              elementA138 + elementA139 + elementA140 + elementA141;

                        streamWriter.WriteLine(tempbuyoff);

                    }
                    
             

                }

                // The writer is closed before the copy so the file is flushed and released for
                // CopyFiletoServer.
                streamWriter.Close();

                // A false result aborts the call after the file has already been written locally.
                bool match = CopyFiletoServer(lcDematUploadFileout, loLdcommon, 1, tcBentopooldelete);
                if (!match)
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    return null;

                }
                // The count is every row in the XML, not the lines written. For example, 5 rows
                // with 3 at Segment 0 report "OK--Count--5" for a file of 6 lines.
                loLdcommon.gcErrormessage = "OK--Count--" + Convert.ToInt32(dt.Rows.Count);
             

             


                if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }


                return dt ;

            }
            catch (Exception ex)//To identify from which line exception was thrown
            {
                // Stays 0 when the stack trace carries no line information.
                int ExceptionLineNumber = 0;
                
                if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, @":line \d+$"))
                {
                    var match = System.Text.RegularExpressions.Regex.Match(ex.StackTrace, @":line \d+$");
                        
                    if (match.Index > 0)
                    {
                        var lineNumberText = match.Value.Substring(6);
                        ExceptionLineNumber = Convert.ToInt32(lineNumberText);
                    }
                }
                // The "001||" prefix and the missing "OK" mark this as a failure for callers that
                // test the first characters.
                loLdcommon.gcErrormessage = "001||DematInsertion.SavePayinupload() " + ex.Message + Environment.NewLine + " ||  MethodName : " + MethodBase.GetCurrentMethod().Name + "||Line Number : " + ExceptionLineNumber;
                // lcSql holds the last query built, or an empty string if the failure came before
                // any query.
                loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, lcSql);
                // Closing again after the close before the copy is harmless, because a closed
                // StreamWriter ignores a second Close.
                if (streamWriter is object)
                    streamWriter.Close();
                if (loLdcommon.gcConn.State == ConnectionState.Open ) { loLdcommon.gcConn.Close(); }              
                return null;

            }
            
            


        }






    }

}
