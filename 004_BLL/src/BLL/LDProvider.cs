// The values of this enum are not in the source: they were written for this build, distinct numbers in the order the service first names them.
namespace BLL
{
    /// <summary>The front-office software a position export is made for (bllService1.LD_PositionFileExport's tnSoftwareprovider).</summary>
    public enum LDProvider
    {
        FT = 1, KarvyRSV1, LDTrader, Synergy, Velocity, RMG, Boltonweb, Tradelabs, Intellect, RMS, Deynamix, Bolton
    }
}
