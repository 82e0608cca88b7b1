namespace BLL
{
    /// <summary>
    /// Values not in the source, written for this build: the profit and loss report's angle
    /// selections, ids the front end passes, distinct numbers in the order declared.
    /// </summary>
    public static class CommonVariable
    {
        public enum enumAngleselection
        {
            Summary,
            Group,
            Account,
            Exchange,
            Product,
            Branch
        }
    }
}
