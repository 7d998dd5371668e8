/// <summary>
/// Holds inspector references for a ranking row: shader, face texture, car material, their holders,
/// and on and off objects.
/// </summary>
public class CwwRankTab : UnityEngine.MonoBehaviour
{
	public UnityEngine.Shader _unlitShader;
	
	public UnityEngine.Texture2D _face;
	public UnityEngine.GameObject _faceHolder;
	
	public UnityEngine.Material _car;
	public UnityEngine.GameObject _carHolder;
	
	public UnityEngine.GameObject _on;
	public UnityEngine.GameObject _off;
	public CwwRankTab()
	{
	}

	private void Start()
	{
	}
}
