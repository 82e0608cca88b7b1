namespace BLL
{
    /// <summary>
    /// Values not in the source, written for this build: the column names of the market-rate and RMS
    /// import results, each the name after its member's leading underscore (tables from the
    /// database).
    /// </summary>
    public partial class bllClMktRateImp
    {
        private static class Field
        {
            public const string _CEXCHCODE = "CEXCHCODE";
            public const string _CINSTRUMENTTYPE = "CINSTRUMENTTYPE";
            public const string _COPTIONTYPE = "COPTIONTYPE";
            public const string _CSCRIPCOD = "CSCRIPCOD";
            public const string _CSCRIPSERIES = "CSCRIPSERIES";
            public const string _CSYMBOL = "CSYMBOL";
            public const string _CTERMINALCODE = "CTERMINALCODE";
            public const string _CTMID = "CTMID";
            public const string _DEXPIRYDATE = "DEXPIRYDATE";
            public const string _NMARKETRATE = "NMARKETRATE";
            public const string _NQUANTITY = "NQUANTITY";
            public const string _NSTRIKEPRICE = "NSTRIKEPRICE";
        }
    }
}
