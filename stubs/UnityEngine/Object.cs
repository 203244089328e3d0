// Stand-in for the Unity engine's objects, components and behaviours (Unity can't run here).
// Only what the game's scripts call is here; Engine.cs drives it frame by frame.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return this == other as Object; }
		public override int GetHashCode() { return base.GetHashCode(); }

		// A game object goes with its children and scripts; destroying twice is harmless.
		public static void Destroy(Object obj)
		{
			if (obj is GameObject go) go.DestroyTree();
			else obj.destroyed = true;
		}

		public static Object Instantiate(Object original)
		{
			var copy = ((GameObject)original).CloneTree(null);
			if (!Engine.loading) copy.AwakeTree();
			return copy;
		}

		internal Object CloneObject() { return (Object)MemberwiseClone(); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal double wakeAt;
		internal bool stopped;

		// Runs the routine to its next yield; false when it has ended. As in Unity, an exception
		// is logged and ends only this routine.
		internal bool Step()
		{
			if (stopped || owner == null || !Engine.Guard(() => routine.MoveNext())) return false;
			wakeAt = Engine.Now + (routine.Current is WaitForSeconds wait ? wait.seconds : 0);
			return true;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var coroutine = new Coroutine { owner = this, routine = routine };
			if (coroutine.Step()) Engine.coroutines.Add(coroutine);
			return coroutine;
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine((IEnumerator)Engine.FindMethod(GetType(), methodName).Invoke(this, null));
		}

		public void StopAllCoroutines()
		{
			foreach (var c in Engine.coroutines.Where(c => ReferenceEquals(c.owner, this))) c.stopped = true;
		}

		// Calls the named message method if this script has one.
		internal void Call(string method, params object[] args)
		{
			var m = Engine.FindMethod(GetType(), method, args.Length);
			if (m != null) Engine.Invoke(m, this, args);
		}
	}
}
