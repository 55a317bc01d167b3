/*
 * Plain data holders passed between the OLM reader, the program start and the import window.
 * sourceFileList keeps one opened archive together with its extractor and temp path, so that items
 * are later read from that same archive. Its folder and file lists come straight from LoadOLMFile.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace vMailOLMtoPSTConverter
{
    /// <summary>
    /// One opened .olm file as the import window lists and imports it.
    /// </summary>
    public class sourceFileList
    {
        public string FileName { get; set; }
        public string FilePath { get; set; }
        /// <summary>
        /// LoadOLMFile leaves this unset; the tests set it beforehand and expect a preset value to
        /// be kept when the window loads.
        /// </summary>
        public string Mailbox { get; set; }
        public string Status { get; set; }
        /// <summary>
        /// Mirrors szFastConversion: true when the archive was extracted under tempPath.
        /// </summary>
        public bool isFiletoFolderOption { get; set; }
        public List<OLMFolderInfo> olmfolderInfo { get; set; }
        public List<OLMFileInfo> olmfileInfo { get; set; }
        public SevenZip.SevenZipExtractor zipfile { get; set; }
        public string tempPath { get; set; }
    }

    public class OLMFolderInfo
    {
        /// <summary>
        /// Archive path with '/' separators and no trailing slash; "" for items at the archive
        /// root.
        /// </summary>
        public string FolderPath { get; set; }
        public string FolderTreePath { get; set; }
        /// <summary>
        /// The tests uncheck this node to leave the folder out of an import.
        /// </summary>
        public TreeNode TreeNode { get; set; }
        /// <summary>
        /// Full paths of extracted .xml items; filled only in extract mode.
        /// </summary>
        public List<string> message_fileList { get; set; }
    }

    public class OLMFileInfo
    {
        public string FileName { get; set; }
        /// <summary>
        /// Same value as the FolderPath of the item's folder, which is how items are matched to
        /// folders without extraction.
        /// </summary>
        public string FolderPath { get; set; }
        public SevenZip.ArchiveFileInfo entry { get; set; }
    }

    public class OLMFolderFiles
    {
        public SevenZip.ArchiveFileInfo entry { get; set; }
        public string message_file { get; set; }
    }

    public class OLMAddress
    {
        public string Address { get; set; }
        public string Name { get; set; }
    }

    public class OLMAttachment
    {
        public string Name { get; set; }
        public byte[] Data { get; set; }
    }

    public class OLMMessageInfo
    {
        public string messagetype { get; set; }
        public string Subject { get; set; }
        /// <summary>
        /// Null when the item has no parseable sent time.
        /// </summary>
        public DateTime? SentTime { get; set; }
        public OLMAddress From { get; set; }
        public List<OLMAddress> To { get; set; }
        public List<OLMAddress> CC { get; set; }
        public string Body { get; set; }
        public string HtmlBody { get; set; }
        public List<OLMAttachment> Attachments { get; set; }
    }

    public class clsFolderList
    {
    }
}
