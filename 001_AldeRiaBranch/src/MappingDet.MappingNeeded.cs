/*
 * Both methods check a string against fixed sets of entries read from StringTable. Each returns
 * true when the string equals a listed entry and false otherwise. The first set in each method
 * applies only when the string contains one marker entry, and the second set applies to every
 * value. Both methods append to the same file under bllBase.getDownloadPath(). IsMappingNeeded
 * writes every value it is given before checking it, while RecordUnmatchedPath writes only values
 * that match nothing.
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
        /// Returns true when strVal equals an entry in either list and false otherwise. The name
        /// reads the other way round from the internal isValid flag: isValid is true when nothing
        /// matches, and the method returns its negation.
        /// </summary>
        private bool IsMappingNeeded(string strVal)
        {
            // The value is logged before any check, so rejected values are recorded too. If the
            // write throws, no result is returned. File.AppendAllText creates the file when it
            // does not exist.
            File.AppendAllText(bllBase.getDownloadPath() + StringTable.ReadString(764), strVal + Environment.NewLine);
            Boolean isValid;

            // The first list is consulted only for values containing the marker entry. A null
            // strVal throws at this Contains call, so callers must pass a non-null string.
            if (strVal.Contains(StringTable.ReadString(4550)))
                isValid = strVal != StringTable.ReadString(92284) && strVal != StringTable.ReadString(92484) && strVal != StringTable.ReadString(93096) && strVal != StringTable.ReadString(93416) && strVal != StringTable.ReadString(93938) && strVal != StringTable.ReadString(94180) && strVal != StringTable.ReadString(94312) && strVal != StringTable.ReadString(94333) && strVal != StringTable.ReadString(94354) && strVal != StringTable.ReadString(94375) && strVal != StringTable.ReadString(94354);
            else
                isValid = true;

            // An exact match in the first list ends the check at once. For example, a value that
            // contains the marker and equals one of these entries returns true without reaching
            // the second list.
            if (!isValid)
                return true;

            // Empty or whitespace-only values skip the second list and keep isValid true, so they
            // return false unless the first list already matched them.
            if (!string.IsNullOrWhiteSpace(strVal))
                isValid = strVal != StringTable.ReadString(94805) && strVal != StringTable.ReadString(94814) && strVal != StringTable.ReadString(94823) && strVal != StringTable.ReadString(91141) && strVal != StringTable.ReadString(92122) && strVal != StringTable.ReadString(94832) && strVal != StringTable.ReadString(94841) && strVal != StringTable.ReadString(91006) && strVal != StringTable.ReadString(94850) && strVal != StringTable.ReadString(94859) && strVal != StringTable.ReadString(94868) && strVal != StringTable.ReadString(94877) && strVal != StringTable.ReadString(91258) && strVal != StringTable.ReadString(91276) && strVal != StringTable.ReadString(91294) && strVal != StringTable.ReadString(94886) && strVal != StringTable.ReadString(94895) && strVal != StringTable.ReadString(94904) && strVal != StringTable.ReadString(94913) && strVal != StringTable.ReadString(94922) && strVal != StringTable.ReadString(94931) && strVal != StringTable.ReadString(94940) && strVal != StringTable.ReadString(94949) && strVal != StringTable.ReadString(94958) && strVal != StringTable.ReadString(94967) && strVal != StringTable.ReadString(94976) && strVal != StringTable.ReadString(94985) && strVal != StringTable.ReadString(94994) && strVal != StringTable.ReadString(95003) && strVal != StringTable.ReadString(95012) && strVal != StringTable.ReadString(95021) && strVal != StringTable.ReadString(95030) && strVal != StringTable.ReadString(95039) && strVal != StringTable.ReadString(95048) && strVal != StringTable.ReadString(95057) && strVal != StringTable.ReadString(91969) && strVal != StringTable.ReadString(95066) && strVal != StringTable.ReadString(95075) && strVal != StringTable.ReadString(91978) && strVal != StringTable.ReadString(95084) && strVal != StringTable.ReadString(95093) && strVal != StringTable.ReadString(95102) && strVal != StringTable.ReadString(95111) && strVal != StringTable.ReadString(95120) && strVal != StringTable.ReadString(95129) && strVal != StringTable.ReadString(95138) && strVal != StringTable.ReadString(95147) && strVal != StringTable.ReadString(95156) && strVal != StringTable.ReadString(95165) && strVal != StringTable.ReadString(95174) && strVal != StringTable.ReadString(95183) && strVal != StringTable.ReadString(95192) && strVal != StringTable.ReadString(95201) && strVal != StringTable.ReadString(95210) && strVal != StringTable.ReadString(95219) && strVal != StringTable.ReadString(95228) && strVal != StringTable.ReadString(95237) && strVal != StringTable.ReadString(95246) && strVal != StringTable.ReadString(95255) && strVal != StringTable.ReadString(95264) && strVal != StringTable.ReadString(95273) && strVal != StringTable.ReadString(95282) && strVal != StringTable.ReadString(95291) && strVal != StringTable.ReadString(95300) && strVal != StringTable.ReadString(95309) && strVal != StringTable.ReadString(95318) && strVal != StringTable.ReadString(95327) && strVal != StringTable.ReadString(95336) && strVal != StringTable.ReadString(95345) && strVal != StringTable.ReadString(95354) && strVal != StringTable.ReadString(95363) && strVal != StringTable.ReadString(95372) && strVal != StringTable.ReadString(95381) && strVal != StringTable.ReadString(95390) && strVal != StringTable.ReadString(95399) && strVal != StringTable.ReadString(95408) && strVal != StringTable.ReadString(95417) && strVal != StringTable.ReadString(91186) && strVal != StringTable.ReadString(95426) && strVal != StringTable.ReadString(95435) && strVal != StringTable.ReadString(91366) && strVal != StringTable.ReadString(95442) && strVal != StringTable.ReadString(95417) && strVal != StringTable.ReadString(95451);
            else
                isValid = true;

            // For example, a value without the marker that equals no entry in the second list
            // leaves isValid true at both steps, and the method returns false.
            if (!isValid)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        
        /// <summary>
        /// Uses the same two-stage shape as IsMappingNeeded, but with its own lists. It returns
        /// true on a match and logs only values that match nothing.
        /// </summary>
        private bool RecordUnmatchedPath(string strVal)
        {
            Boolean isValid;

            // Applies the same marker gate as above. A null strVal throws here as well.
            if (strVal.Contains(StringTable.ReadString(4550)))
                isValid = strVal != StringTable.ReadString(95460) && strVal != StringTable.ReadString(95473) && strVal != StringTable.ReadString(95486) && strVal != StringTable.ReadString(95525) && strVal != StringTable.ReadString(95566) && strVal != StringTable.ReadString(95609) && strVal != StringTable.ReadString(95656) && strVal != StringTable.ReadString(95695) && strVal != StringTable.ReadString(95742) && strVal != StringTable.ReadString(95767) && strVal != StringTable.ReadString(95808) && strVal != StringTable.ReadString(95851) && strVal != StringTable.ReadString(95888) && strVal != StringTable.ReadString(95941) && strVal != StringTable.ReadString(95978) && strVal != StringTable.ReadString(96017) && strVal != StringTable.ReadString(96060) && strVal != StringTable.ReadString(96101) && strVal != StringTable.ReadString(96142) && strVal != StringTable.ReadString(96191) && strVal != StringTable.ReadString(96236) && strVal != StringTable.ReadString(96277) && strVal != StringTable.ReadString(96320) && strVal != StringTable.ReadString(96361) && strVal != StringTable.ReadString(96400) && strVal != StringTable.ReadString(96465) && strVal != StringTable.ReadString(96530) && strVal != StringTable.ReadString(96595) && strVal != StringTable.ReadString(96668) && strVal != StringTable.ReadString(96725) && strVal != StringTable.ReadString(96782);
            else
                isValid = true;

            if (!isValid)
                return true;

            // Because && binds tighter than ||, this reads as "blank, or different from all three
            // entries". A blank value counts as unmatched and goes on to be logged.
            isValid = string.IsNullOrWhiteSpace(strVal) || strVal != StringTable.ReadString(96837) && strVal != StringTable.ReadString(96842) && strVal != StringTable.ReadString(96847);

            if (!isValid)
            {
                return true;
            }
            else
            {
                // Only unmatched values reach the file. It is the same file that IsMappingNeeded
                // writes to, so entries from both methods end up mixed in one log.
                File.AppendAllText(bllBase.getDownloadPath() + StringTable.ReadString(764), strVal + Environment.NewLine);
                return false;
            }
        }
    }
}
