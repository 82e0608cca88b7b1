namespace Model
{
    public class EquateInstrumentSave
    {
        public string ClientCode { get; set; }
    }
}
