/*
 * Holds one integer answer, CannabisUses, for a poll question.
 */
namespace RaldeVex.Model;

public class PollQuestion
{
    public int CannabisUses { get; set; }
}
