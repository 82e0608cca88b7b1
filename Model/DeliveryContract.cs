using System;

namespace Model
{
    /// <summary>DeliveryContract: the values DAL and BLL set and read on it.</summary>
    public class DeliveryContract
    {
        public string FamilyDomicileCountry { get; set; }
        public string SubGroupDomicileCountry { get; set; }
        public string Address { get; set; }
        public short ClientPDF { get; set; }
        public short ClientXLS { get; set; }
        public short ClientFiiConfirm { get; set; }
        public short ClientPetra { get; set; }
        public short SCBPDF { get; set; }
        public short SCBXLS { get; set; }
        public short LORVIRAFiiConfirm { get; set; }
        public short LORVIRAPetra { get; set; }
        public short FamilyPDF { get; set; }
        public short FamilyXLS { get; set; }
        public short FamilyFiiConfirm { get; set; }
        public short FamilyPetra { get; set; }
        public string Status { get; set; }
    }
}
