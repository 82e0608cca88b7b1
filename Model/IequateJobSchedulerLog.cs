/*
 * Declares a class with no members, so its instances carry no state.
 */
namespace Model
{
    public class IequateJobSchedulerLog
    {
    }
}
