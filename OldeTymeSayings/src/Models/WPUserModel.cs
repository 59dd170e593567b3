/*
 * Declares an empty WPUserModel class in the app's models namespace.
 */
namespace OldeTymeSayings.Models
{
    public class WPUserModel
    {
    }
}
