/*
 * Starts the main scene and checks its state after the first frame: header texts and panels,
 * campaign buttons and pins, the Init mode and the outlined table. After a further 0.1 s, at least
 * one asset bundle has loaded without any error.
 */
using System.Collections.Generic;
using Ralletro;
using UnityEngine;
using Xunit;
using static Helpers;

public class MainSceneTests
{
    [Fact]
    public void FirstFrameStartsEveryPartOfTheMainScene()
    {
        var context = StartMainScene();
        var header = context.HeaderView;

        Assert.Equal("Voyager avec la Ralletro", Text(header, "_applicationNameLabel"));
        Assert.Equal("", Text(header, "_campaignNameText"));
        Assert.Equal("", Text(header, "_boardNameText"));
        Assert.False(Active(header, "_backButton"));
        Assert.True(Active(header, "_introductionPanel"));
        Assert.False(Active(header, "_infoPanel"));
        Assert.Equal("v" + Application.version, Text(header, "_appVersionText"));

        var campaigns = context.CampaignsView;
        // Two campaign buttons and two map pins; pin labels count from 1, so the second pin reads
        // 2.
        Assert.Equal(2, ActiveChildren(campaigns, "_buttonListRoot"));
        var pins = Get<Transform>(campaigns, "_pinRoot");
        Assert.Equal(2, pins.childCount);
        Assert.Equal("2", pins.GetChild(1).GetComponent<PinView>().TextButton.text);
        Assert.Equal(ApplicationController.ApplicationMode.Init, context.ApplicationController.CurrentMode);
        Assert.True(Get<bool>(Get<CampaignTable>(campaigns, "_campaignTable"), "_outlineEnabled"));
        Host.Run(0.1f);
        Assert.NotEmpty(Get<Dictionary<string, AssetBundle>>(context.AssetBundleService, "_bundleLoaded"));
        Assert.Empty(Host.Errors);
    }
}
