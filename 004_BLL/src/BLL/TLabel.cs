namespace BLL
{
    // Values not in the source, written for this build: the caption labels, distinct numbers in the order declared.
    public enum TLabel
    {
        T0167 = 1,
    }
}
