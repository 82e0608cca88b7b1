/*
 * Prints a fixed-width client demat report to the DosPrinting output stream, one block per client
 * with demat transaction rows grouped by type, followed by any holding rows for that client.
 * PrintBody drives the whole run: it sets the type labels, loads print options and run date, then
 * for each copy walks the clients. It calls lReport_Body_Heading for each new client or page and
 * CheckNextPageBreak before rows. lnPlineno is shared by these methods and counts lines used on
 * the current page. PrintBody closes SW at the end, so it must be the last call on a Ledger.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Model;

namespace BLL
{
    /// <summary>
    /// Holds no state or logic of its own besides the nested Ledger printer and an empty
    /// constructor.
    /// </summary>
    public class DosClientDematConf : BllDisposable
    {

        public DosClientDematConf()
        {
        }

        /// <summary>
        /// Uses the inherited DosPrinting members (SW, lnPlineno, lnPgbreak, lnPageno,
        /// print-control strings) as the page state shared by every method here.
        /// </summary>
        public class Ledger : DosPrinting
        {
            #region "Variables"

            /// <summary>
            /// Supplies the run date through GetRundate and the compliance officer name, email and
            /// phone shown in every page heading.
            /// </summary>
            private Model.modUser CurrUserObj { get; set; }

            private string lcSCRIPCODE = string.Empty;
            private string lcSCRIPNAME = string.Empty;
            private string lcISINCODE = string.Empty;
            private string lcSettlNo = string.Empty;
            private string lcBookType = string.Empty;
            private string lcClientCode = string.Empty;
            private string lcClientName = string.Empty;
            private string lcBrokerCode = string.Empty;

            private double lnBalQty = 0;
            private double lnSellQty = 0;
            private double lnBuyQty = 0;
            private double lnBeneficiaryQty = 0;
            private string lcTranType = string.Empty;
            private string lcBeneficiaryDpID = string.Empty;
            private string lcBeneficiaryName = string.Empty;
            /// <summary>
            /// Maps NDEMATTYPE codes 0 to 6 to section labels; PrintBody fills it, and the labels
            /// are padded to 15 characters.
            /// </summary>
            private Dictionary<int, string> lcTradeType = new Dictionary<int, string>();

            #endregion

            #region "Constructor"

            public Ledger(Model.modUser vCurrUserObj)
            {
                this.CurrUserObj = vCurrUserObj;
            }

            #endregion

            #region "Body Image"

            /// <summary>
            /// loDataTable holds demat transactions, loDataTable1 holds holdings matched to clients
            /// by code, and loExchSetupParm feeds the exchange registration lines in each heading.
            /// </summary>
            public void PrintBody(List<ClientDematDetails> loDataTable, List<beneficiaryholdingSC> loDataTable1, List<GetExcWiseSetupParam> loExchSetupParm)
            {
                // Add throws on an existing key, so a second PrintBody call on the same Ledger
                // fails here.
                lcTradeType.Add(0, "HOLDINGS AS ON ");
                lcTradeType.Add(1, "INWARDS        ");
                lcTradeType.Add(2, "OUTWARDS       ");
                lcTradeType.Add(3, "STOCK INVEST   ");
                lcTradeType.Add(4, "BUYBACK/DI     ");
                lcTradeType.Add(5, "DP TO DP       ");
                lcTradeType.Add(6, "MF             ");

                GetOptionSelect(false, "");

                this.GetRundate(CurrUserObj);

                // Each copy resets the line, page and skip counters, so every copy starts again at
                // page 1.
                for (int ln1 = 0; ln1 <= (tnTotcopies - 1); ln1++)
                {
                    lnPlineno = 0;
                    lnPageno = 1;
                    tnPageskip = 0;
                    llBottomconfirmation = false;


                    // lnPlineno was just set to 0, so this branch runs only when lnPgbreak is not
                    // above zero.
                    if (lnPlineno >= lnPgbreak)
                    {
                        this.lReport_Body_PageBreak();
                        lnPageno = lnPageno + 1;
                        this.lReport_Body_Heading(loExchSetupParm, lcClientCode, lcClientName, lcBrokerCode);
                    }

                    // Keeps the first row of each trimmed client code, in order of first
                    // appearance, as that client's representative.
                    foreach (var loInwardCD in loDataTable.GroupBy(x => x.CCLIENTCODE.Trim()).Select(cd => cd.First()).ToList())
                    {
                        // Collects the rows whose untrimmed code equals the representative's
                        // exactly, giving this client's transactions.
                        List<Model.ClientDematDetails> loClientList = loDataTable.Where(x => x.CCLIENTCODE == loInwardCD.CCLIENTCODE).ToList();

                        this.lcClientCode = loInwardCD.CCLIENTCODE;
                        this.lcClientName = loInwardCD.CCLIENTNAME;
                        // lcBrokerCode carries the joined correspondence address, with ten-space
                        // gaps before state, pincode and country, and is printed as the line under
                        // the client name.
                        this.lcBrokerCode = loInwardCD.CCORRADDRESS1 + " " + loInwardCD.CCORRADDRESS2 + " " + loInwardCD.CCORRADDRESS3 + " " + loInwardCD.CCITY1 + "          " + loInwardCD.CCORRSTATE + "          " + loInwardCD.NCORRPINCODE.ToString() + "          " + loInwardCD.CCORRCOUNTRY;

                        // Every client starts with a fresh heading, which leaves lnPlineno at 37
                        // before CheckNextPageBreak compares it with lnPgbreak.
                        this.lReport_Body_Heading(loExchSetupParm, lcClientCode, lcClientName, lcBrokerCode);
                        this.CheckNextPageBreak(loExchSetupParm);


                        // Makes one section per distinct NDEMATTYPE, taken in order of first
                        // appearance within the client.
                        foreach (var loInward in loClientList.GroupBy(x => x.NDEMATTYPE).Select(cd => cd.First()).ToList())
                        {
                            // A demat type outside 0 to 6 is not in lcTradeType and throws
                            // KeyNotFoundException.
                            var lcdematvalue = lcTradeType[Convert.ToInt32(loInward.NDEMATTYPE)];
                            lcBookType = lcdematvalue.ToString();
                            this.WritetoFile(lnSameLine, lcBookType);
                            // The section label is counted as three lines of the page.
                            lnPlineno = lnPlineno + 3;

                            this.CheckNextPageBreak(loExchSetupParm);

                            List<ClientDematDetails> locheck = loClientList.Where(x => x.NDEMATTYPE == loInward.NDEMATTYPE).ToList();

                            if (locheck.Count() > 0)
                            {
                                foreach (ClientDematDetails lo in locheck)
                                {
                                    // Checked before each row, so a page fills up to lnPgbreak
                                    // before a new heading is written.
                                    this.CheckNextPageBreak(loExchSetupParm);

                                    // Each field is padded and then cut to an exact width, giving
                                    // a 161-character row after the condense code. Longer values
                                    // are truncated and shorter ones padded. For example, NRECQTY
                                    // 25 formats as "25.00" and prints right-aligned as five
                                    // spaces then "25.00". A zero settlement number prints as
                                    // seven blanks, and a zero quantity prints as "0".
                                    this.lcBookType = this.lcCondensemode + lo.DTRANSFERDATE.ToString("dd/MM/yyyy").PadRight(10).Substring(0, 10) + "" +
                                                        lo.CBOOKTYPE.PadRight(15).Substring(0, 15) + "" +
                                                        (lo.NSETTLEMENTNUMBER.Equals(0) ? "" : lo.NSETTLEMENTNUMBER.ToString()).PadLeft(7).Substring(0, 7) + "" +
                                                        lo.CSCRIPCODE.Trim().PadRight(10).Substring(0, 10) + "" +
                                                        lo.CSCRIPNAME.Trim().PadRight(20).Substring(0, 20) + "" +
                                                        lo.CISINCODE.Trim().PadRight(12).Substring(0, 12) + "" +
                                                        lo.CDIRECTCLIENTCODE.Trim().PadRight(10).Substring(0, 10) + "" +
                                                        lo.CDIRECTNAME.Trim().PadRight(20).Substring(0, 20) + "" +
                                                        lo.CDPCODE.Trim().PadRight(10).Substring(0, 10) + "" +
                                                        lo.CDPID.Trim().PadRight(10).Substring(0, 10) + "" +
                                                        lo.CTRANSFERFLAG.Trim().PadRight(3).Substring(0, 3) + "" +
                                                        lo.NSERIAL.ToString().Trim().PadLeft(12).Substring(0, 12) + "" +
                                                        lo.CRECDEPOSITORY.Trim().PadRight(2).Substring(0, 2) + "" +
                                                        (!lo.NRECQTY.Equals(0) ? lo.NRECQTY.ToString("F", System.Globalization.CultureInfo.InvariantCulture) : "0").Trim().PadLeft(10).Substring(0, 10) + "" +
                                                        (!lo.NGIVQTY.Equals(0) ? lo.NGIVQTY.ToString("F", System.Globalization.CultureInfo.InvariantCulture) : "0").Trim().PadLeft(10).Substring(0, 10) +
                                                    PrintLine;

                                    this.WritetoFile(lnSameLine, lcBookType);
                                    lnPlineno = lnPlineno + 1;

                                }
                            }
                        }

                        // The holdings block is printed only when loDataTable1 has at least one
                        // row for this client code.
                        if (loDataTable1.Where(x=>x.CLIENTOCODE == loInwardCD.CCLIENTCODE).Count() > 0)
                        {
                            this.lcBookType = "No Holding Details";
                            this.WritetoFile(lnSameLine, lcBookType);
                            // The holdings label is counted as two lines.
                            lnPlineno = lnPlineno + 2;

                            this.CheckNextPageBreak(loExchSetupParm);

                            foreach (var lo in loDataTable1.Where(x => x.CLIENTOCODE == loInwardCD.CCLIENTCODE))
                            {
                                this.CheckNextPageBreak(loExchSetupParm);

                                // Builds a 91-character holding row. Quantity uses invariant "F"
                                // formatting, but the rate, value and factor columns use
                                // ToString() in the current culture. Every column is left-aligned
                                // except the last factor column, which is right-aligned in 10
                                // characters.
                                this.lcBookType = this.lcCondensemode + lo.DPCODE.PadRight(9).Substring(0, 9) + "" +
                                                    lo.DPID.PadRight(9).Substring(0, 9) + "" +
                                                    lo.COMPCODE.PadRight(10).Substring(0, 10) + "" +
                                                    lo.SCRIPNAME.PadRight(20).Substring(0, 20) + "" +
                                                    (!lo.QUANTITY.Equals(0) ? lo.QUANTITY.ToString("F", System.Globalization.CultureInfo.InvariantCulture) : "0").PadRight(9).Substring(0, 9) + "" +
                                                    (!lo.NMARKETRATE.Equals(0) ? lo.NMARKETRATE.ToString() : "0").PadRight(7).Substring(0, 7) + "" +
                                                    (!lo.NMARKETVALUE.Equals(0) ? lo.NMARKETVALUE.ToString() : "0").PadRight(13).Substring(0, 13) + "" +
                                                    (!lo.NVALFACTOR.Equals(0) ? lo.NVALFACTOR.ToString() : "0").PadRight(4).Substring(0, 4) + "" +
                                                     (!lo.NFACTORVALUE.Equals(0) ? lo.NFACTORVALUE.ToString() : "0").PadLeft(10).Substring(0, 10) +
                                                PrintLine;

                                this.WritetoFile(lnSameLine, lcBookType);
                                lnPlineno = lnPlineno + 1;

                            }
                        }
                    }
                }
                // Written once after all copies: a 175-dash rule in condensed 12-cpi mode,
                // followed by Font_Portrait and a newline.
                this.WritetoFile(1, lcCpi12 + this.lcCondensemode + new string('-', 175) + Font_Portrait + cApplicationNewLineChar);
                this.WritetoFile(1, this.lcPrintLine);

                // After Close, SW can take no more writes.
                this.SW.Flush();
                this.SW.Close();
            }


            #endregion

            #region "Routines"

            /// <summary>
            /// Called before rows, this starts a new page and repeats the current client's heading
            /// once the line count reaches lnPgbreak. The heading then sets lnPlineno to 37.
            /// </summary>
            private void CheckNextPageBreak(List<GetExcWiseSetupParam> loExchSetupParm)
            {
                if (lnPlineno >= lnPgbreak)
                {
                    lnPlineno = 0;
                    this.lReport_Body_PageBreak();
                    lnPageno = lnPageno + 1;
                    this.lReport_Body_Heading(loExchSetupParm, lcClientCode, lcClientName, lcBrokerCode);
                }
            }


            /// <summary>
            /// The parameters shadow the fields of the same names, and callers pass those fields.
            /// The method builds the three heading strings, passes them to GetHeading with a
            /// 175-character print width, and resets the line count.
            /// </summary>
            private void lReport_Body_Heading(List<GetExcWiseSetupParam> loExchSetupParm, string lcClientCode, string lcClientName, string lcBrokerCode)
            {
                this.lcReportnumber = "DPDISBOOK";
                this.lcReportHeading = "Client Demat Configuration details ";

                this.lcDataHeading = lcCondensemode + "DTRANSFERDATE BOOKTYPE        SETTLEMENTNO SCRIPCODE  SCRIPNAME           ISINCODE     CLIENTNO   CLIENTNAME           DPCODE DPID     TRANSFERFLAG SERIALNO RD  BAL_QTY QTY      ";

                // An empty or whitespace tcExchangecode is shown as "All Exchange", with the
                // report dates in dd/MM/yyyy format.
                lcDateFrom = lcCondensemode + "Exchange : " + ((!string.IsNullOrWhiteSpace(tcExchangecode)) ? tcExchangecode : "All Exchange") + " From : " + tdStartdate.ToString("dd/MM/yyyy") + " To : " + tdEnddate.ToString("dd/MM/yyyy") + " ; ";

                // Blank compliance values print as empty strings, and filled ones are trimmed.
                lcDateFrom = lcDateFrom + string.Format(",Compliance Name : {0} , Compliance Email : {1} , Compliance Phone : {2}", !string.IsNullOrWhiteSpace(CurrUserObj.ComplianceOfficer) ? CurrUserObj.ComplianceOfficer.Trim() : string.Empty,
                !string.IsNullOrWhiteSpace(CurrUserObj.ComplianceEmail) ? CurrUserObj.ComplianceEmail.Trim() : string.Empty,!string.IsNullOrWhiteSpace(CurrUserObj.CompliancePhone) ? CurrUserObj.CompliancePhone.Trim() : string.Empty);

                // Condensed 12-cpi codes are appended to the title unless tcReportselect is
                // "ONLYREPORT"; in that case the title is left unchanged.
                if (tcReportselect != "ONLYREPORT") this.lcReportHeading = this.lcReportHeading + lcCpi12 + lcCondensemode; else this.lcReportHeading = this.lcReportHeading + string.Empty;

                if (loExchSetupParm != null && loExchSetupParm.Count > 0)
                {
                    lcDateFrom = lcDateFrom + Environment.NewLine;
                    // Lays out exchange registration entries three per line. When i reaches 3, a
                    // newline is added, the entry is written and i restarts at 1. Five entries
                    // print as three, then two; seven print as three, three, then one.
                    int i = 0;
                    foreach (GetExcWiseSetupParam lo in loExchSetupParm)
                    {
                        if (i < 3)
                        {
                            lcDateFrom = lcDateFrom + lcCondensemode + " " + lo.CExchangeCode.PadRight(4, ' ') + " " + lo.CSebiRegistrationNumber.PadRight(20, ' ');
                            i = i + 1;
                        }
                        else
                        {
                            i = 0;
                            lcDateFrom = lcDateFrom + Environment.NewLine;
                            lcDateFrom = lcDateFrom + lcCondensemode + " " + lo.CExchangeCode.PadRight(4, ' ') + " " + lo.CSebiRegistrationNumber.PadRight(20, ' ');
                            i = i + 1;
                        }
                    }
                }
                lcDateFrom = lcDateFrom + Environment.NewLine;
                // The label "Client Code" is followed by lcClientCode and "Client Name" by
                // lcClientName. The PadRight(10) applies only to the empty literal, so it adds ten
                // spaces rather than padding the code.
                lcDateFrom = lcDateFrom + "" + Bold_On + "Client Code   " + lcClientCode + ""
                           .PadRight(10, ' ') + "Client Name    " + lcClientName + Bold_Off + Environment.NewLine;
                lcDateFrom = lcDateFrom + lcBrokerCode + Environment.NewLine;
                lcDateFrom = lcDateFrom + "" + Environment.NewLine;
                lcDateFrom = lcDateFrom + "";
                lcDateFrom = lcDateFrom + "";

                this.GetHeading(lcReportnumber, //File Name , (string)
                                lcReportHeading, //Report Heading 1 , (string)          
                                lcDataHeading, //Report Heading 2 , (string)          
                                lcDateFrom, //Report Heading 3 , (string)          
                                175, //PrintLine Count , (Int)          
                                true, //New Page , (Boolean)
                                true, // Size -> Condense True, False :(Boolean)          
                                false, // UserName & DateTime Required Export Irrespective of Form Fields , (Boolean)             
                                false);

                // The heading is treated as taking 37 lines, so only lnPgbreak minus 37 lines
                // remain for rows on each page.
                lnPlineno = 37;

            }

            /// <summary>
            /// Passes lcPrintLine as the rule text, or an empty string when it is blank, with the
            /// same 175-character width as the heading.
            /// </summary>
            private void lReport_Body_PageBreak()
            {
                this.GetPageBreak((!string.IsNullOrWhiteSpace(lcPrintLine) ? lcPrintLine : string.Empty), 175, true);
            }

            #endregion

        }
    }
}
