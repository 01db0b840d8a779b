/*
 * Static writers that select a stored logo by number n and a LogoSize. Each clamps n to 1..255
 * first and then encodes it in its own command layout. WriteLogoPrint and WriteLogoDirect map the
 * size to an ASCII digit '0'..'3'. WriteLogoByKeyCode maps it to a width and height factor pair. A
 * size missing from a dictionary throws KeyNotFoundException.
 */
using System.Collections.Generic;

using MivaDex.StarIOExtension;

internal class LogoCommands
{
    public static void WriteLogoPrint(List<byte> buf, LogoSize size, int n)
    {
        Dictionary<LogoSize , byte> sizeDict = new Dictionary<LogoSize , byte>() {
            { LogoSize.Normal                , (byte)'0' },
            { LogoSize.DoubleWidth           , (byte)'1' },
            { LogoSize.DoubleHeight          , (byte)'2' },
            { LogoSize.DoubleWidthDoubleHeight     , (byte)'3' }
        };
       
        if (n < 1)
        {
            n = 1;
        }
        if (n > 255)
        {
            n = 255;
        }

        // ESC FS p, then n as a raw byte, then the size digit. For example, n = 5 with Normal
        // gives ESC FS 'p' 5 '0'.
        buf.AddRange(new byte[]{ControlCodes.Esc , ControlCodes.Fs,(byte)'p',(byte)n , sizeDict[size] });
    }
    public static void WriteLogoByKeyCode(List<byte> buf, LogoSize size, int n)
    {
        // widthDict holds the width factor and heightDict the height factor, each 1 or 2. For
        // example, DoubleHeight is sent as 1, 2.
        Dictionary<LogoSize , byte> widthDict = new Dictionary<LogoSize , byte>() {
            { LogoSize.Normal                , (byte)'\x01' },
            { LogoSize.DoubleWidth           , (byte)'\x02' },
            { LogoSize.DoubleHeight          , (byte)'\x01' },
            { LogoSize.DoubleWidthDoubleHeight     , (byte)'\x02' }
        };
        Dictionary<LogoSize , byte> heightDict = new Dictionary<LogoSize , byte>() {
            { LogoSize.Normal                , (byte)'\x01' },
            { LogoSize.DoubleWidth           , (byte)'\x01' },
            { LogoSize.DoubleHeight          , (byte)'\x02' },
            { LogoSize.DoubleWidthDoubleHeight     , (byte)'\x02' }
        };

        if (n < 1)
        {
            n = 1;
        }
        if (n > 255)
        {
            n = 255;
        }
        byte n1;
        byte n2;
        // n becomes two key characters. Below 100 they are two ASCII decimal digits, so 7 gives
        // '0' '7'. From 100 up, n - 100 is split in base 95 starting at 32, so 255 gives 155,
        // which becomes 33 and 92.
        if (n < 100)
        {
            n1 = (byte)((n / 10) + 48);
            n2 = (byte)((n % 10) + 48);
        }
        else
        {
            n -= 100;
            n1 = (byte)((n / 95) + 32);
            n2 = (byte)((n % 95) + 32);
        }

        // The key pair is followed by the width and height factors. For example, DoubleWidth sends
        // 2, 1.
        buf.AddRange(new byte[] { ControlCodes.Esc , ControlCodes.Gs,(byte)'(', (byte)'L' , 0x06,0x00 , (byte)'0' , (byte)'E',n1,n2, widthDict[size], heightDict[size] });
    }
    public static void WriteLogoEmpty(List<byte> buf, LogoSize size, int n)
    {
    }
    public static void WriteLogoDirect(List<byte> buf, LogoSize size, int n)
    {
        Dictionary<LogoSize , byte> sizeDict = new Dictionary<LogoSize , byte>() {
            { LogoSize.Normal                , (byte)'0' },
            { LogoSize.DoubleWidth           , (byte)'1' },
            { LogoSize.DoubleHeight          , (byte)'2' },
            { LogoSize.DoubleWidthDoubleHeight     , (byte)'3' }
        };

        if (n < 1)
        {
            n = 1;
        }
        if (n > 255)
        {
            n = 255;
        }

        // Same as WriteLogoPrint, but without the leading ESC.
        buf.AddRange(new byte[] { ControlCodes.Fs, (byte)'p' , (byte)n, sizeDict[size] });
    }
    public static void WriteLogoSelect(List<byte> buf, LogoSize size, int n)
    {
        if (n < 1)
        {
            n = 1;
        }
        if (n > 255)
        {
            n = 255;
        }

        // The 1-based number is turned into a 0-based one, so the written byte ranges over 0..254.
        // A trailing LF follows the command.
        n--;
        buf.AddRange(new byte[] { ControlCodes.Esc, (byte)'f' , (byte)n , ControlCodes.Lf});
    }
}
