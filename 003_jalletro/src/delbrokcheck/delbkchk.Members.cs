using System;

namespace delbrokcheck
{
    public partial class delbkchk : IDisposable
    {
        /// <summary>delbkchk holds nothing of its own to free.</summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
