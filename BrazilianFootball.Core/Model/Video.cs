/*
 * Plain data holder for one video entry: two team strings, a title, an image, a date string and
 * two video references.
 */
namespace BrazilianFootball.Core.Model
{
    [MvvmCross.Preserve(AllMembers = true)]
    public class Video
    {
        public string T1 { get; set; }
        public string T2 { get; set; }
        public string Title { get; set; }
        public string Img { get; set; }
        public string Dt { get; set; }
        public string VideoId { get; set; }
        public string VideoUrlExt { get; set; }
    }
}
