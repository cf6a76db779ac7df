// Stand-in for EasyTouch (HedgehogTeam.EasyTouch), written for this project: its static touch and
// drag events, raised by host/ with points in world units. The picked object is the one whose
// enabled collider, on an active object, holds the point, the nearest to the camera first.
using System.Linq;
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        public GameObject pickObject;
        public Vector2 position;
        /// <summary>
        /// The stored point is returned with the given z and no camera conversion, since points
        /// here already arrive in world units; in EasyTouch the gesture position is in screen
        /// pixels and this method converts it to the world through the camera.
        /// </summary>
        public Vector3 GetTouchToWordlPoint(float z) => new Vector3(position.x, position.y, z);
    }

    public class EasyTouch
    {
        public delegate void TouchStartHandler(Gesture gesture);
        public delegate void DragStartHandler(Gesture gesture);
        public delegate void DragHandler(Gesture gesture);
        public delegate void DragEndHandler(Gesture gesture);

        public static event TouchStartHandler On_TouchStart;
        public static event DragStartHandler On_DragStart;
        public static event DragHandler On_Drag;
        public static event DragEndHandler On_DragEnd;

        static GameObject dragged;
        static Vector2 last;

        public static GameObject Pick(Vector2 point) => Engine.Objects
            .Where(g => g.activeInHierarchy)
            .SelectMany(g => g.GetComponents<Collider2D>())
            .Where(c => c.enabled && c.Contains(point))
            .OrderBy(c => c.transform.position.z)
            .Select(c => c.gameObject).FirstOrDefault();

        public static void Touch(Vector2 point) => On_TouchStart?.Invoke(new Gesture { pickObject = Pick(point), position = point });

        public static void BeginDrag(Vector2 point)
        {
            dragged = Pick(point);
            last = point;
            var gesture = new Gesture { pickObject = dragged, position = point };
            On_TouchStart?.Invoke(gesture);
            On_DragStart?.Invoke(gesture);
        }

        public static void DragTo(Vector2 point)
        {
            last = point;
            On_Drag?.Invoke(new Gesture { pickObject = dragged, position = point });
        }

        public static void EndDrag()
        {
            On_DragEnd?.Invoke(new Gesture { pickObject = dragged, position = last });
            dragged = null;
        }

        internal static void Reset()
        {
            On_TouchStart = null;
            On_DragStart = null;
            On_Drag = null;
            On_DragEnd = null;
            dragged = null;
        }
    }
}
