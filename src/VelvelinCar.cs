/*
 * Holds one car's joints, animations, effect anchors, mesh parts, materials and stats. Awake
 * caches components, and Start records the shadow's base scale, which UpdateShadow later grows
 * with the joint's height. SetShader swaps the material on every mesh part.
 */
using UnityEngine;

public class VelvelinCar : UniCache
{
	public bool isBot;
	public GameObject _striker;
	public Animation _carAnim;
	public string _anim;

	public GameObject _shadow;
	public GameObject _joint;
	public GameObject _sharedJoint;
	public GameObject _jointBot;
    public GameObject _jointCar;
    public Animation _botAnim;

    public Transform _fxHitCoinPos;
    public Transform _fxStrikerPos;


    public GameObject _fxBumper;

    public GameObject _fxBuffalo;



    public GameObject[] _mesh;
    private Vector3 _scale;

    public GameObject _wheel;

    public Material _normalShader;
    public Material _wheelShader;
    public Material _invisibleShader;

    public float _accel;
    public float _maxSpeed;
    public float _mileage;
    public float _ctrl;

    public int[] _botMeshIndex;
    public int[] _carMeshIndex;
    public int[] _wheelMeshIndex;

	void Awake(){
        Cache();
	}

 
    protected void Start()
    {
        _anim = "Idle";
        // The base scale must be captured before UpdateShadow runs, because its target is built
        // from this value.
        _scale = _shadow.transform.localScale;
    }


   public void UpdateShadow(){
       // The target adds a quarter of the joint's height on each axis, so a height of 2 adds 0.5.
       // The lerp factor 100*deltaTime reaches 1 at deltaTime 0.01, so at typical frame rates the
       // shadow snaps straight to the target.
       _shadow.transform.localScale = Vector3.Lerp(_shadow.transform.localScale,
           _scale + new Vector3(_joint.transform.position.y / 4,
           _joint.transform.position.y / 4,
           _joint.transform.position.y / 4),
           100*Time.deltaTime);
   }


   public void SetShader(int a)
    {
        // 0 applies the normal material and 1 the invisible one; any other value leaves materials
        // unchanged.
        switch (a)
        {
            case 0:
                foreach (GameObject obj in _mesh)
                {
                    obj.renderer.material = _normalShader;
                }
                break;
            case 1:
                foreach (GameObject obj in _mesh)
                {
                    obj.renderer.material = _invisibleShader;
                }
                break;
        }
    }
	
}
