namespace DAL
{
    // The options of the credit details screen, compared with the option the screen hands in
    // (MappingParamSC.cOptionName). No file gives their values, so each name stands for itself:
    // its value is its own member name.
    public static class enmOptionNames
    {
        public const string CreditDetailsExports = "CreditDetailsExports";
        public const string CreditDetailsLC = "CreditDetailsLC";
        public const string CreditDetailsFX = "CreditDetailsFX";
        public const string CreditDetailsLDR = "CreditDetailsLDR";
    }
}
