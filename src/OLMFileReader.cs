/*
 * Turns an .olm archive into lists of folders and items, and turns its e-mails into MAPI messages.
 * LoadOLMFile opens the archive once and can first extract all of it into tempPath. It groups
 * entries into folders by the directory part of each path, and the sourceFileList it returns
 * carries the same extractor and temp path forward. Each item is later read by one of the two
 * ExtractOLMMessageNew overloads: one reads from the archive in memory, the other from the
 * extracted copy on disk. Both hand the parsed XML and an attachment loader to ReadOLMMessage, so
 * parsing is shared, and CreateMapiMessage then maps an e-mail's fields onto a MapiMessage.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Aspose.Email.Mapi;

namespace vMailOLMtoPSTConverter
{
    /// <summary>
    /// Reads an Outlook for Mac archive (.olm): a ZIP archive with one XML file per item, whose
    /// attachments lie in the archive under the path that the item's OPFAttachmentURL gives.
    /// </summary>
    public class OLMFileReader
    {
        /// <summary>
        /// Root of the extracted copy; it must be set before LoadOLMFile when szFastConversion is
        /// on, and the disk overload resolves attachment URLs against it.
        /// </summary>
        public string tempPath { get; set; }
        public List<OLMFileInfo> olmfileInfo { get; set; }
        public List<OLMFolderInfo> olmfolderInfo { get; set; }
        /// <summary>
        /// Replaced on each LoadOLMFile call, so a reader holds one archive at a time; Program
        /// creates one reader per file.
        /// </summary>
        public SevenZip.SevenZipExtractor zipfile { get; set; }
        /// <summary>
        /// When set, the archive is extracted into tempPath and items are read from disk.
        /// </summary>
        public bool szFastConversion { get; set; }
        public OLMFolderInfo _olm_Current_selected_Folder { get; set; }

        /// <summary>
        /// Opens filePath with one OLMFileInfo per archive file and one checked OLMFolderInfo per
        /// archive folder, in the order the archive lists them.
        /// </summary>
        public sourceFileList LoadOLMFile(string filePath)
        {
            // The lists are rebuilt from scratch here, so calling this again on the same reader
            // drops the previous file's lists.
            zipfile = new SevenZip.SevenZipExtractor(filePath);
            olmfileInfo = new List<OLMFileInfo>();
            olmfolderInfo = new List<OLMFolderInfo>();
            if (szFastConversion)
            {
                // Extraction happens before the listing so that every path added to
                // message_fileList below already exists on disk.
                zipfile.ExtractArchive(tempPath);
            }
            foreach (var entry in zipfile.ArchiveFileData)
            {
                // A directory entry "Local/a/Inbox/" gives "Local/a/Inbox". A file
                // "Local/a/Inbox/1.xml" gives the same folder, since LastIndexOf('/') cuts before
                // "1.xml". A top-level "x.xml" has LastIndexOf -1, which Math.Max turns into 0, so
                // it gives the empty folder "".
                string folderPath = entry.IsDirectory ? entry.FileName.TrimEnd('/') : entry.FileName.Substring(0, Math.Max(entry.FileName.LastIndexOf('/'), 0));
                // Folders are matched by exact path, so a directory entry and the files under it
                // share one OLMFolderInfo. A parent directory gets an entry only when the archive
                // lists it or holds a file directly in it.
                OLMFolderInfo folder = olmfolderInfo.FirstOrDefault(f => f.FolderPath == folderPath);
                if (folder == null)
                {
                    // Every folder starts checked; the tree node shows only the last path segment,
                    // while FolderTreePath keeps the whole path with backslashes.
                    folder = new OLMFolderInfo { FolderPath = folderPath, FolderTreePath = folderPath.Replace('/', '\\'), TreeNode = new TreeNode(Path.GetFileName(folderPath)) { Checked = true }, message_fileList = new List<string>() };
                    olmfolderInfo.Add(folder);
                }
                if (!entry.IsDirectory)
                {
                    olmfileInfo.Add(new OLMFileInfo { FileName = entry.FileName, FolderPath = folderPath, entry = entry });
                    // The .xml test ignores case. In archive-reading mode message_fileList stays
                    // empty, and a folder's items are found only through olmfileInfo and its
                    // FolderPath.
                    if (szFastConversion && entry.FileName.ToLower().EndsWith(".xml"))
                    {
                        // Same layout that ExtractArchive produced under tempPath.
                        folder.message_fileList.Add(Path.Combine(tempPath, entry.FileName));
                    }
                }
            }
            // Mailbox and Status are left unset here.
            return new sourceFileList { FileName = Path.GetFileName(filePath), FilePath = filePath, isFiletoFolderOption = szFastConversion, olmfolderInfo = olmfolderInfo, olmfileInfo = olmfileInfo, zipfile = zipfile, tempPath = tempPath };
        }

        /// <summary>
        /// Reads the item fileName from the archive; null when it cannot be read.
        /// </summary>
        public OLMMessageInfo ExtractOLMMessageNew(SevenZip.SevenZipExtractor zip, SevenZip.ArchiveFileInfo entry, string fileName)
        {
            try
            {
                // The whole item is copied into memory; Position is reset to 0 so that
                // XDocument.Load reads from the start rather than from the end of the copy.
                var stream = new MemoryStream();
                zip.ExtractFile(fileName, stream);
                stream.Position = 0;
                // The loader reads each attachment out of the same archive by the URL given in the
                // item.
                return ReadOLMMessage(XDocument.Load(stream), url =>
                {
                    var data = new MemoryStream();
                    zip.ExtractFile(url, data);
                    return data.ToArray();
                });
            }
            catch
            {
                // Any failure, such as a missing entry, malformed XML or a missing attachment,
                // drops the whole item as null.
                return null;
            }
        }

        /// <summary>
        /// Reads an item from the archive extracted into tempPath; null when it cannot be read.
        /// </summary>
        public OLMMessageInfo ExtractOLMMessageNew(string messageFile, bool isFiletoFolderOption)
        {
            try
            {
                // Attachment URLs are archive-relative paths, so combining them with tempPath
                // finds the extracted file.
                return ReadOLMMessage(XDocument.Load(messageFile), url => File.ReadAllBytes(Path.Combine(tempPath, url)));
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The item's element name is its messagetype: "email", "contact", "appointment", "task" or
        /// "note". Only e-mails are read further.
        /// </summary>
        private OLMMessageInfo ReadOLMMessage(XDocument document, Func<string, byte[]> readAttachment)
        {
            // The root wraps a single item element, as in <emails><email>…; a root with no child
            // makes First throw, which both callers turn into null.
            XElement item = document.Root.Elements().First();
            // Items that are not e-mails return with only messagetype set; To, CC and Attachments
            // stay null, so such an item must not reach CreateMapiMessage.
            var info = new OLMMessageInfo { messagetype = item.Name.LocalName };
            if (info.messagetype == "email")
            {
                DateTime sentTime;
                // A time without offset is taken as UTC and kept in UTC: "2020-01-02T03:04:05"
                // gives 03:04:05 UTC. A missing element casts to null, TryParse fails, and
                // SentTime stays null.
                if (DateTime.TryParse((string)item.Element("OPFMessageCopySentTime"), CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out sentTime))
                {
                    info.SentTime = sentTime;
                }
                // Explicit string casts of a missing element give null rather than throwing.
                info.Subject = (string)item.Element("OPFMessageCopySubject");
                // Only the first sender is kept; an empty or missing list leaves From null.
                info.From = ReadAddresses(item, "OPFMessageCopyFromAddresses").FirstOrDefault();
                info.To = ReadAddresses(item, "OPFMessageCopyToAddresses");
                info.CC = ReadAddresses(item, "OPFMessageCopyCCAddresses");
                info.Body = (string)item.Element("OPFMessageCopyBody");
                info.HtmlBody = (string)item.Element("OPFMessageCopyHTMLBody");
                // ToList forces every attachment to be read now, inside the caller's try, so an
                // unreadable attachment fails the whole item; a missing list gives an empty one.
                info.Attachments = item.Elements("OPFMessageCopyAttachmentList").Elements("messageAttachment").Select(a => new OLMAttachment { Name = (string)a.Attribute("OPFAttachmentName"), Data = readAttachment((string)a.Attribute("OPFAttachmentURL")) }).ToList();
            }
            return info;
        }

        /// <summary>
        /// A missing element gives an empty list, and a missing attribute gives a null Address or
        /// Name.
        /// </summary>
        private List<OLMAddress> ReadAddresses(XElement item, string elementName)
        {
            return item.Elements(elementName).Elements("emailAddress").Select(a => new OLMAddress { Address = (string)a.Attribute("OPFContactEmailAddressAddress"), Name = (string)a.Attribute("OPFContactEmailAddressName") }).ToList();
        }

        /// <summary>
        /// Expects an e-mail from ReadOLMMessage, because the loops below need non-null To, CC and
        /// Attachments; sender fields are set only when a From address was read.
        /// </summary>
        public MapiMessage CreateMapiMessage(OLMMessageInfo info)
        {
            var message = new MapiMessage { MessageClass = "IPM.Note", Subject = info.Subject, ClientSubmitTime = info.SentTime, Body = info.Body, BodyHtml = info.HtmlBody };
            if (info.From != null)
            {
                message.SenderName = info.From.Name;
                message.SenderEmailAddress = info.From.Address;
            }
            foreach (OLMAddress address in info.To)
            {
                message.Recipients.Add(address.Address, address.Name, MapiRecipientType.MAPI_TO);
            }
            foreach (OLMAddress address in info.CC)
            {
                message.Recipients.Add(address.Address, address.Name, MapiRecipientType.MAPI_CC);
            }
            foreach (OLMAttachment attachment in info.Attachments)
            {
                message.Attachments.Add(attachment.Name, attachment.Data);
            }
            return message;
        }
    }
}
