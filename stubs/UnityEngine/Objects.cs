// Stand-in for the Unity engine's scene objects: Object, GameObject, Component, Transform,
// RectTransform, MonoBehaviour and the coroutine yield instructions. Messages are sent as Unity
// sends them (see Engine.cs); there is no renderer.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private string objectName = "";

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        /// <summary>
        /// Unity's test for a live object.
        /// </summary>
        public static implicit operator bool(Object exists)
        {
            // Only a null reference is false here, while Unity's operator also gives false for an
            // object that has been destroyed.
            return !ReferenceEquals(exists, null);
        }

        /// <summary>
        /// There is one scene here, so nothing is unloaded.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly List<GameObject> children = new List<GameObject>();
        internal GameObject parentObject;

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            // Every GameObject gets a RectTransform here, while a new GameObject in Unity gets a
            // plain Transform.
            transform = new RectTransform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; private set; }

        public Transform transform { get; private set; }

        public GameObject gameObject
        {
            get { return this; }
        }

        /// <summary>
        /// Active only if it and all its parents are.
        /// </summary>
        public bool activeInHierarchy
        {
            get { return activeSelf && (parentObject == null || parentObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (activeSelf != value)
            {
                activeSelf = value;
                Engine.Refresh(this);
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour)
            {
                Engine.behaviours.Add((MonoBehaviour)(object)component);
                Engine.Refresh(this);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T)
                {
                    return (T)(object)component;
                }
            }
            return default(T);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject == null ? "" : gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);

        public Transform parent
        {
            get { return gameObject.parentObject == null ? null : gameObject.parentObject.transform; }
        }

        /// <summary>
        /// World position: the parents' positions plus the local one (scale is not applied).
        /// </summary>
        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public void SetParent(Transform newParent)
        {
            if (gameObject.parentObject != null)
            {
                gameObject.parentObject.children.Remove(gameObject);
            }
            // localPosition is kept as it is, so the world position moves with the new parent,
            // while Unity's SetParent(parent) keeps the world position by default.
            gameObject.parentObject = newParent == null ? null : newParent.gameObject;
            if (newParent != null)
            {
                newParent.gameObject.children.Add(gameObject);
            }
            Engine.Refresh(gameObject);
        }
    }

    public class RectTransform : Transform
    {
        public enum Edge
        {
            Left = 0,
            Right = 1,
            Top = 2,
            Bottom = 3
        }

        public Vector2 sizeDelta;
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);

        /// <summary>
        /// The rectangle around the pivot; its size is sizeDelta.
        /// </summary>
        public Rect rect
        {
            get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); }
        }

        /// <summary>
        /// Anchors the rectangle to one edge of its parent, inset from it, with size along that
        /// edge's axis.
        /// </summary>
        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            bool far = edge == Edge.Right || edge == Edge.Top;
            float anchor = far ? 1f : 0f;
            if (edge == Edge.Left || edge == Edge.Right)
            {
                anchorMin.x = anchorMax.x = anchor;
                sizeDelta.x = size;
                // Unity puts this value in anchoredPosition, measured from the anchor on the
                // parent's edge, while here it becomes localPosition, which position adds to the
                // parent's origin; the left edge with inset 10, size 100 and pivot 0.5 gives x 60
                // from that origin, not from the edge.
                localPosition.x = far ? -inset - size * (1f - pivot.x) : inset + size * pivot.x;
            }
            else
            {
                anchorMin.y = anchorMax.y = anchor;
                sizeDelta.y = size;
                localPosition.y = far ? -inset - size * (1f - pivot.y) : inset + size * pivot.y;
            }
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool live;
        internal bool started;
        private bool enabledSelf = true;

        /// <summary>
        /// A disabled behaviour gets OnDisable and no Update; its coroutines go on, as in Unity.
        /// </summary>
        public bool enabled
        {
            get { return enabledSelf; }
            set
            {
                if (enabledSelf != value)
                {
                    enabledSelf = value;
                    Engine.Refresh(gameObject);
                }
            }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    /// <summary>
    /// A running coroutine; yielding it waits until it has finished.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object waitingFor;
        internal int frame;
        internal float resumeTime;
        internal bool done;
    }

    public class AsyncOperation : YieldInstruction
    {
    }
}
