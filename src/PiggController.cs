/*
 * Walks a character along road tiles in steps of about 0.032 seconds. Each step moves it 0.01 ×
 * speed tiles in its current direction if the tile ahead is a road; otherwise it stays put and
 * picks a new random direction. Road tiles are collected once at Start. All characters share one
 * static stop flag, toggled by MoveStop and MoveStart.
 */
using UnityEngine;

public class PiggController : MonoBehaviour {

	/// <summary>
	/// 0 moves toward -x, 1 toward -y, 2 toward +x, 3 toward +y.
	/// </summary>
	[SerializeField]private int direction = 0;	
	[SerializeField]private int speed = 0;		
	private GameObject[] roads;
	private float time;
	private static bool isStop = false;
	
	// Use this for initialization
	void Start () {
		roads = GameObject.FindGameObjectsWithTag ("Road");
	}
	
	// Update is called once per frame
	void Update () {
		if (isStop) {
			return;
		}
		time += Time.deltaTime;
		// Movement happens in fixed steps, so speed is measured per step rather than per second.
		if (time < 0.032f) {
			return;
		}
		time = 0f;

		Vector3 objPos = this.gameObject.GetComponent<IsoTools.IsoObject> ().position;
		// Positions are treated as non-positive, and x and y become the tile nearer zero, e.g.
		// -2.5 gives -2. For directions 0 and 1 the tile beyond is checked, so at -2.0 moving
		// toward -x the road must be at -3.
		float x = Mathf.Floor (Mathf.Abs (objPos.x)) * -1;
		float y = Mathf.Floor (Mathf.Abs (objPos.y)) * -1;
		float moveAmountX = 0;
		float moveAmountY = 0;
		switch (direction) {
		case 0:
			x--;
			moveAmountX = -0.01f*speed;
			break;
		case 1:
			y--;
			moveAmountY = -0.01f*speed;
			break;
		case 2:
			moveAmountX = 0.01f*speed;
			break;
		case 3:
			moveAmountY = 0.01f*speed;
			break;
		}

		// The sign of the x scale mirrors the character so it faces its direction.
		if (direction == 0 || direction == 3) {
			this.gameObject.GetComponentInChildren<Transform> ().localScale = new Vector3 (2, 2, 1);
		} else if (direction == 1 || direction == 2) {
			this.gameObject.GetComponentInChildren<Transform> ().localScale = new Vector3 (-2, 2, 1);
		}
		
		for (int i = 0; i < roads.Length; i++) {
			Vector3 roadsPos = roads [i].GetComponent<IsoTools.IsoObject> ().position;
			if (roadsPos.x == x && roadsPos.y == y) {
				// Rounding to three decimals keeps whole-tile positions exact, so the % 1 test
				// below can detect arrival on a tile. For example, -2.0 with speed 5 in direction
				// 0 becomes -2.05.
				float resultPosX = Mathf.Round (Mathf.Abs (objPos.x + moveAmountX) * 1000) / 1000;
				float resultPosY =  Mathf.Round (Mathf.Abs (objPos.y + moveAmountY) * 1000) / 1000;
				this.gameObject.GetComponent<IsoTools.IsoObject> ().position = new Vector3 (-resultPosX, -resultPosY, 0);
				// Turns randomly only at junctions with more than two neighbouring roads. The pick
				// may be a blocked direction, which the next step replaces with another random
				// one.
				if (resultPosX % 1 ==0 && resultPosY % 1 == 0 && GetMovableDirectionCount () > 2) {
					direction = Random.Range (0, 4);
				}
				
				return;
			}
		}
		// No road lies ahead, so the character stays in place this step and tries a new random
		// direction.
		direction = Random.Range (0, 4);
	}
	
	/// <summary>
	/// Counts road tiles at the four neighbours of the exact current position, so it is only
	/// meaningful on whole coordinates; two roads on one tile count twice.
	/// </summary>
	private int GetMovableDirectionCount(){
		int count = 0;
		Vector3 objPos = this.gameObject.GetComponent<IsoTools.IsoObject> ().position;
		
		for (int i = 0; i < roads.Length; i++) {
			Vector3 roadsPos = roads [i].GetComponent<IsoTools.IsoObject> ().position;
			if (roadsPos.x == objPos.x - 1 && roadsPos.y == objPos.y) {
				count++;
			}
			if (roadsPos.x == objPos.x && roadsPos.y == objPos.y-1) {
				count++;
			}
			if (roadsPos.x == objPos.x+1 && roadsPos.y == objPos.y) {
				count++;
			}
			if (roadsPos.x == objPos.x && roadsPos.y == objPos.y+1) {
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// 移動停止
	/// </summary>
	public static void MoveStop(){
		isStop = true;
	}

	/// <summary>
	/// 移動開始
	/// </summary>
	public static void MoveStart(){
		isStop = false;
	}
}
