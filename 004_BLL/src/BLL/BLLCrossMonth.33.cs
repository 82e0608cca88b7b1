using BLL;
using LD.Common.Models;
using LD.Core;
using LD.DAL;
using LD.Model;


using AldeRia.dal.Repositories;
using AldeRia.Models;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Linq.Expressions;

namespace BLL
{
    /// <summary>
    /// Empty class; all behaviour, including disposal, comes from BllDisposable.
    /// </summary>
    public class BLLCrossMonth : BllDisposable
    {
    }
}
