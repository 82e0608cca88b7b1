namespace Model
{
    /// <summary>modResidentialStatus: the values the BLL sets and reads on it.</summary>
    public class modResidentialStatus
    {
        public string Desc { get; set; }
        public string Code { get; set; }
    }
}
