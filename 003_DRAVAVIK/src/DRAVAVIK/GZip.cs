// A .xip is gzip of: file count (Int32), then per file its relative path (BinaryWriter string), length (Int32), bytes.
using System;
using System.IO;
using System.IO.Compression;

namespace DRAVAVIK
{
    public static class GZip
    {
        /// <summary>
        /// Packs the file sSource (bFile) or every file under the folder sSource into sArchive.
        /// </summary>
        public static void Compress(string sSource, string sArchive, bool bFile = false)
        {
            string sFull = Path.GetFullPath(sSource);
            string sFolder = (bFile ? Path.GetDirectoryName(sFull) : sFull).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string[] asFiles = bFile ? new string[] { sFull } : Directory.GetFiles(sFolder, "*", SearchOption.AllDirectories);
            // Every source is read before the archive is created, so a failed read leaves the old
            // archive (or none) in place.
            byte[][] aData = new byte[asFiles.Length][];
            for (int i = 0; i < asFiles.Length; i++)
                aData[i] = File.ReadAllBytes(asFiles[i]);
            using (GZipStream zipStream = new GZipStream(File.Create(sArchive), CompressionMode.Compress))
            using (BinaryWriter writer = new BinaryWriter(zipStream))
            {
                writer.Write(asFiles.Length);
                for (int i = 0; i < asFiles.Length; i++)
                {
                    writer.Write(asFiles[i].Substring(sFolder.Length));
                    writer.Write(aData[i].Length);
                    writer.Write(aData[i]);
                }
            }
        }

        /// <summary>
        /// Unpacks every file of sArchive under sTargetDir, overwriting files of the same name.
        /// A missing archive (before the first sync) unpacks nothing.
        /// </summary>
        public static void Decompress(string sTargetDir, string sArchive)
        {
            if (!File.Exists(sArchive))
                return;
            using (GZipStream zipStream = new GZipStream(File.OpenRead(sArchive), CompressionMode.Decompress))
            using (BinaryReader reader = new BinaryReader(zipStream))
            {
                for (int i = reader.ReadInt32(); i > 0; i--)
                {
                    string sTarget = Path.Combine(sTargetDir, reader.ReadString());
                    Directory.CreateDirectory(Path.GetDirectoryName(sTarget));
                    File.WriteAllBytes(sTarget, reader.ReadBytes(reader.ReadInt32()));
                }
            }
        }
    }
}
