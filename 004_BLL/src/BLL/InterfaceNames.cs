namespace BLL
{
    // The option names under which screens save their settings (UserSetting.Sub_Sub_Type). No file
    // gives their values, so each name stands for itself: its value is its own member name.
    public static class InterfaceNames
    {
        public const string AddBenBroLinkSetting = "AddBenBroLinkSetting";
        public const string AgeingReportSetting = "AgeingReportSetting";
        public const string GLMarDefSet = "GLMarDefSet";
        public const string MODNBFCPOAPARAMSETTING = "MODNBFCPOAPARAMSETTING";
        public const string MODPOATOBENPARAM = "MODPOATOBENPARAM";
        public const string MODSEBIMTFPOSTRANSFER = "MODSEBIMTFPOSTRANSFER";
        public const string MODSECFIRMPOAPAYINSETTING = "MODSECFIRMPOAPAYINSETTING";
        public const string NORMAL_AGEING_REPORT_CALCULATE = "NORMAL_AGEING_REPORT_CALCULATE";
        public const string NORMAL_AGEING_REPORT_GENERATE = "NORMAL_AGEING_REPORT_GENERATE";
        public const string NRIFileExportOption = "NRIFileExportOption";
        public const string RiskFactorsSetting = "RiskFactorsSetting";
        public const string RiskFactorsExportSetting = "RiskFactorsExportSetting";
    }
}
