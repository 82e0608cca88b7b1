using System;

namespace Example
{
    /// <summary>Runs the back office's jobs as the front end would.</summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.WriteLine("example: no job joined yet");
            return 0;
        }
    }
}
