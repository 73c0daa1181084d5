/*
 * Reads and changes the player's coin, tap coin, time coin, diamond and skill data. All of it is
 * stored in the row with primary key 1 of the point table, reached through DBController. Every
 * change reads the row afresh, adjusts one field and writes it back with the matching table
 * update, so nothing is cached here. A single instance is kept across scene loads and handed out
 * by GetInstance.
 */
using UnityEngine;

/// <summary>
/// ポイント管理コントローラー
/// </summary>
public class PointController : MonoBehaviour 
{
	/// <summary>
	/// Null until the first Awake runs, so GetInstance returns null before that.
	/// </summary>
	private static PointController instance = null;

	public static PointController GetInstance() {
		return instance;
	}

	/// <summary>
	/// The first instance becomes the shared one; any later copy destroys its own GameObject.
	/// </summary>
	void Awake() {
		if (instance == null) {
			instance = this;
		} else if (instance != this) {
			Destroy (gameObject); 
		}				
		DontDestroyOnLoad (gameObject);
	}

	/// <summary>
	/// Subtracts the amount as given and writes only the coin field through UpdateCoin.
	/// </summary>
	public void DecreaseCoin(double coin){
		PointData pointData = DBController.GetInstance().pointTable.SelectFromPrimaryKey(1);
		pointData.coin  -= coin;
		DBController.GetInstance().pointTable.UpdateCoin(pointData);
	}
	
	public void DecreaseDiamond(long diamond){
		PointData pointData = DBController.GetInstance().pointTable.SelectFromPrimaryKey(1);
		pointData.diamond  -= diamond;
		DBController.GetInstance().pointTable.UpdateDiamond(pointData);
	}

	public void IncreaseCoin(double coin){
		PointData pointData = DBController.GetInstance().pointTable.SelectFromPrimaryKey(1);
		pointData.coin  += coin;
		DBController.GetInstance().pointTable.UpdateCoin(pointData);
	}

	/// <summary>
	/// Replaces the stored tap coin value instead of adding to it.
	/// </summary>
	public void UpdateTapCoin(double coin){
		PointData pointData = DBController.GetInstance().pointTable.SelectFromPrimaryKey(1);
		pointData.tapCoin  = coin;
		DBController.GetInstance().pointTable.UpdateTapCoin(pointData);
	}

	public void IncreaseTimeCoin(double coin){
		PointData pointData = DBController.GetInstance().pointTable.SelectFromPrimaryKey(1);
		pointData.timeCoin  += coin;
		DBController.GetInstance().pointTable.UpdateTimeCoin(pointData);
	}

	public void IncreaseDiamond(long diamond){
		PointData pointData = DBController.GetInstance().pointTable.SelectFromPrimaryKey(1);
		pointData.diamond  += diamond;
		DBController.GetInstance().pointTable.UpdateDiamond(pointData);
	}

	public void IncreaseSkillLevel(string type){
		PointData pointData = DBController.GetInstance().pointTable.SelectFromPrimaryKey(1);
		// The skill column holds JSON in the {"skill":[...]} shape that parses into UserSkill.
		Skills[] skills = JsonUtility.FromJson<UserSkill>(pointData.skill).skill;
		// Every entry whose code matches is raised. An unknown type raises nothing, yet the JSON
		// is still rebuilt and saved.
		for (int i=0;i < skills.Length;i++){
			if(skills[i].code == type){
				skills[i].level ++;
			}
		}
		// Rebuilds the same wrapper that FromJson reads by joining each skill's ToJson text with
		// commas, so two skills a and b give {"skill":[a,b]}.
		string json = "{\"skill\":[";
		for (int i=0;i < skills.Length;i++){
			Skills skill = skills[i];
			string jsonSkill = JsonUtility.ToJson(skill);
			json += jsonSkill;
			if(i+1 < skills.Length){
				json += ",";
			}
		}
		json += "]}";
		pointData.skill = json;
		DBController.GetInstance().pointTable.UpdateSkill(pointData);
	}

	public double GetCoin(){
		PointData pointData = DBController.GetInstance().pointTable.SelectFromPrimaryKey(1);
		return pointData.coin;
	}

	public double GetTapCoin(){
		PointData pointData = DBController.GetInstance().pointTable.SelectFromPrimaryKey(1);
		return pointData.tapCoin;
	}

	public double GetTimeCoin(){
		PointData pointData = DBController.GetInstance().pointTable.SelectFromPrimaryKey(1);
		return pointData.timeCoin;
	}

	public long GetDiamond(){
		PointData pointData = DBController.GetInstance().pointTable.SelectFromPrimaryKey(1);
		return pointData.diamond;
	}

	public long GetSkillLevel(string type){
		PointData pointData = DBController.GetInstance().pointTable.SelectFromPrimaryKey(1);
		Skills[] skills = JsonUtility.FromJson<UserSkill>(pointData.skill).skill;
		for (int i=0;i < skills.Length;i++){
			if(skills[i].code == type){
				return skills[i].level;
			}
		}
		// A type not found among the stored skills reports level 1.
		return 1;
	}
}
