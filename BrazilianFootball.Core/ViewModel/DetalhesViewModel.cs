/*
 * Loads one team's screen for the championship saved in the settings. The team's standings row is
 * picked by name out of the championship standings. Its matches are filtered out of the
 * championship-wide list of previous or upcoming rounds, and its squad comes from a file named
 * after the team. Every load goes through MainViewModel.BuscaDadosAsync, which saves the server's
 * answer to a local JSON file and reads that file when offline or when the server gives nothing.
 * Exceptions are caught and dropped, so a failing step leaves its properties as they were.
 */
using BrazilianFootball.Core.Model;
using BrazilianFootball.Data;
using MvvmCross.ViewModels;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace BrazilianFootball.Core.ViewModel
{
    /// <summary>
    /// One team of the saved championship: its standings row, its previous or upcoming matches
    /// (Opcao says which) and its squad.
    /// </summary>
    public class DetalhesViewModel : MvxViewModel
    {
        private string _nomeTime;
        private Time _timeClassificacao;
        private ObservableCollection<Jogo> _jogos;
        private string _opcao;
        private ObservableCollection<Jogador> _elenco;
        private bool _visibilityMensagemTime;
        private string _mensagemTime, _corMensagemTime, _corBackgroundMensagemTime, _linkTime;

        public string NomeTime { get => _nomeTime; set => SetProperty(ref _nomeTime, value); }
        public Time TimeClassificacao { get => _timeClassificacao; set => SetProperty(ref _timeClassificacao, value); }
        public ObservableCollection<Jogo> Jogos { get => _jogos; set => SetProperty(ref _jogos, value); }
        public string Opcao { get => _opcao; set => SetProperty(ref _opcao, value); }
        public ObservableCollection<Jogador> Elenco { get => _elenco; set => SetProperty(ref _elenco, value); }
        /// <summary>
        /// This and the next four properties are filled by JsonConvert.PopulateObject in
        /// MainViewModel.BuscaMensagemAlertaAsync. That call matches JSON keys to these property
        /// names, so renaming one stops it being filled.
        /// </summary>
        public bool VisibilityMensagemTime { get => _visibilityMensagemTime; set => SetProperty(ref _visibilityMensagemTime, value); }
        public string MensagemTime { get => _mensagemTime; set => SetProperty(ref _mensagemTime, value); }
        public string CorMensagemTime { get => _corMensagemTime; set => SetProperty(ref _corMensagemTime, value); }
        public string CorBackgroundMensagemTime { get => _corBackgroundMensagemTime; set => SetProperty(ref _corBackgroundMensagemTime, value); }
        public string LinkTime { get => _linkTime; set => SetProperty(ref _linkTime, value); }

        /// <summary>
        /// Standings row, previous matches and squad of the team, from the server when online and
        /// else from the cached copies.
        /// </summary>
        public async void LoadData(string nomeTime)
        {
            try
            {
                // NomeTime is set before any await, so it is already bound while the rest loads.
                NomeTime = nomeTime;
                // The network state is read once and used for all three loads, so a connection
                // change in the middle does not switch sources partway.
                bool online = Util.NetWorkAvailable();
                // atualizar is true, so the server is asked whenever online. The row is the first
                // with N equal to nomeTime; no match or no data leaves TimeClassificacao null.
                var classificacao = await MainViewModel.BuscaClassificacaoDadosAsync(await MainViewModel.BuscaCampeonatoAsync(), true, online);
                TimeClassificacao = classificacao?.FirstOrDefault(t => t.N == nomeTime);
                // LoadData always starts on the previous matches; BuscaJogosProximosAsync switches
                // the list to the upcoming ones.
                await BuscaJogosAnterioresAsync(true, online, nomeTime);
                var service = new EstatisticasDataService();
                // The squad cache file is nomeTime plus .json with no division part, so both
                // championships use the same file for a team of that name.
                Elenco = await MainViewModel.BuscaDadosAsync<ObservableCollection<Jogador>>(true, online, nomeTime + ".json",
                    () => service.BuscaElencoTimeOnlineAsync(nomeTime), () => service.BuscaElencoTimeOfflineAsync(nomeTime)) ?? new ObservableCollection<Jogador>();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same flow as BuscaJogosAnterioresAsync but with the upcoming-rounds source. Its cache
        /// file is rodadasProximas plus the division name, e.g.
        /// rodadasProximasPrimeiraDivisao.json.
        /// </summary>
        public Task BuscaJogosProximosAsync(bool atualizar, bool online, string nomeTime)
        {
            var service = new JogosDataService();
            return BuscaJogosTimeAsync(atualizar, online, nomeTime, "rodadasProximas", "próximos", service.BuscaRodadasProximasOnlineAsync, service.BuscaRodadasProximasOfflineAsync);
        }

        public Task BuscaJogosAnterioresAsync(bool atualizar, bool online, string nomeTime)
        {
            var service = new JogosDataService();
            return BuscaJogosTimeAsync(atualizar, online, nomeTime, "rodadasAnteriores", "anteriores", service.BuscaRodadasAnterioresOnlineAsync, service.BuscaRodadasAnterioresOfflineAsync);
        }

        public Task BuscaDadosMensagemAlerta()
        {
            return MainViewModel.BuscaMensagemAlertaAsync(this);
        }

        /// <summary>
        /// The team's matches among all the saved championship's previous or upcoming ones
        /// (cached as arquivo + division), with Opcao naming the list.
        /// </summary>
        private async Task BuscaJogosTimeAsync(bool atualizar, bool online, string nomeTime, string arquivo, string opcao,
            Func<string, Task<string>> buscaOnline, Func<string, Task<string>> buscaOffline)
        {
            try
            {
                string campeonato = await MainViewModel.BuscaCampeonatoAsync();
                var jogos = await MainViewModel.BuscaDadosAsync<ObservableCollection<Jogo>>(atualizar, online, arquivo + MainViewModel.NomeDivisao(campeonato) + ".json",
                    () => buscaOnline(campeonato), () => buscaOffline(campeonato));
                // Keeps the matches where the team plays on either side. A null list becomes an
                // empty collection, so Jogos is not set to null here.
                var jogosTime = new ObservableCollection<Jogo>((jogos ?? new ObservableCollection<Jogo>()).Where(j => j.T1 == nomeTime || j.T2 == nomeTime));
                // Status fields are set here because BuscaDadosAsync only deserializes.
                MainViewModel.AtualizaStatus(jogosTime);
                // Jogos is assigned before Opcao, so anything reacting to the Opcao change already
                // finds the matching list.
                Jogos = jogosTime;
                Opcao = opcao;
            }
            catch (Exception)
            {
            }
        }
    }
}
