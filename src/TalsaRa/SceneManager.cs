/*
 * Loads one scene at a time asynchronously, holding activation back until loading is done and, if
 * asked, until the game calls Complete. RequestScene sets the target and starts the LoadNextScene
 * coroutine. The coroutine reports progress through updateEvent, moves the current scene to
 * previous, and fires completeEvent. It then activates the scene and clears the request's
 * callbacks. On wake the manager records the active scene, and in Start it can jump to a default
 * scene.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TalsaRa
{ 
	public class SceneManager : MonoBehaviourSingleton<SceneManager>
	{
		public bool gotoDefaultScene = false;
		public string defaultScene	= string.Empty;

        ProjectScene _prevScene = null;

		ProjectScene _currentScene = null;

		ProjectScene _targetScene = null;

        public bool useIndicator = false;

		bool _changing = false;

		bool _complete = false;

		public event SceneChangeParms.UpdateAction updateEvent;

		public event SceneChangeParms.CompleteAction completeEvent;

		public ProjectScene CurrentScene
		{
			get{ return _currentScene;}
		}

        public ProjectScene PrevScene
        {
            get{ return _prevScene;}
        }

		protected override void	 OnAwake()
		{
			DontDestroyOnLoad (gameObject);

			_changing = false;

			_complete = false;

			string levelName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

			// Parse returns the cached value for this name, so the match in the loop below finds
			// the same object.
			_currentScene = PartialEnum<ProjectScene>.Parse(levelName);

			ProjectScene[] scenes = PartialEnum<ProjectScene>.GetValues();
			foreach(ProjectScene scene in scenes)
			{
				if(scene.ToString() == levelName)
				{
					_currentScene = scene;
				}

				if(scene.ToString() == defaultScene)
				{
					_targetScene = scene;
				}
			}

			// With no matching defaultScene the target stays the current scene, so Start does not
			// load anything.
			if(_targetScene == null)
			{
				_targetScene = _currentScene;
			}
		}

		void Start()
		{
            Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);

			if((gotoDefaultScene) && (_currentScene != _targetScene))
			{
				RequestScene(_targetScene);
			}
			else
			{
				_targetScene = _currentScene;
			}
		}

		private IEnumerator LoadNextScene(SceneChangeParms parms)
		{
            if (useIndicator)
            {
                Handheld.StartActivityIndicator();
            }

			string nextSceneName = _targetScene.ToString();
			Debug.Log(string.Format("=== SceneManager Load Start {0}",nextSceneName));

			AsyncOperation async = null;

			if(parms.IsAdditive)
			{
				async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(nextSceneName,LoadSceneMode.Additive);
			}
			else
			{
				async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(nextSceneName,LoadSceneMode.Single);
			}

			// With activation off, Unity stops reporting progress at 0.9, which is why that value
			// marks the end of loading.
			async.allowSceneActivation = false;

			while(true)
			{
				if(updateEvent != null)
				{
					// Scales progress to the range 0 to 1: a raw 0.45 is reported as 0.5, and 0.9
					// as 1.
					float progress = async.progress / 0.9f;	
					updateEvent(progress);
				}
				
				// Yields before the check, so updateEvent fires at least once even for a load that
				// has already finished.
				yield return 0;

				if(async.progress >= 0.9f)
				{
					break;	
				}
			}

	        // Current and previous change before activation, so completeEvent handlers already see
	        // the new scene as current.
	        _prevScene = _currentScene;
			_currentScene = _targetScene;

			if(completeEvent != null)
			{
				completeEvent();
			}

			if(parms.IsWaitComplete)
			{
				while(!_complete)
				{
					yield return 0;
				}

				// Reset so the next waiting change needs its own Complete call.
				_complete = false;
			}

			parms.Clear();

			// Cleared before activation, so a new request made while the scene activates is
			// accepted.
			_changing = false;

			Debug.Log(string.Format("=== SceneManager Load Complete {0} (prev={1} current={2})",nextSceneName,_prevScene,_currentScene));
			async.allowSceneActivation = true;

            if (useIndicator)
            {
                Handheld.StopActivityIndicator();
            }
		}

		void _RequestScene(ProjectScene targetScene,SceneChangeParms parms)
		{
			if(_changing)
			{
				Debug.LogError("SceneManager: changing " + _targetScene + " now, so cant change " + targetScene);
				parms.Clear();
                return;
			}

			// A request for the current scene only logs a warning; the scene is still loaded
			// again.
			if(_currentScene == targetScene)
			{
				Debug.LogWarning("SceneManager: targetScene is same current scene");
			}

			_changing = true;

			_targetScene = targetScene;

			StartCoroutine( LoadNextScene(parms) );
		}

		public static bool IsChangeScene()
		{
			return Instance._changing;
		}

        /// <summary>
        /// シーン遷移グラフィック等を表示し終え、ユーザーからの入力を許可する時などに呼び出して下さい。
        /// </summary>
        public static void Complete()
		{
			// Logs an error but still sets the flag, which then lets the next waiting change pass
			// at once.
			if( ! Instance._changing)
			{
				Debug.LogError("not changing scene");
			}

 			Instance._complete = true;
		}

		public static void RequestScene(ProjectScene targetScene)
		{
			Instance._RequestScene(targetScene,new SceneChangeParms());
		}

		public static void RequestScene(ProjectScene targetScene,SceneChangeParms parms)
		{	
			Instance._RequestScene(targetScene,parms);
		}
	}
}
