namespace BLL
{
    public partial class bllBase
    {
        // Values not in the source, written for this build: the option history's form name, holding its own name.
        public static string GetPopFormName()
        {
            return "GetPopFormName";
        }
    }
}
