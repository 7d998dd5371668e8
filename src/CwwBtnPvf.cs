/// <summary>
/// Button whose Activate does nothing; Shake sets a 0.5 s delay and shakes its scale for 0.33 s,
/// ignoring time scale.
/// </summary>
public class CwwBtnPvf : CwwButton
{
	public CwwBtnPvf()
	{
	}

	public override void Activate()
	{
	}

	public override void Shake()
	{
		SetDelay(0.5f);
		iTween.ShakeScale(gameObject, iTween.Hash("time", 0.33f, "amount", new UnityEngine.Vector3(0.2f, 0.2f, 0.2f), "ignoretimescale", true));
	}
}
