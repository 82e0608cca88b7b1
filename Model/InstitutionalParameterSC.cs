/*
 * Holds a wide set of parameter values: five Line strings, custodian and participant codes,
 * several bool and int switches, double settings, an RCODE and RDESC pair, and user, creation and
 * IP strings.
 */
using System;

namespace Model
{
    /// <summary>InstitutionalParameterSC: the values DAL and BLL set and read on it.</summary>
    public class InstitutionalParameterSC
    {
        public string Line1 { get; set; }
        public string Line2 { get; set; }
        public string Line3 { get; set; }
        public string Line4 { get; set; }
        public string Line5 { get; set; }
        public string Cbsecustodian { get; set; }
        public string Cnsecustodian { get; set; }
        public int Parentscheme { get; set; }
        public string Backofficecode { get; set; }
        /// <summary>
        /// Ctaxesallinclusive, Stptradebreakup, COutputflag and InstPageBreak are bools and read
        /// false until set, even though two of them carry a C prefix.
        /// </summary>
        public bool Ctaxesallinclusive { get; set; }
        public string Cbankcode { get; set; }
        public string Cbsefocustodian { get; set; }
        public string Cnsefocustodian { get; set; }
        public string Ccmcxcashparticipant { get; set; }
        public string Ccmcxcashfoparticipant { get; set; }
        public string CNseCurrparticipant { get; set; }
        public string CBseCurrparticipant { get; set; }
        public string Ccstpprovider { get; set; }
        public string Clientexchangecode { get; set; }
        public string Custodiansebiregno { get; set; }
        public string Comgeoacronym { get; set; }
        public bool Stptradebreakup { get; set; }
        public string Sebiregistration { get; set; }
        /// <summary>
        /// Nmarginalclient, Nomegoclient and nTdsonbrokerage are ints, while nShowinclgstval,
        /// nShowinclstampval and nInstreporting below are doubles; all of them read 0 when unset.
        /// </summary>
        public int Nmarginalclient { get; set; }
        public int Nomegoclient { get; set; }
        public string CFundManagerCode { get; set; }
        public string CDomicile { get; set; }
        public bool COutputflag { get; set; }
        public int nTdsonbrokerage { get; set; }
        public bool InstPageBreak { get; set; }
        public double nShowinclgstval { get; set; }
        public double nShowinclstampval { get; set; }
        public double nInstreporting { get; set; }
        public string RCODE { get; set; }
        public string RDESC { get; set; }
        /// <summary>
        /// Display_order is a string, so sorting by it is textual; for example, "10" sorts before
        /// "9".
        /// </summary>
        public string Display_order { get; set; }
        public int Compcode { get; set; }
        public string Sr_No { get; set; }
        public string UserName { get; set; }
        /// <summary>
        /// CreatedOn is a string rather than a DateTime, so its format is whatever the caller
        /// writes.
        /// </summary>
        public string CreatedOn { get; set; }
        public string IPAddress { get; set; }
        public string ISOCOUNTRYCODE { get; set; }
        public string RESIDENTIALSTATUS { get; set; }
        public string STDCODE { get; set; }
        public string MCXEXCHANGE { get; set; }
    }
}
