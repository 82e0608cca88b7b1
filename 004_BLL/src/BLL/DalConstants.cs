namespace BLL
{
    /// <summary>
    /// Column names of the actual-settlement rows (BLLActualsettlementReport), a table that comes
    /// from the database: each holds its own member name (the build's rule for names whose values
    /// no file shows).
    /// </summary>
    public static class DalConstants
    {
        public const string m_ca_NBENVALUE = "m_ca_NBENVALUE";
        public const string m_ca_NCLRCLIENTBANKBAL = "m_ca_NCLRCLIENTBANKBAL";
        public const string m_ca_NCLRSETTLEBANKBAL = "m_ca_NCLRSETTLEBANKBAL";
        public const string m_ca_NTEMPDEPOSITEEXCHANGE = "m_ca_NTEMPDEPOSITEEXCHANGE";
        public const string m_ca_NTEMPDEPOSITEFUND = "m_ca_NTEMPDEPOSITEFUND";
        public const string m_ca_NTOTCREDITORS = "m_ca_NTOTCREDITORS";
        // The accrued brokerage rows' trade date (bllAccuredBrok), not in the source and written
        // for this build: the DSAUDADATE column the rows' other columns sit beside.
        public const string m_ca_f_dsaudate = "DSAUDADATE";
    }
}
