/*
 * A single process-wide switch, shared by all code without an instance, false until something sets
 * it.
 */
namespace Model
{
    public class modPubVar
    {
        public static bool gbUseArrayType { get; set; }
    }
}
