using System;
using System.IO;
using System.IO.Compression;

/// <summary>
/// Puzzle artwork: Base64 of deflate-compressed little-endian 32-bit ints, one a cell, row by row
/// from the top left; -1 is a cell that stays empty, any other value a colour 0xRRGGBB.
/// </summary>
public class DataCompress
{
	public static int[] DecompressToIntArray(string text)
	{
		byte[] packed = Convert.FromBase64String(text.Trim());
		using (DeflateStream inflater = new DeflateStream(new MemoryStream(packed), CompressionMode.Decompress))
		using (MemoryStream bytes = new MemoryStream())
		{
			inflater.CopyTo(bytes);
			byte[] raw = bytes.ToArray();
			int[] values = new int[raw.Length / 4];
			for (int idx = 0; idx < values.Length; idx++)
			{
				values[idx] = raw[idx * 4] | raw[idx * 4 + 1] << 8 | raw[idx * 4 + 2] << 16 | raw[idx * 4 + 3] << 24;
			}
			return values;
		}
	}
}
