using UnityEngine;

public class SelfDisable : MonoBehaviour 
{
    /// <summary>
    /// Deactivates its object once every direct child is inactive, and Start_particle turns the
    /// object and each direct child back on. An object with no children deactivates itself on the
    /// first Update it runs.
    /// </summary>
    private void Update()
    {
        foreach (Transform tr in transform)
        {
            // Returns as soon as one child is still active, so the parent stays on until the last
            // child finishes.
            if (tr.gameObject.activeInHierarchy)
            {
                return;
            }
        }

        gameObject.SetActive(false);
    }

    public void Start_particle()
    {
        gameObject.SetActive(true);
        foreach (Transform tr in transform)
        {
            tr.gameObject.SetActive(true);
        }
    }
}
