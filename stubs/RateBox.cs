// Stand-in for the store-review prompt (PaperPlaneTools.RateBox): showing it prints a line.
using System;

namespace PaperPlaneTools
{
    public class RateBox
    {
        public static RateBox Instance { get; } = new RateBox();

        public void Show()
        {
            Console.WriteLine("rate box: shown");
        }
    }
}
