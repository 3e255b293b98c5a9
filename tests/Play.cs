// Test helper: runs the game as the example does (Shell.Boot, then the example's commands).
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    /// <summary>A fresh game on the Cover scene, then the commands; returns the last command's answer.</summary>
    public static string Start(params string[] commands)
    {
        Shell.Boot();
        return Do(commands);
    }

    public static string Do(params string[] commands)
    {
        string answer = null;
        foreach (string command in commands) answer = Shell.Run(command);
        return answer;
    }

    /// <summary>From the Cover to the first moments of level n with the given bus (control type chosen, bonus got).</summary>
    public static void Level(int n = 1, string bus = "schoolbus")
    {
        Start("click Cover OnPlayer", "click CtrlChoose OnChoose 1", "click Help OnBack", "click Cover OnPlayer", "click Daily OnGetBonus", "click Garage Play");
        Main.Sington().GetUserData().nowcar = bus;
        Main.Sington().GetNowLevelData(n).isunlcok = true;
        Do("click LevelSelect OnLevel " + n, "wait 3");
    }

    public static T Find<T>(string name) where T : Component => GameObject.Find(name)?.GetComponent<T>();
    public static string Text(string name) => Find<UnityEngine.UI.Text>(name)?.text;
    public static bool Visible(string tween) => Object.FindObjectsOfType<UITween>().Any(u => u.name == tween && u.isShow);
}
