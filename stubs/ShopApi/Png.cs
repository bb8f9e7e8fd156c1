// Part of the API server stand-in: the pictures it hands out, as PNG files in base64.
using System.IO.Compression;
using System.Text;
using ZXing;
using ZXing.QrCode;

namespace ShopApi
{
    public static class Png
    {
        /// <summary>A blank white picture: the placeholder for every stock, banner and category image.</summary>
        public static string Placeholder { get; } = Encode(8, 8, (x, y) => true);

        /// <summary>A QR code of the text, four pixels a module, with its quiet zone.</summary>
        public static string QrCode(string text)
        {
            var matrix = new QRCodeWriter().encode(text, BarcodeFormat.QR_CODE, 0, 0);
            const int scale = 4, margin = 4;
            int size = (matrix.Width + 2 * margin) * scale;
            return Encode(size, size, (x, y) =>
            {
                int mx = x / scale - margin, my = y / scale - margin;
                return mx < 0 || my < 0 || mx >= matrix.Width || my >= matrix.Height || !matrix[mx, my];
            });
        }

        /// <summary>An 8-bit greyscale PNG: white where isWhite holds, black elsewhere.</summary>
        static string Encode(int width, int height, Func<int, int, bool> isWhite)
        {
            var raw = new MemoryStream();
            for (int y = 0; y < height; y++)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++)
                    raw.WriteByte(isWhite(x, y) ? (byte)255 : (byte)0);
            }
            var packed = new MemoryStream();
            using (var zlib = new ZLibStream(packed, CompressionLevel.Optimal, true))
                raw.WriteTo(zlib);

            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new byte[13];
            WriteBigEndian(header, 0, width);
            WriteBigEndian(header, 4, height);
            header[8] = 8; // bit depth; colour type 0 (greyscale), compression, filter, interlace 0
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", packed.ToArray());
            Chunk(png, "IEND", Array.Empty<byte>());
            return Convert.ToBase64String(png.ToArray());
        }

        static void Chunk(Stream png, string type, byte[] data)
        {
            var head = new byte[8];
            WriteBigEndian(head, 0, data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
            png.Write(head);
            png.Write(data);
            var crc = new byte[4];
            WriteBigEndian(crc, 0, (int)Crc32(head.Skip(4).Concat(data)));
            png.Write(crc);
        }

        static uint Crc32(IEnumerable<byte> bytes)
        {
            uint crc = 0xFFFFFFFF;
            foreach (var b in bytes)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            return ~crc;
        }

        static void WriteBigEndian(byte[] buffer, int offset, int value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }
    }
}
