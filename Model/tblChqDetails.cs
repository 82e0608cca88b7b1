/*
 * Wraps a single string, CCHEQUE, which is null until assigned.
 */
namespace Model
{
    public class tblChqDetails
    {
        public string CCHEQUE { get; set; }
    }
}
