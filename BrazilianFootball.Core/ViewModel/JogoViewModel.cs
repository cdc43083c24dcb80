/*
 * Drives one match screen. LoadData shows the passed match and both teams' rows from the given
 * standings, then asks the server for events, line-ups and the round's video. AtualizaDadosAsync
 * also reloads the standings and the match's round through MainViewModel's cache rule before doing
 * the same. Events, line-ups and video are read straight from JogoDetalhesDataService with no
 * local file, and each one replaces its property only when the service returns JSON. The lists
 * start empty, so bindings have a collection before the first answer.
 */
using BrazilianFootball.Core.Model;
using BrazilianFootball.Data;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace BrazilianFootball.Core.ViewModel
{
    /// <summary>
    /// One match: its header, both teams' standings rows, the events, the line-ups and the round's
    /// video of it. Events, line-ups and video are online only, so they keep what they hold when
    /// the server gives nothing.
    /// </summary>
    public class JogoViewModel : MvxViewModel
    {
        private Jogo _jogo;
        private ObservableCollection<Evento> _eventos = new ObservableCollection<Evento>();
        private ObservableCollection<StartXI> _titularesTime1 = new ObservableCollection<StartXI>();
        private ObservableCollection<StartXI> _titularesTime2 = new ObservableCollection<StartXI>();
        private ObservableCollection<Substitutes> _reservasTime1 = new ObservableCollection<Substitutes>();
        private ObservableCollection<Substitutes> _reservasTime2 = new ObservableCollection<Substitutes>();
        private Time _time1, _time2;
        private Video _video;
        private bool _visibilityMensagemJogo;
        private string _mensagemJogo, _corMensagemJogo, _corBackgroundMensagemJogo, _linkJogo;

        public Jogo Jogo { get => _jogo; set => SetProperty(ref _jogo, value); }
        public ObservableCollection<Evento> Eventos { get => _eventos; set => SetProperty(ref _eventos, value); }
        public ObservableCollection<StartXI> TitularesTime1 { get => _titularesTime1; set => SetProperty(ref _titularesTime1, value); }
        public ObservableCollection<StartXI> TitularesTime2 { get => _titularesTime2; set => SetProperty(ref _titularesTime2, value); }
        public ObservableCollection<Substitutes> ReservasTime1 { get => _reservasTime1; set => SetProperty(ref _reservasTime1, value); }
        public ObservableCollection<Substitutes> ReservasTime2 { get => _reservasTime2; set => SetProperty(ref _reservasTime2, value); }
        public Time Time1 { get => _time1; set => SetProperty(ref _time1, value); }
        public Time Time2 { get => _time2; set => SetProperty(ref _time2, value); }

        public Video Video
        {
            get => _video;
            set
            {
                SetProperty(ref _video, value);
                // SetProperty notifies only Video. The two properties below are computed from
                // Video, so their bindings would keep the old id and link without these raises.
                RaisePropertyChanged(nameof(VideoIdYoutube));
                RaisePropertyChanged(nameof(VideoUrlExt));
            }
        }

        /// <summary>
        /// Null whenever Video is null, for example when the round's list had no entry for these
        /// two teams.
        /// </summary>
        public string VideoIdYoutube => Video?.VideoId;
        public string VideoUrlExt => Video?.VideoUrlExt;
        /// <summary>
        /// Like the other three message properties and LinkJogo, this is filled by name from the
        /// alert JSON through BuscaDadosMensagemAlerta.
        /// </summary>
        public bool VisibilityMensagemJogo { get => _visibilityMensagemJogo; set => SetProperty(ref _visibilityMensagemJogo, value); }
        public string MensagemJogo { get => _mensagemJogo; set => SetProperty(ref _mensagemJogo, value); }
        public string CorMensagemJogo { get => _corMensagemJogo; set => SetProperty(ref _corMensagemJogo, value); }
        public string CorBackgroundMensagemJogo { get => _corBackgroundMensagemJogo; set => SetProperty(ref _corBackgroundMensagemJogo, value); }
        public string LinkJogo { get => _linkJogo; set => SetProperty(ref _linkJogo, value); }

        /// <summary>
        /// Shows the match at once, then loads the rest of the saved championship's data for it.
        /// </summary>
        public async void LoadData(ObservableCollection<Time> classificacao, Jogo jogo)
        {
            try
            {
                Jogo = jogo;
                BuscaTimes(classificacao, jogo);
                // Unlike AtualizaDadosAsync, this asks for details without checking the network
                // first. A null answer for any part leaves that part unchanged.
                await BuscaDetalhesAsync(await MainViewModel.BuscaCampeonatoAsync(), jogo);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Reloads the standings rows and the match itself from its round (the header's score and
        /// status), then, when online, the events, line-ups and video.
        /// </summary>
        public async Task AtualizaDadosAsync(string campeonato, bool online, Jogo jogo)
        {
            try
            {
                var classificacao = await MainViewModel.BuscaClassificacaoDadosAsync(campeonato, true, online);
                // Null standings, with nothing online or cached, keep the current Time1 and Time2
                // instead of clearing them.
                if (classificacao != null)
                {
                    BuscaTimes(classificacao, jogo);
                }
                // The round is reloaded by jogo.IdR and the match found again by both team names,
                // so the header gets the fresh score and status. A missing match keeps the current
                // Jogo.
                var jogos = await MainViewModel.BuscaJogosDadosAsync(campeonato, jogo.IdR, true, online);
                var jogoAtual = jogos?.FirstOrDefault(j => j.T1 == jogo.T1 && j.T2 == jogo.T2);
                if (jogoAtual != null)
                {
                    Jogo = jogoAtual;
                }
                if (online)
                {
                    // The passed jogo, not jogoAtual, names the detail files and picks the video.
                    await BuscaDetalhesAsync(campeonato, jogo);
                }
            }
            catch (Exception)
            {
            }
        }

        public Task BuscaDadosMensagemAlerta()
        {
            return MainViewModel.BuscaMensagemAlertaAsync(this);
        }

        private void BuscaTimes(ObservableCollection<Time> classificacao, Jogo jogo)
        {
            // Looked up by team name; a team missing from the standings gives null for that side.
            Time1 = classificacao?.FirstOrDefault(t => t.N == jogo.T1);
            Time2 = classificacao?.FirstOrDefault(t => t.N == jogo.T2);
        }

        private async Task BuscaDetalhesAsync(string campeonato, Jogo jogo)
        {
            var service = new JogoDetalhesDataService();
            // One file name for the match serves both the events and the line-up requests; the
            // video is looked up by round instead.
            string arquivo = Util.BuscaNomeArquivo(jogo);

            string jsonEventos = await service.BuscaJogoOnlineAsync(campeonato, arquivo);
            if (jsonEventos != null)
            {
                var eventos = JsonConvert.DeserializeObject<ObservableCollection<Evento>>(jsonEventos);
                // Each event gets its icon name from its code before the list is published, so the
                // view never gets items without Imagem.
                foreach (var evento in eventos)
                {
                    evento.Imagem = Util.BuscaImagemEvento(evento.Tp);
                }
                Eventos = eventos;
            }

            string jsonEscalacao = await service.BuscaEscalacaoJogoOnlineAsync(campeonato, arquivo);
            if (jsonEscalacao != null)
            {
                // Element 0 fills the Time1 lists and element 1 the Time2 lists, each read from
                // its StartXI and Substitutes keys. An array with fewer than two elements, or a
                // side missing one of the keys, throws. The caller's catch drops that exception,
                // and the video step below is skipped.
                JArray lados = JArray.Parse(jsonEscalacao);
                TitularesTime1 = lados[0]["StartXI"].ToObject<ObservableCollection<StartXI>>();
                ReservasTime1 = lados[0]["Substitutes"].ToObject<ObservableCollection<Substitutes>>();
                TitularesTime2 = lados[1]["StartXI"].ToObject<ObservableCollection<StartXI>>();
                ReservasTime2 = lados[1]["Substitutes"].ToObject<ObservableCollection<Substitutes>>();
            }

            string jsonVideos = await service.BuscaVideoJogoAsync(campeonato, jogo.IdR);
            if (jsonVideos != null)
            {
                // The round's video list is matched on both team names. No match sets Video to
                // null, which also clears VideoIdYoutube and VideoUrlExt.
                Video = JsonConvert.DeserializeObject<ObservableCollection<Video>>(jsonVideos).FirstOrDefault(v => v.T1 == jogo.T1 && v.T2 == jogo.T2);
            }
        }
    }
}
