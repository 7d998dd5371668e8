/// <summary>
/// Button whose Shake sets a delay, shakes its scale by the inspector duration and amount, then
/// calls an optional callback.
/// </summary>
public class CwwBtn0 : CwwButton
{
	public float _shakeTime;
	public UnityEngine.Vector3 _shakeAmt;
	public System.Action onShake;
	public CwwBtn0()
	{
	}

	public override void Shake()
	{
		SetDelay(_shakeTime + 0.1f);
		iTween.ShakeScale(gameObject, iTween.Hash("time", _shakeTime, "amount", _shakeAmt, "ignoretimescale", true));
		if (onShake != null)
		{
			onShake();
		}
	}
}
