// Stand-in for Unity's video player: it records the clip it is given.
namespace UnityEngine.Video
{
    public class VideoClip : Object { }

    public class VideoPlayer : Behaviour
    {
        public VideoClip clip { get; set; }
    }
}
