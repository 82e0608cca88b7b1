using System;

namespace Prisavex
{
    public partial class Dravano : IDisposable
    {
        /// <summary>Dravano holds nothing of its own to free.</summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
