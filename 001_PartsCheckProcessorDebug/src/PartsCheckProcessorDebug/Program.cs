namespace PartsCheckProcessorDebug
{
    class Program
    {
        static void Main(string[] args)
        {
            PartsCheckProcessLibrary.PartsCheckProcessorMain p = new PartsCheckProcessLibrary.PartsCheckProcessorMain();
            p.processSingle();
        }
    }
}
