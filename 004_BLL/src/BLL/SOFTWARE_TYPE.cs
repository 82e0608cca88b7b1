namespace BLL
{
    // Its values are not in the source and were written for this build: the back-office software a client's images come from, compared by name; distinct numbers in declaration order.
    public enum SOFTWARE_TYPE
    {
        LD = 1,
        LDCdsl = 2,
        LDT = 3,
        CTL = 4,
        Intelliwin = 5,
        LDComp = 6
    }
}
