using System.Threading;
using System.Xml;

namespace BLL
{
    /// <summary>
    /// The span workers BLLIequateScheduler.RunScheduledDownloads starts and no piece declares,
    /// joined to the workers that read the same layouts: MCX's contract definitions and spreads
    /// are read as the MCXD workers read them, its new spreads as SpreadThread_NCDX_New reads
    /// them, and the MCX currency file (MCXC) as the NSE currency workers read theirs. Each runs
    /// on its own instance over this one's document, writer and completion events.
    /// </summary>
    public partial class SpanSplit
    {
        public void CCDEFThread_MCX()
        {
            new SpanSplit { moXmlDocument_MCXD = moXmlDocument_MCX, mcTranDate_MCXD = mcTranDate_MCX, moCCDEFThread_MCXD_StreamWriter = moCCDEFThread_MCX_StreamWriter, _doneEvent = _doneEvent }.CCDEFThread_MCXD();
        }

        public void SpreadThread_MCX()
        {
            new SpanSplit { moXmlDocument_MCXD = moXmlDocument_MCX, mcTranDate_MCXD = mcTranDate_MCX, moSpreadThread_MCXD_StreamWriter = moSpreadThread_MCX_StreamWriter, _doneEvent = _doneEvent }.SpreadThread_MCXD();
        }

        public void SpreadThread_New_MCX()
        {
            new SpanSplit { moXmlDocument_NCDX = moXmlDocument_MCX, mcTranDate_NCDX = mcTranDate_MCX, moSpreadThread_NCDX_StreamWriter = moSpreadThread_New_MCX_StreamWriter, _doneEvent = _doneEvent }.SpreadThread_NCDX_New();
        }

        public void FUTPFThread_MCXC()
        {
            new SpanSplit { moXmlDocument_NSEC = moXmlDocument_MCXC, mcTranDate_NSEC = mcTranDate_MCXC, moFUTPFThread_NSEC_StreamWriter = moFUTPFThread_MCXC_StreamWriter, _doneEvent = _doneEvent }.FUTPFThread_NSEC();
        }

        public void OOPPFThread_MCXC()
        {
            new SpanSplit { moXmlDocument_NSEC = moXmlDocument_MCXC, mcTranDate_NSEC = mcTranDate_MCXC, moOOPPFThread_NSEC_StreamWriter = moOOPPFThread_MCXC_StreamWriter, _doneEvent = _doneEvent }.OOPPFThread_NSEC();
        }

        public void CCDEFThread_MCXC()
        {
            new SpanSplit { moXmlDocument_NSEC = moXmlDocument_MCXC, mcTranDate_NSEC = mcTranDate_MCXC, moCCDEFThread_NSEC_StreamWriter = moCCDEFThread_MCXC_StreamWriter, _doneEvent = _doneEvent }.CCDEFThread_NSEC();
        }

        public void SpreadThread_MCXC()
        {
            new SpanSplit { moXmlDocument_NSEC = moXmlDocument_MCXC, mcTranDate_NSEC = mcTranDate_MCXC, moSpreadThread_NSEC_StreamWriter = moSpreadThread_MCXC_StreamWriter, _doneEvent = _doneEvent }.SpreadThread_NSEC();
        }

        /// <summary>
        /// The NCDX split: the caller has loaded the NCDX file and opened the four writers; the
        /// other file (read beside it by the options worker) is loaded here, and the four NCDX
        /// workers run one after the other, each signalling its slot.
        /// </summary>
        public void NCDX(string pcOtherFile, string pcNcdxFile)
        {
            if (moXmlDocument_NCDX == null)
            {
                moXmlDocument_NCDX = new XmlDocument();
                moXmlDocument_NCDX.Load(pcNcdxFile);
            }
            moXmlDocument_NSE = new XmlDocument();
            moXmlDocument_NSE.Load(pcOtherFile);
            for (int i = 0; i < _doneEvent.Length; i++)
                _doneEvent[i] = new ManualResetEvent(false);
            FUTPFThread_NCDX();
            OOPPFThread_NCDX();
            CCDEFThread_NCDX();
            SpreadThread_NCDX();
        }
    }
}
