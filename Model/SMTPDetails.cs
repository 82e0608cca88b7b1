namespace Model
{
    /// <summary>SMTPDetails: the values the BLL sets and reads on it.</summary>
    public class SMTPDetails
    {

        public string NetworkHost { get; set; }
        public string SMTPLoginName { get; set; }
        public string SMTPPassword { get; set; }
        public int SMTPPortNo { get; set; }
    }
}
