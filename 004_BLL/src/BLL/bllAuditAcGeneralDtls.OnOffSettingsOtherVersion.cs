/*
 * Reads and saves a client's on/off notification settings through stored procedures and turns each
 * returned row into a tblAuditclemailSC that pairs old and new values. Each public method sends
 * the client code and internal code to a procedure through ObjData.ReadBySP and passes the
 * resulting table to MapFromDataTable. Column names are looked up at run time from StringTable by
 * numeric key. Each NVALCONVERTER field records whether one old/new pair differs.
 */
using DAL;
using Model;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Linq;

namespace BLL
{
    public partial class bllAuditAcGeneralDtls : BllDisposable
    {
        /// <summary>
        /// Returns the first mapped row, or null when the procedure returns no table or an empty
        /// one. Any further rows are ignored.
        /// </summary>
        public tblAuditclemailSC GetOnOffSettingDetails(tblAuditclemailSC p_objOnOff)
        {
            try
            {
                // Only these two properties of the argument are read, so the argument must not be
                // null.
                List<clsDataHelper.Field> q = new List<clsDataHelper.Field>()
                {
                     new clsDataHelper.Field(("@CCLIENTCODE"), p_objOnOff.CCLIENTCODE, clsDataHelper.Type.NVARCHAR),
                     new clsDataHelper.Field(("@CINTERNALCODE"), p_objOnOff.CINTERNALCODE, clsDataHelper.Type.NVARCHAR)
                };
                DataTable ds = this.ObjData.ReadBySP("Up_GetAuditclemailSCDetails", q);
                // The outer test guards against a null table and the inner one against an empty
                // table, so indexing [0] never meets an empty list.
                return (ds != null) ? ds.Rows.Count > 0 ? MapFromDataTable(ds)[0] : null : null;
            }
            catch (Exception ex) { throw (ex); }
        }
        /// <summary>
        /// Maps each row, in order, to one object, so the list has as many items as the table has
        /// rows.
        /// </summary>
        private List<tblAuditclemailSC> MapFromDataTable(DataTable Table)
        {
            // A column the procedure does not return becomes an empty string instead of throwing.
            Func<DataRow, int, string> optional = (row, key) => Table.Columns.Contains(StringTable.Get(key)) ? bllBase.String(row[StringTable.Get(key)], true) : "";
            // Gives 0 when the old and new columns hold the same value and 1 otherwise. A null on
            // either side is first replaced by the same StringTable fallback, so two nulls count
            // as equal, while "a" against "b" gives 1. Unlike optional, this indexes the row
            // directly, so both columns must be present.
            Func<DataRow, int, int, int> changed = (row, oldKey, newKey) => (bllBase.String(row[StringTable.Get(oldKey)], true) ?? StringTable.Get(8730)) == (bllBase.String(row[StringTable.Get(newKey)], true) ?? StringTable.Get(8730)) ? 0 : 1;
            return Table.AsEnumerable().Select(row => new tblAuditclemailSC
            {
                CCLIENTCODE = optional(row, 31232),
                CCLIENTNAME = optional(row, 31255),
                CINTERNALCODE = optional(row, 480437),
                COLDEMAILID = optional(row, 1310074),
                CNEWEMAILID = optional(row, 1310097),
                NVALCONVERTER1 = changed(row, 1310074, 1310097),
                COLDEMAILCC = optional(row, 1310120),
                CNEWEMAILCC = optional(row, 1310143),
                NVALCONVERTER2 = changed(row, 1310120, 1310143),
                COLDEMAILBCC = optional(row, 1310166),
                CNEWEMAILBCC = optional(row, 1310191),
                NVALCONVERTER3 = changed(row, 1310166, 1310191),
                COLDFTPDIR = optional(row, 1030776),
                CNEWFTPDIR = optional(row, 1030797),
                NVALCONVERTER4 = changed(row, 1030776, 1030797),
                COLDSMSNO1 = optional(row, 1310216),
                CNEWSMSNO1 = optional(row, 1310237),
                NVALCONVERTER5 = changed(row, 1310216, 1310237),
                COLDSMSNO2 = optional(row, 1310258),
                CNEWSMSNO2 = optional(row, 1310279),
                NVALCONVERTER6 = changed(row, 1310258, 1310279),
                COLDSMSNO3 = optional(row, 1310300),
                CNEWSMSNO3 = optional(row, 1310321),
                NVALCONVERTER7 = changed(row, 1310300, 1310321),
                COLDSMSPASSWORD = optional(row, 1310342),
                CNEWSMSPASSWORD = optional(row, 1310373),
                NVALCONVERTER8 = changed(row, 1310342, 1310373),
                COLDSMSPASSCONFIRM = optional(row, 1310404),
                CNEWSMSPASSCONFIRM = optional(row, 1310441),
                NVALCONVERTER9 = changed(row, 1310404, 1310441),
                CMODULE = optional(row, 1030572),
                CINTERNALACTION = optional(row, 1030587),
                CMACHINEIP = optional(row, 806934),
                DMODDATE = bllBase.DateTime(row[StringTable.Get(1028597)]),
                CMODIFIEDBY = optional(row, 948891)
            }).ToList();
        }
        /// <summary>
        /// Uses the same procedure as GetOnOffSettingDetails but returns every row. It returns null
        /// rather than an empty list when there are none.
        /// </summary>
        public List<tblAuditclemailSC> GetAllOnOffSettingDetails(tblAuditclemailSC p_objOnOff)
        {
            try
            {
                List<clsDataHelper.Field> q = new List<clsDataHelper.Field>()
                {
                     new clsDataHelper.Field(("@CCLIENTCODE"), p_objOnOff.CCLIENTCODE, clsDataHelper.Type.NVARCHAR),
                     new clsDataHelper.Field(("@CINTERNALCODE"), p_objOnOff.CINTERNALCODE, clsDataHelper.Type.NVARCHAR)
                };
                DataTable ds = this.ObjData.ReadBySP("Up_GetAuditclemailSCDetails", q);
                return (ds != null) ? ds.Rows.Count > 0 ? MapFromDataTable(ds) : null : null;
            }
            catch (Exception ex) { throw (ex); }
        }
        public tblAuditclemailSC SaveOnOffSettingDetails(tblAuditclemailSC p_objOnOff)
        {
            try
            {
                List<clsDataHelper.Field> q = new List<clsDataHelper.Field>()
                {
                     new clsDataHelper.Field(("@CCLIENTCODE"), p_objOnOff.CCLIENTCODE, clsDataHelper.Type.NVARCHAR),
                     new clsDataHelper.Field(("@CINTERNALCODE"), p_objOnOff.CINTERNALCODE, clsDataHelper.Type.NVARCHAR)
                };
                // Sends only the client and internal codes to the save procedure. The first row it
                // returns is mapped like the lookups, or null is returned when it sends nothing
                // back.
                DataTable ds = this.ObjData.ReadBySP("Up_SAVEAuditclemailSCDetails", q);
                return (ds != null) ? ds.Rows.Count > 0 ? MapFromDataTable(ds)[0] : null : null;
            }
            catch (Exception ex) { throw (ex); }
        }
    }
}
