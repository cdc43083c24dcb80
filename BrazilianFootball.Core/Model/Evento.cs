namespace BrazilianFootball.Core.Model
{
    /// <summary>
    /// Preserved whole for binding. One happening of a match: minute, event code (g, yc, rc, yr,
    /// sup, sdown, pp), player and team; Imagem is the icon name the view model takes from
    /// Util.BuscaImagemEvento.
    /// </summary>
    [MvvmCross.Preserve(AllMembers = true)]
    public class Evento
    {
        public int M { get; set; }
        public string Tp { get; set; }
        public string NM { get; set; }
        public string T { get; set; }
        public string Imagem { get; set; }
    }
}
