using System;

namespace FTPFileProcessing.ClassCode
{
    /// <summary>
    /// Name, date and size of a remote file, as the FTP directory listing gives them.
    /// </summary>
    public class FileDetailInfo
    {
        public string fileName { get; set; }
        public DateTime fileDateTime { get; set; }
        public long filesize { get; set; }
    }
}
