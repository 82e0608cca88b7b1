/*
 * Carries six independent string values, including a paired Exchangedesc and Exchangevalue, with
 * no logic; each is null until set.
 */
namespace Model
{
    public class ClientSubInfo
    {
        public string ClientSubOwnCode { get; set; }
        public string ClientFOMarac { get; set; }
        public string ClientMarac { get; set; }
        public string primaryloginname { get; set; }
        public string Exchangedesc { get; set; }
        public string Exchangevalue { get; set; }
    }
}
