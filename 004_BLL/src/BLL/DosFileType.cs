namespace BLL
{
    /// <summary>
    /// Values not in the source, written for this build: the output file types a report is asked
    /// for, distinct numbers in the order declared.
    /// </summary>
    public enum DosFileType
    {
        XML,
        LIST,
        PRINTERFILE,
        PDF
    }
}
