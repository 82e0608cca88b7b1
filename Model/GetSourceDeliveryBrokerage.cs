namespace Model
{
    /// <summary>GetSourceDeliveryBrokerage: the values the BLL sets and reads on it.</summary>
    public class GetSourceDeliveryBrokerage
    {
        public string NORDERSOURCE { get; set; }
        public string BROKCODE { get; set; }
        public string CDEVICE { get; set; }
        public string CDEVICE1 { get; set; }
        public string CDEVICE2 { get; set; }
        public string CDEVICE3 { get; set; }
        public string CDEVICEDLV { get; set; }
        public string BROKNAME { get; set; }
        public string BROKNAME11 { get; set; }
        public string BROKNAME22 { get; set; }
        public string BROKNAME33 { get; set; }
        public string BROKNAMEDLV { get; set; }
        public string BROKDEFAULT { get; set; }
        public string BROKDEFAULT11 { get; set; }
        public string BROKDEFAULT22 { get; set; }
        public string BROKDEFAULT33 { get; set; }
        public string NBROKDEFAULT { get; set; }
        public string NBROKDEFAULT11 { get; set; }
        public string NBROKDEFAULT22 { get; set; }
        public string NBROKDEFAULT33 { get; set; }
        public string NBROKDEFAULTDLV { get; set; }
        public double MAXBROK { get; set; }
        public double MAXBROK11 { get; set; }
        public double MAXBROK22 { get; set; }
        public double MAXBROK33 { get; set; }
        public double MAXBROKDLV { get; set; }
        public string MINBROK { get; set; }
        public string MINBROK11 { get; set; }
        public string MINBROK22 { get; set; }
        public string MINBROK33 { get; set; }
        public string MINBROKDLV { get; set; }
        public string NROWNUMBER { get; set; }
    }
}
