using Device;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace BrazilianFootball.Tests
{
    /// <summary>
    /// The jobs of JOBS.md, each driven on the stand-in device as a user would: launch, commands,
    /// the printed screen. Each test starts with an empty device folder and the phone online.
    /// </summary>
    [Collection("Storage")]
    public class JobTests : IDisposable
    {
        private readonly LocalStorageTemp _local = new LocalStorageTemp();
        /// <summary>
        /// Held as a disposable so that Dispose can undo it. Tests that need no network nest a
        /// Rede(false) block inside it.
        /// </summary>
        private readonly IDisposable _rede = StorageServer.Rede(true);
        private readonly Phone _phone = new Phone();

        public void Dispose()
        {
            // Cleanup runs in reverse order of construction: the phone quits before the network
            // setting and the temporary folder are released.
            _phone.Quit();
            _rede.Dispose();
            _local.Dispose();
        }

        /// <summary>
        /// Launches with a favourite team saved, so no first-run dialog covers the screen.
        /// </summary>
        private string Inicia(string campeonato = "primeiraDivisao")
        {
            // This must come before Launch so the app finds a saved championship and favourite
            // team when it starts. The campeonato argument decides which series the main screen
            // shows.
            _local.EscreveSettings(campeonato);
            return _phone.Launch();
        }

        private JObject Settings()
        {
            // The file is read fresh on each call, so it shows what the app has written by the
            // last command.
            return JObject.Parse(File.ReadAllText(Path.Combine(_local.Path, "settings.json")));
        }

        /// <summary>
        /// For Série A, the banner is an AdMob view and there is an alert message. For Série B, the
        /// banner is a web view and no alert text is shown.
        /// </summary>
        [Theory]
        [InlineData("primeiraDivisao", "Série A", "adView AdView [ad requested]", "Acompanhe a 19ª rodada ao vivo!")]
        [InlineData("segundaDivisao", "Série B", "MvxWebView WebView <https://banners.example/json/assets/bannerHome.html", null)]
        public void Job01_InicioMostraAbasCampeonatoMensagemEBanner(string campeonato, string nome, string banner, string mensagem)
        {
            string tela = Inicia(campeonato);

            Assert.Contains("start SplashScreen", tela);
            Assert.Contains("== MainView", tela);
            // Multiline lets ^ match at every line start. The pattern counts lines that begin with
            // four spaces, "tab" and a digit, and the main view must list four tabs.
            Assert.Equal(4, Regex.Matches(tela, @"^    tab \d", RegexOptions.Multiline).Count);
            Assert.Contains("txtCampeonato TextView \"" + nome + "\"", tela);
            Assert.Contains(banner, tela);
            if (mensagem != null)
            {
                Assert.Contains("txtMensagemAlerta TextView \"" + mensagem + "\"", tela);
            }
            else
            {
                Assert.DoesNotContain("txtMensagemAlerta", tela);
            }
        }

        [Fact]
        public void Job01_ConfigDeBannerSemAChaveAindaCarregaOsAnuncios()
        {
            // Removes the bannerAdmob key from the Série A banner config for this block only. Ads
            // must still be requested on the main screen and on the detail screens opened from
            // three tabs, and no record may start with "error:".
            using (StorageServer.Alterado("json/seriea/_configBanner.json", t => { var o = JObject.Parse(t); o.Remove("bannerAdmob"); return o.ToString(); }))
            {
                Assert.Contains("adView AdView [ad requested]", Inicia());
                Assert.Contains("adView AdView [ad requested]", _phone.Do("item classificacaoListview 0"));
                // back returns to the main view before the next tab is chosen.
                _phone.Do("back");
                _phone.Do("tab 1");
                Assert.Contains("adView AdView [ad requested]", _phone.Do("item listView1 0"));
                _phone.Do("back");
                _phone.Do("tab 3");
                Assert.Contains("adView AdView [ad requested]", _phone.Do("item noticiasListView 0"));
                Assert.DoesNotContain(_phone.Records, r => r.StartsWith("error:"));
            }
        }

        [Fact]
        public void Job01_MensagemDeAlertaAbreOLinkUmaVezDepoisDeVoltarAoInicio()
        {
            // Going to settings and back up to the main view before the tap must not make the
            // alert link open twice. Assert.Single fails if there are zero matches and fails if
            // there is more than one.
            Inicia();
            _phone.Do("menu action_settings");
            _phone.Do("up");

            _phone.Do("tap txtMensagemAlerta");

            Assert.Single(_phone.Records, r => r == "link opened https://noticias.scores-storage.example/seriea/alerta");
        }

        [Fact]
        public void Job02_PrimeiraExecucaoEscolheTimeEGravaSettings()
        {
            // Launch without settings so that the first-run team dialog, with its 41 teams, is
            // shown.
            string tela = _phone.Launch();
            Assert.Contains("== dialog DialogEscolhaTime", tela);
            Assert.Contains("listViewTimes ListView (41 rows)", tela);

            // The saved settings below show that row 24 is Goiás, and that choosing it sets the
            // championship to segundaDivisao.
            _phone.Do("item listViewTimes 24");
            tela = _phone.Do("tap btnPronto");

            Assert.DoesNotContain("== dialog", tela);
            Assert.Contains("toast: Dados atualizados!", tela);
            // The expected topics are the current year and month as _yyyyMM, then 47, the
            // championship, the three Goiás topics and geral, in that order.
            Assert.Contains("push registered: _" + DateTime.Now.ToString("yyyyMM") + ", 47, segundaDivisao, _goias, gol_goias, geral_goias, geral", tela);
            JObject settings = Settings();
            Assert.Equal("Goiás", (string)settings["timeFavorito"]);
            Assert.Equal("goias", (string)settings["escudoTime"]);
            Assert.Equal("segundaDivisao", (string)settings["campeonato"]);
            Assert.True((bool)settings["alertaGol"] && (bool)settings["alertaGeralMeuTime"] && (bool)settings["alertaGeral"]);
        }

        [Fact]
        public void Job02_ProntoSemEscolhaAvisaEAgoraNaoGravaTimeEmBranco()
        {
            _phone.Launch();

            // Pressing Pronto with no team chosen only shows the Oops alert; settings.json must
            // still not exist.
            string tela = _phone.Do("tap btnPronto");
            Assert.Contains("== alert \"Oops!\"", tela);
            Assert.False(File.Exists(Path.Combine(_local.Path, "settings.json")));

            _phone.Do("button OK");
            // Agora não saves the Nenhum placeholder with the blank crest, turns the team alerts
            // off and registers only the championship and geral.
            tela = _phone.Do("tap btnAgoraNao");

            Assert.DoesNotContain("== dialog", tela);
            Assert.Contains("primeiraDivisao, geral", tela);
            JObject settings = Settings();
            Assert.Equal("Nenhum", (string)settings["timeFavorito"]);
            Assert.Equal("_blankescudo", (string)settings["escudoTime"]);
            Assert.False((bool)settings["alertaGol"]);
            Assert.True((bool)settings["alertaGeral"]);
        }

        [Fact]
        public void Job03_ClassificacaoAtualizaEAbreOTime()
        {
            string tela = Inicia();
            Assert.Contains("classificacaoListview MvxListView (20 rows)", tela);
            // A row reads: position, trend icon, crest, name, points. Row 0 is Grêmio in first
            // place with 38 points.
            Assert.Contains("[0] 1 | @iconequal | @gremio | Grêmio | 38 |", tela);

            Assert.Contains("toast: Classificação atualizada!", _phone.Do("refresh swipeRefreshLayout"));

            Assert.Contains("== TimeActivity \"Grêmio\"", _phone.Do("item classificacaoListview 0"));
        }

        [Fact]
        public void Job04_JogosDaRodadaComNavegacaoEntreRodadas()
        {
            Inicia();

            string tela = _phone.Do("tab 1");
            Assert.Contains("txtNumeroRodada TextView \"19\"", tela);
            Assert.Contains("listView1 MvxListView (10 rows)", tela);
            Assert.Contains("@palmeiras | Palmeiras | 2 | x | 1 | Flamengo | @flamengo | finalizado", tela);
            Assert.Contains("Santos | 1 | x | 1 | Cruzeiro | @cruzeiro | 2º tempo | 67'", tela);

            Assert.Contains("txtNumeroRodada TextView \"20\"", _phone.Do("tap btnProximo"));
            // From round 20, the first btnAnterior goes back to 19 without being checked, and the
            // second lands on 18.
            _phone.Do("tap btnAnterior");
            Assert.Contains("txtNumeroRodada TextView \"18\"", _phone.Do("tap btnAnterior"));

            Assert.Contains("toast: Resultados atualizados!", _phone.Do("refresh swipeRefresh1"));
        }

        [Fact]
        public void Job05_ArtilhariaAtualiza()
        {
            Inicia();

            string tela = _phone.Do("tab 2");
            Assert.Contains("artilheirosListView MvxListView (10 rows)", tela);
            Assert.Contains("[0] 1 | @palmeiras | Lucas Xavier | Palmeiras | 12", tela);

            Assert.Contains("toast: Artilharia atualizada!", _phone.Do("refresh swipeRefresh1"));
        }

        [Fact]
        public void Job06_NoticiasListadas()
        {
            Inicia();

            string tela = _phone.Do("tab 3");

            Assert.Contains("noticiasListView ListView (4 rows)", tela);
            Assert.Contains("img=https://img.scores-storage.example/noticias/seriea_1.jpg | Palmeiras vence o Flamengo e assume a ponta", tela);
        }

        [Fact]
        public void Job06_AtualizarNoticiasMostraAListaNova()
        {
            _local.EscreveSettings("primeiraDivisao");
            // The cached news uses single quotes, which Newtonsoft accepts. Launched offline, the
            // tab shows this one stored item. The refresh runs after the using block has restored
            // the network, so the four server items replace it.
            _local.Escreve("noticiasPrimeiraDivisao.json", "[{'T':'Notícia guardada no aparelho','C':'','D':'','L':'https://noticias.scores-storage.example/seriea/0'}]");
            using (StorageServer.Rede(false))
            {
                _phone.Launch();
                Assert.Contains("noticiasListView ListView (1 rows)", _phone.Do("tab 3"));
            }

            string tela = _phone.Do("refresh swipeRefresh1");

            Assert.Contains("toast: Notícias atualizadas!", tela);
            Assert.Contains("noticiasListView ListView (4 rows)", tela);
        }

        [Fact]
        public void Job07_TrocaDeCampeonatoRecarregaTodasAsAbas()
        {
            Inicia();

            // Starting from Série A, one switch reloads every tab with Série B data and saves
            // segundaDivisao. The menu item then shows the Série A icon.
            string tela = _phone.Do("menu action_change_campeonato");

            Assert.Contains("txtCampeonato TextView \"Série B\"", tela);
            Assert.Contains("toast: Dados atualizados!", tela);
            Assert.Contains("menu action_change_campeonato \"Trocar campeonato\" @icon_serie_a_color", tela);
            Assert.Contains("| @goias | Goiás |", tela);
            Assert.Equal("segundaDivisao", (string)Settings()["campeonato"]);
            Assert.Contains("Goiás | 1 | x | 1 | Coritiba", _phone.Do("tab 1"));
            Assert.Contains("| Pedro Vieira | Goiás | 12", _phone.Do("tab 2"));
            Assert.Contains("/noticias/serieb_1.jpg", _phone.Do("tab 3"));
        }

        [Fact]
        public void Job08_ConfiguracoesGravamAlertasETrocamOTime()
        {
            Inicia();

            string tela = _phone.Do("menu action_settings");
            Assert.Contains("tvNomeTimeSetting TextView \"Goiás\"", tela);
            Assert.Contains("imgTimeSetting ImageView @goias", tela);
            Assert.Contains("swtAlertaGeralMeuTime Switch \"Jogos e notícias do meu time\" [unchecked]", tela);

            // Turning on the team alert adds geral_goias to the registered topics and stores
            // alertaGeralMeuTime as true.
            tela = _phone.Do("check swtAlertaGeralMeuTime");
            Assert.Contains("toast: Preferências atualizadas!", tela);
            Assert.Contains("_goias, gol_goias, geral_goias, geral", tela);
            Assert.True((bool)Settings()["alertaGeralMeuTime"]);

            Assert.Contains("== ListaTimesActivity", _phone.Do("tap cdvMeuTime"));
            // The assertions below show that row 31 is Palmeiras, and that picking it returns to
            // settings and saves the palmeiras crest.
            tela = _phone.Do("item listViewTimes 31");

            Assert.Contains("== SettingsActivity", tela);
            Assert.Contains("tvNomeTimeSetting TextView \"Palmeiras\"", tela);
            Assert.Equal("palmeiras", (string)Settings()["escudoTime"]);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void Job08_AlertaDeClubeSemTimeVoltaDesligado(bool alertaGeral)
        {
            // bool.ToString gives "True" or "False". ToLower turns that into the JSON literal true
            // or false, so alertaGeral is stored as a bool.
            _local.Escreve("settings.json", "{'campeonato':'primeiraDivisao','timeFavorito':'Nenhum','escudoTime':'_blankescudo','alertaGol':false,'alertaGeralMeuTime':false,'alertaGeral':" + alertaGeral.ToString().ToLower() + ",'mostrouPopupEscolhaTime':true}");
            _phone.Launch();
            _phone.Do("menu action_settings");

            // With no favourite team, trying to turn on goal alerts shows a toast and leaves the
            // switch unchecked. alertaGol stays false and alertaGeral keeps the value it started
            // with.
            string tela = _phone.Do("check swtAlertaGol");

            Assert.Contains("toast: Selecione seu time favorito primeiro!", tela);
            Assert.Contains("swtAlertaGol Switch \"Gols do meu time\" [unchecked]", tela);
            Assert.False((bool)Settings()["alertaGol"]);
            Assert.Equal(alertaGeral, (bool)Settings()["alertaGeral"]);
        }

        [Fact]
        public void Job09_SobreAbreOsLinks()
        {
            Inicia();
            Assert.Contains("== SobreActivity", _phone.Do("menu action_about"));

            Assert.Contains("link opened https://instagram.com/", _phone.Do("tap cdvInstagram"));
            Assert.Contains("chooser \"\": SEND type=plain/text EMAIL=support@dalteto.com", _phone.Do("tap cdvFeedback"));
            Assert.Contains("link opened https://play.google.com/store/apps/details?id=br.brazilianfootball.droid", _phone.Do("tap cdvRate"));
            Assert.Contains("link opened https://dalteto.blob.core.windows.net/apps/politicadeprivacidade.html", _phone.Do("tap cdvPoliticaPrivacidade"));
        }

        [Fact]
        public void Job09_FonteDasNoticiasAbrePoliticaDePrivacidade()
        {
            Inicia();
            _phone.Do("menu action_about");

            string tela = _phone.Do("tap linkFonteNews");

            Assert.Contains("== PoliticaPrivacidadeActivity", tela);
            Assert.Contains("txtTermos TextView", tela);
            // up from the privacy page returns to SobreActivity, not to the main view.
            Assert.Contains("== SobreActivity", _phone.Do("up"));
        }

        [Fact]
        public void Job10_TelaDoJogoComComparativoLancesEscalacaoVideoECompartilhar()
        {
            Inicia();
            _phone.Do("tab 1");

            // Row 0 of round 19 is Palmeiras 2 x 1 Flamengo, which is finished. Tab 1 lists its
            // events and tab 2 its line-ups, 11 starters for the first team. The share text
            // reports the final score, and back returns to the main view.
            string tela = _phone.Do("item listView1 0");
            Assert.Contains("== JogoActivity", tela);
            Assert.Contains("txtGolsTime1 TextView \"2\"", tela);
            Assert.Contains("txtPontosTime1 TextView \"33\"", tela);
            Assert.Contains("txtPontosTime2 TextView \"19\"", tela);

            Assert.Contains("[0] 12 | @iconBall | Igor Tavares | Palmeiras", _phone.Do("tab 1"));
            Assert.Contains("titularesTime1ListView MvxListView (11 rows)", _phone.Do("tab 2"));
            Assert.Contains("txtGolsTime1 TextView \"2\"", _phone.Do("menu action_update"));
            Assert.Contains("share: Brasileirão | Fim de jogo! Palmeiras 2 x 1 Flamengo!", _phone.Do("menu action_share"));
            Assert.Contains("link opened https://www.youtube.com/watch?v=", _phone.Do("tap cdvLinkVideo"));
            Assert.Contains("== MainView", _phone.Do("back"));
        }

        [Fact]
        public void Job10_CompartilharJogoSemDataAindaCompartilha()
        {
            // Round 19's first game is set to status 0 and its Dt key removed for this block only.
            // Sharing must still work and announce the game as upcoming.
            using (StorageServer.Alterado("json/seriea/rodada_19.json", t => { var jogos = JArray.Parse(t); jogos[0]["S"] = 0; ((JObject)jogos[0]).Remove("Dt"); return jogos.ToString(); }))
            {
                Inicia();
                _phone.Do("tab 1");
                _phone.Do("item listView1 0");

                Assert.Contains("share: Brasileirão | Em breve, Palmeiras x Flamengo!", _phone.Do("menu action_share"));
            }
        }

        [Fact]
        public void Job11_TelaDoTimeComJogosAnterioresProximosEElenco()
        {
            Inicia();

            // Row 3 of the table is Palmeiras with 33 points.
            string tela = _phone.Do("item classificacaoListview 3");
            Assert.Contains("txtTimeName TextView \"Palmeiras\"", tela);
            Assert.Contains("txtPontosTime TextView \"33\"", tela);

            tela = _phone.Do("tab 1");
            Assert.Contains("txtOpcao TextView \"anteriores\"", tela);
            // [1-9]\d* accepts any count from 1 upward, so the list must be neither empty nor
            // missing.
            Assert.Matches(@"timeJogosListView MvxListView \([1-9]\d* rows\)", tela);
            Assert.Contains("txtOpcao TextView \"próximos\"", _phone.Do("tap btnProximo"));
            Assert.Matches(@"elencoListView MvxListView \([1-9]\d* rows\)", _phone.Do("tab 2"));
            Assert.Contains("== MainView", _phone.Do("back"));
        }

        [Fact]
        public void Job12_NoticiaAbreNaWebView()
        {
            Inicia();
            _phone.Do("tab 3");

            string tela = _phone.Do("item noticiasListView 0");

            Assert.Contains("== NoticiaItemActivity", tela);
            Assert.Contains("webView WebView <https://noticias.scores-storage.example/seriea/1>", tela);
            Assert.Contains("== MainView", _phone.Do("back"));
        }

        [Fact]
        public void Job13_RemoverAnunciosSemCompraEAvaliarApp()
        {
            Inicia();

            string tela = _phone.Do("menu action_remove_ads");
            Assert.Contains("billing purchase remover_anuncios_seriea_parasempre InAppPurchase", tela);
            Assert.Contains("adView AdView [ad requested]", tela);

            Assert.Contains("link opened https://play.google.com/store/apps/details?id=br.brazilianfootball.droid", _phone.Do("menu action_rate_app"));
        }

        [Fact]
        public void Job13_CompraFeitaEscondeOBanner()
        {
            // The purchase is added before launch, so the banner never appears. The finally block
            // clears it even if the assert fails, so later tests run without the purchase.
            Plugin.InAppBilling.CrossInAppBilling.TestAddPurchase("remover_anuncios_seriea_parasempre");
            try
            {
                Assert.DoesNotContain("adView", Inicia());
            }
            finally
            {
                Plugin.InAppBilling.CrossInAppBilling.TestClearPurchases();
            }
        }

        [Fact]
        public void Job13_PedidoDeAvaliacaoNaTerceiraAbertura()
        {
            // The first two launches must show no alert, and the third must show the rating
            // prompt. Inicia writes settings only on the first launch; the later launches use
            // those saved settings.
            Assert.DoesNotContain("== alert", Inicia());
            Assert.DoesNotContain("== alert", _phone.Launch());

            string tela = _phone.Launch();

            Assert.Contains("== alert \"Gostou do app? :)\" \"Se gostou, ficaremos felizes com 5 estrelas!\"", tela);
            Assert.Contains("== MainView", _phone.Do("button OK"));
        }

        [Theory]
        [InlineData(6, true)]
        [InlineData(1, false)]
        public void Job14_RegistroDePushDepoisDe120Horas(int dias, bool registra)
        {
            // updated is set dias days in the past. Six days is 144 hours, which is past 120, so
            // the app registers again. One day is 24 hours, so it does not.
            _local.Escreve("settings.json", "{'updated':'" + DateTime.Now.AddDays(-dias) + "','campeonato':'primeiraDivisao','timeFavorito':'Palmeiras','escudoTime':'palmeiras','alertaGol':true,'alertaGeralMeuTime':false,'alertaGeral':false,'mostrouPopupEscolhaTime':true}");

            string tela = _phone.Launch();

            // The trailing newline makes the match fail if any topic follows gol_palmeiras on that
            // line.
            Assert.Equal(registra, tela.Contains("push registered: _" + DateTime.Now.ToString("yyyyMM") + ", 47, _palmeiras, gol_palmeiras\n"));
        }

        [Fact]
        public void Job15_SemRedeAsListasVemDoCache()
        {
            // The first launch runs online, while the network is up, and fills the cache; the
            // phone then quits. Inside the block, the relaunch and every tab must list the same
            // counts from the cache, show the no-connection toast on launch and refresh, and show
            // no ad view.
            Inicia();
            _phone.Quit();

            using (StorageServer.Rede(false))
            {
                string tela = _phone.Launch();
                Assert.Contains("toast: Sem conexão com a internet!", tela);
                Assert.Contains("classificacaoListview MvxListView (20 rows)", tela);
                Assert.DoesNotContain("adView", tela);

                Assert.Contains("toast: Sem conexão com a internet!", _phone.Do("refresh swipeRefreshLayout"));
                Assert.Contains("listView1 MvxListView (10 rows)", _phone.Do("tab 1"));
                Assert.Contains("artilheirosListView MvxListView (10 rows)", _phone.Do("tab 2"));
                Assert.Contains("noticiasListView ListView (4 rows)", _phone.Do("tab 3"));
            }
        }
    }
}
