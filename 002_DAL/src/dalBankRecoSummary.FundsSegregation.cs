/*
 * Runs funds-segregation and bank-reconciliation data operations for one user, sharing a single
 * ldLibrary connection object across all methods. The constructor creates ldLibrary and opens its
 * connection for that user. Every public method except STCIbankbalance first writes an
 * OptionHistory entry under a numeric option code, and five of the six hand ldLibrary to an
 * external component that returns the data. Each method then reads ldLibrary.gcErrormessage,
 * throws when ErrorHelper.HasError reports an error, and in a finally block calls
 * DBConnection.Kill on ldLibrary whether the call succeeded or threw.
 */
using System;
using System.Data;

namespace DAL
{
    public partial class dalBankRecoSummary : DalDispose
    {
        /// <summary>
        /// User given to the constructor; it is used to open the connection and to build the
        /// dalLDClassLibrary that writes each history entry.
        /// </summary>
        private Model.modUser currUserObj;

        /// <summary>
        /// Each method overwrites this with ldLibrary's error text, so it holds only the most
        /// recent call's message.
        /// </summary>
        private string errorMessage;

        /// <summary>
        /// Shared by every method. External components report failure through its gcErrormessage
        /// field rather than by throwing, which is why each method checks that field after the
        /// call.
        /// </summary>
        private Ldcommon.ldclasslibrary ldLibrary = null;

        private Ldcommon.ldclasslibrary addonLibrary = new Ldcommon.ldclasslibrary();

        private int nCounter1 = 0;

        private int nCounter2 = 0;

        private int nCounter3 = 0;

        private int nCounter4 = 0;

        private int nCounter5 = 0;

        private Model.modUser CurrUserObj
        {
            get
            {
                return currUserObj;
            }
            set
            {
                currUserObj = value;
            }
        }

        /// <summary>
        /// Builds ldLibrary before the user is stored and the connection is opened, because
        /// Initconnection is handed both the user and that library object.
        /// </summary>
        public dalBankRecoSummary(Model.modUser vCurrUserObj)
        {
            ldLibrary = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            string text = DBConnection.Initconnection(CurrUserObj, ldLibrary, "");
        }

        /// <summary>
        /// Logs option 2665 with the transaction date formatted dd/MM/yyyy. The external export
        /// writes to the download path using tcXmlfilename and the exchange code, and the resulting
        /// rows come back through its out parameter as the returned table.
        /// </summary>
        public DataTable ExportCommodityclientfunds(string tcXmlfilename, DateTime tdTransactiondate, string tcExchangecode)
        {
            jalletro.Sebienreport sebienreport = new jalletro.Sebienreport();
            try
            {
                DataTable dataTable = new DataTable();
                string historyText = "Transacation Date:" + tdTransactiondate.ToString("dd/MM/yyyy");
                new dalLDClassLibrary(CurrUserObj).OptionHistory("", historyText, 2665, "", "", "", 0, true, 1);
                string exportFile = sebienreport.ExportCommodityclientfunds(ldLibrary, bllBase.getDownloadPath(), tcXmlfilename, tdTransactiondate, out dataTable, tcExchangecode);
                // The external call does not throw on failure, so its error text is read from
                // ldLibrary and raised here instead.
                errorMessage = ldLibrary.gcErrormessage;
                if (ErrorHelper.HasError(errorMessage))
                {
                    throw new Exception(errorMessage);
                }
                return dataTable;
            }
            finally
            {
                // Runs on both success and exception paths, so the connection is killed before the
                // component is disposed even when an error was thrown above.
                DBConnection.Kill(ldLibrary);
                ((IDisposable)sebienreport).Dispose();
                sebienreport = null;
            }
        }

        /// <summary>
        /// Logs option 3096 with empty history text, then passes the constant 1, ldLibrary, the
        /// exchange and Reversaldt to the rollover call and returns its table.
        /// </summary>
        public DataTable SLBMRollover(string tcExchange, DateTime Reversaldt, DateTime payoutdt)
        {
            Todeliverequalbenstock.todeleqben todeleqben = new Todeliverequalbenstock.todeleqben();
            try
            {
                DataTable result = new DataTable();
                string historyText = "";
                new dalLDClassLibrary(CurrUserObj).OptionHistory("", historyText, 3096, "", "", "", 0, true, 1);
                result = todeleqben.SlbmRollover(1, ldLibrary, tcExchange, Reversaldt);
                errorMessage = ldLibrary.gcErrormessage;
                if (ErrorHelper.HasError(errorMessage))
                {
                    throw new Exception(errorMessage);
                }
                return result;
            }
            finally
            {
                DBConnection.Kill(ldLibrary);
                ((IDisposable)todeleqben).Dispose();
                todeleqben = null;
            }
        }

        public DataTable Intraday_Allocationexport(DateTime tdTransactiondate, string tcFilename)
        {
            commonsegregaton.commonexseg commonexseg = new commonsegregaton.commonexseg();
            try
            {
                // Builds the full output path from the download folder, the caller's prefix and a
                // fixed suffix: a prefix of "ABC" becomes the download path followed by
                // "ABCIntradayfundallocation.csv".
                tcFilename = bllBase.getDownloadPath() + tcFilename + "Intradayfundallocation.csv";
                DataTable dataTable = new DataTable();
                string historyText = "Transacation Date:" + tdTransactiondate.ToString("dd/MM/yyyy");
                new dalLDClassLibrary(CurrUserObj).OptionHistory("", historyText, 3074, "", "", "", 0, true, 1);
                // The component fills dataTable through the ref argument, and that table is what
                // the method returns.
                bool flag = commonexseg.Intraday_Allocationexport(tdTransactiondate, ldLibrary, bllBase.getDownloadPath(), tcFilename, ref dataTable);
                errorMessage = ldLibrary.gcErrormessage;
                if (ErrorHelper.HasError(errorMessage))
                {
                    throw new Exception(errorMessage);
                }
                return dataTable;
            }
            finally
            {
                DBConnection.Kill(ldLibrary);
                ((IDisposable)commonexseg).Dispose();
                commonexseg = null;
            }
        }

        /// <summary>
        /// Logs option 3100 under a fixed caption, then returns the branch mapping table built by
        /// the external component from ldLibrary.
        /// </summary>
        public DataTable GetBrloccodemap()
        {
            Galvetro.Kotakaddon kotakaddon = new Galvetro.Kotakaddon();
            DataTable result = new DataTable();
            try
            {
                string historyText = "";
                new dalLDClassLibrary(CurrUserObj).OptionHistory("GALVETRO EOD PROCESSS", historyText, 3100, "", "", "", 0, true, 1);
                result = kotakaddon.Branchdatamap(ldLibrary);
                errorMessage = ldLibrary.gcErrormessage;
                if (ErrorHelper.HasError(errorMessage))
                {
                    throw new Exception(errorMessage);
                }
                return result;
            }
            finally
            {
                DBConnection.Kill(ldLibrary);
                ((IDisposable)kotakaddon).Dispose();
                kotakaddon = null;
            }
        }

        /// <summary>
        /// tcOption selects the history text and option code. The default is 2974 with the
        /// transaction-date text; "DSCBF" gives 2975, "SA" gives 2976, "BFC" gives 2977, "SA_DISC"
        /// gives 2978 and "AC_DISC" gives 2991. Matching is exact and case-sensitive, so any other
        /// value keeps the default. tcExportfile is set to empty before any branch runs.
        /// </summary>
        public DataTable FundsSegregate(DateTime tdTransactiondate, string tcCccode, string tcSegment, int tnAngleselection, int tnIncludemarginaccount, double tnFundsamount, string tcXmlFileName, DateTime tdSpandate, string tcOption, int tnUseAgreementnumber, out string tcExportfile, string tcTypeofinstrument, string tcInstrumentnumber, DateTime tdIssuedate, DateTime tdExpirydate, string tcIssuebank, string tcRemarks, int tnIgnoresubbroker, DateTime tdMarketdate, int tnCorporatevaluation, int tnIncludeMtfcashcollateral, DateTime tdEpndate)
        {
            try
            {
                DataTable result = new DataTable();
                string historyText = "Transacation Date:" + tdTransactiondate.ToString("dd/MM/yyyy");
                tcExportfile = "";
                int optionNo = 2974;
                // Used only in the "AC_DISC" text. A non-blank tcXmlFileName yields "EXPORT FOR
                // ACCESS CONTROL DISCREPANCY:" plus the date, and a blank or whitespace name drops
                // the "FOR ".
                string forPrefix = (!string.IsNullOrWhiteSpace(tcXmlFileName)) ? "FOR " : "";
                if (tcOption == "DSCBF")
                {
                    tnAngleselection = 2;
                    historyText = "EXPORT Balanced Fund:" + tdTransactiondate.ToString("dd/MM/yyyy");
                    optionNo = 2975;
                }
                else if (tcOption == "SA")
                {
                    historyText = "DOWNLOAD STATUTORY AUDIT RESULTS:" + tdTransactiondate.ToString("dd/MM/yyyy");
                    optionNo = 2976;
                }
                else if (tcOption == "BFC")
                {
                    historyText = "FACILITATE EXPORT BALANCED FUND:" + tdTransactiondate.ToString("dd/MM/yyyy");
                    optionNo = 2977;
                }
                else if (tcOption == "SA_DISC")
                {
                    historyText = "EXPORT STATUTORY AUDIT DISCREPANCY:" + tdTransactiondate.ToString("dd/MM/yyyy");
                    optionNo = 2978;
                }
                else if (tcOption == "AC_DISC")
                {
                    historyText = "EXPORT " + forPrefix + "ACCESS CONTROL DISCREPANCY:" + tdTransactiondate.ToString("dd/MM/yyyy");
                    optionNo = 2991;
                }
                new dalLDClassLibrary(CurrUserObj).OptionHistory("", historyText, optionNo, "", "", "", 0, true, 1);
                // No external component runs here, so this checks whatever error text ldLibrary
                // holds after the history write.
                errorMessage = ldLibrary.gcErrormessage;
                if (ErrorHelper.HasError(errorMessage))
                {
                    throw new Exception(errorMessage);
                }
                return result;
            }
            finally
            {
                DBConnection.Kill(ldLibrary);
            }
        }

        /// <summary>
        /// Writes no history entry. It returns the DataSet produced by the bank balance summary for
        /// tdRecouptodate, after the same error check used elsewhere.
        /// </summary>
        public DataSet STCIbankbalance(DateTime tdRecouptodate)
        {
            Sydalia.utinew utinew = new Sydalia.utinew();
            try
            {
                DataSet dataSet = new DataSet();
                dataSet = utinew.SCSIbankbalancesummary(ldLibrary, tdRecouptodate);
                errorMessage = ldLibrary.gcErrormessage;
                if (ErrorHelper.HasError(errorMessage))
                {
                    throw new Exception(errorMessage);
                }
                return dataSet;
            }
            finally
            {
                // Same cleanup order as the other methods: the connection is killed, then the
                // component is disposed and released.
                DBConnection.Kill(ldLibrary);
                ((IDisposable)utinew).Dispose();
                utinew = null;
            }
        }
    }
}
