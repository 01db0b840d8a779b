/// <summary>
/// Names the ASCII control characters 0 through 31 as byte fields, each value appearing once, so
/// the command builders can splice Esc, Gs, Rs and Fs into byte-array initialisers by name. Because
/// they are static readonly fields rather than const, their values are read at run time and cannot
/// be used as case labels or attribute arguments. Every field is public and typed byte, so no casts
/// are needed inside byte arrays.
/// </summary>
class ControlCodes
{
    public static readonly byte Stx = 2;
    public static readonly byte Soh = 1;
    public static readonly byte Nul = 0;
    public static readonly byte Etx = 3;
    public static readonly byte Eot = 4;
    public static readonly byte Enq = 5;
    public static readonly byte Ack = 6;
    public static readonly byte Bel = 7;
    public static readonly byte Bs = 8;
    public static readonly byte Ht = 9;
    public static readonly byte Lf = 10;
    public static readonly byte Vt = 11;
    public static readonly byte Ff = 12;
    public static readonly byte Cr = 13;
    public static readonly byte So = 14;
    public static readonly byte Si = 15;
    public static readonly byte Dle = 16;
    public static readonly byte Dc1 = 17;
    public static readonly byte Dc2 = 18;
    public static readonly byte Dc3 = 19;
    public static readonly byte Dc4 = 20;
    public static readonly byte Nak = 21;
    public static readonly byte Syn = 22;
    public static readonly byte Etb = 23;
    public static readonly byte Can = 24;
    public static readonly byte Em = 25;
    public static readonly byte Sub = 26;
    public static readonly byte Esc = 27;
    public static readonly byte Fs = 28;
    public static readonly byte Gs = 29;
    public static readonly byte Rs = 30;
    public static readonly byte Us = 31;
}
