// Stand-in for the Windows Runtime's Windows.Networking.BackgroundTransfer: a transfer runs when it is
// started, with WebRequest, which takes the user name and password from the URI. As on Windows, an
// upload goes only over http or https.
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using Windows.Storage;

namespace Windows.Networking.BackgroundTransfer
{
    public sealed class BackgroundDownloader
    {
        public DownloadOperation CreateDownload(Uri uri, StorageFile resultFile) => new DownloadOperation(uri, resultFile);
    }

    public sealed class DownloadOperation
    {
        private readonly Uri uri;
        private readonly StorageFile resultFile;

        internal DownloadOperation(Uri uri, StorageFile resultFile) { this.uri = uri; this.resultFile = resultFile; }

        /// <summary>
        /// In this stub the whole transfer runs inside StartAsync, in the program's own process,
        /// with no progress, pause or resume. On Windows, the system runs background transfers, and
        /// they can go on after the app is suspended.
        /// </summary>
        public async Task<DownloadOperation> StartAsync()
        {
            using (WebResponse response = await WebRequest.Create(uri).GetResponseAsync())
            using (Stream source = response.GetResponseStream())
            using (FileStream target = new FileStream(resultFile.path, FileMode.Create))
                await source.CopyToAsync(target);
            return this;
        }
    }

    public sealed class BackgroundUploader
    {
        public UploadOperation CreateUpload(Uri uri, StorageFile sourceFile) => new UploadOperation(uri, sourceFile);
    }

    public sealed class UploadOperation
    {
        private readonly Uri uri;
        private readonly StorageFile sourceFile;

        internal UploadOperation(Uri uri, StorageFile sourceFile) { this.uri = uri; this.sourceFile = sourceFile; }

        public async Task<UploadOperation> StartAsync()
        {
            if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)
                throw new ArgumentException("Uploading content is only supported for 'http' and 'https' schemes.");
            WebRequest request = WebRequest.Create(uri);
            request.Method = "POST";
            using (Stream target = await request.GetRequestStreamAsync())
            using (FileStream source = new FileStream(sourceFile.path, FileMode.Open, FileAccess.Read))
                await source.CopyToAsync(target);
            using (await request.GetResponseAsync()) { }
            return this;
        }
    }
}
