/*
 * Hides the banner ad and loads the next scene in build order asynchronously.
 */
using UnityEngine;
using System.Collections;

public class LoadingScene : MonoBehaviour {

	IEnumerator Start () {
        LanletraPlugin.instance.HideBanner();
        yield return Application.LoadLevelAsync(Application.loadedLevel+ 1);
    }
}
