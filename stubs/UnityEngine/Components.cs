// Stand-in for the Unity engine: assets and built-in components the scripts hold. No rendering,
// physics or sound: these keep their values and do nothing else.
namespace UnityEngine
{
    /// <summary>A named blank placeholder image.</summary>
    public sealed class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public sealed class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) { }
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
    }

    public class Rigidbody2D : Component
    {
        public void AddForce(Vector2 force) { }
    }

    public class Collider : Component { }
}
