/*
 * A fixed set of internal static string properties that code in the same assembly reads by name.
 * Each is an expression-bodied getter, so it has no setter and no backing field, and nothing can
 * change what it returns at run time. The names are fixed identifiers that callers must match
 * exactly.
 */
namespace ClassLibrary11
{
    /// <summary>
    /// Hidden strings: the SQL pieces this resource class holds are not part of the source, so every
    /// member holds no text and returns the empty string.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// All members share one form, so reading any of them never fails, keeps no state and gives
        /// the same result on every read, in any order.
        /// </summary>
        internal static string M000110455 => string.Empty;
        internal static string M000129683 => string.Empty;
        internal static string M001776070 => string.Empty;
        internal static string M001776177 => string.Empty;
        internal static string M001776273 => string.Empty;
        internal static string M001776458 => string.Empty;
        internal static string M001776561 => string.Empty;
        internal static string M001776681 => string.Empty;
        internal static string M001777071 => string.Empty;
        internal static string M001777178 => string.Empty;
        internal static string M001777328 => string.Empty;
        internal static string M001777447 => string.Empty;
        internal static string M001777585 => string.Empty;
        internal static string M001777676 => string.Empty;
        internal static string M001777881 => string.Empty;
        internal static string M001778200 => string.Empty;
        internal static string M001778403 => string.Empty;
        internal static string M001779110 => string.Empty;
        internal static string M001779124 => string.Empty;
        internal static string M001779255 => string.Empty;
        internal static string M005444096 => string.Empty;
        internal static string M005444119 => string.Empty;
        internal static string M005444128 => string.Empty;
        internal static string M005444151 => string.Empty;
        internal static string M005444192 => string.Empty;
        internal static string M005444237 => string.Empty;
        internal static string M005444292 => string.Empty;
        internal static string M005444319 => string.Empty;
        internal static string M005444340 => string.Empty;
        /// <summary>
        /// This is the last member; a new one added here follows the same internal static,
        /// getter-only form.
        /// </summary>
        internal static string M005444433 => string.Empty;
    }
}
