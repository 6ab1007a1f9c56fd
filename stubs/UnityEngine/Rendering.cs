// Stand-in for the Unity engine's view-side types: Camera (a 2D orthographic camera mapping screen
// pixels to world units), SpriteRenderer, Animator (records its parameters) and Texture2D. Nothing
// is drawn: the host prints the scene instead.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        private float m_OrthographicSize = 5f;

        /// <summary>
        /// Half the height of the view in world units: the screen's height spans twice this.
        /// </summary>
        public float orthographicSize
        {
            get { return m_OrthographicSize; }
            set { m_OrthographicSize = value; }
        }

        /// <summary>
        /// The first enabled camera on an active GameObject; a scene without one gets a
        /// "Main Camera" GameObject at (0, 0, -10), as a new Unity scene holds one.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject gameObject in PlayerLoop.SceneObjects)
                {
                    Camera camera = gameObject.GetComponent<Camera>();
                    if (camera != null && camera.isActiveAndEnabled)
                    {
                        return camera;
                    }
                }
                var cameraObject = new GameObject("Main Camera");
                cameraObject.transform.position = new Vector3(0f, 0f, -10f);
                return cameraObject.AddComponent<Camera>();
            }
        }

        private float PixelsPerUnit
        {
            get { return Screen.height / (2f * m_OrthographicSize); }
        }

        /// <summary>
        /// Screen pixels (origin bottom left) to world: the screen's centre is the camera's
        /// position; z is the distance in front of the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            return new Vector3(eye.x + (position.x - Screen.width / 2f) / PixelsPerUnit,
                eye.y + (position.y - Screen.height / 2f) / PixelsPerUnit,
                eye.z + position.z);
        }

        /// <summary>
        /// The inverse of ScreenToWorldPoint.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            return new Vector3(Screen.width / 2f + (position.x - eye.x) * PixelsPerUnit,
                Screen.height / 2f + (position.y - eye.y) * PixelsPerUnit,
                position.z - eye.z);
        }
    }

    /// <summary>
    /// An image asset; no renderer draws it.
    /// </summary>
    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        private string m_SortingLayerName = "Default";

        public string sortingLayerName
        {
            get { return m_SortingLayerName; }
            set { m_SortingLayerName = value; }
        }
    }

    /// <summary>
    /// Records the parameters set on it; a trigger is a bool parameter set to true.
    /// </summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            m_Bools[name] = value;
        }

        public void SetTrigger(string name)
        {
            m_Bools[name] = true;
        }
    }

    public class Texture2D : Object
    {
        private readonly int m_Width;
        private readonly int m_Height;

        public Texture2D(int width, int height)
        {
            m_Width = width;
            m_Height = height;
        }

        public int width
        {
            get { return m_Width; }
        }

        public int height
        {
            get { return m_Height; }
        }

        /// <summary>
        /// A texture of the size a PNG or JPEG file gives in its header; other data gives the
        /// 8 x 8 texture Unity returns for what it cannot decode.
        /// </summary>
        internal static Texture2D FromImageBytes(byte[] data)
        {
            if (data != null && data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
            {
                return new Texture2D(BigEndian(data, 16, 4), BigEndian(data, 20, 4));
            }
            if (data != null && data.Length >= 4 && data[0] == 0xFF && data[1] == 0xD8)
            {
                int at = 2;
                while (at + 9 < data.Length && data[at] == 0xFF)
                {
                    byte marker = data[at + 1];
                    bool startOfFrame = marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC;
                    if (startOfFrame)
                    {
                        return new Texture2D(BigEndian(data, at + 7, 2), BigEndian(data, at + 5, 2));
                    }
                    at += 2 + BigEndian(data, at + 2, 2);
                }
            }
            return new Texture2D(8, 8);
        }

        private static int BigEndian(byte[] data, int offset, int count)
        {
            int value = 0;
            for (int i = 0; i < count; i++)
            {
                value = (value << 8) | data[offset + i];
            }
            return value;
        }
    }
}
