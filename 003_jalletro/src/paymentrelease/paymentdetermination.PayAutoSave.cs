/*
 * Turns a payment XML file into a tilde-separated payment file on disk and returns a table that
 * records the new file's path. Payautosave checks the connection, the process bitness, the dates,
 * the series tag and a lock status. It then marks the paying customers in pay.pay004 and loads
 * bank details from one of three sources, chosen by tlAutoBankpickup and by whether a client
 * transfer file is given. Each positive payment row then becomes one output line, with its series,
 * cheque number, account and narration lookups. Filldatatable runs every SELECT on the shared
 * connection held in loLdcommon, so that connection must already be open, and the method closes it
 * on most exit paths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Oracle.ManagedDataAccess.Client;
using System.Data;
using System.IO;
using System.Transactions;
using System.Text.RegularExpressions;
using System.Reflection;

namespace paymentrelease
{
    public partial class paymentdetermination
    {
        /// <summary>
        /// Returns the table loaded from voucher.vou002 plus one added row holding the generated
        /// file path, or null on any failure, with the reason left in loLdcommon.gcErrormessage.
        /// tnCqddno seeds the cheque numbers on the EFT path, tnProducbreakup picks the XML key,
        /// tnRtgsgeneratechequeno picks where NEFT, RTGS and IMPS numbers come from, and
        /// tnPaymentpurpose is written as the last field of each line.
        /// </summary>
        public System.Data.DataTable Payautosave(DateTime tdVoucherdate, DateTime tdStartdate, Ldcommon.ldclasslibrary loLdcommon, string tcFilepath, string tcXmlFile, string tcSeriescode, string tcSeriestag, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, string tcCashbankcode, string tcExchangecode, int tnCqddno, Boolean tlAutoBankpickup, string tcPaytrfxmlfile, string tcPayxmlfile, int tnRtgsgeneratechequeno, string tcCliTransferfile,Ldcommon.ldclasslibrary loLdmasters,int tnProducbreakup,int tnPaymentpurpose)
        {
            string lcCommandtext = string.Empty;
            // This one command object is reused for both array-bound updates, so its
            // ArrayBindCount and parameters are reset between uses.
            OracleCommand loCommand = loLdcommon.gcConn.CreateCommand();
            // Declared outside the try so the catch block can close the transfer file reader if an
            // exception leaves it open.
            StreamReader loStreamreader = null;
            // Used only to expand the narration templates into the four narration fields of each
            // output line.
            riskdetails.riskinfo poRiskInfo = new riskdetails.riskinfo();
            try
            {
                // The method never opens the connection itself; the caller must pass one that is
                // already open.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "LDI-37850 - Unable to Connect Database Server!";
                    return null;
                }
                if (Environment.Is64BitOperatingSystem == true && Environment.Is64BitProcess == false)
                {
                    loLdcommon.gcErrormessage = "LDI-37726 - Application should be Run in 64 bit Environment!";
                    if (loLdcommon.gcConn.State != ConnectionState.Open)
                    {
                        loLdcommon.gcErrormessage = "LDI-37850 - Unable to Connect Database Server!";
                        return null;
                    }

                    return null;
                }
                // A voucher date even one day before tdStartdate is rejected. Equal dates pass.
                if (tdVoucherdate < tdStartdate)
                {
                    loLdcommon.gcErrormessage = "LDI-135048 - Voucher date earlier to Startdate!";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                // Only the exact, case-sensitive tag "CQD" passes; the same tag is later bound as
                // :seriestag when the cheque-print counter is looked up.
                if (tcSeriestag != "CQD")
                {
                    loLdcommon.gcErrormessage = "LDI-135141 - Series tag must be 'CQD'";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                // Any result other than 1 ends the run. No error message is set here, so
                // gcErrormessage keeps whatever checklockstatus left in it.
                int lnResult = loLdcommon.checklockstatus("emoda", "", "", 0, "", tdVoucherdate, true);
                if (lnResult != 1)
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                DataTable pDt = new DataTable();
                DataTable pDtCli = new DataTable();
                DataTable loDtbankdetails = new DataTable();
                string lcPath = string.Empty;
                // Createdirectory receives the untrimmed tcFilepath before the blank check below,
                // so its answer decides whether the run goes on even when the path is blank.
                Boolean llPath = loLdcommon.Createdirectory(tcFilepath);
                if (llPath == false)
                {
                    loLdcommon.gcErrormessage = "LDI-134863 - Wrong Document generating Path..";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }

                    return null;
                }
                // lcPath is joined directly to file names later (lcPath + tcXmlFile), so a
                // caller-supplied path must end with a directory separator. The temp path returned
                // for a blank input already ends with one.
                if (tcFilepath.Trim() == "")
                {
                    lcPath = System.IO.Path.GetTempPath();
                }
                else
                {
                    lcPath = tcFilepath.Trim();
                }
                // Holds the narration templates. It is keyed on the "cheques" column, and each
                // output row later searches it with its trimmed voucher mode string, so the row
                // whose cheques value equals that mode supplies narration1 to narration4.
                DataTable loDtvoucherdate = new DataTable();
                lcCommandtext = lcCommandtext + @"SELECT  ' '  catagorycode,emdetcode blcode,a.lstringcode cheques,a.lnumericcode rejections,'         020220'  descc,a.contrarycheque contrarycheque,a.allowablereject allow,ocatagory catagory, ohirarchy ohead,o.occont ocont,o2.ameoff amedoffice,o2.aadd addressline,addresscorp addressline1 ";
                lcCommandtext = lcCommandtext + @"      ,occur code,ocamenor amendorsement,internalch intchange,othcomments uhead, ocaddr presentaddress,nostrosoc noofnostros ,uspl uspl1,ousp uspl2,oslspec*100/decode(ohno,0,1,null,1,ohno) orslper,nstreportedpaymants self,'0.00' self1 ,o.dstreportedpaymant selfon ";
                lcCommandtext = lcCommandtext + @"      ,extcrphone1 ecorphone1,ecfax,ocbicode cfrbicode,o13.capcode capccode ,upause cpp,pmccselection evrccreport,iifgstionno gstin,antsup antatsup,caausedcode acausedcode,pyrsce,a2.emailsubject mailsubject,a2.email1 mainmail,okycupdate upddatetime,upemail upmail,upanhead upnacontrol,auceussdcomment upbasecomment,a4.lstringcode pancode,nvl(o.corpmail,'') corpmail,nvl(o.corpmail1,'') corpmail1,o.dpanchanged,nvl(o.classificationreason,'') classificationreason,o.sflagged ";
                lcCommandtext = lcCommandtext + @"      ,d.cstring1 narration1,d.cstring2 narration2,d.cstring3 narration3,d.cstring4 narration4 ";
                lcCommandtext = lcCommandtext + @"  from ATAX006 o  
                     INNER JOIN ATAX035 ko ON  o.ococust=ko.cccode and o.CCat_YY=ko.CYEARMONTH and ko.ctype='APPLICANT'AND o.HIRFNUU=KO.FIRMNO  
                     INNER JOIN  atax008 o2    ON  o2.ococust=o.ococust and o.CCat_YY=o2.CYEARMONTH
                     INNER JOIN  atax012 o13    ON  o13.CAPCODE=O.CCAPCODE 
                     INNER JOIN  pay.pay004 o4    ON  o.ococust=o4.ccustcode
                     INNER JOIN genlib.gen001 a ON  o.ohirarchy=a.lstringcode and a.ccode='1AOO'
                     INNER JOIN genlib.gen001 a2 ON  o.ocatagory=a2.lstringcode and a2.ccode='1AVO'
                     INNER JOIN genlib.gen001 a4 ON  o.ocatagory=a4.lstringcode and a4.ccode='AANC'
                     INNER JOIN genlib.gen001 a3  ON  nvl(o2.ameoff,'CORPORATE')=a3.lstringcode and a3.ccode='EAEO'
                     INNER JOIN genlib.gen001 o1 ON  a.lnumericcode=o1.lnumericcode and o1.ccode='FAFJ'
                     LEFT OUTER JOIN genlib.gen051 n ON o.irisk =n.rskcovno and n.rskcovcode='RCSR'
                     INNER JOIN GENLIB.GEN002 a5 ON  a.lnumericcode =a5.lcodesrno and a5.ccode='1AOO'
                     LEFT OUTER JOIN voucher.vou021 Pcu ON  O.Ococust =Pcu.Ccustcode and Pcu.Cdocmanualno='000002610' AND Pcu.Cvoutype='CRD' and Pcu.cvouremarks not in('AUTOCHQPRINT-WITHCOMBO','AUTOCHQPRINT','') and Pcu.dchangedate>=o.dissuedate AND PCU.FIRMNUMBER=O.HIRFNUU
                     LEFT OUTER JOIN PAY.PAY010 Po ON  o.ococust=po.ccustcode and o.CCat_YY=po.CYEARMONTH and po.ctype in ('PAYOPTION',  'PAYOPTIONCHANGED') and po.livenew='LIVE' and po.firmno=ltrim(rtrim(:firmnumber))
                LEFT OUTER JOIN(
                SELECT CCUSTCODE FROM(SELECT CACCESSKEY2 CCUSTCODE,CREPNUMBER FROM  acc.ACC025 WHERE CFIRMNUMBER=ltrim(rtrim(:firmnumber))
                AND DFOLLOWUPDATE2 IS NULL AND CSTATUS<>'A' AND CCALLSTATUS='D' and lfollowupstatus='Y'
                ) Ga GROUP BY CCUSTCODE
                    )UP
                         ON( o.ococust=Up.Ccustcode)
                LEFT OUTER JOIN voucher.vou021 d ON o.ococust=d.ccustcode and (select max(cmemoserial3) from voucher.vou021 where cvoutype='CQD' and ccustcode=d.ccustcode)=d.cmemoserial3 and d.cvoutype='CQD' and d.firmnumber=:firmnumber
                          where o.cccode=:firmnumber";
                // The single :firmnumber parameter fills every placeholder in the query because
                // Filldatatable binds by name. Setting the primary key throws if two rows share a
                // cheques value; the catch then logs the error and returns null.
                Filldatatable(loLdcommon, lcCommandtext, loDtvoucherdate, new OracleParameter("firmnumber", loLdcommon.gcFirmnumber));
                loDtvoucherdate.PrimaryKey = new DataColumn[] { loDtvoucherdate.Columns["cheques"] };

                DataTable loDtvoucherType = new DataTable();
                // Bank master rows keyed by LGLCODE; each output row finds its account value here
                // to pass the lstringsdesc text into the narration templates.
                loDtvoucherType = loLdmasters.getBankmaster(1, 1, "AD", "", "", 1, loLdcommon);
                loDtvoucherType.PrimaryKey = new DataColumn[] { loDtvoucherType.Columns["LGLCODE"] };

                lcCommandtext = string.Empty;
                DataTable dtXML = new DataTable();
                DataTable loDtseries = new DataTable();

                // The XML must sit in lcPath. DefaultView.ToTable produces a sorted copy, so the
                // output lines follow FIRM_ID, then CUST_ID order.
                dtXML.ReadXml(lcPath + tcXmlFile);
                dtXML.DefaultView.Sort = "FIRM_ID,CUST_ID";
                dtXML = dtXML.DefaultView.ToTable();
                // With tnProducbreakup 0, each TRANSREFERENCENUMBER must be unique in the XML or
                // setting the key throws. Otherwise the same reference may repeat with different
                // CUSTOMERCODE values.
                if (tnProducbreakup == 0)
                {
                    dtXML.PrimaryKey = new DataColumn[] { dtXML.Columns["TRANSREFERENCENUMBER"] };
                }
                else
                {
                    dtXML.PrimaryKey = new DataColumn[] { dtXML.Columns["TRANSREFERENCENUMBER"], dtXML.Columns["CUSTOMERCODE"] };
                }

                List<string> loCustomerlist = new List<string>();
                // Builds the distinct list of references with a nonzero PAYMENTAMOUNT_, negatives
                // included. For rows A 100, A 50 and B 0, the list is [A]. The file-writing loop
                // later uses > 0 instead, so a negative row is released here but not written out.
                for (int lnI = 0; lnI <= dtXML.Rows.Count - 1; lnI++)
                {
                    if (Convert.ToDouble(dtXML.Rows[lnI]["PAYMENTAMOUNT_"]) != 0)
                    {
                        Int32 lnPostion = loCustomerlist.IndexOf(Convert.ToString(dtXML.Rows[lnI]["TRANSREFERENCENUMBER"]));
                        if (lnPostion < 0)
                        {
                            loCustomerlist.Add(Convert.ToString(dtXML.Rows[lnI]["TRANSREFERENCENUMBER"]));
                        }
                    }
                }

                // With no nonzero amounts, the release update is skipped entirely.
                if (loCustomerlist.Count != 0)
                {
                    OracleParameter loProdcode = new OracleParameter("subcustomer", OracleDbType.Char, 10, System.Data.ParameterDirection.Input);

                    lcCommandtext = "update pay.pay004 pp set lpayrelease='R' where pp.ccustcode=:subcustomer";

                    loCommand.CommandText = lcCommandtext;
                    loCommand.CommandType = CommandType.Text;
                    loCommand.BindByName = true;
                    // Array binding makes the single ExecuteNonQuery run the update once per list
                    // element, each with the next customer code from the array.
                    loCommand.ArrayBindCount = Convert.ToInt32(loCustomerlist.Count());
                    (loProdcode).Value = loCustomerlist.ToArray();
                    loCommand.Parameters.Clear();
                    loCommand.Parameters.Add(loProdcode);
                    int li_rows = loCommand.ExecuteNonQuery();

                    // Clears the command after the array bind.
                    loCommand.CommandText = "";
                    loCommand.Parameters.Clear();
                    // The second array-bound update later reuses loCommand, so a stale nonzero
                    // ArrayBindCount here would clash with its differently sized arrays.
                    loCommand.ArrayBindCount = 0;
                    loCommand.CommandType = CommandType.Text;
                }
                // Auto bank pickup needs both the pay XML and the transfer XML to exist before
                // anything is read from them.
                if (tlAutoBankpickup == true)
                {
                    if (File.Exists(tcPayxmlfile) == false)
                    {
                        loLdcommon.gcErrormessage = "LDI-135234 - File :" + tcPayxmlfile + " Not Exists..";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return null;
                    }
                    if (File.Exists(tcPaytrfxmlfile) == false)
                    {
                        loLdcommon.gcErrormessage = "LDI-135247 - File :" + tcPaytrfxmlfile + " Not Exists..";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return null;
                    }
                    pDt.ReadXml(tcPayxmlfile);
                    // The pay XML must hold exactly two rows; 1 or 3 rows end the run. Only its
                    // first row is read later, as the NEFT source of the bank code, series code
                    // and cheque counter.
                    if (pDt.Rows.Count != 2)
                    {
                        loLdcommon.gcErrormessage = "LDI-135260 - No Bank File found..";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return null;
                    }
                    // pDtCli is searched by blcode for non-NEFT rows. Its voucher_chequenumber is
                    // bumped in memory after each use, so later rows with the same blcode get the
                    // next number.
                    pDtCli.ReadXml(tcPaytrfxmlfile);
                    // When a client transfer file is given, this first load is skipped.
                    // loDtbankdetails is then filled inside the transfer file loop instead.
                    if (string.IsNullOrEmpty(tcCliTransferfile))
                    {
                        // For firm_id FIRM099, the DECODE expressions replace IFSC and account
                        // with fixed literals; other firms keep their IFSC and get an empty
                        // account. Every row carries TRANSFERMODE 'NEFT' and neft_on_off 'N'.
                        lcCommandtext = @"SELECT a.nhdrepno ,DECODE(firm_id,'FIRM099','BRANCH01',IFSC) IFSC,decode(firm_id,'FIRM099','000000000000000','') account,'NEFT' TRANSFERMODE ,'N' neft_on_off FROM
                                        (SELECT DISTINCT(FILS.SORT_FILE_NAME) NHDREPNO FROM  PAY.PAY711  FILS 
                                        where  fils.cfirmnumber=ltrim(rtrim(:firmnumber)) And Decode(Fils.OPERATIONTYPE,'IMPS','00',Fils.OPERATIONTYPE) In (Select Z.OPERATIONTYPE From PAY.PAY720 Z Where Z.Firmnumber =ltrim(rtrim(:firmnumber))))A INNER JOIN
                                        ( SELECT NHDREPNO, IFSC FROM TRFFIL
                                          UNION ALL
                                          SELECT NHDREPNO, acfsc  IFSC FROM pay.UPLOADRECEIPT
                                          )B
                                          ON  A.NHDREPNO=B.NHDREPNO";
                        Filldatatable(loLdcommon, lcCommandtext, loDtbankdetails, new OracleParameter("firmnumber", loLdcommon.gcFirmnumber));
                    }
                }
                else
                {
                    // Without auto pickup, the bank details come from CUST.cust002 with no firm
                    // filter.
                    lcCommandtext = @"SELECT  a.nhdrepno,a.bbranchifsc ifsc,a.chqbkano account,a.ptransfermode transfermode,a.neft_on_off from CUST.cust002 a";
                    Filldatatable(loLdcommon, lcCommandtext, loDtbankdetails);
                }

                // Chooses where account and IFSC come from for each output row: loDtbankaccount
                // keyed by LGLCODE while true, or the rows parsed from the client transfer file
                // once it becomes false.
                Boolean llBankmaster = true;
                Boolean llMismatch = false;
                DataTable loDtclitransfer = new DataTable();
                loDtclitransfer.TableName = "CLITRANSFER";
                DataTable loDtbankaccount = new DataTable();
                if (!string.IsNullOrEmpty(tcCliTransferfile))
                {
                    lcCommandtext = string.Empty;
                    // The 1=2 condition returns no rows, only the column layout with the aliased
                    // names that the parsed file rows are stored under.
                    lcCommandtext = lcCommandtext + @"SELECT  a.nhdrepno TRANSREFERENCENUMBER,a.blcode blcode,a.bbranchifsc IFSC,a.ptransfermode MODEOFOPERATION,a.transfermode TRANSFERMODE,' ' REMARKS ";
                    lcCommandtext = lcCommandtext + @" from CUST.cust002 a where 1=2";
                    Filldatatable(loLdcommon, lcCommandtext, loDtclitransfer);
                    // Keyed on the reference, so a reference repeated in the transfer file throws
                    // when its row is added, and the run returns null through the catch.
                    loDtclitransfer.PrimaryKey = new DataColumn[] { loDtclitransfer.Columns["TRANSREFERENCENUMBER"] };
                    loStreamreader = File.OpenText(tcCliTransferfile);
                    // Each line must split on '|' into exactly five fields: reference, blcode,
                    // IFSC, mode of operation and transfer mode. "R1|B1|X1|NEFT|T1" becomes one
                    // row. A line with 4 or 6 fields, or an empty line (which splits into one
                    // field), ends the run.
                    while (loStreamreader.Peek() != -1)
                    {
                        string lcLine = loStreamreader.ReadLine();
                        string[] lcFields = lcLine.Split(new char[] { '|' });
                        if (lcFields.Length != 5)
                        {
                            // The reader is closed before the early return because the return
                            // skips the close after the loop.
                            loStreamreader.Close();
                            loLdcommon.gcErrormessage = "LDI-135273 - Invalid Transfer File Format..";
                            if (loLdcommon.gcConn.State == ConnectionState.Open)
                            {
                                loLdcommon.gcConn.Close();
                            }
                            return null;
                        }
                        DataRow loNewrow = loDtclitransfer.NewRow();
                        loNewrow["TRANSREFERENCENUMBER"] = lcFields[0];
                        loNewrow["blcode"] = lcFields[1];
                        loNewrow["IFSC"] = lcFields[2];
                        loNewrow["MODEOFOPERATION"] = lcFields[3];
                        loNewrow["TRANSFERMODE"] = lcFields[4];
                        loNewrow["REMARKS"] = "";
                        loDtclitransfer.Rows.Add(loNewrow);
                    }
                    loStreamreader.Close();

                    // Columns are aliased to the same names as the parsed file rows, so the Select
                    // filter below can compare reference, blcode and IFSC directly.
                    lcCommandtext = @"SELECT  a.nhdrepno TRANSREFERENCENUMBER,a.blcode blcode,a.bbranchifsc IFSC,a.chqbkano account,a.ptransfermode TRANSFERMODE,a.neft_on_off ";
                    lcCommandtext = lcCommandtext + @" from CUST.cust002 a where a.firmnumber=ltrim(rtrim(:firmnumber))";
                    Filldatatable(loLdcommon, lcCommandtext, loDtbankaccount, new OracleParameter("firmnumber", loLdcommon.gcFirmnumber));

                    List<string> loCustomercodes = new List<string>();
                    List<string> loBankcodes = new List<string>();
                    List<string> loPaymodes = new List<string>();
                    for (int lnJ = 0; lnJ <= loDtclitransfer.Rows.Count - 1; lnJ++)
                    {
                        llMismatch = false;
                        // A file line matches only when the reference, blcode and IFSC all agree
                        // with one of the firm's bank account rows. The values are placed inside
                        // quotes in the filter string.
                        DataRow[] dtrw_match = loDtbankaccount.Select("TRANSREFERENCENUMBER='" + Convert.ToString(loDtclitransfer.Rows[lnJ]["TRANSREFERENCENUMBER"]) + "' and blcode='" + Convert.ToString(loDtclitransfer.Rows[lnJ]["blcode"]) + "' and IFSC='" + Convert.ToString(loDtclitransfer.Rows[lnJ]["IFSC"]) + "'");
                        if (dtrw_match.Length != 0)
                        {
                            for (int lnM = 0; lnM <= dtrw_match.Length - 1; lnM++)
                            {
                                // Any matching account with neft_on_off 'N' marks the line as a
                                // mismatch.
                                if (Convert.ToString(dtrw_match[lnM]["neft_on_off"]).Trim() == "N")
                                {
                                    loDtclitransfer.Rows[lnJ]["REMARKS"] = "NEFT NOT ENABLED";
                                    llMismatch = true;
                                }
                                // Transfer modes are compared only when the mode of operation is
                                // neither IMPS nor EFT. For mode RTGS with T1 in the file and T2
                                // in the account row, " TRANSFER MODE MISMATCH" is appended to any
                                // earlier remark. The account side is trimmed; the file side is
                                // not.
                                if (Convert.ToString(loDtclitransfer.Rows[lnJ]["MODEOFOPERATION"]).Trim() != "IMPS")
                                {
                                    if (Convert.ToString(loDtclitransfer.Rows[lnJ]["MODEOFOPERATION"]).Trim() != "EFT")
                                    {
                                        if (Convert.ToString(dtrw_match[lnM]["TRANSFERMODE"]).Trim() != Convert.ToString(loDtclitransfer.Rows[lnJ]["TRANSFERMODE"]))
                                        {
                                            loDtclitransfer.Rows[lnJ]["REMARKS"] = string.Concat(loDtclitransfer.Rows[lnJ]["REMARKS"], " TRANSFER MODE MISMATCH");
                                            llMismatch = true;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // A line with no matching account row is kept out of the updates with
                            // the remark "BANK DETAILS NOT FOUND".
                            loDtclitransfer.Rows[lnJ]["REMARKS"] = "BANK DETAILS NOT FOUND";
                            llMismatch = true;
                        }
                        // llMismatch is reset for each line, so only a bad line is kept out of
                        // the update lists.
                        if (llMismatch == false)
                        {
                            // The three lists grow across lines, and the update runs after each
                            // good line with all codes gathered so far. Three good lines run it
                            // three times, with 1, 2 and 3 bound rows.
                            loCustomercodes.Add(Convert.ToString(loDtclitransfer.Rows[lnJ]["TRANSREFERENCENUMBER"]));
                            loBankcodes.Add(Convert.ToString(loDtclitransfer.Rows[lnJ]["blcode"]));
                            loPaymodes.Add(Convert.ToString(loDtclitransfer.Rows[lnJ]["MODEOFOPERATION"]));
                            OracleParameter loCustomerparam = new OracleParameter("subcustomer", OracleDbType.Char, 10, System.Data.ParameterDirection.Input);
                            OracleParameter loBankparam = new OracleParameter("bankcode", OracleDbType.Char, 10, System.Data.ParameterDirection.Input);
                            OracleParameter loModeparam = new OracleParameter("paymode", OracleDbType.Char, 8, System.Data.ParameterDirection.Input);
                            lcCommandtext = "update pay.pay004 pp set pp.cbankcode=:bankcode,pp.cpaymode=:paymode where pp.ccustcode=:subcustomer";
                            loCommand.CommandText = lcCommandtext;
                            loCommand.CommandType = CommandType.Text;
                            loCommand.BindByName = true;
                            loCommand.ArrayBindCount = Convert.ToInt32(loCustomercodes.Count());
                            loCustomerparam.Value = loCustomercodes.ToArray();
                            loBankparam.Value = loBankcodes.ToArray();
                            loModeparam.Value = loPaymodes.ToArray();
                            loCommand.Parameters.Clear();
                            loCommand.Parameters.Add(loCustomerparam);
                            loCommand.Parameters.Add(loBankparam);
                            loCommand.Parameters.Add(loModeparam);
                            int li_updated = loCommand.ExecuteNonQuery();
                            // Fill adds rows rather than replacing them, so the table is cleared
                            // before each reload. After the loop it holds the result of the last
                            // reload only.
                            loDtbankdetails.Clear();
                            loCommand.Parameters.Clear();
                            loCommand.ArrayBindCount = 0;
                            lcCommandtext = string.Empty;
                            lcCommandtext = lcCommandtext + @"SELECT  a.nhdrepno,DECODE(firm_id,'FIRM099','BRANCH01',IFSC) IFSC,decode(firm_id,'FIRM099','000000000000000','') account,'NEFT' TRANSFERMODE ,'N' neft_on_off  FROM
                                        (SELECT DISTINCT(FILS.SORT_FILE_NAME) NHDREPNO FROM  pay.PAY711 FILS 
                                          where  fils.cfirmnumber=ltrim(rtrim(:firmnumber))
                                        And Decode(Fils.OPERATIONTYPE,'IMPS','00',Fils.OPERATIONTYPE) In (Select Z.OPERATIONTYPE From PAY.PAY720 Z Where Z.Firmnumber =ltrim(rtrim(:firmnumber))))A INNER JOIN
                                        ( SELECT NHDREPNO, IFSC FROM TRFFIL
                                         UNION ALL
                                          SELECT NHDREPNO, acfsc  IFSC FROM pay.UPLOADRECEIPT  )B
                                          ON  A.NHDREPNO=B.NHDREPNO";
                            Filldatatable(loLdcommon, lcCommandtext, loDtbankdetails, new OracleParameter("firmnumber", loLdcommon.gcFirmnumber));
                        }
                    }
                    // Set whenever a transfer file was processed, whether or not any line matched,
                    // so all later account lookups use the parsed file rows.
                    llBankmaster = false;
                }
                else
                {
                    loDtbankaccount.Clear();
                    // nhdrepno is aliased to lglcode so that Rows.Find with a TRANSREFERENCENUMBER
                    // value can locate the account row by key.
                    lcCommandtext = @"SELECT  a.nhdrepno lglcode,a.chqbkano account,a.bbranchifsc IFSC ";
                    lcCommandtext = lcCommandtext + @" from CUST.cust002 a where a.firmnumber=ltrim(rtrim(:firmnumber))";
                    Filldatatable(loLdcommon, lcCommandtext, loDtbankaccount, new OracleParameter("firmnumber", loLdcommon.gcFirmnumber));
                    loDtbankaccount.PrimaryKey = new DataColumn[] { loDtbankaccount.Columns["LGLCODE"] };
                }

                DataTable loDtvoucherautodet = new DataTable();
                // FOR UPDATE WAIT 5 locks the matching counter rows. If another session holds them
                // for longer than five seconds, Oracle raises an error and the run ends through
                // the catch. All vou002 columns are loaded, and this table becomes the method's
                // return value.
                lcCommandtext = "select *from voucher.vou002 a where a.cserialrefno='CHQPRINTFILE' and ctag='a' and a.cdverifiedflag='Y'  and a.cvertype='PAYMENT' FOR UPDATE WAIT 5";
                Filldatatable(loLdcommon, lcCommandtext, loDtvoucherautodet);

                // lnRow is never changed, so every line carries 0 in that field.
                int lnRow = 0;

                // The name comes from the current clock time: at 14:05:09 the file is lcPath +
                // "\3140509.iff". A second run within the same second overwrites it, because the
                // StreamWriter constructor used here replaces an existing file.
                string loFilepath = lcPath + "\\3" + DateTime.Now.ToString("HHmmss") + ".iff";

                StreamWriter loTextout = null;
                //Create a file for writing into it.
                loTextout = new StreamWriter(loFilepath);
                // The returned table gets one extra row whose cyearformat1 column holds the file
                // path, so vou002 must have that column.
                DataRow dataRowhistreave = loDtvoucherautodet.NewRow();
                dataRowhistreave["cyearformat1"] = loFilepath;
                loDtvoucherautodet.Rows.Add(dataRowhistreave);


                // Starting cheque number; the EFT path takes numbers from tnCqddno, while the
                // other paths overwrite this from their own counters.
                Int64 lnNewchequeno = tnCqddno;
                for (int lnK = 0; lnK <= dtXML.Rows.Count - 1; lnK++)
                {
                    // Only positive amounts produce a line; zero and negative rows are skipped.
                    if (Convert.ToDouble(dtXML.Rows[lnK]["PAYMENTAMOUNT_"]) > 0)
                    {
                        lcCommandtext = string.Empty;
                        loDtseries.Clear();

                        string csprn = "Y";
                        string Ctypeofstatement = "0001";
                        string cDescription = "CQD PAYABLE FROM HEAD OFFICE";
                        string Lomails = "0";
                        string Lspprint = "0";
                        // CUSTOMERCODE must convert to an Int32; a non-numeric value throws and
                        // the run ends through the catch.
                        Int32 Lprinted = Convert.ToInt32(dtXML.Rows[lnK]["CUSTOMERCODE"]);
                        String tcCashbankcode1 = tcCashbankcode;

                        DataTable loDtchkExchange = new DataTable();
                        lcCommandtext = @"SELECT  a.lnumericcode FROM genlib.gen001 a where a.ccode='CABA'";
                        lcCommandtext = lcCommandtext + @" AND a.FIRMNUMBER=ltrim(rtrim(:firmnumber))";
                        lcCommandtext = lcCommandtext + @" AND A.LSTRINGCODE=ltrim(rtrim(:transreference))";
                        lcCommandtext = lcCommandtext + @" AND A.LGLCODE=ltrim(rtrim(:exchangecode))";
                        // If no gen001 row matches, Rows[0] throws, and the catch logs the error
                        // and returns null.
                        Filldatatable(loLdcommon, lcCommandtext, loDtchkExchange, new OracleParameter("firmnumber", loLdcommon.gcFirmnumber), new OracleParameter("transreference", Convert.ToString(dtXML.Rows[lnK]["TRANSREFERENCENUMBER"])), new OracleParameter("exchangecode", tcExchangecode));
                        var lcExchangecode = tcExchangecode;
                        // A zero flag starts a fallback search in gen020, first restricted to
                        // CMODE 'A', then without that restriction. If both searches find nothing,
                        // lcExchangecode stays equal to tcExchangecode.
                        if ((Convert.ToInt16(loDtchkExchange.Rows[0]["lnumericcode"])) == 0)
                        {
                            loDtchkExchange.Clear();
                            lcCommandtext = @"SELECT  a.lglcode FROM genlib.gen020 a where A.CATYPE='AS'";
                            lcCommandtext = lcCommandtext + @" AND a.FIRMNUMBER=ltrim(rtrim(:firmnumber))";
                            lcCommandtext = lcCommandtext + @" AND A.lstringcode=ltrim(rtrim(:transreference))";
                            lcCommandtext = lcCommandtext + @" AND A.CMODE='A'";
                            Filldatatable(loLdcommon, lcCommandtext, loDtchkExchange, new OracleParameter("firmnumber", loLdcommon.gcFirmnumber), new OracleParameter("transreference", Convert.ToString(dtXML.Rows[lnK]["TRANSREFERENCENUMBER"])));
                            if (loDtchkExchange.Rows.Count != 0)
                            {
                                lcExchangecode = Convert.ToString(loDtchkExchange.Rows[0]["lglcode"]);
                            }
                            else
                            {
                                loDtchkExchange.Clear();
                                lcCommandtext = @"SELECT  a.lglcode FROM genlib.gen020 a where A.CATYPE='AS'";
                                lcCommandtext = lcCommandtext + @" AND a.FIRMNUMBER=ltrim(rtrim(:firmnumber))";
                                lcCommandtext = lcCommandtext + @" AND A.lstringcode=ltrim(rtrim(:transreference))";
                                Filldatatable(loLdcommon, lcCommandtext, loDtchkExchange, new OracleParameter("firmnumber", loLdcommon.gcFirmnumber), new OracleParameter("transreference", Convert.ToString(dtXML.Rows[lnK]["TRANSREFERENCENUMBER"])));
                                if (loDtchkExchange.Rows.Count != 0)
                                {
                                    lcExchangecode = Convert.ToString(loDtchkExchange.Rows[0]["lglcode"]);
                                }
                            }
                        }
                        string sn = string.Empty;
                        string lcvch = string.Empty;
                        // When no bank row is found for the reference, acc and upa go into the
                        // line as ten spaces each.
                        string acc = "".PadLeft(10, ' ');
                        string upa = "".PadLeft(10, ' ');

                        string mode = string.Empty;

                        // The auto-pickup path needs a bank details row for this reference;
                        // without one, the row takes the EFT path below even when tlAutoBankpickup
                        // is true.
                        DataRow[] dtrw_report = loDtbankdetails.Select("nhdrepno='" + Convert.ToString(dtXML.Rows[lnK]["TRANSREFERENCENUMBER"]) + "'");
                        if (tlAutoBankpickup == true && dtrw_report.Length != 0)
                        {
                            string tcSeriescodenew = string.Empty;
                            // NEFT rows take the bank code, series and counter from the first pay
                            // XML row. With tnRtgsgeneratechequeno 0, a counter of 500 gives the
                            // first NEFT row 500 and the next 501. Otherwise each row reads the
                            // chequenumber of the first CUST008 row, which is not advanced here.
                            if (Convert.ToString(dtrw_report[0]["MODEOFOPERATION"]).Trim() == "NEFT")
                            {
                                tcCashbankcode1 = Convert.ToString(pDt.Rows[0]["blcode"]);
                                tcSeriescodenew = Convert.ToString(pDt.Rows[0]["fromibankname"]);
                                if (tnRtgsgeneratechequeno == 0)
                                {
                                    lnNewchequeno = Convert.ToInt32(pDt.Rows[0]["voucher_chequenumber"]);
                                    pDt.Rows[0]["VOUCHER_CHEQUENUMBER"] = Convert.ToInt64(pDt.Rows[0]["voucher_chequenumber"]) + 1;
                                }
                                else
                                {
                                    DataTable loDtchequeno = new DataTable();
                                    lcCommandtext = "SELECT  a.chequenumber from CUST.CUST008 a";
                                    Filldatatable(loLdcommon, lcCommandtext, loDtchequeno);
                                    if (loDtchequeno.Rows.Count != 0)
                                    {
                                        lnNewchequeno = Convert.ToInt64(loDtchequeno.Rows[0]["CHEQUENUMBER"]);
                                    }
                                }
                                if (llBankmaster)
                                {
                                    DataRow loBankrow = loDtbankaccount.Rows.Find(dtXML.Rows[lnK]["TRANSREFERENCENUMBER"]);
                                    if (loBankrow != null)
                                    {
                                        acc = Convert.ToString(loBankrow["account"]);
                                        upa = Convert.ToString(loBankrow["IFSC"]);
                                    }
                                }
                                else
                                {
                                    DataRow loClirow = loDtclitransfer.Rows.Find(dtXML.Rows[lnK]["TRANSREFERENCENUMBER"]);
                                    if (loClirow != null)
                                    {
                                        acc = Convert.ToString(loClirow["blcode"]);
                                        upa = Convert.ToString(loClirow["IFSC"]);
                                        mode = Convert.ToString(loClirow["TRANSFERMODE"]);
                                    }
                                }
                            }
                            else
                            {
                                // Other modes take the bank code from the bank details row and
                                // find the series and counter in pDtCli by that blcode. If pDtCli
                                // has no such row, the series falls back to tcSeriescode and
                                // lnNewchequeno keeps its previous value.
                                tcCashbankcode1 = Convert.ToString(dtrw_report[0]["blcode"]);
                                DataRow[] dt_nodature = pDtCli.Select("blcode='" + Convert.ToString(dtrw_report[0]["blcode"]) + "'");
                                if (dt_nodature.Length != 0)
                                {
                                    tcSeriescodenew = Convert.ToString(dt_nodature[0]["fromibankname"]);
                                    // With tnRtgsgeneratechequeno nonzero and the mode exactly
                                    // "IMPS", the number comes from chequenumber2 of CUST008; for
                                    // "RTGS" it comes from chequenumber1. This test is not
                                    // trimmed, so "RTGS " with a trailing space uses the pDtCli
                                    // counter instead.
                                    if (tnRtgsgeneratechequeno == 0 || (Convert.ToString(dtrw_report[0]["MODEOFOPERATION"]) != "RTGS" && Convert.ToString(dtrw_report[0]["MODEOFOPERATION"]) != "IMPS"))
                                    {
                                        lnNewchequeno = Convert.ToInt32(dt_nodature[0]["voucher_chequenumber"]);
                                        dt_nodature[0]["voucher_chequenumber"] = Convert.ToInt64(dt_nodature[0]["voucher_chequenumber"]) + 1;
                                    }
                                    else
                                    {
                                        DataTable loDtchequeno = new DataTable();
                                        // The switch trims the mode, but only an exact "RTGS" or
                                        // "IMPS" reaches it, so one of the two cases always sets
                                        // the query.
                                        switch (Convert.ToString(dtrw_report[0]["MODEOFOPERATION"]).Trim())
                                        {
                                            case "RTGS":
                                                lcCommandtext = @"SELECT  a.chequenumber1 chequenumber from CUST.CUST008 a";
                                                break;
                                            case "IMPS":
                                                lcCommandtext = @"SELECT  a.chequenumber2 chequenumber from CUST.CUST008 a";
                                                break;
                                        }
                                        Filldatatable(loLdcommon, lcCommandtext, loDtchequeno);
                                        if (loDtchequeno.Rows.Count != 0)
                                        {
                                            lnNewchequeno = Convert.ToInt64(loDtchequeno.Rows[0]["CHEQUENUMBER"]);
                                        }
                                    }
                                }
                                if (llBankmaster)
                                {
                                    DataRow loBankrow = loDtbankaccount.Rows.Find(dtXML.Rows[lnK]["TRANSREFERENCENUMBER"]);
                                    if (loBankrow != null)
                                    {
                                        acc = Convert.ToString(loBankrow["account"]);
                                        upa = Convert.ToString(loBankrow["IFSC"]);
                                    }
                                }
                                else
                                {
                                    DataRow loClirow = loDtclitransfer.Rows.Find(dtXML.Rows[lnK]["TRANSREFERENCENUMBER"]);
                                    if (loClirow != null)
                                    {
                                        acc = Convert.ToString(loClirow["blcode"]);
                                        upa = Convert.ToString(loClirow["IFSC"]);
                                        mode = Convert.ToString(loClirow["TRANSFERMODE"]);
                                    }
                                }
                            }
                            // An empty series name from the XML sources falls back to the caller's
                            // tcSeriescode.
                            if (String.IsNullOrEmpty(tcSeriescodenew))
                            {
                                tcSeriescodenew = tcSeriescode;
                            }
                            // loDtseries is cleared at the start of each row, so Rows[0] below is
                            // this row's counter. If no verified counter row exists, the output
                            // file is closed with the lines written so far and the run returns
                            // null.
                            lcCommandtext = "SELECT  a.lvchcode,a.cyearformat2 from voucher.vou002 a where a.cserialrefno='CHQPRINTFILE' and a.ctag='a' and a.cfirmnumber=ltrim(rtrim(:firmnumber))";
                            lcCommandtext = lcCommandtext + " and a.cyear=ltrim(rtrim(:financialyear)) and a.cmemoref1=ltrim(:seriescode) and a.cmemoref2=ltrim(:seriestag) and a.cdverifiedflag='Y' and a.cvertype='PAYMENT' FOR UPDATE WAIT 5";
                            Filldatatable(loLdcommon, lcCommandtext, loDtseries, new OracleParameter("firmnumber", loLdcommon.gcFirmnumber), new OracleParameter("financialyear", loLdcommon.gcFinancialyear), new OracleParameter("seriescode", tcSeriescodenew), new OracleParameter("seriestag", tcSeriestag));
                            if (loDtseries.Rows.Count == 0)
                            {
                                if (loTextout != null)
                                {
                                    //close the file
                                    loTextout.Close();
                                }
                                loLdcommon.gcErrormessage = "LDI-" + tcSeriescodenew + " FMSC-CADE-013,,,CHEQUEPRINT COUNTER WAS NOT ALLOCATED";
                                if (loLdcommon.gcConn.State == ConnectionState.Open)
                                {
                                    loLdcommon.gcConn.Close();
                                }

                                return null;
                            }
                            // cyearformat2 is read but not advanced here, so all rows of one
                            // series get the same sn.
                            Int32 lcLastchequeno = Convert.ToInt32(loDtseries.Rows[0]["cyearformat2"]);
                            string lprnYear1 = lcLastchequeno.ToString().Trim();
                            // sn is "CQD", then the series padded to five characters, then the
                            // counter padded to seven digits. For series "AB" and counter 42, sn
                            // is "CQDAB   0000042".
                            sn = "CQD" + tcSeriescodenew.PadRight(5, ' ') + lprnYear1.PadLeft(7, '0');
                            lcvch = Convert.ToString(dtrw_report[0]["MODEOFOPERATION"]);
                            // A NEFT amount above 200000 is written with mode RTGS. 250000 becomes
                            // RTGS; exactly 200000 stays NEFT.
                            if (lcvch.Trim() == "NEFT")
                            {
                                if (Convert.ToDouble(dtXML.Rows[lnK]["PAYMENTAMOUNT_"]) > 200000)
                                {
                                    lcvch = "RTGS";
                                }
                            }
                        }
                        else
                        {
                            // Same counter lookup as the auto-pickup path, but always with the
                            // caller's tcSeriescode.
                            lcCommandtext = "SELECT  a.lvchcode,a.cyearformat2 from voucher.vou002 a where a.cserialrefno='CHQPRINTFILE' and a.ctag='a' and a.cfirmnumber=ltrim(rtrim(:firmnumber))";
                            lcCommandtext = lcCommandtext + " and a.cyear=ltrim(rtrim(:financialyear)) and a.cmemoref1=ltrim(:seriescode) and a.cmemoref2=ltrim(:seriestag) and a.cdverifiedflag='Y' and a.cvertype='PAYMENT' FOR UPDATE WAIT 5";
                            Filldatatable(loLdcommon, lcCommandtext, loDtseries, new OracleParameter("firmnumber", loLdcommon.gcFirmnumber), new OracleParameter("financialyear", loLdcommon.gcFinancialyear), new OracleParameter("seriescode", tcSeriescode), new OracleParameter("seriestag", tcSeriestag));
                            if (loDtseries.Rows.Count == 0)
                            {
                                if (loTextout != null)
                                {
                                    //close the file
                                    loTextout.Close();
                                }
                                loLdcommon.gcErrormessage = "LDI-33935 FMSC-CADE-013,,,CHEQUEPRINT COUNTER WAS NOT ALLOCATED";
                                if (loLdcommon.gcConn.State == ConnectionState.Open)
                                {
                                    loLdcommon.gcConn.Close();
                                }

                                return null;
                            }
                            Int32 lcLastchequeno = Convert.ToInt32(loDtseries.Rows[0]["cyearformat2"]);
                            string lprnYear1 = lcLastchequeno.ToString().Trim();
                            mode = string.Empty;
                            if (llBankmaster)
                            {
                                DataRow loBankrow = loDtbankaccount.Rows.Find(dtXML.Rows[lnK]["TRANSREFERENCENUMBER"]);
                                if (loBankrow != null)
                                {
                                    acc = Convert.ToString(loBankrow["account"]);
                                    upa = Convert.ToString(loBankrow["IFSC"]);
                                }
                            }
                            else
                            {
                                // With parsed transfer file rows, this Select runs on the firm's
                                // account rows, which also carry the TRANSFERMODE passed to the
                                // narration.
                                DataRow[] dtrw = loDtbankaccount.Select("TRANSREFERENCENUMBER='" + Convert.ToString(dtXML.Rows[lnK]["TRANSREFERENCENUMBER"]) + "'");
                                if (dtrw.Length != 0)
                                {
                                    acc = Convert.ToString(dtrw[0]["account"]);
                                    upa = Convert.ToString(dtrw[0]["IFSC"]);
                                    mode = Convert.ToString(dtrw[0]["TRANSFERMODE"]);
                                }
                            }
                            sn = "CQD" + tcSeriescode.PadRight(5, ' ') + lprnYear1.PadLeft(7, '0');
                            // EFT rows take consecutive numbers from tnCqddno: starting at 1000,
                            // they get 1000, 1001 and so on. The NEFT and other branches never
                            // advance tnCqddno.
                            lcvch = "EFT";
                            lnNewchequeno = tnCqddno;
                            tnCqddno++;
                        }
                        string nrra4 = string.Empty;
                        string nrra1 = string.Empty;
                        string nrra2 = string.Empty;
                        string nrra3 = string.Empty;
                        string nrra5 = tcNarrationline4;
                        // && binds tighter than ||, so the XML narrations replace all four lines
                        // when any non-empty default line differs from the row's matching XML
                        // line. With default line one "A" and XML line one "B", all four come from
                        // the XML; otherwise the defaults are used.
                        if (!String.IsNullOrEmpty(tcNarrationline1) && Convert.ToString(dtXML.Rows[lnK]["NARRATION_1"]).Trim() != tcNarrationline1.Trim() || !String.IsNullOrEmpty(tcNarrationline2) && Convert.ToString(dtXML.Rows[lnK]["NARRATION_2"]).Trim() != tcNarrationline2.Trim() || !String.IsNullOrEmpty(tcNarrationline3) && Convert.ToString(dtXML.Rows[lnK]["NARRATION_3"]).Trim() != tcNarrationline3.Trim() || !String.IsNullOrEmpty(tcNarrationline4) && Convert.ToString(dtXML.Rows[lnK]["NARRATION_4"]).Trim() != tcNarrationline4.Trim())
                        {
                            nrra1 = Convert.ToString(dtXML.Rows[lnK]["NARRATION_1"]);
                            nrra2 = Convert.ToString(dtXML.Rows[lnK]["NARRATION_2"]);
                            nrra3 = Convert.ToString(dtXML.Rows[lnK]["NARRATION_3"]);
                            nrra5 = Convert.ToString(dtXML.Rows[lnK]["NARRATION_4"]);
                        }
                        else
                        {
                            nrra1 = tcNarrationline1;
                            nrra2 = tcNarrationline2;
                            nrra3 = tcNarrationline3;
                            nrra5 = tcNarrationline4;
                        }
                        // When a template row exists for the voucher mode, all four narrations are
                        // rebuilt from it, replacing the choice made above. For RTGS, NEFT and
                        // IMPS the mode name is passed, and for any other mode the cheque number
                        // is passed.
                        DataRow myRow = loDtvoucherdate.Rows.Find(lcvch.Trim());
                        if (myRow != null)
                        {
                            // The bank description comes from the bank master row whose LGLCODE
                            // equals acc; if none is found, an empty string is passed.
                            DataRow myRow1 = loDtvoucherType.Rows.Find(acc);
                            nrra1 = poRiskInfo.PaymentnarrationLegend(Convert.ToString(myRow["narration1"]), (null != myRow1) ? Convert.ToString(myRow1["lstringsdesc"]) : "", string.IsNullOrEmpty(upa) ? "" : upa, mode, "", ((lcvch.Trim() == "RTGS") || (lcvch.Trim() == "NEFT") || (lcvch.Trim() == "IMPS") ? lcvch.Trim() : lnNewchequeno.ToString().Trim()), Convert.ToString(dtXML.Rows[lnK]["TRANSREFERENCENUMBER"]));
                            nrra2 = poRiskInfo.PaymentnarrationLegend(Convert.ToString(myRow["narration2"]), (null != myRow1) ? Convert.ToString(myRow1["lstringsdesc"]) : "", string.IsNullOrEmpty(upa) ? "" : upa, mode, "", ((lcvch.Trim() == "RTGS") || (lcvch.Trim() == "NEFT") || (lcvch.Trim() == "IMPS") ? lcvch.Trim() : lnNewchequeno.ToString().Trim()), Convert.ToString(dtXML.Rows[lnK]["TRANSREFERENCENUMBER"]));
                            nrra3 = poRiskInfo.PaymentnarrationLegend(Convert.ToString(myRow["narration3"]), (null != myRow1) ? Convert.ToString(myRow1["lstringsdesc"]) : "", string.IsNullOrEmpty(upa) ? "" : upa, mode, "", ((lcvch.Trim() == "RTGS") || (lcvch.Trim() == "NEFT") || (lcvch.Trim() == "IMPS") ? lcvch.Trim() : lnNewchequeno.ToString().Trim()), Convert.ToString(dtXML.Rows[lnK]["TRANSREFERENCENUMBER"]));
                            nrra5 = poRiskInfo.PaymentnarrationLegend(Convert.ToString(myRow["narration4"]), (null != myRow1) ? Convert.ToString(myRow1["lstringsdesc"]) : "", string.IsNullOrEmpty(upa) ? "" : upa, mode, "", ((lcvch.Trim() == "RTGS") || (lcvch.Trim() == "NEFT") || (lcvch.Trim() == "IMPS") ? lcvch.Trim() : lnNewchequeno.ToString().Trim()), Convert.ToString(dtXML.Rows[lnK]["TRANSREFERENCENUMBER"]));
                        }

                        // Fields are joined with '~'. A '-' is glued to the front of acc and an
                        // 'N' to the front of the mode, with no separator between them.
                        // PAYMENTAMOUNT is written as read, while PAYMENTAMOUNT_ is parsed as a
                        // double and written twice.
                        nrra4 = sn + "~";
                        // The dd-MMM-yyyy month abbreviation comes from the current culture.
                        nrra4 = nrra4 + tdVoucherdate.ToString("dd-MMM-yyyy") + "~";
                        nrra4 = nrra4 + tcCashbankcode1 + "~";
                        nrra4 = nrra4 + lcExchangecode + "~";
                        nrra4 = nrra4 + dtXML.Rows[lnK]["PAYMENTAMOUNT"].ToString() + "~";
                        nrra4 = nrra4 + lnNewchequeno.ToString().Trim() + "~";
                        nrra4 = nrra4 + System.Convert.ToString(System.Convert.ToDouble(dtXML.Rows[lnK]["PAYMENTAMOUNT_"])) + "~";
                        nrra4 = nrra4 + csprn + "~";
                        nrra4 = nrra4 + Ctypeofstatement + "~";
                        nrra4 = nrra4 + System.Convert.ToString(dtXML.Rows[lnK]["TRANSREFERENCENUMBER"]) + "~";
                        nrra4 = nrra4 + System.Convert.ToString(System.Convert.ToDouble(dtXML.Rows[lnK]["PAYMENTAMOUNT_"])) + "~";
                        nrra4 = nrra4 + cDescription + "~";
                        nrra4 = nrra4 + nrra1 + "~";
                        nrra4 = nrra4 + nrra2 + "~";
                        nrra4 = nrra4 + nrra3 + "~";
                        nrra4 = nrra4 + nrra5 + "~";
                        nrra4 = nrra4 + Convert.ToString(lnRow) + "~";
                        nrra4 += "-";
                        nrra4 = nrra4 + acc + "~";
                        nrra4 += "~";
                        nrra4 = nrra4 + upa + "~";
                        nrra4 += "~";
                        nrra4 = nrra4 + Lomails + "~";
                        nrra4 += "~";
                        nrra4 = nrra4 + Convert.ToString(Lprinted) + "~";
                        nrra4 = nrra4 + Lspprint + "~";
                        nrra4 += "~";
                        nrra4 += "N";
                        nrra4 = nrra4 + lcvch + "~";
                        nrra4 += "~";
                        nrra4 = nrra4 + tnPaymentpurpose.ToString() + "~";
                        // Lines are written as each row is processed, so an early return leaves
                        // the lines already written in the file.
                        loTextout.WriteLine(nrra4);

                    }
                }
                //close the file
                if (loTextout != null)
                {
                    // The file is closed before the connection, and the success text replaces any
                    // earlier message.
                    loTextout.Close();
                }

                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                loLdcommon.gcErrormessage = "LDI-37703 File Data Generated Successfully!";
                // The caller gets the vou002 rows loaded under the lock plus the added row with
                // the file path.
                return loDtvoucherautodet;

            }
            catch (Exception ex)
            {
                int line = 0;
                // This extracts the line number from the stack trace when a frame with line info
                // exists. The number is taken from the matched digits only.
                if (Regex.IsMatch(ex.StackTrace, @"(at )[^&&.][^:]+line (\d+)"))
                {
                    // A match starting at the first character of the stack trace is ignored, and
                    // with no match at all the line stays 0.
                    if (Regex.Match(ex.StackTrace, @"(at )[^&&.][^:]+line (\d+)").Index > 0)
                    {
                        line = Convert.ToInt32(Regex.Match(ex.StackTrace, @"(at )[^&&.][^:]+line (\d+)").Groups[2].Value);
                    }
                }
                // The logged message carries the exception text, the method name and the extracted
                // line. lcCommandtext is passed to the log, so it shows the last SQL text built
                // before the failure.
                loLdcommon.gcErrormessage = "LDI-" + ex.Message + Environment.NewLine + "Event:- " + MethodBase.GetCurrentMethod().Name + " Line : " + line;
                loLdcommon.WriteToErrorLog("LDS-33340", ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, lcCommandtext);
                // The reader is left open only when an exception is thrown while the transfer file
                // is being read.
                if (loStreamreader != null)
                {
                    loStreamreader.Close();
                }
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }

                return null;
            }
        }

        /// <summary>
        /// Runs one SELECT on the shared connection with binding by name, so one parameter serves
        /// every repeated placeholder of the same name. The adapter is stored in
        /// loLdcommon.moDataadapter and replaced on each call. Fill adds rows to the table it is
        /// given, which is why callers clear a table before reusing it.
        /// </summary>
        private void Filldatatable(Ldcommon.ldclasslibrary loLdcommon, string tcCommandtext, DataTable toDatatable, params OracleParameter[] toParameters)
        {
            OracleCommand loSelectcommand = loLdcommon.gcConn.CreateCommand();
            loSelectcommand.CommandText = tcCommandtext;
            loSelectcommand.CommandType = CommandType.Text;
            loSelectcommand.BindByName = true;
            foreach (OracleParameter loParameter in toParameters)
            {
                loSelectcommand.Parameters.Add(loParameter);
            }
            loLdcommon.moDataadapter = new OracleDataAdapter(loSelectcommand);
            loLdcommon.moDataadapter.Fill(toDatatable);
        }
    }
}
