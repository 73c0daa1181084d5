/*
 * Builds an isometric town area from a list of grid keys, each naming a structure prefab, a grid
 * cell and a facing, and keeps that key list in sync with the area table. CreateFromMaster or
 * CreateFromDb must run first, because they set the id and keys that later edits write back.
 * Placing a structure runs through TemporaryPlace, then any MoveTemporaryPlace or
 * RotateTemporaryPlace calls, then CancelTemporaryPlace or DecideTemporaryPlace; these share the
 * temporary preview and hiddenTile fields. Header texts and the completion check compare the count
 * of child structures with the town's master data.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AreaController : MonoBehaviour {

	public GameObject temporary;
	
	/// <summary>
	/// Base tile hidden under the preview; every later placement step expects it to be set by
	/// TemporaryPlace.
	/// </summary>
	GameObject hiddenTile;
	MainDBController dbController;
	Keys[] keys;
	int id;

	void Awake() {
		dbController = GameObject.Find("DatabaseManager").GetComponent<MainDBController>();
	}

	public void CreateFromMaster(Area _area) {
		
		// Areas built from master data are always saved under id 1.
		id = 1;
		keys = _area.keys;

		foreach (Keys key in _area.keys) {
			
			// A grid "4_7" gives x=4, y=7, placed at (-4,-7,0); the sign is undone again in
			// DecideTemporaryPlace.
			int x = int.Parse(key.grid.Split('_')[0]);
			int y = int.Parse(key.grid.Split('_')[1]);

			GameObject prefab = (GameObject) Resources.Load("Prefabs/Structure/" + key.code);
			GameObject gObject = Instantiate(prefab, new Vector3(0, 0, 0), Quaternion.identity);
			// Cuts the "(Clone)" suffix that Instantiate adds, e.g. "house(Clone)" becomes
			// "house", so the name matches the prefab code again.
			gObject.name = gObject.name.Split('(')[0];
			gObject.GetComponent<IsoTools.IsoObject>().position = new Vector3(-x, -y, 0);
			gObject.GetComponentInChildren<Transform>().localScale = new Vector3(key.direction, 1, 1);
			gObject.transform.parent = transform;
		}
		
		SetFrontAndBack(_area.id);
		SetPigg(_area.id);
	}

	public void CreateFromDb(AreaData _areaData) {
		
		id = _areaData.id;
		// Reads back the same {"keys":[...]} shape that InsertArea and UpdateKeys write.
		keys = JsonUtility.FromJson<KeyList>(_areaData.keys).keys;

		foreach (Keys key in keys) {
			
			int x = int.Parse(key.grid.Split('_')[0]);
			int y = int.Parse(key.grid.Split('_')[1]);

			GameObject prefab = (GameObject) Resources.Load("Prefabs/Structure/" + key.code);
			GameObject gObject = Instantiate(prefab, new Vector3(0, 0, 0), Quaternion.identity);
			gObject.name = gObject.name.Split('(')[0];
			gObject.GetComponent<IsoTools.IsoObject>().position = new Vector3(-x, -y, 0);
			gObject.GetComponentInChildren<Transform>().localScale = new Vector3(key.direction, 1, 1);
			gObject.transform.parent = transform;
		}
		
		SetFrontAndBack(_areaData.code);
		SetPigg(_areaData.code);
	}

	public void InsertArea(int id, string code, string name, Keys[] _keys) {

		AreaData _areaData = new AreaData();
		_areaData.id = id;
		_areaData.code = code;
		_areaData.name = name;
		_areaData.timestamp = (int)TimeUtil.GetUnixTime(DateTime.Now);
		_areaData.current = true;

		// Wraps each key's JSON in an array, with commas only between items; an empty array gives
		// {"keys":[]}.
		string savedKeys = "{\"keys\":[";
		for (int i = 0; i < _keys.Length; i++) {
			
			Keys item = _keys[i];
			savedKeys += JsonUtility.ToJson(item);
			
			if (i + 1 < _keys.Length) {
				savedKeys += ",";
			}

		}
		savedKeys += "]}";

		_areaData.keys = savedKeys;

		dbController.areaTable.Insert(_areaData);
	}

	public void UpdateName(int id, string name) {
		
		// Only id and name are set, so the table update gets no other fields.
		AreaData _areaData = new AreaData();
		_areaData.id = id;
		_areaData.name = name;

		dbController.areaTable.UpdateName(_areaData);
	}

	public void UpdateCurrent(int id, bool current) {
		
		AreaData _areaData = new AreaData();
		_areaData.id = id;
		_areaData.current = current;

		dbController.areaTable.UpdateCurrent(_areaData);
	}

	public void UpdateKeys(int id, Keys[] _keys) {

		AreaData _areaData = new AreaData();
		_areaData.id = id;

		string savedKeys = "{\"keys\":[";
		for (int i = 0; i < _keys.Length; i++) {
			
			Keys item = _keys[i];
			savedKeys += JsonUtility.ToJson(item);
			
			if (i + 1 < _keys.Length) {
				savedKeys += ",";
			}

		}
		savedKeys += "]}";

		_areaData.keys = savedKeys;

		dbController.areaTable.UpdateKey(_areaData);
	}

	public string GetTownCode() {
		
		AreaData _areaData = dbController.areaTable.SelectFromCurrentArea();
		return _areaData.code;
	}

	public string GetTownName() {
		
		AreaData _areaData = dbController.areaTable.SelectFromCurrentArea();
		return _areaData.name;
	}

	public int GetBuildingCount() {

		int count = 0;

		foreach (Transform child in gameObject.transform) {
			
			if (child.tag == "Structures") {
				count++;
			}

		}

		return count;
	}

	public void SetTownName(string name) {
		Text text = GameObject.Find("HeaderCanvas/Background/HeaderBackground/TownNameText").GetComponent<Text>();
		text.text = name;
	}

	public void SetBuildingCount() {

		MasterDataRepository repository = MasterDataRepository.GetInstance();
		Town town = repository.GetTown(GetTownCode());

		Text text = GameObject.Find("HeaderCanvas/Background/HeaderBackground/StructureCount").GetComponent<Text>();
		// Shows placed against required structures, e.g. "3/10".
		text.text = GetBuildingCount() + "/" + town.structure;
	}

	public void TemporaryPlace(string id) {

		GameObject isoWorld    = GameObject.Find("IsoWorld");

		foreach (Transform child in isoWorld.transform) {
			// Uses the first IsoWorld child whose name has "base" after its first '_'; a child
			// name with no '_' makes index 1 throw.
			if (child.name.Split('_')[1] == "base") {
				
				float x = child.GetComponent<IsoTools.IsoObject>().position.x;
				float y = child.GetComponent<IsoTools.IsoObject>().position.y;

				hiddenTile = child.gameObject;
				hiddenTile.SetActive(false);

				GameObject prefab = (GameObject) Resources.Load("Prefabs/Structure/" + id);
				temporary = Instantiate(prefab, new Vector3(0, 0, 0), Quaternion.identity);
				temporary.name = id;
				temporary.tag = "Temporary";
				temporary.GetComponent<IsoTools.IsoObject>().position = new Vector3(x, y, 0);
				temporary.transform.parent = isoWorld.transform;

				break;
			}
		}
	}

	public void CancelTemporaryPlace() {
		hiddenTile.SetActive(true);
		Destroy(temporary.gameObject);
	}

	public void MoveTemporaryPlace(Vector3 position, GameObject gObject) {

		// Shows the tile hidden before, so only the tile under the preview stays hidden.
		hiddenTile.SetActive(true);

		temporary.GetComponent<IsoTools.IsoObject>().position = position;

		hiddenTile = gObject;
		hiddenTile.SetActive(false);
	}

	public void RotateTemporaryPlace() {
		// Negating the x scale mirrors the structure, e.g. 1 becomes -1; this value is saved as
		// the key direction.
		float nowScale = temporary.GetComponentInChildren<Transform>().localScale.x;
    	temporary.GetComponentInChildren<Transform>().localScale = new Vector3(nowScale * -1, 1, 1);
	}

	public void DecideTemporaryPlace() {

		// Builds the final structure from the preview's name, position and facing, then removes
		// both the preview and the base tile it covered.
		GameObject prefab = (GameObject) Resources.Load("Prefabs/Structure/" + temporary.name);
		GameObject gObject = Instantiate(prefab, new Vector3(0, 0, 0), Quaternion.identity);
		gObject.name = temporary.name;
		gObject.GetComponent<IsoTools.IsoObject>().position = temporary.GetComponent<IsoTools.IsoObject>().position;
		gObject.GetComponentInChildren<Transform>().localScale = temporary.GetComponentInChildren<Transform>().localScale;
		gObject.transform.parent = GameObject.Find("IsoWorld").transform;

		hiddenTile.SetActive(true);
		Destroy(hiddenTile.gameObject);

		Destroy(temporary.gameObject);

		float x = gObject.GetComponent<IsoTools.IsoObject>().position.x;
		float y = gObject.GetComponent<IsoTools.IsoObject>().position.y;

		// Negates the position back into grid form, e.g. position (-3,-5) gives "3_5", to find the
		// matching key.
		string key = (-x) + "_" + (-y);

		for (int i = 0; i < keys.Length; i++) {
			
			if (keys[i].grid == key) {
				keys[i].code = gObject.name;
				keys[i].direction = (int)gObject.GetComponentInChildren<Transform>().localScale.x;
				break;
			}
		}

		// Saves the whole key list, not just the changed entry; if no key matched the grid, the
		// list is saved unchanged.
		UpdateKeys(id, keys);
	}

	public bool isComplete() {

		MasterDataRepository repository = MasterDataRepository.GetInstance();
		Town town = repository.GetTown(GetTownCode());

		return GetBuildingCount() == town.structure;
	}

	void SetFrontAndBack(string areaCode) {
		
		GameObject front = GameObject.Find("FrontCanvas/Image");
		GameObject back1 = GameObject.Find("Back1Canvas/Image");
		GameObject back2 = GameObject.Find("Back2Canvas/Image");
		GameObject back3 = GameObject.Find("Back3Canvas/Image");

		// Each sprite path repeats the area code, e.g. code c loads "Sprites/c/other/c_front".
		front.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/" + areaCode + "/other/" + areaCode + "_front");
		back1.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/" + areaCode + "/other/" + areaCode + "_back1");
		back2.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/" + areaCode + "/other/" + areaCode + "_back2");
		back3.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/" + areaCode + "/other/" + areaCode + "_back3");
	}

	void SetPigg(string townCode) {

		MasterDataRepository repository = MasterDataRepository.GetInstance();
		Town town = repository.GetTown(townCode);

		// Places the town's extra prefabs under this area at negated grid positions, as with
		// structures, but with no facing.
		foreach (Pigg pigg in town.pigg) {
			
			int x = int.Parse(pigg.grid.Split('_')[0]);
			int y = int.Parse(pigg.grid.Split('_')[1]);

			GameObject prefab = (GameObject) Resources.Load("Prefabs/Pigg/" + pigg.code);
			GameObject gObject = Instantiate(prefab, new Vector3(0, 0, 0), Quaternion.identity);
			gObject.name = gObject.name.Split('(')[0];
			gObject.GetComponent<IsoTools.IsoObject>().position = new Vector3(-x, -y, 0);
			gObject.transform.parent = transform;
		}
	}
}
