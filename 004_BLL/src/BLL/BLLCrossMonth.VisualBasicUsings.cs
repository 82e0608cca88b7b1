using BLL;
using Model;


using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Linq.Expressions;

namespace BLL
{
    /// <summary>
    /// Empty class; all behaviour, including disposal, comes from BllDisposable.
    /// </summary>
    public partial class BLLCrossMonth : BllDisposable
    {
    }
}
