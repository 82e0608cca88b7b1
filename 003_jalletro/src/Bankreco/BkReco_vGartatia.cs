/*
 * Imports a bank statement file for reconciliation. Cmstmtimpo first requires the shared
 * connection in loLdcommon.gcConn to be open and a 64-bit process on a 64-bit OS, then checks the
 * file path. It then maps the bank code and file type to a script name and passes that name to
 * CopyFiletoServer, whose two output tables are returned together in a DataSet. Every exit after
 * the first check closes the shared connection if it is open. On each failure the result is null
 * and the reason is in loLdcommon.gcErrormessage, so callers must read that field whenever they
 * get null.
 */
using System;
using System.Linq.Expressions;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using System.Reflection;
using System.IO;
using Oracle.ManagedDataAccess.Client;
using System.Net.Mail;

namespace Bankreco
{
    public partial class bkreco
    {
        /// <summary>
        /// Returns null on any failure, with the reason in loLdcommon.gcErrormessage; on success it
        /// returns a DataSet whose first table is the template table and whose second is the
        /// flat-file table. The connection is left closed on every exit except the first check.
        /// </summary>
        public DataSet Cmstmtimpo(string tcLdbankcode, DateTime tdValuedate, string tcBankcode, string tcFilename, string tcBankacctnumber, string tcFiletype, Ldcommon.ldclasslibrary loLdcommon, string tcOrignalfilename)
        {

            // Created up front but filled only on the success path; the failure paths return null
            // rather than this empty DataSet.
            var loResultset = new DataSet();
            string tcScript = string.Empty;
            // Stays 0 unless bank 0014 is paired with file type "cav" or "bol", which set it to 1;
            // it is passed to CopyFiletoServer unchanged.
            int tnFileFormat = 0;
            // Never assigned in this method, so the error log call in the catch block always
            // receives an empty string for it.
            string tcBankformat = string.Empty;

            try
            {
                //Check connection
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    // Uses += where the other checks use =, so any text already in gcErrormessage
                    // is kept in front of this message. There is no Close here because the
                    // connection is not open.
                    loLdcommon.gcErrormessage += loLdcommon.GetErrormessages.GetErrorMsg("00042", loLdcommon.gcConn);
                    return null;
                }
 
                // Only a 32-bit process on a 64-bit OS is rejected; on a 32-bit OS this whole
                // check is skipped and the import goes on.
                if (Environment.Is64BitOperatingSystem)
                {
                    if (!Environment.Is64BitProcess)
                    {
                        loLdcommon.gcErrormessage = loLdcommon.GetErrormessages.GetErrorMsg("00264", loLdcommon.gcConn);
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                            loLdcommon.gcConn.Close();
                        return null;
                    }
                }

                //Generic validations

                if (string.IsNullOrEmpty(tcFilename))
                {
                    // Catches null and "". A name made only of spaces passes this test and is then
                    // caught by File.Exists, which returns false for it.
                    loLdcommon.gcErrormessage = loLdcommon.GetErrormessages.GetErrorMsg("01797", loLdcommon.gcConn);
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                        loLdcommon.gcConn.Close();
                    return null;
                }
                if (!File.Exists(tcFilename))
                {
                    // The full path is placed between the texts of two message codes, so the user
                    // sees which file was not found.
                    loLdcommon.gcErrormessage = loLdcommon.GetErrormessages.GetErrorMsg("00963", loLdcommon.gcConn) + tcFilename + loLdcommon.GetErrormessages.GetErrorMsg("01800", loLdcommon.gcConn); 
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                        loLdcommon.gcConn.Close();
                    return null;
                }

                // The bank code is matched exactly and is not trimmed, so "0001 " goes to the
                // default branch. The file type is trimmed but case still counts, so "S" for bank
                // 0001 is not taken as "s". Several pairs share one script; for example
                // "cmstmtimpounionbank" serves 0001/u, 0006/i, 0008/i, 0009/canm, 0010/u, 0022/a
                // and any type for 0024 other than "cav".
                switch (tcBankcode)
                {
                    case "0001":
                        // Trim is called on tcFiletype here and in the other nested switches, so a
                        // null file type throws and ends in the catch block. Banks with a single
                        // script, such as 0002, never read the file type.
                        switch (tcFiletype.Trim())
                        {
                            case "s":
                                tcScript = "cmstmtimpostandchart";
                                break;
                            case "u":
                                tcScript = "cmstmtimpounionbank";
                                break;
                            default:
                                // An unknown file type only sets the message and leaves tcScript
                                // empty. Whether the import stops is decided later, at the "99"
                                // prefix test.
                                loLdcommon.gcErrormessage = loLdcommon.GetErrormessages.GetErrorMsg("00798", loLdcommon.gcConn) + tcBankcode.Trim();
                                break;
                        }
                        break;
                    case "0002":
                        tcScript = "cmstmtimpoallahabad";
                        break;
                    case "0003":
                        switch (tcFiletype.Trim())
                        {
                            case "i":
                                tcScript = "cmstmtimpoicici";
                                break;
                            case "cav":
                                tcScript = "cmstmtimpocav";
                                break;
                            case "canm":
                                tcScript = "cmstmtimpocanbysheet";
                                break;
                            case "a":
                                tcScript = "cmstmtimpotwoheading";
                                break;
                            default:
                                loLdcommon.gcErrormessage = loLdcommon.GetErrormessages.GetErrorMsg("00798", loLdcommon.gcConn) + tcBankcode.Trim();
                                break;
                        }
                        break;
                    case "0004":
                        tcScript = "cmstmtimpoboi";
                        break;
                    case "0005":
                        switch (tcFiletype.Trim())
                        {
                            case "ch":
                                tcScript = "cmstmtimpocb";
                                break;
                            case "i":
                                tcScript = "cmstmtimpoicic";
                                break;
                            default:
                                loLdcommon.gcErrormessage = loLdcommon.GetErrormessages.GetErrorMsg("00798", loLdcommon.gcConn) + tcBankcode.Trim();
                                break;
                        }
                        break;
                    case "0006":
                        switch (tcFiletype.Trim())
                        {
                            case "vai":
                                tcScript = "cmstmtimpocen";
                                break;
                            case "i":
                                tcScript = "cmstmtimpounionbank";
                                break;
                            default:
                                loLdcommon.gcErrormessage = loLdcommon.GetErrormessages.GetErrorMsg("00798", loLdcommon.gcConn) + tcBankcode.Trim();
                                break;
                        }
                        break;
                    case "0007":
                        tcScript = "cmstmtimpocen";
                        break;
                    case "0008":
                        switch (tcFiletype.Trim())
                        {
                            case "a":
                                tcScript = "cmstmtimpopartitionsall";
                                break;
                            case "i":
                                tcScript = "cmstmtimpounionbank";
                                break;
                            default:
                                loLdcommon.gcErrormessage = loLdcommon.GetErrormessages.GetErrorMsg("00798", loLdcommon.gcConn) + tcBankcode.Trim();
                                break;
                        }
                        break;
                    case "0009":
                        switch (tcFiletype.Trim())
                        {
                            case "a":
                                tcScript = "cmstmtimpoicic";
                                break;
                            case "canm":
                                tcScript = "cmstmtimpounionbank";
                                break;
                            default:
                                loLdcommon.gcErrormessage = loLdcommon.GetErrormessages.GetErrorMsg("00798", loLdcommon.gcConn) + tcBankcode.Trim();
                                break;
                        }
                        break;
                    case "0010":
                        switch (tcFiletype.Trim())
                        {
                            case "a":
                                tcScript = "cmstmtimpoidbi";
                                break;
                            case "u":
                                tcScript = "cmstmtimpounionbank";
                                break;
                            default:
                                loLdcommon.gcErrormessage = loLdcommon.GetErrormessages.GetErrorMsg("00798", loLdcommon.gcConn) + tcBankcode.Trim();
                                break;
                        }
                        break;
                    case "0011":
                        tcScript = "cmstmtimpocb";
                        break;
                    case "0012":
                        switch (tcFiletype.Trim())
                        {
                            case "u":
                                tcScript = "cmstmtimpoindian";
                                break;
                            case "canm":
                                tcScript = "cmstmtimpocanbysheet";
                                break;
                            default:
                                loLdcommon.gcErrormessage = loLdcommon.GetErrormessages.GetErrorMsg("00798", loLdcommon.gcConn) + tcBankcode.Trim();
                                break;
                        }
                        break;
                    case "0013":
                        tcScript = "cmstmtimpoiib";
                        break;
                    case "0014":
                        switch (tcFiletype.Trim())
                        {
                            case "h":
                                tcScript = "cmstmtimpotwoheading";
                                break;
                            case "cav":
                                tcScript = "cmstmtimpocav";
                                // One of only two places, with the "bol" case below, that change
                                // the file format passed to CopyFiletoServer. The other routes for
                                // 0014 ("h", "i", "a") keep the value 0.
                                tnFileFormat = 1;
                                break;
                            case "bol":
                                tcScript = "cmstmtimpoboi";
                                tnFileFormat = 1;
                                break;
                            case "i":
                                tcScript = "cmstmtimpoicici";
                                break;
                            case "a":
                                tcScript = "cmstmtimpoiib";
                                break;
                            default:
                                loLdcommon.gcErrormessage = loLdcommon.GetErrormessages.GetErrorMsg("00798", loLdcommon.gcConn) + tcBankcode.Trim();
                                break;
                        }
                        break;
                    case "0015":
                        switch (tcFiletype.Trim())
                        {
                            case "cav":
                                tcScript = "cmstmtimpocav";
                                break;
                            case "n":
                                tcScript = "cmstmtimpoboi";
                                break;
                            case "h":
                                tcScript = "cmstmtimpoiib";
                                break;
                            case "canm":
                                tcScript = "cmstmtimpocanbysheet";
                                break;
                            default:
                                loLdcommon.gcErrormessage = loLdcommon.GetErrormessages.GetErrorMsg("00798", loLdcommon.gcConn) + tcBankcode.Trim();
                                break;
                        }
                        break;
                    case "0016":
                        switch (tcFiletype.Trim())
                        {
                            case "iob":
                                tcScript = "cmstmtimpoiob";
                                break;
                            case "cav":
                                tcScript = "cmstmtimpocav";
                                break;
                            case "canm":
                                tcScript = "cmstmtimpocanbysheet";
                                break;
                            default:
                                loLdcommon.gcErrormessage = loLdcommon.GetErrormessages.GetErrorMsg("00798", loLdcommon.gcConn) + tcBankcode.Trim();
                                break;
                        }
                        break;
                    case "0017":
                        switch (tcFiletype.Trim())
                        {
                            case "b":
                                tcScript = "cmstmtimpoequitas";
                                break;
                            default:
                                loLdcommon.gcErrormessage = loLdcommon.GetErrormessages.GetErrorMsg("00798", loLdcommon.gcConn) + tcBankcode.Trim();
                                break;
                        }
                        break;
                    case "0018":
                        switch (tcFiletype.Trim())
                        {
                            case "pnb":
                                tcScript = "cmstmtimpoPNBnew";
                                break;
                            case "ssl":
                                tcScript = "cmstmtimposebtsb";
                                break;
                            // For bank 0018, any file type other than "pnb" or "ssl", including an
                            // empty one, falls back to "cmstmtimpopnb" instead of raising an
                            // error.
                            default:
                                tcScript = "cmstmtimpopnb";
                                break;
                        }
                        break;
                    case "0019":
                        tcScript = "cmstmtimpocommon";
                        break;
                    case "0020":
                        tcScript = "cmstmtimpoVI";
                        break;
                    case "0021":
                        tcScript = "cmstmtimpoyes";
                        break;
                    case "0022":
                        switch (tcFiletype.Trim())
                        {
                            case "a":
                                tcScript = "cmstmtimpounionbank";
                                break;
                            case "h":
                                tcScript = "cmstmtimpotwoheading";
                                break;
                            default:
                                loLdcommon.gcErrormessage = loLdcommon.GetErrormessages.GetErrorMsg("00798", loLdcommon.gcConn) + tcBankcode.Trim();
                                break;
                        }
                        break;
                    case "0023":
                        switch (tcFiletype.Trim())
                        {
                            case "y":
                                tcScript = "cmstmtimpocsb";
                                break;
                            case "a":
                                tcScript = "cmstmtimpotwoheading";
                                break;
                            default:
                                loLdcommon.gcErrormessage = loLdcommon.GetErrormessages.GetErrorMsg("00798", loLdcommon.gcConn) + tcBankcode.Trim();
                                break;
                        }
                        break;
                    case "0024":
                        switch (tcFiletype.Trim())
                        {
                            case "cav":
                                tcScript = "cmstmtimpokvb";
                                break;
                            default:
                                // For bank 0024, every file type except "cav" falls back to the
                                // union bank script, so this bank never gets the
                                // unsupported-file-type message.
                                tcScript = "cmstmtimpounionbank";
                                break;
                        }
                        break;
                    case "0025":
                        switch (tcFiletype.Trim())
                        {
                            case "canm":
                                tcScript = "cmstmtimpomashreq";
                                break;
                            case "msg":
                                tcScript = "cmstmtimpomt940scb";
                                break;
                            default:
                                loLdcommon.gcErrormessage = loLdcommon.GetErrormessages.GetErrorMsg("00798", loLdcommon.gcConn) + tcBankcode.Trim();
                                break;
                        }
                        break;
                    case "0026":
                        tcScript = "cmstmtimpocbi";
                        break;
                    case "0027":
                        switch (tcFiletype.Trim())
                        {
                            case "smt":
                                tcScript = "cmstmtimpoupmonth";
                                break;
                            default:
                                // Bank 0027 uses "cmstmtimpoauto" for every type except "smt",
                                // which is the same script that bank 0032 always uses.
                                tcScript = "cmstmtimpoauto";
                                break;
                        }
                        break;
                    case "0028":
                        tcScript = "cmstmtimpoicich";
                        break;
                    case "0029":
                        tcScript = "cmstmtimpohdfccex";
                        break;
                    case "0030":
                        tcScript = "cmstmtimporaklandesbank";
                        break;
                    case "0031":
                        tcScript = "cmstmtimposwiss";
                        break;
                    case "0032":
                        tcScript = "cmstmtimpoauto";
                        break;
                    default:

                        // An unknown bank code gets its own message, made of two message texts
                        // around the trimmed code. tcScript stays empty, as in the file-type
                        // defaults.
                        loLdcommon.gcErrormessage = loLdcommon.GetErrormessages.GetErrorMsg("02105", loLdcommon.gcConn) + tcBankcode.Trim() + loLdcommon.GetErrormessages.GetErrorMsg("02106", loLdcommon.gcConn);
                        break;
                }

                // Only a message whose first two characters are "99" stops the import here; any
                // other text, or a message shorter than two characters, lets it go on to
                // CopyFiletoServer even when tcScript is still empty. The length test keeps
                // Substring from throwing on a one-character message. gcErrormessage is not
                // cleared anywhere in this method, so text left from earlier work takes part in
                // this test.
                if (loLdcommon.gcErrormessage.Length >= 2)
                {
                    if (loLdcommon.gcErrormessage.Substring(0, 2) == "99")
                    {
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                            loLdcommon.gcConn.Close();
                        return null;
                    }
                }

                DataTable loTemplatedatatable;
                DataTable loFlatfiledatatable;

                // CopyFiletoServer receives the chosen script name, the file format flag, the
                // value date and the original file name, plus two empty strings. Its bool result
                // decides between returning null and building the result, and it fills both output
                // tables.
                bool llresult = CopyFiletoServer(tcLdbankcode, tcFilename, tcBankacctnumber, tcScript, loLdcommon, out loTemplatedatatable,
                         out loFlatfiledatatable, tnFileFormat, tdValuedate, tcOrignalfilename, "", "");

                // On failure this method adds no message of its own, so whatever CopyFiletoServer
                // put in gcErrormessage is what the caller sees.
                if (!llresult)
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                        loLdcommon.gcConn.Close();

                    return null;
                }

                // The order of adding sets the table index callers rely on: the template table is
                // Tables[0] and the flat-file table is Tables[1].
                loResultset.Tables.Add(loTemplatedatatable);
                loResultset.Tables.Add(loFlatfiledatatable);

                // The connection is closed before the DataSet is returned, so a caller that needs
                // the connection again must reopen it.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                    loLdcommon.gcConn.Close();

                return loResultset;
            }
            catch (Exception ex)
            {
                // SaveRow starts at 0. It changes only if the stack trace matches the ":row "
                // pattern and the match also starts past index 0; in that case the text that
                // follows is converted to the number shown in the message.
                int SaveRow = 000;
                if (Regex.IsMatch(ex.StackTrace, "^.*(?<=:row )(.*)$"))
                {
                    if (Regex.Match(ex.StackTrace, "^.*(?<=:row )(.*)$").Index > 0)
                        SaveRow = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf(":row", 0) + 6));
                }

                // Replaces the whole message, dropping anything gathered earlier. For example, a
                // NullReferenceException gives "Error : <exception message>", a new line, and then
                // "--Cmstmtimpo, row 0" when SaveRow was not changed.
                loLdcommon.gcErrormessage = "Error : " + ex.Message + System.Environment.NewLine +
                                                "--" + MethodBase.GetCurrentMethod().Name + ", row " + SaveRow;

                // The connection is closed before logging, so WriteToErrorLog runs with it closed
                // whatever state the exception left it in.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                    loLdcommon.gcConn.Close();

                // The log entry gets the stack trace, the message built above, the firm number,
                // the user id joined directly to the login IP address with no separator, and
                // tcBankformat, which is empty at this point.
                loLdcommon.WriteToErrorLog("Imposcript", ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber,
                                            loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, tcBankformat);

                // A null result is the only failure signal on every path, so callers must read
                // gcErrormessage for the reason.
                return null;
            }
        }
    }
}
