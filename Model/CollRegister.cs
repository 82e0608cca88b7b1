/*
 * Holds a single double, Difference, which reads 0 until assigned.
 */
namespace Model
{
    public class CollRegister
    {
        public double Difference { get; set; }
    }
}
