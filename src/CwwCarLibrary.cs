/// <summary>
/// Only holds an inspector-assigned array of car GameObjects.
/// </summary>
public class CwwCarLibrary : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject[] car;
	public CwwCarLibrary()
	{
	}
}
