using Ralletro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>What several tests repeat: starting the main scene and reading its objects.</summary>
public static class Helpers
{
    /// <summary>A fresh player with the example's main scene after its first frame.</summary>
    public static MainContext StartMainScene()
    {
        Host.Reset();
        var context = MainScene.Build();
        Host.Frame();
        return context;
    }

    public static T Get<T>(object target, string field) => Host.Get<T>(target, field);

    public static string Text(object target, string field) => Host.Get<Text>(target, field).text;

    public static bool Active(object target, string field) =>
        Host.Get<Object>(target, field) switch
        {
            GameObject go => go.activeInHierarchy,
            Component c => c.gameObject.activeInHierarchy,
            _ => false
        };

    /// <summary>Active children of a transform field.</summary>
    public static int ActiveChildren(object target, string field)
    {
        int count = 0;
        foreach (Transform child in Host.Get<Transform>(target, field))
            if (child.gameObject.activeSelf)
                count++;
        return count;
    }
}
