/*
 * Carries a single int NCOUNT, which reads 0 both when set to zero and when never set.
 */
namespace Model
{
    public class GetValidData
    {
        public int NCOUNT { get; set; }
    }
}
