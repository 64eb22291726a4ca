// Stand-in for the Windows Runtime's Windows.Storage and Windows.Storage.Streams: the Documents
// library is the folder Documents in the user's home, and a backslash in a name separates folders,
// as on Windows. Text is read and written as UTF-8 without a byte order mark.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Windows.Storage.Streams;

namespace Windows.Storage
{
    public enum CreationCollisionOption { ReplaceExisting, OpenIfExists }

    public enum FileAccessMode { ReadWrite }

    public static class KnownFolders
    {
        public static StorageFolder DocumentsLibrary
        {
            get
            {
                string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                return new StorageFolder(Directory.CreateDirectory(Path.Combine(home, "Documents")).FullName);
            }
        }
    }

    public sealed class StorageFolder
    {
        private readonly string path;

        internal StorageFolder(string path) { this.path = path; }

        private string PathOf(string name) => Path.Combine(path, name.Replace('\\', Path.DirectorySeparatorChar));

        /// <summary>
        /// The options argument is ignored here, so an existing folder is opened with its files
        /// kept. On Windows, ReplaceExisting replaces the folder.
        /// </summary>
        public Task<StorageFolder> CreateFolderAsync(string desiredName, CreationCollisionOption options) =>
            Task.FromResult(new StorageFolder(Directory.CreateDirectory(PathOf(desiredName)).FullName));

        public Task<StorageFile> GetFileAsync(string name)
        {
            string file = PathOf(name);
            if (!File.Exists(file)) throw new FileNotFoundException("The system cannot find the file specified.", file);
            return Task.FromResult(new StorageFile(file));
        }

        public Task<StorageFile> CreateFileAsync(string desiredName, CreationCollisionOption options)
        {
            string file = PathOf(desiredName);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            using (new FileStream(file, options == CreationCollisionOption.ReplaceExisting ? FileMode.Create : FileMode.OpenOrCreate)) { }
            return Task.FromResult(new StorageFile(file));
        }
    }

    public sealed class StorageFile
    {
        internal readonly string path;

        internal StorageFile(string path) { this.path = path; }

        public Task<IRandomAccessStream> OpenAsync(FileAccessMode accessMode) =>
            Task.FromResult<IRandomAccessStream>(new FileRandomAccessStream(new FileStream(path, FileMode.Open, FileAccess.ReadWrite)));

        public Task DeleteAsync()
        {
            File.Delete(path);
            return Task.CompletedTask;
        }
    }

    public static class FileIO
    {
        private static readonly Encoding Utf8 = new UTF8Encoding(false);

        public static async Task<IList<string>> ReadLinesAsync(StorageFile file)
        {
            var lines = new List<string>();
            using (var reader = new StringReader(await ReadTextAsync(file)))
                for (string line; (line = reader.ReadLine()) != null;) lines.Add(line);
            return lines;
        }

        public static Task<string> ReadTextAsync(StorageFile file) => File.ReadAllTextAsync(file.path, Utf8);

        public static Task WriteTextAsync(StorageFile file, string contents) => File.WriteAllTextAsync(file.path, contents, Utf8);

        public static Task AppendTextAsync(StorageFile file, string contents) => File.AppendAllTextAsync(file.path, contents, Utf8);
    }
}

namespace Windows.Storage.Streams
{
    /// <summary>
    /// IBuffer has no members in this stub, unlike Windows, where it has Capacity and Length.
    /// WriteAsync accepts only buffers made by AsBuffer, because it casts to ByteBuffer.
    /// </summary>
    public interface IBuffer { }

    public interface IRandomAccessStream : IDisposable
    {
        Task<uint> WriteAsync(IBuffer buffer);
    }

    internal sealed class ByteBuffer : IBuffer
    {
        internal readonly ArraySegment<byte> bytes;

        internal ByteBuffer(ArraySegment<byte> bytes) { this.bytes = bytes; }
    }

    internal sealed class FileRandomAccessStream : IRandomAccessStream
    {
        private readonly FileStream stream;

        internal FileRandomAccessStream(FileStream stream) { this.stream = stream; }

        public async Task<uint> WriteAsync(IBuffer buffer)
        {
            ArraySegment<byte> bytes = ((ByteBuffer)buffer).bytes;
            await stream.WriteAsync(bytes);
            return (uint)bytes.Count;
        }

        public void Dispose() => stream.Dispose();
    }
}

namespace System.Runtime.InteropServices.WindowsRuntime
{
    public static class WindowsRuntimeBufferExtensions
    {
        public static global::Windows.Storage.Streams.IBuffer AsBuffer(this byte[] source, int offset, int length) =>
            new global::Windows.Storage.Streams.ByteBuffer(new ArraySegment<byte>(source, offset, length));
    }
}
