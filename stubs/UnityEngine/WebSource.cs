// Stand-in for the network under Unity's WWW (Unity itself can't be had here, and there is no
// network): the setting GAME_WWW_ROOT names a local folder or a local server; a fetched address
// keeps its path and query and is asked of that root. WAV data decodes to an AudioClip.
using System;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
    internal static class WebSource
    {
        internal static byte[] Fetch(string url)
        {
            string root = Environment.GetEnvironmentVariable("GAME_WWW_ROOT");
            if (string.IsNullOrEmpty(root)) throw new IOException("no network: GAME_WWW_ROOT is not set");
            Uri u = new Uri(url);
            if (root.StartsWith("http://", StringComparison.Ordinal))
            {
                using (HttpClient client = new HttpClient())
                {
                    return client.GetByteArrayAsync(root.TrimEnd('/') + u.PathAndQuery).GetAwaiter().GetResult();
                }
            }
            return File.ReadAllBytes(Path.Combine(root, u.AbsolutePath.TrimStart('/')));
        }

        /// <summary>Reads a RIFF/WAVE file of 16-bit PCM samples.</summary>
        internal static AudioClip DecodeAudio(byte[] data)
        {
            if (data == null || data.Length < 44) return null;
            using (BinaryReader r = new BinaryReader(new MemoryStream(data)))
            {
                r.ReadBytes(12);
                int channels = 1, rate = 22050, bits = 16;
                while (r.BaseStream.Position + 8 <= data.Length)
                {
                    string id = new string(r.ReadChars(4));
                    int size = r.ReadInt32();
                    if (id == "fmt ")
                    {
                        r.ReadInt16();
                        channels = r.ReadInt16();
                        rate = r.ReadInt32();
                        r.ReadBytes(6);
                        bits = r.ReadInt16();
                        r.ReadBytes(size - 16);
                    }
                    else if (id == "data")
                    {
                        size = (int)Math.Min(size, data.Length - r.BaseStream.Position);
                        int count = size / (bits / 8);
                        float[] samples = new float[count];
                        for (int i = 0; i < count; i++) samples[i] = bits == 16 ? r.ReadInt16() / 32768f : (r.ReadByte() - 128) / 128f;
                        AudioClip clip = AudioClip.Create("www", count / channels, channels, rate, false, false);
                        clip.SetData(samples, 0);
                        return clip;
                    }
                    else
                    {
                        r.ReadBytes(size);
                    }
                }
            }
            return null;
        }
    }
}
