/*
 * Declares an empty class whose only content is inheriting BllDisposable.
 */
using BLL;
using DAL;
using Model;

namespace BLL
{
    public class UnusedBllPlaceholder:BllDisposable
    {
    }
}
