/*
 * Fetches settlement master rows for a transaction date on behalf of the user given to the
 * constructor, turns them into span-margin records through FillSpanExch, and narrows that list
 * according to the chosen settlement option name. getSettlement first picks the settlement type
 * code from the option, then loads the table, then applies the option's filter. ReleaseDataAccess
 * disposes the held data-access object and clears the reference so it can be created again.
 */
using DAL;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Model;

namespace BLL
{
    public partial class bllImportExchange : BllDisposable
    {
        /// <summary>
        /// Starts null; ReleaseDataAccess disposes it only when set and then resets it.
        /// </summary>
        private dalImportExchange importExchangeDal = null;
        private Model.modUser CurrUserObj { get; set; }
        private GetDirPath dirPathInfo = null;
        private DataTable pledgeSetupTable = new DataTable();
        private DataTable pledgeDetailTable = new DataTable();
        private List<ListContainer> containers = new List<ListContainer>();
        private List<tblFocloseTbl1SC> closeRecords = new List<tblFocloseTbl1SC>();
        private List<ListContainer> pendingContainers = new List<ListContainer>();
        private MemoryStream memoryStream = null;
        private int pendingCount = 0;
        private List<clsZipFile> zipFiles = new List<clsZipFile>();
        private List<PoaMarginPledgeRequestSC> pledgeRequests;
        List<string> fileNames = new List<string>();
        List<string> certificateSubNames = new List<string>();
        List<ModDematCDSLTab1> cdslDematRows = new List<ModDematCDSLTab1>();
        List<ModDematNSDLTab1> nsdlDematRows = new List<ModDematNSDLTab1>();

        public bllImportExchange(modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
            // Resolved once at construction from the current user, so the user must be assigned on
            // the line before this call.
            dirPathInfo = bllCommon.filedirectory(CurrUserObj);
        }
        private void ReleaseDataAccess()
        {
            if (importExchangeDal != null) importExchangeDal.Dispose();
            // Clearing the reference after Dispose means a repeated call skips the dispose instead
            // of disposing the same object twice.
            importExchangeDal = null;
        }

        public List<ExchSpanMarginSC> getSettlement(string OptionName, System.DateTime tdTransactiondate)
        {
            DataTable dt = null;
            int ViewOptionNumber = 0;
            // Every option uses type 9 except "Cash Settle 1 (Full Down)", which switches to 7 on
            // the next lines.
            int SettlementType = 9;
            string TransactionType = string.Empty;
            string BankInCmbPara = string.Empty;
            int recGenerationNo = 0;
            List<ExchSpanMarginSC> lstSpan = new List<ExchSpanMarginSC>();

            if (OptionName == "Cash Settle 1 (Full Down)")
            {
                SettlementType = 7;
            }

            // The view option 0, the empty transaction type and bank parameters, generation number
            // 0 and the true flag are the same for every option. Only the settlement type varies,
            // and it must be set before this call.
            dt = new dalLDClassLibrary(CurrUserObj).getSettlementmaster(ViewOptionNumber, SettlementType, TransactionType, BankInCmbPara, recGenerationNo, tdTransactiondate, true);

            // These options keep every converted row, as do "Settlement 2 (Pay In)" and the last
            // group of options.
            if (OptionName == "Settlement 1 (Sell)" || OptionName == "Cash Settle 1 (Full Down)" || OptionName == "ACE Settlement 1 (Sell)" || OptionName == "Cash Settle 2 (Full Down)" || OptionName == "Cash Settle 3 (Full Down)" || OptionName == "CGrp Settlement 1 (Sell)" || OptionName == "INT Settlement1 (Sell)" || OptionName == "MT Settlement1 (Sell)" || OptionName == "MFex Settlement1 (Sell)" || OptionName == "Exit Settlement1 (Sell)")
            {
                lstSpan = FillSpanExch(dt, tdTransactiondate);
            }
            else if (OptionName == "Settlement 2 (Pay In)")
            {
                lstSpan = FillSpanExch(dt, tdTransactiondate);
            }
            else if (OptionName == "Auction Pay Out" || OptionName == "ACE Pay Out")
            {
                // Rows whose Unitprice is zero are dropped, so only priced records remain.
                lstSpan = FillSpanExch(dt, tdTransactiondate).Where(x => x.Unitprice != 0).ToList();
            }
            else if (OptionName == "CGrp Pay Out")
            {
                lstSpan = FillSpanExch(dt, tdTransactiondate).Where(x => x.PaymentAmount != 0).ToList();
            }
            else if (OptionName == "INT Pay Out")
            {
                // The INT, MT and MFex payout branches differ only in the transaction type they
                // keep: B, P or C.
                lstSpan = FillSpanExch(dt, tdTransactiondate).Where(x => x.TransactionType == "B").ToList();
            }
            else if (OptionName == "MT Pay Out")
            {
                lstSpan = FillSpanExch(dt, tdTransactiondate).Where(x => x.TransactionType == "P").ToList();
            }
            else if (OptionName == "MFex Pay Out")
            {
                lstSpan = FillSpanExch(dt, tdTransactiondate).Where(x => x.TransactionType == "C").ToList();
            }
            else if (OptionName == "Exit Pay Out")
            {
                // Keeps only unpriced rows that carry a positive payment, so a row with price 0.00
                // and amount 150 stays, while one with amount 0 is dropped.
                lstSpan = FillSpanExch(dt, tdTransactiondate).Where(x => (x.Unitprice == 0.00 && x.PaymentAmount > 0)).ToList();
            }
            else if (OptionName == "Rights Pay Out")
            {
                lstSpan = FillSpanExch(dt, tdTransactiondate).Where(x => (x.Unitprice == 0.00 && x.TransactionType == "P")).ToList();
            }
            else if (OptionName == "Interest Income (PAY OUT)")
            {
                lstSpan = FillSpanExch(dt, tdTransactiondate).Where(x => x.PaymentAmount > 0.00).ToList();
            }
            else if (OptionName == "Cash Settle Pay Out" || OptionName == "ACE Cash Settle Pay Out" || OptionName == "Auction Rights (Zero Towards Sell)" || OptionName == "Cash Settle Rights (Zero Towards Sell)" || OptionName == "ACE Auction Rights (Zero Towards Sell)" || OptionName == "Exit Rights (Zero Towards Sell)" || OptionName == "CGrp Rights (Zero Towards Sell)" || OptionName == "Interest Income Rights (Zero Towards Sell)" || OptionName == "MT Rights (Zero Towards Sell)" || OptionName == "MFex Rights (Zero Towards Sell)")
            {
                lstSpan = FillSpanExch(dt, tdTransactiondate);
            }

            // An option that matches no branch still causes the table to be fetched, but it
            // returns the empty list created at the start.
            return lstSpan;
        }
    }
}
