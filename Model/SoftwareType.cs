/*
 * Wraps one string, STR1, which is null until assigned.
 */
namespace Model
{
    public class SoftwareType
    {
        public string STR1 { get; set; }
    }
}
