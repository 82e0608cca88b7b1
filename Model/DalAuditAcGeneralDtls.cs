/*
 * Declares a public class in Model that has no members.
 */
namespace Model
{
    public class DalAuditAcGeneralDtls
    {
    }
}
