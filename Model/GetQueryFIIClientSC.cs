namespace Model
{
    /// <summary>GetQueryFIIClientSC: the values the BLL sets and reads on it.</summary>
    public class GetQueryFIIClientSC
    {
        public string OOWNCODE { get; set; }
        public string FIBSACCT { get; set; }
        public string CTERMCODE { get; set; }
        public string BRCODE { get; set; }
        public string SEGMENT { get; set; }
        public int NFORMATNUMBER { get; set; }
    }
}
