namespace BLL
{
    // Values not in the source, written for this build: form ids, distinct numbers in declaration order.
    public enum DFormsInformation
    {
        SEBI_MTF_Position = 1,
    }
}
