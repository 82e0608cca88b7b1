/*
 * Decides whether a mapping value matches one of a fixed set of strings read from StringTable, and
 * appends any value that matches none to a text file under the download path. Two passes run in
 * order: a value that contains the marker string and equals an excluded entry returns true at
 * once; otherwise it is compared against the known entries.
 */
using System;
using System.IO;
using System.Linq;
using Embedded;

namespace AldeRia.Branch
{
    public partial class MappingDet
    {
        /// <summary>
        /// Checks whether a value is a known literal; unknown values are written to a log file
        /// </summary>
        /// <param name="strLiteratur">A string argument containing the value</param>
        /// <returns>Returns true for a known value, false for a value that was logged</returns>
        private bool IsValidMappingValue(string strLiteratur)
        {
            // These entries only end the check early when the input also contains the marker
            // string read from entry 4550.
            int[] excludedIds =
            {
                69118, 71282, 73770, 75232, 75826, 76246, 76253, 76270, 76387, 76398,
                76457, 77851, 77868, 77973, 77984, 78158, 78548, 78645, 78748, 78759,
                78866, 78875, 78896, 79017, 79034, 79063, 79134, 79462, 79724, 79811,
                79890, 80248, 81644, 82038, 82069, 82088, 82179, 82331, 82829, 85341
            };

            bool checkFurther;
            // Each candidate string is read from StringTable as the comparison runs, and Any stops
            // at the first equal entry; == compares ordinally and case-sensitively.
            if (strLiteratur.Contains(StringTable.ReadString(4550)))
                checkFurther = !excludedIds.Any(id => strLiteratur == StringTable.ReadString(id));
            else
                checkFurther = true;

            // An excluded match counts as valid and is never compared against the known list.
            if (!checkFurther)
                return true;

            int[] knownIds =
            {
                85613, 6491, 85618, 85623, 85628, 85633, 85638, 85643, 85652, 85657,
                6304, 85662, 85671, 85678, 85687, 85694, 85703, 85710, 85719, 85726,
                85735, 85744, 85749, 6242, 85754, 85761, 85770, 85779, 85786, 85793,
                85800, 85807, 85816, 85825, 85832, 85841, 85848, 85855, 85862, 85871,
                85878, 85887, 85894, 85903, 85912, 85921, 85930, 85939, 85948, 85957,
                85966, 85975, 85984, 85993, 86002, 86009, 86014, 86023, 86030, 86037,
                86046, 86053, 86060, 86067, 86076, 86085, 86094, 86103, 86112, 86121,
                86130, 86139, 86148, 86157, 86166, 86175, 86184, 86193, 86202, 86211,
                86220, 86229, 86238, 86247, 86256, 86265, 86274, 86283, 86292, 86301,
                86310, 86319, 86328, 86337, 86344, 86353, 86362, 86371, 86380, 86389,
                86396, 86405, 86414, 86421, 86428, 86435, 85930, 6484, 86442, 86449,
                86456, 86465, 86472, 86481, 86490, 86499, 86508, 86517, 86526, 86535,
                86544, 86553, 86562, 86571, 86580, 86589, 86598, 86607, 86616, 86625,
                86634, 86643, 86652, 86661, 86670, 86679, 86688, 86695, 86704, 86713,
                86722, 86731, 86738, 86747, 86756, 86763, 86772, 86781
            };

            bool isUnknown;
            // Blank or whitespace-only input skips the lookup and is treated as unknown, so it
            // gets logged.
            if (!String.IsNullOrWhiteSpace(strLiteratur))
                isUnknown = !knownIds.Any(id => strLiteratur == StringTable.ReadString(id));
            else
                isUnknown = true;

            if (!isUnknown)
                return true;

            // Adds one line per call, so repeated unknown values are written again; the path joins
            // the download path and entry 764 directly, with no separator inserted.
            File.AppendAllText(bllBase.getDownloadPath() + StringTable.ReadString(764), strLiteratur + Environment.NewLine);
            return false;
        }
    }
}
