/*
 * Contract with a single call that launches an in-app review.
 */
namespace elvotor.Interfaces;

public interface IInAppReview
{
	void LaunchReview();
}
