// Stand-in for the Unity engine: the base of every scene object and asset.
namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        /// <summary>
        /// Clones the original's GameObject with its children and components, and returns the
        /// clone's component that matches the original.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Component
        {
            var source = original.gameObject;
            var clone = source.Clone(parent, instantiateInWorldSpace);
            return (T)clone.components[source.components.IndexOf(original)];
        }

        /// <summary>
        /// Takes the GameObject and its children out of the scene.
        /// </summary>
        public static void Destroy(GameObject gameObject)
        {
            gameObject.transform.SetParent(null);
            gameObject.Remove();
        }
    }
}
