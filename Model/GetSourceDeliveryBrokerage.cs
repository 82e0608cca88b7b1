/*
 * Holds one order-source brokerage header as settable properties. After the code come the device,
 * name, default flag, numeric default, maximum and minimum, repeated in a base set, three numbered
 * sets and a DLV set. Each set is a separate group of properties, so each must be written and read
 * on its own.
 */
namespace Model
{
    /// <summary>GetSourceDeliveryBrokerage: the values the BLL sets and reads on it.</summary>
    public class GetSourceDeliveryBrokerage
    {
        public double NORDERSOURCE { get; set; }
        public string BROKCODE { get; set; }
        public string CDEVICE { get; set; }
        public string CDEVICE1 { get; set; }
        public string CDEVICE2 { get; set; }
        public string CDEVICE3 { get; set; }
        public string CDEVICEDLV { get; set; }
        public string BROKNAME { get; set; }
        /// <summary>
        /// The numbered name properties use doubled digits (BROKNAME11, 22, 33), while the device
        /// properties use single digits (CDEVICE1, 2, 3). Code must match the names exactly as
        /// written.
        /// </summary>
        public string BROKNAME11 { get; set; }
        public string BROKNAME22 { get; set; }
        public string BROKNAME33 { get; set; }
        public string BROKNAMEDLV { get; set; }
        public string BROKDEFAULT { get; set; }
        public string BROKDEFAULT11 { get; set; }
        public string BROKDEFAULT22 { get; set; }
        public string BROKDEFAULT33 { get; set; }
        /// <summary>
        /// There is no BROKDEFAULTDLV string, only NBROKDEFAULTDLV, so the DLV set has one field
        /// fewer than the others.
        /// </summary>
        public int NBROKDEFAULT { get; set; }
        public int NBROKDEFAULT11 { get; set; }
        public int NBROKDEFAULT22 { get; set; }
        public int NBROKDEFAULT33 { get; set; }
        public int NBROKDEFAULTDLV { get; set; }
        public double MAXBROK { get; set; }
        public double MAXBROK11 { get; set; }
        public double MAXBROK22 { get; set; }
        public double MAXBROK33 { get; set; }
        public double MAXBROKDLV { get; set; }
        public double MINBROK { get; set; }
        public double MINBROK11 { get; set; }
        public double MINBROK22 { get; set; }
        public double MINBROK33 { get; set; }
        public double MINBROKDLV { get; set; }
        public int NROWNUMBER { get; set; }
    }
}
