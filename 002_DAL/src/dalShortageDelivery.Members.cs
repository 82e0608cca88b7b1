/*
 * Extends dalShortageDelivery with a pledge break-up export for a transfer date. The export runs
 * through the Ldcommon session object the caller passes in, not through the class's own connection
 * fields. Its arguments go by name to a procedure of the same name.
 */
using System;
using System.Data;
using Ldcommon;

namespace DAL
{
    public partial class dalShortageDelivery
    {
        /// <summary>
        /// The pledge break-up export of a transfer date: runs the procedure of its name through
        /// the session with the caller's values and returns the rows it gives.
        /// </summary>
        public DataTable PledgebreakExport(string tcXmlFileName, ldclasslibrary loLdcommon, string tcFilePath, DateTime tdTransactiondate, int tnDirectexport,
            string tcExchangecode, string tcExchangeoperation, string tcBackend, ldclasslibrary loAldeRia, int tnAngleselection, string tcMachineIP,
            string tcBooktypecode, string tnVallan, string tnAddbacktopoa, string tdExecutiondate, string tnEncyrption, string tnGrosslevelRRQ,
            string tnCommonfileformat, string tnTransnetformat)
        {
            // Arguments follow the procedure name and an empty string array as alternating name
            // and value pairs, so a new parameter needs both its name and its value added
            // together. Only the first result table is returned; any further tables are dropped.
            return loLdcommon.Ld_Procedure("PledgebreakExport", new string[0], "tcXmlFileName", tcXmlFileName, "tcFilePath", tcFilePath,
                "tdTransactiondate", tdTransactiondate, "tnDirectexport", tnDirectexport, "tcExchangecode", tcExchangecode,
                "tcExchangeoperation", tcExchangeoperation, "tcBackend", tcBackend, "tnAngleselection", tnAngleselection, "tcMachineIP", tcMachineIP,
                "tcBooktypecode", tcBooktypecode, "tnVallan", tnVallan, "tnAddbacktopoa", tnAddbacktopoa, "tdExecutiondate", tdExecutiondate,
                "tnEncyrption", tnEncyrption, "tnGrosslevelRRQ", tnGrosslevelRRQ, "tnCommonfileformat", tnCommonfileformat,
                "tnTransnetformat", tnTransnetformat).Tables[0];
        }
    }
}
