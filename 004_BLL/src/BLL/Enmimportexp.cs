namespace BLL
{
    /// <summary>
    /// The column names of the client master import's result, which callers read by ToString(): each
    /// member is its own column's name.
    /// </summary>
    public enum Enmimportexp
    {
        Result,
        Reason,
        ClientCode,
        ClientName,
        TABLENAME
    }
}
