/*
 * Owns one field whose direct children are crop tiles. At start it makes inactive template copies
 * of each stage's object, which tiles clone. SetStatus sets the field's status and broadcasts
 * InitilizeCrop to the tiles, and TaskCompletion turns the count of finished tiles into a
 * percentage.
 */
using UnityEngine;

public class Field_Manager : MonoBehaviour
{
    public FarmType farmType;
    public CropStatus cropStatus;

    public Field_Properties fieldProperties;

    [HideInInspector]
    public GameObject cultivatedObject_Clone;
    [HideInInspector]
    public GameObject ripedObject_Clone;
    [HideInInspector]
    public GameObject plainedObject_Clone;
    [HideInInspector]
    public GameObject plowedObject_Clone;
    [HideInInspector]
    public GameObject seededObject_Clone;
    [HideInInspector]
    public GameObject wateredObject_Clone;
    [HideInInspector]
    public GameObject pesticideObject_Clone;

    public float CurrentProgress;
    public bool OnStart;

    float triggerCounter = 0;
    float totalChild=0;

    void Start()
    {
        if (OnStart)
        {
            // With OnStart set, tiles get the reference now and build their visuals in their own
            // Start from the inspector status.
            gameObject.BroadcastMessage("SetParentRefernce", this, SendMessageOptions.RequireReceiver);
        }

        // Templates are made without a parent and switched off; Crop_Entity switches on each copy
        // it makes.
        cultivatedObject_Clone = Instantiate(fieldProperties.cultivatedLand._object);
        cultivatedObject_Clone.SetActive(false);

        ripedObject_Clone = Instantiate(fieldProperties.ripedLand._object);
        ripedObject_Clone.SetActive(false);

        plainedObject_Clone = Instantiate(fieldProperties.clearedLand._object);
        plainedObject_Clone.SetActive(false);


        plowedObject_Clone = Instantiate(fieldProperties.plowedLand._object);
        plowedObject_Clone.SetActive(false);

        seededObject_Clone = Instantiate(fieldProperties.seededLand._object);
        seededObject_Clone.SetActive(false);
       
        wateredObject_Clone = Instantiate(fieldProperties.wateredLand._object);
        wateredObject_Clone.SetActive(false);

        pesticideObject_Clone = Instantiate(fieldProperties.sprayedLand._object);
        pesticideObject_Clone.SetActive(false);

        // The number of direct children is the denominator for progress.
        totalChild = transform.childCount;

    }

    public void SetStatus(CropStatus _status)
    {
        cropStatus = _status;
        gameObject.BroadcastMessage("InitilizeCrop", this, SendMessageOptions.RequireReceiver);
    }

    /// <summary>
    /// Float fields keep the division from truncating; 3 of 8 tiles gives 37.5.
    /// </summary>
    public void TaskCompletion()
    {
        triggerCounter++;
        print("trigger" + triggerCounter);
        CurrentProgress = (triggerCounter / totalChild) * 100;
    }
}
