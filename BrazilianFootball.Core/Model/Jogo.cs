/*
 * Plain data holder for one match, with no logic; the two goal counts and S and M are nullable so
 * missing values stay null instead of 0, and StatusBg and StatusDescColor are ints, matching the
 * input of StatusBgConverter and StatusDescColorConverter.
 */
namespace BrazilianFootball.Core.Model
{
    [MvvmCross.Preserve(AllMembers = true)]
    public class Jogo
    {
        public int IdR { get; set; }
        public string NR { get; set; }
        public string T1 { get; set; }
        public string Et1 { get; set; }
        public int? Gt1 { get; set; }
        public string T2 { get; set; }
        public string Et2 { get; set; }
        public int? Gt2 { get; set; }
        public string Dt { get; set; }
        public string Dj { get; set; }
        public string Hj { get; set; }
        public string L { get; set; }
        public string LVisibility { get; set; }
        public int? S { get; set; }
        public int? M { get; set; }
        public string A { get; set; }
        public string Status { get; set; }
        public bool Pn { get; set; }
        public bool StatusVisibility { get; set; }
        public int StatusBg { get; set; }
        public string StatusDesc { get; set; }
        public int StatusDescColor { get; set; }
    }
}
