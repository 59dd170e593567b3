/*
 * Declares an empty Item class in the app's models namespace.
 */
namespace OldeTymeSayings.Models
{
    public class Item
    {
    }
}
