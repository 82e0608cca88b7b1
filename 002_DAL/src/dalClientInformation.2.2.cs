using System;
using System.Linq;
using System.Text;
using System.Data;
using Microsoft.VisualBasic;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using Microsoft.VisualBasic.CompilerServices;

namespace DAL
{
    public partial class dalClientInformation : DalDispose
    {
        #region Segment Hirerarchy details
        /// <summary>
        /// Loads the segment activation rows for one client. The client, branch and internal codes
        /// are passed through unchanged, and the method throws if the helper reports an error.
        /// </summary>
        public DataTable SegmentActivationDetails(string ccliencode, string cbranchcode, string cInternalCode)
        {
            DataTable mdt_Grid = default(DataTable);
            clsClientInformation clsobj = default(clsClientInformation);
            try
            {
                mdt_Grid = new DataTable();
                clsobj = new clsClientInformation();
                // The helper object is passed as the last argument, and its gcErrormessage is
                // checked right after the call, so the call has to finish before the error is
                // read.
                mdt_Grid = clsobj.getsegmentactivatedetails(ccliencode, cbranchcode, cInternalCode,  cb4c2e49d99991bd941af79c0ce3d649d);
                // The message is copied into c4c6654ee609396e2b18ba649fc1f5a48 because the helper
                // is handed to Kill in finally. The later check and throw rely only on that copy.
                c4c6654ee609396e2b18ba649fc1f5a48 = cb4c2e49d99991bd941af79c0ce3d649d.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(c4c6654ee609396e2b18ba649fc1f5a48))
                {
                    // The exception carries only the helper's message text, and there is no catch
                    // block in this method, so it goes straight to the caller.
                    throw new Exception(c4c6654ee609396e2b18ba649fc1f5a48);
                }
                return mdt_Grid;
            }
            finally
            {
                // Kill runs whether the method returns or throws. Any new exit path added inside
                // the try is covered by this as well.
                Kill( cb4c2e49d99991bd941af79c0ce3d649d);
            }
        }
        #endregion

        #region Product Activation details
        /// <summary>
        /// Loads the product activation rows for one client, with the same codes as the segment
        /// lookup. The error check and the cleanup follow the same order as
        /// SegmentActivationDetails.
        /// </summary>
        public DataTable ProductActicaionDetails(string ccliencode, string cbranchcode, string cInternalCode)
        {
            DataTable mdt_Grid = default(DataTable);
            clsClientInformation clsobj = default(clsClientInformation);
            try
            {
                mdt_Grid = new DataTable();
                clsobj = new clsClientInformation();
                // The argument order is client, branch, internal code, then the helper. Swapping
                // the string arguments would still compile and would query with the wrong codes.
                mdt_Grid = clsobj.getproductactivatedetails(ccliencode, cbranchcode, cInternalCode, cb4c2e49d99991bd941af79c0ce3d649d);
                c4c6654ee609396e2b18ba649fc1f5a48 = cb4c2e49d99991bd941af79c0ce3d649d.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(c4c6654ee609396e2b18ba649fc1f5a48))
                {
                    throw new Exception(c4c6654ee609396e2b18ba649fc1f5a48);
                }
                return mdt_Grid;
            }
            finally
            {
                Kill( cb4c2e49d99991bd941af79c0ce3d649d);
            }
        }
        #endregion

        #region Extra Information details
        /// <summary>
        /// Loads the extra detail rows for a client within a branch. No internal code is taken
        /// here.
        /// </summary>
        public DataTable ExtraDetails(string ccliencode, string cbranchcode)
        {
            DataTable mdt_Grid = default(DataTable);
            clsClientInformation clsobj = default(clsClientInformation);
            try
            {
                mdt_Grid = new DataTable();
                clsobj = new clsClientInformation();
                // The helper goes last here, after the two codes.
                mdt_Grid = clsobj.getextradetails(ccliencode, cbranchcode,  cb4c2e49d99991bd941af79c0ce3d649d);
                c4c6654ee609396e2b18ba649fc1f5a48 = cb4c2e49d99991bd941af79c0ce3d649d.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(c4c6654ee609396e2b18ba649fc1f5a48))
                    throw new Exception(c4c6654ee609396e2b18ba649fc1f5a48);
                return mdt_Grid;
            }
            finally
            {
                Kill( cb4c2e49d99991bd941af79c0ce3d649d);
            }
        }
        #endregion

        #region Branch
        /// <summary>
        /// Loads the branch master table with no filter argument. It reads the error message,
        /// throws if one is reported, and always runs Kill, in that order.
        /// </summary>
        public DataTable BranchMasterDetail()
        {
            DataTable mdt_BranchMaster;
            clsClientInformation clsobj;
            try
            {
                mdt_BranchMaster = new DataTable();

                clsobj = new clsClientInformation();
                mdt_BranchMaster = clsobj.getbranchmaster( cb4c2e49d99991bd941af79c0ce3d649d);
                c4c6654ee609396e2b18ba649fc1f5a48 = cb4c2e49d99991bd941af79c0ce3d649d.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(c4c6654ee609396e2b18ba649fc1f5a48))
                {
                    throw new Exception(c4c6654ee609396e2b18ba649fc1f5a48);
                }
                return mdt_BranchMaster;
            }
            finally
            {
                Kill( cb4c2e49d99991bd941af79c0ce3d649d);
            }
        }

        #endregion

        #region Ucc Category
        /// <summary>
        /// Loads the UCC category lookup, using the same read-check-throw-Kill sequence as the
        /// other master loaders.
        /// </summary>
        public DataTable UccCategoryDetail()
        {
            DataTable mdt_BranchMaster;
            clsClientInformation clsobj;
            try
            {
                mdt_BranchMaster = new DataTable();

                clsobj = new clsClientInformation();
                mdt_BranchMaster = clsobj.getUccCategory( cb4c2e49d99991bd941af79c0ce3d649d);
                c4c6654ee609396e2b18ba649fc1f5a48 = cb4c2e49d99991bd941af79c0ce3d649d.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(c4c6654ee609396e2b18ba649fc1f5a48))
                    throw new Exception(c4c6654ee609396e2b18ba649fc1f5a48);
                return mdt_BranchMaster;
            }
            finally
            {
                Kill( cb4c2e49d99991bd941af79c0ce3d649d);
            }
        }
        #endregion

        #region Ucc Sub Category
        /// <summary>
        /// Loads the UCC sub-category lookup. The method takes no category argument, so any link to
        /// a category is left to the caller.
        /// </summary>
        public DataTable UccSubCategoryDetail()
        {
            DataTable mdt_BranchMaster;
            clsClientInformation clsobj;
            try
            {
                mdt_BranchMaster = new DataTable();

                clsobj = new clsClientInformation();
                mdt_BranchMaster = clsobj.getUccSubCategory( cb4c2e49d99991bd941af79c0ce3d649d);
                c4c6654ee609396e2b18ba649fc1f5a48 = cb4c2e49d99991bd941af79c0ce3d649d.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(c4c6654ee609396e2b18ba649fc1f5a48))
                {
                    throw new Exception(c4c6654ee609396e2b18ba649fc1f5a48);
                }
                return mdt_BranchMaster;
            }
            finally
            {
                Kill( cb4c2e49d99991bd941af79c0ce3d649d);
            }
        }
        #endregion

        #region Family Master
        /// <summary>
        /// Loads the family master rows for one branch.
        /// </summary>
        public DataTable FamilyMasterDetail(string cbranchcode)
        {
            DataTable mdt_BranchMaster;
            clsClientInformation clsobj;
            try
            {
                mdt_BranchMaster = new DataTable();

                clsobj = new clsClientInformation();
                // The argument order is reversed compared with the other code-taking calls: the
                // helper comes first and the branch code second.
                mdt_BranchMaster = clsobj.getfamilymaster(cb4c2e49d99991bd941af79c0ce3d649d, cbranchcode);
                c4c6654ee609396e2b18ba649fc1f5a48 = cb4c2e49d99991bd941af79c0ce3d649d.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(c4c6654ee609396e2b18ba649fc1f5a48))
                {
                    throw new Exception(c4c6654ee609396e2b18ba649fc1f5a48);
                }
                return mdt_BranchMaster;
            }
            finally
            {
                Kill( cb4c2e49d99991bd941af79c0ce3d649d);
            }
        }
        #endregion

        #region Bank
        /// <summary>
        /// Loads the bank master table.
        /// </summary>
        public DataTable BankMasterDetail()
        {
            DataTable mdt_BranchMaster;
            clsClientInformation clsobj;
            try
            {
                mdt_BranchMaster = new DataTable();

                clsobj = new clsClientInformation();
                mdt_BranchMaster = clsobj.getBankMaster( cb4c2e49d99991bd941af79c0ce3d649d);
                c4c6654ee609396e2b18ba649fc1f5a48 = cb4c2e49d99991bd941af79c0ce3d649d.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(c4c6654ee609396e2b18ba649fc1f5a48))
                {
                    throw new Exception(c4c6654ee609396e2b18ba649fc1f5a48);
                }
                return mdt_BranchMaster;
            }
            finally
            {
                Kill( cb4c2e49d99991bd941af79c0ce3d649d);
            }
        }
        #endregion

        #region Dp Master
        /// <summary>
        /// Loads the depository participant master table.
        /// </summary>
        public DataTable DpMasterDetail()
        {
            DataTable mdt_BranchMaster;
            clsClientInformation clsobj;
            try
            {
                mdt_BranchMaster = new DataTable();

                clsobj = new clsClientInformation();
                mdt_BranchMaster = clsobj.getDPMaster( cb4c2e49d99991bd941af79c0ce3d649d);
                c4c6654ee609396e2b18ba649fc1f5a48 = cb4c2e49d99991bd941af79c0ce3d649d.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(c4c6654ee609396e2b18ba649fc1f5a48))
                {
                    throw new Exception(c4c6654ee609396e2b18ba649fc1f5a48);
                }
                return mdt_BranchMaster;
            }
            finally
            {
                Kill( cb4c2e49d99991bd941af79c0ce3d649d);
            }
        }
        #endregion
        
        #region POA ID Master
        /// <summary>
        /// Loads the POA ID master table.
        /// </summary>
        public DataTable POAIDMasterDetail()
        {
            DataTable mdt_BranchMaster;
            clsClientInformation clsobj;
            try
            {
                mdt_BranchMaster = new DataTable();

                clsobj = new clsClientInformation();
                mdt_BranchMaster = clsobj.getPOAIDMaster( cb4c2e49d99991bd941af79c0ce3d649d);
                c4c6654ee609396e2b18ba649fc1f5a48 = cb4c2e49d99991bd941af79c0ce3d649d.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(c4c6654ee609396e2b18ba649fc1f5a48))
                {
                    throw new Exception(c4c6654ee609396e2b18ba649fc1f5a48);
                }
                return mdt_BranchMaster;
            }
            finally
            {
                Kill( cb4c2e49d99991bd941af79c0ce3d649d);
            }
        }
        #endregion

        #region Exchange Master
        /// <summary>
        /// Loads the exchange master table.
        /// </summary>
        public DataTable ExchangeMasterDetail()
        {
            DataTable mdt_BranchMaster;
            clsClientInformation clsobj;
            try
            {
                mdt_BranchMaster = new DataTable();

                clsobj = new clsClientInformation();
                mdt_BranchMaster = clsobj.getExchangeMaster( cb4c2e49d99991bd941af79c0ce3d649d);
                c4c6654ee609396e2b18ba649fc1f5a48 = cb4c2e49d99991bd941af79c0ce3d649d.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(c4c6654ee609396e2b18ba649fc1f5a48))
                    throw new Exception(c4c6654ee609396e2b18ba649fc1f5a48);
                return mdt_BranchMaster;
            }
            finally
            {
                Kill( cb4c2e49d99991bd941af79c0ce3d649d);
            }
        }
        #endregion
        
        #region Label identifier
        /// <summary>
        /// Loads the label identifiers through getLabelIdentifier. Unlike its neighbours, this
        /// public method keeps the get prefix and lower-case naming.
        /// </summary>
        public DataTable getLabelidentifier()
        {
            DataTable mdt_BranchMaster;
            clsClientInformation clsobj;
            try
            {
                mdt_BranchMaster = new DataTable();

                clsobj = new clsClientInformation();
                mdt_BranchMaster = clsobj.getLabelIdentifier( cb4c2e49d99991bd941af79c0ce3d649d);
                c4c6654ee609396e2b18ba649fc1f5a48 = cb4c2e49d99991bd941af79c0ce3d649d.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(c4c6654ee609396e2b18ba649fc1f5a48))
                {
                    throw new Exception(c4c6654ee609396e2b18ba649fc1f5a48);
                }
                return mdt_BranchMaster;
            }
            finally
            {
               Kill( cb4c2e49d99991bd941af79c0ce3d649d);
            }
        }
        #endregion

        #region Product Master
        /// <summary>
        /// Loads the product master table.
        /// </summary>
        public DataTable ProductMasterDetail()
        {
            DataTable mdt_BranchMaster;
            clsClientInformation clsobj;
            try
            {
                mdt_BranchMaster = new DataTable();

                clsobj = new clsClientInformation();
                mdt_BranchMaster = clsobj.getProductMaster( cb4c2e49d99991bd941af79c0ce3d649d);
                c4c6654ee609396e2b18ba649fc1f5a48 = cb4c2e49d99991bd941af79c0ce3d649d.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(c4c6654ee609396e2b18ba649fc1f5a48))
                {
                    throw new Exception(c4c6654ee609396e2b18ba649fc1f5a48);
                }
                return mdt_BranchMaster;
            }
            finally
            {
               Kill( cb4c2e49d99991bd941af79c0ce3d649d);
            }
        }
        #endregion
        
        #region Client Detail
        public DataTable ClientDetail()
        {
            DataTable mdt_BranchMaster;
            clsClientInformation clsobj;
            try
            {
                mdt_BranchMaster = new DataTable();

                clsobj = new clsClientInformation();
                // getClientDetail takes no client or branch code, so the filtering of rows depends
                // entirely on that method.
                mdt_BranchMaster = clsobj.getClientDetail( cb4c2e49d99991bd941af79c0ce3d649d);
                c4c6654ee609396e2b18ba649fc1f5a48 = cb4c2e49d99991bd941af79c0ce3d649d.gcErrormessage;
                // Unlike every other method in this class, this one tests the message with
                // ErrorHelper.HasError and not HasErrorNoDet. Changing it to match the others
                // could change which messages raise an exception here.
                if (ErrorHelper.HasError(c4c6654ee609396e2b18ba649fc1f5a48))
                    throw new Exception(c4c6654ee609396e2b18ba649fc1f5a48);
                return mdt_BranchMaster;
            }
            finally
            {
                Kill( cb4c2e49d99991bd941af79c0ce3d649d);
            }
        }
        #endregion

        #region Brokerage Master
        /// <summary>
        /// BrokerageDetail calls getJobbingBrokMast, not getBrokMast. The general brokerage master
        /// is loaded by BrokMastDetail below.
        /// </summary>
        public DataTable BrokerageDetail()
        {
            DataTable mdt_BranchMaster;
            clsClientInformation clsobj;
            try
            {
                mdt_BranchMaster = new DataTable();

                clsobj = new clsClientInformation();
                mdt_BranchMaster = clsobj.getJobbingBrokMast( cb4c2e49d99991bd941af79c0ce3d649d);
                c4c6654ee609396e2b18ba649fc1f5a48 = cb4c2e49d99991bd941af79c0ce3d649d.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(c4c6654ee609396e2b18ba649fc1f5a48))
                {
                    throw new Exception(c4c6654ee609396e2b18ba649fc1f5a48);
                }
                return mdt_BranchMaster;
            }
            finally
            {
                Kill( cb4c2e49d99991bd941af79c0ce3d649d);
            }
        }
        #endregion

        #region Brok Mast
        /// <summary>
        /// Loads the table returned by getBrokMast.
        /// </summary>
        public DataTable BrokMastDetail()
        {
            DataTable mdt_BranchMaster;
            clsClientInformation clsobj;
            try
            {
                mdt_BranchMaster = new DataTable();

                clsobj = new clsClientInformation();
                mdt_BranchMaster = clsobj.getBrokMast( cb4c2e49d99991bd941af79c0ce3d649d);
                c4c6654ee609396e2b18ba649fc1f5a48 = cb4c2e49d99991bd941af79c0ce3d649d.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(c4c6654ee609396e2b18ba649fc1f5a48))
                {
                    throw new Exception(c4c6654ee609396e2b18ba649fc1f5a48);
                }
                return mdt_BranchMaster;
            }
            finally
            {
                Kill( cb4c2e49d99991bd941af79c0ce3d649d);
            }
        }
        #endregion

        #region Span Short Fall
        /// <summary>
        /// Loads the table returned by getSpanShortMast.
        /// </summary>
        public DataTable SpanShortFallDetail()
        {
            DataTable mdt_BranchMaster;
            clsClientInformation clsobj;
            try
            {
                mdt_BranchMaster = new DataTable();

                clsobj = new clsClientInformation();
                mdt_BranchMaster = clsobj.getSpanShortMast( cb4c2e49d99991bd941af79c0ce3d649d);
                c4c6654ee609396e2b18ba649fc1f5a48 = cb4c2e49d99991bd941af79c0ce3d649d.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(c4c6654ee609396e2b18ba649fc1f5a48))
                    throw new Exception(c4c6654ee609396e2b18ba649fc1f5a48);
                return mdt_BranchMaster;
            }
            finally
            {
                Kill( cb4c2e49d99991bd941af79c0ce3d649d);
            }
        }
        #endregion

        #region Delivery Masster
        /// <summary>
        /// Loads the delivery master table.
        /// </summary>
        public DataTable DeliveryMastDetail()
        {
            DataTable mdt_BranchMaster;
            clsClientInformation clsobj;
            try
            {
                mdt_BranchMaster = new DataTable();

                clsobj = new clsClientInformation();
                mdt_BranchMaster = clsobj.getDeliveryMast( cb4c2e49d99991bd941af79c0ce3d649d);
                c4c6654ee609396e2b18ba649fc1f5a48 = cb4c2e49d99991bd941af79c0ce3d649d.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(c4c6654ee609396e2b18ba649fc1f5a48))
                {
                    throw new Exception(c4c6654ee609396e2b18ba649fc1f5a48);
                }
                return mdt_BranchMaster;
            }
            finally
            {
                Kill( cb4c2e49d99991bd941af79c0ce3d649d);
            }
        }
        #endregion

        #region Carry Forward Brok Master
        /// <summary>
        /// Loads the carry-forward brokerage master table.
        /// </summary>
        public DataTable CarryFwdBrokMastDetail()
        {
            DataTable mdt_BranchMaster;
            clsClientInformation clsobj;
            try
            {
                mdt_BranchMaster = new DataTable();

                clsobj = new clsClientInformation();
                mdt_BranchMaster = clsobj.getCarryForwardMast( cb4c2e49d99991bd941af79c0ce3d649d);
                c4c6654ee609396e2b18ba649fc1f5a48 = cb4c2e49d99991bd941af79c0ce3d649d.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(c4c6654ee609396e2b18ba649fc1f5a48))
                {
                    throw new Exception(c4c6654ee609396e2b18ba649fc1f5a48);
                }
                return mdt_BranchMaster;
            }
            finally
            {
                Kill( cb4c2e49d99991bd941af79c0ce3d649d);
            }
        }
        #endregion

        #region Turn Master
        /// <summary>
        /// Loads the turnover master table returned by getTurnMast.
        /// </summary>
        public DataTable TurnMastDetail()
        {
            DataTable mdt_BranchMaster;
            clsClientInformation clsobj;
            try
            {
                mdt_BranchMaster = new DataTable();

                clsobj = new clsClientInformation();
                mdt_BranchMaster = clsobj.getTurnMast(cb4c2e49d99991bd941af79c0ce3d649d);
                c4c6654ee609396e2b18ba649fc1f5a48 = cb4c2e49d99991bd941af79c0ce3d649d.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(c4c6654ee609396e2b18ba649fc1f5a48))
                {
                    throw new Exception(c4c6654ee609396e2b18ba649fc1f5a48);
                }
                return mdt_BranchMaster;
            }
            finally
            {
                Kill( cb4c2e49d99991bd941af79c0ce3d649d);
            }
        }
        #endregion

        #region Extra Charges Master
        /// <summary>
        /// Loads the extra charges master table.
        /// </summary>
        public DataTable ChargesMasterDetail()
        {
            DataTable mdt_BranchMaster;
            clsClientInformation clsobj;
            try
            {
                mdt_BranchMaster = new DataTable();

                clsobj = new clsClientInformation();
                mdt_BranchMaster = clsobj.getExtraChargesMast(cb4c2e49d99991bd941af79c0ce3d649d);
                c4c6654ee609396e2b18ba649fc1f5a48 = cb4c2e49d99991bd941af79c0ce3d649d.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(c4c6654ee609396e2b18ba649fc1f5a48))
                {
                    throw new Exception(c4c6654ee609396e2b18ba649fc1f5a48);
                }
                return mdt_BranchMaster;
            }
            finally
            {
                Kill( cb4c2e49d99991bd941af79c0ce3d649d);
            }
        }
        #endregion

        #region Span Charges Master
        /// <summary>
        /// Loads the span charges master table.
        /// </summary>
        public DataTable SpanChargeMasterDetail()
        {
            DataTable mdt_BranchMaster;
            clsClientInformation clsobj;
            try
            {
                mdt_BranchMaster = new DataTable();

                clsobj = new clsClientInformation();
                mdt_BranchMaster = clsobj.getSpanChargesMast(cb4c2e49d99991bd941af79c0ce3d649d);
                c4c6654ee609396e2b18ba649fc1f5a48 = cb4c2e49d99991bd941af79c0ce3d649d.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(c4c6654ee609396e2b18ba649fc1f5a48))
                {
                    throw new Exception(c4c6654ee609396e2b18ba649fc1f5a48);
                }
                return mdt_BranchMaster;
            }
            finally
            {
                Kill( cb4c2e49d99991bd941af79c0ce3d649d);
            }
        }
        #endregion

        #region Sms Message Lookup
        /// <summary>
        /// Loads the SMS message lookup table.
        /// </summary>
        public DataTable SmsMessageDetail()
        {
            DataTable mdt_BranchMaster;
            clsClientInformation clsobj;
            try
            {
                mdt_BranchMaster = new DataTable();

                clsobj = new clsClientInformation();
                mdt_BranchMaster = clsobj.getSmsMessageLookup( cb4c2e49d99991bd941af79c0ce3d649d);
                c4c6654ee609396e2b18ba649fc1f5a48 = cb4c2e49d99991bd941af79c0ce3d649d.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(c4c6654ee609396e2b18ba649fc1f5a48))
                {
                    throw new Exception(c4c6654ee609396e2b18ba649fc1f5a48);
                }
                return mdt_BranchMaster;
            }
            finally
            {
                Kill( cb4c2e49d99991bd941af79c0ce3d649d);
            }
        }
        #endregion

        #region Nominee Relationship Lookup 

        /// <summary>
        /// Loads the nominee relationship lookup.
        /// </summary>
        public DataTable NomineeRelationshipLookup()
        {
            DataTable mdt_BranchMaster;
            clsClientInformation clsobj;
            try
            {
                mdt_BranchMaster = new DataTable();

                clsobj = new clsClientInformation();
                mdt_BranchMaster = clsobj.getNomineeRelationshipLookup( cb4c2e49d99991bd941af79c0ce3d649d);
                c4c6654ee609396e2b18ba649fc1f5a48 = cb4c2e49d99991bd941af79c0ce3d649d.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(c4c6654ee609396e2b18ba649fc1f5a48))
                {
                    throw new Exception(c4c6654ee609396e2b18ba649fc1f5a48);
                }
                return mdt_BranchMaster;
            }
            finally
            {
                Kill( cb4c2e49d99991bd941af79c0ce3d649d);
            }
        }
        #endregion

        #region Segment Master
        /// <summary>
        /// Loads the segment master table. This is unrelated to the per-client activation rows from
        /// SegmentActivationDetails.
        /// </summary>
        public DataTable SegmentMasterDetail()
        {
            DataTable mdt_BranchMaster;
            clsClientInformation clsobj;
            try
            {
                mdt_BranchMaster = new DataTable();

                clsobj = new clsClientInformation();
                mdt_BranchMaster = clsobj.getSegmentMaster( cb4c2e49d99991bd941af79c0ce3d649d);
                c4c6654ee609396e2b18ba649fc1f5a48 = cb4c2e49d99991bd941af79c0ce3d649d.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(c4c6654ee609396e2b18ba649fc1f5a48))
                {
                    throw new Exception(c4c6654ee609396e2b18ba649fc1f5a48);
                }
                return mdt_BranchMaster;
            }
            finally
            {
                Kill( cb4c2e49d99991bd941af79c0ce3d649d);
            }
        }
        #endregion

        #region Setup Parameters
        /// <summary>
        /// Returns the setup parameter rows (description, short key, parameter and parameter type)
        /// for one firm and financial year. Both values are placed into the query text as quoted
        /// strings.
        /// </summary>
        public DataTable GetSetupParameters(string vFirmNumber, string vFinancialYear)
        {
            DataTable mdt_GetSetupParams;

            // The query text is built by hand here instead of going through clsClientInformation,
            // and it is sent to Ld_Datatable as one finished string.
            System.Text.StringBuilder oSQLs = new System.Text.StringBuilder();

            try
            {

                // The literal ends inside an open single quote, so the next Append must supply the
                // firm number and then close that quote before " and FinancialYear".
                oSQLs.Append("select Description,Shortkey,Param,ParamType from setupparameters where FirmNumber = '");
                // Each embedded single quote is doubled so that a value such as O'Neil becomes
                // O''Neil and stays inside its SQL string literal instead of ending it. A null
                // argument short-circuits through ?. and AppendFormat writes it as nothing, so the
                // filter compares against '' rather than failing.
                oSQLs.AppendFormat("{0}' and FinancialYear='{1}'", vFirmNumber?.Replace("'", "''"), vFinancialYear?.Replace("'", "''"));

                mdt_GetSetupParams = new DataTable();

                // The returned table replaces the one created just above, so callers get whatever
                // Ld_Datatable hands back.
                mdt_GetSetupParams = cb4c2e49d99991bd941af79c0ce3d649d.Ld_Datatable(oSQLs.ToString());
                // The error text has to be read from the helper before the finally block runs Kill
                // on it.
                c4c6654ee609396e2b18ba649fc1f5a48 = cb4c2e49d99991bd941af79c0ce3d649d.gcErrormessage;
                // When ErrorHelper.HasErrorNoDet reports an error, the helper's message becomes
                // the exception text and no table is returned.
                if (ErrorHelper.HasErrorNoDet(c4c6654ee609396e2b18ba649fc1f5a48)) throw new Exception(c4c6654ee609396e2b18ba649fc1f5a48);
                return mdt_GetSetupParams;
            }
            finally
            {
                // This runs on the normal return and also when the exception above is thrown, so
                // the helper is always passed to Kill once per call.
                Kill( cb4c2e49d99991bd941af79c0ce3d649d);
            }
        }
        #endregion

        #region PAN Exempt
        /// <summary>
        /// Loads the PAN exempt lookup.
        /// </summary>
        public DataTable PanExemptDetail()
        {
            DataTable mdt_BranchMaster;
            clsClientInformation clsobj;
            try
            {
                mdt_BranchMaster = new DataTable();

                clsobj = new clsClientInformation();
                mdt_BranchMaster = clsobj.getPanExempt( cb4c2e49d99991bd941af79c0ce3d649d);
                c4c6654ee609396e2b18ba649fc1f5a48 = cb4c2e49d99991bd941af79c0ce3d649d.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(c4c6654ee609396e2b18ba649fc1f5a48))
                {
                    throw new Exception(c4c6654ee609396e2b18ba649fc1f5a48);
                }
                return mdt_BranchMaster;
            }
            finally
            {
                Kill( cb4c2e49d99991bd941af79c0ce3d649d);
            }
        }
        #endregion

        #region Kra Lookup
        /// <summary>
        /// Loads the residence status lookup, which sits in the KRA lookup region.
        /// </summary>
        public DataTable ResidenceStatusDetail()
        {
            DataTable mdt_BranchMaster;
            clsClientInformation clsobj;
            try
            {
                mdt_BranchMaster = new DataTable();

                clsobj = new clsClientInformation();
                mdt_BranchMaster = clsobj.getResidenceStatus( cb4c2e49d99991bd941af79c0ce3d649d);
                c4c6654ee609396e2b18ba649fc1f5a48 = cb4c2e49d99991bd941af79c0ce3d649d.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(c4c6654ee609396e2b18ba649fc1f5a48))
                {
                    throw new Exception(c4c6654ee609396e2b18ba649fc1f5a48);
                }
                return mdt_BranchMaster;
            }
            finally
            {
                Kill( cb4c2e49d99991bd941af79c0ce3d649d);
            }
        }
        #endregion
        
        #region Kra Nri Proof
        /// <summary>
        /// Loads the KRA NRI proof lookup.
        /// </summary>
        public DataTable KraNriProofDetail()
        {
            DataTable mdt_BranchMaster;
            clsClientInformation clsobj;
            try
            {
                mdt_BranchMaster = new DataTable();

                clsobj = new clsClientInformation();
                mdt_BranchMaster = clsobj.getKraNriProof( cb4c2e49d99991bd941af79c0ce3d649d);
                c4c6654ee609396e2b18ba649fc1f5a48 = cb4c2e49d99991bd941af79c0ce3d649d.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(c4c6654ee609396e2b18ba649fc1f5a48))
                {
                    throw new Exception(c4c6654ee609396e2b18ba649fc1f5a48);
                }
                return mdt_BranchMaster;
            }
            finally
            {
                Kill( cb4c2e49d99991bd941af79c0ce3d649d);
            }
        }
        #endregion

        #region Nationilty lookup
        /// <summary>
        /// Loads the nationality lookup through getNationilitylookup. The spelling is kept as
        /// declared.
        /// </summary>
        public DataTable NationilitylookupDetail()
        {
            DataTable mdt_BranchMaster;
            clsClientInformation clsobj;
            try
            {
                mdt_BranchMaster = new DataTable();

                clsobj = new clsClientInformation();
                mdt_BranchMaster = clsobj.getNationilitylookup( cb4c2e49d99991bd941af79c0ce3d649d);
                c4c6654ee609396e2b18ba649fc1f5a48 = cb4c2e49d99991bd941af79c0ce3d649d.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(c4c6654ee609396e2b18ba649fc1f5a48))
                {
                    throw new Exception(c4c6654ee609396e2b18ba649fc1f5a48);
                }
                return mdt_BranchMaster;
            }
            finally
            {
                Kill( cb4c2e49d99991bd941af79c0ce3d649d);
            }
        }
        #endregion

        #region Kra Id Proof
        /// <summary>
        /// Loads the KRA identity proof lookup.
        /// </summary>
        public DataTable KraIDProofDetail()
        {
            DataTable mdt_BranchMaster;
            clsClientInformation clsobj;
            try
            {
                mdt_BranchMaster = new DataTable();

                clsobj = new clsClientInformation();
                mdt_BranchMaster = clsobj.getKraIDProof( cb4c2e49d99991bd941af79c0ce3d649d);
                c4c6654ee609396e2b18ba649fc1f5a48 = cb4c2e49d99991bd941af79c0ce3d649d.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(c4c6654ee609396e2b18ba649fc1f5a48))
                {
                    throw new Exception(c4c6654ee609396e2b18ba649fc1f5a48);
                }
                return mdt_BranchMaster;
            }
            finally
            {
                Kill( cb4c2e49d99991bd941af79c0ce3d649d);
            }
        }
        #endregion

        #region FATCA ID PROOF
        /// <summary>
        /// Loads the FATCA identity proof lookup.
        /// </summary>
        public DataTable FatcaIDProofDetail()
        {
            DataTable mdt_BranchMaster;
            clsClientInformation clsobj;
            try
            {
                mdt_BranchMaster = new DataTable();

                clsobj = new clsClientInformation();
                mdt_BranchMaster = clsobj.getFatcaIDProof( cb4c2e49d99991bd941af79c0ce3d649d);
                c4c6654ee609396e2b18ba649fc1f5a48 = cb4c2e49d99991bd941af79c0ce3d649d.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(c4c6654ee609396e2b18ba649fc1f5a48))
                {
                    throw new Exception(c4c6654ee609396e2b18ba649fc1f5a48);
                }
                return mdt_BranchMaster;
            }
            finally
            {
                Kill( cb4c2e49d99991bd941af79c0ce3d649d);
            }
        }
        #endregion

        #region Kra Occupation
        /// <summary>
        /// Loads the KRA occupation lookup.
        /// </summary>
        public DataTable KraOccupationDetail()
        {
            DataTable mdt_BranchMaster;
            clsClientInformation clsobj;
            try
            {
                mdt_BranchMaster = new DataTable();

                clsobj = new clsClientInformation();
                mdt_BranchMaster = clsobj.getKraOccupation( cb4c2e49d99991bd941af79c0ce3d649d);
                c4c6654ee609396e2b18ba649fc1f5a48 = cb4c2e49d99991bd941af79c0ce3d649d.gcErrormessage;
                // The check and the throw are on one line here, but they behave the same as the
                // braced form elsewhere.
                if (ErrorHelper.HasErrorNoDet(c4c6654ee609396e2b18ba649fc1f5a48)) throw new Exception(c4c6654ee609396e2b18ba649fc1f5a48);
                return mdt_BranchMaster;
            }
            finally
            {
                Kill( cb4c2e49d99991bd941af79c0ce3d649d);
            }
        }
        #endregion

        #region Kra Pep Status
        /// <summary>
        /// Loads the KRA PEP status lookup.
        /// </summary>
        public DataTable KraPepStatusDetail()
        {
            DataTable mdt_BranchMaster;
            clsClientInformation clsobj;
            try
            {
                mdt_BranchMaster = new DataTable();

                clsobj = new clsClientInformation();
                mdt_BranchMaster = clsobj.getKraPepStatus( cb4c2e49d99991bd941af79c0ce3d649d);
                c4c6654ee609396e2b18ba649fc1f5a48 = cb4c2e49d99991bd941af79c0ce3d649d.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(c4c6654ee609396e2b18ba649fc1f5a48))
                {
                    throw new Exception(c4c6654ee609396e2b18ba649fc1f5a48);
                }
                return mdt_BranchMaster;
            }
            finally
            {
                Kill( cb4c2e49d99991bd941af79c0ce3d649d);
            }
        }
        #endregion

        #region Kra Doc Submission
        /// <summary>
        /// Loads the KRA document submission lookup.
        /// </summary>
        public DataTable KraDocSubmissionDetail()
        {
            DataTable mdt_BranchMaster;
            clsClientInformation clsobj;
            try
            {
                mdt_BranchMaster = new DataTable();

                clsobj = new clsClientInformation();
                mdt_BranchMaster = clsobj.getKraDocSubmission( cb4c2e49d99991bd941af79c0ce3d649d);
                c4c6654ee609396e2b18ba649fc1f5a48 = cb4c2e49d99991bd941af79c0ce3d649d.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(c4c6654ee609396e2b18ba649fc1f5a48))
                {
                    throw new Exception(c4c6654ee609396e2b18ba649fc1f5a48);
                }
                return mdt_BranchMaster;
            }
            finally
            {
                Kill( cb4c2e49d99991bd941af79c0ce3d649d);
            }
        }
        #endregion

        #region Kra Company Status
        /// <summary>
        /// Loads the KRA company status lookup.
        /// </summary>
        public DataTable KraCompanyStatusDetail()
        {
            DataTable mdt_BranchMaster;
            clsClientInformation clsobj;
            try
            {
                mdt_BranchMaster = new DataTable();

                clsobj = new clsClientInformation();
                mdt_BranchMaster = clsobj.getKraCompanyStatus( cb4c2e49d99991bd941af79c0ce3d649d);
                c4c6654ee609396e2b18ba649fc1f5a48 = cb4c2e49d99991bd941af79c0ce3d649d.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(c4c6654ee609396e2b18ba649fc1f5a48))
                {
                    throw new Exception(c4c6654ee609396e2b18ba649fc1f5a48);
                }
                return mdt_BranchMaster;
            }
            finally
            {
                Kill( cb4c2e49d99991bd941af79c0ce3d649d);
            }
        }
        #endregion

        #region Kra Pan Relation
        /// <summary>
        /// Loads the table returned by getKraPanRelationShip.
        /// </summary>
        public DataTable KraPanRelationDetail()
        {
            DataTable mdt_BranchMaster;
            clsClientInformation clsobj;
            try
            {
                mdt_BranchMaster = new DataTable();

                clsobj = new clsClientInformation();
                mdt_BranchMaster = clsobj.getKraPanRelationShip( cb4c2e49d99991bd941af79c0ce3d649d);
                c4c6654ee609396e2b18ba649fc1f5a48 = cb4c2e49d99991bd941af79c0ce3d649d.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(c4c6654ee609396e2b18ba649fc1f5a48))
                {
                    throw new Exception(c4c6654ee609396e2b18ba649fc1f5a48);
                }
                return mdt_BranchMaster;
            }
            finally
            {
                Kill( cb4c2e49d99991bd941af79c0ce3d649d);
            }
        }
        #endregion

        #region Kay Address Proof
        /// <summary>
        /// Loads the KRA address proof lookup.
        /// </summary>
        public DataTable KraAddressProofDetail()
        {
            DataTable mdt_BranchMaster;
            clsClientInformation clsobj;
            try
            {
                mdt_BranchMaster = new DataTable();

                clsobj = new clsClientInformation();
                mdt_BranchMaster = clsobj.getKraAddressProof( cb4c2e49d99991bd941af79c0ce3d649d);
                c4c6654ee609396e2b18ba649fc1f5a48 = cb4c2e49d99991bd941af79c0ce3d649d.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(c4c6654ee609396e2b18ba649fc1f5a48))
                {
                    throw new Exception(c4c6654ee609396e2b18ba649fc1f5a48);
                }
                return mdt_BranchMaster;
            }
            finally
            {
                Kill(cb4c2e49d99991bd941af79c0ce3d649d);
            }
        }
        #endregion

        #region Country Look up
        /// <summary>
        /// Loads the general country lookup. The KRA country list comes from CountryKraLookupDetail
        /// below.
        /// </summary>
        public DataTable CountryLookupDetail()
        {
            DataTable mdt_BranchMaster;
            clsClientInformation clsobj;
            try
            {
                mdt_BranchMaster = new DataTable();

                clsobj = new clsClientInformation();
                mdt_BranchMaster = clsobj.getCountryLookup( cb4c2e49d99991bd941af79c0ce3d649d);
                c4c6654ee609396e2b18ba649fc1f5a48 = cb4c2e49d99991bd941af79c0ce3d649d.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(c4c6654ee609396e2b18ba649fc1f5a48))
                {
                    throw new Exception(c4c6654ee609396e2b18ba649fc1f5a48);
                }
                return mdt_BranchMaster;
            }
            finally
            {
                Kill( cb4c2e49d99991bd941af79c0ce3d649d);
            }
        }
        #endregion

        #region Kra Country Lookup
        /// <summary>
        /// Loads the KRA country lookup, which is separate from CountryLookupDetail.
        /// </summary>
        public DataTable CountryKraLookupDetail()
        {
            DataTable mdt_BranchMaster;
            clsClientInformation clsobj;
            try
            {
                mdt_BranchMaster = new DataTable();

                clsobj = new clsClientInformation();
                mdt_BranchMaster = clsobj.getKraCountryLookup( cb4c2e49d99991bd941af79c0ce3d649d);
                c4c6654ee609396e2b18ba649fc1f5a48 = cb4c2e49d99991bd941af79c0ce3d649d.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(c4c6654ee609396e2b18ba649fc1f5a48))
                {
                    throw new Exception(c4c6654ee609396e2b18ba649fc1f5a48);
                }
                return mdt_BranchMaster;
            }
            finally
            {
                Kill( cb4c2e49d99991bd941af79c0ce3d649d);
            }
        }
        #endregion
      
        #region State Look up
        /// <summary>
        /// Loads the state lookup. No country argument is passed, so any narrowing by country is
        /// left to the caller.
        /// </summary>
        public DataTable StateLookupDetail()
        {
            DataTable mdt_BranchMaster;
            clsClientInformation clsobj;
            try
            {
                mdt_BranchMaster = new DataTable();

                clsobj = new clsClientInformation();
                mdt_BranchMaster = clsobj.getStateLookup( cb4c2e49d99991bd941af79c0ce3d649d);
                c4c6654ee609396e2b18ba649fc1f5a48 = cb4c2e49d99991bd941af79c0ce3d649d.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(c4c6654ee609396e2b18ba649fc1f5a48))
                {
                    throw new Exception(c4c6654ee609396e2b18ba649fc1f5a48);
                }
                return mdt_BranchMaster;
            }
            finally
            {
                Kill( cb4c2e49d99991bd941af79c0ce3d649d);
            }
        }
        #endregion
    }
}
