namespace BLL
{
    // Values not in the source, written for this build: option ids, distinct numbers in declaration order.
    public enum OptionList
    {
        CourierMaster = 1,
        SubFamilyMaster = 2,
        TradingMemberMaster = 3,
        ReferenceMaster = 4,
    }
}
