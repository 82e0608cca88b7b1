namespace BLL
{
    /// <summary>
    /// Values not in the source, written for this build: the option-history operation the offline
    /// order entry logs its saves under, an id, a distinct number in the order declared.
    /// </summary>
    public enum EnumLDClassLibraryOptionHistory
    {
        OPTION_USED
    }
}
