/*
 * Carries one client row for settlement inspection: identity codes and names, the full sales and
 * management hierarchy, T-1 and current balances, settlement amounts, and the first and last
 * settlement dates with their counts. Every member is an independent public auto-property with no
 * computed values. Nothing here keeps a total consistent with its parts, so each figure is exactly
 * what the filling code assigned.
 */
using System;

namespace Model
{
    /// <summary>ModSebiFlushoutInspec: the values the BLL sets and reads on it.</summary>
    public class ModSebiFlushoutInspec
    {
        public int NSRNO { get; set; }
        public int NQUARTER { get; set; }
        public string CCLIENTNAME { get; set; }
        /// <summary>
        /// CTERMINALCODE and CTERMCODE further down are distinct members, so a value set on one is
        /// not visible through the other.
        /// </summary>
        public string CTERMINALCODE { get; set; }
        public string CAUTHORIZATIONTYPE { get; set; }
        public double NT1LEDGERBALANCE { get; set; }
        public double NT1SECBALANCE { get; set; }
        public double NT1PREVTOTAL { get; set; }
        public double NT1CASHBALANCE { get; set; }
        public double NT1CASHCURRBALANCE { get; set; }
        public double NT1FOCURRBALANCE { get; set; }
        public double NCASHTURNOVER { get; set; }
        public double NSPANMARGIN { get; set; }
        /// <summary>
        /// NFUNDSSETTLE here and NFUNDSETTLE further down are two separate properties whose names
        /// differ by one letter; setting one never changes the other.
        /// </summary>
        public double NFUNDSSETTLE { get; set; }
        public double NSECURITIESSETTLE { get; set; }
        /// <summary>
        /// NTOTALSETTLE is stored, not derived from the funds and securities figures, so it reads
        /// whatever was last assigned, or 0 by default.
        /// </summary>
        public double NTOTALSETTLE { get; set; }
        /// <summary>
        /// Both dates are non-nullable, so an unset one reads DateTime.MinValue rather than null.
        /// </summary>
        public DateTime DTRANSACTIONDATE { get; set; }
        public DateTime DSENDDATE { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CFAMILYCODE { get; set; }
        public string CDEALERCODE { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CTERMCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CREGIONCODE { get; set; }
        public string CREGIONNAME { get; set; }
        public string CZONALCODE { get; set; }
        public string CZONALNAME { get; set; }
        public string CBRANCHNAME { get; set; }
        public string CFAMILYNAME { get; set; }
        public string CSUBFAMILYNAME { get; set; }
        public string CDEALERNAME { get; set; }
        public string CTEAMLEADERNAME { get; set; }
        public string CINTRODUCERNAME { get; set; }
        public string CRELATIONSHIPNAME { get; set; }
        public string CNATIONALHEADCODE { get; set; }
        public string CNATIONALHEADNAME { get; set; }
        public string CREGIONALHEADCODE { get; set; }
        public string CREGIONALHEADNAME { get; set; }
        public string CREGIONALMANAGERCODE { get; set; }
        public string CREGIONALMANAGERNAME { get; set; }
        public string CAREAMANAGERCODE { get; set; }
        public string CAREAMANAGERNAME { get; set; }
        public string CBRANCHMANAGERCODE { get; set; }
        public string CBRANCHMANAGERNAME { get; set; }
        public string CCLUSTERHEADCODE { get; set; }
        public string CCLUSTERHEADNAME { get; set; }
        public string CTEAMMANAGERCODE { get; set; }
        public string CTEAMMANAGERNAME { get; set; }
        public string CPANGIR { get; set; }
        public double NFINANCIALBALANCE { get; set; }
        public double NCOLLATERAL { get; set; }
        public double NSECURITYBALANCE { get; set; }
        public double NTOTALBALANCE { get; set; }
        public double NDEMATMARGIN { get; set; }
        public double NOSBALANCE { get; set; }
        public double NSTOCKPAYIN { get; set; }
        public double NFUNDRETENTION { get; set; }
        public double NFUNDSETTLE { get; set; }
        public double NINTERESTAMOUNT { get; set; }
        public double NCURFINBALANCE { get; set; }
        public string CBOUNCESTATUS { get; set; }
        /// <summary>
        /// NBATCHNUMBER is an int, the same type as nBatchnumber on ModSebiFlushOut.
        /// </summary>
        public int NBATCHNUMBER { get; set; }
        public string CREMARKS { get; set; }
        public string CFILENAME { get; set; }
        public double nPledgevalue { get; set; }
        public int NRANK { get; set; }
        public string cSecsettle { get; set; }
        public string cFundssettle { get; set; }
        /// <summary>
        /// The four min/max settlement dates are non-nullable DateTime values, so where none is
        /// assigned they read DateTime.MinValue. nSectimes and nFundtimes default to 0.
        /// </summary>
        public DateTime dMinSecsettledate { get; set; }
        public DateTime dMaxsecsettledate { get; set; }
        public DateTime dMinFundssettledate { get; set; }
        public DateTime dMaxFundssettledate { get; set; }
        public int nSectimes { get; set; }
        public int nFundtimes { get; set; }
    }
}
