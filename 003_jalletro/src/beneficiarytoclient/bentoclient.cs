/*
 * Declares a partial class whose only member here is a parameterless constructor.
 */
namespace beneficiarytoclient
{
    public partial class bentoclient
    {
       /// <summary>
       /// Runs no setup of its own when an instance is created.
       /// </summary>
       public bentoclient()
        {
        }
    }
}
