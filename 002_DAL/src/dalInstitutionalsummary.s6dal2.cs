using System.Diagnostics;

namespace DAL
{
    public partial class dalInstitutionalsummary
    {
        /// <summary>Writes a line of the order-wise trade lookup's trace (its parameters) to the trace listeners.</summary>
        private static void Print(string tcMessage)
        {
            Trace.WriteLine(tcMessage);
        }
    }
}
