/*
 * Runs a set of FTP and local-file demonstrations from button handlers. Each handler clears both
 * warning labels, sets the shared filename field, awaits one or more static helpers, and builds a
 * success or error message from the FTP root URI, the local subfolder and the file name. FTP work
 * uses WebRequest with a verb chosen per operation (RETR, STOR, SIZE, DELE, LIST) and a
 * NetworkCredential. The background transfer downloader and uploader instead carry the credentials
 * inside the URI. Local files sit in a subfolder of the Documents library, which each local helper
 * opens or creates on demand. Customer record work goes through the CustomerMasterRecord and
 * CustomersMaster instances held in fields, which keep their state between clicks.
 */
using FTPFileProcessing.ClassCode;
using System;
using System.Linq;
using System.IO;
using System.Net;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Text;
using System.Threading.Tasks;
using Windows.Networking.BackgroundTransfer;
using Windows.Storage;
using Windows.Storage.Streams;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Navigation;

namespace FTPFileProcessing {
    public sealed partial class MainPage : Page {
        /// <summary>
        /// Read once when the page is constructed, and the fixed URI is used when FTP_URI_INFO is
        /// not set. Every FTP helper appends "/" and a file name to this value to address a remote
        /// file.
        /// </summary>
        private string ftpURIInfo = Environment.GetEnvironmentVariable("FTP_URI_INFO") ?? "ftp://203.0.113.10//ftpuser/RemoteFolder"; // points to FTP root folder
        /// <summary>
        /// Passed to every FTP helper. Most helpers trim it before building a NetworkCredential,
        /// and the background helpers trim it only to test whether it is empty.
        /// </summary>
        private string Username = "ftpuser";
        private string Password = "<password>";

        /// <summary>
        /// Each handler sets this before calling the helpers and reads it again when building its
        /// messages, so the messages name the file that handler just worked on.
        /// </summary>
        private string filename = "";
        /// <summary>
        /// Relative to the Documents library. The verbatim string keeps the backslash as a path
        /// separator between the two folder levels.
        /// </summary>
        private string localsubfolders = @"FTPFileProcessing\LocalFolder";
        
        /// <summary>
        /// Only the unknown-size download handler assigns this, so it can show the size in the
        /// second label.
        /// </summary>
        private long filesize = 0;
        /// <summary>
        /// The remote-details handler declares a local of the same name, so that handler reads its
        /// result from the local and not from this field.
        /// </summary>
        private FileDetailInfo FDI = new FileDetailInfo();
        /// <summary>
        /// Reused as a scratch record when writing, and replaced by the record returned from the
        /// single-record read, so later clicks work with that returned instance.
        /// </summary>
        CustomerMasterRecord cmr = new CustomerMasterRecord();
        CustomersMaster cmrs = new CustomersMaster();

        public MainPage() {
            this.InitializeComponent();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e) {
        }

        #region Download Buttons
        async private void btnSmallDownload_Click(object sender, RoutedEventArgs e) {
            // Both labels are cleared first so an earlier click's message cannot be mistaken for
            // this one's result.
            lblWarning2.Text="";
            lblWarning.Text = "";
            // Test one file at a time. use hardparameter FTPURIinfo variables
            try {
                filename = "sampledownload1.txt";
                // A false result means the remote file exceeded the 1 MB small-download limit. An
                // empty remote file or a network error arrives as an exception and is shown by the
                // catch.
                bool success = await SmallDownLoad(localsubfolders, ftpURIInfo, Username, Password, filename);
                if (success) { lblWarning.Text = "Successfully downloaded file " + ftpURIInfo + "/" + filename+  " to Local site " + localsubfolders + "\\" +filename; }
                else { lblWarning.Text = "Unsuccessful downloaded file " + ftpURIInfo + "/" + filename + " to Local site " + localsubfolders + "\\" + filename; }
            }
            catch (System.Exception exp) {
                lblWarning.Text = "Error in Small Download of Remote file : " + ftpURIInfo + "/" + filename + " : " + exp.Message;
            }
        }

        /// <summary>
        /// Creates or truncates the local target file, asks the server for the file size with SIZE,
        /// then streams the file with RETR into the local file. The result is false when the size
        /// is over 1,048,576 bytes and true after a complete copy. Any failure, including an empty
        /// remote file, is rethrown to the caller. For example, a 2,000-byte file gets a 2,000-byte
        /// buffer, and the loop writes whatever each Read returns until Read returns 0.
        /// </summary>
        public static async Task<bool> SmallDownLoad(string localsubfolders, string ftpURIInfo, string Username, string Password, string filename) {
            try {
                // Get a handle on local folder where you can Write a file       use documents library as target folder 
                var storageFolder = await (KnownFolders.DocumentsLibrary).CreateFolderAsync(localsubfolders, CreationCollisionOption.OpenIfExists);
                // The local file is replaced before the size check, so an oversized or empty
                // remote file still leaves an empty local file behind.
                var StorageFileLocal = await storageFolder.CreateFileAsync(filename, CreationCollisionOption.ReplaceExisting);
                
                // Get a handle on remote FTP file
                Uri ConfiguredUri;
                bool success = Uri.TryCreate(ftpURIInfo, UriKind.Absolute, out ConfiguredUri);
                // The request path is built from the parsed URI's string form, not from the raw
                // argument.
                string ftpURIInfo2 = ConfiguredUri.ToString();
                // Trimming drops surrounding whitespace so stray spaces do not become part of the
                // login.
                NetworkCredential credential = new NetworkCredential(Username.Trim(), Password.Trim());
                // This is a separate round trip to the server. Its answer decides between the size
                // limit, the empty-file error and the buffer length.
                long filesize = await RemoteFileSize(ftpURIInfo2, filename, credential);
                
                if (filesize == 0) throw new System.ArgumentException("File is empty");
                // 1,048,576 is 1024 × 1024. Returning false rather than throwing lets the
                // unknown-size handler fall back to the background downloader.
                if (filesize > 1048576) return false; // 1MB size limit on a small FTP download
                WebRequest request = WebRequest.Create(ftpURIInfo2 + "/" + filename);
                if (credential != null) { request.Credentials = credential; }

                request.Proxy = WebRequest.DefaultWebProxy;
                // RETR is the FTP retrieve verb that FtpWebRequest accepts as its Method.
                request.Method = "RETR";

                // The local stream is opened before the response, so bytes are written as they
                // arrive, and all three streams are disposed even when a read or write throws.
                using (IRandomAccessStream writestream = await StorageFileLocal.OpenAsync(FileAccessMode.ReadWrite))
                using (WebResponse response = await request.GetResponseAsync())
                using (Stream responseStream = response.GetResponseStream()) {
                    // The buffer is sized to the reported file size, which the checks above keep
                    // between 1 byte and 1 MB.
                    byte[] buffer = new byte[filesize];
                    int read = 0;

                    // Read may return fewer bytes than requested. Only the read count is wrapped
                    // by AsBuffer(0, read), so no stale bytes from a previous pass are written.
                    while ((read = responseStream.Read(buffer, 0, buffer.Length)) != 0) {
                        await writestream.WriteAsync(buffer.AsBuffer(0, read));
                    }
                }
                return true;
            }
            catch (System.Exception) {
                // A bare throw keeps the original stack trace, and the click handlers turn the
                // exception into a label message.
                throw;
            }
        }

        async private void btnLargeDwld_Click(object sender, RoutedEventArgs e) {
            lblWarning2.Text = "";
            lblWarning.Text = "";
            // Test one file at a time. use hardparameter FTPURIinfo variables
            try {
                filename = "sampledownload2.txt";
                // LargeDownLoad either finishes the transfer and returns true or throws, so
                // reaching the next line means the download completed.
                bool success = await LargeDownLoad(localsubfolders, ftpURIInfo, Username, Password, filename);
                lblWarning.Text = "Successfully downloaded file " + ftpURIInfo + "/" + filename + " to Local site " + localsubfolders + "\\" + filename; 
            }
            catch (System.Exception exp) {
                lblWarning.Text = "Error in Large Download " + ftpURIInfo + "/" + filename + " : " + exp.Message;
            }
        }

        /// <summary>
        /// Handles a file of unknown size: it tries the size-limited download first and switches to
        /// the background downloader only when that one reports the file is too large.
        /// </summary>
        async private void btnSizeUnkownDwld_Click(object sender, RoutedEventArgs e) {
            lblWarning2.Text = "";
            lblWarning.Text = "";
            try {
                filename = "sampledownload3.txt";
                // An empty remote file throws here, which skips the fallback and goes straight to
                // the catch.
                bool success = await SmallDownLoad(localsubfolders, ftpURIInfo, Username, Password, filename);
                if (!success) success = await LargeDownLoad(localsubfolders, ftpURIInfo, Username, Password, filename);
                // The size is fetched again only for display. It uses the raw URI string and
                // untrimmed credentials, unlike the helpers.
                filesize = await RemoteFileSize(ftpURIInfo, filename, new NetworkCredential(Username, Password));
                lblWarning.Text = "Successfully downloaded file " + ftpURIInfo + "/" + filename + " to local site " + localsubfolders + "\\" + filename;

                lblWarning2.Text ="The filesize was " + filesize.ToString();
            }
            catch (System.Exception exp) {
                lblWarning.Text = "Error in Unknown Filesize Download " + ftpURIInfo + "/" + filename + " : " + exp.Message;
            }
        }
        #endregion

        #region Upload Buttons
        /// <summary>
        /// Read a local text file and upload its content to the FTP site
        /// </summary>
        async private void btnSmallTextfileUpload_Click(object sender, RoutedEventArgs e) {
            lblWarning2.Text = "";
            lblWarning.Text = "";
            bool success = false;
            try {
                filename = "sampleupload1.txt";
                // The "FullText" mode returns a one-element array holding the whole file. If the
                // local file is missing, GetFileAsync throws and the catch reports it.
                string[] FileContents = await ReadFile(localsubfolders, filename, "FullText");
                // The text goes to the server as UTF-8 through STOR under the same file name.
                success = await SmallUpload(ftpURIInfo, filename, Username, Password, FileContents[0]);
                lblWarning.Text = "Successfullly uploaded Local File : " + localsubfolders + "\\" + filename + " to " + ftpURIInfo + "/" + filename;
            }
            catch (System.Exception exp) {
                lblWarning.Text = "Error Uploading " + localsubfolders + "\\" + filename + " file: " + exp.Message;
            }
        }

        /// <summary>
        /// Makes no transfer. It only places two explanatory messages in the labels.
        /// </summary>
        private void btnLargeTextfileUpload_Click(object sender, RoutedEventArgs e) {
            lblWarning2.Text = "";
            lblWarning.Text = "";
            try {
                lblWarning.Text = "This is commented out.. Will not work for FTp.. Left in case want to use for http";
                lblWarning2.Text = "Get error 'The parameter is incorrect' If take try/catch off, you get error, 'Uploading content is only supported for 'http' and 'https' schemes'";
            }
            catch (System.Exception exp) {
                lblWarning.Text = "Error in large Upload" + exp.Message;
            }
        }
        #endregion

        #region File Creation and Deletion Buttons
        async private void btnCreateRemoteFile_Click(object sender, RoutedEventArgs e) {
            lblWarning2.Text = "";
            lblWarning.Text = "";
            bool success = false;
            try {
                // The CRLF between the two values makes the remote file hold two lines.
                var UploadLine = "ABCD 1234\r\nEFGH 5678";
                filename = "CreateFile.txt";
                success = await SmallUpload(ftpURIInfo, filename, Username, Password, UploadLine);
                lblWarning.Text = "Successfully created a new remote file " + ftpURIInfo + "/" + filename;
            }
            catch (System.Exception exp) {
                lblWarning.Text = "Error creating a new file : " + ftpURIInfo + "/" + filename + " : " + exp.Message;
            }
        }

        /// <summary>
        ///  create a file and then delete it
        /// </summary>      
        async private void btnDeleteRemoteFile_Click(object sender, RoutedEventArgs e) {
            lblWarning2.Text = "";
            lblWarning.Text = "";
            // This is updated before each phase, so the catch can say whether the create or the
            // delete step failed.
            string StepInProcess = "Creating Remote File ";
            bool success = false;
            try {
                var UploadLine = "ABCD 1234\r\nEFGH 5678";
                filename = "DeleteFile1.txt";
                success = await SmallUpload(ftpURIInfo, filename, Username, Password, UploadLine);
                if (success) lblWarning.Text = "Successful creating Remote file " + ftpURIInfo + "/" + filename;

                //Now delete it
                StepInProcess = "Deleting Remote File ";
                // The name passed here equals the one just uploaded. Besides sending DELE, the
                // helper opens or creates a local file of that name in the local folder.
                success = await RemoteFileDelete(localsubfolders, ftpURIInfo, Username, Password, "DeleteFile1.txt");
                if (success) lblWarning2.Text = "Successful Deleteing Remote file " + ftpURIInfo + "/" + filename;
            }
            catch (System.Exception exp) {
                lblWarning2.Text = "Error " + StepInProcess + ftpURIInfo + "/" + filename + " " + exp.Message;
            }
        }

        async private void btnRemoteFileDetails_Click(object sender, RoutedEventArgs e) {
            lblWarning2.Text = "";
            lblWarning.Text = "";
            try {
                filename = "sampledownload1.txt";
                // Asks the server for a LIST of this one file and parses only the first line of
                // the reply.
                FileDetailInfo FDI = await RemoteFileInfo(ftpURIInfo, Username, Password, "sampledownload1.txt");
                // When the listing line is empty or cannot be parsed, the date shows as
                // DateTime.MinValue and the size as 0.
                lblWarning.Text = "For RemoteFile " + ftpURIInfo + "/" + filename + " Filename is " + FDI.fileName + 
                    ", Date is " + FDI.fileDateTime + ", filesize is " + FDI.filesize;
            }
            catch (System.Exception exp) {
                lblWarning.Text = "Error in getting DateTimeStamp " + exp.Message;
            }

        }

        /// <summary>
        /// Create local file and then delete it
        /// </summary>
        async private void btnDeleteLocalFile_Click(object sender, RoutedEventArgs e) {
            lblWarning2.Text = "";
            lblWarning.Text = "";
            // This is set before each phase so the catch message names the step that was running.
            string StepPerformed = "Creating Local File";
            bool success = false;
            try {
                filename = "DeleteLocalFile.txt";
                // WriteFile replaces any earlier content, so repeated clicks always start from the
                // same five lines.
                success = await WriteFile(localsubfolders, filename);
                if (success) lblWarning.Text = "Successful Write of Local File " + localsubfolders + "\\" + filename;

                // Now Delete the file
                StepPerformed = "Deleting Remote File";
                // The file was just written, so GetFileAsync inside the helper finds it. If it is
                // missing, the helper throws and the catch handles it.
                success = await DeleteLocalFile(localsubfolders, filename);
                if (success) lblWarning2.Text = "Successful Deleteing Local file " + localsubfolders + "\\" + filename;
            }
            catch (System.Exception exp) {
                lblWarning.Text = "Error " + StepPerformed + " " + exp.Message;
            }

        }
        #endregion Files

        #region Write-Delimited-Read Methods
        /// <summary>
        /// Write a local file and then read it back line by line
        /// </summary>
        async private void btnWriteRead_Click(object sender, RoutedEventArgs e) {
            lblWarning2.Text = "";
            lblWarning.Text = "";
            // Collects the lines into one label string.
            string FileLines = "";
            string StepInProcess = "writing";
            try {
                filename = "sampleWriteRead.txt";
                bool success = await WriteFile(localsubfolders, filename);
                if (success) lblWarning.Text = "Successfully Created Local File : " + localsubfolders + "\\" + filename;

                StepInProcess = "Reading";
                // The mode string must match "SeprateLines" exactly. Any other value except
                // "FullText" returns a one-element array whose element is null.
                string[] lines = await ReadFile(localsubfolders, filename, "SeprateLines");
                FileLines = "";
                // Each line is followed by ", ", so the label ends with a trailing comma and
                // space, and lines that start with spaces keep them.
                foreach (var line in lines) { FileLines = FileLines + line + ", "; }
                lblWarning2.Text = "Info in newly created Local File : " + FileLines;
            }
            catch (System.Exception exp) {
                lblWarning2.Text = "Error while " + StepInProcess + " file: " + localsubfolders + "\\" + filename + " : " + exp.Message;
            }
        }

        /// <summary>
        /// Creates the customer file when it is missing, writes three records to it and reads them back
        /// as a single record and as a list of records with the same first name.
        /// </summary>
        private async void btnDelimitedText_Click(object sender, RoutedEventArgs e) {
            lblWarning2.Text = "";
            lblWarning.Text = "";
            var filename = "DelimitedFile.txt";
            // This is reassigned before each step so the error message names the step that threw.
            string procedurename = "CheckFile :";
            try {
                // Records are written only when the file does not exist yet, so later clicks skip
                // straight to the reads and never add duplicates.
                if (!await cmr.CheckFileExists(localsubfolders, filename)) {
                    procedurename = "CreateFile";
                    await cmr.CreateFile(localsubfolders, filename);
                    procedurename = "WriteRecords";
                    // The same record object is filled and written three times, and each write
                    // sees the values set just before it.
                    cmr.CustomerNumber = 1; cmr.FirstName = "Annie"; cmr.LastName = "Frannie"; cmr.AddressLine1 = "100 Dodie Lane"; 
                    cmr.City = "Hupie"; cmr.State = "CA"; cmr.ZipCode = "99900"; cmr.Phone = "7775552212";
                    await cmr.WriteCustomerMaster(localsubfolders, filename, cmr);
                    cmr.CustomerNumber = 2; cmr.FirstName = "John"; cmr.LastName = "Purple"; cmr.AddressLine1 = "200 FlimFlam Street"; 
                    cmr.AddressLine2 = "Suite 3000";cmr.City = "Anywhere"; cmr.State = "MA"; cmr.ZipCode = "83899"; cmr.Phone = "4445559191";
                    await cmr.WriteCustomerMaster(localsubfolders, filename, cmr);
                    // AddressLine2 is cleared explicitly because record 2 set it to "Suite 3000",
                    // and that value would otherwise carry into record 3.
                    cmr.CustomerNumber = 3; cmr.FirstName = "John"; cmr.LastName = "Fiddle"; cmr.AddressLine1 = "333 Porcupine Drive"; cmr.AddressLine2 = "";
                    cmr.City = "Hallingworth"; cmr.State = "TX"; cmr.ZipCode = "64438"; cmr.Phone = "2225556123";
                    await cmr.WriteCustomerMaster(localsubfolders, filename, cmr);
                }
                procedurename = "Read records";
                // The field is replaced by the record read for customer number 1.
                cmr = await cmr.ReadSingleCustomerMaster(localsubfolders, filename, 1); // read first record
                // read some multies
                cmrs.CustomerMaster = await cmrs.ReadMultiCustomerMaster(localsubfolders, filename, "John", "");
                lblWarning.Text = "Single rec Pull : " + cmr.FirstName + " " + cmr.LastName ;
                lblWarning2.Text = "Multi recPull for 2 FirstNames of John : ";
                // The second label is extended with one name per returned record, each followed by
                // " : ".
                foreach (var item in cmrs.CustomerMaster) { lblWarning2.Text += item.FirstName + " " + item.LastName + " : "; }
            }
            catch (System.Exception exp) {
                lblWarning.Text = "Error " + procedurename + " " + exp.Message;
            }
        }
        #endregion

        #region FTP Routines
        /// <summary>
        /// Downloads a file from the FTP site to the local folder with the background downloader.
        /// </summary>
        public static async Task<bool> LargeDownLoad(string localsubfolders, string ftpURIInfo, string Username, string Password, string filename) {
            // Downloads with no size limit. The local file is replaced, the URI gets the
            // credentials embedded, and StartAsync is awaited until the transfer ends, so true
            // means finished and any failure throws.
            BackgroundDownloader downloader = new BackgroundDownloader();
            //Write the file to local site
            var localsubfolder = await (KnownFolders.DocumentsLibrary).CreateFolderAsync(localsubfolders, CreationCollisionOption.OpenIfExists);
            var localfile = await localsubfolder.CreateFileAsync(filename, CreationCollisionOption.ReplaceExisting);
            Uri ConfiguredUri;

            // The file name is joined to the root before parsing, so the embedded credentials land
            // in front of the host.
            Uri.TryCreate(ftpURIInfo + "/" + filename, UriKind.Absolute, out ConfiguredUri);
            // Credentials are embedded only when both values are non-empty after trimming.
            // Otherwise the request goes without them. The untrimmed values are the ones inserted.
            if (!string.IsNullOrEmpty(Username.Trim()) && (!string.IsNullOrEmpty(Password.Trim())))
                ConfiguredUri = new Uri( ConfiguredUri.ToString().Replace("ftp://", string.Format("ftp://{0}:{1}@", Username, Password)));
            DownloadOperation downloadOperation = downloader.CreateDownload(ConfiguredUri, localfile);
            await downloadOperation.StartAsync();
            return true;
        }


        /// <summary>
        /// Uploads a line of text as a file to the FTP site.
        /// </summary>
        public static async Task<bool> SmallUpload(string ftpURIInfo, string filename, string username, string password, string UploadLine) {
            // Sends the text as the whole content of a remote file with STOR. It returns true once
            // the request stream has been written and closed, and rethrows any failure.
            try {
                Uri.TryCreate(ftpURIInfo, UriKind.Absolute, out Uri ConfiguredUri);
                string ftpURIInfo2 = ConfiguredUri.ToString();
                NetworkCredential credential = new NetworkCredential(username.Trim(), password.Trim());
                WebRequest request = WebRequest.Create(ftpURIInfo2 + "/" + filename);
                request.Credentials = credential;
                request.Proxy = WebRequest.DefaultWebProxy;
                request.Method = "STOR";

                // Encoding.UTF8.GetBytes writes no byte-order mark, so the remote file holds only
                // the text's bytes.
                var bytes = System.Text.Encoding.UTF8.GetBytes(UploadLine);
                // Disposing the request stream after the flush ends the data sent for this file.
                using (Stream contentStream = await request.GetRequestStreamAsync()) {
                    await contentStream.WriteAsync(bytes, 0, bytes.Length);
                    await contentStream.FlushAsync();
                }
                return true;
            }
            catch (System.Exception ) {
                throw;
            }
        }

        /// <summary>
        /// Uploads a local file to the FTP site with the background uploader.
        /// </summary>
        public static async Task<bool> LargeUpLoad(string localsubfolders, string ftpURIInfo, string Username, string Password, string filename) {
            // Uploads the named local file with the background uploader. The URI is built and the
            // credentials embedded the same way as in LargeDownLoad, and the method returns true
            // after StartAsync completes.
            BackgroundUploader uploader = new BackgroundUploader();
            var localsubfolder = await (KnownFolders.DocumentsLibrary).CreateFolderAsync(localsubfolders, CreationCollisionOption.OpenIfExists);
            // OpenIfExists keeps existing content for upload. When the local file is missing, an
            // empty one is created and that empty file is what gets sent.
            var localfile = await localsubfolder.CreateFileAsync(filename, CreationCollisionOption.OpenIfExists);

            Uri ConfiguredUri;
            bool success = Uri.TryCreate(ftpURIInfo + "/" + filename, UriKind.Absolute, out ConfiguredUri);
            if (!(string.IsNullOrEmpty(Username.Trim())) && (!string.IsNullOrEmpty(Password.Trim()))) {
                ConfiguredUri = new Uri(ConfiguredUri.ToString().Replace("ftp://", string.Format("ftp://{0}:{1}@", Username, Password)));
            }
            UploadOperation uploadOperation = uploader.CreateUpload(ConfiguredUri, localfile);
            await uploadOperation.StartAsync();
            return true;
        }

        #endregion FTPRoutines

        #region Write-Read-Local-File-Routines
        /// <summary>
        /// Writes a few sample lines to a local file.   This is normal non-ftp file stuff
        /// </summary>
        public static async Task<bool> WriteFile(string localSubFolders, string filename) {
            // Produces a five-line file: the first write replaces the content and four appends
            // follow. The method returns true or lets the exception through.
            try {
                var StorageFolder = await (KnownFolders.DocumentsLibrary).CreateFolderAsync(localSubFolders, CreationCollisionOption.OpenIfExists);
                var sampleFile = await StorageFolder.CreateFileAsync(filename, CreationCollisionOption.OpenIfExists);
                await FileIO.WriteTextAsync(sampleFile, "Eniee, Minee, Minee, Mo\r\n"); // restart at beginning of file and overwrite
                await FileIO.AppendTextAsync(sampleFile, "  here is line2\r\n");
                await FileIO.AppendTextAsync(sampleFile, "  here is line3\r\n");
                // Environment.NewLine is "\r\n" on Windows, so these lines end the same way as the
                // earlier ones.
                await FileIO.AppendTextAsync(sampleFile, "  Now for line 4" + Environment.NewLine);
                await FileIO.AppendTextAsync(sampleFile, "  Now for line 5" + Environment.NewLine);
            }
            catch (System.Exception ) {
                throw;
            }
            return true;
        }

        /// <summary>
        /// Returns the file either as one string per line or as one string holding everything. A
        /// missing file throws FileNotFoundException from GetFileAsync, which is rethrown.
        /// </summary>
        public static async Task<string[]> ReadFile(string localSubFolders, string filename, string ReadType) {
            // This is the result for an unknown ReadType: one element left null.
            string[] FileReads = new string[1];
            try {
                var StorageFolder = await (KnownFolders.DocumentsLibrary).CreateFolderAsync(localSubFolders, CreationCollisionOption.OpenIfExists);
                var sampleFile = await StorageFolder.GetFileAsync(filename);
                if (ReadType == "SeprateLines") {
                    var lines = await FileIO.ReadLinesAsync(sampleFile);
                    // The array is sized to the line count, so an empty file gives a zero-length
                    // array.
                    FileReads = new string[lines.Count];
                    int i = 0;
                    foreach (var thelineinfile in lines) { FileReads[i] = thelineinfile.ToString(); i++; }
                }
                else if (ReadType == "FullText") { FileReads = new string[1]; FileReads[0] = await FileIO.ReadTextAsync(sampleFile); }
            }
            catch (FileNotFoundException ) { throw;  }
            // Any exception other than FileNotFoundException is not caught here and also reaches
            // the caller.
            return FileReads;
        }

        /// <summary>
        /// This is the non-ftp version of DeleteLocalFile ... use for non-ftp file collections
        /// </summary>
        public static async Task<bool> DeleteLocalFile(string localSubFolders, string filename) {
            try {
                // A missing folder is created empty, after which GetFileAsync throws for the
                // missing file and the exception goes to the caller.
                var StorageFolder = await (KnownFolders.DocumentsLibrary).CreateFolderAsync(localSubFolders, CreationCollisionOption.OpenIfExists);
                var sampleFile = await StorageFolder.GetFileAsync(filename);
                if (sampleFile != null)  await sampleFile.DeleteAsync();
            }
            catch (Exception) {
                throw;
            }
            // Reached only when the lookup and delete did not throw.
            return true;
        }
        #endregion 

        /// <summary>
        /// FTP FileSize check method.  This method Requires URI and specific credentials.
        /// </summary>
        public static async Task<long> RemoteFileSize(string serverUrl, string filename, NetworkCredential credential) {
            // Starts at 0. A successful reply overwrites it and any failure throws, so the 0 is
            // never returned on error.
            long filesize = 0;
            try {
                // Unlike the other FTP helpers, this one uses the server URL string exactly as
                // given, without parsing it through Uri.
                WebRequest request = WebRequest.Create(serverUrl + "/" + filename);
                // SIZE is the FtpWebRequest verb that asks the server for a file's length without
                // transferring it.
                request.Method = "SIZE";
                if (credential != null) { request.Credentials = credential;}
                request.Proxy = WebRequest.DefaultWebProxy;
                // The size from the SIZE reply is read from the response's ContentLength. The
                // stream is opened and disposed without being read.
                using (WebResponse response = await request.GetResponseAsync())
                using (Stream ftpStream = response.GetResponseStream())
                    filesize = response.ContentLength;
            }
            catch (Exception ) {
                throw;
            }
            return filesize;
        }
        /// <summary>
        ///  Use a WebRequest to delete a file on an FTP location.
        /// </summary>
        public static async Task<bool> RemoteFileDelete(string localsubfolders, string ftpURIInfo, string Username, string Password, string filename) {
            // The local folder is opened or created even though only a remote file is deleted.
            var localsubfolder = await (KnownFolders.DocumentsLibrary).CreateFolderAsync(localsubfolders, CreationCollisionOption.OpenIfExists);
            // This opens, or creates when missing, a local file with the same name in the local
            // folder before the remote delete is sent; its content is kept.
            var localfile = await localsubfolder.CreateFileAsync(filename, CreationCollisionOption.OpenIfExists);
            try {
                Uri.TryCreate(ftpURIInfo, UriKind.Absolute, out Uri ConfiguredUri);
                string ftpURIInfo2 = ConfiguredUri.ToString();
                NetworkCredential credential = new NetworkCredential(Username.Trim(), Password.Trim());
                WebRequest request = WebRequest.Create(ftpURIInfo2 + "/" + filename);
                // DELE removes the remote file. If the server refuses or the file is missing,
                // GetResponseAsync throws a WebException.
                request.Method = "DELE";
                if (credential != null) { request.Credentials = credential;}
                request.Proxy = WebRequest.DefaultWebProxy;
                (await request.GetResponseAsync()).Dispose();
                // Reached only after the server accepted the command and the response was
                // disposed.
                return true;
            }
            catch (Exception ) {
                throw;
            }
        }

        /// <summary>
        /// Gets the date, name and size of a remote file from the FTP directory listing.
        /// </summary>
        public static async Task<FileDetailInfo> RemoteFileInfo(string ftpURIInfo, string Username, string Password, string filename) {
            // Stays DateTime.MinValue when the listing is empty or its date and time cannot be
            // parsed.
            DateTime filedate = DateTime.MinValue;
            long filesize = 0;

            // FTP WebRequest Get date and time on server
            Uri.TryCreate(ftpURIInfo, UriKind.Absolute, out Uri ConfiguredUri);
            string ftpURIInfo2 = ConfiguredUri.ToString();
            NetworkCredential credential = new NetworkCredential(Username.Trim(), Password.Trim());
            FileDetailInfo FDI = new FileDetailInfo();
            WebRequest request = WebRequest.Create(ftpURIInfo2 + "/" + filename);
            // LIST on a single file's path, read as plain text through the StreamReader below.
            request.Method = "LIST";
            if (credential != null) { request.Credentials = credential;}
            request.Proxy = WebRequest.DefaultWebProxy;
            using (WebResponse response = await request.GetResponseAsync())
            using (Stream ftpStream = response.GetResponseStream())
            using (StreamReader readstream = new StreamReader(ftpStream)) {
                // dir format is LIST output sample: 03-27-09  09:28PM              7046725 filename
                string strdatetime = "";
                string fileSize = "";
                // Only the first line of the reply is parsed. An empty or missing line leaves FDI
                // with its default fields.
                string line = readstream.ReadLine();
                if (!(string.IsNullOrEmpty(line))) {
                    // Splitting on one space turns each run of extra spaces into empty entries.
                    // With "MM-DD-YY", two spaces, a time, many spaces, a size, one space and a
                    // name, values[1] is empty and values[2] is the time. The size and name are
                    // found by counting back from the end.
                    string[] values = line.Split(' ');
                    int fieldCount = values.Length;
                    // The dashes become slashes so the date reads as MM/DD/YY for
                    // DateTime.TryParse.
                    string strdate = values[0].Replace("-", "/");
                    string strtime = values[2];
                    // This is parsed with the current culture. On failure TryParse sets filedate
                    // to DateTime.MinValue, and that value is stored.
                    var isValidlDate = DateTime.TryParse(strdate + " " + strtime, out filedate);
                    FDI.fileDateTime = filedate;
                    // The name is the last field, so a name containing spaces yields only its
                    // final word.
                    FDI.fileName = values[fieldCount - 1];
                    // The size is the field just before the name, which holds for the sample
                    // format where a single space separates them.
                    fileSize = values[fieldCount - 2];
                    // A non-numeric field makes TryParse set the size to 0.
                    var isValidLength = Int64.TryParse(fileSize, out filesize);
                    FDI.filesize = filesize;
                }
            }
            return FDI;
        }
    }  
}
