using UnityEngine;

// The tutorial scene's object "Tutorial"; JumpAndSlideTrigger finds it, nothing calls into it.
public class Tutorial : MonoBehaviour {
}
