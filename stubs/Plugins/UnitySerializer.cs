// Stands in for the Unity Serializer save plug-in (LevelSerializer.IsDeserializing,
// UniqueIdentifier, StartExtendedCoroutine). Nothing is ever being loaded from a save, and an
// extended coroutine is a plain coroutine.
using System.Collections;
using UnityEngine;

public static class LevelSerializer
{
	public static bool IsDeserializing
	{
		get { return false; }
	}
}

public class UniqueIdentifier : MonoBehaviour
{
	public bool IsDeserializing
	{
		get { return false; }
	}
}

public static class RadicalRoutineExtensions
{
	public static object StartExtendedCoroutine(this MonoBehaviour behaviour, IEnumerator enumerator)
	{
		return behaviour.StartCoroutine(enumerator);
	}

	// Runs on a script of the object, or on a runner added to it when it has none.
	public static object StartExtendedCoroutine(this GameObject go, IEnumerator enumerator)
	{
		MonoBehaviour behaviour = go.GetComponent<MonoBehaviour>() ?? go.AddComponent<CoroutineRunner>();
		return behaviour.StartCoroutine(enumerator);
	}

	class CoroutineRunner : MonoBehaviour
	{
	}
}
