namespace BLL
{
    /// <summary>
    /// The screens' captions by label (Form.oForm.getText): hidden strings, whose table is not part
    /// of the source. Each caption returns the empty string.
    /// </summary>
    public class Form
    {
        public static readonly Form oForm = new Form();

        public string getText(TLabel vLabel)
        {
            return "";
        }
    }
}
