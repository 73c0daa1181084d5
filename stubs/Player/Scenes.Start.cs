// Scene Start: the managers that live for the whole run (kept by DontDestroyOnLoad), and the
// start routing to the tutorial or Main.
using UnityEngine;

namespace Player
{
    public static partial class Scenes
    {
        static void StartScene()
        {
            Add<GameScreen>("GameScreen");
            Set(Add<LoggerSetupper>("LoggerSetupper"), "_dontDestroy", true);
            Add<DBController>("DBController");
            Add<PointController>("PointController");
            var audio = Add<AudioPlayer>("AudioPlayer");
            audio.bgmPlayer = Obj("AudioPlayer/BgmPlayer");
            audio.sePlayer = Obj("AudioPlayer/SePlayer");
            var bgm = audio.bgmPlayer.AddComponent<AudioSource>();
            bgm.clip = Resources.Load<AudioClip>("Sounds/bgm");
            bgm.loop = true;
            audio.sePlayer.AddComponent<AudioSource>();
            audio.tapCoinClip = Resources.Load<AudioClip>("Sounds/tap_coin");
            audio.compTownClip = Resources.Load<AudioClip>("Sounds/comp_town");
            audio.levelUpClip = Resources.Load<AudioClip>("Sounds/level_up");
            Obj("LoadingCanvas/AdLoading/Percent");
            Obj("LoadingCanvas/TipsLoading/Percent");
            Obj("LoadingCanvas/TipsLoading/Tips/Text");
            Obj("LoadingCanvas/SmartPassLoading/Tips/Text");
            Add<LoadingController>("LoadingController");
            // On the loading controller's object, which is kept: the banner loader keeps itself
            // nowhere, and its retries run on it.
            Add<BannerAdLoader>("LoadingController");
            Add<AndroidBackkeyController>("AndroidBackkeyController");
            Add<StartController>("StartController");
        }
    }
}
