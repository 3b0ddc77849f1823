/*
 * Each crop tile shows its field's current stage. It makes a copy of the matching hidden template
 * from its Field_Manager as a child, and it sets the material on its mesh renderer. The manager
 * reference arrives in one of two ways: by Field_Manager's broadcast, after which Start runs Init
 * when OnStart is set, or through InitilizeCrop when the field's status is set. When a matching
 * tool hits the tile, ChangeCondition shows the next stage, reports the hit to the manager, then
 * switches the tile off so it counts once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Crop_Entity : MonoBehaviour
{
    /// <summary>
    /// Filled by SetParentRefernce, called either by Field_Manager's broadcast or from
    /// InitilizeCrop.
    /// </summary>
    [HideInInspector]
    public Field_Manager _fieldManager;

    /// <summary>
    /// Set once ChangeCondition has run on this tile.
    /// </summary>
    public bool Interacted = false;

    /// <summary>
    /// The stage object copied under this tile, replaced or destroyed as the stage changes.
    /// </summary>
    private GameObject clone;
    /// <summary>
    /// Found on this object or a child; its material shows the state of the land.
    /// </summary>
    private MeshRenderer _meshRenderer;

    private void Start()
    {
        _meshRenderer = transform.GetComponentInChildren<MeshRenderer>();
        // Only runs Init when a manager is set and flagged OnStart; otherwise the tile waits for
        // InitilizeCrop from SetStatus.
        if (_fieldManager && _fieldManager.OnStart)
        {
            StartCoroutine("Init", 1f);
        }
    }

    /// <summary>
    /// Receiver name for Field_Manager's BroadcastMessage, which requires a receiver, so the
    /// spelling must match exactly.
    /// </summary>
    public void SetParentRefernce(Field_Manager fieldManager)
    {
        _fieldManager = fieldManager;
    }

    /// <summary>
    /// Broadcast by Field_Manager.SetStatus; stores the manager and builds the visuals for the
    /// status it just set.
    /// </summary>
    public void InitilizeCrop(Field_Manager fieldManager)
    {
        SetParentRefernce(fieldManager);
        StartCoroutine("Init", 1f);
    }

    /// <summary>
    /// Chooses by the manager's cropStatus which template to copy and which material to apply; a
    /// status with no branch changes neither. For example, Plowed copies plowedObject_Clone under
    /// this tile and applies the plowedLand material.
    /// </summary>
    IEnumerator Init()
    {
        if (_fieldManager.cropStatus.Equals(CropStatus.Riped))
        {
           clone = Instantiate(_fieldManager.ripedObject_Clone, transform.position, transform.rotation, transform);
           _meshRenderer.material = _fieldManager.fieldProperties.ripedLand._material;
        }
        else if (_fieldManager.cropStatus.Equals(CropStatus.Cultivated))
        {
            clone = Instantiate(_fieldManager.cultivatedObject_Clone, transform.position, transform.rotation, transform);
            _meshRenderer.material = _fieldManager.fieldProperties.cultivatedLand._material;
        }
        else if (_fieldManager.cropStatus.Equals(CropStatus.Plained))
        {
            clone = Instantiate(_fieldManager.plainedObject_Clone, transform.position, transform.rotation, transform);
            _meshRenderer.material = _fieldManager.fieldProperties.clearedLand._material;
        }
        else if (_fieldManager.cropStatus.Equals(CropStatus.Plowed))
        {
            clone = Instantiate(_fieldManager.plowedObject_Clone, transform.position, transform.rotation, transform);
            _meshRenderer.material = _fieldManager.fieldProperties.plowedLand._material;

        }
        else if (_fieldManager.cropStatus.Equals(CropStatus.SowedSeeds))
        {
            clone = Instantiate(_fieldManager.seededObject_Clone, transform.position, transform.rotation, transform);
            _meshRenderer.material = _fieldManager.fieldProperties.seededLand._material;

        }
        else if (_fieldManager.cropStatus.Equals(CropStatus.Waterd))
        {
            clone = Instantiate(_fieldManager.wateredObject_Clone, transform.position, transform.rotation, transform);
            _meshRenderer.material = _fieldManager.fieldProperties.wateredLand._material;
        }
        else if (_fieldManager.cropStatus.Equals(CropStatus.Pesticide_Sprayed))
        {
            clone = Instantiate(_fieldManager.pesticideObject_Clone, transform.position, transform.rotation, transform);
            _meshRenderer.material = _fieldManager.fieldProperties.sprayedLand._material;
        }

        // The manager's templates are inactive, so each copy starts inactive and has to be
        // switched on here.
        if (clone)
        {
            clone.SetActive(true);
        }
        // All work is done before this yield, in the frame the coroutine starts.
        yield return null;
    }

    /// <summary>
    /// Called by FarmingTrigger when a matching tool enters. cropStatus itself is not changed here;
    /// each case shows the stage that follows the current one. For example, a Plowed tile gets the
    /// seeded object and the seededLand material.
    /// </summary>
    public void ChangeCondition()
    {
        // A tile that has already changed is disabled, so later hits are ignored and never counted
        // twice.
        if (!enabled)
        {
            return;
        }

        switch (_fieldManager.cropStatus)
        {
            // Harvesting swaps the ripe crop for the cultivated object and keeps the current
            // material.
            case CropStatus.Riped:

                Destroy(clone);
                clone = Instantiate(_fieldManager.cultivatedObject_Clone, transform.position, transform.rotation, transform);
                clone.SetActive(true);
                break;

            // Clearing removes the object and leaves bare cleared-land material.
            case CropStatus.Cultivated:

                Destroy(clone);
                _meshRenderer.material = _fieldManager.fieldProperties.clearedLand._material;
                break;

            // Plowing shows only the plowed material, with no object.
            case CropStatus.Plained:

                Destroy(clone);
                _meshRenderer.material = _fieldManager.fieldProperties.plowedLand._material;
                break;

            case CropStatus.Plowed:

                Destroy(clone);
                clone = Instantiate(_fieldManager.seededObject_Clone, transform.position, transform.rotation, transform);
                clone.SetActive(true);
                _meshRenderer.material = _fieldManager.fieldProperties.seededLand._material;
                break;

            case CropStatus.SowedSeeds:

                Destroy(clone);
                clone = Instantiate(_fieldManager.wateredObject_Clone, transform.position, transform.rotation, transform);
                clone.SetActive(true);
                _meshRenderer.material = _fieldManager.fieldProperties.wateredLand._material;
                break;

            // Spraying adds the pesticide object and keeps the watered material.
            case CropStatus.Waterd:

                Destroy(clone);
                clone = Instantiate(_fieldManager.pesticideObject_Clone, transform.position, transform.rotation, transform);
                clone.SetActive(true);
                break;

            // No visual change, but the hit is still counted below.
            case CropStatus.Pesticide_Sprayed:

                break;

            default:
                break;
        }
        // Counts this tile toward the field's progress; for example, 10 of 40 tiles gives 25.
        _fieldManager.TaskCompletion();
        Interacted = true;
        // Switching off the component and its BoxCollider stops further trigger hits on this tile.
        enabled = false;
        GetComponent<BoxCollider>().enabled = false;
    }
}
