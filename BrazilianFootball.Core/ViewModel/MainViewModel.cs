/*
 * Loads the main screen for one championship and holds the static helpers that the match and team
 * screens reuse. Each data set goes through BuscaDadosAsync, which chooses between the server and
 * a local JSON file, saves fresh server answers to that file, and deserializes. The championship
 * key from the settings (primeiraDivisao by default) is turned by NomeDivisao into part of each
 * cache file name. LoadDataCampeonato reads the config first, because its round decides which
 * match list to load, then loads standings, matches, scorers and news one after another. The tab
 * loaders swallow exceptions and replace a null result with an empty collection.
 */
using BrazilianFootball.Core.Model;
using BrazilianFootball.Data;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PCLStorage;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace BrazilianFootball.Core.ViewModel
{
    /// <summary>
    /// The main screen's four tabs (standings, round matches, scorers, news) of one championship.
    /// Also holds the cache rule that the match and team view models share.
    /// </summary>
    public class MainViewModel : MvxViewModel
    {
        private ObservableCollection<Time> _classificacao;
        private ObservableCollection<Jogo> _jogos;
        private ObservableCollection<Jogador> _artilheiros;
        private ObservableCollection<Noticia> _noticias;
        private int _rodada;
        private bool _visibilityMensagemHome;
        private string _mensagemHome, _corMensagemHome, _corBackgroundMensagemHome, _linkHome;

        public ObservableCollection<Time> Classificacao { get => _classificacao; set => SetProperty(ref _classificacao, value); }
        public ObservableCollection<Jogo> Jogos { get => _jogos; set => SetProperty(ref _jogos, value); }
        public ObservableCollection<Jogador> Artilheiros { get => _artilheiros; set => SetProperty(ref _artilheiros, value); }
        public ObservableCollection<Noticia> Noticias { get => _noticias; set => SetProperty(ref _noticias, value); }
        public int Rodada { get => _rodada; set => SetProperty(ref _rodada, value); }
        public bool VisibilityMensagemHome { get => _visibilityMensagemHome; set => SetProperty(ref _visibilityMensagemHome, value); }
        public string MensagemHome { get => _mensagemHome; set => SetProperty(ref _mensagemHome, value); }
        public string CorMensagemHome { get => _corMensagemHome; set => SetProperty(ref _corMensagemHome, value); }
        public string CorBackgroundMensagemHome { get => _corBackgroundMensagemHome; set => SetProperty(ref _corBackgroundMensagemHome, value); }
        public string LinkHome { get => _linkHome; set => SetProperty(ref _linkHome, value); }

        public MainViewModel()
        {
        }

        /// <summary>
        /// True starts loading the saved championship without waiting for it.
        /// </summary>
        public MainViewModel(bool carregaDados)
        {
            if (carregaDados)
            {
                CarregaDados();
            }
        }

        /// <summary>
        /// async void with its own catch, because no caller awaits it and could observe an
        /// exception.
        /// </summary>
        private async void CarregaDados()
        {
            try
            {
                await LoadDataCampeonato(await BuscaCampeonatoSettingAsync());
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Only forwards to the internal static BuscaCampeonatoAsync, which gives instance callers
        /// access to it.
        /// </summary>
        public Task<string> BuscaCampeonatoSettingAsync()
        {
            return BuscaCampeonatoAsync();
        }

        public async Task<bool> AtualizaArquivoCampeonatoAsync(string campeonato)
        {
            return await new UtilDataService().AtualizaArquivoCampeonato(campeonato);
        }

        /// <summary>
        /// Current round from the config, then standings, that round's matches, scorers and news,
        /// each from the server when online and else from the cached copy.
        /// </summary>
        public async Task LoadDataCampeonato(string campeonato)
        {
            try
            {
                bool online = Util.NetWorkAvailable();
                var service = new JogosDataService();
                // The config file is _config plus the division, e.g. _configPrimeiraDivisao.json
                // for primeiraDivisao.
                JObject config = await BuscaDadosAsync<JObject>(true, online, "_config" + NomeDivisao(campeonato) + ".json",
                    () => service.BuscaConfigOnlineAsync(campeonato), () => service.BuscaConfigOfflineAsync(campeonato));
                if (config != null)
                {
                    // A config without Rodada makes this cast throw, and the catch then skips all
                    // four tabs. A null config keeps the previous Rodada, which is 0 on a first
                    // load.
                    Rodada = (int)config["Rodada"];
                }
                await BuscaClassificacaoAsync(campeonato, true, online);
                // trocaRodada is false because Rodada was just taken from the config.
                await BuscaJogosAsync(campeonato, Rodada, true, online, false);
                await BuscaArtilheirosAsync(campeonato, true, online);
                await BuscaNoticiasAsync(campeonato, true, online);
            }
            catch (Exception)
            {
            }
        }

        public async Task BuscaClassificacaoAsync(string campeonato, bool atualizar, bool online)
        {
            try
            {
                Classificacao = await BuscaClassificacaoDadosAsync(campeonato, atualizar, online) ?? new ObservableCollection<Time>();
            }
            catch (Exception)
            {
            }
        }

        public async Task BuscaJogosAsync(string campeonato, int rodada, bool atualizar, bool online, bool trocaRodada)
        {
            try
            {
                Jogos = await BuscaJogosDadosAsync(campeonato, rodada, atualizar, online) ?? new ObservableCollection<Jogo>();
                // Rodada changes only after the new round's matches were assigned, so the number
                // and the list move together. An exception keeps the old round.
                if (trocaRodada)
                {
                    Rodada = rodada;
                }
            }
            catch (Exception)
            {
            }
        }

        public async Task BuscaArtilheirosAsync(string campeonato, bool atualizar, bool online)
        {
            try
            {
                var service = new EstatisticasDataService();
                Artilheiros = await BuscaDadosAsync<ObservableCollection<Jogador>>(atualizar, online, "artilharia" + NomeDivisao(campeonato) + ".json",
                    () => service.BuscaArtilheirosOnlineAsync(campeonato), () => service.BuscaArtilheirosOfflineAsync(campeonato)) ?? new ObservableCollection<Jogador>();
            }
            catch (Exception)
            {
            }
        }

        public async Task BuscaNoticiasAsync(string campeonato, bool atualizar, bool online)
        {
            try
            {
                var service = new NoticiasDataService();
                var noticias = await BuscaDadosAsync<ObservableCollection<Noticia>>(atualizar, online, "noticias" + NomeDivisao(campeonato) + ".json",
                    () => service.BuscaNoticiasOnlineAsync(campeonato), () => service.BuscaNoticiaOfflineAsync(campeonato)) ?? new ObservableCollection<Noticia>();
                foreach (var noticia in noticias)
                {
                    noticia.ImageVisibility = !string.IsNullOrEmpty(noticia.I);
                }
                Noticias = noticias;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The saved championship's news as cached on the device, also kept in Noticias.
        /// </summary>
        public async Task<ObservableCollection<Noticia>> BuscaNoticiasOffline()
        {
            // With atualizar and online both false, BuscaDadosAsync skips the server and reads
            // only the saved copy. This also replaces Noticias as a side effect.
            await BuscaNoticiasAsync(await BuscaCampeonatoSettingAsync(), false, false);
            return Noticias;
        }

        public Task BuscaDadosMensagemAlerta()
        {
            return BuscaMensagemAlertaAsync(this);
        }

        /// <summary>
        /// The saved championship, else "primeiraDivisao".
        /// </summary>
        internal static async Task<string> BuscaCampeonatoAsync()
        {
            string campeonato = await new UtilDataService().GetCampeonatoSetting();
            return string.IsNullOrEmpty(campeonato) ? "primeiraDivisao" : campeonato;
        }

        /// <summary>
        /// "PrimeiraDivisao" or "SegundaDivisao", the part of the cache file names that Data's
        /// Offline methods read.
        /// </summary>
        internal static string NomeDivisao(string campeonato)
        {
            // Any key other than primeiraDivisao, including null or a misspelling, maps to
            // SegundaDivisao. The same result names both the file written here and the one the
            // Offline service methods read, so the two must agree.
            return campeonato == "primeiraDivisao" ? "PrimeiraDivisao" : "SegundaDivisao";
        }

        /// <summary>
        /// The cache rule: the server answers when online and (atualizar or no copy saved under
        /// arquivo), and its answer is saved under arquivo; when offline, or when the server gives
        /// nothing, the cached copy answers through buscaOffline. Null when neither has it.
        /// </summary>
        internal static async Task<T> BuscaDadosAsync<T>(bool atualizar, bool online, string arquivo, Func<Task<string>> buscaOnline, Func<Task<string>> buscaOffline)
        {
            try
            {
                // Cache files sit directly in the local storage root under the bare name in
                // arquivo.
                IFolder rootFolder = FileSystem.Current.LocalStorage;
                string json = null;
                // The server is skipped when offline, and when atualizar is false and the file
                // already exists. For example, with atualizar false, online and no file, the
                // server is still asked, while offline always goes straight to buscaOffline.
                if (online && (atualizar || await rootFolder.CheckExistsAsync(arquivo) != ExistenceCheckResult.FileExists))
                {
                    json = await buscaOnline();
                    if (json != null)
                    {
                        // ReplaceExisting overwrites the previous copy, so the file holds the
                        // latest non-null server answer.
                        IFile file = await rootFolder.CreateFileAsync(arquivo, CreationCollisionOption.ReplaceExisting);
                        await file.WriteAllTextAsync(json);
                    }
                }
                // Reached when offline, when the server was skipped, or when it returned null.
                if (json == null)
                {
                    json = await buscaOffline();
                }
                // JSON that does not fit T throws, and the catch turns that into default(T).
                return json != null ? JsonConvert.DeserializeObject<T>(json) : default(T);
            }
            catch (Exception)
            {
                // Any storage, network or parse failure gives default(T), which is null for the
                // collections and JObject used here. Callers read that as no data.
                return default(T);
            }
        }

        internal static Task<ObservableCollection<Time>> BuscaClassificacaoDadosAsync(string campeonato, bool atualizar, bool online)
        {
            var service = new ClassificacaoDataService();
            return BuscaDadosAsync<ObservableCollection<Time>>(atualizar, online, "classificacao" + NomeDivisao(campeonato) + ".json",
                () => service.BuscaClassificacaoOnlineAsync(campeonato), () => service.BuscaClassificacaoOfflineAsync(campeonato));
        }

        /// <summary>
        /// The matches of a round, with their status fields set.
        /// </summary>
        internal static async Task<ObservableCollection<Jogo>> BuscaJogosDadosAsync(string campeonato, int rodada, bool atualizar, bool online)
        {
            var service = new JogosDataService();
            // The round file is the lowercased division plus _rodada_ plus the round, e.g. round 5
            // of segundaDivisao gives segundadivisao_rodada_5.json.
            var jogos = await BuscaDadosAsync<ObservableCollection<Jogo>>(atualizar, online, NomeDivisao(campeonato).ToLower() + "_rodada_" + rodada + ".json",
                () => service.BuscaJogosOnlineAsync(campeonato, rodada), () => service.BuscaJogosOfflineAsync(campeonato, rodada));
            // Status is computed after every load, cached or fresh, and overwrites any status the
            // JSON carried.
            AtualizaStatus(jogos);
            return jogos;
        }

        internal static void AtualizaStatus(IEnumerable<Jogo> jogos)
        {
            if (jogos == null)
            {
                return;
            }
            foreach (var jogo in jogos)
            {
                jogo.Status = Util.BuscaStatusJogo(jogo.Dt, jogo.S, jogo.M, jogo.A);
                // A null S counts as 0 for both this and StatusDescColor.
                jogo.StatusBg = jogo.S ?? 0;
                jogo.StatusDescColor = jogo.S ?? 0;
            }
        }

        /// <summary>
        /// Fills the alert members of a view model (VisibilityMensagemHome, MensagemJogo, ...)
        /// from the saved championship's _mensagensAlertas.json; online only, nothing changes
        /// without an answer.
        /// </summary>
        internal static async Task BuscaMensagemAlertaAsync(object viewModel)
        {
            try
            {
                string json = await new UtilDataService().BuscaMensagensAlertasOnlineAsync(await BuscaCampeonatoAsync());
                if (json != null)
                {
                    // PopulateObject sets the matching public properties of whatever object is
                    // passed. One JSON can therefore carry fields for all three screens, and each
                    // view model takes the keys it has. Json.NET's default settings ignore the
                    // other keys.
                    JsonConvert.PopulateObject(json, viewModel);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
