/*
 * Lineup shapes where StartXI and Substitutes each wrap a single Player whose Id and Number may be
 * null.
 */
namespace BrazilianFootball.Core.Model
{
    public class StartXI
    {
        public Player Player { get; set; }
    }

    public class Substitutes
    {
        public Player Player { get; set; }
    }

    public class Player
    {
        public int? Id { get; set; }
        public string Name { get; set; }
        public int? Number { get; set; }
        public string Pos { get; set; }
        public string Grid { get; set; }
    }
}
