using System;
using System.Text;
using MivaDex.StarIOExtension;

/// <summary>
/// Composes a StarPRNT receipt from the command line: the first argument is its title, each
/// further argument one line. Prints the printer bytes as hex.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length == 0)
        {
            Console.Error.WriteLine("usage: Example.exe TITLE [LINE ...]");
            return 1;
        }

        ICommandBuilder builder = CommandBuilderFactory.CreateCommandBuilder(Emulation.StarPRNT);
        builder.BeginDocument();
        builder.AppendAlignment(AlignmentPosition.Center);
        builder.AppendEmphasis(Encoding.ASCII.GetBytes(args[0]));
        builder.AppendLineFeed();
        builder.AppendAlignment(AlignmentPosition.Left);
        for (int i = 1; i < args.Length; i++)
        {
            builder.AppendLineFeed(Encoding.ASCII.GetBytes(args[i]));
        }
        builder.AppendBarcodeWithAlignment(Encoding.ASCII.GetBytes("12345678"), BarcodeSymbology.Code128, BarcodeWidth.Mode2, 40, true, AlignmentPosition.Center);
        builder.AppendCutPaper(CutPaperAction.PartialCutWithFeed);
        builder.EndDocument();

        Console.WriteLine(BitConverter.ToString(builder.Commands).Replace("-", " "));
        return 0;
    }
}
