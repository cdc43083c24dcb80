namespace BrazilianFootball.Core.Model
{
    /// <summary>
    /// A team: in ListaTimes its name and crest only; in the standings also its row, position,
    /// points, matches, wins, draws, losses, goals for and against, goal difference, the trend
    /// sign ("+", "-", "=") and the zone code that TextColorConverter colours.
    /// </summary>
    [MvvmCross.Preserve(AllMembers = true)]
    public class Time
    {
        public int O { get; set; }
        public string N { get; set; }
        public string Escudo { get; set; }
        public int P { get; set; }
        public int J { get; set; }
        public int V { get; set; }
        public int E { get; set; }
        public int D { get; set; }
        public int GP { get; set; }
        public int GC { get; set; }
        public int SG { get; set; }
        public string Var { get; set; }
        public int Z { get; set; }
    }
}
