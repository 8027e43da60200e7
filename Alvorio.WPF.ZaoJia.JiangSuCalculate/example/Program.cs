/*
 * Runs JiangSuCalculate's CalDwhz for the GcGuid given as the first argument and prints True or
 * False; a missing argument exits with code 2.
 */
using System;
using Alvorio.WPF.ZaoJia.Calculate;

namespace Alvorio.WPF.ZaoJia.JiangSuCalculate.Example
{
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: mono JiangSuCalculateExample.exe GcGuid");
                return 2;
            }
            ICalculate calculate = new JiangSuCalculate();
            Console.WriteLine(calculate.CalDwhz(args[0]));
            return 0;
        }
    }
}
