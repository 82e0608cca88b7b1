/*
 * Implements IDisposable with a Dispose that only suppresses finalization and releases nothing.
 */
using System;

namespace DAL
{
   public class DalDispose : IDisposable
   {
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
   }
}
