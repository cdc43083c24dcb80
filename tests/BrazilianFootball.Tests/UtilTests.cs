/*
 * Exercises the static helpers of Util with table-driven xUnit theories: accent stripping, match
 * status text from an explicit status code or from the kickoff time, event icon names,
 * championship choice from a crest name, and file names built from a Jogo's two team names. Each
 * case pairs one input with the exact expected string, and several cases show null passing
 * straight through.
 */
using BrazilianFootball.Core;
using BrazilianFootball.Core.Model;
using System;
using Xunit;

namespace BrazilianFootball.Tests
{
    public class UtilTests
    {
        [Theory]
        [InlineData("São Paulo", "Sao Paulo")]
        [InlineData("Grêmio", "Gremio")]
        [InlineData("Criciúma Avaí", "Criciuma Avai")]
        [InlineData("Palmeiras", "Palmeiras")]
        [InlineData(null, null)]
        public void RemoveAcento(string texto, string esperado)
        {
            // Only accented letters change, so an unaccented name such as Palmeiras comes back as
            // it was.
            Assert.Equal(esperado, Util.RemoveAcento(texto));
        }

        /// <summary>
        /// When a status code is given it decides the text, so one fixed kickoff string serves
        /// every case. The minute text ends with a space, a non-null extra time turns that space
        /// into " (+)", code 3 gives "intervalo" even though a minute is passed, and the unknown
        /// code 9 yields null.
        /// </summary>
        [Theory]
        [InlineData(0, null, null, "não iniciado")]
        [InlineData(1, 30, null, "1º tempo | 30' ")]
        [InlineData(2, 45, "3", "2º tempo | 45' (+)")]
        [InlineData(3, 45, null, "intervalo")]
        [InlineData(4, null, null, "finalizado")]
        [InlineData(5, null, null, "em andamento")]
        [InlineData(9, null, null, null)]
        public void BuscaStatusJogoPeloStatus(int status, int? minuto, string acrescimo, string esperado)
        {
            Assert.Equal(esperado, Util.BuscaStatusJogo("2026-08-08T16:00:00-03:00", status, minuto, acrescimo));
        }

        /// <summary>
        /// With no status code, the result depends only on the distance between now and kickoff: 30
        /// minutes ahead is not started, 60 minutes past is in progress, 120 minutes past is
        /// finished.
        /// </summary>
        [Theory]
        [InlineData(30, "não iniciado")]
        [InlineData(-60, "em andamento")]
        [InlineData(-120, "finalizado")]
        public void BuscaStatusJogoPeloHorario(int minutosAteOInicio, string esperado)
        {
            // Round-trip "o" format, so the string keeps the local offset; the test reads the
            // clock and depends on when it runs.
            string dt = DateTimeOffset.Now.AddMinutes(minutosAteOInicio).ToString("o");
            Assert.Equal(esperado, Util.BuscaStatusJogo(dt, null, null, null));
        }

        /// <summary>
        /// "yr" shares the red card icon with "rc", and an unknown type yields an empty string
        /// rather than null.
        /// </summary>
        [Theory]
        [InlineData("g", "iconBall")]
        [InlineData("yc", "iconYellowCard")]
        [InlineData("rc", "iconRedCard")]
        [InlineData("yr", "iconRedCard")]
        [InlineData("sup", "iconUp")]
        [InlineData("sdown", "iconDown")]
        [InlineData("pp", "iconNoGoal")]
        [InlineData("x", "")]
        public void BuscaImagemEvento(string tipo, string esperado)
        {
            Assert.Equal(esperado, Util.BuscaImagemEvento(tipo));
        }

        /// <summary>
        /// Only the listed crests map to primeiraDivisao; any other value falls to segundaDivisao,
        /// "Palmeiras" included.
        /// </summary>
        [Theory]
        [InlineData("_blankescudo", "primeiraDivisao")]
        [InlineData("redbullbragantino", "primeiraDivisao")]
        [InlineData("goias", "segundaDivisao")]
        [InlineData("Palmeiras", "segundaDivisao")]
        public void BuscaCampeonato(string escudo, string esperado)
        {
            Assert.Equal(esperado, Util.BuscaCampeonato(escudo));
        }

        /// <summary>
        /// Names are lowercased with accents removed and spaces turned into underscores, a hyphen
        /// is kept, and the two names are joined by "_x_"; a null home team yields null.
        /// </summary>
        [Theory]
        [InlineData("São Paulo", "Grêmio", "sao_paulo_x_gremio")]
        [InlineData("Red Bull Bragantino", "Atlético-MG", "red_bull_bragantino_x_atletico-mg")]
        [InlineData(null, "Goiás", null)]
        public void BuscaNomeArquivo(string timeCasa, string visitante, string esperado)
        {
            Assert.Equal(esperado, Util.BuscaNomeArquivo(new Jogo { T1 = timeCasa, T2 = visitante }));
        }
    }
}
