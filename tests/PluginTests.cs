/*
 * Xunit tests that build a scene as the host does, with a SuperController, the BepInEx plugin and
 * a Person atom. They then run frames and check the plugin's install, speed, storable sync, UI,
 * scene atom and bones. MonoBehaviour's lists are static, so components from earlier tests keep
 * receiving later frames.
 */
using System;
using System.IO;
using UnityEngine;
using VaMScriptLoadFixBepInEx;
using VaMVMDPlayPlugin;
using VMDPlayPlugin;
using Xunit;
using static UnityEngine.MonoBehaviour;

// The stand-ins' state is global.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PluginTests
{
    /// <summary>
    /// SuperController comes first so its Awake sets the singleton, and the atom coroutine finishes
    /// at once, so the lookup finds the atom.
    /// </summary>
    private static VAMPlugin NewPerson()
    {
        var vam = new GameObject("SuperController").AddComponent<SuperController>();
        new GameObject("BepInEx").AddComponent<VMDPlayBepInExPlugin>();
        vam.StartCoroutine(vam.AddAtomByType("Person", "Person", true, false, false));
        return VAMPluginHandler.InstallPluginToPerson(vam.GetAtomByUid("Person"));
    }

    private static void AssertNear(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 1e-3f);

    [Fact]
    public void ScriptLoadFixLogsTheCompiledDummyScript()
    {
        var log = new StringWriter();
        Console.SetOut(log);
        new GameObject("BepInEx").AddComponent<VaMScriptLoadFixPlugin>();
        Assert.Contains("[Debug:VaMScriptLoadFix] Loading DummyScript for avoid dynamic script compilation problem. DummyScript", log.ToString());
    }

    [Fact]
    public void StartInstallsOneManagerWithCameraAndHiddenGUI()
    {
        NewPerson();
        var mgr = VMDAnimationMgr.Instance;
        Assert.Same(mgr.transform, mgr.CameraMgr.transform.parent);
        Assert.False(mgr.gui.visibleGUI);
        Assert.True(mgr.gui.visibleControllerGUI);
        // Installing again on another GameObject hands back the same manager.
        Assert.Same(mgr, VMDAnimationMgr.Install(new GameObject("Other")));
    }

    [Fact]
    public void SetSpeedAllGivesSoundControllersAndCameraTheSpeed()
    {
        var controller = NewPerson().controller;
        var mgr = VMDAnimationMgr.Instance;
        mgr.SetSpeedAll(0.5f);
        Assert.Equal(0.5f, controller.speed);
        Assert.Equal(0.5f, mgr.SoundMgr.Speed);
        Assert.Equal(0.5f, mgr.CameraMgr.Speed);
    }

    [Fact]
    public void FramesSyncStorablesUnlessLoading()
    {
        var plugin = NewPerson();
        plugin.controller.speed = 0.25f;
        // While loading, the frame leaves speedJSON at its initial 1 though the controller runs at
        // 0.25; the next frame copies 0.25 across.
        SuperController.singleton.isLoading = true;
        RunFrame();
        Assert.Equal(1f, plugin.speedJSON.val);
        SuperController.singleton.isLoading = false;
        RunFrame();
        Assert.Equal(0.25f, plugin.speedJSON.val);
    }

    [Fact]
    public void OpenVAMPluginUISelectsControllerAndPluginsTab()
    {
        var plugin = NewPerson();
        var controller = plugin.containingAtom.mainController;
        VMDAnimationMgr.Instance.OpenVAMPluginUI(plugin);
        Assert.Same(controller, SuperController.singleton.selectedController);
        Assert.True(plugin.UITransform.gameObject.activeSelf);
        RunFrame();
        RunFrame();
        Assert.Equal("Plugins", controller.UITransform.GetComponentInChildren<UITabSelector>().activeTabName);
    }

    [Fact]
    public void CreateSceneControllerAtomInstallsThePluginThenCallsBack()
    {
        NewPerson();
        bool called = false;
        // No frame runs before the asserts, so the atom, its plugin and the callback all complete
        // within the call.
        VMDAnimationMgr.Instance.CreateSceneControllerAtom(() => called = true);
        Assert.NotNull(SuperController.singleton.GetAtomByUid("VMDPlayScene").GetComponentInChildren<VAMPlugin>());
        Assert.True(called);
    }

    /// <summary>
    /// Case one is the usual path at speed 1; case two sets speed 0, making IsVMDAnimeActive false,
    /// with both bone-transform flags on.
    /// </summary>
    [Theory]
    [InlineData(false, 1)]
    [InlineData(true, 0)]
    public void FramesCarryTheFootIKPoseOntoOriginalBones(bool boneTransformPathUnderSetting, float speed)
    {
        var controller = NewPerson().controller;
        controller.useBoneTransformUpdate = boneTransformPathUnderSetting;
        controller.speed = speed;
        Settings.Instance.AlwaysApplyBoneTransform.Value = boneTransformPathUnderSetting;
        var target = controller.footIKLegs[0][3];
        // Hips shift by (0.2, -0.05, 0), moving the left thigh to (0.3, 0.9, 0); the target, not
        // under the hips, ends at (0.2, 0.15, 0.1), about 0.76 away and within the legs' 0.45 +
        // 0.45 reach.
        controller.t_dummy_hips.position += new Vector3(0.2f, -0.05f, 0);
        target.position += new Vector3(0.1f, 0.1f, 0.1f);
        RunFrame();
        // Key is the dummy bone and Value the original.
        AssertNear(target.position, controller.autoTrack.map.Find(pair => pair.Key.name == "lFoot").Value.transform.position);
    }

    [Fact]
    public void FaceOnlyAndNaNHipsLeaveTheBonesUncopied()
    {
        var controller = NewPerson().controller;
        controller.t_dummy_hips.position = new Vector3(1, 1, 1);
        controller.FaceOnly = true;
        RunFrame();
        // With FaceOnly set, the original hips stay at their built position (0, 1, 0) though the
        // dummy hips sit at (1, 1, 1).
        AssertNear(new Vector3(0, 1, 0), controller.t_hips_orig.position);
        controller.FaceOnly = false;
        controller.t_dummy_hips.position = new Vector3(float.NaN, 0, 0);
        RunFrame();
        // After the NaN frame the original hips are expected at 10000 on every axis, not at a NaN
        // position.
        AssertNear(new Vector3(10000, 10000, 10000), controller.t_hips_orig.position);
    }

    [Fact]
    public void TwistSmoothingMovesHalfTheHandTwistIntoTheForearm()
    {
        Transform[] arm = NewPerson().controller.twistBones[0];
        Vector3 axis = arm[1].position - arm[0].position, up = new Vector3(0, 1, 0);
        arm[1].rotation = Quaternion.AngleAxis(60, axis);
        RunFrame();
        // The hand keeps its 60° world turn while the forearm takes 30°, leaving 30° of twist
        // between them.
        AssertNear(Quaternion.AngleAxis(60, axis) * up, arm[1].rotation * up);
        AssertNear(Quaternion.AngleAxis(30, axis) * up, arm[0].rotation * up);
    }
}
