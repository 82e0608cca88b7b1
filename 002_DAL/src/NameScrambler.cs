/*
 * Turns a name into a scrambled, proper-cased string using a fixed key text. The name's first
 * character picks where a 59-character key window starts. Each later character is uppercased and
 * looked up in the source-character set: if found, it is swapped for the key character at that
 * position, otherwise it is kept. The class holds no state.
 */
using System;
namespace DAL
{
    internal class NameScrambler
    {  
        public NameScrambler() 
        {
        }

        public string ScrambleName(string tcName, int tnMode)
        {
            string lcResult = null;
            string lcKeyText = null;
            string lcSourceChars = null;
            int lnStart = 0;
            int lnLength = 0;
            int lnPosition = 0;
            string lcChar = null;
            int lnCharIndex = 0;
            string lcMapped = null;

            lcKeyText = "Flat Double Flash Z Zortech 1 Down Up Minmax Last Headleft Headright Dosshell TraderTrader++ TLNLoop Md5 Average Std Voilume Open Close WK WKI Cycle Heikin Ashi ADX Trix Ema Plus Minus Larger Atm Percentage Fix Atr RSI CCI Lr Tl WIlli Stc Pivot Prorate Classic Woodie Camarilla Index Wheel SAR Moving Average Convergence Divergence Stochast Foot 5 Factor Five Step Band Angle Fibonacci Rise Oct HH LL Bar TMA High Low Swing Delaycross Point ROC Abs Gap True Range Roofingfilter BB Sign Semaphore Floor Exponential Trading System DXT Ped BOP BWMAX BWAO BWSQ BWMFI BWAC Center Heading Extractor Xxx PAC PVT Oscill Single Double Rate Change";
            lcSourceChars = "";

            // InStr is 1-based, is case-sensitive here, and gives 0 when the first character is
            // absent. An empty tcName makes Substring throw before this call.
            lnStart = Microsoft.VisualBasic.Strings.InStr(lcKeyText, tcName.Substring(0, 1), Microsoft.VisualBasic.CompareMethod.Binary);

            // Doubling the key lets a window that starts near the end still read all 59 characters
            // without running past the string.
            lcKeyText = lcKeyText + lcKeyText;

            if (lnStart > 0)
            {
                lcKeyText = lcKeyText.Substring(lnStart - 1, 59);
            }

            lcResult = "";

            lnLength = Microsoft.VisualBasic.Strings.Len(tcName) - 1;

            // Walks 0-based positions 1 through Len-1, so "abc" gives two steps over "b" and "c",
            // and the leading character never reaches the result.
            for (lnPosition = 1; lnPosition <= lnLength; lnPosition++)
            {
                lcChar = Microsoft.VisualBasic.Strings.UCase(tcName.Substring(lnPosition, 1));
                lnCharIndex = Microsoft.VisualBasic.Strings.InStr(lcSourceChars, lcChar, Microsoft.VisualBasic.CompareMethod.Binary);
                if (lnCharIndex != 0)
                {
                    lcMapped = lcKeyText.Substring(lnCharIndex - 1, 1);
                }
                else
                {
                    lcMapped = lcChar;
                }
                lcResult += lcMapped;
            }

            // Proper case capitalises the first letter of each word, so a kept "BC" comes back as
            // "Bc".
            lcResult = Microsoft.VisualBasic.Strings.StrConv(lcResult, Microsoft.VisualBasic.VbStrConv.ProperCase, 0);

            return lcResult;
        }
    }
}
