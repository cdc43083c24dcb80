/*
 * Handles per-championship settings and messages. It fetches alert messages, config and banner
 * config online, reads cached config offline, and reads or rewrites the local settings.json that
 * records the selected championship. GetCampeonatoSetting reads the "campeonato" key from that
 * file. AtualizaArquivoCampeonato rewrites the file with a new value and carries the other keys
 * over, so it only succeeds once settings.json exists with every expected key. Every method
 * swallows exceptions and returns null or false instead.
 */
using Newtonsoft.Json.Linq;
using PCLStorage;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using File = System.IO.File;

namespace BrazilianFootball.Data
{
    public class UtilDataService
    {
        private readonly IFolder _rootFolder = FileSystem.Current.LocalStorage;

        public async Task<string> BuscaMensagensAlertasOnlineAsync(string campeonato)
        {
            try
            {
                using var httpClient = new HttpClient();
                string jsonAlertas;
                // Any value other than "primeiraDivisao" selects serieb, and the Guid query
                // parameter makes each URL unique.
                if (campeonato.Equals("primeiraDivisao")) {
                    jsonAlertas = await httpClient.GetStringAsync(new Uri(DataConstants.StorageBaseUrl + "/json/seriea/_mensagensAlertas.json?id=" + Guid.NewGuid()));
                }
                else
                {
                    jsonAlertas = await httpClient.GetStringAsync(new Uri(DataConstants.StorageBaseUrl + "/json/serieb/_mensagensAlertas.json?id=" + Guid.NewGuid()));
                }
                
                return jsonAlertas;

            }
            catch (Exception)
            {
                return null;
            }
        }

        public async Task<string> GetCampeonatoSetting()
        {
            try
            {
                IFolder _rootFolder = FileSystem.Current.LocalStorage;
                // Returns null when the file is absent or empty. If the file has no "campeonato"
                // key, the indexer returns null, ToString throws, and the catch returns null as
                // well.
                if (await _rootFolder.CheckExistsAsync("settings.json") == ExistenceCheckResult.FileExists)
                {
                    string settings = (await _rootFolder.GetFileAsync("settings.json")).ReadAllTextAsync().Result;
                    if (!String.IsNullOrEmpty(settings))
                    {
                        JObject o = JObject.Parse(settings);
                        return o["campeonato"].ToString();
                    }
                }
                return null;
            } catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Rewrites settings.json with campeonato replaced and "updated" set to the current local
        /// time, copying the remaining keys from the existing file. Returns false when the file is
        /// missing, empty, unparsable or lacks a required key, and true after the write.
        /// </summary>
        public async Task<bool> AtualizaArquivoCampeonato(string campeonato)
        {
            try
            {
                IFolder _rootFolder = FileSystem.Current.LocalStorage;
                string fileName = "settings.json";
                string content = string.Empty;
                if (await _rootFolder.CheckExistsAsync("settings.json") == ExistenceCheckResult.FileExists)
                {
                    string settings = (await _rootFolder.GetFileAsync("settings.json")).ReadAllTextAsync().Result;
                    if (!String.IsNullOrEmpty(settings))
                    {
                        JObject o = JObject.Parse(settings);
                        // The text is assembled with single-quoted keys and strings, a form that
                        // JObject.Parse in GetCampeonatoSetting accepts when reading it back.
                        content += "{'updated':'" + DateTime.Now.ToString() + "',";
                        content += "'campeonato':'" + campeonato + "',";
                        content += "'timeFavorito':'" + o["timeFavorito"].ToString() + "',";
                        content += "'escudoTime':'" + o["escudoTime"].ToString() + "',";
                        // Booleans are lowercased so that a value rendered as "True" becomes the
                        // JSON literal true.
                        content += "'alertaGol':" + o["alertaGol"].ToString().ToLower() + ",";
                        content += "'alertaGeralMeuTime':" + o["alertaGeralMeuTime"].ToString().ToLower() + ",";
                        // mostrouPopupEscolhaTime is optional. When present it is written last;
                        // when absent it is left out and alertaGeral closes the object.
                        if (o["mostrouPopupEscolhaTime"] != null) {
                            content += "'alertaGeral':" + o["alertaGeral"].ToString().ToLower() + ",";
                            content += "'mostrouPopupEscolhaTime':" + o["mostrouPopupEscolhaTime"].ToString().ToLower() + "}";
                        } else
                        {
                            content += "'alertaGeral':" + o["alertaGeral"].ToString().ToLower() + "}";
                        }
                    } else
                    {
                        return false;
                    }
                    // ReplaceExisting overwrites the whole file, so any key not copied above is
                    // dropped from settings.json.
                    await _rootFolder.CreateFileAsync(fileName, CreationCollisionOption.ReplaceExisting).Result.WriteAllTextAsync(content);
                    return true;
                }
                return false;
            } catch (Exception)
            {
                return false;
            }
        }

        public async Task<string> BuscaConfigOnlineAsync(string campeonato)
        {
            try
            {
                using var httpClient = new HttpClient();
                string jsonConfig;
                // Uses the same rule as the alert fetch: any value other than "primeiraDivisao"
                // reads the serieb config.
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

        public async Task<string> BuscaConfigOfflineAsync(string campeonato)
        {
            try
            {
                // Unlike the online fetch, only "primeiraDivisao" and "segundaDivisao" match, and
                // each needs its cached _config file. Any other value or a missing file gives
                // null.
                ExistenceCheckResult fileExistConfigPrimeiraDivisao = await _rootFolder.CheckExistsAsync("_configPrimeiraDivisao.json");
                ExistenceCheckResult fileExistConfigSegundaDivisao = await _rootFolder.CheckExistsAsync("_configSegundaDivisao.json");

                if (fileExistConfigPrimeiraDivisao == ExistenceCheckResult.FileExists && campeonato.Equals("primeiraDivisao"))
                {
                    var file = await _rootFolder.GetFileAsync("_configPrimeiraDivisao.json");
                    return await file.ReadAllTextAsync();
                } else if (fileExistConfigSegundaDivisao == ExistenceCheckResult.FileExists && campeonato.Equals("segundaDivisao")) {
                    var file = await _rootFolder.GetFileAsync("_configSegundaDivisao.json");
                    return await file.ReadAllTextAsync();
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public async Task<string> BuscaConfigBannerOnlineAsync(string campeonato)
        {
            try
            {
                using var httpClient = new HttpClient();
                string jsonConfigBanner;
                // Banner config uses the same serieb fallback and the same unique-URL scheme.
                if (campeonato.Equals("primeiraDivisao")) {
                    jsonConfigBanner = await httpClient.GetStringAsync(new Uri(DataConstants.StorageBaseUrl + "/json/seriea/_configBanner.json?id=" + Guid.NewGuid()));
                }
                else
                {
                    jsonConfigBanner = await httpClient.GetStringAsync(new Uri(DataConstants.StorageBaseUrl + "/json/serieb/_configBanner.json?id=" + Guid.NewGuid()));
                }
                
                return jsonConfigBanner;

            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
