namespace Model
{
    /// <summary>ManualReport: the values the BLL sets and reads on it.</summary>
    public class ManualReport
    {
        public string ClientDomicileCountry { get; set; }
        public string ClientID { get; set; }
        public string ClientName { get; set; }
        public int Pdfcontract { get; set; }
        public int Xlscontract { get; set; }
    }
}
