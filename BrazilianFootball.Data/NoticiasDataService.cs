/*
 * Supplies news JSON for a division, either from a file cached in local storage or downloaded
 * fresh from the storage server. The offline read checks that the file exists before reading it
 * and accepts only "primeiraDivisao" or "segundaDivisao". The online fetch sends any other value
 * to the serieb path. Both return null on any failure.
 */
using PCLStorage;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using File = System.IO.File;

namespace BrazilianFootball.Data
{
    public class NoticiasDataService
    {
        /// <summary>
        /// The local storage root, shared by the offline read; the online fetch does not use it.
        /// </summary>
        private readonly IFolder _rootFolder = FileSystem.Current.LocalStorage;

        /// <summary>
        /// Returns the cached news for the given division, or null when absent or unreadable.
        /// </summary>
        public async Task<string> BuscaNoticiaOfflineAsync(string campeonato)
        {
            try
            {
                // Both existence checks run before campeonato is tested, so a call always makes
                // two storage lookups.
                ExistenceCheckResult fileExistNoticiasPrimeiraDivisao = await _rootFolder.CheckExistsAsync("noticiasPrimeiraDivisao.json");
                ExistenceCheckResult fileExistNoticiasSegundaDivisao = await _rootFolder.CheckExistsAsync("noticiasSegundaDivisao.json");
                if (fileExistNoticiasPrimeiraDivisao == ExistenceCheckResult.FileExists && campeonato.Equals("primeiraDivisao"))
                {
                    // Blocking on .Result wraps read errors in an AggregateException, which the
                    // catch below turns into null.
                    return _rootFolder.GetFileAsync("noticiasPrimeiraDivisao.json").Result.ReadAllTextAsync().Result;
                } else if (fileExistNoticiasSegundaDivisao == ExistenceCheckResult.FileExists && campeonato.Equals("segundaDivisao")) {
                    return _rootFolder.GetFileAsync("noticiasSegundaDivisao.json").Result.ReadAllTextAsync().Result;
                }
                return null;

            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Any campeonato other than "primeiraDivisao" fetches the second division news.
        /// </summary>
        public async Task<string> BuscaNoticiasOnlineAsync(string campeonato)
        {
            try
            {
                using var httpClient = new HttpClient();
                string result;
                // Equals is case-sensitive, and a null campeonato throws here and ends as null.
                if (campeonato.Equals("primeiraDivisao")) {
                    result = await httpClient.GetStringAsync(new Uri(DataConstants.StorageBaseUrl + "/json/seriea/noticias.json?id=" + Guid.NewGuid()));
                }
                else
                {
                    result = await httpClient.GetStringAsync(new Uri(DataConstants.StorageBaseUrl + "/json/serieb/noticias.json?id=" + Guid.NewGuid()));
                }

                return result;

            }
            catch (Exception)
            {
                // A non-success status makes GetStringAsync throw, so it also ends here as null.
                return null;
            }
        }
    }
}
