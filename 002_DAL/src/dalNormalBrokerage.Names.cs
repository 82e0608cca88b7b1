using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    public partial class dalNormalBrokerage
    {
        /// <summary>The user's database opened by the constructor, under the name some pieces read it by.</summary>
        private Database Database
        {
            get { return objLDDB; }
        }

        /// <summary>The same database, under the name the brokerage save reads it by.</summary>
        private Database DB
        {
            get { return objLDDB; }
        }
    }
}
