/*
 * Holds depository account details as a mutable property bag with no logic. Several values come in
 * parallel forms that the class never reconciles. Cdefault (string), Ndefault (bool) and Def_Dp
 * (int) sit side by side, as do Cdpid, DPId and CltDpId. Fields with an n prefix such as
 * nDdpipayintrf are strings, not numbers.
 */
using System;

namespace Model
{
    /// <summary>DPDetailsSC: the values DAL and BLL set and read on it.</summary>
    public class DPDetailsSC
    {
        public string Cdpcode { get; set; }
        public string Cdpid { get; set; }
        public string Cbenificiaryaccount { get; set; }
        public string Cexchangecode { get; set; }
        public string Cbenaccount { get; set; }
        public string Cpoagiven { get; set; }
        public string Crestrict { get; set; }
        public string Productname { get; set; }
        public string Cmarginbenifit { get; set; }
        public string Cdefault { get; set; }
        public bool Ndefault { get; set; }
        /// <summary>
        /// Ndptransno is a long, so transaction numbers beyond the int range fit; it starts at 0.
        /// </summary>
        public long Ndptransno { get; set; }
        public int Productcode { get; set; }
        public string CDpName { get; set; }
        public string CDprecoveryflag { get; set; }
        /// <summary>
        /// ddtofDprecovery is a nullable DateTime, so an absent recovery date is null. DPStartDate
        /// and CreatedOn are strings that are never parsed here.
        /// </summary>
        public DateTime? ddtofDprecovery { get; set; }
        /// <summary>
        /// nSpicepoa and nSpicenonpoa are doubles that default to 0.
        /// </summary>
        public double nSpicepoa { get; set; }
        public double nSpicenonpoa { get; set; }
        public string CDdpiflag { get; set; }
        public string nDdpipayintrf { get; set; }
        public string nDdpipledgetrf { get; set; }
        public string nDdpimftrf { get; set; }
        public string nDdpiofstrf { get; set; }
        public string nStandinginstruction { get; set; }
        public string nFreezeaccount { get; set; }
        public string DPSegCode { get; set; }
        public string DPStartDate { get; set; }
        public string DPType { get; set; }
        public string DPIDNo { get; set; }
        public string DPId { get; set; }
        public string CltDpId { get; set; }
        public int Def_Dp { get; set; }
        public string Sr_No { get; set; }
        public string UserName { get; set; }
        public string CreatedOn { get; set; }
        public string IPAddress { get; set; }
        public string IssuingMpin { get; set; }
        public string IssuingMobNo { get; set; }
        public string SETTACCTYPE { get; set; }
        public string DPState { get; set; }
        public string ModeOfholding { get; set; }
    }
}
