namespace BLL
{
    // Its values are not in the source and were written for this build: the modules the option history records an option under, distinct numbers in the order declared.
    public enum ModuleList
    {
        FIN = 1,
    }
}
