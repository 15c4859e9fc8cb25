/*
 * Exercises the game's classes inside the test process instead of through Game.Run. One test
 * captures the console to check what the SDK bridge prints, one drives a GameLogic and a
 * VehicleControl built on bare GameObjects, and one compares TimeUtil's two formatters.
 */
using System;
using System.IO;
using TrainTool.Utils;
using UnityEngine;
using Xunit;

/// <summary>The calls that no screen makes, made on the game's classes in this process.</summary>
public class DirectTests
{
    [Fact]
    public void EachBridgeCallReachesTheSdkWithItsArguments()
    {
        StringWriter printed = new StringWriter();
        TextWriter console = Console.Out;
        // The bridge's "java:" lines go to the console, so they are collected here; the finally
        // restores the old writer even if a call throws, so later tests do not write into this
        // buffer.
        Console.SetOut(printed);
        try
        {
            UnityFacade sdk = UnityFacade.instance();
            sdk.init();
            // Called twice on purpose: the assertion below allows only one "GameFacade.OnC(" line,
            // so a repeated init must not repeat that call.
            sdk.init();
            // The expected text has "showBanner(8)", so the position reaches the bridge as its
            // number, not its name.
            sdk.showBanner(UnityFacade.BannerPos.Right_Bottom);
            sdk.toast("parked");
            // Printed names can differ from the facade's: doBilling is expected as testDoBilling
            // and onDestroy as destroyAds.
            sdk.doBilling(7);
            sdk.showInterstitial(0.5f);
            sdk.setUsecb();
            sdk.onPause();
            sdk.onResume();
            sdk.onDestroy();
        }
        finally
        {
            Console.SetOut(console);
        }
        string output = printed.ToString();
        Assert.Equal(1, Game.Count(output, "GameFacade.OnC("));
        foreach (string call in new[] { "showBanner(8)", "toast(parked)", "testDoBilling(7)", "showInterstitial(0.5)", "SetUsecb()", "onPause()", "onResume()", "destroyAds()" })
            Assert.Contains("java: com.GameSDK.GameFacade." + call, output);
    }

    [Fact]
    public void EndlessModeRestartsAndPausesTheCar()
    {
        VehicleControl car = new GameObject("Car").AddComponent<VehicleControl>();
        GameLogic logic = new GameObject("Logic").AddComponent<GameLogic>();
        logic.player = car;
        car.speed = 9;
        car.enabled = false;
        car.gameObject.SetActive(false);
        // The car starts disabled, inactive and at speed 9, so the assertions below show that
        // restartGame reactivates it, re-enables it, zeroes its speed and puts it at one fixed
        // point.
        logic.restartGame();
        Assert.Equal("(-136.54, 2.33, -19.97)", car.transform.position.ToString());
        Assert.True(car.gameObject.activeSelf && car.enabled && car.speed == 0);
        // Setting isPause disables the logic component and passes the flag to the car; clearing it
        // reverses both.
        logic.isPause = true;
        Assert.True(!logic.enabled && car.isPause);
        logic.isPause = false;
        Assert.True(logic.enabled && !car.isPause);
    }

    [Fact]
    public void TheTimeLabelsTwoFormatsAgree()
    {
        // Zero must read the same from the seconds formatter as from the milliseconds one called
        // with 2 and false.
        Assert.Equal(TimeUtil.FormatSecondToString(0, true), TimeUtil.FormatMilliSecondsToString(0, 2, false));
        // 65 s splits into 1 min and 5 s, each padded to two digits.
        Assert.Equal("01:05", TimeUtil.FormatSecondToString(65, true));
    }
}
