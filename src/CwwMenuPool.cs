/// <summary>
/// Inspector container of menu object references: home and shared sets, friend, world and mission
/// button arrays, single buttons, and item and item-box arrays; it has no behaviour.
/// </summary>
public class CwwMenuPool : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject[] _home;
	public UnityEngine.GameObject[] _btnFriend;
	public UnityEngine.GameObject[] _btnWorld;
	public UnityEngine.GameObject[] _btnMission;
	public UnityEngine.GameObject[] _shared;
	public UnityEngine.GameObject _btnPVF;
	public UnityEngine.GameObject _btnItem;
	public UnityEngine.GameObject _btnCar;
	public UnityEngine.GameObject _btnIden;
	public UnityEngine.GameObject _btnFriendsRoom;
	public UnityEngine.GameObject[] _item;
	public UnityEngine.GameObject[] _itemBox;
	public CwwMenuPool()
	{
	}
}
