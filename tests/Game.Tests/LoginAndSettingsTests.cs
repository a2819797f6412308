using System.IO;
using GameUI;
using UnityEngine;
using Xunit;

public class LoginAndSettingsTests
{
    const string Set = "UIRoot/SetUI/iu/";

    [Fact]
    public void StartShowsLoginScreenWithMusicAndSpineSounds()
    {
        Host.Start();
        TextFrontEnd.Execute("wait 1");
        string shown = TextFrontEnd.Execute("show");
        Assert.Contains("UIRoot/LoginUI/BtnGameSet [button]", shown);
        Assert.Contains("UIRoot/LoginUI/BtnLoadGame [button]", shown);
        Assert.Contains("UIRoot/LoginUI/BtnQuickGame [button]", shown);
        Assert.Contains("UIRoot/LoginUI/Achievement/Select [button]", shown);
        Assert.Contains("BGM: LoginUI", shown);
        Assert.Contains("Electricity: Electricity", shown);
        TextFrontEnd.Execute("wait 3.9");
        Assert.Contains("Smash: Smash", TextFrontEnd.Execute("show"));
    }

    [Fact]
    public void SettingsFromLoginToggleAndClose()
    {
        Host.Start();
        TextFrontEnd.Execute("click UIRoot/LoginUI/BtnGameSet");
        string shown = TextFrontEnd.Execute("show");
        Assert.Contains(Set + "TxtTag \"设置\"", shown);
        Assert.Contains(Set + "BtnQuitGame [button]", shown);
        Assert.DoesNotContain("BtnSaveGame", shown);
        Assert.DoesNotContain("BtnReturn", shown);
        Assert.Contains(Set + "Content/BGM/ImgGou", shown);

        TextFrontEnd.Execute("click " + Set + "Content/BGM/Select");
        shown = TextFrontEnd.Execute("show");
        Assert.DoesNotContain("BGM: LoginUI", shown);
        Assert.DoesNotContain("BGM/ImgGou", shown);

        TextFrontEnd.Execute("click " + Set + "Content/GameSound/Select");
        TextFrontEnd.Execute("wait 1.1");
        TextFrontEnd.Execute("click " + Set + "Content/BGM/Select");
        shown = TextFrontEnd.Execute("show");
        Assert.Contains("BGM: LoginUI", shown);
        Assert.DoesNotContain("Click: Click", shown);
        Assert.DoesNotContain("GameSound/ImgGou", shown);

        TextFrontEnd.Execute("click " + Set + "Content/GameGuide/Select");
        Assert.DoesNotContain("GameGuide/ImgGou", TextFrontEnd.Execute("show"));
        Assert.False(UISingletonBase<UIGameConfig>.Instance.IsGameGuide);

        TextFrontEnd.Execute("click " + Set + "BtnClose");
        shown = TextFrontEnd.Execute("show");
        Assert.DoesNotContain("SetUI", shown);
        Assert.Contains("UIRoot/LoginUI/BtnGameSet [button]", shown);
    }

    [Fact]
    public void QuitEndsTheProgramAndSettingsAreKept()
    {
        string dir = Host.Start();
        StringWriter output = new StringWriter();
        TextFrontEnd.Run(new StringReader(
            "click UIRoot/LoginUI/BtnGameSet\nclick " + Set + "Content/BGM/Select\nclick " + Set + "BtnQuitGame\nshow\n"), output);
        Assert.DoesNotContain("[button]", output.ToString());
        Assert.True(File.Exists(Path.Combine(dir, "LocalConfig", "LocalBaseConfig.dat")));

        Host.Restart();
        Assert.DoesNotContain("BGM: LoginUI", TextFrontEnd.Execute("show"));
        TextFrontEnd.Execute("click UIRoot/LoginUI/BtnGameSet");
        string shown = TextFrontEnd.Execute("show");
        Assert.DoesNotContain("BGM/ImgGou", shown);
        Assert.Contains("GameSound/ImgGou", shown);
    }
}
