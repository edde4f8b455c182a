/*
 * Holds one flag, UseIOSReview, which the constructor sets to false.
 */
namespace PaperPlaneTools
{
    public class RateBoxSettings
    {
        public RateBoxSettings()
        {
            UseIOSReview = false;
        }

        public bool UseIOSReview { get; set; }
    }
}
