/*
 * Entry point that turns command-line arguments into a ready import window and runs it. CreateForm
 * validates the arguments and checks that every file exists before it connects. It then loads each
 * .olm file with its own reader and temp directory and fills the window's data. Main reports any
 * setup failure on standard error with exit code 1, and returns 0 once the window closes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace vMailOLMtoPSTConverter
{
    public static class Program
    {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the UI thread.
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            GMailMigrator form;
            try
            {
                form = CreateForm(args);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
                return 1;
            }
            // Blocks until the window closes.
            Application.Run(form);
            return 0;
        }

        /// <summary>
        /// Logs in to the IMAP account, opens every .olm file with all its folders checked, and
        /// hands both to the import window, which runs as trial: no licence key exists here.
        /// </summary>
        public static GMailMigrator CreateForm(string[] args)
        {
            // "--extract" is recognised only as the first argument.
            bool extract = args.FirstOrDefault() == "--extract";
            args = args.Skip(extract ? 1 : 0).ToArray();
            // Host, port, user, password and at least one file make five: "--extract h 143 u p
            // a.olm" leaves exactly five after the flag.
            if (args.Length < 5)
            {
                throw new ArgumentException("Usage: GMailMigrator.exe [--extract] <imap-host> <port> <user> <password> <file.olm> [<file.olm> ...]");
            }
            // Every file is checked before any connection is made, and only the first missing one
            // is named.
            string missing = args.Skip(4).FirstOrDefault(f => !File.Exists(f));
            if (missing != null)
            {
                throw new FileNotFoundException("File not found: " + missing);
            }
            // A non-numeric port makes int.Parse throw, and a failed login also surfaces from
            // here; the tests expect exit code 1 for a wrong password.
            var client = new Aspose.Email.Clients.Imap.ImapClient(args[0], int.Parse(args[1]), args[2], args[3]);

            var files = new List<sourceFileList>();
            foreach (string file in args.Skip(4))
            {
                // A fresh GUID directory per file keeps files and runs from extracting over one
                // another.
                var reader = new OLMFileReader { szFastConversion = extract, tempPath = Path.Combine(Path.GetTempPath(), "GMailMigrator-" + Guid.NewGuid().ToString("N")) };
                Directory.CreateDirectory(reader.tempPath);
                files.Add(reader.LoadOLMFile(Path.GetFullPath(file)));
            }

            var form = new GMailMigrator();
            form.sourceFileListData = files;
            // The logged-in user is the only mailbox offered and also the default.
            form.MailBoxList = new List<string> { args[2] };
            form.defaultusername = args[2];
            form.imapclientservices = client;
            form.pd = new ixrenix_comman_api.Product { pd_title = form.Text };
            form.lc = new ixrenix_comman_api.Lisense();
            form.SoftwareAs = "Trial";
            return form;
        }
    }
}
