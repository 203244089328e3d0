// Stand-in for Unity's GameObject and Transform: a tree of named objects holding components.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		public Transform transform { get; }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.objects.Add(this);
		}

		public Animation animation { get { return GetComponent<Animation>(); } }

		public bool activeInHierarchy
		{
			get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public static GameObject Find(string name)
		{
			return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}

		/// <summary>
		/// Only the flag is set. Unity also runs Awake when an object that never woke becomes
		/// active.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			if (!Engine.loading && activeInHierarchy) Engine.Awake(component);
			return component;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

		// This object first, then its active children, depth first.
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

		public T[] GetComponentsInChildren<T>()
		{
			return components.OfType<T>().Concat(transform.children.Where(c => c.gameObject.activeInHierarchy)
				.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
		}

		// Calls the named method on every script of this object that has one.
		public void SendMessage(string methodName, object value = null)
		{
			// A method name no script answers is silently ignored here. Unity reports an error by
			// default.
			foreach (var c in components.OfType<MonoBehaviour>().ToList())
			{
				var method = Engine.FindMethod(c.GetType(), methodName, 1) ?? Engine.FindMethod(c.GetType(), methodName, 0);
				if (method != null) Engine.Invoke(method, c, method.GetParameters().Length == 1 ? new[] { value } : null);
			}
		}

		internal void DestroyTree()
		{
			if (destroyed) return;
			foreach (var child in transform.children.ToList()) child.gameObject.DestroyTree();
			transform.parent = null;
			components.OfType<MonoBehaviour>().Where(m => m.awoken).ToList().ForEach(m => m.Call("OnDestroy"));
			destroyed = true;
			components.ForEach(c => c.destroyed = true);
			Engine.objects.Remove(this);
		}

		// Copies this object, its scripts and its children; the copy is a scene object.
		internal GameObject CloneTree(Transform parent)
		{
			var copy = new GameObject(name) { activeSelf = activeSelf };
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localScale = transform.localScale;
			foreach (var c in components)
			{
				var clone = (Component)c.CloneObject();
				clone.gameObject = copy;
				if (clone is MonoBehaviour mb) mb.awoken = mb.started = false;
				copy.components.Add(clone);
			}
			foreach (var child in transform.children) child.gameObject.CloneTree(copy.transform);
			return copy;
		}

		internal void AwakeTree()
		{
			if (!activeInHierarchy) return;
			components.ToList().ForEach(Engine.Awake);
			transform.children.ToList().ForEach(c => c.gameObject.AwakeTree());
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public Vector3 position
		{
			get
			{
				if (parent == null) return localPosition;
				var scale = parent.localScale;
				// Only parent offset and scale are applied; Unity also applies rotation.
				return parent.position + new Vector3(localPosition.x * scale.x, localPosition.y * scale.y, localPosition.z * scale.z);
			}
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public Transform Find(string name) { return children.FirstOrDefault(c => c.name == name); }
	}
}
