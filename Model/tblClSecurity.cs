namespace Model
{
    /// <summary>tblClSecurity: the values the BLL sets and reads on it.</summary>
    public class tblClSecurity
    {
        public string CCLIENTCODE { get; set; }
        public string CADDDETAILS { get; set; }
        public string CEDITDETAILS { get; set; }
        public string CDELETEDETAILS { get; set; }
        public string CVIEWDETAILS { get; set; }
    }
}
