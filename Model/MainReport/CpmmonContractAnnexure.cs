namespace Model.MainReport
{
    public class CpmmonContractAnnexure
    {
    }
}
