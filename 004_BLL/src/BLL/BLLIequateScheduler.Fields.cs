using Model;

namespace BLL
{
    /// <summary>
    /// The signed-in user the scheduler's pieces read and the constructor its callers use
    /// (bllImportExchange.ExchangeFileImport), which no piece declares.
    /// </summary>
    public partial class BLLIequateScheduler
    {
        public BLLIequateScheduler(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        private modUser CurrUserObj { get; set; }

        // The scheduler's log, in the download folder (AppendLogLine): a file name not in the source, named after the member.
        private const string logFileName = "logFileName.txt";
    }
}
