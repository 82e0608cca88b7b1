using System;
using System.Data;
using System.Data.Common;

using Model;

using Ldcommon;

namespace DAL
{
    /// <summary>
    /// Fetches master data through one getNorkom call. The constructor sets up the connection and
    /// the call kills it afterwards, so each instance serves one fetch.
    /// </summary>
    public partial class dalgetNorkomMast : DalDispose
    {
        private string mcErrormessage = string.Empty;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Model.modUser _CurrUserObj;

        #region "Constructor"
        private Ldcommon.ldclasslibrary moLdclasslibraryObj = null;


        public dalgetNorkomMast(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            moLdclasslibraryObj = new ldclasslibrary();
            string lcErrormessage = DBConnection.Initconnection(CurrUserObj, moLdclasslibraryObj, "");
        }
        public modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set
            {
                _CurrUserObj = value;
            }
        }
        #endregion

        /// <summary>
        /// Option history is written before the error check, so an entry is recorded even when
        /// getNorkom has set an error message.
        /// </summary>
        public DataTable LD_GetNorkomMast(int tnEntireDate, int tnEntireModified, System.DateTime tdFromDate, System.DateTime tdToDate, int tnEntireBranch, string tcBrcode, int tnEntireRegion, string tcRegCode)
        {
            DataTable lcursorfile = new DataTable();

            Sydalia.utinew localObj = new Sydalia.utinew();

            try
            {

                lcursorfile = localObj.getNorkom(moLdclasslibraryObj, 0, tnEntireDate, tdFromDate, tdToDate, tnEntireModified, tcBrcode, tcRegCode);

                string emcTitle = "FT";
                new dalLDClassLibrary(CurrUserObj).OptionHistory("bcexcebexport.prg", emcTitle, 2028, "", "", "", 0, true, 1);

                mcErrormessage = moLdclasslibraryObj.gcErrormessage;

                if (ErrorHelper.HasError(mcErrormessage))
                {
                    throw new Exception(mcErrormessage);
                }

                return lcursorfile;
            }
            finally
            {
                // Runs whether or not the fetch threw.
                DBConnection.Kill(moLdclasslibraryObj);
            }
        }
    }
}
