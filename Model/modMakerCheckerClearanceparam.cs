/*
 * Filter parameters for a voucher query: a date range, int switches and string codes, with no
 * logic. Nothing here enforces the pairing of a switch with the code beside it, or that
 * tdStartdate precedes tdEnddate.
 */
using System;

namespace Model
{
    /// <summary>modMakerCheckerClearanceparam: the values DAL and BLL set and read on it.</summary>
    public class modMakerCheckerClearanceparam
    {
        public DateTime tdStartdate { get; set; }
        public DateTime tdEnddate { get; set; }
        /// <summary>
        /// An int switch kept separately from tcExchangecode, so the code is stored even when the
        /// switch holds 0.
        /// </summary>
        public int tnParticularexchange { get; set; }
        public string tcExchangecode { get; set; }
        public int tnEntirebranch { get; set; }
        public string tcBranchcode { get; set; }
        public int tnProductcode { get; set; }
        public string tcProductfilter { get; set; }
        public int tnOnlySpecialjv { get; set; }
        public int tnVoucherfilter { get; set; }
        public string tcStartjvnumber { get; set; }
        public string tcEndjvnumber { get; set; }
        public string tcFiltercriteria { get; set; }
    }
}
