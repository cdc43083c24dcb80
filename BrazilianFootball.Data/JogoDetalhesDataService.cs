/*
 * Downloads per-match JSON from the storage server: match details, lineups and a round's videos.
 * Each method uses the seriea path for exactly "primeiraDivisao" and serieb for any other value,
 * adds a fresh Guid query so no cache returns old content, and checks the response status itself.
 * A missing file, a network error and a null campeonato all come back as null, so callers cannot
 * tell these cases apart. Nothing here reads or writes local files.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace BrazilianFootball.Data
{
    public class JogoDetalhesDataService
    {
        /// <summary>
        /// Unlike the GetStringAsync fetches, a non-success status such as 404 is checked here and
        /// returns null without an exception.
        /// </summary>
        public async Task<string> BuscaJogoOnlineAsync(string campeonato, string filename)
        {
            // A null campeonato throws on Equals and lands in the catch, giving null like any
            // other failure.
            try
            {
                using var httpClient = new HttpClient();
                HttpResponseMessage rsp;
                // Equals is ordinal and case-sensitive, so "PrimeiraDivisao" takes the serieb
                // branch.
                if (campeonato.Equals("primeiraDivisao")) {
                    rsp = await httpClient.GetAsync(new Uri(DataConstants.StorageBaseUrl + "/json/seriea/jogos/" + filename + ".json?id=" + Guid.NewGuid()));
                }
                else
                {
                    rsp = await httpClient.GetAsync(new Uri(DataConstants.StorageBaseUrl + "/json/serieb/jogos/" + filename + ".json?id=" + Guid.NewGuid()));
                }
                // Any status outside 200–299, such as 404 or 500, skips reading the body.
                if (rsp.IsSuccessStatusCode == true)
                    return await rsp.Content.ReadAsStringAsync();

                return null;

            }
            catch (Exception)
            {
                // Reached on network errors, timeouts, or a base address that does not form a
                // valid Uri.
                return null;
            }
        }

        /// <summary>
        /// filename is placed in the path before ".json", so it must be given without the
        /// extension.
        /// </summary>
        public async Task<string> BuscaEscalacaoJogoOnlineAsync(string campeonato, string filename)
        {
            try
            {
                using var httpClient = new HttpClient();
                HttpResponseMessage rsp;
                if (campeonato.Equals("primeiraDivisao")) {
                    rsp = await httpClient.GetAsync(new Uri(DataConstants.StorageBaseUrl + "/json/seriea/escalacao/" + filename + ".json?id=" + Guid.NewGuid()));
                }
                else
                {
                    rsp = await httpClient.GetAsync(new Uri(DataConstants.StorageBaseUrl + "/json/serieb/escalacao/" + filename + ".json?id=" + Guid.NewGuid()));
                }
                if (rsp.IsSuccessStatusCode == true)
                    return await rsp.Content.ReadAsStringAsync();

                return null;

            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The round number forms the file name, e.g. rodada 5 requests "videos/rodada_5.json".
        /// </summary>
        public async Task<string> BuscaVideoJogoAsync(string campeonato, int rodada)
        {
            try
            {
                using var httpClient = new HttpClient();
                HttpResponseMessage rsp;
                if (campeonato.Equals("primeiraDivisao")) {
                    // rodada is not range-checked: 0 or -1 requests rodada_0.json or
                    // rodada_-1.json, which end as null unless such a file exists.
                    rsp = await httpClient.GetAsync(new Uri(DataConstants.StorageBaseUrl + "/json/seriea/videos/rodada_" + rodada.ToString() + ".json?id=" + Guid.NewGuid()));
                }
                else
                {
                    rsp = await httpClient.GetAsync(new Uri(DataConstants.StorageBaseUrl + "/json/serieb/videos/rodada_" + rodada.ToString() + ".json?id=" + Guid.NewGuid()));
                }
                if (rsp.IsSuccessStatusCode == true)
                    return await rsp.Content.ReadAsStringAsync();

                return null;

            }
            catch (Exception)
            {
                return null;
            }
        }

    }
}
