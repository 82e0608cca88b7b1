/*
 * Holds one row of client brokerage settings as five groups of parallel fields marked by suffix:
 * JOBBROK, CARRYBROK, DELBROK, TURNBROK and BROKII. Each group carries exchange, book, brokerage,
 * product and transaction strings plus a validity date. The class has no logic tying the groups
 * together.
 */
using System;

namespace Model
{
    public class getclientmasterbrok
    {
        public string CFIRMNUMBER { get; set; }
        public string CLIENTNAME { get; set; }
        public string CLIENTCODE { get; set; }
        public string CTERMINAL { get; set; }
        /// <summary>
        /// NROWNUMBER and Rowid are two independent ints; neither is assigned here.
        /// </summary>
        public int NROWNUMBER { get; set; }
        public int Rowid { get; set; }
        public string EXCHJOBBROK { get; set; }
        public string BOOKJOBBROK { get; set; }
        public string BROKCDJOBBROK { get; set; }
        /// <summary>
        /// Only this validity date is nullable. The other four groups use plain DateTime, which
        /// reads as DateTime.MinValue when unset, so a missing date there is never null.
        /// </summary>
        public DateTime? VALIDUPJOBBROK { get; set; }
        public string BOOKCDJOBBROK { get; set; }
        public string PRODCDJOBBROK { get; set; }
        public string PRODDESCJOBBROK { get; set; }
        public string BROKTRANSJOBBROK { get; set; }
        /// <summary>
        /// The CARRYBROK group has DAYSCARRYBROK and BROKCARRYBROK where the other groups have a
        /// BROKCD field, so code that walks the groups cannot treat all five alike.
        /// </summary>
        public string EXCHCARRYBROK { get; set; }
        public string BOOKCARRYBROK { get; set; }
        public string BROKCARRYBROK { get; set; }
        public string DAYSCARRYBROK { get; set; }
        public DateTime VALIDUPCARRYBROK { get; set; }
        public string BOOKCDCARRYBROK { get; set; }
        public string PRODCDCARRYBROK { get; set; }
        public string PRODDESCCARRYBROK { get; set; }
        public string BROKTRANSCARRYBROK { get; set; }
        public string EXCHDELBROK { get; set; }
        public string BOOKDELBROK { get; set; }
        public string BROKCDDELBROK { get; set; }
        public DateTime VALIDUPDELBROK { get; set; }
        public string BOOKCDDELBROK { get; set; }
        public string PRODCDDELBROK { get; set; }
        public string PRODDESCDELBROK { get; set; }
        public string BROKTRANSDELBROK { get; set; }
        public string EXCHTURNBROK { get; set; }
        public string BOOKTURNBROK { get; set; }
        public string BROKCDTURNBROK { get; set; }
        public DateTime VALIDUPTURNBROK { get; set; }
        public string BOOKCDTURNBROK { get; set; }
        public string PRODCDTURNBROK { get; set; }
        public string PRODDESCTURNBROK { get; set; }
        public string BROKTRANSTURNBROK { get; set; }
        public string EXCHBROKII { get; set; }
        public string BOOKBROKII { get; set; }
        public string BROKCDBROKII { get; set; }
        public DateTime VALIDUPBROKII { get; set; }
        public string BOOKCDBROKII { get; set; }
        public string PRODCDBROKII { get; set; }
        public string PRODDESCBROKII { get; set; }
        public string BROKTRANSBROKII { get; set; }
    }
}
