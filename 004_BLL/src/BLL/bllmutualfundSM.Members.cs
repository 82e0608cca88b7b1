using System.Collections.Generic;

namespace BLL
{
    public partial class bllmutualfundSM : BllDisposable
    {
        private DAL.dalmutualfundSM moMutualfundDal;

        /// <summary>The screen's data layer, opened for the user on first use.</summary>
        private DAL.dalmutualfundSM _klu0d4y
        {
            get
            {
                if (moMutualfundDal == null)
                    moMutualfundDal = new DAL.dalmutualfundSM(currUserobj);
                return moMutualfundDal;
            }
        }

        /// <summary>The zero-liquidity register's rows, read once for this screen.</summary>
        private List<Model.regofsec> CACHE_REGOFSECCLIQUIZERO = new List<Model.regofsec>();
    }
}
