/*
 * Drives the game through the static Host helpers, which start it, feed it commands and clicks,
 * and list what is shown as text lines. The tests cover the login screen and its sounds, the
 * settings panel's toggles, and quitting. Quitting must write the settings file, a restart must
 * read it back, and an unreadable file must give the defaults.
 */
using System.IO;
using GameUI;
using UnityEngine;
using Xunit;
using static Host;

public class LoginAndSettingsTests
{
    /// <summary>
    /// Prefix of every settings panel path; each assertion appends a path relative to it.
    /// </summary>
    const string Set = "UIRoot/SetUI/iu/";

    [Fact]
    public void StartShowsLoginScreenWithMusicAndSpineSounds()
    {
        Host.Start();
        // After one second the login music and the Electricity sound are listed; Smash appears
        // only after a further 3.9 seconds, 4.9 in all.
        Do("wait 1");
        string shown = Show();
        Assert.Contains("UIRoot/LoginUI/BtnGameSet [button]", shown);
        Assert.Contains("UIRoot/LoginUI/BtnLoadGame [button]", shown);
        Assert.Contains("UIRoot/LoginUI/BtnQuickGame [button]", shown);
        Assert.Contains("UIRoot/LoginUI/Achievement/Select [button]", shown);
        Assert.Contains("BGM: LoginUI", shown);
        Assert.Contains("Electricity: Electricity", shown);
        Do("wait 3.9");
        Assert.Contains("Smash: Smash", Show());
    }

    [Fact]
    public void SettingsFromLoginToggleAndClose()
    {
        Host.Start();
        Click("UIRoot/LoginUI/BtnGameSet");
        string shown = Show();
        Assert.Contains(Set + "TxtTag \"设置\"", shown);
        Assert.Contains(Set + "BtnQuitGame [button]", shown);
        // Opened from the login screen, the panel offers Quit but neither Save nor Return.
        Assert.DoesNotContain("BtnSaveGame", shown);
        Assert.DoesNotContain("BtnReturn", shown);
        Assert.Contains(Set + "Content/BGM/ImgGou", shown);

        // Each Select click flips its option: music stops at once and the ImgGou check mark goes.
        Click(Set + "Content/BGM/Select");
        shown = Show();
        Assert.DoesNotContain("BGM: LoginUI", shown);
        Assert.DoesNotContain("BGM/ImgGou", shown);

        Click(Set + "Content/GameSound/Select");
        Do("wait 1.1");
        Click(Set + "Content/BGM/Select");
        shown = Show();
        Assert.Contains("BGM: LoginUI", shown);
        // With game sound off, the BGM toggle click plays no Click sound, while the music itself
        // resumes.
        Assert.DoesNotContain("Click: Click", shown);
        Assert.DoesNotContain("GameSound/ImgGou", shown);

        Click(Set + "Content/GameGuide/Select");
        Assert.DoesNotContain("GameGuide/ImgGou", Show());
        // The guide option is checked in the UIGameConfig singleton as well as on screen.
        Assert.False(UISingletonBase<UIGameConfig>.Instance.IsGameGuide);

        Click(Set + "BtnClose");
        shown = Show();
        Assert.DoesNotContain("SetUI", shown);
        Assert.Contains("UIRoot/LoginUI/BtnGameSet [button]", shown);
    }

    [Fact]
    public void QuitEndsTheProgramAndSettingsAreKept()
    {
        // Start returns the directory that holds LocalConfig, which the file checks below read.
        string dir = Host.Start();
        StringWriter output = new StringWriter();
        // The front end reads one command per line; after Quit the final show lists no buttons.
        TextFrontEnd.Run(new StringReader(
            "click UIRoot/LoginUI/BtnGameSet\nclick " + Set + "Content/BGM/Select\nclick " + Set + "BtnQuitGame\nshow\n"), output);
        Assert.DoesNotContain("[button]", output.ToString());
        Assert.True(File.Exists(Path.Combine(dir, "LocalConfig", "LocalBaseConfig.dat")));

        // The restart reads the saved file: music stays off and game sound keeps its check mark.
        Host.Restart();
        Assert.DoesNotContain("BGM: LoginUI", Show());
        Click("UIRoot/LoginUI/BtnGameSet");
        string shown = Show();
        Assert.DoesNotContain("BGM/ImgGou", shown);
        Assert.Contains("GameSound/ImgGou", shown);

        // an unreadable settings file gives the default settings
        File.WriteAllText(Path.Combine(dir, "LocalConfig", "LocalBaseConfig.dat"), "old");
        Host.Restart();
        Assert.Contains("BGM: LoginUI", Show());
    }
}
