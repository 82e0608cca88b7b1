/*
 * Computes a run of spaces that pads a serial number to a fixed width for a depository file row.
 */
using Microsoft.VisualBasic;
using DAL;

namespace BLL
{
    public class bllSerialPrefix
    {
        public bllSerialPrefix()
        {
        }

        /// <summary>
        /// Returns spaces only; the Prefix text itself is only tested for being empty. NSDL pads to
        /// 8 characters and any other depository to 12. For example, SerialNo "123" under NSDL
        /// gives 5 spaces. A serial at or beyond the width gives an empty string.
        /// </summary>
        public string GetSerialPrefix(string Prefix, string Depository, string SerialNo)
        {
            string tcSerialPrefix = Strings.Space(0); // serial No prefix Row
            if (Prefix != "")
            {
                if (Depository == "NSDL")
                {
                    for (int loop = 0; loop < 8 - SerialNo.ToString().Length; loop++)
                    {
                        tcSerialPrefix = tcSerialPrefix + Strings.Space(1);
                    }

                    return tcSerialPrefix;
                }
                else
                {
                    for (int loop = 0; loop < 12 - SerialNo.ToString().Length; loop++)
                    {
                        tcSerialPrefix = tcSerialPrefix + Strings.Space(1);
                    }

                    return tcSerialPrefix;
                }
            }
            else
                return tcSerialPrefix;
        }
    }
}
