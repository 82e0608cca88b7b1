/*
 * Imports a bank statement file for one account. It first checks the shared connection, the
 * process bitness and the file. It then maps the bank code, and for many banks the trimmed file
 * type as well, to the name of a database import routine. That name and a file-format flag go to
 * CopyFiletoServer, which fills a template table and a flat-file table through out parameters. On
 * success the two tables are returned in a new DataSet, and on any failure the result is null with
 * the reason left in loLdcommon.gcErrormessage. Every exit closes loLdcommon.gcConn if it is open,
 * and exceptions are logged through WriteToErrorLog before returning null.
 */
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
        /// Only tcBankcode, tcFiletype and tcFilename are examined here. tcLdbankcode,
        /// tcBankacctnumber, tdValuedate, tcOrignalfilename and tcIgnoreCMS are passed to
        /// CopyFiletoServer unchanged, along with tcFilename. The caller must open
        /// loLdcommon.gcConn before calling, and the method never leaves it open when it returns.
        /// </summary>
        public DataSet Bankstmtimpo(string tcLdbankcode, DateTime tdValuedate, string tcBankcode, string tcFilename, string tcBankacctnumber, string tcFiletype, ldclasslibrary loLdcommon, string tcOrignalfilename, string tcIgnoreCMS)
        {
            // Each branch assigns result and falls through to the single return at the end, so no
            // branch returns early.
            DataSet result;
            try
            {
                // The connection state is read once at the top, and this method never opens the
                // connection itself. A closed or broken connection ends the call at once.
                ConnectionState connectionState = loLdcommon.gcConn.State;
                if (connectionState != ConnectionState.Open)
                {
                    // This branch appends with += while the others replace the message with =, so
                    // any text already in gcErrormessage stays in front of this one. The
                    // connection is not closed here because it is not open.
                    loLdcommon.gcErrormessage += "Failure in establishing database connection";
                    result = null;
                }
                else
                {
                    // This is true only for a 32-bit process on a 64-bit operating system. On a
                    // 32-bit operating system the check passes, and the import goes on.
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
                        // Null and empty names stop here, before File.Exists is reached. A name
                        // made only of spaces passes this test but then fails the File.Exists
                        // check below, because File.Exists returns false for such a path.
                        loLdcommon.gcErrormessage = "Invalid Filename";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        result = null;
                    }
                    else if (File.Exists(tcFilename) == !true)
                    {
                        // File.Exists also returns false for invalid paths and for files the
                        // process cannot reach. All of those cases give this message, which
                        // includes the full tcFilename as passed.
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
                        // lnFileformat is passed to CopyFiletoServer unchanged. Only PNB with EXCELBANK3,
                        // EXCELBANK1 or EXCELBANK5, and UNIONBANK2 with any file type other than
                        // EXCELBANK8, set it to 1. Every other routine gets 0.
                        int lnFileformat = 0;
                        // An empty routine name is the signal that no import can run. The test
                        // after the switch depends on this starting value.
                        string lcImportprocedure = string.Empty;
                        // The bank code is matched as passed: exact, case-sensitive and untrimmed,
                        // so "PNB " with a trailing space falls to default. A null bank code also
                        // reaches default, where tcBankcode.Trim() throws and sends control to the
                        // catch block.
                        switch (tcBankcode)
                        {
                            case "RURAL":
                                {
                                    // Each case that checks the file type trims it first, so "
                                    // COLET " matches "COLET". A null tcFiletype throws on Trim
                                    // here, and the catch block then returns null with the
                                    // exception text.
                                    string lcFiletype = tcFiletype.Trim();
                                    if (lcFiletype == "BPI-119")
                                    {
                                        lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_RURALCOLE";
                                    }
                                    else if (lcFiletype == "COLET")
                                    {
                                        lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_RURALCOLE";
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
                            // UNIONBANK, CWT, CSBACASA, ANDROMEDA, NATIONWIDE, PNBREMIT, DEUTSCHE,
                            // AUB, VETERANS, PHILPOST, ROBINSON, ROBINSON1, ROBINSON2 and ALLBANK
                            // never read tcFiletype. Any file type, even null, gets their single
                            // routine with lnFileformat left at 0.
                            case "UNIONBANK":
                                lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_UNIONBK";
                                break;
                            case "BPIFOREX":
                                {
                                    string lcFiletype = tcFiletype.Trim();
                                    // BPI-199 maps to the BPIREGULAR routine, the same one the BPI
                                    // code uses. BPI-68, BPI-93 and BPI-69 map to the BPIFOREX
                                    // routine.
                                    if (lcFiletype == "BPI-199")
                                    {
                                        lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_BPIREGULAR";
                                    }
                                    else if (lcFiletype == "BPI-68")
                                    {
                                        lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_BPIFOREX";
                                    }
                                    else if (lcFiletype == "BPI-93")
                                    {
                                        lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_BPIFOREX";
                                    }
                                    else if (lcFiletype == "BPI-69")
                                    {
                                        lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_BPIFOREX";
                                    }
                                    else
                                    {
                                        // Unlike the other banks, this message includes the
                                        // trimmed file type. For example, " BPI-70 " under
                                        // BPIFOREX gives "Unsupported Filetype BPI-70 check bank
                                        // code : BPIFOREX" and no routine.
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
                                lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_CWT";
                                break;
                            case "BPI":
                                {
                                    string lcFiletype = tcFiletype.Trim();
                                    // Both accepted BPI file types, REGULAR and BPI-119, lead to
                                    // the same routine. Anything else leaves the routine name
                                    // empty and sets the unsupported message.
                                    if (lcFiletype == "REGULAR")
                                    {
                                        lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_BPIREGULAR";
                                    }
                                    else if (lcFiletype == "BPI-119")
                                    {
                                        lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_BPIREGULAR";
                                    }
                                    else
                                    {
                                        loLdcommon.gcErrormessage = "Unsupported Filetype check bank code :" + tcBankcode.Trim();
                                    }
                                    break;
                                }
                            case "BPIBOULEVARD":
                                {
                                    string lcFiletype = tcFiletype.Trim();
                                    // BPIBOULEVARD accepts EXCELBANK8 and BPI-119, and both go to
                                    // the same routine.
                                    if (lcFiletype == "EXCELBANK8")
                                    {
                                        lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_BPIBOULEVARD";
                                    }
                                    else if (lcFiletype == "BPI-119")
                                    {
                                        lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_BPIBOULEVARD";
                                    }
                                    else
                                    {
                                        loLdcommon.gcErrormessage = "Unsupported Filetype check bank code :" + tcBankcode.Trim();
                                    }
                                    break;
                                }
                            case "CSBACASA":
                                lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_CSBACASA";
                                break;
                            case "ANDROMEDA":
                                lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_ANDROMEDA";
                                break;
                            case "BPIHOMELOANS":
                                {
                                    // BPIHOMELOANS accepts COLET and BPI-69 only, and both go to
                                    // the same routine.
                                    string lcFiletype = tcFiletype.Trim();
                                    if (lcFiletype == "COLET")
                                    {
                                        lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_BPIHOMELOANS";
                                    }
                                    else if (lcFiletype == "BPI-69")
                                    {
                                        lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_BPIHOMELOANS";
                                    }
                                    else
                                    {
                                        loLdcommon.gcErrormessage = "Unsupported Filetype check bank code :" + tcBankcode.Trim();
                                    }
                                    break;
                                }
                            case "SECURITYBANK":
                                {
                                    string lcFiletype = tcFiletype.Trim();
                                    // SECURITYBANK is one of the codes where the file type picks
                                    // between two different routines. EXCELBANK8 goes to the
                                    // routine with the _1 suffix, and COLET goes to the plain one.
                                    if (lcFiletype == "EXCELBANK8")
                                    {
                                        lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_SECURITYBANK_1";
                                    }
                                    else if (lcFiletype == "COLET")
                                    {
                                        lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_SECURITYBANK";
                                    }
                                    else
                                    {
                                        loLdcommon.gcErrormessage = "Unsupported Filetype check bank code :" + tcBankcode.Trim();
                                    }
                                    break;
                                }
                            case "HONGLEONG":
                                {
                                    string lcFiletype = tcFiletype.Trim();
                                    // HONGLEONG accepts BPI-68 and BPI-69, and both go to the same
                                    // routine.
                                    if (lcFiletype == "BPI-68")
                                    {
                                        lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_HONGLEONG";
                                    }
                                    else if (lcFiletype == "BPI-69")
                                    {
                                        lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_HONGLEONG";
                                    }
                                    else
                                    {
                                        loLdcommon.gcErrormessage = "Unsupported Filetype check bank code :" + tcBankcode.Trim();
                                    }
                                    break;
                                }
                            case "NATIONWIDE":
                                lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_NATIONWIDE";
                                break;
                            case "HOMECREDIT":
                                {
                                    string lcFiletype = tcFiletype.Trim();
                                    // HOMECREDIT accepts BPI-119 and BPI-68, and both go to the
                                    // same routine.
                                    if (lcFiletype == "BPI-119")
                                    {
                                        lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_HOMECREDIT";
                                    }
                                    else if (lcFiletype == "BPI-68")
                                    {
                                        lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_HOMECREDIT";
                                    }
                                    else
                                    {
                                        loLdcommon.gcErrormessage = "Unsupported Filetype check bank code :" + tcBankcode.Trim();
                                    }
                                    break;
                                }
                            case "PNBREMIT":
                                lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_PNBREMIT";
                                break;
                            case "PNB":
                                {
                                    // Example: bank "PNB" with file type " EXCELBANK3 " trims to
                                    // "EXCELBANK3". That selects SP_IMPORT_BANKSTMT_PNB3 and sets
                                    // lnFileformat to 1. With "REGULAR", the plain PNB routine is
                                    // chosen and lnFileformat stays 0.
                                    string lcFiletype = tcFiletype.Trim();
                                    if (lcFiletype == "REGULAR")
                                    {
                                        lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_PNB";
                                    }
                                    else if (lcFiletype == "EXCELBANK3")
                                    {
                                        lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_PNB3";
                                        lnFileformat = 1;
                                    }
                                    else if (lcFiletype == "EXCELBANK1")
                                    {
                                        lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_PNB";
                                        lnFileformat = 1;
                                    }
                                    else if (lcFiletype == "EXCELBANK5")
                                    {
                                        lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_PNB";
                                        lnFileformat = 1;
                                    }
                                    else
                                    {
                                        loLdcommon.gcErrormessage = "Unsupported Filetype check bank code :" + tcBankcode.Trim();
                                    }
                                    break;
                                }
                            case "RCBC":
                                {
                                    string lcFiletype = tcFiletype.Trim();
                                    // RCBC accepts EXCELBANK12 and COLET, and both go to the same
                                    // routine.
                                    if (lcFiletype == "EXCELBANK12")
                                    {
                                        lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_RCBC";
                                    }
                                    else if (lcFiletype == "COLET")
                                    {
                                        lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_RCBC";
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
                                    string lcFiletype = tcFiletype.Trim();
                                    if (lcFiletype == "COLET")
                                    {
                                        lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_BDO";
                                    }
                                    else if (lcFiletype == "EXCELBANK1")
                                    {
                                        lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_BDOSAVE";
                                    }
                                    else if (lcFiletype == "EXCELBANK4")
                                    {
                                        lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_BDO";
                                    }
                                    else
                                    {
                                        loLdcommon.gcErrormessage = "Unsupported Filetype check bank code :" + tcBankcode.Trim();
                                    }
                                    break;
                                }
                            case "EASTWEST":
                                {
                                    string lcFiletype = tcFiletype.Trim();
                                    // EASTWEST accepts COLET, REGULAR and the bare EXCELBANK, all
                                    // with one routine. A numbered type such as EXCELBANK8 does
                                    // not match and is reported as unsupported.
                                    if (lcFiletype == "COLET")
                                    {
                                        lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_EASTWEST";
                                    }
                                    else if (lcFiletype == "REGULAR")
                                    {
                                        lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_EASTWEST";
                                    }
                                    else if (lcFiletype == "EXCELBANK")
                                    {
                                        lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_EASTWEST";
                                    }
                                    else
                                    {
                                        loLdcommon.gcErrormessage = "Unsupported Filetype check bank code :" + tcBankcode.Trim();
                                    }
                                    break;
                                }
                            case "CHINABANK":
                                {
                                    string lcFiletype = tcFiletype.Trim();
                                    // CHINABANK accepts EXCELBANK12 and COLET, and both go to one
                                    // routine.
                                    if (lcFiletype == "EXCELBANK12")
                                    {
                                        lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_CHINABANK";
                                    }
                                    else if (lcFiletype == "COLET")
                                    {
                                        lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_CHINABANK";
                                    }
                                    else
                                    {
                                        loLdcommon.gcErrormessage = "Unsupported Filetype check bank code :" + tcBankcode.Trim();
                                    }
                                    break;
                                }
                            case "RCBCSAVINGS":
                                {
                                    string lcFiletype = tcFiletype.Trim();
                                    // Every branch here, the else included, picks the RCBC
                                    // routine. RCBCSAVINGS therefore accepts any non-null file
                                    // type and never sets an error message, and it shares its
                                    // routine with the RCBC code.
                                    if (lcFiletype == "REGULAR")
                                    {
                                        lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_RCBC";
                                    }
                                    else if (lcFiletype == "BPI-68")
                                    {
                                        lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_RCBC";
                                    }
                                    else if (lcFiletype == "BPI-69")
                                    {
                                        lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_RCBC";
                                    }
                                    else if (lcFiletype == "BPI-93")
                                    {
                                        lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_RCBC";
                                    }
                                    else
                                    {
                                        lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_RCBC";
                                    }
                                    break;
                                }
                            case "DEUTSCHE":
                                lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_DEUTSCHE";
                                break;
                            case "AUB":
                                lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_AUB";
                                break;
                            case "VETERANS":
                                lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_VETERANS";
                                break;
                            case "PREBANKMAKATI":
                                {
                                    string lcFiletype = tcFiletype.Trim();
                                    // PREBANKMAKATI accepts EXCELBANK8 and COLET, and both go to
                                    // one routine.
                                    if (lcFiletype == "EXCELBANK8")
                                    {
                                        lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_PREBANKMAKATI";
                                    }
                                    else if (lcFiletype == "COLET")
                                    {
                                        lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_PREBANKMAKATI";
                                    }
                                    else
                                    {
                                        loLdcommon.gcErrormessage = "Unsupported Filetype check bank code :" + tcBankcode.Trim();
                                    }
                                    break;
                                }
                            case "MBTC":
                                {
                                    string lcFiletype = tcFiletype.Trim();
                                    // MBTC chooses between two routines: EXCELBANK3 goes to the
                                    // MBTC3 routine and COLET goes to the plain MBTC routine.
                                    if (lcFiletype == "EXCELBANK3")
                                    {
                                        lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_MBTC3";
                                    }
                                    else if (lcFiletype == "COLET")
                                    {
                                        lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_MBTC";
                                    }
                                    else
                                    {
                                        loLdcommon.gcErrormessage = "Unsupported Filetype check bank code :" + tcBankcode.Trim();
                                    }
                                    break;
                                }
                            case "METROBANK":
                                {
                                    string lcFiletype = tcFiletype.Trim();
                                    // Both branches pick the same routine, so METROBANK accepts
                                    // any file type. tcFiletype is still trimmed first, so a null
                                    // value throws here.
                                    if (lcFiletype == "EXCELBANK3")
                                    {
                                        lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_METROBANK";
                                    }
                                    else
                                    {
                                        lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_METROBANK";
                                    }
                                    break;
                                }
                            case "LANDBANK":
                                {
                                    string lcFiletype = tcFiletype.Trim();
                                    // LANDBANK accepts COLET and REGULAR, and both go to one
                                    // routine.
                                    if (lcFiletype == "COLET")
                                    {
                                        lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_LANDBANK";
                                    }
                                    else if (lcFiletype == "REGULAR")
                                    {
                                        lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_LANDBANK";
                                    }
                                    else
                                    {
                                        loLdcommon.gcErrormessage = "Unsupported Filetype check bank code :" + tcBankcode.Trim();
                                    }
                                    break;
                                }
                            case "PHILPOST":
                                lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_PHILPOST";
                                break;
                            case "UCPB":
                                {
                                    string lcFiletype = tcFiletype.Trim();
                                    // UCPB behaves like METROBANK: both branches choose one
                                    // routine, so any non-null file type is accepted.
                                    if (lcFiletype == "EXCELBANK")
                                    {
                                        lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_UCPB";
                                    }
                                    else
                                    {
                                        lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_UCPB";
                                    }
                                    break;
                                }
                            case "ROBINSON":
                                lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_ROBINSON";
                                break;
                            // ROBINSON1 and ROBINSON2 share one routine, while ROBINSON has its
                            // own.
                            case "ROBINSON1":
                                lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_ROBINSON1";
                                break;
                            case "ROBINSON2":
                                lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_ROBINSON1";
                                break;
                            // An unmatched file type under RIZBANK sets an error message and
                            // leaves the routine name empty.
                            case "RIZBANK":
                                {
                                    string lcFiletype = tcFiletype.Trim();
                                    // RIZBANK accepts COLET and REGULAR, and both go to one
                                    // routine.
                                    if (lcFiletype == "COLET")
                                    {
                                        lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_RIZBANK";
                                    }
                                    else if (lcFiletype == "REGULAR")
                                    {
                                        lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_RIZBANK";
                                    }
                                    else
                                    {
                                        loLdcommon.gcErrormessage = "Unsupported Filetype check bank code :" + tcBankcode.Trim();
                                    }
                                    break;
                                }
                            case "ALLBANK":
                                lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_ALLBANK";
                                break;
                            // UNIONBANK2 uses the same routine as UNIONBANK. Only lnFileformat
                            // differs: it is 0 for EXCELBANK8 and 1 for every other file type.
                            case "UNIONBANK2":
                                {
                                    string lcFiletype = tcFiletype.Trim();
                                    // The routine name is the same on both branches, so the file
                                    // type only sets the lnFileformat flag.
                                    if (lcFiletype == "EXCELBANK8")
                                    {
                                        lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_UNIONBK";
                                    }
                                    else
                                    {
                                        lcImportprocedure = "dbo.SP_IMPORT_BANKSTMT_UNIONBK";
                                        lnFileformat = 1;
                                    }
                                    break;
                                }
                            // This is the only message in the switch that begins with "No". The
                            // prefix test below matches that wording.
                            default:
                                // This replaces any earlier text in gcErrormessage instead of
                                // appending. The message then starts with "No", so the test after
                                // the switch is certain to stop the call.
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
                        if (string.IsNullOrEmpty(lcImportprocedure) || (loLdcommon.gcErrormessage.Length >= 2 && loLdcommon.gcErrormessage.Substring(0, 2) == "No"))
                        {
                            // This path closes the connection and returns null. gcErrormessage
                            // keeps whatever message the switch set, or any earlier text if none
                            // was set.
                            if (loLdcommon.gcConn.State == ConnectionState.Open)
                            {
                                loLdcommon.gcConn.Close();
                            }
                            result = null;
                        }
                        else
                        {
                            DataTable loTemplatedatatable = new DataTable();
                            DataTable loFlatfiledatatable = new DataTable();
                            // loResultset is filled only on success. Both failure paths below drop
                            // it and return null.
                            DataSet loResultset = new DataSet();
                            // The routine name and lnFileformat chosen above are passed here,
                            // along with a fixed "1" and the caller's values. CopyFiletoServer
                            // reports success as a bool and supplies the two tables through its
                            // out parameters. A false result ends the call with null.
                            if (CopyFiletoServer(tcLdbankcode, tcFilename, tcBankacctnumber, lcImportprocedure, loLdcommon, out loTemplatedatatable, out loFlatfiledatatable, lnFileformat, tdValuedate, tcOrignalfilename, "1", tcIgnoreCMS) == !true)
                            {
                                if (loLdcommon.gcConn.State == ConnectionState.Open)
                                {
                                    loLdcommon.gcConn.Close();
                                }
                                result = null;
                            }
                            else
                            {
                                // The template table is added first, so it is Tables[0] and the
                                // flat-file table is Tables[1]. If either table already belonged
                                // to another DataSet, Add would throw and the catch block would
                                // return null.
                                loResultset.Tables.Add(loTemplatedatatable);
                                loResultset.Tables.Add(loFlatfiledatatable);
                                // A DataTable holds its rows in memory, so closing the connection
                                // here does not empty the tables about to be returned.
                                if (loLdcommon.gcConn.State == ConnectionState.Open)
                                {
                                    loLdcommon.gcConn.Close();
                                }
                                // A non-null DataSet is returned only on this path, and it always
                                // holds exactly the two tables added above.
                                result = loResultset;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The line number stays 0 unless the stack trace holds the marker after position 0
                // and an integer follows it.
                int lnLinenumber = 0;
                // The same literal marker text is searched three times: by IsMatch, by Match for
                // its position, and by IndexOf for the substring. All three find the first
                // occurrence.
                if (Regex.IsMatch(ex.StackTrace, "ライン"))
                {
                    // An Index of 0, meaning the trace starts with the marker, is skipped and
                    // leaves 0. For example, if the text at the offset is "  42 ..." the pattern
                    // reads "  42" and lnLinenumber becomes 42. If the text starts with letters,
                    // the match is empty, TryParse fails and the value stays 0.
                    if (Regex.Match(ex.StackTrace, "ライン").Index > 0)
                    {
                        // The number is read from the text that starts six characters past the
                        // marker's position. Only the leading integer there is parsed; if there
                        // is none, the value stays 0.
                        int.TryParse(Regex.Match(ex.StackTrace.Substring(ex.StackTrace.IndexOf("ライン", 0) + 6), "^\\s*-?\\d+").Value, out lnLinenumber);
                    }
                }
                // Any earlier message is replaced. The result reads "Bankstmtimpo-", the exception
                // text, a new line, then "MethodName:" followed by the current method's name,
                // which is Bankstmtimpo, and finally " Line Number " and the parsed number, for
                // example 0.
                loLdcommon.gcErrormessage = string.Concat(new object[]
                {
                    "Bankstmtimpo-",
                    ex.Message,
                    Environment.NewLine,
                    "MethodName:",
                    MethodBase.GetCurrentMethod().Name,
                    " Line Number ",
                    lnLinenumber
                });
                // The connection is closed here as on every other exit, so an exception does not
                // leave it open.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // The log call gets a fixed heading, the raw stack trace, the message built above
                // and the firm number. It also gets the user id joined directly to the login IP
                // address with no separator, and an empty last argument. This call is outside the
                // try, so an exception it throws leaves the method.
                loLdcommon.WriteToErrorLog("ALDERIA SERVER SIDE ERROR", ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, string.Empty);
                // A caught exception looks the same to the caller as any other failure: a null
                // result, with the reason in gcErrormessage.
                result = null;
            }
            // null means failure and the reason is in gcErrormessage. Otherwise the DataSet holds
            // the template table followed by the flat-file table.
            return result;
        }
    }
}
