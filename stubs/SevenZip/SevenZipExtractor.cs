// Stand-in for SevenZipSharp (SevenZip.SevenZipExtractor), which no registry here serves and whose
// native 7-Zip library does not load under Mono. An .olm file is a ZIP archive, so this reads it
// with System.IO.Compression. Only the members that the OLM reader calls are here.
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace SevenZip
{
    public struct ArchiveFileInfo
    {
        public string FileName { get; set; }
        public bool IsDirectory { get; set; }
    }

    public class SevenZipExtractor
    {
        readonly ZipArchive archive;

        public SevenZipExtractor(string archiveFullName)
        {
            archive = ZipFile.OpenRead(archiveFullName);
        }

        public List<ArchiveFileInfo> ArchiveFileData
        {
            get { return archive.Entries.Select(e => new ArchiveFileInfo { FileName = e.FullName, IsDirectory = e.FullName.EndsWith("/") }).ToList(); }
        }

        public void ExtractFile(string fileName, Stream stream)
        {
            using (Stream entry = archive.GetEntry(fileName).Open())
            {
                entry.CopyTo(stream);
            }
        }

        public void ExtractArchive(string directory)
        {
            archive.ExtractToDirectory(directory);
        }
    }
}
