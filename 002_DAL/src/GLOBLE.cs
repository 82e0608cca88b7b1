namespace DAL
{
    /// <summary>
    /// Names no file gives the values of, each holding its own member name: the option-history
    /// caption (USERID) and the user actions a screen hands its save as text, compared for
    /// equality (cSTRADD, cSTREDIT, cSTRDELETE; as Literal).
    /// </summary>
    public static class GLOBLE
    {
        public const string USERID = "USERID";
        public const string cSTRADD = "cSTRADD";
        public const string cSTREDIT = "cSTREDIT";
        public const string cSTRDELETE = "cSTRDELETE";
    }
}
