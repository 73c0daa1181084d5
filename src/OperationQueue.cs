/*
 * Runs keyed jobs in first-in, first-out order with at most a fixed number in flight, and merges
 * repeat requests for the same key into one job. Enqueue records per-key callbacks and calls
 * Process, which hands keys to the abstract Process(K) that a subclass implements. The subclass
 * must report each result through FinishProcess, which frees a slot, runs the global and per-key
 * callbacks, and then either starts more work or raises OnDidStop. Pausing only stops new jobs
 * from starting; jobs already in flight still finish.
 */
using System.Collections.Generic;

public abstract class OperationQueue<K,V>
{
    /// <summary>
    /// Wraps one caller's callback so Enqueue can return a handle for it.
    /// </summary>
    public class EnqueueOperation
    {
        public OnDidProcessHandler handler;

        public EnqueueOperation(OnDidProcessHandler handler)
        {
            this.handler = handler;
        }
    }

    public delegate void OnDidStopHandler();

    public delegate void OnDidProcessHandler(K k, V v);

    public event OnDidStopHandler OnDidStop;

    public event OnDidProcessHandler OnDidProcess;

    protected int _simultaneous;

    protected int _maxSimultaneous;

    /// <summary>
    /// Holds every key that is queued or in flight; the value is null until a callback is attached.
    /// </summary>
    protected Dictionary<K, List<EnqueueOperation>> _keys;

    /// <summary>
    /// Keys waiting to start, oldest first; a key appears here at most once because Enqueue checks
    /// _keys first.
    /// </summary>
    protected List<K> _queue;

    protected bool _isPaused;

    public bool IsPaused
    {
        get { return _isPaused; }
        set
        {
            // Unpausing starts waiting work again; setting the same value again does nothing.
            if (value != _isPaused)
            {
                _isPaused = value;
                if (!_isPaused)
                {
                    Process();
                }
            }
        }
    }

    public bool IsRunning
    {
        get { return _simultaneous > 0; }
    }

    protected bool IsEmpty
    {
        get { return _queue.Count == 0; }
    }

    public OperationQueue(int maxSimultaneous, int capacity)
    {
        _simultaneous = 0;
        _maxSimultaneous = maxSimultaneous;
        _queue = new List<K>(capacity);
        _keys = new Dictionary<K, List<EnqueueOperation>>(capacity);
    }

    protected bool Contains(K k)
    {
        return _keys.ContainsKey(k);
    }

    protected EnqueueOperation EnqueueNew(K k, OnDidProcessHandler h)
    {
        List<EnqueueOperation> ops = null;
        EnqueueOperation enqueueOperation = null;
        if (h != null)
        {
            ops = new List<EnqueueOperation>(1);
            enqueueOperation = new EnqueueOperation(h);
            ops.Add(enqueueOperation);
        }
        // A null list is stored when no callback is given, so ProcessHandlers must accept null.
        _keys[k] = ops;
        _queue.Add(k);
        return enqueueOperation;
    }

    /// <summary>
    /// Also reached while the key is in flight, so the callback joins the running job instead of
    /// starting another one.
    /// </summary>
    protected EnqueueOperation EnqueueExisting(K k, OnDidProcessHandler h)
    {
        EnqueueOperation result = null;
        if (h != null)
        {
            List<EnqueueOperation> list = _keys[k];
            if (list == null)
            {
                list = new List<EnqueueOperation>(1);
                _keys[k] = list;
            }
            result = new EnqueueOperation(h);
            list.Add(result);
        }
        return result;
    }

    public EnqueueOperation Enqueue(K k, OnDidProcessHandler h = null)
    {
        EnqueueOperation result;
        if (Contains(k))
        {
            result = EnqueueExisting(k, h);
        }
        else
        {
            result = EnqueueNew(k, h);
        }
        // Starts work at once if a slot is free; with a maximum of 2 and one job running, this key
        // starts now.
        Process();
        return result;
    }

    protected void Process()
    {
        while (_simultaneous < _maxSimultaneous && !_isPaused && !IsEmpty)
        {
            Dequeue();
        }
    }

    protected void Dequeue()
    {
        K k = _queue[0];
        _queue.RemoveAt(0);
        _simultaneous++;
        // The subclass may call FinishProcess synchronously here, which re-enters Process; the
        // loop condition is read again after each call.
        Process(k);
    }

    protected abstract void Process(K k);

    protected void FinishProcess(K k, V v)
    {
        // The key must still be in _keys, so FinishProcess has to run exactly once for each key
        // given to Process(K).
        List<EnqueueOperation> ops = _keys[k];
        // Removed before the callbacks run, so a callback can enqueue the same key as a fresh job.
        _keys.Remove(k);
        _simultaneous--;
        ProcessHandlers(ops, k, v);
        if (_simultaneous == 0 && (_isPaused || IsEmpty))
        {
            if (OnDidStop != null)
            {
                OnDidStop();
            }
        }
        else
        {
            Process();
        }
    }

    /// <summary>
    /// Returns how many callbacks ran: one global subscriber plus two attached handlers gives 3.
    /// </summary>
    protected virtual uint ProcessHandlers(List<EnqueueOperation> ops, K k, V v)
    {
        uint count = 0u;
        if (OnDidProcess != null)
        {
            count += 1;
            OnDidProcess(k, v);
        }
        if (ops != null)
        {
            for (int i = 0; i < ops.Count; i++)
            {
                EnqueueOperation enqueueOperation = ops[i];
                if (enqueueOperation != null && enqueueOperation.handler != null)
                {
                    count += 1;
                    enqueueOperation.handler(k, v);
                }
            }
        }
        return count;
    }
}
