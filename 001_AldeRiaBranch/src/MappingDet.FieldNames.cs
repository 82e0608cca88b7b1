/*
 * Classifies field-name strings by exact, case-sensitive comparison against fixed lists of names,
 * for the partial MappingDet class. Each of the three private methods takes one name and returns a
 * Boolean, and each appends names to MakeField.txt under the path from bllBase.getDownloadPath().
 * fnIsInValid and fnIsInValidMapping append only the names they do not match and return false.
 * fnIsValid appends every name before checking, then applies the same lists as fnIsInValid. No
 * state is shared between calls beyond that file.
 */
using System;

namespace AldeRia.Branch
{
    public partial class MappingDet
    {
        /// <summary>
        /// Callers must pass a non-null string, because the Contains call runs before any null
        /// check and throws on null. Matching uses ordinal string equality, so "VIS" returns true
        /// while "vis" or "VIS " falls through, is written to the file and returns false.
        /// </summary>
        private Boolean fnIsInValid(string sVal)
        {
            if (sVal.Contains("Color") &&
               (sVal == "Mileage" ||
                sVal == "Wtth Body Code" ||
                sVal == "DWCS with Unique Cust ID" ||
                sVal == "DWCS Only" ||
                sVal == "Decode Only" ||
                sVal == "DWCS & Plant Codes" ||
                sVal == "Manufacture code" ||
                sVal == "Division Code" ||
                sVal == "Materials Code" ||
                sVal == "Pin Code Decode" ||
                sVal == "WIn" ||
                sVal == "ManufactureCode" ||
                sVal == "Format" ||
                sVal == "Sale Type"


                ))
            { return true; }

            // An empty or all-whitespace name skips this list. For "", Contains is false, so the
            // first check fails too, and the name is logged as an empty line before the method
            // returns false.
            if (!string.IsNullOrWhiteSpace(sVal))
            {
                if (sVal == "VIS" ||
                    sVal == "BR MSG Error" ||
                    sVal == "PEP MSG" ||
                    sVal == "PEP Infor MSG" ||
                    sVal == "Wirless Retailer" ||
                    sVal == "AdFrame Wire" ||
                    sVal == "BC" ||
                    sVal == "CR MORE" ||
                    sVal == "MILCST" ||
                    sVal == "Prop keycreatedate" ||
                    sVal == "Prop keyExpirydate" ||
                    sVal == "Keycode Only" ||
                    sVal == "Addlines" ||
                    sVal == "Addlines" ||
                    sVal == "Flat file field" ||
                    sVal == "Bulk Subsidy Count" ||
                    sVal == "ORIGMILCST3" ||
                    sVal == "GMO_Division" ||
                    sVal == "DWCS Plant" ||
                    sVal == "Error Message For Engine" ||
                    sVal == "LOC" ||
                    sVal == "Selling Dlr ID" ||
                    sVal == "Country code" ||
                    sVal == "Drive Train" ||
                    sVal == "Wholesaler"||
                    sVal == "KeyExp" ||
                    sVal == "Sikennar" ||
                    sVal == "Facil" ||
                    sVal == "AtRetl Price" ||
                    sVal == "PREVOWN" ||
                    sVal == "Loco"

                    )
                { return true; }
            }

            // The file name is joined to the download path by plain concatenation, so the returned
            // path must end with a directory separator for MakeField.txt to land inside that
            // folder. AppendAllText creates the file if it is absent. Any I/O exception propagates
            // to the caller instead of a return value.
            System.IO.File.AppendAllText(bllBase.getDownloadPath() + "MakeField.txt", sVal + System.Environment.NewLine);
            return false;
        }

        /// <summary>
        /// Unlike fnIsInValid, this returns the same results but records every name it is given,
        /// matched or not. Null input throws at the first line.
        /// </summary>
        private Boolean fnIsValid(string sVal)
        {
            // Logging happens before any comparison, so a name like "BC" is written to
            // MakeField.txt and then returns true.
            System.IO.File.AppendAllText(bllBase.getDownloadPath() + "MakeField.txt", sVal + System.Environment.NewLine);
             

            if (sVal.Contains("Color") &&
               (sVal == "Mileage" ||
                sVal == "Wtth Body Code" ||
                sVal == "DWCS with Unique Cust ID" ||
                sVal == "DWCS Only" ||
                sVal == "Decode Only" ||
                sVal == "DWCS & Plant Codes" ||
                sVal == "Manufacture code" ||
                sVal == "Division Code" ||
                sVal == "Materials Code" ||
                sVal == "Pin Code Decode" ||
                sVal == "WIn" ||
                sVal == "ManufactureCode" ||
                sVal == "Format" ||
                sVal == "Sale Type"))
            {
                return true;
            }

            // The whitespace test and the name list are joined with && here rather than nested.
            // The result is the same as in fnIsInValid: "PREVOWN" returns true, while "" or " "
            // returns false.
            if (!string.IsNullOrWhiteSpace(sVal) &&
                   (sVal == "VIS" ||
                    sVal == "BR MSG Error" ||
                    sVal == "PEP MSG" ||
                    sVal == "PEP Infor MSG" ||
                    sVal == "Wirless Retailer" ||
                    sVal == "AdFrame Wire" ||
                    sVal == "BC" ||
                    sVal == "CR MORE" ||
                    sVal == "MILCST" ||
                    sVal == "Prop keycreatedate" ||
                    sVal == "Prop keyExpirydate" ||
                    sVal == "Keycode Only" ||
                    sVal == "Addlines" ||
                    sVal == "Addlines" ||
                    sVal == "Flat file field" ||
                    sVal == "Bulk Subsidy Count" ||
                    sVal == "ORIGMILCST3" ||
                    sVal == "GMO_Division" ||
                    sVal == "DWCS Plant" ||
                    sVal == "Error Message For Engine" ||
                    sVal == "LOC" ||
                    sVal == "Selling Dlr ID" ||
                    sVal == "Country code" ||
                    sVal == "Drive Train" ||
                    sVal == "Wholesaler" ||
                    sVal == "KeyExp" ||
                    sVal == "Sikennar" ||
                    sVal == "Facil" ||
                    sVal == "AtRetl Price" ||
                    sVal == "PREVOWN" ||
                    sVal == "Loco"
                ))
            {
                return true;
            }

            
            // Reached with no further logging, since the name was already appended on entry.
            return false;
        }

        /// <summary>
        /// This has the same shape as fnIsInValid but checks its own separate lists of names. Names
        /// outside them are logged and return false, and null input throws at the Contains call.
        /// </summary>
        private Boolean fnIsInValidMapping(string sVal)
        {
            if (sVal.Contains("Color") &&
               (sVal == "UnreadableField01" ||
                sVal == "UnreadableField02" ||
                sVal == "UnreadableField03" ||
                sVal == "UnreadableField04" ||
                sVal == "UnreadableField05" ||
                sVal == "UnreadableField06" ||
                sVal == "UnreadableField07" ||
                sVal == "UnreadableField08"))
            { return true; }

            // Only non-blank names are compared against this second list. A blank name goes
            // straight to the log-and-false path below.
            if (!string.IsNullOrWhiteSpace(sVal))
            {
                if (sVal == "UnreadableCode01" ||
                    sVal == "UnreadableCode02" ||
                    sVal == "UnreadableCode03" ||
                    sVal == "UnreadableCode04" ||
                    sVal == "UnreadableCode05" ||
                    sVal == "UnreadableCode06" ||
                    sVal == "UnreadableCode07" ||
                    sVal == "UnreadableCode08" ||
                    sVal == "UnreadableCode09" ||
                    sVal == "UnreadableCode10" ||
                    sVal == "UnreadableCode11"
                    )
                { return true; }
            }

            // This writes to the same MakeField.txt as the other two methods, so entries from all
            // three interleave in one file in call order.
            System.IO.File.AppendAllText(bllBase.getDownloadPath() + "MakeField.txt", sVal + System.Environment.NewLine);
            return false;
        }
    }


}
