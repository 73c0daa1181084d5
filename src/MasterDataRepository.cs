/*
 * Serves read-only master data parsed lazily from JSON text assets under Resources/Master. Each
 * public getter checks its cache field and, on first use, calls the matching private Read method.
 * That method parses the asset with JsonUtility into a wrapper type and keeps its entries either
 * as the raw array (towns, skills, limit skills, shops, login bonuses, tips) or as a dictionary
 * keyed by id or name. Array lookups scan linearly and return null on a miss, while dictionary
 * lookups index directly and throw on a miss. The one shared instance holds every cache, and
 * nothing clears them, so each asset is parsed at most once per cache.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// マスターデータを管理するクラス
/// </summary>
public class MasterDataRepository {

    /// <summary>
    /// Created eagerly when the class is first touched; the private constructor keeps other code
    /// from making a second object with its own separate caches.
    /// </summary>
    private static MasterDataRepository _instance = new MasterDataRepository ();

    // 町リスト
    private Town[] _townList = null;

    // スキルリスト
    private Skill[] _skillList = null;

    // リミットスキルリスト
    private LimitSkill[] _limitSkillList = null;

    // ショップリスト
    private Shop[] _shopList = null;

    // ログインボーナスリスト
    private LoginBonus[] _loginBonusList = null;

    // 施設リスト
    private Dictionary<string, Building> _buildingList = null;
    /// <summary>
    /// Filled from the same Building asset as _buildingList but keyed by name and loaded by its own
    /// parse, so the two dictionaries hold different Building objects for the same entry.
    /// </summary>
    private Dictionary<string, Building> _buildingListByName = null;

    // こだわり施設リスト
    private Dictionary<string, Decorate> _decorateList = null;

    // 建造物リスト
    private Dictionary<string, Special> _specialList = null;

    // エリアリスト
    private Dictionary<string, Area> _areaList = null;

    // 豆知識リスト
    private string[] _tipsList = null;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    private MasterDataRepository () {}

    /// <summary>
    /// インスタンスを取得します
    /// </summary>
    public static MasterDataRepository GetInstance () {
        // Returns the same object on every call, so all callers share the caches below.
        return _instance;
    }

    /// <summary>
    /// 町エリア情報を取得します
    /// </summary>
    /// <param name="id">エリアID</param>
    public Town GetTown (string id) {

        // 町リストがnullだったら取得処理をする
        if (_townList == null) {
            // Only the first call parses the asset; later calls reuse the cached array.
            ReadTownList ();
        }

        // Linear scan with string equality; the first match wins, so if the asset repeats an id
        // the later entries are never returned.
        foreach (Town town in _townList) {
            if (town.id == id) {
                return town;
            }
        }

        // 見つからなかったらnullを返す
        return null;
    }

    /// <summary>
    /// 町エリア情報を全て取得します
    /// </summary>
    public Town[] GetTownList () {

        // エリアリストがnullだったら取得処理をする
        if (_townList == null) {
            ReadTownList ();
        }

        return _townList;
    }

    /// <summary>
    /// 施設情報を取得します
    /// </summary>
    /// <param name="id">施設ID</param>
    public Building GetBuilding (string id) {

        // 施設リストがnullだったら取得処理をする
        if (_buildingList == null) {
            ReadBuildingList ();
        }

        // Dictionary indexer: an id absent from the asset throws KeyNotFoundException rather than
        // returning null as GetTown does, and a null id throws ArgumentNullException.
        return _buildingList [id];
    }

    /// <summary>
    /// 施設情報を取得します
    /// </summary>
    /// <param name="name">施設名</param>
    public Building GetBuildingByName (string name) {

        // 施設リストがnullだったら取得処理をする
        if (_buildingListByName == null) {
            // Loads the name-keyed dictionary independently of GetBuilding, so calling both parses
            // the Building asset twice.
            ReadBuildingListByName ();
        }

        // The default string comparer makes this an exact, case-sensitive match on the name field;
        // an unknown name throws KeyNotFoundException.
        return _buildingListByName [name];
    }

    /// <summary>
    /// こだわり施設情報を取得します
    /// </summary>
    /// <param name="id">施設ID</param>
    public Decorate GetDecorate (string id) {

        // 施設リストがnullだったら取得処理をする
        if (_decorateList == null) {
            ReadDecorateList ();
        }

        // Throws KeyNotFoundException for an id missing from the Decorate asset.
        return _decorateList [id];
    }

    /// <summary>
    /// 建造物情報を取得します
    /// </summary>
    /// <param name="id">施設ID</param>
    public Special GetSpecial (string id) {

        // 施設リストがnullだったら取得処理をする
        if (_specialList == null) {
            ReadSpecialList ();
        }

        // Throws KeyNotFoundException for an id missing from the Special asset.
        return _specialList [id];
    }

    /// <summary>
    /// エリア情報を取得します
    /// </summary>
    /// <param name="id">エリアID</param>
    public Area GetArea (string id) {

        // 施設リストがnullだったら取得処理をする
        if (_areaList == null) {
            ReadAreaList ();
        }

        // Throws KeyNotFoundException for an id missing from the Area asset.
        return _areaList [id];
    }

    /// <summary>
    /// スキルリストを取得します
    /// </summary>
    public Skill[] GetSkillList () {

        // スキルリストがnullだったら取得処理をする
        if (_skillList == null) {
            ReadSkillList ();
        }

        // Returns the cached array itself, not a copy, so changing an element changes what every
        // later call and GetSkill see.
        return _skillList;
    }

    /// <summary>
    /// スキルを取得します
    /// </summary>
    /// <param name="id">施設ID</param>
    public Skill GetSkill (string id) {

        // スキルリストがnullだったら取得処理をする
        if (_skillList == null) {
            ReadSkillList ();
        }

        // Same first-match scan as GetTown; returns null when no skill has this id.
        foreach (Skill skill in _skillList) {
            if (skill.id == id) {
                return skill;
            }
        }

        // 見つからなかったらnullを返す
        return null;
    }

    /// <summary>
    /// リミットスキルリストを取得します
    /// </summary>
    public LimitSkill[] GetLimitSkillList () {

        // リミットスキルリストがnullだったら取得処理をする
        if (_limitSkillList == null) {
            ReadLimitSkillList ();
        }

        return _limitSkillList;
    }

    /// <summary>
    /// リミットスキルを取得します
    /// </summary>
    /// <param name="id">施設ID</param>
    public LimitSkill GetLimitSkill (string id) {

        // リミットスキルリストがnullだったら取得処理をする
        if (_limitSkillList == null) {
            ReadLimitSkillList ();
        }

        // Same first-match scan; returns null when no limit skill has this id.
        foreach (LimitSkill limitSkill in _limitSkillList) {
            if (limitSkill.id == id) {
                return limitSkill;
            }
        }

        // 見つからなかったらnullを返す
        return null;
    }

    /// <summary>
    /// ショップリストを取得します
    /// </summary>
    public Shop[] GetShopList () {

        // ショップリストがnullだったら取得処理をする
        if (_shopList == null) {
            ReadShopList ();
        }

        return _shopList;
    }

    /// <summary>
    /// ショップを取得します
    /// </summary>
    /// <param name="id">施設ID</param>
    public Shop GetShop (string id) {

        // ショップリストがnullだったら取得処理をする
        if (_shopList == null) {
            ReadShopList ();
        }

        // Same first-match scan; returns null when no shop has this id.
        foreach (Shop shop in _shopList) {
            if (shop.id == id) {
                return shop;
            }
        }

        // 見つからなかったらnullを返す
        return null;
    }

    /// <summary>
    /// ログインボーナスリストを取得します
    /// </summary>
    public LoginBonus[] GetLoginBonusList () {

        // ショップリストがnullだったら取得処理をする
        if (_loginBonusList == null) {
            ReadLoginBonusList ();
        }

        // Like the other list getters, returns the shared cached array.
        return _loginBonusList;
    }

    /// <summary>
    /// 豆知識リストを取得します
    /// </summary>
    public string[] GetTipsList () {

        // 豆知識リストがnullだったら取得処理をする
        if (_tipsList == null) {
            ReadTipsList ();
        }

        return _tipsList;
    }

    /// <summary>
    /// 町リストを読み込みます
    /// </summary>
    private void ReadTownList () {

        // マスターデータの読み込み
        TextAsset textAsset = Resources.Load ("Master/Town") as TextAsset;
        // JsonUtility cannot parse a top-level array, so the asset is read into a TownList wrapper
        // whose list field holds the entries; if the asset is absent, the as cast gives null and
        // reading text throws NullReferenceException.
        TownList dataList = JsonUtility.FromJson<TownList> (textAsset.text);
        // If the JSON has no list field, this stays null, so the null check in the getters reloads
        // on every call and the foreach in GetTown throws.
        _townList = dataList.list;
    }

    /// <summary>
    /// 施設リストを読み込みます
    /// </summary>
    private void ReadBuildingList () {

        // マスターデータの読み込み
        TextAsset textAsset = Resources.Load ("Master/Building") as TextAsset;
        BuildingList dataList = JsonUtility.FromJson<BuildingList> (textAsset.text);
        // Built in full on first use; every id in the Building asset must be unique because Add
        // throws ArgumentException on a repeat.
        _buildingList = new Dictionary<string, Building> ();
        foreach (Building data in dataList.list) {
            _buildingList.Add (data.id, data);
        }
    }

    /// <summary>
    /// 施設リストを読み込みます
    /// </summary>
    private void ReadBuildingListByName () {

        // マスターデータの読み込み
        TextAsset textAsset = Resources.Load ("Master/Building") as TextAsset;
        BuildingList dataList = JsonUtility.FromJson<BuildingList> (textAsset.text);
        _buildingListByName = new Dictionary<string, Building> ();
        foreach (Building data in dataList.list) {
            // Building names must be unique as well, since Add rejects a second building with the
            // same name.
            _buildingListByName.Add (data.name, data);
        }
    }

    /// <summary>
    /// こだわりリストを読み込みます
    /// </summary>
    private void ReadDecorateList () {

        // マスターデータの読み込み
        TextAsset textAsset = Resources.Load ("Master/Decorate") as TextAsset;
        DecorateList dataList = JsonUtility.FromJson<DecorateList> (textAsset.text);
        _decorateList = new Dictionary<string, Decorate> ();
        foreach (Decorate data in dataList.list) {
            // Decorate ids must be unique for Add to succeed.
            _decorateList.Add (data.id, data);
        }
    }

    /// <summary>
    /// 建造物リストを読み込みます
    /// </summary>
    private void ReadSpecialList () {

        // マスターデータの読み込み
        TextAsset textAsset = Resources.Load ("Master/Special") as TextAsset;
        SpecialList dataList = JsonUtility.FromJson<SpecialList> (textAsset.text);
        _specialList = new Dictionary<string, Special> ();
        foreach (Special data in dataList.list) {
            // Special ids must be unique for Add to succeed.
            _specialList.Add (data.id, data);
        }
    }

    /// <summary>
    /// エリアリストを読み込みます
    /// </summary>
    private void ReadAreaList () {
        TextAsset textAsset = Resources.Load ("Master/Area") as TextAsset;
        // No comment marks this loader, but it follows the same wrapper-then-dictionary pattern;
        // Area ids must be unique.
        AreaList dataList = JsonUtility.FromJson<AreaList> (textAsset.text);
        _areaList = new Dictionary<string, Area> ();
        foreach (Area data in dataList.list) {
            _areaList.Add (data.id, data);
        }
    }

    /// <summary>
    /// スキルリストを読み込みます
    /// </summary>
    private void ReadSkillList () {

        // マスターデータの読み込み
        TextAsset textAsset = Resources.Load ("Master/Skill") as TextAsset;
        SkillList dataList = JsonUtility.FromJson<SkillList> (textAsset.text);
        // Kept as an array in asset order, which is the order GetSkillList returns.
        _skillList = dataList.list;
    }

    /// <summary>
    /// リミットスキルリストを読み込みます
    /// </summary>
    private void ReadLimitSkillList () {

        // マスターデータの読み込み
        TextAsset textAsset = Resources.Load ("Master/LimitSkill") as TextAsset;
        LimitSkillList dataList = JsonUtility.FromJson<LimitSkillList> (textAsset.text);
        _limitSkillList = dataList.list;
    }

    /// <summary>
    /// ショップリストを読み込みます
    /// </summary>
    private void ReadShopList () {

        // マスターデータの読み込み
        TextAsset textAsset = Resources.Load ("Master/Shop") as TextAsset;
        ShopList dataList = JsonUtility.FromJson<ShopList> (textAsset.text);
        _shopList = dataList.list;
    }

    /// <summary>
    /// ログインボーナスリストを読み込みます
    /// </summary>
    private void ReadLoginBonusList () {

        // マスターデータの読み込み
        TextAsset textAsset = Resources.Load ("Master/LoginBonus") as TextAsset;
        LoginBonusList dataList = JsonUtility.FromJson<LoginBonusList> (textAsset.text);
        _loginBonusList = dataList.list;
    }

    /// <summary>
    /// 豆知識リストを読み込みます
    /// </summary>
    private void ReadTipsList () {

        // マスターデータの読み込み
        TextAsset textAsset = Resources.Load ("Master/Tips") as TextAsset;
        TipsList dataList = JsonUtility.FromJson<TipsList> (textAsset.text);
        // Tips are stored as plain strings in asset order, with no id to look them up by.
        _tipsList = dataList.list;
    }
}
