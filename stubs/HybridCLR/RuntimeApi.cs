// Stand-in for HybridCLR (hot-update runtime): the AOT metadata loader only checks that the bytes
// are a managed image (a PE file with a CLI header and metadata); nothing is loaded.
using System;
using UnityEngine;

namespace HybridCLR
{
    /// <summary>
    /// Stands in for HybridCLR's AOT metadata loading: LoadMetadataForAOTAssembly only asks
    /// ManagedImage whether the bytes are a managed PE image, following the headers to the metadata
    /// signature, and loads nothing, whereas HybridCLR loads the image's metadata into the runtime.
    /// </summary>
    public enum HomologousImageMode
    {
        /// <summary>
        /// HybridCLR also has a Consistent mode; this stub has only SuperSet.
        /// </summary>
        SuperSet,
    }

    public enum LoadImageErrorCode
    {
        OK,
        BAD_IMAGE,
    }

    public static class RuntimeApi
    {
        /// <summary>
        /// OK when the bytes are a managed PE image, else BAD_IMAGE. The mode does not change the check.
        /// </summary>
        public static LoadImageErrorCode LoadMetadataForAOTAssembly(byte[] dllBytes, HomologousImageMode mode)
        {
            // The mode is ignored and only OK or BAD_IMAGE comes back, whereas HybridCLR also
            // checks the mode and can answer other error codes.
            LoadImageErrorCode result = ManagedImage.IsManaged(dllBytes) ? LoadImageErrorCode.OK : LoadImageErrorCode.BAD_IMAGE;
            Debug.Log($"RuntimeApi >> LoadMetadataForAOTAssembly: length={(dllBytes == null ? 0 : dllBytes.Length)}, mode={mode}, result={result}");
            return result;
        }
    }

    /// <summary>
    /// Reads just enough of the PE headers to find the CLI header and the metadata signature.
    /// </summary>
    internal static class ManagedImage
    {
        private const int CliHeaderDirectory = 14;
        private const uint MetadataSignature = 0x424A5342; // "BSJB"

        public static bool IsManaged(byte[] image)
        {
            try
            {
                return CheckImage(image);
            }
            catch (ArgumentOutOfRangeException)
            {
                // A field pointed past the end of the bytes.
                return false;
            }
        }

        private static bool CheckImage(byte[] image)
        {
            if (image == null || image.Length < 0x40 || image[0] != 'M' || image[1] != 'Z')
            {
                return false;
            }
            int peOffset = (int)ReadUInt32(image, 0x3C);
            if (ReadUInt32(image, peOffset) != 0x00004550) // "PE\0\0"
            {
                return false;
            }

            int coffHeader = peOffset + 4;
            int sectionCount = ReadUInt16(image, coffHeader + 2);
            int optionalHeaderSize = ReadUInt16(image, coffHeader + 16);
            int optionalHeader = coffHeader + 20;
            int magic = ReadUInt16(image, optionalHeader);

            int directoryCountOffset;
            if (magic == 0x10B)
            {
                directoryCountOffset = 92; // PE32
            }
            else if (magic == 0x20B)
            {
                directoryCountOffset = 108; // PE32+
            }
            else
            {
                return false;
            }
            uint directoryCount = ReadUInt32(image, optionalHeader + directoryCountOffset);
            int cliDirectory = optionalHeader + directoryCountOffset + 4 + CliHeaderDirectory * 8;
            if (directoryCount <= CliHeaderDirectory || cliDirectory + 8 > optionalHeader + optionalHeaderSize)
            {
                return false;
            }
            uint cliRva = ReadUInt32(image, cliDirectory);
            uint cliSize = ReadUInt32(image, cliDirectory + 4);
            if (cliRva == 0 || cliSize < 72)
            {
                return false;
            }

            int sectionTable = optionalHeader + optionalHeaderSize;
            int cliHeader = RvaToOffset(image, sectionTable, sectionCount, cliRva);
            if (cliHeader < 0 || ReadUInt32(image, cliHeader) < 72)
            {
                return false;
            }
            uint metadataRva = ReadUInt32(image, cliHeader + 8);
            int metadata = RvaToOffset(image, sectionTable, sectionCount, metadataRva);
            return metadata >= 0 && ReadUInt32(image, metadata) == MetadataSignature;
        }

        /// <summary>
        /// File offset of an RVA through the section table, or -1 when no section holds it.
        /// </summary>
        private static int RvaToOffset(byte[] image, int sectionTable, int sectionCount, uint rva)
        {
            for (int i = 0; i < sectionCount; i++)
            {
                int section = sectionTable + i * 40;
                uint virtualSize = ReadUInt32(image, section + 8);
                uint virtualAddress = ReadUInt32(image, section + 12);
                uint rawSize = ReadUInt32(image, section + 16);
                uint rawPointer = ReadUInt32(image, section + 20);
                uint size = Math.Max(virtualSize, rawSize);
                if (rva >= virtualAddress && rva < virtualAddress + size)
                {
                    long offset = (long)rawPointer + (rva - virtualAddress);
                    return offset < image.Length ? (int)offset : -1;
                }
            }
            return -1;
        }

        private static int ReadUInt16(byte[] image, int offset)
        {
            CheckRange(image, offset, 2);
            return image[offset] | (image[offset + 1] << 8);
        }

        private static uint ReadUInt32(byte[] image, int offset)
        {
            CheckRange(image, offset, 4);
            return (uint)(image[offset] | (image[offset + 1] << 8) | (image[offset + 2] << 16) | (image[offset + 3] << 24));
        }

        private static void CheckRange(byte[] image, int offset, int length)
        {
            if (offset < 0 || offset > image.Length - length)
            {
                throw new ArgumentOutOfRangeException(nameof(offset));
            }
        }
    }
}
