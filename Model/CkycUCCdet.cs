using System;

namespace Model
{
    /// <summary>CkycUCCdet: the CKYC details of a client registration that BLL hands back in its list (none are set yet).</summary>
    [Serializable]
    public class CkycUCCdet
    {
    }
}
