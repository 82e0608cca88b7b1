namespace Model
{
    /// <summary>
    /// FormTypeName: the kind of form or report a screen asks for. The criteria carry it in their
    /// FormType, and the reports and data classes compare it with these names.
    /// </summary>
    public enum FormTypeName
    {
        Client,
        Group,
        Scrip,
        ClientCHT,
        DVP,
        FOStockWise,
        DelSharesDematStockWise,
        NotionalProfitLossDer,
        ClientWise,
        ScriptWise,
        FamilyWise,
        C,
        S,
        F,
        General,
        ScripWise,
        SettlementDate,
        FIFO,
        REG55DETAIL,
        REG55SUM,
        PLPRC55,
        Dos,
        CA,
        DematDeliveryReport,
        PhysicalDeliveryReport,
        OMDELNSE,
        OMDELBSE,
        OMDELMCX,
        FormAstandard,
        FormDstandard,
        normal,
        derivatives,
        commodities,
        EltalioImportForm,
        FtOptions,
        OtrDealsForm,
        frmCPDeals,
        frmOtherDeals
    }
}
