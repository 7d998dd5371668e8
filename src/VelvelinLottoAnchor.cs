/// <summary>
/// Animates a lotto plate: Wait starts or stops a coroutine that keeps jiggling the plate at random
/// intervals, Flip tweens it to one of two orientations, and the prize index is passed through to
/// CwwLottoPrize.
/// </summary>
public class VelvelinLottoAnchor : UnityEngine.MonoBehaviour
{
	
	public UnityEngine.GameObject lottoPlate;
	
	public UnityEngine.GameObject[] lottoReward;
	public CwwLottoPrize prize;
	
	public bool waiting;
	public bool isShowing;
	public VelvelinLottoAnchor()
	{
	}

	private void Awake()
	{
	}

	private void Start()
	{
		isShowing = false;
		waiting = false;
	}

	public void Wait(bool waiting)
	{
		this.waiting = waiting;
		// Stopping first keeps repeated calls from running two shake loops at once; stopping by
		// name matches this coroutine because it is also started by name.
		StopCoroutine("WaitForClick");
		if (waiting)
		{
			StartCoroutine("WaitForClick");
		}
	}

	private System.Collections.IEnumerator WaitForClick()
	{
		while (waiting)
		{
			iTween.ShakeRotation(lottoPlate, new UnityEngine.Vector3(0f, 5f, 0f), 0.3f);
			// Each cycle waits 0.4 to 0.6 s: the 0.3 s shake plus a random 0.1 to 0.3 s.
			yield return new UnityEngine.WaitForSeconds(0.3f + UnityEngine.Random.Range(0.1f, 0.3f));
		}
	}

	public void Flip(bool isShowing)
	{
		this.isShowing = isShowing;
		if (isShowing)
		{
			iTween.RotateTo(lottoPlate, new UnityEngine.Vector3(90f, 0f, 0f), 0.5f);
		}
		else
		{
			// Flipping back also clears waiting, so the shake loop ends after its current wait.
			waiting = false;
			iTween.RotateTo(lottoPlate, new UnityEngine.Vector3(90f, -180f, 0f), 0.5f);
		}
	}

	public void ResetRotation()
	{
		// Snaps to the rotation that Flip(false) tweens to, without animation.
		lottoPlate.transform.rotation = UnityEngine.Quaternion.Euler(90f, -180f, 0f);
	}

	public int GetPrize()
	{
		return prize.prize;
	}

	public void SetPrize(int i)
	{
		prize.SetPrize(i);
	}
}
