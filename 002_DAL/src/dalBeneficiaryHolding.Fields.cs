// The fields and constructor of dalBeneficiaryHolding.2.cs, copied unchanged: that file stays out
// (constants no file shows, and library calls in forms the library lacks). When it comes in, this
// piece goes.
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
   public partial class dalBeneficiaryHolding : DalDispose
   { 
       private Database loDatabase;
       private Model.modUser mUser;       
       private string lcErrormessageread;
       private int lnOperationformid;
       private Ldcommon.ldclasslibrary loLdcommon = null;
       private string lcLogData = string.Empty;
       private string lcOptionName = string.Empty;

       public dalBeneficiaryHolding(Model.modUser vCurrUserObj)
       {
           CurrUserObj = vCurrUserObj;
           loDatabase = DBHelper.GetDatabase(CurrUserObj);
           loLdcommon = new Ldcommon.ldclasslibrary();
           DBConnection.Initconnection(CurrUserObj, loLdcommon, "");
       }

       public Model.modUser CurrUserObj
       {
           get { return mUser; }
           set { mUser = value; }
       }
   }
}
