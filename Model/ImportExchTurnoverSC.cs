namespace Model
{
    /// <summary>ImportExchTurnoverSC: the values the BLL sets and reads on it.</summary>
    public class ImportExchTurnoverSC
    {
        public string OPERATIONCODE { get; set; }
        public string SEGPERMITTED { get; set; }
        public string EXCHANGECODE { get; set; }
    }
}
