namespace BLL
{
    // Its values are not in the source and were written for this build: the message of an empty selection, as the pieces beside it word it ("No Records Found").
    public partial class bllDashBoard
    {
        private const string SelectDataMsgStr = "No Records Found";
    }
}
