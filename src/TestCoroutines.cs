/*
 * Runs two endless counters. One goes through the extended coroutine starter every second and is
 * skipped during level deserialization. The other is started by name every ten seconds.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("Storage/Tests/Coroutines")]
public class TestCoroutines : MonoBehaviour
{
    private void Start()
    {
        if (!LevelSerializer.IsDeserializing)
        {
            gameObject.StartExtendedCoroutine(MyCoroutine());
        }

        // Starting by name lets StopCoroutine("Hello") end this loop later.
        StartCoroutine("Hello");
    }

    private IEnumerator Hello()
    {
        var a = 1000;

        // Loop forever.
        while (true)
        {
            a++;

            // Delay for 10 seconds.
            yield return StartCoroutine(WaitSeconds(10));
        }
    }

    private IEnumerator MyCoroutine()
    {
        var a = 0;

        // Loop forever.
        while (true)
        {
            a++;

            // Delay for 1 second.
            yield return WaitSeconds(1);
        }
    }

    private IEnumerator WaitSeconds(float time)
    {
        var t = 0f;

        // Adds frame time after each yielded frame, so the wait ends on the first frame where the
        // sum reaches the target.
        while (t < time)
        {
            yield return null;

            t += Time.deltaTime;
        }
    }
}
