// Stand-in for Plugin.StoreReview: there is no store here; a review request is only counted.
namespace Plugin.StoreReview
{
    public interface IStoreReview
    {
        Task RequestReview(bool testMode);
    }

    public class StoreReviewImplementation : IStoreReview
    {
        public int RequestCount { get; private set; }

        public Task RequestReview(bool testMode)
        {
            RequestCount++;
            return Task.CompletedTask;
        }
    }

    public static class CrossStoreReview
    {
        public static IStoreReview Current { get; } = new StoreReviewImplementation();
    }
}
