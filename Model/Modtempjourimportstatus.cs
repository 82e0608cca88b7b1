namespace Model
{
    /// <summary>Modtempjourimportstatus: the values the BLL sets and reads on it.</summary>
    public class Modtempjourimportstatus
    {
        public string CVOUCHERNUMBER { get; set; }
        public string CDESCRIPTION { get; set; }
        public string CVOUCHERVALUE { get; set; }
    }
}
