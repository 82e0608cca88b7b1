namespace Model
{
    public class GlMarDefSet
    {
        public string DateSetting { get; set; }
    }
}
