/*
 * Maps OLM source files to IMAP mailboxes and copies their messages to an IMAP server. On load,
 * each file with no mailbox gets one from MailBoxList by matching the part before "@", or else
 * defaultusername, and the list view shows the result. Import Now runs LoadData on a
 * BackgroundWorker. For each source file, LoadData walks the checked folders and has CreateFolder
 * build the matching folder path on the server, then selects it. Each email is extracted with
 * OLMFileReader, turned into a MapiMessage, saved as a temporary EML file and appended to the
 * selected folder. Fields carry the current source, folder, cancel flag and last error between
 * these steps; the caller must set pd, sourceFileListData, MailBoxList and imapclientservices
 * before the form loads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;
using System.IO;
using System.Net.Sockets;
using System.Security.Cryptography;
using BrightIdeasSoftware;
namespace vMailOLMtoPSTConverter
{
    public partial class GMailMigrator : Form
    {

        public List<clsFolderList> FolderList { get; set; }
        /// <summary>
        /// These three are passed to olmreader on load, and LoadData overwrites them from each
        /// source file before reading it.
        /// </summary>
        public List<OLMFolderInfo> olmfolderInfo { get; set; }
        public List<OLMFileInfo> olmfileInfo { get; set; }
        public SevenZip.SevenZipExtractor zipfile { get; set; }

        /// <summary>
        /// Any value other than "full", in any letter case, stops each folder after 30 email
        /// messages in LoadData.
        /// </summary>
        public string SoftwareAs { get; set; }
        /// <summary>
        /// Each append failure overwrites this, so only the most recent message is kept; nothing
        /// shown clears it.
        /// </summary>
        string errormessage = "";
        /// <summary>
        /// Must be non-null before the form loads, because GMailMigrator_Load reads pd.pd_title
        /// without a check.
        /// </summary>
        public ixrenix_comman_api.Product pd { get; set; }
   public ixrenix_comman_api.Lisense lc { get; set; }
        public bool connecting_thread { get; set; }
        public TreeView treeView { get; set; }
         public string tempPath { get; set; }
        public string DestinationStoreName { get; set; }
        public string SourceOSTPath { get; set; }

        Aspose.Email.Storage.Pst.PersonalStorage personalStorage;
        Aspose.Email.Storage.Pst.PersonalStorage pst;
        string rootFolder = "Inbox";
        /// <summary>
        /// The server folder that messages of the current OLM folder go to; while it is null,
        /// ImportOffice365Server skips every message.
        /// </summary>
        Aspose.Email.Clients.Imap.ImapFolderInfo CurrentFolder;
        Aspose.Email.Storage.Pst.FolderInfo currentFolder;
        /// <summary>
        /// Created in GMailMigrator_Load and then reconfigured by LoadData on the worker thread for
        /// each source file.
        /// </summary>
        OLMFileReader olmreader;
        string pd_title = null;
        /// <summary>
        /// The source entry being imported; getOLMCurrentFolderFileList and the extraction step
        /// read its isFiletoFolderOption to choose between archive entries and loose message files.
        /// It starts as an empty object so reads before an import do not hit null.
        /// </summary>
        sourceFileList globalsoFileList = new sourceFileList();

        /// <summary>
        /// Searched by CheckFolderForSave; BuildTreeNodeList fills whatever list it is given.
        /// </summary>
        List<TreeNode> ListTreeNode = new List<TreeNode>();
        public String defaultusername { get; set; }
        public List<sourceFileList> sourceFileListData { get; set; }
        /// <summary>
        /// Searched by InitFolderPathID for a folder named exactly "Inbox" when CreateFolder fails;
        /// if it is null there is no fallback.
        /// </summary>
        Aspose.Email.Clients.Imap.ImapFolderInfoCollection folderInfoColl;
        /// <summary>
        /// Set to the folder being imported; getOLMCurrentFolderFileList reads its message_fileList
        /// in file-to-folder mode.
        /// </summary>
        private OLMFolderInfo _olm_Current_selected_Folder { get; set; }
        /// <summary>
        /// Set by the Cancel button on the UI thread and checked by the worker between source
        /// files, between folders and before each message, so a stop takes effect at the next
        /// check.
        /// </summary>
        bool cancel_process = false;

        /// <summary>
        /// Candidates for automatic mapping in GMailMigrator_Load. If this is null, the foreach
        /// throws, the inner catch swallows it and that file keeps an empty Mailbox.
        /// </summary>
        public List<string> MailBoxList { get; set; }
        public GMailMigrator()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The client's own selected folder decides where ImportMailItems appends, so LoadData must
        /// select CurrentFolder before messages are imported.
        /// </summary>
        public Aspose.Email.Clients.Imap.ImapClient imapclientservices { get; set; }
        /// <summary>
        /// Once CreateFolder sets this, every later folder in the run is also created under
        /// "Inbox".
        /// </summary>
        bool prefixInbox = false;
        private void GMailMigrator_Load(object sender, EventArgs e)
        {
            pd_title = pd.pd_title;
            olmreader = new OLMFileReader();
            olmreader.tempPath = this.tempPath;
            olmreader.olmfileInfo = olmfileInfo;
            olmreader.olmfolderInfo = this.olmfolderInfo;
            olmreader.zipfile = this.zipfile;

            try
            {
                // Files that already have a mailbox keep it, and their Status is not set to
                // "Pending".
                foreach (var sourceFile in sourceFileListData)
                {
                    if (string.IsNullOrEmpty(sourceFile.Mailbox))
                    {
                        try
                        {
                            sourceFile.Status = "Pending";
                            bool isauto = false;
                            string fileUser = sourceFile.FileName;
                            // A name without "@" stays whole, so "john.olm" would only match a
                            // mailbox whose local part is "john.olm".
                            string[] fileNameParts = fileUser.Split('@');
                            if (fileNameParts.Count() > 1)
                            {
                                fileUser = fileNameParts[0];
                            }



                            // The break after a match makes the order of MailBoxList decide
                            // between several mailboxes with the same local part.
                            foreach (string mailbox in MailBoxList)
                            {
                                try
                                {
                                    string mailboxUser = "";
                                    string[] mailboxParts = mailbox.Split('@');
                                    if (mailboxParts.Count() > 1)
                                    {
                                        // A mailbox without "@" leaves mailboxUser empty and so
                                        // never matches a non-empty file name.
                                        mailboxUser = mailboxParts[0];
                                    }
                                    if (fileUser.ToLower() == mailboxUser.ToLower())
                                    {
                                        isauto = true;
                                        sourceFile.Mailbox = mailbox;
                                        break;
                                    }
                                }
                                catch
                                {
                                }
                            }
                            // Reached when no mailbox matched, including when MailBoxList is
                            // empty.
                            if (!isauto)
                            {
                                sourceFile.Mailbox = defaultusername;
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch
            {
            }

            // The designer binds the columns to the FilePath, Mailbox and Status properties;
            // LoadData later calls RefreshObject so status changes show up.
            this.objectListView1.AddObjects(sourceFileListData);
        }

        /// <summary>
        /// Adds every descendant of Node, but not Node itself, in depth-first pre-order. A root
        /// with children A (which has child A1) and B adds A, A1, B.
        /// </summary>
        public void BuildTreeNodeList(List<TreeNode> Nodes, TreeNode Node)
        {

            foreach (TreeNode subNode in Node.Nodes)
            {
                Nodes.Add(subNode);
                BuildTreeNodeList(Nodes, subNode);
            }
        }
        /// <summary>
        /// The first node whose FullPath matches exactly decides the result through its Checked
        /// state; when no node matches, the result is false.
        /// </summary>
        private bool CheckFolderForSave(string fullpath)
        {
            bool ret = false;
            foreach (TreeNode nd in ListTreeNode)
            {
                if (nd.FullPath == fullpath)
                {
                    if (nd.Checked)
                    {
                        ret = true;
                        break;
                    }
                    else
                    {
                        ret = false;
                        break;

                    }
                }

            }
            return ret;
        }

        private void button2_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Wired to buttonCancel. During a run LoadData sets the text to "Cancel", so the click
        /// only raises the flag and the worker stops at its next check. Otherwise the form closes.
        /// </summary>
        private void button5_Click(object sender, EventArgs e)

        {
            if (buttonCancel.Text == "Cancel")
            {
                cancel_process = true;

            }
            else
            {
                this.Close();
            }
        }
        /// <summary>
        /// MailAddress throws on text it cannot parse, which gives false. The exact comparison also
        /// rejects input that parses but differs from the bare address, such as a form with a
        /// display name.
        /// </summary>
        private bool IsValidEmail(string email)
        {
            try
            {
                var addr = new System.Net.Mail.MailAddress(email);
                return addr.Address == email;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Creates the path one segment at a time so that each parent exists before its child, then
        /// returns the folder info for the full path. Any exception that escapes gives null.
        /// </summary>
        private Aspose.Email.Clients.Imap.ImapFolderInfo CreateFolder(string folderPath, string FolderType)
        {
            try
            {
                int counter = 0;
                // The replacement is case-sensitive, so only the all-capitals form is changed.
                folderPath = folderPath.Replace("INBOX", "Inbox");

                Aspose.Email.Clients.Imap.ImapFolderInfo folderInfo = null;

                string builtPath = "";
                string sourcePath = folderPath;
                // Loops only to restart after a segment failure. With counter starting at 0, at
                // most six restarts happen before failing segments are skipped instead.
                while (true)
                {
                    // The path is rebuilt from sourcePath on each pass, so a restart adds the
                    // "Inbox\\" prefix once rather than stacking it.
                    folderPath = sourcePath;
                    if (prefixInbox)
                    {
                        folderPath = "Inbox\\" + folderPath;
                    }

                    // "/" becomes a space before the split, so only backslashes separate segments;
                    // "Sent/Old" stays one folder named "Sent Old".
                    folderPath = folderPath.Replace("/", " ");
                    folderPath = folderPath.Replace("[", "");
                    folderPath = folderPath.Replace("]", "");
                    builtPath = "";
                    bool retry = false;
                    try
                    {
                        // RemoveEmptyEntries drops the empty pieces left by leading, trailing or
                        // doubled backslashes.
                        var folderSegments = folderPath.Split(new string[] { "\\", "/" }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (var segment in folderSegments)
                        {
                            try
                            {
                                if (!string.IsNullOrEmpty(segment))
                                {
                                    builtPath += segment;
                                    if (!imapclientservices.ExistFolder(builtPath))
                                    {
                                        imapclientservices.CreateFolder(builtPath);
                                    }
                                    // builtPath always ends with the server delimiter, and the
                                    // Substring below removes that one trailing character. With
                                    // delimiter "/", "a.olm\Inbox\Work" builds "a.olm/Inbox/Work/"
                                    // and ends as "a.olm/Inbox/Work".
                                    builtPath += imapclientservices.Delimiter;
                                }
                            }
                            catch (Exception dr)
                            {
                                // Each failing segment restarts the whole path with an "Inbox"
                                // prefix while counter is at most 5. Later failures are not
                                // retried and that segment is left out of builtPath. prefixInbox
                                // is a field, so once set it also applies to every later folder of
                                // the run.
                                if (counter <= 5)
                                {
                                    counter++;
                                    prefixInbox = true;
                                    retry = true;
                                    break;
                                }
                                counter++;
                                builtPath = builtPath.Remove(builtPath.Length - segment.Length);
                            }
                        }
                        if (retry)
                        {
                            continue;
                        }
                        break;
                    }
                    catch
                    {
                        break;
                    }
                }
                // If no segment was added, builtPath is empty, Substring gets length -1 and
                // throws, and the method returns null.
                folderPath = builtPath.Substring(0, builtPath.Length - 1);


                // This rechecks the full path and creates it if needed, so a folder info is
                // returned even when the loop skipped a segment.
                if (imapclientservices.ExistFolder(folderPath))
                {
                    folderInfo = imapclientservices.GetFolderInfo(folderPath);
                }
                else
                {
                    imapclientservices.CreateFolder(folderPath);
                    folderInfo = imapclientservices.GetFolderInfo(folderPath);
                }
                return folderInfo;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Falls back to the entry named exactly "Inbox" in folderInfoColl when CreateFolder
        /// returns null or throws, and returns null if there is none.
        /// </summary>
        private Aspose.Email.Clients.Imap.ImapFolderInfo InitFolderPathID(string folderpath, string folderType)
        {
            Aspose.Email.Clients.Imap.ImapFolderInfo destinationStore = null;
            try
            {
                destinationStore = CreateFolder(folderpath, folderType);
                if (destinationStore == null)
                {
                    if (folderInfoColl != null)
                    {
                        foreach (Aspose.Email.Clients.Imap.ImapFolderInfo fi in folderInfoColl)
                        {
                            if (fi.Name == "Inbox")
                            {
                                destinationStore = fi;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (folderInfoColl != null)
                {
                    foreach (Aspose.Email.Clients.Imap.ImapFolderInfo fi in folderInfoColl)
                    {
                        if (fi.Name == "Inbox")
                        {
                            destinationStore = fi;
                            break;
                        }
                    }
                }
            }
            return destinationStore;
        }

        /// <summary>
        /// In archive mode this returns the entries whose FolderPath equals folderpath exactly and
        /// whose name contains ".xml" in any case. In file-to-folder mode it ignores folderpath and
        /// returns the current folder's message files that exist on disk. An exception returns
        /// whatever was collected before it.
        /// </summary>
        private List<OLMFolderFiles> getOLMCurrentFolderFileList(string folderpath)
        {
            List<OLMFolderFiles> folderFiles = new List<OLMFolderFiles>();
            try
            {
                if (!globalsoFileList.isFiletoFolderOption)
                {
                    if (globalsoFileList.olmfileInfo != null)
                    {
                        foreach (var fileInfo in globalsoFileList.olmfileInfo)
                        {
                            if (folderpath == fileInfo.FolderPath && fileInfo.FileName.ToLower().Contains(".xml"))
                            {
                                OLMFolderFiles folderFile = new OLMFolderFiles();
                                folderFile.entry = fileInfo.entry;
                                folderFiles.Add(folderFile);
                            }

                        }
                    }
                }
                else
                {
                    if (_olm_Current_selected_Folder != null && _olm_Current_selected_Folder.message_fileList != null)
                    {
                        foreach (var messageFile in _olm_Current_selected_Folder.message_fileList)
                        {
                            if (File.Exists(messageFile))
                            {
                                OLMFolderFiles folderFile = new OLMFolderFiles();
                                folderFile.message_file = messageFile;
                                folderFiles.Add(folderFile);
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {

            }
            return folderFiles;
        }
        /// <summary>
        /// Runs on the BackgroundWorker thread, so every control change goes through Invoke when
        /// InvokeRequired. With an empty list nothing happens, and buttonImport stays disabled by
        /// the click handler.
        /// </summary>
        private void LoadData(object sender, DoWorkEventArgs doWorkEventArgs)
        {
            if (sourceFileListData.Count == 0)
            {

            }
            else
            {
                try
                {


                    if (this.buttonImport.InvokeRequired)
                    {
                        this.buttonImport.Invoke(new MethodInvoker(delegate ()
                        {
                            buttonCancel.Text = "Cancel";
                            this.buttonImport.Enabled = false;

                        }));
                    }
                    else
                    {
                        buttonCancel.Text = "Cancel";
                        this.buttonImport.Enabled = false;
                    }
                    // Cleared here as well as in the click handler so that only a Cancel pressed
                    // during this run stops it.
                    cancel_process = false;

                    foreach (sourceFileList sourceFileListObj in sourceFileListData)
                    {
                        if (cancel_process)
                            break;

                        // These assignments must come before the folder loop, because
                        // getOLMCurrentFolderFileList and the extraction calls read
                        // globalsoFileList and the olmreader fields.
                        globalsoFileList = sourceFileListObj;
                        this.olmreader.szFastConversion = sourceFileListObj.isFiletoFolderOption;

                        this.olmreader.olmfolderInfo = this.olmfolderInfo = sourceFileListObj.olmfolderInfo;
                        this.olmreader.olmfileInfo = olmfileInfo = sourceFileListObj.olmfileInfo;
                        this.olmreader.zipfile = zipfile = sourceFileListObj.zipfile;
                        this.olmreader.tempPath = tempPath = sourceFileListObj.tempPath;
                        this.DestinationStoreName = sourceFileListObj.FileName;

                        sourceFileListObj.Status = "Running";

                        // Iterates the folder list of the source file just assigned. A folder with
                        // a null TreeNode throws here, and the outer catch then ends the whole
                        // run.
                        foreach (var oFolder in olmfolderInfo)
                        {
                            if (cancel_process)
                                break;
                            if (oFolder.TreeNode.Checked)
                            if (!cancel_process)
                            {
                                    int messageTotalCount;

                                    // With FileName "john.olm" and FolderTreePath
                                    // "Local\\com.microsoft.__Messages\\Inbox", removing the two
                                    // prefixes leaves "john.olm\\Inbox", which CreateFolder turns
                                    // into nested server folders.
                                    string SaveFolderPath = this.DestinationStoreName + "\\" + oFolder.FolderTreePath;
                                    SaveFolderPath = SaveFolderPath.Replace("Local\\", "");
                                    SaveFolderPath = SaveFolderPath.Replace("Local/", "");

                                    SaveFolderPath = SaveFolderPath.Replace("com.microsoft.__Messages\\", "");
                                    SaveFolderPath = SaveFolderPath.Replace("com.microsoft.__Messages/", "");
                                    SaveFolderPath = SaveFolderPath.Replace("(", "");
                                    SaveFolderPath = SaveFolderPath.Replace(")", "");
                                    SaveFolderPath = SaveFolderPath.Replace("$", "");
                                    // Attachment folders are skipped. Both operands of the single
                                    // & are always evaluated.
                                    if (!oFolder.FolderPath.Contains(@"com.microsoft.__Attachments") & !string.IsNullOrEmpty(SaveFolderPath))
                                    {
                                        olmreader._olm_Current_selected_Folder = _olm_Current_selected_Folder = oFolder;

                                        List<OLMFolderFiles> folderFiles = getOLMCurrentFolderFileList(oFolder.FolderPath);
                                        messageTotalCount = folderFiles.Count;
                                        // Folders with no message files are skipped without
                                        // creating a server folder.
                                        if (messageTotalCount > 0)
                                        {
                                            try

                                            {

                                                // If no folder can be resolved or selected,
                                                // CurrentFolder is null and ImportOffice365Server
                                                // skips every message of this folder.
                                                CurrentFolder = InitFolderPathID(SaveFolderPath, "");
                                                imapclientservices.SelectFolder(CurrentFolder.Name);

                                                imapclientservices.SubscribeFolder(imapclientservices.CurrentFolder.Name);

                                            }
                                            catch (Exception ex)
                                            {
                                                // After a failure, CurrentFolder is kept only if the
                                                // client still has a folder of the same name
                                                // selected, so a select that worked followed by a
                                                // failed subscribe still imports.
                                                if (imapclientservices.CurrentFolder?.Name != CurrentFolder?.Name)
                                                {
                                                    CurrentFolder = null;
                                                }
                                            }



                                            try
                                            {
                                                if (this.buttonImport.InvokeRequired)
                                                {
                                                    this.buttonImport.Invoke(new MethodInvoker(delegate ()
                                                    {
                                                        this.objectListView1.RefreshObject(sourceFileListObj);
                                                        // Maximum is set per folder, and the value is later
                                                        // set to foldermessageindex, which only counts email
                                                        // items and so never goes past messageTotalCount.
                                                        this.progressBar1.Maximum = messageTotalCount;
                                                        this.labelFol.Text = "Current Running Folder : " + SaveFolderPath;
                                                    }));
                                                }
                                                else
                                                {
                                                    this.objectListView1.RefreshObject(sourceFileListObj);
                                                    this.progressBar1.Maximum = messageTotalCount;
                                                    this.labelFol.Text = "Current Running Folder : " + SaveFolderPath;
                                                }

                                                if (folderFiles.Count > 0)
                                                {
                                                    int foldermessageindex = 0;
                                                    foreach (OLMFolderFiles folderFile in folderFiles)
                                                    {
                                                        try
                                                        {
                                                            if (cancel_process)
                                                                break;
                                                            OLMMessageInfo messageInfo = null;
                                                            // The option decides whether messages come from
                                                            // archive entries or from separate message files.
                                                            if (!globalsoFileList.isFiletoFolderOption)
                                                            {
                                                                messageInfo = olmreader.ExtractOLMMessageNew(olmreader.zipfile, folderFile.entry, folderFile.entry.FileName);
                                                            }
                                                            else
                                                            {
                                                                messageInfo = olmreader.ExtractOLMMessageNew(folderFile.message_file, globalsoFileList.isFiletoFolderOption);
                                                            }


                                                            // Non-email items and failed extractions are skipped
                                                            // and do not advance the progress count.
                                                            if (messageInfo != null && messageInfo.messagetype == "email")
                                                            {
                                                                // foldermessageindex counts emails handled so far,
                                                                // so with a limited edition the 31st email meets
                                                                // index 30 and ends this folder, leaving 30
                                                                // imported.
                                                                if (SoftwareAs.ToLower() != "full" && foldermessageindex > 29)
                                                                {

                                                                    break;
                                                                }

                                                                try
                                                                {

                                                                    var msg = olmreader.CreateMapiMessage(messageInfo);

                                                                    // Non-mail classes are not imported, but the index
                                                                    // below still counts them toward the 30-item limit.
                                                                    if (!msg.MessageClass.ToLower().Contains("activity") && !msg.MessageClass.ToLower().Contains("contact") && !msg.MessageClass.ToLower().Contains("appointment") && !msg.MessageClass.ToLower().Contains("task") && !msg.MessageClass.ToLower().Contains("stickynote") && !msg.MessageClass.ToLower().Contains("distlist"))
                                                                    {
                                                                        ImportOffice365Server(msg.MessageClass, msg);
                                                                    }

                                                                    foldermessageindex++;
                                                                    if (this.buttonImport.InvokeRequired)
                                                                    {
                                                                        this.buttonImport.Invoke(new MethodInvoker(delegate ()
                                                                        {
                                                                            this.progressBar1.Value = foldermessageindex;
                                                                            if (msg.Subject != null)
                                                                            {
                                                                                this.toolStripStatusL1.Text = "Please wait Saving Message : (" + foldermessageindex.ToString() + "/" + messageTotalCount.ToString() + " Items) " + System.Environment.NewLine + msg.Subject;
                                                                            }
                                                                        }));
                                                                    }
                                                                    else
                                                                    {
                                                                        if (msg.Subject != null)
                                                                        {
                                                                            this.toolStripStatusL1.Text = "Please wait Saving Message : (" + foldermessageindex.ToString() + "/" + messageTotalCount.ToString() + " Items) " + System.Environment.NewLine + msg.Subject;
                                                                        }
                                                                    }
                                                                }
                                                                catch
                                                                {
                                                                }
                                                            }
                                                        }
                                                        catch
                                                        {

                                                        }
                                                    }
                                                }


                                            }
                                            catch
                                            {

                                            }

                                        }
                                    }


                                }

                        }
                        // Set after the folder loop, so a cancel in the middle of a file marks
                        // that file "Cancelled" and the next check ends the file loop.
                        sourceFileListObj.Status = cancel_process ? "Cancelled" : "Completed";
                        if (this.buttonImport.InvokeRequired)
                        {
                            this.buttonImport.Invoke(new MethodInvoker(delegate ()
                            {
                                this.objectListView1.RefreshObject(sourceFileListObj);
                            }));
                        }
                        else
                        {
                            this.objectListView1.RefreshObject(sourceFileListObj);
                        }
                    }

                    // Cancellation takes precedence over a recorded error, and an error takes
                    // precedence over success.
                    string endText = "Saving process has been completed successfully";
                    if (cancel_process)
                    {
                        endText = "Saving process has been cancelled";
                    }
                    else if (errormessage != "")
                    {
                        endText = "Saving process has been completed with errors : " + System.Environment.NewLine + errormessage;
                    }
                    if (this.buttonImport.InvokeRequired)
                    {
                        this.buttonImport.Invoke(new MethodInvoker(delegate ()
                        {
                            this.buttonImport.Enabled = true;
                            this.progressBar1.Value = 0;
                            // buttonImport_Click only starts an import when the text is "Import
                            // Now", so after this a click closes the form.
                            this.buttonImport.Text = "Completed";
                            this.buttonCancel.Text = "Exit";
                            this.labelFol.Text = "--------";
                            this.toolStripStatusL1.Text = endText;
                        }));
                    }
                    else
                    {
                        this.buttonImport.Enabled = true;
                        this.progressBar1.Value = 0;
                        this.buttonImport.Text = "Completed";
                        this.buttonCancel.Text = "Exit";
                        this.labelFol.Text = "--------";
                        this.toolStripStatusL1.Text = endText;
                    }
                }
                catch (Exception ex)
                {
                    // This catch always runs on the worker thread, so it calls Invoke directly.
                    this.buttonImport.Invoke(new MethodInvoker(delegate ()
                    {
                        this.buttonImport.Enabled = true;
                        this.buttonCancel.Text = "Exit";
                        this.toolStripStatusL1.Text = ex.Message;
                    }));
                }

            }

        }

        /// <summary>
        /// Every message class reaches ImportMailItems, and only while CurrentFolder is set; all
        /// exceptions are swallowed.
        /// </summary>
        private void ImportOffice365Server(string itemType, MapiMessage message)
        {
            try
            {
                if (CurrentFolder != null)
                {
                    try
                    {


                        if (itemType == "IPF.Note" || itemType == "IPM.Note")
                        {
                            ImportMailItems(message);
                        }
                        else
                        {
                            ImportMailItems(message);

                        }
                    }
                    catch (Exception e)
                    { }
                }
            }
            catch
            {
            }

        }
        /// <summary>
        /// Adds each backslash-separated part on its own and skips empty ones. A leading backslash
        /// therefore does not make Path.Combine discard sourcePath: "C:\\t" with "\\temp-1F.eml"
        /// gives "C:\\t\\temp-1F.eml".
        /// </summary>
        private string PathCombine(string sourcePath, string append)
        {
            if (!string.IsNullOrEmpty(append))
            {
                var parts = append.Split('\\');
                foreach (string part in parts)
                {
                    if (!string.IsNullOrEmpty(part))
                    {
                        sourcePath = Path.Combine(sourcePath, part);
                    }
                }
            }
            return sourcePath;
        }
        /// <summary>
        /// Appends into the client's currently selected folder, not CurrentFolder. If Save throws,
        /// the outer catch skips the delete; if only the append fails, the temporary file is still
        /// deleted.
        /// </summary>
        private void ImportMailItems(MapiMessage message)
        {
            try
            {
                string savedmsg = PathCombine(tempPath, "\\temp-" + GetFormNumber() + ".eml");

                message.Save(savedmsg, Aspose.Email.SaveOptions.DefaultEml);

                try
                {


                    if (imapclientservices != null && imapclientservices.CurrentFolder != null && imapclientservices.CurrentFolder.Name != null)
                    {
                        imapclientservices.AppendMessage(imapclientservices.CurrentFolder.Name, savedmsg);
                    }
                }
                catch (Exception ex2)
                {
                    // Shown when the run ends, in place of the success message.
                    errormessage = ex2.Message;
                }
                File.Delete(savedmsg);
            }
            catch (Exception ex)
            {

            }

        }
        /// <summary>
        /// XORs the four 32-bit words of a new GUID and formats the result as hex without padding,
        /// giving one to eight digits. For example, words 1, 2, 4 and 8 give "F".
        /// </summary>
        public string GetFormNumber()
        {
            byte[] buffer = Guid.NewGuid().ToByteArray();
            uint number = BitConverter.ToUInt32(buffer, 0)
                         ^ BitConverter.ToUInt32(buffer, 4)
                         ^ BitConverter.ToUInt32(buffer, 8)
                         ^ BitConverter.ToUInt32(buffer, 12);
            return number.ToString("X");
        }
        /// <summary>
        /// Each click creates a new worker with no completion handler, so LoadData itself restores
        /// the buttons when it ends.
        /// </summary>
        private void buttonImport_Click(object sender, EventArgs e)
        {

            cancel_process = false;
            if (buttonImport.Text == "Import Now")
            {
                try
                {
                    BackgroundWorker bw = new BackgroundWorker();

                    bw.DoWork += new DoWorkEventHandler(LoadData);
                    buttonImport.Enabled = false;
                    bw.RunWorkerAsync();
                }
                catch (Exception ex)
                {

                }
            }
            else
            {
                this.Close();
            }
        }
    
    }
}
