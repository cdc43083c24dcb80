// Stand-in for PCLStorage (not served here): the app's local storage as a real folder, set by the
// LOCAL_STORAGE environment variable (default: BrazilianFootball under the user's local data).
// Every task is completed before it is returned, so it never needs the caller's
// synchronization context: Data and UtilDroid block on .Result inside async methods.
using System;
using System.IO;
using System.Threading.Tasks;

namespace PCLStorage
{
    public enum ExistenceCheckResult { NotFound, FileExists, FolderExists }

    public enum CreationCollisionOption { GenerateUniqueName, ReplaceExisting, FailIfExists, OpenIfExists }

    public interface IFile
    {
        string Path { get; }
        Task<string> ReadAllTextAsync();
        Task WriteAllTextAsync(string contents);
    }

    public interface IFolder
    {
        string Path { get; }
        Task<ExistenceCheckResult> CheckExistsAsync(string name);
        Task<IFile> GetFileAsync(string name);
        Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option);
    }

    public interface IFileSystem
    {
        IFolder LocalStorage { get; }
    }

    public static class FileSystem
    {
        public static IFileSystem Current { get; } = new LocalFileSystem();
    }

    internal class LocalFileSystem : IFileSystem
    {
        public IFolder LocalStorage
        {
            get
            {
                // Unlike PCLStorage, whose LocalStorage is the app's fixed local data folder, this
                // stub reads the path from LOCAL_STORAGE on every access and creates the folder if
                // it is missing. A test that changes the variable is therefore seen on the next
                // read.
                var path = Environment.GetEnvironmentVariable("LOCAL_STORAGE");
                if (string.IsNullOrEmpty(path))
                    path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BrazilianFootball");
                Directory.CreateDirectory(path);
                return new LocalFolder(path);
            }
        }
    }

    internal class LocalFolder : IFolder
    {
        public LocalFolder(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public Task<ExistenceCheckResult> CheckExistsAsync(string name)
        {
            var path = System.IO.Path.Combine(Path, name);
            return Task.FromResult(File.Exists(path) ? ExistenceCheckResult.FileExists
                : Directory.Exists(path) ? ExistenceCheckResult.FolderExists : ExistenceCheckResult.NotFound);
        }

        public Task<IFile> GetFileAsync(string name)
        {
            var path = System.IO.Path.Combine(Path, name);
            return File.Exists(path) ? Task.FromResult<IFile>(new LocalFile(path))
                : Task.FromException<IFile>(new FileNotFoundException("No file " + name, path));
        }

        public Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option)
        {
            var path = System.IO.Path.Combine(Path, desiredName);
            if (File.Exists(path) && option == CreationCollisionOption.FailIfExists)
                return Task.FromException<IFile>(new IOException("File exists: " + desiredName));
            for (int i = 2; File.Exists(path) && option == CreationCollisionOption.GenerateUniqueName; i++)
                path = System.IO.Path.Combine(Path, System.IO.Path.GetFileNameWithoutExtension(desiredName) + " (" + i + ")" + System.IO.Path.GetExtension(desiredName));
            if (!File.Exists(path) || option == CreationCollisionOption.ReplaceExisting)
                File.WriteAllText(path, string.Empty);
            return Task.FromResult<IFile>(new LocalFile(path));
        }
    }

    internal class LocalFile : IFile
    {
        public LocalFile(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public Task<string> ReadAllTextAsync()
        {
            try
            {
                return Task.FromResult(File.ReadAllText(Path));
            }
            catch (Exception e)
            {
                return Task.FromException<string>(e);
            }
        }

        public Task WriteAllTextAsync(string contents)
        {
            try
            {
                File.WriteAllText(Path, contents);
                return Task.CompletedTask;
            }
            catch (Exception e)
            {
                return Task.FromException(e);
            }
        }
    }
}
