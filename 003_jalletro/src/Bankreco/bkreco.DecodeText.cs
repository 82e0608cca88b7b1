/*
 * Decodes a string by keyed character substitution. The input's first character picks a rotation
 * of a fixed output alphabet. Each later character found in a fixed input alphabet is replaced by
 * the character at the same position in the rotated alphabet. Any failure closes the library's
 * shared connection if it is open, is written to the error log through the supplied library
 * object, and yields null.
 */
using System;
using System.IO;
using System.Net.Mail;
using System.Data;
using System.Text.RegularExpressions;
using System.Reflection;
using System.Diagnostics;
using Ldcommon;
using System.Data.OleDb;
using System.Security;
using Microsoft.VisualBasic;

namespace Bankreco
{
    public partial class bkreco
    {
        private string DecodeText(string encodedText, int mode, Ldcommon.ldclasslibrary library)
        {
            string result;
            string targetAlphabet;
            string sourceAlphabet;
            int offset;
            int lastIndex;
            int position;
            string currentChar;
            int charIndex;
            string mappedChar;
            int lineNumber;

            try
            {
                result = null;
                targetAlphabet = null;
                sourceAlphabet = null;
                offset = 0;
                lastIndex = 0;
                position = 0;
                currentChar = null;
                charIndex = 0;
                mappedChar = null;

                targetAlphabet = "PqJOP5Xj0d4XW5SMnU3Tzs8VqDGF6BMwsQLl8BPK4ZfOqOejogj";
                sourceAlphabet = "fXfuRwa7Xn7nwQE7Theg8I93Pd4Dk5xyNHbHSeDzoJS";

                // This is the 1-based, case-sensitive position of the first input character in the
                // output alphabet, or 0 if it is absent. An empty input throws here and ends in
                // the catch block.
                offset = Strings.InStr(targetAlphabet, encodedText.Substring(0, 1), CompareMethod.Binary);
                // Doubling lets the 59-character window that starts at the key character wrap
                // round to the start. For example, offset 3 gives a window that begins with the
                // alphabet's third character. With offset 0 the doubled alphabet is used
                // unrotated.
                targetAlphabet = targetAlphabet + targetAlphabet;
                if (offset > 0)
                {
                    targetAlphabet = targetAlphabet.Substring(offset - 1, 59);
                }

                result = "";
                lastIndex = Strings.Len(encodedText) - 1;

                // The loop starts at index 1, so the key character never appears in the output.
                for (position = 1; position <= lastIndex; position++)
                {
                    currentChar = Strings.UCase(encodedText.Substring(position, 1));
                    // Characters are uppercased before lookup, so only uppercase entries of the
                    // source alphabet can match. Unmatched characters pass through unchanged.
                    charIndex = Strings.InStr(sourceAlphabet, currentChar, CompareMethod.Binary);
                    if (charIndex != 0)
                    { mappedChar = targetAlphabet.Substring(charIndex - 1, 1); }
                    else
                    { mappedChar = currentChar; }
                    result = result + mappedChar;
                }
                // Proper-case conversion overrides the casing of the mapped characters.
                result = Strings.StrConv(result, VbStrConv.ProperCase, 0);

                return result;

            }
            catch (Exception ex)
            {
                lineNumber = 0;
                // The line number stays 0 unless the stack trace holds a "line N" marker past its
                // very start.
                if (Regex.IsMatch(ex.StackTrace, "line\\s+\\d+"))
                {
                    if (Regex.Match(ex.StackTrace, "line\\s+\\d+").Index > 0)
                    {
                        lineNumber = Convert.ToInt32(Regex.Match(ex.StackTrace, "line\\s+(\\d+)").Groups[1].Value);
                    }
                }

                library.gcErrormessage =
                    " [File Origin: alderia.dll] " +
                    ex.Message +
                    Environment.NewLine +
                    " [Method Origin: " + MethodBase.GetCurrentMethod().Name + ". Line: " + lineNumber;

                if (library.gcConn.State == ConnectionState.Open)
                {
                    library.gcConn.Close();
                }

                library.WriteToErrorLog("c165225e92449b0ed77a2894460bc9e2b", ex.StackTrace, library.gcErrormessage, "", "", "");

                // Callers receive null rather than an exception and must check for it.
                return null;
            }
        }

    }
}
