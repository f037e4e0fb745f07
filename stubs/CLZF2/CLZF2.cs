// Stand-in for the CLZF2 LZF compression plug-in.
// Container: 4-byte little-endian uncompressed length, then an LZF stream made of
// literal runs (ctrl 0..31: ctrl+1 bytes follow) and back references
// (ctrl >> 5 = length-2, 7 meaning "add the next byte"; offset-1 = (ctrl & 31) << 8 | next byte).
using System;
using System.IO;

public static class CLZF2
{
    const int HashBits = 14, MaxOffset = 1 << 13, MaxLiteral = 32, MaxMatch = 7 + 255 + 2;

    public static byte[] Compress(byte[] input)
    {
        if (input == null) throw new ArgumentNullException(nameof(input));
        int n = input.Length;
        var output = new MemoryStream(n + n / 32 + 8);
        for (int k = 0; k < 4; k++) output.WriteByte((byte)(n >> (8 * k)));
        var table = new int[1 << HashBits]; // position + 1 of the last 3-byte sequence with that hash; 0 = none
        int literalStart = 0, i = 0;
        while (i + 2 < n)
        {
            int h = Hash(input, i);
            int r = table[h] - 1;
            table[h] = i + 1;
            if (r >= 0 && i - r <= MaxOffset && input[r] == input[i] && input[r + 1] == input[i + 1] && input[r + 2] == input[i + 2])
            {
                int max = Math.Min(MaxMatch, n - i), len = 3;
                while (len < max && input[r + len] == input[i + len]) len++;
                WriteLiterals(output, input, literalStart, i);
                int off = i - r - 1, code = len - 2;
                if (code < 7) output.WriteByte((byte)((code << 5) | (off >> 8)));
                else { output.WriteByte((byte)((7 << 5) | (off >> 8))); output.WriteByte((byte)(code - 7)); }
                output.WriteByte((byte)off);
                int end = i + len;
                for (i++; i < end && i + 2 < n; i++) table[Hash(input, i)] = i + 1;
                i = literalStart = end;
            }
            else i++;
        }
        WriteLiterals(output, input, literalStart, n);
        return output.ToArray();
    }

    public static byte[] Decompress(byte[] input)
    {
        if (input == null) throw new ArgumentNullException(nameof(input));
        if (input.Length < 4) throw new InvalidDataException("LZF data too short");
        int n = input[0] | input[1] << 8 | input[2] << 16 | input[3] << 24;
        if (n < 0) throw new InvalidDataException("bad LZF length");
        var output = new byte[n];
        int ip = 4, op = 0;
        while (ip < input.Length)
        {
            int ctrl = input[ip++];
            if (ctrl < 32)
            {
                int count = ctrl + 1;
                if (ip + count > input.Length || op + count > n) throw new InvalidDataException("bad LZF literal run");
                Buffer.BlockCopy(input, ip, output, op, count);
                ip += count; op += count;
            }
            else
            {
                int len = ctrl >> 5;
                if (len == 7) { if (ip >= input.Length) throw new InvalidDataException("truncated LZF data"); len += input[ip++]; }
                if (ip >= input.Length) throw new InvalidDataException("truncated LZF data");
                int r = op - ((ctrl & 31) << 8) - input[ip++] - 1;
                len += 2;
                if (r < 0 || op + len > n) throw new InvalidDataException("bad LZF back reference");
                while (len-- > 0) output[op++] = output[r++];
            }
        }
        if (op != n) throw new InvalidDataException("LZF length mismatch");
        return output;
    }

    public static void DecompressFile(string path)
    {
        File.WriteAllBytes(path, Decompress(File.ReadAllBytes(path)));
    }

    static int Hash(byte[] b, int i)
    {
        int v = b[i] << 16 | b[i + 1] << 8 | b[i + 2];
        return (int)(((uint)v * 2654435761u) >> (32 - HashBits));
    }

    static void WriteLiterals(MemoryStream output, byte[] b, int from, int to)
    {
        while (from < to)
        {
            int count = Math.Min(MaxLiteral, to - from);
            output.WriteByte((byte)(count - 1));
            output.Write(b, from, count);
            from += count;
        }
    }
}
