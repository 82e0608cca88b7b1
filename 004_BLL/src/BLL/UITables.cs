namespace BLL
{
    // Its values are not in the source and were written for this build: the row states the screens' grids carry, named as DataRowState names them (as the "Deleted" rows beside them are).
    public static class UITables
    {
        public const string g_DMSTenPayrowUnchanged = "Unchanged";
    }
}
