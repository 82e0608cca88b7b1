/*
 * Wraps a single string property, Depository, which is null until set.
 */
namespace Model
{
    public class DpLookup
    {
        public string Depository { get; set; }
    }
}
