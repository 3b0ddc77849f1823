/*
 * Manages the attachments of a controllable tractor. When the tractor picks up a tool,
 * FarmingMachineryPart sends SwitchMachines by message, which shows that attachment and records
 * its type. Pressing Mount while mounted calls Dismount_Machine. That hides every attachment and
 * puts the matching tool from Level_Manager.playerTools back at the attachment's position.
 * ChangeMachineStatus turns the working part of the current attachment on and off. While the car
 * can be controlled, Update reports the ready and mounted state to the HUD.
 */
using UnityEngine;


/// <summary>
/// Pairs an attachment's visible body with its working part; the part can only be on while the body
/// is active.
/// </summary>
[System.Serializable]
public class MachineryEquipment
{
    public GameObject MainObject;
    public GameObject InteractingObject;

    public void Enable()
    {
        MainObject.SetActive(true);
        InteractingObject.SetActive(false);
    }
    /// <summary>
    /// Returns the state actually applied, which is false whenever the body is inactive, so the
    /// caller's ready flag can never be true without an active attachment.
    /// </summary>
    public bool ToggleInteractingObject(bool _isReady)
    {
        if (MainObject.activeInHierarchy)
        {
            InteractingObject.SetActive(_isReady);
            return _isReady;
        }
        return false;
    }
    public void Disable()
    {
        MainObject.SetActive(false);
        InteractingObject.SetActive(false);
    }
}

public class FarmingMachinery : MonoBehaviour
{
    /// <summary>
    /// Reset to Tractor after a tool attachment is dismounted.
    /// </summary>
    public MachineType _machineType;

    [Space]
    public bool isReady = false;
    public bool isMounted = false;

    /// <summary>
    /// Working part for harvester types, which have no MachineryEquipment entry.
    /// </summary>
    public GameObject InteractingObject;

    public MachineryEquipment PlainingMachine;
    public MachineryEquipment PlowingMachine;
    public MachineryEquipment SeedingMachine;
    public MachineryEquipment WateringMachine;
    public MachineryEquipment SprayingMachine;
    public MachineryEquipment Trolly;

    RCC_CarControllerV3 _carController;

    void Start()
    {
        _carController = GetComponent<RCC_CarControllerV3>();
    }
    void Update()
    {
        // Only the vehicle under control reads input and drives the HUD.
        if (_carController.canControl)
        {
            if (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonDown("Mount") && isMounted)
            {
                Dismount_Machine();
            }

            vHUDController.instance.MachineReady(isReady);
            vHUDController.instance.MachineMounted(isMounted);
        }
    }


    /// <summary>
    /// Invoked by name via SendMessage. If something is already mounted, this only dismounts, so a
    /// second part drops the current one. Harvester types record the type and show nothing, but
    /// still count as mounted.
    /// </summary>
    void SwitchMachines(MachineType _mType)
    {
        if (isMounted)
        {
            Dismount_Machine();
            return;
        }

        _machineType = _mType;
        switch (_machineType)
        {
            case MachineType.Harvestor_Corn:
                break;
            case MachineType.Harvestor_Wheat:
                break;
            case MachineType.Plaining_Machine:
                PlainingMachine.Enable();
                break;
            case MachineType.Plowing_Machine:
                PlowingMachine.Enable();
                break;
            case MachineType.Seeding_Machine:
                SeedingMachine.Enable();
                break;
            case MachineType.Spraying_Machine:
                SprayingMachine.Enable();
                break;
            case MachineType.Watering_Machine:
                WateringMachine.Enable();
                break;
            case MachineType.Trolly:
                Trolly.Enable();
                
                break;
        }
        isMounted = true;
    }

    void Dismount_Machine()
    {
        // Hides every attachment, not just the mounted one.
        PlainingMachine.Disable();
        PlowingMachine.Disable();
        SeedingMachine.Disable();
        SprayingMachine.Disable();
        WateringMachine.Disable();
        Trolly.Disable();

        Transform exitPoint = null;
        // Saved because _machineType is overwritten with Tractor below.
        MachineType _mountedType = _machineType;
        switch (_machineType)
        {
            case MachineType.Harvestor_Corn:

                break;
            case MachineType.Harvestor_Wheat:

                break;
            case MachineType.Plaining_Machine:
                exitPoint = PlainingMachine.MainObject.transform;
                _machineType = MachineType.Tractor;
                break;
            case MachineType.Plowing_Machine:
                exitPoint = PlowingMachine.MainObject.transform;
                _machineType = MachineType.Tractor;
                break;
            case MachineType.Seeding_Machine:
                exitPoint = SeedingMachine.MainObject.transform;
                _machineType = MachineType.Tractor;
                break;
            case MachineType.Spraying_Machine:
                exitPoint = SprayingMachine.MainObject.transform;
                _machineType = MachineType.Tractor;
                break;
            case MachineType.Watering_Machine:
                exitPoint = WateringMachine.MainObject.transform;
                _machineType = MachineType.Tractor;
                break;
            case MachineType.Trolly:
                exitPoint = Trolly.MainObject.transform;
                _machineType = MachineType.Tractor;
                break;
        }

        // Harvester types leave exitPoint null, so no tool is put back.
        if (exitPoint)
        {

            // The index is the enum offset from Plaining_Machine, so playerTools must be ordered
            // to match those enum values.
            Level_Manager.instance.playerTools[_mountedType - MachineType.Plaining_Machine].transform.position = exitPoint.position;
            Level_Manager.instance.playerTools[_mountedType - MachineType.Plaining_Machine].transform.rotation = exitPoint.rotation;
            Level_Manager.instance.playerTools[_mountedType - MachineType.Plaining_Machine].SetActive(true);
        }

        isMounted = false;
    }

    /// <summary>
    /// Flips the ready flag and lets the attachment confirm it. Types with no case, such as Trolly,
    /// leave _result false, so isReady ends false. For example, a mounted seeding machine goes from
    /// false to true only if its body is active.
    /// </summary>
    void ChangeMachineStatus()
    {
        isReady = !isReady;
        bool _result = false;
        switch (_machineType)
        {
            case MachineType.Harvestor_Corn:
                InteractingObject.SetActive(isReady);
                _result = isReady;
                break;
            case MachineType.Harvestor_Wheat:
                InteractingObject.SetActive(isReady);
                _result = isReady;
                break;
            case MachineType.Plaining_Machine:
                _result = PlainingMachine.ToggleInteractingObject(isReady);
                break;
            case MachineType.Plowing_Machine:
                _result = PlowingMachine.ToggleInteractingObject(isReady);
                break;
            case MachineType.Seeding_Machine:
                _result = SeedingMachine.ToggleInteractingObject(isReady);
                break;
            case MachineType.Spraying_Machine:
                _result = SprayingMachine.ToggleInteractingObject(isReady);
                break;
            case MachineType.Watering_Machine:
                _result = WateringMachine.ToggleInteractingObject(isReady);
                break;
        }
        isReady = _result;
    }
}
