/*
 * Declares an assembly-level attribute whose string argument is accepted and then discarded.
 */
namespace A
{
    using System;
    
    [AttributeUsageAttribute(AttributeTargets.Assembly)]
    internal class AssemblyInfoAttribute : Attribute
    {
        
        public AssemblyInfoAttribute(string str)
        {
        }
    }
}
