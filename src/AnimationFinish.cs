/*
 * Deactivates its own GameObject whenever the OnAnimationFinish method is invoked.
 */
using UnityEngine;

public class AnimationFinish : MonoBehaviour 
{
    private void OnAnimationFinish()
    {
        gameObject.SetActive(false);
    }
}
