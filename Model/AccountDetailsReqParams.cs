namespace Model
{
    /// <summary>AccountDetailsReqParams: the values the BLL sets and reads on it.</summary>
    public class AccountDetailsReqParams
    {

        public string tcBackend { get; set; }
        public string tcDbfalias { get; set; }
        public string tcMainstring { get; set; }
        public string tcSubstring { get; set; }
        public int tnAngleselection { get; set; }
        public int tnDatasessionid { get; set; }
        public int tnSortorder { get; set; }
    }
}
