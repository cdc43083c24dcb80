using BrazilianFootball.Data;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Threading.Tasks;
using Xunit;

namespace BrazilianFootball.Tests
{
    [Collection("Storage")]
    public class DataServiceTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so every test gets a fresh temporary
        /// folder, and Dispose releases it afterwards.
        /// </summary>
        private readonly LocalStorageTemp _local = new LocalStorageTemp();

        public void Dispose()
        {
            _local.Dispose();
        }

        /// <summary>
        /// One online fetch of Data by name; arg is the round, the file name or the team.
        /// </summary>
        private static Task<string> BuscaOnline(string fonte, string campeonato, string arg)
        {
            // Any source name not listed, such as "banner", falls to the default, which fetches
            // the banner config. For "rodada" and "video", arg is parsed as an int. For "elenco",
            // the championship is ignored and arg is the team.
            switch (fonte)
            {
                case "classificacao": return new ClassificacaoDataService().BuscaClassificacaoOnlineAsync(campeonato);
                case "config": return new JogosDataService().BuscaConfigOnlineAsync(campeonato);
                case "configUtil": return new UtilDataService().BuscaConfigOnlineAsync(campeonato);
                case "rodada": return new JogosDataService().BuscaJogosOnlineAsync(campeonato, int.Parse(arg));
                case "proximas": return new JogosDataService().BuscaRodadasProximasOnlineAsync(campeonato);
                case "anteriores": return new JogosDataService().BuscaRodadasAnterioresOnlineAsync(campeonato);
                case "artilheiros": return new EstatisticasDataService().BuscaArtilheirosOnlineAsync(campeonato);
                case "elenco": return new EstatisticasDataService().BuscaElencoTimeOnlineAsync(arg);
                case "noticias": return new NoticiasDataService().BuscaNoticiasOnlineAsync(campeonato);
                case "jogo": return new JogoDetalhesDataService().BuscaJogoOnlineAsync(campeonato, arg);
                case "escalacao": return new JogoDetalhesDataService().BuscaEscalacaoJogoOnlineAsync(campeonato, arg);
                case "video": return new JogoDetalhesDataService().BuscaVideoJogoAsync(campeonato, int.Parse(arg));
                case "alertas": return new UtilDataService().BuscaMensagensAlertasOnlineAsync(campeonato);
                default: return new UtilDataService().BuscaConfigBannerOnlineAsync(campeonato);
            }
        }

        [Theory]
        [InlineData("classificacao", "primeiraDivisao", null, "\"N\":\"Palmeiras\"")]
        [InlineData("classificacao", "segundaDivisao", null, "\"N\":\"Goiás\"")]
        [InlineData("config", "primeiraDivisao", null, "{\"Rodada\":19}")]
        [InlineData("configUtil", "segundaDivisao", null, "{\"Rodada\":19}")]
        [InlineData("rodada", "primeiraDivisao", "18", "\"IdR\":18")]
        [InlineData("proximas", "segundaDivisao", null, "\"IdR\":21")]
        [InlineData("anteriores", "primeiraDivisao", null, "\"IdR\":17")]
        [InlineData("artilheiros", "segundaDivisao", null, "\"T\":\"Coritiba\"")]
        [InlineData("elenco", null, "Goiás", "\"T\":\"Goiás\"")]
        [InlineData("noticias", "primeiraDivisao", null, "\"L\":\"https://")]
        [InlineData("jogo", "primeiraDivisao", "palmeiras_x_flamengo", "\"Tp\":\"g\"")]
        [InlineData("escalacao", "segundaDivisao", "goias_x_coritiba", "\"Substitutes\"")]
        [InlineData("video", "primeiraDivisao", "19", "\"VideoId\":\"Qm7xT2pLk9A\"")]
        [InlineData("alertas", "segundaDivisao", null, "\"VisibilityMensagemHome\":false")]
        [InlineData("banner", "primeiraDivisao", null, "\"bannerAdmob\":true")]
        public async Task RespostaOnline(string fonte, string campeonato, string arg, string trecho)
        {
            Assert.Contains(trecho, await BuscaOnline(fonte, campeonato, arg));
        }

        [Theory]
        [InlineData("jogo", "primeiraDivisao", "ninguem_x_nenhum", false)]
        [InlineData("elenco", null, "Ninguém", false)]
        [InlineData("classificacao", "primeiraDivisao", null, true)]
        [InlineData("video", "segundaDivisao", "19", true)]
        public async Task SemRespostaOnlineDaNulo(string fonte, string campeonato, string arg, bool semServidor)
        {
            // A using statement accepts a null resource, so when semServidor is false the block
            // simply runs with the server up. The first two rows ask for a game and a team that do
            // not exist; the last two take the server away. All four expect null rather than an
            // exception.
            using (semServidor ? StorageServer.SemServidor() : null)
            {
                Assert.Null(await BuscaOnline(fonte, campeonato, arg));
            }
        }

        [Theory]
        [InlineData("classificacao", "primeiraDivisao", "classificacaoPrimeiraDivisao.json", true)]
        [InlineData("rodada", "segundaDivisao", "segundadivisao_rodada_19.json", true)]
        [InlineData("elenco", "Palmeiras", "Palmeiras.json", true)]
        [InlineData("classificacao", "segundaDivisao", "classificacaoPrimeiraDivisao.json", false)]
        public async Task LeituraOffline(string fonte, string campeonato, string arquivo, bool encontra)
        {
            // Every row writes the same content under the named file and then reads it back
            // through a service. The last row writes the first-division table but asks for the
            // second division, so the read finds no file and must give null.
            _local.Escreve(arquivo, "[{\"copia\":1}]");
            // For the elenco rows, the campeonato column carries the team name (so "Palmeiras"
            // reads Palmeiras.json). The rodada branch always asks for round 19, which gives
            // segundadivisao_rodada_19.json.
            string json = fonte == "classificacao" ? await new ClassificacaoDataService().BuscaClassificacaoOfflineAsync(campeonato)
                : fonte == "rodada" ? await new JogosDataService().BuscaJogosOfflineAsync(campeonato, 19)
                : await new EstatisticasDataService().BuscaElencoTimeOfflineAsync(campeonato);
            Assert.Equal(encontra ? "[{\"copia\":1}]" : null, json);
        }

        [Fact]
        public async Task TrocaCampeonatoMantemAsOutrasChaves()
        {
            var service = new UtilDataService();
            _local.EscreveSettings("primeiraDivisao");
            Assert.Equal("primeiraDivisao", await service.GetCampeonatoSetting());

            Assert.True(await service.AtualizaArquivoCampeonato("segundaDivisao"));

            Assert.Equal("segundaDivisao", await service.GetCampeonatoSetting());
            // Only campeonato may change. The team, crest and the three alert flags checked below
            // must read back exactly as EscreveSettings wrote them.
            JObject settings = JObject.Parse(File.ReadAllText(Path.Combine(_local.Path, "settings.json")));
            Assert.Equal("Goiás", (string)settings["timeFavorito"]);
            Assert.Equal("goias", (string)settings["escudoTime"]);
            Assert.True((bool)settings["alertaGol"]);
            Assert.False((bool)settings["alertaGeralMeuTime"]);
            Assert.True((bool)settings["alertaGeral"]);
        }

        [Fact]
        public async Task SemSettingsNaoHaCampeonato()
        {
            var service = new UtilDataService();
            Assert.Null(await service.GetCampeonatoSetting());
            // With no settings.json, no championship is read. The switch reports false and must
            // not create the file.
            Assert.False(await service.AtualizaArquivoCampeonato("segundaDivisao"));
            Assert.False(_local.Existe("settings.json"));
        }
    }
}
