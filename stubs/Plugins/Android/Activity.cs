// Stand-in for the Android activity (android.app.Activity): only the data of the intent that launched
// the app, which the player's `intent` command sets.
namespace android.app
{
    public class Activity
    {
        /// <summary>
        /// The launch intent's data, e.g. "video_id=abc&amp;action=1&amp;play_type=4&amp;scene_type=1";
        /// null when there is none or it was handed over already.
        /// </summary>
        public string intentData;
    }
}
