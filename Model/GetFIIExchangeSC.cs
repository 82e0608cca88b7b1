namespace Model
{
    /// <summary>GetFIIExchangeSC: the values the BLL sets and reads on it.</summary>
    public class GetFIIExchangeSC
    {
        public string CCODE { get; set; }
        public string CPREFIXVALUE { get; set; }
        public string CSUFFIXVALUE { get; set; }
        public string CPREFIXVALUE1 { get; set; }
        public string CSUFFIXVALUE1 { get; set; }
    }
}
