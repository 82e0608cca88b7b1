using System;

namespace Dorvonex
{
    public partial class Selveto : IDisposable
    {
        /// <summary>Selveto holds nothing of its own to free.</summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
