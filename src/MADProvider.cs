/*
 * Game-level core module that turns directive strings into handler calls and forwards ad requests
 * to whichever module provides IADManager. Initialization looks that module up once and stores it
 * in adManager, and ShowAD and ShowRewardedAD do nothing while it is null. SendDirective, reached
 * from outside through MGame's ICore implementation, runs the base handler and then matches the
 * directive against the seven constants; each handler only logs a debug message.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using DockStation;

public class MADProvider : MGame
{
    #region Core Directives

    const string DIR_STARTSCREEN = "OnStartScreen";
    const string DIR_LOADINGSTART = "LoadingStart";
    const string DIR_ONLOADING = "OnLoading";
    const string DIR_LOADINGABORT = "LoadingAbort";
    const string DIR_LOADINGFINISH = "LoadingFinished";
    const string DIR_GAMELAUNCH = "GameLaunch";
    const string DIR_GAMEABORT = "GameAbort";

    /// <summary>
    /// Builds a new array on every read; MGame hands it out through ICore.GetListOfUsedDirectives,
    /// and SendDirective below recognises exactly these seven strings.
    /// </summary>
    public override string[] listOfCoreDerectives
    {
        get
        {
            return new string[]
            {
                DIR_STARTSCREEN, DIR_LOADINGSTART, DIR_ONLOADING, DIR_LOADINGFINISH,
                DIR_LOADINGABORT, DIR_GAMELAUNCH, DIR_GAMEABORT
            };
        }
    }

    #endregion

    #region Awake & Initialization

    protected override void Awake()
    {
        base.Awake();
    }

    public IADManager adManager;

    protected override bool Initialization()
    {
        // Looked up before base initialization runs; each ad method skips its call while adManager
        // is null.
        adManager = this.GetModuleWithInterface<IADManager>();
        return base.Initialization();
    }

    public override void LaunchModule()
    {
        base.LaunchModule();
    }

    #endregion

    public void ShowAD()
    {
        if(adManager != null)
        {
            // Requests the random provider choice by keyword instead of the ad manager's default
            // provider.
            adManager.ShowInterstitial("random");
        }
    }

    public void ShowRewardedAD(System.Action onSuccess)
    {
        if (adManager != null)
        {
            // The provider argument is left out, so the interface's "default" value is passed.
            adManager.ShowRewardInterstitial(onSuccess);
        }
    }

    #region Directive Actions

    /// <summary>
    /// The method needs to be implemented in this class
    /// </summary>
    /// <param name="directive">directive from listOfDerectives</param>
    protected override void SendDirective(string directive)
    {
        base.SendDirective(directive);
        // The base handler runs first; a directive not listed in these branches is then ignored.
        if (directive == DIR_STARTSCREEN)
        { OnStartScreen(); }
        else if (directive == DIR_LOADINGSTART)
        { LoadingStart(); }
        else if (directive == DIR_ONLOADING)
        { OnLoading(); }
        else if (directive == DIR_LOADINGABORT)
        { LoadingAbort(); }
        else if (directive == DIR_LOADINGFINISH)
        { LoadingFinish(); }
        else if (directive == DIR_GAMELAUNCH)
        { GameLaunch(); }
        else if (directive == DIR_GAMEABORT)
        { GameAbort(); }
    }

    private void OnStartScreen()
    {
        DebugMessage("ON START SCREEN");
    }

    private void LoadingStart()
    {
        DebugMessage("LOADING STARTED");
    }

    private void OnLoading()
    {
        DebugMessage("LOADING IN PROCESS");
    }

    private void LoadingAbort()
    {
        DebugMessage("LOADING ABORTED");
    }

    private void LoadingFinish()
    {
        DebugMessage("LOADING FINISHED");
    }

    private void GameLaunch()
    {
        DebugMessage("GAME LAUNCHED");
    }

    private void GameAbort()
    {
        DebugMessage("GAME ABORTED");
    }
    #endregion
}
