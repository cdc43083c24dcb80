namespace BrazilianFootball.Data
{
    /// <summary>
    /// Base address shared by every online fetch; paths are appended as "/json/...".
    /// </summary>
    public class DataConstants
    {
        public const string StorageBaseUrl = "https://scores-storage.example";
    }
}
