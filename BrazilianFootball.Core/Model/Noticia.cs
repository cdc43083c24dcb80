/*
 * Plain data holder for one news item, with a bool ImageVisibility flag and a bool Pn beside its
 * short-named text fields.
 */
namespace BrazilianFootball.Core.Model
{
    [MvvmCross.Preserve(AllMembers = true)]
    public class Noticia
    {
        public string C { get; set; }
        public string I { get; set; }
        public string T { get; set; }
        public string L { get; set; }
        public string D { get; set; }
        public bool ImageVisibility { get; set; }
        public string Tp { get; set; }
        public bool Pn { get; set; }
    }
}
