/*
 * Wraps a single int, Settlement, which reads 0 until assigned.
 */
namespace Model
{
    public class SettleDtsSC
    {
        public int Settlement { get; set; }
    }
}
