using DAL;

namespace BLL
{
    public partial class bllCliUccDetails
    {
        /// <summary>The data layer the look-ups read through: a new one, for this user, on each use.</summary>
        private dalCliuccdetails cliUccDetailsDALObj
        {
            get { return new dalCliuccdetails(CurrUserObj); }
        }
    }
}
