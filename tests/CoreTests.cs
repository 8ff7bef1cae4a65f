/*
 * Unit tests that check a struct round trip through bytes, a point sort, how the manager
 * components route calls by name and parameter type, what happens when a second manager wakes, and
 * page switching on the 2D UI. The routing tests attach the class's own Pick and Ping handlers,
 * which record what reached them in the got and gotText fields, and the assertions read those
 * fields.
 */
using System.Collections.Generic;
using DataSpace;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CoreTests
{
    [Fact]
    public void DataParser_TurnsAStructIntoBytesAndBack_AndRefusesAWrongSize()
    {
        // Filename is a 50-char buffer, and Filename_len 3 tells the reader how many of its chars
        // count.
        var sent = new PlayBackSectionData { StartTime = 12, EndTime = 345, Filename_len = 3, Filename = new char[50], type = 2 };
        "abc".CopyTo(0, sent.Filename, 0, 3);
        byte[] bytes = DataParser.StructToBytes(sent);
        Assert.Equal(System.Runtime.InteropServices.Marshal.SizeOf(typeof(PlayBackSectionData)), bytes.Length);

        var back = DataParser.TransferDataRead(new PlayBackSectionData(), bytes);
        Assert.Equal(345, back.EndTime);
        Assert.Equal("abc", new string(back.Filename, 0, back.Filename_len));

        var kept = new PlayBackSectionData { EndTime = 7 };
        // The buffer is 4 bytes longer than the struct's marshalled size, and the test expects the
        // struct passed in to come back unchanged, so EndTime stays 7.
        var refused = DataParser.TransferDataRead(kept, new byte[bytes.Length + 4]);
        Assert.Equal(7, refused.EndTime);
    }

    [Fact]
    public void SortByProjection_OrdersPointsOfOneXByY_InTheChosenDirection()
    {
        var points = new List<Vector2> { new Vector2(1, 3), new Vector2(1, 2), new Vector2(1, 1), new Vector2(0, 5) };
        // With true, the point at x 0 is expected first, followed by the three points at x 1 in
        // rising y. The call with false expects the exact reverse.
        COMMONFUNCTION.MathV3.SortByProjection(points, true);
        Assert.Equal(new[] { new Vector2(0, 5), new Vector2(1, 1), new Vector2(1, 2), new Vector2(1, 3) }, points);
        COMMONFUNCTION.MathV3.SortByProjection(points, false);
        Assert.Equal(new[] { new Vector2(1, 3), new Vector2(1, 2), new Vector2(1, 1), new Vector2(0, 5) }, points);
    }

    /// <summary>
    /// xUnit builds a new CoreTests instance for each test, so got starts at 0 and gotText starts
    /// at null in every test.
    /// </summary>
    int got;
    string gotText;
    void Pick(int value) { got = value; }
    void Pick(string value) { gotText = value; }
    void Ping() { got = -1; }

    [Fact]
    public void SingletonManager_RoutesByNameAndParameterType()
    {
        var manager = new GameObject("managers").AddComponent<SingletonManager>();
        manager.AttachMethod<int>(Pick);
        manager.AttachMethod<string>(Pick);
        manager.AttachMethod(Ping);

        manager.InvokeMethod("Pick", 42);
        Assert.Equal(42, got);
        // The int call must reach only the int overload of Pick, so the string field stays null.
        Assert.Null(gotText);
        manager.InvokeMethod("Pick", "text");
        Assert.Equal("text", gotText);
        manager.InvokeMethod("Ping");
        Assert.Equal(-1, got);
        // A name that was never attached must not throw and must change nothing, so got stays -1.
        manager.InvokeMethod("Missing", 5);
        Assert.Equal(-1, got);
        Object.DestroyImmediate(manager.gameObject);
    }

    // A second manager waking (a scene loaded beside a kept one) goes, and the first stays with what it holds.
    [Fact]
    public void Singletons_ASecondOneWaking_IsDestroyed_AndTheFirstStays()
    {
        var first = new GameObject("managers");
        SingletonManager manager = first.AddComponent<SingletonManager>();
        LocalizationManager languages = first.AddComponent<LocalizationManager>();
        manager.AttachMethod(Ping);
        var second = new[] { new GameObject("managers 2"), new GameObject("languages 2") };
        second[0].AddComponent<SingletonManager>();
        second[1].AddComponent<LocalizationManager>();

        // Unity objects compare equal to null once destroyed, which is how the test sees that both
        // second objects went away when their components were added.
        Assert.True(second[0] == null && second[1] == null);
        Assert.Same(languages, LocalizationManager.Instance);
        // Ping still reaches the handler, so the first manager kept the methods it already held.
        SingletonManager.Instance.InvokeMethod("Ping");
        Assert.Equal(-1, got);
        Object.DestroyImmediate(first);
    }

    [Fact]
    public void MainUI_SwitchPage_ShowsOnlyThatPage()
    {
        var root = new GameObject("ui");
        // The root is made inactive before the component is added so that, as in Unity, the
        // component's Awake does not run here.
        root.SetActive(false);
        var ui = root.AddComponent<MainUI_2D>();
        var pages = new List<RectTransform>();
        for (int i = 0; i < 3; i++)
        {
            var page = new GameObject("page" + i, typeof(RectTransform));
            page.transform.SetParent(root.transform);
            pages.Add((RectTransform)page.transform);
        }
        ui.rectTransforms = pages;

        ui.Switch_Page(1);
        Assert.Equal(new[] { false, true, false }, pages.ConvertAll(p => p.gameObject.activeSelf).ToArray());
        pages[0].gameObject.SetActive(true);
        // Switching to the page that is already shown is expected to leave page 0 as it was set,
        // active.
        ui.Switch_Page(1);
        Assert.True(pages[0].gameObject.activeSelf);
        // An index past the last page hides every page.
        ui.Switch_Page(5);
        Assert.DoesNotContain(pages, p => p.gameObject.activeSelf);
        Object.DestroyImmediate(root);
    }
}
