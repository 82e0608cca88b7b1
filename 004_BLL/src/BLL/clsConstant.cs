namespace BLL
{
    /// <summary>
    /// Message texts the delivery position's report shows the user (bllDeliveryPosition). No file
    /// shows their text, so each holds none, as DAL.Errors.ERR_NORECORD does.
    /// </summary>
    public static class clsConstant
    {
        public const string RecordNotFound = "";
    }
}
