namespace Customized
{
    // Values not in the source, written for this build: the screens the option history numbers, in order.
    public enum Screenid
    {
        ProcOperator2
    }
}
