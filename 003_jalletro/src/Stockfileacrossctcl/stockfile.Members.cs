using System;

namespace Stockfileacrossctcl
{
    public partial class stockfile : IDisposable
    {
        /// <summary>stockfile holds nothing of its own to free.</summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
