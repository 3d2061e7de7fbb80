using UnityEngine;

/// <summary>
/// Empty animator state behaviour.
/// </summary>
public class IdleScript : StateMachineBehaviour {
}
