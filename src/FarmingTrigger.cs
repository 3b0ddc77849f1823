/*
 * The working part's trigger under a FarmingMachinery. When a Crop_Entity enters, it checks the
 * parent's machine type against the field's crop status, and also the farm type for harvesters,
 * then calls ChangeCondition on matching tiles. Harvesters, the planer and the plow also show a
 * particle, which Update hides once DisableTime seconds pass without another such hit.
 */
using UnityEngine;

public class FarmingTrigger : MonoBehaviour
{
    public FarmingMachinery _parent;

    public GameObject particle;
    public float DisableTime = 1f;

    /// <summary>
    /// Seconds since the last hit that showed the particle.
    /// </summary>
    float currentTime;

    void Start()
    {
        _parent = GetComponentInParent<FarmingMachinery>();
    }

    void Update()
    {
        currentTime += Time.deltaTime;

        // With DisableTime 1, hits at 0 and 0.6 seconds keep the particle on until 1.6 seconds.
        if(currentTime >= DisableTime && particle)
        {
            particle.SetActive(false);
        }
    }

    Crop_Entity _crop;

    private void OnTriggerEnter(Collider other)
    {
        _crop = other.GetComponent<Crop_Entity>();

        // Colliders without a Crop_Entity are ignored.
        if (!_crop || !gameObject.activeInHierarchy)
        {
            return;
        }
       
        // Each machine accepts only the status its stage follows, matching ChangeCondition; for
        // example, the plow only acts on Plained tiles.
        switch (_parent._machineType)
        {
            case MachineType.Harvestor_Corn:
                if (_crop._fieldManager.farmType.Equals(FarmType.Corn) && _crop._fieldManager.cropStatus.Equals(CropStatus.Riped))
                {
                    currentTime = 0;
                    particle.SetActive(true);
                   _crop.ChangeCondition();
                }
             
                break;
            case MachineType.Harvestor_Wheat:
                if (_crop._fieldManager.farmType.Equals(FarmType.Wheat) && _crop._fieldManager.cropStatus.Equals(CropStatus.Riped))
                {
                    currentTime = 0;
                    particle.SetActive(true);
                    _crop.ChangeCondition();
                }
                    
                break;
            case MachineType.Plaining_Machine:
                if (_crop._fieldManager.cropStatus.Equals(CropStatus.Cultivated))
                {
                    currentTime = 0;
                    particle.SetActive(true);
                    _crop.ChangeCondition();
                }
                break;
            case MachineType.Plowing_Machine:
               
                if (_crop._fieldManager.cropStatus.Equals(CropStatus.Plained))
                {
                    currentTime = 0f;
                    particle.SetActive(true);
                    _crop.ChangeCondition();
                }
                break;
            // Seeding, spraying and watering change tiles without resetting the timer or showing a
            // particle.
            case MachineType.Seeding_Machine:
                
                if (_crop._fieldManager.cropStatus.Equals(CropStatus.Plowed))
                {
                    _crop.ChangeCondition();
                }
                break;
            case MachineType.Spraying_Machine:
              
                if (_crop._fieldManager.cropStatus.Equals(CropStatus.Waterd))
                {
                    _crop.ChangeCondition();
                }

                break;
            case MachineType.Watering_Machine:
               
                if (_crop._fieldManager.cropStatus.Equals(CropStatus.SowedSeeds))
                {
                    _crop.ChangeCondition();
                }
                break;
            default:
                break;
        }
    }
}
