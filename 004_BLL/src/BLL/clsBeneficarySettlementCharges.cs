namespace BLL
{
    /// <summary>
    /// The column names the depository-charges screen reads from the settlement-charges table
    /// that dalBeneficaryCharges.getBenSettlementCharges returns. No file gives their values: as
    /// column names of a table that comes from the database, each holds its own member name.
    /// </summary>
    public static class clsBeneficarySettlementCharges
    {
        public const string cptNGLOBALBENTOPOOLCHG = "cptNGLOBALBENTOPOOLCHG";
        public const string cptNOFFMARKETCHG = "cptNOFFMARKETCHG";
        public const string cptNINTSETTLECHG = "cptNINTSETTLECHG";
    }
}
