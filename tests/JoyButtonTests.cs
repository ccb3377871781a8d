/*
 * A JoyButton counts a tap only when the pointer is lifted over it while the button is
 * interactable.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JoyButtonTests
{
    [Fact]
    public void TapCountsOnlyALiftOverTheButton()
    {
        var obj = new GameObject("Bite");
        obj.AddComponent<Button>();
        var button = obj.AddComponent<JoyButton>();
        var pointer = new PointerEventData();
        Engine.Frame();

        button.OnPointerDown(pointer);
        Engine.Frame();
        button.OnPointerUp(pointer);
        Assert.True(button.Released);

        button.Released = false;
        button.OnPointerDown(pointer);
        button.OnPointerExit(pointer);
        button.OnPointerUp(pointer);
        Assert.False(button.Released);

        button.OnPointerDown(pointer);
        button.OnPointerExit(pointer);
        button.OnPointerEnter(pointer);
        button.OnPointerUp(pointer);
        Assert.True(button.Released);

        // MosquitoController clears both flags when it takes a tap.
        button.Released = button.WaitTobeRelease = false;
        // With interactable off, a full press and lift sets nothing.
        button.interactable = false;
        button.OnPointerDown(pointer);
        button.OnPointerUp(pointer);
        Assert.False(button.Released);
    }
}
