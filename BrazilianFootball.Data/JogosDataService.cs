/*
 * Reads and downloads championship config, the games of a single round, and the lists of upcoming
 * and past rounds. Each Offline method reads a division-named file from PCLStorage local storage
 * and accepts only the exact strings "primeiraDivisao" and "segundaDivisao". Each Online method
 * downloads from the storage server and sends any value other than "primeiraDivisao" to serieb. No
 * method here writes the local files, so an Offline read finds only what was saved elsewhere.
 * Every method catches all exceptions and returns null, so null means both "absent" and "failed".
 */
using PCLStorage;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using File = System.IO.File;

namespace BrazilianFootball.Data
{
    /// <summary>
    /// Handles config and round data; the online and offline config methods repeat those in
    /// UtilDataService.
    /// </summary>
    public class JogosDataService
    {
        /// <summary>
        /// The app's local storage root, taken once per instance and shared by every Offline
        /// method.
        /// </summary>
        private readonly IFolder _rootFolder = FileSystem.Current.LocalStorage;

        /// <summary>
        /// GetStringAsync throws on a non-success status instead of returning it, so a 404 reaches
        /// the catch and becomes null.
        /// </summary>
        public async Task<string> BuscaConfigOnlineAsync(string campeonato)
        {
            try
            {
                using var httpClient = new HttpClient();
                string jsonConfig;
                // A null campeonato throws here and returns null; Equals is case-sensitive, so
                // only this exact spelling selects seriea.
                if (campeonato.Equals("primeiraDivisao")) {
                    jsonConfig = await httpClient.GetStringAsync(new Uri(DataConstants.StorageBaseUrl + "/json/seriea/_config.json?id=" + Guid.NewGuid()));
                }
                else
                {
                    jsonConfig = await httpClient.GetStringAsync(new Uri(DataConstants.StorageBaseUrl + "/json/serieb/_config.json?id=" + Guid.NewGuid()));
                }
                
                return jsonConfig;

            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Primeira and segunda config are cached under separate names, so switching championship
        /// never reads the other's file.
        /// </summary>
        public async Task<string> BuscaConfigOfflineAsync(string campeonato)
        {
            try
            {
                // Both existence checks run first, whatever campeonato is, so each call costs two
                // storage lookups before any read.
                ExistenceCheckResult fileExistConfigPrimeiraDivisao = await _rootFolder.CheckExistsAsync("_configPrimeiraDivisao.json");
                ExistenceCheckResult fileExistConfigSegundaDivisao = await _rootFolder.CheckExistsAsync("_configSegundaDivisao.json");

                if (fileExistConfigPrimeiraDivisao == ExistenceCheckResult.FileExists && campeonato.Equals("primeiraDivisao"))
                {
                    // Awaiting each step here, instead of using .Result as other methods do, lets
                    // exceptions arrive unwrapped; both paths still end in the catch.
                    var file = await _rootFolder.GetFileAsync("_configPrimeiraDivisao.json");
                    return await file.ReadAllTextAsync();
                } else if (fileExistConfigSegundaDivisao == ExistenceCheckResult.FileExists && campeonato.Equals("segundaDivisao")) {
                    var file = await _rootFolder.GetFileAsync("_configSegundaDivisao.json");
                    return await file.ReadAllTextAsync();
                }
                // Also reached when the matching file is absent even though the other division's
                // file exists, e.g. "segundaDivisao" with only the primeira file cached.
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// A null rodada turns into an empty string, so the name becomes
        /// "primeiradivisao_rodada_.json", which normally does not exist and gives null.
        /// </summary>
        public async Task<string> BuscaJogosOfflineAsync(string campeonato, int? rodada)
        {
            // Trace: campeonato "segundaDivisao" and rodada 12 check
            // "primeiradivisao_rodada_12.json" and "segundadivisao_rodada_12.json", then return
            // the second file's text. These names are all lower case, unlike the camel-case config
            // names.
            try
            {
                // Both files are checked on every call although only the one matching campeonato
                // is used.
                ExistenceCheckResult fileExistJogosPrimeiraDivisao = await _rootFolder.CheckExistsAsync("primeiradivisao_rodada_" + rodada.ToString() + ".json");
                ExistenceCheckResult fileExistJogosSegundaDivisao = await _rootFolder.CheckExistsAsync("segundadivisao_rodada_" + rodada.ToString() + ".json");
                if (fileExistJogosPrimeiraDivisao == ExistenceCheckResult.FileExists && campeonato.Equals("primeiraDivisao"))
                {
                    // Concatenating the int? directly gives the same text as rodada.ToString():
                    // "12" for 12 and "" for null, so the read names the file that was checked.
                    return _rootFolder.GetFileAsync("primeiradivisao_rodada_" + rodada + ".json").Result.ReadAllTextAsync().Result;
                } else if (fileExistJogosSegundaDivisao == ExistenceCheckResult.FileExists && campeonato.Equals("segundaDivisao")) {
                    return _rootFolder.GetFileAsync("segundadivisao_rodada_" + rodada + ".json").Result.ReadAllTextAsync().Result;
                }
                // A campeonato outside the two accepted strings, or a round never cached, ends
                // here.
                return null;

            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// A null rodada produces "rodada_.json" in the URL; the request then fails and returns
        /// null.
        /// </summary>
        public async Task<string> BuscaJogosOnlineAsync(string campeonato, int? rodada)
        {
            try
            {
                using var httpClient = new HttpClient();
                string jsonJogos;
                // Example: "primeiraDivisao" with rodada 7 requests StorageBaseUrl +
                // "/json/seriea/rodada_7.json?id=" plus a new Guid; the Guid changes each call so
                // the URL is never repeated.
                if (campeonato.Equals("primeiraDivisao")) { 
                    jsonJogos = await httpClient.GetStringAsync(new Uri(DataConstants.StorageBaseUrl + "/json/seriea/rodada_" + rodada + ".json?id=" + Guid.NewGuid()));
                }
                else
                {
                    jsonJogos = await httpClient.GetStringAsync(new Uri(DataConstants.StorageBaseUrl + "/json/serieb/rodada_" + rodada + ".json?id=" + Guid.NewGuid()));
                }
                return jsonJogos;

            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the cached upcoming rounds for the given division, or null when absent or
        /// unreadable.
        /// </summary>
        public async Task<string> BuscaRodadasProximasOfflineAsync(string campeonato)
        {
            try
            {
                // Upcoming and past round lists use separate files per division, so reading one
                // never returns the other's data.
                ExistenceCheckResult fileRodadasProximasPrimeiraDivisao = await _rootFolder.CheckExistsAsync("rodadasProximasPrimeiraDivisao.json");
                ExistenceCheckResult fileRodadasProximasSegundaDivisao = await _rootFolder.CheckExistsAsync("rodadasProximasSegundaDivisao.json");
                if (fileRodadasProximasPrimeiraDivisao == ExistenceCheckResult.FileExists && campeonato.Equals("primeiraDivisao"))
                {
                    // Blocking on .Result wraps any read failure in an AggregateException, which
                    // the general catch still turns into null.
                    return _rootFolder.GetFileAsync("rodadasProximasPrimeiraDivisao.json").Result.ReadAllTextAsync().Result;
                } else if (fileRodadasProximasSegundaDivisao == ExistenceCheckResult.FileExists && campeonato.Equals("segundaDivisao")) {
                    return _rootFolder.GetFileAsync("rodadasProximasSegundaDivisao.json").Result.ReadAllTextAsync().Result;
                }
                return null;

            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Same path choice as the other Online methods: "primeiraDivisao" reads seriea, anything
        /// else reads serieb.
        /// </summary>
        public async Task<string> BuscaRodadasProximasOnlineAsync(string campeonato)
        {
            try
            {
                using var httpClient = new HttpClient();
                string jsonRodadasProximas;
                if (campeonato.Equals("primeiraDivisao")) {
                    jsonRodadasProximas = await httpClient.GetStringAsync(new Uri(DataConstants.StorageBaseUrl + "/json/seriea/rodadasProximas.json?id=" + Guid.NewGuid()));
                }
                else
                {
                    jsonRodadasProximas = await httpClient.GetStringAsync(new Uri(DataConstants.StorageBaseUrl + "/json/serieb/rodadasProximas.json?id=" + Guid.NewGuid()));
                }
                return jsonRodadasProximas;

            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the cached past rounds for the given division, or null when absent or
        /// unreadable.
        /// </summary>
        public async Task<string> BuscaRodadasAnterioresOfflineAsync(string campeonato)
        {
            try
            {
                // Same pattern as the upcoming rounds: both files are checked before campeonato is
                // tested.
                ExistenceCheckResult fileExistRodadasAnterioresPrimeiraDivisao = await _rootFolder.CheckExistsAsync("rodadasAnterioresPrimeiraDivisao.json");
                ExistenceCheckResult fileExistRodadasAnterioresSegundaDivisao = await _rootFolder.CheckExistsAsync("rodadasAnterioresSegundaDivisao.json");

                if (fileExistRodadasAnterioresPrimeiraDivisao == ExistenceCheckResult.FileExists && campeonato.Equals("primeiraDivisao"))
                {
                    return _rootFolder.GetFileAsync("rodadasAnterioresPrimeiraDivisao.json").Result.ReadAllTextAsync().Result;
                }
                else if (fileExistRodadasAnterioresSegundaDivisao == ExistenceCheckResult.FileExists && campeonato.Equals("segundaDivisao"))
                {
                    return _rootFolder.GetFileAsync("rodadasAnterioresSegundaDivisao.json").Result.ReadAllTextAsync().Result;
                }
                // Null here means the file for this division was never saved or campeonato is not
                // an accepted value.
                return null;

            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Any campeonato other than "primeiraDivisao" fetches the second division past rounds.
        /// </summary>
        public async Task<string> BuscaRodadasAnterioresOnlineAsync(string campeonato)
        {
            try
            {
                using var httpClient = new HttpClient();
                string jsonRodadasAnteriores;
                // A null campeonato throws here and is returned as null, not as a serieb request.
                if (campeonato.Equals("primeiraDivisao")) {
                    jsonRodadasAnteriores = await httpClient.GetStringAsync(new Uri(DataConstants.StorageBaseUrl + "/json/seriea/rodadasAnteriores.json?id=" + Guid.NewGuid()));
                }
                else
                {
                    jsonRodadasAnteriores = await httpClient.GetStringAsync(new Uri(DataConstants.StorageBaseUrl + "/json/serieb/rodadasAnteriores.json?id=" + Guid.NewGuid()));
                }
                return jsonRodadasAnteriores;

            }
            catch (Exception)
            {
                // Covers HTTP error statuses, network failures and timeouts alike.
                return null;
            }
        }

    }
}
