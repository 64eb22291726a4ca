/*
 * Runs the built program without FTP_URI_INFO for the buttons that work on local files only, each
 * run in a fresh HOME. Each test checks the printed page and the files left in
 * Documents/FTPFileProcessing/LocalFolder.
 */
using System.IO;
using Xunit;

namespace FTPFileProcessing.Tests
{
    public class LocalJobsTests
    {
        [Fact]
        public void StartShowsTheTitleAndTheElevenButtons()
        {
            // No button is typed, so the output is only the page printed at start.
            string page = Page.Click(Page.NewHome(), null);

            Assert.Contains("FTP File Processing", page);
            foreach (string button in new[] { "Small Download", "Large Download", "Size Unknown Download", "Create Remote File",
                "Large File Upload", "Write and Read Local File", "Delimited Text", "Small Text File Upload",
                "Delete Remote File", "Remote File Details", "Delete Local File" })
                Assert.Contains("[" + button + "]", page);
        }

        [Fact]
        public void WriteAndReadLocalFileReplacesOldContentWithTheFiveLines()
        {
            string home = Page.NewHome();
            // The file starts with seven old lines. The page then shows only the five new ones, so
            // the file is rewritten, not appended to.
            File.WriteAllText(Path.Combine(Page.LocalFolder(home), "sampleWriteRead.txt"), "old 1\nold 2\nold 3\nold 4\nold 5\nold 6\nold 7\n");

            string page = Page.Click(home, null, "Write and Read Local File");

            Assert.Contains(@"Successfully Created Local File : FTPFileProcessing\LocalFolder\sampleWriteRead.txt", page);
            // Each line is followed by a comma and a space, and the text ends in a newline.
            Assert.Contains("Info in newly created Local File : Eniee, Minee, Minee, Mo,   here is line2,   here is line3," +
                "   Now for line 4,   Now for line 5, \n", page);
        }

        [Fact]
        public void DelimitedTextReadsCustomerOneAndBothJohns()
        {
            string page = Page.Click(Page.NewHome(), null, "Delimited Text");

            Assert.Contains("Single rec Pull : Annie Frannie", page);
            Assert.Contains("Multi recPull for 2 FirstNames of John : John Purple : John Fiddle : \n", page);
        }

        [Fact]
        public void DelimitedTextRunAgainReadsTheStoredRecordsAndWritesNoMore()
        {
            string home = Page.NewHome();

            // Clicking twice in one run still leaves three lines in DelimitedFile.txt, and the
            // Johns are listed after both clicks.
            string page = Page.Click(home, null, "Delimited Text", "Delimited Text");

            Assert.Equal(3, File.ReadAllLines(Path.Combine(Page.LocalFolder(home), "DelimitedFile.txt")).Length);
            // Splitting on the message gives one piece more than the number of times the message
            // appears.
            Assert.Equal(2, page.Split("Multi recPull for 2 FirstNames of John : John Purple : John Fiddle : \n").Length - 1);
        }

        [Fact]
        public void DelimitedTextShowsTheErrorOfAShortRecord()
        {
            string home = Page.NewHome();
            // This record has only four fields. Reading it fails with the IndexOutOfRangeException
            // message, which the page shows, so the file the test wrote is read rather than
            // replaced.
            File.WriteAllText(Path.Combine(Page.LocalFolder(home), "DelimitedFile.txt"), "1|Annie|Frannie|100 Dodie Lane\r\n");

            string page = Page.Click(home, null, "Delimited Text");

            Assert.Contains("Error Read records Index was outside the bounds of the array.", page);
        }

        [Fact]
        public void DeleteLocalFileWritesAndThenRemovesTheFile()
        {
            string home = Page.NewHome();

            string page = Page.Click(home, null, "Delete Local File");

            Assert.Contains(@"Successful Write of Local File FTPFileProcessing\LocalFolder\DeleteLocalFile.txt", page);
            Assert.Contains(@"Successful Deleteing Local file FTPFileProcessing\LocalFolder\DeleteLocalFile.txt", page);
            Assert.False(File.Exists(Path.Combine(Page.LocalFolder(home), "DeleteLocalFile.txt")));
        }

        [Fact]
        public void LargeFileUploadShowsItsNote()
        {
            // No FTP address is given, yet the page still shows the note and the message that an
            // upload needs http or https.
            string page = Page.Click(Page.NewHome(), null, "Large File Upload");

            Assert.Contains("This is commented out.. Will not work for FTp.. Left in case want to use for http", page);
            Assert.Contains("'Uploading content is only supported for 'http' and 'https' schemes'", page);
        }
    }
}
