using System;
using System.Data;
using Ldcommon;

namespace Veldevio
{
    /// <summary>
    /// The position exports DAL's FT position export screen runs, in the forms it calls them: each
    /// hands its values to the database procedure of its own name through the session
    /// (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class clientdetail
    {
        public DataSet Ftderivativesposition(int tnOptionselected, int tnEntireclients, string tcClientcode,
            string tcFilepath, string tcFilename, ldclasslibrary loLdcommon, int tnProductclassification,
            string tcOptionwriterexposure, string tcExchangecode, DateTime tdTransactiondate, string tcOperation,
            string tcExportdatafor, int tnDealermaster, int tnDealerfrontendcode, int tnDealerexchangeselection,
            string tcVersioncontrol, string tcValue, int tnLowestdealer, ldclasslibrary loAldeRia,
            int tnIgnoreprovider, int tnCommoninternetdealer)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Ftderivativesposition", new string[0],
                "tnOptionselected", tnOptionselected, "tnEntireclients", tnEntireclients,
                "tcClientcode", tcClientcode, "tcFilepath", tcFilepath, "tcFilename", tcFilename,
                "tnProductclassification", tnProductclassification, "tcOptionwriterexposure", tcOptionwriterexposure,
                "tcExchangecode", tcExchangecode, "tdTransactiondate", tdTransactiondate, "tcOperation", tcOperation,
                "tcExportdatafor", tcExportdatafor, "tnDealermaster", tnDealermaster,
                "tnDealerfrontendcode", tnDealerfrontendcode, "tnDealerexchangeselection", tnDealerexchangeselection,
                "tcVersioncontrol", tcVersioncontrol, "tcValue", tcValue, "tnLowestdealer", tnLowestdealer,
                "tnIgnoreprovider", tnIgnoreprovider, "tnCommoninternetdealer", tnCommoninternetdealer);
            return loResult;
        }

        public DataSet Ftmtfposition(int tnOptionselected, string tcFilepath, string tcFilename, ldclasslibrary loLdcommon,
            int tnProductclassification, DateTime tdTransactiondate, string tcVersioncontrol, string tcValue,
            ldclasslibrary loAldeRia, int tnIgnoreprovider, DateTime tdTransactiondate2, int tnIpaddress,
            int tnVarmargin, int tnHasindicator, string tcExchangecode, string tcBooktypecode,
            string tcExchangeoperation, int tnDealermaster, int tnDealerfrontcode, int tnLowestdealer,
            int tnUsecommonscripmaster, int tnPartialsquareoff)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Ftmtfposition", new string[0],
                "tnOptionselected", tnOptionselected, "tcFilepath", tcFilepath, "tcFilename", tcFilename,
                "tnProductclassification", tnProductclassification, "tdTransactiondate", tdTransactiondate,
                "tcVersioncontrol", tcVersioncontrol, "tcValue", tcValue, "tnIgnoreprovider", tnIgnoreprovider,
                "tdTransactiondate2", tdTransactiondate2, "tnIpaddress", tnIpaddress, "tnVarmargin", tnVarmargin,
                "tnHasindicator", tnHasindicator, "tcExchangecode", tcExchangecode, "tcBooktypecode", tcBooktypecode,
                "tcExchangeoperation", tcExchangeoperation, "tnDealermaster", tnDealermaster,
                "tnDealerfrontcode", tnDealerfrontcode, "tnLowestdealer", tnLowestdealer,
                "tnUsecommonscripmaster", tnUsecommonscripmaster, "tnPartialsquareoff", tnPartialsquareoff);
            return loResult;
        }
    }
}
