/*
 * Fetches standings JSON text for a championship, either from a file in local app storage or from
 * the storage server, and returns the raw string without parsing it. Both methods turn any failure
 * into null, so callers must treat null as "no data" and choose between the offline and online
 * source themselves.
 */
using PCLStorage;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using File = System.IO.File;

namespace BrazilianFootball.Data
{
    public class ClassificacaoDataService
    {
        private readonly IFolder _rootFolder = FileSystem.Current.LocalStorage;

        public async Task<string> BuscaClassificacaoOfflineAsync(string campeonato)
        {
            try
            {
                // Both files are checked before campeonato is looked at. Only the exact,
                // case-sensitive values "primeiraDivisao" and "segundaDivisao" select a file. Any
                // other value or a missing file returns null, and a null campeonato throws inside
                // the try, so it also yields null.
                ExistenceCheckResult fileExistclassificacaoPrimeiraDivisao = await _rootFolder.CheckExistsAsync("classificacaoPrimeiraDivisao.json");
                ExistenceCheckResult fileExistclassificacaoSegundaDivisao = await _rootFolder.CheckExistsAsync("classificacaoSegundaDivisao.json");
                if (fileExistclassificacaoPrimeiraDivisao == ExistenceCheckResult.FileExists && campeonato.Equals("primeiraDivisao"))
                {
                    return await _rootFolder.GetFileAsync("classificacaoPrimeiraDivisao.json").Result.ReadAllTextAsync();
                } else if (fileExistclassificacaoSegundaDivisao == ExistenceCheckResult.FileExists && campeonato.Equals("segundaDivisao")) {
                    return await _rootFolder.GetFileAsync("classificacaoSegundaDivisao.json").Result.ReadAllTextAsync();
                }
                return null;

            }
            catch (Exception)
            {
                return null;
            }
        }

        public async Task<string> BuscaClassificacaoOnlineAsync(string campeonato)
        {
            try
            {
                using var httpClient = new HttpClient();
                string result;
                // Any value other than "primeiraDivisao" fetches the serieb file, so an unknown
                // name still returns second-division data.
                if (campeonato.Equals("primeiraDivisao")) {
                    // A new Guid in the query string gives every request a URL never used before.
                    result = await httpClient.GetStringAsync(new Uri(DataConstants.StorageBaseUrl + "/json/seriea/classificacao.json?id=" + Guid.NewGuid()));
                }
                else
                {
                    result = await httpClient.GetStringAsync(new Uri(DataConstants.StorageBaseUrl + "/json/serieb/classificacao.json?id=" + Guid.NewGuid()));
                }

                return result;

            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
