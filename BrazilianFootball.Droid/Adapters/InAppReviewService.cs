/*
 * Declares an in-app review service class with an empty constructor.
 */
namespace BrazilianFootball.Droid.Adapters
{
    public class InAppReviewService
    {
        public InAppReviewService()
        {
        }
    }
}
