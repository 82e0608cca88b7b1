using System;

namespace Model
{
    /// <summary>Permissions: what a contract note's client, family or SCB receives, as the job
    /// reports load it.</summary>
    [Serializable]
    public class Permissions
    {
        public int FII { get; set; }
        public int Petra { get; set; }
        public int UkUs { get; set; }
        public int VerticalContract { get; set; }
    }
}
