/*
 * Holds two strings, CBfirmcode and CBfirmname, with a nested class of constants naming them.
 */
namespace Model
{
    public class GetFirmBehaviourSC
    {
        public string CBfirmcode { get; set; }
        /// <summary>
        /// The constants hold the exact property names as text. Renaming a property means changing
        /// its constant too, because the compiler does not link them.
        /// </summary>
        public static class DataPropertyName
        {
            public const string CBfirmcode = "CBfirmcode";
            public const string CBfirmname = "CBfirmname";
        }
        public string CBfirmname { get; set; }
    }
}
