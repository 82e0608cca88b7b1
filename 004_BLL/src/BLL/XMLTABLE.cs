namespace BLL
{
    // Its values are not in the source and were written for this build: the columns of the tables bllFinanceScreen.BuildVoucherFiles batches, as its caller gives them (the statement's FIRM_CODE, the serial number AddRowNumber adds).
    public static class XMLTABLE
    {
        public const string xtcBATCH_CODE = "FIRM_CODE";
        public const string xtcSerialNoColMain = "IdCSV";
    }
}
