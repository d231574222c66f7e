/*
 * Prints the given images as one task on a printer model chosen by name, after showing the model's
 * settings.
 */
using System;
using System.Drawing;
using Print.Printers;
using TubeMarking.Models;

namespace PrintExample
{
    internal class Program
    {
        private static int Main(string[] args)
        {
            // Six settings and at least one image path are needed.
            if (args.Length < 7)
            {
                Console.WriteLine("Usage: PrintExample MODEL DEVICE MATERIAL HALFCUTMODE HALFCUTDEPTH DENSITY IMAGE...");
                return 1;
            }

            // An unknown model name throws; the class must derive from P800 and take the device
            // path as its only constructor argument.
            Type model = typeof(P800).Assembly.GetType("Print.Printers." + args[0], true);
            P800 printer = (P800)Activator.CreateInstance(model, args[1]);
            Console.WriteLine("{0}: {1} dpi, {2} pixels/mm, max print width {3} mm", printer.DefaultName, printer.DPI, printer.PixelCountPerMM, printer.MaxPrintWidth);
            Console.WriteLine("Margins: {0} (left {1}, top {2}, right {3}); icon {4}", printer.DefaultMargin, printer.DefaultMarginLeft, printer.DefaultMarginTop, printer.DefaultMarginRight, printer.IconPath);

            PrintTask printTask = new PrintTask();
            for (int i = 6; i < args.Length; i++)
            {
                // Every image gets the same settings; Enum.Parse takes member names and throws on
                // others.
                printTask.PrintItems.Add(new PrintItem
                {
                    Image = new Bitmap(args[i]),
                    Material = (Material)Enum.Parse(typeof(Material), args[2]),
                    HalfCutMode = (HalfCutMode)Enum.Parse(typeof(HalfCutMode), args[3]),
                    HalfCutDepth = int.Parse(args[4]),
                    Density = int.Parse(args[5])
                });
            }
            if (!printer.Print(printTask))
            {
                Console.WriteLine("The printer was not ready.");
                return 1;
            }
            Console.WriteLine("{0} labels sent.", printTask.PrintItems.Count);
            return 0;
        }
    }
}
