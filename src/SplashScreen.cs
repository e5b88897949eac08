/*
 * Loading screen: StartSplash shows the splash, waits one second, then loads the level
 * asynchronously while Update shows the percent done. Half a second after loading ends, it frees
 * unused assets, destroys itself and marks the GameManager as joined.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class SplashScreen : MonoBehaviour
{
	private AsyncOperation async;

	public dfLabel splashText;

	public dfLabel lblProgress;

	public dfTextureSprite splash;

	private void Awake()
	{
		// The parent survives scene changes so the coroutine and label keep running during the
		// load; StartLevel destroys it.
		UnityEngine.Object.DontDestroyOnLoad(base.transform.parent.gameObject);
		splash.Texture = Resources.Load("Parkour2Pozadinska", typeof(Texture)) as Texture;
	}

	public void StartSplash(int level)
	{
		// A level of -1 does nothing.
		if (level != -1)
		{
			splashText.Opacity = 1f;
			splash.Opacity = 1f;
			StartCoroutine(StartAsync(level));
		}
	}

	public IEnumerator StartAsync(int level)
	{
		yield return new WaitForSeconds(1f);
		async = Application.LoadLevelAsync(level);
		while (!async.isDone)
		{
			yield return null;
		}
		Invoke("StartLevel", 0.5f);
	}

	private void StartLevel()
	{
		Resources.UnloadUnusedAssets();
		UnityEngine.Object.Destroy(base.transform.parent.gameObject);
		GameManager gameManager = UnityEngine.Object.FindObjectOfType(typeof(GameManager)) as GameManager;
		gameManager.joined = true;
	}

	private void Update()
	{
		if (async != null)
		{
			// For example, progress 0.456 shows "46 %".
			lblProgress.Text = Mathf.Round(async.progress * 100f) + " %";
		}
	}
}
