/*
 * Reads delivery rows from an XML file into a DataTable and turns them into one fixed-width text
 * file, with the layout chosen by tnTransnet and tcDepository. Before any file is written, it
 * loads the file log into tblFilename, requires rejection-log rows for the current user, makes
 * sure the target folder exists, and fetches exchange parameters through loAldeRia, whose status
 * comes back in gcErrormessage. Each path builds a file name from the settlement number, the
 * financial year and the group code, then composes one header line and one detail line per XML
 * row. The loldclasslibrary object is shared state: this method reads and overwrites its
 * connection, data adapter, user id, financial year and error message. Every failure exit closes
 * that connection if it is open.
 */
namespace DematInsertion
{
    using Ldcommon;
    using Oracle.ManagedDataAccess.Client;
    using System;
    using System.Data;
    using System.IO;
    public partial class DematInsert
    {
        /// <summary>
        /// Builds delivery instruction files from the rows of tcDpc9XmlFile. On success it returns
        /// an empty string. On any failure it returns null, leaves the reason in gcErrormessage and
        /// closes the shared connection if it is open. Each file it creates is added as a new row
        /// to tblFilename.
        /// </summary>
        public string ExportDematNotional(Ldcommon.ldclasslibrary loldclasslibrary ,  Ldcommon.ldclasslibrary loAldeRia, string tcFilepath, string tcDpc9XmlFile, System.DateTime tdExecutiondate, int tnDirectexport, int tnTransnet , int tnSettlementPocket , string tcDepository , string tcOperation , string tcExchangecode , int tnSettlement , string tcGroupCode , string tcDpCode , out DataTable tblFilename)
        {
            // One writer is shared by every branch, so the catch can close whichever file is open.
            StreamWriter loStream = null;
           
            // tblFilename is an out parameter, so it must be assigned before any return can
            // happen; the checks that follow return with it still null.
            tblFilename = null;

            string lcQuery;
            System.Data.DataTable ltblDpC9data, ltblGenfiledata;
            // lnTransno starts as the XML row count. The two depository branches later replace it
            // with their own fixed record count for the header.
            double lnTransno;
            string lcPath;
            string lcDirectory;
            bool lbResult;
            DataTable ltblExchParam;
            string lcExchbrokerid;
            int j;
            int lnSettlementno;
            double lnTqty;
            // Several of these strings are reused for different fields as the method goes on. For
            // example, lcFilenamebak holds the settlement text on two paths and the padded row
            // count on the third, and lcQty holds the header count before it holds each row's
            // quantity.
            string lcSetprappname, lcClisetacc, lcLclisetid, lcFirmid, lcExchid, lcEffecdt, lcStatus, lcNseqno, lcStatusdetail, lcIsettlno, lcSttlno, lcClientAcc, lcFilename, lcFilenamebak, lcFinyear, lcSegment, lcDpid, lcIsin, lcNseqnobak, lcTqtybak, lcQty;
           
            int lnRecordCount;
            DataRow drgen;
            int lnSerialno;

            int i;
            string lcbrokersettacc,lcDate;
            string lcIssuerregno;
            string lcMarketid;
            string lcErrorDet;
            string lcPlacid,lcMarkio,lcpdpid,larr;
            string cmd_text,larr1;
            string lcISIN, lcclicode, lcSerialno, lcissuerid, lcBROKER;
            // One try block covers the whole export. Any exception, including an index, column or
            // Substring failure caused by short or missing data, ends in the catch, which logs it
            // and returns null.
            try
            {
                // Only the third path reads a market id. The other paths never use this value.
                lcMarketid = string.Empty;

                // Check xmlpath exists or not
                bool xmlpathexitsorno = System.IO.File.Exists(tcDpc9XmlFile);

                // A missing file is reported here with its path. Otherwise ReadXml would throw,
                // and the failure would only surface through the generic catch message.
                if (xmlpathexitsorno == false)
                {
                    // The error text includes the full XML path, so the caller can show which file
                    // was not found.
                    loldclasslibrary.gcErrormessage = "Specified file path not found - " + tcDpc9XmlFile + ", Please contact support team";
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    // Null, rather than an empty string, is the failure signal the caller checks.
                    // No table or file has been touched yet.
                    return null;
                }
               
                // ReadXml infers the columns from the file. Later code reads columns such as ISIN,
                // SETTLPRAPPNAME, BENEFICIARYID, TRANSACTIONQUANTITY, DPID, ISSUER_ID and BROKER
                // by name, and an XML file without the column a path needs makes that read throw.
                ltblDpC9data = new DataTable();
               
                ////LoadXml
                ltblDpC9data.ReadXml(tcDpc9XmlFile);

                ////Validate data in datatable
                if (ltblDpC9data.Rows.Count == 0)
                {
                    // An XML file that parses but has no rows is treated as a failure, so no empty
                    // output file is ever produced.
                    loldclasslibrary.gcErrormessage = "No data found in xmldatatable, Please contact support team";

                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    return null;
                }
               
                // Before this line every early return leaves tblFilename null. After it, a failure
                // leaves it partly filled.
                tblFilename = new DataTable();
               
                // The query has no WHERE clause, so every row of LD_GENFILE_LOG is read. Its
                // column list also sets the schema of tblFilename, and new rows later fill only
                // column 0.
                cmd_text = "SELECT GENFILENO, GENFILENAME, EFFECDT, DPID, NO_FILES,MARKETID, ACTIVITY_TYPE,EXT_GEN_FILENO  FROM LDWEB.LD_GENFILE_LOG ";
               
                lcQuery = cmd_text;

                // moDataadapter is a field on the shared library object, so this replaces whatever
                // adapter was there before. DbDataAdapter.Fill opens a closed connection for the
                // call and closes it again afterwards, but leaves an already open connection open.
                loldclasslibrary.moDataadapter = new OracleDataAdapter(lcQuery, loldclasslibrary.gcConn);

                loldclasslibrary.moDataadapter.Fill(tblFilename);
                lcQuery = string.Empty;

                ltblGenfiledata = new DataTable();

                // lcQuery was cleared just above, so these appends start from empty and carry no
                // text over from the log query.
                lcQuery = lcQuery + "SELECT DPID DPID,COUNT(*) RECCOUNT ";
                lcQuery = lcQuery + "FROM LDWEB.LD_TRAN_DEMATREJ_LOG ";
                lcQuery = lcQuery + "WHERE USERID=:USERID ";
                // Grouping by both DPID and ACTIVITY_TYPE gives one row per pair, so the same DPID
                // can appear in several rows. Later reads use only the first row, and no ORDER BY
                // fixes which row comes first.
                lcQuery = lcQuery + "GROUP BY DPID , ACTIVITY_TYPE ";
                loldclasslibrary.moDataadapter = new OracleDataAdapter(lcQuery, loldclasslibrary.gcConn);
                // The user id is bound as a parameter and trimmed to match the stored value.
                loldclasslibrary.moDataadapter.SelectCommand.Parameters.Add(new OracleParameter("USERID", loldclasslibrary.gcUserid.Trim()));

                // Only the row count and the first row's columns are read from this table later
                // on.
                loldclasslibrary.moDataadapter.Fill(ltblGenfiledata);

                // The rejection log must hold rows for the current user. Its first row also
                // supplies MARKETID and DPID later on.
                if (ltblGenfiledata.Rows.Count == 0)
                {
                    loldclasslibrary.gcErrormessage = "No data found in ld_tran_dematrej_log table, Please Contact Support Team";
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    // Nothing has been written to disk at this point. tblFilename already holds
                    // the log rows that were read.
                    return null;
                }
                // The count is at least 1 here, because an empty XML table has already returned.
                lnTransno = ltblDpC9data.Rows.Count;
               
                lcPath = string.Empty;
                   
                    //// validate the filepath
                    if (string.IsNullOrWhiteSpace(tcFilepath))
                    {
                        // A blank folder falls back to the user's temp path.
                        lcPath = System.IO.Path.GetTempPath();	
                    }
                    else
                    {
                        // Surrounding spaces are trimmed before the folder is created and used as
                        // the file prefix.
                        lcPath = tcFilepath.Trim();	
                    }  
                    // Create the folder if not exists
                    lbResult = loldclasslibrary.Createdirectory(lcPath);

                    // Createdirectory reports failure through a boolean instead of throwing, so
                    // the path text can be put into the message.
                    if (lbResult == false)
                    {
                        loldclasslibrary.gcErrormessage = "Specified directory path not found - " + lcPath + ", Please Contact Support Team";
                        if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                        {
                            loldclasslibrary.gcConn.Close();
                        }
                        return null;
                    }
                    // The folder is kept in lcDirectory because lcPath is reused below for the
                    // settlement part of the file name.
                    lcDirectory = lcPath;
                    ltblExchParam = new DataTable();
                   
                    // The call passes a fixed depository text together with the caller's exchange
                    // and operation codes. Only BROKER_ID from the first returned row is used
                    // later.
                    ltblExchParam = loAldeRia.getExchangeparameter(1, 0, "", "", "NSDL", "", tcExchangecode, tcOperation, loldclasslibrary);
                    // This depends on getExchangeparameter leaving gcErrormessage starting with
                    // "OK" on success. A message shorter than 2 characters makes Substring throw,
                    // and the catch then returns null.
                    if (loldclasslibrary.gcErrormessage.Substring(0, 2) != "OK")
                    {

                        // gcErrormessage is not rewritten on this exit, so the caller sees
                        // whatever text the lookup left there.
                        if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                        {
                            loldclasslibrary.gcConn.Close();
                        }
                        return null;
                    }
                    lcExchbrokerid = string.Empty;
                   
                    // Every working field is reset to zero or empty, so each path starts from
                    // known values. Any field a path never assigns is written as empty text.
                    j = 0;
                    lnSettlementno = 0;
                    lnTqty = 0;
                    lcSetprappname = string.Empty;
                    lcClisetacc = string.Empty;
                    lcLclisetid = string.Empty;
                    lcFirmid = string.Empty;
                    lcExchid = string.Empty;
                    lcEffecdt = string.Empty;
                    lcStatus = string.Empty;
                    lcNseqno = string.Empty;
                    lcStatusdetail = string.Empty;
                    lcIsettlno = string.Empty;
                    lcSttlno = string.Empty;
                    lcClientAcc = string.Empty;
                    lcFilename = string.Empty;
                    lcFilenamebak = string.Empty;
                    lcFinyear = string.Empty;
                    lcSegment = string.Empty;
                    lcDpid = string.Empty;
                    lcIsin = string.Empty;
                    lcNseqnobak = string.Empty;
                    lcTqtybak = string.Empty;
                    lcQty = string.Empty;
                    lcPlacid = string.Empty;
                    lcMarkio = string.Empty;
                    lcpdpid = string.Empty;
                    lcErrorDet = string.Empty;
                    lcISIN = string.Empty;
                    lcIssuerregno = string.Empty;
                    lcissuerid = string.Empty;
                   
                    larr = string.Empty;
                    larr1 = string.Empty;

                    // At least one exchange parameter row is needed. An empty table throws here,
                    // and the catch handles it.
                    lcExchbrokerid = ltblExchParam.Rows[0]["BROKER_ID"].ToString().Trim();
                    // The ISIN, name and beneficiary id from the first XML row are reused on every
                    // detail line in the CDSL branch.
                    lcIsin = ltblDpC9data.Rows[0]["ISIN"].ToString().Trim();
                    lcSetprappname = ltblDpC9data.Rows[0]["SETTLPRAPPNAME"].ToString().Trim();
                    // The beneficiary id from row 0 is used only by the first depository branch.
                    // The later branches read it per row.
                    lcclicode = ltblDpC9data.Rows[0]["BENEFICIARYID"].ToString().Trim();
                    
                    // The depository is matched on its exact text. Any other value creates no
                    // file, yet the method still returns an empty string as if it succeeded.
                    if (tnTransnet == 1)
                    {
                        // A tnTransnet of 1 chooses between the two depository layouts. Any other
                        // value takes the third path, which uses the ".T00" extension.
                        if (tcDepository == "CDSL")
                        {
                            // Whenever there is at least one XML row, this loop always leaves
                            // lnTransno at 75, whatever the row count. The header count field is
                            // then "00000075" at line 284.
                            if (lnTransno != 0)
                            {
                                lnTransno = 0;

                            do
                            {
                                lnTransno = lnTransno + 1;
                              } while (lnTransno < 75);
                            
                            }
                            // This test trims tcOperation, but the per-row switches below match it
                            // untrimmed. An operation given with spaces therefore gets the "F"
                            // style file name but default-style row fields.
                            if (tcOperation.Trim() == "F")
                            {
                                // The digit count of the settlement number picks the layout. Six
                                // or more digits drop the second year part, and fewer digits keep
                                // both year parts.
                                if (tnSettlement.ToString().Trim().Length >= 6)
                                {
                                    // For settlement numbers of six or more digits, only the last
                                    // four digits are kept. For example, 2024137 gives 4137.
                                    // PadLeft(3) cannot shorten it, so lcPath becomes
                                    // financial-year characters 2-3 plus "4137".
                                    lnSettlementno = System.Convert.ToInt32(System.Convert.ToInt32(tnSettlement).ToString().Substring(System.Convert.ToInt32(tnSettlement).ToString().Length-4));
                                    // j equals lnSettlementno. The padding matters only when the
                                    // last four digits, read as a number, fall below 100. For
                                    // example, 1000045 gives "0045", then 45, then "045".
                                    j = System.Convert.ToInt32(lnSettlementno);
                                    lcPath = loldclasslibrary.gcFinancialyear.Substring(2, 2) + j.ToString().PadLeft(3, '0');
                                }
                                else
                                {
                                    // Shorter settlement numbers use financial-year characters
                                    // 2-3, then its last two characters, then the settlement
                                    // padded to 3. For example, "20242025" and 12 give "2425012".
                                    // gcFinancialyear must have at least 4 characters, or
                                    // Substring throws and the catch returns null.
                                    lcPath = loldclasslibrary.gcFinancialyear.Substring(2, 2) + loldclasslibrary.gcFinancialyear.Substring(loldclasslibrary.gcFinancialyear.Length-2) + tnSettlement.ToString().PadLeft(3, '0');
                                }
                                 // The full settlement number is kept here for the header line,
                                 // separately from the shortened form in lcPath.
                                 lcFilenamebak = System.Convert.ToString(tnSettlement).Trim();
                                lcFilename = "D";
                                // Groups are matched as exact text. "001", "003" and any unknown
                                // group share the letter "N", while "002", "004", "005" and "006"
                                // each get their own letter.
                                switch (tcGroupCode)
                                {
                                    case "001":
                                        // lcFilename appears on both sides of the assignment, so
                                        // the leading "D" is repeated at the end. For example, "D"
                                        // + "N" + "2425012" + "D" gives "DN2425012D".
                                        lcFilename = lcFilename + "N" + lcPath + lcFilename;
                                        break;
                                    case "002":
                                        lcFilename = lcFilename + "d" + lcPath + lcFilename;
                                        break;
                                    case "003":
                                        lcFilename = lcFilename + "N" + lcPath + lcFilename;
                                        break;
                                    case "004":
                                        lcFilename = lcFilename + "z" + lcPath + lcFilename;
                                        break;
                                    case "005":
                                        lcFilename = lcFilename + "h" + lcPath + lcFilename;
                                        break;
                                    case "006":
                                        lcFilename = lcFilename + "f" + lcPath + lcFilename;
                                        break;
                                    default:
                                        lcFilename = lcFilename + "N" + lcPath + lcFilename;
                                        break;
                                }
                            
                                
                            }
                            else
                            {
                                // Outside operation "F", the name is just the settlement number,
                                // and every group case gives the same result. lcPath and
                                // lcFilenamebak both hold that number, so the header starts with
                                // it twice.
                                lcPath = System.Convert.ToString(tnSettlement);
                                lcFilenamebak = lcPath;
                                
                            
                                switch (tcGroupCode)
                                {
                                    case "001":
                                        lcFilename = "" + lcPath;
                                        break;
                                    case "002":
                                        lcFilename = "" + lcPath;
                                        break;
                               
                                    case "003":
                                        lcFilename = "" + lcPath;
                                        break;
                                    case "004":
                                        lcFilename = "" + lcPath;
                                        break;
                                    case "005":
                                        lcFilename = "" + lcPath;
                                        break;
                                    case "006":
                                        lcFilename = "" + lcPath;
                                        break;
                                    default:
                                        lcFilename = "" + lcPath;
                                        break;
                                }
                                
                            }
                           
                            // The header date uses the day-month-year order, and the detail lines
                            // below use the same format.
                            lcDate = tdExecutiondate.ToString("ddMMyyyy");
                            lcFinyear = System.Convert.ToString(1).PadLeft(3, '0');
                            // The extension is always "001" because lcFinyear is built from the
                            // constant 1, not from the financial year. The result is
                            // lcDirectory\name.001.
                            lcFilename = lcDirectory + "\\" + lcFilename + "." + lcFinyear;
                            // Convert.ToString prints a double with no fraction without a decimal
                            // point, so 75 becomes "75" before it is padded.
                            lcQty = System.Convert.ToString(lnTransno).Trim();
                            lcQty = lcQty.PadLeft(8, '0');
                          
                            // tblFilename was filled from LD_GENFILE_LOG at line 88, so the
                            // returned table holds those log rows followed by the new file names.
                            // Column 0 is GENFILENO, because that is the first column of the
                            // select.
                            drgen = tblFilename.NewRow();
                            drgen[0] = lcFilename;
                            tblFilename.Rows.Add(drgen);
                            // StreamWriter creates or overwrites the file, so a second run with
                            // the same settlement and group replaces the earlier file.
                            loStream = new StreamWriter(lcFilename);

                            // Outside "F", with settlement 12, the header is "12" + "12" +
                            // "00000075" + "001" followed by the eight-digit date.
                            loStream.WriteLine(lcPath + lcFilenamebak + lcQty + lcFinyear + lcDate);
                            lnRecordCount = 1;
                            // Rows are written in table order, one line each. The loop index i
                            // itself becomes part of every line.
                            for (i = 0; i <= ltblDpC9data.Rows.Count - 1; i++)
                            {
                                // These are cleared per row and then set again from the XML
                                // further down, so no value from an earlier row carries into the
                                // next line.
                                lcpdpid = "";

                                lcSetprappname = "";

                                lcPlacid = "";

                                // From here on, lcFilename is reused for a per-row trailing field.
                                // The output path is already fixed in loStream and tblFilename, so
                                // overwriting it does not move the file.
                                if (tnSettlementPocket == 1)
                                {
                                    // Only a pocket flag of 1 reaches this switch. Any other value
                                    // takes the else branch, which always leaves the trailing
                                    // field empty.
                                    switch (tcOperation)
                                    {
                                        case "F":
                                            
                                            // The group picks a three-character code. "005" and
                                            // "006" share one code, and "001", "003" and unknown
                                            // groups share another.
                                            switch (tcGroupCode)
                                            {
                                                case "001":
                                                    lcMarkio = "030";
                                                    break;
                                                case "002":
                                                    lcMarkio = "050";
                                                    break;
                                                case "003":
                                                    lcMarkio = "030";
                                                    break;
                                                case "004":
                                                    lcMarkio = "037";
                                                    break;
                                                case "005":
                                                    lcMarkio = "038";
                                                    break;
                                                case "006":
                                                    lcMarkio = "038";
                                                    break;
                                                default:
                                                    lcMarkio = "030";
                                                    break;

                                            }

                                            // For example, group "002" with financial year
                                            // "20242025" and settlement 12 gives "050" + "24" +
                                            // "25" + "012" = "05024250 12" without the space, that
                                            // is "050242501 2" read as one run of digits:
                                            // "0502425012".
                                            lcFilename = lcMarkio + loldclasslibrary.gcFinancialyear.Substring(2, 2)+loldclasslibrary.gcFinancialyear.Substring(loldclasslibrary.gcFinancialyear.Length-2) + tnSettlement.ToString().PadLeft(3, '0');
                                            break;

                                        default:
                                            // Outside "F" the codes differ from the "F" table.
                                            // "002" and "004" share a code, and unknown groups get
                                            // their own default.
                                            switch (tcGroupCode)
                                            {
                                                case "001":
                                                    lcMarkio = "033";
                                                    break;
                                                case "002":
                                                    lcMarkio = "047";
                                                    break;
                                                case "003":
                                                    lcMarkio = "037";
                                                    break;
                                                case "004":
                                                    lcMarkio = "047";
                                                    break;
                                                case "005":
                                                    lcMarkio = "042";
                                                    break;
                                                case "006":
                                                    lcMarkio = "048";
                                                    break;
                                                default:
                                                    lcMarkio = "010";
                                                    break;

                                            }
                                            
                                            // Outside operation "F", the field is the code
                                            // followed by the unpadded settlement. For example,
                                            // "033" and 12 give "03312".
                                            lcFilename = lcMarkio + tnSettlement.ToString().Trim();
                                            break;
                                    
                                    }

                                }
                                else
                                {
                                    // Every combination here gives an empty string, so each row
                                    // line ends with the settlement number followed directly by
                                    // the broker id.
                                    switch (tcOperation)
                                    {
                                        case "F":
                                            lcFilename = "";
                                            switch (tcGroupCode)
                                            {
                                                case "001":
                                                    lcFilename = "";
                                                    break;
                                                case "002":
                                                    lcFilename = "";
                                                    break;
                                                case "003":
                                                    lcFilename = "";
                                                    break;
                                                case "004":
                                                    lcFilename = "";
                                                    break;
                                                case "005":
                                                    lcFilename = "";
                                                    break;
                                                case "006":
                                                    lcFilename = "";
                                                    break;
                                                default:
                                                    lcFilename = "";
                                                    break;

                                            }
                                            break;
                                        default:
                                            lcFilename = "";
                                            switch (tcGroupCode)
                                            {
                                                case "001":
                                                    lcFilename = "";
                                                    break;
                                                case "002":
                                                    lcFilename = "";
                                                    break;
                                               
                                                case "003":
                                                    lcFilename = "";
                                                    break;
                                                case "004":
                                                    lcFilename = "";
                                                    break;
                                                case "005":
                                                    lcFilename = "";
                                                    break;
                                                case "006":
                                                    lcFilename = "";
                                                    break;
                                                default:
                                                    lcFilename = "";
                                                    break;

                                            }
                                            break;
                                   
                                    }


                            
                                }
                                // The participant id always comes from the first XML row, so every
                                // detail line carries the same value.
                                lcpdpid = ltblDpC9data.Rows[0]["DEPOSITORY_PARTICIPANT_ID"].ToString();
                                lcClientAcc = ltblDpC9data.Rows[i]["BENEFICIARYID"].ToString();
                                lcClientAcc = lcClientAcc.PadRight(8, ' ');
                                lcQty = ltblDpC9data.Rows[i]["TRANSACTIONQUANTITY"].ToString();
                                // The quantity is written as its text, left-padded with zeros to
                                // 12 characters. For example, "150" becomes "000000000150".
                                // PadLeft never shortens, so a longer value keeps its full length.
                                lcQty = lcQty.PadLeft(12, '0');


                                lcSetprappname = ltblDpC9data.Rows[i]["SETTLPRAPPNAME"].ToString().Trim();

                                // The name is trimmed and then right-padded to 16 characters. A
                                // longer name is written in full and pushes the later fields to
                                // the right.
                                lcLclisetid = lcSetprappname.PadRight(16, ' ');

                                // Both larr and larr1 end up as the row index left-aligned in 10
                                // characters. For example, row 3 gives "3" followed by nine
                                // spaces.
                                larr=System.Convert.ToString(i);
                                larr = larr.Trim();
                                larr = larr.PadRight(10, ' ');
                                larr1 = larr;
                                larr1 = larr1.Trim();
                                larr1 = larr1.PadRight(10, ' ');

                                // The value written to the line is the unpadded lnSerialno, which
                                // is the same settlement number on every row.
                                lnSerialno = System.Convert.ToInt32(tnSettlement);
                                lcSerialno = lnSerialno.ToString();
                                  lcSerialno = lcSerialno.PadLeft(7, '0');
                                
                                
                               // Field order is date ddMMyyyy, DP id, beneficiary id from row 0,
                               // the row index padded to 12, "BA", ISIN from row 0, quantity
                               // padded to 12, name padded to 16, the index twice padded to 10,
                               // settlement, code and broker id. The settlement is appended
                               // without padding, so the line width changes with its digit count.
                               loStream.WriteLine(tdExecutiondate.ToString("ddMMyyyy") + lcpdpid + lcclicode + i.ToString().PadLeft(12, '0') + "BA" + lcIsin + lcQty + lcLclisetid + larr + larr1 + lnSerialno + lcFilename +lcExchbrokerid) ;

                            }
                            
                        }
                        else if (tcDepository == "CDLS")
                        {
                            // Same rule as the first branch: any non-zero row count becomes the
                            // fixed value 75 for the header.
                            if (lnTransno != 0)
                            {
                                lnTransno = 0;

                                do
                                {
                                    lnTransno = lnTransno + 1;
                                } while (lnTransno < 75);

                            }
                            // The DPID in the first XML row must have at least 8 characters.
                            // Characters 2-7 are taken, and a shorter value throws.
                            lcpdpid = ltblDpC9data.Rows[0]["DPID"].ToString().Substring(2, 6);
                            if (tcOperation.Trim() == "F")
                            {
                                // Same six-digit threshold and the same file name shapes as the
                                // first branch. Because both branches use the same folder and name
                                // rule, a run of either branch with the same settlement and group
                                // writes to the same file.
                                if (tnSettlement.ToString().Trim().Length >= 6)
                                {
                                    lnSettlementno = System.Convert.ToInt32(System.Convert.ToInt32(tnSettlement).ToString().Substring(System.Convert.ToInt32(tnSettlement).ToString().Length - 4));
                                    j = System.Convert.ToInt32(lnSettlementno);
                                    lcPath = loldclasslibrary.gcFinancialyear.Substring(2, 2) + j.ToString().PadLeft(3, '0');
                                }
                                else
                                {
                                    lcPath = loldclasslibrary.gcFinancialyear.Substring(2, 2) + loldclasslibrary.gcFinancialyear.Substring(loldclasslibrary.gcFinancialyear.Length - 2) + tnSettlement.ToString().PadLeft(3, '0');
                                }
                                // The full settlement number goes into the header after the issuer
                                // id and the DP id.
                                lcFilenamebak = System.Convert.ToString(tnSettlement).Trim();
                                lcFilename = "D";
                                switch (tcGroupCode)
                                {
                                    case "001":
                                        lcFilename = lcFilename + "N" + lcPath + lcFilename;
                                        break;
                                    case "002":
                                        lcFilename = lcFilename + "d" + lcPath + lcFilename;
                                        break;
                                    case "003":
                                        lcFilename = lcFilename + "N" + lcPath + lcFilename;
                                        break;
                                    case "004":
                                        lcFilename = lcFilename + "z" + lcPath + lcFilename;
                                        break;
                                    case "005":
                                        lcFilename = lcFilename + "h" + lcPath + lcFilename;
                                        break;
                                    case "006":
                                        lcFilename = lcFilename + "f" + lcPath + lcFilename;
                                        break;
                                    default:
                                        lcFilename = lcFilename + "N" + lcPath + lcFilename;
                                        break;
                                }
                            }
                            else
                            {
                                // Outside "F", the file name is the plain settlement number, and
                                // the group makes no difference.
                                lcPath = System.Convert.ToString(tnSettlement);
                               
                                lcFilenamebak = lcPath;
                                switch (tcGroupCode)
                                {
                                    case "001":
                                        lcFilename = "" + lcPath;
                                        break;
                                    case "002":
                                        lcFilename = "" + lcPath;
                                        break;
                                   
                                    case "003":
                                        lcFilename = "" + lcPath;
                                        break;
                                    case "004":
                                        lcFilename = "" + lcPath;
                                        break;
                                    case "005":
                                        lcFilename = "" + lcPath;
                                        break;
                                    case "006":
                                        lcFilename = "" + lcPath;
                                        break;
                                    default:
                                        lcFilename = "" + lcPath;
                                        break;
                                }
                             
                            }
                          
                            // This branch uses the same constant "001" extension as the first
                            // branch.
                            lcFinyear = System.Convert.ToString(1).PadLeft(3, '0');
                            lcFilename = lcDirectory + "\\" + lcFilename + "." + lcFinyear;
                            // With lnTransno at 75, this gives "75", which the next step pads to
                            // four digits.
                            lcQty = System.Convert.ToString(lnTransno).Trim();
                            // In this branch the header count is padded to 4 digits, so 75 is
                            // written as "0075".
                            lcQty = lcQty.PadLeft(4, '0');
                            // The name is recorded before the file is created, so a failure while
                            // opening or writing still leaves it in tblFilename.
                            drgen = tblFilename.NewRow();
                            drgen[0] = lcFilename;
                            tblFilename.Rows.Add(drgen);

                            loStream = new StreamWriter(lcFilename);
                            lcISIN = ltblDpC9data.Rows[0]["ISIN"].ToString();
                            // ISSUER_ID from the first row begins both the header and every detail
                            // line. The XML must have that column, or this read throws.
                            lcissuerid = ltblDpC9data.Rows[0]["ISSUER_ID"].ToString();
                            // The header is the issuer id, DP id, settlement text, count and
                            // "001", all taken from the first row where they depend on row data.
                            loStream.WriteLine(lcissuerid + lcpdpid + lcFilenamebak + lcQty + lcFinyear);
                            lnRecordCount = 1;
                            // One line per XML row, in table order. Unlike the first branch, no
                            // row index is written into the line.
                            for (i = 0; i <= ltblDpC9data.Rows.Count - 1; i++)
                            {
                                lcPlacid = "";

                                // The pocket flag has the same effect as in the first branch. Case
                                // 1 builds a code from the group and the operation, and any other
                                // value leaves the trailing field empty.
                                switch (tnSettlementPocket)
                                {
                                    case 1:
                                        switch (tcOperation)
                                        {
                                            case "F":

                                                switch (tcGroupCode)
                                                {
                                                    case "001":
                                                        lcMarkio = "030";
                                                        break;
                                                    case "002":
                                                        lcMarkio = "050";
                                                        break;
                                              
                                                    case "003":
                                                        lcMarkio = "030";
                                                        break;
                                                    case "004":
                                                        lcMarkio = "037";
                                                        break;
                                                    case "005":
                                                        lcMarkio = "038";
                                                        break;
                                                    case "006":
                                                        lcMarkio = "038";
                                                        break;
                                                    default:
                                                        lcMarkio = "030";
                                                        break;

                                                }

                                                lcFilename = lcMarkio + loldclasslibrary.gcFinancialyear.Substring(2, 2) + loldclasslibrary.gcFinancialyear.Substring(loldclasslibrary.gcFinancialyear.Length - 2) + tnSettlement.ToString().PadLeft(3, '0');
                                                break;

                                            default:
                                                switch (tcGroupCode)
                                                {
                                                    case "001":
                                                        lcMarkio = "033";
                                                        break;
                                                    case "002":
                                                        lcMarkio = "047";
                                                        break;
                                                  
                                                    case "003":
                                                        lcMarkio = "037";
                                                        break;
                                                    case "004":
                                                        lcMarkio = "047";
                                                        break;
                                                    case "005":
                                                        lcMarkio = "042";
                                                        break;
                                                    case "006":
                                                        lcMarkio = "048";
                                                        break;
                                                    default:
                                                        lcMarkio = "010";
                                                        break;

                                                }
                                                lcFilename = lcMarkio + tnSettlement.ToString().Trim();
                                                break;

                                        }

                                        break;
                                    default:
                                        switch (tcOperation)
                                        {
                                            case "F":
                                                lcFilename = "";
                                                switch (tcGroupCode)
                                                {
                                                    case "001":
                                                        lcFilename = "";
                                                        break;
                                                    case "002":
                                                        lcFilename = "";
                                                        break;
                                                 
                                                    case "003":
                                                        lcFilename = "";
                                                        break;
                                                    case "004":
                                                        lcFilename = "";
                                                        break;
                                                    case "005":
                                                        lcFilename = "";
                                                        break;
                                                    case "006":
                                                        lcFilename = "";
                                                        break;
                                                    default:
                                                        lcFilename = "";
                                                        break;

                                                }
                                                break;
                                            default:
                                                lcFilename = "";
                                                switch (tcGroupCode)
                                                {
                                                    case "001":
                                                        lcFilename = "";
                                                        break;
                                                    case "002":
                                                        lcFilename = "";
                                                        break;
                                                   
                                                    case "003":
                                                        lcFilename = "";
                                                        break;
                                                    case "004":
                                                        lcFilename = "";
                                                        break;
                                                    case "005":
                                                        lcFilename = "";
                                                        break;
                                                    case "006":
                                                        lcFilename = "";
                                                        break;
                                                    default:
                                                        lcFilename = "";
                                                        break;

                                                }
                                                break;

                                        }

                                        break;

                                }
                                // lcpdpid now holds the full DPID of row 0. Detail lines therefore
                                // carry the whole value, while the header used only characters
                                // 2-7.
                                lcpdpid = ltblDpC9data.Rows[0]["DPID"].ToString();
                                lcClientAcc = ltblDpC9data.Rows[i]["BENEFICIARYID"].ToString().Trim();

                                // The broker id is read again from the first exchange parameter
                                // row on each pass. It has the same value every time.
                                lcExchbrokerid=ltblExchParam.Rows[0]["BROKER_ID"].ToString().Trim();

                                // The quantity is padded to 12 characters once and written twice
                                // on the line.
                                lcQty = ltblDpC9data.Rows[i]["TRANSACTIONQUANTITY"].ToString().PadLeft(12, '0');

                                lcSetprappname = System.Convert.ToString(ltblDpC9data.Rows[i]["SETTLPRAPPNAME"].ToString().Trim());
                                lcLclisetid = lcSetprappname.PadRight(16, ' ');

                                // Each detail line takes the client beneficiary id and ISIN from
                                // its own row. The issuer id and DP id come from row 0, and the
                                // quantity appears twice, each time padded to 12.
                                loStream.WriteLine(lcissuerid + lcpdpid + ltblDpC9data.Rows[i]["CLIENTBENEFICIARYID"].ToString().Trim() + "0" + "BA" + ltblDpC9data.Rows[i]["ISIN"].ToString().Trim() + lcQty + lcLclisetid + "  " + "C" + "  " + "  " + lcQty + "  " + lcFilename+lcExchbrokerid);
                             

                            }
                               
                        }
                        //To close file.
                        if (loStream != null)
                        {
                            // Close flushes the buffered text to disk. When tcDepository matches
                            // neither branch, loStream is still null and no file exists, although
                            // the empty-string result still follows.
                            loStream.Close();
                        }
                    }
                    else
                    {
                        // lnTransno holds the XML row count, and an empty XML set already returned
                        // at line 77, so this block always runs.
                        if (lnTransno != 0)
                        {
                            // Compute returns a boxed count, which is converted to a double for
                            // padding later.
                            object sumObject;
                            // This counts the rows whose TRANSACTIONREFNO is not null; it does not
                            // sum quantities. The XML must contain that column, or Compute throws.
                            sumObject = ltblDpC9data.Compute("Count(TRANSACTIONREFNO)", "");
                            lnTqty = System.Convert.ToDouble(sumObject);

                            // This test compares tcOperation without trimming it.
                            if (tcOperation == "F")
                            {
                                if (tnSettlement.ToString().Trim().Length >= 6)
                                {
                                    // Here the last four digits keep the full year prefix. For
                                    // example, 2024137 with "20242025" gives "24" + "25" + "4137"
                                    // = "24254137".
                                    lnSettlementno = System.Convert.ToInt32(tnSettlement.ToString().Trim().Substring(System.Convert.ToInt32(tnSettlement.ToString().Trim().Length - 4)));
                                    j = System.Convert.ToInt32(lnSettlementno);
                                    // Both year parts are kept here even for long settlement
                                    // numbers, which differs from the first two branches.
                                    lcPath= loldclasslibrary.gcFinancialyear.Substring(2, 2) + loldclasslibrary.gcFinancialyear.Substring(loldclasslibrary.gcFinancialyear.Length - 2) + j.ToString().PadLeft(3, '0');
                                }
                                else
                                {
                                    lcPath = loldclasslibrary.gcFinancialyear.Substring(2, 2) + loldclasslibrary.gcFinancialyear.Substring(loldclasslibrary.gcFinancialyear.Length - 2) + tnSettlement.ToString().PadLeft(3, '0');
                                }

                                // This settlement text is overwritten with the padded row count
                                // before the header is written, so the header of this path carries
                                // no settlement number.
                                lcFilenamebak = System.Convert.ToString(tnSettlement).Trim();
                                // The "C" prefix is doubled the same way as "D" above. For
                                // example, "CN24254137C".
                                lcFilename = "C";

                                // Same group letters as the "D" names, but with a "C" prefix.
                                switch (tcGroupCode)
                                {
                                    case "001":
                                    lcFilename = lcFilename+"N" + lcPath + lcFilename;
                                   
                                    break;
                                    case "002":
                                    lcFilename = lcFilename+"d" + lcPath + lcFilename;
                                    break;
                                    
                                  
                                    case "003":
                                    lcFilename = lcFilename+"N" + lcPath + lcFilename;
                                    break;
                                    case "004":
                                    lcFilename = lcFilename+"z" + lcPath + lcFilename;
                                    break;
                                    case "005":
                                    lcFilename = lcFilename+"h" + lcPath + lcFilename;
                                    break;
                                    case "006":
                                    lcFilename = lcFilename + "f" + lcPath + lcFilename;
                                    break;
                                    default:
                                    lcFilename = lcFilename+"N" + lcPath + lcFilename;
                                    break;
                                }
                                
                            }
                            else
                            {
                                // Outside "F", the file name is the plain settlement number,
                                // whatever the group.
                                lcPath = System.Convert.ToString(tnSettlement);
                               
                                lcFilenamebak = System.Convert.ToString(tnSettlement).Trim();
                                switch (tcGroupCode)
                                {
                                    case "001":
                                    lcFilename = "" + lcPath;
                                    break;
                                    case "002":
                                    lcFilename = "" + lcPath;
                                    break;
                                   
                                    case "003":
                                    lcFilename = "" + lcPath;
                                    break;
                                    case "004":
                                    lcFilename = "" + lcPath;
                                    break;
                                    case "005":
                                    lcFilename = "" + lcPath;
                                    break;
                                    case "006":
                                    lcFilename = "" + lcPath;
                                    break;
                                    default:
                                    lcFilename = "" + lcPath;
                                    break;
                                }
                                
                            }
                            // The header date here is year-month-day, while the detail lines below
                            // still use day-month-year.
                            lcDate = tdExecutiondate.ToString("yyyyMMdd");
                            // Files in this branch use the fixed extension ".T00" instead of
                            // ".001".
                            lcFilename =  lcDirectory+"\\"+ lcFilename+".T00";
                            lcMarketid = ltblGenfiledata.Rows[0]["MARKETID"].ToString().Trim();
                            // The header record count is the XML row count padded to 6. For
                            // example, 5 rows give "000005".
                            lcFilenamebak = System.Convert.ToString(lnTransno).Trim();
                            lcFilenamebak = lcFilenamebak.PadLeft(6, '0');
                          
                            // The count prints with no decimal point. For example, 3 non-null
                            // values give "3", which pads to "0000000000003".
                            lcQty = System.Convert.ToString(lnTqty).Trim();
                            // The header total is the non-null TRANSACTIONREFNO count from line
                            // 731, padded to 13.
                            lcQty = lcQty.PadLeft(13, '0');
                            // BROKER from the first XML row goes into the header. The XML must
                            // have that column.
                            lcBROKER = ltblDpC9data.Rows[0]["BROKER"].ToString().Trim();
                           
                            // As in the other branches, the name is added to tblFilename before
                            // the file is opened.
                            drgen = tblFilename.NewRow();
                            drgen[0] = lcFilename;
                            tblFilename.Rows.Add(drgen);

                            // StreamWriter creates or overwrites the ".T00" file in the chosen
                            // folder.
                            loStream = new StreamWriter(lcFilename);
                            // With direct export, the broker id is appended to the header. Without
                            // it, the broker id is appended to each detail line instead (line
                            // 999).
                            if (tnDirectexport == 0)
                            {
                                // tcDpCode must have at least 8 characters, because characters 2-7
                                // are taken. The date appears twice in yyyyMMdd form.
                                loStream.WriteLine(lcFilenamebak + lcQty + "                " + tcDpCode.Substring(2, 6) + lcDate + lcBROKER + lcDate + lcMarketid);
                            
                            }
                            else
                            {
                                // This is the same header with lcExchbrokerid added at the end.
                                loStream.WriteLine(lcFilenamebak + lcQty + "                " + tcDpCode.Substring(2, 6) + lcDate + lcBROKER + lcDate + lcMarketid + lcExchbrokerid);
                                
                            }
                            lnRecordCount = 1;
                            // One detail line per XML row, in table order.
                            for (i = 0; i <= ltblDpC9data.Rows.Count - 1; i++)
                            {
                                lcPlacid = "";
                                // Same pocket, operation and group rules as before, so only a flag
                                // of 1 gives a non-empty trailing field.
                                switch (tnSettlementPocket)
                                {
                                    case 1:
                                        switch (tcOperation)
                                        {
                                            case "F":
                                                switch (tcGroupCode)
                                                {
                                                    case "001":
                                                    lcMarkio = "030";
                                                    break;
                                                    case "002":
                                                    lcMarkio = "050";
                                                    break;
                                                    
                                                    case "003":
                                                    lcMarkio = "030";
                                                    break;
                                                    case "004":
                                                    lcMarkio = "037";
                                                    break;
                                                    case "005":
                                                    lcMarkio = "038";
                                                    break;
                                                    case "006":
                                                    lcMarkio = "038";
                                                    break;
                                                    default:
                                                    lcMarkio = "030";
                                                    break;

                                                }

                                                lcFilename = lcMarkio + loldclasslibrary.gcFinancialyear.Substring(2, 2) + loldclasslibrary.gcFinancialyear.Substring(loldclasslibrary.gcFinancialyear.Length - 2) + tnSettlement.ToString().PadLeft(3, '0');
                                            break;

                                            default:
                                                switch (tcGroupCode)
                                                {
                                                case "001":
                                                lcMarkio = "033";
                                                break;
                                                case "002":
                                                lcMarkio = "047";
                                                break;
                                              
                                                case "003":
                                                lcMarkio = "037";
                                                break;
                                                case "004":
                                                lcMarkio = "047";
                                                break;
                                                case "005":
                                                lcMarkio = "042";
                                                break;
                                                case "006":
                                                lcMarkio = "048";
                                                break;
                                                default:
                                                lcMarkio = "010";
                                                break;

                                            }
                                                lcFilename = lcMarkio + tnSettlement.ToString().Trim();
                                            break;

                                        }

                                        break;
                                default:
                                        switch (tcOperation)
                                        {
                                            
                                       case "F":
                                                lcFilename = "";
                                                switch (tcGroupCode)
                                                {
                                                case "001":
                                                lcFilename = "";
                                                break;
                                                case "002":
                                                lcFilename = "";
                                                break;
                                               
                                                case "003":
                                                lcFilename = "";
                                                break;
                                                case "004":
                                                lcFilename = "";
                                                break;
                                                case "005":
                                                lcFilename = "";
                                                break;
                                                case "006":
                                                lcFilename = "";
                                                break;
                                                default:
                                                lcFilename = "";
                                                break;

                                            }
                                            break;
                                            default:
                                                lcFilename = "";
                                                switch (tcGroupCode)
                                                {
                                                case "001":
                                                lcFilename = "";
                                                break;
                                                case "002":
                                                lcFilename = "";
                                                break;
                                                case "003":
                                                lcFilename = "";
                                                break;
                                                case "004":
                                                lcFilename = "";
                                                break;
                                                // A default label placed before other cases still
                                                // applies only when no case matches, so "005" and
                                                // "006" still reach their own labels.
                                                default:
                                                lcFilename = "";
                                                break;
                                                case "005":
                                                lcFilename = "";
                                                break;
                                                case "006":
                                                lcFilename = "";
                                                break;
                                            }
                                            break;

                                        }

                                        break;

                                }
                                // This reads the DPID column of the XML's first row in full. The
                                // rejection log's DPID is used separately, as a six-character
                                // slice.
                                lcpdpid = ltblDpC9data.Rows[0]["DPID"].ToString();
                                lcClientAcc = ltblDpC9data.Rows[i]["BENEFICIARYID"].ToString();
                                // The id is right-padded to at least 8 characters. PadRight never
                                // shortens, so a longer id keeps its full length.
                                lcClientAcc = lcClientAcc.PadRight(8, ' ');

                                lcQty = ltblDpC9data.Rows[i]["TRANSACTIONQUANTITY"].ToString();
                                lcQty = lcQty.PadLeft(12, '0');
                                lcSetprappname = System.Convert.ToString(ltblDpC9data.Rows[i]["SETTLPRAPPNAME"].ToString().Trim());
                            
                                
                                lcLclisetid = lcSetprappname.PadRight(16, ' ');


                                larr = System.Convert.ToString(i);
                                larr = larr.Trim();
                                larr = larr.PadRight(10, ' ');
                                larr1 = System.Convert.ToString(i);
                                larr1 = larr1.Trim();
                                larr1 = larr1.PadRight(10, ' ');

                                // The settlement number is written padded to 7 digits on this
                                // path. For example, 12 becomes "0000012", where the first branch
                                // writes it unpadded.
                                lnSerialno = System.Convert.ToInt32(tnSettlement);
                                lcSerialno = lnSerialno.ToString();
                                lcSerialno = lcSerialno.PadLeft(7, '0');
                               
                                // Without direct export, each line ends with the broker id.
                                // lcissuerid and lcClisetacc are never assigned on this path, so
                                // both add no characters.
                                if (tnDirectexport == 0)
                                {
                                    // The group DP id is read from the first rejection-log row.
                                    // The DPID there must have at least 8 characters.
                                    loStream.WriteLine(tdExecutiondate.ToString("ddMMyyyy")+ "00"+ ltblGenfiledata.Rows[0]["DPID"].ToString().Substring(2, 6)+ltblDpC9data.Rows[i]["BENEFICIARYID"].ToString().Trim()+"00000000" + lcissuerid + lcpdpid + lcClientAcc + "BA" + ltblDpC9data.Rows[i]["ISIN"].ToString().Trim() +"000" + lcQty + lcClisetacc + "BA" + lnSerialno.ToString().PadLeft(7, '0')  + lcFilename+ lcExchbrokerid );
                               
                                }
                                else
                                {
                                    // This line has no broker id, because the direct-export header
                                    // already carries it.
                                    loStream.WriteLine(tdExecutiondate.ToString("ddMMyyyy") + "00" + ltblGenfiledata.Rows[0]["DPID"].ToString().Substring(2, 6) + ltblDpC9data.Rows[i]["BENEFICIARYID"].ToString().Trim() + "00000000" + lcissuerid + lcpdpid + lcClientAcc + "BA" + ltblDpC9data.Rows[i]["ISIN"].ToString().Trim() + "000" + lcQty + lcClisetacc + "BA" + lnSerialno.ToString().PadLeft(7, '0') + lcFilename);
                                
                                }

                            }
                        }

                        // Closing flushes the buffered lines to the ".T00" file.
                        if (loStream != null)
                        {
                            loStream.Close();
                        }
                    }
                    // cmd_text is reused as the return value. Its query text is no longer needed.
                    cmd_text="";
                // Success is signalled by an empty string, never null.
                return cmd_text;

            }
            catch (Exception e)
            {
                // These locals pull the source line number out of the stack trace for the error
                // message.
                int I;
                string[] lcArray;
                string lcLineNo;
                string lcLine;

                I = 0;
             
                if (System.Text.RegularExpressions.Regex.IsMatch(e.StackTrace, "line "))
                {
                    
                   System.Text.RegularExpressions.Match matchedVar = System.Text.RegularExpressions.Regex.Match(e.StackTrace, "line ");

                   I = matchedVar.Index;

                    if (I > 0)
                    {
                        lcLine = e.StackTrace;
                        lcArray = lcLine.Split(System.Convert.ToChar(":"));
                        int count = lcArray.Length - 1;
                        lcLineNo = lcArray[count].Remove(0, 5);
                        I = System.Convert.ToInt32(lcLineNo);
                    }
                }
              
                // The message looks like "Error:<message>", then a new line, then
                // "Method:ExportDematNotional$482". The part after '$' is the parsed line number,
                // or 0.
                loldclasslibrary.gcErrormessage = "Error:" + e.Message + System.Environment.NewLine + "Method:" + System.Reflection.MethodBase.GetCurrentMethod().Name + "$" + I;

              
                // The log entry records the method name, the full stack trace, the composed
                // message, the firm number and the user id.
                loldclasslibrary.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, e.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid, "");

                // The connection is closed here just as on the early-return paths, so the caller
                // always gets it back closed after a failure.
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }

                // The stream is closed here so the file handle is released when a write fails. The
                // partly written file stays on disk, and its name is already in tblFilename.
                if (loStream != null)
                {
                    loStream.Close();
                }
                // Null signals failure. The reason stays in gcErrormessage, and tblFilename may
                // already hold the log rows and a new name.
                return null;

            }
            }
        }
    }
