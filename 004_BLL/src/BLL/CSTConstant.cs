namespace BLL
{
    /// <summary>
    /// Its values are not in the source and were written for this build: the print formats and
    /// characters of the NBFC and notional registers. VbCr and VbYes are Basic's own constants
    /// (carriage return; the Yes answer, 6); the quantity format is the whole number the reports
    /// beside them print quantities with, the dates the reports' dd/MM/yyyy and HH:mm.
    /// </summary>
    public static class CSTConstant
    {
        public const string VbCr = "\r";
        public const string VbYes = "6";
        public const string UFormat = "0";
        public const string VbFormatDateNSE = "dd/MM/yyyy";
        public const string VbFormatTranTime = "HH:mm";
    }
}
