namespace BLL
{
    // Values not in the source, written for this build: operation ids, distinct numbers in declaration order.
    public enum Enuoperationtype
    {
        ADD = 1,
    }
}
