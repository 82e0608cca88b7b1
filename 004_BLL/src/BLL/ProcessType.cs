namespace BLL
{
    // Values not in the source, written for this build: the processes the option history names (read by name), numbered in order.
    public enum ProcessType
    {
        IequateSchedulerAdd
    }
}
