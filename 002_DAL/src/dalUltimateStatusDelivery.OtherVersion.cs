using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;


namespace DAL
{
    /// <summary>
    /// Net Final Delivery Data Availability Layer.
    /// </summary>
    public class dalUltimateStatusDelivery
    {

        /// <summary>The database.</summary>
        private Database _dbmanager;

        /// <summary>The ldcommon.</summary>
        private Ldcommon.ldclasslibrary ldcommon = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="dalUltimateStatusDelivery"/> class.
        /// </summary>
        /// <param name="vCurrUserObj">The v curr user object.</param>
        public dalUltimateStatusDelivery(Model.modUser vCurrUserObj)
        {
            // Initconnection binds this instance's ldcommon, which both methods pass to the
            // library and then kill in their finally blocks.
            _CurrentUser = vCurrUserObj;
            this.ldcommon = new Ldcommon.ldclasslibrary();
            string vCurrdbname = DBConnection.Initconnection(_CurrentUser, this.ldcommon, "");
        }

        /// <summary>
        /// _s the current user.
        /// </summary>
        /// <value>
        /// The _ current user.
        /// </value>
        private Model.modUser _CurrentUser { get; set; }


        /// <summary>
        /// Gets the net finaldelivery.
        /// </summary>
        /// <param name="tnAngleselection">The tn angleselection.</param>
        /// <param name="tcFirmFilter">The tc firm filter.</param>
        /// <param name="tdStartdate">The td startdate.</param>
        /// <param name="tnProductgroup">The tn productgroup.</param>
        /// <param name="tcClientfilter">The tc clientfilter.</param>
        /// <param name="tcScripfilter">The tc scripfilter.</param>
        /// <param name="tnLoginfirm">The tn loginfirm.</param>
        /// <returns>DataTable</returns>
        public DataTable getNetFinaldelivery(int tnAngleselection, string tcFirmFilter, DateTime tdStartdate, int tnProductgroup, string tcClientfilter,
            string tcScripfilter, int tnLoginfirm, string _ProductFilter ,int tnOnlymismatch)
        {

          
            // The finally block closes the ldcommon connection on success, on a reported error and
            // on an exception alike.
            try
            {

                DataTable vDataTable = null;
                Shortage.Shortdelivery _Short;
                Ldcommon.ldclasslibrary _ld = new Ldcommon.ldclasslibrary();
                _Short = new Shortage.Shortdelivery();
                int tnCalllevel;

                // Product group 1 maps to call level 0, and every other value, including 0 and
                // negatives, maps to 1.
                if (tnProductgroup != 1) { tnCalllevel = 1; } else { tnCalllevel = 0; }
                vDataTable = _Short.NetFinaldelivery(tnAngleselection, tcFirmFilter, tdStartdate, tnCalllevel, tcClientfilter, tcScripfilter, this.ldcommon, tnLoginfirm, _ProductFilter, _ld, tnOnlymismatch);
                // Errors come back through ldcommon.gcErrormessage rather than as exceptions, so
                // this check must run before finally kills the connection.
                string errormessage = ldcommon.gcErrormessage; if (ErrorHelper.HasError(errormessage)) throw new Exception(errormessage);
                return vDataTable;
            }
            finally
            {
                DBConnection.Kill(ldcommon);
            }

        }

        /// <summary>
        /// Gets the client list.
        /// </summary>
        /// <param name="_Angleselection">The _ angleselection.</param>
        /// <param name="_Ordercriteria">The _ ordercriteria.</param>
        /// <param name="_MainString">The _ main string.</param>
        /// <param name="tdPoadate">The td poadate.</param>
        /// <returns>DataTable</returns>
        public DataTable getClientList(int _Angleselection, string _Ordercriteria, string _MainString, DateTime tdPoadate)
        {
            try
            {
                DataTable vDataTable = null;
                Shortage.Shortdelivery _Shortage = new Shortage.Shortdelivery();
                // Only _MainString is passed as a filter, and the following filter slot is passed
                // empty; the other fixed arguments match those in
                // dalGlobalDeliveryShares.getClientList.
                vDataTable = _Shortage.getClientlisttable(_Angleselection, 0, "P", _Ordercriteria, _MainString, "", "V", ldcommon, tdPoadate);
                string errormessage = ldcommon.gcErrormessage; if (ErrorHelper.HasError(errormessage))
                {
                    
                    throw new Exception(errormessage);

                }
                return vDataTable;
            }
            finally
            {
                DBConnection.Kill(ldcommon);
            } 

        }
        
    
    
    }
}
