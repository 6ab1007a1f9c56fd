using UnityEngine;

namespace BrataRen.MergeKingdom.Controllers
{
    /// <summary>
    /// Holds the camera controller in use for the kingdom view.
    /// </summary>
    public class CameraContainerController
    {
        public CameraController activeController = new CameraController();
    }

    /// <summary>
    /// Points the main camera: its position (in the view plane, keeping its depth) and its zoom
    /// (the orthographic size). Moves happen at once: nothing here is drawn in between.
    /// </summary>
    public class CameraController
    {
        public Vector3 LookAtPosition
        {
            get { return Camera.main.transform.position; }
            set { LerpCameraToPosition(value); }
        }

        public void LerpCameraToPosition(Vector2 position)
        {
            Transform cameraTransform = Camera.main.transform;
            cameraTransform.position = new Vector3(position.x, position.y, cameraTransform.position.z);
        }

        public void LerpZoom(float zoom, float time)
        {
            if (zoom > 0f)
            {
                Camera.main.orthographicSize = zoom;
            }
        }
    }
}
