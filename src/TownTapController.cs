/*
 * A tap on the town: the tap coin, multiplied while a tap skill runs, goes into coin, the tap
 * sound plays and the gain shows over the coin labels.
 */
using UnityEngine;

public class TownTapController : MonoBehaviour
{
	void OnMouseUpAsButton() {
		TimeController timeController = GameObject.Find("TimeManager").GetComponent<TimeController>();
		MainCanvasController mainCanvasController = GameObject.Find("UIManager").GetComponent<MainCanvasController>();

		double tapCoin = PointController.GetInstance().GetTapCoin() * timeController.GetSkillMagnification("tap");
		PointController.GetInstance().IncreaseCoin(tapCoin);
		AudioPlayer.GetInstance().Play(AudioPlayer.Effect.TapCoin);

		mainCanvasController.SetCoinText();
		mainCanvasController.SetAddCoinText(tapCoin);
	}
}
