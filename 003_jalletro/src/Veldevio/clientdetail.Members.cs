using System;

namespace Veldevio
{
    public partial class clientdetail : IDisposable
    {
        /// <summary>clientdetail holds nothing of its own to free.</summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
