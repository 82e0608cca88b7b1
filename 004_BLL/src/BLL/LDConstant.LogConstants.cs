namespace BLL
{
    // Values not in the source, written for this build: the contract register's column separator is a tab and its line end DosPrinting's "\r\n"; amounts are formatted "0.00" and dates "dd/MM/yyyy", as the DOS reports beside it; its options, report numbers and captions hold their own name.
    public static partial class LDConstant
    {
        public static class Constants
        {
            public static class LogConstants
            {
            public const string TAB = "\t";
            public const string NewLine = "\r\n";
            public const string SumNegFormat = "0.00";
            public const string NumFormat = "0.00";
            public const string DtFormatOut = "dd/MM/yyyy";
            public const string ContRegMem = "ContRegMem";
            public const string ContRegMemRep = "ContRegMemRep";
            public const string ContRegSum = "ContRegSum";
            public const string ContrBVal = "ContrBVal";
            public const string ContrDtFrom = "ContrDtFrom";
            public const string ContrDtTo = "ContrDtTo";
            public const string ContrReg = "ContrReg";
            public const string ContractRegSum = "ContractRegSum";
            public const string ContractRegSumRep = "ContractRegSumRep";
            public const string Custodian = "Custodian";
            public const string Exchange = "Exchange";
            public const string Folder = "Folder";
            public const string IntTradeDate = "IntTradeDate";
            public const string IntTrdEntEx = "IntTrdEntEx";
            public const string IntTrdVol = "IntTrdVol";
            public const string NetObligation = "NetObligation";
            public const string PanColc = "PanColc";
            public const string ScripCHeader = "ScripCHeader";
            public const string ScripClient = "ScripClient";
            public const string ServTax = "ServTax";
            public const string StampTax = "StampTax";
            public const string TotalValues = "TotalValues";
            public const string TurnTax = "TurnTax";
            public const string VolAddress = "VolAddress";
            public const string WTradVolExch = "WTradVolExch";
            }
        }
    }
}
