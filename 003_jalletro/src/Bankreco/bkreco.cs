/*
 * Declares part of the partial bkreco class, giving it an empty public parameterless constructor.
 */
using System.Security.Cryptography;
namespace Bankreco
{
    public partial class bkreco
    {
        public bkreco()
        {
        }
    }
}
