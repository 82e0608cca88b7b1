namespace Model
{
    /// <summary>ClientSegmentSC: a client's segment row; the finance statements relate it to their clients by ClientCode.</summary>
    public class ClientSegmentSC
    {
        public string ClientCode { get; set; }
    }
}
