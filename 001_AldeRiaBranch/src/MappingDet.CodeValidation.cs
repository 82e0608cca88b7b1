/*
 * Checks one string value against two sets of strings read from StringTable by index, and reports
 * whether the value is accepted; any value it refuses is appended to a text file under the
 * download path. Validate works in two stages. A value that contains a marker string and also
 * equals one of a first set of entries is accepted at once. Every other value must equal one of a
 * second set, or it is written to the file and refused. Changing what is accepted means changing
 * the indexes passed to StringTable.Get.
 */
#region usings
using System;
using System.IO;
using Embedded;
#endregion

namespace AldeRia.Branch
{
	public partial class MappingDet
	{
		/// <summary>
		/// Returns true when strVal is accepted and false when it is refused. The only side effect
		/// is the file append on refusal, so calling it repeatedly with the same bad value adds one
		/// line per call. strVal must not be null, because Contains is called on it before any null
		/// check and would throw NullReferenceException.
		/// </summary>
		private bool Validate(string strVal)
		{
			// result is false only when both hold: strVal contains the marker string, and strVal
			// equals one of the listed entries. Each != is an ordinal, case-sensitive comparison,
			// so an entry that differs only in case or spacing does not match. The ||
			// short-circuits, so a value without the marker skips the whole list.
			var result = !strVal.Contains(StringTable.Get(4936)) || (
				strVal != StringTable.Get(71500) && strVal != StringTable.Get(73674) && strVal != StringTable.Get(76162) && strVal != StringTable.Get(77624) &&
				strVal != StringTable.Get(78218) && strVal != StringTable.Get(78638) && strVal != StringTable.Get(78645) && strVal != StringTable.Get(78662) &&
				strVal != StringTable.Get(78779) && strVal != StringTable.Get(78790) && strVal != StringTable.Get(80184) && strVal != StringTable.Get(80201) &&
				strVal != StringTable.Get(80306) && strVal != StringTable.Get(80317) && strVal != StringTable.Get(80491) && strVal != StringTable.Get(80881) &&
				strVal != StringTable.Get(80978) && strVal != StringTable.Get(81222) && strVal != StringTable.Get(81233) && strVal != StringTable.Get(81340) &&
				strVal != StringTable.Get(81349) && strVal != StringTable.Get(81370) && strVal != StringTable.Get(81491) && strVal != StringTable.Get(81508) &&
				strVal != StringTable.Get(81537) && strVal != StringTable.Get(81608) && strVal != StringTable.Get(81936) && strVal != StringTable.Get(82023) &&
				strVal != StringTable.Get(82102) && strVal != StringTable.Get(82460) && strVal != StringTable.Get(83856) && strVal != StringTable.Get(84250) &&
				strVal != StringTable.Get(84281) && strVal != StringTable.Get(84308) && strVal != StringTable.Get(84399) && strVal != StringTable.Get(84551) &&
				strVal != StringTable.Get(85069) && strVal != StringTable.Get(87581)
				);
			// This is the first-stage acceptance: marker present and an exact listed match. For
			// example, a value equal to one of the listed entries that also contains the marker
			// returns true here and is never compared with the second set. A value that contains
			// the marker but matches no entry falls through to the second check like any other
			// value.
			if (!result) return true;

			// The condition means refusal. It holds for an empty or whitespace-only value, or for
			// any value unequal to every entry in the second set. A value equal to one of those
			// entries skips the block and is accepted. Since strVal was already dereferenced, only
			// the empty and whitespace cases of IsNullOrWhiteSpace can matter here.
			if (string.IsNullOrWhiteSpace(strVal) || (
				strVal != StringTable.Get(87853) && strVal != StringTable.Get(6877) && strVal != StringTable.Get(87858) && strVal != StringTable.Get(87863) &&
				strVal != StringTable.Get(87868) && strVal != StringTable.Get(87873) && strVal != StringTable.Get(87878) && strVal != StringTable.Get(87883) &&
				strVal != StringTable.Get(87892) && strVal != StringTable.Get(87897) && strVal != StringTable.Get(6690) && strVal != StringTable.Get(87902) &&
				strVal != StringTable.Get(87911) && strVal != StringTable.Get(87918) && strVal != StringTable.Get(87923) && strVal != StringTable.Get(87930) &&
				strVal != StringTable.Get(87939) && strVal != StringTable.Get(87946) && strVal != StringTable.Get(87955) && strVal != StringTable.Get(87962) &&
				strVal != StringTable.Get(87971) && strVal != StringTable.Get(87980) && strVal != StringTable.Get(87985) && strVal != StringTable.Get(6628) &&
				strVal != StringTable.Get(87990) && strVal != StringTable.Get(87997) && strVal != StringTable.Get(88006) && strVal != StringTable.Get(6985) &&
				strVal != StringTable.Get(88015) && strVal != StringTable.Get(88024) && strVal != StringTable.Get(88031) && strVal != StringTable.Get(88038) &&
				strVal != StringTable.Get(88047) && strVal != StringTable.Get(88056) && strVal != StringTable.Get(88063) && strVal != StringTable.Get(88072) &&
				strVal != StringTable.Get(88079) && strVal != StringTable.Get(88086) && strVal != StringTable.Get(88093) && strVal != StringTable.Get(88102) &&
				strVal != StringTable.Get(88109) && strVal != StringTable.Get(88118) && strVal != StringTable.Get(88127) && strVal != StringTable.Get(88136) &&
				strVal != StringTable.Get(88145) && strVal != StringTable.Get(88154) && strVal != StringTable.Get(88163) && strVal != StringTable.Get(88172) &&
				strVal != StringTable.Get(88181) && strVal != StringTable.Get(88190) && strVal != StringTable.Get(88199) && strVal != StringTable.Get(88208) &&
				strVal != StringTable.Get(88217) && strVal != StringTable.Get(88226) && strVal != StringTable.Get(88235) && strVal != StringTable.Get(88242) &&
				strVal != StringTable.Get(88247) && strVal != StringTable.Get(88256) && strVal != StringTable.Get(88263) && strVal != StringTable.Get(88270) &&
				strVal != StringTable.Get(88279) && strVal != StringTable.Get(88286) && strVal != StringTable.Get(88293) && strVal != StringTable.Get(88302) &&
				strVal != StringTable.Get(88311) && strVal != StringTable.Get(88320) && strVal != StringTable.Get(88329) && strVal != StringTable.Get(88338) &&
				strVal != StringTable.Get(88347) && strVal != StringTable.Get(88356) && strVal != StringTable.Get(88365) && strVal != StringTable.Get(88374) &&
				strVal != StringTable.Get(88383) && strVal != StringTable.Get(88392) && strVal != StringTable.Get(88401) && strVal != StringTable.Get(88410) &&
				strVal != StringTable.Get(88419) && strVal != StringTable.Get(88428) && strVal != StringTable.Get(88437) && strVal != StringTable.Get(88446) &&
				strVal != StringTable.Get(88455) && strVal != StringTable.Get(88464) && strVal != StringTable.Get(88473) && strVal != StringTable.Get(88482) &&
				strVal != StringTable.Get(88491) && strVal != StringTable.Get(88500) && strVal != StringTable.Get(88509) && strVal != StringTable.Get(88518) &&
				strVal != StringTable.Get(88527) && strVal != StringTable.Get(88536) && strVal != StringTable.Get(88545) && strVal != StringTable.Get(88554) &&
				strVal != StringTable.Get(88563) && strVal != StringTable.Get(88572) && strVal != StringTable.Get(88579) && strVal != StringTable.Get(88588) &&
				strVal != StringTable.Get(88597) && strVal != StringTable.Get(88606) && strVal != StringTable.Get(88615) && strVal != StringTable.Get(88624) &&
				strVal != StringTable.Get(88631) && strVal != StringTable.Get(88640) && strVal != StringTable.Get(88649) && strVal != StringTable.Get(88656) &&
				strVal != StringTable.Get(88663) && strVal != StringTable.Get(88670) && strVal != StringTable.Get(88677) && strVal != StringTable.Get(88686) &&
				strVal != StringTable.Get(88695) && strVal != StringTable.Get(88702) && strVal != StringTable.Get(88709) && strVal != StringTable.Get(88718) &&
				strVal != StringTable.Get(88725) && strVal != StringTable.Get(88734) && strVal != StringTable.Get(88743) && strVal != StringTable.Get(88752) &&
				strVal != StringTable.Get(88761) && strVal != StringTable.Get(88770) && strVal != StringTable.Get(88779) && strVal != StringTable.Get(88788) &&
				strVal != StringTable.Get(88797) && strVal != StringTable.Get(88806) && strVal != StringTable.Get(6870) && strVal != StringTable.Get(88815) &&
				strVal != StringTable.Get(88824) && strVal != StringTable.Get(88833) && strVal != StringTable.Get(88842) && strVal != StringTable.Get(88851) &&
				strVal != StringTable.Get(88860) && strVal != StringTable.Get(88869) && strVal != StringTable.Get(88878) && strVal != StringTable.Get(88887) &&
				strVal != StringTable.Get(88896) && strVal != StringTable.Get(88905) && strVal != StringTable.Get(88914) && strVal != StringTable.Get(88923) &&
				strVal != StringTable.Get(88932) && strVal != StringTable.Get(88939) && strVal != StringTable.Get(88948) && strVal != StringTable.Get(88957) &&
				strVal != StringTable.Get(88966) && strVal != StringTable.Get(88975) && strVal != StringTable.Get(88982) && strVal != "" &&
				strVal != StringTable.Get(88991) && strVal != "" && strVal != StringTable.Get(88998) && strVal != StringTable.Get(89007) &&
				strVal != StringTable.Get(89016) && strVal != StringTable.Get(89025) && strVal != ""
				))
			{
				// Logs the refused value on its own line. AppendAllText creates the file if it
				// does not exist. The path is joined by plain concatenation, so any directory
				// separator has to come from the getDownloadPath result or from the table string.
				File.AppendAllText(bllBase.getDownloadPath() + StringTable.Get(764), strVal + Environment.NewLine);
				// A refusal is reported only after the value has been written, so an exception
				// from the file write propagates before false is returned.
				return false;
			}
			// Reached only when strVal matched an entry of the second set.
			return true;
		}
	}
}
