// Exec, which no file holds, written for this build from its one caller (bllContractRegister.Sebimtfctrl):
// its work is not in the source; the caller takes nothing back from it (that option's sheet stays empty
// whatever it does) and its members are named dummies, so each does nothing.
namespace BLL
{
    public class Exec
    {
        public void dummy(int state)
        {
        }

        public void dummy2(int state)
        {
        }
    }
}
