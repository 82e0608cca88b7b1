namespace Model
{
    /// <summary>getOperatorWiseSecurity: the values the BLL sets and reads on it.</summary>
    public class getOperatorWiseSecurity
    {
        public string cclientcode { get; set; }
        public string cclientname { get; set; }
        public string restrictadd { get; set; }
        public string restrictedit { get; set; }
        public string restrictdelete { get; set; }
        public string restrictview { get; set; }
        public string branchcode { get; set; }
        public string coperator { get; set; }
    }
}
