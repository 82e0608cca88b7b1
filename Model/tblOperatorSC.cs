/*
 * Wraps a single COPERATOR string, which is null until set.
 */
namespace Model
{
    public class tblOperatorSC
    {
        public string COPERATOR { get; set; }
    }
}
