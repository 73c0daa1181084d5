/*
 * Loads the game once the local database reports it is ready. Start hands this object to
 * Database.Init as the listener, and OnDatabaseInit then caches the four tables. It rebuilds the
 * town from the saved current area, or, when none exists, from master area "01", which it also
 * saves. Finally it refreshes the building count and the coin, tap coin, time coin and diamond
 * displays.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// DBとゲームのコントローラー
/// </summary>
public class MainDBController : MonoBehaviour,DatabaseListener{
	
	// DB
	public Database db;
	public AreaTable areaTable;
	public PointTable pointTable;
	public TimeTable timeTable;
	public UserTable userTable;

	private AreaController areaController;
	private MainCanvasController canvasController;

	// Use this for initialization
	void Start () {
		Database.Init(this,this);
	}

	/// <summary>
	/// データベースを初期化したときのイベント
	/// </summary>
	public void OnDatabaseInit(){
		areaController = GameObject.Find ("IsoWorld").GetComponent<AreaController> ();
		canvasController = GameObject.Find ("UIManager").GetComponent<MainCanvasController> ();
		
		// The tables come from Database.Instance; this local name hides the public db field, and
		// only the four table fields are filled here.
		Database db = Database.Instance;
		areaTable = db.GetAreaTable ();
		pointTable = db.GetPointTable ();
		timeTable = db.GetTimeTable ();
		userTable = db.GetUserTable ();
		
		AreaData areaData = areaTable.SelectFromCurrentArea();
		MasterDataRepository repo = MasterDataRepository.GetInstance ();
		// A null current area means there is no saved town, so the starting town is built from
		// master data and inserted with id 1 and the master keys. The same name literal is used
		// for the insert and for the display.
		if(areaData == null){
			Area masterArea = repo.GetArea ("01");
			areaController.CreateFromMaster (masterArea);
			areaController.InsertArea (1,"01","はじまりの町",masterArea.keys);
			areaController.SetTownName ("はじまりの町");
		}else{
			areaController.CreateFromDb (areaData);
			areaController.SetTownName (areaData.name);
		}
		// Runs after either branch, so the count and texts match the town just built.
		areaController.SetBuildingCount ();
		canvasController.SetCoinText ();
		canvasController.SetTapCoinText ();
		canvasController.SetTimeCoinText ();
		canvasController.SetDiamondText ();
	}
}
