// Stand-in for DontGoThroughThings (a community script that stops fast bodies passing through
// colliders): the code only turns it off and on.
public class DontGoThroughThings : UnityEngine.MonoBehaviour { }
