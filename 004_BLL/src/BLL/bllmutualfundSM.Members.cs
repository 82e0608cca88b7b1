// Values not in the source, written for this build: the B and C format files' header lists and formats (DtlFormat*) are empty.
using System.Collections.Generic;

namespace BLL
{
    public partial class bllmutualfundSM : BllDisposable
    {
        private DAL.dalmutualfundSM moMutualfundDal;

        /// <summary>The screen's data layer, opened for the user on first use.</summary>
        private DAL.dalmutualfundSM MutualfundDal
        {
            get
            {
                if (moMutualfundDal == null)
                    moMutualfundDal = new DAL.dalmutualfundSM(currUserobj);
                return moMutualfundDal;
            }
        }

        // The B and C format files' header lists and date formats are empty, so the files are
        // headed by their tables' column names and dates are written as they read.
        private const string DtlFormatbValue = "";
        private const string DtlFormatCValue = "";
        private const string DtlFormatTCMidFileValue = "";

        /// <summary>The zero-liquidity register's rows, read once for this screen.</summary>
        private List<Model.regofsec> CACHE_REGOFSECCLIQUIZERO = new List<Model.regofsec>();
    }
}
