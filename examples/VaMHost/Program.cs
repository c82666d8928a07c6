// Does the hosts' part, VaM's and BepInEx's, then runs frames.
using UnityEngine;
using VaMScriptLoadFixBepInEx;
using VaMVMDPlayPlugin;

var vam = new GameObject("SuperController").AddComponent<SuperController>();
var bepInEx = new GameObject("BepInEx_Manager");
bepInEx.AddComponent<VaMScriptLoadFixPlugin>();
bepInEx.AddComponent<VMDPlayBepInExPlugin>();
// The coroutine runs to its end inside StartCoroutine, so the next line already finds the Person
// atom.
vam.StartCoroutine(vam.AddAtomByType("Person", "Person", true, false, false));
VAMPluginHandler.InstallPluginToPerson(vam.GetAtomByUid("Person"));
// Sixty frames drive the components' update methods.
for (int frame = 0; frame < 60; frame++) {
    MonoBehaviour.RunFrame();
}
