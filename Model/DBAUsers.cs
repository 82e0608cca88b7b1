/*
 * Pairs an account code with its account name as two plain strings.
 */
namespace Model
{
    public class DBAUsers
    {
        public string AccountCode { get; set; }
        public string AccountName { get; set; }
    }
}
