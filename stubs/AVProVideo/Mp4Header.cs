// Stand-in for AVPro Video (video player plugin): reads the duration from an MP4 file's header.
using System;
using System.IO;
using System.Text;

namespace RenderHeads.Media.AVProVideo
{
    /// <summary>
    /// Walks the MP4 boxes to moov/mvhd and turns its duration and timescale into seconds.
    /// </summary>
    internal static class Mp4Header
    {
        /// <summary>
        /// Duration in seconds, or 0 when the file has no readable mvhd box.
        /// </summary>
        public static double ReadDuration(string path)
        {
            try
            {
                using (FileStream stream = File.OpenRead(path))
                using (BinaryReader reader = new BinaryReader(stream))
                {
                    long moovEnd;
                    long moovStart = FindBox(reader, "moov", 0, stream.Length, out moovEnd);
                    if (moovStart < 0)
                    {
                        return 0;
                    }
                    long mvhdEnd;
                    long mvhdStart = FindBox(reader, "mvhd", moovStart, moovEnd, out mvhdEnd);
                    if (mvhdStart < 0)
                    {
                        return 0;
                    }
                    stream.Position = mvhdStart;
                    int version = reader.ReadByte();
                    stream.Position += 3; // flags
                    ulong timescale;
                    ulong duration;
                    if (version == 1)
                    {
                        stream.Position += 16; // creation and modification times
                        timescale = ReadUInt32(reader);
                        duration = ReadUInt64(reader);
                    }
                    else
                    {
                        stream.Position += 8;
                        timescale = ReadUInt32(reader);
                        duration = ReadUInt32(reader);
                    }
                    return timescale == 0 ? 0 : (double)duration / timescale;
                }
            }
            catch (EndOfStreamException)
            {
                return 0;
            }
        }

        /// <summary>
        /// Finds a box of the given type among the boxes between start and end. Returns the
        /// position of its content (after the header) and sets contentEnd, or -1.
        /// </summary>
        private static long FindBox(BinaryReader reader, string type, long start, long end, out long contentEnd)
        {
            Stream stream = reader.BaseStream;
            long position = start;
            while (position + 8 <= end)
            {
                stream.Position = position;
                ulong size = ReadUInt32(reader);
                string boxType = Encoding.ASCII.GetString(reader.ReadBytes(4));
                long headerSize = 8;
                if (size == 1)
                {
                    size = ReadUInt64(reader);
                    headerSize = 16;
                }
                else if (size == 0)
                {
                    size = (ulong)(end - position); // the box runs to the end
                }
                if (size < (ulong)headerSize || (long)size > end - position)
                {
                    break;
                }
                if (boxType == type)
                {
                    contentEnd = position + (long)size;
                    return position + headerSize;
                }
                position += (long)size;
            }
            contentEnd = -1;
            return -1;
        }

        private static uint ReadUInt32(BinaryReader reader)
        {
            byte[] bytes = ReadExactly(reader, 4);
            return (uint)((bytes[0] << 24) | (bytes[1] << 16) | (bytes[2] << 8) | bytes[3]);
        }

        private static ulong ReadUInt64(BinaryReader reader)
        {
            byte[] bytes = ReadExactly(reader, 8);
            ulong value = 0;
            foreach (byte b in bytes)
            {
                value = (value << 8) | b;
            }
            return value;
        }

        private static byte[] ReadExactly(BinaryReader reader, int count)
        {
            byte[] bytes = reader.ReadBytes(count);
            if (bytes.Length != count)
            {
                throw new EndOfStreamException();
            }
            return bytes;
        }
    }
}
