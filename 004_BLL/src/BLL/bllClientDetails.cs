using System.Collections.Concurrent;

namespace BLL
{
    /// <summary>The client details screens' shared look-ups.</summary>
    public partial class bllClientDetails
    {
        /// <summary>
        /// The look-up lists kept after their first read, for the life of the process: each under its group
        /// and name, and, where given, the values it was read for.
        /// </summary>
        public static class Dependency
        {
            private static readonly ConcurrentDictionary<string, object> Values = new ConcurrentDictionary<string, object>();

            public static bool GetValue(out object vValue, string vGroup, string vName, object[] vArgs = null)
            {
                return Values.TryGetValue(Key(vGroup, vName, vArgs), out vValue);
            }

            public static void SetValue(object vValue, string vGroup, string vName, object[] vArgs = null)
            {
                Values[Key(vGroup, vName, vArgs)] = vValue;
            }

            private static string Key(string vGroup, string vName, object[] vArgs)
            {
                return vGroup + "|" + vName + (vArgs == null ? "" : "|" + string.Join("|", vArgs));
            }
        }
    }
}
