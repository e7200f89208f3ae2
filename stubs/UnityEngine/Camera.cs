// Stand-in for Unity's Camera: its settings; nothing is rendered. Not Unity's code; see README.md.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public float farClipPlane = 1000;

        public float far
        {
            get { return farClipPlane; }
            set { farClipPlane = value; }
        }

        /// <summary>The first running camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                    if (go.camera != null)
                        return go.camera;
                return null;
            }
        }

        public static Camera mainCamera
        {
            get { return main; }
        }
    }
}
