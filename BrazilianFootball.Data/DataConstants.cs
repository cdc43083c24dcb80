namespace BrazilianFootball.Data
{
    /// <summary>
    /// Base address shared by every online fetch; paths are appended as "/json/...". The
    /// STORAGE_BASE_URL environment variable points it at another storage server.
    /// </summary>
    public class DataConstants
    {
        public static string StorageBaseUrl => System.Environment.GetEnvironmentVariable("STORAGE_BASE_URL") ?? "https://scores-storage.example";
    }
}
