// Stand-in for Boo.Lang's list, which comes with the Unity engine.
namespace Boo.Lang
{
    public class List<T> : System.Collections.Generic.List<T>
    {
    }
}
