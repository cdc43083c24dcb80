/*
 * Static helpers for the match screens. They strip accents, check connectivity, and turn a match
 * status or kickoff time into a Portuguese label. They also map event codes to icon names, place a
 * team tag in a division, and build a file name from two team names. The methods share no state,
 * and most catch every exception and return null or an empty string instead of throwing.
 */
using BrazilianFootball.Core.Model;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;

namespace BrazilianFootball.Core
{
    public class Util
    {
        /// <summary>
        /// Replaces each character in from with the one at the same index in to, so both arrays
        /// must stay the same length and order; e.g. "Grêmio" becomes "Gremio". Null or empty input
        /// is returned unchanged.
        /// </summary>
        public static string RemoveAcento(string texto)
        {
            try
            {
                if (!string.IsNullOrEmpty(texto))
                {
                    char[] from = { 'ã', 'á', 'â', 'à', 'é', 'ê', 'í', 'õ', 'ó', 'ô', 'ö', 'ú', 'ü', 'ñ', 'ç', 'Ç', 'ğ', 'ş', 'Ş', 'Ü', 'ı' };
                    char[] to = { 'a', 'a', 'a', 'a', 'e', 'e', 'i', 'o', 'o', 'o', 'o', 'u', 'u', 'n', 'c', 'C', 'g', 's', 'S', 'U', 'i' };
                    for (int i = 0; i < from.Length; i++)
                    {
                        texto = texto.Replace(from[i], to[i]);
                    }
                }
                return texto;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Reports the plugin's connection state, or false if reading it throws.
        /// </summary>
        public static bool NetWorkAvailable()
        {
            try
            {
                return CrossConnectivity.Current.IsConnected;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// With a status, codes 0 to 5 pick the label; with a null status, the label is derived
        /// from the kickoff time.
        /// </summary>
        public static string BuscaStatusJogo(string dtJogo, int? status, int? minuto, string acrescimo)
        {
            try
            {
                if (status != null)
                {
                    // Any non-empty stoppage value becomes the marker (+); e.g. status 2, minute
                    // 47 and acrescimo "2" give "2º tempo | 47' (+)".
                    acrescimo =  acrescimo != null && !acrescimo.Equals(String.Empty)? "(+)" : string.Empty;
                    if (status == 0)
                    {
                        return "não iniciado";
                    }
                    else if (status == 1)
                    {
                        return $"1º tempo | {minuto}' {acrescimo}";
                    }
                    else if (status == 2)
                    {
                        return $"2º tempo | {minuto}' {acrescimo}";
                    }
                    else if (status == 3)
                    {
                        return $"intervalo";
                    }
                    else if (status == 4)
                    {
                        return $"finalizado";
                    }
                    else if (status == 5)
                    {
                        return $"em andamento";
                    }
                }
                else
                {
                    // An unparsable date throws and the method returns null; a value with no
                    // offset is treated as UTC by ToLocalTime.
                    DateTime jogo = Convert.ToDateTime(dtJogo).ToLocalTime();
                    // Without a live status, a match counts as finished 110 minutes after kickoff;
                    // e.g. kickoff 16:00 reads "em andamento" until 17:50.
                    if (DateTime.Now <= jogo)
                    {
                        return $"não iniciado";
                    }
                    else if (DateTime.Now > jogo.AddMinutes(110.0))
                    {
                        return $"finalizado";
                    }
                    else
                    {
                        return $"em andamento";
                    }
                }   
            }
            catch (Exception)
            {
                return null;
            }
            // Reached only when status is outside 0 to 5.
            return null;
        }

        /// <summary>
        /// Both rc and yr map to the red card icon; unknown codes and null fall to the default
        /// empty string.
        /// </summary>
        public static string BuscaImagemEvento(string tipoEvento)
        {
            try
            {
                switch (tipoEvento)
                {
                    case "g":
                        return "iconBall";
                    case "yc":
                        return "iconYellowCard";
                    case "rc":
                        return "iconRedCard";
                    case "yr":
                        return "iconRedCard";
                    case "sup":
                        return "iconUp";
                    case "sdown":
                        return "iconDown";
                    case "pp":
                        return "iconNoGoal";
                    default:
                        return string.Empty;
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Matching is exact and case-sensitive, so "Flamengo" counts as segundaDivisao; tagTime
        /// must not be null, since Equals is called on it.
        /// </summary>
        public static string BuscaCampeonato(string tagTime)
        {
            if (tagTime.Equals("_blankescudo"))
            {
                return "primeiraDivisao";
            }

            var tag = "primeiraDivisao";
            var primeiradivisao = new List<string>()
            {
                "atletico_mg",
                "bahia",
                "botafogo",
                "ceara",
                "corinthians",
                "cruzeiro",
                "flamengo",
                "fluminense",
                "fortaleza",
                "gremio",
                "internacional",
                "juventude",
                "mirassol",
                "palmeiras",
                "redbullbragantino",
                "santos",
                "saopaulo",
                "sport",
                "vasco",
                "vitoria",
            };

            if (!primeiradivisao.Contains(tagTime))
            {
                tag = "segundaDivisao";
            }

            return tag;
        }

        /// <summary>
        /// Returns time unchanged in every case.
        /// </summary>
        public static string BuscaHashtagTime(string time)
        {
            if (time == "")
            {
                return "";
            }

            return time;
        }

        /// <summary>
        /// e.g. T1 "São Paulo" and T2 "Grêmio" give "sao_paulo_x_gremio"; a null match or team name
        /// returns null.
        /// </summary>
        public static string BuscaNomeArquivo(Jogo jogo)
        {
            try
            {
                var timecasa = RemoveAcento(jogo.T1.ToLower()).Replace(" ", "_");
                var visitante = RemoveAcento(jogo.T2.ToLower()).Replace(" ", "_");
                return $"{timecasa}_x_{visitante}";
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
