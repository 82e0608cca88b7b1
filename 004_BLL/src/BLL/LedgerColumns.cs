/*
 * Gives column-name constants for client ledger rows, each equal to its member name, so a row can
 * be read as row[LedgerColumns.CCLIENTCODE] and a misspelt name is caught at compile time.
 */
namespace BLL
{
    /// <summary>
    /// Column names of the client ledger rows (BLLClientLedger.LedgerRowMapper), a table that comes from the
    /// database: each holds its own member name (the build's rule for names whose values no file
    /// shows).
    /// </summary>
    public static class LedgerColumns
    {
        /// <summary>
        /// The case differs from the matching names in L (CAddress1 here, CADDRESS1 there), so the
        /// two classes are not interchangeable where a lookup compares case.
        /// </summary>
        public const string CAddress1 = "CAddress1";
        public const string CAddress2 = "CAddress2";
        public const string CAddress3 = "CAddress3";
        /// <summary>
        /// Members ending in _2 keep that suffix in their value, so they name columns separate from
        /// any unsuffixed ones.
        /// </summary>
        public const string CBRANCHCODE_NEW = "CBRANCHCODE_NEW";
        public const string CCLIENTCODE = "CCLIENTCODE";
        public const string CCLIENTNAME = "CCLIENTNAME";
        public const string CCOUNTRY = "CCOUNTRY";
        public const string CMOBILE_2 = "CMOBILE_2";
        public const string CPINCODE = "CPINCODE";
        public const string NBANKGUARANTEE_2 = "NBANKGUARANTEE_2";
        public const string NCOLLATERAL_2 = "NCOLLATERAL_2";
        public const string NCURBALANCE_2 = "NCURBALANCE_2";
        public const string NDERMARBALANCE_2 = "NDERMARBALANCE_2";
        public const string NFDRVALUE_2 = "NFDRVALUE_2";
        public const string NFINBALANCE_2 = "NFINBALANCE_2";
        public const string NFUNDRETAINBLOCK_2 = "NFUNDRETAINBLOCK_2";
        public const string NFUNDRETAIN_2 = "NFUNDRETAIN_2";
        public const string NFUNDSETTLE_2 = "NFUNDSETTLE_2";
        public const string NINTERESTAMOUNT_2 = "NINTERESTAMOUNT_2";
        public const string NOSOBL_2 = "NOSOBL_2";
        public const string NSECSETTLE_2 = "NSECSETTLE_2";
        public const string NSECURITYVALUE_2 = "NSECURITYVALUE_2";
        public const string NSETTLEAMT_2 = "NSETTLEAMT_2";
        public const string NSTOCKPAYIN_2 = "NSTOCKPAYIN_2";
        public const string NTOTALBALANCE_2 = "NTOTALBALANCE_2";
        public const string NTURNOVER_2 = "NTURNOVER_2";
        /// <summary>
        /// Permcity and cState mix cases, and as const values any change here reaches callers only
        /// after they are rebuilt.
        /// </summary>
        public const string Permcity = "Permcity";
        public const string cState = "cState";
    }
}
