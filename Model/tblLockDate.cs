/*
 * Holds one LOCKDATE value, kept as a string rather than a date.
 */
namespace Model
{
    public class tblLockDate
    {
        public string LOCKDATE { get; set; }
    }
}
