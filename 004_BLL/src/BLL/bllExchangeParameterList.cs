/*
 * Reads exchange records and exchange checker/maker parameters through the data-access layer, maps
 * the first returned table into model lists with bllCommon, and packs each list with Compressor
 * into a clsZipFile. It also forwards exchange parameter saves and turns a reported error into an
 * exception. Every method creates a fresh data-access object from the user given to the
 * constructor.
 */
using System;
using System.Collections.Generic;
using Model;
using System.Data;
using DAL;

namespace BLL
{
    public class bllExchangeParameterList : BllDisposable
    {

        # region Constructors

        public bllExchangeParameterList(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;

        }

        # endregion Constructors

        # region Properties

        private modUser CurrUserObj { get; set; }
        # endregion Properties

        # region Public Methods

        public clsZipFile GetExchangeCode(out string mResult, string tcOptionType, out string[] RoleButton)
        {
            // The record pointer defaults to 2 and becomes 1 only for MNX_EXIMPORT;
            // GetExchangeDetails receives 0 and this value.
            int tnrecordpointer = 2;
            mResult = null;
            RoleButton = null;
            // Role buttons are looked up only for MNX_BEXD and MNX_EXDD, so for any other option
            // RoleButton comes back null and callers must allow for that.
            if (tcOptionType == "MNX_BEXD" || tcOptionType == "MNX_EXDD")
                RoleButton = new dalLDClassLibrary(CurrUserObj).RolesCheck("MNX_EXD", string.Empty, string.Empty);
            if (tcOptionType == "MNX_EXIMPORT")
                tnrecordpointer = 1;

            List<ListContainer> vListCont = new List<ListContainer>();
            var mCustomerMasterDs = new dalLDClassLibrary(CurrUserObj).GetExchangeDetails(0, tnrecordpointer);

            // Only Tables[0] is mapped; any further tables in the set are ignored.
            var mCustMasterDetails = bllCommon.FillgetExchangemasterSC(mCustomerMasterDs.Tables[0]);
            vListCont = Compressor.AddCollection(new[] {
                Compressor.ExeByte(mCustMasterDetails, string.Empty)
            });

            return Compressor.Execute(vListCont);
        }



        public clsZipFile getExchangeparameterchkmkr(int tnAngleselection, int tnDatasessionid,
            string tcMainstring, string tcSubstring, string tcBackend, string tcDbfalias, string tcExchangecode,
            string tcOperation, string OptionCheck)
        {

            List<ListContainer> vListCont = new List<ListContainer>();
            // This empty table is replaced by the data-access result on the next statement.
            DataTable mCheckerMaker = new DataTable();
            mCheckerMaker = new dalLDClassLibrary(CurrUserObj).getExchangeparameter(tnAngleselection, tnDatasessionid,
                tcMainstring, tcSubstring, tcBackend, tcDbfalias, tcExchangecode, tcOperation);
            var mCheckerMakerlist = bllCommon.FillExchangeParameterListSC(mCheckerMaker);

            vListCont = Compressor.AddCollection(new[] {
                 Compressor.ExeByte(mCheckerMakerlist, string.Empty)
             });
            return Compressor.Execute(vListCont);
        }
        public string SetExchangeParameter(getExchangeParameterList vExchangeParameterList, out string gMessage)
        {

            gMessage = null; string mSeverity = string.Empty;
            gMessage = new dalExchangeParameterList(CurrUserObj).SetExchangeParameter(vExchangeParameterList);
            // A literal "Success" skips the error check. Any other message goes to HasError, and
            // on an error the severity text becomes the exception message. Without an error the
            // method returns mSeverity, while gMessage keeps the raw message.
            if (gMessage != "Success" && ErrorHelper.HasError(gMessage, out mSeverity))
            {
                throw new Exception(mSeverity);
            }

            return mSeverity;
        }
        #endregion




    }

}
