namespace BLL
{
    // The BLL method names a screen passes as an option name (compared with the member's
    // ToString()). No file gives their values, so each name stands for itself.
    public enum enumBLLMethods
    {
        GetMasterDetailsDemat,
        GetMasterDetailsBrowDemat,
        GetMasterDetailsForHolding,
        GetMasterDetailsDematNSDL,
        GetMasterDetailsForISR
    }
}
