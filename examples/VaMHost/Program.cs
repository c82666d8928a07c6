// The start: does the hosts' part and no more. BepInEx puts the plug-in on a GameObject; the plug-in's
// log lines appear on the console as they are written.
using UnityEngine;
using VaMScriptLoadFixBepInEx;

var bepInEx = new GameObject("BepInEx_Manager");
bepInEx.AddComponent<VaMScriptLoadFixPlugin>();
