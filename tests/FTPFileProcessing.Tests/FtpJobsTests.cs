/*
 * Runs the built program once per test as a child process and clicks buttons by typing their
 * names. FTP_URI_INFO points each run at a folder of its own on the FTP server that FtpSite starts
 * once for the whole class. Each test sets up files on the server's disk or in the local folder of
 * a fresh HOME. It then checks both the printed page and the bytes that ended up on the other
 * side.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace FTPFileProcessing.Tests
{
    public class FtpJobsTests : IClassFixture<FtpSite>
    {
        private readonly FtpSite site;
        /// <summary>
        /// This initializer runs once per test, since xUnit builds a new instance for each, so no
        /// two tests share a local folder.
        /// </summary>
        private readonly string home = Page.NewHome();

        public FtpJobsTests(FtpSite site) { this.site = site; }

        /// <summary>
        /// Gives the path on disk of a file the server serves from the given folder, so a test can
        /// seed or check remote files without going through FTP.
        /// </summary>
        private string Remote(string folder, string name) => Path.Combine(site.Root, folder, name);

        private string Local(string name) => Path.Combine(Page.LocalFolder(home), name);

        [Fact]
        public void SmallDownloadCopiesTheRemoteBytes()
        {
            // Each test uses a folder name that no other test uses, so the shared server keeps
            // their files apart.
            string uri = site.Folder("small");
            File.WriteAllText(Remote("small", "sampledownload1.txt"), "one small remote file\r\n");

            string page = Page.Click(home, uri, "Small Download");

            Assert.Contains("Successfully downloaded file " + uri + @"/sampledownload1.txt to Local site FTPFileProcessing\LocalFolder\sampledownload1.txt", page);
            Assert.Equal(File.ReadAllBytes(Remote("small", "sampledownload1.txt")), File.ReadAllBytes(Local("sampledownload1.txt")));
        }

        [Fact]
        public void LargeDownloadCopiesTheRemoteBytesFromAMixedCaseFolder()
        {
            string uri = site.Folder("Large");
            File.WriteAllText(Remote("Large", "sampledownload2.txt"), "a background download\r\n");

            string page = Page.Click(home, uri, "Large Download");

            Assert.Contains("Successfully downloaded file " + uri + "/sampledownload2.txt", page);
            Assert.Equal(File.ReadAllBytes(Remote("Large", "sampledownload2.txt")), File.ReadAllBytes(Local("sampledownload2.txt")));
        }

        [Fact]
        public void SizeUnknownDownloadOverOneMegabyteArrivesWholeAndShowsItsSize()
        {
            string uri = site.Folder("unknown");
            // 1,200,000 bytes is more than one megabyte (1,048,576). The fixed seed makes the same
            // random, non-text bytes on every run.
            var bytes = new byte[1200000];
            new Random(3).NextBytes(bytes);
            File.WriteAllBytes(Remote("unknown", "sampledownload3.txt"), bytes);

            string page = Page.Click(home, uri, "Size Unknown Download");

            Assert.Contains("Successfully downloaded file " + uri + "/sampledownload3.txt", page);
            Assert.Contains("The filesize was 1200000", page);
            Assert.Equal(bytes, File.ReadAllBytes(Local("sampledownload3.txt")));
        }

        [Fact]
        public void CreateRemoteFileStoresTheTwoLines()
        {
            string uri = site.Folder("create");

            string page = Page.Click(home, uri, "Create Remote File");

            Assert.Contains("Successfully created a new remote file " + uri + "/CreateFile.txt", page);
            // The two lines are joined by CRLF, with no line break after the second.
            Assert.Equal("ABCD 1234\r\nEFGH 5678", File.ReadAllText(Remote("create", "CreateFile.txt")));
        }

        [Fact]
        public void SmallTextFileUploadStoresTheLocalFile()
        {
            string uri = site.Folder("upload");
            File.WriteAllText(Local("sampleupload1.txt"), "first line\r\nsecond line\r\n");

            string page = Page.Click(home, uri, "Small Text File Upload");

            Assert.Contains(@"Successfullly uploaded Local File : FTPFileProcessing\LocalFolder\sampleupload1.txt to " + uri + "/sampleupload1.txt", page);
            Assert.Equal(File.ReadAllBytes(Local("sampleupload1.txt")), File.ReadAllBytes(Remote("upload", "sampleupload1.txt")));
        }

        [Fact]
        public void DeleteRemoteFileStoresAndThenRemovesTheFileAndKeepsTheLocalOne()
        {
            string uri = site.Folder("delete");
            // The test makes the local file itself. Afterwards that file must still hold the same
            // text, while the remote copy must be gone.
            File.WriteAllText(Local("DeleteFile1.txt"), "local data");

            string page = Page.Click(home, uri, "Delete Remote File");

            Assert.Contains("Successful creating Remote file " + uri + "/DeleteFile1.txt", page);
            Assert.Contains("Successful Deleteing Remote file " + uri + "/DeleteFile1.txt", page);
            Assert.False(File.Exists(Remote("delete", "DeleteFile1.txt")));
            Assert.Equal("local data", File.ReadAllText(Local("DeleteFile1.txt")));
        }

        [Fact]
        public void RemoteFileDetailsShowsTheListedNameDateAndSize()
        {
            string uri = site.Folder("details");
            File.WriteAllText(Remote("details", "sampledownload1.txt"), "nineteen bytes here");
            // The stamp falls on a whole minute. The page must show it as the default DateTime
            // text of the current culture, and "nineteen bytes here" is 19 bytes long.
            var stamp = new DateTime(2026, 3, 27, 21, 28, 0);
            File.SetLastWriteTime(Remote("details", "sampledownload1.txt"), stamp);

            string page = Page.Click(home, uri, "Remote File Details");

            Assert.Contains("For RemoteFile " + uri + "/sampledownload1.txt Filename is sampledownload1.txt, Date is " + stamp + ", filesize is 19", page);
        }

        [Fact]
        public void DownloadsShowTheErrorsOfAnEmptyAndOfAMissingRemoteFile()
        {
            string uri = site.Folder("errors");
            File.WriteAllText(Remote("errors", "sampledownload3.txt"), "");

            // Both buttons are typed in one run. The second is read only after the first click's
            // work has ended, so an error in one does not stop the other.
            string page = Page.Click(home, uri, "Size Unknown Download", "Large Download");

            Assert.Contains("Error in Unknown Filesize Download " + uri + "/sampledownload3.txt : File is empty", page);
            // No sampledownload2.txt exists in this folder, so the server answers with code 551.
            Assert.Contains("Error in Large Download " + uri + "/sampledownload2.txt : The remote server returned an error: (551)", page);
        }

        [Fact]
        public void SmallTextFileUploadWithoutTheLocalFileShowsItsError()
        {
            string uri = site.Folder("noupload");

            string page = Page.Click(home, uri, "Small Text File Upload");

            Assert.Contains(@"Error Uploading FTPFileProcessing\LocalFolder\sampleupload1.txt file: ", page);
            // Nothing reaches the remote folder when the local file is missing.
            Assert.Empty(Directory.GetFiles(Path.Combine(site.Root, "noupload")));
        }
    }
}
