// Stand-in for Unity's engine (UnityEngine): the device (Screen, Input), the Camera and GUI, all set by the host.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 640;
        public static int height { get; set; } = 1136;
    }

    public static class Input
    {
        public static Vector3 mousePosition { get; set; }
        public static Vector3 acceleration { get; set; }
    }

    public class Camera : Behaviour
    {
        // The part of the screen the camera draws to, as fractions of its width and height.
        public Rect rect = new Rect(0f, 0f, 1f, 1f);

        // The first enabled camera on an active object tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Scene.objects)
                {
                    Camera camera = go.GetComponent<Camera>();
                    if (!go.destroyed && go.tag == "MainCamera" && go.activeInHierarchy && camera != null && camera.enabled)
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        // Screen pixels to world units of NGUI's camera: the screen's height spans 2 units, 0 at the centre of the camera's rect.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float centreX = (rect.x + rect.width / 2f) * Screen.width;
            float centreY = (rect.y + rect.height / 2f) * Screen.height;
            float unit = 2f / Screen.height;
            return new Vector3((position.x - centreX) * unit, (position.y - centreY) * unit, position.z);
        }
    }

    public static class GUI
    {
        // Nothing is drawn; the text comes back unchanged.
        public static string TextField(Rect position, string text)
        {
            return text;
        }
    }
}
