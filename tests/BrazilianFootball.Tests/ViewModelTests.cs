/*
 * Drives MainViewModel, JogoViewModel and DetalhesViewModel through StorageServer and a temporary
 * LocalStorageTemp folder. Most tests load once with the network up, check which JSON files were
 * written to the device folder, then load again in a new view model with the network off or the
 * server down and compare serialized results, so the second load must rebuild the same data from
 * those files. Tests in the "Storage" collection run one at a time, because every test swaps the
 * same storage and network state. Espera polls for view models whose loading is started without
 * being awaited.
 */
using BrazilianFootball.Core.Model;
using BrazilianFootball.Core.ViewModel;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace BrazilianFootball.Tests
{
    /// <summary>
    /// The view models over the real Data services and the storage stand-in. Each test starts
    /// with an empty device folder and the phone online.
    /// </summary>
    [Collection("Storage")]
    public class ViewModelTests : IDisposable
    {
        /// <summary>
        /// Both fields are built again for each test case, because xUnit creates a new instance per
        /// case; Dispose releases the network handle first, then the folder.
        /// </summary>
        private readonly LocalStorageTemp _local = new LocalStorageTemp();
        private readonly IDisposable _rede = StorageServer.Rede(true);

        public void Dispose()
        {
            _rede.Dispose();
            _local.Dispose();
        }

        /// <summary>
        /// "offline": the phone has no network; "falha": it has, but the server does not answer.
        /// </summary>
        private static IDisposable Fora(string modo)
        {
            // Any mode other than "offline" selects the server-down case; callers wrap the result
            // in using so the outage ends once the load returns.
            return modo == "offline" ? StorageServer.Rede(false) : StorageServer.SemServidor();
        }

        private static string Json(object o)
        {
            // Comparing serialized JSON checks the content of two separately loaded results rather
            // than their references.
            return JsonConvert.SerializeObject(o);
        }

        private static async Task Espera(Func<bool> condicao)
        {
            // Up to 200 checks 50 ms apart, about ten seconds; the final assert makes a timeout
            // fail the test instead of passing silently.
            for (int i = 0; i < 200 && !condicao(); i++)
            {
                await Task.Delay(50);
            }
            Assert.True(condicao());
        }

        [Theory]
        [InlineData("segundaDivisao", "offline")]
        [InlineData("primeiraDivisao", "falha")]
        public async Task MainCarregaDoServidorEDepoisDoCache(string campeonato, string modo)
        {
            var vm = new MainViewModel();
            await vm.LoadDataCampeonato(campeonato);

            Assert.Equal(19, vm.Rodada);
            Assert.Equal(20, vm.Classificacao.Count);
            Assert.Contains(vm.Classificacao, t => t.N == (campeonato == "primeiraDivisao" ? "Palmeiras" : "Goiás"));
            Assert.Equal(10, vm.Jogos.Count);
            // StatusBg follows S in these cases; S 4 is shown as finished and S 2 with minute 67
            // gives the second-half text with the trailing space.
            Assert.Contains(vm.Jogos, j => j.S == 4 && j.Status == "finalizado" && j.StatusBg == 4);
            Assert.Contains(vm.Jogos, j => j.S == 2 && j.Status == "2º tempo | 67' " && j.StatusBg == 2 && j.StatusDescColor == 2);
            Assert.Contains(vm.Jogos, j => j.S == 0 && j.Gt1 == null && j.Status == "não iniciado");
            Assert.Equal(10, vm.Artilheiros.Count);
            Assert.Equal(4, vm.Noticias.Count);
            // Only three of the four news items have an image.
            Assert.Equal(3, vm.Noticias.Count(n => n.ImageVisibility));
            // The config, table, scorers and news files take a PascalCase division suffix, while
            // the round file uses the lowercase division name and the round number.
            string divisao = campeonato == "primeiraDivisao" ? "PrimeiraDivisao" : "SegundaDivisao";
            foreach (var arquivo in new[] { "_config", "classificacao", "artilharia", "noticias" })
            {
                Assert.True(_local.Existe(arquivo + divisao + ".json"), arquivo);
            }
            Assert.True(_local.Existe(divisao.ToLower() + "_rodada_19.json"));

            var cache = new MainViewModel();
            using (Fora(modo))
            {
                // Called with the network or server down, so every collection compared below must
                // come from the files written by the first load.
                await cache.LoadDataCampeonato(campeonato);
            }

            Assert.Equal(19, cache.Rodada);
            Assert.Equal(Json(vm.Classificacao), Json(cache.Classificacao));
            Assert.Equal(Json(vm.Jogos), Json(cache.Jogos));
            Assert.Equal(Json(vm.Artilheiros), Json(cache.Artilheiros));
            Assert.Equal(Json(vm.Noticias), Json(cache.Noticias));
        }

        [Fact]
        public async Task MainCarregaOCampeonatoSalvo()
        {
            _local.EscreveSettings("segundaDivisao");

            // Passing true makes the constructor start a load on its own without awaiting it, so
            // the test polls until Noticias is set.
            var vm = new MainViewModel(true);
            await Espera(() => vm.Noticias != null);

            // The saved setting decides the championship, so Goiás and the Goiás–Coritiba game
            // come from segundaDivisao.
            Assert.Equal("segundaDivisao", await vm.BuscaCampeonatoSettingAsync());
            Assert.Contains(vm.Classificacao, t => t.N == "Goiás");
            Assert.Contains(vm.Jogos, j => j.T1 == "Goiás" && j.T2 == "Coritiba");
        }

        [Theory]
        [InlineData(false, 1)]
        [InlineData(true, 20)]
        public async Task AtualizarVaiAoServidorMesmoComCopia(bool atualizar, int linhas)
        {
            // Seeds a one-row cached table: with atualizar false that copy is used (1 row), with
            // true the server is called anyway and returns 20 rows.
            _local.Escreve("classificacaoPrimeiraDivisao.json", "[{\"O\":1,\"N\":\"Palmeiras\"}]");
            var vm = new MainViewModel();

            await vm.BuscaClassificacaoAsync("primeiraDivisao", atualizar, true);

            Assert.Equal(linhas, vm.Classificacao.Count);
        }

        [Theory]
        [InlineData(18, true, 18, "finalizado")]
        [InlineData(20, false, 0, "não iniciado")]
        public async Task MainBuscaJogosDaRodada(int rodada, bool trocaRodada, int rodadaMostrada, string status)
        {
            var vm = new MainViewModel();

            // With trocaRodada true, Rodada becomes the requested round (18); with false it stays
            // 0 while the games of round 20 still load. The round file is written in both cases.
            await vm.BuscaJogosAsync("segundaDivisao", rodada, true, true, trocaRodada);

            Assert.Equal(rodadaMostrada, vm.Rodada);
            Assert.Equal(10, vm.Jogos.Count);
            Assert.All(vm.Jogos, j => Assert.Equal(status, j.Status));
            Assert.True(_local.Existe("segundadivisao_rodada_" + rodada + ".json"));
        }

        [Theory]
        [InlineData("primeiraDivisao", true)]
        [InlineData("segundaDivisao", false)]
        public async Task MensagensDeAlertaDoCampeonatoSalvo(string campeonato, bool mostraNaHome)
        {
            // The saved championship controls the home alert, which is visible only for
            // primeiraDivisao in these cases, while the game and team alerts are visible in both.
            _local.EscreveSettings(campeonato);
            var main = new MainViewModel();
            var jogo = new JogoViewModel();
            var detalhes = new DetalhesViewModel();

            await main.BuscaDadosMensagemAlerta();
            await jogo.BuscaDadosMensagemAlerta();
            await detalhes.BuscaDadosMensagemAlerta();

            Assert.Equal(mostraNaHome, main.VisibilityMensagemHome);
            Assert.Equal("#3060F4", main.CorBackgroundMensagemHome);
            Assert.Equal("#FFFFFF", main.CorMensagemHome);
            Assert.StartsWith("https://", main.LinkHome);
            Assert.True(jogo.VisibilityMensagemJogo);
            Assert.False(string.IsNullOrEmpty(jogo.MensagemJogo));
            Assert.True(detalhes.VisibilityMensagemTime);
            Assert.StartsWith("https://", detalhes.LinkTime);
        }

        [Theory]
        [InlineData("offline")]
        [InlineData("falha")]
        public async Task JogoAtualizaDoServidorEDepoisDoCache(string modo)
        {
            // The game starts unplayed with no goals; the server update replaces it with a
            // finished 2–1.
            var jogo = new Jogo { IdR = 19, T1 = "Palmeiras", T2 = "Flamengo", S = 0 };
            var vm = new JogoViewModel();

            await vm.AtualizaDadosAsync("primeiraDivisao", true, jogo);

            Assert.Equal(2, vm.Jogo.Gt1);
            Assert.Equal(1, vm.Jogo.Gt2);
            Assert.Equal("finalizado", vm.Jogo.Status);
            Assert.Equal("Palmeiras", vm.Time1.N);
            Assert.Equal("Flamengo", vm.Time2.N);
            Assert.Equal(9, vm.Eventos.Count);
            Assert.All(vm.Eventos.Where(e => e.Tp == "g"), e => Assert.Equal("iconBall", e.Imagem));
            Assert.Equal(11, vm.TitularesTime1.Count);
            Assert.Equal(4, vm.ReservasTime1.Count);
            Assert.Equal(11, vm.TitularesTime2.Count);
            Assert.Equal(4, vm.ReservasTime2.Count);
            Assert.Equal("Qm7xT2pLk9A", vm.VideoIdYoutube);
            Assert.Null(vm.VideoUrlExt);
            Assert.True(_local.Existe("classificacaoPrimeiraDivisao.json"));
            Assert.True(_local.Existe("primeiradivisao_rodada_19.json"));

            var cache = new JogoViewModel();
            using (Fora(modo))
            {
                // The second argument is false only in offline mode. The cached reload restores
                // the game and both teams, but no events and no video.
                await cache.AtualizaDadosAsync("primeiraDivisao", modo != "offline", jogo);
            }

            Assert.Equal(Json(vm.Jogo), Json(cache.Jogo));
            Assert.Equal(Json(vm.Time1), Json(cache.Time1));
            Assert.Equal(Json(vm.Time2), Json(cache.Time2));
            Assert.Empty(cache.Eventos);
            Assert.Null(cache.Video);
        }

        [Fact]
        public async Task JogoLoadDataDoCampeonatoSalvo()
        {
            _local.EscreveSettings("segundaDivisao");
            // The table is read from a repository file and handed to LoadData, which keeps the
            // same Jogo reference and loads the rest in the background, so the test waits for
            // Video.
            var classificacao = JsonConvert.DeserializeObject<ObservableCollection<Time>>(
                File.ReadAllText(Path.Combine(StorageServer.RaizRepositorio, "stubs", "storage", "json", "serieb", "classificacao.json")));
            var jogo = new Jogo { IdR = 19, T1 = "Goiás", T2 = "Coritiba", S = 2, M = 67 };
            var vm = new JogoViewModel();

            vm.LoadData(classificacao, jogo);

            Assert.Same(jogo, vm.Jogo);
            await Espera(() => vm.Video != null);
            Assert.Equal("Goiás", vm.Time1.N);
            Assert.Equal("Coritiba", vm.Time2.N);
            Assert.Equal(6, vm.Eventos.Count);
            Assert.Contains(vm.Eventos, e => e.Tp == "yr" && e.Imagem == "iconRedCard");
            Assert.Equal(11, vm.TitularesTime2.Count);
            // This game has an external video URL instead of a YouTube id.
            Assert.Null(vm.VideoIdYoutube);
            Assert.StartsWith("https://", vm.VideoUrlExt);
        }

        private static async Task<DetalhesViewModel> CarregaTime(string nomeTime)
        {
            var vm = new DetalhesViewModel();
            // LoadData is not awaited; Elenco is used as the signal that the background load is
            // done.
            vm.LoadData(nomeTime);
            await Espera(() => vm.Elenco != null);
            return vm;
        }

        [Theory]
        [InlineData("offline")]
        [InlineData("falha")]
        public async Task DetalhesCarregaDoServidorEDepoisDoCache(string modo)
        {
            // No setting is saved in this test, so the team is looked up in the primeiraDivisao
            // files, as the file names checked below show.
            var vm = await CarregaTime("Palmeiras");

            Assert.Equal("Palmeiras", vm.NomeTime);
            Assert.Equal(4, vm.TimeClassificacao.O);
            Assert.Equal("anteriores", vm.Opcao);
            Assert.Equal(2, vm.Jogos.Count);
            Assert.All(vm.Jogos, j => Assert.True(j.T1 == "Palmeiras" || j.T2 == "Palmeiras"));
            Assert.All(vm.Jogos, j => Assert.Equal("finalizado", j.Status));
            Assert.Equal(15, vm.Elenco.Count);
            Assert.True(_local.Existe("rodadasAnterioresPrimeiraDivisao.json"));
            Assert.True(_local.Existe("Palmeiras.json"));

            DetalhesViewModel cache;
            using (Fora(modo))
            {
                cache = await CarregaTime("Palmeiras");
            }

            Assert.Equal(Json(vm.TimeClassificacao), Json(cache.TimeClassificacao));
            Assert.Equal(Json(vm.Jogos), Json(cache.Jogos));
            Assert.Equal(Json(vm.Elenco), Json(cache.Elenco));
        }

        [Fact]
        public async Task DetalhesTrocaProximosEAnteriores()
        {
            _local.EscreveSettings("segundaDivisao");
            var vm = new DetalhesViewModel();

            // The same two flags are passed to both calls; only the direction changes Opcao and
            // which rounds are listed: 20–21 forward, 17–18 back.
            await vm.BuscaJogosProximosAsync(false, true, "Coritiba");

            Assert.Equal("próximos", vm.Opcao);
            Assert.Equal(new[] { 20, 21 }, vm.Jogos.Select(j => j.IdR));
            Assert.All(vm.Jogos, j => Assert.True(j.T1 == "Coritiba" || j.T2 == "Coritiba"));
            Assert.All(vm.Jogos, j => Assert.Equal("não iniciado", j.Status));
            Assert.True(_local.Existe("rodadasProximasSegundaDivisao.json"));

            await vm.BuscaJogosAnterioresAsync(false, true, "Coritiba");

            Assert.Equal("anteriores", vm.Opcao);
            Assert.Equal(new[] { 17, 18 }, vm.Jogos.Select(j => j.IdR));
        }
    }
}
