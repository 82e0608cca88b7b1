/*
 * Carries one delivery contract record: two domicile country names, an address, a status string
 * and sixteen on/off delivery flags.
 */
using System;

namespace Model
{
    /// <summary>DeliveryContract: the values DAL and BLL set and read on it.</summary>
    public class DeliveryContract
    {
        public string FamilyDomicileCountry { get; set; }
        public string SubGroupDomicileCountry { get; set; }
        public string Address { get; set; }
        /// <summary>
        /// The flags form four groups, Client, SCB, LORVIRA and Family, and each group has the same
        /// PDF, XLS, FiiConfirm and Petra members. A new instance has all sixteen set to false.
        /// </summary>
        public bool ClientPDF { get; set; }
        public bool ClientXLS { get; set; }
        public bool ClientFiiConfirm { get; set; }
        public bool ClientPetra { get; set; }
        public bool SCBPDF { get; set; }
        public bool SCBXLS { get; set; }
        public bool LORVIRAFiiConfirm { get; set; }
        public bool LORVIRAPetra { get; set; }
        public bool FamilyPDF { get; set; }
        public bool FamilyXLS { get; set; }
        public bool FamilyFiiConfirm { get; set; }
        public bool FamilyPetra { get; set; }
        public string Status { get; set; }
    }
}
