using System;

namespace jalletro
{
    public partial class Sebienreport : IDisposable
    {
        /// <summary>Sebienreport holds nothing of its own to free.</summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
