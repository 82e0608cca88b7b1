/*
 * Two predicates on MappingDet decide whether one text line is a known division heading or a short
 * label token, by exact string comparison against fixed lists. Both append lines to sp3.txt in the
 * folder from bllBase.getDownloadPath(): the ODI check writes every line it receives before
 * testing it, while the ODD check writes only the lines it rejects. Matching is case- and
 * whitespace-sensitive, so spacing variants are listed one by one.
 */
using System;
using System.IO;
namespace AldeRia.Branch
{
public partial class MappingDet
{
    /// <summary>
    /// Returns true for an exact ODI division heading or a standalone label token, otherwise false.
    /// A null line still gets through the log step, since concatenating null works, but it throws
    /// at the Contains call.
    /// </summary>
    private bool Check_Bridaza_Second_Division_ODI_Branch(string strLine)
    {
		// Logging comes before any test, so the file records every input line, matched or not, and
		// grows with each call.
		File.AppendAllText(bllBase.getDownloadPath()+"\\sp3.txt", strLine  + Environment.NewLine);
		// Only exact equality makes a match, and Contains("ODI") just screens lines out early:
		// "ODI Division - 1 and 2" matches, but the same text with a doubled space before 2 does
		// not.
		if (
		strLine.Contains("ODI") && (
        strLine == "ODI Division - 1" ||
        strLine == "ODI Division - 1 and 2" ||
        strLine == "ODI Division - 2 and 3" ||
        strLine == "ODI Division - 1, 2 and 3" ||
		strLine == "ODI Division -1  and 2" ||
		strLine == "ODI Division - 1  and 2  and 3" ||
        strLine == "ODI Division - 1  and 2  and  3" ||
        strLine == "ODI Division - 1 and 2 and 3" ||
		strLine == "ODI Division - 1 and 2 OR 3" ||
        strLine == "ODI Division - 1 OR 2 AND 3" ||
		strLine == "ODI Divisions - 1 and 2" ||
		strLine == "ODI Divisions - 2 and 3" ||
		strLine == "ODI Divisions - 1, 2 and 3" ||
		strLine == "ODI Divisions - 1 and 2 OR 3" ||
		strLine == "ODI Divisions - 2 and 3 OR  1" ||
		strLine == "ODI Divisions - 1  and 2 OR 3" ||
		strLine == "ODI Divisions - 1, 2 OR 3" ||
		strLine == "ODI Divisions - 1, 2 or 3" ||
		strLine == "ODI Divisions -1, 2  and 3" ||
		strLine == "ODI Divisions - 1, 2 OR 3" ||
		strLine == "ODI Division - 1, 2 OR  3"))
           return true;

            // Tokens such as "1", "GII", "NSW" or "Regulations" are accepted as whole lines
            // without any ODI prefix.
            if (!string.IsNullOrWhiteSpace(strLine) && (
            strLine == @"1" ||
            strLine == @"2" ||
            strLine == @"3" ||
            strLine == "C" ||
            strLine == "20" ||
            strLine == "30" ||
            strLine == "G" ||
            strLine == "GI" ||
            strLine == "GII" ||
            strLine == "I" ||
            strLine == "II" ||
            strLine == "III" ||
            strLine == "N" ||
            strLine == "NW" ||
            strLine == "North" ||
            strLine == "NS" ||
            strLine == "NSW" ||
            strLine == "S" ||
            strLine == "South" ||
            strLine == "S+O" ||
            strLine == "U" ||
            strLine == "W" ||
            strLine == "West" ||
            strLine == "Central" ||
            strLine == "EC" ||
            strLine == "ENSW" ||
            strLine == "NWC" ||
            strLine == "SC" ||
            strLine == "WC" ||
			strLine == "WCC" ||
            strLine == "CC" ||
            strLine == "ENSW" ||
            strLine == "-" ||
            strLine == "Terms and Conditions" ||
            strLine == "Regulations" ||
            strLine == "Reguations" ||
            strLine == "Regulation" 
            ))
            {
                return true;
            }
            // Empty, whitespace-only and any unlisted text end here.
            return false;
            }
    /// <summary>
    /// Unlike the ODI check, this one logs only the lines it rejects.
    /// </summary>
    private bool Check_Bridaza_Second_Division_ODD_Branch(string strLine)
    {
        if (strLine.Contains("ODI") && (
            strLine == "EC Division I" ||
            strLine == "EC Division II" ||
            strLine == "SC Division I " ||
            strLine == "SC Division I" ||
            strLine == "SC Division II" ||
            strLine == "WC Division I" ||
            strLine == "WC Division II" ||
			strLine == "WCC Division I" ||
			strLine == "WCC Division II" ||
            strLine == "NW Division I" ||
            strLine == "NW Division II" ||
            strLine == "NS Division I" ||
            strLine == "NS Division II" ||
            strLine == "OD Division I" ||
            strLine == "OD Division II" ||
            strLine == "OD Division III" ||
            strLine == "CC Division I" ||
            strLine == "CC Division II" ||
            strLine == "CC Division 1" ||
            strLine == "CC Division 2" ||
            strLine == "Division I" ||
            strLine == "Division II" ||
            strLine == "Division III" ||
            strLine == "ND Division I" ||
			strLine == "ND Division II"))
            return true;
        // Bare Roman numerals I, II and III are accepted; "1" or "IV" fall through to the log and
        // return false.
        if  (                !string.IsNullOrWhiteSpace(strLine) && (
                strLine == @"I" ||
            strLine == @"II" ||
            strLine == @"III"))
            return true;

        // Only rejected lines reach here, so sp3.txt collects this check's misses.
        File.AppendAllText(bllBase.getDownloadPath()+"\\sp3.txt", strLine + Environment.NewLine);
        return false;
    }
}
}
