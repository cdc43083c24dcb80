/*
 * Builds the fixed list of selectable teams, each pairing a display name with the drawable name of
 * its crest.
 */
using System.Collections.Generic;

namespace BrazilianFootball.Core.Model
{
    /// <summary>
    /// Holds no state; its only member is the static list builder.
    /// </summary>
    public class ListaTimes
    {
        /// <summary>
        /// Called on the class itself, with no instance needed.
        /// </summary>
        static public List<Time> TimesParticipantes()
        {
            // A new list is built on every call, so a caller that edits its copy leaves other
            // callers unaffected. The first of the 41 entries, "Nenhum" with the "_blankescudo"
            // crest, is a no-team choice at index 0. Crest names use the form ImageSourceConverter
            // produces, so "Athletico-PR" maps to "athletico_pr" and "Red Bull Bragantino" to
            // "redbullbragantino".
            return new List<Time>
            {
new Time{N = "Nenhum", Escudo = "_blankescudo"},
new Time{N = "Amazonas", Escudo = "amazonas"},
new Time{N = "América-MG", Escudo = "america_mg"},
new Time{N = "Athletic Club", Escudo = "athleticclub"},
new Time{N = "Athletico-PR", Escudo = "athletico_pr"},
new Time{N = "Atlético-GO", Escudo = "atletico_go"},
new Time{N = "Atlético-MG", Escudo = "atletico_mg"},
new Time{N = "Avaí", Escudo = "avai"},
new Time{N = "Bahia", Escudo = "bahia"},
new Time{N = "Botafogo", Escudo = "botafogo"},
new Time{N = "Botafogo-SP", Escudo = "botafogo_sp"},
new Time{N = "Red Bull Bragantino", Escudo = "redbullbragantino"},
new Time{N = "Ceará", Escudo = "ceara"},
new Time{N = "Chapecoense", Escudo = "chapecoense"},
new Time{N = "Corinthians", Escudo = "corinthians"},
new Time{N = "Coritiba", Escudo = "coritiba"},
new Time{N = "CRB", Escudo = "crb"},
new Time{N = "Criciúma", Escudo = "criciuma"},
new Time{N = "Cruzeiro", Escudo = "cruzeiro"},
new Time{N = "Cuiabá", Escudo = "cuiaba"},
new Time{N = "Ferroviária", Escudo = "ferroviaria"},
new Time{N = "Flamengo", Escudo = "flamengo"},
new Time{N = "Fluminense", Escudo = "fluminense"},
new Time{N = "Fortaleza", Escudo = "fortaleza"},
new Time{N = "Goiás", Escudo = "goias"},
new Time{N = "Grêmio", Escudo = "gremio"},
new Time{N = "Internacional", Escudo = "internacional"},
new Time{N = "Juventude", Escudo = "juventude"},
new Time{N = "Mirassol", Escudo = "mirassol"},
new Time{N = "Novorizontino", Escudo = "novorizontino"},
new Time{N = "Operário Ferroviário", Escudo = "operarioferroviario"},
new Time{N = "Palmeiras", Escudo = "palmeiras"},
new Time{N = "Paysandu", Escudo = "paysandu"},
new Time{N = "Remo", Escudo = "remo"},
new Time{N = "Santos", Escudo = "santos"},
new Time{N = "São Paulo", Escudo = "saopaulo"},
new Time{N = "Sport", Escudo = "sport"},
new Time{N = "Vasco", Escudo = "vasco"},
new Time{N = "Vila Nova", Escudo = "vilanova"},
new Time{N = "Vitória", Escudo = "vitoria"},
new Time{N = "Volta Redonda", Escudo = "voltaredonda"},
            };
        }
    }
}
