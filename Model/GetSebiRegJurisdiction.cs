namespace Model
{
    /// <summary>GetSebiRegJurisdiction: the values the BLL sets and reads on it.</summary>
    public class GetSebiRegJurisdiction
    {

        public string CEXCHCODE { get; set; }
        public string CSEBIREGNO { get; set; }
        public string JURIDICATION { get; set; }
    }
}
