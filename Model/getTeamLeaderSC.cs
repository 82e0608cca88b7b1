/*
 * Holds a team leader code and name, plus both property names as text.
 */
namespace Model
{
    public class getTeamLeaderSC
    {
        public string CTeamleadercode { get; set; }
        public string CTeamleadername { get; set; }
        /// <summary>
        /// A renamed property would no longer match its constant's text.
        /// </summary>
        public static class DataPropertyName
        {
            public const string CTeamleadercode = "CTeamleadercode";
            public const string CTeamleadername = "CTeamleadername";
        }
    }
}
