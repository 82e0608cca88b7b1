namespace BLL
{
    /// <summary>
    /// The column names the depository-charges screen reads from the exchange and book-type table
    /// that dalBeneficaryCharges.FillBenCharge returns. No file gives their values: as column
    /// names of a table that comes from the database, each holds its own member name.
    /// </summary>
    public static class clsExchBookType
    {
        public const string cptEXCHCODE = "cptEXCHCODE";
        public const string cptBOOKTYPE = "cptBOOKTYPE";
        public const string cptGROUPCODE = "cptGROUPCODE";
    }
}
