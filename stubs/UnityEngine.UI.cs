// Stand-in for Unity UI: one type, so that its import compiles.
namespace UnityEngine.UI;

public class Button { }
