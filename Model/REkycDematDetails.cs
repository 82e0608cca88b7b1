namespace Model
{
    /// <summary>REkycDematDetails: the values the BLL sets and reads on it.</summary>
    public class REkycDematDetails
    {
        public string CNewDpCode { get; set; }
        public string CNewDpId { get; set; }
        public string CNewNameAsPerDp { get; set; }
        public string CDefaultDp { get; set; }
    }
}
