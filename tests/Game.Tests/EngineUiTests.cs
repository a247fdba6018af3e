using System.Collections.Generic;
using System.Reflection;
using Main.Account;
using Network.WebSocket;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[Collection("Engine")]
public class EngineUiTests
{
    static void Tap(Component target)
    {
        ExecuteEvents.Execute(target.gameObject, new PointerEventData(), ExecuteEvents.pointerClickHandler);
    }

    [Fact]
    public void TapsOnAButtonAndAToggleReachTheGameComponentsHandlers()
    {
        EngineHost.Reset();
        EngineHost.RegisterScene("UiTest", 9, scene =>
        {
            new GameObject("SocketError").AddComponent<SocketErrorCanvas>();
            new GameObject("CardSort").AddComponent<CardDisplaySetting>();
        });
        SceneManager.LoadScene("UiTest");
        EngineHost.Step(2);

        // Button: SocketErrorCanvas subscribes to its close button's onClick in Start; a tap hides the
        // canvas, but not while the button is not interactable.
        SocketErrorCanvas errors = Object.FindObjectOfType<SocketErrorCanvas>();
        GameObject canvas = errors.transform.Find("canvas").gameObject;
        Button close = errors.transform.Find("closeButton").GetComponent<Button>();
        close.interactable = false;
        Tap(close);
        Assert.True(canvas.activeSelf);
        close.interactable = true;
        Tap(close);
        Assert.False(canvas.activeSelf);

        // Toggle: the scene wires a filter toggle's onValueChanged to CardDisplaySetting.OnSort, which
        // sends the chosen elements on through its own UnityEvent<CardSort>.
        CardDisplaySetting setting = Object.FindObjectOfType<CardDisplaySetting>();
        Toggle water = setting.transform.Find("tglWater").GetComponent<Toggle>();
        water.onValueChanged.AddListener(on => setting.OnSort());
        var sorted = new List<List<int>>();
        var onSortCard = (CardDisplaySetting.SortCardEvent)typeof(CardDisplaySetting)
            .GetField("onSortCard", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(setting);
        onSortCard.AddListener(sort => sorted.Add(new List<int>(sort.attrTypes)));

        Tap(water);
        Assert.True(water.isOn);
        Assert.Single(sorted);
        Assert.Equal(new List<int> { (int)AccessoryCardAttribute.ATTR_WATER }, sorted[0]);
    }
}
