/*
 * Collects options for one scene change through chained calls: progress and completion callbacks,
 * additive loading, and waiting for SceneManager.Complete. The callbacks are added to the
 * SceneManager singleton's shared events as soon as they are set, and SceneManager calls Clear
 * after the load, or when it refuses the request, to remove them.
 */
using UnityEngine;

namespace TalsaRa
{ 
	public class SceneChangeParms
	{
		public delegate void UpdateAction(float progress);

		public delegate void CompleteAction();

		SceneChangeParms.UpdateAction _onUpdate = null;

		SceneChangeParms.CompleteAction _onComplete = null;

		bool _isAdditive  = false;

        bool _isWaitComplete = false;

		public SceneChangeParms()
		{
			_isAdditive      = false;
            _isWaitComplete  = false;
		}

		public bool IsAdditive
		{
			get{ return _isAdditive; }
		}

        public bool IsWaitComplete
        {
            get { return _isWaitComplete; }
        }

		public SceneChangeParms OnUpdate(SceneChangeParms.UpdateAction e)
		{
			_onUpdate = e;
			// Subscribing here means the handler also fires for any load already running, not only
			// the one this object is passed to.
			if(_onUpdate != null)
			{
				SceneManager.Instance.updateEvent += _onUpdate; 
			}
			return this;
		}

		public SceneChangeParms OnComplete(SceneChangeParms.CompleteAction e)
		{
			_onComplete = e;
			if(_onComplete != null)
			{
				SceneManager.Instance.completeEvent += _onComplete; 
			}

			return this;
		}

        /// <summary>
        /// With this set, the new scene is not activated until SceneManager.Complete is called.
        /// </summary>
        public SceneChangeParms SwitchWaitCompleteMode()
        {
            _isWaitComplete  = true;
            
            return this;
        }

		public SceneChangeParms SwitchLoadAdditiveMode()
		{
			_isAdditive  = true;
		
			return this;
		}

		/// <summary>
		/// Removes only the handlers held in the fields, which are the last ones passed to OnUpdate
		/// and OnComplete.
		/// </summary>
		public void Clear()
		{
			if(_onUpdate != null) 
			{
				SceneManager.Instance.updateEvent -= _onUpdate;
			}
				
			if(_onComplete != null) 
			{
                SceneManager.Instance.completeEvent -= _onComplete;
			}
		}
	}
}
