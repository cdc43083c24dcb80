/*
 * Supplies raw JSON text for top scorers per division and for one team's squad, either from local
 * app storage (offline) or from the storage server (online). Every method catches all exceptions
 * and returns null, and null also stands for a missing file, so callers cannot tell a failure from
 * absent data. The online variants append a fresh Guid to the query, so each request URL is
 * unique.
 */
using PCLStorage;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace BrazilianFootball.Data
{
    public class EstatisticasDataService
    {
        private readonly IFolder _rootFolder = FileSystem.Current.LocalStorage;

        public async Task<string> BuscaArtilheirosOfflineAsync(string campeonato)
        {
            try
            {
                ExistenceCheckResult fileExistArtilhariaPrimeiraDivisao = await _rootFolder.CheckExistsAsync("artilhariaPrimeiraDivisao.json");
                ExistenceCheckResult fileExistArtilhariaSegundaDivisao = await _rootFolder.CheckExistsAsync("artilhariaSegundaDivisao.json");
                // Only the exact strings "primeiraDivisao" and "segundaDivisao" select a file. Any
                // other championship name gives null even when both files exist.
                if (fileExistArtilhariaPrimeiraDivisao == ExistenceCheckResult.FileExists && campeonato.Equals("primeiraDivisao"))
                {
                    return _rootFolder.GetFileAsync("artilhariaPrimeiraDivisao.json").Result.ReadAllTextAsync().Result;
                } else if (fileExistArtilhariaSegundaDivisao == ExistenceCheckResult.FileExists && campeonato.Equals("segundaDivisao")) {
                    return _rootFolder.GetFileAsync("artilhariaSegundaDivisao.json").Result.ReadAllTextAsync().Result;
                }
                return null;

            }
            catch (Exception)
            {
                return null;
            }
        }

        public async Task<string> BuscaArtilheirosOnlineAsync(string campeonato)
        {
            try
            {
                using var httpClient = new HttpClient();
                string result;
                // Anything other than "primeiraDivisao" is served from serieb, whereas the offline
                // method returns null for unknown names.
                if (campeonato.Equals("primeiraDivisao")) {
                    result = await httpClient.GetStringAsync(new Uri(DataConstants.StorageBaseUrl + "/json/seriea/artilheiros.json?id=" + Guid.NewGuid()));
                }
                else
                {
                    result = await httpClient.GetStringAsync(new Uri(DataConstants.StorageBaseUrl + "/json/serieb/artilheiros.json?id=" + Guid.NewGuid()));
                }

                return result;

            }
            catch (Exception)
            {
                return null;
            }
        }

        public async Task<string> BuscaElencoTimeOfflineAsync(string nomeTime)
        {
            try
            {
                // The team name is used as the file name exactly as given, so nomeTime "abc" looks
                // for "abc.json" in local storage.
                if (await _rootFolder.CheckExistsAsync(nomeTime + ".json") == ExistenceCheckResult.FileExists)
                {
                    return _rootFolder.GetFileAsync(nomeTime + ".json").Result.ReadAllTextAsync().Result;
                }
                return null;

            }
            catch (Exception)
            {
                return null;
            }
        }

        public async Task<string> BuscaElencoTimeOnlineAsync(string nomeTime)
        {
            try
            {
                using var httpClient = new HttpClient();
                // The same name forms the server path: "abc" requests /json/elenco/abc.json?id=
                // followed by a new Guid.
                return await httpClient.GetStringAsync(new Uri(DataConstants.StorageBaseUrl + "/json/elenco/" + nomeTime + ".json?id=" + Guid.NewGuid()));

            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
