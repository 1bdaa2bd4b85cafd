/*
 * Tests the race's notice feed on hand-built parts: the constructor wires a panel, icons and one
 * prefab per notice kind, then each test adds racers, posts notices through GameFlowInfo.Instance
 * and reads the panel's visible children in order. They check how many hits show, which notice
 * gets reused, and when one leaves.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RaceNoticeTests : RaceTest
{
    readonly GameFlowInfo feed;

    public RaceNoticeTests()
    {
        // As the race scene holds it: the feed's panel, the icons, and the three notice prefabs.
        var go = new GameObject("GameFlowInfo");
        feed = go.AddComponent<GameFlowInfo>();
        feed.panel = new GameObject("Panel");
        feed.panel.transform.SetParent(go.transform);
        feed.IconData = ScriptableObject.CreateInstance<PowerupIconData>();
        feed.IconData.MineIcon = new Sprite();
        feed.IconData.SawIcon = new Sprite();
        feed.IconData.FinishIcon = new Sprite();
        feed.justText = NoticePrefab<JustTextUI>();
        feed.oneText = NoticePrefab<OneTextUI>();
        feed.twoText = NoticePrefab<TwoTextUI>();
    }

    /// <summary>
    /// The is-checks add the icon and right-text parts only to kinds that have those fields, so one
    /// helper builds all three prefabs.
    /// </summary>
    static GameObject NoticePrefab<T>() where T : JustTextUI
    {
        var prefab = new GameObject(typeof(T).Name);
        EngineLoop.MakePrefab(prefab);
        var notice = prefab.AddComponent<T>();
        notice.LeftTextContainer = Part<TextMeshProUGUI>(prefab, "Left");
        if (notice is OneTextUI one) one.IconContainer = Part<Image>(prefab, "Icon");
        if (notice is TwoTextUI two) two.RightTextContainer = Part<TextMeshProUGUI>(prefab, "Right");
        return prefab;
    }

    static T Part<T>(GameObject prefab, string name) where T : Component
    {
        var part = new GameObject(name);
        part.transform.SetParent(prefab.transform);
        return part.AddComponent<T>();
    }

    /// <summary>
    /// Hidden children are left out, so a notice that has left is not counted though it stays under
    /// the panel for reuse.
    /// </summary>
    T[] Shown<T>() where T : Component
    {
        return Enumerable.Range(0, feed.panel.transform.childCount)
            .Select(i => feed.panel.transform.GetChild(i))
            .Where(child => child.gameObject.activeInHierarchy)
            .Select(child => child.GetComponent<T>()).ToArray();
    }

    [Fact]
    public void TheFeedShowsTheThreeNewestHitsWithTheNewestLast()
    {
        AddRacer(1, "Anna", 0f);
        AddRacer(2, "Bob", 0f);
        AddRacer(3, "Speedster", 0f);
        GameFlowInfo.Instance.SetNewItemWithTwo(1, 2, PowerUpType.RunMine);
        GameFlowInfo.Instance.SetNewItemWithTwo(2, 1, PowerUpType.RunMine);
        GameFlowInfo.Instance.SetNewItemWithTwo(3, 1, PowerUpType.RunMine);
        // Index 0 is the oldest of the three hits; after a fourth, this same object must come back
        // as the last child.
        var oldest = Shown<TwoTextUI>()[0];

        GameFlowInfo.Instance.SetNewItemWithTwo(1, 3, PowerUpType.RunSaw);
        EngineLoop.Frame();

        var shown = Shown<TwoTextUI>();
        // Speedster shows as its first six letters and a dot, while Anna and Bob stay whole; the
        // owner is left, the one hit right.
        Assert.Equal(new[] { "Bob>Anna", "Speeds.>Anna", "Anna>Speeds." },
            shown.Select(notice => notice.LeftTextContainer.text + ">" + notice.RightTextContainer.text));
        Assert.Same(oldest, shown[2]);
        Assert.Same(feed.IconData.SawIcon, shown[2].IconContainer.sprite);
    }

    [Fact]
    public void ANoticeLeavesAfterFiveSecondsAndOnlyItsOwnKindReusesIt()
    {
        AddRacer(1, "Anna", 0f);
        GameFlowInfo.Instance.SetNewItemWithOne(1);
        var finished = Shown<OneTextUI>().Single();

        // 4.9 s keeps the finish notice; 0.2 s more, 5.1 s in all, hides it.
        EngineLoop.Run(4.9f);
        Assert.Single(Shown<OneTextUI>());
        EngineLoop.Run(0.2f);
        Assert.Empty(Shown<OneTextUI>());

        // The plain-text disconnect notice must not take the hidden finish notice; the next finish
        // notice reclaims it, icon and all.
        GameFlowInfo.Instance.SetDisconnectMessage(1);
        GameFlowInfo.Instance.SetNewItemWithOne(1);

        var shown = Shown<JustTextUI>();
        Assert.Equal(2, shown.Length);
        Assert.NotSame(finished, shown[0]);
        Assert.Same(finished, shown[1]);
        Assert.Same(feed.IconData.FinishIcon, finished.IconContainer.sprite);
    }
}
