/*
 * Endlessly grows this object to five times its starting scale and back again. The loop isn't
 * started while its UniqueIdentifier reports deserializing.
 */
using System.Collections;
using UnityEngine;
    
public class ScaleObject : MonoBehaviour 
{
	private void Start()
	{
		if (!GetComponent<UniqueIdentifier>().IsDeserializing) this.StartExtendedCoroutine(ScaleMe());
	}
	
	private IEnumerator ScaleMe()
	{
		var scale = this.transform.localScale;
		var newScale = scale * 5f;
		
		while (true)
		{
			// increasment
			var t = 0f;
			while (t < 1f)
			{
				this.transform.localScale = Vector3.Lerp(scale, newScale, t);
				// Dividing by 3 makes each half take about three seconds.
				t += (Time.deltaTime / 3);
				
				yield return null;
			}
			
			// decreasment
			t = 0f;
			while (t < 1f)
			{
				this.transform.localScale = Vector3.Lerp(newScale, scale, t);
				t += (Time.deltaTime / 3);
				
				yield return null;
			}
		}
	}
}
