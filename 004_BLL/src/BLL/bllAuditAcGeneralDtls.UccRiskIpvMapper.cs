/*
 * Turns rows of a client audit DataTable into Model.tblAuditcliuccSC objects, one object per
 * DataRow, through RowMapper3.MapRow. Each audited field is copied as an old value and a new
 * value, and a numbered NVALCONVERTER flag records whether the pair differs. The caller must set
 * Table before mapping, and RowCounter carries numbering from one call to the next. RowMapper2
 * gets its Table field here as part of a partial class.
 */
using System;
using System.Linq;
using System.Data;

namespace BLL
{
    public partial class bllAuditAcGeneralDtls : BllDisposable
    {
        /// <summary>
        /// Holds state across calls: Table is only checked for column names, and RowCounter numbers
        /// rows in the order MapRow is called, so one instance should serve one pass over one
        /// table.
        /// </summary>
        private sealed class RowMapper3
        {
            /// <summary>
            /// Post-incremented on each MapRow call: starting at 0, the first row gets RowId 0, the
            /// second gets 1, and so on.
            /// </summary>
            public int RowCounter;
            public DataTable Table;

            /// <summary>
            /// Builds one audit model from dr; Table must already point at the table dr belongs to,
            /// because the column checks look there and not at dr.Table.
            /// </summary>
            internal Model.tblAuditcliuccSC MapRow(DataRow dr)
            {
                Model.tblAuditcliuccSC mdlAudit = new Model.tblAuditcliuccSC();
                mdlAudit.RowId = RowCounter++;
                // A missing old or new column yields "" instead of a read, so the model still gets
                // a value.
                mdlAudit.OLDCTINISSUINGCOUNTRY = Table.Columns.Contains("CTINISSUINGCOUNTRY") ? bllBase.String(dr["CTINISSUINGCOUNTRY"], true) : "";
                mdlAudit.NEWCTINISSUINGCOUNTRY = Table.Columns.Contains("CTINISSUINGCOUNTRY_NEW") ? bllBase.String(dr["CTINISSUINGCOUNTRY_NEW"], true) : "";
                // The flag is 0 when the old and new strings are equal and 1 otherwise; for
                // example "IN" against "IN" gives 0 and "IN" against "US" gives 1. Unlike the two
                // lines above, this comparison reads both columns without checking Table, so both
                // must exist in dr.
                mdlAudit.NVALCONVERTER240 = bllBase.String(dr["CTINISSUINGCOUNTRY"], true) == bllBase.String(dr["CTINISSUINGCOUNTRY_NEW"], true) ? 0 : 1;

                mdlAudit.OLDCPERMADDRESSTYPEFLAG = Table.Columns.Contains("CPERMADDRESSTYPEFLAG") ? bllBase.String(dr["CPERMADDRESSTYPEFLAG"], true) : "";
                mdlAudit.NEWCPERMADDRESSTYPEFLAG = Table.Columns.Contains("NEWCPERMADDRESSTYPEFLAG") ? bllBase.String(dr["NEWCPERMADDRESSTYPEFLAG"], true) : "";
                mdlAudit.NVALCONVERTER241 = bllBase.String(dr["CPERMADDRESSTYPEFLAG"], true) == bllBase.String(dr["NEWCPERMADDRESSTYPEFLAG"], true) ? 0 : 1;

                mdlAudit.OLDCCORRESADDRESSTYPEFLAG = Table.Columns.Contains("CCORRESADDRESSTYPEFLAG") ? bllBase.String(dr["CCORRESADDRESSTYPEFLAG"], true) : "";
                mdlAudit.NEWCCORRESADDRESSTYPEFLAG = Table.Columns.Contains("NEWCCORRESADDRESSTYPEFLAG") ? bllBase.String(dr["NEWCCORRESADDRESSTYPEFLAG"], true) : "";
                mdlAudit.NVALCONVERTER242 = bllBase.String(dr["CCORRESADDRESSTYPEFLAG"], true) == bllBase.String(dr["NEWCCORRESADDRESSTYPEFLAG"], true) ? 0 : 1;

                mdlAudit.OLDCRISKCATEGORY = Table.Columns.Contains("CRISKCATEGORY") ? bllBase.String(dr["CRISKCATEGORY"], true) : "";
                mdlAudit.NEWCRISKCATEGORY = Table.Columns.Contains("NEWCRISKCATEGORY") ? bllBase.String(dr["NEWCRISKCATEGORY"], true) : "";
                mdlAudit.NVALCONVERTER243 = bllBase.String(dr["CRISKCATEGORY"], true) == bllBase.String(dr["NEWCRISKCATEGORY"], true) ? 0 : 1;

                mdlAudit.OLDCIPVBRANCH = Table.Columns.Contains("CIPVBRANCH") ? bllBase.String(dr["CIPVBRANCH"], true) : "";
                mdlAudit.NEWCIPVBRANCH = Table.Columns.Contains("NEWCIPVBRANCH") ? bllBase.String(dr["NEWCIPVBRANCH"], true) : "";
                mdlAudit.NVALCONVERTER244 = bllBase.String(dr["CIPVBRANCH"], true) == bllBase.String(dr["NEWCIPVBRANCH"], true) ? 0 : 1;

                mdlAudit.OLDCIPVEMPCODE = Table.Columns.Contains("CIPVEMPCODE") ? bllBase.String(dr["CIPVEMPCODE"], true) : "";
                mdlAudit.NEWCIPVEMPCODE = Table.Columns.Contains("NEWCIPVEMPCODE") ? bllBase.String(dr["NEWCIPVEMPCODE"], true) : "";
                mdlAudit.NVALCONVERTER245 = bllBase.String(dr["CIPVEMPCODE"], true) == bllBase.String(dr["NEWCIPVEMPCODE"], true) ? 0 : 1;

                mdlAudit.OLDDDECLARATIONDATE = Table.Columns.Contains("DDECLARATIONDATE") ? bllBase.DateTime(dr["DDECLARATIONDATE"]) : Convert.ToDateTime("");
                mdlAudit.NEWDDECLARATIONDATE = Table.Columns.Contains("NEWDDECLARATIONDATE") ? bllBase.DateTime(dr["NEWDDECLARATIONDATE"]) : Convert.ToDateTime("");
                // DateTime == compares full values including time of day, so the same date with
                // different times sets the flag to 1.
                mdlAudit.NVALCONVERTER246 = bllBase.DateTime(dr["DDECLARATIONDATE"]) == bllBase.DateTime(dr["NEWDDECLARATIONDATE"]) ? 0 : 1;

                mdlAudit.OLDCDECLARATIONPLACE = Table.Columns.Contains("CDECLARATIONPLACE") ? bllBase.String(dr["CDECLARATIONPLACE"], true) : "";
                mdlAudit.NEWCDECLARATIONPLACE = Table.Columns.Contains("NEWCDECLARATIONPLACE") ? bllBase.String(dr["NEWCDECLARATIONPLACE"], true) : "";
                mdlAudit.NVALCONVERTER247 = bllBase.String(dr["CDECLARATIONPLACE"], true) == bllBase.String(dr["NEWCDECLARATIONPLACE"], true) ? 0 : 1;

                mdlAudit.OLDCMOTHERSMAIDENNAME = Table.Columns.Contains("CMOTHERSMAIDENNAME") ? bllBase.String(dr["CMOTHERSMAIDENNAME"], true) : "";
                mdlAudit.NEWCMOTHERSMAIDENNAME = Table.Columns.Contains("NEWCMOTHERSMAIDENNAME") ? bllBase.String(dr["NEWCMOTHERSMAIDENNAME"], true) : "";
                mdlAudit.NVALCONVERTER248 = bllBase.String(dr["CMOTHERSMAIDENNAME"], true) == bllBase.String(dr["NEWCMOTHERSMAIDENNAME"], true) ? 0 : 1;


                mdlAudit.CMODULE = Table.Columns.Contains("CMODULE") ? bllBase.String(dr["CMODULE"], true) : "";
                mdlAudit.CINTERNALACTION = Table.Columns.Contains("CINTERNALACTION") ? bllBase.String(dr["CINTERNALACTION"], true) : "";
                mdlAudit.CMACHINEIP = Table.Columns.Contains("CMACHINEIP") ? bllBase.String(dr["CMACHINEIP"], true) : "";
                // DMODDATE is read without a column check, so every mapped row needs this column.
                mdlAudit.DMODDATE = bllBase.DateTime(dr["DMODDATE"]);
                mdlAudit.CMODIFIEDBY = Table.Columns.Contains("CMODIFIEDBY") ? bllBase.String(dr["CMODIFIEDBY"], true) : "";

                // Income and net worth are copied as old/new pairs by column name through
                // BLLConverter.GetDouble and get no change flag.
                mdlAudit.NOLDINCOME = BLLConverter.GetDouble(dr, "NOLDINCOME");
                mdlAudit.NNEWINCOME = BLLConverter.GetDouble(dr, "NNEWINCOME");
                mdlAudit.NOLDNETWORTH = BLLConverter.GetDouble(dr, "NOLDNETWORTH");
                mdlAudit.NNEWNETWORTH = BLLConverter.GetDouble(dr, "NNEWNETWORTH");

                return mdlAudit;
            }
        }

        private sealed partial class RowMapper2
        {
            /// <summary>
            /// Table for RowMapper2, declared here as part of that partial class.
            /// </summary>
            public DataTable Table;
        }
    }
}
