// Values not in the source, written for this build: the form ids are distinct numbers in the order declared.
namespace BLL
{
    /// <summary>The forms whose ids the brokerage screens hand the role check.</summary>
    public enum FormsEum
    {
        Frm_User_Normal_Brokerage
    }
}
