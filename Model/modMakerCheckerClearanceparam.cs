using System;

namespace Model
{
    /// <summary>modMakerCheckerClearanceparam: the values DAL and BLL set and read on it.</summary>
    public class modMakerCheckerClearanceparam
    {
        public string tdStartdate { get; set; }
        public string tdEnddate { get; set; }
        public string tnParticularexchange { get; set; }
        public string tcExchangecode { get; set; }
        public string tnEntirebranch { get; set; }
        public string tcBranchcode { get; set; }
        public string tnProductcode { get; set; }
        public string tcProductfilter { get; set; }
        public string tnOnlySpecialjv { get; set; }
        public string tnVoucherfilter { get; set; }
        public string tcStartjvnumber { get; set; }
        public string tcEndjvnumber { get; set; }
        public string tcFiltercriteria { get; set; }
    }
}
