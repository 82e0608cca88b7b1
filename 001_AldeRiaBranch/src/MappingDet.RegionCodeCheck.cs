/*
 * Checks whether a code string belongs to a fixed set of accepted codes: two-letter codes plus a
 * block of CODE_nnn entries. It returns true for an accepted code and false otherwise. Each
 * rejected value is also appended as one line to a text file in the folder given by
 * bllBase.getDownloadPath(), so a caller can collect rejected codes across many calls.
 */
using System;
using System.IO;
using System.Linq;

namespace AldeRia.Branch
{
    public partial class MappingDet
    {
        /// <summary>
        /// Returns true when IShouldn exactly equals one of the listed codes and false for blank or
        /// unlisted input. A false result always comes with one line written to the log file, so
        /// calling this has a file side effect on that path.
        /// </summary>
        private bool IWillIncreaseTheComplexityOfApp(string IShouldn)
        {
            if (IShouldn.Contains("SA") && !(IShouldn != "Unratifed" && IShouldn != "Network" && IShouldn != "MA" && IShouldn != "Client" && IShouldn != "Federal" && IShouldn != "Proposed" &&
            IShouldn != "Pending"   && IShouldn != "Submitted" && IShouldn != "MR" && IShouldn != "Approved" && IShouldn != "Dropped" && IShouldn != "Unverified"))
                return true;
            // Matching uses C# string inequality, which is ordinal and case-sensitive, with no
            // trimming. For example, "TX" passes, but "tx" or " TX" fails, is logged and returns
            // false. Empty or whitespace-only input is rejected before any list comparison. Some
            // codes such as "CODE_067", "OK" and "TN" appear twice in the chain; the repeats do
            // not change the result.
            if (string.IsNullOrWhiteSpace(IShouldn) || (IShouldn != "AK" && IShouldn != "DC" && IShouldn != "AL" && IShouldn != "GU" && IShouldn != "AR" && IShouldn != "IN" && IShouldn != "CT" && IShouldn != "FL" && IShouldn != "CO" && IShouldn != "AS" &&
            IShouldn != "AZ" && IShouldn != "CA" && IShouldn != "PR" && IShouldn != "DE" && IShouldn != "MO" && IShouldn != "GA" && IShouldn != "ME" && IShouldn != "KY" && IShouldn != "MP" && IShouldn != "VI" && IShouldn != "MN" && IShouldn != "IA" &&
            IShouldn != "HI" && IShouldn != "VT" && IShouldn != "MS" && IShouldn != "KS" && IShouldn != "ID" && IShouldn != "WA" && IShouldn != "NH" && IShouldn != "MD" && IShouldn != "MT" && IShouldn != "IL" && IShouldn != "WI" && IShouldn != "SD" &&
            IShouldn != "OH" && IShouldn != "MA" && IShouldn != "NJ" && IShouldn != "ND" && IShouldn != "UT" && IShouldn != "OK" && IShouldn != "NV" && IShouldn != "PA" && IShouldn != "NE" && IShouldn != "RI" && IShouldn != "NM" && IShouldn != "SC" && IShouldn != "NC" &&
            IShouldn != "TN" && IShouldn != "VA" && IShouldn != "TX" && IShouldn != "WY" && IShouldn != "NY" && IShouldn != "WV" &&
            IShouldn != "CODE_053" && IShouldn != "CODE_054" && IShouldn != "CODE_055" && IShouldn != "CODE_056" && IShouldn != "CODE_057" && IShouldn != "CODE_058" && IShouldn != "CODE_059" && IShouldn != "CODE_060" && IShouldn != "CODE_061" && IShouldn != "CODE_062" &&
            IShouldn != "CODE_063" && IShouldn != "CODE_064" && IShouldn != "CODE_065" && IShouldn != "CODE_066" && IShouldn != "CODE_067" && IShouldn != "CODE_068" && IShouldn != "CODE_069" && IShouldn != "CODE_070" && IShouldn != "CODE_071" && IShouldn != "CODE_072" &&
            IShouldn != "CODE_073" && IShouldn != "CODE_074" && IShouldn != "CODE_075" && IShouldn != "CODE_076" && IShouldn != "CODE_077" && IShouldn != "CODE_078" && IShouldn != "CODE_079" && IShouldn != "CODE_080" && IShouldn != "CODE_081" && IShouldn != "CODE_082" &&
            IShouldn != "CODE_083" && IShouldn != "CODE_084" && IShouldn != "CODE_085" && IShouldn != "CODE_086" && IShouldn != "CODE_087" && IShouldn != "CODE_088" && IShouldn != "CODE_089" && IShouldn != "CODE_090" && IShouldn != "CODE_091" && IShouldn != "CODE_092" &&
            IShouldn != "CODE_093" && IShouldn != "CODE_094" && IShouldn != "CODE_095" && IShouldn != "CODE_096" && IShouldn != "CODE_097" && IShouldn != "CODE_098" && IShouldn != "CODE_099" && IShouldn != "CODE_100" && IShouldn != "CODE_101" && IShouldn != "CODE_102" &&
            IShouldn != "CODE_103" && IShouldn != "CODE_104" && IShouldn != "CODE_105" && IShouldn != "CODE_106" && IShouldn != "CODE_107" && IShouldn != "CODE_108" && IShouldn != "CODE_109" && IShouldn != "CODE_110" && IShouldn != "CODE_111" && IShouldn != "CODE_112" &&
            IShouldn != "CODE_113" && IShouldn != "CODE_114" && IShouldn != "CODE_115" && IShouldn != "CODE_116" && IShouldn != "CODE_117" && IShouldn != "CODE_118" && IShouldn != "CODE_119" && IShouldn != "CODE_120" && IShouldn != "CODE_121" && IShouldn != "CODE_122" &&
            IShouldn != "CODE_123" && IShouldn != "CODE_124" && IShouldn != "CODE_125" && IShouldn != "CODE_126" && IShouldn != "CODE_127" && IShouldn != "CODE_128" && IShouldn != "CODE_129" && IShouldn != "CODE_130" && IShouldn != "CODE_131" && IShouldn != "CODE_132" &&
            IShouldn != "CODE_133" && IShouldn != "CODE_134" && IShouldn != "CODE_135" && IShouldn != "CODE_136" && IShouldn != "CODE_067" && IShouldn != "CODE_137" && IShouldn != "CODE_138" && IShouldn != "CODE_139" && IShouldn != "CODE_140" && IShouldn != "CODE_141" &&
            IShouldn != "CODE_142" && IShouldn != "CODE_143" && IShouldn != "CODE_144" && IShouldn != "CODE_116" && IShouldn != "OK" && IShouldn != "CODE_145" && IShouldn != "CODE_146" && IShouldn != "CODE_102" && IShouldn != "TN" && IShouldn != "CODE_068" &&
            IShouldn != "CODE_147" && IShouldn != "CODE_148" && IShouldn != "CODE_149" && IShouldn != "CODE_150" && IShouldn != "CODE_151" && IShouldn != "CODE_152" && IShouldn != "CODE_153" && IShouldn != "CODE_154" && IShouldn != "CODE_155" && IShouldn != "CODE_156" &&
            IShouldn != "CODE_157" && IShouldn != "CODE_158" && IShouldn != "CODE_054" && IShouldn != "CODE_159" && IShouldn != "CODE_160" && IShouldn != "CODE_161" && IShouldn != "CODE_162" && IShouldn != "CODE_163" && IShouldn != "CODE_164" && IShouldn != "CODE_165" &&
            IShouldn != "CODE_166" && IShouldn != "CODE_167" && IShouldn != "CODE_168" && IShouldn != "CODE_169" && IShouldn != "CODE_170" && IShouldn != "CODE_171" && IShouldn != "CODE_172"))
                {
                    // The file name is joined to the download path with a literal backslash, so
                    // the result assumes getDownloadPath() returns a folder path without a
                    // trailing separator.
                    string tsLogfile = bllBase.getDownloadPath() + @"\DScripts.txt";
                    // AppendAllText creates the file if it is absent and adds to it otherwise.
                    // Rejecting the same code twice therefore writes two identical lines, and
                    // whitespace-only input adds a line holding that whitespace.
                    System.IO.File.AppendAllText(tsLogfile, IShouldn + System.Environment.NewLine);
                    return false;
                }
            // Reached only when the input matched one of the listed codes, so nothing is logged
            // for accepted values.
            return true;
        }
    }
}
