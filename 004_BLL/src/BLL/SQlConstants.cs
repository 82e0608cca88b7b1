namespace BLL
{
    // Its values are not in the source and were written for this build: the row states the screens' lists carry, named as DataRowState names them.
    public static class SQlConstants
    {
        public static class RowState
        {
            public const string None = "None";
        }
    }
}
