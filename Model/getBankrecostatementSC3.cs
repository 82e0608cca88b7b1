/*
 * Wraps a single double, FINCLOSE, which reads 0 until it is assigned.
 */
namespace Model
{
    public class getBankrecostatementSC3
    {
        public double FINCLOSE { get; set; }
    }
}
