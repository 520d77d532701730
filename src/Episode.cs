/*
 * Base for scripted episodes: Awake registers the single Instance, and Begin runs Tell inside a
 * wrapper coroutine that locks the mansion, unlocks it afterwards, invokes the optional completion
 * callback, then destroys the episode object, which clears Instance.
 */
using System.Collections;
using UnityEngine;

public abstract class Episode : MonoBehaviour 
{
    public static Episode Instance { get; private set; }

    public Coroutine Begin(System.Action onEpisodeCompleted = null)
    {
        return StartCoroutine(_Tell(onEpisodeCompleted));
    }

    protected abstract IEnumerator Tell();

    protected virtual void Awake()
    {
        Instance = this;
    }

    protected virtual void Cut()
    {
        StopAllCoroutines();
    }

    private IEnumerator _Tell(System.Action onEpisodeCompleted)
    {
        Mansion.Lock(0f);
        yield return Tell();
        Mansion.Unlock(0f);

        if(onEpisodeCompleted != null) onEpisodeCompleted();

        Destroy(gameObject);
    }

    private void OnDestroy()
    {
        Instance = null;
    }
}
