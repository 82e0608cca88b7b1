using System;

namespace nowprideren
{
    public partial class now_prideren_ctclexport : IDisposable
    {
        /// <summary>now_prideren_ctclexport holds nothing of its own to free.</summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
