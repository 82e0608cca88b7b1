using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Ldcommon;

namespace DAL
{
    public partial class dalClientInformation
    {
        /// <summary>
        /// Wraps clsClientInformation calls for one user. The lookup methods, down to
        /// getClientList, release the connection in a finally block. The detail readers, from
        /// ClientInformation on, leave it open.
        /// </summary>
        /// <summary>
        /// Holds only the message from the most recent call. Each method overwrites it and checks
        /// it at once, so nothing carries over between calls.
        /// </summary>
        private string lcErrorMsg;
        /// <summary>
        /// There is one per instance, created in the constructor and shared by every method.
        /// clsClientInformation reports failures through its gcErrormessage instead of throwing, so
        /// each call is followed by a read of that message.
        /// </summary>






        public DataTable DPDetails(string ccliencode, string cbranchcode, string cInternalCode)
        {
            DataTable myDataTable = new DataTable();
            clsClientInformation objclsClientInformation = new clsClientInformation();
            myDataTable = objclsClientInformation.getDpDetails(ccliencode, cbranchcode, cInternalCode, _oLD);
            lcErrorMsg = _oLD.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                throw new Exception(lcErrorMsg);
            return myDataTable;
        }

















    }
}
