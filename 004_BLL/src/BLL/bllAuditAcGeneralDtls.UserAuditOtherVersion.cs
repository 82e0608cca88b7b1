/*
 * Builds one audit summary object, either for a user's modification data or for a user's logon
 * data, from the first row of a DataTable. Each public method pulls the account code and language
 * ID from the token and passes them, with the filter and account date, to a same-named overload
 * that returns the table. It then maps that table's first row into the model.
 */
using System;
using System.Data;
using System.Linq;
using Model;

namespace BLL {
    public partial class bllAuditAcGeneralDtls : BllDisposable {
        //************************* Audit页面 Start *************************
        #region MyRegion

        /// <summary>获取"审计:用户修改数据SC"的数据信息(bllAudit.GetAuditUserModiSC())</summary>
        /// <returns>AuditUserModiSC</returns>
        public AuditUserModiSC GetAuditUserModiSC(Model.InfoToken pModelInfoToken, FilterDT pDFilter, DateTime pDAccountDate)
        {
            // A null token sends an empty account code and the default language ID. The filter and
            // account date go to the overload unchanged.
            DataTable pDT = GetAuditUserModiSC((pModelInfoToken != null) ? pModelInfoToken.CAcctFullCode : "", (pModelInfoToken != null) ? pModelInfoToken.CLangID : default, pDFilter, pDAccountDate);
            // The lazy Select stops at FirstOrDefault, so only the first row is mapped and the
            // method returns null when the table has no rows. Each text column that the table
            // lacks becomes an empty string instead of being read.
            return (pDT.AsEnumerable()).Select(a => new AuditUserModiSC() {
                CUSERNAME = ((pDT.Columns.Contains("CUSERNAME")) ? AldeRia.bll.bllBase.String(a["CUSERNAME"], true) : ""),
                CPROFILE = ((pDT.Columns.Contains("CPROFILE")) ? AldeRia.bll.bllBase.String(a["CPROFILE"], true) : ""),
                CACCOUNTSTATUS = ((pDT.Columns.Contains("CACCOUNTSTATUS")) ? AldeRia.bll.bllBase.String(a["CACCOUNTSTATUS"], true) : ""),
                DLOCKDATE = AldeRia.bll.bllBase.DateTime(a["DLOCKDATE"]),
                DEXPIRYDATE = AldeRia.bll.bllBase.DateTime(a["DEXPIRYDATE"]),
                DCREATIONDATE = AldeRia.bll.bllBase.DateTime(a["DCREATIONDATE"])
            }).FirstOrDefault();
	    }

        /// <summary>获取"审计:用户登入SC"的数据信息(bllAudit.GetAuditUserLogonSC())</summary>
        /// <returns>AuditUserLogonSC</returns>
        public AuditUserLogonSC GetAuditUserLogonSC(Model.InfoToken pModelInfoToken, FilterDT pDFilter, DateTime pDAccountDate)
        {
            // Gets its arguments the same way as the modification lookup: an empty code and the
            // default language ID when the token is null.
            DataTable pDT = GetAuditUserLogonSC((pModelInfoToken != null) ? pModelInfoToken.CAcctFullCode : "", (pModelInfoToken != null) ? pModelInfoToken.CLangID : default, pDFilter, pDAccountDate);
            // The session ID and elapsed minutes are read as doubles and fall back to 0 when their
            // column is absent. For example, a table without NELAPSEDMINUTES yields 0 there, while
            // the other columns are still mapped from the first row.
            return (pDT.AsEnumerable()).Select(a => new AuditUserLogonSC() {
                CUSERNAME = ((pDT.Columns.Contains("CUSERNAME")) ? AldeRia.bll.bllBase.String(a["CUSERNAME"], true) : ""),
                CUSERCODE = ((pDT.Columns.Contains("CUSERCODE")) ? AldeRia.bll.bllBase.String(a["CUSERCODE"], true) : ""),
                NSESSIONID = ((pDT.Columns.Contains("NSESSIONID")) ? AldeRia.bll.bllBase.Double(a["NSESSIONID"]) : 0),
                CHOST = ((pDT.Columns.Contains("CHOST")) ? AldeRia.bll.bllBase.String(a["CHOST"], true) : ""),
                CMACHINEIP = ((pDT.Columns.Contains("CMACHINEIP")) ? AldeRia.bll.bllBase.String(a["CMACHINEIP"], true) : ""),
                CLASTPROGRAM = ((pDT.Columns.Contains("CLASTPROGRAM")) ? AldeRia.bll.bllBase.String(a["CLASTPROGRAM"], true) : ""),
                CLASTACTION = ((pDT.Columns.Contains("CLASTACTION")) ? AldeRia.bll.bllBase.String(a["CLASTACTION"], true) : ""),
                CLASTMODULE = ((pDT.Columns.Contains("CLASTMODULE")) ? AldeRia.bll.bllBase.String(a["CLASTMODULE"], true) : ""),
                DLOGONDAY = AldeRia.bll.bllBase.DateTime(a["DLOGONDAY"]),
                CLOGONTIME = ((pDT.Columns.Contains("CLOGONTIME")) ? AldeRia.bll.bllBase.String(a["CLOGONTIME"], true) : ""),
                DLOGOFFDAY = AldeRia.bll.bllBase.DateTime(a["DLOGOFFDAY"]),
                CLOGOFFTIME = ((pDT.Columns.Contains("CLOGOFFTIME")) ? AldeRia.bll.bllBase.String(a["CLOGOFFTIME"], true) : ""),
                NELAPSEDMINUTES = ((pDT.Columns.Contains("NELAPSEDMINUTES")) ? AldeRia.bll.bllBase.Double(a["NELAPSEDMINUTES"]) : 0)
            }).FirstOrDefault();
	    }
        #endregion
        //************************* Audit页面 End *************************
    }
}
