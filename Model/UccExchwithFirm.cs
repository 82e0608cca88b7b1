namespace Model
{
    /// <summary>UccExchwithFirm: the values the BLL sets and reads on it.</summary>
    public class UccExchwithFirm
    {
        public string FIRM_CODE { get; set; }
        public string EXCHANGE { get; set; }
        public string OPERATION { get; set; }
    }
}
