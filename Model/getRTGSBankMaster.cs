namespace Model
{
    /// <summary>getRTGSBankMaster: the values the BLL sets and reads on it.</summary>
    public class getRTGSBankMaster
    {
        public string IFSCCode { get; set; }
        public string Branch { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Address { get; set; }
        public string cmicrcode { get; set; }
        public int NROWNUMBER { get; set; }
        public string RTGSBankName { get; set; }
    }
}
