namespace BLL
{
    // Values not in the source, written for this build: the instrument look-up's angle, a distinct number.
    public enum enmInstrument
    {
        AllFO = 1,
    }
}
