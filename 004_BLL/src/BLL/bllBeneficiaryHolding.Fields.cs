// The fields, constructor and CurrentUser property of bllBeneficiaryHolding.cs, copied unchanged: that
// file stays out (DosReports' print constants no file shows, and mappers no piece holds). When it comes
// in, this piece goes.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using DAL;
using Model;
using System.Security.Cryptography;

namespace BLL
{
    public partial class bllBeneficiaryHolding : BllDisposable
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Model.modUser currentUserValue;
        public static System.Data.DataSet DataPreview;
        bool compactOutput = false;
        List<clsZipFile> zipFiles = new List<clsZipFile>();

        string statusMessage = string.Empty;

        public bllBeneficiaryHolding(Model.modUser vCurrentUser)
        {
            CurrentUser = vCurrentUser;

            // Compact output is on only when the config value is exactly "true"; any other casing
            // or value leaves it off.
            compactOutput = bllBase.WebConfigVal(CurrentUser, enumWebCongifKeys.IsDematEnvision.ToString()) == "true" ? true : false;
        }

        #region Common Properties
        public Model.modUser CurrentUser
        {
            get { return currentUserValue; }
            set { currentUserValue = value; }
        }
        #endregion
    }
}
