// A plain stand-in for the Unity engine's colours, sprites, camera and UI text: no renderer, only
// the values that the game's scripts set and read.
namespace UnityEngine
{
    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color black { get { return new Color(0, 0, 0); } }
        public static Color grey { get { return new Color(0.5f, 0.5f, 0.5f); } }
        public static Color red { get { return new Color(1, 0, 0); } }
        public static Color yellow { get { return new Color(1, 1, 0); } }
        public static Color blue { get { return new Color(0, 0, 1); } }
        public static Color clear { get { return new Color(0, 0, 0, 0); } }
    }

    public class Material
    {
        public Color color = new Color(1, 1, 1);
    }

    /// <summary>
    /// A sprite: drawn in sortingOrder, higher on top, in its material's colour.
    /// </summary>
    public class Renderer : Component
    {
        public Material material = new Material();
        public int sortingOrder;

        internal override Component Copy()
        {
            Renderer copy = (Renderer)base.Copy();
            copy.material = new Material { color = material.color };
            return copy;
        }
    }

    /// <summary>
    /// Its screen has its origin at the camera's position, one world unit to one screen unit.
    /// </summary>
    public class Camera : Component
    {
        public static Camera main
        {
            get { return Scene.FindCamera(); }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return transform.position + position;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }
}
