/*
 * Turns contract, product, exchange-setup and journal tables into a list of contract entities for
 * report output. Contract rows are optionally filtered and truncated, then each row is mapped
 * through CommonContractMapping. When the clearing method is 1, group charge totals and a charges
 * text are stamped onto every entry. Matching journal rows are appended as extra entries. The list
 * is then filtered or sorted by report type, and sell values are negated for one firm.
 */
namespace BLL
{



    #region Using...
    using Model;
    using Model.MainReport;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    #endregion Using...



    #region public Class...

    public partial class bllContracts : BllDisposable
    {

        #region FillContractList

        /// <summary>
        /// Builds the report list from dtCont, using dtProd, dtEsetup, TransactionDate and
        /// tnAnglselection for per-row mapping and dtJournal for appended rows. tnEnableclearcorp
        /// is accepted but not read here.
        /// </summary>
        public List<CpmmonContractEntity> FillContractList(DataTable dtCont, DataTable dtProd, DataTable dtEsetup, DataTable dtJournal, DateTime TransactionDate, int tnAnglselection = 0,
                                                            string ReportType = "", string FiredFrom = "", int tnEnableclearcorp = 0, int tnClearingmethod = 0,string SelectionCriteria="")
        {
            // Any exception, including the one thrown for an empty OLE result, is logged in the
            // catch below and rethrown.
            try
            {

                DataTable dtFilt = new DataTable();
                // For one specific firm's contract notes, unless the selection criteria mention
                // NetValueOnBrokerage, SLB rows are kept only when both buy and sell transaction
                // references are positive. Rows for other markets all pass. The RowFilter stays
                // set on the caller's dtCont default view after this call.
                if (CurrUserObj.FirmNumber == "464611" && (ReportType == "ContractNote") && !SelectionCriteria.Contains("NetValueOnBrokerage")) {
                    dtCont.DefaultView.RowFilter = @"(imarketdesc <> 'SLB') OR (imarketdesc = 'SLB' AND ntranrefbuy > 0 AND ntranrefsell > 0)";
                    dtFilt = dtCont.DefaultView.ToTable();
                }
                else
                    dtFilt = dtCont;

                // A non-blank DTCONTSKIP config value caps the row count. For example, a value of
                // 50 with 200 filtered rows keeps only the first 50. The value must parse as an
                // integer.
                if (!string.IsNullOrWhiteSpace(bllBase.WebConfigDirectVal("DTCONTSKIP")))
                {
                    bllBase.WriteLog("LD_NSE", "Affected By DTCONTSKIP START" + bllBase.WebConfigDirectVal("DTCONTSKIP") + " " + DateTime.Now.ToString(), AldeRia.dal.CommFunc.LogDate, true, true);
                    dtFilt = dtFilt.AsEnumerable().Take(Convert.ToInt32(bllBase.WebConfigDirectVal("DTCONTSKIP"))).CopyToDataTable();
                    bllBase.WriteLog("LD_NSE", "Affected By DTCONTSKIP END" + bllBase.WebConfigDirectVal("DTCONTSKIP") + " " + DateTime.Now.ToString(), AldeRia.dal.CommFunc.LogDate, true, true);
                }

                List<CpmmonContractEntity> ListcontractEntityReport = new List<CpmmonContractEntity>();
                // PAPER_SETTL maps rows one by one. Other callers map in parallel, and AsOrdered
                // keeps the output in row order.
                if (FiredFrom == "PAPER_SETTL")
                {
                    ListcontractEntityReport = dtFilt.AsEnumerable().Cast<DataRow>().Select(contractdata => CommonContractMapping(contractdata, dtProd, dtEsetup, TransactionDate, tnAnglselection)).ToList();
                }
                else
                {
                    ListcontractEntityReport = dtFilt.AsEnumerable().AsParallel().AsOrdered().Cast<DataRow>().Select(contractdata => CommonContractMapping(contractdata, dtProd, dtEsetup, TransactionDate, tnAnglselection)).ToList();
                }

                if (tnClearingmethod == 1 && ListcontractEntityReport != null && ListcontractEntityReport.Count > 0)
                {
                     // By default a group is one contract number. When the first entry's
                     // CCONTPAGEBREAK is "1", a group is one contract number and scrip code pair
                     // instead.
                     List<List<CpmmonContractEntity>> GrpListcontractEntity = ListcontractEntityReport.GroupBy(g=>g.ContractNumber).Select(grp=>grp.ToList()).ToList();

                    if (ListcontractEntityReport[0].CCONTPAGEBREAK=="1")
                        GrpListcontractEntity = ListcontractEntityReport.GroupBy(g => new { g.ContractNumber, g.ScripCode }).Select(grp => grp.ToList()).ToList();
               
                    foreach (var grpData in GrpListcontractEntity)
                    {
                        string cntNo = grpData.FirstOrDefault().ContractNumber;
                        // Re-reads the group's members from the full list by contract number,
                        // narrowed by scrip code below under the same page-break rule. The result
                        // matches the group's own members.
                        var grpinnerData = ListcontractEntityReport.Where(g => g.ContractNumber == cntNo).ToList();

                        if (ListcontractEntityReport[0].CCONTPAGEBREAK == "1" ) 
                        {
                            string ScripCode = grpData.FirstOrDefault().ScripCode;
                            grpinnerData = ListcontractEntityReport.Where(g => g.ContractNumber == cntNo && g.ScripCode == ScripCode).ToList();
                        }

                        // Each charge is summed over the group. For example, brokerage of 10.5 and
                        // 4.25 gives 14.75. Brokerage and the two statutory totals are not stored
                        // on entries; they only feed the charges text.
                        double ngrpinnerDataNSTSTAMPCHARGE = grpinnerData.Select(g => g.NSTSTAMPCHARGE).Sum();
                        double ngrpinnerDataNSTSTTAMOUNT = grpinnerData.Select(g => g.NSTSTTAMOUNT).Sum();
                        double ngrpinnerDataNSTTURNOVERTAX = grpinnerData.Select(g => g.NSTTURNOVERTAX).Sum();
                        double ngrpinnerDataNSTOTHERCHARGE = grpinnerData.Select(g => g.NSTOTHERCHARGE).Sum();
                        double ngrpinnerDataNSTSTATUTORYCUR = grpinnerData.Select(g => g.NSTSTATUTORYCUR).Sum();
                        double ngrpinnerDataNSTOTHERSTATUTORY = grpinnerData.Select(g => g.NSTOTHERSTATUTORY).Sum();
                        double ngrpinnerDataNSTBROKERAGE = grpinnerData.Select(g => g.NSTBROKERAGE).Sum();
                        double ngrpinnerDataNSTCGST = grpinnerData.Select(g => g.NSTCGST).Sum();
                        double ngrpinnerDataNSTSGST = grpinnerData.Select(g => g.NSTSGST).Sum();
                        double ngrpinnerDataNSTIGST = grpinnerData.Select(g => g.NSTIGST).Sum();
                        double ngrpinnerDataNSTUGST = grpinnerData.Select(g => g.NSTUGST).Sum();
                        // Buy and sell totals are rounded to 2 places. For example, 100.004 +
                        // 50.003 = 150.007 becomes 150.01.
                        double ngrpinnerDataBuyNetTots = Math.Round(grpinnerData.Select(g => g.BuyNetTotsl).Sum(), 2);
                        double ngrpinnerDataSellNetTots = Math.Round(grpinnerData.Select(g => g.SellNetTotsl).Sum(), 2);

                        foreach (var ListcontractEntItem in grpinnerData)
                        {
                            ListcontractEntItem.NgrpNSTSTAMPCHARGE = ngrpinnerDataNSTSTAMPCHARGE;
                            ListcontractEntItem.NgrpNSTSTTAMOUNT = ngrpinnerDataNSTSTTAMOUNT;
                            ListcontractEntItem.NgrpNSTTURNOVERTAX = ngrpinnerDataNSTTURNOVERTAX;
                            ListcontractEntItem.NgrpNSTOTHERCHARGE = ngrpinnerDataNSTOTHERCHARGE;

                            ListcontractEntItem.NgrpNSTCGST = ngrpinnerDataNSTCGST;
                            ListcontractEntItem.NgrpNSTSGST = ngrpinnerDataNSTSGST;
                            ListcontractEntItem.NgrpNSTIGST = ngrpinnerDataNSTIGST;
                            ListcontractEntItem.NgrpNSTUGST = ngrpinnerDataNSTUGST;
                            ListcontractEntItem.BuyNetTotslgrp = Math.Round(ngrpinnerDataBuyNetTots,2);
                            ListcontractEntItem.SellNetTotslgrp = Math.Round(ngrpinnerDataSellNetTots,2);
                            // The grouped charges text is set only for entries that have
                            // InclCharges text. InclChargesFlag selects the amount summary,
                            // otherwise IncludeChargesGSTFlag selects the adjustment text,
                            // otherwise the text is empty.
                            if (!string.IsNullOrWhiteSpace(ListcontractEntItem.InclCharges))
                                ListcontractEntItem.InclChargesgrp = ListcontractEntItem.InclChargesFlag ? BuildAmountSummary(ngrpinnerDataNSTOTHERCHARGE, ngrpinnerDataNSTTURNOVERTAX, ngrpinnerDataNSTSTTAMOUNT, ngrpinnerDataNSTSTAMPCHARGE, ReportType,  ngrpinnerDataNSTSTATUTORYCUR,ngrpinnerDataNSTOTHERSTATUTORY, ngrpinnerDataNSTBROKERAGE) :
                                                                          ListcontractEntItem.IncludeChargesGSTFlag ? BuildAdjustmentText(ngrpinnerDataNSTCGST, ngrpinnerDataNSTSGST, ngrpinnerDataNSTIGST, ngrpinnerDataNSTTURNOVERTAX, ngrpinnerDataNSTSTTAMOUNT, ngrpinnerDataNSTOTHERCHARGE, ngrpinnerDataNSTUGST, ngrpinnerDataNSTBROKERAGE, ngrpinnerDataNSTSTAMPCHARGE, ReportType) : "";
                        }
                    }
                }

                

                // Journal rows are appended after grouping, so they never receive group totals.
                if (ListcontractEntityReport != null && ListcontractEntityReport.Count > 0 && dtJournal != null && dtJournal.Rows.Count > 0)
                {
                    foreach (DataRow drJournal in dtJournal.Rows)
                    {
                        // Only the first entry with the same order number is used. A journal row
                        // with no matching order adds nothing.
                        CpmmonContractEntity cpmmonContractEntityJournalFilter = ListcontractEntityReport.Where(g => g.OrderNumber == drJournal["NORDERNUMBER"].ToString()).FirstOrDefault();
                        if (cpmmonContractEntityJournalFilter != null)
                        {
                            // The new entry takes INDEX from the matched entry, so it carries the
                            // same index as that order's row.
                            int index = cpmmonContractEntityJournalFilter.INDEX;
                            // The STAX amount fills the buy, due-to, print and net values. Scrip,
                            // settle date, segment and participant are copied from the list's
                            // first entry, and all GST fields are blanked or zero. IINTERNALNO
                            // must hold a numeric string, or the conversions throw.
                            ListcontractEntityReport.Add(new CpmmonContractEntity()
                            {
                                BuyNetTotsl = drJournal.Field<double>("STAX"),
                                NetTotslDueTo = drJournal.Field<double>("STAX"),
                                OrderNumber = drJournal.Field<string>("NORDERNUMBER"),
                                ContractNumber = drJournal.Field<string>("IINTERNALNO"),
                                NContractNumber = Convert.ToInt32(drJournal.Field<string>("IINTERNALNO")),
                                INDEX = index,
                                BuySellFlag = "",
                                ScripName = ListcontractEntityReport[0].ScripName,
                                ProductDesc = drJournal.Field<string>("SJRNLTYPE"),
                                ProductCode = drJournal.Field<Int16>("IPRODUCTCODE"),
                                SettlementNumber = drJournal.Field<int>("ISETTNO"),
                                SettleDate = ListcontractEntityReport[0].SettleDate,
                                Segment=ListcontractEntityReport[0].Segment,
                                NPRINTNETVALUE = drJournal.Field<double>("STAX"),
                                NetTotsl = drJournal.Field<double>("STAX"),
                                TradingCode = drJournal.Field<string>("CTRADINGCODE"),
                                TranType = "STAX SWING RECEIVABLE",
                                cPrintscripname = drJournal.Field<string>("SJRNLTYPE"),
                                ScripCode = ListcontractEntityReport[0].ScripCode,
                                Exchange = drJournal.Field<string>("CEXCHANGECODE"),
                                BookType = drJournal.Field<string>("CBOOKTYPE"),
                                CPARTICIPANT = ListcontractEntityReport[0].Exchange,
                                IntContNo = Convert.ToInt64(drJournal.Field<string>("IINTERNALNO")),
                                CGSTNUMBER = "",
                                CINVOICENUMBER = "",
                                CGSTPERCENT = 0,
                                CGSTSTATEADDRESS = "",
                                NGSTSTATECODE = 0,
                                SGSTPERCENT = 0,
                                IGSTPERCENT = 0,
                                UGSTPERCENT = 0,
                                NINSTCGST = 0,
                                NINSTSGST = 0,
                                NINSTIGST = 0,
                                NINSTUGST = 0,
                                CGSTNO = "",
                                CGSTSTATE = "",
                                OperationType = "",
                                CCLEARCORP = "",
                                CCLEAREXCHCODE = "",
                                CCLEARBOOKTYPE = "",
                                NCLEARVALLAN = 0

                            });
                        }
                    }
                }

                // For exchange contracts of an OLE-class user, NSE entries whose TranType contains
                // USER are dropped. If nothing is left, an exception stops the report.
                if (ReportType == "ContractExchange" && CurrUserObj.OleClass && ListcontractEntityReport.Count>0)
                {
                    ListcontractEntityReport = ListcontractEntityReport.Where(cnt => !(cnt.Exchange == "NSE" && cnt.TranType.Contains("USER"))).ToList();
                    if (ListcontractEntityReport == null || ListcontractEntityReport.Count == 0) throw new Exception("Dont Trigger Contract for OLE Segment");
                }
                else if (ReportType != "ContractExchange" && ReportType != "ContractMobile")
                {
                    // Entries with contract preference "0" get a blank transaction type.
                    foreach (var ListcontractEntityItem in ListcontractEntityReport.Where(g => g.ContractPreference == "0")) { ListcontractEntityItem.TranType = ""; }

                    
                    // Paper settlement sorts by settle date, contract number, scrip code and then
                    // buy/sell flag. Other callers sort by scrip name, contract number and
                    // buy/sell flag.
                    if (FiredFrom == "PAPER_SETTL")
                        ListcontractEntityReport = ListcontractEntityReport.OrderBy(g=>g.SettleDate).ThenBy(g=>g.ContractNumber).ThenBy(g => g.ScripCode).ThenBy(g => g.BuySellFlag).ToList();
                    else
                        ListcontractEntityReport = ListcontractEntityReport.OrderBy(g => g.ScripName).ThenBy(g => g.ContractNumber).ThenBy(g => g.BuySellFlag).ToList();
                }

                // Runs last, on the filtered and sorted list, for the same firm number as the SLB
                // filter. Every entry's sell value has its sign flipped, for example 2500 becomes
                // -2500.
                if (CurrUserObj.FirmNumber == "464611")
                {
                    foreach (var ListcontractEntityItem in ListcontractEntityReport)
                    {
                        ListcontractEntityItem.NSellValue = ListcontractEntityItem.NSellValue * -1;
                    }
                }

                    return ListcontractEntityReport;
            }
            catch (Exception ex)
            {
                // Writes the message and stack trace to the exception log before rethrowing to the
                // caller.
                bllBase.WriteLog("Fill_Contract_List_Exception", ex.Message + "\r\n" + ex.StackTrace, AldeRia.dal.CommFunc.LogDate, true, true);
                throw ex;
            }
        }
		
		#endregion FillContractList
    }
    #endregion
}
