namespace Model
{
    /// <summary>StateSC: the values the BLL sets and reads on it.</summary>
    public class StateSC
    {
        public string cstate { get; set; }
        public string ccountry { get; set; }
        public string cstampstate { get; set; }

        /// <summary>Column names of its rows (values not in the source, written for this build: each column holds its own name).</summary>
        public static class Fields
        {
            public const string ccountry = "ccountry";
            public const string cstampstate = "cstampstate";
            public const string cstate = "cstate";
        }
    }
}
