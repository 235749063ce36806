/*
 * Five rating grades declared from S down to D, with S equal to 0.
 */
namespace Rating
{

    public enum JapanRatingDrochile
    {
        S,
        A,
        B,
        C,
        D,
    }
    
}
