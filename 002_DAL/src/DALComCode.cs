using System;

namespace DAL
{
    /// <summary>
    /// The common codes the client master's span broker details ask for: the year before the
    /// current one, as the income history's four-digit years are kept.
    /// </summary>
    public class DALComCode
    {
        public string GetPreviousYear()
        {
            return (DateTime.Now.Year - 1).ToString();
        }
    }
}
