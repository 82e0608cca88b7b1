using System;

namespace paymentrelease
{
    public partial class paymentdetermination : IDisposable
    {
        /// <summary>paymentdetermination holds nothing of its own to free.</summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
