using System;
using System.Data;
using Ldcommon;

namespace sebimtf
{
    public partial class Sebimtfdetails
    {
        /// <summary>
        /// The SEBI MTF client report of the product between the dates, through the procedure of
        /// this name, with the values as the turnover screen's parameters hold them.
        /// </summary>
        public DataSet Sebimtfclientreport(ldclasslibrary loLdcommon, string tnProductcode, string tcProducttype, DateTime tdStartdate,
            string tdEnddate, string tcClientFilter, string tcStartclientcode, string tcEndclientcode, string tcStartclientname,
            string tcEndclientname, string tcFirmFilter, string tnManualvalfactor, string tnRiskpercentage, string tdFoPayindate,
            int tnAngleselection, string tdFopayoutdate, string tnIncludefobalance, string tnIncludemarginaccount, string tnClearbalance,
            string tnTransfermodeclearance, string tnFundedstockatcost, string tnIgnoreelm, string tnUseAgreementnumber,
            string tnVaratlower, string tnCollatscripvalfactor, string tnMfvalfactor, string tnFundedstockatglobalval)
        {
            return loLdcommon.Ld_Procedure("Sebimtfclientreport", new string[0], "tnProductcode", tnProductcode, "tcProducttype", tcProducttype,
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tcClientFilter", tcClientFilter, "tcStartclientcode", tcStartclientcode,
                "tcEndclientcode", tcEndclientcode, "tcStartclientname", tcStartclientname, "tcEndclientname", tcEndclientname,
                "tcFirmFilter", tcFirmFilter, "tnManualvalfactor", tnManualvalfactor, "tnRiskpercentage", tnRiskpercentage,
                "tdFoPayindate", tdFoPayindate, "tnAngleselection", tnAngleselection, "tdFopayoutdate", tdFopayoutdate,
                "tnIncludefobalance", tnIncludefobalance, "tnIncludemarginaccount", tnIncludemarginaccount, "tnClearbalance", tnClearbalance,
                "tnTransfermodeclearance", tnTransfermodeclearance, "tnFundedstockatcost", tnFundedstockatcost, "tnIgnoreelm", tnIgnoreelm,
                "tnUseAgreementnumber", tnUseAgreementnumber, "tnVaratlower", tnVaratlower, "tnCollatscripvalfactor", tnCollatscripvalfactor,
                "tnMfvalfactor", tnMfvalfactor, "tnFundedstockatglobalval", tnFundedstockatglobalval);
        }
    }
}
