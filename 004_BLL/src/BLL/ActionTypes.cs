namespace BLL
{
    // Values not in the source, written for this build: action ids, distinct numbers in declaration order.
    public static class ActionTypes
    {
        public const int ReportView = 1;
    }
}
