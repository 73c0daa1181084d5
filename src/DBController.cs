/*
 * Keeps one long-lived controller that starts the Database. When the OnDatabaseInit callback runs,
 * it stores the four table objects and seeds any missing row with id 1 in the point, time and user
 * tables. Other scripts reach the tables through GetInstance and can poll IsCompleteDatabaseInit,
 * which turns true inside that callback.
 */
using UnityEngine;

public class DBController : MonoBehaviour, DatabaseListener
{
	static DBController instance = null;

	public Database db;
	public AreaTable areaTable;
	public PointTable pointTable;
	public TimeTable timeTable;
	public UserTable userTable;

	private bool IsCompleteInit = false;
	
	public static DBController GetInstance() {
		return instance;
	}

	void Awake()
	{
		if (instance == null) {
			instance = this;
		} else if (instance != this) {
			Destroy(gameObject);    
			return;
		}
		
		DontDestroyOnLoad(gameObject);

		Database.Init(this, this);
	}

	public void OnDatabaseInit() {
		Database db = Database.Instance;
		IsCompleteInit = true;
		
		this.areaTable = db.GetAreaTable();
		this.pointTable = db.GetPointTable();
		this.timeTable = db.GetTimeTable();
		this.userTable = db.GetUserTable();
		
		MasterDataRepository masterDataRepositoryInstance = MasterDataRepository.GetInstance();
		PointData pointData = this.pointTable.SelectFromPrimaryKey(1);

		// A missing point row means a fresh save: it starts with 200000 coin, 50 diamond, tapCoin
		// from the mayor skill's first level, and every skill at level 1.
		if (pointData == null) {
			float tapCoin = masterDataRepositoryInstance.GetSkill("mayor").levels[0].coin;

			pointData = new PointData();
			pointData.id = 1;
            pointData.coin = 200000;
            pointData.tapCoin = tapCoin;
            pointData.timeCoin = 0;
			pointData.diamond = 50;

			Skill[] skills = masterDataRepositoryInstance.GetSkillList();
			// The skill JSON is concatenated by hand, with commas only between entries: two skills
			// give {"skill":[entry,entry]} and none give {"skill":[]}. This is the shape read back
			// with JsonUtility.FromJson<UserSkill>.
			string skill = "{\"skill\":[";
			for (var i = 0; i < skills.Length; i++) {
				Skill masterSkill = skills[i];
				skill += JsonUtility.ToJson(new Skills{ code = masterSkill.id, level = 1 });

				if (i + 1 < skills.Length) {
					skill += ",";
				}
			}
			skill += "]}";

			pointData.skill = skill;

			this.pointTable.Insert(pointData);
		}

		TimeData timeData = this.timeTable.SelectFromPrimaryKey(1);

		if (timeData == null) {
			timeData = new TimeData();
			timeData.id = 1;
			timeData.youtuber = 0;
			timeData.millionaire = 0;
			timeData.entertainer = 0;
			timeData.reset = 0;
			// Only lastUpdate gets a real value; lastLogin and the shop times keep their default
			// of 0.
			timeData.lastUpdate = TimeUtil.GetUnixTime(System.DateTime.Now);

			this.timeTable.Insert(timeData);
		}

		UserData userData = this.userTable.SelectFromPrimaryKey(1);

		if (userData == null) {
			userData = new UserData();
			userData.id = 1;
			userData.login = 0;
			userData.town = string.Empty;

			this.userTable.Insert(userData);
		}
	}

	public bool IsCompleteDatabaseInit() {
		return this.IsCompleteInit;
	}
}
