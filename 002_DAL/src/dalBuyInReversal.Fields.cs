/*
 * Declares the instance fields this partial data-access class shares: a message string and a user
 * model object.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Windows.Forms;
using Model;


namespace DAL
{
    public partial class dalBuyInReversal : DalDispose
    {

        #region Declaration


        string strMessage;
        /// <summary>
        /// The attribute hides this field from debugger variable windows.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Model.modUser _CurrUserObj;

        #endregion Declaration



    }
}
