namespace Model
{
    /// <summary>FirmDetails: the values the BLL sets and reads on it.</summary>
    public class FirmDetails
    {
        public string FirmName { get; set; }
        public string FirmNumber { get; set; }
    }
}
