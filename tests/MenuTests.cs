/*
 * Drives the menu and credits scenes through the engine: each test opens a scene, sets input,
 * advances time with Scenes.Run, then checks highlight emission colours, fade alpha and the loaded
 * scene index.
 */
using UnityEngine;
using Xunit;

// The engine's state is static, as in Unity, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MenuTests
{
    /// <summary>
    /// Looked up on each call, so it finds the controller of whichever scene is open.
    /// </summary>
    static MenuController Menu() => Object.FindObjectOfType<MenuController>();

    [Fact]
    public void OptionsFadesToBlackThenLoadsCredits()
    {
        Scenes.Open(0);
        Input.SetAxis("Horizontal", 1);
        // A 0.1 s hold moves the highlight one step, from Play to Options.
        Scenes.Run(0.1f);
        Input.SetAxis("Horizontal", 0);
        Assert.Equal(Color.white, Menu().Options.Properties["_EmissionColor"]);
        Assert.Equal(Color.black, Menu().Play.Properties["_EmissionColor"]);

        Input.Press(0);
        // Halfway through the fade the scene is unchanged; by 1.1 s in all, credits (index 2) have
        // loaded.
        Scenes.Run(0.5f);
        Assert.Equal(0, Engine.SceneIndex);
        Assert.InRange(Menu().FadePanel.color.a, 0.4f, 0.6f);
        Scenes.Run(0.6f);
        Assert.Equal(2, Engine.SceneIndex);
    }

    [Fact]
    public void HighlightWrapsBothWays()
    {
        Scenes.Open(0);
        // Left from Play wraps round to Exit.
        Input.SetAxis("Horizontal", -1);
        Scenes.Run(0.02f);
        Input.SetAxis("Horizontal", 0);
        Assert.Equal(Color.white, Menu().Exit.Properties["_EmissionColor"]);
        Input.Press(0);
        Scenes.Run(0.02f);
        Assert.True(Application.QuitCalled);

        // Held right, it moves once per 0.2 s: Options, Exit, then round to Play.
        Scenes.Open(0);
        Input.SetAxis("Horizontal", 1);
        Scenes.Run(0.5f);
        Input.SetAxis("Horizontal", 0);
        Assert.Equal(Color.white, Menu().Play.Properties["_EmissionColor"]);
        Assert.Equal(Color.black, Menu().Exit.Properties["_EmissionColor"]);
        Input.Press(0);
        Scenes.Run(1.1f);
        Assert.Equal(1, Engine.SceneIndex);
    }

    [Fact]
    public void CreditsReturnToMenu()
    {
        Scenes.Open(2);
        // Credits stay open at 9.9 s and return to the menu by 10.1 s.
        Scenes.Run(9.9f);
        Assert.Equal(2, Engine.SceneIndex);
        Scenes.Run(0.2f);
        Assert.Equal(0, Engine.SceneIndex);
    }
}
