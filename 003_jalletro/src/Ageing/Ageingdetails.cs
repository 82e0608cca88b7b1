/*
 * Declares part of the partial Ageingdetails class, whose only member here is an empty
 * parameterless constructor.
 */
using Microsoft.VisualBasic;

namespace Ageing
{
    public partial class Ageingdetails
    {
        public Ageingdetails()
        {
        }
    }
}
