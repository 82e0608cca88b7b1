namespace Model
{
    /// <summary>GetListISINMaster: the values the BLL sets and reads on it.</summary>
    public class GetListISINMaster
    {
        public string OOWNCODE { get; set; }
        public string ISINCODE { get; set; }
        public string ISINTYPE { get; set; }
        public string ISINDEFAULT { get; set; }
        public string ISINSERIES { get; set; }
        public string FIBSACCT { get; set; }
        public string INSTRUMENTTYPE { get; set; }
    }
}
