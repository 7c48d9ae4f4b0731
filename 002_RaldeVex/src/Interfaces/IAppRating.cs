/*
 * Contract exposing one parameterless call that prompts for an app rating.
 */
namespace elvotor.Interfaces;

public interface IAppRating
{
	void PromptRating();
}
