#region  System Imports


#endregion

#region Project Imports

using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;

#endregion

namespace DAL
{
	public partial class dalNSEBooktypetransfer : DalDispose
	{
		Database Dataprovider;
		ldclasslibrary objcommon = null;
		modUser objuser = null;

		public dalNSEBooktypetransfer(modUser currUser)
		{
			// Created first because Initconnection below is passed this instance.
			objcommon = new ldclasslibrary();
			objuser = currUser;
			// Reads objuser, so it must stay after the assignment above.
			Dataprovider = DBHelper.GetDatabase(objuser);
			DBConnection.Initconnection(currUser, objcommon, "");
			// The other pieces' members reach the same database, session and user under their own names.
			gobjDatabase = DB = Dataprovider;
			gobjLDClassLibrary = goloadfile = gcon = lcLDCommon = mObjldClass = objcommon;
			gmodUser = muser = objUser = loUser = mObjmodUser = objuser;
		}
	}
}
