/*
 * Holds one integer score; Index returns a list of these, serialized to JSON.
 */
namespace JSON.Models
{
    public class ScoreClass
    {
        public int Score { get; set; }
    }
}
