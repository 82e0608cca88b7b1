/*
 * Decides whether a template tag key path is accepted, returning true for accepted keys and false
 * for the rest. Each of the four checks accepts the exact key "TemplateText(0)"; three of them
 * first accept a further fixed set of keys, and CheckTagsBranch has the widest set. Every rejected
 * key is appended as its own line to MappingDisconnect.txt in the folder returned by
 * bllBase.getDownloadPath(), so the file is shared state that grows across calls and is never
 * cleared here. No call order is required between the checks.
 */
using System;

namespace AldeRia.Branch
{
    public partial class MappingDet
    {
        /// <summary>
        /// A Tag that is not 'Clickable', and not a 'SECTION CONTAINER' for the Template
        /// </summary>
        private bool CheckTags(string KeyPath)
        {
            
            //Conflicts are ignored
            if(KeyPath.Contains("#Location") == true
                && (KeyPath == "#Client#Address" || KeyPath == "#Client#Website" || KeyPath == "#Client#Country" || KeyPath == "#Client#State"
                 || KeyPath == "#Client#Address2")) return true;

            //Etc
            if (string.IsNullOrWhiteSpace(KeyPath) || KeyPath != "TemplateText(0)")
            {
                // Every key that is not exactly "TemplateText(0)" reaches this append,
                // whitespace-only keys included. The == comparison is ordinal and case-sensitive,
                // so "templatetext(0)" is logged too. AppendAllText creates the file if it does
                // not exist.
                System.IO.File.AppendAllText(bllBase.getDownloadPath() + "/MappingDisconnect.txt", KeyPath + Environment.NewLine);
                
                // False tells the caller the key was rejected and has already been logged.
                return false;
            }
            // Reached only when KeyPath is exactly "TemplateText(0)".
            return true;
        }

        /// <summary>
        /// A Tag that is not 'Clickable', and not a 'SECTION CONTAINER' for the Template
        /// </summary>
        private bool CheckTagsMini(string KeyPath)
        {
            //Conflicts are ignored
            if (KeyPath.Contains("#Branch#") == true && KeyPath == "#Branch#Address")
                return true;

            //Etc
            if (string.IsNullOrWhiteSpace(KeyPath) || KeyPath != "TemplateText(0)")
            {
                // Only "#Branch#Address" was accepted above, so a key such as "#Branch#Website" is
                // logged here, even though CheckTagsBranch accepts it.
                System.IO.File.AppendAllText(bllBase.getDownloadPath() + "/MappingDisconnect.txt", KeyPath + Environment.NewLine);

                // The rejected key has been written to the log before this return.
                return false;
            }
            // Reached only for the exact key "TemplateText(0)".
            return true;
        }

        /// <summary>
        /// A Tag that is not 'Clickable', and not a 'SECTION CONTAINER' for the Template
        /// </summary>
        private bool CheckTagsBranch(string KeyPath)
        {
            //Conflicts are ignored
            if (KeyPath.Contains("#Branch#") == true
                && (KeyPath == "#Branch#Address" || KeyPath == "#Branch#Website" || KeyPath == "#Branch#Country" || KeyPath == "#Branch#State"
                 || KeyPath == "#Branch#Address2" || KeyPath == "#Branch#Address3" || KeyPath == "#Branch#Address4" || KeyPath == "#Branch#Address5"
                 || KeyPath == "#Branch#Address6" || KeyPath == "#Branch#Address7" || KeyPath == "#Branch#Address8" || KeyPath == "#Branch#Address9"
                 || KeyPath == "#Branch#Address10" || KeyPath == "#Branch#Address11" || KeyPath == "#Branch#Address12" || KeyPath == "#Branch#Address13"
                 || KeyPath == "#Branch#Address14" || KeyPath == "#Branch#Address15" || KeyPath == "#Branch#Address16" || KeyPath == "#Branch#Address17"
                 || KeyPath == "#Branch#Address18" || KeyPath == "#Branch#Address19" || KeyPath == "#Branch#Address20" || KeyPath == "#Branch#Address21"
                 || KeyPath == "#Branch#Address22" || KeyPath == "#Branch#Address23" || KeyPath == "#Branch#Address24" || KeyPath == "#Branch#Address25"
                 || KeyPath == "#Branch#Address26" || KeyPath == "#Branch#Address27" || KeyPath == "#Branch#Address28" || KeyPath == "#Branch#Address29"
                 || KeyPath == "#Branch#Address30" || KeyPath == "#Branch#Address31" || KeyPath == "#Branch#Address32" || KeyPath == "#Branch#Address33"
                 || KeyPath == "#Branch#Address34" || KeyPath == "#Branch#Address35" || KeyPath == "#Branch#Address36" || KeyPath == "#Branch#Address37"
                 || KeyPath == "#Branch#Address38" || KeyPath == "#Branch#Address39" || KeyPath == "#Branch#Address40" || KeyPath == "#Branch#Address41"
                 || KeyPath == "#Branch#Address42" || KeyPath == "#Branch#Address43" || KeyPath == "#Branch#Address44" || KeyPath == "#Branch#Address45"
                 || KeyPath == "#Branch#Address46" || KeyPath == "#Branch#Address47" || KeyPath == "#Branch#Address48" || KeyPath == "#Branch#Address49"
                 || KeyPath == "#Branch#Address50" || KeyPath == "#Branch#Address51" || KeyPath == "#Branch#Address52" || KeyPath == "#Branch#Address53"
                 || KeyPath == "#Branch#Address54" || KeyPath == "#Branch#Address55" || KeyPath == "#Branch#Address56" || KeyPath == "#Branch#Address57"
                 || KeyPath == "#Branch#Address58" || KeyPath == "#Branch#Address59" || KeyPath == "#Branch#Address60" || KeyPath == "#Branch#Address61"
                 || KeyPath == "#Branch#Address62" || KeyPath == "#Branch#Address63" || KeyPath == "#Branch#Address64" || KeyPath == "#Branch#Address65"
                 || KeyPath == "#Branch#Address66" || KeyPath == "#Branch#Address67" || KeyPath == "#Branch#Address68" || KeyPath == "#Branch#Address69"
                 || KeyPath == "#Branch#Address70" || KeyPath == "#Branch#Address71" || KeyPath == "#Branch#Address72" || KeyPath == "#Branch#Address73"
                 || KeyPath == "#Branch#Address74" || KeyPath == "#Branch#Address75" || KeyPath == "#Branch#Address76" || KeyPath == "#Branch#Address77"
                 || KeyPath == "#Branch#Address78" || KeyPath == "#Branch#Address79" || KeyPath == "#Branch#Address80" || KeyPath == "#Branch#Address81"
                 || KeyPath == "#Branch#Address82" || KeyPath == "#Branch#Address83" || KeyPath == "#Branch#Address84" || KeyPath == "#Branch#Address85"
                 || KeyPath == "#Branch#Address86" || KeyPath == "#Branch#Address87" || KeyPath == "#Branch#Address88" || KeyPath == "#Branch#Address89"
                 || KeyPath == "#Branch#Address90" || KeyPath == "#Branch#Address91")) return true;

            //Etc
            if (string.IsNullOrWhiteSpace(KeyPath) || KeyPath != "TemplateText(0)")
            {
                // The accepted list runs from the bare "#Branch#Address" through
                // "#Branch#Address2" to "#Branch#Address91", plus Website, Country and State. So
                // "#Branch#Address91" returned true above, while "#Branch#Address92" and
                // "#Branch#Address1" fall through and are logged here.
                System.IO.File.AppendAllText(bllBase.getDownloadPath() + "/MappingDisconnect.txt", KeyPath + Environment.NewLine);

                // False marks a key outside both the branch list and "TemplateText(0)".
                return false;
            }
            // Only "TemplateText(0)" gets here, because branch keys returned earlier.
            return true;
        }

        /// <summary>
        /// A Tag that is not 'Clickable', and not a 'SECTION CONTAINER' for the Template
        /// </summary>
        private bool CheckTagsMini2(string KeyPath, string data)
        {
            //Etc
            if (string.IsNullOrWhiteSpace(KeyPath) || KeyPath != "TemplateText(0)")
            {
                // This check accepts no extra keys, so everything except "TemplateText(0)" is
                // logged. A null KeyPath passes the whitespace test and, since concatenating null
                // gives an empty string, writes an empty line.
                System.IO.File.AppendAllText(bllBase.getDownloadPath() + "/MappingDisconnect.txt", KeyPath + Environment.NewLine);
                // The caller receives false once the key is in the log.
                return false;
            }
            // True only for the exact key "TemplateText(0)".
            return true;
        }
    }
}
