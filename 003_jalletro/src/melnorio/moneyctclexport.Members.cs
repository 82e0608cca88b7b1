using System;

namespace melnorio
{
    public partial class moneyctclexport : IDisposable
    {
        /// <summary>moneyctclexport holds nothing of its own to free.</summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
