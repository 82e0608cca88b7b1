// Its values are not in the source and were written for this build.
namespace BLL
{
    public enum Logtype
    {
        // OptionHistory's OptionCalled: 1, the value its other callers pass
        ApplicationLog = 1
    }
}
