
/*
 * Translates a response code taken from a reply message into its matching message text, as part of
 * the partial class bllBeneficiaryHolding. Both the codes and the texts are fetched from
 * StringTable.Get by numeric key, so the mapping lives in that table rather than in literals here.
 * The single method holds no state and needs no call order, so it can be called at any time on an
 * instance.
 */
namespace BLL
{
    using Reports;

    public partial class bllBeneficiaryHolding : BllDisposable
    {
        #region 响应码（应答消息中的响应码）
        /// <summary>
        /// Returns the text for ResCode by testing it against 77 table-held codes in order. The
        /// first equal code decides the result, and any code not listed gets the fallback text from
        /// the final return. Comparison uses the string == operator, so it is ordinal and
        /// case-sensitive: a code with extra spaces or different letter case does not match and
        /// falls through to the fallback.
        /// </summary>
        public string ResponseStatus(string ResCode)
        {
            // Each test makes a fresh StringTable.Get call for the code, and a second call for the
            // message only on a hit. A code near the end of the list therefore costs up to 77 code
            // lookups, and nothing is cached between calls. For example, a ResCode equal to the
            // text stored under key 764023 fails this first test and returns the text under key
            // 764555 on the next line. A null ResCode equals none of the codes unless a lookup
            // itself yields null.
            if (ResCode == StringTable.Get(467906)) return StringTable.Get(200981);
            if (ResCode == StringTable.Get(764023)) return StringTable.Get(764555);
            if (ResCode == StringTable.Get(764030)) return StringTable.Get(764582);
            if (ResCode == StringTable.Get(764037)) return StringTable.Get(764619);
            if (ResCode == StringTable.Get(764044)) return StringTable.Get(764682);
            if (ResCode == StringTable.Get(764051)) return StringTable.Get(764723);
            if (ResCode == StringTable.Get(764058)) return StringTable.Get(764750);
            if (ResCode == StringTable.Get(764065)) return StringTable.Get(764904);
            if (ResCode == StringTable.Get(764072)) return StringTable.Get(764969);
            if (ResCode == StringTable.Get(764079)) return StringTable.Get(765056);
            if (ResCode == StringTable.Get(764086)) return StringTable.Get(765089);
            if (ResCode == StringTable.Get(764093)) return StringTable.Get(765152);
            if (ResCode == StringTable.Get(764100)) return StringTable.Get(765191);
            if (ResCode == StringTable.Get(764107)) return StringTable.Get(464414);
            if (ResCode == StringTable.Get(764114)) return StringTable.Get(765230);
            if (ResCode == StringTable.Get(764121)) return StringTable.Get(765257);
            if (ResCode == StringTable.Get(764128)) return StringTable.Get(765294);
            if (ResCode == StringTable.Get(764135)) return StringTable.Get(765576);
            if (ResCode == StringTable.Get(764142)) return StringTable.Get(765952);
            if (ResCode == StringTable.Get(764149)) return StringTable.Get(766001);
            if (ResCode == StringTable.Get(764156)) return StringTable.Get(766112);
            if (ResCode == StringTable.Get(764163)) return StringTable.Get(766189);
            if (ResCode == StringTable.Get(764170)) return StringTable.Get(766274);
            if (ResCode == StringTable.Get(764177)) return StringTable.Get(766329);
            if (ResCode == StringTable.Get(764184)) return StringTable.Get(766384);
            if (ResCode == StringTable.Get(764191)) return StringTable.Get(766413);
            if (ResCode == StringTable.Get(764198)) return StringTable.Get(766458);
            if (ResCode == StringTable.Get(764205)) return StringTable.Get(766507);
            if (ResCode == StringTable.Get(764212)) return StringTable.Get(766548);
            if (ResCode == StringTable.Get(764219)) return StringTable.Get(766591);
            if (ResCode == StringTable.Get(764226)) return StringTable.Get(766642);
            if (ResCode == StringTable.Get(764233)) return StringTable.Get(766872);
            if (ResCode == StringTable.Get(764240)) return StringTable.Get(766919);
            if (ResCode == StringTable.Get(764247)) return StringTable.Get(767145);
            if (ResCode == StringTable.Get(764254)) return StringTable.Get(767178);
            if (ResCode == StringTable.Get(764261)) return StringTable.Get(767390);
            if (ResCode == StringTable.Get(764268)) return StringTable.Get(767485);
            if (ResCode == StringTable.Get(764275)) return StringTable.Get(767721);
            // The pairs are independent of one another, so a new code can be inserted anywhere in
            // the chain without changing other results. The exception is a new code whose text
            // equals an existing code's text. In that case only the earlier line is ever reached,
            // and the later message is never returned.
            if (ResCode == StringTable.Get(764282)) return StringTable.Get(767756);
            if (ResCode == StringTable.Get(764289)) return StringTable.Get(767851);
            if (ResCode == StringTable.Get(764296)) return StringTable.Get(767878);
            if (ResCode == StringTable.Get(764303)) return StringTable.Get(767915);
            if (ResCode == StringTable.Get(764310)) return StringTable.Get(767952);
            if (ResCode == StringTable.Get(764317)) return StringTable.Get(767981);
            if (ResCode == StringTable.Get(764324)) return StringTable.Get(768020);
            if (ResCode == StringTable.Get(764331)) return StringTable.Get(768055);
            if (ResCode == StringTable.Get(764338)) return StringTable.Get(768096);
            if (ResCode == StringTable.Get(764345)) return StringTable.Get(768129);
            if (ResCode == StringTable.Get(764352)) return StringTable.Get(768158);
            if (ResCode == StringTable.Get(764359)) return StringTable.Get(768217);
            if (ResCode == StringTable.Get(764366)) return StringTable.Get(768250);
            if (ResCode == StringTable.Get(764373)) return StringTable.Get(768309);
            if (ResCode == StringTable.Get(764380)) return StringTable.Get(768418);
            if (ResCode == StringTable.Get(764387)) return StringTable.Get(768558);
            if (ResCode == StringTable.Get(764394)) return StringTable.Get(768615);
            if (ResCode == StringTable.Get(764401)) return StringTable.Get(768666);
            if (ResCode == StringTable.Get(764408)) return StringTable.Get(768729);
            if (ResCode == StringTable.Get(764415)) return StringTable.Get(768764);
            if (ResCode == StringTable.Get(764422)) return StringTable.Get(768805);
            if (ResCode == StringTable.Get(764429)) return StringTable.Get(768826);
            if (ResCode == StringTable.Get(764436)) return StringTable.Get(768861);
            if (ResCode == StringTable.Get(764443)) return StringTable.Get(768898);
            if (ResCode == StringTable.Get(764450)) return StringTable.Get(768931);
            if (ResCode == StringTable.Get(764457)) return StringTable.Get(768960);
            if (ResCode == StringTable.Get(764464)) return StringTable.Get(768995);
            if (ResCode == StringTable.Get(764471)) return StringTable.Get(769046);
            if (ResCode == StringTable.Get(764478)) return StringTable.Get(769071);
            if (ResCode == StringTable.Get(764485)) return StringTable.Get(769205);
            if (ResCode == StringTable.Get(764492)) return StringTable.Get(769248);
            if (ResCode == StringTable.Get(764499)) return StringTable.Get(769297);
            if (ResCode == StringTable.Get(764506)) return StringTable.Get(769368);
            if (ResCode == StringTable.Get(764513)) return StringTable.Get(769425);
            if (ResCode == StringTable.Get(764520)) return StringTable.Get(769482);
            if (ResCode == StringTable.Get(764527)) return StringTable.Get(769513);
            if (ResCode == StringTable.Get(764534)) return StringTable.Get(769554);
            if (ResCode == StringTable.Get(764541)) return StringTable.Get(769587);
            if (ResCode == StringTable.Get(764548)) return StringTable.Get(769638);
            // Reached for any code not matched above, including null. A caller can tell this
            // fallback from a real match only by comparing the returned text with this same table
            // entry.
            return StringTable.Get(769673);
        }
        #endregion
    }
}
