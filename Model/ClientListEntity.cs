/*
 * Holds a client code, a client name and an internal code as strings, null until set.
 */
namespace Model
{
    public class ClientListEntity
    {
        public string ClientCode { get; set; }
        public string ClientName { get; set; }
        public string InternalCode { get; set; }
    }
}
