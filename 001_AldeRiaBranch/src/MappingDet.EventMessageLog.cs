/*
 * Screens a status message against fixed lists of known result texts and appends any message it
 * does not recognize to an event log file. The single method runs two passes of exact,
 * case-sensitive comparisons. Each pass sets a local flag, and if either pass clears the flag the
 * method returns true at once without touching the file. Only a message that gets through both
 * passes is written, one per line, to LDEvent.txt in the folder given by
 * bllBase.getDownloadPath(), and the method then returns false. The method uses no fields, so each
 * call stands alone, and a repeated message is appended again every time it arrives.
 */
using System;
using System.Linq;

using System.IO;

namespace AldeRia.Branch
{
    public partial class MappingDet
    {
        #region "Mapping"
        /// <summary>
        /// Returns true when Work counts as a listed message and nothing is written, and false
        /// after Work has been appended to the log, so callers can tell from the result whether a
        /// new line was added. Work must not be null, because the first call on it, Contains, then
        /// throws NullReferenceException before any check runs.
        /// </summary>
        bool LogUnlistedValue(string Work)
        {
            // Flag that each pass fills in; true means Work is still unlisted at that point.
            bool IsError = false;
            // First pass. Contains is an ordinal, case-sensitive substring search, so "error" in
            // lower case does not count as a hit here, while the nested chain below compares the
            // whole string.
            if (Work.Contains("Error"))
            {
                // Each comparison in this chain is whole-string equality, so one differing
                // character, an extra space or a change of case means no match; "Cannot Insert "
                // further down includes its trailing space.
                if (Work != "Successfully updated")
                {
                    if (Work != "Complete")
                    {
                        if (Work != "Success")
                        {
                            if (Work != "Skipped")
                            {
                                if (Work != "Cannot Insert ")
                                {
                                    if (Work != "Cannot Update.Project Code Missing")
                                    {
                                        // Reaching this line means Work matched none of the seven
                                        // texts above.
                                        if (Work != "Inserted Successfully")
                                            IsError = true;
                                        else
                                            IsError = false;
                                    }
                                    else
                                        IsError = false;
                                }
                                else
                                    IsError = false;
                            }
                            else
                                IsError = false;
                        }
                        else
                            IsError = false;
                    }
                    else
                        IsError = false;
                }
                else
                    IsError = false;
            }
            else
                IsError = true;

            // A message cleared by the first pass returns here and never reaches the second list
            // or the file.
            if (!IsError)
                return true;

            // Second pass. Null, empty or whitespace-only text skips the list and goes straight to
            // logging, so a Work of " " produces a log line holding only that space.
            if (!string.IsNullOrWhiteSpace(Work))
            {
                // Each exact match in this pass clears the flag. For example,
                // "InsertedSuccessfully" without a space is listed here, while "Inserted
                // Successfully" with a space is handled by the first pass.
                if (Work != "InsertedSuccessfully")
                {
                    if (Work != "UpdatedSuccessfully")
                    {
                        // The listed text has two spaces after "Successfully", so a message with a
                        // single space there does not match this entry and is logged.
                        if (Work != "Successfully  updated Prilador_ProjectCategory Field")
                        {
                            // The checks from here on are nested without braces; each else binds
                            // to the nearest if, so a match at any depth sets the flag to false.
                            // Several entries end in "to " or "\r\nProject", so only a message
                            // that stops exactly there matches. "Successfully updated CurrencyCode
                            // to " matches, but the same text followed by a code such as "GBP" is
                            // logged. The last eight entries are read from the embedded string
                            // table by numeric id when their comparison is reached, and they are
                            // compared the same way.
                            if (Work != "Inserted Prilador_ProjectCategory")
                                if (Work != "Successfully updated CurrencyCode to ")
                                    if (Work != "Successfully updated StatusCode to ")
                                        if (Work != "Successfully updated Contractnumber And Customername")
                                            if (Work != "Cannot insert.Resource HeadsNOT Found")
                                                if (Work != "Cannot Update CustomerId")
                                                    if (Work != "Cannot update. ContractNumber NOT Found")
                                                        if (Work != "Cannot Map Budget To Work Catgory.\r\nProject")
                                                            if (Work != "Cannot Insert Work Category Mappings for UK\r\nProject")
                                                                if (Work != "Cannot Insert Work Category Mappings for SA\r\nProject")
                                                                    if (Work != "Cannot Insert Work Category Mappings for CA\r\nProject")
                                                                        if (Work != "Cannot Insert Work Category Mappings for FR\r\nProject")
                                                                            if (Work != "Cannot Insert Work Category Mappings for GE\r\nProject")
                                                                                if (Work != "Cannot Insert Work Category Mappings for SV\r\nProject")
                                                                                    if (Work != "Cannot Insert Work Category Mappings for CH\r\nProject")
                                                                                        if (Work != "Cannot Insert Work Category Mappings for US\r\nProject")
                                                                                            if (Work != "Cannot Insert Work Category Mappings for NL\r\nProject")
                                                                                                if (Work != "Cannot Insert Work Category Mappings for RU\r\nProject")
                                                                                                    if (Work != "Cannot Insert Work Category Mappings for CS\r\nProject")
                                                                                                        if (Work != "Cannot Insert Work Category Mappings for CH\r\nProject")
                                                                                                            if (Work != Embedded.StringTable.ReadString(69046))
                                                                                                                if (Work != Embedded.StringTable.ReadString(69055))
                                                                                                                    if (Work != Embedded.StringTable.ReadString(69064))
                                                                                                                        if (Work != Embedded.StringTable.ReadString(69073))
                                                                                                                            if (Work != Embedded.StringTable.ReadString(69082))
                                                                                                                                if (Work != Embedded.StringTable.ReadString(69091))
                                                                                                                                    if (Work != Embedded.StringTable.ReadString(69100))
                                                                                                                                        if (Work != Embedded.StringTable.ReadString(69109))
                                                                                                                                            IsError = true;
                                                                                                                                        else
                                                                                                                                            IsError = false;
                                                                                                                                    else
                                                                                                                                        IsError = false;
                                                                                                                                else
                                                                                                                                    IsError = false;
                                                                                                                            else
                                                                                                                                IsError = false;
                                                                                                                        else
                                                                                                                            IsError = false;
                                                                                                                    else
                                                                                                                        IsError = false;
                                                                                                                else
                                                                                                                    IsError = false;
                                                                                                            else
                                                                                                                IsError = false;
                                                                                                        else
                                                                                                            IsError = false;
                                                                                                    else
                                                                                                        IsError = false;
                                                                                                else
                                                                                                    IsError = false;
                                                                                            else
                                                                                                IsError = false;
                                                                                        else
                                                                                            IsError = false;
                                                                                    else
                                                                                        IsError = false;
                                                                                else
                                                                                    IsError = false;
                                                                            else
                                                                                IsError = false;
                                                                        else
                                                                            IsError = false;
                                                                    else
                                                                        IsError = false;
                                                                else
                                                                    IsError = false;
                                                            else
                                                                IsError = false;
                                                        else
                                                            IsError = false;
                                                    else
                                                        IsError = false;
                                                else
                                                    IsError = false;
                                            else
                                                IsError = false;
                                        else
                                            IsError = false;
                                    else
                                        IsError = false;
                                else
                                    IsError = false;
                            else
                                IsError = false;
                        }
                        else
                            IsError = false;
                    }
                    else
                        IsError = false;
                }
                else
                    IsError = false;
            }
            else
                IsError = true;

            // Final decision: a flag cleared in the second pass returns true without writing
            // anything.
            if (!IsError)
                return true;
            else
            {
                // The path is built by plain concatenation, so getDownloadPath() must return text
                // ending in a directory separator; otherwise "LDEvent.txt" is joined onto the last
                // folder name. AppendAllText creates the file when it is missing and appends to it
                // otherwise, and IO errors such as a missing directory propagate to the caller.
                // The added Environment.NewLine keeps one message per line, although a message
                // that itself contains "\r\n" spans several lines.
                System.IO.File.AppendAllText(bllBase.getDownloadPath() + "LDEvent.txt", Work + Environment.NewLine);

                // False tells the caller the message was unlisted and has now been written to the
                // log.
                return false;
            }
        }

        #endregion
    }
}
