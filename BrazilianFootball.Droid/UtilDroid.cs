/*
 * Stores the user's favourite-team preferences in a settings.json file in PCLStorage local
 * storage, and logs Firebase Analytics events. The writer builds JSON text from its arguments and
 * replaces the file. The readers check that the file exists, return its raw text, or parse it into
 * tag strings built from the current month, the app version code and the alert flags. Every file
 * method catches all exceptions and reports failure through its return value: false, an empty
 * string or null. Writer and readers share state only through that single file name.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.OS;
using BrazilianFootball.Core;
using Newtonsoft.Json.Linq;
using PCLStorage;

namespace BrazilianFootball.Droid
{
    [Android.Runtime.PreserveAttribute(AllMembers = true)]
    public class UtilDroid
    {
        /// <summary>
        /// Returns true only when settings.json exists as a file; a folder with that name, or any
        /// exception, gives false.
        /// </summary>
        public async Task<bool> ExisteArquivoTimeFavorito()
        {
            try
            {

                IFolder rootFolder = FileSystem.Current.LocalStorage;
                var resultSettings = await rootFolder.CheckExistsAsync("settings.json");
                if (resultSettings == ExistenceCheckResult.FileExists)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the file's whole text, or an empty string when the text is empty or when opening
        /// or reading throws.
        /// </summary>
        public async Task<string> BuscaArquivoTimeFavorito()
        {
            try
            {

                IFolder rootFolder = FileSystem.Current.LocalStorage;
                var file = await rootFolder.GetFileAsync("settings.json");
                // Waits on the read task's Result instead of awaiting it.
                string text = file.ReadAllTextAsync().Result;
                if (!string.IsNullOrEmpty(text))
                {
                    return text;
                }
                else
                {
                    return string.Empty;
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Builds tag strings from settings.json. Returns null when the file is missing or empty,
        /// or when anything throws, such as a missing escudoTime key or an alert key that is absent
        /// or not a boolean.
        /// </summary>
        public async Task<List<string>> GetTagsSetting()
        {
            try
            {
                IFolder _rootFolder = FileSystem.Current.LocalStorage;
                var result = await _rootFolder.CheckExistsAsync("settings.json");
                if (result == ExistenceCheckResult.FileExists)
                {
                    var file = await _rootFolder.GetFileAsync("settings.json");
                    string text = file.ReadAllTextAsync().Result;
                    if (!string.IsNullOrEmpty(text))
                    {
                        List<string> tags = new List<string>();

                        // The format gives six digits, year then zero-padded month, so the tag is
                        // an underscore followed by them.
                        string yearMonth = string.Format("{0:yyyyMM}", DateTime.Now);
                        tags.Add("_" + yearMonth);

                        // Keeps only the last two digits of the package version code, so 123 gives
                        // "23"; a one-digit code such as 7 is added whole as "7".
                        var ver = Android.App.Application.Context.ApplicationContext.PackageManager.GetPackageInfo(Android.App.Application.Context.ApplicationContext.PackageName, 0).VersionCode;
                        var verString = ver.ToString();
                        if(!string.IsNullOrEmpty(verString) && verString.Length >= 2)
                        {
                            tags.Add(verString.Substring(verString.Length - 2, 2));
                        } else
                        {
                            tags.Add(verString);
                        }
                       
                        JObject json = JObject.Parse(text);
                        string escudo = json["escudoTime"].ToString();
                        // Util.BuscaCampeonato maps the crest to a championship string, which
                        // becomes a tag only when alertaGeral is true.
                        var campeonato = Util.BuscaCampeonato(escudo);
                        if ((bool)json["alertaGeral"])
                        {
                            tags.Add(campeonato);
                        }
                        
                        // Crest tags are skipped for an empty crest or "_blankescudo", the value
                        // the "Agora não" button saves. A crest "abc" gives "_abc", plus "gol_abc"
                        // and "geral_abc" when the matching alerts are on.
                        if (!string.IsNullOrEmpty(escudo) && escudo != "_blankescudo")
                        {
                            tags.Add("_" + json["escudoTime"].ToString());
                        }

                        if (!string.IsNullOrEmpty(escudo) && escudo != "_blankescudo" && (bool)json["alertaGol"])
                        {
                            tags.Add("gol_" + escudo);
                        }

                        if (!string.IsNullOrEmpty(escudo) && escudo != "_blankescudo" && (bool)json["alertaGeralMeuTime"])
                        {
                            tags.Add("geral_" + escudo);
                        }

                        // The plain "geral" tag comes last. With crest "abc", version 123 and all
                        // flags true, the list is month tag, "23", championship, "_abc",
                        // "gol_abc", "geral_abc", "geral".
                        if ((bool)json["alertaGeral"])
                        {
                            tags.Add("geral");
                        }

                        return tags;


                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Writes every preference as one JSON object, replacing any previous file. Returns true
        /// once the text is written, or false on any exception.
        /// </summary>
        public async Task<bool> GravaArquivoTimeFavorito(string campeonato,
                                                    string nomeTime,
                                                    string escudoTime,
                                                    bool alertaGol,
                                                    bool alertaGeralMeuTime,
                                                    bool alertaGeral,
                                                    bool mostrouPopupEscolhaTime)
        {
            try
            {
                IFolder rootFolder = FileSystem.Current.LocalStorage;
                var fileName = "settings.json";

                string jsonContent = string.Empty;
                // The JSON is built by concatenation with single-quoted names and values, which
                // JObject.Parse in GetTagsSetting accepts when reading it back.
                jsonContent += "{'updated':'" + DateTime.Now.ToString() + "',";
                jsonContent += "'campeonato':'" + campeonato + "',";
                jsonContent += "'timeFavorito':'" + nomeTime + "',";
                jsonContent += "'escudoTime':'" + escudoTime + "',";
                // Booleans are lowercased because bool.ToString gives "True"/"False", which are
                // not JSON literals.
                jsonContent += "'alertaGol':" + alertaGol.ToString().ToLower() + ",";
                jsonContent += "'alertaGeralMeuTime':" + alertaGeralMeuTime.ToString().ToLower() + ",";
                jsonContent += "'alertaGeral':" + alertaGeral.ToString().ToLower() + ",";
                jsonContent += "'mostrouPopupEscolhaTime':" + mostrouPopupEscolhaTime.ToString().ToLower() + "}";

                // ReplaceExisting discards earlier settings, so after a successful call the file
                // holds only this call's values.
                var file = rootFolder.CreateFileAsync(fileName, CreationCollisionOption.ReplaceExisting).Result;
                await file.WriteAllTextAsync(jsonContent);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }


        /// <summary>
        /// Logs a Firebase "select_content" event carrying content_type and item_id, adding
        /// item_name only when it is non-empty. Any exception is swallowed, so analytics failures
        /// never reach the caller.
        /// </summary>
        public static void SetAnalyticsEvents(string content, string itemId, Android.Content.Context context, string itemName = "")
        {
            try
            {
                Firebase.Analytics.FirebaseAnalytics firebaseAnalytics = Firebase.Analytics.FirebaseAnalytics.GetInstance(context);

                Android.OS.Bundle parameters = new Android.OS.Bundle();
                parameters.PutString("content_type", content);
                parameters.PutString("item_id", itemId);
                if (!string.IsNullOrEmpty(itemName))
                {
                    parameters.PutString("item_name", itemName);
                }
                firebaseAnalytics.LogEvent("select_content", parameters);
            }
            catch (Exception)
            {

            }
        }
    }
}
