/*
 * End-to-end tests that start the import window the way the command line does and check the result
 * on a live IMAP server. Each test writes a small .olm ZIP into a shared temp directory and builds
 * the window through Program.CreateForm with a fixed test account. It then clicks the window's
 * buttons and pumps the message loop until the import reports completion. Finally it reads the
 * server folders back with MailKit and checks subjects, addresses, bodies, attachments and folder
 * names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using MailKit;
using MimeKit;
using vMailOLMtoPSTConverter;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs against the local dovecot that tools/dovecot.sh starts (see README).
public class GMailMigratorTests
{
    const string Messages = "Local/com.microsoft.__Messages/";
    /// <summary>
    /// The port comes from IMAP_PORT, defaulting to 10143; host, user and password are fixed.
    /// </summary>
    static readonly string[] Account = { "127.0.0.1", Environment.GetEnvironmentVariable("IMAP_PORT") ?? "10143", "tester@example.com", "secret" };
    static readonly string Dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "GMailMigratorTests")).FullName;
    /// <summary>
    /// The server keeps folders from earlier runs, so a ticks suffix makes each run's archive and
    /// folder names unique.
    /// </summary>
    static readonly string Run = DateTime.Now.Ticks.ToString();

    /// <summary>
    /// The subject and extra are pasted in unescaped, so they must already be valid XML. The sent
    /// time has no offset, so the reader takes it as UTC.
    /// </summary>
    static string Email(string subject, string extra = "")
    {
        return "<emails><email><OPFMessageCopySubject>" + subject + "</OPFMessageCopySubject>"
            + "<OPFMessageCopySentTime>2020-01-02T03:04:05</OPFMessageCopySentTime>"
            + "<OPFMessageCopyFromAddresses><emailAddress OPFContactEmailAddressAddress=\"alice@example.com\" OPFContactEmailAddressName=\"Alice\"/></OPFMessageCopyFromAddresses>"
            + "<OPFMessageCopyToAddresses><emailAddress OPFContactEmailAddressAddress=\"bob@example.com\" OPFContactEmailAddressName=\"Bob\"/></OPFMessageCopyToAddresses>"
            + extra + "</email></emails>";
    }

    /// <summary>Writes an .olm of the given archive paths and contents; a null content makes a folder entry.</summary>
    static string Olm(string name, params string[] pathsAndContents)
    {
        string path = Path.Combine(Dir, name + ".olm");
        // ZipFile.Open in Create mode will not overwrite an existing file, so a leftover archive
        // of the same name is deleted first.
        File.Delete(path);
        using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
        {
            // The arguments come in path/content pairs; an odd count throws on the missing last
            // content.
            for (int i = 0; i < pathsAndContents.Length; i += 2)
            {
                ZipArchiveEntry entry = zip.CreateEntry(pathsAndContents[i]);
                // A null content leaves the entry empty, and with a path ending in "/" it becomes
                // a folder entry.
                if (pathsAndContents[i + 1] != null)
                {
                    using (var writer = new StreamWriter(entry.Open()))
                    {
                        writer.Write(pathsAndContents[i + 1]);
                    }
                }
            }
        }
        return path;
    }

    static string[] Emails(string folder, int count)
    {
        // Emails("Sent", 2) gives ".../Sent/0.xml" with subject "Mail 0" and ".../Sent/1.xml" with
        // subject "Mail 1".
        return Enumerable.Range(0, count).SelectMany(i => new[] { Messages + folder + "/" + i + ".xml", Email("Mail " + i) }).ToArray();
    }

    static GMailMigrator Start(params string[] files)
    {
        // Builds the same argument order the command line uses: optional flag, account, then
        // files.
        bool extract = files[0] == "--extract";
        var args = (extract ? new[] { "--extract" } : new string[0]).Concat(Account).Concat(files.Skip(extract ? 1 : 0));
        GMailMigrator form = Program.CreateForm(args.ToArray());
        // Show rather than Application.Run, so the test thread keeps control and pumps events
        // itself in WaitFor.
        form.Show();
        return form;
    }

    static T Find<T>(Form form, string name) where T : Control
    {
        // Searches nested controls too; a missing name throws on [0].
        return (T)form.Controls.Find(name, true)[0];
    }

    /// <summary>
    /// Polls on the UI thread with DoEvents so that the window can process its pending updates. The
    /// test fails after 60 seconds.
    /// </summary>
    static void WaitFor(Func<bool> done)
    {
        DateTime end = DateTime.Now.AddSeconds(60);
        while (!done())
        {
            Assert.True(DateTime.Now < end, "timed out");
            Application.DoEvents();
            Thread.Sleep(10);
        }
    }

    static void Import(GMailMigrator form)
    {
        Find<Button>(form, "buttonImport").PerformClick();
        // Completion is detected only by the import button's text becoming "Completed".
        WaitFor(() => Find<Button>(form, "buttonImport").Text == "Completed");
    }

    /// <summary>The messages of a subscribed server folder, null when it does not exist.</summary>
    static List<MimeMessage> Read(string folderName)
    {
        // A fresh connection per call, so the result reflects what the server stored rather than a
        // cached state.
        using (var client = new MailKit.Net.Imap.ImapClient())
        {
            client.Connect(Account[0], int.Parse(Account[1]), MailKit.Security.SecureSocketOptions.None);
            client.Authenticate(Account[2], Account[3]);
            IMailFolder folder;
            try
            {
                folder = client.GetFolder(folderName);
            }
            catch (FolderNotFoundException)
            {
                return null;
            }
            // Folders the import creates are expected to be subscribed as well.
            Assert.True(folder.IsSubscribed);
            folder.Open(FolderAccess.ReadOnly);
            // Sorting by subject makes the assertions independent of the order in which messages
            // were appended.
            return Enumerable.Range(0, folder.Count).Select(i => folder.GetMessage(i)).OrderBy(m => m.Subject).ToList();
        }
    }

    static string AttachmentText(MimeMessage message)
    {
        var content = new MemoryStream();
        ((MimePart)message.Attachments.Single()).Content.DecodeTo(content);
        return Encoding.UTF8.GetString(content.ToArray());
    }

    [Fact]
    public void Start_ReportsBadArgumentsMissingFileAndFailedLoginWithExitCode1()
    {
        string olm = Olm("start" + Run, Messages + "Inbox/1.xml", Email("One"));
        TextWriter stderr = Console.Error;
        var errors = new StringWriter();
        Console.SetError(errors);
        try
        {
            // Only the four account arguments and no file fail the argument count. The second call
            // names a file that does not exist, and the third replaces the password with "wrong",
            // giving one stderr line each.
            Assert.Equal(1, Program.Main(Account));
            Assert.Equal(1, Program.Main(Account.Concat(new[] { Path.Combine(Dir, "missing.olm") }).ToArray()));
            Assert.Equal(1, Program.Main(Account.Take(3).Concat(new[] { "wrong", olm }).ToArray()));
        }
        finally
        {
            Console.SetError(stderr);
        }
        // Three lines show that each failure wrote exactly one message; only the first two are
        // checked for wording.
        string[] lines = errors.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
        Assert.Equal(3, lines.Length);
        Assert.StartsWith("Usage:", lines[0]);
        Assert.Contains("missing.olm", lines[1]);
    }

    [Fact]
    public void Load_ListsEachFileWithTheAccountAsMailboxAndPending()
    {
        string own = Olm("tester@gmail", Messages + "Inbox/1.xml", Email("One"));
        string other = Olm("other", Messages + "Inbox/1.xml", Email("One"));
        GMailMigrator form = Start(own, other);
        var list = Find<ListView>(form, "objectListView1");
        Assert.Equal("Export To Gmail or IMAP Supported Email Account", form.Text);
        // The list is virtual, so rows are counted through VirtualListSize rather than through
        // Items.Count.
        Assert.Equal(2, list.VirtualListSize);
        foreach (var row in new[] { 0, 1 }.Select(i => list.Items[i]))
        {
            // Each row reads file path, mailbox, status; both files get the only account, whatever
            // their names.
            Assert.Equal(new[] { row.Index == 0 ? own : other, "tester@example.com", "Pending" }, row.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));
        }
        form.Close();
    }

    [Fact]
    public void Load_MapsByNameBeforeAtIgnoringCaseFirstMatchWinsPresetKept()
    {
        var files = new[] { "Tester@any.olm", "tester.olm", "kept@any.olm" }.Select(f => new sourceFileList { FileName = f, FilePath = f }).ToList();
        files[2].Mailbox = "preset@example.com";
        var form = new GMailMigrator
        {
            pd = new ixrenix_comman_api.Product(),
            sourceFileListData = files,
            MailBoxList = new List<string> { "tester", "kept", "TESTER@first.com", "tester@second.com" },
            defaultusername = "default@example.com",
        };
        form.Show();
        Assert.Equal(new[] { "TESTER@first.com", "default@example.com", "preset@example.com" }, files.Select(f => f.Mailbox));
        form.Close();
    }

    [Fact]
    public void ImportNow_CopiesEachFoldersEmailsUnderTheFileName()
    {
        string name = "import" + Run;
        string attachment = "Local/com.microsoft.__Attachments/att1.xml";
        GMailMigrator form = Start(Olm(name,
            Messages + "Inbox/1.xml", Email("A text", "<OPFMessageCopyCCAddresses><emailAddress OPFContactEmailAddressAddress=\"carol@example.com\" OPFContactEmailAddressName=\"Carol\"/></OPFMessageCopyCCAddresses>"
                + "<OPFMessageCopyBody>plain body</OPFMessageCopyBody><OPFMessageCopyAttachmentList><messageAttachment OPFAttachmentName=\"note.txt\" OPFAttachmentContentType=\"text/plain\" OPFAttachmentURL=\"" + attachment + "\"/></OPFMessageCopyAttachmentList>"),
            Messages + "Inbox/2.xml", Email("B html", "<OPFMessageCopyHTMLBody>&lt;p&gt;hi&lt;/p&gt;</OPFMessageCopyHTMLBody>"),
            Messages + "Inbox/3.xml", "<contacts><contact><OPFContactCopyDisplayName>Dan</OPFContactCopyDisplayName></contact></contacts>",
            Messages + "Inbox/Work/1.xml", Email("Work"),
            Messages + "[Old] (2019) $Bills/1.xml", Email("Bill"),
            attachment, "attached text"));
        Import(form);

        // The file name with ".olm" becomes the top server folder, and archive folders keep their
        // nesting below it.
        List<MimeMessage> inbox = Read(name + ".olm/Inbox");
        // The contact item in Inbox is not copied, so only the two e-mails arrive.
        Assert.Equal(new[] { "A text", "B html" }, inbox.Select(m => m.Subject));
        Assert.Equal("\"Alice\" <alice@example.com>", inbox[0].From.ToString());
        Assert.Equal("\"Bob\" <bob@example.com>", inbox[0].To.ToString());
        Assert.Equal("\"Carol\" <carol@example.com>", inbox[0].Cc.ToString());
        // The offset-less sent time arrives as UTC.
        Assert.Equal(new DateTimeOffset(2020, 1, 2, 3, 4, 5, TimeSpan.Zero), inbox[0].Date);
        Assert.Equal("plain body", inbox[0].TextBody);
        Assert.Equal("note.txt", inbox[0].Attachments.Single().ContentDisposition.FileName);
        Assert.Equal("attached text", AttachmentText(inbox[0]));
        Assert.Equal("<p>hi</p>", inbox[1].HtmlBody.Trim());
        // A message read with only an HTML body arrives with no text part.
        Assert.Null(inbox[1].TextBody);
        Assert.Equal("Work", Read(name + ".olm/Inbox/Work").Single().Subject);
        // The brackets, parentheses and '$' of "[Old] (2019) $Bills" are dropped from the server
        // folder name.
        Assert.Equal("Bill", Read(name + ".olm/Old 2019 Bills").Single().Subject);
        // The attachments folder of the archive is not created on the server under either name.
        Assert.Null(Read(name + ".olm/Local/com.microsoft.__Attachments"));
        Assert.Null(Read(name + ".olm/com.microsoft.__Attachments"));

        Assert.Equal("Completed", form.sourceFileListData[0].Status);
        // After completion the cancel button turns into Exit, and a second click on the import
        // button closes the window.
        Assert.Equal("Exit", Find<Button>(form, "buttonCancel").Text);
        Find<Button>(form, "buttonImport").PerformClick();
        Assert.True(form.IsDisposed);
    }

    [Fact]
    public void ImportNow_PutsAFolderTheServerRefusesUnderInboxOnceAndReportsARefusedMessage()
    {
        // The local server refuses folder names over 255 characters and messages over 64 KB.
        string name = "refused" + Run;
        GMailMigrator form = Start(Olm(name,
            Messages + "Inbox/1.xml", Email("Fits"),
            Messages + "Inbox/2.xml", Email("Too big", "<OPFMessageCopyBody>" + new string('x', 70000) + "</OPFMessageCopyBody>"),
            Messages + new string('L', 256) + "/1.xml", Email("Long")));
        Import(form);
        Assert.Equal("Fits", Read(name + ".olm/Inbox").Single().Subject);
        Assert.Equal("Long", Read("Inbox/" + name + ".olm").Single().Subject);
        // The refused message is reported on the status label rather than stopping the run.
        Assert.Contains("Mail size is larger", Find<Label>(form, "toolStripStatusL1").Text);
        form.Close();
    }

    [Fact]
    public void ImportFromExtractedFiles_ReadsItemsAndAttachmentsFromDisk()
    {
        string name = "extract" + Run;
        string attachment = "Local/com.microsoft.__Attachments/att1.xml";
        GMailMigrator form = Start("--extract", Olm(name,
            Messages + "Inbox/1.xml", Email("A", "<OPFMessageCopyBody>text</OPFMessageCopyBody><OPFMessageCopyAttachmentList><messageAttachment OPFAttachmentName=\"note.txt\" OPFAttachmentURL=\"" + attachment + "\"/></OPFMessageCopyAttachmentList>"),
            Messages + "Inbox/Work/1.xml", Email("Work"),
            attachment, "attached text"));
        // Extract mode has put the archive on disk before any import starts.
        Assert.True(File.Exists(Path.Combine(form.sourceFileListData[0].tempPath, attachment)));
        Import(form);

        // The attachment arrives from the extracted copy.
        Assert.Equal("attached text", AttachmentText(Read(name + ".olm/Inbox").Single()));
        Assert.Equal("Work", Read(name + ".olm/Inbox/Work").Single().Subject);
        form.Close();
    }

    [Fact]
    public void TrialCap_StopsAFolderAfter30Emails()
    {
        string name = "trial" + Run;
        GMailMigrator form = Start(Olm(name, Emails("Inbox", 35).Concat(Emails("Sent", 2)).ToArray()));
        Import(form);
        // The trial cap stops Inbox at 30 of its 35 e-mails; the cap applies per folder, so Sent
        // still gets both of its 2.
        Assert.Equal(30, Read(name + ".olm/Inbox").Count);
        Assert.Equal(2, Read(name + ".olm/Sent").Count);
        form.Close();
    }

    [Fact]
    public void Cancel_StopsTheRunAfterTheCurrentMessageAndExitCloses()
    {
        string name = "cancel" + Run;
        GMailMigrator form = Start(Olm(name, Emails("Inbox", 20).Concat(Emails("Sent", 2)).ToArray()));
        var cancel = Find<Button>(form, "buttonCancel");
        // Clicked while the run waits for the window to show its first folder, so the click does
        // not race the run.
        Find<Label>(form, "labelFol").TextChanged += (sender, e) =>
        {
            if (cancel.Text == "Cancel")
            {
                cancel.PerformClick();
            }
        };
        Import(form);
        Assert.Equal("Exit", cancel.Text);
        // Inbox was already created when the click landed, and it stays empty; Sent is never
        // created.
        Assert.Empty(Read(name + ".olm/Inbox"));
        Assert.Null(Read(name + ".olm/Sent"));
        // After the run stops, the same button reads Exit and closes the window.
        cancel.PerformClick();
        Assert.True(form.IsDisposed);
    }

    [Fact]
    public void ImportNow_SkipsUncheckedAndEmptyFoldersAndUnreadableItems()
    {
        string name = "skip" + Run;
        GMailMigrator form = Start(Olm(name,
            Messages + "Inbox/1.xml", Email("Good"),
            Messages + "Inbox/2.xml", "<emails><email><OPFMessageCopySubject>Broken",
            Messages + "Unchecked/1.xml", Email("Unchecked"),
            Messages + "Empty/", null));
        // Unchecking the folder's tree node before the import is what keeps it off the server.
        form.sourceFileListData[0].olmfolderInfo.Single(f => f.FolderPath.EndsWith("Unchecked")).TreeNode.Checked = false;
        Import(form);
        Assert.Equal("Good", Read(name + ".olm/Inbox").Single().Subject);
        Assert.Null(Read(name + ".olm/Unchecked"));
        // A folder entry with no items creates no server folder.
        Assert.Null(Read(name + ".olm/Empty"));
        form.Close();
    }
}
