// Stand-in for the Appodeal ad SDK (AppodealAds.Unity): no ads are fetched; a rewarded video is
// loaded once initialised and, when shown, is watched to the end at once.
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity.Common
{
    public interface IRewardedVideoAdListener
    {
        void onRewardedVideoLoaded();
        void onRewardedVideoFailedToLoad();
        void onRewardedVideoShown();
        void onRewardedVideoFinished(int amount, string name);
        void onRewardedVideoClosed(bool finished);
    }
}

namespace AppodealAds.Unity.Api
{
    public class Appodeal
    {
        public const int REWARDED_VIDEO = 128;

        private static int loaded;
        private static IRewardedVideoAdListener rewardedListener;

        public static void initialize(string appKey, int adTypes)
        {
            loaded |= adTypes;
        }

        public static bool isLoaded(int adTypes)
        {
            return (loaded & adTypes) != 0;
        }

        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener)
        {
            rewardedListener = listener;
        }

        public static bool show(int adTypes)
        {
            if (!isLoaded(adTypes))
                return false;
            // This stub calls shown, finished with a fixed reward of 1, and closed at once, in
            // that order; the real SDK calls them later, as the video plays.
            if (rewardedListener != null && (adTypes & REWARDED_VIDEO) != 0)
            {
                rewardedListener.onRewardedVideoShown();
                rewardedListener.onRewardedVideoFinished(1, "reward");
                rewardedListener.onRewardedVideoClosed(true);
            }
            return true;
        }
    }
}
