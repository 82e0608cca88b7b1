namespace BLL
{
    /// <summary>
    /// Its values are not in the source and were written for this build: a column name the NBFC
    /// register reads from the database's rows, holding its own name.
    /// </summary>
    public static class COL1Constant
    {
        public const string Col_ExecutionDate = "Col_ExecutionDate";
    }
}
