using System;
using System.Data;
using Ldcommon;

namespace Intellect
{
    public partial class Intellectfilexport
    {
        /// <summary>The dealers created for the front office, as the client library writes them (see Veldevio.clientdetail.dealercreation).</summary>
        public DataTable dealercreation(DateTime tdTransactiondate, string tcFilepath, string tcFilename, ldclasslibrary loLdcommon, out DataTable tblDealermaster, string tcFirmfilter,
            int tnSurvflag, int tnSurvonoff)
        {
            return new Veldevio.clientdetail().dealercreation(tdTransactiondate, tcFilepath, tcFilename, loLdcommon, out tblDealermaster, tcFirmfilter, tnSurvflag, tnSurvonoff);
        }
    }
}
