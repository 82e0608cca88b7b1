/*
 * Holds a long set of values as public auto-properties with no logic. Nearly all are strings, even
 * those with in prefixes that look numeric, so callers must convert them when passing them on or
 * reading them back. nphysical is the one int, and it reads 0 when unset.
 */
using System;

namespace Model
{
    /// <summary>CashCompanyMasterParam: the values DAL and BLL set and read on it.</summary>
    public class CashCompanyMasterParam
    {
        /// <summary>
        /// Each ic, in and id field starts null; an empty string and null are different values, and
        /// nothing here turns one into the other.
        /// </summary>
        public string iccashsearchcode { get; set; }
        public string icscripcode { get; set; }
        public string icinternalcode { get; set; }
        public string lcBookTypeFileName { get; set; }
        public string icfirmnumber { get; set; }
        public string icfinancialyear { get; set; }
        public string iccompanyname { get; set; }
        public string icsearchcode { get; set; }
        /// <summary>
        /// infacevalue, inmarketlot and the other in fields are text, so a number such as 10 is
        /// held as "10" and must be parsed before any arithmetic.
        /// </summary>
        public string infacevalue { get; set; }
        public string inmarketlot { get; set; }
        /// <summary>
        /// idbookdate, idrecorddate and idcutoffdate are strings, so no date format is enforced
        /// here.
        /// </summary>
        public string idbookdate { get; set; }
        public string idrecorddate { get; set; }
        public string idcutoffdate { get; set; }
        public string individend { get; set; }
        public string inrights1 { get; set; }
        public string inrights2 { get; set; }
        public string inbonus1 { get; set; }
        public string inbonus2 { get; set; }
        public string inrate { get; set; }
        public string inpremium { get; set; }
        public string icdemat { get; set; }
        public string iccorporateaction { get; set; }
        public string iccategory { get; set; }
        public string inhaircut { get; set; }
        public string invaluationfactor { get; set; }
        public string icbondscrip { get; set; }
        public string intradeablelot { get; set; }
        public string inpricenumerator { get; set; }
        public string inpricedenominator { get; set; }
        public string ingeneralnumerator { get; set; }
        public string ingeneraldenominator { get; set; }
        public string icnbfceligible { get; set; }
        public string innbfcratio { get; set; }
        public string icbloombergcode { get; set; }
        public string iccusipcode { get; set; }
        public string icseedolcode { get; set; }
        public string icreuterscode { get; set; }
        public string insectorcode { get; set; }
        public string icanalystcode { get; set; }
        public string iccountryname { get; set; }
        public string icsegmentdetails { get; set; }
        public string icuseraction { get; set; }
        public string inmaxpositionlimit { get; set; }
        public string inequityoriented { get; set; }
        public string inniftyscrip { get; set; }
        public string inniftyfactor { get; set; }
        public string ininactive { get; set; }
        public string indpinactive { get; set; }
        public string inrmsfee { get; set; }
        public string inbondcompanyscrip { get; set; }
        public string lnExchangeScrip { get; set; }
        public string indpscrip { get; set; }
        /// <summary>
        /// nphysical is the only non-string property, an int that reads 0 when never set.
        /// </summary>
        public int nphysical { get; set; }
        public string icscriptype { get; set; }
        /// <summary>
        /// CSHORTNAME does not follow the ic and in prefix pattern but is still a plain string.
        /// </summary>
        public string CSHORTNAME { get; set; }
        public string icclearingcode { get; set; }
        public string ingiltscrip { get; set; }
        public string inrightscrip { get; set; }
        public string inexcludestamp { get; set; }
        public string inmtfvalfactor { get; set; }
        public string incashapprovedscrip { get; set; }
        public string inT1scrip { get; set; }
        public string inwarrantscrip { get; set; }
        public string innontrdmfscrip { get; set; }
        /// <summary>
        /// iccashbloombergcode is a separate property from icbloombergcode above, and each is set
        /// on its own.
        /// </summary>
        public string iccashbloombergcode { get; set; }
        public string ingovtsectbills { get; set; }
        public string insplmtfvalfactor { get; set; }
        public string inetfscrip { get; set; }
        public string inliquidetfscrip { get; set; }
        /// <summary>
        /// icinternalscripcode is separate from icinternalcode, so setting one leaves the other
        /// null.
        /// </summary>
        public string icinternalscripcode { get; set; }
    }
}
