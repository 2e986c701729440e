// Stand-in for UnityEngine's MonoBehaviour: a script component with message methods and coroutines.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
		internal bool live;
		internal List<Coroutine> coroutines = new List<Coroutine>();

		internal override void AfterClone()
		{
			base.AfterClone();
			awoken = false;
			started = false;
			live = false;
			coroutines = new List<Coroutine>();
		}

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = EngineHost.FindMessage(GetType(), methodName);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return StartCoroutine((IEnumerator)m.Invoke(this, null));
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObjectField.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(this, routine);
			coroutines.Add(c);
			c.Step();
			return c;
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null) routine.Stop();
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray()) c.Stop();
		}
	}
}
