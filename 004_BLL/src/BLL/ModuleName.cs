namespace BLL
{
    // Values not in the source, written for this build: the modules the option history names (read by name), numbered in order.
    public enum ModuleName
    {
        ControlPanel,
        NASP_APP
    }
}
