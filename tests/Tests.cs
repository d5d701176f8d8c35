using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a new engine, plays through the example's scenes and checks what the player sees
/// or what is saved.
/// </summary>
public class Tests
{
    /// <summary>A new engine at the main menu, then the given scene in the build order.</summary>
    static void Open(int scene, Action saved = null)
    {
        Host.Reset();
        Host.scenes = Scenes.build_order;
        DataStorage.current_mode = DataStorage.current_level = 0;
        DataStorage.bonus_level = -1;
        saved?.Invoke();
        Application.LoadLevel(0);
        Host.Run(0.1f);
        if (scene != 1)
            Go(scene);
    }
    static void Go(int scene)
    {
        Application.LoadLevel(scene);
        Host.Run(0.1f);
    }
    static T Get<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }
    static GameObject Named(string name)
    {
        return Host.roots.Select(root => Named(root.transform, name)).FirstOrDefault(found => found != null);
    }
    static GameObject Named(Transform parent, string name)
    {
        if (parent.gameObject.name == name)
            return parent.gameObject;
        for (int i = 0; i < parent.childCount; i++)
        {
            GameObject found = Named(parent.GetChild(i), name);
            if (found != null)
                return found;
        }
        return null;
    }

    [Fact]
    public void ModeSelection_free_mode_opens_once_unlocked()
    {
        Open(2);
        Get<ModeSelection>().ControlsHandling("Free");
        Host.Frame();
        Assert.True(Named("free mode locked dialogue").activeSelf);
        Assert.Equal(2, Application.loadedLevel);
        DataStorage.FreeMode(1);
        Get<ModeSelection>().ControlsHandling("Free");
        Host.Frame();
        Assert.Equal(1, DataStorage.current_mode);
        Assert.Equal(-1, DataStorage.bonus_level);
        Assert.Equal(3, Application.loadedLevel);
    }
}
