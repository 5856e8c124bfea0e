// Pngcs.Unity replacement: PNG.Read on Hjg.Pngcs.
using Hjg.Pngcs;
using UnityEngine;

namespace Pngcs.Unity
{
    public static class PNG
    {
        // Bottom row first, channels scaled to 0..1
        public static Texture2D Read(string path)
        {
            var reader = FileHelper.CreatePngReader(path);
            var info = reader.ImgInfo;
            var texture = new Texture2D(info.Cols, info.Rows);
            float max = (1 << info.BitDepth) - 1;
            int step = info.Channels < 3 ? 0 : 1;
            for (int row = 0; row < info.Rows; row++)
            {
                var line = reader.ReadRowInt(row).Scanline;
                for (int x = 0; x < info.Cols; x++)
                {
                    int i = x * info.Channels;
                    texture.pixels[(info.Rows - 1 - row) * info.Cols + x] = new Vector4(line[i], line[i + step], line[i + 2 * step], max) / max;
                }
            }
            reader.End();
            return texture;
        }
    }
}
