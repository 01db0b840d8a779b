using System;
using System.Linq;

/// <summary>
/// Byte arrays as spaced hex, so a failing assertion shows where the bytes differ.
/// </summary>
internal static class Hex
{
    public static string Of(byte[] bytes) => BitConverter.ToString(bytes).Replace("-", " ");

    public static string Of(string text) => Of(text.Select(c => (byte)c).ToArray());

    public static byte[] Bytes(string text) => text.Select(c => (byte)c).ToArray();
}
