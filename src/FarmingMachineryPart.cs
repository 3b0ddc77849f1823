/*
 * A detached tool lying in the world. While a Tractor-tagged collider is inside its trigger,
 * pressing Mount fades the screen and turns the tractor to this part's rotation. It then tells the
 * tractor by message to switch to this part's machine type, and hides this part.
 */
using UnityEngine;

public class FarmingMachineryPart : MonoBehaviour
{
    public MachineType _machineryPart;

    public bool inTrigger = false;
    public Transform enterTransfrom;

    public GameObject _particle;

    /// <summary>
    /// Clearing this means a re-enabled part needs a fresh trigger entry before it can be mounted.
    /// </summary>
    void OnDisable()
    {
        inTrigger = false;
    }

    void Update()
    {
        if (inTrigger && enterTransfrom)
        {
            // With this value fixed at 0.95 the speed check always passes, so only the Mount press
            // decides.
            float _currentSpeed = 0.95f;

            if (_currentSpeed >= 0.9f && UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonDown("Mount"))
            {
                Level_Manager.instance.FadeOut();

                enterTransfrom.rotation = transform.rotation;
                // RequireReceiver makes Unity log an error if the tractor has no SwitchMachines
                // method.
                enterTransfrom.gameObject.SendMessage("SwitchMachines", _machineryPart, SendMessageOptions.RequireReceiver);
                gameObject.SetActive(false);
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (gameObject.activeInHierarchy && other.CompareTag("Tractor"))
        {
            inTrigger = true;
            enterTransfrom = other.transform;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (gameObject.activeInHierarchy && other.CompareTag("Tractor"))
        {
            inTrigger = false;
            enterTransfrom = null;
        }
    }

    /// <summary>
    /// Shows this part's particle object.
    /// </summary>
    public void EnableParticle()
    {
        Debug.Log("Enabled Particle", this);
        _particle.SetActive(true);
    }
}
