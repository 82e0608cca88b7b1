using System;

namespace Model
{
    /// <summary>ModPledOTSave: the values DAL and BLL set and read on it.</summary>
    public class ModPledOTSave
    {
        public int nIncludeagreeno { get; set; }
    }
}
