// Stand-in for Lottie.Forms: a plain view holding the animation it was given; nothing is played.
using Xamarin.Forms;

namespace Lottie.Forms
{
    public enum AnimationSource { AssetOrBundle, Url, Json, Stream, EmbeddedResource }

    public enum RepeatMode { Restart, Reverse }

    public class AnimationView : View
    {
        public object Animation { get; set; }
        public AnimationSource AnimationSource { get; set; }
        public bool AutoPlay { get; set; }
        public RepeatMode RepeatMode { get; set; }
        public int RepeatCount { get; set; }
    }
}
