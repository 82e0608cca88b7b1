namespace Model
{
    /// <summary>tblDates: the values the BLL sets and reads on it.</summary>
    public class tblDates
    {
        public string FOPAYINDATE { get; set; }
        public string CASHPAYINDATE { get; set; }
        public string LastTrdDate { get; set; }
        public string Last2TrdDate { get; set; }
    }
}
