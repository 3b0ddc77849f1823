/*
 * Yaws this arrow toward its target each frame and hides itself when the target is gone;
 * UpdateTarget shows it again.
 */
using UnityEngine;

public class DirectionalArrow : MonoBehaviour
{
    public Transform target;

    private void LateUpdate()
    {
        if (target)
        {
            // Keeps the arrow's own height so it only turns around the vertical axis.
            Vector3 newTarget = new Vector3(target.position.x, transform.position.y, target.position.z);
            transform.LookAt(newTarget);
        }
        else if(gameObject.activeInHierarchy)
        {
            gameObject.SetActive(false);
        }
    }

    public void UpdateTarget(Transform _target)
    {
        target = _target;
        gameObject.SetActive(true);
    }
}
