/*
 * Declares part of the partial TradeTransfer class with an empty constructor.
 */
using Oracle.ManagedDataAccess.Client;
using Microsoft.VisualBasic;

namespace InstTradeTransfer
{
    public partial class TradeTransfer
    {
        /// <summary>
        /// Runs no setup code of its own.
        /// </summary>
        public TradeTransfer()
        {
        }
    }
}
