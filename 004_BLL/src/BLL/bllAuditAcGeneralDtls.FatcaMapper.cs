/*
 * Builds one AuditClFatcaSC audit record from a single DataRow of the holder's Table. Most
 * business fields come in pairs: an OLD* property read from a column prefixed "COLD" and a NEW*
 * property read from a column prefixed "CFGP". Apart from DMODIFIEDDATE, each read first checks
 * Table.Columns.Contains, so a result set without that column still maps: strings fall back to ""
 * and the two declaration dates fall back to a fixed date. The method keeps no state between
 * calls, and each call returns its own newly built object.
 */
using Model;
using System;
using System.Data;
using System.Linq;
using System.Web;

namespace BLL
{
    public partial class bllAuditAcGeneralDtls : BllDisposable
    {
        private sealed partial class DataTableHolder
        {
            /// <summary>
            /// The column guards test the holder's Table, but the values are read through
            /// drCurrent's own indexer. So drCurrent must belong to Table, or to a table with the
            /// same columns. If drCurrent's table lacks a column that Table has, the indexer throws
            /// ArgumentException instead of falling back to the default.
            /// </summary>
            internal AuditClFatcaSC MapAuditClFatcaSC(DataRow drCurrent)
            {
                // CCLIENTCODE is set in the object initializer and every other property is
                // assigned afterwards through cl2. Both variables point to the same instance, so
                // the order of these assignments does not matter.
                AuditClFatcaSC cl = new AuditClFatcaSC
                {
                    CCLIENTCODE = (Table.Columns.Contains("CCLIENTCODE") ? bllBase.String(drCurrent["CCLIENTCODE"], true) : "")
                };
                // cl2 is a second reference to the object that cl holds, not a copy. The
                // assignments below therefore fill the same object that the method returns.
                AuditClFatcaSC cl2 = cl;
                cl2.CCLIENTNAME = (Table.Columns.Contains("CCLIENTNAME") ? bllBase.String(drCurrent["CCLIENTNAME"], true) : "");
                // This is the only business field with no OLD/NEW pair. The CGURORPOATYPE property
                // takes its value from the CFGPACCTTYPE column, so a search by property name will
                // not find the column.
                cl2.CGURORPOATYPE = (Table.Columns.Contains("CFGPACCTTYPE") ? bllBase.String(drCurrent["CFGPACCTTYPE"], true) : "");
                // The pairs are read independently of each other. For example, if the result set
                // has CFGPDATASRC but not COLDCFGPDATASRC, NEWCGPDATASOURCE receives the row's
                // value and OLDCGPDATASOURCE becomes "". An empty OLD value therefore does not
                // show whether the old column was absent or held an empty value.
                cl2.OLDCGPDATASOURCE = (Table.Columns.Contains("COLDCFGPDATASRC") ? bllBase.String(drCurrent["COLDCFGPDATASRC"], true) : "");
                cl2.NEWCGPDATASOURCE = (Table.Columns.Contains("CFGPDATASRC") ? bllBase.String(drCurrent["CFGPDATASRC"], true) : "");
                cl2.OLDCGPADDRESSTYPE = (Table.Columns.Contains("COLDCFGPADDRTYPE") ? bllBase.String(drCurrent["COLDCFGPADDRTYPE"], true) : "");
                cl2.NEWCGPADDRESSTYPE = (Table.Columns.Contains("CFGPADDRTYPE") ? bllBase.String(drCurrent["CFGPADDRTYPE"], true) : "");
                cl2.OLDCGPPLACEOFBIRTH = (Table.Columns.Contains("COLDCFGPPLACEOFBIRTH") ? bllBase.String(drCurrent["COLDCFGPPLACEOFBIRTH"], true) : "");
                cl2.NEWCGPPLACEOFBIRTH = (Table.Columns.Contains("CFGPPLACEOFBIRTH") ? bllBase.String(drCurrent["CFGPPLACEOFBIRTH"], true) : "");
                cl2.OLDCGPCOUNTRYOFBIRTH = (Table.Columns.Contains("COLDCFGPCOUNTRYOFBIRTH") ? bllBase.String(drCurrent["COLDCFGPCOUNTRYOFBIRTH"], true) : "");
                cl2.NEWCGPCOUNTRYOFBIRTH = (Table.Columns.Contains("CFGPCOUNTRYOFBIRTH") ? bllBase.String(drCurrent["CFGPCOUNTRYOFBIRTH"], true) : "");
                // Tax residence, taxpayer id number and id type each have four numbered slots,
                // suffixed 1 to 4. Each slot is guarded and mapped on its own, so a result set
                // that only returns slots 1 and 2 leaves all of slots 3 and 4 as "".
                cl2.OLDCGPTAXRESIDENCE1 = (Table.Columns.Contains("COLDCFGPTRC1") ? bllBase.String(drCurrent["COLDCFGPTRC1"], true) : "");
                cl2.NEWCGPTAXRESIDENCE1 = (Table.Columns.Contains("CFGPTRC1") ? bllBase.String(drCurrent["CFGPTRC1"], true) : "");
                cl2.OLDCGPTAXPAYIDNUMBER1 = (Table.Columns.Contains("COLDCFGPTIN1") ? bllBase.String(drCurrent["COLDCFGPTIN1"], true) : "");
                cl2.NEWCGPTAXPAYIDNUMBER1 = (Table.Columns.Contains("CFGPTIN1") ? bllBase.String(drCurrent["CFGPTIN1"], true) : "");
                cl2.OLDCGPIDTYPE1 = (Table.Columns.Contains("COLDCFGPIDTYPE1") ? bllBase.String(drCurrent["COLDCFGPIDTYPE1"], true) : "");
                cl2.NEWCGPIDTYPE1 = (Table.Columns.Contains("CFGPIDTYPE1") ? bllBase.String(drCurrent["CFGPIDTYPE1"], true) : "");
                cl2.OLDCGPTAXRESIDENCE2 = (Table.Columns.Contains("COLDCFGPTRC2") ? bllBase.String(drCurrent["COLDCFGPTRC2"], true) : "");
                cl2.NEWCGPTAXRESIDENCE2 = (Table.Columns.Contains("CFGPTRC2") ? bllBase.String(drCurrent["CFGPTRC2"], true) : "");
                cl2.OLDCGPTAXPAYIDNUMBER2 = (Table.Columns.Contains("COLDCFGPTIN2") ? bllBase.String(drCurrent["COLDCFGPTIN2"], true) : "");
                cl2.NEWCGPTAXPAYIDNUMBER2 = (Table.Columns.Contains("CFGPTIN2") ? bllBase.String(drCurrent["CFGPTIN2"], true) : "");
                cl2.OLDCGPIDTYPE2 = (Table.Columns.Contains("COLDCFGPIDTYPE2") ? bllBase.String(drCurrent["COLDCFGPIDTYPE2"], true) : "");
                cl2.NEWCGPIDTYPE2 = (Table.Columns.Contains("CFGPIDTYPE2") ? bllBase.String(drCurrent["CFGPIDTYPE2"], true) : "");
                cl2.OLDCGPTAXRESIDENCE3 = (Table.Columns.Contains("COLDCFGPTRC3") ? bllBase.String(drCurrent["COLDCFGPTRC3"], true) : "");
                cl2.NEWCGPTAXRESIDENCE3 = (Table.Columns.Contains("CFGPTRC3") ? bllBase.String(drCurrent["CFGPTRC3"], true) : "");
                cl2.OLDCGPTAXPAYIDNUMBER3 = (Table.Columns.Contains("COLDCFGPTIN3") ? bllBase.String(drCurrent["COLDCFGPTIN3"], true) : "");
                cl2.NEWCGPTAXPAYIDNUMBER3 = (Table.Columns.Contains("CFGPTIN3") ? bllBase.String(drCurrent["CFGPTIN3"], true) : "");
                cl2.OLDCGPIDTYPE3 = (Table.Columns.Contains("COLDCFGPIDTYPE3") ? bllBase.String(drCurrent["COLDCFGPIDTYPE3"], true) : "");
                cl2.NEWCGPIDTYPE3 = (Table.Columns.Contains("CFGPIDTYPE3") ? bllBase.String(drCurrent["CFGPIDTYPE3"], true) : "");
                cl2.OLDCGPTAXRESIDENCE4 = (Table.Columns.Contains("COLDCFGPTRC4") ? bllBase.String(drCurrent["COLDCFGPTRC4"], true) : "");
                cl2.NEWCGPTAXRESIDENCE4 = (Table.Columns.Contains("CFGPTRC4") ? bllBase.String(drCurrent["CFGPTRC4"], true) : "");
                cl2.OLDCGPTAXPAYIDNUMBER4 = (Table.Columns.Contains("COLDCFGPTIN4") ? bllBase.String(drCurrent["COLDCFGPTIN4"], true) : "");
                cl2.NEWCGPTAXPAYIDNUMBER4 = (Table.Columns.Contains("CFGPTIN4") ? bllBase.String(drCurrent["CFGPTIN4"], true) : "");
                cl2.OLDCGPIDTYPE4 = (Table.Columns.Contains("COLDCFGPIDTYPE4") ? bllBase.String(drCurrent["COLDCFGPIDTYPE4"], true) : "");
                cl2.NEWCGPIDTYPE4 = (Table.Columns.Contains("CFGPIDTYPE4") ? bllBase.String(drCurrent["CFGPIDTYPE4"], true) : "");
                cl2.OLDCGPSOURCEOFWEALTH = (Table.Columns.Contains("COLDCFGPSOWLTH") ? bllBase.String(drCurrent["COLDCFGPSOWLTH"], true) : "");
                cl2.NEWCGPSOURCEOFWEALTH = (Table.Columns.Contains("CFGPSOWLTH") ? bllBase.String(drCurrent["CFGPSOWLTH"], true) : "");
                cl2.OLDCGPCORPOSERVICE = (Table.Columns.Contains("COLDCFGPCORPSRV") ? bllBase.String(drCurrent["COLDCFGPCORPSRV"], true) : "");
                cl2.NEWCGPCORPOSERVICE = (Table.Columns.Contains("CFGPCORPSRV") ? bllBase.String(drCurrent["CFGPCORPSRV"], true) : "");
                cl2.OLDCGPTAXEXEMPTCODE = (Table.Columns.Contains("COLDCFGPTAXEXEMPTCODE") ? bllBase.String(drCurrent["COLDCFGPTAXEXEMPTCODE"], true) : "");
                cl2.NEWCGPTAXEXEMPTCODE = (Table.Columns.Contains("CFGPTAXEXEMPTCODE") ? bllBase.String(drCurrent["CFGPTAXEXEMPTCODE"], true) : "");
                cl2.OLDCGPFFI_DRNFEFLAG = (Table.Columns.Contains("COLDCFGPFFI_DRNFEFLAG") ? bllBase.String(drCurrent["COLDCFGPFFI_DRNFEFLAG"], true) : "");
                cl2.NEWCGPFFI_DRNFEFLAG = (Table.Columns.Contains("CFGPFFI_DRNFEFLAG") ? bllBase.String(drCurrent["CFGPFFI_DRNFEFLAG"], true) : "");
                // The GIIN-related properties use full words, while their columns use shortened
                // forms such as "GIIN_EXMPTCODE" or "SPNSORNGENTITY". When adding or renaming a
                // field, the string literal is what must match the result set, and both the
                // Contains check and the indexer must use the same literal.
                cl2.OLDCGPGIINNO = (Table.Columns.Contains("COLDCFGPGIINNO") ? bllBase.String(drCurrent["COLDCFGPGIINNO"], true) : "");
                cl2.NEWCGPGIINNO = (Table.Columns.Contains("CFGPGIINNO") ? bllBase.String(drCurrent["CFGPGIINNO"], true) : "");
                cl2.OLDCGPSPONSORINGENTITY = (Table.Columns.Contains("COLDCFGPSPNSORNGENTITY") ? bllBase.String(drCurrent["COLDCFGPSPNSORNGENTITY"], true) : "");
                cl2.NEWCGPSPONSORINGENTITY = (Table.Columns.Contains("CFGPSPNSORNGENTITY") ? bllBase.String(drCurrent["CFGPSPNSORNGENTITY"], true) : "");
                cl2.OLDCGPGIINCODE = (Table.Columns.Contains("COLDCFGPGIINCODE") ? bllBase.String(drCurrent["COLDCFGPGIINCODE"], true) : "");
                cl2.NEWCGPGIINCODE = (Table.Columns.Contains("CFGPGIINCODE") ? bllBase.String(drCurrent["CFGPGIINCODE"], true) : "");
                cl2.OLDCGPGIINEXEMCODE = (Table.Columns.Contains("COLDCFGPGIIN_EXMPTCODE") ? bllBase.String(drCurrent["COLDCFGPGIIN_EXMPTCODE"], true) : "");
                cl2.NEWCGPGIINEXEMCODE = (Table.Columns.Contains("CFGPGIIN_EXMPTCODE") ? bllBase.String(drCurrent["CFGPGIIN_EXMPTCODE"], true) : "");
                cl2.OLDCGPNFFECATEGORY = (Table.Columns.Contains("COLDCFGPNFFE_CATEGORY") ? bllBase.String(drCurrent["COLDCFGPNFFE_CATEGORY"], true) : "");
                cl2.NEWCGPNFFECATEGORY = (Table.Columns.Contains("CFGPNFFE_CATEGORY") ? bllBase.String(drCurrent["CFGPNFFE_CATEGORY"], true) : "");
                cl2.OLDCGPNFFEACTSUBCATEGORY = (Table.Columns.Contains("COLDCFGPNFFEACTSUBCATEGORY") ? bllBase.String(drCurrent["COLDCFGPNFFEACTSUBCATEGORY"], true) : "");
                cl2.NEWCGPNFFEACTSUBCATEGORY = (Table.Columns.Contains("CFGPNFFEACTSUBCATEGORY") ? bllBase.String(drCurrent["CFGPNFFEACTSUBCATEGORY"], true) : "");
                cl2.OLDCGPNATUREOFBUSINESS = (Table.Columns.Contains("COLDCFGPNATUREBIZ") ? bllBase.String(drCurrent["COLDCFGPNATUREBIZ"], true) : "");
                cl2.NEWCGPNATUREOFBUSINESS = (Table.Columns.Contains("CFGPNATUREBIZ") ? bllBase.String(drCurrent["CFGPNATUREBIZ"], true) : "");
                cl2.OLDCGPLISTEDCOMPANYNAME = (Table.Columns.Contains("COLDCFGPLISTEDCMPNYNAME") ? bllBase.String(drCurrent["COLDCFGPLISTEDCMPNYNAME"], true) : "");
                cl2.NEWCGPLISTEDCOMPANYNAME = (Table.Columns.Contains("CFGPLISTEDCMPNYNAME") ? bllBase.String(drCurrent["CFGPLISTEDCMPNYNAME"], true) : "");
                cl2.OLDCGPLISTEDEXCH = (Table.Columns.Contains("COLDCFGPLISTEDEXCH") ? bllBase.String(drCurrent["COLDCFGPLISTEDEXCH"], true) : "");
                cl2.NEWCGPLISTEDEXCH = (Table.Columns.Contains("CFGPLISTEDEXCH") ? bllBase.String(drCurrent["CFGPLISTEDEXCH"], true) : "");
                // Column literals are matched exactly as written, for example
                // "COLDCFGPFATCACATEGOR" and "CFGPFATCACATEGOR". A literal that differs from the
                // result set by one character makes the guard fail silently and the property ends
                // up as "".
                cl2.OLDCGPFATCACATEGORY = (Table.Columns.Contains("COLDCFGPFATCACATEGOR") ? bllBase.String(drCurrent["COLDCFGPFATCACATEGOR"], true) : "");
                cl2.NEWCGPFATCACATEGORY = (Table.Columns.Contains("CFGPFATCACATEGOR") ? bllBase.String(drCurrent["CFGPFATCACATEGOR"], true) : "");
                cl2.OLDCGPCITYORTOWNOFBIRTH = (Table.Columns.Contains("COLDCFGPCITYTWNBIRTH") ? bllBase.String(drCurrent["COLDCFGPCITYTWNBIRTH"], true) : "");
                cl2.NEWCGPCITYORTOWNOFBIRTH = (Table.Columns.Contains("CFGPCITYTWNBIRTH") ? bllBase.String(drCurrent["CFGPCITYTWNBIRTH"], true) : "");
                cl2.OLDCGPCOUNTRYISDCODE = (Table.Columns.Contains("COLDCFGPCRYISDCODE") ? bllBase.String(drCurrent["COLDCFGPCRYISDCODE"], true) : "");
                cl2.NEWCGPCOUNTRYISDCODE = (Table.Columns.Contains("CFGPCRYISDCODE") ? bllBase.String(drCurrent["CFGPCRYISDCODE"], true) : "");
                // In this pair the old and new column names do not differ only by the "COLD"
                // prefix: the old one is COLDCFGPNATIONALTY and the new one is CFGPNATIONALTYCODE.
                // Neither name can be derived from the other, so each literal has to be checked
                // separately.
                cl2.OLDCGPNATIONALITYCODE = (Table.Columns.Contains("COLDCFGPNATIONALTY") ? bllBase.String(drCurrent["COLDCFGPNATIONALTY"], true) : "");
                cl2.NEWCGPNATIONALITYCODE = (Table.Columns.Contains("CFGPNATIONALTYCODE") ? bllBase.String(drCurrent["CFGPNATIONALTYCODE"], true) : "");
                // The three US holder indicators are kept as strings through bllBase.String and
                // are not turned into booleans here. Any interpretation of their contents happens
                // wherever the AuditClFatcaSC is used.
                cl2.OLDCGPHOLDERISUSRESIDENT = (Table.Columns.Contains("COLDCFGPHOLDER_US_RESIDENT") ? bllBase.String(drCurrent["COLDCFGPHOLDER_US_RESIDENT"], true) : "");
                cl2.NEWCGPHOLDERISUSRESIDENT = (Table.Columns.Contains("CFGPHOLDER_US_RESIDENT") ? bllBase.String(drCurrent["CFGPHOLDER_US_RESIDENT"], true) : "");
                cl2.OLDCGPHOLDERISUSPERMRES = (Table.Columns.Contains("COLDCFGPHOLDER_US_PERM_RES") ? bllBase.String(drCurrent["COLDCFGPHOLDER_US_PERM_RES"], true) : "");
                cl2.NEWCGPHOLDERISUSPERMRES = (Table.Columns.Contains("CFGPHOLDER_US_PERM_RES") ? bllBase.String(drCurrent["CFGPHOLDER_US_PERM_RES"], true) : "");
                cl2.OLDCGPHOLDERISUSCITIZEN = (Table.Columns.Contains("COLDCFGPHOLDER_US_CITIZEN") ? bllBase.String(drCurrent["COLDCFGPHOLDER_US_CITIZEN"], true) : "");
                cl2.NEWCGPHOLDERISUSCITIZEN = (Table.Columns.Contains("CFGPHOLDER_US_CITIZEN") ? bllBase.String(drCurrent["CFGPHOLDER_US_CITIZEN"], true) : "");
                // There are four tax-residence reason fields and four remark fields below. They
                // use the same 1 to 4 numbering as the residence slots above, and each one falls
                // back to "" independently.
                cl2.OLDCGPTAXRESIDENCEREASON1 = (Table.Columns.Contains("COLDCFGPTAXRESREASON1") ? bllBase.String(drCurrent["COLDCFGPTAXRESREASON1"], true) : "");
                cl2.NEWCGPTAXRESIDENCEREASON1 = (Table.Columns.Contains("CFGPTAXRESREASON1") ? bllBase.String(drCurrent["CFGPTAXRESREASON1"], true) : "");
                cl2.OLDCGPTAXRESIDENCEREASON2 = (Table.Columns.Contains("COLDCFGPTAXRESREASON2") ? bllBase.String(drCurrent["COLDCFGPTAXRESREASON2"], true) : "");
                cl2.NEWCGPTAXRESIDENCEREASON2 = (Table.Columns.Contains("CFGPTAXRESREASON2") ? bllBase.String(drCurrent["CFGPTAXRESREASON2"], true) : "");
                cl2.OLDCGPTAXRESIDENCEREASON3 = (Table.Columns.Contains("COLDCFGPTAXRESREASON3") ? bllBase.String(drCurrent["COLDCFGPTAXRESREASON3"], true) : "");
                cl2.NEWCGPTAXRESIDENCEREASON3 = (Table.Columns.Contains("CFGPTAXRESREASON3") ? bllBase.String(drCurrent["CFGPTAXRESREASON3"], true) : "");
                cl2.OLDCGPTAXRESIDENCEREASON4 = (Table.Columns.Contains("COLDCFGPTAXRESREASON4") ? bllBase.String(drCurrent["COLDCFGPTAXRESREASON4"], true) : "");
                cl2.NEWCGPTAXRESIDENCEREASON4 = (Table.Columns.Contains("CFGPTAXRESREASON4") ? bllBase.String(drCurrent["CFGPTAXRESREASON4"], true) : "");
                cl2.OLDCGPTAXRESIDREASONREMARK1 = (Table.Columns.Contains("COLDCFGPTAXRESIDREASONREMARK1") ? bllBase.String(drCurrent["COLDCFGPTAXRESIDREASONREMARK1"], true) : "");
                cl2.NEWCGPTAXRESIDREASONREMARK1 = (Table.Columns.Contains("CFGPTAXRESIDREASONREMARK1") ? bllBase.String(drCurrent["CFGPTAXRESIDREASONREMARK1"], true) : "");
                cl2.OLDCGPTAXRESIDREASONREMARK2 = (Table.Columns.Contains("COLDCFGPTAXRESIDREASONREMARK2") ? bllBase.String(drCurrent["COLDCFGPTAXRESIDREASONREMARK2"], true) : "");
                cl2.NEWCGPTAXRESIDREASONREMARK2 = (Table.Columns.Contains("CFGPTAXRESIDREASONREMARK2") ? bllBase.String(drCurrent["CFGPTAXRESIDREASONREMARK2"], true) : "");
                cl2.OLDCGPTAXRESIDREASONREMARK3 = (Table.Columns.Contains("COLDCFGPTAXRESIDREASONREMARK3") ? bllBase.String(drCurrent["COLDCFGPTAXRESIDREASONREMARK3"], true) : "");
                cl2.NEWCGPTAXRESIDREASONREMARK3 = (Table.Columns.Contains("CFGPTAXRESIDREASONREMARK3") ? bllBase.String(drCurrent["CFGPTAXRESIDREASONREMARK3"], true) : "");
                cl2.OLDCGPTAXRESIDREASONREMARK4 = (Table.Columns.Contains("COLDCFGPTAXRESIDREASONREMARK4") ? bllBase.String(drCurrent["COLDCFGPTAXRESIDREASONREMARK4"], true) : "");
                cl2.NEWCGPTAXRESIDREASONREMARK4 = (Table.Columns.Contains("CFGPTAXRESIDREASONREMARK4") ? bllBase.String(drCurrent["CFGPTAXRESIDREASONREMARK4"], true) : "");
                // Unlike the other old values, the old declaration date is read from
                // DCRSDECLARATIONDATE, which has no "COLD" prefix; the new one comes from
                // DCFGPCRSDECLARATIONDATE. When a column is missing, Convert.ToDateTime parses the
                // fixed literal on every call. Code that reads these properties can only tell
                // "column absent" apart by comparing against that same date.
                cl2.OLDDGPCRSDECLARATIONDT = (Table.Columns.Contains("DCRSDECLARATIONDATE") ? bllBase.DateTime(drCurrent["DCRSDECLARATIONDATE"]) : Convert.ToDateTime("1776-01-01"));
                cl2.NEWDGPCRSDECLARATIONDT = (Table.Columns.Contains("DCFGPCRSDECLARATIONDATE") ? bllBase.DateTime(drCurrent["DCFGPCRSDECLARATIONDATE"]) : Convert.ToDateTime("1776-01-01"));
                // The remaining fields describe the audit entry itself: module, internal action,
                // modifier and machine IP. Like the business fields, they default to "" when their
                // column is absent.
                cl2.CMODULE = (Table.Columns.Contains("CMODULE") ? bllBase.String(drCurrent["CMODULE"], true) : "");
                cl2.CINTERNALACTION = (Table.Columns.Contains("CINTERNALACTION") ? bllBase.String(drCurrent["CINTERNALACTION"], true) : "");
                // This is the only read without a Contains guard, so DMODIFIEDDATE is a required
                // column. If drCurrent's table lacks it, the DataRow indexer throws
                // ArgumentException and no object is returned. The value is converted through
                // bllBase.DateTime, like the guarded dates above.
                cl2.DMODIFIEDDATE = bllBase.DateTime(drCurrent["DMODIFIEDDATE"]);
                cl2.CMODIFIEDBY = (Table.Columns.Contains("CMODIFIEDBY") ? bllBase.String(drCurrent["CMODIFIEDBY"], true) : "");
                cl2.CMACHINEIP = (Table.Columns.Contains("CMACHINEIP") ? bllBase.String(drCurrent["CMACHINEIP"], true) : "");
                // Setting cl to null only clears the local variable. The object is still reachable
                // through cl2 and is returned unchanged, so removing this line would not change
                // the result.
                cl = null;
                // The caller receives a new instance on every call and owns it; nothing here keeps
                // a reference to it. Mapping a whole table means calling this method once for each
                // row.
                return cl2;
            }
        }
    }
}
