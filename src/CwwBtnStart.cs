/// <summary>
/// Activating loads the ProtoPlay level asynchronously; Shake sets a 0.5 s delay and briefly shakes
/// the scale, ignoring time scale.
/// </summary>
public class CwwBtnStart : CwwButton
{
	public CwwBtnStart()
	{
	}

	public override void Activate()
	{
		UnityEngine.Application.LoadLevelAsync("ProtoPlay");
	}

	public override void Shake()
	{
		SetDelay(0.5f);
		iTween.ShakeScale(gameObject, iTween.Hash("time", 0.1f, "amount", new UnityEngine.Vector3(0.1f, 0.2f, 0.2f), "ignoretimescale", true));
	}
}
