/*
 * Turns rows of a DataTable into typed lists: operator codes for one method, and client master
 * audit records that pair old and new values of each client field for the other. Each property is
 * read only when its column is in the table and otherwise gets an empty string or 0.0, so a caller
 * can pass a table with only some of the columns. The two methods share no state and can be called
 * in any order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;
using AldeRia.Branch;

namespace BLL
{
    public partial class bllAuditAcGeneralDtls : BllDisposable
    {
        /// <summary>
        /// Builds one tblOperatorSC per row with only COPERATOR filled; a table without that column
        /// yields as many items as rows, each with an empty code, and a table with no rows yields
        /// an empty list.
        /// </summary>
        public List<tblOperatorSC> getOperCode(DataTable DT)
        {
            // The column check sits inside the lambda, so it is repeated for every row, and all
            // items follow the same branch.
            return DT.Rows.Cast<DataRow>().Select<DataRow, tblOperatorSC>(S => new tblOperatorSC()
            {
                COPERATOR = DT.Columns.Contains("COPERATOR") ? bllBase.String(S["COPERATOR"], true) : ""
            }).ToList<tblOperatorSC>();
        }

        /// <summary>
        /// Maps each row to an AuditClientMasterSC, one item per row in table order; an empty table
        /// gives an empty list.
        /// </summary>
        public List<AuditClientMasterSC> AuditDataFill(DataTable dt)
        {
            // Some properties read columns under other names: NOLDSTOCKEXCHANGECODE and
            // NNEWSTOCKEXCHANGECODE come from COLDSTOCKEXCHANGECODE and CNEWSTOCKEXCHANGECODE
            // through bllBase.Double and fall back to 0.0, COLDINVESTORGROUP comes from
            // CINVESTORGROUP, and COLDBRANCHCODE comes from CBRANCHCODE. DMODIFIEDDATE is the only
            // field read with no column check, so the table must carry that column or the DataRow
            // indexer throws on the first row.
            return dt.Rows.Cast<DataRow>().Select<DataRow, AuditClientMasterSC>(S => new AuditClientMasterSC()
            {
                CCLIENTCODE = dt.Columns.Contains("CCLIENTCODE") ? bllBase.String(S["CCLIENTCODE"], true) : "",
                COLDCLIENTCODE = dt.Columns.Contains("COLDCLIENTCODE") ? bllBase.String(S["COLDCLIENTCODE"], true) : "",
                CCLIENTNAME = dt.Columns.Contains("CCLIENTNAME") ? bllBase.String(S["CCLIENTNAME"], true) : "",
                COLDCLIENTNAME = dt.Columns.Contains("COLDCLIENTNAME") ? bllBase.String(S["COLDCLIENTNAME"], true) : "",
                CNEWCLIENTNAME = dt.Columns.Contains("CNEWCLIENTNAME") ? bllBase.String(S["CNEWCLIENTNAME"], true) : "",
                COLDFAMILY = dt.Columns.Contains("COLDFAMILY") ? bllBase.String(S["COLDFAMILY"], true) : "",
                CNEWFAMILY = dt.Columns.Contains("CNEWFAMILY") ? bllBase.String(S["CNEWFAMILY"], true) : "",
                COLDSUBFAMILY = dt.Columns.Contains("COLDSUBFAMILY") ? bllBase.String(S["COLDSUBFAMILY"], true) : "",
                CNEWSUBFAMILY = dt.Columns.Contains("CNEWSUBFAMILY") ? bllBase.String(S["CNEWSUBFAMILY"], true) : "",
                COLDDEALERCODE = dt.Columns.Contains("COLDDEALERCODE") ? bllBase.String(S["COLDDEALERCODE"], true) : "",
                CNEWDEALERCODE = dt.Columns.Contains("CNEWDEALERCODE") ? bllBase.String(S["CNEWDEALERCODE"], true) : "",
                COLDTEAMLEADER = dt.Columns.Contains("COLDTEAMLEADER") ? bllBase.String(S["COLDTEAMLEADER"], true) : "",
                CNEWTEAMLEADER = dt.Columns.Contains("CNEWTEAMLEADER") ? bllBase.String(S["CNEWTEAMLEADER"], true) : "",
                COLDINTRODUCERCODE = dt.Columns.Contains("COLDINTRODUCERCODE") ? bllBase.String(S["COLDINTRODUCERCODE"], true) : "",
                CNEWINTRODUCERCODE = dt.Columns.Contains("CNEWINTRODUCERCODE") ? bllBase.String(S["CNEWINTRODUCERCODE"], true) : "",
                COLDRELATIONSHIPCODE = dt.Columns.Contains("COLDRELATIONSHIPCODE") ? bllBase.String(S["COLDRELATIONSHIPCODE"], true) : "",
                CNEWRELATIONSHIPCODE = dt.Columns.Contains("CNEWRELATIONSHIPCODE") ? bllBase.String(S["CNEWRELATIONSHIPCODE"], true) : "",
                NOLDSTOCKEXCHANGECODE = dt.Columns.Contains("COLDSTOCKEXCHANGECODE") ? bllBase.Double(S["COLDSTOCKEXCHANGECODE"]) : 0.0,
                NNEWSTOCKEXCHANGECODE = dt.Columns.Contains("CNEWSTOCKEXCHANGECODE") ? bllBase.Double(S["CNEWSTOCKEXCHANGECODE"]) : 0.0,
                COLDINVESTORGROUP = dt.Columns.Contains("CINVESTORGROUP") ? bllBase.String(S["CINVESTORGROUP"], true) : "",
                CNEWINVESTORGROUP = dt.Columns.Contains("CNEWINVESTORGROUP") ? bllBase.String(S["CNEWINVESTORGROUP"], true) : "",
                COLDCURDEALERCODE = dt.Columns.Contains("COLDCURDEALERCODE") ? bllBase.String(S["COLDCURDEALERCODE"], true) : "",
                CNEWCURDEALERCODE = dt.Columns.Contains("CNEWCURDEALERCODE") ? bllBase.String(S["CNEWCURDEALERCODE"], true) : "",
                COLDACCOUNTTYPE = dt.Columns.Contains("COLDACCOUNTTYPE") ? bllBase.String(S["COLDACCOUNTTYPE"], true) : "",
                CNEWACCOUNTTYPE = dt.Columns.Contains("CNEWACCOUNTTYPE") ? bllBase.String(S["CNEWACCOUNTTYPE"], true) : "",
                COLDBRANCHCODE = dt.Columns.Contains("CBRANCHCODE") ? bllBase.String(S["CBRANCHCODE"], true) : "",
                CNEWBRANCHCODE = dt.Columns.Contains("CNEWBRANCHCODE") ? bllBase.String(S["CNEWBRANCHCODE"], true) : "",
                CMODULE = dt.Columns.Contains("CMODULE") ? bllBase.String(S["CMODULE"], true) : "",
                CINTERNALACTION = dt.Columns.Contains("CINTERNALACTION") ? bllBase.String(S["CINTERNALACTION"], true) : "",
                CMACHINEIP = dt.Columns.Contains("CMACHINEIP") ? bllBase.String(S["CMACHINEIP"], true) : "",
                DMODIFIEDDATE = bllBase.DateTime(S["DMODIFIEDDATE"]),
                CMODIFIEDBY = dt.Columns.Contains("CMODIFIEDBY") ? bllBase.String(S["CMODIFIEDBY"], true) : ""
            }).ToList<AuditClientMasterSC>();
        }
    }
}
