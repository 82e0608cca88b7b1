/*
 * Fetches third-party cheque rows for a date range and a reversal value through the data layer,
 * turns each row into a LienFundSC object, and hands the list to Compressor.Execute, which returns
 * a clsZipFile. The user given to the constructor is stored and passed to a new
 * DAL.DALThirdPartyCheques on each fetch. The row mapper reads a fixed set of columns directly and
 * treats the hierarchy and name columns as optional, so one mapper serves result sets that include
 * or leave out those columns.
 */
using BLL;
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;


namespace BLL
{
    /// <summary>
    /// Holds the user given at construction so every data-layer call made through this instance
    /// runs for that user.
    /// </summary>
    public class BLLThirdPartyChq : BllDisposable
    {
        /// <summary>
        /// Set once in the constructor and read on each call to getThirdPartychequedetails.
        /// </summary>
        private modUser CurrUserObj;
        public BLLThirdPartyChq(Model.modUser CurrUser)
        {
            CurrUserObj = CurrUser;
        }


        /// <summary>
        /// Runs the whole fetch, map and compress pipeline in order; the dates and lnReversal go to
        /// the data layer unchanged, so any filtering on them happens there.
        /// </summary>
        public clsZipFile getThirdPartychequedetails(DateTime ldStartDate, DateTime ldEndDate, int lnReversal)
        {
            // A new data-access object is created on each call with the stored user, so no
            // connection or query state is kept between calls.
            DataTable dtthirdpartychequedetails = (new DAL.DALThirdPartyCheques(CurrUserObj)).getThirdPartychequedetails(ldStartDate, ldEndDate, lnReversal);

            List<Model.LienFundSC> cloObjThirdPartyChequeDetails = ConvertToThirdPartyChequeDetails(dtthirdpartychequedetails);

            // The mapped list, possibly empty, is passed with fixed arguments, so the packaging of
            // the result is the same on every call.
            return Compressor.Execute(cloObjThirdPartyChequeDetails, true, false, "");

        }

        /// <summary>
        /// Maps each DataRow to one LienFundSC in row order; a table with zero rows gives an empty
        /// list, not null.
        /// </summary>
        private List<Model.LienFundSC> ConvertToThirdPartyChequeDetails(DataTable dtthirdpartychequedetails)
        {
            // This empty list is replaced by the query result below; it is what would be returned
            // only if that assignment were skipped.
            List<Model.LienFundSC> cloObjThirdPartyChequeDetails = new List<LienFundSC>();
            // Nothing is caught here, so a missing required column or a bad date value throws
            // straight to the caller; the finally block does no work.
            try
            {
                // dTransactionDt goes through Convert.ToDateTime and is written as two-digit day,
                // two-digit month and four-digit year joined by dashes; a DBNull value there
                // throws. Columns read without a Columns.Contains check must exist, or the indexer
                // throws. cbranchname is read without a check for BANKBRANCH, so it is in effect
                // required even though CBRANCHNAME checks for it. For optional columns an absent
                // column gives "". The first optional group also turns a null result of
                // bllBase.String into "". The national, regional, area, branch, cluster and team
                // manager fields take that result as it is.
                cloObjThirdPartyChequeDetails = dtthirdpartychequedetails.Rows.Cast<System.Data.DataRow>()
                   .Select(row => new Model.LienFundSC
                   {
                       TRDATE = bllBase.String((Convert.ToDateTime((row["dTransactionDt"]))).ToString("dd-MM-yyyy"), true),
                       CLIENTCODE = bllBase.String(row["cClientCode"], true),
                       CLIENTNAME = bllBase.String(row["cClientName"], true),
                       BANKCODE = bllBase.String(row["cBankCode"], true),
                       BANKNAME = bllBase.String(row["cBankName"], true),
                       CVOUCHERNO = bllBase.String(row["cvoucherno"], true),
                       NCREDIT = bllBase.Double(row["nCredit"]),
                       BANKBRANCH = bllBase.String(row["cbranchname"], true),
                       ACCNUMBER= bllBase.String(row["caccno"], true),
                       CFAMILYCODE= bllBase.String(row["cfamilycode"], true),
                       CSUBFAMILY= bllBase.String(row["csubfamily"], true),
                       CTEAMLEADER= bllBase.String(row["cteamleader"], true),
                       CINTRODUCERCODE= bllBase.String(row["cintroducercode"], true),
                       CRELATIONSHIPCODE= bllBase.String(row["crelationshipcode"], true),
                       CROCODE = dtthirdpartychequedetails.Columns.Contains("crocode") ? (bllBase.String(row["crocode"], true) ?? "") : "",
                       CZOCODE = dtthirdpartychequedetails.Columns.Contains("czocode") ? (bllBase.String(row["czocode"], true) ?? "") : "",
                       CRONAME = dtthirdpartychequedetails.Columns.Contains("croname") ? (bllBase.String(row["croname"], true) ?? "") : "",
                       CZONAME = dtthirdpartychequedetails.Columns.Contains("czoname") ? (bllBase.String(row["czoname"], true) ?? "") : "",
                       CDEALERCODE= bllBase.String(row["cdealercode"], true),
                       CSUBCODE= bllBase.String(row["csubcode"], true),
                       CBRANCHCODE = dtthirdpartychequedetails.Columns.Contains("cbranchcode") ? (bllBase.String(row["cbranchcode"], true) ?? "") : "",
                       CBRANCHNAME = dtthirdpartychequedetails.Columns.Contains("cbranchname") ? (bllBase.String(row["cbranchname"], true) ?? "") : "",
                       CFAMILY = dtthirdpartychequedetails.Columns.Contains("cfamilyname") ? (bllBase.String(row["cfamilyname"], true) ?? "") : "",
                       CSUBFAMILYNAME = dtthirdpartychequedetails.Columns.Contains("csubfamilyname") ? (bllBase.String(row["csubfamilyname"], true) ?? "") : "",
                       CDEALERNAME = dtthirdpartychequedetails.Columns.Contains("cdealername") ? (bllBase.String(row["cdealername"], true) ?? "") : "",
                       CTEAMLEADERNAME = dtthirdpartychequedetails.Columns.Contains("cteamleadername") ? (bllBase.String(row["cteamleadername"], true) ?? "") : "",
                       CINTRODUCERNAME = dtthirdpartychequedetails.Columns.Contains("cintroducername") ? (bllBase.String(row["cintroducername"], true) ?? "") : "",
                       CRELATIONSHIPNAME = dtthirdpartychequedetails.Columns.Contains("crelationshipname") ? (bllBase.String(row["crelationshipname"], true) ?? "") : "",
                       Cnationalheadcode = dtthirdpartychequedetails.Columns.Contains("cnationalheadcode") ? bllBase.String(row["cnationalheadcode"], true) : "",
                       Cnationalheadname = dtthirdpartychequedetails.Columns.Contains("cnationalheadname") ? bllBase.String(row["cnationalheadname"], true) : "",
                       Cregionalheadcode = dtthirdpartychequedetails.Columns.Contains("cregionalheadcode") ? bllBase.String(row["cregionalheadcode"], true) : "",
                       Cregionalheadname = dtthirdpartychequedetails.Columns.Contains("cregionalheadname") ? bllBase.String(row["cregionalheadname"], true) : "",
                       Cregionalmanagercode = dtthirdpartychequedetails.Columns.Contains("cregionalmanagercode") ? bllBase.String(row["cregionalmanagercode"], true) : "",
                       Cregionalmanagername = dtthirdpartychequedetails.Columns.Contains("cregionalmanagername") ? bllBase.String(row["cregionalmanagername"], true) : "",
                       Careamanagercode = dtthirdpartychequedetails.Columns.Contains("careamanagercode") ? bllBase.String(row["careamanagercode"], true) : "",
                       Careamanagername = dtthirdpartychequedetails.Columns.Contains("careamanagername") ? bllBase.String(row["careamanagername"], true) : "",
                       Cbranchmanagercode = dtthirdpartychequedetails.Columns.Contains("cbranchmanagercode") ? bllBase.String(row["cbranchmanagercode"], true) : "",
                       Cbranchmanagername = dtthirdpartychequedetails.Columns.Contains("cbranchmanagername") ? bllBase.String(row["cbranchmanagername"], true) : "",
                       Cclusterheadcode = dtthirdpartychequedetails.Columns.Contains("cclusterheadcode") ? bllBase.String(row["cclusterheadcode"], true) : "",
                       Cclusterheadname = dtthirdpartychequedetails.Columns.Contains("cclusterheadname") ? bllBase.String(row["cclusterheadname"], true) : "",
                       Cteammanagercode = dtthirdpartychequedetails.Columns.Contains("cteammanagercode") ? bllBase.String(row["cteammanagercode"], true) : "",
                       Cteammanagername = dtthirdpartychequedetails.Columns.Contains("cteammanagername") ? bllBase.String(row["cteammanagername"], true) : ""
                   }).ToList();

            }
            finally
            {
            }

            // Returns one object per input row, in the same order as the table's rows.
            return cloObjThirdPartyChequeDetails;
        }

    }
}
