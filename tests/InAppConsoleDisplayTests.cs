/*
 * Checks that, once the Console button is pressed, each logged message is drawn as a label,
 * Collapse leaves one label per repeated text, and Clear leaves none.
 */
using UnityEngine;
using Xunit;

/// <summary>The in-app console: logged messages shown, repeats collapsed, cleared.</summary>
public class InAppConsoleDisplayTests : GameTest
{
    [Fact]
    public void ShowsLoggedMessages_CollapseHidesRepeats_ClearEmpties()
    {
        new GameObject("Console").AddComponent<InAppConsoleDisplay>();
        Debug.Log("first");
        Debug.Log("first");
        Debug.LogWarning("second");

        GUI.Press("Console");
        EngineLoop.Step();
        // The warning is drawn along with the plain logs, in the order logged.
        Assert.Equal(new[] { "first", "first", "second" }, GUI.DrawnLabels);

        GUI.Press("Collapse");
        EngineLoop.Step();
        EngineLoop.Step();
        Assert.Equal(new[] { "first", "second" }, GUI.DrawnLabels);

        GUI.Press("Clear");
        EngineLoop.Step();
        EngineLoop.Step();
        Assert.Empty(GUI.DrawnLabels);
    }
}
