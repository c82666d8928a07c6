// Stand-in for the game VaM: the members called; a Person atom gets a VaM-named skeleton.
using System.Collections;
using UnityEngine;

public class Atom : MonoBehaviour
{
    public string uid, type;
    public FreeControllerV3 mainController;
}

public class SuperController : MonoBehaviour
{
    public static SuperController singleton;
    public bool isLoading;
    public FreeControllerV3 selectedController;
    private readonly List<Atom> atoms = new();
    private void Awake() => singleton = this;
    public void SelectController(FreeControllerV3 controller, bool alsoSelectAtom, bool closeUI, bool align, bool showUI) => selectedController = controller;
    public Atom GetAtomByUid(string uid) => atoms.Find(a => a.uid == uid);

    public IEnumerator AddAtomByType(string type, string uid, bool userInvoked, bool forceSelect, bool forceFocus)
    {
        var atom = new GameObject(uid).AddComponent<Atom>();
        atom.uid = uid;
        atom.type = type;
        atom.mainController = Bone(atom.transform, "control", 0, 0).gameObject.AddComponent<FreeControllerV3>();
        if (type == "Person")
        {
            Transform hip = Bone(atom.transform, "hip", 0, 1), chest = Bone(hip, "chest", 0, 0.3f);
            foreach (var (side, x) in new[] { ("l", 0.1f), ("r", -0.1f) })
            {
                Bone(Bone(Bone(hip, side + "Thigh", x, -0.05f), side + "Shin", 0, -0.45f), side + "Foot", 0, -0.45f);
                Bone(Bone(Bone(chest, side + "Shldr", x, 0.15f), side + "ForeArm", 3 * x, 0), side + "Hand", 2.5f * x, 0);
            }
        }
        atoms.Add(atom);
        yield break;
    }

    private static Transform Bone(Transform parent, string name, float x, float y)
    {
        var bone = new GameObject(name).transform;
        bone.parent = parent;
        bone.localPosition = new Vector3(x, y, 0);
        return bone;
    }
}

public class MVRScript : MonoBehaviour
{
    public Atom containingAtom;
    public Transform UITransform = new GameObject("UI") { activeSelf = false }.transform;
    public FreeControllerV3 GetMainController() => containingAtom.mainController;
    public virtual void Init() { }
}

public class FreeControllerV3 : MonoBehaviour
{
    public Transform UITransform = new GameObject("UI").transform;
    private void Awake() => UITransform.gameObject.AddComponent<UITabSelector>();
}

public class UITabSelector : MonoBehaviour
{
    public string activeTabName;
    public void SetActiveTab(string tabName) => activeTabName = tabName;
}

public class JSONStorableBool(string name, bool val) { public string name = name; public bool val = val; }

public class JSONStorableFloat(string name, float val) { public string name = name; public float val = val; }

namespace MVR.FileManagement { public class FileManager { } }
namespace MeshVR { public class PresetManager { } }
namespace SimpleJSON { public class JSONNode { } }
