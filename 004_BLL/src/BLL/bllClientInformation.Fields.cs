using DAL;
using Model;
using System.Data;

// The fields and constructor of bllClientInformation.cs, which stays out (DatabaseActions,
// constants whose values no file shows, and dalClientInformation.ClientMasterUpdate, which no
// file holds); when it comes in, this piece goes.
namespace BLL
{
    public partial class bllClientInformation : BllDisposable
    {
        private modUser currUserObj;
        private DAL.dalClientInformation clientInfoDal = null;

        public bllClientInformation(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        private modUser CurrUserObj
        {
            get
            {
                return currUserObj;
            }
            set
            {
                currUserObj = value;
            }
        }

        private void ReleaseDal()
        {
            if (clientInfoDal != null)
            {
                clientInfoDal.Dispose();
                clientInfoDal = null;
            }
        }

        // TruncateToLength, which bllClientInformation.36.cs calls, as bllClientInformation-Fetch.cs
        // (another version, out) writes it; when that file comes in, this member goes.
        /// <summary>
        /// Cuts Code to at most sLength characters; a shorter or equal string comes back unchanged.
        /// </summary>
        private string TruncateToLength(string Code, int sLength)
        {
            if (Code.Length > sLength)
            {
                return Code.Substring(0, sLength);
            }
            else
            {
                return Code;
            }
        }

        // checkUnmaskedrole, which other BLL classes call (BLLStateWiseStamp, bllClientQuery,
        // bllDashBoard.6, bllClientMasterBrokerage), as bllClientInformation.3.cs writes it; that
        // piece stays out (dalAutoDematModification, out in DAL); when it comes in, this member goes.
        public bool checkUnmaskedrole()
        {
            // The user name comes from the session host name through fn_VariableSplit2 and is
            // matched against the role rights for application LDINS.
            string unmasked = string.Format(" select RightName as LD_ROLES from ld_roles a , LD_USER_GROUP_RIGHTS b where a.RightCode = b.RightCode and b.VersionId = a.VersionId and ApplicationCode = 'LDINS'  and RoleName in ('********','********') and UserName = master.dbo.fn_VariableSplit2(host_name(),'******&******',1)  and user_id  = user_id() ");

            dalLDClassLibrary objConnection = new dalLDClassLibrary(CurrUserObj);
            DataTable dtMaster = objConnection.LD_DataTable(unmasked, true);

            // This is true when at least one matching right row exists for the current user.
            // Otherwise it is false.
            if (dtMaster.Rows.Count > 0)
            {
                return true;
            }
            else
            {
                return false;
            }

        }
    }
}
