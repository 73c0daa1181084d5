/*
 * Plays background music, sound effects and voices through one persistent Unity manager object.
 * The manager owns a pool of child AudioSources: one for BGM, SE_LAYER_MAX for effects and
 * VOICE_LAYER_MAX for voices. Most public static methods check a shutdown flag and then forward to
 * an instance method of the same name with a leading underscore. BGM clips must be registered by
 * shortName, from the SoundDefine table or an AudioGroupDefine, before SetBGMFile or PlayBGM(bool)
 * can use them, and effects are looked up through groups loaded with LoadSEGroup. Update runs
 * every frame to apply fades, duck BGM while a voice plays, jump back at loop points and fire the
 * end callback of non-looping BGM.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Reflection;

using TalsaRa.InvokeExtension;

namespace TalsaRa
{
	/// <summary>
	/// All audio state lives on the single instance reached through Instance, so the static API
	/// below shares these fields across every caller.
	/// </summary>
	public class SoundManager : MonoBehaviourSingleton<SoundManager>
	{
		/// <summary>
		/// Number of SE AudioSources created in OnAwake, so explicit SE layer numbers run from 0 to
		/// 15.
		/// </summary>
		public const int	SE_LAYER_MAX		= 16;
		/// <summary>
		/// The automatic SE layer search in _PlaySE stops once the index passes this value, so it
		/// scans indices 0 through 8 and reaches higher layers only when a caller names a layer.
		/// </summary>
		public const int	SE_AUTO_LAYER_MAX	= 8;
		/// <summary>
		/// Number of voice AudioSources created in OnAwake, so voice layer numbers run from 0 to 2.
		/// </summary>
		public const int 	VOICE_LAYER_MAX		= 3;
		
		
	    /// <summary>
	    /// Loaded with Resources.Load in OnAwake only when no SoundDefine was assigned in the
	    /// inspector.
	    /// </summary>
	    public static readonly string SOUND_DEFINE_FILE = "SoundDefine";      //リソースフォルダの直下
	

	    /////////////////////////////
		// 変数
		// Mono参照
	    [SerializeField]
		SoundDefine                 _define;
		[SerializeField]
		Transform					_listenerTransform;
		

		// BGM管理
		SortedDictionary<string, AudioDefine> _bgmClip;
		/// <summary>
		/// Set by _SetBGMFile and cleared by _StopBGM; while it is set, Update uses its loop points
		/// or watches for the end of a non-looping track.
		/// </summary>
		AudioDefine					_currentBgmDefine = null;
		
		/// <summary>
		/// Wraps the single BGM AudioSource; its Volume is the base level before fade, voice
		/// ducking and GLOBAL_BGM_VOLUME are applied.
		/// </summary>
		SoundObject					_bgmObject;
		AudioSource					bgmSource{get{ return _bgmObject.Source;} }
		
		/// <summary>
		/// The setter stores the base volume and also writes it unscaled into the AudioSource,
		/// which is why _SetBGMVolume follows it with UpdateBGMVolume.
		/// </summary>
		float						bgmVolume {get{return _bgmObject.Volume;} set{_bgmObject.Volume=value;}}

		/// <summary>
		/// Playback position of the BGM source in seconds, or 0 when no source exists.
		/// </summary>
		public float				bgmTime
		{
			get
			{
				if(bgmSource != null)
				{
					return bgmSource.time;
				}
				return 0.0f;
			}
		}

		/// <summary>
		/// Mirrors the isLoop argument of the last _PlayBGM(bool) call and makes Update choose
		/// between loop-point handling and end-callback handling.
		/// </summary>
		bool						_bgmLoop = false;
		
		/// <summary>
		/// Fade state read by Update each frame; the start time is a Time.time value, so elapsed
		/// fade time is Time.time minus it.
		/// </summary>
		FadeMode					_bgmFadeMode		= FadeMode.NONE;
		float						_bgmFadeInterval	= 0.0f;
		float						_bgmFadeStartTime	= 0.0f;
		
		// SE管理
		SoundObject[]					_seObjectList		= null;
		/// <summary>
		/// Effect groups by group name; _PlaySE looks clips up here, so a group must be loaded
		/// before its effects can play.
		/// </summary>
		Dictionary<string, AudioGroupDefine> _seGroup	= null;
		
		
		
		//Voice管理
		public float BGM_VOLUME_MULTIPLY_IN_VOICE_SPEED	= 0.2f;
		
		/// <summary>
		/// If any of these sources is playing, Update ducks the BGM.
		/// </summary>
		SoundObject[]					_voiceObjectList	= null;
		
		/// <summary>
		/// Voice ducking progress, where 0 means no ducking and 1 full ducking. Update moves it by
		/// deltaTime / BGM_VOLUME_MULTIPLY_IN_VOICE_SPEED per frame, so with 0.2 a full ramp takes
		/// 0.2 seconds.
		/// </summary>
		float						_multiplyScale		= 0.0f;
		
		// グローバル音量
	    public float GLOBAL_BGM_VOLUME				= 0.5f;
	    /// <summary>
	    /// SE and voice globals are folded into a layer's volume only when that layer starts
	    /// playing or its volume is set. The BGM global is reapplied every frame in Update.
	    /// </summary>
	    public float GLOBAL_SE_VOLUME				= 0.5f;
	    public float GLOBAL_VOICE_VOLUME			= 1.0f;
		
	    // ボイス再生中のBGM音量の倍率
	    public float BGM_VOLUME_MULTIPLY_IN_VOICE	= 0.5f; 
		
		/// <summary>
		/// End callback for the current non-looping BGM. Update invokes it once the source stops
		/// and then drops it, and _StopBGM discards it without calling it.
		/// </summary>
		private Action								_onBgmEnd;
		
		/*===========================================================================*/
		/*!
		 * 初期化 
		 * 
		 * @brief	初期化
		 * @param	None
		 * @retval	None
		*/
		protected override void OnAwake()
		{
			// Keeps the manager and its child AudioSources alive across scene loads.
			DontDestroyOnLoad(gameObject);
			
			// Starts with no voice ducking.
			_multiplyScale = 0.0f;
			
	        if(_define == null)
	        {
				// Resources.Load returns null when no asset is found at that path.
				_define = (SoundDefine)Resources.Load(SOUND_DEFINE_FILE, typeof(SoundDefine));
			}
	        if(_define == null){
				// Without a define, _LoadBGMFile(string) returns early, while BGM loaded from an
				// AudioGroupDefine does not need the table.
				Debug.Log("Sound define not found");
	        }
			
			
		  //////////////////////
		 // BGM
		//////////////////////
			
			
			_bgmObject = CreateSoundObject("BGM");
			// Registered BGM clips keyed by shortName; _LoadBGMFile fills it and _UnLoadBGMFile
			// and _UnLoadAllBGMFile empty it.
			_bgmClip = new SortedDictionary<string, AudioDefine>();
			
			// Base BGM volume starts at full; the source's final level still passes through
			// UpdateBGMVolume.
			bgmVolume = 1.0f;			

			
		  //////////////////////
		 // SE
		//////////////////////		

			_seGroup = new Dictionary<string, AudioGroupDefine>();
			
			// SE sources are created once here and reused; layer numbers are their indices.
			_seObjectList = new SoundObject[SE_LAYER_MAX];
			for(int i = 0; i < SE_LAYER_MAX; i ++)
			{
				// Children are named SE0 to SE15.
				_seObjectList[i] = CreateSoundObject("SE" + i);
			}
			
		  //////////////////////
		 // ボイス
		//////////////////////
		
			
			_voiceObjectList = new SoundObject[VOICE_LAYER_MAX];
			for(int i = 0; i < VOICE_LAYER_MAX; i ++)
			{
				// Voice children are named Voice0 to Voice2.
				_voiceObjectList[i] = CreateSoundObject("Voice" + i);
			}
	
			DontDestroyOnLoad(gameObject);
			
		}
		
	    /*===========================================================================*/
	    /*!
	     * ゲームオブジェクト生成
	     * 
	     * @brief	ゲームオブジェクト生成
	     * @param	objectName:作成するゲームオブジェクト名
	     * @retval	作成したゲームオブジェクト
	    */
	    SoundObject CreateSoundObject(string objectName)
	    {
	    	// The new object is parented to the manager, so it persists across scenes and is
	    	// destroyed along with it.
	    	GameObject go = new GameObject(objectName);
			go.transform.parent = transform;
			
	        // Source is assigned before any Volume write, because the Volume setter writes through
	        // to Source.
	        SoundObject so = new SoundObject();
	        so.Source = go.AddComponent<AudioSource>();
			
	        return so;
	    }
		
		
		//=================================================================================
		// calm the sound object for android
		//=================================================================================
		private static bool isShuttingDown = false;
		/// <summary>
		/// The static flag stays set after the object is destroyed, and the static wrappers check
		/// it and return early instead of reaching Instance.
		/// </summary>
		void OnApplicationQuit()
		{
			isShuttingDown = true;
			// Destroys the manager and all child sources at once.
			DestroyImmediate(gameObject);
		}
		
			
	    /*===========================================================================*/
	    /*!
	     * pause時に呼ばれる
	     * 
	     * @brief	pause時に呼ばれる
	     * @param	pause:true/Pause中, false/非Pause中
	     * @retval	None
	    */
	    void OnApplicationPause(bool pause)
	    {
	        // Going to the background stops a pending fade-in; resuming starts a new one.
	        if(pause)
	        {
	            // The string form of StopCoroutine only stops coroutines started with the string
	            // form, which is how it is started below.
	            StopCoroutine("OnUnityActive");
            }
	        else
	        {
				StartCoroutine("OnUnityActive");
	        }
	    }
		
	    /*===========================================================================*/
	    /*!
	     * Pause中にバックグランドからアクティブされたときに呼ばれる
	     * 
	     * @brief	Pause中にバックグランドからアクティブされたときに呼ばれる
	     * @param	なし
	     * @retval	なし
	    */
	    IEnumerator OnUnityActive()
	    {
	        // On resume, BGM is muted and held at 0 for one second, then ramped from 0 to the base
	        // volume over half a second.
	        if(bgmSource != null)
	        {
	            bgmSource.mute = true;
	            
	            float time = Time.time;
	            // Forces the volume to 0 on each frame of the first second.
	            while( Time.time - time < 1.0f )
	            {
					UpdateBGMVolume(0);
	                yield return 0;
	            }
	            
	            bgmSource.mute = false;
	            
	            // フェードイン
	            time = Time.time;
	            while( Time.time - time < 0.5f )
	            {
					// At 0.25 seconds into the ramp with a base volume of 1, the source gets
					// Lerp(0, 1, 0.5) = 0.5 before GLOBAL_BGM_VOLUME is applied.
					UpdateBGMVolume(Mathf.Lerp(0.0f, bgmVolume, (Time.time - time) / 0.5f) );
	                yield return 0;
	            }
	        }
			yield break;
		}
		
	    /*===========================================================================*/
	    /*!
	     * 初回更新
	     * 
	     * @brief	初回更新
	     * @param	なし
	     * @retval	なし
	    */
	    void Start() 
	    {
	    }

	    /*===========================================================================*/
	    /*!
	     * 毎フレーム更新
	     * 
	     * @brief	毎フレーム更新
	     * @param	なし
	     * @retval	なし
	    */
	    void Update()
	    {
	        ////////////////////////
	        // BGM
	        ////////////////////////
	        float current = bgmVolume;
	        // Starts from the base volume and lets the fade, when one is active, scale it for this
	        // frame only; the stored base is never changed.
	        switch(_bgmFadeMode)
	        {
			case FadeMode.NONE:
				break;
			case FadeMode.FADE_OUT:
				if(Time.time - _bgmFadeStartTime > _bgmFadeInterval)
				{
					// Once the interval has passed, the fade-out ends by stopping BGM, which also
					// discards the end callback and the current define.
					_StopBGM();
					_bgmFadeMode = FadeMode.NONE;
				}
				else
				{
					// With a 2-second interval started at 10 s and Time.time at 11 s, t is 0.5 and
					// the volume is half the base.
					current = Mathf.Lerp(bgmVolume, 0, (Time.time - _bgmFadeStartTime) / _bgmFadeInterval);
				}
				break;
			case FadeMode.FADE_IN:
				if(Time.time - _bgmFadeStartTime > _bgmFadeInterval)
				{
					_bgmFadeMode = FadeMode.NONE;
				}
				else
				{
					// Mirror of the fade-out: with a 2-second interval, 0.5 seconds in gives a
					// quarter of the base volume.
					current = Mathf.Lerp(0, bgmVolume, (Time.time - _bgmFadeStartTime) / _bgmFadeInterval);
				}
				break;
	        }
	        
	        // ボイス再生中か判定
	        bool isPlayingVoice = false;
	        // The BGM counts as talked over as soon as any one voice layer is playing.
	        for(int i = 0; i < _voiceObjectList.Length; i ++)
	        {
	        	if(_voiceObjectList[i].Source.isPlaying)
	        	{
	        		isPlayingVoice = true;
	        		break;
	        	}
	        }
	        
	        // 音を下げる処理
	        if(isPlayingVoice)
	        {
				// Ramps ducking up while a voice plays and back down after it ends, so the BGM
				// level changes smoothly rather than jumping.
				_multiplyScale += Time.deltaTime / BGM_VOLUME_MULTIPLY_IN_VOICE_SPEED;
	        }
	        else
	        {
				_multiplyScale -= Time.deltaTime / BGM_VOLUME_MULTIPLY_IN_VOICE_SPEED;
	        }
	        // Clamp01 keeps the scale in 0 to 1 however long the voice lasts.
	        _multiplyScale = Mathf.Clamp01(_multiplyScale);
	        
	        // With BGM_VOLUME_MULTIPLY_IN_VOICE at 0.5, a scale of 1 gives 1 - 0.5 × 1 = 0.5 of
	        // the volume and a scale of 0.4 gives 0.8.
	        current = current * (1.0f - (1.0f - BGM_VOLUME_MULTIPLY_IN_VOICE) * _multiplyScale);
	        
            // BGM の Volume を変更する
            if (bgmSource != null)
            {
                // GLOBAL_BGM_VOLUME is multiplied in here, so the final level is base × fade ×
                // ducking × global.
                UpdateBGMVolume(current);
            }

            // BGMループ管理
            if(_bgmLoop)
            {
				// When playback reaches the loop end point, it jumps back while keeping any
				// overshoot. With loopSTime 2, loopETime 30 and time 30.05, the new time is 30.05
				// - 30 + 2 = 2.05.
				if(_currentBgmDefine != null && bgmSource.time >= _currentBgmDefine.loopETime)
				{
					bgmSource.time = bgmSource.time - _currentBgmDefine.loopETime + _currentBgmDefine.loopSTime;
					if(!bgmSource.isPlaying)
					{
						// Restarts the source if it had already stopped at the end of the clip.
						bgmSource.Play();
					}
				}
	        }
	        else
	        {
				if(_currentBgmDefine != null && !bgmSource.isPlaying)
				{
					// A non-looping track with a current define that is no longer playing has
					// ended; the callback runs once and is then dropped.
					InvocationHelper.InvokeSafe(_onBgmEnd);
					_onBgmEnd = null;
				}
	        }
	    }

		/*===========================================================================*/
		/*!
		 * 音量設定
		 * 
		 * @brief	音量設定
		 * @param	None
		 * @retval	None
		*/
		public static void SetUpGlovalVolume(float bgmVolume, float seVolume, float voiceVolume)
	    {
			// BGM picks up the new global on the next Update, but SE and voice layers only pick it
			// up on their next play or volume set.
			if(isShuttingDown){return;}
			Instance.GLOBAL_BGM_VOLUME = bgmVolume;
			Instance.GLOBAL_SE_VOLUME = seVolume;
			Instance.GLOBAL_VOICE_VOLUME = voiceVolume;
	    }
		
	  ////////////////////////
	 // BGM
	////////////////////////
		
		/*===========================================================================*/
		/*!
		 * BGM ファイル設定
		 * 
		 * @brief	BGM ファイル設定
		 * @param	key: BGM ファイルの検索キー
		 * @retval	None
		*/
		public static void SetBGMFile(string shortName
									, float time = 0.0f
									, Action onBgmEnd = null)
	    {
			// Prepares a registered clip and start position without playing it; a later
			// PlayBGM(bool) starts playback.
			if(isShuttingDown){return;}
			Instance._SetBGMFile(shortName, time, onBgmEnd);
	    }
		
		void _SetBGMFile(string shortName
						, float time = 0.0f
						, Action onBgmEnd = null)
	    {
			// Stops current BGM first, which also drops its end callback.
			if(IsPlayBGM()){
				_StopBGM();
			}
	        AudioDefine define;
	        // The clip must have been registered with LoadBGMFile; otherwise only an error is
	        // logged.
	        if (_bgmClip.TryGetValue(shortName, out define))
	        {
				_onBgmEnd = onBgmEnd;
				bgmSource.clip = define.clip;
				// Start position in seconds within the clip.
				bgmSource.time = time;
				// Looping is decided later by _PlayBGM(bool).
				bgmSource.loop = false;
				bgmSource.playOnAwake = false;
				// Each new track resets the base volume to full and reapplies the global
				// multiplier.
				_SetBGMVolume(1.0f);
				_currentBgmDefine = define;
	        }
	        else
	        {
				Debug.LogError("SoundManager : Clip not loaded. shortName::" + shortName);
	        }
	    }
		
	    public static string GetPlayingBGMFile()
	    {
			if(isShuttingDown){return string.Empty;}
			return Instance._GetPlayingBGMFile();
	    }
		string _GetPlayingBGMFile()
	    {
			// Returns the shortName only while the source is actually playing, and an empty string
			// otherwise.
			if(IsPlayBGM())
			{
				return _currentBgmDefine.shortName;
			}
			return string.Empty;
		}
		
		/*===========================================================================*/
		/*!
		 * BGM ファイル読み込み
		 * 
		 * @brief	BGM ファイル読み込み
		 * @param	key: BGM ファイルの検索キー (floaderName/fileName)
		 * @retval	なし
		*/
		public static void LoadBGMFile(string shortName)
	    {
			if(isShuttingDown){return;}
			Instance._LoadBGMFile(shortName);
	    }
		
		void _LoadBGMFile(string shortName)
		{
	        // Without a SoundDefine, loading by name does nothing and logs nothing.
	        if(_define == null) {return;}
	        
	        // テーブルからリソースを取得
	        SoundDefine.BGM bgm = _define.bgm.Find(x => x.name == shortName);
	        if(bgm == null)
	        {
				Debug.LogError(shortName + " bgm group is not contains in sound define.");
				return;
	        }
	                
			// The clip is registered under the define's name, which is also the key that PlayBGM,
			// SetBGMFile and UnLoadBGMFile look up.
			_LoadBGMFile(new AudioDefine(bgm.name, Resources.Load<AudioClip>(bgm.fileName), bgm.loopSTime, bgm.loopETime));
		}
		
	    public static void LoadBGMFile(AudioGroupDefine group)
	    {
			if(isShuttingDown){return;}
			// The group's main entry is the only clip registered from a group.
			if(group.main == null){
				Debug.LogError(group.groupName + " bgm group is not contains in sound define.");
				return;
			}
			Instance._LoadBGMFile(group.main);
	    }
		void _LoadBGMFile(AudioDefine define)
	    {
	        // The first registration for a shortName wins; later defines with the same key are
	        // ignored.
	        if (_bgmClip.ContainsKey(define.shortName)) {
	            return;
			}
			_bgmClip.Add(define.shortName, define);
	    }
		
		/*===========================================================================*/
		/*!
		 * BGM ファイル破棄
		 * 
		 * @brief	BGM ファイル破棄
		 * @param	key: BGM ファイルの検索キー
		 * @retval	None
		*/
		public static void UnLoadBGMFile(string shortName)
	    {
			if(isShuttingDown){return;}
			Instance._UnLoadBGMFile(shortName);
	    }
		
		void _UnLoadBGMFile(string shortName)
		{
	        AudioDefine define;
	        if (_bgmClip.TryGetValue(shortName, out define))
	        {
				// Removes the entry and then frees the clip asset.
				_bgmClip.Remove(shortName);
				Resources.UnloadAsset(define.clip);
	        }
	        else
	        {
				Debug.LogError("BGM clip is not found.::" + shortName);
	        }
	    }

		/*===========================================================================*/
		/*!
		 * BGM ファイル破棄全て
		 * 
		 * @brief	BGM ファイル破棄全て
		 * @param	なし
		 * @retval	なし
		*/
		public static void UnLoadAllBGMFile()
	    {
			if(isShuttingDown){return;}
			Instance._UnLoadAllBGMFile();
	    }
		
		void _UnLoadAllBGMFile()
		{
	        if (_bgmClip == null){return;}
	        
			// Frees every registered clip before emptying the table.
			foreach(var pair in _bgmClip){
				Resources.UnloadAsset(pair.Value.clip);
			}
	        _bgmClip.Clear();
	    }

		/*===========================================================================*/
		/*!
		 * BGM 再生
		 * 
		 * @brief	BGM 再生
		 * @param	isLoop: ループ設定
		 * @retval	なし
		*/
	    public static void PlayBGM(bool isLoop)
	    {
			if(isShuttingDown){return;}
			Instance._PlayBGM(isLoop);
	    }
		void _PlayBGM(bool isLoop)
		{
	        // Sets both the AudioSource flag and _bgmLoop, which Update uses for loop points.
	        bgmSource.loop = isLoop;
			_bgmLoop = isLoop;
	        bgmSource.Stop();
	        // Stop then Play restarts the assigned clip.
	        bgmSource.Play();
	        
			// Cancels any fade so Update leaves this playback at its base volume.
			_bgmFadeMode = FadeMode.NONE;
	    }
		
	    /*===========================================================================*/
	    /*!
	     * BGM 再生
	     * 
	     * @brief	BGM 再生
	     * @param	shortName		: BGM 名称
	     * @param	isLoop			: ループ設定
	     * @param	unLoadAllBgm	: すべてのBGMのメモリ解放
	     * @retval	なし
	    */
	    public static void PlayBGM(string shortName
									, bool isLoop
									, bool unLoadAllBgm = true
									, float time = 0.0f
									, Action onBgmEnd = null)
	    {
			if(isShuttingDown){return;}
			Instance._PlayBGM(shortName, isLoop, unLoadAllBgm, time, onBgmEnd);
	    }
		
		void _PlayBGM(string shortName
						, bool isLoop
						, bool unLoadAllBgm = true
						, float time = 0.0f
						, Action onBgmEnd = null)
		{
			// Stops first, then optionally unloads all BGM, then registers, assigns and plays the
			// clip. Unloading comes before loading so that the new clip is not freed and, by
			// default, it is the only BGM kept in memory.
			if(_IsPlayBGM()) {	// ＢＧＭが再生中の場合
				_StopBGM();
			}
			
			// 全てのBGMを解放する場合
			if(unLoadAllBgm) {
				_UnLoadAllBGMFile();
			}
			
			// Loads from the SoundDefine table by name; passing unLoadAllBgm false reuses a clip
			// already registered under that name.
			_LoadBGMFile(shortName);
			_SetBGMFile(shortName, time, onBgmEnd);
			_PlayBGM(isLoop);
	    }

		/*===========================================================================*/
		/*!
		 * BGM 停止
		 * 
		 * @brief	BGM 停止
		 * @param	なし
		 * @retval	なし
		*/
		public static void StopBGM()
	    {
			if(isShuttingDown){return;}
			Instance._StopBGM();
	    }
		void _StopBGM()
	    {
	        if (bgmSource != null){
				bgmSource.Stop();
			}
			// Stopping by hand or by fade-out never fires the end callback.
			_onBgmEnd = null;
			
			// Clearing the define stops Update from applying loop points or end detection.
			_currentBgmDefine = null;
	    }

	   /*===========================================================================*/
		/*!
		 * BGM 再生中か
		 * 
		 * @brief	BGM 再生中か
		 * @param	なし
		 * @retval	true/再生中
		*/
		public static bool IsPlayBGM()
	    {
			if(isShuttingDown){return false;}
			return Instance._IsPlayBGM();
	    }
		/// <summary>
		/// False when the source does not exist.
		/// </summary>
		bool _IsPlayBGM()
	    {
	        if (bgmSource != null){
	        	return bgmSource.isPlaying;
			}
			return false;
	    }
	    bool _IsPlayBGM(string shortName)
	    {
			// Also compares the name of the current define, so asking about another track gives
			// false.
			if(!_IsPlayBGM()){return false;}
			return _currentBgmDefine.shortName == shortName;
	    }
	    
		/*===========================================================================*/
		/*!
		 * BGM 音量変更
		 * 
		 * @brief	BGM 音量変更
		 * @param	volume: 音量設定
		 * @retval	なし
		*/
		public static void SetBGMVolume(float volume)
	    {
			if(isShuttingDown){return;}
			Instance._SetBGMVolume(volume);
	    }
		void _SetBGMVolume(float volume)
		{
			bgmVolume = volume;
			// Applies the global multiplier at once instead of waiting for Update.
			UpdateBGMVolume(bgmVolume);
	    }
		
		
		/*===========================================================================*/
		/*!
		 * BGM 停止
		 * 
		 * @brief	BGM 停止
		 * @param	interval		: フェードアウト時間
		 * @retval	なし
		*/
		public static void StopBGMFadeOut(float interval)
	    {
			if(isShuttingDown){return;}
			Instance._StopBGMFadeOut(interval);
	    }
		/// <summary>
		/// Update does the fading and calls _StopBGM once the interval has passed.
		/// </summary>
		void _StopBGMFadeOut(float interval)
	    {
			_bgmFadeInterval	= interval;
			_bgmFadeStartTime	= Time.time;
			_bgmFadeMode		= FadeMode.FADE_OUT;
	    }
		
		/*===========================================================================*/
		/*!
		 * BGM 再生
		 * 
		 * @brief	BGM 再生
		 * @param	isLoop			: ループ設定
		 * @param	interval		: フェードイン時間
		 * @retval	なし
		*/
		public static void PlayBGMFadeIn(bool isLoop, float interval)
	    {
			if(isShuttingDown){return;}
			Instance._PlayBGMFadeIn(isLoop, interval);
	    }
		void _PlayBGMFadeIn(bool isLoop, float interval)
	    {
			// If BGM is already playing, it keeps its position, but the fade still restarts from
			// 0, so the volume drops and ramps back up.
			if(!_IsPlayBGM())
			{
				_PlayBGM(isLoop);
				// Silences the first frame; Update then raises the volume over the interval.
				bgmSource.volume = 0.0f;
			}
			
			_bgmFadeInterval	= interval;
			_bgmFadeStartTime	= Time.time;
			_bgmFadeMode		= FadeMode.FADE_IN;
	    }
		
		/*===========================================================================*/
		/*!
		 * BGM 再生
		 * 
		 * @brief	BGM 再生
		 * @param	shortName		: BGM 検索キー
		 * @param	isLoop			: ループ設定
		 * @param	interval		: フェードイン時間
		 * @param	unLoadAllBgm	: すべてのBGMのメモリ解放
		 * @retval	なし
		*/
		public static void PlayBGMFadeIn(string shortName, bool isLoop, float interval, bool unLoadAllBgm = true)
	    {
			if(isShuttingDown){return;}
			Instance._PlayBGMFadeIn(shortName, isLoop, interval, unLoadAllBgm);
	    }
		void _PlayBGMFadeIn(string shortName, bool isLoop, float interval, bool unLoadAllBgm = true)
	    {
			// If the same track is already playing, it is not reloaded or restarted; otherwise it
			// starts from 0 with no end callback.
			if(!_IsPlayBGM(shortName))
			{
				_PlayBGM(shortName, isLoop, unLoadAllBgm);
				bgmSource.volume = 0.0f;
			}
			
			_bgmFadeInterval	= interval;
			_bgmFadeStartTime	= Time.time;
			_bgmFadeMode		= FadeMode.FADE_IN;
	    }
		
		/*===========================================================================*/
		/*!
		 * BGM 音量変更
		 * 
		 * @brief	BGM 音量変更
		 * @param	volume: 音量設定
		 * @retval	なし
		*/
		void UpdateBGMVolume(float volume)
		{
			// With volume 0.8 and GLOBAL_BGM_VOLUME 0.5, the source gets 0.4.
			bgmSource.volume = volume * GLOBAL_BGM_VOLUME;
		}
		
		
		
	  /////////////////////////////////////////////////
	 // SE関係
	/////////////////////////////////////////////////
		
		
		/*===========================================================================*/
		/*!
		 * グループ読み込み
		 * 
		 * @brief	グループ読み込み
		 * @param	const char* groupName
		 * @retval	なし
		*/
		public static void LoadSEGroup(string groupName)
	    {
			if(isShuttingDown){return;}
			Instance._LoadSEGroup(groupName);
	    }
		void _LoadSEGroup(string groupName)
		{
	        // Looks the group up by name in the SoundDefine table; Find gives null when there is
	        // none.
	        SoundDefine.SEGroup seGroup = _define.seGroup.Find(x => x.groupName == groupName);
	        if(seGroup == null)
			{
	            Debug.LogError("seGroup not found::" + groupName);
	            return;
	        }
	        
	        List<AudioDefine> list = new List<AudioDefine>();
	        foreach(var se in seGroup.se)
			{
				// Each file name must resolve to a clip, since clip.length is read on the next
				// line.
				var clip = Resources.Load<AudioClip>(se.fileName);
		        // Effects get a loop range from 0 to the clip's full length.
		        list.Add(new AudioDefine(se.name, clip, 0.0f, clip.length));
		    }
		    var define = ScriptableObject.CreateInstance<AudioGroupDefine>();
		    // HideAndDontSave keeps this runtime-made asset out of the hierarchy and out of saved
		    // scenes.
		    define.hideFlags = HideFlags.HideAndDontSave;
		    define.groupName = groupName;
		    
		    // Writes the clip list into AudioGroupDefine's non-public instance field through
		    // reflection. The string must match that field's name, because GetField returns null
		    // for an unknown name.
		    FieldInfo fieldInfo = typeof(AudioGroupDefine).GetField("_audio", BindingFlags.NonPublic | BindingFlags.Instance);
		    
		    fieldInfo.SetValue(define, list);
			
			_LoadSEGroup(define);
			
		}
	    public static void LoadSEGroup(AudioGroupDefine define)
	    {
			if(isShuttingDown){return;}
			Instance._LoadSEGroup(define);
	    }
		void _LoadSEGroup(AudioGroupDefine define)
		{
			// The indexer replaces any group already loaded under the same name.
			_seGroup[define.groupName] = define;
		}
		
		/*===========================================================================*/
		/*!
		 * グループ破棄
		 * 
		 * @brief	グループ破棄
		 * @param	groupName: 破棄したいグループ名
		 * @retval	なし
		*/
		public static void UnLoadSEGroup(string groupName)
	    {
			if(isShuttingDown){return;}
			Instance._UnLoadSEGroup(groupName);
	    }
		void _UnLoadSEGroup(string groupName)
	    {
	        if(_seGroup == null){return;}
	        
			AudioGroupDefine define;
	        // An unknown group shows a debug message box for 5 seconds and changes nothing.
	        if(!_seGroup.TryGetValue(groupName, out define) ){
				DebugManager.DrawDebugMessageBox("UnLoadSEGroup Failed:" + groupName, 5.0f);
				return;
	        }
			
			
			// SE再生中であれば停止と削除
			if(_seObjectList == null) return;
			
			foreach(var so in _seObjectList)
			{
				// Any SE layer whose current clip name matches a clip in this group is stopped and
				// emptied before the group is dropped.
				if(so.Source != null && so.Source.clip != null && define.FindWithClipName(so.Source.clip.name) != null)
				{
					so.Source.Stop();
					so.Source.clip = null;
				}
			}
			
	        _seGroup.Remove(groupName);
	    }
	    void _UnLoadAllSEGroup()
	    {
	        if(_seGroup == null){return;}
	        // Iterates over a copy of the keys, because _UnLoadSEGroup removes entries and
	        // removing entries while enumerating a Dictionary throws.
	        foreach(var groupName in new List<string>(_seGroup.Keys))
			{
	            _UnLoadSEGroup(groupName);
	        }
	    }
		
	    public static Vector3 GetDefaultPosition()
	    {
			// Default SE position is the main camera's position, or the origin when there is no
			// main camera.
			return Camera.main != null ? Camera.main.transform.position : Vector3.zero;
	    }
		
		/*===========================================================================*/
		/*!
		 * SE再生
		 * 
		 * @brief	SE再生
		 * @param	group: SEのグループ名
		 * @param	shortName: SE名
		 * @param	delay: 再生時間
		 * @retval	再生したレイヤー番号
		*/
		public static int PlaySE(string group, string shortName)
	    {
			// Each overload funnels into the five-argument version; layer -1 means pick a free
			// layer automatically.
			return PlaySE(group, shortName, 0.0f, -1, GetDefaultPosition());
	    }
	    public static int PlaySE(string group, string shortName, float delay)
	    {
	        return PlaySE(group, shortName, delay, -1, GetDefaultPosition());
	    }
	    public static int PlaySE(string group, string shortName, int layer)
	    {
	        return PlaySE(group, shortName, 0.0f, layer, GetDefaultPosition());
	    }
	    public static int PlaySE(string group, string shortName, float delay, int layer)
	    {
	        return PlaySE(group, shortName, delay, layer, GetDefaultPosition());
	    }
	    public static int PlaySE(string group, string shortName, Vector3 soundPosition)
	    {
			return PlaySE(group, shortName, 0.0f, -1, soundPosition);
	    }
	    public static int PlaySE(string group, string shortName, float delay, Vector3 soundPosition)
	    {
			return PlaySE(group, shortName, delay, -1, soundPosition);
	    }
	    public static int PlaySE(string group, string shortName, float delay, int layer, Vector3 soundPosition)
	    {
			// During shutdown this returns 0 without playing anything.
			if(isShuttingDown){return 0;}
			return Instance._PlaySE(group, shortName, delay, layer, soundPosition);
	    }
	    
	    /*===========================================================================*/
	    /*!
	     * SE再生
	     * 
	     * @brief	SE再生
	     * @param	clip:  SEのAudioClip
	     * @param	delay: 再生時間
	     * @retval	再生したレイヤー番号
	    */
	    public static int PlaySE(AudioClip clip)
	    {
			return PlaySE(clip, 0.0f, -1, GetDefaultPosition());
	    }
	    public static int PlaySE(AudioClip clip, float delay)
	    {
	        return PlaySE(clip, delay, -1, GetDefaultPosition());
	    }
	    public static int PlaySE(AudioClip clip, int layer)
	    {
	        return PlaySE(clip, 0.0f, layer, GetDefaultPosition());
	    }
	    public static int PlaySE(AudioClip clip, float delay, int layer)
	    {
	        return PlaySE(clip, delay, layer, GetDefaultPosition());
	    }
	    public static int PlaySE(AudioClip clip, Vector3 soundPosition)
	    {
			return PlaySE(clip, 0.0f, -1, soundPosition);
	    }
		public static int PlaySE(AudioClip clip, float delay, Vector3 soundPosition)
	    {
			return PlaySE(clip, delay, -1, soundPosition);
	    }
	    public static int PlaySE(AudioClip clip, float delay, int layer, Vector3 soundPosition)
	    {
			if(isShuttingDown){return 0;}
			return Instance._PlaySE(clip, delay, layer, soundPosition);
	    }
	    
	    
	    int _PlaySE(string groupName, string shortName, float delay, int layer, Vector3 soundPosition)
		{
			// 指定のグループを探す
			AudioGroupDefine group;
			// An unknown group shows a 5-second message box and returns -1.
			if(!_seGroup.TryGetValue(groupName, out group) ){
				DebugManager.DrawDebugMessageBox("PlaySE Failed:" + groupName + ", name:" + shortName, 5.0f);
				return -1;
			}
			
			// グループ内をショートネームで探す
			AudioDefine define = group.FindWithShortName(shortName);
			// A missing name or a missing clip logs an error, but only a missing name stops
			// playback.
			if(define == null || define.clip == null)
			{
				Debug.LogError( "SE ERROR::[" + shortName + "] is not Registered in [" + groupName + "]");
			}
			if(define == null){return -1;}
	        return _PlaySE(define.clip, delay, layer, soundPosition);
	    }
	    int _PlaySE(AudioClip clip, float delay, int layer, Vector3 soundPosition)
		{
	        ////////////////////////////////////////////////////
	        // 自動
	        ////////////////////////////////////////////////////
	        if(layer == -1)
	        {
	            // Automatic mode takes the first idle layer. For example, with layers 0 and 1
	            // playing and layer 2 idle, the result is 2.
	            for(int i = 0; i < _seObjectList.Length; i ++)
	            {
	                if(i > SoundManager.SE_AUTO_LAYER_MAX) break;
					
	                if(!_seObjectList[i].Source.isPlaying)
	                {
	                    layer = i;
	                    break;
	                }
	            }
				// If every searched layer is busy, nothing plays and -1 is returned.
				if(layer == -1)
				{
					return -1;
				}
	        }

			// An explicit layer is used as given: any sound on it is replaced, and it must lie in
			// 0 to 15.
			AudioSource source = _seObjectList[layer].Source;
			source.clip = clip;
			source.loop = false;
			
			// Each play resets the layer volume to the current SE global, so an earlier
			// SetSEVolume on this layer does not carry over.
			_seObjectList[layer].Volume = 1.0f * GLOBAL_SE_VOLUME;
			
			// Moves the layer's child object, which places the sound in the scene.
			source.transform.position = soundPosition;
			
			// The delay is in seconds.
			source.PlayDelayed(delay);
			
	        return layer;
	    }
		
		
	    /*===========================================================================*/
	    /*!
	     * SE停止
	     * 
	     * @brief	SE停止
	     * @param	layer: 停止したいレイヤー番号
	     * @retval	なし
	    */
	    public static void StopSE(int layer)
	    {
			if(isShuttingDown){return;}
			Instance._StopSE(layer);
	    }
	    
	    void _StopSE(int layer)
	    {
	        // Layer must lie in 0 to 15.
	        _seObjectList[layer].Source.Stop();
	    }

	    /*===========================================================================*/
	    /*!
	     * SE停止を全てのレイヤー番号で停止
	     * 
	     * @brief	SE停止を全てのレイヤー番号で停止
	     * @param	なし
	     * @retval	なし
	    */
	    public static void StopSE()
	    {
			if(isShuttingDown){return;}
			Instance._StopSE();
	    }
		
	    void _StopSE()
	    {
	        // Stops every SE layer whose source exists.
	        foreach(var seo in _seObjectList)
			{
	            if(seo.Source != null) {
					seo.Source.Stop();
				}
	        }
	    }
		
		/*===========================================================================*/
		/*!
		 * SE再生中かどうかを取得
		 * 
		 * @brief	SE再生中かどうかを取得
		 * @retval	false/再生していないとき
		*/
		public static bool IsPlaySE(int layer)
	    {
			if(isShuttingDown){return false;}
			return Instance._IsPlaySE(layer);
	    }
	    
	    bool _IsPlaySE(int layer)
	    {
	        // Layer must lie in 0 to 15.
	        return _seObjectList[layer].Source.isPlaying;
	    }
		
		public static AudioSource GetSESource(int layer)
	    {
			if(isShuttingDown){return null;}
			return Instance._GetSESource(layer);
		}
		
		AudioSource _GetSESource(int layer)
	    {
			// A negative layer, such as the -1 returned when PlaySE fails, gives null instead of
			// indexing the array.
			if(layer < 0){
				return null;
			}
	        return _seObjectList[layer].Source;
	    }
		
		public static void SetSEVolume(int layer, float volume)
		{
			if(isShuttingDown){return;}
			Instance._SetSEVolume(layer, volume);
		}
		void _SetSEVolume(int layer, float volume)
		{
			// Volume 0.8 with GLOBAL_SE_VOLUME 0.5 sets the source to 0.4; the next play on this
			// layer resets it.
			_seObjectList[layer].Volume = volume * GLOBAL_SE_VOLUME;
		}
		
		
	  ///////////////////////////////////////////////
	 // ボイス
	///////////////////////////////////////////////
		
		/*===========================================================================*/
		/*!
		 * ボイス再生
		 * 
		 * @brief	ボイス再生
		 * @param	audio: ボイスのオーディオクリップ
		 * @retval	再生レイヤー番号
		*/
		public static int PlayVoice(AudioClip ac)
	    {
			if(isShuttingDown){return 0;}
			return Instance._PlayVoice(ac, -1);
	    }
		public static int PlayVoice(AudioClip ac, int layer)
	    {
			if(isShuttingDown){return 0;}
	        return Instance._PlayVoice(ac, layer);
	    }
		
		int _PlayVoice(AudioClip ac, int layer)
	    {
	        // A null clip logs an error and returns -1 without touching any layer.
	        if(ac == null)
			{
	            Debug.LogError("PlayVoice: audio clip is null");
				return -1;
	        }
	        
			if(layer == -1)
			{
				// Automatic layer choice returns -1 when all voice layers are busy.
				layer = _GetEmptyVoiceLayer();
			}
			
	        // When no layer was found, nothing plays and -1 is returned.
	        if(layer >= 0)
			{
                // An explicit layer replaces whatever voice it was playing.
                SoundObject so = _voiceObjectList[layer];
                so.Source.clip = ac;
                so.Source.loop = false;				
				// Voice volume is reset to the voice global on each play.
				so.Volume = 1.0f * GLOBAL_VOICE_VOLUME;

				// Once this source is playing, Update starts ducking the BGM.
				so.Source.Play();
			}
			
	        return layer;
		}

		/*===========================================================================*/
		/*!
		 * 指定したレイヤー番号のVoiceが再生中か
		 * 
		 * @brief	指定したレイヤー番号のVoiceが再生中か
		 * @param	layer: チェックしたいレイヤー番号
		 * @retval	再生していない時はfalseを返す
		*/
		public static bool IsPlayVoice(int layer)
	    {
			if(isShuttingDown){return false;}
	        return Instance._IsPlayVoice(layer);
	    }
		
		bool _IsPlayVoice(int layer)
	    {
	        return _voiceObjectList[layer].Source.isPlaying;
	    }
		

		/*===========================================================================*/
		/*!
		 * 空いているレイヤーを取得する
		 * 
		 * @brief	空いているレイヤーを取得する
		 * @param	なし
		 * @retval	空いているレイヤーの番号
		*/
		public static int GetEmptyVoiceLayer()
	    {
			if(isShuttingDown){return -1;}
			return Instance._GetEmptyVoiceLayer();
		}
		int _GetEmptyVoiceLayer()
	    {
	        int layer = -1;
			
	        // Returns the first idle voice layer in 0 to 2, or -1 when all are busy.
	        for(int i = 0; i < _voiceObjectList.Length; i ++)
	        {
	            if(i > SoundManager.VOICE_LAYER_MAX) break;

	            if(!_voiceObjectList[i].Source.isPlaying)
	            {
					layer = i;
					break;
	            }
	        }
	        
	        return layer;
	    }
		
		public static AudioSource GetVoiceSource(int layer)
	    {
			if(isShuttingDown){return null;}
			return Instance._GetVoiceSource(layer);
		}
		
		AudioSource _GetVoiceSource(int layer)
	    {
	        // レイヤー省略
	        if(layer == -1)
	        {
				// Layer -1 means any idle layer; the result is null when none is idle.
				layer = GetEmptyVoiceLayer();
				if(layer == -1)
				{
					return null;
				}
	        }
			
	        return _voiceObjectList[layer].Source;
		}
		
		
		/*===========================================================================*/
		/*!
		 * 指定したレイヤー番号のVoiceを停止
		 * 
		 * @brief	指定したレイヤー番号のVoiceを停止
		 * @param	layer: 停止するレイヤー番号
		 * @retval	なし
		*/
		public static void StopVoice(int layer)
	    {
			if(isShuttingDown){return;}
			Instance._StopVoice(layer);
	    }
		
		void _StopVoice(int layer)
	    {
	        // Layer must lie in 0 to 2.
	        _voiceObjectList[layer].Source.Stop();
	    }
		
		
		/*===========================================================================*/
		/*!
		 * すべてのレイヤー番号Voiceを停止
		 * 
		 * @brief	すべてのレイヤー番号Voiceを停止
		 * @param	なし
		 * @retval	なし
		*/
		public static void StopVoice()
	    {
			if(isShuttingDown){return;}
	        Instance._StopVoice();
	    }
		
		void _StopVoice()
	    {
	        // Stops every voice layer whose source exists.
	        foreach(var vo in _voiceObjectList)
			{
	            if(vo.Source != null){
					vo.Source.Stop();
				}
			}
	    }
		
		
		/*===========================================================================*/
		/*!
		 * すべての再生一を設定変更
		 * 
		 * @brief	すべての再生一を設定変更
		 * @param	pitch: 変更したい値
		 * @retval	なし
		*/
		public static void SetPitch(float pitch)
	    {
			if(isShuttingDown){return;}
			Instance._SetPitchAll(pitch);
	    }
		
		void _SetPitchAll(float pitch)
	    {
	        // Applies one pitch to the BGM and, through -1, to every SE and voice layer.
	        _SetBGMPitch(pitch);
	        _SetSEPitch(pitch, -1);
	        _SetVoicePitch(pitch, -1);
	    }
		
		/*===========================================================================*/
		/*!
		 * BGMの再生一を設定変更
		 * 
		 * @brief	BGMの再生一を設定変更
		 * @param	pitch: 変更したい値
		 * @retval	なし
		*/
		public static void SetBGMPitch(float pitch)
	    {
			if(isShuttingDown){return;}
			Instance._SetBGMPitch(pitch);
	    }
		void _SetBGMPitch(float pitch)
	    {
			bgmSource.pitch = pitch;
	    }
		
		/*===========================================================================*/
		/*!
		 * SEの再生一を設定変更
		 * 
		 * @brief	SEの再生一を設定変更
		 * @param	pitch: 変更したい値
		 * @retval	なし
		*/
		public static void SetSEPitch(float pitch, int layer = -1)
	    {
			if(isShuttingDown){return;}
			Instance._SetSEPitch(pitch, layer);
	    }
		void _SetSEPitch(float pitch, int layer)
	    {
	        for(int i = 0; i < _seObjectList.Length; i ++)
	        {
	            // A layer of 0 or more changes only that layer; any negative layer changes all of
	            // them.
	            if(layer >= 0 && i != layer) continue;
	            _seObjectList[i].Source.pitch = pitch;
	        }
	    }
		
		
		
		/*===========================================================================*/
		/*!
		 * ボイスの再生一を設定変更
		 * 
		 * @brief	ボイスの再生一を設定変更
		 * @param	pitch: 変更したい値
		 * @retval	なし
		*/
		public static void SetVoicePitch(float pitch, int layer = -1)
	    {
			if(isShuttingDown){return;}
			Instance._SetVoicePitch(pitch, layer);
	    }
		void _SetVoicePitch(float pitch, int layer)
	    {
	        for(int i = 0; i < _voiceObjectList.Length; i ++)
	        {
	            // Layer selection works as for SE: a negative layer means every voice layer.
	            if(layer >= 0 && i != layer){
					continue;
				}
				_voiceObjectList[i].Source.pitch = pitch;
	        }
	    }
		
		
		
		/*===========================================================================*/
		/*!
		 * ボイスのパラメータを設定変更
		 * 
		 * @brief	ボイスの再生一を設定変更
		 * @param	spatialBlend: 変更したい値
		 * @retval	なし
		*/
		public static void SetVoiceSpatializer(bool spatialize=false, float spatialBlend=0.0f, float minDistance=1f, float maxDistance=500f, int layer = -1)
	    {
			if(isShuttingDown){return;}
			Instance._SetVoiceSpatializer(spatialize, spatialBlend, minDistance, maxDistance, layer);
	    }
		void _SetVoiceSpatializer(bool spatialize, float spatialBlend, float minDistance, float maxDistance, int layer)
	    {
	        for(int i = 0; i < _voiceObjectList.Length; i ++)
	        {
	            // A negative layer applies the settings to every voice layer.
	            if(layer >= 0 && i != layer){continue;}
				
				AudioSource source = _voiceObjectList[i].Source;
				source.spatialize = spatialize;
				// The default spatialBlend of 0 plays voices in 2D, and values toward 1 make the
				// distance range below take effect.
				source.spatialBlend = spatialBlend;
				source.minDistance = minDistance;
				source.maxDistance = maxDistance;
	        }
	    }
		
		
	  /////////////////////////////
	 // 拡張クラス
	/////////////////////////////
		
		/*===========================================================================*/
		/*!
		 * SEを管理するクラス
		 * 
		 * @brief	SEを管理するクラス
		 * @param	Dictionary<string, AudioClip>
		 * @retval	なし
		*/
		class SoundGroup
		{
			/// <summary>
			/// Keeps the caller's dictionary itself, so ClipRelease empties that same dictionary.
			/// </summary>
			Dictionary<string, AudioClip> _dataMap;


		    /*===========================================================================*/
		    /*!
		     * コンストラクタ
		     * 
		     * @brief	コンストラクタ
		     * @param	今のところ使っていない
		     * @retval	なし
		    */
		    public SoundGroup(Dictionary<string, AudioClip> _dataMap)
		    {
		        this._dataMap = _dataMap;
		    }

		    /*===========================================================================*/
		    /*!
		     * SEの取得
		     * 
		     * @brief	SEの取得
		     * @param	SEの名前
		     * @retval	SEのAudioClip
		    */
		    public AudioClip GetSoundEffect(string name)
		    {
		        AudioClip value;
				// On a miss, shows a 3-second message box and returns null, the value TryGetValue
				// leaves in the out variable.
				if(!_dataMap.TryGetValue(name, out value)){
		            DebugManager.DrawDebugMessageBox("SoundEffect not found : " + name, 3.0f);
		        }
		        
		        return value;
		    }

		    /*===========================================================================*/
		    /*!
		     * SE全てを解放
		     * 
		     * @brief	SE全てを解放
		     * @param	なし
		     * @retval	なし
		    */
		    public void ClipRelease()
		    {
		    	// Frees every clip asset before clearing the map.
		    	foreach(var pair in _dataMap)
				{
		            Resources.UnloadAsset(pair.Value);
		        }
				_dataMap.Clear();
		    }
		    public bool IsContains(string name)
		    {
		    	AudioClip value;
		    	// Only reports whether the name is present; the clip is discarded.
		    	return(_dataMap.TryGetValue(name, out value));
		    }
		}
		
		/* @brief	音周りのクラス */
		class SoundObject
		{
	        /// <summary>
	        /// Pairs one AudioSource with a stored volume; Source must be set before Volume is
	        /// assigned.
	        /// </summary>
	        public AudioSource Source { get; set; }

			float	_volume;
			/// <summary>
			/// The setter writes straight through to Source.volume, so callers pass the
			/// already-scaled value.
			/// </summary>
			public float Volume
			{
				get{	return _volume;	}
				set {
					_volume	 = value;
					Source.volume = _volume;
				}
			}

			/// <summary>
			/// Starts at volume 1 without touching any source, because none is attached yet.
			/// </summary>
			public SoundObject()
			{
				Source 		= null;
				_volume		= 1.0f;
			}
		}
		class VoiceObject
		{
			/// <summary>
			/// Same pattern as SoundObject, with AudioObject as the source that receives each
			/// Volume write.
			/// </summary>
			public AudioSource AudioObject { get; set; }
			float	_volume;
			public float Volume
			{
				get{	return _volume;	}
				set {
					_volume	 = value;
					AudioObject.volume = _volume;
				}
			}

			public VoiceObject()
			{
				AudioObject 		= null;
				_volume		= 1.0f;
			}
		}
		
		/// <summary>
		/// Selects which branch Update takes for BGM: no fade, fade to silence then stop, or fade
		/// up from silence.
		/// </summary>
		enum FadeMode
		{
			NONE,
			FADE_OUT,
			FADE_IN
		}
	}
}
