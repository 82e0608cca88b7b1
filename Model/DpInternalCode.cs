/*
 * Wraps a single string property, Internalcode, which is null until set.
 */
namespace Model
{
    public class DpInternalCode
    {
        public string Internalcode { get; set; }
    }
}
