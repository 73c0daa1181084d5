/*
 * An empty base tile: tapped while a building is being placed, it takes the pending building.
 */
using UnityEngine;

public class BaseTileController : MonoBehaviour
{
	void OnMouseUpAsButton() {
		// The place mode canvas is found only while it is shown.
		if (GameObject.Find("PlaceModeCanvas") == null) {
			return;
		}

		AreaController areaController = GameObject.Find("IsoWorld").GetComponent<AreaController>();
		areaController.MoveTemporaryPlace(GetComponent<IsoTools.IsoObject>().position, gameObject);
	}
}
