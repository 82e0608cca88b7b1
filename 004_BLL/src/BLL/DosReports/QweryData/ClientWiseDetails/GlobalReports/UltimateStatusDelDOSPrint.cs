/*
 * Writes the global ultimate status and delivery report as fixed-width text pages through the
 * DosPrinting base, either grouped by client or grouped by scrip. Each print method first reads
 * the print options and run date, then repeats the whole report once per copy, resetting page
 * counters at the start of each copy. Rows are grouped, each group gets a title line, and each
 * entity becomes one padded line of quantity columns. The shared line counter lnPlineno is
 * compared with lnPgbreak before and after writing; when it reaches the limit, Print_footer, a
 * page number increment and Print_header start a new page.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BLL.DosReports.QweryData.ClientWiseDetails.GlobalReports
{
    /// <summary>
    /// Outer holder for the report's printing class; it has no members of its own besides an empty
    /// constructor.
    /// </summary>
    public class UltimateStatusDelDOSPrint : BLL.BllDisposable
    {
        public UltimateStatusDelDOSPrint() { }

        /// <summary>
        /// Carries the logged-in user so headings can show the financial year and the run date can
        /// be read; all page, heading and option state comes from the DosPrinting base.
        /// </summary>
        public class Ledger : DosPrinting
        {
            private Model.modUser _currUserObj;

            /// <summary>
            /// The user object must be set here because Print_Header reads
            /// CurrUserObj.FinancialYear and both print methods pass it to GetRundate.
            /// </summary>
            public Ledger(Model.modUser vCurrUserObj)
            {
                this.CurrUserObj = vCurrUserObj;
            }

            private Model.modUser CurrUserObj { get => _currUserObj; set => _currUserObj = value; }

            /// <summary>
            /// Builds the report number, the report and data headings and the date line from the
            /// criteria and base-class state, then hands them to GetHeading with a page width of
            /// 178. Called at the start of each copy and again after every forced page break.
            /// </summary>
            private void Print_Header(Model.UltimateStatusDeliveryCriteria vCriteriaObj)
            {

                // The report number comes from the enum member's name: its first character is
                // dropped and underscores become dots before the text is passed to M_CONVI.
                lcReportnumber = BLL.GlobalPieces.DesFunctions.M_CONVI(BLL.DosReports.ManagementInformationReport.DosReportNo.Ultimate_Status__DeliveyReport_BC10_Dos.ToString().Substring(1).Replace('_', '.'));

                // Only the Dos and CA form types set a heading here; any other form type leaves
                // lcReportHeading as it was before the call.
                if (vCriteriaObj.FormType == FormTypeName.Dos)
                {
                    lcReportHeading = string.Format("ULTIMATE STATUS & DELIVERY REPORT / DOS FORM  FOR THE YEAR {0}.", this.CurrUserObj.FinancialYear);
                }
                else if(vCriteriaObj.FormType == FormTypeName.CA)
                {
                    lcReportHeading = string.Format("ULTIMATE STATUS & DELIVERY REPORT / CA FORM  FOR THE YEAR {0}", this.CurrUserObj.FinancialYear);
                }

                // In condensed mode the lcCpi12 and lcCondensemode control strings are appended so
                // the heading prints in the narrower mode; otherwise the heading is left
                // unchanged.
                if (tcReportselect != Model.CondensedMode.Default)
                    lcReportHeading = lcReportHeading + lcCpi12 + lcCondensemode;
                else
                    lcReportHeading = lcReportHeading + string.Empty;
                lcDataHeading = "SCRIPWISE ULTIMATE STATUS BALANCING ACROSS GLOBAL ENTRY LEVEL FOR THE PERIOD ";

                if (tcReportselect != Model.CondensedMode.Default)
                    lcDataHeading = lcDataHeading + lcCpi12 + lcCondensemode;

                // The calendar note follows the same form-type choice as the report heading, so
                // Dos and CA get matching texts.
                if (vCriteriaObj.FormType == FormTypeName.Dos)
                {
                    lcDataHeading = lcDataHeading + " (AS PER DOS CALENDAR)";
                }
                else if (vCriteriaObj.FormType == FormTypeName.CA)
                {
                    lcDataHeading = lcDataHeading + " (AS PER CA CALENDAR)";
                }

                string _MisMach = string.Empty;

                // The mismatch wording depends only on the transaction code: the buy code gives
                // the withdrawn text, every other code gives the received text.
                if (tcTransactioncode == BLL.GlobalPieces.DosEnums.TransactionCode.BuyTransactionCode)
                {
                    _MisMach = " TRDS STOCK SUPERIMPOSED ON WITHDRAWN";
                }
                else
                {
                    _MisMach = " TRDS STOCK SUPERIMPOSED ON RECEIVED";
                }

                // When Onlymismatch converts to the text "Default", the line ends with CLOSING
                // DATE; for any other value it ends with a fixed text followed by the mismatch
                // wording chosen above.
                lcDateFrom = lcCondensemode + "  FROM " + tdStartdate.ToString("dd MMM yyyy") + " TO " + (vCriteriaObj.Onlymismatch.ToString() == "Default" ? "CLOSING DATE" : " TRDS STOCK SUPERIMPOSED ON RECEIVED" + _MisMach);

                this.GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 178,IsCompanyRequire:false);

                // Moves the line counter past the eight heading lines; callers that start a new
                // page overwrite this value right after the call.
                this.lnPlineno = this.lnPlineno + 8;
            }

            /// <summary>
            /// Ends the current page at the 178-character width; callers increment lnPageno and
            /// print a new header after it.
            /// </summary>
            private void Print_footer()
            {
                this.GetPageBreak(this.lcPrintLine, 178, true);
            }

            /// <summary>
            /// Prints one section per distinct client code, listing that client's scrip rows with
            /// two-decimal quantities. Must be called on a Ledger whose user is set; the data list
            /// is grouped in memory, so it is read once per copy.
            /// </summary>
            public void PrintBodyByClient(System.Collections.Generic.List<Model.UltimateStatusDeliveryEntity> _listUltimateStatusDeliveryEntity, Model.UltimateStatusDeliveryCriteria _UltimateStatusDeliveryCriteria, string ClientCode)
            {
               
                // A page is treated as full once 45 counted lines are reached.
                this.lnPgbreak = 45;

                this.GetOptionSelect();
                this.GetRundate(CurrUserObj);
                // Each pass writes one complete copy; the counters below are reset so every copy
                // begins at page 1.
                for (int ll = 0; ll <= tnTotcopies - 1; ll++)
                {
                    //  assigning page & fresh format control values starts 

                    this.lnPlineno = 0;
                    this.lnPageno = 1;
                    tnPageskip = 0;
                    //assigning page & fresh format control values ends 
                    int i = 0;
                    Print_Header(_UltimateStatusDeliveryCriteria);
                    // Distinct client codes in the order they first appear; the query is deferred,
                    // so Count() and the foreach below each enumerate it.
                    var _TranGpRecords = _listUltimateStatusDeliveryEntity.GroupBy(Obj => new { Obj.ClientCode }).Select(a => a.Key);
                    int lcTotalRows = _TranGpRecords.Count();
                    //Records Will be identified 
                    foreach (var TGpObj in _TranGpRecords)
                    {



                        // Collects every row of this client in input order; the match is an exact,
                        // case-sensitive string comparison.
                        List<UltimateStatusDeliveryEntity> _FilteredObjEnums = _listUltimateStatusDeliveryEntity.Where(j => j.ClientCode.Equals(Convert.ToString(TGpObj.ClientCode))).ToList();


                        if (_FilteredObjEnums.Count == 0) continue;

                        if (_FilteredObjEnums.Count > 0)
                        {
                            this.llBottomconfirmation = false;
                            //HEADING FOR AFTER PAGE BREAK STARTS 
                            if (this.lnPlineno >= this.lnPgbreak)
                            {
                                Print_footer();
                                this.lnPageno = this.lnPageno + 1;
                                Print_Header(_UltimateStatusDeliveryCriteria);
                                // After a page break triggered before a group title, the counter
                                // restarts at 17; the other break points below restart it at 16.
                                this.lnPlineno = 17;
                            }
                            //HEADING FOR AFTER PAGE BREAK ENDS 

                            string lcData = string.Format("{0}. {1}", _FilteredObjEnums[0].ClientCode, _FilteredObjEnums[0].ClientName);
                            i += 1;


                            this.WritetoFile(this.lnSameLine, lcData);
                            this.lnPlineno = this.lnPlineno + 2;

                            foreach (var _Obj in _FilteredObjEnums)
                            {


                                //HEADING FOR AFTER PAGE BREAK STARTS 
                                if (this.lnPlineno >= this.lnPgbreak)
                                {
                                    Print_footer();
                                    this.lnPageno = this.lnPageno + 1;
                                    Print_Header(_UltimateStatusDeliveryCriteria);
                                    this.lnPlineno = 16;
                                }
                                //HEADING FOR AFTER PAGE BREAK ENDS 
                                this.llBottomconfirmation = false;
                                // In condensed mode each row starts with the condensed control
                                // string so it fits the narrower pitch.
                                string SingleLine = tcReportselect != Model.CondensedMode.Default ? lcCondensemode : "";
                                // Fields are trimmed, padded and cut to fixed widths: code 10,
                                // name 21, then quantities of 10, 12 (eight columns), 10, rate 12
                                // and value 15, for 174 characters plus lcVbtab. Zero prints as
                                // blanks; an opening quantity of 1234.5 becomes "1234.50"
                                // right-aligned as "   1234.50", and anything longer than its
                                // width loses its rightmost characters.
                                SingleLine = SingleLine + _Obj.ScripCode.Trim().PadRight(11).Substring(0, 10) + lcVbtab +
                                             _Obj.ScripName.Trim().PadRight(21).Substring(0, 21) +
                                             Convert.ToString(_Obj.OpeningQty == 0 ? "" : Convert.ToString(string.Format("{0:0.00}",_Obj.OpeningQty))).Trim().PadLeft(10).Substring(0, 10) +
                                             Convert.ToString(_Obj.PurchaseQty == 0 ? "" : Convert.ToString(string.Format("{0:0.00}", _Obj.PurchaseQty))).Trim().PadLeft(12).Substring(0, 12) +
                                             Convert.ToString(_Obj.PurchaseDeliverd == 0 ? "" : Convert.ToString(string.Format("{0:0.00}", _Obj.PurchaseDeliverd))).Trim().PadLeft(12).Substring(0, 12) +
                                             Convert.ToString(_Obj.SoldQty == 0 ? "" : Convert.ToString(string.Format("{0:0.00}", _Obj.SoldQty))).Trim().PadLeft(12).Substring(0, 12) +
                                             Convert.ToString(_Obj.SalesDelivered == 0 ? "" : Convert.ToString(string.Format("{0:0.00}", _Obj.SalesDelivered))).Trim().PadLeft(12).Substring(0, 12) +
                                             Convert.ToString(_Obj.ToDeliver == 0 ? "" : Convert.ToString(string.Format("{0:0.00}", _Obj.ToDeliver))).Trim().PadLeft(12).Substring(0, 12) +
                                             Convert.ToString(_Obj.ToReceive == 0 ? "" : Convert.ToString(string.Format("{0:0.00}", _Obj.ToReceive))).Trim().PadLeft(12).Substring(0, 12) +
                                             Convert.ToString(_Obj.BenStock == 0 ? "" : Convert.ToString(string.Format("{0:0.00}", _Obj.BenStock))).Trim().PadLeft(12).Substring(0, 12) +
                                             Convert.ToString(_Obj.PoaQty == 0 ? "" : Convert.ToString(string.Format("{0:0.00}", _Obj.PoaQty))).Trim().PadLeft(12).Substring(0, 12) +
                                             Convert.ToString(_Obj.NetStock == 0 ? "" : Convert.ToString(string.Format("{0:0.00}", _Obj.NetStock))).Trim().PadLeft(10).Substring(0, 10) +
                                             Convert.ToString(_Obj.MarketRate == 0 ? "" : Convert.ToString(string.Format("{0:0.00}", _Obj.MarketRate))).Trim().PadLeft(12).Substring(0, 12) +
                                             Convert.ToString(_Obj.NetStockVal == 0 ? "" : Convert.ToString(string.Format("{0:0.00}", _Obj.NetStockVal))).Trim().PadLeft(15).Substring(0, 15);

                                // Each row ends with its own line break and counts as exactly one
                                // line.
                                SingleLine += lcCrlf;
                                this.WritetoFile(this.lnSameLine, SingleLine);
                                this.lnPlineno = this.lnPlineno + 1;
                                // Checking again after the row means a full page is closed at once
                                // rather than waiting for the next row.
                                if (this.lnPlineno >= this.lnPgbreak)
                                {
                                   
                                    Print_footer();
                                    this.lnPageno = this.lnPageno + 1;
                                    Print_Header(_UltimateStatusDeliveryCriteria);
                                    this.lnPlineno = 16;
                                }
                            }
                            // A blank line separates client groups; the line counter is not
                            // advanced for it.
                            this.WritetoFile(this.lnSameLine, lcCrlf);
                            if (this.lnPlineno >= this.lnPgbreak)
                            {
                                Print_footer();
                                this.lnPageno = this.lnPageno + 1;
                                Print_Header(_UltimateStatusDeliveryCriteria);
                                this.lnPlineno = 16;
                            }

                        }


                        // When PageSkipPerClient is 1, every client group ends its page; the page
                        // number is increased and, in the else branch, a new header is printed and
                        // the counter reset to 16.
                        if(_UltimateStatusDeliveryCriteria.PageSkipPerClient == 1)
                        {
                            Print_footer();
                            this.lnPageno = this.lnPageno + 1;
                            if (i > lcTotalRows)
                            {
                                continue;
                            }
                            else
                            {
                                Print_Header(_UltimateStatusDeliveryCriteria);
                                this.lnPlineno = 16;
                            }
                        }




                        

                    }

                }

                // Runs once, after the loop over all copies.
                SW.Flush();
                SW.Close();
            }

            /// <summary>
            /// Same layout as PrintBodyByClient but grouped by scrip, with each row showing a
            /// client; quantity columns here use default string conversion, and only the market
            /// rate and stock value get two decimals.
            /// </summary>
            public void PrintBodyByScrip(System.Collections.Generic.List<Model.UltimateStatusDeliveryEntity> _listUltimateStatusDeliveryEntity, Model.UltimateStatusDeliveryCriteria _UltimateStatusDeliveryCriteria, string ClientCode)
            {
               
                this.lnPgbreak = 45;

                this.GetOptionSelect();
                this.GetRundate(CurrUserObj);
                for (int ll = 0; ll <= tnTotcopies - 1; ll++)
                {
                    //  assigning page & fresh format control values starts 

                    this.lnPlineno = 0;
                    this.lnPageno = 1;
                    tnPageskip = 0;
                    //assigning page & fresh format control values ends 
                    int i = 0;
                    Print_Header(_UltimateStatusDeliveryCriteria);
                    // Groups on scrip code and name together, while the filter below matches on
                    // scrip code alone.
                    var _TranGpRecords = _listUltimateStatusDeliveryEntity.GroupBy(Obj => new { Obj.ScripCode, Obj.ScripName }).Select(a => a.Key);

                    int lcTotalRows = _TranGpRecords.Count();
                    //Records Will be identified 
                    foreach (var TGpObj in _TranGpRecords)
                    {



                        List<UltimateStatusDeliveryEntity> _FilteredObjEnums = _listUltimateStatusDeliveryEntity.Where(j => j.ScripCode.Equals(Convert.ToString(TGpObj.ScripCode))).ToList();


                        if (_FilteredObjEnums.Count == 0) continue;

                        if (_FilteredObjEnums.Count > 0)
                        {
                            this.llBottomconfirmation = false;
                            //HEADING FOR AFTER PAGE BREAK STARTS 
                            if (this.lnPlineno >= this.lnPgbreak)
                            {
                                Print_footer();
                                this.lnPageno = this.lnPageno + 1;
                                Print_Header(_UltimateStatusDeliveryCriteria);
                                this.lnPlineno = 17;
                            }
                            //HEADING FOR AFTER PAGE BREAK ENDS 

                            string lcData = string.Format("{0}. {1}", _FilteredObjEnums[0].ScripCode, _FilteredObjEnums[0].ScripName);
                            i += 1;


                            this.WritetoFile(this.lnSameLine, lcData);
                            this.lnPlineno = this.lnPlineno + 2;

                            // Within a scrip group the page check happens only before each row,
                            // not after it as in the client version.
                            foreach (var _Obj in _FilteredObjEnums)
                            {

                                this.llBottomconfirmation = false;

                                //HEADING FOR AFTER PAGE BREAK STARTS 
                                if (this.lnPlineno >= this.lnPgbreak)
                                {
                                    Print_footer();
                                    this.lnPageno = this.lnPageno + 1;
                                    Print_Header(_UltimateStatusDeliveryCriteria);
                                    this.lnPlineno = 16;
                                }
                                //HEADING FOR AFTER PAGE BREAK ENDS 

                                string SingleLine = tcReportselect != Model.CondensedMode.Default ? lcCondensemode : "";
                                // Column widths are identical to the client version, with client
                                // code and name in the first two fields; zero quantities print as
                                // blanks and long values are cut from the right.
                                SingleLine = SingleLine + _Obj.ClientCode.Trim().PadRight(11).Substring(0, 10) + lcVbtab +
                                             _Obj.ClientName.Trim().PadRight(21).Substring(0, 21) +
                                             Convert.ToString(_Obj.OpeningQty == 0 ? "" : Convert.ToString(_Obj.OpeningQty)).Trim().PadLeft(10).Substring(0, 10) +
                                             Convert.ToString(_Obj.PurchaseQty == 0 ? "" : Convert.ToString(_Obj.PurchaseQty)).Trim().PadLeft(12).Substring(0, 12) +
                                             Convert.ToString(_Obj.PurchaseDeliverd == 0 ? "" : Convert.ToString(_Obj.PurchaseDeliverd)).Trim().PadLeft(12).Substring(0, 12) +
                                             Convert.ToString(_Obj.SoldQty == 0 ? "" : Convert.ToString(_Obj.SoldQty)).Trim().PadLeft(12).Substring(0, 12) +
                                             Convert.ToString(_Obj.SalesDelivered == 0 ? "" : Convert.ToString(_Obj.SalesDelivered)).Trim().PadLeft(12).Substring(0, 12) +
                                             Convert.ToString(_Obj.ToDeliver == 0 ? "" : Convert.ToString(_Obj.ToDeliver)).Trim().PadLeft(12).Substring(0, 12) +
                                             Convert.ToString(_Obj.ToReceive == 0 ? "" : Convert.ToString(_Obj.ToReceive)).Trim().PadLeft(12).Substring(0, 12) +
                                             Convert.ToString(_Obj.BenStock == 0 ? "" : Convert.ToString(_Obj.BenStock)).Trim().PadLeft(12).Substring(0, 12) +
                                             Convert.ToString(_Obj.PoaQty == 0 ? "" : Convert.ToString(_Obj.PoaQty)).Trim().PadLeft(12).Substring(0, 12) +
                                             Convert.ToString(_Obj.NetStock == 0 ? "" : Convert.ToString(_Obj.NetStock)).Trim().PadLeft(10).Substring(0, 10) +
                                             Convert.ToString(_Obj.MarketRate == 0 ? "" : Convert.ToString(string.Format("{0:0.00}", _Obj.MarketRate))).Trim().PadLeft(12).Substring(0, 12) +
                                             Convert.ToString(_Obj.NetStockVal == 0 ? "" : Convert.ToString(string.Format("{0:0.00}", _Obj.NetStockVal))).Trim().PadLeft(15).Substring(0, 15);

                                SingleLine += lcCrlf;
                                this.WritetoFile(this.lnSameLine, SingleLine);
                                this.lnPlineno = this.lnPlineno + 1;
                            }


                            // A blank line separates scrip groups, followed by a page check that
                            // may start a new page.
                            this.WritetoFile(this.lnSameLine, lcCrlf);
                            if (this.lnPlineno >= this.lnPgbreak)
                            {
                                Print_footer();
                                this.lnPageno = this.lnPageno + 1;
                                Print_Header(_UltimateStatusDeliveryCriteria);
                                this.lnPlineno = 16;
                            }
                            
                        }




                        // This check repeats the one just above; it restarts the page only if the
                        // counter is still at or past the limit.
                        if (this.lnPlineno >= this.lnPgbreak)
                        {
                            Print_footer();
                            this.lnPageno = this.lnPageno + 1;
                            Print_Header(_UltimateStatusDeliveryCriteria);
                            this.lnPlineno = 16;
                        }
                        // The flag is named per client but here forces a page end after each scrip
                        // group, with the same header logic as the client version.
                        if (_UltimateStatusDeliveryCriteria.PageSkipPerClient == 1)
                        {
                            Print_footer();
                            this.lnPageno = this.lnPageno + 1;
                            if (i > lcTotalRows)
                            {
                                continue;
                            }
                            else
                            {
                                Print_Header(_UltimateStatusDeliveryCriteria);
                                this.lnPlineno = 16;
                            }
                        }


                    }


                        // Closes each copy with a full-width rule of 178 dashes, written after all
                        // scrip groups of that copy.
                        this.WritetoFile(1, string.Concat(new string('-', 178) , lcCrlf));
                }

                SW.Flush();
                SW.Close();
            }
        }

    }
}
