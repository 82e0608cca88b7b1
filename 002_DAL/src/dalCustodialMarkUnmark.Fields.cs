using System;
using System.Data.Common;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using A;
using Ldcommon;

namespace DAL
{
	/// <summary>
	/// Data access for custodial mark and unmark details.
	/// </summary>
	public partial class dalCustodialMarkUnmark: DalDispose
    {

        //*****Declaring Variables
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Model.modUser mCurrUserObj;
		private string mDBSlip;





    }
    
}
