namespace Model
{
    public class getdpmaster
    {
        public string CDPCODE { get; set; }
        public string CDPNAME { get; set; }
    }
}
