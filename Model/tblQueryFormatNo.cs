namespace Model
{
    /// <summary>tblQueryFormatNo: the values the BLL sets and reads on it.</summary>
    public class tblQueryFormatNo
    {
        public double FormatNo { get; set; }
    }
}
