/*
 * Holds compile-time string constants shared by the app: league display names, notification hub
 * settings, an ad unit id, an in-app product id, and a banner base URL with banner page file
 * names.
 */
namespace BrazilianFootball.Core
{
    public class MyConstants
    {
        /// <summary>
        /// These are display names only; Util.BuscaCampeonato returns the keys primeiraDivisao and
        /// segundaDivisao, not these strings.
        /// </summary>
        public const string namePrimeiraDivisao = "Série A";

        public const string nameSegundaDivisao = "Série B";

        public const string ListenConnectionString = "Endpoint=sb://notifications.example/;SharedAccessKeyName=DefaultListenSharedAccessSignature;SharedAccessKey=<shared-access-key>";

        public const string NotificationHubName = "nh-brazilianfootball";

        public const string idBannerInterstitial = "<admob-interstitial-unit-id>";

        public const string productIdRemoveAnuncioParaSempre = "remover_anuncios_seriea_parasempre";

        public const string baseUrlBanner = "https://assets.example/json/assets/";

        public const string bannerHome = "bannerHome.html";

        public const string bannerTeam = "bannerTeam.html";

        public const string bannerMatch = "bannerMatch.html";

        public const string bannerNews = "bannerNews.html";
    }
}
