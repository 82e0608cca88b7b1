namespace DAL
{
    /// <summary>
    /// Names no file gives the values of, each holding its own member name: the stored procedures
    /// and their parameters (spUpdateFinancialBalance*, a_*) and the operation kind option-history
    /// entries are written under (ICModuleCode).
    /// </summary>
    public static class LDLinkValueClass
    {
        public const string spUpdateFinancialBalance = "spUpdateFinancialBalance";
        public const string spUpdateFinancialBalance_new = "spUpdateFinancialBalance_new";
        public const string a_inxFirmNumber = "a_inxFirmNumber";
        public const string a_inxFinancialyear = "a_inxFinancialyear";
        public const string a_icAccCode = "a_icAccCode";
        public const string a_idtUserDate = "a_idtUserDate";
        public const string ICModuleCode = "ICModuleCode";
        // Values not in the source, written for this build: the master file transmission's procedure holds its
        // own name; its good run answers the data layer's own success status; its export query reads the
        // transmitted rows of the table its status query reads.
        public const string DALMASTERFILETRANSMISSION_SPMASTERFILETRANSMIT = "DALMASTERFILETRANSMISSION_SPMASTERFILETRANSMIT";
        public const string ProcedureRunSuccessfully = "00";
        public const string DALPORTFOLIOTRANSFER_QRYEXPORTTOCSVOFTRANSACTION = "SELECT * FROM NETTRF.IC_RDM_MONEYTRANSMIN ORDER BY IN_TRANSMITID";
    }
}
