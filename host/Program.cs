using System;

namespace Host
{
    public static class Program
    {
        // dotnet run --project host < script.txt
        public static void Main(string[] args)
        {
            Script.Start();
            Script.Run(Console.In);
        }
    }
}
