// Stand-in for Aspose.Email's message and PST types (a paid licence, not served here). A message is
// written as .eml through MimeKit. Only the members that the program calls are here; the PST types
// are declared as fields and never used.
using System;
using System.Collections.Generic;
using MimeKit;

namespace Aspose.Email
{
    public class SaveOptions
    {
        public static SaveOptions DefaultEml
        {
            get { return new SaveOptions(); }
        }
    }
}

namespace Aspose.Email.Storage.Pst
{
    public class PersonalStorage
    {
    }

    public class FolderInfo
    {
    }
}

namespace Aspose.Email.Mapi
{
    public enum MapiRecipientType
    {
        MAPI_TO,
        MAPI_CC
    }

    public class MapiRecipient
    {
        public string EmailAddress { get; set; }
        public string DisplayName { get; set; }
        public MapiRecipientType RecipientType { get; set; }
    }

    public class MapiRecipientCollection : List<MapiRecipient>
    {
        public void Add(string address, string displayName, MapiRecipientType recipientType)
        {
            Add(new MapiRecipient { EmailAddress = address, DisplayName = displayName, RecipientType = recipientType });
        }
    }

    public class MapiAttachment
    {
        public string LongFileName { get; set; }
        public byte[] BinaryData { get; set; }
    }

    public class MapiAttachmentCollection : List<MapiAttachment>
    {
        public void Add(string name, byte[] data)
        {
            Add(new MapiAttachment { LongFileName = name, BinaryData = data });
        }
    }

    public class MapiMessage
    {
        public string MessageClass { get; set; }
        public string Subject { get; set; }
        public string SenderName { get; set; }
        public string SenderEmailAddress { get; set; }
        public DateTime? ClientSubmitTime { get; set; }
        public string Body { get; set; }
        public string BodyHtml { get; set; }
        public MapiRecipientCollection Recipients { get; } = new MapiRecipientCollection();
        public MapiAttachmentCollection Attachments { get; } = new MapiAttachmentCollection();

        /// <summary>
        /// Save ignores options and always writes a MIME message through MimeKit, whereas
        /// Aspose.Email saves in the format the options select, such as MSG or EML.
        /// </summary>
        public void Save(string fileName, SaveOptions options)
        {
            var message = new MimeMessage();
            if (!string.IsNullOrEmpty(SenderEmailAddress))
            {
                message.From.Add(new MailboxAddress(SenderName, SenderEmailAddress));
            }
            foreach (MapiRecipient recipient in Recipients)
            {
                var list = recipient.RecipientType == MapiRecipientType.MAPI_CC ? message.Cc : message.To;
                list.Add(new MailboxAddress(recipient.DisplayName, recipient.EmailAddress));
            }
            if (ClientSubmitTime.HasValue)
            {
                message.Date = ClientSubmitTime.Value;
            }
            message.Subject = Subject ?? "";
            var body = new BodyBuilder { TextBody = Body, HtmlBody = BodyHtml };
            foreach (MapiAttachment attachment in Attachments)
            {
                body.Attachments.Add(attachment.LongFileName, attachment.BinaryData);
            }
            message.Body = body.ToMessageBody();
            message.WriteTo(fileName);
        }
    }
}
