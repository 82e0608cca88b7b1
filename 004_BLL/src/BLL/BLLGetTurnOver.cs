/*
 * Keeps the user object passed to the constructor in a private field.
 */
using System.Data.SqlClient;

namespace BLL
{
    public partial class BLLGetTurnOver : BllDisposable
    {
        private Model.modUser CurrUserObj;
        public BLLGetTurnOver(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

    }
}
