/*
 * Gets the nominee relationship lookup through clsClientInformation over the instance's shared
 * _oLD. It copies _oLD's error message into lcErrorMsg and raises that message when HasErrorNoDet
 * flags it. In every case it kills _oLD's session before leaving, so each call ends the session it
 * ran on.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using Microsoft.VisualBasic;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.VisualBasic.CompilerServices;

namespace DAL
{
    public partial class dalClientInformation : DalDispose
    {
        #region Segment Hirerarchy details
        #endregion

        #region Product Activation details
        #endregion

        #region Extra Information details
        #endregion

        #region Branch

        #endregion

        #region Ucc Category
        #endregion

        #region Ucc Sub Category
        #endregion

        #region Family Master
        #endregion

        #region Bank
        #endregion

        #region Dp Master
        #endregion
        
        #region POA ID Master
        #endregion

        #region Exchange Master
        #endregion
        
        #region Label identifier
        #endregion

        #region Product Master
        #endregion
        
        #region Client Detail
        #endregion

        #region Brokerage Master
        #endregion

        #region Brok Mast
        #endregion

        #region Span Short Fall
        #endregion

        #region Delivery Masster
        #endregion

        #region Carry Forward Brok Master
        #endregion

        #region Turn Master
        #endregion

        #region Extra Charges Master
        #endregion

        #region Span Charges Master
        #endregion

        #region Sms Message Lookup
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
                // The empty table made here is replaced by the lookup's result two lines below.
                mdt_BranchMaster = new DataTable();

                clsobj = new clsClientInformation();
                // The lookup runs on _oLD, which leaves any failure text in gcErrormessage for the
                // check that follows.
                mdt_BranchMaster = clsobj.getNomineeRelationshipLookup( _oLD);
                // Kept in the instance field, so the message is still readable after the method
                // returns or throws.
                lcErrorMsg = _oLD.gcErrormessage;
                // The check uses HasErrorNoDet rather than HasError, so which messages count as
                // errors here is decided by that helper.
                if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                {
                    throw new Exception(lcErrorMsg);
                }
                return mdt_BranchMaster;
            }
            finally
            {
                // Runs on both the return path and the throw path, so _oLD's session always ends
                // with this call.
                Kill( _oLD);
            }
        }
        #endregion

        #region Segment Master
        #endregion

        #region Setup Parameters
        #endregion

        #region PAN Exempt
        #endregion

        #region Kra Lookup
        #endregion
        
        #region Kra Nri Proof
        #endregion

        #region Nationilty lookup
        #endregion

        #region Kra Id Proof
        #endregion

        #region FATCA ID PROOF
        #endregion

        #region Kra Occupation
        #endregion

        #region Kra Pep Status
        #endregion

        #region Kra Doc Submission
        #endregion

        #region Kra Company Status
        #endregion

        #region Kra Pan Relation
        #endregion

        #region Kay Address Proof
        #endregion

        #region Country Look up
        #endregion

        #region Kra Country Lookup
        #endregion
      
        #region State Look up
        #endregion
    }
}
