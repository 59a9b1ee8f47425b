/*
 * Plays a scripted visit against the scene from MainScene.Build: each step clicks an object
 * through Host.Click, runs the player loop for some seconds of game time, then prints the
 * application mode and three header labels.
 */
using System;
using Ralletro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Starts the main scene, runs the player loop and plays a short visit as a visitor would.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Host.Reset();
        var context = MainScene.Build();
        // One frame, so the active scripts get Start before the first click.
        Host.Frame();
        Step(context, "start");

        Host.Click(Host.Get<CampaignTable>(context.CampaignsView, "_campaignTable").gameObject);
        Host.Run(1);
        Step(context, "boat");

        // Child 0 of the list root is the inactive template from MainScene.Build, so index 1 is
        // the first child after it.
        Host.Click(Host.Get<Transform>(context.CampaignsView, "_buttonListRoot").GetChild(1).gameObject);
        Host.Run(1);
        Step(context, "campaign");

        var chapter = Host.Get<Transform>(context.BoardsView, "_boardPinRoot").GetChild(0).GetComponent<BoardPinButton>();
        Host.Click(chapter.SelectButton.gameObject);
        // At the default 1/60 s step, Host.Run(5) runs about 300 frames.
        Host.Run(5);
        Step(context, "chapter");

        var back = Host.Get<Button>(context.HeaderView, "_backButton").gameObject;
        for (int i = 1; i <= 3; i++)
        {
            Host.Click(back);
            Host.Run(3);
            Step(context, "back " + i);
        }

        Host.Click(Host.Get<Button>(context.HeaderView, "_exitAppButton").gameObject);
        Console.WriteLine("[visit] quit: " + Host.QuitRequested);
    }

    private static void Step(MainContext context, string step)
    {
        string Label(string field) => Host.Get<Text>(context.HeaderView, field).text;
        Console.WriteLine($"[visit] {step}: mode {context.ApplicationController.CurrentMode}, header \"{Label("_applicationNameLabel")}\"" +
                          $" campaign \"{Label("_campaignNameText")}\" board \"{Label("_boardNameText")}\"");
    }
}
