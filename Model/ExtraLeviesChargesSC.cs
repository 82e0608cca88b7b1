/*
 * Holds one set of levy and charge values as plain auto-properties with no logic. Apart from a few
 * ints and one date, every value is a string, including the rate, amount, state-code and yes/no
 * values, so nothing here parses or checks them. Fields with a yn suffix are text, not bools, and
 * fields ending in amt are text, not numbers.
 */
using System;

namespace Model
{
    /// <summary>ExtraLeviesChargesSC: the values DAL and BLL set and read on it.</summary>
    public class ExtraLeviesChargesSC
    {
        public string Cexchange { get; set; }
        public string Cbooktypecode { get; set; }
        public string Clientextrabrokcode { get; set; }
        /// <summary>
        /// Dtclientextravalidupto is fully qualified because the using directive is unused for it;
        /// as a non-nullable DateTime it reads DateTime.MinValue when unset.
        /// </summary>
        public System.DateTime Dtclientextravalidupto { get; set; }
        /// <summary>
        /// NBroktransno, Nproductcode, Id and Rowid are ints that default to zero.
        /// </summary>
        public int NBroktransno { get; set; }
        public int Nproductcode { get; set; }
        public int Id { get; set; }
        public string Clientcode { get; set; }
        /// <summary>
        /// Date is a string, unlike Dtclientextravalidupto, so no date format is enforced.
        /// </summary>
        public string Date { get; set; }
        public string Segment { get; set; }
        /// <summary>
        /// The tax values that follow are all strings; any arithmetic on them first needs a parse.
        /// </summary>
        public string Cminsgst { get; set; }
        public string Fnocgst { get; set; }
        public string Fnosgst { get; set; }
        public string Cmcgst { get; set; }
        public string Cmsgst { get; set; }
        public string Cmigst { get; set; }
        public string Cmgststatecode { get; set; }
        public string Ccgst { get; set; }
        public string Cssgst { get; set; }
        public string Cigst { get; set; }
        public string Cgststatecode { get; set; }
        public string Ncdexigst { get; set; }
        public string Ncdexsgst { get; set; }
        public string Dpccgst { get; set; }
        public string Dpcsgst { get; set; }
        public string Dpcigst { get; set; }
        public string Tcccgst { get; set; }
        public string Tccsgst { get; set; }
        public string Tccigst { get; set; }
        public string Ccigst { get; set; }
        public string Ccsgst { get; set; }
        public string Ccstatecode { get; set; }
        public string Ccpan { get; set; }
        public string Ccgstin { get; set; }
        public string Dpcigstgsml { get; set; }
        public string Dpcsgstgsml { get; set; }
        public string Dpcstatecode { get; set; }
        public string Dppan { get; set; }
        public string Dpgstin { get; set; }
        public string Tccccgstml { get; set; }
        public string Tccigstml { get; set; }
        public string Tccsgstml { get; set; }
        public string Tccstatecode { get; set; }
        public string Tccpan { get; set; }
        public string Tccgstin { get; set; }
        public string Persuccgst { get; set; }
        public string Persuccgstml { get; set; }
        public string Persucigst { get; set; }
        public string Persucigstml { get; set; }
        public string Persucsgst { get; set; }
        public string Persucsgstml { get; set; }
        public string Persucstatecode { get; set; }
        public string Persucpan { get; set; }
        public string Persucgstin { get; set; }
        /// <summary>
        /// The yn-suffixed values are strings, so any value, not only two, can be stored.
        /// </summary>
        public string Cmcgstyn { get; set; }
        public string Cmsgstyn { get; set; }
        public string Cmigstyn { get; set; }
        public string Cccgstyn { get; set; }
        public string Ccsgstyn { get; set; }
        public string Ccigstyn { get; set; }
        public string Cgstsyn { get; set; }
        public string Dpccgstmlyn { get; set; }
        public string Dpcsgstmlyn { get; set; }
        public string Dpcigstmlyn { get; set; }
        public string Tcccgstdpyn { get; set; }
        public string Tccsgstdpyn { get; set; }
        public string Tccigstdpyn { get; set; }
        public string Persuccgstyn { get; set; }
        public string Persucsgstyn { get; set; }
        public string Persucigstyn { get; set; }
        /// <summary>
        /// Cmcgstamt, Cmsgstamt and Cmigstamt are strings and are not computed from the rate values
        /// above.
        /// </summary>
        public string Cmcgstamt { get; set; }
        public string Cmsgstamt { get; set; }
        public string Cmigstamt { get; set; }
        /// <summary>
        /// Rowid is a separate int from Id; nothing here relates the two.
        /// </summary>
        public int Rowid { get; set; }
        public string Cbooktype { get; set; }
        public string Cproddesc { get; set; }
    }
}
