/*
 * Plain data holder for one player row, pairing numeric counts with visibility fields;
 * GolVisibility and the card fields are strings while TimeVisibility is a bool.
 */
namespace BrazilianFootball.Core.Model
{
    [MvvmCross.Preserve(AllMembers = true)]
    public class Jogador
    {
        public int O { get; set; }
        public string NM { get; set; }
        public string Foto { get; set; }
        public string T { get; set; }
        public bool TimeVisibility { get; set; }
        public string EscudoTime { get; set; }
        public string P { get; set; }
        public int G { get; set; }
        public string GolVisibility { get; set; }
        public int Ca { get; set; }
        public string CartaoAmareloVisibility { get; set; }
        public int Cv { get; set; }
        public string CartaoVermelhoVisibility { get; set; }
    }
}
