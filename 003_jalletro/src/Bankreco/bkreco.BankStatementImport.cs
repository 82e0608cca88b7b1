using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using Ldcommon;

namespace Bankreco
{
    public partial class bkreco
    {
        /// <summary>
        /// Validates the connection, process bitness and file, picks the import routine for the
        /// bank code and file type, then returns the two tables filled by CopyFiletoServer in one
        /// DataSet. Every return path closes gcConn if it is open, so the caller gets a closed
        /// connection back whether the import succeeds or not. On any failure the result is null
        /// and the reason is in loLdcommon.gcErrormessage.
        /// </summary>
        public DataSet Bankstmtimpo(string tcLdbankcode, DateTime tdValuedate, string tcBankcode, string tcFilename, string tcBankacctnumber, string tcFiletype, ldclasslibrary loLdcommon, string tcOrignalfilename, string tcIgnoreCMS)
        {
            DataSet result;
            try
            {
                // The connection must already be open on entry. This method never opens it; it
                // only closes it.
                ConnectionState connectionState = loLdcommon.gcConn.State;
                if (connectionState != ConnectionState.Open)
                {
                    // This branch appends to gcErrormessage, while every other failure branch
                    // overwrites it. Text already in the message is kept here.
                    loLdcommon.gcErrormessage += "Failure in establishing database connection";
                    result = null;
                }
                else
                {
                    // Only a 32-bit process on a 64-bit OS is rejected. On a 32-bit OS the check
                    // passes and the import goes on.
                    if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
                    {
                        loLdcommon.gcErrormessage = "This application must run as a 64-bit process.";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        result = null;
                    }
                    else if (string.IsNullOrEmpty(tcFilename))
                    {
                        loLdcommon.gcErrormessage = "Invalid Filename";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        result = null;
                    }
                    else if (File.Exists(tcFilename) == !true)
                    {
                        loLdcommon.gcErrormessage = string.Concat(new object[]
                        {
                            "File ",
                            tcFilename,
                            " does not exist. Check your bank interface."
                        });
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        result = null;
                    }
                    else
                    {
                        // flag is passed to CopyFiletoServer unchanged. Only PNB with EXCELBANK3,
                        // EXCELBANK1 or EXCELBANK5, and UNIONBANK2 with any file type other than
                        // EXCELBANK8, set it to 1. Every other routine gets 0.
                        int flag = 0;
                        // This holds the name of the database import routine. It stays empty when
                        // no branch below assigns one.
                        string text = string.Empty;
                        // The bank code is matched exactly as given: it is neither trimmed nor
                        // case-folded. "BPI " or "bpi" therefore falls to the default branch. The
                        // file type, by contrast, is trimmed before every comparison.
                        switch (tcBankcode)
                        {
                            case "RURAL":
                                {
                                    // A null tcFiletype throws here and in every branch that trims
                                    // it. The catch block below turns that into a null result with
                                    // a logged error.
                                    string text4 = tcFiletype.Trim();
                                    if (text4 == "BPI-119")
                                    {
                                        text = "dbo.SP_IMPORT_BANKSTMT_RURALCOLE";
                                    }
                                    else if (text4 == "COLET")
                                    {
                                        text = "dbo.SP_IMPORT_BANKSTMT_RURALCOLE";
                                    }
                                    else
                                    {
                                        // An "Unsupported Filetype" message does not start with
                                        // "No", but the routine name stays empty, so the check
                                        // after the switch stops on it.
                                        loLdcommon.gcErrormessage = "Unsupported Filetype check bank code :" + tcBankcode.Trim();
                                    }
                                    break;
                                }
                            // Several bank codes ignore the file type entirely and always map to
                            // one routine: UNIONBANK, CWT, CSBACASA, ANDROMEDA, NATIONWIDE,
                            // PNBREMIT, DEUTSCHE, AUB, VETERANS, PHILPOST, the ROBINSON codes and
                            // ALLBANK.
                            case "UNIONBANK":
                                text = "dbo.SP_IMPORT_BANKSTMT_UNIONBK";
                                break;
                            // Under BPIFOREX, file type BPI-199 maps to the BPIREGULAR routine,
                            // not the FOREX one.
                            case "BPIFOREX":
                                {
                                    string text4 = tcFiletype.Trim();
                                    if (text4 == "BPI-199")
                                    {
                                        text = "dbo.SP_IMPORT_BANKSTMT_BPIREGULAR";
                                    }
                                    else if (text4 == "BPI-68")
                                    {
                                        text = "dbo.SP_IMPORT_BANKSTMT_BPIFOREX";
                                    }
                                    else if (text4 == "BPI-93")
                                    {
                                        text = "dbo.SP_IMPORT_BANKSTMT_BPIFOREX";
                                    }
                                    else if (text4 == "BPI-69")
                                    {
                                        text = "dbo.SP_IMPORT_BANKSTMT_BPIFOREX";
                                    }
                                    else
                                    {
                                        loLdcommon.gcErrormessage = string.Concat(new string[]
                                        {
                                            "Unsupported Filetype ",
                                            tcFiletype.Trim(),
                                            " check bank code : ",
                                            tcBankcode.Trim()
                                        });
                                    }
                                    break;
                                }
                            case "CWT":
                                text = "dbo.SP_IMPORT_BANKSTMT_CWT";
                                break;
                            case "BPI":
                                {
                                    string text4 = tcFiletype.Trim();
                                    if (text4 == "REGULAR")
                                    {
                                        text = "dbo.SP_IMPORT_BANKSTMT_BPIREGULAR";
                                    }
                                    else if (text4 == "BPI-119")
                                    {
                                        text = "dbo.SP_IMPORT_BANKSTMT_BPIREGULAR";
                                    }
                                    else
                                    {
                                        loLdcommon.gcErrormessage = "Unsupported Filetype check bank code :" + tcBankcode.Trim();
                                    }
                                    break;
                                }
                            case "BPIBOULEVARD":
                                {
                                    string text4 = tcFiletype.Trim();
                                    if (text4 == "EXCELBANK8")
                                    {
                                        text = "dbo.SP_IMPORT_BANKSTMT_BPIBOULEVARD";
                                    }
                                    else if (text4 == "BPI-119")
                                    {
                                        text = "dbo.SP_IMPORT_BANKSTMT_BPIBOULEVARD";
                                    }
                                    else
                                    {
                                        loLdcommon.gcErrormessage = "Unsupported Filetype check bank code :" + tcBankcode.Trim();
                                    }
                                    break;
                                }
                            case "CSBACASA":
                                text = "dbo.SP_IMPORT_BANKSTMT_CSBACASA";
                                break;
                            case "ANDROMEDA":
                                text = "dbo.SP_IMPORT_BANKSTMT_ANDROMEDA";
                                break;
                            case "BPIHOMELOANS":
                                {
                                    string text4 = tcFiletype.Trim();
                                    if (text4 == "COLET")
                                    {
                                        text = "dbo.SP_IMPORT_BANKSTMT_BPIHOMELOANS";
                                    }
                                    else if (text4 == "BPI-69")
                                    {
                                        text = "dbo.SP_IMPORT_BANKSTMT_BPIHOMELOANS";
                                    }
                                    else
                                    {
                                        loLdcommon.gcErrormessage = "Unsupported Filetype check bank code :" + tcBankcode.Trim();
                                    }
                                    break;
                                }
                            case "SECURITYBANK":
                                {
                                    string text4 = tcFiletype.Trim();
                                    if (text4 == "EXCELBANK8")
                                    {
                                        text = "dbo.SP_IMPORT_BANKSTMT_SECURITYBANK_1";
                                    }
                                    else if (text4 == "COLET")
                                    {
                                        text = "dbo.SP_IMPORT_BANKSTMT_SECURITYBANK";
                                    }
                                    else
                                    {
                                        loLdcommon.gcErrormessage = "Unsupported Filetype check bank code :" + tcBankcode.Trim();
                                    }
                                    break;
                                }
                            case "HONGLEONG":
                                {
                                    string text4 = tcFiletype.Trim();
                                    if (text4 == "BPI-68")
                                    {
                                        text = "dbo.SP_IMPORT_BANKSTMT_HONGLEONG";
                                    }
                                    else if (text4 == "BPI-69")
                                    {
                                        text = "dbo.SP_IMPORT_BANKSTMT_HONGLEONG";
                                    }
                                    else
                                    {
                                        loLdcommon.gcErrormessage = "Unsupported Filetype check bank code :" + tcBankcode.Trim();
                                    }
                                    break;
                                }
                            case "NATIONWIDE":
                                text = "dbo.SP_IMPORT_BANKSTMT_NATIONWIDE";
                                break;
                            case "HOMECREDIT":
                                {
                                    string text4 = tcFiletype.Trim();
                                    if (text4 == "BPI-119")
                                    {
                                        text = "dbo.SP_IMPORT_BANKSTMT_HOMECREDIT";
                                    }
                                    else if (text4 == "BPI-68")
                                    {
                                        text = "dbo.SP_IMPORT_BANKSTMT_HOMECREDIT";
                                    }
                                    else
                                    {
                                        loLdcommon.gcErrormessage = "Unsupported Filetype check bank code :" + tcBankcode.Trim();
                                    }
                                    break;
                                }
                            case "PNBREMIT":
                                text = "dbo.SP_IMPORT_BANKSTMT_PNBREMIT";
                                break;
                            // PNB is the only bank where one code maps to two routines by file
                            // type. EXCELBANK3 uses PNB3; REGULAR, EXCELBANK1 and EXCELBANK5 use
                            // PNB.
                            case "PNB":
                                {
                                    string text4 = tcFiletype.Trim();
                                    if (text4 == "REGULAR")
                                    {
                                        text = "dbo.SP_IMPORT_BANKSTMT_PNB";
                                    }
                                    else if (text4 == "EXCELBANK3")
                                    {
                                        text = "dbo.SP_IMPORT_BANKSTMT_PNB3";
                                        flag = 1;
                                    }
                                    else if (text4 == "EXCELBANK1")
                                    {
                                        text = "dbo.SP_IMPORT_BANKSTMT_PNB";
                                        flag = 1;
                                    }
                                    else if (text4 == "EXCELBANK5")
                                    {
                                        text = "dbo.SP_IMPORT_BANKSTMT_PNB";
                                        flag = 1;
                                    }
                                    else
                                    {
                                        loLdcommon.gcErrormessage = "Unsupported Filetype check bank code :" + tcBankcode.Trim();
                                    }
                                    break;
                                }
                            case "RCBC":
                                {
                                    string text4 = tcFiletype.Trim();
                                    if (text4 == "EXCELBANK12")
                                    {
                                        text = "dbo.SP_IMPORT_BANKSTMT_RCBC";
                                    }
                                    else if (text4 == "COLET")
                                    {
                                        text = "dbo.SP_IMPORT_BANKSTMT_RCBC";
                                    }
                                    else
                                    {
                                        loLdcommon.gcErrormessage = "Unsupported Filetype check bank code :" + tcBankcode.Trim();
                                    }
                                    break;
                                }
                            // An unmatched file type under BDO sets an error message and leaves
                            // the routine name empty.
                            case "BDO":
                                {
                                    string text4 = tcFiletype.Trim();
                                    if (text4 == "COLET")
                                    {
                                        text = "dbo.SP_IMPORT_BANKSTMT_BDO";
                                    }
                                    else if (text4 == "EXCELBANK1")
                                    {
                                        text = "dbo.SP_IMPORT_BANKSTMT_BDOSAVE";
                                    }
                                    else if (text4 == "EXCELBANK4")
                                    {
                                        text = "dbo.SP_IMPORT_BANKSTMT_BDO";
                                    }
                                    else
                                    {
                                        loLdcommon.gcErrormessage = "Unsupported Filetype check bank code :" + tcBankcode.Trim();
                                    }
                                    break;
                                }
                            case "EASTWEST":
                                {
                                    string text4 = tcFiletype.Trim();
                                    if (text4 == "COLET")
                                    {
                                        text = "dbo.SP_IMPORT_BANKSTMT_EASTWEST";
                                    }
                                    else if (text4 == "REGULAR")
                                    {
                                        text = "dbo.SP_IMPORT_BANKSTMT_EASTWEST";
                                    }
                                    else if (text4 == "EXCELBANK")
                                    {
                                        text = "dbo.SP_IMPORT_BANKSTMT_EASTWEST";
                                    }
                                    else
                                    {
                                        loLdcommon.gcErrormessage = "Unsupported Filetype check bank code :" + tcBankcode.Trim();
                                    }
                                    break;
                                }
                            case "CHINABANK":
                                {
                                    string text4 = tcFiletype.Trim();
                                    if (text4 == "EXCELBANK12")
                                    {
                                        text = "dbo.SP_IMPORT_BANKSTMT_CHINABANK";
                                    }
                                    else if (text4 == "COLET")
                                    {
                                        text = "dbo.SP_IMPORT_BANKSTMT_CHINABANK";
                                    }
                                    else
                                    {
                                        loLdcommon.gcErrormessage = "Unsupported Filetype check bank code :" + tcBankcode.Trim();
                                    }
                                    break;
                                }
                            // Every file type under RCBCSAVINGS, listed or not, reaches the same
                            // RCBC routine. This is the same routine the RCBC code uses.
                            case "RCBCSAVINGS":
                                {
                                    string text4 = tcFiletype.Trim();
                                    if (text4 == "REGULAR")
                                    {
                                        text = "dbo.SP_IMPORT_BANKSTMT_RCBC";
                                    }
                                    else if (text4 == "BPI-68")
                                    {
                                        text = "dbo.SP_IMPORT_BANKSTMT_RCBC";
                                    }
                                    else if (text4 == "BPI-69")
                                    {
                                        text = "dbo.SP_IMPORT_BANKSTMT_RCBC";
                                    }
                                    else if (text4 == "BPI-93")
                                    {
                                        text = "dbo.SP_IMPORT_BANKSTMT_RCBC";
                                    }
                                    else
                                    {
                                        text = "dbo.SP_IMPORT_BANKSTMT_RCBC";
                                    }
                                    break;
                                }
                            case "DEUTSCHE":
                                text = "dbo.SP_IMPORT_BANKSTMT_DEUTSCHE";
                                break;
                            case "AUB":
                                text = "dbo.SP_IMPORT_BANKSTMT_AUB";
                                break;
                            case "VETERANS":
                                text = "dbo.SP_IMPORT_BANKSTMT_VETERANS";
                                break;
                            case "PREBANKMAKATI":
                                {
                                    string text4 = tcFiletype.Trim();
                                    if (text4 == "EXCELBANK8")
                                    {
                                        text = "dbo.SP_IMPORT_BANKSTMT_PREBANKMAKATI";
                                    }
                                    else if (text4 == "COLET")
                                    {
                                        text = "dbo.SP_IMPORT_BANKSTMT_PREBANKMAKATI";
                                    }
                                    else
                                    {
                                        loLdcommon.gcErrormessage = "Unsupported Filetype check bank code :" + tcBankcode.Trim();
                                    }
                                    break;
                                }
                            // MBTC picks between two routines by file type. Unlike MBTC, METROBANK
                            // maps every file type to one routine.
                            case "MBTC":
                                {
                                    string text4 = tcFiletype.Trim();
                                    if (text4 == "EXCELBANK3")
                                    {
                                        text = "dbo.SP_IMPORT_BANKSTMT_MBTC3";
                                    }
                                    else if (text4 == "COLET")
                                    {
                                        text = "dbo.SP_IMPORT_BANKSTMT_MBTC";
                                    }
                                    else
                                    {
                                        loLdcommon.gcErrormessage = "Unsupported Filetype check bank code :" + tcBankcode.Trim();
                                    }
                                    break;
                                }
                            // Both branches under METROBANK assign the same routine, so the file
                            // type does not change the outcome.
                            case "METROBANK":
                                {
                                    string text4 = tcFiletype.Trim();
                                    if (text4 == "EXCELBANK3")
                                    {
                                        text = "dbo.SP_IMPORT_BANKSTMT_METROBANK";
                                    }
                                    else
                                    {
                                        text = "dbo.SP_IMPORT_BANKSTMT_METROBANK";
                                    }
                                    break;
                                }
                            case "LANDBANK":
                                {
                                    string text4 = tcFiletype.Trim();
                                    if (text4 == "COLET")
                                    {
                                        text = "dbo.SP_IMPORT_BANKSTMT_LANDBANK";
                                    }
                                    else if (text4 == "REGULAR")
                                    {
                                        text = "dbo.SP_IMPORT_BANKSTMT_LANDBANK";
                                    }
                                    else
                                    {
                                        loLdcommon.gcErrormessage = "Unsupported Filetype check bank code :" + tcBankcode.Trim();
                                    }
                                    break;
                                }
                            case "PHILPOST":
                                text = "dbo.SP_IMPORT_BANKSTMT_PHILPOST";
                                break;
                            // Both branches under UCPB assign the same routine, so the file type
                            // does not change the outcome.
                            case "UCPB":
                                {
                                    string text4 = tcFiletype.Trim();
                                    if (text4 == "EXCELBANK")
                                    {
                                        text = "dbo.SP_IMPORT_BANKSTMT_UCPB";
                                    }
                                    else
                                    {
                                        text = "dbo.SP_IMPORT_BANKSTMT_UCPB";
                                    }
                                    break;
                                }
                            case "ROBINSON":
                                text = "dbo.SP_IMPORT_BANKSTMT_ROBINSON";
                                break;
                            case "ROBINSON1":
                                text = "dbo.SP_IMPORT_BANKSTMT_ROBINSON1";
                                break;
                            // ROBINSON2 shares the ROBINSON1 routine.
                            case "ROBINSON2":
                                text = "dbo.SP_IMPORT_BANKSTMT_ROBINSON1";
                                break;
                            // An unmatched file type under RIZBANK sets an error message and
                            // leaves the routine name empty.
                            case "RIZBANK":
                                {
                                    string text4 = tcFiletype.Trim();
                                    if (text4 == "COLET")
                                    {
                                        text = "dbo.SP_IMPORT_BANKSTMT_RIZBANK";
                                    }
                                    else if (text4 == "REGULAR")
                                    {
                                        text = "dbo.SP_IMPORT_BANKSTMT_RIZBANK";
                                    }
                                    else
                                    {
                                        loLdcommon.gcErrormessage = "Unsupported Filetype check bank code :" + tcBankcode.Trim();
                                    }
                                    break;
                                }
                            case "ALLBANK":
                                text = "dbo.SP_IMPORT_BANKSTMT_ALLBANK";
                                break;
                            // UNIONBANK2 uses the same routine as UNIONBANK. Only the flag
                            // differs: it is 0 for EXCELBANK8 and 1 for every other file type.
                            case "UNIONBANK2":
                                {
                                    string text4 = tcFiletype.Trim();
                                    if (text4 == "EXCELBANK8")
                                    {
                                        text = "dbo.SP_IMPORT_BANKSTMT_UNIONBK";
                                    }
                                    else
                                    {
                                        text = "dbo.SP_IMPORT_BANKSTMT_UNIONBK";
                                        flag = 1;
                                    }
                                    break;
                                }
                            // This is the only message in the switch that begins with "No". The
                            // prefix test below matches that wording.
                            default:
                                loLdcommon.gcErrormessage = string.Concat(new string[]
                                {
                                    "No bank interface assigned to ",
                                    tcBankcode.Trim(),
                                    ". Bank record reconciliation not supported."
                                });
                                break;
                        }
                        // This stops when no routine was chosen, or when gcErrormessage starts
                        // with "No". The Length guard keeps Substring from throwing
                        // on a message shorter than two characters. Text already in the message
                        // before this call also counts toward the test.
                        if (string.IsNullOrEmpty(text) || (loLdcommon.gcErrormessage.Length >= 2 && loLdcommon.gcErrormessage.Substring(0, 2) == "No"))
                        {
                            if (loLdcommon.gcConn.State == ConnectionState.Open)
                            {
                                loLdcommon.gcConn.Close();
                            }
                            result = null;
                        }
                        else
                        {
                            // These placeholders are replaced by the out arguments of
                            // CopyFiletoServer.
                            DataTable dataTable = new DataTable();
                            DataTable dataTable2 = new DataTable();
                            DataSet dataSet = new DataSet();
                            // Along with the chosen routine name and flag, the literal "1" is
                            // passed, and both dates and names are passed through unchanged. A
                            // false return means the copy or import failed. CopyFiletoServer is
                            // expected to have written the reason to gcErrormessage.
                            if (CopyFiletoServer(tcLdbankcode, tcFilename, tcBankacctnumber, text, loLdcommon, out dataTable, out dataTable2, flag, tdValuedate, tcOrignalfilename, "1", tcIgnoreCMS) == !true)
                            {
                                if (loLdcommon.gcConn.State == ConnectionState.Open)
                                {
                                    loLdcommon.gcConn.Close();
                                }
                                result = null;
                            }
                            else
                            {
                                // The table order is part of the result. Tables[0] is the first
                                // out table and Tables[1] the second, and callers index them by
                                // position.
                                dataSet.Tables.Add(dataTable);
                                dataSet.Tables.Add(dataTable2);
                                if (loLdcommon.gcConn.State == ConnectionState.Open)
                                {
                                    loLdcommon.gcConn.Close();
                                }
                                result = dataSet;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // This stays 0 when the stack trace has no line marker. It also stays 0 when the
                // marker is found only at index 0.
                int num2 = 0;
                if (Regex.IsMatch(ex.StackTrace, "ライン"))
                {
                    if (Regex.Match(ex.StackTrace, "ライン").Index > 0)
                    {
                        // The number is read from the text that starts six characters past the
                        // marker's position. Only the leading integer there is parsed; if there
                        // is none, the value stays 0.
                        int.TryParse(Regex.Match(ex.StackTrace.Substring(ex.StackTrace.IndexOf("ライン", 0) + 6), "^\\s*-?\\d+").Value, out num2);
                    }
                }
                // The message combines the exception text, this method's name and the parsed line
                // number. Example: "Bankstmtimpo-<message>", a newline, then
                // "MethodName:Bankstmtimpo Line Number 0".
                loLdcommon.gcErrormessage = string.Concat(new object[]
                {
                    "Bankstmtimpo-",
                    ex.Message,
                    Environment.NewLine,
                    "MethodName:",
                    MethodBase.GetCurrentMethod().Name,
                    " Line Number ",
                    num2
                });
                // The connection is closed before logging, so WriteToErrorLog runs with gcConn
                // closed.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // The user id and the login IP address are joined with no separator into a single
                // log field.
                loLdcommon.WriteToErrorLog("ALDERIA SERVER SIDE ERROR", ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, string.Empty);
                result = null;
            }
            return result;
        }
    }
}
