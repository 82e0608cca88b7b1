using Model;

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
    }
}
