/*
 * Console entry point that loads configuration first, then creates the processor and runs one
 * processing pass.
 */
namespace PartsCheckProcessorDebug
{
    class Program
    {
        static void Main(string[] args)
        {
            PartsCheckProcessLibrary.Tools.Config.read();
            PartsCheckProcessLibrary.PartsCheckProcessorMain p = new PartsCheckProcessLibrary.PartsCheckProcessorMain();
            p.processSingle();
        }
    }
}
