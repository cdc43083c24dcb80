#pragma warning disable 1591

namespace BrazilianFootball.Droid
{
	/// <summary>Fornece acesso a todos os recursos.</summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "13.2.2.120")]
	public partial class Resource
	{
		static Resource()
		{
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public partial class Attribute {
			
			static Attribute() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute() {
			}
		}
		
		public partial class Boolean {
			
			// aapt resource value: 0x7f040000
			public const int abc_action_bar_embed_tabs = 2130968576;
			
			// aapt resource value: 0x7f040001
			public const int abc_config_actionMenuItemAllCaps = 2130968577;
			
			// aapt resource value: 0x7f040002
			public const int enable_system_alarm_service_default = 2130968578;
			
			// aapt resource value: 0x7f040003
			public const int enable_system_foreground_service_default = 2130968579;
			
			// aapt resource value: 0x7f040004
			public const int enable_system_job_service_default = 2130968580;
			
			// aapt resource value: 0x7f040005
			public const int mtrl_btn_textappearance_all_caps = 2130968581;
			
			// aapt resource value: 0x7f040006
			public const int workmanager_test_configuration = 2130968582;
			
			static Boolean() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Boolean() {
			}
		}
		
		public partial class Color
		{
			static Color()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Color()
			{
			}
		}
		
		public partial class Drawable {
			
			// aapt resource value: 0x7f070000
			public const int _blankescudo = 2131165184;
			
			// aapt resource value: 0x7f070001
			public const int amazonas = 2131165185;
			
			// aapt resource value: 0x7f070002
			public const int america_mg = 2131165186;
			
			// aapt resource value: 0x7f070003
			public const int athleticclub = 2131165187;
			
			// aapt resource value: 0x7f070004
			public const int athletico_pr = 2131165188;
			
			// aapt resource value: 0x7f070005
			public const int atletico_go = 2131165189;
			
			// aapt resource value: 0x7f070006
			public const int atletico_mg = 2131165190;
			
			// aapt resource value: 0x7f070007
			public const int avai = 2131165191;
			
			// aapt resource value: 0x7f070008
			public const int bahia = 2131165192;
			
			// aapt resource value: 0x7f070009
			public const int bg_blue_radius_10dp = 2131165193;
			
			// aapt resource value: 0x7f07000a
			public const int bg_gray_radius_10dp = 2131165194;
			
			// aapt resource value: 0x7f07000b
			public const int bg_green_radius_10dp = 2131165195;
			
			// aapt resource value: 0x7f07000c
			public const int botafogo = 2131165196;
			
			// aapt resource value: 0x7f07000d
			public const int botafogo_sp = 2131165197;
			
			// aapt resource value: 0x7f07000e
			public const int ceara = 2131165198;
			
			// aapt resource value: 0x7f07000f
			public const int chapecoense = 2131165199;
			
			// aapt resource value: 0x7f070010
			public const int corinthians = 2131165200;
			
			// aapt resource value: 0x7f070011
			public const int coritiba = 2131165201;
			
			// aapt resource value: 0x7f070012
			public const int crb = 2131165202;
			
			// aapt resource value: 0x7f070013
			public const int criciuma = 2131165203;
			
			// aapt resource value: 0x7f070014
			public const int cruzeiro = 2131165204;
			
			// aapt resource value: 0x7f070015
			public const int cuiaba = 2131165205;
			
			// aapt resource value: 0x7f070016
			public const int ferroviaria = 2131165206;
			
			// aapt resource value: 0x7f070017
			public const int flamengo = 2131165207;
			
			// aapt resource value: 0x7f070018
			public const int fluminense = 2131165208;
			
			// aapt resource value: 0x7f070019
			public const int fortaleza = 2131165209;
			
			// aapt resource value: 0x7f07001a
			public const int goias = 2131165210;
			
			// aapt resource value: 0x7f07001b
			public const int gremio = 2131165211;
			
			// aapt resource value: 0x7f07001c
			public const int ic_launcher = 2131165212;
			
			// aapt resource value: 0x7f07001d
			public const int icon_arrow_left = 2131165213;
			
			// aapt resource value: 0x7f07001e
			public const int icon_arrow_right = 2131165214;
			
			// aapt resource value: 0x7f07001f
			public const int icon_bottom_bar_classificacao_gold = 2131165215;
			
			// aapt resource value: 0x7f070020
			public const int icon_bottom_bar_classificacao_gray = 2131165216;
			
			// aapt resource value: 0x7f070021
			public const int icon_bottom_bar_estatisticas_gold = 2131165217;
			
			// aapt resource value: 0x7f070022
			public const int icon_bottom_bar_estatisticas_gray = 2131165218;
			
			// aapt resource value: 0x7f070023
			public const int icon_bottom_bar_jogos_gold = 2131165219;
			
			// aapt resource value: 0x7f070024
			public const int icon_bottom_bar_jogos_gray = 2131165220;
			
			// aapt resource value: 0x7f070025
			public const int icon_bottom_bar_noticias_gold = 2131165221;
			
			// aapt resource value: 0x7f070026
			public const int icon_bottom_bar_noticias_gray = 2131165222;
			
			// aapt resource value: 0x7f070027
			public const int icon_serie_a_color = 2131165223;
			
			// aapt resource value: 0x7f070028
			public const int icon_serie_b_color = 2131165224;
			
			// aapt resource value: 0x7f070029
			public const int iconBall = 2131165225;
			
			// aapt resource value: 0x7f07002a
			public const int iconDown = 2131165226;
			
			// aapt resource value: 0x7f07002b
			public const int icondown = 2131165227;
			
			// aapt resource value: 0x7f07002c
			public const int iconequal = 2131165228;
			
			// aapt resource value: 0x7f07002d
			public const int iconNoGoal = 2131165229;
			
			// aapt resource value: 0x7f07002e
			public const int iconRedCard = 2131165230;
			
			// aapt resource value: 0x7f07002f
			public const int iconReportSports = 2131165231;
			
			// aapt resource value: 0x7f070030
			public const int iconReportUser = 2131165232;
			
			// aapt resource value: 0x7f070031
			public const int iconTabMatch = 2131165233;
			
			// aapt resource value: 0x7f070032
			public const int iconTabMatchsSel = 2131165234;
			
			// aapt resource value: 0x7f070033
			public const int iconTabReportSel = 2131165235;
			
			// aapt resource value: 0x7f070034
			public const int iconTabUser = 2131165236;
			
			// aapt resource value: 0x7f070035
			public const int iconUp = 2131165237;
			
			// aapt resource value: 0x7f070036
			public const int iconup = 2131165238;
			
			// aapt resource value: 0x7f070037
			public const int iconYellowCard = 2131165239;
			
			// aapt resource value: 0x7f070038
			public const int internacional = 2131165240;
			
			// aapt resource value: 0x7f070039
			public const int juventude = 2131165241;
			
			// aapt resource value: 0x7f07003a
			public const int mirassol = 2131165242;
			
			// aapt resource value: 0x7f07003b
			public const int noimage = 2131165243;
			
			// aapt resource value: 0x7f07003c
			public const int novorizontino = 2131165244;
			
			// aapt resource value: 0x7f07003d
			public const int operarioferroviario = 2131165245;
			
			// aapt resource value: 0x7f07003e
			public const int palmeiras = 2131165246;
			
			// aapt resource value: 0x7f07003f
			public const int paysandu = 2131165247;
			
			// aapt resource value: 0x7f070040
			public const int redbullbragantino = 2131165248;
			
			// aapt resource value: 0x7f070041
			public const int remo = 2131165249;
			
			// aapt resource value: 0x7f070042
			public const int santos = 2131165250;
			
			// aapt resource value: 0x7f070043
			public const int saopaulo = 2131165251;
			
			// aapt resource value: 0x7f070044
			public const int sport = 2131165252;
			
			// aapt resource value: 0x7f070045
			public const int vasco = 2131165253;
			
			// aapt resource value: 0x7f070046
			public const int vilanova = 2131165254;
			
			// aapt resource value: 0x7f070047
			public const int vitoria = 2131165255;
			
			// aapt resource value: 0x7f070048
			public const int voltaredonda = 2131165256;
			
			static Drawable() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
		
		public partial class Id {
			
			// aapt resource value: 0x7f080000
			public const int action_about = 2131230720;
			
			// aapt resource value: 0x7f080001
			public const int action_change_campeonato = 2131230721;
			
			// aapt resource value: 0x7f080002
			public const int action_rate_app = 2131230722;
			
			// aapt resource value: 0x7f080003
			public const int action_remove_ads = 2131230723;
			
			// aapt resource value: 0x7f080004
			public const int action_settings = 2131230724;
			
			// aapt resource value: 0x7f080005
			public const int action_share = 2131230725;
			
			// aapt resource value: 0x7f080006
			public const int action_update = 2131230726;
			
			// aapt resource value: 0x7f080007
			public const int adView = 2131230727;
			
			// aapt resource value: 0x7f080008
			public const int artilheirosListView = 2131230728;
			
			// aapt resource value: 0x7f080009
			public const int bannerWebView = 2131230729;
			
			// aapt resource value: 0x7f08000a
			public const int btnAgoraNao = 2131230730;
			
			// aapt resource value: 0x7f08000b
			public const int btnAnterior = 2131230731;
			
			// aapt resource value: 0x7f08000c
			public const int btnPronto = 2131230732;
			
			// aapt resource value: 0x7f08000d
			public const int btnProximo = 2131230733;
			
			// aapt resource value: 0x7f08000e
			public const int cdvDalteto = 2131230734;
			
			// aapt resource value: 0x7f08000f
			public const int cdvFeedback = 2131230735;
			
			// aapt resource value: 0x7f080010
			public const int cdvInstagram = 2131230736;
			
			// aapt resource value: 0x7f080011
			public const int cdvLinkVideo = 2131230737;
			
			// aapt resource value: 0x7f080012
			public const int cdvMeuTime = 2131230738;
			
			// aapt resource value: 0x7f080013
			public const int cdvOutrosApps = 2131230739;
			
			// aapt resource value: 0x7f080014
			public const int cdvPoliticaPrivacidade = 2131230740;
			
			// aapt resource value: 0x7f080015
			public const int cdvRate = 2131230741;
			
			// aapt resource value: 0x7f080016
			public const int cdvShare = 2131230742;
			
			// aapt resource value: 0x7f080017
			public const int cdvTwitter = 2131230743;
			
			// aapt resource value: 0x7f080018
			public const int cdvYoutube = 2131230744;
			
			// aapt resource value: 0x7f080019
			public const int classificacaoListview = 2131230745;
			
			// aapt resource value: 0x7f08001a
			public const int elencoListView = 2131230746;
			
			// aapt resource value: 0x7f08001b
			public const int eventosListView = 2131230747;
			
			// aapt resource value: 0x7f08001c
			public const int flStatusJogo = 2131230748;
			
			// aapt resource value: 0x7f08001d
			public const int imgEscudo = 2131230749;
			
			// aapt resource value: 0x7f08001e
			public const int imgEscudoArtilheiro = 2131230750;
			
			// aapt resource value: 0x7f08001f
			public const int imgEscudoComparativoTime1 = 2131230751;
			
			// aapt resource value: 0x7f080020
			public const int imgEscudoComparativoTime2 = 2131230752;
			
			// aapt resource value: 0x7f080021
			public const int imgEscudoTime = 2131230753;
			
			// aapt resource value: 0x7f080022
			public const int imgEscudoTime1 = 2131230754;
			
			// aapt resource value: 0x7f080023
			public const int imgEscudoTime2 = 2131230755;
			
			// aapt resource value: 0x7f080024
			public const int imgEvento = 2131230756;
			
			// aapt resource value: 0x7f080025
			public const int imgStatusBg = 2131230757;
			
			// aapt resource value: 0x7f080026
			public const int imgTableFavoritos = 2131230758;
			
			// aapt resource value: 0x7f080027
			public const int imgTableNoticias = 2131230759;
			
			// aapt resource value: 0x7f080028
			public const int imgTimeSetting = 2131230760;
			
			// aapt resource value: 0x7f080029
			public const int imgVariacao = 2131230761;
			
			// aapt resource value: 0x7f08002a
			public const int linkFonteNews = 2131230762;
			
			// aapt resource value: 0x7f08002b
			public const int listView1 = 2131230763;
			
			// aapt resource value: 0x7f08002c
			public const int listViewTimes = 2131230764;
			
			// aapt resource value: 0x7f08002d
			public const int llMensagemAlerta = 2131230765;
			
			// aapt resource value: 0x7f08002e
			public const int match_toolbar = 2131230766;
			
			// aapt resource value: 0x7f08002f
			public const int MvxWebView = 2131230767;
			
			// aapt resource value: 0x7f080030
			public const int MyToolbar = 2131230768;
			
			// aapt resource value: 0x7f080031
			public const int noticiasListView = 2131230769;
			
			// aapt resource value: 0x7f080032
			public const int pbSettings = 2131230770;
			
			// aapt resource value: 0x7f080033
			public const int reservasTime1ListView = 2131230771;
			
			// aapt resource value: 0x7f080034
			public const int reservasTime2ListView = 2131230772;
			
			// aapt resource value: 0x7f080035
			public const int SettingsToolbar = 2131230773;
			
			// aapt resource value: 0x7f080036
			public const int SobreToolbar = 2131230774;
			
			// aapt resource value: 0x7f080037
			public const int swipeRefresh1 = 2131230775;
			
			// aapt resource value: 0x7f080038
			public const int swipeRefreshLayout = 2131230776;
			
			// aapt resource value: 0x7f080039
			public const int swtAlertaGeral = 2131230777;
			
			// aapt resource value: 0x7f08003a
			public const int swtAlertaGeralMeuTime = 2131230778;
			
			// aapt resource value: 0x7f08003b
			public const int swtAlertaGol = 2131230779;
			
			// aapt resource value: 0x7f08003c
			public const int tablayout = 2131230780;
			
			// aapt resource value: 0x7f08003d
			public const int tabs = 2131230781;
			
			// aapt resource value: 0x7f08003e
			public const int timeJogosListView = 2131230782;
			
			// aapt resource value: 0x7f08003f
			public const int TimeViewPager = 2131230783;
			
			// aapt resource value: 0x7f080040
			public const int titularesTime1ListView = 2131230784;
			
			// aapt resource value: 0x7f080041
			public const int titularesTime2ListView = 2131230785;
			
			// aapt resource value: 0x7f080042
			public const int toolbar = 2131230786;
			
			// aapt resource value: 0x7f080043
			public const int tvNomeTimeSetting = 2131230787;
			
			// aapt resource value: 0x7f080044
			public const int txtCampeonato = 2131230788;
			
			// aapt resource value: 0x7f080045
			public const int txtCartoes = 2131230789;
			
			// aapt resource value: 0x7f080046
			public const int txtConteudoTable = 2131230790;
			
			// aapt resource value: 0x7f080047
			public const int txtDataJogo = 2131230791;
			
			// aapt resource value: 0x7f080048
			public const int txtDataPublicacaoTabela = 2131230792;
			
			// aapt resource value: 0x7f080049
			public const int txtDerrotas = 2131230793;
			
			// aapt resource value: 0x7f08004a
			public const int txtDerrotasTime = 2131230794;
			
			// aapt resource value: 0x7f08004b
			public const int txtDerrotasTime1 = 2131230795;
			
			// aapt resource value: 0x7f08004c
			public const int txtDerrotasTime2 = 2131230796;
			
			// aapt resource value: 0x7f08004d
			public const int txtEmpates = 2131230797;
			
			// aapt resource value: 0x7f08004e
			public const int txtEmpatesTime = 2131230798;
			
			// aapt resource value: 0x7f08004f
			public const int txtEmpatesTime1 = 2131230799;
			
			// aapt resource value: 0x7f080050
			public const int txtEmpatesTime2 = 2131230800;
			
			// aapt resource value: 0x7f080051
			public const int txtGolsArtilheiro = 2131230801;
			
			// aapt resource value: 0x7f080052
			public const int txtGolsContra = 2131230802;
			
			// aapt resource value: 0x7f080053
			public const int txtGolsContraTime = 2131230803;
			
			// aapt resource value: 0x7f080054
			public const int txtGolsContraTime1 = 2131230804;
			
			// aapt resource value: 0x7f080055
			public const int txtGolsContraTime2 = 2131230805;
			
			// aapt resource value: 0x7f080056
			public const int txtGolsPro = 2131230806;
			
			// aapt resource value: 0x7f080057
			public const int txtGolsProTime = 2131230807;
			
			// aapt resource value: 0x7f080058
			public const int txtGolsProTime1 = 2131230808;
			
			// aapt resource value: 0x7f080059
			public const int txtGolsProTime2 = 2131230809;
			
			// aapt resource value: 0x7f08005a
			public const int txtGolsTime1 = 2131230810;
			
			// aapt resource value: 0x7f08005b
			public const int txtGolsTime2 = 2131230811;
			
			// aapt resource value: 0x7f08005c
			public const int txtHoraJogo = 2131230812;
			
			// aapt resource value: 0x7f08005d
			public const int txtJogadorEvento = 2131230813;
			
			// aapt resource value: 0x7f08005e
			public const int txtJogos = 2131230814;
			
			// aapt resource value: 0x7f08005f
			public const int txtJogosTime = 2131230815;
			
			// aapt resource value: 0x7f080060
			public const int txtJogosTime1 = 2131230816;
			
			// aapt resource value: 0x7f080061
			public const int txtJogosTime2 = 2131230817;
			
			// aapt resource value: 0x7f080062
			public const int txtLocalJogo = 2131230818;
			
			// aapt resource value: 0x7f080063
			public const int txtMensagemAlerta = 2131230819;
			
			// aapt resource value: 0x7f080064
			public const int txtMinutoEvento = 2131230820;
			
			// aapt resource value: 0x7f080065
			public const int txtNomeArtilheiro = 2131230821;
			
			// aapt resource value: 0x7f080066
			public const int txtNomeJogador = 2131230822;
			
			// aapt resource value: 0x7f080067
			public const int txtNomeTime = 2131230823;
			
			// aapt resource value: 0x7f080068
			public const int txtNomeTime1 = 2131230824;
			
			// aapt resource value: 0x7f080069
			public const int txtNomeTime2 = 2131230825;
			
			// aapt resource value: 0x7f08006a
			public const int txtNomeTimeDetalhes = 2131230826;
			
			// aapt resource value: 0x7f08006b
			public const int txtNumeroJogador = 2131230827;
			
			// aapt resource value: 0x7f08006c
			public const int txtNumeroRodada = 2131230828;
			
			// aapt resource value: 0x7f08006d
			public const int txtOpcao = 2131230829;
			
			// aapt resource value: 0x7f08006e
			public const int txtPolitica = 2131230830;
			
			// aapt resource value: 0x7f08006f
			public const int txtPontos = 2131230831;
			
			// aapt resource value: 0x7f080070
			public const int txtPontosTime = 2131230832;
			
			// aapt resource value: 0x7f080071
			public const int txtPontosTime1 = 2131230833;
			
			// aapt resource value: 0x7f080072
			public const int txtPontosTime2 = 2131230834;
			
			// aapt resource value: 0x7f080073
			public const int txtPosicao = 2131230835;
			
			// aapt resource value: 0x7f080074
			public const int txtPosicaoArtilheiro = 2131230836;
			
			// aapt resource value: 0x7f080075
			public const int txtPosicaoJogador = 2131230837;
			
			// aapt resource value: 0x7f080076
			public const int txtPosicaoTime = 2131230838;
			
			// aapt resource value: 0x7f080077
			public const int txtPosicaoTime1 = 2131230839;
			
			// aapt resource value: 0x7f080078
			public const int txtPosicaoTime2 = 2131230840;
			
			// aapt resource value: 0x7f080079
			public const int txtReservasTime1 = 2131230841;
			
			// aapt resource value: 0x7f08007a
			public const int txtReservasTime2 = 2131230842;
			
			// aapt resource value: 0x7f08007b
			public const int txtSaldoGols = 2131230843;
			
			// aapt resource value: 0x7f08007c
			public const int txtSaldoGolsTime = 2131230844;
			
			// aapt resource value: 0x7f08007d
			public const int txtSaldoGolsTime1 = 2131230845;
			
			// aapt resource value: 0x7f08007e
			public const int txtSaldoGolsTime2 = 2131230846;
			
			// aapt resource value: 0x7f08007f
			public const int txtStatus = 2131230847;
			
			// aapt resource value: 0x7f080080
			public const int txtStatusDesc = 2131230848;
			
			// aapt resource value: 0x7f080081
			public const int txtTermos = 2131230849;
			
			// aapt resource value: 0x7f080082
			public const int txtTime1 = 2131230850;
			
			// aapt resource value: 0x7f080083
			public const int txtTime2 = 2131230851;
			
			// aapt resource value: 0x7f080084
			public const int txtTimeArtilheiro = 2131230852;
			
			// aapt resource value: 0x7f080085
			public const int txtTimeEvento = 2131230853;
			
			// aapt resource value: 0x7f080086
			public const int txtTimeName = 2131230854;
			
			// aapt resource value: 0x7f080087
			public const int txtTitularesTime1 = 2131230855;
			
			// aapt resource value: 0x7f080088
			public const int txtTitularesTime2 = 2131230856;
			
			// aapt resource value: 0x7f080089
			public const int txtTituloTabela = 2131230857;
			
			// aapt resource value: 0x7f08008a
			public const int txtVideoTitulo = 2131230858;
			
			// aapt resource value: 0x7f08008b
			public const int txtVitorias = 2131230859;
			
			// aapt resource value: 0x7f08008c
			public const int txtVitoriasTime = 2131230860;
			
			// aapt resource value: 0x7f08008d
			public const int txtVitoriasTime1 = 2131230861;
			
			// aapt resource value: 0x7f08008e
			public const int txtVitoriasTime2 = 2131230862;
			
			// aapt resource value: 0x7f08008f
			public const int viewpager = 2131230863;
			
			// aapt resource value: 0x7f080090
			public const int webView = 2131230864;
			
			// aapt resource value: 0x7f080091
			public const int webViewAd = 2131230865;
			
			static Id() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public partial class Layout {
			
			// aapt resource value: 0x7f0b0000
			public const int activity_main = 2131427328;
			
			// aapt resource value: 0x7f0b0001
			public const int ArtilheirosFragment = 2131427329;
			
			// aapt resource value: 0x7f0b0002
			public const int ClassificacaoFragment = 2131427330;
			
			// aapt resource value: 0x7f0b0003
			public const int DialogEscolhaTime = 2131427331;
			
			// aapt resource value: 0x7f0b0004
			public const int fragment_estatisticas = 2131427332;
			
			// aapt resource value: 0x7f0b0005
			public const int fragment_jogo_comparativo = 2131427333;
			
			// aapt resource value: 0x7f0b0006
			public const int fragment_jogo_escalacao = 2131427334;
			
			// aapt resource value: 0x7f0b0007
			public const int fragment_jogo_eventos = 2131427335;
			
			// aapt resource value: 0x7f0b0008
			public const int fragment_jogos = 2131427336;
			
			// aapt resource value: 0x7f0b0009
			public const int fragment_noticias = 2131427337;
			
			// aapt resource value: 0x7f0b000a
			public const int fragment_times_detalhes = 2131427338;
			
			// aapt resource value: 0x7f0b000b
			public const int fragment_times_elenco = 2131427339;
			
			// aapt resource value: 0x7f0b000c
			public const int fragment_times_jogos = 2131427340;
			
			// aapt resource value: 0x7f0b000d
			public const int ListaTimesView = 2131427341;
			
			// aapt resource value: 0x7f0b000e
			public const int MatchLayout = 2131427342;
			
			// aapt resource value: 0x7f0b000f
			public const int NewsitemView = 2131427343;
			
			// aapt resource value: 0x7f0b0010
			public const int PoliticaPrivacidadeView = 2131427344;
			
			// aapt resource value: 0x7f0b0011
			public const int table_artilheiros = 2131427345;
			
			// aapt resource value: 0x7f0b0012
			public const int table_cards = 2131427346;
			
			// aapt resource value: 0x7f0b0013
			public const int table_classificacao = 2131427347;
			
			// aapt resource value: 0x7f0b0014
			public const int table_elenco = 2131427348;
			
			// aapt resource value: 0x7f0b0015
			public const int table_escalacao = 2131427349;
			
			// aapt resource value: 0x7f0b0016
			public const int table_eventos = 2131427350;
			
			// aapt resource value: 0x7f0b0017
			public const int table_jogos = 2131427351;
			
			// aapt resource value: 0x7f0b0018
			public const int table_noticias = 2131427352;
			
			// aapt resource value: 0x7f0b0019
			public const int TimeView = 2131427353;
			
			// aapt resource value: 0x7f0b001a
			public const int UI_Settings = 2131427354;
			
			// aapt resource value: 0x7f0b001b
			public const int UI_Sobre = 2131427355;
			
			static Layout() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public partial class Menu {
			
			// aapt resource value: 0x7f0c0000
			public const int game_header = 2131492864;
			
			// aapt resource value: 0x7f0c0001
			public const int main_menu = 2131492865;
			
			static Menu() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Menu() {
			}
		}
		
		public partial class Style {
			
			// aapt resource value: 0x7f100000
			public const int AppTheme = 2131755008;
			
			// aapt resource value: 0x7f100001
			public const int AppTheme_Dark = 2131755009;
			
			// aapt resource value: 0x7f100002
			public const int AppTheme_NoActionBar = 2131755010;
			
			// aapt resource value: 0x7f100003
			public const int AppTheme_Splash = 2131755011;
			
			// aapt resource value: 0x7f100004
			public const int Theme_Dark = 2131755012;
			
			// aapt resource value: 0x7f100005
			public const int Theme_Light = 2131755013;
		}
		
		public partial class Styleable
		{
			private Styleable()
			{
			}
		}
		
		public partial class Xml
		{
			// aapt resource value: 0x7f130000
			public const int com_android_billingclient_phenotype = 2131951616;
			
			// aapt resource value: 0x7f130001
			public const int Empty = 2131951617;
			
			// aapt resource value: 0x7f130002
			public const int image_share_filepaths = 2131951618;
			
			// aapt resource value: 0x7f130003
			public const int xamarin_essentials_fileprovider_file_paths = 2131951619;
			
			static Xml()
			{
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Xml()
			{
			}
		}
	}
}
#pragma warning restore 1591
