namespace Model
{
    /// <summary>modSendEmail: the values the BLL sets and reads on it.</summary>
    public class modSendEmail
    {

        public string lcServeripaddress { get; set; }
        public string lcUsername { get; set; }
        public string lcUserpassword { get; set; }
        public int lnPortnumber { get; set; }
    }
}
