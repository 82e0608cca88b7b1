/*
 * Turns ledger report queries into lists of model objects for the trial balance, exchange,
 * financial summary, country and month-breakup screens. Each method makes one call on the class's
 * data-access object `da` and gets back a DataTable. It then projects every row into a model
 * instance, converting each cell with the `bllBase` or `BLLConverter` helpers. The methods share
 * no state beyond those helpers, and they can be called in any order.
 */
using System.Data;
using Model;
using System.Collections.Generic;
using System;
using System.Dynamic;
using System.Linq;
using System.Text;

namespace BLL
{
    public partial class BLLTrialBalance : BllDisposable
    {
        /// <summary>
        /// Builds one entry per account, each with debit and credit columns for four firms, an
        /// "others" pair and net totals. The error text from the data layer comes back to the
        /// caller through the `message` reference.
        /// </summary>
        public List<getMultiFirmTrialBalance> getMultiFirmTrialBalance(mMultifirmTrialBalanceParams multifirmtrialparams, ref string message)
        {
            DataTable multifirmtrialbalance;
            decimal totalopendebit = 0, totalopencredit = 0, totalsessiondebit = 0, totalsessioncredit = 0, totalclosedebit = 0, totalclosecredit = 0, firmcolumntotal1dr = 0, firmcolumntotal1cr = 0, firmcolumntotal2dr = 0, firmcolumntotal2cr = 0, firmcolumntotal3dr = 0, firmcolumntotal3cr = 0, firmcolumntotal4dr = 0, firmcolumntotal4cr = 0, netdrcumm = 0, netcrcumm = 0, unnetdrcumm = 0, uncrcumm = 0;

            List<getMultiFirmTrialBalance> lstmultifirmtrialbalance = new List<getMultiFirmTrialBalance>();
            // The fetch fills `message` and eighteen out totals along with the table. Only the
            // table's rows feed the returned list.
            multifirmtrialbalance = da.Fetch_MultifimTrialBalance(multifirmtrialparams, out totalopendebit, out totalopencredit,
                out totalsessiondebit, out totalsessioncredit, out totalclosedebit, out totalclosecredit, out firmcolumntotal1dr,
                out firmcolumntotal1cr, out firmcolumntotal2dr, out firmcolumntotal2cr, out firmcolumntotal3dr, out firmcolumntotal3cr,
                out firmcolumntotal4dr, out firmcolumntotal4cr, out netdrcumm, out netcrcumm, out unnetdrcumm, out uncrcumm, out message);
            // Rows are mapped only when the data layer reports an empty message. With any other
            // text, the method returns the empty list created above, and the caller must read
            // `message` to tell an error apart from a query that matched no accounts.
            if (message == "")
                lstmultifirmtrialbalance = multifirmtrialbalance.AsEnumerable().Select((row) => new Model.getMultiFirmTrialBalance
                {
                    OOWNCODE = bllBase.StringWithoutTrim(row["ooWNCODE"], true),
                    ACCTNAME = bllBase.String(row["aCCTNAME"], true),
                    CBRANCHCODE = bllBase.String(row["cBRANCHCODE"], true),
                    CFAMILYCODE = bllBase.String(row["cFAMILYCODE"], true),
                    CTERMCODE = bllBase.String(row["cTERMCODE"], true),
                    CSUBFAMILY = bllBase.String(row["cSUBFAMILY"], true),
                    CDEALERCODE = bllBase.String(row["cDEALERCODE"], true),
                    CTEAMLEADER = bllBase.String(row["cTEAMLEADER"], true),
                    CINTRODUCERCODE = bllBase.String(row["cINTRODUCERCODE"], true),
                    CRELATIONSHIPCODE = bllBase.String(row["cRELATIONSHIPCODE"], true),
                    NFIRM1DR = bllBase.Decimal(row["NFIRM1DR"]),
                    NFIRM1CR = bllBase.Decimal(row["NFIRM1CR"]),
                    NFIRM2DR = bllBase.Decimal(row["NFIRM2DR"]),
                    NFIRM2CR = bllBase.Decimal(row["NFIRM2CR"]),
                    NFIRM3DR = bllBase.Decimal(row["NFIRM3DR"]),
                    NFIRM3CR = bllBase.Decimal(row["NFIRM3CR"]),
                    NFIRM4DR = bllBase.Decimal(row["NFIRM4DR"]),
                    NFIRM4CR = bllBase.Decimal(row["NFIRM4CR"]),
                    NOTHERSDR = bllBase.Decimal(row["NOTHERSDR"]),
                    NOTHERSCR = bllBase.Decimal(row["NOTHERSCR"]),
                    NNETDRTOTAL = bllBase.Decimal(row["NNETDRTOTAL"]),
                    NNETCRTOTAL = bllBase.Decimal(row["NNETCRTOTAL"]),

                }).ToList();
            // Holds either all mapped rows or zero rows; the method does not return null.
            return lstmultifirmtrialbalance;


        }
        /// <summary>
        /// Maps the rows fetched for one firm code into exchange records with code, preference,
        /// operation, segment and WAP operation text. Nothing here checks a message or the column
        /// set, so every listed column must exist in the returned table.
        /// </summary>
        public List<getExchangemaster> getExchangemaster(string strfirmcode)
        {
            DataTable multifirmtrialbalance;
            List<getExchangemaster> lstmultifirmtrialbalance = new List<getExchangemaster>();
            // This is the one-argument overload on `da`, which is distinct from the
            // many-out-parameter call used for the trial balance.
            multifirmtrialbalance = da.Fetch_MultifimTrialBalance(strfirmcode);
            lstmultifirmtrialbalance = multifirmtrialbalance.AsEnumerable().Select((row) => new Model.getExchangemaster
            {
                CODE = bllBase.String(row["CODE"], true),
                NPREFERENCE = bllBase.String(row["NPREFERENCE"], true),
                OPERATION = bllBase.String(row["OPERATION"], true),
                CSEGMENTPERMITTED = bllBase.String(row["CSEGMENTPERMITTED"], true),
                WAPOPERATION = bllBase.String(row["WAPOPERATION"], true),

            }).ToList();
            return lstmultifirmtrialbalance;
        }
        /// <summary>
        /// Produces financial summary lines whose table shape can differ between calls, so most
        /// columns are read only when present.
        /// </summary>
        public List<getFinancialSummary> getFinancialSummary(mFinancialSummaryParams finanacailsummaryparams)
        {
            DataTable financialsummarytable;
            List<getFinancialSummary> lstfianncialsummary = new List<getFinancialSummary>();
            financialsummarytable = da.Fetch_FinancialSummary(finanacailsummaryparams);

            // The three group and terminal fields go through `BLLConverter.GetString` with no
            // presence check. Every other field tests `Columns.Contains` first and falls back to
            // "" or 0 when its column is missing. For example, a table that lacks DRNETFIG gives
            // every line a DRNETFIG of 0 instead of throwing when the row is indexed.
            lstfianncialsummary = financialsummarytable.AsEnumerable().Select((row) => new Model.getFinancialSummary
            {
                cgroupname = BLLConverter.GetString(row, "cgroupname"),
                cParentgroupname = BLLConverter.GetString(row, "cParentgroupname"),
                cTerminalcode = BLLConverter.GetString(row, "cTerminalcode"),
                CODE = financialsummarytable.Columns.Contains("CODE") ? bllBase.StringWithoutTrim(row["CODE"], true) ?? "" : "",
                ACCTNAME = financialsummarytable.Columns.Contains("aCCTNAME") ? bllBase.StringWithoutTrim(row["aCCTNAME"], true) ?? "" : "",
                OPENDR = financialsummarytable.Columns.Contains("OPENDR") ? bllBase.Decimal(row["OPENDR"]) : 0,
                OPENCR = financialsummarytable.Columns.Contains("OPENCR") ? bllBase.Decimal(row["OPENCR"]) : 0,
                DRAMOUNT = financialsummarytable.Columns.Contains("DRAMOUNT") ? bllBase.Decimal(row["DRAMOUNT"]) : 0,
                CRAMOUNT = financialsummarytable.Columns.Contains("CRAMOUNT") ? bllBase.Decimal(row["CRAMOUNT"]) : 0,
                DRNETFIG = financialsummarytable.Columns.Contains("DRNETFIG") ? bllBase.Decimal(row["DRNETFIG"]) : 0,
                CRNETFIG = financialsummarytable.Columns.Contains("CRNETFIG") ? bllBase.Decimal(row["CRNETFIG"]) : 0,
                DAY1TOTALDR = financialsummarytable.Columns.Contains("Day1TotalDr") ? bllBase.Double(row["Day1TotalDr"]) : 0,
                DAY1TOTALCR = financialsummarytable.Columns.Contains("Day1TotalCr") ? bllBase.Double(row["Day1TotalCr"]) : 0,
                nGrossopencredit = financialsummarytable.Columns.Contains("nGrossopencredit") ? bllBase.Double(row["nGrossopencredit"]) : 0,
                nGrossopendebit = financialsummarytable.Columns.Contains("nGrossopendebit") ? bllBase.Double(row["nGrossopendebit"]) : 0,
                nNetFinalcredit = financialsummarytable.Columns.Contains("nNetFinalcredit") ? bllBase.Double(row["nNetFinalcredit"]) : 0,
                nNetfinaldebit = financialsummarytable.Columns.Contains("nNetfinaldebit") ? bllBase.Double(row["nNetfinaldebit"]) : 0,
                nSubgroupdrtotal = financialsummarytable.Columns.Contains("nSubgroupdrtotal") ? bllBase.Double(row["nSubgroupdrtotal"]) : 0,
                nSubgroupcrtotal = financialsummarytable.Columns.Contains("nSubgroupcrtotal") ? bllBase.Double(row["nSubgroupcrtotal"]) : 0,
                NBASE = financialsummarytable.Columns.Contains("NBASE") ? bllBase.Int32(row["NBASE"]) : 0,

            }).ToList();
            return lstfianncialsummary;


        }

        /// <summary>
        /// Returns the state, country and stamp-state rows with no filtering; an empty table gives
        /// an empty list.
        /// </summary>
        public List<StateSC> GetCountryList(ref string message)
        {
            DataTable dt;
            List<StateSC> Lst = new List<StateSC>();
            dt = da.GetCountryList();

            // All three columns are read directly with no presence check, so the table must
            // contain each of them.
            Lst = dt.AsEnumerable().Select(row => new StateSC
            {
                cstate = bllBase.String(row["cstate"], true),
                ccountry = bllBase.String(row["ccountry"], true),
                cstampstate = bllBase.String(row["cstampstate"], true)
            }).ToList();
            return Lst;

        }

        /// <summary>
        /// Maps month-by-month balances for each account, with a quarter total following each third
        /// month.
        /// </summary>
        public List<getMonthBreakup> getMonthBreakup(mMonthBreakupParams monthbreakupparams)
        {
            DataTable monthbreakup;
            List<getMonthBreakup> Lstmonthbreakup = new List<getMonthBreakup>();
            monthbreakup = da.Fetch_MonthBreakup(monthbreakupparams);
            // The order runs April through March, with NQTR1 after June, NQTR2 after September,
            // NQTR3 after December and NQTR4 after March. Every field is guarded by a
            // column-presence check. For example, a table with only CODE, aCCTNAME and nAPRDRCR
            // yields lines where every other month and quarter value is 0.
            Lstmonthbreakup = monthbreakup.AsEnumerable().Select((row) => new Model.getMonthBreakup
            {
                CODE = monthbreakup.Columns.Contains("CODE") ? bllBase.StringWithoutTrim(row["CODE"], true) ?? "" : "",
                ACCTNAME = monthbreakup.Columns.Contains("aCCTNAME") ? bllBase.StringWithoutTrim(row["aCCTNAME"], true) ?? "" : "",
                NAPRDRCR = monthbreakup.Columns.Contains("nAPRDRCR") ? bllBase.Double(row["nAPRDRCR"]) : 0,
                NMAYDRCR = monthbreakup.Columns.Contains("NMAYDRCR") ? bllBase.Double(row["NMAYDRCR"]) : 0,
                NJUNDRCR = monthbreakup.Columns.Contains("NJUNDRCR") ? bllBase.Double(row["NJUNDRCR"]) : 0,
                NQTR1DRCR = monthbreakup.Columns.Contains("NQTR1DRCR") ? bllBase.Double(row["NQTR1DRCR"]) : 0,
                NJULDRCR = monthbreakup.Columns.Contains("NJULDRCR") ? bllBase.Double(row["NJULDRCR"]) : 0,
                NAUGDRCR = monthbreakup.Columns.Contains("NAUGDRCR") ? bllBase.Double(row["NAUGDRCR"]) : 0,
                NSEPDRCR = monthbreakup.Columns.Contains("NSEPDRCR") ? bllBase.Double(row["NSEPDRCR"]) : 0,
                NQTR2DRCR = monthbreakup.Columns.Contains("NQTR2DRCR") ? bllBase.Double(row["NQTR2DRCR"]) : 0,
                NOCTDRCR = monthbreakup.Columns.Contains("NOCTDRCR") ? bllBase.Double(row["NOCTDRCR"]) : 0,
                NNOVDRCR = monthbreakup.Columns.Contains("NNOVDRCR") ? bllBase.Double(row["NNOVDRCR"]) : 0,
                NDECDRCR = monthbreakup.Columns.Contains("NDECDRCR") ? bllBase.Double(row["NDECDRCR"]) : 0,
                NQTR3DRCR = monthbreakup.Columns.Contains("NQTR3DRCR") ? bllBase.Double(row["NQTR3DRCR"]) : 0,
                NJANDRCR = monthbreakup.Columns.Contains("NJANDRCR") ? bllBase.Double(row["NJANDRCR"]) : 0,
                NFEBDRCR = monthbreakup.Columns.Contains("NFEBDRCR") ? bllBase.Double(row["NFEBDRCR"]) : 0,
                NMARDRCR = monthbreakup.Columns.Contains("NMARDRCR") ? bllBase.Double(row["NMARDRCR"]) : 0,
                NQTR4DRCR = monthbreakup.Columns.Contains("NQTR4DRCR") ? bllBase.Double(row["NQTR4DRCR"]) : 0,
            }).ToList();
            // The list has one item per returned row, in the table's row order.
            return Lstmonthbreakup;

        }
    }
}
