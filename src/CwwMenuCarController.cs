/*
 * Lays out the menu's cars on preset slot transforms, tweening the selected car and its neighbours
 * into slots around it, and keeps CoreSetting.curCar in step with the selection. The private index
 * sel points into carList and wraps around the list ends; FindCarFromCarId resets it from a car
 * id. SetPos and SlideLeft visit neighbours by overwriting sel before each UpdatePos call, so they
 * restore it before UpdateCurCar. state chooses how many neighbours SetPos places.
 */
using System;
using System.Collections.Generic;
using CwwLib;
public class CwwMenuCarController : UnityEngine.MonoBehaviour
{
	public int maxCar;
	
	private int carCount = CoreSetting._carNo;
	
	public List<CwwCarObject> carList;
	
	public UnityEngine.GameObject[] carPos;
	public UnityEngine.GameObject holder;
	
	/// <summary>
	/// Slot index of the selected car, kept by SetPos so RePos can lay the cars out again.
	/// </summary>
	private int pos;
	
	/// <summary>
	/// Index into carList, not a car id.
	/// </summary>
	private int sel;
	
	private int pos0;
	
	private LogGuy Log;
	
	/// <summary>
	/// Layout mode read by SetPos: 0 places one neighbour on each side, 1 and 2 place two.
	/// </summary>
	private int state;
	public CwwMenuCarController()
	{
	}

	public void ReposAll()
	{
		FindCarFromCarId(CoreSetting.curCar);
	}

	public void HideAll()
	{
	}

	public void Show(int carId)
	{
		FindCarFromCarId(carId);
	}

	private void Start()
	{
		sel = 0;
		FindCarFromCarId(CoreSetting.curCar);
		Log = UnityEngine.GameObject.Find("+LogGuy").GetComponent<LogGuy>();
	}

	private void OnEnable()
	{
		FindCarFromCarId(CoreSetting.curCar);
	}
	// Pinpoint current car
	public void FindCarFromCarId(int id)
	{
		for (int i = 0; i < carList.Count; i++)
		{
			if (carList[i].carId == id)
			{
				sel = i;
			}
		}
	}

	public void SetState(int i)
	{
		state = i;
	}

	public void RePos()
	{
		SetPos(pos);
	}

	/// <summary>
	/// Steps the selection back, wrapping from 0 to CoreSetting._carNo - 1, and publishes the new
	/// car id without moving any car.
	/// </summary>
	public void DragLeft()
	{
		sel--;
		if (sel < 0)
		{
			sel = CoreSetting._carNo - 1;
		}
		UpdateCurCar(sel);
	}

	public void DragRight()
	{
		sel++;
		// Example with _carNo 5: sel 4 becomes 5, then 0.
		sel %= CoreSetting._carNo;
		UpdateCurCar(sel);
	}

	/// <summary>
	/// Tweens the selected car into slot i and its neighbours into fixed slots, then restores sel
	/// and updates curCar. Example in state 1 with 5 cars and sel 0: car 0 goes to slot i, 1 to 6,
	/// 2 to 7, 4 to 8, 3 to 9.
	/// </summary>
	public void SetPos(int i)
	{
		int current;
		pos = i;
		if (state == 0)
		{
			current = sel;
			UpdatePos(pos);
			sel = current + 1;
			// Wraps past the end, so with 5 cars index 5 becomes 0.
			if (sel >= carList.Count)
			{
				sel -= carList.Count;
			}
			UpdatePos(7);
			sel = current - 1;
			if (sel < 0)
			{
				sel += carList.Count;
			}
			UpdatePos(9);
			sel = current;
			UpdateCurCar(current);
		}
		else if (state == 1)
		{
			HideAll();
			current = sel;
			UpdatePos(pos);
			sel = current + 1;
			if (sel >= carList.Count)
			{
				sel -= carList.Count;
			}
			UpdatePos(6);
			sel = current + 2;
			if (sel >= carList.Count)
			{
				sel -= carList.Count;
			}
			UpdatePos(7);
			sel = current - 1;
			if (sel < 0)
			{
				sel += carList.Count;
			}
			UpdatePos(8);
			sel = current - 2;
			if (sel < 0)
			{
				sel += carList.Count;
			}
			UpdatePos(9);
			sel = current;
			UpdateCurCar(current);
		}
		else if (state == 2)
		{
			current = sel;
			UpdatePos(pos);
			sel = current + 1;
			if (sel >= carList.Count)
			{
				sel -= carList.Count;
			}
			UpdatePos(6);
			sel = current + 2;
			if (sel >= carList.Count)
			{
				sel -= carList.Count;
			}
			// In state 2 the two outer neighbours jump straight to their slots, so their tweens
			// only change rotation and scale.
			pos0 = 7;
			carList[sel].go.transform.position = carPos[pos0].transform.position;
			UpdatePos(7);
			sel = current - 1;
			if (sel < 0)
			{
				sel += carList.Count;
			}
			UpdatePos(8);
			sel = current - 2;
			if (sel < 0)
			{
				sel += carList.Count;
			}
			pos0 = 9;
			carList[sel].go.transform.position = carPos[pos0].transform.position;
			UpdatePos(9);
			sel = current;
			UpdateCurCar(current);
		}
	}

	/// <summary>
	/// Shifts the row by one and selects the next car, after first re-reading sel from curCar.
	/// Example with 5 cars and curCar at index 3: car 3 goes to slot 8, 4 to 2, 0 to 6, 2 to 9, 1
	/// to 7, then sel becomes 4.
	/// </summary>
	public void SlideLeft()
	{
		FindCarFromCarId(CoreSetting.curCar);
		int current = sel;
		UpdatePos(8);
		sel = current + 1;
		if (sel >= carList.Count)
		{
			sel -= carList.Count;
		}
		UpdatePos(2);
		sel = current + 2;
		if (sel >= carList.Count)
		{
			sel -= carList.Count;
		}
		UpdatePos(6);
		sel = current - 1;
		if (sel < 0)
		{
			sel += carList.Count;
		}
		UpdatePos(9);
		sel = current - 2;
		if (sel < 0)
		{
			sel += carList.Count;
		}
		UpdatePos(7);
		current++;
		if (current >= carList.Count)
		{
			current -= carList.Count;
		}
		sel = current;
		UpdateCurCar(current);
	}

	/// <summary>
	/// Starts one-second move, rotate and scale tweens of carList[sel] toward carPos[pos]; the
	/// parameter shadows the field pos, which stays unchanged.
	/// </summary>
	private void UpdatePos(int pos)
	{
		pos0 = pos;
		iTween.MoveTo(carList[sel].go, carPos[pos0].transform.position, 1f);
		iTween.RotateTo(carList[sel].go, carPos[pos0].transform.rotation.eulerAngles, 1f);
		iTween.ScaleTo(carList[sel].go, carPos[pos0].transform.localScale, 1f);
	}

	/// <summary>
	/// The parameter shadows the field sel; this only writes the car id at that index to
	/// CoreSetting.curCar and returns it.
	/// </summary>
	public int UpdateCurCar(int sel)
	{
		CoreSetting.curCar = carList[sel].carId;
		return CoreSetting.curCar;
	}
	// Get selected
	public int GetSel()
	{
		int result = 0;
		for (int i = 0; i < carList.Count; i++)
		{
			if (carList[i].carId == CoreSetting.curCar)
			{
				result = i;
			}
		}
		return result;
	}
	// Nav
	public void SetAlone(int carId)
	{
		bool found = false;
		while (!found)
		{
			if (CoreSetting.curCar != carId)
			{
				DragLeftMod();
			}
			else
			{
				found = true;
			}
		}
	}

	/// <summary>
	/// Like DragLeft, but also lays the cars out with the selection in slot 2 and logs the car id;
	/// Log is only set in Start.
	/// </summary>
	public void DragLeftMod()
	{
		sel--;
		if (sel < 0)
		{
			sel = CoreSetting._carNo - 1;
		}
		UpdateCurCar(sel);
		SetPos(2);
		Log.Push("CurCar : " + CoreSetting.curCar);
	}
}
