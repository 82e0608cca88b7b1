/*
 * Both methods pass their arguments as name-value pairs to a procedure of the same name through
 * the instance's shared gobjldcommon. Each then checks gobjldcommon.gcErrormessage and, in a
 * finally block, kills that object's session. Because of this, the session is ended after every
 * call, whether the call returns or throws. Cpdeals also reads a named output value, and in
 * mismatch mode it can hand its error back instead of throwing. DVPTrades takes a second table of
 * written files and treats the first file name as the CSV path.
 */
using System;
using System.Data;

namespace DAL
{
    /// <summary>
    /// The 25-argument Cpdeals and DVPTrades of dalClientIdModification.CpDealsOtherVersion.cs, whose deal library
    /// (Bse6a7a_Otr_cpdeals) no file holds: written as the DAL members written from their callers
    /// are, each running the stored procedure of its name on the session with the caller's values
    /// as parameters, and handing back its table, its output values and its error as that piece does.
    /// </summary>
    public partial class dalClientIdModification : DalDispose
    {
        /// <summary>
        /// Returns the first table of the procedure's result, null in mismatch mode on error.
        /// lcError is empty unless the mismatch path fills it.
        /// </summary>
        public DataTable Cpdeals(int tnDatasessionid, string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdTransactiondate, string tcTradefile, int tnTerminalfile, string tcBooktype, string tcExchangeOperation, string tcOddlotbooktypecode, string tcOddlotBooktype, int tnOddlotSettlement, string tcFilepath, out string tcClientcodeFiletoimport, Model.FormTypeName _FormTypeName, int tnNewformat, string tcExTradefile, string tcT1booktypecode, int tnT1Settlement, string tcOddlotT1booktypecode, int tnT1OddlotSettlement, int tnCPMismatch, bool lbFocalling, out string lcError, int tnClearingmethod)
        {
            try
            {
                // Set before anything else, so that lcError is empty on every normal return except
                // the mismatch-error one.
                lcError = "";
                // The second argument names tcClientcodeFiletoimport as the output to collect;
                // that name is also listed last with a null value. The form type goes as its enum
                // name, and lbFocalling goes as 1 for true and 0 for false.
                DataSet loResult = gobjldcommon.Ld_Procedure("Cpdeals", new[] { "tcClientcodeFiletoimport" },
                    "tnDatasessionid", tnDatasessionid, "tcExchangecode", tcExchangecode, "tcBooktypecode", tcBooktypecode,
                    "tnSettlement", tnSettlement, "tdTransactiondate", tdTransactiondate, "tcTradefile", tcTradefile,
                    "tnTerminalfile", tnTerminalfile, "tcBooktype", tcBooktype, "tcExchangeOperation", tcExchangeOperation,
                    "tcOddlotbooktypecode", tcOddlotbooktypecode, "tcOddlotBooktype", tcOddlotBooktype, "tnOddlotSettlement", tnOddlotSettlement,
                    "tcFilepath", tcFilepath, "tcFormname", _FormTypeName.ToString(), "tnNewformat", tnNewformat, "tcExTradefile", tcExTradefile,
                    "tcT1booktypecode", tcT1booktypecode, "tnT1Settlement", tnT1Settlement, "tcOddlotT1booktypecode", tcOddlotT1booktypecode,
                    "tnT1OddlotSettlement", tnT1OddlotSettlement, "tnCPMismatch", tnCPMismatch, "tnFocalling", lbFocalling ? 1 : 0,
                    "tnClearingmethod", tnClearingmethod, "tcClientcodeFiletoimport", null);
                // A missing or null output becomes an empty string. It is read before the error
                // check, so it is also set when the mismatch path returns null.
                tcClientcodeFiletoimport = Ldcommon.ldclasslibrary.Ld_Output<string>(loResult, "tcClientcodeFiletoimport") ?? string.Empty;
                if (ErrorHelper.HasError(gobjldcommon.gcErrormessage))
                {
                    // In mismatch mode the error is handed back for the caller to show, with no table.
                    if (tnCPMismatch == 1)
                    {
                        lcError = gobjldcommon.gcErrormessage;
                        return null;
                    }
                    // Outside mismatch mode any flagged error is thrown, and the finally block
                    // still kills the session.
                    throw new Exception(gobjldcommon.gcErrormessage);
                }
                // Assumes the result holds at least one table; that first table is the deal rows.
                return loResult.Tables[0];
            }
            finally
            {
                DBConnection.Kill(gobjldcommon);
            }
        }

        /// <summary>
        /// Returns the deal table. tblFileName and tcCSVFilePath come from the second table.
        /// tnCPMismatch is only forwarded here: unlike Cpdeals, an error always throws.
        /// </summary>
        public DataTable DVPTrades(Model.FormTypeName _FormTypeName, int tnDatasessionid, DateTime tdTransactiondate, string tcExchangeOperation, string tcExchangecode, string tcT1booktypecode, int tnT1Settlement, string tcOddlotT1booktypecode, int tnT1OddlotSettlement, string tcFoExchangecode, string tcFoBooktypecode, string tcFoBooktype, int tnFoSettlement, string tcFilepath, int tnCPMismatch, out string tcCSVFilePath, out string lcError, out DataTable tblFileName)
        {
            try
            {
                // Both are preset so that lcError stays empty and the CSV path is empty when the
                // file table has no rows.
                lcError = "";
                tcCSVFilePath = string.Empty;
                // The empty array asks for no output values, so everything comes back in the
                // result's tables.
                DataSet loResult = gobjldcommon.Ld_Procedure("DVPTrades", new string[0],
                    "tcFormname", _FormTypeName.ToString(), "tnDatasessionid", tnDatasessionid, "tdTransactiondate", tdTransactiondate,
                    "tcExchangeOperation", tcExchangeOperation, "tcExchangecode", tcExchangecode, "tcT1booktypecode", tcT1booktypecode,
                    "tnT1Settlement", tnT1Settlement, "tcOddlotT1booktypecode", tcOddlotT1booktypecode, "tnT1OddlotSettlement", tnT1OddlotSettlement,
                    "tcFoExchangecode", tcFoExchangecode, "tcFoBooktypecode", tcFoBooktypecode, "tcFoBooktype", tcFoBooktype,
                    "tnFoSettlement", tnFoSettlement, "tcFilepath", tcFilepath, "tnCPMismatch", tnCPMismatch);
                if (ErrorHelper.HasError(gobjldcommon.gcErrormessage))
                    throw new Exception(gobjldcommon.gcErrormessage);
                // Table 0 the deals, table 1 the files written (the first one's name is the CSV's path).
                tblFileName = Ldcommon.ldclasslibrary.Ld_Table(loResult, 1);
                // With no file rows the path stays empty. With rows, the first row's first column
                // is the path, for example a row holding a file name gives that name.
                if (tblFileName.Rows.Count > 0)
                    tcCSVFilePath = Convert.ToString(tblFileName.Rows[0][0]);
                return loResult.Tables[0];
            }
            finally
            {
                // Runs whether the method returns or throws, so gobjldcommon's session ends with
                // this call.
                DBConnection.Kill(gobjldcommon);
            }
        }
    }
}
