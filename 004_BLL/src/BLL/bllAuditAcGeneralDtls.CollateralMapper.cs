/*
 * Turns one row of a collateral audit query result into a Model.AuditCollateralSC, with old and
 * new values side by side for each tracked field. AuditCollateralRowMapper checks each column name
 * against the schema of its Table field, so Table must be set before MapRow is called. The row
 * passed in should come from that same table. Absent text columns become empty strings and absent
 * numeric columns become zero. Date columns are read without this check.
 */
using System;
using System.Data;
using System.Linq;
using System.Net.Mail;
using System.DirectoryServices;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Data.Common;

namespace BLL
{
    public partial class bllAuditAcGeneralDtls : BLL.BllDisposable
    {
        /// <summary>
        /// A mapper is tied to one table schema. Set Table once, then call MapRow for each row of
        /// that table.
        /// </summary>
        private sealed class AuditCollateralRowMapper
        {
            /// <summary>
            /// Used only to look up column names. A null value makes MapRow throw on its first
            /// column check.
            /// </summary>
            public DataTable Table;

            /// <summary>
            /// Builds a new model object on every call and does not change the row or the table.
            /// </summary>
            internal Model.AuditCollateralSC MapRow(DataRow md)
            {
                DataTable dt = Table;
                var auditSC = new Model.AuditCollateralSC();
                // Each optional text column follows the same pattern: if the column exists, its
                // value goes through bllBase.String; if not, the field is set to an empty string.
                // An absent column and an empty stored value therefore look the same.
                auditSC.CCLIENTCODE = dt.Columns.Contains("CLIENTCODE") ? bllBase.String(md["CLIENTCODE"], true) : "";
                auditSC.CCLIENTNAME = dt.Columns.Contains("CLIENTNAME") ? bllBase.String(md["CLIENTNAME"], true) : "";
                auditSC.CEXCHCODE = dt.Columns.Contains("EXCHCODE") ? bllBase.String(md["EXCHCODE"], true) : "";
                auditSC.CBOOKTYPECODE = dt.Columns.Contains("BOOKTYPECODE") ? bllBase.String(md["BOOKTYPECODE"], true) : "";
                auditSC.COLDCOLRECDATE = dt.Columns.Contains("OLDCOLRECDATE") ? bllBase.String(md["OLDCOLRECDATE"], true) : "";
                auditSC.CNEWCOLRECDATE = dt.Columns.Contains("NEWCOLRECDATE") ? bllBase.String(md["NEWCOLRECDATE"], true) : "";
                auditSC.COLDINSTRUMENTTYPE = dt.Columns.Contains("OLDINSTRUMENTTYPE") ? bllBase.String(md["OLDINSTRUMENTTYPE"], true) : "";
                auditSC.CNEWINSTRUMENTTYPE = dt.Columns.Contains("NEWINSTRUMENTTYPE") ? bllBase.String(md["NEWINSTRUMENTTYPE"], true) : "";
                auditSC.COLDCASHEQUIVAL = dt.Columns.Contains("OLDCASHEQUIVAL") ? bllBase.String(md["OLDCASHEQUIVAL"], true) : "";
                auditSC.CNEWCASHEQUIVAL = dt.Columns.Contains("NEWCASHEQUIVAL") ? bllBase.String(md["NEWCASHEQUIVAL"], true) : "";
                auditSC.COLDINSTNUMBER = dt.Columns.Contains("OLDINSTNUMBER") ? bllBase.String(md["OLDINSTNUMBER"], true) : "";
                auditSC.CNEWINSTNUMBER = dt.Columns.Contains("NEWINSTNUMBER") ? bllBase.String(md["NEWINSTNUMBER"], true) : "";
                // The date columns OLDINSTDATE, NEWINSTDATE, OLDEXPIRYDATE, NEWEXPIRYDATE and
                // MAPPINGDONEDATE are indexed directly. If one is missing, the DataRow indexer
                // throws, so every query feeding this mapper must return all five.
                auditSC.DOLDINSTDATE = bllBase.DateTime(md["OLDINSTDATE"]);
                auditSC.DNEWINSTDATE = bllBase.DateTime(md["NEWINSTDATE"]);
                // An absent numeric column gives 0. For example, a query without OLDHAIRCUT sets
                // NOLDHAIRCUT to 0, the same as a stored zero.
                auditSC.NOLDCOLLVALUE = dt.Columns.Contains("OLDCOLLVALUE") ? bllBase.Double(md["OLDCOLLVALUE"]) : 0;
                auditSC.NNEWCOLLVALUE = dt.Columns.Contains("NEWCOLLVALUE") ? bllBase.Double(md["NEWCOLLVALUE"]) : 0;
                auditSC.DOLDEXPIRYDATE = bllBase.DateTime(md["OLDEXPIRYDATE"]);
                auditSC.DNEWEXPIRYDATE = bllBase.DateTime(md["NEWEXPIRYDATE"]);
                auditSC.COLDISSUEBANK = dt.Columns.Contains("OLDISSUEBANK") ? bllBase.String(md["OLDISSUEBANK"], true) : "";
                auditSC.CNEWISSUEBANK = dt.Columns.Contains("NEWISSUEBANK") ? bllBase.String(md["NEWISSUEBANK"], true) : "";
                auditSC.NOLDESTVALUE = dt.Columns.Contains("OLDESTVALUE") ? bllBase.Double(md["OLDESTVALUE"]) : 0;
                auditSC.NNEWESTVALUE = dt.Columns.Contains("NEWESTVALUE") ? bllBase.Double(md["NEWESTVALUE"]) : 0;
                auditSC.COLDCOLLATERALREMARKS = dt.Columns.Contains("OLDCOLLATERALREMARKS") ? bllBase.String(md["OLDCOLLATERALREMARKS"], true) : "";
                auditSC.CNEWCOLLATERALREMARKS = dt.Columns.Contains("NEWCOLLATERALREMARKS") ? bllBase.String(md["NEWCOLLATERALREMARKS"], true) : "";
                auditSC.NOLDCOLTYPE = dt.Columns.Contains("OLDCOLTYPE") ? bllBase.Double(md["OLDCOLTYPE"]) : 0;
                auditSC.NNEWCOLTYPE = dt.Columns.Contains("NEWCOLTYPE") ? bllBase.Double(md["NEWCOLTYPE"]) : 0;
                auditSC.NOLDQUANTITY = dt.Columns.Contains("OLDQUANTITY") ? bllBase.Double(md["OLDQUANTITY"]) : 0;
                auditSC.NNEWQUANTITY = dt.Columns.Contains("NEWQUANTITY") ? bllBase.Double(md["NEWQUANTITY"]) : 0;
                auditSC.NOLDHAIRCUT = dt.Columns.Contains("OLDHAIRCUT") ? bllBase.Double(md["OLDHAIRCUT"]) : 0;
                auditSC.NNEWHAIRCUT = dt.Columns.Contains("NEWHAIRCUT") ? bllBase.Double(md["NEWHAIRCUT"]) : 0;
                auditSC.COLDSCRIPCODE = dt.Columns.Contains("OLDSCRIPCODE") ? bllBase.String(md["OLDSCRIPCODE"], true) : "";
                auditSC.CNEWSCRIPCODE = dt.Columns.Contains("NEWSCRIPCODE") ? bllBase.String(md["NEWSCRIPCODE"], true) : "";
                auditSC.NOLDPRODUCTCODE = dt.Columns.Contains("OLDPRODUCTCODE") ? bllBase.Double(md["OLDPRODUCTCODE"]) : 0;
                auditSC.NNEWPRODUCTCODE = dt.Columns.Contains("NEWPRODUCTCODE") ? bllBase.Double(md["NEWPRODUCTCODE"]) : 0;
                // Here the column names differ from the field names: TRANSACTIONCODE fills
                // NTRANSACTION, and INTERNALALTERATIONDONE fills CINTERNALACTION.
                auditSC.NTRANSACTION = dt.Columns.Contains("TRANSACTIONCODE") ? bllBase.Double(md["TRANSACTIONCODE"]) : 0;
                auditSC.CMODULE = dt.Columns.Contains("MODULE") ? bllBase.String(md["MODULE"], true) : "";
                auditSC.CINTERNALACTION = dt.Columns.Contains("INTERNALALTERATIONDONE") ? bllBase.String(md["INTERNALALTERATIONDONE"], true) : "";
                // The mapping date and user fill DMODDATE and CLASTMODIFIEDBY, so renaming either
                // column breaks this pairing.
                auditSC.DMODDATE = bllBase.DateTime(md["MAPPINGDONEDATE"]);
                auditSC.CLASTMODIFIEDBY = dt.Columns.Contains("MAPPINGDONEBY") ? bllBase.String(md["MAPPINGDONEBY"], true) : "";
                auditSC.CMACHINEIP = dt.Columns.Contains("MACHINEIP") ? bllBase.String(md["MACHINEIP"], true) : "";
                return auditSC;
            }
        }

        private sealed partial class DataTableHolder
        {
            /// <summary>
            /// Holds one table reference with no checks of its own.
            /// </summary>
            public DataTable Table;
        }
    }
}
