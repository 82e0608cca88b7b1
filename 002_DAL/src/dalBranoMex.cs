namespace DAL
{
    /// <summary>
    /// The business layer's name, in a few screens (POA id, product master, operator-wise
    /// security), for the session library dalLDClassLibrary: same history log, role check and
    /// client list.
    /// </summary>
    public class dalBranoMex : dalLDClassLibrary
    {
        public dalBranoMex(Model.modUser vCurrUserObj) : base(vCurrUserObj)
        {
        }
    }
}
